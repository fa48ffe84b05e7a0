/*
 * Runs a frame-by-frame state machine that builds the level behind a loading panel. It copies the
 * base object, counts the stored records of each ParentManager under it and creates the optional
 * location. It then instantiates each parent's records, up to 100 per frame. Every frame refreshes
 * the fill bar and the dots text, and once all parents are done it hides the panel and deactivates
 * itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class LoadingManager : MonoBehaviour {
    public GameObject genericBase;
    public GameObject location;
    public GameObject panelLoading;
    public Text txtLoading;
    public Image loadingProgress;
    private const int blockSize = 100;
    private int dotsLoadingCounter, dotsLoadingState;
    private int loadingState;
    private int objectsLoaded;
    private int objectsTotal;
    private int partLoaded;
    private int partTotal;
    private ParentManager currentParent;
    private bool donePart, finishLoading;
    // Use this for initialization
    void Awake () {
        panelLoading.SetActive(true);
        objectsLoaded = 0;
        // Starts at 1 so the fill division never divides by zero; state 0 adds the record counts,
        // e.g. 250 records give a total of 251.
        objectsTotal = 1;
        loadingProgress.fillAmount = 0;
        dotsLoadingState = 0;
        UpdateDotsLoadingState();
    }

    void Start()
    {
        loadingState = 0;
    }

    void UpdateDotsLoadingState()
    {
        txtLoading.text = "LOADING";
        for (int i = 0; i < dotsLoadingState; i++)
        {
            txtLoading.text += ".";
        }
        // The dot count steps every 10 calls and wraps after three, so the text cycles LOADING,
        // LOADING., LOADING.., LOADING... for ten frames each.
        dotsLoadingCounter++;
        if (dotsLoadingCounter == 10)
        {
            dotsLoadingCounter = 0;
            dotsLoadingState++;
        }
        if (dotsLoadingState>3)
        {
            dotsLoadingState = 0;
        }
    }

    void UpdateProgressBar()
    {
        loadingProgress.fillAmount = 1.0f * objectsLoaded / objectsTotal;
    }

    // Update is called once per frame
    void Update () {
        if (finishLoading)
        {
            gameObject.SetActive(false);
            panelLoading.SetActive(false);
            return;
        }
        if (loadingState == 0)
        {
            // The prefab reference is replaced by its scene copy, whose children are counted here
            // and filled in later states.
            genericBase = Instantiate(genericBase);
            foreach (Transform t in genericBase.transform)
            {
                ParentManager handler = t.GetComponent<ParentManager>();
                if (handler != null)
                {
                    objectsTotal += handler.childsInfo.Length;
                }else
                {
                    Debug.LogError("ParentManager expected!");
                }
            }
            loadingState++;
        }
        else if(loadingState==1)
        {
            loadingState++;
        }
        else if(loadingState==2)
        {
            if (location!=null)
            {
                location = Instantiate(location);
            }
            // Setting donePart lets the step at the end of Update move on to state 3 and makes the
            // first part start fresh.
            donePart = true;
            
        }
        else if (loadingState-3 < genericBase.transform.childCount)
        {
            
            if (donePart)
            {
                donePart = false;
                // State 3 and up maps to child index loadingState - 3 of the copied base, in
                // hierarchy order.
                currentParent = genericBase.transform.GetChild(loadingState - 3).GetComponent<ParentManager>();
                partLoaded = 0;
                partTotal = currentParent.childsInfo.Length;
            }
            for (int i = 0; i < blockSize; i++)
            {
                // A part of 250 records takes three frames: 100, 100, then 50 before this check
                // ends it; an empty part ends on its first frame.
                if (partLoaded == partTotal)
                {
                    donePart = true;
                    break;
                }
                // The result is cast to Transform, so each stored prefab must be a Transform.
                Transform t =(Transform) Instantiate(currentParent.childsInfo[partLoaded].prefab);
                t.SetParent(currentParent.transform);
                t.localPosition = currentParent.childsInfo[partLoaded].position;
                t.localRotation = currentParent.childsInfo[partLoaded].rotation;
                t.localScale = currentParent.childsInfo[partLoaded].scale;
                objectsLoaded++;
                partLoaded++;
            }
            
        }
        else
        {
            finishLoading = true;
        }
        UpdateProgressBar();
        UpdateDotsLoadingState();
        
        if (donePart) loadingState++;
    }
}

/*
 * Switches on each assigned ad object as soon as this component wakes, skipping empty slots in the
 * array.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class AdsActivator : MonoBehaviour
{
    public bool destroy;
    public GameObject[] ads;
    private void Awake()
    {
        for (int i = 0; i < ads.Length; i++)
        {
            if (ads[i] != null)
            {
                ads[i].SetActive(true);
            }
        }
    }
}

/*
 * Holds the mission UI and the level list for the scene. Awake reads the saved mode and level,
 * activates only the matching child Mission, and ensures a progress key exists. Tasks report
 * through SetProgress, which refreshes the labels and fades the mission name out; Restart and
 * Reset act on the active Mission only in mission mode.
 */
using LANRIDOR;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionManager : MonoBehaviour
{

    private static MissionManager instance;
    public TaskType[] availableTasks;
    public Mission currentMission;

    [HideInInspector]public Mission[] levels;

    public Text missionName;
    public Text pauseMissionName;
    public Text anountKilledText;

    public GameObject arrow;

    public bool missionMode = false;

    public Mission mission;

    private Coroutine missionInfoFadeCoroutine;
    /// <summary>
    /// Lazily finds the scene instance on first access and caches it.
    /// </summary>
    public static MissionManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MissionManager>();
            }
            return instance;
        }
    }

    void Awake()
    {
        // A stored value of 1 means mission mode; a missing key reads as 0, which means free play.
        missionMode = PlayerPrefs.GetInt("MissionsMode") == 1;
        if (!missionMode)
        {
            pauseMissionName.text = "Free play";
        }
        string progressKey = "Mission_"+mission.name+"_progress";
        if (!PlayerPrefs.HasKey(progressKey))
            PlayerPrefs.SetInt(progressKey, 0);

        // With no key saved, currentLevel reads as 0, so the first child Mission is the one left
        // active.
        levels = GetComponentsInChildren<Mission>();
        int curLevelIndex = PlayerPrefs.GetInt("currentLevel");

        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].gameObject.SetActive(i == curLevelIndex);
        }
      
    }

    void Update ()
    {
		
	}

    public void Restart()
    {
        if (missionMode)
        {
            Mission.Instance.Restart();
        }
    }

    public void Reset()
    {
        if (missionMode)
        {
            // Starts at index 1, so the first task keeps its progress.
            for (int i = 1; i < Mission.Instance.tasks.Count; i++)
            {
                Mission.Instance.tasks[i].ResetProgress();
            }

            Mission.Instance.currentTask = 0;
            Mission.Instance.NextTask();
            GBNHZshow.Instance.Show("missiontrigger1");
        }
    }

    public void SetProgress(string _missionName, string _progress)
    {
        if (!missionMode)
        {
            return;
        }
        missionName.text = _missionName;
        pauseMissionName.text = _missionName;
        anountKilledText.text = _progress;
        // Stopping the previous fade keeps two coroutines from fighting over the label's alpha.
        if (missionInfoFadeCoroutine != null)
        {
            StopCoroutine(missionInfoFadeCoroutine);
        }
        missionInfoFadeCoroutine = StartCoroutine(MissionInfoFadeCoroutine());
    }

    IEnumerator MissionInfoFadeCoroutine()
    {
        Color color = Color.white;
        missionName.color = color;
        // This wait uses scaled time, while the fade below uses real time, so the fade still runs
        // when timeScale is 0.
        yield return new WaitForSeconds(3);
        for (float t = Time.realtimeSinceStartup; t + 1 > Time.realtimeSinceStartup; )
        {
            // Alpha falls linearly from 1 to 0 over one real second; 0.25 s in, it is 0.75.
            color.a = t + 1 - Time.realtimeSinceStartup;
            missionName.color = color;
            yield return null;
        }
        color.a = 0;
        missionName.color = color;
    }
}

/*
 * One mission goal, generated from a type and difficulty. Activate shows its initial progress;
 * SetProgress adds matching events, updates the mission label, and on reaching the goal pays 50
 * money and asks the current Mission for the next task.
 */
using LANRIDOR;
using System;
using UnityEngine;

[Serializable]
public class Task
{
    public string name;
    private bool completed;
    public TaskType type;

    public int difficulty;
    

    public GameObject targetObject;
    
    [SerializeField]
    private int progress;
    public int neededProgress = 1;
  
    public Task(TaskType _type, int _difficulty)
    {
        difficulty = _difficulty;
        type = _type;
        switch (type)
        {
            case TaskType.Eat:
                {
                    // Unity's integer Range excludes the maximum, so difficulty 4 gives 1, 2 or 3.
                    neededProgress = UnityEngine.Random.Range(1, difficulty);
                    name = "Eat " + neededProgress + " times";
                }
                break;
            case TaskType.KillPeacefulAnimal:
                {
                    neededProgress = UnityEngine.Random.Range(1, difficulty);
                    name = "Kill " + neededProgress + " peaceful animals";
                }
                break;
            case TaskType.KillPredator:
                {
                    neededProgress = UnityEngine.Random.Range(1, difficulty);
                    name = "Kill " + neededProgress + " predators";
                }
                break;
            case TaskType.KillBoss:
                {
                    name = "Kill BOSS";
                    neededProgress = 1;
                }
                break;
        }
    }

   public bool Completed
   {
        get { return completed; }
   }


    public void ResetProgress()
    {
        progress = 0;
        completed = false;
    }

    public bool SetProgress(TaskType progressType, int count)
    {
        if (type == progressType)
        {
            // Progress is added only for the matching type, but the label and completion check run
            // on every call.
            progress += count;
        }
        MissionManager.Instance.SetProgress(name, progress.ToString() + "/" + neededProgress.ToString());
        if (progress >= neededProgress)
        {
            completed = true;
            GameManager.Instance.AddMoney(50);
            Mission.Instance.NextTask();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Calling with None and 0 adds nothing; it only shows the starting "0/N" text, or completes at
    /// once if progress already meets the goal.
    /// </summary>
    public Task Activate()
    {
        if (neededProgress < 1)
        {
            // A goal below 1 is raised to 1.
            neededProgress = 1;
        }
        SpawnObjects();
       
        SetProgress(TaskType.None, 0);
        return this;
    }

    private void SpawnObjects()
    {
       
    }
}

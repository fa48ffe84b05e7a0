using System.Collections.Generic;
using UnityEngine;

public class Mission : MonoBehaviour
{
	#region singleton
	private static Mission instance;
	public static Mission Instance
	{
		get 
		{
			if (instance == null)
			{
				instance = GameObject.FindObjectOfType<Mission>();
			}
			return instance;
		}
	}
	#endregion

	/// <summary>
	/// Returns false outside mission mode or when every task is done.
	/// </summary>
	public static bool Progress(TaskType progressType, int count = 1)
	{
		if(!MissionManager.Instance.missionMode)
		{
			return false;
		}
		return Instance.currentTask < Instance.tasks.Count && Instance.tasks[Instance.currentTask].SetProgress(progressType, count);
	}

	public bool generate;
	public List<Task> tasks;
	public int currentTask;

	GamePrefabs gamePrefabs;
	TaskType prev = TaskType.None;

	void Start()
	{
		if(MissionManager.Instance.missionMode)
		{
			this.gamePrefabs = GamePrefabs.Instance;
			if(generate)
			{
				Generate();
			}

			currentTask = PlayerPrefs.GetInt("Mission_" + name + "_progress");
			// Once saved progress passes the task list, there is a 1 in 5 chance of restarting at
			// task 1 when the list holds it; otherwise tasks are generated until the index is valid.
			if(currentTask >= tasks.Count)
			{
				if(Random.value < 0.2f && tasks.Count > 1)
				{
					currentTask = 1;
					PlayerPrefs.SetInt("Mission_" + name + "_progress", 1);
				}
				else
				{
					while(currentTask >= tasks.Count)
					{
						Generate();
					}
				}
			}
			tasks[currentTask].Activate();
		}
	}

	public void Restart()
	{
		PlayerPrefs.SetInt("Mission_" + name + "_progress", 0);
	}

	void Generate()
	{
		// Task size is the integer square root of difficulty, e.g. 10 gives 3.
		int difficulty = PlayerPrefs.GetInt("difficulty", 1);
		TaskType curr = TaskType.None;
		while(curr == TaskType.None || curr == prev)
		{
			curr = MissionManager.Instance.availableTasks.RandomItem();
		}
		tasks.Add(new Task(curr, (int)Mathf.Sqrt(difficulty)));
		prev = curr;
	}

	public void NextTask()
	{
		++currentTask;
		PlayerPrefs.SetInt("Mission_" + name + "_progress", currentTask);
		// Running past the last task adds a new one and activates it.
		if(currentTask >= tasks.Count) {
			Generate();
		}
		tasks[currentTask].Activate();
	}
}

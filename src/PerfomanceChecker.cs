/*
 * Watches the frame rate and coarsens physics when it drops. Every ten seconds it counts the
 * frames that passed. If fewer than 290 passed, it raises a grade that lengthens the fixed
 * timestep. The grade is saved in PlayerPrefs, so a slow device starts at the coarser step on its
 * next launch. Instance finds or creates the single component.
 */
using UnityEngine;
using System.Collections;

public class PerfomanceChecker : MonoBehaviour {
	static PerfomanceChecker instance;
	public static PerfomanceChecker Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType<PerfomanceChecker>();
				if(instance == null)
				{
					instance = new GameObject("PerfomanceChecker").AddComponent<PerfomanceChecker>();
				}
			}
			return instance;
		}
	}
	public bool isLowFps = false;
	public bool isVeryLowFps = false;
	[SerializeField]
	int perfomanceGrade = 0;
	public static int PerfomanceGrade
	{
		get
		{
			return Instance.perfomanceGrade;
		}
	}
	
	void Start () {
		
		transform.parent = null;
		Application.targetFrameRate = 200;

		perfomanceGrade = PlayerPrefs.GetInt("PerfomanceGrade", 0);
		
		UpdatePerfomanceGrade();


		StartCoroutine(CheckPerfomanceGrade());
	}

	IEnumerator CheckPerfomanceGrade()
	{
		// give device time to load objects
		yield return new WaitForSeconds(3);
		
		float frames = Time.frameCount;
		// The baseline starts 10000 frames back, so the first comparison can never count as slow.
		float lastFramesCount = Time.frameCount - 10000f;
		while(true)
		{
			frames = Time.frameCount;
			
			// 290 frames in 10 s is an average below 29 fps.
			if(frames - lastFramesCount < 290)
			{
				
				
				Debug.Log((frames - lastFramesCount).ToString() + " frames per 10 seconds");

				perfomanceGrade ++;
				PlayerPrefs.SetInt("PerfomanceGrade", perfomanceGrade);

				UpdatePerfomanceGrade();

				// After a grade change it waits 3 extra seconds, and only then takes the new
				// baseline, so those seconds are not counted in the next measurement.
				yield return new WaitForSeconds(3);	//Check only on 3 sec after change grade
			}
			
			lastFramesCount = Time.frameCount;
			yield return new WaitForSeconds(10);
			
		}
	}

	void UpdatePerfomanceGrade ()
	{
		// Each grade's setting is applied in order, so the highest case reached wins. Grade 0
		// gives 0.02 s, every grade of 1 or more gives 0.03 s, and grades above 1 change nothing
		// further.
		for(int j = 0; j <= perfomanceGrade; j ++)
		{
			switch(j)
			{
			case 0:
				Time.fixedDeltaTime = 0.02f;
				break;
			case 1:
				Time.fixedDeltaTime = 0.03f;
				break;
			default:
				break;
			}
		}
	}
}

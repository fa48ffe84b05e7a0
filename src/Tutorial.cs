/*
 * A paged tutorial overlay that pauses the game while it is shown. Enabling it records the game
 * state, stops time and shows the first panel. NextPanel moves forward one panel at a time. After
 * the last panel, it either restores time, hides itself and returns to the recorded state, or, if
 * it was opened in the Tutorial state, calls ExitTutorial on the game manager.
 */
using LANRIDOR;
using UnityEngine;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour {

	GameManager.GameState stateOnEnabling;
	float timeScaleOnEnabling;
	
	public GameObject[] panels;
	int currentPanel;
	
	// Array of item types to show in tutorial
	public List<string> typesWhiteList;
	
	void OnEnable ()
	{
		stateOnEnabling = GameManager.Instance.state;
		// The scale restored later is always 1, whatever it was before the overlay was enabled.
		timeScaleOnEnabling = 1;
		Time.timeScale = 0;
		currentPanel = 0;
		UpdatePanels ();
	}
	
	void UpdatePanels ()
	{
		foreach(var panel in panels)
		{
			panel.SetActive(false);
		}
		
		// panels must hold at least one entry.
		panels[currentPanel].SetActive(true);
	}
	
	public void NextPanel ()
	{
		currentPanel ++;
		if(currentPanel >= panels.Length)
		{
			// The index wraps to 0 so the UpdatePanels call at the end stays in range.
			currentPanel = 0;
			if(stateOnEnabling != GameManager.GameState.Tutorial)
			{
				Time.timeScale = timeScaleOnEnabling;
				gameObject.SetActive(false);
				GameManager.Instance.SetGameState(stateOnEnabling);
			}
			else
			{
				GameManager.Instance.ExitTutorial ();
			}
		}
		
		UpdatePanels ();
	}
}

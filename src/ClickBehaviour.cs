/*
 * Lets a UI or input handler forward a click as a named message broadcast to another object and
 * its children.
 */
using UnityEngine;

public class ClickBehaviour : MonoBehaviour {
	public GameObject clickObject;
	public string clickFunction = "Click";

	void Start () {
	
	}

	public void PerformClick()
	{
		clickObject.BroadcastMessage(clickFunction);
	}

	void Update () {
	
	}
}

// Stand-in for the ads SDK (GBNHZinit, GBNHZshow): no ad network answers here, so loading ends at
// once with "not loaded" and showing an ad prints its placement.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Put in the first scene; kept across loads. Its Start finishes loading and tells the listeners.
public class GBNHZinit : MonoBehaviour
{
	public static bool isLoaded;

	static GBNHZinit instance;
	static readonly List<Action<bool>> listeners = new List<Action<bool>>();

	void Awake()
	{
		// A copy from a scene loaded again is dropped; a new one after a reset loads again.
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		isLoaded = false;
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		if (instance != this)
			return;
		isLoaded = true;
		foreach (Action<bool> listener in listeners.ToArray())
			listener(false);
	}

	// Called on the next frame when loading has already ended.
	public static void AddOnLoadListener(Action<bool> listener)
	{
		listeners.Add(listener);
		if (isLoaded)
			instance.StartCoroutine(Late(listener));
	}

	static IEnumerator Late(Action<bool> listener)
	{
		yield return null;
		if (listeners.Contains(listener))
			listener(false);
	}

	public static void RemoveOnLoadListener(Action<bool> listener)
	{
		listeners.Remove(listener);
	}
}

public class GBNHZshow
{
	static GBNHZshow instance;
	public static GBNHZshow Instance
	{
		get
		{
			if (instance == null)
				instance = new GBNHZshow();
			return instance;
		}
	}

	public void Show(string placement)
	{
		Debug.Log("Ads: show " + placement);
	}
}

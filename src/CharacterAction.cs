/*
 * Serializable description of one named action: which clip to play, how it blends, and which
 * messages to broadcast when it runs.
 */
using UnityEngine;

[System.Serializable]
public class CharacterAction
{
	public string name;
	public string animationName;
    public float speed = 1;
	public bool interrupt;
	public bool mustEnd;
	public float blendTime;
	public AnimationEvent[] events;

	public void Act()
	{
		foreach (AnimationEvent e in events)
		{
			// BroadcastMessage reaches the target and all of its children.
			e.go.BroadcastMessage(e.functionName);
		}
	}

	[System.Serializable]
	public class AnimationEvent
	{
		public GameObject go;
		public string functionName;
		public float delay;
	}
}

/*
 * Sets an Animator bool and then, after a short delay, sets it to the opposite value, so a flag
 * stays on only briefly. It can also broadcast a named message to a GameObject after a delay. Both
 * jobs run as coroutines on one hidden MecanimHelper component. Instance() creates that component
 * on demand and calls Awake itself, so the static reference is filled before it is returned.
 */
using UnityEngine;
using System.Collections;
using LANRIDOR;

public class MecanimHelper : MonoBehaviour {

	//Singleton
	static MecanimHelper instance;
	public static MecanimHelper Instance ()
	{
		if(instance == null)
		{
			MecanimHelper helper = new GameObject("MecanimHelper").AddComponent<MecanimHelper>();
			helper.Awake();
			return helper;
		}
		else
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	public static void SetFinitAnimation  (Animator animator, string _name)
	{
		SetFinitAnimation (animator, _name, true);
	}

	public static void SetFinitAnimation  (Animator animator, string _name, bool _value)
	{
		//Singleton
		if (instance == null)
		{
			Instance ();
		}

		animator.SetBool (_name, _value);
		AnimToSet animToSet = new AnimToSet ();
		animToSet.animator = animator;
		animToSet.name = _name;
		// The coroutine later writes this inverse value. For example, SetFinitAnimation(a, "Jump")
		// sets Jump to true now and back to false 0.1 s later.
		animToSet.boolValue = !_value;
		instance.StartCoroutine (instance.ChangeAnimState (animToSet, 0.1f));
	}

	/// <summary>
	/// Like the overload above, but the bool flips back after the given delay.
	/// </summary>
	public static void SetFinitAnimation  (Animator animator, string _name, bool _value, float delay)
	{
		animator.SetBool (_name, _value);
		AnimToSet animToSet = new AnimToSet ();
		animToSet.animator = animator;
		animToSet.name = _name;
		animToSet.boolValue = !_value;
		Instance ().StartCoroutine (Instance ().ChangeAnimState (animToSet, delay));
	}
	
	
	
	public static void SetAnimationEvent (CharacterAction.AnimationEvent animationEvent)
	{
		Instance ().StartCoroutine (Instance ().ApplyEvent (animationEvent));
	}
	
	IEnumerator ApplyEvent (CharacterAction.AnimationEvent animationEvent)
	{
		yield return new WaitForSeconds (animationEvent.delay);
		animationEvent.go.BroadcastMessage (animationEvent.functionName);		
	}
	
	IEnumerator ChangeAnimState (AnimToSet animToSet, float time)
	{
		yield return new WaitForSeconds (time);
		// The Animator may have been destroyed during the wait, so the reset is skipped rather
		// than written to a dead object.
		if (animToSet.animator != null)
		{
			animToSet.animator.SetBool (animToSet.name, animToSet.boolValue);
		}
	}
}

/*
 * Gives callers one SetBool/SetTrigger interface that drives either an Animator or, when none is
 * found in the children, a legacy Animation through the serialized CharacterAction list. Awake
 * picks the target object, calls are matched to actions by name, and currentAction tracks what is
 * playing so that later actions can decide whether to interrupt it.
 */
using UnityEngine;

public class AnimationsHelper : MonoBehaviour 
{
	public Animator animator;
	public Animation animation;

	public GameObject target;
	public CharacterAction[] actions;
	public CharacterAction currentAction;

	void Awake()
	{
		animator = GetComponentInChildren<Animator>();
		animation = GetComponentInChildren<Animation>();

		if(animator != null)
		{
			target = animator.gameObject;
		}
		else if(animation != null)
		{
			target = animation.gameObject;
		}
	}

	void Update()
	{
		if(animator == null)
		{
			// Once the current clip stops, currentAction falls back to whichever action uses the
			// Animation's default clip.
			if (!animation.IsPlaying(currentAction.animationName))
			{
				for (int i = 0; i < actions.Length; i++)
				{
					if (actions[i].animationName == animation.clip.name)
					{
						currentAction = actions[i];
						break;
					}
				}
			}
		}
	}
	public void SetBool(string _name, bool value)
	{
		if(animator != null)
		{
			animator.SetBool(_name, value);
		}
		else if(value)
		{
			ApplyAction(_name);
		}
	}

	public void SetTrigger(string _name)
	{
		if(animator != null)
		{
			animator.SetTrigger(_name);
		}
		else
		{
			ApplyAction(_name);
		}
	}

	void ApplyAction(string _name)
	{
		for (int i = 0; i < actions.Length; i++)
		{
			if (actions[i].name == _name)
			{
				actions[i].Act();
					// The action becomes current only when it actually cut in; a queued action
					// leaves currentAction unchanged.
					if (PlayAnimation(actions[i]))
					{
				currentAction = actions[i];
					}
				break;
			}
		}
	}


	bool PlayAnimation(CharacterAction action)
	{
		foreach (var item in action.events)
		{
			if (item.go == null)
			{
				item.go = animation.gameObject;
			}
		}
		// Interrupts only if the action allows it and the playing one is not marked mustEnd;
		// otherwise the clip is queued after the current one.
		if (action.interrupt && !currentAction.mustEnd)
		{
			animation[action.animationName].speed = action.speed;
			animation.CrossFade(action.animationName, action.blendTime);
		}
		else
		{
			animation.CrossFadeQueued(action.animationName, action.blendTime);
			return false;
		}
		return true;
	}
}

/*
 * Narrows Ability so it is on only when it has no deactivators and at least one activator, usually
 * an object in reach that a subclass registers. Update drops activators that have been destroyed.
 * For the player outside scene 0, the ability drives a UI button and its cooldown child, showing
 * or enabling them on activation and hiding or disabling them on deactivation. Unlike the base
 * class, UpdateState reruns the hooks on every call, not only on a change.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;

public class ActiveAbility : Ability {
	[Header("Active")]
	[SerializeField]
	protected List<Object>	activators;
	public bool						changeInteractableValue;
	[Tooltip ("Кнопка на канвасе. Только для игрока.")]
	public Button					button;
	public Sprite					buttonSprite;
	protected btnCd					buttonCoolDown;
	public AudioClip				actionSound;
	public bool						disableButtonOnDeactivate = true;

	public override void AbilityAwake () {
		base.AbilityAwake ();
		activators = new List<Object> ();
	}
	
	public override void AbilityStart () {
		base.AbilityStart ();
		if (playerAbility && !inMenu) {
			// The search includes inactive children, so the cooldown object is found even while it
			// is hidden.
			buttonCoolDown = button.GetComponentInChildren<btnCd> (true);
		}
		// Reapplies the state through this class's UpdateState so the cooldown object also matches
		// the first state.
		UpdateState ();
	}
	
	protected virtual void Update () {
		for (int i=0; i<activators.Count; i++) {
			if (activators[i] == null)
			{
				// Destroyed Unity objects compare equal to null. The i-- keeps the element that
				// shifts down from being skipped: with [A, null, B], removing at 1 leaves [A, B]
				// and the next check is B.
				activators.RemoveAt (i);
				UpdateState ();
				i--;
			}
		}
	}

	public override void Act () {
		base.Act ();
		if (animal.audioSource != null && actionSound != null){
			animal.audioSource.PlayOneShot (actionSound);
		}
	}

	protected override void OnActivate () {
		base.OnActivate ();
		if (animal == Player.Instance && !inMenu) {
			if (changeInteractableValue) {
				button.interactable = true;
			}
			if (disableButtonOnDeactivate) {
				button.gameObject.SetActive (true);
			}
		}
	}
	
	protected override void OnDeactivate () {
		base.OnDeactivate ();
		if (animal == Player.Instance) {
			// Only deactivation tolerates a missing button, by logging it; OnActivate uses the
			// button directly.
			if (button!=null) {
				if (changeInteractableValue) {
					button.interactable = false;
				}
				if (disableButtonOnDeactivate) {
					button.gameObject.SetActive (false);
				}
				}else{
				Debug.Log ("Button missing!");
			}
		}
	}

	protected override void CheckState () {
		// The same rule as UpdateState, so a start or a re-enable does not turn it on without an
		// activator.
		active = deactivators.Count == 0 && activators.Count>0;
	}

	/// <summary>
	/// Hooks and SetActive run even when the state is unchanged, so each new activator repeats
	/// OnActivate, and subclass hooks must tolerate repeated calls.
	/// </summary>
	protected override void UpdateState () {
		active = deactivators.Count == 0 && activators.Count>0;
		if (disableAbilityItself) //кил скриптов
			gameObject.SetActive (active);
		if (active) {
			OnActivate();
		} else {
			OnDeactivate();
		}
		if (buttonCoolDown!=null && changeInteractableValue)
			buttonCoolDown.gameObject.SetActive (active);
	}

	public void AddActivator (Object activator) {
		if (!activators.Contains(activator))
		{
			activators.Add (activator);
			UpdateState ();
		}
	}
	
	public bool RemoveActivator (Object activator) {
		bool removed = false;
		// Removes every copy, and returns true if at least one copy was present.
		while (activators.Remove(activator)) {
			removed = true;
		}
		UpdateState ();
		return removed;
	}

	public virtual void ClearActivators () {
		activators.Clear();
		UpdateState ();
	}
}

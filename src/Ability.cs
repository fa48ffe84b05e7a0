/*
 * Keeps an ability on or off from a list of blocking objects: it is active only while that
 * deactivators list is empty, and any object may add itself to block it or remove itself to
 * release it. AbilityAwake must run before AbilityStart, because Awake creates the list and Start
 * sets initialized and applies the first state. ChangeState is the switch point: it optionally
 * toggles the whole GameObject and then calls the OnActivate or OnDeactivate hook that subclasses
 * extend.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ability : MonoBehaviour {
	[HideInInspector]
	public Animal			animal;
	[HideInInspector]
	public bool				playerAbility;
	[HideInInspector]
	public bool				inMenu;

	public bool				active;
	public List<Object>		deactivators;
	public int				level;
	bool					initialized;

	[Header ("Ability")]
	public bool				disableAbilityItself = true;

	public virtual void AbilityAwake () {
		if (Application.loadedLevel == 0)
			inMenu = true;
		if (animal == Player.Instance)
			playerAbility = true;
		// AddDeactivator, RemoveDeactivator and CheckState all read this list, so none of them may
		// run before AbilityAwake.
		deactivators = new List<Object> ();
	}

	public virtual void AbilityStart () {
		initialized = true;
		CheckState ();
		ChangeState ();
	}

	protected virtual void OnEnable() {
		// Unity enable callbacks that fire before AbilityStart are ignored, since the list may not
		// exist yet.
		if (initialized) {
			CheckState ();
			ChangeState ();
		}
	}

	protected virtual void OnDisable () {
		if (initialized) {
			active = false;
			OnDeactivate ();
		}
	}

	protected virtual void OnActivate () {
		if (Application.loadedLevel == 0)
			inMenu = true;
		if (inMenu)
			return;
	}

	protected virtual void OnDeactivate () {
		if (inMenu)
			return;
	}

	protected virtual void CheckState () {
		// For example, one deactivator in the list gives inactive, and removing it gives active.
		active = (deactivators.Count == 0);
	}

	protected virtual void UpdateState () {
		bool prevState = active;
		CheckState ();
		// Hooks run only on a real transition, so adding a second deactivator to an ability that
		// is already inactive does nothing more.
		if (active != prevState)
			ChangeState ();
	}

	protected virtual void ChangeState () {
		if (disableAbilityItself) //кил скриптов
			gameObject.SetActive (active);
		if (active) {
			OnActivate ();
		} else {
			OnDeactivate ();
		}
	}

	public void AddDeactivator (Object deactivator) {
		if (!deactivators.Contains(deactivator))
		{
			deactivators.Add (deactivator);
			UpdateState ();
		}
	}

	public bool RemoveDeactivator (Object deactivator) {
		bool removed = deactivators.Remove(deactivator);
		// Runs even when nothing was removed; with no state change it has no effect.
		UpdateState ();
		return removed;
	}

	public virtual void Act () {
	}

	public T GetAbility<T> () where T : Ability {
		return animal.GetAbility<T> ();
	}

	public virtual bool CheckItem (GameObject item) {
		return true;
	}

	public virtual void UncheckItem (GameObject item) {
	}

	public virtual void UpdateLevel () {
	}

	protected virtual void OnDestroy () {
		
	}
}

/*
 * Runs Act repeatedly while the ability is active, in a coroutine chosen by type: once per frame,
 * once per physics step, or every refreshTime seconds. None runs nothing. The coroutine starts in
 * OnActivate and is stopped in OnDeactivate. A positive delay adds a pause that is consumed before
 * the next Act.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PassiveAbility : Ability {
	[Header("Passive")]
	public RefreshType	type;
	public float		refreshTime;
	public float		delay;

	public enum RefreshType {
		Update,
		FixedUpdate,
		TimedDelay,
		None
	}

	Coroutine			mainCoroutine;

	protected override void OnActivate () {
		base.OnActivate ();
		switch (type) {
		case RefreshType.Update:
			mainCoroutine = StartCoroutine (UpdateCoroutine());
			break;
		case RefreshType.FixedUpdate:
			mainCoroutine = StartCoroutine (FixedUpdateCoroutine());
			break;
		case RefreshType.TimedDelay:
			mainCoroutine = StartCoroutine (TimedCoroutine());
			break;
		}
	}
	
	protected override void OnDeactivate () {
		base.OnDeactivate ();
		if (mainCoroutine != null) {
			StopCoroutine (mainCoroutine);
			mainCoroutine = null;
		}
	}

	IEnumerator UpdateCoroutine () {
		while (active) {
			yield return 0;
			if (delay != 0)
				yield return Delay ();
			// Update and FixedUpdate overwrite refreshTime with the elapsed step; TimedDelay keeps
			// it as the configured interval.
			refreshTime = Time.deltaTime;
			Act ();
		}
	}

	IEnumerator FixedUpdateCoroutine () {
		while (active) {
			yield return new WaitForFixedUpdate ();
			if (delay != 0)
				yield return Delay ();
			refreshTime = Time.fixedDeltaTime;
			Act ();
		}
	}

	IEnumerator TimedCoroutine () {
		while (active) {
			yield return new WaitForSeconds (refreshTime);
			if (delay != 0)
				yield return Delay ();
			Act ();
		}
	}

	/// <summary>
	/// Subtracts only the amount it waited, so delay added during the wait is still waited on the
	/// next tick. For example, waiting 3 while 3 more is added leaves 3. A negative delay is reset
	/// to 0 with no wait.
	/// </summary>
	IEnumerator Delay () {
		if (delay > 0) {
			float tempDelay = delay;
			yield return new WaitForSeconds (tempDelay);
			delay -= tempDelay;
		} else if (delay < 0) {
			delay = 0;
		}
	}
}

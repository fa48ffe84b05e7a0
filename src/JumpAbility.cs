/*
 * A jump that is always available while unblocked: it registers itself as its own activator, and
 * each Act spends 10 endurance and sets the body's velocity directly.
 */
using UnityEngine;

public class JumpAbility : ActiveAbility {
	Rigidbody rb;
	Endurance endurance;
	MoveAbility moveAbility;

	public float[] perLevelMultiplier;

	public float jumpHeight = 5;
	public float jumpLength = 3;
	public float jumpMultiplier = 1;

	public override void AbilityStart () {
		base.AbilityStart ();
		endurance = GetAbility<Endurance> ();
		moveAbility = GetAbility<MoveAbility> ();
		rb = animal.GetComponent<Rigidbody> ();
		AddActivator (this);

		UpdateLevel ();
	}

	public override void Act () {
		base.Act ();
		endurance.Value -= 10;
		animal.animator.SetTrigger ("jump");
		// Defaults give 5 up and 3 forward; a multiplier of 1.5 gives 7.5 up and 4.5 forward.
		rb.velocity = (Vector3.up * jumpHeight + animal.transform.forward * jumpLength) * jumpMultiplier;
	}

	public override void UpdateLevel () {
		base.UpdateLevel ();
		if (playerAbility && perLevelMultiplier != null && perLevelMultiplier.Length > 0) {
			// The array is indexed directly by level, so it needs an entry for each level from 0.
			// This applies only to the player's ability.
			jumpMultiplier = perLevelMultiplier [level];
		}
	}
}

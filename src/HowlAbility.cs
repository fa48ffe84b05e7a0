/*
 * Howl shortens its cooldown multiplier with level, adds 3 seconds to the movement delay, plays
 * the howl animation and adds a large amount to endurance.
 */
using UnityEngine;

public class HowlAbility : ActiveAbility {
	Endurance endurance;
	MoveAbility move;

	public override void AbilityStart () {
		base.AbilityStart ();
		endurance = GetAbility<Endurance> ();
		move = GetAbility<MoveAbility> ();
	}

	public override void Act () {
		base.Act ();
		// The integer part is computed first: level 2 gives 50/60, about 0.83, and level 12 gives
		// 0.
		buttonCoolDown.CD_multiplier = ((60-5*level)/60f);
		move.delay += 3f;
		animal.animator.SetTrigger ("howl");
		endurance.Value += 9999999;
	}
}

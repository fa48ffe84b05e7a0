/*
 * Starts with aggression switched off. When health first drops below max, it switches aggression
 * on and peaceful behaviour off, then deactivates itself.
 */
using UnityEngine;

public class NeutralAbility : PassiveAbility
{
	Health health;
	PeacefulAbility peacefulAbility;
	AgressiveAbility agressiveAbility;

	public override void AbilityStart()
	{
		base.AbilityStart();

		health = GetAbility<Health>();
		peacefulAbility = GetAbility<PeacefulAbility>();
		agressiveAbility = GetAbility<AgressiveAbility>();

		agressiveAbility.AddDeactivator(this);
	}

	public override void Act ()
	{
		base.Act();

		if(health.Value < health.maxValue)
		{
			peacefulAbility.AddDeactivator(this);
			agressiveAbility.RemoveDeactivator(this);
			AddDeactivator(this);
		}
	}
}

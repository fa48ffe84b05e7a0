/*
 * Drains satiety by lowingSpeed per second each tick. While Value is exactly zero, it deals
 * damageSpeed per second of non-attack damage to Health.
 */
using UnityEngine;

public class Satiety : StatAbility 
{
    Health health;

    public float lowingSpeed = 0.5f;
    public float damageSpeed = 1f;

    public override void AbilityStart()
    {
        base.AbilityStart();

        health = GetAbility<Health>();
    }

    public override void Act()
	{
		base.Act();
        Value -= lowingSpeed * refreshTime;

		if (Value == 0)
		{
            health.ApplyDamage(damageSpeed * refreshTime, false);
        }
	}
}

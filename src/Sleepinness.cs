/*
 * Lowers sleepiness by decreaseSpeed per second each tick. It calls SleepAbility.ForcedSleep
 * whenever Value is 5 or less, and Regen adds to Value.
 */
using UnityEngine;

public class Sleepinness : StatAbility 
{
	public float decreaseSpeed = 0.3f;

    SleepAbility sleepAbility;

    public override void AbilityStart()
    {
        base.AbilityStart();

		sleepAbility = GetAbility<SleepAbility>();
    }

    public override void Act()
	{
		base.Act();

		Value -= decreaseSpeed * refreshTime;

		if (Value <= 5)
		{
			sleepAbility.ForcedSleep();
		}
	}

	public void Regen(float regen)
	{
		Value += regen;
	}
}

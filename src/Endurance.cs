/*
 * Refills endurance on every Act tick at regenRate per second, scaled by refreshTime. The refill
 * is halved while the absolute y of moveAbility.moveDirection is above 0 and at most 0.5, and it
 * stops above 0.5. For example, regenRate 10 gives 5 per second at y 0.3. Low endurance halves the
 * shared speed multiplier, and the return to normal doubles it back.
 */
using UnityEngine;

public class Endurance : StatAbility
{
    public float regenRate = 10f;

	MoveAbility moveAbility;
    AttackAbility attackAbility;

    public override void AbilityStart()
    {
        moveAbility = GetAbility<MoveAbility>();
        attackAbility = GetAbility<AttackAbility>();

		base.AbilityStart ();
    }

	public override void Act ()
	{
		base.Act ();
        float addValue = regenRate;

        float moveCoef = Mathf.Abs(moveAbility.moveDirection.y);
        if (moveCoef > 0)
        {
            if (moveCoef > 0.5f)
                addValue = 0;
            else
                addValue /= 2;
        }
        Value += addValue * refreshTime;
	}

	public void Change(float change)
	{
		Value += change;
	}

	protected override void OnLowValue()
	{
		base.OnLowValue();
		moveAbility.speedMultiplyer *= 0.5f;
    }
	protected override void OnNormalValue()
	{
		base.OnNormalValue();
        if (moveAbility != null)
		    moveAbility.speedMultiplyer *= 2f;
    }
}

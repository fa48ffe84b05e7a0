/*
 * Wanders between random waypoints from BotManager, and Update sends it to a fresh waypoint the
 * first time it is hurt.
 */
using UnityEngine;

public class PeacefulAbility : PassiveAbility
{
	public float standPossibility = 0.5f;
	
	MoveAbility move;
	Health health;
	
	bool scared;
	
	public override void AbilityStart()
	{
		base.AbilityStart();
		
		health = GetAbility<Health>();
		move = GetAbility<MoveAbility>();
	}
	
	public override void Act()
	{
		base.Act();
	
		// The animal stands still when the roll exceeds standPossibility, so a higher value means
		// more walking. A hurt animal always heads to a waypoint.
		if(UnityEngine.Random.value > standPossibility && health.Value == health.maxValue)
		{
			move.moveDirection = animal.transform.position;
		}
		else
		{
			move.moveDirection = BotManager.Instance.wayPoints.RandomItem().position;
		}
	}
	
	void Update()
	{
		// scared is never reset, so only the first damage triggers this immediate flee.
		if(scared == false && health.Value < health.maxValue)
		{
			scared = true;
			move.moveDirection = BotManager.Instance.wayPoints.RandomItem().position;
		}
	}
}

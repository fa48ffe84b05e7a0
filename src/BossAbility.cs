/*
 * Records the boss's starting position as a new marker object under the game manager's map-mark
 * container, and caches its aggressive and move abilities.
 */
using UnityEngine;

public class BossAbility : PassiveAbility
{
	Transform startPos;
	AgressiveAbility agressiveAbility;
	MoveAbility move;
	
	public override void AbilityStart()
	{
		base.AbilityStart();
		
		startPos = new GameObject("BossStartPos").transform;
		startPos.position = transform.position;
		startPos.parent = LANRIDOR.GameManager.Instance.mapMarksContainer;

		agressiveAbility = GetAbility<AgressiveAbility>();
		move = GetAbility<MoveAbility>();
	}
}

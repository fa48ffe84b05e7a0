/*
 * Chases the player once they come within agressiveRadius, and gives up when the player is farther
 * than letItGoRadius from the spot where the chase began. While chasing, it deactivates
 * PeacefulAbility and registers with the trigger, so CheckItem and UncheckItem keep otherAnimals
 * current. Whenever any animal is inside the trigger, it stops moving and calls AttackAbility.Act
 * on every Act.
 */
using UnityEngine;
using System.Collections.Generic;

public class AgressiveAbility : PassiveAbility
{
	public float agressiveRadius = 20;
	public float letItGoRadius = 30;
	
	public PlayerTriggerCollider triggerCollider;

	float agressiveRadiusSquared;
	float letItGoRadiusSquared;

	Transform player;
	PeacefulAbility peaceful;
	AttackAbility attackAbility;
	MoveAbility move;
	
	public bool activated;
	
	Vector3 agressiveStartPos;
	List<Animal> otherAnimals;

	public override void AbilityStart()
	{
		base.AbilityStart();
		// Squared radii let the checks use sqrMagnitude without a square root; a radius of 20
		// compares against 400.
		agressiveRadiusSquared = agressiveRadius * agressiveRadius;
		letItGoRadiusSquared = letItGoRadius * letItGoRadius;
		otherAnimals = new List<Animal>();
		player = Player.Instance.transform;
		peaceful = GetAbility<PeacefulAbility>();
		attackAbility = GetAbility<AttackAbility>();
		move = GetAbility<MoveAbility>();
	}

	public override void Act()
	{
		base.Act();
		if(activated == false)
		{
			var d = animal.transform.position - player.position;
			float distance2 = d.sqrMagnitude; 
			if(distance2 < agressiveRadiusSquared)
			{
					activated = true;

				agressiveStartPos = animal.transform.position;
				
				if(peaceful != null)
					peaceful.AddDeactivator(this);
				
				// The move target is set to the player's position only at activation.
				move.moveDirection = player.transform.position;
				
				triggerCollider.itemCheckers.Add(this);
			}
		}
		else
		{
			// The give-up distance is measured from agressiveStartPos, not from the animal, so a
			// player who stays near that spot keeps the chase going.
			var dis = agressiveStartPos - player.position;
			var distance2 = dis.sqrMagnitude;
			if(distance2 > letItGoRadiusSquared)
			{
				activated = false;
				if(peaceful != null)
					peaceful.RemoveDeactivator(this);
				
				move.moveDirection = animal.transform.position;
				
				triggerCollider.itemCheckers.Remove(this);
				otherAnimals.Clear();
			}
		}
		
		if(activated && otherAnimals.Count > 0)
		{
			// Movement is held while an animal is in reach, so the creature stands and attacks;
			// the hold is released otherwise.
			move.AddDeactivator(this);
			
			attackAbility.Act();
		}
		else
		{
			move.RemoveDeactivator(this);
		}
	}
	
	public override bool CheckItem (GameObject item)
	{
		var tempAnimal = item.GetComponent<Animal>();
		if(tempAnimal != null)
		{
			otherAnimals.Add(tempAnimal);
		}
		
		return base.CheckItem(item);
	}
	
	public override void UncheckItem (GameObject item)
	{
		var tempAnimal = item.GetComponent<Animal>();
		if(tempAnimal != null)
		{
			otherAnimals.Remove(tempAnimal);
		}
		
		base.UncheckItem(item);
	}
}

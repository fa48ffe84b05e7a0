/*
 * Turns a bot into a follower of a given animal through SetAlly. Afterwards, each Act either
 * attacks the registered enemies or, when there are none, scans a sphere and steers toward an
 * activated aggressive animal or back to the ally. Enemies come from the trigger's CheckItem only
 * if their AgressiveAbility is activated when they enter. They leave on UncheckItem or when their
 * Health reaches 0. On destroy, this removes itself from the ally's GetAllysAbility list.
 */
using UnityEngine;
using System.Collections.Generic;

public class AllyAbility : PassiveAbility
{
	public PlayerTriggerCollider triggerCollider;
	public bool isAlly;
	public bool iFuckedWithYou;

	public float allyDefenseRadius;
	public LayerMask allyDefenseMask;
	
	MoveAbility move;
	PeacefulAbility peacefulAbility;
	AttackAbility attackAbility;
	Animal ally;
	List<AgressiveAbility> enemies;
	
	public override void AbilityAwake()
	{
		base.AbilityAwake(); 
		enemies = new List<AgressiveAbility>();
	}
	
	public override void AbilityStart ()
	{
		base.AbilityStart();
		move 				= GetAbility<MoveAbility>();
		peacefulAbility 	= GetAbility<PeacefulAbility>();
		attackAbility 		= GetAbility<AttackAbility>();
	}

	/// <summary>
	/// Lets other code fill the cached abilities on demand, for example before calling SetAlly,
	/// which uses peacefulAbility and move.
	/// </summary>
	public void ForceStart()
	{
		AbilityStart();
	}

	public override void Act()
	{
		base.Act();

		if(!isAlly)
			return;

		if(enemies.Count > 0)
		{
			// Iterating backwards lets RemoveAt run without skipping the next entry; a health of
			// exactly 0 counts as dead.
			for(int i = enemies.Count - 1; i >= 0; i--)
			{
				var enemy = enemies[i];
				if(enemy.GetAbility<Health>().Value==0)
				{
					enemies.RemoveAt(i);
				}
			}
			// The attack runs even if this pass removed every enemy.
			attackAbility.Act();
		}
		else
		{
			
			bool allyIsBeside = false;
			// Sweeping a sphere of allyDefenseRadius upward by the same distance collects
			// colliders on allyDefenseMask around and above the animal.
			RaycastHit[] hits = Physics.SphereCastAll(animal.transform.position, 
			                                          allyDefenseRadius, 
			                                          Vector3.up, 
			                                          allyDefenseRadius, 
			                                          allyDefenseMask);
			
			foreach(var hit in hits)
			{
				Animal otherAnimal = hit.collider.GetComponent<Animal>();
				if(otherAnimal != null)
				{
					var ag = otherAnimal.GetAbility<AgressiveAbility>();
					
					if(ag != null && ag.activated)
					{
						// Each activated aggressive animal found overwrites the target, so the
						// last one in hits wins.
						move.moveDirection = otherAnimal.transform.position;	
					}
					else if(otherAnimal == ally)
					{
						allyIsBeside = true;
					}
				}
			}
			
			// When the ally is not among the hits, this overrides any aggressive target chosen
			// above and heads back to the ally.
			if(!allyIsBeside)
			{
				move.moveDirection = ally.transform.position;
			}
		}
	
	}

	public override bool CheckItem (GameObject item)
	{	
		var otherAnimal = item.GetComponent <Animal>();
		if(otherAnimal != null)
		{
			var agAbility = otherAnimal.GetAbility<AgressiveAbility>();
			if(agAbility != null && agAbility.activated)
			{
				enemies.Add(agAbility);
			}
		}
		
		return base.CheckItem(item);
	}
	
	public override void UncheckItem (GameObject item)
	{
		var otherAnimal = item.GetComponent<Animal>();
		if(otherAnimal != null)
		{
			var agAbility = otherAnimal.GetAbility<AgressiveAbility>();
			if(agAbility != null)
			{
				enemies.Remove(agAbility);
			}
		}
		
		base.UncheckItem(item);	
	}
	
	public void SetAlly(Animal animal)
	{
		// The parameter shadows the inherited animal field: the bot-list removal applies to the
		// animal passed in, while the side change names this.animal, the bot that follows.
		BotManager.Instance.bots.Remove(animal as Bot);
		
		peacefulAbility.AddDeactivator(this);
		
		isAlly = true;
		ally = animal;
		this.animal.side = Animal.Side.Ally;
		move.moveDirection = ally.transform.position;
		
		// Enemies are only tracked from this point, because CheckItem is reached through the
		// trigger registration.
		triggerCollider.itemCheckers.Add(this);
	}
	
	protected override void OnDestroy ()
	{
		base.OnDestroy();
		if(ally != null)
			ally.GetAbility<GetAllysAbility>().allies.Remove(this);
	}
}

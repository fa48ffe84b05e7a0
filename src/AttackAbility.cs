/*
 * Damages animals of another side found in a trigger, pays the player money and advances missions
 * on kills, and shows the hit target's health bar for three seconds. Act walks
 * trigger.collidedObjects and applies damage through each target's Health. It picks the reward
 * from which abilities the victim has, then plays the attack animation, delays movement and spends
 * endurance. ShowEnemyHealth keeps one coroutine running, so repeated hits restart the timer. On
 * level changes, damage comes from perLevelDamage, but only for the player's ability.
 */
using UnityEngine;
using System.Collections;
using LANRIDOR;

public class AttackAbility : ActiveAbility
{ 
	public PlayerTriggerCollider trigger;
	public float[] perLevelDamage;

	public float damage = 10;
	public float animationDuration = 0.3f;
	public bool singeAnimalPerAttack = true;
	public float enduranceCost = 5;

	public StatBar enemyHealthBar;
	[HideInInspector] public Coroutine showEnemiesHealthCoroutine;

	MoveAbility moveAbility;
	Endurance endurance;

	public override void AbilityAwake()
	{
		base.AbilityAwake();	
		AddActivator(this);
	}

	public override void AbilityStart()
	{
		base.AbilityStart();	
		moveAbility = GetAbility<MoveAbility>();
		endurance = GetAbility<Endurance>();

		if(playerAbility && !inMenu)
			enemyHealthBar.gameObject.SetActive(false);
	}
	protected override void Update()
	{
		base.Update(); if(inMenu) return;

		if(playerAbility && showEnemiesHealthCoroutine == null)
			enemyHealthBar.gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns true when there is no Endurance, or when its value is at least enduranceCost.
	/// </summary>
	bool CheckEndurance()
	{
		if(endurance != null)
		{
			if(endurance.Value >= enduranceCost)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		return true;
	}

	public override void Act()
	{
		base.Act();
		foreach(var collider in trigger.collidedObjects)
		{
			if(collider != null)
			{
				var animalGot = collider.GetComponent<Animal>();
				if(animalGot != null)
				{
					if(animal.side != animalGot.side)
					{
						var health = animalGot.GetAbility<Health>();
						if(health != null)
						{
							// Rewards apply only when ApplyDamage returns true on the player's
							// attack. A victim without AgressiveAbility pays 25. An aggressive one
							// with BossAbility pays 100 and advances both the predator and boss
							// tasks. Any other aggressive one pays 50.
							if(health.ApplyDamage( damage, true ) == true && playerAbility) {
								if (animalGot.GetAbility<AgressiveAbility>()==null)
								{
									GameManager.Instance.AddMoney(25);
									Mission.Progress (TaskType.KillPeacefulAnimal, 1);
								}
								else if (animalGot.GetAbility<BossAbility>()!=null)
								{
									GameManager.Instance.AddMoney(100);
									Mission.Progress (TaskType.KillPredator, 1);
									Mission.Progress(TaskType.KillBoss, 1);
								}
								else 
								{
									GameManager.Instance.AddMoney(50);
									Mission.Progress (TaskType.KillPredator, 1);
								}
							}
							if(playerAbility)
								ShowEnemyHealth(health.Value / health.maxValue);
						}
						else
							Debug.Log("There is no Health on "+ animalGot.name+". Make sure everything is fine.");
						
						// With singeAnimalPerAttack set, the loop stops after the first animal of
						// another side, even one that had no Health.
						if(singeAnimalPerAttack)
							break;
					}
				}
			}
		}
		animal.animator.SetTrigger("attack");
		// The animation length is added to the move delay, so attacks made in quick succession
		// stack their delays.
		moveAbility.delay += animationDuration;
		if(endurance != null)
		{
			endurance.Change(-enduranceCost);	
		}
	}
	
	public void ShowEnemyHealth(float value)
	{
		enemyHealthBar.FillAmount = value;
		if(showEnemiesHealthCoroutine != null)
			StopCoroutine(showEnemiesHealthCoroutine);
		// Stopping the previous coroutine first keeps a single timer alive, so each hit restarts
		// the three-second window.
		showEnemiesHealthCoroutine = StartCoroutine(ShowEnemiesHealthCoroutine());
	}
	IEnumerator ShowEnemiesHealthCoroutine()
	{
		enemyHealthBar.gameObject.SetActive(true);
		var time = Time.time + 3;
		while(time > Time.time)
		{
			yield return null;
		}
		enemyHealthBar.gameObject.SetActive(false);
	}
	
	public override void UpdateLevel()
	{
		base.UpdateLevel();
		if(playerAbility)
		{
			// perLevelDamage needs an entry for every level reached; at level 2 this reads
			// perLevelDamage[2].
			damage = perLevelDamage[level];
		}
	}
}

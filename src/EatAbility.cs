/*
 * Lets an animal eat food that enters its trigger. CheckItem stores a Food for objects tagged food
 * or specialFood, Act starts eating, and Update eats each frame. Each bite raises health and
 * satiety in proportion to the amount eaten and updates the progress UI. Ate ends eating and, for
 * the player, pays the special reward and advances the Eat mission. UncheckItem clears food that
 * leaves the trigger and looks for another.
 */
using UnityEngine;
using UnityEngine.UI;
using LANRIDOR;


public class EatAbility : ActiveAbility
{
	public PlayerTriggerCollider trigger;
	
	public Food food;
	public bool isEating;
	public float eatSpeed = 10;

	public int specialFoodReward = 200;

	Health health;
	Satiety satiety;

	public override void AbilityStart ()
	{
		base.AbilityStart();	
		health = GetAbility<Health>();
		satiety = GetAbility<Satiety>();

		trigger.itemCheckers.Add(this);
	}

	public override void Act()
	{
		if(food != null)
		{
			isEating = true;
			UIController.Instance.ResetProgressBar(buttonSprite, food.progress); 
		}
	}

	protected override void Update()
	{
		base.Update();

		if(food != null && isEating == true)
		{
			animal.animator.SetTrigger("eating");
			// At eatSpeed 10 and a 0.02 s frame, this asks for 0.2 units, and the returned d
			// scales the gains below.
			var d = food.Eat(this, eatSpeed * Time.deltaTime);

			if(food != null)
			{
				if(d > 0)
				{
					UIController.Instance.ShowProgress(buttonSprite, food.progress); 
					if(health != null)
					{
						// The integer Range excludes its upper bound, so each unit eaten gives 10
						// to 14 health and 25 to 49 satiety.
						health.Value += UnityEngine.Random.Range(10,15) * d;
					}
					
					if(satiety != null)
					{
						satiety.Value += UnityEngine.Random.Range(25,50) * d;
					}
				}
			}
		} 
	}

	public void Ate(float size)
	{
		if(playerAbility)
		{
			if(food.isSpecial)
				GameManager.Instance.AddMoney(specialFoodReward);
			Mission.Progress(TaskType.Eat, 1);
		}

		isEating = false;
	}
	
	public override bool CheckItem (GameObject item)
	{
		bool result = false;
		
		if(food == null)
			isEating = false;
		
		if(item.CompareTag("food"))
		{
			AddActivator(item);
			food = Food.Check(item);
			result = true;
		}
		else if(item.CompareTag("specialFood"))
		{
			AddActivator(item);
			food = Food.Check(item);
			result = true;
		}
		
		if(food == null)
			isEating = false;
		
		return result;
	}
	
	public override void UncheckItem (GameObject item)
	{
		if(RemoveActivator(item))
		{
			if(food != null)
				if(food.gameObject == item)
				{
					isEating = false;
					food = null;
				}
				
			// After the current food leaves, the first other collided object that CheckItem
			// accepts becomes the new food.
			foreach(var obj in trigger.collidedObjects)
			{
				if(obj != null && CheckItem(obj))
					break;
			}
		}
	}
}

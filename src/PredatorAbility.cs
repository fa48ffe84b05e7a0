/*
 * Lets a predator eat animals of another side once their health is zero. CheckItem runs for
 * objects in the trigger. A dead enemy is tagged food and handed to EatAbility and, if present,
 * GrabAbility. A living enemy's Health is queued in itemsToCheck, which Act polls each tick, so an
 * enemy that dies inside the trigger is handled the same way. UncheckItem drops the eat target and
 * the queued Health when the object leaves.
 */
using UnityEngine;
using System.Collections.Generic;

public class PredatorAbility : PassiveAbility
{
    public PlayerTriggerCollider triggerCollider;
    public bool playerCanMoveAnimals;

    EatAbility eatAbility;
    GrabAbility grabAbility;
    List<Health> itemsToCheck;

	public override void AbilityStart()
	{
		base.AbilityStart ();

		eatAbility = animal.GetAbility<EatAbility> ();
        grabAbility = GetAbility<GrabAbility>();
        triggerCollider.itemCheckers.Add(this);
        itemsToCheck = new List<Health>();
	}
	
    public override void Act()
    {
        base.Act();

        foreach(var health in itemsToCheck)
        {
            if (health != null)
            {
                // Dead entries stay queued, so they are handed to EatAbility again on every Act
                // until the object leaves the trigger.
                if (health.Value == 0)
                {
                    Animal animal = health.animal;
                    animal.tag = "food";
                    eatAbility.food = Food.Check(animal.gameObject);
                    eatAbility.CheckItem(animal.gameObject);

                    if (grabAbility != null)
                    {
                        grabAbility.CheckItem(animal.gameObject);
                    }
                }
            }
            else
            {
                // A destroyed Health is removed and the loop ends at once, since changing the list
                // inside foreach would throw; the remaining entries wait for the next Act.
                itemsToCheck.Remove(health);
                break;
            }
        }
    }

	public override bool CheckItem(GameObject item)
	{
		// The search includes inactive children, so the Animal may sit below the collided object.
		Animal animal = item.GetComponentInChildren<Animal> (true);
		if (animal != null && animal.side != this.animal.side) 
		{
            var health = animal.GetAbility<Health>();
			if (health != null)
            {
                if (health.Value == 0)
                {
                    animal.tag = "food";
                    eatAbility.food = Food.Check(item);
                    eatAbility.CheckItem(item);

                    if (grabAbility != null)
                    {
                        grabAbility.CheckItem(item);
                    }

                    return true;
                }

                itemsToCheck.Add(health);
			}
		}
		return false;
	}

	public override void UncheckItem(GameObject item)
	{
		base.UncheckItem(item);
		
		if (eatAbility.RemoveActivator(item))
			eatAbility.food = null;

        Animal animal = item.GetComponentInChildren<Animal>(true);
        if (animal != null && animal.side != this.animal.side)
        {
            var health = animal.GetAbility<Health>();
            if (health != null)
            {
                itemsToCheck.Remove(health);
            }
        }
	}
}

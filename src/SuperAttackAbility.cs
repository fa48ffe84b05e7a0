using UnityEngine;

/// <summary>
/// An area attack that costs endurance and damages every enemy in the trigger, scaling with level.
/// </summary>
public class SuperAttackAbility : ActiveAbility
{
	public PlayerTriggerCollider triggerCollider;
    public float enduranceCost = 25f;
    public float startDamage = 30f;
    public float damageStep = 10f;

    AttackAbility attackAbility;
    Endurance endurance;

	public override void AbilityStart ()
	{
        base.AbilityStart();

        attackAbility = GetAbility<AttackAbility>();
        endurance = GetAbility<Endurance>();
    }

    protected override void Update()
    {
        base.Update();

        if (attackAbility.active)
        {
            AddActivator(this);
        }
        else
        {
            RemoveActivator(this);
        }

        // The endurance check runs after the attack check and can only take the activator away,
        // so the super attack needs both an active attack and enough endurance.
        if (endurance.Value < enduranceCost)
        {
            RemoveActivator(this);
            button.gameObject.SetActive(true);
        }
    }

	public override void Act ()
	{
        base.Act();
		
        if (endurance.Value >= enduranceCost)
        {
            endurance.Value -= enduranceCost;

            buttonCoolDown.SetTimer(10f);

			animal.animator.SetTrigger("specialAttack");

            foreach (var gameObject in triggerCollider.collidedObjects)
            {

                if (gameObject == null)
                {
                    // A destroyed object in the collider list is skipped, so objects after it
                    // still take damage.
                    continue;
                }
                Animal animal = gameObject.GetComponent<Animal>();
                if (animal != null && animal.side != this.animal.side)
                {
                    Health health = animal.GetAbility<Health>();
                    if (health != null)
                    {
                        // Damage is 30 at level 0 and rises by 10 per level, e.g. 50 at level 2.
                        health.ApplyDamage(startDamage + level * damageStep, true);
                        if (playerAbility)
                            attackAbility.ShowEnemyHealth(health.Value / health.maxValue);
                    }
                }
            }
        }
	}
}

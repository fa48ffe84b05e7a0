/*
 * Tracks an animal's hit points and handles damage, death and revival. ApplyDamage lowers Value,
 * flashes a UI damage fader when the owner is the player, and calls Die once Value falls to zero
 * or below. Die adds this ability as a deactivator to every ability on the animal and freezes its
 * rigidbody. It then either ends the game for the player or updates the saved child and ally
 * counts. Resurrect removes those deactivators, restores rotation-only constraints, clears the
 * fader and refills Value.
 */
using UnityEngine;
using System.Collections;

public class Health : StatAbility 
{
    Coroutine damageFadeCoroutine;

    public AudioClip attackedSound;

    public float lastDamage;
    GetAllysAbility getAllysAbility;

    public override void AbilityStart()
    {
        base.AbilityStart();

        getAllysAbility = GetAbility<GetAllysAbility>();
    }
	
	public void Resurrect ()
	{
        animal.animator.SetBool("dead", false);
        animal.animator.SetTrigger("die");
		foreach(var ability in animal.abilities)
		{
			ability.RemoveDeactivator(this);
		}
        {
            Rigidbody rigidbody = animal.GetComponent<Rigidbody>();
            rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
            UIController.Instance.damageFader.color = new Color(1, 1, 1, 0);
            Value = maxValue;
        }
    }
	
	public bool ApplyDamage (float damage,bool isAttack)
	{
		// A Value of exactly zero returns false with no changes, so a second hit on a dead animal
		// does not run Die again.
		if (Value == 0)
			return false;

		Value -= damage;

        //when the player is attacked, a random ally may die
        if (playerAbility)
        {
            if (getAllysAbility != null)
            {
                // Each attack on the player has a 10% chance to deal 9999 damage to one random
                // ally; the null check covers the case where no ally is picked.
                if (isAttack && Random.value < 0.1f)
                {
                    var ally = getAllysAbility.allies.RandomItem();
                    if (ally != null)
                        ally.GetAbility<Health>().ApplyDamage(9999, true);
                }
            }

			lastDamage = Time.time;
			// Stopping the running fade before starting a new one resets the flash to full
			// opacity, so two fades never write the fader at the same time.
			if (damageFadeCoroutine != null)
				StopCoroutine(damageFadeCoroutine);
			damageFadeCoroutine = StartCoroutine(DamageFadeCoroutine());
		}

		// Returns true only for the hit that brings Value to zero or below; the hit sound plays
		// only for attacks the animal survives.
		if (Value <= 0)
		{
			
			Die();
			return true;
		}

		if (isAttack && animal.audioSource != null && attackedSound != null)
			animal.audioSource.PlayOneShot(attackedSound);

		return false;
	}

	public void Regen(float regen)
	{
		Value += regen;
	}

	void Die()
	{
        animal.animator.SetBool("dead", true);
        animal.animator.SetTrigger("die");
		foreach (var ability in animal.abilities)
		{
			ability.AddDeactivator(this);
		}
        {
            var rigidbody = animal.GetComponent<Rigidbody>();
            rigidbody.constraints = RigidbodyConstraints.FreezeAll;

            //lose, if player dies
            if (playerAbility)
            {
                LANRIDOR.GameManager.Instance.Lose();
            }
            else
            {
                var ally = GetAbility<AllyAbility>();
                if (ally != null)
                {
                    var child = GetAbility<ChildAbility>();
                    if (child != null)
                    {
                        // The parent's child count is lowered and saved, so the number of children
                        // rebuilt on the next load matches the living ones.
                        child.parent.childsCount--;
                        PlayerPrefs.SetInt("childsCount", child.parent.childsCount);
                    }

                    if (ally.isAlly)
                    {
                        var playerGetAllysAbility = Player.Instance.GetAbility<GetAllysAbility>();
                        playerGetAllysAbility.allies.Remove(ally);
                        playerGetAllysAbility.alliesCount--;
                        PlayerPrefs.SetInt("alliesCount", playerGetAllysAbility.alliesCount);
                    }
                }
            }
        }
    }

	IEnumerator DamageFadeCoroutine ()
	{
		float time = Time.time + 0.3f;
		Color fadeColor = Color.white;
		fadeColor.a = 1;
		while (time > Time.time && fadeColor.a > 0)
		{
			// progress runs from 0 to 1 over 0.3 seconds, so alpha falls linearly; 0.15 s after
			// the hit alpha is 0.5. The lines after the loop force alpha to 0 even if the loop
			// exits early.
			float progress = (Time.time - (time - 0.3f)) / 0.3f;
			fadeColor.a = 1 - progress;
			UIController.Instance.damageFader.color = fadeColor;
			yield return 0;
		}
		fadeColor.a = 0;
		UIController.Instance.damageFader.color = fadeColor;
	}
}

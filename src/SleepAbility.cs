/*
 * Puts the animal to sleep at a home or on demand. Entering a Home trigger adds it as an
 * activator, and Act then starts a sleep with a 10000 sleepiness refill. ForcedSleep starts one
 * with forcedSleepRegen instead. SleepCoroutine deactivates the other active abilities, fades out,
 * and freezes time for sleepTime+1 real seconds. It then refills sleepiness and health and
 * re-enables what it disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class SleepAbility : ActiveAbility
{
    public Sprite sleepSprite;
    public PlayerTriggerCollider triggerCollider;
    public float sleepTime = 5f;

    Sleepinness sleepiness;
    Health health;
    GameObject home;

    List<Ability> disabledAbilities;
    public float forcedSleepRegen = 30f;

    public override void AbilityStart()
    {
        base.AbilityStart();

        health = GetAbility<Health>();
        sleepiness = GetAbility<Sleepinness>();
        
        triggerCollider.itemCheckers.Add(this);
        gameObject.SetActive(false);
    }

    public override void Act()
    {
        base.Act();

        StartCoroutine(SleepCoroutine(10000f));
    }

    public override bool CheckItem(GameObject item)
    {
        if (item.CompareTag("Home"))
        {
            home = item;
            AddActivator(home);
            return true;
        }
        return false;
    }

    public override void UncheckItem(GameObject item)
    {
        if (item.CompareTag("Home"))
        {
            // The stored home is removed rather than item; it is the last Home object seen by
            // CheckItem.
            RemoveActivator(home);
        }
    }

    public void ForcedSleep()
    {
        AddActivator(this);
        StartCoroutine(SleepCoroutine(forcedSleepRegen));
    }

    IEnumerator SleepCoroutine(float sleepinessRegen)
    {
        button.gameObject.SetActive(false);

        disabledAbilities = new List<Ability>();
        // FindObjectOfType searches the whole scene, so the FlyAbility kept running is the first
        // one found, not necessarily this animal's.
        var flyAbility = FindObjectOfType(typeof(FlyAbility)) as FlyAbility;
        foreach (var component in animal.abilities)
        {
            // Abilities on inactive objects are neither disabled nor restored, so their state is
            // left unchanged.
            if (component == this || !component.gameObject.activeSelf || component == flyAbility)
                continue;
            
            disabledAbilities.Add(component);
            component.AddDeactivator(this);
        }

        UIController.Instance.FadeTo(Color.black, 1f);
        yield return new WaitForSeconds(1.5f);
        // Game time is frozen, so the wait uses real time: sleepTime seconds of progress bar plus
        // one second.
        Time.timeScale = 0f;
        UIController.Instance.ShowProgressBar(sleepSprite, 0, 1, sleepTime, true);
        float to = Time.realtimeSinceStartup + sleepTime + 1;
        while (to > Time.realtimeSinceStartup)
        {
            yield return 0;
        }
        Time.timeScale = 1f;
        UIController.Instance.FadeTo(new Color(0, 0, 0, 0), 1f);

        sleepiness.Regen(sleepinessRegen);
        // Health is set straight to maxValue instead of being raised through Regen.
        health.Value = health.maxValue;

        foreach (var component in disabledAbilities)
        {
            component.RemoveDeactivator(this);
        }

        RemoveActivator(this);
    }
}

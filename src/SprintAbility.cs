/*
 * Toggles sprinting. Enable multiplies the shared move speed multiplier by the current level's
 * factor and raises flight. Disable divides the multiplier back and lowers flight. While
 * sprinting, Act drains endurance per second, and at zero or less it disables the button and ends
 * the sprint.
 */
using UnityEngine;
using UnityEngine.UI;

public class SprintAbility : PassiveAbility
{
	public float enduranceDecrease = 5f;
    public bool sprintActive;
    public Button button;

    public float[] perLevelSpeedMultipliers;

    MoveAbility moveAbility;
    FlyAbility flyAbility;
    Endurance endurance;
    float startTime;

    public override void AbilityStart()
    {
        base.AbilityStart();

        moveAbility = GetAbility<MoveAbility>();
        flyAbility = GetAbility<FlyAbility>();
        endurance = GetAbility<Endurance>();
    }

    public void Enable()
    {
        if (!sprintActive && endurance.Value > 0)
        {
            sprintActive = true;
            // sprintActive makes Enable and Disable pair up once each; a factor of 1.5 turns a
            // multiplier of 1 into 1.5 and back to 1.
            moveAbility.speedMultiplyer *= perLevelSpeedMultipliers[level];
            flyAbility.Up(true);
        }
    }

    public void Disable()
    {
        if (sprintActive)
        {
            moveAbility.speedMultiplyer /= perLevelSpeedMultipliers[level];
            flyAbility.Up(false);

            sprintActive = false;
        }
    }

    public override void Act()
    {
        base.Act();

        if (inMenu)
            return;

        if (sprintActive)
        {
            endurance.Value -= enduranceDecrease * refreshTime;
        }

        if (endurance.Value <= 0f)
        {
            button.interactable = false;
            Disable();
        }
        else
        {
            button.interactable = true;
        }
    }
}

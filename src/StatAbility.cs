/*
 * A stat kept between 0 and maxValue. The setter clamps the value, calls OnLowValue when it
 * crosses below lowValue and OnNormalValue when it rises above it, and updates the player's stat
 * bar with the fraction. While inMenu is set, assignments are ignored.
 */
using UnityEngine;

public class StatAbility : PassiveAbility {
	public StatBar				statBar;
	public int[]				perLevelStats;

	[SerializeField]
	private float				value;
	public float				Value {
		get {
			return value;
		}
		set {
			if (!inMenu) {
				// Compares the incoming unclamped value with the stored one. With lowValue 0.25
				// and stored 10, setting -5 calls OnLowValue and then stores 0.
				if (value < lowValue && this.value >= lowValue) {
					OnLowValue ();
				} else if (value > lowValue && this.value <= lowValue) {
					OnNormalValue ();
				}
				if (value <= maxValue) {
					if (value>0) {
						this.value = value;
					} else {
						this.value = 0;
					}
				} else {
					this.value = maxValue;
				}
				if (playerAbility)
					statBar.FillAmount = this.value / maxValue;
			}
		}
	}
	public float				lowValue = 0.25f;
	public float				maxValue = 100;

	public override void AbilityAwake () {
		// Sets the field directly, skipping the setter; AbilityStart assigns it again through the
		// setter.
		value = maxValue;
		base.AbilityAwake ();
	}

	public override void AbilityStart () {
		base.AbilityStart ();
		Value = maxValue;
	}

	protected virtual void OnNormalValue () {
	}

	protected virtual void OnLowValue () {
	}

	public override void UpdateLevel () {
		base.UpdateLevel ();
		// Indexed by level; the current value is not rescaled, and UpdateToMaxValue refills it.
		maxValue = perLevelStats [level];
	}

	public void UpdateToMaxValue () {
		Value = maxValue;
	}
}

/*
 * Lets an animal carry food in its mouth and, for the player, feed its young. Food-tagged items in
 * reach become activators, and the first one no larger than the animal becomes the candidate in
 * food. Act toggles between two states. Grabbing parents the candidate to the mouth and blocks
 * AttackAbility. Releasing unparents it, or, when the player has young in reach, moves the food
 * away and calls Fed. After a release it rescans the trigger's collided objects for a new
 * candidate. Young in reach are tracked through "ally" tags.
 */
using LANRIDOR;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class			GrabAbility : ActiveAbility {
	[Header ("Grab")]
	public PlayerTriggerCollider	triggerCollider;
	public Transform				mouth;
	public UnityEngine.UI.Image		buttonImage;
	public Sprite					grabSprite;
	public Sprite					releaseSprite;
	public Sprite					feedSprite;

	EatAbility						eatAbility;
	AttackAbility					attackAbility;
	MakeChildAbility				makeChildAbility;

	/// <summary>
	/// Created only when the animal has MakeChildAbility.
	/// </summary>
	List<ChildAbility>				childs;
	Food							food;

	public Food						foodInMouth;

	public override void			AbilityStart () {
		base.AbilityStart ();
		eatAbility = GetAbility<EatAbility> ();
		attackAbility = GetAbility<AttackAbility> ();
		triggerCollider.itemCheckers.Add (this);
		makeChildAbility = GetAbility<MakeChildAbility> ();
		if (makeChildAbility != null) {
			childs = new List<ChildAbility> ();
		}
	}

	public override void			Act () {
		base.Act ();
		if (foodInMouth == null) {
			if (food != null) {
				foodInMouth = food;
				attackAbility.AddDeactivator (this);
				if (attackAbility.enemyHealthBar != null) {
					attackAbility.enemyHealthBar.gameObject.SetActive (false);
				}
				// The food is parented to the mouth and zeroed locally so it follows the mouth
				// exactly.
				foodInMouth.transform.parent = mouth;
				foodInMouth.transform.localPosition = Vector3.zero;
				foodInMouth.transform.localRotation = Quaternion.identity;
				foodInMouth.SetTrigger (true);
				if (playerAbility) {
					buttonImage.sprite = releaseSprite;
				}
			}
		} else {
			if (playerAbility) {
				buttonImage.sprite = grabSprite;
				if (makeChildAbility != null && childs.Count > 0) {
					// Feeding puts the food at y = -9999, out of the play area, instead of
					// destroying it.
					foodInMouth.transform.position = Vector3.down * 9999;
					makeChildAbility.Fed ();
				}
			}
			
			foodInMouth.SetTrigger (false);
			foodInMouth.transform.parent = null;
			attackAbility.RemoveDeactivator (foodInMouth);
			foodInMouth = null;
			// Rescans the objects still in reach; the loop stops at the first call that reports a
			// candidate.
			foreach (GameObject item in triggerCollider.collidedObjects) {
				if (CheckItem (item)) {
					break;
				}
			}
		}
	}

	protected override void Update () {
		base.Update ();
		// Young destroyed in reach (starved ones) never pass through UncheckItem, so they are
		// dropped here, as base.Update drops destroyed activators.
		if (childs != null)
			childs.RemoveAll (c => c == null);
		if (foodInMouth == null) {
			// While the mouth is empty this runs every frame and releases the attack block that
			// Act added with this as the deactivator.
			attackAbility.RemoveDeactivator (this);
		} else {
			if (makeChildAbility != null && childs.Count > 0) {
				buttonImage.sprite = feedSprite;
			} else {
				buttonImage.sprite = releaseSprite;
			}
		}
	}

	public override bool			CheckItem (GameObject item) {
		if (item.CompareTag ("food")) {
			if (food == null) {
				// Only the first fitting food becomes the candidate; later food items are still
				// added as activators.
				food = Food.Check (item);
				// An item larger than the animal is rejected and not made an activator.
				if (food.size > animal.size)
				{
					food = null;
					return false;
				}
			}
			AddActivator (item);
		}else if (item.CompareTag("ally"))
		{
			Animal a = item.GetComponent<Animal> ();
			if (a!=null) {
				ChildAbility c = a.GetAbility<ChildAbility> ();
				if (c != null && c.gameObject.activeSelf && !childs.Contains (c)) {
					childs.Add (c);
				}
			}
		}
		// True whenever a candidate is held, even for an "ally" item, which is what ends the
		// rescan loops.
		return food != null;
	}

	public override void			UncheckItem (GameObject item) {
		if (item.CompareTag("ally"))
		{
			Animal a = item.GetComponent<Animal> ();
			if (a!=null) {
				ChildAbility c = a.GetAbility<ChildAbility> ();
				if (c != null) {
					childs.Remove(c);
				}
			}
		}
		// When a registered item leaves, the candidate is cleared and chosen again by a rescan,
		// even if the leaving item was not the candidate.
		if (RemoveActivator (item)) {
			if (food == null) {
				return;
			}
			if (playerAbility) {
				buttonImage.sprite = grabSprite;
			}
			food = null;
			foreach (GameObject o in triggerCollider.collidedObjects) {
				if (CheckItem (o)) {
					break;
				}
			}
		}
		if (foodInMouth == null) {
			attackAbility.RemoveDeactivator (this);
		}
		base.UncheckItem (item);
	}
}

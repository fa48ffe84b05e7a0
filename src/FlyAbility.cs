/*
 * Gives a MoveAbility subclass a flight mode. It starts blocked by itself unless activeAtStart is
 * set, and Activate or Deactivate remove or add that self-block. While it is active it turns off
 * gravity and blocks the ordinary MoveAbility and every listed ability, using itself as the
 * deactivator, then undoes all of this on deactivation. Ground-layer objects reported to CheckItem
 * and UncheckItem are counted to choose between the land and fly buttons. Move steers with the
 * base class's moveDirection and eases the forward speed.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlyAbility : MoveAbility {
	[Header("Fly")]
	public bool				activeAtStart;
	public PlayerTriggerCollider		trigger;

	public GameObject			flyButton;
	public GameObject			landButton;
	public GameObject			controls;

	public List<Ability>	abilitiesToDeactivate;

	/// <summary>
	/// GetAbility&lt;MoveAbility&gt; may return this same component, since FlyAbility is a
	/// MoveAbility, which is why the hooks compare move with this.
	/// </summary>
	MoveAbility			move;

	int					groundLayer;

	List<GameObject> grounds;

	float				currentFlySpeed;
	public float		flySpeed = 3f;
	bool				flyForward;

	public float		transformRotation = -1;
	public float		rotateAngles = 30;

	public override void AbilityAwake () {
		base.AbilityAwake ();
		grounds = new List<GameObject> ();
	}

	public override void AbilityStart () {
		move = GetAbility<MoveAbility> ();
		// The self-block is added before base.AbilityStart, so the first CheckState already sees
		// the ability as inactive.
		if (!activeAtStart)
			AddDeactivator (this);
		base.AbilityStart ();

		// Registers this ability as an item checker on the trigger; CheckItem and UncheckItem
		// below track ground-layer objects.
		trigger.itemCheckers.Add (this);
		groundLayer = LayerMask.NameToLayer ("Ground");
	}

	protected override void OnActivate () {
		base.OnActivate ();
		animal.rb.useGravity = false;
		if (move != this) //если мув наследуется
			move.AddDeactivator (this);

		foreach (Ability a in abilitiesToDeactivate) {
			a.AddDeactivator (this);
		}
		CheckLandButtons ();
	}

	protected override void Move () {
		// Eases toward flySpeed or 0. At 60 fps t is about 0.067, so the first frame from 0 toward
		// 3 reaches about 0.2.
		currentFlySpeed = Mathf.Lerp (currentFlySpeed, flyForward ? flySpeed : 0, Time.deltaTime*4);
		Vector3 dir = animal.transform.forward.normalized * currentFlySpeed * moveSpeed;
		// Horizontal input yaws the body, scaled by 50 and the frame time; vertical input pitches
		// it in the Rotate call below.
		Vector3 newRot = Vector3.up* move.moveDirection.x * 50 * Time.deltaTime;

		// refreshTime and speedMultiplyer come from the base class and scale the step per tick.
		Vector3 velocity = dir * refreshTime * speedMultiplyer;
		animal.transform.position += velocity;
		animal.transform.Rotate (-move.moveDirection.y, 0, 0);
		animal.transform.eulerAngles += newRot;
		animal.animator.SetFloat ("moveForward", speedMultiplyer);
		if (animal.name == "Player")
		{
			animal.animator.SetFloat ("rotateUpDown", -move.moveDirection.y);
			animal.animator.SetFloat ("rotateLeftRight", move.moveDirection.x);
		}
	}

	protected override void OnDeactivate () {
		base.OnDeactivate ();
		animal.rb.useGravity = true;
		flyForward = false;
		currentFlySpeed = 0;
		// Releases exactly the blocks that OnActivate added, because the same object, this, is
		// passed to both calls.
		if (move != this) //если мув наследуется
			move.RemoveDeactivator (this);

		foreach (Ability a in abilitiesToDeactivate) {
			a.RemoveDeactivator (this);
		}
		CheckLandButtons ();
	}

	/// <summary>
	/// While flying, the land button shows only if ground is in reach and the fly button is hidden.
	/// When not flying, only the fly button shows.
	/// </summary>
	void CheckLandButtons () {
		if (playerAbility) {
			controls.SetActive (active);
			if (active) {
				if (grounds.Count > 0){
					landButton.SetActive (true);
					flyButton.SetActive (false);
				}
			   	else {
					landButton.SetActive (false);
					flyButton.SetActive (false);
				}
			} else {
				flyButton.SetActive (true);
				landButton.SetActive (false);
			}
		}
	}

	public override bool CheckItem (GameObject item) {
		// Returns true only for ground-layer objects, so other items are left to other checkers.
		if (item.layer == groundLayer) {
			grounds.Add (item);
			CheckLandButtons ();
			return true;
		} else
			return false;
	}

	public override void UncheckItem (GameObject item) {
		base.UncheckItem (item);
		if (item.layer == groundLayer)
			grounds.Remove (item);
		CheckLandButtons ();
	}

	protected override void UpdateAnimator () {
	}

	public void Up (bool up) {
		flyForward = up;
	}

	public void Activate () {
		// Removes only the self-block; any other deactivator still keeps flight off.
		RemoveDeactivator (this);
	}

	public void Deactivate () {
		AddDeactivator (this);
	}
}

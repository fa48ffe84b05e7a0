/*
 * Keeps a newborn near home with random wander targets, and holds back its own and its mother's
 * peaceful and ally behaviour. A 90-second timer after birth ends in parent.AllDie. GrowUp lifts
 * part of that hold, scales the child up and destroys the mother after spawning particles. If the
 * child is destroyed with no health left, the parent's child count is decremented and saved to
 * PlayerPrefs.
 */
using UnityEngine;

public class ChildAbility : PassiveAbility
{
	public PlayerTriggerCollider triggerCollider;
	public Transform home;
	public Animal parentFemale;
	public MakeChildAbility parent;
	
	public float eatFoodRadius = 2;
	public LayerMask foodLayerMask;

	public bool grown = false;

	EatAbility eatAbility;
	PeacefulAbility peacefulAbility;
	AllyAbility allyAbility;
	MoveAbility moveAbility;
	
	Transform runTargetTransform;
	
	PeacefulAbility parentPeacefulAbility;
	AllyAbility parentAllyAbility;
	MoveAbility parentMoveAbility;

	Health healthAbility;

	public float childsBirthTime;

	public override void AbilityStart()
	{
		base.AbilityStart();
		
		peacefulAbility = GetAbility<PeacefulAbility>();
		allyAbility = GetAbility<AllyAbility>();
		moveAbility = GetAbility<MoveAbility>();
		healthAbility = GetAbility<Health>();

		if(parentFemale != null)
		{
			parentAllyAbility = parentFemale.GetAbility<AllyAbility>();
			parentAllyAbility.AddDeactivator(this);
			
			parentPeacefulAbility = parentFemale.GetAbility<PeacefulAbility>();
			parentPeacefulAbility.AddDeactivator(this);
			
			parentMoveAbility = parentFemale.GetAbility<MoveAbility>();
			// The mother's move target is set once, to the child's birth position.
			parentMoveAbility.moveDirection = transform.position;
		}
		
		peacefulAbility.AddDeactivator(this);
		allyAbility.AddDeactivator(this);
		
		runTargetTransform = new GameObject("childRunTarget").transform;
		if(home != null)
		{
			runTargetTransform.position = home.transform.position;
		}
		// The child moves at quarter speed until GrowUp restores it to 1.
		moveAbility.speedMultiplyer = 0.25f;

		childsBirthTime = Time.time;
		triggerCollider.itemCheckers.Add(this);
	}
	
	public void ForceStart()
	{
		AbilityStart();
	}
	
	public override void Act()
	{
		base.Act();
		// Each axis is offset by up to eatFoodRadius, so with 2 the target lies inside a 4-unit
		// cube centered on home, including vertically.
		var randomX = UnityEngine.Random.Range(-1f, 1f) * eatFoodRadius;
		var randomY = UnityEngine.Random.Range(-1f, 1f) * eatFoodRadius;
		var randomZ = UnityEngine.Random.Range(-1f, 1f) * eatFoodRadius;
		
		runTargetTransform.position = home.position + new Vector3(randomX, randomY, randomZ);
		moveAbility.moveDirection = runTargetTransform.position;
	}

	
	protected override void OnDestroy ()
	{
		base.OnDestroy();
		// Only destruction with health at or below zero lowers the saved count.
		if(healthAbility.Value <= 0f)
		{
			parent.childsCount--;
			PlayerPrefs.SetInt ("childsCount", parent.childsCount);
		}
	}
	
	public void GrowUp()
	{
		parent.RemoveDeactivator(this);
		triggerCollider.itemCheckers.Remove(this);
		allyAbility.RemoveDeactivator(this);
		// Deactivating itself stops the wander targets; peacefulAbility stays deactivated by this
		// ability.
		AddDeactivator(this);
		moveAbility.speedMultiplyer = 1f;
		animal.transform.localScale = Vector3.one * 3f;
		if(parentFemale != null) {
			GameObject.Instantiate(GamePrefabs.Instance.childGrowUpParticles, animal.transform.position, Quaternion.identity);
			GameObject.Destroy(parentFemale.gameObject, 0.1f);
		}
	}

	void Update () {
		// The bar drains from 1 to 0 over 90 seconds and shows 0.5 at 45 seconds. After 90
		// seconds, AllDie is called on every Update.
		parent.childsTimerBar.FillAmount = 1-(Time.time-childsBirthTime)/90;
		if (childsBirthTime + 90 < Time.time)
		{
			parent.AllDie ();
		}
	}
}

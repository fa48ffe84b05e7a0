/*
 * Picks a look index for an animal. A non-player with a negative selected gets a random index, and
 * Set then applies it. The material subclass assigns materials[selected] to every renderer under
 * the animal, including inactive ones.
 */
using UnityEngine;

public class CustomizeAbillity : Ability
{
	[Header("Customize")] public int selected = -1;
	public int totalObjects;

	public override void AbilityStart()
	{
		base.AbilityStart();
		if(selected < 0 && !playerAbility)
			selected = UnityEngine.Random.Range(0, totalObjects);
		SetCustom(selected);
	}

	public void SetCustom(int set)
	{
		selected = set;
		Set();
	}

	public void SetCustom()
	{
		Set();
	}

	protected virtual void Set()
	{

	}
}

public class CustomizeMaterialAbility : CustomizeAbillity
{
	public Material[] materials;

	Renderer[] renderers;

	public override void AbilityAwake()
	{
		base.AbilityAwake();
		renderers = animal.GetComponentsInChildren<Renderer>(true);
	}

	protected override void Set()
	{
		foreach(var rd in renderers)
		{
			// selected indexes materials directly, so the array must cover every index that can be
			// picked.
			rd.sharedMaterial = materials[selected];
		}
	}
}

/*
 * Recruits nearby animals tagged "ally" into the animal's group. At start, outside scene 0, it
 * rebuilds the group: existing ChildAbility animals are reattached when the animal has
 * MakeChildAbility, and random ally prefabs are spawned for the gap between the saved childsCount
 * and alliesCount. CheckItem turns a living, unrecruited candidate into an activator and the
 * current target. Act then recruits that target up to a level-based cap, saves the new count,
 * reports mission progress and moves on to the next candidate.
 */
using System.Collections.Generic;
using UnityEngine;
using LANRIDOR;

public class GetAllysAbility : ActiveAbility {
	public PlayerTriggerCollider triggerCollider;

	public AllyAbility ally;
	public List<AllyAbility> allies;
	public int alliesCount;
	public int alliesPerLevel = 1;
	MakeChildAbility makeChildAbility;

	public override void AbilityStart () {
		// Runs before the scene check, so button state is set even in scene 0, where allies stays
		// null.
		base.AbilityStart ();
		if (Application.loadedLevel == 0)
			return;
		allies = new List<AllyAbility> ();
		triggerCollider.itemCheckers.Add (this);
		makeChildAbility = GetAbility<MakeChildAbility> ();

		SpawnAllies ();
	}

	void SpawnAllies () {
		// GetInt returns 0 for a missing key, so a fresh save spawns nobody.
		int childsCount = PlayerPrefs.GetInt ("childsCount");
		alliesCount = PlayerPrefs.GetInt ("alliesCount");
		if (makeChildAbility != null) {
			foreach (var c in FindObjectsOfType<ChildAbility> ()) {
				AllyAbility allyA = c.GetAbility<AllyAbility> ();
				if (allyA != null) {
					allyA.SetAlly (animal);
					allies.Add (allyA);
				}
			}
		} 
		// Children already counted are in the scene. For example, childsCount 2 and alliesCount 5
		// gives i = 2, 3, 4, so three spawns.
		for (int i = childsCount; i < alliesCount; i++) {
			GameObject newAlly = Instantiate (GamePrefabs.Instance.allys.RandomItem (), this.animal.transform.position.RandomizeXZ (2f), this.animal.transform.rotation);
			Animal animal = newAlly.GetComponent<Animal> ();
			AllyAbility allyA = animal.GetAbility<AllyAbility> ();
			// ForceStart runs before SetAlly on each spawned ally.
			allyA.ForceStart ();
			allyA.SetAlly (this.animal);
			allies.Add (allyA);
		}
	}

	public override void Act () {
		base.Act ();
		// The cap is level * alliesPerLevel + 1. With level 2 and one per level, a third ally is
		// still accepted at count 2, and Act is refused from count 3.
		if (allies.Count >= level * alliesPerLevel + 1)
		{
			Debug.Log ("Allies overflow");
			GameManager.Instance.ShowInfo ("Upgrade your group ability in shop to get more animals!");
			return;
		}
		if (ally != null) {
			if (!ally.isAlly) {
				ally.SetAlly (animal);
				alliesCount++;
				PlayerPrefs.SetInt ("alliesCount", alliesCount);
				allies.Add (ally);
				GameManager.Instance.ShowInfo ("You've got a new animal in your group!");
				// An animal with no ChildAbility counts as FindFemale. A grown child is taken out
				// of MakeChildAbility's list and counts as GetChildToAGroup.
				if (ally.GetAbility<ChildAbility>() == null) {
					Mission.Progress (TaskType.FindFemale, 1);
				} else {
					makeChildAbility.RemoveGrownChild (ally.GetAbility<ChildAbility> ());
					Mission.Progress (TaskType.GetChildToAGroup, 1);
					LANRIDORFlurry.Instance.pSetEventStr ("Child is in group");
				}
				// Drops the recruit from the activators and selects the next candidate. With none
				// left, the ability deactivates.
				UncheckItem (ally.animal.gameObject);
			}
		}
		
	}

	public override bool CheckItem (GameObject item) {
		// Returns true for every "ally"-tagged item, even one not taken as a candidate. The latest
		// valid candidate replaces any previous target.
		if (item.CompareTag ("ally")) {
			Animal a = item.GetComponent<Animal> ();
			if (a != null) {
				AllyAbility ab = a.GetAbility<AllyAbility> ();
				ChildAbility c = a.GetAbility<ChildAbility> ();
				Health h = a.GetAbility<Health> ();
				if (!ab.isAlly && h.Value>0) {
					if (c == null || !c.gameObject.activeSelf) { //если не начнет расти
						AddActivator (item);
						ally = ab;
					}
				}
			}
			return true;
		} else {
			return false;
		}
	}

	public override void UncheckItem (GameObject item) {
		if (item.CompareTag("ally")) {
			RemoveActivator (item);
			ally = null;
			// After one candidate leaves, the AllyAbility of the next unrecruited candidate still in
			// the activators takes its place.
			foreach (var a in activators) {
				// The cast relies on CheckItem having stored GameObjects as activators.
				AllyAbility c = a != null ? ((GameObject)a).GetComponent<Animal> ().GetAbility<AllyAbility> () : null;
				if (c != null)
					if (!c.isAlly) {
						ally = c;
						break;
					}
			}
		}
	}
}

/*
 * Tracks which objects are inside this trigger and passes every enter and exit to the registered
 * Ability checkers.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerTriggerCollider : MonoBehaviour {
	public List<GameObject> collidedObjects = new List<GameObject>();
	public List<Ability> itemCheckers = new List<Ability>();
	void OnTriggerEnter(Collider col)
	{
		// The list holds each object once, though checkers are still notified on every enter.
		if (!collidedObjects.Contains(col.gameObject))
		{
			collidedObjects.Add(col.gameObject);
		}

		for (int i = 0; i < itemCheckers.Count; i++)
		{
			itemCheckers[i].CheckItem(col.gameObject);
		}
	}

	void OnTriggerExit(Collider col)
	{
		collidedObjects.Remove(col.gameObject);

		for (int i = 0; i < itemCheckers.Count; i++)
		{
			itemCheckers[i].UncheckItem(col.gameObject);
		}
    }
}

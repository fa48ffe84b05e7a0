/*
 * Swaps a live model for a ragdoll prefab. Load spawns the prefab at this object's pose under the
 * same parent and copies every child transform's pose across by index. It then hides this object
 * and returns the bone whose name contains Hips. ExplosionLoad pushes all the new rigidbodies
 * outward from a point, while PunchLoad sets only the hips' velocity, pointing away from the hit.
 */
using UnityEngine;

public class RagdollLoader : MonoBehaviour {

	public GameObject ragdoll;
	public GameObject newModel;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	
	}

	public Transform Load ()
	{
		newModel = Instantiate(ragdoll, transform.position, transform.rotation);
		newModel.transform.parent = transform.parent;

		Transform[] parts = GetComponentsInChildren<Transform>();
		Transform[] newParts = newModel.GetComponentsInChildren<Transform>();
		
		Transform hips = null;

		// Transforms are paired by index. Both hierarchies must list bones in the same order, and
		// the prefab needs at least as many transforms as this object.
		for(int i = 0; i < parts.Length; i ++)
		{
			newParts[i].position = parts[i].position;
			newParts[i].rotation = parts[i].rotation;
			newParts[i].localScale = parts[i].localScale;

			// If several names match, the last match is returned. If none match, the result is
			// null.
			if(newParts[i].name.Contains("Hips") || newParts[i].name.Contains("hips"))
			{
				hips = newParts[i];
			}
		}

		gameObject.SetActive(false);
		return hips;
	}

	public void ExplosionLoad (Vector3 explosionPosition, float explosionForce)
	{
		Load ();

		Rigidbody[] newRBs = newModel.GetComponentsInChildren<Rigidbody>();
		foreach(Rigidbody rb in newRBs)
		{
			rb.AddExplosionForce(explosionForce, explosionPosition, 100);
		}
	}

	public void PunchLoad (Vector3 explosionPosition, float explosionForce)
	{
		Transform hips = Load ();

		if(hips != null)
		{
			Rigidbody rb = hips.GetComponent<Rigidbody>();
			if(rb != null)
			{
				// For example, a hit at (0,0,0) with hips at (0,1,0) and force 5 gives a velocity
				// of (0,5,0).
				rb.velocity = (hips.position - explosionPosition).normalized * explosionForce;
			}
		}
	}
}

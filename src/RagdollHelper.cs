/*
 * Gathers the joints, rigidbodies and colliders under a root object. On construction it freezes
 * every rigidbody into a kinematic pose with no gravity. TurnOn releases them and pushes each one
 * with an explosion force.
 */
using UnityEngine;

[System.Serializable]
public class RagdollHelper 
{
	
	public GameObject rootObject;
	public CharacterJoint[] joints;
	public Rigidbody[] rbs;
	public Collider[] colliders;
	
	
	public RagdollHelper (GameObject _rootObject)
	{
		rootObject = _rootObject;
		
		joints = rootObject.GetComponentsInChildren<CharacterJoint>();
		rbs = rootObject.GetComponentsInChildren<Rigidbody>();
		colliders = rootObject.GetComponentsInChildren<Collider>();
		
		foreach(Rigidbody rb in rbs)
		{
			rb.isKinematic = true;	//Без этого на ragdolle будут действовать силы
			rb.constraints = RigidbodyConstraints.FreezeAll; //Что бы герои не вращались в воздухе
			rb.useGravity = false;
		}
	}

	public void TurnOn ()
	{
		TurnOn(0);
	}

	public void TurnOn (Vector3 explosionPosition, float explosionForce)
	{
		foreach(Rigidbody rb in rbs)
		{
			// Включаем перса
			rb.constraints = RigidbodyConstraints.None;

			rb.isKinematic = false;
			rb.useGravity = true;
			// Leftover velocity is cleared so that only the explosion force below sets the motion.
			rb.velocity = Vector3.zero;
		}

		foreach(Rigidbody rb in rbs)
		{
			// The radius is fixed at 100, so any body within 100 units of the position gets
			// pushed.
			rb.AddExplosionForce(explosionForce, explosionPosition, 100);
		}	
	}

	/// <summary>
	/// The explosion centres on the root's position. TurnOn() passes a force of 0, so the bodies
	/// just fall under gravity.
	/// </summary>
	public void TurnOn (float explosionForce)
	{
		TurnOn(rootObject.transform.position, explosionForce);
	}
}

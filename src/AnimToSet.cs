using UnityEngine;

/// <summary>
/// MecanimHelper's record of an animator bool to write back later.
/// </summary>
public class AnimToSet
{
	public Animator animator;
	public string name;
	public bool boolValue;
}

/*
 * Serializable pairing of a StatAbility with the Bar that displays it.
 */
using UnityEngine;

[System.Serializable]
public class StatUpgrade {

	public StatAbility ability;
	public Bar bar;
}

/*
 * Serializable list that pairs each child prefab with its position, rotation and scale. It holds
 * data only.
 */
using UnityEngine;

public class ParentManager : MonoBehaviour {
	[System.Serializable]
	public class ChildInfo
	{
		public Object prefab;
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 scale;
	}
	public ChildInfo[] childsInfo;
}

/*
 * Spawns each configured prefab group at the child points of its points container and replaces
 * spawned objects that get destroyed. Start calls Spawn on every GameItem once, and Update then
 * calls CheckSpawned on each of them every frame. Inside a GameItem, spawned pairs each live
 * object with its point, and usefulPoints holds the points that have no live object on them.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePrefabs : MonoBehaviour
{
	#region singleton
	static GamePrefabs instance;
	/// <summary>
	/// Lazily found with FindObjectOfType on first access, then cached for later calls.
	/// </summary>
	public static GamePrefabs Instance
	{
		get
		{
			if(instance == null){
				instance = FindObjectOfType<GamePrefabs> ();
			}
			return instance;
		}
	}
	#endregion

	//Нужно для работы с префабами игры
	[System.Serializable]
	 public class GameItem{
		public string name;
		public string tag;
		public GameObject[] items;

		public Transform pointsContainer;
		[HideInInspector]
		public Transform container;
		[HideInInspector]
		public Transform[] points;

		public int spawnCount;
		public bool keepCount;
		public bool spawnAll = true;
		public bool randomYRotation = true;

		int checkIndex;
		List<Spawned> spawned;
		List<Transform> usefulPoints;

		public class Spawned{
			public GameObject go;
			public Transform point;

			public Spawned(GameObject _go, Transform _point){
				go = _go;
				point = _point;
			}
		}

		/// <summary>
		/// The first call creates the container and both tracking lists, so SpawnItem and
		/// CheckSpawned only work after Spawn has run. With spawnAll, one item goes on every point;
		/// otherwise spawnCount items go on points drawn from usefulPoints.
		/// </summary>
		public void Spawn()
		{
			points = pointsContainer.Childs();
			if (container == null)
			{
				container = new GameObject(name).transform;
				container.parent = GamePrefabs.Instance.transform;
				usefulPoints = new List<Transform>(points);
				spawned = new List<Spawned>();
			}
			if(spawnAll){
				for(int i = 0; i < points.Length; ++i)
				{
					SpawnItem(points[i]);
				}
			}else{
				for(int i = 0; i < spawnCount; ++i){
					SpawnItem(usefulPoints.RandomItem());
				}
			}
		}

		/// <summary>
		/// Tags the object only when tag is non-empty, then records it and takes its point out of
		/// usefulPoints so later draws avoid it.
		/// </summary>
		void SpawnItem(Transform point)
		{
			var rot = randomYRotation ? QuaternionExtensions.RandomYRotation() : point.rotation;
			var go = GameObject.Instantiate(items.RandomItem(), point.position, rot);
			go.transform.parent = container;

			if(!string.Equals(tag, string.Empty)){
				go.tag = tag;
			}


			spawned.Add(new Spawned(go, point));
			usefulPoints.Remove(point);
		}

		/// <summary>
		/// Checks one entry per frame in round robin. A destroyed entry gives its point back, may
		/// be replaced when keepCount is set, and is removed; the decrement cancels the increment
		/// so the entry that shifted into this slot is checked next. When checkIndex reaches Count
		/// (e.g. 3 of 3), it resets to 0 and checks nothing that frame.
		/// </summary>
		public void CheckSpawned(){
			if(checkIndex >= spawned.Count || checkIndex < 0)
			{
				checkIndex = 0;
				return;
			}
			if(spawned[checkIndex].go == null){
				usefulPoints.Add(spawned[checkIndex].point);
				if(keepCount){
					SpawnItem(usefulPoints.RandomItem());
				}
				spawned.RemoveAt(checkIndex);
				--checkIndex;
			}
			++checkIndex;
		}
	}

	public GamePrefabs.GameItem[] items;
	public GameObject[] bots;
	public GameObject[] allys;
	public GameObject makeChildParticles;
	public GameObject childBot;
	public GameObject childGrowUpParticles;
	public GameObject mapMark;

	void Awake()
	{

	}

	void Start()
	{

		for(int i = 0; i < items.Length; ++i)
		{
			items[i].Spawn();
		}
	}

	void Update()
	{
		for(int i = 0; i < items.Length; ++i)
		{
			items[i].CheckSpawned();
		}
	}
}

// Stand-in for Unity's SceneManager, Scene and Application: scenes registered by the host, loads at end of frame.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		readonly int index;

		internal Scene(int index)
		{
			this.index = index;
		}

		public int buildIndex
		{
			get { return index; }
		}

		public string name
		{
			get { return SceneManager.names.ContainsKey(index) ? SceneManager.names[index] : ""; }
		}

		// Root objects of the loaded scene (inactive ones too), without DontDestroyOnLoad ones and prefabs.
		public GameObject[] GetRootGameObjects()
		{
			// This stub ignores which scene the struct refers to and returns every live root
			// object, apart from DontDestroyOnLoad objects and prefabs. Unity returns only that
			// scene's own roots.
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in Runtime.objects)
				if (!go.destroyed && (object)go.transform.parentField == null && !go.keepOnLoad && !go.prefab)
					roots.Add(go);
			return roots.ToArray();
		}
	}

	public static class SceneManager
	{
		internal static readonly SortedDictionary<int, string> names = new SortedDictionary<int, string>();
		internal static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
		internal static int active = -1;

		public static int sceneCountInBuildSettings
		{
			get { return names.Count; }
		}

		public static Scene GetActiveScene()
		{
			return new Scene(active);
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			if (Check(sceneBuildIndex, sceneBuildIndex.ToString()))
				Runtime.pendingLoad = sceneBuildIndex;
		}

		public static void LoadScene(string sceneName)
		{
			int index = IndexOf(sceneName);
			if (Check(index, sceneName))
				Runtime.pendingLoad = index;
		}

		internal static int IndexOf(string sceneName)
		{
			foreach (KeyValuePair<int, string> pair in names)
				if (pair.Value == sceneName)
					return pair.Key;
			return -1;
		}

		internal static bool Check(int index, string what)
		{
			if (names.ContainsKey(index))
				return true;
			Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings");
			return false;
		}

		// Destroys all but DontDestroyOnLoad objects and prefabs, builds the scene silently, then wakes it.
		internal static void LoadNow(int index)
		{
			foreach (GameObject go in Runtime.objects.ToArray())
				if (!go.destroyed && (object)go.transform.parentField == null && !go.keepOnLoad && !go.prefab)
					Runtime.DestroyNow(go);
			Runtime.Compact();
			active = index;
			Runtime.building = true;
			try
			{
				builders[index]();
			}
			finally
			{
				Runtime.building = false;
			}
			foreach (GameObject go in Runtime.objects.ToArray())
				if ((object)go.transform.parentField == null)
					Runtime.Refresh(go);
		}
	}
}

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;

		public static bool isMobilePlatform
		{
			// Always false in this stub, whatever the host runs on. Unity reports the actual
			// platform.
			get { return false; }
		}

		public static int loadedLevel
		{
			get { return SceneManager.active; }
		}

		public static void LoadLevel(int index)
		{
			SceneManager.LoadScene(index);
		}

		public static void LoadLevel(string name)
		{
			SceneManager.LoadScene(name);
		}

		public static void OpenURL(string url)
		{
			// This stub only prints the URL to the console and opens nothing. Unity hands the URL
			// to the system to open.
			Console.WriteLine("OpenURL: " + url);
		}

		public static void ExternalEval(string script)
		{
			Console.WriteLine("ExternalEval: " + script);
		}

		public static void Quit()
		{
			EngineHost.QuitRequested = true;
		}
	}
}

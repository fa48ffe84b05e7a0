// The host's handle on the engine stand-in (not a Unity API): reset, scenes, layers, prefabs, frames, input, gizmos.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float FrameTime = 1f / 60f;

		public static bool QuitRequested { get; internal set; }

		public static void Reset(string playerPrefsPath)
		{
			foreach (GameObject go in Runtime.objects.ToArray())
				if ((object)go.transform.parentField == null)
					Runtime.DestroyNow(go);
			Runtime.objects.Clear();
			Runtime.behaviours.Clear();
			Runtime.coroutines.Clear();
			Runtime.pendingDestroys.Clear();
			Runtime.pendingLoad = null;
			Runtime.building = Runtime.inFrame = Runtime.inFixed = false;
			Runtime.time = Runtime.fixedTime = Runtime.unscaledTime = 0;
			Runtime.deltaTime = Runtime.unscaledDeltaTime = 0f;
			Runtime.timeScale = 1f;
			Runtime.fixedDeltaTime = 0.02f;
			Runtime.frameCount = Runtime.fixedCount = 0;
			Physics.Reset();
			SceneManager.names.Clear();
			SceneManager.builders.Clear();
			SceneManager.active = -1;
			Input.SetTouches(new Touch[0]);
			Input.SetMouse(Vector3.zero, false);
			Input.EndFrame();
			LayerMask.ResetLayers();
			Gizmos.drawn.Clear();
			PlayerPrefs.Load(playerPrefsPath);
			QuitRequested = false;
		}

		public static void RegisterScene(int buildIndex, string name, Action build)
		{
			SceneManager.names[buildIndex] = name;
			SceneManager.builders[buildIndex] = build;
		}

		public static void DeclareLayer(int layer, string name)
		{
			LayerMask.SetLayerName(layer, name);
		}

		// The object (with children) becomes a prefab asset: in no scene, no messages, never found.
		public static void MarkPrefab(GameObject go)
		{
			go.transform.SetParentRaw(null);
			go.prefab = true;
			Runtime.Refresh(go);
		}

		public static void LoadScene(int buildIndex)
		{
			Runtime.pendingLoad = null;
			if (SceneManager.Check(buildIndex, buildIndex.ToString()))
				SceneManager.LoadNow(buildIndex);
		}

		public static void LoadScene(string name)
		{
			LoadScene(SceneManager.IndexOf(name));
		}

		public static void Step()
		{
			Runtime.Step();
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
				Runtime.Step();
		}

		public static void SetMouse(float x, float y, bool? down)
		{
			Input.SetMouse(new Vector3(x, y, 0f), down);
		}

		public static void SetTouches(params Touch[] touches)
		{
			Input.SetTouches(touches ?? new Touch[0]);
		}

		// OnDrawGizmos of every behaviour on active objects of the loaded scenes; returns what was drawn.
		public static List<string> DrawGizmos()
		{
			Gizmos.drawn.Clear();
			foreach (GameObject go in Runtime.objects.ToArray())
				if (Runtime.Visible(go))
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour && c.awoken)
							Runtime.Send(c, "OnDrawGizmos");
			return new List<string>(Gizmos.drawn);
		}
	}
}

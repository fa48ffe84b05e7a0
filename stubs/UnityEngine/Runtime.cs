// Stand-in for Unity's player loop: object registry, messages, coroutines, destroys, frames and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Runtime
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
		internal static bool building, inFrame, inFixed;
		internal static double time, fixedTime, unscaledTime;
		internal static float timeScale = 1f, fixedDeltaTime = 0.02f, deltaTime, unscaledDeltaTime;
		internal static long frameCount, fixedCount;
		internal static int? pendingLoad;
		static readonly Dictionary<(Type, string), KeyValuePair<MethodInfo, Type>> methods = new Dictionary<(Type, string), KeyValuePair<MethodInfo, Type>>();

		// Seen by Find and FindObjectsOfType: alive, active in hierarchy, in a loaded scene.
		internal static bool Visible(GameObject go)
		{
			return !go.destroyed && !go.dying && go.activeInHierarchy && !go.transform.root.gameObject.prefab;
		}

		static bool Live(GameObject go)
		{
			return !building && Visible(go);
		}

		// Sends exactly the Awake/OnEnable/OnDisable transitions the current state calls for, below go
		// (or for one component); safe to re-enter from inside the messages it sends.
		internal static void Refresh(GameObject go, Component only = null)
		{
			if (building || go.destroyed)
				return;
			foreach (Component c in (object)only != null ? new[] { only } : go.components.ToArray())
			{
				if (c.destroyed || (object)c.owner != go)
					continue;
				if (!c.awoken && Live(go))
				{
					c.awoken = true;
					Send(c, "Awake");
				}
				Behaviour b = c as Behaviour;
				if ((object)b == null)
					continue;
				bool want = c.awoken && !c.dying && b.enabled && Live(go);
				if (want && !c.enabledSent)
				{
					c.enabledSent = true;
					Send(c, "OnEnable");
				}
				else if (!want && c.enabledSent)
				{
					c.enabledSent = false;
					Send(c, "OnDisable");
				}
				MonoBehaviour m = c as MonoBehaviour;
				if ((object)m != null && m.routines.Count > 0 && (!go.activeInHierarchy || c.dying || go.dying))
					m.StopAllCoroutines();
			}
			if ((object)only == null)
				foreach (Transform child in go.transform.children.ToArray())
					if ((object)child.parentField == go.transform)
						Refresh(child.gameObject);
		}

		// The most-derived method of that name, at any access level, with at most one parameter (cached per type).
		static MethodInfo Find(Type type, string name, out Type param)
		{
			KeyValuePair<MethodInfo, Type> found;
			if (!methods.TryGetValue((type, name), out found))
			{
				for (Type t = type; found.Key == null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
						{
							ParameterInfo[] ps = m.GetParameters();
							found = new KeyValuePair<MethodInfo, Type>(m, ps.Length == 0 ? null : ps[0].ParameterType);
							break;
						}
				methods[(type, name)] = found;
			}
			param = found.Value;
			return found.Key;
		}

		// Calls the message if the component has it; exceptions are logged and swallowed. False if there was none.
		internal static bool Send(Component c, string name, object arg = null)
		{
			Type param;
			MethodInfo m = Find(c.GetType(), name, out param);
			if (m == null)
				return false;
			try
			{
				if (param != null && arg != null && !param.IsInstanceOfType(arg) && arg is IConvertible)
					arg = Convert.ChangeType(arg, param, System.Globalization.CultureInfo.InvariantCulture);
				object result = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, param == null ? null : new[] { arg }, null);
				if (result is IEnumerator && c is MonoBehaviour)
					((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
			}
			catch (Exception e)
			{
				LogException(e);
			}
			return true;
		}

		// Logs like Unity's console: type, message and the script frames of the stack.
		internal static void LogException(Exception e)
		{
			List<string> lines = new List<string> { e.GetType().FullName + ": " + e.Message };
			foreach (string line in (e.StackTrace ?? "").Split('\n'))
				if (!line.Contains("System.Reflection") && !line.Contains("InvokeStub_") && !line.Contains(" UnityEngine.Runtime.") && !line.Contains(" UnityEngine.Coroutine.") && line.Trim().Length > 0)
					lines.Add(line.TrimEnd());
			Debug.LogError(string.Join("\n", lines));
		}

		// SendMessage/BroadcastMessage: every behaviour on the active object (and its active children).
		internal static bool SendMessage(GameObject go, string name, object arg, bool children)
		{
			if (!go.activeInHierarchy)
				return false;
			bool any = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					any |= Send(c, name, arg);
			if (children)
				foreach (Transform child in go.transform.children.ToArray())
					any |= SendMessage(child.gameObject, name, arg, true);
			return any;
		}

		static void Broadcast(string name)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.enabledSent && b.started && !b.destroyed)
					Send(b, name);
		}

		static void StartPass()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.enabledSent && !b.started && !b.destroyed)
				{
					b.started = true;
					Send(b, "Start");
				}
		}

		static void ResumeCoroutines(bool fixedStep)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && (fixedStep ? c.wait == Coroutine.Wait.Fixed && c.stamp < fixedCount : c.Ready()))
					c.Advance();
			coroutines.RemoveAll(c => c.done);
		}

		internal static void Step()
		{
			inFrame = true;
			unscaledDeltaTime = EngineHost.FrameTime;
			unscaledTime += unscaledDeltaTime;
			// Unity caps Time.deltaTime at Time.maximumDeltaTime, but this stub does not:
			// deltaTime is always the host's frame time times timeScale. A long frame therefore
			// also makes the fixed-step loop below run every due FixedUpdate, with no limit on how
			// many.
			deltaTime = unscaledDeltaTime * timeScale;
			time += deltaTime;
			StartPass();
			while (fixedTime + fixedDeltaTime <= time + 1e-7)
			{
				fixedTime += fixedDeltaTime;
				fixedCount++;
				inFixed = true;
				Broadcast("FixedUpdate");
				Physics.Simulate(fixedDeltaTime);
				ResumeCoroutines(true);
				inFixed = false;
			}
			StartPass();
			Broadcast("Update");
			ResumeCoroutines(false);
			Broadcast("LateUpdate");
			Input.EndFrame();
			EndOfFrame();
			frameCount++;
			inFrame = false;
		}

		static void EndOfFrame()
		{
			List<KeyValuePair<Object, double>> due = pendingDestroys.FindAll(d => d.Value <= time + 1e-7);
			pendingDestroys.RemoveAll(d => d.Value <= time + 1e-7);
			foreach (KeyValuePair<Object, double> d in due)
				DestroyNow(d.Key);
			Compact();
			if (pendingLoad != null)
			{
				int index = pendingLoad.Value;
				pendingLoad = null;
				SceneManager.LoadNow(index);
			}
		}

		internal static void Compact()
		{
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if ((object)go != null)
			{
				if (go.dying)
					return;
				List<GameObject> all = new List<GameObject>();
				Collect(go, all);
				foreach (GameObject g in all)
					g.dying = true;
				Refresh(go);
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
						if (c.awoken && !c.destroyed)
							Send(c, "OnDestroy");
				if ((object)go.transform.parentField != null)
					go.transform.parentField.children.Remove(go.transform);
				foreach (GameObject g in all)
				{
					g.destroyed = true;
					foreach (Component c in g.components)
						c.destroyed = true;
				}
			}
			else if ((object)comp != null && !(comp is Transform) && !comp.dying)
			{
				comp.dying = true;
				Refresh(comp.owner, comp);
				if (comp is MonoBehaviour)
					((MonoBehaviour)comp).StopAllCoroutines();
				if (comp.awoken)
					Send(comp, "OnDestroy");
				comp.destroyed = true;
				comp.owner.components.Remove(comp);
			}
			else if ((object)comp == null)
				obj.destroyed = true;
		}

		static void Collect(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform child in go.transform.children)
				Collect(child.gameObject, all);
		}
	}

	public static class Time
	{
		public static float time
		{
			get { return (float)(Runtime.inFixed ? Runtime.fixedTime : Runtime.time); }
		}

		public static float deltaTime
		{
			get { return Runtime.inFixed ? Runtime.fixedDeltaTime : Runtime.deltaTime; }
		}

		public static float fixedDeltaTime
		{
			get { return Runtime.fixedDeltaTime; }
			set { Runtime.fixedDeltaTime = Mathf.Max(value, 0.0001f); }
		}

		public static float timeScale
		{
			get { return Runtime.timeScale; }
			set { Runtime.timeScale = Mathf.Max(value, 0f); }
		}

		public static float unscaledDeltaTime
		{
			get { return Runtime.unscaledDeltaTime; }
		}

		public static float realtimeSinceStartup
		{
			// This stub returns the sum of the host's frame times, so it only moves forward when a
			// frame steps. Unity reads the real clock, which keeps running between frames too.
			get { return (float)Runtime.unscaledTime; }
		}

		public static int frameCount
		{
			get { return (int)Runtime.frameCount; }
		}
	}
}

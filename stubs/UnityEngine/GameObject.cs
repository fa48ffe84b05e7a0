// Stand-in for Unity's GameObject: components, active state, tags, layers, Find and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformField;
		internal bool activeFlag = true;
		internal bool keepOnLoad, prefab, dying;
		/// <summary>
		/// Any string is accepted, unlike Unity, which throws when a tag is set that is not defined
		/// in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is stored, unlike Unity, which refuses layers outside 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public GameObject(string name) : this(name, false)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type type in components)
				AddComponent(type);
		}

		internal GameObject(string name, bool rect)
		{
			this.name = name;
			transformField = rect ? new RectTransform() : new Transform();
			transformField.owner = this;
			components.Add(transformField);
			Runtime.objects.Add(this);
		}

		public Transform transform
		{
			get { return transformField; }
		}

		public bool activeSelf
		{
			get { return activeFlag; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transformField; (object)t != null; t = t.parentField)
					if (!t.gameObject.activeFlag)
						return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeFlag == value)
				return;
			activeFlag = value;
			Runtime.Refresh(this);
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		/// <summary>
		/// Matches the whole name only, unlike Unity, which reads a name containing '/' as a path
		/// through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Runtime.objects)
				if (go.name == name && Runtime.Visible(go))
					return go;
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform))
				return transformField;
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!req.m_Type0.IsAbstract && GetComponent(req.m_Type0) == null)
					AddComponent(req.m_Type0);
			Component c = AddComponentRaw(type);
			Runtime.Refresh(this, c);
			return c;
		}

		// Adds without messages (Instantiate copies every component itself).
		internal Component AddComponentRaw(Type type)
		{
			if (type == typeof(RectTransform))
			{
				if (!(transformField is RectTransform))
					transformField.ReplaceWith(new RectTransform());
				return transformField;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			if (c is MonoBehaviour)
				Runtime.behaviours.Add((MonoBehaviour)c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T)
					return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T)
					list.Add((T)(object)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			if (includeInactive || activeInHierarchy)
				Collect(list, includeInactive, true);
			return list.Count > 0 ? list[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			if (includeInactive || activeInHierarchy)
				Collect(list, includeInactive, false);
			return list.ToArray();
		}

		// Depth first, the object itself first; stops at the first match when one is set.
		bool Collect<T>(List<T> list, bool includeInactive, bool one)
		{
			foreach (Component c in components)
				if (c is T)
				{
					list.Add((T)(object)c);
					if (one)
						return true;
				}
			foreach (Transform child in transformField.children)
				if ((includeInactive || child.gameObject.activeFlag) && child.gameObject.Collect(list, includeInactive, one))
					return true;
			return false;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			if (!Runtime.SendMessage(this, methodName, value, false))
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null);
		}

		public void BroadcastMessage(string methodName, object value)
		{
			if (!Runtime.SendMessage(this, methodName, value, true))
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
	}
}

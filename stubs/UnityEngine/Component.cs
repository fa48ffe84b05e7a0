// Stand-in for Unity's Component, Behaviour, MonoBehaviour and the coroutine yield types.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken, enabledSent, started, dying;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner.transformField; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return owner.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return owner.GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return owner.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return owner.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName)
		{
			owner.SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			owner.SendMessage(methodName, value);
		}

		public void BroadcastMessage(string methodName)
		{
			owner.BroadcastMessage(methodName, null);
		}

		public void BroadcastMessage(string methodName, object value)
		{
			owner.BroadcastMessage(methodName, value);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				Runtime.Refresh(owner, this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> routines = new List<Coroutine>();

		/// <summary>
		/// Only the IEnumerator form exists here, unlike Unity, which also starts a coroutine by
		/// method name; StopCoroutine below likewise takes only a Coroutine handle, where Unity
		/// also accepts an IEnumerator or a method name.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!owner.activeInHierarchy || owner.dying)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			routines.Add(c);
			Runtime.coroutines.Add(c);
			c.Advance();
			return c;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.owner == this)
				routine.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in routines.ToArray())
				c.Stop();
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	// A running coroutine: a stack of nested enumerators and what the top one waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, Seconds, Fixed, Routine }

		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal Wait wait;
		internal long stamp;
		internal double until;
		internal Coroutine waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal void Stop()
		{
			done = true;
			owner.routines.Remove(this);
		}

		// True when the current wait is over (checked in the frame's coroutine phase).
		internal bool Ready()
		{
			switch (wait)
			{
				case Wait.Frame:
					return stamp < Runtime.frameCount;
				case Wait.Seconds:
					return stamp < Runtime.frameCount && Runtime.time >= until;
				case Wait.Routine:
					return waitFor.done;
				default:
					return false;
			}
		}

		// Runs the coroutine until its next yield.
		internal void Advance()
		{
			while (!done)
			{
				if (stack.Count == 0 || !owner || !owner.owner.activeInHierarchy)
				{
					Stop();
					return;
				}
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Runtime.LogException(e);
					Stop();
					return;
				}
				if (!more)
				{
					stack.Pop();
					continue;
				}
				object y = top.Current;
				stamp = Runtime.inFrame ? Runtime.frameCount : Runtime.frameCount - 1;
				if (y is WaitForSeconds)
				{
					wait = Wait.Seconds;
					until = Runtime.time + ((WaitForSeconds)y).seconds;
				}
				else if (y is WaitForFixedUpdate)
				{
					wait = Wait.Fixed;
					stamp = Runtime.fixedCount;
				}
				else if (y is Coroutine)
				{
					waitFor = (Coroutine)y;
					if (waitFor.done)
						continue;
					wait = Wait.Routine;
				}
				else if (y is IEnumerator)
				{
					stack.Push((IEnumerator)y);
					continue;
				}
				else
					wait = Wait.Frame;
				return;
			}
		}
	}
}

// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and UnityEvent with editor-wired (persistent) and runtime listeners.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	// One call wired in the editor: a method on target, with an optional fixed argument kept as
	// an Object (remapped by Instantiate) or as invariant text.
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public bool hasArgument;
		public Object objectArgument;
		public string argument;
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
		private List<Delegate> runtimeCalls;	// not serialized: Instantiate does not copy runtime listeners

		/// <summary>
		/// Not a member of Unity's UnityEventBase, where persistent calls are wired in the editor;
		/// a non-Object argument is stored as invariant text (1.5f becomes "1.5") and converted
		/// back to the parameter type when invoked.
		/// </summary>
		public void AddPersistentListener(Object target, string methodName, object argument = null)
		{
			PersistentCall call = new PersistentCall { target = target, methodName = methodName, hasArgument = argument != null };
			if (argument is Object)
			{
				call.objectArgument = (Object)argument;
			}
			else if (argument != null)
			{
				call.argument = System.Convert.ToString(argument, CultureInfo.InvariantCulture);
			}
			m_PersistentCalls.Add(call);
		}

		protected void AddCall(Delegate call)
		{
			if (runtimeCalls == null)
			{
				runtimeCalls = new List<Delegate>();
			}
			runtimeCalls.Add(call);
		}

		protected void RemoveCall(Delegate call)
		{
			if (runtimeCalls != null)
			{
				runtimeCalls.Remove(call);
			}
		}

		protected Delegate[] RuntimeCalls()
		{
			return runtimeCalls == null ? new Delegate[0] : runtimeCalls.ToArray();
		}

		// Calls each persistent listener whose target is alive; a 1-parameter method gets the fixed
		// argument, else the event's own argument (hasArg), else its type's default.
		protected void InvokePersistent(object eventArg, bool hasArg)
		{
			foreach (PersistentCall call in m_PersistentCalls.ToArray())
			{
				if (call.target == null || string.IsNullOrEmpty(call.methodName))
				{
					continue;
				}
				object arg = call.hasArgument ? (call.objectArgument != null ? call.objectArgument : (object)call.argument) : eventArg;
				MethodInfo method = null;
				foreach (int count in (call.hasArgument || hasArg) ? new[] { 1, 0 } : new[] { 0, 1 })
				{
					method = method ?? FindMethod(call.target.GetType(), call.methodName, count);
				}
				if (method == null)
				{
					Debug.LogError("UnityEvent: no method " + call.methodName + " on " + call.target.name);
					continue;
				}
				ParameterInfo[] ps = method.GetParameters();
				object[] args = ps.Length == 0 ? null : new[] { Convert(arg, ps[0].ParameterType) };
				try
				{
					method.Invoke(call.target, args);
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}

		private static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == parameterCount)
					{
						return m;
					}
				}
			}
			return null;
		}

		private static object Convert(object value, Type type)
		{
			if (value == null)
			{
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
			if (type.IsInstanceOfType(value))
			{
				return value;
			}
			if (type.IsEnum)
			{
				return value is string ? Enum.Parse(type, (string)value) : Enum.ToObject(type, value);
			}
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			AddCall(call);
		}

		public void RemoveListener(UnityAction call)
		{
			RemoveCall(call);
		}

		public void Invoke()
		{
			InvokePersistent(null, false);
			foreach (Delegate d in RuntimeCalls())
			{
				((UnityAction)d)();
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		/// <summary>
		/// Only persistent calls are reached: unlike Unity's UnityEvent&lt;T0&gt;, this stub has no
		/// AddListener for runtime listeners.
		/// </summary>
		public void Invoke(T0 arg0)
		{
			InvokePersistent(arg0, true);
		}
	}
}

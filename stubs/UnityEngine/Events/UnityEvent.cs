// Stand-in for the Unity engine: events with listeners (UnityEvent) and their callbacks.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	// A call set up ahead, as a scene does: an object and the name of its method. Instantiate points the
	// target at the copy, so a copied button calls its own copy.
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;

		public PersistentCall()
		{
		}

		public PersistentCall(Object target, string methodName)
		{
			this.target = target;
			this.methodName = methodName;
		}

		public void Invoke(object[] args)
		{
			if (target == null || string.IsNullOrEmpty(methodName))
			{
				return;
			}
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(flags | BindingFlags.DeclaredOnly))
				{
					if (m.Name != methodName)
					{
						continue;
					}
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0)
					{
						m.Invoke(target, null);
						return;
					}
					if (ps.Length == args.Length)
					{
						m.Invoke(target, args);
						return;
					}
				}
			}
			throw new MissingMethodException(target.GetType().Name, methodName);
		}
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		public List<PersistentCall> persistentCalls = new List<PersistentCall>();

		// For setting up a scene: the listener must be a method of a Unity object.
		public void AddPersistentListener(Object target, string methodName)
		{
			persistentCalls.Add(new PersistentCall(target, methodName));
		}

		protected void InvokePersistent(object[] args)
		{
			foreach (PersistentCall call in persistentCalls.ToArray())
			{
				call.Invoke(args);
			}
		}
	}

	// Listeners run in the order they were added, the persistent ones first; a listener added or removed during
	// Invoke takes effect from the next Invoke.
	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public List<UnityAction> calls = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			calls.Add(call);
		}

		public void Invoke()
		{
			InvokePersistent(new object[0]);
			foreach (UnityAction call in calls.ToArray())
			{
				call();
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

		public void Invoke(T0 arg0)
		{
			InvokePersistent(new object[] { arg0 });
			foreach (UnityAction<T0> call in calls.ToArray())
			{
				call(arg0);
			}
		}
	}
}

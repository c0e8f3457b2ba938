// Stand-in for the Unity engine: the scene, the frame loop and the lifecycle messages of components.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		// Everything alive, templates included, in creation order.
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Camera> cameras = new List<Camera>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		// Those with something to do per frame, so the loop passes over no others.
		static readonly List<Component> waitingForStart = new List<Component>();
		static readonly List<Component> updating = new List<Component>();
		static readonly List<Component> fixedUpdating = new List<Component>();
		static readonly List<Component> lateUpdating = new List<Component>();

		static int sceneLoading;
		// Set while Instantiate builds a copy, so nothing wakes up half made.
		internal static int building;
		internal static bool needsCompact;

		static readonly List<PendingDestroy> destroyQueue = new List<PendingDestroy>();
		static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		static long invokeCounter;

		sealed class PendingDestroy
		{
			public Object target;
			public double due;
		}

		sealed class PendingInvoke
		{
			public MonoBehaviour target;
			public string method;
			public MessageHandler handler;
			public double due;
			public double repeat;
			public long order;
			public bool cancelled;
		}

		// ---- Host API ----

		// Runs build with the lifecycle held back, as a scene file is read: objects made inside get
		// Awake (all of them, in creation order) and then OnEnable once build has returned.
		public static void LoadScene(Action build)
		{
			sceneLoading++;
			try
			{
				build();
			}
			finally
			{
				sceneLoading--;
			}
			if (sceneLoading > 0)
			{
				return;
			}
			Component[] all = components.ToArray();
			List<Component> woken = new List<Component>();
			foreach (Component c in all)
			{
				if (TryAwake(c))
				{
					woken.Add(c);
				}
			}
			foreach (Component c in woken)
			{
				UpdateEnabledState(c);
			}
		}

		// One frame of 1/60 s.
		public static void Step()
		{
			if (sceneLoading > 0)
			{
				throw new InvalidOperationException("EngineLoop.Step inside LoadScene");
			}
			Compact();
			Time.BeginFrame();
			RunStarts();
			while (Time.fixedTimeValue + Time.fixedDeltaTime <= Time.timeValue + 1e-9)
			{
				Time.fixedTimeValue += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				try
				{
					RunPhase(Phase.FixedUpdate);
					TriggerPhysics.Simulate();
				}
				finally
				{
					Time.inFixedStep = false;
				}
			}
			RunPhase(Phase.Update);
			RunInvokes();
			RunPhase(Phase.LateUpdate);
			RunDestroys();
			Compact();
			Input.EndFrame();
		}

		// Steps until the given simulated (unscaled) time has passed.
		public static void Run(float seconds)
		{
			double end = Time.unscaledTimeValue + seconds;
			while (Time.unscaledTimeValue < end - 1e-9)
			{
				Step();
			}
		}

		// The application ends: every component hears OnApplicationQuit, then everything goes.
		public static void Quit()
		{
			foreach (Component c in components.ToArray())
			{
				if (!c.destroyed)
				{
					SendByName(c, "OnApplicationQuit", null);
				}
			}
			Reset();
		}

		// Destroys everything and puts the clock, input, screen and random numbers back to the start.
		public static void Reset()
		{
			sceneLoading = 0;
			building = 0;
			for (int round = 0; round < 8; round++)
			{
				List<GameObject> roots = new List<GameObject>();
				foreach (GameObject go in objects)
				{
					if (!go.destroyed && go.transformComponent.parentTransform == null)
					{
						roots.Add(go);
					}
				}
				if (roots.Count == 0)
				{
					break;
				}
				foreach (GameObject go in roots)
				{
					DestroyNow(go);
				}
			}
			objects.Clear();
			components.Clear();
			waitingForStart.Clear();
			updating.Clear();
			fixedUpdating.Clear();
			lateUpdating.Clear();
			cameras.Clear();
			colliders.Clear();
			destroyQueue.Clear();
			invokes.Clear();
			needsCompact = false;
			TriggerPhysics.Clear();
			Time.ResetClock();
			Input.ResetState();
			// These values are fixed here. In Unity the screen size comes from the device or
			// window, and the random seed is chosen afresh at start-up rather than set to 0.
			Screen.width = 1080;
			Screen.height = 1920;
			Random.InitState(0);
			Application.quitRequested = false;
		}

		// ---- Registry ----

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.owner = go;
			go.components.Add(c);
			Track(c);
		}

		internal static void Track(Component c)
		{
			MessageTable table = MessageTable.For(c.GetType());
			c.messages = table;
			components.Add(c);
			if (table.start != null || table.update != null || table.fixedUpdate != null || table.lateUpdate != null)
			{
				waitingForStart.Add(c);
			}
			if (table.update != null)
			{
				updating.Add(c);
			}
			if (table.fixedUpdate != null)
			{
				fixedUpdating.Add(c);
			}
			if (table.lateUpdate != null)
			{
				lateUpdating.Add(c);
			}
			if (c is Camera)
			{
				cameras.Add((Camera)c);
			}
			if (c is Collider)
			{
				colliders.Add((Collider)c);
			}
		}

		static void Compact()
		{
			if (!needsCompact)
			{
				return;
			}
			needsCompact = false;
			objects.RemoveAll(o => o.destroyed);
			components.RemoveAll(c => c.destroyed);
			waitingForStart.RemoveAll(c => c.destroyed);
			updating.RemoveAll(c => c.destroyed);
			fixedUpdating.RemoveAll(c => c.destroyed);
			lateUpdating.RemoveAll(c => c.destroyed);
			cameras.RemoveAll(c => c.destroyed);
			colliders.RemoveAll(c => c.destroyed);
		}

		internal static List<GameObject> LiveObjects()
		{
			List<GameObject> live = new List<GameObject>();
			foreach (GameObject go in objects)
			{
				if (go.activeInHierarchy)
				{
					live.Add(go);
				}
			}
			return live;
		}

		// Objects of the type on active scene objects, in creation order.
		internal static List<Object> FindLive(Type type, bool firstOnly)
		{
			List<Object> found = new List<Object>();
			if (type.IsAssignableFrom(typeof(GameObject)) && type != typeof(Object))
			{
				foreach (GameObject go in objects)
				{
					if (go.activeInHierarchy)
					{
						found.Add(go);
						if (firstOnly)
						{
							break;
						}
					}
				}
				return found;
			}
			foreach (Component c in components)
			{
				if (!c.destroyed && c.owner.activeInHierarchy && type.IsInstanceOfType(c))
				{
					found.Add(c);
					if (firstOnly)
					{
						break;
					}
				}
			}
			return found;
		}

		// ---- Lifecycle ----

		static bool TryAwake(Component c)
		{
			if (c.awakened || c.destroyed || sceneLoading > 0 || building > 0 || !c.owner.activeInHierarchy)
			{
				return false;
			}
			c.awakened = true;
			Call(c, c.messages.awake, null);
			return true;
		}

		// Sends OnEnable or OnDisable when the component's live state has changed.
		static void UpdateEnabledState(Component c)
		{
			bool on = c.awakened && !c.destroyed && c.LifecycleEnabled && c.owner.activeInHierarchy;
			if (on == c.enableSent)
			{
				return;
			}
			c.enableSent = on;
			MessageTable table = c.messages;
			Call(c, on ? table.onEnable : table.onDisable, null);
		}

		internal static void ComponentAdded(Component c)
		{
			TryAwake(c);
			UpdateEnabledState(c);
		}

		internal static void RefreshEnabled(Behaviour b)
		{
			if (b.owner != null)
			{
				UpdateEnabledState(b);
			}
		}

		// Recomputes the cached active and template flags below go, then wakes, enables or disables
		// the components whose state changed, parents first.
		internal static void RefreshHierarchy(GameObject go)
		{
			ComputeFlags(go);
			if (building > 0)
			{
				return;
			}
			ApplyLifecycle(go);
		}

		internal static void ApplyLifecycle(GameObject go)
		{
			foreach (GameObject o in Subtree(go))
			{
				foreach (Component c in o.components.ToArray())
				{
					TryAwake(c);
					UpdateEnabledState(c);
				}
			}
		}

		internal static void ComputeFlags(GameObject go)
		{
			Transform p = go.transformComponent.parentTransform;
			if (p == null)
			{
				go.activeInTree = go.selfActive;
				go.inTemplate = go.templateRoot;
			}
			else
			{
				go.activeInTree = go.selfActive && p.owner.activeInTree;
				go.inTemplate = go.templateRoot || p.owner.inTemplate;
			}
			foreach (Transform child in go.transformComponent.children)
			{
				ComputeFlags(child.owner);
			}
		}

		internal static List<GameObject> Subtree(GameObject go)
		{
			List<GameObject> list = new List<GameObject>();
			AddSubtree(go, list);
			return list;
		}

		static void AddSubtree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transformComponent.children)
			{
				AddSubtree(child.owner, list);
			}
		}

		enum Phase
		{
			FixedUpdate,
			Update,
			LateUpdate
		}

		static void RunStarts()
		{
			// Components made by a Start are started in the same pass.
			for (int i = 0; i < waitingForStart.Count; i++)
			{
				Component c = waitingForStart[i];
				if (!c.started && c.awakened && !c.destroyed && c.LifecycleEnabled && c.owner.activeInHierarchy)
				{
					c.started = true;
					Call(c, c.messages.start, null);
				}
			}
			waitingForStart.RemoveAll(c => c.started || c.destroyed);
		}

		static void RunPhase(Phase phase)
		{
			List<Component> list = phase == Phase.Update ? updating : phase == Phase.FixedUpdate ? fixedUpdating : lateUpdating;
			// Components made during the phase wait for the next frame.
			int count = list.Count;
			for (int i = 0; i < count; i++)
			{
				Component c = list[i];
				if (c.started && !c.destroyed && c.LifecycleEnabled && c.owner.activeInHierarchy)
				{
					MessageTable table = c.messages;
					Call(c, phase == Phase.Update ? table.update : phase == Phase.FixedUpdate ? table.fixedUpdate : table.lateUpdate, null);
				}
			}
		}

		// ---- Destroy ----

		internal static void QueueDestroy(Object target, float delay)
		{
			destroyQueue.Add(new PendingDestroy { target = target, due = Time.timeValue + Math.Max(0f, delay) });
		}

		static void RunDestroys()
		{
			for (int round = 0; round < 16; round++)
			{
				List<PendingDestroy> due = destroyQueue.FindAll(d => d.due <= Time.timeValue + 1e-9);
				if (due.Count == 0)
				{
					return;
				}
				destroyQueue.RemoveAll(d => due.Contains(d));
				foreach (PendingDestroy d in due)
				{
					DestroyNow(d.target);
				}
			}
		}

		internal static void DestroyNow(Object target)
		{
			if (ReferenceEquals(target, null) || target.destroyed)
			{
				return;
			}
			needsCompact = true;
			if (target is GameObject)
			{
				DestroyGameObject((GameObject)target);
			}
			else if (target is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + target.name + "'. Destroy the game object instead.");
			}
			else if (target is Component)
			{
				Component c = (Component)target;
				MessageTable table = c.messages;
				if (c.enableSent)
				{
					c.enableSent = false;
					Call(c, table.onDisable, null);
				}
				if (c.awakened)
				{
					Call(c, table.onDestroy, null);
				}
				c.destroyed = true;
				c.owner.components.Remove(c);
			}
			else
			{
				MessageTable table = MessageTable.For(target.GetType());
				Call(target, table.onDisable, null);
				Call(target, table.onDestroy, null);
				target.destroyed = true;
			}
		}

		static void DestroyGameObject(GameObject go)
		{
			List<GameObject> tree = Subtree(go);
			foreach (GameObject o in tree)
			{
				foreach (Component c in o.components.ToArray())
				{
					if (c.enableSent)
					{
						c.enableSent = false;
						Call(c, c.messages.onDisable, null);
					}
				}
			}
			foreach (GameObject o in tree)
			{
				foreach (Component c in o.components.ToArray())
				{
					if (c.awakened)
					{
						Call(c, c.messages.onDestroy, null);
					}
				}
			}
			foreach (GameObject o in tree)
			{
				o.destroyed = true;
				foreach (Component c in o.components)
				{
					c.destroyed = true;
				}
			}
			Transform parent = go.transformComponent.parentTransform;
			if (parent != null)
			{
				parent.children.Remove(go.transformComponent);
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour target, string methodName, float time, float repeatRate)
		{
			MessageHandler handler = MessageTable.For(target.GetType()).Find(methodName, 0);
			if (handler == null)
			{
				Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			invokes.Add(new PendingInvoke
			{
				target = target,
				method = methodName,
				handler = handler,
				due = Time.timeValue + Math.Max(0f, time),
				repeat = repeatRate,
				order = ++invokeCounter
			});
		}

		internal static void CancelInvokes(MonoBehaviour target, string methodName)
		{
			foreach (PendingInvoke i in invokes)
			{
				if (ReferenceEquals(i.target, target) && (methodName == null || i.method == methodName))
				{
					i.cancelled = true;
				}
			}
		}

		static void RunInvokes()
		{
			double now = Time.timeValue + 1e-9;
			List<PendingInvoke> due = invokes.FindAll(i => !i.cancelled && i.due <= now);
			due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.order.CompareTo(b.order));
			foreach (PendingInvoke i in due)
			{
				int calls = 0;
				while (!i.cancelled && i.due <= now && calls < 100)
				{
					if (i.target.destroyed)
					{
						i.cancelled = true;
						break;
					}
					if (i.repeat < 0)
					{
						i.cancelled = true;
					}
					else
					{
						i.due += i.repeat > 0 ? i.repeat : now - i.due + 1e-6;
					}
					Call(i.target, i.handler, null);
					calls++;
				}
			}
			invokes.RemoveAll(i => i.cancelled);
		}

		// ---- Messages ----

		// Calls a method found by name with an optional argument; false when the object has none.
		internal static bool SendByName(Component c, string methodName, object value)
		{
			MessageTable table = c.messages;
			MessageHandler handler = value != null ? table.Find(methodName, 1) : table.Find(methodName, 0) ?? table.Find(methodName, 1);
			if (handler == null)
			{
				return false;
			}
			Call(c, handler, value);
			return true;
		}

		internal static void SendToObject(Object target, string methodName)
		{
			Call(target, MessageTable.For(target.GetType()).Find(methodName, 0), null);
		}

		internal static void SendTrigger(GameObject go, string message, Collider other)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || !go.activeInHierarchy)
				{
					continue;
				}
				MessageTable table = c.messages;
				MessageHandler handler = message == "OnTriggerEnter" ? table.triggerEnter : message == "OnTriggerStay" ? table.triggerStay : table.triggerExit;
				Call(c, handler, other);
			}
		}

		// Exceptions are printed and the loop goes on, as in the engine.
		static void Call(Object target, MessageHandler handler, object argument)
		{
			if (handler == null)
			{
				return;
			}
			try
			{
				if (handler.call != null)
				{
					handler.call(target);
				}
				else
				{
					handler.method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, handler.takesArgument ? new object[] { argument } : null, null);
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("[exception] " + target.GetType().Name + "." + handler.method.Name + ": " + e.GetType().Name + ": " + e.Message);
				string stack = e.StackTrace;
				if (!string.IsNullOrEmpty(stack))
				{
					Console.WriteLine("  " + stack.Split('\n')[0].Trim());
				}
			}
		}
	}

	sealed class MessageHandler
	{
		public MethodInfo method;
		public bool takesArgument;
		// A direct call for the common case of a method without parameters or result.
		public Action<object> call;

		public MessageHandler(MethodInfo method)
		{
			this.method = method;
			takesArgument = method.GetParameters().Length > 0;
			if (!takesArgument && method.ReturnType == typeof(void) && !method.DeclaringType.IsValueType)
			{
				MethodInfo make = typeof(MessageHandler).GetMethod("MakeCall", BindingFlags.NonPublic | BindingFlags.Static);
				call = (Action<object>)make.MakeGenericMethod(method.DeclaringType).Invoke(null, new object[] { method });
			}
		}

		static Action<object> MakeCall<T>(MethodInfo method)
		{
			// An open delegate on the declaring type; a virtual method still dispatches to the override.
			Action<T> direct = (Action<T>)Delegate.CreateDelegate(typeof(Action<T>), method);
			return target => direct((T)target);
		}
	}

	// The message methods of one type, looked up once: the most derived declaration wins, public or
	// private, so an override or a hiding method is called exactly once.
	sealed class MessageTable
	{
		static readonly Dictionary<Type, MessageTable> tables = new Dictionary<Type, MessageTable>();

		readonly Type type;
		readonly Dictionary<string, MessageHandler> byName = new Dictionary<string, MessageHandler>();
		public readonly MessageHandler awake;
		public readonly MessageHandler start;
		public readonly MessageHandler update;
		public readonly MessageHandler fixedUpdate;
		public readonly MessageHandler lateUpdate;
		public readonly MessageHandler onEnable;
		public readonly MessageHandler onDisable;
		public readonly MessageHandler onDestroy;
		public readonly MessageHandler triggerEnter;
		public readonly MessageHandler triggerStay;
		public readonly MessageHandler triggerExit;

		MessageTable(Type type)
		{
			this.type = type;
			awake = Find("Awake", 0);
			start = Find("Start", 0);
			update = Find("Update", 0);
			fixedUpdate = Find("FixedUpdate", 0);
			lateUpdate = Find("LateUpdate", 0);
			onEnable = Find("OnEnable", 0);
			onDisable = Find("OnDisable", 0);
			onDestroy = Find("OnDestroy", 0);
			triggerEnter = Find("OnTriggerEnter", 1);
			triggerStay = Find("OnTriggerStay", 1);
			triggerExit = Find("OnTriggerExit", 1);
		}

		public static MessageTable For(Type type)
		{
			MessageTable table;
			if (!tables.TryGetValue(type, out table))
			{
				table = new MessageTable(type);
				tables[type] = table;
			}
			return table;
		}

		// A method with argumentCount parameters; one that takes an argument may also be declared
		// without it.
		public MessageHandler Find(string name, int argumentCount)
		{
			string key = name + "/" + argumentCount;
			MessageHandler handler;
			if (byName.TryGetValue(key, out handler))
			{
				return handler;
			}
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
			{
				MethodInfo exact = null;
				MethodInfo bare = null;
				foreach (MethodInfo m in t.GetMethods(flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
					{
						continue;
					}
					int count = m.GetParameters().Length;
					if (count == argumentCount)
					{
						exact = m;
					}
					else if (count == 0)
					{
						bare = m;
					}
				}
				MethodInfo chosen = exact ?? bare;
				if (chosen != null)
				{
					handler = new MessageHandler(chosen);
					break;
				}
			}
			byName[key] = handler;
			return handler;
		}
	}
}

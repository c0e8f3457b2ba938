// Stand-in for the Unity engine: the base of every engine object (names, null checks after Destroy, Instantiate, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static long nextSerial;

		string objectName = "";
		internal bool destroyed;
		internal readonly long serial = ++nextSerial;

		/// <summary>
		/// Reading the name of a destroyed object still returns it here, while Unity throws.
		/// </summary>
		public string name
		{
			get { return ReadName(); }
			set { WriteName(value); }
		}

		internal virtual string ReadName()
		{
			return objectName;
		}

		internal virtual void WriteName(string value)
		{
			objectName = value;
		}

		public override string ToString()
		{
			return (destroyed ? "null" : name) + " (" + GetType().FullName + ")";
		}

		/// <summary>
		/// Equals here compares references only, so a destroyed object does not equal null, while
		/// in Unity it does.
		/// </summary>
		public override bool Equals(object other)
		{
			return base.Equals(other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
			{
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		// Destroy takes effect at the end of the current frame, as in the engine.
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
			{
				return;
			}
			EngineLoop.QueueDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// There is one scene only, so nothing is unloaded.
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloning.Instantiate(original, null, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Cloning.Instantiate(original, parent, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloning.Instantiate(original, null, true, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Cloning.Instantiate(original, parent, true, position, rotation);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (Object o in EngineLoop.FindLive(typeof(T), false))
			{
				found.Add((T)o);
			}
			return found.ToArray();
		}

		public static Object FindObjectOfType(Type type)
		{
			List<Object> found = EngineLoop.FindLive(type, true);
			return found.Count > 0 ? found[0] : null;
		}
	}
}

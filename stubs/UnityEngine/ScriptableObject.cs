// Stand-in for the Unity engine: ScriptableObject, data objects that live outside the scene.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
			EngineLoop.SendToObject(instance, "Awake");
			EngineLoop.SendToObject(instance, "OnEnable");
			return instance;
		}
	}
}

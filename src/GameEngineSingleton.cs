using UnityEngine;

/// <summary>
/// Base of every singleton. Instance finds the live component of type T (a subclass counts) or
/// makes a GameObject that holds one, so it never depends on the base Awake having run.
/// </summary>
public class GameEngineSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
				if (instance == null)
				{
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return instance;
		}
	}

	public static void Initialize()
	{
		T unused = Instance;
	}

	public virtual void Awake()
	{
		if (instance == null)
		{
			instance = this as T;
		}
	}
}

// Stand-in for the Unity engine: GameObject, the holder of a transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformComponent;
		internal bool selfActive = true;
		// Cached from the parent chain by EngineLoop.RefreshHierarchy.
		internal bool activeInTree = true;
		internal bool inTemplate;
		internal bool templateRoot;
		string objectTag = "Untagged";

		public GameObject(string name) : this(name, typeof(Transform))
		{
		}

		internal GameObject(string name, Type transformType)
		{
			this.name = name;
			Transform t = (Transform)Activator.CreateInstance(transformType, true);
			transformComponent = t;
			EngineLoop.Register(this);
			EngineLoop.Attach(this, t);
		}

		// A template is kept outside the scene: it is never awakened or updated and not found by the
		// Find calls. Instantiate makes live copies of it.
		public static GameObject CreatePrefab(string name)
		{
			GameObject prefab = new GameObject(name);
			prefab.templateRoot = true;
			EngineLoop.RefreshHierarchy(prefab);
			return prefab;
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return transformComponent; }
		}

		public string tag
		{
			get { return objectTag; }
			// Any string is accepted as a tag in this stub, while Unity throws when the tag is not
			// defined in its tag list.
			set { objectTag = value; }
		}

		public bool CompareTag(string tag)
		{
			return objectTag == tag;
		}

		public bool activeSelf
		{
			get { return selfActive; }
		}

		public bool activeInHierarchy
		{
			get { return activeInTree && !inTemplate && !destroyed; }
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (selfActive == value)
			{
				return;
			}
			selfActive = value;
			EngineLoop.RefreshHierarchy(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			foreach (object attribute in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				RequireComponent require = (RequireComponent)attribute;
				foreach (Type needed in new Type[] { require.m_Type0, require.m_Type1, require.m_Type2 })
				{
					if (needed != null && GetComponent(needed) == null)
					{
						AddComponent(needed);
					}
				}
			}
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				return ReplaceTransform(componentType);
			}
			Component component = (Component)Activator.CreateInstance(componentType, true);
			EngineLoop.Attach(this, component);
			EngineLoop.ComponentAdded(component);
			return component;
		}

		// Adding a RectTransform turns the plain Transform into one, keeping its place and values.
		Transform ReplaceTransform(Type transformType)
		{
			Transform old = transformComponent;
			if (transformType.IsInstanceOfType(old))
			{
				return old;
			}
			Transform t = (Transform)Activator.CreateInstance(transformType, true);
			t.owner = this;
			t.localPositionValue = old.localPositionValue;
			t.localRotationValue = old.localRotationValue;
			t.localScaleValue = old.localScaleValue;
			t.parentTransform = old.parentTransform;
			if (t.parentTransform != null)
			{
				List<Transform> siblings = t.parentTransform.children;
				siblings[siblings.IndexOf(old)] = t;
			}
			foreach (Transform child in old.children)
			{
				child.parentTransform = t;
				t.children.Add(child);
			}
			old.children.Clear();
			old.parentTransform = null;
			old.destroyed = true;
			EngineLoop.needsCompact = true;
			components[components.IndexOf(old)] = t;
			transformComponent = t;
			EngineLoop.Track(t);
			return t;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			CollectInChildren(this, includeInactive, found);
			return found.ToArray();
		}

		static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
		{
			// Inactive objects are skipped with their children; a template counts by its own flags.
			if (!includeInactive && !go.activeInTree)
			{
				return;
			}
			foreach (Component c in go.components)
			{
				if (c is T)
				{
					found.Add((T)(object)c);
				}
			}
			foreach (Transform child in go.transformComponent.children)
			{
				CollectInChildren(child.owner, includeInactive, found);
			}
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (!c.destroyed && EngineLoop.SendByName(c, methodName, value))
				{
					received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name)
		{
			string path = name;
			bool fromRoot = path.StartsWith("/");
			if (fromRoot)
			{
				path = path.Substring(1);
			}
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in EngineLoop.LiveObjects())
			{
				if (go.name != first || (fromRoot && go.transformComponent.parentTransform != null))
				{
					continue;
				}
				GameObject result = go;
				if (slash >= 0)
				{
					Transform t = go.transformComponent.Find(path.Substring(slash + 1));
					result = t != null ? t.owner : null;
				}
				if (result != null && result.activeInHierarchy)
				{
					return result;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// A tag that no object carries gives an empty array here, even if it was never defined,
		/// where Unity throws for an undefined tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in EngineLoop.LiveObjects())
			{
				if (go.objectTag == tag)
				{
					found.Add(go);
				}
			}
			return found.ToArray();
		}
	}
}

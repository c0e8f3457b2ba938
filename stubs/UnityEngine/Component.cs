// Stand-in for the Unity engine: components and behaviours attached to a GameObject.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;
		// Lifecycle state kept by EngineLoop.
		internal bool awakened;
		internal bool started;
		internal bool enableSent;
		internal MessageTable messages;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner.transformComponent; }
		}

		internal override string ReadName()
		{
			return owner != null ? owner.name : base.ReadName();
		}

		internal override void WriteName(string value)
		{
			if (owner != null)
			{
				owner.name = value;
			}
			else
			{
				base.WriteName(value);
			}
		}

		// Whether OnEnable/Update apply; a Behaviour answers with its enabled flag.
		internal virtual bool LifecycleEnabled
		{
			get { return true; }
		}

		public bool CompareTag(string tag)
		{
			return owner.CompareTag(tag);
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] found = owner.GetComponentsInChildren<T>(includeInactive);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return owner.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			owner.SendMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
				{
					return;
				}
				isEnabled = value;
				EngineLoop.RefreshEnabled(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return isEnabled && owner != null && owner.activeInHierarchy; }
		}

		internal override bool LifecycleEnabled
		{
			get { return isEnabled; }
		}

		// Used when cloning: copies the flag without lifecycle calls.
		internal void SetEnabledSilently(bool value)
		{
			isEnabled = value;
		}
	}
}

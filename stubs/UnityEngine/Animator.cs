// Stand-in for the Unity engine: the animator, kept as plain state (the current state and the parameters).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		const string LayerName = "Base Layer";

		// Run-time state: a copy starts in the default state with no parameters set.
		[NonSerialized] string stateName = "";
		[NonSerialized] float stateStart;
		[NonSerialized] HashSet<string> triggers = new HashSet<string>();
		[NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
		[NonSerialized] Dictionary<string, float> floats = new Dictionary<string, float>();
		[NonSerialized] Dictionary<string, int> ints = new Dictionary<string, int>();

		public float speed = 1f;
		public Avatar avatar;
		public bool applyRootMotion;

		public void Play(string stateName)
		{
			Play(stateName, -1, 0f);
		}

		public void Play(string stateName, int layer)
		{
			Play(stateName, layer, 0f);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			int dot = stateName.LastIndexOf('.');
			this.stateName = dot >= 0 ? stateName.Substring(dot + 1) : stateName;
			stateStart = Time.time - normalizedTime / Math.Max(speed, 1e-6f);
		}

		// With no controller to follow, a trigger moves the animator to the state of that name.
		public void SetTrigger(string name)
		{
			triggers.Add(name);
			Play(name);
		}

		public void ResetTrigger(string name)
		{
			triggers.Remove(name);
		}

		public bool IsTriggerSet(string name)
		{
			return triggers.Contains(name);
		}

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public bool GetBool(string name)
		{
			bool v;
			return bools.TryGetValue(name, out v) && v;
		}

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}

		public float GetFloat(string name)
		{
			float v;
			return floats.TryGetValue(name, out v) ? v : 0f;
		}

		public void SetInteger(string name, int value)
		{
			ints[name] = value;
		}

		public int GetInteger(string name)
		{
			int v;
			return ints.TryGetValue(name, out v) ? v : 0;
		}

		// Back to the default state with every parameter cleared.
		public void Rebind()
		{
			stateName = "";
			stateStart = Time.time;
			triggers.Clear();
			bools.Clear();
			floats.Clear();
			ints.Clear();
		}

		// States last one second here.
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(LayerName, stateName, (Time.time - stateStart) * speed);
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string layer;
		readonly string state;
		readonly float time;

		public AnimatorStateInfo(string layer, string state, float normalizedTime)
		{
			this.layer = layer;
			this.state = state;
			time = normalizedTime;
		}

		public float normalizedTime { get { return time; } }
		public float length { get { return 1f; } }

		// Either the state's own name or "Layer.State".
		public bool IsName(string name)
		{
			if (string.IsNullOrEmpty(state) || name == null)
			{
				return false;
			}
			return name == state || name == layer + "." + state;
		}
	}
}

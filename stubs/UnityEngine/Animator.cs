// Stand-in for the Unity engine: the animator, kept as plain state (the current state and the parameters).
using System;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		const string LayerName = "Base Layer";

		// Run-time state: a copy starts in the default state with no parameters set.
		[NonSerialized] string stateName = "";
		[NonSerialized] float stateStart;

		public float speed = 1f;
		public Avatar avatar;

		public void Play(string stateName)
		{
			Play(stateName, -1, 0f);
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
			Play(name);
		}

		public void ResetTrigger(string name)
		{
		}

		// Back to the default state with every parameter cleared.
		public void Rebind()
		{
			stateName = "";
			stateStart = Time.time;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(LayerName, stateName, (Time.time - stateStart) * speed);
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string layer;
		readonly string state;

		public AnimatorStateInfo(string layer, string state, float normalizedTime)
		{
			this.layer = layer;
			this.state = state;
		}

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

// Stand-in for the Unity engine: the animator, kept as plain state (the current state).
using System;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		const string LayerName = "Base Layer";

		// Run-time state: a copy starts in the default state.
		[NonSerialized] string stateName = "";

		public float speed = 1f;
		public Avatar avatar;

		public void Play(string stateName)
		{
			int dot = stateName.LastIndexOf('.');
			this.stateName = dot >= 0 ? stateName.Substring(dot + 1) : stateName;
		}

		// With no controller to follow, a trigger moves the animator to the state of that name.
		public void SetTrigger(string name)
		{
			Play(name);
		}

		// No trigger waits here: SetTrigger takes effect at once.
		public void ResetTrigger(string name)
		{
		}

		// Back to the default state.
		public void Rebind()
		{
			stateName = "";
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(LayerName, stateName);
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string layer;
		readonly string state;

		public AnimatorStateInfo(string layer, string state)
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

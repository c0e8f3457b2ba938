// Stand-in for the Unity engine: renderers (state only; nothing is drawn).
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool isEnabled = true;
		Material shared;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
		public bool receiveShadows = true;

		public Material sharedMaterial
		{
			get { return shared; }
			set
			{
				shared = value;
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		/// <summary>
		/// A new LineRenderer starts with no positions in this stub, unlike Unity, where it starts
		/// with two.
		/// </summary>
		Vector3[] positions = new Vector3[0];

		public int positionCount
		{
			get { return positions.Length; }
			set
			{
				Vector3[] resized = new Vector3[Math.Max(0, value)];
				Array.Copy(positions, resized, Math.Min(positions.Length, resized.Length));
				positions = resized;
			}
		}

		// Sets as many positions as positionCount allows.
		public void SetPositions(Vector3[] newPositions)
		{
			Array.Copy(newPositions, positions, Math.Min(newPositions.Length, positions.Length));
		}
	}
}

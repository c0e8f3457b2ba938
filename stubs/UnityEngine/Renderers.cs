// Stand-in for the Unity engine: renderers (state only; nothing is drawn).
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool isEnabled = true;
		Material shared;
		Material instance;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
		public bool receiveShadows = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";

		public Material sharedMaterial
		{
			get { return shared; }
			set
			{
				shared = value;
				instance = null;
			}
		}

		// As in the engine, reading material gives this renderer its own copy of the shared one.
		public Material material
		{
			get
			{
				if (instance == null && shared != null)
				{
					instance = new Material(shared);
					shared = instance;
				}
				return instance;
			}
			set
			{
				shared = value;
				instance = value;
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
		public bool flipY;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform rootBone;
		public Transform[] bones = new Transform[0];
	}

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[0];

		public float startWidth = 1f;
		public float endWidth = 1f;
		public Color startColor = Color.white;
		public Color endColor = Color.white;
		public bool useWorldSpace = true;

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

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}

		public Vector3 GetPosition(int index)
		{
			return positions[index];
		}

		// Sets as many positions as positionCount allows.
		public void SetPositions(Vector3[] newPositions)
		{
			Array.Copy(newPositions, positions, Math.Min(newPositions.Length, positions.Length));
		}

		public int GetPositions(Vector3[] result)
		{
			int n = Math.Min(result.Length, positions.Length);
			Array.Copy(positions, result, n);
			return n;
		}
	}
}

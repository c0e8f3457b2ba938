// Stand-in for the Unity engine: UI canvases and canvas groups.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
	}

	public class CanvasGroup : Behaviour
	{
		float groupAlpha = 1f;

		public bool interactable = true;
		public bool blocksRaycasts = true;
		public bool ignoreParentGroups;

		public float alpha
		{
			get { return groupAlpha; }
			set { groupAlpha = Mathf.Clamp01(value); }
		}
	}
}

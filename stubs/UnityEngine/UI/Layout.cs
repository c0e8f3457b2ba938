// Stand-in for the Unity engine: UI layout groups, which place their children in a row or column.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class LayoutGroup : UIBehaviour
	{
		public RectOffset padding = new RectOffset();

		// The active children that have a RectTransform, in sibling order.
		protected List<RectTransform> rectChildren
		{
			get
			{
				List<RectTransform> list = new List<RectTransform>();
				for (int i = 0; i < transform.childCount; i++)
				{
					RectTransform child = transform.GetChild(i) as RectTransform;
					if (child != null && child.gameObject.activeSelf)
					{
						list.Add(child);
					}
				}
				return list;
			}
		}

		public virtual void SetLayoutHorizontal()
		{
		}

		public virtual void SetLayoutVertical()
		{
		}
	}

	// Children keep their own sizes and are set one after another from the top left, inside the padding.
	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing;

		protected abstract bool isVertical { get; }

		void Place(int axis)
		{
			bool along = (axis == 1) == isVertical;
			RectTransform.Edge edge = axis == 0 ? RectTransform.Edge.Left : RectTransform.Edge.Top;
			float at = axis == 0 ? padding.left : padding.top;
			foreach (RectTransform child in rectChildren)
			{
				float childSize = axis == 0 ? child.rect.width : child.rect.height;
				child.SetInsetAndSizeFromParentEdge(edge, at, childSize);
				if (along)
				{
					at += childSize + spacing;
				}
			}
		}

		public override void SetLayoutHorizontal()
		{
			Place(0);
		}

		public override void SetLayoutVertical()
		{
			Place(1);
		}
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		protected override bool isVertical { get { return false; } }
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		protected override bool isVertical { get { return true; } }
	}

	public static class LayoutRebuilder
	{
		// Lays out every layout group under the rect, the inner ones first.
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
		{
			if (layoutRoot == null)
			{
				return;
			}
			LayoutGroup[] groups = layoutRoot.GetComponentsInChildren<LayoutGroup>();
			for (int i = groups.Length - 1; i >= 0; i--)
			{
				groups[i].SetLayoutHorizontal();
				groups[i].SetLayoutVertical();
			}
		}
	}
}

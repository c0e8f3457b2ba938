// Stand-in for the Unity engine: the rectangle transform of UI objects.
namespace UnityEngine
{
	// anchoredPosition is the pivot's offset from the anchor reference point inside the parent rect; it is kept
	// in step with localPosition.
	public class RectTransform : Transform
	{
		public enum Axis
		{
			Horizontal = 0
		}

		public enum Edge
		{
			Left = 0,
			Right = 1,
			Top = 2,
			Bottom = 3
		}

		Vector2 min = new Vector2(0.5f, 0.5f);
		Vector2 max = new Vector2(0.5f, 0.5f);
		Vector2 pivotPoint = new Vector2(0.5f, 0.5f);
		Vector2 size = new Vector2(100f, 100f);

		RectTransform parentRect
		{
			get { return parent as RectTransform; }
		}

		// The parent's rect in its own space, or nothing for a UI root.
		Rect ParentRect()
		{
			RectTransform p = parentRect;
			return p != null ? p.rect : Rect.zero;
		}

		Vector2 AnchorReference()
		{
			Rect r = ParentRect();
			float ax = min.x + (max.x - min.x) * pivotPoint.x;
			float ay = min.y + (max.y - min.y) * pivotPoint.y;
			return new Vector2(r.x + r.width * ax, r.y + r.height * ay);
		}

		// Anchors and pivot are set as plain values: anchoredPosition and sizeDelta keep theirs, so the rect moves.
		void KeepAnchoredPosition(System.Action change)
		{
			Vector2 position = anchoredPosition;
			change();
			anchoredPosition = position;
		}

		public Vector2 anchorMin
		{
			get { return min; }
			set { KeepAnchoredPosition(() => min = value); }
		}

		public Vector2 anchorMax
		{
			get { return max; }
			set { KeepAnchoredPosition(() => max = value); }
		}

		public Vector2 pivot
		{
			get { return pivotPoint; }
			set { KeepAnchoredPosition(() => pivotPoint = value); }
		}

		public Vector2 sizeDelta
		{
			get { return size; }
			set { size = value; }
		}

		public Vector2 anchoredPosition
		{
			get
			{
				Vector3 p = localPosition;
				Vector2 reference = AnchorReference();
				return new Vector2(p.x - reference.x, p.y - reference.y);
			}
			set
			{
				Vector2 reference = AnchorReference();
				Vector3 p = localPosition;
				localPosition = new Vector3(value.x + reference.x, value.y + reference.y, p.z);
			}
		}

		// In this transform's own space: the pivot is at (0, 0).
		public Rect rect
		{
			get
			{
				Rect r = ParentRect();
				float w = size.x + r.width * (max.x - min.x);
				float h = size.y + r.height * (max.y - min.y);
				return new Rect(-pivotPoint.x * w, -pivotPoint.y * h, w, h);
			}
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float newSize)
		{
			Rect r = ParentRect();
			int i = (int)axis;
			float parentSize = i == 0 ? r.width : r.height;
			Vector2 s = size;
			s[i] = newSize - parentSize * (max[i] - min[i]);
			size = s;
		}

		// Anchors the rect to one edge of the parent, inset from it, with the given size along that axis.
		public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float newSize)
		{
			int i = (edge == Edge.Top || edge == Edge.Bottom) ? 1 : 0;
			bool end = edge == Edge.Top || edge == Edge.Right;
			float anchor = end ? 1f : 0f;
			Vector2 a = min;
			a[i] = anchor;
			Vector2 b = max;
			b[i] = anchor;
			anchorMin = a;
			anchorMax = b;
			Vector2 s = size;
			s[i] = newSize;
			size = s;
			Vector2 p = anchoredPosition;
			p[i] = end ? -inset - newSize * (1f - pivotPoint[i]) : inset + newSize * pivotPoint[i];
			anchoredPosition = p;
		}
	}
}

// Stand-in for the Unity engine: the scroll view, as state only.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		Vector2 position = new Vector2(0f, 1f);

		public RectTransform content;
		public Vector2 velocity;
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();

		// (0, 0) is the bottom left of the content, (0, 1) its top left, where a scroll view starts.
		public Vector2 normalizedPosition
		{
			get { return position; }
			set
			{
				if (value == position)
				{
					return;
				}
				position = value;
				onValueChanged.Invoke(position);
			}
		}

		public float horizontalNormalizedPosition
		{
			get { return position.x; }
			set { normalizedPosition = new Vector2(value, position.y); }
		}

		public float verticalNormalizedPosition
		{
			get { return position.y; }
			set { normalizedPosition = new Vector2(position.x, value); }
		}

		public void StopMovement()
		{
			velocity = Vector2.zero;
		}
	}
}

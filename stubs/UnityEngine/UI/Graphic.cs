// Stand-in for the Unity engine: UI graphics (texts and images), as state only.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public Material material;

		// The object's RectTransform; a UI object that still has a plain Transform is given one.
		public RectTransform rectTransform
		{
			get
			{
				RectTransform rt = transform as RectTransform;
				if (rt == null)
				{
					rt = gameObject.AddComponent<RectTransform>();
				}
				return rt;
			}
		}

		public Canvas canvas
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Canvas c = t.GetComponent<Canvas>();
					if (c != null)
					{
						return c;
					}
				}
				return null;
			}
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable = true;
	}

	public class Text : MaskableGraphic
	{
		string content = "";

		public Font font;
		public int fontSize = 14;
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public bool supportRichText = true;

		public string text
		{
			get { return content; }
			set { content = value ?? ""; }
		}
	}

	public class Image : MaskableGraphic
	{
		public enum Type
		{
			Simple = 0,
			Sliced = 1,
			Tiled = 2,
			Filled = 3
		}

		float fill = 1f;

		public Sprite sprite;
		public Sprite overrideSprite;
		public Type type = Type.Simple;
		public bool preserveAspect;

		public float fillAmount
		{
			get { return fill; }
			set { fill = Mathf.Clamp01(value); }
		}
	}
}

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8
	}
}

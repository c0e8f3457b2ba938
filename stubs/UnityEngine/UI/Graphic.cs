// Stand-in for the Unity engine: UI graphics (texts and images), as state only.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;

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
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		string content = "";

		public Font font;

		public string text
		{
			get { return content; }
			set { content = value ?? ""; }
		}
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
	}
}

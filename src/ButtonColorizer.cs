using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Paints a button in the theme colour: the Image, Text and SpriteRenderer on its object and any
/// extra graphics listed, each keeping its own alpha.
/// </summary>
public class ButtonColorizer : MonoBehaviour
{
	public Graphic[] graphics;

	public void SetColor(Color c)
	{
		SetGraphicColor(GetComponent<Image>(), c);
		SetGraphicColor(GetComponent<Text>(), c);

		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		if (spriteRenderer != null)
		{
			Color color = c;
			color.a = spriteRenderer.color.a;
			spriteRenderer.color = color;
		}

		if (graphics != null)
		{
			foreach (Graphic graphic in graphics)
			{
				SetGraphicColor(graphic, c);
			}
		}
	}

	void SetGraphicColor(Graphic graphic, Color c)
	{
		if (graphic == null)
		{
			return;
		}
		Color color = c;
		color.a = graphic.color.a;
		graphic.color = color;
	}
}

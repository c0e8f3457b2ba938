/*
 * Base menu that can tint every active SpriteRenderer, Text and ButtonColorizer on itself and its
 * children with one color; inactive children are skipped, since GetComponentsInChildren excludes
 * them by default.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : GameEngineMenu, INetworkManagerListener, IGameEngineNetworkManagerListener
{
	public virtual void SetColor(Color color)
	{
		SpriteRenderer[] labelSprites = transform.GetComponentsInChildren<SpriteRenderer>();
		foreach (SpriteRenderer labelSprite in labelSprites)
		{
			 labelSprite.color = color;
		}
		
		
		Text[] labelTexts = transform.GetComponentsInChildren<Text>();
		foreach (Text labelText in labelTexts)
		{
			 labelText.color = color;
		}

		ButtonColorizer[] colorizers = transform.GetComponentsInChildren<ButtonColorizer>();
		foreach (ButtonColorizer colorizer in colorizers)
		{
			colorizer.SetColor(color);
		}
		
	}
}

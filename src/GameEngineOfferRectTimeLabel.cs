using System;
using UnityEngine;

/// <summary>
/// Where an offer's art wants its countdown label, and in which colour.
/// </summary>
[Serializable]
public class GameEngineOfferRectTimeLabel
{
	public Vector2 anchorMin = new Vector2(0.5f, 0.0f);
	public Vector2 anchorMax = new Vector2(0.5f, 0.0f);
	public Vector2 pivot = new Vector2(0.5f, 0.0f);
	public Vector2 position = Vector2.zero;
	public Color colorText = Color.white;
}

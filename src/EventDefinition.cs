/*
 * Data asset grouping an event's ID, display name, logo, game mode and level definition.
 */
using UnityEngine;
using System;

[Serializable]
public class EventDefinition : ScriptableObject
{
	public string eventID;
	public string eventName;
	public Sprite spriteLogo;
	public GameMode eventGameMode;

	public LevelDefinition levelDefinition;
}

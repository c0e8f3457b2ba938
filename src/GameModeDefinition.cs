/*
 * Item definition pairing a GameMode value with its display name.
 */
using UnityEngine;

public class GameModeDefinition : GameEngineItemDefinition
{
	public GameMode gameMode;
	public string gameModeName;
}

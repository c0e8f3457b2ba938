using System;

/// <summary>
/// A named value of an item shown in the shop, e.g. a character's speed bonus.
/// </summary>
[Serializable]
public class GameEngineItemAttribute
{
	public string name;
	public float value;
}

using UnityEngine;

/// <summary>
/// Facts about the device the game runs on.
/// </summary>
public class GameEngineDevice : GameEngineSingleton<GameEngineDevice>
{
	/// <summary>
	/// TV boxes have no touch screen and no browser for the more-games page. This build runs on
	/// phones and desktops only.
	/// </summary>
	public bool IsAndroidTV()
	{
		return false;
	}
}

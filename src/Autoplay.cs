using UnityEngine;

/// <summary>
/// Lets the game play itself (started with the "AutoPlay" argument); each menu on top then runs
/// its UpdateAutoplay.
/// </summary>
public class Autoplay : GameEngineSingleton<Autoplay>
{
	public bool autoplayEnabled;

	public void EnableAutoplay()
	{
		autoplayEnabled = true;
	}
}

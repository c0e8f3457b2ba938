using System;

/// <summary>
/// What differs between builds of the game: its name, store page, ad key and the features the
/// platform offers.
/// </summary>
[Serializable]
public class GameEngineBuildConfiguration
{
	public string appName = "Wheelie Lanes";
	public string appStoreURL = "https://www.gamestudio.example/games/wheelie-lanes";
	public string appMediationKey = "wheelie-lanes-mediation";

	public bool moreGamesSupported = false;
	public bool isFacebookSDKSupported = true;
	public bool touchSupported = true;
}

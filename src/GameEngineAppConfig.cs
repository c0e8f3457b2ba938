using System;
using UnityEngine;

/// <summary>
/// The app's remote configuration, downloaded with the title data ("AppConfig") at login.
/// </summary>
public class GameEngineAppConfig : GameEngineSingleton<GameEngineAppConfig>
{
	public static event Action appConfigDownloadedEvent;

	public GameEngineAppConfigData appConfig = new GameEngineAppConfigData();

	public void SetAppConfig(string json)
	{
		appConfig = GameEngineAppConfigData.Parse(json);
		if (appConfigDownloadedEvent != null)
		{
			appConfigDownloadedEvent();
		}
	}
}

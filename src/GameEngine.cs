using System;
using UnityEngine;

/// <summary>
/// Holds the build configuration and where in the game the player is, for ads and analytics.
/// </summary>
public class GameEngine : GameEngineSingleton<GameEngine>
{
	public static GameEngineBuildConfiguration buildConfiguration = new GameEngineBuildConfiguration();

	/// <summary>
	/// Name of the place the player is at now, e.g. the open menu. The menu manager keeps it up to
	/// date; empty when unknown.
	/// </summary>
	public string location = string.Empty;

	/// <summary>
	/// Tags a link with the app's name as its source, so the visits it brings can be told apart.
	/// </summary>
	public string MakeAffiliateLink(string url)
	{
		if (string.IsNullOrEmpty(url))
		{
			return url;
		}

		string source = Uri.EscapeDataString(buildConfiguration.appName.Replace(" ", string.Empty));
		string separator = url.Contains("?") ? "&" : "?";
		return url + separator + "utm_source=" + source;
	}
}

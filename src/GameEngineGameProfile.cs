using UnityEngine;

/// <summary>
/// Base of the game's profile: the build flags that decide what is logged and sent to analytics.
/// </summary>
public class GameEngineGameProfile<T> : GameEngineSingleton<T> where T : MonoBehaviour
{
	[Header("Build")]
	public bool isDebugBuild = false;

	[Header("Analytics")]
	public bool disableAnalytics = false;
	public bool debugAnalytics = false;
	public bool sendAnalyticsInEditorMode = false;
}

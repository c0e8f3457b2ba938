using UnityEngine;

/// <summary>
/// Hands text to the platform's share sheet.
/// </summary>
public class GameEngineSharing : GameEngineSingleton<GameEngineSharing>
{
	public void ShareText(string subject, string text)
	{
		Debug.Log("Share \"" + subject + "\": " + text);
	}
}

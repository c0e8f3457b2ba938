using UnityEngine;

/// <summary>
/// Hands text to the platform's share sheet.
/// </summary>
public class GameEngineSharing : GameEngineSingleton<GameEngineSharing>
{
	public string lastSubject;
	public string lastText;

	public void ShareText(string subject, string text)
	{
		lastSubject = subject;
		lastText = text;
		Debug.Log("Share \"" + subject + "\": " + text);
	}
}

using UnityEngine;

/// <summary>
/// The graphics quality the player chose, kept in storage.
/// </summary>
public class GameEngineQuality : GameEngineSingleton<GameEngineQuality>
{
	public enum QualityLevel
	{
		Low,
		Medium,
		High
	}

	const string kKeyQualityLevel = "QualityLevel";

	/// <summary>
	/// Stored as given; a value outside the known levels matches none of them.
	/// </summary>
	public void SetQualityLevel(int quality)
	{
		GameEngineSingleton<GameEngineStorage>.Instance.plist.setInt(kKeyQualityLevel, quality);
		GameEngineSingleton<GameEngineStorage>.Instance.Save();
	}

	public QualityLevel GetQualityLevelEnum()
	{
		return (QualityLevel)GameEngineSingleton<GameEngineStorage>.Instance.plist.getInt(kKeyQualityLevel, (int)QualityLevel.Medium);
	}
}

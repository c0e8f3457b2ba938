using System;

/// <summary>
/// An event in the title data: its name, the leaderboard its results go to and when it can be
/// played.
/// </summary>
public class GameEnginePlayerAccountTitleDataEventConfiguration
{
	public string Leaderboard;
	public bool Disabled;
	public DateTime? StartTime;
	public DateTime? EndTime;

	/// <summary>
	/// Locked while disabled, before its start or after its end (times in UTC).
	/// </summary>
	public virtual bool IsLocked()
	{
		if (Disabled)
		{
			return true;
		}
		DateTime now = DateTime.UtcNow;
		if (StartTime.HasValue && now < StartTime.Value)
		{
			return true;
		}
		if (EndTime.HasValue && now >= EndTime.Value)
		{
			return true;
		}
		return false;
	}
}

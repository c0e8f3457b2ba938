using System.Collections.Generic;

/// <summary>
/// The last leaderboard received for a statistic, kept by the account.
/// </summary>
public class GameEnginePlayerAccountCachedLeaderboard
{
	public string statisticName;
	public float receivedTime;
	public List<GameEnginePlayerAccountCachedLeaderboardEntry> entries = new List<GameEnginePlayerAccountCachedLeaderboardEntry>();
}

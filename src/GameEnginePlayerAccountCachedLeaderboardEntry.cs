/// <summary>
/// One row of a cached leaderboard; position is 1-based.
/// </summary>
public class GameEnginePlayerAccountCachedLeaderboardEntry
{
	public int position;
	public string userDisplayName;
	public string userPlayerAccountID;
	public int value;
}

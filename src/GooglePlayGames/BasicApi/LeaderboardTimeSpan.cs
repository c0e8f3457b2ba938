/*
 * Leaderboard periods Daily, Weekly and AllTime, numbered 1 to 3, not from 0.
 */
namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardTimeSpan
	{
		Daily = 1,
		Weekly = 2,
		AllTime = 3,
	}
}

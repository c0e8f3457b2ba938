/*
 * Public (1) or Social (2) leaderboard collection; no member has value 0.
 */
namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardCollection
	{
		Public = 1,
		Social = 2,
	}
}

/*
 * Where a leaderboard listing begins: top scores (1) or around the player (2).
 */
namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardStart
	{
		TopScores = 1,
		PlayerCentered = 2,
	}
}

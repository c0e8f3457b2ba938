// Stand-in for the Google Play services games library: the player stats types that the Stats interfaces name.
namespace Com.Google.Android.Gms.Games.Stats
{
	public class PlayerStats
	{
	}

	public class Stats_LoadPlayerStatsResultObject
	{
	}
}

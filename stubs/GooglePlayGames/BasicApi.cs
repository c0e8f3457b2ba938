// Stand-in for the Google Play Games plugin: the status codes, stats, invitation and platform configuration types that its interfaces and delegates name.
namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes
	{
	}

	public class PlayerStats
	{
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
	}
}

namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration
	{
	}
}

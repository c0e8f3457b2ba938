// Stand-in for Photon's ExitGames.Client.Photon.DebugLevel: how much the client library reports.
namespace ExitGames.Client.Photon
{
	public enum DebugLevel : byte
	{
		ERROR,
		WARNING
	}
}

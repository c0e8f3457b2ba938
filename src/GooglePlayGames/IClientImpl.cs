/*
 * Platform hooks: fetch player stats through a native client pointer with a callback, build
 * platform configuration, and create a per-player token client.
 */
namespace GooglePlayGames
{
	internal interface IClientImpl
	{
		void GetPlayerStats(global::System.IntPtr apiClientPtr, global::System.Action<GooglePlayGames.BasicApi.CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);
		global::GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();
		global::GooglePlayGames.TokenClient CreateTokenClient(string playerId, bool reset);
	}
}

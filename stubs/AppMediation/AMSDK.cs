// Stand-in for the AppMediation ad SDK: initialisation, user consent and whether the network has ads to give.
using System;

namespace AppMediation.Api
{
	public static class AMSDK
	{
		public static bool isInitialized { get; private set; }
		public static string appKey { get; private set; }
		public static bool userConsent { get; private set; }
		public static bool showConsentMessageAutomatically { get; private set; } = true;

		public static void Init(string appKey)
		{
			AMSDK.appKey = appKey;
			isInitialized = true;
		}

		public static void SetUserConsent(bool consent)
		{
			userConsent = consent;
		}

		public static void ShowConsentMessageAutomatically(bool show)
		{
			showConsentMessageAutomatically = show;
		}

		// GAME_NO_ADS=1 means the network has no ad to fill any request; read on every call so it can change while running.
		internal static bool HasFill()
		{
			return isInitialized && Environment.GetEnvironmentVariable("GAME_NO_ADS") != "1";
		}
	}
}

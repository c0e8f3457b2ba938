// Stand-in for the platform sign-in (Google Play Games, Facebook, Game Center): answers with the player
// id in GAME_SIGNIN_ID, or an error when it is unset.
using System;

namespace SignIn
{
	public enum SignInPlatform
	{
		GooglePlay,
		Facebook,
		GameCenter
	}

	public class SignInResult
	{
		public SignInPlatform platform;
		public string playerId;
		// The token the backend checks; this stand-in's tokens are the player id itself.
		public string authToken;
	}

	public static class SignInService
	{
		static SignInResult googlePlay;
		static SignInResult facebook;
		static SignInResult gameCenter;

		public static bool IsSignedIn(SignInPlatform platform)
		{
			return Current(platform) != null;
		}

		public static SignInResult Current(SignInPlatform platform)
		{
			switch (platform)
			{
				case SignInPlatform.GooglePlay: return googlePlay;
				case SignInPlatform.Facebook: return facebook;
				default: return gameCenter;
			}
		}

		/// <summary>
		/// Signs in on the platform; the answer comes on the next frame.
		/// </summary>
		public static void SignIn(SignInPlatform platform, Action<SignInResult> onSignedIn, Action<string> onError)
		{
			string id = Environment.GetEnvironmentVariable("GAME_SIGNIN_ID");
			SignInResult result = null;
			if (!string.IsNullOrEmpty(id))
			{
				result = new SignInResult { platform = platform, playerId = id, authToken = id };
			}
			Store(platform, result);
			GameEngineSingleton<GameEngineMainThreadInvoke>.Instance.InvokeOnMainThread(() =>
			{
				if (result != null)
				{
					if (onSignedIn != null)
					{
						onSignedIn(result);
					}
				}
				else if (onError != null)
				{
					onError(platform + " sign-in failed: no player is signed in on this device");
				}
			});
		}

		public static void SignOut(SignInPlatform platform)
		{
			Store(platform, null);
		}

		static void Store(SignInPlatform platform, SignInResult result)
		{
			switch (platform)
			{
				case SignInPlatform.GooglePlay: googlePlay = result; break;
				case SignInPlatform.Facebook: facebook = result; break;
				default: gameCenter = result; break;
			}
		}
	}
}

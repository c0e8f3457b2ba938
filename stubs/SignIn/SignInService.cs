// Stand-in for the platform sign-in (Google Play Games, Facebook): answers with the player id in
// GAME_SIGNIN_ID, or an error when it is unset.
using System;
using System.Collections.Generic;

namespace SignIn
{
	public enum SignInPlatform
	{
		GooglePlay,
		Facebook
	}

	public class SignInResult
	{
		public SignInPlatform platform;
		// The token the backend checks; this stand-in's tokens are the player id itself.
		public string authToken;
	}

	public static class SignInService
	{
		static readonly Dictionary<SignInPlatform, SignInResult> signedIn = new Dictionary<SignInPlatform, SignInResult>();

		public static bool IsSignedIn(SignInPlatform platform)
		{
			return Current(platform) != null;
		}

		public static SignInResult Current(SignInPlatform platform)
		{
			SignInResult result;
			signedIn.TryGetValue(platform, out result);
			return result;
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
				result = new SignInResult { platform = platform, authToken = id };
			}
			signedIn[platform] = result;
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
	}
}

using System;
using SignIn;

/// <summary>
/// The platform's games service (Google Play Games on this build): the player must be signed in
/// there before logging in with it.
/// </summary>
public class GameEngineGameCenter : GameEngineSingleton<GameEngineGameCenter>
{
	public SignInPlatform platform = SignInPlatform.GooglePlay;

	public bool IsAuthenticated()
	{
		return SignInService.IsSignedIn(platform);
	}

	public void Authenticate(Action onSuccess, Action<string> onError)
	{
		SignInService.SignIn(platform, (SignInResult result) =>
		{
			if (onSuccess != null)
			{
				onSuccess();
			}
		}, onError);
	}
}

/*
 * Gives the device a push token the first time it registers: a random GUID is written to the
 * storage plist and saved at once, and later runs reuse it, while the registered flag lasts only
 * for this instance.
 */
using System;
using UnityEngine;

/// <summary>
/// Push notifications: the device registers once for a push token, kept in storage.
/// </summary>
public class GameEnginePushNotification : GameEngineSingleton<GameEnginePushNotification>
{
	const string kKeyPushToken = "PushNotificationToken";

	public bool registered;

	public string pushToken
	{
		get { return GameEngineSingleton<GameEngineStorage>.Instance.plist.getString(kKeyPushToken, string.Empty); }
	}

	public void RegisterPushNotifications()
	{
		if (registered)
		{
			return;
		}
		// An unset key reads as the empty string, so this also catches a token that was never
		// made.
		if (string.IsNullOrEmpty(pushToken))
		{
			GameEngineSingleton<GameEngineStorage>.Instance.plist.setString(kKeyPushToken, Guid.NewGuid().ToString("N"));
			GameEngineSingleton<GameEngineStorage>.Instance.Save();
		}
		registered = true;
		Debug.Log("Push notifications registered");
	}
}

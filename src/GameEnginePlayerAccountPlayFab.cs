using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.AdminModels;
using PlayFab.ClientModels;
using PlayFab.Json;
using SignIn;
using UnityEngine;

/// <summary>
/// The player's account on the PlayFab backend: login (guest by device id, Zendator ID, Google
/// Play, Facebook), the profile with statistics and currencies, title data, cloud script, the
/// store, notifications and offers. The game reaches it as GameEngineSingleton&lt;PlayerAccount&gt; or
/// GameEngineSingleton&lt;GameEnginePlayerAccountPlayFab&gt;: both are this one component.
/// </summary>
public class GameEnginePlayerAccountPlayFab : GameEngineSingleton<GameEnginePlayerAccountPlayFab>
{
	const string kKeyDeviceID = "PlayerAccountDeviceID";
	const string kKeyNotifications = "Notifications";
	const string kKeyNotificationStates = "NotificationStates";
	const string kKeyActiveOffers = "ActiveOffers";
	const float kCachedLeaderboardLifetime = 60.0f;
	const int kCachedLeaderboardSize = 100;

	/// <summary>
	/// This build's version, checked against the title's RequiredGameVersion at login.
	/// </summary>
	public string gameVersion = "1.0";

	public Sprite userDefaultProfilePicture;

	/// <summary>
	/// The offers this build knows; the title data's ActiveOffers switches them on.
	/// </summary>
	public List<GameEngineOfferItem> offerItems = new List<GameEngineOfferItem>();

	public PlayerAccountProfile userProfile = new PlayerAccountProfile(true);
	public PlayerAccountTitleData titleData = new PlayerAccountTitleData();
	public GameEngineOfferItem activeOffer;
	public string requiredGameVersion;

	/// <summary>
	/// Set when the session was invalidated (e.g. a game version that is too old).
	/// </summary>
	public bool invalidSession;

	public event Action<string> onLoginStatusCallback;

	bool loggedIn;
	bool loginInProgress;
	bool reLoginRequired;

	Dictionary<string, UserDataRecord> userData = new Dictionary<string, UserDataRecord>();
	List<ItemInstance> inventory = new List<ItemInstance>();
	Dictionary<string, CatalogItem> catalog = new Dictionary<string, CatalogItem>();
	List<GameEnginePlayerAccountNotification> notifications = new List<GameEnginePlayerAccountNotification>();
	Dictionary<string, GameEnginePlayerAccountCachedLeaderboard> cachedLeaderboards = new Dictionary<string, GameEnginePlayerAccountCachedLeaderboard>();
	List<string> leaderboardRequests = new List<string>();
	float nextOfferCheckTime;

	static Dictionary<string, Sprite> avatarCache = new Dictionary<string, Sprite>();

	public override void Awake()
	{
		base.Awake();

		// The account starts logged out, whatever session the client API still holds.
		PlayFabClientAPI.ForgetAllCredentials();

		if (userDefaultProfilePicture == null)
		{
			userDefaultProfilePicture = Sprite.Create(new Texture2D(128, 128), new Rect(0, 0, 128, 128), new Vector2(0.5f, 0.5f));
		}
		if (userProfile.userProfilePicture == null)
		{
			userProfile.userProfilePicture = userDefaultProfilePicture;
		}
	}

	public virtual void Start()
	{
		// The profile reads its read-only data once, so its lists exist before the first login.
		userProfile.UpdateLocalUserReadOnly(userProfile.userReadOnlyData);
	}

	void Update()
	{
		if (!loggedIn)
		{
			return;
		}
		if (Time.time >= nextOfferCheckTime)
		{
			nextOfferCheckTime = Time.time + 1.0f;
			UpdateActiveOffer();
		}
		ShowPendingNotification();
	}

	#region Event hooks

	// Raised by GameEnginePlayerAccount<T>, which holds the static events.
	protected virtual void RaisePlayerLogin()
	{
	}

	protected virtual void RaisePlayerLoginWithResult(GameEnginePlayerAccountLoginResult result)
	{
	}

	protected virtual void RaiseReLoginRequired()
	{
	}

	protected virtual void RaiseAccountInfoUpdated()
	{
	}

	protected virtual void RaiseVirtualCurrencyChanged()
	{
	}

	protected virtual void RaiseInventoryUpdated()
	{
	}

	protected virtual void RaiseOfferChanged(GameEngineOfferItem offer)
	{
	}

	/// <summary>
	/// Right after the backend accepted a login, before the account's data is read.
	/// </summary>
	public virtual void OnPlayerLoggedIn(GameEnginePlayerAccountLoginResult loginResult)
	{
	}

	/// <summary>
	/// The login is complete and the account's data is read.
	/// </summary>
	public virtual void OnPlayerLogin(GameEnginePlayerAccountLoginResult result)
	{
		RaisePlayerLogin();
	}

	public virtual void OnAccountInfoUpdated()
	{
		RaiseAccountInfoUpdated();
	}

	public virtual void OnUserDataReceived(Dictionary<string, UserDataRecord> _userData, Dictionary<string, UserDataRecord> _userReadOnlyData)
	{
		userData = _userData != null ? _userData : new Dictionary<string, UserDataRecord>();
		userProfile.UpdateLocalUserReadOnly(_userReadOnlyData);
		ReadNotifications();
	}

	public virtual void OnCatalogItemsReceived()
	{
	}

	public virtual void OnInventoryUpdated()
	{
		RaiseInventoryUpdated();
	}

	public virtual void OnItemPurchased(GameEngineItemDefinition item)
	{
	}

	/// <summary>
	/// Reads what every cloud-script answer may carry: the new currency balances.
	/// </summary>
	public virtual void ExecuteCloudScriptParseResultArguments(Dictionary<string, object> dictionary)
	{
		object balances;
		if (dictionary != null && dictionary.TryGetValue("VirtualCurrency", out balances) && balances != null)
		{
			SetVirtualCurrencies(JsonWrapper.DeserializeObject<Dictionary<string, int>>(balances.ToString()));
		}
	}

	#endregion

	#region Login

	public bool IsUserLoggedIn()
	{
		return loggedIn;
	}

	/// <summary>
	/// A guest has neither a Zendator ID nor a linked Google Play or Facebook account.
	/// </summary>
	public bool IsGuest()
	{
		UserAccountInfo info = userProfile.userAccountInfo;
		if (!loggedIn || info == null)
		{
			return false;
		}
		return string.IsNullOrEmpty(info.Username) && info.GoogleInfo == null && info.FacebookInfo == null;
	}

	/// <summary>
	/// Whether the backend dropped the session, so the player must log in again; the game only
	/// asks with both flags false.
	/// </summary>
	public bool IsReLoginRequired(bool includeLoggedOut, bool includeInvalidSession)
	{
		return reLoginRequired;
	}

	/// <summary>
	/// Leaves the session and goes back to the main menu, which logs in again when it opens.
	/// </summary>
	public void Relogin(GameEngineMenuManager menuManager, GameEngineMenu menuMain)
	{
		reLoginRequired = false;
		LogOut();
		if (menuManager != null && menuMain != null)
		{
			menuManager.ShowMenu(menuMain);
		}
		else
		{
			Login();
		}
	}

	public void InvalidateSession()
	{
		invalidSession = true;
		LogOut();
	}

	void LogOut()
	{
		loggedIn = false;
		PlayFabClientAPI.ForgetAllCredentials();
	}

	/// <summary>
	/// The device id the guest account is found by: GAME_DEVICE_ID, else one made on the first
	/// start and kept in storage.
	/// </summary>
	public string GetDeviceID()
	{
		string deviceID = Environment.GetEnvironmentVariable("GAME_DEVICE_ID");
		if (!string.IsNullOrEmpty(deviceID))
		{
			return deviceID;
		}
		GameEngineStorage storage = GameEngineSingleton<GameEngineStorage>.Instance;
		deviceID = storage.plist.getString(kKeyDeviceID, string.Empty);
		if (string.IsNullOrEmpty(deviceID))
		{
			deviceID = Guid.NewGuid().ToString("N");
			storage.plist.setString(kKeyDeviceID, deviceID);
			storage.Save();
		}
		return deviceID;
	}

	static GetPlayerCombinedInfoRequestParams AllPlayerInfo()
	{
		return new GetPlayerCombinedInfoRequestParams
		{
			GetUserAccountInfo = true,
			GetUserInventory = true,
			GetUserVirtualCurrency = true,
			GetUserData = true,
			GetUserReadOnlyData = true,
			GetPlayerStatistics = true,
			GetTitleData = true,
			GetPlayerProfile = true
		};
	}

	/// <summary>
	/// Logs in as the guest of this device, making the account on the first login.
	/// </summary>
	public void Login()
	{
		if (loginInProgress)
		{
			return;
		}
		loginInProgress = true;
		ReportLoginStatus("Logging in...");
		PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest
		{
			CustomId = GetDeviceID(),
			CreateAccount = true,
			InfoRequestParameters = AllPlayerInfo()
		}, result => OnLoginSucceeded(result, null, null), error => OnLoginFailed(error, null));
	}

	/// <summary>
	/// Logs in with a Zendator ID: a user name, or the e-mail address given with it, and the
	/// password.
	/// </summary>
	public void LoginWithZendatorID(string user, string password, Action<GameEnginePlayerAccountLoginResult> onResult, Action<GameEnginePlayerAccountError> onError)
	{
		loginInProgress = true;
		ReportLoginStatus("Logging in...");
		if (user != null && user.Contains("@"))
		{
			PlayFabClientAPI.LoginWithEmailAddress(new LoginWithEmailAddressRequest { Email = user, Password = password, InfoRequestParameters = AllPlayerInfo() },
				result => OnLoginSucceeded(result, onResult, onError), error => OnLoginFailed(error, onError));
		}
		else
		{
			PlayFabClientAPI.LoginWithPlayFab(new LoginWithPlayFabRequest { Username = user, Password = password, InfoRequestParameters = AllPlayerInfo() },
				result => OnLoginSucceeded(result, onResult, onError), error => OnLoginFailed(error, onError));
		}
	}

	public void LoginWithGooglePlay(Action<GameEnginePlayerAccountLoginResult> onResult, Action<GameEnginePlayerAccountError> onError)
	{
		LoginWithPlatform(SignInPlatform.GooglePlay, onResult, onError);
	}

	public void LoginWithFacebook(Action<GameEnginePlayerAccountLoginResult> onResult, Action<GameEnginePlayerAccountError> onError)
	{
		LoginWithPlatform(SignInPlatform.Facebook, onResult, onError);
	}

	/// <summary>
	/// Signs in on the platform when needed, then logs in with that account. A platform account
	/// the backend does not know yet is linked to the account logged in now, so a guest keeps its
	/// progress; without one, a new account is made.
	/// </summary>
	void LoginWithPlatform(SignInPlatform platform, Action<GameEnginePlayerAccountLoginResult> onResult, Action<GameEnginePlayerAccountError> onError)
	{
		SignInResult current = SignInService.Current(platform);
		if (current == null)
		{
			SignInService.SignIn(platform, signedIn => LoginWithPlatformToken(platform, signedIn.authToken, onResult, onError), message =>
			{
				ReportLoginStatus(message);
				if (onError != null)
				{
					onError(new GameEnginePlayerAccountError(message));
				}
			});
			return;
		}
		LoginWithPlatformToken(platform, current.authToken, onResult, onError);
	}

	void LoginWithPlatformToken(SignInPlatform platform, string token, Action<GameEnginePlayerAccountLoginResult> onResult, Action<GameEnginePlayerAccountError> onError)
	{
		loginInProgress = true;
		ReportLoginStatus("Logging in...");
		PlatformLogin(platform, token, false, result => OnLoginSucceeded(result, onResult, onError), error =>
		{
			if (error.Error != PlayFabErrorCode.AccountNotFound)
			{
				OnLoginFailed(error, onError);
				return;
			}
			if (!loggedIn)
			{
				PlatformLogin(platform, token, true, result => OnLoginSucceeded(result, onResult, onError), createError => OnLoginFailed(createError, onError));
				return;
			}
			PlatformLink(platform, token, () =>
			{
				PlatformLogin(platform, token, false, result => OnLoginSucceeded(result, onResult, onError), linkedError => OnLoginFailed(linkedError, onError));
			}, linkError => OnLoginFailed(linkError, onError));
		});
	}

	void PlatformLogin(SignInPlatform platform, string token, bool createAccount, Action<LoginResult> onResult, Action<PlayFabError> onError)
	{
		if (platform == SignInPlatform.Facebook)
		{
			PlayFabClientAPI.LoginWithFacebook(new LoginWithFacebookRequest { AccessToken = token, CreateAccount = createAccount, InfoRequestParameters = AllPlayerInfo() }, onResult, onError);
		}
		else
		{
			PlayFabClientAPI.LoginWithGoogleAccount(new LoginWithGoogleAccountRequest { ServerAuthCode = token, CreateAccount = createAccount, InfoRequestParameters = AllPlayerInfo() }, onResult, onError);
		}
	}

	void PlatformLink(SignInPlatform platform, string token, Action onLinked, Action<PlayFabError> onError)
	{
		if (platform == SignInPlatform.Facebook)
		{
			PlayFabClientAPI.LinkFacebookAccount(new LinkFacebookAccountRequest { AccessToken = token }, result => onLinked(), onError);
		}
		else
		{
			PlayFabClientAPI.LinkGoogleAccount(new LinkGoogleAccountRequest { ServerAuthCode = token }, result => onLinked(), onError);
		}
	}

	void OnLoginSucceeded(LoginResult loginResult, Action<GameEnginePlayerAccountLoginResult> onResult, Action<GameEnginePlayerAccountError> onError)
	{
		loginInProgress = false;
		loggedIn = true;
		invalidSession = false;
		reLoginRequired = false;

		GameEnginePlayerAccountLoginResult result = new GameEnginePlayerAccountLoginResult();

		GetPlayerCombinedInfoResultPayload payload = loginResult.InfoResultPayload;
		if (payload != null)
		{
			ApplyAccountInfo(payload.AccountInfo, payload.PlayerProfile);
		}
		OnPlayerLoggedIn(result);

		if (payload != null)
		{
			ApplyPayload(payload);
		}

		if (IsVersionTooOld(gameVersion, requiredGameVersion))
		{
			result.invalidVersion = true;
			result.error = new GameEnginePlayerAccountError("This version is too old, please update to version " + requiredGameVersion);
			InvalidateSession();
			ReportLoginStatus(result.error.errorMessage);
			RaisePlayerLoginWithResult(result);
			if (onError != null)
			{
				onError(result.error);
			}
			return;
		}

		OnAccountInfoUpdated();
		RaiseVirtualCurrencyChanged();
		OnInventoryUpdated();
		UpdateActiveOffer();
		OnPlayerLogin(result);
		RaisePlayerLoginWithResult(result);
		ReportLoginStatus("Logged in as " + userProfile.userDisplayName);
		if (onResult != null)
		{
			onResult(result);
		}

		RequestCatalog();
	}

	void OnLoginFailed(PlayFabError error, Action<GameEnginePlayerAccountError> onError)
	{
		loginInProgress = false;
		GameEnginePlayerAccountError accountError = new GameEnginePlayerAccountError(error);
		ReportLoginStatus("Login failed: " + accountError.errorMessage);

		// A failed login leaves an open session as it was; without one the game hears about it.
		if (!loggedIn)
		{
			GameEnginePlayerAccountLoginResult result = new GameEnginePlayerAccountLoginResult();
			result.error = accountError;
			RaisePlayerLoginWithResult(result);
		}
		if (onError != null)
		{
			onError(accountError);
		}
	}

	void ReportLoginStatus(string status)
	{
		if (onLoginStatusCallback != null)
		{
			onLoginStatusCallback(status);
		}
	}

	static bool IsVersionTooOld(string version, string required)
	{
		if (string.IsNullOrEmpty(required) || string.IsNullOrEmpty(version))
		{
			return false;
		}
		string[] have = version.Split('.');
		string[] need = required.Split('.');
		for (int i = 0; i < Math.Max(have.Length, need.Length); i++)
		{
			int a = 0;
			int b = 0;
			if (i < have.Length)
			{
				int.TryParse(have[i], out a);
			}
			if (i < need.Length)
			{
				int.TryParse(need[i], out b);
			}
			if (a != b)
			{
				return a < b;
			}
		}
		return false;
	}

	/// <summary>
	/// Adds a Zendator ID to the account logged in now; its user name becomes the display name.
	/// </summary>
	public void AddZendatorID(string user, string password, string email, Action<GameEnginePlayerAccountAddZendatorIDResult> onResult, Action<GameEnginePlayerAccountError> onError)
	{
		if (!loggedIn)
		{
			DeliverError(onError, new GameEnginePlayerAccountError("Not connected, please try again later"));
			return;
		}
		PlayFabClientAPI.AddUsernamePassword(new AddUsernamePasswordRequest { Username = user, Password = password, Email = email }, added =>
		{
			GameEnginePlayerAccountAddZendatorIDResult result = new GameEnginePlayerAccountAddZendatorIDResult();
			// A display name that someone else has keeps the old one.
			PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest { DisplayName = added.Username },
				renamed => RefreshAccount(() => CallResult(onResult, result)),
				renameError => RefreshAccount(() => CallResult(onResult, result)));
		}, error =>
		{
			HandleCallError(error);
			if (onError != null)
			{
				onError(new GameEnginePlayerAccountError(error));
			}
		});
	}

	public void SendRecoveryMail(string email, Action<GameEnginePlayerAccountSendRecoveryMailResult> onResult, Action<GameEnginePlayerAccountError> onError)
	{
		PlayFabClientAPI.SendAccountRecoveryEmail(new SendAccountRecoveryEmailRequest { Email = email }, sent =>
		{
			CallResult(onResult, new GameEnginePlayerAccountSendRecoveryMailResult());
		}, error =>
		{
			if (onError != null)
			{
				onError(new GameEnginePlayerAccountError(error));
			}
		});
	}

	static void CallResult<TResult>(Action<TResult> onResult, TResult result)
	{
		if (onResult != null)
		{
			onResult(result);
		}
	}

	static void DeliverError<TError>(Action<TError> onError, TError error)
	{
		if (onError != null)
		{
			GameEngineSingleton<GameEngineMainThreadInvoke>.Instance.InvokeOnMainThread(() => onError(error));
		}
	}

	/// <summary>
	/// A call refused because the session is gone means the player must log in again.
	/// </summary>
	void HandleCallError(PlayFabError error)
	{
		if (error == null || !loggedIn)
		{
			return;
		}
		if (error.Error == PlayFabErrorCode.NotAuthenticated || error.Error == PlayFabErrorCode.InvalidSessionTicket || error.Error == PlayFabErrorCode.AccountBanned)
		{
			if (!reLoginRequired)
			{
				reLoginRequired = true;
				RaiseReLoginRequired();
			}
		}
	}

	#endregion

	#region Account data

	void ApplyAccountInfo(UserAccountInfo info, PlayerProfileModel profile)
	{
		if (info != null)
		{
			userProfile.userAccountInfo = info;
			userProfile.userPlayerAccountID = info.PlayFabId;
			if (info.TitleInfo != null)
			{
				userProfile.userDisplayName = info.TitleInfo.DisplayName;
			}
		}
		if (profile != null)
		{
			userProfile.userPlayerAccountID = profile.PlayFabId;
			userProfile.userDisplayName = profile.DisplayName;
			userProfile.userCountryCode = profile.Locations != null && profile.Locations.Count > 0 ? profile.Locations[0].CountryCode : null;
		}

		string avatarURL = GetLocalUserAvatarURL();
		userProfile.userProfilePicture = userDefaultProfilePicture;
		if (!string.IsNullOrEmpty(avatarURL))
		{
			GetAvatarFromURL(avatarURL, sprite =>
			{
				if (sprite != null && GetLocalUserAvatarURL() == avatarURL)
				{
					userProfile.userProfilePicture = sprite;
				}
			});
		}
	}

	/// <summary>
	/// Takes over what the backend sent: statistics, currencies, inventory, title data and user data.
	/// </summary>
	void ApplyPayload(GetPlayerCombinedInfoResultPayload payload)
	{
		if (payload.PlayerStatistics != null)
		{
			Dictionary<string, int> statistics = new Dictionary<string, int>();
			foreach (StatisticValue statistic in payload.PlayerStatistics)
			{
				statistics[statistic.StatisticName] = statistic.Value;
			}
			userProfile.statistics = statistics;
		}
		if (payload.UserVirtualCurrency != null)
		{
			userProfile.virtualCurrencies = new Dictionary<string, int>(payload.UserVirtualCurrency);
		}
		if (payload.UserInventory != null)
		{
			inventory = new List<ItemInstance>(payload.UserInventory);
		}
		if (payload.TitleData != null)
		{
			ApplyTitleData(payload.TitleData);
		}
		if (payload.UserData != null || payload.UserReadOnlyData != null)
		{
			OnUserDataReceived(payload.UserData ?? userData, payload.UserReadOnlyData ?? userProfile.userReadOnlyData);
		}
	}

	void ApplyTitleData(Dictionary<string, string> data)
	{
		PlayerAccountTitleData received = new PlayerAccountTitleData();
		received.SetTitleData(data);
		titleData = received;

		string value;
		requiredGameVersion = data.TryGetValue("RequiredGameVersion", out value) ? value : null;
		if (data.TryGetValue("AppConfig", out value))
		{
			GameEngineSingleton<GameEngineAppConfig>.Instance.SetAppConfig(value);
		}
	}

	/// <summary>
	/// Reads the account again from the backend and tells the game what changed.
	/// </summary>
	public void RefreshAccount(Action onDone = null)
	{
		if (!loggedIn)
		{
			return;
		}
		PlayFabClientAPI.GetPlayerCombinedInfo(new GetPlayerCombinedInfoRequest { InfoRequestParameters = AllPlayerInfo() }, result =>
		{
			ApplyAccountInfo(result.InfoResultPayload.AccountInfo, result.InfoResultPayload.PlayerProfile);
			ApplyPayload(result.InfoResultPayload);
			OnAccountInfoUpdated();
			RaiseVirtualCurrencyChanged();
			OnInventoryUpdated();
			UpdateActiveOffer();
			if (onDone != null)
			{
				onDone();
			}
		}, HandleCallError);
	}

	/// <summary>
	/// Reads the currencies and the inventory again.
	/// </summary>
	void RefreshInventory(Action onDone)
	{
		PlayFabClientAPI.GetUserInventory(new GetUserInventoryRequest(), result =>
		{
			inventory = result.Inventory;
			SetVirtualCurrencies(result.VirtualCurrency);
			OnInventoryUpdated();
			UpdateActiveOffer();
			if (onDone != null)
			{
				onDone();
			}
		}, error =>
		{
			HandleCallError(error);
			if (onDone != null)
			{
				onDone();
			}
		});
	}

	void SetVirtualCurrencies(Dictionary<string, int> balances)
	{
		if (balances == null)
		{
			return;
		}
		bool changed = balances.Count != userProfile.virtualCurrencies.Count;
		foreach (KeyValuePair<string, int> balance in balances)
		{
			int old;
			if (!userProfile.virtualCurrencies.TryGetValue(balance.Key, out old) || old != balance.Value)
			{
				changed = true;
			}
		}
		userProfile.virtualCurrencies = new Dictionary<string, int>(balances);
		if (changed)
		{
			RaiseVirtualCurrencyChanged();
		}
	}

	public int GetPlayerStatisticValue(string name, int def, GameEnginePlayerAccountProfile profile)
	{
		GameEnginePlayerAccountProfile source = profile != null ? profile : userProfile;
		int value;
		return source.statistics.TryGetValue(name, out value) ? value : def;
	}

	public int GetVirtualCurrencyBalance(string currency, GameEnginePlayerAccountProfile profile)
	{
		GameEnginePlayerAccountProfile source = profile != null ? profile : userProfile;
		int value;
		return source.virtualCurrencies.TryGetValue(currency, out value) ? value : 0;
	}

	public string GetLocalReadOnlyUserData(string key, GameEnginePlayerAccountProfile profile)
	{
		GameEnginePlayerAccountProfile source = profile != null ? profile : userProfile;
		UserDataRecord record;
		return source.userReadOnlyData != null && source.userReadOnlyData.TryGetValue(key, out record) && record != null ? record.Value : null;
	}

	public string GetLocalUserAvatarURL()
	{
		UserAccountInfo info = userProfile.userAccountInfo;
		return info != null && info.TitleInfo != null ? info.TitleInfo.AvatarUrl : null;
	}

	/// <summary>
	/// The picture behind an avatar URL, loaded once and kept; null for no URL. Answers on the
	/// next frame.
	/// </summary>
	public static void GetAvatarFromURL(string url, Action<Sprite> onResult)
	{
		Sprite sprite = null;
		if (!string.IsNullOrEmpty(url))
		{
			if (!avatarCache.TryGetValue(url, out sprite))
			{
				Texture2D texture = new Texture2D(128, 128);
				texture.name = url;
				sprite = Sprite.Create(texture, new Rect(0, 0, 128, 128), new Vector2(0.5f, 0.5f));
				avatarCache[url] = sprite;
			}
		}
		if (onResult != null)
		{
			GameEngineSingleton<GameEngineMainThreadInvoke>.Instance.InvokeOnMainThread(() => onResult(sprite));
		}
	}

	public static void GetUserFacebookAvatar(string facebookId, Action<Sprite> onResult)
	{
		GetAvatarFromURL(string.IsNullOrEmpty(facebookId) ? null : "https://graph.facebook.com/" + facebookId + "/picture?type=large", onResult);
	}

	#endregion

	#region Cloud script

	/// <summary>
	/// True (after telling onError) when no backend call can be made now.
	/// </summary>
	public bool ErrorOnInvalidState(Action<GameEnginePlayerAccountErrorExecuteCloudScript> onError)
	{
		string message = null;
		if (!loggedIn)
		{
			message = "Not logged in";
		}
		else if (invalidSession)
		{
			message = "The session is not valid";
		}
		else if (reLoginRequired)
		{
			message = "Login required";
		}
		if (message == null)
		{
			return false;
		}
		if (onError != null)
		{
			onError(new GameEnginePlayerAccountErrorExecuteCloudScript(message));
		}
		return true;
	}

	/// <summary>
	/// Runs a cloud-script function; what it returns is handed to onResult as a dictionary, never
	/// null. A failing call or script goes to onError.
	/// </summary>
	public void ExecuteCloudScript(string functionName, Dictionary<string, object> args, Action<GameEnginePlayerAccountExecuteCloudScriptResult, Dictionary<string, object>> onResult = null, Action<GameEnginePlayerAccountErrorExecuteCloudScript> onError = null)
	{
		if (!loggedIn)
		{
			DeliverError(onError, new GameEnginePlayerAccountErrorExecuteCloudScript("Not logged in"));
			return;
		}
		PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest
		{
			FunctionName = functionName,
			FunctionParameter = args
		}, result =>
		{
			if (result.Error != null)
			{
				Debug.LogWarning("Cloud script " + functionName + " failed: " + result.Error.Error + " " + result.Error.Message);
				if (onError != null)
				{
					onError(new GameEnginePlayerAccountErrorExecuteCloudScript(result.Error));
				}
				return;
			}

			Dictionary<string, object> resultArguments = null;
			if (result.FunctionResult != null)
			{
				resultArguments = JsonWrapper.DeserializeObject<Dictionary<string, object>>(JsonWrapper.SerializeObject(result.FunctionResult));
			}
			if (resultArguments == null)
			{
				resultArguments = new Dictionary<string, object>();
			}

			ExecuteCloudScriptParseResultArguments(resultArguments);
			CacheLeaderboard(functionName, args, resultArguments);

			if (onResult != null)
			{
				onResult(new GameEnginePlayerAccountExecuteCloudScriptResult(), resultArguments);
			}
		}, error =>
		{
			HandleCallError(error);
			if (onError != null)
			{
				onError(new GameEnginePlayerAccountErrorExecuteCloudScript(error));
			}
		});
	}

	#endregion

	#region Leaderboards

	/// <summary>
	/// The leaderboard last received for a statistic, or null; an old or missing one is fetched
	/// again for the next call.
	/// </summary>
	public GameEnginePlayerAccountCachedLeaderboard GetCachedLeaderboardEntries(string leaderboard)
	{
		if (string.IsNullOrEmpty(leaderboard))
		{
			return null;
		}
		GameEnginePlayerAccountCachedLeaderboard cached;
		cachedLeaderboards.TryGetValue(leaderboard, out cached);
		if ((cached == null || Time.time - cached.receivedTime > kCachedLeaderboardLifetime) && loggedIn && !leaderboardRequests.Contains(leaderboard))
		{
			leaderboardRequests.Add(leaderboard);
			PlayFabClientAPI.GetLeaderboard(new GetLeaderboardRequest { StatisticName = leaderboard, StartPosition = 0, MaxResultsCount = kCachedLeaderboardSize }, result =>
			{
				leaderboardRequests.Remove(leaderboard);
				StoreLeaderboard(leaderboard, result.Leaderboard);
			}, error =>
			{
				leaderboardRequests.Remove(leaderboard);
				HandleCallError(error);
			});
		}
		return cached;
	}

	void CacheLeaderboard(string functionName, Dictionary<string, object> args, Dictionary<string, object> resultArguments)
	{
		object leaderboard;
		if (!resultArguments.TryGetValue("Leaderboard", out leaderboard) || leaderboard == null)
		{
			return;
		}
		object statisticName;
		if (!resultArguments.TryGetValue("StatisticName", out statisticName) || statisticName == null)
		{
			if (args == null || !args.TryGetValue("StatisticName", out statisticName) || statisticName == null)
			{
				return;
			}
		}
		StoreLeaderboard(statisticName.ToString(), JsonWrapper.DeserializeObject<List<PlayerLeaderboardEntry>>(leaderboard.ToString()));
	}

	void StoreLeaderboard(string statisticName, List<PlayerLeaderboardEntry> entries)
	{
		GameEnginePlayerAccountCachedLeaderboard cached = new GameEnginePlayerAccountCachedLeaderboard();
		cached.statisticName = statisticName;
		cached.receivedTime = Time.time;
		if (entries != null)
		{
			foreach (PlayerLeaderboardEntry entry in entries)
			{
				cached.entries.Add(new GameEnginePlayerAccountCachedLeaderboardEntry
				{
					position = entry.Position + 1,
					userDisplayName = entry.DisplayName,
					userPlayerAccountID = entry.PlayFabId,
					value = entry.StatValue
				});
			}
		}
		cachedLeaderboards[statisticName] = cached;
	}

	#endregion

	#region Store

	/// <summary>
	/// The catalog id of an item: its in-app product id for real-money items, else its item id.
	/// </summary>
	public static string GetCatalogItemID(GameEngineItemDefinition item)
	{
		if (item.IsInAppPurchase())
		{
			return item.inAppProductId;
		}
		if (!string.IsNullOrEmpty(item.itemID))
		{
			return item.itemID;
		}
		return !string.IsNullOrEmpty(item.name) ? item.name : item.itemName;
	}

	public bool OwnsItem(GameEngineItemDefinition item)
	{
		string id = GetCatalogItemID(item);
		foreach (ItemInstance instance in inventory)
		{
			if (instance.ItemId == id)
			{
				return true;
			}
		}
		return false;
	}

	static CatalogItem ToCatalogItem(GameEngineItemDefinition item)
	{
		CatalogItem catalogItem = new CatalogItem();
		catalogItem.ItemId = GetCatalogItemID(item);
		catalogItem.DisplayName = item.itemName;
		catalogItem.ItemClass = item.itemCategory;
		if (!item.IsInAppPurchase() && item.CanPurchasableWithVirtualCurrency())
		{
			catalogItem.VirtualCurrencyPrices = new Dictionary<string, uint>();
			catalogItem.VirtualCurrencyPrices[item.prices.virtualCurrency] = (uint)item.prices.purchasePrice;
		}
		if (item.bundledVirtualCurrencies != null && item.bundledVirtualCurrencies.Count > 0)
		{
			catalogItem.Bundle = new CatalogItemBundleInfo { BundledVirtualCurrencies = new Dictionary<string, uint>(item.bundledVirtualCurrencies) };
		}
		if (item.itemCustomStoreData != null && item.itemCustomStoreData.Count > 0)
		{
			catalogItem.CustomData = JsonWrapper.SerializeObject(item.itemCustomStoreData);
		}
		return catalogItem;
	}

	/// <summary>
	/// After login: reads the title's catalog and uploads the game's items it does not list yet,
	/// then tells the game.
	/// </summary>
	void RequestCatalog()
	{
		PlayFabClientAPI.GetCatalogItems(new GetCatalogItemsRequest(), result =>
		{
			catalog.Clear();
			foreach (CatalogItem item in result.Catalog)
			{
				catalog[item.ItemId] = item;
			}
			List<GameEngineItemDefinition> missing = new List<GameEngineItemDefinition>();
			foreach (GameEngineItemDefinition item in GameEngineSingleton<Items>.Instance.items)
			{
				if (item != null && !catalog.ContainsKey(GetCatalogItemID(item)))
				{
					missing.Add(item);
				}
			}
			UploadCatalogItems(missing, () => OnCatalogItemsReceived());
		}, HandleCallError);
	}

	void UploadCatalogItems(List<GameEngineItemDefinition> items, Action onDone)
	{
		if (items.Count == 0)
		{
			onDone();
			return;
		}
		List<CatalogItem> upload = new List<CatalogItem>();
		foreach (GameEngineItemDefinition item in items)
		{
			upload.Add(ToCatalogItem(item));
		}
		PlayFabAdminAPI.UpdateCatalogItems(new UpdateCatalogItemsRequest { Catalog = upload }, result =>
		{
			foreach (CatalogItem item in upload)
			{
				catalog[item.ItemId] = item;
			}
			onDone();
		}, error =>
		{
			// The call that waits on the catalog goes on and reports its own error.
			Debug.LogWarning("Catalog upload failed: " + error.ErrorMessage);
			onDone();
		});
	}

	void EnsureCatalogItem(GameEngineItemDefinition item, Action onDone)
	{
		if (catalog.ContainsKey(GetCatalogItemID(item)))
		{
			onDone();
			return;
		}
		UploadCatalogItems(new List<GameEngineItemDefinition> { item }, onDone);
	}

	/// <summary>
	/// Buys an item: for real money through the store when it has an in-app product id (the
	/// backend then checks the receipt and grants it), else with its virtual-currency price.
	/// </summary>
	public void PurchaseItem(GameEngineItemDefinition item, Action<GameEnginePurchaseItemResult> onResult, Action<GameEnginePlayerAccountErrorPurchase> onError)
	{
		if (item == null)
		{
			DeliverError(onError, new GameEnginePlayerAccountErrorPurchase("No item to buy"));
			return;
		}
		if (!loggedIn)
		{
			DeliverError(onError, new GameEnginePlayerAccountErrorPurchase("Not logged in"));
			return;
		}
		if (!item.CanPurchaseItem())
		{
			DeliverError(onError, new GameEnginePlayerAccountErrorPurchase("The item cannot be bought"));
			return;
		}

		if (item.IsInAppPurchase())
		{
			PurchaseInAppItem(item, onResult, onError);
			return;
		}

		EnsureCatalogItem(item, () =>
		{
			PlayFabClientAPI.PurchaseItem(new PurchaseItemRequest
			{
				ItemId = GetCatalogItemID(item),
				VirtualCurrency = item.prices.virtualCurrency,
				Price = item.prices.purchasePrice
			}, purchased =>
			{
				GameEngineSingleton<GameEngineAnalytics>.Instance.VirtualCurrencyChanged(-item.prices.purchasePrice, item.prices.virtualCurrency, item);
				GameEngineSingleton<GameEngineAnalytics>.Instance.AddVirtualCurrency(item);
				ItemPurchased(item, onResult);
			}, error => PurchaseFailed(error, onError));
		});
	}

	void ItemPurchased(GameEngineItemDefinition item, Action<GameEnginePurchaseItemResult> onResult)
	{
		RefreshInventory(() =>
		{
			OnItemPurchased(item);
			CallResult(onResult, new GameEnginePurchaseItemResult());
		});
	}

	void PurchaseFailed(PlayFabError error, Action<GameEnginePlayerAccountErrorPurchase> onError)
	{
		HandleCallError(error);
		if (onError != null)
		{
			onError(new GameEnginePlayerAccountErrorPurchase(error));
		}
	}

	void PurchaseInAppItem(GameEngineItemDefinition item, Action<GameEnginePurchaseItemResult> onResult, Action<GameEnginePlayerAccountErrorPurchase> onError)
	{
		GameEngineSingleton<GameEngineInAppPurchase>.Instance.PurchaseProduct(item.inAppProductId, productResult =>
		{
			EnsureCatalogItem(item, () =>
			{
				PlayFabClientAPI.ValidateGooglePlayPurchase(new ValidateGooglePlayPurchaseRequest
				{
					ReceiptJson = productResult.receipt,
					Signature = productResult.signature,
					CurrencyCode = productResult.product.metadata.isoCurrencyCode,
					PurchasePrice = (uint)(productResult.product.metadata.localizedPrice * 100)
				}, validated => ItemPurchased(item, onResult), error => PurchaseFailed(error, onError));
			});
		}, reason =>
		{
			if (onError != null)
			{
				onError(new GameEnginePlayerAccountErrorPurchase("The purchase was not completed (" + reason + ")"));
			}
		});
	}

	/// <summary>
	/// Gives the player an item for free, e.g. the reward for a watched video.
	/// </summary>
	public void GrantItem(GameEngineItemDefinition item)
	{
		if (item == null || !loggedIn)
		{
			return;
		}
		EnsureCatalogItem(item, () =>
		{
			ExecuteCloudScript("GrantItem", new Dictionary<string, object> { { "ItemId", GetCatalogItemID(item) } }, (result, resultArguments) =>
			{
				GameEngineSingleton<GameEngineAnalytics>.Instance.AddVirtualCurrency(item);
				RefreshInventory(null);
			}, null);
		});
	}

	public void WritePurchaseEvent(bool success, string productId, string info)
	{
		if (!loggedIn)
		{
			return;
		}
		PlayFabClientAPI.WritePlayerEvent(new WritePlayerEventRequest
		{
			EventName = success ? "purchase_succeeded" : "purchase_failed",
			Body = new Dictionary<string, object> { { "ProductId", productId }, { "Info", info } }
		}, null, HandleCallError);
	}

	#endregion

	#region Notifications

	/// <summary>
	/// Reads the account's data again and with it the notifications; onDone runs when they are in.
	/// </summary>
	public void CheckForNotifications(Action onDone)
	{
		RefreshAccount(onDone);
	}

	/// <summary>
	/// The notifications for everyone (title data) and for this player (read-only data), each with
	/// its read and completed state from the user data.
	/// </summary>
	void ReadNotifications()
	{
		List<GameEnginePlayerAccountNotification> read = new List<GameEnginePlayerAccountNotification>();
		AddNotifications(read, titleData.GetValue(kKeyNotifications));
		AddNotifications(read, GetLocalReadOnlyUserData(kKeyNotifications, userProfile));

		Dictionary<string, GameEnginePlayerAccountNotification> states = SavedNotificationStates<Dictionary<string, GameEnginePlayerAccountNotification>>();
		foreach (GameEnginePlayerAccountNotification notification in read)
		{
			GameEnginePlayerAccountNotification state;
			if (states != null && notification.Id != null && states.TryGetValue(notification.Id, out state))
			{
				notification.read = state.read;
				notification.completed = state.completed;
				notification.actionDone = state.actionDone;
			}
			if (!string.IsNullOrEmpty(notification.ImageURL))
			{
				notification.texture = new Texture2D(256, 128);
				notification.texture.name = notification.ImageURL;
			}
		}
		notifications = read;
	}

	/// <summary>
	/// The read and completed states saved in the user data, by notification id; null when none are.
	/// </summary>
	T SavedNotificationStates<T>() where T : class
	{
		UserDataRecord record;
		if (userData.TryGetValue(kKeyNotificationStates, out record) && record != null)
		{
			return JsonWrapper.DeserializeObject<T>(record.Value);
		}
		return null;
	}

	static void AddNotifications(List<GameEnginePlayerAccountNotification> list, string json)
	{
		if (string.IsNullOrEmpty(json))
		{
			return;
		}
		try
		{
			List<GameEnginePlayerAccountNotification> parsed = JsonWrapper.DeserializeObject<List<GameEnginePlayerAccountNotification>>(json);
			if (parsed != null)
			{
				for (int i = 0; i < parsed.Count; i++)
				{
					if (string.IsNullOrEmpty(parsed[i].Id))
					{
						parsed[i].Id = "N" + list.Count;
					}
					list.Add(parsed[i]);
				}
			}
		}
		catch (Exception e)
		{
			Debug.LogWarning("Notifications could not be read: " + e.Message);
		}
	}

	public List<GameEnginePlayerAccountNotification> GetMessageCenterNotifications()
	{
		List<GameEnginePlayerAccountNotification> list = new List<GameEnginePlayerAccountNotification>();
		foreach (GameEnginePlayerAccountNotification notification in notifications)
		{
			if (notification.CanShowInMessageCenter())
			{
				list.Add(notification);
			}
		}
		return list;
	}

	/// <summary>
	/// Keeps the read and completed state of every notification in the user data, with the saved
	/// states of those not listed now.
	/// </summary>
	public void SaveNotificationState(GameEnginePlayerAccountNotification changed)
	{
		Dictionary<string, Dictionary<string, bool>> states = SavedNotificationStates<Dictionary<string, Dictionary<string, bool>>>() ?? new Dictionary<string, Dictionary<string, bool>>();
		foreach (GameEnginePlayerAccountNotification notification in notifications)
		{
			if (notification.read || notification.completed)
			{
				states[notification.Id] = new Dictionary<string, bool> { { "read", notification.read }, { "completed", notification.completed }, { "actionDone", notification.actionDone } };
			}
		}
		string value = JsonWrapper.SerializeObject(states);
		userData[kKeyNotificationStates] = new UserDataRecord { Value = value, LastUpdated = DateTime.UtcNow };
		if (loggedIn)
		{
			PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = new Dictionary<string, string> { { kKeyNotificationStates, value } } }, null, HandleCallError);
		}
	}

	/// <summary>
	/// Pays out a notification's reward: its currency and its reward item.
	/// </summary>
	public void CollectNotificationReward(GameEnginePlayerAccountNotification notification)
	{
		if (!loggedIn)
		{
			return;
		}
		if (!string.IsNullOrEmpty(notification.RewardCurrency) && notification.RewardCurrencyValue > 0)
		{
			PlayFabClientAPI.AddUserVirtualCurrency(new AddUserVirtualCurrencyRequest { VirtualCurrency = notification.RewardCurrency, Amount = notification.RewardCurrencyValue }, result =>
			{
				Dictionary<string, int> balances = new Dictionary<string, int>(userProfile.virtualCurrencies);
				balances[result.VirtualCurrency] = result.Balance;
				SetVirtualCurrencies(balances);
			}, HandleCallError);
		}
		if (notification.RewardItem != null)
		{
			GrantItem(notification.RewardItem);
		}
	}

	/// <summary>
	/// Pops up the next waiting notification over the menu on top, when that menu allows it.
	/// </summary>
	void ShowPendingNotification()
	{
		GameEngineMenuManager menuManager = GameEngineMenuManager.menuManager;
		if (menuManager == null || menuManager.menuNotificationPopup == null)
		{
			return;
		}
		GameEngineMenu current = menuManager.CurrentMenu;
		if (current == null || !current.notificationsEnabled || current == menuManager.menuNotificationPopup || menuManager.menuNotificationPopup.IsOpen)
		{
			return;
		}
		foreach (GameEnginePlayerAccountNotification notification in notifications)
		{
			if (notification.IsPending() && current.NotificationCanShow(notification.Type))
			{
				menuManager.PushMenu(menuManager.menuNotificationPopup);
				menuManager.menuNotificationPopup.ShowNotification(notification);
				return;
			}
		}
	}

	#endregion

	#region Offers

	class ActiveOfferEntry
	{
		public string OfferID;
		public DateTime? StartTime;
		public DateTime? EndTime;
	}

	/// <summary>
	/// The first known offer that the title data runs now and the player can still take.
	/// </summary>
	void UpdateActiveOffer()
	{
		GameEngineOfferItem offer = null;
		List<ActiveOfferEntry> entries = null;
		string json = titleData.GetValue(kKeyActiveOffers);
		if (!string.IsNullOrEmpty(json))
		{
			try
			{
				entries = JsonWrapper.DeserializeObject<List<ActiveOfferEntry>>(json);
			}
			catch (Exception e)
			{
				Debug.LogWarning("Active offers could not be read: " + e.Message);
			}
		}
		if (entries != null)
		{
			DateTime now = DateTime.UtcNow;
			foreach (ActiveOfferEntry entry in entries)
			{
				if ((entry.StartTime.HasValue && now < entry.StartTime.Value) || (entry.EndTime.HasValue && now >= entry.EndTime.Value))
				{
					continue;
				}
				int i = offerItems.FindIndex(o => o != null && o.offerID == entry.OfferID);
				if (i < 0)
				{
					continue;
				}
				offerItems[i].expireTime = entry.EndTime;
				if (offerItems[i].IsEgliable())
				{
					offer = offerItems[i];
					break;
				}
			}
		}
		if (offer != activeOffer)
		{
			activeOffer = offer;
			RaiseOfferChanged(offer);
		}
	}

	#endregion
}

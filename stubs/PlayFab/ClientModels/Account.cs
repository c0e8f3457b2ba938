// Stand-in for the PlayFab SDK: account, profile and login models of the client API.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
	public class UserTitleInfo
	{
		public string DisplayName;
		public string AvatarUrl;
	}

	public class UserGoogleInfo
	{
		public string GoogleId;
	}

	public class UserFacebookInfo
	{
		public string FacebookId;
	}

	public class UserAccountInfo
	{
		public string PlayFabId;
		public string Username;
		public UserTitleInfo TitleInfo;
		public UserGoogleInfo GoogleInfo;
		public UserFacebookInfo FacebookInfo;
	}

	public class LocationModel
	{
		public string CountryCode;
	}

	public class PlayerProfileModel
	{
		public string PlayFabId;
		public string DisplayName;
		public string AvatarUrl;
		public List<LocationModel> Locations;
	}

	/// <summary>
	/// The SDK's parameters also take key lists such as UserDataKeys and TitleDataKeys to narrow
	/// what comes back; this stub has only the on/off flags.
	/// </summary>
	public class GetPlayerCombinedInfoRequestParams
	{
		public bool GetUserAccountInfo;
		public bool GetUserInventory;
		public bool GetUserVirtualCurrency;
		public bool GetUserData;
		public bool GetUserReadOnlyData;
		public bool GetPlayerStatistics;
		public bool GetTitleData;
		public bool GetPlayerProfile;
	}

	public class GetPlayerCombinedInfoResultPayload
	{
		public UserAccountInfo AccountInfo;
		public List<ItemInstance> UserInventory;
		public Dictionary<string, int> UserVirtualCurrency;
		public Dictionary<string, UserDataRecord> UserData;
		public Dictionary<string, UserDataRecord> UserReadOnlyData;
		public List<StatisticValue> PlayerStatistics;
		public Dictionary<string, string> TitleData;
		public PlayerProfileModel PlayerProfile;
	}

	public class GetPlayerCombinedInfoRequest
	{
		public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
	}

	public class GetPlayerCombinedInfoResult
	{
		public GetPlayerCombinedInfoResultPayload InfoResultPayload;
	}

	public class LoginResult
	{
		public string PlayFabId;
		public string SessionTicket;
		public GetPlayerCombinedInfoResultPayload InfoResultPayload;
	}

	public class LoginWithCustomIDRequest
	{
		public string CustomId;
		public bool? CreateAccount;
		public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
	}

	public class LoginWithPlayFabRequest
	{
		public string Username;
		public string Password;
		public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
	}

	public class LoginWithEmailAddressRequest
	{
		public string Email;
		public string Password;
		public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
	}

	public class LoginWithGoogleAccountRequest
	{
		public string ServerAuthCode;
		public bool? CreateAccount;
		public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
	}

	public class LoginWithFacebookRequest
	{
		public string AccessToken;
		public bool? CreateAccount;
		public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
	}

	/// <summary>
	/// The SDK's request also has ForceLink, which moves a Google account already linked elsewhere;
	/// this stub has no such field.
	/// </summary>
	public class LinkGoogleAccountRequest
	{
		public string ServerAuthCode;
	}

	public class LinkGoogleAccountResult
	{
	}

	public class LinkFacebookAccountRequest
	{
		public string AccessToken;
	}

	public class LinkFacebookAccountResult
	{
	}

	public class AddUsernamePasswordRequest
	{
		public string Username;
		public string Password;
		public string Email;
	}

	public class AddUsernamePasswordResult
	{
		public string Username;
	}

	public class SendAccountRecoveryEmailRequest
	{
		public string Email;
	}

	public class SendAccountRecoveryEmailResult
	{
	}

	public class UpdateUserTitleDisplayNameRequest
	{
		public string DisplayName;
	}

	public class UpdateUserTitleDisplayNameResult
	{
	}
}

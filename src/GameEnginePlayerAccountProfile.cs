using System.Collections.Generic;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// A player's profile as the backend knows it: name, id, account, country and picture, with the
/// statistics, currencies and read-only data the account read into it.
/// </summary>
public class GameEnginePlayerAccountProfile
{
	public bool isLocalUser;

	public string userDisplayName;
	public string userPlayerAccountID;
	public UserAccountInfo userAccountInfo;
	public string userCountryCode;
	public Sprite userProfilePicture;

	public Dictionary<string, int> statistics = new Dictionary<string, int>();
	public Dictionary<string, int> virtualCurrencies = new Dictionary<string, int>();
	public Dictionary<string, UserDataRecord> userReadOnlyData = new Dictionary<string, UserDataRecord>();

	public GameEnginePlayerAccountProfile(bool _isLocalUser = false)
	{
		isLocalUser = _isLocalUser;
	}

	public virtual void UpdateLocalUserReadOnly(Dictionary<string, UserDataRecord> _userReadOnlyData)
	{
		userReadOnlyData = _userReadOnlyData != null ? _userReadOnlyData : new Dictionary<string, UserDataRecord>();
	}
}

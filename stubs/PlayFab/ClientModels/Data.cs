// Stand-in for the PlayFab SDK: user data, title data, statistics and event models of the client API.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
	public enum UserDataPermission
	{
		Private
	}

	public class UserDataRecord
	{
		public string Value;
		public DateTime LastUpdated;
		public UserDataPermission? Permission;
	}

	public class UpdateUserDataRequest
	{
		public Dictionary<string, string> Data;
	}

	public class UpdateUserDataResult
	{
		public uint DataVersion;
	}

	public class StatisticValue
	{
		public string StatisticName;
		public int Value;
		public uint Version;
	}

	public class WritePlayerEventRequest
	{
		public string EventName;
		public Dictionary<string, object> Body;
		public DateTime? Timestamp;
	}

	public class WriteEventResponse
	{
		public string EventId;
	}
}

// Stand-in for the PlayFab title backend: the state it keeps in its JSON file (title settings, players, mails).
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;

namespace PlayFab.Internal
{
	public class TitleState
	{
		public int NextPlayerNumber = 1;
		public long StatisticUpdateCounter;
		public Dictionary<string, int> StartingVirtualCurrencies = new Dictionary<string, int>();
		public Dictionary<string, string> TitleData = new Dictionary<string, string>();
		public Dictionary<string, CatalogItem> Catalog = new Dictionary<string, CatalogItem>();
		public Dictionary<string, PlayerRecord> Players = new Dictionary<string, PlayerRecord>();
		public List<MailRecord> Mails = new List<MailRecord>();
		public List<string> UsedReceipts = new List<string>();
	}

	public class StatisticRecord
	{
		public int Value;
		public uint Version;
		public long UpdateOrder;
	}

	public class DataRecord
	{
		public string Value;
		public DateTime LastUpdated;
	}

	public class EventRecord
	{
		public string EventName;
		public DateTime Timestamp;
		public Dictionary<string, object> Body;
	}

	public class MailRecord
	{
		public string To;
		public string Subject;
		public string PlayFabId;
		public DateTime Sent;
	}

	public class PlayerRecord
	{
		public string PlayFabId;
		public int Number;
		public DateTime Created;
		public DateTime? LastLogin;
		public string DisplayName;
		public string AvatarUrl;
		public string CountryCode;
		public bool Banned;

		public List<string> CustomIds = new List<string>();
		public string Username;
		public string PasswordHash;
		public string Email;
		public string GoogleId;
		public string FacebookId;

		public List<string> SessionTickets = new List<string>();

		public Dictionary<string, StatisticRecord> Statistics = new Dictionary<string, StatisticRecord>();
		public Dictionary<string, int> VirtualCurrencies = new Dictionary<string, int>();
		public List<ItemInstance> Inventory = new List<ItemInstance>();
		public Dictionary<string, DataRecord> UserData = new Dictionary<string, DataRecord>();
		public Dictionary<string, DataRecord> ReadOnlyData = new Dictionary<string, DataRecord>();
		public uint DataVersion;
		public List<EventRecord> Events = new List<EventRecord>();
		public int SpinsServed;
	}
}

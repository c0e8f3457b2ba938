// Stand-in for the PlayFab title backend: the title's accounts, statistics, economy and data, kept in
// GAME_DATA_DIR/playfab-title.json, loaded before each call and saved after each change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using PlayFab.ClientModels;

namespace PlayFab.Internal
{
	public static class TitleBackend
	{
		public const string FileName = "playfab-title.json";
		public const int MaxLeaderboardResults = 100;

		static readonly JsonSerializerSettings fileSettings = new JsonSerializerSettings
		{
			NullValueHandling = NullValueHandling.Ignore,
			MissingMemberHandling = MissingMemberHandling.Ignore,
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			Formatting = Formatting.Indented
		};

		public static string DataDirectory
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				return string.IsNullOrEmpty(dir) ? Path.Combine(".", "game-data") : dir;
			}
		}

		public static string DataFile
		{
			get { return Path.Combine(DataDirectory, FileName); }
		}

		#region State file

		static TitleState Load()
		{
			string file = DataFile;
			TitleState state = null;
			if (File.Exists(file))
			{
				state = JsonConvert.DeserializeObject<TitleState>(File.ReadAllText(file), fileSettings);
			}
			if (state == null)
			{
				state = CreateTitle();
			}
			return state;
		}

		static void Save(TitleState state)
		{
			Directory.CreateDirectory(DataDirectory);
			string file = DataFile;
			string temp = file + ".tmp";
			File.WriteAllText(temp, JsonConvert.SerializeObject(state, fileSettings));
			File.Move(temp, file, true);
		}

		/// <summary>
		/// Runs a call that only reads the title.
		/// </summary>
		public static T Read<T>(Func<TitleState, T> call)
		{
			return call(Load());
		}

		/// <summary>
		/// Runs a call that changes the title; the state is saved only when the call succeeds.
		/// </summary>
		public static T Change<T>(Func<TitleState, T> call)
		{
			TitleState state = Load();
			T result = call(state);
			Save(state);
			return result;
		}

		/// <summary>
		/// A new title: starting balances, the title data the game reads and an empty catalog.
		/// </summary>
		static TitleState CreateTitle()
		{
			TitleState state = new TitleState();
			state.StartingVirtualCurrencies["CN"] = 500;
			state.StartingVirtualCurrencies["CA"] = 0;
			state.StartingVirtualCurrencies["SF"] = 1;
			state.StartingVirtualCurrencies["SP"] = 0;

			state.TitleData["RequiredGameVersion"] = "1.0";
			state.TitleData["Levels"] = "{\"Configurations\":[]}";
			state.TitleData["Offers"] = "{\"OfferButtonSwitchDelay\":5}";
			state.TitleData["GameConfiguration"] = "{\"ForceFacebookSDKAndroidTVEnable\":false,\"ForceFacebookSDKAndroidTVDisable\":false,\"ForceFacebookSDKEnable\":false,\"ForceFacebookSDKDisable\":false}";
			state.TitleData["PrivacyPolicy"] = "{\"Text\":\"We store your progress, statistics and purchases with your player account.\",\"Version\":\"1\",\"ShowHint\":false,\"MustAccept\":false,\"Show\":false}";
			state.TitleData["Interstitials"] = "{\"MinGamesBeforeInterstitial\":4,\"InterstitialModulo\":3}";
			state.TitleData["MatchMaker"] = "{\"Rules\":[{\"Type\":\"Find\",\"Range\":[-1,1],\"Time\":-1},{\"Type\":\"Host\",\"Range\":[0,0],\"Time\":10},{\"Type\":\"Find\",\"Range\":[-3,3],\"Time\":-1}]}";
			state.TitleData["SpinWheel"] = "{\"Free\":[{\"Type\":\"CN\",\"Value\":25},{\"Type\":\"CN\",\"Value\":50},{\"Type\":\"CN\",\"Value\":10},{\"Type\":\"CN\",\"Value\":100},{\"Type\":\"CN\",\"Value\":25},{\"Type\":\"CA\",\"Value\":1},{\"Type\":\"CN\",\"Value\":10},{\"Type\":\"CN\",\"Value\":75}],"
				+ "\"Premium\":[{\"Type\":\"CN\",\"Value\":250},{\"Type\":\"CA\",\"Value\":5},{\"Type\":\"CN\",\"Value\":500},{\"Type\":\"CA\",\"Value\":2},{\"Type\":\"CN\",\"Value\":1000},{\"Type\":\"CA\",\"Value\":10},{\"Type\":\"CN\",\"Value\":300},{\"Type\":\"CA\",\"Value\":3}]}";
			state.TitleData["AppConfig"] = "{\"Pricing\":{\"RemoveAdsInAppDisabled\":false}}";
			state.TitleData["Notifications"] = "[]";
			return state;
		}

		#endregion

		#region Players

		public static PlayerRecord CreatePlayer(TitleState state)
		{
			int number = state.NextPlayerNumber++;
			string hash = Hash("player:" + number);
			PlayerRecord player = new PlayerRecord();
			player.Number = number;
			player.PlayFabId = hash.Substring(0, 16);
			player.Created = DateTime.UtcNow;
			// Guests are "Guest" and five digits taken from the id, so the same player keeps the
			// same name in every run.
			player.DisplayName = "Guest" + (10000 + (int)(Convert.ToUInt32(hash.Substring(16, 8), 16) % 90000));
			player.CountryCode = LocalCountryCode();
			foreach (KeyValuePair<string, int> currency in state.StartingVirtualCurrencies)
			{
				player.VirtualCurrencies[currency.Key] = currency.Value;
			}
			state.Players[player.PlayFabId] = player;
			return player;
		}

		/// <summary>
		/// The country the backend would find from the caller's address: the machine's region, when
		/// it has one.
		/// </summary>
		static string LocalCountryCode()
		{
			try
			{
				string code = RegionInfo.CurrentRegion.TwoLetterISORegionName;
				if (code != null && code.Length == 2 && code != "IV")
				{
					return code.ToUpperInvariant();
				}
			}
			catch (Exception)
			{
			}
			return null;
		}

		public static string Hash(string text)
		{
			using (SHA256 sha = SHA256.Create())
			{
				byte[] bytes = sha.ComputeHash(Encoding.UTF8.GetBytes(text));
				StringBuilder builder = new StringBuilder();
				foreach (byte b in bytes)
				{
					builder.Append(b.ToString("X2"));
				}
				return builder.ToString();
			}
		}

		public static string HashPassword(PlayerRecord player, string password)
		{
			return Hash(player.PlayFabId + ":" + password);
		}

		public static PlayerRecord FindPlayer(TitleState state, Func<PlayerRecord, bool> match)
		{
			foreach (PlayerRecord player in state.Players.Values)
			{
				if (match(player))
				{
					return player;
				}
			}
			return null;
		}

		public static PlayerRecord FindByUsername(TitleState state, string username)
		{
			return FindPlayer(state, p => p.Username != null && string.Equals(p.Username, username, StringComparison.OrdinalIgnoreCase));
		}

		public static PlayerRecord FindByEmail(TitleState state, string email)
		{
			return FindPlayer(state, p => p.Email != null && string.Equals(p.Email, email, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// The player a session ticket belongs to; a ticket the title does not know is refused.
		/// </summary>
		public static PlayerRecord PlayerForSession(TitleState state, string sessionTicket)
		{
			if (string.IsNullOrEmpty(sessionTicket))
			{
				throw new TitleBackendException(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
			}
			PlayerRecord player = FindPlayer(state, p => p.SessionTickets.Contains(sessionTicket));
			if (player == null)
			{
				throw new TitleBackendException(PlayFabErrorCode.InvalidSessionTicket, "The session ticket is not valid for this title, log in again");
			}
			CheckNotBanned(player);
			return player;
		}

		static void CheckNotBanned(PlayerRecord player)
		{
			if (player.Banned)
			{
				throw new TitleBackendException(PlayFabErrorCode.AccountBanned, "The account making this request is currently banned");
			}
		}

		/// <summary>
		/// Opens a session for the player and answers with the login result and what was asked for.
		/// </summary>
		public static LoginResult OpenSession(TitleState state, PlayerRecord player, GetPlayerCombinedInfoRequestParams info)
		{
			CheckNotBanned(player);
			player.LastLogin = DateTime.UtcNow;
			string ticket = player.PlayFabId + "-" + Guid.NewGuid().ToString("N");
			player.SessionTickets.Add(ticket);
			// Only the latest few sessions stay valid.
			while (player.SessionTickets.Count > 4)
			{
				player.SessionTickets.RemoveAt(0);
			}

			LoginResult result = new LoginResult();
			result.PlayFabId = player.PlayFabId;
			result.SessionTicket = ticket;
			result.InfoResultPayload = CombinedInfo(state, player, info);
			return result;
		}

		#endregion

		#region Models

		public static UserAccountInfo AccountInfo(PlayerRecord player)
		{
			UserAccountInfo info = new UserAccountInfo();
			info.PlayFabId = player.PlayFabId;
			info.Username = player.Username;
			info.TitleInfo = new UserTitleInfo
			{
				DisplayName = player.DisplayName,
				AvatarUrl = player.AvatarUrl
			};
			if (player.GoogleId != null)
			{
				info.GoogleInfo = new UserGoogleInfo { GoogleId = player.GoogleId };
			}
			if (player.FacebookId != null)
			{
				info.FacebookInfo = new UserFacebookInfo { FacebookId = player.FacebookId };
			}
			return info;
		}

		public static Dictionary<string, UserDataRecord> DataRecords(Dictionary<string, DataRecord> data)
		{
			Dictionary<string, UserDataRecord> records = new Dictionary<string, UserDataRecord>();
			foreach (KeyValuePair<string, DataRecord> entry in data)
			{
				// Every record is reported as Private because no permission is stored. PlayFab
				// reports the permission each record was written with, which can be Public.
				records[entry.Key] = new UserDataRecord { Value = entry.Value.Value, LastUpdated = entry.Value.LastUpdated, Permission = UserDataPermission.Private };
			}
			return records;
		}

		public static List<StatisticValue> Statistics(PlayerRecord player)
		{
			List<StatisticValue> statistics = new List<StatisticValue>();
			foreach (KeyValuePair<string, StatisticRecord> entry in player.Statistics)
			{
				statistics.Add(new StatisticValue { StatisticName = entry.Key, Value = entry.Value.Value, Version = entry.Value.Version });
			}
			return statistics;
		}

		public static GetPlayerCombinedInfoResultPayload CombinedInfo(TitleState state, PlayerRecord player, GetPlayerCombinedInfoRequestParams info)
		{
			if (info == null)
			{
				return null;
			}
			GetPlayerCombinedInfoResultPayload payload = new GetPlayerCombinedInfoResultPayload();
			if (info.GetUserAccountInfo)
			{
				payload.AccountInfo = AccountInfo(player);
			}
			if (info.GetUserInventory)
			{
				payload.UserInventory = new List<ItemInstance>(player.Inventory);
			}
			if (info.GetUserVirtualCurrency)
			{
				payload.UserVirtualCurrency = new Dictionary<string, int>(player.VirtualCurrencies);
			}
			if (info.GetUserData)
			{
				payload.UserData = DataRecords(player.UserData);
			}
			if (info.GetUserReadOnlyData)
			{
				payload.UserReadOnlyData = DataRecords(player.ReadOnlyData);
			}
			if (info.GetPlayerStatistics)
			{
				payload.PlayerStatistics = Statistics(player);
			}
			if (info.GetTitleData)
			{
				payload.TitleData = new Dictionary<string, string>(state.TitleData);
			}
			if (info.GetPlayerProfile)
			{
				payload.PlayerProfile = new PlayerProfileModel
				{
					PlayFabId = player.PlayFabId,
					DisplayName = player.DisplayName,
					AvatarUrl = player.AvatarUrl,
					Locations = player.CountryCode == null ? new List<LocationModel>() : new List<LocationModel> { new LocationModel { CountryCode = player.CountryCode } }
				};
			}
			return payload;
		}

		#endregion

		#region Statistics and leaderboards

		/// <summary>
		/// Sets a statistic when it is new or the value is higher than the stored one.
		/// </summary>
		public static bool SetStatisticIfHigher(TitleState state, PlayerRecord player, string name, int value)
		{
			StatisticRecord record;
			if (player.Statistics.TryGetValue(name, out record) && record.Value >= value)
			{
				return false;
			}
			SetStatistic(state, player, name, value);
			return true;
		}

		public static void SetStatistic(TitleState state, PlayerRecord player, string name, int value)
		{
			StatisticRecord record;
			if (!player.Statistics.TryGetValue(name, out record))
			{
				record = new StatisticRecord();
				player.Statistics[name] = record;
			}
			record.Value = value;
			record.UpdateOrder = ++state.StatisticUpdateCounter;
		}

		public static int AddToStatistic(TitleState state, PlayerRecord player, string name, int amount)
		{
			StatisticRecord record;
			int value = player.Statistics.TryGetValue(name, out record) ? record.Value : 0;
			SetStatistic(state, player, name, value + amount);
			return value + amount;
		}

		/// <summary>
		/// Every player with the statistic, best (highest) first; equal values keep the order in
		/// which they were reached. Positions are zero-based.
		/// </summary>
		public static List<PlayerLeaderboardEntry> Leaderboard(TitleState state, string statisticName)
		{
			List<PlayerRecord> players = state.Players.Values
				.Where(p => !p.Banned && p.Statistics.ContainsKey(statisticName))
				.OrderByDescending(p => p.Statistics[statisticName].Value)
				.ThenBy(p => p.Statistics[statisticName].UpdateOrder)
				.ToList();
			List<PlayerLeaderboardEntry> entries = new List<PlayerLeaderboardEntry>();
			for (int i = 0; i < players.Count; i++)
			{
				entries.Add(new PlayerLeaderboardEntry
				{
					PlayFabId = players[i].PlayFabId,
					DisplayName = players[i].DisplayName,
					StatValue = players[i].Statistics[statisticName].Value,
					Position = i
				});
			}
			return entries;
		}

		/// <summary>
		/// A window of the leaderboard with the player in the middle where there is room. A player
		/// without the statistic is listed after the others with a value of 0.
		/// </summary>
		public static List<PlayerLeaderboardEntry> LeaderboardAroundPlayer(TitleState state, PlayerRecord player, string statisticName, int maxResults)
		{
			List<PlayerLeaderboardEntry> all = Leaderboard(state, statisticName);
			int index = all.FindIndex(e => e.PlayFabId == player.PlayFabId);
			if (index < 0)
			{
				all.Add(new PlayerLeaderboardEntry { PlayFabId = player.PlayFabId, DisplayName = player.DisplayName, StatValue = 0, Position = all.Count });
				index = all.Count - 1;
			}
			maxResults = Math.Max(1, Math.Min(maxResults, MaxLeaderboardResults));
			int start = Math.Max(0, Math.Min(index - maxResults / 2, all.Count - maxResults));
			return all.Skip(start).Take(maxResults).ToList();
		}

		public static List<PlayerLeaderboardEntry> LeaderboardPage(TitleState state, string statisticName, int startPosition, int maxResults)
		{
			maxResults = Math.Max(1, Math.Min(maxResults, MaxLeaderboardResults));
			return Leaderboard(state, statisticName).Skip(Math.Max(0, startPosition)).Take(maxResults).ToList();
		}

		#endregion

		#region Economy

		public static int Balance(PlayerRecord player, string currency)
		{
			int balance;
			return player.VirtualCurrencies.TryGetValue(currency, out balance) ? balance : 0;
		}

		public static int AddCurrency(PlayerRecord player, string currency, int amount)
		{
			int balance = Balance(player, currency) + amount;
			player.VirtualCurrencies[currency] = balance;
			return balance;
		}

		/// <summary>
		/// Puts a catalog item into the inventory and pays out its bundle.
		/// </summary>
		public static List<ItemInstance> GrantCatalogItem(PlayerRecord player, CatalogItem item, string unitCurrency, uint unitPrice)
		{
			List<ItemInstance> granted = new List<ItemInstance>();
			ItemInstance instance = new ItemInstance
			{
				ItemId = item.ItemId,
				ItemInstanceId = Hash(player.PlayFabId + ":" + item.ItemId + ":" + player.Inventory.Count + ":" + Guid.NewGuid()).Substring(0, 16),
				ItemClass = item.ItemClass,
				DisplayName = item.DisplayName,
				CatalogVersion = item.CatalogVersion,
				PurchaseDate = DateTime.UtcNow,
				UnitCurrency = unitCurrency,
				UnitPrice = unitPrice
			};
			player.Inventory.Add(instance);
			granted.Add(instance);
			// Only BundledVirtualCurrencies are paid out. PlayFab also grants a bundle's
			// BundledItems and its result-table drops, which this stub leaves out.
			if (item.Bundle != null && item.Bundle.BundledVirtualCurrencies != null)
			{
				foreach (KeyValuePair<string, uint> currency in item.Bundle.BundledVirtualCurrencies)
				{
					AddCurrency(player, currency.Key, (int)currency.Value);
				}
			}
			return granted;
		}

		public static CatalogItem CatalogItem(TitleState state, string itemId)
		{
			CatalogItem item;
			if (itemId == null || !state.Catalog.TryGetValue(itemId, out item))
			{
				throw new TitleBackendException(PlayFabErrorCode.ItemNotFound, "Item " + itemId + " is not in the catalog");
			}
			return item;
		}

		#endregion

		#region Checks

		public static void CheckUsername(string username)
		{
			if (string.IsNullOrEmpty(username) || username.Length < 3 || username.Length > 20 || !Regex.IsMatch(username, "^[A-Za-z0-9_.-]+$"))
			{
				throw new TitleBackendException(PlayFabErrorCode.InvalidUsername, "User name must be 3 to 20 letters, digits, '.', '_' or '-'");
			}
		}

		public static void CheckPassword(string password)
		{
			if (string.IsNullOrEmpty(password) || password.Length < 6 || password.Length > 100)
			{
				throw new TitleBackendException(PlayFabErrorCode.InvalidPassword, "Password must be 6 to 100 characters");
			}
		}

		public static void CheckEmail(string email)
		{
			if (string.IsNullOrEmpty(email) || !Regex.IsMatch(email, "^[^@\\s]+@[^@\\s]+\\.[^@\\s]+$"))
			{
				throw new TitleBackendException(PlayFabErrorCode.InvalidEmailAddress, "Email address is not valid");
			}
		}

		#endregion

		#region Title management

		// What the title's game manager (or a server) can do outside the client API.

		public static void SetTitleData(string key, string value)
		{
			Change(state =>
			{
				if (value == null)
				{
					state.TitleData.Remove(key);
				}
				else
				{
					state.TitleData[key] = value;
				}
				return true;
			});
		}

		public static void UpdateUserReadOnlyData(string playFabId, string key, string value)
		{
			Change(state =>
			{
				PlayerRecord player = ExistingPlayer(state, playFabId);
				if (value == null)
				{
					player.ReadOnlyData.Remove(key);
				}
				else
				{
					player.ReadOnlyData[key] = new DataRecord { Value = value, LastUpdated = DateTime.UtcNow };
				}
				player.DataVersion++;
				return true;
			});
		}

		public static int AddUserVirtualCurrency(string playFabId, string currency, int amount)
		{
			return Change(state => AddCurrency(ExistingPlayer(state, playFabId), currency, amount));
		}

		public static void SetPlayerBanned(string playFabId, bool banned)
		{
			Change(state =>
			{
				ExistingPlayer(state, playFabId).Banned = banned;
				return true;
			});
		}

		public static void SetCatalogItems(IEnumerable<CatalogItem> items)
		{
			Change(state =>
			{
				foreach (CatalogItem item in items)
				{
					state.Catalog[item.ItemId] = item;
				}
				return true;
			});
		}

		public static PlayerRecord GetPlayer(string playFabId)
		{
			return Read(state =>
			{
				PlayerRecord player;
				return state.Players.TryGetValue(playFabId, out player) ? player : null;
			});
		}

		public static List<MailRecord> GetMails()
		{
			return Read(state => state.Mails);
		}

		static PlayerRecord ExistingPlayer(TitleState state, string playFabId)
		{
			PlayerRecord player;
			if (playFabId == null || !state.Players.TryGetValue(playFabId, out player))
			{
				throw new TitleBackendException(PlayFabErrorCode.AccountNotFound, "Account not found");
			}
			return player;
		}

		#endregion
	}
}

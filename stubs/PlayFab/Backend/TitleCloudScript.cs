// Stand-in for the PlayFab title backend: the title's cloud-script functions.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;

namespace PlayFab.Internal
{
	public static class TitleCloudScript
	{
		/// <summary>
		/// The statistic that UpdateLevels keeps: the number of levels completed.
		/// </summary>
		public const string LevelsStatistic = "Levels";

		class ScriptError : Exception
		{
			public ScriptError(string message) : base(message)
			{
			}
		}

		public static ExecuteCloudScriptResult Execute(TitleState state, PlayerRecord player, string functionName, object parameter)
		{
			// Only Error or FunctionResult is filled. PlayFab also reports FunctionName, Revision,
			// Logs and execution figures, which stay unset in this stub.
			ExecuteCloudScriptResult result = new ExecuteCloudScriptResult();

			JObject args;
			if (parameter == null)
			{
				args = new JObject();
			}
			else if (parameter is JObject)
			{
				args = (JObject)parameter;
			}
			else if (parameter is string)
			{
				args = JObject.Parse((string)parameter);
			}
			else
			{
				args = JObject.FromObject(parameter);
			}

			Dictionary<string, object> answer;
			try
			{
				switch (functionName)
				{
					case "UpdateLevels":
						answer = UpdateLevels(state, player, args);
						break;
					case "UpdateLeaderboard":
						answer = UpdateLeaderboard(state, player, args);
						break;
					case "PrepareStartEvent":
						answer = PrepareStartEvent(player, args);
						break;
					case "StartMatch":
						answer = StartMatch(player, args);
						break;
					case "FinishedMatch":
						answer = FinishedMatch(player);
						break;
					case "UpdateSpins":
						answer = UpdateSpins(state, player);
						break;
					case "UpdateSpinsVideoWatched":
						answer = UpdateSpinsVideoWatched(state, player);
						break;
					case "RewardedVideoWatched":
						answer = RewardedVideoWatched(state, player);
						break;
					case "GrantItem":
						answer = GrantItem(state, player, args);
						break;
					default:
						result.Error = new ScriptExecutionError { Error = "CloudScriptNotFound", Message = "No function named " + functionName + " was found to execute" };
						return result;
				}
			}
			catch (ScriptError e)
			{
				result.Error = new ScriptExecutionError { Error = "JavascriptException", Message = e.Message };
				return result;
			}

			// The answer travels as JSON, as it would over the wire.
			result.FunctionResult = JToken.Parse(Json.JsonWrapper.SerializeObject(answer));
			return result;
		}

		#region Arguments

		static int? GetInt(JObject args, string name)
		{
			JToken token = args[name];
			if (token == null || token.Type == JTokenType.Null)
			{
				return null;
			}
			try
			{
				return token.Value<int>();
			}
			catch (Exception)
			{
				throw new ScriptError(name + " must be a number");
			}
		}

		static bool GetBool(JObject args, string name)
		{
			JToken token = args[name];
			if (token == null || token.Type == JTokenType.Null)
			{
				return false;
			}
			return token.Value<bool>();
		}

		static string GetString(JObject args, string name)
		{
			JToken token = args[name];
			if (token == null || token.Type == JTokenType.Null)
			{
				return null;
			}
			return token.Value<string>();
		}

		static Dictionary<string, int> Balances(PlayerRecord player)
		{
			return new Dictionary<string, int>(player.VirtualCurrencies);
		}

		#endregion

		#region Leaderboards

		/// <summary>
		/// Stores the levels completed when given, above zero, not above StatisticMax and higher than
		/// before; answers the levels leaderboard around the player.
		/// </summary>
		static Dictionary<string, object> UpdateLevels(TitleState state, PlayerRecord player, JObject args)
		{
			return UpdateStatistic(state, player, LevelsStatistic, GetInt(args, "StatisticValue"), GetInt(args, "StatisticMax"));
		}

		/// <summary>
		/// Stores StatisticValue under StatisticName when given, above zero, not above ReferenceValue
		/// and higher than before; answers that leaderboard around the player.
		/// </summary>
		static Dictionary<string, object> UpdateLeaderboard(TitleState state, PlayerRecord player, JObject args)
		{
			string statisticName = GetString(args, "StatisticName");
			if (string.IsNullOrEmpty(statisticName))
			{
				throw new ScriptError("StatisticName is missing");
			}
			return UpdateStatistic(state, player, statisticName, GetInt(args, "StatisticValue"), GetInt(args, "ReferenceValue"));
		}

		static Dictionary<string, object> UpdateStatistic(TitleState state, PlayerRecord player, string statisticName, int? value, int? max)
		{
			bool updated = false;
			if (value.HasValue && value.Value > 0 && (!max.HasValue || value.Value <= max.Value))
			{
				updated = TitleBackend.SetStatisticIfHigher(state, player, statisticName, value.Value);
			}

			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["StatisticName"] = statisticName;
			answer["Updated"] = updated;
			answer["Leaderboard"] = TitleBackend.LeaderboardAroundPlayer(state, player, statisticName, TitleBackend.MaxLeaderboardResults);
			return answer;
		}

		#endregion

		#region Events and matches

		/// <summary>
		/// Answers InsufficientFunds when the balance is below the fee; otherwise takes the fee,
		/// unless CheckFundsOnly, and remembers the event.
		/// </summary>
		static Dictionary<string, object> PrepareStartEvent(PlayerRecord player, JObject args)
		{
			int fee = Math.Max(0, GetInt(args, "Fee") ?? 0);
			string currency = GetString(args, "Currency") ?? "CN";
			bool checkFundsOnly = GetBool(args, "CheckFundsOnly");
			string eventKey = GetString(args, "Event");

			Dictionary<string, object> answer = InsufficientFunds(player, fee, currency);
			if (answer != null)
			{
				return answer;
			}

			answer = new Dictionary<string, object>();
			if (!checkFundsOnly)
			{
				TitleBackend.AddCurrency(player, currency, -fee);
				player.ReadOnlyData["ActiveEvent"] = new DataRecord
				{
					Value = Json.JsonWrapper.SerializeObject(new Dictionary<string, object> { { "Event", eventKey }, { "Fee", fee }, { "Currency", currency } }),
					LastUpdated = DateTime.UtcNow
				};
				player.DataVersion++;
			}
			answer["Event"] = eventKey;
			answer["Fee"] = fee;
			answer["Currency"] = currency;
			answer["CheckFundsOnly"] = checkFundsOnly;
			answer["VirtualCurrency"] = Balances(player);
			return answer;
		}

		/// <summary>
		/// The InsufficientFunds answer when the balance is below the fee, else null.
		/// </summary>
		static Dictionary<string, object> InsufficientFunds(PlayerRecord player, int fee, string currency)
		{
			int balance = TitleBackend.Balance(player, currency);
			if (balance >= fee)
			{
				return null;
			}
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["InsufficientFunds"] = true;
			answer["Fee"] = fee;
			answer["Currency"] = currency;
			answer["Balance"] = balance;
			return answer;
		}

		static Dictionary<string, object> StartMatch(PlayerRecord player, JObject args)
		{
			int fee = Math.Max(0, GetInt(args, "Fee") ?? 0);
			string currency = GetString(args, "Currency") ?? "CN";

			Dictionary<string, object> answer = InsufficientFunds(player, fee, currency);
			if (answer != null)
			{
				return answer;
			}

			answer = new Dictionary<string, object>();
			TitleBackend.AddCurrency(player, currency, -fee);
			player.ReadOnlyData["ActiveMatch"] = new DataRecord
			{
				Value = Json.JsonWrapper.SerializeObject(new Dictionary<string, object> { { "Fee", fee }, { "Currency", currency } }),
				LastUpdated = DateTime.UtcNow
			};
			player.DataVersion++;
			answer["Fee"] = fee;
			answer["Currency"] = currency;
			answer["VirtualCurrency"] = Balances(player);
			return answer;
		}

		static Dictionary<string, object> FinishedMatch(PlayerRecord player)
		{
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["WasStarted"] = player.ReadOnlyData.Remove("ActiveMatch");
			player.DataVersion++;
			answer["VirtualCurrency"] = Balances(player);
			return answer;
		}

		#endregion

		#region Spin wheel and videos

		class SpinWheel
		{
			public List<PlayerAccountSpinPie> Free;
			public List<PlayerAccountSpinPie> Premium;
		}

		class PlayerAccountSpinPie
		{
			public string Type;
			public int Value;
		}

		/// <summary>
		/// The wheels as the client reads them: a free spin can be spun while SF is above zero, a
		/// premium one while SP is; without a free spin a video can earn one.
		/// </summary>
		static Dictionary<string, object> SpinConfigurations(TitleState state, PlayerRecord player)
		{
			string json;
			SpinWheel wheel = null;
			if (state.TitleData.TryGetValue("SpinWheel", out json))
			{
				wheel = Json.JsonWrapper.DeserializeObject<SpinWheel>(json);
			}
			if (wheel == null)
			{
				wheel = new SpinWheel();
			}
			int free = TitleBackend.Balance(player, "SF");
			int premium = TitleBackend.Balance(player, "SP");

			Dictionary<string, object> spins = new Dictionary<string, object>();
			spins["Free"] = SpinConfiguration(player, wheel.Free, false, free > 0, free <= 0);
			spins["Premium"] = SpinConfiguration(player, wheel.Premium, true, premium > 0, false);
			return spins;
		}

		static Dictionary<string, object> SpinConfiguration(PlayerRecord player, List<PlayerAccountSpinPie> pies, bool premium, bool canSpin, bool videoSpinAvailable)
		{
			if (pies == null)
			{
				pies = new List<PlayerAccountSpinPie>();
			}
			// The segment the next spin stops on is decided here, the same until a spin is used.
			int target = 0;
			if (pies.Count > 0)
			{
				string hash = TitleBackend.Hash(player.PlayFabId + ":" + player.SpinsServed + ":" + (premium ? "Premium" : "Free"));
				target = (int)(Convert.ToUInt32(hash.Substring(0, 8), 16) % (uint)pies.Count);
			}
			Dictionary<string, object> configuration = new Dictionary<string, object>();
			configuration["Target"] = target;
			configuration["Premium"] = premium;
			configuration["CanSpin"] = canSpin;
			configuration["VideoSpinAvailable"] = videoSpinAvailable;
			configuration["Pies"] = pies;
			return configuration;
		}

		static Dictionary<string, object> UpdateSpins(TitleState state, PlayerRecord player)
		{
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["Spins"] = SpinConfigurations(state, player);
			answer["VirtualCurrency"] = Balances(player);
			return answer;
		}

		/// <summary>
		/// A watched video earns a free spin when none is left.
		/// </summary>
		static Dictionary<string, object> UpdateSpinsVideoWatched(TitleState state, PlayerRecord player)
		{
			Dictionary<string, object> answer = new Dictionary<string, object>();
			if (TitleBackend.Balance(player, "SF") <= 0)
			{
				TitleBackend.AddCurrency(player, "SF", 1);
				answer["SpinGranted"] = true;
			}
			answer["Spins"] = SpinConfigurations(state, player);
			answer["VirtualCurrency"] = Balances(player);
			return answer;
		}

		static Dictionary<string, object> RewardedVideoWatched(TitleState state, PlayerRecord player)
		{
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["RewardedVideosWatched"] = TitleBackend.AddToStatistic(state, player, "RewardedVideosWatched", 1);
			return answer;
		}

		/// <summary>
		/// Grants a catalog item for free (rewards such as the free-coins video).
		/// </summary>
		static Dictionary<string, object> GrantItem(TitleState state, PlayerRecord player, JObject args)
		{
			string itemId = GetString(args, "ItemId");
			CatalogItem item;
			if (itemId == null || !state.Catalog.TryGetValue(itemId, out item))
			{
				throw new ScriptError("Item " + itemId + " is not in the catalog");
			}
			List<ItemInstance> granted = TitleBackend.GrantCatalogItem(player, item, null, 0);
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["ItemId"] = itemId;
			answer["Items"] = granted;
			answer["VirtualCurrency"] = Balances(player);
			return answer;
		}

		#endregion
	}
}

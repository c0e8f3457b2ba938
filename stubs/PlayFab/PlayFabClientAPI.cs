// Stand-in for the PlayFab SDK: the client API, answering from the in-process title backend. Answers
// come on a later frame, as from the network; with GAME_OFFLINE=1 every call fails as with no network.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using PlayFab.Internal;

namespace PlayFab
{
	public static class PlayFabClientAPI
	{
		static string sessionTicket;

		public static bool IsClientLoggedIn()
		{
			return !string.IsNullOrEmpty(sessionTicket);
		}

		/// <summary>
		/// Drops the session, as on log out.
		/// </summary>
		public static void ForgetAllCredentials()
		{
			sessionTicket = null;
		}

		static bool IsOffline()
		{
			return Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1";
		}

		/// <summary>
		/// Runs the call against the backend now and hands its answer to the callbacks on the next
		/// frame.
		/// </summary>
		static void Call<TResult>(bool needsSession, Func<TResult> call, Action<TResult> onResult, Action<PlayFabError> onError) where TResult : class
		{
			TResult result = null;
			PlayFabError error = null;
			if (IsOffline())
			{
				error = new PlayFabError(PlayFabErrorCode.ServiceUnavailable, "Cannot reach the server: no network connection");
			}
			else if (needsSession && !IsClientLoggedIn())
			{
				// The SDK throws a PlayFabException for a call made while not logged in; this stub
				// instead reports NotAuthenticated through the error callback on the next frame.
				error = new PlayFabError(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
			}
			else
			{
				try
				{
					// The backend state is read or changed here, at once, before the callback is
					// queued, while the SDK only sends a request whose outcome is decided on the
					// server.
					result = call();
				}
				catch (TitleBackendException e)
				{
					error = e.Error;
				}
			}

			GameEngineSingleton<GameEngineMainThreadInvoke>.Instance.InvokeOnMainThread(() =>
			{
				if (error != null)
				{
					if (onError != null)
					{
						onError(error);
					}
				}
				else if (onResult != null)
				{
					onResult(result);
				}
			});
		}

		static void Login(Func<TitleState, LoginResult> login, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Call(false, () => TitleBackend.Change(login), result =>
			{
				sessionTicket = result.SessionTicket;
				if (resultCallback != null)
				{
					resultCallback(result);
				}
			}, errorCallback);
		}

		static PlayerRecord SessionPlayer(TitleState state)
		{
			return TitleBackend.PlayerForSession(state, sessionTicket);
		}

		#region Login and account

		public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Login(state =>
			{
				if (string.IsNullOrEmpty(request.CustomId))
				{
					throw new TitleBackendException(PlayFabErrorCode.InvalidParams, "CustomId is missing");
				}
				PlayerRecord player = TitleBackend.FindPlayer(state, p => p.CustomIds.Contains(request.CustomId));
				if (player == null)
				{
					if (request.CreateAccount != true)
					{
						throw new TitleBackendException(PlayFabErrorCode.AccountNotFound, "User not found");
					}
					player = TitleBackend.CreatePlayer(state);
					player.CustomIds.Add(request.CustomId);
				}
				return TitleBackend.OpenSession(state, player, request.InfoRequestParameters);
			}, resultCallback, errorCallback);
		}

		public static void LoginWithPlayFab(LoginWithPlayFabRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Login(state =>
			{
				PlayerRecord player = string.IsNullOrEmpty(request.Username) ? null : TitleBackend.FindByUsername(state, request.Username);
				if (player == null)
				{
					throw new TitleBackendException(PlayFabErrorCode.AccountNotFound, "User not found");
				}
				if (request.Password == null || TitleBackend.HashPassword(player, request.Password) != player.PasswordHash)
				{
					throw new TitleBackendException(PlayFabErrorCode.InvalidUsernameOrPassword, "Invalid username or password");
				}
				return TitleBackend.OpenSession(state, player, request.InfoRequestParameters);
			}, resultCallback, errorCallback);
		}

		public static void LoginWithEmailAddress(LoginWithEmailAddressRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Login(state =>
			{
				PlayerRecord player = string.IsNullOrEmpty(request.Email) ? null : TitleBackend.FindByEmail(state, request.Email);
				if (player == null || request.Password == null || TitleBackend.HashPassword(player, request.Password) != player.PasswordHash)
				{
					throw new TitleBackendException(PlayFabErrorCode.InvalidEmailOrPassword, "Invalid email address or password");
				}
				return TitleBackend.OpenSession(state, player, request.InfoRequestParameters);
			}, resultCallback, errorCallback);
		}

		/// <summary>
		/// Logs in with an id from an outside sign-in (Google Play, Facebook), making an
		/// account for it when asked to.
		/// </summary>
		static LoginResult LoginWithLinkedId(TitleState state, string id, PlayFabErrorCode invalidCode, Func<PlayerRecord, string> get, Action<PlayerRecord, string> set, bool? createAccount, GetPlayerCombinedInfoRequestParams info)
		{
			if (string.IsNullOrEmpty(id))
			{
				throw new TitleBackendException(invalidCode, "The sign-in token is not valid");
			}
			PlayerRecord player = TitleBackend.FindPlayer(state, p => get(p) == id);
			if (player == null)
			{
				if (createAccount != true)
				{
					throw new TitleBackendException(PlayFabErrorCode.AccountNotFound, "User not found");
				}
				player = TitleBackend.CreatePlayer(state);
				set(player, id);
			}
			return TitleBackend.OpenSession(state, player, info);
		}

		public static void LoginWithGoogleAccount(LoginWithGoogleAccountRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			// The server auth code itself is stored as the Google id, while the service exchanges
			// the code with Google for the account's id; so here a new code for the same Google
			// account finds or makes a different player.
			Login(state => LoginWithLinkedId(state, request.ServerAuthCode, PlayFabErrorCode.InvalidGoogleToken, p => p.GoogleId, (p, id) => p.GoogleId = id, request.CreateAccount, request.InfoRequestParameters), resultCallback, errorCallback);
		}

		public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			// Likewise the access token itself is stored as the Facebook id, while the service
			// resolves it to the Facebook user, so a refreshed token here no longer matches the
			// player it made.
			Login(state => LoginWithLinkedId(state, request.AccessToken, PlayFabErrorCode.InvalidFacebookToken, p => p.FacebookId, (p, id) => p.FacebookId = id, request.CreateAccount, request.InfoRequestParameters), resultCallback, errorCallback);
		}

		/// <summary>
		/// Links an outside sign-in id to the logged-in account; an id already linked to another
		/// account is refused.
		/// </summary>
		static bool LinkId(TitleState state, string id, PlayFabErrorCode invalidCode, Func<PlayerRecord, string> get, Action<PlayerRecord, string> set)
		{
			PlayerRecord player = SessionPlayer(state);
			if (string.IsNullOrEmpty(id))
			{
				throw new TitleBackendException(invalidCode, "The sign-in token is not valid");
			}
			if (get(player) != null && get(player) != id)
			{
				throw new TitleBackendException(PlayFabErrorCode.AccountAlreadyLinked, "The account is already linked to another sign-in");
			}
			if (TitleBackend.FindPlayer(state, p => p != player && get(p) == id) != null)
			{
				throw new TitleBackendException(PlayFabErrorCode.LinkedAccountAlreadyClaimed, "This sign-in is already linked to another account");
			}
			set(player, id);
			return true;
		}

		public static void LinkGoogleAccount(LinkGoogleAccountRequest request, Action<LinkGoogleAccountResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Call(true, () => TitleBackend.Change(state =>
			{
				LinkId(state, request.ServerAuthCode, PlayFabErrorCode.InvalidGoogleToken, p => p.GoogleId, (p, id) => p.GoogleId = id);
				return new LinkGoogleAccountResult();
			}), resultCallback, errorCallback);
		}

		public static void LinkFacebookAccount(LinkFacebookAccountRequest request, Action<LinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Call(true, () => TitleBackend.Change(state =>
			{
				LinkId(state, request.AccessToken, PlayFabErrorCode.InvalidFacebookToken, p => p.FacebookId, (p, id) => p.FacebookId = id);
				return new LinkFacebookAccountResult();
			}), resultCallback, errorCallback);
		}

		/// <summary>
		/// Adds a user name, password and e-mail to the logged-in account (a guest becomes a
		/// registered player).
		/// </summary>
		public static void AddUsernamePassword(AddUsernamePasswordRequest request, Action<AddUsernamePasswordResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Call(true, () => TitleBackend.Change(state =>
			{
				PlayerRecord player = SessionPlayer(state);
				if (player.Username != null)
				{
					throw new TitleBackendException(PlayFabErrorCode.AccountAlreadyLinked, "The account already has a user name");
				}
				TitleBackend.CheckUsername(request.Username);
				TitleBackend.CheckPassword(request.Password);
				TitleBackend.CheckEmail(request.Email);
				if (TitleBackend.FindByUsername(state, request.Username) != null)
				{
					throw new TitleBackendException(PlayFabErrorCode.UsernameNotAvailable, "User name not available");
				}
				if (TitleBackend.FindByEmail(state, request.Email) != null)
				{
					throw new TitleBackendException(PlayFabErrorCode.EmailAddressNotAvailable, "Email address not available");
				}
				player.Username = request.Username;
				player.Email = request.Email;
				player.PasswordHash = TitleBackend.HashPassword(player, request.Password);
				return new AddUsernamePasswordResult { Username = player.Username };
			}), resultCallback, errorCallback);
		}

		public static void SendAccountRecoveryEmail(SendAccountRecoveryEmailRequest request, Action<SendAccountRecoveryEmailResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Call(false, () => TitleBackend.Change(state =>
			{
				TitleBackend.CheckEmail(request.Email);
				PlayerRecord player = TitleBackend.FindByEmail(state, request.Email);
				if (player == null)
				{
					throw new TitleBackendException(PlayFabErrorCode.AccountNotFound, "No account is registered with this email address");
				}
				// No e-mail is sent: the stub only appends a MailRecord to the title state.
				state.Mails.Add(new MailRecord { To = player.Email, Subject = "Account recovery", PlayFabId = player.PlayFabId, Sent = DateTime.UtcNow });
				return new SendAccountRecoveryEmailResult();
			}), resultCallback, errorCallback);
		}

		public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Call(true, () => TitleBackend.Change(state =>
			{
				PlayerRecord player = SessionPlayer(state);
				string name = request.DisplayName == null ? null : request.DisplayName.Trim();
				if (string.IsNullOrEmpty(name) || name.Length < 3 || name.Length > 25)
				{
					throw new TitleBackendException(PlayFabErrorCode.InvalidDisplayName, "Display name must be 3 to 25 characters");
				}
				if (TitleBackend.FindPlayer(state, p => p != player && string.Equals(p.DisplayName, name, StringComparison.OrdinalIgnoreCase)) != null)
				{
					throw new TitleBackendException(PlayFabErrorCode.NameNotAvailable, "Name not available");
				}
				player.DisplayName = name;
				return new UpdateUserTitleDisplayNameResult();
			}), resultCallback, errorCallback);
		}

		public static void GetPlayerCombinedInfo(GetPlayerCombinedInfoRequest request, Action<GetPlayerCombinedInfoResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Call(true, () => TitleBackend.Read(state =>
			{
				PlayerRecord player = SessionPlayer(state);
				return new GetPlayerCombinedInfoResult
				{
					InfoResultPayload = TitleBackend.CombinedInfo(state, player, request.InfoRequestParameters ?? new GetPlayerCombinedInfoRequestParams())
				};
			}), resultCallback, errorCallback);
		}

		#endregion

		#region Data and statistics

		public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Call(true, () => TitleBackend.Change(state =>
			{
				PlayerRecord player = SessionPlayer(state);
				if (request.Data != null)
				{
					foreach (KeyValuePair<string, string> entry in request.Data)
					{
						// The service limits how many keys one call may write and how large values
						// may be; none of these limits is checked here.
						player.UserData[entry.Key] = new DataRecord { Value = entry.Value, LastUpdated = DateTime.UtcNow };
					}
				}
				player.DataVersion++;
				return new UpdateUserDataResult { DataVersion = player.DataVersion };
			}), resultCallback, errorCallback);
		}

		public static void WritePlayerEvent(WritePlayerEventRequest request, Action<WriteEventResponse> resultCallback, Action<PlayFabError> errorCallback)
		{
			Call(true, () => TitleBackend.Change(state =>
			{
				PlayerRecord player = SessionPlayer(state);
				if (string.IsNullOrEmpty(request.EventName))
				{
					throw new TitleBackendException(PlayFabErrorCode.InvalidParams, "EventName is missing");
				}
				player.Events.Add(new EventRecord { EventName = request.EventName, Body = request.Body, Timestamp = request.Timestamp ?? DateTime.UtcNow });
				// The event id is built from the PlayFab id and the player's event count, so a
				// third event ends in -3, instead of being issued by the service.
				return new WriteEventResponse { EventId = player.PlayFabId + "-" + player.Events.Count };
			}), resultCallback, errorCallback);
		}

		#endregion

		#region Leaderboards

		public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Call(true, () => TitleBackend.Read(state =>
			{
				SessionPlayer(state);
				return new GetLeaderboardResult { Leaderboard = TitleBackend.LeaderboardPage(state, request.StatisticName, request.StartPosition, request.MaxResultsCount ?? 10) };
			}), resultCallback, errorCallback);
		}

		#endregion

		#region Economy

		public static void GetCatalogItems(GetCatalogItemsRequest request, Action<GetCatalogItemsResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Call(true, () => TitleBackend.Read(state =>
			{
				SessionPlayer(state);
				return new GetCatalogItemsResult { Catalog = new List<CatalogItem>(state.Catalog.Values) };
			}), resultCallback, errorCallback);
		}

		public static void GetUserInventory(GetUserInventoryRequest request, Action<GetUserInventoryResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Call(true, () => TitleBackend.Read(state =>
			{
				PlayerRecord player = SessionPlayer(state);
				return new GetUserInventoryResult { Inventory = new List<ItemInstance>(player.Inventory), VirtualCurrency = new Dictionary<string, int>(player.VirtualCurrencies) };
			}), resultCallback, errorCallback);
		}

		/// <summary>
		/// Buys a catalog item with virtual currency at its catalog price.
		/// </summary>
		public static void PurchaseItem(PurchaseItemRequest request, Action<PurchaseItemResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Call(true, () => TitleBackend.Change(state =>
			{
				PlayerRecord player = SessionPlayer(state);
				CatalogItem item = TitleBackend.CatalogItem(state, request.ItemId);
				uint price;
				if (request.VirtualCurrency == null || item.VirtualCurrencyPrices == null || !item.VirtualCurrencyPrices.TryGetValue(request.VirtualCurrency, out price))
				{
					throw new TitleBackendException(PlayFabErrorCode.WrongVirtualCurrency, "Item " + request.ItemId + " cannot be bought with " + request.VirtualCurrency);
				}
				if (price != request.Price)
				{
					throw new TitleBackendException(PlayFabErrorCode.WrongPrice, "Item " + request.ItemId + " costs " + price + " " + request.VirtualCurrency);
				}
				if (TitleBackend.Balance(player, request.VirtualCurrency) < (int)price)
				{
					throw new TitleBackendException(PlayFabErrorCode.InsufficientFunds, "Insufficient funds: " + request.VirtualCurrency + " " + TitleBackend.Balance(player, request.VirtualCurrency) + " is less than " + price);
				}
				TitleBackend.AddCurrency(player, request.VirtualCurrency, -(int)price);
				return new PurchaseItemResult { Items = TitleBackend.GrantCatalogItem(player, item, request.VirtualCurrency, price) };
			}), resultCallback, errorCallback);
		}

		public static void AddUserVirtualCurrency(AddUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Call(true, () => TitleBackend.Change(state =>
			{
				PlayerRecord player = SessionPlayer(state);
				// The service refuses this client call unless the title's API settings allow
				// clients to add virtual currency; this stub always allows it.
				if (string.IsNullOrEmpty(request.VirtualCurrency) || request.Amount < 0)
				{
					throw new TitleBackendException(PlayFabErrorCode.InvalidParams, "A currency and a positive amount are needed");
				}
				int balance = TitleBackend.AddCurrency(player, request.VirtualCurrency, request.Amount);
				return new ModifyUserVirtualCurrencyResult { VirtualCurrency = request.VirtualCurrency, Balance = balance };
			}), resultCallback, errorCallback);
		}

		/// <summary>
		/// Checks a store receipt with the billing store and grants the catalog item it paid for,
		/// once per receipt.
		/// </summary>
		public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request, Action<ValidateGooglePlayPurchaseResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Call(true, () => TitleBackend.Change(state =>
			{
				PlayerRecord player = SessionPlayer(state);
				string productId;
				// The receipt is checked by the program's BillingStore, not by the service against
				// the title's Google Play key.
				if (!UnityEngine.Purchasing.BillingStore.VerifyReceipt(request.ReceiptJson, request.Signature, out productId))
				{
					throw new TitleBackendException(PlayFabErrorCode.InvalidReceipt, "The receipt is not valid");
				}
				if (state.UsedReceipts.Contains(request.Signature))
				{
					throw new TitleBackendException(PlayFabErrorCode.ReceiptAlreadyUsed, "The receipt was already used");
				}
				CatalogItem item = TitleBackend.CatalogItem(state, productId);
				state.UsedReceipts.Add(request.Signature);
				List<ItemInstance> granted = TitleBackend.GrantCatalogItem(player, item, request.CurrencyCode, request.PurchasePrice ?? 0);
				return new ValidateGooglePlayPurchaseResult { Fulfillments = new List<PurchaseReceiptFulfillment> { new PurchaseReceiptFulfillment { FulfilledItems = granted } } };
			}), resultCallback, errorCallback);
		}

		#endregion

		#region Cloud script

		public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Call(true, () => TitleBackend.Change(state =>
			{
				PlayerRecord player = SessionPlayer(state);
				// The function runs in this process through TitleCloudScript instead of as a
				// script on the service.
				return TitleCloudScript.Execute(state, player, request.FunctionName, request.FunctionParameter);
			}), resultCallback, errorCallback);
		}

		#endregion
	}
}

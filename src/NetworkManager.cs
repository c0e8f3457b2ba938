/*
 * Drives Photon matchmaking for two-player matches. Every join, random find or create first runs
 * PrepareMatch, which clears per-match state and publishes the local player's name, rank, picture,
 * avatar URL, country and account ID as custom properties. OnNetworkPlayerJoined reads those keys
 * back to fill opponentPlayer. The local rank is also set as room property C0, which CreateRoom
 * exposes to the lobby so that FindRoom's SQL filter can match by rank range. Revenge room names
 * are built from both player IDs and shared through match properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class NetworkManager: GameEngineNetworkManager<NetworkManager>, ExitGames.Client.Photon.Chat.IChatClientListener {

	public NetworkPlayer opponentPlayer;
	public RankDefinition rankDefinition;
	public bool isRevenge;
	public string revengeRoomName;
	public int revengeNr;
	public string cachedRevengeMessage;
	public bool disconnectedInGame;


	public override void Awake () {
		base.Awake();
	}
	
	public override void PlayerAccountChanged () {
		base.PlayerAccountChanged();
	}
	
	/// <summary>
	/// Photon connects only when not already ready, while the chat connection is requested with the
	/// account ID on every call.
	/// </summary>
	public void ConnectWithPlayerAccount (bool forceReconnect = false) {
		if (GameEngineSingleton<NetworkManager>.Instance.IsConnectedAndReady() == false) {
			GameEngineSingleton<NetworkManager>.Instance.Connect();
		}
		GameEngineSingleton<NetworkManager>.Instance.ConnectChat(GameEngineSingleton<PlayerAccount>.Instance.userProfile.userPlayerAccountID);
	}

	private void PrepareMatch () {
		Reset();
		PhotonNetwork.playerName = GameEngineSingleton<PlayerAccount>.Instance.userProfile.userDisplayName;
		
		// The profile picture is turned into a string so it can travel as a player property; a
		// null result is sent as an empty string.
		string encodedTexture = GameEngineMisc.TextureToString(GameEngineSingleton<PlayerAccount>.Instance.userProfile.userProfilePicture.texture, TextureFormat.RGB24, true, 30000);

		int rank = GameEngineSingleton<GameProfile>.Instance.rankDefinition.xpToRank(GameEngineSingleton<PlayerAccount>.Instance.userProfile.xp);

		string userAvatarURL = GameEngineSingleton<PlayerAccount>.Instance.GetLocalUserAvatarURL();
				
		// These keys must match the ones read back in OnNetworkPlayerJoined.
		Hashtable properties = new Hashtable() {
			{ "Rank", rank }, 
			{ "ProfileImage", (encodedTexture == null ? string.Empty : encodedTexture) },
			{ "AvatarURL", (userAvatarURL == null ? string.Empty : userAvatarURL) },
			{ "Location", GameEngineSingleton<PlayerAccount>.Instance.userProfile.userCountryCode },
			{ "Bet", 6666666 },
			{ "PlayFabId", GameEngineSingleton<PlayerAccount>.Instance.userProfile.userAccountInfo.PlayFabId },
		};
		PhotonNetwork.player.SetCustomProperties(properties);
	}

	RoomOptions GetCustomRoomOptions () {

		int rank = GameEngineSingleton<GameProfile>.Instance.rankDefinition.xpToRank(GameEngineSingleton<PlayerAccount>.Instance.userProfile.xp);
		
		return new RoomOptions() {
			CustomRoomProperties = new Hashtable() {
				{ "C0", rank },
			}
		};
	}

	public void JoinRoom (string room) {
		
		PrepareMatch();

		RoomOptions roomOptions = GetCustomRoomOptions();
		roomOptions.MaxPlayers = 2;
		// Invisible rooms are left out of random matching, so only clients given this name reach
		// the room; it holds two players at most.
		roomOptions.IsVisible = false;
		PhotonNetwork.JoinOrCreateRoom(room, roomOptions, null);
	}

	public void FindRoom (int minRank, int maxRank) {

		PrepareMatch();
		// The rank range is clamped to 0 and rankDefinition.maxRank; for example, -3 to 200 with a
		// maximum of 100 gives (C0 >= 0 AND C0 <= 100).
		minRank = Mathf.Max(minRank, 0);
		maxRank = Mathf.Min(maxRank, rankDefinition.maxRank);
		string sqlLobbyFilter = "(C0 >= " + minRank + " AND C0 <= " + maxRank + ")";
		PhotonNetwork.JoinRandomRoom(null, 2, MatchmakingMode.FillRoom, null, sqlLobbyFilter);
	}

	public bool IsMultiPlayer (bool testConnected = false) {
		if (localPlayer == null) {
			return false;
		}
		if (testConnected) {
			return IsConnectedAndReady();
		}
		return true;
	}

	public void CreateRoom () {
		
		PrepareMatch();

		UnityEngine.Random.seed = System.DateTime.Now.Second;
		
		RoomOptions roomOptions = GetCustomRoomOptions();
		// Listing C0 for the lobby is what lets FindRoom's filter see this room's rank.
		roomOptions.CustomRoomPropertiesForLobby = new string[]{"C0"};
		
		GameEngineSingleton<NetworkManager>.Instance.CreateRoom(null, 2, null, roomOptions);
	}

	/// <summary>
	/// revengeNr and revengeRoomName are not cleared here, so the counter keeps rising across
	/// matches.
	/// </summary>
	public override void Reset() {
		base.Reset();
		opponentPlayer = null;
		isRevenge = false;
		cachedRevengeMessage = null;
		disconnectedInGame = false;
	}

	public bool IsRoomActiveAndFull() {
		if ((PhotonNetwork.room != null) && (PhotonNetwork.room.PlayerCount == PhotonNetwork.room.MaxPlayers)) {
			return true;
		}
		return false;
	}

	public override void OnNetworkPlayerJoined (NetworkPlayer player) {

		string userAvatarURL = null;
		Sprite profileSprite = GameEngineSingleton<PlayerAccount>.Instance.userDefaultProfilePicture;
		Hashtable photonPlayerProperties = player.photonPlayer.CustomProperties;
		if (photonPlayerProperties != null) {
			player.location = (string) photonPlayerProperties["Location"];
			// Values are cast to the types that PrepareMatch stores under each key.
			player.rank = (int) photonPlayerProperties["Rank"];
			if (string.IsNullOrEmpty((string) photonPlayerProperties["AvatarURL"]) == false) {
				userAvatarURL = (string) photonPlayerProperties["AvatarURL"];
			}
			// The opponent keeps the default picture when no image was sent or decoding gives
			// null.
			if (string.IsNullOrEmpty((string) photonPlayerProperties["ProfileImage"]) == false) {
				Texture2D profilePicture = GameEngineMisc.StringToTexture((string) photonPlayerProperties["ProfileImage"]);
				if (profilePicture != null) {
					profileSprite = Sprite.Create(profilePicture, new Rect(0, 0, profilePicture.width, profilePicture.height), new Vector2());
				}
			}
			player.playFabId = (string) photonPlayerProperties["PlayFabId"];
			GameEngineSingleton<GameProfile>.Instance.selectedOpponentScene = (string) photonPlayerProperties["Level"];
		}

		// Only a remote player becomes opponentPlayer; for the local player's own join, only its
		// properties are read.
		if (player != localPlayer) {
			opponentPlayer = player;	
			opponentPlayer.isOpponent = true;
			opponentPlayer.spriteProfilePicture = profileSprite;
			opponentPlayer.avatarURL = userAvatarURL;
		} else {
		}
		
		// The room closes once full, so no further player can join.
		if (PhotonNetwork.room.PlayerCount == PhotonNetwork.room.MaxPlayers) {
			PhotonNetwork.room.IsOpen = false;
		} 
		
		// Base handling runs after the player's fields are filled.
		base.OnNetworkPlayerJoined(player);
	}

	/// <summary>
	/// A null view means single player; otherwise, when a local player exists, ownership of the
	/// view separates mine from remote.
	/// </summary>
	public PlayerState GetPlayerState(PhotonView photonView) {
		if (photonView == null) {
			return PlayerState.SinglePlayer;
		}
		if (GameEngineSingleton<NetworkManager>.Instance.IsMultiPlayer()) {
			if (photonView.isMine) {
				return PlayerState.MultiplayerMine;
			} else {
				return PlayerState.MultiplayerRemote;
			}
		} else {
			return PlayerState.SinglePlayer;
		}
	}

	/// <summary>
	/// The name joins local id, opponent id, the incremented revengeNr and a random number below
	/// 100000000 with underscores, for example 4_7_1_ followed by up to eight digits. Both players
	/// must be set.
	/// </summary>
	public string GetNewRevengeRoomName() { 
		return ((localPlayer.id + "_" + opponentPlayer.id + "_" + (++revengeNr).ToString() + "_") + UnityEngine.Random.Range(0, 100000000).ToString());
	}

	public override void BuildMatchProperties(Dictionary<string, object> properties) { 

		string newRevengeRoomName = GetNewRevengeRoomName();
		int localPlayerRank = 1;
		int opponentPlayerRank = 1;
		if (localPlayer != null) {
			localPlayerRank = localPlayer.rank;
		}
		if (opponentPlayer != null) {
			opponentPlayerRank = opponentPlayer.rank;
		}
		// Only the revenge room name is added to the match properties.
		properties.Add("RevengeRoomName", newRevengeRoomName);
	}

	public override void OnMatchPropertiesReceived() { 
		base.OnMatchPropertiesReceived();
		// Stores the room name that BuildMatchProperties placed in the match properties.
		revengeRoomName = matchProperties["RevengeRoomName"].ToString();
	}
	
}

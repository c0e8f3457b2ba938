using System;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Chat;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Photon rooms and chat for matches. Every Photon and chat callback is handed on to each live
/// component implementing IGameEngineNetworkManagerListener (the menus among them). Every player
/// who joins the room gets a NetworkPlayer; localPlayer is this client's.
/// </summary>
public class GameEngineNetworkManager<T> : GameEngineSingleton<T>, IPunCallbacks, IChatClientListener where T : MonoBehaviour
{
	// Event that carries the match properties from the master client to every player.
	public const byte kEventMatchProperties = 1;

	public string gameVersion = "1.0";
	public string chatAppId = string.Empty;

	public NetworkPlayer localPlayer;
	public List<NetworkPlayer> players = new List<NetworkPlayer>();
	public Dictionary<string, object> matchProperties = new Dictionary<string, object>();

	public ChatClient chatClient;

	bool matchPropertiesSent;

	public override void Awake()
	{
		base.Awake();
		PhotonNetwork.OnEventCall += OnPhotonEvent;
		GameEnginePlayerAccount<PlayerAccount>.onPlayerLogin += OnPlayerLogin;
	}

	void OnDestroy()
	{
		PhotonNetwork.OnEventCall -= OnPhotonEvent;
		GameEnginePlayerAccount<PlayerAccount>.onPlayerLogin -= OnPlayerLogin;
		if (chatClient != null)
		{
			chatClient.Disconnect();
		}
	}

	void Update()
	{
		if (chatClient != null)
		{
			chatClient.Service();
		}
	}

	public void Connect()
	{
		if (PhotonNetwork.connectionState != ConnectionState.Disconnected)
		{
			return;
		}
		PhotonNetwork.ConnectUsingSettings(gameVersion);
	}

	public bool IsConnectedAndReady()
	{
		return PhotonNetwork.connectedAndReady;
	}

	public void ConnectChat(string userId)
	{
		if (chatClient != null)
		{
			if (chatClient.UserId == userId && chatClient.State != ChatState.Disconnected && chatClient.State != ChatState.Disconnecting)
			{
				return;
			}
			chatClient.Disconnect();
		}
		chatClient = new ChatClient(this);
		chatClient.Connect(chatAppId, gameVersion, new AuthenticationValues(userId));
	}

	/// <summary>
	/// Hosts a room; a null name lets the server choose one. The options name the room properties
	/// that random joins can filter on.
	/// </summary>
	public void CreateRoom(string name, int maxPlayers, string[] propertiesForLobby, RoomOptions roomOptions)
	{
		roomOptions.MaxPlayers = (byte) maxPlayers;
		PhotonNetwork.CreateRoom(name, roomOptions, null);
	}

	public void LeaveRoom()
	{
		if (PhotonNetwork.inRoom)
		{
			PhotonNetwork.LeaveRoom();
		}
	}

	/// <summary>
	/// Forgets the players and match properties of the last match.
	/// </summary>
	public virtual void Reset()
	{
		localPlayer = null;
		players.Clear();
		matchProperties = new Dictionary<string, object>();
		matchPropertiesSent = false;
	}

	/// <summary>
	/// The connection and chat belonged to the account that was logged in before, so both end.
	/// </summary>
	public virtual void PlayerAccountChanged()
	{
		if (chatClient != null)
		{
			chatClient.Disconnect();
			chatClient = null;
		}
		PhotonNetwork.Disconnect();
		Reset();
	}

	// A login as another user than the one the chat is connected as changes the account.
	void OnPlayerLogin()
	{
		if (this == null || chatClient == null)
		{
			return;
		}
		PlayerAccount account = GameEngineSingleton<PlayerAccount>.Instance;
		string userId = account.userProfile != null ? account.userProfile.userPlayerAccountID : null;
		if (chatClient.UserId != userId)
		{
			PlayerAccountChanged();
		}
	}

	public virtual void OnNetworkPlayerJoined(NetworkPlayer player)
	{
		NotifyListeners(listener => listener.OnNetworkPlayerJoined(player));
	}

	/// <summary>
	/// Fills the match properties that the master client sends to every player once the room is
	/// full.
	/// </summary>
	public virtual void BuildMatchProperties(Dictionary<string, object> properties)
	{
	}

	/// <summary>
	/// Called when matchProperties have arrived, before the listeners hear of them.
	/// </summary>
	public virtual void OnMatchPropertiesReceived()
	{
	}

	protected void NotifyListeners(Action<IGameEngineNetworkManagerListener> call)
	{
		foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>())
		{
			IGameEngineNetworkManagerListener listener = behaviour as IGameEngineNetworkManagerListener;
			if (listener != null && behaviour != null)
			{
				call(listener);
			}
		}
	}

	NetworkPlayer AddNetworkPlayer(PhotonPlayer photonPlayer)
	{
		NetworkPlayer player = new NetworkPlayer();
		player.photonPlayer = photonPlayer;
		player.id = photonPlayer.ID.ToString();
		player.name = photonPlayer.NickName;
		players.Add(player);
		return player;
	}

	void SendMatchPropertiesWhenFull()
	{
		Room room = PhotonNetwork.room;
		if (matchPropertiesSent || room == null || !PhotonNetwork.isMasterClient || room.MaxPlayers == 0 || room.PlayerCount < room.MaxPlayers)
		{
			return;
		}
		matchPropertiesSent = true;
		Dictionary<string, object> properties = new Dictionary<string, object>();
		BuildMatchProperties(properties);
		Hashtable content = new Hashtable();
		foreach (KeyValuePair<string, object> property in properties)
		{
			content[property.Key] = property.Value;
		}
		PhotonNetwork.RaiseEvent(kEventMatchProperties, content, true, new RaiseEventOptions() { Receivers = ReceiverGroup.All });
	}

	void OnPhotonEvent(byte eventCode, object content, int senderId)
	{
		if (this == null || eventCode != kEventMatchProperties)
		{
			return;
		}
		Dictionary<string, object> received = new Dictionary<string, object>();
		Hashtable table = content as Hashtable;
		if (table != null)
		{
			foreach (KeyValuePair<object, object> property in table)
			{
				received[property.Key.ToString()] = property.Value;
			}
		}
		matchProperties = received;
		OnMatchPropertiesReceived();
		NotifyListeners(listener => listener.OnMatchPropertiesReceived());
	}

	#region Photon callbacks

	public void OnConnectedToPhoton()
	{
		NotifyListeners(listener => listener.OnNetworkConnected());
	}

	public void OnConnectedToMaster()
	{
		PhotonNetwork.JoinLobby();
		NotifyListeners(listener => listener.OnNetworkConnectedMaster());
	}

	public void OnJoinedLobby()
	{
		string lobbyName = PhotonNetwork.lobby.Name;
		NotifyListeners(listener => listener.OnNetworkLobbyJoined(lobbyName));
	}

	public void OnFailedToConnectToPhoton(DisconnectCause cause)
	{
		NotifyListeners(listener => listener.OnNetworkConnectFailed(cause));
	}

	// localPlayer stays after a lost connection, so the interrupted match can still be told.
	public void OnDisconnectedFromPhoton()
	{
		NotifyListeners(listener => listener.OnNetworkDisconnected());
	}

	public void OnPhotonCreateRoomFailed(object[] codeAndMsg)
	{
		int errorCode = Convert.ToInt32(codeAndMsg[0]);
		NotifyListeners(listener => listener.OnNetworkRoomJoinFailed(errorCode));
	}

	public void OnPhotonJoinRoomFailed(object[] codeAndMsg)
	{
		int errorCode = Convert.ToInt32(codeAndMsg[0]);
		NotifyListeners(listener => listener.OnNetworkRoomJoinFailed(errorCode));
	}

	public void OnPhotonRandomJoinFailed(object[] codeAndMsg)
	{
		int errorCode = Convert.ToInt32(codeAndMsg[0]);
		NotifyListeners(listener => listener.OnNetworkRoomJoinRandomFailed(errorCode));
	}

	public void OnJoinedRoom()
	{
		players.Clear();
		matchPropertiesSent = false;
		localPlayer = AddNetworkPlayer(PhotonNetwork.player);
		OnNetworkPlayerJoined(localPlayer);
		foreach (PhotonPlayer other in PhotonNetwork.otherPlayers)
		{
			OnNetworkPlayerJoined(AddNetworkPlayer(other));
		}
		NotifyListeners(listener => listener.OnNetworkRoomJoined());
		SendMatchPropertiesWhenFull();
	}

	public void OnLeftRoom()
	{
		localPlayer = null;
		players.Clear();
		NotifyListeners(listener => listener.OnLeftRoom());
	}

	public void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
	{
		OnNetworkPlayerJoined(AddNetworkPlayer(newPlayer));
		SendMatchPropertiesWhenFull();
	}

	#endregion

	#region Chat callbacks

	public void OnDisconnected()
	{
	}

	public void OnConnected()
	{
		NotifyListeners(listener => listener.OnChatConnected());
	}

	public void OnChatStateChange(ChatState state)
	{
	}

	#endregion
}

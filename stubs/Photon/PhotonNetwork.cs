// Stand-in for Photon PUN Classic: PhotonNetwork, the client's connection to the Photon server (here the in-process PhotonServer).
using System;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

// Every request reaches the server on a later frame: PhotonHandler hands the answers over in its
// Update, where the state changes and the callbacks (IPunCallbacks) run, as PUN does.
public static class PhotonNetwork
{
	public delegate void EventCallback(byte eventCode, object content, int senderId);

	public static EventCallback OnEventCall;

	enum ClientState
	{
		Disconnected,
		Connecting,
		Connected,
		Joining,
		Joined,
		Leaving,
		Disconnecting
	}

	static ClientState state = ClientState.Disconnected;
	static int session;
	static bool lobbyJoined;
	static TypedLobby currentLobby = TypedLobby.Default;
	static Room currentRoom;
	static PhotonPlayer localPlayer = new PhotonPlayer(-1, string.Empty);
	static readonly List<Action> incoming = new List<Action>();
	static PhotonHandler handler;
	static bool handlerMade;

	public static PhotonPlayer player
	{
		get
		{
			CheckHandler();
			return localPlayer;
		}
	}

	public static string playerName
	{
		get { return player.NickName; }
		set { player.NickName = value; }
	}

	public static Room room
	{
		get
		{
			CheckHandler();
			return currentRoom;
		}
	}

	public static TypedLobby lobby
	{
		get
		{
			CheckHandler();
			return currentLobby;
		}
	}

	public static PhotonPlayer[] otherPlayers
	{
		get
		{
			List<PhotonPlayer> others = new List<PhotonPlayer>();
			if (room != null)
			{
				foreach (PhotonPlayer roomPlayer in currentRoom.players)
				{
					if (roomPlayer != localPlayer)
					{
						others.Add(roomPlayer);
					}
				}
			}
			return others.ToArray();
		}
	}

	public static ConnectionState connectionState
	{
		get
		{
			CheckHandler();
			switch (state)
			{
			case ClientState.Disconnected:
				return ConnectionState.Disconnected;
			case ClientState.Connecting:
				return ConnectionState.Connecting;
			case ClientState.Disconnecting:
				return ConnectionState.Disconnecting;
			}
			return ConnectionState.Connected;
		}
	}

	// Ready for the next operation: connected and not busy joining or leaving a room.
	public static bool connectedAndReady
	{
		get
		{
			CheckHandler();
			return state == ClientState.Connected || state == ClientState.Joined;
		}
	}

	public static bool inRoom
	{
		get
		{
			CheckHandler();
			return state == ClientState.Joined;
		}
	}

	public static bool isMasterClient
	{
		get { return inRoom && currentRoom.masterClientId == localPlayer.ID; }
	}

	/// <summary>
	/// This stub ignores gameVersion and always uses its in-process server, whereas PUN Classic
	/// reads PhotonServerSettings and uses the version to keep clients of different versions apart.
	/// </summary>
	public static bool ConnectUsingSettings(string gameVersion)
	{
		CheckHandler();
		if (state != ClientState.Disconnected)
		{
			Debug.LogWarning("ConnectUsingSettings() failed: the client is already connected or connecting.");
			return false;
		}
		session++;
		state = ClientState.Connecting;
		if (PhotonServer.IsNetworkDown())
		{
			Enqueue(() =>
			{
				state = ClientState.Disconnected;
				SendCallback(c => c.OnFailedToConnectToPhoton(DisconnectCause.ExceptionOnConnect));
				SendCallback(c => c.OnDisconnectedFromPhoton());
			});
			return true;
		}
		Enqueue(() =>
		{
			state = ClientState.Connected;
			lobbyJoined = false;
			currentLobby = TypedLobby.Default;
			SendCallback(c => c.OnConnectedToPhoton());
			SendCallback(c => c.OnConnectedToMaster());
		});
		return true;
	}

	public static void Disconnect()
	{
		CheckHandler();
		if (state == ClientState.Disconnected || state == ClientState.Disconnecting)
		{
			return;
		}
		EndSession(() =>
		{
			bool wasInRoom = LeaveCurrentRoom();
			if (wasInRoom)
			{
				SendCallback(c => c.OnLeftRoom());
			}
			SendCallback(c => c.OnDisconnectedFromPhoton());
		});
	}

	public static bool JoinLobby()
	{
		CheckHandler();
		if (state != ClientState.Connected)
		{
			Debug.LogError("JoinLobby() failed: the client is not connected to the master server.");
			return false;
		}
		Enqueue(() =>
		{
			if (state != ClientState.Connected || lobbyJoined)
			{
				return;
			}
			lobbyJoined = true;
			currentLobby = TypedLobby.Default;
			SendCallback(c => c.OnJoinedLobby());
		});
		return true;
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!StartJoining("CreateRoom"))
		{
			return false;
		}
		string lobbyName = LobbyName(typedLobby);
		Enqueue(() =>
		{
			short errorCode;
			string message;
			Room created = PhotonServer.CreateRoom(roomName, roomOptions, lobbyName, out errorCode, out message);
			if (created == null)
			{
				state = ClientState.Connected;
				SendCallback(c => c.OnPhotonCreateRoomFailed(new object[] { errorCode, message }));
				return;
			}
			EnterRoom(created);
		});
		return true;
	}

	public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!StartJoining("JoinOrCreateRoom"))
		{
			return false;
		}
		string lobbyName = LobbyName(typedLobby);
		Enqueue(() =>
		{
			Room existing = PhotonServer.FindRoom(roomName);
			if (existing == null)
			{
				short errorCode;
				string message;
				existing = PhotonServer.CreateRoom(roomName, roomOptions, lobbyName, out errorCode, out message);
			}
			EnterRoom(existing);
		});
		return true;
	}

	/// <summary>
	/// This stub ignores matchingType and expectedUsers, so rooms are matched only on properties,
	/// player count, lobby and filter; PUN Classic uses both of those arguments when it picks a
	/// room.
	/// </summary>
	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType, TypedLobby typedLobby, string sqlLobbyFilter, string[] expectedUsers = null)
	{
		if (!StartJoining("JoinRandomRoom"))
		{
			return false;
		}
		string lobbyName = LobbyName(typedLobby);
		Enqueue(() =>
		{
			short errorCode;
			string message;
			Room found = PhotonServer.FindRandomRoom(expectedCustomRoomProperties, expectedMaxPlayers, lobbyName, sqlLobbyFilter, out errorCode, out message);
			if (found == null)
			{
				state = ClientState.Connected;
				SendCallback(c => c.OnPhotonRandomJoinFailed(new object[] { errorCode, message }));
				return;
			}
			EnterRoom(found);
		});
		return true;
	}

	public static bool LeaveRoom()
	{
		CheckHandler();
		if (state != ClientState.Joined)
		{
			Debug.LogWarning("LeaveRoom() failed: the client is not in a room.");
			return false;
		}
		state = ClientState.Leaving;
		Enqueue(() =>
		{
			LeaveCurrentRoom();
			state = ClientState.Connected;
			SendCallback(c => c.OnLeftRoom());
		});
		return true;
	}

	// Events go through the server to the receivers; with ReceiverGroup.All the sender gets its own
	// event back too.
	public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
	{
		if (!inRoom)
		{
			Debug.LogWarning("RaiseEvent() failed: the client is not in a room.");
			return false;
		}
		// This stub ignores sendReliable. Only the sender's own copy is ever delivered, for All,
		// or for MasterClient when the sender is the master client, so other players in the room
		// never receive the event. PUN's server forwards the event to those players.
		ReceiverGroup receivers = options != null ? options.Receivers : ReceiverGroup.Others;
		object sent = CopyContent(eventContent);
		if (receivers == ReceiverGroup.All || (receivers == ReceiverGroup.MasterClient && isMasterClient))
		{
			int senderId = localPlayer.ID;
			Enqueue(() => DeliverEvent(eventCode, CopyContent(sent), senderId));
		}
		return true;
	}

	internal static void DispatchIncoming()
	{
		// Answers that arrive while these are handled wait for the next frame.
		List<Action> now = new List<Action>(incoming);
		incoming.Clear();
		foreach (Action answer in now)
		{
			answer();
		}
	}

	internal static void RemotePlayerJoined(Room joinedRoom, PhotonPlayer newPlayer)
	{
		if (IsClientIn(joinedRoom))
		{
			Enqueue(() =>
			{
				if (IsClientIn(joinedRoom))
				{
					SendCallback(c => c.OnPhotonPlayerConnected(newPlayer));
				}
			});
		}
	}

	// Forgets the connection without callbacks: the scene holding the PhotonHandler is gone, or the
	// server was reset.
	internal static void ResetClient()
	{
		session++;
		incoming.Clear();
		if (currentRoom != null)
		{
			Room left = currentRoom;
			currentRoom = null;
			PhotonServer.RemovePlayer(left, localPlayer);
		}
		state = ClientState.Disconnected;
		lobbyJoined = false;
		currentLobby = TypedLobby.Default;
		localPlayer = new PhotonPlayer(-1, string.Empty);
		handlerMade = false;
	}

	static bool IsClientIn(Room checkedRoom)
	{
		return checkedRoom != null && currentRoom == checkedRoom && state == ClientState.Joined;
	}

	static bool StartJoining(string operation)
	{
		CheckHandler();
		if (state != ClientState.Connected)
		{
			Debug.LogError(operation + "() failed: the client must be connected to the master server and not in a room.");
			return false;
		}
		state = ClientState.Joining;
		return true;
	}

	static string LobbyName(TypedLobby typedLobby)
	{
		TypedLobby used = typedLobby != null ? typedLobby : currentLobby;
		return used.Name != null ? used.Name : string.Empty;
	}

	static void EnterRoom(Room joined)
	{
		short errorCode;
		string message;
		if (!PhotonServer.AddPlayer(joined, localPlayer, out errorCode, out message))
		{
			state = ClientState.Connected;
			SendCallback(c => c.OnPhotonJoinRoomFailed(new object[] { errorCode, message }));
			return;
		}
		currentRoom = joined;
		state = ClientState.Joined;
		SendCallback(c => c.OnJoinedRoom());
	}

	static bool LeaveCurrentRoom()
	{
		if (currentRoom == null)
		{
			return false;
		}
		Room left = currentRoom;
		currentRoom = null;
		PhotonServer.RemovePlayer(left, localPlayer);
		localPlayer.ID = -1;
		return true;
	}

	// Drops every answer still on its way and runs the given one as the last of this connection.
	static void EndSession(Action final)
	{
		session++;
		state = ClientState.Disconnecting;
		Enqueue(() =>
		{
			state = ClientState.Disconnected;
			lobbyJoined = false;
			final();
		});
	}

	static void DeliverEvent(byte eventCode, object content, int senderId)
	{
		if (OnEventCall != null)
		{
			OnEventCall(eventCode, content, senderId);
		}
	}

	// What is sent is a copy, as after the trip over the network.
	static object CopyContent(object content)
	{
		Hashtable table = content as Hashtable;
		if (table == null)
		{
			return content;
		}
		Hashtable copy = new Hashtable();
		foreach (KeyValuePair<object, object> entry in table)
		{
			copy[entry.Key] = entry.Value;
		}
		return copy;
	}

	/// <summary>
	/// In this stub, only active MonoBehaviours that implement IPunCallbacks receive callbacks,
	/// whereas PUN Classic calls a method with the callback's name on any MonoBehaviour that has
	/// one, whether or not it implements the interface.
	/// </summary>
	static void SendCallback(Action<IPunCallbacks> call)
	{
		foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
		{
			IPunCallbacks target = behaviour as IPunCallbacks;
			if (target != null && behaviour != null)
			{
				call(target);
			}
		}
	}

	static void Enqueue(Action answer)
	{
		CheckHandler();
		if (handler == null)
		{
			GameObject host = new GameObject("PhotonMono");
			UnityEngine.Object.DontDestroyOnLoad(host);
			handler = host.AddComponent<PhotonHandler>();
			handlerMade = true;
		}
		int answerSession = session;
		incoming.Add(() =>
		{
			if (answerSession == session)
			{
				answer();
			}
		});
	}

	static void CheckHandler()
	{
		if (handlerMade && handler == null)
		{
			ResetClient();
		}
	}
}

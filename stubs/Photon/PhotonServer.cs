// Stand-in for Photon: the cloud server (PUN rooms and Photon Chat) in process, for this one client; the other players are made through the calls here.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Chat;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonServer
{
	const short kErrorInvalidOperation = -2;
	const short kErrorGameIdAlreadyExists = 32766;
	const short kErrorGameFull = 32765;
	const short kErrorGameClosed = 32764;
	const short kErrorNoRandomMatchFound = 32760;

	static readonly List<Room> rooms = new List<Room>();
	static int roomsMade;

	// GAME_OFFLINE=1: the network is down, so connecting fails.
	public static bool IsNetworkDown()
	{
		return Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1";
	}

	// Another player's room, with that player in it as the host (master client). roomName may be
	// null for a made-up name; the room is in the lobby given by lobbyName (the default lobby when
	// null), and its CustomRoomPropertiesForLobby are what JoinRandomRoom can filter on.
	public static Room CreateRemoteRoom(string roomName, RoomOptions options, string hostName, Hashtable hostProperties, string lobbyName = null)
	{
		short errorCode;
		string message;
		Room created = CreateRoom(roomName, options != null ? options : new RoomOptions(), lobbyName != null ? lobbyName : string.Empty, out errorCode, out message);
		if (created == null)
		{
			throw new InvalidOperationException(message);
		}
		if (JoinRemotePlayer(created, hostName, hostProperties) == null)
		{
			rooms.Remove(created);
			throw new InvalidOperationException("The host cannot join room '" + created.Name + "'.");
		}
		return created;
	}

	// Another player joins the room this client is in; null when there is no such room or it is
	// closed or full.
	public static PhotonPlayer JoinRemotePlayer(string name, Hashtable customProperties)
	{
		return JoinRemotePlayer(PhotonNetwork.room, name, customProperties);
	}

	public static PhotonPlayer JoinRemotePlayer(Room room, string name, Hashtable customProperties)
	{
		if (room == null || !rooms.Contains(room))
		{
			return null;
		}
		PhotonPlayer remote = new PhotonPlayer(0, name);
		remote.SetCustomProperties(customProperties);
		short errorCode;
		string message;
		if (!AddPlayer(room, remote, out errorCode, out message))
		{
			return null;
		}
		PhotonNetwork.RemotePlayerJoined(room, remote);
		return remote;
	}

	// Everything is forgotten: rooms and the client's connection.
	public static void Reset()
	{
		rooms.Clear();
		roomsMade = 0;
		PhotonNetwork.ResetClient();
	}

	internal static Room FindRoom(string roomName)
	{
		foreach (Room room in rooms)
		{
			if (room.Name == roomName)
			{
				return room;
			}
		}
		return null;
	}

	internal static Room CreateRoom(string roomName, RoomOptions options, string lobbyName, out short errorCode, out string message)
	{
		errorCode = 0;
		message = null;
		roomsMade++;
		if (string.IsNullOrEmpty(roomName))
		{
			roomName = "room-" + roomsMade;
			while (FindRoom(roomName) != null)
			{
				roomName += "+";
			}
		}
		else if (FindRoom(roomName) != null)
		{
			errorCode = kErrorGameIdAlreadyExists;
			message = "A game with the name '" + roomName + "' already exists.";
			return null;
		}
		Room created = new Room(roomName, options != null ? options : new RoomOptions(), lobbyName);
		rooms.Add(created);
		return created;
	}

	internal static Room FindRandomRoom(Hashtable expectedProperties, byte expectedMaxPlayers, string lobbyName, string sqlLobbyFilter, out short errorCode, out string message)
	{
		errorCode = 0;
		message = null;
		try
		{
			foreach (Room room in rooms)
			{
				if (room.lobbyName != lobbyName || !room.IsOpen || !room.IsVisible)
				{
					continue;
				}
				if (room.MaxPlayers > 0 && room.PlayerCount >= room.MaxPlayers)
				{
					continue;
				}
				if (expectedMaxPlayers > 0 && room.MaxPlayers != expectedMaxPlayers)
				{
					continue;
				}
				if (!HasExpectedProperties(room, expectedProperties))
				{
					continue;
				}
				Room candidate = room;
				if (SqlLobbyFilter.Matches(sqlLobbyFilter, key => LobbyValue(candidate, key)))
				{
					return room;
				}
			}
		}
		catch (FormatException exception)
		{
			errorCode = kErrorInvalidOperation;
			message = exception.Message;
			return null;
		}
		errorCode = kErrorNoRandomMatchFound;
		message = "No match found";
		return null;
	}

	internal static bool AddPlayer(Room room, PhotonPlayer player, out short errorCode, out string message)
	{
		errorCode = 0;
		message = null;
		if (!room.IsOpen)
		{
			errorCode = kErrorGameClosed;
			message = "Game closed";
			return false;
		}
		if (room.MaxPlayers > 0 && room.PlayerCount >= room.MaxPlayers)
		{
			errorCode = kErrorGameFull;
			message = "Game full";
			return false;
		}
		room.lastActorNumber++;
		player.ID = room.lastActorNumber;
		room.players.Add(player);
		if (room.players.Count == 1)
		{
			room.masterClientId = player.ID;
		}
		return true;
	}

	// The room goes when its last player leaves; when the master client leaves, the player who
	// joined earliest of those left takes over.
	internal static void RemovePlayer(Room room, PhotonPlayer player)
	{
		if (!room.players.Remove(player))
		{
			return;
		}
		if (room.players.Count == 0)
		{
			rooms.Remove(room);
			return;
		}
		if (room.masterClientId == player.ID)
		{
			room.masterClientId = room.players[0].ID;
		}
	}

	internal static bool ChatConnect(ChatClient client)
	{
		if (IsNetworkDown() || string.IsNullOrEmpty(client.UserId))
		{
			return false;
		}
		return true;
	}

	static bool HasExpectedProperties(Room room, Hashtable expectedProperties)
	{
		if (expectedProperties == null)
		{
			return true;
		}
		foreach (KeyValuePair<object, object> expected in expectedProperties)
		{
			if (!object.Equals(room.CustomProperties[expected.Key], expected.Value))
			{
				return false;
			}
		}
		return true;
	}

	// Only the properties listed for the lobby can be filtered on.
	static long? LobbyValue(Room room, string key)
	{
		if (Array.IndexOf(room.PropertiesListedInLobby, key) < 0)
		{
			return null;
		}
		object value = room.CustomProperties[key];
		if (value is int || value is long || value is short || value is byte || value is sbyte || value is ushort || value is uint)
		{
			return Convert.ToInt64(value);
		}
		return null;
	}
}

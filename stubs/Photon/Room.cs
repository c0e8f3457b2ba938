// Stand-in for Photon PUN Classic: Room, a game room on the Photon server with its players and properties.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class Room
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal readonly string lobbyName;
	internal int masterClientId;
	internal int lastActorNumber;

	public string Name { get; private set; }
	/// <summary>
	/// Setting MaxPlayers, IsOpen or IsVisible only changes this object here; PUN also sends the
	/// change for the joined room to the server.
	/// </summary>
	public byte MaxPlayers { get; set; }
	public bool IsOpen { get; set; }
	public bool IsVisible { get; set; }
	public Hashtable CustomProperties { get; private set; }
	public string[] PropertiesListedInLobby { get; private set; }

	internal Room(string name, RoomOptions options, string lobbyName)
	{
		Name = name;
		this.lobbyName = lobbyName;
		MaxPlayers = options.MaxPlayers;
		IsOpen = options.IsOpen;
		IsVisible = options.IsVisible;
		CustomProperties = new Hashtable();
		if (options.CustomRoomProperties != null)
		{
			foreach (KeyValuePair<object, object> property in options.CustomRoomProperties)
			{
				CustomProperties[property.Key] = property.Value;
			}
		}
		PropertiesListedInLobby = options.CustomRoomPropertiesForLobby != null ? (string[]) options.CustomRoomPropertiesForLobby.Clone() : new string[0];
	}

	public int PlayerCount
	{
		get { return players.Count; }
	}

	public PhotonPlayer GetPlayer(int id)
	{
		foreach (PhotonPlayer player in players)
		{
			if (player.ID == id)
			{
				return player;
			}
		}
		return null;
	}

	public override string ToString()
	{
		return "Room '" + Name + "' " + PlayerCount + "/" + MaxPlayers + (IsOpen ? " open" : " closed") + (IsVisible ? "" : " invisible");
	}
}

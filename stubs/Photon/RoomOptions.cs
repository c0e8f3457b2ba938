// Stand-in for Photon PUN Classic: RoomOptions, the settings a room is created with.
using ExitGames.Client.Photon;

public class RoomOptions
{
	public byte MaxPlayers { get; set; }
	public bool IsVisible { get; set; } = true;
	public bool IsOpen { get; set; } = true;
	public Hashtable CustomRoomProperties { get; set; }
	public string[] CustomRoomPropertiesForLobby { get; set; }
}

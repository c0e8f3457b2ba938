/// <summary>
/// One player of the current room: the Photon player behind it, with its id and name.
/// </summary>
public class GameEngineNetworkPlayer
{
	public string id;
	public string name;
	public string playFabId;
	public PhotonPlayer photonPlayer;
}

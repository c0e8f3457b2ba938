// Stand-in for Photon PUN Classic: IPunCallbacks, the callbacks PUN delivers to every live MonoBehaviour that implements it.
public interface IPunCallbacks
{
	void OnConnectedToPhoton();
	void OnConnectedToMaster();
	void OnFailedToConnectToPhoton(DisconnectCause cause);
	void OnDisconnectedFromPhoton();
	void OnJoinedLobby();
	// codeAndMsg: the error code (short) and a message (string).
	void OnPhotonCreateRoomFailed(object[] codeAndMsg);
	void OnPhotonJoinRoomFailed(object[] codeAndMsg);
	void OnPhotonRandomJoinFailed(object[] codeAndMsg);
	void OnJoinedRoom();
	void OnLeftRoom();
	void OnPhotonPlayerConnected(PhotonPlayer newPlayer);
}

// Stand-in for Photon PUN Classic: PhotonView, the component that ties an object to the player who owns it.
using UnityEngine;

public class PhotonView : MonoBehaviour
{
	// The actor number of the owner; 0 is an object of the scene, owned by the master client.
	public int ownerId;

	public bool isMine
	{
		get
		{
			if (ownerId == PhotonNetwork.player.ID)
			{
				return true;
			}
			return !IsOwnerActive() && PhotonNetwork.isMasterClient;
		}
	}

	bool IsOwnerActive()
	{
		if (ownerId == 0 || PhotonNetwork.room == null)
		{
			return false;
		}
		return PhotonNetwork.room.GetPlayer(ownerId) != null;
	}
}

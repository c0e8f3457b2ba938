// Stand-in for Photon PUN Classic: PhotonHandler, the hidden object that hands the server's answers to the game each frame.
using UnityEngine;

public class PhotonHandler : MonoBehaviour
{
	void Update()
	{
		PhotonNetwork.DispatchIncoming();
	}
}

/*
 * A Photon observable on an object that requires a PhotonView; its serialize callback writes and
 * reads no fields.
 */
using UnityEngine;

 [RequireComponent(typeof(PhotonView))]
public class PlayerDataView : MonoBehaviour, IPunObservable {
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
        if (stream.isWriting) {
        }
        else {
        }
    }
}

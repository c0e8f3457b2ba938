/// <summary>
/// Implemented by components whose state is written to or read from a Photon stream.
/// </summary>
public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

// Stand-in for Photon PUN Classic: PhotonMessageInfo, who sent a serialized view update and when.
public struct PhotonMessageInfo
{
}

// Stand-in for Photon PUN Classic: PhotonStream, the values a PhotonView writes or reads in order.
public class PhotonStream
{
	readonly bool write;

	public bool isWriting
	{
		get { return write; }
	}
}

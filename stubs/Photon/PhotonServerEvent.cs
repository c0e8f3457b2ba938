// Stand-in for Photon: an event that the client raised in its room, as the server received it.
public class PhotonServerEvent
{
	public Room room;
	public int senderId;
	public byte eventCode;
	public object content;
	public ReceiverGroup receivers;
}

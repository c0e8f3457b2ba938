// Stand-in for Photon PUN Classic: RaiseEventOptions, who receives an event.
public class RaiseEventOptions
{
	public ReceiverGroup Receivers;
}

// Stand-in for Photon PUN Classic: DisconnectCause, why a connection failed or ended.
public enum DisconnectCause
{
	ExceptionOnConnect
}

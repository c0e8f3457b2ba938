/// <summary>
/// Five connection states; InitializingApplication comes last, with value 4.
/// </summary>
public enum ConnectionState
{
    Disconnected,
    Connecting,
    Connected,
    Disconnecting,
    InitializingApplication
}

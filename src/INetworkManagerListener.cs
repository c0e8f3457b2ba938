/// <summary>
/// The older name of the network listener; it is the same interface.
/// </summary>
public interface INetworkManagerListener : IGameEngineNetworkManagerListener
{
}

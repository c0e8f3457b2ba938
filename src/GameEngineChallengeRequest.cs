/// <summary>
/// A challenge from one player to another, as handed to the network listeners.
/// </summary>
public class GameEngineChallengeRequest
{
}

/// <summary>
/// A private chat message as received.
/// </summary>
public class GameEngineChatMessage
{
}

/// <summary>
/// A private chat message as received.
/// </summary>
public class GameEngineChatMessage
{
	public string sender;
	public object message;
	public string channelName;
}

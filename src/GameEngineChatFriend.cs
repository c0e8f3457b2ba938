/// <summary>
/// A chat friend and the online status the chat last reported for them (0 is offline).
/// </summary>
public class GameEngineChatFriend
{
	public int onlineStatus;
}

// Stand-in for Photon Chat: IChatClientListener, the callbacks a ChatClient hands on from its Service().
namespace ExitGames.Client.Photon.Chat
{
	public interface IChatClientListener
	{
		void OnDisconnected();
		void OnConnected();
		void OnChatStateChange(ChatState state);
	}
}

// Stand-in for Photon Chat: ChatState, where a ChatClient's connection stands.
namespace ExitGames.Client.Photon.Chat
{
	public enum ChatState
	{
		Uninitialized,
		ConnectingToFrontEnd,
		ConnectedToFrontEnd,
		Disconnecting,
		Disconnected
	}
}

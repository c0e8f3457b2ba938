// Stand-in for Photon Chat: AuthenticationValues, the user a ChatClient connects as.
namespace ExitGames.Client.Photon.Chat
{
	public class AuthenticationValues
	{
		public string UserId { get; set; }

		public AuthenticationValues(string userId)
		{
			UserId = userId;
		}
	}
}

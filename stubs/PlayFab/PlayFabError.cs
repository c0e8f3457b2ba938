// Stand-in for the PlayFab SDK: the error a failed call answers with.
namespace PlayFab
{
	public class PlayFabError
	{
		public PlayFabErrorCode Error;
		public string ErrorMessage;

		public PlayFabError(PlayFabErrorCode error, string errorMessage)
		{
			Error = error;
			ErrorMessage = errorMessage;
		}
	}
}

using PlayFab;

/// <summary>
/// Why an account call failed: the backend's error when it answered one, and a message to show.
/// </summary>
public class GameEnginePlayerAccountError
{
	public string errorMessage;
	public PlayFabError playFabError;

	public GameEnginePlayerAccountError()
	{
	}

	public GameEnginePlayerAccountError(PlayFabError error)
	{
		playFabError = error;
		if (error != null)
		{
			errorMessage = error.ErrorMessage;
		}
	}

	public GameEnginePlayerAccountError(string message)
	{
		errorMessage = message;
	}
}

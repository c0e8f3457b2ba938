/// <summary>
/// The outcome of a login: error is null when it succeeded.
/// </summary>
public class GameEnginePlayerAccountLoginResult
{
	public GameEnginePlayerAccountError error;
	public bool invalidVersion;

	/// <summary>
	/// The backend asks for a newer game version than this one.
	/// </summary>
	public bool IsInvalidVersion()
	{
		return invalidVersion;
	}
}

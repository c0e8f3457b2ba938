using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// A cloud-script call that failed: either the call itself (playFabError) or the script, which
/// reports its own error.
/// </summary>
public class GameEnginePlayerAccountErrorExecuteCloudScript : GameEnginePlayerAccountError
{
	public GameEnginePlayerAccountErrorExecuteCloudScript(string message) : base(message)
	{
	}

	public GameEnginePlayerAccountErrorExecuteCloudScript(PlayFabError error) : base(error)
	{
	}

	public GameEnginePlayerAccountErrorExecuteCloudScript(ScriptExecutionError error) : base(error.Error + ": " + error.Message)
	{
	}
}

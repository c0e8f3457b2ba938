using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// A cloud-script call that failed: either the call itself (playFabError) or the script, which
/// reports its own error.
/// </summary>
public class GameEnginePlayerAccountErrorExecuteCloudScript : GameEnginePlayerAccountError
{
	public string functionName;
	public ScriptExecutionError scriptError;

	public GameEnginePlayerAccountErrorExecuteCloudScript(string _functionName, string message) : base(message)
	{
		functionName = _functionName;
	}

	public GameEnginePlayerAccountErrorExecuteCloudScript(string _functionName, PlayFabError error) : base(error)
	{
		functionName = _functionName;
	}

	public GameEnginePlayerAccountErrorExecuteCloudScript(string _functionName, ScriptExecutionError error) : base(error.Error + ": " + error.Message)
	{
		functionName = _functionName;
		scriptError = error;
	}
}

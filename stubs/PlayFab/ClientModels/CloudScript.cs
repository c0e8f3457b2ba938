// Stand-in for the PlayFab SDK: cloud script models of the client API.
namespace PlayFab.ClientModels
{
	public class ExecuteCloudScriptRequest
	{
		public string FunctionName;
		public object FunctionParameter;
	}

	public class ScriptExecutionError
	{
		public string Error;
		public string Message;
	}

	public class ExecuteCloudScriptResult
	{
		public object FunctionResult;
		public ScriptExecutionError Error;
	}
}

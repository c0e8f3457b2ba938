// Stand-in for the PlayFab SDK: cloud script models of the client API.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
	public class ExecuteCloudScriptRequest
	{
		public string FunctionName;
		public object FunctionParameter;
		public bool? GeneratePlayStreamEvent;
	}

	public class ScriptExecutionError
	{
		public string Error;
		public string Message;
		public string StackTrace;
	}

	public class LogStatement
	{
	}

	public class ExecuteCloudScriptResult
	{
		public string FunctionName;
		public object FunctionResult;
		public ScriptExecutionError Error;
		public List<LogStatement> Logs;
	}
}

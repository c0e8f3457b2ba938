/// <summary>
/// A cloud-script call that ran; what the function returned is handed on as a dictionary beside
/// this.
/// </summary>
public class GameEnginePlayerAccountExecuteCloudScriptResult
{
}

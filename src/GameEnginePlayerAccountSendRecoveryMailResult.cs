/// <summary>
/// The recovery mail went out.
/// </summary>
public class GameEnginePlayerAccountSendRecoveryMailResult
{
}

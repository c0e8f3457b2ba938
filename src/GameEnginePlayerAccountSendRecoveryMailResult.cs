/// <summary>
/// The recovery mail went out to this address.
/// </summary>
public class GameEnginePlayerAccountSendRecoveryMailResult
{
	public string email;
}

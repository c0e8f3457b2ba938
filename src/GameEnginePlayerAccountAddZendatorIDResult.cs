/// <summary>
/// A Zendator ID (user name, password and e-mail) added to the account.
/// </summary>
public class GameEnginePlayerAccountAddZendatorIDResult
{
	public string userName;
	public string email;
}

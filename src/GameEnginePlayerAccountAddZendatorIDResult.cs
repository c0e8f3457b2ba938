/// <summary>
/// A Zendator ID (user name, password and e-mail) was added to the account.
/// </summary>
public class GameEnginePlayerAccountAddZendatorIDResult
{
}

using PlayFab;

/// <summary>
/// A purchase that did not go through: refused by the backend (e.g. not enough coins) or not paid
/// in the store.
/// </summary>
public class GameEnginePlayerAccountErrorPurchase : GameEnginePlayerAccountError
{
	public GameEnginePlayerAccountErrorPurchase(string message) : base(message)
	{
	}

	public GameEnginePlayerAccountErrorPurchase(PlayFabError error) : base(error)
	{
	}
}

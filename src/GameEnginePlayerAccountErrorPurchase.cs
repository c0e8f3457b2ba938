using PlayFab;

/// <summary>
/// A purchase that did not go through: refused by the backend (e.g. not enough coins) or not paid
/// in the store.
/// </summary>
public class GameEnginePlayerAccountErrorPurchase : GameEnginePlayerAccountError
{
	public GameEngineItemDefinition item;
	public string storeFailureReason;

	public GameEnginePlayerAccountErrorPurchase(GameEngineItemDefinition _item, string message) : base(message)
	{
		item = _item;
	}

	public GameEnginePlayerAccountErrorPurchase(GameEngineItemDefinition _item, PlayFabError error) : base(error)
	{
		item = _item;
	}
}

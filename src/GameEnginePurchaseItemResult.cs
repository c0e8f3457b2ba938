using System.Collections.Generic;
using PlayFab.ClientModels;

/// <summary>
/// A purchase that went through: the item bought and the inventory entries it added.
/// </summary>
public class GameEnginePurchaseItemResult
{
	public GameEngineItemDefinition item;
	public List<ItemInstance> items = new List<ItemInstance>();
	public GameEngineInAppPurchaseProductResult productResult;
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every item the game knows, by id.
/// </summary>
public class GameEngineItems<T> : GameEngineSingleton<T> where T : MonoBehaviour
{
	public List<GameEngineItemDefinition> items = new List<GameEngineItemDefinition>();

	public void AddItem(GameEngineItemDefinition item)
	{
		if (item != null && !items.Contains(item))
		{
			items.Add(item);
		}
	}

	/// <summary>
	/// Finds an item by its id or by its in-app product id; null when none has it.
	/// </summary>
	public GameEngineItemDefinition GetItemDefinitionByID(string id)
	{
		if (string.IsNullOrEmpty(id))
		{
			return null;
		}
		foreach (GameEngineItemDefinition item in items)
		{
			if (item != null && (item.itemID == id || item.inAppProductId == id))
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Says what it takes to get the item: the rank it needs, its price, or that it is free.
	/// </summary>
	public string GetUnlockTextForItem(GameEngineItemDefinition item)
	{
		if (item == null)
		{
			return string.Empty;
		}
		if (item.itemCustomStoreData != null && item.itemCustomStoreData.ContainsKey("Rank"))
		{
			return "Reach rank " + item.itemCustomStoreData["Rank"];
		}
		if (item.IsInAppPurchase())
		{
			return "Available in the shop";
		}
		if (item.prices != null && item.prices.purchasePrice > 0)
		{
			return "Buy for " + item.prices.purchasePrice + " " + item.prices.virtualCurrency;
		}
		return "Free";
	}

	/// <summary>
	/// Called by the player account once the catalog has arrived. The items carry their own
	/// prices, so nothing needs to be taken over from it.
	/// </summary>
	public void OnCatalogItemsReceived()
	{
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An item of the store or a reward. It is bought for real money when it has an in-app product
/// id, otherwise for virtual currency at its prices. The catalog can add custom data (e.g. "Rank",
/// the rank needed to buy it) and the currencies a purchase grants.
/// </summary>
public class GameEngineItemDefinition : ScriptableObject
{
	public string itemID;
	public string itemName;
	public string itemCategory;
	public string itemAnalyticsName;
	public string itemAnalyticsType;

	public Sprite itemSprite;
	public string itemSpriteText;
	public Color itemSpriteTextColor = Color.white;

	/// <summary>
	/// Buying this item does not change the spins, so they are not fetched again.
	/// </summary>
	public bool omitSpinUpdate;

	public string inAppProductId;
	public GameEngineStoreItemPrices prices = new GameEngineStoreItemPrices();

	public Dictionary<string, object> itemCustomStoreData = new Dictionary<string, object>();
	public Dictionary<string, uint> bundledVirtualCurrencies = new Dictionary<string, uint>();

	public bool IsInAppPurchase()
	{
		return !string.IsNullOrEmpty(inAppProductId);
	}

	/// <summary>
	/// Whether the item is for sale at these prices (its own when none are given): for real money,
	/// or for a virtual currency.
	/// </summary>
	public virtual bool CanPurchaseItem(GameEngineStoreItemPrices prices = null)
	{
		if (IsInAppPurchase())
		{
			return true;
		}
		return CanPurchasableWithVirtualCurrency(prices);
	}

	/// <summary>
	/// Whether the item has a virtual-currency price, in one of virtualCurrencies when given.
	/// </summary>
	public virtual bool CanPurchasableWithVirtualCurrency(GameEngineStoreItemPrices prices = null, List<string> virtualCurrencies = null)
	{
		GameEngineStoreItemPrices itemPrices = prices != null ? prices : this.prices;
		if (itemPrices == null || string.IsNullOrEmpty(itemPrices.virtualCurrency) || itemPrices.purchasePrice < 0)
		{
			return false;
		}
		if (virtualCurrencies != null && !virtualCurrencies.Contains(itemPrices.virtualCurrency))
		{
			return false;
		}
		return true;
	}
}

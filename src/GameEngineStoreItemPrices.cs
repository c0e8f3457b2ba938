using System;

/// <summary>
/// An item's price in virtual currency: purchasePrice units of virtualCurrency (e.g. "CN" for
/// coins). A price of 0 makes the item free.
/// </summary>
[Serializable]
public class GameEngineStoreItemPrices
{
	public int purchasePrice;
	public string virtualCurrency = "CN";
}

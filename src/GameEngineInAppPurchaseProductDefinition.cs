using System;
using UnityEngine.Purchasing;

/// <summary>
/// A product the game sells for real money, with the price it is listed at in the store.
/// </summary>
[Serializable]
public class GameEngineInAppPurchaseProductDefinition
{
	public string productId;
	public ProductType productType = ProductType.Consumable;
	public decimal price;
	public string isoCurrencyCode = "USD";

	/// <summary>
	/// The product kind as analytics names it.
	/// </summary>
	public string productTypeTag
	{
		get
		{
			switch (productType)
			{
				case ProductType.NonConsumable: return "non_consumable";
				case ProductType.Subscription: return "subscription";
				default: return "consumable";
			}
		}
	}

	public GameEngineInAppPurchaseProductDefinition()
	{
	}

	public GameEngineInAppPurchaseProductDefinition(string _productId, ProductType _productType, decimal _price)
	{
		productId = _productId;
		productType = _productType;
		price = _price;
	}
}

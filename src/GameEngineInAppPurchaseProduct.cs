using UnityEngine.Purchasing;

/// <summary>
/// A product as the store lists it, with its price formatted for the player.
/// </summary>
public class GameEngineInAppPurchaseProduct
{
	public GameEngineInAppPurchaseProductDefinition definition;
	public Product product;

	public string identifier
	{
		get { return definition.productId; }
	}

	public string formattedPrice
	{
		get { return product.metadata.localizedPriceString; }
	}
}

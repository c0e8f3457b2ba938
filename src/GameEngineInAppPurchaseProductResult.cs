using UnityEngine.Purchasing;

/// <summary>
/// A paid store purchase with its receipt.
/// </summary>
public class GameEngineInAppPurchaseProductResult
{
	public string productId;
	public Product product;
	public GameEngineInAppPurchaseProductDefinition productDefinition;
	public string receipt;
	public string signature;
}

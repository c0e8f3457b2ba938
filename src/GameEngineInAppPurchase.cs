using System;
using System.Collections.Generic;
using PlayFab.Json;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Real-money purchases through the store's billing. The products are listed in the store when the
/// component wakes; a purchase ends in productPurchasedEvent when paid, or in the failure callback.
/// </summary>
public class GameEngineInAppPurchase : GameEngineSingleton<GameEngineInAppPurchase>
{

	public static event Action<GameEngineInAppPurchaseProductResult> productPurchasedEvent;

	/// <summary>
	/// The products for sale; index 0 is the one the header's "become a pro" dialog offers.
	/// </summary>
	public List<GameEngineInAppPurchaseProductDefinition> productDefinitions = new List<GameEngineInAppPurchaseProductDefinition>()
	{
		new GameEngineInAppPurchaseProductDefinition("com.zendator.rb.removeads", ProductType.NonConsumable, 2.99m),
		new GameEngineInAppPurchaseProductDefinition("com.zendator.rb.coinpack", ProductType.Consumable, 0.99m)
	};

	List<GameEngineInAppPurchaseProduct> products = new List<GameEngineInAppPurchaseProduct>();
	bool purchaseInProgress;

	public override void Awake()
	{
		base.Awake();
		ListProducts();
	}

	/// <summary>
	/// Lists every product definition in the store and keeps the store's products.
	/// </summary>
	public void ListProducts()
	{
		products.Clear();
		foreach (GameEngineInAppPurchaseProductDefinition definition in productDefinitions)
		{
			if (definition == null || string.IsNullOrEmpty(definition.productId))
			{
				continue;
			}
			Product product = BillingStore.GetProduct(definition.productId);
			if (product == null)
			{
				product = BillingStore.AddProduct(definition.productId, definition.productType, definition.price, definition.isoCurrencyCode);
			}
			products.Add(new GameEngineInAppPurchaseProduct { definition = definition, product = product });
		}
	}

	public GameEngineInAppPurchaseProduct GetProductByIdentifier(string id)
	{
		foreach (GameEngineInAppPurchaseProduct product in products)
		{
			if (product.identifier == id)
			{
				return product;
			}
		}
		return null;
	}

	/// <summary>
	/// In-app purchases are offered when the store has something to sell.
	/// </summary>
	public bool ShouldShowInApps()
	{
		foreach (GameEngineInAppPurchaseProduct product in products)
		{
			if (product.product.availableToPurchase)
			{
				return true;
			}
		}
		return false;
	}

	public void PurchaseProduct(int index)
	{
		if (index < 0 || index >= productDefinitions.Count)
		{
			Debug.LogWarning("GameEngineInAppPurchase: no product at index " + index);
			return;
		}
		PurchaseProduct(productDefinitions[index].productId);
	}

	/// <summary>
	/// Buys a product in the store; one purchase at a time.
	/// </summary>
	public void PurchaseProduct(string productId, Action<GameEngineInAppPurchaseProductResult> onPurchased = null, Action<string> onFailed = null)
	{
		GameEngineInAppPurchaseProduct storeProduct = GetProductByIdentifier(productId);
		if (storeProduct == null)
		{
			ReportFailure(productId, "ProductUnavailable", onFailed);
			return;
		}
		if (purchaseInProgress)
		{
			ReportFailure(productId, "ExistingPurchasePending", onFailed);
			return;
		}

		purchaseInProgress = true;
		GameEngineSingleton<GameEngineAnalytics>.Instance.PurchaseRequest(productId);
		BillingStore.Purchase(productId, (Product product) =>
		{
			purchaseInProgress = false;
			GameEngineInAppPurchaseProductResult result = new GameEngineInAppPurchaseProductResult();
			result.productId = productId;
			result.product = product;
			result.productDefinition = storeProduct.definition;
			result.receipt = product.receipt;
			result.signature = ReceiptSignature(product.receipt);
			OnProductPurchased(result);
			if (onPurchased != null)
			{
				onPurchased(result);
			}
		}, (Product product, PurchaseFailureReason reason) =>
		{
			purchaseInProgress = false;
			ReportFailure(productId, reason.ToString(), onFailed);
		});
	}

	/// <summary>
	/// Asks the store for the kept products bought earlier and owns them again.
	/// </summary>
	public void RestorePurchases()
	{
		BillingStore.RestoreTransactions((Product product) =>
		{
			GameEngineInAppPurchaseProduct storeProduct = GetProductByIdentifier(product.definition.id);
			GameEngineInAppPurchaseProductResult result = new GameEngineInAppPurchaseProductResult();
			result.productId = product.definition.id;
			result.product = product;
			result.productDefinition = storeProduct != null ? storeProduct.definition : null;
			result.receipt = product.receipt;
			result.signature = ReceiptSignature(product.receipt);
			OnProductPurchased(result);
		}, (bool success) =>
		{
			Debug.Log("Restore purchases " + (success ? "finished" : "failed"));
		});
	}

	void OnProductPurchased(GameEngineInAppPurchaseProductResult result)
	{
		GameEngineSingleton<GameEngineAnalytics>.Instance.PurchaseSuccess(result, result.receipt, result.signature);
		if (productPurchasedEvent != null)
		{
			productPurchasedEvent(result);
		}
	}

	void ReportFailure(string productId, string reason, Action<string> onFailed)
	{
		GameEngineSingleton<GameEngineAnalytics>.Instance.PurchaseFailed(productId, reason);
		if (onFailed != null)
		{
			onFailed(reason);
		}
	}

	static string ReceiptSignature(string receipt)
	{
		if (string.IsNullOrEmpty(receipt))
		{
			return null;
		}
		Dictionary<string, object> fields = JsonWrapper.DeserializeObject<Dictionary<string, object>>(receipt);
		object signature;
		return fields != null && fields.TryGetValue("Signature", out signature) && signature != null ? signature.ToString() : null;
	}
}

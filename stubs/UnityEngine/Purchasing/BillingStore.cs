// Stand-in for the app store's billing behind Unity IAP: product listings, and purchases that answer
// unpaid (failed) unless a test's own call to SetPaysForTests(true) makes them pay.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Purchasing
{
	public static class BillingStore
	{
		static readonly Dictionary<string, Product> listings = new Dictionary<string, Product>();
		static readonly Dictionary<string, string> issuedReceipts = new Dictionary<string, string>();
		static readonly List<string> ownedProducts = new List<string>();
		static bool paysForTests;
		static int orders;
		// How long the store's payment sheet stays on screen before the player answers it.
		const float kSheetSeconds = 1f;

		/// <summary>
		/// Only tests call this: with true, purchases are paid; the store otherwise answers unpaid.
		/// </summary>
		public static void SetPaysForTests(bool pays)
		{
			paysForTests = pays;
		}

		/// <summary>
		/// Lists a product in the store with its price, as the store console does.
		/// </summary>
		public static Product AddProduct(string id, ProductType type, decimal price, string isoCurrencyCode)
		{
			string currency = string.IsNullOrEmpty(isoCurrencyCode) ? "USD" : isoCurrencyCode;
			ProductMetadata metadata = new ProductMetadata(FormatPrice(price, currency), currency, price);
			Product product = new Product(new ProductDefinition(id, type), metadata);
			listings[id] = product;
			return product;
		}

		public static Product GetProduct(string id)
		{
			Product product;
			return id != null && listings.TryGetValue(id, out product) ? product : null;
		}

		public static string FormatPrice(decimal price, string isoCurrencyCode)
		{
			string symbol;
			switch (isoCurrencyCode)
			{
				case "USD": symbol = "$"; break;
				case "EUR": symbol = "€"; break;
				case "GBP": symbol = "£"; break;
				default: symbol = isoCurrencyCode + " "; break;
			}
			return symbol + price.ToString("0.00", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Buys a product: prints the attempt and answers on the next frame, paid or failed.
		/// </summary>
		public static void Purchase(string productId, Action<Product> onPurchased, Action<Product, PurchaseFailureReason> onFailed)
		{
			Product product = GetProduct(productId);
			Action answer;
			if (product == null || !product.availableToPurchase)
			{
				Console.WriteLine("[purchase] " + productId + ": not available in the store");
				answer = () => onFailed(product, PurchaseFailureReason.ProductUnavailable);
			}
			else if (!paysForTests)
			{
				Console.WriteLine("[purchase] " + productId + " for " + product.metadata.localizedPriceString + ": unpaid, failed");
				answer = () => onFailed(product, PurchaseFailureReason.PaymentDeclined);
			}
			else
			{
				orders++;
				string orderId = "GPA." + orders.ToString("0000");
				string signature = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
				product.transactionID = orderId;
				product.receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"" + orderId + "\",\"Payload\":{\"productId\":\"" + productId + "\",\"orderId\":\"" + orderId + "\"},\"Signature\":\"" + signature + "\"}";
				issuedReceipts[signature] = productId;
				if (product.definition.type != ProductType.Consumable && !ownedProducts.Contains(productId))
				{
					ownedProducts.Add(productId);
				}
				Console.WriteLine("[purchase] " + productId + " for " + product.metadata.localizedPriceString + ": paid, order " + orderId);
				answer = () => onPurchased(product);
			}
			if (product != null && product.availableToPurchase)
			{
				// The game sits paused behind the payment sheet: its frames stop, the real-time clock runs on.
				Time.unscaledTimeValue += kSheetSeconds;
			}
			GameEngineSingleton<GameEngineMainThreadInvoke>.Instance.InvokeOnMainThread(answer);
		}

		/// <summary>
		/// Hands back the products bought earlier that are kept (not consumed).
		/// </summary>
		public static void RestoreTransactions(Action<Product> onRestored, Action<bool> onDone)
		{
			List<Product> restored = new List<Product>();
			foreach (string id in ownedProducts)
			{
				restored.Add(listings[id]);
			}
			Console.WriteLine("[purchase] restore: " + restored.Count + " product(s)");
			GameEngineSingleton<GameEngineMainThreadInvoke>.Instance.InvokeOnMainThread(() =>
			{
				foreach (Product product in restored)
				{
					onRestored(product);
				}
				onDone(true);
			});
		}

		/// <summary>
		/// The store's receipt check: the signature must be one this store issued.
		/// </summary>
		public static bool VerifyReceipt(string receiptJson, string signature, out string productId)
		{
			productId = null;
			if (string.IsNullOrEmpty(signature) || string.IsNullOrEmpty(receiptJson) || !receiptJson.Contains(signature))
			{
				return false;
			}
			return issuedReceipts.TryGetValue(signature, out productId);
		}
	}
}

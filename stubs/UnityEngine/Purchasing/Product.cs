// Stand-in for Unity IAP (UnityEngine.Purchasing): products, their definitions and store metadata.
using System;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}

	/// <summary>
	/// Only two of Unity IAP's failure reasons exist here; Unity also has UserCancelled,
	/// PurchasingUnavailable, Unknown and others.
	/// </summary>
	public enum PurchaseFailureReason
	{
		ProductUnavailable,
		PaymentDeclined
	}

	public class ProductDefinition
	{
		public string id;
		public string storeSpecificId;
		public ProductType type;

		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			storeSpecificId = id;
			this.type = type;
		}
	}

	public class ProductMetadata
	{
		public string localizedPriceString;
		public string isoCurrencyCode;
		public decimal localizedPrice;

		public ProductMetadata(string priceString, string currencyCode, decimal localizedPrice)
		{
			localizedPriceString = priceString;
			isoCurrencyCode = currencyCode;
			this.localizedPrice = localizedPrice;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get; internal set; }
		public string transactionID { get; internal set; }
		public string receipt { get; internal set; }

		public Product(ProductDefinition definition, ProductMetadata metadata)
		{
			this.definition = definition;
			this.metadata = metadata;
			availableToPurchase = true;
		}
	}
}

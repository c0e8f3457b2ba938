// Stand-in for the PlayFab SDK: catalog, inventory, virtual currency and receipt models of the client API.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
	public class CatalogItemBundleInfo
	{
		public Dictionary<string, uint> BundledVirtualCurrencies;
	}

	public class CatalogItem
	{
		public string ItemId;
		public string ItemClass;
		public string DisplayName;
		public string CatalogVersion;
		public Dictionary<string, uint> VirtualCurrencyPrices;
		public CatalogItemBundleInfo Bundle;
		public string CustomData;
	}

	/// <summary>
	/// The SDK's request carries a CatalogVersion; this one is empty, so a caller cannot pick a
	/// catalog version.
	/// </summary>
	public class GetCatalogItemsRequest
	{
	}

	public class GetCatalogItemsResult
	{
		public List<CatalogItem> Catalog;
	}

	public class ItemInstance
	{
		public string ItemId;
		public string ItemInstanceId;
		public string ItemClass;
		public string DisplayName;
		public string CatalogVersion;
		public DateTime? PurchaseDate;
		public string UnitCurrency;
		public uint UnitPrice;
	}

	public class GetUserInventoryRequest
	{
	}

	public class GetUserInventoryResult
	{
		public List<ItemInstance> Inventory;
		public Dictionary<string, int> VirtualCurrency;
	}

	public class PurchaseItemRequest
	{
		public string ItemId;
		public string VirtualCurrency;
		public int Price;
	}

	public class PurchaseItemResult
	{
		public List<ItemInstance> Items;
	}

	public class AddUserVirtualCurrencyRequest
	{
		public string VirtualCurrency;
		public int Amount;
	}

	public class ModifyUserVirtualCurrencyResult
	{
		public string VirtualCurrency;
		public int Balance;
	}

	public class ValidateGooglePlayPurchaseRequest
	{
		public string ReceiptJson;
		public string Signature;
		public string CurrencyCode;
		public uint? PurchasePrice;
	}

	public class PurchaseReceiptFulfillment
	{
		public List<ItemInstance> FulfilledItems;
	}

	public class ValidateGooglePlayPurchaseResult
	{
		public List<PurchaseReceiptFulfillment> Fulfillments;
	}
}

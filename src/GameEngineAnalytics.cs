/*
 * Wraps the GameAnalytics SDK behind one gate shared by every reporting method. Nothing happens
 * when analytics are disabled in the game profile; an optional debug log comes next; the SDK call
 * is then skipped in debug builds, and in the editor unless editor sending is enabled. Awake
 * creates the SDK object only outside debug builds. Purchase methods also write the result to the
 * player account before that gate. The currency and custom-dimension methods fill in missing names
 * and skip repeats before reporting.
 */
using GameAnalyticsSDK;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

[Prefab]
public class GameEngineAnalytics : GameEngineSingleton<GameEngineAnalytics>
{
    public GameAnalytics gameAnalyticsPrefab = null;

    /// <summary>
    /// Stays null in debug builds, where every method returns before reaching the SDK.
    /// </summary>
    GameAnalytics gameAnalytics = null;

    /// <summary>
    /// Last value kept for each of the three dimensions, compared by SetCustomDimension to skip
    /// unchanged values.
    /// </summary>
    string customDimension01 = string.Empty;
    string customDimension02 = string.Empty;
    string customDimension03 = string.Empty;

    public void Awake()
    {
        if (GameProfile.Instance.isDebugBuild == false)
        {
            gameAnalytics = GameObject.Instantiate(gameAnalyticsPrefab.gameObject).GetComponent<GameAnalytics>();
            GameAnalytics.Initialize();
        }
        else
        {
            gameAnalytics = null;
        }
    }
    public void PurchaseSuccess(GameEngineInAppPurchaseProductResult purchaseResult, String receipt, String signature = null)
    {
        if (GameProfile.Instance.disableAnalytics) return;

        string itemName = purchaseResult.productId;
        // Reports the catalog item name when the product id matches a definition, otherwise the
        // raw product id.
        GameEngineItemDefinition itemDefinition = Items.Instance.GetItemDefinitionByID(itemName);
        if(itemDefinition != null)
        {
            itemName = itemDefinition.itemName;
        }

        if (GameProfile.Instance.debugAnalytics) Debug.Log("GameEngineAnalytics: PurchaseSuccess for " + itemName);

        // Written before the editor and debug-build check, so the account record is kept even when
        // the SDK event is skipped.
        PlayerAccount.Instance.WritePurchaseEvent(true, purchaseResult.productId, "IAP, Success");

        if ((Application.isEditor == true && GameProfile.Instance.sendAnalyticsInEditorMode == false) || GameProfile.Instance.isDebugBuild == true) return;

        // The decimal localized price is sent in cents: 4.99 times 100 is 499. The cast truncates
        // any fraction left over.
        GameAnalytics.NewBusinessEventGooglePlay(purchaseResult.product.metadata.isoCurrencyCode, (int)(purchaseResult.product.metadata.localizedPrice * 100), purchaseResult.productDefinition.productTypeTag, itemName, "Shop", receipt, signature);
        // Goes through DesignEvent, which repeats the same checks.
        GameEngineAnalytics.Instance.DesignEvent("Purchase:Success:" + purchaseResult.productId);
    }
    public void PurchaseFailed(string product, string reason)
    {
        if (GameProfile.Instance.disableAnalytics) return;

        PlayerAccount.Instance.WritePurchaseEvent(false, product, "IAP, " + reason);

        if ((Application.isEditor == true && GameProfile.Instance.sendAnalyticsInEditorMode == false) || GameProfile.Instance.isDebugBuild == true) return;

        GameEngineAnalytics.Instance.DesignEvent("Purchase:Failed:" + reason + ":" + product);
    }
    public void PurchaseRequest(string product)
    {
        if (GameProfile.Instance.disableAnalytics) return;

        if ((Application.isEditor == true && GameProfile.Instance.sendAnalyticsInEditorMode == false) || GameProfile.Instance.isDebugBuild == true) return;

        GameEngineAnalytics.Instance.DesignEvent("Purchase:Request:" + product);
    }
    public void VirtualCurrencyChanged(int amount, string currency, GameEngineItemDefinition item = null, string itemType = null, string itemName = null)
    {
        if (GameProfile.Instance.disableAnalytics) return;

        // The name falls back from itemName to the item's analytics name, then its plain name, and
        // finally "Unspecified" with a warning.
        string tmpItemName = itemName;
        if (String.IsNullOrEmpty(tmpItemName))
        {
            if(item != null)
            {
                tmpItemName = item.itemAnalyticsName;
                if (String.IsNullOrEmpty(tmpItemName))
                {
                    tmpItemName = item.itemName;
                }
            }
            if(String.IsNullOrEmpty(tmpItemName))
            {
                Debug.LogWarning("GameEngineAnalytics: UseVirtualCurrency, itemName = null");
                tmpItemName = "Unspecified";
            }
        }
        string tmpItemType = itemType;
        // The type follows the same chain: itemType, the item's analytics type, its category, then
        // "Unspecified".
        if (String.IsNullOrEmpty(tmpItemType))
        {
            if (item != null)
            {
                tmpItemType = item.itemAnalyticsType;
                if (String.IsNullOrEmpty(tmpItemType))
                {
                    tmpItemType = item.itemCategory;
                }
            }
            if (String.IsNullOrEmpty(tmpItemType))
            {
                Debug.LogWarning("GameEngineAnalytics: UseVirtualCurrency, itemType = null");
                tmpItemType = "Unspecified";
            }
        }

        if (GameProfile.Instance.debugAnalytics) Debug.Log("GameEngineAnalytics: VirtualCurrencyChanged for " + currency + " " + amount + " type: " + tmpItemType + ", item: " + tmpItemName);

        if ((Application.isEditor == true && GameProfile.Instance.sendAnalyticsInEditorMode == false) || GameProfile.Instance.isDebugBuild == true) return;


        // The sign picks the flow and the magnitude is sent: 100 is a 100 Source, -50 a 50 Sink,
        // and 0 a 0 Sink.
        GameAnalytics.NewResourceEvent((amount > 0 ? GAResourceFlowType.Source : GAResourceFlowType.Sink), currency, Math.Abs(amount), tmpItemType, tmpItemName);
    }
    public void AddVirtualCurrency(GameEngineItemDefinition purchasedItem, string itemType = null)
    {
        if (purchasedItem != null)
        {
            if (purchasedItem.bundledVirtualCurrencies != null)
            {
                foreach (KeyValuePair<string, uint> bundledVirtualCurrency in purchasedItem.bundledVirtualCurrencies)
                {
                    string currencyName = bundledVirtualCurrency.Key;
                    uint amount = bundledVirtualCurrency.Value;

                    // Each bundled amount is reported as a positive gain, so every currency in the
                    // bundle becomes a Source event tagged with the item.
                    GameEngineSingleton<GameEngineAnalytics>.Instance.VirtualCurrencyChanged((int)amount, currencyName, purchasedItem);
                }
            }
        }
    }
    public void SetCustomDimension(int index, string value)
    {
        if (index < 1 || index > 3) return;

        // The cache is updated before the disabled and editor checks, so a value set while sending
        // is off is not resent later unless it changes.
        switch (index)
        {
            case 1: if (customDimension01 == value) return; customDimension01 = value; break;
            case 2: if (customDimension02 == value) return; customDimension02 = value; break;
            case 3: if (customDimension03 == value) return; customDimension03 = value; break;
        }

        if (GameProfile.Instance.disableAnalytics) return;

        if (GameProfile.Instance.debugAnalytics) Debug.Log("GameEngineAnalytics: SetCustomDimension" + index + " -> " + value);

        if ((Application.isEditor == true && GameProfile.Instance.sendAnalyticsInEditorMode == false) || GameProfile.Instance.isDebugBuild == true) return;

        switch (index)
        {
            case 1: GameAnalytics.SetCustomDimension01(value); break;
            case 2: GameAnalytics.SetCustomDimension02(value); break;
            case 3: GameAnalytics.SetCustomDimension03(value); break;
        }
    }
    public void DesignEvent(string path)
    {
        if (GameProfile.Instance.disableAnalytics) return;

        if (GameProfile.Instance.debugAnalytics) Debug.Log("GameEngineAnalytics: DesignEvent: " + path);

        if ((Application.isEditor == true && GameProfile.Instance.sendAnalyticsInEditorMode == false) || GameProfile.Instance.isDebugBuild == true) return;

        GameAnalytics.NewDesignEvent(path);
    }
    /// <summary>
    /// Uses the same three checks as the overload above and attaches a numeric value to the event
    /// path.
    /// </summary>
    public void DesignEvent(string path, float value)
    {
        if (GameProfile.Instance.disableAnalytics) return;

        if (GameProfile.Instance.debugAnalytics) Debug.Log("GameEngineAnalytics: DesignEvent: " + path + " -> " + value);

        if ((Application.isEditor == true && GameProfile.Instance.sendAnalyticsInEditorMode == false) || GameProfile.Instance.isDebugBuild == true) return;

        GameAnalytics.NewDesignEvent(path, value);
    }
}

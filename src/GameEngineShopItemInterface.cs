/*
 * Host contract for shop items: supplies the hosting menu and receives purchase and
 * insufficient-funds outcomes.
 */
using UnityEngine;

public interface GameEngineShopItemInterface
{
    Menu ShopItemInterfaceGetShopHostingMenu();
    void ShopItemInterfaceOnInsufficientFunds(GameEngineShopItem item, string currency, int amount);
    void ShopItemInterfaceOnItemPurchased(GameEngineShopItem item);
}

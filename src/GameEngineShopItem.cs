using UnityEngine;

/// <summary>
/// An item offered in a shop menu; the menu hosting it is told about purchases through
/// GameEngineShopItemInterface.
/// </summary>
public class GameEngineShopItem : MonoBehaviour
{
}

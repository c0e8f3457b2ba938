using UnityEngine;

/// <summary>
/// A scroll view that comes to rest on one of its entries; the selection is asked from an
/// IGameEngineSnapScrollViewSelection.
/// </summary>
public class GameEngineSnapScrollView : MonoBehaviour
{
}

using UnityEngine;

/// <summary>
/// Popup shown over a menu when the player cannot pay for something.
/// </summary>
public class GameEngineOutOfCoinsPopup : GameEngineMenu
{
}

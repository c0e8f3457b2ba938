using UnityEngine;

/// <summary>
/// Popup shown over a menu when the player cannot pay for something.
/// </summary>
public class GameEngineOutOfCoinsPopup : GameEngineMenu
{
	public override void UpdateAutoplay()
	{
		base.UpdateAutoplay();
		OnBackClicked();
	}

	public void OnBackClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		if (IsOpen && menuManager != null && menuManager.CurrentMenu == this)
		{
			menuManager.PopMenu();
		}
	}
}

using UnityEngine;

/// <summary>
/// The studio's other games, pushed over the main menu.
/// </summary>
public class GameEngineMoreGamesMenu : GameEngineMenu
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

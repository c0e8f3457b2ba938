using UnityEngine;
using Xunit;

public class SettingsTests
{
	[Fact]
	public void EachSettingChangedIsKeptAfterARestart()
	{
		GameRun run = new GameRun();
		run.Do("click MenuMain.OnSettingsClicked", "wait 0.3");
		string screen = run.Screen();
		Assert.Matches("labelPlayerName: Biker\\d+", screen);
		Assert.Contains("OnColorClicked/label: Classic", screen);
		Assert.Contains("OnTimerClicked/label: Stop watch", screen);
		Assert.Contains("OnAudioClicked/label: On", screen);

		run.Do("click MenuSettings.OnColorClicked", "click MenuSettings.OnTimerClicked", "click MenuSettings.OnAudioClicked", "click MenuSettings.OnBackClicked", "wait 0.3");
		Assert.Contains("menu: MenuMain", run.Screen());

		run = new GameRun(run.dataDir, offline: true);
		run.Do("click MenuMain.OnSettingsClicked", "wait 0.3");
		screen = run.Screen();
		Assert.Contains("labelPlayerName: Not connected to biker base", screen);
		Assert.Contains("OnColorClicked/label: Lime", screen);
		Assert.Contains("OnTimerClicked/label: Countdown", screen);
		Assert.Contains("OnAudioClicked/label: Off", screen);
		Assert.Equal(0f, AudioListener.volume);
		ColorSet lime = Scene.Colorizer.colorSets[1];
		Assert.Equal(lime.colorBack, Scene.MainCamera.backgroundColor);
		Assert.Equal(lime.colorFore, Scene.MenuManager.GetComponentInChildren<MenuSettings>().settingsColorText.color);
	}
}

/*
 * Changes colour, timer and audio in the settings menu, restarts offline on the same data folder
 * and checks that every choice is read back in labels, colours, volume and background music. It
 * then unlocks a level and starts a race to check the Countdown label.
 */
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

		// A new run on the same dataDir acts as the restart; offline, it opens with a dialog that
		// is dismissed first.
		run = new GameRun(run.dataDir, offline: true);
		run.Do("click Dialog.OnRightButton", "click MenuMain.OnSettingsClicked", "wait 0.3");
		screen = run.Screen();
		Assert.Contains("labelPlayerName: Not connected to biker base", screen);
		Assert.Contains("OnColorClicked/label: Lime", screen);
		Assert.Contains("OnTimerClicked/label: Countdown", screen);
		Assert.Contains("OnAudioClicked/label: Off", screen);
		Assert.Equal(0f, AudioListener.volume);
		// After the restart, the camera background and the settings colour label must both take
		// their colours from colorSets[1].
		ColorSet lime = Scene.Colorizer.colorSets[1];
		Assert.Equal(lime.colorBack, Scene.MainCamera.backgroundColor);
		Assert.Equal(lime.colorFore, Scene.MenuManager.GetComponentInChildren<MenuSettings>().settingsColorText.color);

		// Sound on again brings the music back.
		Assert.False(GameEngineAudio.Instance.audioSourceBackground.isPlaying);
		run.Do("click MenuSettings.OnAudioClicked");
		Assert.True(GameEngineAudio.Instance.audioSourceBackground.isPlaying);

		// With Countdown chosen, level 1's label reads the time left of its 7 s.
		GameProfile.Instance.ObfuscateAndSetStorageInt(Defs.kKeyUnlockedLevel, 1);
		run.Do("click MenuSettings.OnBackClicked", "wait 0.3", "click MenuMain.OnPlayClicked", "wait 1", "swipe left", "wait 0.5",
			"click MenuTrackSelect.OnPlayClicked", "wait 5", "tap", "wait 1");
		// The label shows 7 minus the elapsed time with two decimals, and more than 1 s must have
		// passed.
		Assert.Equal((7f - Scene.Stats.time).ToString("F"), Scene.Stats.labelTime.text);
		Assert.True(Scene.Stats.time > 1f);
	}
}

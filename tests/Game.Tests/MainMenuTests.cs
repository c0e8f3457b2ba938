using GameAnalyticsSDK;
using PlayFab.Internal;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void TheGuestIsGreetedAsBikerOverTheTitleRideThenTheHintsRotate()
	{
		GameRun run = new GameRun();
		MenuMain menuMain = Scene.MenuManager.GetComponentInChildren<MenuMain>();
		run.Do("wait 1");
		string screen = run.Screen();
		Assert.Matches("labelMessage: Welcome Biker\\d+", screen);
		Assert.DoesNotContain("MenuMain.OnLeaderboardClicked", screen);
		Assert.True(Scene.LevelManager.ShowsTitleLevel() && Scene.Driver.DemoMode);
		Assert.Equal(Scene.Driver.transform.position.x - Defs.kDemoScreenX, Scene.MainCamera.transform.position.x, 3);

		run.Do("wait 4.2");
		Assert.Contains("labelMessage: " + menuMain.messages[0], run.Screen());
		run.Do("wait 2.75");
		Assert.Contains("labelMessage: " + menuMain.messages[1], run.Screen());

		run.Do("click MenuMain.OnAskQuit", "wait 0.1");
		Assert.Contains("labelTitle: Exit " + GameEngine.buildConfiguration.appName + "?", run.Screen());
		run.Do("click Dialog.OnRightButton", "wait 0.1");
		Assert.Contains("menu: MenuMain", run.Screen());
		Assert.False(Application.quitRequested);
	}

	[Fact]
	public void OfflineTheMenuSaysNotConnectedAndLogsTheLoginFailure()
	{
		GameAnalytics.recordedEvents.Clear();
		GameRun run = new GameRun(offline: true);
		run.Do("wait 0.1");
		Assert.Contains("labelMessage: Not connected.", run.Screen());
		Assert.Contains(GameAnalytics.recordedEvents, e => e.category == "design" && e.eventId == "Login:Failed:ServiceUnavailable");
	}

	[Fact]
	public void TheLoginSubmitsTheLevelsDoneAndTheLeaderboardShowsFromTheSecondUnlock()
	{
		GameRun run = new GameRun();
		Scene.GameProfile.ObfuscateAndSetStorageInt(Defs.kKeyUnlockedLevel, 1);
		run = new GameRun(run.dataDir);
		run.Do("wait 0.1");
		string playerId = GameEngineSingleton<PlayerAccount>.Instance.userProfile.userPlayerAccountID;
		Assert.DoesNotContain("MenuMain.OnLeaderboardClicked", run.Screen());
		Assert.False(TitleBackend.GetPlayer(playerId).Statistics.ContainsKey("Levels"));

		Scene.GameProfile.ObfuscateAndSetStorageInt(Defs.kKeyUnlockedLevel, 2);
		run = new GameRun(run.dataDir);
		run.Do("wait 0.1");
		Assert.Equal(1, TitleBackend.GetPlayer(playerId).Statistics["Levels"].Value);
		run.Do("click MenuMain.OnLeaderboardClicked", "wait 0.5");
		Assert.Matches("menu: MenuLeaderboard[\\s\\S]*labelName: Biker\\d+", run.Screen());
	}
}

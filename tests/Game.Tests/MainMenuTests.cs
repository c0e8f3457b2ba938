/*
 * Drives a scripted game run through the main menu: the startup greeting over the title demo ride,
 * the rotating hints, the quit dialog, the privacy policy gate, a failed login, a too-old version,
 * level statistics sent at login, and logging in again after the server drops a session. Each
 * scenario builds a GameRun, advances time with "wait" commands, clicks handlers by name and
 * checks the text dump that Screen() returns. A new GameRun on the same dataDir keeps what the
 * previous run stored. TitleBackend holds the server side and is changed between runs to steer the
 * next login.
 */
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
		// Fetched before any waiting so that its messages list can be compared with the label once
		// the hints start.
		MenuMain menuMain = Scene.MenuManager.GetComponentInChildren<MenuMain>();
		run.Do("wait 1");
		string screen = run.Screen();
		// Guest names are "Biker" followed by digits, so a pattern is matched rather than a fixed
		// name.
		Assert.Matches("labelMessage: Welcome Biker\\d+", screen);
		// A fresh guest has no second unlock yet, so the leaderboard button is not on screen.
		Assert.DoesNotContain("MenuMain.OnLeaderboardClicked", screen);
		Assert.True(Scene.LevelManager.ShowsTitleLevel() && Scene.Driver.DemoMode);
		// During the demo ride the camera trails the driver by kDemoScreenX, compared to three
		// decimal places.
		Assert.Equal(Scene.Driver.transform.position.x - Defs.kDemoScreenX, Scene.MainCamera.transform.position.x, 3);

		// At 1 + 4.2 = 5.2 s the first hint has replaced the greeting, and at 5.2 + 2.75 = 7.95 s
		// the second one is showing.
		run.Do("wait 4.2");
		Assert.Contains("labelMessage: " + menuMain.messages[0], run.Screen());
		run.Do("wait 2.75");
		Assert.Contains("labelMessage: " + menuMain.messages[1], run.Screen());

		// The right button dismisses the exit dialog, so the menu stays and
		// Application.quitRequested remains false.
		run.Do("click MenuMain.OnAskQuit", "wait 0.1");
		Assert.Contains("labelTitle: Exit " + GameEngine.buildConfiguration.appName + "?", run.Screen());
		run.Do("click Dialog.OnRightButton", "wait 0.1");
		Assert.Contains("menu: MenuMain", run.Screen());
		Assert.False(Application.quitRequested);
	}

	[Fact]
	public void ThePolicyIsAskedAfterTheLoginUntilThisVersionIsAcceptedThenNotificationsShow()
	{
		GameRun run = new GameRun();
		// The policy is stored on the backend first, and a new run on the same dataDir then logs
		// in and reads it.
		TitleBackend.SetTitleData("PrivacyPolicy", "{\"Text\":\"We keep your progress.\",\"Version\":\"2\",\"MustAccept\":true,\"Show\":true}");
		run = new GameRun(run.dataDir);
		run.Do("wait 0.5");
		string screen = run.Screen();
		Assert.Contains("menu: Dialog", screen);
		Assert.Contains("labelText: We keep your progress.", screen);
		Assert.Matches("labelMessage: Welcome Biker\\d+", screen);
		// Notifications stay off while the policy for this version has not been accepted.
		Assert.False(Scene.MenuManager.menuMain.notificationsEnabled);

		run.Do("click Dialog.OnRightButton", "wait 0.1");
		Assert.Contains("menu: MenuMain", run.Screen());
		Assert.True(Scene.MenuManager.menuMain.notificationsEnabled);

		// Version "2" is already accepted, so the third start goes straight to the main menu with
		// notifications on.
		run = new GameRun(run.dataDir);
		run.Do("wait 0.5");
		Assert.Contains("menu: MenuMain", run.Screen());
		Assert.True(Scene.MenuManager.menuMain.notificationsEnabled);
	}

	[Fact]
	public void AFailedLoginOffersTryingAgainOrPlayingOfflineAndATooOldVersionTheDownload()
	{
		// recordedEvents is static and outlives earlier runs, so it is cleared to count only this
		// scenario's events.
		GameAnalytics.recordedEvents.Clear();
		GameRun run = new GameRun(offline: true);
		run.Do("wait 0.1");
		string screen = run.Screen();
		Assert.Contains("labelMessage: Not connected.", screen);
		Assert.Contains("menu: Dialog", screen);
		Assert.Contains("labelTitle: Not connected", screen);
		// Each login attempt records one failure event, so pressing the left button (retry) brings
		// the count to 2.
		Assert.Single(GameAnalytics.recordedEvents, e => e.eventId == "Login:Failed:ServiceUnavailable");

		run.Do("click Dialog.OnLeftButton", "wait 0.1");
		Assert.Equal(2, GameAnalytics.recordedEvents.FindAll(e => e.eventId == "Login:Failed:ServiceUnavailable").Count);
		Assert.Contains("labelTitle: Not connected", run.Screen());
		// The right button continues offline, and the track select can still be reached from the
		// main menu.
		run.Do("click Dialog.OnRightButton", "wait 0.1", "click MenuMain.OnPlayClicked", "wait 0.5");
		Assert.Contains("menu: MenuTrackSelect", run.Screen());

		// Once the backend requires version 2.0, the next login shows the update dialog, whose
		// right button opens the store URL; that is logged to the output as "[url]".
		TitleBackend.SetTitleData("RequiredGameVersion", "2.0");
		run = new GameRun(run.dataDir);
		run.Do("wait 0.1");
		Assert.Contains("labelText: This version is too old, please update to version 2.0", run.Screen());
		run.Do("click Dialog.OnRightButton");
		Assert.Contains("[url] " + GameEngine.buildConfiguration.appStoreURL, run.output.ToString());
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

		// With level 2 unlocked, the login submits Levels = 1 and the leaderboard button appears.
		Scene.GameProfile.ObfuscateAndSetStorageInt(Defs.kKeyUnlockedLevel, 2);
		run = new GameRun(run.dataDir);
		run.Do("wait 0.1");
		Assert.Equal(1, TitleBackend.GetPlayer(playerId).Statistics["Levels"].Value);
		run.Do("click MenuMain.OnLeaderboardClicked", "wait 0.5");
		// [\s\S]* lets the match run across the lines between the menu name and the row label.
		Assert.Matches("menu: MenuLeaderboard[\\s\\S]*labelName: Biker\\d+", run.Screen());
	}

	[Fact]
	public void ASessionTheServerDropsIsLoggedInAgainFromTheMainMenu()
	{
		GameRun run = new GameRun();
		run.Do("wait 1");
		string playerId = GameEngineSingleton<PlayerAccount>.Instance.userProfile.userPlayerAccountID;
		// Clearing the tickets ends the session on the server only; the client still believes it
		// is logged in.
		TitleBackend.Change(state => { state.Players[playerId].SessionTickets.Clear(); return true; });
		// The free video's reward call is refused for the dropped session.
		run.Do("click MenuHeader.OnWatchVideo", "wait 1");
		Assert.Single(TitleBackend.GetPlayer(playerId).SessionTickets);
		Assert.True(GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn());
	}
}

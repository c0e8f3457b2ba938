/*
 * Drives the game through scripted GameRun.Do steps such as wait, click and type, and checks the
 * account screens: registration and then login on a second device, a GooglePlay sign-in, the
 * header's balances and buttons, the options menu and a banned account. Results are read from the
 * text of GameRun.Screen(), from the run's output, from the backend held by TitleBackend and from
 * the game's singletons. A new GameRun given an earlier run's dataDir starts the game again on the
 * same saved data, so values written during one run are what the next one loads.
 */
using System;
using GameAnalyticsSDK;
using PlayFab.Internal;
using UnityEngine;
using Xunit;

public class AccountScreenTests
{
	/// <summary>
	/// A getter, so each use reads the current singleton rather than one captured when a run began.
	/// </summary>
	static PlayerAccount Account
	{
		get { return GameEngineSingleton<PlayerAccount>.Instance; }
	}

	[Fact]
	public void RegisteredZendatorIDLogsInOnAnotherDeviceAfterAWrongPasswordAndARecoveryMail()
	{
		GameRun guest = new GameRun();
		guest.Do("wait 0.5", "click MenuHeader.OnPlayerProfileClicked", "click MenuLoginZendator.OnShowRegisterPanel",
			"type MenuLoginZendator.inputRegisterUserName rider7", "type MenuLoginZendator.inputRegisterPassword secret12",
			"type MenuLoginZendator.inputRegisterEMail rider7@example.org", "click MenuLoginZendator.OnRegister", "wait 0.3");
		Assert.Contains("menu: MenuMain", guest.Screen());
		// Kept so the second device's login can be shown to reach this registered player and not a
		// new one.
		string playerId = Account.userProfile.userPlayerAccountID;

		// A second device on the same saved data; the registration has to be found again through
		// the login form.
		GameRun run = new GameRun(guest.dataDir, "device-2");
		run.Do("wait 0.5", "click MenuHeader.OnPlayerProfileClicked", "type MenuLoginZendator.inputLoginUserName rider7",
			"type MenuLoginZendator.inputLoginPassword wrong123", "click MenuLoginZendator.OnLogin", "wait 0.2");
		Assert.Contains("labelStatusLogin: Invalid username or password", run.Screen());

		// An address no account uses is refused first; only the registered address then sends a
		// recovery mail.
		run.Do("click MenuLoginZendator.OnShowForgotPasswordPaneFl", "type MenuLoginZendator.inputForgotPasswordEMail nobody@example.org",
			"click MenuLoginZendator.OnSend", "wait 0.2");
		Assert.Contains("labelStatusForgotPassword: No account is registered with this email address", run.Screen());
		run.Do("type MenuLoginZendator.inputForgotPasswordEMail rider7@example.org", "click MenuLoginZendator.OnSend", "wait 0.2");
		Assert.Contains("labelStatusForgotPassword: Recovery mail sent", run.Screen());
		Assert.Contains(TitleBackend.GetMails(), mail => mail.To == "rider7@example.org");
		// A second later the login panel is active again, so the correct password can be typed
		// into it without reopening it.
		run.Do("wait 1");
		Assert.True(Scene.MenuManager.menuLoginZendator.panelLogin.gameObject.activeSelf);

		run.Do("type MenuLoginZendator.inputLoginPassword secret12", "click MenuLoginZendator.OnLogin", "wait 0.2");
		Assert.Contains("menu: MenuMain", run.Screen());
		// The second device ends on the player id from the registration, as a registered account
		// rather than a guest.
		Assert.Equal(playerId, Account.userProfile.userPlayerAccountID);
		Assert.False(Account.IsGuest());
	}

	[Fact]
	public void GooglePlayShowsTheSignInErrorThenLogsInWhenSignedIn()
	{
		GameRun run = new GameRun();
		run.Do("wait 0.5", "click MenuHeader.OnPlayerProfileClicked", "click MenuLoginZendator.OnLoginGooglePlay", "wait 0.2");
		// Before GAME_SIGNIN_ID is set here, the sign-in fails and the error shows in the login
		// status label.
		Assert.Contains("labelStatusLogin: GooglePlay sign-in failed", run.Screen());

		// With the variable set, the next GooglePlay login succeeds and the account gains
		// GoogleInfo.
		Environment.SetEnvironmentVariable("GAME_SIGNIN_ID", "gp-rider");
		run.Do("click MenuLoginZendator.OnLoginGooglePlay", "wait 0.3");
		Assert.Contains("menu: MenuMain", run.Screen());
		Assert.NotNull(Account.userProfile.userAccountInfo.GoogleInfo);
	}

	[Fact]
	public void HeaderShowsBalancesRankAndOfferAndItsButtonsGrantTheVideoAndAskForPro()
	{
		GameRun first = new GameRun();
		first.Do("wait 0.5");
		// Balances, XP and the offer are written to the backend during this first run and are
		// loaded by the second run started on the same data.
		string id = Account.userProfile.userPlayerAccountID;
		TitleBackend.AddUserVirtualCurrency(id, "CN", 1000000);
		TitleBackend.AddUserVirtualCurrency(id, "CA", 2500);
		TitleBackend.Change(state =>
		{
			TitleBackend.SetStatistic(state, state.Players[id], "XP", 250);
			return true;
		});
		// The offer ends five hours from now, written as an ISO 8601 round-trip UTC time; once any
		// time has passed, the remaining time checked below starts with 04:59.
		TitleBackend.SetTitleData("ActiveOffers", "[{\"OfferID\":\"coinpack_offer\",\"EndTime\":\"" + DateTime.UtcNow.AddHours(5).ToString("o") + "\"}]");

		GameRun run = new GameRun(first.dataDir);
		run.Do("wait 0.5");
		MenuHeader header = Scene.MenuHeader;
		// 1000500 is the 1000000 credited above plus the 500 coins the player already held, while
		// CA shows only the 2500 credited; both are formatted with N0 in the current culture, as
		// the labels are.
		Assert.Equal(1000500.ToString("N0"), header.labelCoins.text);
		Assert.Equal(2500.ToString("N0"), header.labelCash.text);
		// XP 250 is 150 of the 200 that rank 1 needs: three quarters of the bar inside its border.
		Assert.Equal("1", header.rankStatus.labelRank.text);
		Assert.Equal(72f, header.xpBarFill.rect.width, 3);
		Assert.True(header.buttonOffer.gameObject.activeSelf);
		Assert.False(header.buttonLeaderboards.gameObject.activeSelf);
		Assert.StartsWith("04:59:", header.labelOfferTimeLeft.text);
		run.Do("click MenuHeader.OnOfferClicked", "wait 0.1");
		Assert.Contains("menu: MenuOfferPopup", run.Screen());

		run.Do("click MenuOfferPopup.OnCloseClicked", "click MenuHeader.OnWatchVideo", "wait 0.3");
		Assert.Equal(1000500 + Defs.kCoinsForVideo, TitleBackend.GetPlayer(id).VirtualCurrencies["CN"]);
		Assert.Equal((1000500 + Defs.kCoinsForVideo).ToString("N0"), header.labelCoins.text);

		run.Do("click MenuHeader.OnNoAdsClicked", "wait 0.1");
		Assert.Contains("labelHeader: BECOME A PRO", run.Screen());
		// Counted before the click, so only the events recorded after it are searched for the
		// failed purchase.
		int events = GameAnalytics.recordedEvents.Count;
		// The dialog's right button starts the purchase, which fails here, as the Purchase:Failed
		// event shows.
		run.Do("click Dialog.OnRightButton", "wait 0.2");
		Assert.Contains(GameAnalytics.recordedEvents.GetRange(events, GameAnalytics.recordedEvents.Count - events), e => e.ToString().Contains("Purchase:Failed"));
	}

	[Fact]
	public void OptionsMarkTheChosenQualityAndSoundAndHomeLeadsToTheGameModes()
	{
		GameRun run = new GameRun();
		// The game has no friends or wheel menu to lead to: those header buttons are not shown.
		run.Do("wait 0.5", "click MenuHeader.OnFriendsClicked", "click MenuHeader.OnWheelClicked");
		// A click on a button that is not shown does not stop the script: GameRun writes it to its
		// output and carries on with the next step.
		Assert.Contains("no active button named 'MenuHeader.OnFriendsClicked'", run.output.ToString());
		Assert.Contains("no active button named 'MenuHeader.OnWheelClicked'", run.output.ToString());
		Assert.Contains("menu: MenuMain", run.Screen());
		// Both choices are then checked in the engine singletons and in the button colors: the
		// active color for the chosen option, the inactive color for the other.
		run.Do("click MenuHeader.OnMenuOptions", "click MenuOptions.OnQualityChanged.High", "click MenuOptions.OnAudioChanged.Off");
		MenuOptions options = Scene.MenuManager.menuOptions;
		Assert.Equal(GameEngineQuality.QualityLevel.High, GameEngineSingleton<GameEngineQuality>.Instance.GetQualityLevelEnum());
		Assert.True(GameEngineSingleton<GameEngineAudio>.Instance.muteAllAudio);
		Assert.Equal("Off", Scene.AudioPlayer.GetStateAsText());
		Assert.Equal(options.colorActiveSettingsButton, options.imageQualityHigh.color);
		Assert.Equal(options.colorInactiveSettingsButton, options.imageQualityMedium.color);
		Assert.Equal(options.colorActiveSettingsButton, options.imageSoundOff.color);
		Assert.Equal(options.colorInactiveSettingsButton, options.imageSoundOn.color);

		// Home leads to the game modes, not back to the main menu the options were opened from.
		run.Do("click MenuOptions.OnHomeClicked", "wait 0.1");
		Assert.Contains("menu: MenuGameMode", run.Screen());
	}

	[Fact]
	public void GameModeRelogsWhenTheAccountIsBannedThenOffersOnlyOfflinePlay()
	{
		GameRun run = new GameRun();
		run.Do("wait 0.5", "click MenuHeader.OnMenuOptions", "click MenuOptions.OnHomeClicked", "wait 0.1");
		Assert.Contains("menu: MenuGameMode", run.Screen());

		// The ban is set on the backend only; the game first meets it when the video is watched,
		// which brings up the Not connected dialog.
		TitleBackend.SetPlayerBanned(Account.userProfile.userPlayerAccountID, true);
		run.Do("click MenuHeader.OnWatchVideo", "wait 0.3");
		Assert.Contains("labelTitle: Not connected", run.Screen());
		// Confirming the dialog logs the player out and returns to the main menu.
		run.Do("click Dialog.OnRightButton", "wait 0.1");
		Assert.Contains("menu: MenuMain", run.Screen());
		Assert.False(Account.IsUserLoggedIn());

		// Back from the options now leads to an offline-mode dialog, and the leaderboard button
		// carries an Offline label.
		run.Do("click MenuHeader.OnMenuOptions", "click MenuOptions.OnBackClicked", "wait 0.1");
		string screen = run.Screen();
		Assert.Contains("menu: Dialog", screen);
		Assert.Contains("labelHeader: OFFLINE MODE", screen);
		Assert.Contains("MenuButton.MenuLeaderboard/panelOffline/label: Offline", screen);
		// With the dialog closed, the leaderboard button refuses the click while the track
		// selection still opens.
		run.Do("click Dialog.OnLeftButton", "click MenuButton.MenuLeaderboard", "click MenuButton.MenuTrackSelect", "wait 0.1");
		Assert.Contains("'MenuButton.MenuLeaderboard' does not take clicks now", run.output.ToString());
		Assert.Contains("menu: MenuTrackSelect", run.Screen());
	}
}

/*
 * Drives the main menu: it shows the title level, logs the player in when the menu opens, and
 * routes the login result to one of two outcomes. Success leads to a welcome message, a privacy
 * policy prompt and push registration; failure leads to a dialog offering download, retry or
 * offline play. Login results and relogin requests arrive through static account events, which are
 * hooked on the first opening only, while the login status callback is hooked on every opening and
 * unhooked on closing. After a login result, a chain of Invoke calls cycles the messages array
 * through the label until CancelInvoke stops it on closing. The buttons hand off to the track
 * select, leaderboard, settings and more-games menus and hide this one.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine.UI;



public class MenuMain : Menu
{
	public Menu menuLeaderboard;
	public Menu menuTrackSelect;
	public Menu menuSettings;

	public Dialog prefabDialog;
	public Dialog prefabDialogScroll;
	public GameEngineMoreGamesMenu menuMoreGames;
	public Menu[] backToMenus;


	public Button buttonPlay;
	public Button buttonMoreGames;
	public Button buttonSettings;
	public GameObject buttonLeaderboard;
	/// <summary>
	/// Set while the quit confirmation dialog is up; both of its buttons clear it again.
	/// </summary>
	public bool quitDialogOpen;

	public bool loginAfterDisconnect;


	public Button[] buttons;

	public Animator animator;


	/// <summary>
	/// Guards the static login event subscriptions so that later openings of the menu do not add
	/// the same handlers a second time.
	/// </summary>
	private bool openedOnce;
	public AudioPlayer audioPlayer;

	public Driver driver;

	public LevelManager levelManager;

	public LeaderboardHandler leaderboardHandler;

	public Text labelMessage;

	public Colorizer colorizer;
	public string[] messages;

	/// <summary>
	/// Index of the next entry of messages to show; it wraps back to zero after the last entry.
	/// </summary>
	private int currentMessageIndex;




	/// <summary>
	/// Initializes the engine and patch singletons before the base setup runs, then starts
	/// background music at full volume and applies the current color index.
	/// </summary>
	public override void Awake()
	{
		GameEngineSingleton<GameEngine>.Initialize();
		GameEngineSingleton<GameEnginePatch>.Initialize();

		base.Awake();


		
		GameEngineSingleton<GameEngineAudio>.Instance.PlayBackgroundMusic();
		GameEngineSingleton<GameEngineAudio>.Instance.audioSourceBackground.volume = 1.0f; 
		colorizer.ApplyCurrentColorIndex();

	}


	/// <summary>
	/// Asks the level manager for the title level only when it is not already showing it, so an
	/// already shown title level is left alone on repeated openings.
	/// </summary>
	public void ShowStartLevel()
	{
		if (!levelManager.ShowsTitleLevel())
			levelManager.ShowTitleLevel();
	}

	private void ShowLeaderboardButton(bool show)
	{
		buttonLeaderboard.SetActive(show);
	}

	/// <summary>
	/// With false, every non-null entry of buttons is deactivated. With true, only play, settings
	/// and possibly more games are activated; the leaderboard button is not touched here.
	/// </summary>
	public void UpdateButtons(bool show)
	{
		if (!show)
		{
			foreach (var button in buttons)
			{
				if (button != null)
					button.gameObject.SetActive(false);
			}
			return;
		}

		// The more-games button appears only when the build supports it and the device is not an
		// Android TV.
		if (GameEngine.buildConfiguration.moreGamesSupported && !GameEngineSingleton<GameEngineDevice>.Instance.IsAndroidTV())
			buttonMoreGames.gameObject.SetActive(true);

		buttonPlay.gameObject.SetActive(true);
		buttonSettings.gameObject.SetActive(true);
	}


	/// <summary>
	/// The message cycle starts here only when a login already exists; otherwise it starts after
	/// the login result arrives in OnPlayerLoginWithResult.
	/// </summary>
	public override void OnMenuOpening()
	{
		base.OnMenuOpening();

		ShowStartLevel();

		if (GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn())
		{
			currentMessageIndex = 0;
			ShowNextMessage();
		}


		var lastLevel = levelManager.GetUnlockedLevelIndex(true);

		// The leaderboard button shows only when the unlocked level index exceeds 1: an index of 1
		// hides it, and 2 shows it.
		ShowLeaderboardButton(lastLevel> 1);

	}





	public override void Update()
	{
		base.Update();
	}

	public override void OnMenuClosed()
	{
		base.OnMenuClosed();
	}

	public override void OnMenuOpen()
	{
		base.OnMenuOpen();


		if (!openedOnce)
		{
			GameEnginePlayerAccount<PlayerAccount>.onPlayerLoginWithResult += OnPlayerLoginWithResult;
			GameEnginePlayerAccount<PlayerAccount>.onReLoginRequired += OnReLoginRequired;

			openedOnce = true;
		}
	}




	/// <summary>
	/// Success requires both a logged-in account and no error in the result. It then submits level
	/// and racing scores, greets the player by profile display name and moves on to the privacy
	/// policy step; any other case logs the error and shows the failure dialog.
	/// </summary>
	public void OnPlayerLoginWithResult(GameEnginePlayerAccountLoginResult result)
	{

		if (GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn() && result.error == null)
		{
			leaderboardHandler.SubmitLevels(false);
			levelManager.SubmitRacingScores();
			var displayName = GameEngineSingleton<PlayerAccount>.Instance.userProfile.userDisplayName;
			var profileDisplayName = GameEngineSingleton<GameProfile>.Instance.GetDisplayName(displayName);

			labelMessage.text = "Welcome " + profileDisplayName;

			OnConnectionSuccess();
		}
		else
		{
			OnConnectionFailed(result, null);

			labelMessage.text = "Not connected.";
		}

		// In both cases the message cycle begins here after 3 seconds, through ShowTutorial.
		Invoke("ShowTutorial", 3);

	}



	/// <summary>
	/// Only delays the first ShowNextMessage by another 2 seconds, so the welcome or failure text
	/// stays visible for about 5 seconds after the login result.
	/// </summary>
	void ShowTutorial()
	{

		Invoke("ShowNextMessage", 2);

	}


	/// <summary>
	/// Shows the current message, advances the index with wraparound and schedules itself again in
	/// 2.75 seconds; with three messages the label shows 0, 1, 2, 0 and so on. The array must hold
	/// at least one entry, or indexing at zero throws.
	/// </summary>
	void ShowNextMessage()
	{
		labelMessage.text = messages[currentMessageIndex];

		currentMessageIndex++;
		if (currentMessageIndex >= messages.Length)
			currentMessageIndex = 0;

		Invoke("ShowNextMessage", 2.75f);
	}





	/// <summary>
	/// An outdated version sends only its own event and returns. Otherwise the result error picks
	/// one event by precedence: banned account, then the PlayFab error code, then the error
	/// message, then Unknown.
	/// </summary>
	public void LogLoginError(GameEnginePlayerAccountLoginResult result, DisconnectCause? cause)
	{
		if (result != null && result.IsInvalidVersion())
		{
			GameEngineSingleton<GameEngineAnalytics>.Instance.DesignEvent("Login:Failed:RequiredVersion_" + GameEngineSingleton<PlayerAccount>.Instance.requiredGameVersion);
			return;
		}

		// A result error and a disconnect cause can both be present, in which case two events are
		// sent.
		if (result != null || cause != null)
		{
			if (result != null && result.error != null)
			{
				if (result.error.playFabError != null && result.error.playFabError.Error == PlayFab.PlayFabErrorCode.AccountBanned)
				{
					GameEngineSingleton<GameEngineAnalytics>.Instance.DesignEvent("Login:Failed:Banned");
				}
				else if (result.error.playFabError != null)
				{
					GameEngineSingleton<GameEngineAnalytics>.Instance.DesignEvent("Login:Failed:" + result.error.playFabError.Error.ToString());
				}
				else if (result.error.errorMessage != null)
				{
					GameEngineSingleton<GameEngineAnalytics>.Instance.DesignEvent("Login:Failed:" + result.error.errorMessage);
				}
				else
				{
					GameEngineSingleton<GameEngineAnalytics>.Instance.DesignEvent("Login:Failed:Unknown");
				}
			}
			if (cause != null)
			{
				GameEngineSingleton<GameEngineAnalytics>.Instance.DesignEvent("Login:Failed:" + cause.ToString());
			}
		}
	}

	/// <summary>
	/// A too-old version is offered the download; any other failure trying again or playing offline.
	/// </summary>
	public void OnConnectionFailed(GameEnginePlayerAccountLoginResult result, DisconnectCause? cause)
	{
		// The failure is logged to analytics before the dialog is built.
		LogLoginError(result, cause);

		Dialog dialog = Instantiate(prefabDialog.gameObject).GetComponent<Dialog>();
		if (result != null && result.IsInvalidVersion())
		{
			dialog.labelTitle.text = "New version";
			dialog.labelText.text = result.error.errorMessage;
			dialog.panelButtonLeft.SetActive(false);
			dialog.labelButtonRight.text = "DOWNLOAD";
			dialog.onRightButton = OnDownloadNewVersion;
		}
		else
		{
			dialog.labelTitle.text = "Not connected";
			dialog.labelText.text = "Could not connect to the server.";
			dialog.labelButtonLeft.text = "TRY AGAIN";
			dialog.onLeftButton = OnLoginTryAgain;
			dialog.labelButtonRight.text = "PLAY OFFLINE";
			dialog.onRightButton = OnPlayOffline;
		}
		// The right button is preselected in both variants, which is DOWNLOAD or PLAY OFFLINE.
		dialog.initialSelectedGameObject = dialog.panelButtonRight;

		menuManager.PushMenu(dialog);
	}

	
	public override void UpdateAutoplay()
	{
		base.UpdateAutoplay();
	}

	/// <summary>
	/// The privacy policy is asked for until this version of it is accepted.
	/// </summary>
	public void OnConnectionSuccess()
	{
		PlayerAccountPrivacyPolicy policy = GameEngineSingleton<PlayerAccount>.Instance.titleData.PrivacyPolicy;
		// Skips the prompt when there is no policy, when it is not to be shown, or when the flag
		// keyed by its version is stored. For version 3 the key is PolicyAccepted_Version3, so a
		// new policy version asks again.
		if (policy == null || !policy.Show || GameEngineSingleton<GameEngineStorage>.Instance.plist.getBool("PolicyAccepted_Version" + policy.Version, false))
		{
			OnVersionOk(null);
			return;
		}

		Dialog dialog = Instantiate(prefabDialogScroll.gameObject).GetComponent<Dialog>();
		dialog.labelTitle.text = "Privacy policy";
		dialog.labelText.text = policy.Text;
		dialog.labelButtonRight.text = "ACCEPT";
		// ACCEPT calls OnPlayerReady with the dialog, and that non-null dialog is what records the
		// acceptance.
		dialog.onRightButton = OnPlayerReady;
		// A mandatory policy hides the left button. An optional one offers LATER, which also
		// handles closing the dialog and continues through OnVersionOk without recording
		// acceptance.
		if (policy.MustAccept)
		{
			dialog.panelButtonLeft.SetActive(false);
		}
		else
		{
			dialog.labelButtonLeft.text = "LATER";
			dialog.onLeftButton = OnVersionOk;
			dialog.onCloseIsLeft = true;
		}
		dialog.initialSelectedGameObject = dialog.panelButtonRight;

		menuManager.PushMenu(dialog);
	}

	public void OnVersionOk(Dialog dialog)
	{
		OnPlayerReady(null);
	}

	/// <summary>
	/// A non-null dialog records acceptance of the current policy version; every path then turns
	/// notifications back on and registers for push.
	/// </summary>
	public void OnPlayerReady(Dialog dialog = null)
	{
		if (dialog != null)
		{
			GameEngineSingleton<GameEngineStorage>.Instance.plist.setBool("PolicyAccepted_Version" + GameEngineSingleton<PlayerAccount>.Instance.titleData.PrivacyPolicy.Version, true);
		} 

		notificationsEnabled = true;
		GameEngineSingleton<GameEnginePushNotification>.Instance.RegisterPushNotifications();

	}

	/// <summary>
	/// The offerwall is paused on every attempt. Notifications stay off from the login call until
	/// OnPlayerReady turns them on again.
	/// </summary>
	public void TryLogin()
	{
		GameEngineSingleton<GameEngineAds>.Instance.pauseOfferwall = true;

		if (!GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn())
		{
			notificationsEnabled = false;
			GameEngineSingleton<PlayerAccount>.Instance.Login();
		}
	}
	public void OnLoginTryAgain(Dialog dialog)
	{
		TryLogin();
	}

	public void OnPlayOffline(Dialog dialog)
	{
		// The session is invalidated and its invalid flag cleared, then play continues as a ready
		// player without any policy acceptance being stored.
		GameEngineSingleton<PlayerAccount>.Instance.InvalidateSession();
		GameEngineSingleton<PlayerAccount>.Instance.invalidSession = false;
		
		OnVersionOk(null);
	}



	public override void OnMenuOpened()
	{
		base.OnMenuOpened();



		// Subscribed on each opening and removed in OnMenuClosing through RemoveDelegates; the two
		// must stay paired so handlers do not pile up.
		GameEngineSingleton<PlayerAccount>.Instance.onLoginStatusCallback += OnLoginStatusCallback;


		if (!GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn())
		{
			TryLogin();
		}
	}


	public void RemoveDelegates()
	{
		GameEngineSingleton<PlayerAccount>.Instance.onLoginStatusCallback -= OnLoginStatusCallback;
		
	}

	public override void OnMenuClosing()
	{
		base.OnMenuClosing();
		RemoveDelegates();
		// Stops any pending ShowTutorial and ShowNextMessage calls, so the message cycle ends with
		// the menu.
		CancelInvoke();
	}




	public void OnLoginStatusCallback(string status)
	{
	}


	public void OnDownloadNewVersion(Dialog dialog)
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);

		var appStoreUrl = GameEngine.buildConfiguration.appStoreURL;
		// Without a configured store address the click does nothing further.
		if (appStoreUrl == null || appStoreUrl == string.Empty)
			return;

		if (Application.isEditor && appStoreUrl.Contains("market://"))
		{
			appStoreUrl = appStoreUrl.Replace("market://", "https://play.google.com/store/apps/");
		}

		// The address goes through MakeAffiliateLink before it is opened.
		Application.OpenURL(GameEngineSingleton<GameEngine>.Instance.MakeAffiliateLink(appStoreUrl));
	}

	

	/// <summary>
	/// More games is pushed onto the menu stack, while the other buttons use ShowMenu; in every
	/// case this object is then deactivated.
	/// </summary>
	public void OnMoreGamesClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);

		menuManager.PushMenu(menuMoreGames);

		gameObject.SetActive(false);
	}

	public void OnPlayClicked()
	{
		audioPlayer.PlayClick();

		menuManager.ShowMenu(menuTrackSelect);

		gameObject.SetActive(false);

	}

	public void OnPolicyClicked()
	{
		audioPlayer.PlayClick();

		Application.OpenURL("http://www.gamestudio.example/privacy-policy");
	}


	public void OnLeaderboardClicked()
	{
		audioPlayer.PlayClick();

		// Leaderboard data is requested before the leaderboard menu is shown.
		leaderboardHandler.UpdateLeaderboard(true);
		menuManager.ShowMenu(menuLeaderboard);

		gameObject.SetActive(false);
	}

	public void OnSettingsClicked()
	{
		audioPlayer.PlayClick();

		menuManager.ShowMenu(menuSettings);

		gameObject.SetActive(false);

	}

	public void OnBackClicked()
	{
		audioPlayer.PlayClick();


	}

	/// <summary>
	/// The app name from the build configuration goes into both the title and the text, and ABORT
	/// is preselected.
	/// </summary>
	public void OnAskQuit()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);

		Dialog dialog = Instantiate(prefabDialog.gameObject).GetComponent<Dialog>();

		dialog.labelTitle.text = "Exit " + GameEngine.buildConfiguration.appName + "?";
		dialog.labelText.text = "Are you sure you want to close " + GameEngine.buildConfiguration.appName + "?";
		dialog.labelButtonLeft.text = "QUIT";
		dialog.onLeftButton = OnQuit;
		dialog.labelButtonRight.text = "ABORT";
		dialog.onRightButton = OnQuitCancel;
		dialog.initialSelectedGameObject = dialog.panelButtonRight;

		quitDialogOpen = true;

		menuManager.PushMenu(dialog);
	}

	public void OnQuit(Dialog dialog)
	{
		quitDialogOpen = false;

		Application.Quit();

	}
	public void OnQuitCancel(Dialog dialog)
	{
		quitDialogOpen = false;

	}

	public void OnReLoginRequired()
	{
		// Login is retried only when this menu is open and on top, and the account still reports
		// logged in. The refused session is dropped first, so TryLogin logs in again.
		if (IsOpen && menuManager.CurrentMenu == this && GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn())
		{
			notificationsEnabled = false;
			GameEngineSingleton<PlayerAccount>.Instance.InvalidateSession();
			TryLogin();
		}
	}

	public void OnPrivacyPolicyClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		Application.OpenURL("http://www.gamestudio.example/privacy-policy");
	}



	/// <summary>
	/// Besides the base coloring, the leaderboard button's ButtonColorizer gets the color too, so
	/// that object must carry one.
	/// </summary>
	public override void SetColor(Color color)
	{
		base.SetColor(color);

		buttonLeaderboard.GetComponent<ButtonColorizer>().SetColor(color);

		
	}




}

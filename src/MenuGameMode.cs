/*
 * Game mode selection menu. On opening it clears the profile's returnToMenuAfterGame, switches the
 * background music, refreshes every mode button and, when logged out, pushes an offline notice
 * dialog. Once opened it subscribes to the re-login event and re-logs in when needed. Closing
 * unsubscribes and tells each button it closed. Back and Home both return to menuMain.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ゲーム選択画面
/// </summary>
public class MenuGameMode : Menu
{
	public Menu menuMain = null;
	public AudioClip audioClipStandard = null;
	
	public MenuButton[] menuButtons;

	public Dialog prefabDialog = null;

	private bool isOpened = false;

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Awake()
	{
		base.Awake();
	}
	
	public override void OnMenuOpen()
	{
		base.OnMenuOpen();
		
		isOpened = false;
		
		GameEngineSingleton<GameProfile>.Instance.returnToMenuAfterGame = null;
		
		// Changing and playing the clip only when it differs keeps music that is already playing
		// from restarting.
		if (GameEngineSingleton<GameEngineAudio>.Instance.audioSourceBackground.clip != audioClipStandard)
		{
			GameEngineSingleton<GameEngineAudio>.Instance.audioSourceBackground.clip = audioClipStandard;
			GameEngineSingleton<GameEngineAudio>.Instance.audioSourceBackground.Play();
		}
		
		UpdateButtons();

		if (!GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn())
		{
			GameObject gameObject = Instantiate(prefabDialog.gameObject);
			Dialog dialog = gameObject.GetComponent<Dialog>();
			dialog.labelHeader.text = "OFFLINE MODE";
			dialog.labelButtonLeft.text = "PLAY OFFLINE";
			dialog.labelTitle.text = "You are playing in Offline mode. Only Quick Game and Tutorial is available in this mode.\n" +
			                         "By going online you will be able to:\n\n" +
			                         "Play all seasons, leagues and cups\n" +
			                         "Edit and manage your teams\n" +
			                         "Play daily events\n" +
			                         "Win prize money to get new stuff\n\n and much more!";
			           	           	 
			dialog.panelButtonRight.gameObject.SetActive(false);
			dialog.onRightButton = null;
			// The left button is preselected and closing the dialog counts as pressing it, since
			// the right button is hidden.
			dialog.initialSelectedGameObject = dialog.panelButtonLeft;
			dialog.onCloseIsLeft = true;
			menuManager.PushMenu(dialog, null, null, null, null);
		}
	}
	
	public override void OnMenuClose()
	{
		isOpened = false;
		base.OnMenuClose();
		foreach (MenuButton modeButton in menuButtons)
		{
			modeButton.OnClose();
		}
	}

	public void UpdateButtons()
	{
		foreach (MenuButton modeButton in menuButtons)
		{
			modeButton.OnUpdate();
		}
	}
	
	public override void Update()
	{
		base.Update();
	}

	public override void UpdateAutoplay()
	{
		base.UpdateAutoplay();
	}

	public void OnBackClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);

		menuManager.ShowMenu(menuMain, null, null,  null, null);
	}
	
	public void OnHomeClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);

		menuManager.ShowMenu(menuMain, null, null,  null, null);
	}

	public void OnOptionsClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);

	}

	public override void OnMenuOpened()
	{
		base.OnMenuOpened();
		isOpened = true;
		
		// RemoveCallbacks, run from OnMenuClosing, removes this handler again, so it is not added
		// twice when the menu opens again.
		GameEnginePlayerAccount<PlayerAccount>.onReLoginRequired += OnReLoginRequired;


		// Returning here leaves notificationsEnabled unchanged when a re-login starts.
		if (GameEngineSingleton<PlayerAccount>.Instance.IsReLoginRequired(false, false))
		{
		    GameEngineSingleton<PlayerAccount>.Instance.Relogin(menuManager, menuMain);
		    return;
		}

		if (GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn())
		{
			notificationsEnabled = true;
		}
	}

	public void RemoveCallbacks()
	{
		// CancelInvoke with no argument stops every pending Invoke on this component.
		CancelInvoke();
		
		GameEnginePlayerAccount<PlayerAccount>.onReLoginRequired -= OnReLoginRequired;
	}
	
	public override void OnMenuClosing()
	{
		base.OnMenuClosing();
		
		RemoveCallbacks();
	}
	
	public override void OnNetworkRoomJoined()
	{
		Debug.Log("MenuGameMode::OnNetworkRoomJoined");
	}
	
	public void OnReLoginRequired()
	{
		// The handler acts only when this menu is open, is the current menu and the user is logged
		// in.
		if (IsOpen)
		{
			if (menuManager.CurrentMenu == this)
			{
				if (GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn())
				{
					GameEngineSingleton<PlayerAccount>.Instance.Relogin( menuManager, menuMain);
				}
			}
		}
	}

	/// <summary>
	/// Defers to the base rule; this menu adds no restriction of its own.
	/// </summary>
	public override bool NotificationCanShow(GameEnginePlayerAccountNotification.NotificationType notificationType)
	{
		if (!base.NotificationCanShow(notificationType))
		{
			return false;
		}
		
		
		return true;
	}
}

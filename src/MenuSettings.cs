/*
 * Drives a settings screen that shows the player's name, color, timer mode and audio state, and
 * lets buttons cycle each one. Opening the menu resets the name label to a not-connected message.
 * Once the account reports a logged-in user, the label is replaced with the profile display name,
 * which Update rechecks every frame. The color, timer and audio buttons each change their setting
 * and then refresh the matching label.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuSettings : Menu
{
	public Animator animator;
	public AudioPlayer audioPlayer;
	public Menu menuMain;
    public Text labelPlayerName;
	public Text settingsAudioText;
	public Text settingsColorText;
	public Text settingsTimerText;

	public Colorizer colorizer;

	/// <summary>
	/// True while the label shows the not-connected text. Gating on it means the name is looked up
	/// once per opening rather than every frame.
	/// </summary>
	bool showsNotConnected;

	public override void Start()
	{
	}

	public override void Awake()
	{
		base.Awake();
	}

	void ShowNotConnected()
	{
		labelPlayerName.text = "Not connected to biker base";
		showsNotConnected = true;
	}

	void UpdatePlayerName()
	{
		if (GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn() && showsNotConnected){
			string backendName = GameEngineSingleton<PlayerAccount>.Instance.userProfile.userDisplayName;
			string representativeName = GameEngineSingleton<GameProfile>.Instance.GetDisplayName(backendName);
			labelPlayerName.text = representativeName;
			showsNotConnected = false;
		}
	}

	public override void OnMenuOpening()
	{
		base.OnMenuOpening();

        // Resetting first re-arms the flag, so a login since the last opening is picked up.
        ShowNotConnected();
		UpdatePlayerName();

		ShowCurrentColorName();
		ShowCurrentTimer();
		settingsAudioText.text = audioPlayer.GetStateAsText();
	}

    public override void Update()
    {
		base.Update();
		UpdatePlayerName();
	}

	public override void OnMenuClosed()
	{
		base.OnMenuClosed();
	}
	
	public override void OnMenuOpen()
	{
		base.OnMenuOpen();
	}
	
	public override void UpdateAutoplay()
	{
		base.UpdateAutoplay();
	}
	
	public override void OnMenuOpened()
	{
		base.OnMenuOpened();	
	}

	public void ShowCurrentColorName()
	{
		string colorName = colorizer.GetCurrentColorName();
		settingsColorText.text = colorName;
	}

	public void ShowCurrentTimer()
	{
		bool usesCountdown = GameEngineSingleton<GameEngineStorage>.Instance.plist.getBool(Defs.kKeyUsesCountdown, false);
		if (usesCountdown) {
			settingsTimerText.text = "Countdown";
		} else { 
			settingsTimerText.text = "Stop watch";
		}
	}
		

	public override void OnMenuClosing()
	{
		base.OnMenuClosing();
	}
	
	public void OnPlayClicked()
	{
		audioPlayer.PlayClick();
	}

	public void OnBackClicked()
	{
		audioPlayer.PlayClick();
		// Shows the main menu, then deactivates this object, which also stops its Update polling.
		menuManager.ShowMenu(menuMain, true, -1f);
		this.gameObject.SetActive (false);
	}	

	public void OnColorClicked()
	{
		audioPlayer.PlayClick();
		colorizer.IncreaseColorIndex();
		colorizer.ApplyCurrentColorIndex();
		ShowCurrentColorName();
	}

	public void OnTimerClicked()
	{
		audioPlayer.PlayClick();
		// Reads the stored flag (false when unset, shown as "Stop watch"), negates it and stores
		// it back, so each click alternates the two modes.
		bool usesCountdown = !GameEngineSingleton<GameEngineStorage>.Instance.plist.getBool(Defs.kKeyUsesCountdown, false);
		GameEngineSingleton<GameEngineStorage>.Instance.plist.setBool(Defs.kKeyUsesCountdown, usesCountdown);
		ShowCurrentTimer();
	}

	public void OnAudioClicked()
	{
		audioPlayer.ToggleOnOff();
		audioPlayer.PlayClick();
		settingsAudioText.text = audioPlayer.GetStateAsText();
	}
}

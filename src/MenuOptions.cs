/*
 * Settings menu for graphics quality and sound, with restore purchases and navigation back to the
 * game mode menu. UpdateOptions repaints the toggle images from the current audio and quality
 * state. Each change handler applies its setting first and then calls UpdateOptions, so the
 * highlighting follows the new state.
 */
using UnityEngine;
using UnityEngine.UI;

using PlayFab;
using PlayFab.ClientModels;


public class MenuOptions : Menu
{
	public Image imageQualityLow;
	public Image imageQualityMedium;
	public Image imageQualityHigh;
	public Image imageSoundOn;
	public Image imageSoundOff;
	public Color colorInactiveSettingsButton;
	public Color colorActiveSettingsButton;
	public Transform panelRestorePurchases;


	public Dialog prefabDialog;

	public Menu menuGameMode;


	public override void Awake()
	{
		base.Awake();
	}


	public override void OnMenuOpen()
	{
		base.OnMenuOpen();

		UpdateOptions();


		if (!GameEngineSingleton<GameEngineInAppPurchase>.Instance.ShouldShowInApps() || GameEngineSingleton<GameEngineAppConfig>.Instance.appConfig.getBool("Pricing/RemoveAdsInAppDisabled"))
		{
			panelRestorePurchases.gameObject.SetActive(false);
		}
		else
		{
			panelRestorePurchases.gameObject.SetActive(true);
		}

		panelRestorePurchases.gameObject.SetActive(false);
	}



	public override void OnMenuClosed()
	{
		base.OnMenuClosed();
	}

	/// <summary>
	/// Paints every toggle inactive, then marks one sound image and at most one quality image
	/// active. A quality level other than Low, Medium or High leaves all three quality images
	/// inactive.
	/// </summary>
	public void UpdateOptions()
	{
		
		imageQualityLow.color = colorInactiveSettingsButton;
		imageQualityMedium.color = colorInactiveSettingsButton;
		imageQualityHigh.color = colorInactiveSettingsButton;

		imageSoundOn.color = colorInactiveSettingsButton;
		imageSoundOff.color = colorInactiveSettingsButton;

		if (GameEngineSingleton<GameEngineAudio>.Instance.muteAllAudio == true)
		{
			imageSoundOff.color = colorActiveSettingsButton;
		}
		else
		{
			imageSoundOn.color = colorActiveSettingsButton;
		}


		if (GameEngineSingleton<GameEngineQuality>.Instance.GetQualityLevelEnum() == GameEngineQuality.QualityLevel.Low)
		{
			imageQualityLow.color = colorActiveSettingsButton;
		}
		else if (GameEngineSingleton<GameEngineQuality>.Instance.GetQualityLevelEnum() == GameEngineQuality.QualityLevel.Medium)
		{
			imageQualityMedium.color = colorActiveSettingsButton;
		}
		else if (GameEngineSingleton<GameEngineQuality>.Instance.GetQualityLevelEnum() == GameEngineQuality.QualityLevel.High)
		{
			imageQualityHigh.color = colorActiveSettingsButton;
		}

	}

	/// <summary>
	/// The integer from the button is passed straight to SetQualityLevel, then the images are
	/// repainted from the level that results.
	/// </summary>
	public void OnQualityChanged(int quality)
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		GameEngineSingleton<GameEngineQuality>.Instance.SetQualityLevel(quality);
		UpdateOptions();
	}

	public void OnAudioChanged(bool soundOn)
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		// The mute flag is set to the inverse of the soundOn argument, and music stops or starts to
		// match the new flag.
		GameEngineSingleton<GameEngineAudio>.Instance.muteAllAudio = !soundOn;
		UpdateOptions();

		
		if (GameEngineSingleton<GameEngineAudio>.Instance.muteAllAudio)
			GameEngineSingleton<GameEngineAudio>.Instance.StopBackgroundMusic();
		else
			GameEngineSingleton<GameEngineAudio>.Instance.PlayBackgroundMusic();
	}


	public void OnRestorePurchases()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		GameEngineSingleton<GameEngineInAppPurchase>.Instance.RestorePurchases();
	}



	/// <summary>
	/// Back goes to this menu's own menuGameMode reference, while Home uses the manager's
	/// menuGameMode.
	/// </summary>
	public void OnBackClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);

		menuManager.ShowMenu(menuGameMode, null, null, null, null);
		
	}

	public void OnHomeClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		menuManager.ShowMenu(menuManager.menuGameMode, null, null, null, null);
	}





	public void ResetGameProgress()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		
	}
}

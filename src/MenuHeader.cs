/*
 * A Unity header bar that shows the player's coins, cash, rank and XP bar, swaps the leaderboard
 * button for an active-offer button with a countdown, and sends header clicks to menus, purchases
 * and rewarded videos. Awake initializes the engine singleton, subscribes to purchase, app-config
 * and player-account events, and draws the header once; OnDestroy removes those subscriptions.
 * Most account events lead into UpdateHeader, which runs UpdateUserData and then UpdateXP. The
 * fade methods share the should* flags and targetAlpha and set the header canvas group directly.
 * OnMenuOpen starts a once-per-second UpdateAvailability that OnMenuClose cancels.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class MenuHeader : MonoBehaviour
{
    public static bool showingLeaderboard = true;

    public GameEngineItemDefinition rewardPlayedTutorial;

    public Button[] buttonsHeader;
    public Button[] buttonsHeaderDisabledOfflineMode;
    public Button buttonLeaderboards;
    public Button buttonHome;
    public Button buttonFriends;
    public Button buttonWheel;
    public Button buttonCoins;
    public Button buttonShop;
    public Button buttonLogo;
    public Button buttonMessages;
    public Button buttonOffer;
    public Button buttonNoAds;
    public Text labelOfferTimeLeft;

    public Image imageMessages;
    public AudioClip clipMessage;

    public Image flareImage;
    public Image spinImage;

    public Dialog prefabDialog;

    public Text labelUserName;
    public RankStatus rankStatus;

    public Text labelCoins;
    public Text labelCash;
    public Image imageProfilePicture;

    public CanvasGroup canvasOffersPanel;

    public CanvasGroup canvasHeaderPanel;
    public CanvasGroup canvasHeaderPanelTop;

    public GameEngineItemDefinition itemFreeCoinsVideo;

    public RectTransform xpBarFrame;
    public RectTransform xpBarFill;

    /// <summary>
    /// When nonzero, UpdateXP uses this value in place of the profile's XP; OnTestIncreaseXP seeds
    /// it and raises it.
    /// </summary>
    public int forceXPTest;

    /// <summary>
    /// Fade state written by FadeInPanel, FadeOutPanel, ShowPanel and HidePanel; targetAlpha is the
    /// alpha each of them asks for.
    /// </summary>
    public bool shouldFadeIn = true;
    public bool shouldFadeOut = false;
    public bool shouldEnable = true;
    public bool shouldDisable = false;
    public float targetAlpha = 1.0f;

    public RectTransform panelCoinOfferAvailable;
    public RectTransform panelSpinAvailable;
    public Text labelSpinAvailable;

    public RectTransform panelShopItemAvailable;

    public RectTransform panelMessageAvailable;

    /// <summary>
    /// When false, UpdateUserData leaves labelCoins alone, so a value written by SetCoinsLabel
    /// stays; the cash label is still refreshed.
    /// </summary>
    public bool AllowCoinDisplayUpdate = true;

    public List<GameEngineItemDefinition> itemsCoinOffers;
    public List<GameEngineItemDefinition> itemsSpins;

    public RectTransform panelTournaments;
    public Text labelResetTime;
    public Text labelTournamentName;

    public HorizontalLayoutGroup layoutCoins;
    public HorizontalLayoutGroup layoutCash;

    public void Awake()
    {
        // Runs first so that the subscriptions and the UpdateHeader call below happen after the
        // engine is initialized.
        GameEngineSingleton<GameEngine>.Initialize();

        GameEngineInAppPurchase.productPurchasedEvent += OnProductPurchased;
        GameEngineAppConfig.appConfigDownloadedEvent += OnAppConfigDownloaded;

        GameEnginePlayerAccount<PlayerAccount>.onPlayerLogin += OnPlayerLogin;
        // Account-info, currency and inventory changes all reuse OnPlayerLogin, which ignores the
        // cause and just redraws the header.
        GameEnginePlayerAccount<PlayerAccount>.onAccountInfoUpdated += OnPlayerLogin;
        GameEnginePlayerAccount<PlayerAccount>.onVirtualCurrencyChanged += OnPlayerLogin;
        GameEnginePlayerAccount<PlayerAccount>.onInventoryUpdated += OnPlayerLogin;
        GameEnginePlayerAccount<PlayerAccount>.onOfferChanged += OnOfferChanged;

        // Draws the header right away so it does not wait for the first event.
        UpdateHeader();
        UpdateAvailability();
    }

    /// <summary>
    /// Without an active offer, nothing changes. Otherwise the countdown shows only when
    /// ExpireTimeLeft returns true and the offer does not set hideButtonTimer, and the label takes
    /// the string it returns.
    /// </summary>
    public void UpdateOffer()
    {
        GameEngineOfferItem offer = GameEngineSingleton<PlayerAccount>.Instance.activeOffer;
        if (offer == null)
        {
            return;
        }

        string timeString;
        if (offer.ExpireTimeLeft(out timeString) && (!offer.hideButtonTimer))
        {
            labelOfferTimeLeft.gameObject.SetActive(true);
            labelOfferTimeLeft.text = timeString;
        }
        else
        {
            labelOfferTimeLeft.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The index is not read; this puts the leaderboard button back in place of the offer button.
    /// </summary>
    public void OnPredefinedOfferChanged(int index)
    {
        buttonLeaderboards.gameObject.SetActive(true);
        buttonOffer.gameObject.SetActive(false);
    }

    /// <summary>
    /// The offer argument is not read; PlayerAccount.activeOffer decides. With no active offer,
    /// only the offer button is hidden and the leaderboard button keeps its state. Otherwise the
    /// offer button replaces it, takes the offer's sprite, and the countdown label takes the
    /// offer's layout and color.
    /// </summary>
    public void OnOfferChanged(GameEngineOfferItem offer)
    {
        GameEngineOfferItem activeOffer = GameEngineSingleton<PlayerAccount>.Instance.activeOffer;
        
        if (activeOffer == null)
        {
            buttonOffer.gameObject.SetActive(false);
            return;
        }

        buttonLeaderboards.gameObject.SetActive(false);
        buttonOffer.gameObject.SetActive(true);
        buttonOffer.GetComponent<Image>().sprite = activeOffer.spriteButtonImage;
        UpdateOffer();

        labelOfferTimeLeft.rectTransform.anchorMin = activeOffer.rectTimeLabel.anchorMin;
        labelOfferTimeLeft.rectTransform.anchorMax = activeOffer.rectTimeLabel.anchorMax;
        labelOfferTimeLeft.rectTransform.pivot = activeOffer.rectTimeLabel.pivot;
        // anchoredPosition is relative to the anchors and pivot, so those have to be set first for
        // the label to land where the offer places it.
        labelOfferTimeLeft.rectTransform.anchoredPosition = activeOffer.rectTimeLabel.position;
        labelOfferTimeLeft.color = activeOffer.rectTimeLabel.colorText;
    }

    public void OnOfferClicked()
    {
        // Both an active offer and a true IsEgliable() are needed; if either fails, there is no
        // click sound and no popup.
        if (GameEngineSingleton<PlayerAccount>.Instance.activeOffer == null)
        {
            return;
        }

        if (!GameEngineSingleton<PlayerAccount>.Instance.activeOffer.IsEgliable())
        {
            return;
        }

        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        GameEngineMenuManager.menuManager.PushMenu(GameEngineMenuManager.menuManager.menuOfferPopup);
        GameEngineMenuManager.menuManager.menuOfferPopup.ShowOffer(GameEngineSingleton<PlayerAccount>.Instance.activeOffer);
    }

    public void OnPlayerLogin()
    {
        UpdateHeader();
    }

    public void OnAppConfigDownloaded()
    {
        UpdateHeader();
    }

    public void UpdateUserData()
    {
        if (AllowCoinDisplayUpdate)
        {
            // "N0" adds group separators and drops decimals, for example 1234567 becomes
            // "1,234,567" under an English culture.
            labelCoins.text = GameEngineSingleton<PlayerAccount>.Instance.userProfile.coins.ToString("N0");
        }

        labelCash.text = GameEngineSingleton<PlayerAccount>.Instance.userProfile.cash.ToString("N0");
        // Re-lays the rows so that a longer or shorter number fits next to its icon.
        layoutCoins.SetLayoutHorizontal();
        layoutCash.SetLayoutHorizontal();
    }

    public void UpdateXP()
    {
        int xp = GameEngineSingleton<PlayerAccount>.Instance.userProfile.xp;
        if (forceXPTest != 0)
        {
            xp = forceXPTest;
        }

        RankInfo currentRankInfo = GameEngineSingleton<GameProfile>.Instance.rankDefinition.GetRankInfo(xp);
        rankStatus.SetRank(currentRankInfo);

        // Rebuilds the layout first so xpBarFrame.rect.width is current when the fill width is
        // computed.
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
        // Fill width is (frame width − 4) × progress fraction. For example, a 204-wide frame at
        // 0.25 gives a 50-wide fill.
        xpBarFill.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (xpBarFrame.rect.width - 4.0f) * (float)currentRankInfo.xpRequiredForNextRankPercent);
    }

    /// <summary>
    /// The first press copies the real XP and later presses build on it. For example, with 100 XP
    /// the forced value goes 125, then 150.
    /// </summary>
    public void OnTestIncreaseXP()
    {
        if (forceXPTest == 0)
        {
            forceXPTest = GameEngineSingleton<PlayerAccount>.Instance.userProfile.xp;
        }
        forceXPTest += 25;

        UpdateHeader();
    }

    /// <summary>
    /// Writes the label directly, without reading the profile.
    /// </summary>
    public void SetCoinsLabel(int coins)
    {
        labelCoins.text = coins.ToString("N0");
        layoutCoins.SetLayoutHorizontal();
    }

    public void SetCashLabel(int cash)
    {
        labelCash.text = cash.ToString("N0");
        layoutCash.SetLayoutHorizontal();
    }

    /// <summary>
    /// Shows the panel at full alpha and refreshes at once. The repeat, found by method name, first
    /// fires after 1 second and then every second.
    /// </summary>
    public void OnMenuOpen()
    {
        ShowPanel();
        UpdateAvailability();
        InvokeRepeating("UpdateAvailability", 1.0f, 1.0f);
    }

    public void OnMenuClose()
    {
        // Stops the repeat started in OnMenuOpen; the name has to match that call.
        CancelInvoke("UpdateAvailability");
    }

    public void UpdatePeriodically()
    {
        // Refreshes tournament info and then the offer countdown label.
        UpdateTournaments();
        UpdateOffer();
    }

    public void UpdateTournaments()
    {
    }

    public void UpdateHeader()
    {
        UpdateUserData();
        UpdateXP();
    }

    public void OnMenuOptions()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        GameEngineMenuManager.menuManager.ShowMenu(GameEngineMenuManager.menuManager.menuOptions);
    }

    public void OnNoAdsClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();


        // Builds a fresh dialog from the prefab each time and fills in its texts.
        Dialog dialog = Instantiate(prefabDialog.gameObject).GetComponent<Dialog>();
        dialog.labelHeader.text = "BECOME A PRO";
        dialog.labelButtonLeft.text = "No";
        dialog.labelButtonRight.text = "Yes";
        dialog.labelTitle.text = "Unlock all rewards immediately";
        // The ad-removal clause is added for every first-install type except PAID.
        if (GameEngineSingleton<GameEngineStorage>.Instance.appFirstInstallType != GameEngineStorage.InstallType.PAID)
        {
            dialog.labelTitle.text += " and remove all Ads permanently";
        }
        dialog.labelText.text = string.Empty;
        // Only the right-hand "Yes" button starts a purchase.
        dialog.onRightButton = OnPurchase;

        // The Yes button starts out selected, and closing the dialog counts as pressing the left
        // "No" button.
        dialog.initialSelectedGameObject = dialog.panelButtonRight;
        dialog.onCloseIsLeft = true;
        GameEngineMenuManager.menuManager.PushMenu(dialog);
    }

    public void OnPurchase(Dialog dialog)
    {
        // Buys the product at index 0; the dialog argument is not read.
        GameEngineSingleton<GameEngineInAppPurchase>.Instance.PurchaseProduct(0);
    }

    public void OnGameCenterClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        GameEngineMenuManager.menuManager.ShowMenu(GameEngineMenuManager.menuManager.menuLeaderboard);
    }

    public void OnDestroy()
    {
        GameEngineInAppPurchase.productPurchasedEvent -= OnProductPurchased;
        GameEngineAppConfig.appConfigDownloadedEvent -= OnAppConfigDownloaded;

        GameEnginePlayerAccount<PlayerAccount>.onPlayerLogin -= OnPlayerLogin;
        GameEnginePlayerAccount<PlayerAccount>.onAccountInfoUpdated -= OnPlayerLogin;
        GameEnginePlayerAccount<PlayerAccount>.onVirtualCurrencyChanged -= OnPlayerLogin;
        GameEnginePlayerAccount<PlayerAccount>.onInventoryUpdated -= OnPlayerLogin;
        GameEnginePlayerAccount<PlayerAccount>.onOfferChanged -= OnOfferChanged;
        // This removal has no matching addition in Awake.
        GameEnginePlayerAccount<PlayerAccount>.onPredefinedOfferChanged -= OnPredefinedOfferChanged;
    }

    public void OnProductPurchased(GameEngineInAppPurchaseProductResult result)
    {
        // Redraws after any purchase event, whatever the result holds.
        UpdateHeader();
    }

    public void OnPlayerProfileClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        GameEngineMenuManager.menuManager.ShowMenu(GameEngineMenuManager.menuManager.menuPlayerProfile);
    }

    public void OnWatchVideo()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        // OnVideoWatched is passed as the callback, and it grants the free-coins item.
        GameEngineSingleton<GameEngineAds>.Instance.ShowRewardedVideo(OnVideoWatched);
    }

    public void OnVideoWatched()
    {
        GameEngineSingleton<PlayerAccount>.Instance.GrantItem(itemFreeCoinsVideo);
    }


    public void OnAddCoinsClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
    }

    public void OnAddCashClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
    }

    /// <summary>
    /// Stops interaction and raycasts at once but leaves the current alpha; only the flags and
    /// targetAlpha record the fade-out.
    /// </summary>
    public void FadeOutPanel(float alpha = 0.0f)
    {
        shouldFadeOut = true;
        shouldFadeIn = false;
        targetAlpha = alpha;
        canvasHeaderPanel.interactable = false;
        canvasHeaderPanel.blocksRaycasts = false;
    }
    /// <summary>
    /// Restores interaction and drops alpha to 0 so a fade-in starts from invisible, with
    /// targetAlpha as the goal.
    /// </summary>
    public void FadeInPanel(float alpha = 1.0f)
    {
        shouldFadeIn = true;
        shouldFadeOut = false;
        targetAlpha = alpha;
        canvasHeaderPanel.blocksRaycasts = true;
        canvasHeaderPanel.interactable = true;
        canvasHeaderPanel.alpha = 0.0f;
    }
    /// <summary>
    /// Clears both fade flags and makes the panel fully visible and clickable at once.
    /// </summary>
    public void ShowPanel()
    {
        shouldFadeIn = false;
        shouldFadeOut = false;
        targetAlpha = 1.0f;
        canvasHeaderPanel.blocksRaycasts = true;
        canvasHeaderPanel.interactable = true;
        canvasHeaderPanel.alpha = 1.0f;
    }
    /// <summary>
    /// Clears both fade flags and applies the given alpha at once, with input off.
    /// </summary>
    public void HidePanel(float alpha = 0.0f)
    {
        shouldFadeIn = false;
        shouldFadeOut = false;
        targetAlpha = alpha;
        canvasHeaderPanel.blocksRaycasts = false;
        canvasHeaderPanel.interactable = false;
        canvasHeaderPanel.alpha = alpha;
    }

    public void Update()
    {
    }

    /// <summary>
    /// Random.Range(0, 400) returns 0 to 399, so a call triggers with a 1-in-400 chance. It skips
    /// if layer 0 is already in CoinFlareAnimation, and otherwise offsets the flare by up to ±10 x
    /// and ±3 y and plays it at 1 to 1.25 speed.
    /// </summary>
    void CheckActivateCoinFlare()
    {
        if (flareImage != null)
        {
            if (UnityEngine.Random.Range(0, 400) == 0)
            {
                Animator flareAnimator = flareImage.GetComponent<Animator>();
                bool playingAnimator = flareAnimator.GetCurrentAnimatorStateInfo(0).IsName("CoinFlareAnimation");
                if (!playingAnimator)
                {
                    flareImage.transform.localPosition = new Vector3(UnityEngine.Random.Range(-10.0f, 10.0f), UnityEngine.Random.Range(-3.0f, 3.0f), 0);
                    flareAnimator.speed = UnityEngine.Random.Range(1.0f, 1.25f);
                    flareAnimator.SetTrigger("Flare");
                }
            }
        }
    }

    /// <summary>
    /// Same pattern as the coin flare, with a 1-in-1500 chance per call and no random offset or
    /// speed.
    /// </summary>
    void CheckActivateSpinTurn()
    {
        if (spinImage != null)
        {
            if (UnityEngine.Random.Range(0, 1500) == 0)
            {
                Animator spinAnimator = spinImage.GetComponent<Animator>();
                bool playingAnimator = spinAnimator.GetCurrentAnimatorStateInfo(0).IsName("SpinAnimation");
                if (!playingAnimator)
                {
                    spinAnimator.SetTrigger("Spin");
                }
            }
        }
    }

    public void OnFriendsClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        GameEngineMenuManager.menuManager.ShowMenu(GameEngineMenuManager.menuManager.menuFriends);
    }

    public void OnWheelClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        GameEngineMenuManager.menuManager.ShowMenu(GameEngineMenuManager.menuManager.menuWheel);
    }

    public void OnCoinOfferClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
    }

    public void UpdateAvailability()
    {
    }

    public void OnShopClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
    }

    public void OnHomeClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        GameEngineMenuManager.menuManager.ShowMenu(GameEngineMenuManager.menuManager.menuMain);
    }

    public void OnMessageClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        GameEngineMenuManager.menuManager.ShowMenu(GameEngineMenuManager.menuManager.menuMessageCenter);
    }

    /// <summary>
    /// Plays the ScaleUp animation on the message icon and the message sound once.
    /// </summary>
    public void AnimateAddMessageCenter()
    {
        Animator animator = imageMessages.GetComponent<Animator>();
        animator.ResetTrigger("ScaleUp");
        animator.SetTrigger("ScaleUp");

        GameEngineSingleton<GameEngineAudio>.Instance.PlayOneShot(clipMessage);
    } 
}

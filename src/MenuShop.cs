/*
 * Coin shop menu: shows the player's coins, sells a coin pack through the player account and
 * grants coins for watching a rewarded video. Both rewards add the coins to GameProfile at once,
 * then animate the coin label upward in steps through repeated Invoke calls to CountUpCoins. While
 * a purchase is running, isPurchasing blocks a second purchase, the video button and the back
 * button. In-app items appear only while logged in and are rechecked every 2.5 seconds; closing
 * the menu cancels every pending Invoke and the coin sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class MenuShop : Menu
{
    public Animator animator;
    public Text labelCoinsVal;
    public Driver driver;
    public AudioPlayer audioPlayer;
    public Colorizer colorizer;
    public Menu menuTrackSelect;
    public Menu menuMain;
    public Menu menuGarage;
    public GameObject buttonBack;
    public LevelManager levelManager;
    public Image[] imagesToColorize; 
    public GameObject[] inAppItems; 
    public Image imageCoin;
    public Image imagePanelCoins;
    public Text purchasePrize;
    public Text labelVideoReward;
    private bool isPurchasing;
    [HideInInspector]
    public Menu menuToReturn;
    /// <summary>
    /// Coins still to add to the label, and the amount added per tick; both are reset to zero on
    /// opening.
    /// </summary>
    private int coinsToCountUp;
    private int coinsCountUpStep;
    public Text labelStatus;

    public override void Awake() 
    {
        base.Awake();
    }

    public override void OnMenuOpening() 
    {
        base.OnMenuOpening();
        coinsToCountUp = 0;
        coinsCountUpStep = 0;
        ShowOwnedCoins();
        ShowStatus(string.Empty);
        SetColor(colorizer.lastSetColor.colorFore);
        // The price label keeps its previous text when no product is found for this identifier.
        GameEngineInAppPurchaseProduct storedProduct = GameEngineSingleton<GameEngineInAppPurchase>.Instance.GetProductByIdentifier("com.zendator.rb.coinpack");
        if (storedProduct != null)
        {
            purchasePrize.text = storedProduct.formattedPrice;
        }

    }

    private void ShowStatus(string status)
    {
        labelStatus.text = status;
    }

    private void ShowOwnedCoins()
    {
        int coins = GameEngineSingleton<GameProfile>.Instance.GetCoins();
        // Negative balances show as 0.
        if (coins < 0)
        {
            coins = 0;
        }
        labelCoinsVal.text = coins.ToString();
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
    }

    public override void UpdateAutoplay() 
    {
        base.UpdateAutoplay();
    }

    public override void OnMenuOpened() 
    {
        base.OnMenuOpened();
        CheckShowInApp();
        ShowVideoReward();
    }

    private void ShowVideoReward()
    {
        int reward = GetVideoReward();
        labelVideoReward.text = reward.ToString() + " x";
    }

    private int GetVideoReward()
    {
        // Reward tiers by unlocked level index: below 35 gives Defs.kCoinsForVideo, 35 to 39 gives
        // 50, 40 to 49 gives 75, and 50 or more gives 100.
        int unlockedLevelIndex = levelManager.GetUnlockedLevelIndex(false);
        if (unlockedLevelIndex < 35)
        {
            return Defs.kCoinsForVideo;
        }
        else if (unlockedLevelIndex < 40)
        {
            return 50;
        }
        else if (unlockedLevelIndex < 50)
        {
            return 75;
        }
        return 100;
    }

    public override void OnMenuClosing() 
    {
        base.OnMenuClosing();
        audioPlayer.PlayCoinCount(false);
        // Drops pending ClearStatus, CountUpCoins and CheckShowInApp calls, so an unfinished
        // count-up stops short on the label while the profile already holds all the coins;
        // ShowOwnedCoins rebuilds the label on the next opening.
        CancelInvoke();
        menuToReturn = null;
    }

    public void OnPurchaseClicked()
    {
        if (!isPurchasing)
        {
            GameEngineSingleton<GameProfile>.Instance.UnlockCoinsIn(0.5f);
            audioPlayer.PlayClick();
            Purchase();
        }
    }

    public void Purchase()
    {
        ShowStatus("Purchasing...");
        isPurchasing = true;
        // Buys the first entry of GameProfile's in-app definitions.
        GameEngineSingleton<PlayerAccount>.Instance.PurchaseItem(GameEngineSingleton<GameProfile>.Instance.inappDefinitions[0],
            (GameEnginePurchaseItemResult result) =>
            {
                isPurchasing = false;
                // PurchasedProduct shows "Success" first, the next line replaces it with
                // "Congratulations!", and the 3 s clear scheduled in PurchasedProduct runs before
                // this 3.25 s one.
                PurchasedProduct();
                ShowStatus("Congratulations!");
                Invoke("ClearStatus", 3.25f);
            },
            (GameEnginePlayerAccountErrorPurchase error) =>
            {
                ShowStatus("Failed!");
                Invoke("ClearStatus", 3.25f);
                // A failure grants nothing and frees the buttons again.
                isPurchasing = false;
            }
        );
    }
    
    private void CheckShowInApp()
    {
        bool loggedIn = GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn();
        foreach (GameObject inAppItem in inAppItems)
        {
            inAppItem.SetActive(loggedIn);
        }
        if (!loggedIn)
        {
            // Rechecks by name every 2.5 s until a login is seen or the menu closes.
            Invoke("CheckShowInApp", 2.5f);
        }
    }

    private void PurchasedProduct()
    {
        AddPurchaseCoins();
        isPurchasing = false;
        ShowStatus("Success");
        Invoke("ClearStatus", 3.0f);
    }

    public void ClearStatus()
    {
        ShowStatus(string.Empty);
    }

    public void OnBackClicked()
    {
        if (!isPurchasing)
        {
            audioPlayer.PlayClick();
            menuManager.ShowMenu(menuGarage, true);
            gameObject.SetActive(false);
        }
    }

    public void OnVideoClicked()
    {
        if (!isPurchasing)
        {
            audioPlayer.PlayClick();
            GameEngineSingleton<GameEngineAds>.Instance.ShowRewardedVideo(OnVideoWatched);
        }
    }

    public void OnVideoWatched()
    {
        AddVideoCoins();
    }
    
    private void AddVideoCoins()
    {
        int reward = GetVideoReward();
        GameEngineSingleton<GameProfile>.Instance.AddCoins(reward);
        // The profile gets the coins at once; the label counts up separately from its current
        // text.
        coinsToCountUp = reward;
        coinsCountUpStep = CalcCountUpStep(reward);
        audioPlayer.PlayCoinCount(true);
        Invoke("CountUpCoins", 0.1f);
    }

    private void AddPurchaseCoins()
    {
        GameEngineSingleton<GameProfile>.Instance.AddCoins(Defs.kCoinsCoinPack);
        coinsToCountUp = Defs.kCoinsCoinPack;
        coinsCountUpStep = CalcCountUpStep(Defs.kCoinsCoinPack);
        audioPlayer.PlayCoinCount(true);
        Invoke("CountUpCoins", 0.1f);
    }

    private int CalcCountUpStep(int coins)
    {
        // Example: 75 coins give a step of 10, and 300 coins give a step of 50.
        if (coins <= 10)
        {
            return 1;
        }
        if (coins <= 20)
        {
            return 2;
        }
        if (coins < 50)
        {
            return 5;
        }
        if (coins < 100)
        {
            return 10;
        }
        if (coins < 250)
        {
            return 25;
        }
        if (coins < 500)
        {
            return 50;
        }
        return 100;
    }

    private void CountUpCoins()
    {
        // Example: 75 coins with a step of 10 add 10 on each of seven ticks, leaving 5, which the
        // next tick adds in one piece before stopping the sound; 100 coins with a step of 100
        // finish in one tick.
        if (coinsToCountUp >= coinsCountUpStep)
        {
            // Reads back the shown number, so the label must hold a plain integer, as
            // ShowOwnedCoins and this method write it.
            int labelVal = int.Parse(labelCoinsVal.text);
            labelVal += coinsCountUpStep;
            labelCoinsVal.text = labelVal.ToString();
            coinsToCountUp -= coinsCountUpStep;
            if (coinsToCountUp == 0)
            {
                audioPlayer.PlayCoinCount(false);
            }
        }
        else if (coinsToCountUp > 0)
        {
            int labelVal = int.Parse(labelCoinsVal.text);
            labelVal += coinsToCountUp;
            labelCoinsVal.text = labelVal.ToString();
            coinsToCountUp = 0;
            audioPlayer.PlayCoinCount(false);
        }
        if (coinsToCountUp > 0)
        {
            // After the first tick at 0.1 s, ticks follow every 0.075 s until nothing is left.
            Invoke("CountUpCoins", 0.075f);
        }
    }

    /// <summary>
    /// Besides the base menu colors, tints every image in imagesToColorize with the same color.
    /// </summary>
    public override void SetColor(Color color)
    {
        base.SetColor(color);
        foreach (Image image in imagesToColorize)
        {
            image.color = color;
        }
    }
}

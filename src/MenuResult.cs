/*
 * Shows the outcome of the last ride when the result menu opens. It checks whether the driver
 * finished within the requested time, fills the time labels, awards and animates coins, unlocks
 * the next level and offers insurance after repeated crashes. OnMenuOpening resets per-visit state
 * and runs HandleResult, which chains the display and reward steps; OnMenuOpened then schedules
 * the garage attention pulse. Delayed work is scheduled with Invoke by method name, and
 * OnMenuClosing cancels all of it and stops the coin sound. The GameProfile singleton holds coins,
 * played games, the crash counter and insurance, and needRepeat decides what the play button does.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class MenuResult : Menu
{
    public Animator animator;

    public Driver driver;

    /// <summary>
    /// Set only when the rewarded video is requested, so OnInsuranceVideoWatched grants insurance
    /// only after a real second tap; cleared on every opening.
    /// </summary>
    bool tappedInsuranceButton = false;

    public AudioPlayer audioPlayer;

    public Menu menuTrackSelect;
    public Menu menuMain;
    public Menu menuGarage;

    public LevelManager levelManager;

    public Stats stats;

    public Text labelTitle;

    public Text labelCoinsVal;

    /// <summary>
    /// Coins still to be added to the label by CountUpCoins, and the amount added per tick.
    /// </summary>
    int coinsToCountUp = 0;
    int coinsCountUpStep = 0;

    /// <summary>
    /// True after a crash or a too-slow finish; OnPlayClicked then restarts the level instead of
    /// going to track selection.
    /// </summary>
    bool needRepeat = false;

    public Text labelUnlockMessage;
    public Text labelUnlockVal;
    public Image unlockCoin;

    public Image[] imagesToColorize;

    public Text labelInsuranceLineTwo;
    public Image imageInjured;

    int coinsToAdd;

    public Text labelTargetTime;
    public Text labelTextYourTime;
    public Text labelReactionTime;

    public GameObject panelStats;

    public ButtonAttention garageButtonAttention;
    public ButtonAttention insuranceButtonAttention;

    public VehicleManager vehicleManager;

    /// <summary>
    /// Guards AttentionGarage so that only one ReAttentionGarage loop is started per visit.
    /// </summary>
    private bool attentioningButtonGarage = false;

    public LeaderboardHandler leaderboardHandler;

    public Colorizer colorizer;

    public GameObject buttonPlay;
    public GameObject buttonReplay;

    public Firework firework;

    public GameObject buttonInsurance;

    public Goal goal;

    public override void Awake()
    {
        base.Awake();
    }

    void ShowOwnedCoins()
    {
        labelCoinsVal.text = GameEngineSingleton<GameProfile>.Instance.GetCoins().ToString();
    }

    void ShowGarageButton(bool show) {
        garageButtonAttention.gameObject.SetActive(show);
    }

    public override void OnMenuOpening()
    {
        base.OnMenuOpening();
        // The returned count of played games drives the interstitial check below.
        int playedGames = GameEngineSingleton<GameProfile>.Instance.IncreasePlayedGames();
        coinsToCountUp = 0;
        coinsCountUpStep = 0;
        tappedInsuranceButton = false;
        attentioningButtonGarage = false;
        garageButtonAttention.Reset();
        insuranceButtonAttention.Reset();
        // Insurance is cleared each time a result is shown, so an activation lasts only for the
        // ride that followed it.
        GameEngineSingleton<GameProfile>.Instance.ResetInsurance();

        GameEngineSingleton<GameEngineAudio>.Instance.PlayBackgroundMusic();
        // The label must hold the pre-award total before HandleResult, because CountUpCoins counts
        // up from the label's current text.
        ShowOwnedCoins();
        HandleResult();
        ShowCorrectPlayButton();
        driver.Rebuild(true);

        // Level number 0 is the tutorial, so the garage button stays hidden after it.
        ShowGarageButton(levelManager.lastPlayedLevel.levelNr > 0);

        ShowStartLevel();

        CheckInterstitial(playedGames);

        firework.gameObject.SetActive(false);

        goal.MoveFromScreen();
    }

    /// <summary>
    /// Shows an ad once the game count reaches the threshold and is a multiple of the modulo. For
    /// example, with a threshold of 5 and a modulo of 3, ads show on games 6, 9, 12 and so on.
    /// </summary>
    private void CheckInterstitial(int gamesPlayed)
    {
        if(gamesPlayed >= GameEngineSingleton<GameProfile>.Instance.GetGamesBeforeInterstitial() && gamesPlayed % GameEngineSingleton<GameProfile>.Instance.GetInterstitialModulo() == 0) {
            GameEngineSingleton<GameEngineAds>.Instance.ShowInterstitial(location);
        }
    }

    /// <summary>
    /// The play button is shown only for a finish within the requested time, which is the opposite
    /// of the needRepeat condition. The button that is shown takes the current foreground color.
    /// </summary>
    void ShowCorrectPlayButton()
    {
        if(driver.HasFinished && HasAchievedRequestedTime()) {
            buttonPlay.SetActive(true);
            buttonReplay.SetActive(false);
            ButtonColorizer bc = buttonPlay.GetComponent<ButtonColorizer>();
            bc.SetColor(colorizer.lastSetColor.colorFore);
        } else {
            buttonPlay.SetActive(false);
            buttonReplay.SetActive(true);
            ButtonColorizer bc = buttonReplay.GetComponent<ButtonColorizer>();
            bc.SetColor(colorizer.lastSetColor.colorFore);
        }
    }

    /// <summary>
    /// Pulses only when the garage button is visible. The first visit ever triggers it and stores a
    /// flag so this introduction happens once. After that it triggers only when an upgrade is
    /// affordable or the ride was finished too slowly.
    /// </summary>
    void CheckAttentionGarage()
    {
        if(garageButtonAttention.gameObject.GetActive()) {
            bool introducedGarage = GameEngineSingleton<GameEngineStorage>.Instance.plist.getBool(Defs.kKeyIntroducedGarage, false);
            if( ! introducedGarage ) {
                Invoke("AttentionGarage", 0.25f);
                GameEngineSingleton<GameEngineStorage>.Instance.plist.setBool(Defs.kKeyIntroducedGarage, true);
            } else if (vehicleManager.IsAnyUpgradeAffordableForSelectedVehicle()) {
                Invoke("AttentionGarage", 0.25f);
            } else if (driver.HasFinished && !HasAchievedRequestedTime()) {
                Invoke("AttentionGarage", 0.25f);
            }
        }
    }

    /// <summary>
    /// The first pulse starts a loop that repeats every 3.5 seconds until CancelInvoke in
    /// OnMenuClosing stops it.
    /// </summary>
    void AttentionGarage()
    {
        if( ! attentioningButtonGarage ) {
            attentioningButtonGarage = true;
            garageButtonAttention.PlayAttention(false);
            Invoke("ReAttentionGarage", 3.5f);
        }
    }

    void ReAttentionGarage()
    {
        garageButtonAttention.PlayAttention(true);
        Invoke("ReAttentionGarage", 3.5f);
    }

    void SetNeedRepeat() {
        if(!driver.HasFinished || !HasAchievedRequestedTime()) {
            needRepeat = true;
        } else {
            needRepeat = false;
        }
    }

    /// <summary>
    /// Coins are awarded and shown before UnlockNextLevel runs, so HasUnlockedNextLevel compares
    /// the played level against the unlock index as it stood before this ride's unlock. Tutorial
    /// levels hide the stats panel but still earn coins and unlock.
    /// </summary>
    private void HandleResult()
    {
        SetNeedRepeat();
        if (driver.HasFinished) {
            if(levelManager.lastPlayedLevel.IsTutorial) {
                panelStats.SetActive(false);
            } else {
                panelStats.SetActive(true);
                SetReactionTime();
                SetFinishTime();
                SetRequestedTime();
            }
            ShowLevelCompleteness();
            AddEarnedCoins();
            ShowEarnedCoins();
            UnlockNextLevel();
        } else {
            panelStats.SetActive(false);
            labelUnlockMessage.text = "You crashed!";
            labelUnlockVal.text = string.Empty;
            unlockCoin.gameObject.SetActive(false);
        }
        CheckInsurance();
    }

    /// <summary>
    /// The crash counter grows only on crashes in levels that are neither tutorial nor leaderboard
    /// levels. Any finish, or any ride on those levels, resets it to 0. Once it reaches
    /// Defs.kCrashesBeforeShowInsurance, the button appears on that crash and on every further
    /// crash until a reset.
    /// </summary>
    void CheckInsurance()
    {
        ShowInsuranceButton(false);
        ShowInsuranceExplanation(false);
        imageInjured.gameObject.SetActive(false);
        if( ! driver.HasFinished && ! levelManager.lastPlayedLevel.IsTutorial && ! levelManager.lastPlayedLevel.HasLeaderboard) {
            GameEngineSingleton<GameProfile>.Instance.consecutiveCrashes++;
            if(GameEngineSingleton<GameProfile>.Instance.consecutiveCrashes >= Defs.kCrashesBeforeShowInsurance) {
                ShowInsuranceButton(true);
                Invoke("AttentionInsurance", 0.25f);
            }
        } else {
            GameEngineSingleton<GameProfile>.Instance.consecutiveCrashes = 0;
        }
    }

    void AttentionInsurance()
    {
        insuranceButtonAttention.PlayAttention(false);
    }

    void ShowInsuranceButton(bool show) {
        if( ! show ) {
            buttonInsurance.SetActive(false);
        } else {
            buttonInsurance.SetActive(true);
            ButtonColorizer bc = buttonInsurance.GetComponent<ButtonColorizer>();
            bc.SetColor(colorizer.lastSetColor.colorFore);
        }
    }

    /// <summary>
    /// Builds text like "12.34     [+0.34]" for a time of 12.34 against a target of 12.00. A
    /// difference of exactly zero gets a minus sign. The raw time is also sent to analytics under
    /// an event named after the level number.
    /// </summary>
    void SetFinishTime()
    {
        var t = StatisticConverter.GetTimeFromStatisticValue(stats.resultStatisticValue);
        var tString = t.ToString("F");
        StringBuilder sb = new StringBuilder(tString, 32);
        sb.Append("     [");
        var targetTime = levelManager.GetRequestedTimeForLevel(levelManager.lastPlayedLevel.levelNr);
        var difference = t - targetTime;
        if(difference <= 0.0f) {
            sb.Append("-");
        } else {
            sb.Append("+");
        }
        var diffString = Mathf.Abs(difference).ToString("F");
        sb.Append(diffString);
        sb.Append("]");
        labelTextYourTime.text = sb.ToString();
        GameEngineSingleton<GameEngineAnalytics>.Instance.DesignEvent("Time:" + levelManager.lastPlayedLevel.levelNr, t);
    }

    void SetRequestedTime()
    {
        // This runs after SetReactionTime in HandleResult and overwrites the same label, so the
        // requested time is what stays on screen.
        var t = levelManager.GetRequestedTimeForLevel(levelManager.lastPlayedLevel.levelNr);
        labelTargetTime.text = t.ToString("F");
    }
    
    /// <summary>
    /// A level earns coins only when the finish qualifies and its number equals
    /// GetUnlockedLevelIndex(false). Replaying a level with any other number returns false.
    /// </summary>
    bool HasUnlockedNextLevel()
    {
        if (driver.HasFinished && (levelManager.lastPlayedLevel.IsTutorial || HasAchievedRequestedTime())) {
            int nextUnlockedLevelNr = levelManager.GetUnlockedLevelIndex(false);
            return levelManager.lastPlayedLevel.levelNr == nextUnlockedLevelNr;
        }
        return false;
    }
    
    /// <summary>
    /// The levels are submitted to the leaderboard when a new level was unlocked or the last level
    /// was finished. An unlock also makes track selection scroll to the new level the next time it
    /// opens.
    /// </summary>
    bool UnlockNextLevel()
    {
        bool unlockedNextLevel = false;
        if (driver.HasFinished && (levelManager.lastPlayedLevel.IsTutorial || HasAchievedRequestedTime())) {
            unlockedNextLevel = levelManager.UnlockNextLevelAfterLastPlayed();
            bool submitLevels = false;
            if( unlockedNextLevel ) {
                submitLevels = true;
                MenuTrackSelect mts = menuTrackSelect.gameObject.GetComponent<MenuTrackSelect>();
                mts.scrollToNextLevelOnOpening = true;
            } else if (levelManager.IsLastLevel(levelManager.lastPlayedLevel.levelNr)) {
                submitLevels = true;
            }
            if( submitLevels ) {
                leaderboardHandler.SubmitLevels(false);
            }
        }
        return unlockedNextLevel;
    }

    /// <summary>
    /// When the played level counts as unlocked, the message says "completed" regardless of time.
    /// Otherwise, level 0 reads as the completed tutorial and other levels depend on the requested
    /// time. Insurance text can later overwrite this label.
    /// </summary>
    void ShowLevelCompleteness()
    {
        if (driver.HasFinished) {
            if (levelManager.IsLastPlayedLevelUnlocked())
                if (levelManager.lastPlayedLevel.levelNr == 0)
                        labelUnlockMessage.text = "Tutorial completed!";
                else
                        labelUnlockMessage.text = "Level " + levelManager.lastPlayedLevel.levelNr + " completed!";
            else {
                if (levelManager.lastPlayedLevel.levelNr == 0)
                        labelUnlockMessage.text = "Tutorial completed!";
                else {
                    if (HasAchievedRequestedTime())
                        labelUnlockMessage.text = "Level " + levelManager.lastPlayedLevel.levelNr + " completed!";
                    else
                        labelUnlockMessage.text = "Too slow!";
                }
            }
        }
        else
            labelUnlockMessage.text = "You crashed!";
    }

    /// <summary>
    /// Leaderboard levels have no time target and always pass. A time equal to the requested time
    /// also passes.
    /// </summary>
    public bool HasAchievedRequestedTime() {
        if(levelManager.lastPlayedLevel.HasLeaderboard) {
            return true;
        }
        var t = StatisticConverter.GetTimeFromStatisticValue(stats.resultStatisticValue);
        var requestedTime = levelManager.GetRequestedTimeForLevel(levelManager.lastPlayedLevel.levelNr);
        if(t <= requestedTime) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// The reward scales with the level number, so level 5 earns 50. Level 0 uses the tutorial
    /// constant instead.
    /// </summary>
    int GetEarnedCoins() {
        if(levelManager.lastPlayedLevel.levelNr == 0) {
            return Defs.kCoinsForTutorial;
        }
        return levelManager.lastPlayedLevel.levelNr * 10;
    }

    /// <summary>
    /// The coins go into the profile at once; only the label is animated. Counting starts 0.1
    /// seconds later, with the coin sound running until the count ends.
    /// </summary>
    void AddEarnedCoins()
    {
        if(HasUnlockedNextLevel()) {
            var earned = GetEarnedCoins();
            if(earned > 0) {
                GameEngineSingleton<GameProfile>.Instance.AddCoins(earned);
                coinsToCountUp = earned;
                coinsCountUpStep = CalcCountUpStep(earned);
                Invoke("CountUpCoins", 0.1f);
                audioPlayer.PlayCoinCount(true);
            }
        }
    }

    /// <summary>
    /// The step keeps the animation short for large rewards. For example, 30 coins use a step of 5
    /// and take six ticks, 50 coins use 10 and take five ticks, and 500 or more use 100.
    /// </summary>
    int CalcCountUpStep(int coins) {
        if(coins<=10) {
            return 1;
        } else if(coins<=20) {
            return 2;
        } else if (coins < 50) {
            return 5;
        } else if (coins < 100) {
            return 10;
        } else if (coins < 250) {
            return 25;
        } else if (coins < 500) {
            return 50;
        } else {
            return 100;
        }
    }

    /// <summary>
    /// Each tick adds one step to the parsed label value and reschedules itself every 0.075
    /// seconds. A remainder smaller than the step is added in a final tick: 15 coins with step 2
    /// take seven ticks of 2 and one tick of 1. The coin sound stops when nothing is left.
    /// </summary>
    void CountUpCoins() {
        if(coinsToCountUp >= coinsCountUpStep) {
            int t = int.Parse(labelCoinsVal.text);
            t += coinsCountUpStep;
            labelCoinsVal.text = t.ToString();
            coinsToCountUp -= (coinsCountUpStep);
            if(coinsToCountUp == 0) {
                audioPlayer.PlayCoinCount(false);
            }
        } else if (coinsToCountUp > 0) {
            int t = int.Parse(labelCoinsVal.text);
            t += coinsToCountUp;
            labelCoinsVal.text = t.ToString();
            coinsToCountUp = 0;
            audioPlayer.PlayCoinCount(false);
        }
        if (coinsToCountUp > 0) {
            Invoke("CountUpCoins", 0.075f);
        }
    }

    /// <summary>
    /// Uses the same condition as AddEarnedCoins, so "+N" and the coin icon appear only when coins
    /// were actually awarded.
    /// </summary>
    void ShowEarnedCoins()
    {
        if (driver.HasFinished && HasAchievedRequestedTime()) {
            if(!HasUnlockedNextLevel()) {
                labelUnlockVal.text = string.Empty;
                unlockCoin.gameObject.SetActive(false);
            } else {
                var earned = GetEarnedCoins();
                labelUnlockVal.gameObject.SetActive(true);
                labelUnlockVal.text = "+" + earned;
                unlockCoin.gameObject.SetActive(true);
            }
        } else {
            labelUnlockVal.text = string.Empty;
            unlockCoin.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The target time written here is replaced by SetRequestedTime later in HandleResult.
    /// </summary>
    void SetReactionTime()
    {
        labelTargetTime.text = levelManager.lastPlayedLevel.GetTargetTime().ToString("F");
        labelReactionTime.text = StatisticConverter.GetTimeFromStatisticValue(stats.reactionTimeStatisticValue).ToString("F");
    }

    /// <summary>
    /// Adds a fixed finish bonus to the profile and records it in coinsToAdd.
    /// </summary>
    void AddFinishCoins() {
        GameEngineSingleton<GameProfile>.Instance.AddCoins(Defs.kCoinsAddedOnFinish);
        coinsToAdd = Defs.kCoinsAddedOnFinish;
    }

    /// <summary>
    /// Switches the scene behind the menu to the title level unless it is already showing.
    /// </summary>
    public void ShowStartLevel() {
        if(!levelManager.ShowsTitleLevel()) {
            levelManager.ShowTitleLevel();    
        }
    }

	// Update is called once per frame
	public override void Update ()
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
        // Coloring happens when the menu is open, using the colorizer's last foreground color for
        // the base menu and every listed image.
        SetColor(colorizer.lastSetColor.colorFore);
    }

    public override void UpdateAutoplay()
    {
        base.UpdateAutoplay();
    }

    public override void OnMenuOpened()
    {
        base.OnMenuOpened();
        // Garage attention is scheduled only after the menu has fully opened.
        CheckAttentionGarage();
    }

    public override void OnMenuClosing()
    {
        base.OnMenuClosing();
        // Stops the coin count-up, the garage loop and any pending insurance pulse. The coin sound
        // is stopped separately because an interrupted count-up never reaches its own stop call.
        CancelInvoke();
        audioPlayer.PlayCoinCount( false );
        firework.gameObject.SetActive(false);
		GameEngineSingleton<GameProfile>.Instance.LockCoins();
    }

    /// <summary>
    /// Repeat goes straight back into the level, and insurance is cleared first for leaderboard
    /// levels. Otherwise the player goes on to track selection.
    /// </summary>
    public void OnPlayClicked()
    {
        audioPlayer.PlayClick();
        if (needRepeat) {
            GameEngineSingleton<GameEngineAudio>.Instance.StopBackgroundMusic();
            levelManager.RestartLastPlayedLevel();
            if(levelManager.lastPlayedLevel.HasLeaderboard) {
                GameEngineSingleton<GameProfile>.Instance.ResetInsurance();
            }
            menuManager.ShowMenu(null, true);
            GameEngineSingleton<GameEngineAudio>.Instance.StopBackgroundMusic();
        } else {
            menuManager.ShowMenu(menuTrackSelect);
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The first tap ever only shows the explanation and saves a flag. Later taps open a rewarded
    /// video whose callback grants insurance.
    /// </summary>
    public void OnInsuranceClicked()
    {
        audioPlayer.PlayClick();
        bool introducedInsurance = GameEngineSingleton<GameEngineStorage>.Instance.plist.getBool(Defs.kKeyIntroducedInsurance, false);
        if( ! introducedInsurance ) {
            ShowInsuranceExplanation(true);
            GameEngineSingleton<GameEngineStorage>.Instance.plist.setBool(Defs.kKeyIntroducedInsurance, true);
            GameEngineSingleton<GameEngineStorage>.Instance.Save();
        } else {
            tappedInsuranceButton = true;
            GameEngineSingleton<GameEngineAds>.Instance.ShowRewardedVideo(OnInsuranceVideoWatched);
        }
    }

    /// <summary>
    /// Callback of the rewarded video. It activates insurance only if the video was requested from
    /// the insurance button, then hides that button and shows the injured image.
    /// </summary>
    void OnInsuranceVideoWatched()
    {
        ShowInsuranceExplanation(false);
        labelUnlockMessage.text = "Insured!";
        if(tappedInsuranceButton) {
            ShowInsuranceButton(false);
            GameEngineSingleton<GameProfile>.Instance.ActivateInsurance();
            imageInjured.gameObject.SetActive(true);
            audioPlayer.PlayInsurance();
        }
    }

    /// <summary>
    /// The explanation uses the unlock message label and a second line colored like the buttons.
    /// </summary>
    void ShowInsuranceExplanation(bool show) {
        if(show) {
            labelUnlockMessage.text = "Tap for a free crash";
            labelInsuranceLineTwo.gameObject.SetActive(true);
            labelInsuranceLineTwo.text = "during the next ride!";
            labelInsuranceLineTwo.color = colorizer.lastSetColor.colorFore;
        } else {
            labelInsuranceLineTwo.gameObject.SetActive(false);
        }
    }

    public void OnBackClicked() {
        audioPlayer.PlayClick();
        levelManager.ShowTitleLevel();
        menuManager.ShowMenu(menuTrackSelect, true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The garage is told to return to track selection rather than to this result menu.
    /// </summary>
    public void OnGarageClicked() {
        audioPlayer.PlayClick();
        levelManager.ShowTitleLevel();
        MenuGarage m = menuGarage.gameObject.GetComponent<MenuGarage>();
        m.menuToReturn = menuTrackSelect;
        menuManager.ShowMenu(menuGarage, true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Applies the base menu color and then the same color to every image in imagesToColorize.
    /// </summary>
    public override void SetColor(Color color)
    {
        base.SetColor(color);
        foreach(var image in imagesToColorize) {
            image.color = color;
        }
    }
}

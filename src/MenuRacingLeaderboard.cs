/*
 * Menu that counts the game for interstitial ads, unlocks the next level and fills a column of row
 * panels with the last played level's leaderboard. The panels are collected once in Awake. Each
 * opening resets them and sets needLeaderboardUpdate, and Update then checks the level every frame
 * until its leaderboard is up to date, fills the rows in one pass and clears the flag. Until then
 * the middle row shows a waiting or go-online message. Closing stops the level's leaderboard
 * updates, and the buttons lead to track select, a replay or the garage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PlayFab.ClientModels;

public class MenuRacingLeaderboard : Menu 
{
    public Animator animator;
    public Firework firework;
    public Driver driver;
    public AudioPlayer audioPlayer;
    public Menu menuTrackSelect;
    public Menu menuMain;
    public Menu menuGarage;
    public LevelManager levelManager;
    public Stats stats;
    public Text labelTitle;
    public Image buttonBackImage;
    public Transform TimesPanel;
    private List<TimePanel> timePanels;
    private bool nextLevelUnlocked;
    private bool needLeaderboardUpdate;

    public override void Awake() 
    {
        base.Awake();
        timePanels = new List<TimePanel>();
        // Rows follow TimesPanel's child order, so child 0 shows the first entry of the displayed
        // window.
        for (int index = 0; index < TimesPanel.childCount; index++)
        {
            var rowTransform = TimesPanel.GetChild(index);
            TimePanel timePanel = rowTransform.gameObject.GetComponent<TimePanel>();
            timePanels.Add(timePanel);
        }
    }

    private void ResetTimePanels()
    {
        for (int index = 0; index < timePanels.Count; index++)
        {
            TimePanel timePanel = timePanels[index];
            timePanel.Reset(buttonBackImage.color, labelTitle.color);
        }
    }

    private int GetMiddleTimePanelIndex()
    {
        // Example: 5 rows give index 2, and 4 rows also give 2, the later of the two middle rows.
        return timePanels.Count / 2;
    }

    private TimePanel GetMiddleTimePanel()
    {
        int middle = GetMiddleTimePanelIndex();
        return timePanels[middle];
    }

    public override void OnMenuOpening() 
    {
        base.OnMenuOpening();
        // Makes Update fill the rows again once the new leaderboard is ready.
        needLeaderboardUpdate = true;
        ResetTimePanels();
        int gamesPlayed = GameEngineSingleton<GameProfile>.Instance.IncreasePlayedGames();
        CheckInterstitial(gamesPlayed);
        GameEngineSingleton<GameEngineAudio>.Instance.PlayBackgroundMusic();
        driver.Rebuild(true);
        ShowStartLevel();
        firework.gameObject.SetActive(false);
        // Stored so OnBackClicked can tell track select to scroll to the newly unlocked level.
        nextLevelUnlocked = levelManager.UnlockNextLevelAfterLastPlayed();
    }

    public void ShowStartLevel()
    {
        if (!levelManager.ShowsTitleLevel())
        {
            levelManager.ShowTitleLevel();
        }
    }

    private void CheckInterstitial(int gamesPlayed)
    {
        // The first game never triggers an ad; after that, an ad shows on each game count
        // divisible by the modulo.
        if (gamesPlayed > 1 && gamesPlayed % Defs.kDefaultInterstitialModulo == 0)
        {
            GameEngineSingleton<GameEngineAds>.Instance.ShowInterstitial(location);
        }
    }

    public override void Update() 
    {
        base.Update();
        // Checked every frame, so losing the login puts this message in the middle row even after
        // the rows were filled.
        if (!GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn())
        {
            TimePanel middleTimePanel = GetMiddleTimePanel();
            middleTimePanel.ShowName("Go online for leaderboards");
        }
        else
        {
            Level lastPlayedLevel = levelManager.lastPlayedLevel;
            if (lastPlayedLevel.HasUpToDateLeaderboard())
            {
                if (needLeaderboardUpdate)
                {
                    // The window starts half the row count above the player's entry so the player
                    // lands in the middle row, and it is clamped at the top of the list. Example:
                    // with 5 rows and player index 7, entries 5 to 9 show with the player in row
                    // 2; with player index 1, entries 0 to 4 show with the player in row 1.
                    int firstEntryIndex = lastPlayedLevel.receivedPlayerLeaderboardIndex;
                    firstEntryIndex -= timePanels.Count / 2;
                    if (firstEntryIndex < 0)
                    {
                        firstEntryIndex = 0;
                    }
                    int panelIndex = 0;
                    for (int index = firstEntryIndex; index < firstEntryIndex + timePanels.Count; index++)
                    {
                        // Indexes past the end return null, which blanks that row.
                        var leaderboardEntry = lastPlayedLevel.GetLeaderBoardEntry(index);
                        TimePanel timePanel = timePanels[panelIndex];
                        if (leaderboardEntry != null)
                        {
                            // Only values above zero and below Defs.kStatisticConverter are
                            // converted to a time; other values blank the row.
                            if (leaderboardEntry.StatValue > 0 && leaderboardEntry.StatValue < Defs.kStatisticConverter)
                            {
                                float overallTime = StatisticConverter.GetTimeFromStatisticValue(leaderboardEntry.StatValue);
                                // Position counts from zero, so the top entry shows as 1.
                                timePanel.ShowPosition(leaderboardEntry.Position + 1);
                                timePanel.ShowName(leaderboardEntry.DisplayName);
                                timePanel.ShowTime(overallTime);
                                // The player is matched by display name, and their row swaps the
                                // text and background colors used for the others.
                                bool isPlayer = leaderboardEntry.DisplayName == GameEngineSingleton<PlayerAccount>.Instance.userProfile.userDisplayName;
                                if (isPlayer)
                                {
                                    timePanel.SetTextColor(buttonBackImage.color);
                                    timePanel.SetBackgroundColor(labelTitle.color);
                                }
                                else
                                {
                                    timePanel.SetTextColor(labelTitle.color);
                                    timePanel.SetBackgroundColor(buttonBackImage.color);
                                }
                            }
                            else
                            {
                                timePanel.Reset(buttonBackImage.color, labelTitle.color);
                            }
                        }
                        else
                        {
                            timePanel.Reset(buttonBackImage.color, labelTitle.color);
                        }
                        panelIndex++;
                    }
                    // Rows are filled once per opening; later frames leave them as they are.
                    needLeaderboardUpdate = false;
                }
            }
            else
            {
                if (needLeaderboardUpdate)
                {
                    TimePanel middleTimePanel = GetMiddleTimePanel();
                    middleTimePanel.ShowName("   Getting leaderboard...");
                }
            }
        }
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

    public override void OnMenuClosing() 
    {
        base.OnMenuClosing();
        // Stops the last played level's leaderboard polling so it does not keep running after this
        // menu closes.
        levelManager.lastPlayedLevel.StopUpdateLeaderboard();
    }

    public void OnBackClicked()
    {
        audioPlayer.PlayClick();
        if (nextLevelUnlocked)
        {
            menuTrackSelect.gameObject.GetComponent<MenuTrackSelect>().scrollToNextLevelOnOpening = true;
        }
        menuManager.ShowMenu(menuTrackSelect, true);
        gameObject.SetActive(false);
    }

    public void OnReplayClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.StopBackgroundMusic();
		levelManager.RestartLastPlayedLevel();
		menuManager.ShowMenu(null, true);
        GameEngineSingleton<GameEngineAudio>.Instance.StopBackgroundMusic();
        gameObject.SetActive(false);

    }

    public void OnGarageClicked()
    {
        audioPlayer.PlayClick();
        // Tells the garage which menu to return to.
        menuGarage.gameObject.GetComponent<MenuGarage>().menuToReturn = this;
        menuManager.ShowMenu(menuGarage, true);
        gameObject.SetActive(false);
    }
}

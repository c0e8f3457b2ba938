using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The leaderboard menu displays an entry list with the
/// top scorers around the current player.
/// </summary>
public class MenuLeaderboard : Menu {

    // ============================================
    // PUBLIC MEMBERS
    // ============================================   

    /// <summary>
    /// Access to the animator.
    /// </summary>
    public Animator animator;
   
    /// <summary>
    /// The driver that's placed in the scene. It will be updated with its upgrades.
    /// </summary>
    public Driver driver;
    // ============================================

    /// <summary>
    /// Assigned audio player.
    /// </summary>
    public AudioPlayer audioPlayer;

    /// <summary>
    /// A track select menu object is assigned.
    /// </summary>
    public Menu menuTrackSelect;

    /// <summary>
    /// A main menu object to return backwards.
    /// </summary>
    public Menu menuMain;

    /// <summary>
    /// The garage menu object.
    /// </summary>
    public Menu menuGarage;

    /// <summary>
    /// Access to level manager for the level indicator display.
    /// </summary>
    public LevelManager levelManager;

    /// <summary>
    /// The leaderboard handler to request new leaderboard data.
    /// </summary>
    public LeaderboardHandler leaderboardHandler;

    /// <summary>
    /// Displays the player stats.
    /// </summary>
    public Stats stats;

    /// <summary>
    /// The title text "leaderboard".
    /// </summary>
    public Text labelTitle;

    /// <summary>
    /// The button background image for colorizing.
    /// </summary>
    public Image buttonBackImage;
    
    /// <summary>
    /// The panel that holds the times panels inside.
    /// </summary>
    public Transform TimesPanel;

    /// <summary>
    /// The time panel list for the loading process.
    /// </summary>
    private List<TimePanel> timePanels;

    /// <summary>
    /// Sets to true when we need to update the leaderboard on screen,
    /// could be on the first open or after sending new scores and receive a new leaderboard.
    /// </summary>
    private bool needLeaderboardUpdate;


    /// <summary>
    /// Collects the time panels placed inside the times panel.
    /// </summary>
    public override void Awake() {
        base.Awake();

        timePanels = new List<TimePanel>();
        // Every direct child of TimesPanel is expected to carry a TimePanel, and the children's
        // order is the display order.
        for(int i = 0; i < TimesPanel.childCount; i++) {
            Transform child = TimesPanel.GetChild(i);
            TimePanel timePanel = child.gameObject.GetComponent<TimePanel>();
            timePanels.Add(timePanel);
        }
    }


    /// <summary>
    /// Resets all time panels.
    /// </summary>
    private void ResetTimePanels() {
        for(int i=0;i< timePanels.Count;i++) {
            TimePanel timePanel = timePanels[i];
            timePanel.Reset(buttonBackImage.color, labelTitle.color);
        }
    }

    /// <summary>
    /// Returns the middle time panel index.
    /// </summary>
    /// <returns></returns>
    private int GetMiddleTimePanelIndex() {
        // Integer division: 5 panels give index 2, and 4 panels give index 2, which is the lower
        // of the two middle rows.
        int middle = timePanels.Count;
        middle = middle / 2;

        return middle;
    }

    /// <summary>
    /// Returns the middle time panel on the leaderboardentry.
    /// </summary>
    /// <returns></returns>
    private TimePanel GetMiddleTimePanel() {
        int middle = GetMiddleTimePanelIndex();
        return timePanels[middle];
    }
    


    /// <summary>
    /// Called when this menu is opening.
    /// </summary>
    public override void OnMenuOpening() {
        base.OnMenuOpening();

        needLeaderboardUpdate = true;
        ResetTimePanels();
    }

    /// <summary>
    /// Each frame update.
    /// </summary>
    public override void Update()
    {
        base.Update();

        // Checked every frame, so the hint in the middle panel stays until the user logs in.
        if (!GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn()) {

            TimePanel timePanel = GetMiddleTimePanel();
            timePanel.ShowName("Go online for leaderboards");


        /// Leaderboard received.
        } else if(leaderboardHandler.HasValidReceivedData()) {
            
            if(needLeaderboardUpdate) { // it is true for the first run

                int leaderBoardIndex = leaderboardHandler.receivedPlayerLeaderboardIndex;

                // Moves the start back by half the panel count so the player's entry sits in the
                // middle panel. Example: with 5 panels and the player at index 7, entries 5 to 9
                // are shown.
                leaderBoardIndex -= timePanels.Count / 2; /// We get a list with as much entries as we have time panels displayed.
                /// Then we go back the half length of our panels so we have 2 entries up and 2 down and center ours in the list.

                if(leaderBoardIndex < 0) { /// that could happen if the player is on one of the first places
                    leaderBoardIndex = 0;
                }

                /// For each displayed panel, fill the score and name and show it.
                int panelIndex = 0;
                for(int e = leaderBoardIndex; e < leaderBoardIndex + timePanels.Count; e++) {
                    // Indexes past the end of the received data are expected to come back as null,
                    // and those panels are reset to empty.
                    PlayFab.ClientModels.PlayerLeaderboardEntry leaderboardEntry = leaderboardHandler.GetLeaderboardEntry(e);
                    TimePanel timePanel = timePanels[panelIndex];

                    if(leaderboardEntry!=null) {


                        // Entries with a score of 0 or less are shown as empty panels.
                        if (leaderboardEntry.StatValue > 0) {
                           // The position is shown 1-based. Example: a stored position of 0
                           // displays as 1.
                           timePanel.ShowPosition(leaderboardEntry.Position + 1);
                            timePanel.ShowName(leaderboardEntry.DisplayName);
                            timePanel.ShowStatisticValue(leaderboardEntry.StatValue);

                            // The player's own row is found by matching the display name and is
                            // drawn with text and background colors swapped.
                            if (leaderboardEntry.DisplayName == GameEngineSingleton<PlayerAccount>.Instance.userProfile.userDisplayName) {
                                timePanel.SetTextColor(buttonBackImage.color);
                                timePanel.SetBackgroundColor(labelTitle.color);
                            } else {
                                timePanel.SetTextColor(labelTitle.color);
                                timePanel.SetBackgroundColor(buttonBackImage.color);
                            }
                        } else {
                            timePanel.Reset(buttonBackImage.color, labelTitle.color);
                        }
                    } else {
                        timePanel.Reset(buttonBackImage.color, labelTitle.color);
                    }
                    panelIndex++;

                    
                }

                // The panels are filled once per data set. OnMenuOpening sets the flag again so
                // the next open redraws them.
                needLeaderboardUpdate = false;
            }

        } else { // not valid

            if(needLeaderboardUpdate) {
                TimePanel tp = GetMiddleTimePanel();
                tp.ShowName("   Getting leaderboard...");
            }
        }
    }

    /// <summary>
    /// Calls when menu is closed.
    /// </summary>
    public override void OnMenuClosed() {
        base.OnMenuClosed();
    }

    /// <summary>
    /// Called when menu opens.
    /// </summary>
    public override void OnMenuOpen() {
        base.OnMenuOpen();
    }

    /// <summary>
    /// Is called when the menu is shown so we can have a
    /// live demo without manually steering.
    /// </summary>
    public override void UpdateAutoplay() {
        base.UpdateAutoplay();
    }

    /// <summary>
    /// Called when the menu is opened.
    /// </summary>
    public override void OnMenuOpened() {
        base.OnMenuOpened();
    }

    /// <summary>
    /// Called when menu gets closed.
    /// </summary>
    public override void OnMenuClosing() {
        base.OnMenuClosing();
        leaderboardHandler.StopUpdateLeaderboard();
    }

    /// <summary>
    /// Called when back buttons clicked.
    /// </summary>
    public void OnBackClicked() {
        audioPlayer.PlayClick();
        menuManager.ShowMenu(menuMain);
        gameObject.SetActive(false);

    }
}

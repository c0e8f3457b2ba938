/*
 * Submits the player's completed-level count to a cloud script and keeps the leaderboard that
 * comes back. It then polls the same script until the server's value catches up with local
 * progress. SubmitLevels and UpdateLeaderboard both call "UpdateLevels" and pass the returned list
 * to the receivedLeaderboard setter, which finds the current player's entry and copies its value,
 * position and index into the public fields. CheckUpdateLeaderboard then schedules another
 * UpdateLeaderboard one second later, as long as polling is allowed, fewer than 25 polls have run
 * and the received value is still below the unlocked level index. Two busy flags keep a submit and
 * a poll from overlapping, and StopUpdateLeaderboard ends the polling.
 */
using System.Collections.Generic;
using UnityEngine;
using PlayFab.ClientModels;

public class LeaderboardHandler : MonoBehaviour
{
    public LevelManager levelManager;
    /// <summary>
    /// While this or isUpdatingLeaderboard is set, UpdateLeaderboard skips its request;
    /// SubmitLevels also skips while a submit is running.
    /// </summary>
    private bool isSubmittingScore;
    /// <summary>
    /// Seconds between one poll's result and the next poll.
    /// </summary>
    private float kUpdateDelay = 1.0f;
    /// <summary>
    /// Polls allowed after each reset; updateTriesDone counts toward it, and only ResetReceivedData
    /// sets it back to zero.
    /// </summary>
    private int kMaxUpdateTries = 25;
    private int updateTries;
    private int updateTriesDone;
    /// <summary>
    /// Set only by the setter when the player's entry qualifies; otherwise it keeps the value
    /// ResetReceivedData gave it.
    /// </summary>
    public int receivedPlayerLeaderboardIndex;
    public int receivedStatisticValue;
    public int receivedPosition;
    private List<PlayerLeaderboardEntry> receivedLeaderboard_;
    /// <summary>
    /// Gates polling: a successful submit sets it from SubmitLevels' argument, and reset,
    /// StopUpdateLeaderboard and a logged-out check clear it.
    /// </summary>
    private bool allowUpdateLeaderboard;
    private bool isUpdatingLeaderboard;

    public List<PlayerLeaderboardEntry> receivedLeaderboard
    {
        get
        {
            return receivedLeaderboard_;
        }
        set
        {
            receivedLeaderboard_ = value;
            // Assigning null only clears the list and leaves the player fields as they were, which
            // is why ResetReceivedData sets those fields first.
            if (receivedLeaderboard_ != null)
            {
                for (int loopIndex = 0; loopIndex < receivedLeaderboard_.Count; loopIndex++)
                {
                    PlayerLeaderboardEntry entry = receivedLeaderboard_[loopIndex];
                    // The player's row is found by account ID, and the loop stops at the first
                    // match whether or not its value is kept.
                    if (entry.PlayFabId == GameEngineSingleton<GameEnginePlayerAccountPlayFab>.Instance.userProfile.userPlayerAccountID)
                    {
                        if (entry.StatValue > 0)
                        {
                            int levelsCompleted = levelManager.GetLevelsCompleted();
                            // A server value below the local count leaves the fields at their
                            // reset values, so CheckUpdateLeaderboard keeps polling. Example: 12
                            // levels completed locally and 11 on the server keeps nothing.
                            if (entry.StatValue >= levelsCompleted)
                            {
                                receivedStatisticValue = entry.StatValue;
                                receivedPosition = entry.Position;
                                receivedPlayerLeaderboardIndex = loopIndex;
                            }
                        }
                        break;
                    }
                }
            }
        }
    }

    public PlayerLeaderboardEntry GetLeaderboardEntry(int index)
    {
        // Returns null for a missing list or an out-of-range index, so callers can step past
        // either end of the list.
        if (receivedLeaderboard != null && index >= 0 && index < receivedLeaderboard.Count)
        {
            return receivedLeaderboard[index];
        }
        return null;
    }

    private void ResetReceivedData()
    {
        receivedPosition = Defs.NO_VALUE;
        receivedStatisticValue = Defs.NO_VALUE;
        receivedPlayerLeaderboardIndex = Defs.NO_VALUE;
        receivedLeaderboard = null;
        // A reset also stops polling and restarts the try count at zero.
        allowUpdateLeaderboard = false;
        updateTriesDone = 0;
    }

    public void SubmitLevels(bool updateLeaderboardAfterSubmit)
    {
        allowUpdateLeaderboard = false;
        // Does nothing while a submit is running, when no level is completed, or when the count
        // exceeds GetMaxLevelNr(false).
        if (!isSubmittingScore)
        {
            int levelsCompleted = levelManager.GetLevelsCompleted();
            if (levelsCompleted > 0)
            {
                if (levelsCompleted <= levelManager.GetMaxLevelNr(false))
                {
                    // Clears the old result before the request, so the fields can only be filled
                    // from the new list.
                    ResetReceivedData();
                    if (PlayFab.PlayFabClientAPI.IsClientLoggedIn())
                    {
                        isSubmittingScore = true;
                        Dictionary<string, object> arguments = new Dictionary<string, object>();
                        // The script receives the count and the maximum; the leaderboard comes
                        // back under the "Leaderboard" key as JSON text.
                        arguments.Add("StatisticValue", levelsCompleted);
                        arguments.Add("StatisticMax", levelManager.GetMaxLevelNr(false));
    
                        GameEngineSingleton<PlayerAccount>.Instance.ExecuteCloudScript
                        (
                            "UpdateLevels",
                            arguments,
                            (GameEnginePlayerAccountExecuteCloudScriptResult result, Dictionary<string, object> resultArguments) =>
                            {
                                isSubmittingScore = false;
                                // Without a Leaderboard key the submit ends with no data and no
                                // polling.
                                if (resultArguments.ContainsKey("Leaderboard"))
                                {
                                    List<PlayerLeaderboardEntry> leaderBoard = PlayFab.Json.JsonWrapper.DeserializeObject<List<PlayerLeaderboardEntry>>(resultArguments["Leaderboard"].ToString());
                                    receivedLeaderboard = leaderBoard;
                                    // Polling starts only if the caller asked for it and this
                                    // response carried a leaderboard.
                                    allowUpdateLeaderboard = updateLeaderboardAfterSubmit;
                                    CheckUpdateLeaderboard();
                                }
                            },
                            (GameEnginePlayerAccountErrorExecuteCloudScript error) =>
                            {
                                // A failed submit only clears the busy flag; the received data
                                // stays reset.
                                isSubmittingScore = false;
                            }
                        );
                    }
                }
            }
        }
    }

    public void CheckUpdateLeaderboard()
    {
        int unlockedLevelIndex = levelManager.GetUnlockedLevelIndex(true);
        // Example: with 10 levels unlocked, polling allowed, 3 tries done and a received value of
        // 9, another poll is scheduled; once the value reaches 10 or 25 tries have run, the chain
        // stops.
        bool update = (updateTriesDone < kMaxUpdateTries && allowUpdateLeaderboard && unlockedLevelIndex > 0 && receivedStatisticValue < unlockedLevelIndex);
        if (update)
        {
            // Each poll's result calls back into this check, so the chain of polls continues only
            // through it.
            Invoke("UpdateLeaderboard", kUpdateDelay);
        }
    }

    /// <summary>
    /// The poll that CheckUpdateLeaderboard schedules, as Invoke calls only a method without
    /// parameters.
    /// </summary>
    public void UpdateLeaderboard()
    {
        UpdateLeaderboard(false);
    }

    public void UpdateLeaderboard(bool force = false)
    {
        // Logging out ends polling; a forced call still passes the next check but then finds no
        // login and just clears its busy flag.
        if (!PlayFab.PlayFabClientAPI.IsClientLoggedIn())
        {
            allowUpdateLeaderboard = false;
        }
        if (force)
        {
            // A forced call wipes earlier data, including allowUpdateLeaderboard, so it fetches
            // once and does not start a poll chain.
            ResetReceivedData();
        }
        if (allowUpdateLeaderboard || force)
        {
            if (!isUpdatingLeaderboard)
            {
                if (!isSubmittingScore)
                {
                    isUpdatingLeaderboard = true;
                    
                    if (PlayFab.PlayFabClientAPI.IsClientLoggedIn())
                    {
                        Dictionary<string, object> arguments = new Dictionary<string, object>();
                        // Same script as the submit, but with no arguments, used here to read the
                        // leaderboard back.
                        GameEngineSingleton<PlayerAccount>.Instance.ExecuteCloudScript
                        (
                            "UpdateLevels",
                            arguments,
                            (GameEnginePlayerAccountExecuteCloudScriptResult result, Dictionary<string, object> resultArguments) =>
                            {
                                isUpdatingLeaderboard = false;
                                if (resultArguments.ContainsKey("Leaderboard"))
                                {
                                    List<PlayerLeaderboardEntry> leaderBoard = PlayFab.Json.JsonWrapper.DeserializeObject<List<PlayerLeaderboardEntry>>(resultArguments["Leaderboard"].ToString());
                                    receivedLeaderboard = leaderBoard;
                                    // Only successful reads that carry a leaderboard count as
                                    // tries; failed requests don't count and don't schedule
                                    // another poll.
                                    updateTriesDone++;
                                    CheckUpdateLeaderboard();
                                }
                            },
                            (GameEnginePlayerAccountErrorExecuteCloudScript error) =>
                            {
                                isUpdatingLeaderboard = false;
                            }
                        );
                    }
                    else
                    {
                        isUpdatingLeaderboard = false;
                    }
                }
            }
        }
    }

    public void StopUpdateLeaderboard()
    {
        allowUpdateLeaderboard = false;
        // CancelInvoke without arguments drops every pending Invoke on this component, including a
        // scheduled poll; a response already in flight still arrives, but CheckUpdateLeaderboard
        // then sees polling disabled.
        CancelInvoke();
    }

    public bool HasValidReceivedData()
    {
        bool valid = false;
        // Uses the same test as the setter, so this is true only after a player entry was received
        // whose value is positive and at least the local completed count.
        if (receivedStatisticValue > 0)
        {
            if (receivedStatisticValue >= levelManager.GetLevelsCompleted())
            {
                valid = true;
            }
        }
        return valid;
    }
}

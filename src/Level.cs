/*
 * Keeps one track's scoring and leaderboard state. It derives a minimum and a target time from the
 * lanes and obstacles under it, and saves a capped statistic value per levelNr in GameProfile.
 * Scores are sent through SubmitScoreAndUpdateLeaderboard to the "UpdateLeaderboard" cloud script,
 * and each reply goes through the receivedLeaderboard setter, which picks out the player's own
 * entry. CheckUpdateLeaderboard may then schedule UpdateLeaderboard again with Invoke, until the
 * server value catches up with the local one or the tries run out. isSubmittingScore and
 * isUpdatingLeaderboard mark a request in flight, so an update waits for any request and a submit
 * waits for another submit. Reset and StartMovingBlocks drive the moving and scaling block
 * components found under the level.
 */
using System.Collections.Generic;
using UnityEngine;
using PlayFab.ClientModels;

public class Level : MonoBehaviour
{
  /// <summary>
  /// Cached results of GetTopLane and GetBottomLane, filled on the first call and then kept, so
  /// lanes moved afterwards are not picked up again.
  /// </summary>
  GameObject topLane;
  GameObject bottomLane;
  /// <summary>
  /// Cache for GetMinTime; a value at or below Mathf.Epsilon means not computed yet, so it is
  /// recomputed on every call while the level has no lanes or obstacles.
  /// </summary>
  float minTime = 0;

  /// <summary>
  /// Read by LevelManager.DestroyGeneratedLevels, which destroys only levels with this set.
  /// </summary>
  public bool IsGenerated = false;

  /// <summary>
  /// Inspector time for the level; GetMaxStatisticValue derives the score cap from half of it, and
  /// LevelManager.IsLevelCompleted compares stored times against it.
  /// </summary>
  public float requestedTime = 25f;

  /// <summary>
  /// Cache for GetTargetStatisticsValue; zero means not computed yet.
  /// </summary>
  int targetStatisticsValue = 0;

  /// <summary>
  /// Filled lazily by Reset or StartMovingBlocks, whichever runs first, and shared by both
  /// afterwards.
  /// </summary>
  BlockMover[] blockMovers;
  BlockMoverPendula[] blockMoverPendulas;
  BlockScaler[] blockScalers;

  public GameObject starter;
  public GameObject goal;

  public bool HasLeaderboard;

  public bool IsTutorial;

  /// <summary>
  /// Set by LevelManager.Awake to this level's index in its levels array; it is the key for the
  /// stored statistic value and the statistic name, so reordering that array changes which saved
  /// score a level reads.
  /// </summary>
  public int levelNr = 0;

  /// <summary>
  /// Busy flags, set while a cloud script call is in flight and cleared in both its success and
  /// error callbacks.
  /// </summary>
  bool isSubmittingScore = false;
  bool isUpdatingLeaderboard = false;

  /// <summary>
  /// Gate for the retry chain run by CheckUpdateLeaderboard and UpdateLeaderboard;
  /// ResetReceivedData and StopUpdateLeaderboard clear it.
  /// </summary>
  bool allowUpdateLeaderboard = false;
  /// <summary>
  /// Counts successful leaderboard replies in the current chain; updateTries and updateDelay are
  /// overwritten by Init.
  /// </summary>
  int updateTriesDone = 0;
  int updateTries = 15;
  float updateDelay = 1.0f;

  // This is the player leaderboard index, not the index in all list (which is different for every level!)
  public int receivedPlayerLeaderboardIndex;
  /// <summary>
  /// Filled from the player's own leaderboard entry by the receivedLeaderboard setter, or reset to
  /// Defs.NO_VALUE.
  /// </summary>
  public int receivedStatisticValue;
  public int receivedPosition;
  List<PlayerLeaderboardEntry> receivedLeaderboard_;
  public List<PlayerLeaderboardEntry> receivedLeaderboard
  {
    get { return receivedLeaderboard_; }
    // Assigning a list also scans it for the logged-in player's entry by PlayFabId and stops at
    // the first match. The entry's value, position and index are adopted only if its value is
    // above zero and not below the locally stored value; otherwise the previous received fields
    // stay as they were. Assigning null only stores null.
    set
    {
      receivedLeaderboard_ = value;
      if(receivedLeaderboard_ != null)
      {
        for(int i = 0; i < receivedLeaderboard_.Count; ++i)
        {
          PlayerLeaderboardEntry entry = receivedLeaderboard_[i];
          if(entry.PlayFabId == GameEngineSingleton<GameEnginePlayerAccountPlayFab>.Instance.userProfile.userPlayerAccountID)
          {
            if(entry.StatValue > 0)
            {
              int localStatisticValue = GetStoredStatisticValue();
              if(entry.StatValue >= localStatisticValue)
              {
                receivedStatisticValue = entry.StatValue;
                receivedPosition = entry.Position;
                receivedPlayerLeaderboardIndex = i;
              }
            }
            break;
          }
        }
      }
    }
  }

  //------------------------------------------------------------------------------

  public PlayerLeaderboardEntry GetLeaderboardEntry(int index)
  {
    // Bounds-checked access into the received list; returns null when there is no list or the
    // index lies outside it, for example index 5 on a list of 3.
    if(receivedLeaderboard != null && index >= 0 && index < receivedLeaderboard.Count)
    {
      return receivedLeaderboard[index];
    }
    return null;
  }

  //------------------------------------------------------------------------------

  public void Init(int updateTries, float updateDelay)
  {
    // Called once per level from LevelManager.Awake; it also clears any received leaderboard state
    // and ends the retry chain.
    this.updateTries = updateTries;
    this.updateDelay = updateDelay;

    ResetReceivedData();
  }

  //------------------------------------------------------------------------------

  public int GetMaxStatisticValue()
  {
    // The cap is the statistic value for half of requestedTime, so with the default 25 s it is the
    // value for 12.5 s; StoreStatisticValue and SubmitScoreAndUpdateLeaderboard drop anything
    // above it.
    return StatisticConverter.GetStatisticValueFromTime(requestedTime * 0.5f);
  }

  //------------------------------------------------------------------------------

  public void StoreTime(float time, bool betterOnly = true)
  {
    // Times below the minimum computed from the track layout are discarded before conversion and
    // never stored.
    if(time < GetMinTime())
    {
      return;
    }
    int statisticValue = StatisticConverter.GetStatisticValueFromTime(time);
    StoreStatisticValue(statisticValue, betterOnly);
  }

  //------------------------------------------------------------------------------

  public void SaveAndSubmitScoreAndUpdateLeaderboard(int statisticValue)
  {
    // The local store applies its cap and better-only filter, but the submit below still sends a
    // value that was not stored because it was lower than the saved one.
    StoreStatisticValue(statisticValue);
    if(HasLeaderboard)
    {
      SubmitScoreAndUpdateLeaderboard(statisticValue);
    }
  }

  //------------------------------------------------------------------------------

  public void StoreStatisticValue(int statisticValue, bool betterOnly = true)
  {
    int max = GetMaxStatisticValue();
    // Values above the cap are never saved. A higher value counts as better: with betterOnly
    // a lower value than the stored one is not written.
    if(statisticValue > max)
    {
      return;
    }
    if(betterOnly && statisticValue < GetStoredStatisticValue())
    {
      return;
    }
    // The per-level statistic value lives in GameProfile under levelNr.
    GameEngineSingleton<GameProfile>.Instance.SaveLevelStatisticValue(levelNr, statisticValue);
  }

  //------------------------------------------------------------------------------

  public float GetStoredTime()
  {
    int statisticValue = GetStoredStatisticValue();
    // Reverse of StoreTime: the stored statistic value is converted back to seconds, and
    // LevelManager.IsLevelCompleted treats a result above zero as a recorded time.
    return StatisticConverter.GetTimeFromStatisticValue(statisticValue);
  }

  //------------------------------------------------------------------------------

  public int GetStoredStatisticValue()
  {
    return GameEngineSingleton<GameProfile>.Instance.GetLevelStatisticValue(levelNr);
  }

  //------------------------------------------------------------------------------

  public PlayerLeaderboardEntry GetLeaderBoardEntry(int index)
  {
    // Same bounds-checked lookup as GetLeaderboardEntry.
    if(receivedLeaderboard != null && index >= 0 && index < receivedLeaderboard.Count)
    {
      return receivedLeaderboard[index];
    }
    return null;
  }

  //------------------------------------------------------------------------------

  public void UpdateExpiredLeaderboard()
  {
    // Returns at once while a submit or update is in flight;
    // LevelManager.UpdateExpiredLeaderBoards calls this on every level.
    if(isUpdatingLeaderboard || isSubmittingScore)
    {
      return;
    }

    bool update = false;

    if(PlayFab.PlayFabClientAPI.IsClientLoggedIn())
    {
      // When logged in, a refresh is needed only if no position or no value has been received
      // since the last reset.
      if(receivedStatisticValue == Defs.NO_VALUE || receivedPosition == Defs.NO_VALUE)
      {
        update = true;
      }
    }
    else
    {
      // When offline, a local best that beats the received value triggers ForceUpdateLeaderboard,
      // which offline only copies the local value into receivedStatisticValue without any request.
      if(receivedStatisticValue != Defs.NO_VALUE)
      {
        int localStatisticValue = GetStoredStatisticValue();
        if(localStatisticValue > receivedStatisticValue)
        {
          update = true;
        }
      }
    }

    if(update)
    {
      ForceUpdateLeaderboard();
    }
  }

  //------------------------------------------------------------------------------

  public void ForceUpdateLeaderboard()
  {
    if( PlayFab.PlayFabClientAPI.IsClientLoggedIn() )
    {
      // ResetReceivedData clears allowUpdateLeaderboard and the try counter, so the flag must be
      // set after it or UpdateLeaderboard would return without sending.
      ResetReceivedData();
      allowUpdateLeaderboard = true;
      UpdateLeaderboard();
    }
    else
    {
      // we are not logged in, that means we are submitting a new score directly, so set received statistic value directly:
      receivedStatisticValue = GetStoredStatisticValue();
    }
  }

  //------------------------------------------------------------------------------

  public void CheckUpdateLeaderboard()
  {
    int localStatisticValue = GetStoredStatisticValue();

    // Continues the polling chain after a reply while tries remain, polling is allowed and a local
    // score exists. With LevelManager's defaults of 50 tries and 0.75 s, a chain runs at most 50
    // successful replies, each next request 0.75 s after the previous reply.
    if(updateTriesDone < updateTries && allowUpdateLeaderboard && localStatisticValue > 0)
    {
      // Invoke finds the method by its name string, so renaming UpdateLeaderboard breaks this
      // schedule without a compile error.
      if(receivedStatisticValue < localStatisticValue || receivedStatisticValue == 0)
      {
        // if we are not in top 100 but better than local score then at least update once to get up-to-date data
        Invoke("UpdateLeaderboard", updateDelay);
      }
    }
  }

  //------------------------------------------------------------------------------

  void ResetReceivedData()
  {
    // Clears everything received from the server and ends any polling chain; Init,
    // ForceUpdateLeaderboard and SubmitScoreAndUpdateLeaderboard call it before starting fresh.
    receivedPosition = Defs.NO_VALUE;
    receivedStatisticValue = Defs.NO_VALUE;
    receivedPlayerLeaderboardIndex = Defs.NO_VALUE;
    receivedLeaderboard = null;

    allowUpdateLeaderboard = false;
    updateTriesDone = 0;
  }

  //------------------------------------------------------------------------------

  public void StopUpdateLeaderboard()
  {
    allowUpdateLeaderboard = false;
    // CancelInvoke drops every pending Invoke on this component, here the scheduled
    // UpdateLeaderboard; a request already in flight still completes, and a submit reply sets
    // allowUpdateLeaderboard again from its own parameter.
    CancelInvoke();
  }

  //------------------------------------------------------------------------------

  public float GetMinTime()
  {
    // Computed once: each direct child tagged Lane adds 0.65 s and each active grandchild tagged
    // Obstacle adds 0.30 s, whatever its parent's tag. Two lanes with three active obstacles each
    // give 2 × 0.65 + 6 × 0.30 = 3.1 s. Obstacles switched on or off after the first call do not
    // change the cached value.
    if(minTime <= Mathf.Epsilon)
    {
      float pathTime = 0;
      for(int c = 0; c < transform.childCount; ++c)
      {
        Transform lane = transform.GetChild(c);
        if(lane.gameObject.CompareTag("Lane"))
        {
          pathTime += 0.65f;
        }
        for(int i = 0; i < lane.childCount; ++i)
        {
          Transform child = lane.GetChild(i);
          if(child.gameObject.activeSelf)
          {
            if(child.gameObject.CompareTag("Obstacle"))
            {
              pathTime += 0.30f; // 30km/h=8.333m/s
            }
          }
        }
      }

      minTime = pathTime;
    }
    return minTime;
  }

  //------------------------------------------------------------------------------

  public int GetTargetStatisticsValue()
  {
    // Target time is the minimum path time plus a level-dependent margin from GameEngineMath,
    // given levelNr with the ranges 1 to 100 and 6.5 to 1; the result is converted and cached. If
    // the conversion yields zero, it is recomputed on the next call.
    if(targetStatisticsValue == 0)
    {
      float pathTime = GetMinTime();

      float targetTime = pathTime + GameEngineMath.ScaleValueInvertedWithSourceClamped(levelNr, 1f, 100f, 6.5f, 1f);
      targetStatisticsValue = StatisticConverter.GetStatisticValueFromTime(targetTime);
    }
    return targetStatisticsValue;
  }

  public float GetTargetTime()
  {
    // Round-trips through the cached statistic value, so the time returned is what
    // StatisticConverter maps that value back to.
    int targetStatisticsValue = GetTargetStatisticsValue();
    return StatisticConverter.GetTimeFromStatisticValue(targetStatisticsValue);
  }

  //------------------------------------------------------------------------------

  public GameObject GetTopLane()
  {
    // Picks the child tagged Lane with the highest world y; on a tie the earlier child wins
    // because the comparison is strict. At least one Lane child is required, since top stays null
    // otherwise and reading its gameObject throws.
    if(topLane == null)
    {
      Transform top = null;
      for(int i = 0; i < transform.childCount; ++i)
      {
        Transform child = transform.GetChild(i);
        if(child.gameObject.CompareTag("Lane"))
        {
          if(top == null)
          {
            top = child;
          }
          else
          {
            if(child.position.y > top.position.y)
            {
              top = child;
            }
          }
        }
      }
      topLane = top.gameObject;
    }

    return topLane;
  }

  //------------------------------------------------------------------------------

  public GameObject GetBottomLane()
  {
    // Mirror of GetTopLane using the lowest y; LevelManager.StartLevel aligns the goal to this
    // lane.
    if(bottomLane == null)
    {
      Transform bottom = null;
      for(int i = 0; i < transform.childCount; ++i)
      {
        Transform child = transform.GetChild(i);
        if(child.gameObject.CompareTag("Lane"))
        {
          if(bottom == null)
          {
            bottom = child;
          }
          else
          {
            if(child.position.y < bottom.position.y)
            {
              bottom = child;
            }
          }
        }
      }
      bottomLane = bottom.gameObject;
    }

    return bottomLane;
  }

  //------------------------------------------------------------------------------

  public void Reset()
  {
    // GetComponentsInChildren(false) skips inactive objects and the result is cached on first use,
    // so components that were inactive then, or added later, are never reset or started.
    if(blockMovers == null)
    {
      blockMovers = gameObject.GetComponentsInChildren<BlockMover>(false); // works on prefabs, too
    }
    if(blockMovers != null)
    {
      for(int i = 0; i < blockMovers.Length; ++i)
      {
        BlockMover blockMover = blockMovers[i];
        blockMover.Reset();
      }
    }

    if(blockMoverPendulas == null)
    {
      blockMoverPendulas = gameObject.GetComponentsInChildren<BlockMoverPendula>(false); // works on prefabs, too
    }
    if(blockMoverPendulas != null)
    {
      for(int i = 0; i < blockMoverPendulas.Length; ++i)
      {
        BlockMoverPendula blockMover = blockMoverPendulas[i];
        blockMover.Reset();
      }
    }

    if(blockScalers == null)
    {
      blockScalers = gameObject.GetComponentsInChildren<BlockScaler>(false); // works on prefabs, too
    }
    if(blockScalers != null)
    {
      for(int i = 0; i < blockScalers.Length; ++i)
      {
        BlockScaler blockScaler = blockScalers[i];
        blockScaler.Reset();
      }
    }

    // Tutorial state is reset only for levels flagged IsTutorial that also carry a Tutorial
    // component.
    if(IsTutorial)
    {
      Tutorial tutorial = gameObject.GetComponent<Tutorial>();
      if(tutorial != null)
      {
        tutorial.Reset();
      }
    }
  }

  //------------------------------------------------------------------------------

  public bool HasUpToDateLeaderboard()
  {
    // Up to date means a real position and a positive value were received and that value is not
    // below the local best; received 900 against a local 950 returns false.
    if(receivedPosition >= 0 && receivedStatisticValue > 0)
    {
      int localStatisticValue = GetStoredStatisticValue();
      if(receivedStatisticValue >= localStatisticValue)
      {
        return true;
      }
    }
    return false;
  }

  //------------------------------------------------------------------------------

  public void StartMovingBlocks()
  {
    // Uses the same cached arrays as Reset, so whichever runs first decides which components both
    // see.
    if(blockMovers == null)
    {
      blockMovers = gameObject.GetComponentsInChildren<BlockMover>(false); // works on prefabs, too
    }
    if(blockMovers != null)
    {
      for(int i = 0; i < blockMovers.Length; ++i)
      {
        BlockMover blockMover = blockMovers[i];
        blockMover.StartMoving();
      }
    }

    if(blockMoverPendulas == null)
    {
      blockMoverPendulas = gameObject.GetComponentsInChildren<BlockMoverPendula>(false); // works on prefabs, too
    }
    if(blockMoverPendulas != null)
    {
      for(int i = 0; i < blockMoverPendulas.Length; ++i)
      {
        BlockMoverPendula blockMover = blockMoverPendulas[i];
        blockMover.StartMoving();
      }
    }

    if(blockScalers == null)
    {
      blockScalers = gameObject.GetComponentsInChildren<BlockScaler>(false); // works on prefabs, too
    }
    if(blockScalers != null)
    {
      for(int i = 0; i < blockScalers.Length; ++i)
      {
        BlockScaler blockScaler = blockScalers[i];
        blockScaler.StartMoving();
      }
    }
  }

  //------------------------------------------------------------------------------

  public void SetColor(Color color)
  {
    // Only active renderers are found; each keeps its own alpha while taking the new RGB, and
    // since color is a copy, setting its alpha per renderer does not affect the caller.
    SpriteRenderer[] spriteRenderers = transform.GetComponentsInChildren<SpriteRenderer>();
    foreach(SpriteRenderer renderer in spriteRenderers)
    {
      color.a = renderer.color.a;
      renderer.color = color;
    }
  }

  public bool IsBusyWithLeaderboard()
  {
    // True while either cloud script call is in flight.
    return isSubmittingScore || isUpdatingLeaderboard;
  }

  //------------------------------------------------------------------------------

  public void UpdateLeaderboard()
  {
    // Offline, the polling chain is stopped rather than retried.
    if(!PlayFab.PlayFabClientAPI.IsClientLoggedIn())
    {
      allowUpdateLeaderboard = false;
      return;
    }

    // Runs only inside an allowed chain with tries left and no other request in flight; otherwise
    // nothing is sent and nothing is rescheduled.
    if(allowUpdateLeaderboard && updateTriesDone < updateTries && !isUpdatingLeaderboard && !isSubmittingScore)
    {
      isUpdatingLeaderboard = true;

      if(PlayFab.PlayFabClientAPI.IsClientLoggedIn())
      {
        Dictionary<string, object> updateLeaderboardParams = new Dictionary<string, object>();
        string statisticName = GameEngineSingleton<GameProfile>.Instance.GetLevelStatisticName(levelNr);
        updateLeaderboardParams.Add("StatisticName", statisticName);

        // Only the statistic name is sent here; SubmitScoreAndUpdateLeaderboard calls the same
        // cloud script with a value added.
        GameEngineSingleton<PlayerAccount>.Instance.ExecuteCloudScript("UpdateLeaderboard", updateLeaderboardParams,
          (result, resultArguments) =>
          {
            isUpdatingLeaderboard = false;
            // A reply without a Leaderboard entry, or an error, ends the chain: no try is counted
            // and nothing is rescheduled.
            if(resultArguments.ContainsKey("Leaderboard"))
            {
              List<PlayerLeaderboardEntry> leaderboard = PlayFab.Json.JsonWrapper.DeserializeObject<List<PlayerLeaderboardEntry>>(resultArguments["Leaderboard"].ToString());
              receivedLeaderboard = leaderboard;
              updateTriesDone++;
              CheckUpdateLeaderboard();
            }
          },
          (error) =>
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

  //------------------------------------------------------------------------------

  public void SubmitScoreAndUpdateLeaderboard(int statisticValue, bool updateLeaderboardAfterSubmit = true)
  {
    // Values above the level's cap are never sent.
    if(statisticValue > GetMaxStatisticValue())
    {
      return;
    }

    // A submit requested while another is in flight is dropped, not queued.
    if(!isSubmittingScore)
    {
      isSubmittingScore = true;

      // Received data is cleared before the login check, so even an offline call wipes the
      // previous leaderboard copy and stops polling.
      ResetReceivedData();

      if(PlayFab.PlayFabClientAPI.IsClientLoggedIn())
      {
        Dictionary<string, object> record = new Dictionary<string, object>();
        string statisticName = GameEngineSingleton<GameProfile>.Instance.GetLevelStatisticName(levelNr);
        record.Add("StatisticName", statisticName);
        record.Add("StatisticValue", statisticValue);
        // ReferenceValue passes the cap from GetMaxStatisticValue along with the score.
        record.Add("ReferenceValue", GetMaxStatisticValue());

        GameEngineSingleton<PlayerAccount>.Instance.ExecuteCloudScript("UpdateLeaderboard", record,
          (result, resultArguments) =>
          {
            isSubmittingScore = false;
            if(resultArguments.ContainsKey("Leaderboard"))
            {
              List<PlayerLeaderboardEntry> leaderboard = PlayFab.Json.JsonWrapper.DeserializeObject<List<PlayerLeaderboardEntry>>(resultArguments["Leaderboard"].ToString());

              receivedLeaderboard = leaderboard;

              // The parameter decides whether CheckUpdateLeaderboard may start a polling chain
              // after this reply; LevelManager.SubmitRacingScores passes false.
              allowUpdateLeaderboard = updateLeaderboardAfterSubmit;
              CheckUpdateLeaderboard();
            }
          },
          (error) =>
          {
            isSubmittingScore = false;
          }
        );
      }
      else
      {
        isSubmittingScore = false;
      }
    }
  }
}

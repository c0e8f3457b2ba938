/*
 * Drives play over the levels array and the level objects under this transform. Awake numbers
 * every Level by its array index and sets its leaderboard retries. StartLevel activates one child
 * level, records it as active and last played, and places the driver, starter, goal, stats and
 * camera bounds for it. Update watches the driver for a finish or a final crash and then calls
 * ShowResult, which opens a result menu and returns to the title level with the driver in demo
 * mode. Progress is an unlocked level index kept in GameProfile storage, and leaderboard work is
 * forwarded to each Level.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
  public Driver driver;
  public AudioPlayer audioPlayer;
  public Stats stats;
  public CameraTrackBounds cameraTrackBounds;
  public Menu menuSummary;
  public Menu menuResult;
  public Menu menuRacingLeaderboard;
  Level activeLevel_;

  public ParticleEmitter particleEmitter;

  public LevelGenerator levelGenerator;
  /// <summary>
  /// Indexed by level number after Awake; the unlock, completion and leaderboard methods work on
  /// this array, while activation, GetPlayableLevels and GetActiveLevel walk the children of this
  /// transform instead.
  /// </summary>
  public Level[] levels;

  public Starter starter;
  public Goal goal;

  [HideInInspector]
  public Level lastPlayedLevel;

  /// <summary>
  /// Passed to every Level in Awake as its retry count and as the delay between leaderboard polls.
  /// </summary>
  public int updateTries = 50;
  public float updateDelay = 0.75f;

  [HideInInspector]
  public Level activeLevel
  {
    get { return activeLevel_; }
    set
    {
      // Setting null, as ShowTitleLevel does, leaves lastPlayedLevel untouched, so result menus
      // and restarts still know the level just played.
      activeLevel_ = value;
      if(value != null)
      {
        lastPlayedLevel = value;
      }
    }
  }

  //------------------------------------------------------------------------------

  private void Awake()
  {
    for(int i = 0; i < levels.Length; ++i)
    {
      Level level = levels[i];
      level.levelNr = i;
      // Init also clears each level's received leaderboard data to Defs.NO_VALUE before any
      // leaderboard call is made on it.
      level.Init(updateTries, updateDelay);
    }
  }

  //------------------------------------------------------------------------------

  public List<Level> GetPlayableLevels()
  {
    // Every child without a DemoTrack is included, and a child lacking a Level component adds a
    // null entry.
    List<Level> levelList = new List<Level>();
    for(int i = 0; i < transform.childCount; ++i)
    {
      Transform child = transform.GetChild(i);
      DemoTrack demoTrack = child.gameObject.GetComponent<DemoTrack>();
      if(demoTrack != null)
      {
        continue;
      }

      Level level = child.gameObject.GetComponent<Level>();
      levelList.Add(level);
    }
    return levelList;
  }

  //------------------------------------------------------------------------------

  public void SaveAndSubmitLastScore()
  {
    SaveAndSubmitScoreAndUpdateLeaderboard(lastPlayedLevel);
  }

  //------------------------------------------------------------------------------

  public void SubmitRacingScores()
  {
    // Resubmits stored scores only for completed leaderboard levels, passing false so no polling
    // chain follows each reply.
    for(int l = 0; l < levels.Length; ++l)
    {
      Level level = levels[l];
      if(level.HasLeaderboard)
      {
        if(IsLevelCompleted(level.levelNr))
        {
          int statisticValue = level.GetStoredStatisticValue();
          level.SubmitScoreAndUpdateLeaderboard(statisticValue, false);
        }
      }
    }
  }

  //------------------------------------------------------------------------------

  public int GetLastPlayedLevelNr()
  {
    // Returns -1 when the stored lookup falls back to its default.
    return GameEngineSingleton<GameProfile>.Instance.GetDeObfuscatedStorageInt(Defs.kKeyLastPlayedLevelNr, -1);
  }

  //------------------------------------------------------------------------------

  public void SetLastPlayedLevelNr(int levelNr)
  {
    GameEngineSingleton<GameProfile>.Instance.ObfuscateAndSetStorageInt(Defs.kKeyLastPlayedLevelNr, levelNr);
  }

  //------------------------------------------------------------------------------

  public bool ShowsTitleLevel()
  {
    // Only the first child tagged LevelTitle is checked; with none, the answer is false.
    for(int i = 0; i < transform.childCount; ++i)
    {
      Transform child = transform.GetChild(i);
      if(child.gameObject.CompareTag("LevelTitle"))
      {
        return child.gameObject.GetActive();
      }
    }
    return false;
  }

  //------------------------------------------------------------------------------

  public bool UnlockNextLevelAfterLastPlayed()
  {
    // Advances the unlock only when the last played level is at or beyond the current unlocked
    // index, and never past GetMaxLevelNr(). With 10 levels and unlocked index 3, playing level 3
    // stores 4 and returns true, replaying level 2 returns false, and at index 9 the next value 10
    // exceeds the maximum 9 so nothing changes. lastPlayedLevel must be set.
    int unlockedLevel = GetUnlockedLevelIndex();
    if(lastPlayedLevel.levelNr >= unlockedLevel)
    {
      ++unlockedLevel;
      if(unlockedLevel <= GetMaxLevelNr())
      {
        GameEngineSingleton<GameProfile>.Instance.ObfuscateAndSetStorageInt(Defs.kKeyUnlockedLevel, unlockedLevel);
        return true;
      }
    }
    return false;
  }

  //------------------------------------------------------------------------------

  public float GetRequestedTimeForLevel(int levelNr)
  {
    // Out-of-range numbers give 0. Title data wins when it holds a time of at least 1 s; anything
    // smaller falls back to the level's inspector requestedTime.
    if(levelNr < 0 || levelNr >= levels.Length)
    {
      return 0f;
    }

    float requestedLevelTime = GameEngineSingleton<PlayerAccount>.Instance.titleData.GetTargetTimeForLevelNr(levelNr);
    if(requestedLevelTime >= 1)
    {
      return requestedLevelTime;
    }
    else
    {
      Level level = levels[levelNr];
      return level.requestedTime;
    }
  }

  //------------------------------------------------------------------------------

  public void StopAllRacingLeaderboardUpdates()
  {
    for(int l = 0; l < levels.Length; ++l)
    {
      Level level = levels[l];
      if(level.HasLeaderboard)
      {
        level.StopUpdateLeaderboard();
      }
    }
  }

  //------------------------------------------------------------------------------

  public bool IsLastPlayedLevelUnlocked()
  {
    // Checks the level after the last played one, so it reports whether the next level is open.
    return IsLevelUnlocked(lastPlayedLevel.levelNr + 1);
  }

  //------------------------------------------------------------------------------

  public int GetUnlockedLevelIndex(bool returnMinusIfNone = false)
  {
    // With returnMinusIfNone the fallback is -1 instead of 0, which lets callers tell nothing
    // unlocked apart from level 0 unlocked.
    int defaultLevel = returnMinusIfNone ? -1 : 0;
    return GameEngineSingleton<GameProfile>.Instance.GetDeObfuscatedStorageInt(Defs.kKeyUnlockedLevel, defaultLevel, 0);
  }

  //------------------------------------------------------------------------------

  public int GetLevelsCompleted()
  {
    // Starts from the level before the unlocked index and also counts the unlocked level once it
    // has a qualifying stored time; negative results are clamped to 0. Unlocked 4 gives 3, or 4 if
    // level 4 already qualifies; a -1 fallback gives -2, IsLevelCompleted(-1) is false, and the
    // clamp returns 0.
    int lastLevelCompleted = GetUnlockedLevelIndex(true) - 1;
    int nextLevel = lastLevelCompleted + 1;
    if(IsLevelCompleted(nextLevel))
    {
      lastLevelCompleted = nextLevel;
    }
    if(lastLevelCompleted < 0)
    {
      lastLevelCompleted = 0;
    }
    return lastLevelCompleted;
  }

  //------------------------------------------------------------------------------

  public bool IsLevelCompleted(int levelNr)
  {
    if(levelNr < 0)
    {
      return false;
    }

    // Levels below the unlocked index count as completed outright; the unlocked level itself
    // counts only with a stored time above zero and within its inspector requestedTime, not the
    // title-data time, for example 24.1 s against 25 s. Levels beyond it are never completed.
    int unlocked = GetUnlockedLevelIndex(true);
    bool completed = levelNr < unlocked;
    if(!completed && levelNr == unlocked)
    {
      Level level = GetLevelWithNr(levelNr);
      if(level != null)
      {
        float storedLevelTime = level.GetStoredTime();
        if(storedLevelTime > 0 && storedLevelTime <= level.requestedTime)
        {
          completed = true;
        }
      }
    }
    return completed;
  }

  //------------------------------------------------------------------------------

  public Level GetLevelWithNr(int levelNr)
  {
    // Only the upper bound is checked, so callers must pass a non-negative number.
    if(levelNr < levels.Length)
    {
      return levels[levelNr];
    }
    return null;
  }

  //------------------------------------------------------------------------------

  public bool IsLevelUnlocked(int levelNr)
  {
    // Uses the -1 fallback, so if nothing is unlocked even level 0 reports false.
    int unlocked = GetUnlockedLevelIndex(true);
    return levelNr <= unlocked;
  }

  //------------------------------------------------------------------------------

  public int GetMaxLevelNr(bool includeTutorial = false)
  {
    // By default this is the last valid index, Length - 1; with includeTutorial it is Length, so 9
    // or 10 for ten levels.
    int max = levels.Length;
    if(!includeTutorial)
    {
      --max;
    }
    return max;
  }

  //------------------------------------------------------------------------------

  public Level ShowTitleLevel()
  {
    // Reset before clearing so the previous level's blocks return to their start state; clearing
    // activeLevel keeps lastPlayedLevel.
    if(activeLevel != null)
    {
      activeLevel.Reset();
      activeLevel = null;
    }

    Level titleLevel = null;
    // Hides every child tagged Level and shows the one tagged LevelTitle; that child must carry
    // Level and DemoTrack components, since both are used below without null checks.
    for(int i = 0; i < transform.childCount; ++i)
    {
      Transform child = transform.GetChild(i);
      if(child.gameObject.CompareTag("Level"))
      {
        child.gameObject.SetActive(false);
      }
      else if(child.gameObject.CompareTag("LevelTitle"))
      {
        child.gameObject.SetActive(true);
        titleLevel = child.gameObject.GetComponent<Level>();
      }
    }

    Vector3 pos = titleLevel.transform.position;
    pos.y = Camera.main.orthographicSize * 0.3925f; // this used to be 0.38 but it needs to be below HUD...
    titleLevel.transform.position = pos;

    // The stats display is hidden for the title demo and shown again by StartLevel.
    stats.gameObject.SetActive(false);
    cameraTrackBounds.Reset();

    DemoTrack demoTrack = titleLevel.gameObject.GetComponent<DemoTrack>();
    demoTrack.Reset();

    DemoBikeOnTopLane(titleLevel, Defs.kDriverTitlePosX);

    starter.gameObject.SetActive(false);

    return titleLevel;
  }

  //------------------------------------------------------------------------------

  public void DemoBikeOnTopLane(Level level, float posX)
  {
    // Places the driver on the level's highest lane at posX and lets it accelerate by itself in
    // demo mode; StartLevel uses the same lane with the race start position.
    GameObject topLane = level.GetTopLane();
    driver.SetPositionToLane(topLane, posX);

    driver.DemoMode = true;
    driver.DemoAccelerate = true;
  }

  //------------------------------------------------------------------------------

  public void RestartLastPlayedLevel()
  {
    // Does nothing until a level has been started once.
    if(lastPlayedLevel != null)
    {
      StartLevel(lastPlayedLevel);
    }
  }

  //------------------------------------------------------------------------------

  public bool StartLevel(int index)
  {
    // index must be non-negative; only the upper bound is checked before indexing.
    if(index < levels.Length)
    {
      Level level = levels[index];
      StartLevel(level);
      return true;
    }
    return false;
  }

  //------------------------------------------------------------------------------

  public bool IsLastLevel(int levelNr)
  {
    return levelNr == levels.Length - 1;
  }

  //------------------------------------------------------------------------------

  public void StartLevel(Level level)
  {
    GameEngineSingleton<GameEngineAudio>.Instance.StopBackgroundMusic();

    particleEmitter.Reset();

    // Cancels scheduled leaderboard polls on every level before the run starts.
    StopUpdateLeaderboards();

    // Activates only the chosen level among this transform's children, which also hides the title
    // level and every other level.
    for(int i = 0; i < transform.childCount; ++i)
    {
      Transform child = transform.GetChild(i);
      if(child.gameObject == level.gameObject)
      {
        child.gameObject.SetActive(true);
      }
      else
      {
        child.gameObject.SetActive(false);
      }
    }

    // Through the property this also records the level as lastPlayedLevel.
    activeLevel = level;

    GameObject topLane = level.GetTopLane();
    driver.SetPositionToLane(topLane, Defs.kDriverStartPosX);

    driver.StartGameMode();

    cameraTrackBounds.Reset();
    stats.gameObject.SetActive(true);
    stats.Reset(starter);

    starter.gameObject.SetActive(true);
    starter.Reset();
    starter.Activate();

    GameObject bottomLane = level.GetBottomLane();
    // The goal keeps its x and z and moves to the height of the lowest lane.
    Vector3 pos = goal.transform.position;
    pos.y = bottomLane.transform.position.y;
    goal.transform.position = pos;

    // Runs after the level was activated, so the first call's GetComponentsInChildren(false) can
    // find the level's movers and scalers.
    level.Reset();

    // Tutorial
    if(level.IsTutorial)
    {
      // Hands the tutorial this manager and the driver.
      Tutorial tutorial = activeLevel.GetComponent<Tutorial>();
      if(tutorial != null)
      {
        tutorial.levelManager = this;
        tutorial.driver = driver;
      }
    }
  }

  //------------------------------------------------------------------------------

  public void ResetActiveLevel()
  {
    if(activeLevel != null)
    {
      activeLevel.Reset();
    }
  }

  public void StartActiveMovingBlocks()
  {
    // Requires an active level; activeLevel is null after ShowTitleLevel.
    activeLevel.StartMovingBlocks();
  }

  //------------------------------------------------------------------------------

  void Update()
  {
    // Per-frame check, skipped in demo mode; because ShowResult switches the driver into demo
    // mode, each result is shown only once.
    if(!driver.DemoMode)
    {
      if(driver.HasFinished)
      {
        // A finished run ends on a click, except in the tutorial, or after
        // Defs.kTimeBeforeSummaryFinished seconds.
        if( (Input.GetMouseButtonDown(0) && !lastPlayedLevel.IsTutorial) ||
          driver.timeSinceFinished > Defs.kTimeBeforeSummaryFinished)
        {
          ShowResult();
        }
      }
      else if(driver.isExploded && !driver.CanRespawn)
      {
        // After a crash with no respawn left, a click is accepted only after 0.5 s; otherwise the
        // result appears after Defs.kTimeBeforeSummaryNotFinished seconds.
        if( (Input.GetMouseButtonDown(0) && driver.timeSinceExploded > 0.5f) ||
          driver.timeSinceExploded > Defs.kTimeBeforeSummaryNotFinished)
        {
          ShowResult();
        }
      }
    }
  }

  //------------------------------------------------------------------------------

  public Level GetActiveLevel()
  {
    // Reads active state from the hierarchy rather than the activeLevel field, so it can also
    // return the title level.
    for(int i = 0; i < transform.childCount; ++i)
    {
      Transform child = transform.GetChild(i);
      if(child.gameObject.GetActive())
      {
        Level level = child.gameObject.GetComponent<Level>();
        if(level != null)
        {
          return level;
        }
      }
    }
    return null;
  }

  //------------------------------------------------------------------------------

  void ShowLeaderboard()
  {
    // Opens the summary menu and returns to the title track with the driver in demo mode; needs an
    // object named MenuManager in the scene.
    driver.Reset();

    MenuManager menuManager = GameObject.Find("MenuManager").GetComponent<MenuManager>();
    menuManager.ShowMenu(menuSummary, null, null, null);

    stats.gameObject.SetActive(false);

    ShowTitleLevel();

    driver.StartDemoMode();
  }

  //------------------------------------------------------------------------------

  void ShowResult()
  {
    MenuManager menuManager = GameObject.Find("MenuManager").GetComponent<MenuManager>();
    // The racing leaderboard menu appears only for a finished run on a level with a leaderboard;
    // crashes and other levels get the plain result menu.
    if(lastPlayedLevel.HasLeaderboard && driver.HasFinished)
    {
      menuManager.ShowMenu(menuRacingLeaderboard, null, null, null);
    }
    else
    {
      menuManager.ShowMenu(menuResult, null, null, null);
    }

    stats.gameObject.SetActive(false);

    ShowTitleLevel();

    driver.Reset();
    driver.StartDemoMode();
  }

  //------------------------------------------------------------------------------

  public void SetColor(Color color)
  {
    // Applies the colour to every child that has a Level component.
    for(int i = 0; i < transform.childCount; ++i)
    {
      Transform child = transform.GetChild(i);
      Level level = child.gameObject.GetComponent<Level>();
      if(level != null)
      {
        level.SetColor(color);
      }
    }
  }

  //------------------------------------------------------------------------------

  public void DestroyGeneratedLevels()
  {
    // Object.Destroy takes effect at the end of the frame, so children stay in place while the
    // loop runs and the index walk skips none.
    for(int i=0; i<transform.childCount; ++i)
    {
      var child = transform.GetChild(i);
      var level = child.gameObject.GetComponent<Level>();
      if(level != null && level.IsGenerated)
      {
        Object.Destroy(level.gameObject);
      }
    }
  }

  //------------------------------------------------------------------------------

  public Level GenerateLevel(int levelNr, bool destroyOthers = true)
  {
    // By default earlier generated levels are destroyed first; pass false to keep them.
    if(destroyOthers)
    {
      DestroyGeneratedLevels();
    }
    return levelGenerator.GenerateLevel(levelNr);
  }

  //------------------------------------------------------------------------------

  public void SaveAndSubmitScoreAndUpdateLeaderboard(Level level)
  {
    string statisticName = GameEngineSingleton<GameProfile>.Instance.GetLevelStatisticName(level.levelNr);
    // Uses the result value held by stats for the finished run.
    level.SaveAndSubmitScoreAndUpdateLeaderboard(stats.resultStatisticValue);
  }

  //------------------------------------------------------------------------------

  public void StopUpdateLeaderboards()
  {
    // Stops polling on every level; StopAllRacingLeaderboardUpdates does the same only for levels
    // with a leaderboard.
    foreach(Level level in levels)
    {
      level.StopUpdateLeaderboard();
    }
  }

  //------------------------------------------------------------------------------

  public void UpdateExpiredLeaderBoards()
  {
    // Each level decides by itself whether its copy is stale and skips itself while busy.
    foreach(Level level in levels)
    {
      level.UpdateExpiredLeaderboard();
    }
  }

  //------------------------------------------------------------------------------

  public void SubmitSavedScoresAndUpdateLeaderboards()
  {
    // Submits the stored value of every level, whether or not it has a leaderboard, and lets each
    // reply start a polling chain; a level already submitting drops its call.
    foreach(Level level in levels)
    {
      int localStatisticValue = level.GetStoredStatisticValue();
      level.SubmitScoreAndUpdateLeaderboard(localStatisticValue);
    }
  }

  //------------------------------------------------------------------------------

  public int GetReceivedPositionForLevel(Level level)
  {
    return level.receivedPosition;
  }

  public int GetReceivedStatisticValueForLevel(Level level)
  {
    return level.receivedStatisticValue;
  }

  //------------------------------------------------------------------------------

  public int GetLastLevelStoredStatisticValue()
  {
    // 0 when no level has been played yet.
    if(lastPlayedLevel != null)
    {
      string statisticName = GameEngineSingleton<GameProfile>.Instance.GetLevelStatisticName(lastPlayedLevel.levelNr);
      return lastPlayedLevel.GetStoredStatisticValue();
    }
    return 0;
  }

  //------------------------------------------------------------------------------

  public float GetLastLevelStoredTime()
  {
    if(lastPlayedLevel != null)
    {
      return lastPlayedLevel.GetStoredTime();
    }
    return 0;
  }

  //------------------------------------------------------------------------------

  public void CheckHaltBikeOnStart() // Tutorial
  {
    // Halts the driver at the start only if the tutorial reports that start triggers were
    // activated; activeLevel must be set.
    if(activeLevel.IsTutorial)
    {
      Tutorial tutorial = activeLevel.GetComponent<Tutorial>();
      if(tutorial != null && tutorial.ActivateStartTriggers())
      {
        driver.IsHalted = true;
      }
    }
  }

  //------------------------------------------------------------------------------

  public void DeactivateTrigger(TutorialTrigger trigger) // Tutorial
  {
    // Releases the halt set by CheckHaltBikeOnStart and hides the tutorial text.
    driver.IsHalted = false;
    stats.HideTutorialText();
  }

  //------------------------------------------------------------------------------
}

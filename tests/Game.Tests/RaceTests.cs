/*
 * Plays level 1 through GameRun commands (click, swipe, tap, press, release, wait) and checks the
 * result screen, coins, unlock progress, the crash insurance offer and stored best times.
 * StartLevelOne sets the unlocked level, selects level 1 and starts it, WaitForGreen waits until
 * the driver may go, and RideFlatToResult waits the given reaction time, taps, rides for 7 s and
 * taps past the result wait. A restart on the same dataDir checks that coins, unlocks and times
 * persist.
 */
using Xunit;

public class RaceTests
{
	// A player who has finished the tutorial (and levels up to unlocked - 1), on the start of level 1.
	static GameRun StartLevelOne(int unlocked = 1)
	{
		GameRun run = new GameRun();
		// With 1 only level 1 is open, so finishing it unlocks level 2; with 2, level 1 is a
		// replay.
		GameProfile.Instance.ObfuscateAndSetStorageInt(Defs.kKeyUnlockedLevel, unlocked);
		run.Do("click MenuMain.OnPlayClicked", "wait 1", "swipe left", "wait 0.5", "click MenuTrackSelect.OnPlayClicked");
		WaitForGreen(run);
		return run;
	}

	static void WaitForGreen(GameRun run)
	{
		// Polls for at most 100 * 0.05 s = 5 s before the final assertion fails.
		for (int i = 0; i < 100 && !Scene.Driver.AllowDrive; ++i)
		{
			run.Do("wait 0.05");
		}
		Assert.True(Scene.Driver.AllowDrive);
	}

	// Level 1 is made in time on a flat bike: one tap starts it, the goal ends it, a tap skips the wait.
	static string RideFlatToResult(GameRun run, float reaction = 0.2f)
	{
		// The invariant culture keeps the decimal point, so "0.2" never turns into "0,2" under
		// another locale.
		run.Do("wait " + reaction.ToString(System.Globalization.CultureInfo.InvariantCulture), "tap", "wait 7");
		Assert.True(Scene.Driver.HasFinished);
		run.Do("tap", "wait 0.5");
		return run.Screen();
	}

	[Fact]
	public void FinishingALevelInTimeUnlocksTheNextPaysItsCoinsAndIsKeptAfterARestart()
	{
		GameRun run = StartLevelOne();
		int coins = GameProfile.Instance.GetCoins();
		string screen = RideFlatToResult(run);
		Assert.Contains("menu: MenuResult", screen);
		Assert.Contains("labelUnlockMessage: Level 1 completed!", screen);
		Assert.Contains("labelUnlockVal: +10", screen);
		// The time is 5.xx, followed after five spaces by its negative difference to the requested
		// time.
		Assert.Matches(@"labelTextYourTime: 5\.\d\d     \[-1\.\d\d\]", screen);
		Assert.Contains("labelReactionTime: 0.2", screen);
		Assert.Contains("MenuResult.OnPlayClicked/label: Play", screen);
		// Only the first completion pays: 10 coins, shown again as the running total one second
		// later.
		Assert.Equal(coins + 10, GameProfile.Instance.GetCoins());
		Assert.Equal(2, Scene.LevelManager.GetUnlockedLevelIndex());
		run.Do("wait 1");
		Assert.Contains("labelCoinsVal: " + (coins + 10), run.Screen());

		run.Do("click MenuResult.OnPlayClicked", "wait 1");
		Assert.Contains("selected: Level 2", run.Screen());

		// The stored time for level 2 is formatted with two decimals so it can be found on the
		// track select after the restart.
		string time = Scene.LevelManager.levels[1].GetStoredTime().ToString("F");
		Assert.DoesNotContain("[exception]", run.output.ToString());
		// The exception check comes before the restart because it reads this run's output.
		GameRun restarted = new GameRun(run.dataDir);
		Assert.Equal(2, Scene.LevelManager.GetUnlockedLevelIndex());
		Assert.Equal(coins + 10, GameProfile.Instance.GetCoins());
		Assert.Contains("labelTime: " + time, restarted.Do("click MenuMain.OnPlayClicked", "wait 1", "screen"));
	}

	[Fact]
	public void ReplayingACompletedLevelInTimeEarnsNoCoinsAndUnlocksNothing()
	{
		GameRun run = StartLevelOne(2);
		int coins = GameProfile.Instance.GetCoins();
		string screen = RideFlatToResult(run);
		Assert.Contains("labelUnlockMessage: Level 1 completed!", screen);
		Assert.DoesNotContain("labelUnlockVal", screen);
		Assert.Equal(coins, GameProfile.Instance.GetCoins());
		Assert.Equal(2, Scene.LevelManager.GetUnlockedLevelIndex());

		// Played while the list still slides back to it; too slow now, it was completed before.
		run.Do("click MenuResult.OnPlayClicked", "wait 1", "swipe right", "wait 1", "swipe left", "click MenuTrackSelect.OnPlayClicked");
		WaitForGreen(run);
		Assert.Equal(1, Scene.LevelManager.lastPlayedLevel.levelNr);
		// A 1.6 s reaction misses the time, but the level was completed before, so it still reads
		// "completed" and the button offers Replay.
		screen = RideFlatToResult(run, 1.6f);
		Assert.Contains("labelUnlockMessage: Level 1 completed!", screen);
		Assert.Contains("MenuResult.OnPlayClicked/label: Replay", screen);
	}

	[Fact]
	public void ACrashAndATooSlowFinishAskForAReplayWithoutCoins()
	{
		GameRun run = StartLevelOne();
		int coins = GameProfile.Instance.GetCoins();
		// A wheelie into the first block.
		run.Do("press", "wait 2", "release");
		Assert.True(Scene.Driver.isExploded);
		run.Do("wait 2.5");
		string screen = run.Screen();
		Assert.Contains("labelUnlockMessage: You crashed!", screen);
		Assert.Contains("MenuResult.OnPlayClicked/label: Replay", screen);

		run.Do("click MenuResult.OnPlayClicked");
		WaitForGreen(run);
		screen = RideFlatToResult(run, 1.6f);
		Assert.Contains("labelUnlockMessage: Too slow!", screen);
		// The slow finish is 7.xx, a positive difference above the requested time.
		Assert.Matches(@"labelTextYourTime: 7\.\d\d     \[\+0\.\d\d\]", screen);
		Assert.Contains("MenuResult.OnPlayClicked/label: Replay", screen);
		Assert.DoesNotContain("labelUnlockVal", screen);
		Assert.Equal(coins, GameProfile.Instance.GetCoins());
		Assert.Equal(1, Scene.LevelManager.GetUnlockedLevelIndex());

		run.Do("click MenuResult.OnPlayClicked", "wait 0.1");
		// Replay restarts the race directly, so no menu is open.
		Assert.Contains("menu: none", run.Screen());
	}

	[Fact]
	public void ThreeCrashesInARowOfferAnInsuranceThatTakesTheNextHit()
	{
		GameRun run = StartLevelOne();
		// The insurance button is absent before every crash and only offered after the
		// kCrashesBeforeShowInsurance-th one.
		for (int crash = 1; crash <= Defs.kCrashesBeforeShowInsurance; ++crash)
		{
			Assert.DoesNotContain("MenuResult.OnInsuranceClicked", run.Screen());
			if (crash > 1)
			{
				run.Do("click MenuResult.OnPlayClicked");
				WaitForGreen(run);
			}
			run.Do("press", "wait 2", "release", "wait 2.5");
		}
		// The first click offers the insurance and the second accepts it.
		run.Do("click MenuResult.OnInsuranceClicked");
		Assert.Contains("labelUnlockMessage: Tap for a free crash", run.Screen());
		run.Do("click MenuResult.OnInsuranceClicked", "wait 0.1");
		Assert.Contains("labelUnlockMessage: Insured!", run.Screen());

		run.Do("click MenuResult.OnPlayClicked");
		WaitForGreen(run);
		run.Do("press", "wait 2");
		Assert.False(Scene.Driver.isExploded);
		// The insured hit makes the driver invulnerable instead of exploding.
		Assert.True(Scene.Driver.didGetInvulnerable);
		// Used up: a fresh wheelie into the next block explodes.
		run.Do("release", "press", "wait 2");
		Assert.True(Scene.Driver.isExploded);
	}

	[Fact]
	public void ALevelKeepsOnlyABetterTimeAndNoneBelowHalfTheRequestedTime()
	{
		// 12.345 s is truncated to 1234 hundredths and subtracted from kStatisticConverter, so
		// faster times give larger values; the way back gives 12.34.
		Assert.Equal(Defs.kStatisticConverter - 1234, StatisticConverter.GetStatisticValueFromTime(12.345f));
		Assert.Equal(12.34f, StatisticConverter.GetTimeFromStatisticValue(Defs.kStatisticConverter - 1234));

		new GameRun();
		Level level = Scene.LevelManager.levels[1];
		// A time below half the requested time is not stored (value 0); after that only a faster
		// time replaces the stored one: 5.5 stays against 6.0, and 5.0 replaces it.
		level.StoreTime(level.requestedTime * 0.5f - 0.1f);
		Assert.Equal(0, level.GetStoredStatisticValue());
		level.StoreTime(5.5f);
		Assert.Equal(5.5f, level.GetStoredTime());
		level.StoreTime(6.0f);
		Assert.Equal(5.5f, level.GetStoredTime());
		level.StoreTime(5.0f);
		Assert.Equal(5.0f, level.GetStoredTime());
	}
}

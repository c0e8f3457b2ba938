/*
 * Checks the levels leaderboard and the racing leaderboard of level 3, with two players on
 * separate device ids sharing one data directory, and reads the server side through TitleBackend.
 * Progress writes the unlocked level in one run, and Player starts a second run on the same data
 * that loads it with the player logged in. RaceLevel3 drives a whole race up to the racing
 * leaderboard, and Line and Row read single entries from the screen text and from the menu.
 * Offline runs, local results that the server lacks, capped times and insured runs are checked
 * against what is stored locally and on the server.
 */
using System;
using System.IO;
using PlayFab.Internal;
using UnityEngine;
using Xunit;

public class LeaderboardTests
{
	/// <summary>
	/// xUnit creates a new instance for each test, so every test gets its own new data directory.
	/// </summary>
	readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	// Saved progress with the levels before unlockedLevel completed.
	void Progress(string deviceId, int unlockedLevel)
	{
		// This run only writes the value; Player loads it in a new run.
		new GameRun(dataDir, deviceId);
		Scene.GameProfile.ObfuscateAndSetStorageInt(Defs.kKeyUnlockedLevel, unlockedLevel);
	}

	// A player with that progress, logged in.
	GameRun Player(string deviceId, int unlockedLevel)
	{
		Progress(deviceId, unlockedLevel);
		GameRun run = new GameRun(dataDir, deviceId);
		run.Do("wait 1");
		return run;
	}

	static int? ServerLevel3(string deviceId)
	{
		return TitleBackend.Read(state =>
		{
			// The player is found by the device id among its custom ids; a missing Level3
			// statistic gives null.
			PlayerRecord player = TitleBackend.FindPlayer(state, p => p.CustomIds.Contains(deviceId));
			StatisticRecord record;
			return player.Statistics.TryGetValue("Level3", out record) ? record.Value : (int?)null;
		});
	}

	static string OwnName()
	{
		return Scene.GameProfile.GetDisplayName(GameEngineSingleton<PlayerAccount>.Instance.userProfile.userDisplayName);
	}

	// Level 3 is the leaderboard race; a bike that never lifts crosses its five lanes in about 10.4 s.
	static void RaceLevel3(GameRun run, params string[] ride)
	{
		// The 11.5 s wait that follows the ride steps is longer than the crossing time above, so
		// the race is over before the closing tap.
		run.Do("click MenuMain.OnPlayClicked", "wait 1", "click MenuTrackSelect.OnPlayClicked", "wait 4.6");
		run.Do(ride);
		run.Do("wait 11.5", "tap", "wait 0.5");
	}

	static string Line(string screen, string start)
	{
		int at = screen.IndexOf(start);
		// Returns the text after start up to the next line break, such as 9.00 from
		// "Row1/labelTime: 9.00"; start must occur and be followed by a line break, otherwise
		// IndexOf or Substring throws.
		return screen.Substring(at + start.Length, screen.IndexOf('\n', at) - at - start.Length);
	}

	static TimePanel Row(Menu menu, int row)
	{
		return menu.transform.Find("TimesPanel/Row" + row).GetComponent<TimePanel>();
	}

	// The theme paints the title and the buttons alike (white); a red Back button tells them apart.
	// Rows are white on red, the player's own row red on white.
	static void AssertOwnRow(TimePanel own, TimePanel other)
	{
		Assert.Equal(Color.red, own.labelName.color);
		Assert.Equal(Color.white, own.imageBackground.color);
		Assert.Equal(Color.white, other.labelName.color);
		Assert.Equal(Color.red, other.imageBackground.color);
	}

	[Fact]
	public void LevelsLeaderboardListsPlayersByCompletedLevels()
	{
		// Three unlocked means two levels completed for device-2 and one for device-1, hence the 2
		// and 1 in the time column and the order of the rows.
		Player("device-2", 3);
		// Read right after device-2's run has started, so it gives that player's name.
		string otherName = OwnName();
		GameRun run = Player("device-1", 2);
		MenuLeaderboard menu = Scene.MenuManager.menuLeaderboard;
		menu.buttonBackImage.color = Color.red;
		run.Do("click MenuMain.OnLeaderboardClicked", "wait 0.5");

		string screen = run.Screen();
		Assert.Contains("menu: MenuLeaderboard", screen);
		Assert.Contains("Row2/labelPosition: 2", screen);
		Assert.Contains("Row1/labelName: " + otherName, screen);
		Assert.Contains("Row1/labelTime: 2", screen);
		Assert.Contains("Row2/labelName: " + OwnName(), screen);
		Assert.Contains("Row2/labelTime: 1", screen);
		AssertOwnRow(Row(menu, 2), Row(menu, 1));
	}

	[Fact]
	public void RacingLeaderboardFollowsALeaderboardLevel()
	{
		GameRun other = Player("device-2", 3);
		string otherName = OwnName();
		RaceLevel3(other, "tap");
		// Taken while device-2 is alone on the board, so its time is in row 1.
		string otherTime = Line(other.Screen(), "Row1/labelTime: ");
		GameRun run = Player("device-1", 3);
		MenuRacingLeaderboard menu = (MenuRacingLeaderboard)Scene.LevelManager.menuRacingLeaderboard;
		menu.buttonBackImage.color = Color.red;
		// The short hold beats device-2's plain ride, so device-1 ends up first.
		RaceLevel3(run, "hold 0.15");

		string screen = run.Screen();
		Assert.Contains("menu: MenuRacingLeaderboard", screen);
		Assert.Contains("Row1/labelName: " + OwnName(), screen);
		Assert.Contains("Row2/labelName: " + otherName, screen);
		Assert.Contains("Row2/labelTime: " + otherTime, screen);
		AssertOwnRow(Row(menu, 1), Row(menu, 2));

		run.Do("click MenuRacingLeaderboard.OnBackClicked", "wait 1");
		// Back from the racing board selects the next level, 4.
		Assert.Contains("selected: Level 4", run.Screen());
	}

	[Fact]
	public void OfflineTheLeaderboardsAskToGoOnlineAndTheTimeIsSubmittedAtTheNextLogin()
	{
		Progress("device-1", 3);
		// The third argument starts this run offline.
		GameRun run = new GameRun(dataDir, "device-1", true);
		run.Do("wait 1", "click MenuMain.OnLeaderboardClicked", "wait 0.5");
		Assert.Contains("Row3/labelName: Go online for leaderboards", run.Screen());

		run.Do("click MenuLeaderboard.OnBackClicked", "wait 0.5");
		RaceLevel3(run, "tap");
		string screen = run.Screen();
		Assert.Contains("menu: MenuRacingLeaderboard", screen);
		Assert.Contains("Row3/labelName: Go online for leaderboards", screen);
		// The race result is kept locally while offline.
		int stored = Scene.LevelManager.levels[3].GetStoredStatisticValue();
		Assert.True(stored > 0);

		// The next online run submits the stored value, and the server then holds it.
		new GameRun(dataDir, "device-1").Do("wait 1");
		Assert.Equal(stored, ServerLevel3("device-1"));
	}

	[Fact]
	public void AServerRowBehindTheLocalResultIsKeptOutWhileItIsPolledAgain()
	{
		GameRun run = Player("device-1", 3);
		// 9 s is better than a plain ride of about 10.4 s, so the race cannot improve the stored
		// local best.
		int best = StatisticConverter.GetStatisticValueFromTime(9f);
		Scene.LevelManager.levels[3].StoreStatisticValue(best);
		RaceLevel3(run, "tap");
		// Longer than fifteen polls a second apart: the level polls as the LevelManager sets.
		run.Do("wait 16");
		string screen = run.Screen();
		// The server has no row matching the better local result, so only the waiting text shows
		// and no row is listed.
		Assert.Contains("Row3/labelName:    Getting leaderboard...", screen);
		Assert.DoesNotContain("Row1/labelName", screen);

		// The best time reaches the server: a poll still due picks it up.
		TitleBackend.Change(state => { TitleBackend.SetStatistic(state, TitleBackend.FindPlayer(state, p => p.CustomIds.Contains("device-1")), "Level3", best); return 0; });
		// Once the best is written on the server, the next poll shows 9.00 in row 1.
		run.Do("wait 1");
		Assert.Contains("Row1/labelTime: 9.00", run.Screen());

		// The raced level is completed here only, the server still counts two levels.
		run.Do("click MenuRacingLeaderboard.OnBackClicked", "wait 0.5", "click MenuTrackSelect.OnBackClicked", "wait 0.5", "click MenuMain.OnLeaderboardClicked", "wait 1");
		screen = run.Screen();
		Assert.Contains("Row3/labelName:    Getting leaderboard...", screen);
		Assert.DoesNotContain("Row1/labelName", screen);
	}

	[Fact]
	public void TimesBeyondTheCapAndInsuredRunsStayOffTheLeaderboard()
	{
		GameRun run = Player("device-1", 3);
		Level level = Scene.LevelManager.levels[3];
		int cap = level.GetMaxStatisticValue();
		// A value one above the cap is neither stored nor sent.
		level.SaveAndSubmitScoreAndUpdateLeaderboard(cap + 1);
		run.Do("wait 0.5");
		Assert.Equal(0, level.GetStoredStatisticValue());
		Assert.Null(ServerLevel3("device-1"));

		// Insured, the bike rides on through the block it hits in a wheelie.
		run.Do("click MenuMain.OnPlayClicked", "wait 1");
		// Insurance is bought before the ride; the wheelie ride still reaches the board, but its
		// time is neither stored nor sent.
		Scene.GameProfile.ActivateInsurance();
		run.Do("click MenuTrackSelect.OnPlayClicked", "wait 4.6", "hold 1", "wait 11.5", "tap", "wait 0.5");
		Assert.Contains("menu: MenuRacingLeaderboard", run.Screen());
		Assert.Equal(0, level.GetStoredStatisticValue());
		Assert.Null(ServerLevel3("device-1"));

		// A value just under the cap is accepted and reaches the server.
		level.SaveAndSubmitScoreAndUpdateLeaderboard(cap - 1);
		run.Do("wait 0.5");
		Assert.Equal(cap - 1, ServerLevel3("device-1"));
	}
}

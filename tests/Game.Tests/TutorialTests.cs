using Xunit;

public class TutorialTests
{
	static GameRun StartTutorial(string beforeGreen)
	{
		GameRun run = new GameRun();
		run.Do("wait 3", "click MenuMain.OnPlayClicked", "wait 1", "click MenuTrackSelect.OnPlayClicked", beforeGreen, "wait 5");
		return run;
	}

	[Fact]
	public void FinishingTheTutorialCompletesItOnceAndUnlocksLevelOne()
	{
		GameRun run = StartTutorial("wait 0");
		string screen = run.Screen();
		Assert.Contains("Stats/labelTutorial: Tap to start!", screen);
		Assert.Contains("state=halted", screen);
		Assert.DoesNotContain("Stats/labelTime", screen);

		run.Do("tap", "wait 4");
		screen = run.Screen();
		Assert.Contains("Stats/labelTutorial: Tap, then hold again", screen);
		Assert.Contains("state=halted", screen);

		// A hint that does not halt shows while the bike rides on.
		run.Do("tap", "wait 0.5");
		screen = run.Screen();
		Assert.Contains("Stats/labelTutorial: Let go before the block!", screen);
		Assert.Contains("state=riding", screen);

		// Finished, a tap does not skip the wait for the results.
		run.Do("wait 3.5", "tap");
		screen = run.Screen();
		Assert.Contains("state=finished", screen);
		Assert.Contains("menu: none", screen);

		run.Do("wait 3");
		screen = run.Screen();
		Assert.Contains("menu: MenuResult", screen);
		Assert.Contains("labelUnlockMessage: Tutorial completed!", screen);
		Assert.Contains("labelUnlockVal: +" + Defs.kCoinsForTutorial, screen);
		Assert.DoesNotContain("panelStats", screen);
		Assert.Equal(Defs.kCoinsForTutorial, GameProfile.Instance.GetCoins());
		Assert.True(Scene.LevelManager.IsLevelUnlocked(1));

		// Finished again, it pays nothing more.
		run.Do("click MenuResult.OnPlayClicked", "wait 1", "swipe right", "wait 1", "click MenuTrackSelect.OnPlayClicked",
			"wait 5", "tap", "wait 4", "tap", "wait 8");
		screen = run.Screen();
		Assert.Contains("labelUnlockMessage: Tutorial completed!", screen);
		Assert.DoesNotContain("labelUnlockVal", screen);
		Assert.Equal(Defs.kCoinsForTutorial, GameProfile.Instance.GetCoins());
		Assert.DoesNotContain("[exception]", run.output.ToString());
	}

	[Fact]
	public void TriggersHoldTheBikeUntilThePlayersActionAndFireAgainOnRestart()
	{
		// A press held from before the green light does not dismiss the start hint, nor does letting go.
		GameRun run = StartTutorial("press");
		Assert.Contains("state=halted", run.Screen());
		run.Do("release", "wait 0.5");
		string screen = run.Screen();
		Assert.Contains("Stats/labelTutorial: Tap to start!", screen);
		Assert.Contains("state=halted", screen);

		// A new press rides; the next hint holds the bike while the button is held, letting go frees it.
		run.Do("press", "wait 3");
		screen = run.Screen();
		Assert.Contains("Stats/labelTutorial: Let go before a block", screen);
		Assert.Contains("state=halted", screen);
		run.Do("release", "wait 0.2");
		screen = run.Screen();
		Assert.DoesNotContain("labelTutorial", screen);
		Assert.Contains("state=riding", screen);

		// A wheelie into the block crashes; the replay halts at the start and at that hint again.
		run.Do("hold 1.5", "wait 3");
		Assert.Contains("labelUnlockMessage: You crashed!", run.Screen());
		run.Do("click MenuResult.OnPlayClicked", "wait 5");
		Assert.Contains("Stats/labelTutorial: Tap to start!", run.Screen());
		run.Do("tap", "wait 1.5");
		screen = run.Screen();
		Assert.Contains("Stats/labelTutorial: Let go before a block", screen);
		Assert.Contains("state=halted", screen);
	}
}

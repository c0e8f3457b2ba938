/*
 * Checks that start-up reaches the main menu within 3 s, that Play opens the track selection on
 * Level 1, and that no exception was logged.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void TheStartOpensTheMainMenuAndPlayLeadsToTheTrackSelection()
	{
		GameRun run = new GameRun();
		run.Do("wait 3");
		Assert.Contains("menu: MenuMain", run.Screen());

		run.Do("click MenuMain.OnPlayClicked", "wait 1");
		string screen = run.Screen();
		Assert.Contains("menu: MenuTrackSelect", screen);
		Assert.Contains("labelName: Level 1", screen);
		Assert.DoesNotContain("[exception]", run.output.ToString());
	}
}

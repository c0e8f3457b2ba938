/*
 * Covers the message center: notifications for everyone come from title data, the player's own
 * come from read-only user data, and the two are listed together. A reward notification pays its
 * currency once, even after a restart or after title data drops it and later brings it back.
 * Notifications without "Popup": false pop up over the main menu after login.
 * DataDirWithNotifications picks a new data directory, sets GAME_DATA_DIR to it and stores the
 * notifications before any GameRun logs in, so the first login already sees them. Later runs on
 * the same directory continue as the same player.
 */
using System;
using System.IO;
using PlayFab.Internal;
using Xunit;

public class MessageCenterTests
{
	static string Account
	{
		// Reads the id of the player who is currently logged in, so it is only meaningful after a
		// run has logged in.
		get { return GameEngineSingleton<PlayerAccount>.Instance.userProfile.userPlayerAccountID; }
	}

	// Title data set before the first login, as the game's backend holds it.
	static string DataDirWithNotifications(string json)
	{
		// "N" formats the Guid as 32 hex digits without hyphens, so each call yields a new, empty
		// directory name.
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		TitleBackend.SetTitleData("Notifications", json);
		return dir;
	}

	[Fact]
	public void MessageCenterListsEveryonesAndThePlayersNotificationsAndCollectsARewardOnce()
	{
		// A player with no notifications gets the labelNoNews text instead of a list.
		GameRun empty = new GameRun();
		empty.Do("wait 0.5", "click MenuHeader.OnMessageClicked", "wait 0.1");
		Assert.Contains("labelNoNews: No news yet.", empty.Screen());

		string dir = DataDirWithNotifications("[{\"Id\":\"gift\",\"Type\":\"Reward\",\"TopHeader\":\"GIFT\",\"Title\":\"Welcome back\",\"Message\":\"250 coins\","
			+ "\"ActionLabel\":\"COLLECT\",\"Image\":\"coins\",\"RewardCurrency\":\"CN\",\"RewardCurrencyValue\":250,\"Popup\":false}]");
		// This run logs in once to create the player, so that per-player data can be written under
		// its id before the next start.
		GameRun first = new GameRun(dir);
		first.Do("wait 0.5");
		string id = Account;
		TitleBackend.UpdateUserReadOnlyData(id, "Notifications", "[{\"Id\":\"mine\",\"Title\":\"For you\",\"Popup\":false}]");

		GameRun run = new GameRun(dir);
		run.Do("wait 0.5", "click MenuHeader.OnMessageClicked", "wait 0.1");
		string screen = run.Screen();
		// A row joins TopHeader and Title with " - ", while an entry with only a Title shows the
		// title alone.
		Assert.Contains("labelTitle: GIFT - Welcome back", screen);
		Assert.Contains("labelTitle: For you", screen);
		Assert.DoesNotContain("labelNoNews", screen);

		// The popup takes its header, its action label and its image sprite from the entry's
		// TopHeader, ActionLabel and Image fields.
		run.Do("click NewsEntry.OnClicked", "wait 0.1");
		MenuNotificationPopup popup = Scene.MenuManager.menuNotificationPopup;
		Assert.Contains("menu: MenuNotificationPopup", run.Screen());
		Assert.Equal("GIFT", popup.labelTopHeader.text);
		Assert.Equal("COLLECT", popup.labelAction.text);
		Assert.Equal("coins", popup.image.sprite.name);

		run.Do("click MenuNotificationPopup.OnActionClicked", "wait 0.2");
		Assert.Contains("menu: MenuMessageCenter", run.Screen());
		// Collecting adds the 250 from RewardCurrencyValue to the 500 the player starts with,
		// giving 750.
		Assert.Equal(750, TitleBackend.GetPlayer(id).VirtualCurrencies["CN"]);

		// Collected on the next start too: the reward leaves the list and pays nothing more.
		GameRun again = new GameRun(dir);
		again.Do("wait 0.5", "click MenuHeader.OnMessageClicked", "wait 0.1");
		screen = again.Screen();
		// The gift id is remembered as collected, so the entry is gone and the balance stays at
		// 750.
		Assert.DoesNotContain("Welcome back", screen);
		Assert.Contains("labelTitle: For you", screen);
		Assert.Equal(750, TitleBackend.GetPlayer(id).VirtualCurrencies["CN"]);
	}

	[Fact]
	public void ARewardIsPaidOnceAcrossATitleDataChangeThatDropsAndBringsBackItsNotification()
	{
		// The gift is collected in the first run, removed from title data while another entry is
		// read, then listed again beside it.
		string gift = "{\"Id\":\"gift\",\"Type\":\"Reward\",\"Title\":\"Welcome back\",\"ActionLabel\":\"COLLECT\",\"RewardCurrency\":\"CN\",\"RewardCurrencyValue\":250,\"Popup\":false}";
		string news = "{\"Id\":\"news\",\"Title\":\"Season two\",\"Popup\":false}";
		string dir = DataDirWithNotifications("[" + gift + "]");
		GameRun run = new GameRun(dir);
		run.Do("wait 0.5", "click MenuHeader.OnMessageClicked", "wait 0.1", "click NewsEntry.OnClicked", "wait 0.1", "click MenuNotificationPopup.OnActionClicked", "wait 0.2");
		string id = Account;
		Assert.Equal(750, TitleBackend.GetPlayer(id).VirtualCurrencies["CN"]);

		// Another entry is read while the gift is not listed.
		TitleBackend.SetTitleData("Notifications", "[" + news + "]");
		run = new GameRun(dir);
		run.Do("wait 0.5", "click MenuHeader.OnMessageClicked", "wait 0.1", "click NewsEntry.OnClicked", "wait 0.1");
		Assert.Contains("layoutContent/labelHeader: Season two", run.Screen());

		// The gift returns to title data but is still treated as collected, so it is neither
		// listed nor paid a second time.
		TitleBackend.SetTitleData("Notifications", "[" + gift + "," + news + "]");
		run = new GameRun(dir);
		run.Do("wait 0.5", "click MenuHeader.OnMessageClicked", "wait 0.1");
		string screen = run.Screen();
		Assert.Contains("labelTitle: Season two", screen);
		Assert.DoesNotContain("Welcome back", screen);
		Assert.Equal(750, TitleBackend.GetPlayer(id).VirtualCurrencies["CN"]);
	}

	[Fact]
	public void APopupNotificationShowsOverTheMainMenuAfterTheLoginUntilBackAndItsActionOpensTheLogin()
	{
		// Neither entry sets "Popup", so both pop up after login; the second has an ActionLabel
		// and the LoginUser action.
		string dir = DataDirWithNotifications("[{\"Id\":\"news\",\"Title\":\"Season two\",\"Message\":\"New tracks\"},"
			+ "{\"Id\":\"link\",\"Type\":\"Message\",\"Title\":\"Keep your progress\",\"ActionLabel\":\"SIGN IN\",\"Action\":\"LoginUser\"}]");
		GameRun run = new GameRun(dir);
		run.Do("wait 0.5");
		Assert.Contains("layoutContent/labelHeader: Season two", run.Screen());
		Assert.True(Scene.MenuManager.menuMain.IsOpen);
		// The first entry has no ActionLabel, so its action panel stays hidden.
		Assert.False(Scene.MenuManager.menuNotificationPopup.panelAction.gameObject.activeSelf);

		// Back closes the current popup and shows the next one in the list.
		run.Do("click MenuNotificationPopup.OnBackClicked", "wait 0.1");
		Assert.Contains("layoutContent/labelHeader: Keep your progress", run.Screen());
		run.Do("click MenuNotificationPopup.OnActionClicked", "wait 0.1");
		// The LoginUser action opens MenuLoginZendator.
		Assert.Contains("menu: MenuLoginZendator", run.Screen());

		GameRun again = new GameRun(dir);
		// Home from the options leads to MenuGameMode, whose message center button lists the same
		// title data entries.
		again.Do("wait 0.5", "click MenuHeader.OnMenuOptions", "click MenuOptions.OnHomeClicked", "wait 0.1");
		Assert.Contains("menu: MenuGameMode", again.Screen());
		again.Do("click MenuButton.MenuMessageCenter", "wait 0.1");
		Assert.Contains("labelTitle: Season two", again.Screen());
	}
}

/*
 * Builds UI panels in code and checks what they display for the logged-in account and for other
 * profiles. Add creates a GameObject with a RectTransform under a parent. Panel<T> adds T and
 * fills its public Text, Image and RectTransform fields with children named after those fields;
 * fonts, colours and nested panels are set by the caller. Server changes the player's record in
 * TitleBackend, then refreshes the account and waits so the client sees the change. Panels are
 * created inside EngineLoop.LoadScene callbacks.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using PlayFab.Internal;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests
{
	static PlayerAccount Account
	{
		get { return GameEngineSingleton<PlayerAccount>.Instance; }
	}

	static Component Add(Transform parent, string name, Type type)
	{
		GameObject go = new GameObject(name);
		// Every child gets a RectTransform; when that is the type asked for, the object's own
		// transform is returned instead of adding another component.
		go.AddComponent<RectTransform>();
		go.transform.SetParent(parent, false);
		return type == typeof(RectTransform) ? go.transform : go.AddComponent(type);
	}

	// A panel with a child for each of its labels, images and rects, named after the field, as its prefab holds them.
	static T Panel<T>(Transform parent, GameObject prefab = null) where T : Component
	{
		// With a prefab, T is added to the prefab and the parent is not used.
		T panel = prefab != null ? prefab.AddComponent<T>() : (T)Add(parent, typeof(T).Name, typeof(T));
		// GetFields() without binding flags returns only public fields, so private ones stay
		// unset.
		foreach (FieldInfo field in typeof(T).GetFields())
		{
			if (field.FieldType == typeof(Text) || field.FieldType == typeof(Image) || field.FieldType == typeof(RectTransform))
			{
				field.SetValue(panel, Add(panel.transform, field.Name, field.FieldType));
			}
		}
		return panel;
	}

	// A change on the server's side, then the account reads it again.
	static void Server(GameRun run, Action<TitleState, PlayerRecord> change)
	{
		TitleBackend.Change(state =>
		{
			// The change callback gets both the whole state and the logged-in player's record,
			// looked up by account id.
			change(state, state.Players[Account.userProfile.userPlayerAccountID]);
			return true;
		});
		// The change happens only on the server, so the account is refreshed and given 0.1 s to
		// receive it.
		Account.RefreshAccount();
		run.Do("wait 0.1");
	}

	[Fact]
	public void TheProfileShowsRankLeagueAndRecordOfTheAccount()
	{
		GameRun run = new GameRun();
		run.Do("wait 1");
		Server(run, (state, me) =>
		{
			me.CountryCode = "DE";
			TitleBackend.SetStatistic(state, me, "XP", 650);
			TitleBackend.SetStatistic(state, me, "Wins", 2);
			TitleBackend.SetStatistic(state, me, "Loses", 1);
		});

		PanelProfile panel = null;
		EngineLoop.LoadScene(() =>
		{
			panel = Panel<PanelProfile>(null);
			panel.countryFlags = Scene.GameProfile.countryFlags;
			// From this 204-wide frame the fill becomes 25 at 50/400 progress (one eighth of 200)
			// and 200 when full.
			panel.xpBarFrame.sizeDelta = new Vector2(204, 20);
			panel.rankStatus = Panel<RankStatus>(panel.transform);
			panel.rankStatus.fontBig = new Font();
			panel.rankStatus.fontSmall = new Font();
		});
		// ShowLoading comes first so that the test can check ShowProfile hides panelLoading again.
		panel.ShowLoading();
		panel.ShowProfile(Account.userProfile);

		// Ranks need 0, 100, 300, 600, 1000, 1500 XP...: 650 is rank 3, 50 into the 400 to the next one.
		Assert.False(panel.panelLoading.gameObject.activeSelf);
		Assert.Equal("3", panel.rankStatus.labelRank.text);
		Assert.Same(panel.rankStatus.fontBig, panel.rankStatus.labelRank.font);
		Assert.Equal("League: Bronze", panel.labelLeague.text);
		Assert.Equal("50 / 400", panel.labelXP.text);
		Assert.Equal(25f, panel.xpBarFill.rect.width, 3);
		// 2 wins out of 3 games is 66.7%, shown truncated as 66%.
		Assert.Equal("2 of 3 (66%)", panel.labelWonGames.text);
		Assert.Equal("500", panel.labelCoins.text);
		// The flag sprite is named by the lowercase country code; a code without a flag ("ZZ"
		// below) hides the image.
		Assert.Equal("de", panel.imageCountry.sprite.name);

		// A league starts at its first rank; past the last rank the bar is full.
		Server(run, (state, me) =>
		{
			// 1500 XP is rank 5 in the list above, which is shown as Silver.
			me.CountryCode = "ZZ";
			TitleBackend.SetStatistic(state, me, "XP", 1500);
		});
		panel.ShowProfile(Account.userProfile);
		Assert.Equal("League: Silver", panel.labelLeague.text);
		Assert.False(panel.imageCountry.gameObject.activeSelf);
		Server(run, (state, me) => TitleBackend.SetStatistic(state, me, "XP", 100000));
		panel.ShowProfile(Account.userProfile);
		Assert.Equal("19", panel.rankStatus.labelRank.text);
		// The thresholds grow as 50 * n * (n + 1), so rank 19 starts at 19000; 100000 - 19000 =
		// 81000, and 0 is shown because there is no next rank.
		Assert.Equal("81000 / 0", panel.labelXP.text);
		Assert.Equal(200f, panel.xpBarFill.rect.width, 3);

		// Someone else's profile: no games yet, and no coins shown.
		panel.ShowProfile(new PlayerAccountProfile());
		Assert.Equal("0 of 0", panel.labelWonGames.text);
		Assert.False(panel.labelCoins.gameObject.activeSelf);
		// SetRank without arguments switches the label to fontSmall.
		panel.rankStatus.SetRank();
		Assert.Same(panel.rankStatus.fontSmall, panel.rankStatus.labelRank.font);
	}

	[Fact]
	public void AnEventListsItsPrizesWithTheLeaderboardNamesAndLocksBelowItsRank()
	{
		GameRun run = new GameRun();
		run.Do("wait 1");
		// FinishedEventsUniqueID lists the event ids the player has finished, and DidPlayEvent
		// reads it.
		TitleBackend.UpdateUserReadOnlyData(Account.userProfile.userPlayerAccountID, "FinishedEventsUniqueID", "[\"cup-1\"]");
		Server(run, (state, me) =>
		{
			TitleBackend.SetStatistic(state, me, "XP", 650);
			foreach (string name in new[] { "Ann", "Bob", "Cid", "Dan" })
			{
				PlayerRecord player = TitleBackend.CreatePlayer(state);
				player.DisplayName = name;
				// The score is 100 minus the first letter's code, so names earlier in the alphabet
				// rank higher; four players against three prizes give three rows.
				TitleBackend.SetStatistic(state, player, "EventCup", 100 - name[0]);
			}
		});

		PanelEventInfo panel = null;
		EngineLoop.LoadScene(() =>
		{
			panel = Panel<PanelEventInfo>(null);
			panel.scrollRectTable = panel.gameObject.AddComponent<ScrollRect>();
			panel.scrollRectTable.content = (RectTransform)Add(panel.transform, "content", typeof(RectTransform));
			panel.scrollViewTable = panel.gameObject.AddComponent<GameEngineScrollView>();
			panel.prefabPrizeMoney = Panel<EventPrizeMoney>(null, GameObject.CreatePrefab("EventPrizeMoney"));
			panel.prefabPrizeMoney.labelPrize = Panel<GameEnginePlayerAccountCurrencyLabelRepresentation>(panel.prefabPrizeMoney.transform);
		});
		EventConfiguration cup = new EventConfiguration();
		cup.Leaderboard = "EventCup";
		cup.Prizes = new List<int> { 500, 250, 100 };
		// The repeated calls, before and after the leaderboard answer arrives, still leave exactly
		// one row per prize.
		panel.SetEventConfiguration(cup);
		panel.SetEventConfiguration(cup);
		panel.UpdateLeaderboard();
		run.Do("wait 0.1");
		panel.UpdateLeaderboard();

		Transform rows = panel.scrollRectTable.content;
		Assert.Equal(3, rows.childCount);
		string[] shown = new string[3];
		for (int i = 0; i < 3; ++i)
		{
			EventPrizeMoney prize = rows.GetChild(i).GetComponent<EventPrizeMoney>();
			shown[i] = prize.labelRank.text + " " + prize.labelPrize.labelAmount.text + " " + prize.labelName.text;
		}
		// Each row joins its position, its prize amount and the leaderboard name at that position.
		Assert.Equal(new[] { "1 500 Ann", "2 250 Bob", "3 100 Cid" }, shown);

		// Rank 3 (650 XP) plays events up to LockRank 3.
		cup.LockRank = 3;
		Assert.False(cup.IsLocked());
		cup.LockRank = 4;
		Assert.True(cup.IsLocked());
		Assert.True(Account.userProfile.DidPlayEvent("cup-1"));
		Assert.False(Account.userProfile.DidPlayEvent("cup-2"));
	}

	[Fact]
	public void NewsHistoryAndFriendRowsShowTheirState()
	{
		GameRun run = new GameRun();
		run.Do("wait 1");
		// The second entry has only MessageCenterTitle, and that becomes its row title.
		Server(run, (state, me) => state.TitleData["Notifications"] = "[{\"Id\":\"n1\",\"TopHeader\":\"Update\",\"Title\":\"New tracks\",\"Message\":\"Two are out.\",\"Popup\":false},"
			+ "{\"Id\":\"n2\",\"MessageCenterTitle\":\"Cup\",\"Popup\":false}]");
		run.Do("click MenuHeader.OnMessageClicked", "wait 0.5");
		string screen = run.Screen();
		Assert.Contains("NewsEntry.OnClicked(Clone)/labelTitle: Update - New tracks", screen);
		Assert.Contains("NewsEntry.OnClicked(Clone)/labelMessage: Two are out.", screen);
		Assert.Contains("NewsEntry.OnClicked(Clone)/labelTitle: Cup", screen);

		HistoryEntry history = null;
		FriendEntry friend = null;
		EngineLoop.LoadScene(() =>
		{
			history = Panel<HistoryEntry>(null);
			history.colorWin = Color.green;
			friend = Panel<FriendEntry>(null);
		});
		// A 3 : 1 score shows WIN with colorWin as the background, and a 0 : 0 score is also shown
		// as WIN.
		history.SetResult(2, 3, 1);
		Assert.Equal("3 : 1", history.labelScore.text);
		Assert.Equal("WIN", history.textResult.text);
		Assert.Equal(Color.green, history.imageBackground.color);
		history.SetResult(7, 0, 0);
		Assert.Equal("WIN", history.textResult.text);
		// A new chat friend is offline (red), and the pending invite shows WAITING...
		friend.chatFriend = new GameEngineChatFriend();
		friend.invited = true;
		friend.UpdateProfile();
		Assert.Equal("WAITING...", friend.labelChallenge.text);
		Assert.Equal(Color.red, friend.imageOnlineStatus.color);

		// A status update clears the invite so the label returns to CHALLENGE; status 3 shows
		// yellow and status 1 green.
		friend.chatFriend.onlineStatus = 3;
		friend.UpdateOnlineStatus();
		Assert.Equal(Color.yellow, friend.imageOnlineStatus.color);
		Assert.Equal("CHALLENGE", friend.labelChallenge.text);
		Assert.False(friend.invited);
		friend.chatFriend.onlineStatus = 1;
		friend.UpdateOnlineStatus();
		Assert.Equal(Color.green, friend.imageOnlineStatus.color);
	}

	[Fact]
	public void BadgeRewardAndAttributePanelsShowTheirItem()
	{
		new GameRun();
		GameModeBadge badge = null;
		RewardBubble bubble = null;
		PanelAttributeCharacter attribute = null;
		EngineLoop.LoadScene(() =>
		{
			badge = Panel<GameModeBadge>(null);
			bubble = Panel<RewardBubble>(null);
			attribute = Panel<PanelAttributeCharacter>(null);
		});

		// A badge without a promotion hides.
		badge.Configure();
		badge.ConfigureBadge();
		Assert.False(badge.gameObject.activeSelf);

		// Setting itemSpriteText makes the bubble show labelImageText over the reward's image.
		GameEngineItemDefinition coinPack = Scene.GameProfile.inappDefinitions[0];
		coinPack.itemSpriteText = "x2";
		bubble.rewardItem = coinPack;
		bubble.Show();
		Assert.Equal("Available in the shop", bubble.rewardCondition.text);
		Assert.True(bubble.labelImageText.gameObject.activeSelf);

		GameEngineItemAttribute speed = new GameEngineItemAttribute();
		speed.name = "Speed";
		speed.value = 2;
		// A positive value gets a "+" sign, and 0 is shown without a sign.
		attribute.SetAttribute(speed, coinPack);
		Assert.Equal("+2", attribute.labelValue.text);
		speed.value = 0;
		attribute.UpdateValue();
		Assert.Equal("0", attribute.labelValue.text);
	}
}

/*
 * Checks rewarded videos, interstitial ads and analytics through scripted GameRun sessions,
 * reading coins and statistics from TitleBackend and events from GameAnalytics.recordedEvents.
 * GAME_NO_ADS is set to make ads unavailable, and the interstitial rules are written as title data
 * before the game is restarted on the same data.
 */
using System;
using System.Linq;
using GameAnalyticsSDK;
using PlayFab.Internal;
using Xunit;

public class AdsAnalyticsTests
{
	/// <summary>
	/// The static event list collects every event in the process, so tests that count it clear it
	/// first or compare against an earlier count.
	/// </summary>
	static int Recorded(string category, string eventId)
	{
		return GameAnalytics.recordedEvents.Count(e => e.category == category && e.eventId == eventId);
	}

	static int RewardedVideosWatched(string playFabId)
	{
		StatisticRecord record;
		// A player without the statistic counts as having watched no videos.
		return TitleBackend.GetPlayer(playFabId).Statistics.TryGetValue("RewardedVideosWatched", out record) ? record.Value : 0;
	}

	[Fact]
	public void AWatchedVideoRewardsOnceAndAFailedShowForgetsTheReward()
	{
		GameRun run = new GameRun();
		run.Do("wait 1");
		PlayerAccount account = GameEngineSingleton<PlayerAccount>.Instance;
		string playFabId = account.userProfile.userPlayerAccountID;
		int coins = account.GetVirtualCurrencyBalance("CN", null);

		run.Do("click MenuHeader.OnWatchVideo", "wait 0.5");
		Assert.Equal(coins + Defs.kCoinsForVideo, account.GetVirtualCurrencyBalance("CN", null));
		Assert.Equal(1, RewardedVideosWatched(playFabId));

		// A second completion notice for the same video rewards nothing.
		GameEngineAds ads = GameEngineSingleton<GameEngineAds>.Instance;
		// Calling the completion handler directly repeats the notice for the video that was
		// already rewarded.
		ads.RewardedInterstitialComplete();
		run.Do("wait 0.5");
		Assert.Equal(coins + Defs.kCoinsForVideo, account.GetVirtualCurrencyBalance("CN", null));
		Assert.Equal(1, RewardedVideosWatched(playFabId));

		Environment.SetEnvironmentVariable("GAME_NO_ADS", "1");
		bool rewarded = false;
		// With GAME_NO_ADS set, the show is refused and returns false, and a later completion
		// notice does not call the callback of the refused show.
		Assert.False(ads.ShowRewardedVideo(() => rewarded = true));
		ads.RewardedInterstitialComplete();
		Assert.False(rewarded);
		Assert.DoesNotContain("[exception]", run.output.ToString());
	}

	[Fact]
	public void AnInterstitialFollowsTheResultsFromTheMinimumOnTheModulo()
	{
		GameRun run = new GameRun();
		// At least 3 played games before any interstitial, and then only on games whose number is
		// a multiple of 2.
		TitleBackend.SetTitleData("Interstitials", "{\"MinGamesBeforeInterstitial\":3,\"InterstitialModulo\":2}");
		GameProfile.Instance.ObfuscateAndSetStorageInt(Defs.kKeyUnlockedLevel, 1);
		GameProfile.Instance.ObfuscateAndSetStorageInt(Defs.kKeyLastPlayedLevelNr, 1);
		// The played-games count starts at 1, so the three rides below are games 2, 3 and 4, which
		// is the 4 read back at the end.
		GameEngineStorage.Instance.plist.setInt(Defs.kKeyPlayedGames, 1);
		GameEngineStorage.Instance.Save();
		run = new GameRun(run.dataDir);
		// Cleared after the restart, so only events from these rides are counted.
		GameAnalytics.recordedEvents.Clear();
		string show = "Ad:Interstitial:Show:Location:MenuResult";

		// Game 2 is on the modulo but under the minimum, game 3 is off the modulo, game 4 shows one.
		run.Do("wait 1", "click MenuMain.OnPlayClicked", "wait 1", "click MenuTrackSelect.OnPlayClicked", "wait 5", "hold 1", "wait 2.5");
		Assert.Contains("menu: MenuResult", run.Screen());
		Assert.Equal(0, Recorded("design", show));
		run.Do("click MenuResult.OnPlayClicked", "wait 5", "hold 1", "wait 2.5");
		Assert.Equal(0, Recorded("design", show));
		run.Do("click MenuResult.OnPlayClicked", "wait 5", "hold 1", "wait 2.5");
		Assert.Contains("menu: MenuResult", run.Screen());
		Assert.Equal(1, Recorded("design", show));
		Assert.Equal(4, GameEngineStorage.Instance.plist.getInt(Defs.kKeyPlayedGames, 0));
		Assert.DoesNotContain("[exception]", run.output.ToString());
	}

	[Fact]
	public void AnalyticsSendDimensionsOnceAndNothingWhenDisabledOrInADebugBuild()
	{
		GameAnalytics.recordedEvents.Clear();
		GameRun run = new GameRun();
		run.Do("wait 1");
		Assert.Equal(1, Recorded("dimension", "01"));
		Assert.Equal(1, Recorded("dimension", "02"));
		// The account's update sets the same account type and league again, which is not sent.
		GameEngineSingleton<PlayerAccount>.Instance.RefreshAccount();
		run.Do("wait 0.2");
		Assert.Equal(1, Recorded("dimension", "01"));

		GameEngineAnalytics analytics = GameEngineSingleton<GameEngineAnalytics>.Instance;
		// A change of -30 is sent as a Sink flow with a positive amount of 30.
		analytics.VirtualCurrencyChanged(-30, "CN", null, "Upgrade", "Accel");
		GARecordedEvent resource = GameAnalytics.recordedEvents.Last();
		Assert.Equal(GAResourceFlowType.Sink, resource.fields["flowType"]);
		Assert.Equal(30f, resource.fields["amount"]);

		// Lets the purchase go through, so it sends the single business event that Single finds in
		// the list cleared at the start of the test.
		UnityEngine.Purchasing.BillingStore.SetPaysForTests(true);
		GameEngineSingleton<GameEngineInAppPurchase>.Instance.PurchaseProduct("com.zendator.rb.coinpack");
		run.Do("wait 0.2");
		GARecordedEvent business = GameAnalytics.recordedEvents.Single(e => e.category == "business");
		Assert.Equal("google_play", business.fields["store"]);
		Assert.Equal(99, business.fields["amount"]);

		int sent = GameAnalytics.recordedEvents.Count;
		// Neither the design event nor the dimension is sent while analytics are disabled.
		GameProfile.Instance.disableAnalytics = true;
		analytics.DesignEvent("Test:Disabled");
		analytics.SetCustomDimension(3, "Event");
		GameProfile.Instance.disableAnalytics = false;
		// The value was kept while analytics were off, so it is not sent now either.
		analytics.SetCustomDimension(3, "Event");
		// In a debug build neither design events nor failed purchases are recorded, so the count
		// taken before disabling must stay unchanged.
		GameProfile.Instance.isDebugBuild = true;
		analytics.DesignEvent("Test:Debug");
		analytics.PurchaseFailed("com.zendator.rb.coinpack", "UserCancelled");
		run.Do("wait 0.2");
		Assert.Equal(sent, GameAnalytics.recordedEvents.Count);
		// The player account still hears of the failed purchase.
		PlayerRecord player = TitleBackend.GetPlayer(GameEngineSingleton<PlayerAccount>.Instance.userProfile.userPlayerAccountID);
		Assert.Equal("purchase_failed", player.Events.Last().EventName);
	}
}

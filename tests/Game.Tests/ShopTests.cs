using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
	// The shop opened from the garage's video button, as after a race.
	static void OpenShop(GameRun run)
	{
		Scene.MenuManager.ShowMenu(Scene.MenuManager.GetComponentInChildren<MenuGarage>(true), true);
		run.Do("wait 0.1", "click MenuGarage.OnVideoClicked", "wait 0.1");
	}

	[Fact]
	public void TheCoinPackFailsUnpaidAndAddsItsCoinsWhenPaid()
	{
		// Opened while logged out: the coin pack shows once a later check finds the player logged in.
		GameRun run = new GameRun();
		PlayerAccount.Instance.InvalidateSession();
		OpenShop(run);
		string screen = run.Screen();
		Assert.Contains("menu: MenuShop", screen);
		Assert.Contains("MenuShop/labelCoinsVal: 0", screen);
		Assert.DoesNotContain("MenuShop.OnPurchaseClicked", screen);
		PlayerAccount.Instance.Login();
		run.Do("wait 2.6");
		Assert.Contains("purchasePrize: $0.99", run.Screen());

		run.Do("click MenuShop.OnPurchaseClicked");
		Assert.Contains("labelStatus: Purchasing...", run.Screen());
		run.Do("wait 0.2");
		Assert.Contains("labelStatus: Failed!", run.Screen());
		run.Do("wait 3.1");
		Assert.DoesNotContain("labelStatus", run.Screen());
		Assert.Equal(0, GameProfile.Instance.GetCoins());

		BillingStore.SetPaysForTests(true);
		run.Do("click MenuShop.OnPurchaseClicked", "wait 0.2");
		Assert.Contains("labelStatus: Congratulations!", run.Screen());
		Assert.Equal(Defs.kCoinsCoinPack, GameProfile.Instance.GetCoins());
		run.Do("wait 3", "click MenuShop.OnBackClicked", "wait 0.1");
		screen = run.Screen();
		Assert.Contains("menu: MenuGarage", screen);
		Assert.Contains("MenuGarage/labelCoinsVal: " + Defs.kCoinsCoinPack, screen);
	}

	[Fact]
	public void AVideoRewardGrowsWithTheUnlockedLevelAndOnlyCountsOnTheLabel()
	{
		// One level of each tier: below 35, 35 to 39, 50 and up, and last 40 to 49, whose video is watched.
		int[] levels = { 34, 35, 50, 40 };
		int[] rewards = { Defs.kCoinsForVideo, 50, 100, 75 };
		GameRun run = new GameRun();
		for (int i = 0; i < levels.Length; i++)
		{
			GameProfile.Instance.ObfuscateAndSetStorageInt(Defs.kKeyUnlockedLevel, levels[i]);
			OpenShop(run);
			Assert.Contains("labelVideoReward: " + rewards[i] + " x", run.Screen());
		}

		run.Do("click MenuShop.OnVideoClicked", "wait 1");
		Assert.Contains("MenuShop/labelCoinsVal: 75", run.Screen());
		// The coin lock set on start keeps the reward out of the stored coins.
		Assert.Equal(0, GameProfile.Instance.GetCoins());
	}

	// The network drops right after login, while the catalog is still being uploaded: a purchase
	// still ends, instead of sitting at "Purchasing..." with the shop locked.
	[Fact]
	public void APurchaseAfterAFailedCatalogUploadStillAnswers()
	{
		GameRun run = new GameRun(offline: true);
		run.Do("wait 0.5");
		Environment.SetEnvironmentVariable("GAME_OFFLINE", null);
		PlayerAccount.Instance.Login();
		for (int i = 0; i < 30 && !PlayerAccount.Instance.IsUserLoggedIn(); i++)
		{
			EngineLoop.Step();
		}
		Assert.True(PlayerAccount.Instance.IsUserLoggedIn());
		Environment.SetEnvironmentVariable("GAME_OFFLINE", "1");
		run.Do("wait 0.5");

		BillingStore.SetPaysForTests(true);
		OpenShop(run);
		run.Do("click MenuShop.OnPurchaseClicked", "wait 2");
		Assert.DoesNotContain("labelStatus: Purchasing...", run.Screen());
	}
}

/*
 * Covers the garage: buying upgrades and vehicles with coins, the arrows that step through the
 * vehicles, free upgrade steps that play a video, and upgrades kept per vehicle across a restart.
 * Saved values are either written through GameProfile and loaded by a new GameRun on the same data
 * directory, or credited into the running game by OpenGarage. Results are read from the screen
 * text, from GameProfile.GetCoins and from each vehicle definition's upgrade levels and unlock
 * state.
 */
using UnityEngine;
using Xunit;

public class GarageTests
{
	/// <summary>
	/// Searches inactive children too, so the menu is found while it is hidden.
	/// </summary>
	static MenuGarage Menu()
	{
		return Scene.MenuManager.GetComponentInChildren<MenuGarage>(true);
	}

	static VehicleDefinition Vehicle(int index)
	{
		return Scene.VehicleManager.vehicleDefinitions[index];
	}

	// Coins credited as after a finished ride, then the garage opened as the track selection does.
	static GameRun OpenGarage(int coins)
	{
		GameRun run = new GameRun();
		run.Do("wait 0.5");
		GameProfile.Instance.UnlockCoinsIn(0f);
		GameProfile.Instance.AddCoins(coins);
		Scene.MenuManager.ShowMenu(Menu(), true);
		run.Do("wait 0.1");
		return run;
	}

	[Fact]
	public void SavedCoinsBuyAnUpgradeThatLiftsTheWheelieFasterAndAVehicle()
	{
		// A player with saved progress: level 1 unlocked and last played, 550 coins.
		GameRun run = new GameRun();
		GameProfile.Instance.ObfuscateAndSetStorageInt(Defs.kKeyUnlockedLevel, 1);
		GameProfile.Instance.ObfuscateAndSetStorageInt(Defs.kKeyLastPlayedLevelNr, 1);
		GameProfile.Instance.ObfuscateAndSetStorageInt(Defs.kKeyCoins, 550);
		run = new GameRun(run.dataDir);
		run.Do("wait 2", "click MenuMain.OnPlayClicked", "wait 1", "click MenuTrackSelect.OnPlayClicked", "wait 5", "press", "wait 0.1");
		// The driver's z angle 0.1 s after the press, compared with the same moment of the next
		// ride after the upgrade.
		float wheelie = Scene.Driver.transform.eulerAngles.z;
		run.Do("wait 3", "release", "wait 2", "click MenuResult.OnGarageClicked", "wait 0.5");
		string screen = run.Screen();
		Assert.Contains("menu: MenuGarage", screen);
		Assert.Contains("MenuGarage/labelCoinsVal: 550", screen);
		// The first Accel step costs 50 of the 550 coins.
		Assert.Contains("UpgradePanelAccel.OnButtonClicked/labelCosts: 50", screen);

		run.Do("click UpgradePanelAccel.OnButtonClicked", "wait 0.2");
		Assert.Equal(500, GameProfile.Instance.GetCoins());
		Assert.Equal(1, Vehicle(0).GetUpgrades(UpgradeType.Accel));
		screen = run.Screen();
		Assert.Contains("MenuGarage/labelCoinsVal: 500", screen);
		// The following step is free; the maximum test below shows that this step plays a video.
		Assert.Contains("UpgradePanelAccel.OnButtonClicked/labelCosts: Free", screen);

		// The next ride lifts the wheelie faster.
		run.Do("click MenuGarage.OnPlayClicked", "wait 0.5", "click MenuTrackSelect.OnPlayClicked", "wait 5", "press", "wait 0.1");
		// After one Accel upgrade the angle at the same moment is more than one degree higher.
		Assert.True(Scene.Driver.transform.eulerAngles.z > wheelie + 1f);
		run.Do("wait 3", "release", "wait 2", "click MenuResult.OnGarageClicked", "wait 0.5");

		run.Do("click MenuGarage.OnVehicleRightClicked", "wait 0.2");
		Assert.Contains("OnBuyClicked/labelVehicleButtonPrize: 500", run.Screen());
		// The name of a vehicle not yet bought is drawn at half alpha.
		Assert.Equal(0.5f, Menu().labelVehicleName.color.a);
		run.Do("click MenuGarage.OnBuyClicked", "wait 0.2");
		Assert.True(Vehicle(1).IsUnlocked());
		// The 500 coins left after the upgrade pay for the vehicle, leaving 0; after that the buy
		// button is gone and Back remains.
		Assert.Equal(0, GameProfile.Instance.GetCoins());
		screen = run.Screen();
		Assert.Contains("MenuGarage/labelCoinsVal: 0", screen);
		Assert.Contains("MenuGarage.OnBackClicked", screen);
		Assert.DoesNotContain("MenuGarage.OnBuyClicked", screen);
		Assert.DoesNotContain("[exception]", run.output.ToString());
	}

	[Fact]
	public void WithoutEnoughCoinsNothingIsBoughtAndTheArrowsStopAtTheEnds()
	{
		// 49 coins are one short of the first 50-coin step, and the left arrow is hidden on the
		// first vehicle.
		GameRun run = OpenGarage(49);
		Assert.DoesNotContain("OnVehicleLeftClicked", run.Screen());
		// Neither the upgrade nor the purchase goes through, and the buy button stays on screen.
		run.Do("click UpgradePanelAccel.OnButtonClicked", "click MenuGarage.OnVehicleRightClicked", "click MenuGarage.OnBuyClicked", "wait 0.1");
		Assert.Equal(0, Vehicle(0).GetUpgrades(UpgradeType.Accel));
		Assert.False(Vehicle(1).IsUnlocked());
		Assert.Equal(49, GameProfile.Instance.GetCoins());
		Assert.Contains("MenuGarage.OnBuyClicked", run.Screen());

		// The right arrow disappears once Super Bike, the last vehicle, is shown.
		run.Do("click MenuGarage.OnVehicleRightClicked", "click MenuGarage.OnVehicleRightClicked", "wait 0.1");
		string screen = run.Screen();
		Assert.Contains("labelVehicleName: Super Bike", screen);
		Assert.DoesNotContain("OnVehicleRightClicked", screen);

		// Leaving on a locked vehicle keeps the one chosen on opening for the next ride.
		run.Do("click MenuGarage.OnPlayClicked", "wait 0.1");
		// Vehicle 0 stays selected, and the ride uses its VehicleClassic clone.
		Assert.Equal(0, Scene.VehicleManager.GetSelectedVehicleIndex(false));
		Assert.Equal("VehicleClassic(Clone)", Scene.Driver.GetComponentInChildren<Vehicle>().name);
		Assert.DoesNotContain("error:", run.output.ToString());
	}

	[Fact]
	public void UpgradesStopAtTheVehicleMaximumAndFreeStepsPlayAVideo()
	{
		GameRun run = OpenGarage(10000);
		// Seven clicks for at most six steps; after the sixth step the button leaves the screen,
		// as the assertion below shows.
		for (int i = 0; i < 7; i++)
		{
			run.Do("click UpgradePanelAccel.OnButtonClicked", "wait 0.2");
		}
		Assert.Equal(6, Vehicle(0).GetUpgrades(UpgradeType.Accel));
		// 50 + 250 + 500 + 1000 + 2500; the second step was a video.
		Assert.Equal(10000 - 4300, GameProfile.Instance.GetCoins());
		Assert.DoesNotContain("UpgradePanelAccel.OnButtonClicked", run.Screen());

		// No video to show: the free step stays free and undone.
		System.Environment.SetEnvironmentVariable("GAME_NO_ADS", "1");
		run.Do("click UpgradePanelSpeed.OnButtonClicked", "wait 0.2");
		// Without an ad to show, the free Speed step is not granted.
		Assert.Equal(0, Vehicle(0).GetUpgrades(UpgradeType.Speed));
		Assert.Contains("UpgradePanelSpeed.OnButtonClicked/labelCosts: Free", run.Screen());

		// The cost table returns kFullyUpgraded at kMaxUpgrades and depends on the vehicle type:
		// Speed step 1 is free on a Vespa and costs 100 on a Bike.
		Assert.Equal(Defs.kFullyUpgraded, GameProfile.Instance.GetCostsForNextUpgrade(UpgradeType.Accel, Defs.kMaxUpgrades, VehicleType.SuperBike));
		Assert.Equal(0, GameProfile.Instance.GetCostsForNextUpgrade(UpgradeType.Speed, 1, VehicleType.Vespa));
		Assert.Equal(100, GameProfile.Instance.GetCostsForNextUpgrade(UpgradeType.Speed, 1, VehicleType.Bike));
	}

	[Fact]
	public void UpgradesAreKeptPerVehicleAndOverARestart()
	{
		GameRun run = OpenGarage(10000);
		// Brakes on vehicle 0, then vehicle 1 is bought and given Accel; in all the coins drop by
		// 50 + 500 + 250.
		run.Do("click UpgradePanelBrakes.OnButtonClicked", "click MenuGarage.OnVehicleRightClicked", "click MenuGarage.OnBuyClicked",
			"click UpgradePanelAccel.OnButtonClicked", "wait 0.2", "click UpgradePanelAccel.OnButtonClicked", "wait 0.1");
		Assert.Equal(10000 - 50 - 500 - 250, GameProfile.Instance.GetCoins());

		// A restart on the same data: the values below are read back from storage, with vehicle
		// 0's Accel left at 0 and vehicle 1 as the selected vehicle.
		new GameRun(run.dataDir);
		Assert.Equal(0, Vehicle(0).GetUpgrades(UpgradeType.Accel));
		Assert.Equal(1, Vehicle(0).GetUpgrades(UpgradeType.Brake));
		Assert.Equal(3, Vehicle(1).GetUpgrades(UpgradeType.Accel));
		Assert.Equal(1, Vehicle(1).GetUpgrades(UpgradeType.Brake));
		Assert.Equal(1, Vehicle(2).GetUpgrades(UpgradeType.Accel));
		Assert.True(Vehicle(1).IsUnlocked());
		Assert.Same(Vehicle(1), Scene.VehicleManager.GetSelectedVehicleDefinition());
	}
}

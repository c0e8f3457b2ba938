/*
 * Describes one vehicle as an asset: its name, type, price, prefab, storage key, and starting and
 * maximum counts for each upgrade type. Unlock state and upgrade counts are kept in shared
 * storage, not in the asset. Their keys are built from storageKey, plus index for upgrades, and
 * each upgrade value is passed to the profile's storage helpers with a per-vehicle number.
 * VehicleManager assigns index in its Awake, so upgrade keys depend on array order.
 */
using UnityEngine;

//==========================================================================
[CreateAssetMenu (fileName="VehicleDefinition", menuName="Zendator/Create Vehicle Definition")]
[System.Serializable]
public class VehicleDefinition : ScriptableObject
{
	public string vehicleName;
	public VehicleType vehicleType;
	public int prize;
	
	public Vehicle prefabVehicle;
	
	public string storageKey;
	/// <summary>
	/// Set by VehicleManager from the array position. It feeds the upgrade keys and numbers, so
	/// reordering the array changes which stored values a vehicle reads.
	/// </summary>
	public int index;			// position in array
	
	// for testing
	public bool AlwaysUnlocked;

	// initial upgrade values
	[Range(0,10)]
	public int stdUpgradesAccel;
	[Range(0,10)]
	public int stdUpgradesSpeed;
	[Range(0,10)]
	public int stdUpgradesBrakes;

	// max values, given by the asset
	[Range(1,10)]
	public int maxUpgradesAccel;
	[Range(1,10)]
	public int maxUpgradesSpeed;
	[Range(1,10)]
	public int maxUpgradesBrakes;

	//---------------------------------------------------------------
	public string GetUnlockedStorageKey() {
		// The unlock flag key is storageKey plus "z", so "bike" reads from "bikez".
		return storageKey + "z";
	}

	//---------------------------------------------------------------
	public string GetObfuscatedUnlockString() {
		string key = storageKey;
		// An empty key is padded so that key[0] below stays in range.
		if (key.Length < 1) {
			key += "xxx";
		}
		
		char c = key[0];
		int i = System.Convert.ToInt32(c);
		int iNeu = i % 3;
		// The result is one character whose code is 7 plus the first key character's code modulo
		// 3. For example, 'b' is 98, and 98 % 3 = 2, giving code 9.
		char cNeu = (char)(7 + iNeu);
		return cNeu.ToString ();
	}

	//---------------------------------------------------------------
	public bool IsUnlocked() {
		if (AlwaysUnlocked) {
			return true;
		} else {
			string key = GetUnlockedStorageKey();
			string s = GameEngineSingleton <GameEngineStorage>.Instance.plist.getString(key, string.Empty);
			// A vehicle counts as unlocked only when the stored value equals the expected
			// character; an absent key returns empty and counts as locked.
			if (!string.IsNullOrEmpty(s) && s == GetObfuscatedUnlockString()) {
				return true;
			}
		}
		return false;
	}
		
	//---------------------------------------------------------------
	public void SetUnlocked() {
		string key = GetUnlockedStorageKey();
		string val = GetObfuscatedUnlockString();
		GameEngineSingleton <GameEngineStorage>.Instance.plist.setString(key, val);
		// Saves immediately so the unlock persists.
		GameEngineSingleton <GameEngineStorage>.Instance.Save();
	}

	
	//---------------------------------------------------------------
	private string GetUpgradeStorageKey(UpgradeType upgradeType) {
		string key = storageKey;
		key += index.ToString();
		// Short keys are padded so key[1] stays in range. For example, storageKey "ab" with index
		// 0 gives "ab0", which is padded to "ab0xxxx".
		if (key.Length < 4) {
			key += "xxxx";
		}
		
		char c = key[1];
		int i = System.Convert.ToInt32(c);
		int iNeu = i % 4;
		char cNeu = (char)(2 + iNeu);
		key.Insert (1, cNeu.ToString());		// second char

		// Each upgrade type gets its own suffix, so in the example above Accel reads "ab0xxxxc".
		// Any other enum value leaves the key without a suffix.
		switch (upgradeType) {
		case UpgradeType.Accel:
			key += "c";
			break;
		case UpgradeType.Speed:
			key += "_ui";
			break;
		case UpgradeType.Brake:
			key += "cheatTries";
			break;
		}

		return key;
	}

	//---------------------------------------------------------------
	private int GetUpgradeObfuscator(UpgradeType upgradeType) {
		// Per-type number passed to the profile's storage helpers. For index 2, Accel gets 5 + 2 =
		// 7, Speed gets 6, and Brake gets 5 + 0 = 5.
		int iNeu = index * 2 + 1;

		switch (upgradeType) {
		case UpgradeType.Accel:
			iNeu += index;
			break;
		case UpgradeType.Speed:
			iNeu += 1;
			break;
		case UpgradeType.Brake:
			iNeu += index % 2;
			break;
		}
		
		return iNeu;
	}

	//---------------------------------------------------------------
	public int GetMaxUpgrades(UpgradeType upgradeType) {
		switch (upgradeType) {
		case UpgradeType.Accel:
			return maxUpgradesAccel;
		case UpgradeType.Speed:
			return maxUpgradesSpeed;
		case UpgradeType.Brake:
			return maxUpgradesBrakes;
		}
		// Any unhandled type yields 0.
		return 0;
	}

	//---------------------------------------------------------------
	public int GetUpgrades(UpgradeType upgradeType) {
		switch (upgradeType) {
		case UpgradeType.Accel:
			return GetUpgradesAccel();
		case UpgradeType.Speed:
			return GetUpgradesSpeed();
		case UpgradeType.Brake:
			return GetUpgradesBrakes();
		}
		return 0;
	}
	
	//---------------------------------------------------------------
	private int GetUpgradesAccel() {
		string key = GetUpgradeStorageKey (UpgradeType.Accel);
		int iNeu = GetUpgradeObfuscator(UpgradeType.Accel);
		int upgradesAccel = GameEngineSingleton <GameProfile>.Instance.GetDeObfuscatedStorageInt(key, stdUpgradesAccel, iNeu);
		// A stored value above the asset maximum is capped when read, without rewriting storage,
		// so lowering a max in the asset also limits existing saves.
		if (upgradesAccel > maxUpgradesAccel) {
			upgradesAccel = maxUpgradesAccel;
		}
		return upgradesAccel;
	}
	
	//---------------------------------------------------------------
	private int GetUpgradesSpeed() {
		string key = GetUpgradeStorageKey (UpgradeType.Speed);
		int iNeu = GetUpgradeObfuscator(UpgradeType.Speed);
		int upgradesSpeed = GameEngineSingleton <GameProfile>.Instance.GetDeObfuscatedStorageInt(key, stdUpgradesSpeed, iNeu);
		if (upgradesSpeed > maxUpgradesSpeed) {
			upgradesSpeed = maxUpgradesSpeed;
		}
		return upgradesSpeed;
	}
	
	//---------------------------------------------------------------
	private int GetUpgradesBrakes() {
		string key = GetUpgradeStorageKey (UpgradeType.Brake);
		int iNeu = GetUpgradeObfuscator(UpgradeType.Brake);
		int upgradesBrake = GameEngineSingleton <GameProfile>.Instance.GetDeObfuscatedStorageInt(key, stdUpgradesBrakes, iNeu);
		if (upgradesBrake > maxUpgradesBrakes) {
			upgradesBrake = maxUpgradesBrakes;
		}
		return upgradesBrake;
	}

	//---------------------------------------------------------------
	public bool CanIncreaseUpgrade(UpgradeType upgradeType) {
		switch (upgradeType) {
		case UpgradeType.Accel:
			return (GetUpgradesAccel() < maxUpgradesAccel);
		case UpgradeType.Speed:
			return (GetUpgradesSpeed() < maxUpgradesSpeed);
		case UpgradeType.Brake:
			return (GetUpgradesBrakes() < maxUpgradesBrakes);
		}
		return false;
	}
	
	//---------------------------------------------------------------
	public int IncreaseUpgrades(UpgradeType upgradeType) {
		switch (upgradeType) {
		case UpgradeType.Accel:
			return IncreaseUpgradeAccel();
		case UpgradeType.Speed:
			return IncreaseUpgradeSpeed();
		case UpgradeType.Brake:
			return IncreaseUpgradeBrakes();
		}
		return 0;
	}
	
	//---------------------------------------------------------------
	public int IncreaseUpgradeAccel() {
		string key = GetUpgradeStorageKey (UpgradeType.Accel);
		int iNeu = GetUpgradeObfuscator(UpgradeType.Accel);
		// Reads the uncapped stored value. The method returns the new count after an increment, or
		// the unchanged stored value when it is already at or above the max.
		int upgradesAccel = GameEngineSingleton <GameProfile>.Instance.GetDeObfuscatedStorageInt(key, stdUpgradesAccel, iNeu);

		if (upgradesAccel < maxUpgradesAccel) {
			upgradesAccel++;
			GameEngineSingleton <GameProfile>.Instance.ObfuscateAndSetStorageInt(key, upgradesAccel, iNeu, true);
		}
		return upgradesAccel;
	}
	
	//---------------------------------------------------------------
	public int IncreaseUpgradeSpeed() {
		string key = GetUpgradeStorageKey (UpgradeType.Speed);
		int iNeu = GetUpgradeObfuscator(UpgradeType.Speed);
		int upgradesSpeed = GameEngineSingleton <GameProfile>.Instance.GetDeObfuscatedStorageInt(key, stdUpgradesSpeed, iNeu);

		if (upgradesSpeed < maxUpgradesSpeed) {
			upgradesSpeed++;
			GameEngineSingleton <GameProfile>.Instance.ObfuscateAndSetStorageInt(key, upgradesSpeed, iNeu, true);
		}
		return upgradesSpeed;
	}
	
	//---------------------------------------------------------------
	public int IncreaseUpgradeBrakes() {
		string key = GetUpgradeStorageKey (UpgradeType.Brake);
		int iNeu = GetUpgradeObfuscator(UpgradeType.Brake);
		int upgradesBrakes = GameEngineSingleton <GameProfile>.Instance.GetDeObfuscatedStorageInt(key, stdUpgradesBrakes, iNeu);

		if (upgradesBrakes < maxUpgradesBrakes) {
			upgradesBrakes++;
			GameEngineSingleton <GameProfile>.Instance.ObfuscateAndSetStorageInt(key, upgradesBrakes, iNeu, true);
		}
		return upgradesBrakes;
	}

	//---------------------------------------------------------------
	public bool CanUse() {
		// IsUnlocked already checks AlwaysUnlocked, so this gives the same result as IsUnlocked().
		return (AlwaysUnlocked || IsUnlocked());
	}
	
	//---------------------------------------------------------------
	public bool CanAffordNextUpgrade(UpgradeType upgradeType, VehicleType vehicleType) {
		int coins = GameEngineSingleton<GameProfile>.Instance.GetCoins();
		if (CanIncreaseUpgrade(upgradeType)) {
			// The cost of the next level is looked up from the current count, using the vehicle
			// type passed in by the caller.
			int nextValue = GameEngineSingleton<GameProfile>.Instance.GetCostsForNextUpgrade(upgradeType, GetUpgrades(upgradeType), vehicleType);;
			// An upgrade is affordable when its cost is at most the coin balance, so exact coins
			// are enough.
			if (nextValue <= coins) {
				return true;
			}
		}
		return false;
	}
	
	//---------------------------------------------------------------
	public bool CanAffordAnyUpgrade(VehicleType vehicleType) {
		// Checks Accel, then Speed, then Brake, and stops at the first affordable one.
		if (CanAffordNextUpgrade (UpgradeType.Accel, vehicleType)) {
			return true;
		} else if (CanAffordNextUpgrade (UpgradeType.Speed, vehicleType)) {
			return true;
		} else if (CanAffordNextUpgrade (UpgradeType.Brake, vehicleType)) {
			return true;
		}
		return false;
	}
}

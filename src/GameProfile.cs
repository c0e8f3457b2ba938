/*
 * Holds game-wide state for the profile singleton: definitions, upgrade cost tables, coins,
 * insurance, per-level statistics and interstitial settings. Coins and level statistics are stored
 * in the storage plist as integers multiplied by a factor, and are divided by that factor when
 * read. Adding coins depends on a cool-down. Awake starts it locked, UnlockCoinsIn reopens it, and
 * each AddCoins call lengthens it again. Insurance is kept as an in-memory number plus a plist
 * flag, and IsInsured checks both together.
 */
using UnityEngine;

using System.Collections.Generic;
using UnityEngine.UI;
using Rewired;

public class GameProfile : GameEngineGameProfile<GameProfile> 
{
    [Header("Game specific configuration")]
    [Space(20)]
	[Header("Definitions")]
	public List<GameEngineItemDefinition> inappDefinitions;
	public List<GameEngineItemDefinition> rewardDefinitions;
	public List<GameModeDefinition> gameModeDefinitions;
	public List<GameModeDefinition> onlineGameModeDefinitions;
	public List<LevelDefinition> levelDefinitions;
	
	public List<Level> levels;
	
	public int[] upgradeCostsAccel______ = { 25, 50,   0, 250, 500,    0, 2500, 5000, 7500 , 10000 };
	public int[] upgradeCostsSpeed_______ = { 25,  0, 100, 250, 500, 1000, 2500,    0, 7500 , 10000 };
	public int[] upgradeCostsBrakes_______= {  0, 50, 100, 250,   0, 1000,    0, 5000, 7500 , 10000 };
	
	[HideInInspector]
	public string returnToMenuAfterGame;
	
	/// <summary>
	/// coinTimer is the realtime start of the coin cool-down and secondsBeforeAllowAddCoins is its
	/// length; ForbidAddCoins compares their sum with the current time.
	/// </summary>
	float coinTimer;
	float secondsBeforeAllowAddCoins;
	
	public bool isMultiplayer;
	public bool demo;
	public bool isSubmittingScore;

	int insuranceValue;														
	public int consecutiveCrashes;
	
	public string selectedOpponentScene;
	public int players;
	
	[System.NonSerialized]
	[HideInInspector]
	public List<string> tips;
	
	public RankDefinition rankDefinition;
	public CountryFlags countryFlags;
	public Level selectedLevel;
	public EventReason selectedEventReason;
	public MatchResult matchResults;
	public EventConfiguration selectedEventConfiguration;
	
	public bool startedLevelScene;
	public bool refundDisconnectDisabled;
	public MultiplayerResult multiplayerResult;
	
	#region Obfuscated Datatypes
	enum CalculationType
	{
		Match,
		Division,
		Event,
		None,
	}
	#endregion

	/// <summary>
	/// Starts the cool-down now. AddCoins is refused until secondsBeforeAllowCoins of real time
	/// have passed, and Goal passes 0, which opens it at once.
	/// </summary>
	public void UnlockCoinsIn(float secondsBeforeAllowCoins)
	{
		coinTimer = Time.realtimeSinceStartup;
		secondsBeforeAllowAddCoins = secondsBeforeAllowCoins;
	}

	/// <summary>
	/// Builds a new ten-entry cost table on each call, and the Speed and Brake tables depend on the
	/// vehicle type. Any other upgrade type leaves the result null.
	/// </summary>
	public int[] GetUpgradeArray(UpgradeType upgradeType, VehicleType vehicleType)
	{
		int[] upgradeArray = null;
		switch(upgradeType)
		{
		case UpgradeType.Accel:
			{
				upgradeArray = new int[] { 50, 0, 250, 500, 1000, 2500, 0, 7500, 10000, 15000};
				break;
			}
		case UpgradeType.Speed:
			{
				if(vehicleType == VehicleType.Vespa)
				{
					upgradeArray = new int[] { 0, 0, 250, 500, 0, 2500, 5000, 7500, 10000 , 15000};
				}else
				{
					upgradeArray = new int[] { 0, 100, 250, 500, 0, 2500, 5000, 7500, 10000 , 15000};
				}
				break;
			}
		case UpgradeType.Brake:
			{
				if(vehicleType == VehicleType.MotoX)
				{
					upgradeArray = new int[] { 0, 100, 250, 0, 1000, 2500, 5000, 7500, 10000 , 15000};
				}else
				{
					upgradeArray = new int[] { 50, 100, 0, 500, 1000, 2500, 5000, 7500, 0 , 15000};
				}
				break;
			}
		}
		return upgradeArray;
	}
	
	/// <summary>
	/// upgradesDone is used directly as the index. With ten entries, 0 to 9 return a cost and 10 or
	/// more return Defs.kFullyUpgraded; for example, Accel with 2 upgrades done costs 250.
	/// </summary>
	public int GetCostsForNextUpgrade(UpgradeType upgradeType, int upgradesDone, VehicleType vehicleType)
	{
		int nextUpgradeNr = upgradesDone;
		int[] upgradeCostsArray = this.GetUpgradeArray(upgradeType, vehicleType);
		
		if(nextUpgradeNr >= upgradeCostsArray.Length)
		{
			return Defs.kFullyUpgraded;
		}
		return upgradeCostsArray[nextUpgradeNr];
	}

	public int GetDeObfuscatedStorageInt(string key, int defaultValue, int obfuscator = 0)
	{		
		if(obfuscator == 0)
		{
			obfuscator = key[0] % 9;
		}
		
		if(obfuscator <= 0)
		{
			obfuscator = Defs.kObfuscator;
		}
		
		// The default is scaled too, so dividing returns defaultValue unchanged. Integer division
		// truncates stored values that are not multiples.
		int value = GameEngineStorage.Instance.plist.getInt(key, defaultValue * obfuscator);
		value = value / obfuscator;
		return value; 
	}

	/// <summary>
	/// Stores the value times the factor and by default saves storage at once; pass save false to
	/// skip the save. With factor 7, storing 12 writes 84, which the reader divides back to 12.
	/// </summary>
	public void ObfuscateAndSetStorageInt(string key, int value, int obfuscator = 0, bool save = true)
	{
		if(obfuscator == 0)
		{
			obfuscator = key[0] % 9;
		}
		
		if(obfuscator <= 0)
		{
			obfuscator = Defs.kObfuscator;
		}
		
		value = value * obfuscator;
		
		GameEngineStorage.Instance.plist.setInt(key, value);
        if (save)
        {
            GameEngineStorage.Instance.Save();
        }
	}

	//Forbids adding coins while the cool-down time hasn't passed yet.
	public bool ForbidAddCoins()
	{
		float currentTime = Time.realtimeSinceStartup;
		float coinCoolDownTime = coinTimer + secondsBeforeAllowAddCoins;
		// With coinTimer 100 and a length of 6666666, every time before 6666766 is refused. After
		// UnlockCoinsIn(0) the check turns false at once.
		return currentTime < coinCoolDownTime;
	}

	/// <summary>
	/// Coins are added only while the cool-down is open. Either way, its length is then set to a
	/// random 10000 to 24999 seconds. Because coinTimer is not reset, that length is counted from
	/// the last UnlockCoinsIn.
	/// </summary>
	public void AddCoins(int coins)
	{
		if(ForbidAddCoins() == false)
		{
			int existingCoins = GetCoins();
			existingCoins += coins;
			ObfuscateAndSetStorageInt(Defs.kKeyCoins, existingCoins);
		}	

		secondsBeforeAllowAddCoins = Random.Range(10000, 25000);
	}

	/// <summary>
	/// This is not gated by the cool-down and has no lower bound, so the stored balance can drop
	/// below zero.
	/// </summary>
	public void SubtractCoins(int coins)
	{
		int existingCoins = GetCoins();
		existingCoins -= coins;
		ObfuscateAndSetStorageInt(Defs.kKeyCoins, existingCoins);
	}

	public int GetCoins()
	{
		return GetDeObfuscatedStorageInt(Defs.kKeyCoins, 0);
	}
	
	public bool HasCoins(int coins)
	{
		return GetCoins() >= coins;
	}

	void Awake()
	{
		//Ensuring that there is 1 player always by default otherwise some methods might goof up the first time
		this.players = 1;
		
		tips = new List<string>();

		matchResults = new MatchResult();
		
		ApplyPatch();
		
		// Coin adding stays blocked from startup until UnlockCoinsIn is called.
		LockCoins();
		
		string[] commandLineArguments = System.Environment.GetCommandLineArgs();
		if(commandLineArguments != null)
		{
			foreach(string argument in commandLineArguments)
			{
				// Autoplay turns on only for an argument that equals "AutoPlay" exactly.
				if(argument == "AutoPlay")
				{
					Autoplay.Instance.EnableAutoplay();					
				}
			}
		}

		Items.Initialize();
	}
	
	/// <summary>
	/// 6666666 seconds of real time is far longer than a session, so adding coins stays blocked
	/// until UnlockCoinsIn is called again.
	/// </summary>
	public void LockCoins()
	{
		UnlockCoinsIn(6666666f);
	}
	
	public void ApplyPatch()
	{
	}
	
	void OnApplicationPause(bool pauseState)
	{
	}
	
	void OnApplicationFocus(bool focusState)
	{
	}
	
	void OnApplicationQuit()
	{
	}
	
	/// <summary>
	/// Linear search that returns the first definition with a matching name, or null if none
	/// matches.
	/// </summary>
	public GameModeDefinition GetGameModeDefinitionWithName(string name)
	{
		foreach(GameModeDefinition gameModeDefinition in this.gameModeDefinitions)
		{
			if(gameModeDefinition.name == name)
			{
				return gameModeDefinition;
			}
		}
		return null;
	}

	/// <summary>
	/// Linear search that returns the first definition for the given mode, or null if none matches.
	/// </summary>
	public GameModeDefinition GetGameModeDefinition(GameMode gameMode)
	{
		foreach(GameModeDefinition gameModeDefinition in this.gameModeDefinitions)
		{
			if(gameModeDefinition.gameMode == gameMode)
			{
				return gameModeDefinition;
			}
		}
		return null;
	}

	public void LoadGameOptionsForGameMode(GameModeDefinition gameMode)
	{
	}
	
	public void SaveGameOptionsForGameMode(GameModeDefinition gameMode)
	{
		GameEngineStorage.Instance.Save();
	}
	
	/// <summary>
	/// Treats zero as unset: (0, 5) returns 5, while (3, 5) returns 3.
	/// </summary>
	public static float GetCloudValue(float value, float defValue)
	{
		return (value == 0f ? defValue : value);
	}
	
	public static int GetCloudValue(int value, int defValue)
	{
		return (value == 0 ? defValue : value);
	}
	
	public void SendGameAnalytics(string action)
	{
	}
	
	/// <summary>
	/// Replaces every "Guest" in the name, case-sensitively, so "Guest123" becomes "Biker123".
	/// </summary>
	public string GetDisplayName(string playfabAccountName)
	{
		return playfabAccountName.Replace("Guest", "Biker");
	}
	
	#region Level and statistics
	
	/// <summary>
	/// The factor is levelNr + 1, so level 0 uses 1 and level 4 uses 5. For levels from 0 up this
	/// stays positive, so the key-based fallback is not used.
	/// </summary>
	public int GetLevelObfuscator(int levelNr)
	{
		return levelNr+1;
	}
	
	public string GetLevelStorageKey(int levelNr)
	{
		return "lv_"+levelNr;
	}
	
	/// <summary>
	/// Level 2 is stored under "lv_2" with factor 3, so a value of 40 is written as 120.
	/// </summary>
	public void SaveLevelStatisticValue(int levelNr, int statisticValue)
	{
		string levelKey = GetLevelStorageKey(levelNr);
		int levelObfuscator = GetLevelObfuscator(levelNr);
		ObfuscateAndSetStorageInt(levelKey, statisticValue, levelObfuscator);
	}
	
	public int GetLevelStatisticValue(int levelNr)
	{
		string levelKey = GetLevelStorageKey(levelNr);
		int levelObfuscator = GetLevelObfuscator(levelNr);
		return GetDeObfuscatedStorageInt(levelKey, 0, levelObfuscator);
	}
	
	public string GetLevelStatisticName(int levelNr)
	{
		return "Level"+levelNr;
	}
	
	#endregion
	
	#region Perks

	public void ActivateInsurance()
	{
		// Random.Range with ints excludes the upper bound, so the multiplier is 2 to 16. Storage
		// is not saved here.
		int insurance = Random.Range(2, 17);
		insurance *= Defs.kInsuranceObfuscator;
		insuranceValue = insurance;
		
		// Also store in plist to save on app shutdown
		GameEngineStorage.Instance.plist.setBool(Defs.kKeyInsuranceActive, true);
	}

	public void ResetInsurance()
	{
		// The upper bound is excluded, so the value is -10 to 2, which is always below 3.
		insuranceValue = Random.Range(-10, 3);
		
		// Also store in plist to save on app shutdown
		GameEngineStorage.Instance.plist.setBool(Defs.kKeyInsuranceActive, false);
	}	

	public bool IsInsured()
	{
		// Returns false when the value is below 3, or when it is not a multiple of the factor
		// while the plist flag is true. With factor 5 and a draw of 4, the value 20 passes both
		// tests and the method returns true. After ResetInsurance the value is below 3, so it
		// returns false.
		if(insuranceValue < 3 || (insuranceValue % Defs.kInsuranceObfuscator != 0 && GameEngineStorage.Instance.plist.getBool(Defs.kKeyInsuranceActive, false)))
		{
			return false;
		}
		return true;
	}

	#endregion
	
	#region Rating and interstitials helpers
	
	public int IncreasePlayedGames()
	{
		// Adds one to the stored played-games count and returns addInt's result.
		return GameEngineStorage.Instance.plist.addInt(Defs.kKeyPlayedGames, 1);
	}
	
	public int GetGamesBeforeInterstitial()
	{
		// Uses the title-data value whenever the user is logged in and interstitial data exists,
		// even if it is zero; otherwise it returns Defs.kDefaultGamesBeforeInterstitials.
		if(PlayerAccount.Instance.IsUserLoggedIn() && PlayerAccount.Instance.titleData != null)
		{
			if(PlayerAccount.Instance.titleData.Interstitials != null)
			{
				return PlayerAccount.Instance.titleData.Interstitials.MinGamesBeforeInterstitial;
			}
		}
		return Defs.kDefaultGamesBeforeInterstitials;
	}
	
	public int GetInterstitialModulo()
	{
		if(PlayerAccount.Instance.IsUserLoggedIn() && PlayerAccount.Instance.titleData != null)
		{
			if(PlayerAccount.Instance.titleData.Interstitials != null)
			{
				// Unlike the games count, a modulo of zero or less from title data is ignored, so
				// 0 falls back to Defs.kDefaultInterstitialModulo.
				if(PlayerAccount.Instance.titleData.Interstitials.InterstitialModulo > 0)
				{
					return PlayerAccount.Instance.titleData.Interstitials.InterstitialModulo;
				}
			}
		}
		return Defs.kDefaultInterstitialModulo;
	}

	#endregion 
}

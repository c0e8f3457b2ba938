/*
 * Plain data classes for the game's title data, grouped by section, such as matchmaking rules,
 * events, offers, privacy policy and level settings. PlayerAccountTitleData extends the base title
 * data with several of these sections and looks up a level's target time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



public class PlayerAccountTitleDataRanking
{
    public string StatisticName;
    public string Name;
    public string Type;
    public string Info;
    public string Header;
  
}

public class PlayerAccountTitleDataRankings
{
    public List<PlayerAccountTitleDataRanking> Statistics;
}

public class PlayerAccountTitleDataMatchRankingRule
{
    public int RankMin;
    public int RankMax;
    public List<string> Events;
    public int RangeMin;
    public int RangeMax;
    public int TimeoutInSeconds;
}

public class PlayerAccountTitleDataMatchRanking
{
    public float EquipmentLevelFactor;
    public List<PlayerAccountTitleDataMatchRankingRule> Rules;
}

public class PlayerAccountTitleDataEvent
{
    public int prize;
    public int fee;
    public int xpWin;
    public int xpLose;
    public int rank;
    public bool disabled;
    public string promotionText;
    public string promotionTime;
}

public class PlayerAccountTitleDataGameMode
{
    public string promotionText;
    public string promotionTime;
}

public class PlayerAccountTitleDataOffers
{
    public int OfferButtonSwitchDelay = 0;
}

public class PlayerAccountPrivacyPolicy
{
    public string Text;
    public string Version;
    public bool ShowHint = false;
    public bool MustAccept = false;
    public bool Show;
}

public class PlayerAccountTitleDataGameConfiguration
{
    public bool ForceFacebookSDKAndroidTVEnable;
    public bool ForceFacebookSDKAndroidTVDisable;
    public bool ForceFacebookSDKEnable;
    public bool ForceFacebookSDKDisable;
}

public class PlayerAccountTitleDataUpgradeCosts
{
    public List<int> Costs;
}

public class PlayerAccountUpgradePrizes
{
    PlayerAccountTitleDataUpgradeCosts Accel;
    PlayerAccountTitleDataUpgradeCosts Speed;
    PlayerAccountTitleDataUpgradeCosts Brakes;
}

public class PlayerAccountTitleDataMatchMakerRule
{
    public string Type;
    public int[] Range;
    public int Time;
    public bool isHosting;
    public float hostingTime;

    /// <summary>
    /// A rule built without data has an empty type, a range of [0, 0] and Time -1.
    /// </summary>
    public PlayerAccountTitleDataMatchMakerRule()
    {
        Type = String.Empty;
        Range = new int[2];
        Range[0] = 0;
        Range[1] = 0;
        Time = -1;
    }
}

public class PlayerAccountTitleDataMatchMaker
{
    public List<PlayerAccountTitleDataMatchMakerRule> Rules;
}

public class LevelConfigurations
{
    public List<LevelConfiguration> Configurations;
}

public class LevelConfiguration
{
    public int LevelNr;
    public float TargetTime;
}

public class InterstitialConfiguration
{
    public int MinGamesBeforeInterstitial;
    public int InterstitialModulo;
}

public class PlayerAccountTitleData : GameEnginePlayerAccountTitleData
{
    public LevelConfigurations Levels;
    public PlayerAccountTitleDataOffers Offers;
    public PlayerAccountTitleDataGameConfiguration GameConfiguration;
    public PlayerAccountPrivacyPolicy PrivacyPolicy;
    public InterstitialConfiguration Interstitials;
    public PlayerAccountTitleDataMatchMaker MatchMaker;

    public override void OnTitleDataReceived()
    {
        base.OnTitleDataReceived();        
    }

    /// <summary>
    /// Returns the target time of the first configuration whose LevelNr matches. Returns -1 when
    /// Levels is null or nothing matches, for example level 7 when only levels 1 to 5 are
    /// configured.
    /// </summary>
    public float GetTargetTimeForLevelNr(int levelNr)
    {
        if (Levels != null)
        {
			foreach (var entry in Levels.Configurations)
			{
				if (entry.LevelNr == levelNr)
				{
					return entry.TargetTime;
				}
			}
        }

		return -1.0f;
    }
}

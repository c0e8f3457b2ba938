/*
 * Exposes a player's stats as properties that read values from the PlayerAccount singleton on each
 * access, passing this profile and 0 as the default for statistics. It also keeps the list of
 * finished event IDs. That list is rebuilt whenever UpdateLocalUserReadOnly runs, and DidPlayEvent
 * checks whether a given event is in it.
 */
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;
using System.Collections.Generic;
using UnityEngine;


public class PlayerAccountProfile : GameEnginePlayerAccountProfile
{
    public PlayerAccountProfile(bool _isLocalUser = false) : base(_isLocalUser)
    {
    }

    public int xp
    {
        get
        {
            return (GameEngineSingleton<PlayerAccount>.Instance.GetPlayerStatisticValue("XP", 0, this));
        }
    }

    public int rank
    {
        get
        {
            // Rank is computed from xp through the game's rank definition on each read, not
            // stored.
            return (GameEngineSingleton<GameProfile>.Instance.rankDefinition.GetRankInfo(xp).rank);
        }
    }

    public int coins
    {
        get
        {
            return (GameEngineSingleton<PlayerAccount>.Instance.GetVirtualCurrencyBalance("CN", this));
        }
    }

    public int cash
    {
        get
        {
            return (GameEngineSingleton<PlayerAccount>.Instance.GetVirtualCurrencyBalance("CA", this));
        }
    }

    public int winsTotal
    {
        get
        {
            return (GameEngineSingleton<PlayerAccount>.Instance.GetPlayerStatisticValue("Wins", 0, this));
        }
    }

    public int wonTournaments
    {
        get
        {
            // Sums weekly, daily and league tournament wins: 2, 1 and 0 give 3.
            return (GameEngineSingleton<PlayerAccount>.Instance.GetPlayerStatisticValue("WonWeeklyTournaments", 0, this) + GameEngineSingleton<PlayerAccount>.Instance.GetPlayerStatisticValue("WonDailyTournaments", 0, this) + GameEngineSingleton<PlayerAccount>.Instance.GetPlayerStatisticValue("WonLeagueTournaments", 0, this));
        }
    }

    public int wonEvents
    {
        get
        {
            return (GameEngineSingleton<PlayerAccount>.Instance.GetPlayerStatisticValue("WonEvents", 0, this));
        }
    }

    public int goals
    {
        get
        {
            return (GameEngineSingleton<PlayerAccount>.Instance.GetPlayerStatisticValue("Goals", 0, this));
        }
    }

    public int lossesTotal
    {
        get
        {
            return (GameEngineSingleton<PlayerAccount>.Instance.GetPlayerStatisticValue("Loses", 0, this));
        }
    }

    public int wonCoinsTotal
    {
        get
        {
            return (GameEngineSingleton<PlayerAccount>.Instance.GetPlayerStatisticValue("WonCoinsTotal", 0, this));
        }
    }

    public override void UpdateLocalUserReadOnly(Dictionary<string, UserDataRecord> _userReadOnlyData)
    {
        base.UpdateLocalUserReadOnly(_userReadOnlyData);

        // Reset before parsing, so a missing FinishedEventsUniqueID entry leaves an empty list
        // rather than the previous one.
        finishedEvents = new List<string>();

        // Finished Events

        var eventsString = GameEngineSingleton<PlayerAccount>.Instance.GetLocalReadOnlyUserData("FinishedEventsUniqueID", this);
        if (eventsString != null)
        {
            // The stored value is a JSON array of event ID strings.
            finishedEvents = PlayFab.Json.JsonWrapper.DeserializeObject<List<string>>(eventsString);
        }
    }

    public List<string> finishedEvents;

    /// <summary>
    /// Exact, case-sensitive match against finishedEvents. Needs UpdateLocalUserReadOnly to have
    /// run, since the list is null until then.
    /// </summary>
    public bool DidPlayEvent(string uniqueEventID)
    {
        foreach (string finishedEvent in finishedEvents)
        {
            if (finishedEvent == uniqueEventID)
            {
                return true;
            }
        }

        return false;
    }
}

/*
 * Extends the generic player account with this game's server calls and spin-wheel state. Match and
 * event entry go through cloud scripts that take a fee and the CN currency code. Those scripts
 * report insufficient funds with an InsufficientFunds key in the result arguments. Spin state
 * lives in spinConfigurations, which is reset to a default on each refresh and then filled from
 * the Spins JSON the server returns. Login, purchases and notification checks trigger that
 * refresh, and SpinCanSpin and SpinGetSpinnable read it, preferring premium over free.
 */
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;
using System;
using System.Collections.Generic;
using UnityEngine;


public class PlayerAccount : GameEnginePlayerAccount<PlayerAccount>
{
    bool sendingActive = false;

    public PlayerAccountSpinConfigurations spinConfigurations;

    public override void Awake()
    {
        // Ensures spinConfigurations is non-null from the start, since SpinCanSpin and
        // SpinGetSpinnable dereference it without checks.
        spinConfigurations = new PlayerAccountSpinConfigurations();

        base.Awake();
    }

    public override void OnPlayerLoggedIn(GameEnginePlayerAccountLoginResult loginResult)
    {
        base.OnPlayerLoggedIn(loginResult);
    }

    public override void OnPlayerLogin(GameEnginePlayerAccountLoginResult result)
    {
        base.OnPlayerLogin(result);
        // Every login refreshes the spin configuration from the server.
        SpinUpdateConfigurations();
    }

    public override void OnAccountInfoUpdated()
    {
        base.OnAccountInfoUpdated();

        // Only for a logged-in user: analytics dimension 1 records Guest or Registered, and
        // dimension 2 the league name derived from the user's XP.
        if (GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn())
        {
            if (GameEngineSingleton<PlayerAccount>.Instance.IsGuest())
            {
                GameEngineSingleton<GameEngineAnalytics>.Instance.SetCustomDimension(1, "Guest");
            } else {
                GameEngineSingleton<GameEngineAnalytics>.Instance.SetCustomDimension(1, "Registered");
            }

            GameEngineSingleton<GameEngineAnalytics>.Instance.SetCustomDimension(2, GameEngineSingleton<GameProfile>.Instance.rankDefinition.GetRankInfo(GameEngineSingleton<PlayerAccount>.Instance.userProfile.xp).league.name);
        }
    }

    public override void OnUserDataReceived(Dictionary<string, UserDataRecord> userData, Dictionary<string, UserDataRecord> userReadOnlyData)
    {
        base.OnUserDataReceived(userData, userReadOnlyData);
    }

    #region Events

    /// <summary>
    /// Asks the server to check or charge the event fee. Any InsufficientFunds key, whatever its
    /// value, calls onInsufficientCoins with the fee; otherwise onReadyToStart runs. Script errors
    /// call _error only when it is supplied.
    /// </summary>
    public void PrepareStartEvent(EventConfiguration eventConfiguration, bool checkFundsOnly, Action onReadyToStart, System.Action<int> onInsufficientCoins, Action _error)
    {
        // Prepare Event Arguments

        var cloudScriptArguments = new Dictionary<string, object>() {
            { "Fee", eventConfiguration.Fee },
            { "Currency", "CN" },
            { "CheckFundsOnly", checkFundsOnly },
            { "Event", eventConfiguration.uniqueKey },
        };


        ExecuteCloudScript("PrepareStartEvent", cloudScriptArguments, (result, resultArguments) =>
        {
            if (resultArguments != null && resultArguments.ContainsKey("InsufficientFunds"))
            {
                onInsufficientCoins(eventConfiguration.Fee);
                return;
            }

            onReadyToStart();
        }, (errorCloudScript) =>
        {

            if (_error != null)
            {
                _error();
            }
        });
    }

    public void StartEvent(EventConfiguration eventConfiguration, NetworkPlayer opponentPlayer, EventReason eventReason, Action onReadyToStart, System.Action<int> onInsufficientCoins, Action _error)
    {
    }

    public void FinishedEvent(EventConfiguration eventConfiguration, MultiplayerResult multiplayerResult, bool doRefund, Action _result, Action _error)
    {
    }
    #endregion

    public override void OnCatalogItemsReceived()
    {
        GameEngineSingleton<Items>.Instance.OnCatalogItemsReceived();

        base.OnCatalogItemsReceived();
    }

    public override void ExecuteCloudScriptParseResultArguments(Dictionary<string, object> dictionary)
    {
        base.ExecuteCloudScriptParseResultArguments(dictionary);
    }

    public virtual void CheckNotifications()
    {
        // After the notification check, a spin refresh is tried only when spinning is not allowed
        // but the SF balance is positive. OnInventoryUpdated is then raised only if the refreshed
        // configuration allows a spin.
        CheckForNotifications(() =>
        {
            bool canSpin;
            int free;
            int premium;
            canSpin = SpinCanSpin(out free, out premium);
            if (!canSpin)
            {
                // If server is out of sync eg. user bought coins, try to fetch spins again

                if (GameEngineSingleton<PlayerAccount>.Instance.GetVirtualCurrencyBalance("SF", null) > 0)
                {
                    SpinUpdateConfigurations(() =>
                    {
                        canSpin = SpinCanSpin(out free, out premium);
                        if (canSpin)
                        {
                            OnInventoryUpdated();
                        }
                    }, null);
                }
            }
        });
    }

    public override void OnItemPurchased(GameEngineItemDefinition item)
    {
        base.OnItemPurchased(item);

        // Items flagged omitSpinUpdate skip the spin refresh after purchase.
        if (!item.omitSpinUpdate)
        {
            GameEngineSingleton<PlayerAccount>.Instance.SpinUpdateConfigurations();
        }
    }

    bool CanSend()
    {
        // True only when no send is marked active and a user is logged in.
        return !sendingActive && GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn();
    }

    /// <summary>
    /// Starts a match with a fixed fee of 0 in CN. An InsufficientFunds key passes the fee to
    /// onInsufficientCoins; otherwise onReadyToStartMatch runs when supplied. Server errors go to
    /// onFailedToStartMatch.
    /// </summary>
    public void StartMatch(Action onReadyToStartMatch = null, Action<int> onInsufficientCoins = null, Action<GameEnginePlayerAccountErrorExecuteCloudScript> onFailedToStartMatch = null)
    {
        // Returns before any server call when ErrorOnInvalidState reports an invalid state,
        // handing it the failure callback.
        if (ErrorOnInvalidState(onFailedToStartMatch)) { return; }

        var fee = 0;

        var cloudScriptArguments = new Dictionary<string, object>() {
            { "Fee", fee },
            { "Currency", "CN" },
        };

        GameEngineSingleton<PlayerAccount>.Instance.ExecuteCloudScript("StartMatch", cloudScriptArguments,
        (resultCloudScript, resultArguments) =>
        {
            if (resultArguments != null && resultArguments.ContainsKey("InsufficientFunds")) {
                onInsufficientCoins(fee);
                return;
            }
            
            if (onReadyToStartMatch != null)
            {
                if (fee > 0) {
                    GameEngineSingleton<GameEngineAnalytics>.Instance.VirtualCurrencyChanged(-fee, "CN", null, "Game", null);
                }
                
                onReadyToStartMatch();
            }
        }, (errorCloudScript) =>
        {
            if (onFailedToStartMatch != null)
            {
                onFailedToStartMatch(errorCloudScript);
            }
        });
    }

    /// <summary>
    /// Reports the end of a match with no arguments. _ok is called without a null check, so it must
    /// be supplied; _error is optional.
    /// </summary>
    public void FinishedMatch(Action _ok, Action _error)
    {
        var cloudScriptArguments = new Dictionary<string, object>() { };

        ExecuteCloudScript("FinishedMatch", cloudScriptArguments,
            (result, resultArguments) =>
            {
                _ok();

            }, (errorCloudScript) =>
            {
                if (_error != null)
                {
                    _error();
                }
            });
    }

    public int GetMaxStoreFrames(string levelName)
    {
		return 0;
    }

    int LimitXP(int rank, int xp)
    {
		return 0;
    }

    #region Spin Wheel

    public static event Action onSpinWheelConfigurationReceived;

    public void SpinUpdateConfigurations(Action _result = null, Action<GameEnginePlayerAccountErrorExecuteCloudScript> _error = null)
    {
        // Resets to defaults, where neither configuration can spin, before the request. If no user
        // is logged in, it stays that way and neither callback runs.
        spinConfigurations = new PlayerAccountSpinConfigurations();

        if (IsUserLoggedIn()) {
            if (ErrorOnInvalidState(_error)) { return; }

        
            GameEngineSingleton<PlayerAccount>.Instance.ExecuteCloudScript("UpdateSpins", null,
                (resultCloudScript, resultArguments) =>
                {
                    // A result without a Spins key leaves the default configuration in place but
                    // still calls _result.
                    if (resultArguments.ContainsKey("Spins"))
                    {
                        SpinGotConfiguration(resultArguments["Spins"].ToString());
                    }

                    if (_result != null)
                    {
                        _result();
                    }
                }, (errorCloudScript) =>
                {
                    if (_error != null)
                    {
                        _error(errorCloudScript);
                    }
                });
        }
    }

    /// <summary>
    /// Upon watching a Video Reward with rewardID 'Spin', this is called. Updates the spin wheel configuration.
    /// </summary>
    /// <param name="_result">On ok</param>
    /// <param name="_error">On error</param>
    public void SpinWatchedVideo(Action _result = null, Action<GameEnginePlayerAccountErrorExecuteCloudScript> _error = null)
    {
        // Unlike SpinUpdateConfigurations, this neither resets the configuration first nor checks
        // login or state, so after a failure the previous configuration stays.
        GameEngineSingleton<PlayerAccount>.Instance.ExecuteCloudScript("UpdateSpinsVideoWatched", null,
                (resultCloudScript, resultArguments) =>
                {
                    if (resultArguments.ContainsKey("Spins"))
                    {
                        SpinGotConfiguration(resultArguments["Spins"].ToString());
                    }

                    if (_result != null)
                    {
                        _result();
                    }
                }, (errorCloudScript) =>
                {
                    if (_error != null)
                    {
                        _error(errorCloudScript);
                    }
                });
    }
    
    public void SpinGotConfiguration(string json)
    {

        // Empty JSON, or JSON that deserializes to null, ends with a fresh default, so
        // spinConfigurations is never null after this.
        if (String.IsNullOrEmpty(json))
        {
            spinConfigurations = null;
        } else
        {
            spinConfigurations = JsonWrapper.DeserializeObject<PlayerAccountSpinConfigurations>(json);
        }

        if (spinConfigurations == null)
        {
            spinConfigurations = new PlayerAccountSpinConfigurations();
        }
    }

    public bool SpinCanSpin(out int freeSpins, out int premiumSpins)
    {
        // Both out values are filled from the SF and SP balances on every call. The return value
        // depends only on the two configurations' CanSpin flags.
        freeSpins = GameEngineSingleton<PlayerAccount>.Instance.GetVirtualCurrencyBalance("SF", null);
        premiumSpins = GameEngineSingleton<PlayerAccount>.Instance.GetVirtualCurrencyBalance("SP", null);

        if (spinConfigurations.Premium.CanSpin)
        {
            return true;
        } else if (spinConfigurations.Free.CanSpin)
        {
            return true;
        } 

        return false;
    }

    public PlayerAccountSpinConfiguration SpinGetSpinnable()
    {
        // Premium wins when both can spin. Returns null when neither can, so callers must check.
        if (spinConfigurations.Premium.CanSpin)
        {
            return spinConfigurations.Premium;
        } else if (spinConfigurations.Free.CanSpin)
        {
            return spinConfigurations.Free;
        }

        return null;
    }

    #endregion
}

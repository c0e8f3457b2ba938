/*
 * Fronts the game's ad system. Every public call checks for the adapter created in Awake and
 * forwards to it. The adapter reports the ad lifecycle back through the Will/Did and completion
 * methods here, and those methods raise static events. A rewarded video or offerwall call stores
 * the caller's callback in a static event field before showing. The field is cleared if showing
 * fails, and again after the completion method invokes it, so each successful show pays out at
 * most once. An offerwall poll runs on a repeating timer but does nothing while pauseOfferwall is
 * set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Prefab]
public class GameEngineAds : GameEngineSingleton<GameEngineAds>
{
    public GameObject gameEngineBannerCanvasPrefab = null;
    public GameObject gameEngineInterstitialCanvasPrefab = null;
    public GameObject gameEngineRewardedInterstitialCanvasPrefab = null;

    /// <summary>
    /// ShowRewardedVideo assigns this field rather than adding to it, so only the latest caller's
    /// callback is pending.
    /// </summary>
    public static event Action OnRewardedInterstitialComplete;

    public static event Action<string, string, int> OnOfferwallComplete;

    public static event Action OnAdBannerChanged;
    public static event Action OnShowInterstitial;
    public static event Action OnHideInterstitial;
    public static event Action OnShowOfferwall;
    public static event Action OnHideOfferwall;

    /// <summary>
    /// Awake sets this again, so CheckOfferwall returns early until other code clears it.
    /// </summary>
    public bool pauseOfferwall = true;

    GameEngineAdsAdapter adapter;
    private bool allowRewardedAsInterstitial = false;
    private void Awake()
    {
        adapter = new GameEngineAdsAdapterAppMediation();
        pauseOfferwall = true;
        // Calls CheckOfferwall by name every 5 seconds, first 5 seconds after Awake; renaming that
        // method stops the polling.
        InvokeRepeating("CheckOfferwall", 5, 5);
    }

    public void ShouldShowInterstitial(string location, Action<bool> onShowInterstitial, Action onShouldNotShowInterstitial = null)
    {
    }
    public string GetTimeStringFor(float seconds)
    {
        if (seconds >= 3600)
        {
            // 5400 seconds is 1.5 hours, which Mathf.Round sends to the even 2, giving "2 hours";
            // 9000 seconds (2.5) also gives "2 hours".
            int hours = (int)Mathf.Round(seconds / 3600.0f);
            if (hours == 1) return "1 hour";
            return hours + " hours";
        }
        else if (seconds >= 60)
        {
            // 3599 seconds is 59.98 minutes and rounds to "60 minutes", since the hour branch
            // starts only at 3600.
            int minutes = (int)Mathf.Round(seconds / 60.0f);
            if (minutes == 1) return "1 minute";
            return minutes + " minutes";
        }
        // Anything below 60 seconds, zero and negative values included, reports one minute.
        return "1 minute";
    }
    public bool ShowInterstitial(string tag)
    {
        if (adapter == null) return false;

        bool didShowInterstitial = adapter.ShowInterstitial(tag);
        // A missed interstitial falls back to a rewarded video with no reward callback, but only
        // when allowRewardedAsInterstitial is set.
        if (!didShowInterstitial && allowRewardedAsInterstitial)
        {
            didShowInterstitial = ShowRewardedVideo(null);
        }
        return didShowInterstitial;
    }
    public bool ShowVideo()
    {
        if (adapter == null) return false;

        return adapter.ShowVideo(GameEngine.Instance.location);
    }
    public bool ShowRewardedVideo(Action action)
    {
        if (adapter == null) return false;

        OnRewardedInterstitialComplete = action;
        if (!adapter.ShowRewardedVideo(GameEngine.Instance.location))
        {
            // Cleared so a later completion from the adapter cannot run this caller's callback for
            // an ad that never showed.
            OnRewardedInterstitialComplete = null;
            return false;
        }
        return true;
    }
    public bool IsRewardedVideoAvailable()
    {
        if (adapter == null) return false;

        return adapter.IsRewardedVideoAvailable();
    }
    public void RewardedInterstitialComplete()
    {
        // When ShowInterstitial's fallback passed null, nothing is pending, so neither the cloud
        // script nor a callback runs.
        if (OnRewardedInterstitialComplete != null)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            PlayerAccount.Instance.ExecuteCloudScript("RewardedVideoWatched", data);
            OnRewardedInterstitialComplete();
            // Cleared after invoking so a repeated completion report does not pay out twice.
            OnRewardedInterstitialComplete = null;
        }
    }
    public bool GetCurrentBannerDimensions(ref Rect banner)
    {
        // Reset first so callers read an empty rect when there is no adapter.
        banner = Rect.zero;
        if (adapter == null) return false;

        return adapter.GetCurrentBannerDimensions(out banner);
    }
    public void WillShowInterstitial()
    {
        if (OnShowInterstitial != null)
        {
            OnShowInterstitial();
        }
    }

    public void WillHideInterstitial()
    {
        if (OnHideInterstitial != null)
        {
            OnHideInterstitial();
        }
    }

    public void DidShowInterstitial()
    {

    }

    public void WillShowOfferwall()
    {
        if (OnShowOfferwall != null)
        {
            OnShowOfferwall();
        }
    }
    public void WillHideOfferwall()
    {
        if (OnHideOfferwall != null)
        {
            OnHideOfferwall();
        }
    }

    public void FetchRewardedVideo()
    {
        if (adapter == null) return;

        adapter.FetchRewardedVideo();
    }
    public void FetchOfferwall()
    {
        if (adapter == null) return;

        adapter.FetchOfferwall();
    }
    public bool IsOfferwallAvailable()
    {
        if (adapter == null) return false;

        return adapter.IsOfferwallAvailable();
    }
    public bool ShowOfferwall(Action<string, string, int> action)
    {
        if (adapter == null) return false;

        OnOfferwallComplete = action;
        if (!adapter.ShowOfferwall(GameEngine.Instance.location))
        {
            Debug.Log("GameEngineAds: no offerwall available");
            OnOfferwallComplete = null;
            return false;
        }

        return true;
    }
    public void ForceHideBanner(bool forceHide)
    {
    }

    public void RewardOfferwall(string currencyID, string currencyName, int amount)
    {
        if (OnOfferwallComplete != null)
        {
            OnOfferwallComplete(currencyID, currencyName, amount);
        }
        // Cleared even when no callback was set, so each ShowOfferwall yields at most one reward.
        OnOfferwallComplete = null;
    }
    public void CheckOfferwall()
    {
        if (pauseOfferwall) return;
        if (PlayerAccount.Instance.IsUserLoggedIn() == false) return;
        if (adapter == null) return;

        adapter.CheckOfferwall("cn");
        adapter.CheckOfferwall("ca");
    }
}

/*
 * Connects GameEngineAds to the AppMediation SDK for interstitial and rewarded video ads. The
 * constructor sets consent, initializes the SDK, wires SDK callbacks to main-thread handlers and
 * preloads both ad kinds. Show handlers mute AudioListener and send analytics. Close handlers
 * restore audio, reload ads and report back to the GameEngineAds singleton. A rewarded close pays
 * out only if a reward callback arrived first. Banner and offerwall overrides do nothing or report
 * false.
 */
using AppMediation.Api;
using System;
using UnityEngine;

public class GameEngineAdsAdapterAppMediation : GameEngineAdsAdapter
{
    public bool bannerVisible = false;
    public AMInterstitial interstitialAd;
    public AMRewardedVideo rewardedVideoAd;
    /// <summary>
    /// The reward callback sets this flag and the close handler reads it; it is reset on each show
    /// and close so a reward counts only for the ad it came from.
    /// </summary>
    public bool didComplete = false;
    /// <summary>
    /// -1 means audio is not muted; any other value is the volume saved before muting.
    /// </summary>
    public float previousAudioVolume = -1;

    public GameEngineAdsAdapterAppMediation()
    {
        previousAudioVolume = -1;
        // A consent failure is logged and setup goes on to Init.
        try
        {
            AMSDK.ShowConsentMessageAutomatically(false);
            AMSDK.SetUserConsent(true);
        }
        catch (Exception e)
        {
            Debug.Log("failed to set user consent");
        }
        AMSDK.Init(GameEngine.buildConfiguration.appMediationKey);
        interstitialAd = new AMInterstitial();
        rewardedVideoAd = new AMRewardedVideo();
        // SDK events are marshalled through InvokeOnMainThread so the handlers, which use
        // AudioListener and other singletons, run on Unity's main thread.
        interstitialAd.OnAdDidShow += (object sender, EventArgs args) => { GameEngineSingleton<GameEngineMainThreadInvoke>.Instance.InvokeOnMainThread(OnInterstitialAdDidShow); };
        interstitialAd.OnAdDidClose += (object sender, EventArgs args) => { GameEngineSingleton<GameEngineMainThreadInvoke>.Instance.InvokeOnMainThread(OnInterstitialAdDidClose); };

        rewardedVideoAd.OnAdDidShow += (object sender, EventArgs args) => { GameEngineSingleton<GameEngineMainThreadInvoke>.Instance.InvokeOnMainThread(OnRewardedAdDidShow); };
        rewardedVideoAd.OnAdDidCompleteWithReward += (object sender, AMRewardEventArgs args) => { GameEngineSingleton<GameEngineMainThreadInvoke>.Instance.InvokeOnMainThread(OnRewardedAdDidCompleteWithReward); };
        rewardedVideoAd.OnAdDidClick += (object sender, EventArgs args) => { /* The rewarded video ad was clicked. */ };
        rewardedVideoAd.OnAdDidClose += (object sender, EventArgs args) => { GameEngineSingleton<GameEngineMainThreadInvoke>.Instance.InvokeOnMainThread(OnRewardedAdDidClose); };

        // Preloads both ad kinds so the first show request can succeed.
        Fetch();
    }

    public void OnInterstitialAdDidShow()
    {
        PauseAudioListener();
        GameEngineSingleton<GameEngineAnalytics>.Instance.DesignEvent("Ad:Interstitial:Show:Location:" + (String.IsNullOrEmpty(GameEngine.Instance.location) ? "Unknown" : GameEngine.Instance.location));
        GameEngineSingleton<GameEngineAds>.Instance.WillShowInterstitial();
    }
    public void OnInterstitialAdDidClose()
    {
        GameEngineSingleton<GameEngineAds>.Instance.DidShowInterstitial();
        // Starts loading the next interstitial before listeners hear that the ad closed.
        Fetch();
        GameEngineSingleton<GameEngineAds>.Instance.WillHideInterstitial();
        ResumeAudioListener();
    }

    public void OnRewardedAdDidShow()
    {
        PauseAudioListener();
        GameEngineSingleton<GameEngineAnalytics>.Instance.DesignEvent("Ad:Rewarded:Show:Location:" + (String.IsNullOrEmpty(GameEngine.Instance.location) ? "Unknown" : GameEngine.Instance.location));
        // Rewarded videos raise the same show and hide events as interstitials.
        GameEngineSingleton<GameEngineAds>.Instance.WillShowInterstitial();
    }
    public void OnRewardedAdDidCompleteWithReward()
    {
        didComplete = true;
    }
    public void OnRewardedAdDidClick()
    {

    }
    public void OnRewardedAdDidClose()
    {
        if (didComplete)
        {
            // The reward callback runs before audio resumes and before hide listeners are told.
            GameEngineSingleton<GameEngineAds>.Instance.RewardedInterstitialComplete();
        }
        didComplete = false;
        ResumeAudioListener();
        Fetch();
        GameEngineSingleton<GameEngineAds>.Instance.WillHideInterstitial();
    }

    public void PauseAudioListener()
    {
        // Saves only once. If a volume of 0.8 is muted and a second show overlaps, the saved 0.8
        // is not overwritten with 0; ResumeAudioListener then restores 0.8 and sets the marker
        // back to -1.
        if (previousAudioVolume == -1)
        {
            previousAudioVolume = AudioListener.volume;
            AudioListener.volume = 0;
        }
    }
    public void ResumeAudioListener()
    {
        if (previousAudioVolume != -1)
        {
            AudioListener.volume = previousAudioVolume;
            previousAudioVolume = -1;
        }
    }

    public void Fetch()
    {
        // Starts a load only for ads not already loaded, so calling it after every show, miss or
        // close does not restart a loaded ad.
        if (!rewardedVideoAd.IsLoaded()) rewardedVideoAd.Load();
        if (!interstitialAd.IsLoaded()) interstitialAd.Load();
    }

    public override bool ShowInterstitial(string tag)
    {
        GameEngineSingleton<GameEngineAnalytics>.Instance.DesignEvent("Ad:Interstitial:Request:Location:" + (tag == null ? "Unknown" : tag));
        if (interstitialAd.IsLoaded())
        {
            interstitialAd.Show();
            return true;
        }
        else
        {
            GameEngineSingleton<GameEngineAnalytics>.Instance.DesignEvent("Ad:Interstitial:Miss:Location:" + (tag == null ? "Unknown" : tag));
            // A miss triggers a load so a later request may succeed; the false result lets
            // GameEngineAds try its rewarded fallback.
            Fetch();
            return false;
        }
    }
    public override bool ShowVideo(string tag)
    {
        return ShowInterstitial(tag);
    }
    public override bool ShowRewardedVideo(string tag)
    {
        GameEngineSingleton<GameEngineAnalytics>.Instance.DesignEvent("Ad:Rewarded:Request:Location:" + (tag == null ? "Unknown" : tag));
        if (rewardedVideoAd.IsLoaded())
        {
            // Cleared before showing so a reward flag left from an earlier ad cannot pay out this
            // one.
            didComplete = false;
            rewardedVideoAd.Show();
            return true;
        }
        else
        {
            GameEngineSingleton<GameEngineAnalytics>.Instance.DesignEvent("Ad:Rewarded:Miss:Location:" + (tag == null ? "Unknown" : tag));
            Fetch();
            return false;
        }
    }
    public override void ShowBanner(bool showOnTop = true, bool forceReload = false)
    {

    }
    public override void HideBanner(bool destroy = false)
    {

    }
    public override bool IsRewardedVideoAvailable()
    {
        if (rewardedVideoAd.IsLoaded())
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public override void FetchRewardedVideo()
    {
        base.FetchRewardedVideo();
        // Loads interstitials too, not only the rewarded video.
        Fetch();
    }

    public override void FetchOfferwall()
    {

    }

    public override bool IsOfferwallAvailable()
    {
        return false;
    }
    public override bool ShowOfferwall(string location)
    {
        return false;
    }
    public override void CheckOfferwall(string currency)
    {

    }
}

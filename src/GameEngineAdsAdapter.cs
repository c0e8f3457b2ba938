/*
 * Defines the base adapter that GameEngineAds forwards to. Each virtual method either does nothing
 * or reports false, so a subclass overrides only the ad kinds its network supports and the rest
 * stay unavailable.
 */
using UnityEngine;

public class GameEngineAdsAdapter
{
    public virtual bool ShowInterstitial(string tag)
    {
        return false;
    }
    public virtual bool ShowVideo(string tag)
    {
        return false;
    }
    public virtual bool ShowRewardedVideo(string tag)
    {
        return false;
    }
    public virtual void ShowBanner(bool showOnTop = true, bool forceReload = false)
    {

    }
    public virtual void HideBanner(bool destroy = false)
    {

    }
    public virtual bool IsRewardedVideoAvailable()
    {
        return false;
    }
    public virtual void FetchRewardedVideo()
    {

    }
    public virtual void FetchOfferwall()
    {

    }
    public virtual bool IsOfferwallAvailable()
    {
        return false;
    }
    public virtual bool ShowOfferwall(string location)
    {
        return false;
    }
    public virtual void CheckOfferwall(string currency)
    {
    }
    public virtual bool GetCurrentBannerDimensions(out Rect banner)
    {
        // The out parameter must be assigned on every path, so an empty rect goes with the false
        // result.
        banner = Rect.zero;
        return false;
    }
}

/*
 * Drives a profile panel that switches among three subpanels: loading, user not found, and the
 * profile itself. ShowLoading and ShowProfileNotFound only toggle visibility. ShowProfile fills
 * every label from a PlayerAccountProfile, whose values are read from account data on each access.
 * While the loading panel is active, Update spins the loading image. The shown profile is kept so
 * OnShareClicked can share the local user's ID.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using PlayFab.ClientModels;

public class PanelProfile : MonoBehaviour
{
    public RectTransform panelProfile;
    public RectTransform panelLoading;
    public RectTransform panelUserNotFound;
    public Text labelUserNotFound;
    public Image imageSpinner;
    public Text labelUserName;
    public Text labelPlayerAccountID;
    public Text labelWonGames;
    public Text labelWonCoins;
    public Text labelLeague;
    public Text labelWonTournaments;
    public Text labelWonEvents;
    public Text labelTouchToShare;
    public Text labelGoals;

    public RankStatus rankStatus;

    public RectTransform xpBarFill;
    public RectTransform xpBarFrame;
    public Text labelXP;

    public Text labelCoins;

    public Image imageProfilePicture;

    public CountryFlags countryFlags;
    public Image imageCountry;

    public PlayerAccountProfile currentProfile;

    public void ShowProfileNotFound()
    {
        panelUserNotFound.gameObject.SetActive(true);
        labelUserNotFound.text = "USER DIDN'T PLAY " + GameEngine.buildConfiguration.appName.ToUpper() + " YET.";
        panelLoading.gameObject.SetActive(false);
    }

    public void ShowProfile(PlayerAccountProfile profile)
    {
        currentProfile = profile;

        panelLoading.gameObject.SetActive(false);
        panelProfile.gameObject.SetActive(true);
        panelUserNotFound.gameObject.SetActive(false);

        labelUserName.text = profile.userDisplayName;

        labelPlayerAccountID.text = "ID: " + profile.userPlayerAccountID;

        imageProfilePicture.sprite = profile.userProfilePicture;

        // Rank info is computed from the profile's XP and feeds the rank badge, league name, XP
        // bar and XP label below.
        var rankInfo = GameEngineSingleton<GameProfile>.Instance.rankDefinition.GetRankInfo(profile.xp);

        rankStatus.SetRank(rankInfo);

        labelLeague.text = "League: " + rankInfo.league.name;

        // Fill width is the frame width minus 4, scaled by the progress fraction: a 204-wide frame
        // at 0.5 gives a 100-wide fill.
        xpBarFill.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (xpBarFrame.rect.width - 4.0f) * (float)rankInfo.xpRequiredForNextRankPercent);

        labelXP.text = "" + rankInfo.xpRelativeToRank + " / " + rankInfo.xpRequiredForNextRank;

        // Coins and the share hint are shown only for the local user.
        if (profile.isLocalUser)
        {
            labelCoins.gameObject.SetActive(true);
            labelCoins.text = profile.coins.ToString("N0");

            if (labelTouchToShare != null)
            {
                labelTouchToShare.gameObject.SetActive(true);
            }
        } else
        {
            labelCoins.gameObject.SetActive(false);

            if (labelTouchToShare != null)
            {
                labelTouchToShare.gameObject.SetActive(false);
            }
        }

        // Runs after the branch above, so a build without touch hides the share hint even for the
        // local user.
        if (!GameEngine.buildConfiguration.touchSupported && labelTouchToShare != null)
        {
            labelTouchToShare.gameObject.SetActive(false);
        }


        var flag = countryFlags.GetFlagForCountryCode(profile.userCountryCode);
        // When no flag exists for the country code, the flag image is hidden rather than shown.
        if (flag == null)
        {
            imageCountry.gameObject.SetActive(false);
        } else
        {
            imageCountry.gameObject.SetActive(true);
            imageCountry.sprite = flag;
        }

        // Text reads wins out of games played, plus a truncated percentage when any game was
        // played. For example, 2 wins and 1 loss gives 2 of 3 (66%), while no games gives 0 of 0
        // with no percentage.
        string wonPercentage = "" + profile.winsTotal + " of " + (profile.winsTotal + profile.lossesTotal);
        int total = profile.winsTotal + profile.lossesTotal;
        if (total != 0)
        {
            int percentage = (int)(((float)profile.winsTotal / (float)total) * 100.0f);
            wonPercentage += " (" + percentage + "%)";
        }

        labelWonGames.text = wonPercentage;
        labelWonCoins.text = profile.wonCoinsTotal.ToString("N0");
        labelWonTournaments.text = "" + profile.wonTournaments;
        labelWonEvents.text = "" + profile.wonEvents;
        labelGoals.text = "" + profile.goals;

        if (profile != null && profile.userAccountInfo != null && profile.userAccountInfo.TitleInfo != null)
        {
            // The avatar is fetched by URL through a callback. When the result is not null, it
            // replaces the sprite set from the profile above.
            GameEnginePlayerAccount<PlayerAccount>.GetAvatarFromURL(profile.userAccountInfo.TitleInfo.AvatarUrl, result => 
            {
                if (result != null)
                {
                    imageProfilePicture.sprite = result;
                }
            });
        }
    }

    public void ShowLoading()
    {
        panelLoading.gameObject.SetActive(true);
        panelUserNotFound.gameObject.SetActive(false);
        panelProfile.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (panelLoading.gameObject.active)
        {
            // Rotates by -360 degrees per second about Z, one full turn each second regardless of
            // frame rate.
            imageSpinner.transform.Rotate(new Vector3(0.0f, 0.0f, -360.0f * Time.deltaTime));
        }
    }

    public void OnShareClicked()
    {
        // Sharing does nothing on builds without touch or for anyone but the local user.
        // currentProfile must have been set by ShowProfile before this runs.
        if (!GameEngine.buildConfiguration.touchSupported) { return; }

        if (currentProfile.isLocalUser)
        {
            GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
            GameEngineSingleton<GameEngineSharing>.Instance.ShareText("My " + GameEngine.buildConfiguration.appName + " Profile ID", currentProfile.userPlayerAccountID);
        }
    }
}

/*
 * Requests both ads once in Awake and shows each on demand. RewardedAds_flag asks the video for
 * its loaded state on every read and caches nothing. Nothing here requests a new ad after a show.
 */
using GoogleMobileAds.Api;
using InitScriptName;
using UnityEngine;

/// <summary>
/// Loads and shows the rewarded video and the interstitial; a video watched in full gives 3 coins.
/// </summary>
public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    public static GoogleMobileAdsDemoScript instance;
    public RewardBasedVideoAd rewardBasedVideo = new RewardBasedVideoAd();
    public InterstitialAd interstitial = new InterstitialAd();
    public bool interstitial_flag = true;

    public bool RewardedAds_flag
    {
        get { return rewardBasedVideo.IsLoaded(); }
    }

    void Awake()
    {
        instance = this;
        // The handler ignores its arguments and always adds 3. It goes through
        // InitScript.Instance, so an InitScript must have woken before a video completes.
        rewardBasedVideo.OnAdRewarded += (sender, args) => InitScript.Instance.AddGems(3);
        RequestRewardBasedVideo();
        RequestInterstitial();
    }

    public void RequestRewardBasedVideo()
    {
        rewardBasedVideo.LoadAd();
    }

    public void RequestInterstitial()
    {
        interstitial.LoadAd();
    }

    public void ShowRewardBasedVideo(int placement)
    {
        rewardBasedVideo.Show();
    }

    public void ShowInterstitial()
    {
        interstitial.Show();
    }
}

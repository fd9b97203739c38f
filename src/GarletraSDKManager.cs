using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// The game's ad manager. One object for the whole run: it is kept across scene loads. Interstitials
/// grant nothing; a rewarded video grants by Current when the video reports its reward.
/// </summary>
public class GarletraSDKManager : MonoBehaviour
{
    public enum current { Money, Rescue, Repair, Gas, GasService, RepairService, GetJob, Double }

    public static GarletraSDKManager instance;
    public static current Current;

    public string RewardedAdUnitID = "REWARDED_AD_UNIT_ID";
    public string InterstitialAdUnitID = "INTERSTITIAL_AD_UNIT_ID";
    private RewardBasedVideoAd rewardBasedVideo;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded += OnRewarded;
        rewardBasedVideo.OnAdFailedToLoad += OnFailed;
        // A watched video is used up, so the next one is requested when it closes.
        rewardBasedVideo.OnAdClosed += (sender, args) => RequestRewardVideo();
        RequestRewardVideo();
    }

    void RequestRewardVideo()
    {
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), RewardedAdUnitID);
    }

    /// <summary>
    /// The placement id only tells where the ad was asked for; nothing is granted.
    /// </summary>
    public void ShowRewardVideo(int placement)
    {
        ShowInterstitial();
    }

    public void ShowfullVideo()
    {
        ShowInterstitial();
    }

    public void ShowInterstitial()
    {
        InterstitialAd interstitial = new InterstitialAd(InterstitialAdUnitID);
        interstitial.LoadAd(new AdRequest.Builder().Build());
        interstitial.Show();
    }

    public void ShowrewardVideo()
    {
        rewardBasedVideo.Show();
    }

    void OnRewarded(object sender, Reward args)
    {
        // Money is the shop's reward; every other reward is the one RewardedAdsManager.ShowAd
        // asked for, and its type is still set there.
        if (Current == current.Money)
            Purchaser.instance.GetMoney();
        else
            GameObject.Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>().RewardUser(sender, args);
    }

    void OnFailed(object sender, AdFailedToLoadEventArgs args)
    {
        if (Current != current.Money)
            GameObject.Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>().OnAdFailedToLoad(sender, args);
    }
}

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
        // The video is one for the whole app, so its handlers are static and added once.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded -= OnRewarded;
        rewardBasedVideo.OnAdRewarded += OnRewarded;
        rewardBasedVideo.OnAdFailedToLoad -= OnFailed;
        rewardBasedVideo.OnAdFailedToLoad += OnFailed;
        rewardBasedVideo.OnAdClosed -= OnClosed;
        rewardBasedVideo.OnAdClosed += OnClosed;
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

    static void OnRewarded(object sender, Reward args)
    {
        // Money is the shop's reward; every other reward is the one RewardedAdsManager.ShowAd
        // asked for, and its type is still set there.
        if (Current == current.Money)
            Purchaser.instance.GetMoney();
        else
            GameObject.Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>().RewardUser(sender, args);
    }

    // A watched video is used up, so the next one is requested when it closes.
    static void OnClosed(object sender, System.EventArgs args)
    {
        instance.RequestRewardVideo();
    }

    // The ads manager is only in the Main scene.
    static void OnFailed(object sender, AdFailedToLoadEventArgs args)
    {
        GameObject ads = GameObject.Find("Assets/Ads/RewardedVideo");
        if (ads && Current != current.Money)
            ads.GetComponent<RewardedAdsManager>().OnAdFailedToLoad(sender, args);
    }
}

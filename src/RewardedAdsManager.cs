/*
 * Routes rewarded-video actions by the string in type. ShowAd maps it to a
 * GarletraSDKManager.current value and asks that manager to play a video. RewardUser grants the
 * matching in-game reward by finding the relevant scene object. OnAdFailedToLoad labels the
 * matching button "Video Error" and disables it. All three read type, so it must be set before
 * ShowAd and still hold the same value when the reward or failure callback arrives. MakeToast
 * shows an Android toast through JNI.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class RewardedAdsManager : MonoBehaviour
{
	#region Public
	private RewardBasedVideoAd rewardBasedVideo;

	public static RewardBasedVideoAd instance;


	public string AndroidAdUnitID = "ANDROID_REWARDED_AD_UNIT_ID";
	public string IosAdUnitID = "IOS_REWARDED_AD_UNIT_ID";

	/// <summary>
	/// Empty by default, which matches no branch, so ShowAd, RewardUser and OnAdFailedToLoad do
	/// nothing until type holds one of the seven recognised values.
	/// </summary>
	public string type = string.Empty;
	#endregion

	public void Start()
	{
		
	}

	void RequestRewardedVideo()
	{
		
	}

	public void ShowAd()
	{
		Debug.Log("观看视频");
		try
		{
			// Each branch sets the static Current before calling ShowrewardVideo. An unrecognised
			// type logs the first message and shows no video.
			if(type == "Rescue")
			{
				Debug.Log("点击援救埋点");
				GarletraSDKManager.Current=GarletraSDKManager.current.Rescue;
				GarletraSDKManager.instance.ShowrewardVideo();
				
			}
			else if(type == "Repair")
			{
				Debug.Log("点击免费修理埋点");
				GarletraSDKManager.Current=GarletraSDKManager.current.Repair;
				GarletraSDKManager.instance.ShowrewardVideo();

			}
			else if(type == "Gas")
			{
				Debug.Log("点击免费加油埋点");
				GarletraSDKManager.Current=GarletraSDKManager.current.Gas;
				GarletraSDKManager.instance.ShowrewardVideo();
			}
			else if(type == "GasService")
			{
				Debug.Log("点击加油援救埋点");
				GarletraSDKManager.Current=GarletraSDKManager.current.GasService;
				GarletraSDKManager.instance.ShowrewardVideo();
			}
			else if(type == "RepairService")
			{
				Debug.Log("点击修理援救埋点");
				GarletraSDKManager.Current=GarletraSDKManager.current.RepairService;
				GarletraSDKManager.instance.ShowrewardVideo();
			}
			else if(type == "GetJob")
			{
				Debug.Log("点击解锁拖车埋点");
				GarletraSDKManager.Current=GarletraSDKManager.current.GetJob;
				GarletraSDKManager.instance.ShowrewardVideo();
			}
			else if(type == "Double")
			{
				Debug.Log("点击双倍奖励埋点");
				GarletraSDKManager.Current=GarletraSDKManager.current.Double;
				GarletraSDKManager.instance.ShowrewardVideo();

			}


		}
		catch
		{
		}
			
	}

	/// <summary>
	/// sender and args are not read; the reward is chosen from type alone. GetJob passes false
	/// where the other calls pass true.
	/// </summary>
	public void RewardUser(object sender, Reward args)
	{
		try
		{
			if(type == "Rescue")
			{
				// Targets are found by hierarchy path or as the first active instance of a type.
				// If one is absent, the resulting exception is caught below and discarded, so no
				// reward is given and nothing is reported.
				GameObject.Find("UI/RescueMenu").GetComponent<RescueTruck>().Rescue(true);
			}
			else if(type == "Repair")
			{
				FindObjectOfType<RepairAndGas>().Repair(true);
			}
			else if(type == "Gas")
			{
				FindObjectOfType<RepairAndGas>().Gas(true);
			}
			else if(type == "GasService")
			{
				FindObjectOfType<DashboardButtons>().GasService(true,0);
			}
			else if(type == "RepairService")
			{
				FindObjectOfType<DashboardButtons>().RepairService(true,0);
			}
			else if(type =="GetJob")
			{
				GameObject.Find("UI/SettingsPanel/Navigation").GetComponent<JobList>().GetJobFromAd(false);
			}
			else if(type =="Double")
			{
				GameObject.Find("JobDone").GetComponent<JobFunctions>().DoubleReward();
			}
		}
		catch
		{
		}



	}

	public void OnClosed(object sender, EventArgs args)
	{

	}

	public void OnAdFailedToLoad(object sender, EventArgs args)
	{
		try
		{
			// Repair, Gas, GasService and RepairService share the Watch button under UI/RepairGas,
			// so a failure for any of them disables that one button.
			if(type == "Rescue")
			{
				GameObject.Find("UI/RescueMenu/Window/Video/Text").GetComponent<Text>().text = "Video Error";
				GameObject.Find("UI/RescueMenu/Window/Video").GetComponent<Button>().interactable = false;
			}
			else if(type == "Repair" || type == "Gas"  ||  type == "GasService" || type == "RepairService")
			{
				GameObject.Find("UI/RepairGas/Bg/Watch/Text").GetComponent<Text>().text = "Video Error";
				GameObject.Find("UI/RepairGas/Bg/Watch").GetComponent<Button>().interactable = false;
			}
			else if(type == "GetJob")
			{
				GameObject.Find("UI/SettingsPanel/Navigation/Jobs/Warn/NotOk/Ad/Text").GetComponent<Text>().text = "Video Error";
				GameObject.Find("UI/SettingsPanel/Navigation/Jobs/Warn/NotOk/Ad").GetComponent<Button>().interactable = false;
			}
			else if(type =="Double")
			{
				GameObject.Find("JobDone/Panel/Double/Text").GetComponent<Text>().text = "Video Error";
				GameObject.Find("JobDone/Panel/Double").GetComponent<Button>().interactable = false;
			}
		}
		catch
		{
			
		}
	}

	public static void MakeToast(string info)
    {
        AndroidJavaObject unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject context = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass Toast = new AndroidJavaClass("android.widget.Toast");

        // Android only lets toasts be built and shown on a thread with a looper, so the work is
        // posted to the activity's UI thread. The lambda captures context, Toast and info.
        context.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            AndroidJavaObject toast = Toast.CallStatic<AndroidJavaObject>("makeText", context, info,
                Toast.GetStatic<int>("LENGTH_LONG"));
            toast.Call("show");
        }));
    }

}

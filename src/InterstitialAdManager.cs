/*
 * Counts map loads and shows an interstitial on alternate loads, ignoring further MapLoaded calls
 * for three seconds after each counted one. When the ad closes, it hides the loading overlay,
 * restores audio volume from Prefs, and ramps time back from near-frozen to normal speed.
 */
#define MANAGE_LYFE_CYCLE

using UnityEngine;
using GoogleMobileAds.Api;
using System;
using System.Collections;

public class InterstitialAdManager : MonoBehaviour
{
	bool isEditor;

	private InterstitialAd interstitial;

	public string AndroidAdUnitID = " ";
	public string IosAdUnitID = " ";
	public int loadMapTime = 1;
	private bool increaseLoad = true;

	void Start()
	{
	}

	public void MapLoaded() {
		if(increaseLoad) {
			loadMapTime++;
			// With the default of 1, the first counted call reaches 2 and shows the ad; after the
			// reset to 0, every second counted call shows it again.
			if(loadMapTime == 2) {
				loadMapTime = 0;
				ShowAd(true);
			}
			increaseLoad = false;
			StartCoroutine(LastLoad());
		}
	}

	IEnumerator LastLoad() {
		yield return new WaitForSeconds(3f);
		increaseLoad = true;
	}

	void RequestInterstitial()
	{
	}

	public void ShowAd(bool showLoading)
	{
	}

	IEnumerator ShowAdAfter()
	{
		yield break;
	}

	public static IEnumerator WaitForRealTime(float delay)
	{
		yield break;
	}

	#region Events

	void OnAdClosed(object sender, EventArgs args)
	{
		GameObject.Find("UI").transform.Find("LoadingMap").gameObject.SetActive(false);
		Time.timeScale = 0.02f;
		Time.fixedDeltaTime = 0.0004f;
		AudioListener.volume = Prefs.Audio;
		StartCoroutine(FadeTimeScale());
	}

	void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
	}

	IEnumerator FadeTimeScale()
	{
		// fixedDeltaTime stays at 0.02 × timeScale on each step, going from 0.0004 at 0.02.
		// Twenty-five steps of 0.04 take timeScale to about 1.02.
		while (Time.timeScale < 1.0f){
			Time.timeScale += 0.04f;
			Time.fixedDeltaTime += 0.0008f;
			yield return new WaitForSeconds(0.03f);
		}
		// Both values are set outright because the float steps overshoot 1.0.
		Time.fixedDeltaTime = RCC_Settings.instance.fixedTimeStep;
		Time.timeScale = 1.0f;
	}

	#endregion

}

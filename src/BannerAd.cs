/*
 * Defines the MANAGE_LYFE_CYCLE symbol for this file and declares a MonoBehaviour holding Google
 * Mobile Ads banner settings: an ad unit ID per platform, a banner width and height, timing values
 * and show state.
 */
#define MANAGE_LYFE_CYCLE

using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class BannerAd : MonoBehaviour
{
	public bool SetCustomSize;
	public BannerView bannerView;
	private int timer;
	public bool isShowing;
	private bool isRequested;
	public string AndroidAdUnitID = " ";
	public string IosAdUnitID = " ";
	public int width = 320;		// 480
	public int height = 50;		// 75
	private int showAfter = 30;
	private int showTime = 45;
	/// <summary>
	/// Created once per component, so this one-second wait can be yielded repeatedly without
	/// allocating a new object each time.
	/// </summary>
	private WaitForSeconds shortWait = new WaitForSeconds(1f);
	private bool isCoroutineActive = true;

	void Start ()
	{
	}

	void RequestBanner ()
	{
	}

	void OnAdLoaded (object sender, EventArgs args) { }
	void OnAdFailed (object sender, EventArgs args) { }

	void OnDisable ()
	{
	}
	
}

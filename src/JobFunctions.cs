/*
 * Finishes a delivery job and shows the job-done panel. AutoPark clears the active job, works out
 * money and XP from the job reward, the parking bonus and trailer damage, fills the panel, and
 * updates and saves the Prefs totals. It then starts TimeStop, which mutes the scene, plays a
 * looping track, slows time and sets startAnimate. Update then animates the XP ring and counter
 * using real time, consuming the before/after level state that AutoPark stored. SocialTs reports
 * leaderboards and one-time achievements, DoubleReward pays totalRew a second time, and Continue
 * closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class JobFunctions : MonoBehaviour {

	Image ring;
	Text xpText;
	/// <summary>
	/// Target XP and level threshold after the job; the final animation phase eases the ring toward
	/// xp / xp2lvl.
	/// </summary>
	float xp;
	float xp2lvl;

	/// <summary>
	/// Frame time is measured from realtimeSinceStartup because TimeStop sets timeScale to 0.02,
	/// and scaled time would make the animation about 50 times slower.
	/// </summary>
	float lastRealTime = 0;
	float realDeltaTime;

	/// <summary>
	/// Set by TimeStop and cleared by Update once the ring reaches its final fill.
	/// </summary>
	[HideInInspector]
	public bool startAnimate;

	/// <summary>
	/// Number of level-ups still to animate; Update counts it down to zero before the final phase.
	/// </summary>
	int lvlRaised;
	int xpToLevelUp;
	int lvlBefore;
	/// <summary>
	/// Counter shown in the XP text; it starts at the pre-job XP and is eased upward by Update.
	/// </summary>
	int xpBefore;

	/// <summary>
	/// Keeps the Android profile image from being assigned more than once.
	/// </summary>
	bool isProfileImgSet;

	/// <summary>
	/// Money total of the last AutoPark, kept so DoubleReward can pay it again.
	/// </summary>
	float totalRew;

	/// <summary>
	/// Passing true removes the 100 money and 100 XP parking bonus.
	/// </summary>
	public void AutoPark(bool isAutoPark) {
		ring = transform.Find("Panel/Top/Logo/Ring").GetComponent<Image>();
		// The ring starts at the pre-job fraction, so it must be read before Prefs.Xp is changed
		// further down.
		ring.fillAmount = (float) Prefs.Xp/ (float) Prefs.XpToLevelUp;
		Camera.main.GetComponent<Init>().FinishJob();
		Destroy(GameObject.Find("Areas/DeliverAreas/" + Prefs.Job.To + "/ParkSpot(Clone)"));
		Prefs.IsTrailerContacted = false;
		// A JobID of 0 marks no active job; LoadMap checks this to decide whether to show a city's
		// Jobs object.
		Prefs.Job.JobID = 0;
		xpText = transform.Find("Panel/Top/XP").GetComponent<Text>();
		// transform.Find is used because it also reaches inactive children such as Autopark and
		// JobDone.
		GameObject.Find("UI").transform.Find("Autopark").gameObject.SetActive(false);
		GameObject jobDone = GameObject.Find("UI").transform.Find("JobDone").gameObject;
		float reward = Prefs.Job.Reward;
		float park = 100;
		float damage = 0;
		// XP comes from the reward divided by 6; for example, a reward of 1200 gives 200 XP.
		float xpReward = reward / 6;
		float xpPark = 100;
		float xpDamage = 0;
		if(isAutoPark) {
			xpPark = 0;
			park = 0;
		}
		// A damage value below 1 costs (1 − damage) × reward / 5, with damage floored at 0, and a
		// third of that in XP. For example, reward 1000 at 0.5 gives −100 money and about −33 XP.
		// At 0 or below it gives the full −200.
		if(Prefs.TrailerDamage < 1) {
			float trailerDamage = Prefs.TrailerDamage;
			if(trailerDamage <= 0)
				trailerDamage = 0;
			damage -= (1.0f - trailerDamage) * (reward / 5);
			xpDamage = damage / 3;
		}
		jobDone.transform.Find("Panel/Content/Reward").GetComponent<Text>().text = TsTools.MoneyStr(reward);
		// A park bonus of zero (auto-park) shows "-" instead of an amount.
		jobDone.transform.Find("Panel/Content/Park").GetComponent<Text>().text = park != 0 ? TsTools.MoneyStr(park) : "-";
		jobDone.transform.Find("Panel/Content/Damage").GetComponent<Text>().text = TsTools.MoneyStr(damage);
		jobDone.transform.Find("Panel/Content/Total").GetComponent<Text>().text = TsTools.MoneyStr(reward + park + damage);
		jobDone.transform.Find("Panel/Content/RewardXP").GetComponent<Text>().text =  TsTools.NumberStr(xpReward) + " XP";
		jobDone.transform.Find("Panel/Content/ParkXP").GetComponent<Text>().text = xpPark != 0 ? TsTools.NumberStr(xpPark) + " XP" : "-";
		jobDone.transform.Find("Panel/Content/DamageXP").GetComponent<Text>().text = TsTools.NumberStr(xpDamage) + " XP";
		jobDone.transform.Find("Panel/Content/TotalXP").GetComponent<Text>().text = TsTools.NumberStr(xpReward + xpPark + xpDamage) + " XP";
		// Random.Range over ints excludes the upper bound, so the shown distance is Km − 10 to Km
		// + 9. This same value is added to DistanceDriven.
		int dist = Prefs.Job.Km + Random.Range(-10, 10);
		jobDone.transform.Find("Panel/Top/Dist/Text").GetComponent<Text>().text = dist + " KM";
		// Elapsed time is the sky cycle's current ticks minus the ticks stored in Prefs.Job.Time.
		System.TimeSpan elapsed = new System.TimeSpan(FindObjectOfType<TOD_Sky>().Cycle.Ticks - Prefs.Job.Time);
		jobDone.transform.Find("Panel/Top/Time/Text").GetComponent<Text>().text = elapsed.Days + "d " + elapsed.Hours + "h " +  elapsed.Minutes + "m";
		GameObject.Find("UI/DashBoard/BottomBg/CurrentJob").GetComponent<Text>().text = string.Empty;
		Prefs.Money += reward + park + damage;
		totalRew = reward + park + damage;
		lvlBefore = Prefs.Level;
		xpBefore = Prefs.Xp;
		xpToLevelUp = Prefs.XpToLevelUp;
		jobDone.transform.Find("Panel/Top/Lvl").GetComponent<Text>().text = "Lvl " + lvlBefore;
		xpText.text = xpBefore + " / " + xpToLevelUp;
		// Truncated to int; a damage penalty can lower it.
		int xpTotal = (int) (xpReward + xpPark + xpDamage);
		// Integer division gives the number of levels gained at the current threshold. For
		// example, 80 XP plus 250 earned with a threshold of 100 gives 330 / 100 = 3 levels and 30
		// XP left over.
		if((xpBefore + xpTotal) / xpToLevelUp >= 1) {
			lvlRaised = Mathf.FloorToInt((xpBefore + xpTotal) / xpToLevelUp);
			Prefs.Level = lvlBefore + lvlRaised;
			Prefs.Xp =  (xpBefore + xpTotal) % xpToLevelUp;
		} else {
			Prefs.Xp = xpBefore + xpTotal;
		}
		// The final animation target is read after Level and Xp have been updated.
		xp = Prefs.Xp;
		xp2lvl = Prefs.XpToLevelUp;
		Prefs.CompletedJobs++;
		Prefs.DistanceDriven += dist;
		Prefs.MoneyEarnt += reward + park + damage;
		// Damage is reset to 1 so the next job starts with no penalty.
		Prefs.TrailerDamage = 1;
		jobDone.SetActive(true);
		FindObjectOfType<RCC_CarControllerV3>().transform.Find("Static").gameObject.SetActive(true);
		// The game is saved only after every Prefs total above has been updated.
		Camera.main.GetComponent<Init>().SaveGame ();
		// With the job cleared, the Jobs object of the city the player is in is shown again.
		if(Prefs.CurrentCity != "") {
			GameObject.Find("Map").transform.Find("Cities/" + Prefs.CurrentCity + "/" + Prefs.CurrentCity + "Repair/Jobs").gameObject.SetActive(true);
		}
		StartCoroutine(TimeStop());
		UnityEngine.Debug.Log("完成任务埋点");
		GarletraSDKManager.instance.ShowInterstitial();
		// GameObject.Find only finds active objects, so this has to come after
		// jobDone.SetActive(true). The double button is re-enabled for every job.
		GameObject.Find("JobDone/Panel/Double/Text").GetComponent<Text>().text = "Double reward";
		GameObject.Find("JobDone/Panel/Double").GetComponent<Button>().interactable = true;
		// Exceptions from social reporting or asset unloading are swallowed, so the panel and
		// animation carry on.
		try {
			SocialTs();
			Resources.UnloadUnusedAssets();
		} catch {}
	}

	/// <summary>
	/// Runs only when the local user is authenticated. Both leaderboards are reported on every
	/// call. Each achievement is reported until its report callback returns success; only then is
	/// its PlayerPrefs flag set to 1, which skips it on later calls. A failed report is therefore
	/// tried again after the next job. Non-Android platforms use the short IDs.
	/// </summary>
	void SocialTs() {
		if(Social.localUser.authenticated) {
			Social.ReportScore(Prefs.CompletedJobs, "LEADERBOARD_COMPLETED_JOBS_ID", (bool success) => { });
			Social.ReportScore(Prefs.DistanceDriven, "LEADERBOARD_DISTANCE_DRIVEN_ID", (bool success) => { });
			bool isAndroid = (Application.platform == RuntimePlatform.Android);
			if(Prefs.CompletedJobs >= 1 && PlayerPrefs.GetInt("ondsad3k3kk3xylcn") == 0){
				Social.ReportProgress(!isAndroid ? "ontheroad" : "ACHIEVEMENT_ON_THE_ROAD_ID", 100, (bool success) => {
					if(success){
						PlayerPrefs.SetInt("ondsad3k3kk3xylcn", 1);
					}
				});
			}
			if(Prefs.CompletedJobs >= 20 && PlayerPrefs.GetInt("ask3xx45abdkl") == 0){
				Social.ReportProgress(!isAndroid ? "enthusiastic" : "ACHIEVEMENT_ENTHUSIASTIC_ID", 100, (bool success) => {
					if(success){
						PlayerPrefs.SetInt("ask3xx45abdkl", 1);
					}
				});
			}
			if(Prefs.CompletedJobs >= 50 && PlayerPrefs.GetInt("asds323fftgyaner") == 0){
				Social.ReportProgress(!isAndroid ? "workaholic" : "ACHIEVEMENT_WORKAHOLIC_ID", 100, (bool success) => {
					if(success){
						PlayerPrefs.SetInt("asds323fftgyaner", 1);
					}
				});
			}
			if(Prefs.DistanceDriven >= 1000 && PlayerPrefs.GetInt("r2rkzasd23kbardak") == 0){
				Social.ReportProgress(!isAndroid ? "newbiedriver" : "ACHIEVEMENT_NEWBIE_DRIVER_ID", 100, (bool success) => {
					if(success){
						PlayerPrefs.SetInt("r2rkzasd23kbardak", 1);
					}
				});
			}
			if(Prefs.DistanceDriven >= 5000 && PlayerPrefs.GetInt("asd223l23llosmn2saetr") == 0){
				Social.ReportProgress(!isAndroid ? "traveler2" : "ACHIEVEMENT_TRAVELER_ID", 100, (bool success) => {
					if(success){
						PlayerPrefs.SetInt("asd223l23llosmn2saetr", 1);
					}
				});
			}
			if(Prefs.DistanceDriven >= 10000 && PlayerPrefs.GetInt("asd23asmtnssmmskx34") == 0){
				Social.ReportProgress(!isAndroid ? "kingoftheroads" : "ACHIEVEMENT_KING_OF_THE_ROADS_ID", 100, (bool success) => {
					if(success){
						PlayerPrefs.SetInt("asd23asmtnssmmskx34", 1);
					}
				});
			}
			if(Prefs.Level >= 3 && PlayerPrefs.GetInt("23mmasdm23bergksadse") == 0){
				Social.ReportProgress(!isAndroid ? "beginner" : "ACHIEVEMENT_BEGINNER_ID", 100, (bool success) => {
					if(success){
						PlayerPrefs.SetInt("23mmasdm23bergksadse", 1);
					}
				});
			}
			if(Prefs.Level >= 7 && PlayerPrefs.GetInt("eldifsadm3m4mdsfm") == 0){
				Social.ReportProgress(!isAndroid ? "trucker2" : "ACHIEVEMENT_TRUCKER_ID", 100, (bool success) => {
					if(success){
						PlayerPrefs.SetInt("eldifsadm3m4mdsfm", 1);
					}
				});
			}
			if(Prefs.Level >= 12 && PlayerPrefs.GetInt("oyna52ma34bilader") == 0){
				Social.ReportProgress(!isAndroid ? "expert" : "ACHIEVEMENT_EXPERT_ID", 100, (bool success) => {
					if(success){
						PlayerPrefs.SetInt("oyna52ma34bilader", 1);
					}
				});
			}
			if(Prefs.MoneyEarnt >= 200000 && PlayerPrefs.GetInt("isi423cnebak") == 0){
				Social.ReportProgress(!isAndroid ? "businessman" : "ACHIEVEMENT_BUSINESSMAN_ID", 100, (bool success) => {
					if(success){
						PlayerPrefs.SetInt("isi423cnebak", 1);
					}
				});
			}
			if(Prefs.MoneyEarnt >= 500000 && PlayerPrefs.GetInt("hadihadi233") == 0){
				Social.ReportProgress(!isAndroid ? "wealthy" : "ACHIEVEMENT_WEALTHY_ID", 100, (bool success) => {
					if(success){
						PlayerPrefs.SetInt("hadihadi233", 1);
					}
				});
			}
			// The avatar can still be null, in which case the check repeats on later calls until
			// it is set once.
			if(isAndroid && !isProfileImgSet && Social.localUser.image != null) {
				transform.Find("Panel/Top/Logo/Mask/Logo").GetComponent<RawImage>().texture = Social.localUser.image as Texture;
				isProfileImgSet = true;
			}
		}
	}

	/// <summary>
	/// Has two phases. While lvlRaised is above 0, the ring fills to full; at 0.99 the level
	/// increases, the threshold is recomputed with TsTools.XpToLevelUp, and the ring resets to 0.
	/// After that, the ring eases to xp / xp2lvl and the animation stops.
	/// </summary>
	void Update() {
		realDeltaTime = Time.realtimeSinceStartup - lastRealTime;
		lastRealTime = Time.realtimeSinceStartup;
		if(startAnimate) {
			if(lvlRaised != 0) {
				// Lerp with a small factor approaches 1 exponentially and never reaches it, which
				// is why the checks use 0.93 and 0.99.
				ring.fillAmount = Mathf.Lerp(ring.fillAmount, 1, realDeltaTime * 3f);
				// Casting a small Lerp step to int can truncate it to no change, so the counter is
				// snapped to the threshold near the end.
				if(ring.fillAmount >= 0.93f) {
					xpBefore = xpToLevelUp;
				} else {
				xpBefore = (int) Mathf.Lerp(xpBefore, xpToLevelUp, realDeltaTime * 4);
				}
				xpText.text = xpBefore + " / " + xpToLevelUp;
				if(ring.fillAmount >= 0.99f) {
					lvlBefore++;
					xpToLevelUp = TsTools.XpToLevelUp(lvlBefore);
					transform.Find("Panel/Top/Lvl").GetComponent<Text>().text = "Lvl " + lvlBefore;
					ring.fillAmount = 0;
					lvlRaised--;
				}
			} else {
				ring.fillAmount = Mathf.Lerp(ring.fillAmount, xp / xp2lvl, realDeltaTime);
				xpBefore = (int) Mathf.Lerp(xpBefore, xp, realDeltaTime / 1.5f);
				xpText.text = xpBefore + " / " + xp2lvl;
				// The animation stops within 0.01 of the target, and the exact XP is written
				// because the eased counter may have stalled below it.
				if (ring.fillAmount >= xp / xp2lvl - 0.01f) {
					xpText.text = xp + " / " + xp2lvl;
					startAnimate = false;
				}
			}
		}
	}

	/// <summary>
	/// The 0.35 s wait runs in normal scaled time. Each AudioSource found is muted, and any
	/// AudioSource left on this object from an earlier job is replaced with a looping one playing
	/// the Pause menu's song.
	/// </summary>
	public IEnumerator TimeStop() {
		yield return new WaitForSeconds(0.35f);
    foreach(AudioSource a in FindObjectsOfType<AudioSource>()){ a.mute = true; }
       if(gameObject.GetComponent<AudioSource>()) {
	       	 Destroy(gameObject.GetComponent<AudioSource>());
	       }
		AudioSource audio = gameObject.AddComponent<AudioSource>();
		audio.clip = GameObject.Find("UI/Pause").GetComponent<MenuEnable>().song;
		audio.volume = 0.5f;
		audio.loop = true;
		audio.Play ();
		Time.timeScale = 0.02f;
	    // 0.0004 is 0.02 × 0.02, so the fixed step shrinks by the same factor as timeScale.
	    Time.fixedDeltaTime = 0.0004f;
	    startAnimate = true;
	}

	/// <summary>
	/// Shows exactly one of three children: "slider" shows the Slider, "wrong" shows Wrong, and any
	/// other value shows the Button.
	/// </summary>
	public void ShowParkUi(string item) {
		GameObject autopark = GameObject.Find("UI").transform.Find("Autopark").gameObject;
		autopark.SetActive(true);
		if(item == "slider") {
			autopark.transform.Find("Bg/Wrong").gameObject.SetActive(false);
			autopark.transform.Find("Bg/Button").gameObject.SetActive(false);
			autopark.transform.Find("Bg/Slider").gameObject.SetActive(true);
		} else if(item == "wrong") {
			autopark.transform.Find("Bg/Wrong").gameObject.SetActive(true);
			autopark.transform.Find("Bg/Button").gameObject.SetActive(false);
			autopark.transform.Find("Bg/Slider").gameObject.SetActive(false);
		} else {
			autopark.transform.Find("Bg/Wrong").gameObject.SetActive(false);
			autopark.transform.Find("Bg/Button").gameObject.SetActive(true);
			autopark.transform.Find("Bg/Slider").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Removes the trailer, refreshes the camera and dashboard for having no trailer, and hides
	/// this panel. An interstitial is shown only when Prefs.member is true.
	/// </summary>
	public void Continue() {
		Destroy(GameObject.FindWithTag("Trailer"));
		Camera.main.GetComponent<VehicleCameraController>().mouseOrbit.SetTrailer();
		GameObject.Find("UI/DashBoard").GetComponent<RCC_DashboardInputs>().SetLabels();
		Resources.UnloadUnusedAssets();
		gameObject.SetActive(false);
		if(Prefs.member) {
			GameObject.Find("Assets/Ads").transform.Find("Interstitial").GetComponent<InterstitialAdManager>().ShowAd(false);
		}
	}

	public void Double() {
		RewardedAdsManager rewarded =  GameObject.Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>();
		// The type is set before ShowAd is called.
		rewarded.type = "Double";
		rewarded.ShowAd();
	}

	/// <summary>
	/// Adds totalRew to Money once more and shows twice the total, e.g. 1000 shows 2000. The button
	/// stays disabled until the next AutoPark re-enables it.
	/// </summary>
	public void DoubleReward() {
		Prefs.Money += totalRew;
		GameObject.Find("JobDone/Panel/Double/Text").GetComponent<Text>().text = "Doubled";
		GameObject.Find("JobDone/Panel/Double").GetComponent<Button>().interactable = false;
		GameObject.Find("JobDone/Panel/Content/Total").GetComponent<Text>().text = TsTools.MoneyStr(totalRew * 2);
	}
}

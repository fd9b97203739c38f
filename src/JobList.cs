/*
 * Builds and drives the job board in a truck game's menu: SetList loads the garage's trailer list
 * and calls RefreshList, which turns the current city's job entries into job cards with random
 * rewards and randomly assigned trailers. Clicking a card calls ShowJob, which highlights that
 * card and its route on the menu map; the GetJob button then checks level and trailer ownership,
 * asks for confirmation and writes the accepted job into Prefs. Jobs from the last refresh live in
 * the jobs list and are looked up by JobID, so ShowJob and GetJob need RefreshList to have run
 * first. SetCurrentJobMenu redraws the current-job panel and map from Prefs.Job, and Update then
 * moves the menu tractor along the route spline until it leaves its old spot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;
public class JobList : MonoBehaviour {  
	
	/// <summary>
	/// Counts calls to RefreshList. The first refresh shows no countdown block, and every later one
	/// starts SetBlock.
	/// </summary>
	[HideInInspector] public int refreshedTime=0;
	/// <summary>
	/// Seconds still shown on the refresh block. SetBlock decrements it and resets it to 3 when it
	/// reaches zero.
	/// </summary>
	int blockSecondsLeft=3;
	public GameObject sampleJob;
	List<Job> jobs = new List<Job>();
	/// <summary>
	/// Stays empty until SetList copies the garage's Trailers array into it. RefreshList indexes
	/// this array.
	/// </summary>
	TruckList.Truck[] trailers = new TruckList.Truck[0];

	/// <summary>
	/// Set to false on the first SetList call and never set back to true in this class. After that,
	/// SetList only rebuilds the list when the city differs from the one stored in city.
	/// </summary>
	bool canRefresh = true;
	string city=string.Empty;

	/// <summary>
	/// Waits on realtimeSinceStartup instead of scaled time, so the delay still runs while
	/// Time.timeScale is zero. It checks once per frame, so the wait ends on the first frame at or
	/// after the deadline.
	/// </summary>
	public static IEnumerator WaitForRealTime(float delay)
	{
		float pauseEndTime = Time.realtimeSinceStartup + delay;
		while (Time.realtimeSinceStartup < pauseEndTime)
		{
			yield return 0;
		}
	}
	/// <summary>
	/// Counts down one real-time second per call from blockSecondsLeft, 3 by default, then hides the
	/// block and resets the label and counter to 3 for the next refresh.
	/// </summary>
	IEnumerator SetBlock()
	{ yield return StartCoroutine(WaitForRealTime(1));
		blockSecondsLeft--;
		transform.Find("Jobs/Header/Block/Text").GetComponent<Text>().text=blockSecondsLeft.ToString();
		if (blockSecondsLeft==0)
		{
			transform.Find("Jobs/Header/Block").gameObject.SetActive(false);
			transform.Find("Jobs/Header/Block/Text").GetComponent<Text>().text="3";
			blockSecondsLeft=3;
		}
		else
		{
			StartCoroutine(SetBlock());
		}
	}
	/// <summary>
	/// Clears the old cards before the empty-city check. With no current city the content panel is
	/// left empty and refreshedTime is not incremented.
	/// </summary>
	public void RefreshList()
	{
		foreach (Transform t in transform.Find("Jobs/ScrollView/Viewport/Content"))
		{

			Destroy(t.gameObject);
		}
		if (Prefs.CurrentCity == string.Empty) return;
		int i = 1;
		int cardY = -175;
		int lvl = Prefs.Level;
		jobs.Clear();
		string from = Prefs.CurrentCity;
		// cityJobs refers to the SetCity component's own array. The shuffle below therefore
		// reorders that array in place, and the new order carries over into the next refresh.
		var cityJobs = GameObject.Find("Areas/Cities/" + Prefs.CurrentCity).GetComponent<SetCity>().jobs;
		int jobID = 0;

		List<int> trailerIndices = new List<int>();
		// count is the number of trailers whose Level is at most the player's level. Trailer
		// indices are then drawn from 0 to count - 1.
		int count = 0;
		foreach (TruckList.Truck t in trailers)
		{
			if (lvl >= t.Level)
			{
				count += 1;
			}
		}
		// Runs cityJobs.Length + 1 times, so trailerIndices holds one more trailer index than there are
		// jobs; the job loop reads from trailerIndices[1] onward, skipping trailerIndices[0].
		for (int j = 0; j <= cityJobs.Length; j++)
		{
			int trailerIndex = UnityEngine.Random.Range(0, count); //taşıtları düzgün getirmek için
			int attemptIndex = 0;
			// Tries to avoid reusing a trailer. After more than 10 failed redraws it stops, keeps
			// the last draw and adds it anyway, so indices can repeat when jobs outnumber eligible
			// trailers.
			while (trailerIndices.Contains(trailerIndex))
			{
				trailerIndex = UnityEngine.Random.Range(0, count);
				attemptIndex += 1;
				if (attemptIndex > 10)
				{
					attemptIndex = 0;
					break;
				}
			}

			trailerIndices.Add(trailerIndex);
		}
		int n = cityJobs.Length;
		System.Random rng = new System.Random();
		// Fisher–Yates shuffle, so jobs appear in a random order on each refresh. Each step swaps
		// the last unshuffled slot n with a random slot from 0 to n.
		while (n > 1)
		{
			n--;
			int i1 = rng.Next(n + 1);
			SetCity.Job value = cityJobs[i1];
			cityJobs[i1] = cityJobs[n];
			cityJobs[n] = value;
		}
		jobID = 1;
		foreach (SetCity.Job cityJob in cityJobs)
		{

			var trailer = trailers[trailerIndices[jobID]];
			// Base pay is 8 to 12.1 per km, plus 2% per trailer level. For example, 100 km at a
			// factor of 10 gives 1000, and a level 5 trailer adds 1000 * 5/50 = 100, for 1100 in
			// total.
			var reward = cityJob.Km * UnityEngine.Random.Range(8f, 12.1f);
			reward += reward * (trailer.Level / 50f);

			jobs.Add(new Job
			{
				To = cityJob.City.ToString(),
				From = from,
				JobID = jobID,
				Km =cityJob.Km,
				RequiredLevel = trailer.Level,
				Reward = reward,
				Name = trailer.Name,
				TrailerSprite = trailer.Image
			});
			jobID++;

		}
		foreach (var job in jobs)
		{
			// Cards stack downward from y = -175 in steps of 168. Three jobs sit at -175, -343 and
			// -511.
			var go = Instantiate(sampleJob, transform.Find("Jobs/ScrollView/Viewport/Content"));
			go.SetActive(true);
			go.name = "Job" + job.JobID;
			go.GetComponent<RectTransform>().anchoredPosition = new Vector2(25f, cardY);
			go.transform.Find("Header/Text").GetComponent<Text>().text = "To " + job.To;
			go.transform.Find("Reward/Value").GetComponent<Text>().text = TsTools.MoneyStr(job.Reward);
			go.transform.Find("Distance/Value").GetComponent<Text>().text = job.Km + " KM";
			go.transform.Find("Load/Value").GetComponent<Text>().text = job.Load;
			// Shows reward per km. Because Km is an int, a job with Km 0 would divide by zero
			// here.
			go.transform.Find("Rating").GetComponent<Text>().text = TsTools.MoneyStr(job.Reward / job.Km,true) + " / KM";
			if (lvl >= job.RequiredLevel )
			{
				go.transform.Find("Lvl").gameObject.SetActive(false);
			}
			else
			{
				go.transform.Find("Lvl/Text").GetComponent<Text>().text = "Lvl " + job.RequiredLevel;
			}
			
			// The Ok marker appears only when the player meets the level and owns the trailer.
			// Otherwise the prefab's default NotOk state stays on.
			if(lvl >= job.RequiredLevel&&Prefs.GetTruckBought(job.Name) ){
				go.transform.Find("IsOk/Ok").gameObject.SetActive(true);
				go.transform.Find("IsOk/NotOk").gameObject.SetActive(false);
			}
			go.transform.Find("Trailer").GetComponent<Image>().sprite = job.TrailerSprite;
			go.GetComponent<Button>().onClick.RemoveAllListeners();
			// The lambda captures the foreach variable job. C# 5 and later give each iteration its
			// own job, so each card opens its own job.
			go.GetComponent<Button>().onClick.AddListener(() =>
			{
				ShowJob(job.JobID, false);
			});

			i++;
			cardY += -168;
		}
		// i ends at job count + 1, so the height is 170 per card. Three jobs give 510.
		transform.Find("Jobs/ScrollView/Viewport/Content").GetComponent<RectTransform>().sizeDelta =
			new Vector2(1, (i - 1) * 170);
		// Clears any selection, route and pin highlight left from the previous list, because the
		// old cards were destroyed.
		CancelSelection();
		if (refreshedTime!=0)
		{
			StartCoroutine(SetBlock());
			transform.Find("Jobs/Header/Block").gameObject.SetActive(true);
		}
		refreshedTime++;
	}

	public void SetList()
	{
		transform.Find("Jobs").gameObject.SetActive(true);
		transform.Find("Jobs/ScrollView/Viewport/Content").GetComponent<RectTransform>().anchoredPosition =
			new Vector2(0f, 0f);
		transform.Find("Company").gameObject.SetActive(false);
		transform.Find("Panel").gameObject.SetActive(false);
		// Returns early when the list was already built for this city. The panels above are still
		// switched every time.
		if (!canRefresh && city==Prefs.CurrentCity) return;
		canRefresh = false;
		 this.trailers = transform.parent.Find("Garage/Garage").GetComponent<TruckList>().Trailers;
		city = Prefs.CurrentCity;
		if (Prefs.CurrentCity != string.Empty)
		{
			transform.Find("Jobs").Find("GoToCity").gameObject.SetActive(false);
		}
		else
		{
			transform.Find("Jobs").Find("GoToCity").gameObject.SetActive(true);
		}
		RefreshList();

	}

	/// <summary>
	/// Only one card shows its Image at a time, which marks the selection. Routes are matched by
	/// their object name containing both city names, in either order.
	/// </summary>
	void ShowJob(int JobID, bool sure)
	{
		var job = GetJobByID(JobID);
		string To = job.To;
		string From = job.From;
		foreach (Transform card in transform.Find("Jobs/ScrollView/Viewport/Content"))
		{
			
		card.GetComponent<Image>().enabled = false;

		}
		transform.Find("Jobs/ScrollView/Viewport/Content/Job" + JobID).GetComponent<Image>().enabled = true;
		foreach (Transform route in GameObject.Find("Assets/MenuNavigation/Navs").transform)
		{
			if (route.name.Contains(To) && route.name.Contains(From))
			{
				route.gameObject.SetActive(true);
			}
			else
			{
				route.gameObject.SetActive(false);
			}
		}

		foreach (Transform pin in GameObject.Find("Assets/MenuNavigation/Canvas/Pins").transform)
		{
			
			pin.Find("To").gameObject.SetActive(false);
			pin.Find("Image").gameObject.SetActive(true);
		}

		GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + To + "/To").gameObject.SetActive(true);
		GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + To + "/Image").gameObject.SetActive(false);
		
		


		// Each selection rebinds the GetJob button to this job, so the button always acts on the
		// last card clicked.
		transform.Find("Jobs/GetJob/Button").GetComponent<Button>().interactable = true;
		transform.Find("Jobs/GetJob/Button").GetComponent<Button>().onClick.RemoveAllListeners();
		transform.Find("Jobs/GetJob/Button").GetComponent<Button>().onClick.AddListener(() => { GetJob(job.JobID, false,false); });
	}
	public void CancelSelection()
	{
		transform.Find("Jobs/GetJob/Button").GetComponent<Button>().interactable = false;
		transform.Find("Jobs/GetJob/Button").GetComponent<Button>().onClick.RemoveAllListeners();
		foreach (Transform route in GameObject.Find("Assets/MenuNavigation/Navs").transform)
		{
			route.gameObject.SetActive(false);
		}

		foreach (Transform pin in GameObject.Find("Assets/MenuNavigation/Canvas/Pins").transform)
		{
			
			pin.Find("To").gameObject.SetActive(false);
			pin.Find("Image").gameObject.SetActive(true);
		}

		foreach (Transform t in transform.Find("Jobs/ScrollView/Viewport/Content"))
		{
			
			t.GetComponent<Image>().enabled = false;
		}
	}

	/// <summary>
	/// The condition groups as (levelOk &amp;&amp; trailerOk) || isRewarded. A rewarded call skips
	/// both checks.
	/// </summary>
	void GetJob(int JobID, bool sure,bool isRewarded)
	{
		var job = GetJobByID(JobID);
		// Stored so that GetJobFromAd can reopen this same job after an ad.
		lastJobID = JobID;
		bool levelOk = Prefs.Level >= job.RequiredLevel;
		bool trailerOk = Prefs.GetTruckBought(job.Name);
		if (levelOk && trailerOk || isRewarded)
		{
			if (!sure)
			{
				transform.Find("Jobs/Warn").gameObject.SetActive(true);
				transform.Find("Jobs/Warn/Sure").gameObject.SetActive(true);
				transform.Find("Jobs/Warn/NotOk").gameObject.SetActive(false);
				
				transform.Find("Jobs/Warn/Sure/Yes").GetComponent<Button>().onClick.RemoveAllListeners();
				// The Yes button calls back with sure set to true but isRewarded set to false, so
				// the eligibility check runs again before the job is accepted.
				transform.Find("Jobs/Warn/Sure/Yes").GetComponent<Button>().onClick.AddListener(()=> { GetJob(job.JobID,true,false);});
			}else{
				
				
				Debug.Log("点击得到新任务埋点");
				GarletraSDKManager.instance.ShowInterstitial();
				Prefs.Job.JobID = JobID;
				transform.Find("Jobs/Warn").gameObject.SetActive(false);
				transform.Find("Jobs").gameObject.SetActive(false);
				transform.Find("Panel").gameObject.SetActive(true);
				Prefs.Job.Name = job.Name;
				Prefs.Job.From=job.From;
				Prefs.Job.To = job.To;
				Prefs.Job.Km = job.Km;
				Prefs.Job.Reward = job.Reward;
				
				// Records the sky cycle's Ticks at the moment the job is accepted.
				Prefs.Job.Time = FindObjectOfType<TOD_Sky>().Cycle.Ticks;
				Prefs.IsTrailerContacted = false;

				Camera.main.GetComponent<Init>().SpawnTrailer();
				
				
				Camera.main.GetComponent<Init>().SetNavigation(true,false);
				// Runs after Prefs.Job is filled, so the panel switches to the current-job view
				// for this job.
				SetCurrentJobMenu();
				GameObject.Find("Map").transform.Find("Cities/"+Prefs.CurrentCity+"/"+Prefs.CurrentCity+"Repair/Jobs").gameObject.SetActive(false);
				
				
			}
		}else{
			// Picks the message for whichever check failed. At least one branch applies here,
			// because both checks passing would have taken the branch above.
			string text = "";
			if (!levelOk && !trailerOk)
			{
				 text = "You need to be Level " + job.RequiredLevel + " and a trailer suitable for this job \r\n\r\n <color=green>You can watch an ad to unlock trailer once for free</color>";
			}else if (!levelOk){
				
				 text = "You need to be Level " + job.RequiredLevel + " to get this job \r\n\r\n <color=green>You can watch an ad to unlock trailer once for free</color>";
			}else if (!trailerOk)
			{
				text =
					"You don't own a trailer suitable for this job, you can buy this trailer from garage \r\n\r\n <color=green>You can watch an ad to unlock trailer once for free</color>";
			}

			transform.Find("Jobs/Warn/NotOk/Text").GetComponent<Text>().text =text;
			transform.Find("Jobs/Warn/NotOk/Ad/Text").GetComponent<Text>().text =
				"Watch An Ad";
			transform.Find("Jobs/Warn/NotOk/Ad").GetComponent<Button>().interactable =true;
			transform.Find("Jobs/Warn").gameObject.SetActive(true);
			transform.Find("Jobs/Warn/NotOk").gameObject.SetActive(true);
			transform.Find("Jobs/Warn/Sure").gameObject.SetActive(false);
		}
		
	}

	public void CancelJob()
	{
		
		Debug.Log("点击取消当前任务埋点");
		GarletraSDKManager.instance.ShowInterstitial();
		FindObjectOfType<RCC_CarControllerV3>().transform.Find("Static").gameObject.SetActive(true);
		// Clears JobID before SetCurrentJobMenu runs, so the panel switches to NoJob. The To field
		// is still set, and the ParkSpot lookup below uses it.
		Prefs.Job.JobID = 0;
		Destroy(GameObject.FindWithTag("Trailer"));
		// The penalty is a fifth of the reward. A 1100 reward costs 220, and the balance can go
		// below zero.
		Prefs.Money -= (Prefs.Job.Reward / 5f);
		transform.Find("Panel/Profile/Panel/Balance").GetComponent<Text>().text=TsTools.MoneyStr(Prefs.Money);
		Prefs.IsTrailerContacted = false;
		GameObject.Find("UI/DashBoard").GetComponent<RCC_DashboardInputs>().SetLabels();
		if (GameObject.Find("Truck/Arrow"))
		{
			GameObject.Find("Truck/Arrow").SetActive(false);
		}
		Camera.main.GetComponent<VehicleCameraController>().mouseOrbit.SetTrailer();
		SetCurrentJobMenu();
		Destroy(GameObject.Find("Areas/DeliverAreas/"+Prefs.Job.To +"/ParkSpot(Clone)"));
		Prefs.TrailerDamage = 1f;
		Camera.main.GetComponent<Init>().FinishJob();
		if(Prefs.CurrentCity!=string.Empty)GameObject.Find("Map").transform.Find("Cities/"+Prefs.CurrentCity+"/"+Prefs.CurrentCity+"Repair/Jobs").gameObject.SetActive(true);
		Resources.UnloadUnusedAssets();
	}

	public void WatchAd()
	{
		var rewarded = GameObject.Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>();
		rewarded.type = "GetJob";
		rewarded.ShowAd();
	}
	/// <summary>
	/// true accepts lastJobID as both confirmed and rewarded, so no confirmation or eligibility
	/// check runs. false hides the warning and shows the JobFromAd panel.
	/// </summary>
	public void GetJobFromAd(bool getJobNow)
	{
		if (getJobNow)
		{
			transform.Find("Jobs/JobFromAd").gameObject.SetActive(false);
			GetJob(lastJobID,true,true);
		}
		else
		{
			transform.Find("Jobs/Warn").gameObject.SetActive(false);
			transform.Find("Jobs/JobFromAd").gameObject.SetActive(true);
		}
	}
	/// <summary>
	/// Caches the menu tractor and its spline controller. SetCurrentJobMenu looks them up again if
	/// tractor is null.
	/// </summary>
	private void Awake()
	{
		tractorController = GameObject.Find("Assets").transform.Find("MenuNavigation/Tractor").GetComponent<SplineController>();
		tractor = GameObject.Find("Assets").transform.Find("MenuNavigation/Tractor");
	}

	private SplineController tractorController;
	/// <summary>
	/// Fraction along the route spline used as the tractor's start position. Update nudges it every
	/// frame.
	/// </summary>
	private float pos;
	private OrbitMap orbitNav;
	private Transform tractor;
	/// <summary>
	/// Tractor position recorded while it is hidden. Update compares against it to tell when the
	/// controller has moved the tractor.
	/// </summary>
	private Vector3 tracPos;
	private bool isDirectionCorrect;
	private  bool _update;
	/// <summary>
	/// Hides the tractor first and records its position. Update shows it again only once it has
	/// moved, so it doesn't appear at a stale spot.
	/// </summary>
	public void SetCurrentJobMenu()
	{
		if (tractor == null)
		{
			tractor = GameObject.Find("Assets").transform.Find("MenuNavigation/Tractor");
			tractorController = tractor.GetComponent<SplineController>();
		}

		tractor.gameObject.SetActive(false);
		tracPos = tractor.position;
		orbitNav = transform.Find("Nav/RawImage").GetComponent<OrbitMap>();
		orbitNav.distance = 70;
		orbitNav.m_orbitX = 1039;
		orbitNav.m_orbitY = -1065;
		foreach (Transform pin in GameObject.Find("Assets/MenuNavigation/Canvas/Pins").transform)
		{
			pin.Find("To").gameObject.SetActive(false);
			pin.Find("Image").gameObject.SetActive(true);
			pin.Find("Image").GetComponent<Image>().color = new Color32(255, 255, 255, 255);
		}
		if (Prefs.CurrentCity != string.Empty)
		{
			GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + Prefs.CurrentCity + "/Image").GetComponent<Image>().color =new Color32(83,255,0,255);
		}


		if (Prefs.Job.JobID==0)
		{
			transform.Find("Panel/NoJob").gameObject.SetActive(true);
			transform.Find("Panel/CurrentJob").gameObject.SetActive(false);
			transform.Find("Panel/CurrentJob/Perc").GetComponent<Slider>().value =0;
			transform.Find("Panel/CurrentJob/Perc/Fill Area/Fill/Km").gameObject.SetActive(false);
			GameObject.Find("Assets/MenuNavigation").transform.Find("Tractor").gameObject.SetActive(false);
			foreach (Transform route in GameObject.Find("Assets/MenuNavigation/Navs").transform)
			{
				route.gameObject.SetActive(false);
			}
			GameObject.Find("UI/DashBoard/BottomBg/CurrentJob").GetComponent<Text>().text=string.Empty;
			
			if (Prefs.CurrentCity != string.Empty)
			{
				// Centres the map on the current city's pin, using x - 17000 and z - 332 as the
				// orbit offsets.
				orbitNav.m_orbitX =
					GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + Prefs.CurrentCity)
						.transform.position.x - 17000;
				orbitNav.m_orbitY =
					GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + Prefs.CurrentCity)
						.transform.position.z+-332;
				orbitNav.distance = 50;
			}
		}
		else{
			
			
			var to = Prefs.Job.To;
			var from = Prefs.Job.From;
			CurvySpline routeSpline = null;
			isDirectionCorrect = false;
			foreach (Transform route in GameObject.Find("Assets/MenuNavigation/Navs").transform)
			{
				if (route.name.Contains(to) && route.name.Contains(from))
				{
					route.gameObject.SetActive(true);
					routeSpline = route.GetComponent<CurvySpline>();
					// A route named with the origin first runs in the job's direction. Otherwise
					// the tractor faces backward and moves the other way along the spline.
					if (route.name.StartsWith(from))
					{
						isDirectionCorrect = true;
					}
				}
				else
				{
					route.gameObject.SetActive(false);
				}
			}
			
			GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + to+"/To").gameObject.SetActive(true);
			GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + to+"/Image").gameObject.SetActive(false);
			
			
			tractorController.Spline = routeSpline;
			var toPin =GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + to).transform;
			var fromPin =GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + from).transform;
			// Centres the orbit on the midpoint between the two pins, using the same offsets as
			// the no-job case.
			orbitNav.m_orbitX =(toPin.position.x+fromPin.position.x)/2f - 17000;
			orbitNav.m_orbitY =(toPin.position.z+fromPin.position.z)/2f+-332;
			orbitNav.distance = 50;
			
			
			if (!isDirectionCorrect)
			{
				tractorController.OrientationAxis = OrientationAxisEnum.Backward;
			}
			else
			{
				tractorController.OrientationAxis = OrientationAxisEnum.Forward;
			}
			Init init = Camera.main.GetComponent<Init>();
			float totalKm = Prefs.Job.Km;
			float percentDone =  init._navYuzde;
			// Remaining distance, rounded down. With 200 km and 30% done, 200 - 2 * 30 = 140 KM.
			var km = (float)(Math.Floor(totalKm - ((totalKm/100)* percentDone)));
			transform.Find("Panel/CurrentJob/Perc").GetComponent<Slider>().value = percentDone;
			transform.Find("Panel/CurrentJob/Perc/Fill Area/Fill/Km").GetComponent<Text>().text=km+" KM";
			// The km label is hidden below 15% progress.
			if (percentDone< 15)
			{
				transform.Find("Panel/CurrentJob/Perc/Fill Area/Fill/Km").gameObject.SetActive(false);
				
			}
			else
			{
				transform.Find("Panel/CurrentJob/Perc/Fill Area/Fill/Km").gameObject.SetActive(true);
			}

			
			// Converts progress into a spline fraction. Forward at 30% gives |0 - 0.3| = 0.3, and
			// backward gives 1 - 0.3 = 0.7.
			pos =  (isDirectionCorrect ? 0 : 1) - (percentDone/100f);
			
			if (pos < 0)
			{
				pos *= -1f;
			}
				
			_update = true;
			
			
			transform.Find("Panel/NoJob").gameObject.SetActive(false);
			transform.Find("Panel/CurrentJob").gameObject.SetActive(true);
			foreach (var truck in transform.parent.Find("Garage/Garage").GetComponent<TruckList>().Trailers)
			{
				if (truck.Name == Prefs.Job.Name)
				{
					transform.Find("Panel/CurrentJob/Trailer").GetComponent<Image>().sprite = truck.Image;
				}
			}
			transform.Find("Panel/CurrentJob/Path").GetComponent<Text>().text = Prefs.Job.From+ " to " +Prefs.Job.To ;
			transform.Find("Panel/CurrentJob/Reward/Value").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.Job.Reward);
			transform.Find("Panel/CurrentJob/Km/Value").GetComponent<Text>().text = Prefs.Job.Km + " KM";
			// Shows 100 minus the floored percentage of TrailerDamage. A value of 1 shows "% 0"
			// and 0.85 shows "% 15".
			transform.Find("Panel/CurrentJob/CargoDamage/Value").GetComponent<Text>().text ="% "+(100-Mathf.Floor(Prefs.TrailerDamage*100));
			transform.Find("Panel/CurrentJob/KMP/Value").GetComponent<Text>().text = "$ " + (int) (Prefs.Job.Reward / Prefs.Job.Km);
			transform.Find("Panel/CurrentJob/Warn/Sure/Text").GetComponent<Text>().text = "Do you want to Cancel Job \r\nfor a penalty of " + TsTools.MoneyStr(Prefs.Job.Reward / 5f) + "?";
			
			
			GameObject.Find("UI/DashBoard/BottomBg/CurrentJob").GetComponent<Text>().text="To: "+Prefs.Job.To+", "+TsTools.MoneyStr(Prefs.Job.Reward);
			
		}

		
	}

	/// <summary>
	/// Runs only after SetCurrentJobMenu sets _update. Each frame it writes pos as the controller's
	/// InitialPosition and moves pos by 0.00001 in the route's direction. It stops once the
	/// tractor's position differs from tracPos.
	/// </summary>
	void Update()
	{	
		if (_update)
		{
		tractorController.InitialPosition = pos;
		if(isDirectionCorrect){pos+=0.00001f;}else {pos -= 0.00001f;}
		
		newTracPos = tractor.position;
		if (newTracPos!=tracPos)
		{
			tractor.gameObject.SetActive(true);
			_update = false;
		}
		
		}
	}

	Vector3 newTracPos=new Vector3();
	 /// <summary>
	 /// Linear search over the jobs from the last refresh. It returns null for an unknown ID, and
	 /// ShowJob and GetJob read fields from the result without checking.
	 /// </summary>
	 Job GetJobByID(int ID)
	{
		foreach (Job j in jobs)
		{
			if (j.JobID == ID)
			{
				return j;
			}
		}
		return null;
	}
	int lastJobID;

	/// <summary>
	/// A single offer on the board. JobID counts from 1 in list order and names the card object
	/// "Job" + JobID, which ShowJob uses to find the card.
	/// </summary>
	[Serializable]
	public class Job
	{
		public string Name;
		public int JobID;
		public int RequiredLevel;
		public string From;
		public string To;
		public float Reward;
		public int Km;
		public string Load;
		public Sprite TrailerSprite;
	}
}

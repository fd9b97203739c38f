using System;
using System.Collections;
using System.Collections.Generic;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;
public class JobList : MonoBehaviour {  
	
	[HideInInspector] public int refreshedTime=0;
	int wfs=3;
	public GameObject sampleJob;
	List<Job> jobs = new List<Job>();
	TruckList.Truck[] trailers = new TruckList.Truck[0];

	bool canRefresh = true;
	string city=string.Empty;

	/// <summary>
	/// Uses realtimeSinceStartup so the wait keeps running while Time.timeScale is 0.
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
	/// Counts down one real-time second per call from wfs, 3 by default, then hides the block and
	/// resets the label and counter to 3 for the next refresh.
	/// </summary>
	IEnumerator SetBlock()
	{ yield return StartCoroutine(WaitForRealTime(1));
		wfs--;
		transform.Find("Jobs/Header/Block/Text").GetComponent<Text>().text=wfs.ToString();
		if (wfs==0)
		{
			transform.Find("Jobs/Header/Block").gameObject.SetActive(false);
			transform.Find("Jobs/Header/Block/Text").GetComponent<Text>().text="3";
			wfs=3;
		}
		else
		{
			StartCoroutine(SetBlock());
		}
	}
	public void RefreshList()
	{
		// Old cards are destroyed at the end of the frame, so for that frame they still sit beside
		// the new ones.
		foreach (Transform t in transform.Find("Jobs/ScrollView/Viewport/Content"))
		{

			Destroy(t.gameObject);
		}
		if (Prefs.CurrentCity == string.Empty) return;
		int i = 1;
		int h = -175;
		int lvl = Prefs.Level;
		jobs.Clear();
		string to = Prefs.CurrentCity;
		var sj = GameObject.Find("Areas/Cities/" + Prefs.CurrentCity).GetComponent<SetCity>().jobs;
		int k = 0;

		TruckList.Truck[] f = this.trailers;
		List<int> ii = new List<int>();
		int count = 0;
		foreach (TruckList.Truck t in f)
		{
			if (lvl >= t.Level)
			{
				count += 1;
			}
		}
		// Runs sj.Length + 1 times, so ii holds one more trailer index than there are jobs; the
		// job loop reads from ii[1] onward, skipping ii[0].
		for (int j = 0; j <= sj.Length; j++)
		{
			// Picks only from the first count trailers, where count is how many trailers the
			// player's level allows; this assumes the trailer array is sorted so those are the
			// first count entries.
			int ra = UnityEngine.Random.Range(0, count); //taşıtları düzgün getirmek için
			int attemptIndex = 0;
			// Retries up to eleven draws to avoid a repeated trailer, then keeps the duplicate, so
			// with fewer eligible trailers than jobs some trailers repeat. When count is 0,
			// Range(0, 0) returns 0 every time.
			while (ii.Contains(ra))
			{
				ra = UnityEngine.Random.Range(0, count);
				attemptIndex += 1;
				if (attemptIndex > 10)
				{
					attemptIndex = 0;
					break;
				}
			}

			ii.Add(ra);
		}
		int n = sj.Length;
		System.Random rng = new System.Random();
		while (n > 1)
		{
			// Fisher-Yates shuffle of the city's job array, done in place on the SetCity
			// component's array, so each refresh reorders that city's stored jobs too.
			n--;
			int i1 = rng.Next(n + 1);
			SetCity.Job value = sj[i1];
			sj[i1] = sj[n];
			sj[n] = value;
		}
		// JobID starts at 1 because a Prefs.Job.JobID of 0 means there is no active job.
		k = 1;
		foreach (SetCity.Job d in sj)
		{

			var tra = trailers[ii[k]];
			// Pay per km is drawn from 8 to 12.1, then raised by trailer level / 50. For example,
			// 200 km at 10 per km gives 2000, and a level 10 trailer adds 20% for 4000 / 10 = 2000
			// × 1.2 = 2400.
			var reward = d.Km * UnityEngine.Random.Range(8f, 12.1f);
			reward += reward * (tra.Level / 50f);

			jobs.Add(new Job
			{
				To = d.City.ToString(),
				From = to,
				JobID = k,
				Km =d.Km,
				RequiredLevel = tra.Level,
				Reward = reward,
				Name = tra.Name,
				TrailerSprite = tra.Image
			});
			k++;

		}
		foreach (var t in jobs)
		{
			var go = Instantiate(sampleJob, transform.Find("Jobs/ScrollView/Viewport/Content").transform);
			go.SetActive(true);
			go.name = "Job" + t.JobID;
			// Cards are stacked 168 units apart starting at -175, while the content height below
			// uses 170 per card, giving a little slack at the bottom.
			go.GetComponent<RectTransform>().anchoredPosition = new Vector2(25f, h);
			go.transform.Find("Header/Text").GetComponent<Text>().text = "To " + t.To;
			go.transform.Find("Reward/Value").GetComponent<Text>().text = TsTools.MoneyStr(t.Reward);
			go.transform.Find("Distance/Value").GetComponent<Text>().text = t.Km + " KM";
			go.transform.Find("Load/Value").GetComponent<Text>().text = t.Load;
			go.transform.Find("Rating").GetComponent<Text>().text = TsTools.MoneyStr(t.Reward / t.Km,true) + " / KM";
			if (lvl >= t.RequiredLevel )
			{
				go.transform.Find("Lvl").gameObject.SetActive(false);
			}
			else
			{
				go.transform.Find("Lvl/Text").GetComponent<Text>().text = "Lvl " + t.RequiredLevel;
			}
			
			// The Ok mark only shows when both level and ownership hold. Otherwise the prefab's
			// default NotOk state is left as it is.
			if(lvl >= t.RequiredLevel&&Prefs.GetTruckBought(t.Name) ){
				go.transform.Find("IsOk/Ok").gameObject.SetActive(true);
				go.transform.Find("IsOk/NotOk").gameObject.SetActive(false);
			}
			go.transform.Find("Trailer").GetComponent<Image>().sprite = t.TrailerSprite;
			go.GetComponent<Button>().onClick.RemoveAllListeners();
			// The lambda captures the foreach variable t. C# 5 and later give each iteration its
			// own t, so each card opens its own job.
			go.GetComponent<Button>().onClick.AddListener(() =>
			{
				ShowJob(t.JobID, false);
			});

			i++;
			h += -168;
		}
		transform.Find("Jobs/ScrollView/Viewport/Content").GetComponent<RectTransform>().sizeDelta =
			new Vector2(1, (i - 1) * 170);
		CancelSelection();
		// The countdown block is skipped on the first fill after startup and shown on every later
		// refresh.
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
		// The list is rebuilt only on the first open or when the current city has changed since
		// the last build.
		if (!canRefresh && city==Prefs.CurrentCity) return;
		canRefresh = false;
		 this.trailers = transform.parent.Find("Garage/Garage").GetComponent<TruckList>().Trailers;
		city = Prefs.CurrentCity;
		if (Prefs.CurrentCity != string.Empty)
		{
			transform.Find("Jobs").transform.Find("GoToCity").gameObject.SetActive(false);
		}
		else
		{
			transform.Find("Jobs").transform.Find("GoToCity").gameObject.SetActive(true);
		}
		RefreshList();

	}

	void ShowJob(int JobID, bool sure)
	{
		var t = GetJobByID(JobID);
		string To = t.To;
		string From = t.From;
		foreach (Transform a in transform.Find("Jobs/ScrollView/Viewport/Content").transform)
		{
			
		a.GetComponent<Image>().enabled = false;

		}
		transform.Find("Jobs/ScrollView/Viewport/Content/Job" + JobID).GetComponent<Image>().enabled = true;
		foreach (Transform a in GameObject.Find("Assets/MenuNavigation/Navs").transform)
		{
			// Route objects are matched by name containing both city names. A city whose name is
			// part of another city's name can match extra routes.
			if (a.name.Contains(To) && a.name.Contains(From))
			{
				a.gameObject.SetActive(true);
			}
			else
			{
				a.gameObject.SetActive(false);
			}
		}

		foreach (Transform ab in GameObject.Find("Assets/MenuNavigation/Canvas/Pins").transform)
		{
			
			ab.Find("To").gameObject.SetActive(false);
			ab.Find("Image").gameObject.SetActive(true);
		}

		GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + To + "/To").gameObject.SetActive(true);
		GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + To + "/Image").gameObject.SetActive(false);
		
		


		transform.Find("Jobs/GetJob/Button").GetComponent<Button>().interactable = true;
		transform.Find("Jobs/GetJob/Button").GetComponent<Button>().onClick.RemoveAllListeners();
		transform.Find("Jobs/GetJob/Button").GetComponent<Button>().onClick.AddListener(() => { GetJob(t.JobID, false,false); });
	}
	public void CancelSelection()
	{
		transform.Find("Jobs/GetJob/Button").GetComponent<Button>().interactable = false;
		transform.Find("Jobs/GetJob/Button").GetComponent<Button>().onClick.RemoveAllListeners();
		foreach (Transform a in GameObject.Find("Assets/MenuNavigation/Navs").transform)
		{
			a.gameObject.SetActive(false);
		}

		foreach (Transform ab in GameObject.Find("Assets/MenuNavigation/Canvas/Pins").transform)
		{
			
			ab.Find("To").gameObject.SetActive(false);
			ab.Find("Image").gameObject.SetActive(true);
		}

		foreach (Transform t in transform.Find("Jobs/ScrollView/Viewport/Content").transform)
		{
			
			t.GetComponent<Image>().enabled = false;
		}
	}

	void GetJob(int JobID, bool sure,bool isRewarded)
	{
		var t = GetJobByID(JobID);
		// Stored so that GetJobFromAd can take the same job once the ad has finished.
		lastJobID = JobID;
		bool levelOk = Prefs.Level >= t.RequiredLevel;
		bool trailerOk = Prefs.GetTruckBought(t.Name);
		// An ad reward skips both the level check and the ownership check.
		if (levelOk && trailerOk || isRewarded)
		{
			// The first call only shows the confirmation dialog. Its Yes button calls back with
			// sure = true, which actually takes the job.
			if (!sure)
			{
				transform.Find("Jobs/Warn").gameObject.SetActive(true);
				transform.Find("Jobs/Warn/Sure").gameObject.SetActive(true);
				transform.Find("Jobs/Warn/NotOk").gameObject.SetActive(false);
				
				transform.Find("Jobs/Warn/Sure/Yes").GetComponent<Button>().onClick.RemoveAllListeners();
				transform.Find("Jobs/Warn/Sure/Yes").GetComponent<Button>().onClick.AddListener(()=> { GetJob(t.JobID,true,false);});
			}else{
				
				
				Debug.Log("点击得到新任务埋点");
				GarletraSDKManager.instance.ShowInterstitial();
				Prefs.Job.JobID = JobID;
				transform.Find("Jobs/Warn").gameObject.SetActive(false);
				transform.Find("Jobs").gameObject.SetActive(false);
				transform.Find("Panel").gameObject.SetActive(true);
				Prefs.Job.Name = t.Name;
				Prefs.Job.From=t.From;
				Prefs.Job.To = t.To;
				Prefs.Job.Km = t.Km;
				Prefs.Job.Reward = t.Reward;
				
				// The job start is recorded as the sky cycle's ticks, in game time rather than
				// real time.
				Prefs.Job.Time = FindObjectOfType<TOD_Sky>().Cycle.Ticks;
				Prefs.IsTrailerContacted = false;

				Camera.main.GetComponent<Init>().SpawnTrailer();
				
				
				Camera.main.GetComponent<Init>().SetNavigation(true,false);
				SetCurrentJobMenu();
				GameObject.Find("Map").transform.Find("Cities/"+Prefs.CurrentCity+"/"+Prefs.CurrentCity+"Repair/Jobs").gameObject.SetActive(false);
				
				
			}
		}else{
			string text = "";
			if (!levelOk && !trailerOk)
			{
				 text = "You need to be Level " + t.RequiredLevel + " and a trailer suitable for this job \r\n\r\n <color=green>You can watch an ad to unlock trailer once for free</color>";
			}else if (!levelOk){
				
				 text = "You need to be Level " + t.RequiredLevel + " to get this job \r\n\r\n <color=green>You can watch an ad to unlock trailer once for free</color>";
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
		// JobID 0 is set before SetCurrentJobMenu so that the menu shows the no-job state.
		Prefs.Job.JobID = 0;
		Destroy(GameObject.FindWithTag("Trailer"));
		// The cancel penalty is one fifth of the job's reward, the same figure shown in the cancel
		// prompt. Money can go below zero.
		Prefs.Money -= (Prefs.Job.Reward / 5f);
		transform.Find("Panel/Profile/Panel/Balance").GetComponent<Text>().text=TsTools.MoneyStr(Prefs.Money);
		Prefs.IsTrailerContacted = false;
		GameObject.Find("UI/DashBoard").GetComponent<RCC_DashboardInputs>().SetLabels();
		if (GameObject.Find("Truck/Arrow"))
		{
			GameObject.Find("Truck/Arrow").gameObject.SetActive(false);
		}
		Camera.main.GetComponent<VehicleCameraController>().mouseOrbit.SetTrailer();
		SetCurrentJobMenu();
		// Prefs.Job.To is still read here even after the job is cleared, because only the JobID is
		// reset.
		Destroy(GameObject.Find("Areas/DeliverAreas/"+Prefs.Job.To +"/ParkSpot(Clone)"));
		// Resets the trailer damage to 1, which the panel shows as 0% cargo damage.
		Prefs.TrailerDamage = 1f;
		Camera.main.GetComponent<Init>().FinishJob();
		if(Prefs.CurrentCity!=string.Empty)GameObject.Find("Map").transform.Find("Cities/"+Prefs.CurrentCity+"/"+Prefs.CurrentCity+"Repair/Jobs").gameObject.SetActive(true);
		Resources.UnloadUnusedAssets();
	}

	public void WatchAd()
	{
		var n = GameObject.Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>();
		n.type = "GetJob";
		n.ShowAd();
	}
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
	private void Awake()
	{
		sc = GameObject.Find("Assets").transform.Find("MenuNavigation/Tractor").GetComponent<SplineController>();
		tractor = GameObject.Find("Assets").transform.Find("MenuNavigation/Tractor").transform;
	}

	private SplineController sc;
	private float pos;
	private OrbitMap orbitNav;
	private Transform tractor;
	private Vector3 tracPos;
	private bool isDirectionCorrect;
	private  bool _update;
	public void SetCurrentJobMenu()
	{
		if (tractor == null)
		{
			tractor = GameObject.Find("Assets").transform.Find("MenuNavigation/Tractor").transform;
			sc = tractor.GetComponent<SplineController>();
		}

		tractor.gameObject.SetActive(false);
		tracPos = tractor.transform.position;
		orbitNav = transform.Find("Nav/RawImage").GetComponent<OrbitMap>();
		orbitNav.distance = 70;
		orbitNav.m_orbitX = 1039;
		orbitNav.m_orbitY = -1065;
		foreach (Transform ab in GameObject.Find("Assets/MenuNavigation/Canvas/Pins").transform)
		{
			ab.Find("To").gameObject.SetActive(false);
			ab.Find("Image").gameObject.SetActive(true);
			ab.Find("Image").GetComponent<Image>().color = new Color32(255, 255, 255, 255);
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
			foreach (Transform a in GameObject.Find("Assets/MenuNavigation/Navs").transform)
			{
				a.gameObject.SetActive(false);
			}
			GameObject.Find("UI/DashBoard/BottomBg/CurrentJob").GetComponent<Text>().text=string.Empty;
			
			if (Prefs.CurrentCity != string.Empty)
			{
				// Centres the map on the current city's pin, using the same -17000 / -332 offsets
				// applied to the route midpoint below.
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
			CurvySpline cpr = null;
			isDirectionCorrect = false;
			foreach (Transform a in GameObject.Find("Assets/MenuNavigation/Navs").transform)
			{
				if (a.name.Contains(to) && a.name.Contains(from))
				{
					a.gameObject.SetActive(true);
					cpr = a.GetComponent<CurvySpline>();
					// A route named starting with the origin city is travelled forward. Otherwise
					// the tractor runs it backward from the other end.
					if (a.name.StartsWith(from))
					{
						isDirectionCorrect = true;
					}
				}
				else
				{
					a.gameObject.SetActive(false);
				}
			}
			
			GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + to+"/To").gameObject.SetActive(true);
			GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + to+"/Image").gameObject.SetActive(false);
			
			
			sc.Spline = cpr;
			var toN =GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + to).transform;
			var fromN =GameObject.Find("Assets/MenuNavigation/Canvas/Pins/" + from).transform;
			orbitNav.m_orbitX =(toN.position.x+fromN.position.x)/2f - 17000;
			orbitNav.m_orbitY =(toN.position.z+fromN.position.z)/2f+-332;
			orbitNav.distance = 50;
			
			
			if (!isDirectionCorrect)
			{
				sc.OrientationAxis = OrientationAxisEnum.Backward;
			}
			else
			{
				sc.OrientationAxis = OrientationAxisEnum.Forward;
			}
			Init ii = Camera.main.GetComponent<Init>();
			float totalKm = Prefs.Job.Km;
			float yuzde =  ii._navYuzde;
			// Shows the distance left: for example, 300 km at 40% done gives floor(300 - 120) =
			// 180 KM.
			var km = (float)(Math.Floor(totalKm - ((totalKm/100)* yuzde)));
			transform.Find("Panel/CurrentJob/Perc").GetComponent<Slider>().value = yuzde;
			transform.Find("Panel/CurrentJob/Perc/Fill Area/Fill/Km").GetComponent<Text>().text=km+" KM";
			// Below 15% the fill bar is too short to hold the km label, so the label is hidden.
			if (yuzde< 15)
			{
				transform.Find("Panel/CurrentJob/Perc/Fill Area/Fill/Km").gameObject.SetActive(false);
				
			}
			else
			{
				transform.Find("Panel/CurrentJob/Perc/Fill Area/Fill/Km").gameObject.SetActive(true);
			}

			
			// Turns percent done into a spline position from 0 to 1. In the backward case this is
			// 1 - p, and in the forward case it is |0 - p| = p.
			pos =  (isDirectionCorrect ? 0 : 1) - ((float)(yuzde)/100f);
			
			if (pos < 0)
			{
				pos *= -1f;
			}
				
			_update = true;
			
			
			transform.Find("Panel/NoJob").gameObject.SetActive(false);
			transform.Find("Panel/CurrentJob").gameObject.SetActive(true);
			var trailers = transform.parent.Find("Garage/Garage").GetComponent<TruckList>().Trailers;
			foreach (var truck in trailers)
			{
				if (truck.Name == Prefs.Job.Name)
				{
					transform.Find("Panel/CurrentJob/Trailer").GetComponent<Image>().sprite = truck.Image;
				}
			}
			transform.Find("Panel/CurrentJob/Path").GetComponent<Text>().text = Prefs.Job.From+ " to " +Prefs.Job.To ;
			transform.Find("Panel/CurrentJob/Reward/Value").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.Job.Reward);
			transform.Find("Panel/CurrentJob/Km/Value").GetComponent<Text>().text = Prefs.Job.Km + " KM";
			transform.Find("Panel/CurrentJob/CargoDamage/Value").GetComponent<Text>().text ="% "+(100-Mathf.Floor(Prefs.TrailerDamage*100));
			// Integer division by Km; a job with 0 km would make this an infinite value before the
			// cast.
			transform.Find("Panel/CurrentJob/KMP/Value").GetComponent<Text>().text = "$ " + (int) (Prefs.Job.Reward / Prefs.Job.Km);
			transform.Find("Panel/CurrentJob/Warn/Sure/Text").GetComponent<Text>().text = "Do you want to Cancel Job \r\nfor a penalty of " + TsTools.MoneyStr(Prefs.Job.Reward / 5f) + "?";
			
			
			GameObject.Find("UI/DashBoard/BottomBg/CurrentJob").GetComponent<Text>().text="To: "+Prefs.Job.To+", "+TsTools.MoneyStr(Prefs.Job.Reward);
			
		}

		
	}

	void Update()
	{	
		if (_update)
		{
		// Nudges the spline position each frame until the tractor moves, which shows the
		// controller has placed it. Only then is it made visible and updating stops.
		sc.InitialPosition = pos;
		if(isDirectionCorrect){pos+=0.00001f;}else {pos -= 0.00001f;}
		
		newTracPos = tractor.transform.position;
		if (newTracPos!=tracPos)
		{
			tractor.gameObject.SetActive(true);
			_update = false;
		}
		
		}
	}

	Vector3 newTracPos=new Vector3();
	 /// <summary>
	 /// Returns null when no job in the current list has this ID.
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

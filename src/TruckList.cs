/*
 * Builds and drives a truck and trailer shop screen. SetList fills two scroll lists from the
 * Trucks and Trailers arrays, rebuilding them only when the player level has changed. A truck card
 * opens ShowDetail, whose buttons lead to Buy or Drive. A trailer card leads straight to
 * BuyTrailer. Ownership, money, level and the current truck all live in Prefs, and each entry's
 * Name is the key for that saved state, for the card's object name and for the prefab path under
 * Resources. Drive replaces the live vehicle in the scene, rewires the components that pointed at
 * the old one, and then rebuilds the menu model through SetNavTruck.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityStandardAssets.Utility;
using UnityEngine.SocialPlatforms;
using Serialization;
using Boomlagoon.JSON;
using LibTessDotNet;



public class TruckList : MonoBehaviour {

	/// <summary>
	/// Filled in the Inspector. The empty default lets the foreach loops and GetTruckByName run
	/// without a null check when nothing has been assigned.
	/// </summary>
	public Truck[] Trucks = new Truck[0];
	public Truck[] Trailers = new Truck[0];
	/// <summary>
	/// Template cards that SetList clones for each entry and then activates, so the templates
	/// themselves can stay hidden.
	/// </summary>
	public GameObject sampleTruck;
	public GameObject sampleTrailer;
	public GameObject title;

	/// <summary>
	/// A cache guard for SetList. The lists are rebuilt only on the first call or after lastLevel
	/// differs from Prefs.Level, because level is the only input besides ownership that changes how
	/// a card looks.
	/// </summary>
	private bool isListSet;
	private int lastLevel;

	[Serializable]
	public class Truck{
		public string Name;
		public float Price;
		public int Hp;
		public Sprite Image;
		public int Level;
	}

	/// <summary>
	/// The scroll position is reset and the panel shown before the cache check, so reopening always
	/// starts at the top even when the cards are reused.
	/// </summary>
	public void SetList(){
		gameObject.SetActive(true);
		transform.Find("ScrollView/Viewport/Content").GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
		int Level = Prefs.Level;
		if (isListSet && lastLevel == Level) {
			return;
		}

		lastLevel = Level;


		// Destroy is deferred to the end of the frame, so the old cards still exist while the new
		// ones are added. Later lookups by name happen in separate clicks, after the old cards are
		// gone.
		foreach (Transform c in transform.Find("ScrollView/Viewport/Content")) {
			GameObject.Destroy (c.gameObject);
		}

		// Truck cards form two columns: an odd xPos gives x=50 and an even one gives x=520, and y
		// drops by 210 after every second card. With five trucks the y values are -200, -200,
		// -410, -410 and -620.
		int yPos = -200;
		int xPos = 1;

		foreach (Truck t in Trucks) {
			GameObject card = GameObject.Instantiate (sampleTruck, transform.Find("ScrollView/Viewport/Content"));
			card.SetActive (true);
			// The "Driving" badge marks the truck that Prefs says is in use. Drive later moves
			// this badge by finding cards through their names.
			if (Prefs.CurrentTruck == t.Name) {
				card.transform.Find ("Header/Driving").gameObject.SetActive (true);
			}
			card.GetComponent<RectTransform> ().anchoredPosition = new Vector2 ((xPos % 2 != 0) ? 50 : 520, yPos);
			card.transform.Find ("Truck").GetComponent<Image> ().sprite = t.Image;
			if (!Prefs.GetTruckBought (t.Name)) {
				// A locked, unowned truck shows its required level and a dimmed image (alpha 150
				// of 255). It still gets the click listener below, so its details can be viewed.
				if (t.Level > Level) {
					card.transform.Find ("Lvl").gameObject.SetActive (true);
					card.transform.Find ("Lvl/Text").GetComponent<Text> ().text = "Lvl " + t.Level.ToString ();
					card.transform.Find ("Truck").GetComponent<Image>().color = new Color32 (255, 255, 255, 150);
				}
				card.transform.Find ("Price/Value").GetComponent<Text> ().text = t.Price.MoneyStr ();
			} else {
				card.transform.Find ("Price/Owned").gameObject.SetActive (true);
				card.transform.Find ("Price/Value").gameObject.SetActive (false);
			}
			card.transform.Find ("HP/Value").GetComponent<Text> ().text = t.Hp + " HP";
			// The card takes the entry's name so that Buy and Drive can reach it through a path
			// such as "Content/<Name>/Price/Value".
			card.name = t.Name;
			card.GetComponent<Button> ().onClick.RemoveAllListeners ();
			// Each foreach iteration has its own t, so every lambda opens the truck of its own
			// card.
			card.GetComponent<Button> ().onClick.AddListener (
				() => {
					ShowDetail (t.Name);
				}
			);
			xPos++;
			if (xPos == 3) {
				xPos = 1;
				yPos = yPos + -210;
			}

		}
		// The content height covers the number of rows plus margin. Five trucks give
		// ceil(5/2)*210+40 = 670.
		transform.Find("ScrollView/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(0,(int)Math.Ceiling(Trucks.Length/2.00)*210+40);

		// The trailer list belongs to a sibling panel, so it is found through the parent rather
		// than this object.
		GameObject trailerPanel = transform.parent.Find ("Trailers").gameObject;

		foreach (Transform c in trailerPanel.transform.Find("ScrollView/Viewport/Content")) {
			GameObject.Destroy (c.gameObject);
		}

		// Trailers use a single column at x=25, starting at y=-140 and stepping 150. Three
		// trailers sit at -140, -290 and -440, and the content height is 3*150+20 = 470.
		yPos = -140;

		foreach (Truck t in Trailers) {
			GameObject card = GameObject.Instantiate (sampleTrailer, trailerPanel.transform.Find("ScrollView/Viewport/Content"));
			card.SetActive (true);
			card.name = t.Name;
			card.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (25, yPos);
			card.transform.Find ("Header/Text").GetComponent<Text> ().text = t.Name;
			card.transform.Find ("Truck").GetComponent<Image> ().sprite = t.Image;
			// Listeners are cleared first, so a trailer that is locked or already owned ends up
			// with no click action at all. Only an unlocked, unowned trailer gets the purchase
			// prompt.
			card.GetComponent<Button> ().onClick.RemoveAllListeners ();
			if (!Prefs.GetTruckBought (t.Name)) {
				if (t.Level > Level) {
					card.transform.Find ("Lvl").gameObject.SetActive (true);
					card.transform.Find ("Lvl/Text").GetComponent<Text> ().text = "Lvl " + t.Level.ToString ();
					// Locked trailers are dimmed more strongly than trucks (alpha 120).
					card.transform.Find ("Truck").GetComponent<Image>().color = new Color32 (255, 255, 255, 120);
				} else {
					card.GetComponent<Button> ().onClick.AddListener (
						() => {
							BuyTrailer (t.Name, false);
						}
					);
				}
				card.transform.Find ("Price/Value").GetComponent<Text> ().text = t.Price.MoneyStr ();
			} else {
				card.transform.Find ("Price/Owned").gameObject.SetActive (true);
				card.transform.Find ("Price/Value").gameObject.SetActive (false);
			}
			xPos++;
			yPos = yPos + -150;

		}
		trailerPanel.transform.Find("ScrollView/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(0,(int)Math.Ceiling((double)Trailers.Length)*150+20);
		isListSet = true;
	}

	public void Close(){
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Fills the shared Detail panel for one truck. GetTruckByName returns null for an unknown
	/// name, so Name must come from one of the arrays.
	/// </summary>
	public void ShowDetail(string Name){
		gameObject.transform.Find ("Detail").gameObject.SetActive (true);
		Truck t = GetTruckByName(Name);
		bool isBought = Prefs.GetTruckBought(t.Name);

		gameObject.transform.Find ("Detail/Panel/Image").GetComponent<Image> ().sprite = t.Image;

		// Unowned trucks show the current balance and price. Owned trucks show the "Owned" label
		// instead.
		if (!isBought) {
			gameObject.transform.Find ("Detail/Panel/Header/Balance").gameObject.SetActive (true);
			gameObject.transform.Find ("Detail/Panel/Header/Balance").GetComponent<Text> ().text = "Balance: " + Prefs.Money.MoneyStr ();
			gameObject.transform.Find ("Detail/Panel/Price/Value").GetComponent<Text> ().text = t.Price.MoneyStr ();
			gameObject.transform.Find ("Detail/Panel/Price/Value").gameObject.SetActive (true);
			gameObject.transform.Find ("Detail/Panel/Price/Owned").gameObject.SetActive (false);
		} else {
			gameObject.transform.Find ("Detail/Panel/Header/Balance").gameObject.SetActive (false);
			gameObject.transform.Find ("Detail/Panel/Price/Value").gameObject.SetActive (false);
			gameObject.transform.Find ("Detail/Panel/Price/Owned").gameObject.SetActive (true);
		}
		gameObject.transform.Find ("Detail/Panel").Find ("Lvl").gameObject.SetActive (false);
		gameObject.transform.Find ("Detail/Panel/Hp/Value").GetComponent<Text> ().text = t.Hp.ToString ();
		// The listeners from the previously shown truck are cleared first, so Buy and Drive act
		// only on this truck.
		gameObject.transform.Find ("Detail/Panel/BuyButton").GetComponent<Button>().onClick.RemoveAllListeners();
		gameObject.transform.Find ("Detail/Panel/DriveButton").GetComponent<Button>().onClick.RemoveAllListeners();
		// Below the unlock level, both action buttons are hidden. Otherwise only one of them is
		// shown: Buy when the truck is unowned, Drive when it is owned.
		if (Prefs.Level < t.Level) {
			gameObject.transform.Find ("Detail/Panel/Lvl").gameObject.SetActive (true);
			gameObject.transform.Find ("Detail/Panel/Lvl/Text").GetComponent<Text> ().text = "Lvl " + t.Level.ToString ();
			gameObject.transform.Find ("Detail/Panel/BuyButton").gameObject.SetActive (false);
			gameObject.transform.Find ("Detail/Panel/DriveButton").gameObject.SetActive (false);
		} else {
			gameObject.transform.Find ("Detail/Panel/BuyButton").GetComponent<Button> ().onClick.AddListener (
				() => {
					Buy (t.Name, false);
				}
			);
			gameObject.transform.Find ("Detail/Panel/DriveButton").GetComponent<Button> ().onClick.AddListener (
				() => {
					Drive(t.Name);
				}
			);

			gameObject.transform.Find ("Detail/Panel/BuyButton").gameObject.SetActive (!isBought);
			gameObject.transform.Find ("Detail/Panel/DriveButton").gameObject.SetActive (isBought);
		}
		// Drive is disabled for the truck already in use, matching the early return in Drive.
		if (Prefs.CurrentTruck == Name) {
			gameObject.transform.Find ("Detail/Panel/DriveButton").GetComponent<Button> ().interactable = false;
		} else {
			gameObject.transform.Find ("Detail/Panel/DriveButton").GetComponent<Button> ().interactable = true;
		}
				
	}

	/// <summary>
	/// Buying takes two steps. A call with isSure false opens a confirmation whose Yes button calls
	/// Buy again with isSure true. Money is checked again on the second call, and the ownership
	/// check stops a repeated Yes from charging twice.
	/// </summary>
	public void Buy(string Name, bool isSure){
		Truck t = GetTruckByName(Name);
		float Money = Prefs.Money;
		transform.parent.Find ("Buy").gameObject.SetActive (true);
		if (Money >= t.Price) {
			if (!isSure) {
				transform.parent.Find ("Buy/NeedMoney").gameObject.SetActive (false);
				transform.parent.Find ("Buy/Sure").gameObject.SetActive (true);
				transform.parent.Find ("Buy/Sure/Text").GetComponent<Text> ().text = "Do you want to buy this truck for " + t.Price.MoneyStr () + " ?";
				transform.parent.Find ("Buy/Sure/Yes").GetComponent<Button>().onClick.RemoveAllListeners();
				transform.parent.Find ("Buy/Sure/Yes").GetComponent<Button>().onClick.AddListener(() => {
					Buy(t.Name, true);
				});
			} else if (!Prefs.GetTruckBought (t.Name)) {
				// Money is deducted, the spent total grows and ownership is saved. Then the open
				// Detail panel and the card are switched to "Owned" without rebuilding the list.
				Prefs.Money = Money - t.Price;
				Prefs.MoneySpent = Prefs.MoneySpent + t.Price;
				Prefs.SetTruckBought (t.Name);
				transform.parent.Find ("Buy").gameObject.SetActive (false);
				transform.Find ("Detail/Panel/BuyButton").gameObject.SetActive (false);
				transform.Find ("Detail/Panel/DriveButton").gameObject.SetActive (true);
				transform.Find ("ScrollView/Viewport/Content/" + Name + "/Price/Value").gameObject.SetActive (false);
				transform.Find ("ScrollView/Viewport/Content/" + Name + "/Price/Owned").gameObject.SetActive (true);
				// The profile balance sits outside this panel's parent, hence the climb through
				// parent.parent.
				transform.parent.parent.Find ("Navigation/Panel/Profile/Panel/Balance").GetComponent<Text> ().text = Prefs.Money.MoneyStr ();
				// The PlayerPrefs flag records that the all-trucks achievement has been reported.
				// It is set only in the success callback, so a failed report is retried on a later
				// purchase.
				if (PlayerPrefs.GetInt ("trnasdbaoogn2sd", 0) == 0 && Social.localUser.authenticated) {
					bool allBought = true;
					// Only the Trucks array counts here. Trailers have their own achievement in
					// BuyTrailer.
					foreach (Truck it in Trucks) {
						if (!Prefs.GetTruckBought(it.Name)) {
							allBought = false;
							break;
						}
					}
					bool isAndroid = (Application.platform == RuntimePlatform.Android);

					if (allBought) {
						// A platform-specific achievement ID is chosen, and 100.0 reports the
						// achievement as complete.
						Social.ReportProgress (isAndroid ? "PLAY_GAMES_ACHIEVEMENT_ID_TRUCKS" : "truckstacker", 100.0, (bool success) => {
							if(success){
								PlayerPrefs.SetInt ("trnasdbaoogn2sd", 1);
							}
						});
					}
				}
			}
		} else {
			// If the player can't afford the item, the shared Buy dialog shows the "need money"
			// view instead of the confirmation.
			transform.parent.Find ("Buy/NeedMoney").gameObject.SetActive (true);
			transform.parent.Find ("Buy/Sure").gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// The trailer version of Buy, using the same two-step confirmation and re-checks.
	/// GetTruckByName searches Trucks before Trailers, so a trailer name must not also be used by a
	/// truck.
	/// </summary>
	public void BuyTrailer(string Name, bool isSure){
		Truck t = GetTruckByName(Name);
		float Money = Prefs.Money;
		transform.parent.Find ("Buy").gameObject.SetActive (true);
		if (Money >= t.Price) {
			if (!isSure) {
				transform.parent.Find ("Buy/NeedMoney").gameObject.SetActive (false);
				transform.parent.Find ("Buy/Sure").gameObject.SetActive (true);
				transform.parent.Find ("Buy/Sure/Text").GetComponent<Text> ().text = "Do you want to buy this trailer for " + t.Price.MoneyStr () + " ?";
				transform.parent.Find ("Buy/Sure/Yes").GetComponent<Button>().onClick.RemoveAllListeners();
				transform.parent.Find ("Buy/Sure/Yes").GetComponent<Button>().onClick.AddListener(() => {
					BuyTrailer(t.Name, true);
				});
			} else if (!Prefs.GetTruckBought (t.Name)) {
				Prefs.Money = Money - t.Price;
				Prefs.MoneySpent = Prefs.MoneySpent + t.Price;
				Prefs.SetTruckBought (t.Name);
				transform.parent.Find ("Buy").gameObject.SetActive (false);
				// Clearing the card's listeners stops a purchased trailer from opening the
				// purchase prompt again until the list is rebuilt.
				transform.parent.Find ("Trailers/ScrollView/Viewport/Content/"+Name).GetComponent<Button>().onClick.RemoveAllListeners();
				transform.parent.Find ("Trailers/ScrollView/Viewport/Content/"+Name+"/Price/Value").gameObject.SetActive (false);
				transform.parent.Find ("Trailers/ScrollView/Viewport/Content/"+Name+"/Price/Owned").gameObject.SetActive (true);
				transform.parent.parent.Find ("Navigation/Panel/Profile/Panel/Balance").GetComponent<Text> ().text = Prefs.Money.MoneyStr ();
				// A separate PlayerPrefs flag guards the all-trailers achievement, with the same
				// retry rule as for trucks.
				if (PlayerPrefs.GetInt ("tra3xnasdbaoogn2sd", 0) == 0 && Social.localUser.authenticated) {
					bool allBought = true;
					foreach (Truck it in Trailers) {
						if (!Prefs.GetTruckBought(it.Name)) {
							allBought = false;
							break;
						}
					}
					bool isAndroid = (Application.platform == RuntimePlatform.Android);

					if (allBought) {
						Social.ReportProgress (isAndroid ? "PLAY_GAMES_ACHIEVEMENT_ID_TRAILERS" : "trailerstacker", 100.0, (bool success) => {
							if(success){
								PlayerPrefs.SetInt ("tra3xnasdbaoogn2sd", 1);
							}
						});
					}
				}
			}
		} else {
			transform.parent.Find ("Buy/NeedMoney").gameObject.SetActive (true);
			transform.parent.Find ("Buy/Sure").gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Replaces the live vehicle with the chosen owned truck. It does nothing when the truck is
	/// already current, and it shows the Warn panel instead while Prefs reports a trailer as
	/// connected.
	/// </summary>
	private void Drive(string Name){
		if (Prefs.CurrentTruck != Name) {
			if (!Prefs.IsTrailerContacted) {
				transform.Find ("ScrollView/Viewport/Content/" + Prefs.CurrentTruck + "/Header/Driving").gameObject.SetActive (false);
				transform.Find ("ScrollView/Viewport/Content/" + Name + "/Header/Driving").gameObject.SetActive (true);
				// The fuel level is read from the dashboard gauge before switching, so it carries
				// over through Prefs.
				Prefs.Fuel = GameObject.Find ("UI/DashBoard/Fuel/Radial").GetComponent<Image> ().fillAmount;
				Prefs.CurrentTruck = Name;
				// On a Unity object, !! uses the library's existence check. The traffic spawner is
				// moved off the old truck first, because destroying the old truck would destroy
				// its children too.
				if (!!GameObject.FindObjectOfType<RCC_CarControllerV3>().transform.Find("TrafficSpawner")){
					GameObject.FindObjectOfType<RCC_CarControllerV3>().transform.Find("TrafficSpawner").parent = GameObject.Find("Truck").transform;
				}
				// The old transform is still readable after the Destroy call, because Unity
				// removes the object only at the end of the frame. Its position and rotation are
				// copied onto the new truck.
				Transform oldtransform = GameObject.FindObjectOfType<RCC_CarControllerV3>().transform;
				UnityEngine.Object.Destroy (GameObject.FindObjectOfType<RCC_CarControllerV3>().gameObject);
				// The prefab is loaded by the entry's name from a Resources "Truck" folder and
				// placed under the scene's "Truck" object.
				GameObject newTruck = (GameObject)Instantiate (Resources.Load ("Truck/" + Name), GameObject.Find("Truck").transform);
				newTruck.name = Name;
				newTruck.transform.position = oldtransform.position;
				newTruck.transform.rotation = oldtransform.rotation;
				// A non-zero JobID means a job trailer exists. The trailer and each of its wheel
				// colliders are pointed at the new controller so it tows with the new truck.
				if (Prefs.Job.JobID != 0) {
					newTruck.transform.Find ("Static").gameObject.SetActive (true);
					GameObject.FindWithTag ("Trailer").GetComponent<RCC_TruckTrailer>().carController = newTruck.GetComponent<RCC_CarControllerV3>();
					foreach (Transform wh in GameObject.FindWithTag ("Trailer").transform.Find ("Wheel Colliders")) {
						wh.GetComponent<RCC_WheelCollider> ().SetCarController ();
					}
				}
				if (!!GameObject.Find ("Truck/Arrow")) {
					GameObject.Find ("Truck/Arrow").GetComponent<FollowTarget> ().target = newTruck.transform.Find ("Chassis/Head").transform;
				}

				// The spawner is moved back under the new truck, and each traffic car is then told
				// to update.
				if (!!GameObject.Find ("Truck/TrafficSpawner")){
					GameObject.Find("Truck/TrafficSpawner").transform.parent = newTruck.transform;
				}

				if (!!GameObject.Find ("TrafficCarsContainer")){
					foreach(Transform car in GameObject.Find("TrafficCarsContainer").transform){
						car.GetComponent<TSSimpleCar2>().UpdateTS();
					}
				}
				GameObject.Find ("UI/DashBoard/TruckDamage/Radial").GetComponent<Image>().fillAmount = Prefs.TruckDamage;
				// These calls change the shared material asset, so the specular setting also
				// applies to every other renderer that uses these materials.
				if (Prefs.Quality == "Low") {
					newTruck.transform.Find ("Chassis/Body").GetComponent<MeshRenderer> ().sharedMaterial.EnableKeyword ("_SPECULARHIGHLIGHTS_OFF");
					newTruck.transform.Find ("Chassis/Head").GetComponent<MeshRenderer> ().sharedMaterial.EnableKeyword ("_SPECULARHIGHLIGHTS_OFF");
					newTruck.transform.Find ("Chassis/Body").GetComponent<MeshRenderer> ().sharedMaterial.SetFloat ("_SpecularHighlights", 0);
					newTruck.transform.Find ("Chassis/Head").GetComponent<MeshRenderer> ().sharedMaterial.SetFloat ("_SpecularHighlights", 0);
				} else {
					newTruck.transform.Find ("Chassis/Body").GetComponent<MeshRenderer> ().sharedMaterial.DisableKeyword ("_SPECULARHIGHLIGHTS_OFF");
					newTruck.transform.Find ("Chassis/Head").GetComponent<MeshRenderer> ().sharedMaterial.DisableKeyword ("_SPECULARHIGHLIGHTS_OFF");
					newTruck.transform.Find ("Chassis/Body").GetComponent<MeshRenderer> ().sharedMaterial.SetFloat ("_SpecularHighlights",1);
					newTruck.transform.Find ("Chassis/Head").GetComponent<MeshRenderer> ().sharedMaterial.SetFloat ("_SpecularHighlights",1);
				}
				// Scene components that cached the old vehicle are told to look it up again. This
				// must run after the new truck is parented and named.
				GameObject.FindWithTag ("MainCamera").GetComponent<VehicleCameraController> ().SetCamera ();
				GameObject.FindWithTag ("MainCamera").GetComponent<Init> ().SetTruck ();
				GameObject.FindObjectOfType<RCC_MobileButtons> ().SetController ();
				GameObject.FindObjectOfType<DashboardButtons> ().SetButtons ();
				GameObject.FindObjectOfType<RCC_DashboardInputs> ().SetLabels ();
				GameObject.FindObjectOfType<NavigationCamera> ().target = newTruck.transform;
				GameObject.FindObjectOfType<WeatherTs> ().SetWipers ();
				newTruck.GetComponent<RCC_CarControllerV3> ().engineRunning = true;
				newTruck.GetComponent<RCC_CarControllerV3> ().fuelInput = 1;
				transform.Find ("Detail").gameObject.SetActive (false);
				if(Prefs.Gear == "Auto"){
					newTruck.GetComponent<RCC_CarControllerV3> ().automaticGear = true;
				}else{
					newTruck.GetComponent<RCC_CarControllerV3> ().automaticGear = false;
				}
				// The guard is cleared so that SetNavTruck rebuilds the menu model for the new
				// truck. UnloadUnusedAssets then frees what the destroyed truck left behind.
				isNavTruckSet = false;
				SetNavTruck(Name);
				Resources.UnloadUnusedAssets ();
			} else {
				transform.parent.Find ("Warn").gameObject.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Makes SetNavTruck build its model at most once until Drive clears the flag.
	/// </summary>
	private bool isNavTruckSet = false;

	/// <summary>
	/// Builds a static copy of the truck for the menu navigation view. The prefab must exist under
	/// Resources "Truck/&lt;name&gt;", or reading its transform fails.
	/// </summary>
	public void SetNavTruck(string truckName){
		if (isNavTruckSet) {
			return;
		}
		GameObject original = Resources.Load ("Truck/" + truckName) as GameObject;
		GameObject newTruck = original.transform.Find ("Chassis").gameObject;
		// Every earlier model is removed, except the "Shadow" child kept under the Tractor holder.
		foreach (Transform c in GameObject.Find("Assets/MenuNavigation/Tractor").transform) {
			if (c.name != "Shadow") {
				GameObject.Destroy (c.gameObject);
			}
		}
		GameObject container = new GameObject ();
		container.name = truckName;
		container.transform.parent = GameObject.Find ("Assets/MenuNavigation/Tractor").transform;
		container.transform.localScale = new Vector3 (7, 7, 7);
		container.transform.localPosition = new Vector3 (0, 0, 3.94f);
		container.transform.localRotation = Quaternion.Euler (new Vector3 (90, 0, 0));
		// Only the Chassis and Wheel Models are cloned. Unity names the clones with a "(Clone)"
		// suffix, which the paths below rely on.
		Instantiate (original.transform.Find ("Chassis"), container.transform);
		Instantiate (original.transform.Find ("Wheel Models"), container.transform);
		// Physics, joint and collider parts, along with the interior, lights and shadow, are
		// stripped so the copy is purely visual.
		Destroy (container.transform.Find ("Chassis(Clone)").GetComponent<RCC_Chassis> ());
		Destroy (container.transform.Find ("Chassis(Clone)/Head").GetComponent<ConfigurableJoint> ());
		Destroy (container.transform.Find ("Chassis(Clone)/Head").GetComponent<Rigidbody> ());
		Destroy (container.transform.Find ("Chassis(Clone)/Head/Interior").gameObject);
		Destroy (container.transform.Find ("Chassis(Clone)/Body").GetComponent<BoxCollider> ());
		Destroy (container.transform.Find ("Chassis(Clone)/Body").GetComponent<BoxCollider> ());
		Destroy (container.transform.Find ("Chassis(Clone)/Lights").gameObject);
		Destroy (container.transform.Find ("Chassis(Clone)/Shadow").gameObject);
		// Each object in the hierarchy, including inactive ones, is moved to the "UI" layer so it
		// is drawn on that layer rather than the world's.
		container.layer = LayerMask.NameToLayer ("UI");
		foreach (Transform child in container.GetComponentsInChildren<Transform>(true)) {
			child.gameObject.layer = LayerMask.NameToLayer("UI");
		}
		isNavTruckSet = true;
	}
		
	/// <summary>
	/// A linear search of Trucks and then Trailers that returns the first entry with an exactly
	/// matching name, or null if none matches.
	/// </summary>
	private Truck GetTruckByName(string Name){
		foreach (Truck t in Trucks){
			if (t.Name == Name) {
				return t;
			}
		}
		foreach (Truck t in Trailers){
			if (t.Name == Name) {
				return t;
			}
		}
		return null;
	}

}

/*
 * Trigger that activates its map area while the Player-tagged collider is inside it and
 * deactivates the area on exit. The area name is the trigger's name without "Load". Names matching
 * a Custom.Cities value are looked up under "Map/Cities/", and any other name directly under
 * "Map". For a city, the Jobs object is shown only when no job is active.
 */
using UnityEngine;

public class LoadMap : MonoBehaviour {

	bool isInside;
	bool isUnloaded;

	void OnTriggerEnter (Collider other) {
	// The isInside/isUnloaded flags make repeated enters or exits from several colliders act only once.
	if(other.tag == "Player") {
		if(!isInside) {
			bool isCity = false;
			// For example, a trigger named XLoad controls area X.
			string city = transform.name.Replace("Load", string.Empty);
			foreach(Custom.Cities cityValue in System.Enum.GetValues(typeof(Custom.Cities))) {
				if(city == cityValue.ToString()) {
					isCity = true;
				}
			}
			GameObject.Find("Map").transform.Find(
				          (isCity ? "Cities/" : string.Empty) + city).gameObject.SetActive(true);
			if(isCity) {
				if(Prefs.Job.JobID == 0) {
					GameObject.Find("Map").transform.Find("Cities/" + city + "/" + city + "Repair/Jobs").gameObject.SetActive(true);
				} else {
					GameObject.Find("Map").transform.Find("Cities/" + city + "/" + city + "Repair/Jobs").gameObject.SetActive(false);
				}
			}
			// Unused assets and every loaded asset bundle are released after the area switches on.
			Resources.UnloadUnusedAssets();
			AssetBundle.UnloadAllAssetBundles(true);
			if(Prefs.member) {
				GameObject.Find("Assets/Ads/Interstitial").GetComponent<InterstitialAdManager>().MapLoaded();
			}
		}
		isInside = true;
		isUnloaded = false;
	}
	}

	void OnTriggerExit (Collider other) {
	if(other.tag == "Player") {
		if(!isUnloaded) {
				bool isCity = false;
			string city = transform.name.Replace("Load", string.Empty);
			foreach(Custom.Cities cityValue in System.Enum.GetValues(typeof(Custom.Cities))) {
				if(city == cityValue.ToString()) {
					isCity = true;
				}
			}	
			// Uses the same name lookup as on enter, so the enter and exit paths must stay in
			// step.
			GameObject.Find("Map").transform.Find(
				          (isCity ? "Cities/" : string.Empty) + city).gameObject.SetActive(false);
		}
		isUnloaded = true;
		isInside = false;
		}
	}
}

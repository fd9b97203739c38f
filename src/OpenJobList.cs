/*
 * Trigger that offers the job list when the PlayerTraffic-tagged collider enters. hasEntered keeps
 * repeated enters from reopening the prompt until an exit resets it. Choosing Yes runs ShowList,
 * which opens the pause menu on its Navigation tab and clicks through to the first job.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenJobList : MonoBehaviour {

	bool hasEntered;

	void OnTriggerEnter(Collider c) {
		if(c.tag == "PlayerTraffic") {
			if(!hasEntered) {
				hasEntered = true;
				GameObject.Find("UI").transform.Find("ShowJobList").gameObject.SetActive(true);
				// Listeners are cleared before adding, so the shared Yes button never runs
				// ShowList more than once per click.
				GameObject.Find("UI").transform.Find("ShowJobList/Bg/Yes").GetComponent<Button>().onClick.RemoveAllListeners();
				GameObject.Find("UI").transform.Find("ShowJobList/Bg/Yes").GetComponent<Button>().onClick.AddListener(() => ShowList());
			}
		}
	}

	/// <summary>
	/// The player's truck leaving hides the prompt and re-arms it.
	/// </summary>
	void OnTriggerExit(Collider other) {
		if(other.tag != "PlayerTraffic") return;
		hasEntered = false;
		GameObject.Find("UI").transform.Find("ShowJobList").gameObject.SetActive(false);
	}

	void ShowList() {
		GameObject.Find("UI/Pause").GetComponent<Button>().onClick.Invoke();
		// refreshedTime is set to 0 before the Navigation tab opens.
		GameObject.Find("UI/SettingsPanel/Navigation").GetComponent<JobList>().refreshedTime = 0;
		GameObject.Find("UI/SettingsPanel/Header").GetComponent<MenuChange>().OnMenuChanged("Navigation");
		GameObject.Find("UI/SettingsPanel/Settings").SetActive(false);
		GameObject.Find("UI/SettingsPanel/Controls").SetActive(false);
		GameObject.Find("UI/SettingsPanel/Garage").SetActive(false);
		GameObject.Find("UI/SettingsPanel/Navigation").SetActive(true);
		// GameObject.Find only finds active objects, so Navigation has to be activated before its
		// buttons are looked up and clicked. The NoJob button is clicked before Job1.
		GameObject.Find("UI/SettingsPanel/Navigation/Panel/NoJob/Button").GetComponent<Button>().onClick.Invoke();
		GameObject.Find("UI/SettingsPanel/Navigation/Jobs/ScrollView/Viewport/Content/Job1").GetComponent<Button>().onClick.Invoke();
		GameObject.Find("UI/SettingsPanel/Navigation/Jobs/ScrollView/Viewport/Content/Job1").GetComponent<Image>().enabled = true;
		GameObject.Find("UI").transform.Find("ShowJobList").gameObject.SetActive(false);
	}
}

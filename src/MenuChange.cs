/*
 * Keeps one of four menu tabs (settings, navigation, controls, garage) highlighted at a time.
 * Awake first stores each tab's normal sprite from its child "Image", then selects Navigation. On
 * each switch the chosen tab's background Image gets alpha 1 and its child gets the matching
 * selected sprite. The other three tabs get alpha 0 and their stored normal sprites back. Every
 * recognised switch, including the first one from Awake, also calls ShowRewardVideo(5) on the SDK
 * manager instance.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class MenuChange : MonoBehaviour {
    public GameObject settings;
    public GameObject nav;
    public GameObject controls;
    public GameObject garage;
    /// <summary>
    /// Highlighted sprites, one per tab, shown only while that tab is the selected one.
    /// </summary>
    public Sprite settingsSelected, navSelected, controlsSelected, garageSelected;
    /// <summary>
    /// Normal sprites copied from the scene, used to undo a highlight. They are only right if Awake
    /// reads them before any OnMenuChanged call swaps in a selected sprite.
    /// </summary>
    Sprite settingsSprite, navSprite, controlsSprite, garageSprite;
    private void Awake () {
        settingsSprite = settings.transform.Find ("Image").GetComponent<Image> ().sprite;
        navSprite = nav.transform.Find ("Image").GetComponent<Image> ().sprite;
        controlsSprite = controls.transform.Find ("Image").GetComponent<Image> ().sprite;
        garageSprite = garage.transform.Find ("Image").GetComponent<Image> ().sprite;
        // Opening on Navigation also runs that case's SDK call, so one happens as soon as the
        // object wakes.
        OnMenuChanged ("Navigation");
    }
    /// <summary>
    /// Button must exactly match "Settings", "Navigation", "Controls" or "Garage". Any other
    /// string, null included, matches no case, so nothing changes and the previous tab stays
    /// highlighted.
    /// </summary>
    public void OnMenuChanged (string Button) {
        switch (Button) {
            case "Settings": { 
                Debug.Log("点击设置埋点");
                GarletraSDKManager.instance.ShowRewardVideo(5);
                // Alpha 1 shows this tab's background and alpha 0 hides the others, while all four
                // objects stay active.
                settings.GetComponent<Image> ().color = new Color (1, 1, 1, 1);
                controls.GetComponent<Image> ().color = new Color (1, 1, 1, 0);
                nav.GetComponent<Image> ().color = new Color (1, 1, 1, 0);
                garage.GetComponent<Image> ().color = new Color (1, 1, 1, 0);
                settings.transform.Find ("Image").GetComponent<Image> ().sprite = settingsSelected;
                nav.transform.Find ("Image").GetComponent<Image> ().sprite = navSprite;
                controls.transform.Find ("Image").GetComponent<Image> ().sprite = controlsSprite;
                garage.transform.Find ("Image").GetComponent<Image> ().sprite = garageSprite;
                break;
            }
            case "Navigation": { 
                Debug.Log("点击导航埋点");
                GarletraSDKManager.instance.ShowRewardVideo(5);
                nav.GetComponent<Image> ().color = new Color (1, 1, 1, 1);
                controls.GetComponent<Image> ().color = new Color (1, 1, 1, 0);
                settings.GetComponent<Image> ().color = new Color (1, 1, 1, 0);
                garage.GetComponent<Image> ().color = new Color (1, 1, 1, 0);
                nav.transform.Find ("Image").GetComponent<Image> ().sprite = navSelected;
                settings.transform.Find ("Image").GetComponent<Image> ().sprite = settingsSprite;
                controls.transform.Find ("Image").GetComponent<Image> ().sprite = controlsSprite;
                garage.transform.Find ("Image").GetComponent<Image> ().sprite = garageSprite;
                break;
            }
            case "Controls": {
                Debug.Log("点击控制埋点");
                GarletraSDKManager.instance.ShowRewardVideo(5);
                controls.GetComponent<Image> ().color = new Color (1, 1, 1, 1);
                nav.GetComponent<Image> ().color = new Color (1, 1, 1, 0);
                settings.GetComponent<Image> ().color = new Color (1, 1, 1, 0);
                garage.GetComponent<Image> ().color = new Color (1, 1, 1, 0);
                controls.transform.Find ("Image").GetComponent<Image> ().sprite = controlsSelected;
                settings.transform.Find ("Image").GetComponent<Image> ().sprite = settingsSprite;
                nav.transform.Find ("Image").GetComponent<Image> ().sprite = navSprite;
                garage.transform.Find ("Image").GetComponent<Image> ().sprite = garageSprite;
                break;
            }
            case "Garage": { 
                Debug.Log("点击车库埋点");
                GarletraSDKManager.instance.ShowRewardVideo(5);
                // Same end state as the other cases with Garage as the selected tab; only the
                // order of assignments differs.
                controls.GetComponent<Image> ().color = new Color (1, 1, 1, 0);
                nav.GetComponent<Image> ().color = new Color (1, 1, 1, 0);
                settings.GetComponent<Image> ().color = new Color (1, 1, 1, 0);
                garage.GetComponent<Image> ().color = new Color (1, 1, 1, 1);
                controls.transform.Find ("Image").GetComponent<Image> ().sprite = controlsSprite;
                settings.transform.Find ("Image").GetComponent<Image> ().sprite = settingsSprite;
                nav.transform.Find ("Image").GetComponent<Image> ().sprite = navSprite;
                garage.transform.Find ("Image").GetComponent<Image> ().sprite = garageSelected;
                break;
            }
        }
    }

}

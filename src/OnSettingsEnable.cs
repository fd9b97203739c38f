/*
 * Fills the pause and settings menu each time it is enabled. It freezes time, opens the pause menu
 * through MenuEnable, and loads every toggle, slider and profile field from Prefs. Before loading,
 * SetTrigger sets triggerChange false on all four tabs' buttons and sets it true again afterwards,
 * so the values are assigned while it is off. OnDisable hands back to MenuEnable.Disabled to
 * restore time and audio.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class OnSettingsEnable : MonoBehaviour {
    public GameObject settings;
    public GameObject nav;
    public GameObject controls;
    public GameObject garage;

    /// <summary>
    /// Looked up in OnEnable; OnDisable uses this reference.
    /// </summary>
    GameObject pause;

    public bool showAd = true;
    GameObject bannerAd;

    /// <summary>
    /// Makes the Game Center avatar load only once for this component, however many times the menu
    /// opens.
    /// </summary>
    private bool isProfileImgSet = false;
    private bool isStoreSet = false;
    private void OnEnable () {
        Debug.Log("进来！！！");
        SetTrigger (false, settings);
        SetTrigger (false, nav);
        SetTrigger (false, controls);
        SetTrigger (false, garage);

        pause = GameObject.Find ("UI/Pause");
        pause.GetComponent<MenuEnable>().Enabled();
        

        // Controller 0 selects Button, 1 selects Tilt, and any other value selects Steering.
        switch (Prefs.Controller) {
            case 0: controls.transform.Find ("Controllers/Button").GetComponent<Toggle> ().isOn = true; break;
            case 1: controls.transform.Find ("Controllers/Tilt").GetComponent<Toggle> ().isOn = true; break;
            default: controls.transform.Find ("Controllers/Steering").GetComponent<Toggle> ().isOn = true; break;
        }

        if (Prefs.Gear == "Auto")
            controls.transform.Find ("Gear/Auto").GetComponent<Toggle> ().isOn = true;
        else
            controls.transform.Find ("Gear/Manual").GetComponent<Toggle> ().isOn = true;

        controls.transform.Find ("Sensitivity/Slider").GetComponent<Slider> ().value = Prefs.Sensitivity;

        float resolution = Prefs.Resolution;
        // Exact float comparison: 1 selects "100" and 1.5 selects "75". Any other value, such as
        // 1.25, selects "50".
        if (resolution == 1)
            settings.transform.Find ("Resolution/100").GetComponent<Toggle> ().isOn = true;
        else if (resolution == 1.5f)
            settings.transform.Find ("Resolution/75").GetComponent<Toggle> ().isOn = true;
        else
            settings.transform.Find ("Resolution/50").GetComponent<Toggle> ().isOn = true;

        string quality = Prefs.Quality;
        if (quality == "High")
            settings.transform.Find ("Graphics/High").GetComponent<Toggle> ().isOn = true;
        else if (quality == "Medium")
            settings.transform.Find ("Graphics/Medium").GetComponent<Toggle> ().isOn = true;
        else
            settings.transform.Find ("Graphics/Low").GetComponent<Toggle> ().isOn = true;

        if (Prefs.Shadows == "On")
            settings.transform.Find ("Shadows/On").GetComponent<Toggle> ().isOn = true;
        else
            settings.transform.Find ("Shadows/Off").GetComponent<Toggle> ().isOn = true;
              

        settings.transform.Find ("Sound/Slider").GetComponent<Slider> ().value = Prefs.Audio;

        if (Prefs.Grass == "On")
            settings.transform.Find ("Grass/On").GetComponent<Toggle> ().isOn = true;
        else
            settings.transform.Find ("Grass/Off").GetComponent<Toggle> ().isOn = true;
            // Both flags are booleans that pick the child name "On" or "Off" directly.
            settings.transform.Find ("ImageEffects/" + (Prefs.ColorGrading ? "On" : "Off")).GetComponent<Toggle> ().isOn = true;

            settings.transform.Find ("Bloom/" + (Prefs.Bloom ? "On" : "Off")).GetComponent<Toggle> ().isOn = true;

        nav.GetComponent<JobList> ().SetCurrentJobMenu ();
        garage.transform.Find ("Garage").GetComponent<TruckList> ().SetNavTruck (Prefs.CurrentTruck);

        // Stops game and physics time while the menu is open. MenuEnable.Disabled later raises
        // them again step by step.
        Time.timeScale = 0;
        Time.fixedDeltaTime = 0;

        nav.transform.Find ("Panel/Profile/Panel/Balance").GetComponent<Text> ().text = TsTools.MoneyStr (Prefs.Money);
        nav.transform.Find ("Panel/Profile/Panel/Experience").GetComponent<Text> ().text = Prefs.Level.ToString ();
        nav.transform.Find ("Panel/Header/Name").GetComponent<Text> ().text = Prefs.Player;

        // Casting before dividing gives, for example, 30 of 120 as 0.25 when both are integers,
        // rather than 0 from integer division.
        nav.transform.Find ("Panel/Profile/Panel/Logo/Ring").GetComponent<Image> ().fillAmount = (float) Prefs.Xp / Prefs.XpToLevelUp;

        SetTrigger (true, settings);
        SetTrigger (true, nav);
        SetTrigger (true, controls);
        SetTrigger (true, garage);

        // The list is rebuilt only when the garage tab is already the active one.
        if (garage.activeSelf)
            garage.transform.Find ("Garage").GetComponent<TruckList> ().SetList ();

        // GameObject.Find only finds active objects, so this hides the transition only if it is
        // currently showing.
        if (GameObject.Find ("UI/Transition"))
            GameObject.Find ("UI/Transition").SetActive (false);



        if (Application.platform == RuntimePlatform.IPhonePlayer && !isProfileImgSet &&
          UnityEngine.Social.localUser.authenticated &&
      UnityEngine.Social.localUser.image != null) {
            
            nav.transform.Find ("Panel/Profile/Panel/Logo/Mask/Logo").GetComponent<RawImage> ().texture = UnityEngine.Social.localUser.image;
            isProfileImgSet = true;
        }

        Resources.UnloadUnusedAssets ();
        // Passing true also unloads every object already loaded from those bundles, not just the
        // bundle data.
        AssetBundle.UnloadAllAssetBundles (true);
    }

    /// <summary>
    /// Searches only two levels deep, the item's children and grandchildren; buttons nested any
    /// deeper keep their old triggerChange.
    /// </summary>
    void SetTrigger (bool trigger, GameObject item) {
        foreach (Transform child in item.transform)
            foreach (Transform t in child) {
                if (t.GetComponent<SettingMenuButtons> ())
                    t.GetComponent<SettingMenuButtons> ().triggerChange = trigger;
            }
    }

    private void OnDisable () {
        pause.GetComponent<MenuEnable>().Disabled();
    }
}

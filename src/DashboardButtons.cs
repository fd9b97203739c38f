/*
 * Runs the dashboard and control buttons of a player-driven truck. OnClick takes a button name and
 * dispatches to headlights, indicators, wipers, gears, cruise control, engine start, trailer
 * coupling, paid or ad-based fuel and repair offers, and quitting. SetButtons caches the truck
 * controller, its sounds and indicator objects and, when a tagged trailer is coupled, the
 * trailer's indicators. It runs at Start and again after coupling, and the handlers rely on those
 * cached references. Indicator state in signal, signalTime and blinking is shared by SignalClick,
 * the LightBlinking coroutine and Signal, while cruise control keeps a target in ccSpeed that a
 * self-restarting CheckCC coroutine holds until CancelCC stops it through the checkCC field.
 */
using System.Collections;
using Stores;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class DashboardButtons : MonoBehaviour
{
    private int currentCam = 1;
    /// <summary>
    /// Truck controller found in SetButtons; nearly every handler reads or drives it, so SetButtons
    /// has to run before any click is handled.
    /// </summary>
    private RCC_CarControllerV3 carController;
    /// <summary>
    /// The coupled trailer, or null when no trailer is tagged or it is not coupled; gear handlers
    /// check it for null before switching its reverse light.
    /// </summary>
    private GameObject trailer;
    public Image Headlights;
    public Image leftIndicator;
    public Image rightIndicator;
    public Image leftIndicatorButton;
    public Image rightIndicatorButton;
    public Image hazardButton;
    public Image wiperButton;
    /// <summary>
    /// Indicator light objects under each vehicle's Chassis/Lights; the trailer pair stays null
    /// without a coupled trailer, so every use of it is guarded.
    /// </summary>
    private GameObject truckLeftIndicator;
    private GameObject truckRightIndicator;
    private GameObject trailerLeftIndicator;
    private GameObject trailerRightIndicator;
    /// <summary>
    /// True after Gear selects reverse and false after it selects drive; GearUp and GearDown leave
    /// it unchanged.
    /// </summary>
    private bool gearReverse;
    private AudioSource stick;
    private WeatherTs weather;
    /// <summary>
    /// Wiper step 0, 1 or 2, passed on as the weather's wiperSpeed.
    /// </summary>
    private int wipers;
    /// <summary>
    /// Whether the extra Wiper, Hazard and StartEngine buttons are currently shown.
    /// </summary>
    private bool otherButtons;

    /// <summary>
    /// Blocks starting a stopped engine through StartStop; GasService and RepairService clear it.
    /// </summary>
    [HideInInspector]
    public bool isWreckOrFuelOut;

    /// <summary>
    /// Cruise target speed, captured from the truck's speed when cruise control is switched on.
    /// </summary>
    private float ccSpeed;
    /// <summary>
    /// Cached waits reused by the coroutines: 0.5 s for each blink step and for the red cruise
    /// flash, 3 s between cruise checks.
    /// </summary>
    private WaitForSeconds shortWait = new WaitForSeconds(0.5f);
    private WaitForSeconds longWait = new WaitForSeconds(3);

    /// <summary>
    /// Active indicator mode: empty, "left", "right" or "hazard".
    /// </summary>
    private string signal = string.Empty;
    /// <summary>
    /// Blink steps since the last indicator press; LightBlinking counts it up and SignalClick
    /// resets it to 0.
    /// </summary>
    private int signalTime;
    /// <summary>
    /// True while a LightBlinking loop runs; that loop sets it on entry and stops once it is
    /// cleared.
    /// </summary>
    private bool blinking;

    private void Start()
    {
        // The weather component is used only by the Wiper handler.
        weather = GameObject.Find("Assets/Weather").GetComponent<WeatherTs>();
        SetButtons();
    }

    /// <summary>
    /// Caches the truck, its click sound and indicator objects, and the trailer's indicators only
    /// when a tagged trailer exists and the coupled flag is set; it also restores the camera label
    /// from the saved camera mode.
    /// </summary>
    public void SetButtons()
    {
        carController = FindObjectOfType<RCC_CarControllerV3>();
        stick = carController.transform.Find("Sounds/Stick").GetComponent<AudioSource>();
        truckLeftIndicator = carController.transform.Find("Chassis/Lights/IndicatorLeft").gameObject;
        truckRightIndicator = carController.transform.Find("Chassis/Lights/IndicatorRight").gameObject;
        // Both conditions are needed: a trailer can stand in the scene uncoupled, and then its
        // indicators must not blink with the truck's.
        if (GameObject.FindWithTag("Trailer") && Prefs.IsTrailerContacted)
        {
            trailer = GameObject.FindWithTag("Trailer");
            trailerLeftIndicator = trailer.transform.Find("Chassis/Lights/IndicatorLeft").gameObject;
            trailerRightIndicator = trailer.transform.Find("Chassis/Lights/IndicatorRight").gameObject;
        }
        else
        {
            trailer = null;
            trailerLeftIndicator = null;
            trailerRightIndicator = null;
        }

        // A saved mode of 0 is shown as "3/3"; any other mode shows its own number over 3.
        GameObject.Find("UI/DashBoard/Change Camera Button/Text").GetComponent<Text>().text = Prefs.Camera == 0 ? 3 + "/3" : Prefs.Camera + "/3";
    }
    
    /// <summary>
    /// Dispatches on the button name set on the UI; an unknown name falls through the switch and
    /// does nothing.
    /// </summary>
    public void OnClick(string button)
    {
        switch (button)
        {
            case "Camera":
                stick.Play();
                // The label uses the controller's new mode after NextCameraMode, with mode 0 shown
                // as the last slot, and the mode is saved so SetButtons can restore the label.
                if (FindObjectOfType<VehicleCameraController>())
                {
                    VehicleCameraController vc = FindObjectOfType<VehicleCameraController>();
                    vc.NextCameraMode();
                    currentCam++;
                    if (currentCam > vc.m_cameraModes.Length)
                        currentCam = 1;

                    Prefs.Camera = (int)vc.mode;
                    GameObject.Find("UI/DashBoard/Change Camera Button/Text").GetComponent<Text>().text = (int)vc.mode == 0 ? 3 + "/" + vc.m_cameraModes.Length : (int)vc.mode + "/" + vc.m_cameraModes.Length;
                }

                break;

            case "Headlight":
                stick.Play();
                // Headlights cycle off, then low beam (green), then high beam (cyan), then off
                // (white), and only while the player controls the truck.
                if (carController.canControl && !carController.AIController)
                {
                    GameObject headlights = carController.transform.Find("Chassis/Lights").gameObject;
                    GameObject headlightsTrailer = null;
                    if (GameObject.FindWithTag("Trailer") && Prefs.IsTrailerContacted)
                        headlightsTrailer = GameObject.FindWithTag("Trailer").transform.Find("Chassis/Lights").gameObject;

                    // Low to high: only here are both flags true, and the projector reaches
                    // farther and wider (90 and 80 against 50 and 70 for low beam).
                    if (!carController.highBeamHeadLightsOn && carController.lowBeamHeadLightsOn)
                    {
                        Headlights.color = Color.cyan;
                        Projector headLight = headlights.transform.Find("HeadLight/Projector").GetComponent<Projector>();
                        headlights.transform.Find("HeadLight/Head").GetComponent<MeshRenderer>().sharedMaterial.color = new Color(1f, 1f, 1f, 1f);
                        headLight.farClipPlane = 90f;
                        headLight.fieldOfView = 80f;
                        carController.highBeamHeadLightsOn = true;
                        carController.lowBeamHeadLightsOn = true;
                        // This break leaves the switch at once; without it the high-beam check
                        // below would see the flag just set and switch everything off in the same
                        // click.
                        break;
                    }
                    else if (!carController.lowBeamHeadLightsOn)
                    {
                        Projector headLight = headlights.transform.Find("HeadLight/Projector").GetComponent<Projector>();
                        headlights.transform.Find("HeadLight/Head").GetComponent<MeshRenderer>().sharedMaterial.color = new Color(1f, 1f, 1f, 0.3f);
                        headLight.farClipPlane = 50f;
                        headLight.fieldOfView = 70f;

                        headlights.transform.Find("HeadLight").gameObject.SetActive(true);
                        headlights.transform.Find("Brake").gameObject.SetActive(true);
                        if (headlightsTrailer)
                            headlightsTrailer.transform.Find("Brake").gameObject.SetActive(true);

                        carController.lowBeamHeadLightsOn = true;
                        Headlights.color = Color.green;
                        if (carController.transform.Find("Chassis/Head/Upgrade/Top").childCount > 0 && carController.transform.Find("Chassis/Head/Upgrade/Top").GetChild(0).Find("Light"))
                            carController.transform.Find("Chassis/Head/Upgrade/Top").GetChild(0).Find("Light").gameObject.SetActive(true);
                    }
                    // High to off: reached only when high beam was already on before the click,
                    // since the low-to-high branch has left the switch.
                    if (carController.highBeamHeadLightsOn)
                    {
                        headlights.transform.Find("HeadLight").gameObject.SetActive(false);
                        headlights.transform.Find("Brake").gameObject.SetActive(false);
                        if (headlightsTrailer)
                            headlightsTrailer.transform.Find("Brake").gameObject.SetActive(false);

                        carController.lowBeamHeadLightsOn = false;
                        carController.highBeamHeadLightsOn = false;
                        Headlights.color = Color.white;
                        if (carController.transform.Find("Chassis/Head/Upgrade/Top").childCount > 0 && carController.transform.Find("Chassis/Head/Upgrade/Top").GetChild(0).Find("Light"))
                            carController.transform.Find("Chassis/Head/Upgrade/Top").GetChild(0).Find("Light").gameObject.SetActive(false);
                    }
                }

                break;

            case "LeftIndicator":
                stick.Play();
                SignalClick("left");
                break;

            case "RightIndicator":
                stick.Play();
                SignalClick("right");
                break;

            case "HazardLights":
                stick.Play();
                SignalClick("hazard");
                break;

            case "Wiper":
                stick.Play();
                // Trace: 0 to 1 and 1 to 2 leave the button green; the third press makes it 3,
                // which resets it to 0 and the button to white.
                wipers++;
                wiperButton.color = new Color32(102, 255, 41, 200);
                if (wipers == 3)
                {
                    wiperButton.color = new Color32(255, 255, 255, 200);
                    wipers = 0;
                }

                weather.wiperSpeed = wipers;
                break;

            case "OtherButtons":
                // GameObject.Find returns only active objects, so hidden buttons are reached
                // through their active parent, while visible ones can be found by full path.
                if (!otherButtons)
                {
                    otherButtons = true;
                    GameObject.Find("UI/OtherButtons").transform.Find("Wiper").gameObject.SetActive(true);
                    GameObject.Find("UI/OtherButtons").transform.Find("Hazard").gameObject.SetActive(true);
                    GameObject.Find("UI/OtherButtons").transform.Find("StartEngine").gameObject.SetActive(true);
                }
                else
                {
                    otherButtons = false;
                    GameObject.Find("UI/OtherButtons/Wiper").SetActive(false);
                    GameObject.Find("UI/OtherButtons/Hazard").SetActive(false);
                    GameObject.Find("UI/OtherButtons/StartEngine").SetActive(false);
                }
                break;
            case "StartStop":
                // Only starting is blocked: a running engine can always be stopped, but a stopped
                // one stays off while wrecked or out of fuel.
                bool canToggleEngine = true;
                if (!carController.engineRunning && isWreckOrFuelOut)
                    canToggleEngine = false;
                if (canToggleEngine)
                    carController.KillOrStartEngine(false);
                break;

            // Each press flips between reverse and drive, moves and rotates the gear knob image,
            // and switches reverse sound and lights on the truck and coupled trailer.
            case "Gear":
                stick.Play();
                if (!carController.AIController && carController.canControl)
                {
                    gearReverse = !gearReverse;
                    // Set on every press, before the gear change is started.
                    carController.semiAutomaticGear = true;

                    if (gearReverse)
                    {
                        Debug.Log("点击R档埋点");
                        GarletraSDKManager.instance.ShowRewardVideo(4);
                        GameObject.Find("UI/Controls/Gear/img").GetComponent<RectTransform>().localPosition = new Vector3(-1.2f, -10.45f, 0);
                        GameObject.Find("UI/Controls/Gear/img").GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 180);
                        GameObject.Find("UI/Controls/Gear/Text").GetComponent<Text>().text = "R";
                        GameObject.Find("UI/Controls/Gear/Text").GetComponent<RectTransform>().localPosition = new Vector3(-1.2f, -13.3f, 0);

                        carController.transform.Find("Sounds/Reverse").gameObject.SetActive(true);
                        carController.transform.Find("Sounds/Reverse").GetComponent<AudioSource>().Play();
                        // Stopping the running ChangingGear by name first keeps a single gear
                        // change in progress; -1 selects reverse here, 0 the first forward gear
                        // below.
                        carController.StopCoroutine("ChangingGear");
                        carController.StartCoroutine("ChangingGear", -1);

                        carController.transform.Find("Chassis/Lights/Reverse").gameObject.SetActive(true);
                        if (trailer != null)
                            trailer.transform.Find("Chassis/Lights/Reverse").gameObject.SetActive(true);
                    }
                    else
                    {
                        Debug.Log("点击D档埋点");
                        GarletraSDKManager.instance.ShowRewardVideo(4);

                        GameObject.Find("UI/Controls/Gear/img").GetComponent<RectTransform>().localPosition = new Vector3(1.5f, 11.3f, 0);
                        GameObject.Find("UI/Controls/Gear/img").GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 0);
                        GameObject.Find("UI/Controls/Gear/Text").GetComponent<Text>().text = "D";
                        GameObject.Find("UI/Controls/Gear/Text").GetComponent<RectTransform>().localPosition = new Vector3(1.4f, 13.9f, 0);

                        carController.transform.Find("Sounds/Reverse").gameObject.SetActive(false);
                        carController.transform.Find("Sounds/Reverse").GetComponent<AudioSource>().Stop();
                        carController.StopCoroutine("ChangingGear");
                        carController.StartCoroutine("ChangingGear", 0);

                        carController.transform.Find("Chassis/Lights/Reverse").gameObject.SetActive(false);
                        if (trailer != null)
                            trailer.transform.Find("Chassis/Lights/Reverse").gameObject.SetActive(false);
                    }
                }

                break;

            case "GearUp":
                // Gears run from 0 to totalGears - 1; with 6 gears no upshift happens from gear 5,
                // nor while a change is in progress, and an upshift always switches reverse sound
                // and lights off.
                if (!carController.changingGear && carController.currentGear != carController.totalGears - 1)
                {
                    carController.StopCoroutine("ChangingGear");
                    carController.StartCoroutine("ChangingGear", carController.currentGear + 1);
                    carController.transform.Find("Sounds/Reverse").gameObject.SetActive(false);
                    carController.transform.Find("Sounds/Reverse").GetComponent<AudioSource>().Stop();

                    carController.transform.Find("Chassis/Lights/Reverse").gameObject.SetActive(false);
                    if (trailer != null)
                        trailer.transform.Find("Chassis/Lights/Reverse").gameObject.SetActive(false);
                }

                break;

            case "GearDown":
                // Blocked only in gear 0 while already reversing (direction -1); from gear 0 going
                // forward the target becomes -1, which the check below treats as entering reverse.
                if (!carController.changingGear && (carController.currentGear != 0 || carController.direction != -1))
                {
                    carController.StopCoroutine("ChangingGear");
                    carController.StartCoroutine("ChangingGear", carController.currentGear - 1);
                    if (carController.currentGear == 0 && carController.direction == 1)
                    {
                        carController.transform.Find("Sounds/Reverse").gameObject.SetActive(true);
                        carController.transform.Find("Sounds/Reverse").GetComponent<AudioSource>().Play();

                        carController.transform.Find("Chassis/Lights/Reverse").gameObject.SetActive(true);
                        if (trailer != null)
                            trailer.transform.Find("Chassis/Lights/Reverse").gameObject.SetActive(true);
                    }
                }

                break;

            case "CC":
                // Cruise control can be toggled only above speed 60; switching it on seeds the
                // throttle with the speed's share of top speed, for example 80 / 160 = 0.5.
                if (carController.speed > 60)
                {
                    carController.isCCOn = !carController.isCCOn;
                    if (carController.isCCOn)
                    {
                        ccSpeed = carController.speed;
                        GameObject.Find("UI/Controls/CC/CC").GetComponent<Image>().color = new Color32(102, 255, 41, 200);
                        GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().ccInput = carController.speed / carController.maxspeed;
                        // The enumerator is kept in checkCC so CancelCC can stop the check that is
                        // running now.
                        StartCoroutine(checkCC = CheckCC());
                    }
                    else
                    {
                        CancelCC(true);
                    }
                }
                else
                {
                    // At 60 or below any press just flashes the button red and forces cruise off.
                    CancelCC(true);
                }

                break;

            case "StartEngine":
                // Toggles the engine as StartStop does, without the wreck or fuel check, then lets
                // Init run its own start step.
                carController.KillOrStartEngine(false);
                Camera.main.GetComponent<Init>().StartEngine();

                break;

            case "ConnectTrailer":
                // Couples the trailer: hides the connect button, the static parts and the truck's
                // arrow, links the joint, moves the trailer onto the hitch, then refreshes every
                // component that caches the vehicle set.
                trailer = GameObject.FindWithTag("Trailer");
                GameObject truck = FindObjectOfType<RCC_CarControllerV3>().gameObject;

                GameObject.Find("UI/Controls").transform.Find("ConnectTrailer").gameObject.SetActive(false);
                truck.transform.Find("Static").gameObject.SetActive(false);
                trailer.transform.Find("Static").gameObject.SetActive(false);
                if (GameObject.Find("Truck/Arrow"))
                    GameObject.Find("Truck/Arrow").SetActive(false);
                // The truck is briefly given the trailer's rotation while the joint is linked and
                // its anchor set, then its own rotation is restored.
                Quaternion truckRotation = truck.transform.rotation;
                truck.transform.rotation = trailer.transform.rotation;
                trailer.GetComponent<ConfigurableJoint>().connectedBody = truck.GetComponent<Rigidbody>();
                // The anchor takes the height and length offset of the truck's ConnectPoint, with
                // the sideways offset fixed at 0.
                trailer.GetComponent<ConfigurableJoint>().connectedAnchor = new Vector3(0, truck.transform.Find("Static/ConnectPoint").localPosition.y, truck.transform.Find("Static/ConnectPoint").localPosition.z);
                truck.transform.rotation = truckRotation;

                Vector3 pos = truck.transform.Find("Static/ConnectPoint").position;
                Vector3 localPos = trailer.transform.Find("Static/ConnectPoint").localPosition;

                // Example: trailer yaw 0 and trailer hitch local (0, -1.2, 5) give an offset
                // rotated by -180 degrees, (0, 1.2, -5), so the trailer origin sits 5 behind and
                // 1.2 above the truck's hitch.
                trailer.transform.position = pos + Quaternion.Euler(0, trailer.transform.eulerAngles.y - 180, 0) *
                                             new Vector3(0, Mathf.Abs(localPos.y), localPos.z);

                // Only now does the trailer leave kinematic mode and move under physics while held
                // by the joint.
                trailer.GetComponent<Rigidbody>().isKinematic = false;
                Camera.main.GetComponent<Init>().SetNavigation(false,true);
                // The trailer's brake and reverse lights are brought in line with the truck's
                // current headlight and direction state.
                if (carController.highBeamHeadLightsOn || carController.lowBeamHeadLightsOn)
                    trailer.transform.Find("Chassis/Lights/Brake").gameObject.SetActive(true);
                if (carController.direction != 1)
                    trailer.transform.Find("Chassis/Lights/Reverse").gameObject.SetActive(true);

                // The coupled flag must be set before SetButtons, whose trailer lookup checks it;
                // otherwise the trailer indicators would stay null.
                Prefs.IsTrailerContacted = true;
                trailer.GetComponent<RCC_TruckTrailer>().isTrailerConnected = true;
                SetButtons();
                GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().SetController();
                GameObject.Find("UI/DashBoard").GetComponent<RCC_DashboardInputs>().SetLabels();
                Camera.main.GetComponent<VehicleCameraController>().mouseOrbit.SetTrailer();
                // Both bodies are put to sleep, their velocity zeroed and then woken, so the
                // coupled pair starts from rest.
                truck.GetComponent<Rigidbody>().Sleep();
                truck.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
                trailer.GetComponent<Rigidbody>().Sleep();
                trailer.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
                truck.GetComponent<Rigidbody>().WakeUp();
                trailer.GetComponent<Rigidbody>().WakeUp();
                break;

            case "FuelRunOut":
                GameObject.Find("UI").transform.Find("RepairGas").gameObject.SetActive(true);
                // Old listeners are removed before new ones are added, so reopening the panel does
                // not stack charges on one press.
                GameObject.Find("UI/RepairGas/Bg/Pay").GetComponent<Button>().onClick.RemoveAllListeners();
                GameObject.Find("UI/RepairGas/Bg/Watch/Text").GetComponent<Text>().text = "Watch Video";
                GameObject.Find("UI/RepairGas/Bg/Watch").GetComponent<Button>().interactable = true;
                // The fuel cost scales with the missing fuel: fuel 0.25 gives (1 - 0.25) * 1080 =
                // 810, and the Pay button shows 810 + 500 = 1310 with the service fee.
                int cost = (int) ((1 - Prefs.Fuel) * 1080d);
                GameObject.Find("UI/RepairGas/Bg/Pay/Text").GetComponent<Text>().text = "Pay " + TsTools.MoneyStr(cost + 500);
                // The lambda captures the cost computed on this click, and GasService adds the 500
                // fee again when it charges.
                GameObject.Find("UI/RepairGas/Bg/Pay").GetComponent<Button>().onClick.AddListener(() => GasService(false, cost));
                GameObject.Find("UI/RepairGas/Bg/Watch").GetComponent<Button>().onClick.RemoveAllListeners();
                GameObject.Find("UI/RepairGas/Bg/Watch").GetComponent<Button>().onClick.AddListener(() =>
                {
                    RewardedAdsManager rv = GameObject.Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>();
                    rv.type = "GasService";
                    rv.ShowAd();
                });
                GameObject.Find("UI/RepairGas/Bg/Text").GetComponent<Text>().text =
                    "Call assistance service?\n\n This will cost " + TsTools.MoneyStr(cost) + " fuel and " + TsTools.MoneyStr(500) + " service fee \r\n\r\n" + " Alternatively you can watch an ad video for <color=#008000ff>free</color> fuel";
                break;

            case "Wreck":
                GameObject.Find("UI").transform.Find("RepairGas").gameObject.SetActive(true);
                GameObject.Find("UI/RepairGas/Bg/Pay").GetComponent<Button>().onClick.RemoveAllListeners();
                GameObject.Find("UI/RepairGas/Bg/Watch/Text").GetComponent<Text>().text = "Watch Video";
                GameObject.Find("UI/RepairGas/Bg/Watch").GetComponent<Button>().interactable = true;
                // Repair cost uses the same pattern with 1 as undamaged: TruckDamage 0.4 gives (1
                // - 0.4) * 500 = 300, shown as Pay 800.
                int repairCost = (int) ((1 - Prefs.TruckDamage) * 500d);
                GameObject.Find("UI/RepairGas/Bg/Pay/Text").GetComponent<Text>().text = "Pay " + TsTools.MoneyStr(repairCost + 500);
                GameObject.Find("UI/RepairGas/Bg/Pay").GetComponent<Button>().onClick.AddListener(() => RepairService(false, repairCost));
                GameObject.Find("UI/RepairGas/Bg/Watch").GetComponent<Button>().onClick.RemoveAllListeners();
                GameObject.Find("UI/RepairGas/Bg/Watch").GetComponent<Button>().onClick.AddListener(() =>
                {
                    RewardedAdsManager rv = GameObject.Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>();
                    rv.type = "RepairService";
                    rv.ShowAd();
                });

                GameObject.Find("UI/RepairGas/Bg/Text").GetComponent<Text>().text =
                    "Call assistance service?\n\n This will cost " + TsTools.MoneyStr(repairCost) + " repair and " + TsTools.MoneyStr(500) +
                    " service fee \r\n\r\n" + " Alternatively you can watch an ad video for <color=#008000ff>free</color> repair";
                break;

            case "Quit":
                // The game is saved before the scene changes, and the settings panel's showAd flag
                // is cleared first.
                Camera.main.GetComponent<Init>().SaveGame();
                GameObject.Find("UI/SettingsPanel").GetComponent<OnSettingsEnable>().showAd = false;
                SceneManager.LoadScene("Welcome");
                break;
        }
    }

    /// <summary>
    /// Refuels after the panel's Pay button or another caller, restarting a stopped engine and
    /// passing isRewarded to that restart.
    /// </summary>
    public void GasService(bool isRewarded, int cost)
    {
        if (!carController.engineRunning)
            carController.KillOrStartEngine(isRewarded);

        GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount = 1f;
        GameObject.Find("UI").transform.Find("RepairGas").gameObject.SetActive(false);
        Prefs.Fuel = 1f;
        // Only the paid path charges: cost plus the 500 fee leaves Money and is added to
        // MoneySpent.
        if (!isRewarded)
        {
            Prefs.Money = Prefs.Money - (cost + 500);
            Prefs.MoneySpent = Prefs.MoneySpent + (cost + 500);
        }

        GameObject.Find("UI/DashBoard/Fuel/FuelRunOut").SetActive(false);
        // Clearing the flag lets StartStop start the engine again.
        isWreckOrFuelOut = false;
    }

    /// <summary>
    /// Mirrors GasService for damage: full repair is TruckDamage 1, and only the paid path charges
    /// cost plus 500.
    /// </summary>
    public void RepairService(bool isRewarded, int cost)
    {
        if (!carController.engineRunning)
            carController.KillOrStartEngine(isRewarded);

        GameObject.Find("UI/DashBoard/TruckDamage/Radial").GetComponent<Image>().fillAmount = 1f;
        GameObject.Find("UI").transform.Find("RepairGas").gameObject.SetActive(false);
        Prefs.TruckDamage = 1f;
        if (!isRewarded)
        {
            Prefs.Money = Prefs.Money - (cost + 500);
            Prefs.MoneySpent = Prefs.MoneySpent + (cost + 500);
        }

        GameObject.Find("UI/DashBoard/TruckDamage/Wreck").SetActive(false);
        isWreckOrFuelOut = false;
    }

    /// <summary>
    /// With warn true the button flashes red even when cruise is already off; with warn false
    /// nothing happens unless cruise is on.
    /// </summary>
    public void CancelCC(bool warn)
    {
        if (carController.isCCOn || warn)
        {
            carController.isCCOn = false;
            GameObject.Find("UI/Controls/CC/CC").GetComponent<Image>().color = new Color32(255, 0, 0, 200);
            // The red flash is undone 0.5 s later by _CancelCC, and the running cruise check is
            // stopped.
            StartCoroutine(_CancelCC());
            StopCoroutine(checkCC);
        }
    }

    /// <summary>
    /// Restores the white cruise button after the short wait and clears the cruise flag again.
    /// </summary>
    private IEnumerator _CancelCC()
    {
        yield return shortWait;
        GameObject.Find("UI/Controls/CC/CC").GetComponent<Image>().color = new Color32(255, 255, 255, 200);
        carController.isCCOn = false;
    }

    /// <summary>
    /// Latest CheckCC and LightBlinking enumerators, kept so CancelCC and SignalClick can stop the
    /// instance that is running now.
    /// </summary>
    private IEnumerator checkCC;
    private IEnumerator blinkLoop;

    /// <summary>
    /// Every 3 seconds this nudges the throttle by 0.03 when speed drifts more than 3 from the
    /// target. When speed is more than 10 above or below the target, the throttle is reset to the
    /// current share of top speed instead.
    /// </summary>
    private IEnumerator CheckCC()
    {
        // Trace with ccSpeed 80: speed 85 lowers the throttle by 0.03; at speed 92 it is lowered
        // too, then the check below overwrites it with 92 / maxspeed.
        if (carController.speed > ccSpeed + 3)
            GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().ccInput = GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().ccInput - 0.03f;

        if (carController.speed < ccSpeed - 3)
            GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().ccInput = GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().ccInput + 0.03f;

        if (carController.speed > ccSpeed + 10 || carController.speed < ccSpeed - 10)
            GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().ccInput = carController.speed / carController.maxspeed;

        yield return longWait;
        // Each pass starts a fresh instance and stores it in checkCC before ending, so the loop
        // repeats every 3 s until CancelCC stops it.
        StartCoroutine(checkCC = CheckCC());
    }

    /// <summary>
    /// Toggles an indicator mode: pressing the active mode turns it off, while any other mode
    /// replaces it and keeps or starts the blink loop.
    /// </summary>
    public void SignalClick(string direction)
    {
        // Every press restarts the auto-cancel count, including a switch from one direction to
        // another.
        signalTime = 0;

        // All lamps and buttons are reset first, so only the newly chosen mode is lit afterwards.
        leftIndicator.color = Color.white;
        rightIndicator.color = Color.white;
        truckLeftIndicator.SetActive(false);
        truckRightIndicator.SetActive(false);
        if (trailerLeftIndicator)
        {
            trailerLeftIndicator.SetActive(false);
            trailerRightIndicator.SetActive(false);
        }


        leftIndicatorButton.color = new Color32(255, 255, 255, 200);
        rightIndicatorButton.color = new Color32(255, 255, 255, 200);
        hazardButton.color = new Color32(255, 255, 255, 200);

        if (signal == direction)
        {
            signal = string.Empty;
            blinking = false;
        }
        else
        {
            if (direction == "left")
            {
                Debug.Log("点击左转弯灯埋点");
                GarletraSDKManager.instance.ShowRewardVideo(4);

                leftIndicatorButton.color = new Color32(102, 255, 41, 200);
            }
            if (direction == "right")
            {
                Debug.Log("点击右转弯灯埋点");
                GarletraSDKManager.instance.ShowRewardVideo(4);

                rightIndicatorButton.color = new Color32(102, 255, 41, 200);
            }
            if (direction == "hazard")
                hazardButton.color = new Color32(102, 255, 41, 200);

            signal = direction;
            // LightBlinking sets blinking to true before its first wait, so the check below
            // already sees it within this call; a loop already running just reads the new signal.
            if (!blinking)
                StartCoroutine(blinkLoop = LightBlinking(0.5f));
        }

        // While blinking the blinker sound is enabled and played; after turning it off the loop is
        // stopped and the sound object disabled.
        if (blinking)
        {
            carController.transform.Find("Sounds/Blinker").gameObject.SetActive(true);
            carController.transform.Find("Sounds/Blinker").GetComponent<AudioSource>().Play();
        }
        else
        {
            // This stops only the blink loop, so the cruise-control check keeps running.
            StopCoroutine(blinkLoop);
            carController.transform.Find("Sounds/Blinker").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Alternates every 0.5 s between lamps and sound on and off for the current signal; it stops
    /// once blinking is cleared.
    /// </summary>
    private IEnumerator LightBlinking(float blinkingTiming)
    {
        var isOn = true;
        blinking = true;
        while (blinking)
        {
            if (isOn)
                carController.transform.Find("Sounds/Blinker").GetComponent<AudioSource>().Play();
            else
                carController.transform.Find("Sounds/Blinker").GetComponent<AudioSource>().Stop();

            Signal(signal, isOn);
            isOn = !isOn;

            // The first step runs at once, so the tenth comes about 4.5 s after the press and
            // cancels left or right through SignalClick; hazard never cancels itself.
            signalTime = signalTime + 1;
            if (signal != "hazard" && signalTime >= 10)
            {
                // Pressing the same direction again clears signal and stops this loop.
                // Setting blinking to false also ends this loop.
                SignalClick(signal);
                blinking = false;
            }

            yield return shortWait;
        }
    }

    /// <summary>
    /// Lights or clears the lamps of the mode stored in signal; the only caller passes that same
    /// field, and the trailer lamps are switched only when present.
    /// </summary>
    private void Signal(string direction, bool isOn)
    {
        if (isOn)
        {
            if (signal == "left")
            {
                leftIndicator.color = Color.green;
                truckLeftIndicator.SetActive(true);
                if (trailerLeftIndicator)
                    trailerLeftIndicator.SetActive(true);
            }
            else if (signal == "right")
            {
                rightIndicator.color = Color.green;
                truckRightIndicator.SetActive(true);
                if (trailerRightIndicator)
                    trailerRightIndicator.SetActive(true);
            }
            else if (signal == "hazard")
            {
                rightIndicator.color = Color.green;
                truckRightIndicator.SetActive(true);
                if (trailerRightIndicator)
                    trailerRightIndicator.SetActive(true);

                leftIndicator.color = Color.green;
                truckLeftIndicator.SetActive(true);
                if (trailerLeftIndicator)
                    trailerLeftIndicator.SetActive(true);
            }
        }
        else
        {
            if (signal == "left")
            {
                leftIndicator.color = Color.white;
                truckLeftIndicator.SetActive(false);
                if (trailerLeftIndicator)
                    trailerLeftIndicator.SetActive(false);
            }
            else if (signal == "right")
            {
                rightIndicator.color = Color.white;
                truckRightIndicator.SetActive(false);
                if (trailerRightIndicator)
                    trailerRightIndicator.SetActive(false);
            }
            else if (signal == "hazard")
            {
                leftIndicator.color = Color.white;
                truckLeftIndicator.SetActive(false);
                if (trailerLeftIndicator)
                    trailerLeftIndicator.SetActive(false);

                rightIndicator.color = Color.white;
                truckRightIndicator.SetActive(false);
                if (trailerRightIndicator)
                    trailerRightIndicator.SetActive(false);
            }
        }
    }
}

/*
 * Sets up a driving session on the camera object and keeps it running. Awake spawns the saved
 * truck, applies its paint and add-on parts, restores its saved pose and, when a job is set, its
 * trailer. Start applies the stored settings, builds the route for the current job, and then
 * either prepares an engine-start camera intro or hands control to the VehicleCameraController.
 * Update fades the black Transition overlay once isMapSet is set, and drives the intro camera
 * until ShakeMotor sets isEngineStarted. One coroutine tunes reflections, cab glow and exposure
 * from the sky each second; another measures route progress into navperc every three seconds, and
 * SaveGame writes pose, time, progress and fuel back to Prefs on pause or quit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Generator;
using FluffyUnderware.Curvy.Generator.Modules;



/// <summary>
/// Must sit on the object that holds both the Camera and the VehicleCameraController read through
/// GetComponent; Update moves and turns this transform during the intro, so that camera is the one
/// animated.
/// </summary>
public class Init : MonoBehaviour
{


    /// <summary>
    /// When false, Awake ignores the saved truck pose and uses the SpawnPoint, and a hitched
    /// trailer takes the truck's heading instead of its saved rotation.
    /// </summary>
    public bool RememberPosition = true; // 游戏保存位置, 默认true

    /// <summary>
    /// Route progress as read from Prefs in Awake: entries of the form name:completed:length, each
    /// ending in '|', e.g. "A:True:350|B:False:120|"; CalculateNavigationLength parses it into
    /// navperc.
    /// </summary>
    private string savedPercentage = "";
    /// <summary>
    /// One entry per route piece the truck has started on; CalculateLeftLength marks entries
    /// complete in place and SaveGame writes them out.
    /// </summary>
    private List<NavPercentage> navperc = new List<NavPercentage>();

    public bool setMobileButtons;
    public TOD_Sky sky;
    private VehicleCameraController vcc;
    private GameObject truck;
    private Transform trailerTransform;
    private bool isEngineStarted;
    private bool isCamActivated;
    private bool isTrailer;
    private Material interior;
    private Material wheel;

    private UnityEngine.PostProcessing.PostProcessingBehaviour behaviour;
    private UnityEngine.PostProcessing.ColorGradingModel.Settings cgm;
    /// <summary>
    /// Set in Awake on a device build without forced mobile buttons; when true, Start calls
    /// SetStartAnim and Update drives the intro camera instead of enabling vcc right away.
    /// </summary>
    public bool startAnimate;

    [HideInInspector]
    public bool isColorGradingOn;
    [HideInInspector]
    public bool isBloomOn;

    /// <summary>
    /// Alpha of the black Transition overlay; starts opaque and Update eases it toward zero.
    /// </summary>
    float transitionAlpha = 1;
    /// <summary>
    /// Speed factor for the intro camera's final follow move in Update; it starts at 10 and only
    /// rises.
    /// </summary>
    float followSpeed = 10;
    /// <summary>
    /// Runs before Start, so everything Start and the coroutines rely on is made here: the truck
    /// instance, its trailer, the dashboard Text and Image references and the interior materials
    /// read by _UpdateReflectionIntensity.
    /// </summary>
    void Awake()
    {

        Application.targetFrameRate = 60;

        // First launch only: grants two trucks, shows the Tutorial under UI with the player's name
        // in its welcome text, and clears the flag so this happens once.
        if (Prefs.FirstRun)
        {
            Prefs.SetTruckBought("Renault");
            Prefs.SetTruckBought("CurtainSide");
            Instantiate(Resources.Load("Tutorial"), GameObject.Find("UI").transform);
            GameObject.Find("UI").transform.Find("Tutorial(Clone)/Start/Page1/Shadow/Welcome").GetComponent<Text>().text = "Welcome " + Prefs.Player;
            Prefs.FirstRun = false;
        }
        // The fuel gauge's fill is the stored fuel, so Prefs.Fuel is kept in the 0 to 1 fill
        // range; SaveGame reads it back from the same Image.
        GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount = Prefs.Fuel;

        Transition = GameObject.Find("UI").transform.Find("Transition").gameObject;
        Transition.SetActive(true);

        // Every map section and every city is switched on here and Start switches them off again,
        // so components under them go through Unity's activation callbacks before Start hides
        // them.
        foreach (Transform i in GameObject.Find("Map").transform)
        {
            if (i.name != "Cities" && i.name != "LoadMap")
                i.gameObject.SetActive(true);
        }
        foreach (Transform i in GameObject.Find("Map/Cities").transform)
        {
            i.gameObject.SetActive(true);
        }

        sky = FindObjectOfType<TOD_Sky>();
        vcc = GetComponent<VehicleCameraController>();

        // A stored time of 0 means none was saved; the sky then starts at noon of today's date,
        // stored as DateTime ticks like the value SaveGame writes from sky.Cycle.Ticks.
        if (Prefs.Time == 0)
        {
            Prefs.Time = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, 12, 0, 0).Ticks;
        }
        sky.Cycle.Ticks = Prefs.Time;
        savedPercentage = Prefs.NavPercentage;


        // Picks the input scheme: forced mobile buttons skip the intro; the Windows and macOS
        // editors use the keyboard; any other platform uses mobile controls and turns on the
        // engine-start intro.
        if (setMobileButtons)
            RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Mobile;
        else
        {
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
                RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Keyboard;
            else
            {
                startAnimate = true;
                RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Mobile;
            }
        }

        string truckname = Prefs.CurrentTruck;
        // Loads the prefab Truck/<name> under the Truck object and renames the instance to the
        // plain name, so later paths such as Truck/<name>/TrafficSpawner resolve without the
        // (Clone) suffix.
        truck = (GameObject)Instantiate(Resources.Load(string.Format("Truck/{0}", truckname)), GameObject.Find("Truck").transform);
        truck.name = truckname;

        // Needs the truck field set just above.
        SetUpgrade();

        // 复制收藏位置
        if (Prefs.LastPosition != new Vector3() && RememberPosition)
        {
            // A saved position exactly at the origin counts as no save; with no save and no object
            // tagged SpawnPoint, the truck keeps the prefab's own pose.
            truck.transform.position = Prefs.LastPosition;
            truck.transform.rotation = Prefs.LastRotation;
        }
        else
        {
            if (GameObject.FindWithTag("SpawnPoint"))
            {
                truck.transform.position = GameObject.FindWithTag("SpawnPoint").transform.position;
                truck.transform.rotation = GameObject.FindWithTag("SpawnPoint").transform.rotation;
            }
        }

        // Moves the traffic spawner from the camera onto the truck and zeroes its offset so it
        // travels with the truck; the second lookup finds it by its new path, which relies on the
        // rename above.
        GameObject.Find("Truck/Camera/TrafficSpawner").transform.parent = truck.transform;
        GameObject.Find("Truck/" + truckname + "/TrafficSpawner").transform.localPosition = new Vector3(0, 0, 0);
        
        // Any exception while spawning the trailer clears the job ID instead of stopping Awake.
        try
        {
            if (Prefs.Job.JobID != 0)
                SpawnTrailer();
        }
        catch
        {
            Prefs.Job.JobID = 0;
        }

        // Cached for the route coroutines, FinishJob and SetStartAnim; NavPercentage is found
        // through Transform.Find, which also reaches an inactive child.
        KMLeft = GameObject.Find("UI/DashBoard/Nav/Text/KmLeft").GetComponent<Text>();
        KMLeftInside = GameObject.Find("UI/DashBoard/InCam/KmLeft").GetComponent<Text>();
        NavPercImage = GameObject.Find("UI/DashBoard").transform.Find("NavPercentage").GetComponent<Image>();

        // The first shared material of the cab interior and steering wheel;
        // _UpdateReflectionIntensity tints their _EmisColor, and SetTruck reloads them after a
        // truck swap.
        interior = truck.transform.Find("Chassis/Head/Interior/Interior").GetComponent<MeshRenderer>().sharedMaterials[0];
        wheel = truck.transform.Find("Chassis/Head/Interior/Wheel").GetComponent<MeshRenderer>().sharedMaterials[0];

        // Brings the sky's lights up to date for the loaded time before the first reflection and
        // glow pass reads sky.LerpValue and FogColor.
        sky.UpdateCelestials();
        _UpdateReflectionIntensity();
    }

    /// <summary>
    /// Applies stored settings, builds the route and picks the intro; LoadSettings and
    /// RenderCubeMap use the truck and sky set up in Awake, and isMapSet, which starts the fade in
    /// Update, is only set after the navigation and engine steps.
    /// </summary>
    void Start()
    {

        // 还没有保存过任何数据
        if (PlayerPrefs.GetFloat("steerx", 0f) == 0)
        {
            // A stored X of 0 is taken as no save, so the steering wheel's starting screen
            // position is recorded once as its default.
            PlayerPrefs.SetFloat("steerx", GameObject.Find("UI/Controls").transform.Find("SteeeringWheel/Steering Wheel").GetComponent<RectTransform>().position.x);
            PlayerPrefs.SetFloat("steery", GameObject.Find("UI/Controls").transform.Find("SteeeringWheel/Steering Wheel").GetComponent<RectTransform>().position.y);

        }

        // The first run's screen size is kept as the full resolution; SetResolution divides these
        // stored values, not the current screen size, so repeated calls don't shrink it step by
        // step.
        if (PlayerPrefs.GetInt("width", 0) == 0)
        {
            PlayerPrefs.SetInt("width", Screen.width);
            PlayerPrefs.SetInt("height", Screen.height);
        }

        // A factor of 1 is full resolution, so only a reduced setting needs applying at start.
        if (Prefs.Resolution != 1)
        {
            SetResolution(Prefs.Resolution);
        }

        // LoadSettings runs before the reflection loop starts, so that with color grading on,
        // behaviour and cgm are set when _UpdateReflectionIntensity next reads them.
        LoadSettings();
        if (GameObject.Find("UI") && GameObject.Find("UI/DashBoard/TruckDamage/Radial"))
        { GameObject.Find("UI/DashBoard/TruckDamage/Radial").GetComponent<Image>().fillAmount = Prefs.TruckDamage; } // 如果主面板不是nul, 并且伤害条也不为null, return or not in new truck menu

        // The reflection loop starts here and has no exit condition; the cubemap is rendered once,
        // from above the truck's starting position.
        StartCoroutine(UpdateReflectionIntensity());
        RenderCubeMap();

        // Everything in this block sits in one catch; any failure is logged and skips the remaining
        // steps, including the engine intro and the ads. A map section without grass is passed over.
        try
        {
            // With grass off, each section's Grass child is hidden as the section itself is
            // switched back off after the Awake pass.
            string grassSetting = Prefs.Grass;
            foreach (Transform i in GameObject.Find("Map").transform)
            {
                if (i.name != "Cities" && i.name != "LoadMap")
                {
                    i.gameObject.SetActive(false);
                    if (grassSetting == "Off" && i.Find("Grass"))
                        i.Find("Grass").gameObject.SetActive(false);
                }
            }
            foreach (Transform i in GameObject.Find("Map/Cities").transform)
            {
                i.gameObject.SetActive(false);
            }

            #region 任务指引
            // A hitched trailer gets an active route at once; a job whose trailer isn't hitched
            // gets the route built but hidden, and SetNavigation(false, true) is the call that
            // shows it.
            if (Prefs.IsTrailerContacted)
            {
                SetNavigation(true, true);
            }
            else if (Prefs.Job.JobID != 0)
            {
                SetNavigation(true, false);
            }
            #endregion

            #region 引擎启动动画部分
            // Without the intro, vcc takes over at once; with it, vcc is enabled only when Update
            // ends the camera move.
            if (startAnimate) SetStartAnim();
            else
            {
                vcc.enabled = true;
                truck.GetComponent<RCC_CarControllerV3>().KillOrStartEngine(false);
            }
            #endregion

            // Lets Update begin fading the Transition overlay.
            isMapSet = true;

            #region 广告

            // Ads setup runs only for members: the ID string is picked by platform and stays empty
            // on any other, and the interstitial and banner objects under Assets/Ads are switched
            // on.
            if (Prefs.member)
            {
                string appId = "YOUR_ANDROID_ADMOB_APP_ID";
                string appId0 = "YOUR_IOS_ADMOB_APP_ID";
                string brappid = "";
                if (Application.platform == RuntimePlatform.Android) // 针对不同平台设定值
                    brappid = appId;
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    brappid = appId0;
                }

                // Initialize the Google Mobile Ads SDK.
                MobileAds.Initialize(brappid);
                GameObject.Find("Assets/Ads").transform.Find("Interstitial").gameObject.SetActive(true);
                GameObject.Find("Assets/Ads").transform.Find("Banner").gameObject.SetActive(true);

            }

            // The rewarded video object is switched on for every player, member or not.
            GameObject.Find("Assets/Ads").transform.Find("RewardedVideo").gameObject.SetActive(true);
            #endregion

            Screen.sleepTimeout = SleepTimeout.NeverSleep;

        }
        catch (Exception e) { Debug.LogException(e); }

    }


    #region Upgrade & Trailer
    /// <summary>
    /// Applies stored paint and add-on parts to the truck instance; it reads the truck field, so
    /// Awake and SetTruck set that first.
    /// </summary>
    public void SetUpgrade()
    {
        string truckname = Prefs.CurrentTruck;
        // Two colors need two materials: Body gets its own instanced material carrying the bottom
        // color's detail texture. With one color, Body takes Head's shared material, so the head
        // paint below covers both. "Grey" means no detail texture.
        if (Prefs.TruckBottomColor != Prefs.TruckTopColor)
        {
            //Chassis/Body
            if (Prefs.TruckBottomColor != "Grey")
                truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", Resources.Load(string.Format("Truck/Colors/{0}", Prefs.TruckBottomColor)) as Texture);
            else
                truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", null);
        }
        else
        {
            truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial = truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial;
        }
        //Chassis/Head
        if (Prefs.TruckTopColor != "Grey")
            truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetTexture("_DetailAlbedoMap", Resources.Load(string.Format("Truck/Colors/{0}", Prefs.TruckTopColor)) as Texture);
        else
            truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetTexture("_DetailAlbedoMap", null);

        #region 上下装饰
        // Each slot follows the same steps: an item of 0 clears the slot; otherwise old children
        // are destroyed, the prefab Truck/Upgrade/<slot>/<item> is placed under the slot and moved
        // by the first matching entry for this truck and item in Custom's position table. With no
        // match the prefab keeps its own local transform.
        if (Prefs.TruckMiddleItem != 0)
        {
            int item = Prefs.TruckMiddleItem;
            foreach (Transform child in truck.transform.Find("Chassis/Upgrade/Middle"))
            {
                Destroy(child.gameObject);
            }
            GameObject instanceUpgrade = Instantiate(Resources.Load(string.Format("Truck/Upgrade/Middle/{0}", item)), truck.transform.Find("Chassis/Upgrade/Middle")) as GameObject;
            foreach (Custom.UpgradePos i in Custom.MiddleItemsPos)
                if (i.truck == truckname && item == i.item)
                {
                    instanceUpgrade.transform.localPosition = i.pos;
                    instanceUpgrade.transform.localRotation = Quaternion.Euler(i.rot);
                    instanceUpgrade.transform.localScale = i.scale;
                    break;
                }
        }
        else { foreach (Transform child in truck.transform.Find("Chassis/Upgrade/Middle")) { Destroy(child.gameObject); } }
        // Same steps for the Bottom slot, looked up in Custom.BottomItemsPos.
        if (Prefs.TruckBottomItem != 0)
        {
            int item = Prefs.TruckBottomItem;
            foreach (Transform child in truck.transform.Find("Chassis/Upgrade/Bottom"))
            {
                Destroy(child.gameObject);
            }
            GameObject instanceUpgrade = Instantiate(Resources.Load(string.Format("Truck/Upgrade/Bottom/{0}", item)), truck.transform.Find("Chassis/Upgrade/Bottom")) as GameObject;
            foreach (Custom.UpgradePos i in Custom.BottomItemsPos)
                if (i.truck == truckname && item == i.item)
                {
                    instanceUpgrade.transform.localPosition = i.pos;
                    instanceUpgrade.transform.localRotation = Quaternion.Euler(i.rot);
                    instanceUpgrade.transform.localScale = i.scale;
                    break;
                }
        }
        else { foreach (Transform child in truck.transform.Find("Chassis/Upgrade/Bottom")) { Destroy(child.gameObject); } }
        // The Top slot hangs under Chassis/Head rather than Chassis and uses Custom.TopItemsPos.
        if (Prefs.TruckTopItem != 0)
        {
            int item = Prefs.TruckTopItem;
            foreach (Transform child in truck.transform.Find("Chassis/Head/Upgrade/Top"))
            {
                Destroy(child.gameObject);
            }
            GameObject instanceUpgrade = Instantiate(Resources.Load(string.Format("Truck/Upgrade/Top/{0}", item)), truck.transform.Find("Chassis/Head/Upgrade/Top")) as GameObject;
            foreach (Custom.UpgradePos i in Custom.TopItemsPos)
                if (i.truck == truckname && item == i.item)
                {
                    instanceUpgrade.transform.localPosition = i.pos;
                    instanceUpgrade.transform.localRotation = Quaternion.Euler(i.rot);
                    instanceUpgrade.transform.localScale = i.scale;
                    break;
                }
        }
        else { foreach (Transform child in truck.transform.Find("Chassis/Head/Upgrade/Top")) { Destroy(child.gameObject); } }
        #endregion

    }
    /// <summary>
    /// Spawns the current job's trailer under Truck from Trailer/&lt;job name&gt;. An unhitched
    /// trailer waits at the job's start city; a hitched one is placed behind the truck and joined
    /// to it by its ConfigurableJoint.
    /// </summary>
    public void SpawnTrailer()
    {

        GameObject TrailerInstance = (GameObject)Instantiate(Resources.Load("Trailer/" + Prefs.Job.Name), GameObject.Find("Truck").transform);
        TrailerInstance.name = Prefs.Job.Name;
        trailerTransform = TrailerInstance.transform;
        TrailerInstance.AddComponent<TruckDamage>().isTrailer = true;
        
        // On Low quality the body materials switch to the mobile diffuse shader; because
        // sharedMaterials are edited, every object using those materials changes too.
        string shaderName = "Standard";
        if (Prefs.Quality == "Low")
            shaderName = "Mobile/Diffuse";
        TrailerInstance.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find(shaderName);
        if (TrailerInstance.transform.Find("Chassis/Body").childCount > 0)
        {
            foreach (Transform i in TrailerInstance.transform.Find("Chassis/Body"))
            {
                if (i.GetComponent<MeshRenderer>())
                    i.GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find(shaderName);
            }
        }

        // 货物情况显示
        GameObject.Find("UI/DashBoard/BottomBg/CurrentJob").GetComponent<Text>().text = "To: " + Prefs.Job.To + ", " + TsTools.MoneyStr(Prefs.Job.Reward);

        
        // 游戏拖车干扰?
        if (!Prefs.IsTrailerContacted)
        {
            // If a collider named PlayerTraffic lies within 7 units of the trailer's spawn spot,
            // the truck is moved to the current city's TruckSpawn.
            foreach (Collider col in Physics.OverlapSphere(GameObject.Find("Areas/SpawnPoints/" + Prefs.Job.From + "/TrailerSpawn").transform.position, 7))
            {
                if (col.name == "PlayerTraffic")
                {
                    truck.transform.position = GameObject.Find("Areas/SpawnPoints/" + Prefs.CurrentCity + "/TruckSpawn").transform.position;
                    truck.transform.rotation = GameObject.Find("Areas/SpawnPoints/" + Prefs.CurrentCity + "/TruckSpawn").transform.rotation;
                }
            }
            // Kinematic while parked, so forces and collisions don't move it.
            TrailerInstance.GetComponent<Rigidbody>().isKinematic = true;
            TrailerInstance.transform.position = GameObject.Find("Areas/SpawnPoints/" + Prefs.Job.From + "/TrailerSpawn").transform.position;
            TrailerInstance.transform.rotation = GameObject.Find("Areas/SpawnPoints/" + Prefs.Job.From + "/TrailerSpawn").transform.rotation;

            truck.transform.Find("Static").gameObject.SetActive(true);
            TrailerInstance.transform.Find("Static").gameObject.SetActive(true);
            // The guide arrow follows the cab and points at the trailer, and is shown only when
            // the truck is outside the start city's delivery box.
            if (!GameObject.Find("Areas/DeliverAreas/" + Prefs.Job.From).GetComponent<BoxCollider>().bounds.Contains(truck.transform.position))
            {
                GameObject.Find("Truck").transform.Find("Arrow").GetComponent<UnityStandardAssets.Cameras.LookatTarget>().SetTarget(TrailerInstance.transform);
                GameObject.Find("Truck").transform.Find("Arrow").GetComponent<UnityStandardAssets.Utility.FollowTarget>().target = truck.transform.Find("Chassis/Head");
                GameObject.Find("Truck").transform.Find("Arrow").gameObject.SetActive(true);
            }
        }
        else
        {
            // Hitched: the Static objects are hidden on both, then the trailer's rotation and
            // position are set so its connect point meets the truck's.
            isTrailer = true;

            truck.transform.Find("Static").gameObject.SetActive(false);
            TrailerInstance.transform.Find("Static").gameObject.SetActive(false);

            Quaternion newRot = Quaternion.Euler(0f, 0f, 0f);
            Quaternion truckrot = Quaternion.Euler(0f, 0f, 0f);
            truckrot = truck.transform.rotation;

            // A saved trailer rotation equal to identity counts as none, and RememberPosition off
            // ignores it; either way the trailer then takes the truck's heading.
            if (Prefs.LastTrailerRotation != newRot && RememberPosition)
                newRot = Prefs.LastTrailerRotation;
            else
                newRot = truck.transform.rotation;

            TrailerInstance.transform.rotation = newRot; // 把货物调整到卡车面向

            // The truck is turned to the trailer's heading only while the joint's connectedAnchor
            // is set, then given back its own rotation.
            truck.transform.rotation = TrailerInstance.transform.rotation;





            TrailerInstance.GetComponent<ConfigurableJoint>().connectedBody = truck.GetComponent<Rigidbody>();
            // The anchor uses the height and depth of the truck's connect point, with X forced to
            // 0 onto the centre line.
            TrailerInstance.GetComponent<ConfigurableJoint>().connectedAnchor = new Vector3(0f, truck.transform.Find("Static/ConnectPoint").localPosition.y, truck.transform.Find("Static/ConnectPoint").localPosition.z);
            truck.transform.rotation = truckrot;

            var connectPosition = truck.transform.Find("Static/ConnectPoint").position;
            var connectLocalAnchor = TrailerInstance.transform.Find("Static/ConnectPoint").localPosition;

            // Places the trailer from the truck's connect point: the trailer's own connect-point
            // offset, with its height made positive, is turned by the trailer's yaw minus 180
            // degrees. E.g. at yaw 0 with offset (0, -1, 5), (0, 1, 5) turns to (0, 1, -5), so the
            // trailer sits 1 above and 5 behind the hitch point.
            TrailerInstance.transform.position = connectPosition + Quaternion.Euler(0f, TrailerInstance.transform.eulerAngles.y-180f, 0f)* new Vector3(0f, Mathf.Abs(connectLocalAnchor.y), connectLocalAnchor.z);

            TrailerInstance.GetComponent<Rigidbody>().isKinematic = false; //以上, 拖车最新的位置跟随处理

            // The anchor is set a second time once the trailer is in place and no longer
            // kinematic.
            TrailerInstance.GetComponent<ConfigurableJoint>().connectedAnchor = new Vector3(0f, truck.transform.Find("Static/ConnectPoint").localPosition.y, truck.transform.Find("Static/ConnectPoint").localPosition.z);

            vcc.mouseOrbit.SetTrailer(); // activates camera rotation with trailer

        }
        
        // With the external camera, every object under the trailer's Chassis and Wheel Models,
        // inactive ones included, is moved to the Default layer; this runs only when an object
        // tagged Trailer is found.
        if (vcc.mode == VehicleCameraController.CameraModes.External)
        {
            int layer = LayerMask.NameToLayer("Default");
            if (GameObject.FindWithTag("Trailer") != null)
            {
                TrailerInstance.transform.Find("Chassis/Shadow").gameObject.SetActive(false);
                foreach (Transform tr in TrailerInstance.transform.Find("Chassis").GetComponentsInChildren<Transform>(true))
                {
                    tr.gameObject.layer = layer;

                }
                TrailerInstance.transform.Find("Chassis/Shadow").gameObject.SetActive(true);
                foreach (Transform tr in TrailerInstance.transform.Find("Wheel Models").GetComponentsInChildren<Transform>(true))
                {
                    tr.gameObject.layer = layer;

                }

            }
        }
    }
    #endregion
    #region 任务指引
    /// <summary>
    /// Builds or shows the route for the current job. With instantiate, any old NavigationPath is
    /// destroyed and a new one is filled with copies from the Navigation resource: the start city's
    /// exit piece, the destination's enter piece and each road or junction whose NavigateTo lists
    /// this From and To pair, plus a ParkSpot at the destination. setActive decides whether the
    /// route is shown and measured now.
    /// </summary>
    public void SetNavigation(bool instantiate, bool setActive)
    {
        /* <summary> 任务状态 | 第一次时true instantiate , 结束时false
         <setActive>Sets Active NavigationPath</setActive>
         </summary> */

        navperc.Clear();

        if (instantiate)
        {
            if (GameObject.Find("NavigationPath"))
                Destroy(GameObject.Find("NavigationPath"));
            GameObject NavigationPath = new GameObject(); // 创建新的NavigationPath, 路线对象
            NavigationPath.name = "NavigationPath";

            // The container is flipped 180 degrees about X and lowered 2 units; every piece copied
            // into it takes this transform as its parent.
            NavigationPath.transform.rotation = Quaternion.Euler(180f, 0, 0);
            NavigationPath.transform.position = new Vector3(0f, -2f, 0f);
            if (!setActive)
                NavigationPath.SetActive(false); // 第一次进不进入


            GameObject nav = Resources.Load("Navigation") as GameObject; // 导航设置对象

            // Pieces are found by the job's city names joined with Exit or Enter, so those names
            // must match the children under City.
            Instantiate(nav.transform.Find("City/" + Prefs.Job.From + "Exit"), NavigationPath.transform);
            Instantiate(nav.transform.Find("City/" + Prefs.Job.To + "Enter"), NavigationPath.transform);



            // A road listed for the same From and To more than once is copied once per listing,
            // since the inner loops don't stop at the first match.
            foreach (Transform road in nav.transform.Find("Roads"))
            {
                global::NavigationPath roadPath = road.GetComponent<global::NavigationPath>();
                foreach (global::NavigationPath.Navigate i in roadPath.NavigateTo)
                {
                    if (i.From.ToString().Equals(Prefs.Job.From))
                    {
                        foreach (Custom.Cities j in i.To)
                        {
                            if (j.ToString().Equals(Prefs.Job.To))
                            {
                                Instantiate(road, NavigationPath.transform);
                            }
                        }
                    }
                }
            }
            foreach (Transform junction in nav.transform.Find("Junction"))
            {
                global::NavigationPath junctionPath = junction.GetComponent<global::NavigationPath>();
                foreach (global::NavigationPath.Navigate i in junctionPath.NavigateTo)
                {
                    if (i.From.ToString().Equals(Prefs.Job.From))
                    {
                        foreach (Custom.Cities j in i.To)
                        {
                            if (j.ToString().Equals(Prefs.Job.To))
                            {
                                Instantiate(junction, NavigationPath.transform);
                            }
                        }
                    }
                }
            }

            // The park spot is placed at the destination's ParkPoint and parented to that delivery
            // area.
            Transform toPark = GameObject.Find("Areas/DeliverAreas/" + Prefs.Job.To).transform;
            Instantiate(Resources.Load("ParkSpot"), toPark.Find("ParkPoint").position, toPark.Find("ParkPoint").rotation, toPark);
            _navPath = NavigationPath.transform;
            // Only an active route is measured.
            if (setActive)
                StartCoroutine(CalculateNavigationLength());
        }
        else
        {
            // Without instantiate, _navPath must already exist from an earlier build; with
            // setActive false this call only clears navperc.
            if (setActive)
            {
                _navPath.gameObject.SetActive(true);
                StartCoroutine(CalculateNavigationLength());
            }
        }
    }
    /// <summary>
    /// Ends route tracking: clearing _calculatePerc makes CalculateLeftLength leave its loop when
    /// it next wakes, saved and in-memory progress are wiped, the labels are emptied and the route
    /// object destroyed.
    /// </summary>
    public void FinishJob()
    {
        _calculatePerc = false;
        navperc.Clear();

        Prefs.NavPercentage = ""; savedPercentage = "";
        KMLeft.text = ""; KMLeftInside.text = "";
        _percTotalKm = 0; _navPercTotalLength = 0; _navPercFinishedLength = 0; _navYuzde = 0;
        StopCoroutine(CalculateLeftLength());
        NavPercImage.gameObject.SetActive(false);
        Destroy(_navPath.gameObject);
    }

    #region 导航路径计算
    /// <summary>
    /// How long is the way
    /// </summary>
    /// <returns></returns>
    IEnumerator CalculateNavigationLength()
    {
        // The total counts only pieces whose names lack '-'; CalculateLeftLength skips the same
        // ones, so both sums cover the same pieces.
        yield return new WaitForSeconds(1);
        _navPercTotalLength = 0;
        foreach (Transform i in _navPath)
            if (!i.name.Contains("-"))
            {
                _navPercTotalLength += i.GetComponent<CurvySpline>().Length;
            }
        if (savedPercentage != "")
        {
            // Drops the trailing '|' and splits; e.g. "A:True:350|B:False:120|" gives A, complete
            // with length 350, and B, incomplete with 120. A field that fails to parse leaves
            // false or 0.
            string[] entries = savedPercentage.Substring(0, savedPercentage.Length - 1).Split('|');
            foreach (string i in entries)
            {
                string _name = i.Split(':')[0];
                float _lenght = 0;
                bool _completed = false;
                Single.TryParse(i.Split(':')[2], out _lenght);
                Boolean.TryParse(i.Split(':')[1], out _completed);
                navperc.Add(new NavPercentage { Name = _name, Lenght = _lenght, Completed = _completed });
            }
        }

        // Progress restarts from an empty bar, and the job's kilometres become the distance the
        // bar's percentage is scaled against.
        _calculatePerc = true;
        _percTotalKm = Prefs.Job.Km;
        NavPercImage.fillAmount = 0;
        NavPercImage.gameObject.SetActive(true);
        StartCoroutine(CalculateLeftLength());
    }
    /// <summary>
    /// Calculates How long left
    /// </summary>
    /// <returns></returns>
    IEnumerator CalculateLeftLength()
    {
        // Every 3 seconds, sums how much of each route piece the truck has covered and updates the
        // kilometres left and the bar, until _calculatePerc is cleared.
        while (_calculatePerc)
        {
            yield return new WaitForSeconds(3);
            // Checked again after the wait, so a FinishJob during the wait ends the loop before
            // _navPath is read.
            if (!_calculatePerc)
                break;
            _navPercFinishedLength = 0;
            foreach (Transform i in _navPath)
            {
                if (!i.name.Contains("-"))
                {
                    bool hasEntry = false;
                    NavPercentage entry = new NavPercentage();
                    // navperc is searched by piece name; the first match wins.
                    foreach (NavPercentage k in navperc)
                    {
                        if (k.Name == i.name)
                        {
                            hasEntry = true;
                            entry = k;
                            break;
                        }
                    }
                    // A finished piece counts in full at its stored length without measuring
                    // again.
                    if (hasEntry && entry.Completed)
                    {
                        _navPercFinishedLength += entry.Lenght;
                        continue;
                    }

                    // A piece is reversed when its NavigationPath says its arrows aren't straight
                    // or its name contains "enter"; _toWhere is then its last child instead of its
                    // first, the end travel along it starts from.
                    bool _straight = true;
                    if (i.GetComponent<NavigationPath>() && !i.GetComponent<NavigationPath>().IsArrowsStraight || i.name.ToLower().Contains("enter"))
                        _straight = false;

                    Vector3 _toWhere = default(Vector3);
                    if (_straight)
                        _toWhere = i.GetChild(0).position;
                    else
                        _toWhere = i.GetChild(i.childCount - 1).position;

                    // A piece not yet started is ignored while that starting child is 120 units or
                    // more from the truck, so far-off pieces pick up no progress from a nearest
                    // point.
                    if (!hasEntry)
                        if ((_toWhere - truck.transform.position).magnitude >= 120)
                            continue;

                    CurvySpline spline = i.GetComponent<CurvySpline>();
                    // GetNearestPointTF takes a position in the spline's local space and returns
                    // TF from 0 at the start to 1 at the end; a reversed piece flips it, so TF 0.3
                    // counts as 0.7 covered.
                    var percent = spline.GetNearestPointTF(spline.transform.InverseTransformPoint(truck.transform.position));
                    if (!_straight)
                        percent = 1 - percent;
                    // Only positive progress counts: the first time, an entry holding the spline's
                    // full length is added, and at 0.99 or more it is marked complete, so from the
                    // next pass it counts at its full length.
                    if (percent > 0)
                    {
                        if (!hasEntry)
                        {
                            entry = new NavPercentage { Name = i.name, Completed = false, Lenght = spline.Length };
                            navperc.Add(entry);
                            hasEntry = true;
                        }
                        if (hasEntry && percent >= 0.99f)
                            entry.Completed = true;
                        _navPercFinishedLength += percent * spline.Length;
                    }
                }
            }

            // E.g. total 2000 and finished 500: 100 - (1500 / 2000 * 100) = 25 percent done; with
            // an 80 km job the label shows floor(80 - 0.8 * 25) = 60 KM and the bar fills to 0.25.
            _navYuzde = 100f - ((_navPercTotalLength - _navPercFinishedLength) / _navPercTotalLength * 100f);
            // Only the label for the current view, cab or outside, is updated.
            if (isInside) KMLeftInside.text = Mathf.Floor(_percTotalKm - (_percTotalKm / 100) * _navYuzde) + " KM";
            else KMLeft.text = Mathf.Floor(_percTotalKm - (_percTotalKm / 100) * _navYuzde) + " KM";
            NavPercImage.fillAmount = _navYuzde / 100;
        }
    }
    /// <summary>
    /// Per-piece progress record; a class, so an entry found in navperc is changed in place.
    /// </summary>
    class NavPercentage
    {
        public string Name;
        public bool Completed;
        public float Lenght;
    }
    /// <summary>
    /// Keeps CalculateLeftLength looping; FinishJob clears it.
    /// </summary>
    bool _calculatePerc;
    /// <summary>
    /// The job's distance in kilometres, used to turn the route percentage into kilometres left.
    /// </summary>
    float _percTotalKm;
    /// <summary>
    /// Lenght of the way
    /// </summary>
    [HideInInspector]
    public float _navPercTotalLength;
    /// <summary>
    /// How far from way
    /// </summary>
    [HideInInspector]
    public float _navPercFinishedLength;
    /// <summary>
    /// Percent of the route covered, 0 to 100, derived in CalculateLeftLength.
    /// </summary>
    [HideInInspector]
    public float _navYuzde;
    /// <summary>
    /// The NavigationPath
    /// </summary>
    [HideInInspector]
    public Transform _navPath;
    /// <summary>
    /// KMLeftInside is written when isInside is true, KMLeft otherwise.
    /// </summary>
    Text KMLeft, KMLeftInside;
    [HideInInspector]
    public bool isInside;
    Image NavPercImage;
    #endregion

    /// <summary>
    /// Clones the scene's Navigation/Generator under a route piece and feeds it that piece's
    /// spline; for a reversed piece the created arrows are turned round afterwards.
    /// </summary>
    void SetNavArrows(Transform t, bool isStraight)
    {
        GameObject RoutePrefab = GameObject.Find("Navigation").transform.Find("Generator").gameObject;
        GameObject Generator = Instantiate(RoutePrefab, t.transform);
        Generator.name = "Generator";
        Generator.transform.Find("Spline Path").GetComponent<InputSplinePath>().Spline = t.GetComponent<CurvySpline>();
        Generator.SetActive(true);
        if (!isStraight)
            StartCoroutine(SetNavArrows(Generator.transform.Find("Create GameObject").transform));
    }


    /// <summary>
    /// After 0.4 s, turns each child of the generator's Create GameObject output by 180 degrees
    /// about local Z; only children present by then are turned.
    /// </summary>
    IEnumerator SetNavArrows(Transform t)
    {
        yield return new WaitForSeconds(0.4f);
        foreach (Transform child in t)
        {
            child.localEulerAngles = new Vector3(0, 0, child.localEulerAngles.z - 180);
        }
    }
    #endregion



    #region Cube Map & TOD update
    /// <summary>
    /// Renders the Cubemap resource from 10 units above the truck with a 1500 far plane and only
    /// the world layers listed below, then restores the camera's position, far plane and culling
    /// mask.
    /// </summary>
    public void RenderCubeMap()
    {

        Vector3 camPos = Camera.main.transform.position;

        Camera.main.transform.position = new Vector3(truck.transform.position.x, truck.transform.position.y + 10, truck.transform.position.z);

        // Saved so the mask can be put back after rendering.
        int camMask = GetComponent<Camera>().cullingMask;
        float far = Camera.main.farClipPlane;
        Camera.main.farClipPlane = 1500;

        int mask = 1 << LayerMask.NameToLayer("Default") | 1 << LayerMask.NameToLayer("Road") | 1 << LayerMask.NameToLayer("PlayerBlock") | 1 << LayerMask.NameToLayer("World") | 1 << LayerMask.NameToLayer("Props") | 1 << LayerMask.NameToLayer("Buildings") | 1 << LayerMask.NameToLayer("Tree") | 1 << LayerMask.NameToLayer("FarPlane");
        GetComponent<Camera>().cullingMask = mask;

        Cubemap cube = Resources.Load("Cubemap") as Cubemap;
        Camera.main.RenderToCubemap(cube);

        GetComponent<Camera>().cullingMask = camMask;
        Camera.main.farClipPlane = far;

        Camera.main.transform.position = camPos;
    }
    #endregion
    /// <summary>
    /// Points Init at the truck now in the scene, found by its RCC_CarControllerV3, re-reads its
    /// interior materials and reapplies upgrades.
    /// </summary>
    public void SetTruck()
    {
        string truckname = Prefs.CurrentTruck;
        truck = FindObjectOfType<RCC_CarControllerV3>().gameObject;
        interior = truck.transform.Find("Chassis/Head/Interior/Interior").GetComponent<MeshRenderer>().sharedMaterials[0];
        wheel = truck.transform.Find("Chassis/Head/Interior/Wheel").GetComponent<MeshRenderer>().sharedMaterials[0];

        SetUpgrade();

    }

    /// <summary>
    /// Current post-exposure target, 0 by day and up to 1.5 at night.
    /// </summary>
    private float exposure;
    /// <summary>
    /// daySet and nightSet record that exposure has reached its day or night end; while either is
    /// false, the ramp in _UpdateReflectionIntensity keeps adjusting.
    /// </summary>
    private bool daySet;
    private bool nightSet;
    /// <summary>
    /// Each frame: fades the load overlay, then, with the intro on, moves the camera in two phases
    /// split by isEngineStarted.
    /// </summary>
    void Update()
    {
        if (!isLoaded && isMapSet)
        {

            // Lerp by deltaTime cuts the alpha by that fraction each frame; at a steady 60 fps it
            // falls below 0.7 after about 21 frames, and below 0.05, when the overlay is destroyed
            // and isLoaded set, after about three seconds.
            transitionAlpha = Mathf.Lerp(transitionAlpha, 0, Time.deltaTime);
            Transition.GetComponent<Image>().color = new Color(0, 0, 0, transitionAlpha);
            if (transitionAlpha < 0.05f)
            {
                Destroy(Transition);
                isLoaded = true;
            }

            // While the overlay is still mostly opaque, the intro camera isn't moved.
            if (transitionAlpha > 0.7f) return;
        }

        if (startAnimate)
        {
            if (!isEngineStarted)
            {
                // First phase: the camera drifts toward animateTo, keeps looking at the cab and
                // widens from 20 toward 100 degrees until ShakeMotor sets isEngineStarted.
                transform.position = Vector3.Lerp(transform.position, animateTo, Time.deltaTime / 2f);
                transform.LookAt(truck.transform.Find("Chassis/Head"));
                GetComponent<Camera>().fieldOfView = Mathf.Lerp(GetComponent<Camera>().fieldOfView, 100f, Time.deltaTime);
            }
            else
            {
                if (!isCamActivated)
                {

                    // Second phase: the camera turns to 15 degrees down along the truck's heading
                    // and settles 1.2 up and 10 back, or the two orbit distances back with a
                    // trailer.
                    transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(15f, truck.transform.eulerAngles.y, 0f), Time.deltaTime * 4f);
                    // followSpeed rises slowly toward 50, so the follow move speeds up over time.
                    followSpeed = Mathf.Lerp(followSpeed, 50, Time.deltaTime / 100);
                    transform.position = Vector3.Slerp(transform.position, truck.transform.position + (transform.rotation * new Vector3(0, 1.2f, isTrailer ? -(vcc.mouseOrbit.distance + vcc.mouseOrbit._distance) : -10)), Time.deltaTime * followSpeed);
                    GetComponent<Camera>().fieldOfView = Mathf.Lerp(GetComponent<Camera>().fieldOfView, 60f, Time.deltaTime * 1.8f);
                    // Lerp only nears 60, so the field of view is snapped once under 60.1; then
                    // vcc takes over, and the Warn panel is shown only while IeWrn is unset.
                    if (GetComponent<Camera>().fieldOfView < 60.1f)
                    {
                        GetComponent<Camera>().fieldOfView = 60;
                        vcc.enabled = true;
                        isCamActivated = true;
                        if (PlayerPrefs.GetInt("IeWrn", 0) == 0)
                        {
                            GameObject.Find("UI").transform.Find("Warn").gameObject.SetActive(true);
                            PlayerPrefs.SetInt("IeWrn", 1);
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// Prepares the intro: shows the StartEngine button, places the camera ahead of the truck with
    /// a narrow 20 degree view aimed at the cab, picks a random end point for the drift, moves the
    /// dashboard panels off-screen and shrinks the buttons to zero scale; StartEngine plays each
    /// one's Animation.
    /// </summary>
    public void SetStartAnim()
    {
        GameObject.Find("UI").transform.Find("StartEngine").gameObject.SetActive(true);
        // Turning by the truck's yaw minus 180 makes local -Z point along the truck's forward, so
        // (1, 3, -13) lands about 13 units ahead of the truck, 3 up and 1 to the side, tilted by
        // the extra 10 degree pitch.
        transform.position = truck.transform.position + (Quaternion.Euler(10, truck.transform.eulerAngles.y - 180f, 0) * new Vector3(1f, 3f, -13f));
        // The end point is 4.5 ahead with a random height from -0.4 to 1 and a side offset drawn
        // from the integers -6 to -4 or 3 to 5, since Random.Range with ints excludes its maximum.
        animateTo = truck.transform.position + (Quaternion.Euler(10f, truck.transform.eulerAngles.y - 180f, 0f) * new Vector3(UnityEngine.Random.value > 0.5 ? UnityEngine.Random.Range(-6, -3) : UnityEngine.Random.Range(3, 6), UnityEngine.Random.Range(-0.4f, 1f), -4.5f));
        GetComponent<Camera>().fieldOfView = 20f;
        transform.LookAt(truck.transform.Find("Chassis/Head"));

        GameObject.Find("UI/Controls").GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, -450f);
        GameObject.Find("UI/DashBoard/BottomBg").GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, -350f);
        GameObject.Find("UI/DashBoard/Nav").GetComponent<RectTransform>().anchoredPosition = new Vector3(GameObject.Find("UI/DashBoard/Nav").GetComponent<RectTransform>().anchoredPosition.x, -350f);
        GameObject.Find("UI/DashBoard/RPM").GetComponent<RectTransform>().anchoredPosition = new Vector3(GameObject.Find("UI/DashBoard/RPM").GetComponent<RectTransform>().anchoredPosition.x, -350f);
        GameObject.Find("UI/DashBoard/Change Camera Button").GetComponent<RectTransform>().localScale = new Vector3(0f, 0f, 0f);
        NavPercImage.GetComponent<RectTransform>().localScale = new Vector3(0f, 0f, 0f);
        GameObject.Find("UI/DashBoard/Headlights Button").GetComponent<RectTransform>().localScale = new Vector3(0f, 0f, 0f);
        GameObject.Find("UI/DashBoard/Tow Button").GetComponent<RectTransform>().localScale = new Vector3(0f, 0f, 0f);
        GameObject.Find("UI/DashBoard/Fuel").GetComponent<RectTransform>().localScale = new Vector3(0f, 0f, 0f);
        GameObject.Find("UI/DashBoard/TruckDamage").GetComponent<RectTransform>().localScale = new Vector3(0f, 0f, 0f);
        GameObject.Find("UI/Pause").GetComponent<RectTransform>().localScale = new Vector3(0f, 0f, 0f);
        GameObject.Find("UI/OtherButtons").GetComponent<RectTransform>().localScale = new Vector3(0f, 0f, 0f);
        GameObject.Find("UI/NavMask/Masked").GetComponent<RectTransform>().localScale = new Vector3(0f, 0f, 0f);
    }
    /// <summary>
    /// Starts the engine sequence: hides the button, plays each panel's Animation after its delay
    /// (1 s for the gauges and Nav, 1.3 s for the bottom bar, 1.6 s for the buttons, 2.3 s for the
    /// controls) and shakes the cab, whose end switches Update into its second phase.
    /// </summary>
    public void StartEngine()
    {
        Debug.Log("点击启动卡车埋点");
        GarletraSDKManager.instance.ShowRewardVideo(10);
        GameObject.Find("UI/StartEngine").SetActive(false);
        StartCoroutine(StartAnim(1, GameObject.Find("UI/DashBoard/RPM")));
        StartCoroutine(StartAnim(1f, GameObject.Find("UI/DashBoard/Nav")));
        StartCoroutine(StartAnim(1.3f, GameObject.Find("UI/DashBoard/BottomBg")));
        StartCoroutine(StartAnim(1.6f, GameObject.Find("UI/DashBoard/Change Camera Button")));
        StartCoroutine(StartAnim(1.6f, GameObject.Find("UI/DashBoard/Headlights Button")));
        StartCoroutine(StartAnim(1.6f, GameObject.Find("UI/DashBoard/Tow Button")));
        StartCoroutine(StartAnim(1.6f, GameObject.Find("UI/DashBoard/Fuel")));
        StartCoroutine(StartAnim(1.6f, GameObject.Find("UI/DashBoard/TruckDamage")));
        StartCoroutine(StartAnim(1.6f, NavPercImage.gameObject));
        StartCoroutine(StartAnim(1.6f, GameObject.Find("UI/NavMask/Masked")));
        StartCoroutine(StartAnim(1.6f, GameObject.Find("UI/Pause")));
        StartCoroutine(StartAnim(1.6f, GameObject.Find("UI/OtherButtons")));
        StartCoroutine(StartAnim(2.3f, GameObject.Find("UI/Controls")));
        StartCoroutine(ShakeMotor());
    }

    /// <summary>
    /// The item needs an Animation component with a default clip for Play to have anything to run.
    /// </summary>
    IEnumerator StartAnim(float wait,GameObject item)
    {
        yield return new WaitForSeconds(wait);
        item.GetComponent<Animation>().Play();
    }

    /// <summary>
    /// Shakes the cab for one second with random X and Y turns of up to 0.26 degrees a frame, then
    /// puts back its starting rotation and sets isEngineStarted.
    /// </summary>
    IEnumerator ShakeMotor()
    {
        float duration = 1.0f;
        float amplitude = 0.26f;
        float elapsed = 0;

        Transform head = truck.transform.Find("Chassis/Head");

        Quaternion first = head.localRotation;

        while (elapsed < duration)
        {
            Quaternion current = head.localRotation;

            // advance time
            elapsed += Time.deltaTime;

            // progress 0...1 of total duration
            float progress = elapsed / duration;

            // Full strength for the first 75 percent of the time, then a linear fade: at progress
            // 0.875, 4 * 0.875 - 3 = 0.5, so intensity is 0.5; at 1 it is 0.
            float currentIntensity = 1 - Mathf.Clamp(4 * progress - 3, 0, 1);

            float xRot = UnityEngine.Random.value * 2 - 1;
            float yRot = UnityEngine.Random.value * 2 - 1;
            xRot *= amplitude * currentIntensity;
            yRot *= amplitude * currentIntensity;



            // Each frame adds to the current rotation, so offsets build up; the reset after the
            // loop removes that drift.
            head.localRotation = Quaternion.Euler(new Vector3(current.eulerAngles.x + xRot, current.eulerAngles.y + yRot, current.eulerAngles.z));

            yield return null;
        }

        head.localRotation = first;
        isEngineStarted = true;
    }
    /// <summary>
    /// Sets the render size to the stored first-run screen size divided by res, in landscape,
    /// scales the orbit camera speeds by res and stores res as the new Prefs.Resolution.
    /// </summary>
    public void SetResolution(float res)
    {
        /// <summary>
        /// 传入参数 Prefs.Resolution; 更改设定和保存后
        /// </summary>

        int width = (int)(PlayerPrefs.GetInt("width") / res);
        int height = (int)(PlayerPrefs.GetInt("height") / res);

        // Keeps the longer side as width: a stored 1080 x 2340 with res 1.5 gives 720 x 1560,
        // swapped to 1560 x 720.
        if (height > width)
        {
            width = height;
            height = (int)(PlayerPrefs.GetInt("width") / res);
        }

        Prefs.Resolution = res;

        Screen.SetResolution(width, height, true);
        // Orbit speed grows with res, e.g. 1.5 times the base speeds at res 1.5.
        vcc.mouseOrbit._horizontalSpeed = vcc.mouseOrbit.horizontalSpeed * (1 * res);
        vcc.mouseOrbit._verticalSpeed = vcc.mouseOrbit.verticalSpeed * (1 * res);
        if (GameObject.Find("UI/Controls"))
            GameObject.Find("UI/Controls").transform.Find("SteeeringWheel/Steering Wheel").GetComponent<SteeringWheel>().SetChanges();
    }
    /// <summary>
    /// Applies stored quality, shadows, post effects, gear mode, volume and steering sensitivity; a
    /// quality string other than High, Medium or Low leaves the quality as it is.
    /// </summary>
    void LoadSettings()
    {
        if (Prefs.Quality == "High")
            SettingMenuButtons.SetQuality("QualityHigh");
        else if (Prefs.Quality == "Medium")
            SettingMenuButtons.SetQuality("QualityMedium");
        else if (Prefs.Quality == "Low")
            SettingMenuButtons.SetQuality("QualityLow");

        // Any exception while setting the sun's shadows is swallowed, so the remaining settings
        // still load.
        try
        {
            if (Prefs.Shadows == "On")
                sky.Components.LightSource.shadows = LightShadows.Hard;
            else if (Prefs.Shadows == "Off")
                sky.Components.LightSource.shadows = LightShadows.None;
        }
        catch { }
        if (Application.isEditor)
        {
            QualitySettings.antiAliasing = 8;
        }



        _setPostEffects();


        //Controls
        if (Prefs.Gear != "Auto")
        {
            // Manual gearing switches off the truck's automatic gear and swaps the Gear control
            // for ManualGear; the Down button's size and place depend on whether Controller is 1.
            truck.GetComponent<RCC_CarControllerV3>().automaticGear = false;
            GameObject.Find("UI/Controls").transform.Find("Gear").gameObject.SetActive(false);
            GameObject.Find("UI/Controls").transform.Find("ManualGear").gameObject.SetActive(true);

            if (Prefs.Controller == 1)
            {
                GameObject.Find("UI/Controls").transform.Find("ManualGear/Down").GetComponent<RectTransform>().sizeDelta = new Vector3(148f, 85f, 0f);
                GameObject.Find("UI/Controls").transform.Find("ManualGear/Down").GetComponent<RectTransform>().anchoredPosition = new Vector3(-119.1f, 121.2f, 0f);
            }
            else
            {
                GameObject.Find("UI/Controls").transform.Find("ManualGear/Down").GetComponent<RectTransform>().sizeDelta = new Vector3(160, 85f, 0);
                GameObject.Find("UI/Controls").transform.Find("ManualGear/Down").GetComponent<RectTransform>().anchoredPosition = new Vector3(-294.7f, 42.3f, 0f);
            }

        }

        AudioListener.volume = Prefs.Audio;
        if (GameObject.Find("UI/Controls"))
            GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().sensitivity = Prefs.Sensitivity;
    }
    /// <summary>
    /// Copies the color grading and bloom settings into the flags; with either on, it uses a
    /// post-processing behaviour with the PostProfile profile and sets bloom and exposure for day
    /// or night; with both off, it removes the behaviour from Camera.main. It ends by setting
    /// exposure and the day or night flag from the sky.
    /// </summary>
    public void _setPostEffects()
    {
        isColorGradingOn = Prefs.ColorGrading;
        isBloomOn = Prefs.Bloom;
        if (isColorGradingOn || isBloomOn)
        {
            if (!gameObject.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>()) behaviour = gameObject.AddComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>();
            behaviour.profile = Resources.Load("PostProfile") as UnityEngine.PostProcessing.PostProcessingProfile;
            // The color grading settings are held in cgm and take effect only when assigned back
            // to the profile, as done below and in _UpdateReflectionIntensity.
            cgm = behaviour.profile.colorGrading.settings;

            // At night bloom is off and exposure is 1.5; by day bloom follows its setting and
            // exposure is 0.
            if (sky.IsNight)
            {
                behaviour.profile.bloom.enabled = false;
                exposure = 1.5f;
            }
            else
            {
                if (isBloomOn) behaviour.profile.bloom.enabled = true;
                else behaviour.profile.bloom.enabled = false;
                exposure = 0;
            }

            // Color grading on pairs with an HDR sky, off with LDR.
            if (isColorGradingOn)
            {
                cgm.basic.postExposure = exposure;
                behaviour.profile.colorGrading.settings = cgm;
                behaviour.profile.colorGrading.enabled = true;
                sky.ColorRange = TOD_ColorRangeType.HDR;
            }
            else
            {
                sky.ColorRange = TOD_ColorRangeType.LDR;
                behaviour.profile.colorGrading.enabled = false;
            }

        }
        else
        {
            if (Camera.main.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>())
                Destroy(Camera.main.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>());
        }

        // Marks only the current phase as reached, so the ramp in _UpdateReflectionIntensity keeps
        // running until the other end is also reached.
        if (sky.IsDay)
        {
            exposure = 0;
            daySet = true;
        }
        else
        {
            exposure = 1.5f;
            nightSet = true;
        }
    }
    /// <summary>
    /// One cached wait object reused by every pass of the loop.
    /// </summary>
    WaitForSeconds shortWait = new WaitForSeconds(1.0f);
    /// <summary>
    /// Runs _UpdateReflectionIntensity once a second, with no exit condition.
    /// </summary>
    IEnumerator UpdateReflectionIntensity()
    {
        while (true)
        {
            _UpdateReflectionIntensity();
            yield return shortWait;
        }
    }
    /// <summary>
    /// sky.LerpValue from the previous pass; exposure is recomputed only when it has changed.
    /// </summary>
    private float lastLerpValue;
    /// <summary>
    /// Tracks the sun light's state, so it is toggled once per day-night change rather than on
    /// every pass.
    /// </summary>
    bool isSunLightOn = true;
    [HideInInspector]
    public bool isInterior = true;
    /// <summary>
    /// Called once in Awake and then each second: sets scene reflection intensity from the sky,
    /// tints the cab interior, ramps color-grading exposure, and switches the sun light and bloom
    /// at day-night changes.
    /// </summary>
    void _UpdateReflectionIntensity()
    {
        // Reflection intensity follows sky.LerpValue with a floor of 0.25, e.g. 0.1 gives 0.25 and
        // 0.6 gives 0.6.
        RenderSettings.reflectionIntensity = sky.LerpValue < 0.25f ? 0.25f : sky.LerpValue;
        if (isInterior)
        {
            // The cab interior and steering wheel glow with the fog color plus 0.1 per channel,
            // through the materials read in Awake or SetTruck.
            interior.SetColor("_EmisColor", sky.FogColor + new Color(0.1f, 0.1f, 0.1f));
            wheel.SetColor("_EmisColor", sky.FogColor + new Color(0.1f, 0.1f, 0.1f));
        }

        if (isColorGradingOn)
        {
            // The ramp runs while either end hasn't been reached since its flag was last cleared.
            if (!nightSet || !daySet)
            {
                if (lastLerpValue != sky.LerpValue)
                {
                    // exposure = 1.5 - 1.5 * LerpValue: LerpValue 1 gives 0 and sets daySet, 0
                    // gives 1.5 and sets nightSet, and 0.5 gives 0.75.
                    exposure = 1.5f - (((sky.LerpValue * 0.5f) + (sky.LerpValue)));
                    if (exposure >= 1.5f)
                    {
                        exposure = 1.5f;
                        nightSet = true;
                    }
                    if (exposure <= 0.01f)
                    {
                        exposure = 0;
                        daySet = true;
                    }
                    cgm.basic.postExposure = Mathf.Clamp(exposure, 0, 1.5f);
                    behaviour.profile.colorGrading.settings = cgm;
                }
            }
        }
        lastLerpValue = sky.LerpValue;

        // The sun light and bloom are toggled only on a change between day and night, tracked by
        // isSunLightOn.
        if (sky.IsNight)
        {
            if (isSunLightOn)
            {
                sky.Components.LightSource.enabled = false;
                isSunLightOn = false;
                if (isBloomOn)
                {
                    behaviour.profile.bloom.enabled = false;
                }
                daySet = false;
            }
        }
        else
        {
            if (!isSunLightOn)
            {
                sky.Components.LightSource.enabled = true;
                isSunLightOn = true;
                if (isBloomOn)
                {
                    behaviour.profile.bloom.enabled = true;
                }
                nightSet = false;
            }
        }
    }


    /// <summary>
    /// isMapSet is set at the end of Start's setup; isLoaded is set once the overlay is gone, which
    /// ends the fade branch in Update.
    /// </summary>
    bool isLoaded, isMapSet;
    GameObject Transition;
    /// <summary>
    /// End point of the intro camera drift, chosen in SetStartAnim.
    /// </summary>
    Vector3 animateTo;

    /// <summary>
    /// Quitting and pausing both save through SaveGame.
    /// </summary>
    void OnApplicationQuit()
    {
        SaveGame();
    }
    void OnApplicationPause()
    {
        SaveGame();
    }
    /// <summary>
    /// Writes the session back to Prefs: sky time in ticks, truck pose, trailer rotation when
    /// hitched, route progress and fuel; Awake reads these on the next run.
    /// </summary>
    public void SaveGame()
    {
        Prefs.Time = sky.Cycle.Ticks;
       
        Prefs.LastPosition = truck.transform.position;
    
        Prefs.LastRotation = truck.transform.rotation;
        if (Prefs.IsTrailerContacted)
        {
            // trailerTransform is set in SpawnTrailer.
            Prefs.LastTrailerRotation = trailerTransform.rotation;
        }

        // Builds the name:completed:length| string that CalculateNavigationLength parses, e.g.
        // "A:True:350|"; with no entries it stays empty, which is read as no saved progress.
        string savedPercentageText = "";
        foreach (NavPercentage i in navperc)
        {
            savedPercentageText += i.Name + ":" + i.Completed + ":" + i.Lenght + "|";
        }
        Prefs.NavPercentage = savedPercentageText;
        // Fuel is taken from the gauge's fill, the same Image that Awake filled from Prefs.Fuel.
        Prefs.Fuel = GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount;
    }
    
}

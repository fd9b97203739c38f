/*
 * Drives the game's job, damage, service and rewarded-video behaviour through scenes built in
 * code, then checks saved prefs, UI text and object visibility. Static helpers build one piece of
 * scene each inside Host.Build, and each test combines them before acting through SendMessage,
 * Click or direct calls. The shared helpers leave money at 10,000, which is why the expected
 * balances are 10,000 minus or plus the amount involved. Time advances only through Host.Frame,
 * Host.Frames and Host.Seconds, so timed hides and countdowns are checked by stepping just before
 * and just after their limits.
 */
using System;
using System.Globalization;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobsTests : GameTest
{
    /// <summary>
    /// Hierarchy path prefixes shared by the builders and the assertions. Card plus an index such
    /// as "1" names a job card created under the list's Content object.
    /// </summary>
    const string Nav = "UI/SettingsPanel/Navigation", Jobs = Nav + "/Jobs/", Card = Jobs + "ScrollView/Viewport/Content/Job", Cj = Nav + "/Panel/CurrentJob/";
    const string Pins = "Assets/MenuNavigation/Canvas/Pins/", Navs = "Assets/MenuNavigation/Navs/", Rg = "UI/RepairGas/Bg/", Db = "UI/DashBoard/", Jd = "UI/JobDone/Panel/";

    /// <summary>
    /// Builds the object at the path and then deactivates it, so it starts hidden but can still be
    /// found by path and shown by the code under test.
    /// </summary>
    static GameObject Off(string path, params Type[] components)
    {
        GameObject go = Make(path, components);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Sets up the SDK manager with the given rewarded unit id and adds the ads object. An empty id
    /// is how the video-error tests make loading fail.
    /// </summary>
    static void Ads(string unit = "REWARDED")
    {
        Make<GarletraSDKManager>("SDK").RewardedAdUnitID = unit;
        Make("Assets/Ads/RewardedVideo", typeof(RewardedAdsManager));
    }

    /// <summary>
    /// Builds a truck with its chassis head, gear-stick sound, indicators and a hitch point. The
    /// hitch sits at local (0, 1.2, -2), and the trailer test expects the trailer joint's
    /// connectedAnchor to match that position.
    /// </summary>
    static GameObject Truck(Vector3 at)
    {
        GameObject t = Make("Truck/Renault", typeof(Rigidbody), typeof(RCC_CarControllerV3));
        Make("Truck/Renault/Chassis/Head", typeof(Rigidbody));
        Make("Truck/Renault/Sounds/Stick", typeof(AudioSource));
        Make("Truck/Renault/Chassis/Lights/IndicatorLeft");
        Make("Truck/Renault/Chassis/Lights/IndicatorRight");
        Make("Truck/Renault/Static/ConnectPoint").transform.localPosition = new Vector3(0f, 1.2f, -2f);
        t.transform.position = at;
        return t;
    }

    /// <summary>
    /// Builds the damage and fuel gauges with their message texts, plus the hidden wreck and
    /// fuel-out markers. The buttons flag also adds DashboardButtons, the camera button text and
    /// the weather object, which the crash and ad scenes need.
    /// </summary>
    static void Dashboard(bool buttons)
    {
        if (buttons)
        {
            Make("UI/DashBoard", typeof(DashboardButtons));
            Make(Db + "Change Camera Button/Text", typeof(Text));
            Make("Assets/Weather");
        }
        foreach (string g in new[] { "TruckDamage", "Fuel" })
        {
            Make(Db + g + "/Radial", typeof(Image));
            Make(Db + g + "/Message/Image/Text", typeof(Text));
        }
        Off(Db + "TruckDamage/Wreck");
        Off(Db + "Fuel/FuelRunOut");
    }

    /// <summary>
    /// Builds the repair and gas panel: a main text, Pay and Watch buttons with their labels, and
    /// the panel itself hidden until a station is entered.
    /// </summary>
    static void RepairGasUi()
    {
        foreach (string p in new[] { "", "/Pay", "/Watch" })
            Make("UI/RepairGas/Bg" + p + "/Text", typeof(Text));
        Make(Rg + "Pay", typeof(Button));
        Make(Rg + "Watch", typeof(Button));
        Off("UI/RepairGas");
    }

    /// <summary>
    /// Builds the hidden rescue menu with its RescueTruck component, a window text and Yes and
    /// Video labels. Only Video is a Button, since the ad tests disable it.
    /// </summary>
    static void RescueUi()
    {
        foreach (string p in new[] { "", "/Yes", "/Video" })
            Make("UI/RescueMenu/Window" + p + "/Text", typeof(Text));
        Make("UI/RescueMenu/Window/Video", typeof(Button));
        Off("UI/RescueMenu", typeof(RescueTruck));
    }

    /// <summary>
    /// Each city gets a trailer spawn at x and a truck spawn 10 further along x and 5 along z. For
    /// example, Berlin at 100 puts the truck spawn at (110, 0, 5), which the rescue test expects.
    /// </summary>
    static void SpawnPoint(string city, float x)
    {
        Make("Areas/SpawnPoints/" + city + "/TrailerSpawn").transform.position = new Vector3(x, 0f, 0f);
        Make("Areas/SpawnPoints/" + city + "/TruckSpawn").transform.position = new Vector3(x + 10f, 0f, 5f);
    }

    /// <summary>
    /// Sends OnCollisionEnter to every component on the target with a fresh "Wall" object on the
    /// given layer. The speed goes into the z of relativeVelocity, which is the value the damage
    /// assertions scale against.
    /// </summary>
    static void Hit(GameObject target, float speed, int layer = 0)
    {
        GameObject other = new GameObject("Wall");
        other.layer = layer;
        target.SendMessage("OnCollisionEnter", new Collision { gameObject = other, relativeVelocity = new Vector3(0f, 0f, speed) });
    }

    /// <summary>
    /// Builds a station of the given type and price with the dashboard and service panel it
    /// updates. The fields are set inside the build callback, before the scene finishes building.
    /// </summary>
    static RepairAndGas Station(string type, float price)
    {
        RepairAndGas s = null;
        Host.Build(() =>
        {
            Dashboard(false);
            RepairGasUi();
            s = Make<RepairAndGas>("Map/Station");
            s.Type = type;
            s.price = price;
        });
        return s;
    }

    /// <summary>
    /// A box collider tagged PlayerTraffic, which is the object the stations, and the autopark
    /// test's deliver area, are entered with.
    /// </summary>
    static Collider Player()
    {
        GameObject p = Make("Truck/Body", typeof(BoxCollider));
        p.tag = "PlayerTraffic";
        return p.GetComponent<Collider>();
    }

    // Shows a repair price from the missing health, Pay takes it, the gauge fills and the message hides after 3 s.
    [Fact]
    public void ServiceStationRepairsForTheShownPrice()
    {
        // Half health at price 1 is expected to cost 250, so 10,000 becomes 9,750, MoneySpent
        // becomes 250 and health is back to 1.
        Prefs.TruckDamage = 0.5f;
        RepairAndGas s = Station("Repair", 1f);
        s.SendMessage("OnTriggerEnter", Player());
        Assert.True(Shown("UI/RepairGas"));
        Assert.Equal("Pay € 250", Text(Rg + "Pay/Text"));
        Assert.Equal("Watch Video", Text(Rg + "Watch/Text"));
        Click(Rg + "Pay");
        Assert.Equal(9750f, Prefs.Money);
        Assert.Equal(250f, Prefs.MoneySpent);
        Assert.Equal(1f, Prefs.TruckDamage);
        Assert.Equal(1f, Fill(Db + "TruckDamage/Radial"));
        Assert.False(Shown("UI/RepairGas"));
        Assert.Equal("Truck\r\nRepaired!", Text(Db + "TruckDamage/Message/Image/Text"));
        // The repaired message is expected to be gone once 3.1 s have passed.
        Host.Seconds(3.1f);
        Assert.False(Shown(Db + "TruckDamage/Message"));
        NoErrors();
    }

    // Fuel is priced from the gauge at x800 per price unit; Pay charges the shown price; leaving hides the panel.
    [Fact]
    public void GasStationChargesTheShownFuelPrice()
    {
        RepairAndGas s = Station("Gas", 2f);
        // The fuel gauge is read from the dashboard image. A fill of 0.25 leaves 0.75 missing,
        // 0.75 × 800 = 600 units, and 600 × price 2 = 1,200.
        Find(Db + "Fuel/Radial").GetComponent<Image>().fillAmount = 0.25f;
        Collider body = Player();
        s.SendMessage("OnTriggerEnter", body);
        Assert.Equal("Pay € 1,200", Text(Rg + "Pay/Text"));
        // Only the part holding the 600 units and the 1,200 total is matched, so the text around
        // it can change freely.
        Assert.Contains(":600总费用 : € 1,200", Text(Rg + "Text"));
        // Leaving hides the panel, and re-entering has to show it again before Pay can be clicked.
        s.SendMessage("OnTriggerExit", body);
        Assert.False(Shown("UI/RepairGas"));
        s.SendMessage("OnTriggerEnter", body);
        Click(Rg + "Pay");
        Assert.Equal(8800f, Prefs.Money);
        Assert.Equal(1f, Prefs.Fuel);
        Assert.Equal(1f, Fill(Db + "Fuel/Radial"));
        Assert.Equal("Truck\r\nRefilled!", Text(Db + "Fuel/Message/Image/Text"));
        // The refilled message must still show at 2.9 s and be gone at 3.1 s, which brackets a 3 s
        // hide.
        Host.Seconds(2.9f);
        Assert.True(Shown(Db + "Fuel/Message"));
        Host.Seconds(0.2f);
        Assert.False(Shown(Db + "Fuel/Message"));
        NoErrors();
    }

    // Road assistance names the nearest spawn point, pauses, then moves the truck there for 500.
    [Fact]
    public void RoadAssistanceTakesTheTruckToTheNearestSpawnPoint()
    {
        GameObject truck = null;
        // Berlin's spawn at x 100 is 30 from the truck at x 130, while Munich's is 870 away, so
        // Berlin must be the one named.
        Host.Build(() =>
        {
            RescueUi();
            SpawnPoint("Munich", 1000f);
            SpawnPoint("Berlin", 100f);
            truck = Truck(new Vector3(130f, 0f, 0f));
        });
        // One frame lets the built objects start before the menu is read. RescueTruck is then
        // fetched by path so ShowUI and Rescue can be called directly.
        Host.Frame();
        RescueTruck r = Make<RescueTruck>("UI/RescueMenu");
        r.ShowUI();
        // ShowUI is expected to pause the game with timeScale 0, and Rescue to set it back to 1.
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("take your vehicle to Berlin for € 500", Text("UI/RescueMenu/Window/Text"));
        Assert.Equal("Pay € 500", Text("UI/RescueMenu/Window/Yes/Text"));
        r.Rescue(false);
        // The truck lands on Berlin's truck spawn (110, 0, 5), its head rotated to -90 on x, and
        // 500 is charged.
        Assert.True(truck.transform.position == new Vector3(110f, 0f, 5f));
        Assert.True(truck.transform.Find("Chassis/Head").localRotation == Quaternion.Euler(-90f, 0f, 0f));
        Assert.Equal(9500f, Prefs.Money);
        Assert.Equal(500f, Prefs.MoneySpent);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("UI/RescueMenu"));
        NoErrors();
    }

    // With a trailer hitched, assistance puts the truck 3 below the nearest route point and the trailer behind it.
    [Fact]
    public void RoadAssistanceWithTrailerPutsTheTruckBackOnTheRoute()
    {
        GameObject truck = null, trailer = null;
        // With the trailer hitched, the message says "the road" instead of naming a city, and the
        // truck goes back on the route instead of to a spawn.
        Prefs.IsTrailerContacted = true;
        Host.Build(() =>
        {
            RescueUi();
            // The path parent is raised 3 on y, and the BerlinExit spline has points at 0, 50 and
            // 100. The truck at z 45 is nearest the point at 50, so it must end at (0, 0, 50), 3
            // below the raised route, with no rotation.
            Make("NavigationPath").transform.position = new Vector3(0f, 3f, 0f);
            Spline(Make("NavigationPath/BerlinExit"), 0f, 50f, 100f);
            truck = Truck(new Vector3(20f, 0f, 45f));
            trailer = Make("Truck/CurtainSide", typeof(Rigidbody), typeof(ConfigurableJoint));
            trailer.tag = "Trailer";
            // The trailer's own hitch point. The test expects the trailer at (0, 2.4, 42) behind
            // the truck and its joint anchored at the truck's hitch (0, 1.2, -2).
            Make("Truck/CurtainSide/Static/ConnectPoint").transform.localPosition = new Vector3(0f, 1.2f, 6f);
        });
        Host.Frame();
        RescueTruck r = Make<RescueTruck>("UI/RescueMenu");
        r.ShowUI();
        Assert.StartsWith("Road assistance will take your vehicle to the road for € 500", Text("UI/RescueMenu/Window/Text"));
        r.Rescue(false);
        Assert.True(truck.transform.position == new Vector3(0f, 0f, 50f));
        Assert.True(truck.transform.rotation == Quaternion.identity);
        Assert.True(trailer.transform.position == new Vector3(0f, 2.4f, 42f));
        Assert.True(trailer.GetComponent<ConfigurableJoint>().connectedAnchor == new Vector3(0f, 1.2f, -2f));
        Assert.Equal(9500f, Prefs.Money);
        NoErrors();
    }

    /// <summary>
    /// A truck with TruckDamage and its engine running, the full dashboard, and hidden message and
    /// cargo-damage objects next to a current-job text. One frame runs the components' start-up
    /// before any hit.
    /// </summary>
    static TruckDamage DamageScene()
    {
        TruckDamage d = null;
        Host.Build(() =>
        {
            Dashboard(true);
            d = Truck(Vector3.zero).AddComponent<TruckDamage>();
            d.GetComponent<RCC_CarControllerV3>().engineRunning = true;
            Make(Db + "BottomBg/CurrentJob", typeof(Text));
            Off(Db + "TruckDamage/Message");
            Off(Db + "BottomBg/CargoDamage");
        });
        Host.Frame();
        return d;
    }

    // Hits take speed/800 off the health bar; below 0.3 the engine message shows; at 0.05 or less the truck is wrecked.
    [Fact]
    public void CrashesWearTheTruckDownToAWreck()
    {
        TruckDamage d = DamageScene();
        // 400 / 800 takes 0.5 off, leaving 0.5 in both the gauge and the prefs, with no message
        // above 0.3.
        Hit(d.gameObject, 400f);
        Assert.Equal(0.5f, Fill(Db + "TruckDamage/Radial"));
        Assert.Equal(0.5f, Prefs.TruckDamage);
        Assert.False(Shown(Db + "TruckDamage/Message"));
        // Waiting 3.1 s before each hit keeps it out of the repeat-hit window, so every hit
        // counts.
        Host.Seconds(3.1f);
        // 200 / 800 = 0.25 leaves 0.25, which is below 0.3, so the engine message shows.
        Hit(d.gameObject, 200f);
        Assert.Equal(0.25f, Prefs.TruckDamage);
        Assert.Equal("Engine needs to be repaired!", Text(Db + "TruckDamage/Message/Image/Text"));
        Host.Seconds(3.1f);
        // 176 / 800 = 0.22 would leave 0.03, at or under 0.05, so the truck is wrecked instead.
        // Health is expected to be 0, the wreck marker shown, the engine stopped and
        // DashboardButtons flagged.
        Hit(d.gameObject, 176f);
        Assert.Equal(0f, Prefs.TruckDamage);
        Assert.True(Shown(Db + "TruckDamage/Wreck"));
        Assert.False(Shown(Db + "TruckDamage/Message"));
        Assert.False(d.GetComponent<RCC_CarControllerV3>().engineRunning);
        Assert.True(Find("UI/DashBoard").GetComponent<DashboardButtons>().isWreckOrFuelOut);
        NoErrors();
    }

    // Road contacts do no harm, hits within 3 s of one count once, and the trailer loses cargo only above 3.
    [Fact]
    public void DamageSkipsRoadAndRepeatHitsAndChargesCargo()
    {
        TruckDamage d = DamageScene();
        // A hit from an object on the "Road" layer leaves health at 1 even at speed 400.
        Hit(d.gameObject, 400f, LayerMask.NameToLayer("Road"));
        Assert.Equal(1f, Prefs.TruckDamage);
        Host.Seconds(3.1f);
        // The 200 hit takes 0.25. The 400 hit sent straight after falls within 3 s of it, so it is
        // skipped and health stays 0.75.
        Hit(d.gameObject, 200f);
        Hit(d.gameObject, 400f);
        Assert.Equal(0.75f, Prefs.TruckDamage);
        // A second TruckDamage marked as a trailer writes TrailerDamage instead of TruckDamage. It
        // gets a frame to start before it is hit.
        TruckDamage trailer = Make<TruckDamage>("Truck/CurtainSide");
        trailer.isTrailer = true;
        Host.Frame();
        // Speed 2 is at or below 3 and leaves the cargo whole. After 3.1 s, speed 10 is expected
        // to take it to 0.99 (checked to 5 places) without touching the truck's 0.75.
        Hit(trailer.gameObject, 2f);
        Assert.Equal(1f, Prefs.TrailerDamage);
        Host.Seconds(3.1f);
        Hit(trailer.gameObject, 10f);
        Assert.Equal(0.99, Prefs.TrailerDamage, 5);
        Assert.Equal(0.75f, Prefs.TruckDamage);
        // The cargo-damage notice replaces the current-job text for a while. Both swap back after
        // a further 3.1 s.
        Host.Frame();
        Assert.True(Shown(Db + "BottomBg/CargoDamage"));
        Assert.False(Shown(Db + "BottomBg/CurrentJob"));
        Host.Seconds(3.1f);
        Assert.False(Shown(Db + "BottomBg/CargoDamage"));
        Assert.True(Shown(Db + "BottomBg/CurrentJob"));
        NoErrors();
    }

    /// <summary>
    /// Two distinct sprites. A card's trailer image is compared against Owned to tell which trailer
    /// the job needs and whether its ownership mark should read Ok.
    /// </summary>
    static readonly Sprite Owned = new Sprite(), Other = new Sprite();

    /// <summary>
    /// One garage entry: trailer name, the level it needs and its card image.
    /// </summary>
    static TruckList.Truck Trailer(string name, int level, Sprite image)
    {
        return new TruckList.Truck { Name = name, Level = level, Image = image };
    }

    /// <summary>
    /// Builds the job board scene: Berlin offers Munich at 200 km and Prague at 300 km, and the
    /// garage holds the given trailers. Each route gets a spline between city pins, and each pin
    /// has a hidden To marker and an image. The registered "Job" resource is the card template,
    /// with header, reward, distance, load, rating and level texts, Ok and NotOk marks and a
    /// trailer image. The jobs panel and its Get Job, warning and ad controls start hidden.
    /// </summary>
    static JobList JobBoard(params TruckList.Truck[] trailers)
    {
        Make<SetCity>("Areas/Cities/Berlin").jobs = new[] { new SetCity.Job { City = Custom.Cities.Munich, Km = 200 }, new SetCity.Job { City = Custom.Cities.Prague, Km = 300 } };
        Make<TruckList>("UI/SettingsPanel/Garage/Garage").Trailers = trailers;
        Make("Assets/MenuNavigation/Tractor", typeof(SplineController));
        // The route splines' point values differ per city pair, so each route can be shown or
        // hidden on its own. Munich-Prague is never expected to show from Berlin.
        Spline(Make(Navs + "Berlin-Munich"), 0f, 100f);
        Spline(Make(Navs + "Berlin-Prague"), 0f, -100f);
        Spline(Make(Navs + "Munich-Prague"), 100f, -100f);
        foreach (string c in new[] { "Berlin", "Munich", "Prague" })
        {
            Off(Pins + c + "/To");
            Make(Pins + c + "/Image", typeof(Image));
        }
        // The template is a detached object, not part of the scene. JobList clones it per job as
        // Job1, Job2 and so on under Content.
        GameObject card = new GameObject("Job", typeof(RectTransform), typeof(Image), typeof(Button));
        Host.RegisterResource("Job", card);
        foreach (string p in new[] { "Header/Text", "Reward/Value", "Distance/Value", "Load/Value", "Rating", "Lvl/Text" })
            Scenes.Make(card, p, typeof(Text));
        Scenes.Make(card, "IsOk/Ok").SetActive(false);
        Scenes.Make(card, "IsOk/NotOk");
        Scenes.Make(card, "Trailer", typeof(Image));
        Make("Assets/MenuNavigation/NavCam/MenuNavCam", typeof(Camera));
        Make<OrbitMap>(Nav + "/Nav/RawImage").NavCam = Find("Assets/MenuNavigation/NavCam").transform;
        JobList list = Make<JobList>(Nav);
        list.sampleJob = card;
        Make(Jobs + "ScrollView/Viewport/Content");
        Make(Jobs + "Header/Block/Text", typeof(Text));
        Off(Jobs + "Header/Block");
        Make(Jobs + "GoToCity");
        Make(Jobs + "GetJob/Button", typeof(Button));
        Make(Jobs + "Warn/Sure/Yes", typeof(Button));
        Make(Jobs + "Warn/NotOk/Text", typeof(Text));
        Make(Jobs + "Warn/NotOk/Ad/Text", typeof(Text));
        Make(Jobs + "Warn/NotOk/Ad", typeof(Button));
        Off(Jobs + "Warn");
        Off(Jobs + "JobFromAd");
        Make(Nav + "/Company");
        Make(Nav + "/Panel/NoJob");
        // The progress slider runs 0 to 100, matching the percentage the current-job test sets as
        // 40.
        Make<Slider>(Cj + "Perc").maxValue = 100f;
        foreach (string p in new[] { "Perc/Fill Area/Fill/Km", "Path", "Reward/Value", "Km/Value", "CargoDamage/Value", "KMP/Value", "Warn/Sure/Text" })
            Make(Cj + p, typeof(Text));
        Make(Cj + "Trailer", typeof(Image));
        Make(Nav + "/Panel/Profile/Panel/Balance", typeof(Text));
        Off(Nav + "/Jobs");
        return list;
    }

    /// <summary>
    /// Builds ads and the board, lets one frame pass, then sets the current city to Berlin before
    /// SetList. The city has to be set first because SetList reads it to pick which jobs to list.
    /// </summary>
    static JobList Board(params TruckList.Truck[] trailers)
    {
        JobList list = null;
        Host.Build(() =>
        {
            Ads();
            list = JobBoard(trailers);
        });
        Host.Frame();
        Prefs.CurrentCity = "Berlin";
        list.SetList();
        return list;
    }

    /// <summary>
    /// Loads a "Main" scene from registered assets: city splines under Navigation and a ParkSpot
    /// asset with a box collider. After one frame it adds the job board, the Berlin trailer spawn
    /// at (40, 0, 0), pause, the autopark panel and the job-done panel. The three extra frames let
    /// start-up build the job state saved in the prefs, such as the trailer, route and park spot.
    /// </summary>
    static JobList StartMain()
    {
        Scenes.RegisterResources();
        GameObject nav = Host.NewAsset("Navigation");
        Spline(Scenes.Make(nav, "City/BerlinExit"), 0f, 100f);
        Spline(Scenes.Make(nav, "City/MunichEnter"), 100f, 300f);
        Spline(Scenes.Make(nav, "City/PragueEnter"), 100f, -300f);
        Scenes.Make(nav, "Roads");
        Scenes.Make(nav, "Junction");
        GameObject spot = Host.NewAsset("ParkSpot");
        spot.AddComponent<BoxCollider>();
        spot.AddComponent<ParkSpot>();
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
        Host.Frame();
        JobList list = null;
        Host.Build(() =>
        {
            Ads();
            list = JobBoard(Trailer("CurtainSide", 1, Owned));
            Make("Map/Cities/Berlin/BerlinRepair/Jobs");
            Make("Areas/SpawnPoints/Berlin/TrailerSpawn").transform.position = new Vector3(40f, 0f, 0f);
            Make<MenuEnable>("UI/Pause");
            Make("UI/Autopark/Bg/Slider", typeof(Slider));
            Make("UI/Autopark/Bg/Button", typeof(Button));
            Make("UI/Autopark/Bg/Wrong");
            Off("UI/Autopark", typeof(Animation));
            foreach (string p in new[] { "Top/XP", "Top/Lvl", "Top/Dist/Text", "Top/Time/Text", "Double/Text", "Content/Reward", "Content/Park", "Content/Damage", "Content/Total", "Content/RewardXP", "Content/ParkXP", "Content/DamageXP", "Content/TotalXP" })
                Make(Jd + p, typeof(Text));
            Make(Jd + "Top/Logo/Ring", typeof(Image));
            Make(Jd + "Double", typeof(Button));
            Off("UI/JobDone", typeof(JobFunctions));
        });
        Host.Frames(3);
        return list;
    }

    /// <summary>
    /// Saves a job in progress, Berlin to Munich, 300 km, reward 6,000, cargo at half, before the
    /// scene starts, so start-up restores it. The argument sets whether the trailer counts as
    /// hitched.
    /// </summary>
    static void ActiveJob(bool hitched)
    {
        Prefs.Job.JobID = 1;
        Prefs.Job.Name = "CurtainSide";
        Prefs.Job.From = "Berlin";
        Prefs.Job.To = "Munich";
        Prefs.Job.Km = 300;
        Prefs.Job.Reward = 6000f;
        Prefs.TrailerDamage = 0.5f;
        Prefs.IsTrailerContacted = hitched;
    }

    /// <summary>
    /// Checks the prefix and suffix, then parses what lies between with the current culture's group
    /// separators. For example, "€ 2,040" with prefix "€ " gives 2040.
    /// </summary>
    static float Number(string text, string prefix, string suffix)
    {
        Assert.StartsWith(prefix, text);
        Assert.EndsWith(suffix, text);
        return float.Parse(text.Substring(prefix.Length, text.Length - prefix.Length - suffix.Length), NumberStyles.Number, CultureInfo.CurrentCulture);
    }

    // The board lists the current city's jobs with reward, km, rating and the ownership mark; a refresh counts down; outside a city it says so.
    [Fact]
    public void JobBoardListsTheCityJobsWithTheirMarks()
    {
        // CurtainSide and Woods are bought and Container is not, so each card's mark depends on
        // which trailer that job uses.
        Prefs.SetTruckBought("CurtainSide");
        Prefs.SetTruckBought("Woods");
        JobList list = Board(Trailer("CurtainSide", 1, Owned), Trailer("Container", 1, Other), Trailer("Woods", 1, Owned));
        Assert.False(Shown(Jobs + "GoToCity"));
        Assert.False(Shown(Nav + "/Panel"));
        Assert.False(Shown(Jobs + "Header/Block"));
        string content = Jobs + "ScrollView/Viewport/Content";
        Assert.Equal(2, Find(content).transform.childCount);
        // Two cards are expected to make Content 340 tall, with the second card anchored at -343.
        Assert.Equal(340f, Find(content).GetComponent<RectTransform>().sizeDelta.y);
        Assert.Equal(-343f, Find(content + "/Job2").GetComponent<RectTransform>().anchoredPosition.y);
        string cities = "";
        // Which city lands in which card is not fixed, so each card is checked against the km of
        // the city its header names.
        foreach (string card in new[] { content + "/Job1", content + "/Job2" })
        {
            string to = Text(card + "/Header/Text");
            cities += to + ";";
            int km = to == "To Munich" ? 200 : 300;
            Assert.Equal(km + " KM", Text(card + "/Distance/Value"));
            float reward = Number(Text(card + "/Reward/Value"), "€ ", "");
            // Rewards must lie between km × 8.16 and km × 12.342, with 1 of slack for rounding,
            // and the rating must equal reward / km within 0.01.
            Assert.InRange(reward, km * 8.16f - 1f, km * 12.342f + 1f);
            Assert.InRange(Number(Text(card + "/Rating"), "€ ", " / KM"), reward / km - 0.01f, reward / km + 0.01f);
            Assert.False(Shown(card + "/Lvl"));
            bool owned = Find(card + "/Trailer").GetComponent<Image>().sprite == Owned;
            Assert.Equal(owned, Shown(card + "/IsOk/Ok"));
            Assert.Equal(!owned, Shown(card + "/IsOk/NotOk"));
        }
        Assert.True(cities == "To Munich;To Prague;" || cities == "To Prague;To Munich;", cities);
        // A refresh shows a countdown block that reads "2" after 1.1 s and is gone after 3.1 s,
        // with the same two cards listed.
        list.RefreshList();
        Assert.True(Shown(Jobs + "Header/Block"));
        Host.Seconds(1.1f);
        Assert.Equal("2", Text(Jobs + "Header/Block/Text"));
        Assert.Equal(2, Find(content).transform.childCount);
        Host.Seconds(2f);
        Assert.False(Shown(Jobs + "Header/Block"));
        // An empty current city is expected to clear the cards and show GoToCity. Setting Berlin
        // again restores both cards.
        Prefs.CurrentCity = "";
        list.SetList();
        Host.Frame();
        Assert.True(Shown(Jobs + "GoToCity"));
        Assert.Equal(0, Find(content).transform.childCount);
        Prefs.CurrentCity = "Berlin";
        list.SetList();
        Host.Frame();
        Assert.False(Shown(Jobs + "GoToCity"));
        Assert.Equal(2, Find(content).transform.childCount);
        NoErrors();
    }

    // A card click shows its route and destination pin and enables Get Job; CancelSelection clears them.
    [Fact]
    public void JobPreviewShowsTheRouteUntilCancelled()
    {
        JobList list = Board(Trailer("CurtainSide", 1, Owned));
        string card = Card + "1";
        Click(card);
        // Substring(3) drops the "To " of the header, leaving the city name.
        string to = Text(card + "/Header/Text").Substring(3);
        string other = to == "Munich" ? "Prague" : "Munich";
        Assert.True(Find(card).GetComponent<Image>().enabled);
        Assert.False(Find(Card + "2").GetComponent<Image>().enabled);
        // Only the route from Berlin to the chosen city shows. Its pin swaps its image for the To
        // marker, and CancelSelection turns all of this back along with Get Job.
        Assert.True(Shown(Navs + "Berlin-" + to));
        Assert.False(Shown(Navs + "Berlin-" + other));
        Assert.False(Shown(Navs + "Munich-Prague"));
        Assert.True(Shown(Pins + to + "/To"));
        Assert.False(Shown(Pins + to + "/Image"));
        Assert.True(Find(Jobs + "GetJob/Button").GetComponent<Button>().interactable);
        list.CancelSelection();
        Assert.False(Find(Jobs + "GetJob/Button").GetComponent<Button>().interactable);
        Assert.False(Find(card).GetComponent<Image>().enabled);
        Assert.False(Shown(Navs + "Berlin-" + to));
        Assert.False(Shown(Pins + to + "/To"));
        Assert.True(Shown(Pins + to + "/Image"));
        NoErrors();
    }

    // Get Job asks to confirm; Yes takes the job: trailer at the pickup, route and park spot built, current job shown.
    [Fact]
    public void TakingAJobSpawnsTheTrailerAndShowsTheJob()
    {
        Prefs.CurrentCity = "Berlin";
        // Starts the main scene with no job in progress. Job 1 is expected to be taken only after
        // Yes, not at Get Job.
        JobList list = StartMain();
        list.SetList();
        string card = Card + "1";
        string to = Text(card + "/Header/Text").Substring(3);
        Click(card);
        Click(Jobs + "GetJob/Button");
        Assert.True(Shown(Jobs + "Warn/Sure"));
        Assert.False(Shown(Jobs + "Warn/NotOk"));
        Assert.Equal(0, Prefs.Job.JobID);
        Click(Jobs + "Warn/Sure/Yes");
        Assert.Equal(1, Prefs.Job.JobID);
        Assert.Equal("CurtainSide", Prefs.Job.Name);
        Assert.Equal("Berlin", Prefs.Job.From);
        Assert.Equal(to, Prefs.Job.To);
        Assert.Equal(to == "Munich" ? 200 : 300, Prefs.Job.Km);
        Assert.False(Shown(Nav + "/Jobs"));
        Assert.True(Shown(Nav + "/Panel/CurrentJob"));
        Assert.Equal("Berlin to " + to, Text(Cj + "Path"));
        Assert.StartsWith("To: " + to + ", € ", Text(Db + "BottomBg/CurrentJob"));
        // The trailer is expected at Berlin's trailer spawn, and a park spot clone at the
        // destination's deliver area.
        Assert.True(GameObject.FindWithTag("Trailer").transform.position == new Vector3(40f, 0f, 0f));
        Assert.True(Shown("Areas/DeliverAreas/" + to + "/ParkSpot(Clone)"));
        Assert.False(Make("Map/Cities/Berlin/BerlinRepair/Jobs").activeSelf);
        NoErrors();
    }

    // Get Job without the level or the trailer gives the reason and an ad offer; the watched ad offers the job.
    [Theory]
    [InlineData(1, false, "You need to be Level 5 and a trailer suitable for this job")]
    [InlineData(1, true, "You need to be Level 5 to get this job")]
    [InlineData(5, false, "You don't own a trailer suitable for this job, you can buy this trailer from garage")]
    public void GetJobIsRefusedWithTheReasonAndAnAdOffer(int level, bool owned, string reason)
    {
        // The level stays 5 while the board is built and is lowered only before the click, so the
        // refusal reason is decided by the case's level.
        Prefs.Level = 5;
        if (owned)
            Prefs.SetTruckBought("FoodTank");
        // The single FoodTank job needs level 5 and uses the non-owned sprite. The owned flag
        // changes only whether it was bought.
        JobList list = Board(Trailer("FoodTank", 5, Other));
        Prefs.Level = level;
        Click(Card + "1");
        Click(Jobs + "GetJob/Button");
        // The reason is followed by a blank line and a green rich-text ad offer.
        Assert.Equal(reason + " \r\n\r\n <color=green>You can watch an ad to unlock trailer once for free</color>", Text(Jobs + "Warn/NotOk/Text"));
        Assert.False(Shown(Jobs + "Warn/Sure"));
        Assert.Equal("Watch An Ad", Text(Jobs + "Warn/NotOk/Ad/Text"));
        // Watching the ad is expected to close the warning and show the job-from-ad panel without
        // taking the job yet.
        list.WatchAd();
        Assert.False(Shown(Jobs + "Warn"));
        Assert.True(Shown(Jobs + "JobFromAd"));
        Assert.Equal(0, Prefs.Job.JobID);
        NoErrors();
    }

    // Cancelling costs a fifth of the reward and removes the trailer, park spot and route.
    [Fact]
    public void CancellingAJobCostsAFifthOfTheReward()
    {
        ActiveJob(false);
        Prefs.CurrentCity = "Berlin";
        JobList list = StartMain();
        Assert.NotNull(GameObject.FindWithTag("Trailer"));
        // The penalty is a fifth of 6,000, so the balance is 10,000 - 1,200 = 8,800, shown with a
        // group separator. TrailerDamage is reset to 1, and the trailer, the park spot and the job
        // texts are cleared.
        list.CancelJob();
        Host.Frame();
        Assert.Equal(8800f, Prefs.Money);
        Assert.Equal("€ 8,800", Text(Nav + "/Panel/Profile/Panel/Balance"));
        Assert.Equal(0, Prefs.Job.JobID);
        Assert.Equal(1f, Prefs.TrailerDamage);
        Assert.Null(GameObject.FindWithTag("Trailer"));
        Assert.False(Shown("Areas/DeliverAreas/Munich/ParkSpot(Clone)"));
        Assert.True(Shown(Nav + "/Panel/NoJob"));
        Assert.False(Shown(Nav + "/Panel/CurrentJob"));
        Assert.Equal("", Text(Db + "BottomBg/CurrentJob"));
        Assert.True(Make("Map/Cities/Berlin/BerlinRepair/Jobs").activeSelf);
        NoErrors();
    }

    // The current job panel shows path, reward, km left from the progress, cargo damage, the cancel penalty, the route and the tractor on it.
    [Fact]
    public void CurrentJobPanelShowsTheJobAndProgress()
    {
        ActiveJob(true);
        JobList list = StartMain();
        // The progress percentage is read from Init on the main camera. At 40%, 300 × 0.6 = 180 km
        // are left, and the tractor is expected at z 40 along the Berlin-Munich spline.
        Camera.main.GetComponent<Init>()._navYuzde = 40f;
        list.SetCurrentJobMenu();
        Assert.False(Shown(Nav + "/Panel/NoJob"));
        Assert.Equal("Berlin to Munich", Text(Cj + "Path"));
        Assert.Equal("€ 6,000", Text(Cj + "Reward/Value"));
        Assert.Equal("300 KM", Text(Cj + "Km/Value"));
        Assert.Equal("% 50", Text(Cj + "CargoDamage/Value"));
        // The per-km figure is 6,000 / 300 = 20, and the penalty is a fifth of 6,000 = 1,200.
        Assert.Equal("$ 20", Text(Cj + "KMP/Value"));
        Assert.Equal("180 KM", Text(Cj + "Perc/Fill Area/Fill/Km"));
        Assert.Equal(40f, Find(Cj + "Perc").GetComponent<Slider>().value);
        Assert.Equal("Do you want to Cancel Job \r\nfor a penalty of € 1,200?", Text(Cj + "Warn/Sure/Text"));
        Assert.True(Shown(Navs + "Berlin-Munich"));
        Assert.False(Shown(Navs + "Berlin-Prague"));
        Assert.True(Shown(Pins + "Munich/To"));
        Host.Frame();
        Assert.True(Shown("Assets/MenuNavigation/Tractor"));
        Assert.Equal(40f, Find("Assets/MenuNavigation/Tractor").transform.position.z, 1);
        NoErrors();
    }

    // Entering the destination offers autopark; autopark pays reward less cargo damage without park bonus, levels up, and Double pays it again once.
    [Fact]
    public void DeliveryByAutoparkPaysTheRewardAndLevelsUp()
    {
        ActiveJob(true);
        Prefs.Xp = 500;
        StartMain();
        // Tagging the truck Player and entering with its PlayerTraffic child is what makes the
        // deliver area offer autopark.
        Find("Truck/Renault").tag = "Player";
        Collider body = Make("Truck/Renault/PlayerTraffic", typeof(BoxCollider)).GetComponent<Collider>();
        Find("Areas/DeliverAreas/Munich").SendMessage("OnTriggerEnter", body);
        Assert.True(Shown("UI/Autopark/Bg/Button"));
        Assert.False(Shown("UI/Autopark/Bg/Slider"));
        // Autopark pays no park bonus. Cargo at half is expected to cost 600 and 200 XP, so 5,400
        // and 800 XP are paid. 500 + 800 = 1,300 XP reaches level 2 with 300 left, and 10,000 +
        // 5,400 = 15,400.
        Click("UI/Autopark/Bg/Button");
        string c = Jd + "Content/";
        Assert.Equal("€ 6,000", Text(c + "Reward"));
        Assert.Equal("-", Text(c + "Park"));
        Assert.Equal("€ -600", Text(c + "Damage"));
        Assert.Equal("€ 5,400", Text(c + "Total"));
        Assert.Equal("1,000 XP", Text(c + "RewardXP"));
        Assert.Equal("-", Text(c + "ParkXP"));
        Assert.Equal("-200 XP", Text(c + "DamageXP"));
        Assert.Equal("800 XP", Text(c + "TotalXP"));
        Assert.Equal(15400f, Prefs.Money);
        Assert.Equal(5400f, Prefs.MoneyEarnt);
        Assert.Equal(2, Prefs.Level);
        Assert.Equal(300, Prefs.Xp);
        Assert.Equal(1, Prefs.CompletedJobs);
        Assert.InRange(Prefs.DistanceDriven, 290, 309);
        Assert.Equal(0, Prefs.Job.JobID);
        Assert.False(Shown("UI/Autopark"));
        // Half a second later timeScale is expected at 0.02. Double then adds another 5,400,
        // giving 20,800 and a total of 10,800, and the Double button is disabled.
        Host.Seconds(0.5f);
        Assert.Equal(0.02f, Time.timeScale);
        Find("UI/JobDone").GetComponent<JobFunctions>().Double();
        Assert.Equal(20800f, Prefs.Money);
        Assert.Equal("€ 10,800", Text(c + "Total"));
        Assert.Equal("Doubled", Text(Jd + "Double/Text"));
        Assert.False(Find(Jd + "Double").GetComponent<Button>().interactable);
        // After 15 s the level readout shows level 2 and 300 of the 1,200 XP needed.
        Host.Seconds(15f);
        Assert.Equal("Lvl 2", Text(Jd + "Top/Lvl"));
        Assert.Equal("300 / 1200", Text(Jd + "Top/XP"));
        NoErrors();
    }

    // Backing the trailer into the spot scores the parking and, at 95% or more, pays the park bonus in money and XP.
    [Fact]
    public void ParkingTheTrailerInTheSpotPaysTheParkBonus()
    {
        ActiveJob(true);
        // Reward 600 with cargo whole means no damage deduction, so only the park bonus is added.
        Prefs.Job.Reward = 600f;
        Prefs.TrailerDamage = 1f;
        Prefs.Xp = 950;
        StartMain();
        GameObject spot = Find("Areas/DeliverAreas/Munich/ParkSpot(Clone)");
        Transform body = Make("Truck/CurtainSide/Body", typeof(BoxCollider)).transform;
        Collider c = body.GetComponent<Collider>();
        body.rotation = Quaternion.Euler(0f, 180f, 0f);
        // Facing 180 on y at √85 from the spot's centre is expected to give a parking score of
        // 0.5. Turning the trailer to 90 instead shows Wrong and hides the score.
        body.position = spot.transform.position + new Vector3(0f, 0f, Mathf.Sqrt(85f));
        spot.SendMessage("OnTriggerEnter", c);
        spot.SendMessage("OnTriggerStay", c);
        Assert.True(Shown("UI/Autopark/Bg/Slider"));
        Assert.Equal(0.5f, Find("UI/Autopark/Bg/Slider").GetComponent<Slider>().value, 3);
        body.rotation = Quaternion.Euler(0f, 90f, 0f);
        spot.SendMessage("OnTriggerStay", c);
        Assert.True(Shown("UI/Autopark/Bg/Wrong"));
        Assert.False(Shown("UI/Autopark/Bg/Slider"));
        body.rotation = Quaternion.Euler(0f, 180f, 0f);
        // Centred and aligned, the score is at least 95%. The job is then expected to pay a park
        // bonus of 100 money and 100 XP, making 700 and 200 XP. 950 + 200 = 1,150 XP gives level 2
        // with 150 left, and 10,000 + 700 = 10,700.
        body.position = spot.transform.position;
        spot.SendMessage("OnTriggerStay", c);
        Assert.Equal("€ 100", Text(Jd + "Content/Park"));
        Assert.Equal("€ 0,00", Text(Jd + "Content/Damage"));
        Assert.Equal("€ 700", Text(Jd + "Content/Total"));
        Assert.Equal("100 XP", Text(Jd + "Content/ParkXP"));
        Assert.Equal("200 XP", Text(Jd + "Content/TotalXP"));
        Assert.Equal(10700f, Prefs.Money);
        Assert.Equal(2, Prefs.Level);
        Assert.Equal(150, Prefs.Xp);
        NoErrors();
    }

    /// <summary>
    /// Half health and half fuel, with every ad target built: the rescue menu, service panel,
    /// gauges, wreck and fuel-out markers, and the job and double-reward buttons. After a frame,
    /// the watched objects are forced on and both gauges set to 0.5, so any reward shows up as a
    /// change in the snapshot.
    /// </summary>
    static RewardedAdsManager AdScene(string unit)
    {
        Prefs.TruckDamage = 0.5f;
        Prefs.Fuel = 0.5f;
        Host.Build(() =>
        {
            Dashboard(true);
            RepairGasUi();
            RescueUi();
            Ads(unit);
            SpawnPoint("Berlin", 0f);
            Truck(new Vector3(5f, 0f, 0f));
            Make<RepairAndGas>("Map/Station");
            Make(Jobs + "Warn/NotOk/Ad/Text", typeof(Text));
            Make(Jobs + "Warn/NotOk/Ad", typeof(Button));
            Make(Jd + "Double/Text", typeof(Text));
            Make(Jd + "Double", typeof(Button));
        });
        Host.Frame();
        foreach (string p in Watched)
            Make(p).SetActive(true);
        Find(Db + "Fuel/Radial").GetComponent<Image>().fillAmount = 0.5f;
        Find(Db + "TruckDamage/Radial").GetComponent<Image>().fillAmount = 0.5f;
        return Make<RewardedAdsManager>("Assets/Ads/RewardedVideo");
    }

    /// <summary>
    /// The objects whose state a video may change. Their "on", "off" or fill value is compared
    /// before and after.
    /// </summary>
    static readonly string[] Watched = { "UI/RescueMenu", "UI/RepairGas", Db + "Fuel/FuelRunOut", Db + "TruckDamage/Wreck", Db + "Fuel/Radial", Db + "TruckDamage/Radial" };

    /// <summary>
    /// Returns "off" for a hidden object, its fill amount for an image, and "on" otherwise.
    /// </summary>
    static string State(string path)
    {
        GameObject go = Find(path);
        return !Shown(path) ? "off" : go.GetComponent<Image>() ? go.GetComponent<Image>().fillAmount.ToString() : "on";
    }

    // A watched video gives exactly the reward of its type, free of charge.
    [Theory]
    [InlineData("Rescue", "UI/RescueMenu")]
    [InlineData("Repair", "UI/RepairGas UI/DashBoard/TruckDamage/Radial")]
    [InlineData("Gas", "UI/RepairGas UI/DashBoard/Fuel/Radial")]
    [InlineData("GasService", "UI/RepairGas UI/DashBoard/Fuel/Radial UI/DashBoard/Fuel/FuelRunOut")]
    [InlineData("RepairService", "UI/RepairGas UI/DashBoard/TruckDamage/Radial UI/DashBoard/TruckDamage/Wreck")]
    public void RewardedVideoGivesItsRewardFree(string type, string changed)
    {
        RewardedAdsManager ads = AdScene("REWARDED");
        // Each watched object must change exactly when it is listed in the case, so a reward of
        // the wrong type or an extra side effect fails. Money must stay at 10,000 with nothing
        // spent.
        string[] before = Array.ConvertAll(Watched, State);
        ads.type = type;
        ads.ShowAd();
        for (int i = 0; i < Watched.Length; i++)
            Assert.True(Array.IndexOf(changed.Split(' '), Watched[i]) >= 0 == (before[i] != State(Watched[i])), Watched[i]);
        Assert.Equal(10000f, Prefs.Money);
        Assert.Equal(0f, Prefs.MoneySpent);
        NoErrors();
    }

    // A video that cannot load says "Video Error" on its button, disables it and gives nothing.
    [Theory]
    [InlineData("Rescue", "UI/RescueMenu/Window/Video")]
    [InlineData("RepairService", Rg + "Watch")]
    [InlineData("GetJob", Jobs + "Warn/NotOk/Ad")]
    [InlineData("Double", Jd + "Double")]
    public void AVideoThatFailsToLoadSaysVideoError(string type, string button)
    {
        // An empty unit id makes the ad fail. Only the case's button gets the "Video Error" text
        // and is disabled. Every watched state and the balance stay as they were.
        RewardedAdsManager ads = AdScene("");
        string[] before = Array.ConvertAll(Watched, State);
        ads.type = type;
        ads.ShowAd();
        Assert.Equal("Video Error", Text(button + "/Text"));
        Assert.False(Find(button).GetComponent<Button>().interactable);
        Assert.Equal(before, Array.ConvertAll(Watched, State));
        Assert.Equal(10000f, Prefs.Money);
        NoErrors();
    }
}

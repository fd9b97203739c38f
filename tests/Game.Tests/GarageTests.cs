using System;
using FluffyUnderware.Curvy.Controllers;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test inherits a fresh engine with empty PlayerPrefs from GameTest, so money, level and
/// bought items start from the game's defaults unless a test sets Prefs first.
/// </summary>
public class GarageTests : GameTest
{
    /// <summary>
    /// Path prefixes for the settings panel and its garage list, trailer list, truck detail, buy
    /// dialog, navigation page and menu map pins. Later prefixes are built from earlier ones, so
    /// moving one panel in the hierarchy means changing a single prefix.
    /// </summary>
    const string P = "UI/SettingsPanel/", G = P + "Garage/Garage", C = G + "/ScrollView/Viewport/Content/", TC = P + "Garage/Trailers/ScrollView/Viewport/Content/", D = P + "Garage/TruckDetail", DP = G + "/Detail/Panel/", B = P + "Garage/Buy/", M = "Assets/MenuNavigation", N = P + "Navigation/", Pins = M + "/Canvas/Pins/";

    /// <summary>
    /// Asserts each path is found and active in the hierarchy, passing the path as the message so a
    /// failure names the missing object.
    /// </summary>
    static void Seen(params string[] paths)
    {
        foreach (string p in paths)
            Assert.True(Shown(p), p);
    }

    /// <summary>
    /// The reverse of Seen: each path must be missing or inactive in the hierarchy.
    /// </summary>
    static void Gone(params string[] paths)
    {
        foreach (string p in paths)
            Assert.False(Shown(p), p);
    }

    /// <summary>
    /// A shop entry with a fixed 420 horsepower and a fresh sprite. Only the name, price and level
    /// vary between the entries the tests use.
    /// </summary>
    static TruckList.Truck Rig(string name, float price, int level) { return new TruckList.Truck { Name = name, Price = price, Hp = 420, Level = level, Image = new Sprite() }; }

    /// <summary>
    /// Builds a sample card that carries a Button and Image, gets a Text on each comma-listed text
    /// child, and has the comma-listed marks made and then switched off. A mark that a test sees as
    /// shown has therefore been turned on by the list code. The card itself is switched off.
    /// </summary>
    static GameObject Card(string path, string hidden, string texts)
    {
        // Make creates the intermediate parents of the path, so children such as "Price/Owned"
        // land under the card.
        GameObject card = Make(path, typeof(Button), typeof(Image));
        Each(path + "/", texts, typeof(Text));
        foreach (string h in hidden.Split(','))
            Make(path + "/" + h).SetActive(false);
        // The sample is disabled, so only copies that the list activates count as shown.
        card.SetActive(false);
        return card;
    }

    /// <summary>
    /// Makes one object per comma-separated name under a prefix, each with the given components.
    /// With no types, bare objects are made.
    /// </summary>
    static void Each(string prefix, string names, params Type[] types)
    {
        foreach (string n in names.Split(','))
            Make(prefix + n, types);
    }

    /// <summary>
    /// Gives a garage with its cards already listed, without loading a scene. The resources are
    /// registered before Garage runs because Garage loads the truck prefabs.
    /// </summary>
    static TruckList Shop()
    {
        Scenes.RegisterResources();
        Host.Build(Garage);
        TruckList list = Find(G).GetComponent<TruckList>();
        list.SetList();
        return list;
    }

    /// <summary>
    /// Opens the customisation view through the Customise button, which Garage wires to
    /// TruckDetail.SetTruck. Pass true when the test needs the Main scene's own truck to be fitted.
    /// Otherwise only resources are registered.
    /// </summary>
    static TruckDetail Customise(bool main)
    {
        if (main)
            Load("Main");
        else
            Scenes.RegisterResources();
        Host.Build(Garage);
        Click(P + "Garage/Customise");
        return Find(D).GetComponent<TruckDetail>();
    }

    /// <summary>
    /// Makes each path and switches it off, so panels start hidden and a test can see them appear.
    /// </summary>
    static void Hide(params string[] paths)
    {
        foreach (string p in paths)
            Make(p).SetActive(false);
    }

    /// <summary>
    /// One settings control per path, with SettingMenuButtons.Button holding the kind. Paths ending
    /// in "Slider" get a Slider, the "Time" kind gets a Button, and everything else gets a Toggle.
    /// Each of these calls OnClicked, ignoring the new value.
    /// </summary>
    static void Setting(string path, string kind)
    {
        SettingMenuButtons s = Make<SettingMenuButtons>(path);
        s.Button = kind;
        if (path.EndsWith("Slider"))
            s.gameObject.AddComponent<Slider>().onValueChanged.AddListener(v => s.OnClicked());
        else if (kind == "Time")
            s.gameObject.AddComponent<Button>().onClick.AddListener(s.OnClicked);
        else
            s.gameObject.AddComponent<Toggle>().onValueChanged.AddListener(v => s.OnClicked());
    }

    /// <summary>
    /// Setting the toggle off first makes the final true a real change, so its listener and
    /// OnClicked run even when the toggle was already on.
    /// </summary>
    static void Press(string path)
    {
        Toggle t = Find(path).GetComponent<Toggle>();
        t.isOn = false;
        t.isOn = true;
    }

    /// <summary>
    /// Lays out the garage as the game scripts look it up. The truck prefabs get a COM child. The
    /// Top, Middle and Bottom upgrade assets 1 and 2 are added. Then come the sample cards, the
    /// three trucks and three trailers, the detail and buy panels, the customisation options with
    /// their prices, and the buttons wired to TruckDetail. Finally the panels that start closed are
    /// hidden.
    /// </summary>
    static void Garage()
    {
        // Adds a COM child to each truck prefab listed in Scenes.Trucks before anything spawns
        // from them.
        foreach (string t in Scenes.Trucks)
            Scenes.Make((GameObject)Resources.Load("Truck/" + t), "COM");
        foreach (string slot in new[] { "Top", "Middle", "Bottom" })
            for (int i = 1; i <= 2; i++)
                Host.NewAsset("Truck/Upgrade/" + slot + "/" + i);
        Make("SDK", typeof(GarletraSDKManager));
        Make(M + "/Tractor");
        TruckList list = Make<TruckList>(G);
        // Truck cards hide their level, owned and driving marks, and show level, price and
        // horsepower texts. Trailer cards show a header text in place of horsepower.
        list.sampleTruck = Card("UI/Samples/Truck", "Lvl,Price/Owned,Header/Driving", "Lvl/Text,Price/Value,HP/Value");
        list.sampleTrailer = Card("UI/Samples/Trailer", "Lvl,Price/Owned", "Lvl/Text,Price/Value,Header/Text");
        Each("UI/Samples/", "Truck/Truck,Trailer/Truck", typeof(Image));
        // Renault is free at level 1, Daf costs 8,000 at level 1 and Volvo costs 20,000 at level
        // 5. The tests' money sums come from these prices.
        list.Trucks = new[] { Rig("Renault", 0, 1), Rig("Daf", 8000, 1), Rig("Volvo", 20000, 5) };
        // CurtainSide is free, Container costs 1,500, and Refrigerated costs 6,000 and needs level
        // 4.
        list.Trailers = new[] { Rig("CurtainSide", 0, 1), Rig("Container", 1500, 1), Rig("Refrigerated", 6000, 4) };
        Make(C.TrimEnd('/'));
        Make(TC.TrimEnd('/'));
        Each(DP, "Header/Balance,Price/Value,Lvl/Text,Hp/Value", typeof(Text));
        Each(DP, "BuyButton,DriveButton", typeof(Button));
        Make<Image>(DP + "Image");
        Make(DP + "Price/Owned");
        Make<Text>(B + "Sure/Text");
        Make<Button>(B + "Sure/Yes");
        Make<Text>(N + "Panel/Profile/Panel/Balance");
        TruckDetail detail = Make<TruckDetail>(D);
        // The prices are read in slot order Top 1, Top 2, Middle 1, Middle 2, Bottom 1, Bottom 2.
        // So Top 1 is 1,200, Top 2 is 800, Middle 1 is 2,000 and Bottom 1 is "€ 1.500". The
        // expected total of 2,300 for Middle 1 (owned) plus 800 plus Bottom 1 reads that last
        // label as 1,500.
        string[] prices = { "€ 1,200", "€ 800", "€ 2,000", "€ 900", "€ 1.500", "€ 700" };
        int k = 0;
        foreach (string slot in new[] { "Top", "Middle", "Bottom" })
        {
            for (int i = 1; i <= 2; i++)
            {
                // Every option has Selected and Owned marks next to its Price text. One test
                // expects Owned shown and Price hidden for an item already bought.
                Each(D + "/Options/" + slot + "/" + i + "/", "Selected,Owned");
                Make<Text>(D + "/Options/" + slot + "/" + i + "/Price").text = prices[k++];
            }
            Each(D + "/Options/" + slot + "/", "Remove,Close");
        }
        Make(D + "/Colors");
        Each(D + "/", "Apply/Text,Sure/Bg/Text", typeof(Text));
        Make(D + "/NoMoney");
        // The confirm Yes applies the changes directly. The Customise button loads the current
        // truck into the detail view.
        Make<Button>(D + "/Sure/Bg/Yes").onClick.AddListener(detail.ApplyChanges);
        Make<Button>(P + "Garage/Customise").onClick.AddListener(detail.SetTruck);
        Make("Assets/TruckDetail/Camera", typeof(Camera), typeof(MouseOrbit));
        // Hidden last, after all children exist, so the detail, buy, warning, no-money and 3D
        // preview parts start closed.
        Hide(G + "/Detail", B + "NeedMoney", P + "Garage/Buy", P + "Garage/Warn", D, D + "/NoMoney", "Assets/TruckDetail");
    }

    /// <summary>
    /// Each entry is "path:kind". A leading '/' puts the path under "Controls" and keeps the slash
    /// as its separator, while other paths go under "Settings/". For example,
    /// "/Gear/Auto:GearAutomatic" becomes P + "Controls/Gear/Auto" with kind GearAutomatic, and
    /// "Bloom/On:BloomOn" becomes P + "Settings/Bloom/On".
    /// </summary>
    static void Settings()
    {
        foreach (string s in ("Graphics/High:QualityHigh,Graphics/Medium:QualityMedium,Graphics/Low:QualityLow,Resolution/100:Res100,Resolution/75:Res75,Resolution/50:Res50," +
            "Shadows/On:ShadowOn,Shadows/Off:ShadowOff,Grass/On:GrassOn,Grass/Off:GrassOff,ImageEffects/On:ColorOn,ImageEffects/Off:ColorOff,Bloom/On:BloomOn," +
            "Bloom/Off:BloomOff,Sound/Slider:Sound,Time/Button:Time,/Controllers/Button:ControllerButton,/Controllers/Tilt:ControllerTilt," +
            "/Controllers/Steering:ControllerSteer,/Gear/Auto:GearAutomatic,/Gear/Manual:GearManual,/Sensitivity/Slider:Sensitivity").Split(','))
            Setting(P + (s[0] == '/' ? "Controls" : "Settings/") + s.Split(':')[0], s.Split(':')[1]);
        // The automatic and manual gear controls, which the gear setting switches between.
        Each("UI/Controls/", "Gear,ManualGear");
    }

    /// <summary>
    /// Builds the four tabs with selected sprites and returns the MenuChange. Clicking a tab calls
    /// OnMenuChanged with its name and shows only that tab's panel. Clicking Garage also rebuilds
    /// the list.
    /// </summary>
    static MenuChange Tabs()
    {
        MenuChange header = Make<MenuChange>(P + "Header");
        GameObject[] tabs = new GameObject[4];
        string[] names = { "Settings", "Navigation", "Controls", "Garage" };
        for (int i = 0; i < 4; i++)
        {
            // Copied into a loop-local variable so each listener captures its own tab name.
            // Capturing i would give every listener the shared counter, which ends at 4.
            string name = names[i];
            tabs[i] = Make(P + "Header/" + name, typeof(Image), typeof(Button));
            Make<Image>(P + "Header/" + name + "/Image").sprite = new Sprite();
            Make(P + name);
            tabs[i].GetComponent<Button>().onClick.AddListener(() =>
            {
                header.OnMenuChanged(name);
                foreach (string n in names)
                    Find(P + n).SetActive(n == name);
                // Reopening the garage refreshes the cards, so owned and driving marks follow any
                // purchases made since.
                if (name == "Garage")
                    Find(G).GetComponent<TruckList>().SetList();
            });
        }
        header.settings = tabs[0];
        header.nav = tabs[1];
        header.controls = tabs[2];
        header.garage = tabs[3];
        header.settingsSelected = new Sprite();
        header.navSelected = new Sprite();
        header.controlsSelected = new Sprite();
        header.garageSelected = new Sprite();
        return header;
    }

    /// <summary>
    /// The whole pause setup. It holds the garage, settings and tabs, the settings panel with its
    /// four sections, the job list with its sample card, and the menu map with cameras, routes and
    /// city pins. It also has the profile and current-job texts, the pause music owner, and the
    /// Pause and Close buttons that open and close the panel.
    /// </summary>
    static void Pause()
    {
        Garage();
        Settings();
        Tabs();
        OnSettingsEnable panel = Make<OnSettingsEnable>("UI/SettingsPanel");
        panel.settings = Make(P + "Settings");
        panel.nav = Make(P + "Navigation");
        panel.controls = Make(P + "Controls");
        panel.garage = Make(P + "Garage");
        JobList jobs = Make<JobList>(P + "Navigation");
        // Job cards show an Ok mark (hidden at first) and a NotOk mark, plus header, reward,
        // distance, load, rating and level texts.
        jobs.sampleJob = Card("UI/Samples/Job", "IsOk/Ok", "Header/Text,Reward/Value,Distance/Value,Load/Value,Rating,Lvl/Text");
        Make("UI/Samples/Job/IsOk/NotOk");
        Make<Image>("UI/Samples/Job/Trailer");
        Make(M + "/Tractor", typeof(SplineController));
        Make(M + "/NavCam/MenuNavCam", typeof(Camera));
        Make<OrbitMap>(N + "Nav/RawImage").NavCam = Make(M + "/NavCam").transform;
        // Route objects that the job board shows for the selected job, named by their city pair.
        Each(M + "/Navs/", "BerlinMunich,PragueBerlin");
        foreach (string city in new[] { "Berlin", "Munich", "Prague" })
        {
            Make(Pins + city + "/To");
            Make<Image>(Pins + city + "/Image");
        }
        Each(N, "Panel/Profile/Panel/Experience,Panel/Header/Name,Panel/CurrentJob/Perc/Fill Area/Fill/Km,Jobs/Header/Block/Text", typeof(Text));
        Each(N + "Panel/CurrentJob/", "Path,Reward/Value,Km/Value,CargoDamage/Value,KMP/Value,Warn/Sure/Text", typeof(Text));
        Make<Image>(N + "Panel/Profile/Panel/Logo/Ring");
        Make<Slider>(N + "Panel/CurrentJob/Perc");
        // With no job, the button fills the job list.
        Make<Button>(N + "Panel/NoJob/Button").onClick.AddListener(jobs.SetList);
        Make<Button>(N + "Jobs/GetJob/Button");
        Each(N, "Jobs/ScrollView/Viewport/Content,Jobs/GoToCity,Company");
        Make<Text>("UI/DashBoard/BottomBg/CurrentJob");
        MenuEnable pause = Make<MenuEnable>("UI/Pause");
        pause.song = new AudioClip();
        pause.MenuNav = Make(M);
        Make<Button>("UI/Pause").onClick.AddListener(() => panel.gameObject.SetActive(true));
        Make<Button>(P + "Close").onClick.AddListener(() => panel.gameObject.SetActive(false));
        // The panel and menu map start closed. The pause test then expects the map shown while
        // paused and hidden again after closing.
        Hide("UI/SettingsPanel", M);
    }

    /// <summary>
    /// Imitates a physics trigger. A tagged body with a BoxCollider is made, and OnTriggerEnter or
    /// OnTriggerExit is sent to the target with that collider.
    /// </summary>
    static void Trigger(GameObject target, string tag, bool enter = true)
    {
        GameObject body = new GameObject("Body", typeof(BoxCollider));
        body.tag = tag;
        target.SendMessage(enter ? "OnTriggerEnter" : "OnTriggerExit", body.GetComponent<BoxCollider>());
    }

    // The garage lists prices, owned and level marks; a truck and a trailer are bought after confirming; the new truck is driven, once.
    [Fact]
    public void GarageBuysAndDrivesTruck()
    {
        // The Main scene supplies the driven truck, the main camera and Prefs defaults. The garage
        // is built on top of it.
        Load("Main");
        Host.Build(() => { Garage(); Tabs(); Make("Assets/NavCamera", typeof(Camera), typeof(NavigationCamera)); });
        Click(P + "Header/Garage");
        Seen(C + "Renault/Price/Owned", C + "Renault/Header/Driving");
        Assert.Equal("€ 8,000", Text(C + "Daf/Price/Value"));
        Seen(TC + "CurtainSide/Price/Owned");
        Assert.Equal("€ 1,500", Text(TC + "Container/Price/Value"));
        Click(C + "Daf");
        // A fresh profile starts with 10,000, the balance shown in the detail panel.
        Assert.Equal("Balance: € 10,000", Text(DP + "Header/Balance"));
        Click(DP + "BuyButton");
        Assert.Equal("Do you want to buy this truck for € 8,000 ?", Text(B + "Sure/Text"));
        Click(B + "Sure/Yes");
        Click(TC + "Container");
        Assert.Equal("Do you want to buy this trailer for € 1,500 ?", Text(B + "Sure/Text"));
        Click(B + "Sure/Yes");
        // 10,000 - 8,000 for the Daf - 1,500 for the Container leaves 500, with 9,500 counted as
        // spent.
        Assert.Equal(500f, Prefs.Money);
        Assert.Equal(9500f, Prefs.MoneySpent);
        Assert.True(Prefs.GetTruckBought("Daf"));
        Assert.True(Prefs.GetTruckBought("Container"));
        Seen(C + "Daf/Price/Owned", TC + "Container/Price/Owned");
        Assert.Equal("€ 500", Text(N + "Panel/Profile/Panel/Balance"));
        Click(C + "Renault");
        Click(C + "Daf");
        Click(DP + "DriveButton");
        // Counts the Daf children under Truck so that the drive is shown to spawn exactly one.
        int dafs = 0;
        foreach (Transform t in Find("Truck").transform)
            dafs += t.name == "Daf" ? 1 : 0;
        Assert.Equal(1, dafs);
        // The checks below run after one more frame.
        Host.Frame();
        Assert.Equal("Daf", Prefs.CurrentTruck);
        Seen("Truck/Daf");
        Gone("Truck/Renault");
        Assert.True(Find("Truck/Daf").GetComponent<RCC_CarControllerV3>().engineRunning);
        // The vehicle camera must follow the newly spawned Daf.
        Assert.Same(Find("Truck/Daf").transform, Camera.main.GetComponent<VehicleCameraController>().target);
        Gone(C + "Renault/Header/Driving");
        Seen(C + "Daf/Header/Driving");
        Gone(G + "/Detail");
        // The menu tractor is expected to show the new truck as well.
        Seen(M + "/Tractor/Daf");
        NoErrors();
    }

    // Not enough money shows NeedMoney and takes nothing, for trucks and trailers, even from a late Yes.
    [Fact]
    public void BuyingWithoutEnoughMoneyShowsNeedMoney()
    {
        // 1,000 is below both the Daf's 8,000 and the Container's 1,500.
        Prefs.Money = 1000f;
        TruckList list = Shop();
        Click(C + "Daf");
        Assert.Equal("Balance: € 1,000", Text(DP + "Header/Balance"));
        Click(DP + "BuyButton");
        Seen(B + "NeedMoney");
        Gone(B + "Sure");
        // Calls Buy directly as a Yes arriving while NeedMoney is shown. The assertions below
        // expect it to take nothing.
        list.Buy("Daf", true);
        Click(TC + "Container");
        Seen(B + "NeedMoney");
        list.BuyTrailer("Container", true);
        Assert.Equal(1000f, Prefs.Money);
        Assert.Equal(0f, Prefs.MoneySpent);
        Assert.False(Prefs.GetTruckBought("Daf"));
        Assert.False(Prefs.GetTruckBought("Container"));
        // The Daf card still shows its price instead of an owned mark.
        Seen(C + "Daf/Price/Value");
        NoErrors();
    }

    // Buying takes the price once: a second Yes and a click on the owned trailer take nothing more.
    [Fact]
    public void BuyingTakesThePriceOnce()
    {
        Shop();
        Click(C + "Daf");
        Click(DP + "BuyButton");
        Click(B + "Sure/Yes");
        // A second Yes on the same dialog. The money stays at 10,000 - 8,000 = 2,000.
        Find(B + "Sure/Yes").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(2000f, Prefs.Money);
        Click(TC + "Container");
        Click(B + "Sure/Yes");
        // Clicking the now-owned Container must not reopen the buy dialog.
        Click(TC + "Container");
        Gone(P + "Garage/Buy");
        // 2,000 - 1,500 leaves 500, and 9,500 is spent in total.
        Assert.Equal(500f, Prefs.Money);
        Assert.Equal(9500f, Prefs.MoneySpent);
        NoErrors();
    }

    // Level locks: a truck or trailer above the player's level shows its level and cannot be bought until the level is reached.
    [Fact]
    public void LevelLocksHideBuyingUntilLevelReached()
    {
        TruckList list = Shop();
        // The level marks name each locked entry's level: 5 for Volvo and 4 for Refrigerated. The
        // Daf, at level 1, has none.
        Assert.Equal("Lvl 5", Text(C + "Volvo/Lvl/Text"));
        Gone(C + "Daf/Lvl");
        Assert.Equal("Lvl 4", Text(TC + "Refrigerated/Lvl/Text"));
        Click(TC + "Refrigerated");
        // A click on a locked trailer opens no buy dialog.
        Gone(P + "Garage/Buy");
        Click(C + "Volvo");
        Assert.Equal("Lvl 5", Text(DP + "Lvl/Text"));
        // A locked truck gets neither a buy nor a drive button.
        Gone(DP + "BuyButton", DP + "DriveButton");
        Prefs.Level = 5;
        // SetList is called again so the new level is read. After the extra frame, both level
        // marks are gone.
        list.SetList();
        Host.Frame();
        Gone(C + "Volvo/Lvl", TC + "Refrigerated/Lvl");
        Click(C + "Volvo");
        Seen(DP + "BuyButton");
        Gone(DP + "Lvl");
        Click(TC + "Refrigerated");
        Seen(B + "Sure");
        NoErrors();
    }

    // Driving another truck is refused while a trailer is hitched; the truck being driven cannot be picked again.
    [Fact]
    public void DriveIsRefusedWhileTrailerHitched()
    {
        // Both trucks are owned, Renault is driven by default and a trailer is hitched.
        Prefs.SetTruckBought("Renault");
        Prefs.SetTruckBought("Daf");
        Prefs.IsTrailerContacted = true;
        Shop();
        Click(C + "Renault");
        // The truck being driven cannot be picked again, so its drive button is disabled.
        Assert.False(Find(DP + "DriveButton").GetComponent<Button>().interactable);
        Click(C + "Daf");
        Assert.True(Find(DP + "DriveButton").GetComponent<Button>().interactable);
        // The Daf is allowed as a pick, but with a trailer hitched the click only shows the
        // warning and keeps Renault.
        Click(DP + "DriveButton");
        Seen(P + "Garage/Warn");
        Assert.Equal("Renault", Prefs.CurrentTruck);
        Seen(C + "Renault/Header/Driving");
        Gone(C + "Daf/Header/Driving");
        NoErrors();
    }

    // Customising shows a running total; applying saves paint and part, pays the total and fits the game truck.
    [Fact]
    public void CustomiseTruckAppliesAndPays()
    {
        Prefs.CurrentTruck = "Daf";
        TruckDetail detail = Customise(true);
        // The preview spawns a clone of the current truck under Assets/TruckDetail.
        Seen("Assets/TruckDetail/Daf(Clone)", D + "/Colors");
        Assert.Equal("Total : € 0,00", Text(D + "/Apply/Text"));
        detail.ChangeColor("Blue");
        detail.ChangeHeadColor("White");
        detail.InstiateTop(1);
        // Top 1 costs 1,200. Together with the body and head colour changes, the expected total is
        // 2,200.
        Assert.Equal("Total : € 2,200", Text(D + "/Apply/Text"));
        Assert.Equal("Are you sure? Do you want to apply changes for € 2,200 ?", Text(D + "/Sure/Bg/Text"));
        Seen("Assets/TruckDetail/Daf(Clone)/Chassis/Head/Upgrade/Top/1(Clone)");
        Click(D + "/Sure/Bg/Yes");
        Host.Frame();
        // 10,000 - 2,200 = 7,800, and 2,200 counts as spent.
        Assert.Equal(7800f, Prefs.Money);
        Assert.Equal(2200f, Prefs.MoneySpent);
        Assert.Equal("Blue", Prefs.TruckBottomColor);
        Assert.Equal("White", Prefs.TruckTopColor);
        Assert.Equal(1, Prefs.TruckTopItem);
        Assert.True(Prefs.GetBoughtTopItem("Daf", 1));
        Assert.Equal("€ 7,800", Text(N + "Panel/Profile/Panel/Balance"));
        Gone(D, "Assets/TruckDetail");
        Seen("Truck/Daf/Chassis/Head/Upgrade/Top/1(Clone)");
        // The chosen head colour texture is expected as the detail albedo map of the game truck's
        // head material.
        Assert.Same(Resources.Load("Truck/Colors/White"), Find("Truck/Daf/Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.GetTexture("_DetailAlbedoMap"));
        // On the Renault, which has no top part, a change saves no top part and marks none bought.
        TruckList list = Find(G).GetComponent<TruckList>();
        // A navigation camera is added before switching to Renault.
        Host.Build(() => Make("Assets/NavCamera", typeof(Camera), typeof(NavigationCamera)));
        list.SetList();
        list.ShowDetail("Renault");
        Click(DP + "DriveButton");
        Host.Frame();
        Click(P + "Garage/Customise");
        // Middle 1 costs 2,000, so 7,800 - 2,000 = 5,800.
        detail.InstiateMiddle(1);
        Click(D + "/Sure/Bg/Yes");
        Assert.Equal(5800f, Prefs.Money);
        Assert.Equal(1, Prefs.TruckMiddleItem);
        // Renault has no top part, so no top item is saved and none is marked bought.
        Assert.Equal(0, Prefs.TruckTopItem);
        Assert.False(Prefs.GetBoughtTopItem("Renault", 1));
        NoErrors();
    }

    // The running total charges a colour change once, takes it back for the saved colour, and holds one unowned part price a slot.
    [Fact]
    public void CustomiseRunningTotalFollowsPicks()
    {
        Prefs.CurrentTruck = "Daf";
        // Middle 1 is owned beforehand. Its option shows Owned, hides its price and should add
        // nothing to the total.
        Prefs.SetBoughtMiddleItem("Daf", 1);
        TruckDetail d = Customise(false);
        Seen(D + "/Options/Middle/1/Owned");
        Gone(D + "/Options/Middle/1/Price");
        // Expected after each pick in turn. Blue adds 500. Green keeps 500, as a colour change is
        // charged once, and a head change to Red leaves 500. Going back to Red, the saved colour,
        // gives 0,00. Top 1 adds 1,200, and Top 2 replaces it with 800. The owned Middle 1 adds
        // nothing. Bottom 1 adds 1,500, giving 2,300. Removing Top takes off 800, leaving 1,500.
        string[] totals = { "€ 500", "€ 500", "€ 500", "€ 0,00", "€ 1,200", "€ 800", "€ 800", "€ 2,300", "€ 1,500" };
        Action[] picks = { () => d.ChangeColor("Blue"), () => d.ChangeColor("Green"), () => d.ChangeHeadColor("Red"), () => d.ChangeColor("Red"),
            () => d.InstiateTop(1), () => d.InstiateTop(2), () => d.InstiateMiddle(1), () => d.InstiateBottom(1), () => d.RemoveSelection("Top") };
        for (int i = 0; i < picks.Length; i++)
        {
            picks[i]();
            Assert.Equal("Total : " + totals[i], Text(D + "/Apply/Text"));
        }
        // After the top pick is removed, its Remove button is hidden.
        Gone(D + "/Options/Top/Remove");
        // Reopening the view keeps the running total.
        Click(P + "Garage/Customise");
        Assert.Equal("Total : € 1,500", Text(D + "/Apply/Text"));
        NoErrors();
    }

    // Applying without enough money shows NoMoney and saves and takes nothing.
    [Fact]
    public void ApplyWithoutEnoughMoneyShowsNoMoney()
    {
        Prefs.CurrentTruck = "Daf";
        Prefs.Money = 1000f;
        TruckDetail d = Customise(false);
        d.ChangeColor("Blue");
        d.InstiateTop(1);
        // The total of 1,700 (500 for the colour plus 1,200 for top 1) exceeds the 1,000 balance.
        Click(D + "/Sure/Bg/Yes");
        Seen(D + "/NoMoney", "Assets/TruckDetail");
        Assert.Equal(1000f, Prefs.Money);
        // Red is the saved body colour that stays when nothing is applied.
        Assert.Equal("Red", Prefs.TruckBottomColor);
        Assert.Equal(0, Prefs.TruckTopItem);
        Assert.False(Prefs.GetBoughtTopItem("Daf", 1));
        NoErrors();
    }

    // Company stats count owned trucks and trailers (Refrigerated too) and show the totals each time they are shown.
    [Fact]
    public void CompanyStatsShowOwnedRigsAndTotals()
    {
        Prefs.Player = "Ann";
        // Renault and Scania are trucks, and CurtainSide and Refrigerated are trailers. So the
        // counts are 2 of 7 trucks and 2 of 12 trailers.
        foreach (string n in new[] { "Renault", "Scania", "CurtainSide", "Refrigerated" })
            Prefs.SetTruckBought(n);
        Prefs.CompletedJobs = 7;
        Prefs.MoneyEarnt = 12500f;
        Prefs.MoneySpent = 8000f;
        Prefs.DistanceDriven = 1234;
        Prefs.Xp = 300;
        Prefs.Level = 3;
        string s = N + "Company/Content/";
        Host.Build(() =>
        {
            foreach (string t in "Name,Xp,Lvl,Vals/TrucksVal,Vals/TrailersVal,Vals/JobsVal,Vals/MoneyEarnedVal,Vals/MoneySpentVal,Vals/DistanceDrivenVal".Split(','))
                Make<Text>(s + t);
            Make(N + "Company", typeof(CompanyStats));
        });
        Assert.Equal("Ann", Text(s + "Name"));
        Assert.Equal("2/7", Text(s + "Vals/TrucksVal"));
        Assert.Equal("2/12", Text(s + "Vals/TrailersVal"));
        Assert.Equal("7", Text(s + "Vals/JobsVal"));
        Assert.Equal("€ 12,500", Text(s + "Vals/MoneyEarnedVal"));
        Assert.Equal("€ 8,000", Text(s + "Vals/MoneySpentVal"));
        Assert.Equal("1,234 KM", Text(s + "Vals/DistanceDrivenVal"));
        // At level 3 the XP cap shown is 1400. At level 4 it is 1600.
        Assert.Equal("300 / 1400 XP", Text(s + "Xp"));
        Assert.Equal("Lvl 3", Text(s + "Lvl"));
        Prefs.SetTruckBought("Daf");
        Prefs.Level = 4;
        // The stats are refreshed each time the object is enabled, so switching it off and on
        // picks up the new truck and level.
        Find(N + "Company").SetActive(false);
        Find(N + "Company").SetActive(true);
        Assert.Equal("3/7", Text(s + "Vals/TrucksVal"));
        Assert.Equal("300 / 1600 XP", Text(s + "Xp"));
        NoErrors();
    }

    // Each setting is saved in Prefs and applied to the game; a map section without grass is passed over; with no truck, quality stays.
    [Fact]
    public void SettingsAreSavedAndApplied()
    {
        Load("Main");
        Host.Build(() => { Settings(); Make("Map/Fields"); });
        Material body = Find("Truck/Renault/Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial;
        // Quality levels expected are 0 for Low, 3 for Medium and 6 for High. Low also turns off
        // specular highlights on the truck body material.
        Press(P + "Settings/Graphics/Low");
        Assert.Equal("Low", Prefs.Quality);
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.True(body.IsKeywordEnabled("_SPECULARHIGHLIGHTS_OFF"));
        Press(P + "Settings/Graphics/Medium");
        Assert.Equal("Medium", Prefs.Quality);
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.False(body.IsKeywordEnabled("_SPECULARHIGHLIGHTS_OFF"));
        Press(P + "Settings/Graphics/High");
        Assert.Equal("High", Prefs.Quality);
        Assert.Equal(6, QualitySettings.GetQualityLevel());
        Press(P + "Settings/Resolution/50");
        // The 50% resolution is stored as the divisor 2, and the screen is expected at 640 by 360.
        Assert.Equal(2f, Prefs.Resolution);
        Assert.Equal(new[] { 640, 360 }, new[] { Screen.width, Screen.height });
        Find(P + "Settings/Sound/Slider").GetComponent<Slider>().value = 0.4f;
        Assert.Equal(0.4f, AudioListener.volume);
        Assert.Equal(0.4f, Prefs.Audio);
        Press(P + "Settings/Shadows/Off");
        Assert.Equal("Off", Prefs.Shadows);
        Assert.Equal(LightShadows.None, Find("Assets/Sky Dome/Light").GetComponent<Light>().shadows);
        Press(P + "Settings/Grass/Off");
        Assert.Equal("Off", Prefs.Grass);
        // Map/Fields has no grass child. The grass setting must skip it and still hide
        // Map/Country/Grass.
        Assert.False(Find("Map/Country/Grass").activeSelf);
        Press(P + "Settings/ImageEffects/On");
        Press(P + "Settings/Bloom/On");
        PostProcessingProfile profile = Camera.main.GetComponent<PostProcessingBehaviour>().profile;
        Assert.True(Prefs.ColorGrading && Prefs.Bloom);
        Assert.True(profile.colorGrading.enabled && profile.bloom.enabled);
        Press(P + "Controls/Controllers/Tilt");
        Assert.Equal(1, Prefs.Controller);
        // Tilt control is saved as 1 and hides the steering wheel.
        Gone("UI/Controls/SteeeringWheel");
        Find(P + "Controls/Sensitivity/Slider").GetComponent<Slider>().value = 0.7f;
        Assert.Equal(0.7f, Prefs.Sensitivity);
        Assert.Equal(0.7f, Find("UI/Controls").GetComponent<RCC_MobileButtons>().sensitivity);
        Assert.Equal(0.7f, Find("UI/Controls/SteeeringWheel/Steering Wheel").GetComponent<SteeringWheel>().sensitivity);
        Press(P + "Controls/Gear/Manual");
        Assert.Equal("Manual", Prefs.Gear);
        Assert.False(Find("Truck/Renault").GetComponent<RCC_CarControllerV3>().automaticGear);
        Seen("UI/Controls/ManualGear");
        Gone("UI/Controls/Gear");
        TOD_Sky sky = Find("Assets/Sky Dome").GetComponent<TOD_Sky>();
        float hour = sky.Cycle.Hour;
        Click(P + "Settings/Time/Button");
        // The Time button moves the sky cycle forward by one hour.
        Assert.Equal(hour + 1f, sky.Cycle.Hour, 3);
        // With the truck destroyed, the quality change must keep High in both Prefs and
        // QualitySettings.
        UnityEngine.Object.Destroy(Find("Truck/Renault"));
        Press(P + "Settings/Graphics/Low");
        Assert.Equal("High", Prefs.Quality);
        Assert.Equal(6, QualitySettings.GetQualityLevel());
        NoErrors();
    }

    // The pause menu is filled from Prefs without applying it, freezes time, mutes sound, plays menu music; resuming ramps time back.
    [Fact]
    public void PauseMenuFillsFromPrefsAndResumes()
    {
        Load("Main");
        Host.Build(Pause);
        Prefs.Controller = 1;
        Prefs.Gear = "Manual";
        Prefs.Sensitivity = 0.3f;
        Prefs.Resolution = 2f;
        Prefs.Quality = "Low";
        Prefs.Audio = 0.5f;
        Prefs.ColorGrading = true;
        Prefs.Money = 2500f;
        Prefs.Xp = 350;
        Prefs.Level = 3;
        Prefs.Job.JobID = 1;
        Prefs.Job.From = "Berlin";
        Prefs.Job.To = "Munich";
        // Opening the panel fills the controls from Prefs. The asserted quality level stays at
        // High's 6 even though Low is selected, and that toggle keeps its triggerChange flag set.
        Click("UI/Pause");
        foreach (string t in "Controls/Controllers/Tilt,Controls/Gear/Manual,Settings/Resolution/50,Settings/Graphics/Low,Settings/Shadows/On,Settings/ImageEffects/On,Settings/Bloom/Off".Split(','))
            Assert.True(Find(P + t).GetComponent<Toggle>().isOn);
        Assert.Equal(0.3f, Find(P + "Controls/Sensitivity/Slider").GetComponent<Slider>().value);
        Assert.Equal(0.5f, Find(P + "Settings/Sound/Slider").GetComponent<Slider>().value);
        Assert.Equal(6, QualitySettings.GetQualityLevel());
        Assert.True(Find(P + "Settings/Graphics/Low").GetComponent<SettingMenuButtons>().triggerChange);
        // The sum is zero only if both the time scale and the fixed step are zero, so the game is
        // frozen.
        Assert.Equal(0f, Time.timeScale + Time.fixedDeltaTime);
        Assert.Equal("€ 2,500", Text(N + "Panel/Profile/Panel/Balance"));
        Assert.Equal("Berlin to Munich", Text(N + "Panel/CurrentJob/Path"));
        Assert.Equal("3", Text(N + "Panel/Profile/Panel/Experience"));
        // The ring fills 350 / 1400 = 0.25, with 1400 being the level-3 XP cap that the company
        // stats test shows.
        Assert.Equal(0.25f, Fill(N + "Panel/Profile/Panel/Logo/Ring"));
        AudioSource music = Find("UI/Pause").GetComponent<AudioSource>();
        Assert.True(music.isPlaying && music.loop && !music.mute);
        Assert.Equal(0.7f, music.volume);
        // Apart from the menu music, every audio source is muted while paused.
        Assert.All(AudioSource.FindObjectsOfType<AudioSource>(), a => Assert.True(a == music || a.mute));
        VehicleCameraController cam = Camera.main.GetComponent<VehicleCameraController>();
        Assert.False(cam.mouseOrbit.orbit);
        Seen(M);
        Click(P + "Close");
        // Closing starts the time scale at 0.06. After five seconds it should be back at 1, with a
        // fixed step of 0.02, and the music source removed.
        Assert.Equal(0.06f, Time.timeScale, 4);
        Assert.True(cam.mouseOrbit.orbit);
        Gone(M);
        Assert.All(AudioSource.FindObjectsOfType<AudioSource>(), a => Assert.False(a.mute));
        Host.Seconds(5f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0.02f, Time.fixedDeltaTime);
        Assert.Null(Find("UI/Pause").GetComponent<AudioSource>());
        NoErrors();
    }

    // The header highlights Navigation when it wakes, then only the pressed tab with its selected sprite.
    [Fact]
    public void MenuTabHighlightsOnlyThePressedTab()
    {
        MenuChange header = null;
        Sprite nav = null;
        Host.Build(() =>
        {
            Make("SDK", typeof(GarletraSDKManager));
            header = Tabs();
            nav = Find(P + "Header/Navigation/Image").GetComponent<Image>().sprite;
        });
        // When the header wakes, Navigation is full opacity and shows its selected sprite. The
        // original Navigation sprite is kept so it can be compared after switching tabs.
        Assert.Equal(1f, header.nav.GetComponent<Image>().color.a);
        Assert.Same(header.navSelected, Find(P + "Header/Navigation/Image").GetComponent<Image>().sprite);
        Click(P + "Header/Settings");
        // Called again with the lower-case name. The checks after it expect Settings alone
        // highlighted, with the other tab images at alpha 0.
        header.OnMenuChanged("settings");
        Assert.Equal(1f, header.settings.GetComponent<Image>().color.a);
        foreach (GameObject tab in new[] { header.nav, header.controls, header.garage })
            Assert.Equal(0f, tab.GetComponent<Image>().color.a);
        Assert.Same(header.settingsSelected, Find(P + "Header/Settings/Image").GetComponent<Image>().sprite);
        Assert.Same(nav, Find(P + "Header/Navigation/Image").GetComponent<Image>().sprite);
        Seen(P + "Settings");
        Gone(P + "Navigation");
        NoErrors();
    }

    // A depot shows the job prompt to the player's truck; Yes opens the job board on Job1 of the current city.
    [Fact]
    public void DepotPromptOpensJobBoardOnFirstJob()
    {
        Load("Main");
        GameObject depot = null;
        Host.Build(() =>
        {
            Pause();
            // Berlin offers jobs to Munich (300 km) and Prague (250 km).
            Make<SetCity>("Areas/Cities/Berlin").jobs = new[] { new SetCity.Job { City = Custom.Cities.Munich, Km = 300 }, new SetCity.Job { City = Custom.Cities.Prague, Km = 250 } };
            Make<Button>("UI/ShowJobList/Bg/Yes");
            Hide("UI/ShowJobList");
            depot = Make("Areas/Depots/BerlinDepot", typeof(OpenJobList), typeof(BoxCollider));
        });
        Prefs.CurrentCity = "Berlin";
        // A body tagged Player leaves the prompt closed, and one tagged PlayerTraffic opens it.
        Trigger(depot, "Player");
        Gone("UI/ShowJobList");
        Trigger(depot, "PlayerTraffic");
        Seen("UI/ShowJobList");
        Click("UI/ShowJobList/Bg/Yes");
        Gone("UI/ShowJobList");
        Seen(N + "Jobs");
        Gone(P + "Garage", P + "Settings", P + "Controls");
        Assert.Equal(1f, Find(P + "Header/Navigation").GetComponent<Image>().color.a);
        string job = N + "Jobs/ScrollView/Viewport/Content/Job";
        // Drops the first three characters of the Job1 header to leave the destination, which must
        // be one of Berlin's two jobs.
        string to = Text(job + "1/Header/Text").Substring(3);
        Assert.Contains(to, new[] { "Munich", "Prague" });
        // Only the first job card is highlighted. The shown route and pin follow its destination,
        // and the other route stays hidden.
        Assert.True(Find(job + "1").GetComponent<Image>().enabled);
        Assert.False(Find(job + "2").GetComponent<Image>().enabled);
        Seen(M + "/Navs/" + (to == "Munich" ? "BerlinMunich" : "PragueBerlin"), Pins + to + "/To");
        Assert.True(Find(N + "Jobs/GetJob/Button").GetComponent<Button>().interactable);
        Gone(M + "/Navs/" + (to == "Munich" ? "PragueBerlin" : "BerlinMunich"));
        NoErrors();
    }

    // A map trigger shows its region, and a city's job board only without a job, hides it on exit; an ad every second load.
    [Fact]
    public void MapTriggerStreamsRegionAndCountsAdLoads()
    {
        GameObject berlin = null, hills = null;
        InterstitialAdManager ads = null;
        Host.Build(() =>
        {
            berlin = Make("Map/LoadMap/BerlinLoad", typeof(LoadMap));
            hills = Make("Map/LoadMap/HillsLoad", typeof(LoadMap));
            ads = Make<InterstitialAdManager>("Assets/Ads/Interstitial");
            Hide("Map/Cities/Berlin/BerlinRepair/Jobs", "Map/Cities/Berlin", "Map/Hills");
        });
        Trigger(berlin, "Player");
        Seen("Map/Cities/Berlin/BerlinRepair/Jobs");
        // No ad load is counted on the first load.
        Assert.Equal(0, ads.loadMapTime);
        Trigger(berlin, "Player", false);
        Gone("Map/Cities/Berlin");
        Trigger(hills, "Player");
        Seen("Map/Hills");
        Assert.Equal(0, ads.loadMapTime);
        // The waits of 3.1 seconds separate loads. The second load counts 1, and the third resets
        // the count to 0.
        Host.Seconds(3.1f);
        // With a job set, entering Berlin shows the city but not its job board.
        Prefs.Job.JobID = 2;
        Trigger(berlin, "Player");
        Seen("Map/Cities/Berlin");
        Gone("Map/Cities/Berlin/BerlinRepair/Jobs");
        Assert.Equal(1, ads.loadMapTime);
        Host.Seconds(3.1f);
        Trigger(hills, "Player", false);
        Gone("Map/Hills");
        Trigger(hills, "Player");
        Assert.Equal(0, ads.loadMapTime);
        NoErrors();
    }

    // Entering a city's trigger sets the current city, leaving it clears it; other colliders change nothing.
    [Fact]
    public void CityTriggerSetsAndClearsCurrentCity()
    {
        GameObject city = null;
        Host.Build(() => city = Make("Areas/Cities/Munich", typeof(SetCity), typeof(BoxCollider)));
        // An untagged body leaves the current city empty.
        Trigger(city, "Untagged");
        Assert.Equal("", Prefs.CurrentCity);
        Trigger(city, "Player");
        Assert.Equal("Munich", Prefs.CurrentCity);
        // Leaving as Traffic keeps Munich. Only the Player's exit clears it.
        Trigger(city, "Traffic", false);
        Assert.Equal("Munich", Prefs.CurrentCity);
        Trigger(city, "Player", false);
        Assert.Equal("", Prefs.CurrentCity);
        NoErrors();
    }
}

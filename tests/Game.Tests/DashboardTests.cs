/*
 * Tests the truck dashboard and its extra buttons in the main scene: the camera switch,
 * headlights, indicators and hazards, wipers, engine switch, gears, cruise control, trailer
 * hitching, the roadside service and quitting. Each test loads the scene with LoadMain, adds any
 * UI objects it needs through Host.Build and Make, then passes button paths to Click or names to
 * DashboardButtons.OnClick. Time is moved forward by Host.Frame, Frames and Seconds, so blink,
 * shift and cruise-control timings are checked at chosen instants. Assertions read lamp
 * visibility, label text, button tints, car controller fields and saved Prefs, and each test ends
 * with NoErrors.
 */
using System;
using FluffyUnderware.Curvy;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DashboardTests : GameTest
{
    /// <summary>
    /// Lamp paths end in a slash so a lamp name can be appended, as in Lights + "HeadLight".
    /// </summary>
    const string Lights = "Truck/Renault/Chassis/Lights/";
    const string TrailerLights = "Truck/CurtainSide/Chassis/Lights/";
    const string CamLabel = "UI/DashBoard/Change Camera Button/Text";
    const string Wipers = "Truck/Renault/Chassis/Head/Interior/Wiper/";
    const string StartStop = "UI/OtherButtons/StartEngine";
    /// <summary>
    /// Button tints, all with alpha 200: On is green, Off is white, and Red is what the
    /// cruise-control mark shows after a press that leaves cruise control off.
    /// </summary>
    static readonly Color On = new Color32(102, 255, 41, 200), Off = new Color32(255, 255, 255, 200), Red = new Color32(255, 0, 0, 200);

    /// <summary>
    /// Looked up again on each use, so it always reads the dashboard of the scene currently loaded.
    /// </summary>
    static DashboardButtons Dash { get { return Find("UI/DashBoard").GetComponent<DashboardButtons>(); } }
    static RCC_CarControllerV3 Car { get { return Find("Truck/Renault").GetComponent<RCC_CarControllerV3>(); } }

    /// <summary>
    /// Creates the roadside-service and damage-panel objects that the fuel and wreck tests click
    /// and read.
    /// </summary>
    static void ServiceUi()
    {
        Host.Build(() =>
        {
            Make("UI/RepairGas/Bg/Text", typeof(Text));
            Make("UI/RepairGas/Bg/Pay", typeof(Button));
            Make("UI/RepairGas/Bg/Pay/Text", typeof(Text));
            Make("UI/RepairGas/Bg/Watch", typeof(Button));
            Make("UI/RepairGas/Bg/Watch/Text", typeof(Text));
            // The service panel starts inactive; the fuel and wreck tests later assert it is
            // hidden again after Pay or Watch.
            Make("UI/RepairGas").SetActive(false);
            Make("UI/DashBoard/Fuel/FuelRunOut");
            Make("UI/DashBoard/TruckDamage/Wreck").SetActive(false);
            Make("UI/DashBoard/TruckDamage/Message/Image/Text", typeof(Text));
        });
    }

    /// <summary>
    /// Sets the truck's speed as a velocity along z; 25 m/s is 90 km/h (25 × 3.6), the speed the
    /// cruise tests set.
    /// </summary>
    static void Speed(float metresPerSecond)
    {
        Car.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, metresPerSecond);
    }

    /// <summary>
    /// Tint of the cruise-control mark, which the cruise tests build themselves before reading it.
    /// </summary>
    static Color CC { get { return Find("UI/Controls/CC/CC").GetComponent<Image>().color; } }

    // After the intro the camera button moves to the next view, labels it and saves it.
    [Fact]
    public void CameraButtonChangesView()
    {
        LoadMain();
        Click("UI/StartEngine");
        // Six seconds of frames let the intro finish before the label is read.
        Host.Seconds(6f);
        Assert.Equal("1/3", Text(CamLabel));
        Click("UI/DashBoard/Change Camera Button");
        // One frame passes before the camera position is checked against (0, 4, -14) for view 2.
        Host.Frame();
        Assert.Equal("2/3", Text(CamLabel));
        Assert.Equal(2, Prefs.Camera);
        Near(new Vector3(0f, 4f, -14f), Camera.main.transform.position);
        NoErrors();
    }

    // The label shows mode 0 as 3/3 at start and follows the saved mode round the wrap.
    [Fact]
    public void CameraCycleWrapsLabelAndSavedMode()
    {
        // Saved mode 0 is labelled 3/3; presses go 0 → 1 → 2 → 0, so after three presses the label
        // is 3/3 and the saved mode 0 again.
        Prefs.Camera = 0;
        LoadMain();
        Assert.Equal("3/3", Text(CamLabel));
        Click("UI/DashBoard/Change Camera Button");
        Assert.Equal("1/3", Text(CamLabel));
        Assert.Equal(1, Prefs.Camera);
        Click("UI/DashBoard/Change Camera Button");
        Click("UI/DashBoard/Change Camera Button");
        Assert.Equal("3/3", Text(CamLabel));
        Assert.Equal(0, Prefs.Camera);
        NoErrors();
    }

    // The headlight button turns the low beam, its lamps and the green mark on.
    [Fact]
    public void HeadlightButtonTurnsLowBeamOn()
    {
        LoadMain();
        Click("UI/DashBoard/Headlights Button");
        Assert.True(Shown(Lights + "HeadLight"));
        Assert.True(Shown(Lights + "Brake"));
        Assert.Equal(Color.green, Dash.Headlights.color);
        Assert.True(Car.lowBeamHeadLightsOn);
        NoErrors();
    }

    // Headlights go low, high, off and low again; a hitched trailer's brake lamp follows.
    [Fact]
    public void HeadlightCycleWithHitchedTrailer()
    {
        LoadMain(job: true, hitched: true);
        Transform head = Car.transform.Find("Chassis/Lights/HeadLight");
        Projector projector = head.Find("Projector").GetComponent<Projector>();
        Material lens = head.Find("Head").GetComponent<MeshRenderer>().sharedMaterial;
        Click("UI/DashBoard/Headlights Button");
        // Low beam: far clip 50, field of view 70 and lens alpha 0.3, packed into one Vector3 so a
        // single assert checks all three.
        Assert.Equal(new Vector3(50f, 70f, 0.3f), new Vector3(projector.farClipPlane, projector.fieldOfView, lens.color.a));
        Assert.True(Shown(TrailerLights + "Brake"));
        Click("UI/DashBoard/Headlights Button");
        // High beam raises these to 90, 80 and a fully opaque lens.
        Assert.Equal(new Vector3(90f, 80f, 1f), new Vector3(projector.farClipPlane, projector.fieldOfView, lens.color.a));
        Assert.Equal(Color.cyan, Dash.Headlights.color);
        Assert.True(Car.highBeamHeadLightsOn);
        Assert.True(Shown(Lights + "HeadLight"));
        Click("UI/DashBoard/Headlights Button");
        Assert.Equal(Color.white, Dash.Headlights.color);
        Assert.False(Car.lowBeamHeadLightsOn || Car.highBeamHeadLightsOn);
        Assert.False(Shown(Lights + "HeadLight"));
        Assert.False(Shown(Lights + "Brake"));
        // The trailer's brake lamp goes off with the headlights, as it came on with them after the
        // first press.
        Assert.False(Shown(TrailerLights + "Brake"));
        Click("UI/DashBoard/Headlights Button");
        Assert.Equal(Color.green, Dash.Headlights.color);
        NoErrors();
    }

    // The left indicator blinks; the hazard lights blink both sides until pressed again.
    [Fact]
    public void IndicatorAndHazardBlink()
    {
        LoadMain();
        Click("UI/Controls/LeftIndicator");
        Assert.True(Shown(Lights + "IndicatorLeft"));
        Assert.Equal(Color.green, Dash.leftIndicator.color);
        Assert.Equal(On, Dash.leftIndicatorButton.color);
        Assert.True(Shown("Truck/Renault/Sounds/Blinker"));
        // Within 0.6 s the first blink has already turned the lamp and the dashboard mark off.
        Host.Seconds(0.6f);
        Assert.False(Shown(Lights + "IndicatorLeft"));
        Assert.Equal(Color.white, Dash.leftIndicator.color);
        // Opening the extra buttons brings the hazard switch into view; pressing it cancels the
        // left indicator, whose button turns Off.
        Click("UI/OtherButtons");
        Click("UI/OtherButtons/Hazard");
        Assert.Equal(Off, Dash.leftIndicatorButton.color);
        Assert.Equal(On, Dash.hazardButton.color);
        // 6.6 s is past the 4.5 s limit of a single indicator, yet both hazard lamps are lit at
        // that instant.
        Host.Seconds(6.6f);
        Assert.True(Shown(Lights + "IndicatorLeft"));
        Assert.True(Shown(Lights + "IndicatorRight"));
        Click("UI/OtherButtons/Hazard");
        // A second after the hazard is cancelled, both lamps and the blinker sound are off.
        Host.Seconds(1f);
        Assert.False(Shown(Lights + "IndicatorLeft"));
        Assert.False(Shown(Lights + "IndicatorRight"));
        Assert.False(Shown("Truck/Renault/Sounds/Blinker"));
        Assert.Equal(Off, Dash.hazardButton.color);
        NoErrors();
    }

    // A turn signal switches itself off after 10 ticks (4.5 s) and stays off.
    [Fact]
    public void IndicatorStopsAfterTenTicks()
    {
        LoadMain();
        Click("UI/Controls/RightIndicator");
        // At 4.25 s the indicator is still lit; by 4.75 s the tenth tick has passed and the lamp,
        // button tint and sound are off.
        Host.Seconds(4.25f);
        Assert.True(Shown(Lights + "IndicatorRight"));
        Assert.Equal(On, Dash.rightIndicatorButton.color);
        Host.Seconds(0.5f);
        Assert.False(Shown(Lights + "IndicatorRight"));
        Assert.Equal(Off, Dash.rightIndicatorButton.color);
        Assert.False(Shown("Truck/Renault/Sounds/Blinker"));
        Host.Seconds(1f);
        Assert.False(Shown(Lights + "IndicatorRight"));
        Assert.Equal(Color.white, Dash.rightIndicator.color);
        NoErrors();
    }

    // The wiper button goes slow, fast and off, and the weather drives the wipers and their sound.
    [Fact]
    public void WiperButtonCyclesSlowFastOff()
    {
        LoadMain();
        // The weather object's AudioSource carries the wiper sound; its pitch matches the wiper
        // speed, 0.7 slow and 1 fast.
        AudioSource sound = Find("Assets/Weather").GetComponent<AudioSource>();
        Animator wiper = Car.transform.Find("Chassis/Head/Interior/Wiper/Wiper1").GetComponent<Animator>();
        Click("UI/OtherButtons");
        Click("UI/OtherButtons/Wiper");
        Host.Seconds(1.1f);
        Assert.True(Shown(Wipers + "Wiper1"));
        Assert.True(Shown(Wipers + "Wiper2"));
        Assert.Equal(0.7f, wiper.speed);
        Assert.Equal(0.7f, sound.pitch);
        Assert.True(sound.isPlaying);
        Assert.Equal(On, Dash.wiperButton.color);
        Click("UI/OtherButtons/Wiper");
        Host.Seconds(1.1f);
        Assert.Equal(1f, wiper.speed);
        Assert.Equal(1f, sound.pitch);
        Click("UI/OtherButtons/Wiper");
        Host.Seconds(1.1f);
        Assert.False(Shown(Wipers + "Wiper1"));
        Assert.False(Shown(Wipers + "Wiper2"));
        Assert.Equal(0f, wiper.speed);
        Assert.False(sound.isPlaying);
        Assert.Equal(Off, Dash.wiperButton.color);
        // Two presses with no wait between go off → slow → fast, so the third press, 1.1 s later,
        // turns them off.
        Click("UI/OtherButtons/Wiper");
        Click("UI/OtherButtons/Wiper");
        Host.Seconds(1.1f);
        Click("UI/OtherButtons/Wiper");
        Host.Seconds(1.1f);
        Assert.False(Shown(Wipers + "Wiper1"));
        Assert.False(sound.isPlaying);
        // Slow, fast, off, then a fourth press gives slow again: the cycle keeps its order however
        // the presses are spaced.
        Click("UI/OtherButtons/Wiper");
        Host.Seconds(1.1f);
        Click("UI/OtherButtons/Wiper");
        Host.Seconds(1.1f);
        Click("UI/OtherButtons/Wiper");
        Click("UI/OtherButtons/Wiper");
        Host.Seconds(1.1f);
        Assert.Equal(0.7f, wiper.speed);
        Assert.Equal(0.7f, sound.pitch);
        NoErrors();
    }

    // The extra buttons show and hide; their engine switch starts and stops the engine.
    [Fact]
    public void OtherButtonsShowEngineSwitch()
    {
        LoadMain();
        Click("UI/OtherButtons");
        Assert.True(Shown("UI/OtherButtons/Wiper"));
        Assert.True(Shown("UI/OtherButtons/Hazard"));
        // The same switch starts and stops the engine on alternate presses.
        Click(StartStop);
        Assert.True(Car.engineRunning);
        Click(StartStop);
        Assert.False(Car.engineRunning);
        Click("UI/OtherButtons");
        Assert.False(Shown("UI/OtherButtons/Wiper"));
        Assert.False(Shown("UI/OtherButtons/Hazard"));
        // Closing the extra buttons hides the engine switch along with the wiper and hazard
        // buttons.
        Assert.False(Shown(StartStop));
        NoErrors();
    }

    // A wreck stops the engine and the switch cannot start it; after the repair it works again.
    [Fact]
    public void EngineSwitchRefusedWhenWrecked()
    {
        LoadMain();
        ServiceUi();
        Click("UI/OtherButtons");
        Click(StartStop);
        // A hit on the Map at relative speed 800 along z wrecks the truck: the wreck mark shows
        // and the engine stops.
        Car.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = Find("Map"), relativeVelocity = new Vector3(0f, 0f, 800f) });
        Assert.True(Shown("UI/DashBoard/TruckDamage/Wreck"));
        Assert.False(Car.engineRunning);
        Click(StartStop);
        Assert.False(Car.engineRunning);
        // Opens the service panel for the wreck; paying repairs it and the engine is running
        // again.
        Dash.OnClick("Wreck");
        Click("UI/RepairGas/Bg/Pay");
        Assert.True(Car.engineRunning);
        // After the repair the switch toggles normally: off, then on.
        Click(StartStop);
        Assert.False(Car.engineRunning);
        Click(StartStop);
        Assert.True(Car.engineRunning);
        NoErrors();
    }

    // The gear button puts the truck in reverse with its label, lamp and sound.
    [Fact]
    public void GearButtonSelectsReverse()
    {
        LoadMain();
        Click("UI/Controls/Gear");
        // Label, reverse lamp and sound change at once; direction reads -1 only after 0.3 s of
        // frames.
        Assert.Equal("R", Text("UI/Controls/Gear/Text"));
        Assert.True(Shown(Lights + "Reverse"));
        Assert.True(Shown("Truck/Renault/Sounds/Reverse"));
        Host.Seconds(0.3f);
        Assert.Equal(-1, Car.direction);
        Assert.True(Car.semiAutomaticGear);
        NoErrors();
    }

    // R then D: drive clears the truck's and the hitched trailer's reverse lamps and the sound.
    [Fact]
    public void GearToggleBackToDriveClearsReverse()
    {
        LoadMain(job: true, hitched: true);
        Click("UI/Controls/Gear");
        // The hitched trailer's reverse lamp comes on together with the truck's.
        Assert.True(Shown(TrailerLights + "Reverse"));
        Host.Seconds(0.3f);
        Click("UI/Controls/Gear");
        Assert.Equal("D", Text("UI/Controls/Gear/Text"));
        Assert.False(Shown(Lights + "Reverse"));
        Assert.False(Shown(TrailerLights + "Reverse"));
        Assert.False(Shown("Truck/Renault/Sounds/Reverse"));
        Host.Seconds(0.3f);
        Assert.Equal(1, Car.direction);
        // Back in D the gear reads 0 and direction 1 once 0.3 s have passed.
        Assert.Equal(0, Car.currentGear);
        NoErrors();
    }

    // Manual gears: one shift at a time, down from first into reverse, no lower than reverse, up out of it.
    [Fact]
    public void ManualGearsShiftIntoAndOutOfReverse()
    {
        Prefs.Gear = "Manual";
        LoadMain();
        // Two Up presses with no time between raise the gear only to 1; the second press has no
        // effect.
        Click("UI/Controls/ManualGear/Up");
        Click("UI/Controls/ManualGear/Up");
        Host.Seconds(0.3f);
        Assert.Equal(1, Car.currentGear);
        // Down from first leaves the reverse lamp off; only the next Down selects reverse.
        Click("UI/Controls/ManualGear/Down");
        Host.Seconds(0.3f);
        Assert.False(Shown(Lights + "Reverse"));
        Click("UI/Controls/ManualGear/Down");
        Assert.True(Shown(Lights + "Reverse"));
        Host.Seconds(0.3f);
        Assert.Equal(-1, Car.direction);
        // A Down while in reverse starts no shift, so changingGear stays false.
        Click("UI/Controls/ManualGear/Down");
        Assert.False(Car.changingGear);
        // Up from reverse clears the lamp at once and after 0.3 s gives gear 1 with direction 1.
        Click("UI/Controls/ManualGear/Up");
        Assert.False(Shown(Lights + "Reverse"));
        Host.Seconds(0.3f);
        Assert.Equal(1, Car.currentGear);
        Assert.Equal(1, Car.direction);
        NoErrors();
    }

    // Cruise control set at 90 takes 90/130 throttle, then eases it off when the truck runs faster, also after an indicator was turned off.
    [Fact]
    public void CruiseControlKeepsThrottle()
    {
        LoadMain();
        // Built here with an Image so the mark's tint can be read through CC.
        Host.Build(() => Make("UI/Controls/CC/CC", typeof(Image)));
        RCC_MobileButtons controls = Find("UI/Controls").GetComponent<RCC_MobileButtons>();
        Speed(25f);
        Dash.OnClick("CC");
        Assert.True(Car.isCCOn);
        Assert.Equal(On, CC);
        // 25 m/s is 90 km/h, and 90/130 = 0.6923, checked to 3 decimals.
        Assert.Equal(0.6923f, controls.ccInput, 3);
        Speed(26.25f);
        Host.Seconds(3.1f);
        // At 26.25 m/s (94.5 km/h), 3.1 s later the input is 0.03 lower: 0.6923 − 0.03 = 0.6623.
        Assert.Equal(0.6623f, controls.ccInput, 3);
        Speed(20f);
        Host.Seconds(3f);
        // At 20 m/s (72 km/h) it reads 0.5538, which is 72/130.
        Assert.Equal(0.5538f, controls.ccInput, 3);
        // With an indicator switched on and off in between, the next 3 s at 26.25 m/s again take
        // 0.03 off: 0.5538 − 0.03 = 0.5238.
        Dash.OnClick("LeftIndicator");
        Dash.OnClick("LeftIndicator");
        Speed(26.25f);
        Host.Seconds(3f);
        Assert.Equal(0.5238f, controls.ccInput, 3);
        NoErrors();
    }

    // Cruise control does not engage at 50 and a second press turns it off, leaving the throttle; both flash red, then white.
    [Fact]
    public void CruiseControlOnlyAboveSixty()
    {
        LoadMain();
        Host.Build(() => Make("UI/Controls/CC/CC", typeof(Image)));
        // 50/3.6 m/s is 50 km/h, too slow for the press to engage; the mark shows Red and is Off
        // again after 0.6 s.
        Speed(50f / 3.6f);
        Dash.OnClick("CC");
        Assert.False(Car.isCCOn);
        Assert.Equal(Red, CC);
        Host.Seconds(0.6f);
        Assert.Equal(Off, CC);
        Speed(25f);
        Dash.OnClick("CC");
        Assert.True(Car.isCCOn);
        // A second press at 90 km/h switches it off and also shows Red.
        Dash.OnClick("CC");
        Assert.False(Car.isCCOn);
        Assert.Equal(Red, CC);
        Host.Seconds(0.6f);
        Assert.Equal(Off, CC);
        // With it off, 3.1 s at 20 m/s leave ccInput at 0.6923, the value set at 90 km/h, rather
        // than 72/130.
        Speed(20f);
        Host.Seconds(3.1f);
        Assert.Equal(0.6923f, Find("UI/Controls").GetComponent<RCC_MobileButtons>().ccInput, 3);
        NoErrors();
    }

    // Touching the trailer shows the hitch button; hitching joins it at the hitch, shows the route and saves it.
    [Fact]
    public void HitchTrailerJoinsAndShowsRoute()
    {
        LoadMain(job: true);
        GameObject trailer = Find("Truck/CurtainSide");
        Collider hitch = null;
        // The hitch button, the truck's ConnectCollider and the trailer's box collider are built
        // here; the button starts inactive and its click calls OnClick("ConnectTrailer").
        Host.Build(() =>
        {
            Make("UI/Controls/ConnectTrailer", typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener(() => Dash.OnClick("ConnectTrailer"));
            Find("UI/Controls/ConnectTrailer").SetActive(false);
            Find("Truck/Renault/Static").AddComponent<ConnectCollider>();
            hitch = Scenes.Make(trailer, "Static/ConnectCollider", typeof(BoxCollider)).GetComponent<Collider>();
        });
        Host.Frame();
        Assert.False(Shown("NavigationPath"));
        // Sending OnTriggerEnter with the trailer's collider plays the trailer touching the hitch,
        // which brings up the button clicked next.
        Find("Truck/Renault/Static").SendMessage("OnTriggerEnter", hitch);
        Click("UI/Controls/ConnectTrailer");
        Assert.False(Shown("UI/Controls/ConnectTrailer"));
        Assert.False(Shown("Truck/Renault/Static"));
        Assert.Same(Car.GetComponent<Rigidbody>(), trailer.GetComponent<ConfigurableJoint>().connectedBody);
        // The joint is anchored at (0, 1.2, -2) in the truck body's local space, and the trailer
        // ends near (0, 2.4, -8).
        Assert.Equal(new Vector3(0f, 1.2f, -2f), trailer.GetComponent<ConfigurableJoint>().connectedAnchor);
        Near(new Vector3(0f, 2.4f, -8f), trailer.transform.position);
        Assert.False(trailer.GetComponent<Rigidbody>().isKinematic);
        Assert.True(trailer.GetComponent<RCC_TruckTrailer>().isTrailerConnected);
        Assert.True(Prefs.IsTrailerContacted);
        Assert.True(Shown("NavigationPath"));
        // After 1.1 s of frames the navigation percentage is shown too.
        Host.Seconds(1.1f);
        Assert.True(Shown("UI/DashBoard/NavPercentage"));
        NoErrors();
    }

    // Out of fuel, the service shows and takes fuel cost + 500; a wreck repaired by a watched video costs nothing.
    [Fact]
    public void RoadsideServiceChargesOrIsFreeWithVideo()
    {
        LoadMain();
        ServiceUi();
        // Fuel 0.25 is quoted € 810 for fuel plus the € 500 fee, € 1,310 in all; money then reads
        // 8,690, so 10,000 was held before paying.
        Prefs.Fuel = 0.25f;
        Dash.OnClick("FuelRunOut");
        Assert.Equal("Pay € 1,310", Text("UI/RepairGas/Bg/Pay/Text"));
        Assert.StartsWith("Call assistance service?\n\n This will cost € 810 fuel and € 500 service fee", Text("UI/RepairGas/Bg/Text"));
        Click("UI/RepairGas/Bg/Pay");
        Assert.Equal(8690f, Prefs.Money);
        Assert.Equal(1310f, Prefs.MoneySpent);
        Assert.Equal(1f, Fill("UI/DashBoard/Fuel/Radial"));
        Assert.Equal(1f, Prefs.Fuel);
        Assert.False(Shown("UI/DashBoard/Fuel/FuelRunOut"));
        Assert.False(Shown("UI/RepairGas"));
        // Damage 0.4 is quoted € 800, but repairing through Watch leaves money at 8,690 and brings
        // damage and its gauge to 1.
        Prefs.TruckDamage = 0.4f;
        Dash.OnClick("Wreck");
        Assert.Equal("Pay € 800", Text("UI/RepairGas/Bg/Pay/Text"));
        Click("UI/RepairGas/Bg/Watch");
        Assert.Equal(8690f, Prefs.Money);
        Assert.Equal(1f, Prefs.TruckDamage);
        Assert.Equal(1f, Fill("UI/DashBoard/TruckDamage/Radial"));
        Assert.False(Shown("UI/RepairGas"));
        NoErrors();
    }

    // Quit saves the game and loads the Welcome scene.
    [Fact]
    public void QuitSavesAndLoadsWelcome()
    {
        LoadMain();
        Host.Build(() => Make("UI/SettingsPanel", typeof(OnSettingsEnable)).GetComponent<OnSettingsEnable>().enabled = false);
        // The truck is moved so the saved LastPosition can be compared with (30, 0, 5).
        Find("Truck/Renault").transform.position = new Vector3(30f, 0f, 5f);
        Dash.OnClick("Quit");
        Near(new Vector3(30f, 0f, 5f), Prefs.LastPosition);
        // Within three frames the Welcome scene is in place: the dashboard is gone and
        // Bg/RenderCam and SDK are shown.
        Host.Frames(3);
        Assert.False(Shown("UI/DashBoard"));
        Assert.True(Shown("Bg/RenderCam"));
        Assert.True(Shown("SDK"));
        NoErrors();
    }
}

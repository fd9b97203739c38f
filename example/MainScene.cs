// The Main scene as the engine would load it: the objects Init and the scripts it calls look up at
// start, with the game's own components.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Utility;
using DigitalRuby.RainMaker;

public static partial class Scenes
{
    /// <summary>
    /// Builds the Main scene object by object from slash paths. Scenes.Register binds it to the
    /// name "Main". Each Make call reuses an object that already exists at a path, so a later call
    /// on the same path adds components to it or hides it.
    /// </summary>
    static void BuildMain()
    {
        // World
        Make("Map/Cities");
        Make("Map/LoadMap");
        Make("Map/Country/Grass");
        Make("Assets/Sky Dome", typeof(TOD_Sky));
        Make("Assets/Rain", typeof(RainScript)).SetActive(false);
        // Transform.Find inside Make also returns inactive children, so Ligtning is still placed
        // under the Rain object that was deactivated on the line above.
        Make("Assets/Rain/Ligtning", typeof(Light), typeof(Ligtning));
        Make("Assets/Weather", typeof(AudioSource), typeof(WeatherTs));
        Make("Assets/Ads/RewardedVideo", typeof(RewardedAdsManager)).SetActive(false);
        Make("Assets/Ads/Interstitial", typeof(InterstitialAdManager)).SetActive(false);
        Make("Assets/Ads/Banner", typeof(BannerAd)).SetActive(false);
        Make("Areas/SpawnPoint").tag = "SpawnPoint";
        // Makes one set of spawn and delivery objects per name in Custom.Cities, in the enum's
        // declaration order.
        foreach (string city in Enum.GetNames(typeof(Custom.Cities)))
        {
            Make("Areas/SpawnPoints/" + city + "/TruckSpawn");
            Make("Areas/SpawnPoints/" + city + "/TrailerSpawn");
            Make("Areas/DeliverAreas/" + city + "/ParkPoint");
            // The city object already exists as the parent of ParkPoint, so this call only adds
            // the collider and DeliverArea to it.
            Make("Areas/DeliverAreas/" + city, typeof(BoxCollider), typeof(DeliverArea));
        }

        // Truck: the player's truck is instantiated under it and takes the traffic spawner.
        Make("Truck/Camera/TrafficSpawner");
        Make("Truck/Arrow", typeof(LookatTarget), typeof(FollowTarget)).SetActive(false);

        // UI: dashboard
        Make("UI/Transition", typeof(Image));
        Make("UI/Warn").SetActive(false);
        // The single DashboardButtons instance that every Wire call below routes its clicks to,
        // and whose fields are filled with the returned images.
        DashboardButtons dash = Make("UI/DashBoard", typeof(DashboardButtons), typeof(RCC_DashboardInputs)).GetComponent<DashboardButtons>();
        Make("UI/DashBoard/Fuel", typeof(Animation));
        Make("UI/DashBoard/Fuel/Radial", typeof(Image));
        Make("UI/DashBoard/TruckDamage", typeof(Animation));
        Make("UI/DashBoard/TruckDamage/Radial", typeof(Image));
        Make("UI/DashBoard/Nav", typeof(Animation));
        Make("UI/DashBoard/Nav/Text/KmLeft", typeof(Text));
        Make("UI/DashBoard/InCam/KmLeft", typeof(Text));
        Make("UI/DashBoard/NavPercentage", typeof(Image), typeof(Animation)).SetActive(false);
        Make("UI/DashBoard/BottomBg", typeof(Animation));
        Make("UI/DashBoard/BottomBg/CurrentJob", typeof(Text));
        Make("UI/DashBoard/RPM", typeof(Animation));
        dash.leftIndicator = Make<Image>("UI/DashBoard/Indicators/Left");
        dash.rightIndicator = Make<Image>("UI/DashBoard/Indicators/Right");
        // The returned Image is dropped here; only the buttons assigned to dash fields keep
        // theirs.
        Wire(Make("UI/DashBoard/Change Camera Button", typeof(Animation)), dash, "Camera");
        Make("UI/DashBoard/Change Camera Button/Text", typeof(Text));
        dash.Headlights = Wire(Make("UI/DashBoard/Headlights Button", typeof(Animation)), dash, "Headlight");
        Make("UI/DashBoard/Tow Button", typeof(Button), typeof(Animation));

        // UI: controls and buttons
        Make("UI/Controls", typeof(RCC_MobileButtons), typeof(Animation));
        Make("UI/Controls/SteeeringWheel/Steering Wheel", typeof(SteeringWheel));
        Wire(Make("UI/Controls/Gear"), dash, "Gear");
        Make("UI/Controls/Gear/img");
        Make("UI/Controls/Gear/Text", typeof(Text));
        Wire(Make("UI/Controls/ManualGear/Up"), dash, "GearUp");
        Wire(Make("UI/Controls/ManualGear/Down"), dash, "GearDown");
        // The Up and Down buttons are made first, then their shared parent is hidden with them
        // inside.
        Make("UI/Controls/ManualGear").SetActive(false);
        dash.leftIndicatorButton = Wire(Make("UI/Controls/LeftIndicator"), dash, "LeftIndicator");
        dash.rightIndicatorButton = Wire(Make("UI/Controls/RightIndicator"), dash, "RightIndicator");
        Wire(Make("UI/OtherButtons", typeof(Animation)), dash, "OtherButtons");
        dash.wiperButton = Wire(Make("UI/OtherButtons/Wiper"), dash, "Wiper");
        dash.hazardButton = Wire(Make("UI/OtherButtons/Hazard"), dash, "HazardLights");
        Wire(Make("UI/OtherButtons/StartEngine"), dash, "StartStop");
        // Make with no components just finds OtherButtons. The loop hides each child made above
        // (Wiper, Hazard, StartEngine) and leaves the parent itself active.
        foreach (Transform hidden in Make("UI/OtherButtons").transform)
            hidden.gameObject.SetActive(false);
        Make("UI/Pause", typeof(Animation));
        Make("UI/NavMask/Masked", typeof(Animation));
        // Wire returns the Image, so .gameObject is needed to hide the whole button. Program
        // clicks it only when GameObject.Find sees it, that is, once it is active again.
        Wire(Make("UI/StartEngine"), dash, "StartEngine").gameObject.SetActive(false);

        // The main camera last, so the scene's other objects are awake before Init.
        GameObject cam = Make("Main Camera", typeof(Camera), typeof(AudioListener), typeof(Init), typeof(VehicleCameraController));
        // The MainCamera tag is what Camera.main looks for.
        cam.tag = "MainCamera";
        // A disabled behaviour gets no LateUpdate calls, so the camera does not follow a truck
        // until the controller is enabled.
        cam.GetComponent<VehicleCameraController>().enabled = false;
    }

    // A dashboard button: its image, and a click that passes the button's name to DashboardButtons.
    static Image Wire(GameObject go, DashboardButtons dash, string button)
    {
        // Add skips component types that are already there, so an object made earlier with
        // Animation still gets one Image and one Button.
        Add(go, new[] { typeof(Image), typeof(Button) });
        // The lambda captures the button string, for example "Gear", which
        // DashboardButtons.OnClick receives on each click.
        go.GetComponent<Button>().onClick.AddListener(() => dash.OnClick(button));
        return go.GetComponent<Image>();
    }
}

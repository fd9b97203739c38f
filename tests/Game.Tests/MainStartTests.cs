using System;
using System.Collections.Generic;
using FluffyUnderware.Curvy;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MainStartTests : GameTest
{
    const string Nav = "UI/DashBoard/NavPercentage";
    const string KmLeft = "UI/DashBoard/Nav/Text/KmLeft";

    static GameObject Truck { get { return Find("Truck/Renault"); } }

    static void Reload()
    {
        SceneManager.LoadScene("Main");
        Host.Frames(3);
    }

    // A first run gets the tutorial and free truck and trailer; saved fuel, damage and settings are applied; ads are on.
    [Fact]
    public void FirstRunStartsWithTutorialAndSavedSettings()
    {
        Prefs.Player = "Ann";
        Prefs.Fuel = 0.4f;
        Prefs.TruckDamage = 0.7f;
        Prefs.Gear = "Manual";
        Prefs.Audio = 0.5f;
        LoadMain();
        Assert.Equal("Welcome Ann", Text("UI/Tutorial(Clone)/Start/Page1/Shadow/Welcome"));
        Assert.True(Prefs.GetTruckBought("Renault"));
        Assert.True(Prefs.GetTruckBought("CurtainSide"));
        Assert.False(Prefs.FirstRun);
        Assert.True(Shown("Truck/Renault/TrafficSpawner"));
        Assert.Equal(0.4f, Fill("UI/DashBoard/Fuel/Radial"));
        Assert.Equal(0.7f, Fill("UI/DashBoard/TruckDamage/Radial"));
        Assert.False(Truck.GetComponent<RCC_CarControllerV3>().automaticGear);
        Assert.False(Shown("UI/Controls/Gear"));
        Assert.True(Shown("UI/Controls/ManualGear"));
        Assert.Equal(0.5f, AudioListener.volume);
        Assert.True(Shown("Assets/Ads/RewardedVideo"));
        Assert.True(Shown("Assets/Ads/Interstitial"));
        Assert.True(Shown("Assets/Ads/Banner"));
        // The next start, with grass off and a map section that has no grass, still finishes.
        Prefs.Grass = "Off";
        SceneManager.LoadScene("Main");
        Host.Frame();
        Host.Build(() => Make("Map/Fields"));
        Host.Frames(2);
        Assert.False(Shown("UI/Tutorial(Clone)"));
        Assert.False(Find("Map/Country/Grass").activeSelf);
        Assert.True(Shown("Assets/Ads/RewardedVideo"));
        NoErrors();
    }

    // The start button brings the HUD and the engine in, hands the camera over and shows the warning only once.
    [Fact]
    public void EngineIntroBringsHudInAndWarnsOnce()
    {
        LoadMain();
        Camera cam = Camera.main;
        Assert.Equal(20f, cam.fieldOfView, 1);
        Assert.Equal(-450f, Find("UI/Controls").GetComponent<RectTransform>().anchoredPosition.y);
        Click("UI/StartEngine");
        Host.Seconds(6f);
        Assert.False(Shown("UI/StartEngine"));
        Assert.True(Truck.GetComponent<RCC_CarControllerV3>().engineRunning);
        Assert.True(Find("UI/Controls").GetComponent<Animation>().isPlaying);
        Assert.True(Find("UI/DashBoard/Fuel").GetComponent<Animation>().isPlaying);
        Assert.Equal(60f, cam.fieldOfView);
        Assert.True(cam.GetComponent<VehicleCameraController>().enabled);
        Assert.True(Shown("UI/Warn"));
        Assert.False(Shown("UI/Transition"));
        Reload();
        Click("UI/StartEngine");
        Host.Seconds(6f);
        Assert.True(Camera.main.GetComponent<VehicleCameraController>().enabled);
        Assert.False(Shown("UI/Warn"));
        NoErrors();
    }

    // A pause saves place, heading and fuel, and the next start puts them back.
    [Fact]
    public void PauseSavesAndNextStartRestores()
    {
        LoadMain();
        Truck.transform.position = new Vector3(120f, 0f, -40f);
        Truck.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount = 0.35f;
        Host.Broadcast("OnApplicationPause");
        Reload();
        Near(new Vector3(120f, 0f, -40f), Truck.transform.position);
        Assert.Equal(90f, Truck.transform.eulerAngles.y, 2);
        Assert.Equal(0.35f, Fill("UI/DashBoard/Fuel/Radial"));
        NoErrors();
    }

    // A hitched job's start builds the route with its park marker, shows km left and the ring; finishing clears it.
    [Fact]
    public void RouteGuidanceShowsKmLeftAndFinishClearsIt()
    {
        Prefs.LastPosition = new Vector3(0f, 0f, -50f);
        LoadMain(job: true, hitched: true);
        Assert.True(Shown("Truck/CurtainSide"));
        Assert.Equal("To: Bremen, € 2,500", Text("UI/DashBoard/BottomBg/CurrentJob"));
        Assert.True(Shown("NavigationPath/A1(Clone)"));
        Assert.False(Shown("NavigationPath/A2(Clone)"));
        Assert.True(Shown("Areas/DeliverAreas/Bremen/ParkSpot(Clone)"));
        Host.Seconds(4f);
        Assert.Equal("262 KM", Text(KmLeft));
        Assert.Equal(0.125f, Fill(Nav), 4);
        Camera.main.GetComponent<Init>().FinishJob();
        Host.Frame();
        Assert.Equal("", Text(KmLeft));
        Assert.False(Shown(Nav));
        Assert.False(Shown("NavigationPath"));
        Assert.Equal("", Prefs.NavPercentage);
        NoErrors();
    }

    // A segment met on the way is counted, completed at its end and saved as name:completed:length; a restart counts it even far away.
    [Fact]
    public void RouteProgressIsSavedAndReadBack()
    {
        Prefs.LastPosition = new Vector3(0f, 0f, -50f);
        LoadMain(job: true, hitched: true);
        Host.Seconds(4f);
        Truck.transform.position = new Vector3(0f, 0f, -150f);
        Host.Seconds(3f);
        Assert.Equal("187 KM", Text(KmLeft));
        Assert.Equal(0.375f, Fill(Nav), 4);
        Host.Broadcast("OnApplicationPause");
        Assert.Equal("BerlinExit(Clone):True:100|A1(Clone):False:200|", Prefs.NavPercentage);
        Reload();
        Truck.transform.position = new Vector3(500f, 0f, 0f);
        Host.Seconds(4f);
        Assert.Equal("225 KM", Text(KmLeft));
        Assert.Equal(0.25f, Fill(Nav), 4);
        NoErrors();
    }

    // A saved route entry missing a field stops the progress: no ring and no km are shown.
    [Fact]
    public void SavedRouteEntryMissingAFieldStopsProgress()
    {
        Prefs.NavPercentage = "BerlinExit(Clone):True|";
        LoadMain(job: true, hitched: true);
        Host.Seconds(5f);
        Assert.False(Shown(Nav));
        Assert.Equal("", Text(KmLeft));
        Assert.IsType<IndexOutOfRangeException>(Assert.Single(Host.Exceptions));
    }

    // Quit saves the hitched trailer's heading; the next start turns it so and sets it at the truck's hitch.
    [Fact]
    public void QuitSavesTrailerHeadingAndStartHitchesItBack()
    {
        LoadMain(job: true, hitched: true);
        Truck.transform.position = new Vector3(10f, 0f, 0f);
        Find("Truck/CurtainSide").transform.rotation = Quaternion.Euler(0f, 30f, 0f);
        Host.Quit();
        Reload();
        Transform trailer = Find("Truck/CurtainSide").transform;
        Assert.Equal(30f, trailer.eulerAngles.y, 2);
        Assert.Equal(0f, Truck.transform.eulerAngles.y, 2);
        Near(new Vector3(7f, 2.4f, -7.19615f), trailer.position);
        Assert.Same(Truck.GetComponent<Rigidbody>(), trailer.GetComponent<ConfigurableJoint>().connectedBody);
        NoErrors();
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using FluffyUnderware.Curvy;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one process-wide host, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine with empty PlayerPrefs, and short ways to build objects from
/// their paths, press buttons and read the screen.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "game-tests", "prefs.txt"));
        Host.Reset();
    }

    protected static GameObject Make(string path, params Type[] components) { return Scenes.Make(path, components); }

    protected static T Make<T>(string path) where T : Component { return Scenes.Make<T>(path); }

    protected static GameObject Find(string path) { return GameObject.Find(path); }

    // Found and active: GameObject.Find also finds hidden objects below an active first one.
    protected static bool Shown(string path)
    {
        GameObject go = Find(path);
        return go != null && go.activeInHierarchy;
    }

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual);
    }

    protected static void Click(string path) { Find(path).GetComponent<Button>().onClick.Invoke(); }

    protected static string Text(string path) { return Find(path).GetComponent<Text>().text; }

    protected static float Fill(string path) { return Find(path).GetComponent<Image>().fillAmount; }

    /// <summary>
    /// Loads a scene of the start with its resources, as the game loads it, and runs its first frames.
    /// </summary>
    protected static void Load(string scene)
    {
        Scenes.RegisterResources();
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Host.Frames(3);
    }

    // A spline along z through control points at the given depths.
    protected static void Spline(GameObject go, params float[] zs)
    {
        go.AddComponent<CurvySpline>();
        for (int i = 0; i < zs.Length; i++)
            Scenes.Make(go, i.ToString(), typeof(CurvySplineSegment)).transform.localPosition = new Vector3(0f, 0f, zs[i]);
    }

    static void Road(GameObject nav, string name, Custom.Cities to)
    {
        GameObject road = Scenes.Make(nav, "Roads/" + name, typeof(NavigationPath));
        road.GetComponent<NavigationPath>().NavigateTo = new List<NavigationPath.Navigate> { new NavigationPath.Navigate { From = Custom.Cities.Berlin, To = new List<Custom.Cities> { to } } };
        Spline(road, 100f, 300f);
    }

    /// <summary>
    /// The Main scene as the Welcome scene leaves it (the ad manager kept), with a route from Berlin
    /// and, for a job, the CurtainSide trailer's job to Bremen.
    /// </summary>
    protected static void LoadMain(bool job = false, bool hitched = false)
    {
        Host.Build(() => Make("SDK", typeof(GarletraSDKManager)));
        GameObject nav = Host.NewAsset("Navigation");
        Spline(Scenes.Make(nav, "City/BerlinExit"), 0f, 100f);
        Spline(Scenes.Make(nav, "City/BremenEnter"), 400f, 300f);
        Road(nav, "A1", Custom.Cities.Bremen);
        Road(nav, "A2", Custom.Cities.Munich);
        Scenes.Make(nav, "Junction");
        Host.NewAsset("ParkSpot");
        if (job)
        {
            Prefs.Job.JobID = 7;
            Prefs.Job.Name = "CurtainSide";
            Prefs.Job.From = "Berlin";
            Prefs.Job.To = "Bremen";
            Prefs.Job.Reward = 2500f;
            Prefs.Job.Km = 300;
            Prefs.IsTrailerContacted = hitched;
        }
        Load("Main");
    }

    protected static void NoErrors()
    {
        Assert.Empty(Host.Exceptions);
    }
}

/*
 * Drives the Welcome scene through the GameTest host. Most tests load the scene, set Prefs or type
 * into the UI, step frames, then check scene objects, Prefs and PlayerPrefs. The truck's paint is
 * read from its detail texture and compared by reference with the colour assets under Resources.
 * Covered are first launch, name entry, device-based quality, the load into Main, the looping
 * backdrop, the multiplayer debug text, money formatting and a quit-and-restart round trip. Most
 * tests end with NoErrors, so any logged error fails them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using eageramoeba.DeviceRating;
using Xunit;

public class WelcomeTests : GameTest
{
    /// <summary>
    /// The paint lives in the _DetailAlbedoMap texture of the shared material, so the same asset
    /// means the same colour.
    /// </summary>
    static Texture Detail(GameObject go) { return go.GetComponent<MeshRenderer>().sharedMaterial.GetTexture("_DetailAlbedoMap"); }

    /// <summary>
    /// Sets the field's text directly; the EnterName button reads it when clicked.
    /// </summary>
    static void Type(string name) { Find("UI/EnterName/Bg/InputField").GetComponent<InputField>().text = name; }

    // First launch shows the default truck with its trailer hitched, the guest header and prompt, and hides the extra buttons.
    [Fact]
    public void FirstLaunchShowsTruckTrailerAndNamePrompt()
    {
        Load("Welcome");
        GameObject truck = Find("Bg/Renault(Clone)"), trailer = Find("Bg/Container(Clone)");
        // The preview truck has no physics: no Rigidbody and no wheel colliders. Only FL keeps an
        // animated Animator, and FR has no Animator at all.
        Assert.Null(truck.GetComponent<Rigidbody>());
        Assert.Null(truck.transform.Find("Wheel Colliders"));
        Assert.NotNull(truck.transform.Find("Wheel Models/FL").GetComponent<Animator>().runtimeAnimatorController);
        Assert.Null(truck.transform.Find("Wheel Models/FR").GetComponent<Animator>());
        // Hitched means the trailer sits 8 units behind the truck in local space.
        Assert.Equal(new Vector3(0f, 0f, -8f), trailer.transform.localPosition);
        Assert.Same(Resources.Load("Truck/Colors/Yellow"), Detail(Find("Bg/Renault(Clone)/Chassis/Head")));
        // Head and body share one material instance, so painting one paints both.
        Assert.Same(Find("Bg/Renault(Clone)/Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial, Find("Bg/Renault(Clone)/Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial);
        // With no saved colours, both colour getters return Orange once Daf is the current truck.
        Prefs.CurrentTruck = "Daf";
        Assert.Equal("Orange", Prefs.TruckTopColor);
        Assert.Equal("Orange", Prefs.TruckBottomColor);
        Assert.Equal("Guest", Text("UI/Header/Profile/Name"));
        Assert.Equal("1", Text("UI/Header/Profile/LvlVal"));
        Assert.True(Shown("UI/EnterName"));
        // The quality panel stays hidden until a name is entered.
        Assert.False(Shown("UI/Quality"));
        Assert.True(Shown("UI/Buttons/Play"));
        Assert.False(Shown("UI/Buttons/Facebook"));
        Assert.False(Shown("UI/Buttons/ShowList"));
        Assert.False(Shown("UI/Buttons/Achievements"));
        NoErrors();
    }

    // The typed name (empty: Guest) is saved and shown, the prompt closes and quality detection runs.
    [Theory]
    [InlineData("Ann", "Ann")]
    [InlineData("", "Guest")]
    public void EnterNameSavesAndShowsName(string typed, string saved)
    {
        // The empty case shows that a blank name is saved and shown as Guest.
        Load("Welcome");
        Type(typed);
        Click("UI/EnterName/Bg/EnterName");
        Assert.Equal(saved, Prefs.Player);
        Assert.Equal(saved, Text("UI/Header/Profile/Name"));
        Assert.False(Shown("UI/EnterName"));
        Assert.True(Shown("UI/Quality"));
        NoErrors();
    }

    // A named player's start rates the device and sets quality, shadows, bloom and grading from the score's band.
    [Fact]
    public void QualityDetectionFollowsDeviceScore()
    {
        Prefs.Player = "Ann";
        Load("Welcome");
        GameObject cam = Find("Bg/RenderCam");
        float score = cam.GetComponent<DeviceRating>().totalScore;
        // Band thresholds: 12 or less is Low, above 12 up to 15 is Medium, above 15 is High. A
        // score of 14 gives Medium: effects on, shadows off.
        string band = score <= 12 ? "Low" : score <= 15 ? "Medium" : "High";
        bool effects = band != "Low";
        Assert.Equal("Quality set to " + band.ToLowerInvariant() + " by your device score.", Text("UI/Quality/Bg/Text"));
        Assert.True(Shown("UI/Quality/Bg/" + band + "/Green"));
        Assert.Equal(band, Prefs.Quality);
        Assert.Equal(band == "High" ? "On" : "Off", Prefs.Shadows);
        Assert.Equal(effects, Prefs.Bloom);
        Assert.Equal(effects, Prefs.ColorGrading);
        PostProcessingBehaviour post = cam.GetComponent<PostProcessingBehaviour>();
        Assert.Equal(effects, post.enabled);
        Assert.Equal(effects, post.profile.bloom.enabled);
        Assert.Equal(effects, post.profile.colorGrading.enabled);
        // qlty reads 2 in every band, and IsQualitySet is 1 after detection.
        Assert.Equal(2, PlayerPrefs.GetInt("qlty"));
        Assert.Equal(1, PlayerPrefs.GetInt("IsQualitySet"));
        NoErrors();
    }

    // Play shows the load screen with its capped progress text and the Main scene replaces Welcome.
    [Fact]
    public void PlayShowsProgressAndLoadsMain()
    {
        Load("Welcome");
        // transform.Find also reaches inactive children, so the label can be fetched before the
        // load screen shows.
        Text label = Find("UI").transform.Find("LoadScreen/Panel/Slider/Fill Area/Fill/Text").GetComponent<Text>();
        Click("UI/Buttons/Play");
        // The leading slash means the root object named Bg.
        Assert.False(Shown("/Bg"));
        var shown = new List<string>();
        // Records the label once per frame until the load screen is gone, which happens when Main
        // replaces Welcome, or until 20 frames pass.
        for (int i = 0; i < 20 && Find("UI/LoadScreen"); i++)
        {
            Host.Frame();
            shown.Add(label.text);
        }
        // Four readings, 30 apart. The last is capped at 99, and the percent sign comes before the
        // number.
        Assert.Equal(new[] { "% 11", "% 41", "% 71", "% 99" }, shown);
        Assert.False(Shown("UI/Buttons/Play"));
        Assert.True(Shown("UI/DashBoard"));
        NoErrors();
    }

    // Road, mountains and trees jump back to their start once behind, and a stripped traffic car crosses now and then.
    [Fact]
    public void BackdropLoopsAndTrafficPasses()
    {
        Load("Welcome");
        MoveRoad road = Find("Bg").GetComponent<MoveRoad>();
        // Each element is placed past its reset point. After one frame, road 0 is back at 83, the
        // mountain at 600 and the tree at 380. Each has then moved 1/60 in z. Road 1 only moves,
        // so only elements that are behind get reset.
        road.roads[0].localPosition = new Vector3(0f, 0f, -166f);
        road.mountains[0].localPosition = new Vector3(0f, 0f, -1800f);
        road.trees[0].localPosition = new Vector3(0f, 0f, -380f);
        float z = road.roads[1].localPosition.z;
        Host.Frame();
        Assert.Equal(83f - 1f / 60f, road.roads[0].localPosition.z, 3);
        Assert.Equal(z - 1f / 60f, road.roads[1].localPosition.z, 3);
        Assert.Equal(600f - 1f / 60f, road.mountains[0].localPosition.z, 3);
        Assert.Equal(380f - 1f / 60f, road.trees[0].localPosition.z, 3);
        GameObject car = road.trafficSpawned[0].gameObject;
        // The spawned car has TSSimpleCar2 removed but keeps its animated wheels.
        Assert.Null(car.GetComponent<TSSimpleCar2>());
        Assert.NotNull(car.transform.Find("Wheels/RL").GetComponent<Animator>().runtimeAnimatorController);
        // The crossing comes at a random time, so the test waits up to 20000 frames for the car to
        // appear.
        for (int i = 0; i < 20000 && !car.activeSelf; i++)
            Host.Frame();
        Assert.True(car.activeSelf);
        int n = 0;
        for (; n < 1000 && car.activeSelf; n++)
            Host.Frame();
        // A crossing lasts 315 to 330 frames and ends with the car at z = -59.75.
        Assert.InRange(n, 315, 330);
        Assert.Equal(-60f + 0.25f, car.transform.localPosition.z, 2);
        // A backdrop with no traffic keeps scrolling past its traffic rolls.
        MoveRoad bare = null;
        Host.Build(() => bare = Make<MoveRoad>("Bare"));
        bare.roads = new[] { Make("Bare/Road").transform };
        Host.Frames(20000);
        z = bare.roads[0].localPosition.z;
        Host.Frame();
        Assert.NotEqual(z, bare.roads[0].localPosition.z);
        NoErrors();
    }

    // Sign-in, room creation and the room list report in the debug text.
    [Fact]
    public void MultiplayerReportsInDebugText()
    {
        InitMultiplayer net = null;
        Host.Build(() =>
        {
            // The debug Text starts inactive. The expected strings are compared exactly as
            // written.
            Make("UI/debug", typeof(Text)).SetActive(false);
            net = Make<InitMultiplayer>("Net");
        });
        net.Giris();
        Assert.True(Social.localUser.authenticated);
        Assert.Equal("girdi", Text("UI/debug"));
        net.CreateRoom();
        Assert.Equal("oda oluştur", Text("UI/debug"));
        net.ListRoom();
        Assert.Equal("listele", Text("UI/debug"));
        NoErrors();
    }

    // Money and number formatting: zero's fixed text, whole amounts grouped, decimals only when asked; XP per level.
    [Fact]
    public void MoneyAndNumbersFormat()
    {
        // Zero has fixed text with or without decimals. 1234.5 without decimals rounds to 1,235;
        // with decimals it gives 1,234.50.
        Assert.Equal("€ 0,00", 0f.MoneyStr());
        Assert.Equal("€ 0,00", 0f.MoneyStr(true));
        Assert.Equal("€ 1,000", 1000f.MoneyStr());
        Assert.Equal("€ 1,235", 1234.5f.MoneyStr(false));
        Assert.Equal("€ 1,234.50", 1234.5f.MoneyStr(true));
        Assert.Equal("0,00", TsTools.NumberStr(0f));
        Assert.Equal("1,234,567", TsTools.NumberStr(1234567f));
        // Two sample points: level 1 needs 1000 XP and level 5 needs 1800.
        Assert.Equal(1000, TsTools.XpToLevelUp(1));
        Assert.Equal(1800, TsTools.XpToLevelUp(5));
    }

    // Save and restore: quit writes the Prefs file, and the next Welcome greets the saved player with their truck paint, level and job trailer.
    [Fact]
    public void QuitSavesAndNextStartRestores()
    {
        // The UNITY_PLAYERPREFS variable names the prefs file. It is deleted so the run starts as
        // a first launch.
        string file = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
        if (File.Exists(file))
            File.Delete(file);
        Load("Welcome");
        Type("Ann");
        Click("UI/EnterName/Bg/EnterName");
        Prefs.Level = 4;
        Prefs.TruckTopColor = "Blue";
        Prefs.TruckBottomColor = "Green";
        Prefs.Job.Name = "Woods";
        // Host.Quit is the step that writes the file.
        Host.Quit();
        Assert.Contains("Ann", File.ReadAllText(file));
        SceneManager.LoadScene("Welcome");
        Host.Frames(3);
        Assert.Equal("Ann", Text("UI/Header/Profile/Name"));
        Assert.Equal("4", Text("UI/Header/Profile/LvlVal"));
        Assert.False(Shown("UI/EnterName"));
        Assert.False(Shown("UI/Quality"));
        // The saved job name picks the trailer shown in the backdrop. The top colour goes on the
        // head and the bottom colour on the body.
        Assert.True(Shown("Bg/Woods(Clone)"));
        Assert.Same(Resources.Load("Truck/Colors/Blue"), Detail(Find("Bg/Renault(Clone)/Chassis/Head")));
        Assert.Same(Resources.Load("Truck/Colors/Green"), Detail(Find("Bg/Renault(Clone)/Chassis/Body")));
        NoErrors();
    }
}

// The Welcome scene as the engine would load it: the objects WelcomeInit, WelcomeButtons and
// MoveRoad look up, with the game's own components.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.PostProcessing;
using eageramoeba.DeviceRating;

public static partial class Scenes
{
    /// <summary>
    /// Bound to "Welcome" in Scenes.Register. It builds the objects that Program finds and clicks
    /// by path.
    /// </summary>
    static void BuildWelcome()
    {
        Make("SDK", typeof(GarletraSDKManager));
        // The traffic car is an asset, not a scene object. MoveRoad only receives it through its
        // traffic array.
        GameObject car = Host.NewAsset("Welcome/TrafficCar");
        car.AddComponent<TSSimpleCar2>();
        car.AddComponent<TSTrafficAI>();
        car.AddComponent<TSNavigation>();
        car.AddComponent<Rigidbody>();
        Make(car, "Wheels/FL");
        Make(car, "Wheels/RL");
        // The road, mountain and tree arrays are filled from children of Bg made here.
        MoveRoad road = Make("Bg", typeof(MoveRoad)).GetComponent<MoveRoad>();
        Make("Bg/Traffic");
        road.roads = new[] { Make("Bg/Road1").transform, Make("Bg/Road2").transform };
        road.mountains = new[] { Make("Bg/Mountains").transform };
        road.trees = new[] { Make("Bg/Trees").transform };
        road.traffic = new[] { car.transform };
        GameObject cam = Make("Bg/RenderCam", typeof(Camera), typeof(DeviceRating), typeof(PostProcessingBehaviour), typeof(WelcomeInit));
        // Depends on RegisterResources having run first. The as-cast gives null if the resource is
        // missing or of another type.
        cam.GetComponent<PostProcessingBehaviour>().profile = Resources.Load("PostProfile") as PostProcessingProfile;
        cam.GetComponent<WelcomeInit>().spin = new RuntimeAnimatorController();
        cam.GetComponent<WelcomeInit>().rt = new RenderTexture();

        Make("UI/Header/Profile/Name", typeof(Text));
        Make("UI/Header/Profile/LvlVal", typeof(Text));
        Make("UI/Header/Profile/Image/Mask/Img", typeof(RawImage));
        Make("UI/Signing", typeof(Image)).SetActive(false);
        Make("UI/LeaderBoard/Loading");
        Make("UI/LeaderBoard/Error");
        InputField field = Make<InputField>("UI/EnterName/Bg/InputField");
        // The Text child is made separately and then set as the field's text display.
        field.textComponent = Make<Text>("UI/EnterName/Bg/InputField/Text");
        Button("UI/EnterName/Bg/EnterName", "EnterName");
        // Hidden after its children are made. Program enters a name only if this object is active
        // by then.
        Make("UI/EnterName").SetActive(false);
        foreach (string level in new[] { "Low", "Medium", "High" })
            Make("UI/Quality/Bg/" + level + "/Green").SetActive(false);
        Make("UI/Quality/Bg/Text", typeof(Text));
        Make("UI/Quality").SetActive(false);
        Make("UI/LoadScreen/Panel/Slider", typeof(Slider));
        Make("UI/LoadScreen/Panel/Slider/Fill Area/Fill/Text", typeof(Text));
        // Program keeps running frames for as long as GameObject.Find can see this screen.
        Make("UI/LoadScreen").SetActive(false);
        foreach (string name in new[] { "Play", "Facebook", "ShowList", "Achievements" })
            Button("UI/Buttons/" + name, name);
    }

    /// <summary>
    /// Stores the name on WelcomeButtons and adds its OnClick directly as the listener, so each
    /// button tells OnClick which one it is through that field.
    /// </summary>
    static void Button(string path, string name)
    {
        GameObject go = Make(path, typeof(Button), typeof(WelcomeButtons));
        WelcomeButtons buttons = go.GetComponent<WelcomeButtons>();
        buttons.Button = name;
        go.GetComponent<Button>().onClick.AddListener(buttons.OnClick);
    }
}

// The engine's part for the game's scenes: a helper that makes an object from its path, and the
// blank placeholder assets (prefabs, textures, profile) the starts load from Resources.
using System;
using UnityEngine;
using UnityEngine.PostProcessing;

public static partial class Scenes
{
    /// <summary>
    /// Each name becomes a Resources path such as "Truck/Volvo". The same names and order apply to
    /// Trailers and Colors below.
    /// </summary>
    public static readonly string[] Trucks = { "Renault", "Daf", "Iveco", "Volvo", "Ford", "Mercedes", "Scania" };
    public static readonly string[] Trailers = { "CurtainSide", "Container", "FoodTank", "CementTank", "Refrigerated", "Woods", "FlatBed", "CarTransporter", "OpenTop", "Gooseneck", "Tipper", "Overweight" };
    public static readonly string[] Colors = { "Yellow", "Orange", "Red", "Green", "Grey", "Blue", "White", "Black" };

    // Finds or makes the object at a slash path from a scene root, then adds the components.
    public static GameObject Make(string path, params Type[] components)
    {
        // For "UI/DashBoard/Fuel", cut is 2: the root is "UI" and "DashBoard/Fuel" is built under
        // it. "Main Camera" has no slash, so cut is -1 and the root itself gets the components.
        int cut = path.IndexOf('/');
        string rootName = cut < 0 ? path : path.Substring(0, cut);
        // The leading slash limits GameObject.Find to root objects. A new root gets a
        // RectTransform like every object Make creates.
        GameObject root = GameObject.Find("/" + rootName) ?? new GameObject(rootName, typeof(RectTransform));
        return cut < 0 ? Add(root, components) : Make(root, path.Substring(cut + 1), components);
    }

    /// <summary>
    /// Walks the path one segment at a time, taking the first child of that name (inactive ones
    /// included) or creating it. This is how "Chassis/Head/Interior" nests inside an existing
    /// Chassis.
    /// </summary>
    public static GameObject Make(GameObject root, string path, params Type[] components)
    {
        Transform t = root.transform;
        foreach (string name in path.Split('/'))
        {
            Transform child = t.Find(name);
            if (child == null)
            {
                child = new GameObject(name, typeof(RectTransform)).transform;
                // Passing false keeps the new child's local values, so it sits at its parent's
                // origin.
                child.SetParent(t, false);
            }
            t = child;
        }
        return Add(t.gameObject, components);
    }

    public static T Make<T>(string path) where T : Component
    {
        return Make(path, typeof(T)).GetComponent<T>();
    }

    /// <summary>
    /// Adds only the types the object lacks, in the given order, so repeating a Make with the same
    /// components is harmless.
    /// </summary>
    static GameObject Add(GameObject go, Type[] components)
    {
        foreach (Type c in components)
            if (!go.GetComponent(c))
                go.AddComponent(c);
        return go;
    }

    // A renderer with its own blank material.
    public static GameObject Paint(GameObject go)
    {
        MeshRenderer r = go.GetComponent<MeshRenderer>() ?? go.AddComponent<MeshRenderer>();
        // A new Material per call, so painted objects do not share one material.
        r.sharedMaterial = new Material(Shader.Find("Standard"));
        return go;
    }

    /// <summary>
    /// The names here are the ones SceneManager.LoadScene receives in Program.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("Welcome", BuildWelcome);
        Host.RegisterScene("Main", BuildMain);
    }

    public static void RegisterResources()
    {
        foreach (string truck in Trucks)
            TruckPrefab(Host.NewAsset("Truck/" + truck));
        foreach (string trailer in Trailers)
            TrailerPrefab(Host.NewAsset("Trailer/" + trailer));
        foreach (string color in Colors)
            Host.RegisterResource("Truck/Colors/" + color, new Texture2D());
        Host.RegisterResource("PostProfile", new PostProcessingProfile());
        Host.RegisterResource("Cubemap", new Cubemap());
        GameObject tutorial = Host.NewAsset("Tutorial");
        // The tutorial asset carries the Welcome text that Program reads from the tutorial's
        // clone.
        Make(tutorial, "Start/Page1/Shadow/Welcome", typeof(UnityEngine.UI.Text));
    }

    /// <summary>
    /// Uses AddComponent directly rather than Add, so it expects a fresh asset. A second call on
    /// the same object would add duplicate components.
    /// </summary>
    static void TruckPrefab(GameObject t)
    {
        t.AddComponent<Rigidbody>();
        t.AddComponent<RCC_CarControllerV3>();
        t.AddComponent<TruckDamage>();
        Make(t, "Wheel Colliders");
        Make(t, "PlayerTraffic");
        Make(t, "Chassis", typeof(RCC_Chassis));
        Paint(Make(t, "Chassis/Head", typeof(ConfigurableJoint), typeof(Rigidbody)));
        Paint(Make(t, "Chassis/Body"));
        Paint(Make(t, "Chassis/Head/Interior/Interior"));
        Paint(Make(t, "Chassis/Head/Interior/Wheel"));
        Paint(Make(t, "Chassis/Head/Interior/Wiper/Rain"));
        Make(t, "Chassis/Head/Interior/Wiper/Wiper1", typeof(Animator), typeof(WiperAnim)).SetActive(false);
        Make(t, "Chassis/Head/Interior/Wiper/Wiper2", typeof(Animator), typeof(WiperAnim)).SetActive(false);
        Make(t, "Chassis/Head/Upgrade/Top");
        Make(t, "Chassis/Upgrade/Middle");
        Make(t, "Chassis/Upgrade/Bottom");
        Make(t, "Chassis/Shadow");
        Make(t, "Sounds/Stick", typeof(AudioSource));
        Make(t, "Sounds/Blinker", typeof(AudioSource)).SetActive(false);
        Make(t, "Sounds/Reverse", typeof(AudioSource)).SetActive(false);
        Make(t, "Chassis/Lights/HeadLight/Projector", typeof(Projector));
        Paint(Make(t, "Chassis/Lights/HeadLight/Head"));
        // HeadLight already exists from the Projector line above. The loop finds it and hides it
        // together with its Projector and Head children.
        foreach (string light in new[] { "HeadLight", "Brake", "Reverse", "IndicatorLeft", "IndicatorRight" })
            Make(t, "Chassis/Lights/" + light).SetActive(false);
        Make(t, "All Contact Particles");
        Make(t, "All Audio Sources");
        foreach (string wheel in new[] { "FL", "FR", "RL", "RR" })
            Make(t, "Wheel Models/" + wheel);
        Make(t, "Static/ConnectPoint").transform.localPosition = new Vector3(0f, 1.2f, -2f);
        // VehicleCameraController's interior mode places the camera at the truck's child named
        // "CameraPos". Without it, that mode falls back to the truck position plus an offset.
        Make(t, "CameraPos").transform.localPosition = new Vector3(-0.5f, 2.5f, 2f);
    }

    static void TrailerPrefab(GameObject t)
    {
        t.tag = "Trailer";
        t.AddComponent<Rigidbody>();
        t.AddComponent<ConfigurableJoint>();
        t.AddComponent<RCC_TruckTrailer>();
        Make(t, "Wheel Colliders");
        Paint(Make(t, "Chassis/Body"));
        Make(t, "Chassis/Shadow");
        Make(t, "Chassis/Lights/Brake").SetActive(false);
        Make(t, "Chassis/Lights/Reverse").SetActive(false);
        Make(t, "Chassis/Lights/IndicatorLeft").SetActive(false);
        Make(t, "Chassis/Lights/IndicatorRight").SetActive(false);
        // Six wheel models under the trailer, against four on the truck.
        foreach (string wheel in new[] { "LF", "LM", "LR", "RF", "RM", "RR" })
            Make(t, "Wheel Models/" + wheel);
        Make(t, "Static/ConnectPoint").transform.localPosition = new Vector3(0f, 1.2f, 6f);
    }
}

/*
 * Builds small scenes object by object inside Host.Build, then steps frames or calls component
 * methods. The tests cover rain, lightning, tunnels, wipers, the job map and truck preview, the
 * navigation and mirror cameras, rewarded repair, the shop, the material factory, splat swapping,
 * wheel motion and the menu map camera. Helpers build the shared rigs: Sky for the dome and main
 * camera, Weather for the rain rig around a WeatherTs, MapAndPreview for the map and orbit camera,
 * and ShopScene for the Purchaser's panel tree. RenderProbe captures render settings during a
 * camera's render so they can be compared with the values afterwards.
 */
using System;
using DigitalRuby.RainMaker;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class WorldTests : GameTest
{
    const string Wiper = "Truck/Chassis/Head/Interior/Wiper";
    const string Shop = "UI/SettingsPanel/Shop";
    const string Balance = "UI/SettingsPanel/Navigation/Panel/Profile/Panel/Balance";

    /// <summary>
    /// OnPreRender runs only for behaviours on a camera, just before that camera renders. So fog
    /// and ambient hold what that camera saw, and renders counts its renders.
    /// </summary>
    private class RenderProbe : MonoBehaviour
    {
        public int renders;
        public bool fog;
        public Color ambient;

        void OnPreRender()
        {
            renders++;
            fog = RenderSettings.fog;
            ambient = RenderSettings.ambientLight;
        }
    }

    /// <summary>
    /// deltaPosition is the finger's movement since the last frame, which drag, pan and pinch code
    /// reads.
    /// </summary>
    static Touch Moved(float x, float y, float dx, float dy)
    {
        return new Touch { phase = TouchPhase.Moved, position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy) };
    }

    static void Sky()
    {
        Make("Assets/Sky Dome", typeof(TOD_Sky));
        Make("Assets/Sky Dome/Lightning/1");
        Make("Assets/Sky Dome/Lightning/2");
        // The MainCamera tag is what lets Camera.main find this camera.
        Make("Main Camera", typeof(Camera), typeof(VehicleCameraController)).tag = "MainCamera";
    }

    // The job map with its camera, and the truck preview camera orbiting a truck at the given place.
    static OrbitMap MapAndPreview(out MouseOrbit orbit, Vector3 truck)
    {
        OrbitMap map = null;
        MouseOrbit preview = null;
        Host.Build(() =>
        {
            map = Make<OrbitMap>("UI/SettingsPanel/Navigation/Map");
            // The map pans by moving NavCam's local position and zooms through the child camera's
            // field of view.
            map.NavCam = Make("NavCam").transform;
            Make("NavCam/MenuNavCam", typeof(Camera));
            preview = Make<MouseOrbit>("Preview/Camera");
            preview.target = Make("Preview/Truck").transform;
            preview.target.position = truck;
        });
        orbit = preview;
        return map;
    }

    static WeatherTs Weather(Material road)
    {
        WeatherTs w = null;
        Host.Build(() =>
        {
            Sky();
            // Lightning and rain start inactive so the tests can see WeatherTs switch them on.
            Find("Assets/Sky Dome/Lightning").SetActive(false);
            // Two strike clips give the lightning something to pick from for thunder.
            Make("Assets/Rain/Ligtning", typeof(Light), typeof(Ligtning)).GetComponent<Ligtning>().strikeSound = new[] { new AudioClip(), new AudioClip() };
            Make("Assets/Rain", typeof(RainScript)).SetActive(false);
            Make("Truck", typeof(RCC_CarControllerV3));
            Scenes.Paint(Make(Wiper + "/Rain")).SetActive(false);
            Make(Wiper + "/Rain2").SetActive(false);
            Make(Wiper + "/Wiper1", typeof(Animator), typeof(WiperAnim)).SetActive(false);
            Make(Wiper + "/Wiper2", typeof(Animator), typeof(WiperAnim)).SetActive(false);
            w = Make("Weather", typeof(AudioSource), typeof(WeatherTs)).GetComponent<WeatherTs>();
            w.RoadMaterials = new[] { road };
            // Setting min and max to the same value fixes how long the rain lasts.
            w.durationMin = w.durationMax = 1f;
        });
        return w;
    }

    static Purchaser ShopScene()
    {
        Purchaser shop = null;
        Host.Build(() =>
        {
            Make("SDK", typeof(GarletraSDKManager));
            Make(Balance, typeof(Text));
            shop = Make<Purchaser>(Shop);
            // The price label is seeded so the test can see the Purchaser overwrite it.
            Make(Shop + "/Bg/100_coins/Price", typeof(Text)).GetComponent<Text>().text = "100.000";
            Make(Shop + "/Bg/LoadingStore");
            Make(Shop + "/Bg/remove_ads/Restore").SetActive(false);
            Make(Shop + "/Bg/220_coins");
            Make(Shop + "/Bg/450_coins");
            Make(Shop + "/Bg/Error/Text", typeof(Text));
            foreach (string b in new[] { "Close", "Try", "CloseError" })
                Make(Shop + "/Bg/Error/" + b);
            Make(Shop + "/Bg/Contacting");
            Make(Shop + "/Bg/Message").SetActive(false);
        });
        // One frame lets the Purchaser's start-up code lay out the panel.
        Host.Frame();
        return shop;
    }

    /// <summary>
    /// Uses activeSelf, the object's own flag, so the answer does not depend on whether its parent
    /// is active.
    /// </summary>
    static bool Active(Transform t, string path)
    {
        return t.Find(path).gameObject.activeSelf;
    }

    // Rain comes at its minute with sky, fog and road changes, and goes after its duration.
    [Fact]
    public void RainStartsAndStops()
    {
        // A known fog distance lets the test check that it is restored when the rain ends.
        RenderSettings.fogEndDistance = 1000f;
        Material road = new Material(Shader.Find("Standard"));
        WeatherTs w = Weather(road);
        Transform wiper = Find(Wiper).transform;
        Transform assets = Find("Assets").transform;
        TOD_Sky sky = assets.Find("Sky Dome").GetComponent<TOD_Sky>();
        // 0.7 is the road's dry gloss.
        Assert.Equal(0.7f, road.GetFloat("_GlossMapScale"));
        // After 1 second there is no rain yet; by 31 seconds it is on. Intensity is random between
        // 0.5 and 1, and fogginess follows it exactly.
        w.rainMinute = 0.05f;
        Host.Seconds(1f);
        Assert.False(Active(assets, "Rain"));
        Host.Seconds(30f);
        Assert.True(Active(assets, "Rain") && Active(assets, "Rain/Ligtning") && Active(assets, "Sky Dome/Lightning"));
        Assert.True(Active(wiper, "Rain") && Active(wiper, "Rain2"));
        float rain = assets.Find("Rain").GetComponent<RainScript>().RainIntensity;
        Assert.InRange(rain, 0.5f, 1f);
        Assert.Equal(rain, sky.Atmosphere.Fogginess);
        Assert.True(RenderSettings.fogEndDistance < 700f);
        Assert.True(road.GetFloat("_GlossMapScale") > 0.8f);
        // 70 more seconds is long enough for the fixed duration to run out.
        Host.Seconds(70f);
        Assert.False(Active(assets, "Rain") || Active(assets, "Sky Dome/Lightning") || Active(wiper, "Rain") || Active(wiper, "Rain2"));
        Assert.Equal(1000f, RenderSettings.fogEndDistance);
        Assert.Equal(0.5f, sky.Clouds.Coverage);
        Assert.Equal(0.7f, road.GetFloat("_GlossMapScale"));
        Assert.Equal(0f, wiper.Find("Rain").GetComponent<MeshRenderer>().sharedMaterial.color.a);
        NoErrors();
    }

    // Rain at 0.8 sets sky, fog, drops and road by the rule; rain 0 puts them back and hides the rain.
    [Fact]
    public void Rain_IntensitySetsSkyFogAndRoad()
    {
        RenderSettings.fogEndDistance = 1000f;
        Material road = new Material(Shader.Find("Standard"));
        WeatherTs w = Weather(road);
        Host.Frame();
        Transform assets = Find("Assets").transform;
        TOD_Sky sky = assets.Find("Sky Dome").GetComponent<TOD_Sky>();
        Material drops = Find(Wiper).transform.Find("Rain").GetComponent<MeshRenderer>().sharedMaterial;
        // From rain 0 to 0.8: fog end goes 1000 to 520, cloud coverage 0.5 to 0.9, atmosphere
        // brightness 1.5 to 1.1, occlusion 0.5 to 0.26, and gloss 0.7 to 0.86. The drops' alpha
        // equals the intensity.
        w.SetRain(0.8f);
        Assert.Equal(0.8f, assets.Find("Rain/Ligtning").GetComponent<Ligtning>().rainIntensity);
        Assert.Equal(0.8f, assets.Find("Rain").GetComponent<RainScript>().RainIntensity);
        Assert.Equal(0.8f, sky.Atmosphere.Fogginess);
        Assert.Equal(0.9f, sky.Clouds.Coverage, 4);
        Assert.Equal(0.52f, sky.Clouds.Attenuation, 4);
        Assert.Equal(1.26f, sky.Clouds.Brightness, 4);
        Assert.Equal(1.1f, sky.Atmosphere.Brightness, 4);
        Assert.Equal(520f, RenderSettings.fogEndDistance, 2);
        Assert.Equal(0.8f, drops.color.a);
        Assert.Equal(0.86f, road.GetFloat("_GlossMapScale"), 4);
        Assert.Equal(0.26f, road.GetFloat("_OcclusionStrength"), 4);
        // Rain and lightning are switched on by hand so SetRain(0) is seen to hide them.
        assets.Find("Rain").gameObject.SetActive(true);
        assets.Find("Sky Dome/Lightning").gameObject.SetActive(true);
        Host.Frame();
        w.SetRain(0f);
        Assert.Equal(0.5f, sky.Clouds.Coverage);
        Assert.Equal(1.5f, sky.Atmosphere.Brightness);
        Assert.Equal(1000f, RenderSettings.fogEndDistance);
        Assert.Equal(0.5f, road.GetFloat("_OcclusionStrength"));
        Assert.Equal(0f, drops.color.a);
        Assert.False(Active(assets, "Rain") || Active(assets, "Rain/Ligtning") || Active(assets, "Sky Dome/Lightning"));
        NoErrors();
    }

    // Lightning strikes on its count only in heavy rain, flashes the sky, clears, and thunders after a strike only.
    [Theory]
    [InlineData(0.8f, true)]
    [InlineData(0.3f, false)]
    public void Lightning_StrikesOnlyInHeavyRain(float rain, bool strikes)
    {
        Ligtning l = null;
        Host.Build(() =>
        {
            Sky();
            l = Make("Assets/Rain/Ligtning", typeof(Light), typeof(Ligtning)).GetComponent<Ligtning>();
            l.strikeSound = new[] { new AudioClip(), new AudioClip() };
            // With lastStrike at 14, a strike is due within the 110 frames, but only if the rain
            // is heavy enough.
            l.lastStrike = 14f;
            l.rainIntensity = rain;
            l.GetComponent<Light>().enabled = false;
        });
        TOD_Sky sky = Find("Assets/Sky Dome").GetComponent<TOD_Sky>();
        sky.Atmosphere.Brightness = 1.2f;
        bool flash = false;
        for (int i = 0; i < 110; i++)
        {
            Host.Frame();
            // A flash is the light being on with sky brightness at 2, both in the same frame.
            flash |= l.GetComponent<Light>().enabled && sky.Atmosphere.Brightness == 2f;
        }
        Assert.Equal(strikes, l.striking);
        Assert.Equal(strikes, flash);
        Host.Seconds(3f);
        Assert.False(l.striking || l.GetComponent<Light>().enabled);
        // After the strike clears, the brightness returns to the 1.2 set before it, not to a fixed
        // value.
        Assert.Equal(1.2f, sky.Atmosphere.Brightness);
        AudioSource thunder = l.GetComponent<AudioSource>();
        Assert.Equal(strikes, thunder.isPlaying);
        if (strikes)
        {
            Assert.False(Shown("Assets/Sky Dome/Lightning/1"));
            Assert.False(Shown("Assets/Sky Dome/Lightning/2"));
            Assert.Contains(thunder.clip, l.strikeSound);
            Assert.Equal(1f, thunder.volume);
        }
        NoErrors();
    }

    // A tunnel stops the rain while the player is inside, other traffic does not.
    [Fact]
    public void Tunnel_StopsRainForThePlayerOnly()
    {
        RainScript rain = Make<RainScript>("Assets/Rain");
        TunnelEnterExit tunnel = Make<TunnelEnterExit>("Tunnel");
        Collider player = Make<BoxCollider>("Truck");
        player.tag = "Player";
        Collider car = Make<BoxCollider>("Car");
        car.tag = "PlayerTraffic";
        // SendMessage calls the trigger handlers directly, without physics. Only the collider
        // tagged Player toggles the rain.
        tunnel.SendMessage("OnTriggerEnter", car);
        Assert.True(rain.enabled);
        tunnel.SendMessage("OnTriggerEnter", player);
        Assert.False(rain.enabled);
        tunnel.SendMessage("OnTriggerExit", car);
        Assert.False(rain.enabled);
        tunnel.SendMessage("OnTriggerExit", player);
        Assert.True(rain.enabled);
        NoErrors();
    }

    // Wiper speed 1, 2, 0, 1: wipers on slow, fast, off and slow again, with their sound.
    [Fact]
    public void Wipers_SlowFastOff()
    {
        WeatherTs w = Weather(new Material(Shader.Find("Standard")));
        Transform wiper = Find(Wiper).transform;
        Animator a1 = wiper.Find("Wiper1").GetComponent<Animator>(), a2 = wiper.Find("Wiper2").GetComponent<Animator>();
        AudioSource sound = w.GetComponent<AudioSource>();
        w.wiperSpeed = 1;
        Host.Seconds(1.1f);
        Assert.True(Active(wiper, "Wiper1") && Active(wiper, "Wiper2") && sound.isPlaying);
        // Speed 1 sets both animators and the sound pitch to 0.7; speed 2 sets them to 1.
        Assert.Equal(new[] { 0.7f, 0.7f, 0.7f }, new[] { a1.speed, a2.speed, sound.pitch });
        w.wiperSpeed = 2;
        Host.Seconds(1f);
        Assert.Equal(new[] { 1f, 1f, 1f }, new[] { a1.speed, a2.speed, sound.pitch });
        w.wiperSpeed = 0;
        Host.Seconds(1f);
        // Speed 0 hides the wipers, stops the sound and sets the animators to speed 0.
        Assert.False(Active(wiper, "Wiper1") || Active(wiper, "Wiper2") || sound.isPlaying);
        Assert.Equal(new[] { 0f, 0f }, new[] { a1.speed, a2.speed });
        w.wiperSpeed = 1;
        Host.Seconds(1f);
        Assert.True(Active(wiper, "Wiper1") && sound.isPlaying);
        Assert.Equal(0.7f, a1.speed);
        NoErrors();
    }

    // A drag pans the job map and turns the truck preview; a pinch zooms the map.
    [Fact]
    public void MapPansAndZoomsPreviewOrbits()
    {
        MouseOrbit orbit;
        OrbitMap map = MapAndPreview(out orbit, new Vector3(10f, 0f, 0f));
        Camera navCam = Find("NavCam/MenuNavCam").GetComponent<Camera>();
        // The map starts at (1039, -1065) with a 70-degree field of view.
        Near(new Vector3(1039f, -1065f, 0f), map.NavCam.localPosition);
        Assert.Equal(70f, navCam.fieldOfView);
        map.OnPointerDown(null);
        Host.SetTouches(Moved(0f, 0f, 10f, -5f));
        Host.Frame();
        // A drag of (10, -5) moves NavCam by (-20, +10): twice the drag, in the opposite
        // direction.
        Near(new Vector3(1019f, -1055f, 0f), map.NavCam.localPosition);
        Near(new Vector3(12f, 24f, 0f), orbit.transform.eulerAngles);
        // The orbit keeps a distance of √26 from the truck at (10, 0, 0).
        Assert.Equal(Mathf.Sqrt(26f), Vector3.Distance(orbit.transform.position, orbit.target.position), 3);
        Host.SetTouches(Moved(0f, 0f, -10f, 0f), Moved(100f, 0f, 10f, 0f));
        Host.Frame();
        // The fingers' gap grows from 80 to 100, and the field of view drops by 12, from 70 to 58.
        // The pinch does not pan the map or turn the preview.
        Assert.Equal(58f, navCam.fieldOfView, 3);
        Near(new Vector3(1019f, -1055f, 0f), map.NavCam.localPosition);
        Near(new Vector3(12f, 24f, 0f), orbit.transform.eulerAngles);
        NoErrors();
    }

    // Map pan limits follow the zoom, a released map ignores drags, and the preview pitch stops at 80.
    [Fact]
    public void OrbitMap_LimitsAndRelease()
    {
        MouseOrbit orbit;
        OrbitMap map = MapAndPreview(out orbit, Vector3.zero);
        map.OnPointerDown(null);
        Host.SetTouches(Moved(0f, 0f, 300f, -100f));
        Host.Frame();
        // Unclamped, the drag would reach (439, -865); the limits hold NavCam at (510, -925). The
        // preview pitch stops at 80.
        Near(new Vector3(510f, -925f, 0f), map.NavCam.localPosition);
        Assert.Equal(80f, orbit.transform.eulerAngles.x, 3);
        Host.SetTouches(Moved(0f, 0f, -10f, 0f), Moved(600f, 0f, 500f, 0f));
        Host.Frame();
        // The fingers' gap grows from 90 to 600, and the zoom stops at 40.
        Assert.Equal(40f, Find("NavCam/MenuNavCam").GetComponent<Camera>().fieldOfView);
        map.OnPointerUp(null);
        // After release, drags are ignored.
        Host.SetTouches(Moved(0f, 0f, 50f, 50f));
        Host.Frame();
        Near(new Vector3(510f, -925f, 0f), map.NavCam.localPosition);
        map.OnPointerDown(null);
        // Touching again replays the held (50, 50) drag, giving a move of (-100, -100). Reaching
        // 410 shows that at 40 degrees the limit is wider than the 510 stop seen at 70 degrees.
        Host.Frame();
        Near(new Vector3(410f, -1025f, 0f), map.NavCam.localPosition);
        NoErrors();
    }

    // The navigation camera follows the truck from above; the mirror renders 20 times a second while on.
    [Fact]
    public void NavigationFollowsMirrorRendersOnTimer()
    {
        Transform truck = null;
        Camera nav = null;
        RenderProbe mirror = null;
        Host.Build(() =>
        {
            truck = Make("Truck", typeof(RCC_CarControllerV3)).transform;
            truck.position = new Vector3(100f, 0f, 200f);
            nav = Make("UI/DashBoard/NavCam", typeof(Camera), typeof(NavigationCamera)).GetComponent<Camera>();
            mirror = Make("Truck/Mirror", typeof(Camera), typeof(MirrorCamera), typeof(RenderProbe)).GetComponent<RenderProbe>();
        });
        Host.Frame();
        // The navigation camera sits 70 units above and 80 behind the truck.
        Near(new Vector3(100f, 70f, 120f), nav.transform.position);
        truck.position = Vector3.zero;
        Host.Seconds(1f);
        Near(new Vector3(0f, 70f, -80f), nav.transform.position);
        // 21 renders after one frame and one second. The count stays the same while the mirror is
        // inactive and reaches 42 after another second on.
        Assert.Equal(21, mirror.renders);
        mirror.gameObject.SetActive(false);
        Host.Seconds(1f);
        Assert.Equal(21, mirror.renders);
        mirror.gameObject.SetActive(true);
        Host.Seconds(1f);
        Assert.Equal(42, mirror.renders);
        NoErrors();
    }

    // A rewarded video asked for "Repair" repairs the truck for free.
    [Fact]
    public void RewardedVideoRepairsForFree()
    {
        Prefs.TruckDamage = 0.6f;
        Host.Build(() =>
        {
            Make("SDK", typeof(GarletraSDKManager));
            Make("Assets/Ads/RewardedVideo", typeof(RewardedAdsManager));
            Make("Station", typeof(RepairAndGas));
            Make("UI/RepairGas/Bg");
            Make("UI/DashBoard/TruckDamage/Radial", typeof(Image)).GetComponent<Image>().fillAmount = 0.6f;
            Make("UI/DashBoard/TruckDamage/Message/Image/Text", typeof(Text));
            Make("UI/DashBoard/TruckDamage/Message").SetActive(false);
        });
        RewardedAdsManager ads = Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>();
        ads.type = "Repair";
        ads.ShowAd();
        Assert.Equal(1f, Prefs.TruckDamage);
        // The balance stays at 10000, so the repair cost nothing.
        Assert.Equal(10000f, Prefs.Money);
        Assert.Equal(1f, Fill("UI/DashBoard/TruckDamage/Radial"));
        Assert.False(Shown("UI/RepairGas"));
        NoErrors();
    }

    // The shop opens with the ad offer text and only the video pack; watching it gives 1000.
    [Fact]
    public void ShopVideoPackGivesThousand()
    {
        Purchaser shop = ShopScene();
        Transform bg = shop.transform.Find("Bg");
        Assert.Equal("观看广告获得1000欧元", Text(Shop + "/Bg/100_coins/Price"));
        Assert.False(Active(bg, "LoadingStore") || Active(bg, "remove_ads") || Active(bg, "220_coins") || Active(bg, "450_coins"));
        Assert.False(Active(bg, "Error"));
        Assert.True(Active(bg, "100_coins") && Active(bg, "remove_ads/Restore"));
        shop.Coins100();
        // Watching the video adds 1000 to the 10000 balance.
        Assert.Equal(11000f, Prefs.Money);
        Assert.Equal("€ 11,000", Text(Balance));
        Assert.True(Active(bg, "Message"));
        NoErrors();
    }

    // The coin packs add 220000 and 450000 and show the new balance; store errors offer Try only on init.
    [Fact]
    public void Shop_PacksAndErrors()
    {
        Purchaser shop = ShopScene();
        Transform bg = shop.transform.Find("Bg");
        Prefs.Money = 500f;
        // 500 + 220000 gives 220,500; adding 450000 gives 670,500.
        shop.Coins220();
        Assert.Equal("€ 220,500", Text(Balance));
        shop.Coins450();
        Assert.Equal(670500f, Prefs.Money);
        Assert.Equal("€ 670,500", Text(Balance));
        shop.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
        Assert.Equal("Error Initializing Store", Text(Shop + "/Bg/Error/Text"));
        // An init failure offers Close and Try. A purchase failure offers CloseError instead.
        Assert.True(Active(bg, "Error") && Active(bg, "Error/Close") && Active(bg, "Error/Try"));
        Assert.False(Active(bg, "Error/CloseError") || Active(bg, "Contacting"));
        shop.OnPurchaseFailed(new Product(), PurchaseFailureReason.Unknown);
        Assert.Equal("Error purchasing \r\n\r\n Reason : Unknown", Text(Shop + "/Bg/Error/Text"));
        Assert.False(Active(bg, "Error/Close") || Active(bg, "Error/Try"));
        Assert.True(Active(bg, "Error/CloseError"));
        NoErrors();
    }

    // One material per shader name, named after it; an unknown shader throws; Dispose frees them.
    [Fact]
    public void MaterialFactoryOnePerShader()
    {
        MaterialFactory factory = new MaterialFactory();
        Material bloom = factory.Get("Hidden/Post FX/Bloom");
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        // The name is "PostFX - " followed by the shader path's last segment; the path "Standard"
        // gives "PostFX - Standard".
        Assert.Equal("PostFX - Bloom", bloom.name);
        Assert.Equal(HideFlags.DontSave, bloom.hideFlags);
        Assert.Equal("PostFX - Standard", factory.Get("Standard").name);
        ArgumentException e = Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Missing"));
        Assert.Equal("Shader not found (Hidden/Missing)", e.Message);
        factory.Dispose();
        Host.Frame();
        // Unity's bool check on a destroyed object is false, so Dispose destroyed the cached
        // material. The next Get builds a new one.
        Assert.False(bloom);
        Material again = factory.Get("Hidden/Post FX/Bloom");
        Assert.NotSame(bloom, again);
        Assert.True(again);
    }

    // Ground on layer 10 with a splat shows its splat materials while touched, grass after.
    [Fact]
    public void SplatSwapsAndBack()
    {
        Material grass = new Material(Shader.Find("Standard")), mud = new Material(Shader.Find("Standard"));
        CheckSplat wheel = Make<CheckSplat>("Truck/Wheel");
        wheel.grass = grass;
        GameObject ground = Make("Ground", typeof(MeshRenderer), typeof(SplatChange), typeof(BoxCollider));
        ground.layer = 10;
        MeshRenderer r = ground.GetComponent<MeshRenderer>();
        r.sharedMaterial = grass;
        ground.GetComponent<SplatChange>().materials = new[] { mud };
        // Entering a layer-10 ground that has a SplatChange swaps in its materials, and exiting
        // restores the wheel's grass material.
        wheel.SendMessage("OnTriggerEnter", ground.GetComponent<Collider>());
        Assert.Equal(new[] { mud }, r.sharedMaterials);
        wheel.SendMessage("OnTriggerExit", ground.GetComponent<Collider>());
        Assert.Equal(new[] { grass }, r.sharedMaterials);
        NoErrors();
    }

    // Only layer 10 objects with a SplatChange are swapped.
    [Fact]
    public void Splat_OnlyLayer10WithSplatChange()
    {
        Material grass = new Material(Shader.Find("Standard")), mud = new Material(Shader.Find("Standard"));
        CheckSplat wheel = Make<CheckSplat>("Truck/Wheel");
        // The wheel's grass is set to mud, so any swap, even one undone on exit, would leave mud
        // behind. Keeping grass proves neither object was touched.
        wheel.grass = mud;
        MeshRenderer road = Make<MeshRenderer>("Road");
        road.gameObject.AddComponent<SplatChange>().materials = new[] { mud };
        MeshRenderer rock = Make<MeshRenderer>("Rock");
        rock.gameObject.layer = 10;
        road.sharedMaterial = rock.sharedMaterial = grass;
        foreach (MeshRenderer r in new[] { road, rock })
        {
            Collider c = r.gameObject.AddComponent<BoxCollider>();
            wheel.SendMessage("OnTriggerEnter", c);
            wheel.SendMessage("OnTriggerExit", c);
            Assert.Same(grass, r.sharedMaterial);
        }
        NoErrors();
    }

    // The up arrow spins the wheel forward and its own material gets the clamped _MotionAmount.
    [Fact]
    public void WheelMotionAmount()
    {
        ExampleWheelController wheel = null;
        Material shared = new Material(Shader.Find("Standard"));
        Host.Build(() =>
        {
            wheel = Make("Wheel", typeof(Rigidbody), typeof(ExampleWheelController)).GetComponent<ExampleWheelController>();
            wheel.acceleration = 100f;
            wheel.motionVectorRenderer = Make<MeshRenderer>("Wheel/Tyre");
            wheel.motionVectorRenderer.sharedMaterial = shared;
        });
        Host.SetKey(KeyCode.UpArrow, true);
        Host.Frames(5);
        Rigidbody body = wheel.GetComponent<Rigidbody>();
        // At acceleration 100, angular velocity falls by 2 per frame: -10 after 5 frames and -40
        // after 20.
        Assert.Equal(-10f, body.angularVelocity.x, 3);
        Material own = wheel.motionVectorRenderer.sharedMaterial;
        // The wheel works on its own material copy, so the shared material keeps _MotionAmount 0.
        Assert.NotSame(shared, own);
        Assert.Equal(0.1f, own.GetFloat("_MotionAmount"), 4);
        Assert.Equal(0f, shared.GetFloat("_MotionAmount"));
        Host.Frames(15);
        Assert.Equal(-40f, body.angularVelocity.x, 3);
        // -10 gives 0.1, but -40 is clamped at 0.25.
        Assert.Equal(0.25f, own.GetFloat("_MotionAmount"), 4);
        Host.SetKey(KeyCode.UpArrow, false);
        Host.SetKey(KeyCode.DownArrow, true);
        Host.Frames(30);
        // 30 frames of down arrow bring the speed from -40 to +20, and the amount flips sign to
        // -0.2.
        Assert.Equal(-0.2f, own.GetFloat("_MotionAmount"), 4);
        NoErrors();
    }

    // The menu map camera renders without fog in its own ambient colour, then puts both back.
    [Fact]
    public void MenuMapCameraSwapsFogAndAmbient()
    {
        Color day = new Color(0.5f, 0.4f, 0.3f, 1f), map = new Color(1f, 1f, 1f, 1f);
        RenderSettings.fog = true;
        RenderSettings.ambientLight = day;
        Camera cam = Make("NavCam/MenuNavCam", typeof(Camera), typeof(MenuNavigationCamera), typeof(RenderProbe)).GetComponent<Camera>();
        cam.GetComponent<MenuNavigationCamera>().bcolor = map;
        cam.Render();
        RenderProbe seen = cam.GetComponent<RenderProbe>();
        // During the render, fog is off and the ambient light is the map colour. Afterwards both
        // are back, and ambientSkyColor also reads the day colour.
        Assert.False(seen.fog);
        Assert.Equal(map, seen.ambient);
        Assert.True(RenderSettings.fog);
        Assert.Equal(day, RenderSettings.ambientLight);
        Assert.Equal(day, RenderSettings.ambientSkyColor);
        NoErrors();
    }
}

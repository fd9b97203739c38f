/*
 * Builds the static welcome-screen scene: Awake spawns the saved truck and trailer under "Bg",
 * strips their driving, physics and sound parts and adds spin animators to selected wheels. It
 * also seeds first-run PlayerPrefs, sizes the render texture from the stored resolution and fills
 * the header UI. SetUpgrade repaints the truck and rebuilds its accessory slots, so it must run
 * after Awake has set the truck field. Start activates Google Play Games, prompts guests for a
 * name and calls SetQuality for named players. SetQuality picks a quality tier from a device score
 * once and then applies the bloom and colour-grading flags to the post-processing profile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.PostProcessing;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using eageramoeba.DeviceRating;
using Stores;

public class WelcomeInit : MonoBehaviour
{

  /// <summary>
  /// Animator controller added to the chosen truck and trailer wheels so they turn while the truck
  /// stands still.
  /// </summary>
  public RuntimeAnimatorController spin;
  /// <summary>
  /// Sized in Awake to half the stored screen width and half of the stored height minus 240 pixels.
  /// </summary>
  public RenderTexture rt;

  /// <summary>
  /// Set in Awake and read by SetUpgrade, which throws if called before the truck exists.
  /// </summary>
  GameObject truck;
  public GameObject user;
  public Sprite selected;
  IScore localUserScore;

  /// <summary>
  /// When true, Start skips the Play Games setup and only polls for the profile image on Android.
  /// </summary>
  public bool IsTrue = false;
  string lastLeaderBoard = "Me";

  private void Awake()
  {

    AudioListener.volume = Prefs.Audio;

    truck = Instantiate(Resources.Load("Truck/" + Prefs.CurrentTruck), GameObject.Find("Bg").transform) as GameObject;

    // Destroy only takes effect at the end of the frame, so the body is made kinematic first and
    // cannot fall while its Rigidbody still exists.
    truck.GetComponent<Rigidbody>().isKinematic = true;

    Destroy(truck.transform.Find("Wheel Colliders").gameObject);
    Destroy(truck.GetComponent<RCC_CarControllerV3>());
    Destroy(truck.GetComponent<TruckDamage>());
    Destroy(truck.GetComponent<Rigidbody>());
    Destroy(truck.transform.Find("PlayerTraffic").gameObject);
    Destroy(truck.transform.Find("Chassis/Head").Find("Interior").gameObject);
    Destroy(truck.transform.Find("Chassis").GetComponent<RCC_Chassis>());
    Destroy(truck.transform.Find("Chassis/Head").GetComponent<ConfigurableJoint>());
    Destroy(truck.transform.Find("Chassis/Head").GetComponent<Rigidbody>());
    Destroy(truck.transform.Find("Sounds").gameObject);
    Destroy(truck.transform.Find("All Contact Particles").gameObject);
    Destroy(truck.transform.Find("All Audio Sources").gameObject);

    // Only the wheels named FL and RL get the spin animator; the other wheel models stay still.
    foreach (Transform child in truck.transform.Find("Wheel Models"))
    {
      if (child.name == "FL" || child.name == "RL")
      {
        child.gameObject.AddComponent<Animator>();
        child.gameObject.GetComponent<Animator>().runtimeAnimatorController = spin;
      }
    }



    string currentJob = Prefs.Job.Name;



    // An empty job name falls back to the "Container" trailer prefab.
    GameObject trailer = Instantiate(Resources.Load("Trailer/" + (currentJob == string.Empty ? "Container" : currentJob)), GameObject.Find("Bg").transform) as GameObject;

    Destroy(trailer.transform.Find("Wheel Colliders").gameObject);
    trailer.GetComponent<Rigidbody>().isKinematic = true;

    Destroy(trailer.GetComponent<RCC_TruckTrailer>());
    Destroy(trailer.GetComponent<ConfigurableJoint>());
    Destroy(trailer.GetComponent<Rigidbody>());

    // The truck point is read in world space, but the trailer point in the trailer's local space.
    Vector3 truckConnectPoint = truck.transform.Find("Static/ConnectPoint").position;
    Vector3 trailerConnectPoint = trailer.transform.Find("Static/ConnectPoint").localPosition;

    // Puts the trailer at the truck's hitch, offset by the trailer's own hitch height and depth
    // turned by the trailer's yaw minus 180 degrees.
    trailer.transform.position = truckConnectPoint + Quaternion.Euler(0,
        trailer.transform.eulerAngles.y - 180, 0) * new Vector3(0, Mathf.Abs(trailerConnectPoint.y), trailerConnectPoint.z);

    // Keeps only the z of that result in Bg's space, so the trailer stays centred and at Bg's
    // height and only moves back and forth.
    trailer.transform.localPosition = new Vector3(0, 0, trailer.transform.localPosition.z);


    foreach (Transform child in trailer.transform.Find("Wheel Models"))
    {
      if (child.name == "LF" || child.name == "LM" || child.name == "LR")
      {
        child.gameObject.AddComponent<Animator>();
        child.gameObject.GetComponent<Animator>().runtimeAnimatorController = spin;
      }
    }

    // A stored width of 0 marks the first run; the native screen size is saved once and every
    // later launch reuses it.
    if (PlayerPrefs.GetInt("width", 0) == 0)
    {
      PlayerPrefs.SetInt("width", Screen.width);
      PlayerPrefs.SetInt("height", Screen.height);

      // Default colour names stored once per truck under two key prefixes, on the first run only.
      PlayerPrefs.SetString("sdm33433clrmrikelm" + "Renault", "Yellow");
      PlayerPrefs.SetString("sdm33433clrmrikelm" + "Daf", "Orange");
      PlayerPrefs.SetString("sdm33433clrmrikelm" + "Iveco", "Red");
      PlayerPrefs.SetString("sdm33433clrmrikelm" + "Volvo", "Red");
      PlayerPrefs.SetString("sdm33433clrmrikelm" + "Ford", "Green");
      PlayerPrefs.SetString("sdm33433clrmrikelm" + "Mercedes", "Grey");
      PlayerPrefs.SetString("sdm33433clrmrikelm" + "Scania", "Blue");


      PlayerPrefs.SetString("sdm33433clrmrikelb" + "m" + "Renault", "Yellow");
      PlayerPrefs.SetString("sdm33433clrmrikelb" + "m" + "Daf", "Orange");
      PlayerPrefs.SetString("sdm33433clrmrikelb" + "m" + "Iveco", "Red");
      PlayerPrefs.SetString("sdm33433clrmrikelb" + "m" + "Volvo", "Red");
      PlayerPrefs.SetString("sdm33433clrmrikelb" + "m" + "Ford", "Green");
      PlayerPrefs.SetString("sdm33433clrmrikelb" + "m" + "Mercedes", "Grey");
      PlayerPrefs.SetString("sdm33433clrmrikelb" + "m" + "Scania", "Blue");
    }



    // Always uses the saved values in full screen, so a later change of the device's native size
    // is ignored.
    Screen.SetResolution(PlayerPrefs.GetInt("width"), PlayerPrefs.GetInt("height"), true);

    // For a stored 1920 by 1080 screen this gives 960 by 420, because (1080 - 240) * 0.5 = 420.
    int width = (int)(PlayerPrefs.GetInt("width") * 0.5f);
    int height = (int)((PlayerPrefs.GetInt("height") - 240) * 0.5f);

    rt.width = width;
    rt.height = height;



    GameObject.Find("UI/Header/Profile/Name").GetComponent<Text>().text = Prefs.Player;
    GameObject.Find("UI/Header/Profile/LvlVal").GetComponent<Text>().text = Prefs.Level.ToString();

    // GameObject.Find only sees active objects, so the camera is switched off by path and found
    // again through the Bg transform, which also finds inactive children, to switch it back on.
    GameObject.Find("Bg/RenderCam").GetComponent<Camera>().gameObject.SetActive(false);
    GameObject.Find("Bg").transform.Find("RenderCam").GetComponent<Camera>().gameObject.SetActive(true);

    // Forces one immediate render of this camera.
    GameObject.Find("Bg/RenderCam").GetComponent<Camera>().Render();

    // Restores normal time and sets the physics step from the RCC settings, in case a previous
    // scene changed them.
    Time.timeScale = 1;
    Time.fixedDeltaTime = RCC_Settings.instance.fixedTimeStep;

    try
    {
      // Any exception from the upgrade setup is swallowed, so the rest of Awake still runs.
      SetUpgrade();
    }
    catch
    { }


    // Shows the signing panel when the player is not signed in to the social platform.
    if (!Social.localUser.authenticated)
      GameObject.Find("UI").transform.Find("Signing").gameObject.SetActive(true);

    if (PlayerPrefs.GetInt("IsQualitySet", 0) == 0)
    {
      // Before quality has been chosen, the panel's image is also turned on; Start hides the whole
      // panel again when Play Games is set up.
      GameObject.Find("UI").transform.Find("Signing").GetComponent<Image>().enabled = true;
    }


  }

  /// <summary>
  /// Applies the saved colours and accessory items to the display truck; the three item slots
  /// follow the same clear-then-instantiate steps.
  /// </summary>
  public void SetUpgrade()
  {
    string currentTruck = Prefs.CurrentTruck;

    // Different colours give the body its own material instance, because Renderer.material copies
    // the material before the body texture is changed.
    if (Prefs.TruckBottomColor != Prefs.TruckTopColor)
    {
      // "Grey" means no detail texture, so the map is cleared instead of loaded.
      if (Prefs.TruckBottomColor != "Grey")
      {

        truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap",
            Resources.Load("Truck/Colors/" + Prefs.TruckBottomColor) as Texture);


      }
      else
      {

        truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", null);
      }
    }
    else
    {

      // Equal colours make the body share the head's material, so the head change below recolours
      // both.
      truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial = truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial;

    }

    // Editing sharedMaterial changes the asset itself, so every renderer using that material picks
    // up the new top colour.
    if (Prefs.TruckTopColor != "Grey")
    {

      truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetTexture("_DetailAlbedoMap",
          Resources.Load("Truck/Colors/" + Prefs.TruckTopColor) as Texture);


    }
    else
    {

      truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetTexture("_DetailAlbedoMap", null);
    }


    // Item 0 means an empty slot; other values name a prefab under Truck/Upgrade/Middle.
    if (Prefs.TruckMiddleItem != 0)
    {
      int item = Prefs.TruckMiddleItem;

      // Old children are only removed at the end of the frame, so they still exist next to the new
      // one until then.
      foreach (Transform child in truck.transform.Find("Chassis/Upgrade/Middle"))
      {
        Destroy(child.gameObject);
      }

      GameObject middle = Instantiate(Resources.Load("Truck/Upgrade/Middle/" + item), truck.transform.Find("Chassis/Upgrade/Middle")) as GameObject;

      // The first entry matching both truck and item sets the placement; with no match the prefab
      // keeps its own local transform.
      foreach (Custom.UpgradePos t in Custom.MiddleItemsPos)
      {
        if (currentTruck == t.truck && item == t.item)
        {
          middle.transform.localPosition = t.pos;
          middle.transform.localRotation = Quaternion.Euler(t.rot);
          middle.transform.localScale = t.scale;
          break;
        }
      }
    }
    else
    {
      foreach (Transform child in truck.transform.Find("Chassis/Upgrade/Middle"))
      {
        Destroy(child.gameObject);
      }
    }

    // Same steps as the middle slot, with the bottom prefabs and BottomItemsPos.
    if (Prefs.TruckBottomItem != 0)
    {
      int item = Prefs.TruckBottomItem;

      foreach (Transform child in truck.transform.Find("Chassis/Upgrade/Bottom"))
      {
        Destroy(child.gameObject);
      }

      GameObject bottom = Instantiate(Resources.Load("Truck/Upgrade/Bottom/" + item), truck.transform.Find("Chassis/Upgrade/Bottom")) as GameObject;

      foreach (Custom.UpgradePos t in Custom.BottomItemsPos)
      {
        if (currentTruck == t.truck && item == t.item)
        {
          bottom.transform.localPosition = t.pos;
          bottom.transform.localRotation = Quaternion.Euler(t.rot);
          bottom.transform.localScale = t.scale;
          break;
        }
      }
    }
    else
    {
      foreach (Transform child in truck.transform.Find("Chassis/Upgrade/Bottom"))
      {
        Destroy(child.gameObject);
      }
    }

    // Same steps again, but the top slot sits under the head instead of the chassis.
    if (Prefs.TruckTopItem != 0)
    {
      int item = Prefs.TruckTopItem;

      foreach (Transform child in truck.transform.Find("Chassis/Head/Upgrade/Top"))
      {
        Destroy(child.gameObject);
      }

      GameObject top = Instantiate(Resources.Load("Truck/Upgrade/Top/" + item), truck.transform.Find("Chassis/Head/Upgrade/Top")) as GameObject;

      foreach (Custom.UpgradePos t in Custom.TopItemsPos)
      {
        if (currentTruck == t.truck && item == t.item)
        {
          top.transform.localPosition = t.pos;
          top.transform.localRotation = Quaternion.Euler(t.rot);
          top.transform.localScale = t.scale;
          break;
        }
      }
    }
    else
    {
      foreach (Transform child in truck.transform.Find("Chassis/Head/Upgrade/Top"))
      {
        Destroy(child.gameObject);
      }
    }
  }

  /// <summary>
  /// Runs detection only while IsQualitySet is 0; after that only the stored flags are applied to
  /// the profile.
  /// </summary>
  public void SetQuality()
  {
    if (PlayerPrefs.GetInt("IsQualitySet", 0) == 0)
    {
      try
      {
        // Detection and scoring come from DeviceRating; any failure in this branch is swallowed,
        // and neither flag is then set.
        transform.GetComponent<DeviceRating>().DetectScore();

        float totalScore = transform.GetComponent<DeviceRating>().totalScore;
        // A score of exactly 12 matches this first branch; any score above 15 is high.
        if (totalScore <= 12)
        {
          // Low turns off both effects and the post-processing component and stores "qlty" 0.
          Prefs.Bloom = false;
          Prefs.ColorGrading = false;
          GetComponent<PostProcessingBehaviour>().enabled = false;
          Prefs.Quality = "Low";
          PlayerPrefs.SetInt("qlty", 0);
          Prefs.Shadows = "Off";

          GameObject.Find("UI").transform.Find("Quality/Bg/Low/Green").gameObject.SetActive(true);
          GameObject.Find("UI").transform.Find("Quality/Bg/Text").GetComponent<Text>().text = "Quality set to low by your device score.";
        }
        else if (totalScore >= 12 && totalScore <= 15)
        {
          // For example a score of 14 lands here, giving "qlty" 1 with both effects on and shadows
          // off.
          Prefs.Bloom = true;
          Prefs.ColorGrading = true;

          PlayerPrefs.SetInt("qlty", 1);
          GetComponent<PostProcessingBehaviour>().enabled = true;
          Prefs.Quality = "Medium";
          Prefs.Shadows = "Off";

          GameObject.Find("UI").transform.Find("Quality/Bg/Medium/Green").gameObject.SetActive(true);
          GameObject.Find("UI").transform.Find("Quality/Bg/Text").GetComponent<Text>().text = "Quality set to medium by your device score.";
        }
        else if (totalScore > 15)
        {
          Prefs.Bloom = true;
          Prefs.ColorGrading = true;
          GetComponent<PostProcessingBehaviour>().enabled = true;
          Prefs.Quality = "High";
          Prefs.Shadows = "On";

          GameObject.Find("UI").transform.Find("Quality/Bg/High/Green").gameObject.SetActive(true);
          GameObject.Find("UI").transform.Find("Quality/Bg/Text").GetComponent<Text>().text = "Quality set to high by your device score.";
          PlayerPrefs.SetInt("qlty", 2);
        }

        GameObject.Find("UI").transform.Find("Quality").gameObject.SetActive(true);


        // Both flags are set, so the second branch below never runs after a fresh detection.
        PlayerPrefs.SetInt("IsQualitySet", 1);
        PlayerPrefs.SetInt("IsQualitySet1", 1);

        // Outside Android "qlty" is forced to 2, whatever tier was shown.
        if (Application.platform != RuntimePlatform.Android)
        {
          PlayerPrefs.SetInt("qlty", 2);
        }
      }
      catch
      { }

    }
    else if (PlayerPrefs.GetInt("IsQualitySet1", 0) == 0)
    {

      // Reached only when IsQualitySet is 1 but IsQualitySet1 is 0; it recalculates "qlty" without
      // touching the UI or shadows.
      transform.GetComponent<DeviceRating>().DetectScore();

      float totalScore = transform.GetComponent<DeviceRating>().totalScore;

      if (totalScore <= 12)
      {
        PlayerPrefs.SetInt("qlty", 0);
      }
      else if (totalScore >= 12 && totalScore <= 15)
      {
        PlayerPrefs.SetInt("qlty", 1);
      }
      else if (totalScore > 15)
      {
        PlayerPrefs.SetInt("qlty", 2);
      }

      // Bloom is switched on whenever colour grading is on, but is never switched off here.
      if (Prefs.ColorGrading)
        Prefs.Bloom = true;



      PlayerPrefs.SetInt("IsQualitySet1", 1);
    }


    // Runs on every call, so the profile always matches the current Prefs flags.
    if (Prefs.ColorGrading)
      GetComponent<PostProcessingBehaviour>().profile.colorGrading.enabled = true;
    else
      GetComponent<PostProcessingBehaviour>().profile.colorGrading.enabled = false;

    if (Prefs.Bloom)
      GetComponent<PostProcessingBehaviour>().profile.bloom.enabled = true;
    else
      GetComponent<PostProcessingBehaviour>().profile.bloom.enabled = false;
  }

  /// <summary>
  /// Hides the leaderboard panel first, then sets up sign-in and the guest name prompt.
  /// </summary>
  void Start()
  {
    Debug.Log("开始了！");

    GameObject.Find("UI/LeaderBoard").SetActive(false);
    if (!IsTrue)
    {
      // Builds the default Play Games client configuration and makes Play Games the active Social
      // platform.
      PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
      PlayGamesPlatform.InitializeInstance(config);

      PlayGamesPlatform.Activate();
      if (!IsTrue)
      {
        string userName = string.Empty;


        if (!IsTrue)
        {
          // The social user name is used below to prefill the guest name field.
          userName = Social.localUser.userName;

          if (Application.platform == RuntimePlatform.Android)
            StartCoroutine(LoadImage());
        } else
        {
          GameObject.Find("UI/LeaderBoard").transform.Find("Loading").gameObject.SetActive(false);
          GameObject.Find("UI/LeaderBoard").transform.Find("Error").gameObject.SetActive(false);
        }

        // A "Guest" player gets the name prompt, with input focus on the field.
        if (Prefs.Player == "Guest")
        {
          GameObject.Find("UI").transform.Find("EnterName").gameObject.SetActive(true);

          if (userName != string.Empty)
            GameObject.Find("UI/EnterName/Bg/InputField").GetComponent<InputField>().text = userName;

          GameObject.Find("UI/EnterName/Bg/InputField").GetComponent<InputField>().Select();
          GameObject.Find("UI/EnterName/Bg/InputField").GetComponent<InputField>().ActivateInputField();
        }
        else
        {
          userName = Prefs.Player;
        }

        // The signing panel shown in Awake is hidden here.
        GameObject.Find("UI").transform.Find("Signing").gameObject.SetActive(false);
      }


    }
    else if (Application.platform == RuntimePlatform.Android)
      StartCoroutine(LoadImage());



    // Guests skip quality setup in Start.
    if (Prefs.Player != "Guest")
      SetQuality();
  }

  public void ChangeLeaderBoard(string leader)
  {
  }

  void LoadLeaderBoard(string type)
  {


  }

  void SetLeaderList(List<string> userIds, IScore[] scores, string userId)
  {
  }

  /// <summary>
  /// Checks every 2 seconds, up to 10 times (about 20 seconds), for the signed-in user's avatar and
  /// shows it in the header.
  /// </summary>
  IEnumerator LoadImage()
  {
    bool isDone = false;


    int i = 0;
    while (!isDone)
    {
      yield return new WaitForSeconds(2);
      i++;

      // The loop stops as soon as an image arrives; otherwise it ends after the tenth check with
      // no change.
      if (Social.localUser.image != null)
      {
        GameObject.Find("UI/Header/Profile/Image/Mask/Img").GetComponent<RawImage>().texture = Social.localUser.image;
        isDone = true;
      }

      if (i >= 10)
        isDone = true;
    }
  }

  /// <summary>
  /// Same polling as LoadImage, but for any profile and target RawImage passed in.
  /// </summary>
  IEnumerator LoadImageLeaderBoard(IUserProfile profile, RawImage image)
  {
    bool isDone = false;


    int j = 0;
    while (!isDone)
    {
      yield return new WaitForSeconds(2);
      j++;

      if (profile.image != null)
      {
        image.texture = profile.image;
        isDone = true;
      }

      if (j >= 10)
        isDone = true;
    }
  }
}

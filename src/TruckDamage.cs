/*
 * Tracks collision damage for a truck or its trailer. Each non-road impact, at most one per
 * three-second cooldown, lowers a radial dashboard gauge for the truck or a stored damage value
 * for the trailer. When the truck gauge empties, the wreck panel shows, the engine stops and the
 * dashboard is flagged; below 0.3 a repair message shows for ten seconds. Truck hits also raise a
 * crash count that is loaded in Start and saved on disable, pause and quit, and reaching 10, 50 or
 * 100 reports an achievement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TruckDamage: MonoBehaviour
{
    /// <summary>
    /// Its fillAmount is the truck's health, from 0 to 1, and its parent holds the Message and
    /// Wreck panels that the other methods look up.
    /// </summary>
    private Image damage;
    /// <summary>
    /// When true, hits lower Prefs.TrailerDamage and show cargo damage instead of touching the
    /// gauge, crash count or achievements.
    /// </summary>
    public bool isTrailer;
    private bool getDamage = true;
    /// <summary>
    /// Never reset, so Wreck runs at most once for this component.
    /// </summary>
    private bool isRescueShowing = false;
    private int layer;
    /// <summary>
    /// Set by ShowEngineMessage, so the repair message appears at most once.
    /// </summary>
    private bool messageShown = false;
    /// <summary>
    /// Becomes false only when all three achievement flags are already 1; the count is then neither
    /// raised nor saved.
    /// </summary>
    private bool countCrashes = true;
    private int crashCount;
    private bool auth;
    private bool isAndroid;
    private void Start()
    {
        // Hits with objects on this layer cost no damage.
        layer = LayerMask.NameToLayer("Road");
        if (GameObject.Find("UI") && GameObject.Find("UI/DashBoard/TruckDamage/Radial"))
        {
            damage = GameObject.Find("UI/DashBoard/TruckDamage/Radial").GetComponent<Image>();
        }
        if (PlayerPrefs.GetInt("ahgjh33d4xgjgr4f") == 1 && PlayerPrefs.GetInt("ahgjh33d4xgjgr4f211") == 1 && PlayerPrefs.GetInt("ahgjh33d4xgjgr4f21134xs") == 1)
        {
            countCrashes = false;
        }
        else
        {
            // Loaded only while counting; otherwise crashCount stays 0 and is never written back.
            crashCount = PlayerPrefs.GetInt("asdasakazaasdasdk3tim", 0);
        }
        auth = Social.localUser.authenticated;
        // Chooses between the Android and the other achievement ids when reporting.
        isAndroid = Application.platform == RuntimePlatform.Android;
    }

    void OnCollisionEnter(Collision collision) {
        if (getDamage) {
            if (collision.gameObject.layer != layer)
            {
                // Collisions are ignored for three seconds after one counts, so a single crash that
                // produces several contact events costs health and achievement progress only once.
                // Road contacts do not count, so they start no cooldown.
                getDamage = false;
                StartCoroutine(LastDamage());
                if (!isTrailer)
                {
                    // The loss grows with impact speed. For example, a 40 unit hit removes 40/800
                    // = 0.05, taking 0.5 down to 0.45.
                    float amount = damage.fillAmount - collision.relativeVelocity.magnitude/800f;
                    // Any result at or below 0.05 snaps to exactly 0, so a nearly empty gauge
                    // counts as wrecked and the equality test below can match.
                    if (amount > 0.05)
                    {
                        damage.fillAmount = amount;
                    }
                    else
                    {
                        damage.fillAmount = 0;
                    }
                    Prefs.TruckDamage = damage.fillAmount;
                    if (damage.fillAmount == 0 && !isRescueShowing)
                    {
                        isRescueShowing = true;
                        Wreck();
                    }
                    if (!messageShown && damage.fillAmount < 0.3f)
                    {
                        ShowEngineMessage();
                    }
                    if (countCrashes)
                    {
                        crashCount++;
                        // Each threshold is rechecked on every later hit until its flag is stored.
                        // The flag is set only when the report succeeds, so a failed report is
                        // retried on the next counted crash.
                        if (crashCount >= 10 && PlayerPrefs.GetInt("ahgjh33d4xgjgr4f") == 0)
                        {
                            Social.ReportProgress(isAndroid ? "ANDROID_ACHIEVEMENT_ID_CARELESS_DRIVER" : "carelessdriver", 100.0f, (bool success) => {
                                if (success)
                                {
                                    PlayerPrefs.SetInt("ahgjh33d4xgjgr4f", 1);
                                }
                            });
                        }
                        if (crashCount >= 50 && PlayerPrefs.GetInt("ahgjh33d4xgjgr4f211") == 0)
                        {
                            Social.ReportProgress(isAndroid ? "ANDROID_ACHIEVEMENT_ID_RECKLESS_DRIVER" : "recklessdriver", 100.0f, (bool success) => {
                                if (success)
                                {
                                    PlayerPrefs.SetInt("ahgjh33d4xgjgr4f211", 1);
                                }
                            });
                        }
                        if (crashCount >= 100 && PlayerPrefs.GetInt("ahgjh33d4xgjgr4f21134xs") == 0)
                        {
                            Social.ReportProgress(isAndroid ? "ANDROID_ACHIEVEMENT_ID_CLUMSY_DRIVER" : "clumsydriver", 100.0f, (bool success) => {
                                if (success)
                                {
                                    PlayerPrefs.SetInt("ahgjh33d4xgjgr4f21134xs", 1);
                                }
                            });
                        }
                    }
                }
                else
                {
                    // Only impacts faster than 3 count. A 10 unit hit lowers TrailerDamage by
                    // 10/1000 = 0.01.
                    if (collision.relativeVelocity.magnitude > 3f)
                    {
                        Prefs.TrailerDamage -= collision.relativeVelocity.magnitude / 1000f;
                        StartCoroutine(ShowCargoDamage());
                    }
                }
            } 
        }
        
    }

    private void OnDisable()
    {
        if (countCrashes)
        {
            // The same save appears in all three handlers, so the count survives disabling,
            // pausing or quitting.
            PlayerPrefs.SetInt("asdasakazaasdasdk3tim", crashCount);
        }
    }

    private void OnApplicationQuit()
    {
        if (countCrashes)
        {
            PlayerPrefs.SetInt("asdasakazaasdasdk3tim", crashCount);
        }
    }

    private void OnApplicationPause()
    {
        if (countCrashes)
        {
            PlayerPrefs.SetInt("asdasakazaasdasdk3tim", crashCount);
        }
    }

    void ShowEngineMessage()
    {
        // Once the wreck panel is up, the repair message is suppressed and messageShown stays
        // false.
        if (damage.transform.parent.Find("Wreck").gameObject.activeSelf) return;
        Transform message = damage.transform.parent.Find("Message");
        message.Find("Image/Text").GetComponent<Text>().text = "Engine needs to be repaired!";
        message.gameObject.SetActive(true);
        StartCoroutine(HideEngineMessage());
        messageShown = true;
    }

    IEnumerator HideEngineMessage() {
            yield return new WaitForSeconds(10);
            damage.transform.parent.Find("Message").gameObject.SetActive(false);
    }

    void Wreck() {
        damage.transform.parent.Find("Message").gameObject.SetActive(false);
        damage.transform.parent.Find("Wreck").gameObject.SetActive(true);
        // The engine is toggled only if it is running, so a stopped engine is not restarted.
        if (FindObjectOfType<RCC_CarControllerV3>().engineRunning)
        {
            FindObjectOfType<RCC_CarControllerV3>().KillOrStartEngine(false);
        }
        // Tells DashboardButtons that the truck is disabled.
        GameObject.Find("UI/DashBoard").GetComponent<DashboardButtons>().isWreckOrFuelOut = true;
    }

    IEnumerator LastDamage() {
            yield return new WaitForSeconds(3);
            getDamage = true; 
    }

    IEnumerator ShowCargoDamage() {
            // Cargo damage replaces the current job panel for three seconds, and then the two swap
            // back.
            GameObject.Find("UI/DashBoard/BottomBg").transform.Find("CargoDamage").gameObject.SetActive(true);
            GameObject.Find("UI/DashBoard/BottomBg").transform.Find("CurrentJob").gameObject.SetActive(false);
            yield return new WaitForSeconds(3);
            GameObject.Find("UI/DashBoard/BottomBg").transform.Find("CargoDamage").gameObject.SetActive(false);
            GameObject.Find("UI/DashBoard/BottomBg").transform.Find("CurrentJob").gameObject.SetActive(true);        
    }
}

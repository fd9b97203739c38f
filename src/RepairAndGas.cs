/*
 * Runs a repair or fuel stop. When a PlayerTraffic-tagged collider enters, it opens the RepairGas
 * panel, quotes a cost and points Pay at Repair(false) or Gas(false) by Type. Watch is pointed at
 * the rewarded-ad manager with a matching type. Repair and Gas fill the dashboard gauge, charge
 * Money unless rewarded, set the Prefs level to 1 and show a message that HideMessage clears three
 * seconds later. hasEntered stops the panel being set up again until the collider leaves.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RepairAndGas : MonoBehaviour {

	/// <summary>
	/// Any value other than "Repair" selects fuel.
	/// </summary>
	public string Type = string.Empty;
	public float price = 1f;
    bool hasEntered;
    private void OnTriggerEnter(Collider c) {
        if (c.tag == "PlayerTraffic" && !hasEntered) {
            hasEntered = true;
            GameObject.Find("UI").transform.Find("RepairGas").gameObject.SetActive(true);
            GameObject.Find("UI/RepairGas/Bg/Watch/Text").GetComponent<Text>().text = "Watch Video";
            GameObject.Find("UI/RepairGas/Bg/Watch").GetComponent<Button>().interactable = true;
            if (Type == "Repair") {
                // The panel is found by a fixed path and so is shared between stations, so old
                // listeners are dropped before this station's are added.
                GameObject.Find("UI/RepairGas/Bg/Pay").GetComponent<Button>().onClick.RemoveAllListeners();
                GameObject.Find("UI/RepairGas/Bg/Pay").GetComponent<Button>().onClick.AddListener(()=> { Repair(false); });

                GameObject.Find("UI/RepairGas/Bg/Watch").GetComponent<Button>().onClick.RemoveAllListeners();
                GameObject.Find("UI/RepairGas/Bg/Watch").GetComponent<Button>().onClick.AddListener(() => {RewardedAdsManager ads = GameObject.Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>(); ads.type = "Repair"; ads.ShowAd(); });
                // A TruckDamage of 1 is the repaired level, as Repair sets it. With price 1 and
                // TruckDamage 0.4, cost is 0.6 × 500 = 300, truncated to int.
                int cost = (int)((1f - Prefs.TruckDamage) * (this.price * 500f));
                GameObject.Find("UI/RepairGas/Bg/Pay/Text").GetComponent<Text>().text = "Pay " +TsTools.MoneyStr(cost);
                GameObject.Find("UI/RepairGas/Bg/Text").GetComponent<Text>().text = "你想修理卡车吗?它将花费" + TsTools.MoneyStr(cost) + " 或者您可以观看广告视频来免费修理！";
            } else {
                // Fuel is first refreshed from the dashboard gauge, so the quote and the later
                // charge in Gas start from the gauge's level.
                Prefs.Fuel = GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount;
                GameObject.Find("UI/RepairGas/Bg/Pay").GetComponent<Button>().onClick.RemoveAllListeners();
                GameObject.Find("UI/RepairGas/Bg/Pay").GetComponent<Button>().onClick.AddListener(()=> { Gas(false); });

                GameObject.Find("UI/RepairGas/Bg/Watch").GetComponent<Button>().onClick.RemoveAllListeners();
                GameObject.Find("UI/RepairGas/Bg/Watch").GetComponent<Button>().onClick.AddListener(() => {RewardedAdsManager ads = GameObject.Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>(); ads.type = "Gas"; ads.ShowAd(); });
                // With price 1 and Fuel 0.25, cost is 0.75 × 800 = 600.
                int cost = (int)((1f - Prefs.Fuel) * (this.price * 800f));
                GameObject.Find("UI/RepairGas/Bg/Pay/Text").GetComponent<Text>().text = "Pay " + TsTools.MoneyStr(cost);
                // cost/this.price gives units of fuel; with price 2 and a half tank, 800/2 = 400.
                GameObject.Find("UI/RepairGas/Bg/Text").GetComponent<Text>().text = "你想给你的卡车加油吗?所需燃料:" + (int)(cost/this.price)+ "总费用 : "+TsTools.MoneyStr(cost)+ "或者您可以观看广告视频来免费加油！";
            }
        }
    }
    private void OnTriggerExit(Collider other) {
        if (other.tag != "PlayerTraffic") return;
        hasEntered = false;
        // Leaving clears hasEntered and hides the panel, so the next entry rebuilds the listeners
        // and the quote.
        GameObject.Find("UI").transform.Find("RepairGas").gameObject.SetActive(false);
    }

    public void Repair(bool isRewarded) {
        GameObject.Find("UI/DashBoard/TruckDamage/Radial").GetComponent<Image>().fillAmount = 1f;
        GameObject.Find("UI/RepairGas").SetActive(false);
        // A rewarded call skips the charge; otherwise the cost is recomputed from the current
        // Prefs value, not taken from the quoted figure.
        if (!isRewarded) {
            int cost = (int)((1f - Prefs.TruckDamage) * (this.price * 500f));
            Prefs.Money -= cost;
            Prefs.MoneySpent += cost;
        }
        // This is set after charging, since the cost depends on the old value.
        Prefs.TruckDamage = 1f;
        GameObject.Find("UI/DashBoard/TruckDamage/Message/Image/Text").GetComponent<Text>().text = "Truck\r\nRepaired!";
        GameObject.Find("UI/DashBoard/TruckDamage/Message").SetActive(true);
        StartCoroutine(HideMessage("Repair"));
    }
    public void Gas(bool isRewarded) {
        GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount = 1f;
        GameObject.Find("UI/RepairGas").SetActive(false);
        if (!isRewarded) {
            int cost = (int)((1f - Prefs.Fuel) * (this.price * 800f));
            Prefs.Money -= cost;
            Prefs.MoneySpent += cost;
        }
        // As in Repair, the level is reset only after the cost has been taken from it.
        Prefs.Fuel = 1f;
        GameObject.Find("UI/DashBoard/Fuel/Message").SetActive(true);
        GameObject.Find("UI/DashBoard/Fuel/Message/Image/Text").GetComponent<Text>().text = "Truck\r\nRefilled!";
        StartCoroutine(HideMessage("Fuel"));
    }

    /// <summary>
    /// Hides the dashboard message after 3 seconds; any message but "Repair" hides the fuel message.
    /// </summary>
    IEnumerator HideMessage(string message) {
        yield return new WaitForSeconds(3);
        if (message == "Repair") {
            GameObject.Find("UI/DashBoard/TruckDamage/Message").SetActive(false);
        } else {
            GameObject.Find("UI/DashBoard/Fuel/Message").SetActive(false);
        }
    }
}

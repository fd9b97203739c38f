/*
 * Fills the company stats panel from Prefs each time it is enabled. Owned trucks and trailers are
 * counted against fixed name lists and shown as owned over total. Jobs, money earned and spent,
 * distance, XP and level are also shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class CompanyStats : MonoBehaviour {

	/// <summary>
	/// OnEnable runs each time the panel is shown, so the figures are read fresh on every opening.
	/// </summary>
	void OnEnable()
    {
        int boughtTrucks = 0;
        int boughtTrailers = 0;
        // Trucks and trailers are both checked through GetTruckBought by name, so these names have
        // to match the keys the shop saves. The denominators are the lengths of these arrays.
        string[] rigs = new string[] { "Renault", "Daf", "Iveco", "Volvo", "Ford", "Mercedes", "Scania" };
        string[] trailers = new string[] { "CurtainSide", "Container", "FoodTank", "CementTank", "Refrigerated", "Woods", "FlatBed", "CarTransporter", "OpenTop", "Gooseneck", "Tipper", "Overweight" };

        foreach (string s in rigs)
            if (Prefs.GetTruckBought(s))
                boughtTrucks += 1;

        foreach (string s in trailers)
            if (Prefs.GetTruckBought(s))
                boughtTrailers += 1;

        this.transform.Find("Content/Name").GetComponent<Text>().text = Prefs.Player;
        // Shows the owned count over the list length: for example, 3 rigs bought gives "3/7".
        this.transform.Find("Content/Vals/TrucksVal").GetComponent<Text>().text = boughtTrucks + "/" + rigs.Length;
        this.transform.Find("Content/Vals/TrailersVal").GetComponent<Text>().text = boughtTrailers + "/" + trailers.Length;
        this.transform.Find("Content/Vals/JobsVal").GetComponent<Text>().text = Prefs.CompletedJobs.ToString();
        this.transform.Find("Content/Vals/MoneyEarnedVal").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.MoneyEarnt);
        this.transform.Find("Content/Vals/MoneySpentVal").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.MoneySpent);
        this.transform.Find("Content/Vals/DistanceDrivenVal").GetComponent<Text>().text = TsTools.NumberStr(Prefs.DistanceDriven) + " KM";

        // Shows progress toward the next level: for example, Xp 120 with XpToLevelUp 500 gives
        // "120 / 500 XP".
        this.transform.Find("Content/Xp").GetComponent<Text>().text = Prefs.Xp + " / " + Prefs.XpToLevelUp + " XP";
        this.transform.Find("Content/Lvl").GetComponent<Text>().text = "Lvl " + Prefs.Level;
    }
}

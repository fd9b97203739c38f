/*
 * Keeps game progress and settings in static properties over Unity's PlayerPrefs and the
 * anti-cheat library's ObscuredPrefs, so any script can read or write a value without an instance.
 * Progress, money, statistics, purchases and the active job go through ObscuredPrefs. The player
 * and company names, graphics tweaks, options and the per-truck damage, fuel, paint and fitted
 * items go through plain PlayerPrefs. Each getter reads storage on every access and passes a
 * fallback that applies until the key is first written. Several truck properties build their key
 * from CurrentTruck at each access, so changing that property changes which stored values they
 * touch.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class Prefs : MonoBehaviour
{
    #region Variables
    #region Player Prefs
    /// <summary>
    /// Falls back to "Guest" until a name is saved.
    /// </summary>
    public static string Player
    {
        get
        {
            return PlayerPrefs.GetString("rp1lsadl", "Guest");
        }
        set
        {
            PlayerPrefs.SetString("rp1lsadl", value);
        }
    }
    public static string Company
    {
        get
        {
            return PlayerPrefs.GetString("cmasdas34o", "Company");
        }
        set
        {
            PlayerPrefs.SetString("cmasdas34o", value);
        }
    }
    /// <summary>
    /// Stored through ObscuredPrefs and reads false until first set.
    /// </summary>
    public static bool IsTrailerContacted
    {
        get
        {
            return ObscuredPrefs.GetBool("acabaacoo", false);
        }
        set
        {
            ObscuredPrefs.SetBool("acabaacoo", value);
        }
    }
    /// <summary>
    /// No fallback is passed, so before the first save this returns whatever that ObscuredPrefs
    /// overload yields for a missing key.
    /// </summary>
    public static Vector3 LastPosition
    {
        get
        {
            return ObscuredPrefs.GetVector3("ens324oner23");
        }
        set
        {
            ObscuredPrefs.SetVector3("ens324oner23", value);
        }
    }
    public static Quaternion LastRotation
    {
        get
        {
            return ObscuredPrefs.GetQuaternion("en3ss324123");
        }
        set
        {
            ObscuredPrefs.SetQuaternion("en3ss324123", value);
        }
    }
    public static Quaternion LastTrailerRotation
    {
        get
        {
            return ObscuredPrefs.GetQuaternion("e123n3ss324123");
        }
        set
        {
            ObscuredPrefs.SetQuaternion("e123n3ss324123", value);
        }
    }
    /// <summary>
    /// Starts at 1, not 0; XpToLevelUp below feeds this value into TsTools.XpToLevelUp.
    /// </summary>
    public static int Level
    {
        get
        {
            return ObscuredPrefs.GetInt("sdfk3456kdkf34", 1);
        }
        set
        {
            ObscuredPrefs.SetInt("sdfk3456kdkf34", value);
        }
    }
    /// <summary>
    /// Starts at 0. No code here resets it or changes Level when it passes XpToLevelUp.
    /// </summary>
    public static int Xp
    {
        get
        {
            return ObscuredPrefs.GetInt("ppsapd324x", 0);
        }
        set
        {
            ObscuredPrefs.SetInt("ppsapd324x", value);
        }
    }
    /// <summary>
    /// An unsaved profile reads 10000, so a new player starts with that balance before any setter
    /// runs.
    /// </summary>
    public static float Money
    {
        get
        {
            return ObscuredPrefs.GetFloat("s5sad342kksd", 10000);
        }
        set
        {
            ObscuredPrefs.SetFloat("s5sad342kksd", value);
        }
    }
    /// <summary>
    /// Reads true until something stores false, so the first-run state holds until it is explicitly
    /// cleared.
    /// </summary>
    public static bool FirstRun
    {
        get
        {
            return ObscuredPrefs.GetBool("fsfsaiir32sxsdi", true);
        }
        set
        {
            ObscuredPrefs.SetBool("fsfsaiir32sxsdi", value);
        }
    }
    /// <summary>
    /// Every per-truck key in the truck options region appends this string, so the fallback here
    /// decides which truck's saved settings a fresh profile reads.
    /// </summary>
    public static string CurrentTruck
    {
        get
        {
            return ObscuredPrefs.GetString("csad2334lkkdnfnns2", "Renault");
        }
        set
        {
            ObscuredPrefs.SetString("csad2334lkkdnfnns2", value);
        }
    }
    /// <summary>
    /// A long stored through ObscuredPrefs, starting at 0; it uses a different key from Job.Time.
    /// </summary>
    public static long Time
    {
        get
        {
            return ObscuredPrefs.GetLong("zelidegtasd3", 0);
        }
        set
        {
            ObscuredPrefs.SetLong("zelidegtasd3", value);
        }
    }
    /// <summary>
    /// Falls back to an empty string rather than null, so callers can test for no city with
    /// string.IsNullOrEmpty or a length check.
    /// </summary>
    public static string CurrentCity
    {
        get
        {
            return ObscuredPrefs.GetString("knyasad3kkkg", string.Empty);
        }
        set
        {
            ObscuredPrefs.SetString("knyasad3kkkg", value);
        }
    }
    /// <summary>
    /// Uses plain PlayerPrefs with the one-argument GetString, which returns an empty string when
    /// the key is missing.
    /// </summary>
    public static string NavPercentage
    {
        get
        {
            return PlayerPrefs.GetString("ncperd3asdk2");
        }
        set
        {
            PlayerPrefs.SetString("ncperd3asdk2", value);
        }
    }
    /// <summary>
    /// The run statistics start at 0 and only change through their setters, so any increment is a
    /// read-modify-write done by the caller.
    /// </summary>
    public static int CompletedJobs
    {
        get
        {
            return ObscuredPrefs.GetInt("ooooocjonasd2", 0);
        }
        set
        {
            ObscuredPrefs.SetInt("ooooocjonasd2", value);
        }
    }
    public static int DistanceDriven
    {
        get
        {
            return ObscuredPrefs.GetInt("oooammasur343x", 0);
        }
        set
        {
            ObscuredPrefs.SetInt("oooammasur343x", value);
        }
    }
    /// <summary>
    /// MoneyEarnt and MoneySpent are totals kept apart from Money; nothing here keeps them in step
    /// with the balance.
    /// </summary>
    public static float MoneyEarnt
    {
        get
        {
            return ObscuredPrefs.GetFloat("akms34smmsd", 0);
        }
        set
        {
            ObscuredPrefs.SetFloat("akms34smmsd", value);
        }
    }
    public static float MoneySpent
    {
        get
        {
            return ObscuredPrefs.GetFloat("srfask34k2x", 0);
        }
        set
        {
            ObscuredPrefs.SetFloat("srfask34k2x", value);
        }
    }
    #endregion
    #region Tweaks
    /// <summary>
    /// Tweaks are kept as text, so callers compare strings; the fallbacks are "High" for quality
    /// and "On" for shadows and grass.
    /// </summary>
    public static string Quality
    {
        get
        {
            return PlayerPrefs.GetString("kl33440ddo", "High");
        }
        set
        {
            PlayerPrefs.SetString("kl33440ddo", value);
        }
    }
    public static string Shadows
    {
        get
        {
            return PlayerPrefs.GetString("ssgold334xv", "On");
        }
        set
        {
            PlayerPrefs.SetString("ssgold334xv", value);
        }
    }
    public static string Grass
    {
        get
        {
            return PlayerPrefs.GetString("ssgold334grxv", "On");
        }
        set
        {
            PlayerPrefs.SetString("ssgold334grxv", value);
        }
    }
    /// <summary>
    /// Stored as the text "On" or "Off". Only the exact string "On" reads as true, so an unsaved
    /// key or any other text gives false.
    /// </summary>
    public static bool ColorGrading
    {
        get
        {
            return PlayerPrefs.GetString("seklsln34x44", "Off") == "On";
        }
        set
        {
            PlayerPrefs.SetString("seklsln34x44", value == false ? "Off" : "On");
        }
    }
    public static bool Bloom
    {
        get
        {
            return PlayerPrefs.GetString("seklsln34x4blm4", "Off") == "On";
        }
        set
        {
            PlayerPrefs.SetString("seklsln34x4blm4", value == false ? "Off" : "On");
        }
    }
    #endregion
    #region Options
    /// <summary>
    /// Falls back to 1f for audio, 0f for sensitivity and 1.5f for resolution until the player
    /// changes them.
    /// </summary>
    public static float Audio
    {
        get
        {
            return PlayerPrefs.GetFloat("sssveerrr3xahyj", 1f);
        }
        set
        {
            PlayerPrefs.SetFloat("sssveerrr3xahyj", value);
        }
    }
    public static float Sensitivity
    {
        get
        {
            return PlayerPrefs.GetFloat("hasss3ssmm3112", 0f);
        }
        set
        {
            PlayerPrefs.SetFloat("hasss3ssmm3112", value);
        }
    }
    public static float Resolution
    {
        get
        {
            return PlayerPrefs.GetFloat("xjjsj44jcozbun", 1.5f);
        }
        set
        {
            PlayerPrefs.SetFloat("xjjsj44jcozbun", value);
        }
    }
    /// <summary>
    /// Controller and Camera are integer options whose fallbacks are 2 and 1.
    /// </summary>
    public static int Controller
    {
        get
        {
            return PlayerPrefs.GetInt("dirbutgtysx", 2);
        }
        set
        {
            PlayerPrefs.SetInt("dirbutgtysx", value);
        }
    }
    /// <summary>
    /// Falls back to "Auto" until another gear mode is stored.
    /// </summary>
    public static string Gear
    {
        get
        {
            return PlayerPrefs.GetString("dirbutgtysgrx", "Auto");
        }
        set
        {
            PlayerPrefs.SetString("dirbutgtysgrx", value);
        }
    }
    public static int Camera
    {
        get
        {
            return PlayerPrefs.GetInt("nerdenbbaj3jajj3", 1);
        }
        set
        {
            PlayerPrefs.SetInt("nerdenbbaj3jajj3", value);
        }
    }
    /// <summary>
    /// Passes null as the fallback, so before any map is stored this returns null and callers must
    /// handle it.
    /// </summary>
    public static string PreviousMap
    {
        get
        {
            return PlayerPrefs.GetString("ngdmee43maa3", null);
        }
        set
        {
            PlayerPrefs.SetString("ngdmee43maa3", value);
        }
    }
    /// <summary>
    /// The map is kept as a string with fallback "1", not an int.
    /// </summary>
    public static string CurrentMap
    {
        get
        {
            return PlayerPrefs.GetString("bor3mmzm3ooo32dfg", "1");
        }
        set
        {
            PlayerPrefs.SetString("bor3mmzm3ooo32dfg", value);
        }
    }
    #endregion
    #region Truck Options
    /// <summary>
    /// The key is the prefix plus CurrentTruck, so each truck keeps its own damage; with
    /// CurrentTruck "A" this reads prefix+"A" and returns 1 if unset.
    /// </summary>
    public static float TruckDamage
    {
        get
        {
            return PlayerPrefs.GetFloat("sdm33433mrikelm" + CurrentTruck, 1);
        }
        set
        {
            PlayerPrefs.SetFloat("sdm33433mrikelm" + CurrentTruck, value);
        }
    }
    /// <summary>
    /// Unlike TruckDamage, this key has no truck suffix, so one value is shared whichever truck is
    /// current.
    /// </summary>
    public static float TrailerDamage
    {
        get
        {
            return PlayerPrefs.GetFloat("tramrkeklm3598", 1);
        }
        set
        {
            PlayerPrefs.SetFloat("tramrkeklm3598", value);
        }
    }
    /// <summary>
    /// Per truck, like TruckDamage, and starts at 1 for a truck with no stored fuel.
    /// </summary>
    public static float Fuel
    {
        get
        {
            return PlayerPrefs.GetFloat("f33o495959ldsall3" + CurrentTruck, 1);
        }
        set
        {
            PlayerPrefs.SetFloat("f33o495959ldsall3" + CurrentTruck, value);
        }
    }
    /// <summary>
    /// Both paint colours are kept per truck and read "Red" until one is stored.
    /// </summary>
    public static string TruckTopColor
    {
        get
        {
            return PlayerPrefs.GetString("sdm33433clrmrikelm" + CurrentTruck, "Red");
        }
        set
        {
            PlayerPrefs.SetString("sdm33433clrmrikelm" + CurrentTruck, value);
        }
    }
    public static string TruckBottomColor
    {
        get
        {
            return PlayerPrefs.GetString("sdm33433clrmrikelbm" + CurrentTruck, "Red");
        }
        set
        {
            PlayerPrefs.SetString("sdm33433clrmrikelbm" + CurrentTruck, value);
        }
    }
    /// <summary>
    /// The one-argument GetInt returns 0 for a missing key, the same start as the bottom and top
    /// item slots.
    /// </summary>
    public static int TruckMiddleItem
    {
        get
        {
            return PlayerPrefs.GetInt("sdm3sx33clrmrikelbm" + CurrentTruck);
        }
        set
        {
            PlayerPrefs.SetInt("sdm3sx33clrmrikelbm" + CurrentTruck, value);
        }
    }
    public static int TruckBottomItem
    {
        get
        {
            return PlayerPrefs.GetInt("bot3sx33clrmrikelbm" + CurrentTruck, 0);
        }
        set
        {
            PlayerPrefs.SetInt("bot3sx33clrmrikelbm" + CurrentTruck, value);
        }
    }
    public static int TruckTopItem
    {
        get
        {
            return PlayerPrefs.GetInt("tot3sx33clrmrikelbm" + CurrentTruck, 0);
        }
        set
        {
            PlayerPrefs.SetInt("tot3sx33clrmrikelbm" + CurrentTruck, value);
        }
    }
    /// <summary>
    /// The key joins truck name and item index, so each pair gets its own flag; truck "T" with item
    /// 3 writes prefix+"T"+"a"+"3"+suffix. Only true is ever written.
    /// </summary>
    public static void SetBoughtMiddleItem(string truck, int item)
    {
        ObscuredPrefs.SetBool("ac3xap34" + truck + "a" + item + "asd334", true);
    }
    /// <summary>
    /// Returns false for any pair never passed to SetBoughtMiddleItem.
    /// </summary>
    public static bool GetBoughtMiddleItem(string truck, int item)
    {
        return ObscuredPrefs.GetBool("ac3xap34" + truck + "a" + item + "asd334", false);
    }
    /// <summary>
    /// Same scheme as the middle slot but with a separate prefix and suffix, so bottom and top
    /// purchases keep their own flags.
    /// </summary>
    public static void SetBoughtBottomItem(string truck, int item)
    {
        ObscuredPrefs.SetBool("acbx3xap34" + truck + "s" + item + "acbx3xap34", true);
    }
    public static bool GetBoughtBottomItem(string truck, int item)
    {
        return ObscuredPrefs.GetBool("acbx3xap34" + truck + "s" + item + "acbx3xap34", false);
    }
    public static void SetBoughtTopItem(string truck, int item)
    {
        ObscuredPrefs.SetBool("a23sc3xap34" + truck + "a" + item + "a23sc3xap34", true);
    }
    public static bool GetBoughtTopItem(string truck, int item)
    {
        return ObscuredPrefs.GetBool("a23sc3xap34" + truck + "a" + item + "a23sc3xap34", false);
    }
    /// <summary>
    /// Ownership is flagged by truck name and only ever set to true; GetTruckBought reads false for
    /// any name never bought.
    /// </summary>
    public static void SetTruckBought(string Name)
    {
        ObscuredPrefs.SetBool("ac3xap34" + Name + "aasd334", true);
    }
    public static bool GetTruckBought(string Name)
    {
        return ObscuredPrefs.GetBool("ac3xap34" + Name + "aasd334", false);
    }
    /// <summary>
    /// Holds the active job's fields; most getters pass no fallback, so they return the library's
    /// value for a missing key until a job is stored.
    /// </summary>
    public static class Job
    {
        public static string Name
        {
            get
            {
                return ObscuredPrefs.GetString("tnasdas");
            }
            set
            {
                ObscuredPrefs.SetString("tnasdas", value);
            }
        }
        public static int JobID
        {
            get
            {
                return ObscuredPrefs.GetInt("cwerjoasd");
            }
            set
            {
                ObscuredPrefs.SetInt("cwerjoasd", value);
            }
        }
        public static string From
        {
            get
            {
                return ObscuredPrefs.GetString("jfoeasmd");
            }
            set
            {
                ObscuredPrefs.SetString("jfoeasmd", value);
            }
        }
        public static string To
        {
            get
            {
                return ObscuredPrefs.GetString("joasdkalsd");
            }
            set
            {
                ObscuredPrefs.SetString("joasdkalsd", value);
            }
        }
        /// <summary>
        /// Reward alone gets an explicit fallback, 1f.
        /// </summary>
        public static float Reward
        {
            get
            {
                return ObscuredPrefs.GetFloat("rqwddnje", 1f);
            }
            set
            {
                ObscuredPrefs.SetFloat("rqwddnje", value);
            }
        }
        public static int Km
        {
            get
            {
                return ObscuredPrefs.GetInt("kaaaackkkkam");
            }
            set
            {
                ObscuredPrefs.SetInt("kaaaackkkkam", value);
            }
        }
        public static long Time
        {
            get
            {
                return ObscuredPrefs.GetLong("voovtmjb");
            }
            set
            {
                ObscuredPrefs.SetLong("voovtmjb", value);
            }
        }
    }
    #endregion
    /// <summary>
    /// Read-only and computed each time from the stored Level; at Level 1 it gives 1000.
    /// </summary>
    public static int XpToLevelUp
    {
        get
        {
            return TsTools.XpToLevelUp(Level);
        }
    }
    /// <summary>
    /// Stored through ObscuredPrefs and reads true until something stores false.
    /// </summary>
    public static bool member
    {
        get
        {
            return ObscuredPrefs.GetBool("asd3dd4rkk3k34kkdlxczxc", true);
        }
        set
        {
            ObscuredPrefs.SetBool("asd3dd4rkk3k34kkdlxczxc", value);
        }
    }

    #endregion
}

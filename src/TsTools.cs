/*
 * Formats money and plain numbers for display and gives the experience needed to leave a level.
 */
using UnityEngine;
using UnityEngine.UI;

public static class TsTools
{
    public static string MoneyStr(this float val, bool? showDecimal = null)
    {
        // Zero gets a fixed string; other amounts below one show as 0 through the "#,0" pattern.
        if (val == 0)
            return "€ 0,00";
        else
        {
            if (showDecimal == true)
                return "€ " + string.Format("{0:n}", val);
            else
                return "€ " + string.Format("{0:#,0}", val);
        }
    }
    public static string NumberStr(float val)
    {
        if (val == 0)
            return "0,00";
        else
        {
            return string.Format("{0:#,0}", val);
        }
    }
    public static int XpToLevelUp(int lvl)
    {
        // Grows by 200 per level: level 1 needs 1000, level 5 needs 1000 + 4 * 200 = 1800.
        return 1000 + ((lvl - 1) * 200);
    }
}

/*
 * Holds format strings and fixed alert texts for the PVE UI; string.Format fills the placeholders,
 * so _unitcount with 3 gives X3.
 */
using UnityEngine;

public class PVEUIString
{
    //인게임 영웅 UI
    public static string _herotype                      = "Char_Type_{0}";
    public static string _timeleftString                = "{0}s";
    public static string _charStr                       = "{0}";
    public static string _unitcount                     = "X{0}";

    /// <summary>
    /// NGUI color markup wraps the first value and [-] closes it; 4 and 10 give Cost 4/10 with only
    /// the 4 colored.
    /// </summary>
    public static string _unitCostLabel                 = "Cost [f2d537]{0}[-]/{1}";
    public static string _strAlarmUnitDeploy            = "Unit Deploy Plz !!";
    public static string _strAlarmOverCost              = "Max Cost Over !!! ";

    public static string _strStepNum                    = "Pve_Step_{0}";

    public static string _strLv                         = "Lv. {0}";
    public static string _strGetCoin                    = "+ {0}";

    public static string _pveStageName                  = "{0} [{1}/{2}]";
}

/*
 * Plain serializable data holders for stamina, user currencies, level and experience, the next
 * stage, and growth values; they carry public fields and no behaviour. Every int in the classes
 * above GrowInfo starts at -1. A field still reading -1 was never assigned after construction,
 * which tells it apart from a real zero.
 */
using UnityEngine;

/// <summary>
/// StaminaInfo Structure.
/// </summary>
[System.Serializable()]
public class StaminaInfo
{
	/// <summary>
	/// Count
	/// </summary>
	public int st = -1;
	/// <summary>
	/// Sec
	/// </summary>
	public int sttk = -1;
}

/// <summary>
/// User Property Structure.
/// </summary>
[System.Serializable()]
public class User_Property
{
    /// <summary>
    /// Gold
    /// </summary>
    public int gold = -1;
    /// <summary>
    /// Elixir
    /// </summary>
    public int elx = -1;
    /// <summary>
    /// Dias
    /// </summary>
    public int dia = -1;
    /// <summary>
    /// Honor
    /// </summary>
    public int hnr = -1;
    /// <summary>
    /// Essence
    /// </summary>
    public int ess = -1;
}

/// <summary>
/// User Exp Gold Structure.
/// </summary>
[System.Serializable()]
public class User_ExpGold
{
    /// <summary>
    /// Level
    /// </summary>
    public int lv = -1;
    /// <summary>
    /// Exp
    /// </summary>
    public int exp = -1;
    /// <summary>
    /// Gold
    /// </summary>
    public int gold = -1;
}

/// <summary>
/// User Level Exp Structure.
/// </summary>
[System.Serializable()]
public class User_LevelExp
{
    /// <summary>
    /// Level
    /// </summary>
    public int lv = -1;
    /// <summary>
    /// Exp
    /// </summary>
    public int exp = -1;
}

/// <summary>
/// Stage Next Structure.
/// </summary>
[System.Serializable()]
public class StageNext
{
    /// <summary>
    /// Chapter
    /// </summary>
    public int c = -1;
    /// <summary>
    /// Area
    /// </summary>
    public int a = -1;
    /// <summary>
    /// Stage
    /// </summary>
    public int s = -1;
}

/// <summary>
/// - gdr : Gold Data Row
/// - gold : Gold
/// - ggn : Gold Gain Rate
/// - gup : Gold Upgrade Cost
/// - gmx : Gold Max Count
/// - elx : Elixir
/// - egn ; Elixir Gain Rate
/// - eup : Elixir Upgrade Cost
/// - emx : Elixir Max Count
/// </summary>
[System.Serializable()]
public class GrowInfo
{
    /// <summary>
    /// GrowInfo has no initializers, so each of its fields reads 0 until assigned.
    /// </summary>
    public int gdr;
    public int gold;
    public int ggn;
    public int gup;
    public int gmx;
    public int elx;
    public int egn;
    public int eup;
    public int emx;
}

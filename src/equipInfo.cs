/*
 * Declares equipInfo, a plain record of public fields (a code, strings, many int values, longs and
 * two lists) with no logic of its own.
 */
using System.Collections.Generic;

public class equipInfo
{
    public long code;
    public string icon = string.Empty;
    public string equipType = string.Empty;
    public int slot;
    public int grade;
    public long baseCode;
    public int atk;
    public int atkPercent;
    public int def;
    public int hp;
    public int hpPercent;
    public int moveSpd;
    public int atkSpd;
    public int atkDelay;
    public int multiAtkChance;
    public int multiAtkDelay;
    public int critChance;
    public int critMod;
    public int dodgeChance;
    public int deployTime;
    public int minAtkRange;
    public int maxAtkRange;
    public int minRecRange;
    public int maxRecRange;
    public long sellGold;
    public long sellElixir;
    public string expTable = string.Empty;
    public long exp;
    public int bindPickup;
    public long bindHero;
    /// <summary>
    /// Both lists start empty rather than null, so an instance that nothing fills can still be
    /// iterated.
    /// </summary>
    public List<string> reduce = new List<string>();
    public List<long> passiveSkill = new List<long>();
    public string DD1 = string.Empty;
}

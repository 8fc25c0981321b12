/*
 * Holds one structure record as public fields: codes as long, stats and ranges as int, text as
 * strings preset to empty, and skill and ai lists preset to empty lists, so a new instance has no
 * null string or list.
 */
using UnityEngine;
using System.Collections.Generic;

public class structureInfo
{
    public long code;
    public long modelCode;
    public string DD1 = string.Empty;
    public string type = string.Empty;
    public string atkType = string.Empty;
    public int atk;
    public int def;
    public int normalDef;
    public int piercingDef;
    public int magicalDef;
    public int hp;
    public int moveSpd;
    public int maxMoveSpd;
    public int accelTime;
    public int atkSpd;
    public int atkDelay;
    public int multiAtkChance;
    public int multiAtkDelay;
    public int morale;
    public int critChance;
    public int critMod;
    public int dodgeChance;
    public int deployTime;
    public int minAtkRange;
    public int maxAtkRange;
    public int minRecRange;
    public int maxRecRange;
    public string collisionType = string.Empty;
    public int collisionSize;
    public long attackSkill;
    /// <summary>
    /// The four lists start empty, so code that reads them before any value is set sees a count of
    /// 0.
    /// </summary>
    public List<long> passiveSkill = new List<long>();
    public List<long> activeSkill = new List<long>();
    public List<int> activeStart = new List<int>();
    public List<string> ai = new List<string>();
}

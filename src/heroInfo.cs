/*
 * Holds one hero row. heroInfoTable sets these public fields by reflection when a column name
 * equals a field name exactly, converting by the column's declared type.
 */
using System.Collections.Generic;

/// <summary>
/// 영웅 데이터
/// </summary>
public class heroInfo
{
    /// <summary>
    /// Becomes the dataMap key. A table with no code column stores every hero under 0, and only the
    /// last one survives.
    /// </summary>
    public long

	code; 
    public long baseHeroCode; 
    public long prtHeroCode; 
	public string DD1 = string.Empty; 
    public string race = string.Empty; 
    public string type = string.Empty; 
    public int enhanced; 
    public long tokenCode; 
    public int tokenAmount; 
    public int essenceRatio; 
    public long enhanceGold; 
    public long enhanceElixir; 
    public long modelCode; 
    /// <summary>
    /// List fields receive whatever object DivideData builds for a Json column, and no other column
    /// type can set them.
    /// </summary>
    public List<string> enableWeapon = new List<string>(); 
    public List<string> enableArmor = new List<string>(); 
    public int atk; 
    public int def; 
    public int normalDef; 
    public int piercingDef; 
    public int magicalDef; 
    public long hp; 
    /// <summary>
    /// Set from a bool column, where only true or false in any letter case parse and other text
    /// gives false.
    /// </summary>
    public bool flight; 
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
    public int collisionSize; 
    public long weight; 
    public string atkType = string.Empty; 
    public string defType = string.Empty; 
    public long attackSkill; 
    public List<long> activeSkill = new List<long>(); 
    public List<long> passiveSkill = new List<long>(); 
    public List<long> deckSkill = new List<long>(); 
    public List<string> ai = new List<string>(); 
    public long equipWeapon; 
    public long equipArmor; 
    public long equipAcc1; 
    public long equipAcc2; 
    
}

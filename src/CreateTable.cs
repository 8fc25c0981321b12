/*
 * Converts JSON table data into compact binary files, one file per table type, by walking each
 * record's fields in a fixed order and writing them with a BinaryWriter. SearchTable maps a table
 * name to a ZALRANEXTableType, and SetConvertToBinary takes that type, a target path and the
 * parsed JSONArray, recreates the file and dispatches to the matching per-table converter. Each
 * converter writes an int32 record count and then, for every record, its fields in code order,
 * using three shared helpers for counted arrays. Nothing separates fields or marks their names, so
 * anything reading these files must follow the same order and widths.
 */
using System.IO;
using System.Diagnostics;
using UnityEngine;
using ZALRANEX.JSON;
using Debug = UnityEngine.Debug;

/// <summary>
/// Stateless converter reached through Get; its methods keep no state between calls, and each
/// conversion owns only the FileStream it is handed.
/// </summary>
public class CreateTable
{
    /// <summary>
    /// Lazily created shared instance returned by Get; it stays null until the first Get call.
    /// </summary>
    private static CreateTable m_Insatnce = null;

    public CreateTable()
    {

    }
    /// <summary>
    /// The first call creates the instance and later calls return that same object. The constructor
    /// is public, so code can still build separate instances, which behave the same because the
    /// class holds no per-instance data.
    /// </summary>
    public static CreateTable Get()
    {
        if (m_Insatnce == null)
            m_Insatnce = new CreateTable();

        return m_Insatnce;
    }

    /// <summary>
    /// Finds the enum value whose name equals tableName by trying values upward from None while the
    /// underlying int stays below 19. For example, "heroInfo" returns ZALRANEXTableType.heroInfo if
    /// that value's int is under 19, while "HeroInfo" or an unknown name returns None.
    /// </summary>
    public ZALRANEXTableType SearchTable(string tableName)
    {
        // Default result, returned unchanged when no tried name matches, including when tableName
        // is null or empty.
        ZALRANEXTableType tableType = ZALRANEXTableType.None;
        //Enum condition는 check가 안되서 제외 (주의)
        for (ZALRANEXTableType i = ZALRANEXTableType.None; (int)i < 19; i++)
        {
            // Plain string equality, so the match is exact and case-sensitive against the enum's
            // ToString name.
            if(tableName == i.ToString())
            {
                tableType = i;
                break;
            }
        }

        return tableType;
    }

    /// <summary>
    /// Writes objArray as binary to filePath using the layout chosen by tableType. Returns early on
    /// a null array. Otherwise any existing file is replaced, and a type with no case below leaves
    /// an empty file behind.
    /// </summary>
    public void SetConvertToBinary(string filePath, ZALRANEXTableType tableType, JSONArray objArray)
    {
        // This returns before the delete, so a null array leaves any existing file at filePath as
        // it was.
        if (objArray == null)
            return;

        // Deleting first means OpenOrCreate always starts from an empty file. Without it, a
        // shorter new output would leave the old file's trailing bytes in place.
        if (File.Exists(filePath))
            File.Delete(filePath);

        FileStream fs = null;
        fs = File.Open(filePath, FileMode.OpenOrCreate);
        if (fs == null)
            return;

        // Each case hands the same stream to one converter. None and any other value without a
        // case write nothing, and the file is still created with zero length.
        switch (tableType)
        {
            case ZALRANEXTableType.equipInfo:
                this.equipInfoConvert(objArray, fs);
                break;
            case ZALRANEXTableType.equipExpInfo:
                this.equipExpInfoConvert(objArray, fs);
                break;
            case ZALRANEXTableType.heroInfo:
                this.heroInfoConvert(objArray, fs);
                break;
            case ZALRANEXTableType.talentSetInfo:
                this.talentSetInfoConvert(objArray, fs);
                break;
            case ZALRANEXTableType.talentInfo:
                this.talentInfoConvert(objArray, fs);
                break;
            case ZALRANEXTableType.unitInfo:
                this.unitInfoConvert(objArray, fs);
                break;
            case ZALRANEXTableType.runeTableInfo:
                this.runeTableInfoConvert(objArray, fs);
                break;
            case ZALRANEXTableType.runeInfo:
                this.runeInfoConvert(objArray, fs);
                break;
            case ZALRANEXTableType.runeGradeInfo:
                this.runeGradeInfoConvert(objArray, fs);
                break;
            case ZALRANEXTableType.runeParamInfo:
                this.runeParamInfoConvert(objArray, fs);
                break;
            case ZALRANEXTableType.runeSetInfo:
                this.runeSetInfoConvert(objArray, fs);
                break;
            case ZALRANEXTableType.colorSkillInfo:
                this.colorSkillInfoConvert(objArray, fs);
                break;
            case ZALRANEXTableType.skillInfo:
                this.skillInfoConvert(objArray, fs);
                break;
            case ZALRANEXTableType.skillActiveInfo:
                this.skillActiveInfoConvert(objArray, fs);
                break;
            case ZALRANEXTableType.skillContInfo:
                this.skillContInfoConvert(objArray, fs);
                break;
            case ZALRANEXTableType.skillPassiveInfo:
                this.skillPassiveInfoConvert(objArray, fs);
                break;
            case ZALRANEXTableType.skillConditionInfo:
                this.skillConditionInfoConvert(objArray, fs);
                break;
            case ZALRANEXTableType.skillFeatureInfo:
                this.skillFeatureInfoConvert(objArray, fs);
                break;
        }

        // Each converter closes its BinaryWriter, which also closes fs. This call then closes an
        // already closed stream, which FileStream allows. For a type with no case above, this is
        // the only close.
        fs.Close();
    }

    /// <summary>
    /// Writes a counted array found under key: an int32 length, then each element as a
    /// length-prefixed string when usedString is true, otherwise as an 8-byte long. If key is
    /// absent nothing is written, not even a zero count, so the record's later fields move forward.
    /// </summary>
    private void JsonIDArrayPaser(ref BinaryWriter bw, JSONObject jsonObj, string key, bool usedString)
    {
        if (jsonObj.ContainsKey(key))
        {
            JSONArray jArray = jsonObj.GetArray(key);
            int iLen = jArray.Length;

            // The int32 count lets a reader know how many elements follow. For [3, 9] with
            // usedString false, the output is 2 followed by two 8-byte values.
            bw.Write(iLen);
            for (int i = 0; i < jArray.Length; i++)
            {
                if (usedString)
                {
                    string writeStr = jArray[i].Str;
                    bw.Write(writeStr);
                }
                else
                {
                    // Casting the number to long truncates toward zero, so 12.9 becomes 12. This
                    // is the only helper that writes array elements 8 bytes wide.
                    long writeInt = (long)jArray[i].Number;
                    bw.Write(writeInt);
                }
            }
        }
    }

    /// <summary>
    /// Same layout as JsonIDArrayPaser, except numeric elements are written as 4-byte ints, so a
    /// [3, 9] array takes 4 + 4 + 4 bytes. String elements are written the same way in both
    /// helpers.
    /// </summary>
    private void JsonArrayPaser(ref BinaryWriter bw, JSONObject jsonObj, string key, bool usedString)
    {
        if (jsonObj.ContainsKey(key))
        {
            JSONArray jArray = jsonObj.GetArray(key);
            int iLen = jArray.Length;

            bw.Write(iLen);
            for (int i = 0; i < jArray.Length; i++)
            {
                if (usedString)
                {
                    string writeStr = jArray[i].Str;
                    bw.Write(writeStr);
                }
                else
                {
                    // The int cast truncates toward zero, so 2.5 becomes 2 and -2.5 becomes -2.
                    int writeInt = (int)jArray[i].Number;
                    bw.Write(writeInt);
                }
            }
        }
    }

    /// <summary>
    /// Writes an array of objects as a count followed by interleaved pairs, taking key1 then key2
    /// from each object, each as a string or an int32. For example, "upgMat":
    /// [{"i":5,"c":2},{"i":7,"c":1}] with both flags false writes 2, 5, 2, 7, 1 as five int32
    /// values. An absent key writes nothing.
    /// </summary>
    private void JsonTwoArrayPaser(ref BinaryWriter bw, JSONObject jsonObj, string key, string key1, string key2, bool firstValueString, bool secondValueString)
    {
        if (jsonObj.ContainsKey(key))
        {
            JSONArray jArray = jsonObj.GetArray(key);
            int iLen = jArray.Length;

            string writeStr = string.Empty;
            int writeInt = 0;
            bw.Write(iLen);
            for (int i = 0; i < jArray.Length; i++)
            {
                // Every element is read as an object, and both key1 and key2 are written for each
                // one without a ContainsKey check, so every pair always has two values.
                JSONObject tmpObj = jArray[i].Obj;
                if (firstValueString)
                {
                    writeStr = tmpObj.GetString(key1);
                    bw.Write(writeStr);
                }
                else
                {
                    writeInt = (int)tmpObj.GetNumber(key1);
                    bw.Write(writeInt);
                }

                // The second value always follows the first within its pair, so a reader must read
                // key1 then key2 for each element before moving to the next element.
                if (secondValueString)
                {
                    writeStr = tmpObj.GetString(key2);
                    bw.Write(writeStr);
                }
                else
                {
                    writeInt = (int)tmpObj.GetNumber(key2);
                    bw.Write(writeInt);
                }
            }
        }
    }

    #region BinaryConverter
    /// <summary>
    /// Writes the equipment table: int32 record count, then per record the scalar stats, the
    /// counted arrays and the nested material lists in exactly this order. Each scalar is written
    /// only when its key exists, so records with different key sets produce different byte layouts.
    /// </summary>
    private void equipInfoConvert(JSONArray jsonArray, FileStream fs)
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();
        BinaryWriter bw = new BinaryWriter(fs);
        if (bw == null)
            return;

        // The header count is the number of records, written before any record so a reader can
        // loop over them.
        int iLen = jsonArray.Length;
        bw.Write(iLen);

        for (int i = 0; i < jsonArray.Length; i++)
        {
            JSONObject jsonObj = jsonArray[i].Obj;
            // The ContainsKey check means an absent field writes no placeholder bytes at all. The
            // same pattern repeats for every scalar in every converter below.
            if (jsonObj.ContainsKey("code"))
                bw.Write((int)jsonObj.GetNumber("code"));

            if (jsonObj.ContainsKey("slot"))
                bw.Write((int)jsonObj.GetNumber("slot"));

            if (jsonObj.ContainsKey("grade"))
                bw.Write((int)jsonObj.GetNumber("grade"));

            // Numeric array written as int32 count plus int32 values. The two calls after it use
            // the same layout.
            this.JsonArrayPaser(ref bw, jsonObj, "enableHero", false);

            if (jsonObj.ContainsKey("maxEnhance"))
                bw.Write((int)jsonObj.GetNumber("maxEnhance"));

            this.JsonArrayPaser(ref bw, jsonObj, "maxLevel", false);

            this.JsonArrayPaser(ref bw, jsonObj, "enhanceCost", false);

            // Nested list: int32 count, then for each entry an inner counted pair list from "il"
            // followed by that entry's "e" value as int32.
            if (jsonObj.ContainsKey("enhanceMat"))
            {
                JSONArray jArray = jsonObj.GetArray("enhanceMat");
                if (jArray != null)
                {
                    int iLen2 = jArray.Length;
                    bw.Write(iLen2);

                    for (int n = 0; n < jArray.Length; n++)
                    {
                        JSONObject tmpObj = jArray[n].Obj;
                        // Each entry's "il" list is written as count, then i,c pairs. If an entry
                        // lacks "il", only its "e" int follows for that entry.
                        this.JsonTwoArrayPaser(ref bw, tmpObj, "il", "i", "c", false, false);

                        // "e" is read without a ContainsKey check, so one int32 is written for
                        // every entry of the list.
                        int iValue = (int)tmpObj.GetNumber("e");
                        bw.Write(iValue);
                    }
                }
            }

            if (jsonObj.ContainsKey("atk"))
                bw.Write((int)jsonObj.GetNumber("atk"));

            if (jsonObj.ContainsKey("def"))
                bw.Write((int)jsonObj.GetNumber("def"));

            if (jsonObj.ContainsKey("hp"))
                bw.Write((int)jsonObj.GetNumber("hp"));

            if (jsonObj.ContainsKey("moveSpd"))
                bw.Write((int)jsonObj.GetNumber("moveSpd"));

            if (jsonObj.ContainsKey("atkSpd"))
                bw.Write((int)jsonObj.GetNumber("atkSpd"));

            if (jsonObj.ContainsKey("atkDelay"))
                bw.Write((int)jsonObj.GetNumber("atkDelay"));

            if (jsonObj.ContainsKey("multiAtkChance"))
                bw.Write((int)jsonObj.GetNumber("multiAtkChance"));

            if (jsonObj.ContainsKey("multiAtkDelay"))
                bw.Write((int)jsonObj.GetNumber("multiAtkDelay"));

            if (jsonObj.ContainsKey("morale"))
                bw.Write((int)jsonObj.GetNumber("morale"));

            if (jsonObj.ContainsKey("critChance"))
                bw.Write((int)jsonObj.GetNumber("critChance"));

            if (jsonObj.ContainsKey("critMod"))
                bw.Write((int)jsonObj.GetNumber("critMod"));

            if (jsonObj.ContainsKey("dodgeChance"))
                bw.Write((int)jsonObj.GetNumber("dodgeChance"));

            if (jsonObj.ContainsKey("deployTime"))
                bw.Write((int)jsonObj.GetNumber("deployTime"));

            if (jsonObj.ContainsKey("minAtkRange"))
                bw.Write((int)jsonObj.GetNumber("minAtkRange"));

            if (jsonObj.ContainsKey("maxAtkRange"))
                bw.Write((int)jsonObj.GetNumber("maxAtkRange"));

            if (jsonObj.ContainsKey("minRecRange"))
                bw.Write((int)jsonObj.GetNumber("minRecRange"));

            if (jsonObj.ContainsKey("maxRecRange"))
                bw.Write((int)jsonObj.GetNumber("maxRecRange"));

            // Pair list of s then r per element, both as int32, preceded by its count.
            this.JsonTwoArrayPaser(ref bw, jsonObj, "passiveSkill", "s", "r", false, false);

            if (jsonObj.ContainsKey("sellPrice"))
                bw.Write((int)jsonObj.GetNumber("sellPrice"));

            if (jsonObj.ContainsKey("exp"))
                bw.Write((int)jsonObj.GetNumber("exp"));

            // Last field of each equipment record: a count followed by i,c int32 pairs.
            this.JsonTwoArrayPaser(ref bw, jsonObj, "reduceMat", "i", "c", false, false);
        }
        // Closing the writer flushes buffered bytes to the file and closes fs as well. The
        // Stopwatch is stopped afterwards, so the logged time here includes that flush.
        bw.Close();

        sw.Stop();
        // Logs elapsed whole milliseconds for this table to the Unity console.
        Debug.Log("Finish Write - equipInfoConvert : " + sw.ElapsedMilliseconds);
    }

    /// <summary>
    /// Writes the equipment experience table: count, then per record "level" and "exp" as int32
    /// when present. For example, two records each holding both keys produce 4 + 2 × 8 = 20 bytes.
    /// </summary>
    private void equipExpInfoConvert(JSONArray jsonArray, FileStream fs)
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();
        BinaryWriter bw = new BinaryWriter(fs);
        if (bw == null)
            return;

        int iLen = jsonArray.Length;
        bw.Write(iLen);

        for (int i = 0; i < jsonArray.Length; i++)
        {
            JSONObject jsonObj = jsonArray[i].Obj;
            if (jsonObj.ContainsKey("level"))
                bw.Write((int)jsonObj.GetNumber("level"));

            if (jsonObj.ContainsKey("exp"))
                bw.Write((int)jsonObj.GetNumber("exp"));
        }
        // The timer stops before the close, so the logged time leaves out the final flush. The
        // talent, unit, rune, colorSkill and skillCont converters follow the same order.
        sw.Stop();
        bw.Close();
        Debug.Log("Finish Write - equipExpInfoConvert : " + sw.ElapsedMilliseconds);
    }
    /// <summary>
    /// Writes the hero table: count, then per record codes, model and type strings, stats, the
    /// flight flag, range and size values, the attack skill and four counted arrays, all in this
    /// order.
    /// </summary>
    private void heroInfoConvert(JSONArray jsonArray, FileStream fs)
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();
        BinaryWriter bw = new BinaryWriter(fs);
        if (bw == null)
            return;

        int iLen = jsonArray.Length;
        bw.Write(iLen);

        for (int i = 0; i < jsonArray.Length; i++)
        {
            JSONObject jsonObj = jsonArray[i].Obj;
            if (jsonObj.ContainsKey("code"))
                bw.Write((int)jsonObj.GetNumber("code"));

            if (jsonObj.ContainsKey("baseHeroCode"))
                bw.Write((int)jsonObj.GetNumber("baseHeroCode"));

            if (jsonObj.ContainsKey("prtHeroCode"))
                bw.Write((int)jsonObj.GetNumber("prtHeroCode"));

            if (jsonObj.ContainsKey("enhanced"))
                bw.Write((int)jsonObj.GetNumber("enhanced"));

            // BinaryWriter writes a string as a 7-bit-encoded byte length followed by its UTF-8
            // bytes, so "abc" takes 1 + 3 bytes.
            if (jsonObj.ContainsKey("modelCode"))
                bw.Write(jsonObj.GetString("modelCode"));

            if (jsonObj.ContainsKey("race"))
                bw.Write(jsonObj.GetString("race"));

            if (jsonObj.ContainsKey("type"))
                bw.Write(jsonObj.GetString("type"));

            if (jsonObj.ContainsKey("atk"))
                bw.Write((int)jsonObj.GetNumber("atk"));

            if (jsonObj.ContainsKey("def"))
                bw.Write((int)jsonObj.GetNumber("def"));

            if (jsonObj.ContainsKey("atkType"))
                bw.Write(jsonObj.GetString("atkType"));

            if (jsonObj.ContainsKey("defType"))
                bw.Write(jsonObj.GetString("defType"));

            if (jsonObj.ContainsKey("hp"))
                bw.Write((int)jsonObj.GetNumber("hp"));

            // A bool is written as a single byte, 1 for true and 0 for false.
            if (jsonObj.ContainsKey("flight"))
                bw.Write(jsonObj.GetBoolean("flight"));

            if (jsonObj.ContainsKey("moveSpd"))
                bw.Write((int)jsonObj.GetNumber("moveSpd"));

            if (jsonObj.ContainsKey("atkSpd"))
                bw.Write((int)jsonObj.GetNumber("atkSpd"));

            if (jsonObj.ContainsKey("atkDelay"))
                bw.Write((int)jsonObj.GetNumber("atkDelay"));

            if (jsonObj.ContainsKey("multiAtkChance"))
                bw.Write((int)jsonObj.GetNumber("multiAtkChance"));

            if (jsonObj.ContainsKey("multiAtkDelay"))
                bw.Write((int)jsonObj.GetNumber("multiAtkDelay"));

            if (jsonObj.ContainsKey("morale"))
                bw.Write((int)jsonObj.GetNumber("morale"));

            if (jsonObj.ContainsKey("critChance"))
                bw.Write((int)jsonObj.GetNumber("critChance"));

            if (jsonObj.ContainsKey("critMod"))
                bw.Write((int)jsonObj.GetNumber("critMod"));

            if (jsonObj.ContainsKey("dodgeChance"))
                bw.Write((int)jsonObj.GetNumber("dodgeChance"));

            if (jsonObj.ContainsKey("deployTime"))
                bw.Write((int)jsonObj.GetNumber("deployTime"));

            if (jsonObj.ContainsKey("minAtkRange"))
                bw.Write((int)jsonObj.GetNumber("minAtkRange"));

            if (jsonObj.ContainsKey("maxAtkRange"))
                bw.Write((int)jsonObj.GetNumber("maxAtkRange"));

            if (jsonObj.ContainsKey("minRecRange"))
                bw.Write((int)jsonObj.GetNumber("minRecRange"));

            if (jsonObj.ContainsKey("maxRecRange"))
                bw.Write((int)jsonObj.GetNumber("maxRecRange"));

            if (jsonObj.ContainsKey("collisionSize"))
                bw.Write((int)jsonObj.GetNumber("collisionSize"));

            // Written as an 8-byte long, the same width as the code field in the skillInfo,
            // skillActive, skillCont and skillPassive converters. It is truncated toward zero from
            // the JSON number.
            if (jsonObj.ContainsKey("attackSkill"))
                bw.Write((long)jsonObj.GetNumber("attackSkill"));

            // Both skill lists go through the long-element helper, so each element takes 8 bytes
            // after the int32 count.
            this.JsonIDArrayPaser(ref bw, jsonObj, "activeSkill", false);
            this.JsonIDArrayPaser(ref bw, jsonObj, "passiveSkill", false);

            this.JsonArrayPaser(ref bw, jsonObj, "talentSet", false);
            // The "ai" list holds strings, each written length-prefixed after the count.
            this.JsonArrayPaser(ref bw, jsonObj, "ai", true);
        }
        sw.Stop();
        bw.Close();
        Debug.Log("Finish Write - heroInfoConvert : " + sw.ElapsedMilliseconds);
    }

    /// <summary>
    /// Writes the talent set table: count, then per record four int32 scalars followed by the
    /// "talent" int array.
    /// </summary>
    private void talentSetInfoConvert(JSONArray jsonArray, FileStream fs)
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();
        BinaryWriter bw = new BinaryWriter(fs);
        if (bw == null)
            return;

        int iLen = jsonArray.Length;
        bw.Write(iLen);

        for (int i = 0; i < jsonArray.Length; i++)
        {
            JSONObject jsonObj = jsonArray[i].Obj;

            if (jsonObj.ContainsKey("code"))
                bw.Write((int)jsonObj.GetNumber("code"));

            if (jsonObj.ContainsKey("heroIndex"))
                bw.Write((int)jsonObj.GetNumber("heroIndex"));

            if (jsonObj.ContainsKey("prtIndex"))
                bw.Write((int)jsonObj.GetNumber("prtIndex"));

            if (jsonObj.ContainsKey("enhanced"))
                bw.Write((int)jsonObj.GetNumber("enhanced"));

            // Written last in each record as an int32 count plus int32 elements, or skipped
            // entirely if the key is missing.
            this.JsonArrayPaser(ref bw, jsonObj, "talent", false);
        }
        sw.Stop();
        bw.Close();
        Debug.Log("Finish Write - talentSetInfoConvert : " + sw.ElapsedMilliseconds);
    }

    /// <summary>
    /// Writes the talent table: count, then per record "code" and "depth" as int32, followed by two
    /// int32 arrays.
    /// </summary>
    private void talentInfoConvert(JSONArray jsonArray, FileStream fs)
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();
        BinaryWriter bw = new BinaryWriter(fs);
        if (bw == null)
            return;

        int iLen = jsonArray.Length;
        bw.Write(iLen);

        for (int i = 0; i < jsonArray.Length; i++)
        {
            JSONObject jsonObj = jsonArray[i].Obj;

            if (jsonObj.ContainsKey("code"))
                bw.Write((int)jsonObj.GetNumber("code"));

            if (jsonObj.ContainsKey("depth"))
                bw.Write((int)jsonObj.GetNumber("depth"));

            // "cost" is written before "talentSkill", and a reader must take them in that order
            // because neither carries a name.
            this.JsonArrayPaser(ref bw, jsonObj, "cost", false);
            this.JsonArrayPaser(ref bw, jsonObj, "talentSkill", false);
        }
        sw.Stop();
        bw.Close();

        Debug.Log("Finish Write - talentInfoConvert : " + sw.ElapsedMilliseconds);
    }
    /// <summary>
    /// Writes the unit table: count, then per record cost and quantity before code, upgrade and
    /// derivation data with their material pair lists, then the same kind of stat block as the hero
    /// table, ending with the attack skill and two lists.
    /// </summary>
    private void unitInfoConvert(JSONArray jsonArray, FileStream fs)
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();
        BinaryWriter bw = new BinaryWriter(fs);
        if (bw == null)
            return;

        int iLen = jsonArray.Length;
        bw.Write(iLen);

        for (int i = 0; i < jsonArray.Length; i++)
        {
            JSONObject jsonObj = jsonArray[i].Obj;
            // This table starts its record with "cost" and "quantity", not "code", so its field
            // order differs from the other tables and a reader must follow this order.
            if (jsonObj.ContainsKey("cost"))
                bw.Write((int)jsonObj.GetNumber("cost"));

            if (jsonObj.ContainsKey("quantity"))
                bw.Write((int)jsonObj.GetNumber("quantity"));

            if (jsonObj.ContainsKey("code"))
                bw.Write((int)jsonObj.GetNumber("code"));

            if (jsonObj.ContainsKey("baseUnitCode"))
                bw.Write((int)jsonObj.GetNumber("baseUnitCode"));

            if (jsonObj.ContainsKey("upgraded"))
                bw.Write((int)jsonObj.GetNumber("upgraded"));

            if (jsonObj.ContainsKey("upgTime"))
                bw.Write((int)jsonObj.GetNumber("upgTime"));

            if (jsonObj.ContainsKey("upgCost"))
                bw.Write((int)jsonObj.GetNumber("upgCost"));

            // Upgrade materials written as count plus i,c int32 pairs, placed between "upgCost"
            // and "derivUnit".
            this.JsonTwoArrayPaser(ref bw, jsonObj, "upgMat", "i", "c", false, false);

            if (jsonObj.ContainsKey("derivUnit"))
                bw.Write((int)jsonObj.GetNumber("derivUnit"));

            if (jsonObj.ContainsKey("derivCost"))
                bw.Write((int)jsonObj.GetNumber("derivCost"));

            // Derivation materials use the same count plus i,c pair layout.
            this.JsonTwoArrayPaser(ref bw, jsonObj, "derivMat", "i", "c", false, false);

            if (jsonObj.ContainsKey("modelCode"))
                bw.Write(jsonObj.GetString("modelCode"));

            if (jsonObj.ContainsKey("race"))
                bw.Write(jsonObj.GetString("race"));

            if (jsonObj.ContainsKey("type"))
                bw.Write(jsonObj.GetString("type"));

            if (jsonObj.ContainsKey("atk"))
                bw.Write((int)jsonObj.GetNumber("atk"));

            if (jsonObj.ContainsKey("def"))
                bw.Write((int)jsonObj.GetNumber("def"));

            if (jsonObj.ContainsKey("atkType"))
                bw.Write(jsonObj.GetString("atkType"));

            if (jsonObj.ContainsKey("defType"))
                bw.Write(jsonObj.GetString("defType"));

            if (jsonObj.ContainsKey("hp"))
                bw.Write((int)jsonObj.GetNumber("hp"));

            if (jsonObj.ContainsKey("flight"))
                bw.Write(jsonObj.GetBoolean("flight"));

            if (jsonObj.ContainsKey("moveSpd"))
                bw.Write((int)jsonObj.GetNumber("moveSpd"));

            if (jsonObj.ContainsKey("atkSpd"))
                bw.Write((int)jsonObj.GetNumber("atkSpd"));

            if (jsonObj.ContainsKey("atkDelay"))
                bw.Write((int)jsonObj.GetNumber("atkDelay"));

            if (jsonObj.ContainsKey("multiAtkChance"))
                bw.Write((int)jsonObj.GetNumber("multiAtkChance"));

            if (jsonObj.ContainsKey("multiAtkDelay"))
                bw.Write((int)jsonObj.GetNumber("multiAtkDelay"));

            if (jsonObj.ContainsKey("morale"))
                bw.Write((int)jsonObj.GetNumber("morale"));

            if (jsonObj.ContainsKey("critChance"))
                bw.Write((int)jsonObj.GetNumber("critChance"));

            if (jsonObj.ContainsKey("critMod"))
                bw.Write((int)jsonObj.GetNumber("critMod"));

            if (jsonObj.ContainsKey("dodgeChance"))
                bw.Write((int)jsonObj.GetNumber("dodgeChance"));

            if (jsonObj.ContainsKey("deployTime"))
                bw.Write((int)jsonObj.GetNumber("deployTime"));

            if (jsonObj.ContainsKey("minAtkRange"))
                bw.Write((int)jsonObj.GetNumber("minAtkRange"));

            if (jsonObj.ContainsKey("maxAtkRange"))
                bw.Write((int)jsonObj.GetNumber("maxAtkRange"));

            if (jsonObj.ContainsKey("minRecRange"))
                bw.Write((int)jsonObj.GetNumber("minRecRange"));

            if (jsonObj.ContainsKey("maxRecRange"))
                bw.Write((int)jsonObj.GetNumber("maxRecRange"));

            if (jsonObj.ContainsKey("collisionSize"))
                bw.Write((int)jsonObj.GetNumber("collisionSize"));

            // Truncated to an 8-byte long, matching the width used for the hero table's attack
            // skill.
            if (jsonObj.ContainsKey("attackSkill"))
                bw.Write((long)jsonObj.GetNumber("attackSkill"));

            // array
            this.JsonIDArrayPaser(ref bw, jsonObj, "passiveSkill", false);

            // Unlike the hero table, only "passiveSkill" and "ai" follow, so this table has no
            // activeSkill or talentSet arrays.
            this.JsonArrayPaser(ref bw, jsonObj, "ai", true);
        }
        sw.Stop();
        bw.Close();
        Debug.Log("Finish Write - unitInfoConvert : " + sw.ElapsedMilliseconds);
    }

    /// <summary>
    /// Writes the rune table table: count, then per record code, an int32 "passiveSkill" array,
    /// price, a material pair list, three int32 arrays and the sell price.
    /// </summary>
    private void runeTableInfoConvert(JSONArray jsonArray, FileStream fs)
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();
        BinaryWriter bw = new BinaryWriter(fs);
        if (bw == null)
            return;

        int iLen = jsonArray.Length;
        bw.Write(iLen);

        for (int i = 0; i < jsonArray.Length; i++)
        {
            JSONObject jsonObj = jsonArray[i].Obj;

            if (jsonObj.ContainsKey("code"))
                bw.Write((int)jsonObj.GetNumber("code"));

            // Here "passiveSkill" goes through the int32 helper, so its elements are 4 bytes each,
            // not 8 as in the hero and unit tables.
            this.JsonArrayPaser(ref bw, jsonObj, "passiveSkill", false);

            if (jsonObj.ContainsKey("makingPrice"))
                bw.Write((int)jsonObj.GetNumber("makingPrice"));

            // Materials written as count plus i,c int32 pairs.
            this.JsonTwoArrayPaser(ref bw, jsonObj, "makingMat", "i", "c", false, false);
            // This and the next two arrays are each written as an int32 count followed by int32
            // elements, in this order.
            this.JsonArrayPaser(ref bw, jsonObj, "metaSlotChance", false);
            this.JsonArrayPaser(ref bw, jsonObj, "colorSkill", false);
            this.JsonArrayPaser(ref bw, jsonObj, "colorSkillChance", false);

            if (jsonObj.ContainsKey("sellPrice"))
                bw.Write((int)jsonObj.GetNumber("sellPrice"));
        }
        sw.Stop();
        bw.Close();
        Debug.Log("Finish Write - runeTableInfoConvert : " + sw.ElapsedMilliseconds);
    }
    /// <summary>
    /// Writes the rune table: count, then per record code, slot and color as int32, two string
    /// arrays, then two int32 arrays.
    /// </summary>
    private void runeInfoConvert(JSONArray jsonArray, FileStream fs)
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();
        BinaryWriter bw = new BinaryWriter(fs);
        if (bw == null)
            return;

        int iLen = jsonArray.Length;
        bw.Write(iLen);

        for (int i = 0; i < jsonArray.Length; i++)
        {
            JSONObject jsonObj = jsonArray[i].Obj;

            if (jsonObj.ContainsKey("code"))
                bw.Write((int)jsonObj.GetNumber("code"));

            if (jsonObj.ContainsKey("slot"))
                bw.Write((int)jsonObj.GetNumber("slot"));

            if (jsonObj.ContainsKey("color"))
                bw.Write((int)jsonObj.GetNumber("color"));

            // "baseParam" and "subParam" hold strings, so each element is length-prefixed.
            // "subParamChance" after them is numeric.
            this.JsonArrayPaser(ref bw, jsonObj, "baseParam", true);
            this.JsonArrayPaser(ref bw, jsonObj, "subParam", true);
            this.JsonArrayPaser(ref bw, jsonObj, "subParamChance", false);

            this.JsonArrayPaser(ref bw, jsonObj, "enableSet", false);
        }
        sw.Stop();
        bw.Close();
        Debug.Log("Finish Write - runeInfoConvert : " + sw.ElapsedMilliseconds);
    }

    /// <summary>
    /// Writes the rune grade table: count, then per record "grade" and "paramCount" as int32 and
    /// the "paramMod" int32 array. This record carries no "code" field.
    /// </summary>
    private void runeGradeInfoConvert(JSONArray jsonArray, FileStream fs)
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();
        BinaryWriter bw = new BinaryWriter(fs);
        if (bw == null)
            return;

        int iLen = jsonArray.Length;
        bw.Write(iLen);

        for (int i = 0; i < jsonArray.Length; i++)
        {
            JSONObject jsonObj = jsonArray[i].Obj;

            if (jsonObj.ContainsKey("grade"))
                bw.Write((int)jsonObj.GetNumber("grade"));

            if (jsonObj.ContainsKey("paramCount"))
                bw.Write((int)jsonObj.GetNumber("paramCount"));

            this.JsonArrayPaser(ref bw, jsonObj, "paramMod", false);
        }
        sw.Stop();
        bw.Close();
        Debug.Log("Finish Write - runeGradeInfoConvert : " + sw.ElapsedMilliseconds);
    }

    /// <summary>
    /// Writes the rune parameter table: count, then per record a "param" string and a
    /// "baseParamAmount" int32.
    /// </summary>
    private void runeParamInfoConvert(JSONArray jsonArray, FileStream fs)
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();
        BinaryWriter bw = new BinaryWriter(fs);
        if (bw == null)
            return;

        int iLen = jsonArray.Length;
        bw.Write(iLen);

        for (int i = 0; i < jsonArray.Length; i++)
        {
            JSONObject jsonObj = jsonArray[i].Obj;

            // The string comes first in each record. For "x" with amount 5, the record is 1 length
            // byte, 1 character byte, then 4 bytes for 5.
            if (jsonObj.ContainsKey("param"))
                bw.Write(jsonObj.GetString("param"));

            if (jsonObj.ContainsKey("baseParamAmount"))
                bw.Write((int)jsonObj.GetNumber("baseParamAmount"));
        }
        sw.Stop();
        bw.Close();
        Debug.Log("Finish Write - runeParamInfoConvert : " + sw.ElapsedMilliseconds);
    }

    /// <summary>
    /// Writes the rune set table: count, then per record code followed by the "effectSet" and
    /// "setSkill" int32 arrays, in that order.
    /// </summary>
    private void runeSetInfoConvert(JSONArray jsonArray, FileStream fs)
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();
        BinaryWriter bw = new BinaryWriter(fs);
        if (bw == null)
            return;

        int iLen = jsonArray.Length;
        bw.Write(iLen);

        for (int i = 0; i < jsonArray.Length; i++)
        {
            JSONObject jsonObj = jsonArray[i].Obj;

            if (jsonObj.ContainsKey("code"))
                bw.Write((int)jsonObj.GetNumber("code"));

            this.JsonArrayPaser(ref bw, jsonObj, "effectSet", false);
            this.JsonArrayPaser(ref bw, jsonObj, "setSkill", false);
        }
        sw.Stop();
        bw.Close();
        Debug.Log("Finish Write - runeSetInfoConvert : " + sw.ElapsedMilliseconds);
    }

    /// <summary>
    /// Writes the color skill table: count, then per record "code" and "colorSkill", each as int32
    /// when present.
    /// </summary>
    private void colorSkillInfoConvert(JSONArray jsonArray, FileStream fs)
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();
        BinaryWriter bw = new BinaryWriter(fs);
        if (bw == null)
            return;

        int iLen = jsonArray.Length;
        bw.Write(iLen);

        for (int i = 0; i < jsonArray.Length; i++)
        {
            JSONObject jsonObj = jsonArray[i].Obj;

            if (jsonObj.ContainsKey("code"))
                bw.Write((int)jsonObj.GetNumber("code"));

            if (jsonObj.ContainsKey("colorSkill"))
                bw.Write((int)jsonObj.GetNumber("colorSkill"));
        }
        sw.Stop();
        bw.Close();
        Debug.Log("Finish Write - colorSkillInfoConvert : " + sw.ElapsedMilliseconds);
    }

    /// <summary>
    /// Writes the skill table: count, then per record a radius, a long code, level and timing ints,
    /// activation strings, a condition code and an "onEvent" list with one string and two ints per
    /// entry.
    /// </summary>
    private void skillInfoConvert(JSONArray jsonArray, FileStream fs)
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();
        BinaryWriter bw = new BinaryWriter(fs);
        if (bw == null)
            return;

        int iLen = jsonArray.Length;
        bw.Write(iLen);

        for (int i = 0; i < jsonArray.Length; i++)
        {
            JSONObject jsonObj = jsonArray[i].Obj;

            // "effectRadius" is written ahead of "code" in this table, so a reader must take the
            // radius first.
            if (jsonObj.ContainsKey("effectRadius"))
                bw.Write((int)jsonObj.GetNumber("effectRadius"));

            // The skill code is 8 bytes here, while "baseSkillCode" just after it is 4.
            if (jsonObj.ContainsKey("code"))
                bw.Write((long)jsonObj.GetNumber("code"));

            if (jsonObj.ContainsKey("baseSkillCode"))
                bw.Write((int)jsonObj.GetNumber("baseSkillCode"));

            if (jsonObj.ContainsKey("skillLevel"))
                bw.Write((int)jsonObj.GetNumber("skillLevel"));

            if (jsonObj.ContainsKey("actionType"))
                bw.Write(jsonObj.GetString("actionType"));

            if (jsonObj.ContainsKey("castingTime"))
                bw.Write((int)jsonObj.GetNumber("castingTime"));

            if (jsonObj.ContainsKey("delayTime"))
                bw.Write((int)jsonObj.GetNumber("delayTime"));

            if (jsonObj.ContainsKey("coolTime"))
                bw.Write((int)jsonObj.GetNumber("coolTime"));

            if (jsonObj.ContainsKey("minRange"))
                bw.Write((int)jsonObj.GetNumber("minRange"));

            if (jsonObj.ContainsKey("maxRange"))
                bw.Write((int)jsonObj.GetNumber("maxRange"));

            if (jsonObj.ContainsKey("actionTime"))
                bw.Write((int)jsonObj.GetNumber("actionTime"));

            if (jsonObj.ContainsKey("activateType"))
                bw.Write(jsonObj.GetString("activateType"));

            if (jsonObj.ContainsKey("activateTargetType"))
                bw.Write(jsonObj.GetString("activateTargetType"));

            if (jsonObj.ContainsKey("activateTargetRelation"))
                bw.Write(jsonObj.GetString("activateTargetRelation"));

            if (jsonObj.ContainsKey("activeConditionCode"))
                bw.Write((int)jsonObj.GetNumber("activeConditionCode"));

            // Counted event list; per entry it writes ei.e as a string, ei.rg as int32, then the
            // entry's own "s" as int32.
            if (jsonObj.ContainsKey("onEvent"))
            {
                JSONArray jArray1 = jsonObj.GetArray("onEvent");
                if (jArray1 != null)
                {
                    int iLen2 = jArray1.Length;
                    bw.Write(iLen2);

                    for (int n = 0; n < jArray1.Length; n++)
                    {
                        // "ei" is read from each entry with no key checks on it or on "e" and
                        // "rg", so every entry contributes all three values.
                        JSONObject tmpObj = jArray1[n].Obj.GetObject("ei");
                        string sValue = tmpObj.GetString("e");
                        bw.Write(sValue);

                        int iValue = (int)tmpObj.GetNumber("rg");
                        bw.Write(iValue);

                        // "s" comes from the entry itself, not from "ei". An entry such as
                        // {"ei":{"e":"x","rg":2},"s":4} writes "x", 2, 4.
                        iValue = (int)jArray1[n].Obj.GetNumber("s");
                        bw.Write(iValue);
                    }
                }
            }
        }
        // Here the writer closes before the timer stops, so the logged time includes the flush.
        // The skillActive, skillPassive, skillCondition and skillFeature converters use the same
        // order.
        bw.Close();
        sw.Stop();
        Debug.Log("Finish Write - skillInfoConvert : " + sw.ElapsedMilliseconds);
    }

    /// <summary>
    /// Writes the active skill table: count, then per record a long code, two strings, three int32
    /// values and two int32 arrays.
    /// </summary>
    private void skillActiveInfoConvert(JSONArray jsonArray, FileStream fs)
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();
        BinaryWriter bw = new BinaryWriter(fs);
        if (bw == null)
            return;

        int iLen = jsonArray.Length;
        bw.Write(iLen);

        for (int i = 0; i < jsonArray.Length; i++)
        {
            JSONObject jsonObj = jsonArray[i].Obj;

            // The code is written as an 8-byte long, while "amount", "atkMod" and
            // "activeConditionCode" after it are 4-byte ints.
            if (jsonObj.ContainsKey("code"))
                bw.Write((long)jsonObj.GetNumber("code"));

            if (jsonObj.ContainsKey("effectType"))
                bw.Write(jsonObj.GetString("effectType"));

            if (jsonObj.ContainsKey("atkType"))
                bw.Write(jsonObj.GetString("atkType"));

            if (jsonObj.ContainsKey("amount"))
                bw.Write((int)jsonObj.GetNumber("amount"));

            if (jsonObj.ContainsKey("atkMod"))
                bw.Write((int)jsonObj.GetNumber("atkMod"));

            if (jsonObj.ContainsKey("activeConditionCode"))
                bw.Write((int)jsonObj.GetNumber("activeConditionCode"));

            // "featureCodes" comes before "featureEffectCode", each as an int32 count plus int32
            // elements.
            this.JsonArrayPaser(ref bw, jsonObj, "featureCodes", false);
            this.JsonArrayPaser(ref bw, jsonObj, "featureEffectCode", false);
        }

        bw.Close();
        sw.Stop();
        Debug.Log("Finish Write - skillActiveInfoConvert : " + sw.ElapsedMilliseconds);
    }

    /// <summary>
    /// Writes the continuous skill table: count, then per record a long code, flags, strings,
    /// duration and stack ints, a condition code and an "onEvent" list with five values per entry.
    /// </summary>
    private void skillContInfoConvert(JSONArray jsonArray, FileStream fs)
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();
        BinaryWriter bw = new BinaryWriter(fs);
        if (bw == null)
            return;

        int iLen = jsonArray.Length;
        bw.Write(iLen);

        for (int i = 0; i < jsonArray.Length; i++)
        {
            JSONObject jsonObj = jsonArray[i].Obj;

            if (jsonObj.ContainsKey("code"))
                bw.Write((long)jsonObj.GetNumber("code"));

            // Each boolean here ("unique", "coverable", "stackable", "visible", "isDispel") takes
            // exactly one byte.
            if (jsonObj.ContainsKey("unique"))
                bw.Write(jsonObj.GetBoolean("unique"));

            if (jsonObj.ContainsKey("iconName"))
                bw.Write(jsonObj.GetString("iconName"));

            if (jsonObj.ContainsKey("owner"))
                bw.Write(jsonObj.GetString("owner"));

            if (jsonObj.ContainsKey("benefitType"))
                bw.Write(jsonObj.GetString("benefitType"));

            if (jsonObj.ContainsKey("groupType"))
                bw.Write(jsonObj.GetString("groupType"));

            if (jsonObj.ContainsKey("duration"))
                bw.Write((int)jsonObj.GetNumber("duration"));

            if (jsonObj.ContainsKey("coverable"))
                bw.Write(jsonObj.GetBoolean("coverable"));

            if (jsonObj.ContainsKey("stackable"))
                bw.Write(jsonObj.GetBoolean("stackable"));

            if (jsonObj.ContainsKey("initStack"))
                bw.Write((int)jsonObj.GetNumber("initStack"));

            if (jsonObj.ContainsKey("maxStack"))
                bw.Write((int)jsonObj.GetNumber("maxStack"));

            if (jsonObj.ContainsKey("stackSpend"))
                bw.Write((int)jsonObj.GetNumber("stackSpend"));

            if (jsonObj.ContainsKey("visible"))
                bw.Write(jsonObj.GetBoolean("visible"));

            if (jsonObj.ContainsKey("isDispel"))
                bw.Write(jsonObj.GetBoolean("isDispel"));

            if (jsonObj.ContainsKey("activeConditionCode"))
                bw.Write((int)jsonObj.GetNumber("activeConditionCode"));

            // Same list shape as in skillInfoConvert, plus ev.c and ev.n between the "ei" values
            // and "s".
            if (jsonObj.ContainsKey("onEvent"))
            {
                JSONArray jArray1 = jsonObj.GetArray("onEvent");
                if (jArray1 != null)
                {
                    int iLen2 = jArray1.Length;
                    bw.Write(iLen2);

                    for (int n = 0; n < jArray1.Length; n++)
                    {
                        JSONObject tmpObj = jArray1[n].Obj.GetObject("ei");
                        string sValue = tmpObj.GetString("e");
                        bw.Write(sValue);

                        int iValue = (int)tmpObj.GetNumber("rg");
                        bw.Write(iValue);

                        // tmpObj is reused for "ev". The order per entry is e string, rg int, c
                        // string, n int, s int.
                        tmpObj = jArray1[n].Obj.GetObject("ev");
                        sValue = tmpObj.GetString("c");
                        bw.Write(sValue);

                        iValue = (int)tmpObj.GetNumber("n");
                        bw.Write(iValue);

                        // "s" is read from the entry itself and closes each five-value event
                        // entry.
                        iValue = (int)jArray1[n].Obj.GetNumber("s");
                        bw.Write(iValue);
                    }
                }
            }
        }
        sw.Stop();
        bw.Close();
        Debug.Log("Finish Write - skillContInfoConvert : " + sw.ElapsedMilliseconds);
    }

    /// <summary>
    /// Writes the passive skill table: count, then per record a long code, three strings, two int32
    /// params and a condition code.
    /// </summary>
    private void skillPassiveInfoConvert(JSONArray jsonArray, FileStream fs)
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();
        BinaryWriter bw = new BinaryWriter(fs);
        if (bw == null)
            return;

        int iLen = jsonArray.Length;
        bw.Write(iLen);

        for (int i = 0; i < jsonArray.Length; i++)
        {
            JSONObject jsonObj = jsonArray[i].Obj;

            if (jsonObj.ContainsKey("code"))
                bw.Write((long)jsonObj.GetNumber("code"));

            if (jsonObj.ContainsKey("passiveType"))
                bw.Write(jsonObj.GetString("passiveType"));

            // "param0" and "param1" are strings here, while "param2" and "param3" are ints. Each
            // table sets its own types for these param keys.
            if (jsonObj.ContainsKey("param0"))
                bw.Write(jsonObj.GetString("param0"));

            if (jsonObj.ContainsKey("param1"))
                bw.Write(jsonObj.GetString("param1"));

            // Written as int32 after truncation toward zero.
            if (jsonObj.ContainsKey("param2"))
                bw.Write((int)jsonObj.GetNumber("param2"));

            if (jsonObj.ContainsKey("param3"))
                bw.Write((int)jsonObj.GetNumber("param3"));

            if (jsonObj.ContainsKey("activeConditionCode"))
                bw.Write((int)jsonObj.GetNumber("activeConditionCode"));
        }

        bw.Close();
        sw.Stop();
        Debug.Log("Finish Write - skillPassiveInfoConvert : " + sw.ElapsedMilliseconds);
    }

    /// <summary>
    /// Writes the skill condition table: count, then per record an int32 code, name and criteria
    /// strings, a string param0, int32 param1 and param2, and string param3 and desc.
    /// </summary>
    private void skillConditionInfoConvert(JSONArray jsonArray, FileStream fs)
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();
        BinaryWriter bw = new BinaryWriter(fs);
        if (bw == null)
            return;

        int iLen = jsonArray.Length;
        bw.Write(iLen);

        for (int i = 0; i < jsonArray.Length; i++)
        {
            JSONObject jsonObj = jsonArray[i].Obj;

            if (jsonObj.ContainsKey("code"))
                bw.Write((int)jsonObj.GetNumber("code"));

            // Text fields such as "name" and, at the end, "desc" are written into the binary
            // record as length-prefixed strings.
            if (jsonObj.ContainsKey("name"))
                bw.Write(jsonObj.GetString("name"));

            if (jsonObj.ContainsKey("criteriaType"))
                bw.Write(jsonObj.GetString("criteriaType"));

            if (jsonObj.ContainsKey("param0"))
                bw.Write(jsonObj.GetString("param0"));

            // In this table only param1 and param2 are numbers; param0 and param3 are strings.
            if (jsonObj.ContainsKey("param1"))
                bw.Write((int)jsonObj.GetNumber("param1"));

            if (jsonObj.ContainsKey("param2"))
                bw.Write((int)jsonObj.GetNumber("param2"));

            if (jsonObj.ContainsKey("param3"))
                bw.Write(jsonObj.GetString("param3"));

            if (jsonObj.ContainsKey("desc"))
                bw.Write(jsonObj.GetString("desc"));
        }

        bw.Close();
        sw.Stop();
        Debug.Log("Finish Write - skillConditionInfoConvert : " + sw.ElapsedMilliseconds);
    }

    /// <summary>
    /// Writes the skill feature table: count, then per record an int32 code, the desc and type
    /// strings, string param0 and param1, and int32 param2, param3 and condition code.
    /// </summary>
    private void skillFeatureInfoConvert(JSONArray jsonArray, FileStream fs)
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();
        BinaryWriter bw = new BinaryWriter(fs);
        if (bw == null)
            return;

        int iLen = jsonArray.Length;
        bw.Write(iLen);

        for (int i = 0; i < jsonArray.Length; i++)
        {
            JSONObject jsonObj = jsonArray[i].Obj;

            if (jsonObj.ContainsKey("code"))
                bw.Write((int)jsonObj.GetNumber("code"));

            if (jsonObj.ContainsKey("desc"))
                bw.Write(jsonObj.GetString("desc"));

            if (jsonObj.ContainsKey("type"))
                bw.Write(jsonObj.GetString("type"));

            // Unlike the condition table, both param0 and param1 are strings here, and param3 is
            // an int.
            if (jsonObj.ContainsKey("param0"))
                bw.Write(jsonObj.GetString("param0"));

            if (jsonObj.ContainsKey("param1"))
                bw.Write(jsonObj.GetString("param1"));

            if (jsonObj.ContainsKey("param2"))
                bw.Write((int)jsonObj.GetNumber("param2"));

            if (jsonObj.ContainsKey("param3"))
                bw.Write((int)jsonObj.GetNumber("param3"));

            if (jsonObj.ContainsKey("activeConditionCode"))
                bw.Write((int)jsonObj.GetNumber("activeConditionCode"));
        }

        // The writer closes before the timer stops, so the logged time includes the final flush.
        bw.Close();
        sw.Stop();
        Debug.Log("Finish Write - skillFeatureInfoConvert : " + sw.ElapsedMilliseconds);
    }
    #endregion
}

/*
 * Holds game data rows loaded from binary table files and makes them searchable by code. Each
 * `*InfoTable` class owns one dictionary. Its constructor passes the table name and its own
 * `ReadFile` to `FileManager.OpenTableFile`, and `ReadFile` fills the dictionary from a
 * `BinaryReader`. Every file starts with an `Int32` row count; each row is a fixed sequence of
 * fields, and every list inside a row is preceded by its own `Int32` element count. `GetData`
 * wraps `TryGetValue`, and `ClearTable` empties and drops the dictionary. The read order in each
 * `ReadFile` must match the file byte for byte; the order in which fields are declared in the data
 * classes does not matter.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

/// <summary>
/// One equipment row. Every list starts empty, so when the file gives a count of zero the list
/// stays empty and is never null.
/// </summary>
public class EquipInfoData
{
    public int m_nCode;
    public int m_nSlot;
    public int m_nGrade;
    public List<int> m_ListEnableHero = new List<int>();
    public int m_nMaxEnhance;
    public List<int> m_ListMaxLevel = new List<int>();
    public List<int> m_ListEnhanceCost = new List<int>();
    /// <summary>
    /// One entry per enhance-material record in the file. Each entry carries parallel item-ID and
    /// item-count lists plus an `m_nOverLab` value.
    /// </summary>
    public List<EnhanceMat> m_ListEnhanceMat = new List<EnhanceMat>();

    public int m_nAtk;
    public int m_nDef;
    public int m_nHp;
    public int m_nMoveSpd;
    public int m_nAtkSpd;
    public int m_nAtkDelay;
    public int m_nMultiAtkChance;
    public int m_nMultiAtkDelay;
    public int m_nMorale;
    public int m_nCritChance;
    public int m_nCritMod;
    public int m_nDodgeChance;
    public int m_nDeployTime;
    public int m_nMinAtkRange;
    public int m_nMaxAtkRange;
    public int m_nMinRecRange;
    public int m_nMaxRecRange;
    /// <summary>
    /// Each entry pairs a passive skill ID with a range value, both read as `Int32`.
    /// </summary>
    public List<PassiveSkillData> m_ListPassiveSkill = new List<PassiveSkillData>();

    public int m_nSellPrice;
    public int m_nExp;
    /// <summary>
    /// Item-ID and count pairs, read last in each equipment row.
    /// </summary>
    public List<ReduceMat> m_ListReduceMat = new List<ReduceMat>();
}

/// <summary>
/// One row of the equipment experience table. `EquipExpInfoTable` keys it by `m_nLevel`, so each
/// level may appear only once in the file.
/// </summary>
public class EquipExpInfoData
{
    public int m_nLevel;
    public int m_nExp;
}

/// <summary>
/// One hero row. Attack, active and passive skill codes are 64-bit values read with `ReadInt64`,
/// while talent set codes are 32-bit.
/// </summary>
public class HeroInfoData
{
    public int m_nCode;
    public int m_nBaseHeroCode;
    public int m_nPrtHeroCode;
    public int m_nEnhanced;
    public string m_strModelCode;
    public string m_strRace;
    public string m_strType;

    public int m_nAtk;
    public int m_nDef;
    public string m_strAtkType;
    public string m_strDefType;
    public int m_nHp;
    public bool m_bFlight;
    public int m_nMoveSpd;
    public int m_nAtkSpd;
    public int m_nAtkDelay;
    public int m_nMultiAtkChance;
    public int m_nMultiAtkDelay;
    public int m_nMorale;
    public int m_nCritChance;
    public int m_nCritMod;
    public int m_nDodgeChance;
    public int m_nDeployTime;
    public int m_nMinAtkRange;
    public int m_nMaxAtkRange;
    public int m_nMinRecRange;
    public int m_nMaxRecRange;
    public int m_nCollisionSize;
    /// <summary>
    /// Declared `long`, the same key type `SkillInfoTable` uses.
    /// </summary>
    public long m_nAttackSkill;
    public List<long> m_ListActiveSkill = new List<long>();
    public List<long> m_ListPassiveSkill = new List<long>();
    public List<int> m_ListTalentSet = new List<int>();
    public List<string> m_ListAi = new List<string>();
}

/// <summary>
/// One talent-set row, keyed by `m_nCode`, with a count-prefixed list of `Int32` talent codes.
/// </summary>
public class TalentSetInfoData
{
    public int m_nCode;
    public int m_nHeroIndex;
    public int m_nPrtIndex;
    public int m_nEnhanced;
    public List<int> m_nListTalent = new List<int>();
}

/// <summary>
/// One talent row: a depth value plus two count-prefixed `Int32` lists for costs and talent skills.
/// </summary>
public class TalentInfo
{
    public int m_nCode;
    public int m_nDepth;
    public List<int> m_ListCost = new List<int>();
    public List<int> m_ListTalentSkill = new List<int>();
}

/// <summary>
/// One unit row. `m_nCost` and `m_nQuantity` are declared last but are the first two values
/// `UnitInfoTable.ReadFile` reads for each row.
/// </summary>
public class UnitInfoData
{
    public int m_nCode;
    public int m_nBaseUnitCode;
    public int m_nUpgraded;
    public int m_nUpgTime;
    public int m_nUpgCost;
    /// <summary>
    /// Each entry is a material ID and count pair, read as two `Int32` values.
    /// </summary>
    public List<UnitTableMat> m_ListUpgMat = new List<UnitTableMat>();
    public int m_nDerivUnit;
    public int m_nDerivCost;
    public List<UnitTableMat> m_ListDerivMat = new List<UnitTableMat>();
    public string m_strModelCode;
    public string m_strRace;
    public string m_strType;

    public int m_nAtk;
    public int m_nDef;
    public string m_srtAtkType;
    public string m_srtDefType;
    public int m_nHp;
    public bool m_bFlight;
    public int m_nMoveSpd;
    public int m_nAtkSpd;
    public int m_nAtkDelay;
    public int m_nMultiAtkChance;
    public int m_nMultiAtkDelay;
    public int m_nMorale;
    public int m_nCritChance;
    public int m_nCritMod;
    public int m_nDodgeChance;
    public int m_nDeployTime;
    public int m_nMinAtkRange;
    public int m_nMaxAtkRange;
    public int m_nMinRecRange;
    public int m_nMaxRecRange;
    public int m_nCollisionSize;
    public long m_nAttackSkill;
    public List<long> m_ListPassiveSkill = new List<long>();
    public List<string> m_ListAi = new List<string>();
    public int m_nCost;
    public int m_nQuantity;
}

/// <summary>
/// One skill row keyed by a 64-bit code. In the file, `m_nEffectRadius` comes first and
/// `m_nActionTime` comes after `m_nMaxRange`, which differs from the declaration order here.
/// </summary>
public class SkillInfoData
{
    public long m_nCode;
    public int m_nBaseSkillCode;
    public int m_nSkillLevel;
    public string m_strActionType;
    public int m_nCastingTime;
    public int m_nDelayTime;
    public int m_nActionTime;
    public int m_nCoolTime;
    public int m_nMinRange;
    public int m_nMaxRange;
    public string m_strActivateType;
    public string m_strActivateTargetType;
    public string m_strActivateTargetRelation;
    public int m_nActiveConditionCode;
    /// <summary>
    /// As `SkillInfoTable` builds it, each `SkillEvent` holds exactly one `SkillEventInfo` plus a
    /// linked table ID.
    /// </summary>
    public List<SkillEvent> m_ListSkillEvent = new List<SkillEvent>();
    public int m_nEffectRadius;
}

/// <summary>
/// One active-skill row keyed by a 64-bit code, with two count-prefixed `Int32` lists read back to
/// back.
/// </summary>
public class SkillActiveInfoData
{
    public long m_nCode;
    public string m_strEffectType;
    public string m_strType;
    public int m_nAmount;
    public int m_nAtkMod;
    public int m_nActiveConditionCode;
    public List<int> m_ListFeatureCodes = new List<int>();
    public List<int> m_ListFeatureEffectCode = new List<int>(); //효과발동체크
}

/// <summary>
/// One continuous-effect row keyed by a 64-bit code. The five booleans are each read as a single
/// byte with `ReadBoolean`.
/// </summary>
public class SkillContInfoData
{
    public long m_nCode;
    public bool m_bUnique;
    public string m_strIconName;
    public string m_strOwner;
    public string m_strBenefitType;
    public string m_strGroupType;
    public int m_nDuration;
    public bool m_bCoverable;
    public bool m_bStackable;
    public int m_nInitStack;
    public int m_nMaxStack;
    public int m_nStackSpend;
    public bool m_bVisible;      //HUD표시할건지.
    public bool m_bIsDispel;   //같은그룹내 해로운효과 해로운효과 해제용
    public int m_nActiveConditionCode;
    public List<SkillEvent> m_ListSkillEvent = new List<SkillEvent>();
}

/// <summary>
/// One passive-skill row: a type string, two string parameters, two integer parameters and a
/// condition code.
/// </summary>
public class SkillPassiveInfoData
{
    public long m_nCode;
    public string m_strPassiveType;
    public string m_strParam0;
    public string m_strParam1;
    public int m_nParam2;
    public int m_nParam3;
    public int m_nActiveContidionCode;
}

namespace DataInfoTableRepeats
{
/// <summary>
/// Plain field holder. Because it sits in the `DataInfoTableRepeats` namespace, code outside that
/// namespace must qualify it or import the namespace.
/// </summary>
public class SkillConditionInfoData
{
    public int m_nCode;
    public string m_strName;
    public string m_strCriteriaType;
    public string m_strParam0;
    public int m_nParam1;
    public int m_nParam2;
    public string m_strParam3;
    public string m_strDesc;
}

/// <summary>
/// Plain field holder pairing a type string with two string parameters, two integer parameters and
/// a condition code.
/// </summary>
public class SkillFeatureInfoData
{
    public int m_nCode;
    public string m_strDesc;
    public string m_strType;
    public string m_strParam0;
    public string m_strParam1;
    public int m_nParam2;
    public int m_nParam3;
    public int m_nActiveConditionCode;
}

/// <summary>
/// Rune recipe row. Every list starts empty, so a reader that adds nothing leaves it empty rather
/// than null.
/// </summary>
public class RuneTableInfoData
{
    public int m_nCode;
    public int m_nMakingPrice;
    public int m_nSellPrice;
    public List<int> m_ListPassiveSkill = new List<int>();
    public List<RuneMakingMat> m_ListMakingMat = new List<RuneMakingMat>();
    public List<int> m_ListMetaSlotChance = new List<int>();
    public List<int> m_ListColorSkill = new List<int>();
    public List<int> m_ListColorSkillChance = new List<int>();
}

/// <summary>
/// Rune row whose base and sub parameters are kept as strings, alongside an `Int32` chance list and
/// set codes.
/// </summary>
public class RuneInfoData
{
    public int m_nCode;
    public int m_nSlot;
    public int m_nColor;
    public List<string> m_ListBaseParam = new List<string>();
    public List<string> m_ListSubParam = new List<string>();
    public List<int> m_ListSubParamChance = new List<int>();
    public List<int> m_ListEnableSet = new List<int>();
}

public class RuneGradeInfoData     //현제 프리팹에 의존 해서 만들어 졌음.
{
    public int m_nGrade;
    public int m_nParamCount;
    public List<int> m_ListParamMod = new List<int>();
}

/// <summary>
/// Pairs a parameter name string with its base integer amount.
/// </summary>
public class RuneParamInfoData
{
    public string m_strParam;  //트리거.
    public int m_nBaseParamAmount;
}

public class RuneSetInfoData
{
    public int m_nCode;
    public List<int> m_ListEffectSet = new List<int>();
    public List<int> m_ListSetSkill = new List<int>();
}

public class ColorSkillInfoData
{
    public int m_nCode;
    public int m_nColorSkill;
}
}

/// <summary>
/// Equipment table keyed by `m_nCode`. It exists to fill one dictionary from a file and answer
/// lookups by code.
/// </summary>
public class EquipInfoTable
{
    /// <summary>
    /// Filled only by `ReadFile`. Set to null by `ClearTable`, after which every lookup throws
    /// `NullReferenceException`.
    /// </summary>
    Dictionary<int, EquipInfoData> dataMap = new Dictionary<int, EquipInfoData>();

    /// <summary>
    /// Passes `ReadFile` as the callback that turns the opened table file into dictionary rows.
    /// </summary>
    public EquipInfoTable(string strTableName)
    {
        FileManager.Get().OpenTableFile(strTableName, ReadFile);
    }
    /// <summary>
    /// On a missing ID, `data` is left at its default of null, a warning is logged, and the result
    /// is false. Callers must check the return value before using `data`.
    /// </summary>
    public bool GetData(int id, out EquipInfoData data)
    {
        if (false == dataMap.TryGetValue(id, out data))
        {
            Debug.LogWarning("None HeroInfoTable data By ID" + id);
            return false;
        }
        return true;
    }
    /// <summary>
    /// Reads the row count, then each row in order: header ints, hero list, max enhance, max-level
    /// list, cost list, material records, 17 stat ints, passive pairs, sell price, exp, and
    /// reduce-material pairs. Any change to the writer's order shifts every later field.
    /// </summary>
    public void ReadFile(BinaryReader br)
    {
        // A count of zero, or a negative count, skips the loop and leaves the table empty.
        int nLength = br.ReadInt32();

        for (int nIndex = 0; nIndex < nLength; nIndex++)
        {
            EquipInfoData Table = new EquipInfoData();

            Table.m_nCode = br.ReadInt32();
            Table.m_nSlot = br.ReadInt32();
            Table.m_nGrade = br.ReadInt32();

            int nEnableHeroCount = br.ReadInt32();
            for (int nEnableHero = 0; nEnableHero < nEnableHeroCount; nEnableHero++)
            {
                Table.m_ListEnableHero.Add(br.ReadInt32());
            }

            Table.m_nMaxEnhance = br.ReadInt32();

            // This count is read on its own and is not checked against `m_nMaxEnhance`. For
            // example, a max enhance of 5 with a count of 3 yields three levels.
            int nEquipCount = br.ReadInt32();
            for (int nEquip = 0; nEquip < nEquipCount; nEquip++)
            {
                Table.m_ListMaxLevel.Add(br.ReadInt32());
            }

            int nEnhanceCost = br.ReadInt32();
            for (int nEnhance = 0; nEnhance < nEnhanceCost; nEnhance++)
            {
                Table.m_ListEnhanceCost.Add(br.ReadInt32());
            }

            int nEnhanceMatCount = br.ReadInt32();
            for (int nEnhanceMat = 0; nEnhanceMat < nEnhanceMatCount; nEnhanceMat++)
            {
                // Each material record has its own pair count. The pairs are stored interleaved,
                // ID then count, so a count of 2 consumes four `Int32` values before `m_nOverLab`.
                int nEnhanceMaxCount = br.ReadInt32();

                EnhanceMat data = new EnhanceMat();
                data.m_ListItemID = new List<int>();
                data.m_ListItemCount = new List<int>();

                for (int nCount = 0; nCount < nEnhanceMaxCount; nCount++)
                {
                    data.m_ListItemID.Add(br.ReadInt32());
                    data.m_ListItemCount.Add(br.ReadInt32());
                }

                // Read after all pairs of this record, so it is always the record's last `Int32`.
                data.m_nOverLab = br.ReadInt32();

                Table.m_ListEnhanceMat.Add(data);
            }

            // Seventeen stat values follow in a fixed order, matching the declaration order of the
            // stat fields above.
            Table.m_nAtk = br.ReadInt32();
            Table.m_nDef = br.ReadInt32();
            Table.m_nHp = br.ReadInt32();
            Table.m_nMoveSpd = br.ReadInt32();
            Table.m_nAtkSpd = br.ReadInt32();
            Table.m_nAtkDelay = br.ReadInt32();
            Table.m_nMultiAtkChance = br.ReadInt32();
            Table.m_nMultiAtkDelay = br.ReadInt32();
            Table.m_nMorale = br.ReadInt32();
            Table.m_nCritChance = br.ReadInt32();
            Table.m_nCritMod = br.ReadInt32();
            Table.m_nDodgeChance = br.ReadInt32();
            Table.m_nDeployTime = br.ReadInt32();
            Table.m_nMinAtkRange = br.ReadInt32();
            Table.m_nMaxAtkRange = br.ReadInt32();
            Table.m_nMinRecRange = br.ReadInt32();
            Table.m_nMaxRecRange = br.ReadInt32();

            int nPassiveSkillCount = br.ReadInt32();
            for (int nPassiveSkill = 0; nPassiveSkill < nPassiveSkillCount; nPassiveSkill++)
            {
                PassiveSkillData data = new PassiveSkillData();
                data.m_nSkillPassiveID = br.ReadInt32();
                data.m_nRange = br.ReadInt32();

                Table.m_ListPassiveSkill.Add(data);
            }

            Table.m_nSellPrice = br.ReadInt32();
            Table.m_nExp = br.ReadInt32();

            int nReduceMatCount = br.ReadInt32();
            for (int nReduceMat = 0; nReduceMat < nReduceMatCount; nReduceMat++)
            {
                ReduceMat data = new ReduceMat();
                data.m_nItemID = br.ReadInt32();
                data.m_nCount = br.ReadInt32();

                Table.m_ListReduceMat.Add(data);
            }

            // `Dictionary.Add` throws `ArgumentException` if two rows share a code. That ends the
            // read with earlier rows already stored, and `br.Close` is not reached.
            dataMap.Add(Table.m_nCode, Table);
        }

        // Closing the reader also closes its underlying stream, so `ReadFile` takes ownership of
        // the reader it is handed.
        br.Close();
    }
    /// <summary>
    /// Calling this twice is harmless because of the null check. After the first call, `GetData`
    /// and any further `ReadFile` would hit a null dictionary.
    /// </summary>
    public void ClearTable()
    {
        if (dataMap != null)
        {
            dataMap.Clear();
        }
        dataMap = null;
    }
}

/// <summary>
/// Experience table keyed by level rather than by a code field.
/// </summary>
public class EquipExpInfoTable
{
    Dictionary<int, EquipExpInfoData> dataMap = new Dictionary<int, EquipExpInfoData>();

    public EquipExpInfoTable(string strTableName)
    {
        FileManager.Get().OpenTableFile(strTableName, ReadFile);
    }
    public bool GetData(int id, out EquipExpInfoData data)
    {
        if (false == dataMap.TryGetValue(id, out data))
        {
            Debug.LogWarning("None HeroInfoTable data By ID" + id);
            return false;
        }
        return true;
    }
    public void ReadFile(BinaryReader br)
    {
        int nLength = br.ReadInt32();
        
        for (int nIndex = 0; nIndex < nLength; nIndex++)
        {
            EquipExpInfoData Table = new EquipExpInfoData();

            // Each row is exactly two `Int32` values: level then exp.
            Table.m_nLevel = br.ReadInt32();
            Table.m_nExp = br.ReadInt32();

            // A repeated level in the file throws on `Add`, ending the read before `br.Close`
            // runs.
            dataMap.Add(Table.m_nLevel, Table);
        }

        br.Close();
    }
    public void ClearTable()
    {
        if (dataMap != null)
        {
            dataMap.Clear();
        }
        dataMap = null;
    }
}

/// <summary>
/// Hero table keyed by `m_nCode`. Besides `GetData`, it offers a presence check that does not log.
/// </summary>
public class HeroInfoTable
{
    Dictionary<int, HeroInfoData> dataMap = new Dictionary<int, HeroInfoData>();

    public HeroInfoTable(string strTableName)
    {
        FileManager.Get().OpenTableFile(strTableName, ReadFile);
    }
    /// <summary>
    /// Use this to test for a hero without the warning `GetData` logs on a miss. It throws once
    /// `ClearTable` has nulled the map.
    /// </summary>
    public bool IsContainKey(int id)
    {
        return dataMap.ContainsKey(id);
    }
    public bool GetData(int id, out HeroInfoData data)
    {
        if (false == dataMap.TryGetValue(id, out data))
        {
            Debug.LogWarning("None HeroInfoTable data By ID" + id);
            return false;
        }
        return true;
    }
    /// <summary>
    /// Rows mix `ReadInt32`, length-prefixed `ReadString`, one-byte `ReadBoolean` and `ReadInt64`
    /// for skill codes. The exact sequence must match the file.
    /// </summary>
    public void ReadFile(BinaryReader br)
    {
        int nLength = br.ReadInt32();

        for (int nIndex = 0; nIndex < nLength; nIndex++)
        {
            HeroInfoData Table = new HeroInfoData();

            Table.m_nCode = br.ReadInt32();
            Table.m_nBaseHeroCode = br.ReadInt32();
            Table.m_nPrtHeroCode = br.ReadInt32();
            Table.m_nEnhanced = br.ReadInt32();
            // `ReadString` reads a 7-bit-encoded length prefix and then the UTF-8 bytes, so
            // strings of any length fit the layout.
            Table.m_strModelCode = br.ReadString();
            Table.m_strRace = br.ReadString();
            Table.m_strType = br.ReadString();
            Table.m_nAtk = br.ReadInt32();
            Table.m_nDef = br.ReadInt32();
            Table.m_strAtkType = br.ReadString();
            Table.m_strDefType = br.ReadString();
            Table.m_nHp = br.ReadInt32();
            Table.m_bFlight = br.ReadBoolean();
            Table.m_nMoveSpd = br.ReadInt32();
            Table.m_nAtkSpd = br.ReadInt32();
            Table.m_nAtkDelay = br.ReadInt32();
            Table.m_nMultiAtkChance = br.ReadInt32();
            Table.m_nMultiAtkDelay = br.ReadInt32();
            Table.m_nMorale = br.ReadInt32();
            Table.m_nCritChance = br.ReadInt32();
            Table.m_nCritMod = br.ReadInt32();
            Table.m_nDodgeChance = br.ReadInt32();
            Table.m_nDeployTime = br.ReadInt32();
            Table.m_nMinAtkRange = br.ReadInt32();
            Table.m_nMaxAtkRange = br.ReadInt32();
            Table.m_nMinRecRange = br.ReadInt32();
            Table.m_nMaxRecRange = br.ReadInt32();
            Table.m_nCollisionSize = br.ReadInt32();
            // The attack skill is 8 bytes wide. Reading it as `Int32` would misalign every later
            // field in the row.
            Table.m_nAttackSkill = br.ReadInt64();

            // The four lists follow in this order, each with its own count: active skills
            // (`Int64`), passive skills (`Int64`), talent sets (`Int32`) and AI names (strings).
            int nActiveSkillCount = br.ReadInt32();
            for (int nActiveSkill = 0; nActiveSkill < nActiveSkillCount; nActiveSkill++)
            {
                Table.m_ListActiveSkill.Add(br.ReadInt64());
            }

            int nPassiveSkillCount = br.ReadInt32();
            for (int nPassiveSkill = 0; nPassiveSkill < nPassiveSkillCount; nPassiveSkill++)
            {
                Table.m_ListPassiveSkill.Add(br.ReadInt64());
            }

            int nTalentSetCount = br.ReadInt32();
            for (int nTalentSet = 0; nTalentSet < nTalentSetCount; nTalentSet++)
            {
                Table.m_ListTalentSet.Add(br.ReadInt32());
            }

            int nAICount = br.ReadInt32();
            for (int nAI = 0; nAI < nAICount; nAI++)
            {
                Table.m_ListAi.Add(br.ReadString());
            }

            dataMap.Add(Table.m_nCode, Table);
        }

        br.Close();
    }
    public void ClearTable()
    {
        if (dataMap != null)
        {
            dataMap.Clear();
        }
        dataMap = null;
    }
}

/// <summary>
/// Talent-set table keyed by `m_nCode`. Each row has four `Int32` header values and then one
/// count-prefixed talent list.
/// </summary>
public class TalentSetInfoTable
{
    Dictionary<int, TalentSetInfoData> dataMap = new Dictionary<int, TalentSetInfoData>();

    public TalentSetInfoTable(string strTableName)
    {
        FileManager.Get().OpenTableFile(strTableName, ReadFile);
    }
    public bool GetData(int id, out TalentSetInfoData data)
    {
        if (false == dataMap.TryGetValue(id, out data))
        {
            Debug.LogWarning("None HeroInfoTable data By ID" + id);
            return false;
        }
        return true;
    }
    public void ReadFile(BinaryReader br)
    {
        int nLength = br.ReadInt32();

        for (int nIndex = 0; nIndex < nLength; nIndex++)
        {
            TalentSetInfoData Table = new TalentSetInfoData();

            Table.m_nCode = br.ReadInt32();
            Table.m_nHeroIndex = br.ReadInt32();
            Table.m_nPrtIndex = br.ReadInt32();
            Table.m_nEnhanced = br.ReadInt32();

            // A talent count of zero leaves `m_nListTalent` empty and moves straight to the next
            // row.
            int nTalentCount = br.ReadInt32();
            for (int nTalent = 0; nTalent < nTalentCount; nTalent++)
            {
                Table.m_nListTalent.Add(br.ReadInt32());
            }

            dataMap.Add(Table.m_nCode, Table);
        }

        br.Close();
    }
    public void ClearTable()
    {
        if (dataMap != null)
        {
            dataMap.Clear();
        }
        dataMap = null;
    }
}

/// <summary>
/// Talent table keyed by `m_nCode`. Each row has a code, a depth and two count-prefixed `Int32`
/// lists.
/// </summary>
public class TalentInfoTable
{
    Dictionary<int, TalentInfo> dataMap = new Dictionary<int, TalentInfo>();

    public TalentInfoTable(string strTableName)
    {
        FileManager.Get().OpenTableFile(strTableName, ReadFile);
    }
    public bool GetData(int id, out TalentInfo data)
    {
        if (false == dataMap.TryGetValue(id, out data))
        {
            Debug.LogWarning("None HeroInfoTable data By ID" + id);
            return false;
        }
        return true;
    }
    public void ReadFile(BinaryReader br)
    {
        int nLength = br.ReadInt32();

        for (int nIndex = 0; nIndex < nLength; nIndex++)
        {
            TalentInfo Table = new TalentInfo();

            Table.m_nCode = br.ReadInt32();
            Table.m_nDepth = br.ReadInt32();

            // The costs list is read fully before the talent-skill count, so the two lists cannot
            // be swapped in the file.
            int nCostCount = br.ReadInt32();
            for (int nCost = 0; nCost < nCostCount; nCost++)
            {
                Table.m_ListCost.Add(br.ReadInt32());
            }

            int nTalentSkillCount = br.ReadInt32();
            for (int nTalentSkill = 0; nTalentSkill < nTalentSkillCount; nTalentSkill++)
            {
                Table.m_ListTalentSkill.Add(br.ReadInt32());
            }

            dataMap.Add(Table.m_nCode, Table);
        }

        br.Close();
    }
    public void ClearTable()
    {
        if (dataMap != null)
        {
            dataMap.Clear();
        }
        dataMap = null;
    }
}

/// <summary>
/// Unit table keyed by `m_nCode`, with the same non-logging presence check as the hero table.
/// </summary>
public class UnitInfoTable
{
    Dictionary<int, UnitInfoData> dataMap = new Dictionary<int, UnitInfoData>();

    public UnitInfoTable(string strTableName)
    {
        FileManager.Get().OpenTableFile(strTableName, ReadFile);
    }
    public bool GetData(int id, out UnitInfoData data)
    {
        if (false == dataMap.TryGetValue(id, out data))
        {
            Debug.LogWarning("None HeroInfoTable data By ID" + id);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Checks for a key without logging. It throws once `ClearTable` has run.
    /// </summary>
    public bool IsContainKey(int id)
    {
        return dataMap.ContainsKey(id);
    }

    /// <summary>
    /// The row layout starts with cost and quantity, then code and upgrade data, upgrade materials,
    /// derived-unit data, derived materials, and finally the combat fields in the same order as
    /// hero rows.
    /// </summary>
    public void ReadFile(BinaryReader br)
    {
        int nLength = br.ReadInt32();

        for (int nIndex = 0; nIndex < nLength; nIndex++)
        {
            UnitInfoData Table = new UnitInfoData();

            // Cost and quantity come before the code in the file, so the code is the third `Int32`
            // of each row.
            Table.m_nCost = br.ReadInt32();
            Table.m_nQuantity = br.ReadInt32();
            Table.m_nCode = br.ReadInt32();
            Table.m_nBaseUnitCode = br.ReadInt32();
            Table.m_nUpgraded = br.ReadInt32();
            Table.m_nUpgTime = br.ReadInt32();
            Table.m_nUpgCost = br.ReadInt32();

            // Each upgrade material is an ID and count pair. A count of 3 consumes six `Int32`
            // values.
            int nListUpgMatCount = br.ReadInt32();
            for (int nUpgMat = 0; nUpgMat < nListUpgMatCount; nUpgMat++)
            {
                UnitTableMat data = new UnitTableMat();
                data.m_nMatID = br.ReadInt32();
                data.m_nCount = br.ReadInt32();
                Table.m_ListUpgMat.Add(data);
            }

            Table.m_nDerivUnit = br.ReadInt32();
            Table.m_nDerivCost = br.ReadInt32();

            // Derived materials use the same pair layout as upgrade materials and follow the
            // derived unit and cost.
            int nListDerivMatCount = br.ReadInt32();
            for (int nDerivMat = 0; nDerivMat < nListDerivMatCount; nDerivMat++)
            {
                UnitTableMat data = new UnitTableMat();
                data.m_nMatID = br.ReadInt32();
                data.m_nCount = br.ReadInt32();
                Table.m_ListDerivMat.Add(data);
            }

            Table.m_strModelCode = br.ReadString();
            Table.m_strRace = br.ReadString();
            Table.m_strType = br.ReadString();
            Table.m_nAtk = br.ReadInt32();
            Table.m_nDef = br.ReadInt32();
            Table.m_srtAtkType = br.ReadString();
            Table.m_srtDefType = br.ReadString();
            Table.m_nHp = br.ReadInt32();
            Table.m_bFlight = br.ReadBoolean();
            Table.m_nMoveSpd = br.ReadInt32();
            Table.m_nAtkSpd = br.ReadInt32();
            Table.m_nAtkDelay = br.ReadInt32();
            Table.m_nMultiAtkChance = br.ReadInt32();
            Table.m_nMultiAtkDelay = br.ReadInt32();
            Table.m_nMorale = br.ReadInt32();
            Table.m_nCritChance = br.ReadInt32();
            Table.m_nCritMod = br.ReadInt32();
            Table.m_nDodgeChance = br.ReadInt32();
            Table.m_nDeployTime = br.ReadInt32();
            Table.m_nMinAtkRange = br.ReadInt32();
            Table.m_nMaxAtkRange = br.ReadInt32();
            Table.m_nMinRecRange = br.ReadInt32();
            Table.m_nMaxRecRange = br.ReadInt32();
            Table.m_nCollisionSize = br.ReadInt32();
            // 64-bit attack skill code, matching the key type of the skill tables.
            Table.m_nAttackSkill = br.ReadInt64();

            int nListPassiveSkillCount = br.ReadInt32();
            for (int nPassiveSkill = 0; nPassiveSkill < nListPassiveSkillCount; nPassiveSkill++)
            {
                Table.m_ListPassiveSkill.Add(br.ReadInt64());
            }

            // AI entries are strings, read until the count is reached. They are the last values in
            // each unit row.
            int nListAiCount = br.ReadInt32();
            for (int nAi = 0; nAi < nListAiCount; nAi++)
            {
                Table.m_ListAi.Add(br.ReadString());
            }

            dataMap.Add(Table.m_nCode, Table);
        }

        br.Close();
    }
    public void ClearTable()
    {
        if (dataMap != null)
        {
            dataMap.Clear();
        }
        dataMap = null;
    }
}

/// <summary>
/// Skill table keyed by a 64-bit code.
/// </summary>
public class SkillInfoTable
{
    Dictionary<long, SkillInfoData> dataMap = new Dictionary<long, SkillInfoData>();

    public SkillInfoTable(string strTableName)
    {
        FileManager.Get().OpenTableFile(strTableName, ReadFile);
    }
    /// <summary>
    /// The `long` ID is compared directly with the `long` keys. A miss logs a warning and returns
    /// false with `data` null.
    /// </summary>
    public bool GetData(long id, out SkillInfoData data)
    {
        if (false == dataMap.TryGetValue(id, out data))
        {
            Debug.LogWarning("None HeroInfoTable data By ID" + id);
            return false;
        }
        return true;
    }
    public void ReadFile(BinaryReader br)
    {
        int nLength = br.ReadInt32();

        for (int nIndex = 0; nIndex < nLength; nIndex++)
        {
            SkillInfoData Table = new SkillInfoData();

            // The effect radius is the first value of each row, before the code, so the key is
            // read from bytes 4 to 11 of the row.
            Table.m_nEffectRadius = br.ReadInt32();
            Table.m_nCode = br.ReadInt64();
            Table.m_nBaseSkillCode = br.ReadInt32();
            Table.m_nSkillLevel = br.ReadInt32();
            Table.m_strActionType = br.ReadString();
            Table.m_nCastingTime = br.ReadInt32();
            Table.m_nDelayTime = br.ReadInt32();
            // Cool time is read before min range, max range and action time. This order follows
            // the file, not the field declarations.
            Table.m_nCoolTime = br.ReadInt32();
            Table.m_nMinRange = br.ReadInt32();
            Table.m_nMaxRange = br.ReadInt32();
            Table.m_nActionTime = br.ReadInt32();
            Table.m_strActivateType = br.ReadString();
            Table.m_strActivateTargetType = br.ReadString();
            Table.m_strActivateTargetRelation = br.ReadString();
            Table.m_nActiveConditionCode = br.ReadInt32();

            // Each event record is a string, an `Int32` range, then an `Int32` linked table ID,
            // and becomes one `SkillEvent` holding one info entry.
            int nSkillEventClassCount = br.ReadInt32();
            for (int nSkillEventCount = 0; nSkillEventCount < nSkillEventClassCount; nSkillEventCount++)
            {
                SkillEvent data = new SkillEvent();
                data.m_ListEventInfo = new List<SkillEventInfo>();

                SkillEventInfo data2 = new SkillEventInfo();
                data2.m_strEvent = br.ReadString();
                data2.m_nRange = br.ReadInt32();

                data.m_ListEventInfo.Add(data2);

                data.m_nSkillConTableID = br.ReadInt32();
                Table.m_ListSkillEvent.Add(data);
            }

            // Keyed by the 64-bit code. A repeated code throws here.
            dataMap.Add(Table.m_nCode, Table);
        }

        br.Close();
    }
    public void ClearTable()
    {
        if (dataMap != null)
        {
            dataMap.Clear();
        }
        dataMap = null;
    }
}

/// <summary>
/// Active-skill table keyed by a 64-bit code.
/// </summary>
public class SkillActiveInfoTable
{
    Dictionary<long, SkillActiveInfoData> dataMap = new Dictionary<long, SkillActiveInfoData>();

    public SkillActiveInfoTable(string strTableName)
    {
        FileManager.Get().OpenTableFile(strTableName, ReadFile);
    }
    /// <summary>
    /// Returns false on a miss without logging, unlike the hero, unit and skill tables, so a failed
    /// probe leaves no trace in the log.
    /// </summary>
    public bool GetData(long id, out SkillActiveInfoData data)
    {
        if (false == dataMap.TryGetValue(id, out data))
        {
            return false;
        }
        return true;
    }
    public void ReadFile(BinaryReader br)
    {
        int nLength = br.ReadInt32();

        for (int nIndex = 0; nIndex < nLength; nIndex++)
        {
            SkillActiveInfoData Table = new SkillActiveInfoData();

            Table.m_nCode = br.ReadInt64();
            Table.m_strEffectType = br.ReadString();
            Table.m_strType = br.ReadString();
            Table.m_nAmount = br.ReadInt32();
            Table.m_nAtkMod = br.ReadInt32();
            Table.m_nActiveConditionCode = br.ReadInt32();

            // Feature codes and feature-effect codes are two separate count-prefixed lists, read
            // in this order.
            int nListFeatureCodesCount = br.ReadInt32();
            for (int nFeatureCodes = 0; nFeatureCodes < nListFeatureCodesCount; nFeatureCodes++)
            {
                Table.m_ListFeatureCodes.Add(br.ReadInt32());
            }

            int nListFeatureEffectCodeCount = br.ReadInt32();
            for (int nFeatureEffectCode = 0; nFeatureEffectCode < nListFeatureEffectCodeCount; nFeatureEffectCode++)
            {
                Table.m_ListFeatureEffectCode.Add(br.ReadInt32());
            }

            dataMap.Add(Table.m_nCode, Table);
        }

        br.Close();
    }
    public void ClearTable()
    {
        if (dataMap != null)
        {
            dataMap.Clear();
        }
        dataMap = null;
    }
}

/// <summary>
/// Continuous-effect table keyed by a 64-bit code. Misses return false silently.
/// </summary>
public class SkillContInfoTable
{
    Dictionary<long, SkillContInfoData> dataMap = new Dictionary<long, SkillContInfoData>();

    public SkillContInfoTable(string strTableName)
    {
        FileManager.Get().OpenTableFile(strTableName, ReadFile);
    }
    public bool GetData(long id, out SkillContInfoData data)
    {
        if (false == dataMap.TryGetValue(id, out data))
        {
            return false;
        }
        return true;
    }
    public void ReadFile(BinaryReader br)
    {
        int nLength = br.ReadInt32();

        for (int nIndex = 0; nIndex < nLength; nIndex++)
        {
            SkillContInfoData Table = new SkillContInfoData();

            // After the code come one boolean, four strings, the duration, two booleans, three
            // stack ints, two more booleans and the condition code, each read at its own width.
            Table.m_nCode = br.ReadInt64();
            Table.m_bUnique = br.ReadBoolean();
            Table.m_strIconName = br.ReadString();
            Table.m_strOwner = br.ReadString();
            Table.m_strBenefitType = br.ReadString();
            Table.m_strGroupType = br.ReadString();
            Table.m_nDuration = br.ReadInt32();
            Table.m_bCoverable = br.ReadBoolean();
            Table.m_bStackable = br.ReadBoolean();
            Table.m_nInitStack = br.ReadInt32();
            Table.m_nMaxStack = br.ReadInt32();
            Table.m_nStackSpend = br.ReadInt32();
            Table.m_bVisible = br.ReadBoolean();
            Table.m_bIsDispel = br.ReadBoolean();
            Table.m_nActiveConditionCode = br.ReadInt32();

            // In this table each event record holds two string-and-`Int32` pairs followed by an
            // `Int32` table ID. All of them must be consumed to stay aligned with the next record.
            int nSkillEventClassCount = br.ReadInt32();
            for (int nSkillEventCount = 0; nSkillEventCount < nSkillEventClassCount; nSkillEventCount++)
            {
                SkillEvent data = new SkillEvent();
                data.m_ListEventInfo = new List<SkillEventInfo>();

                SkillEventInfo data2 = new SkillEventInfo();
                data2.m_strEvent = br.ReadString();
                data2.m_nRange = br.ReadInt32();

                data.m_ListEventInfo.Add(data2);

                data2.m_strEvent = br.ReadString();
                data2.m_nRange = br.ReadInt32();

                data.m_ListEventInfo.Add(data2);

                data.m_nSkillConTableID = br.ReadInt32();
                Table.m_ListSkillEvent.Add(data);
            }

            // Keyed by the 64-bit code. A repeated code throws before `br.Close` runs.
            dataMap.Add(Table.m_nCode, Table);
        }

        br.Close();
    }
    public void ClearTable()
    {
        if (dataMap != null)
        {
            dataMap.Clear();
        }
        dataMap = null;
    }
}

/// <summary>
/// Passive-skill table keyed by a 64-bit code. Misses return false silently.
/// </summary>
public class SkillPassiveInfoTable
{
    Dictionary<long, SkillPassiveInfoData> dataMap = new Dictionary<long, SkillPassiveInfoData>();

    public SkillPassiveInfoTable(string strTableName)
    {
        FileManager.Get().OpenTableFile(strTableName, ReadFile);
    }
    public bool GetData(long id, out SkillPassiveInfoData data)
    {
        if (false == dataMap.TryGetValue(id, out data))
        {
            return false;
        }
        return true;
    }
    public void ReadFile(BinaryReader br)
    {
        int nLength = br.ReadInt32();

        for (int nIndex = 0; nIndex < nLength; nIndex++)
        {
            SkillPassiveInfoData Table = new SkillPassiveInfoData();

            // Each row is exactly one `Int64`, three strings and three `Int32` values, with no
            // lists.
            Table.m_nCode = br.ReadInt64();
            Table.m_strPassiveType = br.ReadString();
            Table.m_strParam0 = br.ReadString();
            Table.m_strParam1 = br.ReadString();
            Table.m_nParam2 = br.ReadInt32();
            Table.m_nParam3 = br.ReadInt32();
            Table.m_nActiveContidionCode = br.ReadInt32();

            dataMap.Add(Table.m_nCode, Table);
        }

        br.Close();
    }
    /// <summary>
    /// After this runs, any `GetData` call on this table throws because `dataMap` is null.
    /// </summary>
    public void ClearTable()
    {
        if (dataMap != null)
        {
            dataMap.Clear();
        }
        dataMap = null;
    }
}

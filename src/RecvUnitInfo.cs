/*
 * Describes one unit entry: its code, a copy count, new/in-deck/owned flags, and the unit table
 * row and skill rows looked up for that code. RefreshUnitInfo and every constructor except the
 * parameterless one load the row by code. They then load the active skill from the row's attack
 * skill and add one passive entry per listed passive skill. The GetData_ getters read that row and
 * fall back to 0 or an empty string when the code had no row.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecvUnitInfo
{
    public unitInfo m_TableData;

    /// <summary>
    /// Leaves the passive list and active skill null, unlike the other constructors.
    /// </summary>
    public RecvUnitInfo()
    {
        m_nCode = 0;
        m_nCount = 0;
        m_TableData = null;
    }

    /// <summary>
    /// Count is fixed at 5 here; is_Have sets the owned flag.
    /// </summary>
    public RecvUnitInfo(long code, bool is_Have = true)
    {
        m_nCode = code;
        m_nCount = 5;
        m_Is_New = false;
        m_Is_Use = false;
        m_Is_Have = is_Have;
        m_TableData = null;
        TableManager.Get().m_UnitInfoTable.GetData(m_nCode, out m_TableData);
        if (m_List_PassiveSkillInfo == null)
            m_List_PassiveSkillInfo = new List<skillInfo>();
        if (m_TableData != null)
        {
            skillInfo skillData = null;
            TableManager.Get().m_SkillInfoTable.GetData(m_TableData.attackSkill, out skillData);
            m_ActiveSkillInfo = skillData;
            for (int i = 0; i < m_TableData.passiveSkill.Count; i++)
            {
                TableManager.Get().m_SkillInfoTable.GetData(m_TableData.passiveSkill[i], out skillData);
                m_List_PassiveSkillInfo.Add(skillData);
            }
        }
    }

    /// <summary>
    /// Copies only code and count from data. The new and in-use flags start false, and the table
    /// and skill rows are looked up again instead of being taken from data.
    /// </summary>
    public RecvUnitInfo(RecvUnitInfo data, bool is_Have = true)
    {
        m_nCode = data.m_nCode;
        m_nCount = data.m_nCount;
        m_Is_New = false;
        m_Is_Use = false;
        m_Is_Have = is_Have;
        m_TableData = null;
        TableManager.Get().m_UnitInfoTable.GetData(m_nCode, out m_TableData);
        if (m_List_PassiveSkillInfo == null)
            m_List_PassiveSkillInfo = new List<skillInfo>();
        if (m_TableData != null)
        {
            skillInfo skillData = null;
            TableManager.Get().m_SkillInfoTable.GetData(m_TableData.attackSkill, out skillData);
            m_ActiveSkillInfo = skillData;
            for (int i = 0; i < m_TableData.passiveSkill.Count; i++)
            {
                TableManager.Get().m_SkillInfoTable.GetData(m_TableData.passiveSkill[i], out skillData);
                m_List_PassiveSkillInfo.Add(skillData);
            }
        }
    }

    /// <summary>
    /// Count comes from the caller, and the owned flag is always true.
    /// </summary>
    public RecvUnitInfo(long code, int count)
    {
        m_nCode = code;
        m_nCount = count;
        m_Is_Have = true;
        m_Is_New = false;
        m_Is_Use = false;
        m_TableData = null;
        TableManager.Get().m_UnitInfoTable.GetData(m_nCode, out m_TableData);
        if (m_List_PassiveSkillInfo == null)
            m_List_PassiveSkillInfo = new List<skillInfo>();
        if (m_TableData != null)
        {
            skillInfo skillData = null;
            TableManager.Get().m_SkillInfoTable.GetData(m_TableData.attackSkill, out skillData);
            m_ActiveSkillInfo = skillData;
            for (int i = 0; i < m_TableData.passiveSkill.Count; i++)
            {
                TableManager.Get().m_SkillInfoTable.GetData(m_TableData.passiveSkill[i], out skillData);
                m_List_PassiveSkillInfo.Add(skillData);
            }
        }
    }

    /// <summary>
    /// If the code's upgrade level is above staR, it is swapped for the unit with the same base
    /// code at level staR; if none exists the code stays. An empty slot (code 0) stays empty.
    /// </summary>
    public RecvUnitInfo(long code, int count, int staR)
    {
        m_nCode = code;

        var tbl = TableManager.Get().m_UnitInfoTable.dataMap;
        unitInfo info;

        tbl.TryGetValue( m_nCode, out info );

        if( info != null && info.upgraded > staR )
        {
            // If several rows share the base code and level, dictionary enumeration order decides
            // which one is taken.
            foreach( var kv in tbl )
            {
                if( info.baseUnitCode == kv.Value.baseUnitCode && kv.Value.upgraded == staR )
                {
                    m_nCode = kv.Key;
                    break;
                }
            }
        }

        m_nCount = count;
        m_Is_Have = true;
        m_Is_New = false;
        m_Is_Use = false;
        m_TableData = null;
        TableManager.Get().m_UnitInfoTable.GetData(m_nCode, out m_TableData);
        if (m_List_PassiveSkillInfo == null)
            m_List_PassiveSkillInfo = new List<skillInfo>();
        if (m_TableData != null)
        {
            skillInfo skillData = null;
            TableManager.Get().m_SkillInfoTable.GetData(m_TableData.attackSkill, out skillData);
            m_ActiveSkillInfo = skillData;
            for (int i = 0; i < m_TableData.passiveSkill.Count; i++)
            {
                TableManager.Get().m_SkillInfoTable.GetData(m_TableData.passiveSkill[i], out skillData);
                m_List_PassiveSkillInfo.Add(skillData);
            }
        }
    }

    public long m_nCode { get; private set; }
    public int m_nCount { get; private set; }
    public bool m_Is_New { get; private set; }
    public bool m_Is_Use { get; private set; }
    public bool m_Is_Have { get; private set; }
    public skillInfo m_ActiveSkillInfo { get; private set; }
    public List<skillInfo> m_List_PassiveSkillInfo { get; private set; }

    /// <summary>
    /// Changes the code in place: count and flags stay. The passive list is cleared before
    /// refilling, so the old unit's skills don't remain.
    /// </summary>
    public void RefreshUnitInfo(long code)
    {
        m_nCode = code;
        m_TableData = null;
        TableManager.Get().m_UnitInfoTable.GetData(m_nCode, out m_TableData);
        if (m_List_PassiveSkillInfo == null)
            m_List_PassiveSkillInfo = new List<skillInfo>();
        m_List_PassiveSkillInfo.Clear();
        if (m_TableData != null)
        {
            skillInfo skillData = null;
            TableManager.Get().m_SkillInfoTable.GetData(m_TableData.attackSkill, out skillData);
            m_ActiveSkillInfo = skillData;
            for (int i = 0; i < m_TableData.passiveSkill.Count; i++)
            {
                TableManager.Get().m_SkillInfoTable.GetData(m_TableData.passiveSkill[i], out skillData);
                m_List_PassiveSkillInfo.Add(skillData);
            }
        }
    }

    public void SetData_IsNew(bool state)
    {
        m_Is_New = state;
    }

    public void SetData_IsUse(bool state)
    {
        m_Is_Use = state;
    }

    public void SetIsHave(bool state)
    {
        m_Is_Have = state;
    }

    public void SetUnitCount(int count)
    {
        m_nCount = count;
    }

    public void IncreaseUnitCount()
    {
        // Uses <, so the count stops at the deck maximum.
        if (m_nCount < CommonDefine.CommonInfo.GetDeckUnitMaxCount())
            m_nCount += 1;
    }

    /// <summary>
    /// Stops at 0, so decreasing a zero count has no effect.
    /// </summary>
    public void DecreaseUnitCount()
    {
        if (m_nCount > 0)
            m_nCount -= 1;
    }

    /// <summary>
    /// Uses two lookups: the unit row gives the model code, then the model table gives the name. A
    /// miss at either step returns an empty string.
    /// </summary>
    public string GetData_ModelCodeName()
    {
        modelInfo modelData;
        if (m_TableData != null && TableManager.Get().m_ModelInfoTable.GetData(m_TableData.modelCode, out modelData))
            return modelData.modelCodeName;
        return string.Empty;
    }

    public int GetData_ModelInvenScale()
    {
        modelInfo modelData;
        if (m_TableData != null && TableManager.Get().m_ModelInfoTable.GetData(m_TableData.modelCode, out modelData))
            return (int)modelData.modelLobbyScale;
        return 0;
    }

    public long GetData_BaseCode()
    {
        if (m_TableData != null)
            return m_TableData.baseUnitCode;
        return 0;
    }

    /// <summary>
    /// Reads localized text by m_nCode directly, so it works even when the unit has no table row.
    /// </summary>
    public string GetData_Name()
    {
        return LocalizationManager.Instance.GetTextValue(m_nCode, LanguageDefine.Type.Unit, LanguageDefine.StringType.name);
    }

    /// <summary>
    /// Returns the desc2 field of the unit's localized text.
    /// </summary>
    public string GetData_Get()
    {
        return LocalizationManager.Instance.GetTextAllValue(m_nCode, LanguageDefine.Type.Unit).desc2;
    }

    /// <summary>
    /// This and the getters below return one field of the unit row, or 0 or an empty string when
    /// there is no row.
    /// </summary>
    public string GetData_Type()
    {
        if (m_TableData != null)
            return m_TableData.type;
        return string.Empty;
    }

    public string GetData_Race()
    {
        if (m_TableData != null)
            return m_TableData.race;
        return string.Empty;
    }

    /// <summary>
    /// The level is the row's upgraded value, the same value the staR constructor compares against.
    /// </summary>
    public int GetData_Level()
    {
        if (m_TableData != null)
            return m_TableData.upgraded;
        return 0;
    }

    public string GetData_AtkType()
    {
        if (m_TableData != null)
            return m_TableData.atkType;
        return string.Empty;
    }

    public string GetData_DefType()
    {
        if (m_TableData != null)
            return m_TableData.defType;
        return string.Empty;
    }

    public int GetData_Atk()
    {
        if (m_TableData != null)
            return m_TableData.atk;
        return 0;
    }

    public int GetData_Def()
    {
        if (m_TableData != null)
            return m_TableData.def;
        return 0;
    }

    public int GetData_Cost()
    {
        if (m_TableData != null)
            return m_TableData.cost;
        return 0;
    }

    public int GetData_MaxCount()
    {
        if (m_TableData != null)
            return m_TableData.quantity;
        return 0;
    }

    public long GetData_HP()
    {
        if (m_TableData != null)
            return m_TableData.hp;
        return 0;
    }

    public int GetData_AttackDelay()
    {
        if (m_TableData != null)
            return m_TableData.atkDelay;
        return 0;
    }

    public int GetData_AttackSpeed()
    {
        if (m_TableData != null)
            return m_TableData.atkSpd;
        return 0;
    }

    public int GetData_MoveSpeed()
    {
        if (m_TableData != null)
            return m_TableData.moveSpd;
        return 0;
    }

    public int GetData_MultiAttackDelay()
    {
        if (m_TableData != null)
            return m_TableData.multiAtkDelay;
        return 0;
    }

    public int GetData_MultiAttackChance()
    {
        if (m_TableData != null)
            return m_TableData.multiAtkChance;
        return 0;
    }

    public int GetData_CritialChance()
    {
        if (m_TableData != null)
            return m_TableData.critChance;
        return 0;
    }

    public int GetData_CritialMod()
    {
        if (m_TableData != null)
            return m_TableData.critMod;
        return 0;
    }

    public int GetData_DodgeChance()
    {
        if (m_TableData != null)
            return m_TableData.dodgeChance;
        return 0;
    }

    public int GetData_DeployTime()
    {
        if (m_TableData != null)
            return m_TableData.deployTime;
        return 0;
    }

    public int GetData_MinAttackRange()
    {
        if (m_TableData != null)
            return m_TableData.minAtkRange;
        return 0;
    }

    public int GetData_MaxAttackRange()
    {
        if (m_TableData != null)
            return m_TableData.maxAtkRange;
        return 0;
    }

    public int GetData_UpgradePVPRank()
    {
        if (m_TableData != null)
            return m_TableData.upgPVPRank;
        return 0;
    }

    public int GetData_Cooldown()
    {
        if (m_TableData != null)
            return m_TableData.cooldown;

        return 0;
    }
}

/*
 * Holds one hero's client-side state: its code, its equipment list, and active and passive skill
 * lists resolved from the hero and skill tables. The constructors build it from different sources:
 * a capped copy of another instance, a bare code, a network HeroInfo, an EnemyHeroInfo or a flat
 * list of equipment values. Apart from the parameterless one, each looks up m_TableData by m_nCode
 * and then turns the table's skill codes into skillInfo entries. SetListHeroEquip places items
 * fetched from DataManager's equipment data into 1-based slots and tags each placed item with this
 * hero's code and slot. The GetData_ getters read m_TableData, while the GetEquipTotal_ methods
 * sum a stat over the equipment that is present.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecvHeroInfo
{
    //캐릭터 코드
    public long m_nCode { get; private set; }

    //캐릭터 경험치
    public int m_nExp { get; private set; }

    //캐릭터 패시브 코드
    public long m_TalentCode { get; private set; }

    //캐릭터에 쌓인 장비
    public List<RecvEquipInfo> m_ListHeroEquip { get; private set; }

    //캐릭터 스킬
    public List<skillInfo> m_List_ActiveSkill { get; private set; }

    //캐릭터 장비에 따른 스킬
    public List<skillInfo> m_List_PassiveSkill { get; private set; }

    //캐릭터 패시브(?)
    public List<long> m_List_Passive { get; private set; }

    //새로운 카드
    public bool m_Is_New { get; private set; }
    //덱에서 사용중
    public bool m_Is_Use { get; private set; }
    //소유 
    public bool m_Is_Have { get; private set; }
    //PVP 덱에서 사용중
    public bool m_Is_Used_PVP;
    //매칭 덱에서 사용중
    public bool m_Is_Used_AI;

    //엔진
    public bool m_Is_eIng;

    //상점에서 사용
    public heroInfo m_TableData;

    /// <summary>
    /// Builds a copy of another hero, limited by staP on the hero's enhancement and by staU, which
    /// is passed to each copied piece of equipment. If the table entry for the copied code has
    /// enhanced above staP, the code is swapped for a sibling entry that shares its prtHeroCode and
    /// has enhanced equal to staP. For example, a code at enhanced 5 with staP 3 becomes the
    /// sibling at enhanced 3, while staP 7 keeps the original code.
    /// </summary>
    public RecvHeroInfo(RecvHeroInfo info, int staP, int staU)
    {
        // 서버에서 받은 데이터로 데이터 갱신
        m_ListHeroEquip = new List<RecvEquipInfo>();
        m_List_Passive = new List<long>();
        m_nCode = info.m_nCode;
        List<RecvEquipInfo> list = info.m_ListHeroEquip;

        Dictionary<long, heroInfo> tempHeroInfo = TableManager.Get().m_HeroInfoTable.dataMap; ;
        heroInfo dummyHero;
        tempHeroInfo.TryGetValue(m_nCode, out dummyHero);
        if (dummyHero.enhanced > staP)
        {
            // The scan stops at the first match in dictionary enumeration order. If no sibling has
            // enhanced exactly equal to staP, m_nCode keeps the source hero's code.
            foreach (KeyValuePair<long, heroInfo> hero in tempHeroInfo)
            {
                if (hero.Value.prtHeroCode == dummyHero.prtHeroCode)
                {
                    if (hero.Value.enhanced == staP)
                    {
                        m_nCode = hero.Key;
                        break;
                    }
                }
            }
        }


        // The copy is marked as owned, not new and not in a deck, whatever the source's flags
        // were. The PVP, AI and engine flags keep their default of false.
        m_Is_New = false;
        m_Is_Use = false;
        m_Is_Have = true;

        // Null entries in the source list are skipped rather than copied. When an earlier slot is
        // empty, the remaining items therefore move down to lower indexes, and an index no longer
        // equals slot type minus one.
        for (int j = 0; j < list.Count; j++)
        {
            if (list[j] != null)
            {
                // 생성시기준으로 장비는 받아서 횟수를 확인
                m_ListHeroEquip.Add(new RecvEquipInfo(list[j], staU));
            }
        }

        // The lookup runs after the cap, so table data and skills come from the substituted code
        // when a swap happened.
        TableManager.Get().m_HeroInfoTable.GetData(m_nCode, out m_TableData);
        if (m_List_ActiveSkill == null)    m_List_ActiveSkill = new List<skillInfo>();
        if (m_List_PassiveSkill == null)    m_List_PassiveSkill = new List<skillInfo>();
        m_List_ActiveSkill.Clear();
        m_List_PassiveSkill.Clear();

        if (m_TableData != null)
        {
            // A nonzero talent code from the source wins. Otherwise the table's first passive
            // skill code is used, which requires passiveSkill to have at least one entry.
            m_TalentCode = info.m_TalentCode != 0 ? info.m_TalentCode : m_TableData.passiveSkill[0];
            // A skill code the skill table doesn't know is dropped. The resulting list keeps the
            // table's order but can be shorter than activeSkill.
            for (int i = 0; i < m_TableData.activeSkill.Count; i++)
            {
                skillInfo info_Data = null;
                TableManager.Get().m_SkillInfoTable.GetData(m_TableData.activeSkill[i], out info_Data);
                if (info_Data != null)
                {
                    m_List_ActiveSkill.Add(info_Data);
                }
            }

            for (int i = 0; i < m_TableData.passiveSkill.Count; i++)
            {
                skillInfo info_Data = null;
                TableManager.Get().m_SkillInfoTable.GetData(m_TableData.passiveSkill[i], out info_Data);
                if (info_Data != null)
                {
                    m_List_PassiveSkill.Add(info_Data);
                }
            }

        }
    }

    //장비 정보 Null
    public RecvHeroInfo()
    {
        // Leaves m_nCode at 0, m_TableData null and both skill lists null until SetCode or
        // RefreshData fills them.
        if (m_ListHeroEquip == null) m_ListHeroEquip = new List<RecvEquipInfo>();
        if (m_List_Passive == null) m_List_Passive = new List<long>();
    }

    /// <summary>
    /// Builds a hero from a table code alone, with every slot asked for equipment ID 0.
    /// </summary>
    public RecvHeroInfo(long heroCode, bool is_Have = true)
    {
        m_ListHeroEquip = new List<RecvEquipInfo>();
        m_List_Passive = new List<long>();
        m_nCode = heroCode;

        m_Is_New = false;
        m_Is_Use = false;
        m_Is_Have = is_Have;

        // The list is new here, so each call appends, and slots 1 to 4 land at indexes 0 to 3.
        // m_nCode is already set, so whatever item the equipment data returns for ID 0 is tagged
        // with this hero's code.
        SetListHeroEquip(1, 0);
        SetListHeroEquip(2, 0);
        SetListHeroEquip(3, 0);
        SetListHeroEquip(4, 0);

        TableManager.Get().m_HeroInfoTable.GetData(m_nCode, out m_TableData);
        if (m_List_ActiveSkill == null) m_List_ActiveSkill = new List<skillInfo>();
        if (m_List_PassiveSkill == null) m_List_PassiveSkill = new List<skillInfo>();
        m_List_ActiveSkill.Clear();
        m_List_PassiveSkill.Clear();

        if (m_TableData != null)
        {
            for (int i = 0; i < m_TableData.activeSkill.Count; i++)
            {
                skillInfo info_Data = null;
                TableManager.Get().m_SkillInfoTable.GetData(m_TableData.activeSkill[i], out info_Data);
                if (info_Data != null)
                {
                    m_List_ActiveSkill.Add(info_Data);
                }
            }

            for (int i = 0; i < m_TableData.passiveSkill.Count; i++)
            {
                skillInfo info_Data = null;
                TableManager.Get().m_SkillInfoTable.GetData(m_TableData.passiveSkill[i], out info_Data);
                if (info_Data != null)
                {
                    m_List_PassiveSkill.Add(info_Data);
                }
            }

            // The talent is always the table's first passive code here, set after both skill lists
            // are built.
            m_TalentCode = m_TableData.passiveSkill[0];
        }
    }
    // 받은 네트워크 정보로 갱신
    public RecvHeroInfo(HeroInfo info)
    {
        m_ListHeroEquip = new List<RecvEquipInfo>();
        m_List_Passive = new List<long>();

        // Fields c, e1 to e4 and t of the network record give the code, the four slot equipment
        // IDs and the talent code.
        m_nCode = info.c;
        m_Is_New = false;
        m_Is_Use = false;
        m_Is_Have = true;

        // Each ID is resolved through the shared equipment data for its slot type. Appending to
        // the fresh list keeps index equal to type minus one.
        SetListHeroEquip(1, info.e1);
        SetListHeroEquip(2, info.e2);
        SetListHeroEquip(3, info.e3);
        SetListHeroEquip(4, info.e4);

        TableManager.Get().m_HeroInfoTable.GetData(m_nCode, out m_TableData);
        if (m_List_ActiveSkill == null) m_List_ActiveSkill = new List<skillInfo>();
        if (m_List_PassiveSkill == null) m_List_PassiveSkill = new List<skillInfo>();
        m_List_ActiveSkill.Clear();
        m_List_PassiveSkill.Clear();

        if (m_TableData != null)
        {
            // A talent of 0 in the packet falls back to the table's first passive skill code.
            m_TalentCode = info.t != 0 ? info.t : m_TableData.passiveSkill[0];
            for (int i = 0; i < m_TableData.activeSkill.Count; i++)
            {
                skillInfo info_Data = null;
                TableManager.Get().m_SkillInfoTable.GetData(m_TableData.activeSkill[i], out info_Data);
                if (info_Data != null)
                {
                    m_List_ActiveSkill.Add(info_Data);
                }
            }

            for (int i = 0; i < m_TableData.passiveSkill.Count; i++)
            {
                skillInfo info_Data = null;
                TableManager.Get().m_SkillInfoTable.GetData(m_TableData.passiveSkill[i], out info_Data);
                if (info_Data != null)
                {
                    m_List_PassiveSkill.Add(info_Data);
                }
            }
        }
    }

    /// <summary>
    /// Builds an opposing hero whose equipment records are wrapped directly in new RecvEquipInfo
    /// objects instead of being looked up in the shared equipment data. No ownership or deck flags
    /// are set.
    /// </summary>
    public RecvHeroInfo(EnemyHeroInfo info)
    {
        m_ListHeroEquip = new List<RecvEquipInfo>();
        m_List_Passive = new List<long>();

        m_nCode = info.c;

        // Only slots whose c is above 0 are added, so this list can hold fewer than four items.
        // For example, with e1 empty and e2 set, e2's item sits at index 0.
        if (info.e1.c > 0)
        {
            RecvEquipInfo equipInfo = new RecvEquipInfo(info.e1);
            m_ListHeroEquip.Add(equipInfo);
        }
        if (info.e2.c > 0)
        {
            RecvEquipInfo equipInfo = new RecvEquipInfo(info.e2);
            m_ListHeroEquip.Add(equipInfo);

        }
        if (info.e3.c > 0)
        {
            RecvEquipInfo equipInfo = new RecvEquipInfo(info.e3);
            m_ListHeroEquip.Add(equipInfo);
        }

        if (info.e4.c > 0)
        {
            RecvEquipInfo equipInfo = new RecvEquipInfo(info.e4);
            m_ListHeroEquip.Add(equipInfo);
        }
        TableManager.Get().m_HeroInfoTable.GetData(m_nCode, out m_TableData);
        if (m_List_ActiveSkill == null) m_List_ActiveSkill = new List<skillInfo>();
        if (m_List_PassiveSkill == null) m_List_PassiveSkill = new List<skillInfo>();
        m_List_ActiveSkill.Clear();
        m_List_PassiveSkill.Clear();

        if (m_TableData != null)
        {
            for (int i = 0; i < m_TableData.activeSkill.Count; i++)
            {
                skillInfo info_Data = null;
                TableManager.Get().m_SkillInfoTable.GetData(m_TableData.activeSkill[i], out info_Data);
                if (info_Data != null)
                {
                    m_List_ActiveSkill.Add(info_Data);
                }

            }
            m_TalentCode = info.t != 0 ? info.t : m_TableData.passiveSkill[0];
            for (int i = 0; i < m_TableData.passiveSkill.Count; i++)
            {
                skillInfo info_Data = null;
                TableManager.Get().m_SkillInfoTable.GetData(m_TableData.passiveSkill[i], out info_Data);
                if (info_Data != null)
                {
                    m_List_PassiveSkill.Add(info_Data);
                }
            }

        }
    }

    /// <summary>
    /// Builds a hero from a code and a flat list of twelve values, three per item, for four items
    /// in slot order. m_Is_Have, m_TalentCode and m_List_Passive keep their defaults, false, 0 and
    /// null.
    /// </summary>
    public RecvHeroInfo(long code, List<long> eqList)
    {
        m_nCode = code;
        TableManager.Get().m_HeroInfoTable.GetData(m_nCode, out m_TableData);
        if (m_List_ActiveSkill == null) m_List_ActiveSkill = new List<skillInfo>();
        if (m_List_PassiveSkill == null) m_List_PassiveSkill = new List<skillInfo>();
        if (m_ListHeroEquip == null) m_ListHeroEquip = new List<RecvEquipInfo>();
        m_List_ActiveSkill.Clear();
        m_List_PassiveSkill.Clear();
        m_ListHeroEquip.Clear();

        if (m_TableData != null)
        {
            for (int i = 0; i < m_TableData.activeSkill.Count; i++)
            {
                skillInfo info_Data = null;
                TableManager.Get().m_SkillInfoTable.GetData(m_TableData.activeSkill[i], out info_Data);
                if (info_Data != null)
                {
                    m_List_ActiveSkill.Add(info_Data);
                }
            }
            for (int i = 0; i < m_TableData.passiveSkill.Count; i++)
            {
                skillInfo info_Data = null;
                TableManager.Get().m_SkillInfoTable.GetData(m_TableData.passiveSkill[i], out info_Data);
                if (info_Data != null)
                {
                    m_List_PassiveSkill.Add(info_Data);
                }
            }
        }

        // A null list leaves the equipment list empty. A non-null list must hold at least twelve
        // entries, or indexing throws.
        if (eqList != null)
        {
            // Values 0 to 2 form the first item, 3 to 5 the second, 6 to 8 the third and 9 to 11
            // the fourth.
            RecvEquipInfo equip1 = new RecvEquipInfo(eqList[0], eqList[1], eqList[2]);
            m_ListHeroEquip.Add(equip1);
            RecvEquipInfo equip2 = new RecvEquipInfo(eqList[3], eqList[4], eqList[5]);
            m_ListHeroEquip.Add(equip2);
            RecvEquipInfo equip3 = new RecvEquipInfo(eqList[6], eqList[7], eqList[8]);
            m_ListHeroEquip.Add(equip3);
            RecvEquipInfo equip4 = new RecvEquipInfo(eqList[9], eqList[10], eqList[11]);
            m_ListHeroEquip.Add(equip4);
        }
    }


    // 서버에서 받은 정보로 갱신
    public void RefreshData(HeroInfo info)
    {
        // Updates this object in place from a fresh server record. The ownership, new and deck
        // flags are left unchanged.
        m_nCode = info.c;

        // The list already has four entries, so each call replaces its slot and first releases the
        // item that was there.
        SetListHeroEquip(1, info.e1);
        SetListHeroEquip(2, info.e2);
        SetListHeroEquip(3, info.e3);
        SetListHeroEquip(4, info.e4);

        TableManager.Get().m_HeroInfoTable.GetData(m_nCode, out m_TableData);
        if (m_List_ActiveSkill == null) m_List_ActiveSkill = new List<skillInfo>();
        if (m_List_PassiveSkill == null) m_List_PassiveSkill = new List<skillInfo>();
        m_List_ActiveSkill.Clear();
        m_List_PassiveSkill.Clear();

        if (m_TableData != null)
        {
            for (int i = 0; i < m_TableData.activeSkill.Count; i++)
            {
                skillInfo info_Data = null;
                TableManager.Get().m_SkillInfoTable.GetData(m_TableData.activeSkill[i], out info_Data);
                if (info_Data != null)
                {
                    m_List_ActiveSkill.Add(info_Data);
                }
            }

            m_TalentCode = info.t != 0 ? info.t : m_TableData.passiveSkill[0];

            for (int i = 0; i < m_TableData.passiveSkill.Count; i++)
            {
                skillInfo info_Data = null;
                TableManager.Get().m_SkillInfoTable.GetData(m_TableData.passiveSkill[i], out info_Data);
                if (info_Data != null)
                {
                    m_List_PassiveSkill.Add(info_Data);
                }
            }

        }
    }

    /// <summary>
    /// Applies the same enhancement cap as the copying constructor, then lowers any item whose
    /// m_nLevel is above staU to exactly staU. For example, with staU 10 an item at level 12
    /// becomes 10, and one at level 8 is untouched.
    /// </summary>
    public void SetLevelCap(int staP, int staU)
    {

        Dictionary<long, heroInfo> tempHeroInfo = TableManager.Get().m_HeroInfoTable.dataMap; ;
        heroInfo dummyHero;
        tempHeroInfo.TryGetValue(m_nCode, out dummyHero);
        if (dummyHero.enhanced > staP)
        {
            foreach (KeyValuePair<long, heroInfo> hero in tempHeroInfo)
            {
                if (hero.Value.prtHeroCode == dummyHero.prtHeroCode)
                {
                    if (hero.Value.enhanced == staP)
                    {
                        m_nCode = hero.Key;
                        break;
                    }
                }
            }
        }
        for (int j = 0; j < m_ListHeroEquip.Count; j++)
        {
            if (m_ListHeroEquip[j] != null)
            {
                if (m_ListHeroEquip[j].m_nLevel > staU)
                {
                    m_ListHeroEquip[j].SetLevel(staU);
                }
            }
        }
    }
    public void SetIsHave(bool state)
    {
        m_Is_Have = state;
    }
    /// <summary>
    /// Switches the hero code and rebuilds the table data and both skill lists. Equipment and the
    /// talent code are left as they were.
    /// </summary>
    public void SetCode(int code)
    {
        m_nCode = code;
        TableManager.Get().m_HeroInfoTable.GetData(m_nCode, out m_TableData);
        if (m_List_ActiveSkill == null) m_List_ActiveSkill = new List<skillInfo>();
        if (m_List_PassiveSkill == null) m_List_PassiveSkill = new List<skillInfo>();
        m_List_ActiveSkill.Clear();
        m_List_PassiveSkill.Clear();

        if (m_TableData != null)
        {
            for (int i = 0; i < m_TableData.activeSkill.Count; i++)
            {
                skillInfo info_Data = null;
                TableManager.Get().m_SkillInfoTable.GetData(m_TableData.activeSkill[i], out info_Data);
                if (info_Data != null)
                {
                    m_List_ActiveSkill.Add(info_Data);
                }
            }

            for (int i = 0; i < m_TableData.passiveSkill.Count; i++)
            {
                skillInfo info_Data = null;
                TableManager.Get().m_SkillInfoTable.GetData(m_TableData.passiveSkill[i], out info_Data);
                if (info_Data != null)
                {
                    m_List_PassiveSkill.Add(info_Data);
                }
            }
        }
    }

    //*********  ItemTable *************
    //캐릭터 장비 리스트 갱신
    public void SetListHeroEquip(int type, int equipCode)
    {
        // Slot types are 1-based and converted by ConvertTypeToSlot into the slot the equipment
        // data expects. The item returned may be null, and a null is still stored so later slots
        // keep their positions.
        if (m_ListHeroEquip == null) m_ListHeroEquip = new List<RecvEquipInfo>();

        int slot = CommonDefine.Equip.ConvertTypeToSlot(type);
        RecvEquipInfo info = DataManager.Instance.m_RecvEquipData.GetRecvEquipInfo_EquipID(slot, equipCode);
        // An existing slot is replaced only after its old item is released with
        // SetEquipHeroCode(0, 0). When the list is shorter than type, the item is appended
        // instead, so calls on an empty list must run in type order 1, 2, 3, 4. Calling type 3
        // first would put that item at index 0.
        if (m_ListHeroEquip.Count >= type)
        {
            if (m_ListHeroEquip[type - 1] != null)
            {
                m_ListHeroEquip[type - 1].SetEquipHeroCode(0, 0);
            }
            m_ListHeroEquip[type - 1] = info;
        }
        else
        {
            m_ListHeroEquip.Add(info);
        }

        // The item is tagged after the old one is released. Setting the same item into its own
        // slot therefore ends with it still tagged with this hero's code and slot.
        if (info != null)
        {
            info.SetEquipHeroCode(m_nCode, type);
        }
    }

    //*********  SkillTable *************
    public List<skillInfo> GetListActiveSkill()
    {
        return m_List_ActiveSkill;
    }

    public skillInfo GetActiveSkill(int idx)
    {
        // Returns null for an index past the end of the list. A negative index throws.
        if (m_List_ActiveSkill.Count > idx)
        {
            return m_List_ActiveSkill[idx];
        }
        return null;
    }

    public List<skillInfo> GetListPassiveSkill()
    {
        return m_List_PassiveSkill;
    }

    public skillInfo GetPassiveSkill(int idx)
    {
        if (m_List_PassiveSkill.Count > idx)
        {
            return m_List_PassiveSkill[idx];
        }
        return null;
    }

    public List<long> GetDeckBuffSkill()
    {
        if (m_TableData != null)
        {
            // Returns the table's own list, so changes made by a caller alter the shared table
            // data.
            return m_TableData.deckSkill;
        }
        return null;
    }

    //*********  RecvEquip  *************
    public List<RecvEquipInfo> GetListEquip()
    {
        // Returns the internal list itself, which can contain null slots.
        return m_ListHeroEquip;
    }

    public RecvEquipInfo GetEquip(int idx)
    {
        if (m_ListHeroEquip.Count > idx)
        {
            return m_ListHeroEquip[idx];
        }
        return null;
    }

    public bool GetEquipCheck(long equipCode)
    {
        bool check = false;
        // Null slots are skipped. An empty list, or one with no matching m_nEquipID, gives false.
        for (int i = 0; i < m_ListHeroEquip.Count; i++)
        {
            if (m_ListHeroEquip[i] != null)
            {
                if (m_ListHeroEquip[i].m_nEquipID.Equals(equipCode))
                {
                    check = true;
                    break;
                }
            }
        }

        return check;
    }

    /*********************** Data ************************/
    //덱에서 사용중인지
    public void SetData_IsUse(bool state)
    {
        m_Is_Use = state;
    }

    //새로운 덱인지
    public void SetData_IsNew(bool state)
    {
        m_Is_New = state;
    }
    //기본코드
    public long GetData_BaseCode()
    {
        if (m_TableData != null)
        {
            return m_TableData.baseHeroCode;
        }

        return 0;
    }
    //프로토타입
    public long GetData_PrtCode()
    {
        if (m_TableData != null)
        {
            return m_TableData.prtHeroCode;
        }

        return 0;
    }
    //모델코드
    public long GetData_ModelCode()
    {
        if (m_TableData != null)
        {
            return m_TableData.modelCode;
        }

        return 0;
    }
    //등급
    public int GetData_Level()
    {
        if (m_TableData != null)
        {
            // The table's enhanced value is 0-based, so enhanced 0 shows as level 1. Missing table
            // data gives 0, which no loaded hero can return.
            return m_TableData.enhanced + 1;
        }

        return 0;
    }
    //칭호
    public string GetData_Title()
    {
        // Looks up localized text by m_nCode alone, so the title works even when m_TableData is
        // null.
        return LocalizationManager.Instance.GetTextAllValue(m_nCode, LanguageDefine.Type.Hero).desc2;
    }

    //이름
    public string GetData_Name()
    {
        return LocalizationManager.Instance.GetTextValue(m_nCode, LanguageDefine.Type.Hero, LanguageDefine.StringType.name);
    }

    //이름
    public string GetData_FullName()
    {
        LanguageString str = LocalizationManager.Instance.GetTextAllValue(m_nCode, LanguageDefine.Type.Hero);
        // Joins the title and the name with one space, for example "desc2 name".
        return string.Format("{0} {1}", str.desc2, str.name);
    }

    //초상화
    public string GetData_ModelCodeName()
    {
        modelInfo info_Data = null;

        // Returns an empty string when either the hero's table data or its model entry is missing.
        if (m_TableData != null && TableManager.Get().m_ModelInfoTable.GetData(m_TableData.modelCode, out info_Data))
        {
            return info_Data.modelCodeName;
        }

        return string.Empty;
    }

    //인벤 모델 사이즈
    public int GetData_ModelInvenScale()
    {
        modelInfo info_Data = null;

        if (m_TableData != null && TableManager.Get().m_ModelInfoTable.GetData(m_TableData.modelCode, out info_Data))
        {
            // The (int) cast drops any fractional part of the lobby scale.
            return (int)info_Data.modelLobbyScale;
        }

        return 0;
    }

    //종족
    public string GetData_Race()
    {
        if (m_TableData != null)
        {
            return m_TableData.race;
        }

        return string.Empty;
    }
    //분류
    public string GetData_Type()
    {
        if (m_TableData != null)
        {
            return m_TableData.type;
        }

        return string.Empty;
    }

    //공격타입
    public string GetData_AtkType()
    {
        if (m_TableData != null)
        {
            return m_TableData.atkType;
        }

        return string.Empty;
    }
    //방어타입
    public string GetData_DefType()
    {
        if (m_TableData != null)
        {
            return m_TableData.defType;
        }

        return string.Empty;
    }
    //공격력
    public int GetData_Attack()
    {
        if (m_TableData != null)
        {
            return m_TableData.atk;
        }

        return 0;
    }

    //방어력
    public int GetData_Defence()
    {
        if (m_TableData != null)
        {
            return m_TableData.def;
        }

        return 0;
    }

    //생명력
    public long GetData_HP()
    {
        if (m_TableData != null)
        {
            return m_TableData.hp;
        }

        return 0;
    }
    //강화레벨 캐릭터 정보 창에 강화 레벨 정보
    public int GetData_Enchant()
    {
        if (m_TableData != null)
        {
            return m_TableData.enhanced;
        }

        return 0;
    }

    //영웅 토큰 코드
    public long GetData_TokenCode()
    {
        if (m_TableData != null)
        {
            return m_TableData.tokenCode;
        }

        return 0;
    }

    //Lv 1개 만드는데 필 요한 수량
    public int GetData_MakeTokenAmount()
    {
        heroInfo Data = null;

        // Reads the hero table again by m_nCode instead of using m_TableData. It gives 0 when the
        // entry is missing or comes back null.
        if (TableManager.Get().m_HeroInfoTable.GetData(m_nCode, out Data))
        {
            if (Data != null)
                return Data.tokenAmount;
            else
                return 0;
        }

        return 0;
    }

    //강화시 필요한 수량
    public int GetData_TokenAmount()
    {
        //다음 코드로 수량 체크
        heroInfo Data = null;

        // Reads the entry whose code is one higher than this hero's. For code 1005 that is 1006's
        // tokenAmount, and the result is 0 when no such entry exists.
        if (TableManager.Get().m_HeroInfoTable.GetData(m_nCode + 1, out Data))
        {
            if (Data != null)
                return Data.tokenAmount;
            else
                return 0;
        }

        return 0;
    }

    //공격 딜레이
    public int GetData_AttackDelay()
    {
        if (m_TableData != null)
        {
            return m_TableData.atkDelay;
        }

        return 0;
    }
    //공격속도
    public int GetData_AttackSpeed()
    {
        if (m_TableData != null)
        {
            return m_TableData.atkSpd;
        }

        return 0;
    }
    //최대 이동 속도
    public int GetData_MoveSpeedMax()
    {
        if (m_TableData != null)
        {
            return m_TableData.maxMoveSpd;
        }

        return 0;
    }
    //최소 이동 속도
    public int GetData_MoveSpeed()
    {
        if (m_TableData != null)
        {
            return m_TableData.moveSpd;
        }

        return 0;
    }
    //연속 공격 딜레이
    public int GetData_MultiAttackDelay()
    {
        if (m_TableData != null)
        {
            return m_TableData.multiAtkDelay;
        }

        return 0;
    }

    //연속 공격 발동 횟수, 확률
    public int GetData_MultiAttackChance()
    {
        if (m_TableData != null)
        {
            return m_TableData.multiAtkChance;
        }

        return 0;
    }

    //크리티컬 확률
    public int GetData_CritialChance()
    {
        if (m_TableData != null)
        {
            return m_TableData.critChance;
        }

        return 0;
    }
    //크리티컬 피해량
    public int GetData_CritialMod()
    {
        if (m_TableData != null)
        {
            return m_TableData.critMod;
        }

        return 0;
    }
    //회피 확률
    public int GetData_DodgeChance()
    {
        if (m_TableData != null)
        {
            return m_TableData.dodgeChance;
        }

        return 0;
    }
    //배치 시간
    public int GetData_DeployTime()
    {
        if (m_TableData != null)
        {
            return m_TableData.deployTime;
        }

        return 0;
    }

    //최소 공격거리
    public int GetData_MinAttackRange()
    {
        if (m_TableData != null)
        {
            return m_TableData.minAtkRange;
        }

        return 0;
    }
    //최대 공격거리
    public int GetData_MaxAttackRange()
    {
        if (m_TableData != null)
        {
            return m_TableData.maxAtkRange;
        }

        return 0;
    }
    //사용 무기
    public List<string> GetData_EnableWeapon()
    {
        if (m_TableData != null)
        {
            return m_TableData.enableWeapon;
        }

        // A new empty list is made on each call without table data, so changing it affects nothing
        // else.
        return new List<string>(); ;
    }
    public string GetData_EnableWeapon_String()
    {
        if (m_TableData != null)
        {
            // 사용무기가 여러 개가 있지만 표시는 하나를 하기로 함, 24/08/29
            // 우선순위는 배열 순서대로 판단하기로 함, 24/08/29
            if (m_TableData.enableWeapon.Count > 0)
            {
                // Only the first listed weapon is returned. Empty table data or an empty list
                // gives an empty string.
                return m_TableData.enableWeapon[0];
            }
            return string.Empty;
        }

        return string.Empty;
    }
    //사용 장갑
    public List<string> GetData_EnableArmor()
    {
        if (m_TableData != null)
        {
            return m_TableData.enableArmor;
        }

        return new List<string>(); ;
    }
    public string GetData_EnableArmor_String()
    {
        if (m_TableData != null)
        {
            // 사용무기가 여러 개가 있지만 표시는 하나를 하기로 함, 24/08/29
            // 우선순위는 배열 순서대로 판단하기로 함, 24/08/29
            if (m_TableData.enableArmor.Count > 0)
            {
                // Only the first listed armor is returned, with the same empty-string results as
                // the weapon version.
                return m_TableData.enableArmor[0];
            }
            return string.Empty;
        }

        return string.Empty;
    }

    // 총합 스킬
    public long[] GetEquipTotal_PassiveSkill()
    {
        // Concatenates every item's passive skill codes, but an item is skipped entirely when its
        // array is empty or its first code is 0. For example, [0, 7] adds nothing, while [7, 0]
        // adds both values.
        List<long> tempList = new List<long>();
        for (int i = 0; i < m_ListHeroEquip.Count; ++i)
        {
            if (m_ListHeroEquip[i] != null)
            {
                long[] temp = m_ListHeroEquip[i].GetData_PassiveSkill();
                if (temp.Length > 0)
                {
                    if (temp[0] != 0)
                    {
                        tempList.AddRange(temp);
                    }
                }
            }
        }
        return tempList.ToArray();
    }

    // 총합 퍼센트 공격력
    public int GetEquipTotal_AttackPercent()
    {
        int total = 0;
        for (int i = 0; i < m_ListHeroEquip.Count; ++i)
        {
            if (m_ListHeroEquip[i] != null)
            {
                total += m_ListHeroEquip[i].GetData_AttackPercent();
            }
        }

        // The summed percent and the base attack go to GetMultipleRatio, and its result replaces
        // the sum. Unlike the GetData_ getters, this reads m_TableData without a null check, so
        // table data must be loaded first.
        total = GameWorldUtil.GetMultipleRatio(m_TableData.atk, total);

        return total;
    }

    // 총합 공격력
    public int GetEquipTotal_Attack()
    {
        // Flat bonuses are summed over present items only. An empty list or one with all slots
        // empty gives 0.
        int total = 0;
        for (int i = 0; i < m_ListHeroEquip.Count; ++i)
        {
            if (m_ListHeroEquip[i] != null)
            {
                total += m_ListHeroEquip[i].GetData_Attack();
            }
        }
        return total;
    }

    // 총합 방어력
    public int GetEquipTotal_Defence()
    {
        int total = 0;
        for (int i = 0; i < m_ListHeroEquip.Count; ++i)
        {
            if (m_ListHeroEquip[i] != null)
            {
                total += m_ListHeroEquip[i].GetData_Defense();
            }
        }
        return total;
    }

    // 총합 퍼센트 체력 
    public int GetEquipTotal_HPPercent()
    {
        int total = 0;
        for (int i = 0; i < m_ListHeroEquip.Count; ++i)
        {
            if (m_ListHeroEquip[i] != null)
            {
                total += m_ListHeroEquip[i].GetData_HPPercent();
            }
        }
        // Works like the attack-percent total but against the base HP, again requiring m_TableData
        // to be loaded.
        total = GameWorldUtil.GetMultipleRatio(m_TableData.hp, total);

        return total;
    }

    // 총합 체력
    public int GetEquipTotal_HP()
    {
        int total = 0;
        for (int i = 0; i < m_ListHeroEquip.Count; ++i)
        {
            if (m_ListHeroEquip[i] != null)
            {
                total += m_ListHeroEquip[i].GetData_HP();
            }
        }
        return total;
    }

    /// <summary>
    /// Each of the following totals adds one equipment stat over the non-null slots and returns 0
    /// when none are present.
    /// </summary>
    public int GetEquipTotal_DeployTime()
    {
        int total = 0;
        for (int i = 0; i < m_ListHeroEquip.Count; ++i)
        {
            if (m_ListHeroEquip[i] != null)
            {
                total += m_ListHeroEquip[i].GetData_DeployTime();
            }
        }
        return total;
    }

    public int GetEquipTotal_MoveSpeed()
    {
        int total = 0;
        for (int i = 0; i < m_ListHeroEquip.Count; ++i)
        {
            if (m_ListHeroEquip[i] != null)
            {
                total += m_ListHeroEquip[i].GetData_MoveSpeed();
            }
        }
        return total;
    }

    public int GetEquipTotal_AtkSpeed()
    {
        int total = 0;
        for (int i = 0; i < m_ListHeroEquip.Count; ++i)
        {
            if (m_ListHeroEquip[i] != null)
            {
                total += m_ListHeroEquip[i].GetData_AttackSpeed();
            }
        }
        return total;
    }

    public int GetEquipTotal_AtkDelay()
    {
        int total = 0;
        for (int i = 0; i < m_ListHeroEquip.Count; ++i)
        {
            if (m_ListHeroEquip[i] != null)
            {
                total += m_ListHeroEquip[i].GetData_AttackDelay();
            }
        }
        return total;
    }

    public int GetEquipTotal_MultiAtkChance()
    {
        int total = 0;
        for (int i = 0; i < m_ListHeroEquip.Count; ++i)
        {
            if (m_ListHeroEquip[i] != null)
            {
                total += m_ListHeroEquip[i].GetData_MultiAtkChance();
            }
        }
        return total;
    }

    public int GetEquipTotal_MultiAtkDelay()
    {
        int total = 0;
        for (int i = 0; i < m_ListHeroEquip.Count; ++i)
        {
            if (m_ListHeroEquip[i] != null)
            {
                total += m_ListHeroEquip[i].GetData_MultiAtkDelay();
            }
        }
        return total;
    }

    public int GetEquipTotal_CriChance()
    {
        int total = 0;
        for (int i = 0; i < m_ListHeroEquip.Count; ++i)
        {
            if (m_ListHeroEquip[i] != null)
            {
                total += m_ListHeroEquip[i].GetData_CriticalChance();
            }
        }
        return total;
    }

    public int GetEquipTotal_CriMod()
    {
        int total = 0;
        for (int i = 0; i < m_ListHeroEquip.Count; ++i)
        {
            if (m_ListHeroEquip[i] != null)
            {
                total += m_ListHeroEquip[i].GetData_CriticalMod(0);
            }
        }
        return total;
    }

    public int GetEquipTotal_DodgeChance()
    {
        int total = 0;
        for (int i = 0; i < m_ListHeroEquip.Count; ++i)
        {
            if (m_ListHeroEquip[i] != null)
            {
                total += m_ListHeroEquip[i].GetData_DodgeChance();
            }
        }
        return total;
    }

    public long GetItemEquipCode(int type)
    {
        // The list is indexed directly by type minus one, so type must be between 1 and the list's
        // count. Where slots were compacted by skipping empty ones, the index may not match the
        // slot type.
        if (m_ListHeroEquip[type - 1] == null)
        {
            return 0;
        }

        return m_ListHeroEquip[type - 1].m_nEquipID;
    }

    public int GetTalentLevel(long talentCode)
    {
        int level = 0;

        return level;
    }

    public float GetEquipPower()
    {
        // Starts at 1 and adds each present item's power. No equipment gives 1, and items with
        // power 0.2 and 0.3 give 1.5.
        float power = 1f;

        for (int i = 0; i < m_ListHeroEquip.Count; ++i)
        {
            if (m_ListHeroEquip[i] != null)
            {
                power += m_ListHeroEquip[i].GetEquipPower();
            }
        }

        return power;
    }

    public float GetHeroPower()
    {
        // Multiplies 1.15 raised to the enhancement level by the equipment power. For example,
        // enhancement 2 and equipment power 1.5 give 1.3225 × 1.5, about 1.98, and missing table
        // data leaves the factor at 1.
        return Mathf.Pow(1.15f, GetData_Enchant()) * GetEquipPower();
    }
}

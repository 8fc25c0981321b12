/*
 * Holds one deck as a hero ID list plus a fixed-length list of unit slots. Each DeckUnitInfo is a
 * slot (code, count), and code 0 marks an empty slot. Most constructors pad the unit list to
 * GetDeckUnitSlotCount with (0, 0) slots. SetDeckUnitList updates a slot whose code already
 * matches, or puts a new code into the first empty slot through AddUnit. RemoveEmptyUnit moves the
 * filled slots to the front.
 */
using System.Collections.Generic;

public class DeckUnitInfo {
    public long unitCode;
    public int unitCount;

    /// <summary>
    /// Copies both fields, so a deck built by the RecvDeckInfo copy constructors shares no slot
    /// objects with its source.
    /// </summary>
    public DeckUnitInfo(DeckUnitInfo info) {
        unitCode = info.unitCode;
        unitCount = info.unitCount;
    }

    /// <summary>
    /// Counts come in as long, as in the server pair lists, and are narrowed to int.
    /// </summary>
    public DeckUnitInfo(long code, long count) {
        unitCode = code;
        unitCount = (int)count;
    }

    public void SetData(long code, long count) {
        unitCode = code;
        unitCount = (int)count;
    }

    /// <summary>
    /// Changes only the code; the count stays.
    /// </summary>
    public void RefreshCode(long code) {
        unitCode = code;
    }

    public void ResetCount() {
        unitCount = 0;
    }

    public void IncreaseUnitCount() {
        // Uses <, so the count stops at GetDeckUnitMaxCount.
        if (unitCount < CommonDefine.CommonInfo.GetDeckUnitMaxCount()) {
            unitCount++;
        }
    }

    /// <summary>
    /// Stops at 0, so the count never goes negative.
    /// </summary>
    public void DecreaseUnitCount() {
        if (unitCount > 0) {
            unitCount--;
        }
    }

    /// <summary>
    /// Looks up the unit table row for this code; returns -1 when the code is not in the table.
    /// </summary>
    public int GetBaseCode() {
        unitInfo unitInfo;
        if(TableManager.Get().m_UnitInfoTable.GetData(unitCode, out unitInfo)) {
            return (int)unitInfo.baseUnitCode;
        }

        return -1;
    }
}

public class RecvDeckInfo {
    /// <summary>
    /// The setters are private, but the lists they expose can still be changed by callers.
    /// </summary>
    public string m_DeckName { get; private set; }
    public int m_nDeckID { get; private set; }
    public List<long> m_ListHeroTableID { get; private set; }
    public List<DeckUnitInfo> m_ListUnitInfo { get; private set; }

    /// <summary>
    /// The hero list starts empty, and callers append heroes with SetHeroTableList; the unit list
    /// starts with GetDeckUnitSlotCount empty slots.
    /// </summary>
    public RecvDeckInfo() {
        m_ListHeroTableID = new List<long>();
        m_ListUnitInfo = new List<DeckUnitInfo>();

        for (int i = 0; i < CommonDefine.CommonInfo.GetDeckUnitSlotCount(); i++) {
            m_ListUnitInfo.Add(new DeckUnitInfo(0, 0));
        }
    }

    /// <summary>
    /// Unlike the parameterless constructor, this also fills the hero list with
    /// GetDeckHeroSlotCount zeros.
    /// </summary>
    public RecvDeckInfo(bool ai) {
        m_ListHeroTableID = new List<long>();
        for (int i = 0; i < CommonDefine.CommonInfo.GetDeckHeroSlotCount(); i++) {
            m_ListHeroTableID.Add(0);
        }
        m_ListUnitInfo = new List<DeckUnitInfo>();

        for (int i = 0; i < CommonDefine.CommonInfo.GetDeckUnitSlotCount(); i++) {
            m_ListUnitInfo.Add(new DeckUnitInfo(0, 0));
        }
    }

    /// <summary>
    /// The hero count is whatever the caller passes; only the units are padded to the slot count.
    /// </summary>
    public RecvDeckInfo(List<int> heroes) {
        m_ListHeroTableID = new List<long>();
        for (int i = 0; i < heroes.Count; i++) {
            m_ListHeroTableID.Add(heroes[i]);
        }

        m_ListUnitInfo = new List<DeckUnitInfo>();
        for (int i = 0; i < CommonDefine.CommonInfo.GetDeckUnitSlotCount(); i++) {
            m_ListUnitInfo.Add(new DeckUnitInfo(0, 0));
        }
    }

    /// <summary>
    /// Copies the source deck, with new DeckUnitInfo objects for each slot; a shorter unit list is
    /// padded to the slot count, a longer one is kept whole.
    /// </summary>
    public RecvDeckInfo(RecvDeckInfo data) {
        m_ListHeroTableID = new List<long>();
        m_ListUnitInfo = new List<DeckUnitInfo>();

        m_DeckName = data.m_DeckName;
        m_nDeckID = data.m_nDeckID;

        for (int i = 0; i < data.m_ListHeroTableID.Count; i++) {
            m_ListHeroTableID.Add(data.m_ListHeroTableID[i]);
        }

        for (int i = 0; i < data.m_ListUnitInfo.Count; i++) {
            m_ListUnitInfo.Add(new DeckUnitInfo(data.m_ListUnitInfo[i]));
        }

        while (m_ListUnitInfo.Count < CommonDefine.CommonInfo.GetDeckUnitSlotCount()) {
            m_ListUnitInfo.Add(new DeckUnitInfo(0, 0));
        }
    }

    public RecvDeckInfo(string name, int id, List<long> heroList, List<DeckUnitInfo> unitList) {
        m_ListHeroTableID = new List<long>();
        m_ListUnitInfo = new List<DeckUnitInfo>();

        m_DeckName = name;
        m_nDeckID = id;

        for (int i = 0; i < heroList.Count; i++) {
            m_ListHeroTableID.Add(heroList[i]);
        }

        for (int i = 0; i < unitList.Count; i++) {
            m_ListUnitInfo.Add(new DeckUnitInfo(unitList[i]));
        }

        while (m_ListUnitInfo.Count < CommonDefine.CommonInfo.GetDeckUnitSlotCount()) {
            m_ListUnitInfo.Add(new DeckUnitInfo(0, 0));
        }
    }

    /// <summary>
    /// Leaves out 0 entries, while GetUseHeroCode keeps them. Example: [0, 7, 0] gives [7] here and
    /// [0, 7, 0] there.
    /// </summary>
    public List<int> GetHeroList() {
        List<int> ListInt = new List<int>();

        for (int i = 0; i < m_ListHeroTableID.Count; i++) {
            if (m_ListHeroTableID[i] != 0) {
                ListInt.Add((int)m_ListHeroTableID[i]);
            }
        }

        return ListInt;
    }

    public List<int> GetUseHeroCode() {
        List<int> ListInt = new List<int>();

        for (int i = 0; i < m_ListHeroTableID.Count; i++) {
            ListInt.Add((int)m_ListHeroTableID[i]);
        }

        return ListInt;
    }

    public void SetDeckID(int id) {
        m_nDeckID = id;
    }

    public void SetDeckName(string name) {
        m_DeckName = name;
    }

    public void SetHeroTableList(long heroID) {
        if (m_ListHeroTableID == null) {
            m_ListHeroTableID = new List<long>();
        }

        m_ListHeroTableID.Add(heroID);
    }

    public void ResetData() {
        for (int i = 0; i < m_ListUnitInfo.Count; i++) {
            m_ListUnitInfo[i].ResetCount();
        }
    }

    /// <summary>
    /// A code of 0 does nothing. An existing code gets its count overwritten. A new code is added
    /// only while fewer than GetDeckUnitSlotCount slots are filled; a count of 0 is stored as
    /// given.
    /// </summary>
    public void SetDeckUnitList(long unitCode, int count) {
        if (m_ListUnitInfo == null) {
            m_ListUnitInfo = new List<DeckUnitInfo>();
        }

        if (unitCode.Equals(0)) {
        }
        else {
            bool bHave = false;
            for (int i = 0; i < m_ListUnitInfo.Count; i++) {
                if (m_ListUnitInfo[i].unitCode.Equals(unitCode)) {
                    bHave = true;
                    m_ListUnitInfo[i].unitCount = count;
                    break;
                }
            }

            if (!bHave) {
                if (GetCurrentUnitCount() < CommonDefine.CommonInfo.GetDeckUnitSlotCount()) {
                    DeckUnitInfo info = new DeckUnitInfo(unitCode, count);
                    AddUnit(info);
                }
            }
        }
    }

    /// <summary>
    /// Puts info into the first slot with code 0; when no such slot exists, info is dropped.
    /// </summary>
    public void AddUnit(DeckUnitInfo info) {
        for (int i = 0; i < m_ListUnitInfo.Count; i++) {
            if (m_ListUnitInfo[i].unitCode == 0) {
                m_ListUnitInfo[i] = info;
                break;
            }
        }
    }

    /// <summary>
    /// Counts slots by code alone, so a slot left at count 0 by ResetData still counts as filled.
    /// </summary>
    public int GetCurrentUnitCount() {
        int cnt = 0;

        for (int i = 0; i < m_ListUnitInfo.Count; i++) {
            if (m_ListUnitInfo[i].unitCode != 0) {
                cnt++;
            }
        }

        return cnt;
    }

    public void SetChangeUnitCode(long oldCode, long newCode) {
        for(int i = 0; i < m_ListUnitInfo.Count; i++) {
            if (m_ListUnitInfo[i].unitCode.Equals(oldCode)) {
                m_ListUnitInfo[i].RefreshCode(newCode);
            }
        }
    }

    public void SetChangeHeroTable(int index, long heroCode) {
        if (m_ListHeroTableID == null)
            return;

        // The index must already exist in the hero list, or the indexer throws.
        m_ListHeroTableID[index] = heroCode;
    }

    public void SetChangeHeroTableList(List<long> heroes) {
        if (m_ListHeroTableID == null) {
            m_ListHeroTableID = new List<long>();
        }

        // The deck then holds the caller's list itself, so later changes through either reference
        // show in both.
        m_ListHeroTableID.Clear();
        m_ListHeroTableID = heroes;
    }

    /// <summary>
    /// Produces the same flat [code, count, ...] layout that RecvDeckData parses, twice as long as
    /// the slot list.
    /// </summary>
    public List<long> GetListUnitID() {
        List<long> units = new List<long>();

        for(int i = 0; i < m_ListUnitInfo.Count; i++) {
            units.Add(m_ListUnitInfo[i].unitCode);
            units.Add(m_ListUnitInfo[i].unitCount);
        }

        return units;
    }

    /// <summary>
    /// Example with 4 slots: [A, 0, B, 0] drops index 1, giving [A, B, 0], then drops index 2,
    /// giving [A, B], then pads to [A, B, (0,0), (0,0)].
    /// </summary>
    public void RemoveEmptyUnit() {
        int index = 0;
        // Index does not advance after a removal, because RemoveAt shifts the next slot into the
        // same position.
        while(index < CommonDefine.CommonInfo.GetDeckUnitSlotCount() && index < m_ListUnitInfo.Count) {
            if(m_ListUnitInfo[index].unitCode == 0) {
                m_ListUnitInfo.RemoveAt(index);
            }
            else {
                index++;
            }
        }

        while (m_ListUnitInfo.Count < CommonDefine.CommonInfo.GetDeckUnitSlotCount()) {
            m_ListUnitInfo.Add(new DeckUnitInfo(0, 0));
        }
    }
}

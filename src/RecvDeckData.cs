/*
 * Keeps the player's decks as received from the server and hands chosen decks to the PVP and PVE
 * deck holders on DataManager. SetData turns each server DeckInfo into a RecvDeckInfo: hero IDs
 * are copied slot by slot, and the flat `us` list of (code, count) pairs is unpacked into unit
 * slots. Each new deck goes through SetListRecvDeckInfo, which appends it and re-sorts the list,
 * so list positions are positions after sorting, not server order. Later edits (SetChangeDeck*)
 * find decks by ID, and SetChangeDeckInfo then refreshes the PVP deck from the user's used-deck
 * value.
 */
using System.Collections.Generic;

/// <summary>
/// 보유한 Deck 정보 저장소
/// </summary>
public class RecvDeckData {
    /// <summary>
    /// The list of stored decks; a null list is rebuilt on demand by the setters, but the getters
    /// and lookups read it directly.
    /// </summary>
    public List<RecvDeckInfo> m_ListRecvDeckInfo;

    public RecvDeckData() {
        m_ListRecvDeckInfo = new List<RecvDeckInfo>();
    }

    /// <summary>
    /// 현재 장착하고 있는 영웅 호출
    /// </summary>
    public void SetUsedHero() {
        // Collects every hero slot of every deck, so 0 placeholders and heroes used in several
        // decks are each added once per occurrence; IDs are narrowed from long to int.
        List<int> heroCodes = new List<int>();

        for(int i = 0; i < m_ListRecvDeckInfo.Count; i++) {
            for(int j = 0; j < m_ListRecvDeckInfo[i].m_ListHeroTableID.Count; j++) {
                heroCodes.Add((int)m_ListRecvDeckInfo[i].m_ListHeroTableID[j]);
            }
        }

        DataManager.Instance.m_RecvHeroData.SetUsedPVP(heroCodes);
    }

    /// <summary>
    /// 서버에서 받은 정보로 덱 정보 SET.
    /// </summary>
    public void SetData(List<DeckInfo> decks) {
        // Replaces all stored decks: the list is cleared, then one RecvDeckInfo is built per
        // server deck.
        if (m_ListRecvDeckInfo == null) {
            m_ListRecvDeckInfo = new List<RecvDeckInfo>();
        }

        m_ListRecvDeckInfo.Clear();

        for (int deckIndex = 0; deckIndex < decks.Count; deckIndex++) {
            RecvDeckInfo recvDeckInfo = new RecvDeckInfo();

            if (decks.Count > deckIndex) {
                recvDeckInfo.SetDeckName(decks[deckIndex].name);
                recvDeckInfo.SetDeckID(decks[deckIndex].did);

                // Exactly GetDeckHeroSlotCount hero entries are appended, with 0 for slots the
                // server did not send; the RecvDeckInfo constructor starts with an empty hero
                // list.
                for (int heroSlot = 0; heroSlot < CommonDefine.CommonInfo.GetDeckHeroSlotCount(); heroSlot++) {
                    if(decks[deckIndex].hs.Count > heroSlot) {
                        recvDeckInfo.SetHeroTableList(decks[deckIndex].hs[heroSlot]);
                    }
                    else {
                        recvDeckInfo.SetHeroTableList(0);
                    }
                }

                // `us` is flat pairs [code, count, code, count, ...]. unitIndex always equals
                // unitSlot here, so unitArray = 2 * unitSlot. Example: slot 0 reads us[0] and
                // us[1], slot 2 reads us[4] and us[5].
                int unitIndex = 0;
                for (int unitSlot = 0; unitSlot < CommonDefine.CommonInfo.GetDeckUnitSlotCount(); unitSlot++) {
                    // Only as many slots as there are whole pairs are read; with 5 entries, 5 / 2
                    // = 2 slots are read and the odd one is ignored.
                    if ((decks[deckIndex].us.Count / 2) > unitSlot) {
                        int unitArray = unitSlot + unitIndex;
                        int unitCount = unitArray + 1;

                        unitIndex++;

                        long code = decks[deckIndex].us[unitArray];
                        int count = (int)decks[deckIndex].us[unitCount];

                        if (count.Equals(0)) {
                            // A code of 0 makes SetDeckUnitList do nothing, so the slot stays the
                            // empty (0, 0) slot made by the constructor.
                            recvDeckInfo.SetDeckUnitList(0, 0);
                        }
                        else {
                            recvDeckInfo.SetDeckUnitList(code, count);
                        }
                    }
                    else {
                        recvDeckInfo.SetDeckUnitList(0, 0);
                    }
                }
            }

            //기본 정보 세팅.
            SetListRecvDeckInfo(recvDeckInfo);
        }
    }

    /// <summary>
    /// 서버에서 받은 정보로 덱 정보 SET.
    /// </summary>
    public void SetData(DeckInfo decks) {
        // Same parsing as the list overload, but this adds one deck without clearing the others.
        if (m_ListRecvDeckInfo == null) {
            m_ListRecvDeckInfo = new List<RecvDeckInfo>();
        }

        RecvDeckInfo recvDeckInfo = new RecvDeckInfo();

        recvDeckInfo.SetDeckName(decks.name);
        recvDeckInfo.SetDeckID(decks.did);

        for(int heroSlot = 0; heroSlot < CommonDefine.CommonInfo.GetDeckHeroSlotCount(); heroSlot++) {
            if(decks.hs.Count > heroSlot) {
                recvDeckInfo.SetHeroTableList(decks.hs[heroSlot]);
            }
            else {
                recvDeckInfo.SetHeroTableList(0);
            }
        }

        int unitIndex = 0;
        for (int unitSlot = 0; unitSlot < CommonDefine.CommonInfo.GetDeckUnitSlotCount(); unitSlot++) {
            if ((decks.us.Count / 2) > unitSlot) {
                int unitArray = unitSlot + unitIndex;
                int unitCount = unitArray + 1;

                unitIndex++;

                long code = decks.us[unitArray];
                int count = (int)decks.us[unitCount];

                if (count.Equals(0)) {
                    recvDeckInfo.SetDeckUnitList(0, 0);
                }
                else {
                    recvDeckInfo.SetDeckUnitList(code, count);
                }
            }
            else {
                recvDeckInfo.SetDeckUnitList(0, 0);
            }
        }

        //기본 정보 세팅.
        SetListRecvDeckInfo(recvDeckInfo);
    }

    /// <summary>
    /// 덱 정보 추가 후 정렬.
    /// </summary>
    public void SetListRecvDeckInfo(RecvDeckInfo data) {
        if (m_ListRecvDeckInfo == null) {
            m_ListRecvDeckInfo = new List<RecvDeckInfo>();
        }

        m_ListRecvDeckInfo.Add(data);
        // Sorting after each add means an index taken before a later add may no longer point at
        // the same deck.
        m_ListRecvDeckInfo.Sort(new Sort.Sort_DeckInfo(true));
    }

    /// <summary>
    /// 덱 정보 교체.
    /// </summary>
    public void SetListRecvDeckInfo(int index, RecvDeckInfo data) {
        // Replaces the deck in place without re-sorting; the indexer throws for an index outside
        // the list.
        if(m_ListRecvDeckInfo[index] != null) {
            m_ListRecvDeckInfo[index] = data;
        }
    }

    /// <summary>
    /// 덱 정보 리스트 리턴.
    /// </summary>
    public List<RecvDeckInfo> GetListRecvDeckInfo() {
        return m_ListRecvDeckInfo;
    }

    /// <summary>
    /// Returns null when the list is null or index is not below the count.
    /// </summary>
    public RecvDeckInfo GetListRecvDeckInfo(int index) {
        if (m_ListRecvDeckInfo == null) {
            return null;
        }

        if(GetListRecvDeckInfoCount() > index) {
            return m_ListRecvDeckInfo[index];
        }

        return null;
    }

    /// <summary>
    /// Linear search by deck ID; returns the first match, or null when no deck has that ID.
    /// </summary>
    public RecvDeckInfo GetRecvDeckInfo(int deckID) {
        RecvDeckInfo deckInfo = null;

        for(int i = 0; i < m_ListRecvDeckInfo.Count; i++) {
            if (m_ListRecvDeckInfo[i].m_nDeckID.Equals(deckID)) {
                deckInfo = m_ListRecvDeckInfo[i];
                break;
            }
        }

        return deckInfo;
    }

    /// <summary>
    /// 덱 보관 개수를 조회.
    /// </summary>
    public int GetListRecvDeckInfoCount() {
        return m_ListRecvDeckInfo.Count;
    }

    /// <summary>
    /// 덱의 영웅, 유닛 변경 후
    /// 사용 중인 덱 세팅
    /// </summary>
    public void SetChangeDeckInfo(List<DeckInfo> decks) {
        // An empty list changes nothing and skips the PVP refresh; a deck whose `hs` or `us` is
        // empty keeps its old heroes or units.
        if (decks.Count > 0) {
            for (int i = 0; i < decks.Count; i++) {
                if (decks[i].hs.Count > 0) {
                    SetChangeDeckHero(decks[i].did, decks[i].hs);
                }

                if (decks[i].us.Count > 0) {
                    SetChangeDeckUnit(decks[i].did, decks[i].us);
                }
            }

            // This value is passed to SetPVPDeckInfo, which matches it against deck IDs, not list
            // positions.
            int deckIndex = DataManager.Instance.m_RecvUserData.m_nUsedDeck;
            DataManager.Instance.m_RecvDeckData.SetPVPDeckInfo(deckIndex);
        }
    }

    /// <summary>
    /// Returns true only when a deck with this ID exists; the hero list is handed over as is.
    /// </summary>
    public bool SetChangeDeckHero(int deckID, List<long> heroes) {
        bool bComplete = false;

        for (int i = 0; i < GetListRecvDeckInfoCount(); i++) {
            if (m_ListRecvDeckInfo[i].m_nDeckID.Equals(deckID)) {
                m_ListRecvDeckInfo[i].SetChangeHeroTableList(heroes);
                bComplete = true;
                break;
            }
        }

        return bComplete;
    }

    public bool SetChangeDeckUnit(int deckID, List<long> units) {
        bool bComplete = false;

        for (int i = 0; i < GetListRecvDeckInfoCount(); i++) {
            if (m_ListRecvDeckInfo[i].m_nDeckID.Equals(deckID)) {
                if (units.Count > 0) {
                    // Zeroes every count but keeps the codes, so units missing from `units` stay
                    // in their slots with count 0. Example: slots [(A,2),(B,1),(0,0)] with units
                    // [B,3,C,1] become [(A,0),(B,3),(C,1)].
                    m_ListRecvDeckInfo[i].ResetData();

                    for (int j = 0; j < units.Count; j++) {
                        long code = units[j];
                        // `units` holds the same (code, count) pairs as `us`; the pre-increment
                        // moves j onto the count, and the loop's j++ moves it to the next code.
                        int count = (int)units[++j];

                        if (count.Equals(0)) {
                            m_ListRecvDeckInfo[i].SetDeckUnitList(0, 0);
                        }
                        else {
                            m_ListRecvDeckInfo[i].SetDeckUnitList(code, count);
                        }

                        // Stays false when the deck is found but `units` is empty.
                        bComplete = true;
                    }
                }

                break;
            }
        }

        return bComplete;
    }

    /// <summary>
    /// Renames a unit code in every deck; counts are left unchanged.
    /// </summary>
    public void SetChangeDeckUnitCode(long oldUnit, long newUnit) {
        for (int deck = 0; deck < GetListRecvDeckInfoCount(); deck++) {
            m_ListRecvDeckInfo[deck].SetChangeUnitCode(oldUnit, newUnit);
        }
    }

    /// <summary>
    /// Sums cost times count over the matching deck's slots. Example: a unit of cost 3 with count 2
    /// and one of cost 5 with count 1 give 11. Units that m_RecvUnitData does not return are
    /// skipped.
    /// </summary>
    public int GetDeckUnitTotalCost(int deckID) {
        int retTotalCost = 0;

        for(int deckIndex = 0; deckIndex < GetListRecvDeckInfoCount(); deckIndex++) {
            if (m_ListRecvDeckInfo[deckIndex].m_nDeckID.Equals(deckID)) {
                for(int unitIndex = 0; unitIndex < m_ListRecvDeckInfo[deckIndex].m_ListUnitInfo.Count; unitIndex++) {
                    long unitCode = m_ListRecvDeckInfo[deckIndex].m_ListUnitInfo[unitIndex].unitCode;
                    int count = m_ListRecvDeckInfo[deckIndex].m_ListUnitInfo[unitIndex].unitCount;

                    RecvUnitInfo recvUnitInfo = DataManager.Instance.m_RecvUnitData.GetRecvUnitInfo(unitCode);
                    if(recvUnitInfo != null) {
                        retTotalCost += recvUnitInfo.GetData_Cost() * count;
                    }
                }
            }
        }

        return retTotalCost;
    }

    public bool SetChangeDeckName(int deckID, string name) {
        // The deck is found by matching its ID, so list order and ID numbering do not matter.
        int deckIndex = m_ListRecvDeckInfo.FindIndex(x => x.m_nDeckID.Equals(deckID));
        // An unknown deckID gives -1 and renames nothing.
        if (deckIndex >= 0 && GetListRecvDeckInfoCount() > deckIndex) {
            m_ListRecvDeckInfo[deckIndex].SetDeckName(name);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Passes the stored RecvDeckInfo object to m_PVP_DeckData; returns false when no deck has this
    /// ID.
    /// </summary>
    public bool SetPVPDeckInfo(int deckID) {
        bool bComplete = false;

        for(int i = 0; i < GetListRecvDeckInfoCount(); i++) {
            if (m_ListRecvDeckInfo[i].m_nDeckID.Equals(deckID)) {
                DataManager.Instance.m_PVP_DeckData.SetUseDeck(m_ListRecvDeckInfo[i]);
                bComplete = true;
                break;
            }
        }

        return bComplete;
    }

    /// <summary>
    /// Same as SetPVPDeckInfo but for m_PVE_DeckData.
    /// </summary>
    public bool SetPVEDeckInfo(int deckID) {
        bool bComplete = false;

        for (int i = 0; i < GetListRecvDeckInfoCount(); i++) {
            if (m_ListRecvDeckInfo[i].m_nDeckID.Equals(deckID)) {
                DataManager.Instance.m_PVE_DeckData.SetUseDeck(m_ListRecvDeckInfo[i]);
                bComplete = true;
                break;
            }
        }

        return bComplete;
    }

    /// <summary>
    /// Takes the heroes and units from the stage table row instead of the stored decks; returns
    /// false when the stage code is not in the table.
    /// </summary>
    public bool SetPVEDeckInfo_StageCode(int stageCode) {
        bool bComplete = false;

        stageInfo SI;
        if (TableManager.Get().m_StageInfoTable.GetData(stageCode, out SI)) {
            DataManager.Instance.m_PVE_DeckData.SetPVEDeck(SI.deckHero, SI.deckUnit);
            bComplete = true;
        }

        return bComplete;
    }

    /// <summary>
    /// Replaces all decks with one tutorial deck (ID 0) for step 0 or 1; any other step leaves the
    /// list empty.
    /// </summary>
    public void SetTutorialData(int step) {
        if (m_ListRecvDeckInfo == null) {
            m_ListRecvDeckInfo = new List<RecvDeckInfo>();
        }

        m_ListRecvDeckInfo.Clear();

        if (step.Equals(0)) {
            RecvDeckInfo info = new RecvDeckInfo();

            info.SetDeckName(string.Format("Deck 1"));
            info.SetDeckID(0);

            //Hero
            info.SetHeroTableList(0);
            // Three hero entries are appended, with the tutorial hero in the middle slot.
            info.SetHeroTableList(TutorialManager.hero1);
            info.SetHeroTableList(0);

            //Unit
            info.SetDeckUnitList(TutorialManager.unit1, 1);
            info.SetDeckUnitList(TutorialManager.unit2, 1);
            // Code-0 entries change nothing in SetDeckUnitList, so these slots stay empty.
            info.SetDeckUnitList(0,1);
            info.SetDeckUnitList(0,1);
            info.SetDeckUnitList(0,1);
            info.SetDeckUnitList(0,1);

            SetListRecvDeckInfo(info);
        }
        else if (step.Equals(1)) {
            RecvDeckInfo info = new RecvDeckInfo();

            info.SetDeckName(string.Format("Deck 1"));
            info.SetDeckID(0);

            //Hero
            info.SetHeroTableList(TutorialManager.hero1);
            info.SetHeroTableList(TutorialManager.hero2);
            info.SetHeroTableList(0);

            //Unit
            info.SetDeckUnitList(TutorialManager.unit1, 1);
            info.SetDeckUnitList(TutorialManager.unit2, 1);
            info.SetDeckUnitList(TutorialManager.unit3, 1);
            info.SetDeckUnitList(TutorialManager.unit4, 1);
            info.SetDeckUnitList(0, 1);
            info.SetDeckUnitList(0, 1);

            SetListRecvDeckInfo(info);
        }
    }
}

/*
 * Keeps supply slots in two lists: items for slots whose t is 0, and heroes for any other t, with
 * each entry identified by its slot id s. SetData with a list rebuilds both lists from scratch,
 * while SetRefreshData updates matching entries and appends unmatched ones; both then sort with
 * Sort_Supply(true). SetData with a single slot updates or appends without sorting. The getters
 * return null for an index at or past the end.
 */
using System.Collections.Generic;

public class RecvSupplyData
{
    public List<RecvSupplyInfo> m_ListSupplyItemInfo;
    public List<RecvSupplyInfo> m_ListSupplyHeroInfo;

    #region Initialize Function
    public RecvSupplyData()
    {
        m_ListSupplyItemInfo = new List<RecvSupplyInfo>();
        m_ListSupplyHeroInfo = new List<RecvSupplyInfo>();
    }
    #endregion

    #region Set Data
    /// <summary>
    /// Existing entries are cleared, so slots missing from the input disappear, whereas
    /// SetRefreshData keeps them.
    /// </summary>
    public void SetData(List<SupplySlot> slots)
    {
        if (m_ListSupplyItemInfo == null)
            m_ListSupplyItemInfo = new List<RecvSupplyInfo>();
        else
            m_ListSupplyItemInfo.Clear();

        if (m_ListSupplyHeroInfo == null)
            m_ListSupplyHeroInfo = new List<RecvSupplyInfo>();
        else
            m_ListSupplyHeroInfo.Clear();

        for (int i = 0; i < slots.Count; i++)
        {
            SupplySlot slotInfo = slots[i];
            // Only t decides the list here; slot ids are not compared on this path.
            if (slotInfo.t.Equals(0))
                m_ListSupplyItemInfo.Add(new RecvSupplyInfo(slots[i]));
            else
                m_ListSupplyHeroInfo.Add(new RecvSupplyInfo(slots[i]));
        }

        m_ListSupplyItemInfo.Sort(new Sort.Sort_Supply(true));
        m_ListSupplyHeroInfo.Sort(new Sort.Sort_Supply(true));
    }

    public void SetRefreshData(List<SupplySlot> slots)
    {
        if (m_ListSupplyItemInfo == null)
            m_ListSupplyItemInfo = new List<RecvSupplyInfo>();
        if (m_ListSupplyHeroInfo == null)
            m_ListSupplyHeroInfo = new List<RecvSupplyInfo>();

        // Each slot is checked on its own. Slots that match an existing entry refresh it,
        // and slots with no match are collected and appended afterwards.
        List<SupplySlot> newSlots = new List<SupplySlot>();

        // Entries whose slot id does not appear in the input are left as they are; nothing is
        // removed here.
        for (int i = 0; i < slots.Count; i++)
        {
            SupplySlot slotInfo = slots[i];
            bool pushCheck = false;

            if (slotInfo.t.Equals(0))
            {
                for (int j = 0; j < m_ListSupplyItemInfo.Count; j++)
                {
                    int itemIndex = m_ListSupplyItemInfo[j].m_SlotID;

                    if (itemIndex.Equals(slots[i].s))
                    {
                        m_ListSupplyItemInfo[j].RefreshData(slots[i]);
                        pushCheck = true;
                        break;
                    }
                }
            }
            else
            {
                for (int j = 0; j < m_ListSupplyHeroInfo.Count; j++)
                {
                    int itemIndex = m_ListSupplyHeroInfo[j].m_SlotID;

                    if (itemIndex.Equals(slots[i].s))
                    {
                        m_ListSupplyHeroInfo[j].RefreshData(slots[i]);
                        pushCheck = true;
                        break;
                    }
                }
            }

            if (!pushCheck)
                newSlots.Add(slotInfo);
        }

        // Unmatched slots are added only after the scan, so two input slots sharing a new id both
        // become entries rather than the second refreshing the first.
        if (newSlots.Count > 0)
        {
            for (int j = 0; j < newSlots.Count; j++)
            {
                SupplySlot slotInfo = newSlots[j];
                if (slotInfo.t.Equals(0))
                    m_ListSupplyItemInfo.Add(new RecvSupplyInfo(slotInfo));
                else
                    m_ListSupplyHeroInfo.Add(new RecvSupplyInfo(slotInfo));
            }
        }

        m_ListSupplyItemInfo.Sort(new Sort.Sort_Supply(true));
        m_ListSupplyHeroInfo.Sort(new Sort.Sort_Supply(true));
    }

    /// <summary>
    /// The list order is not restored here, so it may differ from Sort_Supply's order until the
    /// next list-based call.
    /// </summary>
    public void SetData(SupplySlot slot)
    {
        bool pushCheck = false;

        if (slot.t.Equals(0))
        {
            for (int i = 0; i < m_ListSupplyItemInfo.Count; i++)
            {
                if (m_ListSupplyItemInfo[i].m_SlotID.Equals(slot.s))
                {
                    m_ListSupplyItemInfo[i].RefreshData(slot);
                    pushCheck = true;
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < m_ListSupplyHeroInfo.Count; i++)
            {
                if (m_ListSupplyHeroInfo[i].m_SlotID.Equals(slot.s))
                {
                    m_ListSupplyHeroInfo[i].RefreshData(slot);
                    pushCheck = true;
                    break;
                }
            }
        }

        if (!pushCheck)
        {
            if (slot.t.Equals(0))
                m_ListSupplyItemInfo.Add(new RecvSupplyInfo(slot));
            else
                m_ListSupplyHeroInfo.Add(new RecvSupplyInfo(slot));
        }
    }
    #endregion

    #region GetData
    public int GetItemListCount() { return m_ListSupplyItemInfo.Count; }
    public int GetHeroListCount() { return m_ListSupplyHeroInfo.Count; }

    public RecvSupplyInfo GetSupplyItemInfo(int index) 
    {
        if (m_ListSupplyItemInfo == null)
            return null;

        // An index equal to the count returns null. With 3 entries, index 3 gives null and index 2
        // gives the last entry.
        if (GetItemListCount() <= index)
            return null;

        return m_ListSupplyItemInfo[index];
    }

    public RecvSupplyInfo GetSupplyHeroInfo(int index) 
    {
        if (m_ListSupplyHeroInfo == null)
            return null;

        if (GetHeroListCount() <= index)
            return null;

        return m_ListSupplyHeroInfo[index];
    }
    #endregion
}

/*
 * Tracks one supply slot's countdown. The slot constructor and RefreshData both turn the slot's
 * duration into a local end time. They look up the hero or normal supply table row whose reward
 * matches the item. For slot IDs up to 3, they also store a reminder time and message in options.
 * GetTime recomputes the remaining span from the end time and writes it back into m_Duration.
 * GetPercent divides that remainder by the row's full duration, so it is current only after a
 * GetTime call.
 */
using UnityEngine;
using System;

public class RecvSupplyInfo
{
    public int m_SlotID { get; private set; }
    public int m_SlotType { get; private set; }
    
    public int m_ItemID { get; private set; }
    /// <summary>
    /// Seconds remaining. It starts as the slot value, then GetTime overwrites it with the live
    /// remainder, which turns negative once the end time has passed.
    /// </summary>
    public double m_Duration { get; private set; }
    public bool m_HighSupply { get; private set; }
    public TimeSpan m_TimeSpan;
    /// <summary>
    /// Local end time, fixed when slot data arrives; the plain-value constructor never sets it, so
    /// there it stays DateTime.MinValue.
    /// </summary>
    private DateTime m_DateTime;

    private normalListInfo m_NormalInfoTable;
    private heroListInfo m_HeroInfoTable;

    public RecvSupplyInfo(SupplySlot slot)
    {
        m_SlotID = slot.s;
        m_SlotType = slot.t;
        m_ItemID = slot.r;
        m_Duration = slot.d;
        m_DateTime = DateTime.Now.AddSeconds(m_Duration);
        m_TimeSpan = m_DateTime - DateTime.Now;

        // Slot type 1 searches the hero table and any other type searches the normal one. Rows are
        // fetched by keys 1 to Count, so keys are expected to run consecutively from 1. The search
        // stops at the first row whose reward equals the item ID.
        if (m_SlotType.Equals(1))
        {
            for (int i = 0; i < TableManager.Get().m_HeroSupplyInfotable.dataMap.Count; i++)
            {
                TableManager.Get().m_HeroSupplyInfotable.GetData(i + 1, out m_HeroInfoTable);
                if (m_HeroInfoTable != null)
                {
                    if (m_HeroInfoTable.reward.Equals((long)m_ItemID))
                        break;
                }
            }
        }
        else
        {
            for (int i = 0; i < TableManager.Get().m_NormalSupplyInfoTable.dataMap.Count; i++)
            {
                TableManager.Get().m_NormalSupplyInfoTable.GetData(i + 1, out m_NormalInfoTable);
                if (m_NormalInfoTable != null)
                {
                    if (m_NormalInfoTable.reward.Equals((long)m_ItemID))
                        break;
                }
            }
        }

        //PushData
        if (m_SlotID <= 3)
        {
            //해당 ID로 마지막으로한 PushTime 갱신
            DateTime dt = new DateTime(System.DateTime.Now.Ticks);
            // The reminder time is now plus the remaining span, stored as a tick string per slot;
            // slot 2 with 600 s left writes now + 10 min under Push_Supply_2.
            DateTime dt2 = dt.Add(this.m_TimeSpan);
            string pushKey = string.Format("Push_Supply_{0}", m_SlotID);
            OptionManager.SetString(pushKey, dt2.Ticks.ToString());

            //Message Set
            string pushMessageKey = string.Format("Push_Message_Supply_{0}", m_SlotID);
            string pushMessage = LocalizationManager.Instance.GetTextValue(9390011, LanguageDefine.Type.Common, LanguageDefine.StringType.name) + ":" +
                LocalizationManager.Instance.GetTextValue(9390011, LanguageDefine.Type.Common, LanguageDefine.StringType.desc);

            OptionManager.SetString(pushMessageKey, pushMessage);
        }
    }

    /// <summary>
    /// Builds a slot from plain values with no end time and no table lookup. GetPercent then
    /// returns 0, and GetTime sees a past end time and returns "00:00". Only this constructor sets
    /// m_HighSupply.
    /// </summary>
    public RecvSupplyInfo(int slotID, int slotType, int itemID, int d, bool high)
    {
        m_SlotID = slotID;
        m_SlotType = slotType;
        m_ItemID = itemID;
        m_Duration = d;
        m_HighSupply = high;
    }

    /// <summary>
    /// Same steps as the slot constructor, but it writes the reminder before the table search;
    /// m_HighSupply is left as it was.
    /// </summary>
    public void RefreshData(SupplySlot slot)
    {
        m_SlotID = slot.s;
        m_SlotType = slot.t;
        m_ItemID = slot.r;
        m_Duration = slot.d;
        m_DateTime = DateTime.Now.AddSeconds(m_Duration);
        m_TimeSpan = m_DateTime - DateTime.Now;

        //PushData
        if (m_SlotID <= 3)
        {
            //해당 ID로 마지막으로한 PushTime 갱신
            DateTime dt = new DateTime(System.DateTime.Now.Ticks);
            DateTime dt2 = dt.Add(this.m_TimeSpan);
            string pushKey = string.Format("Push_Supply_{0}", m_SlotID);
            OptionManager.SetString(pushKey, dt2.Ticks.ToString());

            //Message Set
            string pushMessageKey = string.Format("Push_Message_Supply_{0}", m_SlotID);
            string pushMessage = LocalizationManager.Instance.GetTextValue(9390011, LanguageDefine.Type.Common, LanguageDefine.StringType.name) + ":" + 
                LocalizationManager.Instance.GetTextValue(9390011, LanguageDefine.Type.Common, LanguageDefine.StringType.desc);

            OptionManager.SetString(pushMessageKey, pushMessage);
        }

        if (m_SlotType.Equals(1))
        {
            for (int i = 0; i < TableManager.Get().m_HeroSupplyInfotable.dataMap.Count; i++)
            {
                TableManager.Get().m_HeroSupplyInfotable.GetData(i + 1, out m_HeroInfoTable);
                if (m_HeroInfoTable != null)
                {
                    if (m_HeroInfoTable.reward.Equals((long)m_ItemID))
                        break;
                }
            }
        }
        else
        {
            for (int i = 0; i < TableManager.Get().m_NormalSupplyInfoTable.dataMap.Count; i++)
            {
                TableManager.Get().m_NormalSupplyInfoTable.GetData(i + 1, out m_NormalInfoTable);
                if (m_NormalInfoTable != null)
                {
                    if (m_NormalInfoTable.reward.Equals((long)m_ItemID))
                        break;
                }
            }
        }
    }

    public string GetTime()
    {
        m_TimeSpan = m_DateTime - DateTime.Now;
        m_Duration = m_TimeSpan.TotalSeconds;

        string strtime = string.Empty;

        // During the tutorial expansion, the displayed span is forced to 1:45:00. m_Duration keeps
        // the real remainder, so an expired slot still shows 00:00.
        if (TutorialManager.Get() != null)
        {
            if (TutorialManager.Get().Expansion() == true)
                m_TimeSpan = new TimeSpan(1, 45, 0);
        }

        // The format widens with the largest nonzero unit: 90061 s gives 01:01:01:01, 3725 s gives
        // 01:02:05, and 45 s gives 00:45.
        if (m_Duration <= 0)
            strtime = "00:00";
        else if (m_TimeSpan.Days > 0)
            strtime = string.Format("{0:00}:{1:00}:{2:00}:{3:00}", m_TimeSpan.Days, m_TimeSpan.Hours, m_TimeSpan.Minutes, m_TimeSpan.Seconds);
        else if (m_TimeSpan.Hours > 0)
            strtime = string.Format("{0:00}:{1:00}:{2:00}", m_TimeSpan.Hours, m_TimeSpan.Minutes, m_TimeSpan.Seconds);
        else if (m_TimeSpan.Minutes > 0)
            strtime = string.Format("{0:00}:{1:00}", m_TimeSpan.Minutes, m_TimeSpan.Seconds);
        else
            strtime = string.Format("00:{0:00}", m_TimeSpan.Seconds);

        return strtime;
    }

    /// <summary>
    /// Fraction of the full duration still remaining: 1800 s left of a 3600 s row gives 0.5. It
    /// returns 0 when no row is held.
    /// </summary>
    public double GetPercent()
    {
        double percent = 0;
        if(m_SlotType.Equals(1))
        {
            if(m_HeroInfoTable != null)
            {
                percent = m_Duration / m_HeroInfoTable.duration;
            }
        }
        else
        {
            if(m_NormalInfoTable != null)
            {
                percent = m_Duration / m_NormalInfoTable.duration;
            }
        }
        return percent;
    }
}

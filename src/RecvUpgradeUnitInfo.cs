/*
 * Tracks one unit upgrade that is in progress. The reply's remaining seconds are turned into a
 * local end time when the object is built. Every later query measures against DateTime.Now, so the
 * values shrink as real time passes. GetTime and GetTime_Second also update m_nTime as they run.
 */
using System;

public class RecvUpgradeUnitInfo
{
    private DateTime m_DateTime;
    private TimeSpan m_TimeSpan;
    private unitInfo m_UnitInfoTable;

    /// <summary>
    /// info.r is the number of seconds left when the reply arrives. Adding it to the local clock
    /// gives an end time that later calls can compare against.
    /// </summary>
    public RecvUpgradeUnitInfo(UnitUpgrade info)
    {
        m_nCode = info.c;
        m_nNextCode = info.n;
        m_nTime = info.r;
        m_DateTime = DateTime.Now.AddSeconds(info.r);
        // The table row is used only by GetPercent, which guards against it being null.
        TableManager.Get().m_UnitInfoTable.GetData(m_nCode, out m_UnitInfoTable);
    }

    public long m_nCode { get; private set; }

    public long m_nNextCode { get; private set; }

    public double m_nTime { get; private set; }

    public string GetTime()
    {
        // Each call replaces m_nTime with the seconds now left, so the property keeps the value of
        // the last query.
        m_TimeSpan = m_DateTime - DateTime.Now;
        m_nTime = m_TimeSpan.TotalSeconds;

        string strtime = string.Empty;

        // The largest non-zero unit chooses the format. For example, 3725 s gives "01:02:05",
        // 90061 s gives "01:01:01:01" and 45 s gives "00:45".
        if (m_nTime <= 0)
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

    public double GetTime_Second()
    {
        m_TimeSpan = m_DateTime - DateTime.Now;
        m_nTime = m_TimeSpan.TotalSeconds;
        return m_nTime > 0 ? m_nTime : 0;
    }

    public TimeSpan GetTimeSpan()
    {
        return m_DateTime - DateTime.Now;
    }

    public double GetPercent()
    {
        if (m_UnitInfoTable == null || m_UnitInfoTable.upgTime <= 0)
            return 0;

        // This is the fraction of upgTime still remaining, not the part done. If r equals upgTime
        // it starts at 1.0 and falls toward 0. It is not clamped, so once the end time has passed
        // it is negative.
        return (m_DateTime - DateTime.Now).TotalSeconds / m_UnitInfoTable.upgTime;
    }

    public bool IsComplete()
    {
        return m_DateTime <= DateTime.Now;
    }
}

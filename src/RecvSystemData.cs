/*
 * Keeps a server clock and a call sequence number. SetEpochtime stores the server's Unix-seconds
 * time together with the client UTC time at receipt. GetEpochtime adds the client time elapsed
 * since then, so server time 1000 s plus 30 s elapsed gives epoch + 1030 s.
 */
using UnityEngine;
using System;

using ZALRANEX.JSON;

public class RecvSystemData
{
    public RecvSystemData () {}
    
    public DateTime m_DataTimeEpochtime { get; private set; }
    public DateTime m_ClientTimeEpochtime { get; private set; }
    public int m_nSeqID { get; private set; }
    public int m_nAlert { get; private set; }

    public void SetData(RecvSystemInfo data)
    {
        SetEpochtime(data.st);

        m_nAlert = data.at;
    }

    public void SetData(JSONObject data)
    {
        SetEpochtime( (long) data.GetNumber("stick") );

        m_nAlert = (int) data.GetNumber("alert");
        m_nSeqID = (int) data.GetNumber("seq");
    }

    public void SetEpochtime(long value)
    {
        m_DataTimeEpochtime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(value);
        m_ClientTimeEpochtime = DateTime.UtcNow;
    }

    public DateTime GetEpochtime()
    {
        TimeSpan t = DateTime.UtcNow - m_ClientTimeEpochtime;
        DateTime dt = m_DataTimeEpochtime + t;

        return dt;
    }

    public long GetEpochtime_Ticks()
    {
        return GetEpochtime().Ticks;
    }

    /// <summary>
    /// Pre-increments, so after SetSeqID(5) the next call returns 6.
    /// </summary>
    public int GetServerCallSeqID()
    {
        return ++m_nSeqID;
    }

    /// <summary>
    /// Returns the stored alert bits ORed with type without storing the result; 5 | 2 gives 7.
    /// </summary>
    public int SetAlertType(int type)
    {
        return (m_nAlert | type);
    }

    public void SetSeqID(int id)
    {
        m_nSeqID = id;
    }

    public long GetClientTick()
    {
        System.DateTime start = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        System.TimeSpan ts = System.DateTime.Now.Subtract(start);
        return System.Convert.ToInt64(ts.TotalSeconds);
    }

}

/*
 * Cell data for one match-history entry, keeping the row index and the saved result. On
 * construction it asks FileManager for a replay file keyed by the user name and the match id, and
 * stores the returned status and file name. UIListItem_Score treats status 0 as playable, and the
 * check runs only once, here.
 */
using System;
using UnityEngine;

public class UIListItem_ScoreCellData : IReuseCellData
{
    public int                  m_Index;
    public PVPResultSaveData    m_PVPResultData;
    public int                  m_nReplayFileSatus;
    public string               m_strReplayFileName;

    public UIListItem_ScoreCellData(int index, PVPResultSaveData data)
    {
        m_Index = index;
        m_PVPResultData = data;

        m_nReplayFileSatus = FileManager.Get().CheckReplayFile(out m_strReplayFileName, DataManager.Instance.m_RecvUserData.m_strUserName, m_PVPResultData.m_PVPID.ToString());
    }

    public int Index
    {
        get { return m_Index; }
        set { m_Index = value; }
    }
}

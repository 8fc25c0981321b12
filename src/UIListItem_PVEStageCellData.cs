/*
 * Plain data for PvE stage rows: PVEStageInfo holds one stage's number, code, name and lock and
 * new flags, and the cell data pairs it with the row index exposed through Index.
 */
using UnityEngine;
using UnityEngine.UI;

public class PVEStageInfo
{
    public int      idx;
    public int      stageCode;
    public string   name;
    public bool     lockState;
    public bool     newState;
}

public class UIListItem_PVEStageCellData : IReuseCellData
{
    public int m_Index;
    public PVEStageInfo data;

    public UIListItem_PVEStageCellData(int index, PVEStageInfo info)
    {
        m_Index = index;
        data = info;
    }

    public int Index
    {
        get { return m_Index; }
        set { m_Index = value; }
    }
}

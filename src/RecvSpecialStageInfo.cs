/*
 * Copies a special stage's code, m_nSquid, gold and experience rewards and step list from a
 * SpecialStageInfo message, and caches the stage table row for its code.
 */
using System.Collections.Generic;

public class RecvSpecialStageInfo
{
    private stageInfo m_TableData;

    public RecvSpecialStageInfo() { m_List_Step = new List<SpecialStageStep>(); }

    public int m_nCode { get; private set; }
    public long m_nSquid { get; private set; }
    public int m_nRewardGold { get; private set; }
    public int m_nRewardExp { get; private set; }
    public List<SpecialStageStep> m_List_Step { get; private set; }

    public void SetData(SpecialStageInfo info)
    {
        if (m_List_Step == null)
            m_List_Step = new List<SpecialStageStep>();

        m_nCode = info.cd;
        m_nSquid = info.sq;
        m_nRewardGold = info.rg;
        m_nRewardExp = info.re;
        // The message's list itself is kept, replacing the one made in the constructor.
        m_List_Step = info.sts;

        TableManager.Get().m_StageInfoTable.GetData(m_nCode, out m_TableData);
    }
}

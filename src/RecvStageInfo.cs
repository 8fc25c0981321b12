/*
 * Copies a normal stage's code, m_nSquid, gold and experience rewards and step list from a
 * StageInfo message, and caches the stage table row for its code.
 */
using System.Collections.Generic;

// 스테이지 정보를 관리한다.
public class RecvStageInfo
{
    private stageInfo m_TableData;

    public RecvStageInfo() { m_List_Step = new List<StageStep>(); }

    public int m_nCode { get; private set; }
    public long m_nSquid { get; private set; }
    public int m_nRewardGold { get; private set; }
    public int m_nRewardExp { get; private set; }
    public List<StageStep> m_List_Step { get; private set; }

    public void SetData(StageInfo info)
    {
        if (m_List_Step == null)
            m_List_Step = new List<StageStep>();

        m_nCode = info.cd;
        m_nSquid = info.sq;
        m_nRewardGold = info.rg;
        m_nRewardExp = info.re;
        // The message's step list is kept by reference, replacing the list made in the
        // constructor.
        m_List_Step = info.sts;

        TableManager.Get().m_StageInfoTable.GetData(m_nCode, out m_TableData);
    }
}

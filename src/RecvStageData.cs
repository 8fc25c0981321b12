/*
 * Tracks the chapters, acts and stages the player has opened or cleared, along with the latest
 * normal and special stage info and rewards. SetOpenStageData loads the server's lists and drops
 * chapters whose required rank is above the player's PvP best rank, keeping the unfiltered chapter
 * list aside. For that reason DataManager's m_RecvPvpInfo has to be filled first. SetNextStageData
 * then adds newly opened ids and reports a new chapter through m_NextChpterOpen. The list setters
 * store the caller's list rather than a copy, and the GetState methods are linear searches.
 */
using System.Collections.Generic;

public class RecvStageData
{
    public List<int> m_List_OpenChapter;
    public List<int> m_List_OpenAct;
    public List<int> m_List_OpenStage;
    public List<int> m_List_ClearStage;

    /// <summary>
    /// Unfiltered chapter list as the server sent it; it stays null until SetOpenStageData runs.
    /// </summary>
    public List<int> m_List_OpenChapter_ser;

    public RecvStageInfo m_Stage_Info;
    public StageReward m_Stage_Reward;

    public RecvSpecialStageInfo m_Special_Stage_Info;
    public StageReward m_Special_Stage_Reward;

    /// <summary>
    /// Holds -1 when SetNextStageData opened no chapter, the new chapter id when it did, and 0 when
    /// the next-stage info carried no ids at all.
    /// </summary>
    public int m_NextChpterOpen = -1;

    public RecvStageData()
    {
        m_List_OpenChapter = new List<int>();
        m_List_OpenAct = new List<int>();
        m_List_OpenStage = new List<int>();
        m_List_ClearStage = new List<int>();

        m_Stage_Info = new RecvStageInfo();
    }

    /// <summary>
    /// 오픈된 스테이지 정보를 저장한다.
    /// </summary>
    public void SetOpenStageData(Recv_StageOpenInfo info)
    {
        if (m_List_OpenChapter == null)
            m_List_OpenChapter = new List<int>();

        if (m_List_OpenAct == null)
            m_List_OpenAct = new List<int>();

        if (m_List_OpenStage == null)
            m_List_OpenStage = new List<int>();

        if (m_List_ClearStage == null)
            m_List_ClearStage = new List<int>();

        // This makes the chapter list the message's own list, so the rank filter below removes
        // entries from info.cs too. The copy therefore has to be taken before filtering.
        m_List_OpenChapter = info.cs; //최종 오픈된 챕터이므로 계산을 아래서 한다
        m_List_OpenChapter_ser = new List<int>();
        for (int j = 0; j < info.cs.Count; j++)
            m_List_OpenChapter_ser.Add(info.cs[j]);

        // A best rank of 0 counts as 1. With rank 1, a chapter whose chapterOpenRank is 2 is
        // dropped, while one requiring 1 stays.
        int nRnk = DataManager.Instance.m_RecvPvpInfo.m_nBestRank;
        if (nRnk == 0)
            nRnk++;

        List<int> openPossible = new List<int>();
        for (int i = 0; i < m_List_OpenChapter.Count; i++)
        {
            chapterInfo data;
            TableManager.Get().m_ChapterInfoTable.GetData(m_List_OpenChapter[i], out data);
            if (data.chapterOpenRank > nRnk)
                openPossible.Add(i);
        }

        // Removing from the last stored index backwards keeps the earlier indices valid; with
        // indices 1 and 3, index 3 goes first.
        for(int i = openPossible.Count - 1; i >= 0; i--)
            m_List_OpenChapter.RemoveAt(openPossible[i]);

        // Acts, stages and cleared stages are taken without any rank filtering.
        m_List_OpenAct = info.acs;
        m_List_OpenStage = info.ss;
        m_List_ClearStage = info.cls;
    }

    public void SetOpenStageData_Chpater(List<int> chpter)
    {
        if (m_List_OpenChapter == null)
            m_List_OpenChapter = new List<int>();

        m_List_OpenChapter = chpter;
    }
    public void SetOpenStageData_Act(List<int> act)
    {
        if (m_List_OpenAct == null)
            m_List_OpenAct = new List<int>();

        m_List_OpenAct = act;
    }
    public void SetOpenStageData_Stage(List<int> stage)
    {
        if (m_List_OpenStage == null)
            m_List_OpenStage = new List<int>();

        m_List_OpenStage = stage;
    }
    public void SetClearStageData(List<int> stage)
    {
        if (m_List_ClearStage == null)
            m_List_ClearStage = new List<int>();

        m_List_ClearStage = stage;
    }

    /// <summary>
    /// For each of chapter c, act a and stage s, the id is appended when it is nonzero and not
    /// already in its list. A null info is replaced by a new StageNext.
    /// </summary>
    public void SetNextStageData(StageNext info, int nextstage)
    {
        bool chkChpt = true;
        bool chkAct = true;
        bool chkStg = true;
        m_NextChpterOpen = -1;

        if (info == null)
            info = new StageNext();

        for (int i = 0; i < m_List_OpenChapter.Count; i++)
        {
            if (m_List_OpenChapter[i].Equals(info.c))
            {
                chkChpt = false;
                break;
            }
        }

        if (chkChpt)
        {
            if(!info.c.Equals(0))
            {
                m_List_OpenChapter.Add(info.c);
                m_NextChpterOpen = info.c;
            }
        }

        for (int i = 0; i < m_List_OpenAct.Count; i++)
        {
            if (m_List_OpenAct[i].Equals(info.a))
            {
                chkAct = false;
                break;
            }
        }

        if (chkAct)
        {
            if(!info.a.Equals(0))
                m_List_OpenAct.Add(info.a);
        }

        for (int i = 0; i < m_List_OpenStage.Count; i++)
        {
            if (m_List_OpenStage[i].Equals(info.s))
            {
                chkStg = false;
                break;
            }
        }

        if (chkStg)
        {
            if(!info.s.Equals(0))
                m_List_OpenStage.Add(info.s);
        }
        if(info.c == 0 && info.a == 0 && info.s == 0)
        {
            m_NextChpterOpen = 0;
        }
    }

    /// <summary>
    /// With ser true the search runs over the unfiltered server list, so a chapter hidden by the
    /// rank filter still reads open.
    /// </summary>
    public bool GetStateOpenChapter(int chapter, bool ser = false)
    {
        if (ser)
        {
            for (int i = 0; i < m_List_OpenChapter_ser.Count; i++)
            {
                if (m_List_OpenChapter_ser[i] == chapter)
                    return true;
            }
        }
        else
        {
            for (int i = 0; i < m_List_OpenChapter.Count; i++)
            {
                if (m_List_OpenChapter[i].Equals(chapter))
                    return true;
            }
        }

        return false;
    }

    public bool GetStateOpenAct(int act)
    {
        bool state = false;

        for (int i = 0; i < m_List_OpenAct.Count; i++)
        {
            if (m_List_OpenAct[i].Equals(act))
            {
                state = true; break;
            }
        }

        return state;
    }

    /// <summary>
    /// These append without checking for duplicates, unlike SetNextStageData.
    /// </summary>
    public void SetStageOpenChapter(int chapter) { m_List_OpenChapter.Add(chapter); }
    public void SetStageOpenAct(int act) { m_List_OpenAct.Add(act); }
    public void SetStageOpenStage(int stage) { m_List_OpenStage.Add(stage); }

    public bool GetStateOpenStage(int stage)
    {
        bool state = false;

        for(int i = 0; i < m_List_OpenStage.Count; i++)
        {
            if (m_List_OpenStage[i].Equals(stage))
            {
                state = true; break;
            }
        }

        return state;
    }

    public bool GetStateClearStage(int stage)
    {
        bool state = false;

        for (int i = 0; i < m_List_ClearStage.Count; i++)
        {
            if (m_List_ClearStage[i].Equals(stage))
            {
                state = true; break;
            }
        }

        return state;
    }

    /// <summary>
    /// The existing RecvStageInfo is reused and overwritten rather than replaced.
    /// </summary>
    public void SetStageInfoData(StageInfo info)
    {
        if (m_Stage_Info == null)
            m_Stage_Info = new RecvStageInfo();

        m_Stage_Info.SetData(info);
    }

    public void SetStageRewardData(StageReward info)
    {
        m_Stage_Reward = info;
    }

    public void SetSpecialStageInfoData(SpecialStageInfo info)
    {
        if (m_Special_Stage_Info == null)
            m_Special_Stage_Info = new RecvSpecialStageInfo();

        m_Special_Stage_Info.SetData(info);
    }

    public void SetSpecialStageRewardData(StageReward info)
    {
        m_Special_Stage_Reward = info;
    }

    /// <summary>
    /// Returns the highest chapter id, not the last one added. For example, [1, 3, 2] gives 3, and
    /// an empty list gives 0.
    /// </summary>
    public int GetCurrentOpenChapter()
    {
        int nLastChapter = 0;
        for (int i = 0; i < m_List_OpenChapter.Count; i++)
        {
            if(m_List_OpenChapter[i] > nLastChapter)
            {
                nLastChapter = m_List_OpenChapter[i];
            }
        }

        return nLastChapter;
    }
}

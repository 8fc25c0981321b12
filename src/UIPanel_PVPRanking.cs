/*
 * Shows the PvP ranking window with two tabs: a server ranking list with the player's own row
 * pinned above it, and a grade table built from local PvP table data. Each time the panel is
 * enabled it clears the list, resets scroll positions, replays the scale-in tween and requests the
 * top-rank list from the server. The reply is passed to RecvPacketEnd, which sorts it, finds or
 * builds the player's row and fills the reusable grid. The grade tab needs no network call: it
 * rebuilds its rows from TableManager each time it is opened.
 */
using UnityEngine;

public class UIPanel_PVPRanking : UI_Panel
{
    /// <summary>
    /// Created from m_Prefabs_Ranking on first use and then reused for every later "my ranking"
    /// update.
    /// </summary>
    UIListItem_PVPRanking m_ListItem_Ranking;

    public GameObject m_Prefabs_Ranking;
    public Transform m_Transform_Item;
    public UIReuseGrid m_Grid_Ranking;
    public UIPanel m_ScrollView;

    public UIReuseGrid m_Grid_RankingGrade;
    public UIPanel m_ScrollView_Grade;

    public GameObject m_Group_MyRanking;
    public GameObject m_Group_Ranking;
    public GameObject m_Group_RankingGrade;
    public GameObject m_TabSelect_Ranking;
    public GameObject m_TabSelect_RankingGrade;

    public TweenScale m_TweenScale_BG = null;

    int m_Page = 0;

    System.Collections.Generic.List<PVPRankInfo> m_RankingList = new System.Collections.Generic.List<PVPRankInfo>();
    System.Collections.Generic.List<RankingGradeInfo> m_List = new System.Collections.Generic.List<RankingGradeInfo>();
    bool m_isInvalidateState = false;

    protected override void OnAwake()
    {
        UI.AddPanel(this);

        EnableFade(0.2f, 0f);
    }

    /// <summary>
    /// Clears the previous list and scroll state before the new request, so stale rows don't show
    /// while the reply is pending.
    /// </summary>
    void OnEnable()
    {
        ResetSetting();
        m_isInvalidateState = false;
        Invalidate();
        StartAnimation();
    }

    public void StartAnimation()
    {
        m_TweenScale_BG.enabled = true;
        m_TweenScale_BG.ResetToBeginning();
        m_TweenScale_BG.Play(true);
    }

    protected override void OnInvalidate()
    {
        m_isInvalidateState = true;

        RefreshSetting();
    }

    void ResetSetting()
    {
        m_Page = 0;
        // The ranking grid is hidden here and shown again by SetData_Ranking once data arrives.
        m_Grid_Ranking.ClearItem(true);

        m_Group_Ranking.SetActive(true);
        m_Group_RankingGrade.SetActive(false);

        ResetPos();
        m_Grid_Ranking.gameObject.SetActive(false);
    }

    void RefreshSetting()
    {
        m_Group_Ranking.SetActive(true);
        m_Group_RankingGrade.SetActive(false);
        m_TabSelect_Ranking.SetActive(true);
        m_TabSelect_RankingGrade.SetActive(false);
        // Asks the server for the top-rank list with arguments 1 and 200; the rows are filled only
        // when RecvPacketEnd runs.
        WebPacketManager.Instance.Send_Packet_PVP_TopRank(1, 200);
    }

    public void RecvPacketEnd(System.Collections.Generic.List<PVPRankInfo> rankilist)
    {
        if (m_RankingList == null)
        {
            m_RankingList = new System.Collections.Generic.List<PVPRankInfo>();
        }
        // Adopts the passed list itself and sorts it in place with the Sort_Rank comparer, so the
        // caller's list is reordered as well; a null argument would throw at Sort.
        m_RankingList = rankilist;
        m_RankingList.Sort(new Sort.Sort_Rank(true));
        bool isMy = false;

        for (int i = 0; i < m_RankingList.Count; i++)
        {
            PVPRankInfo info = m_RankingList[i];

            // The first entry whose u equals the local user ID becomes the pinned row, and the
            // search stops there.
            if (info.u.Equals(DataManager.Instance.m_RecvUserData.m_nUserID))
            {
                SetData_MyRanking(m_RankingList[i]);
                isMy = true;
                break;
            }
        }

        if (!isMy)
        {
            // When the player isn't in the returned list, a row is built from local user, PvP and
            // used-deck data so the pinned row still shows.
            PVPRankInfo info = new PVPRankInfo();
            info.n = DataManager.Instance.m_RecvUserData.m_strUserName;
            info.l = DataManager.Instance.m_RecvUserData.m_nLevel;
            info.p = DataManager.Instance.m_RecvUserData.m_nIconNumber;
            info.g = DataManager.Instance.m_RecvPvpInfo.m_nGrade;
            info.r = DataManager.Instance.m_RecvPvpInfo.m_nLeagueRank;
            info.w = DataManager.Instance.m_RecvPvpInfo.m_nWinPoint;

            int nDeck = DataManager.Instance.m_RecvUserData.m_nUsedDeck;
            info.hs = new System.Collections.Generic.List<long>();

            for (int i = 0; i < DataManager.Instance.m_RecvDeckData.GetRecvDeckInfo(nDeck).m_ListHeroTableID.Count; i++)
            {
                info.hs.Add(DataManager.Instance.m_RecvDeckData.GetRecvDeckInfo(nDeck).m_ListHeroTableID[i]);
            }

            info.us = new System.Collections.Generic.List<long>();

            // Units are flattened into code and count pairs: units (A, 3) and (B, 5) give us = [A,
            // 3, B, 5].
            for (int i = 0; i < DataManager.Instance.m_RecvDeckData.GetRecvDeckInfo(nDeck).m_ListUnitInfo.Count; i++)
            {
                info.us.Add(DataManager.Instance.m_RecvDeckData.GetRecvDeckInfo(nDeck).m_ListUnitInfo[i].unitCode);
                info.us.Add(DataManager.Instance.m_RecvDeckData.GetRecvDeckInfo(nDeck).m_ListUnitInfo[i].unitCount);
            }

            SetData_MyRanking(info);
        }

        SetData_Ranking();
    }

    /// <summary>
    /// Passes 10 and true to SetData for the pinned row; it also makes m_Group_MyRanking visible
    /// again after the grade tab hid it.
    /// </summary>
    void SetData_MyRanking(PVPRankInfo info)
    {
        if (m_ListItem_Ranking == null )
        {
            GameObject newObject = Instantiate(m_Prefabs_Ranking, m_Transform_Item) as GameObject;            
            newObject.transform.localScale = Vector3.one;
            // Places the pinned row 16 units left of m_Transform_Item at unit scale.
            newObject.transform.localPosition = new Vector3(-16f, 0f, 0f);
            newObject.name = "PVPRanking_ME";
            m_ListItem_Ranking = newObject.GetComponent<UIListItem_PVPRanking>();
            m_ListItem_Ranking.SetData(10, info, true);            
        }
        else
        {
            m_ListItem_Ranking.SetData(10, info, true);
        }
        m_Group_MyRanking.SetActive(true);
    }

    /// <summary>
    /// Setting SpringPanel strength to 0 keeps a running spring from pulling the view away from the
    /// zeroed position and clip offset.
    /// </summary>
    public void ResetPos()
    {
        // If the ranking scroll view is missing, the grade view is not reset either, because this
        // return comes first.
        if (m_ScrollView == null)
            return;

        SpringPanel spring_panel = m_ScrollView.GetComponent<SpringPanel>();
        if (spring_panel != null)
        {
            spring_panel.strength = 0f;
        }
        m_ScrollView.transform.localPosition = new Vector3(0f, 0f, 0f);
        m_ScrollView.clipOffset = new Vector2(0f, 0f);

        if (m_ScrollView_Grade == null)
            return;

        SpringPanel spring_panle_Grade = m_ScrollView_Grade.GetComponent<SpringPanel>();
        if (spring_panle_Grade != null)
        {
            spring_panle_Grade.strength = 0f;
        }
        m_ScrollView_Grade.transform.localPosition = new Vector3(0f, 0f, 0f);
        m_ScrollView_Grade.clipOffset = new Vector2(0f, 0f);
    }
    
    void SetData_Ranking()
    {
        m_Grid_Ranking.gameObject.SetActive(true);
        m_Grid_Ranking.ClearItem(false);

        // Each cell holds its index in the sorted list, so row order follows the Sort_Rank result.
        for (int i =0; i < m_RankingList.Count; i++)
        {
            PVPRankInfo info = m_RankingList[i];

            UIListItem_PVPRankingCellData data = new UIListItem_PVPRankingCellData(i, info);
            m_Grid_Ranking.AddItem(data, false);
        }

        m_Grid_Ranking.UpdateAllCellData();
    }

    void SetData_RankingGrade()
    {
        SetRankingList();
        ResetPos();
        m_Grid_RankingGrade.ClearItem(false);

        for (int i = 0; i < m_List.Count; i++)
        {
            UIListItem_Ranking_GradeCellData data = new UIListItem_Ranking_GradeCellData(i, m_List[i]);
            m_Grid_RankingGrade.AddItem(data, false);
        }

        m_Grid_RankingGrade.UpdateAllCellData();
    }

    /// <summary>
    /// Walks the table keys from Count - 1 down to 1; key 0 is never read and an empty table adds
    /// nothing.
    /// </summary>
    void SetRankingList()
    {
        m_List.Clear();
        int nIndex = TableManager.Get().m_PVPInfoTable.dataMap.Count - 1;
        for (int i = nIndex; i > 0; i--)
        {
            pvpInfo table = null;

            TableManager.Get().m_PVPInfoTable.GetData(i, out table);
            if (table != null)
            {
                string strVaule = string.Empty;
                // Only the highest key shows a lower bound alone: with Count 4, key 3 shows minWp,
                // and keys 2 and 1 show "minWp ~ maxWp".
                if (i.Equals(nIndex))
                {
                    strVaule = table.minWp.ToString();
                }
                else
                {
                    strVaule = string.Format("{0} ~ {1}", table.minWp, table.maxWp);
                }

                // Only the first two seasonReward values are kept, cast to int, so each table row
                // needs at least two.
                int[] rewards = new int[2] { (int)table.seasonReward[0], (int)table.seasonReward[1] };

                RankingGradeInfo gradeInfo = new RankingGradeInfo(strVaule, i, table.honorWin, table.honorLose, table.HonorMax, rewards);

                m_List.Add(gradeInfo);
            }
        }
    }

    public void OnButton_Ranking()
    {
        // Sends a fresh request instead of reusing m_RankingList, so every switch back to this tab
        // loads the list again.
        RefreshSetting();
    }

    public void OnButton_RankingGrade()
    {
        // The pinned row is hidden on the grade tab and comes back only when a new ranking reply
        // reaches SetData_MyRanking.
        m_Group_MyRanking.SetActive(false);
        m_Group_Ranking.SetActive(false);
        m_Group_RankingGrade.SetActive(true);
        m_TabSelect_Ranking.SetActive(false);
        m_TabSelect_RankingGrade.SetActive(true);

        SetData_RankingGrade();
    }
}

/*
 * Shows the PVP grade table as a scrolling list built from the PVP info table, with the highest
 * grade first. Each invalidation rebuilds the list: SetRankingList turns table rows into
 * RankingGradeInfo entries, and SetData_RankingGrade rewinds the scroll view and refills the reuse
 * grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanel_Ranking_Grade : UI_Panel
{
    public UIReuseGrid m_Grid_Ranking;
    public UIPanel m_ScrollView;
    public TweenScale m_TweenScale_BG;

    /// <summary>
    /// Set true in OnInvalidate just before RefreshSetting, so the rebuild runs only along that
    /// path.
    /// </summary>
    private bool m_isInvalidateState = false;

    private List<RankingGradeInfo> m_List = new List<RankingGradeInfo>();

    protected override void OnAwake()
    {
        UI.AddPanel(this);
        EnableFade(0.2f, 0f);
    }
    
    private void OnEnable()
    {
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

    private void RefreshSetting()
    {
        if (!m_isInvalidateState) return;

        SetData_RankingGrade();
    }

    public void ResetPos()
    {
        if (m_ScrollView == null) return;

        // Setting the spring strength to zero stops a running spring motion, so it cannot pull the
        // view away from the rewound position set below.
        SpringPanel spring = m_ScrollView.GetComponent<SpringPanel>();
        if (spring != null)
        {
            spring.strength = 0f;
        }

        m_ScrollView.transform.localPosition = new Vector3(0f, 0f, 0f);
        m_ScrollView.clipOffset = new Vector2(0f, 0f);
    }

    // 랭킹등급 리스트 슬롯 세팅
    private void SetData_RankingGrade()
    {
        // The list is rebuilt before the grid is cleared, and every entry is added without an
        // update, followed by a single UpdateAllCellData.
        SetRankingList();
        ResetPos();

        m_Grid_Ranking.ClearItem(false);

        for (int i = 0; i < m_List.Count; i++)
        {
            UIListItem_Ranking_GradeCellData cellData = new UIListItem_Ranking_GradeCellData(i, m_List[i]);
            m_Grid_Ranking.AddItem(cellData, false);
        }

        m_Grid_Ranking.UpdateAllCellData();
    }

    private void SetRankingList()
    {
        m_List.Clear();

        // Walks indices from Count-1 down to 1, so index 0 is never listed and missing keys are
        // skipped. With 6 entries, index 5 shows only its minWp, and indices 4 to 1 show "minWp ~
        // maxWp".
        int rankingMaxTableCount = TableManager.Get().m_PVPInfoTable.dataMap.Count - 1;

        for(int index = rankingMaxTableCount; index > 0; index--)
        {
            pvpInfo tableData = null;
            TableManager.Get().m_PVPInfoTable.GetData(index, out tableData);

            if (tableData == null) continue;

            string grade = string.Empty;
            if(index.Equals(rankingMaxTableCount))
            {
                grade = tableData.minWp.ToString();
            }
            else
            {
                grade = string.Format("{0} ~ {1}", tableData.minWp, tableData.maxWp);
            }

            // Only the first two seasonReward values are kept, converted to int.
            int[] rewardInfo = { (int)tableData.seasonReward[0], (int)tableData.seasonReward[1] };

            RankingGradeInfo info = new RankingGradeInfo(grade, index, tableData.honorWin, tableData.honorLose, tableData.HonorMax, rewardInfo);
            m_List.Add(info);
        }
    }
}

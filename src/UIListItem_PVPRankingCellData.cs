/*
 * Declares PVPRankingInfo, a ranking entry whose parameterless constructor fills random values.
 * Also declares the cell data that pairs a PVPRankInfo, not a PVPRankingInfo, with its row index
 * for UIListItem_PVPRanking.
 */
using System;
using UnityEngine;

public class PVPRankingInfo 
{
    // Test 데이터
    public string           name;
    public int              ranking;
    public int              grade;
    public int              level;
    public int              score;

    public PVPRankingInfo()
    {
        // Unity's integer Random.Range excludes its upper bound, so ranking is 1–99, grade and
        // level 1–9, and score 1–999; the name embeds the chosen ranking.
        ranking = UnityEngine.Random.Range(1, 100);    
        grade = UnityEngine.Random.Range(1, 10);
        level = UnityEngine.Random.Range(1, 10);
        score = UnityEngine.Random.Range(1, 1000);
        name = string.Format("PVP 랭킹 {0}", ranking);
    }

    public PVPRankingInfo(string n, int r, int g, int l, int s)
    {
        name = n;
        ranking = r;
        grade = g;
        level = l;
        score = s;
    }
}

public class UIListItem_PVPRankingCellData : IReuseCellData
{
    public int              m_Index;
    public PVPRankInfo      data;

    public UIListItem_PVPRankingCellData(int index, PVPRankInfo info)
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

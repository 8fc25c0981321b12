/*
 * Holds the data behind one grade-table row, plus the cell data that pairs it with a row index for
 * UIListItem_Ranking_Grade.
 */
using System;
using UnityEngine;

public class RankingGradeInfo 
{
    public int                  grade;
    public string               score;
    public long                 win;
    public long                 lose;
    public long                 point;
    public int[]                reward;

    /// <summary>
    /// Fills random values. The score reads "a ~ b" with a in 1–1999 and b in 4000–7999; grade is
    /// 1–9, win and lose 0–999, point 0–9999, and the reward is fixed at {101, 1000}.
    /// </summary>
    public RankingGradeInfo() {
        score = string.Format("{0} ~ {1}", UnityEngine.Random.Range(1, 2000), UnityEngine.Random.Range(4000, 8000));
        grade = UnityEngine.Random.Range(1, 10);
        win = UnityEngine.Random.Range(0, 1000);
        lose = UnityEngine.Random.Range(0, 1000);
        point = UnityEngine.Random.Range(0, 10000);
        reward = new int[2];
        reward[0] = 101;
        reward[1] = 1000;
    }

    /// <summary>
    /// Keeps the reward array reference as given, so later changes to that array show up in this
    /// info.
    /// </summary>
    public RankingGradeInfo(string s, int g, long w, long l, long p, int[] r) {
        score = s;
        grade = g;
        win = w;
        lose = l;
        point = p;
        reward = r;
    }
}

public class UIListItem_Ranking_GradeCellData : IReuseCellData
{
    public int              m_Index;
    public RankingGradeInfo data;

    public UIListItem_Ranking_GradeCellData(int index, RankingGradeInfo info)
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

/*
 * Shows one row of a grade table: the grade name and sprite, the score range, win, lose and point
 * counts, and a reward icon with its amount. UpdateData forwards the cell's index and
 * RankingGradeInfo to SetData, which colours row 0 gold and all others white.
 */
using System;
using UnityEngine;

public class UIListItem_Ranking_Grade : UIReuseScrollViewCell
{
    public UISprite             m_Sprite_Grade;
    public UILabel              m_Label_Grade;
    public UILabel              m_Label_Score;
    public UILabel              m_Label_Win;
    public UILabel              m_Label_Lose;
    public UILabel              m_Label_Get;
    public UILabel              m_Label_Reward;
    public UISprite             m_Sprite_Reward;

    // ===========================================================
    // Function
    // ===========================================================
    public override void UpdateData(IReuseCellData CellData)
    {
        UIListItem_Ranking_GradeCellData data = CellData as UIListItem_Ranking_GradeCellData;
        if( data == null )
        {
            return;
        }

        SetData(data.m_Index, data.data);
    }

    public void SetData(int idx, RankingGradeInfo info)
    {
        // Only index 0 gets the gold (245,186,57). Every other index resets to white, so a row set
        // again with a later index loses the highlight.
        if (idx.Equals(0)) {
            m_Label_Grade.color = new Color32(245, 186, 57, 255);
            m_Label_Score.color = new Color32(245, 186, 57, 255);
            m_Label_Win.color = new Color32(245, 186, 57, 255);
            m_Label_Lose.color = new Color32(245, 186, 57, 255);
            m_Label_Get.color = new Color32(245, 186, 57, 255);
        } else {
            m_Label_Grade.color = new Color32(255, 255, 255, 255);
            m_Label_Score.color = new Color32(255, 255, 255, 255);
            m_Label_Win.color = new Color32(255, 255, 255, 255);
            m_Label_Lose.color = new Color32(255, 255, 255, 255);
            m_Label_Get.color = new Color32(255, 255, 255, 255);
        }

        // Grade is zero-based: grade 0 is passed to GetPVPRankingGrade as 1 and selects
        // Challenge_Class_1 below.
        m_Label_Grade.text = CommonDefine.UI.GetPVPRankingGrade(info.grade + 1);
        m_Label_Score.text = info.score;
        m_Label_Win.text = info.win.ToString();
        m_Label_Lose.text = info.lose.ToString();
        m_Label_Get.text = info.point.ToString();

        // reward must hold at least two entries. reward[0] equal to 101 picks the
        // Lobby_top_cahs_coin sprite and any other value picks Lobby_top_cash_diamond; reward[1]
        // is the amount shown.
        m_Sprite_Reward.spriteName = info.reward[0] == 101 ? "Lobby_top_cahs_coin" : "Lobby_top_cash_diamond";
        m_Label_Reward.text = info.reward[1].ToString();

        m_Sprite_Grade.spriteName = string.Format("Challenge_Class_{0}", info.grade + 1);
    }
}

/*
 * Fills one row of the PvP ranking list from a PVPRankInfo and opens a detail panel for it.
 * UpdateData passes the cell index and info to SetData. SetData picks the background, guild mark,
 * rank badge, text fields, portrait, up to three hero sprites and the grade sprite. The info is
 * kept in m_Info for OnButton_Info. Calling SetData directly with me set to true styles the row as
 * the current player's own entry.
 */
using System;
using UnityEngine;

public class UIListItem_PVPRanking : UIReuseScrollViewCell
{
    public GameObject               m_Object_MyBG;
    public GameObject               m_Object_RankingBG;
    public GameObject               m_Object_My;
    public UISprite                 m_Sprite_BG;
    public UISprite                 m_Sprite_Ranking;
    public UISprite                 m_Sprite_Grade;
    public UISprite                 m_Sprite_User;
    public UISprite                 m_Sprite_Hero_1;
    public UISprite                 m_Sprite_Hero_2;
    public UISprite                 m_Sprite_Hero_3;
    public UILabel                  m_Label_Ranking;
    public UILabel                  m_Label_Level;
    public UILabel                  m_Label_Name;
    public UILabel                  m_Label_Score;
    public UISprite                 m_Sprite_GuildIcon;
    public UILabel                  m_Label_GuildName;

    /// <summary>
    /// The info from the last SetData call; read when the info button is pressed.
    /// </summary>
    PVPRankInfo                     m_Info;

    // ===========================================================
    // Function
    // ===========================================================
    public override void UpdateData(IReuseCellData CellData)
    {
        UIListItem_PVPRankingCellData data = CellData as UIListItem_PVPRankingCellData;
        if( data == null )
        {
            return;
        }

        SetData(data.m_Index, data.data);
    }

    public void SetData(int idx, PVPRankInfo info, bool me = false)
    {
        m_Info = info;

        // With me true, the player's own background is shown and both the marker and the
        // alternating tint are skipped.
        if(me)
        {
            m_Object_MyBG.SetActive(true);
            m_Object_RankingBG.SetActive(false);
            m_Object_My.SetActive(false);
        }
        else
        {
            // In the normal list the marker still appears on the row whose user id equals the
            // logged-in user's id.
            if (info.u.Equals(DataManager.Instance.m_RecvUserData.m_nUserID))
            {
                m_Object_My.SetActive(true);
            }
            else
            {
                m_Object_My.SetActive(false);
            }

            m_Object_MyBG.SetActive(false);
            m_Object_RankingBG.SetActive(true);

            // Even and odd indices alternate the tint: index 0 gets (18,33,38) and index 1 gets
            // (11,23,17).
            if (idx % 2 == 0)
            {
                m_Sprite_BG.color = new Color32(18, 33, 38, 255);
            }
            else
            {
                m_Sprite_BG.color = new Color32(11, 23, 17, 255);
            }
        }

        // A positive emblem number picks a two-digit sprite, so ge 5 gives Guild_mark_05. The name
        // label then moves to y -14.1 to make room for the guild name, and it returns to y 0 when
        // there is no emblem.
        if (info.ge > 0)
        {
            m_Sprite_GuildIcon.gameObject.SetActive(true);
            string str = string.Format("Guild_mark_{0}", info.ge.ToString("00"));
            m_Sprite_GuildIcon.spriteName = str;
            m_Label_GuildName.text = info.gn;
            m_Label_Name.gameObject.transform.localPosition = new Vector3(m_Label_Name.gameObject.transform.localPosition.x, -14.1f);
        }
        else
        {
            m_Sprite_GuildIcon.gameObject.SetActive(false);
            m_Label_Name.gameObject.transform.localPosition = new Vector3(m_Label_Name.gameObject.transform.localPosition.x, 0f);
        }

        // Ranks 1 to 3 show only their badge sprite. Ranks 4 to 10 show Rank_Icon_4 with a
        // gradient number. Ranks above 10 show a plain number and no sprite.
        if (info.r.Equals(1))
        {
            m_Sprite_Ranking.gameObject.SetActive(true);
            m_Sprite_Ranking.spriteName = "Rank_Icon_1";
            m_Label_Ranking.gameObject.SetActive(false);
        }
        else if (info.r.Equals(2))
        {
            m_Sprite_Ranking.gameObject.SetActive(true);
            m_Sprite_Ranking.spriteName = "Rank_Icon_2";
            m_Label_Ranking.gameObject.SetActive(false);
        }
        else if (info.r.Equals(3))
        {
            m_Sprite_Ranking.gameObject.SetActive(true);
            m_Sprite_Ranking.spriteName = "Rank_Icon_3";
            m_Label_Ranking.gameObject.SetActive(false);
        }
        else if (info.r <= 10)
        {
            m_Sprite_Ranking.gameObject.SetActive(true);
            m_Sprite_Ranking.spriteName = "Rank_Icon_4";
            m_Label_Ranking.gameObject.SetActive(true);
            m_Label_Ranking.applyGradient = true;
        }
        else
        {
            m_Sprite_Ranking.gameObject.SetActive(false);
            m_Label_Ranking.gameObject.SetActive(true);
            m_Label_Ranking.text = string.Format("{0}", info.r);
            m_Label_Ranking.applyGradient = false;
        }

        // Runs after the badge choice. Rank 0 first falls into the <= 10 branch, and here its
        // sprite is hidden and a fixed text replaces the number. Every other rank gets its number
        // text here, including ranks 4 to 10, whose branch above leaves the text unset.
        if (info.r.Equals(0)) {
            m_Sprite_Ranking.gameObject.SetActive(false);
            m_Label_Ranking.gameObject.SetActive(true);
            m_Label_Ranking.text = "순위권 밖";
        } else {
            m_Label_Ranking.text = string.Format("{0}", info.r);
        }

        m_Label_Level.text = string.Format("Lv.{0}", info.l);
        m_Label_Name.text = info.n;
        m_Label_Score.text = string.Format("{0}", info.w);

        m_Sprite_User.spriteName = CommonDefine.UI.GetPictureName(info.p);

        // Up to three hero sprites are taken from hs in order. A slot without a hero gets an empty
        // sprite name, so a shorter list never leaves a hero from an earlier call in place.
        if (info.hs.Count >= 1)
        {
            m_Sprite_Hero_1.spriteName = CommonDefine.UI.GetHeroModel_HeroCode(info.hs[0]);
        }
        else
        {
            m_Sprite_Hero_1.spriteName = string.Empty;
        }

        if (info.hs.Count >= 2)
        {
            m_Sprite_Hero_2.spriteName = CommonDefine.UI.GetHeroModel_HeroCode(info.hs[1]);
        }
        else
        {
            m_Sprite_Hero_2.spriteName = string.Empty;
        }

        if (info.hs.Count >= 3)
        {
            m_Sprite_Hero_3.spriteName = CommonDefine.UI.GetHeroModel_HeroCode(info.hs[2]);
        }
        else
        {
            m_Sprite_Hero_3.spriteName = string.Empty;
        }

        // Grade is zero-based here: g 0 selects Challenge_Class_1.
        m_Sprite_Grade.spriteName = string.Format("Challenge_Class_{0}", info.g + 1);
    }

    // ===========================================================
    // OnButton
    // ===========================================================
    public void OnButton_Info()
    {
        // The panel callback hands the stored info and 1 to Refresh_DeckInfo; if the panel comes
        // back null, nothing is refreshed.
        UI.SetVisiblePanel<UIPanel_PVPRanking_Info>(true, (UIPanel_PVPRanking_Info panel) =>
        {
            if( panel != null )
            {
                panel.Refresh_DeckInfo(m_Info, 1);
            }
        });
    }
}

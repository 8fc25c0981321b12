/*
 * Fills one entry of a PvP match history list from a saved PVPResultSaveData and offers detail and
 * replay buttons. UpdateData stores the cell data and calls SetData. SetData shows the result tag
 * and age label, then both sides' portraits, nations, names, scores with change, grades, hero
 * deaths, enchant pips and towers, and greys the replay icons for a non-zero replay status. Both
 * button handlers read the same stored cell data, so they rely on UpdateData having run.
 */
using System;
using UnityEngine;

public class UIListItem_Score : UIReuseScrollViewCell
{
    public UISprite         m_Sprite_Result;
    public UISprite         m_Sprite_ResultBG;
    public UILabel          m_Label_Time;

    public UILabel          m_Label_UserID;
    public UILabel          m_Label_UserScore;
    public UISprite         m_Sprite_UserIcon;
    public UISprite         m_Sprite_UserNation;
    public UISprite         m_Sprite_UserGrade;
    /// <summary>
    /// These arrays are indexed directly. SetData needs three hero and death entries and two tower
    /// entries per side, and four enchant sprites per hero.
    /// </summary>
    public UISprite[]       m_Sprite_UserHero;
    public GameObject[]     m_Object_PlayerDeath;
    public GameObject[]     m_Object_UserTower;
    public UISprite[]       m_Sprite_UserHero_1_Enchant;
    public UISprite[]       m_Sprite_UserHero_2_Enchant;
    public UISprite[]       m_Sprite_UserHero_3_Enchant;

    public UILabel          m_Label_EnemyID;
    public UILabel          m_Label_EnemyScore;
    public UISprite     m_Sprite_EnemyIcon;
    public UISprite[]       m_Sprite_EnemyHero;
    public UISprite     m_Sprite_EnemyNation;
    public UISprite     m_Sprite_EnemyGrade;
    public GameObject[]     m_Object_EnemyDeath;
    public GameObject[]     m_Object_EnemyTower;
    public UISprite[]       m_Sprite_EnemyHero_1_Enchant;
    public UISprite[]       m_Sprite_EnemyHero_2_Enchant;
    public UISprite[]       m_Sprite_EnemyHero_3_Enchant;

    public UISprite m_Sprite_ReplayBG;
    public UISprite m_Sprite_Replay;

    /// <summary>
    /// Set by UpdateData and read by SetData and both button handlers.
    /// </summary>
    UIListItem_ScoreCellData     m_CellData = null;

    // ===========================================================
    // Function
    // ===========================================================
    public override void UpdateData(IReuseCellData CellData)
    {
        UIListItem_ScoreCellData data = CellData as UIListItem_ScoreCellData;
        if (data == null)
        {
            return;
        }

        m_CellData = data;

        SetData();
    }

    void SetData()
    {
        if (m_CellData.m_PVPResultData.win == true) 
        {
            m_Sprite_Result.spriteName = "Tag_Victory";
            m_Sprite_ResultBG.color = new Color32(49, 94, 154, 255);
        }
        else
        {
            m_Sprite_Result.spriteName = "Tag_Defeat";
            m_Sprite_ResultBG.color = new Color32(161, 56, 56, 255);
        }

        // Age is system epoch time minus save time, in day buckets. Under 24 hours uses text 368;
        // 24–48 hours fills text 369 with 2, 48–72 hours with 3, and anything older with 4. A
        // result saved 30 hours ago shows text 369 with 2.
        var temp = (DataManager.Instance.m_RecvSystemData.GetEpochtime() - m_CellData.m_PVPResultData.m_SaveTime);
        if( temp.TotalHours < 24)
        {
            m_Label_Time.text = LocalizationManager.Instance.GetTextValue(368, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
        }
        else if(temp.TotalHours < 48)
        {
            m_Label_Time.text = string.Format(LocalizationManager.Instance.GetTextValue(369, LanguageDefine.Type.Common, LanguageDefine.StringType.name), 2);
        }
        else if(temp.TotalHours < 72)
        {
            m_Label_Time.text = string.Format(LocalizationManager.Instance.GetTextValue(369, LanguageDefine.Type.Common, LanguageDefine.StringType.name), 3);
        }
        else
        {
            m_Label_Time.text = string.Format(LocalizationManager.Instance.GetTextValue(369, LanguageDefine.Type.Common, LanguageDefine.StringType.name), 4);
        }

        m_Sprite_UserIcon.spriteName = CommonDefine.UI.GetPictureName(m_CellData.m_PVPResultData.m_PlayerIconNumber);
        m_Sprite_UserNation.spriteName = CommonDefine.UI.GetNationName(m_CellData.m_PVPResultData.m_PlayerIconNation);

        m_Sprite_EnemyIcon.spriteName = CommonDefine.UI.GetPictureName(m_CellData.m_PVPResultData.m_EnemyIconNumber);
        m_Sprite_EnemyNation.spriteName = CommonDefine.UI.GetNationName(m_CellData.m_PVPResultData.m_EnemyIconNation);

        m_Label_UserID.text = m_CellData.m_PVPResultData.m_PlayerName;
        m_Label_EnemyID.text = m_CellData.m_PVPResultData.m_EnemyName;

        // Each change is the current score minus the score before the match.
        int addScore = m_CellData.m_PVPResultData.m_PlayerScore - m_CellData.m_PVPResultData.m_PlayerOldScore;
        int addEnemyScore = m_CellData.m_PVPResultData.m_EnemyScore - m_CellData.m_PVPResultData.m_EnemyOldScore;

        // Zero change shows the bare score, and a gain adds a yellow [FFD200FF] part with a plus
        // sign. Score 1200 with old score 1180 gives "1200 [FFD200FF](+20)". A loss uses red
        // [DE0000FF], and the minus sign comes from the negative number itself.
        if (addScore == 0)
        {
            m_Label_UserScore.text = string.Format("{0}", m_CellData.m_PVPResultData.m_PlayerScore);
        }
        else if (addScore > 0)
        {
            m_Label_UserScore.text = string.Format("{0} [FFD200FF](+{1})", m_CellData.m_PVPResultData.m_PlayerScore, addScore);
        }
        else
        {
            m_Label_UserScore.text = string.Format("{0} [DE0000FF]({1})", m_CellData.m_PVPResultData.m_PlayerScore, addScore);
        }

        if (addEnemyScore == 0)
        {
            m_Label_EnemyScore.text = string.Format("{0}", m_CellData.m_PVPResultData.m_EnemyScore);
        }
        else if (addEnemyScore > 0)
        {
            m_Label_EnemyScore.text = string.Format("{0} [FFD200FF](+{1})", m_CellData.m_PVPResultData.m_EnemyScore, addEnemyScore);
        }
        else
        {
            m_Label_EnemyScore.text = string.Format("{0} [DE0000FF]({1})", m_CellData.m_PVPResultData.m_EnemyScore, addEnemyScore);
        }

        // Grades are zero-based: grade 0 gives Challenge_Class_1.
        string userGradeCount = string.Format("Challenge_Class_{0}", m_CellData.m_PVPResultData.m_PlayerGrade + 1);
        m_Sprite_UserGrade.spriteName = userGradeCount;

        string enemyGradeCount = string.Format("Challenge_Class_{0}", m_CellData.m_PVPResultData.m_EnemyGrade + 1);
        m_Sprite_EnemyGrade.spriteName = enemyGradeCount;

        // hdied holds six flags: indices 0–2 are the player's heroes and 3–5 the enemy's, shifted
        // down by 3 to index the enemy markers. Each marker is switched off first, so only dead
        // heroes show one.
        for (int i = 0; i < 3; i++) {
            m_Object_PlayerDeath[i].SetActive(false);
            if (m_CellData.m_PVPResultData.hdied[i]) {
                m_Object_PlayerDeath[i].SetActive(true);
            }
        }

        for (int i = 3; i < 6; i++) {
            m_Object_EnemyDeath[i - 3].SetActive(false);
            if (m_CellData.m_PVPResultData.hdied[i]) {
                m_Object_EnemyDeath[i - 3].SetActive(true);
            }
        }

        // Grouping the per-hero enchant arrays lets the loops below reach pip j of hero i as
        // myDecks[i][j].
        UISprite[][] myDecks = new UISprite[][] {
            m_Sprite_UserHero_1_Enchant, 
            m_Sprite_UserHero_2_Enchant,
            m_Sprite_UserHero_3_Enchant
        };

        UISprite[][] enemyDecks = new UISprite[][] {
            m_Sprite_EnemyHero_1_Enchant,
            m_Sprite_EnemyHero_2_Enchant,
            m_Sprite_EnemyHero_3_Enchant
        };

        for (int i = 0; i < 3; i++) {
            UnitCardData unitdata = m_CellData.m_PVPResultData.myDeck.m_listHero[i];
            string str = "Square_" + unitdata.GetModelName();
            m_Sprite_UserHero[i].spriteName = str;

            // The enchant level is the last decimal digit of the hero code. The first that many of
            // the four pips are opaque and the rest are drawn at alpha 100. A code ending in 2
            // lights pips 0 and 1 and dims 2 and 3; a digit of 4 or more lights all four.
            int nEnchantTemp = (int)unitdata.m_lCode % 10;
            for (int j = 0; j < 4; j++) {
                if (j < nEnchantTemp) {
                    myDecks[i][j].color = new Color32(255, 255, 255, 255);
                }
                else {
                    myDecks[i][j].color = new Color32(255, 255, 255, 100);
                }
            }
        }

        for (int i = 0; i < 3; i++) {
            UnitCardData unitdata = m_CellData.m_PVPResultData.enemyDeck.m_listHero[i];
            string str = "Square_" + unitdata.GetModelName();
            m_Sprite_EnemyHero[i].spriteName = str;

            int nEnchantTemp = (int)unitdata.m_lCode % 10;
            for (int j = 0; j < 4; j++)
            {
                if (j < nEnchantTemp)
                {
                    enemyDecks[i][j].color = new Color32(255, 255, 255, 255);
                }
                else
                {
                    enemyDecks[i][j].color = new Color32(255, 255, 255, 100);
                }
            }
        }

        // tInfo rows 0 and 1 are the player's towers and rows 2 and 3 the enemy's, and a tower
        // shows only when column 0 of its row is above zero. Enemy rows map in reverse: row 2
        // drives m_Object_EnemyTower[1] and row 3 drives m_Object_EnemyTower[0].
        for (int i = 0; i < 2; i++)
        {
            if(m_CellData.m_PVPResultData.tInfo[i, 0] <= 0)
            {
                m_Object_UserTower[i].SetActive(false);
            }
            else
            {
                m_Object_UserTower[i].SetActive(true);
            }
            
            if(m_CellData.m_PVPResultData.tInfo[i + 2, 0] <= 0)
            {
                m_Object_EnemyTower[1 - i].SetActive(false);
            }
            else
            {
                m_Object_EnemyTower[1 - i].SetActive(true);
            }
        }

        // The status comes from the cell data's construction; any non-zero value greys both replay
        // sprites.
        if (m_CellData.m_nReplayFileSatus != 0)
        {
            m_Sprite_ReplayBG.GrayScale(true);
            m_Sprite_Replay.GrayScale(true);
        }
        else
        {
            m_Sprite_ReplayBG.GrayScale(false);
            m_Sprite_Replay.GrayScale(false);
        }
    }

    // ===========================================================
    // OnButton
    // ===========================================================
    public void OnButton_Detail()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);

        UI.SetVisiblePanel<UIPanel_DetailResult>(true, (UIPanel_DetailResult panel) =>
        {
            if( panel != null)
            {
                panel.SetData(m_CellData.m_PVPResultData);
            }
        });
    }

    public void OnButton_Replay()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);

        // A replay starts only for status 0 while the PvP matching panel is hidden. Toast 20098 is
        // shown when that panel is visible, and toast 2510 for any non-zero status.
        if (m_CellData.m_nReplayFileSatus == 0)
        {
            if(UI.IsVisiblePanel<UIPanel_PVPBattleMatching>()) 
            {
                UI.OpenToastNotice(20098);
                return;
            }

            // The replay file name and result data are handed to GlobalUserData before
            // SceneGameReplay is loaded.
            GlobalUserData.Get().SetReplayData(m_CellData.m_strReplayFileName, m_CellData.m_PVPResultData);
            GameSceneManager.Instance.LoadScene("SceneGameReplay");
        }
        else
        {
            UI.OpenToastNotice(2510);
        }
    }
}

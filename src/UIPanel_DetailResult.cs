/*
 * Fills and animates a PVP battle result detail panel from one of two sources. SetData() with no
 * argument reads the live game through GameWorld, DataManager and a PVPResultData; SetData with a
 * PVPResultSaveData reads a stored record. Either call fills the info tab at once and keeps its
 * source in m_ResultData or m_SaveData, clearing the other to null. The tab buttons then call
 * SetHeroData or SetUnitData, which read whichever source is non-null and draw bar graphs through
 * SetHeroGraph and SetUnitGraph. The static unitSlot sets how player and enemy entries are laid
 * out in the shared per-slot arrays, so it must hold the right count before any graph or MVP index
 * is computed.
 */
using System;
using UnityEngine;

public class UIPanel_DetailResult : UI_Panel
{
    /////////////////////////////////////////////////////////////////////
    // Variable
    /////////////////////////////////////////////////////////////////////
    #region Variable
    private static int unitSlot;
    /// <summary>
    /// Set false in OnEnable and true in OnInvalidate; RefreshSetting returns at once while it is
    /// false.
    /// </summary>
    private bool m_isInvalidateState;
    /// <summary>
    /// Which top-level tab is open: 0 info, 1 hero graphs, 2 unit graphs. SetData resets it to 0
    /// and each OnButton_Group handler sets its own value.
    /// </summary>
    private int m_Select_Index;

    // UI
    public GameObject m_BackGround;
    /// <summary>
    /// Shown and hidden together with m_BackGround: hidden in OnAwake and OnButton_Close, shown by
    /// both SetData overloads.
    /// </summary>
    public GameObject m_OutSide;
    public GameObject m_List_Detail;
    // Groups
    public GameObject[] m_Group_Menu;
    /// <summary>
    /// m_Info, m_Hero and m_Unit are the three tab bodies. Each tab handler activates exactly one
    /// of them, and the m_Group_Menu entry at the same index 0, 1 or 2.
    /// </summary>
    public GameObject m_Info;
    public GameObject m_Hero;
    public GameObject m_Unit;
    // Info
    public UISprite m_Sprite_Player_Icon;
    public UISprite m_Sprite_Enemy_Icon;
    public UILabel m_Label_PlayerID;
    public UILabel m_Label_PlayerID_ai;
    public UILabel m_Label_PlayerRanking;
    public UISprite m_Sprite_Player_Nation;
    public UISprite m_Sprite_Player_Rank;
    public UILabel m_Label_EnemyID;
    public UILabel m_Label_EnemyID_ai;
    public UILabel m_Label_EnemyRanking;
    public UISprite m_Sprite_Enemy_Nation;
    public UISprite m_Sprite_Enemy_Rank;
    /// <summary>
    /// Two rank groups, hidden together in AI battles and shown together otherwise, in the live
    /// path only.
    /// </summary>
    public GameObject[] m_Group_Rank;

    /// <summary>
    /// After either SetData, exactly one of m_Object_Win and m_Object_Lose is active, and the
    /// opposite one of m_Enemy_Win and m_Enemy_Lose, so the two sides always show opposite
    /// outcomes.
    /// </summary>
    public GameObject m_Object_Win;
    public GameObject m_Object_Lose;
    public GameObject m_Enemy_Win;
    public GameObject m_Enemy_Lose;

    /// <summary>
    /// Top-section totals and maxima for each side. The max damage labels shorten values of 10000
    /// or more to whole thousands with a k suffix.
    /// </summary>
    public UILabel m_Label_MyTotalDamage;
    public UILabel m_Label_MyTotalHeal;
    public UILabel m_Label_MyMaxDamage;
    public UILabel m_Label_MyMaxKill;
    public UILabel m_Label_MyMaxSummon;
    public UILabel m_Label_EnemyTotalDamage;
    public UILabel m_Label_EnemyTotalHeal;
    public UILabel m_Label_EnemyMaxDamage;
    public UILabel m_Label_EnemyMaxKill;
    public UILabel m_Label_EnemyMaxSummon;

    /// <summary>
    /// Portraits of the entry holding each maximum. Heroes get their model name with a Square_
    /// prefix; units get the bare model name.
    /// </summary>
    public UISprite m_Sprite_MyMaxDamage;
    public UISprite m_Sprite_MyMaxKill;
    public UISprite m_Sprite_MyMaxSummon;
    public UISprite m_Sprite_EnemyMaxDamage;
    public UISprite m_Sprite_EnemyMaxKill;
    public UISprite m_Sprite_EnemyMaxSummon;

    /// <summary>
    /// Each frame is hidden when its matching maximum is zero, so no portrait is looked up for an
    /// empty statistic.
    /// </summary>
    public GameObject m_MyMaxDamage_Frame;
    public GameObject m_EnemyMaxDamage_Frame;
    public GameObject m_MyMaxKill_Frame;
    public GameObject m_EnemyMaxKill_Frame;
    public GameObject m_MyMaxSummon_Frame;
    public GameObject m_EnemyMaxSummon_Frame;

    /// <summary>
    /// Shows the deck's average unit level and average unit cost, each to one decimal place, each
    /// after a localized text entry.
    /// </summary>
    public UILabel m_Label_MyUnitInfo;
    public UILabel m_Label_EnemyUnitInfo;

    /// <summary>
    /// Tower arrays hold two entries per side. In the live path, which entry shows which core
    /// object depends on eUserPlayerType (mirrored as 1 - i when it is 0). The saved path always
    /// mirrors.
    /// </summary>
    public GameObject[] m_Player_Tower;
    public GameObject[] m_Enemy_Tower;
    public GameObject[] m_Player_Tower_HP;
    public GameObject[] m_Enemy_Tower_HP;
    public UISprite[] m_Player_Tower_HPBar;
    public UISprite[] m_Enemy_Tower_HPBar;
    /// <summary>
    /// Destroyed-tower time labels, written as mm:ss from the tKilledTime milliseconds.
    /// </summary>
    public UILabel[] m_Player_Tower_dTime;
    public UILabel[] m_Enemy_Tower_dTime;

    /// <summary>
    /// Death markers per hero slot, switched on from hdied, where indexes 0 to 2 are the player's
    /// heroes and 3 to 5 the enemy's.
    /// </summary>
    public GameObject[] m_Player_Hero_Death;
    public UISprite[] m_Player_Hero_Icon;
    /// <summary>
    /// Per-hero limit sprites. Each array needs at least four entries, since the fill loops toggle
    /// indexes 0 to 3.
    /// </summary>
    public UISprite[] m_Player_Hero1_Limit;
    public UISprite[] m_Player_Hero2_Limit;
    public UISprite[] m_Player_Hero3_Limit;
    public GameObject[] m_Enemy_Hero_Death;
    public UISprite[] m_Enemy_Hero_Icon;
    public UISprite[] m_Enemy_Hero1_Limit;
    public UISprite[] m_Enemy_Hero2_Limit;
    public UISprite[] m_Enemy_Hero3_Limit;

    /// <summary>
    /// Unit rows are indexed by deck slot and need at least unitSlot entries each.
    /// </summary>
    public UILabel[] m_Player_Unit_Level;
    public UILabel[] m_Enemy_Unit_Level;
    public UISprite[] m_Player_Unit_Icon;
    public GameObject[] m_Player_Unit_Frame;
    public UISprite[] m_Enemy_Unit_Icon;
    public GameObject[] m_Enemy_Unit_Frame;

    /// <summary>
    /// Width tweens for the tower HP bars. Each runs from 2 to a width proportional to the tower's
    /// remaining HP.
    /// </summary>
    public TweenWidth[] m_Tween_Player_Tower;
    public TweenWidth[] m_Tween_Enemy_Tower;
    /// <summary>
    /// Start delay in seconds shared by all tower and graph tweens.
    /// </summary>
    private float m_DelayTime = 0.1f;

    // MVP
    public GameObject[] m_Player_Hero_Fin;
    /// <summary>
    /// Fin and MVP markers per slot. OnEnable switches all of them off; SetData then turns on one
    /// MVP marker and at most one Fin marker.
    /// </summary>
    public GameObject[] m_Player_Hero_MVP;
    public GameObject[] m_Player_Unit_Fin;
    public GameObject[] m_Player_Unit_MVP;
    public GameObject[] m_Enemy_Hero_Fin;
    public GameObject[] m_Enemy_Hero_MVP;
    public GameObject[] m_Enemy_Unit_Fin;
    public GameObject[] m_Enemy_Unit_MVP;
    // Hero
    public GameObject[] Hero_Frame;
    /// <summary>
    /// Three hero frames per side on the info tab, hidden for hero slots the deck does not fill.
    /// </summary>
    public GameObject[] Enemy_Frame;
    /// <summary>
    /// Four page indicators for the hero graph pages; SetHeroData activates only the one at
    /// m_Hero_Select_Index.
    /// </summary>
    public GameObject[] m_Hero_Page_Select;
    public UILabel m_Label_Tab_Hero;
    /// <summary>
    /// Hero graph page, kept within 0 to 3 by the arrow buttons and reset to 0 by each SetData.
    /// </summary>
    int m_Hero_Select_Index;
    public GameObject[] m_Player_Hero_Frame_h;
    public GameObject[] m_Enemy_Hero_Frame_h;
    public UISprite[] m_Sprite_PlayerHero_Icon_h;
    public UISprite[] m_Sprite_EnemyHero_Icon_h;
    public GameObject[] m_Player_Hero_Death_h;
    public GameObject[] m_Enemy_Hero_Death_h;
    public UILabel m_Label_Num_Max;
    public UILabel[] m_Label_Num;
    /// <summary>
    /// Six hero bars with value labels: indexes 0 to 2 belong to the player's heroes and 3 to 5 to
    /// the enemy's.
    /// </summary>
    public UISprite[] m_Sprite_Graph;
    // Unit
    public GameObject[] m_Unit_Page_Select;
    public UILabel m_Label_Tab_Unit;
    int m_Unit_Select_Index;
    public GameObject[] m_Player_Unit_Frame_u;
    public GameObject[] m_Enemy_Unit_Frame_u;
    public UISprite[] m_Sprite_PlayerUnit_Icon_u;
    public UISprite[] m_Sprite_EnemyUnit_Icon_u;
    public UILabel m_Label_Num_Max_u;
    public UILabel[] m_Label_Num_u;
    /// <summary>
    /// Unit bars and labels hold 2 * unitSlot entries: the first unitSlot for the player's deck
    /// slots, the rest for the enemy's in the same slot order.
    /// </summary>
    public UISprite[] m_Sprite_Graph_u;
    // ADD
    public GameObject[] m_Graph_h0;
    /// <summary>
    /// Zero-value markers, one per bar. A marker is shown in place of the bar's label whenever that
    /// bar's value is 0.
    /// </summary>
    public GameObject[] m_Graph_u0;
    /// <summary>
    /// Height tweens that grow each graph bar from 10 to its scaled height.
    /// </summary>
    public TweenHeight[] m_TweenHeight_Hero;
    public TweenHeight[] m_TweenHeight_Unit;

    /// <summary>
    /// Background scale tween, restarted by StartAnimation every time the panel is enabled.
    /// </summary>
    public TweenScale m_TweenScale_BG;

    /// <summary>
    /// Live result. It is non-null only after SetData() with no argument, which clears m_SaveData.
    /// The record overload clears this one instead. SetHeroData and SetUnitData test m_ResultData
    /// first, so they always read the source loaded last.
    /// </summary>
    private PVPResultData m_ResultData;
    private PVPResultSaveData m_SaveData;

    private bool bStart;
    private float fStartTime = 4f;
    private int nEndType;
    private HeroManageSystem myHeroManager;
    private HeroManageSystem enemyManager;
    #endregion

    /////////////////////////////////////////////////////////////////////
    // Init
    /////////////////////////////////////////////////////////////////////
    #region Init
    protected override void OnAwake()
    {
        // Registers the panel with UI and starts it hidden with a 0.2 fade. The background and
        // outside area stay off until a SetData call turns them on.
        UI.AddPanel(this);
        SetVisible(false);
        EnableFade(0.2f);

        m_BackGround.SetActive(false);
        m_OutSide.SetActive(false);

        // unitSlot is static, so every instance shares it. With no world, or in single test mode,
        // it is 5; otherwise it is the deck slot count from CommonDefine.
        if (GameWorld.Get() == null || GameWorld.Get()._singleTestMode)
        {
            unitSlot = 5;
        }
        else
        {
            unitSlot = CommonDefine.CommonInfo.GetDeckUnitSlotCount();
        }
    }

    protected override void OnInvalidate()
    {
        // Sets the flag before RefreshSetting, which returns at once while the flag is false.
        m_isInvalidateState = true;
        RefreshSetting();
    }

    void OnEnable()
    {
        // The flag is cleared first, so it reads false until OnInvalidate sets it again.
        m_isInvalidateState = false;
        Invalidate();

        // Hides every Fin and MVP marker so markers from a previous result do not remain; SetData
        // turns on the current ones. The enemy arrays are indexed with the player arrays' lengths,
        // so each enemy array must be at least as long as its player counterpart.
        for (int i = 0; i < m_Player_Hero_Fin.Length; i++)
        {
            m_Player_Hero_Fin[i].SetActive(false);
            m_Enemy_Hero_Fin[i].SetActive(false);
            m_Player_Hero_MVP[i].SetActive(false);
            m_Enemy_Hero_MVP[i].SetActive(false);
        }
        for (int i = 0; i < m_Player_Unit_Fin.Length; i++)
        {
            m_Player_Unit_Fin[i].SetActive(false);
            m_Enemy_Unit_Fin[i].SetActive(false);
            m_Player_Unit_MVP[i].SetActive(false);
            m_Enemy_Unit_MVP[i].SetActive(false);
        }

        StartAnimation();
    }

    public void StartAnimation()
    {
        // Re-enables and rewinds the tween before playing it forward, so the scale animation runs
        // from its start on every show rather than from where it last stopped.
        m_TweenScale_BG.enabled = true;
        m_TweenScale_BG.ResetToBeginning();
        m_TweenScale_BG.Play(true);
    }

    private void RefreshSetting()
    {
        if (!m_isInvalidateState)
            return;
    }
    #endregion

    /////////////////////////////////////////////////////////////////////
    // Call Method
    /////////////////////////////////////////////////////////////////////
    public void SetData()
    {
        // Builds the whole info tab from the live game: GameWorld's PVP result, decks and core
        // towers, plus DataManager's ranking and profile data. Both graph page indexes return to
        // 0, so the hero or unit tab opens on its first page afterwards.
        m_BackGround.SetActive(true);
        m_OutSide.SetActive(true);

        m_Hero_Select_Index = 0;
        m_Unit_Select_Index = 0;

        // Everything from here runs inside one try. If any step throws, the exception and its
        // stack trace are logged, the remaining steps are skipped, and the fields set before the
        // throw keep their new values.
        try
        {
            m_Select_Index = 0;

            m_Hero.SetActive(false);
            m_Unit.SetActive(false);
            m_Info.SetActive(true);
            m_Group_Menu[0].SetActive(true);
            m_Group_Menu[1].SetActive(false);
            m_Group_Menu[2].SetActive(false);
            // m_SaveData is cleared right after the live result is taken, so the graph builders
            // read m_ResultData.
            m_ResultData = GameWorld.Get().m_PVPResultData;
            m_SaveData = null;

            bool bWinResult;

            // In single test mode the win flag comes from the result data, both point changes stay
            // 0, and the ranking labels and player section are left untouched. Otherwise the flag
            // and points come from DataManager.
            if (GameWorld.Get()._singleTestMode)
            {
                bWinResult = m_ResultData.win;
            }
            else
            {
                bWinResult = DataManager.Instance.m_GameResultData.m_PVP_Result_User_Win;
            }

            int nMyPoint = 0;
            int nEnemyPoint = 0;
            if (!GameWorld.Get()._singleTestMode)
            {
                // Each side's point change is its new points minus its old points; for example,
                // 1520 now and 1500 before gives 20.
                nMyPoint = DataManager.Instance.m_RecvPvpInfo.m_nWinPoint - DataManager.Instance.m_RecvPvpInfo.m_nWinPoint_Old;
                nEnemyPoint = DataManager.Instance.m_RecvPvpInfo.m_nWinPoint_EnemyNew - DataManager.Instance.m_RecvPvpInfo.m_nWinPoint_EnemyOld;
            }

            // Result
            if (bWinResult == true)
            {
                // On a win, the player's ranking shows the change with a + prefix inside the first
                // NGUI color tag (e.g. 1520 [FFD200FF](+20)), and the enemy's shows its change as
                // is, inside the second tag. The lose branch swaps the two sides.
                m_Object_Win.SetActive(true);
                m_Object_Lose.SetActive(false);
                m_Enemy_Win.SetActive(false);
                m_Enemy_Lose.SetActive(true);

                if (!GameWorld.Get()._singleTestMode)
                {
                    m_Label_PlayerRanking.text = string.Format("{0} [FFD200FF](+{1})", DataManager.Instance.m_RecvPvpInfo.m_nWinPoint, nMyPoint);
                    m_Label_EnemyRanking.text = string.Format("{0} [DE0000FF]({1})", DataManager.Instance.m_RecvPvpInfo.m_nWinPoint_EnemyNew, nEnemyPoint);
                }

            }
            else
            {
                m_Object_Win.SetActive(false);
                m_Object_Lose.SetActive(true);
                m_Enemy_Win.SetActive(true);
                m_Enemy_Lose.SetActive(false);
                if (!GameWorld.Get()._singleTestMode)
                {
                    m_Label_EnemyRanking.text = string.Format("{0} [FFD200FF](+{1})", DataManager.Instance.m_RecvPvpInfo.m_nWinPoint_EnemyNew, nEnemyPoint);
                    m_Label_PlayerRanking.text = string.Format("{0} [DE0000FF]({1})", DataManager.Instance.m_RecvPvpInfo.m_nWinPoint, nMyPoint);
                }

            }

            // Player
            if (!GameWorld.Get()._singleTestMode)
            {
                // Rank
                if (ResourceManager.Get().m_UseAssetBundle)
                {
                    // Grades are zero-based while the sprite names start at 1, so grade 0 selects
                    // Challenge_Class_1 and grade 2 selects Challenge_Class_3.
                    string strRank = string.Format("Challenge_Class_{0}", DataManager.Instance.m_RecvPvpInfo.m_nGrade + 1);
                    m_Sprite_Player_Rank.spriteName = strRank;
                    string strEnemyRank = string.Format("Challenge_Class_{0}", DataManager.Instance.m_RecvPvpInfo.m_nEnemy_Grade + 1);
                    m_Sprite_Enemy_Rank.spriteName = strEnemyRank;
                }
                else
                {
                    string strRank = string.Format("Challenge_Class_{0}", DataManager.Instance.m_RecvPvpInfo.m_nGrade + 1);
                    m_Sprite_Player_Rank.spriteName = strRank;
                    string strEnemyRank = string.Format("Challenge_Class_{0}", DataManager.Instance.m_RecvPvpInfo.m_nEnemy_Grade + 1);
                    m_Sprite_Enemy_Rank.spriteName = strEnemyRank;
                }

                // Portrait and nation sprites come from the user's own profile data and the stored
                // enemy info, passed through the CommonDefine name helpers.
                m_Sprite_Player_Icon.spriteName = CommonDefine.UI.GetPictureName(DataManager.Instance.m_RecvUserData.m_nIconNumber);
                m_Sprite_Enemy_Icon.spriteName = CommonDefine.UI.GetPictureName(DataManager.Instance.m_PVPEnemyInfo.m_nIconNumber);
                m_Sprite_Player_Nation.spriteName = CommonDefine.UI.GetNationName(DataManager.Instance.m_RecvUserData.m_nIconNation);
                m_Sprite_Enemy_Nation.spriteName = CommonDefine.UI.GetNationName(DataManager.Instance.m_PVPEnemyInfo.m_Nation);


                // In an AI battle, the _ai labels carry both names and the rank groups and normal
                // ID labels are hidden; otherwise the normal labels carry the names and the _ai
                // labels are hidden.
                if (GlobalUserData.Get().aiBattle == true)
                {
                    m_Label_PlayerID_ai.gameObject.SetActive(true);
                    m_Label_EnemyID_ai.gameObject.SetActive(true);
                    m_Group_Rank[0].SetActive(false);
                    m_Group_Rank[1].SetActive(false);
                    m_Label_PlayerID.gameObject.SetActive(false);
                    m_Label_EnemyID.gameObject.SetActive(false);
                    m_Label_PlayerID_ai.text = DataManager.Instance.m_RecvUserData.m_strUserName;
                    m_Label_EnemyID_ai.text = DataManager.Instance.m_PVPEnemyInfo.m_Name;
                }
                else
                {
                    m_Label_PlayerID_ai.gameObject.SetActive(false);
                    m_Label_EnemyID_ai.gameObject.SetActive(false);
                    m_Group_Rank[0].SetActive(true);
                    m_Group_Rank[1].SetActive(true);
                    m_Label_PlayerID.gameObject.SetActive(true);
                    m_Label_EnemyID.gameObject.SetActive(true);
                    m_Label_PlayerID.text = DataManager.Instance.m_RecvUserData.m_strUserName;
                    m_Label_EnemyID.text = DataManager.Instance.m_PVPEnemyInfo.m_Name;
                }
            }


            /////////////////////////////////////////////////////////
            // Info
            /////////////////////////////////////////////////////////

            // Top Section
            m_Label_MyTotalDamage.text = m_ResultData.GetTotalDmg(true).ToString();
            // Totals are queried per side: true for the player, false for the enemy.
            m_Label_EnemyTotalDamage.text = m_ResultData.GetTotalDmg(false).ToString();
            m_Label_MyTotalHeal.text = m_ResultData.GetTotalHealed(true).ToString();
            m_Label_EnemyTotalHeal.text = m_ResultData.GetTotalHealed(false).ToString();

            int iHeroIndex;
            bool bIsHero;
            int iMyKillHero, iMySummonUnit;
            // Besides the value, GetMaxDmg reports which deck entry holds the maximum and whether
            // it is a hero. That lets the portrait be taken from m_listHero or m_listUnit of the
            // same side.
            int iMyMaxDamage = m_ResultData.GetMaxDmg(true, out iHeroIndex, out bIsHero);
            int iMyMaxKilled = m_ResultData.GetMostKilled(true, out iMyKillHero);
            int iMyMaxSummon = m_ResultData.GetMostSummoned(true, out iMySummonUnit);

            // Values of 10000 or more show whole thousands by integer division: 12345 becomes 12k,
            // while 9999 stays 9999.
            m_Label_MyMaxDamage.text = iMyMaxDamage >= 10000 ? (iMyMaxDamage/1000).ToString()+"k" : iMyMaxDamage.ToString();
            m_Label_MyMaxKill.text = iMyMaxKilled.ToString();
            m_Label_MyMaxSummon.text = iMyMaxSummon.ToString();

            int iEnemyHeroIndex;
            bool bEnemyIsHero;
            int iEnemyKillHero, iEnemyKillUnit, iEnemySummonUnit;
            int iEnemyMaxDamage = m_ResultData.GetMaxDmg(false, out iEnemyHeroIndex, out bEnemyIsHero);
            // The enemy's most-kills count goes into iEnemyKillUnit and its entry index into
            // iEnemyKillHero. The index follows the same hero-then-unit numbering as the player's.
            iEnemyKillUnit = m_ResultData.GetMostKilled(false, out iEnemyKillHero);
            int iEnemyMaxSummon = m_ResultData.GetMostSummoned(false, out iEnemySummonUnit);

            m_Label_EnemyMaxDamage.text = iEnemyMaxDamage >= 10000 ? (iEnemyMaxDamage/1000).ToString() + "k" : iEnemyMaxDamage.ToString();
            m_Label_EnemyMaxKill.text = iEnemyKillUnit.ToString();
            m_Label_EnemyMaxSummon.text = iEnemyMaxSummon.ToString();

            // Both decks come from each side's in-game player manager; the enemy side is
            // identified through GetEnemyUserType.
            InGameDeckData myDeck = GameWorld.Get().GetInGamePlayerManager(GameWorld.Get().eUserPlayerType).GetDeckData();
            InGameDeckData enemDeck = GameWorld.Get().GetInGamePlayerManager(GameWorld.Get().GetEnemyUserType()).GetDeckData();

            // A zero maximum hides the frame and skips the deck lookup. Otherwise the reported
            // index picks either a hero portrait with the Square_ prefix or a unit model name.
            if (iMyMaxDamage == 0)
                m_MyMaxDamage_Frame.SetActive(false);
            else
            {
                m_MyMaxDamage_Frame.SetActive(true);
                if (bIsHero == true)
                    m_Sprite_MyMaxDamage.spriteName = "Square_" + myDeck.m_listHero[iHeroIndex].GetModelName();
                else
                    m_Sprite_MyMaxDamage.spriteName = myDeck.m_listUnit[iHeroIndex].GetModelName();
            }
            if (iEnemyMaxDamage == 0)
                m_EnemyMaxDamage_Frame.SetActive(false);
            else
            {
                m_EnemyMaxDamage_Frame.SetActive(true);
                if (bEnemyIsHero == true)
                    m_Sprite_EnemyMaxDamage.spriteName = "Square_" + enemDeck.m_listHero[iEnemyHeroIndex].GetModelName();
                else
                    m_Sprite_EnemyMaxDamage.spriteName = enemDeck.m_listUnit[iEnemyHeroIndex].GetModelName();
            }

            if (iMyMaxKilled == 0)
                m_MyMaxKill_Frame.SetActive(false);
            else
            {
                m_MyMaxKill_Frame.SetActive(true);
                // Kill indexes below 3 are hero slots; 3 and above are units offset by 3, so index
                // 5 maps to m_listUnit[2].
                if (iMyKillHero < 3)
                    m_Sprite_MyMaxKill.spriteName = "Square_" + myDeck.m_listHero[iMyKillHero].GetModelName();
                else
                    m_Sprite_MyMaxKill.spriteName = myDeck.m_listUnit[iMyKillHero - 3].GetModelName();
            }
            if (iEnemyKillUnit == 0)
                m_EnemyMaxKill_Frame.SetActive(false);
            else
            {
                m_EnemyMaxKill_Frame.SetActive(true);
                if (iEnemyKillHero < 3)
                    m_Sprite_EnemyMaxKill.spriteName = "Square_" + enemDeck.m_listHero[iEnemyKillHero].GetModelName();
                else
                    m_Sprite_EnemyMaxKill.spriteName = enemDeck.m_listUnit[iEnemyKillHero - 3].GetModelName();
            }

            // GetMostSummoned reports a unit slot index directly, with no hero offset.
            if (iMyMaxSummon == 0)
                m_MyMaxSummon_Frame.SetActive(false);
            else
            {
                m_MyMaxSummon_Frame.SetActive(true);
                m_Sprite_MyMaxSummon.spriteName = myDeck.m_listUnit[iMySummonUnit].GetModelName();
            }
            if (iEnemyMaxSummon == 0)
                m_EnemyMaxSummon_Frame.SetActive(false);
            else
            {
                m_EnemyMaxSummon_Frame.SetActive(true);
                m_Sprite_EnemyMaxSummon.spriteName = enemDeck.m_listUnit[iEnemySummonUnit].GetModelName();
            }

            // Bottom Section
            float myUnitLevel = 0;
            // Each average sums the unit levels and original costs over the unit list, then
            // divides by its count. Levels 3, 4 and 4 give 11 / 3, shown as 3.7 with the N1
            // format.
            float enemUnitLevel = 0;
            float myUnitCost = 0;
            float enemUnitCost = 0;
            for (int i = 0; i < myDeck.m_listUnit.Count; ++i)
            {
                myUnitLevel += myDeck.m_listUnit[i].m_nLevel;
                myUnitCost += myDeck.m_listUnit[i].GetOriginalCost();
            }
            for (int i = 0; i < enemDeck.m_listUnit.Count; ++i)
            {
                enemUnitLevel += enemDeck.m_listUnit[i].m_nLevel;
                enemUnitCost += enemDeck.m_listUnit[i].GetOriginalCost();
            }
            myUnitLevel /= myDeck.m_listUnit.Count;
            myUnitCost /= myDeck.m_listUnit.Count;
            enemUnitLevel /= enemDeck.m_listUnit.Count;
            enemUnitCost /= enemDeck.m_listUnit.Count;

            m_Label_MyUnitInfo.text = LocalizationManager.Instance.GetTextValue(2203,
                LanguageDefine.Type.Common, LanguageDefine.StringType.name) + " " + myUnitLevel.ToString("N1") + " "
                + LocalizationManager.Instance.GetTextValue(2204, LanguageDefine.Type.Common, LanguageDefine.StringType.name) + " " + myUnitCost.ToString("N1");
            m_Label_EnemyUnitInfo.text = LocalizationManager.Instance.GetTextValue(2203,
                LanguageDefine.Type.Common, LanguageDefine.StringType.name) + " " + enemUnitLevel.ToString("N1") + " "
                + LocalizationManager.Instance.GetTextValue(2204, LanguageDefine.Type.Common, LanguageDefine.StringType.name) + " " + enemUnitCost.ToString("N1");

            // Heroes
            UISprite[][] pSprite = new UISprite[3][];
            // pSprite and eSprite gather the three per-hero limit arrays so the hero loop can
            // reach them by slot index.
            pSprite[0] = m_Player_Hero1_Limit;
            pSprite[1] = m_Player_Hero2_Limit;
            pSprite[2] = m_Player_Hero3_Limit;
            UISprite[][] eSprite = new UISprite[3][];
            eSprite[0] = m_Enemy_Hero1_Limit;
            eSprite[1] = m_Enemy_Hero2_Limit;
            eSprite[2] = m_Enemy_Hero3_Limit;

            for (int i = 0; i < 3; i++)
            {
                // Hero slots beyond the deck's hero count hide their info frame, hero-tab frame
                // and graph bar. Filled slots get both icons, a death marker when hdied is set,
                // and their limit sprites.
                if (i >= myDeck.m_listHero.Count)
                {
                    Hero_Frame[i].SetActive(false);
                    m_Player_Hero_Frame_h[i].SetActive(false);
                    m_Sprite_Graph[i].gameObject.SetActive(false);
                }
                else
                {
                    UnitCardData hero = myDeck.m_listHero[i];
                    string model = "Square_" + hero.GetModelName();
                    m_Player_Hero_Icon[i].spriteName = model;
                    m_Sprite_PlayerHero_Icon_h[i].spriteName = model;
                    if (m_ResultData.hdied[i] == true)
                    {
                        m_Player_Hero_Death[i].SetActive(true);
                        m_Player_Hero_Death_h[i].SetActive(true);
                    }
                    // The last decimal digit of m_lCode sets how many of the four limit sprites
                    // show. A code ending in 3 turns on indexes 0 to 2 and turns off index 3.
                    int heroLevel = (int)hero.m_lCode % 10;
                    for (int j = 0; j < heroLevel; j++)
                    {
                        pSprite[i][j].gameObject.SetActive(true);
                    }
                    for (int j = heroLevel; j < 4; j++)
                    {
                        pSprite[i][j].gameObject.SetActive(false);
                    }
                }
                if (i >= enemDeck.m_listHero.Count)
                {
                    Enemy_Frame[i].SetActive(false);
                    m_Enemy_Hero_Frame_h[i].SetActive(false);
                    m_Sprite_Graph[i + 3].gameObject.SetActive(false);
                }
                else
                {
                    UnitCardData hero = enemDeck.m_listHero[i];
                    string model = "Square_" + hero.GetModelName();
                    m_Enemy_Hero_Icon[i].spriteName = model;
                    m_Sprite_EnemyHero_Icon_h[i].spriteName = model;
                    // Enemy heroes occupy hdied indexes 3 to 5, so slot i reads hdied[i + 3]; its
                    // graph bar is m_Sprite_Graph[i + 3].
                    if (m_ResultData.hdied[i + 3] == true)
                    {
                        m_Enemy_Hero_Death[i].SetActive(true);
                        m_Enemy_Hero_Death_h[i].SetActive(true);
                    }
                    int heroLevel = (int)hero.m_lCode % 10;
                    for (int j = 0; j < heroLevel; j++)
                    {
                        eSprite[i][j].gameObject.SetActive(true);
                    }
                    for (int j = heroLevel; j < 4; j++)
                    {
                        eSprite[i][j].gameObject.SetActive(false);
                    }
                }
            }

            // Units
            for (int i = 0; i < unitSlot; i++)
            {
                // An empty unit slot swaps both frames to the Unit_Non_Bg sprite and hides its
                // level label and graph bar. A filled slot switches the frames back to
                // Common_Unit_Frame and shows Lv. followed by the unit's level.
                if (i >= myDeck.m_listUnit.Count)
                {
                    m_Sprite_Graph_u[i].gameObject.SetActive(false);
                    m_Player_Unit_Frame[i].GetComponent<UISprite>().spriteName = "Unit_Non_Bg";
                    m_Player_Unit_Frame_u[i].GetComponent<UISprite>().spriteName = "Unit_Non_Bg";
                    m_Player_Unit_Level[i].gameObject.SetActive(false);
                }
                else
                {
                    m_Player_Unit_Frame[i].GetComponent<UISprite>().spriteName = "Common_Unit_Frame";
                    m_Player_Unit_Frame_u[i].GetComponent<UISprite>().spriteName = "Common_Unit_Frame";
                    UnitCardData unit = myDeck.m_listUnit[i];
                    string model = unit.GetModelName();
                    m_Player_Unit_Icon[i].spriteName = model;
                    m_Sprite_PlayerUnit_Icon_u[i].spriteName = model;
                    m_Player_Unit_Level[i].gameObject.SetActive(true);
                    m_Player_Unit_Level[i].text = "Lv." + unit.m_nLevel;
                }
                if (i >= enemDeck.m_listUnit.Count)
                {
                    m_Enemy_Unit_Frame[i].GetComponent<UISprite>().spriteName = "Unit_Non_Bg";
                    m_Enemy_Unit_Frame_u[i].GetComponent<UISprite>().spriteName = "Unit_Non_Bg";
                    // The enemy's bar for slot i sits unitSlot entries after the player's bar for
                    // the same slot.
                    m_Sprite_Graph_u[i + unitSlot].gameObject.SetActive(false);
                    m_Enemy_Unit_Level[i].gameObject.SetActive(false);
                }
                else
                {
                    m_Enemy_Unit_Frame[i].GetComponent<UISprite>().spriteName = "Common_Unit_Frame";
                    m_Enemy_Unit_Frame_u[i].GetComponent<UISprite>().spriteName = "Common_Unit_Frame";
                    UnitCardData unit = enemDeck.m_listUnit[i];
                    string model = unit.GetModelName();
                    m_Enemy_Unit_Icon[i].spriteName = model;
                    m_Sprite_EnemyUnit_Icon_u[i].spriteName = model;
                    m_Enemy_Unit_Level[i].gameObject.SetActive(true);
                    m_Enemy_Unit_Level[i].text = "Lv." + unit.m_nLevel;
                }
            }

            // Towers
            int[,] tInfo = new int[4, 2];

            {
                // tInfo rows 0 and 1 are the player's core objects 0 and 1; rows 2 and 3 are the
                // enemy's. Column 0 is current HP and column 1 is maximum HP, both truncated to
                // int.
                Entity playerSecondTower = GameWorld.Get().GetCoreObject(GameWorld.Get().eUserPlayerType, 0);
                tInfo[0, 0] = (int)playerSecondTower.nCurHP;
                tInfo[0, 1] = (int)playerSecondTower.GetParameterData(EntityParameter.NAME.MaxHealthPoint);

                Entity playerLastTower = GameWorld.Get().GetCoreObject(GameWorld.Get().eUserPlayerType, 1);
                tInfo[1, 0] = (int)playerLastTower.nCurHP;
                tInfo[1, 1] = (int)playerLastTower.GetParameterData(EntityParameter.NAME.MaxHealthPoint);

                Entity enemySecondTower = GameWorld.Get().GetCoreObject(GameWorld.Get().GetEnemyUserType(), 0);
                tInfo[2, 0] = (int)enemySecondTower.nCurHP;
                tInfo[2, 1] = (int)enemySecondTower.GetParameterData(EntityParameter.NAME.MaxHealthPoint);

                Entity enemyLastTower = GameWorld.Get().GetCoreObject(GameWorld.Get().GetEnemyUserType(), 1);
                tInfo[3, 0] = (int)enemyLastTower.nCurHP;
                tInfo[3, 1] = (int)enemyLastTower.GetParameterData(EntityParameter.NAME.MaxHealthPoint);
            }

            for (int i = 0; i < 2; ++i)
            {
                // When the user's player type is 0, the widgets are filled mirrored, with row i
                // going to widget 1 - i. Otherwise row i goes to widget i.
                if ((int)GameWorld.Get().eUserPlayerType == 0)
                {
                    // A tower at or below 0 HP hides its model and HP bar and shows its
                    // destruction time. tKilledTime is in milliseconds, so 125000 gives 125
                    // seconds and the text 02:05.
                    if (tInfo[i, 0] <= 0)
                    {
                        m_Player_Tower[1 - i].SetActive(false);
                        m_Player_Tower_HP[1 - i].SetActive(false);
                        m_Player_Tower_dTime[1 - i].gameObject.SetActive(true);
                        int minute = m_ResultData.tKilledTime[i] / 1000 / 60;
                        int second = m_ResultData.tKilledTime[i] / 1000 % 60;
                        m_Player_Tower_dTime[1 - i].text = string.Format("{0:00}:{1:00}", minute, second);
                    }
                    else
                    {
                        // A standing tower's bar tweens from width 2 to 98 * current / max using
                        // integer arithmetic: 750 of 1000 HP gives 73, and full HP gives 98.
                        m_Tween_Player_Tower[1 - i].enabled = true;
                        m_Tween_Player_Tower[1 - i].from = 2;
                        m_Tween_Player_Tower[1 - i].to = 98 * tInfo[i, 0] / tInfo[i, 1];
                        m_Tween_Player_Tower[1 - i].delay = m_DelayTime;
                        m_Tween_Player_Tower[1 - i].duration = 0.3f;
                        m_Tween_Player_Tower[1 - i].ResetToBeginning();
                        m_Tween_Player_Tower[1 - i].Play(true);
                    }
                    // Enemy towers use rows i + 2 with the same destroyed and standing handling as
                    // the player's.
                    if (tInfo[i + 2, 0] <= 0)
                    {
                        m_Enemy_Tower[1 - i].SetActive(false);
                        m_Enemy_Tower_HP[1 - i].SetActive(false);
                        m_Enemy_Tower_dTime[1 - i].gameObject.SetActive(true);
                        int minute = m_ResultData.tKilledTime[i + 2] / 1000 / 60;
                        int second = m_ResultData.tKilledTime[i + 2] / 1000 % 60;
                        m_Enemy_Tower_dTime[1 - i].text = string.Format("{0:00}:{1:00}", minute, second);
                    }
                    else
                    {
                        m_Tween_Enemy_Tower[1 - i].enabled = true;
                        m_Tween_Enemy_Tower[1 - i].from = 2;
                        m_Tween_Enemy_Tower[1 - i].to = 98 * tInfo[i + 2, 0] / tInfo[i + 2, 1];
                        m_Tween_Enemy_Tower[1 - i].delay = m_DelayTime;
                        m_Tween_Enemy_Tower[1 - i].duration = 0.3f;
                        m_Tween_Enemy_Tower[1 - i].ResetToBeginning();
                        m_Tween_Enemy_Tower[1 - i].Play(true);
                    }
                }
                else
                {
                    if (tInfo[i, 0] <= 0)
                    {
                        m_Player_Tower[i].SetActive(false);
                        m_Player_Tower_HP[i].SetActive(false);
                        m_Player_Tower_dTime[i].gameObject.SetActive(true);
                        int minute = m_ResultData.tKilledTime[i] / 1000 / 60;
                        int second = m_ResultData.tKilledTime[i] / 1000 % 60;
                        m_Player_Tower_dTime[i].text = string.Format("{0:00}:{1:00}", minute, second);
                    }
                    else
                    {
                        m_Tween_Player_Tower[i].enabled = true;
                        m_Tween_Player_Tower[i].from = 2;
                        m_Tween_Player_Tower[i].to = 98 * tInfo[i, 0] / tInfo[i, 1];
                        m_Tween_Player_Tower[i].delay = m_DelayTime;
                        m_Tween_Player_Tower[i].duration = 0.3f;
                        m_Tween_Player_Tower[i].ResetToBeginning();
                        m_Tween_Player_Tower[i].Play(true);
                    }
                    if (tInfo[i + 2, 0] <= 0)
                    {
                        m_Enemy_Tower[i].SetActive(false);
                        m_Enemy_Tower_HP[i].SetActive(false);
                        m_Enemy_Tower_dTime[i].gameObject.SetActive(true);
                        int minute = m_ResultData.tKilledTime[i + 2] / 1000 / 60;
                        int second = m_ResultData.tKilledTime[i + 2] / 1000 % 60;
                        m_Enemy_Tower_dTime[i].text = string.Format("{0:00}:{1:00}", minute, second);
                    }
                    else
                    {
                        m_Tween_Enemy_Tower[i].enabled = true;
                        m_Tween_Enemy_Tower[i].from = 2;
                        m_Tween_Enemy_Tower[i].to = 98 * tInfo[i + 2, 0] / tInfo[i + 2, 1];
                        m_Tween_Enemy_Tower[i].delay = m_DelayTime;
                        m_Tween_Enemy_Tower[i].duration = 0.3f;
                        m_Tween_Enemy_Tower[i].ResetToBeginning();
                        m_Tween_Enemy_Tower[i].Play(true);
                    }
                }
            }

            // MVP
            int mid = m_ResultData.GetMVP(out bIsHero);
            // The code reads GetMVP's index as heroes 0 to 5 or units 0 to 2 * unitSlot - 1,
            // player first in each case. final_heroCode turns that into the combined layout that
            // fin uses: player heroes, player units, enemy heroes, enemy units. With unitSlot 5,
            // these ranges are 0-2, 3-7, 8-10 and 11-15.
            int final_heroCode;
            int final_unitCode = m_ResultData.fin;
            if (bIsHero == true)
            {
                if (mid < 3)
                {
                    m_Player_Hero_MVP[mid].SetActive(true);
                    final_heroCode = mid;
                }
                else
                {
                    m_Enemy_Hero_MVP[mid - 3].SetActive(true);
                    // An enemy hero mid of 3 to 5, plus unitSlot, lands after the player's units:
                    // mid 4 with unitSlot 5 gives 9.
                    final_heroCode = mid + unitSlot;
                }
            }
            else
            {
                if (mid < unitSlot)
                {
                    m_Player_Unit_MVP[mid].SetActive(true);
                    final_heroCode = mid + 3;
                }
                else
                {
                    m_Enemy_Unit_MVP[mid - unitSlot].SetActive(true);
                    // Adding 6 to an enemy unit's mid skips the six hero slots: mid 7 with
                    // unitSlot 5 gives 13, the enemy's third unit.
                    final_heroCode = mid + 6;
                }
            }
            // A negative fin shows no Fin marker. Otherwise the range checks map fin back to one
            // side and kind; with unitSlot 5, fin 9 is enemy hero 1 and fin 13 is enemy unit 2.
            if (final_unitCode >= 0)
            {
                if (final_unitCode < 3 + unitSlot)
                {
                    if (final_unitCode < 3)
                    {
                        m_Player_Hero_Fin[final_unitCode].SetActive(true);
                        // When the Fin slot differs from the MVP slot, the Fin marker is moved to
                        // the position of that slot's MVP marker, with default(Quaternion) as its
                        // rotation. When both are the same slot, it keeps its own position.
                        if (final_unitCode != final_heroCode) m_Player_Hero_Fin[final_unitCode].transform.SetPositionAndRotation(m_Player_Hero_MVP[final_unitCode].transform.position, default(Quaternion));
                    }
                    else
                    {
                        m_Player_Unit_Fin[final_unitCode - 3].SetActive(true);
                        if (final_unitCode != final_heroCode) m_Player_Unit_Fin[final_unitCode - 3].transform.SetPositionAndRotation(m_Player_Unit_MVP[final_unitCode - 3].transform.position, default(Quaternion));
                    }
                }
                else
                {
                    if (final_unitCode < 6 + unitSlot)
                    {
                        m_Enemy_Hero_Fin[final_unitCode - 3 - unitSlot].SetActive(true);
                        if (final_unitCode != final_heroCode) m_Enemy_Hero_Fin[final_unitCode - 3 - unitSlot].transform.SetPositionAndRotation(m_Enemy_Hero_MVP[final_unitCode - 3 - unitSlot].transform.position, default(Quaternion));
                    }
                    else
                    {
                        m_Enemy_Unit_Fin[final_unitCode - 6 - unitSlot].SetActive(true);
                        if (final_unitCode != final_heroCode) m_Enemy_Unit_Fin[final_unitCode - 6 - unitSlot].transform.SetPositionAndRotation(m_Enemy_Unit_MVP[final_unitCode - 6 - unitSlot].transform.position, default(Quaternion));
                    }
                }
            }

        }
        catch (Exception e)
        {
            // Failures are only logged, and nothing after the throwing step runs.
            UnityEngine.Debug.Log(e.ToString());
            UnityEngine.Debug.Log(e.StackTrace);
        }
    }

    /// <summary>
    /// Steps back one unit graph page, stopping at 0. The sound plays and the graph is redrawn only
    /// when the index actually changes.
    /// </summary>
    public void OnButton_UnitLeft()
    {
        if (m_Unit_Select_Index > 0)
        {
            SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
            m_Unit_Select_Index--;

            SetUnitData();
        }
    }

    public void OnButton_UnitRight()
    {
        // Stops at 2, matching the three unit pages that SetUnitData draws.
        if (m_Unit_Select_Index < 2)
        {
            SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
            m_Unit_Select_Index++;
            
            SetUnitData();
        }
    }

    void SetUnitGraph(int[] data, bool roundUp = true)
    {
        // Draws 2 * unitSlot bars, the first unitSlot from the player's slots and the rest from
        // the enemy's, so data must hold at least that many values. A negative entry marks its
        // side's highlighted slot and is drawn by its absolute value; if a side has several, the
        // last one is highlighted.
        int maxValue = 0;

        int leftSelected = -1;
        int rightSelected = -1;

        int[] values = new int[unitSlot * 2];
        for (int i = 0; i < unitSlot * 2; i++)
        {
            if (data[i] < 0)
            {
                if (i < unitSlot)
                    leftSelected = i;
                else
                    rightSelected = i;

                // A marked entry of -40 is shown and scaled as 40.
                values[i] = -data[i];
            }
            else
                values[i] = data[i];

            m_Label_Num_u[i].text = values[i].ToString();
            if (values[i] > maxValue)
                maxValue = values[i];
        }
        if (roundUp)
        {
            // Rounding raises the axis maximum to the next multiple of 100 strictly above the
            // largest value: 250 becomes 300, 300 becomes 400, and 0 becomes 100.
            maxValue = (maxValue / 100 + 1) * 100;
        }
        m_Label_Num_Max_u.text = maxValue.ToString();

        for (int i = 0; i < unitSlot * 2; i++)
        {
            // Bars reach 325 at the axis maximum: value 150 against maximum 300 gives 162 by
            // integer division. With rounding off and every value 0, maxValue stays 0, so each
            // height stays 0 until the clamp below.
            int height = 0;
            if (maxValue != 0)
                height = 325 * values[i] / maxValue;

            // The bar is first reset to height 10, the same height its tween starts from.
            m_Sprite_Graph_u[i].height = 10;

            // Short bars place the label relative to the bar top, treating heights under 10 as 10;
            // height 5 becomes 10, giving anchors 10 and -15. Bars of 25 and up use the fixed
            // anchors -5 and -30.
            if (height < 25)
            {
                if (height < 10)
                    height = 10;
                m_Label_Num_u[i].topAnchor.absolute = 20 - height;
                m_Label_Num_u[i].bottomAnchor.absolute = -25 + (20 - height);
            }
            else
            {
                m_Label_Num_u[i].topAnchor.absolute = -5;
                m_Label_Num_u[i].bottomAnchor.absolute = -30;
            }

            // A zero value gets depth 0, no tween, and the zero marker in place of its label. A
            // non-zero value hides the marker and tweens its bar from 10 up to its height after
            // m_DelayTime, over 0.3 seconds.
            if (values[i] == 0)
            {
                m_Sprite_Graph_u[i].depth = 0;
                m_TweenHeight_Unit[i].enabled = false;
                m_Graph_u0[i].SetActive(true);
                m_Label_Num_u[i].gameObject.SetActive(false);
            }
            else
            {
                m_Graph_u0[i].SetActive(false);
                m_Label_Num_u[i].gameObject.SetActive(true);
                m_Sprite_Graph_u[i].depth = 27;
                m_TweenHeight_Unit[i].enabled = true;
                m_TweenHeight_Unit[i].from = 10;
                m_TweenHeight_Unit[i].to = height;
                m_TweenHeight_Unit[i].delay = m_DelayTime;
                m_TweenHeight_Unit[i].duration = 0.3f;
                m_TweenHeight_Unit[i].ResetToBeginning();
                m_TweenHeight_Unit[i].PlayForward();
            }
        }

        // The highlighted player slot is drawn Graph_Green and the others Graph_Blue; the
        // highlighted enemy slot is Graph_Green and the others Graph_Red. With no negative entries
        // both selections stay -1, so no bar is green.
        for (int i = 0; i < unitSlot; i++)
        {
            if (i == leftSelected)
            {
                m_Sprite_Graph_u[i].spriteName = "Graph_Green";
            }
            else
            {
                m_Sprite_Graph_u[i].spriteName = "Graph_Blue";
            }
            if (i + unitSlot == rightSelected)
            {
                m_Sprite_Graph_u[i + unitSlot].spriteName = "Graph_Green";
            }
            else
            {
                m_Sprite_Graph_u[i + unitSlot].spriteName = "Graph_Red";
            }
        }
    }

    void SetUnitData()
    {
        // Shows only the current page's indicator, then draws that page from m_ResultData if set,
        // else from m_SaveData. Page 0 is uSummoned without axis rounding, so the largest count
        // fills the full height. Pages 1 (uDmg) and 2 (uDmged) round the axis. Any other index
        // only logs.
        for (int i = 0; i < 3; i++)
        {
            m_Unit_Page_Select[i].SetActive(false);
        }
        m_Unit_Page_Select[m_Unit_Select_Index].SetActive(true);

        if (m_ResultData != null)
        {
            switch (m_Unit_Select_Index)
            {
                case 0:
                    m_Label_Tab_Unit.text = LocalizationManager.Instance.GetTextValue(2212, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    SetUnitGraph(m_ResultData.uSummoned, false);
                    break;
                case 1:
                    m_Label_Tab_Unit.text = LocalizationManager.Instance.GetTextValue(2207, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    SetUnitGraph(m_ResultData.uDmg);
                    break;
                case 2:
                    m_Label_Tab_Unit.text = LocalizationManager.Instance.GetTextValue(2208, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    SetUnitGraph(m_ResultData.uDmged);
                    break;
                default:
                    UnityEngine.Debug.Log("what??");
                    break;
            }
        }
        else if (m_SaveData != null)
        {
            switch (m_Unit_Select_Index)
            {
                case 0:
                    m_Label_Tab_Unit.text = LocalizationManager.Instance.GetTextValue(2212, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    SetUnitGraph(m_SaveData.uSummoned, false);
                    break;
                case 1:
                    m_Label_Tab_Unit.text = LocalizationManager.Instance.GetTextValue(2207, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    SetUnitGraph(m_SaveData.uDmg);
                    break;
                case 2:
                    m_Label_Tab_Unit.text = LocalizationManager.Instance.GetTextValue(2208, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    SetUnitGraph(m_SaveData.uDmged);
                    break;
                default:
                    UnityEngine.Debug.Log("what??");
                    break;
            }
        }
    }

    public void OnButton_HeroLeft()
    {
        // Steps back one hero graph page, stopping at 0; sound and redraw happen only when the
        // index changes.
        if (m_Hero_Select_Index > 0)
        {
            SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
            m_Hero_Select_Index--;

            SetHeroData();
        }
    }

    public void OnButton_HeroRight()
    {
        // Hero pages run from 0 to 3, one more than the unit pages, because SetHeroData also draws
        // a kill page.
        if (m_Hero_Select_Index < 3)
        {
            SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
            m_Hero_Select_Index++;

            SetHeroData();
        }
    }

    void SetHeroGraph(int[] data, bool roundUp = true)
    {
        // Draws six hero bars, player heroes at 0 to 2 and enemy heroes at 3 to 5, so data needs
        // at least six values. Scaling, rounding and zero handling match SetUnitGraph, but values
        // are drawn as given with no highlight, and short-bar label bottoms use -22 and -27
        // instead of -25 and -30.
        int maxValue = 0;

        for (int i = 0; i < 6; i++)
        {
            m_Label_Num[i].text = data[i].ToString();
            if (data[i] > maxValue)
                maxValue = data[i];
        }
        if (roundUp)
        {
            // A largest hero value of 1234 gives an axis maximum of 1300.
            maxValue = (maxValue / 100 + 1) * 100;
        }
        m_Label_Num_Max.text = maxValue.ToString();

        for (int i = 0; i < 6; i++)
        {
            int height = 0;
            // A value of 1234 against 1300 gives a bar 325 * 1234 / 1300 = 308 high.
            if (maxValue != 0)
                height = 325 * data[i] / maxValue;

            m_Sprite_Graph[i].height = 10;

            if (height < 25)
            {
                if (height < 10)
                    height = 10;
                m_Label_Num[i].topAnchor.absolute = 20 - height;
                m_Label_Num[i].bottomAnchor.absolute = -22 + (20 - height);
            }
            else
            {
                m_Label_Num[i].topAnchor.absolute = -5;
                m_Label_Num[i].bottomAnchor.absolute = -27;
            }

            if (data[i] == 0)
            {
                m_Sprite_Graph[i].depth = 0;
                m_TweenHeight_Hero[i].enabled = false;
                m_Graph_h0[i].SetActive(true);
                m_Label_Num[i].gameObject.SetActive(false);
            }
            else
            {
                m_Graph_h0[i].SetActive(false);
                m_Label_Num[i].gameObject.SetActive(true);
                m_Sprite_Graph[i].depth = 27;
                m_TweenHeight_Hero[i].enabled = true;
                m_TweenHeight_Hero[i].from = 10;
                m_TweenHeight_Hero[i].to = height;
                m_TweenHeight_Hero[i].delay = m_DelayTime;
                m_TweenHeight_Hero[i].duration = 0.3f;
                m_TweenHeight_Hero[i].ResetToBeginning();
                m_TweenHeight_Hero[i].PlayForward();
            }
        }
    }

    void SetHeroData()
    {
        // Pages 0 (hDmg), 1 (hDmged) and 2 (hHealed) round the axis; page 3 draws kills without
        // rounding. Like SetUnitData, it uses m_ResultData when set and falls back to m_SaveData.
        for (int i = 0; i < 4; i++)
        {
            m_Hero_Page_Select[i].SetActive(false);
        }
        m_Hero_Page_Select[m_Hero_Select_Index].SetActive(true);

        if (m_ResultData != null)
        {
            switch (m_Hero_Select_Index)
            {
                case 0:
                    m_Label_Tab_Hero.text = LocalizationManager.Instance.GetTextValue(2207, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    SetHeroGraph(m_ResultData.hDmg);
                    break;
                case 1:
                    m_Label_Tab_Hero.text = LocalizationManager.Instance.GetTextValue(2208, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    SetHeroGraph(m_ResultData.hDmged);
                    break;
                case 2:
                    m_Label_Tab_Hero.text = LocalizationManager.Instance.GetTextValue(2216, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    SetHeroGraph(m_ResultData.hHealed);
                    break;
                case 3:
                    m_Label_Tab_Hero.text = LocalizationManager.Instance.GetTextValue(2211, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    // killInfo rows follow the combined layout: the player's heroes are rows 0 to
                    // 2 and the enemy's heroes are rows 3 + unitSlot to 5 + unitSlot, which is
                    // rows 8 to 10 with unitSlot 5. Only column 0 is read.
                    int[] i_kill = new int[6];
                    for (int i = 0; i < 3; ++i)
                    {
                        i_kill[i] = m_ResultData.killInfo[i, 0];
                        i_kill[i + 3] = m_ResultData.killInfo[i + 3 + unitSlot, 0];
                    }
                    SetHeroGraph(i_kill, false);
                    break;
                default:
                    UnityEngine.Debug.Log("what??");
                    break;
            }
        }
        else if (m_SaveData != null)
        {
            switch (m_Hero_Select_Index)
            {
                case 0:
                    m_Label_Tab_Hero.text = LocalizationManager.Instance.GetTextValue(2207, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    SetHeroGraph(m_SaveData.hDmg);
                    break;
                case 1:
                    m_Label_Tab_Hero.text = LocalizationManager.Instance.GetTextValue(2208, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    SetHeroGraph(m_SaveData.hDmged);
                    break;
                case 2:
                    m_Label_Tab_Hero.text = LocalizationManager.Instance.GetTextValue(2216, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    SetHeroGraph(m_SaveData.hHealed);
                    break;
                case 3:
                    m_Label_Tab_Hero.text = LocalizationManager.Instance.GetTextValue(2211, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                    // Same row mapping as the live case, with the unitSlot taken from the loaded
                    // record.
                    int[] i_kill = new int[6];
                    for (int i = 0; i < 3; ++i)
                    {
                        i_kill[i] = m_SaveData.killInfo[i, 0];
                        i_kill[i + 3] = m_SaveData.killInfo[i + 3 + unitSlot, 0];
                    }
                    SetHeroGraph(i_kill, false);
                    break;
                default:
                    UnityEngine.Debug.Log("what??");
                    break;
            }
        }
    }
    /////////////////////////////////////////////////////////////////////
    // OnClickEvent Method
    /////////////////////////////////////////////////////////////////////

    public void OnButton_Group1()
    {
        // Switches to the info tab without redrawing anything, because SetData filled that tab
        // already.
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

        m_Select_Index = 0;
        m_Hero.SetActive(false);
        m_Unit.SetActive(false);
        m_Info.SetActive(true);
        m_Group_Menu[0].SetActive(true);
        m_Group_Menu[1].SetActive(false);
        m_Group_Menu[2].SetActive(false);
    }

    public void OnButton_Group2()
    {
        // Switches to the hero tab and redraws its current page, which restarts that page's bar
        // tweens.
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

        m_Select_Index = 1;
        m_Info.SetActive(false);
        m_Unit.SetActive(false);
        m_Hero.SetActive(true);

        SetHeroData();

        m_Group_Menu[1].SetActive(true);
        m_Group_Menu[0].SetActive(false);
        m_Group_Menu[2].SetActive(false);
    }

    public void OnButton_Group3()
    {
        // Switches to the unit tab and redraws its current page, which restarts that page's bar
        // tweens.
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

        m_Select_Index = 2;
        m_Info.SetActive(false);
        m_Hero.SetActive(false);
        m_Unit.SetActive(true);

        SetUnitData();

        m_Group_Menu[2].SetActive(true);
        m_Group_Menu[0].SetActive(false);
        m_Group_Menu[1].SetActive(false);
    }

    public void OnButton_Close()
    {
        // If the score panel is visible, OnButtonClose is called. Otherwise a cancel sound plays
        // and only the background and outside area are hidden; the panel's own visibility is not
        // changed.
        if (UI.IsVisiblePanel<UIPanel_Score>())
        {
            OnButtonClose();
        }
        else
        {
            SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Cancel);

            m_BackGround.SetActive(false);
            m_OutSide.SetActive(false);
        }
    }

    public void SetData(PVPResultSaveData data)
    {
        // Shows the panel if it is hidden and fills it from a stored record instead of the live
        // game; no GameWorld or DataManager data is read here. m_ResultData is cleared and
        // m_SaveData set before anything else, because the graph builders check m_ResultData
        // first.
        if (!IsVisible())
        {
            SetVisible(true);
        }

        // The AI name labels are emptied because this path writes only the normal ID labels.
        m_Label_PlayerID_ai.text = string.Empty;
        m_Label_EnemyID_ai.text = string.Empty;
        m_ResultData = null;
        m_SaveData = data;
        // Opened from the history in the lobby (no GameWorld, so 5 from OnAwake): the record's own slot count.
        unitSlot = data.uDmg.Length / 2;

        m_BackGround.SetActive(true);
        m_OutSide.SetActive(true);

        m_Hero_Select_Index = 0;
        m_Unit_Select_Index = 0;

        try
        {
            m_Select_Index = 0;

            m_Hero.SetActive(false);
            m_Unit.SetActive(false);
            m_Info.SetActive(true);
            m_Group_Menu[0].SetActive(true);
            m_Group_Menu[1].SetActive(false);
            m_Group_Menu[2].SetActive(false);
            // The win flag and both point changes come from the record and are computed as in the
            // live path; for example, 1480 now and 1500 before gives -20.
            bool bWinResult = m_SaveData.win;

            int nMyPoint = 0;
            int nEnemyPoint = 0;
            nMyPoint = m_SaveData.m_PlayerScore - m_SaveData.m_PlayerOldScore;
            nEnemyPoint = m_SaveData.m_EnemyScore - m_SaveData.m_EnemyOldScore;

            // Result
            if (bWinResult == true)
            {
                // Ranking labels use the same format and color tags as the live path, with the
                // record's scores.
                m_Object_Win.SetActive(true);
                m_Object_Lose.SetActive(false);
                m_Enemy_Win.SetActive(false);
                m_Enemy_Lose.SetActive(true);
                m_Label_PlayerRanking.text = string.Format("{0} [FFD200FF](+{1})", m_SaveData.m_PlayerScore, nMyPoint);
                m_Label_EnemyRanking.text = string.Format("{0} [DE0000FF]({1})", m_SaveData.m_EnemyScore, nEnemyPoint);
            }
            else
            {
                m_Object_Win.SetActive(false);
                m_Object_Lose.SetActive(true);
                m_Enemy_Win.SetActive(true);
                m_Enemy_Lose.SetActive(false);
                m_Label_EnemyRanking.text = string.Format("{0} [FFD200FF](+{1})", m_SaveData.m_EnemyScore, nEnemyPoint);
                m_Label_PlayerRanking.text = string.Format("{0} [DE0000FF]({1})", m_SaveData.m_PlayerScore, nMyPoint);
            }

            // Player
            // Rank
            if (ResourceManager.Get().m_UseAssetBundle)
            {
                // Grade 0 in the record selects Challenge_Class_1, the same one-based naming as
                // the live path.
                string strRank = string.Format("Challenge_Class_{0}", m_SaveData.m_PlayerGrade + 1);
                m_Sprite_Player_Rank.spriteName = strRank;
                string strEnemyRank = string.Format("Challenge_Class_{0}", m_SaveData.m_EnemyGrade + 1);
                m_Sprite_Enemy_Rank.spriteName = strEnemyRank;
            }
            else
            {
                string strRank = string.Format("Challenge_Class_{0}", m_SaveData.m_PlayerGrade + 1);
                m_Sprite_Player_Rank.spriteName = strRank;
                string strEnemyRank = string.Format("Challenge_Class_{0}", m_SaveData.m_EnemyGrade + 1);
                m_Sprite_Enemy_Rank.spriteName = strEnemyRank;
            }

            m_Sprite_Player_Icon.spriteName = CommonDefine.UI.GetPictureName(m_SaveData.m_PlayerIconNumber);
            m_Sprite_Enemy_Icon.spriteName = CommonDefine.UI.GetPictureName(m_SaveData.m_EnemyIconNumber);
            m_Sprite_Player_Nation.spriteName = CommonDefine.UI.GetNationName(m_SaveData.m_PlayerIconNation);
            m_Sprite_Enemy_Nation.spriteName = CommonDefine.UI.GetNationName(m_SaveData.m_EnemyIconNation);

            m_Label_PlayerID.text = m_SaveData.m_PlayerName;
            m_Label_EnemyID.text = m_SaveData.m_EnemyName;

            /////////////////////////////////////////////////////////
            // Info
            /////////////////////////////////////////////////////////

            // Top Section
            m_Label_MyTotalDamage.text = m_SaveData.GetTotalDmg(true).ToString();
            m_Label_EnemyTotalDamage.text = m_SaveData.GetTotalDmg(false).ToString();
            m_Label_MyTotalHeal.text = m_SaveData.GetTotalHealed(true).ToString();
            m_Label_EnemyTotalHeal.text = m_SaveData.GetTotalHealed(false).ToString();

            int iHeroIndex;
            bool bIsHero;
            int iMyKillHero, iMySummonUnit;
            // The same statistic lookups as the live path, answered from the record's stored data.
            int iMyMaxDamage = m_SaveData.GetMaxDmg(true, out iHeroIndex, out bIsHero);
            int iMyMaxKilled = m_SaveData.GetMostKilled(true, out iMyKillHero);
            int iMyMaxSummon = m_SaveData.GetMostSummoned(true, out iMySummonUnit);

            m_Label_MyMaxDamage.text = iMyMaxDamage >= 10000 ? (iMyMaxDamage / 1000).ToString() + "k" : iMyMaxDamage.ToString();
            m_Label_MyMaxKill.text = iMyMaxKilled.ToString();
            m_Label_MyMaxSummon.text = iMyMaxSummon.ToString();

            int iEnemyHeroIndex;
            bool bEnemyIsHero;
            int iEnemyKillHero, iEnemyKillUnit, iEnemySummonUnit;
            int iEnemyMaxDamage = m_SaveData.GetMaxDmg(false, out iEnemyHeroIndex, out bEnemyIsHero);
            iEnemyKillUnit = m_SaveData.GetMostKilled(false, out iEnemyKillHero);
            int iEnemyMaxSummon = m_SaveData.GetMostSummoned(false, out iEnemySummonUnit);

            m_Label_EnemyMaxDamage.text = iEnemyMaxDamage >= 10000 ? (iEnemyMaxDamage / 1000).ToString() + "k" : iEnemyMaxDamage.ToString();
            m_Label_EnemyMaxKill.text = iEnemyKillUnit.ToString();
            m_Label_EnemyMaxSummon.text = iEnemyMaxSummon.ToString();

            // Decks come from the record, so portraits, averages and icons reflect the decks saved
            // with it.
            InGameDeckData myDeck = m_SaveData.myDeck;
            InGameDeckData enemDeck = m_SaveData.enemyDeck;

            if (iMyMaxDamage == 0)
                m_MyMaxDamage_Frame.SetActive(false);
            else
            {
                m_MyMaxDamage_Frame.SetActive(true);
                if (bIsHero == true)
                    m_Sprite_MyMaxDamage.spriteName = "Square_" + myDeck.m_listHero[iHeroIndex].GetModelName();
                else
                    m_Sprite_MyMaxDamage.spriteName = myDeck.m_listUnit[iHeroIndex].GetModelName();
            }
            if (iEnemyMaxDamage == 0)
                m_EnemyMaxDamage_Frame.SetActive(false);
            else
            {
                m_EnemyMaxDamage_Frame.SetActive(true);
                if (bEnemyIsHero == true)
                    m_Sprite_EnemyMaxDamage.spriteName = "Square_" + enemDeck.m_listHero[iEnemyHeroIndex].GetModelName();
                else
                    m_Sprite_EnemyMaxDamage.spriteName = enemDeck.m_listUnit[iEnemyHeroIndex].GetModelName();
            }

            if (iMyMaxKilled == 0)
                m_MyMaxKill_Frame.SetActive(false);
            else
            {
                m_MyMaxKill_Frame.SetActive(true);
                if (iMyKillHero < 3)
                    m_Sprite_MyMaxKill.spriteName = "Square_" + myDeck.m_listHero[iMyKillHero].GetModelName();
                else
                    m_Sprite_MyMaxKill.spriteName = myDeck.m_listUnit[iMyKillHero - 3].GetModelName();
            }
            if (iEnemyKillUnit == 0)
                m_EnemyMaxKill_Frame.SetActive(false);
            else
            {
                m_EnemyMaxKill_Frame.SetActive(true);
                if (iEnemyKillHero < 3)
                    m_Sprite_EnemyMaxKill.spriteName = "Square_" + enemDeck.m_listHero[iEnemyKillHero].GetModelName();
                else
                    m_Sprite_EnemyMaxKill.spriteName = enemDeck.m_listUnit[iEnemyKillHero - 3].GetModelName();
            }

            if (iMyMaxSummon == 0)
                m_MyMaxSummon_Frame.SetActive(false);
            else
            {
                m_MyMaxSummon_Frame.SetActive(true);
                m_Sprite_MyMaxSummon.spriteName = myDeck.m_listUnit[iMySummonUnit].GetModelName();
            }
            if (iEnemyMaxSummon == 0)
                m_EnemyMaxSummon_Frame.SetActive(false);
            else
            {
                m_EnemyMaxSummon_Frame.SetActive(true);
                m_Sprite_EnemyMaxSummon.spriteName = enemDeck.m_listUnit[iEnemySummonUnit].GetModelName();
            }

            // Bottom Section
            float myUnitLevel = 0;
            float enemUnitLevel = 0;
            float myUnitCost = 0;
            float enemUnitCost = 0;
            for (int i = 0; i < myDeck.m_listUnit.Count; ++i)
            {
                myUnitLevel += myDeck.m_listUnit[i].m_nLevel;
                myUnitCost += myDeck.m_listUnit[i].GetOriginalCost();
            }
            for (int i = 0; i < enemDeck.m_listUnit.Count; ++i)
            {
                enemUnitLevel += enemDeck.m_listUnit[i].m_nLevel;
                enemUnitCost += enemDeck.m_listUnit[i].GetOriginalCost();
            }
            myUnitLevel /= myDeck.m_listUnit.Count;
            myUnitCost /= myDeck.m_listUnit.Count;
            enemUnitLevel /= enemDeck.m_listUnit.Count;
            enemUnitCost /= enemDeck.m_listUnit.Count;

            m_Label_MyUnitInfo.text = LocalizationManager.Instance.GetTextValue(2203,
                LanguageDefine.Type.Common, LanguageDefine.StringType.name) + " " + myUnitLevel.ToString("N1") + " "
                + LocalizationManager.Instance.GetTextValue(2204, LanguageDefine.Type.Common, LanguageDefine.StringType.name) + " " + myUnitCost.ToString("N1");
            m_Label_EnemyUnitInfo.text = LocalizationManager.Instance.GetTextValue(2203,
                LanguageDefine.Type.Common, LanguageDefine.StringType.name) + " " + enemUnitLevel.ToString("N1") + " "
                + LocalizationManager.Instance.GetTextValue(2204, LanguageDefine.Type.Common, LanguageDefine.StringType.name) + " " + enemUnitCost.ToString("N1");

            // Heroes
            UISprite[][] pSprite = new UISprite[3][];
            pSprite[0] = m_Player_Hero1_Limit;
            pSprite[1] = m_Player_Hero2_Limit;
            pSprite[2] = m_Player_Hero3_Limit;
            UISprite[][] eSprite = new UISprite[3][];
            eSprite[0] = m_Enemy_Hero1_Limit;
            eSprite[1] = m_Enemy_Hero2_Limit;
            eSprite[2] = m_Enemy_Hero3_Limit;

            for (int i = 0; i < 3; i++)
            {
                if (i >= myDeck.m_listHero.Count)
                {
                    Hero_Frame[i].SetActive(false);
                    m_Player_Hero_Frame_h[i].SetActive(false);
                    m_Sprite_Graph[i].gameObject.SetActive(false);
                }
                else
                {
                    // Filled slots are re-activated here, so frames and bars hidden while showing
                    // an earlier record with fewer heroes appear again.
                    Hero_Frame[i].SetActive(true);
                    m_Player_Hero_Frame_h[i].SetActive(true);
                    m_Sprite_Graph[i].gameObject.SetActive(true);
                    UnitCardData hero = myDeck.m_listHero[i];
                    string model = "Square_" + hero.GetModelName();
                    m_Player_Hero_Icon[i].spriteName = model;
                    m_Sprite_PlayerHero_Icon_h[i].spriteName = model;
                    if (m_SaveData.hdied[i] == true)
                    {
                        m_Player_Hero_Death[i].SetActive(true);
                        m_Player_Hero_Death_h[i].SetActive(true);
                    }
                    int heroLevel = (int)hero.m_lCode % 10;
                    for (int j = 0; j < heroLevel; j++)
                    {
                        pSprite[i][j].gameObject.SetActive(true);
                    }
                    for (int j = heroLevel; j < 4; j++)
                    {
                        pSprite[i][j].gameObject.SetActive(false);
                    }
                }
                if (i >= enemDeck.m_listHero.Count)
                {
                    Enemy_Frame[i].SetActive(false);
                    m_Enemy_Hero_Frame_h[i].SetActive(false);
                    m_Sprite_Graph[i + 3].gameObject.SetActive(false);
                }
                else
                {
                    // Enemy heroes are shown again the same way, with their graph bar at index i +
                    // 3.
                    Enemy_Frame[i].SetActive(true);
                    m_Enemy_Hero_Frame_h[i].SetActive(true);
                    m_Sprite_Graph[i + 3].gameObject.SetActive(true);
                    UnitCardData hero = enemDeck.m_listHero[i];
                    string model = "Square_" + hero.GetModelName();
                    m_Enemy_Hero_Icon[i].spriteName = model;
                    m_Sprite_EnemyHero_Icon_h[i].spriteName = model;
                    if (m_SaveData.hdied[i + 3] == true)
                    {
                        m_Enemy_Hero_Death[i].SetActive(true);
                        m_Enemy_Hero_Death_h[i].SetActive(true);
                    }
                    int heroLevel = (int)hero.m_lCode % 10;
                    for (int j = 0; j < heroLevel; j++)
                    {
                        eSprite[i][j].gameObject.SetActive(true);
                    }
                    for (int j = heroLevel; j < 4; j++)
                    {
                        eSprite[i][j].gameObject.SetActive(false);
                    }
                }
            }

            // Units
            for (int i = 0; i < unitSlot; i++)
            {
                // Here an empty unit slot hides its frames outright instead of swapping in the
                // empty-background sprite, and filled slots re-enable them.
                if (i >= myDeck.m_listUnit.Count)
                {
                    m_Player_Unit_Frame[i].SetActive(false);
                    m_Player_Unit_Frame_u[i].SetActive(false);
                    m_Sprite_Graph_u[i].gameObject.SetActive(false);
                }
                else
                {
                    m_Player_Unit_Frame[i].SetActive(true);
                    m_Player_Unit_Frame_u[i].SetActive(true);
                    m_Sprite_Graph_u[i].gameObject.SetActive(true);
                    UnitCardData unit = myDeck.m_listUnit[i];
                    string model = unit.GetModelName();
                    m_Player_Unit_Icon[i].spriteName = model;
                    m_Sprite_PlayerUnit_Icon_u[i].spriteName = model;
                    m_Player_Unit_Level[i].text = "Lv." + unit.m_nLevel;
                }
                if (i >= enemDeck.m_listUnit.Count)
                {
                    m_Enemy_Unit_Frame[i].SetActive(false);
                    m_Enemy_Unit_Frame_u[i].SetActive(false);
                    m_Sprite_Graph_u[i + unitSlot].gameObject.SetActive(false);
                }
                else
                {
                    m_Enemy_Unit_Frame[i].SetActive(true);
                    m_Enemy_Unit_Frame_u[i].SetActive(true);
                    m_Sprite_Graph_u[i + unitSlot].gameObject.SetActive(true);
                    UnitCardData unit = enemDeck.m_listUnit[i];
                    string model = unit.GetModelName();
                    m_Enemy_Unit_Icon[i].spriteName = model;
                    m_Sprite_EnemyUnit_Icon_u[i].spriteName = model;
                    m_Enemy_Unit_Level[i].text = "Lv." + unit.m_nLevel;
                }
            }

            // Towers
            int[,] tInfo = m_SaveData.tInfo;

            // The stored tower rows use the same layout as the live tInfo and always go to widget
            // 1 - i. Each branch also restores the visibility that the other branch may have
            // changed while showing an earlier record.
            for (int i = 0; i < 2; ++i)
            {
                if (tInfo[i, 0] <= 0)
                {
                    m_Player_Tower[1 - i].SetActive(false);
                    m_Player_Tower_HP[1 - i].SetActive(false);
                    m_Player_Tower_dTime[1 - i].gameObject.SetActive(true);
                    // Kill times are read from the data argument, the same object just stored in
                    // m_SaveData.
                    int minute = data.tKilledTime[i] / 1000 / 60;
                    int second = data.tKilledTime[i] / 1000 % 60;
                    m_Player_Tower_dTime[1 - i].text = string.Format("{0:00}:{1:00}", minute, second);
                }
                else
                {
                    m_Player_Tower[1 - i].SetActive(true);
                    m_Player_Tower_HP[1 - i].SetActive(true);
                    m_Player_Tower_dTime[1 - i].gameObject.SetActive(false);
                    m_Tween_Player_Tower[1 - i].enabled = true;
                    m_Tween_Player_Tower[1 - i].from = 2;
                    // A tower saved at 300 of 1200 HP tweens to 98 * 300 / 1200 = 24.
                    m_Tween_Player_Tower[1 - i].to = 98 * tInfo[i, 0] / tInfo[i, 1];
                    m_Tween_Player_Tower[1 - i].delay = m_DelayTime;
                    m_Tween_Player_Tower[1 - i].duration = 0.3f;
                    m_Tween_Player_Tower[1 - i].ResetToBeginning();
                    m_Tween_Player_Tower[1 - i].Play(true);
                }
                if (tInfo[i + 2, 0] <= 0)
                {
                    m_Enemy_Tower[1 - i].SetActive(false);
                    m_Enemy_Tower_HP[1 - i].SetActive(false);
                    m_Enemy_Tower_dTime[1 - i].gameObject.SetActive(true);
                    int minute = data.tKilledTime[i + 2] / 1000 / 60;
                    int second = data.tKilledTime[i + 2] / 1000 % 60;
                    m_Enemy_Tower_dTime[1 - i].text = string.Format("{0:00}:{1:00}", minute, second);
                }
                else
                {
                    m_Enemy_Tower[1 - i].SetActive(true);
                    m_Enemy_Tower_HP[1 - i].SetActive(true);
                    m_Enemy_Tower_dTime[1 - i].gameObject.SetActive(false);
                    m_Tween_Enemy_Tower[1 - i].enabled = true;
                    m_Tween_Enemy_Tower[1 - i].from = 2;
                    m_Tween_Enemy_Tower[1 - i].to = 98 * tInfo[i + 2, 0] / tInfo[i + 2, 1];
                    m_Tween_Enemy_Tower[1 - i].delay = m_DelayTime;
                    m_Tween_Enemy_Tower[1 - i].duration = 0.3f;
                    m_Tween_Enemy_Tower[1 - i].ResetToBeginning();
                    m_Tween_Enemy_Tower[1 - i].Play(true);
                }
            }

            // MVP
            int mid = m_SaveData.GetMVP(out bIsHero);
            // MVP and Fin markers use the same index layout as the live path, with unitSlot taken
            // from the record.
            int final_heroCode;
            int final_unitCode = m_SaveData.fin;
            if (bIsHero == true)
            {
                if (mid < 3)
                {
                    m_Player_Hero_MVP[mid].SetActive(true);
                    final_heroCode = mid;
                }
                else
                {
                    m_Enemy_Hero_MVP[mid - 3].SetActive(true);
                    final_heroCode = mid + unitSlot;
                }
            }
            else
            {
                if (mid < unitSlot)
                {
                    m_Player_Unit_MVP[mid].SetActive(true);
                    final_heroCode = mid + 3;
                }
                else
                {
                    m_Enemy_Unit_MVP[mid - unitSlot].SetActive(true);
                    final_heroCode = mid + 6;
                }
            }
            if (final_unitCode >= 0)
            {
                if (final_unitCode < 3 + unitSlot)
                {
                    if (final_unitCode < 3)
                    {
                        m_Player_Hero_Fin[final_unitCode].SetActive(true);
                        if (final_unitCode != final_heroCode) m_Player_Hero_Fin[final_unitCode].transform.SetPositionAndRotation(m_Player_Hero_MVP[final_unitCode].transform.position, default(Quaternion));
                    }
                    else
                    {
                        m_Player_Unit_Fin[final_unitCode - 3].SetActive(true);
                        if (final_unitCode != final_heroCode) m_Player_Unit_Fin[final_unitCode - 3].transform.SetPositionAndRotation(m_Player_Unit_MVP[final_unitCode - 3].transform.position, default(Quaternion));
                    }
                }
                else
                {
                    if (final_unitCode < 6 + unitSlot)
                    {
                        m_Enemy_Hero_Fin[final_unitCode - 3 - unitSlot].SetActive(true);
                        if (final_unitCode != final_heroCode) m_Enemy_Hero_Fin[final_unitCode - 3 - unitSlot].transform.SetPositionAndRotation(m_Enemy_Hero_MVP[final_unitCode - 3 - unitSlot].transform.position, default(Quaternion));
                    }
                    else
                    {
                        m_Enemy_Unit_Fin[final_unitCode - 6 - unitSlot].SetActive(true);
                        if (final_unitCode != final_heroCode) m_Enemy_Unit_Fin[final_unitCode - 6 - unitSlot].transform.SetPositionAndRotation(m_Enemy_Unit_MVP[final_unitCode - 6 - unitSlot].transform.position, default(Quaternion));
                    }
                }
            }
        }
        catch (Exception e)
        {
            // As in the live path, a failure is only logged and the steps after it are skipped.
            UnityEngine.Debug.Log(e.ToString());
            UnityEngine.Debug.Log(e.StackTrace);
        }

    }
}

/*
 * Drives the PVP lobby screen: it shows the player's season and daily records, grade, score and
 * hot-time state, lets the player cycle through decks, and starts matchmaking. Showing the panel
 * clears the labels and marks it for refresh. RefreshSetting then fills the values from tutorial
 * data or asks the server for the lobby data, and RecvPacketEnd writes the received PVP info into
 * the widgets. Matchmaking runs in a fixed order: OnButton_Find connects to the match server,
 * FindEndCallBack waits briefly and registers, and MatchConnectAfter swaps the buttons and opens
 * the matching panel. OnUpdate redraws the season countdown about once per second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class UIPanel_PVPBattleLobby : UI_Panel
{
    public UILabel m_Label_SeasonWin;   // 시즌 승리
    public UILabel m_Label_DailyWin;    // 데일리 승리
    public UILabel m_Label_HonorPoint;  // 명예 점수
    public UILabel m_Label_DailyPoint;  // 데일리 보상 점수
    public GameObject m_Group_ContinuousWin;    // 연속승리 그룹
    public UILabel m_Label_ContinuousWin;  // 연속승리
    public UITexture m_Texture_Class;    // 현재 등급 이미지

    public UILabel m_Label_Season_Time;  // 시즌 남은 시간
    public UILabel m_Label_RankingClass;    // 랭킹 등급 표시
    public UILabel m_Label_BestScore;    // 최대 승점
    public UILabel m_Label_Score;        // 승점
    public UILabel m_Label_RankingScore_Next;    // 다음 등급까지 필요한 승점

    public GameObject m_Button_Start;
    public GameObject m_Button_Searching;
    public GameObject m_Group_HotTime;
    public GameObject m_Group_HotTime_Daily;

    public GameObject m_Group_Class; // 랭킹 등급 그룹

    public UISlot_DeckHero m_SlotDeckHero;

    public GameObject m_Flag_Effect;

    /// <summary>
    /// Zero-based index of the deck shown in the slot. The user data stores the used deck
    /// one-based, so it is converted with minus one on read and plus one on write.
    /// </summary>
    int m_DeckEditIndex;

    /// <summary>
    /// Gate for RefreshSetting: it is false right after OnEnable and true once OnInvalidate has
    /// run, so refresh work happens only after an invalidate.
    /// </summary>
    bool m_isInvalidateState = false;

    /// <summary>
    /// Holds the callback handed to the match server connect. It is rebuilt on every Find press, so
    /// only the latest request's delegate is kept.
    /// </summary>
    EventDelegate m_networkCallBack = null;

    protected override void OnAwake()
    {
        UI.AddPanel(this);
        // Both fade durations are zero.
        EnableFade(0.0f, 0.0f);

        // 튜토리얼 체크
        if (TutorialManager.Get() != null && TutorialManager.Get().isPlay() == true)
        {
            // During the tutorial the grade group is forced visible from the start, even before
            // any grade data has been read.
            m_Group_Class.SetActive(true);
        }
    }

    void OnEnable()
    {
        // Clearing the flag first means the panel shows nothing stale: RefreshSetting stays a
        // no-op until OnInvalidate sets the flag again.
        m_isInvalidateState = false;
        ResetSetting();
        Invalidate();
    }

    protected override void OnInvalidate()
    {
        m_isInvalidateState = true;
        // The flag is set even while hidden, so a later RefreshSetting call can still do the work
        // once the panel is visible.
        if (IsVisible())
        {
            RefreshSetting();
        }
    }

    void ResetSetting()
    {
        m_Label_SeasonWin.text = string.Empty;
        m_Label_DailyWin.text = string.Empty;
        m_Label_HonorPoint.text = string.Empty;
        m_Label_DailyPoint.text = string.Empty;
        m_Label_BestScore.text = string.Empty;
        m_Label_Score.text = string.Empty;
        m_Label_ContinuousWin.text = string.Empty;
        // The win-streak group is hidden until RecvPacketEnd decides whether the streak is long
        // enough to show.
        m_Group_ContinuousWin.SetActive(false);
    }

    //-----------------------------------------------------------------------------------------
    // 화면갱신
    public void RefreshSetting()
    {
        if (m_isInvalidateState == false)
        {
            return;
        }

        // Converts the one-based used deck to the zero-based slot index, for example deck 1
        // becomes index 0.
        m_DeckEditIndex = DataManager.Instance.m_RecvUserData.m_nUsedDeck - 1;

        if (m_SlotDeckHero != null)
        {
            // The refresh runs inside the callback, so the deck is redrawn only after
            // SetData_DeckHero has finished preparing the slot.
            m_SlotDeckHero.SetData_DeckHero(() =>
            {
                m_SlotDeckHero.Refresh_DeckHero(m_DeckEditIndex);
            });
        }

        // 튜토리얼 체크
        if (TutorialManager.Get().isPlay())
        {
            // Tutorial mode never contacts the server. Canned PVP info is stored in the shared
            // data and RecvPacketEnd is called directly to draw it.
            PvpInfo info = PvpInfo.SetTutorial();
            DataManager.Instance.m_RecvPvpInfo.SetData(info);
            RecvPacketEnd();
        }
        else
        {
            // Outside the tutorial, the labels stay blank from ResetSetting until RecvPacketEnd
            // runs with the lobby response.
            WebPacketManager.Instance.Send_Packet_PVP_Lobby();
        }

        // Defaults to the idle Start button. The matching-panel check below switches back to
        // Searching if a search is still open.
        m_Button_Start.SetActive(true);
        m_Button_Searching.SetActive(false);
        

        SetOnFlagEffect();


        UI.GetPanel<UIPanel_PVPBattleMatching>((panel) => 
        {
            if (panel != null && panel.IsVisible() == true)
            {
                m_Button_Start.SetActive(false);
                m_Button_Searching.SetActive(true);
                // Puts the matching panel one depth above this panel so it draws on top of the
                // lobby.
                panel.SetPanelChange_Main(GetComponent<UIPanel>().depth + 1);
                panel.SetMove_In(false);
            }
        });
    }

    //--------------------------------------------------------------------------
    // 패킷 받은 정보 표기
    public void RecvPacketEnd()
    {
        int nSeasonWin = DataManager.Instance.m_RecvPvpInfo.m_nSeasonWin;
        int nGrade = DataManager.Instance.m_RecvPvpInfo.m_nGrade;

        m_Label_SeasonWin.text = string.Format(LocalizationManager.Instance.GetTextValue(482), nSeasonWin);
        m_Label_DailyWin.text = DataManager.Instance.m_RecvPvpInfo.m_nDailyWinCnt.ToString();   // 일일 승리
        m_Label_HonorPoint.text = DataManager.Instance.m_RecvPvpInfo.m_nHonor.ToString();  // 명예점수
        m_Label_BestScore.text = DataManager.Instance.m_RecvPvpInfo.m_nBestScore.ToString();   // 최대 승점
        m_Label_Score.text = DataManager.Instance.m_RecvPvpInfo.m_nWinPoint.ToString();   // 승점

        // The table grade is offset by one for display; grade 0 is looked up as 1.
        m_Label_RankingClass.text = CommonDefine.UI.GetPVPRankingGrade(nGrade+1);

        // 연속승리 보여줄지 체크
        if (DataManager.Instance.m_RecvPvpInfo.m_nContinuousWin <= 1)
        {
            m_Group_ContinuousWin.SetActive(false);
        }
        else
        {
            m_Group_ContinuousWin.SetActive(true);
            m_Label_ContinuousWin.text = string.Format(LocalizationManager.Instance.GetTextValue(370), DataManager.Instance.m_RecvPvpInfo.m_nContinuousWin.ToString());
        }

        // 시즌 종료 시간
        m_Label_Season_Time.text = LocalizationManager.Instance.GetTextValue(379) + DataManager.Instance.m_RecvUserData.GetSeasonEndTime();

        // 튜토리얼 체크
        if (TutorialManager.Get() != null && TutorialManager.Get().isPlay() == true)
        {
            // The season countdown is hidden in the tutorial. OnUpdate checks activeSelf, so this
            // also stops the per-second refresh.
            m_Label_Season_Time.gameObject.SetActive(false);
        }
        else
        {
            m_Label_Season_Time.gameObject.SetActive(true);
        }

        // 다음 랭킹 보여줄 승점 체크
        m_Label_RankingScore_Next.text = string.Format(LocalizationManager.Instance.GetTextValue(377), 0);

        // Fallback daily honor cap used in the daily point label when the grade lookup fails.
        long nRankingMax = 500;
        pvpInfo infoData = null;
        if (TableManager.Get().m_PVPInfoTable.GetData(nGrade, out infoData))
        {
            nRankingMax = infoData.HonorMax;

            // A maxWp of zero or less means there is no next grade to reach, so the label is
            // cleared.
            if (infoData.maxWp <= 0)
            {
                m_Label_RankingScore_Next.text = string.Empty;
            }
            else
            {
                // Points still needed to pass the grade's top score. For example, maxWp 999 and
                // 950 win points give 999 + 1 - 950 = 50.
                int nNextScore = (int)infoData.maxWp + 1 - DataManager.Instance.m_RecvPvpInfo.m_nWinPoint;
                m_Label_RankingScore_Next.text = string.Format(LocalizationManager.Instance.GetTextValue(377), nNextScore);
            }
        }

        // 이벤트 타입
        if (DataManager.Instance.m_HotTimeInfoData.CheckHotTime_PVPHonor() || DataManager.Instance.m_HotTimeInfoData.CheckHotTime_PVPWinBonus())
        {
            // Honor hot time takes priority over the win bonus. It records type 1 and shows the
            // daily group with a +50 bonus next to the daily honor and its cap.
            if (DataManager.Instance.m_HotTimeInfoData.CheckHotTime_PVPHonor() == true)
            {
                DataManager.Instance.m_HotTimeInfoData.SetPVPHotTimeType(1);
                m_Group_HotTime_Daily.SetActive(true);
                m_Label_DailyPoint.text = string.Format("{0} / {1} [73d708]+ {2}[-]", DataManager.Instance.m_RecvPvpInfo.m_nHonorDaily, nRankingMax,50);
            }
            else if (DataManager.Instance.m_HotTimeInfoData.CheckHotTime_PVPWinBonus() == true)
            {
                // A win-bonus hot time records type 2 and hides the daily group. The label then
                // shows only daily honor against the cap.
                DataManager.Instance.m_HotTimeInfoData.SetPVPHotTimeType(2);
                m_Group_HotTime_Daily.SetActive(false);
                m_Label_DailyPoint.text = string.Format("{0} / [-]{1}[-]", DataManager.Instance.m_RecvPvpInfo.m_nHonorDaily, nRankingMax);
            }
            else
            {
                DataManager.Instance.m_HotTimeInfoData.SetPVPHotTimeType(0);
                m_Group_HotTime_Daily.SetActive(false);
                m_Label_DailyPoint.text = string.Format("{0} / [-]{1}[-]", DataManager.Instance.m_RecvPvpInfo.m_nHonorDaily, nRankingMax);
            }
            m_Group_HotTime.SetActive(true);
        }
        else
        {
            // With no hot time, both groups are hidden and type 0 is stored, so other readers of
            // the hot-time data see no active event.
            m_Group_HotTime_Daily.SetActive(false);
            m_Group_HotTime.SetActive(false);
            DataManager.Instance.m_HotTimeInfoData.SetPVPHotTimeType(0);
            m_Label_DailyPoint.text = string.Format("{0} / [-]{1}[-]", DataManager.Instance.m_RecvPvpInfo.m_nHonorDaily, nRankingMax);
        }

        // PVP 진입을 할 수 있으니 그룹을 넣어두자.
        if (nGrade > 0)
        {
            m_Group_Class.SetActive(true);
        }
        else
        {
            m_Group_Class.SetActive(false);

            // 튜토리얼 체크
            if (TutorialManager.Get() != null && TutorialManager.Get().isPlay() == true)
            {
                m_Group_Class.SetActive(true);
            }
            else
                m_Group_Class.SetActive(false);
        }

        // 현재 랭킹 이미지 변경
        if (ResourceManager.Get().m_UseAssetBundle)
        {
            // The image name uses the same plus-one offset as the grade text, so grade 0 loads
            // Challenge_Class_1.
            string strImgName = string.Format("Challenge_Class_{0}", nGrade + 1);
            AssetBundleManager.LoadTexture(strImgName, delegate (Texture tex)
            {
                // The texture is set when the asset-bundle load calls back, which can happen after
                // this method returns.
                m_Texture_Class.mainTexture = tex;
            });
        }
        else
        {
            string strPath = string.Format("Texture/Texture/Challenge_Class_{0}", nGrade + 1);
            // The direct Resources path loads right away. If the asset is missing, the cast gives
            // null and the texture is cleared.
            Texture tex = Resources.Load(strPath) as Texture;
            m_Texture_Class.mainTexture = tex;
        }

        // PVP 등급 달성 이벤트 전송 <Bronze III , Silver III , Gold III , Master>
        switch (nGrade)
        {
            case 1:
                if (AdJustManager.Get() != null)
                    AdJustManager.Get().SetEventDic("Rank_Bronze III", 0);
                break;
            case 4:
                if (AdJustManager.Get() != null)
                    AdJustManager.Get().SetEventDic("Rank_Silver III", 0);
                break;
            case 7:
                if (AdJustManager.Get() != null)
                    AdJustManager.Get().SetEventDic("Rank_Gold III", 0);
                break;
            case 10:
                if (AdJustManager.Get() != null)
                    AdJustManager.Get().SetEventDic("Rank_Master", 0);
                break;
        }
    }

    //---------------------------------------------------------------
    // 매칭 취소 
    public void Searching_Cancel()
    {
        m_Button_Start.SetActive(true);
        m_Button_Searching.SetActive(false);
    }

    //---------------------------------------------------------------
    // 덱 이전
    public void OnButton_DeckPrev()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
        // Decks cannot change while the matching panel is visible. A message box explains this and
        // the index is left as it is.
        if (UI.IsVisiblePanel<UIPanel_PVPBattleMatching>() == true)
        {
            UI.OpenMessageBox(10000, 20098);
            return;
        }

        m_DeckEditIndex--;

        // Stepping below the first deck clamps back to 0 and returns without redrawing or saving.
        // For example, index 0 becomes -1 and is reset to 0.
        if (m_DeckEditIndex < 0)
        {
            m_DeckEditIndex = 0;
            return;
        }

        if (m_SlotDeckHero != null)
        {
            m_SlotDeckHero.Refresh_DeckHero(m_DeckEditIndex);
        }

        // 유저정보에 선택중인 덱넘버 교체
        DataManager.Instance.m_RecvUserData.SetChangeUserUseDeck(m_DeckEditIndex + 1);
    }

    //---------------------------------------------------------------
    // 덱 다음
    public void OnButton_DeckNext()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
        if (UI.IsVisiblePanel<UIPanel_PVPBattleMatching>() == true)
        {
            UI.OpenMessageBox(10000, 20098);
            return;
        }

        m_DeckEditIndex++;

        // Stepping past the last deck clamps to count minus one and returns. For example, with 3
        // decks, index 2 becomes 3 and is reset to 2. If there are 0 decks, the index becomes -1.
        if (m_DeckEditIndex >= DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfoCount())
        {
            m_DeckEditIndex = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfoCount() - 1;
            return;
        }

        if (m_SlotDeckHero != null)
        {
            m_SlotDeckHero.Refresh_DeckHero(m_DeckEditIndex);
        }

        // 유저정보에 선택중인 덱넘버 교체
        DataManager.Instance.m_RecvUserData.SetChangeUserUseDeck(m_DeckEditIndex + 1);
    }

    public void OnButton_DeckInfo()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
        UI.SetVisiblePanel<UIPanel_DeckInfo>(true);
    }


    //-----------------------------------
    // 보상 깃발 UI 활성화 유무
    public void SetOnFlagEffect()
    {
        // The flag effect is turned on at every refresh and turned off once the honor shop opens.
        m_Flag_Effect.SetActive(true);
    }

    //---------------------------------------------------------------
    // PVP 상점으로 이동
    public void OnButton_PvpShop()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
        UI.SetVisiblePanel<UIPanel_Shop>(true, (panel) =>
        {
            if (panel != null)
            {
                // The flag is cleared only when the shop panel actually came back non-null.
                m_Flag_Effect.SetActive(false);
                panel.OpenHonorShop(true);
            }
        });
    }

    //---------------------------------------------------------------
    // 결과창보기
    public void OnButton_PVPResult()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
        UI.SetVisiblePanel<UIPanel_Score>(true, (panel) =>
        {
        });
    }

    //---------------------------------------------------------------
    // PVP 제단 보상 보기
    public void OnButton_PvpReward()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
        UI.OpenMessageBox(10000, "PVP 보상 기능 구현 에정입니다.");
    }


    //---------------------------------------------------------------
    // 랭킹 등급 보기
    public void OnButton_RankingGradeInfo()
    {
        // Unlike the other buttons, this one plays no touch sound.
        UI.SetVisiblePanel<UIPanel_Ranking_Grade>(true);
    }


    //---------------------------------------------------------------
	// 공식 랭킹 보상보기 버튼
    public void OnButton_PvpTotalRanking()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
        UI.SetVisiblePanel<UIPanel_PVPRanking>(true);
    }

    //---------------------------------------------------------------
    // PVP Find
    public void OnButton_Find()
    {
        // 튜토리얼 체크
        if (TutorialManager.Get() != null && TutorialManager.Get().isPlay() == true)
        {
            return;
        }

        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
        int nSeletDeck = DataManager.Instance.m_RecvUserData.m_nUsedDeck;
        // Stores the currently used deck as the PVP deck before connecting, so the match uses the
        // deck shown in the lobby.
        DataManager.Instance.m_RecvDeckData.SetPVPDeckInfo(nSeletDeck);

        // The loading indicator opened here is closed in MatchConnectAfter.
        UI.OpenIndicator();

        m_networkCallBack = null;
        // EventDelegate finds the target method by name through reflection, so renaming
        // FindEndCallBack would break this callback.
        m_networkCallBack = new EventDelegate(this, "FindEndCallBack");
        GameNetworkManager.Get().StartMatchServerConnect(m_networkCallBack);
    }


    //---------------------------------------------------------------
    // PVP Searching
    public void OnButton_Searching()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
        UI.GetPanel<UIPanel_PVPBattleMatching>((panel) =>
        {
            if (panel != null)
            {
                // If a search is running, pressing Searching asks the matching panel to confirm
                // the cancel. If there is no matching panel, or it is hidden, the buttons simply
                // return to idle.
                if (panel.IsVisible() == true)
                {
                    panel.OnButton_OpenCancel();
                }
                else
                {
                    m_Button_Start.SetActive(true);
                    m_Button_Searching.SetActive(false);
                }
            }
            else
            {
                m_Button_Start.SetActive(true);
                m_Button_Searching.SetActive(false);
            }
        });
    }

    public override void OnButtonClose()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Cancel);
        // The lobby hides itself only after the main UI panel has been shown and returned
        // non-null, so the screen is never left empty.
        UI.SetVisiblePanel<UIPanel_MainUI>(true, (panel) =>
        {
            if (panel != null)
            {
                SetVisible(false);
            }
        });
    }

    //---------------------------------------------------------------
    // 도움말 보기 버튼 클릭
    public void OnButton_Help()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
        UI.SetVisiblePanel<UIPanel_Percent>(
            true, (panel) => 
            {
                if (panel != null)
                {
                    panel.ViewHelp(9150001);
                }
            }
            );
    }

    //---------------------------------------------------------------
    // 일일 승수정보 버튼 클릭
    public void OnButton_ToDayWin()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        // Once today's gold reward has reached its maximum, a toast replaces the info panel.
        if (DataManager.Instance.m_RecvPvpInfo.m_nDailyGoldRewardCurrent >= DataManager.Instance.m_RecvPvpInfo.m_nDailyPWRewardGoldMax)
        {
            UI.OpenToastNotice(338);
        }
        else
        {
            UI.SetVisiblePanel<UIPanel_Today_Bonus_Info>(
                true, (panel) =>
                {
                    if (panel != null)
                    {
                        // Passes the daily win count, play count, gold reward progress and whether
                        // the win-bonus hot time is active. The two zero arguments are fixed.
                        panel.SetData(DataManager.Instance.m_RecvPvpInfo.m_nDailyWinCnt,
                                        0, 
                                        DataManager.Instance.m_RecvPvpInfo.m_nDailyPlayCount, 
                                        0, 
                                        DataManager.Instance.m_RecvPvpInfo.m_nDailyGoldRewardCurrent,
                                        DataManager.Instance.m_RecvPvpInfo.m_nDailyPWRewardGoldMax,
                                        DataManager.Instance.m_HotTimeInfoData.CheckHotTime_PVPWinBonus());
                    }
                }
            );
        }
    }

    public void FindEndCallBack()
    {
        // Runs through a coroutine so the register step can be delayed without blocking the frame.
        StartCoroutine(DelayRegister());
    }

    IEnumerator DelayRegister()
    {
       // 0.4초 지연시간을 줌. 0.3초 는 너무작아서 검색화면으로 넘어가지 않은 상태에서 상대를 지정하는 등의 오류가 발생했음
        yield return new WaitForSeconds(0.4f);
        // Registration comes after the match server connect has called back, plus the wait above.
        GameNetworkManager.Get().SendRegister();
    }

    /// <summary>
    /// Ends the Find sequence: it switches to the Searching button, opens the matching panel and
    /// closes the indicator from OnButton_Find.
    /// </summary>
    public void MatchConnectAfter()
    {
        m_Button_Start.SetActive(false);
        m_Button_Searching.SetActive(true);
        UI.SetVisiblePanel<UIPanel_PVPBattleMatching>(true);
        UI.CloseIndicator();
    }



    /// <summary>
    /// Time since the countdown label was last redrawn, in seconds.
    /// </summary>
    float currTime = 0;
    protected override void OnUpdate()
    {
        // 시즌이 시작전에는 시간이 보이질 않는다.
        if (m_Label_Season_Time.gameObject.activeSelf)
        {
            currTime += Time.deltaTime;

            // Redraws about once per second. The counter resets to 0 rather than subtracting 1, so
            // any overshoot such as 1.02 is dropped.
            if (currTime >= 1f)
            {
                m_Label_Season_Time.text = LocalizationManager.Instance.GetTextValue(379) + DataManager.Instance.m_RecvUserData.GetSeasonEndTime();
                currTime = 0;
            }
        }
    }
}

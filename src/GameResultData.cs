/*
 * Holds the outcome of a finished PVE or PVP match until the main scene can show it, together with
 * the reward pairs and the PVE chapter and stage to return to. SetData unpacks a flat reward list
 * into pairs. SetOpen checks the two result flags. On the PVP path it sends a lobby request. On
 * the PVE path it opens the world map, then the act panel, the stage panel or both. The PVE path
 * clears both flags before any panel opens, so that result is shown once.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameResultData
{
    /// <summary>
    /// PVE, PVP 완료되어 결과창 오픈대기중인 상태 플래그
    /// </summary>
    public bool m_PVP_Result;
    public bool m_PVP_Matching_Error { get; set; }
    public int m_PVPRankUPGrade = -1;
    public bool m_PVE_Result;
    /// <summary>
    /// PVE 스테이지에 들어가서 게임플레이 후 나온 결과데이터
    /// </summary>

    public int m_pveSelectChapter;
    public int m_pveStageCode;
    public bool m_PVE_Stage;
    public bool m_PVE_Act;

    public bool m_PVP_Result_User_Win = false;

    /// <summary>
    /// Stays null until SetData runs; each SetData call replaces it with a new list.
    /// </summary>
    public List<longint> m_rewards = null;

    public GameResultData()
    {
        m_PVP_Result = false;
        m_PVE_Result = false;
        m_PVP_Matching_Error = false;
    }

    /// <summary>
    /// Reads rewards as consecutive pairs, the first value of each pair into lValue and the second
    /// into nValue. A null list throws on Count.
    /// </summary>
    public void SetData( List<int> rewards )
    {
        // 리워드 정보
        m_rewards = new List<longint>();
        // Integer division drops a trailing odd value: [10, 3, 20, 5, 7] yields (10,3) and (20,5),
        // and the 7 is ignored.
        for( int i=0 ; i< rewards.Count / 2 ; i++ )
        {
            longint data;
            data.lValue = rewards[i*2];
            data.nValue = rewards[i*2+1];
            m_rewards.Add( data );
        }
    }

    static UnityAction<UIPanel_MainUI> s_actOnLoadedScene_PVE = null;
    static UnityAction<UIPanel_MainUI> s_actOnLoadedScene_PVP = null;
    /// <summary>
    /// 결과 상태인지 체크하고 메인씬 오픈
    /// </summary>
    public bool SetOpen()
    {
        // Returns true only on the PVE path, where the result panels are opened here. The tutorial
        // case and the PVP path both return false.
        bool bPanelReady = false;
        // 튜토리얼 인 경우 비활성화
        if( TutorialManager.Get() != null && TutorialManager.Get().isPlay() == true )
        {
            // During a tutorial both pending results are dropped rather than kept for later, and
            // nothing opens.
            m_PVP_Result = false;
            m_PVE_Result = false;
            bPanelReady = false;
            return bPanelReady;
        }

        if( m_PVP_Result == true )
        {
            // This branch only sends the lobby request and leaves m_PVP_Result set. The PVP flag
            // is checked first, so it wins when both flags are set.
            WebPacketManager.Instance.Send_Packet_PVP_Lobby();
        }
        else if( m_PVE_Result == true )
        {
            Open_PVE_Result();
            bPanelReady = true;
        }

        return bPanelReady;
    }

    /// <summary>
    /// Clears both flags, then shows the PVP battle result panel.
    /// </summary>
    void Open_PVP_Result()
    {
        m_PVP_Result = false;
        m_PVE_Result = false;

        // PVPBattleResult 결과 씬 오픈
        UI.SetVisiblePanel<UIPanel_PVPBattleResult>(true);
    }

    void Open_PVE_Result()
    {
        // Clearing before the panels load means a second SetOpen call during loading finds no
        // pending result and returns false.
        m_PVP_Result = false;
        m_PVE_Result = false;

        UI.SetVisiblePanel<UIPanel_PVEWorldMap>(true,(UIPanel_PVEWorldMap worldPanel) =>
        {
            if (worldPanel != null)
            {
                // The nested callbacks read m_pveStageCode, m_pveSelectChapter and the two PVE
                // flags through this object when they run, not when they are registered.
                worldPanel.SetStageClear(() =>
                {
                    // Integer division by 100 gives the chapter of the stage: code 305 gives 3,
                    // which must equal m_pveSelectChapter for the act panel to open.
                    int score = m_pveStageCode / 100;

                    // Skipped if the cloud panel is already visible. This branch and the
                    // m_PVE_Stage branch below are independent, so both run when both flags are
                    // set.
                    if (m_PVE_Act && m_pveSelectChapter == score && !UI.IsVisiblePanel<UIPanel_Cloud>())
                    {
                        UI.SetVisiblePanel<UIPanel_Cloud>(true, true, (UIPanel_Cloud p) =>
                        {
                            p.Cloud_MoveIn(0.8f, false);

                            UI.SetVisiblePanel<UIPanel_PVEAct>(true, true, (UIPanel_PVEAct panel) =>
                            {
                            if (panel != null)
                            {
                                panel.SetSelectChapter(m_pveSelectChapter);
                                // Writes the chapter into the GameResultData held by DataManager,
                                // not only into this instance.
                                DataManager.Instance.m_GameResultData.m_pveSelectChapter = m_pveSelectChapter;
                                UI.SetVisiblePanel<UIPanel_PVEWorldMap>(false);
                            }
                            SoundManager.Get().PlayBGM(SSGBGMType.World_Map, true, true);
                            UI.SetVisiblePanel<UIPanel_MainUI>(false, (UIPanel_MainUI panel2) => { panel2.CloseDelay(); });
                        });
                        });
                    }

                    if (m_PVE_Stage)
                    {
                        UI.SetVisiblePanel<UIPanel_PVEStage>(true, (UIPanel_PVEStage panel) =>
                        {
                            if (panel != null)
                            {
                                panel.SetSelectStage(m_pveStageCode);
                            }
                            SoundManager.Get().PlayBGM(SSGBGMType.World_Map, true, true);
                            UI.SetVisiblePanel<UIPanel_MainUI>(false, (UIPanel_MainUI panel2) => { panel2.CloseDelay(); });
                        });
                    }
                });
            }
        });
    }
}

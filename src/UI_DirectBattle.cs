/*
 * Keeps one reachable instance of the direct-battle button group and shows either its start button
 * or its searching button. Each frame it follows the tutorial state and shows or hides all child
 * objects; SetStart then reapplies which of the two buttons fits the search state. Pressing start
 * sets the PVP hot-time type and sends the direct lobby request, and the cancel button forwards to
 * the matching panel.
 */
using UnityEngine;


/// <summary>
/// 메인씬에서 다이렉트 배틀 버튼을 보여주는 클래스입니다. 
/// 튜토리얼 배틀 진행시 보이지 않도록 하며 튜토리얼 진행도 완료시 보이도록 합니다.
/// </summary>
public class UI_DirectBattle : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Get() returns null before then and the last object to wake is the one
    /// returned.
    /// </summary>
    private static UI_DirectBattle instance = null;

    public GameObject m_buttonStart;
    public GameObject m_buttonSearch;

    private bool m_isVisible = true;
    private bool m_isSearching = false;
    /// <summary>
    /// Starts true, so the first Update hides the children whenever the tutorial rule gives false,
    /// including when there is no manager.
    /// </summary>
    private bool m_isTutorialVisible = true;

    public static UI_DirectBattle Get()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Begins in the not-searching state: the start button is shown and the search button is
        // hidden.
        Get().SetStart(false);
    }

    /// <summary>
    /// The tutorial state is checked every frame, and only its change shows or hides the button, so
    /// the matching panel's hide stays. With no tutorial manager the button stays hidden.
    /// </summary>
    void Update()
    {
        bool visible = false;
        if (TutorialManager.Get() != null)
        {
            visible = !(TutorialManager.Get().isPlay() == true && TutorialManager.Get().Expansion() == false);
        }

        if (visible != m_isTutorialVisible)
        {
            m_isTutorialVisible = visible;
            SetVisible(visible);
        }
    }

    public void SetVisible(bool how)
    {
        if (gameObject != null)
        {
            m_isVisible = how;
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(how);
            }
            // Activating every child would show both buttons, so SetStart is reapplied to keep
            // only the one that matches the search state.
            SetStart(m_isSearching);
        }
    }

    public void OnButton_Find_Direct()
    {
        UI.GetPanel<UIPanel_MainUI>( (panel) =>
        {
            if (panel != null)
            {
                if (panel.m_Community_On.activeSelf == false)
                {
                    panel.OnButton_Community();
                }
            }
        });
        
        // Honor hot time wins over the win bonus when both are running. With neither running,
        // NORMAL is set.
        if (DataManager.Instance.m_HotTimeInfoData.CheckHotTime_PVPHonor() == true || 
            DataManager.Instance.m_HotTimeInfoData.CheckHotTime_PVPWinBonus() == true )
        {
            if (DataManager.Instance.m_HotTimeInfoData.CheckHotTime_PVPHonor() == true)
            {
                DataManager.Instance.m_HotTimeInfoData.SetPVPHotTimeType((int)CHotTimeData.PVPHOTTIME_INFO.HONOR);
            }
            else if (DataManager.Instance.m_HotTimeInfoData.CheckHotTime_PVPWinBonus() == true)
            {
                DataManager.Instance.m_HotTimeInfoData.SetPVPHotTimeType((int)CHotTimeData.PVPHOTTIME_INFO.POINT);
            }
            else
            {
                DataManager.Instance.m_HotTimeInfoData.SetPVPHotTimeType((int)CHotTimeData.PVPHOTTIME_INFO.NORMAL);
            }
        }
        else
        {
            DataManager.Instance.m_HotTimeInfoData.SetPVPHotTimeType((int)CHotTimeData.PVPHOTTIME_INFO.NORMAL);
        }

        WebPacketManager.Instance.Send_Packet_PVP_Lobby_Direct();
    }
    
    public void OnButton_OpenCancle()
    {
        UIPanel_PVPBattleMatching panel_Matching = UI.GetPanel<UIPanel_PVPBattleMatching>();
        if (panel_Matching != null)
        {
            panel_Matching.OnButton_OpenCancel();
        }
    }
    
    public void SetStart(bool how)
    {
        m_isSearching = how;

        if (m_buttonStart != null)
        {
            // Neither button shows while the group is hidden.
            m_buttonStart.SetActive(m_isVisible && !how);
        }

        if (m_buttonSearch != null)
        {
            m_buttonSearch.SetActive(m_isVisible && how);
        }
    }
}

/*
 * Hosts a server picker and a message box in one panel, and activating one group always hides the
 * other. SetSelectServer stores a string callback and fills the reuse grid from DataManager's
 * server list. The server buttons set DataManager.Instance.m_Select_Server, pass a fixed server
 * label to the callback and hide the panel. SetMessageBox shows one or two buttons and stores a
 * bool callback, which the Yes and No handlers call after hiding the panel.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
//====================================================
public class UIPanel_SelectServer : UI_Panel
{
    /// <summary>
    /// Replaced on each SetSelectServer call; when it is null, the server handlers only record the
    /// choice and hide.
    /// </summary>
    UnityAction<string> m_SelectServer_Callback;
    UnityAction<bool> m_Message_Callback;
    public UIReuseGrid m_Grid;
    public GameObject m_Group_SelectServer;
    public GameObject m_Group_Message;
    public UILabel m_Label_Title;
    public UILabel m_Label_Message;
    public GameObject m_Button_Message_Single;
    public GameObject m_Button_Message_Couple;

    #region UIPanel

    protected override void OnAwake()
    {
        UI.AddPanel(this);
    }

    //----------------------------------------------------
    void OnEnable()
    {
        Invalidate();
    }

    //----------------------------------------------------
    protected override void OnInvalidate()
    {
    }
    #endregion

    #region Select Server
    /// <summary>
    /// Clears the grid and adds one cell per server, tagged with its list index. Then it refreshes
    /// all cells once after the loop, and an empty server list leaves an empty grid.
    /// </summary>
    void RefreshSetting()
    {
        m_Grid.ClearItem(false);
        for (int i = 0; i < DataManager.Instance.m_Server_List.servers.Count; i++)
        {
            var serverInfo = DataManager.Instance.m_Server_List.servers[i];
            UIListItem_ServerCellData serverCellData = new UIListItem_ServerCellData(i, serverInfo);
            m_Grid.AddItem(serverCellData, false);
        }
        m_Grid.UpdateAllCellData();
    }

    //--------------------------------------------------------------
    public void SetSelectServer(UnityAction<string> callback = null)
    {
        m_Group_SelectServer.SetActive(true);
        m_Group_Message.SetActive(false);

        m_SelectServer_Callback = callback;
        RefreshSetting();
    }

    /// <summary>
    /// Passes the same fixed label as OnButton_Server1 but leaves m_Select_Server unchanged. The
    /// data file check starts only when change is true, after the panel is hidden.
    /// </summary>
    public void OnSelect(bool change)
    {
        //-------------------------------
        if (m_SelectServer_Callback != null)
        {
            m_SelectServer_Callback("내부서버");
        }
        //-------------------------------
        SetVisible(false);

        if (change)
        {
            LoadingManager.Get().CheckDataFileStart();
        }
    }

    //--------------------------------------------------------------
    public void OnButton_Server1()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        // Selection 1 pairs with one fixed label and selection 2 with another; the callback runs
        // before the panel hides.
        DataManager.Instance.m_Select_Server = 1;

        if (m_SelectServer_Callback != null)
        {
            m_SelectServer_Callback("내부서버");
        }
        SetVisible(false);
    }

    //--------------------------------------------------------------
    public void OnButton_Server2()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        DataManager.Instance.m_Select_Server = 2;

        if (m_SelectServer_Callback != null)
        {
            m_SelectServer_Callback("외부서버");
        }
        SetVisible(false);
    }
    #endregion
    #region Message Box

    //--------------------------------------------------------------
    public void SetMessageBox(string title, string message, bool singleButton = true, UnityAction<bool> callback = null)
    {
        m_Group_SelectServer.SetActive(false);
        m_Group_Message.SetActive(true);

        m_Label_Title.text = title;
        m_Label_Message.text = message;

        // Overwrites any earlier callback; with null, both buttons still hide the panel but report
        // nothing.
        m_Message_Callback = callback;
        // Exactly one of the two button groups is active, chosen by singleButton.
        if (singleButton == true)
        {
            m_Button_Message_Single.SetActive(true);
            m_Button_Message_Couple.SetActive(false);
        }
        else
        {
            m_Button_Message_Single.SetActive(false);
            m_Button_Message_Couple.SetActive(true);
        }
    }

    //--------------------------------------------------------------
    public void OnButton_Message_Yes()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

        // The panel is hidden before the callback runs; Yes reports true and No reports false.
        SetVisible(false);
        if (m_Message_Callback != null)
        {
            m_Message_Callback(true);
        }
    }

    //--------------------------------------------------------------
    public void OnButton_Message_No()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

        SetVisible(false);
        if (m_Message_Callback != null)
        {
            m_Message_Callback(false);
        }
    }
    #endregion
}

using UnityEngine;
using UnityEngine.Events;
using System;			// Serializable
using System.Collections.Generic;

#region ETC
#endregion ETC

/// <summary>
/// UIPanel_Mail
/// </summary>
public class UIPanel_Mail : UI_Panel 
{
	#region Var
    public UIReuseGrid m_Grid_Mail;
    public UIPanel m_ScrollView;
    public GameObject m_Object_Button;
    public GameObject m_Object_Button_None;
    public GameObject m_Object_NoMail;
    public TweenScale m_TweenScale_BG;

    private bool m_isInvalidateState = false;

    int m_RecvMail_Cdde = ETCDefine.Invalide.Integer;
    static UnityAction<UIPanel_Percent> m_RecvMail_CallBack;
    #endregion Var

	#region Func.Panel
    protected override void OnAwake()
    {
        UI.AddPanel(this);
        EnableFade( 0.2f, 0.0f );
    }

    void OnEnable()
    {
        ResetSetting();

        m_isInvalidateState = false;
        Invalidate();

        StartAnimation();
    }

    public void StartAnimation()
    {
        m_TweenScale_BG.enabled = true;
        m_TweenScale_BG.ResetToBeginning();
        m_TweenScale_BG.Play(true);
    }

    protected override void OnInvalidate()
    {
        m_isInvalidateState = true;

        RefreshSetting();
    }

    private void ResetSetting()
    {
        m_RecvMail_Cdde = ETCDefine.Invalide.Integer;

        m_Grid_Mail.ClearItem(true);
        m_Grid_Mail.gameObject.SetActive(false);
    }

    public void RefreshSetting()
    {
        // The list is drawn only after the server reply arrives and calls Recv_Mail_Info.
        WebPacketManager.Instance.Send_Packet_Mail_Get();        
    }

    public void Recv_Mail_Info()
    {
        m_Grid_Mail.gameObject.SetActive(true);
        SetList();
    }

    public void ResetPos()
    {
        if(m_ScrollView == null)
            return;

        // A running SpringPanel would keep pulling the view, so its strength is set to zero before
        // the position and clip offset are reset, which would otherwise undo the reset.
        SpringPanel sp = m_ScrollView.GetComponent<SpringPanel>();   // scroll view에 있을수 있음!
        if (sp != null)
        {
            sp.strength = 0;
        } 
	   
        m_ScrollView.transform.localPosition = new Vector3(0, 0f, 0f);
        m_ScrollView.clipOffset = new Vector2(0f, 0f);
    }
    
    private void SetList()
    {
        ResetPos();
 
        // The shared mail list is sorted in place, so anything else holding this list sees the new
        // order too.
        DataManager.Instance.m_RecvMailData.m_Mail_List.Sort(new Sort.Sort_Mail());
    
        if (DataManager.Instance.m_RecvMailData.m_Mail_List.Count <= 0)
        {   
            m_Grid_Mail.ClearItem(true);

            m_Object_Button.SetActive(false);
            m_Object_Button_None.SetActive(true);
            m_Object_NoMail.SetActive(true);

            m_Grid_Mail.ClearItem(true);

            // Row 0 is always a header cell with no mail, even when the list is empty; mail rows
            // start at index 1, so mail i is at row i + 1.
            UIListItem_MailCellData newitem = new UIListItem_MailCellData(0, null, true);
            m_Grid_Mail.AddItem(newitem, false);
        }
        else
        {                   
            m_Object_Button.SetActive(true);
            m_Object_Button_None.SetActive(false);
            m_Object_NoMail.SetActive(false);

            m_Grid_Mail.ClearItem(true);

            UIListItem_MailCellData newitem = new UIListItem_MailCellData(0, null, true);
            m_Grid_Mail.AddItem(newitem, false);

            for (int i = 0; i < DataManager.Instance.m_RecvMailData.m_Mail_List.Count; i++)
            {
                RecvMailInfo RecvMailInfo = DataManager.Instance.m_RecvMailData.m_Mail_List[i];
                UIListItem_MailCellData newitem1 = new UIListItem_MailCellData((i + 1), RecvMailInfo, false);
                m_Grid_Mail.AddItem(newitem1, false);
            }
        }
        m_Grid_Mail.UpdateAllCellData();
    }

    public void SetRecvMailCode(int code)
    {
        m_RecvMail_Cdde = code;
    }

    public int GetRecvMailCode()
    {
        return m_RecvMail_Cdde;
    }
	#endregion Func.Panel
    
	#region Func.Button
    public void OnButton_AllRecv()
    {
        if (UI.IsVisiblePanel<UIPanel_Gacha_Result>())
            return;

        // Ignored while an earlier receive is still pending, so no duplicate request is sent.
        if (DataManager.Instance.m_RecvMailData.m_RecvMailState)
            return;

        if (DataManager.Instance.m_RecvMailData.m_Mail_List.Count <= 0)
        {
            UI.OpenMessageBox(MessageBoxType.Ok, 954, true, false, null);
            return;
        }

        //  티켓은 보내질 않는다    
        List<int> mailIdxList = new List<int>();
        for (int i = 0; i < DataManager.Instance.m_RecvMailData.m_Mail_List.Count; i++)
        {
            ticketInfo ticketdata = null;
            // Mail whose code is found in the ticket table is left out of the bulk receive and
            // must be claimed on its own.
            if (!TableManager.Get().m_TicketInfoTable.GetData(DataManager.Instance.m_RecvMailData.m_Mail_List[i].m_Code, out ticketdata))
            {
                mailIdxList.Add(DataManager.Instance.m_RecvMailData.m_Mail_List[i].m_Id);
            }
        }

        // When every mail is a ticket, the same "no mail" box is shown as for an empty list.
        if (mailIdxList.Count <= 0)
        {
            UI.OpenMessageBox(MessageBoxType.Ok, 954, true, false, null);
            return;
        }

        // The received-mail code is reset before sending, so a stale code from an earlier receive
        // is not read for this reply.
        m_RecvMail_Cdde = ETCDefine.Invalide.Integer;
        WebPacketManager.Instance.Send_Packet_Mail_RecvAll(mailIdxList);        
    }

    public void OnButton_Help()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);

        UI.SetVisiblePanel<UIPanel_Percent>(true, (panel) =>
        {
            if (panel != null)
                panel.ViewHelp(9150010);
        });
    }
    #endregion Func.Button
}

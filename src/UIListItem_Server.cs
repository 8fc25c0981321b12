/*
 * Shows one server name in the server selection list. Tapping it records the server's index as the
 * selected server, sends the meta-info request and hides the selection panel.
 */
using System;
using UnityEngine;

public class UIListItem_Server : UIReuseScrollViewCell
{
    public UILabel          m_Label_ServerName;

    UIListItem_ServerCellData item = null;

    // ===========================================================
    // Function
    // ===========================================================
    public override void UpdateData(IReuseCellData CellData)
    {
        // OnButton_Server reads item, so it depends on this call having received a
        // UIListItem_ServerCellData.
        item = CellData as UIListItem_ServerCellData;
        if (item == null)
        {
            return;
        }
        
        m_Label_ServerName.text = item.m_ServerInfo.name;
    }

    // ===========================================================
    // OnButton
    // ===========================================================
    public void OnButton_Server()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, true);

        bool flag = false;
        // -1 means no server has been chosen yet. The selection is written when none was chosen or
        // a different index was tapped, and tapping the same server again leaves it unchanged.
        if (DataManager.Instance.m_Select_Server.Equals(-1))
        {
            DataManager.Instance.m_Select_Server = item.m_Index;
            flag = false;
        }
        else if (DataManager.Instance.m_Select_Server != item.m_Index)
        {
            DataManager.Instance.m_Select_Server = item.m_Index;
            flag = true;
        }

        string str = OptionManager.ClientVersion;

        // The request always sends the platform string "android" together with the client version
        // from OptionManager.
        WebPacketManager.Instance.Send_Packet_MetaInfo("android", str);

        UI.SetVisiblePanel<UIPanel_SelectServer>(false);
    }
}

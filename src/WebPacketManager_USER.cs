/*
 * Handles replies for profile name, picture, deck choice and growth collection. Each one stores
 * system data on ResultCode.Success and applies the changed user field. It then updates the panels
 * that show that field, each through a callback that skips a null panel. Recv_Packet_SaveUseDeck
 * completes the request sent by Recv_Packet_SetDeck when no tooltip is showing.
 */
using System;
using UnityEngine;

public partial class WebPacketManager : MonoBehaviour{
    public void Recv_Packet_SaveUserName( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_UserInfo result = JsonHelper.Deserialize<Recv_UserInfo>(packet);
        if(result.rs.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(result.sys);
            DataManager.Instance.m_RecvUserData.SetChangeUserName(result.user.name);
            // Text 20003 is formatted with the name as the server returned it, placed as {0}.
            string message = string.Format(LocalizationManager.Instance.GetTextValue(20003), result.user.name);
            UI.OpenMessageBox(10002, message, true);
            // The name is refreshed in three places: the profile change panel, the PVP ranking
            // info and the main UI top bar.
            UI.GetPanel<UIPanel_UserInfoChange>(panel => {
                if(panel != null) {
                    panel.RefreshSetting();
                }
            });
            UI.GetPanel<UIPanel_PVPRanking_Info>(panel => {
                if(panel != null) {
                    panel.RefreshUserName();
                }
            });
            UI.GetPanel<UIPanel_MainUI>(panel => {
                if(panel != null) {
                    panel.RefreshTopBarInfo();
                }
            });
        } else {
            return;
        }
    }
    public void Recv_Packet_SaveUserPic( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_UserInfo_Pic result = JsonHelper.Deserialize<Recv_UserInfo_Pic>(packet);
        if(result.rs.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(result.sys);
            DataManager.Instance.m_RecvUserData.SetChangeUserPic(result.user);
            UI.OpenMessageBox(10003, 20004);
            // The picture choosers are hidden before the remaining panels refresh with the new
            // picture.
            UI.SetVisiblePanel<UIPanel_UserProfileChange>(false);
            UI.SetVisiblePanel<UIPanel_UserInfoWorld>(false);
            UI.GetPanel<UIPanel_UserInfoChange>(panel => {
                if(panel != null) {
                    panel.Refresh();
                }
            });
            UI.GetPanel<UIPanel_PVPRanking_Info>(panel => {
                if(panel != null) {
                    panel.Refresh();
                }
            });
            UI.GetPanel<UIPanel_MainUI>(panel => {
                if(panel != null) {
                    panel.RefreshTopBarInfo();
                }
            });
        } else {
            return;
        }
    }
    public void Recv_Packet_SaveUseDeck( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_UserInfo result = JsonHelper.Deserialize<Recv_UserInfo>(packet);
        if(result.rs.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(result.sys);
            // The used deck and the PVP deck are both set from user.deck, which keeps the two in
            // step.
            DataManager.Instance.m_RecvUserData.SetChangeUserUseDeck(result.user.deck);
            DataManager.Instance.m_RecvDeckData.SetPVPDeckInfo(result.user.deck);
            // The deck panel's close handler runs first, then the panel is also hidden directly.
            UI.GetPanel<UIPanel_DeckMode>(panel => {
                if(panel != null) {
                    panel.OnButtonClose();
                }
            });
            UI.SetVisiblePanel<UIPanel_DeckMode>(false);
        } else {
            return;
        }
    }

    public void Recv_Packet_GetGrow( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_GetGrow result = JsonHelper.Deserialize<Recv_GetGrow>(packet);
        if(result.rs.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(result.sys);
            int nGetGold = 0;
            int nGetElixir = 0;
            // Growth collection repeats the ad-reward gain logic, without the rewards or the mail.
            // Each gain is the server total minus the local total; for example, elixir 800 against
            // 650 gives 150 and sets type to 2.
            if(result.user.gold > 0) {
                nGetGold = result.user.gold - DataManager.Instance.m_RecvUserData.m_nGold;
            }
            if(result.user.elx > 0) {
                nGetElixir = result.user.elx - DataManager.Instance.m_RecvUserData.m_nElixir;
            }
            int type = 1;
            // User properties are applied only for a positive gain. If both resources rise, type
            // ends at 2 because the elixir branch runs last.
            if(nGetGold > 0) {
                DataManager.Instance.m_RecvUserData.SetUserProperty(result.user);
                string message1 = string.Format(LocalizationManager.Instance.GetTextValue(20077), nGetGold);
                UI.OpenToastNotice(message1, new Vector3(0f, 200f, 0f));
                type = 1;
            }
            if(nGetElixir > 0) {
                DataManager.Instance.m_RecvUserData.SetUserProperty(result.user);
                string message2 = string.Format(LocalizationManager.Instance.GetTextValue(20078), nGetElixir);
                UI.OpenToastNotice(message2, new Vector3(0f, 200f, 0f));
                type = 2;
            }
            // Growth data is stored whether or not any resource rose, and the ad prompt panel is
            // closed afterwards.
            DataManager.Instance.m_RecvUserData.SetData_Grow(result.grow);
            UI.GetPanel<UIPanel_MainUI>(panel => {
                if(panel != null) {
                    panel.RefreshResource(type);
                }
            });
            UI.GetPanel<UIPanel_Message_IAA>(panel => {
                if(panel != null) {
                    panel.OnButtonClose();
                }
            });
        }
    }
}

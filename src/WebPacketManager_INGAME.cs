/*
 * Handles battle entry and exit replies plus inventory replies, acting only on ResultCode.Success.
 * Entries store stamina and stage info, then let a panel start the battle. Exits store experience,
 * gold and rewards, then call PVEGame's PVEProcessDo when a game instance exists. Normal and
 * special stages share the stage data, and each entry clears the other kind's info.
 */
using System;
using UnityEngine;

public partial class WebPacketManager : MonoBehaviour{
    public void Recv_Packet_StageEnter( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_StageInfo result = JsonHelper.Deserialize<Recv_StageInfo>(packet);
        if(result.rs.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(result.sys);
            DataManager.Instance.m_RecvUserData.SetStamina(result.user);
            // Clearing the special stage info first leaves only the normal stage set after this
            // entry; the special entry does the reverse.
            DataManager.Instance.m_RecvStageData.m_Special_Stage_Info = null;
            DataManager.Instance.m_RecvStageData.SetStageInfoData(result.stage);
            // Normal stages start from the PVE act panel, while special stages start from the main
            // UI panel.
            UI.GetPanel<UIPanel_PVEAct>(panel => {
                if(panel != null) {
                    panel.Callback_BattleStart();
                }
            });
        } else {
            return;
        }
    }


    public void Recv_Packet_StageExit( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_StageReward result = JsonHelper.Deserialize<Recv_StageReward>(packet);
        if(result.rs.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(result.sys);
            DataManager.Instance.m_RecvUserData.SetExpGold(result.user);
            DataManager.Instance.m_RecvItemData.SetData(result.items, false, false);
            DataManager.Instance.m_RecvStageData.SetStageRewardData(result.rewards);
            // Next-stage data is read from the rewards' next and ns fields, so a successful reply
            // needs rewards present.
            DataManager.Instance.m_RecvStageData.SetNextStageData(result.rewards.next, result.rewards.ns);
            // Equipment is stored before PVEProcessDo, so the game step runs with all reward data
            // in place.
            DataManager.Instance.m_RecvEquipData.SetData(result.equips, true);
            if(PVEGame.Get() != null) {
                PVEGame.Get().PVEProcessDo();
            }
        } else {
            return;
        }
    }


    public void Recv_Packet_SpecialStageEnter( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_SpecialStageInfo result = JsonHelper.Deserialize<Recv_SpecialStageInfo>(packet);
        if(result.rs.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(result.sys);
            DataManager.Instance.m_RecvUserData.SetStamina(result.user);
            DataManager.Instance.m_RecvStageData.m_Stage_Info = null;
            DataManager.Instance.m_RecvStageData.SetSpecialStageInfoData(result.stage);
            UI.GetPanel<UIPanel_MainUI>(panel => {
                if(panel != null) {
                    panel.Callback_BattleStart();
                }
            });
        } else {
            return;
        }
    }


    public void Recv_Packet_SpecialStageExit( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_SpecialStageReward result = JsonHelper.Deserialize<Recv_SpecialStageReward>(packet);
        if(result.rs.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(result.sys);
            // Special exits store only experience, gold and the special rewards; no items, next
            // stage or equipment are stored.
            DataManager.Instance.m_RecvUserData.SetExpGold(result.user);
            DataManager.Instance.m_RecvStageData.SetSpecialStageRewardData(result.rewards);
            if(PVEGame.Get() != null) {
                PVEGame.Get().PVEProcessDo();
            }
        } else {
            return;
        }
    }


    public void Recv_Packet_InvenInfo( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_InvenInfo result = JsonHelper.Deserialize<Recv_InvenInfo>(packet);
        // Inventory replies use the result and system field names. On success they move on to the
        // stage-open request, as the item reply does.
        if(result.result.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(result.system);
            DataManager.Instance.m_RecvInvenData.SetData(result.invens);
        } else {
            return;
        }

        Send_Pack_StageOpenInfo();
    }


    public void Recv_Packet_InvenAddItem( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_InvenAddItem result = JsonHelper.Deserialize<Recv_InvenAddItem>(packet);
        if(result.result.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(result.system);
            // A single added item is passed to the inventory data, and nothing further is
            // requested.
            DataManager.Instance.m_RecvInvenData.SetInvenAddItem(result.inven);
        } else {
            return;
        }
    }
}

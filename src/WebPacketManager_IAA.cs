/*
 * Handles replies for account data loading, the shop, notices, coupons and ad rewards. The
 * handlers ignore an empty packet, deserialize into their reply type and act only when the result
 * code is ResultCode.Success, storing system data first. The load handlers form a chain in which
 * each success sends the next request: user data, equipment, heroes, units, decks, items, then
 * stage-open info. The rune table and rune replies join that chain at the deck request. A failed
 * reply returns early and stops the chain. Ad and shop replies also update the shown resources,
 * toasts and purchase state.
 */
using System;
using UnityEngine;

public partial class WebPacketManager : MonoBehaviour{
    public void Recv_Packet_ViewAD( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_ViewAD result = JsonHelper.Deserialize<Recv_ViewAD>(packet);
        if(result.rs.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(result.sys);
            DataManager.Instance.m_RecvUserData.SetAdsInfo(result.adv);
            DataManager.Instance.m_RecvItemData.SetData(result.rewards, false, false);
            int nGetGold = 0;
            int nGetElixir = 0;
            // Each gain is the server total minus the total still held locally; for example,
            // server gold 1500 against local 1200 gives 300. A server value of 0 or less leaves
            // the gain at 0. These differences are taken before SetUserProperty runs below, so
            // they compare against the values held before this reply.
            if(result.user.gold > 0) {
                nGetGold = result.user.gold - DataManager.Instance.m_RecvUserData.m_nGold;
            }
            if(result.user.elx > 0) {
                nGetElixir = result.user.elx - DataManager.Instance.m_RecvUserData.m_nElixir;
            }
            // type tells RefreshResource which resource moved. It stays 1 for a gold gain or for
            // no gain. It becomes 2 when elixir rose, even if gold rose too, because the elixir
            // branch runs last.
            int type = 1;
            // User properties are stored only when a gold or elixir gain is positive; with no
            // gain, the user part of the reply is not applied.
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
            DataManager.Instance.m_RecvUserData.SetData_Grow(result.grow);
            UI.GetPanel<UIPanel_MainUI>(panel => {
                if(panel != null) {
                    panel.RefreshResource(type);
                    panel.CheckNotice_Mail();
                    panel.CheckNotice_Mission();
                }
            });
            // After the reward is applied, the ad prompt closes and any open mail and mission
            // panels reload their info.
            UI.GetPanel<UIPanel_Message_IAA>(panel => {
                if(panel != null) {
                    panel.OnButtonClose();
                }
            });
            UI.GetPanel<UIPanel_Mail>(panel => {
                if(panel != null) {
                    panel.Recv_Mail_Info();
                }
            });
            UI.GetPanel<UIPanel_Mission>(panel => {
                if(panel != null) {
                    panel.Recv_Mission_Info();
                }
            });
            // The final message box formats text 21005 with the gold gain, which is 0 when only
            // elixir was granted.
            string message3 = string.Format(LocalizationManager.Instance.GetTextValue(21005), nGetGold);
            UI.OpenMessageBox(10000, message3, true);
        }
    }


    public void Recv_Packet_UserData( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        // First link of the load chain: user, growth and mission-alert data are stored, then
        // equipment is requested. A failed reply stops the chain here.
        Recv_UserInfo result = JsonHelper.Deserialize<Recv_UserInfo>(packet);
        if(result.rs.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(result.sys);
            DataManager.Instance.m_RecvUserData.SetData(result.user);
            DataManager.Instance.m_RecvUserData.SetData_Grow(result.grow);
            DataManager.Instance.m_RecvUserData.SetAlertMission(result.alertmission);
        } else {
            return;
        }

        Send_Packet_EquipInfo();
    }


    public void Recv_Packet_EquipInfo( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_EquipInfo result = JsonHelper.Deserialize<Recv_EquipInfo>(packet);
        if(result.rs.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(result.sys);
            DataManager.Instance.m_RecvEquipData.SetData(result.equips, true);
        } else {
            return;
        }

        // true and -1 go to the hero request; the deck request further on takes the same pair.
        Send_Packet_HeroInfo(true, -1);
    }


    public void Recv_Packet_HeroInfo( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_HeroInfo result = JsonHelper.Deserialize<Recv_HeroInfo>(packet);
        if(result.rs.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(result.sys);
            DataManager.Instance.m_RecvHeroData.SetData(result.heroes);
        } else {
            return;
        }

        Send_Packet_UnitInfo();
    }


    public void Recv_Packet_UnitInfo( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_UnitInfo result = JsonHelper.Deserialize<Recv_UnitInfo>(packet);
        if(result.rs.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(result.sys);
            DataManager.Instance.m_RecvUnitData.SetData(result.units, false);
            DataManager.Instance.m_RecvUnitData.SetUpgradeUnitList(result.unitupg);
        } else {
            return;
        }

        // Units lead to the deck request, so this chain and the rune steps both arrive at
        // Recv_Packet_UserDeckInfo.
        Send_Packet_UserDeckInfo(true, -1);
    }


    public void Recv_Packet_RuneTableInfo( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_RuneTableInfo result = JsonHelper.Deserialize<Recv_RuneTableInfo>(packet);
        // This reply type names its fields result and system instead of rs and sys.
        if(result.result.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(result.system);
            DataManager.Instance.m_RecvCrestData.SetData(result.rtables);
        } else {
            return;
        }

        Send_Packet_RuneInfo();
    }


    public void Recv_Packet_RuneInfo( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_RuneInfo result = JsonHelper.Deserialize<Recv_RuneInfo>(packet);
        if(result.result.Equals(ResultCode.Success)) {
            // Only system data is kept from the rune reply before decks are requested.
            DataManager.Instance.m_RecvSystemData.SetData(result.system);
        } else {
            return;
        }

        Send_Packet_UserDeckInfo(true, -1);
    }


    public void Recv_Packet_UserDeckInfo( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_ListDeckInfo result = JsonHelper.Deserialize<Recv_ListDeckInfo>(packet);
        if(result.rs.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(result.sys);
            DataManager.Instance.m_RecvDeckData.SetData(result.decks);
            // The PVP deck is picked by the used-deck id already held in user data. In the chain
            // from Recv_Packet_UserData, that data is stored before this step runs.
            int usedDeck = DataManager.Instance.m_RecvUserData.m_nUsedDeck;
            DataManager.Instance.m_RecvDeckData.SetPVPDeckInfo(usedDeck);
        } else {
            return;
        }

        Send_Packet_ItemInfo();
    }


    public void Recv_Packet_ItemInfo( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_ItemInfo result = JsonHelper.Deserialize<Recv_ItemInfo>(packet);
        if(result.rs.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(result.sys);
            DataManager.Instance.m_RecvItemData.SetData(result.items, true, false);
        } else {
            return;
        }

        // Stage-open info is the last request of the chain; its reply sends nothing further.
        Send_Pack_StageOpenInfo();
    }


    public void Recv_Packet_Shop_Info( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }

        Recv_Shop_Info result = JsonHelper.Deserialize<Recv_Shop_Info>(packet);
        if(result.rs.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(result.sys);

            DataManager.Instance.m_RecvUserData.SetShopBuyList(result.limitbuy);
            DataManager.Instance.m_RecvUserData.SetShopLimit(result.limit);
            DataManager.Instance.m_RecvUserData.SetShopDaily(result.dailydue);
            DataManager.Instance.m_RecvUserData.SetShopDP(result.dp);
            // The receipt check sits inside the callback but outside the null test, so it runs
            // whether or not the shop panel exists. When a saved receipt is found, the message box
            // callback restores the purchase from the saved file, whatever state the box reports.
            UI.GetPanel<UIPanel_Shop>(panel => {
                if(panel != null) {
                    panel.Recv_Packet_Shop_Info();
                }

                if(InAppPurchaser.Get() != null) {
                    if(InAppPurchaser.Get().CheckSaveReceipt()) {
                        UI.OpenMessageBox(10000, 21200, true, true, state => {
                            InAppPurchaser.Get().RestorePurchaseSaveFile();
                        });
                    }
                }
            });
        }
    }


    public void Recv_Packet_Shop_Buy( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }

        Recv_Shop_Buy result = JsonHelper.Deserialize<Recv_Shop_Buy>(packet);
        if(result.rs.Equals(ResultCode.Success)) {
            // Only a full success plays the buy sound, stores items, user properties and shop
            // limits, shows toast 745 and refreshes the shop.
            SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Shop_BuyItem);
            DataManager.Instance.m_RecvSystemData.SetData(result.sys);
            DataManager.Instance.m_RecvItemData.SetData(result.items, false, false);
            DataManager.Instance.m_RecvUserData.SetUserProperty(result.user);
            DataManager.Instance.m_RecvUserData.SetShopBuyList(result.limitbuy);
            DataManager.Instance.m_RecvUserData.SetShopDaily(result.dailydue);
            DataManager.Instance.m_RecvUserData.SetShopLimit(result.limit);
            UI.OpenToastNotice(745);
            UI.GetPanel<UIPanel_Shop>(panel => {
                if(panel != null) {
                    panel.RefreshSettring();
                }
            });
        }
        // The store purchase is confirmed and its receipt removed on Success or Success2. A
        // Success2 reply therefore closes the pending purchase without changing any local data.
        if(result.rs.Equals(ResultCode.Success) ||
           result.rs.Equals(ResultCode.Success2)) {

            if(InAppPurchaser.Get() != null) {
                InAppPurchaser.Get().ConfirmPending();
                InAppPurchaser.Get().RemoveReceipt();
            }
        }
    }


    public void Recv_Packet_StageOpenInfo( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_StageOpenInfo result = JsonHelper.Deserialize<Recv_StageOpenInfo>(packet);
        if(result.rs.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(result.sys);
            DataManager.Instance.m_RecvStageData.SetOpenStageData(result);
            UI.GetPanel<UIPanel_PVEWorldMap>(panel => {
                if(panel != null) {
                    panel.RecvStageOpenInfo();
                }
            });
            UI.GetPanel<UIPanel_MainUI>(panel => {
                if(panel != null) {
                    panel.CheckNotice_PVE();
                }
            });
        } else {
            return;
        }
    }


    public void Recv_Packet_AlertNotice( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_AlertNotice result = JsonHelper.Deserialize<Recv_AlertNotice>(packet);
        if(result.rs.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(result.sys);
            // The notice is queued only when an AlertNotice instance exists.
            if(AlertNotice.Get() != null) {
                AlertNotice.Get().Add(result);
            }
        }
    }


    public void Check_Packet_AlertNotice( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_CheckAlertNotice result = JsonHelper.Deserialize<Recv_CheckAlertNotice>(packet);
        // A notice is requested only when sys.at is 1 and AlertNotice does not already know id
        // sys.an. A repeated check with the same id sends nothing.
        if(result.rs.Equals(ResultCode.Success) && AlertNotice.Get() != null && result.sys.at == 1) {
            if(!AlertNotice.Get().CheckID(result.sys.an)) {
                Instance.Send_Packet_AlertNotice();
            }
        }
    }


    public void Recv_Packet_Usecoupon( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_Usecoupon result = JsonHelper.Deserialize<Recv_Usecoupon>(packet);
        if(result.rs.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(result.sys);
            // The coupon reply shows message 880 with an empty callback; no rewards are read from
            // it here.
            UI.OpenMessageBox(10000, 880, true, false, state => { });
        }
    }


    public void Recv_Packet_Fail_Usecoupon( string strError) {
    }
}

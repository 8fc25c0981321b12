/*
 * Handles server responses for equipment, item, PVP, hero and unit requests as part of the partial
 * WebPacketManager. Each Recv_Packet handler returns at once on a null or empty JSON string,
 * deserializes it with JsonHelper into its response type, and acts only when the result code
 * equals ResultCode.Success; any other code leaves stored data and UI untouched. On success it
 * first stores the sys block, then writes the other response parts into the matching DataManager
 * stores, and only afterwards refreshes panels, sounds and notices, so the UI reads the updated
 * data. The direct PVP lobby path also connects to the match server, and that connection's
 * callback registers after a short coroutine delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 수신 정보 기반 처리
/// </summary>
/// 
public partial class WebPacketManager : MonoBehaviour
{
    #region public method

    #region _object
    public void Recv_Packet_EquipUpgrade(string packet)
    {
        if (string.IsNullOrEmpty(packet)) return;
        // Response fields read below are sys, user, equip and removed; only equip[0] is used, so
        // the handler expects at least one entry in equip.
        Recv_EquipUpgrade recvData = JsonHelper.Deserialize<Recv_EquipUpgrade>(packet);

        if (recvData.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvData.sys);
            DataManager.Instance.m_RecvUserData.SetUserProperty(recvData.user);
            // Finds the stored entry whose id matches the first upgraded item by trying the
            // weapon, armor and accessory lists in that order; the first match wins and later
            // lookups are skipped once beforeEquip is set.
            RecvEquipInfo beforeEquip = null;

            if (beforeEquip == null)
                beforeEquip = DataManager.Instance.m_RecvEquipData.GetRecvEquipInfo_EquipID((int)eEquipType.WEAPON, recvData.equip[0].q);
            if (beforeEquip == null)
                beforeEquip = DataManager.Instance.m_RecvEquipData.GetRecvEquipInfo_EquipID((int)eEquipType.ARMOR, recvData.equip[0].q);
            if (beforeEquip == null)
                beforeEquip = DataManager.Instance.m_RecvEquipData.GetRecvEquipInfo_EquipID((int)eEquipType.ACCESSORY, recvData.equip[0].q);

            // beforeInfo is built from the stored entry before AddData and SetRemoveEquipItem run,
            // and afterInfo from the packet entry after them; the result panel receives both to
            // show the change.
            RecvEquipInfo beforeInfo = new RecvEquipInfo(beforeEquip);


            DataManager.Instance.m_RecvEquipData.AddData(recvData.equip);
            DataManager.Instance.m_RecvEquipData.SetRemoveEquipItem(recvData.removed);

            RecvEquipInfo afterInfo = new RecvEquipInfo(recvData.equip[0]);

            UI.SetVisiblePanel<UIPanel_HeroEquipLevelUP_Result>(true, (uiPanel) =>
            {
                if (uiPanel != null)
                {
                    uiPanel.SetInfo(beforeInfo, afterInfo);
                }
            });

            // The upgrade panel is refreshed with the new state so it can keep working on the same
            // item.
            UI.GetPanel<UIPanel_HeroEquipLevelUP>(panel =>
            {
                if (panel != null)
                    panel.RefreshInfo(afterInfo);
            });
        }

    
    }

    public void Recv_Packet_EquipSell(string packet)
    {
        if (string.IsNullOrEmpty(packet)) return;
        // Selling removes the listed items and updates user properties; no equipment is added.
        Recv_EquipSell recvData = JsonHelper.Deserialize<Recv_EquipSell>(packet);

        if (recvData.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvData.sys);

            DataManager.Instance.m_RecvEquipData.SetRemoveEquipItem(recvData.removed);

            DataManager.Instance.m_RecvUserData.SetUserProperty(recvData.user);

            // Opens a message box with fixed text ids, then refreshes the division panel so the
            // removed items drop out of its list.
            UI.OpenMessageBox(10000, 372, true);

            UI.GetPanel<UIPanel_HeroEquipDivision>(panel =>
            {
                if (panel != null)
                {
                    panel.RefreshInfo();
                }
            });
        }
    }

    public void Recv_Packet_EquipEnhance(string packet)
    {
        if (string.IsNullOrEmpty(packet)) return;
        Recv_EquipEnhance recvData = JsonHelper.Deserialize<Recv_EquipEnhance>(packet);

        if (recvData.result.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvData.system);
            // Enhanced entries are stored with the flag set to true before removals run, so
            // consumed items are removed after the new state is written.
            DataManager.Instance.m_RecvEquipData.SetData(recvData.equip, true);
            DataManager.Instance.m_RecvEquipData.SetRemoveEquipItem(recvData.removed);
            DataManager.Instance.m_RecvUserData.SetUserProperty(recvData.user);
            DataManager.Instance.m_RecvItemData.SetData(recvData.items);


            // Runs once per returned entry; temp is declared inside the loop so each callback
            // captures its own RecvEquipInfo rather than a shared variable.
            for (int i = 0; i < recvData.equip.Count; i++)
            {
                RecvEquipInfo temp = new RecvEquipInfo(recvData.equip[i]);

                UI.SetVisiblePanel<UIPanel_HeroEquipEnchant_Result>(true, (uiPanel) =>
                {
                    if (uiPanel != null)
                    {
                        uiPanel.SetData(temp);
                    }
                });


                UI.GetPanel<UIPanel_HeroEquipEnchant>(panel =>
                {
                    if (panel != null)
                    {
                        panel.SetRefresh(temp);
                    }
                });
            }
        }
    }

    public void Recv_Packet_EquipDisassemble(string packet)
    {
        if (string.IsNullOrEmpty(packet)) return;
        // Disassembly stores removed equipment, sets the newly produced items with SetNewData and
        // merges the full item list with AddData.
        Recv_EquipDisassemble data = JsonHelper.Deserialize<Recv_EquipDisassemble>(packet);

        if (data.result.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(data.system);

            DataManager.Instance.m_RecvEquipData.SetRemoveEquipItem(data.removed);
            DataManager.Instance.m_RecvItemData.SetNewData(data.newitems);
            DataManager.Instance.m_RecvItemData.AddData(data.items);

            // The result panel is given only newitems, the items produced by this disassembly, not
            // the full inventory.
            UI.SetVisiblePanel<UIPanel_HeroEquipDivision_Result>(true, (uiPanel) =>
            {
                if (uiPanel != null)
                {
                    uiPanel.SetData(data.newitems);
                }
            });


    
            UI.GetPanel<UIPanel_HeroEquipDivision>(panel =>
            {
                if (panel != null)
                {
                    panel.RefreshInfo();
                }
            });
        }
    }

    public void Recv_Packet_EquipAdds(string packet)
    {
        if (string.IsNullOrEmpty(packet)) return;
        // Reward handler for equipment: stores the list and shows it on the shared gacha result
        // panel.
        Recv_EquipAdds data = JsonHelper.Deserialize<Recv_EquipAdds>(packet);

        if (data.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(data.sys);
            DataManager.Instance.m_RecvEquipData.SetData(data.equips, true);

            UI.SetVisiblePanel<UIPanel_Gacha_Result>(true, (panel) =>
            {
                if (panel != null)
                {
                    panel.SetData(data.equips);
                }
            });
        }
    }

    /// <summary>
    /// Counterpart of Recv_Packet_EquipAdds for items; the second argument false is passed to the
    /// result panel's SetData overload.
    /// </summary>
    public void Recv_Packet_ItemAdds(string packet)
    {
        if (string.IsNullOrEmpty(packet)) return;
        Recv_ItemAdds data = JsonHelper.Deserialize<Recv_ItemAdds>(packet);

        if (data.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(data.sys);
            DataManager.Instance.m_RecvItemData.SetData(data.items);
            
            UI.SetVisiblePanel<UIPanel_Gacha_Result>(true, (panel) =>
            {
                if (panel != null)
                {
                    panel.SetData(data.items, false);
                }
            });
        }
    }
    #endregion _object

    #region PVP
    /// <summary>
    /// Stores only sys and pvpinfo, then tells the main UI panel that PVP info has arrived.
    /// </summary>
    public void Recv_Packet_PVP_Info(string packet)
    {
        if (string.IsNullOrEmpty(packet)) return;
        Recv_PVP_Lobby recvData = JsonHelper.Deserialize<Recv_PVP_Lobby>(packet);

        if (recvData.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvData.sys);
            DataManager.Instance.m_RecvPvpInfo.SetData(recvData.pvpinfo);

            UI.GetPanel<UIPanel_MainUI>(panel =>
            {
                if (panel != null)
                {
                    panel.RecvPVPInfo();
                }
            });
        }
    }
    /// <summary>
    /// Stores the same lobby data as Recv_Packet_PVP_Lobby but opens no lobby panel and goes
    /// straight to the match server.
    /// </summary>
    public void Recv_Packet_PVP_Lobby_Direct(string packet)
    {
        if (string.IsNullOrEmpty(packet)) return;
        Recv_PVP_Lobby recvData = JsonHelper.Deserialize<Recv_PVP_Lobby>(packet);

        if (recvData.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvData.sys);
            DataManager.Instance.m_RecvPvpInfo.SetData(recvData.pvpinfo);
            DataManager.Instance.m_RecvPvpServer.SetData(recvData.pvpsvr);
            DataManager.Instance.m_RecvUserData.RefreshPVPInfo(recvData.pvpinfo);
            DataManager.Instance.m_RecvUserData.SetSeasonEndTime(recvData.endst);

            // m_nUsedDeck is read after RefreshPVPInfo has run with the new pvpinfo, and that deck
            // is set as the PVP deck before connecting.
            int pvpDeckID = DataManager.Instance.m_RecvUserData.m_nUsedDeck;
            DataManager.Instance.m_RecvDeckData.SetPVPDeckInfo(pvpDeckID);

            // The indicator is opened before connecting and the handler does not close it.
            UI.OpenIndicator();
            m_networkCallBack = null;
            // EventDelegate binds FindEndCallBack by method name on this component, so renaming
            // that method breaks the callback; the previous delegate is dropped first.
            m_networkCallBack = new EventDelegate(this, "FindEndCallBack");
            GameNetworkManager.Get().StartMatchServerConnect(m_networkCallBack);
        }
    }

    /// <summary>
    /// Runs when the match server connection started above reports back; it only schedules
    /// registration.
    /// </summary>
    public void FindEndCallBack()
    {
        StartCoroutine(DelayRegister());
    }

    /// <summary>
    /// Waits 0.4 seconds of scaled game time before SendRegister, so registration happens after the
    /// connection callback has returned.
    /// </summary>
    IEnumerator DelayRegister()
    {
        yield return new WaitForSeconds(0.4f);
        GameNetworkManager.Get().SendRegister();
    }


    /// <summary>
    /// Regular lobby refresh: same stores as the direct path, then notifies both the battle lobby
    /// and the ranking info panels.
    /// </summary>
    public void Recv_Packet_PVP_Lobby(string packet)
    {
        if (string.IsNullOrEmpty(packet)) return;
        Recv_PVP_Lobby recvData = JsonHelper.Deserialize<Recv_PVP_Lobby>(packet);

        if (recvData.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvData.sys);
            DataManager.Instance.m_RecvPvpInfo.SetData(recvData.pvpinfo);
            DataManager.Instance.m_RecvPvpServer.SetData(recvData.pvpsvr);
            DataManager.Instance.m_RecvUserData.RefreshPVPInfo(recvData.pvpinfo);
            DataManager.Instance.m_RecvUserData.SetSeasonEndTime(recvData.endst);

            UI.GetPanel<UIPanel_PVPBattleLobby>(panel =>
            {
                if (panel != null)
                {
                    panel.RecvPacketEnd();
                }
            });

            UI.GetPanel<UIPanel_PVPRanking_Info>(panel =>
            {
                if (panel != null)
                {
                    panel.RecvPacketEnd();
                }
            });
        }
    }

    /// <summary>
    /// The rank list is not stored in DataManager; it goes only to the ranking panel, so it is lost
    /// if that panel is not open.
    /// </summary>
    public void Recv_Packet_PVP_TopRank(string packet)
    {
        if (string.IsNullOrEmpty(packet)) return;
        Recv_PVP_TopRank recvData = JsonHelper.Deserialize<Recv_PVP_TopRank>(packet);

        if (recvData.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvData.sys);

            UI.GetPanel<UIPanel_PVPRanking>(panel =>
            {
                if (panel != null)
                {
                    panel.RecvPacketEnd(recvData.ranklist);
                }
            });
        }
    }

    /// <summary>
    /// Only sys is stored; nothing else from this response is used.
    /// </summary>
    public void Recv_Packet_PVP_DetailRank(string packet)
    {
        if (string.IsNullOrEmpty(packet)) return;
        Recv_PVP_DetailRank recvData = JsonHelper.Deserialize<Recv_PVP_DetailRank>(packet);

        if (recvData.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvData.sys);
        }
    }
    #endregion PVP

    #region Hero
    public void Recv_Packet_Hero_SetEquip(string packet)
    {
        if (string.IsNullOrEmpty(packet)) return;
        Recv_Hero_SetEquip recvData = JsonHelper.Deserialize<Recv_Hero_SetEquip>(packet);

        if (recvData.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvData.sys);
            // Equipment is stored with the flag false, unlike the reward paths, and before the
            // hero so the equip view below reads both.
            DataManager.Instance.m_RecvEquipData.SetData(recvData.equip, false);

            DataManager.Instance.m_RecvHeroData.SetData(recvData.hero);

            SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Item_Equip, false);

            UI.GetPanel<UIPanel_HeroManage>(panel =>
            {
                if (panel != null)
                    panel.ViewHeroEquipInfo(true);
            });
        }
    }

    public void Recv_Packet_Hero_Unquip(string packet)
    {
        if (string.IsNullOrEmpty(packet)) return;
        // Unequip reuses the Recv_Hero_SetEquip response type but stores only sys and hero, not
        // the equip list.
        Recv_Hero_SetEquip recvData = JsonHelper.Deserialize<Recv_Hero_SetEquip>(packet);

        if (recvData.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvData.sys);
            DataManager.Instance.m_RecvHeroData.SetData(recvData.hero);

            SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Item_UnEquip, false);

            UI.GetPanel<UIPanel_HeroManage>(panel =>
            {
                if (panel != null)
                    panel.ViewHeroEquipInfo(true);
            });
        }
    }

    /// <summary>
    /// After storing the hero, up to five open panels are refreshed: temper, temper upgrade, change
    /// temper (closed), hero manage and skill tooltip; then a fixed message box opens.
    /// </summary>
    public void Recv_Packet_Hero_SetTalent(string packet)
    {
        if (string.IsNullOrEmpty(packet)) return;
        Recv_Hero_SetTalent recvData = JsonHelper.Deserialize<Recv_Hero_SetTalent>(packet);

        if (recvData.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvData.sys);
            DataManager.Instance.m_RecvHeroData.SetData(recvData.hero);


            UI.GetPanel<UIPanel_HeroTemper>(panel =>
            {
                if (panel != null)
                {
                    panel.RefreshInfo();
                }
            });

            UI.GetPanel<UIPanel_HeroTemper_Upgrade>(panel =>
            {
                if (panel != null)
                {
                    panel.Callback_Upgrade();
                }
            });

            UI.GetPanel<UIPanel_ChangeTemper>(panel =>
            {
                if (panel != null)
                {
                    panel.OnButtonClose();
                }
            });

            UI.GetPanel<UIPanel_HeroManage>(panel =>
            {
                if (panel != null)
                {
                    panel.RefreshHeroInfo();
                }
            });

            UI.GetPanel<UIPanel_Tooltip_SKill>(panel =>
            {
                if (panel != null)
                {
                    panel.RefreshData();
                }
            });

            UI.OpenMessageBox(10000, 20079, true);
        }
    }


    /// <summary>
    /// Refreshes the enchant panel one second after the call, holding the panel and hero references
    /// until then.
    /// </summary>
    IEnumerator RefreshDataDelay(UIPanel_HeroEnchant panel, RecvHeroInfo refreshHero)
    {
        yield return new WaitForSeconds(1f);
        panel.RefreshData(refreshHero);
    }

    public void Recv_Packet_Hero_Upgrade(string packet)
    {
        // bIsTuto is true only when TutorialManager exists, Expansion() returns true and the
        // current tutorial index equals the fixed value checked here.
        bool bIsTuto = false;
        if(TutorialManager.Get() != null && TutorialManager.Get().Expansion() && TutorialManager.Get().GetNowTutoIndex() == 168)
        {
            bIsTuto = true;
        }

        if(bIsTuto)
        {
            // During that tutorial step every occurrence of the literal text is replaced in the
            // raw JSON with the table id of the third hero (index 2) of the first stored deck,
            // before parsing.
            packet = packet.Replace("1004", DataManager.Instance.m_RecvDeckData.m_ListRecvDeckInfo[0].m_ListHeroTableID[2].ToString());
        }

        if (string.IsNullOrEmpty(packet)) return;
        Recv_Hero_Upgrade recvData = JsonHelper.Deserialize<Recv_Hero_Upgrade>(packet);

        if (recvData.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvData.sys);
            // RefreshData returns the stored hero, which the panels, notice and result screen
            // below all use.
            RecvHeroInfo refreshHero = DataManager.Instance.m_RecvHeroData.RefreshData(recvData.hero);
            DataManager.Instance.m_RecvItemData.SetData(recvData.items);
            DataManager.Instance.m_RecvUserData.SetUserProperty(recvData.user);

            // Deck info is updated from the response so decks holding the upgraded hero match the
            // new data.
            DataManager.Instance.m_RecvDeckData.SetChangeDeckInfo(recvData.decks);
            SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Upgrade_Hero, false);

   


            // The condition help list is read, its HERO_ENCHANT entry cleared, and the whole list
            // written back.
            List<bool> tempList = DataManager.Instance.m_ViewNotiInfo.GetCondHelp();
            tempList[(int)eConditionHelp.HERO_ENCHANT] = false;
            DataManager.Instance.m_ViewNotiInfo.SetCondHelp(tempList);

            

            // The enchant panel refresh is delayed through RefreshDataDelay, while hero manage and
            // the result panel update at once.
            UI.GetPanel<UIPanel_HeroEnchant>(panel =>
            {
                if (panel != null)
                {
                    StartCoroutine(RefreshDataDelay(panel, refreshHero));

                }

            });

            UI.GetPanel<UIPanel_HeroManage>(panel =>
            {
                panel.SetHeroInfo(refreshHero, true);
            });

            UI.SetVisiblePanel<UIPanel_Gacha_Result>(true, (panel) =>
            {
                if (panel != null)
                {
                    panel.SetEnchantHeroInfo(refreshHero);
                }
            });


            // The localized template gets the hero's full name as argument 0 and the enchant value
            // as argument 1 and is shown as a toast.
            string strEnchantMessag = string.Format(LocalizationManager.Instance.GetTextValue(306, LanguageDefine.Type.Common, LanguageDefine.StringType.name), refreshHero.GetData_FullName(), refreshHero.GetData_Enchant());
            UI.OpenToastNotice(strEnchantMessag);
        }
    }

    public void Recv_Packet_Hero_Exchange(string packet)
    {
        if (string.IsNullOrEmpty(packet)) return;
        Recv_Hero_Exchange recvData = JsonHelper.Deserialize<Recv_Hero_Exchange>(packet);

        if (recvData.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvData.sys);


            // Essence gained is computed against the stored value before SetUserProperty runs with
            // the same user block; for example stored 120 and response 150 give 30, which becomes
            // argument 0 of the message.
            int tempFress =  recvData.user.ess - DataManager.Instance.m_RecvUserData.m_Essence;

            DataManager.Instance.m_RecvItemData.SetData(recvData.items);
            DataManager.Instance.m_RecvUserData.SetUserProperty(recvData.user);
            // The enchant message panel is hidden and the enchant panel refreshed before the
            // result message opens.
            UI.SetVisiblePanel<UIPanel_HeroEnchant_Message>(false);

            UI.GetPanel<UIPanel_HeroEnchant>(panel =>
            {
                if (panel != null)
                {
                    panel.RefreshSetting();
                }
            });

            UI.OpenMessageBox(10000, string.Format(LocalizationManager.Instance.GetTextValue(20080, LanguageDefine.Type.Common, LanguageDefine.StringType.name),tempFress), true);
        }
    }

    public void Recv_Packet_Hero_Make(string packet)
    {
        if (string.IsNullOrEmpty(packet)) return;
        // Hero creation stores items, equipment and the new hero, closes hero manage and shows the
        // hero on the gacha result panel.
        Recv_Hero_Make data = JsonHelper.Deserialize<Recv_Hero_Make>(packet);

        if (data.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(data.sys);
            DataManager.Instance.m_RecvItemData.SetData(data.items);
            DataManager.Instance.m_RecvEquipData.SetData(data.equips, true);

            RecvHeroInfo refrehshHero = DataManager.Instance.m_RecvHeroData.SetData(data.hero);

            UI.SetVisiblePanel<UIPanel_HeroManage>(false);

            UI.SetVisiblePanel<UIPanel_Gacha_Result>(true, (panel) =>
            {
                if (panel != null)
                {
                    // The panel receives the raw HeroInfo from the packet, not the stored
                    // RecvHeroInfo returned above.
                    panel.SetData_HeroMake(data.hero);
                }
            });
        }
    }

    public void Recv_Packet_Hero_Add(string packet)
    {
        if (string.IsNullOrEmpty(packet)) return;
        // Reuses the Recv_Hero_SetEquip response type; only sys and hero are read.
        Recv_Hero_SetEquip data = JsonHelper.Deserialize<Recv_Hero_SetEquip>(packet);

        if (data.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(data.sys);
            DataManager.Instance.m_RecvHeroData.SetData(data.hero);

            UI.SetVisiblePanel<UIPanel_Gacha_Result>(true, (panel) =>
            {
                if (panel != null)
                {
                    // The result panel's SetData takes a list, so the single hero is wrapped in a
                    // one-element list.
                    List<HeroInfo> tempList = new List<HeroInfo>();
                    tempList.Add(data.hero);
                    panel.SetData(tempList);
                }
            });
        }
    }
    #endregion Hero

    #region Unit
    public void Recv_Packet_Unit_StartUpgrade(string packet)
    {
        if (string.IsNullOrEmpty(packet)) return;
        // Starting an unit upgrade stores user properties and the upgrade entry, closes the
        // upgrade panel and refreshes views keyed by unitupg.c.
        Recv_Unit_Upgrade data = JsonHelper.Deserialize<Recv_Unit_Upgrade>(packet);

        if (data.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(data.sys);
            DataManager.Instance.m_RecvUserData.SetUserProperty(data.user);


            DataManager.Instance.m_RecvUnitData.SetUpgradeUnitList(data.unitupg);

            UI.OpenToastNotice(20061);

      

            UI.SetVisiblePanel<UIPanel_UnitUpgrade>(false);

            SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Upgrade_Unit_Start, false);

        

            UI.GetPanel<UIPanel_UnitManage>(panel =>
            {
                if (panel != null) panel.RefreshSetting();
            });


            UI.GetPanel<UIPanel_Tooltip>(panel =>
            {
                if (panel != null)
                {
                    // Both tooltip panels are refreshed with the unit code from the upgrade entry
                    // so they show the in-progress state.
                    panel.RefreshUnitInfo(data.unitupg.c);
                }
            });

            UI.GetPanel<UIPanel_Tooltip_Unit>(panel =>
            {
                if (panel != null)
                {
                    panel.RefreshData(data.unitupg.c);
                }
            });
        }
    }

    /// <summary>
    /// 유닛 업그레이드 완료
    /// </summary>
    public void Recv_Packet_Unit_CompleteUpgrade(string packet)
    {
        if (string.IsNullOrEmpty(packet)) return;
        Recv_Unit_CompleteUpgrade data = JsonHelper.Deserialize<Recv_Unit_CompleteUpgrade>(packet);

        if (data.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(data.sys);
            // Order matters: the stored unit is swapped from oldunit to newunit, its upgrade entry
            // removed, deck unit codes rewritten, then each deck's unit list replaced from the
            // response.
            DataManager.Instance.m_RecvUnitData.SetChangeUnit(data.oldunit, data.newunit);
            DataManager.Instance.m_RecvUnitData.SetRemoveUpgradeUnit(data.oldunit);
            DataManager.Instance.m_RecvDeckData.SetChangeDeckUnitCode(data.oldunit, data.newunit);

            // Each returned deck entry supplies a deck id and its unit list; an empty decks list
            // skips this step.
            for (int i = 0; i < data.decks.Count; i++)
            {
                DataManager.Instance.m_RecvDeckData.SetChangeDeckUnit(data.decks[i].did, data.decks[i].us);
            }
            
            DataManager.Instance.m_RecvUserData.SetUserProperty(data.user);

            UI.OpenToastNotice(20062);

            // Same pattern as the hero upgrade: the UNIT_ENCHANT entry of the condition help list
            // is cleared and the list written back.
            List<bool> tempList  = DataManager.Instance.m_ViewNotiInfo.GetCondHelp();
            tempList[(int)eConditionHelp.UNIT_ENCHANT] = false;
            DataManager.Instance.m_ViewNotiInfo.SetCondHelp(tempList);
            
            UI.SetVisiblePanel<UIPanel_UnitUpgrade>(false);
            
            SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Upgrade_Unit_End, false);
            

            UI.GetPanel<UIPanel_UnitManage>(panel =>
            {
                if (panel != null) panel.RefreshSetting();
            });

            UI.GetPanel<UIPanel_Tooltip>(panel =>
            {
                if (panel != null)
                {
                    panel.RefreshUnitInfo(data.newunit);
                }
            });

            UI.GetPanel<UIPanel_Tooltip_Unit>(panel =>
            {
                if (panel != null)
                {
                    panel.RefreshData(data.newunit);
                }
            });

            // The result panel is given both codes so it can show the unit before and after.
            UI.SetVisiblePanel<UIPanel_Gacha_Result>(true, (panel) =>
            {
                if (panel != null)
                {
                    panel.SetUpgradeUnitInfo(data.oldunit, data.newunit);
                }
            });
        }
    }

    public void Recv_Packet_Unit_Add(string packet)
    {
        if (string.IsNullOrEmpty(packet)) return;
        // Unit rewards arrive as a single code, stored with the flag true.
        Recv_Unit_Add data = JsonHelper.Deserialize<Recv_Unit_Add>(packet);

        if (data.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(data.sys);
            DataManager.Instance.m_RecvUnitData.SetData(data.unit, true);

            UI.SetVisiblePanel<UIPanel_Gacha_Result>(true, (panel) =>
            {
                if (panel != null)
                {
                    // The result panel's SetData takes a list, so the single unit code is wrapped
                    // in a one-element list.
                    List<int> tempUnitList = new List<int>();
                    tempUnitList.Add(data.unit);
                    panel.SetData(tempUnitList);
                }
            });

        }
    }
    #endregion Unit
    #endregion public method
}

/*
 * Turns JSON responses from the game server into client state and UI updates for mail, admin
 * resource grants and guild actions. Each handler returns at once on a null or empty packet,
 * deserializes it through JsonHelper into a typed response, and does nothing more unless rs equals
 * ResultCode.Success. On success it writes the payload into stores on DataManager.Instance, and
 * only after that refreshes panels through UI.GetPanel or UI.SetVisiblePanel callbacks, which skip
 * a null panel. The mail claim handlers read the old currency totals before overwriting them.
 * Several guild handlers read m_TargetGuildMember_ID and then reset it to -1.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public partial class WebPacketManager : MonoBehaviour {

    /// <summary>
    /// Stores the received mailbox before either panel callback runs, so both the mail panel and
    /// the main UI notice check read the new data.
    /// </summary>
    public void Recv_Packet_Mail_Get(string packet)
    {
        if (string.IsNullOrEmpty(packet) == true)
            return;

        Recv_Mail_Get recvdata = JsonHelper.Deserialize<Recv_Mail_Get>(packet);

        // Any result code other than Success leaves the mailbox and both panels untouched, and
        // this handler shows no error.
        if (recvdata.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvMailData.SetData(recvdata.mailbox);

            // The mail panel is refreshed only when GetPanel hands back an instance; with a null
            // panel the stored mailbox is still updated.
            UI.GetPanel<UIPanel_Mail>(delegate (UIPanel_Mail panel)
            {
                if(panel != null)
                {
                    panel.Recv_Mail_Info();
                }
            });

            // MainUI 우편 notice
            UI.GetPanel<UIPanel_MainUI>(delegate (UIPanel_MainUI panel)
            {
                if (panel != null)
                {
                    panel.CheckNotice_Mail();
                }
            });
        }
    }

    /// <summary>
    /// Claims every mail at once. The reward amounts shown to the player are differences between
    /// the server's new totals and the totals still held locally, so the steps must stay in this
    /// order: derive the deltas, build the item list, then overwrite the stores.
    /// </summary>
    public void Recv_Packet_Mail_RecvAll(string packet)
    {
        if (string.IsNullOrEmpty(packet) == true)
            return;

        Recv_Mail_Recv recvdata = JsonHelper.Deserialize<Recv_Mail_Recv>(packet);

        if (recvdata.rs.Equals(ResultCode.Success))
        {
            // This runs only on success, so a failed claim keeps the mail data's receive state as
            // it was.
            DataManager.Instance.m_RecvMailData.SetRecvMailState(false);

			SoundManager.Get().PlayEffect(SSGEffectType.UI_Mail_Get, 0.7f);

			// Each amount starts at zero and is replaced only when the server reports a positive
			// total for that currency. For example, a server gold of 1500 with a stored m_nGold of
			// 1000 gives gold = 500. A server gold of 0 keeps gold at 0 instead of producing
			// -1000, while a positive total below the stored one still yields a negative amount.
			int gold = 0;
            int elixir = 0;
            int diamond = 0;
            int essence = 0;
            int honor = 0;

            if (recvdata.user.gold > 0)
                gold = recvdata.user.gold - DataManager.Instance.m_RecvUserData.m_nGold;
            if (recvdata.user.elx > 0)
                elixir = recvdata.user.elx - DataManager.Instance.m_RecvUserData.m_nElixir;
            // The dia field is compared against m_nCash and ess against m_Essence, so these pairs
            // must keep matching if the user data fields are renamed or split.
            if (recvdata.user.dia > 0)
                diamond = recvdata.user.dia - DataManager.Instance.m_RecvUserData.m_nCash;
            if (recvdata.user.ess > 0)
                essence = recvdata.user.ess - DataManager.Instance.m_RecvUserData.m_Essence;
            if (recvdata.user.hnr > 0)
                honor = recvdata.user.hnr - DataManager.Instance.m_RecvUserData.m_nHonor;

            // CheckData reads the item store before SetData replaces it with the same items, so
            // the list it returns is based on the pre-claim contents. Moving it after the SetData
            // call would make it run against the already-updated store.
            List<ItemInfo> itemList = DataManager.Instance.m_RecvItemData.CheckData(recvdata.items, false);

            // This overwrites the local totals. It must stay after the five deltas above, because
            // they read the stored totals as they were before this update.
            DataManager.Instance.m_RecvUserData.SetUserProperty(recvdata.user);
            DataManager.Instance.m_RecvEquipData.SetData(recvdata.equips, true);
            DataManager.Instance.m_RecvItemData.SetData(recvdata.items, false);
            DataManager.Instance.m_RecvHeroData.SetData(recvdata.hero);

            UI.GetPanel<UIPanel_MainUI>(delegate (UIPanel_MainUI panel)
            {
                if (panel != null)
                {
                    panel.RefreshTopBarInfo();
                }
            });

            UI.GetPanel<UIPanel_Mail>(delegate (UIPanel_Mail panel)
            {
                if (panel != null)
                {
                    panel.RefreshSetting();
                }
            });

			// The anonymous method captures the locals computed above, so the result panel
			// receives these amounts, the equipment, the item list and the hero whenever
			// SetVisiblePanel invokes it.
			UI.SetVisiblePanel<UIPanel_Gacha_Result>(true, delegate (UIPanel_Gacha_Result panel)
			{
				if (panel != null)
				{
					panel.SetData_Mail_Recv(gold, elixir, diamond, essence, honor, recvdata.equips, itemList, recvdata.hero);
				}
			});
		}
    }

    /// <summary>
    /// Claims a single mail with the same response type and the same sequence of steps as the
    /// claim-all handler. Only the way the currency deltas are written differs, so a change to one
    /// handler's logic needs the same edit in the other.
    /// </summary>
    public void Recv_Packet_Mail_Recv(string packet)
    {
        if (string.IsNullOrEmpty(packet) == true)
            return;

        Recv_Mail_Recv recvdata = JsonHelper.Deserialize<Recv_Mail_Recv>(packet);

        if (recvdata.rs.Equals(ResultCode.Success))
        {
			DataManager.Instance.m_RecvMailData.SetRecvMailState(false);

            // As in the claim-all handler, an amount stays at zero unless the server sends a
            // positive total for that currency.
            int gold = recvdata.user.gold > 0 ? recvdata.user.gold - DataManager.Instance.m_RecvUserData.m_nGold : 0;
            int elixir = recvdata.user.elx > 0 ? recvdata.user.elx - DataManager.Instance.m_RecvUserData.m_nElixir : 0;
            int diamond = recvdata.user.dia > 0 ? recvdata.user.dia - DataManager.Instance.m_RecvUserData.m_nCash : 0;
            int essence = recvdata.user.ess > 0 ? recvdata.user.ess - DataManager.Instance.m_RecvUserData.m_Essence : 0;
            int honor = recvdata.user.hnr > 0 ? recvdata.user.hnr - DataManager.Instance.m_RecvUserData.m_nHonor : 0;

            // As in the claim-all handler, the item comparison has to run before the item store is
            // overwritten.
            List<ItemInfo> itemList = DataManager.Instance.m_RecvItemData.CheckData(recvdata.items, false);

            DataManager.Instance.m_RecvUserData.SetUserProperty(recvdata.user);
            DataManager.Instance.m_RecvEquipData.SetData(recvdata.equips, true);
            DataManager.Instance.m_RecvItemData.SetData(recvdata.items, false);
            DataManager.Instance.m_RecvHeroData.SetData(recvdata.hero);

            UI.GetPanel<UIPanel_MainUI>(delegate (UIPanel_MainUI panel)
            {
                if (panel != null)
                {
                    panel.RefreshTopBarInfo();
                }
            });

            UI.GetPanel<UIPanel_Mail>(delegate (UIPanel_Mail panel)
            {
                if (panel != null)
                {
                    panel.RefreshSetting();
                }
            });

            // Opens the same result panel as the claim-all path, with the same argument order.
            UI.SetVisiblePanel<UIPanel_Gacha_Result>(true, delegate (UIPanel_Gacha_Result panel)
            {
                if (panel != null)
                {
                    panel.SetData_Mail_Recv(gold, elixir, diamond, essence, honor, recvdata.equips, itemList, recvdata.hero);
                }
            });
        }
    }


    // ADMIN COMMAND
    public void Recv_Packet_AddExp(string packet)
    {
        // This responds to an admin command that adds experience. Unlike the currency grants
        // below, it applies the user payload through SetExp rather than SetUserProperty, then
        // shows a fixed notice box and refreshes the main UI top bar.
        if (string.IsNullOrEmpty(packet) == true)
            return;

        Recv_AddExp recvdata = JsonHelper.Deserialize<Recv_AddExp>(packet);

        if (recvdata.rs.Equals(ResultCode.Success))
        {
            // System data is stored before user data, which is the order every admin and guild
            // handler here follows.
            DataManager.Instance.m_RecvSystemData.SetData(recvdata.sys);
            DataManager.Instance.m_RecvUserData.SetExp(recvdata.user);

            // The notice text is a literal string rather than a LocalizationManager lookup like
            // the guild toasts, so it does not change with the language setting.
            UI.OpenMessageBox("알림", "경험치를 추가 하였습니다.", true, false, false, null);

            UI.GetPanel<UIPanel_MainUI>(delegate (UIPanel_MainUI panel)
            {
                if (panel != null)
                {
                    panel.RefreshTopBarInfo();
                }
            });
        }
    }

    /// <summary>
    /// Same flow as the experience grant, except that the whole user property set is replaced
    /// through SetUserProperty.
    /// </summary>
    public void Recv_Packet_AddElixir(string packet)
    {
        if (string.IsNullOrEmpty(packet) == true)
            return;

        Recv_AddElixir recvdata = JsonHelper.Deserialize<Recv_AddElixir>(packet);

        if (recvdata.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvdata.sys);
            DataManager.Instance.m_RecvUserData.SetUserProperty(recvdata.user);

            UI.OpenMessageBox("알림", "엘릭서를 추가 하였습니다.", true, false, false, null);

            UI.GetPanel<UIPanel_MainUI>(delegate (UIPanel_MainUI panel)
            {
                if (panel != null)
                {
                    panel.RefreshTopBarInfo();
                }
            });
        }
    }

    /// <summary>
    /// Identical to the elixir grant apart from the response type and the notice text.
    /// </summary>
    public void Recv_Packet_AddGold(string packet)
    {
        if (string.IsNullOrEmpty(packet) == true)
            return;

        Recv_AddGold recvdata = JsonHelper.Deserialize<Recv_AddGold>(packet);

        if (recvdata.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvdata.sys);
            DataManager.Instance.m_RecvUserData.SetUserProperty(recvdata.user);

            UI.OpenMessageBox("알림", "골드를 추가 하였습니다.", true, false, false, null);

            UI.GetPanel<UIPanel_MainUI>(delegate (UIPanel_MainUI panel)
            {
                if (panel != null)
                {
                    panel.RefreshTopBarInfo();
                }
            });
        }
    }

    /// <summary>
    /// Identical to the elixir grant apart from the response type and the notice text.
    /// </summary>
    public void Recv_Packet_AddDia(string packet)
    {
        if (string.IsNullOrEmpty(packet) == true)
            return;

        Recv_AddDia recvdata = JsonHelper.Deserialize<Recv_AddDia>(packet);

        if (recvdata.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvdata.sys);
            DataManager.Instance.m_RecvUserData.SetUserProperty(recvdata.user);

            UI.OpenMessageBox("알림", "다이아를 추가 하였습니다.", true, false, false, null);

            UI.GetPanel<UIPanel_MainUI>(delegate (UIPanel_MainUI panel)
            {
                if (panel != null)
                {
                    panel.RefreshTopBarInfo();
                }
            });
        }
    }

    /// <summary>
    /// Applies the user payload through SetStamina rather than SetUserProperty; everything else
    /// matches the other grants.
    /// </summary>
    public void Recv_Packet_AddStamina(string packet)
    {
        if (string.IsNullOrEmpty(packet) == true)
            return;


        Recv_AddStamina recvdata = JsonHelper.Deserialize<Recv_AddStamina>(packet);

        if (recvdata.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvdata.sys);
            DataManager.Instance.m_RecvUserData.SetStamina(recvdata.user);

            UI.OpenMessageBox("알림", "스테미너를 추가 하였습니다.", true, false, false, null);

            UI.GetPanel<UIPanel_MainUI>(delegate (UIPanel_MainUI panel)
            {
                if (panel != null)
                {
                    panel.RefreshTopBarInfo();
                }
            });
        }
    }

    /// <summary>
    /// Same flow as the elixir grant, with its own response type and notice text.
    /// </summary>
    public void Recv_Packet_AddHonor(string packet)
    {
        if (string.IsNullOrEmpty(packet) == true)
            return;


        Recv_AddHonor recvdata = JsonHelper.Deserialize<Recv_AddHonor>(packet);

        if (recvdata.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvdata.sys);
            DataManager.Instance.m_RecvUserData.SetUserProperty(recvdata.user);

            UI.OpenMessageBox("알림", "명예포인트를 추가 하였습니다.", true, false, false, null);

            UI.GetPanel<UIPanel_MainUI>(delegate (UIPanel_MainUI panel)
            {
                if (panel != null)
                {
                    panel.RefreshTopBarInfo();
                }
            });
        }
    }

    /// <summary>
    /// Deserializes into Recv_AddHonor and applies it exactly like the honor grant; only the notice
    /// text differs.
    /// </summary>
    public void Recv_Packet_AddToken(string packet)
    {
        if (string.IsNullOrEmpty(packet) == true)
            return;

        Recv_AddHonor recvdata = JsonHelper.Deserialize<Recv_AddHonor>(packet);

        if (recvdata.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvdata.sys);
            DataManager.Instance.m_RecvUserData.SetUserProperty(recvdata.user);

            UI.OpenMessageBox("알림", "만능토큰을 추가 하였습니다.", true, false, false, null);

            UI.GetPanel<UIPanel_MainUI>(delegate (UIPanel_MainUI panel)
            {
                if (panel != null)
                {
                    panel.RefreshTopBarInfo();
                }
            });
        }
    }

    // GUILD
    public void Recv_Packet_GuildGet(string packet)
    {
        // Loads the player's own guild. The id from ginfo.gi goes into user data first, then the
        // guild info and member list are stored, and finally SetCurGuild receives the em and na of
        // the same info before the guild panel redraws.
        if (string.IsNullOrEmpty(packet) == true)
            return;

        Recv_GuildGet recvdata = JsonHelper.Deserialize<Recv_GuildGet>(packet);

        if(recvdata.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvdata.sys);

            DataManager.Instance.m_RecvUserData.SetGuildID(recvdata.ginfo.gi);

            DataManager.Instance.m_RecvGuildData.SetData_GuildInfo(recvdata.ginfo);
            DataManager.Instance.m_RecvGuildData.SetData_GuildMember(recvdata.gmlist);
            // The guild-info handler also calls SetCurGuild, with the em and na of whichever guild
            // was queried, so this value holds the most recently received guild rather than always
            // the player's own.
            DataManager.Instance.m_RecvGuildData.SetCurGuild(recvdata.ginfo.em, recvdata.ginfo.na);

            UI.GetPanel<UIPanel_Guild>(delegate (UIPanel_Guild panel)
            {
                if (panel != null)
                {
                    panel.RefreshGuildInfo();
                }
            });
        }
    }

    /// <summary>
    /// Replaces both the join list and the recommended list from one response, then redraws the
    /// join list through the no-argument overload.
    /// </summary>
    public void Recv_Packet_GuildPlaza(string packet)
    {
        if (string.IsNullOrEmpty(packet) == true)
            return;

        Recv_GuildPlaza recvdata = JsonHelper.Deserialize<Recv_GuildPlaza>(packet);

        if (recvdata.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvdata.sys);

            DataManager.Instance.m_RecvGuildData.SetData_Join(recvdata.jlist);
            DataManager.Instance.m_RecvGuildData.SetData_Recommend(recvdata.rlist);

            UI.GetPanel<UIPanel_Guild>(delegate (UIPanel_Guild panel)
            {
                if (panel != null)
                {
                    panel.RefreshJoinList();
                }
            });
        }
    }

    /// <summary>
    /// Stores data exactly like the plaza handler; the only difference is the true passed to
    /// RefreshJoinList.
    /// </summary>
    public void Recv_Packet_GuildPlaza_Search(string packet)
    {
        if (string.IsNullOrEmpty(packet) == true)
            return;

        Recv_GuildPlaza recvdata = JsonHelper.Deserialize<Recv_GuildPlaza>(packet);

        if (recvdata.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvdata.sys);

            DataManager.Instance.m_RecvGuildData.SetData_Join(recvdata.jlist);
            DataManager.Instance.m_RecvGuildData.SetData_Recommend(recvdata.rlist);

            UI.GetPanel<UIPanel_Guild>(delegate (UIPanel_Guild panel)
            {
                if (panel != null)
                {
                    panel.RefreshJoinList(true);
                }
            });
        }
    }

    /// <summary>
    /// A join request response only stores guid as the user's guild id and redraws through
    /// RefreshSetting(0); no guild info or member list is stored here.
    /// </summary>
    public void Recv_Packet_GuildRequest(string packet)
    {
        if (string.IsNullOrEmpty(packet) == true)
            return;

        Recv_GuildRequest recvdata = JsonHelper.Deserialize<Recv_GuildRequest>(packet);

        if (recvdata.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvdata.sys);

            DataManager.Instance.m_RecvUserData.SetGuildID(recvdata.guid);

            UI.GetPanel<UIPanel_Guild>(delegate (UIPanel_Guild panel)
            {
                if (panel != null)
                {
                    panel.RefreshSetting(0);
                    
                }
            });
        }
    }

    /// <summary>
    /// Creating a guild also replaces user properties from recvdata.user, on top of storing the new
    /// guild id, info and members. The id comes from ginfo.gi, not a separate guid field, and
    /// SetCurGuild is not called on this path.
    /// </summary>
    public void Recv_Packet_GuildCreate(string packet)
    {
        if (string.IsNullOrEmpty(packet) == true)
            return;

        Recv_GuildCreate recvdata = JsonHelper.Deserialize<Recv_GuildCreate>(packet);

        if (recvdata.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvdata.sys);
            DataManager.Instance.m_RecvUserData.SetUserProperty(recvdata.user);

            DataManager.Instance.m_RecvUserData.SetGuildID(recvdata.ginfo.gi);
            DataManager.Instance.m_RecvGuildData.SetData_GuildInfo(recvdata.ginfo);
            DataManager.Instance.m_RecvGuildData.SetData_GuildMember(recvdata.gmlist);

            UI.GetPanel<UIPanel_Guild>(delegate (UIPanel_Guild panel)
            {
                if (panel != null)
                {
                    panel.RefreshGuildInfo();
                }
            });
        }
    }

    /// <summary>
    /// Only the em and na of the received guild are kept, as the current guild. The full info and
    /// member list go straight to the info panel through SetData and are not written to the guild
    /// store.
    /// </summary>
    public void Recv_Packet_GuildInfo(string packet)
    {
        if (string.IsNullOrEmpty(packet) == true)
            return;

        Recv_GuildInfo recvdata = JsonHelper.Deserialize<Recv_GuildInfo>(packet);

        if (recvdata.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvdata.sys);
            DataManager.Instance.m_RecvGuildData.SetCurGuild(recvdata.ginfo.em, recvdata.ginfo.na);
            UI.SetVisiblePanel<UIPanel_Guild_Info>(true, delegate (UIPanel_Guild_Info panel)
            {
                if (panel != null)
                {
                    panel.SetData(recvdata.ginfo, recvdata.gmlist);
                }
            });
        }
    }

    /// <summary>
    /// Shows a member's profile in the ranking info panel, using flags held in the guild store.
    /// </summary>
    public void Recv_Packet_GuildUserInfo(string packet)
    {
        if (string.IsNullOrEmpty(packet) == true)
            return;

        Recv_GuildUserInfo recvdata = JsonHelper.Deserialize<Recv_GuildUserInfo>(packet);

        if (recvdata.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvdata.sys);

            UI.SetVisiblePanel<UIPanel_PVPRanking_Info>(true, delegate (UIPanel_PVPRanking_Info panel)
            {
                if (panel != null)
                {
                    // bWait is true only when the stored guild grade is 2; it is taken from the
                    // stored guild info, not from the received user info. The target member id and
                    // member flag are read, then reset to -1 and false inside this callback, so
                    // they are cleared only when the panel exists; with a null panel they carry
                    // over to the next response.
                    bool bWait = DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_Guild_Grade == 2 ? true : false;
                    panel.Refresh_GuildInfo(recvdata.userinfo, bWait, DataManager.Instance.m_RecvGuildData.m_TargetGuildMember_ID, DataManager.Instance.m_RecvGuildData.m_GuildMember);
                    DataManager.Instance.m_RecvGuildData.m_TargetGuildMember_ID = -1;
                    DataManager.Instance.m_RecvGuildData.m_GuildMember = false;
                }
            });
           
        }
    }

    /// <summary>
    /// Leaving stores the returned guid as the new guild id and redraws through RefreshSetting(0),
    /// the same as the join request. The stored guild info and members are not reset here.
    /// </summary>
    public void Recv_Packet_GuildWithdraw(string packet)
    {
        if (string.IsNullOrEmpty(packet) == true)
            return;

        Recv_GuildWithdraw recvdata = JsonHelper.Deserialize<Recv_GuildWithdraw>(packet);

        if (recvdata.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvdata.sys);
            DataManager.Instance.m_RecvUserData.SetGuildID(recvdata.guid);

            UI.GetPanel<UIPanel_Guild>(delegate (UIPanel_Guild panel)
            {
                if (panel != null)
                {
                    panel.RefreshSetting(0);
                }
            });
        }
    }

    /// <summary>
    /// Replaces the stored guild chat with glogs before the guild panel redraws its chat view.
    /// </summary>
    public void Recv_Packet_GuildLog(string packet)
    {
        if (string.IsNullOrEmpty(packet) == true)
            return;

        Recv_GuildLog recvdata = JsonHelper.Deserialize<Recv_GuildLog>(packet);

        if (recvdata.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvdata.sys);
            DataManager.Instance.m_RecvGuildData.SetData_GuildChat(recvdata.glogs);

            UI.GetPanel<UIPanel_Guild>(delegate (UIPanel_Guild panel)
            {
                if (panel != null)
                {
                    panel.RefreshGuildChat();
                }
            });
            
        }
    }


    // Only Master
    public void Recv_Packet_GuildMaster(string packet)
    {
        // General master-side refresh in which each part of the response is optional. Guild info
        // is applied only when ginfo.gi is 0 or higher, a member only when gmember.uid is
        // positive, and the guild id only when guid is not -1. The join request list is replaced
        // on every successful response.
        if (string.IsNullOrEmpty(packet) == true)
            return;

        Recv_GuildMaster recvdata = JsonHelper.Deserialize<Recv_GuildMaster>(packet);

        if (recvdata.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvdata.sys);

            // gi( 길드 ID )가 -1이 아니라는건 뭔가 변경됐다고 판단해서 받아오는 것. 
            if (recvdata.ginfo.gi >= 0)
            {
                // CheckData_GuildInfo runs before SetData_GuildInfo, so it sees the previously
                // stored guild info rather than the new one.
                int curIndex = DataManager.Instance.m_RecvGuildData.CheckData_GuildInfo(recvdata.ginfo);
                DataManager.Instance.m_RecvGuildData.SetData_GuildInfo(recvdata.ginfo);
            }

            DataManager.Instance.m_RecvGuildData.SetData_GuildJoinRequest(recvdata.reqlist);

            // recvdata.gmember의 유저ID가 0이 넘는다는건 멤버 중 한명이 바꼇거나 새로 들어왔을 때이다.
            if (recvdata.gmember.uid > 0)
            {
                DataManager.Instance.m_RecvGuildData.RefreshData_GuildMember(recvdata.gmember);
            }

            // Both info popups are hidden before the guild panel redraws, with a null callback
            // because nothing has to be set on them.
            UI.SetVisiblePanel<UIPanel_UserInfoWorld>(false, null);
            UI.SetVisiblePanel<UIPanel_PVPRanking_Info>(false, null);

            UI.GetPanel<UIPanel_Guild>(delegate (UIPanel_Guild panel)
            {
                if (panel != null)
                {
                    panel.RefershGuildSetting_Master();
                }
            });

            // A guid of -1 leaves the stored guild id as it is, and any other value is stored. A
            // value of 0 also clears the guild store, hides the guild panel and shows toast 2672.
            // Because this runs after the guild panel refresh above, that panel is redrawn even on
            // the path that then hides it.
            if (recvdata.guid != -1)
            {
                DataManager.Instance.m_RecvUserData.SetGuildID(recvdata.guid);

                if(recvdata.guid == 0)
                {
                    DataManager.Instance.m_RecvGuildData.ResetData();

                    UI.SetVisiblePanel<UIPanel_Guild>(false, null);
                    UI.OpenToastNotice(2672);
                }
            }
            
        }
    }

    /// <summary>
    /// Announces the change with localized text 2661 formatted with the local user's name, then
    /// stores ginfo. This handler and the other change handlers accept any gi other than -1, while
    /// the general master handler requires gi to be 0 or higher.
    /// </summary>
    public void Recv_Packet_GuildMaster_ChangeInfo(string packet)
    {
        if (string.IsNullOrEmpty(packet) == true)
            return;

        Recv_GuildMaster recvdata = JsonHelper.Deserialize<Recv_GuildMaster>(packet);

        if (recvdata.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvdata.sys);

            string name = string.Format(LocalizationManager.Instance.GetTextValue(2661), DataManager.Instance.m_RecvUserData.m_strUserName );
            UI.OpenToastNotice(name);

            if (recvdata.ginfo.gi != -1)
            {
                DataManager.Instance.m_RecvGuildData.SetData_GuildInfo(recvdata.ginfo);
            }

            UI.GetPanel<UIPanel_Guild>(delegate (UIPanel_Guild panel)
            {
                if (panel != null)
                {
                    panel.RefershGuildSetting_Master();
                }
            });
        }
    }

    public void Recv_Packet_GuildMaster_ChangeJoinType(string packet)
    {
        if (string.IsNullOrEmpty(packet) == true)
            return;

        Recv_GuildMaster recvdata = JsonHelper.Deserialize<Recv_GuildMaster>(packet);

        if (recvdata.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvdata.sys);

            if (recvdata.ginfo.gi != -1)
            {
                DataManager.Instance.m_RecvGuildData.SetData_GuildInfo(recvdata.ginfo);
            }

            UI.GetPanel<UIPanel_Guild>(delegate (UIPanel_Guild panel)
            {
                if (panel != null)
                {
                    panel.RefershGuildSetting_Master();
                }
            });
        }
    }

    /// <summary>
    /// Accepting a join request removes the entry whose id is in m_TargetGuildMember_ID and uses
    /// its name in toast 2655. The removal must come before the id is reset to -1, because the
    /// lookup reads that field. Unlike the general master handler, the member refresh below does
    /// not check gmember.uid first.
    /// </summary>
    public void Recv_Packet_GuildMaster_ChangeJoinRequest_Yes(string packet)
    {
        if (string.IsNullOrEmpty(packet) == true)
            return;

        Recv_GuildMaster recvdata = JsonHelper.Deserialize<Recv_GuildMaster>(packet);

        if (recvdata.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvdata.sys);

            RecvGuildUserInfo data = DataManager.Instance.m_RecvGuildData.RemoveData_JoinRequest(DataManager.Instance.m_RecvGuildData.m_TargetGuildMember_ID);

            DataManager.Instance.m_RecvGuildData.m_TargetGuildMember_ID = -1;

            string name = string.Format(LocalizationManager.Instance.GetTextValue(2655), data.m_User_Name);
            UI.OpenToastNotice(name);

            if (recvdata.ginfo.gi != -1)
            {
                DataManager.Instance.m_RecvGuildData.SetData_GuildInfo(recvdata.ginfo);
            }

            // UI는 data.gmember 추가
            DataManager.Instance.m_RecvGuildData.RefreshData_GuildMember(recvdata.gmember);

            UI.GetPanel<UIPanel_Guild>(delegate (UIPanel_Guild panel)
            {
                if (panel != null)
                {
                    panel.RefershGuildSetting_Master();
                }
            });
        }
    }

    /// <summary>
    /// Declining follows the accept path (remove the target request, reset the id, show a toast,
    /// store ginfo) but uses text 2692 and leaves the member list untouched.
    /// </summary>
    public void Recv_Packet_GuildMaster_ChangeJoinRequest_No(string packet)
    {
        if (string.IsNullOrEmpty(packet) == true)
            return;

        Recv_GuildMaster recvdata = JsonHelper.Deserialize<Recv_GuildMaster>(packet);

        if (recvdata.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvdata.sys);

            RecvGuildUserInfo data = DataManager.Instance.m_RecvGuildData.RemoveData_JoinRequest(DataManager.Instance.m_RecvGuildData.m_TargetGuildMember_ID);
            DataManager.Instance.m_RecvGuildData.m_TargetGuildMember_ID = -1;

            string name = string.Format(LocalizationManager.Instance.GetTextValue(2692), data.m_User_Name);
            UI.OpenToastNotice(name);

            if (recvdata.ginfo.gi != -1)
            {
                DataManager.Instance.m_RecvGuildData.SetData_GuildInfo(recvdata.ginfo);
            }

            UI.GetPanel<UIPanel_Guild>(delegate (UIPanel_Guild panel)
            {
                if (panel != null)
                {
                    panel.RefershGuildSetting_Master();
                }
            });
        }
    }

    /// <summary>
    /// Besides storing ginfo, this hides the world user-info panel before the guild panel redraws;
    /// no toast is shown.
    /// </summary>
    public void Recv_Packet_GuildMaster_ChangeIcon(string packet)
    {
        if (string.IsNullOrEmpty(packet) == true)
            return;

        Recv_GuildMaster recvdata = JsonHelper.Deserialize<Recv_GuildMaster>(packet);

        if (recvdata.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvdata.sys);

            if (recvdata.ginfo.gi != -1)
            {
                DataManager.Instance.m_RecvGuildData.SetData_GuildInfo(recvdata.ginfo);
            }

            UI.SetVisiblePanel<UIPanel_UserInfoWorld>(false, null);

            UI.GetPanel<UIPanel_Guild>(delegate (UIPanel_Guild panel)
            {
                if (panel != null)
                {
                    panel.RefershGuildSetting_Master();
                }
            });
        }
    }

    /// <summary>
    /// Same shape as the info change handler, with localized text 2660 formatted with the local
    /// user's name.
    /// </summary>
    public void Recv_Packet_GuildMaster_ChangeNotice(string packet)
    {
        if (string.IsNullOrEmpty(packet) == true)
            return;

        Recv_GuildMaster recvdata = JsonHelper.Deserialize<Recv_GuildMaster>(packet);

        if (recvdata.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvdata.sys);

            string name = string.Format(LocalizationManager.Instance.GetTextValue(2660), DataManager.Instance.m_RecvUserData.m_strUserName);
            UI.OpenToastNotice(name);

            if (recvdata.ginfo.gi != -1)
            {
                DataManager.Instance.m_RecvGuildData.SetData_GuildInfo(recvdata.ginfo);
            }

            UI.GetPanel<UIPanel_Guild>(delegate (UIPanel_Guild panel)
            {
                if (panel != null)
                {
                    panel.RefershGuildSetting_Master();
                }
            });
        }
    }

    public void Recv_Packet_GuildMaster_Dissolution(string packet)
    {
        if (string.IsNullOrEmpty(packet) == true)
            return;

        Recv_GuildMaster recvdata = JsonHelper.Deserialize<Recv_GuildMaster>(packet);

        if (recvdata.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(recvdata.sys);
            // The guild ID is stored unless it is -1. Only a value of 0 tears the guild down
            // locally.
            if (recvdata.guid != -1)
                DataManager.Instance.m_RecvUserData.SetGuildID(recvdata.guid);

            // -1이면 아직 규약시간 안지나고 그냥 요청만 보낸거임
            // 0으로 오면 규약시간이 지났고 바로 해산이 된거임
            if (recvdata.guid == 0)
            {
                // The local teardown sits inside the main UI callback. The main UI is made visible
                // first, and the guild store is reset, the guild panel hidden and toast 2672 shown
                // only if that panel comes back non-null.
                UI.SetVisiblePanel<UIPanel_MainUI>(true, delegate (UIPanel_MainUI panel)
                  {
                      if (panel != null)
                      {
                          DataManager.Instance.m_RecvGuildData.ResetData();
                          UI.SetVisiblePanel<UIPanel_Guild>(false, null);
                          UI.OpenToastNotice(2672);
                      }
                  });
            }
        }
    }
}

/*
 * Sends guild requests to the web server and holds the static reply callbacks that refresh UI
 * panels once replies arrive. Each send builds a request object through its Create factory, turns
 * it into JSON with JsonHelper.ToJson, forms the route "guild/<api>" from two enum names, and
 * hands both to WebServerCommon.Get().SendPacket with a reply handler and Recv_Packet_Fail.
 * Several sends first write a target member id into DataManager's guild data, so that value is in
 * place before any reply handler runs. Master and sub-master sends share action numbers but use
 * different routes. Awake and OnDestroy keep the static Instance pointing at the live component.
 */
using System;
using UnityEngine;

public partial class WebPacketManager : MonoBehaviour
{
    void Awake()
    {
        // Publishes this component through the static Instance; if two of these components wake,
        // the later Awake overwrites the earlier one.
        Instance = this;
    }
    void OnDestroy()
    {
        // Clears Instance whenever any instance is destroyed, so later callers see null rather
        // than a destroyed component.
        Instance = null;
    }

    private void StartLoading()
    {
        // Switches scenes by name; the string must match a scene name the scene manager can load.
        GameSceneManager.Instance.LoadScene("SceneMainMenu");
    }

    /// <summary>
    /// The request carries only uid; guildGrade and guildMember go into DataManager first, so the
    /// reply handler can read them back from shared state.
    /// </summary>
    public void Send_Packet_Guild_UserInfo(long uid, int guildGrade, bool guildMember)
    {
        // Note that the grade is stored in the field named for a target member id, the same field
        // the master actions below fill with a member id.
        DataManager.Instance.m_RecvGuildData.m_TargetGuildMember_ID = guildGrade;
        DataManager.Instance.m_RecvGuildData.m_GuildMember = guildMember;

        Guild_UserInfo data = Guild_UserInfo.Create(uid);
        string sendPacket = JsonHelper.ToJson(data);

        // Enum ToString yields the member name, so this forms "guild/userinfo"; every route in
        // this file is built the same way.
        string api = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild.ToString(), ZALRANEXPacketAPI.userinfo.ToString());
        WebServerCommon.Get().SendPacket(api,
                                         sendPacket,
                                         Recv_Packet_GuildUserInfo,
                                         Recv_Packet_Fail);
    }
    /// <summary>
    /// Sends only the guild id and routes the reply to Recv_Packet_GuildWithdraw; nothing is cached
    /// locally before the call.
    /// </summary>
    public void Send_Packet_Guild_Withdraw(int guildID)
    {
        Guild_Info data = Guild_Info.Create(guildID);
        string sendPacket = JsonHelper.ToJson(data);

        string api = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild.ToString(), ZALRANEXPacketAPI.withdraw.ToString());
        WebServerCommon.Get().SendPacket(api,
                                         sendPacket,
                                         Recv_Packet_GuildWithdraw,
                                         Recv_Packet_Fail);
    }

    /// <summary>
    /// Sends the guild id with the chat text; the string goes into the payload exactly as given.
    /// </summary>
    public void Send_Packet_Guild_Log(int guildID, string chat)
    {
        Guild_Log data = Guild_Log.Create(guildID, chat);
        string sendPacket = JsonHelper.ToJson(data);

        string api = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild.ToString(), ZALRANEXPacketAPI.log.ToString());
        WebServerCommon.Get().SendPacket(api,
                                         sendPacket,
                                         Recv_Packet_GuildLog,
                                         Recv_Packet_Fail);
    }

    /// <summary>
    /// Generic master send whose payload carries both a string and an int parameter; the replies
    /// from the four generic master sends all go to Recv_Packet_GuildMaster.
    /// </summary>
    public void Send_Packet_Guild_Master(int guildID, int action, string param, int paramn)
    {
        Guild_Master data = Guild_Master.Create(guildID, action, param, paramn);
        string sendPacket = JsonHelper.ToJson(data);

        string api = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild.ToString(), ZALRANEXPacketAPI.master.ToString());
        WebServerCommon.Get().SendPacket(api,
                                         sendPacket,
                                         Recv_Packet_GuildMaster,
                                         Recv_Packet_Fail);
    }

    /// <summary>
    /// Same route and handler as above, but the payload carries only the guild id and action
    /// number.
    /// </summary>
    public void Send_Packet_Guild_Master_GetInfo(int guildID, int action)
    {
        Guild_Master_GetInfo data = Guild_Master_GetInfo.Create(guildID, action);
        string sendPacket = JsonHelper.ToJson(data);

        string api = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild.ToString(), ZALRANEXPacketAPI.master.ToString());
        WebServerCommon.Get().SendPacket(api,
                                         sendPacket,
                                         Recv_Packet_GuildMaster,
                                         Recv_Packet_Fail);
    }

    /// <summary>
    /// String-only variant of the generic master send, with no numeric parameter.
    /// </summary>
    public void Send_Packet_Guild_Master_String(int guildID, int action, string ps)
    {
        Guild_Master_String data = Guild_Master_String.Create(guildID, action, ps);
        string sendPacket = JsonHelper.ToJson(data);

        string api = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild.ToString(), ZALRANEXPacketAPI.master.ToString());
        WebServerCommon.Get().SendPacket(api,
                                         sendPacket,
                                         Recv_Packet_GuildMaster,
                                         Recv_Packet_Fail);
    }

    /// <summary>
    /// Long-only variant; pn is a long here, while Send_Packet_Guild_Master takes an int paramn.
    /// </summary>
    public void Send_Packet_Guild_Master_Int(int guildID, int action, long pn)
    {
        Guild_Master_Int data = Guild_Master_Int.Create(guildID, action, pn);
        string sendPacket = JsonHelper.ToJson(data);

        string api = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild.ToString(), ZALRANEXPacketAPI.master.ToString());
        WebServerCommon.Get().SendPacket(api,
                                         sendPacket,
                                         Recv_Packet_GuildMaster,
                                         Recv_Packet_Fail);
    }

    #region 길드장 정보.

    /// <summary>
    /// Action 1 on the master endpoint, with its reply handled by the settings-change handler.
    /// Every master action here takes its guild id from the user's own data, not from a
    /// parameter.
    /// </summary>
    public void Send_Packet_Guild_Master_ChangeInfo(string ps)
    {
        Guild_Master_String data = Guild_Master_String.Create(
            DataManager.Instance.m_RecvUserData.m_Guild_ID,
            1,
            ps);
        string sendPacket = JsonHelper.ToJson(data);

        // Every master send uses the same "guild/master" route, so only the action number in the
        // payload and the chosen reply handler tell the operations apart.
        string api = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild.ToString(), ZALRANEXPacketAPI.master.ToString());
        WebServerCommon.Get().SendPacket(api,
                                         sendPacket,
                                         Recv_Packet_GuildMaster_ChangeInfo,
                                         Recv_Packet_Fail);
    }

    /// <summary>
    /// Action 2 with a numeric value; the guild id again comes from the user's data rather than
    /// from a parameter.
    /// </summary>
    public void Send_Packet_Guild_Master_ChangeJoinType(long pn)
    {
        Guild_Master_Int data = Guild_Master_Int.Create(
            DataManager.Instance.m_RecvUserData.m_Guild_ID,
            2,
            pn);

        string sendPacket = JsonHelper.ToJson(data);

        string api = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild.ToString(), ZALRANEXPacketAPI.master.ToString());
        WebServerCommon.Get().SendPacket(api,
                                         sendPacket,
                                         Recv_Packet_GuildMaster_ChangeJoinType,
                                         Recv_Packet_Fail);
    }

    /// <summary>
    /// The member id pn is stored as the target before the payload is built, so it is already set
    /// whichever branch runs.
    /// </summary>
    public void Send_Packet_Guild_Master_ChangeJoinRequest(int action, long pn)
    {
        DataManager.Instance.m_RecvGuildData.m_TargetGuildMember_ID = pn;

        Guild_Master_Int data = Guild_Master_Int.Create(
            DataManager.Instance.m_RecvUserData.m_Guild_ID,
            action,
            pn);

        string sendPacket = JsonHelper.ToJson(data);

        string api = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild.ToString(), ZALRANEXPacketAPI.master.ToString());
        // Action 3 is paired with the _Yes handler and action 4 with the _No handler. Any other
        // action sends nothing, yet the target id above has still been overwritten.
        if (action == 3)
        {            
            WebServerCommon.Get().SendPacket(api,
                                             sendPacket,
                                             Recv_Packet_GuildMaster_ChangeJoinRequest_Yes,
                                             Recv_Packet_Fail);
        }
        else if (action == 4)
        {
            WebServerCommon.Get().SendPacket(api,
                                             sendPacket,
                                             Recv_Packet_GuildMaster_ChangeJoinRequest_No,
                                             Recv_Packet_Fail);
        }
    }

    /// <summary>
    /// Action 11 sends pn as the icon value; no target member is recorded because no member is
    /// involved.
    /// </summary>
    public void Send_Packet_Guild_Master_ChangeIcon(long pn)
    {        
        Guild_Master_Int data = Guild_Master_Int.Create(
            DataManager.Instance.m_RecvUserData.m_Guild_ID,
            11,
            pn);
        string sendPacket = JsonHelper.ToJson(data);

        string api = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild.ToString(), ZALRANEXPacketAPI.master.ToString());
        WebServerCommon.Get().SendPacket(api,
                                         sendPacket,
                                         Recv_Packet_GuildMaster_ChangeIcon,
                                         Recv_Packet_Fail);
    }

    /// <summary>
    /// Action 12 carries the notice text as the string parameter.
    /// </summary>
    public void Send_Packet_Guild_Master_ChangeNotice(string ps)
    {
        Guild_Master_String data = Guild_Master_String.Create(
            DataManager.Instance.m_RecvUserData.m_Guild_ID,
            12,
            ps);
        string sendPacket = JsonHelper.ToJson(data);

        string api = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild.ToString(), ZALRANEXPacketAPI.master.ToString());
        WebServerCommon.Get().SendPacket(api,
                                         sendPacket,
                                         Recv_Packet_GuildMaster_ChangeNotice,
                                         Recv_Packet_Fail);
    }

    /// <summary>
    /// Action 13 passes pn but does not store a target member id, unlike the member-level actions
    /// that follow.
    /// </summary>
    public void Send_Packet_Guild_Master_Dissolution(long pn)
    {
        Guild_Master_Int data = Guild_Master_Int.Create(
            DataManager.Instance.m_RecvUserData.m_Guild_ID,
            13,
            pn);
        string sendPacket = JsonHelper.ToJson(data);

        string api = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild.ToString(), ZALRANEXPacketAPI.master.ToString());
        WebServerCommon.Get().SendPacket(api,
                                         sendPacket,
                                         Recv_Packet_GuildMaster_Dissolution,
                                         Recv_Packet_Fail);
    }

    /// <summary>
    /// Actions 14 through 17 each store pn as the target member before sending, so their reply
    /// handlers can find the affected member in m_RecvGuildData.
    /// </summary>
    public void Send_Packet_Guild_Master_Demotion(long pn)
    {
        DataManager.Instance.m_RecvGuildData.m_TargetGuildMember_ID = pn;

        Guild_Master_Int data = Guild_Master_Int.Create(
            DataManager.Instance.m_RecvUserData.m_Guild_ID,
            14,
            pn);
        string sendPacket = JsonHelper.ToJson(data);

        string api = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild.ToString(), ZALRANEXPacketAPI.master.ToString());
        WebServerCommon.Get().SendPacket(api,
                                         sendPacket,
                                         Recv_Packet_GuildMaster_Demotion,
                                         Recv_Packet_Fail);
    }

    /// <summary>
    /// Action 15, which differs from demotion only in its action number and reply handler.
    /// </summary>
    public void Send_Packet_Guild_Master_Mandate(long pn)
    {
        DataManager.Instance.m_RecvGuildData.m_TargetGuildMember_ID = pn;

        Guild_Master_Int data = Guild_Master_Int.Create(
            DataManager.Instance.m_RecvUserData.m_Guild_ID,
            15,    
            pn);
        string sendPacket = JsonHelper.ToJson(data);

        string api = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild.ToString(), ZALRANEXPacketAPI.master.ToString());
        WebServerCommon.Get().SendPacket(api,
                                         sendPacket,
                                         Recv_Packet_GuildMaster_Mandate,
                                         Recv_Packet_Fail);
    }



    /// <summary>
    /// Action 16; same shape as the other member-targeted master actions.
    /// </summary>
    public void Send_Packet_Guild_Master_ForcedExit(long pn)
    {
        DataManager.Instance.m_RecvGuildData.m_TargetGuildMember_ID = pn;

        Guild_Master_Int data = Guild_Master_Int.Create(
            DataManager.Instance.m_RecvUserData.m_Guild_ID,
            16,
            pn);
        string sendPacket = JsonHelper.ToJson(data);

        string api = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild.ToString(), ZALRANEXPacketAPI.master.ToString());
        WebServerCommon.Get().SendPacket(api,
                                         sendPacket,
                                         Recv_Packet_GuildMaster_ForcedExit,
                                         Recv_Packet_Fail);
    }

    /// <summary>
    /// Action 17; the last of the member-targeted master actions in this block.
    /// </summary>
    public void Send_Packet_Guild_Master_SubMasterMandate(long pn)
    {
        DataManager.Instance.m_RecvGuildData.m_TargetGuildMember_ID = pn;

        Guild_Master_Int data = Guild_Master_Int.Create(
            DataManager.Instance.m_RecvUserData.m_Guild_ID,
            17,
            pn);
        string sendPacket = JsonHelper.ToJson(data);

        string api = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild.ToString(), ZALRANEXPacketAPI.master.ToString());
        WebServerCommon.Get().SendPacket(api,
                                         sendPacket,
                                         Recv_Packet_GuildMaster_SubMasterMandate,
                                         Recv_Packet_Fail);
    }

    #endregion

    #region 부길드장 정보.

    /// <summary>
    /// Sub-master sends reuse the master action numbers 1, 2, 3 and 4 and the master reply
    /// handlers, and change only the route to "guild/submaster".
    /// </summary>
    public void Send_Packet_Guild_SubMaster_ChangeInfo(string ps)
    {
        Guild_Master_String data = Guild_Master_String.Create(
            DataManager.Instance.m_RecvUserData.m_Guild_ID,
            1,
            ps);
        string sendPacket = JsonHelper.ToJson(data);

        string api = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild.ToString(), ZALRANEXPacketAPI.submaster.ToString());
        WebServerCommon.Get().SendPacket(api,
                                         sendPacket,
                                         Recv_Packet_GuildMaster_ChangeInfo,
                                         Recv_Packet_Fail);
    }

    /// <summary>
    /// Mirrors Send_Packet_Guild_Master_ChangeJoinType, including action 2 and its reply handler.
    /// </summary>
    public void Send_Packet_Guild_SubMaster_ChangeJoinType(long pn)
    {
        Guild_Master_Int data = Guild_Master_Int.Create(
            DataManager.Instance.m_RecvUserData.m_Guild_ID,
            2,
            pn);

        string sendPacket = JsonHelper.ToJson(data);

        string api = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild.ToString(), ZALRANEXPacketAPI.submaster.ToString());
        WebServerCommon.Get().SendPacket(api,
                                         sendPacket,
                                         Recv_Packet_GuildMaster_ChangeJoinType,
                                         Recv_Packet_Fail);
    }

    /// <summary>
    /// Same branching as the master version: only actions 3 and 4 send, but the target id is stored
    /// for any action.
    /// </summary>
    public void Send_Packet_Guild_SubMaster_ChangeJoinRequest(int action, long pn)
    {
        DataManager.Instance.m_RecvGuildData.m_TargetGuildMember_ID = pn;

        Guild_Master_Int data = Guild_Master_Int.Create(
            DataManager.Instance.m_RecvUserData.m_Guild_ID,
            action,
            pn);

        string sendPacket = JsonHelper.ToJson(data);

        string api = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild.ToString(), ZALRANEXPacketAPI.submaster.ToString());
        if (action == 3)
        {
            WebServerCommon.Get().SendPacket(api,
                                             sendPacket,
                                             Recv_Packet_GuildMaster_ChangeJoinRequest_Yes,
                                             Recv_Packet_Fail);
        }
        else if (action == 4)
        {
            WebServerCommon.Get().SendPacket(api,
                                             sendPacket,
                                             Recv_Packet_GuildMaster_ChangeJoinRequest_No,
                                             Recv_Packet_Fail);
        }
    }

    /// <summary>
    /// Action 21 needs no extra parameter, so it uses the GetInfo payload of guild id plus action,
    /// and it has its own reply handler.
    /// </summary>
    public void Send_Packet_Guild_SubMaster_Return()
    {
        Guild_Master_GetInfo data = Guild_Master_GetInfo.Create(
            DataManager.Instance.m_RecvUserData.m_Guild_ID,
            21);

        string sendPacket = JsonHelper.ToJson(data);

        string api = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild.ToString(), ZALRANEXPacketAPI.submaster.ToString());
        WebServerCommon.Get().SendPacket(api,
                                         sendPacket,
                                         Recv_Packet_GuildSubMaster_Return,
                                         Recv_Packet_Fail);
    }
    #endregion

    #region 커스텀 리시브.
    /// <summary>
    /// The bool matches the callback shape used with UI.OpenMessageBox below, and is ignored.
    /// Application.Quit has no effect when run inside the Unity editor.
    /// </summary>
    private static void Custom_Recv_Packet_Application_Quit(bool state)
    {
        Application.Quit();
    }

    #region 1.일반 라벨.

    /// <summary>
    /// Only writes a log line; the panel is not touched.
    /// </summary>
    private static void Custom_Recv_Packet_Notice(UIPanel_Notice_1 panel)
    {
        if (panel != null)
        {
            Debug.Log("recv_packet_notice");
        }
    }
    #endregion

    #region 1.일반 라벨.
    /// <summary>
    /// Like the other panel receivers, this does nothing when the panel is null. The single-panel
    /// parameter fits UI.GetPanel&lt;T&gt;'s callback shape, as used in
    /// Custom_Recv_Packet_Deck_Info_Set_ForSave.
    /// </summary>
    private static void Custom_Recv_Packet_LogOut(UIPanel_Setting panel)
    {
        if (panel != null)
        {
            
                panel.SetCurrentLogOut();
        }
    }

    /// <summary>
    /// Refreshes the guild display on the main UI after guild data changes.
    /// </summary>
    private static void Custom_Recv_Packet_Guild_InfoChange(UIPanel_MainUI panel)
    {
        if (panel != null)
        {
            panel.SetGuild();
        }
    }

    private static void Custom_Recv_Packet_NoticeInfo(UIPanel_Notice_1 panel)
    {
        if (panel != null)
        {
            panel.SetData();
        }
    }

    /// <summary>
    /// The stored rank-up grade is passed to the panel and then reset to -1 whether or not the
    /// panel exists, so each grade is shown at most once.
    /// </summary>
    private static void Custom_Recv_Packet_PVPRankUp(UIPanel_Season_Start panel)
    {
        if (panel != null)
        {
            panel.SetData(DataManager.Instance.m_GameResultData.m_PVPRankUPGrade, false);            
        }

        DataManager.Instance.m_GameResultData.m_PVPRankUPGrade = -1;
    }

    /// <summary>
    /// Refreshes the main UI's notices when the main panel is present.
    /// </summary>
    private static void Custom_Recv_Packet_AppNotice(UIPanel_MainUI panel)
    {
        if (panel != null)
        {
            panel.SetNotices();
        }
    }

    /// <summary>
    /// Closes the message panel after a receipt-related reply.
    /// </summary>
    private static void Custom_Recv_Packet_Receipt_End(UIPanel_Message_IAA panel)
    {
        if (panel != null)
        {
            panel.OnButtonClose();
        }
    }

    /// <summary>
    /// Lets the mail panel read the mail data that has just arrived.
    /// </summary>
    private static void Custom_Recv_Packet_Mail_Info(UIPanel_Mail panel)
    {
        if (panel != null)
        {
            panel.Recv_Mail_Info();
        }
    }

    /// <summary>
    /// Same pattern for the mission panel; Custom_Recv_Packet_Mission_Info_Growth below has an
    /// identical body.
    /// </summary>
    private static void Custom_Recv_Packet_Mission_Info(UIPanel_Mission panel)
    {
        if (panel != null)
        {
            panel.Recv_Mission_Info();
        }
    }
    #endregion

    #region shop
    /// <summary>
    /// The panel refresh and the saved-receipt check are independent: the check still runs when the
    /// panel is null.
    /// </summary>
    private static void Custom_Recv_Packet_Shop_Info(UIPanel_Shop panel)
    {
        if (panel != null)
        {
            panel.Recv_Packet_Shop_Info();
        }

        // Get() is checked for null before CheckSaveReceipt is called. A message box appears only
        // when a saved receipt is reported; its two numbers are passed through as given.
        if (InAppPurchaser.Get() != null && InAppPurchaser.Get().CheckSaveReceipt())
        {
            // The callback ignores its bool and calls Get() again, so restoration runs on
            // whichever answer invokes the callback.
            UI.OpenMessageBox(10000, 21200, true, true,
                (bool state) =>
                {
                    InAppPurchaser.Get().RestorePurchaseSaveFile();
                });
        }
    }

    /// <summary>
    /// Refreshes the shop panel's settings after a refresh reply.
    /// </summary>
    private static void Custom_Recv_Packet_Shop_Refresh(UIPanel_Shop panel)
    {
        if (panel != null)
        {
            panel.RefreshSettring();
        }
    }

    #endregion

    #region Stage
    /// <summary>
    /// Hands the received stage-open data to the world map panel.
    /// </summary>
    private static void Custom_Recv_Packet_Stage_ScrollOpenInfo(UIPanel_PVEWorldMap panel)
    {
        if (panel != null)
        {
            panel.RecvStageOpenInfo();
        }
    }
    /// <summary>
    /// Re-checks the PVE notice marker on the main UI.
    /// </summary>
    private static void Custom_Recv_Packet_CheckNotice_PVE(UIPanel_MainUI panel)
    {
        if (panel != null)
        {
            panel.CheckNotice_PVE();
        }
    }
    #endregion

    /// <summary>
    /// Empty body, so passing it where a bool callback is required runs nothing.
    /// </summary>
    private static void Check(bool state)
    {
    }

    #region ID CHANGE
    /// <summary>
    /// Refreshes the user info change panel after an ID change reply.
    /// </summary>
    private static void Custom_Recv_Packet_IDChange(UIPanel_UserInfoChange panel)
    {
        if (panel != null)
        {
            panel.RefreshSetting();
        }
    }

    /// <summary>
    /// Updates the displayed user name on the ranking panel.
    /// </summary>
    private static void Custom_Recv_Packet_Name_Change(UIPanel_PVPRanking_Info panel)
    {
        if (panel != null)
        {
            panel.RefreshUserName();
        }
    }


    /// <summary>
    /// Refreshes the top bar with eDailyPlayCode.None; the same call appears in the _Check variant,
    /// CheckDaily_Growth and LevelUpMission_Daily.
    /// </summary>
    private static void Custom_Recv_Packet_Name_Change_Update(UIPanel_MainUI panel)
    {
        if(panel != null)
        {
            panel.RefreshTopBarInfo(eDailyPlayCode.None);
        }
    }
    #endregion
    #region ID CHANGE (For Global)
    /// <summary>
    /// The check variants call Refresh, while the non-check variants above call RefreshSetting or
    /// RefreshUserName.
    /// </summary>
    private static void Custom_Recv_Packet_IDChange_Check(UIPanel_UserInfoChange panel)
    {
        if (panel != null)
        {
            panel.Refresh();
        }
    }

    /// <summary>
    /// Calls Refresh on the ranking panel rather than RefreshUserName.
    /// </summary>
    private static void Custom_Recv_Packet_Name_Change_Check(UIPanel_PVPRanking_Info panel)
    {
        if (panel != null)
        {
            panel.Refresh();
        }
    }


    /// <summary>
    /// Identical in body to Custom_Recv_Packet_Name_Change_Update.
    /// </summary>
    private static void Custom_Recv_Packet_Name_Change_Update_Check(UIPanel_MainUI panel)
    {
        if (panel != null)
        {
            panel.RefreshTopBarInfo(eDailyPlayCode.None);
        }
    }
    #endregion

    #region 패킷 변경.

    // 덱 모드 닫기.
    private static void Custom_Recv_Packet_CloseDeckModPanel(UIPanel_DeckMode panel)
    {
        // Closes the deck mode panel if it is present.
        if (panel != null)
        {
            panel.OnButtonClose();
        }
    }

    // UIPanel_Mail.
    private static void Custom_Recv_Packet_Mail_End(UIPanel_Message_IAA panel)
    {
        // Same body as Custom_Recv_Packet_Receipt_End; both close a UIPanel_Message_IAA.
        if (panel != null)
        {
            panel.OnButtonClose();
        }
    }

    private static void Custom_Recv_Packet_End_Save_For_Save_Deck(UIPanel_Tooltip panel)
    {
        // Tells the tooltip panel that the deck save reply has arrived.
        if(panel != null)
        {
            panel.RecvSaveDeck();
        }
    }





    //사용중인 덱, pvp 인포 재요청.
    private static void Custom_Recv_Packet_Deck_Info_Set_And_Refresh(UIPanel_DeckMode panel)
    {
        // Passes true to RefreshDeckInfo, whereas the save path below passes false.
        if (panel != null)
        {
            panel.RefreshDeckInfo(true);
        }            
    }

    //사용중인 덱 인포 재요청.
    private static void Custom_Recv_Packet_Deck_Info_Set_ForSave(bool state)
    {
        // Acts only when the bool is true; on false nothing is fetched. The panel is fetched
        // inside the callback because this receiver gets a bool instead of a panel.
        if (state == true)
        {
            UI.GetPanel<UIPanel_DeckMode>(
                (UIPanel_DeckMode panel) =>
                {
                    if (panel != null)
                    {
                        panel.RefreshDeckInfo(false);
                    }
                }
            );
        }
    }
    #endregion
    #region Game
    //게임 시작.
    private static void Custom_Recv_Packet_PVE_Start(UIPanel_PVEAct panel)
    {
        // Starts the PVE battle from the act panel once the reply arrives.
        if(panel != null)
        {
            panel.Callback_BattleStart();
        }
    }

    /// <summary>
    /// The PVP start callback goes to the main UI, not to a dedicated battle panel.
    /// </summary>
    private static void Custom_Recv_Packet_PVP_Start(UIPanel_MainUI panel)
    {
        if(panel != null)
        {
            panel.Callback_BattleStart();
        }
    }
    #endregion

    #region Hero
    /// <summary>
    /// Both HeroEquipDivision receivers call RefreshInfo, so the result is the same whichever one
    /// is registered.
    /// </summary>
    private static void Custom_Recv_Packet_Refresh_HeroEquipDivision(UIPanel_HeroEquipDivision panel)
    {
        if (panel != null)
        {            
            panel.RefreshInfo();
        }
    }

    private static void Custom_Recv_Packet_Refresh_HeroEquipDivision_Differentiate(UIPanel_HeroEquipDivision panel)
    {
        if (panel != null)
        {
            panel.RefreshInfo();
        }
    }

    /// <summary>
    /// Hands the PVP reply to the main UI.
    /// </summary>
    private static void Custom_Recv_Packet_PVP_Seq(UIPanel_MainUI panel)
    {
        if( panel != null )
        {
            panel.RecvPVPInfo();
        }
    }

    /// <summary>
    /// Both this and the ladder receiver call RecvPacketEnd, each on its own panel type.
    /// </summary>
    private static void Custom_Recv_Packet_PVPLobby_End(UIPanel_PVPBattleLobby panel)
    {
        if(panel != null)
        {
            panel.RecvPacketEnd();
        }
    }

    /// <summary>
    /// Signals the end of the ladder info reply to the ranking panel.
    /// </summary>
    private static void Custom_Recv_Packet_LaddorInfo_End(UIPanel_PVPRanking_Info panel)
    {
        if(panel != null)
        {
            panel.RecvPacketEnd();
        }
    }

    //Hero MAnage
    private static void Custom_Recv_Packet_HeroManage_RefreshHeroEquip(UIPanel_HeroManage panel)
    {
        // Both HeroManage equip receivers pass true to ViewHeroEquipInfo and behave the same.
        if (panel != null)
        {
            panel.ViewHeroEquipInfo(true);
        }
    }

    private static void Custom_Recv_Packet_HeroManage_RefreshHeroEquip_Differentiate(UIPanel_HeroManage panel)
    {
        if (panel != null)
        {
            panel.ViewHeroEquipInfo(true);
        }
    }


    /// <summary>
    /// Refreshes the temper panel.
    /// </summary>
    private static void Custom_Recv_Packet_RefreshHeroTemper(UIPanel_HeroTemper panel)
    {
        if (panel != null)
        {
            panel.RefreshInfo();
        }
    }

    /// <summary>
    /// Calls the upgrade callback on the temper upgrade panel.
    /// </summary>
    private static void Custom_Recv_Packet_RefreshHeroTemperData(UIPanel_HeroTemper_Upgrade panel)
    {
        if (panel != null)
        {
            panel.Callback_Upgrade();
        }
    }

    /// <summary>
    /// Closes the change-temper panel instead of refreshing it.
    /// </summary>
    private static void Custom_Recv_Packet_RefreshHeroTemper_Differentiate(UIPanel_ChangeTemper panel)
    {
        if (panel != null)
        {
            panel.OnButtonClose();
        }        
    }    

    /// <summary>
    /// Refreshes the hero info after a level-up reply.
    /// </summary>
    private static void Custom_Recv_Packet_End_HeroLevelUp(UIPanel_HeroManage panel)
    {
        if (panel != null)
        {
            panel.RefreshHeroInfo();
        }
    }
    
    /// <summary>
    /// Refreshes the skill tooltip's data.
    /// </summary>
    private static void Custom_Recv_Packet_RefreshHeroData(UIPanel_Tooltip_SKill panel)
    {
        if(panel != null)
        {
            panel.RefreshData();
        }
    }

    /// <summary>
    /// Refreshes the enchant panel's settings after a lucky-gem reply.
    /// </summary>
    private static void Custom_Recv_Packet_RefreshHeroEnchant_ForLuckyGem(UIPanel_HeroEnchant panel)
    {
        if (panel != null)
        {
            panel.RefreshSetting();
        }
    }

    #endregion

    #region UnitManage
    /// <summary>
    /// Level-up and star-up replies both end in the same RefreshSetting call.
    /// </summary>
    private static void Custom_Recv_Packet_UnitManage_LevelUp_End(UIPanel_UnitManage panel)
    {
        if(panel != null)
        {
            panel.RefreshSetting();
        }
    }

    private static void Custom_Recv_Packet_UnitManage_StarUp_End(UIPanel_UnitManage panel)
    {
        if (panel != null)
        {
            panel.RefreshSetting();
        }
    }
    #endregion

    #region mission
    /// <summary>
    /// Same call as Custom_Recv_Packet_Mission_Info; a separate method, so it can be registered for
    /// a different reply.
    /// </summary>
    private static void Custom_Recv_Packet_Mission_Info_Growth(UIPanel_Mission panel)
    {
        if (panel != null)
        {
            panel.Recv_Mission_Info();
        }
    }
    
    /// <summary>
    /// Re-checks the mission notice marker on the main UI.
    /// </summary>
    private static void Custom_Recv_Packet_CheckNotice_Mission(UIPanel_MainUI panel)
    {
        if (panel != null)
        {
            panel.CheckNotice_Mission();
        }
    }

    /// <summary>
    /// Tells the mission panel that a mission was completed.
    /// </summary>
    private static void Custom_Recv_Packet_Mission_Complete(UIPanel_Mission panel)
    {
        if (panel != null)
        {
            panel.ReceiveMissionComplete();
        }
    }
    #endregion

        /// <summary>
        /// Refreshes the top bar the same way as the name-change updates above.
        /// </summary>
        private static void Custom_Recv_Packet_CheckDaily_Growth(UIPanel_MainUI panel)
        {
        if (panel != null)
        {
        panel.RefreshTopBarInfo(eDailyPlayCode.None);
        }
        }
        #region 레벨업 미션
        private static void Custom_Recv_Packet_LevelUpMission_Info_Set(UIPanel_GrowUp_Mission panel)
    {
        if (panel != null)
        {
            // Only the first mission in the list is shown. With an empty list the panel is hidden,
            // so an empty reply never reaches SetData.
            if (DataManager.Instance.m_RecvGrowMissionInfo.growMissions.Count > 0)
            {
                panel.SetData(DataManager.Instance.m_RecvGrowMissionInfo.growMissions[0]);
            }
            else
            {
                // Hiding goes through the UI manager by type, not through the panel reference
                // passed in.
                UI.SetVisiblePanel<UIPanel_GrowUp_Mission>(false);
            }
        }
    }

    private static void Custom_Recv_Packet_LevelUpMission_Info_End(UIPanel_MainUI panel)
    {
        if (panel != null)
        {
            // A valid mission set shows the grow-up button and re-checks its notice; otherwise
            // OffGrowMission runs.
            if (DataManager.Instance.m_RecvGrowMissionInfo.IsValid() == true)
            {
                panel.m_Button_Growup.SetActive(true);
                panel.CheckNotice_Growup();
            }
            else
            {
                panel.OffGrowMission();
            }
        }
    }

    /// <summary>
    /// Passes completion to the grow-up panel.
    /// </summary>
    private static void Custom_Recv_Packet_LevelUpMission_Complete(UIPanel_GrowUp_Mission panel)
    {
        if (panel != null)
        {
            panel.ReceiveMissionComplete();
        }
    }
        /// <summary>
        /// Same top-bar refresh as CheckDaily_Growth.
        /// </summary>
        private static void Custom_Recv_Packet_LevelUpMission_Daily(UIPanel_MainUI panel)
        {
        if (panel != null)
        {
            panel.RefreshTopBarInfo(eDailyPlayCode.None);
        }
        }
    #endregion

    #region ai_battle
    /// <summary>
    /// Fills the AI battle panel from the received data.
    /// </summary>
    private static void Custom_Recv_Packet_AiBattle_Open(UIPanel_Aibattle panel)
    {
        if(panel != null)
        {
            panel.SetData();
        }
    }

    /// <summary>
    /// Re-checks the AI battle notice marker on the main UI.
    /// </summary>
    private static void Custom_Recv_Packet_AiBattle_Check(UIPanel_MainUI panel)
    {
        if (panel != null)
        {
            panel.CheckNotice_AiBattle();
        }
    }

    /// <summary>
    /// Everything below depends on panel.selected_code and panel.myDeck, so nothing is prepared
    /// when the panel is null and the scene does not change.
    /// </summary>
    private static void Custom_Recv_Packet_AiBattle_Open_Final(UIPanel_DeckMode_AI panel)
    {
        if(panel != null)
        {
            sModeStageInfo tempInfo;
            // The stage row for the selected code supplies the promote, upgrade and research
            // values for the player's deck and the code of the AI's deck.
            TableManager.Get().m_sModeStageInfoTable.GetData(panel.selected_code, out tempInfo);
            DataManager.Instance.m_RecvAibattleInfo.m_rDeck = panel.myDeck;
            DataManager.Instance.m_AiBattle_DeckData.SetUseDeck(panel.myDeck, tempInfo.staPromote, tempInfo.staUpgrade, tempInfo.staResearch);
            aiDeckInfo mAiInfo;
            // The AI deck row is looked up with the code from the stage row, so this must follow
            // the stage lookup.
            TableManager.Get().m_AiDeckInfoTable.GetData(tempInfo.aiDeckCode, out mAiInfo);
            GlobalUserData.Get().aiCode = tempInfo.aiDeckCode;
            DataManager.Instance.m_PVPEnemyInfo.SetStageCode(panel.selected_code);
            DataManager.Instance.m_PVP_Enemy_DeckData.SetEnemyData(mAiInfo);
            // The enemy's display name is the localized sMode name for the selected stage code;
            // the two numbers after it are passed through unchanged.
            DataManager.Instance.m_PVPEnemyInfo.SetDummyAiData(LocalizationManager.Instance.GetTextValue((long)panel.selected_code, LanguageDefine.Type.sMode, LanguageDefine.StringType.name), 
                                                               0, 
                                                               1);
            GlobalUserData.Get().aiBattle = true;
            // Fixed map code for this mode; it is set together with the aiBattle flag.
            GlobalUserData.Get().PVPMapCode = 7049801;
            // The scene loads last, so all the shared data above is already set before
            // SceneGamePlay starts.
            GameSceneManager.Instance.LoadScene("SceneGamePlay");
        }
    }
    /// <summary>
    /// This is an instance method, unlike the other receivers, because it calls
    /// Send_Packet_AiBattle on this manager. The bool is ignored.
    /// </summary>
    private void Custom_Recv_Packet_Restart(bool state)
    {
        // Hides the AI deck panel only when it is visible, then resends the AI battle request.
        if(UI.IsVisiblePanel<UIPanel_DeckMode_AI>() == true)
        {
            UI.SetVisiblePanel<UIPanel_DeckMode_AI>(false);
        }
        Send_Packet_AiBattle();
    }

    #endregion

    #region stage accel
    /// <summary>
    /// Same body as Custom_Recv_Packet_AiBattle_Open: it calls SetData on the AI battle panel.
    /// </summary>
    private static void Custom_Recv_Packet_Result_Stage_Set(UIPanel_Aibattle panel)
    {
        if (panel != null)
        {
            panel.SetData();
        }
    }

    /// <summary>
    /// Applies an accelerated stage result by calling SetData on the world map panel.
    /// </summary>
    private static void Custom_Recv_Packet_Accel_StageResult(UIPanel_PVEWorldMap panel)
    {
        if(panel != null)
        {
            panel.SetData();
        }
    }
    #endregion
    #endregion
}

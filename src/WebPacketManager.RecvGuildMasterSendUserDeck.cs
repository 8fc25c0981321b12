/*
 * Handles server replies to guild leadership actions and builds the outgoing requests for login,
 * tutorial, hero, unit, user, stage and deck operations. Each guild handler turns a JSON packet
 * into Recv_GuildMaster and acts only when rs equals ResultCode.Success: it stores the returned
 * data in DataManager, shows a toast and refreshes the guild panel. Several handlers read the
 * member that an earlier request targeted through m_TargetGuildMember_ID and then reset it to -1.
 * Each Send method serializes a request, builds a relative URL from enum names and passes both to
 * WebServerCommon, so results arrive through callbacks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



public partial class WebPacketManager : MonoBehaviour {

    /// <summary>
    /// Handles the reply to a demotion request. The affected member is found through
    /// m_TargetGuildMember_ID, so that id must be set before the request is sent. Only the single
    /// returned member record is merged back; the guild info and the rest of the member list stay
    /// as they are.
    /// </summary>
    public void Recv_Packet_GuildMaster_Demotion(string packet)
    {
        // A null or empty reply is ignored, so no cached data or UI changes.
        if(string.IsNullOrEmpty(packet))
            return;

        Recv_GuildMaster _recv = JsonHelper.Deserialize<Recv_GuildMaster>(packet);
        // Any result other than Success goes to the else branch, which leaves the guild cache, the
        // target id and the UI untouched.
        if(_recv.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(_recv.sys);
            
            // The member must be read before the target id is reset on the next line; read after
            // the reset, the lookup would use -1.
            RecvGuildUserInfo _gRecv = DataManager.Instance.m_RecvGuildData.GetData_GuildMember(DataManager.Instance.m_RecvGuildData.m_TargetGuildMember_ID);
            // Clearing the target to -1 means the next guild action must set its own target again
            // and cannot reuse this one.
            DataManager.Instance.m_RecvGuildData.m_TargetGuildMember_ID = -1;
            // The localized text for key 2677 is used as a format string, with the target member's
            // cached name as its first argument.
            string _name = string.Format(LocalizationManager.Instance.GetTextValue(2677), _gRecv.m_User_Name);
            UI.OpenToastNotice(_name);

            // Merges only the one member record from gmember into the cached list, unlike Mandate
            // and ForcedExit, which replace the whole list.
            DataManager.Instance.m_RecvGuildData.RefreshData_GuildMember(_recv.gmember);
            // The PVP ranking info panel is hidden so that it stops showing the member's details
            // from before the change.
            UI.SetVisiblePanel<UIPanel_PVPRanking_Info>(false);
            // GetPanel returns the panel through a callback, and the callback checks for null, so
            // the refresh runs only when a guild panel instance is handed over.
            UI.GetPanel<UIPanel_Guild>((_panel) => {
                if(_panel != null)
                {
                    _panel.RefreshGuildInfo();
                }
            });
        }
        else
        {
            // Failure codes are dropped here without a toast, so the user gets no feedback from
            // this handler.
            return;
        }
    }


    /// <summary>
    /// Handles the reply to handing the master role to another member. The toast uses key 2659 and
    /// the cached name of the target member. Unlike Demotion, it replaces the whole cached guild
    /// info and member list with ginfo and gmlist, because more than one member's role changes.
    /// </summary>
    public void Recv_Packet_GuildMaster_Mandate(string packet)
    {
        if(string.IsNullOrEmpty(packet))
            return;

        Recv_GuildMaster _recv = JsonHelper.Deserialize<Recv_GuildMaster>(packet);
        if(_recv.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(_recv.sys);
            
            // The name is taken from the cached list before SetData_GuildMember replaces it below,
            // so the toast uses the data from before the change.
            RecvGuildUserInfo _gRecv = DataManager.Instance.m_RecvGuildData.GetData_GuildMember(DataManager.Instance.m_RecvGuildData.m_TargetGuildMember_ID);
            DataManager.Instance.m_RecvGuildData.m_TargetGuildMember_ID = -1;
            string _name = string.Format(LocalizationManager.Instance.GetTextValue(2659), _gRecv.m_User_Name);
            UI.OpenToastNotice(_name);

            // Guild info is stored before the member list, and both are stored before the panel
            // refresh that reads them.
            DataManager.Instance.m_RecvGuildData.SetData_GuildInfo(_recv.ginfo);
            DataManager.Instance.m_RecvGuildData.SetData_GuildMember(_recv.gmlist);
            UI.SetVisiblePanel<UIPanel_PVPRanking_Info>(false);
            UI.GetPanel<UIPanel_Guild>((_panel) => {
                if(_panel != null)
                {
                    _panel.RefreshGuildInfo();
                }
            });
        }
        else
        {
            return;
        }
    }


    /// <summary>
    /// Handles the reply to removing a member from the guild, with key 2657 for the toast. Like
    /// Mandate, it replaces the guild info and the full member list instead of merging one record.
    /// </summary>
    public void Recv_Packet_GuildMaster_ForcedExit(string packet)
    {        
        if(string.IsNullOrEmpty(packet))
            return;

        Recv_GuildMaster _recv = JsonHelper.Deserialize<Recv_GuildMaster>(packet);
        if(_recv.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(_recv.sys);
            
            RecvGuildUserInfo _gRecv = DataManager.Instance.m_RecvGuildData.GetData_GuildMember(DataManager.Instance.m_RecvGuildData.m_TargetGuildMember_ID);
            DataManager.Instance.m_RecvGuildData.m_TargetGuildMember_ID = -1;
            string _name = string.Format(LocalizationManager.Instance.GetTextValue(2657), _gRecv.m_User_Name);
            UI.OpenToastNotice(_name);

            DataManager.Instance.m_RecvGuildData.SetData_GuildInfo(_recv.ginfo);
            DataManager.Instance.m_RecvGuildData.SetData_GuildMember(_recv.gmlist);
            UI.SetVisiblePanel<UIPanel_PVPRanking_Info>(false);
            UI.GetPanel<UIPanel_Guild>((_panel) => {
                if(_panel != null)
                {
                    _panel.RefreshGuildInfo();
                }
            });
        }
        else
        {
            return;
        }
    }


    /// <summary>
    /// Handles the reply to appointing a sub-master, with key 2658 for the toast. Like Demotion, it
    /// merges only the single gmember record into the cached list and leaves the guild info
    /// untouched.
    /// </summary>
    public void Recv_Packet_GuildMaster_SubMasterMandate(string packet)
    {
        if(string.IsNullOrEmpty(packet))
            return;

        Recv_GuildMaster _recv = JsonHelper.Deserialize<Recv_GuildMaster>(packet);
        if(_recv.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(_recv.sys);            
            
            RecvGuildUserInfo _gRecv = DataManager.Instance.m_RecvGuildData.GetData_GuildMember(DataManager.Instance.m_RecvGuildData.m_TargetGuildMember_ID);
            DataManager.Instance.m_RecvGuildData.m_TargetGuildMember_ID = -1;
            string _name = string.Format(LocalizationManager.Instance.GetTextValue(2658), _gRecv.m_User_Name);
            UI.OpenToastNotice(_name);
            
            DataManager.Instance.m_RecvGuildData.RefreshData_GuildMember(_recv.gmember);
            UI.SetVisiblePanel<UIPanel_PVPRanking_Info>(false);
            UI.GetPanel<UIPanel_Guild>((_panel) => {
                if(_panel != null)
                {
                    _panel.RefreshGuildInfo();
                }
            });
        }
        else
        {
            return;
        }
    }  


    /// <summary>
    /// Handles the reply when the local user gives up the sub-master role. No target member is
    /// involved, so m_TargetGuildMember_ID is neither read nor reset, and the PVP ranking panel is
    /// not hidden.
    /// </summary>
    public void Recv_Packet_GuildSubMaster_Return(string packet)
    {
        if(string.IsNullOrEmpty(packet))
            return;

        Recv_GuildMaster _recv = JsonHelper.Deserialize<Recv_GuildMaster>(packet);
        if(_recv.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(_recv.sys);            
            
            // The returned member record is merged first, then the local guild grade is set to 0
            // on the cached guild info.
            DataManager.Instance.m_RecvGuildData.RefreshData_GuildMember(_recv.gmember);
            DataManager.Instance.m_RecvGuildData.m_GuildInfo.SetGuildGrade(0);
            // This overload takes the text key directly instead of a formatted string, because the
            // message has no member name in it.
            UI.OpenToastNotice(2699);
            UI.GetPanel<UIPanel_Guild>((_panel) => {
                if(_panel != null)
                {
                    _panel.RefreshGuildInfo();
                }
            });
        }
        else
        {
            return;
        }
    }



    /// <summary>
    /// Sends the login request that carries platform type, id, UTC offset, language, OS, device
    /// info and the two extra strings in one request object.
    /// </summary>
    public void Send_Packet_NewLogin(int ptype, string pid, int utc, string lang, string os, string devinfo, string _cname, string _cpos)
    {
        NewLogin_Request req = NewLogin_Request.Create(ptype, pid, utc, lang, os, devinfo, _cname, _cpos);
        string _packet = JsonHelper.ToJson(req);
        // Enum ToString gives the member name, so this builds "game/newlogin". Every Send method
        // here forms its URL the same way, from a category and an API name.
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.game.ToString(), SSGPacketAPI.newlogin.ToString());
        // NewLogin passes true as the final SendPacket flag. Only Login and Notice do the same in
        // this file; all other requests pass false.
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_NewLogin, Recv_Packet_Fail, true);
    }
    
    /// <summary>
    /// 신 서버로부터 로그인 처리.
    /// </summary>
    public void Send_Packet_NewEnter()
    {
        // SID_Request is built with no arguments and is used by every request here that needs no
        // payload of its own.
        SID_Request req = SID_Request.Create();
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.game.ToString(), SSGPacketAPI.newenter.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_NewEnter, Recv_Packet_Fail, false);
    }

    /// <summary>
    /// Tutorial progress and the last tutorial step share the tutorial endpoint and the
    /// Recv_Packet_TutorialStep callback; they differ only in the request body.
    /// </summary>
    public void Send_Packet_TutorialStep(int step)
    {
        TutorialStep_Request req = TutorialStep_Request.Create(step);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.game.ToString(), SSGPacketAPI.tutorial.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_TutorialStep, Recv_Packet_Fail, false);
    }

    public void Send_Packet_TutorialLastStep(int step, string nickName, long heroCode)
    {
        // The last step also carries the chosen nickname and hero code, so the server can finish
        // the tutorial in one request.
        TutorialLastStep_Request req = TutorialLastStep_Request.Create(step, nickName, heroCode);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.game.ToString(), SSGPacketAPI.tutorial.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_TutorialStep, Recv_Packet_Fail, false);
    }

    /// <summary>
    /// 소셜 로그인 요청
    /// </summary>
    public void Send_Packet_TrySocial(int ptype, string pid)
    {
        TrySocial_Request req = TrySocial_Request.Create(ptype, pid);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.game.ToString(), SSGPacketAPI.trysocial.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_TrySocial, Recv_Packet_Fail, false);
    }
	/// <summary>
	/// Links a social account; status is passed through in the request together with the platform
	/// type and id.
	/// </summary>
	public void Send_Packet_ConnectSocial(int ptype, string pid, int status)
	{
		ConnectSocial_Request req = ConnectSocial_Request.Create(ptype, pid, status);
		string _packet = JsonHelper.ToJson(req);
		string _url = string.Format("{0}/{1}", SSGPacketCatagory.game.ToString(), SSGPacketAPI.connectsocial.ToString());
		WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_ConnectSocial, Recv_Packet_Fail, false);
	}

	/// <summary>
	/// SetConfig.Create takes no arguments, so the settings it sends come from inside that factory.
	/// </summary>
	public void Send_Packet_SetConfig()
	{
		SetConfig req = SetConfig.Create();
		string _packet = JsonHelper.ToJson(req);
		string _url = string.Format("{0}/{1}", SSGPacketCatagory.game.ToString(), SSGPacketAPI.setconfig.ToString());
		WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_SetConfig, Recv_Packet_Fail, false);
	}
    /// <summary>
    /// Unlike the other requests, this URL is prefixed with the game entry of the selected server.
    /// For example, a game value of "g1" gives "g1/game/metainfo". m_Select_Server must be a valid
    /// index into servers.
    /// </summary>
    public void Send_Packet_MetaInfo(string type, string ver)
	{
		MetaInfo req = MetaInfo.Create(type, ver);
		string _packet = JsonHelper.ToJson(req);
        string _game = DataManager.Instance.m_Server_List.servers[DataManager.Instance.m_Select_Server].game;
		string _url = string.Format("{0}/{1}/{2}", _game, SSGPacketCatagory.game.ToString(), SSGPacketAPI.metainfo.ToString());
		WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_MetaInfo, Recv_Packet_Fail, false);
	}

    public void Send_Packet_Login(int nloginType, string strID, string strPassword)
    {
        // The id and password are joined with a comma into one string, so "abc" and "123" become
        // "abc,123". The third argument is an empty string.
        Login_Request req = Login_Request.Create(nloginType, strID + "," + strPassword, string.Empty);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.game.ToString(), SSGPacketAPI.login.ToString());
        // Login is the only request here that uses its own failure callback,
        // Recv_Packet_Login_Fail, instead of the shared Recv_Packet_Fail.
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_Login, Recv_Packet_Login_Fail, true);
    }
    public void Send_Packet_Notice()
	{
		SID_Request req = SID_Request.Create();
		string _packet = JsonHelper.ToJson(req);
		string _url = string.Format("{0}/{1}", SSGPacketCatagory.game.ToString(), SSGPacketAPI.notice.ToString());
		WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_Notice, Recv_Packet_Fail, true);
	}
    /// <summary>
	/// 로그인 처리.
	/// </summary>
    public void Send_Packet_Enter()
    {
        SID_Request req = SID_Request.Create();
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.game.ToString(), SSGPacketAPI.enter.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_Enter, Recv_Packet_Fail, false);
    }

    public void Send_Packet_GetAll()
    {
        SID_Request req = SID_Request.Create();
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.game.ToString(), SSGPacketAPI.getall.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_GetAll, Recv_Packet_Fail, false);
    }
    /// <summary>
    /// Both rune requests send an empty SID_Request to the get API; they differ only in category,
    /// "rtable/get" versus "rune/get".
    /// </summary>
    public void Send_Packet_RuneTableInfo()
    {
        SID_Request req = SID_Request.Create();
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.rtable.ToString(), SSGPacketAPI.get.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_RuneTableInfo, Recv_Packet_Fail, false);
    }
    public void Send_Packet_RuneInfo()
    {
        SID_Request req = SID_Request.Create();
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.rune.ToString(), SSGPacketAPI.get.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_RuneInfo, Recv_Packet_Fail, false);
    }
    public void Send_Packet_MainLobby()
    {
        SID_Request req = SID_Request.Create();
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.game.ToString(), SSGPacketAPI.lobby.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_MainLobby, Recv_Packet_Fail, false);
    }
    /// <summary>
    /// Sends the ad type to "game/viewad"; the server's reply goes to Recv_Packet_ViewAD.
    /// </summary>
    public void Send_Packet_ViewADS(int adType)
    {
        ViewAD req = ViewAD.Create(adType);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.game.ToString(), SSGPacketAPI.viewad.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_ViewAD, Recv_Packet_Fail, false);
    }
    /// <summary>
    /// When bUsedCode is true the URL is "hero/get"; when it is false the code is appended, so code
    /// 5 gives "hero/get/5" and the default -1 gives "hero/get/-1".
    /// </summary>
    public void Send_Packet_HeroInfo(bool bUsedCode, int code = -1)
    {
        SID_Request req = SID_Request.Create();
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Empty;
        if(bUsedCode)
        {
            _url = string.Format("{0}/{1}", SSGPacketCatagory.hero.ToString(), SSGPacketAPI.get.ToString());
        }
        else
        {
            _url = string.Format("{0}/{1}/{2}", SSGPacketCatagory.hero.ToString(), SSGPacketAPI.get.ToString(), code);
        }
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_HeroInfo, Recv_Packet_Fail, false);
    }
    public void Send_Packet_Hero_SetEquip(long code, int slot, long equipID)
    {   // 장비 장착.
        Hero_SetEquip req = Hero_SetEquip.Create(code, slot, equipID);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.hero.ToString(), SSGPacketAPI.setequip.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_Hero_SetEquip, Recv_Packet_Fail, false);
    }
    public void Send_Packet_Hero_Unequip(long code, int slot)
    {   // 장비 해제.
        Hero_Unequip req = Hero_Unequip.Create(code, slot);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.hero.ToString(), SSGPacketAPI.unequip.ToString());
        // The success callback name Recv_Packet_Hero_Unquip is spelled as it is declared.
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_Hero_Unquip, Recv_Packet_Fail, false);
    }
    public void Send_Packet_Hero_SetTalent(long code, long tCode)
    {   // 특성 설정.
        Hero_SetTalent req = Hero_SetTalent.Create(code, tCode);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.hero.ToString(), SSGPacketAPI.settalent.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_Hero_SetTalent, Recv_Packet_Fail, false);
    }
    public void Send_Packet_Hero_Upgrade(long code, int token, int essence)
    {   // 영웅 업그레이드
        // The token and essence amounts go to the server together with the hero code in one
        // upgrade request.
        Hero_Upgrade req = Hero_Upgrade.Create(code, token, essence);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.hero.ToString(), SSGPacketAPI.upgrade.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_Hero_Upgrade, Recv_Packet_Fail, false);
    }

    public void Send_Packet_Hero_Exchange(long tokenCode, int tokenCount)
    {   // 영웅 조각 -> 정수
        // Sends a token code and count; the conversion itself is done by the server, and the
        // result arrives in Recv_Packet_Hero_Exchange.
        Hero_Exchange req = Hero_Exchange.Create(tokenCode, tokenCount);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.hero.ToString(), SSGPacketAPI.exchange.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_Hero_Exchange, Recv_Packet_Fail, false);
    }
    public void Send_Packet_Hero_Make(long tokenCode, int tokenCount)
    {// 영웅 제작
        Hero_Make req = Hero_Make.Create(tokenCode, tokenCount);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.hero.ToString(), SSGPacketAPI.makehero.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_Hero_Make, Recv_Packet_Fail, false);
    }
    public void Send_Packet_UnitInfo()
    {
        SID_Request req = SID_Request.Create();
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.unit.ToString(), SSGPacketAPI.get.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_UnitInfo, Recv_Packet_Fail, false);
    }
    /// <summary>
    /// Starts a unit upgrade toward the given next code; the finish is a separate request, either
    /// JustUpgrade or CompleteUpgrade.
    /// </summary>
    public void Send_Packet_Unit_StartUpgrade(long code, long next)
    {
        Unit_StartUpgrade req = Unit_StartUpgrade.Create(code, next);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.unit.ToString(), SSGPacketAPI.startupgrade.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_Unit_StartUpgrade, Recv_Packet_Fail, false);
    }
    /// <summary>
    /// Uses the same completeupgrade endpoint and callback as Send_Packet_Unit_CompleteUpgrade, but
    /// its request also carries a fee list.
    /// </summary>
    public void Send_Packet_Unit_JustUpgrade(long code, List<Fee> f)
    {
        Unit_JustUpgrade req = Unit_JustUpgrade.Create(code, f);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.unit.ToString(), SSGPacketAPI.completeupgrade.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_Unit_CompleteUpgrade, Recv_Packet_Fail, false);
    }
    public void Send_Packet_Unit_CompleteUpgrade(long code)
    {
        Unit_CompleteUpgrade req = Unit_CompleteUpgrade.Create(code);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.unit.ToString(), SSGPacketAPI.completeupgrade.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_Unit_CompleteUpgrade, Recv_Packet_Fail, false);
    }

    /// <summary>
    /// When bPlayer is true the URL is "user/get"; otherwise the id is appended, so 42 gives
    /// "user/get/42" and the default gives "user/get/-1".
    /// </summary>
    public void Send_Packet_UserData(bool bPlayer, int nFriendUsreID = -1)
    {
        SID_Request req = SID_Request.Create();
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Empty;
        if(bPlayer)
        {
            _url = string.Format("{0}/{1}", SSGPacketCatagory.user.ToString(), SSGPacketAPI.get.ToString());
        }
        else
        {
            _url = string.Format("{0}/{1}/{2}", SSGPacketCatagory.user.ToString(), SSGPacketAPI.get.ToString(), nFriendUsreID);
        }
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_UserData, Recv_Packet_Fail, false);
    }
    public void Send_Packet_SaveUserName(string changeName)
    {
        SaveUser_Name_Request req = SaveUser_Name_Request.Create(changeName);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.user.ToString(), SSGPacketAPI.setname.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_SaveUserName, Recv_Packet_Fail, false);
    }
    /// <summary>
    /// Picture and nation are sent together, so a profile change always sends both values.
    /// </summary>
    public void Send_Packet_SaveUserPic(int pic, int nation)
    {
        SaveUser_Pic_Request req = SaveUser_Pic_Request.Create(pic, nation);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.user.ToString(), SSGPacketAPI.setprofile.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_SaveUserPic, Recv_Packet_Fail, false);
    }
    /// <summary>
    /// Goes to "user/setdeck", the user-level choice of deck in use, not "deck/setdeck", which
    /// saves a deck's contents.
    /// </summary>
    public void Send_Pack_SaveUseDeck(int deckID)
    {
        SaveUser_UseDeck_Request req = SaveUser_UseDeck_Request.Create(deckID);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.user.ToString(), SSGPacketAPI.setdeck.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_SaveUseDeck, Recv_Packet_Fail, false);
    }
    public void Send_Packet_GetGrow(int type)
    {
        // The type value selects what the server returns; it is sent as is.
        User_GetGrow req = User_GetGrow.Create(type);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.user.ToString(), SSGPacketAPI.getgrow.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_GetGrow, Recv_Packet_Fail, false);
    }



    /// <summary>
    /// Asks for stage open information with an empty request at "stage/get".
    /// </summary>
    public void Send_Pack_StageOpenInfo()
    {
        SID_Request req = SID_Request.Create();
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.stage.ToString(), SSGPacketAPI.get.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_StageOpenInfo, Recv_Packet_Fail, false);
    }
    /// <summary>
    /// The deck id goes to the server with the stage code, so the deck choice is part of entering
    /// the stage.
    /// </summary>
    public void Send_Pack_StageEnter(int stageCode, int useDeckID)
    {
        StageEnter req = StageEnter.Create(stageCode, useDeckID);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.stage.ToString(), SSGPacketAPI.enter.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_StageEnter, Recv_Packet_Fail, false);
    }
    /// <summary>
    /// The id and exit code sent here come from the caller; this method does not read them from
    /// cached stage state.
    /// </summary>
    public void Send_Pack_StageExit(long suqID, int exitCode)
    {
        StageExit req = StageExit.Create(suqID, exitCode);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.stage.ToString(), SSGPacketAPI.exit.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_StageExit, Recv_Packet_Fail, false);
    }


    /// <summary>
    /// Reuses the StageEnter request type but sends it to "stage/spenter", with its own callback.
    /// </summary>
    public void Send_Packet_SpecialStageEnter(int stageCode, int useDeckID)
    {
        StageEnter req = StageEnter.Create(stageCode, useDeckID);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.stage.ToString(), SSGPacketAPI.spenter.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_SpecialStageEnter, Recv_Packet_Fail, false);
    }
    /// <summary>
    /// Builds the same StageExit request type as Send_Pack_StageExit, but takes the id as an int
    /// and sends it to "stage/spexit".
    /// </summary>
    public void Send_Packet_SpecialStageExit(int suqID, int exitCode)
    {
        StageExit req = StageExit.Create(suqID, exitCode);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.stage.ToString(), SSGPacketAPI.spexit.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_SpecialStageExit, Recv_Packet_Fail, false);
    }


    /// <summary>
    /// When bIsAllDeck is true the URL is "deck/get"; otherwise the deck id is appended, for
    /// example "deck/get/3".
    /// </summary>
    public void Send_Packet_UserDeckInfo(bool bIsAllDeck, int deckID = -1)
    {
        SID_Request req = SID_Request.Create();
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Empty;
        if(bIsAllDeck)
        {
            _url = string.Format("{0}/{1}", SSGPacketCatagory.deck.ToString(), SSGPacketAPI.get.ToString());
        }
        else
        {
            _url = string.Format("{0}/{1}/{2}", SSGPacketCatagory.deck.ToString(), SSGPacketAPI.get.ToString(), deckID);
        }
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_UserDeckInfo, Recv_Packet_Fail, false);
    }
    public void Send_Packet_SetDeck(RecvDeckInfo info)
    {
        // SetDeck and SaveDeck build the same request for the same "deck/setdeck" URL and differ
        // only in which callback gets the reply.
        SetDeck_Request req = SetDeck_Request.Create(info);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.deck.ToString(), SSGPacketAPI.setdeck.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_SetDeck, Recv_Packet_Fail, false);
    }
    public void Send_Packet_SaveDeck(RecvDeckInfo info)
    {
        SetDeck_Request req = SetDeck_Request.Create(info);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.deck.ToString(), SSGPacketAPI.setdeck.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_SaveDeck, Recv_Packet_Fail, false);
    }
    public void Send_Packet_AddDeckInfo(RecvDeckInfo info, List<Fee> fee)
    {
        // Adding a deck also carries a fee list, so the cost goes to the server in the same
        // request as the deck info.
        SaveDeckInfo_Add_Request req = SaveDeckInfo_Add_Request.Create(info, fee);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.deck.ToString(), SSGPacketAPI.add.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_AddDeck, Recv_Packet_Fail, false);
    }   
    public void Send_Packet_SaveDeckHeroes(RecvDeckInfo info)
    {
        // Saves only the hero part of the deck through "deck/setheroes"; units are saved by the
        // next method through "deck/setunits".
        SaveDeckInfo_Heroes_Request req = SaveDeckInfo_Heroes_Request.Create(info);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.deck.ToString(), SSGPacketAPI.setheroes.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_SaveDeckHeroes, Recv_Packet_Fail, false);
    }
    public void Send_Packet_SaveDeckUnits(RecvDeckInfo info)
    {
        SaveDeckInfo_Units_Request req = SaveDeckInfo_Units_Request.Create(info);
        string _packet = JsonHelper.ToJson(req);
        string _url = string.Format("{0}/{1}", SSGPacketCatagory.deck.ToString(), SSGPacketAPI.setunits.ToString());
        WebServerCommon.Get().SendPacket(_url, _packet, Recv_Packet_SaveDeckUnits, Recv_Packet_Fail, false);
    }
}

/*
 * Defines the request payloads sent to the server and the callbacks that push server replies into
 * open UI panels. Most payload structs have a static Create that stamps the session id, sequence
 * id and client tick from the DataManager singleton, then adds the caller's values. The two login
 * payloads skip that header and can be built without session data. The receive callbacks pass
 * reply data, or only a refresh request, to the panel given, and most skip the call when that
 * panel is null. One guild callback reads shared guild state in DataManager and then clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Coupon payload. Create reads the session id, sequence id and client tick when it runs, so a
/// value built early carries the ids of that moment.
/// </summary>
public struct Usecoupon
{
	/// <summary>
	/// These three header fields (session id, sequence id, client tick) recur in every
	/// session-bound request below and are filled the same way in each Create.
	/// </summary>
	public string sid;
	public int seq;
	public long ctick;
	public string coupon;

	public static Usecoupon Create(string _coupon)
	{
		Usecoupon data = new Usecoupon
		{
			sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
			seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
			ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),
			coupon = _coupon
		};
		return data;
	}
}

/// <summary>
/// Carries only the session header, for calls that need no other parameter.
/// </summary>
public struct SID_Request
{
	public string sid;
	public int seq;
	public long ctick;

	public static SID_Request Create()
	{
		SID_Request data = new SID_Request
		{
			sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
			seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
			ctick = DataManager.Instance.m_RecvSystemData.GetClientTick()
		};
		return data;
	}
}

/// <summary>
/// Session header plus the client type and version strings, copied from Create's arguments
/// unchanged.
/// </summary>
public struct MetaInfo
{
	public string sid;
	public int seq;
	public long ctick;
	public string clitype;
	public string cliver;

	public static MetaInfo Create(string type, string ver)
	{
		MetaInfo data = new MetaInfo
		{
			sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
			seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
			ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),
			clitype = type,
			cliver = ver
		};
		return data;
	}
}

/// <summary>
/// Session header plus an integer ad type that is passed through as given.
/// </summary>
public struct ViewAD
{
	public string sid;
	public int seq;
	public long ctick;
	public int adtype;

	public static ViewAD Create(int adType)
	{
		ViewAD data = new ViewAD
		{
			sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
			seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
			ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),
			adtype = adType
		};
		return data;
	}
}

/// <summary>
/// Has no session header, so Create does not touch DataManager and works before any login data has
/// been stored.
/// </summary>
public struct Login_Request
{
	public int logintype;
	public string loginid;
	public string devinfo;

	public static Login_Request Create(int logintype, string loginid, string devinfo)
	{
		Login_Request data = new Login_Request
		{
			logintype = logintype,
			loginid = loginid,
			devinfo = devinfo,
		};
		return data;
	}
}

/// <summary>
/// Login payload with no session header. Create mixes the caller's arguments with the push token,
/// push flags and client version that it reads from OptionManager at call time.
/// </summary>
public struct NewLogin_Request
{
	public int ptype;
	public string pid;
	public int utc;
	public string lang;
	public string os;
	public string devinfo;
	public string devtoken;
	public int pushon;
	public int nightpush;
	public string clientversion;
	public string cname;
	public string cpos;

	/// <summary>
	/// The underscore parameters fill lang, cname and cpos; the other parameters map to fields with
	/// the same names.
	/// </summary>
	public static NewLogin_Request Create(int ptype, string pid, int utc, string _lang, string os, string devinfo, string _cname, string _cpos)
	{
		NewLogin_Request data = new NewLogin_Request
		{
			ptype = ptype,
			pid = pid,
			utc = utc,
			lang = _lang, 
			os = os,
			devinfo = devinfo,
			devtoken = OptionManager.PushDeviceToken,
			pushon = OptionManager.Push,
			nightpush = OptionManager.Receive,
			clientversion = OptionManager.ClientVersion,
			cname = _cname,
			cpos = _cpos
		};
		return data;
	}
}

/// <summary>
/// Session header plus the new user name, sent as given without any check here.
/// </summary>
public struct SaveUser_Name_Request
{
	public string sid;
	public int seq;
	public long ctick;
	public string name;

	public static SaveUser_Name_Request Create(string changeName)
	{
		SaveUser_Name_Request data = new SaveUser_Name_Request
		{
			sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
			seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
			ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),
			name = changeName
		};
		return data;
	}
}

//tutorial===
public struct TutorialStep_Request
{
	/// <summary>
	/// Session header plus a single tutorial step number.
	/// </summary>
	public string sid;
	public int seq;
	public long ctick;
	public int step;

	public static TutorialStep_Request Create(int step)
	{
		TutorialStep_Request data = new TutorialStep_Request
		{
			sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
			seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
			ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),
			step = step
		};
		return data;
	}
}

/// <summary>
/// Like the step request, but also carries the chosen nickname and a long hero code.
/// </summary>
public struct TutorialLastStep_Request
{
	public string sid;
	public int seq;
	public long ctick;
	public int step;
	public string nick;
	public long hero;

	public static TutorialLastStep_Request Create(int step, string nickName, long heroCode)
	{
		TutorialLastStep_Request data = new TutorialLastStep_Request
		{
			sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
			seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
			ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),
			step = step,
			nick = nickName,
			hero = heroCode
		};
		return data;
	}
}

/// <summary>
/// Session header plus a platform type and id, the same pair that NewLogin_Request sends without a
/// session.
/// </summary>
public struct TrySocial_Request
{
	public string sid;
	public int seq;
	public long ctick;
	public int ptype;
	public string pid;

	public static TrySocial_Request Create(int ptype, string pid)
	{
		TrySocial_Request data = new TrySocial_Request
		{
			sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
			seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
			ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),
			ptype = ptype,
			pid = pid
		};
		return data;
	}
}

public partial class WebPacketManager : MonoBehaviour
{
#region receive callback
	/// <summary>
	/// Each of these callbacks checks the panel for null first, so a reply that arrives after its
	/// panel is closed does nothing.
	/// </summary>
	static void RefreshUIPanel_PVEWorldMap(UIPanel_PVEWorldMap panel)
	{
		if (panel != null)
			panel.SetData();
	}
	/// <summary>
	/// Same body as the world-map callback above; only the name differs.
	/// </summary>
	static void RefreshUIPanel_PVEWorldMap_DungeonBuy(UIPanel_PVEWorldMap panel)
	{
		if (panel != null)
			panel.SetData();
	}
	static void RefreshUIPanel_MainUI_TopBar(UIPanel_MainUI panel)
	{
		if (panel != null)
			panel.RefreshTopBarInfo();
	}
	/// <summary>
	/// Also calls SetData, the same as the two world-map callbacks above.
	/// </summary>
	static void RefreshUIPanel_PVEWorldMap_StageNum(UIPanel_PVEWorldMap panel)
	{
		if (panel != null)
			panel.SetData();
	}
	static void RefreshUIPanel_Supply(UIPanel_Supply panel)
	{
		if (panel != null)
			panel.Recv_Packet_Supply_Info();
	}
	static void RefreshUIPanel_MainUI_Supply(UIPanel_MainUI panel)
	{
		if (panel != null)
			panel.CheckNotice_Supply();
	}
	/// <summary>
	/// The slot, supply and speedup callbacks all rebuild the same slot list.
	/// </summary>
	static void RefreshUIPanel_Supply_SupplySlot(UIPanel_Supply panel)
	{
		if (panel != null)
			panel.SetList_SupplySlot();
	}
	static void RefreshUIPanel_Supply_Supply(UIPanel_Supply panel)
	{
		if (panel != null)
			panel.SetList_SupplySlot();
	}
	static void RefreshUIPanel_Supply_Supply_Speedup(UIPanel_Supply panel)
	{
		if (panel != null)
			panel.SetList_SupplySlot();
	}
	static void RefreshUIPanel_Supply_Resource(UIPanel_Supply panel)
	{
		if (panel != null)
			panel.RefreshResource();
	}
	/// <summary>
	/// Refreshes the top bar first, then runs the free-gacha condition check on the updated panel.
	/// </summary>
	static void RefreshUIPanel_MainUI_TopBar_FreeGachaNotice(UIPanel_MainUI panel)
	{
		if (panel != null)
		{
			panel.RefreshTopBarInfo();
			panel.CheckCondHelp_FreeGacha();
		}
	}
	static void RefreshUIPanel_Shop_TopBar(UIPanel_Shop panel)
	{
		if (panel != null)
			panel.RefreshTopBar();
	}
	static void RefreshUIPanel_Mail(UIPanel_Mail panel)
	{
		if (panel != null)
			panel.Recv_Mail_Info();
	}
	/// <summary>
	/// Only updates the mail notice marker; the top-bar variant below refreshes the resource bar
	/// instead.
	/// </summary>
	static void RefreshUIPanel_MainUI_MailNotice(UIPanel_MainUI panel)
	{
		if (panel != null)
			panel.CheckNotice_Mail();
	}
	static void RefreshUIPanel_MainUI_MailNotice_TopBar(UIPanel_MainUI panel)
	{
		if (panel != null)
			panel.RefreshTopBarInfo();
	}
	static void RefreshUIPanel_Mail_Setting(UIPanel_Mail panel)
	{
		if (panel != null)
			panel.RefreshSetting();
	}
	static void RefreshUIPanel_MainUI_MissionNotice_TopBar(UIPanel_MainUI panel)
	{
		if (panel != null)
			panel.RefreshTopBarInfo();
	}
	static void RefreshUIPanel_Mail_Setting2(UIPanel_Mail panel)
	{
		if (panel != null)
			panel.RefreshSetting();
	}
	/// <summary>
	/// Calls the same top-bar refresh as the numbered TopBar variants that follow.
	/// </summary>
	static void RefreshUIPanel_MainUI_Condition(UIPanel_MainUI panel)
	{
		if (panel != null)
			panel.RefreshTopBarInfo();
	}
	static void RefreshUIPanel_MainUI_TopBar2(UIPanel_MainUI panel)
	{
		if (panel != null)
			panel.RefreshTopBarInfo();
	}
	static void RefreshUIPanel_MainUI_TopBar3(UIPanel_MainUI panel)
	{
		if (panel != null)
			panel.RefreshTopBarInfo();
	}
	static void RefreshUIPanel_MainUI_TopBar4(UIPanel_MainUI panel)
	{
		if (panel != null)
			panel.RefreshTopBarInfo();
	}
	static void RefreshUIPanel_MainUI_TopBar5(UIPanel_MainUI panel)
	{
		if (panel != null)
			panel.RefreshTopBarInfo();
	}
	static void RefreshUIPanel_MainUI_TopBar6(UIPanel_MainUI panel)
	{
		if (panel != null)
			panel.RefreshTopBarInfo();
	}
	static void RefreshUIPanel_MainUI_TopBar7(UIPanel_MainUI panel)
	{
		if (panel != null)
			panel.RefreshTopBarInfo();
	}
	/// <summary>
	/// Takes no panel. The bool picks the branch: true opens the URL carried in the reply, false
	/// quits the application.
	/// </summary>
	static void ConfirmUpdate_MetaInfo(Recv_MetaInfo data, bool state)
	{
		if (state)
			Application.OpenURL(data.url);
		else
			Application.Quit();
	}
	/// <summary>
	/// Passes only the reply's status to the settings panel.
	/// </summary>
	static void RefreshUIPanel_Setting(UIPanel_Setting panel, Recv_TrySocial data)
	{
		if (panel != null)
			panel.Recv_Callback(data.status);
	}
	/// <summary>
	/// Gives the account panel the current and other account values together with the status.
	/// </summary>
	static void RefreshUIPanel_Account(UIPanel_Account panel, Recv_TrySocial data)
	{
		if (panel != null)
			panel.SetData(data.current, data.other, data.status);
	}
	/// <summary>
	/// Passes the new season grade with a fixed true flag.
	/// </summary>
	static void RefreshUIPanel_Season_Start(UIPanel_Season_Start panel, Recv_MainLobby data)
	{
		if (panel != null)
			panel.SetData(data.newssgrade, true);
	}
	/// <summary>
	/// Refreshes resources for the given type, then rechecks the mail notice and then the mission
	/// notice.
	/// </summary>
	static void RefreshUIPanel_MainUI_Rerank(UIPanel_MainUI panel, int type)
	{
		if (panel != null)
		{
			panel.RefreshResource(type);
			panel.CheckNotice_Mail();
			panel.CheckNotice_Mission();
		}
	}
	static void RefreshUIPanel_MainUI_Resource(UIPanel_MainUI panel, int type)
	{
		if (panel != null)
			panel.RefreshResource(type);
	}
	/// <summary>
	/// Only the saved deck's id (deck.did) reaches the panel, not the whole deck.
	/// </summary>
	static void RefreshUIPanel_DeckMode(UIPanel_DeckMode panel, Recv_DeckInfo data)
	{
		if (panel != null)
			panel.Recv_SaveDeck(data.deck.did);
	}
	/// <summary>
	/// Hands both the pre-upgrade and post-upgrade equipment so the result panel can show the
	/// change.
	/// </summary>
	static void RefreshUIPanel_HeroEquipLevelUP_Result(UIPanel_HeroEquipLevelUP_Result uiPanel, RecvEquipInfo beforeInfo, RecvEquipInfo item)
	{
		if (uiPanel != null)
			uiPanel.SetInfo(beforeInfo, item);
	}
	static void RefreshUIPanel_HeroEquipLevelUP(UIPanel_HeroEquipLevelUP panel, RecvEquipInfo item)
	{
		if (panel != null)
			panel.RefreshInfo(item);
	}
	static void RefreshUIPanel_HeroEquipEnchant_Result(UIPanel_HeroEquipEnchant_Result uiPanel, RecvEquipInfo temp)
	{
		if (uiPanel != null)
			uiPanel.SetData(temp);
	}
	static void RefreshUIPanel_HeroEquipEnchant(UIPanel_HeroEquipEnchant panel, RecvEquipInfo temp)
	{
		if (panel != null)
			panel.SetRefresh(temp);
	}
	static void RefreshUIPanel_HeroEquipDivision(UIPanel_HeroEquipDivision_Result uiPanel, Recv_EquipDisassemble data)
	{
		if (uiPanel != null)
			uiPanel.SetData(data.newitems);
	}
	/// <summary>
	/// The item-add overload below is the same call with items instead of equips; both pass false
	/// as the second argument.
	/// </summary>
	static void RefreshUIPanel_Gacha_Result(UIPanel_Gacha_Result panel, Recv_EquipAdds data)
	{
		if (panel != null)
			panel.SetData(data.equips, false);
	}
	static void RefreshUIPanel_Gacha_Result(UIPanel_Gacha_Result panel, Recv_ItemAdds data)
	{
		if (panel != null)
			panel.SetData(data.items, false);
	}
	/// <summary>
	/// Shows the first non-empty list in this order: equips, then rewards, then items. For example,
	/// 0 equips and 3 rewards shows the rewards; if all are empty, the empty items list is passed.
	/// Both equips and rewards must be non-null for the Count checks.
	/// </summary>
	static void RefreshUIPanel_Gacha_Result(UIPanel_Gacha_Result panel, Recv_Gacha_Result data, bool freeGacha, bool cash)
	{
		if (panel != null)
		{
			// The freeGacha and cash flags are forwarded unchanged whichever list is chosen.
			if (data.equips.Count > 0)
				panel.SetData(data.equips, true, freeGacha, cash);
			else if (data.rewards.Count > 0)
				panel.SetData(data.rewards, true, freeGacha, cash);
			else
				panel.SetData(data.items, true, freeGacha, cash);
		}
	}
	/// <summary>
	/// Passes the top-rank list from the reply to the panel's end-of-packet handler.
	/// </summary>
	static void RefreshUIPanel_PVPRanking(UIPanel_PVPRanking panel, Recv_PVP_TopRank data)
	{
		if (panel != null)
		{
			panel.RecvPacketEnd(data.ranklist);
		}
	}
	/// <summary>
	/// An instance method, not static, because StartCoroutine needs this MonoBehaviour; the refresh
	/// runs through RefreshDataDelay rather than at once.
	/// </summary>
	void RefreshUIPanel_HeroEnchant(UIPanel_HeroEnchant panel, RecvHeroInfo refreshHero)
	{	
		if (panel != null)
		{
			StartCoroutine(RefreshDataDelay(panel, refreshHero));			
		}
	}
	/// <summary>
	/// Also an instance method. It calls SetHeroInfo with false and has no null check, so the panel
	/// must be non-null.
	/// </summary>
	void RefreshUIPanel_HeroManage(UIPanel_HeroManage panel, RecvHeroInfo refreshHero)
	{
		panel.SetHeroInfo(refreshHero, false);
	}
	/// <summary>
	/// Sends the enchanted hero to the result panel's enchant-specific setter.
	/// </summary>
	static void RefreshUIPanel_Gacha_Result(UIPanel_Gacha_Result panel, RecvHeroInfo refreshHero)
	{
		if (panel != null)
		{
			panel.SetEnchantHeroInfo(refreshHero);
		}
	}
	static void RefreshUIPanel_Gacha_Result(UIPanel_Gacha_Result panel, Recv_Hero_Make data)
	{
		if (panel != null)
			panel.SetData_HeroMake(data.hero);
	}
	/// <summary>
	/// Wraps the single hero in a one-element list so it can use the list overload of SetData.
	/// </summary>
	static void RefreshUIPanel_Gacha_Result(UIPanel_Gacha_Result panel, Recv_Hero_SetEquip data)
	{
		if (panel != null)
		{
			List<HeroInfo> list = new List<HeroInfo>();
			list.Add(data.hero);
			panel.SetData(list, false);
		}
	}
	/// <summary>
	/// Both unit-upgrade tooltip callbacks pass unitupg.c; the complete-upgrade overloads pass
	/// newunit instead.
	/// </summary>
	static void RefreshUIPanel_Tooltip(UIPanel_Tooltip panel, Recv_Unit_Upgrade data)
	{
		if (panel != null)
			panel.RefreshUnitInfo(data.unitupg.c);
	}
	static void RefreshUIPanel_Tooltip_Unit(UIPanel_Tooltip_Unit panel, Recv_Unit_Upgrade data)
	{
		if (panel != null)
			panel.RefreshData(data.unitupg.c);
	}
	static void RefreshUIPanel_Tooltip(UIPanel_Tooltip panel, Recv_Unit_CompleteUpgrade data)
	{
		if (panel != null)
			panel.RefreshUnitInfo(data.newunit);
	}
	static void RefreshUIPanel_Tooltip_Unit(UIPanel_Tooltip_Unit panel, Recv_Unit_CompleteUpgrade data)
	{
		if (panel != null)
			panel.RefreshData(data.newunit);
	}
	/// <summary>
	/// Gives the result panel both the old and the new unit so it can show the before and after.
	/// </summary>
	static void RefreshUIPanel_Gacha_Result(UIPanel_Gacha_Result panel, Recv_Unit_CompleteUpgrade data)
	{
		if (panel != null)
			panel.SetUpgradeUnitInfo(data.oldunit, data.newunit);
	}
	/// <summary>
	/// Wraps the single unit id in a one-element list, as the hero case does above.
	/// </summary>
	static void RefreshUIPanel_Gacha_Result(UIPanel_Gacha_Result panel, Recv_Unit_Add data)
	{
		if (panel != null)
		{
			List<int> list = new List<int>();
			list.Add(data.unit);
			panel.SetData(list, false);
		}
	}
	/// <summary>
	/// Reward amounts and lists come from the caller; only the equipment list is read from the
	/// reply.
	/// </summary>
	static void RefreshUIPanel_Gacha_Result(UIPanel_Gacha_Result panel, Recv_Mission_Get data, int gold, int diamond, int essence, int honor, List<ItemInfo> itemList, List<int> unitList)
	{
		if (panel != null)
			panel.SetData_Mission_Recv(gold, diamond, essence, honor, data.equips, itemList, unitList);
	}
	/// <summary>
	/// Identical forwarding for the growth-mission reply type.
	/// </summary>
	static void RefreshUIPanel_Gacha_Result(UIPanel_Gacha_Result panel, Recv_GrowMission_Get data, int gold, int diamond, int essence, int honor, List<ItemInfo> itemList, List<int> unitList)
	{
		if (panel != null)
			panel.SetData_Mission_Recv(gold, diamond, essence, honor, data.equips, itemList, unitList);
	}
	/// <summary>
	/// Explore results carry no item or unit lists; only the amounts and the reply's equips are
	/// passed.
	/// </summary>
	static void RefreshUIPanel_Gacha_Result(UIPanel_Gacha_Result panel, Recv_Explore_Complete data, int gold, int diamond, int essence, int honor)
	{
		if (panel != null)
			panel.SetData_Explore_Recv(gold, diamond, essence, honor, data.equips);
	}
	/// <summary>
	/// Passes the supply reply's hero, equips and items straight through.
	/// </summary>
	static void RefreshUIPanel_Gacha_Result(UIPanel_Gacha_Result panel, Recv_Supply_Complete data)
	{
		if (panel != null)
			panel.SetData_SupplyComplete(data.hero, data.equips, data.items);
	}
	/// <summary>
	/// Mail rewards also include elixir and the reply's hero, which the mission overloads do not
	/// send.
	/// </summary>
	static void RefreshUIPanel_Gacha_Result(UIPanel_Gacha_Result panel, Recv_Mail_Recv data, int gold, int elixir, int diamond, int essence, int honor, List<ItemInfo> itemList)
	{
		if (panel != null)
			panel.SetData_Mail_Recv(gold, elixir, diamond, essence, honor, data.equips, itemList, data.hero);
	}
	/// <summary>
	/// Makes the same SetData_Mail_Recv call as the overload above.
	/// </summary>
	static void RefreshUIPanel_Gacha_Result(UIPanel_Gacha_Result panel, Recv_Mail_Recv data, int gold, int elixir, int diamond, int essence, int honor, List<ItemInfo> itemList, bool multiResult)
	{
		if (panel != null)
			panel.SetData_Mail_Recv(gold, elixir, diamond, essence, honor, data.equips, itemList, data.hero);
	}
	/// <summary>
	/// Calls a full guild info refresh; the join and application callbacks below refresh only parts
	/// of the panel.
	/// </summary>
	static void RefreshUIPanel_Guild(UIPanel_Guild panel)
	{
		if (panel != null)
		{
			panel.RefreshGuildInfo();
		}
	}
	/// <summary>
	/// Passes the guild info and its member list from the reply.
	/// </summary>
	static void RefreshUIPanel_Guild_Info(UIPanel_Guild_Info panel, Recv_GuildInfo data)
	{
		if (panel != null)
			panel.SetData(data.ginfo, data.gmlist);
	}
	/// <summary>
	/// A guild grade of 2 is treated as master here. The target member id and member flag are read
	/// from DataManager, passed to the panel, and then reset to -1 and false, so the read must
	/// happen before the reset or the panel would get the cleared values.
	/// </summary>
	static void RefreshUIPanel_PVPRanking_Info(UIPanel_PVPRanking_Info panel, Recv_GuildUserInfo data)
	{
		if (panel != null)
		{
			bool m_isMaster = DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_Guild_Grade == 2;

			panel.Refresh_GuildInfo(data.userinfo, m_isMaster, DataManager.Instance.m_RecvGuildData.m_TargetGuildMember_ID, DataManager.Instance.m_RecvGuildData.m_GuildMember);
			DataManager.Instance.m_RecvGuildData.m_TargetGuildMember_ID = -1;
			DataManager.Instance.m_RecvGuildData.m_GuildMember = false;
		}
	}

	static void RefreshUIPanel_Guild_Join(UIPanel_Guild panel)
	{
		if (panel != null)
			panel.RefreshJoinList();
	}
	/// <summary>
	/// Passes true to RefreshJoinList, unlike the plain join refresh above, which passes no
	/// argument.
	/// </summary>
	static void RefreshUIPanel_Guild_Application(UIPanel_Guild panel)
	{
		if (panel != null)
			panel.RefreshJoinList(true);
	}
	static void RefreshUIPanel_Guild_Application2(UIPanel_Guild panel)
	{
		if (panel != null)
			panel.RefreshSetting();
	}
	static void RefreshUIPanel_Guild_ApplicationConfim(UIPanel_Guild panel)
	{
		if (panel != null)
		{
			panel.RefreshGuildInfo();
		}
	}
	static void RefreshUIPanel_Guild_Application3(UIPanel_Guild panel)
	{
		if (panel != null)
			panel.RefreshSetting();
	}
	/// <summary>
	/// On the guild panel this only refreshes the chat.
	/// </summary>
	static void RefreshUIPanel_Guild_War_SameSide(UIPanel_Guild panel)
	{
		if (panel != null)
			panel.RefreshGuildChat();
	}
	/// <summary>
	/// The modify, attendance, resign, mission-help, challenge and combat callbacks all call the
	/// same master-settings refresh.
	/// </summary>
	static void RefreshUIPanel_Guild_Modify(UIPanel_Guild panel)
	{
		if (panel != null)
		{
			panel.RefershGuildSetting_Master();
		}
	}
	static void RefreshUIPanel_Guild_Attendance(UIPanel_Guild panel)
	{
		if (panel != null)
			panel.RefershGuildSetting_Master();
	}
	static void RefreshUIPanel_Guild_Resign(UIPanel_Guild panel)
	{
		if (panel != null)
			panel.RefershGuildSetting_Master();
	}
	static void RefreshUIPanel_Guild_GuildMissionHelp(UIPanel_Guild panel)
	{
		if (panel != null)
		{
			panel.RefershGuildSetting_Master();
		}
	}
	static void RefreshUIPanel_Guild_GuildMissionHelp_Every(UIPanel_Guild panel)
	{
		if (panel != null)
			panel.RefershGuildSetting_Master();
	}
	static void RefreshUIPanel_Guild_Challenge_Command(UIPanel_Guild panel)
	{
		if (panel != null)
			panel.RefershGuildSetting_Master();
	}

	static void RefreshUIPanel_Guild_Combat_Select(UIPanel_Guild panel)
	{
		if (panel != null)
			panel.RefershGuildSetting_Master();
	}
	/// <summary>
	/// Runs only when the main UI panel is non-null. It clears the stored guild data, hides the
	/// guild panel, then shows a toast by its numeric id.
	/// </summary>
	static void RefreshBackUIPanel_MainUI_because_GuildDelete(UIPanel_MainUI panel)
	{
		if (panel != null)
		{
			DataManager.Instance.m_RecvGuildData.ResetData();
			UI.SetVisiblePanel<UIPanel_Guild>(false);
			UI.OpenToastNotice(2672);
		}
	}
	/// <summary>
	/// The attendance, quit, silence, unsilence and transfer callbacks all do a full guild info
	/// refresh.
	/// </summary>
	static void RefreshUIPanel_Guild_GuildAttendance(UIPanel_Guild panel)
	{
		if (panel != null)
			panel.RefreshGuildInfo();
	}
	static void RefreshUIPanel_Guild_Quit(UIPanel_Guild panel)
	{
		if (panel != null)
			panel.RefreshGuildInfo();
	}
	static void RefreshUIPanel_Guild_Silence(UIPanel_Guild panel)
	{
		if (panel != null)
			panel.RefreshGuildInfo();
	}
	static void RefreshUIPanel_Guild_SilenceCancel(UIPanel_Guild panel)
	{
		if (panel != null)
			panel.RefreshGuildInfo();
	}
	static void RefreshUIPanel_Guild_MemberTransfer(UIPanel_Guild panel)
	{
		if (panel != null)
			panel.RefreshGuildInfo();
	}
#endregion
}

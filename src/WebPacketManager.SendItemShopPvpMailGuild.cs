/*
 * Sends the game client's requests to its web server, one public method per server action,
 * covering deck saving, inventory, equipment, items, shop, PvP, missions, the AI battle mode,
 * exploring, supply, gacha, settings, debug grants, mail and guilds. Every method follows the same
 * three steps. It builds a request object through that type's static Create, serializes it with
 * JsonHelper.ToJson, and hands it to the WebServerCommon.Get() singleton. The call carries a
 * "category/API" path, a success callback and a failure callback. The methods return nothing, so
 * results reach the game only through the Recv_Packet_ handlers wired here. The two mail-receiving
 * methods also write shared state in DataManager before sending.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class WebPacketManager : MonoBehaviour
{
    /// <summary>
    /// Builds the body from the deck info through SaveDeckInfo_Crest_Request.Create and posts it to
    /// the deck category with the setrtid API. A reply goes to Recv_Packet_SaveCrest, and a failure
    /// goes to the shared Recv_Packet_Fail, as in most senders here.
    /// </summary>
    public void Send_Packet_SaveCrest(RecvDeckInfo info)
    {
        SaveDeckInfo_Crest_Request req = SaveDeckInfo_Crest_Request.Create(info);

        // The JSON string is produced right here, before SendPacket runs. Changes made to the deck
        // info after this method returns therefore cannot alter the body already handed over.
        string json_object_string = JsonHelper.ToJson<SaveDeckInfo_Crest_Request>(req);
        // The path is the category and the API joined by a single slash. string.Format turns each
        // constant into text through its own ToString, so renaming or retyping those constants
        // changes the path sent.
        string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.deck, ZALRANEXPacketAPI.setrtid);
        // The argument order is path, body, success handler, failure handler. Swapping the last
        // two would send server replies to the failure path and errors to the result handler.
        WebServerCommon.Get().SendPacket(
            packetPath,
            json_object_string,
            new RecvCallbackFun(Recv_Packet_SaveCrest),
            new RecvCallbackFun(Recv_Packet_Fail));
    }

    /// <summary>
    /// Takes the same RecvDeckInfo as the crest save. The two methods differ only in the request
    /// type built from it (Name instead of Crest), the setname API and the reply handler.
    /// </summary>
    public void Send_Packet_SaveDeckName(RecvDeckInfo info)
    {
        SaveDeckInfo_Name_Request req = SaveDeckInfo_Name_Request.Create(info);

        string json_object_string = JsonHelper.ToJson<SaveDeckInfo_Name_Request>(req);
        string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.deck, ZALRANEXPacketAPI.setname);
        WebServerCommon.Get().SendPacket(
            packetPath,
            json_object_string,
            new RecvCallbackFun(Recv_Packet_SaveDeckName),
            new RecvCallbackFun(Recv_Packet_Fail));
    }

	#region ### 인벤토리 ##############################################################
	/// <summary>
	/// Asks for the inventory. It takes no arguments, because the body is whatever
	/// SID_Request.Create fills in by itself.
	/// </summary>
	public void Send_Packet_InvenInfo()
	{
		// SID_Request.Create takes no arguments, so every parameterless "get"-style sender here
		// posts the same body. The server tells them apart only by the category and API in the
		// path.
		SID_Request req = SID_Request.Create();

		string json_object_string = JsonHelper.ToJson<SID_Request>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.inven, ZALRANEXPacketAPI.get);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_InvenInfo),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	/// <summary>
	/// Passes code, count and option straight into InvenAddItem.Create with no range or sign check
	/// here. Zero or negative counts reach the server exactly as given.
	/// </summary>
	public void Send_Packet_InvenAddItem(int itemCode, int itemCount, int itemOpt)
	{
		InvenAddItem req = InvenAddItem.Create(itemCode, itemCount, itemOpt);

		string json_object_string = JsonHelper.ToJson<InvenAddItem>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.inven, ZALRANEXPacketAPI.add);

		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_InvenAddItem),
			new RecvCallbackFun(Recv_Packet_Fail));
	}
	//#################################################################################
	#endregion

	#region ### 장비 ##################################################################
	public void Send_Packet_EquipInfo()
	{
		// Same empty-argument body as the inventory query; only the equip category changes the
		// request's meaning.
		SID_Request req = SID_Request.Create();

		string json_object_string = JsonHelper.ToJson<SID_Request>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.equip, ZALRANEXPacketAPI.get);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_EquipInfo),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	/// <summary>
	/// Sends one target equipment ID plus the material IDs and the fee list. Both lists are
	/// serialized on the next lines before the method returns, so callers may reuse or clear them
	/// after the call.
	/// </summary>
	public void Send_Packet_EquipUpgrade(long equipID, List<long> materialIDs, List<Fee> fee)
	{
		EquipUpgrade req = EquipUpgrade.Create(equipID, materialIDs, fee);

		string json_object_string = JsonHelper.ToJson<EquipUpgrade>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.equip, ZALRANEXPacketAPI.upgrade);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_EquipUpgrade),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	/// <summary>
	/// Sells every equipment ID in the list in one request. An empty or duplicated list is passed
	/// on as it is, since no filtering happens here.
	/// </summary>
	public void Send_Packet_EquipSell(List<long> equips)
	{
		EquipSell req = EquipSell.Create(equips);

		string json_object_string = JsonHelper.ToJson<EquipSell>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.equip, ZALRANEXPacketAPI.sell);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_EquipSell),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	/// <summary>
	/// Like the upgrade sender but without a fee list, and it uses the enhance API and the
	/// Recv_Packet_EquipEnhance handler.
	/// </summary>
	public void Send_Packet_EquipEnhance(long equipID, List<long> materialIDs)
	{
		EquipEnhance req = EquipEnhance.Create(equipID, materialIDs);

		string json_object_string = JsonHelper.ToJson<EquipEnhance>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.equip, ZALRANEXPacketAPI.enhance);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_EquipEnhance),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

    /// <summary>
    /// Posts the IDs to equip/disassemble; its reply is handled separately from selling even though
    /// both take a plain list of long IDs.
    /// </summary>
    public void Send_Packet_EquipDisassemble(List<long> ids)
    {
        EquipDisassemble req = EquipDisassemble.Create(ids);

        string json_object_string = JsonHelper.ToJson<EquipDisassemble>(req);
        string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.equip, ZALRANEXPacketAPI.disassemble);
        WebServerCommon.Get().SendPacket(
            packetPath,
            json_object_string,
            new RecvCallbackFun(Recv_Packet_EquipDisassemble),
            new RecvCallbackFun(Recv_Packet_Fail));
    }
    //#################################################################################
    #endregion

    #region ### 아이템 ##################################################################
    public void Send_Packet_ItemInfo()
	{
		// Item query with the shared empty-argument body, sent to the item category's get API.
		SID_Request req = SID_Request.Create();

		string json_object_string = JsonHelper.ToJson<SID_Request>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.item, ZALRANEXPacketAPI.get);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_ItemInfo),
			new RecvCallbackFun(Recv_Packet_Fail));
	}
    //#################################################################################
    #endregion

    #region ### 상점 ##################################################################
    public void Send_Packet_Shop_Info()
	{
		// Uses the info API rather than get, unlike most other parameterless queries in this
		// class.
		SID_Request req = SID_Request.Create();

		string json_object_string = JsonHelper.ToJson<SID_Request>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.shop, ZALRANEXPacketAPI.info);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_Shop_Info),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	/// <summary>
	/// The shop type, shop code and fee list go into one Shop_Buy body posted to shop/buy.
	/// </summary>
	public void Send_Packet_Shop_Buy(int shopType, long sCode, List<Fee> fee)
	{
		Shop_Buy req = Shop_Buy.Create(shopType, sCode, fee);

		string json_object_string = JsonHelper.ToJson<Shop_Buy>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.shop, ZALRANEXPacketAPI.buy);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_Shop_Buy),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	/// <summary>
	/// Posts store purchase data (shop code, product ID string, receipt string) to shop/buyinapp.
	/// It reuses Recv_Packet_Shop_Buy as its success handler, so that handler has to accept replies
	/// from both purchase paths.
	/// </summary>
	public void Send_Packet_Shop_BuyInApp(long scode, string pid, string receipt)
	{
		// The receipt string is embedded in the JSON body exactly as the caller supplies it;
		// nothing here trims, checks or encodes it first.
		Shop_BuyInApp req = Shop_BuyInApp.Create(scode, pid, receipt);

		string json_object_string = JsonHelper.ToJson<Shop_BuyInApp>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.shop, ZALRANEXPacketAPI.buyinapp);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_Shop_Buy),
			new RecvCallbackFun(Recv_Packet_Fail));
	}
	//#################################################################################
	#endregion

	#region ### 결투장 #################################################################
	public void Send_Packet_PVP_Info()
	{
		// The three PvP methods that follow all post the same empty body to pvp/lobby and differ
		// only in the success handler. A caller picks one by how it wants the reply processed, not
		// by what is asked of the server.
		SID_Request req = SID_Request.Create();

		string json_object_string = JsonHelper.ToJson<SID_Request>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.pvp, ZALRANEXPacketAPI.lobby);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_PVP_Info),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	/// <summary>
	/// Same request as Send_Packet_PVP_Info; only Recv_Packet_PVP_Lobby_Direct receives the reply.
	/// </summary>
	public void Send_Packet_PVP_Lobby_Direct()
	{
		SID_Request req = SID_Request.Create();

		string json_object_string = JsonHelper.ToJson<SID_Request>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.pvp, ZALRANEXPacketAPI.lobby);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_PVP_Lobby_Direct),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	/// <summary>
	/// Third identical lobby request, with its reply routed to Recv_Packet_PVP_Lobby.
	/// </summary>
	public void Send_Packet_PVP_Lobby()
	{
		SID_Request req = SID_Request.Create();

		string json_object_string = JsonHelper.ToJson<SID_Request>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.pvp, ZALRANEXPacketAPI.lobby);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_PVP_Lobby),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	/// <summary>
	/// The start and end bounds go unchanged into PVP_TopRank. Nothing here checks that start is
	/// not greater than end or that either is positive.
	/// </summary>
	public void Send_Packet_PVP_TopRank(int start, int end)
	{
		PVP_TopRank req = PVP_TopRank.Create(start, end);

		string json_object_string = JsonHelper.ToJson<PVP_TopRank>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.pvp, ZALRANEXPacketAPI.toprank);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_PVP_TopRank),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	/// <summary>
	/// Sends the single int r to pvp/detailrank as given.
	/// </summary>
	public void Send_Packet_PVP_DetailRank(int r)
	{
		PVP_DetailRank req = PVP_DetailRank.Create(r);

		string json_object_string = JsonHelper.ToJson<PVP_DetailRank>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.pvp, ZALRANEXPacketAPI.detailrank);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_PVP_DetailRank),
			new RecvCallbackFun(Recv_Packet_Fail));
	}
	//#################################################################################
	#endregion

	#region ### p hụn ##################################################################
	public void Send_Packet_Mission_Info()
	{
		// Mission list query with the shared empty body on the mission category.
		SID_Request req = SID_Request.Create();

		string json_object_string = JsonHelper.ToJson<SID_Request>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.mission, ZALRANEXPacketAPI.get);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_Mission_Info),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	/// <summary>
	/// The mission type and code go into one Mission_Reward body; the server is sent both values
	/// and nothing else from this method.
	/// </summary>
	public void Send_Packet_Mission_Reward(int type, int code)
	{
		Mission_Reward req = Mission_Reward.Create(type, code);

		string json_object_string = JsonHelper.ToJson<Mission_Reward>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.mission, ZALRANEXPacketAPI.reward);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_Mission_Reward),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	/// <summary>
	/// Reports an event count to mission/addevent. The add value is sent as is, so a zero or
	/// negative amount reaches the server unchanged.
	/// </summary>
	public void Send_Packet_Mission_AddEvent(int type, int add)
	{
		Mission_AddEvent req = Mission_AddEvent.Create(type, add);

		string json_object_string = JsonHelper.ToJson<Mission_AddEvent>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.mission, ZALRANEXPacketAPI.addevent);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_Mission_AddEvent),
			new RecvCallbackFun(Recv_Packet_Fail));
	}
	//#################################################################################
	#endregion

	#region ### ´ҿ                 ##################################################################
	public void Send_Packet_GrowMission()
	{
		// Despite the method name, the path uses the eventmission category with get. The
		// parameterless body is the same SID_Request as the other queries.
		SID_Request req = SID_Request.Create();

		string json_object_string = JsonHelper.ToJson<SID_Request>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.eventmission, ZALRANEXPacketAPI.get);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_GrowMission),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	/// <summary>
	/// Claims by a single code on eventmission/reward, the same API name as the mission reward but
	/// under a different category.
	/// </summary>
	public void Send_Packet_Growup_Reward(int code)
	{
		Growup_Reward req = Growup_Reward.Create(code);

		string json_object_string = JsonHelper.ToJson<Growup_Reward>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.eventmission, ZALRANEXPacketAPI.reward);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_Growup_Reward),
			new RecvCallbackFun(Recv_Packet_Fail));
	}
	//#################################################################################
	#endregion

	#region ### Ai 대전 ##################################################################
	public void Send_Packet_AiBattle()
	{
		// Send_Packet_AiBattle has four overloads, and the argument list alone picks the server
		// action. No arguments means get, (int, List<int>) means enter, (int, int, List<int>)
		// means exit, and (int, List<Fee>) means reset.
		SID_Request req = SID_Request.Create();

		string json_object_string = JsonHelper.ToJson<SID_Request>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.smode, ZALRANEXPacketAPI.get);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_AiBattle),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	/// <summary>
	/// The enter overload sends the stage code and the list of heroes used. Calling it with a null
	/// literal as the second argument would be ambiguous against the Fee-list overload under C#
	/// overload rules, so such a call needs a typed variable or a cast.
	/// </summary>
	public void Send_Packet_AiBattle(int code, List<int> usehero)
	{
		Aibattle_Enter req = Aibattle_Enter.Create(code, usehero);

		string json_object_string = JsonHelper.ToJson<Aibattle_Enter>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.smode, ZALRANEXPacketAPI.enter);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_Aibattle_Enter),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	/// <summary>
	/// The exit overload adds an int exit value between code and hero list and posts to smode/exit;
	/// its reply goes to Recv_Packet_Aibattle_Exit.
	/// </summary>
	public void Send_Packet_AiBattle(int code, int exit, List<int> usehero)
	{
		Aibattle_Exit req = Aibattle_Exit.Create(code, exit, usehero);

		string json_object_string = JsonHelper.ToJson<Aibattle_Exit>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.smode, ZALRANEXPacketAPI.exit);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_Aibattle_Exit),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	/// <summary>
	/// The reset overload pairs the code with a fee list and posts to smode/reset.
	/// </summary>
	public void Send_Packet_AiBattle(int code, List<Fee> fee)
	{
		Aibattle_Reset req = Aibattle_Reset.Create(code, fee);

		string json_object_string = JsonHelper.ToJson<Aibattle_Reset>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.smode, ZALRANEXPacketAPI.reset);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_Aibattle_Reset),
			new RecvCallbackFun(Recv_Packet_Fail));
	}
	//#################################################################################
	#endregion

	#region ### 동행 출정 ##################################################################
	public void Send_Packet_Explore()
	{
		// Exploration state query with the shared empty body on the explore category.
		SID_Request req = SID_Request.Create();

		string json_object_string = JsonHelper.ToJson<SID_Request>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.explore, ZALRANEXPacketAPI.get);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_Explore),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	/// <summary>
	/// Sends the chapter and the hero list to explore/go; the list is serialized before the method
	/// returns.
	/// </summary>
	public void Send_Packet_Explore_Go(int chapter, List<int> heroes)
	{
		Explore_Go req = Explore_Go.Create(chapter, heroes);

		string json_object_string = JsonHelper.ToJson<Explore_Go>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.explore, ZALRANEXPacketAPI.go);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_Explore_Go),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	/// <summary>
	/// Builds its body with Explore_Cancel.Create, the same type the cancel sender uses. Complete
	/// and cancel therefore send an identical chapter-only body and differ only in API and reply
	/// handler.
	/// </summary>
	public void Send_Packet_Explore_Complete(int chapter)
	{
		Explore_Cancel req = Explore_Cancel.Create(chapter);

		string json_object_string = JsonHelper.ToJson<Explore_Cancel>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.explore, ZALRANEXPacketAPI.complete);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_Explore_Complete),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	/// <summary>
	/// Same body as the complete request, sent to explore/cancel.
	/// </summary>
	public void Send_Packet_Explore_Cancel(int chapter)
	{
		Explore_Cancel req = Explore_Cancel.Create(chapter);

		string json_object_string = JsonHelper.ToJson<Explore_Cancel>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.explore, ZALRANEXPacketAPI.cancel);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_Explore_Cancel),
			new RecvCallbackFun(Recv_Packet_Fail));
	}
	//#################################################################################
	#endregion

	#region ### 보급 ##################################################################
	public void Send_Packet_Supply_Info()
	{
		// Supply state query with the shared empty body.
		SID_Request req = SID_Request.Create();

		string json_object_string = JsonHelper.ToJson<SID_Request>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.supply, ZALRANEXPacketAPI.get);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_Supply_Info),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	/// <summary>
	/// The three senders that follow all build a Supply_Info from a slot and a fee list. Only the
	/// API (request, complete or extend) and the reply handler differ, so the same arguments mean
	/// different actions depending on which method is called.
	/// </summary>
	public void Send_Packet_Supply_Request(int slot, List<Fee> fee)
	{
		Supply_Info req = Supply_Info.Create(slot, fee);

		string json_object_string = JsonHelper.ToJson<Supply_Info>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.supply, ZALRANEXPacketAPI.request);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_Supply_Request),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	/// <summary>
	/// Completion of a slot, sent with the same slot-and-fee shape to supply/complete.
	/// </summary>
	public void Send_Packet_Supply_Complete(int slot, List<Fee> fee)
	{
		Supply_Info req = Supply_Info.Create(slot, fee);

		string json_object_string = JsonHelper.ToJson<Supply_Info>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.supply, ZALRANEXPacketAPI.complete);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_Supply_Complete),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	/// <summary>
	/// Extension of a slot, with the identical body shape posted to supply/extend.
	/// </summary>
	public void Send_Packet_Supply_Extend(int slot, List<Fee> fee)
	{
		Supply_Info req = Supply_Info.Create(slot, fee);

		string json_object_string = JsonHelper.ToJson<Supply_Info>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.supply, ZALRANEXPacketAPI.extend);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_Supply_Extend),
			new RecvCallbackFun(Recv_Packet_Fail));
	}
	//#################################################################################
	#endregion

	#region ### Gacha ##################################################################
	public void Send_Packet_Gacha(long code, List<Fee> fee)
	{
		// Gacha draws go through the shop category with the gacha API, not a category of their
		// own. The code and fee list are serialized into Gacha_Info.
		Gacha_Info req = Gacha_Info.Create(code, fee);

		string json_object_string = JsonHelper.ToJson<Gacha_Info>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.shop, ZALRANEXPacketAPI.gacha);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_Gacha_Result),
			new RecvCallbackFun(Recv_Packet_Fail));
	}
	//#################################################################################
	#endregion

	#region ### 설정 ##################################################################
	public void Send_Packet_AlertNotice()
	{
		// Notice query on the game category with the shared empty body.
		SID_Request req = SID_Request.Create();

		string json_object_string = JsonHelper.ToJson<SID_Request>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.game, ZALRANEXPacketAPI.alertnotice);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_AlertNotice),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	/// <summary>
	/// The only sender here whose failure callback is not Recv_Packet_Fail. A rejected coupon
	/// reaches Recv_Packet_Fail_Usecoupon instead of the common failure handler.
	/// </summary>
	public void Send_Packet_Usecoupon(string code)
	{
		// The coupon code string is placed in the body exactly as given, with no trimming or case
		// change here.
		Usecoupon req = Usecoupon.Create(code);

		string json_object_string = JsonHelper.ToJson<Usecoupon>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.game, ZALRANEXPacketAPI.usecoupon);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_Usecoupon),
			new RecvCallbackFun(Recv_Packet_Fail_Usecoupon));
	}
	//#################################################################################
	#endregion
    #region ### p hụn ##################################################################
    public void Send_Packet_Hero_Add(long code)
    {
        // Hero and unit additions both build a Unit_Add from one long code. Only the category
        // (hero versus unit) and the reply handler tell them apart.
        Unit_Add req = Unit_Add.Create(code);

        string json_object_string = JsonHelper.ToJson<Unit_Add>(req);
        string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.hero, ZALRANEXPacketAPI.add);
        WebServerCommon.Get().SendPacket(
            packetPath,
            json_object_string,
            new RecvCallbackFun(Recv_Packet_Hero_Add),
            new RecvCallbackFun(Recv_Packet_Fail));
    }

	public void Send_Packet_Unit_Add(long code)
	{
		// Same body as the hero addition, sent to unit/add.
		Unit_Add req = Unit_Add.Create(code);

		string json_object_string = JsonHelper.ToJson<Unit_Add>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.unit, ZALRANEXPacketAPI.add);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_Unit_Add),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	public void Send_Packet_EquipAdds(List<int> codes)
	{
		// Sends several equipment codes in one request to equip/adds, which is separate from the
		// single-item paths above.
		EquipAdds req = EquipAdds.Create(codes);

		string json_object_string = JsonHelper.ToJson<EquipAdds>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.equip, ZALRANEXPacketAPI.adds);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_EquipAdds),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	public void Send_Packet_ItemAdds(List<int> codes, List<int> counts)
	{
		// Both lists go to ItemAdds.Create unchanged. No check here compares their lengths, so any
		// pairing between codes and counts is left to that type and the server.
		ItemAdds req = ItemAdds.Create(codes, counts);

		string json_object_string = JsonHelper.ToJson<ItemAdds>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.item, ZALRANEXPacketAPI.adds);

		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_ItemAdds),
			new RecvCallbackFun(Recv_Packet_Fail));
	}
    //#################################################################################
    #endregion

    #region ### 디버그 #################################################################
    public void Send_Packet_AddExp(int addExp)
	{
		// Every debug sender that follows posts to the same debug/usermod path. Which value the
		// server changes is carried only by the request type and its body, and each has its own
		// reply handler.
		AddExp req = AddExp.Create(addExp);

		string json_object_string = JsonHelper.ToJson<AddExp>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.debug, ZALRANEXPacketAPI.usermod);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_AddExp),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	public void Send_Packet_AddElixir(int addElixir)
	{
		// Same debug path as the others in this group, with an AddElixir body.
		AddElixir req = AddElixir.Create(addElixir);

		string json_object_string = JsonHelper.ToJson<AddElixir>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.debug, ZALRANEXPacketAPI.usermod);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_AddElixir),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	public void Send_Packet_AddGold(int addGold)
	{
		// Same path, with the amount wrapped in AddGold; the int is not range-checked here.
		AddGold req = AddGold.Create(addGold);

		string json_object_string = JsonHelper.ToJson<AddGold>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.debug, ZALRANEXPacketAPI.usermod);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_AddGold),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	public void Send_Packet_AddDia(int addDia)
	{
		// Same path, with an AddDia body and its own Recv_Packet_AddDia handler.
		AddDia req = AddDia.Create(addDia);

		string json_object_string = JsonHelper.ToJson<AddDia>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.debug, ZALRANEXPacketAPI.usermod);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_AddDia),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	public void Send_Packet_AddStamina(int addStamina)
	{
		// Same path, with an AddStamina body.
		AddStamina req = AddStamina.Create(addStamina);

		string json_object_string = JsonHelper.ToJson<AddStamina>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.debug, ZALRANEXPacketAPI.usermod);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_AddStamina),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	public void Send_Packet_AddHonor(int honorPoint)
	{
		// Same path, with the honor points wrapped in AddHonor.
		AddHonor req = AddHonor.Create(honorPoint);

		string json_object_string = JsonHelper.ToJson<AddHonor>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.debug, ZALRANEXPacketAPI.usermod);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_AddHonor),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	public void Send_Packet_AddToken(int tokenCount)
	{
		// Same path, with the token count wrapped in AddToken; this is the last of the usermod
		// senders.
		AddToken req = AddToken.Create(tokenCount);

		string json_object_string = JsonHelper.ToJson<AddToken>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.debug, ZALRANEXPacketAPI.usermod);
		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_AddToken),
			new RecvCallbackFun(Recv_Packet_Fail));
	}
    #endregion

    public void Send_Packet_Mail_Get()
    {
        // Mailbox list query with the shared empty body.
        SID_Request req = SID_Request.Create();

        string json_object_string = JsonHelper.ToJson<SID_Request>(req);
        string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.mailbox, ZALRANEXPacketAPI.get);
        WebServerCommon.Get().SendPacket(
            packetPath,
            json_object_string,
            new RecvCallbackFun(Recv_Packet_Mail_Get),
            new RecvCallbackFun(Recv_Packet_Fail));
    }

    public void Send_Packet_Mail_RecvAll(List<int> ids)
    {
        // Sets the receive-mail flag in DataManager before the request is even built. The flag is
        // already true when either callback runs, and nothing in this method sets it back.
        DataManager.Instance.m_RecvMailData.SetRecvMailState(true);
        Mail_RecvAll req = Mail_RecvAll.Create(ids);

        string json_object_string = JsonHelper.ToJson<Mail_RecvAll>(req);
        string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.mailbox, ZALRANEXPacketAPI.recvall);
        // Unlike the single-mail sender below, this posts a whole list of mail IDs to
        // mailbox/recvall in one request.
        WebServerCommon.Get().SendPacket(
            packetPath,
            json_object_string,
            new RecvCallbackFun(Recv_Packet_Mail_RecvAll),
            new RecvCallbackFun(Recv_Packet_Fail));
    }

    public void Send_Packet_Mail_Recv(int id)
    {
        // Sets the same DataManager flag as the receive-all path before sending one mail ID to
        // mailbox/recv.
        DataManager.Instance.m_RecvMailData.SetRecvMailState(true);
        Mail_Recv req = Mail_Recv.Create(id);

        string json_object_string = JsonHelper.ToJson<Mail_Recv>(req);
        string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.mailbox, ZALRANEXPacketAPI.recv);
        WebServerCommon.Get().SendPacket(
            packetPath,
            json_object_string,
            new RecvCallbackFun(Recv_Packet_Mail_Recv),
            new RecvCallbackFun(Recv_Packet_Fail));
    }

	#region ### Guild ##################################################################
	public void Send_Packet_Guild_Get()
	{
		// Guild membership query with the shared empty body on the guild category.
		SID_Request req = SID_Request.Create();

		string json_object_string = JsonHelper.ToJson<SID_Request>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild, ZALRANEXPacketAPI.get);

		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_GuildGet),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	public void Send_Packet_Guild_Plaza()
	{
		// The plaza listing and the plaza search both post to guild/plaza. This one sends the
		// empty SID body and routes its reply to Recv_Packet_GuildPlaza.
		SID_Request req = SID_Request.Create();

		string json_object_string = JsonHelper.ToJson<SID_Request>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild, ZALRANEXPacketAPI.plaza);

		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_GuildPlaza),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	public void Send_Packet_Guild_Plaza_Search(string search)
	{
		// Uses the same path as the plain plaza listing but sends a Guild_Plaza_Search body with
		// the search text. Its reply goes to a different handler, so the server tells the two
		// apart by the body.
		Guild_Plaza_Search req = Guild_Plaza_Search.Create(search);

		string json_object_string = JsonHelper.ToJson<Guild_Plaza_Search>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild, ZALRANEXPacketAPI.plaza);

		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_GuildPlaza_Search),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	public void Send_Packet_Guild_Request(int guid, int request)
	{
		// Sends the guild ID and the request value as two ints to guild/request; their meaning is
		// defined by Guild_Request and the server.
		Guild_Request req = Guild_Request.Create(guid, request);

		string json_object_string = JsonHelper.ToJson<Guild_Request>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild, ZALRANEXPacketAPI.request);

		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_GuildRequest),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	public void Send_Packet_Guild_Create(string name, int joinType, int emblem, string intro, string notice)
	{
		// The five creation values are passed to Guild_Create.Create in the same order as this
		// method's parameters. Reordering them here would shift the fields in the request.
		Guild_Create req = Guild_Create.Create(name, joinType, emblem, intro, notice);

		string json_object_string = JsonHelper.ToJson<Guild_Create>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild, ZALRANEXPacketAPI.create);

		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_GuildCreate),
			new RecvCallbackFun(Recv_Packet_Fail));
	}

	public void Send_Packet_Guild_Info(int guildID)
	{
		// Looks up a single guild by ID through guild/info. The shop info query also uses the info
		// API, but under a different category.
		Guild_Info req = Guild_Info.Create(guildID);

		string json_object_string = JsonHelper.ToJson<Guild_Info>(req);
		string packetPath = string.Format("{0}/{1}", ZALRANEXPacketCatagory.guild, ZALRANEXPacketAPI.info);

		WebServerCommon.Get().SendPacket(
			packetPath,
			json_object_string,
			new RecvCallbackFun(Recv_Packet_GuildInfo),
			new RecvCallbackFun(Recv_Packet_Fail));
	}
	//#################################################################################
	#endregion
}

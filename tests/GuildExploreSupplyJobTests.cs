/*
 * Drives the game client through the guild, explore and supply screens against an in-process
 * server, and checks both the client's DataManager and the server's own replies. The constructor
 * writes a changed copy of start.json and passes its path to the base, so every test starts with a
 * spare hero, chapter 2 open and some supply items. Tests tap panel methods by name and wait with
 * Until for client data to change. Call sends JSON with a session id straight to Server.Handle,
 * which lets a second or third account act, and lets the server's view be read apart from the UI.
 * Server timing knobs are set before the lobby is reached.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Guild, explore, supply.
public class GuildExploreSupplyJobTests : GameTest
{
    // A player past every tutorial step (177), with a fourth hero that is not in the battle deck and so may go exploring.
    public GuildExploreSupplyJobTests() : base(StartWithSpareHero()) { }

    /// <summary>
    /// Reads start.json from the test assembly's folder, changes it and saves it as a new file,
    /// which leaves the shared start.json untouched for other test classes. The returned path is
    /// what the base constructor loads.
    /// </summary>
    static string StartWithSpareHero()
    {
        var start = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "start.json")));
        start["tutorial"] = 177;
        ((JArray)start["heroes"]).Add(new JObject { ["c"] = 1004100 });
        // The item list is replaced, not added to: 202 with a t of 0 and 203 with a t of 3. The
        // supply test later expects 203's count at 2 after one ticket is spent.
        start["items"] = JArray.Parse("[{\"c\":202,\"t\":0},{\"c\":203,\"t\":3}]");
        // Chapter 1 cleared, as the explore view needs (stage 151), and so chapter 2 opened.
        start["cs"] = new JArray(1, 2);
        // These lists run over 11–15 and 111–151 plus one entry each for chapter 2 (21, 211). They
        // are kept in step with cs, so that chapter 2 is open but its stages are not cleared.
        start["acs"] = new JArray(11, 12, 13, 14, 15, 21);
        start["ss"] = new JArray(111, 121, 131, 141, 151, 211);
        start["cls"] = new JArray(111, 121, 131, 141, 151);
        // The process id in the name keeps test processes that run at the same time from writing
        // to one another's start file.
        var file = Path.Combine(Path.GetTempPath(), "start-spare-hero-" + Environment.ProcessId + ".json");
        File.WriteAllText(file, start.ToString());
        return file;
    }

    /// <summary>
    /// Sends one API call as the player with session sid. With no body an empty object is sent;
    /// game/newlogin is called with a null sid and returns a fresh one. The reply string is parsed,
    /// so callers index into it directly.
    /// </summary>
    JObject Call(string api, string sid, object body = null)
    {
        // JObject.FromObject turns an anonymous object's members into JSON properties of the same
        // names, so new { guid, request = 1 } becomes {"guid":…,"request":1}.
        var json = body == null ? new JObject() : JObject.FromObject(body);
        json["sid"] = sid;
        return JObject.Parse(Server.Handle("/" + api, json.ToString(), ""));
    }

    /// <summary>
    /// Returns the first component of type T that is active in the hierarchy and matches the
    /// predicate, or null if there is none. That is why it serves as a readiness test inside Until.
    /// activeInHierarchy leaves out cells under an inactive parent, such as a tab that is not
    /// shown.
    /// </summary>
    static T Visible<T>(System.Func<T, bool> which) where T : Component =>
        GameHost.Objects().SelectMany(go => go.GetComponents<T>()).FirstOrDefault(c => c.gameObject.activeInHierarchy && which(c));

    [Fact]
    public void Guild_MasterMakesIt_AcceptsAnother_BothSeeMembersAndChat()
    {
        // The other account is made before ToLobby logs the client in. It therefore shows as
        // Player1, and the client's own player shows as Player2 in the notice test.
        var other = (string)Call("game/newlogin", null, new { ptype = 0, pid = "other" })["sid"];
        ToLobby();
        Tap("UIPanel_MainUI", "OnButton_Guild");
        Until(() => Panel<UIPanel_Guild>() != null, what: "the guild panel");
        Tap("UIPanel_Guild", "OnButton_Tab_2");
        // set_value writes the text into the named input, as typing would.
        Tap("m_Input_Name", "set_value", "Knights");
        Tap("UIGuild_Make", "OnButton_CheckManual");
        // Gold is read just before the make so that any charge would show as a difference.
        int gold = DataManager.Instance.m_RecvUserData.m_nGold;
        Tap("UIGuild_Make", "OnButton_GuildMake");
        Until(() => DataManager.Instance.m_RecvUserData.m_Guild_ID != 0, what: "the new guild");
        // The client shows and checks no price for a guild.
        Assert.Equal(gold, DataManager.Instance.m_RecvUserData.m_nGold);

        // Read only after the Until above, so the guild id is already non-zero here.
        var guid = DataManager.Instance.m_RecvUserData.m_Guild_ID;
        Call("guild/request", other, new { guid, request = 1 });
        Tap("UIPanel_Guild", "OnButton_Tab_3");
        // Until only waits. The row is looked up again on the next line so that the test can act
        // on it.
        Until(() => Visible<UIListItem_GuildUser>(u => u.m_Label_Name.text == "Player1") != null, what: "the join request");
        var request = Visible<UIListItem_GuildUser>(u => u.m_Label_Name.text == "Player1");
        // A request's row shows no last-active time: that belongs to a member's row.
        Assert.False(request.m_Label_Time.gameObject.activeInHierarchy);
        // The handler is called on this exact row rather than through Tap by name, because the
        // list can hold several user rows.
        request.OnButton_JoinRequest_YES();
        // The request list must empty before the member tab is opened. Otherwise the member count
        // below could be read before the server has applied the answer.
        Until(() => DataManager.Instance.m_RecvGuildData.m_ListGuildJoinRequest.Count == 0, what: "the request answered");
        Tap("UIPanel_Guild", "OnButton_Tab_1");
        Until(() => DataManager.Instance.m_RecvGuildData.m_ListGuildMember.Count == 2, what: "the new member");
        Assert.NotNull(Visible<UIListItem_GuildUser>(u => u.m_Label_Name.text == "Player1"));

        Tap("UIPanel_Guild", "OnButton_Tab_2");
        Tap("m_Input_Chat", "set_value", "hello");
        Tap("UIGuild_Chat", "OnButton_Chat");
        // Contains rather than equality, so that any text the label adds around the message does
        // not matter.
        Until(() => Visible<UILabel>(l => l.text.Contains("hello")) != null, what: "the chat line");

        // Read with the other account's session, which proves membership as the server sees it:
        // the name is under ginfo.na and both members are in gmlist.
        var seen = Call("guild/get", other);
        Assert.Equal("Knights", (string)seen["ginfo"]["na"]);
        Assert.Equal(2, ((JArray)seen["gmlist"]).Count);
        // An empty chat asks only for the log. Each entry's p holds the posted text, so the
        // client's "hello" must be among them.
        Assert.Contains(Call("guild/log", other, new { guid, chat = "" })["glogs"], l => (string)l["p"] == "hello");

        // The master makes the other a sub-master, who then answers a join request through guild/master, as the client sends it.
        Call("guild/master", DataManager.Instance.m_RecvLoginData.m_strSessionID, new { guid, action = 17, param_n = (int)Call("user/get", other)["user"]["uid"] });
        // The third account is made after the client, so its row is expected to read Player3.
        var third = (string)Call("game/newlogin", null, new { ptype = 0, pid = "third" })["sid"];
        Call("guild/request", third, new { guid, request = 1 });
        Call("guild/master", other, new { guid, action = 3, param_n = (int)Call("user/get", third)["user"]["uid"] });
        // Three members after the sub-master's answer shows the request was accepted through that
        // account's session, not the master's.
        Assert.Equal(3, ((JArray)Call("guild/get", other)["gmlist"]).Count);
        Tap("UIPanel_Guild", "OnButton_Tab_1");
        Until(() => Visible<UIListItem_GuildUser>(u => u.m_Label_Name.text == "Player3") != null, what: "the third member");
        Tap("UIPanel_Guild", "OnButton_Tab_2");
        // The chat line names Player1, the account that was promoted.
        Until(() => Visible<UILabel>(l => l.text == "Player1 became a guild officer.") != null, what: "the promotion in the chat");
    }

    [Fact]
    public void Guild_MasterChangesTheNotice_OthersSeeIt()
    {
        // This account only reads the notice, from a session that is not the guild master's.
        var other = (string)Call("game/newlogin", null, new { ptype = 0, pid = "other" })["sid"];
        ToLobby();
        Tap("UIPanel_MainUI", "OnButton_Guild");
        Until(() => Panel<UIPanel_Guild>() != null, what: "the guild panel");
        Tap("UIPanel_Guild", "OnButton_Tab_2");
        Tap("m_Input_Name", "set_value", "Knights");
        Tap("UIGuild_Make", "OnButton_GuildMake");
        Until(() => DataManager.Instance.m_RecvUserData.m_Guild_ID != 0, what: "the new guild");

        Tap("UIPanel_Guild", "OnButton_Tab_3");
        Tap("m_Input_Notice_Master", "set_value", "Be kind");
        Tap("UIGuild_Info", "OnButton_ChangeNotice_Master");
        // The client's guild info takes the new notice only once the server's reply arrives.
        Until(() => DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_GuildNotice == "Be kind", what: "the new notice");
        // guild/info with the guild id returns the notice under ginfo.nt, the same text the master
        // set.
        Assert.Equal("Be kind", (string)Call("guild/info", other, new { guid = DataManager.Instance.m_RecvUserData.m_Guild_ID })["ginfo"]["nt"]);

        // The introduction is a setting: its reply tells of a settings change.
        Tap("m_Input_Info_Master", "set_value", "We fight");
        Tap("UIGuild_Info", "OnButton_ChangeInfo_Master");
        // The ?. keeps the wait false until a toast panel exists.
        Until(() => Panel<UIPanel_ToastNotice>()?.m_Label_Message.text == "Player2 changed the guild settings.", what: "the settings notice");

        // The chat lists its log in time order, whatever order the log comes in.
        Tap("UIPanel_Guild", "OnButton_Tab_2");
        // Log entries are fed straight into the client data with ticks 300, 100, 200. RefreshData
        // must then leave them as 100, 200, 300, with each entry's t showing up as m_Tick.
        DataManager.Instance.m_RecvGuildData.SetData_GuildChat(new List<GuildLog> { new GuildLog { t = 300 }, new GuildLog { t = 100 }, new GuildLog { t = 200 } });
        Panel<UIGuild_Chat>().RefreshData();
        Assert.Equal(new long[] { 100, 200, 300 }, DataManager.Instance.m_RecvGuildData.m_ListGuildChat.Select(c => c.m_Tick));
    }

    [Fact]
    public void Explore_SendAHero_CompleteWhenTimeIsUp_GivesGold()
    {
        // With an explore time of zero, the expedition is already over when the map is reopened
        // below.
        Server.ExploreTime = 0;
        ToLobby();
        Tap("UIPanel_MainUI", "OnButton_WorldMap");
        // The lock sprite turns off only because the start file clears stage 151. The ?. keeps the
        // wait false until the map panel exists.
        Until(() => Panel<UIPanel_PVEWorldMap>()?.m_Sprite_Lock.activeSelf == false, what: "the explore view unlocked");
        Tap("UIPanel_PVEWorldMap", "OnButton_Explore");
        Until(() => Panel<UIPanel_PVEWorldMap>().m_Label_ChpNameExp[0].text == "Green Valley", what: "the explore view");
        // A slot for each chapter opened (1 and 2), none for chapter 3 of chapterInfo.
        Assert.Equal(new[] { true, true, false }, Panel<UIPanel_PVEWorldMap>().m_Object_Explore.Select(o => o.activeSelf));
        // The "1" argument picks chapter 1's slot.
        Tap("UIPanel_PVEWorldMap", "OnButton_Explore_Nor", "1");
        Until(() => Visible<UIListItem_Hero>(h => true) != null, what: "the explore panel's heroes");
        // ToList takes a copy before the loop, so inserting heroes cannot change the sequence
        // while it is being walked. Every visible hero is tried, but only the spare hero may go,
        // as the assert below shows.
        foreach (var hero in GameHost.Objects().SelectMany(go => go.GetComponents<UIListItem_Hero>()).Where(h => h.gameObject.activeInHierarchy).ToList())
            hero.OnButton_InsertHero();
        Assert.Equal(new[] { 1004100 }, Panel<UIPanel_Explore>().myDeck.GetHeroList());
        Tap("UIPanel_Explore", "OnButton_Explore");
        // The send counts as done once chapter 1's record on the client lists exactly one hero.
        Until(() => DataManager.Instance.m_RecvExploreInfo.explores.Any(e => e.ch == 1 && e.hrs.Count == 1), what: "the hero sent");
        // Opened again, the map turns to its explore side and names the finished expedition.
        Tap("UIPanel_PVEWorldMap", "OnButtonClose");
        Until(() => Panel<UIPanel_PVEWorldMap>() == null, what: "the map closed");
        Tap("UIPanel_MainUI", "OnButton_WorldMap");
        Until(() => Panel<UIPanel_PVEWorldMap>()?.m_Label_ChpNameExp[0].text == "Exploration complete", what: "the finished expedition on the map");

        // Gold is read just before completion so the reward shows as a plain +100.
        int gold = DataManager.Instance.m_RecvUserData.m_nGold;
        Tap("UIPanel_PVEWorldMap", "OnButton_Explore_End", "1");
        Until(() => Panel<UIPanel_Explore_PopUP>() != null, what: "the explore result");
        Tap("UIPanel_Explore_PopUP", "OnButton_Complete");
        Until(() => Panel<UIPanel_Gacha_Result>() != null, what: "the explore rewards");
        Assert.Equal(gold + 100, DataManager.Instance.m_RecvUserData.m_nGold);
        // A completed expedition keeps its chapter record but empties the hero list.
        Assert.Empty(DataManager.Instance.m_RecvExploreInfo.explores.First(e => e.ch == 1).hrs);
    }

    [Fact]
    public void Explore_Cancel_BringsTheHeroBack_WithoutReward()
    {
        ToLobby();
        Tap("UIPanel_MainUI", "OnButton_WorldMap");
        Until(() => Panel<UIPanel_PVEWorldMap>()?.m_Sprite_Lock.activeSelf == false, what: "the explore view unlocked");
        Tap("UIPanel_PVEWorldMap", "OnButton_Explore");
        Until(() => Panel<UIPanel_PVEWorldMap>().m_Label_ChpNameExp[0].text == "Green Valley", what: "the explore view");
        Tap("UIPanel_PVEWorldMap", "OnButton_Explore_Nor", "1");
        Until(() => Visible<UIListItem_Hero>(h => true) != null, what: "the explore panel's heroes");
        foreach (var hero in GameHost.Objects().SelectMany(go => go.GetComponents<UIListItem_Hero>()).Where(h => h.gameObject.activeInHierarchy).ToList())
            hero.OnButton_InsertHero();
        Tap("UIPanel_Explore", "OnButton_Explore");
        Until(() => DataManager.Instance.m_RecvExploreInfo.explores.Any(e => e.ch == 1 && e.hrs.Count == 1), what: "the hero sent");
        int gold = DataManager.Instance.m_RecvUserData.m_nGold;
        // The time the panel showed: the chapter's exploreTime divided by the team's power.
        var sent = DataManager.Instance.m_RecvExploreInfo.explores.First(e => e.ch == 1);
        // The ±1 range allows for rounding and for a clock tick between start and end. For
        // example, a power of 36 gives 3600 / 36 = 100, so an et − st from 99 to 101 passes.
        Assert.InRange(sent.et - sent.st - 3600 / DataManager.Instance.m_RecvHeroData.GetRecvHeroInfo(1004100).GetHeroPower(), -1, 1);

        // The "Ing" button on chapter 1's slot opens the popup for an expedition still under way.
        // Here it is still under way because ExploreTime keeps its default.
        Tap("UIPanel_PVEWorldMap", "OnButton_Explore_Ing", "1");
        Until(() => Panel<UIPanel_Explore_PopUP>() != null, what: "the exploring view");
        Tap("UIPanel_Explore_PopUP", "OnButton_Cancel");
        Until(() => Panel<UIPanel_Message>() != null, what: "the cancel question");
        Tap("UIPanel_Message", "OnButton_OK");
        Until(() => DataManager.Instance.m_RecvExploreInfo.explores.First(e => e.ch == 1).hrs.Count == 0, what: "the explore cancelled");
        // Gold unchanged and no reward panel: a cancel returns the hero and gives nothing.
        Assert.Equal(gold, DataManager.Instance.m_RecvUserData.m_nGold);
        Assert.Null(Panel<UIPanel_Gacha_Result>());
    }

    // Lobby → supply → its two normal slots.
    void ToSupplySlots()
    {
        ToLobby();
        // The lobby's Rune button is what opens the supply panel.
        Tap("UIPanel_MainUI", "OnButton_Rune");
        Until(() => Panel<UIPanel_Supply>() != null, what: "the supply panel");
        // It opens on the draw tab, filled once it shows.
        GameHost.Frames(60);
        Tap("UIPanel_Supply", "OnButton_Normal");
        // As a player waits for the panel: its own supply/get, sent once it has faded in, comes back before the request goes, so it can't overwrite the request's reply.
        GameHost.Settle();
        // Two supply entries and a visible cell are both needed, since the cell can show before
        // the data has arrived.
        Until(() => Visible<UIListItem_Supply>(c => true) != null && DataManager.Instance.m_RecvSupplyData.GetItemListCount() == 2, what: "the supply slots");
        // The slots tab hides the draw tab's list, so a tapped cell is a slot.
        Assert.Null(Visible<UIListItem_Supply>(c => c.m_Group_Gacha.activeSelf));
    }

    // The supply slots, and the first one's supply bought for gold.
    void RequestSupplyForGold()
    {
        ToSupplySlots();
        // Tap by type name acts on one supply cell; the checks that follow read slot 0 through
        // GetSupplyItemInfo(0).
        Tap("UIListItem_Supply", "OnButton_SupplyRequest");
        Until(() => Panel<UIPanel_Message_UseGold>() != null, what: "the gold question");
        Tap("UIPanel_Message_UseGold", "OnButton_OK");
        // A non-zero item id in slot 0 marks a supply that is running.
        Until(() => DataManager.Instance.m_RecvSupplyData.GetSupplyItemInfo(0).m_ItemID != 0, what: "the supply requested");
    }

    [Fact]
    public void Supply_Request_CompleteWhenTimeIsUp_GivesTheDraw()
    {
        // A supply time of zero makes the request finish at once, so it can be collected straight
        // away.
        Server.SupplyTime = 0;
        ToSupplySlots();
        int gold = DataManager.Instance.m_RecvUserData.m_nGold;

        Tap("UIListItem_Supply", "OnButton_SupplyRequest");
        Until(() => Panel<UIPanel_Message_UseGold>() != null, what: "the gold question");
        Tap("UIPanel_Message_UseGold", "OnButton_OK");
        // The toast comes with the request's reply. The item id is then awaited separately, since
        // the slot data may lag the toast by a frame or more.
        Until(() => Panel<UIPanel_ToastNotice>()?.m_Label_Message.text == "Production has started.", what: "the request's notice");
        Until(() => DataManager.Instance.m_RecvSupplyData.GetSupplyItemInfo(0).m_ItemID != 0, what: "the supply requested");
        // makingInfo 1's price.
        Assert.Equal(gold - 1000, DataManager.Instance.m_RecvUserData.m_nGold);

        Tap("UIListItem_Supply", "OnButton_SupplyEnd");
        Until(() => Panel<UIPanel_Gacha_Result>() != null, what: "the supply's rewards");
        // Collection clears slot 0's item id back to 0.
        Assert.Equal(0, DataManager.Instance.m_RecvSupplyData.GetSupplyItemInfo(0).m_ItemID);
    }

    [Fact]
    public void Supply_FinishedForATicket_TheLobbyDropsItsInProgressMark()
    {
        RequestSupplyForGold();
        Tap("UIPanel_Supply", "OnButtonClose");
        // Closing the supply panel leaves a notice panel in front of the lobby, and it must be
        // closed first.
        Tap("UIPanel_Notice_1", "OnButton_Close");
        Until(() => Panel<UIPanel_MainUI>()?.m_Supply_Ing.activeSelf == true, what: "the lobby's in-progress mark");

        Tap("UIPanel_MainUI", "OnButton_Rune");
        GameHost.Frames(60);
        Tap("UIPanel_Supply", "OnButton_Normal");
        GameHost.Settle();
        // This waits for a slot cell rather than a draw cell, which matters because
        // OnButton_SupplyIng is tapped by type name next.
        Until(() => Visible<UIListItem_Supply>(c => c.m_Group_Gacha.activeSelf == false) != null, what: "the supply slots");
        Tap("UIListItem_Supply", "OnButton_SupplyIng");
        Until(() => Panel<UIPanel_Message_UseGold>() != null, what: "the ticket question");
        Tap("UIPanel_Message_UseGold", "OnButton_OK");
        // The button group turns on only after every reward has been shown.
        Until(() => Panel<UIPanel_Gacha_Result>()?.m_Group_Button.activeSelf == true, what: "every reward shown");
        Tap("UIPanel_Gacha_Result", "ViewItemSkip");
        Tap("UIPanel_Supply", "OnButtonClose");
        // 120 frames give the lobby time to refresh its supply mark after the panel closes.
        GameHost.Frames(120);
        Assert.Equal(0, DataManager.Instance.m_RecvSupplyData.GetSupplyItemInfo(0).m_ItemID);
        Assert.False(Panel<UIPanel_MainUI>().m_Supply_Ing.activeSelf);
    }

    [Fact]
    public void Supply_NotDoneYet_CannotBeCollected()
    {
        RequestSupplyForGold();
        // The slot object is read once, right after the request, so that its duration and percent
        // reflect a fresh start.
        var slot = DataManager.Instance.m_RecvSupplyData.GetSupplyItemInfo(0);
        int item = slot.m_ItemID;
        // The server's time is the reward's normalListInfo duration (9350001: 1800 s, 9350006: 3600 s), the row the panel's progress reads.
        Assert.Contains(item, new[] { 9350001, 9350006 });
        // The lower bound allows up to 5 s to pass between the server's reply and this check. For
        // 9350006 the duration must lie in 3595–3600.
        Assert.InRange(slot.m_Duration, (item == 9350001 ? 1800 : 3600) - 5, item == 9350001 ? 1800 : 3600);
        // Just after the request the value is expected to be close to 1, between 0.99 and 1.
        Assert.InRange(slot.GetPercent(), 0.99, 1);

        // Collecting before the time is up must be refused. A toast appears, the supply panel
        // stays, no reward panel opens and slot 0 keeps its item.
        Tap("UIListItem_Supply", "OnButton_SupplyEnd");
        Until(() => Panel<UIPanel_ToastNotice>() != null, what: "the refusal");
        Assert.NotNull(Panel<UIPanel_Supply>());
        Assert.Null(Panel<UIPanel_Gacha_Result>());
        Assert.Equal(item, DataManager.Instance.m_RecvSupplyData.GetSupplyItemInfo(0).m_ItemID);

        // Finished early for one fast ticket (makingInfo 6), which the count shows spent.
        Tap("UIListItem_Supply", "OnButton_SupplyIng");
        Until(() => Panel<UIPanel_Message_UseGold>() != null, what: "the ticket question");
        Tap("UIPanel_Message_UseGold", "OnButton_OK");
        Until(() => Panel<UIPanel_Gacha_Result>() != null, what: "the supply's rewards");
        // The start file gives item 203 a t of 3, and one fast ticket spent leaves a count of 2.
        Assert.Equal(2, DataManager.Instance.m_RecvItemData.GetItemInfo(203).m_nCount);
        // The result lists the draw, not the ticket spent.
        Until(() => Panel<UIPanel_Gacha_Result>().m_Group_Button.activeSelf, what: "every reward shown");
        Assert.NotNull(Visible<UIListItem_Item>(c => c.m_Label_ItemName.text != ""));
        // No shown reward may be the ticket, whose name starts with "Instant ticket".
        Assert.Null(Visible<UIListItem_Item>(c => c.m_Label_ItemName.text.StartsWith("Instant ticket")));
    }
}

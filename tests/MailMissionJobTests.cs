/*
 * Drives the game from the lobby through mail, daily and grow missions, attendance and the PVP
 * ranking, tapping buttons or calling cell handlers as a player would. After each step it checks
 * both the client's DataManager state and what the panels show. Every test starts from a start
 * file rewritten by StartPastTutorials, which the base GameTest loads. Lookups scan
 * GameHost.Objects for active components, so a test first waits with Until for a list to be drawn
 * before picking a cell by index or title. Gold and diamond checks compare against balances read
 * just before the action.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Mail, missions and grow missions, attendance, ranking.
public class MailMissionJobTests : GameTest
{
    // A player past every tutorial step (177): the lobby then asks for its data (game/lobby).
    public MailMissionJobTests() : base(StartPastTutorials()) { }

    /// <summary>
    /// Copies start.json from the test output folder, sets its tutorial step and writes the result
    /// to a temp file whose path goes to the base constructor.
    /// </summary>
    static string StartPastTutorials()
    {
        var start = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "start.json")));
        start["tutorial"] = 177;
        // The process id in the file name keeps two test processes running at once from writing
        // the same file.
        var file = Path.Combine(Path.GetTempPath(), "start-past-tutorials-" + Environment.ProcessId + ".json");
        File.WriteAllText(file, start.ToString());
        return file;
    }

    /// <summary>
    /// Returns the nth active T in the order GameHost.Objects yields them. ElementAt throws when
    /// fewer than nth + 1 are active, so callers first wait for the expected cell count.
    /// </summary>
    static T Cell<T>(int nth) where T : Component =>
        GameHost.Objects().SelectMany(go => go.GetComponents<T>()).Where(c => c.gameObject.activeInHierarchy).ElementAt(nth);

    /// <summary>
    /// Returns null until the mailbox has drawn the cell with this title, which is what the tests'
    /// Until waits on.
    /// </summary>
    static UIListItem_Mail Gift() =>
        GameHost.Objects().SelectMany(go => go.GetComponents<UIListItem_Mail>()).FirstOrDefault(c => c.gameObject.activeInHierarchy && c.m_Label_Title.text == "A gift from the team");

    /// <summary>
    /// Sums t over every reward whose c is 101 in all mails still listed; the take-all test adds
    /// this to the current m_nGold to get the expected balance.
    /// </summary>
    static int MailGold() => DataManager.Instance.m_RecvMailData.m_Mail_List.SelectMany(m => m.m_Reward).Where(r => r.c == 101).Sum(r => r.t);

    [Fact]
    public void Mail_TakeOne_GivesItsRewards_AndShowsThem()
    {
        ToLobby();
        Tap("UIPanel_MainUI", "OnButton_Post");
        Until(() => Gift() != null, what: "the mailbox");
        // Read before taking, so the later wait can expect exactly one mail fewer.
        int mails = DataManager.Instance.m_RecvMailData.m_Mail_List.Count;
        int gold = DataManager.Instance.m_RecvUserData.m_nGold, dia = DataManager.Instance.m_RecvUserData.m_nCash;

        // Calls the cell's handler directly, since the mail cell is found by its title rather than
        // by a tap target.
        Gift().OnButton_Recv();
        Until(() => Panel<UIPanel_Gacha_Result>() != null, what: "the mail's rewards");
        // This mail gives 1000 gold and 50 diamonds, the latter held in m_nCash.
        Assert.Equal(gold + 1000, DataManager.Instance.m_RecvUserData.m_nGold);
        Assert.Equal(dia + 50, DataManager.Instance.m_RecvUserData.m_nCash);
        // The mail count is waited on rather than asserted at once, after the reward panel has
        // opened.
        Until(() => DataManager.Instance.m_RecvMailData.m_Mail_List.Count == mails - 1, what: "the mail gone from the mailbox");
        // The taken mail is the one with m_Code 1; it must be gone, not just the count lowered.
        Assert.DoesNotContain(DataManager.Instance.m_RecvMailData.m_Mail_List, m => m.m_Code == 1);
    }

    [Fact]
    public void Mail_TakeAllTwice_SecondTimeNothingIsLeft()
    {
        ToLobby();
        Tap("UIPanel_MainUI", "OnButton_Post");
        Until(() => Gift() != null, what: "the mailbox");
        // Expected gold is the balance now plus every gold reward in the mail, so the check holds
        // whatever the mailbox holds.
        int gold = DataManager.Instance.m_RecvUserData.m_nGold + MailGold();
        Tap("UIPanel_Mail", "OnButton_AllRecv");
        // Both must hold: the list is empty and the result panel's button group is active, which
        // is when the rewards have finished showing.
        Until(() => DataManager.Instance.m_RecvMailData.m_Mail_List.Count == 0 && Panel<UIPanel_Gacha_Result>()?.m_Group_Button.activeSelf == true, what: "the mail taken");
        Assert.Equal(gold, DataManager.Instance.m_RecvUserData.m_nGold);
        // Closes the reward panel so the second take-all tap reaches UIPanel_Mail.
        Tap("UIPanel_Gacha_Result", "ViewItemSkip");
        Until(() => Panel<UIPanel_Gacha_Result>() == null, what: "the rewards closed");

        // With nothing left, take-all must only show a message; after 30 frames the gold must
        // still equal the earlier total.
        Tap("UIPanel_Mail", "OnButton_AllRecv");
        GameHost.Frames(30);
        Assert.NotNull(Panel<UIPanel_Message>());
        Assert.Equal(gold, DataManager.Instance.m_RecvUserData.m_nGold);
    }

    [Fact]
    public void Mission_DoneByASummon_GivesItsReward_Once()
    {
        ToLobby();
        // The free summon is what completes the "Summon once" daily mission checked below.
        Tap("UIPanel_MainUI", "OnButton_FreeGacha");
        Until(() => Panel<UIPanel_Gacha_Result>() != null, what: "the free summon");
        Tap("UIPanel_MainUI", "OnButton_Mission");
        // Waits for three active mission cells and for the client's daily list to mark 10001
        // complete, since the summon's result reaches the mission data later than the panel.
        Until(() => Panel<UIPanel_Mission>() != null && GameHost.Objects().SelectMany(go => go.GetComponents<UIListItem_Mission>()).Count(c => c.gameObject.activeInHierarchy) == 3
            && DataManager.Instance.m_RecvMissionData.m_List_Daily.Any(m => m.m_nCode == 10001 && m.m_bCompelete), what: "the missions");
        // Index 1 is the second active mission cell, the one expected to read "Summon once".
        var cell = Cell<UIListItem_Mission>(1);
        Assert.Equal("Summon once", cell.m_Label_Content.text);
        Assert.Equal("1/1", cell.m_Label_Count.text);
        // Done and not yet taken: the tab's badge counts it, its button shows.
        Assert.Equal(new[] { 10001 }, DataManager.Instance.m_RecvMissionData.m_Daily_Mission_Complete);
        Assert.Equal("1", Panel<UIPanel_Mission>().m_Label_Daily_Notice.text);
        Assert.True(cell.m_Button_Reward.activeSelf);
        int gold = DataManager.Instance.m_RecvUserData.m_nGold;

        cell.OnButton_MissionComplete();
        Until(() => DataManager.Instance.m_RecvUserData.m_nGold == gold + 500, what: "the mission's reward");
        // After the reward, 10001 must move to m_Daily_Mission_Old, and the complete list must be
        // left empty.
        Until(() => DataManager.Instance.m_RecvMissionData.m_Daily_Mission_Old.Contains(10001), what: "the mission marked as taken");
        Assert.Empty(DataManager.Instance.m_RecvMissionData.m_Daily_Mission_Complete);
        GameHost.Frames(10);
        // After 10 frames the cell is found again by its text instead of reusing the earlier
        // reference.
        cell = GameHost.Objects().SelectMany(go => go.GetComponents<UIListItem_Mission>()).Single(c => c.gameObject.activeInHierarchy && c.m_Label_Content.text == "Summon once");
        Assert.True(cell.m_Group_Compelte.activeSelf);
        Assert.False(cell.m_Button_Reward.activeSelf);
        Assert.False(Panel<UIPanel_Mission>().m_Label_Daily_Notice.gameObject.activeSelf);
    }

    [Fact]
    public void Mission_NotDone_IsRefused_AndChangesNothing()
    {
        ToLobby();
        Tap("UIPanel_MainUI", "OnButton_Mission");
        // Without a summon first, the same mission stays at 0/1.
        Until(() => Panel<UIPanel_Mission>() != null && GameHost.Objects().SelectMany(go => go.GetComponents<UIListItem_Mission>()).Count(c => c.gameObject.activeInHierarchy) == 3, what: "the missions");
        var cell = Cell<UIListItem_Mission>(1);
        Assert.Equal("0/1", cell.m_Label_Count.text);
        int gold = DataManager.Instance.m_RecvUserData.m_nGold;

        // Asking for an unfinished mission's reward must be refused by the server.
        cell.OnButton_MissionComplete();
        // errorInfo 103's process is guide: a toast, the user stays on the missions.
        Until(() => Panel<UIPanel_ToastNotice>() != null, what: "the refusal");
        Assert.Contains("This is not allowed right now.", GameHost.Show());
        Assert.NotNull(Panel<UIPanel_Mission>());
        // Gold and the complete list are unchanged after the refusal.
        Assert.Equal(gold, DataManager.Instance.m_RecvUserData.m_nGold);
        Assert.Empty(DataManager.Instance.m_RecvMissionData.m_Daily_Mission_Complete);
    }

    [Fact]
    public void GrowMission_Reward_CountsTowardTheFinal()
    {
        ToLobby();
        // Summoning first makes the first grow mission claimable.
        Tap("UIPanel_MainUI", "OnButton_FreeGacha");
        Until(() => Panel<UIPanel_Gacha_Result>() != null, what: "the free summon");
        Tap("UIPanel_MainUI", "OnButton_Growup");
        // The null-conditional keeps the wait false until the panel opens; "0/2" is the final
        // goal's count before any reward.
        Until(() => Panel<UIPanel_GrowUp_Mission>()?.m_Final_Goal.text == "0/2", what: "the grow missions");
        Assert.Equal("Summon once", Cell<UIListItem_GrowUp_Mission>(0).m_Label_Title.text);
        int gold = DataManager.Instance.m_RecvUserData.m_nGold;

        // The tap goes to the first grow mission cell; its reward adds 300 gold and raises the
        // final count to 1/2.
        Tap("UIListItem_GrowUp_Mission", "OnButton_Complete");
        Until(() => Panel<UIPanel_GrowUp_Mission>().m_Final_Goal.text == "1/2", what: "the final's count");
        Assert.Equal(gold + 300, DataManager.Instance.m_RecvUserData.m_nGold);
    }

    [Fact]
    public void Attendance_FromTheLobby_MarksTodaysReward()
    {
        ToLobby();
        // The attendance board opens on its own on reaching the lobby; a non-empty final title
        // shows its data has been drawn.
        Until(() => Panel<UIPanel_Attendance>() != null && Panel<UIPanel_Attendance>().m_Label_Final_Title.text != "", what: "the attendance board");
        // Order 1 for attendance 5001 means the player is on its first entry, which the first cell
        // then shows as checked.
        Assert.Equal(1, DataManager.Instance.m_RecvAttendanceData.GetData(5001).m_nCurrentOrder);
        var today = Cell<UIListItem_Attendance>(0);
        Assert.Equal("Day 1", today.m_Label_Title.text);
        Assert.Equal("Gold x 1000", today.m_Label_Text.text);
        Assert.True(today.m_Group_Check.activeSelf);
        Assert.False(Cell<UIListItem_Attendance>(1).m_Group_Check.activeSelf);
    }

    [Fact]
    public void Ranking_ListsThePlayers_AndShowsAnothersInfo()
    {
        // Registers a second player through the server's newlogin handler before this test's
        // player logs in, so the ranking lists three entries. The reply is only parsed, which
        // throws if it is not JSON.
        JObject.Parse(Server.Handle("/game/newlogin", "{\"ptype\":0,\"pid\":\"rival\"}", ""));
        ToLobby();
        Tap("UIPanel_MainUI", "OnButton_Battle");
        Until(() => Panel<UIPanel_PVPBattleLobby>() != null, what: "the battle lobby");
        Tap("UIPanel_PVPBattleLobby", "OnButton_PvpTotalRanking");
        Until(() => GameHost.Objects().SelectMany(go => go.GetComponents<UIListItem_PVPRanking>()).Count(c => c.gameObject.activeInHierarchy) == 3, what: "the ranking");

        // The other player is listed as "Player1"; picking it by name keeps the test from
        // depending on rank order.
        var rival = GameHost.Objects().SelectMany(go => go.GetComponents<UIListItem_PVPRanking>()).First(c => c.gameObject.activeInHierarchy && c.m_Label_Name.text == "Player1");
        Assert.Equal("Lv.1", rival.m_Label_Level.text);
        rival.OnButton_Info();
        Until(() => Panel<UIPanel_PVPRanking_Info>() != null, what: "the player's info");
        Assert.Equal("Player1", Panel<UIPanel_PVPRanking_Info>().m_Label_UserID.text);
    }
}

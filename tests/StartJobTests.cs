/*
 * Drives the client from first boot through table download, terms, server choice and the login
 * kinds to the lobby, against the local game server, and checks the failure paths that end in
 * message boxes or toasts. EngineHost.Reset stands for closing and reopening the app, while files
 * on disk and saved options carry over, which the second-start tests rely on. A second class
 * checks the lobby's top bar, mail, scrolling alert and notice board.
 */
using UnityEngine;
using Xunit;

// Start, terms, server choice, log in, lobby, notices; and the wrong steps that end in src's message boxes.
public class StartJobTests : GameTest
{
    [Fact]
    public void FirstStart_DownloadsTheTablesAndLanguageFiles_LoadsThem_AndShowsTheTerms()
    {
        // Booting alone stops at the download question, which is checked before Boot carries the
        // start on to the terms.
        GameHost.Boot(Url);
        Until(() => Panel<UIPanel_SelectServer>() != null, what: "the table download question");
        // The message is text 20103 filled with the table count and the total size in megabytes.
        // The total in bytes is divided by 1024 twice.
        Assert.Equal(string.Format(LocalizationManager.Instance.GetTextValue(20103, LanguageDefine.Type.Login, LanguageDefine.StringType.name), Patcher.DownloadTableList().Count, Patcher.DownloadTableList().Sum(t => t.nValue) / 1024f / 1024f),
            Panel<UIPanel_SelectServer>().m_Label_Message.text);
        Boot();
        Until(() => Panel<UIPanel_Policy>() != null, what: "the terms");
        // Each listed table and language file must be on disk, not only loaded in memory.
        Assert.All(Patcher.DownloadTableList(), t => Assert.True(File.Exists(FileManager.Get().GetTablePath(t.strEvent)), t.strEvent));
        Assert.All(Patcher.DownloadLanguageList(), l => Assert.True(File.Exists(FileManager.Get().GetLanguagePath(l.strEvent)), l.strEvent));
        Assert.True(TableManager.Get().m_HeroInfoTable.dataMap.Count > 0);
        Assert.True(TableManager.Get().m_TalentSetInfoTable.dataMap.Count > 0);
        Assert.Equal("1. Terms of Service", LocalizationManager.Instance.GetTextValue(9950000, LanguageDefine.Type.Term, LanguageDefine.StringType.name));
        Assert.True(DataManager.Instance.m_RecvMetaInfo.m_purity > 0);
        Assert.True(GwFileUtil.Instance().CheckInfoFile());
    }

    [Fact]
    public void NextStart_DownloadsNothing_WhenTheServersFilesAreUnchanged()
    {
        Boot();
        Until(() => Panel<UIPanel_Policy>() != null, what: "the terms");
        string heroTable = FileManager.Get().GetTablePath("heroInfo");
        // The write time shows later whether the second start rewrote the table.
        DateTime written = File.GetLastWriteTimeUtc(heroTable);
        // A row with a key and nothing else, in the first language file read, is skipped.
        File.AppendAllText(FileManager.Get().GetLanguagePath("Language.Login.English"), "12345\n");

        EngineHost.Reset();
        GameHost.Boot(Url);
        // Waiting for either panel lets a wrongly shown download question fail the assertion at
        // once instead of timing out.
        Until(() => Panel<UIPanel_Policy>() != null || Panel<UIPanel_SelectServer>() != null, what: "the terms on the next start");
        Assert.Null(Panel<UIPanel_SelectServer>());
        // An unchanged write time means the table was read from disk, not downloaded again.
        Assert.Equal(written, File.GetLastWriteTimeUtc(heroTable));
        Assert.True(TableManager.Get().m_HeroInfoTable.dataMap.Count > 0);
        // Localization still loads despite the appended row.
        Assert.True(LocalizationManager.Initialized);
        Assert.Equal("1. Terms of Service", LocalizationManager.Instance.GetTextValue(9950000, LanguageDefine.Type.Term, LanguageDefine.StringType.name));
    }

    [Fact]
    public void GuestLogin_ReachesTheLobby_WithTheServersPlayer()
    {
        ToLobby();
        Assert.Equal("SceneMainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // 10000 is the start file's gold.
        Assert.Equal(10000, DataManager.Instance.m_RecvUserData.m_nGold);
    }

    [Fact]
    public void Terms_Accepted_AreSkippedOnTheNextStart()
    {
        Boot();
        Until(() => Panel<UIPanel_Policy>() != null, what: "the terms");
        Until(() => Panel<UIListItem_Policy>() != null, what: "the terms list");
        Assert.Equal("1. Terms of Service", Panel<UIListItem_Policy>().m_Label_Policy.text);
        // Selecting the terms and then confirming the popup accepts them. This sets
        // OptionManager.Policy.
        Tap("UIPanel_Policy", "OnButton_Select");
        Tap("UIPanel_Policy", "OnButton_PopupOK");
        Until(() => Panel<UIPanel_Login>() != null, what: "the login screen");
        Assert.True(OptionManager.Policy);

        EngineHost.Reset();
        // The saved acceptance survives the reset, so this boot goes straight to login.
        Boot();
        Until(() => Panel<UIPanel_Login>() != null, what: "the login screen on the next start");
        Assert.Null(Panel<UIPanel_Policy>());
    }

    [Fact]
    public void ChooseServer_ListsTheServers_AndAsksTheChosenOneForItsMetaInfo()
    {
        // Binding to port 0 makes the system choose a free port. It is freed again so the second
        // server can take it.
        var free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        free.Start();
        int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        var other = new GameServer.Server { Quiet = true };
        other.Start(port, 0);
        try
        {
            ToLogin();
            // The entry is added after the login screen has loaded the server list, so it appears
            // last. Its game address ends in a slash and its cdn address does not.
            DataManager.Instance.m_Server_List.servers.Add(new Server_Info { name = "second", game = "http://127.0.0.1:" + port + "/", cdn = "http://127.0.0.1:" + port });
            Tap("UIPanel_Login", "OnButton_ConnectTest");
            Tap("UILogin", "OnClick_Server");
            Until(() => Panel<UIListItem_Server>() != null, what: "the server list");
            Assert.Equal(new[] { "local", "versus", "second" }, Panel<UIPanel_SelectServer>().GetComponentsInChildren<UIListItem_Server>().Select(c => c.m_Label_ServerName.text));

            // "#3" taps the third list item, the added server. The client stores it as index 2.
            Tap("UIListItem_Server#3", "OnButton_Server");
            // The meta info's cdn matching the added server's address is the sign that the chosen
            // server was asked.
            Until(() => DataManager.Instance.m_RecvMetaInfo.m_cdn == "http://127.0.0.1:" + port, what: "the second server's meta info");
            Assert.Equal(2, DataManager.Instance.m_Select_Server);
            Until(() => Panel<UIPanel_Login>() != null, what: "the login screen again");
        }
        finally
        {
            // Stopped in finally so the port is freed even if an assertion fails.
            other.Stop();
        }
    }

    [Fact]
    public void TestIdLogin_GivesAKnownPlayerItsOwnDataBack()
    {
        ToLogin();
        Tap("UIPanel_Login", "OnButton_ConnectTest");
        Panel<UILogin>().UIInputID.value = "tester";
        Tap("UILogin", "OnClidk_CompleteLogin");
        Until(() => Panel<UIPanel_MainUI>() != null, 60f, "the lobby");
        int uid = DataManager.Instance.m_RecvUserData.m_nUserID;
        // The server records the typed test ID as the player's id.
        Assert.Equal("tester", Server.PlayerByUid(uid).pid);
        // Changing gold on the server only lets the second login show that its data comes from the
        // server, not from the start file's 10000.
        Server.PlayerByUid(uid).user.gold = 1234;

        EngineHost.Reset();
        ToLogin();
        Tap("UIPanel_Login", "OnButton_ConnectTest");
        GameHost.Frames(2);
        // After the reset the ID field comes back filled with the last ID used.
        Assert.Equal("tester", Panel<UILogin>().UIInputID.value);
        Tap("UILogin", "OnClidk_CompleteLogin");
        Until(() => Panel<UIPanel_MainUI>() != null, 60f, "the lobby again");
        Assert.Equal(uid, DataManager.Instance.m_RecvUserData.m_nUserID);
        Assert.Equal(1234, DataManager.Instance.m_RecvUserData.m_nGold);
    }

    [Theory]
    [InlineData("OnButton_ConnectGoolge", CommonDefine.LoginType.Google)]
    [InlineData("OnButton_ConnectFacebook", CommonDefine.LoginType.Facebook)]
    public void SocialLogin_SignsInThroughTheProvider_AndMakesThatAccount(string button, int ptype)
    {
        ToLogin();
        Tap("UIPanel_Login", button);
        Until(() => Panel<UIPanel_MainUI>() != null, 60f, "the lobby");
        // The server stores the login type the provider's button chose.
        Assert.Equal(ptype, Server.PlayerByUid(DataManager.Instance.m_RecvUserData.m_nUserID).ptype);
    }

    [Fact]
    public void NoServer_ShowsSrcsMessageBox()
    {
        // With the server stopped before boot, the first request fails. The start ends in the
        // network error box instead of the login screen.
        Server.Stop();
        GameHost.Boot(Url);
        Until(() => Panel<UIPanel_Message>() != null, what: "the message box");
        Assert.Equal("Network Error", Panel<UIPanel_Message>().m_Label_Title.text);
        Assert.Null(Panel<UIPanel_Login>());
    }

    [Fact]
    public void Maintenance_ShowsTheServersText_AndOKQuits()
    {
        Server.Maintenance = "Back at noon";
        // English is chosen before boot so the client reads the maintenance text in that language.
        OptionManager.Language = (int)SystemLanguage.English;
        GameHost.Boot(Url);
        Until(() => Panel<UIPanel_SelectServer>() != null, what: "the maintenance box");
        Assert.Equal("Back at noon", Panel<UIPanel_SelectServer>().m_Label_Message.text);
        Tap("UIPanel_SelectServer", "OnButton_Message_Yes");
        // Confirming the maintenance box asks the engine to quit, and the login screen never
        // opens.
        Assert.True(EngineHost.QuitRequested);
        Assert.Null(Panel<UIPanel_Login>());
    }

    [Fact]
    public void UnknownApi_ShowsTheErrorAsAToast()
    {
        ToLobby();
        // A route the server does not know. Its error comes back as a toast, not a message box.
        WebServerCommon.Get().SendPacket("game/nosuch", "{}", null, null, false);
        Until(() => Panel<UIPanel_ToastNotice>() != null, what: "the toast");
        Assert.Contains(Panel<UIPanel_ToastNotice>().GetComponentsInChildren<UILabel>(), label => label.text == "The request is not known to the server.");
    }
}

// The lobby, its fan-out and the server's notices.
public class LobbyJobTests : GameTest
{
    [Fact]
    public void Lobby_ShowsThePlayer_AndFetchesItsMail()
    {
        ToLobby();
        var main = Panel<UIPanel_MainUI>();
        Assert.Equal("Player1", main.m_TopBar.m_Label_Name.text);
        // The top bar groups thousands, so 10000 shows as "10,000", while 500 has no separator.
        Assert.Equal("10,000", main.m_TopBar.m_Label_Gold.text);
        Assert.Equal("500", main.m_TopBar.m_Label_Cash.text);
        Assert.Equal("5,000", main.m_TopBar.m_Label_Elixir.text);
        Assert.Equal(new[] { "Swift Aria", "Stalwart Bran", "Gentle Celia" }, main.m_Label_HeroName.Select(label => label.text));
        var player = Server.PlayerByUid(DataManager.Instance.m_RecvUserData.m_nUserID);
        // The client's mail list grows to the server's mailbox count once the lobby's fetch
        // returns.
        Until(() => DataManager.Instance.m_RecvMailData.m_Mail_List.Count == player.mailbox.Count, what: "the mailbox");
        Assert.NotEmpty(player.mailbox);
        Assert.Empty(EngineHost.Errors.OfType<System.NullReferenceException>());
    }

    [Fact]
    public void ServerAlert_ScrollsInTheLobby()
    {
        Server.Alert = "Maintenance at noon";
        OptionManager.Language = (int)SystemLanguage.English;
        ToLobby();
        Until(() => AlertNotice.Get().label.text == "Maintenance at noon", what: "the alert notice");
        Until(() => AlertNotice.Get().box.activeSelf, what: "the alert box");
        // The box shows and then hides again within 60 seconds.
        Until(() => !AlertNotice.Get().box.activeSelf, 60f, "the alert box hidden after its last fade-out");
    }

    [Fact]
    public void Notices_PopUpAfterTheLobby_AndReopenFromTheNoticeButton()
    {
        ToLobby();
        Until(() => Panel<UIPanel_Notice_1>() != null, what: "the notice board");
        Assert.Equal("Daily check-in", Panel<UIPanel_Notice_1>().m_Label_Attendance.text);
        // Past the third, a notice's row is a copy of the first, under its own title.
        DataManager.Instance.m_RecvUserData.m_NoticeList.Add(new NoticeInfo { c = 9, t = "notice", m = -1, o = 20, ltc = 10000, l = 9990210, tag = "" });
        Tap("UIPanel_Notice_1", "OnButton_Click");
        Assert.Equal("Notice", Panel<UIPanel_Notice_1>().m_Group_Text.GetComponentInChildren<UILabel>().text);
        // The start file's notice and a package notice follow the attendance, each under its title.
        Assert.Equal(new[] { "Daily check-in", "Notice" }, Panel<UIPanel_Notice_1>().m_Group_Text_bt.Take(2).Select(l => l.text));
        Tap("UIPanel_Notice_1", "OnButton_Group2");
        // The event text begins with a newline before its first line.
        Assert.Equal("\nWelcome, commander!", Panel<UIPanel_Notice_1>().m_Label_TextEvent.text);
        Assert.True(Panel<UIPanel_Notice_1>().m_Label_TextEvent.gameObject.activeInHierarchy);
        Tap("UIPanel_Notice_1", "OnButton_Group3");
        Tap("UIPanel_Notice_1", "OnButton_Buy");
        // The package notice's buy button opens the shop and closes the notice board.
        Until(() => Panel<UIPanel_Shop>() != null && Panel<UIPanel_Notice_1>() == null, what: "the shop from the package notice");
        Tap("UIPanel_MainUI", "OnButton_Notice");
        Until(() => Panel<UIPanel_Notice_1>() != null, what: "the notice board again");
    }
}

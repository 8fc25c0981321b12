using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// A new player's tutorial, hero choice and name, to the lobby.
public class TutorialJobTests : GameTest
{
    public TutorialJobTests() : base(NewPlayerStart()) { }

    static string NewPlayerStart()
    {
        string file = Path.Combine(Path.GetTempPath(), "start-tutorial-" + Environment.ProcessId + ".json");
        File.WriteAllText(file, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "start.json")).Replace("\"tutorial\": 177", "\"tutorial\": 0"));
        return file;
    }

    [Fact]
    public void NewPlayer_PlaysTheTutorial_NamesHimself_AndReachesTheLobby()
    {
        ToLogin();
        Tap("UIPanel_Login", "OnButton_ConnectGuest");
        // The opening story (UIPanel_MainUI.PlayCutscene) plays its three cutscenes to the end.
        UIPanel_MainUI lobby = null;
        Until(() => (lobby = GameHost.Objects().Select(go => go.GetComponent<UIPanel_MainUI>()).FirstOrDefault(p => p != null)) != null, 60f, "the lobby");
        Until(() => lobby.m_producePlayIndex == 3 && lobby.m_allProduceDataList == null, what: "the end of the opening story");
        Assert.Equal(1, OptionManager.CUT_Produce);

        // The tutorial battle: a single game against the tutorial AI (aiDeckInfo 9990094), whose script records step 7.
        Until(() => SceneManager.GetActiveScene().name == "SceneGamePlay" && GameWorld.Get()?.m_WorldData != null, what: "the tutorial battle");
        Assert.Equal(ZALRANEXNetworkGamePlayType.Single, GameWorldInterface.Get().m_eMultiType);
        Assert.Equal(9990094, GameWorld.Get().m_WorldData.m_listDeckData[1].m_lAICode);
        Until(() => GameWorld.Get().GetGameManager().eGameState == GameManager.GameState.PVP_GAMEOVER_LOSE, 60f, "the end of the battle");
        // Its result goes to the match server, whose address the tutorial asked for first (pvp/lobby): no error box.
        var me = Server.PlayerByUid(DataManager.Instance.m_RecvLoginData.m_nPlayerUserID);
        Until(() => me.pvp.pc == 1, what: "the battle's result at the server");
        Assert.False(UIInGameMessage.Get().gameObject.activeSelf);
        Assert.Equal(7, DataManager.Instance.m_RecvUserData.m_nTutorialStep);
        GameHost.Frames(300);
        Tap("UIInGameResult", "GameEndBtnHandler");
        Until(() => Panel<UIPanel_CharacterSelect>() != null, what: "the hero choice back in the lobby");
        Assert.Equal(8, TutorialManager.Get().GetNowTutoIndex());
        // No server notice plays, so its box stays hidden.
        Assert.False(AlertNotice.Get().box.activeInHierarchy);

        Tap("UIPanel_CharacterSelect", "OnButton_Select_2");
        Tap("UIPanel_CharacterSelect", "OnButton_SelectHero");
        Until(() => Panel<UIPanel_SetUserName>() != null, what: "the name entry");
        // A taken name is refused and leaves the step, the name and the hero as they were, so a next start goes back to the choice.
        var rival = (int)JObject.Parse(Server.Handle("/game/newlogin", "{\"ptype\":0,\"pid\":\"rival\"}", ""))["uid"];
        Server.PlayerByUid(rival).user.name = "Taken";
        Panel<UIPanel_SetUserName>().m_Input_Name.value = "Taken";
        Tap("UIPanel_SetUserName", "OnButton_Change");
        Until(() => Panel<UIPanel_ToastNotice>()?.m_Label_Message.text == "That name cannot be used.", what: "the refusal");
        Assert.Equal((7, "", 3), (me.tutorial, me.user.name, me.heroes.Count));
        Panel<UIPanel_SetUserName>().m_Input_Name.value = "Newcomer";
        Tap("UIPanel_SetUserName", "OnButton_Change");

        Until(() => DataManager.Instance.m_RecvUserData.m_strUserName == "Newcomer" && Panel<UIPanel_MainUI>() != null, what: "the lobby after the tutorial");
        Assert.False(TutorialManager.Get().isPlay());
        // The lobby's expansion tutorial (tuto100) runs to its end, 177, after which the lobby sends its own requests.
        Until(() => DataManager.Instance.m_RecvUserData.m_nTutorialStep == 177 && !TutorialManager.Get().Expansion() && me.tutorial == 177, what: "the expansion tutorial's end");
        Assert.Contains(DataManager.Instance.m_RecvHeroData.m_ListRecvHeroInfo, h => h.m_nCode == CommonDefine.UI.SelectCharterCode[1]);
    }

    [Fact]
    public void TermsDetail_ShowsThePrivacyText()
    {
        Boot();
        Until(() => Panel<UIPanel_Policy>() != null, what: "the terms");
        Tap("UIPanel_Policy", "OnButton_DetailView");
        Until(() => Panel<UIPanel_Withdraw>() != null, what: "the terms' text");
        Assert.Equal("Privacy Notice", Panel<UIPanel_Withdraw>().m_Label_Title.text);
        Assert.Contains("stored on the game server", Panel<UIPanel_Withdraw>().label.text);
    }
}

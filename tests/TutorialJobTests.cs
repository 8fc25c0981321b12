using UnityEngine;
using Xunit;

// Job 5: a new player's tutorial, hero choice and name, to the lobby.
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
        // This player has seen the opening story (UIPanel_MainUI.PlayCutscene), which plays before the tutorial.
        OptionManager.CUT_Produce = 1;
        ToLogin();
        Tap("UIPanel_Login", "OnButton_ConnectGuest");
        Until(() => Panel<UIPanel_CharacterSelect>() != null, 60f, "the hero choice");
        Until(() => DataManager.Instance.m_RecvUserData.m_nTutorialStep == 7, what: "the step recorded");

        Tap("UIPanel_CharacterSelect", "OnButton_Select_2");
        Tap("UIPanel_CharacterSelect", "OnButton_SelectHero");
        Until(() => Panel<UIPanel_SetUserName>() != null, what: "the name entry");
        Panel<UIPanel_SetUserName>().m_Input_Name.value = "Newcomer";
        Tap("UIPanel_SetUserName", "OnButton_Change");

        Until(() => DataManager.Instance.m_RecvUserData.m_strUserName == "Newcomer" && Panel<UIPanel_MainUI>() != null, what: "the lobby after the tutorial");
        Assert.Equal(100, DataManager.Instance.m_RecvUserData.m_nTutorialStep);
        Assert.False(TutorialManager.Get().isPlay());
        Assert.Contains(DataManager.Instance.m_RecvHeroData.m_ListRecvHeroInfo, h => h.m_nCode == CommonDefine.UI.SelectCharterCode[1]);
    }
}

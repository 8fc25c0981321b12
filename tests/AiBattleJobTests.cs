/*
 * Plays the AI battle through its UI against the test server, for a player who starts from a copy
 * of start.json raised to grade 2. EnterFirstStage taps from the lobby through the stage list and
 * the deck panel into the battle scene. FightToTheEnd then steps engine frames, with or without
 * deploying, until the client holds a game result. Each test checks the client's result data
 * against the server's record of the same player (Me), then follows the result screen's end or
 * retry button back into the lobby.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The AI battle.
public class AiBattleJobTests : GameTest
{
    // A player of grade 2, for whom the AI battle is open.
    public AiBattleJobTests() : base(StartAtGrade2()) { }

    /// <summary>
    /// Reads start.json from the test binaries' folder, sets user.grd to 2 and writes the result to
    /// a temp file whose name carries the process id, so separate test processes never share the
    /// copy. It returns that path to the base constructor.
    /// </summary>
    static string StartAtGrade2()
    {
        var start = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "start.json")));
        start["user"]["grd"] = 2;
        var file = Path.Combine(Path.GetTempPath(), "start-grade2-" + Environment.ProcessId + ".json");
        File.WriteAllText(file, start.ToString());
        return file;
    }

    /// <summary>
    /// Reads the private bEndBtnActive field by reflection. If the field is renamed, GetField gives
    /// null and the GetValue call throws.
    /// </summary>
    static bool EndButtonReady(UIInGameResult result) =>
        (bool)typeof(UIInGameResult).GetField("bEndBtnActive", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(result);

    /// <summary>
    /// Looks up the server-side player by the uid the client received, so asserts on Me check the
    /// server's state, while DataManager holds the client's copy.
    /// </summary>
    GameServer.Player Me => Server.PlayerByUid(DataManager.Instance.m_RecvUserData.m_nUserID);

    // Lobby → AI battle → first stage → a deck of three heroes and four units → smode/enter loads the battle.
    void EnterFirstStage()
    {
        ToLobby();
        Tap("UIPanel_MainUI", "OnButton_AiBattle");
        Until(() => Panel<UIListItem_Aibattle>() != null, what: "the AI battle's stage list");
        Tap("UIListItem_Aibattle", "OnButton_Select");
        Until(() => Panel<UIPanel_DeckMode_AI>() != null && Panel<UIListItem_Hero>() != null, what: "the AI battle's deck panel");
        for (int i = 1; i <= 3; i++)
            Tap("UIListItem_Hero#" + i, "OnButton_InsertHero");
        // The unit list items only appear after switching to the unit tab, which is why the wait
        // below comes before the unit taps.
        Tap("UIPanel_DeckMode_AI", "OnButton_Unit");
        Until(() => Panel<UIListItem_Unit>() != null, what: "the unit list");
        for (int i = 1; i <= 4; i++)
            Tap("UIListItem_Unit#" + i, "OnButton_InsertUnit");
        // The seed fixes the AI's picks, so the battle ends the same way every time.
        UnityEngine.Random.InitState(2);
        Tap("UIPanel_DeckMode_AI", "OnButton_Enter");
        // Both the scene name and the PLAY state are needed; the null-conditionals cover the
        // frames where the new scene has no game world or manager yet.
        Until(() => SceneManager.GetActiveScene().name == "SceneGamePlay" && GameWorld.Get()?.GetGameManager()?.eGameState == GameManager.GameState.PLAY,
            what: "the battle against the AI");
    }

    // Deploys the hero and every unit card whenever they are ready, until the game is over and smode/exit has answered.
    // Frames of 0.25 s run the battle's game time about eight times as fast as the player's frames.
    static void FightToTheEnd(bool deploy = true)
    {
        // The deadline is wall-clock time, not a frame count, and the failure message dumps
        // GameHost.Show and the engine errors for diagnosis.
        var end = DateTime.UtcNow.AddSeconds(120);
        for (int frame = 0; !DataManager.Instance.m_GameResultData.m_PVP_Result; frame++)
        {
            Assert.True(DateTime.UtcNow < end, "timed out waiting for the battle's end\n" + GameHost.Show() + string.Join("\n", EngineHost.Errors));
            // With frames of 0.25 s, every tenth frame means a deploy attempt every 2.5 s of frame
            // time, and only while the game is still in PLAY.
            if (deploy && frame % 10 == 0 && GameWorld.Get().GetGameManager().eGameState == GameManager.GameState.PLAY)
            {
                // The hero is deployed only when none is on the field, so repeated passes don't
                // press the button again.
                if (!GameWorld.Get().GetGameManager().CheckHeroInField(ZALRANEXPlayerType.Player1))
                    Tap("Button_Hero_Frame_1", "OnClickHeroDepolyBtnHandler");
                // ToList snapshots the active cards before clicking, so clicks that add or remove
                // objects don't disturb the enumeration.
                foreach (var card in GameHost.Objects().SelectMany(o => o.GetComponents<UIDeckCardDrag>()).Where(c => c.gameObject.activeInHierarchy).ToList())
                    card.OnClickUnitCard();
            }
            EngineHost.Frame(0.25f);
        }
    }

    [Fact]
    public void AiBattle_WonAgainstTheAi_GivesTheStageReward_AndReturnsToTheAiBattlePanel()
    {
        EnterFirstStage();
        Assert.True(GlobalUserData.Get().aiBattle);
        Assert.Equal(9990101, GlobalUserData.Get().aiCode);
        // The gold before the fight; after the win, 10400 is this 9900 plus the 500 of the first
        // reward pair.
        Assert.Equal(9900, Me.user.gold);

        FightToTheEnd();

        Assert.True(DataManager.Instance.m_GameResultData.m_PVP_Result_User_Win);
        Assert.Equal(new[] { (101L, 500), (103L, 10) }, DataManager.Instance.m_GameResultData.m_rewards.Select(r => (r.lValue, r.nValue)));
        // The client copy and the server record must agree on the new gold.
        Assert.Equal(10400, DataManager.Instance.m_RecvUserData.m_nGold);
        Assert.Equal(10400, Me.user.gold);
        Assert.Equal(510, Me.user.dia);
        // A win moves the server's smode.sc from the { 0, 0 } that the lost test keeps to { 1, 0
        // }, and uh records the three hero IDs of the deck.
        Assert.Equal(new[] { 1, 0 }, Me.smode.sc);
        Assert.Equal(new[] { 1001100, 1002200, 1003100 }, Me.smode.uh);

        // The result panel exists before its end button is enabled, so the test waits on the
        // private flag as well as the panel.
        Until(() => Panel<UIInGameResult>() != null && EndButtonReady(Panel<UIInGameResult>()), what: "the result screen's end button");
        Tap("UIInGameResult", "GameEndBtnHandler");
        Until(() => SceneManager.GetActiveScene().name == "SceneMainMenu" && Panel<UIListItem_Aibattle>() != null, what: "the AI battle panel back in the lobby");
        Assert.False(GlobalUserData.Get().aiBattle);
        // Back in the lobby, the client's AI battle info has been refreshed with the stage count
        // the server stored.
        Assert.Equal(1, DataManager.Instance.m_RecvAibattleInfo.m_Smode.sc[0]);
    }

    [Fact]
    public void AiBattle_LostWithoutDeploying_GivesNothing_AndRetryReopensTheDeckForTheSameStage()
    {
        EnterFirstStage();
        // Without deploying, the player is expected to lose, and the server's smode state must
        // stay unchanged.
        FightToTheEnd(deploy: false);

        Assert.False(DataManager.Instance.m_GameResultData.m_PVP_Result_User_Win);
        Assert.Empty(DataManager.Instance.m_GameResultData.m_rewards);
        Assert.Equal(9900, Me.user.gold);
        Assert.Equal(new[] { 0, 0 }, Me.smode.sc);
        Assert.Empty(Me.smode.uh);

        // The retry button is only tapped once its object is active on the result screen.
        Until(() => Panel<UIInGameResult>() != null && Panel<UIInGameResult>().objRetryBtn.activeSelf, what: "the result screen's retry button");
        Tap("UIInGameResult", "OnButton_Retry");
        Until(() => SceneManager.GetActiveScene().name == "SceneMainMenu" && Panel<UIPanel_DeckMode_AI>()?.myDeck != null, what: "the AI battle's deck panel reopened in the lobby");
        // Retry reopens the deck panel in the lobby with a stage selected and the same three
        // heroes that EnterFirstStage put in the deck.
        Assert.Equal(9150101, Panel<UIPanel_DeckMode_AI>().selected_code);
        Assert.Equal(new long[] { 1001100, 1002200, 1003100 }, Panel<UIPanel_DeckMode_AI>().myDeck.m_ListHeroTableID);
    }
}

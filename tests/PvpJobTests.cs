using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Jobs 9-11: PVP matching and battle over the relay, the AI battle, replays.
public class PvpJobTests : GameTest
{
    static int Towers(ZALRANEXPlayerType side) =>
        GameWorld.Get().GetGamePlayObjectsByPlayerType(side).OfType<Entity>().Count(e => e.eEntityType == ENTITY_TYPE.STRUCTURE_TOWER);

    void ToPvpLobby()
    {
        ToLobby();
        Tap("UIPanel_MainUI", "OnButton_Battle");
        Until(() => Panel<UIPanel_PVPBattleLobby>() != null && DataManager.Instance.m_RecvPvpServer.m_Port == Server.TcpPort, what: "the PVP lobby with pvp/lobby's match server");
    }

    [Fact]
    public void PvpFind_MatchesTheServersAi_AndPlaysLockstepTurnsInTheBattleScene()
    {
        Server.AiWait = 0.5;
        ToPvpLobby();
        Tap("UIPanel_PVPBattleLobby", "OnButton_Find");
        Until(() => Panel<UIPanel_PVPBattleMatching>() != null, what: "the matching panel after RegisterOK");
        Until(() => SceneManager.GetActiveScene().name == "SceneGamePlay", what: "the battle scene after Complete");
        Until(() => GameWorld.Get()?.GetGameManager()?.eGameState == GameManager.GameState.PLAY && GameWorld.Get().nCurrentLockStepTurn > 10, what: "lockstep turns");

        Assert.True(GlobalUserData.Get().dAI);
        Assert.Equal(9990091, GlobalUserData.Get().aiCode);
        Assert.Equal(new long[] { 1001, 1002, 1003 }, DataManager.Instance.m_PVP_Enemy_DeckData.m_List_Heroes.Select(h => (long)h.m_nCode));
        Assert.Equal(2, Towers(ZALRANEXPlayerType.Player1));
        Assert.Equal(2, Towers(ZALRANEXPlayerType.Player2));

        Tap("Button_Hero_Frame_1", "OnClickHeroDepolyBtnHandler");
        Until(() => GameWorld.Get().GetGameManager().CheckHeroInField(ZALRANEXPlayerType.Player1), what: "the deployed hero, its command run on a lockstep turn");
        Assert.Equal(1001, GameWorld.Get().GetGameManager().GetCurrentHeroByPlayerType(ZALRANEXPlayerType.Player1).lEntityCode);
        Assert.Empty(EngineHost.Errors.Where(e => e.StackTrace?.Contains("GameWorld") == true));
    }

    [Fact]
    public void PvpSearchCancel_SendsCancel_AndTheLobbyGetsItsStartButtonBack()
    {
        Server.AiWait = 60;
        ToPvpLobby();
        Tap("UIPanel_PVPBattleLobby", "OnButton_Find");
        Until(() => Panel<UIPanel_PVPBattleMatching>() != null, what: "the matching panel");
        Tap("UIPanel_PVPBattleMatching", "OnButton_SearchingCancel");
        Until(() => Panel<UIPanel_PVPBattleMatching>() == null, what: "CancelOK closing the search");

        Assert.Equal(GameNetworkManager.GameNetworkState.NotConnected, GameNetworkManager.Get().eGameNetworkState);
        Assert.True(Panel<UIPanel_PVPBattleLobby>().m_Button_Start.activeSelf);
        GameHost.Frames(30);
        Assert.Equal("SceneMainMenu", SceneManager.GetActiveScene().name);
    }
}

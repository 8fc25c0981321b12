using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// PVP matching and battle over the relay, the AI battle, replays.
public class PvpJobTests : GameTest
{
    static int Towers(ZALRANEXPlayerType side) =>
        GameWorld.Get().GetGamePlayObjectsByPlayerType(side).OfType<Entity>().Count(e => e.eEntityType == ENTITY_TYPE.STRUCTURE_TOWER);

    // accruedWins: the player's wins so far (pvp.wlw), which decide whether the server's AI match is a guide match.
    void ToPvpLobby(int accruedWins = 0)
    {
        ToLobby();
        Server.PlayerByUid(DataManager.Instance.m_RecvUserData.m_nUserID).pvp.wlw = accruedWins;
        Tap("UIPanel_MainUI", "OnButton_Battle");
        Until(() => Panel<UIPanel_PVPBattleLobby>() != null && DataManager.Instance.m_RecvPvpServer.m_Port == Server.TcpPort && DataManager.Instance.m_RecvPvpInfo.m_nAccrueWin == accruedWins,
            what: "the PVP lobby with pvp/lobby's match server and wins");
    }

    static GameManager.GameState State => GameWorld.Get().GetGameManager().eGameState;

    static bool Over => State is GameManager.GameState.PVP_GAMEOVER_WIN or GameManager.GameState.PVP_GAMEOVER_LOSE;

    // The first matches of a new player are guide matches against the server's AI; the seed fixes the AI's picks.
    void FindAiMatch(int accruedWins = 0)
    {
        Server.AiWait = 0.5;
        ToPvpLobby(accruedWins);
        UnityEngine.Random.InitState(5);
        Tap("UIPanel_PVPBattleLobby", "OnButton_Find");
    }

    // After a win, or a game that pays the day's play gold, today's bonus shows over the result: tapped once it takes taps, its close shows the result's rewards.
    void CloseTodayBonus()
    {
        Until(() => Panel<UIInGameResultTodayBonus>() != null, what: "today's bonus");
        Until(() => { Tap("UIInGameResultTodayBonus", "CloseBtnHandler"); return Panel<UIInGameResultTodayBonus>() == null; }, what: "today's bonus closed");
    }

    // The result screen's close button, once its delay has run.
    void CloseResult()
    {
        var result = Panel<UIInGameResult>();
        var active = typeof(UIInGameResult).GetField("bEndBtnActive", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Until(() => (bool)active.GetValue(result), what: "the result's close button");
        Tap("UIInGameResult", "GameEndBtnHandler");
        Until(() => Panel<UIPanel_MainUI>() != null, what: "the lobby after the result");
    }

    [Fact]
    public void PvpFind_MatchesTheServersAi_AndPlaysLockstepTurnsInTheBattleScene_ToTheResult()
    {
        FindAiMatch();
        Until(() => Panel<UIPanel_PVPBattleMatching>() != null, what: "the matching panel after RegisterOK");
        Until(() => SceneManager.GetActiveScene().name == "SceneGamePlay", what: "the battle scene after Complete");
        Until(() => GameWorld.Get()?.GetGameManager()?.eGameState == GameManager.GameState.PLAY && GameWorld.Get().nCurrentLockStepTurn > 10, what: "lockstep turns");

        Assert.True(GlobalUserData.Get().dAI);
        Assert.Equal(9990091, GlobalUserData.Get().aiCode);
        Assert.Equal(new long[] { 1001100, 1002200, 1003100 }, DataManager.Instance.m_PVP_Enemy_DeckData.m_List_Heroes.Select(h => (long)h.m_nCode));
        Assert.Equal(2, Towers(ZALRANEXPlayerType.Player1));
        Assert.Equal(2, Towers(ZALRANEXPlayerType.Player2));

        Tap("Button_Hero_Frame_1", "OnClickHeroDepolyBtnHandler");
        Until(() => GameWorld.Get().GetGameManager().CheckHeroInField(ZALRANEXPlayerType.Player1), what: "the deployed hero, its command run on a lockstep turn");
        Assert.Equal(1001100, GameWorld.Get().GetGameManager().GetCurrentHeroByPlayerType(ZALRANEXPlayerType.Player1).lEntityCode);

        // Time runs out on a tie, so sudden death: the AI's units bring down a tower of ours, which ends the game.
        Until(() => Over, 60f, "the game over");
        Assert.Equal(GameManager.GameState.PVP_GAMEOVER_LOSE, State);
        Assert.Equal(1, Towers(ZALRANEXPlayerType.Player1));
        Until(() => DataManager.Instance.m_GameResultData.m_PVP_Result, what: "GameOverOK");
        var pvp = Server.PlayerByUid(DataManager.Instance.m_RecvUserData.m_nUserID).pvp;
        Assert.Equal((1, 1), (pvp.pc, pvp.wsl));
        Assert.Equal(pvp.hnr, DataManager.Instance.m_RecvPvpInfo.m_nHonor);
        // pvpInfo grade 1: a loss's 5 honor toward the day's HonorMax, goldMax for kills and towers; playRewardInfo's first play pays 50.
        Assert.Equal((5, 1000, 1000, 50), (pvp.hd, pvp.drm, pvp.dhm, pvp.prw));

        CloseTodayBonus();
        Tap("UIInGameResult", "OnButton_Detail");
        Until(() => Panel<UIPanel_DetailResult>() != null, what: "the detailed result");
        Assert.Equal(DataManager.Instance.m_RecvUserData.m_strUserName, Panel<UIPanel_DetailResult>().m_Label_PlayerID.text);
        // The AI's units, counted as each was summoned.
        Assert.NotEqual("0", Panel<UIPanel_DetailResult>().m_Label_EnemyMaxSummon.text);
        CloseResult();
        Tap("UIPanel_MainUI", "OnButton_Battle");
        Until(() => Panel<UIPanel_PVPBattleLobby>() != null, what: "the PVP lobby");
        GameHost.Frames(10);
        Assert.Equal(1, DataManager.Instance.m_RecvPvpInfo.m_nSeasonLose);
        // The day's win and play gold as the today's bonus reads it (dw): the first play's 50.
        Assert.Equal(50, DataManager.Instance.m_RecvPvpInfo.m_nDailyGoldRewardCurrent);
        Assert.Equal(pvp.hnr.ToString(), Panel<UIPanel_PVPBattleLobby>().m_Label_HonorPoint.text);
        Assert.Equal("5 / [-]1000[-]", Panel<UIPanel_PVPBattleLobby>().m_Label_DailyPoint.text);
        Assert.Empty(EngineHost.Errors.Where(e => e.StackTrace?.Contains("GameWorld") == true || e.StackTrace?.Contains("Result") == true));
    }

    [Fact]
    public void PvpGame_IsSavedAsAReplay_ThatTheHistoryListsAndPlaysToTheSameEnd()
    {
        FindAiMatch();
        Until(() => SceneManager.GetActiveScene().name == "SceneGamePlay" && GameWorld.Get()?.GetGameManager()?.eGameState == GameManager.GameState.PLAY, what: "the battle");
        Tools.Run("GameNetworkDebug", new string[0]);
        Tap("GameNetworkDebug", "SaveReplay");
        Until(() => Server.Uploads.Count == 1, what: "the debug tool's replay at upload.php");
        Until(() => Over, 60f, "the game over");
        int endTime = GameWorld.Get().GetGamePlayProcessTime();
        // The enemy's top damage dealer, which the history's detail shows.
        GameWorld.Get().m_PVPResultData.GetMaxDmg(false, out int top, out bool topHero);
        InGameDeckData enemyDeck = GameWorld.Get().GetInGamePlayerManager(GameWorld.Get().GetEnemyUserType()).GetDeckData();
        string enemyTop = topHero ? "Square_" + enemyDeck.m_listHero[top].GetModelName() : enemyDeck.m_listUnit[top].GetModelName();
        long[] hp = GameWorld.Get().GetGamePlayObjectsByPlayerType(ZALRANEXPlayerType.Player2).OfType<Entity>().Select(e => e.nCurHP).ToArray();
        // The tower we lost; for the first player the result fills the tower widgets mirrored.
        int lostWidget = 1 - Enumerable.Range(0, 2).Single(i => GameWorld.Get().GetCoreObject(ZALRANEXPlayerType.Player1, i).nCurHP <= 0);
        string file = DataManager.Instance.m_RecvUserData.m_strUserName + "_" + GlobalUserData.Get().lPVPGameID + "_";
        string replay = Assert.Single(Directory.GetFiles(Path.Combine(Application.persistentDataPath, "Replay"), file + "*.bytes"));
        Assert.Equal(replay, Server.Uploads[0].name);
        CloseTodayBonus();
        CloseResult();

        Tap("UIPanel_MainUI", "OnButton_Battle");
        Until(() => Panel<UIPanel_PVPBattleLobby>() != null, what: "the PVP lobby");
        // As in a new process, where no result record was built yet: the history's records keep the slot count they were written with.
        typeof(PVPResultSaveData).GetField("unitSlot", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 5);
        Tap("UIPanel_PVPBattleLobby", "OnButton_PVPResult");
        Until(() => Panel<UIListItem_Score>() != null, what: "the battle history's entry");
        Assert.Single(GameHost.Objects().Where(go => go.activeInHierarchy && go.GetComponent<UIListItem_Score>() != null));
        Tap("UIListItem_Score", "OnButton_Detail");
        Until(() => Panel<UIPanel_DetailResult>() != null, what: "the history's detailed result");
        Assert.Equal(enemyTop, Panel<UIPanel_DetailResult>().m_Sprite_EnemyMaxDamage.spriteName);
        Assert.Equal(new[] { lostWidget == 0, lostWidget == 1 }, Panel<UIPanel_DetailResult>().m_Player_Tower_dTime.Take(2).Select(l => l.gameObject.activeSelf));
        Tap("UIListItem_Score", "OnButton_Replay");
        Until(() => SceneManager.GetActiveScene().name == "SceneGameReplay" && GameWorld.Get()?.GetGameManager()?.eGameState == GameManager.GameState.PLAY, what: "the replay");
        Tap("UIInGameReplayControl", "PlaySpeedBtnHandler");
        Tap("UIInGameReplayControl", "PlaySpeedBtnHandler");
        Assert.Equal(4f, Time.timeScale);
        Until(() => Over, 60f, "the replay's game over");

        Assert.True(GameWorld.Get().m_bReplay);
        Assert.Equal(GameManager.GameState.PVP_GAMEOVER_LOSE, State);
        Assert.Equal(endTime, GameWorld.Get().GetGamePlayProcessTime());
        Assert.Equal(hp, GameWorld.Get().GetGamePlayObjectsByPlayerType(ZALRANEXPlayerType.Player2).OfType<Entity>().Select(e => e.nCurHP));
        Assert.Empty(EngineHost.Errors.Where(e => e.StackTrace?.Contains("GameWorld") == true));
    }

    // Past the three guide matches the server's AI match is a network game against the AI deck of the player's grade.
    [Fact]
    public void PvpAiMatch_AfterTheGuideMatches_IsANetworkGame_WithTheGradesAiDeck()
    {
        FindAiMatch(3);
        Until(() => SceneManager.GetActiveScene().name == "SceneGamePlay" && GameWorld.Get()?.GetGameManager()?.eGameState == GameManager.GameState.PLAY, what: "the battle");

        TableManager.Get().m_PVPInfoTable.GetData(1, out pvpInfo grade);
        Assert.Contains(GlobalUserData.Get().aiCode, grade.AIDeck);
        Assert.Equal(ZALRANEXNetworkGamePlayType.Multi, GameWorldInterface.Get().m_eMultiType);
        // A hero's skill, cast over the relay, cools down on its button.
        Tap("Button_Hero_Frame_1", "OnClickHeroDepolyBtnHandler");
        Until(() => GameWorld.Get().GetGameManager().CheckHeroInField(ZALRANEXPlayerType.Player1), what: "the deployed hero");
        GameHost.Frames(60);
        Tap("Button_Hero_Skill_1", "OnReleaseSkillIcon");
        Until(() => GameWorld.Get().GetGameManager().GetUserCurrentHero().GetSkillInformation(0).eState == ActiveSkillSlot.SKILL_SLOT_STATE.COOL_TIME, what: "the skill cooling down");
        GameHost.Frames(60);
        Assert.Empty(EngineHost.Errors);
        Until(() => Over, 90f, "the game over");
        Until(() => DataManager.Instance.m_GameResultData.m_PVP_Result, what: "GameOverOK");
    }

    [Fact]
    public void PvpLobby_TodaysBonus_OpensBeforeTheDaysFirstGame_WithTheDaysMostGold()
    {
        ToPvpLobby();
        Tap("UIPanel_PVPBattleLobby", "OnButton_ToDayWin");
        Until(() => Panel<UIPanel_Today_Bonus_Info>() != null, what: "today's bonus, not the day's limit reached");
        int most = Server.Tables.Rows("rewardInfo").Sum(x => GameServer.Tables.Int(x, "gold")) + Server.Tables.Rows("playRewardInfo").Sum(x => GameServer.Tables.Int(x, "gold"));
        Assert.True(most > 0);
        Assert.Equal(most, DataManager.Instance.m_RecvPvpInfo.m_nDailyPWRewardGoldMax);
    }

    [Fact]
    public void PvpLobby_TodaysBonus_PastTheLastWinSection_ShowsThatSectionFull()
    {
        ToLobby();
        var me = Server.PlayerByUid(DataManager.Instance.m_RecvUserData.m_nUserID);
        me.pvpDay = System.DateTime.UtcNow.ToString("yyyyMMdd");
        me.pvp.wc = 6;
        Tap("UIPanel_MainUI", "OnButton_Battle");
        Until(() => Panel<UIPanel_PVPBattleLobby>() != null && DataManager.Instance.m_RecvPvpInfo.m_nDailyWinCnt == 6, what: "the PVP lobby with six wins today");
        Tap("UIPanel_PVPBattleLobby", "OnButton_ToDayWin");
        Until(() => Panel<UIPanel_Today_Bonus_Info>() != null, what: "today's bonus");
        // rewardInfo's last section runs from 3 to 5 wins and pays 300.
        Assert.Equal(2, Panel<UIPanel_Today_Bonus_Info>().gridWinStarParent.transform.childCount);
        Assert.Equal("300", Panel<UIPanel_Today_Bonus_Info>().labelWinGold.text);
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

// A Master player: win points past the last bounded grade (Gold 1, up to 899).
public class PvpMasterJobTests : GameTest
{
    public PvpMasterJobTests() : base(MasterStart()) { }

    static string MasterStart()
    {
        var start = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "start.json")));
        start["user"]["grd"] = 10;
        start["user"]["wp"] = 1000;
        start["pvp"]["grd"] = 10;
        start["pvp"]["wp"] = 1000;
        var file = Path.Combine(Path.GetTempPath(), "start-master-" + Environment.ProcessId + ".json");
        File.WriteAllText(file, start.ToString());
        return file;
    }

    // The server's AI gets the Master grade's row: its win points lie in the Master range, not capped at Gold 1's 899.
    [Fact]
    public void PvpAiMatch_OfAMasterPlayer_GivesTheAiMasterWinPoints()
    {
        ToLobby();
        Server.PlayerByUid(DataManager.Instance.m_RecvUserData.m_nUserID).pvp.wlw = 3;
        Server.AiWait = 0.5;
        Tap("UIPanel_MainUI", "OnButton_Battle");
        Until(() => Panel<UIPanel_PVPBattleLobby>() != null && DataManager.Instance.m_RecvPvpInfo.m_nAccrueWin == 3, what: "the PVP lobby");
        Tap("UIPanel_PVPBattleLobby", "OnButton_Find");
        Until(() => SceneManager.GetActiveScene().name == "SceneGamePlay", what: "the battle scene after Complete");

        Assert.True(GlobalUserData.Get().dAI);
        Assert.Equal(10, DataManager.Instance.m_PVPEnemyInfo.m_Grade);
        Assert.InRange(DataManager.Instance.m_PVPEnemyInfo.m_nWinPoint, 995, 1005);
    }
}

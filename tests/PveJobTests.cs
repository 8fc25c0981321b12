using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// PVE world map, act, stage battle with the in-battle UI, result and rewards.
public class PveJobTests : GameTest
{
    GameServer.Player Me => Server.PlayerByUid(DataManager.Instance.m_RecvUserData.m_nUserID);

    static PVEInGameUI Hud => GameHost.Find<PVEInGameUI>();

    // From the lobby through the world map to the first chapter's act panel.
    static void OpenFirstChapter()
    {
        Tap("UIPanel_MainUI", "OnButton_WorldMap");
        Until(() => Panel<UIPanel_PVEWorldMap>() != null, what: "the world map");
        GameHost.Frames(30);
        Tap("UIPanel_PVEWorldMap", "OnButton_OpenAct", "1");
        Until(() => Panel<UIPanel_PVEAct>() != null, what: "the act panel");
    }

    // From the lobby through the world map and the act panel into the chosen act's battle, the first unit deployed.
    void EnterBattle(string act)
    {
        OpenFirstChapter();
        Tap("UIPanel_PVEAct", act);
        Tap("UIPanel_PVEAct", "OnButton_BattleStart");
        DeployInBattle();
    }

    static void DeployInBattle()
    {
        Until(() => PVEGame.Get() != null && PVEGame.Get().STEPACTION == StepAction.PVEPLAY && Panel<PVEButtonUnitItem>() != null, 60f, "the battle");
        Tap("PVEButtonUnitItem", "OnClickUnit");
    }

    [Fact]
    public void StageWon_SendsTheWin_GivesTheRewards_AndReturnsToTheLobby()
    {
        ToLobby();
        EnterBattle("OnButton_Act1");
        Assert.Equal(25, Me.user.st);

        Until(() => Hud != null && Hud._result_Victory.activeSelf, 60f, "the victory");
        Assert.Equal(PVESTEPENDSTATE.STATE_WIN, PVEGame.Get().pveResultValue);
        Assert.Equal(100, DataManager.Instance.m_RecvStageData.m_Stage_Reward.rg);
        Assert.Equal(121, DataManager.Instance.m_RecvStageData.m_Stage_Reward.next.s);
        Assert.Equal(10100, DataManager.Instance.m_RecvUserData.m_nGold);
        Assert.Contains(111, Me.cls);
        Assert.Contains(121, Me.ss);
        // The first clear's reward, a sword, shows on the victory and reaches the equipment.
        Assert.True(Hud._result_reward.activeSelf);
        Assert.Equal("X1", Hud._result_RewardLabelNumber.text);
        Assert.Contains(DataManager.Instance.m_RecvEquipData.m_ListRecvEquipInfo_Weapon, e => e.m_nCode == 5001);
        var pve = GameWorld.Get().GetPveInfo();
        Assert.Equal(1, pve.DoStep);
        Assert.Equal(3001004, pve.GetBossCode());

        // Next opens the act screen on the next act; its close goes to the world map, whose close goes to the lobby.
        Tap("PVEInGameUI", "ClickResultNext");
        Until(() => Panel<UIPanel_PVEAct>()?.m_Label_ActName.text == "The Old Bridge", 60f, "the next act");
        Tap("UIPanel_PVEAct", "OnButtonClose");
        Until(() => Panel<UIPanel_PVEWorldMap>() != null, what: "the world map");
        Tap("UIPanel_PVEWorldMap", "OnButtonClose");
        Until(() => Panel<UIPanel_PVEWorldMap>() == null && Panel<UIPanel_MainUI>() != null, what: "the lobby");
        Until(() => DataManager.Instance.m_RecvStageData.m_List_ClearStage.Contains(111), what: "the cleared stage");
        Assert.Equal("10,100", Panel<UIPanel_MainUI>().GetComponentsInChildren<UILabel>().First(l => l.gameObject.name == "m_Label_Gold").text);

        // The opened stage is the first of the next act, which that act's button enters.
        EnterBattle("OnButton_Act2");
        Assert.Equal(121, Me.stageCode);
    }

    [Fact]
    public void StageWon_Camp_ReportsTheWinAgain_WhichIsAnsweredAsBefore_AndGivesNothingTwice()
    {
        ToLobby();
        EnterBattle("OnButton_Act1");
        Until(() => Hud != null && Hud._result_Victory.activeSelf && DataManager.Instance.m_RecvUserData.m_nGold == 10100, 60f, "the victory and its reward");

        // Camp reports the won stage again (PVEInGameUI.ClickResultCamp): the server answers it as it did the first time.
        var settled = DataManager.Instance.m_RecvStageData.m_Stage_Reward.rq;
        Tap("PVEInGameUI", "ClickResultCamp");
        Until(() => DataManager.Instance.m_RecvStageData.m_Stage_Reward.rq != settled, what: "the answer to the repeated report");
        Assert.Equal(100, DataManager.Instance.m_RecvStageData.m_Stage_Reward.rg);
        Until(() => SceneManager.GetActiveScene().name == "SceneMainMenu" && Panel<UIPanel_MainUI>() != null, 60f, "the lobby");
        Assert.Equal(10100, Me.user.gold);
        Assert.Equal(10100, DataManager.Instance.m_RecvUserData.m_nGold);
    }

    [Fact]
    public void StageWonAgain_GivesNoFirstClearReward_AndItsNextStillNamesTheFollowingStage()
    {
        ToLobby();
        Me.cls.Add(111);
        Me.ss.Add(121);
        EnterBattle("OnButton_Act1");

        Until(() => Hud != null && Hud._result_Victory.activeSelf && DataManager.Instance.m_RecvUserData.m_nGold == 10100, 60f, "the victory and its gold");
        Assert.False(Hud._result_reward.activeSelf);
        // All three 0 would tell the client the last stage was cleared.
        Assert.Equal(121, DataManager.Instance.m_RecvStageData.m_Stage_Reward.next.s);
        Assert.Equal(-1, DataManager.Instance.m_RecvStageData.m_NextChpterOpen);
    }

    [Fact]
    public void BattleStart_CostLabel_ShowsTheFullBudgetToSpend()
    {
        ToLobby();
        OpenFirstChapter();
        Tap("UIPanel_PVEAct", "OnButton_Act1");
        Tap("UIPanel_PVEAct", "OnButton_BattleStart");
        Until(() => PVEGame.Get() != null && PVEGame.Get().STEPACTION == StepAction.PVEPLAY && Panel<PVEButtonUnitItem>() != null, 60f, "the battle");
        // Nothing deployed yet: all of the step's cost is there to spend.
        int max = GameWorld.Get().GetPveInfo().GetCurStepInfo().enableCost;
        Assert.Equal(max, Hud.PossibleCost());
        Assert.Equal(string.Format(PVEUIString._unitCostLabel, max, max), Hud._costLabel.text);
    }

    [Fact]
    public void WorldMap_AChapterTappedWhileTheCloudsLeave_OpensOnTheNextTap()
    {
        ToLobby();
        OpenFirstChapter();
        // Back at once: the act's clouds are still moving out, and a chapter tapped now starts nothing.
        Tap("UIPanel_PVEAct", "OnButtonClose");
        Until(() => Panel<UIPanel_PVEWorldMap>() != null, what: "the world map");
        Assert.True(UI.IsVisiblePanel<UIPanel_Cloud>());
        Tap("UIPanel_PVEWorldMap", "OnButton_OpenAct", "1");
        Until(() => !UI.IsVisiblePanel<UIPanel_Cloud>(), what: "the clouds gone");
        Assert.Null(Panel<UIPanel_PVEAct>());

        Tap("UIPanel_PVEWorldMap", "OnButton_OpenAct", "1");
        Until(() => Panel<UIPanel_PVEAct>() != null, what: "the act panel again");
    }

    [Fact]
    public void HeroSkill_TapCastsIt_AndHitsTheEnemiesAround()
    {
        ToLobby();
        EnterBattle("OnButton_Act1");
        var hero = GameWorld.Get().GetGameManager().GetUserCurrentHero();
        long Enemies() => GameWorld.Get().GetGamePlayObjectsByPlayerType(ZALRANEXPlayerType.Player2).OfType<Entity>().Sum(e => e.nCurHP);
        Until(() => GameWorld.Get().GetGameManager().eGameState == GameManager.GameState.PLAY, what: "the play");
        long before = Enemies();
        Tap("Button_Hero_Skill_1", "OnReleaseSkillIcon");
        Until(() => hero.GetSkillInformation(0).eState == ActiveSkillSlot.SKILL_SLOT_STATE.COOL_TIME, what: "the skill cast and cooling down");
        // The goblins stand 5000 away, out of the hero's reach: only the skill's strike within 6000 can have hurt them.
        Assert.True(Enemies() < before);
        // The skill button counts the cooldown down in its label.
        GameHost.Frames(60);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void Pause_AsTheNextStepStarts_ResumesIntoItsFight()
    {
        ToLobby();
        EnterBattle("OnButton_Act1");
        Until(() => GameWorld.Get().GetPveInfo().DoStep == 1, 60f, "the second step");
        Tap("PVEInGameUI", "ClickGamePause");
        GameHost.Frames(300);
        Tap("PVEPause", "OnClickContinue");
        Until(() => Hud._result_Victory.activeSelf, 60f, "the victory");
    }

    [Fact]
    public void StageLost_WhenTheHeroDies_ReportsNothing_AndGivesNothing()
    {
        ToLobby();
        Me.acs.Add(15);
        Me.ss.Add(151);
        // The chief's hill, the chapter's last stage, takes the whole deck: with the first squad alone the hero falls.
        EnterBattle("OnButton_Act5");

        Until(() => Hud != null && Hud._result_Defeat.activeSelf, 60f, "the defeat");
        Assert.Equal(PVESTEPENDSTATE.STATE_DEPEAT, PVEGame.Get().pveResultValue);
        Assert.False(PVEGameUnit.Get().HeroLive);
        GameHost.Frames(60);
        Assert.Equal(151, Me.stageCode);
        Assert.DoesNotContain(151, Me.cls);
        Assert.Equal(10000, Me.user.gold);
        Assert.Equal(25, Me.user.st);

        Tap("PVEInGameUI", "ClickResultCamp");
        Until(() => SceneManager.GetActiveScene().name == "SceneMainMenu" && Panel<UIPanel_MainUI>() != null, 60f, "the lobby");
        Assert.Equal(10000, DataManager.Instance.m_RecvUserData.m_nGold);
    }

    [Fact]
    public void SpecialStageWon_SendsTheSpecialExit_AndGivesTheStageGold()
    {
        ToLobby();
        Tap("UIPanel_MainUI", "OnButton_SpecialStage");
        DeployInBattle();

        Until(() => Hud != null && Hud._result_Victory.activeSelf, 60f, "the victory");
        Assert.Equal(100, DataManager.Instance.m_RecvStageData.m_Special_Stage_Reward.rg);
        Assert.Equal(10100, DataManager.Instance.m_RecvUserData.m_nGold);
        Assert.Equal(0, Me.stageCode);
        Assert.Equal(10100, Me.user.gold);
    }
}

using System.Xml.Serialization;
using Handler;
using UnityEngine;
using Xunit;

// The developer tools: the debug grants from the lobby, and the tools the player places in a scene.
public class ToolJobTests : GameTest
{
    GameServer.Player Me => Server.PlayerByUid(DataManager.Instance.m_RecvUserData.m_nUserID);

    static RecvUserData User => DataManager.Instance.m_RecvUserData;

    /// <summary>
    /// Boots and waits until the hero table has rows. The null-conditional chain makes the poll
    /// false, not a throw, while the manager or table does not exist yet.
    /// </summary>
    void BootToTables()
    {
        Boot();
        Until(() => TableManager.Get()?.m_HeroInfoTable?.dataMap.Count > 0, what: "the tables");
    }

    /// <summary>
    /// Opens one grant form, fills its UIInput fields by their field names, taps the add handler
    /// and waits for the done condition. The panel is read once, after the form opens.
    /// </summary>
    static void Grant(string open, string add, Func<bool> done, params (string field, string value)[] inputs)
    {
        Tap("UIPanel_AddItem", open);
        var panel = Panel<UIPanel_AddItem>();
        foreach (var (field, value) in inputs)
            ((UIInput)typeof(UIPanel_AddItem).GetField(field).GetValue(panel)).value = value;
        Tap("UIPanel_AddItem", add);
        Until(done, what: add);
        // The grant closed the panel: the settings open it again.
        Tap("UIPanel_MainUI", "OnButton_Option");
        Tap("UIPanel_Setting", "OnButton_AddItem");
    }

    [Fact]
    public void AddItem_GrantsResourcesHeroesUnitsItemsAndEvents_OnTheServer()
    {
        ToLobby();
        Tap("UIPanel_MainUI", "OnButton_Option");
        Until(() => Panel<UIPanel_Setting>() != null, what: "the settings");
        Tap("UIPanel_Setting", "OnButton_AddItem");
        Until(() => Panel<UIPanel_AddItem>() != null, what: "the add-item panel");

        // Each expected value is the starting amount plus the grant: 10000 + 500 = 10500 gold, 500
        // + 25 = 525 cash and 5000 + 100 = 5100 elixir. Stamina reaching 35 from a grant of 5
        // means the player starts at 30.
        Grant("OnButton_OpenGold", "OnButton_AddGold", () => User.m_nGold == 10500, ("m_Input_Gold", "500"));
        Grant("OnButton_OpenDia", "OnButton_AddDia", () => User.m_nCash == 525, ("m_Input_Dia", "25"));
        Grant("OnButton_OpenElixir", "OnButton_AddElixir", () => User.m_nElixir == 5100, ("m_Input_Elixir", "100"));
        Grant("OnButton_OpenHonor", "OnButton_AddHonor", () => User.m_nHonor == 7, ("m_Input_Honor", "7"));
        Grant("OnButton_OpenToken", "OnButton_AddToken", () => User.m_Essence == 3, ("m_Input_Token", "3"));
        Grant("OnButton_OpenStamina", "OnButton_AddStamina", () => User.m_nStamina == 35, ("m_Input_Stamina", "5"));
        Grant("OnButton_OpenExp", "OnButton_AddExp", () => User.m_nExp == 40, ("m_Input_Exp", "40"));
        Grant("OnButton_OpenAddHero", "OnButton_AddHero", () => DataManager.Instance.m_RecvHeroData.GetRecvHeroInfo(1004100) != null, ("m_Input_Hero", "1004100"));
        // The unit grant must land on the server and also show the gacha result panel.
        Grant("OnButton_OpenAddUnit", "OnButton_AddUnit", () => Me.units.Contains(2001101) && Panel<UIPanel_Gacha_Result>() != null, ("m_Input_Unit", "2001101"));
        Grant("OnButton_OpenCreateItem", "OnButton_CreateItem", () => Me.items.Any(i => i.c == 101 && i.t == 6),
            ("m_Input_ItemCode", "101"), ("m_Input_ItemCount", "3"), ("m_Input_ItemTotalCount", "2"));
        // A total count of 2 must give exactly two equips of code 5001 on the server.
        Grant("OnButton_OpenCreateEquipItem", "OnButton_CreateEquipItem", () => Me.equips.Count(e => e.c == 5001) == 2 && Panel<UIPanel_Gacha_Result>() != null,
            ("m_Input_EquipCode", "5001"), ("m_Input_EquipTotalCount", "2"));
        // Event type 1 with code 2 must set the server's "gacha" mission counter to 2.
        Grant("OnButton_OpenAddEvent", "OnButton_AddEvent", () => Me.missions.GetValueOrDefault("gacha") == 2, ("m_Input_AddEventType", "1"), ("m_Input_AddEventCode", "2"));
        // No engine error may be logged across all the grants.
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void AddItem_WithAnEmptyCount_ShowsItsMessage_AndGrantsNothing()
    {
        ToLobby();
        Tap("UIPanel_MainUI", "OnButton_Option");
        Until(() => Panel<UIPanel_Setting>() != null, what: "the settings");
        Tap("UIPanel_Setting", "OnButton_AddItem");
        Tap("UIPanel_AddItem", "OnButton_OpenCreateItem");
        Panel<UIPanel_AddItem>().m_Input_ItemCode.value = "101";
        Tap("UIPanel_AddItem", "OnButton_CreateItem");
        Until(() => Panel<UIPanel_Message>()?.m_Label_Message.text == "Please enter a count.", what: "the message");
        // Thirty frames give any grant the time to reach the server before the test checks that
        // none did.
        GameHost.Frames(30);
        Assert.DoesNotContain(Me.items, i => i.c == 101);
        // Unlike a successful grant, the failed one leaves the add-item panel open.
        Assert.NotNull(Panel<UIPanel_AddItem>());
    }

    [Fact]
    public void ScriptPlayer_PlaysAnEffectEditorScript_StepByStep()
    {
        BootToTables();
        // The script finds its target by obj_path, so the object's name must match "ToolTarget".
        var target = new GameObject("ToolTarget");
        var label = target.AddComponent<UILabel>();
        var track = new EffListData { obj_path = "ToolTarget", name = "ToolTarget" };
        track.action_list.Add(new EffPlayInfo { action = (int)UIEffEditorPlayer.UI_EFF_ACTION.WAIT_ACTION, f_value1 = 0.5f });
        track.action_list.Add(new EffPlayInfo { action = (int)UIEffEditorPlayer.UI_EFF_ACTION.MOVE_POSITION, f_value4 = 10, f_value5 = 20, f_value7 = 0.5f });
        // The label text is given with spaces around it; the test expects "done", so the player
        // trims it.
        track.action_list.Add(new EffPlayInfo { action = (int)UIEffEditorPlayer.UI_EFF_ACTION.CHANGE_LABEL_DIRECT, funtion_name = " done " });
        var script = new UIEffAllSaveData();
        script._Save_list.Add(new UIEffSaveList { name = "toolScript", eff_list = { track } });
        // The process id in the file name keeps parallel test runs from sharing one script file.
        string file = Path.Combine(Path.GetTempPath(), "toolScript-" + Environment.ProcessId + ".xml");
        using (var writer = new StreamWriter(file))
            new XmlSerializer(typeof(UIEffAllSaveData)).Serialize(writer, script);

        Assert.Equal("playing toolScript\n", Tools.PlayScript("toolScript", file));
        // After five frames the wait step still holds the move and the label change back.
        GameHost.Frames(5);
        Assert.Equal(Vector3.zero, target.transform.localPosition);
        Assert.Equal("", label.text);
        Until(() => label.text == "done", what: "the script's end");
        // Once the label step has run, the move has finished at the scripted position.
        Assert.Equal(new Vector3(10, 20, 0), target.transform.localPosition);
        File.Delete(file);
    }

    [Fact]
    public void AnimationEventTool_SpawnsTheModel_AndItsEventsAreSavedAndLoadedBack()
    {
        BootToTables();
        var events = new List<ClipEventData>
        {
            new ClipEventData { _aniClipName = "Attack", _clipEventTime = 0.25f, _clipEventFunction = "OnHit", _clipIntParam = 3 },
            new ClipEventData { _aniClipName = "Skill", _clipEventTime = 0.5f, _clipEventFunction = "OnEffect", _clipStringParam = "fx" },
        };
        string output = Tools.EventTool(1001, events);
        string file = Path.Combine(EngineHost.ResourcesRoot, "Animation", "Hero_Archer_001_event.bytes");
        try
        {
            Assert.Equal("Hero_Archer_001", AnimationEventTool.Instance.modelCodeName);
            Assert.Same(AnimationEventTool.Instance.controller.transform, Panel<ToolCamera>().target);
            Assert.Contains("read back 2", output);
            List<ClipEventData> loaded = null;
            TableManager.Get().m_aniEventManager.LoadAnimationEventFile("Hero_Archer_001", l => loaded = l);
            // Each event is read back as clip/time/function/int/string; an event with no string
            // ends in a slash, and one with no int gives 0.
            Assert.Equal(new[] { "Attack/0.25/OnHit/3/", "Skill/0.5/OnEffect/0/fx" },
                loaded.Select(e => e._aniClipName + "/" + e._clipEventTime + "/" + e._clipEventFunction + "/" + e._clipIntParam + "/" + e._clipStringParam));
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void CreateTable_WritesHeroRows_ThatTheGamesBinaryLoaderReadsBack()
    {
        // A per-process temp root gets a Table folder, the layout HeroInfoTable loads from under
        // the resources root.
        string root = Path.Combine(Path.GetTempPath(), "toolTables-" + Environment.ProcessId);
        Directory.CreateDirectory(Path.Combine(root, "Table"));
        string json = "[{\"code\":1001,\"baseHeroCode\":1001,\"prtHeroCode\":1001,\"enhanced\":0,\"modelCode\":\"Hero_Archer_001\",\"race\":\"human\",\"type\":\"range\","
            + "\"atk\":30,\"def\":5,\"atkType\":\"piercing\",\"defType\":\"light\",\"hp\":400,\"flight\":false,\"moveSpd\":90,\"atkSpd\":1000,\"atkDelay\":300,"
            + "\"multiAtkChance\":0,\"multiAtkDelay\":0,\"morale\":100,\"critChance\":5,\"critMod\":150,\"dodgeChance\":5,\"deployTime\":1000,\"minAtkRange\":0,"
            + "\"maxAtkRange\":350,\"minRecRange\":0,\"maxRecRange\":400,\"collisionSize\":30,\"attackSkill\":4000001,\"activeSkill\":[4100001],\"passiveSkill\":[4200001,4200002],"
            + "\"talentSet\":[7],\"ai\":[\"range\"]}]";
        // The previous resources root is kept and restored in finally, so later tests load the
        // real tables.
        string previous = EngineHost.ResourcesRoot;
        try
        {
            // The table is written before the root is switched; the loader then finds it by the
            // name "toolHeroInfo".
            Tools.WriteTable("heroInfo", json, Path.Combine(root, "Table", "toolHeroInfo.bytes"));
            EngineHost.ResourcesRoot = root;
            Assert.True(new HeroInfoTable("toolHeroInfo").GetData(1001, out HeroInfoData hero));
            Assert.Equal(("Hero_Archer_001", 400, 350, 4000001L), (hero.m_strModelCode, hero.m_nHp, hero.m_nMaxAtkRange, hero.m_nAttackSkill));
            Assert.Equal(new[] { 4200001L, 4200002L }, hero.m_ListPassiveSkill);
            Assert.Equal("range", Assert.Single(hero.m_ListAi));
        }
        finally
        {
            EngineHost.ResourcesRoot = previous;
            Directory.Delete(root, true);
        }
    }

    [Fact]
    public void FileCheck_SumsTheDownloadedTables_AsThePurityCheckDoes()
    {
        BootToTables();
        var logged = new List<string>();
        // Only log lines starting with the file-list prefix are captured, and just the text after
        // it; the handler is removed after two frames.
        Application.LogCallback log = (text, stack, type) => { if (text.StartsWith(":fileList[index]")) logged.Add(text[":fileList[index]".Length..]); };
        Application.logMessageReceived += log;
        FileCheck check = Tools.PlaceFileCheck();
        GameHost.Frames(2);
        Application.logMessageReceived -= log;

        // Only the leading run of tables that exist is expected, in list order, matching the
        // hashes the check logged.
        var present = check.DownloadTableList().TakeWhile(t => File.Exists(FileManager.Get().GetTablePath(t))).ToList();
        Assert.NotEmpty(present);
        Assert.Equal(present.Select(t => check.GetMD5Hash(FileManager.Get().GetTablePath(t))), logged);
        // The sum adds the character codes of each existing table's hash string; for example, a
        // hash "0a" would add 48 + 97 = 145.
        long sum = new[] { "equipInfo", "heroInfo", "skillInfo", "structureInfo", "unitInfo" }.Select(FileManager.Get().GetTablePath).Where(File.Exists)
            .Sum(path => check.GetMD5Hash(path).Sum(c => (long)c));
        Assert.Equal(new GwFileUtil().CheckMd5Sum(), sum);
    }

    [Fact]
    public void ProduceTest_MovesTheCameraToItsPose_ThenBringsTheBossIn()
    {
        BootToTables();
        ProduceTest test = Tools.Produce(0);
        bool ended = false;
        // The listener is added before StartProduce so the end event cannot be missed.
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.PVE_BOSSPRODUCE_END, (type, a, b) => ended = true);
        Tap("ProduceTest", "LoadMap");
        Assert.Equal("BG_PVE01_05(Clone)", test.gameMap.name);
        Tap("ProduceTest", "StartProduce");
        Assert.True(test.produceCamera.gameObject.activeSelf);
        Until(() => ended, what: "the boss entrance");
        // The camera has to end within one unit of its target pose.
        Assert.True(Vector3.Distance(new Vector3(12, 4, -6), test.produceCamera.transform.position) < 1f, "stops just short of its target pose");
        // Exactly one child whose name starts with "Mon_" must exist; BossIntroEnd removes it
        // after a frame.
        Transform boss = Assert.Single(test.transform.Cast<Transform>(), t => t.name.StartsWith("Mon_"));
        Assert.Equal((new Vector3(20, 0, 0), 270f), (boss.position, boss.eulerAngles.y));
        Tap("ProduceTest", "BossIntroEnd");
        GameHost.Frames(1);
        Assert.False(test.produceCamera.gameObject.activeSelf);
        Assert.DoesNotContain(test.transform.Cast<Transform>(), t => t.name.StartsWith("Mon_"));
    }

    [Fact]
    public void ErrorReciever_OnTheFirstError_ShowsTheToastAndOpensTheMailWithTheStack()
    {
        // Placed on the login screen, the tools go with its scene: in the lobby they are placed again.
        ToLogin();
        Tools.Run("ErrorReciever", new string[0]);
        Tools.Run("GameNetworkDebug", new string[0]);
        Tap("UIPanel_Login", "OnButton_ConnectGuest");
        Until(() => Panel<UIPanel_MainUI>() != null, 60f, "the lobby");
        Tools.Run("ErrorReciever", new string[0]);
        Tools.Run("GameNetworkDebug", new string[0]);
        // OnOffHandler toggles the network debug tool on the lobby scene.
        Tap("GameNetworkDebug", "OnOffHandler");
        // A warning opens no mail; only errors do.
        Debug.LogWarning("not yet");
        Assert.Empty(EngineHost.OpenedUrls);
        Debug.LogError("boom");
        // Two errors open one mail, and its body starts with the first error's text followed by an
        // encoded newline.
        Debug.LogError("again");
        Toast toast = ErrorReciever.Get().GetComponentInChildren<Toast>(true);
        Assert.True(toast.gameObject.activeSelf);
        Assert.StartsWith("mailto:support@studio.example?subject=Error!!!!!!!!!!!!&body=boom%0A", Assert.Single(EngineHost.OpenedUrls));
    }
}

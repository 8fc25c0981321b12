/*
 * Drives the hero, equipment, unit and deck screens through the same taps a player makes, after
 * GameTest boots the game against its own in-process server. The base class writes a start profile
 * from start.json with the gold each subclass passes, so HeroJobTests start with 10000 gold and
 * HeroRefusalTests with 100. Each test reaches the lobby, taps buttons by panel and method name,
 * and waits with Until for the client's received data to change. It then checks the client's
 * DataManager and, through ServerState, the server's own record of the player against each other.
 * TapCell and Field reach list cells and private fields by reflection, so a renamed field or
 * button method fails only when the test runs.
 */
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Heroes, equipment, units and decks, from the lobby's buttons.
public abstract class HeroJobBase : GameTest
{
    // A player past the tutorial, with tokens, equipment and resources for these screens.
    protected HeroJobBase(int gold) : base(StartFile(gold)) { }

    /// <summary>
    /// Builds the profile these tests assume: 25 of item 6004100, four heroes, five units, five
    /// equipment pieces and the first deck's rt set to 7. The file name depends only on the
    /// process, so each construction overwrites it; that works because the assembly attribute in
    /// GameTest runs tests one at a time.
    /// </summary>
    static string StartFile(int gold)
    {
        var start = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "start.json")));
        start["tutorial"] = 177;
        start["user"]["gold"] = gold;
        // Each item entry is a code c with a count t. The make and enchant test spends these 25
        // down to 15 and then 5, and the exchange test takes them to 24.
        start["items"] = JArray.Parse("[{\"c\":6004100,\"t\":25}]");
        // 1004100 is not among these heroes, because the make test builds it from the tokens. The
        // deck test swaps 1003100 out of the first deck for 1002100, which is owned but not in
        // that deck.
        start["heroes"] = JArray.Parse("[{\"c\":1001100},{\"c\":1002200},{\"c\":1003100},{\"c\":1002100}]");
        // The first four units fill the first deck's unit list. 2001101 serves the refusal test,
        // whose upgrade the 100-gold player can't pay.
        start["units"] = JArray.Parse("[2001001, 2002001, 2003001, 2004001, 2001101]");
        // Each piece has a code c and a base stat b, and the tests tap them as equip IDs 1 to 5 in
        // this order. The fourth, code 5002, is sold by division. The fifth is bound by bd to hero
        // 1002200, so its tooltip offers only the disabled equip button. The enhance test sees the
        // base stat go from this 100 to 110.
        start["equips"] = JArray.Parse("[{\"c\":5001,\"b\":100},{\"c\":5001,\"b\":100},{\"c\":5001,\"b\":100},{\"c\":5002,\"b\":100},{\"c\":5001,\"b\":100,\"bd\":1002200}]");
        // A non-zero crest on the first deck, so the crest tests can see the client's save turn it
        // to 0.
        start["decks"][0]["rt"] = 7;
        var file = Path.Combine(Path.GetTempPath(), "hero-jobs-start-" + Environment.ProcessId + ".json");
        File.WriteAllText(file, start.ToString());
        return file;
    }

    // A tap on one cell of a list: the cell whose data matches.
    protected static void TapCell<T>(Func<T, bool> which, string method) where T : Component
    {
        // The Until lambda assigns cell as it polls, so when it returns, cell holds the first
        // active component whose data matches. Inactive cells in hidden lists are skipped.
        T cell = null;
        Until(() => (cell = GameHost.Objects().SelectMany(go => go.GetComponents<T>()).FirstOrDefault(c => c.gameObject.activeInHierarchy && which(c))) != null, what: "the " + typeof(T).Name + " cell");
        // The method is found by name with no parameters, public or not, and invoked directly as
        // the button would.
        cell.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, Type.EmptyTypes).Invoke(cell, null);
        // Thirty frames let the tap's panel changes and any request it sent play out before the
        // caller checks state.
        GameHost.Frames(30);
    }

    /// <summary>
    /// Reads an instance field by name, public or not, from the object's runtime type. A missing
    /// name makes GetField return null, so GetValue then throws. Private fields declared only on a
    /// base class are not found this way.
    /// </summary>
    protected static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

    protected static DataManager DM => DataManager.Instance;

    /// <summary>
    /// The count of the token item with this code, or 0 when the player holds none.
    /// </summary>
    protected static int Items(long code) => DM.m_RecvItemData.GetItemInfo_Token(code)?.m_nCount ?? 0;

    protected static void OpenHeroManage()
    {
        Tap("UIPanel_MainUI", "OnButton_Hero");
        // Waits for the hero name label to be filled, not only for the panel to exist, so the
        // panel has already taken its first hero's data.
        Until(() => Panel<UIPanel_HeroManage>()?.m_Label_Hero_Name.text.Length > 0, what: "hero management");
    }

    protected static RecvEquipInfo Equip(long id) => DM.m_RecvEquipData.GetRecvEquipInfo_EquipID(id);

    /// <summary>
    /// Taps the equipment cell that shows the piece with this equip ID. The null check skips cells
    /// that have no data yet.
    /// </summary>
    protected static void TapEquip(long id) => TapCell<UIListItem_Equip>(c => Field<RecvEquipInfo>(c, "m_RecvEquipInfo")?.m_nEquipID == id, "OnButton_Click");

    protected static RecvUnitInfo Unit(long code) => DM.m_RecvUnitData.GetRecvUnitInfo(code);

    // The server's own view of the player, asked with the client's session.
    protected JObject ServerState(string api) => JObject.Parse(Server.Handle("/" + api, "{\"sid\":\"" + DM.m_RecvLoginData.m_strSessionID + "\"}", "127.0.0.1"));
}

public class HeroJobTests : HeroJobBase
{
    /// <summary>
    /// 10000 gold covers every cost below. Each expected amount is computed from a value read just
    /// before the step, not from this start.
    /// </summary>
    public HeroJobTests() : base(10000) { }

    [Fact]
    public void Heroes_MakeFromTokens_ThenEnchant()
    {
        ToLobby();
        OpenHeroManage();

        // Tapping hero 1004100, which the player doesn't own, opens its info tooltip. With 25
        // tokens and a make cost of 10 the label reads 25 / 10, and after the make 25 − 10 = 15
        // remain.
        TapCell<UIListItem_Hero>(c => Field<RecvHeroInfo>(c, "m_HeroInfo")?.m_nCode == 1004100, "OnButton_InsertHero");
        Assert.Equal("Tokens : 25 / 10", Panel<UITooltip_HeroInfo>().m_Label_NeedToken.text);
        Tap("UITooltip_HeroInfo", "OnButton_HeroMake");
        Until(() => Panel<UIPanel_Gacha_Result>() != null, what: "the made hero");
        Assert.NotNull(DM.m_RecvHeroData.GetRecvHeroInfo(1004100));
        Assert.Equal(15, Items(6004100));

        Tap("UIPanel_Gacha_Result", "ViewItemSkip");
        Tap("UIPanel_Gacha_Result", "ViewItemSkip");
        // The make hid hero management for its result: closing the result brings it back on the made hero.
        Until(() => Panel<UIPanel_HeroManage>() is { } manage && manage.IsVisible() && Field<RecvHeroInfo>(manage, "m_SelectHero")?.m_nCode == 1004100, what: "hero management on the made hero");
        TapCell<UIListItem_Hero>(c => Field<RecvHeroInfo>(c, "m_HeroInfo")?.m_nCode == 1004100, "OnButton_InsertHero");
        Tap("UIPanel_HeroManage", "OnButton_Enchant");
        // The panel is ready once its gold cost shows 1,000, which is also the drop checked after
        // the enchant.
        Until(() => Panel<UIPanel_HeroEnchant>()?.m_Label_NeedGold.text == "1,000", what: "the enchant panel");
        int gold = DM.m_RecvUserData.m_nGold;
        Tap("UIPanel_HeroEnchant", "OnButton_Enchant");
        // The enchant replaces hero code 1004100 with 1004101 and uses 10 more tokens, so 15 − 10
        // = 5 remain.
        Until(() => DM.m_RecvHeroData.GetRecvHeroInfo(1004101) != null, what: "the enchanted hero");
        Assert.Equal(5, Items(6004100));
        Assert.Equal(gold - 1000, DM.m_RecvUserData.m_nGold);
        Until(() => Panel<UIPanel_Gacha_Result>() != null, what: "the enchant result");
        // The enchant panel reads the next grade's row each frame, and the result's effects run on.
        GameHost.Frames(120);
        // At +2 the panel names the passive skill 4000016 by its text at 4000016 + 90.
        Assert.Equal("Tracker", Panel<UIPanel_HeroEnchant>().m_Enchant_HeroInfo.m_Label_Before_SkillName.text);
        // No engine errors were logged over the make, the enchant and the 120 frames that
        // followed.
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void Heroes_ExchangeATokenForEssence()
    {
        ToLobby();
        OpenHeroManage();
        Tap("UIPanel_HeroManage", "OnButton_Enchant");
        Until(() => Panel<UIPanel_HeroEnchant>() != null, what: "the enchant panel");
        Tap("UIPanel_HeroEnchant", "OnButton_TokenExchange");
        // Picks the token cell for item 6004100 in the exchange list. One token becomes 100
        // essence, so the count goes from 25 to 24.
        TapCell<UIListItem_HeroToken>(c => Field<UIListItem_HeroTokenCellData>(c, "m_Item")?.m_HeroToken?.m_nCode == 6004100, "OnButton_EssenceExchange");
        Until(() => Panel<UIPanel_HeroEnchant_Message>() != null, what: "the exchange question");
        Tap("UIPanel_HeroEnchant_Message", "OnButton_EssenceExchange");
        Until(() => Items(6004100) == 24, what: "a token exchanged");
        Assert.Equal(100, DM.m_RecvUserData.m_Essence);
        Until(() => Panel<UIPanel_Message>() != null, what: "the essence message");
    }

    [Fact]
    public void Heroes_SetATalent()
    {
        ToLobby();
        OpenHeroManage();
        Tap("UIPanel_HeroManage", "OnButton_Defense");
        // The detail view is kept so its passive skill label can still be read after the talent
        // panel closes.
        var detail = Panel<UIPanel_HeroManage>().m_DetailInfo;
        // TapCell matches this very instance, so the button method runs on the hero's detail view
        // and not on another DetailInfo in the scene.
        TapCell<UITooltip_DetailInfo>(c => c == detail, "OnButton_ChangeBuff");
        Until(() => Panel<UIPanel_ChangeTemper>() != null, what: "the talent panel");
        Tap("UIPanel_ChangeTemper", "OnButton_Temper_2");
        // Gold and elixir are read only now, after the panel has opened, so the checked drop of
        // 1000 and 100 covers the talent change alone.
        int gold = DM.m_RecvUserData.m_nGold, elixir = DM.m_RecvUserData.m_nElixir;
        Tap("UIPanel_ChangeTemper", "OnButton_ChangeTemper");
        Until(() => Panel<UIPanel_ChangeTemper>() == null, what: "the talent set and the panel closed");
        // The server stores the talent as the hero's t field. 4000037 is what the second choice
        // sets for hero 1001100.
        Assert.Equal(4000037, (long)ServerState("hero/get")["heroes"].First(h => (long)h["c"] == 1001100)["t"]);
        // The client's hero takes the talent the server holds (HeroInfo.t).
        Assert.Equal(4000037, DM.m_RecvHeroData.GetRecvHeroInfo(1001100).m_TalentCode);
        // The hero screen shows it at once.
        Assert.Equal("Toughness", detail.m_HeroPassiveSkillIcon[0].m_Label_Name.text);
        // commonInfo 31 and 32: the talent's gold and elixir.
        var user = ServerState("user/get")["user"];
        Assert.Equal((gold - 1000, elixir - 100), ((int)user["gold"], (int)user["elx"]));
        // In a PVP battle her card's talent is her talent skill, not her first passive.
        Server.AiWait = 0.5;
        Tap("UIPanel_HeroManage", "OnButtonClose");
        GameHost.Frames(60);
        Tap("UIPanel_MainUI", "OnButton_Battle");
        // Waits until the client holds a PVP server entry that points at this test's server, so
        // the match is made there.
        Until(() => Panel<UIPanel_PVPBattleLobby>() != null && DM.m_RecvPvpServer.m_Port == Server.TcpPort, what: "the PVP lobby");
        Tap("UIPanel_PVPBattleLobby", "OnButton_Find");
        Until(() => GameWorld.Get()?.GetGameManager()?.eGameState == GameManager.GameState.PLAY, what: "the battle");
        // Deploys the first hero card. The talent is then read from the hero object in the field,
        // not from lobby data.
        Tap("Button_Hero_Frame_1", "OnClickHeroDepolyBtnHandler");
        Until(() => GameWorld.Get().GetGameManager().CheckHeroInField(ZALRANEXPlayerType.Player1), what: "the deployed hero");
        Assert.Equal(4000037, GameWorld.Get().GetGameManager().GetUserCurrentHero().m_talentSkillID);
    }

    [Fact]
    public void Heroes_UpgradeATalentFromTheTemperPanel()
    {
        ToLobby();
        OpenHeroManage();
        Tap("UIPanel_HeroManage", "OnButton_Temper");
        // The temper panel opens on hero 1001100, and its first tier's points start at 0/0.
        Until(() => Panel<UIPanel_HeroTemper>()?.GetTargetHeroInfo()?.m_nCode == 1001100, what: "the temper panel");
        Assert.Equal("0/0", Panel<UIPanel_HeroTemper>().m_Label_TierPoint_1.text);

        // src fills no talent into the tiers (UISlot_HeroTemper.SetData_TemperInfo has no caller): the hero's first talent is put in tier 1 as that caller would.
        var tier = Panel<UIPanel_HeroTemper>().m_Slot_Attack_Tier_1;
        // Looks up hero 1001100's talent set and that set's first talent in the client's tables.
        Assert.True(TableManager.Get().m_TalentSetInfoTable.dataMap.TryGetValue(1001100, out var set));
        Assert.True(TableManager.Get().m_TalentInfoTable.GetData(set.talent[0], out var talent));
        tier.SetData_TemperInfo(talent, 1);
        // The cell is matched by reference to the talent row just given to the tier slot.
        TapCell<UISlotItem_HeroTemper>(c => Field<talentInfo>(c, "m_TalentInfo") == talent, "OnButton_Click");
        Until(() => Panel<UIPanel_HeroTemper_Upgrade>() != null, what: "the upgrade panel");
        var upgrade = Panel<UIPanel_HeroTemper_Upgrade>();
        Assert.Equal("1P", upgrade.m_Label_TP.text);
        Assert.Equal("Lv.1 : Attack +5%.", upgrade.m_Label_After.text);

        Tap("UIPanel_HeroTemper_Upgrade", "OnButton_Upgrade");
        Until(() => GameHost.Show().Contains("The talent was upgraded."), what: "the upgrade message");
        // The upgraded talent lands in the same server field t that the talent test reads, now as
        // 4200001.
        Assert.Equal(4200001, (long)ServerState("hero/get")["heroes"].First(h => (long)h["c"] == 1001100)["t"]);
    }

    [Fact]
    public void Equipment_EquipUnequipLevelUpAndSell()
    {
        ToLobby();
        OpenHeroManage();
        Tap("UIPanel_HeroManage", "OnButton_Accessory");
        TapEquip(1);
        Until(() => Panel<UIPanel_Tooltip_Item>() != null, what: "the item tooltip");
        Tap("UIPanel_Tooltip_Item", "OnButton_Equip");
        // Equip 1 goes on the hero being shown, 1001100, and lands in its first equipment slot
        // (index 0).
        Until(() => Equip(1).m_nEquipHeroCode == 1001100, what: "the sword on the hero");
        Assert.Equal(1, DM.m_RecvHeroData.GetRecvHeroInfo(1001100).GetEquip(0).m_nEquipID);

        TapEquip(1);
        Tap("UIPanel_Tooltip_Item", "OnButton_Unequip");
        Until(() => Equip(1).m_nEquipHeroCode == 0, what: "the sword off the hero");

        TapEquip(1);
        Tap("UIPanel_Tooltip_Item", "OnButton_Upgrade");
        Until(() => Panel<UIPanel_HeroEquipLevelUP>() != null, what: "the level-up panel");
        // Equip 2 and 3 are picked as material for equip 1. The level-up consumes both, so
        // Equip(2) becomes null.
        TapEquip(2);
        TapEquip(3);
        // From gold g, the level-up leaves g − 200 and the division of equip 4 pays back 100, so
        // the end is g − 100. Elixir e ends at e − 100 + 10 because the level-up also takes 100
        // elixir, though no elixir check follows it.
        int gold = DM.m_RecvUserData.m_nGold, elixir = DM.m_RecvUserData.m_nElixir;
        Tap("UIPanel_HeroEquipLevelUP", "OnButton_Upgrade");
        Until(() => Equip(1).m_nLevel == 1, what: "the sword at level 1");
        Assert.Null(Equip(2));
        Assert.Equal(gold - 200, DM.m_RecvUserData.m_nGold);
        Until(() => Panel<UIPanel_HeroEquipLevelUP_Result>() != null, what: "the level-up result");

        Tap("UIPanel_HeroEquipLevelUP_Result", "OnButton_Close");
        Tap("UIPanel_HeroEquipLevelUP", "OnButton_Close");
        Until(() => Panel<UIPanel_HeroManage>() != null, what: "hero management");
        Tap("UIPanel_HeroManage", "OnButton_Accessory");
        TapEquip(4);
        Tap("UIPanel_Tooltip_Item", "OnButton_Devision");
        Until(() => Panel<UIPanel_HeroEquipDivision>() != null, what: "the division panel");
        Tap("UIPanel_HeroEquipDivision", "OnButton_Division");
        Until(() => Panel<UIPanel_Message>() != null, what: "the confirmation");
        Tap("UIPanel_Message", "OnButton_OK");
        // The division removes equip 4 and pays 100 gold and 10 elixir.
        Until(() => Equip(4) == null, what: "the armour sold");
        Assert.Equal(gold - 200 + 100, DM.m_RecvUserData.m_nGold);
        Assert.Equal(elixir - 100 + 10, DM.m_RecvUserData.m_nElixir);
    }

    [Fact]
    public void Equipment_BoundToAnotherHero_ShowsOnlyTheDisabledEquipButton()
    {
        ToLobby();
        OpenHeroManage();
        Tap("UIPanel_HeroManage", "OnButton_Accessory");
        TapEquip(5);
        Until(() => Panel<UIPanel_Tooltip_Item>() != null, what: "the item tooltip");
        // The fifth piece is bound to hero 1002200 while the panel shows hero 1001100, so only the
        // disabled equip button is active.
        Assert.True(Panel<UIPanel_Tooltip_Item>().m_Button_Equip_Disable.activeSelf);
        Assert.False(Panel<UIPanel_Tooltip_Item>().m_Button_Equip.activeSelf);
    }

    [Fact]
    public void Equipment_EnhanceWithASameItem()
    {
        ToLobby();
        OpenHeroManage();
        Tap("UIPanel_HeroManage", "OnButton_Accessory");
        TapEquip(1);
        Tap("UIPanel_Tooltip_Item", "OnButton_Enchant");
        Until(() => Panel<UIPanel_HeroEquipEnchant>() != null, what: "the enhance panel");
        // Equip 2 has the same code as equip 1, so it serves as the enhance material.
        TapEquip(2);
        Tap("UIPanel_HeroEquipEnchant", "OnButton_Limit");
        Until(() => Panel<UIPanel_Message_UseGold>() != null, what: "the enhance confirmation");
        int gold = DM.m_RecvUserData.m_nGold;
        Tap("UIPanel_Message_UseGold", "OnButton_OK");
        Until(() => Equip(2) == null, what: "the material used up");
        // The base stat rises from the start's 100 to 110, for 1000 gold.
        Assert.Equal(110, Equip(1).m_nBaseStat);
        Assert.Equal(gold - 1000, DM.m_RecvUserData.m_nGold);
        Until(() => Panel<UIPanel_HeroEquipEnchant_Result>() != null, what: "the enhance result");
    }

    [Fact]
    public void Units_StartUpgrade_ThenFinishForDiamonds()
    {
        ToLobby();
        Tap("UIPanel_MainUI", "OnButton_Unit");
        // Diamonds are m_nCash. Their finish cost isn't fixed here; the test checks only that some
        // were spent.
        int gold = DM.m_RecvUserData.m_nGold, dias = DM.m_RecvUserData.m_nCash;
        StartUnitUpgrade(2001001);
        Assert.Equal(gold - 500, DM.m_RecvUserData.m_nGold);

        Tap("UIPanel_UnitUpgrade", "OnButton_JustComplete");
        Until(() => Panel<UIPanel_Message_UseGold>() != null, what: "the diamond confirmation");
        Assert.Equal("Finish the upgrade now with diamonds?", Panel<UIPanel_Message_UseGold>().m_Label_Message.text);
        Tap("UIPanel_Message_UseGold", "OnButton_OK");
        // A finished upgrade replaces the unit's code with the next level's code, 2001001 to
        // 2001002, whose table row still names 2001001 as its base.
        Until(() => Unit(2001002) != null, what: "the Footman at level 2");
        Assert.Null(Unit(2001001));
        Assert.Equal(2001001, Unit(2001002).m_TableData.baseUnitCode);
        Assert.True(DM.m_RecvUserData.m_nCash < dias);
        Assert.Equal(0, DM.m_RecvUnitData.GetListRecvUpgradeUnitInfoCount());
        Until(() => Panel<UIPanel_Gacha_Result>() != null, what: "the upgrade result");
    }

    void StartUnitUpgrade(int code)
    {
        // Counting before the tap lets the wait below work whether or not other upgrades are
        // already running.
        int count = DM.m_RecvUnitData.GetListRecvUpgradeUnitInfoCount();
        TapCell<UIListItem_Unit>(c => Field<RecvUnitInfo>(c, "m_UnitInfo")?.m_nCode == code, "OnButton_InsertUnit");
        Tap("UIPanel_UnitManage", "OnButton_Upgrade");
        Until(() => Panel<UIPanel_UnitUpgrade>() != null, what: "the upgrade panel");
        Tap("UIPanel_UnitUpgrade", "OnButton_Upgrade");
        Until(() => Panel<UIPanel_Message_UseGold>() != null, what: "the gold confirmation");
        Tap("UIPanel_Message_UseGold", "OnButton_OK");
        Until(() => DM.m_RecvUnitData.GetListRecvUpgradeUnitInfoCount() == count + 1, what: "the upgrade timer");
    }

    [Fact]
    public void Units_AnUpgradeStartedAfterAnotherFinished_KeepsEachRunningUpgradesReminder()
    {
        ToLobby();
        Tap("UIPanel_MainUI", "OnButton_Unit");
        StartUnitUpgrade(2001001);
        // Waits 1.5 s so the second upgrade ends later than the first.
        System.Threading.Thread.Sleep(1500);
        StartUnitUpgrade(2002001);
        TapCell<UIListItem_Unit>(c => Field<RecvUnitInfo>(c, "m_UnitInfo")?.m_nCode == 2001001, "OnButton_InsertUnit");
        Tap("UIPanel_UnitManage", "OnButton_Upgrade");
        Until(() => Panel<UIPanel_UnitUpgrade>() != null, what: "the first upgrade's panel");
        Tap("UIPanel_UnitUpgrade", "OnButton_JustComplete");
        Until(() => Panel<UIPanel_Message_UseGold>() != null, what: "the diamond confirmation");
        Tap("UIPanel_Message_UseGold", "OnButton_OK");
        // With the first upgrade finished, the second moves to place 0 and the one started next
        // takes place 1. The loop checks that key 0 holds the second upgrade's end and key 1 the
        // third's.
        Until(() => DM.m_RecvUnitData.GetListRecvUpgradeUnitInfoCount() == 1, what: "the first upgrade finished");
        // Each stored value is an end time in ticks. The check allows ±5,000,000 ticks, which is
        // 0.5 s at 100 ns a tick, for the time between the save and the read.
        StartUnitUpgrade(2003001);

        // Each running upgrade's reminder, under the key of its place in the list, holds its end.
        for (int i = 0; i < 2; i++)
            Assert.InRange(long.Parse(OptionManager.GetString("Push_Unit_" + i)) - (DateTime.Now + DM.m_RecvUnitData.GetListRecvUpgradeUnitInfo(i).GetTimeSpan()).Ticks, -5000000, 5000000);
    }

    [Fact]
    public void Decks_SwapAHero_SaveAndUse()
    {
        ToLobby();
        Tap("UIPanel_MainUI", "OnButton_Deck");
        // Tapping the slot that holds 1003100 and then hero 1002100 in the list puts 1002100 in
        // that slot, keeping its place.
        TapCell<UISlotItem_DeckHero>(c => Field<RecvHeroInfo>(c, "m_HeroData")?.m_nCode == 1003100, "OnButton_SlotPutHero");
        TapCell<UIListItem_Hero>(c => Field<RecvHeroInfo>(c, "m_HeroInfo")?.m_nCode == 1002100, "OnButton_InsertHero");
        Assert.Equal(new long[] { 1001100, 1002200, 1002100 }, DM.m_RecvDeckData.GetListRecvDeckInfo(0).m_ListHeroTableID);
        Tap("UIPanel_DeckMode", "OnButton_Save");
        Until(() => Panel<UIPanel_DeckMode>() == null, what: "the deck saved and the panel closed");
        // The server keeps heroes as hs and units as us, a flat list of each unit code followed by
        // 1.
        Assert.Equal("[1001100,1002200,1002100]", ServerState("deck/get")["decks"][0]["hs"].ToString(Newtonsoft.Json.Formatting.None));
        Assert.StartsWith("[2001001,1,2002001,1,2003001,1,2004001,1,", ServerState("deck/get")["decks"][0]["us"].ToString(Newtonsoft.Json.Formatting.None));
        // m_nUsedDeck is 1 with one deck here, and the add-deck test sees 2 after a second deck is
        // bought.
        Assert.Equal(1, DM.m_RecvUserData.m_nUsedDeck);

        // A save with a unit the player lacks is refused whole: the heroes stay.
        var sid = DM.m_RecvLoginData.m_strSessionID;
        // Handle throws ApiError for the unowned unit 2099, and the next check shows the saved
        // hero list remains.
        Assert.Throws<GameServer.ApiError>(() => Server.Handle("/deck/setdeck", "{\"sid\":\"" + sid + "\",\"deckid\":1,\"heroes\":[1001100,1002200,1003100],\"units\":[2099,1]}", "127.0.0.1"));
        Assert.Equal("[1001100,1002200,1002100]", ServerState("deck/get")["decks"][0]["hs"].ToString(Newtonsoft.Json.Formatting.None));
    }

    [Fact]
    public void Decks_EveryUnitTakenOut_TheSaveIsRefused()
    {
        ToLobby();
        Tap("UIPanel_MainUI", "OnButton_Deck");
        // Each tap takes out the first filled unit slot, so four taps empty the four units the
        // start gives the deck.
        for (int i = 0; i < 4; i++)
            TapCell<UISlotItem_DeckUnit>(c => Field<RecvUnitInfo>(c, "m_UnitData") != null, "OnButton_SlotPutUnit");
        Assert.Equal(0, DM.m_RecvDeckData.GetListRecvDeckInfo(0).GetCurrentUnitCount());
        Tap("UIPanel_DeckMode", "OnButton_Save");
        Until(() => Panel<UIPanel_Message>() != null, what: "the refusal");
        Assert.Equal("Deck 1 has no units.", Panel<UIPanel_Message>().m_Label_Message.text);
        GameHost.Frames(30);
        // The server still holds the four units from the start file.
        Assert.Equal("[2001001,1,2002001,1,2003001,1,2004001,1]", ServerState("deck/get")["decks"][0]["us"].ToString(Newtonsoft.Json.Formatting.None));
    }

    [Fact]
    public void Decks_AddADeckForItsFee_AndRenameIt()
    {
        ToLobby();
        Tap("UIPanel_MainUI", "OnButton_Deck");
        Until(() => Panel<UIPanel_DeckMode>() != null && Field<UI_DeckInfo>(Panel<UIPanel_DeckMode>(), "m_DeckInfo") != null, what: "the deck page");
        var page = Field<UI_DeckInfo>(Panel<UIPanel_DeckMode>(), "m_DeckInfo");
        // Matching the page itself makes TapCell call the page's own next-deck button. Past the
        // last owned deck, that button offers to buy one.
        TapCell<UI_DeckInfo>(c => c == page, "OnButton_Deck_Next");
        Until(() => Panel<UIPanel_Message_UseGold>() != null, what: "the deck fee");
        int gold = DM.m_RecvUserData.m_nGold;
        Tap("UIPanel_Message_UseGold", "OnButton_OK");
        Until(() => DM.m_RecvDeckData.GetListRecvDeckInfoCount() == 2, what: "the second deck");
        // The second deck's price: commonInfo 54, deck slot 1.
        Assert.Equal(gold - 1000, DM.m_RecvUserData.m_nGold);
        // Client and server agree on the gold after the purchase.
        Assert.Equal(DM.m_RecvUserData.m_nGold, (int)ServerState("user/get")["user"]["gold"]);
        Assert.Equal(2, DM.m_RecvUserData.m_nUsedDeck);

        TapCell<UI_DeckInfo>(c => c == page, "OnButton_Deck_Next");
        Until(() => page.GetDeckIndex() == 1, what: "the second deck's page");
        // The name is typed straight into the input field before the edit method sends it.
        page.m_Input_DeckName.value = "Alpha";
        TapCell<UI_DeckInfo>(c => c == page, "SetDeckEdit_Name");
        Until(() => (string)ServerState("deck/get")["decks"][1]["name"] == "Alpha", what: "the renamed deck");
        Until(() => Panel<UIPanel_Message>() != null, what: "the rename message");
        Assert.Equal("Alpha", DM.m_RecvDeckData.GetListRecvDeckInfo(1).m_DeckName);
        Tap("UIPanel_Message", "OnButton_OK");

        // The third deck, at commonInfo 55's price; it is the last one, so its page offers no other.
        gold = DM.m_RecvUserData.m_nGold;
        TapCell<UI_DeckInfo>(c => c == page, "OnButton_Deck_Next");
        Until(() => Panel<UIPanel_Message_UseGold>() != null, what: "the third deck's fee");
        Tap("UIPanel_Message_UseGold", "OnButton_OK");
        Until(() => DM.m_RecvDeckData.GetListRecvDeckInfoCount() == 3, what: "the third deck");
        // The third deck costs 2000, against the second's 1000.
        Assert.Equal(gold - 2000, DM.m_RecvUserData.m_nGold);
        TapCell<UI_DeckInfo>(c => c == page, "OnButton_Deck_Next");
        Until(() => page.GetDeckIndex() == 2, what: "the third deck's page");
        // Next on the third and last page opens no fee panel, which the null check after 30 frames
        // shows.
        TapCell<UI_DeckInfo>(c => c == page, "OnButton_Deck_Next");
        GameHost.Frames(30);
        Assert.Null(Panel<UIPanel_Message_UseGold>());
    }

    [Fact]
    public void Decks_CrestTab_AndSavingTheCrest()
    {
        ToLobby();
        Tap("UIPanel_MainUI", "OnButton_Deck");
        Until(() => Panel<UIPanel_DeckMode>() != null && Field<UI_DeckInfo>(Panel<UIPanel_DeckMode>(), "m_DeckInfo") != null, what: "the deck page");
        Tap("UIPanel_DeckMode", "OnButton_Crest");
        Assert.True(Panel<UIPanel_DeckMode>().m_Object_CrestGrid.activeSelf);
        // The lobby chain skips rtable/get, so the crest list stays empty.
        Assert.Equal(0, DM.m_RecvCrestData.GetListRecvCrestInfoCount());

        // What the deck slot's put-crest button calls: the deck's crest goes to the server at once (src always sends rtid 0).
        Panel<UIPanel_DeckMode>().SetDeckEdit_SlotPut_Crest(null);
        // The start file set rt to 7, so reading 0 shows the save reached the server.
        Until(() => (long)ServerState("deck/get")["decks"][0]["rt"] == 0, what: "the crest saved");
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void Decks_InsertingACrest_SavesTheDecksCrest()
    {
        ToLobby();
        Tap("UIPanel_MainUI", "OnButton_Deck");
        Until(() => Panel<UIPanel_DeckMode>() != null && Field<UI_DeckInfo>(Panel<UIPanel_DeckMode>(), "m_DeckInfo") != null, what: "the deck page");
        Tap("UIPanel_DeckMode", "OnButton_Crest");

        // What a crest cell's insert button calls: the deck's crest goes to the server (src always sends rtid 0), with no refusal.
        Assert.False(Panel<UIPanel_DeckMode>().SetDeckEdit_SlotInsert_Crest(new RecvCrestInfo()));
        // The same change of rt from 7 to 0 as in the crest tab test, and no message panel
        // appears.
        Until(() => (long)ServerState("deck/get")["decks"][0]["rt"] == 0, what: "the crest saved");
        Assert.Null(Panel<UIPanel_Message>());
    }
}

// A player short of gold: the client refuses before anything is sent.
public class HeroRefusalTests : HeroJobBase
{
    /// <summary>
    /// 100 gold is below the cost of this unit upgrade, so the client shows its notice instead of
    /// sending the request.
    /// </summary>
    public HeroRefusalTests() : base(100) { }

    [Fact]
    public void UnitUpgrade_WithoutTheGold_IsRefusedAndChangesNothing()
    {
        ToLobby();
        Tap("UIPanel_MainUI", "OnButton_Unit");
        TapCell<UIListItem_Unit>(c => Field<RecvUnitInfo>(c, "m_UnitInfo")?.m_nCode == 2001101, "OnButton_InsertUnit");
        Tap("UIPanel_UnitManage", "OnButton_Upgrade");
        Until(() => Panel<UIPanel_UnitUpgrade>() != null, what: "the upgrade panel");
        Tap("UIPanel_UnitUpgrade", "OnButton_Upgrade");
        Until(() => Panel<UIPanel_Message_UseGold>() != null, what: "the gold confirmation");
        Tap("UIPanel_Message_UseGold", "OnButton_OK");
        Until(() => Panel<UIPanel_ToastNotice>() != null, what: "the not-enough-gold notice");
        Assert.Contains("You do not have enough gold.", GameHost.Show());
        GameHost.Frames(30);
        // After 30 more frames nothing was added on either side: no upgrade in the client or in
        // the server's unitupg list, and both gold values still agree.
        Assert.Equal(0, DM.m_RecvUnitData.GetListRecvUpgradeUnitInfoCount());
        Assert.Equal(0, ((JArray)ServerState("unit/get")["unitupg"]).Count);
        Assert.Equal(DM.m_RecvUserData.m_nGold, (int)ServerState("user/get")["user"]["gold"]);
    }
}

/*
 * Covers the shop, the gacha, in-app purchases and rewarded ads, with each test run against the
 * local game server from a start file that has 300 grown gold and a free draw made two days ago. A
 * test opens the shop through the lobby, taps goods, and then checks the client's DataManager
 * against the server's record of the same player (Me). Store payments are faked with
 * UnityPurchasing.SetTestPayment using a payload signed by an RSA key, and the server is given the
 * key it verifies with. The constructor and Dispose clear the purchaser's static store state, the
 * test payment and the receipt file, so no test sees a purchase left by another.
 */
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// Shop, gacha, in-app purchase; rewarded ads.
public class ShopJobTests : GameTest
{
    /// <summary>
    /// The base class is given the path of the edited start file. The receipt file is deleted
    /// because a leftover receipt makes the next shop visit offer a restore, as the
    /// interrupted-purchase test shows.
    /// </summary>
    public ShopJobTests() : base(StartWithGrownGold())
    {
        // Each test is a fresh start of the app: the store connection is made again by the new purchaser.
        foreach (string name in new[] { "storeController", "extensionProvider" })
            typeof(InAppPurchaser).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        File.Delete(ReceiptFile);
    }

    // The new player's start, with 300 gold grown in the lobby waiting to be collected, and the free summon drawn two days ago.
    static string StartWithGrownGold()
    {
        var start = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "start.json")));
        start["grow"]["gold"] = 300;
        // Two days is 2 * 86400 = 172800 seconds before the server's current time, which is past
        // the free draw's wait, so the shop shows it as free.
        start["freegacha"] = Newtonsoft.Json.Linq.JObject.FromObject(new { ct = 1, cl = GameServer.Server.Now() - 2 * 86400 });
        // The process id keeps parallel test processes from sharing a file. Within one process,
        // each construction overwrites the same file.
        string path = Path.Combine(Path.GetTempPath(), "shop-start-" + Environment.ProcessId + ".json");
        File.WriteAllText(path, start.ToString());
        return path;
    }

    public override void Dispose()
    {
        // Clearing the payment means a test that sets none, like the unpaid purchase, gets a
        // failed payment.
        UnityPurchasing.SetTestPayment(null);
        base.Dispose();
        File.Delete(ReceiptFile);
    }

    /// <summary>
    /// Only valid after login, since the uid comes from the client's received user data.
    /// </summary>
    GameServer.Player Me => Server.PlayerByUid(DataManager.Instance.m_RecvUserData.m_nUserID);

    static string ReceiptFile => Path.Combine(Application.persistentDataPath, "receipt.sav");

    void OpenShop(string tab = null, params string[] args)
    {
        ToLobby();
        Tap("UIPanel_MainUI", "OnButton_Shop");
        Until(() => Cells().Any(), what: "the shop's goods");
        if (tab != null)
            Tap("UIPanel_Shop", tab, args);
    }

    /// <summary>
    /// Only active cells count, so after a tab switch only that tab's goods are found. This is what
    /// lets the tests use Single.
    /// </summary>
    static IEnumerable<UIListItem_Shop> Cells() =>
        GameHost.Objects().SelectMany(go => go.GetComponents<UIListItem_Shop>()).Where(c => c.gameObject.activeInHierarchy);

    // Taps the goods' buy button and the confirmation's OK.
    void Buy(string goods)
    {
        // Single throws if no cell, or more than one, has this name. The buy button is called on
        // the cell directly, not through Tap.
        Cells().Single(c => c.m_Label_Name.text == goods).OnButton_Buy();
        Until(() => Panel<UIPanel_Message_Shop>() != null, what: "the confirmation");
        Tap("UIPanel_Message_Shop", "OnButton_OK");
    }

    /// <summary>
    /// Looks for the exact text in any label of the toast or the message panel. A missing panel
    /// gives false instead of throwing.
    /// </summary>
    static bool MessageShows(string text, bool toast = false) =>
        (toast ? (Component)Panel<UIPanel_ToastNotice>() : Panel<UIPanel_Message>())?.GetComponentsInChildren<UILabel>().Any(l => l.text == text) == true;

    // What the store hands over for a paid order: the purchase and its signature by the store's key.
    static string SignedPayload(RSA key, string orderId, string productId = "purchase16")
    {
        string json = JsonConvert.SerializeObject(new { orderId, productId, purchaseState = 0 });
        // The signature is RSA PKCS#1 v1.5 with SHA-1 over the UTF-8 bytes of the JSON, in base64.
        // The outer object carries both the JSON text and the signature.
        string signature = Convert.ToBase64String(key.SignData(Encoding.UTF8.GetBytes(json), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
        return JsonConvert.SerializeObject(new { json, signature });
    }

    [Fact]
    public void GoldPack_BoughtWithDiamonds_GivesGold()
    {
        OpenShop("OnButton_Resource");
        Assert.Equal("Gold x5000", Cells().Single().m_Label_Item.text);

        Buy("Gold pack");

        // 10000 starting gold plus the pack's 5000 gives 15000. The diamonds drop from 500 to 400,
        // so the pack costs 100.
        Until(() => DataManager.Instance.m_RecvUserData.m_nGold == 15000, what: "the gold");
        Assert.Equal(400, DataManager.Instance.m_RecvUserData.m_nCash);
        Assert.Equal(400, Me.user.dia);
        Assert.Equal(15000, Me.user.gold);
    }

    [Fact]
    public void Package_LimitedToOnce_LeavesTheShopWhenBought()
    {
        using var store = RSA.Create(2048);
        Server.StoreKey = store;
        UnityPurchasing.SetTestPayment(SignedPayload(store, "GPA.0004", "purchase25"));
        // The package tab is opened with the argument "4", passed through Tap to the panel's
        // handler.
        OpenShop("OnButton_PackageShop", "4");
        Buy("Starter package");

        // Gold goes from 10000 to 30000 and elixir from 5000 to 15000, so the package gives 20000
        // gold and 10000 elixir.
        Until(() => DataManager.Instance.m_RecvUserData.m_nGold == 30000, what: "the package");
        Assert.Equal(15000, DataManager.Instance.m_RecvUserData.m_nElixir);
        Assert.Contains(640016L, Me.limitbuy);
        // Code 640016 in the server's limited-buy list is what removes the package's cell.
        Assert.DoesNotContain(Cells(), c => c.m_Label_Name.text == "Starter package");
    }

    [Fact]
    public void HonorGoods_WithoutEnoughHonor_AreRefused_AndNothingChanges()
    {
        OpenShop("OnButton_Honor");
        Buy("Honor gold");

        Until(() => MessageShows("You do not have enough honor.", toast: true), what: "the refusal");
        // Waiting 30 frames gives any late change time to show before the balances are checked.
        GameHost.Frames(30);
        Assert.Equal(10000, DataManager.Instance.m_RecvUserData.m_nGold);
        Assert.Equal(10000, Me.user.gold);
    }

    [Fact]
    public void FreeGacha_FromTheShop_ShowsWhatWasDrawn()
    {
        // The draw of two days ago is over its wait: the free draws start over.
        OpenShop();
        Cells().Single(c => c.m_Label_Value.text == "Free now").OnButton_Buy();

        Until(() => Panel<UIPanel_Gacha_Result>() != null && Panel<UIPanel_Gacha_Result>().m_Grid.GetComponentsInChildren<UIListItem_Item>().Any(), what: "the gacha result");
        Assert.Equal(1, DataManager.Instance.m_RecvUserData.m_nFreeGachaCount);
        // The lobby's free draw counts it as used.
        Assert.Equal("Free 0/1", UI.GetPanel<UIPanel_MainUI>().m_Label_FreeGacha_Count.text);
        // The drawn hero token is the only server item with a count. The client must list the same
        // code and count.
        var drawn = Assert.Single(Me.items, i => i.t > 0);
        Assert.Contains(DataManager.Instance.m_RecvItemData.m_List_HeroToken, t => t.m_nCode == drawn.c && t.m_nCount == drawn.t);
    }

    [Fact]
    public void InAppPurchase_Unpaid_ShowsTheFailure_AndGivesNothing()
    {
        OpenShop("OnButton_Diamond");
        Buy("Diamond pouch");

        // No test payment was set, so the store reports the purchase as failed.
        Until(() => MessageShows("The purchase was not completed."), what: "the failure message");
        GameHost.Frames(30);
        Assert.Equal(500, DataManager.Instance.m_RecvUserData.m_nCash);
        Assert.Equal(500, Me.user.dia);
        // A failed payment leaves no receipt on disk.
        Assert.False(File.Exists(ReceiptFile));
    }

    [Fact]
    public void InAppPurchase_Paid_TheServerChecksTheReceipt_AndGivesDiamonds()
    {
        using var store = RSA.Create(2048);
        Server.StoreKey = store;
        UnityPurchasing.SetTestPayment(SignedPayload(store, "GPA.0001"));
        OpenShop("OnButton_Diamond");
        Buy("Diamond pouch");

        // 500 diamonds plus the pouch's 300 gives 800. The receipt file is gone once the server
        // has accepted it.
        Until(() => DataManager.Instance.m_RecvUserData.m_nCash == 800, what: "the diamonds");
        Assert.Equal(800, Me.user.dia);
        Assert.False(File.Exists(ReceiptFile));
    }

    [Fact]
    public void InAppPurchase_WithAForgedReceipt_IsRefused_AndTheReceiptIsKept()
    {
        using var store = RSA.Create(2048);
        using var forger = RSA.Create(2048);
        Server.StoreKey = store;
        // The payload is signed by a different key than the one the server holds, so its signature
        // check fails.
        UnityPurchasing.SetTestPayment(SignedPayload(forger, "GPA.0002"));
        OpenShop("OnButton_Diamond");
        Buy("Diamond pouch");

        Until(() => MessageShows("The purchase could not be verified.", toast: true), what: "the refusal");
        Assert.Equal(500, DataManager.Instance.m_RecvUserData.m_nCash);
        Assert.Equal(500, Me.user.dia);
        // The receipt stays on disk after the refusal.
        Assert.True(File.Exists(ReceiptFile));
    }

    [Fact]
    public void InAppPurchase_InterruptedBeforeTheReply_IsRestoredOnTheNextShopVisit()
    {
        using var store = RSA.Create(2048);
        Server.StoreKey = store;
        ToLobby();
        // Writes the receipt as if the app had stopped between payment and reply. Its id matches
        // the payload's default product, purchase16.
        InAppPurchaser.Get().MakeReceipt(new InAppPurchaser.ReceiptSave { code = 610001, id = "purchase16", Receipt = SignedPayload(store, "GPA.0003") });

        Tap("UIPanel_MainUI", "OnButton_Shop");
        Until(() => MessageShows("An unfinished purchase was found. It will be restored."), what: "the restore offer");
        // Confirming the restore sends the saved receipt to the server. The server credits the
        // same 300 diamonds as a live purchase.
        Tap("UIPanel_Message", "OnButton_OK");

        Until(() => DataManager.Instance.m_RecvUserData.m_nCash == 800, what: "the restored diamonds");
        Assert.Equal(800, Me.user.dia);
        Assert.False(File.Exists(ReceiptFile));
    }

    [Fact]
    public void RewardedAd_ForTheGrownGold_IsWatched_AndTheGoldArrives()
    {
        ToLobby();
        Tap("UIPanel_MainUI", "OnButton_GetGrow_Gold");
        Until(() => Panel<UIPanel_Message_IAA>() != null, what: "the grown gold panel");
        Tap("UIPanel_Message_IAA", "OnButton_ViewAds");
        // An ad played, so no "no ads" toast.
        Assert.Null(Panel<UIPanel_ToastNotice>());

        // The ad boosts the grown 300 gold by commonInfo 901's 500 per mille.
        Until(() => MessageShows("You received 450 gold."), what: "the ad reward");
        // 300 grown gold plus 300 * 500 / 1000 = 150 bonus gives 450, so gold goes from 10000 to
        // 10450.
        Assert.Equal(10450, DataManager.Instance.m_RecvUserData.m_nGold);
        Assert.Equal(10450, Me.user.gold);
        // One ad has been watched, and the grown gold is emptied.
        Assert.Equal(1, Me.adv.vc);
        Assert.Equal(0, Me.grow.gold);
        // The next one waits commonInfo 904's 300 seconds.
        Assert.InRange(Me.adv.nt - GameServer.Server.Now(), 299, 300);
        // The client also treats the ad as unavailable until that time.
        Assert.False(DataManager.Instance.m_RecvUserData.CheckMain_AdsTime());
    }

    [Fact]
    public void GrownGold_Collected_WithoutAnAd()
    {
        ToLobby();
        Tap("UIPanel_MainUI", "OnButton_GetGrow_Gold");
        Until(() => Panel<UIPanel_Message_IAA>() != null, what: "the grown gold panel");
        Tap("UIPanel_Message_IAA", "OnButton_GetGrow_Gold");

        // Without an ad only the plain 300 is added, giving 10300, and the ad count stays 0.
        Until(() => DataManager.Instance.m_RecvUserData.m_nGold == 10300, what: "the grown gold");
        Assert.Equal(10300, Me.user.gold);
        Assert.Equal(0, Me.adv.vc);
    }
}

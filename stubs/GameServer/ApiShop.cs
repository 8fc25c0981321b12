// Stand-in for the game server's shop, gacha, in-app purchase, ads and production APIs.
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace GameServer;

public partial class Server
{
    public RSA StoreKey;
    readonly HashSet<string> usedOrders = new();
    static readonly string[] ShopTables = { "sShopInfo", "hShopInfo", "cShopInfo", "dShopInfo" };

    void RegisterShop()
    {
        apis["shop/info"] = r => new { limitbuy = r.P.limitbuy, limit = r.P.limit, dailydue = new object[0], dp = "" };
        apis["shop/buy"] = r =>
        {
            var p = r.P;
            var code = r.Long("scode");
            var row = ShopRow(code) ?? throw new ApiError(ErrNotFound, "goods " + code);
            CheckLimit(p, code, row);
            Pay(p, new[] { (PayType(row.GetValueOrDefault("paymentType")), (int)Tables.Long(row, "price")) });
            RecordBuy(p, code, row);
            var g = GiveGoods(p, code, row);
            return new { limitbuy = p.limitbuy, limit = p.limit, dailydue = new object[0], items = g.items, user = Prop(p) };
        };
        apis["shop/buyinapp"] = r =>
        {
            var p = r.P;
            var code = r.Long("scode");
            var row = ShopRow(code) ?? throw new ApiError(ErrNotFound, "goods " + code);
            var order = VerifyReceipt(r.Str("receipt"), r.Str("pid"), row);
            CheckLimit(p, code, row);
            RecordBuy(p, code, row);
            usedOrders.Add(order);
            var g = GiveGoods(p, code, row);
            return new { limitbuy = p.limitbuy, limit = p.limit, dailydue = new object[0], items = g.items, user = Prop(p) };
        };
        apis["shop/gacha"] = r =>
        {
            var p = r.P;
            var code = r.Long("gacode");
            var row = Tables.Row("gachaInfo", code) ?? throw new ApiError(ErrNotFound, "gacha " + code);
            if (row.GetValueOrDefault("paymentTpe") == "free")
            {
                if (p.freegacha.cl > Now() || FreeDraws(p).ct >= Math.Max(Tables.Int(row, "maxCount"), 1))
                    throw new ApiError(ErrState, "no free gacha");
                p.freegacha.ct++;
                p.freegacha.cl = Now() + (int)Tables.Longs(row, "cooldown").FirstOrDefault();
            }
            else
                Pay(p, new[] { (PayType(row.GetValueOrDefault("paymentTpe"), true), (int)Tables.Long(row, "price")) });
            Count(p, "gacha");
            var g = Draw(p, code);
            return new { rewards = g.rewards, user = Prop(p), items = g.items, equips = g.equips, freegacha = p.freegacha };
        };
        apis["game/viewad"] = r =>
        {
            var p = r.P;
            var type = r.Int("adtype");
            var g = new Grant();
            Collect(p);
            // The next ad of each kind waits commonInfo 904 (the lobby's) or 905 (mission and mail) seconds.
            if (Now() < type switch { 1 => p.adv.nt, 2 => p.adv.nt1, _ => p.adv.nt2 })
                throw new ApiError(ErrState, "ad not ready");
            switch (type)
            {
                case 1: p.adv.vc++; p.adv.nt = Now() + Param("commonInfo", 904, 0); Give(p, 101, p.grow.gold * (1000 + Param("commonInfo", 901, 0)) / 1000, g); p.grow.gold = 0; break;
                case 2: p.adv.vc1++; p.adv.nt1 = Now() + Param("commonInfo", 905, 0); Give(p, 101, Param("commonInfo", 903, 0), g); break;
                case 3: p.adv.vc2++; p.adv.nt2 = Now() + Param("commonInfo", 905, 0); Give(p, 101, Param("commonInfo", 903, 0), g); break;
                default: throw new ApiError(ErrBadRequest, "adtype");
            }
            Count(p, "ads");
            return new { adv = p.adv, rewards = g.items, user = Prop(p), grow = p.grow };
        };
        apis["user/getgrow"] = r =>
        {
            var p = r.P;
            Collect(p);
            // growtype 1 (InGameDefine.enum_GrowUpResource.Gold) collects the gold, any other the elixir.
            if (r.Int("growtype") == 1)
            {
                p.user.gold += p.grow.gold;
                p.grow.gold = 0;
            }
            else
            {
                p.user.elx += p.grow.elx;
                p.grow.elx = 0;
            }
            return new { grow = p.grow, user = Prop(p) };
        };
    }

    // The free draws (the free gachaInfo row's maxCount, as the client counts them) start over once the wait after the last is over.
    FreeGacha FreeDraws(Player p)
    {
        var row = Tables.Rows("gachaInfo").FirstOrDefault(x => x.GetValueOrDefault("paymentTpe") == "free");
        if (p.freegacha.ct >= Math.Max(Tables.Int(row, "maxCount"), 1) && p.freegacha.cl <= Now())
            p.freegacha.ct = 0;
        return p.freegacha;
    }

    Grant Draw(Player p, long gachaCode)
    {
        var row = Tables.Row("gachaInfo", gachaCode);
        var g = new Grant();
        var pool = row?.GetValueOrDefault("iconType") == "hero"
            ? Tables.Rows("heroInfo").Select(x => Tables.Long(x, "tokenCode")).Where(c => c != 0).Distinct().ToList()
            : Tables.Codes("equipInfo");
        for (int i = 0; i < Math.Max(Tables.Int(row, "maxCount"), 1) && pool.Count > 0; i++)
            Give(p, (int)pool[random.Next(pool.Count)], 1, g);
        return g;
    }

    void Collect(Player p)
    {
        var now = Now();
        if (p.grow.gdr == 0)
            p.grow.gdr = now;
        var hours = (now - p.grow.gdr) / 3600;
        if (hours <= 0)
            return;
        p.grow.gdr += hours * 3600;
        p.grow.gold = Math.Min(p.grow.gold + hours * p.grow.ggn, Math.Max(p.grow.gmx, p.grow.gold));
        p.grow.elx = Math.Min(p.grow.elx + hours * p.grow.egn, Math.Max(p.grow.emx, p.grow.elx));
    }

    static int PayType(string paymentType, bool cashIsDiamond = false) => paymentType switch
    {
        "gold" => 101,
        "diamond" => 103,
        "cash" when cashIsDiamond => 103,
        "honor" => 104,
        _ => throw new ApiError(ErrBadRequest, "paid with " + paymentType),
    };

    Dictionary<string, string> ShopRow(long code) => ShopTables.Select(t => Tables.Row(t, code)).FirstOrDefault(x => x != null);

    static void CheckLimit(Player p, long code, Dictionary<string, string> row)
    {
        var limit = Tables.Int(row, "limit");
        if (limit > 0 && (p.limit.FirstOrDefault(l => l.c == code)?.b ?? 0) >= limit)
            throw new ApiError(ErrState, "limit reached");
    }

    static void RecordBuy(Player p, long code, Dictionary<string, string> row)
    {
        var limit = Tables.Int(row, "limit");
        if (limit <= 0)
            return;
        var bought = p.limit.FirstOrDefault(l => l.c == code);
        if (bought == null)
            p.limit.Add(bought = new LimitShop { c = (int)code });
        bought.b++;
        if (bought.b >= limit && !p.limitbuy.Contains(code))
            p.limitbuy.Add(code);
    }

    Grant GiveGoods(Player p, long code, Dictionary<string, string> row)
    {
        var g = new Grant();
        var reward = Tables.Longs(row, "reward");
        for (int i = 0; i + 1 < reward.Count; i += 2)
            Give(p, (int)reward[i], (int)reward[i + 1], g);
        return g;
    }

    string VerifyReceipt(string receipt, string pid, Dictionary<string, string> row)
    {
        if (StoreKey == null)
            throw new ApiError(ErrPurchase, "receipts cannot be verified");
        try
        {
            var payload = JObject.Parse(receipt);
            var json = (string)payload["json"];
            var signature = Convert.FromBase64String((string)payload["signature"]);
            if (!StoreKey.VerifyData(Encoding.UTF8.GetBytes(json), signature, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1))
                throw new ApiError(ErrPurchase, "bad signature");
            var purchase = JObject.Parse(json);
            var product = (string)purchase["productId"];
            var order = (string)purchase["orderId"];
            if (product != pid || (product != row.GetValueOrDefault("gpProductID") && product != row.GetValueOrDefault("iosProductID")))
                throw new ApiError(ErrPurchase, "wrong product");
            if (string.IsNullOrEmpty(order) || usedOrders.Contains(order) || (int?)purchase["purchaseState"] != 0)
                throw new ApiError(ErrPurchase, "order not paid or used");
            return order;
        }
        catch (Exception e) when (e is not ApiError)
        {
            throw new ApiError(ErrPurchase, "bad receipt");
        }
    }
}

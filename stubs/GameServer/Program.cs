// Stand-in for the game server: HTTP API and the TCP match/relay server on 127.0.0.1, player state in memory.
using Newtonsoft.Json;

namespace GameServer;

public static class Program
{
    public static void Main(string[] args)
    {
        int port = 8000, tcpPort = 0;
        string start = null, tables = null, storeKey = null, alert = null;
        bool quiet = false;
        double aiWait = 10;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--port": port = int.Parse(args[++i]); break;
                case "--tcp-port": tcpPort = int.Parse(args[++i]); break;
                case "--start": start = args[++i]; break;
                case "--tables": tables = args[++i]; break;
                case "--quiet": quiet = true; break;
                case "--store-key": storeKey = args[++i]; break;
                case "--alert": alert = args[++i]; break;
                case "--ai-wait": aiWait = double.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture); break;
            }
        }
        var server = new Server(start, tables) { Quiet = quiet, AiWait = aiWait, Alert = alert };
        if (storeKey != null)
        {
            server.StoreKey = System.Security.Cryptography.RSA.Create();
            server.StoreKey.ImportFromPem(File.ReadAllText(storeKey));
        }
        server.Start(port, tcpPort == 0 ? port + 1 : tcpPort);
        Console.WriteLine($"game server on http://127.0.0.1:{server.HttpPort}/ match/relay on 127.0.0.1:{server.TcpPort}");
        Thread.Sleep(Timeout.Infinite);
    }
}

public partial class Server
{
    readonly string startJson;
    public readonly Tables Tables;
    readonly string tablesDir, languageDir;
    readonly Dictionary<string, Player> byPid = new();
    readonly Dictionary<string, Player> bySid = new();
    readonly Dictionary<int, Player> byUid = new();
    readonly Dictionary<int, Guild> guilds = new();
    readonly Random random = new();
    int nextUid = 1, nextGuild = 1;

    public Server(string startFile = null, string tablesDir = null)
    {
        startFile ??= Path.Combine(AppContext.BaseDirectory, "start.json");
        startJson = File.ReadAllText(startFile);
        this.tablesDir = tablesDir ??= FindTables();
        languageDir = tablesDir == null ? null : Path.GetFullPath(Path.Combine(tablesDir, "..", "..", "StreamingAssets"));
        Tables = new Tables(tablesDir);
        RegisterGame();
        RegisterStage();
        RegisterHero();
        RegisterShop();
        RegisterSocial();
        RegisterGuild();
        RegisterExplore();
    }

    static string FindTables()
    {
        for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
        {
            var t = Path.Combine(d.FullName, "src", "Resources", "Table");
            if (Directory.Exists(t))
                return t;
        }
        return null;
    }

    public void Start(int port, int tcpPort)
    {
        StartHttp(port);
        StartRelay(tcpPort);
    }

    public void Stop()
    {
        running = false;
        listener?.Stop();
        relayListener?.Stop();
    }

    Player NewPlayer(string pid, int ptype)
    {
        var p = JsonConvert.DeserializeObject<Player>(startJson);
        p.pid = pid;
        p.ptype = ptype;
        p.user.uid = nextUid++;
        p.user.id = pid;
        if (p.user.name == "" && p.tutorial >= 100)
            p.user.name = "Player" + p.user.uid;
        OpenFirstStage(p);
        if (!p.ptypes.Contains(ptype))
            p.ptypes.Add(ptype);
        foreach (var e in p.equips)
            e.q = p.nextEquip++;
        foreach (var m in p.mailbox)
            m.i = p.nextMail++;
        byPid[ptype + ":" + pid] = p;
        byUid[p.user.uid] = p;
        return p;
    }

    string NewSession(Player p)
    {
        if (p.sid != "")
            bySid.Remove(p.sid);
        p.sid = Guid.NewGuid().ToString("N");
        p.seen = Now();
        bySid[p.sid] = p;
        return p.sid;
    }

    static ref int Currency(Player p, int type)
    {
        switch (type)
        {
            case 101: return ref p.user.gold;
            case 102: return ref p.user.elx;
            case 103: return ref p.user.dia;
            case 104: return ref p.user.hnr;
            case 105: return ref p.user.ess;
        }
        throw new ApiError(ErrBadRequest, "fee type " + type);
    }

    static int LackCode(int type) => type switch { 101 => ErrGold, 102 => ErrElixir, 103 => ErrDia, 104 => ErrHonor, 105 => ErrEssence, _ => ErrItem };

    static bool IsCurrency(int type) => type is >= 101 and <= 105;

    void Pay(Player p, IEnumerable<(int t, int v)> fees)
    {
        var list = fees.Where(f => f.v > 0).ToList();
        foreach (var (t, v) in list)
            if ((IsCurrency(t) ? Currency(p, t) : ItemCount(p, t)) < v)
                throw new ApiError(LackCode(t), "not enough");
        foreach (var (t, v) in list)
        {
            if (IsCurrency(t)) Currency(p, t) -= v;
            else AddItem(p, t, -v);
        }
    }

    static int ItemCount(Player p, int code) => p.items.FirstOrDefault(i => i.c == code)?.t ?? 0;

    static ItemInfo AddItem(Player p, int code, int count)
    {
        var item = p.items.FirstOrDefault(i => i.c == code);
        if (item == null)
            p.items.Add(item = new ItemInfo { c = code });
        item.t += count;
        if (item.t < 0)
            throw new ApiError(ErrItem, "not enough items");
        return item;
    }

    EquipInfo AddEquip(Player p, int code)
    {
        var e = new EquipInfo { q = p.nextEquip++, c = code, b = 100 };
        p.equips.Add(e);
        return e;
    }

    void AddExp(Player p, int exp)
    {
        p.user.exp += exp;
        while (true)
        {
            var row = Tables.Row("playerExpInfo", p.user.lv);
            var need = Tables.Long(row, "exp");
            if (row == null || need <= 0 || p.user.exp < need || Tables.Row("playerExpInfo", p.user.lv + 1) == null)
                break;
            p.user.exp -= (int)need;
            p.user.lv++;
        }
    }

    HeroInfo Hero(Player p, long code) => p.heroes.FirstOrDefault(h => h.c == code) ?? throw new ApiError(ErrNotFound, "hero " + code);
    EquipInfo Equip(Player p, long id) => p.equips.FirstOrDefault(e => e.q == id) ?? throw new ApiError(ErrNotFound, "equip " + id);
    DeckInfo Deck(Player p, int id) => p.decks.FirstOrDefault(d => d.did == id) ?? throw new ApiError(ErrNotFound, "deck " + id);

    // A code/param table's value (commonInfo, makingInfo, equipCommonInfo), or the client's own default where the row is missing.
    int Param(string table, int code, int def) => Tables.Row(table, code) is { } row ? Tables.Int(row, "param") : def;

    static object Prop(Player p) => new { gold = p.user.gold, elx = p.user.elx, dia = p.user.dia, hnr = p.user.hnr, ess = p.user.ess };

    static bool HasEquipOn(HeroInfo h, int q) => h.e1 == q || h.e2 == q || h.e3 == q || h.e4 == q;

    static int Slot(HeroInfo h, int slot) => slot switch { 1 => h.e1, 2 => h.e2, 3 => h.e3, 4 => h.e4, _ => throw new ApiError(ErrBadRequest, "slot") };

    static void SetSlot(HeroInfo h, int slot, int q)
    {
        switch (slot)
        {
            case 1: h.e1 = q; break;
            case 2: h.e2 = q; break;
            case 3: h.e3 = q; break;
            case 4: h.e4 = q; break;
            default: throw new ApiError(ErrBadRequest, "slot");
        }
    }

    List<EquipInfo> CheckEquips(Player p, IEnumerable<long> ids)
    {
        var list = ids.Distinct().Select(id => Equip(p, id)).ToList();
        if (list.Any(e => p.heroes.Any(h => HasEquipOn(h, e.q))))
            throw new ApiError(ErrState, "equipped");
        return list;
    }

    void RemoveEquips(Player p, IEnumerable<long> ids)
    {
        foreach (var e in CheckEquips(p, ids))
            p.equips.Remove(e);
    }
}

public class Grant
{
    public List<ItemInfo> items = new();
    public List<EquipInfo> equips = new();
    public List<ItemInfo> rewards = new();
    public List<int> units = new();
    public HeroInfo hero;
}

public partial class Server
{
    void Give(Player p, int code, int count, Grant g)
    {
        if (code == 0 || count == 0)
            return;
        g.rewards.Add(new ItemInfo { c = code, t = count });
        if (IsCurrency(code))
            Currency(p, code) += count;
        else if (Tables.Row("equipInfo", code) != null)
            for (int i = 0; i < count; i++)
                g.equips.Add(AddEquip(p, code));
        else if (Tables.Row("heroInfo", code) != null)
        {
            if (p.heroes.All(h => h.c != code))
                p.heroes.Add(g.hero = new HeroInfo { c = code });
        }
        else if (Tables.Row("unitInfo", code) != null)
        {
            if (!p.units.Contains(code))
                p.units.Add(code);
            g.units.Add(code);
        }
        else
        {
            var item = AddItem(p, code, count);
            if (!g.items.Contains(item))
                g.items.Add(item);
        }
    }
}

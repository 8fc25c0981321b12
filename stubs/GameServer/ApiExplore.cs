// Stand-in for the game server's explore and supply APIs: timers on the server clock, rewards from the tables.
namespace GameServer;

public partial class Server
{
    public int SupplyTime = 3600;
    public int? ExploreTime;

    void RegisterExplore()
    {
        apis["explore/get"] = r => new { explores = Explores(r.P) };
        apis["explore/go"] = r =>
        {
            var p = r.P;
            var ch = r.Int("chapter");
            var heroes = r.Longs("heroes").Select(h => (int)h).ToList();
            if (!p.cs.Contains(ch) || p.explores.Any(e => e.ch == ch))
                throw new ApiError(ErrState, "chapter");
            if (heroes.Count == 0 || heroes.Any(h => p.heroes.All(x => x.c != h) || p.explores.Any(e => e.hrs.Contains(h))))
                throw new ApiError(ErrState, "heroes");
            var e = new ExploreInfo { ch = ch, hrs = heroes, st = Now(), et = Now() + (ExploreTime ?? (int)Tables.Long(Tables.Row("chapterInfo", ch), "exploreTime")) };
            p.explores.Add(e);
            return new { explore = e };
        };
        apis["explore/cancel"] = r =>
        {
            var e = Exploring(r.P, r.Int("chapter"));
            r.P.explores.Remove(e);
            return new { explore = new ExploreInfo { ch = e.ch } };
        };
        apis["explore/complete"] = r =>
        {
            var p = r.P;
            var e = Exploring(p, r.Int("chapter"));
            if (e.et > Now())
                throw new ApiError(ErrState, "explore not done");
            p.explores.Remove(e);
            var row = Tables.Row("chapterInfo", e.ch);
            var g = new Grant();
            Give(p, 101, (int)Tables.Long(row, "exploreGold") * e.hrs.Count, g);
            var sets = Tables.Longs(row, "exploreRewardSet");
            if (sets.Count > 0)
                Give(p, (int)Pick(sets, Tables.Longs(row, "exploreRewardSetRatio3")), 1, g);
            Count(p, "explore");
            return new { user = Prop(p), equips = g.equips, explore = new ExploreInfo { ch = e.ch } };
        };

        apis["supply/get"] = r => new { slots = Slots(r.P.slots) };
        apis["supply/request"] = r =>
        {
            var p = r.P;
            var slot = SupplyOf(p, r.Int("slot"));
            if (slot.r != 0)
                throw new ApiError(ErrState, "slot busy");
            Pay(p, r.Fees());
            var codes = Tables.Codes("gachaInfo");
            slot.r = codes.Count == 0 ? 1 : (int)codes[random.Next(codes.Count)];
            slot.d = Now() + SupplyTime;
            return new { slot = Slots(new[] { slot }), items = p.items, user = Prop(p) };
        };
        apis["supply/extend"] = r =>
        {
            var p = r.P;
            var s = r.Int("slot");
            if (s <= 0 || p.slots.Any(x => x.s == s))
                throw new ApiError(ErrState, "slot exists");
            Pay(p, r.Fees());
            var slot = new SupplySlot { s = s };
            p.slots.Add(slot);
            return new { slot = Slots(new[] { slot }), user = Prop(p) };
        };
        apis["supply/complete"] = r =>
        {
            var p = r.P;
            var slot = SupplyOf(p, r.Int("slot"));
            if (slot.r == 0)
                throw new ApiError(ErrState, "slot empty");
            var fees = r.Fees();
            if (slot.d > Now())
            {
                if (fees.Count == 0)
                    throw new ApiError(ErrState, "supply not done");
                Pay(p, fees);
            }
            var g = slot.t == 0 ? Draw(p, slot.r) : new Grant();
            var heroes = Tables.Codes("heroInfo").Where(c => p.heroes.All(h => h.c != c)).ToList();
            if (slot.t != 0 && heroes.Count > 0)
                Give(p, (int)heroes[random.Next(heroes.Count)], 1, g);
            slot.r = 0;
            slot.d = 0;
            Count(p, "supply");
            return new { slot = Slots(new[] { slot }), items = g.items, equips = g.equips, hero = g.hero ?? new HeroInfo() };
        };
    }

    List<ExploreInfo> Explores(Player p)
    {
        var chapters = Tables.Codes("chapterInfo").Select(c => (int)c).ToList();
        if (chapters.Count == 0)
            chapters = p.cs.OrderBy(c => c).ToList();
        return chapters.Select(c => p.explores.FirstOrDefault(e => e.ch == c) ?? new ExploreInfo { ch = c }).ToList();
    }

    static ExploreInfo Exploring(Player p, int ch) => p.explores.FirstOrDefault(e => e.ch == ch) ?? throw new ApiError(ErrNotFound, "explore");

    static SupplySlot SupplyOf(Player p, int s) => p.slots.FirstOrDefault(x => x.s == s) ?? throw new ApiError(ErrNotFound, "slot");

    static List<SupplySlot> Slots(IEnumerable<SupplySlot> slots) =>
        slots.Select(x => new SupplySlot { s = x.s, t = x.t, r = x.r, d = x.r == 0 ? 0 : Math.Max(0, x.d - Now()) }).ToList();
}

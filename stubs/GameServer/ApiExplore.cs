// Stand-in for the game server's explore and supply APIs: timers on the server clock, rewards from the tables.
namespace GameServer;

public partial class Server
{
    public int? SupplyTime;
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
            // UIPanel_Explore's time: the chapter's exploreTime divided by the team's power, where that is at least 1.
            var power = heroes.Sum(h => HeroPower(p, p.heroes.First(x => x.c == h)));
            var time = Tables.Long(Tables.Row("chapterInfo", ch), "exploreTime");
            var e = new ExploreInfo { ch = ch, hrs = heroes, st = Now(), et = Now() + (ExploreTime ?? (int)(power >= 1 ? time / power : time)) };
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
            // The prices UIPanel_Supply (hero slot: ticket 202, makingInfo 3 and 4) and UIListItem_Supply (makingInfo 1) show.
            var fees = slot.t == 1 ? new[] { (202, 1), (101, Param("makingInfo", 3, 10000)), (102, Param("makingInfo", 4, 10000)) } : new[] { (101, Param("makingInfo", 1, 1000)) };
            Pay(p, fees);
            // The reward: a row of heroListInfo (hero slot) or normalListInfo by its chance, or any gachaInfo draw without rows.
            var list = Tables.Rows(slot.t == 1 ? "heroListInfo" : "normalListInfo");
            var codes = list.Count > 0 ? list.Select(x => Tables.Long(x, "reward")).ToList() : Tables.Codes("gachaInfo");
            slot.r = codes.Count == 0 ? 1 : (int)Pick(codes, list.Select(x => Tables.Long(x, "chance")).ToList());
            // RecvSupplyInfo times the slot by the duration of its reward's row.
            var row = list.FirstOrDefault(x => Tables.Long(x, "reward") == slot.r);
            slot.d = Now() + (SupplyTime ?? (row == null ? 3600 : Tables.Int(row, "duration")));
            return new { slot = Slots(new[] { slot }), items = p.items, user = Prop(p) };
        };
        apis["supply/extend"] = r =>
        {
            var p = r.P;
            var s = r.Int("slot");
            if (s <= 0 || p.slots.Any(x => x.s == s))
                throw new ApiError(ErrState, "slot exists");
            // UIListItem_Supply's price for a new slot: makingInfo 14 for slot 3, else 9.
            Pay(p, new[] { (103, Param("makingInfo", s == 3 ? 14 : 9, 50)) });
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
            var early = slot.d > Now();
            if (early)
            {
                // Finishing early costs makingInfo 6 (7 for the hero slot) fast tickets (203).
                if (r.Fees().Count == 0)
                    throw new ApiError(ErrState, "supply not done");
                Pay(p, new[] { (203, Param("makingInfo", slot.t == 1 ? 7 : 6, slot.t == 1 ? 10 : 1)) });
            }
            var g = slot.t == 0 ? Draw(p, slot.r) : new Grant();
            var heroes = Tables.Codes("heroInfo").Where(c => p.heroes.All(h => h.c != c)).ToList();
            if (slot.t != 0 && heroes.Count > 0)
                Give(p, (int)heroes[random.Next(heroes.Count)], 1, g);
            slot.r = 0;
            slot.d = 0;
            Count(p, "supply");
            // The items whose counts changed: those gained and the fast ticket spent, each with its new total.
            var items = g.items.Union(p.items.Where(i => early && i.c == 203)).ToList();
            return new { slot = Slots(new[] { slot }), items, equips = g.equips, hero = g.hero ?? new HeroInfo() };
        };
    }

    List<ExploreInfo> Explores(Player p)
    {
        // The chapters the player has opened, in order: the client's explore view shows explore i in chapter i + 1's slot.
        return p.cs.OrderBy(c => c).Select(c => p.explores.FirstOrDefault(e => e.ch == c) ?? new ExploreInfo { ch = c }).ToList();
    }

    // RecvHeroInfo.GetHeroPower: 1.15 to the hero's enhanced, times 1 plus each worn equip's grade coefficient times (1 + 0.2 level).
    double HeroPower(Player p, HeroInfo h)
    {
        float[] coeffs = { 0.18f, 0.25f, 0.3f, 0.35f };
        var equips = new[] { h.e1, h.e2, h.e3, h.e4 }.Select(q => p.equips.FirstOrDefault(e => e.q == q)).Where(e => e != null);
        var grades = equips.Select(e => (e, grade: Tables.Int(Tables.Row("equipInfo", e.c), "grade"))).Where(x => x.grade >= 1 && x.grade <= 4);
        return Math.Pow(1.15, Tables.Int(Tables.Row("heroInfo", h.c), "enhanced")) * (1 + grades.Sum(x => coeffs[x.grade - 1] * (1 + 0.2 * x.e.a)));
    }

    static ExploreInfo Exploring(Player p, int ch) => p.explores.FirstOrDefault(e => e.ch == ch) ?? throw new ApiError(ErrNotFound, "explore");

    static SupplySlot SupplyOf(Player p, int s) => p.slots.FirstOrDefault(x => x.s == s) ?? throw new ApiError(ErrNotFound, "slot");

    static List<SupplySlot> Slots(IEnumerable<SupplySlot> slots) =>
        slots.Select(x => new SupplySlot { s = x.s, t = x.t, r = x.r, d = x.r == 0 ? 0 : Math.Max(0, x.d - Now()) }).ToList();
}

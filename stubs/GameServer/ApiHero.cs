// Stand-in for the game server's collection APIs: hero/*, equip/*, unit/*, deck/*.
namespace GameServer;

public partial class Server
{
    void RegisterHero()
    {
        apis["hero/get"] = r => new { heroes = r.Id == null ? r.P.heroes : r.P.heroes.Where(h => h.c.ToString() == r.Id).ToList() };
        apis["hero/add"] = r =>
        {
            var code = r.Long("code");
            var hero = r.P.heroes.FirstOrDefault(h => h.c == code);
            if (hero == null)
                r.P.heroes.Add(hero = new HeroInfo { c = code });
            return new { hero, equip = new object[0] };
        };
        apis["hero/setequip"] = r =>
        {
            var p = r.P;
            var hero = Hero(p, r.Long("code"));
            var e = Equip(p, r.Long("eqid"));
            foreach (var h in p.heroes)
                for (int s = 1; s <= 4; s++)
                    if (Slot(h, s) == e.q)
                        SetSlot(h, s, 0);
            SetSlot(hero, r.Int("slot"), e.q);
            return new { hero, equip = new[] { e } };
        };
        apis["hero/unequip"] = r =>
        {
            var hero = Hero(r.P, r.Long("code"));
            SetSlot(hero, r.Int("slot"), 0);
            return new { hero, equip = new object[0] };
        };
        apis["hero/settalent"] = r =>
        {
            var hero = Hero(r.P, r.Long("code"));
            var tcode = r.Long("tcode");
            var row = Tables.Row("heroInfo", hero.c);
            // A passive skill of the hero (UIPanel_ChangeTemper, for commonInfo 31 gold and 32 elixir) or a talent of its
            // talentSetInfo row (UIPanel_HeroTemper_Upgrade, paid in talent points).
            if (Tables.Longs(row, "passiveSkill").Contains(tcode))
                Pay(r.P, new[] { (101, Param("commonInfo", 31, 500)), (102, Param("commonInfo", 32, 500)) });
            else if (!Tables.Longs(Tables.Row("talentSetInfo", Tables.Long(row, "baseHeroCode")), "talent").Contains(tcode))
                throw new ApiError(ErrBadRequest, "talent " + tcode);
            hero.t = (int)tcode;
            return new { hero, user = Prop(r.P) };
        };
        apis["hero/upgrade"] = r =>
        {
            var p = r.P;
            var hero = Hero(p, r.Long("code"));
            var row = Tables.Row("heroInfo", hero.c);
            var next = Tables.Rows("heroInfo").FirstOrDefault(x => Tables.Long(x, "prtHeroCode") == Tables.Long(row, "prtHeroCode") && Tables.Int(x, "enhanced") == Tables.Int(row, "enhanced") + 1);
            if (row == null || next == null)
                throw new ApiError(ErrState, "no next grade");
            var token = (int)Tables.Long(row, "tokenCode");
            var fees = new List<(int, int)> { (101, (int)Tables.Long(row, "enhanceGold")), (102, (int)Tables.Long(row, "enhanceElixir")), (105, r.Int("essence")) };
            if (token != 0)
                fees.Add((token, r.Int("token")));
            Pay(p, fees);
            Count(p, "heroUpgrade");
            var old = hero.c;
            hero.c = Tables.Long(next, "code");
            foreach (var d in p.decks)
                for (int i = 0; i < d.hs.Count; i++)
                    if (d.hs[i] == old)
                        d.hs[i] = hero.c;
            return new { hero, items = p.items.Where(i => i.c == token).ToList(), decks = p.decks, user = Prop(p) };
        };
        apis["hero/exchange"] = r =>
        {
            var p = r.P;
            var tk = (int)r.Long("tkcode");
            var count = r.Int("token");
            Pay(p, new[] { (tk, count) });
            var ratio = Tables.Rows("heroInfo").Where(x => Tables.Long(x, "tokenCode") == tk).Select(x => Tables.Int(x, "essenceRatio")).FirstOrDefault();
            p.user.ess += count * Math.Max(ratio, 1);
            return new { items = p.items.Where(i => i.c == tk).ToList(), user = Prop(p) };
        };
        apis["hero/makehero"] = r =>
        {
            var p = r.P;
            var tk = (int)r.Long("tkcode");
            var row = Tables.Rows("heroInfo").Where(x => Tables.Long(x, "tokenCode") == tk).OrderBy(x => Tables.Int(x, "enhanced")).FirstOrDefault()
                ?? throw new ApiError(ErrNotFound, "no hero for token");
            var code = Tables.Long(row, "code");
            if (p.heroes.Any(h => Tables.Long(Tables.Row("heroInfo", h.c), "prtHeroCode") == Tables.Long(row, "prtHeroCode")))
                throw new ApiError(ErrState, "hero owned");
            Pay(p, new[] { (tk, Math.Max(r.Int("token"), Tables.Int(row, "tokenAmount"))) });
            var hero = new HeroInfo { c = code };
            p.heroes.Add(hero);
            return new { items = p.items.Where(i => i.c == tk).ToList(), hero, equips = new object[0] };
        };

        apis["equip/get"] = r => new { equips = r.P.equips };
        apis["equip/adds"] = r => new { equips = r.Longs("eqcodes").Select(c => AddEquip(r.P, (int)c)).ToList() };
        apis["equip/upgrade"] = r =>
        {
            var p = r.P;
            var e = Equip(p, r.Long("eqid"));
            var mats = r.Longs("mateqids");
            if (mats.Contains(e.q))
                throw new ApiError(ErrBadRequest, "self as material");
            var used = CheckEquips(p, mats);
            var gain = used.Sum(m => (int)Math.Max(Tables.Long(Tables.Row("equipInfo", m.c), "exp"), 1) + m.e);
            // The price UIPanel_HeroEquipLevelUP shows: per material, (exp + its exp / 2) times equipCommonInfo 3 (gold) and 4 (elixir).
            var exps = used.Select(m => Tables.Long(Tables.Row("equipInfo", m.c), "exp") + m.e / 2).ToList();
            Pay(p, new[] { (101, exps.Sum(x => (int)(Param("equipCommonInfo", 3, 100) * x))), (102, exps.Sum(x => (int)(Param("equipCommonInfo", 4, 50) * x))) });
            RemoveEquips(p, mats);
            e.e += gain * Math.Max(r.Int("hottime"), 1);
            var table = Tables.Row("equipInfo", e.c)?.GetValueOrDefault("expTable") ?? "";
            while (true)
            {
                var need = Tables.Long(Tables.Row("equipExpInfo", e.a + 1), table == "" ? "eTable1" : table);
                if (need <= 0 || e.e < need)
                    break;
                e.e -= (int)need;
                e.a++;
            }
            Count(p, "equipUpgrade");
            return new { equip = new[] { e }, removed = mats, user = Prop(p) };
        };
        apis["equip/enhance"] = r =>
        {
            var p = r.P;
            var e = Equip(p, r.Long("eqid"));
            var mats = r.Longs("mateqids");
            if (mats.Contains(e.q))
                throw new ApiError(ErrBadRequest, "self as material");
            // UIPanel_HeroEquipEnchant confirms a fixed 1000 gold.
            Pay(p, new[] { (101, 1000) });
            RemoveEquips(p, mats);
            e.b += 10 * mats.Count;
            return OkAlt(new { equip = new[] { e }, removed = mats, items = new object[0], user = Prop(p) });
        };
        apis["equip/sell"] = r =>
        {
            var p = r.P;
            var ids = r.Longs("eqids");
            var rows = ids.Select(id => Tables.Row("equipInfo", Equip(p, id).c)).ToList();
            RemoveEquips(p, ids);
            p.user.gold += rows.Sum(x => (int)Tables.Long(x, "sellGold"));
            p.user.elx += rows.Sum(x => (int)Tables.Long(x, "sellElixir"));
            return new { removed = ids, user = Prop(p) };
        };
        apis["equip/disassemble"] = r =>
        {
            var p = r.P;
            var ids = r.Longs("eqids");
            var reduce = ids.SelectMany(id => Tables.Longs(Tables.Row("equipInfo", Equip(p, id).c), "reduce")).ToList();
            RemoveEquips(p, ids);
            var g = new Grant();
            for (int i = 0; i + 1 < reduce.Count; i += 2)
                Give(p, (int)reduce[i], (int)reduce[i + 1], g);
            return OkAlt(new { removed = ids, newitems = g.rewards, items = g.items });
        };

        apis["unit/get"] = r => new { units = r.P.units, unitupg = UnitUpgs(r.P.unitupg) };
        apis["unit/add"] = r =>
        {
            var code = (int)r.Long("code");
            if (!r.P.units.Contains(code))
                r.P.units.Add(code);
            return new { unit = code };
        };
        apis["unit/startupgrade"] = r =>
        {
            var p = r.P;
            var code = (int)r.Long("code");
            if (!p.units.Contains(code) || p.unitupg.Any(u => u.c == code))
                throw new ApiError(ErrState, "unit");
            var row = Tables.Row("unitInfo", code);
            var next = NextUnit(code);
            if (next == 0)
                throw new ApiError(ErrState, "no next unit");
            Pay(p, new[] { (101, (int)Tables.Long(row, "upgGold")), (102, (int)Tables.Long(row, "upgElixir")) });
            var upg = new UnitUpgrade { c = code, n = next, r = Now() + (int)Tables.Long(row, "upgTime") };
            p.unitupg.Add(upg);
            return new { unitupg = UnitUpgs(new[] { upg })[0], user = Prop(p) };
        };
        apis["unit/completeupgrade"] = r =>
        {
            var p = r.P;
            var code = (int)r.Long("code");
            if (!p.units.Contains(code))
                throw new ApiError(ErrNotFound, "unit");
            var upg = p.unitupg.FirstOrDefault(u => u.c == code);
            var next = upg?.n ?? NextUnit(code);
            if (next == 0)
                throw new ApiError(ErrState, "no next unit");
            if (r.Body["fee"] != null)
            {
                // The diamond finish UIPanel_UnitUpgrade shows: upgInstDia, scaled by the time left of upgTime.
                var row = Tables.Row("unitInfo", code);
                var time = Tables.Long(row, "upgTime");
                var left = upg == null ? time : upg.r - Now();
                var fees = new List<(int, int)> { (103, time <= 0 || left <= 0 ? 0 : (int)Math.Ceiling(Tables.Long(row, "upgInstDia") * (double)left / time)) };
                if (upg == null)
                {
                    fees.Add((101, (int)Tables.Long(row, "upgGold")));
                    fees.Add((102, (int)Tables.Long(row, "upgElixir")));
                }
                Pay(p, fees);
            }
            else if (upg == null || upg.r > Now())
                throw new ApiError(ErrState, "upgrade not done");
            Count(p, "unitUpgrade");
            p.unitupg.Remove(upg);
            p.units[p.units.IndexOf(code)] = next;
            foreach (var d in p.decks)
                for (int i = 0; i < d.us.Count; i += 2)
                    if (d.us[i] == code)
                        d.us[i] = next;
            return new { oldunit = (long)code, newunit = (long)next, decks = p.decks, user = Prop(p) };
        };

        apis["deck/get"] = r => new { decks = r.Id == null ? r.P.decks : r.P.decks.Where(d => d.did.ToString() == r.Id).ToList() };
        apis["deck/setdeck"] = r =>
        {
            var d = Deck(r.P, r.Int("deckid"));
            if (r.Str("name") != "")
                d.name = r.Str("name");
            var hs = Owned(r.P, r.Longs("heroes"), true);
            d.us = Owned(r.P, r.Longs("units"), false);
            d.hs = hs;
            return new { deck = d, user = Prop(r.P) };
        };
        apis["deck/add"] = r =>
        {
            var p = r.P;
            // The price UI_DeckInfo shows for the page after the last deck: commonInfo 53 + the new deck's index (its slot).
            var d = new DeckInfo { did = p.decks.Count == 0 ? 1 : p.decks.Max(x => x.did) + 1, name = r.Str("name"), hs = Owned(p, r.Longs("heroes"), true), us = Owned(p, r.Longs("units"), false) };
            Pay(p, new[] { (101, Param("commonInfo", 53 + p.decks.Count, 1000)) });
            p.decks.Add(d);
            return new { deck = d, user = Prop(p) };
        };
        apis["deck/setheroes"] = r =>
        {
            var d = Deck(r.P, r.Int("deckid"));
            d.hs = Owned(r.P, r.Longs("heroes"), true);
            return new { deck = d, user = Prop(r.P) };
        };
        apis["deck/setunits"] = r =>
        {
            var d = Deck(r.P, r.Int("deckid"));
            d.us = Owned(r.P, r.Longs("units"), false);
            return new { deck = d, user = Prop(r.P) };
        };
        apis["deck/setname"] = r =>
        {
            var d = Deck(r.P, r.Int("deckid"));
            d.name = r.Str("name");
            return new { deck = d, user = Prop(r.P) };
        };
        apis["deck/setrtid"] = r =>
        {
            var d = Deck(r.P, r.Int("deckid"));
            d.rt = r.Long("rtid");
            return new { deck = d, user = Prop(r.P) };
        };
    }

    // Heroes are plain codes; units are code/count pairs, so only each pair's code is a unit.
    static List<long> Owned(Player p, List<long> codes, bool heroes)
    {
        foreach (var c in codes.Where((_, i) => heroes || i % 2 == 0))
            if (c != 0 && (heroes ? p.heroes.All(h => h.c != c) : !p.units.Contains((int)c)))
                throw new ApiError(ErrNotFound, (heroes ? "hero " : "unit ") + c);
        return codes;
    }

    static List<UnitUpgrade> UnitUpgs(IEnumerable<UnitUpgrade> list) => list.Select(u => new UnitUpgrade { c = u.c, n = u.n, r = Math.Max(0, u.r - Now()) }).ToList();

    int NextUnit(int code)
    {
        var row = Tables.Row("unitInfo", code);
        var next = Tables.Rows("unitInfo").FirstOrDefault(x => Tables.Long(x, "baseUnitCode") == Tables.Long(row, "baseUnitCode") && Tables.Int(x, "upgraded") == Tables.Int(row, "upgraded") + 1);
        return row == null || next == null ? 0 : Tables.Int(next, "code");
    }
}

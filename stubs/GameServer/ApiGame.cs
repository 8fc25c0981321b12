// Stand-in for the game server's account and user APIs: game/*, user/*, debug/usermod, item/*, inven/*, rtable/rune.
namespace GameServer;

public partial class Server
{
    public string Coupon = "WELCOME";
    public string Alert;
    public string Maintenance;
    readonly int started = Now();

    void RegisterGame()
    {
        apis["game/metainfo"] = r => new
        {
            resver = ResourceVersion, status = Maintenance == null ? 0 : 10, message = Maintenance ?? "", json = new { kr = Maintenance ?? "", jp = Maintenance ?? "", en = Maintenance ?? "" },
            url = "", cdn = "http://" + r.Host, purity = Purity()
        };
        apis["game/newlogin"] = r =>
        {
            var ptype = r.Int("ptype");
            var pid = r.Str("pid");
            if (pid == "")
                pid = Guid.NewGuid().ToString("N");
            if (!byPid.TryGetValue(ptype + ":" + pid, out var p))
                p = NewPlayer(pid, ptype);
            return LoginReply(p, r);
        };
        apis["game/login"] = r =>
        {
            if (!byPid.TryGetValue(r.Int("logintype") + ":" + r.Str("loginid"), out var p))
                throw new ApiError(ErrNotFound, "no account");
            return LoginReply(p, r);
        };
        apis["game/notice"] = r => new { notice = new { img = "", str = "" } };
        apis["game/newenter"] = r => new { status = r.P.tutorial };
        apis["game/enter"] = r => null;
        apis["game/getall"] = r =>
        {
            var p = r.P;
            Collect(p);
            return new
            {
                user = p.user, grow = p.grow, decks = p.decks, heroes = p.heroes, units = p.units, unitupg = UnitUpgs(p.unitupg),
                cs = p.cs, acs = p.acs, ss = p.ss, cls = p.cls, equips = p.equips, items = p.items,
                ht = new object[0], notice = Notices(p), alertmission = 0
            };
        };
        apis["game/lobby"] = Lobby;
        apis["game/tutorial"] = r =>
        {
            var p = r.P;
            // A refused name leaves the step, the name and the hero as they were.
            if (r.Body["nick"] != null)
            {
                SetName(p, r.Str("nick"));
                var hero = r.Long("hero");
                if (hero != 0 && p.heroes.All(h => h.c != hero))
                    p.heroes.Add(new HeroInfo { c = hero });
            }
            p.tutorial = r.Int("step");
            return new { step = p.tutorial };
        };
        apis["game/setconfig"] = r =>
        {
            r.P.pushon = r.Int("pushon");
            r.P.nightpush = r.Int("nightpush");
            return new { pson = r.P.pushon, ntps = r.P.nightpush };
        };
        apis["game/trysocial"] = r =>
        {
            var key = r.Int("ptype") + ":" + r.Str("pid");
            byPid.TryGetValue(key, out var other);
            var status = other == r.P ? 0 : other == null ? 1 : 2;
            return new { status, current = Sumup(r.P), other = Sumup(other ?? new Player()) };
        };
        apis["game/connectsocial"] = r =>
        {
            var ptype = r.Int("ptype");
            byPid[ptype + ":" + r.Str("pid")] = r.P;
            if (!r.P.ptypes.Contains(ptype))
                r.P.ptypes.Add(ptype);
            return new { connect = 1 };
        };
        apis["game/alertnotice"] = r => Alert == null
            ? new { aid = 0, end = 0, ans = new object[0] }
            : new { aid = 1, end = started + 86400, ans = new object[] { new { mkr = Alert, mjp = Alert, men = Alert, sec = 10, wait = 0, ord = 1, cnt = 1 } } };
        apis["game/usecoupon"] = r =>
        {
            var coupon = r.Str("coupon");
            if (coupon != Coupon || r.P.coupons.Contains(coupon))
                throw new ApiError(ErrCoupon, "coupon");
            r.P.coupons.Add(coupon);
            r.P.mailbox.Add(new MailInfo { i = r.P.nextMail++, c = 1, r = { new ItemInfo { c = 103, t = 100 } } });
            return new { couponcode = 1 };
        };
        apis["user/get"] = r =>
        {
            var p = r.Id != null && int.TryParse(r.Id, out var uid) ? byUid.GetValueOrDefault(uid) ?? throw new ApiError(ErrNotFound, "user") : r.P;
            Collect(p);
            return new { user = p.user, grow = p.grow, alertmission = 0 };
        };
        apis["user/setname"] = r =>
        {
            SetName(r.P, r.Str("name"));
            return new { user = r.P.user, grow = r.P.grow, alertmission = 0 };
        };
        apis["user/setprofile"] = r =>
        {
            r.P.user.pic = r.Int("pic");
            r.P.user.na = r.Int("nation");
            return new { user = new { pic = r.P.user.pic, na = r.P.user.na } };
        };
        apis["user/setdeck"] = r =>
        {
            r.P.user.deck = Deck(r.P, r.Int("deckid")).did;
            return new { user = r.P.user, grow = r.P.grow, alertmission = 0 };
        };
        apis["debug/usermod"] = r =>
        {
            var u = r.P.user;
            if (r.Body["addexp"] != null) { AddExp(r.P, r.Int("addexp")); return new { user = new { lv = u.lv, exp = u.exp } }; }
            if (r.Body["addstamina"] != null) { u.st += r.Int("addstamina"); return new { user = new { st = u.st, sttk = u.sttk } }; }
            u.elx += r.Int("addelixir");
            u.gold += r.Int("addgold");
            u.dia += r.Int("adddia");
            u.hnr += r.Int("addhonor");
            u.ess += r.Int("addessense");
            return new { user = Prop(r.P) };
        };
        apis["item/get"] = r => new { items = r.P.items };
        apis["item/adds"] = r =>
        {
            var codes = r.Longs("icodes");
            var counts = r.Longs("cnts");
            var changed = codes.Select((c, i) => AddItem(r.P, (int)c, i < counts.Count ? (int)counts[i] : 1)).Distinct().ToList();
            return new { items = changed };
        };
        apis["inven/get"] = r => OkAlt(new { invens = r.P.items.Select(i => new { iid = i.c, code = (long)i.c, cnt = i.t, opt = 0 }) });
        apis["inven/add"] = r =>
        {
            var item = AddItem(r.P, r.Int("code"), r.Int("cnt"));
            return OkAlt(new { inven = new { iid = item.c, code = (long)item.c, cnt = item.t, opt = r.Int("opt") } });
        };
        apis["rtable/get"] = r => OkAlt(new { rtables = new object[0] });
        apis["rune/get"] = r => OkAlt(new { runes = new object[0] });
    }

    object LoginReply(Player p, Request r) => new { sid = NewSession(p), uid = p.user.uid, gameaddr = "http://" + r.Host, ptypes = p.ptypes };

    void SetName(Player p, string name)
    {
        name = name.Trim();
        if (name == "" || byPid.Values.Any(o => o != p && o.user.name == name))
            throw new ApiError(ErrName, "name");
        p.user.name = name;
    }

    static object Sumup(Player p) => new
    {
        uid = p.user.uid, la = p.seen, nn = p.user.name, gd = p.pvp.grd, gc = p.pvp.wlw + p.pvp.wll, hc = p.heroes.Count, pc = p.user.pic,
        na = p.user.na, sc = p.pvp.wp, hs = p.heroes.Select(h => (int)h.c).ToList()
    };

    object Lobby(Request r)
    {
        var p = r.P;
        var today = DateTime.UtcNow.ToString("yyyyMMdd");
        var attends = new List<AttendanceInfo>();
        if (p.lastAttendDay != today)
        {
            p.lastAttendDay = today;
            var code = (int)(Tables.Codes("attendanceInfo").FirstOrDefault() is var c && c != 0 ? c : 1);
            var cur = p.attendcur.FirstOrDefault(a => a.c == code);
            if (cur == null)
                p.attendcur.Add(cur = new AttendanceInfo { c = code });
            cur.o++;
            cur.r = 1;
            GiveAttendance(p, code, cur.o);
            attends.Add(cur);
        }
        var guild = guilds.GetValueOrDefault(p.guid);
        return new
        {
            newssgrade = 0, adv = p.adv, attends, freegacha = FreeDraws(p), attendcur = p.attendcur,
            guid = guild == null ? 0 : p.guid, ge = guild?.info.em ?? 0, gn = guild?.info.na ?? ""
        };
    }

    void GiveAttendance(Player p, int code, int day)
    {
        var row = Tables.Rows("attendanceRewardInfo").FirstOrDefault(x => Tables.Long(x, "baseEventCode") == code && Tables.Long(x, "order") == day);
        var reward = Tables.Longs(row, "reward");
        var mail = new MailInfo { i = p.nextMail++, c = AttendanceMail, p = "[\"" + code + "\",\"" + day + "\"]" };
        for (int i = 0; i + 1 < reward.Count; i += 2)
            mail.r.Add(new ItemInfo { c = (int)reward[i], t = (int)reward[i + 1] });
        if (mail.r.Count > 0)
            p.mailbox.Add(mail);
    }
}

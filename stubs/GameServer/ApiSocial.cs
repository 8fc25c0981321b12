// Stand-in for the game server's mail, mission, grow mission and PVP lobby/ranking APIs.
using Newtonsoft.Json.Linq;

namespace GameServer;

public partial class Server
{
    public int SeasonEnd = Now() + 28 * 86400;
    const int AttendanceMail = 2;
    static readonly string[] MissionTables = { "", "dailyMissionInfo", "seasonMissionInfo", "achievementMissionInfo" };
    static readonly string[] MissionKeys = { "", "day", "sea", "ach" };

    void RegisterSocial()
    {
        apis["mailbox/get"] = r => new { mailbox = r.P.mailbox };
        apis["mailbox/recv"] = r =>
        {
            var mail = r.P.mailbox.FirstOrDefault(m => m.i == r.Int("mbid")) ?? throw new ApiError(ErrNotFound, "mail");
            return MailReply(r.P, new[] { mail });
        };
        apis["mailbox/recvall"] = r =>
        {
            var ids = r.Longs("mbids");
            return MailReply(r.P, r.P.mailbox.Where(m => ids.Count == 0 || ids.Contains(m.i)).ToList());
        };

        apis["mission/get"] = r => MissionReply(r.P, new Grant(), "");
        apis["mission/addevent"] = r =>
        {
            // atype is an achievementType code; missions count by that row's type name.
            var type = Tables.Row("achievementType", r.Int("atype"))?.GetValueOrDefault("type") ?? throw new ApiError(ErrNotFound, "atype");
            Count(r.P, type, r.Int("add"));
            return new { result = true };
        };
        apis["mission/reward"] = r =>
        {
            var p = r.P;
            var type = r.Int("mtype");
            var code = r.Int("code");
            if (type < 1 || type > 3)
                throw new ApiError(ErrBadRequest, "mtype");
            var row = Tables.Row(MissionTables[type], code) ?? throw new ApiError(ErrNotFound, "mission");
            var key = MissionKeys[type] + ":" + code;
            if (p.missionsDone.Contains(key) || p.missions.GetValueOrDefault((row.GetValueOrDefault("type") ?? "")) < Tables.Long(row, "conditionValue"))
                throw new ApiError(ErrState, "mission not done");
            p.missionsDone.Add(key);
            var g = new Grant();
            var reward = Tables.Longs(row, "rewardItem");
            for (int i = 0; i + 1 < reward.Count; i += 2)
                Give(p, (int)reward[i], (int)reward[i + 1], g);
            return MissionReply(p, g, row.GetValueOrDefault("googleAchievement") ?? "");
        };
        apis["eventmission/get"] = r => new { eml = GrowMissions(r.P), user = Prop(r.P), items = new object[0], equips = new object[0], units = new object[0] };
        apis["eventmission/reward"] = r =>
        {
            var p = r.P;
            var code = r.Int("code");
            var row = Tables.Row("dailyEventMissionInfo", code) ?? throw new ApiError(ErrNotFound, "mission");
            if (p.growDone.Contains(code) || p.missions.GetValueOrDefault((row.GetValueOrDefault("type") ?? "")) < Tables.Long(row, "conditionValue"))
                throw new ApiError(ErrState, "mission not done");
            p.growDone.Add(code);
            Count(p, "growMission");
            var g = new Grant();
            var reward = Tables.Longs(row, "rewardItem");
            for (int i = 0; i + 1 < reward.Count; i += 2)
                Give(p, (int)reward[i], (int)reward[i + 1], g);
            return new { eml = GrowMissions(p), user = Prop(p), items = g.items, equips = g.equips, units = g.units };
        };

        apis["pvp/lobby"] = r => new { pvpinfo = Today(r.P), pvpsvr = new { addr = "127.0.0.1:" + TcpPort, key = "" }, curss = 1, endst = SeasonEnd };
        apis["pvp/toprank"] = r =>
        {
            var ranked = Ranking();
            var start = Math.Max(r.Int("start"), 1);
            var end = Math.Max(r.Int("end"), start);
            return new { ranklist = ranked.Skip(start - 1).Take(end - start + 1).Select((p, i) => RankInfo(p, start + i)).ToList() };
        };
        apis["pvp/detailrank"] = r => null;
        apis["pvp/info"] = r => new { pvpinfo = Today(r.P) };
    }

    object MailReply(Player p, IList<MailInfo> mails)
    {
        var g = new Grant();
        foreach (var m in mails)
        {
            foreach (var it in m.r)
                Give(p, it.c, it.t, g);
            p.mailbox.Remove(m);
        }
        return new { user = Prop(p), equips = g.equips, items = g.items, hero = g.hero ?? new HeroInfo() };
    }

    void Count(Player p, string type, int add = 1) => p.missions[type] = p.missions.GetValueOrDefault(type) + add;

    JObject MissionReply(Player p, Grant g, string google)
    {
        var reply = Ok(new
        {
            user = Prop(p), items = g.items, equips = g.equips, units = g.units,
            dayc = Reached(p, 1), dayo = Done(p, "day"), seac = Reached(p, 2), seao = Done(p, "sea"), achc = Reached(p, 3), acho = Done(p, "ach"),
            curss = 1, endst = SeasonEnd, googleachieve = google, alertmission = 0
        });
        for (int t = 1; t <= 3; t++)
        {
            var progress = new JObject();
            foreach (var row in Tables.Rows(MissionTables[t]))
                progress[Tables.Long(row, "code").ToString()] = p.missions.GetValueOrDefault(row.GetValueOrDefault("type") ?? "");
            reply[MissionKeys[t] + "a"] = progress;
        }
        return reply;
    }

    // *c: the missions reached and not yet rewarded (RecvMissionData.SetData_DAYC); *o: the rewarded ones (SetData_DAYO).
    List<int> Reached(Player p, int t) =>
        Tables.Rows(MissionTables[t]).Where(x => p.missions.GetValueOrDefault(x.GetValueOrDefault("type") ?? "") >= Tables.Long(x, "conditionValue")
            && !p.missionsDone.Contains(MissionKeys[t] + ":" + Tables.Long(x, "code"))).Select(x => Tables.Int(x, "code")).ToList();

    static List<int> Done(Player p, string key) =>
        p.missionsDone.Where(m => m.StartsWith(key + ":")).Select(m => int.Parse(m[(key.Length + 1)..])).ToList();

    List<GrowMissionInfo> GrowMissions(Player p) =>
        Tables.Rows("dailyEventMissionInfo").GroupBy(x => Tables.Int(x, "eventGroup")).Select(grp => new GrowMissionInfo
        {
            group = grp.Key,
            ml = grp.Select(x => new GrowMission
            {
                code = Tables.Int(x, "code"),
                count = (int)Math.Min(p.missions.GetValueOrDefault(x.GetValueOrDefault("type") ?? ""), Tables.Long(x, "conditionValue")),
                reward = p.growDone.Contains(Tables.Int(x, "code")) ? 1 : 0
            }).ToList()
        }).ToList();

    // The notice board (UIPanel_Notice_1): the start file's notices, each attendance event, and a package notice for each
    // package shop row in its sale period; ltc is the tab's title text, l the page's text, s the package's shop tab.
    List<NoticeInfo> Notices(Player p) =>
        p.notices.Concat(Tables.Rows("attendanceInfo").Select(x => new NoticeInfo
        {
            c = Tables.Int(x, "code"), t = "attendance", m = 0, a = Tables.Int(x, "code"), ltc = Tables.Int(x, "langCode1"), l = Tables.Int(x, "langCode1")
        })).Concat(Tables.Rows("sShopInfo").Where(x => Tables.Int(x, "hide") == 0 && OnSale(x)).Select(x => new NoticeInfo
        {
            c = Tables.Int(x, "code"), t = "package", o = 10, s = Tables.Int(x, "categoryInfo"), ltc = Tables.Int(x, "categoryInfo"), l = Tables.Int(x, "code")
        })).ToList();

    static bool OnSale(Dictionary<string, string> row) =>
        !(DateTime.TryParse(row.GetValueOrDefault("durStart"), out var start) && DateTime.UtcNow < start)
        && !(DateTime.TryParse(row.GetValueOrDefault("durEnd"), out var end) && DateTime.UtcNow > end);

    public Player PlayerByUid(int uid) => byUid.GetValueOrDefault(uid);

    List<Player> Ranking() => byUid.Values.OrderByDescending(p => p.pvp.wp).ThenBy(p => p.user.uid).ToList();

    object RankInfo(Player p, int rank)
    {
        var deck = p.decks.FirstOrDefault(d => d.did == p.user.deck) ?? p.decks.FirstOrDefault() ?? new DeckInfo();
        var guild = guilds.GetValueOrDefault(p.guid);
        List<long> Eq(Func<HeroInfo, int> slot) => deck.hs.Select(c => (long)(p.equips.FirstOrDefault(e => e.q == slot(p.heroes.FirstOrDefault(h => h.c == c) ?? new HeroInfo()))?.c ?? 0)).ToList();
        return new
        {
            r = rank, u = p.user.uid, n = p.user.name, l = p.user.lv, p = p.user.pic, g = p.pvp.grd, w = p.pvp.wp, hs = deck.hs,
            eq1 = Eq(h => h.e1), eq2 = Eq(h => h.e2), eq3 = Eq(h => h.e3), us = deck.us, bs = p.pvp.bsr, aw = p.pvp.wlw, sw = p.pvp.wsw,
            na = p.user.na, ge = guild?.info.em ?? 0, gn = guild?.info.na ?? ""
        };
    }
}

// Stand-in for the game server's guild APIs: guild/*, shared by every player the server knows.
namespace GameServer;

public partial class Server
{
    const int Member = 0, SubMaster = 1, Master = 2;
    // The log types UIListItem_GuildChat shows (ChatType): 5 "became a guild officer", 6 "became the guild master", 7 notice, 8 settings.
    const int LogChat = 1, LogJoin = 2, LogOut = 3, LogKick = 4, LogSubUp = 5, LogMaster = 6, LogNotice = 7, LogSettings = 8;

    void RegisterGuild()
    {
        apis["guild/get"] = r =>
        {
            var g = guilds.GetValueOrDefault(r.P.guid);
            return new { ginfo = g == null ? new GuildInfo { gi = -1 } : g.info, gmlist = Members(g) };
        };
        apis["guild/info"] = r =>
        {
            var g = GuildOf(r.Int("guid"));
            return new { ginfo = g.info, gmlist = Members(g) };
        };
        apis["guild/plaza"] = r =>
        {
            var search = r.Str("search");
            var open = guilds.Values.Where(g => g.info.mc < g.info.mx && (search == "" || g.info.na.Contains(search, StringComparison.OrdinalIgnoreCase)))
                .Select(Basic).ToList();
            return new { rlist = open, jlist = guilds.Values.Where(g => g.requests.Contains(r.P.user.uid)).Select(Basic).ToList() };
        };
        apis["guild/create"] = r =>
        {
            var p = r.P;
            var name = r.Str("gname").Trim();
            if (p.guid != 0 && guilds.ContainsKey(p.guid))
                throw new ApiError(ErrState, "in a guild");
            if (name == "" || guilds.Values.Any(g => g.info.na == name))
                throw new ApiError(ErrName, "guild name");
            var guild = new Guild { info = { na = name, jt = r.Int("jointype"), em = r.Int("emblem"), it = r.Str("intro"), nt = r.Str("notice"), gi = nextGuild++ } };
            guilds[guild.info.gi] = guild;
            Join(guild, p, Master);
            return new { ginfo = guild.info, gmlist = Members(guild), user = Prop(p) };
        };
        apis["guild/request"] = r =>
        {
            var p = r.P;
            var g = GuildOf(r.Int("guid"));
            if (r.Int("request") == 0)
                g.requests.Remove(p.user.uid);
            else
            {
                if (p.guid != 0 && guilds.ContainsKey(p.guid))
                    throw new ApiError(ErrState, "in a guild");
                if (g.info.mc >= g.info.mx)
                    throw new ApiError(ErrState, "guild full");
                if (g.info.jt == 0)
                    Join(g, p, Member);
                else if (!g.requests.Contains(p.user.uid))
                    g.requests.Add(p.user.uid);
            }
            return new { guid = p.guid, jlist = guilds.Values.Where(x => x.requests.Contains(p.user.uid)).Select(Basic).ToList() };
        };
        apis["guild/userinfo"] = r =>
        {
            var u = byUid.GetValueOrDefault(r.Int("uid")) ?? throw new ApiError(ErrNotFound, "user");
            return new { userinfo = RankInfo(u, Ranking().IndexOf(u) + 1) };
        };
        apis["guild/withdraw"] = r =>
        {
            var p = r.P;
            var g = GuildOf(r.Int("guid"));
            if (!g.grades.ContainsKey(p.user.uid))
                throw new ApiError(ErrState, "not a member");
            if (g.grades[p.user.uid] == Master && g.grades.Count > 1)
                throw new ApiError(ErrState, "master must hand over first");
            Leave(g, p, LogOut);
            return new { guid = 0 };
        };
        apis["guild/log"] = r =>
        {
            var p = r.P;
            var g = GuildOf(r.Int("guid"));
            if (!g.grades.ContainsKey(p.user.uid))
                throw new ApiError(ErrState, "not a member");
            if (r.Str("chat") != "")
                Log(g, LogChat, r.Str("chat"), p.user.uid);
            return new { glogs = g.logs };
        };
        // The client sends the sub-master's settings, accepts and rejects here too (UIGuild_Info, UIListItem_GuildUser).
        apis["guild/master"] = r => GuildAction(r, SubMaster);
        apis["guild/submaster"] = r => GuildAction(r, SubMaster);
    }

    Guild GuildOf(int id) => guilds.GetValueOrDefault(id) ?? throw new ApiError(ErrNotFound, "guild");

    object Basic(Guild g) => new
    {
        gd = g.info.gi, na = g.info.na, eb = g.info.em, jt = g.info.jt,
        lr = byUid.GetValueOrDefault(g.grades.FirstOrDefault(x => x.Value == Master).Key)?.user.name ?? "", mc = g.info.mc, mx = g.info.mx, it = g.info.it
    };

    List<GuildMember> Members(Guild g) => g == null ? new() : g.grades.Select(x => MemberOf(g, x.Key)).ToList();

    GuildMember MemberOf(Guild g, int uid)
    {
        var p = byUid[uid];
        return new GuildMember { ggd = g.grades.GetValueOrDefault(uid), lst = p.seen, nam = p.user.name, pic = p.user.pic, nan = p.user.na, grd = p.pvp.grd, scr = p.pvp.wp, uid = uid };
    }

    void Join(Guild g, Player p, int grade)
    {
        g.requests.Remove(p.user.uid);
        foreach (var other in guilds.Values)
            other.requests.Remove(p.user.uid);
        g.grades[p.user.uid] = grade;
        g.info.mc = g.grades.Count;
        p.guid = g.info.gi;
        Log(g, LogJoin, p.user.name, p.user.uid);
    }

    void Leave(Guild g, Player p, int why)
    {
        g.grades.Remove(p.user.uid);
        g.info.mc = g.grades.Count;
        p.guid = 0;
        Log(g, why, p.user.name, p.user.uid);
        if (g.grades.Count == 0)
            guilds.Remove(g.info.gi);
    }

    static void Log(Guild g, int type, string text, long uid)
    {
        g.logs.Add(new GuildLog { t = Now(), y = type, p = text, u = uid });
        if (g.logs.Count > 100)
            g.logs.RemoveAt(0);
    }

    object GuildAction(Request r, int need)
    {
        var p = r.P;
        var g = GuildOf(r.Int("guid"));
        var mine = g.grades.TryGetValue(p.user.uid, out var gr) ? gr : -1;
        var action = r.Int("action");
        if (mine < need || (mine == SubMaster && action is 13 or 15 or 17 or 14 or 16))
            throw new ApiError(ErrState, "no right");
        var target = (int)r.Long("param_n");
        var ginfo = new GuildInfo { gi = -1 };
        var gmember = new GuildMember { uid = -1 };
        List<GuildMember> gmlist = null;
        var reqlist = new List<GuildRequestUser>();
        var guid = -1;
        switch (action)
        {
            case 1: g.info.it = r.Str("param_s"); ginfo = g.info; Log(g, LogSettings, p.user.name, p.user.uid); break;
            case 2: g.info.jt = target; ginfo = g.info; Log(g, LogSettings, p.user.name, p.user.uid); break;
            case 3:
            case 4:
                if (!g.requests.Contains(target))
                    throw new ApiError(ErrNotFound, "request");
                g.requests.Remove(target);
                if (action == 3)
                {
                    var joiner = byUid[target];
                    if (joiner.guid != 0 && guilds.ContainsKey(joiner.guid))
                        throw new ApiError(ErrState, "in a guild");
                    if (g.info.mc >= g.info.mx)
                        throw new ApiError(ErrState, "guild full");
                    Join(g, joiner, Member);
                    gmember = MemberOf(g, target);
                }
                ginfo = g.info;
                break;
            case 11: g.info.em = target; ginfo = g.info; Log(g, LogSettings, p.user.name, p.user.uid); break;
            case 12: g.info.nt = r.Str("param_s"); ginfo = g.info; Log(g, LogNotice, p.user.name, p.user.uid); break;
            case 13:
                foreach (var uid in g.grades.Keys.ToList())
                    byUid[uid].guid = 0;
                guilds.Remove(g.info.gi);
                guid = 0;
                break;
            case 14: SetGrade(g, target, Member, 0); gmember = MemberOf(g, target); break;
            case 15:
                SetGrade(g, target, Master, LogMaster);
                g.grades[p.user.uid] = Member;
                ginfo = g.info;
                gmlist = Members(g);
                break;
            case 16:
                if (!g.grades.ContainsKey(target) || target == p.user.uid)
                    throw new ApiError(ErrNotFound, "member");
                Leave(g, byUid[target], LogKick);
                ginfo = g.info;
                gmlist = Members(g);
                break;
            case 17: SetGrade(g, target, SubMaster, LogSubUp); gmember = MemberOf(g, target); break;
            case 21:
                g.grades[p.user.uid] = Member;
                gmember = MemberOf(g, p.user.uid);
                break;
            case 0:
                break;
            default: throw new ApiError(ErrBadRequest, "action");
        }
        if (action == 0)
        {
            ginfo = g.info;
            reqlist = g.requests.Select(u => byUid[u]).Select(u => new GuildRequestUser { u = u.user.uid, n = u.user.name, p = u.user.pic, g = u.pvp.grd, s = u.pvp.wp }).ToList();
        }
        return new { reqlist, ginfo, gmember, gmlist = gmlist ?? new List<GuildMember>(), guid };
    }

    void SetGrade(Guild g, int uid, int grade, int log)
    {
        if (!g.grades.ContainsKey(uid))
            throw new ApiError(ErrNotFound, "member");
        g.grades[uid] = grade;
        // A sub-master's demotion has no log type the chat shows.
        if (log != 0)
            Log(g, log, byUid[uid].user.name, uid);
    }
}

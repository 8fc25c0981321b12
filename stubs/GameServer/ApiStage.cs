// Stand-in for the game server's PVE and AI battle APIs: stage/*, smode/*.
namespace GameServer;

public partial class Server
{
    void RegisterStage()
    {
        apis["stage/get"] = r => new { cs = r.P.cs, acs = r.P.acs, ss = r.P.ss, cls = r.P.cls };
        apis["stage/enter"] = r => new { stage = EnterStage(r, false), user = new { st = r.P.user.st, sttk = r.P.user.sttk } };
        apis["stage/spenter"] = r => new { stage = EnterStage(r, true), user = new { st = r.P.user.st, sttk = r.P.user.sttk } };
        // A won stage is reported again when its result's Camp is tapped (PVEInGameUI.ClickResultCamp): the sequence just settled
        // gets its answer again, nothing granted twice.
        apis["stage/exit"] = r =>
        {
            if (Settled(r))
                return r.P.stageExit;
            var g = new Grant();
            var rewards = ExitStage(r, g);
            return r.P.stageExit = new { rewards, user = new { lv = r.P.user.lv, exp = r.P.user.exp, gold = r.P.user.gold }, equips = g.equips, items = g.items };
        };
        apis["stage/spexit"] = r =>
        {
            if (Settled(r))
                return r.P.stageExit;
            var rewards = ExitStage(r, new Grant());
            return r.P.stageExit = new { rewards, user = new { lv = r.P.user.lv, exp = r.P.user.exp, gold = r.P.user.gold } };
        };
        apis["smode/get"] = r =>
        {
            SmodeStages(r.P);
            return new { smode = r.P.smode, smbuff = new { rt = r.P.smode.rt, bf = r.P.smbuff } };
        };
        apis["smode/enter"] = r =>
        {
            var p = r.P;
            var code = r.Int("code");
            var i = SmodeStages(p).IndexOf(code);
            if (i < 0 || p.smode.sc[i] > p.smode.sr[i])
                return new { result = 0, user = Prop(p) };
            var row = Tables.Row("sModeStageInfo", code);
            Pay(p, new[] { (101, (int)Tables.Long(row, "admissionFee" + Math.Min(p.smode.sr[i] + 1, 3))) });
            p.stageCode = code;
            return new { result = 1, user = Prop(p) };
        };
        apis["smode/exit"] = r =>
        {
            var p = r.P;
            var code = r.Int("code");
            var g = new Grant();
            var i = SmodeStages(p).IndexOf(code);
            if (r.Int("exit") == 1 && p.stageCode == code && i >= 0)
            {
                p.smode.sc[i]++;
                while (p.smode.uh.Count < i * 3 + 3)
                    p.smode.uh.Add(0);
                var used = r.Longs("usehero");
                for (int k = 0; k < 3; k++)
                    p.smode.uh[i * 3 + k] = k < used.Count ? (int)used[k] : 0;
                var row = Tables.Row("sModeStageInfo", code);
                var set = Tables.Longs(row, "rewardSet");
                var reward = set.Count > 0 ? Tables.Longs(Tables.Row("sModeRewardInfo", Pick(set, Tables.Longs(row, "rewardSetRatio"))), "reward") : new List<long>();
                for (int k = 0; k + 1 < reward.Count; k += 2)
                    Give(p, (int)reward[k], (int)reward[k + 1], g);
            }
            p.stageCode = 0;
            return new { rewards = g.rewards.SelectMany(x => new[] { x.c, x.t }).ToList(), user = Prop(p), equips = g.equips, items = g.items, smode = p.smode };
        };
        apis["smode/reset"] = r =>
        {
            var i = SmodeStages(r.P).IndexOf(r.Int("code"));
            if (i < 0 || r.P.smode.sc[i] <= r.P.smode.sr[i])
                throw new ApiError(ErrState, "nothing to reset");
            Pay(r.P, r.Fees());
            r.P.smode.sr[i]++;
            return new { user = Prop(r.P), smode = r.P.smode };
        };
    }

    // The AI battle's stages of the current mode, in table order; the player's clear and reset counts keep one entry per stage.
    List<int> SmodeStages(Player p)
    {
        if (p.smode.ct == 0)
            p.smode.ct = (int)(Tables.Rows("sModeInfo").Select(x => Tables.Long(x, "code")).FirstOrDefault());
        var stages = Tables.Rows("sModeStageInfo").Where(x => Tables.Long(x, "deckCategoryCode") == p.smode.ct).Select(x => (int)Tables.Long(x, "code")).ToList();
        while (p.smode.sc.Count < stages.Count)
            p.smode.sc.Add(0);
        while (p.smode.sr.Count < stages.Count)
            p.smode.sr.Add(0);
        return stages;
    }

    static bool Settled(Request r) => r.P.stageCode == 0 && r.P.stageExit != null && r.Long("suqid") == r.P.stageSeq;

    object EnterStage(Request r, bool special)
    {
        var p = r.P;
        var code = r.Int("code");
        Deck(p, r.Int("deckid"));
        var row = Tables.Row("stageInfo", code);
        if (!special && !p.ss.Contains(code) && Tables.Rows("stageInfo").Count > 0)
            throw new ApiError(ErrState, "stage not open");
        var stamina = Tables.Int(row, "stamina");
        if (p.user.st < stamina)
            throw new ApiError(ErrStamina, "stamina");
        p.user.st -= stamina;
        p.stageCode = code;
        p.stageSeq++;
        p.stageExit = null;
        var steps = Tables.Longs(row, "step").Select(s =>
        {
            var step = Tables.Row("stepInfo", s);
            var presets = Tables.Longs(step, "monsterPreset");
            var mp = presets.Count == 0 ? 0 : (int)Pick(presets, Tables.Longs(step, "presetRatio").ToList());
            return special
                ? (object)new { cd = (int)s, mp, dg = 0, dq = new int[0], di = new int[0], addmon = new object[0] }
                : new { cd = (int)s, mp, dg = 0, dq = new int[0], di = new int[0] };
        }).ToList();
        return new { cd = code, sq = p.stageSeq, rg = (int)Tables.Long(row, "rewardGold"), re = (int)Tables.Long(row, "rewardExp"), sts = steps };
    }

    object ExitStage(Request r, Grant g)
    {
        var p = r.P;
        if (p.stageCode == 0 || r.Long("suqid") != p.stageSeq)
            throw new ApiError(ErrState, "no stage in play");
        var code = p.stageCode;
        p.stageCode = 0;
        var row = Tables.Row("stageInfo", code);
        int exp = 0, gold = 0, ns = 0;
        var fr = new ItemInfo();
        var next = new { c = 0, a = 0, s = 0 };
        if (r.Int("exit") == 1)
        {
            exp = (int)Tables.Long(row, "rewardExp");
            gold = (int)Tables.Long(row, "rewardGold");
            p.user.gold += gold;
            AddExp(p, exp);
            Count(p, "stageClear");
            if (!p.cls.Contains(code))
            {
                p.cls.Add(code);
                var first = Tables.Longs(row, "rewardFirstClear");
                for (int i = 0; i + 1 < first.Count; i += 2)
                    Give(p, (int)first[i], (int)first[i + 1], g);
                if (first.Count >= 2)
                    fr = new ItemInfo { c = (int)first[0], t = (int)first[1] };
            }
            var (c, a, s) = NextStage(code);
            if (s != 0)
            {
                ns = s;
                next = new { c = Open(p.cs, c), a = Open(p.acs, a), s = Open(p.ss, s) };
            }
        }
        return new
        {
            re = exp, rg = gold, rq = g.equips.Select(e => e.c).ToList(), ri = g.items.Select(i => i.c).ToList(),
            next, ns, items = g.items, fr
        };
    }

    // The reply names the next stage's place whether or not it was open already: the client adds
    // what it doesn't hold and reads all three 0 as the last stage cleared.
    static int Open(List<int> list, int code)
    {
        if (!list.Contains(code))
            list.Add(code);
        return code;
    }

    List<(int chapter, int act, int stage)> StageOrder()
    {
        var order = new List<(int, int, int)>();
        foreach (var ch in Tables.Rows("chapterInfo").OrderBy(x => Tables.Long(x, "code")))
            foreach (var act in Tables.Longs(ch, "act"))
                foreach (var st in Tables.Longs(Tables.Row("actInfo", act), "stage"))
                    order.Add(((int)Tables.Long(ch, "code"), (int)act, (int)st));
        return order;
    }

    (int, int, int) NextStage(int code)
    {
        var order = StageOrder();
        var i = order.FindIndex(x => x.stage == code);
        return i >= 0 && i + 1 < order.Count ? order[i + 1] : (0, 0, 0);
    }

    void OpenFirstStage(Player p)
    {
        if (p.ss.Count > 0)
            return;
        var order = StageOrder();
        if (order.Count == 0)
            return;
        Open(p.cs, order[0].chapter);
        Open(p.acs, order[0].act);
        Open(p.ss, order[0].stage);
    }

    long Pick(List<long> codes, List<long> ratios)
    {
        if (ratios.Count != codes.Count || ratios.Sum() <= 0)
            return codes[random.Next(codes.Count)];
        var roll = random.NextInt64(ratios.Sum());
        for (int i = 0; i < codes.Count; i++)
        {
            if (roll < ratios[i])
                return codes[i];
            roll -= ratios[i];
        }
        return codes[^1];
    }
}

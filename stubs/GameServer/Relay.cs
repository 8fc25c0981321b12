// Stand-in for the PVP match server and relay: u16 id, u16 size (with header) little-endian packets over TCP.
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;

namespace GameServer;

public static class Pk
{
    public const ushort Ping = 1, Register = 100, RegisterOK = 101, Complete = 102, Cancel = 103, CancelOK = 104, OtherCancel = 105,
        Enter = 106, EnterOK = 107, Ready = 108, GameStart = 109, GameOtherOut = 110, GameOver = 111, GameOverOK = 112, RelayReady = 113,
        RelayCommand = 114, RelayPing = 115, RelayPingOK = 116, ReEnter = 117, DataCheck = 118, ReEnterOK = 119, OtherConnect = 120,
        DataCheckOK = 121, AlertNotice = 122, TurnReq = 123, TurnRes = 124, TurnRangeReq = 125, TurnRangeRes = 126, Pass = 127, Error = 10000;
}

public class Conn
{
    public Socket Socket;
    public string Sid = "";
    public Room Room;
    public readonly object SendLock = new();

    public void Send(ushort id, params byte[][] parts)
    {
        var size = 4 + parts.Sum(p => p.Length);
        var buf = new byte[size];
        BitConverter.GetBytes(id).CopyTo(buf, 0);
        BitConverter.GetBytes((ushort)size).CopyTo(buf, 2);
        var at = 4;
        foreach (var p in parts)
        {
            p.CopyTo(buf, at);
            at += p.Length;
        }
        SendRaw(buf);
    }

    public void SendRaw(byte[] packet)
    {
        lock (SendLock)
        {
            try { Socket.Send(packet); }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }
    }
}

public class Seat
{
    public string Sid;
    public int Deck;
    public Conn Conn;
    public bool Ready;
    public bool Over;
    public int Travel;
    public int LastReady;
    public int LastCommand;
    public int EnemyWp, EnemyGrade;
}

public class Room
{
    public long Id;
    public int Seed;
    public bool Ai;
    public bool Started;
    public List<Seat> Seats = new();
    public Seat SeatOf(Conn c) => Seats.FirstOrDefault(s => s.Conn == c);
    public Seat Other(Seat s) => Seats.FirstOrDefault(x => x != s);
}

public partial class Server
{
    TcpListener relayListener;
    public int TcpPort;
    public double AiWait = 10;
    readonly List<(Conn conn, Seat seat, DateTime since)> queue = new();
    readonly Dictionary<string, Room> roomBySid = new();
    long nextRoom = 1;
    volatile bool running = true;

    void StartRelay(int port)
    {
        relayListener = new TcpListener(IPAddress.Loopback, port);
        relayListener.Start();
        TcpPort = ((IPEndPoint)relayListener.LocalEndpoint).Port;
        new Thread(() =>
        {
            while (true)
            {
                Socket s;
                try { s = relayListener.AcceptSocket(); }
                catch { break; }
                s.NoDelay = true;
                var conn = new Conn { Socket = s };
                new Thread(() => ReadLoop(conn)) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();
        new Thread(() =>
        {
            while (running)
            {
                Thread.Sleep(500);
                lock (this)
                    foreach (var q in queue.Where(q => (DateTime.UtcNow - q.since).TotalSeconds >= AiWait).ToList())
                    {
                        queue.Remove(q);
                        MakeRoom(q.seat, null);
                    }
            }
        }) { IsBackground = true }.Start();
    }

    void ReadLoop(Conn conn)
    {
        var buf = new byte[65536];
        int have = 0;
        try
        {
            while (true)
            {
                var n = conn.Socket.Receive(buf, have, buf.Length - have, SocketFlags.None);
                if (n <= 0)
                    break;
                have += n;
                while (have >= 4)
                {
                    int size = BitConverter.ToUInt16(buf, 2);
                    if (size < 4)
                        throw new IOException("bad packet size");
                    if (have < size)
                        break;
                    var packet = buf[..size];
                    Buffer.BlockCopy(buf, size, buf, 0, have - size);
                    have -= size;
                    lock (this)
                        OnPacket(conn, packet);
                }
            }
        }
        catch (Exception e) when (e is SocketException or IOException or ObjectDisposedException) { }
        lock (this)
            OnClose(conn);
        conn.Socket.Close();
    }

    void OnPacket(Conn conn, byte[] p)
    {
        var id = BitConverter.ToUInt16(p, 0);
        Log($"tcp {conn.Sid} <- {id} ({p.Length})");
        switch (id)
        {
            case Pk.Ping:
                conn.SendRaw(p);
                break;
            case Pk.Register:
                OnRegister(conn, BitConverter.ToInt32(p, 4), Encoding.UTF8.GetString(p, 8, p.Length - 12));
                break;
            case Pk.Cancel:
                OnCancel(conn, Encoding.UTF8.GetString(p, 4, p.Length - 4));
                break;
            case Pk.Enter:
            case Pk.ReEnter:
                OnEnter(conn, Encoding.UTF8.GetString(p, 4, p.Length - 4), id == Pk.ReEnter);
                break;
            case Pk.Ready:
                OnReady(conn, BitConverter.ToInt32(p, 4));
                break;
            case Pk.GameOver:
                OnGameOver(conn, BitConverter.ToInt32(p, 4), Encoding.UTF8.GetString(p, 16, p.Length - 40), BitConverter.ToInt32(p, 8), BitConverter.ToInt32(p, p.Length - 24));
                break;
            default:
                Forward(conn, id, p);
                break;
        }
    }

    void OnRegister(Conn conn, int deck, string sid)
    {
        if (!bySid.ContainsKey(sid))
        {
            conn.Send(Pk.Error, BitConverter.GetBytes(1001));
            return;
        }
        conn.Sid = sid;
        queue.RemoveAll(q => q.seat.Sid == sid);
        conn.Send(Pk.RegisterOK);
        var seat = new Seat { Sid = sid, Deck = deck, Conn = conn };
        var other = queue.FirstOrDefault();
        if (other.seat != null)
        {
            queue.Remove(other);
            MakeRoom(other.seat, seat);
        }
        else
            queue.Add((conn, seat, DateTime.UtcNow));
    }

    void MakeRoom(Seat a, Seat b)
    {
        var room = new Room { Id = nextRoom++, Seed = random.Next(1, int.MaxValue), Ai = b == null };
        room.Seats.Add(a);
        if (b != null)
            room.Seats.Add(b);
        foreach (var s in room.Seats)
        {
            roomBySid[s.Sid] = room;
            var other = room.Other(s);
            var json = JsonConvert.SerializeObject(RoomComplete(room, s, other));
            var domain = Encoding.UTF8.GetBytes("127.0.0.1");
            var body = Encoding.UTF8.GetBytes(json);
            s.Conn.Send(Pk.Complete, BitConverter.GetBytes(domain.Length), domain, BitConverter.GetBytes((ushort)TcpPort), BitConverter.GetBytes(body.Length), body);
        }
    }

    object RoomComplete(Room room, Seat me, Seat other)
    {
        var side = room.Seats.IndexOf(me);
        var o = other == null ? null : bySid.GetValueOrDefault(other.Sid);
        me.EnemyWp = o?.pvp.wp ?? 0;
        me.EnemyGrade = o?.pvp.grd ?? 0;
        var deck = o?.decks.FirstOrDefault(d => d.did == other.Deck) ?? o?.decks.FirstOrDefault() ?? new DeckInfo();
        var guild = o == null ? null : guilds.GetValueOrDefault(o.guid);
        object Eq(int q)
        {
            var e = o?.equips.FirstOrDefault(x => x.q == q);
            return new { c = e?.c ?? 0, b = e?.b ?? 0, a = e?.a ?? 0 };
        }
        return new
        {
            code = o?.pvp.grd ?? 0, stick = Now(), act = "", rank = o?.pvp.rk ?? 0, usertype = o == null ? 0 : 1,
            heroes = deck.hs.Select(c => o.heroes.FirstOrDefault(h => h.c == c) ?? new HeroInfo { c = c })
                .Select(h => new { c = (int)h.c, e1 = Eq(h.e1), e2 = Eq(h.e2), e3 = Eq(h.e3), e4 = Eq(h.e4), t = h.t }).ToList(),
            units = deck.us.Select(u => (int)u).ToList(), crest = 0L, side, seed = room.Seed, name = o?.user.name ?? "",
            pvpid = room.Id, owp = o?.pvp.wp ?? 0, grade = o?.pvp.grd ?? 0, na = o?.user.na ?? 0, pic = o?.user.pic ?? 0,
            guid = guild == null ? 0 : o.guid, ge = guild?.info.em ?? 0, gn = guild?.info.na ?? ""
        };
    }

    void OnCancel(Conn conn, string sid)
    {
        queue.RemoveAll(q => q.seat.Sid == sid);
        if (roomBySid.TryGetValue(sid, out var room) && !room.Started)
        {
            foreach (var s in room.Seats)
            {
                roomBySid.Remove(s.Sid);
                if (s.Sid != sid)
                    s.Conn?.Send(Pk.OtherCancel);
            }
        }
        conn.Send(Pk.CancelOK);
    }

    void OnEnter(Conn conn, string sid, bool again)
    {
        if (!roomBySid.TryGetValue(sid, out var room))
        {
            conn.Send(Pk.Error, BitConverter.GetBytes(101));
            return;
        }
        conn.Sid = sid;
        conn.Room = room;
        var seat = room.Seats.First(s => s.Sid == sid);
        seat.Conn = conn;
        var other = room.Other(seat);
        if (!again)
        {
            conn.Send(Pk.EnterOK);
            return;
        }
        conn.Send(Pk.ReEnterOK, BitConverter.GetBytes(seat.LastReady), BitConverter.GetBytes(seat.LastCommand),
            BitConverter.GetBytes(other?.LastReady ?? 0), BitConverter.GetBytes(other?.LastCommand ?? 0));
        other?.Conn?.Send(Pk.OtherConnect);
    }

    void OnReady(Conn conn, int travel)
    {
        var room = conn.Room;
        var seat = room?.SeatOf(conn);
        if (seat == null)
            return;
        seat.Ready = true;
        seat.Travel = travel;
        if (room.Started || room.Seats.Any(s => !s.Ready))
            return;
        room.Started = true;
        var avg = (int)room.Seats.Average(s => s.Travel);
        foreach (var s in room.Seats)
            s.Conn?.Send(Pk.GameStart, BitConverter.GetBytes(Environment.TickCount), BitConverter.GetBytes(avg));
    }

    // The player's PVP day, begun anew on a new day, with its limits as the lobby shows them before a game: pvpInfo HonorMax and
    // goldMax of the player's grade, and the golds of rewardInfo and playRewardInfo summed as the day's most.
    PvpInfo Today(Player p)
    {
        var v = p.pvp;
        var today = DateTime.UtcNow.ToString("yyyyMMdd");
        if (p.pvpDay != today)
        {
            p.pvpDay = today;
            v.hd = v.dhs = v.dts = v.daw = v.dw = v.pc = v.wc = 0;
        }
        var row = Tables.Row("pvpInfo", v.grd);
        v.drm = (int)(row == null ? 1000 : Tables.Long(row, "HonorMax"));
        v.dhm = v.dtm = Tables.Int(row, "goldMax");
        v.dx = Tables.Rows("rewardInfo").Sum(x => Tables.Int(x, "gold")) + Tables.Rows("playRewardInfo").Sum(x => Tables.Int(x, "gold"));
        return v;
    }

    void OnGameOver(Conn conn, int result, string sid, int heroKills, int towers)
    {
        var room = conn.Room;
        var seat = room?.SeatOf(conn);
        // A guide match against the AI is played offline and reported over a fresh connection without a room.
        if (seat?.Over == true || !bySid.TryGetValue(sid, out var p))
            return;
        if (seat != null)
            seat.Over = true;
        var v = Today(p);
        v.owp = v.wp;
        v.ogr = v.grd;
        v.ohr = v.hnr;
        var row = Tables.Row("pvpInfo", v.grd);
        // The enemy's points by the client's own rule (RecvPvpInfo.SetData): a win takes 10 from a grade above 1, down to 100; a loss gives it 10.
        v.oow = seat?.EnemyWp ?? 0;
        v.onw = result == 1 ? (seat?.EnemyGrade == 1 ? v.oow : Math.Max(100, v.oow - 10)) : result == 0 ? v.oow + 10 : v.oow;
        v.ogd = Grade(v.onw);
        var honor = 0;
        v.rwg = v.prw = v.dhg = v.dtg = 0;
        if (result == 1)
        {
            v.wp += row == null ? 10 : Tables.Int(row, "winHp");
            honor = row == null ? 10 : Tables.Int(row, "honorWin");
            v.wsw++;
            v.wlw++;
            v.cw++;
            v.pc++;
            v.wc++;
            v.rwg = Tables.Int(Tables.Rows("rewardInfo").FirstOrDefault(x => Tables.Long(x, "winCount") == v.wc), "gold");
        }
        else if (result == 0)
        {
            // As the winner's screen counts it (RecvPvpInfo.SetData): a grade-1 loser loses nothing, another loses down to 100.
            if (v.grd != 1)
                v.wp = Math.Max(100, v.wp - (row == null ? 10 : Tables.Int(row, "loseHp")));
            honor = row == null ? 0 : Tables.Int(row, "honorLose");
            v.wsl++;
            v.wll++;
            v.cw = 0;
            v.pc++;
        }
        // The day's honor is capped at HonorMax; hero kills and destroyed towers pay KillHeroGold and DestroyTowerGold
        // (one entry per kill, the last repeated) up to the day's goldMax each; the day's win and play counts pay rewardInfo
        // and playRewardInfo (see Today).
        honor = Math.Clamp(honor, 0, Math.Max(0, v.drm - v.hd));
        v.hnr += honor;
        v.hd = v.drs = v.hd + honor;
        int Gold(string col, int count)
        {
            var golds = Tables.Longs(row, col);
            return golds.Count == 0 ? 0 : Enumerable.Range(0, Math.Max(count, 0)).Sum(i => (int)golds[Math.Min(i, golds.Count - 1)]);
        }
        v.dhg = Math.Clamp(Gold("KillHeroGold", heroKills), 0, Math.Max(0, v.dhm - v.dhs));
        v.dhs += v.dhg;
        v.dtg = Math.Clamp(Gold("DestroyTowerGold", towers), 0, Math.Max(0, v.dtm - v.dts));
        v.dts += v.dtg;
        if (result is 0 or 1)
            v.prw = Tables.Int(Tables.Rows("playRewardInfo").FirstOrDefault(x => Tables.Long(x, "playCount") == v.pc), "gold");
        v.dw = v.daw += v.rwg + v.prw;
        p.user.gold += v.rwg + v.prw + v.dhg + v.dtg;
        Count(p, "pvpPlay");
        if (result == 1)
            Count(p, "pvpWin");
        v.grd = Grade(v.wp);
        if (v.wp > v.bsr)
            v.bsr = v.wp;
        p.user.wp = v.wp;
        p.user.hnr += v.hnr - v.ohr;
        p.user.grd = v.grd;
        var json = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(v));
        conn.Send(Pk.GameOverOK, BitConverter.GetBytes(json.Length), json);
        if (room != null && room.Seats.All(s => s.Over || s.Conn == null))
            foreach (var s in room.Seats)
                roomBySid.Remove(s.Sid);
    }

    int Grade(int wp)
    {
        var rows = Tables.Rows("pvpInfo").OrderBy(r => Tables.Long(r, "code")).ToList();
        var row = rows.FirstOrDefault(r => wp <= Tables.Long(r, "maxWp")) ?? rows.LastOrDefault();
        return row == null ? 1 : Tables.Int(row, "code");
    }

    void Forward(Conn conn, ushort id, byte[] p)
    {
        var room = conn.Room;
        var seat = room?.SeatOf(conn);
        if (seat == null)
            return;
        if (id == Pk.RelayReady || id == Pk.RelayCommand)
        {
            var turn = BitConverter.ToInt32(p, 8);
            if (id == Pk.RelayReady) seat.LastReady = turn;
            else seat.LastCommand = turn;
        }
        if (id == Pk.DataCheck)
            conn.Send(Pk.DataCheckOK);
        if (room.Ai)
        {
            if (id == Pk.RelayPing)
                conn.Send(Pk.RelayPingOK, p[4..]);
            return;
        }
        room.Other(seat)?.Conn?.SendRaw(p);
    }

    void OnClose(Conn conn)
    {
        queue.RemoveAll(q => q.conn == conn);
        var room = conn.Room;
        var seat = room?.SeatOf(conn);
        if (seat == null)
            return;
        seat.Conn = null;
        var other = room.Other(seat);
        if (!room.Started)
        {
            foreach (var s in room.Seats)
                roomBySid.Remove(s.Sid);
            other?.Conn?.Send(Pk.OtherCancel);
        }
        else if (!seat.Over)
            other?.Conn?.Send(Pk.GameOtherOut, BitConverter.GetBytes(seat.LastReady), BitConverter.GetBytes(seat.LastCommand));
    }
}

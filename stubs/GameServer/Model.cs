// Stand-in for the game server's player data: the wire shapes the client reads and each player's state.
namespace GameServer;

public class UserInfo { public string id = ""; public int uid; public string name = ""; public int lv = 1; public int exp; public int gold; public int elx; public int dia; public int st; public int stmax; public int sttk; public int pic; public int deck = 1; public int hnr; public int grd; public int wp; public int ess; public int na; }
public class GrowInfo { public int gdr; public int gold; public int ggn; public int gup; public int gmx; public int elx; public int egn; public int eup; public int emx; }
public class DeckInfo { public int did; public string name = ""; public List<long> hs = new(); public List<long> us = new(); public long rt; }
public class HeroInfo { public long c; public int e1; public int e2; public int e3; public int e4; public int t; }
public class EquipInfo { public int q; public int c; public int b; public int a; public int e; public int bd; }
public class ItemInfo { public int c; public int t; }
public class UnitUpgrade { public int c; public int n; public int r; }
public class MailInfo { public int i; public int c; public int l; public List<ItemInfo> r = new(); public string p = "[]"; }
public class ExploreInfo { public int ch; public List<int> hrs = new(); public int st; public int et; }
public class SupplySlot { public int s; public int t; public int r; public int d; }
public class AttendanceInfo { public int c; public int o; public int r; }
public class AdsView { public int nt; public int vc; public int nt1; public int vc1; public int nt2; public int vc2; }
public class FreeGacha { public int ct; public int cl; }
public class LimitShop { public int c; public int b; }
public class Smode { public int ct; public List<int> sc = new(); public List<int> sr = new(); public List<int> uh = new(); public int rt; }
public class NoticeInfo { public int c; public string t = ""; public int m = -1; public int o; public string i = ""; public string url = ""; public int s; public int a; public int ltc; public int l; public int l2; public string tag = ""; }
public class GrowMission { public int code; public int count; public int reward; }
public class GrowMissionInfo { public int group; public List<GrowMission> ml = new(); }

public class PvpInfo
{
    public string lg = ""; public int rk; public int wsw; public int wsl; public int wlw; public int wll; public int bsr; public int brk; public long slt;
    public int hnr; public int grd = 1; public int wp; public int hd; public int cw; public int ogr; public int owp; public int oow; public int onw; public int ogd; public int ohr;
    public int dhs; public int dhg; public int dhm; public int dts; public int dtg; public int dtm; public int daw; public int rwg; public int prw; public int drs; public int drm;
    public int dw; public int dx; public int pc; public int wc; public int hottime;
}

public class GuildInfo { public string na = ""; public int em; public int jt; public string nt = ""; public string it = ""; public int lv = 1; public int pt; public int mc; public int mx = 30; public int gi; }
public class GuildMember { public int ggd; public int lst; public string nam = ""; public int pic; public int nan; public int grd; public int scr; public int uid; }
public class GuildLog { public int t; public int y; public string p = ""; public long u; }
public class GuildRequestUser { public long u; public string n = ""; public int p; public int g; public int s; }

public class Guild
{
    public GuildInfo info = new();
    public Dictionary<int, int> grades = new();
    public List<int> requests = new();
    public List<GuildLog> logs = new();
}

public class Player
{
    public string pid = "";
    public int ptype;
    public string sid = "";
    public int tutorial;
    public UserInfo user = new();
    public GrowInfo grow = new();
    public List<DeckInfo> decks = new();
    public List<HeroInfo> heroes = new();
    public List<int> units = new();
    public List<UnitUpgrade> unitupg = new();
    public List<int> cs = new();
    public List<int> acs = new();
    public List<int> ss = new();
    public List<int> cls = new();
    public List<EquipInfo> equips = new();
    public List<ItemInfo> items = new();
    public List<MailInfo> mailbox = new();
    public List<ExploreInfo> explores = new();
    public List<SupplySlot> slots = new();
    public AdsView adv = new();
    public FreeGacha freegacha = new();
    public List<AttendanceInfo> attendcur = new();
    public PvpInfo pvp = new();
    public Smode smode = new();
    public List<int> smbuff = new();
    public List<LimitShop> limit = new();
    public List<long> limitbuy = new();
    public Dictionary<string, int> missions = new();
    public List<string> missionsDone = new();
    public List<int> growDone = new();
    public List<int> ptypes = new();
    public int guid;
    public int pushon;
    public int nightpush;
    public int nextEquip = 1;
    public int nextMail = 1;
    public long stageSeq;
    public int stageCode;
    public object stageExit;
    public string lastAttendDay = "";
    public List<string> coupons = new();
    public List<NoticeInfo> notices = new();
    public int seen;
    public string pvpDay = "";
}

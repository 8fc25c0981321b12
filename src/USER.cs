using System;
using System.Collections.Generic;
/// <summary>
/// Plain value struct of fields: a copy carries its own numbers, and a default instance has 0 in
/// every numeric field and null in lg.
/// </summary>
[System.Serializable]
public struct PvpInfo
{
	public string lg;
	public int rk;
	public int wsw;
	public int wsl;
	public int wlw;
	public int wll;
	public int bsr;
	public int brk;
	public long slt;
	public int hnr;
	public int grd;
	public int wp;
	public int hd;
	public int cw;
	public int ogr;
	public int owp;
	public int oow;
	public int onw;
	public int ogd;
	public int ohr;
	public int dhs;
	public int dhg;
	public int dhm;
	public int dts;
	public int dtg;
	public int dtm;
	public int daw;
	public int rwg;
	public int prw;
	public int drs;
	public int drm;
	public int dw;
	public int dx;
	public int pc;
	public int wc;
	public int hottime;
	/// <summary>
	/// Returns the fixed starting record: lg is the string "1", rk is 1, and every other field is
	/// 0, including those not assigned below, because a new struct starts zeroed.
	/// </summary>
	public static PvpInfo SetTutorial()
	{
		PvpInfo pvpInfo = new PvpInfo();
		pvpInfo.lg = "1";
		pvpInfo.rk = 1;
		pvpInfo.wsw = 0;
		pvpInfo.wsl = 0;
		pvpInfo.wlw = 0;
		pvpInfo.wll = 0;
		pvpInfo.bsr = 0;
		pvpInfo.brk = 0;
		pvpInfo.slt = 0L;
		pvpInfo.hnr = 0;
		pvpInfo.grd = 0;
		pvpInfo.wp = 0;
		pvpInfo.hd = 0;
		pvpInfo.ogr = 0;
		pvpInfo.owp = 0;
		pvpInfo.oow = 0;
		pvpInfo.onw = 0;
		pvpInfo.ohr = 0;
		pvpInfo.hottime = 0;
		return pvpInfo;
	}
}
/// <summary>
/// Every list here is null until assigned, so code reading a partly filled instance must check for
/// null before iterating.
/// </summary>
[Serializable]
public class Recv_GetAll
{
	public ResultCode rs;

	public RecvSystemInfo sys;

	public UserInfo user;

	public GrowInfo grow;

	public List<DeckInfo> decks;

	public List<HeroInfo> heroes;

	public List<int> units;

	public List<UnitUpgrade> unitupg;

	public List<int> cs;

	public List<int> acs;

	public List<int> ss;

	public List<int> cls;

	public List<EquipInfo> equips;

	public List<ItemInfo> items;

	public List<HotTimeInfo> ht;

	public List<NoticeInfo> notice;

	/// <summary>
	/// Starts at -1 until assigned, which keeps it apart from a received 0.
	/// </summary>
	public int alertmission = -1;
}
[Serializable]
public class Recv_UserInfo
{
	public ResultCode rs;

	public RecvSystemInfo sys;

	public UserInfo user;

	public GrowInfo grow;

	public int alertmission = -1;
}
[Serializable]
public class Recv_UserInfo_Pic
{
	public ResultCode rs;

	public RecvSystemInfo sys;

	public UserInfo_Pic user;
}
public class Recv_PVP_Lobby
{
	public ResultCode rs;

	public RecvSystemInfo sys;

	/// <summary>
	/// Being a struct, pvpinfo is never null; without a value it holds all zeros and a null lg.
	/// </summary>
	public PvpInfo pvpinfo;

	public PvpSever pvpsvr;

	/// <summary>
	/// curss and endst start at -1 until assigned, the same as alertmission in the other classes.
	/// </summary>
	public int curss = -1;

	public int endst = -1;
}
[Serializable]
public class Recv_Mission_Get
{
	public ResultCode rs;

	public RecvSystemInfo sys;

	public User_Property user;

	public List<ItemInfo> items;

	public List<EquipInfo> equips;

	public List<int> units;

	public List<int> dayc;

	public List<int> dayo;

	public List<int> seac;

	public List<int> seao;

	public List<int> achc;

	public List<int> acho;

	public int curss = -1;

	public int endst = -1;

	/// <summary>
	/// Starts as an empty string, not null, so string calls on it work before assignment.
	/// </summary>
	public string googleachieve = string.Empty;

	public int alertmission = -1;
}
[Serializable]
public class GuildInfo
{
	public string na;

	public int em;

	public int jt;

	public string nt;

	public string it;

	public int lv;

	public int pt;

	public int mc;

	public int mx;

	/// <summary>
	/// Starts at -1 until assigned, as do uid in GuildMember and guid in Recv_GuildMaster.
	/// </summary>
	public int gi = -1;
}
[Serializable]
public class GuildMember
{
	public int ggd;

	public int lst;

	public string nam;

	public int pic;

	public int nan;

	public int grd;

	public int scr;

	public int uid = -1;
}
[Serializable]
public class Recv_GuildMaster
{
	public ResultCode rs;

	public RecvSystemInfo sys;

	public List<GuildRequestUser> reqlist;

	public GuildInfo ginfo;

	public GuildMember gmember;

	/// <summary>
	/// Both this list and reqlist are null until assigned.
	/// </summary>
	public List<GuildMember> gmlist;

	public int guid = -1;
}

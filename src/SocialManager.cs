/*
 * Serializable guild payloads: summary rows, join-request rows, log entries, and two responses
 * that each start with the shared ResultCode and RecvSystemInfo header. Recv_GuildInfo returns a
 * guild together with its member list, and Recv_GuildLog returns the list of log entries.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

#region StructureInfo

[Serializable]
public struct GuildBasicInfo
{
	public int gd;
	public string na;
	public int eb;
	public int jt;
	public string lr; //current
	public int mc;
	public int mx;
	public string it;
}
[Serializable]
public struct GuildRequestUser
{
	public long u;
	public string n;
	public int p;
	public int g;
	public int s;
}
[Serializable]
public struct GuildLog
{
	public int t;
	public int y; //log type
	public string p; //nickname;
	public long u;
}

[Serializable]
public struct Recv_GuildInfo
{
	public ResultCode rs;
	public RecvSystemInfo sys;
	public GuildInfo ginfo;
	public List<GuildMember> gmlist;
}

[Serializable]
public struct Recv_GuildLog
{
	public ResultCode rs;
	public RecvSystemInfo sys;
	public List<GuildLog> glogs;
}
#endregion

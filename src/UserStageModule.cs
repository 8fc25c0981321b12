/*
 * Guild responses: request and plaza return lists of GuildBasicInfo, withdraw returns an int guid,
 * and create and get return the guild with its member list, as Recv_GuildInfo does.
 * Recv_GuildUserInfo reuses the PVPRankInfo row for one user's details.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public struct Recv_GuildRequest
{
	public ResultCode rs;
	public RecvSystemInfo sys;
	public int guid;
	public List<GuildBasicInfo> jlist;
}

[System.Serializable]
public struct Recv_GuildPlaza
{
	public ResultCode rs;
	public RecvSystemInfo sys;
	public List<GuildBasicInfo> rlist;
	public List<GuildBasicInfo> jlist;
}

[System.Serializable]
public struct Recv_GuildWithdraw
{
	public ResultCode rs;
	public RecvSystemInfo sys;
	public int guid;
}

[System.Serializable]
public struct Recv_GuildCreate
{
	public ResultCode rs;
	public RecvSystemInfo sys;
	public GuildInfo ginfo;
	public List<GuildMember> gmlist;
	public User_Property user;
}

[System.Serializable]
public struct Recv_GuildUserInfo
{
	public ResultCode rs;
	public RecvSystemInfo sys;
	public PVPRankInfo userinfo;
}

[System.Serializable]
public struct Recv_GuildGet
{
	public ResultCode rs;
	public RecvSystemInfo sys;
	public GuildInfo ginfo;
	public List<GuildMember> gmlist;
}

/*
 * Serializable payloads for notices and PVP ranking. NotiJson holds one text in each of its kr, jp
 * and en fields. Recv_PVP_TopRank pairs the shared ResultCode and RecvSystemInfo header with a
 * list of PVPRankInfo rows, while Recv_PVP_DetailRank has only that header.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct NotiJson
{
	public string kr;
	public string jp;
	public string en;
}

[System.Serializable]
public struct PVPRankInfo
{
    public int r;
    public int u;
    public string n;
    public int l;
    public int p;
    public int g;
    public int w;
    public List<long> hs;
	public List<long> eq1;
	public List<long> eq2;
	public List<long> eq3;
	public List<long> us;
	public int bs;
	public int aw;
	public int sw;
	public int na;
	public int ge;
	public string gn;
}

#region StructureInfo
public struct Recv_PVP_TopRank
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public List<PVPRankInfo> ranklist;
}
public struct Recv_PVP_DetailRank
{
	public ResultCode rs;
	public RecvSystemInfo sys;
}

#endregion

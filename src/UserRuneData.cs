/*
 * Rune records, rune table slots and their responses, plus two material records for rune making.
 * ReduceMat and RuneMakingMatInfo have the same item id and count layout but are separate types,
 * so neither can be assigned to the other. Both responses name their header fields result and
 * system.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct RuneInfo
{
    public int rid;
    public int code;
    public int grade;
    public List<int> subp;
    public int setid;
}

#region RuneMake
public struct ReduceMat
{
    public int m_nItemID;
    public int m_nCount;
}

public struct RuneMakingMatInfo
{
    public int m_nItemID;
    public int m_nCount;
}

#endregion


[Serializable]
public struct RuneTableInfo
{
    public int rtid;
    public int code;
    public List<int> mslot;
    public List<int> uslot;
    public int csk;
}
[Serializable]
public struct Recv_RuneInfo
{
    public ResultCode result;
    public RecvSystemInfo system;
    public List<RuneInfo> runes;
}
[Serializable]
public struct Recv_RuneTableInfo
{
    public ResultCode result;
    public RecvSystemInfo system;
    public List<RuneTableInfo> rtables;
}

/*
 * PVP matching and AI battle payloads. Recv_RoomComplete has no rs and sys header and flattens the
 * opponent into one record holding deck heroes and units, crest, side, seed and profile fields.
 * The AI battle enter, exit, get and reset responses carry the shared header. All but enter nest a
 * Recv_Smode with counters and int lists, and get also adds a Recv_Smbuff.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public struct Recv_RoomComplete
{
    public int code;
    public int stick;
    public string act;
    public int rank;
    public int usertype;
    public List<EnemyHeroInfo> heroes;
    public List<int> units;
    /// <summary>
    /// crest is a long here but an int in Recv_PVP_EnemyDeckInfo, so copying this value into that
    /// struct needs a narrowing cast.
    /// </summary>
    public long crest;
    public int side;
    public int seed;
    public string name;
    public long pvpid;
    public int owp;
    public int grade;
    public int na;
    public int pic;
    public int guid;
    public int ge;
    public string gn;
}

[Serializable]
public struct Recv_TrySocial
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public int status; //~20000 not joined. 20001~ joined
    public UserSumup current;
    public UserSumup other;
}

[Serializable]
public struct Recv_ConnectSocial
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public int connect;
}

[Serializable]
public struct Recv_Smode
{
    public int ct;
    public List<int> sc;
    public List<int> sr;
    public List<int> uh;
    public int rt;
}

[Serializable]
public struct Recv_Smbuff
{
    public int rt;
    public List<int> bf;
}

[Serializable]
public struct Recv_AiBattle_Enter
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public int result;
    public User_Property user;
}

[Serializable]
public struct Recv_AiBattle_Exit
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    /// <summary>
    /// Exit rewards arrive as plain ints, unlike the ItemInfo rewards in other responses.
    /// </summary>
    public List<int> rewards;
    public User_Property user;
    public List<EquipInfo> equips;
    public List<ItemInfo> items;
    public Recv_Smode smode;
}

[Serializable]
public struct Recv_AiBattle_Get
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public Recv_Smode smode;
    public Recv_Smbuff smbuff;
}

[Serializable]
public struct Recv_AiBattle_Reset
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public User_Property user;
    public Recv_Smode smode;
}

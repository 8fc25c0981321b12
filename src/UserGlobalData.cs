/*
 * Responses for deck info and single-resource grants. Each carries the shared header plus a field
 * named user, whose type varies: User_Property for diamond, gold, honor, elixir and deck,
 * User_LevelExp for experience, and StaminaInfo for stamina. Code that switches between these
 * responses must use the matching type.
 */
using System;
using UnityEngine;

#region StructureInfo
[Serializable]
public struct Recv_DeckInfo
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public DeckInfo deck;
    public User_Property user;
}

[Serializable]
public struct Recv_AddDia
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public User_Property user;
}

[Serializable]
public struct Recv_AddExp
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public User_LevelExp user;
}

[Serializable]
public struct Recv_AddGold
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public User_Property user;
}

[Serializable]
public struct Recv_AddHonor
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public User_Property user;
}

[Serializable]
public struct Recv_AddElixir
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public User_Property user;
}

[Serializable]
public struct Recv_AddStamina
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public StaminaInfo user;
}
#endregion

/*
 * Serializable data for free gacha, PVP opponent decks, limited shop purchases, the main lobby and
 * supply slots. An opponent hero holds a code, four equipment slots e1 to e4 and a talent.
 * Recv_PVP_EnemyDeckInfo lists these heroes along with unit ints and a crest. The four supply
 * responses share the result header and return slot lists, plus items, user or hero data depending
 * on the operation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public struct FreeGacha
{
    public int ct; //count
    public int cl; //Clear Time
}

#region StructureInfo
[Serializable]
public struct EnemyEquipInfo
{
	public int c; //code
	public int b; //add
	public int a; //awake
}
[Serializable]
public struct EnemyHeroInfo
{
	public int c; //code
	public EnemyEquipInfo e1;
	public EnemyEquipInfo e2;
	public EnemyEquipInfo e3;
	public EnemyEquipInfo e4;
	public int t; //talent
}

[Serializable]
public struct Recv_PVP_EnemyDeckInfo
{
	/// <summary>
	/// This response names its header fields result and system rather than rs and sys.
	/// </summary>
	public ResultCode result;
	public RecvSystemInfo system;
	public List<EnemyHeroInfo> heroes;
	public List<int> units;
	public int crest;
}

[Serializable]
public struct LimitShop
{
    public int c; //Code
    public int b; //Buy Count
}

[Serializable]
public struct Recv_MainLobby
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public int newssgrade;
    public AdsView adv;
    public List<AttendanceInfo> attends;
    public FreeGacha freegacha;
    public List<AttendanceInfo> attendcur;
	/// <summary>
	/// The guid, ge and gn trio also appears in Recv_RoomComplete, and ge and gn appear in
	/// PVPRankInfo.
	/// </summary>
	public int guid;
	public int ge;
	public string gn;
}

public struct Recv_Supply_Get
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public List<SupplySlot> slots;
}

public struct Recv_Supply_Request
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public List<SupplySlot> slot;
    public List<ItemInfo> items;
    public User_Property user;
}

public struct Recv_Supply_Complete
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public List<SupplySlot> slot;
    public List<ItemInfo> items;
    public List<EquipInfo> equips;
    public HeroInfo hero;
}

public struct Recv_Supply_Extend
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public List<SupplySlot> slot;
    public User_Property user;
}
#endregion

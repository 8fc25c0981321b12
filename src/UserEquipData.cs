/*
 * Equipment records and the server responses that change them: fetch, add, upgrade, sell, enhance
 * and disassemble. New or changed gear comes back as EquipInfo lists, consumed gear as int lists
 * in removed, and currency changes as a User_Property.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct EquipInfo
{
    public int q;
    public int c;
    public int b;
    public int a;
    public int e;
    public int bd;
}


#region StructureInfo
[Serializable]
public struct Recv_EquipInfo
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public List<EquipInfo> equips;
}

[Serializable]
public struct Recv_EquipUpgrade
{
	public ResultCode rs;
	public RecvSystemInfo sys;
	public List<EquipInfo> equip;
	public List<int> removed;
    public User_Property user;
}

[Serializable]
public struct Recv_EquipSell
{
	public ResultCode rs;
	public RecvSystemInfo sys;
	public List<int> removed;
	public User_Property user;
}

[Serializable]
public struct Recv_EquipAdds
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public List<EquipInfo> equips;
}

[Serializable]
public struct Recv_EquipEnhance
{
    /// <summary>
    /// Enhance and disassemble name their header fields result and system instead of rs and sys, so
    /// code that reads them must use these names.
    /// </summary>
    public ResultCode result;
    public RecvSystemInfo system;
    public List<EquipInfo> equip;
    public List<int> removed;
    public List<ItemInfo> items;
    public User_Property user;
}

[Serializable]
public struct Recv_EquipDisassemble
{
    public ResultCode result;
    public RecvSystemInfo system;
    public List<int> removed;
    public List<ItemInfo> newitems;
    public List<ItemInfo> items;
}
#endregion

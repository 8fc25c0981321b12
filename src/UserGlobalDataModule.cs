/*
 * Responses for ad viewing, inventory, gacha and mission events, plus the InvenInfo slot record.
 * The inventory responses name their header fields result and system. Recv_Mission_AddEvent
 * carries a bool result separate from its ResultCode, so these are two different fields.
 */
using System.Collections.Generic;

[System.Serializable]
public struct Recv_ViewAD
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public AdsView adv;
    public List<ItemInfo> rewards;
	public User_Property user;
	public GrowInfo grow;
}

[System.Serializable]
public struct InvenInfo
{
	public int iid;
	public long code;
	public int cnt;
	public int opt;
}
[System.Serializable]
public struct Recv_InvenInfo
{
	public ResultCode result;
	public RecvSystemInfo system;
	public List<InvenInfo> invens;
}

[System.Serializable]
public struct Recv_InvenAddItem
{
	public ResultCode result;
	public RecvSystemInfo system;
	public InvenInfo inven;
}

public struct Recv_Gacha_Result
{
	public ResultCode rs;
	public RecvSystemInfo sys;
	public List<ItemInfo> rewards;
	public User_Property user;
	public List<ItemInfo> items;
	public List<EquipInfo> equips;
	public FreeGacha freegacha;
}

[System.Serializable]
public struct Recv_Mission_AddEvent
{
	public ResultCode rs;
	public RecvSystemInfo sys;
	public bool result;
}

/*
 * Growth mission data: each mission has a code, count and reward, and missions are grouped under
 * an integer group. The get response returns growth info with user properties; the mission
 * response returns the groups plus items, equipment and units.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct GrowMission
{
	public int code;
	public int count;
	public int reward;
}

[Serializable]
public struct GrowMissionInfo
{
	public int group;
	public List<GrowMission> ml;
}

[Serializable]
public struct Recv_GetGrow
{
	public ResultCode rs;
	public RecvSystemInfo sys;
	public GrowInfo grow;
	public User_Property user;
}

[Serializable]
public struct Recv_GrowMission_Get
{
	public ResultCode rs;
	public RecvSystemInfo sys;
	public List<GrowMissionInfo> eml;
	public User_Property user;
	public List<ItemInfo> items;
	public List<EquipInfo> equips;
	public List<int> units;
}

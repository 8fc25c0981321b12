/*
 * Expedition data: an ExploreInfo ties a character code and a hero list to start and end times.
 * The get, go and complete responses return one or more of these, and completion also returns user
 * and equipment changes.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct ExploreInfo
{
    public int ch; //char code
    public List<int> hrs; //heroes
    public int st;  //Start Time
    public int et;  //End Time
}

[Serializable]
public struct Recv_Explore_Get
{
	public ResultCode rs;
	public RecvSystemInfo sys;
	public List<ExploreInfo> explores;
}

[Serializable]
public struct Recv_Explore_Go
{
	public ResultCode rs;
	public RecvSystemInfo sys;
	public ExploreInfo explore;
}

[Serializable]
public struct Recv_Explore_Complete
{
	public ResultCode rs;
	public RecvSystemInfo sys;
	public User_Property user;
	public List<EquipInfo> equips;
	public ExploreInfo explore;
}

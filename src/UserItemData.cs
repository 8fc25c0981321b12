/*
 * Item, shop, stage and hero-exchange payloads. ItemInfo holds two ints, c and t, and comes back
 * in most responses that change items. The stage and special-stage reward responses return
 * User_ExpGold, while the other responses here return User_Property. The stage info responses
 * return StaminaInfo.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct ItemInfo
{
    public int c;
    public int t;
}
#region StructureInfo
[Serializable]
public struct Recv_ItemInfo
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public List<ItemInfo> items;
}

[Serializable]
public struct Recv_ItemAdds
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public List<ItemInfo> items;
}

[Serializable]
public struct Recv_SpecialStageReward
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public User_ExpGold user;
    public StageReward rewards;
}

public struct Recv_Hero_Exchange
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public List<ItemInfo> items;
    public User_Property user;
}

public struct Recv_Hero_Make
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public List<ItemInfo> items;
    public HeroInfo hero;
    public List<EquipInfo> equips;
}
public struct Recv_Hero_Upgrade
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public HeroInfo hero;
    public List<ItemInfo> items;
    /// <summary>
    /// Besides the hero and its items, an upgrade returns a DeckInfo list, as
    /// Recv_Unit_CompleteUpgrade also does.
    /// </summary>
    public List<DeckInfo> decks;
    public User_Property user;
}
[Serializable]
public struct Recv_Shop_Info
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    /// <summary>
    /// Shop info and shop buy share the limitbuy, limit and dailydue fields, so a buy response
    /// carries the same purchase-limit state as an info response.
    /// </summary>
    public List<long> limitbuy;
    public List<LimitShop> limit;
    public List<LimitShop> dailydue;
    public string dp;
}

[Serializable]
public struct Recv_Shop_Buy
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public List<long> limitbuy;
    public List<LimitShop> limit;
    public List<LimitShop> dailydue;
    public List<ItemInfo> items;
    public User_Property user;
}

[Serializable]
public struct Recv_Usecoupon
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public int couponcode;
}

[Serializable]
public struct Recv_ListDeckInfo
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public List<DeckInfo> decks;
}
[Serializable]
public struct Recv_StageReward
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public StageReward rewards;
    public User_ExpGold user;
	/// <summary>
	/// Regular stage rewards add equipment and item lists, which Recv_SpecialStageReward does not
	/// have.
	/// </summary>
	public List<EquipInfo> equips;
	public List<ItemInfo> items;
}

[Serializable]
public struct Recv_StageInfo
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    /// <summary>
    /// Stage info and special stage info both return stamina as a StaminaInfo in user.
    /// </summary>
    public StageInfo stage;
    public StaminaInfo user;
}


[Serializable]
public struct Recv_SpecialStageInfo
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public SpecialStageInfo stage;
    public StaminaInfo user;
}

[Serializable]
public struct Recv_StageOpenInfo
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public List<int> cs;
    public List<int> acs;
    public List<int> ss;
    public List<int> cls;
}
#endregion

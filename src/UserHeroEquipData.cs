/*
 * A hero equipment code with its enhance level, plus the responses for setting equipment or
 * talent, which return the updated HeroInfo.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct HeroEquip
{
	public int m_nCode;
	public int m_nEnchance;
}
#region StructureInfo
public struct Recv_Hero_SetEquip
{
	public ResultCode rs;
	public RecvSystemInfo sys;
	public HeroInfo hero;
	public List<EquipInfo> equip;
}
public struct Recv_Hero_SetTalent
{
	public ResultCode rs;
	public RecvSystemInfo sys;
	public HeroInfo hero;
}

#endregion

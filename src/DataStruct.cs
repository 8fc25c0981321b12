/*
 * Enhance materials as parallel id and count lists, a summon kind, and a serializable address and
 * key pair.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public struct EnhanceMat
{
	public List<int> m_ListItemID;
	public List<int> m_ListItemCount;
	public int m_nOverLab;
}

public enum ENTITY_SUMMON_TYPE
{
	Normal,
	Summon,
};

[Serializable]
public struct PvpSever
{
	public string addr;
	public string key;
}

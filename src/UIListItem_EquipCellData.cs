/*
 * Carries one row's index and equipment info, which is null for an empty cell, into
 * UIListItem_Equip.UpdateData.
 */
using UnityEngine;
using System;

public class UIListItem_EquipCellData : IReuseCellData
{
	public UIListItem_EquipCellData(int index, RecvEquipInfo data)
    {
		m_Index = index;
        m_RecvEquipInfo = data;
    }
	public int Index
	{
		get { return m_Index; }
		set { m_Index = value; }
	}

    public int m_Index;
    public RecvEquipInfo m_RecvEquipInfo;
}

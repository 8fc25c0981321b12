/*
 * Holds what a unit list cell needs: its position, the unit record, whether it is selected, and
 * the sort type the cell uses to choose a badge.
 */
using UnityEngine;
using System;

/// <summary>
/// 리스트 생성의 제네레이션을 담당하는 데이터 클래스로 세팅한다.
/// </summary>
public class UIListItem_UnitCellData : IReuseCellData
{
    public int m_Index;
    public RecvUnitInfo m_UnitInfo;
    public bool m_Select;
    public int m_SortType;

    public UIListItem_UnitCellData(int index, RecvUnitInfo data, bool select, int sortType)
    {
        m_Index = index;
        m_UnitInfo = data;
        m_Select = select;
        m_SortType = sortType;
    }
    public int Index
    {
        get { return m_Index; }
        set { m_Index = value; }
    }
}

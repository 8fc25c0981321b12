using UnityEngine;
using System;

/// <summary>
/// 리스트 생성의 제네레이션을 담당하는 데이터 클래스로 세팅한다.
/// </summary>
public class UIListItem_WorldCellData : IReuseCellData
{
    public int m_Index;
    public bool m_Select;
    public int code = 1;

    public UIListItem_WorldCellData(int index, int code, bool select)
    {
        m_Index = index;
        this.code = code;
        m_Select = select;
    }
    public int Index
    {
        get { return m_Index; }
        set { m_Index = value; }
    }
}

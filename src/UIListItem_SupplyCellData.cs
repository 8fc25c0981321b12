/*
 * Carries one reusable list cell's position plus the supply record and gacha record it shows.
 * Index reads and writes the same m_index field.
 */
using UnityEngine;
using System;

/// <summary>
/// 리스트 생성의 제네레이션을 담당하는 데이터 클래스로 세팅한다.
/// </summary>
public class UIListItem_SupplyCellData : IReuseCellData
{
    public int m_index;
    public RecvSupplyInfo m_SupplyData;
    public gachaInfo m_GachaInfo;

    public UIListItem_SupplyCellData(int index, RecvSupplyInfo data, gachaInfo info)
    {
        m_index = index;
        m_SupplyData = data;
        m_GachaInfo = info;
    }
    public int Index
    {
        get { return m_index; }
        set { m_index = value; }
    }
}

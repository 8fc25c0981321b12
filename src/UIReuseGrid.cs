using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// List grid: keeps the cell data added to it and makes one row per item from the cell prefab,
/// laid out top to bottom every m_cellHeight units.
/// </summary>
public class UIReuseGrid : MonoBehaviour
{
    public GameObject m_cellPrefab;
    public UIScrollView m_ReuseScrollView;
    public int m_cellHeight = 100;

    private List<IReuseCellData> m_listData = new List<IReuseCellData>();
    private List<UIReuseScrollViewCell> m_listCell = new List<UIReuseScrollViewCell>();

    void Awake()
    {
        if (m_ReuseScrollView == null)
            m_ReuseScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
    }

    public void AddItem(IReuseCellData data, bool update = true)
    {
        m_listData.Add(data);
        if (update)
            UpdateAllCellData();
    }

    public void ClearItem(bool resetPosition = true)
    {
        m_listData.Clear();
        foreach (UIReuseScrollViewCell cell in m_listCell)
        {
            if (cell != null)
                cell.gameObject.SetActive(false);
        }
        if (resetPosition)
            SetPostion(0);
    }

    public void UpdateAllCellData()
    {
        for (int i = 0; i < m_listData.Count; ++i)
        {
            if (i >= m_listCell.Count)
                m_listCell.Add(MakeCell(m_listData[i]));
            UIReuseScrollViewCell cell = m_listCell[i];
            if (cell == null)
                continue;
            cell.gameObject.SetActive(true);
            cell.transform.localPosition = new Vector3(0f, -i * m_cellHeight, 0f);
            cell.UpdateData(m_listData[i]);
        }
        for (int i = m_listData.Count; i < m_listCell.Count; ++i)
        {
            if (m_listCell[i] != null)
                m_listCell[i].gameObject.SetActive(false);
        }
    }

    public void RefreshList()
    {
        for (int i = 0; i < m_listData.Count && i < m_listCell.Count; ++i)
        {
            if (m_listCell[i] != null)
                m_listCell[i].UpdateData(m_listData[i]);
        }
    }

    /// <summary>
    /// Scrolls so the row at index is at the top of the scroll view.
    /// </summary>
    public void SetPostion(int index)
    {
        if (m_ReuseScrollView == null)
            return;
        float offset = index * m_cellHeight;
        SpringPanel spring = m_ReuseScrollView.GetComponent<SpringPanel>();
        if (spring != null)
            spring.enabled = false;
        if (m_ReuseScrollView.panel != null)
            m_ReuseScrollView.panel.clipOffset = new Vector2(0f, -offset);
        m_ReuseScrollView.transform.localPosition = new Vector3(0f, offset, 0f);
    }

    /// <summary>
    /// A prefab without a row component stands for the row class named after the prefab, or after
    /// the cell data class without its "CellData" ending (UIListItem_PolicyCellData ->
    /// UIListItem_Policy); that row's own prefab is used when Resources has one, else the class is
    /// added to a copy of the prefab.
    /// </summary>
    private UIReuseScrollViewCell MakeCell(IReuseCellData data)
    {
        GameObject prefab = m_cellPrefab;
        Type cellType = null;
        if (prefab == null || prefab.GetComponent<UIReuseScrollViewCell>() == null)
        {
            string dataName = data != null ? data.GetType().Name : "";
            if (prefab != null)
                cellType = FindCellType(prefab.name);
            if (cellType == null && dataName.EndsWith("CellData"))
                cellType = FindCellType(dataName.Substring(0, dataName.Length - "CellData".Length));
            if (cellType != null)
            {
                GameObject cellPrefab = Resources.Load<GameObject>(cellType.Name);
                if (cellPrefab != null && cellPrefab.GetComponent(cellType) != null)
                    prefab = cellPrefab;
            }
        }
        if (prefab == null)
            return null;
        GameObject go = Instantiate(prefab, transform);
        UIReuseScrollViewCell cell = go.GetComponent<UIReuseScrollViewCell>();
        if (cell == null && cellType != null)
            cell = go.AddComponent(cellType) as UIReuseScrollViewCell;
        return cell;
    }

    private static Type FindCellType(string name)
    {
        Type type = typeof(UIReuseGrid).Assembly.GetType(name);
        return type != null && type.IsSubclassOf(typeof(UIReuseScrollViewCell)) ? type : null;
    }
}

// Stand-in for NGUI's UIGrid: keeps its children in order (by name when sorted) and places them in plain cells.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
        CellSnap,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
        Custom,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = false;
    public bool repositionNow = false;

    protected virtual void OnEnable()
    {
        repositionNow = true;
    }

    protected virtual void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        Transform myTrans = transform;
        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform t = myTrans.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        // Only Alphabetic sorting is applied in this stub; NGUI also sorts Horizontal and Vertical
        // by position and Custom with a comparison it is given.
        if (sorting == Sorting.Alphabetic)
            list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        return list;
    }

    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index < list.Count ? list[index] : null;
    }

    public bool RemoveChild(Transform t)
    {
        if (t == null || t.parent != transform) return false;
        t.parent = null;
        repositionNow = true;
        return true;
    }

    public virtual void Reposition()
    {
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; ++i)
        {
            int line = maxPerLine > 0 ? i / maxPerLine : 0;
            int place = maxPerLine > 0 ? i % maxPerLine : i;
            float z = list[i].localPosition.z;
            // CellSnap is laid out like Horizontal here; NGUI instead rounds each child's position
            // to the cell size. Pivot offsets are ignored too.
            list[i].localPosition = arrangement == Arrangement.Vertical
                ? new Vector3(cellWidth * line, -cellHeight * place, z)
                : new Vector3(cellWidth * place, -cellHeight * line, z);
        }
    }
}

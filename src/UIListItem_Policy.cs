/*
 * Shows one line of policy text in a reusable list cell. UpdateData puts the cell data's message
 * into the label and sets the label to ResizeFreely while UIPanel_Percent is visible.
 */
using UnityEngine;
using System;

public class UIListItem_Policy : UIReuseScrollViewCell
{
    public UILabel m_Label_Policy;

    private UIListItem_PolicyCellData item;

    public override void UpdateData(IReuseCellData CellData)
    {
        item = (CellData as UIListItem_PolicyCellData);
        // Data of any other type is ignored and the label keeps its old text.
        if (item == null)
            return;

        m_Label_Policy.text = item.m_Message;

        // The overflow mode is only ever set to ResizeFreely here, never set back, so a reused
        // cell keeps it.
        if (UI.IsVisiblePanel<UIPanel_Percent>())
        {
            m_Label_Policy.overflowMethod = UILabel.Overflow.ResizeFreely;
        }
    }
}


/// <summary>
/// Carries the row index and the text shown by UIListItem_Policy.
/// </summary>
public class UIListItem_PolicyCellData : IReuseCellData
{
    public int m_Index;
    public string m_Message;

    public UIListItem_PolicyCellData(int index, string data)
    {
        m_Index = index;
        m_Message = data;
    }

    public int Index
    {
        get { return m_Index; }
        set { this.m_Index = value; }
    }
}

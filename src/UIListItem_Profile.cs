/*
 * Shows one selectable profile picture in a reusable list. UpdateData sets the check mark from the
 * cell data and the icon from GetPictureName of its code. A tap turns the check on at once and
 * passes the code to UIPanel_UserProfileChange.SelectProfile when that panel is found.
 */
using UnityEngine;

public class UIListItem_Profile : UIReuseScrollViewCell
{
    public GameObject m_Group_Use;
    public GameObject m_Group_Check;

    public UISprite m_Sprite_Icon;

    private UIListItem_ProfileCellData m_Item;

    public override void UpdateData(IReuseCellData CellData)
    {
        m_Item = (CellData as UIListItem_ProfileCellData);
        if (m_Item == null)
            return;

        // The check mark mirrors m_Select from the data, so a reused cell does not keep an old
        // check.
        m_Group_Check.SetActive(m_Item.m_Select);
        m_Sprite_Icon.spriteName = CommonDefine.UI.GetPictureName(m_Item.code);
    }

    public void OnButton_Select()
    {
        // The check is turned on before the panel lookup, so it shows even when no panel is found;
        // other rows are not cleared here.
        m_Group_Check.SetActive(true);
        UI.GetPanel<UIPanel_UserProfileChange>((panel) =>
        {
            // m_Item is null until UpdateData has bound valid data, and the selection is skipped
            // then.
            if (panel != null && m_Item != null)
            {
                panel.SelectProfile(m_Item.code);
            }
        });
    }
}


/// <summary>
/// Data for one profile row: index, selected flag and picture code.
/// </summary>
public class UIListItem_ProfileCellData : IReuseCellData
{
    public int m_Index;
    public bool m_Select;
    /// <summary>
    /// The initializer 1 is always replaced by the constructor's code argument.
    /// </summary>
    public int code = 1;

    public UIListItem_ProfileCellData(int index, int code, bool select)
    {
        m_Index = index;
        this.code = code;
        m_Select = select;
    }

    public int Index
    {
        get { return m_Index; }
        set { this.m_Index = value; }
    }
}

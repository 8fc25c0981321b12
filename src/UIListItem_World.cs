/*
 * Shows a country icon for one world list cell and forwards taps on it to the world user-info
 * panel.
 */
using UnityEngine;

public class UIListItem_World : UIReuseScrollViewCell
{
    // comp
    public UISprite m_Sprite_Icon;
    public GameObject m_Group_Select;

    UIListItem_WorldCellData m_Item;

    public override void UpdateData(IReuseCellData CellData)
    {
        m_Item = CellData as UIListItem_WorldCellData;
        if (m_Item == null)
        {
            return;
        }

        m_Group_Select.SetActive(m_Item.m_Select);

        // The table key is a fixed base plus the cell index, so index 3 looks up 9210003. If the
        // lookup fails, the icon keeps its previous sprite.
        long code = 9210000 + m_Item.m_Index;
        countryInfo data = null;
        if (TableManager.Get().m_CountyInfoTable.GetData(code, out data))
        {
            this.m_Sprite_Icon.spriteName = data.icon;
        }
    }

    public void OnButton_Select()
    {
        UI.GetPanel<UIPanel_UserInfoWorld>(delegate (UIPanel_UserInfoWorld panel) {
            if (panel != null && m_Item != null)
            {
                // Selection passes the cell data's code, not its index.
                panel.Select_Nation(m_Item.code);
            }
        });
    }
}

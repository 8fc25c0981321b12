/*
 * Shows one reward slot as either equipment or an item, and opens an info panel for it. UpdateData
 * takes a RewardItemInfo from the cell data, looks its code up in the equipment table and shows
 * the matching group. SetData does the same for a longint pair but does not store cell data, so
 * OnButton_Info only responds after UpdateData.
 */
using UnityEngine;

public class UIListItem_RewardItem : UIReuseScrollViewCell
{
    public GameObject           m_Group_Item;
    public UISprite             m_Sprite_ItemFrame;
    public UISprite             m_Sprite_ItemIcon;
    public UISprite             m_Sprite_ItemBG;
    public GameObject           m_Group_Equip;
    public UISprite             m_Sprite_EquipFrame;
    public UISprite             m_Sprite_EquipIcon;
    public UISprite             m_Sprite_EquipBG;
    public GameObject           m_Object_Complete;
    public UILabel              m_Label_Count;

    /// <summary>
    /// Set only by UpdateData; OnButton_Info does nothing while it is null.
    /// </summary>
    UIListItem_RewardItemCellData m_CellData;

    // ===========================================================
    // Function
    // ===========================================================
    public override void UpdateData(IReuseCellData CellData)
    {
        UIListItem_RewardItemCellData data = CellData as UIListItem_RewardItemCellData;
        if( data == null )
        {
            return;
        }

        m_CellData = data;

        m_Object_Complete.SetActive(m_CellData.m_RewardItem_Info.complete);

        equipInfo temp;
        // A code found in the equipment table shows the equipment group. Its frame and background
        // come from the grade, so grade 3 gives Weapone_Frame_3 and Item_Bg_3, and the count is
        // always X1.
        if (TableManager.Get().m_EquipInfoTable.GetData(m_CellData.m_RewardItem_Info.code, out temp))
        {
            m_Group_Item.SetActive(false);
            m_Group_Equip.SetActive(true);

            m_Sprite_EquipFrame.spriteName = string.Format("Weapone_Frame_{0}", temp.grade);
            m_Sprite_EquipBG.spriteName = string.Format("Item_Bg_{0}", temp.grade);
            m_Sprite_EquipIcon.spriteName = temp.icon;
            m_Label_Count.text = "X1";
        }
        else
        {
            // A code not in the equipment table is wrapped in a RecvItemInfo, with the code cast
            // to int as c and piece as t. The icon, job-class background and count shown then come
            // from that object's GetHeroToken_ helpers and m_nCount.
            RecvItemInfo itemInfo = new RecvItemInfo(new ItemInfo() { c = (int)m_CellData.m_RewardItem_Info.code, t = m_CellData.m_RewardItem_Info.piece });

            m_Group_Item.SetActive(true);
            m_Group_Equip.SetActive(false);

            m_Group_Item.SetActive(true);
            m_Group_Equip.SetActive(false);

            m_Sprite_ItemIcon.spriteName = itemInfo.GetHeroToken_HeroIcon();
            m_Sprite_ItemBG.spriteName = CommonDefine.UI.Hero.GetJobClass_SpriteName(itemInfo.GetHeroToken_HeroType(), false);
            m_Label_Count.text = string.Format("X{0}", itemInfo.m_nCount);
        }
    }

    public void SetData(longint info, bool complete)
    {
        m_Object_Complete.SetActive(complete);

        equipInfo temp;
        // Here lValue is the code looked up. For a code not in the equipment table, nValue is the
        // count shown and the icon comes from GetMailItemIconName instead of a RecvItemInfo.
        if (TableManager.Get().m_EquipInfoTable.GetData(info.lValue, out temp)) 
        {
            m_Group_Item.SetActive(false);
            m_Group_Equip.SetActive(true);

            m_Sprite_EquipFrame.spriteName = string.Format("Weapone_Frame_{0}", temp.grade);
            m_Sprite_EquipBG.spriteName = string.Format("Item_Bg_{0}", temp.grade);
            m_Sprite_EquipIcon.spriteName = temp.icon;
            m_Label_Count.text = "X1";
        }
        else
        {
            m_Group_Item.SetActive(true);
            m_Group_Equip.SetActive(false);

            m_Group_Item.SetActive(true);
            m_Group_Equip.SetActive(false);

            m_Sprite_ItemIcon.spriteName = CommonDefine.UI.GetMailItemIconName((int)info.lValue);
            m_Label_Count.text = string.Format("X{0}", info.nValue);
        }
    }

    // ===========================================================
    // OnButton
    // ===========================================================
    public void OnButton_Info()
    {
        if( m_CellData != null )
        {
            UI.SetVisiblePanel<UIPanel_Info>(true, (UIPanel_Info uiPanel) => {
                if( uiPanel != null )
                {
                    // The panel receives Vector3.zero together with the stored reward info.
                    uiPanel.SetData(Vector3.zero, m_CellData.m_RewardItem_Info);
                }
            });
        }
    }
}

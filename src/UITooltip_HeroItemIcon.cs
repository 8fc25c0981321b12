/*
 * Shows one equipped item slot on a hero tooltip. SetData fills or clears the icon, grade
 * background, optional frame and level marker from an equip record, and keeps that record so the
 * item button can later open the item tooltip panel for it.
 */
using UnityEngine;

public class UITooltip_HeroItemIcon : MonoBehaviour
{
    public UISprite m_Sprite_Icon;
    public UISprite m_Sprite_Class;
    public GameObject m_Group_Item;
    public UILabel m_Label_Level;
    public GameObject m_Object_Max;
    public UISprite m_Sprite_Frame;

    public Transform m_Transform_Target;

    private RecvEquipInfo m_TargetInfo;

    /// <summary>
    /// Returns true only when an item is shown. A null record, or a code of zero or below, hides
    /// the item group, puts the frame back to its default sprite and returns false. The record is
    /// stored before these checks, so the info button passes whatever was given last, including
    /// null.
    /// </summary>
    public bool SetData(RecvEquipInfo equipInfo)
    {
        m_TargetInfo = equipInfo;
        if (equipInfo == null)
        {
            m_Group_Item.SetActive(false);
            if (m_Sprite_Frame != null)
            {
                m_Sprite_Frame.spriteName = "Deck_Info_3";
            }
            return false;
        }
        else
        {
            if (equipInfo.m_nCode <= 0)
            {
                m_Group_Item.SetActive(false);
                if (m_Sprite_Frame != null)
                {
                    m_Sprite_Frame.spriteName = "Deck_Info_3";
                }
                return false;
            }
            else
            {
                m_Group_Item.SetActive(true);
                // At max level the max marker replaces the level label; otherwise the label reads
                // "+" and the level, so level 7 gives "+7".
                if(equipInfo.m_nLevel == equipInfo.m_Max_Level)
                {
                    m_Object_Max.SetActive(true);
                    m_Label_Level.gameObject.SetActive(false);
                }
                else
                {
                    m_Object_Max.SetActive(false);
                    m_Label_Level.gameObject.SetActive(true);
                    m_Label_Level.text = string.Format("+{0}", equipInfo.m_nLevel);
                }
                m_Sprite_Icon.spriteName = equipInfo.GetData_Icon();
                // Both sprite names are built from the grade, so grade 3 gives "Item_Bg_3" and
                // "Weapone_Frame_3".
                m_Sprite_Class.spriteName = string.Format("Item_Bg_{0}", equipInfo.GetData_Grade());
                if (m_Sprite_Frame != null)
                {
                    m_Sprite_Frame.spriteName = string.Format("Weapone_Frame_{0}", equipInfo.GetData_Grade());
                }
                return true;
            }
        }
    }

    public void OnButton_ItemInfo()
    {
        UI.SetVisiblePanel<UIPanel_Tooltip_Item>(true,(UIPanel_Tooltip_Item uiPanel)=> {
            if (uiPanel != null)
            {
                uiPanel.SetData(m_TargetInfo, true, false, false);
            }
        });
    }
}

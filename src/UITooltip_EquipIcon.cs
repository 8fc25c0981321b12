/*
 * Shows an equipment icon from a received item, a table entry, or a raw grade and icon name, and
 * every overload sets the same three sprites the same way. The frame and background sprite names
 * append the grade, so grade 3 gives "Weapone_Frame_3" and "Item_Bg_3". The item sprite takes the
 * icon name as is.
 */
using UnityEngine;

public class UITooltip_EquipIcon : MonoBehaviour
{
	//====================================================================================================
	public UISprite 	m_Sprite_Item;
	public UISprite 	m_Sprite_ItemBG;
	public UISprite 	m_Sprite_Frame;
	public UILabel 		m_Label_Level;
	public GameObject 	m_Object_Use;
	//====================================================================================================
	public void SetData(RecvEquipInfo info)
	{	
		// None of these fields is null-checked, so all three sprites must be assigned.
		m_Sprite_Frame.spriteName 	= string.Format("Weapone_Frame_{0}",info.GetData_Grade());
		m_Sprite_ItemBG.spriteName 	= string.Format("Item_Bg_{0}",info.GetData_Grade());
		m_Sprite_Item.spriteName 	= info.GetData_Icon();
	}

	public void SetData(equipInfo info)
	{	
		m_Sprite_Frame.spriteName 	= string.Format("Weapone_Frame_{0}",info.grade);
		m_Sprite_ItemBG.spriteName 	= string.Format("Item_Bg_{0}",info.grade);
		m_Sprite_Item.spriteName 	= info.icon;
	}

	public void SetData(int grade, string icon)
	{	
		m_Sprite_Frame.spriteName 	= string.Format("Weapone_Frame_{0}",grade);
		m_Sprite_ItemBG.spriteName 	= string.Format("Item_Bg_{0}",grade);
		m_Sprite_Item.spriteName 	= icon;
	}
}

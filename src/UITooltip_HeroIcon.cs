/*
 * Shows a hero portrait and class sprite from a received hero, a table entry, or a raw type and
 * icon name, and skips any sprite or label left unassigned.
 */
using UnityEngine;


public class UITooltip_HeroIcon : MonoBehaviour
{
	//====================================================================================================
    public UISprite 	m_Sprite_Hero;
    public UISprite 	m_Sprite_Class;
	public GameObject 	m_Object_Use;
	public UILabel 		m_Label_Count;
	//====================================================================================================
    public void SetData(RecvHeroInfo heroInfo, bool use)
    {
        if (m_Sprite_Hero != null)
            m_Sprite_Hero.spriteName = string.Format("Square_{0}", heroInfo.GetData_ModelCodeName());
		
		if(m_Sprite_Class != null) 
			m_Sprite_Class.spriteName 		= CommonDefine.UI.Hero.GetJobClass_SpriteName(heroInfo.GetData_Type()); 
			
    }
	
	public void SetData(heroInfo info, int count = 1)
	{
		modelInfo modelInfo = null;
		// For table heroes, the model code is looked up first. If it is missing, the portrait
		// keeps its previous sprite.
		if(m_Sprite_Hero != null && TableManager.Get().m_ModelInfoTable.GetData(info.modelCode, out modelInfo) == true)
		{
			m_Sprite_Hero.spriteName = string.Format("Square_{0}", modelInfo.modelCodeName);
		}
		
		if(m_Sprite_Class != null) 
			m_Sprite_Class.spriteName 		= CommonDefine.UI.Hero.GetJobClass_SpriteName(info.type);
			
		if(m_Label_Count != null) 
			m_Label_Count.text 				= string.Format("x{0}", count);
	}
	
	public void SetData(string type, string icon)
	{
		if(m_Sprite_Hero != null) 
		{
			// Here the icon is used as the full sprite name, with no prefix added.
			m_Sprite_Hero.spriteName = icon;
		}
	
		if(m_Sprite_Class != null) 
			m_Sprite_Class.spriteName 		= CommonDefine.UI.Hero.GetJobClass_SpriteName(type);
	}
}

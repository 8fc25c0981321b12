/*
 * Fills one loading-screen card for a hero code. The localized name and text go into child labels
 * that are found by name. Race and job-class icons and names are set from the hero table when the
 * code is found there.
 */
using UnityEngine;

public class LoadingSceneDescription : MonoBehaviour 
{
	public UISprite spriteRaceIcon;
	public UILabel labelRace;
	public UISprite spriteTypeIcon; 
	public UILabel labelType;
	
	/// <summary>
	/// The name label shows desc2, a space, then the name. Each optional widget is null-checked, so
	/// a card may omit any of them, and the object is activated even when the table lookup fails.
	/// </summary>
	public void SetCharacterText(long lCode)
	{
		LanguageString character = LocalizationManager.Instance.GetTextAllValue(lCode, LanguageDefine.Type.Hero);
		UnityUtil.FindChildComponent<UILabel>(this.gameObject, "Label_Name").text = string.Format ("{0} {1}",character.desc2, character.name);
		UnityUtil.FindChildComponent<UILabel>(this.gameObject, "Label_Text").text = character.desc3;
		
		heroInfo hero;
		if(TableManager.Get().m_HeroInfoTable.GetData(lCode, out hero))
		{
			if(spriteRaceIcon != null) spriteRaceIcon.spriteName = CommonDefine.UI.Hero.GetRacial_Icon(hero.race);
			if(labelRace != null) labelRace.text = CommonDefine.UI.Hero.GetRacial_Name(hero.race);
			if(spriteTypeIcon != null) spriteTypeIcon.spriteName = CommonDefine.UI.Hero.GetJobClass_Icon(hero.type);
			if(labelType != null) labelType.text = CommonDefine.UI.Hero.GetJobClass_Name(hero.type);
		}
		
		this.gameObject.SetActive(true);
	}
}

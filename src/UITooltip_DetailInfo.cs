/*
 * Fills a hero or unit detail tooltip. The SetData overloads take a table hero code, a received
 * hero or a received unit, and write skill icons, deck-buff text or stat labels into the
 * serialized UI fields. The two RecvHeroInfo paths keep the hero in m_HeroInfo, and
 * OnButton_ChangeBuff later hands it to the temper-change panel, so that button does nothing until
 * one of those paths has run. The hero paths fill active skill icons in order, up to the length of
 * the icon array, and fill only the first passive icon.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class UITooltip_DetailInfo : MonoBehaviour
{
	//====================================================================================================
	public UILabel 					m_Label_MaxHP;
	public UILabel 					m_Label_MoveSpeed;
	public UILabel 					m_Label_AttackSpeed;
	public UILabel 					m_Label_ContinuityAttack;
	public UILabel 					m_Label_CriticalHit_1;
	public UILabel 					m_Label_CriticalHit_2;
	public UILabel 					m_Label_Evasion;
	public UILabel 					m_Label_Time;
	public UILabel 					m_Label_Range;
	public UILabel 					m_Label_Story;
	public UITooltip_HeroSkillIcon[]			m_HeroActiveSkillIcon;
	public UITooltip_HeroSkillIcon[] 			m_HeroPassiveSkillIcon; 
	public UILabel 					    m_Label_Title_DeckBuff;
	public UILabel 					    m_Label_Desc_DeckBuff;

	/// <summary>
	/// Set only by the RecvHeroInfo overloads. It stays null after the heroCode overload, and
	/// OnButton_ChangeBuff checks for that.
	/// </summary>
	private RecvHeroInfo m_HeroInfo;


	//====================================================================================================
	public void SetData(long heroCode)
	{
		heroInfo info = null;
		// When the hero code is not in the hero table, everything is skipped, and the icons and
		// labels keep whatever they showed before.
		if (TableManager.Get ().m_HeroInfoTable.GetData (heroCode, out info) == true) {
			for (int i = 0; i < info.activeSkill.Count; ++i) {
				// Skills beyond the available icons are dropped. For example, three skills and two
				// icons fill icons 0 and 1.
				if (m_HeroActiveSkillIcon.Length <= i)
					break;

				skillInfo skillInfo = null;
				TableManager.Get ().m_SkillInfoTable.GetData (info.activeSkill [i], out skillInfo);
				// A skill code missing from the skill table leaves that icon unchanged rather than
				// clearing it.
				if (skillInfo != null) {
					m_HeroActiveSkillIcon [i].SetData (skillInfo, 1);
				}
			}

			skillInfo pSkillInfo = null;
			// Only the first passive skill entry is read.
			TableManager.Get ().m_SkillInfoTable.GetData (info.passiveSkill [0], out pSkillInfo);
			if (m_HeroPassiveSkillIcon.Length > 0) {
				m_HeroPassiveSkillIcon [0].SetData (pSkillInfo, 1);
			}

			List<long> deckSkill = info.deckSkill;
			// Each pass overwrites the same two labels, so with several deck skills the last one
			// stays visible. With none, the labels are left as they were.
			for (int i = 0; i < deckSkill.Count; ++i) {
				LanguageString skillDevkString = LocalizationManager.Instance.GetTextAllValue(deckSkill[i],LanguageDefine.Type.Skill);
				m_Label_Title_DeckBuff.text = string.Format("{0}", skillDevkString.name);
				m_Label_Desc_DeckBuff.text = skillDevkString.desc;
			}
		}
	}
    //====================================================================================================
    public void SetData(RecvHeroInfo heroInfo)
    {
        if (heroInfo == null)
            return;

		m_HeroInfo = heroInfo;

        for (int i = 0; i < m_HeroInfo.GetListActiveSkill().Count; ++i)
        {
            if (m_HeroActiveSkillIcon.Length <= i)
                break;

            m_HeroActiveSkillIcon[i].SetData(m_HeroInfo.GetActiveSkill(i), 1);
        }

		skillInfo pSkillInfo = null;
		// The passive icon here comes from the hero's talent code. If the lookup fails, pSkillInfo
		// stays null and is still passed to the icon.
		TableManager.Get().m_SkillInfoTable.GetData(m_HeroInfo.m_TalentCode , out pSkillInfo);
		
		if(m_HeroPassiveSkillIcon.Length > 0)
		{
			m_HeroPassiveSkillIcon[0].SetData(pSkillInfo,1);
		}

		List<long> deckSkill = m_HeroInfo.GetDeckBuffSkill();
		for (int i = 0; i < deckSkill.Count; ++i) {
			LanguageString skillDevkString = LocalizationManager.Instance.GetTextAllValue(deckSkill[i],LanguageDefine.Type.Skill);
			m_Label_Title_DeckBuff.text = string.Format("{0}", skillDevkString.name);
			m_Label_Desc_DeckBuff.text = skillDevkString.desc;
		}
    }
	//====================================================================================================
	public void SetData_ToolTip(RecvHeroInfo heroInfo)
	{
		if (heroInfo == null)
			return;
		
		m_HeroInfo = heroInfo;
		
		for (int i = 0; i < m_HeroInfo.GetListActiveSkill().Count; ++i)
		{
			if (m_HeroActiveSkillIcon.Length <= i)
				break;
			
			// Same flow as SetData(RecvHeroInfo), except the icons use their tooltip variant.
			m_HeroActiveSkillIcon[i].SetData_Tooltip(m_HeroInfo.GetActiveSkill(i), 1);
		}

		skillInfo pSkillInfo = null;
		TableManager.Get().m_SkillInfoTable.GetData(m_HeroInfo.m_TalentCode , out pSkillInfo);
		
		if(m_HeroPassiveSkillIcon.Length > 0)
		{
			m_HeroPassiveSkillIcon[0].SetData_Tooltip(pSkillInfo,1);
		}
		
		List<long> deckSkill = m_HeroInfo.GetDeckBuffSkill();
		for (int i = 0; i < deckSkill.Count; ++i) {
			// The localization key is the deck skill code plus 90, so this text can differ from
			// what SetData(RecvHeroInfo) shows for the same hero.
			LanguageString skillDevkString = LocalizationManager.Instance.GetTextAllValue(deckSkill[i] + 90,LanguageDefine.Type.Skill);
			m_Label_Title_DeckBuff.text = string.Format("{0}", skillDevkString.name);
			m_Label_Desc_DeckBuff.text = skillDevkString.desc;
		}
	}
    //====================================================================================================
    public void SetData(RecvUnitInfo unitInfo)
    {
        long hp					= unitInfo.GetData_HP();
		int moveSpeed			= unitInfo.GetData_MoveSpeed();
		int attackSpeed			= unitInfo.GetData_AttackSpeed();
        long 	continuityAttack	= unitInfo.GetData_MultiAttackChance();
        long 	criticalHitRate		= unitInfo.GetData_CritialChance();
        long 	criticalHit			= unitInfo.GetData_CritialMod();
        long 	evasion				= unitInfo.GetData_DodgeChance();
        
		// Each label is optional, and unassigned ones are skipped.
		if(m_Label_MaxHP != null) 
			m_Label_MaxHP.text				= string.Format("{0}",hp);
       
		if(m_Label_MoveSpeed != null) 
			m_Label_MoveSpeed.text			= string.Format("{0}",moveSpeed);
        
		if(m_Label_AttackSpeed != null) 
			m_Label_AttackSpeed.text		= string.Format("{0}",attackSpeed);
        
		if(m_Label_ContinuityAttack != null)
			m_Label_ContinuityAttack.text 	= string.Format("{0:F1}%", continuityAttack * 0.001d);
        
		if(m_Label_CriticalHit_1 != null)
			m_Label_CriticalHit_1.text 		= string.Format("{0:F1}%", criticalHitRate * 0.001d);
        
		if(m_Label_CriticalHit_2 != null)
			m_Label_CriticalHit_2.text 		= string.Format("{0:F1}%", criticalHit * 0.001d);
        
		if(m_Label_Evasion != null)
			m_Label_Evasion.text 			= string.Format("{0:F1}", evasion * 0.001d);
        
		if(m_Label_Time != null)
			m_Label_Time.text				= string.Format("{0}s", unitInfo.GetData_DeployTime());
		
		if(m_Label_Range != null) 
			m_Label_Range.text 				= string.Format("{0} ~ {1}", unitInfo.GetData_MinAttackRange(), unitInfo.GetData_MaxAttackRange());
        
		if(m_Label_Story != null)
		{
			// The story text is the description localized under the unit's code in the Hero
			// category.
			LanguageString desc = LocalizationManager.Instance.GetTextAllValue(unitInfo.m_nCode,LanguageDefine.Type.Hero);
			m_Label_Story.text				= desc.desc;
		}
    }
    //====================================================================================================
    public void OnButton_ChangeBuff()
    {
		// The touch sound plays even when no hero is held.
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
		if(m_HeroInfo != null) 
		{
			// The hero is handed over inside the visibility callback, which guards against
			// receiving a null panel.
			UI.SetVisiblePanel<UIPanel_ChangeTemper>(true, delegate(UIPanel_ChangeTemper panel)
			{
				if(panel != null) 
					panel.SetPassiveSkill(m_HeroInfo);
			});
		}
    }
}

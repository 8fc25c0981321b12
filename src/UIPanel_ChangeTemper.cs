/*
 * Lets the player view and change a hero's passive talent. SetPassiveSkill stores the hero, fills
 * the enchant label and limit markers, and fills one icon per passive skill. It selects the skill
 * matching the hero's talent code and moves the use marker over it. Each of the three temper
 * buttons selects the passive skill at its index and swaps between the Use and Change buttons.
 * OnButton_ChangeTemper checks gold and elixir costs against the common table and sends the
 * set-talent request for the current selection.
 */
using System;
using UnityEngine;

public class UIPanel_ChangeTemper : UI_Panel {

	public	UITooltip_HeroSkillIcon[]	m_HeroTemperSkillIcon;

	public	UILabel			m_Label_Enchant;
	public	UILabel			m_Label_Desc;
	public	GameObject[]	m_Object_Limit;
	public	UILabel			m_Label_Gold;
	public	UILabel			m_Label_Elixir;

	public	GameObject		m_Button_Use;
	public	GameObject		m_Object_Use;
	public	GameObject		m_Object_Select;
	public	GameObject		m_Object_ChangeButton;

	private	RecvHeroInfo	m_HeroInfo;
	/// <summary>
	/// Holds the equipped talent or null after SetPassiveSkill; the temper buttons replace it, and
	/// OnButton_ChangeTemper reads it.
	/// </summary>
	private	skillInfo		m_Select_Skill;

	private bool			m_isInvalidateState = false;


	protected override void OnAwake() {
		UI.AddPanel(this);
		EnableFade(0.2f, 0f);
	}

	protected override void OnInvalidate() {
		m_isInvalidateState = true;
		if (IsVisible()) {
			RefreshSetting();
		}
	}

	private void OnEnable() {
		m_isInvalidateState = false;
		Invalidate();
	}

	private void RefreshSetting() {
	}

	public void SetPassiveSkill(RecvHeroInfo heroInfo) {
		m_HeroInfo = heroInfo;
		m_Select_Skill = null;

		// Formats the hero's current enchant level against a fixed value of 3.
		m_Label_Enchant.text = string.Format(LocalizationManager.Instance.GetTextValue(20110),m_HeroInfo.GetData_Enchant(), 3);

		// A limit marker is on for each index below the enchant level; for example, enchant 2
		// turns on markers 0 and 1.
		for (int i = 0; i < m_Object_Limit.Length; i++) {
			if (i < m_HeroInfo.GetData_Enchant()) {
				m_Object_Limit[i].SetActive(true);
			}
			else {
				m_Object_Limit[i].SetActive(false);
			}
		}


		m_Object_Select.SetActive(false);
		m_Object_Use.SetActive(false);
		m_Button_Use.SetActive(false);

		if (m_HeroInfo != null) {

			// Writes one icon per passive skill, so the icon array needs at least as many entries
			// as the hero has passive skills.
			for (int i = 0; i < m_HeroInfo.GetListPassiveSkill().Count; i++) {
				skillInfo passiveSkill = m_HeroInfo.GetPassiveSkill(i);
			
				m_HeroTemperSkillIcon[i].SetData(passiveSkill, 1);

				// The equipped talent shows its description, and the use marker is moved onto its
				// icon.
				if (m_HeroInfo.m_TalentCode.Equals(passiveSkill.code)) {
					m_Select_Skill = passiveSkill;
					
					LanguageString langDescString = LocalizationManager.Instance.GetTextAllValue(m_Select_Skill.code, LanguageDefine.Type.Skill);
					m_Label_Desc.text = langDescString.desc;

					m_Object_Use.SetActive(true);
					m_Object_Use.transform.localPosition = m_HeroTemperSkillIcon[i].transform.localPosition;
				}
			}
		}


		if (m_Select_Skill == null) {
			// Shows a fixed message when none of the hero's passive skills matches the talent
			// code.
			m_Label_Desc.text = "선택된 특성이 없습니다.";
			m_Object_ChangeButton.SetActive(false);
		}
		else {
			// After SetPassiveSkill, a non-null selection is always the equipped talent, so this
			// always takes the Use branch.
			if (m_HeroInfo.m_TalentCode.Equals(m_Select_Skill.code)) {
				m_Button_Use.SetActive(true);
				m_Object_ChangeButton.SetActive(false);
			}
			else {
				m_Button_Use.SetActive(false);
				m_Object_ChangeButton.SetActive(true);
			}
		}


	}



	/// <summary>
	/// Selects passive skill 0 and moves the select marker over its icon. Use appears if the skill
	/// is already the talent, otherwise Change. SetPassiveSkill must have run first so m_HeroInfo
	/// is set.
	/// </summary>
	public void OnButton_Temper_1() {
		m_Select_Skill = m_HeroInfo.GetPassiveSkill(0);
		LanguageString langDescString = LocalizationManager.Instance.GetTextAllValue(m_Select_Skill.code, LanguageDefine.Type.Skill);
		m_Label_Desc.text = langDescString.desc;

		m_Object_Select.SetActive(true);
		m_Object_Select.transform.localPosition = m_HeroTemperSkillIcon[0].transform.localPosition;

		if (m_HeroInfo.m_TalentCode.Equals(m_Select_Skill.code)) {
			m_Button_Use.SetActive(true);
			m_Object_ChangeButton.SetActive(false);
		}
		else {
			m_Button_Use.SetActive(false);
			m_Object_ChangeButton.SetActive(true);
		}
	}

	public void OnButton_Temper_2() {
		m_Select_Skill = m_HeroInfo.GetPassiveSkill(1);
		LanguageString langDescString = LocalizationManager.Instance.GetTextAllValue(m_Select_Skill.code, LanguageDefine.Type.Skill);
		m_Label_Desc.text = langDescString.desc;

		m_Object_Select.SetActive(true);
		m_Object_Select.transform.localPosition = m_HeroTemperSkillIcon[1].transform.localPosition;

		if (m_HeroInfo.m_TalentCode.Equals(m_Select_Skill.code)) {
			m_Button_Use.SetActive(true);
			m_Object_ChangeButton.SetActive(false);
		}
		else {
			m_Button_Use.SetActive(false);
			m_Object_ChangeButton.SetActive(true);
		}
	}

	public void OnButton_Temper_3() {
		m_Select_Skill = m_HeroInfo.GetPassiveSkill(2);
		LanguageString langDescString = LocalizationManager.Instance.GetTextAllValue(m_Select_Skill.code, LanguageDefine.Type.Skill);
		m_Label_Desc.text = langDescString.desc;

		m_Object_Select.SetActive(true);
		m_Object_Select.transform.localPosition = m_HeroTemperSkillIcon[2].transform.localPosition;

		if (m_HeroInfo.m_TalentCode.Equals(m_Select_Skill.code)) {
			m_Button_Use.SetActive(true);
			m_Object_ChangeButton.SetActive(false);
		}
		else {
			m_Button_Use.SetActive(false);
			m_Object_ChangeButton.SetActive(true);
		}
	}

	public void OnButton_ChangeTemper() {
		if (m_HeroInfo == null) 
			return;

		if (m_Select_Skill == null) 
			return;

		// 가격확인
		int gold = 500;
		int elixir = 500;
		
		commonInfo goldInfo;
		// Common table rows 31 and 32 supply the gold and elixir costs; the 500 defaults stay if a
		// row is missing.
		TableManager.Get().m_CommonInfoTable.GetData(31, out goldInfo);
		if (goldInfo != null) {
			gold = (int)goldInfo.param;
		}
		
		commonInfo elixirInfo;
		TableManager.Get().m_CommonInfoTable.GetData(32, out elixirInfo);
		if (elixirInfo != null) {
			elixir = (int)elixirInfo.param;
		}
		
		// Gold is checked before elixir, so only the first shortage shows a toast. Nothing is
		// deducted locally; the request is only sent.
		if (DataManager.Instance.m_RecvUserData.m_nGold < gold) {
			UI.OpenToastNotice(20045);
			return;
		}
		if (DataManager.Instance.m_RecvUserData.m_nElixir < elixir) {
			UI.OpenToastNotice(20069);
			return;
		}

		Int64 heroCode = m_HeroInfo.m_nCode;
		Int64 skillCode = m_Select_Skill.code;

		WebPacketManager.Instance.Send_Packet_Hero_SetTalent(heroCode, skillCode);
	}


}

/*
 * Fills a hero tooltip panel from one RecvHeroInfo. Each SetData call overwrites the labels and
 * sprites with the hero's name, class, race, stats, equipment bonuses, range, icons, localized
 * story and equippable slot icons. OnAwake registers the panel with UI and sets up its fade before
 * any data is shown. SetData keeps no state of its own and resets slot visibility each time, so
 * repeated calls for different heroes are fine. Every inspector reference must be assigned, or
 * SetData throws when it reaches the missing one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPanel_Tooltip_Hero : UI_Panel
{
	public UILabel m_Label_Name;
	public UILabel m_Label_Type;
	public UILabel m_Label_Racial;
	public UILabel m_Label_MaxHP;
	public UILabel m_Label_MoveSpeed;
	public UILabel m_Label_AttackSpeed;
	public UILabel m_Label_ContinuityAttack;
	public UILabel m_Label_CriticalHit_1;
	public UILabel m_Label_CriticalHit_2;
	public UILabel m_Label_Evasion;
	public UILabel m_Label_Time;
	public UILabel m_Label_Range;

	public UILabel m_Label_MaxHP_Plus;
	public UILabel m_Label_MoveSpeed_Plus;
	public UILabel m_Label_AttackSpeed_Plus;
	public UILabel m_Label_ContinuityAttack_Plus;
	public UILabel m_Label_CriticalHit_1_Plus;
	public UILabel m_Label_CriticalHit_2_Plus;
	public UILabel m_Label_Evasion_Plus;
	public UILabel m_Label_Time_Plus;

	public UISprite m_Sprite_Racial_Icon;
	public UISprite m_Sprite_Type_Icon;

	public UILabel m_Label_Story;

	public UISprite m_EnableEquip_Weapon;
	public UISprite m_EnableEquip_Armor;
	public UISprite m_EnableEquip_Ring;
	public UISprite m_EnableEquip_Acce;

	protected override void OnAwake()
	{
		UI.AddPanel(this);

		EnableFade(0.2f, 0f);
	}

	//	Set HeroData
	public void SetData(RecvHeroInfo m_HeroInfo)
	{
		//	Name / Type / Racial
		m_Label_Name.text = m_HeroInfo.GetData_FullName();
		m_Label_Type.text = CommonDefine.UI.Hero.GetJobClass_Name(m_HeroInfo.GetData_Type());
		m_Label_Racial.text = CommonDefine.UI.Hero.GetRacial_Name(m_HeroInfo.GetData_Race());

		//	Stats
		int nBossMoveSpeedRatio = 100000 + m_HeroInfo.GetEquipTotal_MoveSpeed();
		// Equipment speed totals are added to a base of 100000 to form the ratio, so a hero with
		// no speed equipment passes exactly 100000.
		int nBossAtkSpeedRatio 	= 100000 + m_HeroInfo.GetEquipTotal_AtkSpeed();

		// The speed labels show these combined results from GetMultipleRatio, not the hero's raw
		// base speed.
		int curMoveSpeedRatio 	= GameWorldUtil.GetMultipleRatio(m_HeroInfo.GetData_MoveSpeed(), 
			nBossMoveSpeedRatio);
		int curAtkSpeedRatio	= GameWorldUtil.GetMultipleRatio(m_HeroInfo.GetData_AttackSpeed(),
			nBossAtkSpeedRatio);

		m_Label_MaxHP.text = string.Format("{0}", m_HeroInfo.GetData_HP());
		m_Label_MoveSpeed.text = string.Format("{0}", curMoveSpeedRatio);
		m_Label_AttackSpeed.text = string.Format("{0}", curAtkSpeedRatio);
		// Values arrive scaled by 1000, so 12345 shows as 12.3%; rounding to one decimal
		// sends halves away from zero.
		m_Label_ContinuityAttack.text = string.Format("{0:F1}%", Math.Round(m_HeroInfo.GetData_MultiAttackChance() * 0.001f, 1, MidpointRounding.AwayFromZero));
		m_Label_CriticalHit_1.text = string.Format("{0:F1}%", Math.Round(m_HeroInfo.GetData_CritialChance() * 0.001f, 1, MidpointRounding.AwayFromZero));
		m_Label_CriticalHit_2.text = string.Format("{0:F1}%", Math.Round(m_HeroInfo.GetData_CritialMod() * 0.001f, 1, MidpointRounding.AwayFromZero));
		// Evasion uses the same scaling and rounding but is printed with no percent sign.
		m_Label_Evasion.text = string.Format("{0:F1}", Math.Round(m_HeroInfo.GetData_DodgeChance() * 0.001f, 1, MidpointRounding.AwayFromZero));
		m_Label_Time.text = string.Format("{0}s", m_HeroInfo.GetData_DeployTime());

		// The flat HP bonus and the HP percent bonus are summed into one integer here.
		m_Label_MaxHP_Plus.text = string.Format("+{0}", m_HeroInfo.GetEquipTotal_HP() + m_HeroInfo.GetEquipTotal_HPPercent());
		// These two labels and the deploy time label below always read +0, because equipment speed
		// is already folded into the main speed values above.
		m_Label_MoveSpeed_Plus.text = string.Format("+{0}", 0);
		m_Label_AttackSpeed_Plus.text = string.Format("+{0}", 0);
		// Bonus chances use the same thousandths scale, so an equipment total of 1500 prints as
		// +1.5%.
		m_Label_ContinuityAttack_Plus.text = string.Format("+{0:F1}%", Math.Round(m_HeroInfo.GetEquipTotal_MultiAtkChance() * 0.001f, 1, MidpointRounding.AwayFromZero));
		m_Label_CriticalHit_1_Plus.text = string.Format("+{0:F1}%", Math.Round(m_HeroInfo.GetEquipTotal_CriChance() * 0.001f, 1, MidpointRounding.AwayFromZero));
		m_Label_CriticalHit_2_Plus.text = string.Format("+{0:F1}%", Math.Round(m_HeroInfo.GetEquipTotal_CriMod() * 0.001f, 1, MidpointRounding.AwayFromZero));
		m_Label_Evasion_Plus.text = string.Format("+{0:F1}", Math.Round(m_HeroInfo.GetEquipTotal_DodgeChance() * 0.001f, 1, MidpointRounding.AwayFromZero));
		m_Label_Time_Plus.text = string.Format("+{0}s", 0);

		m_Label_Range.text = string.Format("{0} ~ {1}", m_HeroInfo.GetData_MinAttackRange(), m_HeroInfo.GetData_MaxAttackRange());

		m_Sprite_Type_Icon.spriteName = CommonDefine.UI.Hero.GetJobClass_Icon(m_HeroInfo.GetData_Type());
		m_Sprite_Racial_Icon.spriteName = CommonDefine.UI.Hero.GetRacial_Icon(m_HeroInfo.GetData_Race());

		// The story comes from the Hero localization table, keyed by the hero's code, and only its
		// desc field is shown.
		LanguageString strLanguageInfo = LocalizationManager.Instance.GetTextAllValue(m_HeroInfo.m_nCode, LanguageDefine.Type.Hero);
		m_Label_Story.text = strLanguageInfo.desc;

		//	Weapon, Armor, Ring, Accessory )
		m_EnableEquip_Weapon.gameObject.SetActive(false);
		m_EnableEquip_Armor.gameObject.SetActive(false);
		m_EnableEquip_Ring.gameObject.SetActive(true);
		m_EnableEquip_Acce.gameObject.SetActive(true);

		List<string> m_Data_Weapon = m_HeroInfo.GetData_EnableWeapon();
		if (m_Data_Weapon.Count > 0)
		{
			m_EnableEquip_Weapon.gameObject.SetActive(true);
			// Only the first enabled type's sprite is shown, even when the list holds several.
			m_EnableEquip_Weapon.spriteName = CommonDefine.Equip.GetItemType_SpriteName(m_Data_Weapon[0]);
		}

		List<string> m_Data_Armor = m_HeroInfo.GetData_EnableArmor();
		if (m_Data_Armor.Count > 0)
		{
			m_EnableEquip_Armor.gameObject.SetActive(true);
			m_EnableEquip_Armor.spriteName = CommonDefine.Equip.GetItemType_SpriteName(m_Data_Armor[0]);
		}
	}
}

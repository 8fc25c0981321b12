/*
 * Fills the hero enchant panel from one RecvHeroInfo, showing the hero's current stats and skill
 * beside the values it will have at the next enchant level. SetHeroInfo first calls ResetLabel to
 * blank every text, then branches. At the maximum enchant level both columns repeat the current
 * values. Otherwise it reads the next level's row from the hero table, picks the skill that the
 * current level unlocks, and compares owned token count with the required amount.
 * RefreshNeedEssence can be called afterwards to update only the required-essence label as essence
 * is spent.
 */
using UnityEngine;

public class UIHeroEnchant_HeroInfo : MonoBehaviour {

	[SerializeField]
	public UITooltip_HeroIcon m_HeroIcon;

	[SerializeField]
	public UISprite m_Sprite_StatusBG;

	[SerializeField]
	public UISprite m_Sprite_Type_Icon;

	[SerializeField]
	public UISprite m_Sprite_Tribe_Icon;

	[SerializeField]
	public UILabel m_Label_Type;

	[SerializeField]
	public UILabel m_Label_Tribe;

	[SerializeField]
	public UILabel m_Label_Name;

	[SerializeField]
	public UILabel m_Label_Enchant;

	[SerializeField]
	public UILabel m_Label_NeedToken;

	[SerializeField]
	public UILabel m_Label_OwnToken;

	[SerializeField]
	public UILabel m_Label_Before_SkillName;

	[SerializeField]
	public UILabel m_Label_After_SkillName;

	[SerializeField]
	public UISprite m_Sprite_Before_SkillIcon;

	[SerializeField]
	public UISprite m_Sprite_After_SkillIcon;

	[SerializeField]
	public UILabel m_Label_Before_SkillInfo;

	[SerializeField]
	public UILabel m_Label_After_SkillInfo;

	[SerializeField]
	public UILabel m_Label_Before_Hp;

	[SerializeField]
	public UILabel m_Label_After_Hp;

	[SerializeField]
	public UILabel m_Label_Before_Attack;

	[SerializeField]
	public UILabel m_Label_After_Attack;

	[SerializeField]
	public UILabel m_Label_Before_Time;

	[SerializeField]
	public UILabel m_Label_After_Time;

	[SerializeField]
	public GameObject m_Group_Info1;

	[SerializeField]
	public GameObject m_Group_Info2;

	[SerializeField]
	public GameObject[] m_Object_Limit;

	[SerializeField]
	public GameObject[] m_Object_NextLimit;

	/// <summary>
	/// Puts every value label back to a neutral default so nothing from a previously shown hero
	/// remains; the type and tribe labels are not touched here because SetHeroInfo always
	/// overwrites them. Each reference is null-checked because any of them may be left unassigned
	/// on the prefab.
	/// </summary>
	public void ResetLabel()
	{
		if (m_Label_Name != null)
			m_Label_Name.text = string.Empty;

		if (m_Label_Enchant != null)
			m_Label_Enchant.text = "0/0";

		if (m_Label_NeedToken != null)
			m_Label_NeedToken.text = "0";

		if (m_Label_OwnToken != null)
			m_Label_OwnToken.text = "0";

		if (m_Label_Before_Hp != null)
			m_Label_Before_Hp.text = "0";

		if (m_Label_After_Hp != null)
			m_Label_After_Hp.text = "0";

		if (m_Label_Before_Attack != null)
			m_Label_Before_Attack.text = "0";

		if (m_Label_After_Attack != null)
			m_Label_After_Attack.text = "0";

		if (m_Label_Before_Time != null)
			m_Label_Before_Time.text = string.Empty;

		if (m_Label_After_Time != null)
			m_Label_After_Time.text = string.Empty;

		if (m_Label_Before_SkillName != null)
			m_Label_Before_SkillName.text = string.Empty;

		if (m_Label_After_SkillName != null)
			m_Label_After_SkillName.text = string.Empty;

		if (m_Label_Before_SkillInfo != null)
			m_Label_Before_SkillInfo.text = string.Empty;

		if (m_Label_After_SkillInfo != null)
			m_Label_After_SkillInfo.text = string.Empty;
	}

	public void SetHeroInfo(RecvHeroInfo info)
	{
		// Clear first so labels that a branch below does not write still show the defaults instead
		// of the last hero's text.
		ResetLabel ();

		if (m_Label_Tribe != null)
			m_Label_Tribe.text = CommonDefine.UI.Hero.GetRacial_Name(info.GetData_Race());

		if (m_Label_Type != null)
			m_Label_Type.text = CommonDefine.UI.Hero.GetJobClass_Name(info.GetData_Type());

		if (m_Sprite_Type_Icon != null)
			m_Sprite_Type_Icon.spriteName = CommonDefine.UI.Hero.GetJobClass_Icon(info.GetData_Type());

		if (m_Sprite_Tribe_Icon != null)
			m_Sprite_Tribe_Icon.spriteName = CommonDefine.UI.Hero.GetRacial_Icon(info.GetData_Race());	


		if (m_HeroIcon != null)
			m_HeroIcon.SetData (info, false);

		if (m_Label_Name != null)
			m_Label_Name.text = info.GetData_FullName();

		if (m_Label_Enchant != null)
			m_Label_Enchant.text = string.Format("{0}/{1}", info.GetData_Enchant(), CommonDefine.Hero.MaxEnchantLevel());


		// Marks one limit object per enchant level already reached: with enchant 2, indices 0 and
		// 1 are active and the rest hidden.
		for (int i = 0; i < m_Object_Limit.Length; i++)
		{
			if(i < info.GetData_Enchant())
			{
				m_Object_Limit[i].SetActive(true);
			}
			else
			{
				m_Object_Limit[i].SetActive(false);

			}
		}

		// Uses <= so one more object is shown than in the loop above, marking the level the next
		// enchant reaches: with enchant 2, indices 0, 1 and 2 are active.
		for (int i = 0; i < m_Object_NextLimit.Length; i++)
		{
			if(i <= info.GetData_Enchant())
			{
				m_Object_NextLimit[i].SetActive(true);
			}
			else
			{
				m_Object_NextLimit[i].SetActive(false);
			}
		}


		// At the maximum level there is no next step, so the after column simply repeats the
		// current HP, attack and deck-buff skill, and both skill icons use the passive icon.
		if(info.GetData_Enchant().Equals(CommonDefine.Hero.MaxEnchantLevel()))
		{
			if (m_Group_Info1 != null)
				m_Group_Info1.SetActive (false);

			if (m_Group_Info2 != null)
				m_Group_Info2.SetActive (true);

			if (m_Label_Before_Hp != null)
				m_Label_Before_Hp.text = string.Format("{0}", info.GetData_HP());

			if (m_Label_After_Hp != null)
				m_Label_After_Hp.text = string.Format("[FFFFFFFF]{0}", info.GetData_HP());

			if (m_Label_Before_Attack != null)
				m_Label_Before_Attack.text = string.Format("{0}", info.GetData_Attack());

			if (m_Label_After_Attack != null)
				m_Label_After_Attack.text = string.Format("[FFFFFFFF]{0}", info.GetData_Attack());

			m_Sprite_Before_SkillIcon.spriteName = CommonDefine.UI.GetSkillActionTypeIcon("passive");
			m_Sprite_After_SkillIcon.spriteName  = CommonDefine.UI.GetSkillActionTypeIcon("passive");

			LanguageString str_skill1 = LocalizationManager.Instance.GetTextAllValue(info.GetDeckBuffSkill()[0], LanguageDefine.Type.Skill);

			if (m_Label_Before_SkillName != null)
				m_Label_Before_SkillName.text = str_skill1.name;

			if (m_Label_After_SkillName != null)
				m_Label_After_SkillName.text = str_skill1.name;
			
			if (m_Label_Before_SkillInfo != null)
				m_Label_Before_SkillInfo.text = str_skill1.desc;

			if (m_Label_After_SkillInfo != null)
				m_Label_After_SkillInfo.text = str_skill1.desc;
		}
		else
		{
			if (m_Group_Info2 != null)
				m_Group_Info2.SetActive (false);

			// Group_Info1 is shown when no token item record exists or when the owned count is
			// below the required amount, and hidden once the hero's token amount is covered.
			RecvItemInfo recv = DataManager.Instance.m_RecvItemData.GetItemInfo_Token (info.GetData_TokenCode ());

			if(recv == null)
			{
				if (m_Group_Info1 != null)
					m_Group_Info1.SetActive (true);
			}
			else
			{
				if(info.GetData_TokenAmount() <= recv.m_nCount)
				{
					if (m_Group_Info1 != null)
						m_Group_Info1.SetActive (false);
				}
				else
				{
					if (m_Group_Info1 != null)
						m_Group_Info1.SetActive (true);
				}
			}

			if (m_Label_NeedToken != null)
				m_Label_NeedToken.text = string.Format("{0}", info.GetData_TokenAmount() * CommonDefine.Hero.EssenceToToken());

			if (m_Label_OwnToken != null)
			{
				m_Label_OwnToken.text = DataManager.Instance.m_RecvUserData.m_Essence.ToString();
				// An essence balance of exactly zero is shown in a different colour; any other
				// value resets it to opaque white.
				if (DataManager.Instance.m_RecvUserData.m_Essence.Equals (0))
				{
					m_Label_OwnToken.color = new Color32 (231, 0, 0, 255);
				}
				else
				{
					m_Label_OwnToken.color = new Color32 (255, 255, 255, 255);
				}
			}

			// Next-level stats come from the hero table row at code + 1; if that row is missing
			// they stay 0.
			long nBHP = 0;
			long nBATTACK = 0;
			long nBDEFENSE = 0;

			heroInfo heroinfo = null;
			if(TableManager.Get().m_HeroInfoTable.GetData (info.m_nCode + 1 , out heroinfo))
			{
				nBHP = heroinfo.hp;
				nBATTACK = heroinfo.atk;
				nBDEFENSE = heroinfo.def;
			}

			if (m_Label_Before_Hp != null)
				m_Label_Before_Hp.text = string.Format("{0}", info.GetData_HP());

			if (m_Label_After_Hp != null)
			{
				// An unchanged value keeps the white tag and the current number; a changed one
				// uses the other colour tag and the next-level number. For example, current HP
				// 1200 and next 1350 shows 1350 in the changed colour.
				if(info.GetData_HP().Equals(nBHP))
				{
					m_Label_After_Hp.text = string.Format("[FFFFFFFF]{0}", info.GetData_HP());
				}
				else
				{
					m_Label_After_Hp.text = string.Format("[519D24FF]{0}", nBHP);
				}
			}

			if (m_Label_Before_Attack != null)
				m_Label_Before_Attack.text = string.Format("{0}", info.GetData_Attack());

			if (m_Label_After_Attack != null)
			{
				if(info.GetData_Attack().Equals(nBATTACK))
				{
					m_Label_After_Attack.text = string.Format("[FFFFFFFF]{0}", info.GetData_Attack());
				}
				else
				{
					m_Label_After_Attack.text = string.Format("[519D24FF]{0}", nBATTACK);
				}
			}

			long nSkill1 = 0;
			long nSkill2 = 0;

			// Enchant levels 0 to 3 each pair a current skill with the next row's skill of the
			// same slot: active 0, active 1, passive 0, then deck buff 0. Any other level leaves
			// both codes at 0.
			if(info.GetData_Enchant().Equals(0))
			{
				nSkill1 = info.GetActiveSkill(0).code;
				nSkill2 = heroinfo.activeSkill[0];
			}

			else if(info.GetData_Enchant().Equals(1))
			{
				nSkill1 = info.GetActiveSkill(1).code;
				nSkill2 = heroinfo.activeSkill[1];
			}

			else if(info.GetData_Enchant().Equals(2))
			{
				nSkill1 = info.GetPassiveSkill(0).code;
				nSkill2 = heroinfo.passiveSkill[0];
			}

			else if(info.GetData_Enchant().Equals(3))
			{
				nSkill1 = info.GetDeckBuffSkill()[0];
				nSkill2 = heroinfo.deckSkill[0];
			}

			if (m_Label_Before_Time != null)
			{
				skillInfo skillinfo = null;
				// A positive cooldown is stored in milliseconds and shown in seconds through
				// localized text 29, so 1500 becomes 1.5. The skill icon also follows the skill's
				// action type; a skill missing from the table clears the time text.
				if (TableManager.Get().m_SkillInfoTable.GetData(nSkill1, out skillinfo))
				{
					if (skillinfo.coolTime > 0)
						m_Label_Before_Time.text = string.Format(LocalizationManager.Instance.GetTextValue(29), (skillinfo.coolTime * 0.001f));
					else
						m_Label_Before_Time.text = string.Empty;

					m_Sprite_Before_SkillIcon.spriteName = CommonDefine.UI.GetSkillActionTypeIcon(skillinfo.actionType);

				}
				else
				{
					m_Label_Before_Time.text = string.Empty;
				}
			}

			if (m_Label_After_Time != null)
			{
				skillInfo skillinfo = null;
				if (TableManager.Get().m_SkillInfoTable.GetData(nSkill2, out skillinfo))
				{
					if (skillinfo.coolTime > 0)
						m_Label_After_Time.text = string.Format(LocalizationManager.Instance.GetTextValue(29), (skillinfo.coolTime * 0.001f));
					else
						m_Label_After_Time.text = string.Empty;

					m_Sprite_After_SkillIcon.spriteName = CommonDefine.UI.GetSkillActionTypeIcon(skillinfo.actionType);
				}
				else
				{
					m_Label_After_Time.text = string.Empty;
				}
			}

			// Names and descriptions are looked up with the skill code offset by 90, unlike the
			// maximum-level branch, which looks up the deck buff code directly.
			LanguageString str_skill1 = LocalizationManager.Instance.GetTextAllValue(nSkill1 + 90, LanguageDefine.Type.Skill);
			LanguageString str_skill2 = LocalizationManager.Instance.GetTextAllValue(nSkill2 + 90, LanguageDefine.Type.Skill);


			if (m_Label_Before_SkillName != null)
				m_Label_Before_SkillName.text = str_skill1.name;

			if (m_Label_After_SkillName != null)
				m_Label_After_SkillName.text = str_skill2.name;


			if (m_Label_Before_SkillInfo != null)
				m_Label_Before_SkillInfo.text = str_skill1.desc;

			if (m_Label_After_SkillInfo != null)
				m_Label_After_SkillInfo.text = str_skill2.desc;
		}
	}

	/// <summary>
	/// Recomputes the essence still needed after useCount tokens' worth is spent: (tokenAmount −
	/// useCount) × factor. With an amount of 5, useCount 2 and a factor of 10, it shows 30. The
	/// panel's other labels are left as SetHeroInfo set them.
	/// </summary>
	public void RefreshNeedEssence(RecvHeroInfo info, int useCount)
	{
		if (m_Label_NeedToken != null)
			m_Label_NeedToken.text = string.Format("{0}", info.GetData_TokenAmount() * CommonDefine.Hero.EssenceToToken() - useCount * CommonDefine.Hero.EssenceToToken());

	}
}

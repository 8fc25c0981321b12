/*
 * Fills a positioned info box with a title and body text, using one SetData overload per source: a
 * fixed type number, a skill, an equipment item, a reward item or an enemy. Each overload moves
 * m_Transfrom_BG to the given local position. The equipment overload shows the equipment icon; the
 * skill, reward and enemy overloads hide it, and the type overload leaves it as it was.
 */
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class UIPanel_Info : UI_Panel
{
	public UILabel	m_Label_Title;
	public UILabel	m_Label_Info;
    public UISprite m_Sprite_EquipIcon;
	public Transform m_Transfrom_BG;

	#region - Base Func -
	protected override void OnAwake()
	{
		UI.AddPanel(this);
		EnableFade(0.2f, 0.00f);
	}

	#endregion

	#region - SetData -
	public void SetData(Vector3 pos, int type)
	{
		m_Transfrom_BG.localPosition = pos;

		// Only types 0 and 1 set text; any other value leaves the labels as they were.
		if(type == 0)
		{
			m_Label_Title.text = LocalizationManager.Instance.GetTextValue(36, LanguageDefine.Type.Common, LanguageDefine.StringType.name); 
			m_Label_Info.text = LocalizationManager.Instance.GetTextValue(37, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
		}
		else if(type == 1)
		{
			m_Label_Title.text = LocalizationManager.Instance.GetTextValue(38, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			m_Label_Info.text = LocalizationManager.Instance.GetTextValue(39, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
		}
	}

	public void SetData(Vector3 pos, skillInfo info, int level)
	{
		m_Sprite_EquipIcon.gameObject.SetActive(false);

		m_Transfrom_BG.localPosition = pos;

		LanguageString lan = LocalizationManager.Instance.GetTextAllValue( info.code, LanguageDefine.Type.Skill);
		m_Label_Title.text = lan.name;
		m_Label_Info.text = lan.desc;
	}

	public void SetData(Vector3 pos, RecvEquipInfo info)
	{
        m_Sprite_EquipIcon.gameObject.SetActive(true);
        m_Sprite_EquipIcon.spriteName = CommonDefine.Equip.GetItemType_SpriteName(info.GetData_EquipType());

        m_Transfrom_BG.localPosition = pos;

        m_Label_Title.text = info.GetData_Name();

		// One line per nonzero stat, so a zero stat is left out entirely.
		StringBuilder builder = new StringBuilder();
		if(info.GetData_Attack() != 0)
		{
			builder.Append( string.Format("{0} +{1}\n", LocalizationManager.Instance.GetTextValue(11, LanguageDefine.Type.Common, LanguageDefine.StringType.name), info.GetData_Attack()));
		}
		if(info.GetData_Defense() != 0)
		{
			builder.Append( string.Format("{0} +{1}\n", LocalizationManager.Instance.GetTextValue(12, LanguageDefine.Type.Common, LanguageDefine.StringType.name), info.GetData_Defense()));
		}
		if(info.GetData_HP() != 0)
		{
			builder.Append( string.Format("{0} +{1}\n", LocalizationManager.Instance.GetTextValue(30, LanguageDefine.Type.Common, LanguageDefine.StringType.name), info.GetData_HP()));
		}
		if(info.GetData_MoveSpeed() != 0)
		{
			// Raw values are scaled by 0.001, have 0.05 added, and are rounded to one decimal; for
			// example, 1234 gives 1.234 + 0.05 = 1.284, shown as 1.3%.
			builder.Append( string.Format("{0} +{1:F1}%\n", LocalizationManager.Instance.GetTextValue(31, LanguageDefine.Type.Common, LanguageDefine.StringType.name), System.Math.Round((info.GetData_MoveSpeed() * 0.001f + 0.05f), 1)));
		}
		if(info.GetData_AttackSpeed() != 0)
		{
			// Attack speed is negated, so a raw -230 gives 0.23 + 0.05 = 0.28 and is shown as
			// +0.3%.
			builder.Append( string.Format("{0} +{1:F1}%\n", LocalizationManager.Instance.GetTextValue(32, LanguageDefine.Type.Common, LanguageDefine.StringType.name), System.Math.Round((info.GetData_AttackSpeed() * -0.001f + 0.05f), 1)));
		}
		if(info.GetData_CriticalChance() != 0)
		{
			builder.Append( string.Format("{0} +{1:F1}%\n", LocalizationManager.Instance.GetTextValue(33, LanguageDefine.Type.Common, LanguageDefine.StringType.name), System.Math.Round((info.GetData_CriticalChance() * 0.001f + 0.05f), 1)));
		}
		if(info.GetData_CriticalMod(0) != 0)
		{
			builder.Append( string.Format("{0} +{1:F1}%\n", LocalizationManager.Instance.GetTextValue(25, LanguageDefine.Type.Common, LanguageDefine.StringType.name), System.Math.Round((info.GetData_CriticalMod(0) * 0.001f + 0.05f), 1)));
        }

        m_Label_Info.text = builder.ToString();
	}


	public void SetData(Vector3 pos, RewardItemInfo info)
	{
        m_Sprite_EquipIcon.gameObject.SetActive(false);

        m_Transfrom_BG.localPosition = pos;
		
		equipInfo equip_info;
		TableManager.Get().m_EquipInfoTable.GetData(info.code, out equip_info);

		if(info != null)
		{
			LanguageString lan = LocalizationManager.Instance.GetTextAllValue(info.code, LanguageDefine.Type.Item);
			m_Label_Title.text = lan.name;
			m_Label_Info.text = lan.desc;
		}
	}

	public void SetData(Vector3 pos, EnemyInfo info)
	{
        m_Sprite_EquipIcon.gameObject.SetActive(false);

        m_Transfrom_BG.localPosition = pos;
		
		monsterInfo monster_info;
		TableManager.Get().m_MonsterInfoTable.GetData(info.code, out monster_info);
		// If the monster is not in the table, both labels keep their previous text.
		if(monster_info != null)
		{
			LanguageString lan = LocalizationManager.Instance.GetTextAllValue(monster_info.code, LanguageDefine.Type.Unit);
			m_Label_Title.text = lan.name;

			string warrior_class = CommonDefine.UI.Hero.GetJobClass_Name( monster_info.type);
			string racial = CommonDefine.UI.Hero.GetRacial_Name( monster_info.race );

			string attack_type = CommonDefine.UI.Hero.GetAttackType_Name(monster_info.atkType);
			string defense_type = CommonDefine.UI.Hero.GetDefecneType_Name(monster_info.defType);


			StringBuilder builder = new StringBuilder();
			builder.Append(warrior_class);
			// Pads the class name with spaces to 16 characters, and the attack type below to 10; a
			// name already at or over that length gets no padding, since the loop does not run.
			for(int j = 0 ; j < 16-warrior_class.Length ; ++j)
			{
				builder.Append(" ");
			}
			warrior_class = builder.ToString();

			builder = new StringBuilder();
			builder.Append(attack_type);
			for(int j = 0 ; j < 10-attack_type.Length ; ++j)
			{
				builder.Append(" ");
			}
			attack_type = builder.ToString();

			// The localized format receives, in order, the class, race, attack type, defense type
			// and description as {0} through {4}.
			m_Label_Info.text = string.Format( LocalizationManager.Instance.GetTextValue(26, LanguageDefine.Type.Common, LanguageDefine.StringType.name), warrior_class, racial, attack_type, defense_type, lan.desc); 
		}
	}
	#endregion
}

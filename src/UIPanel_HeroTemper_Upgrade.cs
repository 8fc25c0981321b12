/*
 * Shows the before/after preview and TP cost for upgrading one talent, and sends the upgrade
 * request. SetData reads the hero's current level from UIPanel_HeroTemper and picks one of three
 * layouts: not learned, at maximum depth, or in between. OnButton_Upgrade checks the level and
 * hero code before sending the packet. Callback_Upgrade shows a result message and reruns SetData
 * with the stored talent and tier, so the preview moves to the next level.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanel_HeroTemper_Upgrade : UI_Panel
{
	public UILabel			m_Label_Title;
	public UILabel			m_Label_Before;
	public UILabel			m_Label_After;
	public UILabel			m_Label_TP;

	public GameObject		m_Object_Complete;
	public GameObject		m_Object_Upgrade;
	public UISlotItem_HeroTemper m_HeroTemper_Before;
	public UISlotItem_HeroTemper m_HeroTemper_After;


	private bool			m_isInvalidateState;

	private talentInfo		m_TalentInfo;
	private int				m_TalentLevel;
	private int				m_Tier;

	#region - base func -
	protected override void OnAwake()
	{
		UI.AddPanel(this);
		EnableFade(0.2f, 0.00f);
	}

	private void OnEnable()
	{
		m_isInvalidateState	= false;
		Invalidate();
	}

	protected override void OnInvalidate()
	{
		m_isInvalidateState = true;
		RefreshSetting();
	}

	private void RefreshSetting()
	{
		if(m_isInvalidateState == false)
		{
			return;
		}
	}
    #endregion


    #region - Hero Temper Upgrade -
    public void SetData(talentInfo info, int tier)
	{
		m_TalentInfo = info;
		m_Tier = tier;

		// Stays 0 unless the callback finds the panel and hero, which selects the not-learned
		// layout.
		m_TalentLevel = 0;
		
		UI.GetPanel< UIPanel_HeroTemper >( (UIPanel_HeroTemper panel) =>
		{
			if(panel != null && panel.GetTargetHeroInfo() != null)
			{
				m_TalentLevel = panel.GetTargetHeroInfo().GetTalentLevel(m_TalentInfo.code);
			}
		});


		// The upgrade view is the default; only the max-depth branch switches to the completed
		// view.
		m_Object_Upgrade.SetActive(true);
		m_Object_Complete.SetActive(false);

		if(m_TalentLevel.Equals(0))
		{
			// At level 0 the cost is entry 0 with a "P" suffix, and the preview goes from a fixed
			// localized text to Lv.1.
			int need_TP = info.cost[m_TalentLevel];
			m_Label_TP.text = string.Format("{0}P", need_TP);
			m_Label_TP.color = new Color32(255, 255, 255, 255);


			long lan_code = info.talentSkill[m_TalentLevel];
			LanguageString lan = LocalizationManager.Instance.GetTextAllValue( lan_code, LanguageDefine.Type.Skill );

			m_Label_Title.text = string.Format("{0}", lan.name);

			m_Label_Before.text = LocalizationManager.Instance.GetTextValue(20049, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			m_Label_After.text = string.Format("Lv.{0} : {1}", m_TalentLevel + 1, lan.desc);

			m_HeroTemper_Before.ResetData(info, 0, m_Tier);
			m_HeroTemper_After.ResetData(info, 1, m_Tier);
		}
		else if(m_TalentLevel.Equals(info.depth))
		{
			// At full depth there is no next entry, so the cost and text come from index level-1
			// and both previews show the current level.
			int need_TP = info.cost[m_TalentLevel - 1];
			m_Label_TP.text = string.Format("TP {0}", need_TP);
			m_Label_TP.color = new Color32(255, 255, 255, 255);


			long lan_code = info.talentSkill[m_TalentLevel - 1];
			LanguageString lan = LocalizationManager.Instance.GetTextAllValue( lan_code, LanguageDefine.Type.Skill );

			m_Label_Title.text = string.Format("{0}", lan.name);

			m_Label_Before.text = string.Format("Lv.{0} : {1}", m_TalentLevel, lan.desc);
			m_Label_After.text = LocalizationManager.Instance.GetTextValue(20050, LanguageDefine.Type.Common, LanguageDefine.StringType.name);

			m_HeroTemper_Before.ResetData(info, m_TalentLevel, m_Tier);
			m_HeroTemper_After.ResetData(info, m_TalentLevel, m_Tier);

			m_Object_Complete.SetActive(true);
			m_Object_Upgrade.SetActive(false);
		}
		else
		{
			// The TP shown here is the next level's entry (index level), the same
			// cost[level] that OnButton_Upgrade checks against.
			int need_TP = info.cost[m_TalentLevel];
			m_Label_TP.text = string.Format("TP {0}", need_TP);
			m_Label_TP.color = new Color32(255, 255, 255, 255);


			// For example, at level 2 the before text uses talentSkill[1] as Lv.2 and the after
			// text uses talentSkill[2] as Lv.3.
			long before_lan_code = info.talentSkill[m_TalentLevel - 1];
			long after_lan_code = info.talentSkill[m_TalentLevel];

			LanguageString before_lan = LocalizationManager.Instance.GetTextAllValue( before_lan_code, LanguageDefine.Type.Skill );
			LanguageString after_lan = LocalizationManager.Instance.GetTextAllValue( after_lan_code, LanguageDefine.Type.Skill );

			m_Label_Title.text = string.Format("{0}", after_lan.name);

			m_Label_Before.text = string.Format("Lv.{0} : {1}", m_TalentLevel, before_lan.desc);
			m_Label_After.text = string.Format("Lv.{0} : {1}", m_TalentLevel + 1, after_lan.desc);


			m_HeroTemper_Before.ResetData(info, m_TalentLevel, m_Tier);
			m_HeroTemper_After.ResetData(info, m_TalentLevel + 1, m_Tier);


		}

		
    }
    #endregion

    #region - Button -
    public void OnButton_Upgrade()
	{
		// Once the level reaches the number of costs, there is no next level to buy, so a message
		// opens and nothing is sent.
		if(m_TalentInfo.cost.Count <= m_TalentLevel)
		{
			UI.OpenMessageBox(10000, 20013, true, false, null);
			return;
		}

		int cost = m_TalentInfo.cost[m_TalentLevel];

		// Stays 0 if no panel or target hero is found, which the check below rejects.
		long herocode = 0;
		UI.GetPanel< UIPanel_HeroTemper >( (UIPanel_HeroTemper panel) =>
		{
			if(panel != null && panel.GetTargetHeroInfo() != null)
			{
				herocode = panel.GetTargetHeroInfo().m_nCode;
			}
		});

		if(herocode.Equals(0))
		{
			UI.OpenMessageBox(10000, 20038, true, false, null);
			return;
		}

		WebPacketManager.Instance.Send_Packet_Hero_SetTalent( herocode, m_TalentInfo.code );
	}

	public void Callback_Upgrade()
	{
		string content = LocalizationManager.Instance.GetTextValue(20051, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
		UI.OpenMessageBox(10000, content, true, false, false, null);
		// Rerunning SetData re-reads the hero's level, so the preview advances after the upgrade.
		SetData( m_TalentInfo, m_Tier );
    }
    #endregion
}

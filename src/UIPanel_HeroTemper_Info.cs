/*
 * Shows one talent's name, its current-level description, a lock marker and a max-level badge.
 * SetData looks up the hero's level for the talent through UIPanel_HeroTemper's target hero. It
 * then picks the table entry for that level and hands the talent, level and tier to the slot
 * widget.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIPanel_HeroTemper_Info : UI_Panel
{
	public UILabel			m_Label_Title;
	public UILabel			m_Label_HeroTemper;

	public GameObject		m_MaxLavel;
	public GameObject		m_Lock;
	public UISlotItem_HeroTemper m_HeroTemper;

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


    #region - Hero Temper Info -
    public void SetData(talentInfo info, int tier)
	{
		m_TalentInfo = info;
		m_Tier = tier;

		// Starting at 0 means that, unless the callback supplies a level, the not-learned branch
		// below is used.
		m_TalentLevel = 0;

		UI.GetPanel< UIPanel_HeroTemper >( (UIPanel_HeroTemper panel) =>
		{
			if(panel != null && panel.GetTargetHeroInfo() != null)
			{
				m_TalentLevel = panel.GetTargetHeroInfo().GetTalentLevel(m_TalentInfo.code);
			}
		});




		int cost = 0;
		long lan_code = 0;
		// An unlearned talent shows its level-1 entry; a learned one at level n shows entry n-1.
		// For example, level 3 reads cost[2] and talentSkill[2].
		if (m_TalentLevel <= 0)
		{
			cost = info.cost[0];
			lan_code = info.talentSkill[0];
		}
		else
		{
			cost = info.cost[ m_TalentLevel - 1];
			lan_code = info.talentSkill[ m_TalentLevel - 1 ];
		}

		LanguageString lan = LocalizationManager.Instance.GetTextAllValue( lan_code, LanguageDefine.Type.Skill );

		m_Label_Title.text = string.Format("{0}", lan.name);

		if(m_TalentLevel <= 0)
		{
			m_Lock.SetActive(true);
			// The NGUI colour tag greys out the text of the locked level-1 description.
			m_Label_HeroTemper.text = string.Format("[8BAABAFF]Lv.1 : {0}", lan.desc);
			// The label moves to a different height depending on whether the lock is shown.
			m_Label_HeroTemper.transform.localPosition = new Vector3(-202.0f, 95.0f, 0.0f);
		}
		else
		{
			m_Label_HeroTemper.text = string.Format("[FFFFFFFF]Lv.{0} : {1}", m_TalentLevel, lan.desc);
			m_Lock.SetActive(false);
			m_Label_HeroTemper.transform.localPosition = new Vector3(-202.0f, 52.0f, 0.0f);
		}

		m_HeroTemper.ResetData(info, m_TalentLevel, m_Tier);


		// The badge shows once the level reaches the number of cost entries; for example, 3 costs
		// at level 3 shows it.
		if(m_TalentInfo.cost.Count <= m_TalentLevel)
		{
			m_MaxLavel.SetActive(true);
		}
		else
		{
			m_MaxLavel.SetActive(false);
		}
    }
    #endregion
}

/*
 * Shows a hero's temper point layout as six tiers, each with an attack slot and a skill slot, and
 * labels each tier with its used/maximum points. SetTargetHero stores the hero that other panels
 * read through GetTargetHeroInfo, then redraws. RefreshInfo reloads every slot before it reads
 * points, so the labels reflect current slot data. GetTemperTotalPoint subtracts the points spent
 * in all slots from m_TotalPoint, and the reset button opens a gold confirmation box.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanel_HeroTemper : UI_Panel
{
	public UILabel		m_Label_Point;

	public UILabel		m_Label_TierPoint_1;
	public UILabel		m_Label_TierPoint_2;
	public UILabel		m_Label_TierPoint_3;
	public UILabel		m_Label_TierPoint_4;
	public UILabel		m_Label_TierPoint_5;
	public UILabel		m_Label_TierPoint_6;

	public UISlot_HeroTemper m_Slot_Attack_Tier_1;
	public UISlot_HeroTemper m_Slot_Attack_Tier_2;
	public UISlot_HeroTemper m_Slot_Attack_Tier_3;
	public UISlot_HeroTemper m_Slot_Attack_Tier_4;
	public UISlot_HeroTemper m_Slot_Attack_Tier_5;
	public UISlot_HeroTemper m_Slot_Attack_Tier_6;

	public UISlot_HeroTemper m_Slot_Skill_Tier_1;
	public UISlot_HeroTemper m_Slot_Skill_Tier_2;
	public UISlot_HeroTemper m_Slot_Skill_Tier_3;
	public UISlot_HeroTemper m_Slot_Skill_Tier_4;
	public UISlot_HeroTemper m_Slot_Skill_Tier_5;
	public UISlot_HeroTemper m_Slot_Skill_Tier_6;

	/// <summary>
	/// The Info and Upgrade panels read this through GetTargetHeroInfo to get talent levels and the
	/// hero code.
	/// </summary>
	private RecvHeroInfo m_TargetHero;
	/// <summary>
	/// The pool that GetTemperTotalPoint subtracts spent points from.
	/// </summary>
	private int m_TotalPoint;

	private bool m_isInvalidateState;

	#region - Base Func -

	protected override void OnAwake()
	{
		UI.AddPanel(this);
		EnableFade(0.2f, 0.00f);
	}

	private void OnEnable()
	{
		// Clears the flag and then invalidates right away; unlike the token exchange panel, there
		// is no visibility check, so OnInvalidate sets the flag again at once.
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
    public void SetTargetHero(RecvHeroInfo info)
	{
		m_TargetHero = info;
		// Redraws immediately, so slot data and labels follow the newly assigned hero.
		RefreshInfo();
    }

    /// <summary>
    /// Each slot reloads its own data, since no arguments are passed.
    /// </summary>
    public void SetData()
	{
		m_Slot_Attack_Tier_1.SetData();
		m_Slot_Attack_Tier_2.SetData();
		m_Slot_Attack_Tier_3.SetData();
		m_Slot_Attack_Tier_4.SetData();
		m_Slot_Attack_Tier_5.SetData();
		m_Slot_Attack_Tier_6.SetData();
		
		m_Slot_Skill_Tier_1.SetData();
		m_Slot_Skill_Tier_2.SetData();
		m_Slot_Skill_Tier_3.SetData();
		m_Slot_Skill_Tier_4.SetData();
		m_Slot_Skill_Tier_5.SetData();
		m_Slot_Skill_Tier_6.SetData();
	}

	public void RefreshInfo()
	{
		// Slots are reloaded first so the point reads below do not return values left over from a
		// previous hero.
		SetData();
		
		int a_t_1 = m_Slot_Attack_Tier_1.GetTempersPoint();
		int a_t_2 = m_Slot_Attack_Tier_2.GetTempersPoint();
		int a_t_3 = m_Slot_Attack_Tier_3.GetTempersPoint();
		int a_t_4 = m_Slot_Attack_Tier_4.GetTempersPoint();
		int a_t_5 = m_Slot_Attack_Tier_5.GetTempersPoint();
		int a_t_6 = m_Slot_Attack_Tier_6.GetTempersPoint();

		int a_max_t_1 = m_Slot_Attack_Tier_1.GetTempersMaxPoint();
		int a_max_t_2 = m_Slot_Attack_Tier_2.GetTempersMaxPoint();
		int a_max_t_3 = m_Slot_Attack_Tier_3.GetTempersMaxPoint();
		int a_max_t_4 = m_Slot_Attack_Tier_4.GetTempersMaxPoint();
		int a_max_t_5 = m_Slot_Attack_Tier_5.GetTempersMaxPoint();
		int a_max_t_6 = m_Slot_Attack_Tier_6.GetTempersMaxPoint();

		int s_t_1 = m_Slot_Skill_Tier_1.GetTempersPoint();
		int s_t_2 = m_Slot_Skill_Tier_2.GetTempersPoint();
		int s_t_3 = m_Slot_Skill_Tier_3.GetTempersPoint();
		int s_t_4 = m_Slot_Skill_Tier_4.GetTempersPoint();
		int s_t_5 = m_Slot_Skill_Tier_5.GetTempersPoint();
		int s_t_6 = m_Slot_Skill_Tier_6.GetTempersPoint();

		int s_max_t_1 = m_Slot_Skill_Tier_1.GetTempersMaxPoint();
		int s_max_t_2 = m_Slot_Skill_Tier_2.GetTempersMaxPoint();
		int s_max_t_3 = m_Slot_Skill_Tier_3.GetTempersMaxPoint();
		int s_max_t_4 = m_Slot_Skill_Tier_4.GetTempersMaxPoint();
		int s_max_t_5 = m_Slot_Skill_Tier_5.GetTempersMaxPoint();
		int s_max_t_6 = m_Slot_Skill_Tier_6.GetTempersMaxPoint();



		// A tier's total combines its attack and skill slots; maximums are combined the same way.
		int t_1 = a_t_1 + s_t_1;
		int t_2 = a_t_2 + s_t_2;
		int t_3 = a_t_3 + s_t_3;
		int t_4 = a_t_4 + s_t_4;
		int t_5 = a_t_5 + s_t_5;
		int t_6 = a_t_6 + s_t_6;
		
		int max_t_1 = a_max_t_1 + s_max_t_1;
		int max_t_2 = a_max_t_2 + s_max_t_2;
		int max_t_3 = a_max_t_3 + s_max_t_3;
		int max_t_4 = a_max_t_4 + s_max_t_4;
		int max_t_5 = a_max_t_5 + s_max_t_5;
		int max_t_6 = a_max_t_6 + s_max_t_6;

		// For example, attack 2/5 and skill 1/5 in tier 1 produce "3/10".
		m_Label_TierPoint_1.text = string.Format("{0}/{1}", t_1, max_t_1);
		m_Label_TierPoint_2.text = string.Format("{0}/{1}", t_2, max_t_2);
		m_Label_TierPoint_3.text = string.Format("{0}/{1}", t_3, max_t_3);
		m_Label_TierPoint_4.text = string.Format("{0}/{1}", t_4, max_t_4);
		m_Label_TierPoint_5.text = string.Format("{0}/{1}", t_5, max_t_5);
		m_Label_TierPoint_6.text = string.Format("{0}/{1}", t_6, max_t_6);


		m_Label_Point.text = string.Empty;
	}

    /// <summary>
    /// Returns the remaining points: m_TotalPoint minus the points in all twelve slots. For
    /// example, 20 total with 7 spent returns 13, and the result goes negative if spending exceeds
    /// the total.
    /// </summary>
    public int GetTemperTotalPoint()
	{
		int a_t_1 = m_Slot_Attack_Tier_1.GetTempersPoint();
		int a_t_2 = m_Slot_Attack_Tier_2.GetTempersPoint();
		int a_t_3 = m_Slot_Attack_Tier_3.GetTempersPoint();
		int a_t_4 = m_Slot_Attack_Tier_4.GetTempersPoint();
		int a_t_5 = m_Slot_Attack_Tier_5.GetTempersPoint();
		int a_t_6 = m_Slot_Attack_Tier_6.GetTempersPoint();

		int s_t_1 = m_Slot_Skill_Tier_1.GetTempersPoint();
		int s_t_2 = m_Slot_Skill_Tier_2.GetTempersPoint();
		int s_t_3 = m_Slot_Skill_Tier_3.GetTempersPoint();
		int s_t_4 = m_Slot_Skill_Tier_4.GetTempersPoint();
		int s_t_5 = m_Slot_Skill_Tier_5.GetTempersPoint();
		int s_t_6 = m_Slot_Skill_Tier_6.GetTempersPoint();

		int t_1 = a_t_1 + s_t_1;
		int t_2 = a_t_2 + s_t_2;
		int t_3 = a_t_3 + s_t_3;
		int t_4 = a_t_4 + s_t_4;
		int t_5 = a_t_5 + s_t_5;
		int t_6 = a_t_6 + s_t_6;


		return m_TotalPoint - (t_1 + t_2 + t_3 + t_4 + t_5 + t_6);
	}

	public RecvHeroInfo GetTargetHeroInfo()
	{
		return m_TargetHero;
	}

    #endregion


    #region - Button -
    public void OnButton_Reset()
    {
        SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch, false );

		string content = LocalizationManager.Instance.GetTextValue(20063, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
		// The result callback is empty, so confirming or cancelling changes nothing in this panel.
		UI.OpenMessageBox_UseGold( 10000, content, 10000, 0, (bool state) =>
		{
		});
    }

    #endregion
}

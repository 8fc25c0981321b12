/*
 * Shows one unit upgrade slot on the unit management screen. SetData either shows an empty group
 * or looks up the upgrading unit and shows its current and next level with upgrade progress.
 * Update refreshes that progress once a second. The select button hands the unit to the management
 * panel unless battle matching is open.
 */
using UnityEngine;

public class UIUnitManage_UnitUpgrade : MonoBehaviour 
{
	public UISprite m_Sprite_Unit;
	public GameObject m_Group_None;
	public GameObject m_Group_Use;

    public UISprite m_Sprite_Upgrade;
    public UILabel m_Label_Upgrade;
    public UILabel m_Label_Percent;
    public UILabel m_Label_Before_Level;
    public UILabel m_Label_After_Level;

	private RecvUnitInfo m_UnitInfo;
    private RecvUpgradeUnitInfo m_UnitUpgradeInfo;

    /// <summary>
    /// A null record shows the empty group but keeps the unit from the previous call, which the
    /// select button still uses. Otherwise the unit is looked up by the upgrade record's code and
    /// must exist, since it is read without a check. A unit at level 4 shows "Lv.4" and "Lv.5".
    /// </summary>
    public void SetData(RecvUpgradeUnitInfo unitInfo)
    {
        m_UnitUpgradeInfo = unitInfo;
        
        if (m_UnitUpgradeInfo == null)
        {
            m_Group_None.SetActive(true);
            m_Group_Use.SetActive(false);
        }
        else
        {
            m_UnitInfo = DataManager.Instance.m_RecvUnitData.GetRecvUnitInfo(m_UnitUpgradeInfo.m_nCode);
            m_Sprite_Unit.spriteName = m_UnitInfo.GetData_ModelCodeName();
            m_Label_Before_Level.text = string.Format("Lv.{0}", m_UnitInfo.GetData_Level());
            m_Label_After_Level.text = string.Format("Lv.{0}", m_UnitInfo.GetData_Level() + 1);
            m_Group_None.SetActive(false);
            m_Group_Use.SetActive(true);
            // Only a positive time shows progress; zero or below shows a full bar, "100%" and the
            // fixed common text 469.
            if (m_UnitUpgradeInfo.m_nTime > 0)
            {
                // If GetPercent returns 0.25, the fill is 0.75 and the label shows "75.0%".
                double percent = 1 - m_UnitUpgradeInfo.GetPercent();
                m_Sprite_Upgrade.fillAmount = (float)percent;
                double percentValue = percent * 100;
                m_Label_Percent.text = string.Format("{0}%", percentValue.ToString("F1"));
                m_Label_Upgrade.text = m_UnitUpgradeInfo.GetTime();
            }
            else
            {
                m_Sprite_Upgrade.fillAmount = 1;
                m_Label_Percent.text = "100%";
                m_Label_Upgrade.text = LocalizationManager.Instance.GetTextValue(469, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
            }
        }
    }

	public void OnButton_Select()
	{
		SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch, false);

        // While battle matching is open, the selection is refused with a message box and nothing
        // else happens.
        if (UI.IsVisiblePanel<UIPanel_PVPBattleMatching>())
        {
            UI.OpenMessageBox(10000, 20098, true, true, (bool state) => { });

            return;
        }

        if (m_UnitInfo != null)
        {
            UI.GetPanel<UIPanel_UnitManage>((panel) =>
            {       
                if (panel != null)
                {
                    panel.SetChangeSelectUnit(m_UnitInfo);
                }
            });    
        }
	}

    private float currTime;

    // Update is called once per frame
    void Update()
    {
        if (m_Group_Use.activeSelf && m_UnitUpgradeInfo != null)
        {
            // Unlike SetData, a time of exactly 0 still takes this ticking branch here. Only a
            // negative time shows the finished state, and that state is rewritten every frame.
            if (m_UnitUpgradeInfo.m_nTime >= 0)
            {
                currTime += Time.deltaTime;

                if (currTime >= 1.0f)
                {
                    currTime = 0;
                    double percent = 1 - m_UnitUpgradeInfo.GetPercent();
                    m_Sprite_Upgrade.fillAmount = (float)percent;
                    double percentValue = percent * 100;
                    m_Label_Percent.text = string.Format("{0}%", percentValue.ToString("F1"));

                    m_Label_Upgrade.text = m_UnitUpgradeInfo.GetTime();
                }
            }
            else
            {
                m_Sprite_Upgrade.fillAmount = 1;
                m_Label_Percent.text = "100%";
                m_Label_Upgrade.text = LocalizationManager.Instance.GetTextValue(469, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
            }
        }
    }
}

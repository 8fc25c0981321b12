/*
 * Fills one reusable scroll-list row for a growth mission. UpdateData takes the mission progress
 * and its definition from the cell data, then SetData writes the title, a progress label and bar,
 * up to three reward slots, and the clear or claim state. For three mission types progress is
 * shown as done or not-done text, and for the rest as a count fraction. Each reward slot shows one
 * of four widget sets, chosen from its reward code. The Info buttons open an item tooltip for
 * reward 0, 1 or 2, and Complete asks the mission panel to complete this mission by its definition
 * code.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIListItem_GrowUp_Mission : UIReuseScrollViewCell
{
	// 그룹 관리
	public GameObject m_Group;
	public GameObject m_Group_Clear;
	public GameObject m_Group_Reward;

	public UILabel m_Label_Title;
	public UISprite m_Sprite_Progress;
	public UILabel m_Label_Progress;
	public UIGrid m_Grid;
	public UISprite[] m_Sprite_Reward;
	public UISprite[] m_Sprite_Reward2;
	// 영웅 
	public UISprite[] m_Sprite_Reward3;

    // 장비
    public UISprite[] m_Sprite_Reward4;
    public UISprite[] m_Sprite_Reward4bg;
    public UISprite[] m_Sprite_Reward4fr;

    public GameObject[] m_Object_Reward3;
    public GameObject[] m_Object_Reward4;
    public UILabel[] m_Label_Reward;
	public UILabel[] m_Label_Reward2;
	public UILabel[] m_Label_Reward3;
    public UILabel[] m_Label_Reward4;

    /// <summary>
    /// Progress side of the row (code, count, reward flag), replaced on every UpdateData and read
    /// by SetData.
    /// </summary>
    private GrowMission m_Mission;
	/// <summary>
	/// Definition side (type, target value, reward list, code); the button handlers read it later,
	/// so it must be the one set by the most recent UpdateData.
	/// </summary>
	private dailyEventMissionInfo m_Info;

	public override void UpdateData( IReuseCellData CellData )
	{
		m_Group.SetActive(true);
		// Both fields come from the same cell data and SetData runs right after, so the row shows
		// one matching mission and definition pair.
		m_Mission = (CellData as UIListItem_GrowUp_MissionCellData).m_Mission;
		m_Info = (CellData as UIListItem_GrowUp_MissionCellData).m_Info;
		SetData();
	}

	private void SetData()
	{
		m_Label_Title.text = LocalizationManager.Instance.GetTextValue((long)m_Mission.code, LanguageDefine.Type.Mission, LanguageDefine.StringType.name);
		// For these three types the count is only tested for equality with the target, so the
		// label is one of two localized texts and the bar is either full or empty, with no partial
		// fill.
		if (m_Info.type.Equals("rankingGrade") || m_Info.type.Equals("dungeonClear") || m_Info.type.Equals("heroGrade"))
		{
			if (m_Mission.count == m_Info.conditionValue)
			{
				m_Label_Progress.text = LocalizationManager.Instance.GetTextValue(120, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				m_Sprite_Progress.fillAmount = 1.0f;
			}
			else
			{
				m_Label_Progress.text = LocalizationManager.Instance.GetTextValue(119, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				m_Sprite_Progress.fillAmount = 0;
			}
		}
		else
		{
			// Other types show a numeric fraction: count 3 with target 10 gives the label "3/10"
			// and a fill of 0.3.
			m_Label_Progress.text = string.Format("{0}/{1}", m_Mission.count, m_Info.conditionValue);
			m_Sprite_Progress.fillAmount = (float)m_Mission.count / (float)m_Info.conditionValue;
		}

		// Three reward slots are filled; a slot past the end of the reward list has all four
		// widget sets hidden, so a mission with two rewards shows only slots 0 and 1.
		for (int i = 0; i < 3; i++)
		{
			if (i < m_Info.rewardItem.Count)
			{
				equipInfo info;
				// The cast applies before the division, and integer division drops the low six
				// digits: a code of 3001005 gives group 3, which then picks the widget set.
				int group = (int)m_Info.rewardItem[i].lValue / 1000000;
				// Soul and hero groups are tested before the equipment table, so codes in those
				// groups are never looked up as equipment; each branch turns on one widget set and
				// turns off the other three.
				if (group == (int)ItemGroup.Soul)
				{
					m_Sprite_Reward[i].gameObject.SetActive(false);
					m_Sprite_Reward2[i].gameObject.SetActive(true);
                    m_Object_Reward3[i].SetActive(false);
                    m_Object_Reward4[i].SetActive(false);

                    m_Sprite_Reward2[i].spriteName = CommonDefine.UI.GetUnitModelbyCode(m_Info.rewardItem[i].lValue);
					m_Label_Reward2[i].text = "x" + m_Info.rewardItem[i].nValue.ToString();
				}
				else if (group == (int)ItemGroup.Hero)
				{
					m_Sprite_Reward[i].gameObject.SetActive(false);
					m_Sprite_Reward2[i].gameObject.SetActive(false);
					m_Object_Reward3[i].SetActive(true);
                    m_Object_Reward4[i].SetActive(false);

                    m_Sprite_Reward3[i].spriteName = "Square_" + CommonDefine.UI.GetHeroModelbyToken(m_Info.rewardItem[i].lValue);
					m_Label_Reward3[i].text = "x" + m_Info.rewardItem[i].nValue.ToString();
				}
				else if (TableManager.Get().m_EquipInfoTable.GetData(m_Info.rewardItem[i].lValue, out info))
				{
					m_Sprite_Reward[i].gameObject.SetActive(false);
					m_Sprite_Reward2[i].gameObject.SetActive(false);
					m_Object_Reward3[i].SetActive(false);
					m_Object_Reward4[i].SetActive(true);

					m_Sprite_Reward4[i].spriteName = info.icon;
					m_Sprite_Reward4bg[i].spriteName = $"Item_Bg_{info.grade}";
					m_Sprite_Reward4fr[i].spriteName = $"Weapone_Frame_{info.grade}";
					m_Label_Reward4[i].text = "x" + m_Info.rewardItem[i].nValue.ToString();
				}
				else
				{
					m_Sprite_Reward[i].gameObject.SetActive(true);
					m_Sprite_Reward2[i].gameObject.SetActive(false);
                    m_Object_Reward3[i].SetActive(false);
                    m_Object_Reward4[i].SetActive(false);

                    // Codes matched by none of the checks above fall back to a generic icon chosen
                    // from both the code and the amount.
                    string icon = CommonDefine.UI.GetGrowupIconName(m_Info.rewardItem[i].lValue, m_Info.rewardItem[i].nValue);
					m_Sprite_Reward[i].spriteName = icon;
					m_Label_Reward[i].text = "x" + m_Info.rewardItem[i].nValue.ToString();
				}
			}
			else
			{
				m_Sprite_Reward[i].gameObject.SetActive(false);
                m_Sprite_Reward2[i].gameObject.SetActive(false);
                m_Object_Reward3[i].SetActive(false);
                m_Object_Reward4[i].SetActive(false);
            }
		}
		m_Grid.enabled = true;

		// Completion needs the count to equal the target exactly; when complete, a reward flag of
		// 1 shows the clear group, otherwise the claim group shows and the progress label turns
		// yellow.
		if (m_Mission.count == m_Info.conditionValue)
		{
			if (m_Mission.reward == 1)
			{
				m_Group_Clear.SetActive(true);
				m_Group_Reward.SetActive(false);
			}
			else
			{
				m_Group_Clear.SetActive(false);
				m_Group_Reward.SetActive(true);
				m_Label_Progress.color = new Color32(0xFF, 0xFF, 0x00, 0xFF);
			}
		}
		else
		{
			// An incomplete row hides both groups and sets the progress label back to white.
			m_Group_Clear.SetActive(false);
			m_Group_Reward.SetActive(false);
			m_Label_Progress.color = new Color32(0xFF, 0xFF, 0xFF, 0xFF);
		}
	}

	public void OnButton_Complete()
	{
		// 사운드
		SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

		// The request goes through the mission panel using the definition code; nothing is sent if
		// the panel is not available.
		UI.GetPanel<UIPanel_GrowUp_Mission>((panel) =>
		{
			if (panel != null)
			{
				panel.RequestMissionComplete((int)m_Info.code);
			}
		});
	}

	public void OnButton_Info1()
	{
		// 사운드
		SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

		// Opens the item tooltip for the first reward code; Info2 and Info3 do the same for
		// indexes 1 and 2, so each one needs the reward list to be at least that long when it is
		// pressed.
		UI.SetVisiblePanel<UIPanel_Tooltip_Item>(true, (uiPanel) =>
		{
			if (uiPanel != null)
			{
				uiPanel.SetData(new RecvEquipInfo(m_Info.rewardItem[0].lValue), true, false, false);
			}
		});
	}

	public void OnButton_Info2()
	{
		// 사운드
		SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

		UI.SetVisiblePanel<UIPanel_Tooltip_Item>(true, (uiPanel) =>
		{
			if (uiPanel != null)
			{
				uiPanel.SetData(new RecvEquipInfo(m_Info.rewardItem[1].lValue), true, false, false);
			}
		});
	}

	public void OnButton_Info3()
	{
		// 사운드
		SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

		UI.SetVisiblePanel<UIPanel_Tooltip_Item>(true, (uiPanel) =>
		{
			if (uiPanel != null)
			{
                uiPanel.SetData(new RecvEquipInfo(m_Info.rewardItem[2].lValue), true, false, false);
            }
		});
	}
}

/// <summary>
/// Row data handed to UpdateData; Index reads and writes m_Index through IReuseCellData.
/// </summary>
public class UIListItem_GrowUp_MissionCellData : IReuseCellData
{
	public int m_Index;
	public GrowMission m_Mission;
	public dailyEventMissionInfo m_Info;

	public UIListItem_GrowUp_MissionCellData(int index, GrowMission mission, dailyEventMissionInfo info)
	{
		m_Index = index;
		m_Mission = mission;
		m_Info = info;
	}
	public int Index
	{
		get
		{
			return m_Index;
		}
		set
		{
			m_Index = value;
		}
	}
}

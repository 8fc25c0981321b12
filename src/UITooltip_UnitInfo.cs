/*
 * Drives the unit detail tooltip. It keeps the current unit record and an owned/unowned flag, and
 * a private SetData redraws every optional label, icon, story position and button from that record
 * after scrolling the view back to its start. The public SetData and RefreshData only swap the
 * record and redraw. The button handlers route to the unit management, upgrade and deck panels, or
 * step to a neighbouring unit. A per-frame Update ticks an in-progress upgrade display once a
 * second and redraws when its time runs out.
 */
using System;
using UnityEngine;

public class UITooltip_UnitInfo : MonoBehaviour
{
    public UIPanel m_ScrollView;

    public UILabel m_Label_Name;
    public UILabel m_Label_Type;
    public UILabel m_Label_Racial;
    public UILabel m_Label_Cost;
    public UILabel m_Label_UnitCount;
    public UILabel m_Label_Attack;
    public UILabel m_Label_Defence;
    public UILabel m_Label_HP;
    public UILabel m_Label_DeployTime;
    public UILabel m_Label_MoveSpeed;
    public UILabel m_Label_AttackSpeed;
    public UILabel m_Label_CritChance;
    public UILabel m_Label_AttakRange;
    public UILabel m_Label_Attack_Add;
    public UILabel m_Label_Defence_Add;
    public UILabel m_Label_HP_Add;
    public UILabel m_Label_DeployTime_Add;
    public UILabel m_Label_CritChance_Add;
    public UILabel m_Label_Feature;
    public UILabel m_Label_Story;
    public UILabel m_Label_Cooltime;

    public Transform m_Pos_Story;

    public UISprite m_Sprite_Racial_Icon;
    public UISprite m_Sprite_Type_Icon;

    public UITooltip_UnitIcon m_UnitIcon;

    public GameObject m_Button_Management;
    public GameObject m_Group_Upgrade;
    public GameObject m_Button_Upgrade;
    public GameObject m_Button_Upgrade_Ing;
    public GameObject m_Button_Derive;
    public GameObject m_Button_UpgradeComplete;
    public UISprite m_Sprite_Percent;
    public UILabel m_Label_Upgrade_Ing_Percent;
    public UILabel m_Label_Upgrade_Ing_Time;
    public GameObject m_Group_ArrowButton;

    /// <summary>
    /// This is the unit currently shown. Every redraw and button handler reads it, and the private
    /// SetData does nothing while it is null.
    /// </summary>
    private RecvUnitInfo m_UnitInfo;
    /// <summary>
    /// Upgrade record read by Update for the progress bar and timer; Update skips its work while it
    /// is null.
    /// </summary>
    private RecvUpgradeUnitInfo m_UpgradeUnit;

    //보유, 미보유 여부
    private bool m_UseState;

    /// <summary>
    /// use is passed on to the unit icon's marker, and viewArrowButton toggles the previous/next
    /// arrows. A null record leaves all other widgets as they were, because the private SetData
    /// skips null.
    /// </summary>
    public void SetData(RecvUnitInfo unitInfo, bool use = false, bool viewArrowButton = false)
    {
        m_UnitInfo = unitInfo;
        m_UseState = use;
        if (m_Group_ArrowButton != null)
            m_Group_ArrowButton.SetActive(viewArrowButton);

        SetData();
    }

    /// <summary>
    /// 전투가능 전투유닛 정보 업데이트, 나의유닛 여부
    /// </summary>
    /// <param name="code"></param>
    /// <param name="isMine"></param>
    public void RefreshData(long code, bool isMine = true)
    {
        // For own units the record comes from the loaded unit data. If the code is not found, the
        // current unit and the display stay unchanged.
        if (isMine)
        {
            RecvUnitInfo thisUnitInfo = DataManager.Instance.m_RecvUnitData.GetRecvUnitInfo(code);
            if (thisUnitInfo != null)
            {
                m_UnitInfo = thisUnitInfo;
                SetData();
            }
        }
        else
        {
            //전투유닛 속성 정보
            RecvUnitInfo createUnitInfo = new RecvUnitInfo(code, 1);
            // For other units a new record is built from the code with a second argument of 1, and
            // the display is redrawn from that fresh record.
            m_UnitInfo = createUnitInfo;
            SetData();
        }
    }

    /// <summary>
    /// Scrolls the clipped view back to its start by zeroing both the panel's local position and
    /// its clip offset. Resetting both keeps the content aligned with the clip area, because NGUI
    /// scrolling shifts the two in opposite directions.
    /// </summary>
    public void ResetPos()
    {
        if (m_ScrollView != null)
        {
            SpringPanel spPanel = m_ScrollView.GetComponent<SpringPanel>();

            if (spPanel != null)
            {
                // Zero strength keeps a running SpringPanel from pulling the view away from the
                // position set below.
                spPanel.strength = 0f;
            }

            m_ScrollView.transform.localPosition = new Vector3(0f, 0f, 0f);
            m_ScrollView.clipOffset = new Vector2(0f, 0f);
        }
    }

    /// <summary>
    /// Redraws in a fixed order: scroll reset, unit icon, stat labels, class and race icons,
    /// feature and story text, then the button group. Every widget is optional except m_Pos_Story,
    /// which must be assigned whenever the feature label is.
    /// </summary>
    private void SetData()
    {
        if (m_UnitInfo != null)
        {
            ResetPos();

            //------------------------------------------------------
            // 유닛아이콘 세팅
            //------------------------------------------------------
            if (m_UnitIcon != null)
            {
                m_UnitIcon.SetData(m_UnitInfo, m_UseState);
            }

            // Move and attack speed are passed through GetMultipleRatio with 100000, and the
            // results are used only to choose the speed names shown below.
            int moveSpeed = GameWorldUtil.GetMultipleRatio(m_UnitInfo.GetData_MoveSpeed(), 100000);
            int attackSpeed = GameWorldUtil.GetMultipleRatio(m_UnitInfo.GetData_AttackSpeed(), 100000);

            //------------------------------------------------------
            // 유닛데이터 세팅
            //------------------------------------------------------
            if (m_Label_Name != null)
            {
                // The level part is wrapped in NGUI colour tags, so level 5 shows as a coloured
                // "Lv.5" followed by the name.
                m_Label_Name.text = string.Format("[f2d537]Lv.{0}[-] {1}", m_UnitInfo.GetData_Level(), m_UnitInfo.GetData_Name());
            }

            if (m_Label_Type != null)
            {
                m_Label_Type.text = CommonDefine.UI.Hero.GetJobClass_Name(m_UnitInfo.GetData_Type());
            }

            if (m_Label_Racial != null)
            {
                m_Label_Racial.text = CommonDefine.UI.Hero.GetRacial_Name(m_UnitInfo.GetData_Race());
            }

            if (m_Label_Cost != null)
            {
                m_Label_Cost.text = m_UnitInfo.GetData_Cost().ToString();
            }

            if (m_Label_UnitCount != null)
            {
                m_Label_UnitCount.text = m_UnitInfo.GetData_MaxCount().ToString();
            }

            if (m_Label_Attack != null)
            {
                m_Label_Attack.text = string.Format("{0}", m_UnitInfo.GetData_Atk());
            }

            // The bonus labels for attack, defence, HP, deploy time and critical chance always
            // show zero, as "+0" or "+0.0%".
            if (m_Label_Attack_Add != null)
            {
                m_Label_Attack_Add.text = string.Format("+{0}", 0);
            }

            if (m_Label_Defence != null)
            {
                m_Label_Defence.text = string.Format("{0}", m_UnitInfo.GetData_Def());
            }

            if (m_Label_Defence_Add != null)
            {
                m_Label_Defence_Add.text = string.Format("+{0}", 0);
            }

            if (m_Label_HP != null)
            {
                m_Label_HP.text = string.Format("{0}", m_UnitInfo.GetData_HP());
            }

            if (m_Label_HP_Add != null)
            {
                m_Label_HP_Add.text = string.Format("+{0}", 0);
            }

            if (m_Label_DeployTime != null)
            {
                m_Label_DeployTime.text = string.Format("{0}", m_UnitInfo.GetData_DeployTime());
            }

            if (m_Label_DeployTime_Add != null)
            {
                m_Label_DeployTime_Add.text = string.Format("+{0}", 0);
            }

            if (m_Label_MoveSpeed != null)
            {
                m_Label_MoveSpeed.text = CommonDefine.UI.GetMoveSpeedName(moveSpeed);
            }

            if (m_Label_AttackSpeed != null)
            {
                m_Label_AttackSpeed.text = CommonDefine.UI.GetAttackSpeedName(attackSpeed);
            }

            if (m_Label_CritChance != null)
            {
                // The raw critical value is scaled by 0.001 and shown with one decimal, so 12340
                // shows as "12.3%".
                m_Label_CritChance.text = string.Format("{0:F1}%", m_UnitInfo.GetData_CritialChance() * 0.001);
            }

            if (m_Label_CritChance_Add != null)
            {
                m_Label_CritChance_Add.text = string.Format("+{0:F1}%", 0);
            }

            // 쿨타임
            if (m_Label_Cooltime != null)
            {
                // Integer division truncates the cooldown. For example, 1999 gives 1 and uses
                // format entry 35, while anything under 1000 gives 0 and shows the fixed entry
                // 2300 instead.
                int skill_coolTime = m_UnitInfo.GetData_Cooldown() / 1000;
                if (skill_coolTime == 0)
                {
                    m_Label_Cooltime.text = LocalizationManager.Instance.GetTextValue(2300, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                }
                else
                {
                    m_Label_Cooltime.text = string.Format(LocalizationManager.Instance.GetTextValue(35, LanguageDefine.Type.Common, LanguageDefine.StringType.name), skill_coolTime);
                }
            }

            if (m_Label_AttakRange != null)
            {
                m_Label_AttakRange.text = CommonDefine.UI.GetAttackRangeName(m_UnitInfo.GetData_MaxAttackRange());
            }

            if (m_Sprite_Type_Icon != null)
            {
                m_Sprite_Type_Icon.spriteName = CommonDefine.UI.Hero.GetJobClass_Icon(m_UnitInfo.GetData_Type());
            }

            if (m_Sprite_Racial_Icon != null)
            {
                m_Sprite_Racial_Icon.spriteName = CommonDefine.UI.Hero.GetRacial_Icon(m_UnitInfo.GetData_Race());
            }

            //------------------------------------------------------
            // 유닛 특징,스토리 세팅
            //------------------------------------------------------
            LanguageString string_lan = LocalizationManager.Instance.GetTextAllValue(m_UnitInfo.m_nCode, LanguageDefine.Type.Unit);      
            
            // Feature and story text come from the unit localization entry keyed by the unit code.
            // The description is shown unchanged; the split below only counts its pieces.
            if (m_Label_Feature != null)
            {
                string[] Keyword = string_lan.desc.Split('\\');
                // The story block moves down 30 units for each backslash-separated piece of the
                // description, so three pieces put it at y = -480 - 90 = -570.
                m_Pos_Story.localPosition = new Vector3(-80f, -480f - (Keyword.Length * 30), 0f);
                m_Label_Feature.text = string_lan.desc;
            }

            if (m_Label_Story != null)
            {
                m_Label_Story.text = string_lan.desc2;
            }

            //버튼 그룹
            if (UI.IsVisiblePanel<UIPanel_DeckMode>() || UI.IsVisiblePanel<UIPanel_DeckMode_AI>())
            {
                //덱관리모드에서
                if (m_Button_Management != null)
                    m_Button_Management.SetActive(true);

                // In both branches the derive, upgrade, in-progress, complete and upgrade-group
                // objects are hidden. Only the management button differs: it is shown when either
                // deck mode panel is visible.
                if (m_Button_Derive != null)
                    m_Button_Derive.SetActive(false);

                if (m_Button_Upgrade != null)
                    m_Button_Upgrade.SetActive(false);

                if (m_Button_Upgrade_Ing != null)
                    m_Button_Upgrade_Ing.SetActive(false);

                if (m_Button_UpgradeComplete != null)
                    m_Button_UpgradeComplete.SetActive(false);

                if (m_Group_Upgrade != null)
                    m_Group_Upgrade.SetActive(false);
            }
            else
            {
                if (m_Button_Management != null)
                    m_Button_Management.SetActive(false);

                if (m_Button_Derive != null)
                    m_Button_Derive.SetActive(false);

                if (m_Button_Upgrade != null)
                    m_Button_Upgrade.SetActive(false);

                if (m_Button_Upgrade_Ing != null)
                    m_Button_Upgrade_Ing.SetActive(false);

                if (m_Button_UpgradeComplete != null)
                    m_Button_UpgradeComplete.SetActive(false);

                if (m_Group_Upgrade != null)
                    m_Group_Upgrade.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Seconds accumulated since the last progress refresh in Update.
    /// </summary>
    private float currTime;

    // Update is called once per frame
    void Update()
    {
        // Runs only while the in-progress button is active and an upgrade record with a
        // non-negative time exists. After each full second the timer resets to 0, which drops any
        // fraction over one second, and the bar and labels refresh.
        if (m_Button_Upgrade_Ing != null && m_Button_Upgrade_Ing.activeSelf && m_UpgradeUnit != null && m_UpgradeUnit.m_nTime >= 0)
        {
            currTime += Time.deltaTime;
            
            if (currTime >= 1.0f)
            {
                currTime = 0;
                // The fill is one minus GetPercent, and the label truncates to a whole percent
                // first. If GetPercent returns 0.544, the fill is 0.456 and the label shows
                // "45.0%".
                double percent = 1 - m_UpgradeUnit.GetPercent();
                m_Sprite_Percent.fillAmount = (float)percent;
                int percentValue= (int)(percent*100);
                m_Label_Upgrade_Ing_Percent.text =string.Format("{0}%", percentValue.ToString("F1"));

                m_Label_Upgrade_Ing_Time.text = m_UpgradeUnit.GetTime();

                // When the time reaches zero the display is rebuilt. That redraw hides the
                // in-progress button, which stops these ticks.
                if (m_UpgradeUnit.m_nTime <= 0)
                {
                    SetData();
                }
            }
        }
    }

    /// <summary>
    /// The branches are checked in order, so the battle matching check wins even when a deck mode
    /// panel is also visible. If none of the three panels is visible, the press only plays the
    /// sound.
    /// </summary>
    public void OnButton_Management()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch, false);

        //덱관리모드 - 전투설정
        if (UI.IsVisiblePanel<UIPanel_PVPBattleMatching>())
        {
            UI.SetVisiblePanel<UIPanel_Tooltip>(false);
            UI.SetVisiblePanel<UIPanel_DeckMode>(false);
            UI.SetVisiblePanel<UIPanel_UnitManage>(true, (UIPanel_UnitManage uiPanel) =>
            {
                if (uiPanel != null)
                {
                    uiPanel.SetSelectUnit(m_UnitInfo);
                }
            });
        }
        //덱관리모드 - 메인로비 or PVE or 공격설정
        else if(UI.IsVisiblePanel<UIPanel_DeckMode>())
        {
            // In this branch the deck is only saved. The switch to unit management is done by
            // RecvSaveDeck, which passes 1 to SetFrom.
            UI.GetPanel<UIPanel_DeckMode>((panel) =>
            {
                if (panel != null)
                {
                    panel.OnButton_Save();                   
                }
            });
        }
        //덱관리모드 - 전투설정
        else if (UI.IsVisiblePanel<UIPanel_DeckMode_AI>())
        {
            // The AI deck is saved before four panels are closed. Unit management is then opened
            // with SetFrom(2) and this unit selected.
            UI.GetPanel<UIPanel_DeckMode_AI>((panel) =>
            {
                if (panel != null)
                {
                    panel.SaveCurDeck();
                    UI.SetVisiblePanel<UIPanel_Tooltip>(false);
                    UI.SetVisiblePanel<UIPanel_DeckMode_AI>(false);
                    UI.SetVisiblePanel<UIPanel_Aibattle>(false);
                    UI.SetVisiblePanel<UIPanel_MainUI>(false);
                    UI.SetVisiblePanel<UIPanel_UnitManage>(true, (UIPanel_UnitManage uiPanel) =>
                    {
                        if (uiPanel != null)
                        {
                            uiPanel.SetFrom(2);
                            uiPanel.SetSelectUnit(m_UnitInfo);
                        }
                    });
                }
            });
        }    
    }

    /// <summary>
    /// Switches from deck mode to unit management with SetFrom(1) and the current unit selected.
    /// m_UnitInfo is read when the panel callback runs, not when this method is called.
    /// </summary>
    public void RecvSaveDeck()
    {
        UI.SetVisiblePanel<UIPanel_Tooltip>(false);
        UI.SetVisiblePanel<UIPanel_DeckMode>(false);
        UI.SetVisiblePanel<UIPanel_UnitManage>(true, (UIPanel_UnitManage uiPanel) =>
        {
            if (uiPanel != null)
            {
                uiPanel.SetFrom(1);
                uiPanel.SetSelectUnit(m_UnitInfo);
            }
        });
    }

    // 유닛 업그레이드
    public void OnButton_Upgrade()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch, false);

        // Hands the current unit to the upgrade panel once it opens.
        UI.SetVisiblePanel<UIPanel_UnitUpgrade>(true, (UIPanel_UnitUpgrade uiPanel) =>
        {
            if (uiPanel != null)
            {
                uiPanel.SetTargetUnit(m_UnitInfo);
            }
        });
    }

    // 유닛 파생
    public void OnButton_Derive()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch, false);
    }

    // 업그레이드 완료
    public void OnButton_UpgradeComplete()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch, false);
        // m_UnitInfo must be non-null here, since its code is read without a check.
        WebPacketManager.Instance.Send_Packet_Unit_CompleteUpgrade(m_UnitInfo.m_nCode);
    }

	public void OnButton_PrevUnit()
	{
		SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch, false);
		 
		if (m_UnitInfo != null)
        {
            // Asks the unit data for the unit before this one by code; a null result leaves
            // everything unchanged.
            RecvUnitInfo nextUnitInfo = DataManager.Instance.m_RecvUnitData.GetListRecvUnitInfo_Prev(m_UnitInfo.m_nCode);

            if (nextUnitInfo != null)
            {
                // The tooltip panel is reopened with the new unit, and the deck mode panel, if
                // present, selects the same code, so both show one unit.
                UI.SetVisiblePanel<UIPanel_Tooltip>(true, (UIPanel_Tooltip uiPanel) =>
                {
                    if (uiPanel != null)
                    {
                        uiPanel.SetUnitInfo(nextUnitInfo, true, true);
                    }
                });

                UI.GetPanel<UIPanel_DeckMode>((panel) =>
                {
                    if (panel != null)
                    {
                        panel.SetData_Unit(false, nextUnitInfo.m_nCode);
                    }
                });
            }
        }
	}

	public void OnButton_NextUnit()
	{
		SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch, false);

        if (m_UnitInfo != null)
        {
            // Mirrors OnButton_PrevUnit but steps to the following unit instead.
            RecvUnitInfo nextUnitInfo = DataManager.Instance.m_RecvUnitData.GetListRecvUnitInfo_Next(m_UnitInfo.m_nCode);

            if (nextUnitInfo != null)
            {
                UI.SetVisiblePanel<UIPanel_Tooltip>(true, (UIPanel_Tooltip uiPanel) =>
                {
                    if (uiPanel != null)
                    {
                        uiPanel.SetUnitInfo(nextUnitInfo, true, true);
                    }
                });

                UI.GetPanel<UIPanel_DeckMode>((panel) =>
                {
                    if (panel != null)
                    {
                        panel.SetData_Unit(false, nextUnitInfo.m_nCode);
                    }
                });
            }
        }
	}

    public void OnButton_Close()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Cancel, false);
        // Deactivates only this object; the tooltip panel's own visibility is not changed here.
        this.gameObject.SetActive(false);
    }
}

/*
 * Shows one unit's stats, story and upgrade state in a scrollable tooltip. SetData is the main
 * entry: it resets the scroll view, fills the labels and icons from a RecvUnitInfo, places the
 * story block below the feature text and shows one of three upgrade groups. OnUpdate then redraws
 * upgrade progress about once per second while the in-progress group is visible. OnEnable replays
 * the background scale tween and slides the tooltip button in, and RefreshData re-reads the unit
 * by code so the panel can be refreshed after the unit data changes.
 */
using UnityEngine;

//! ************************************************************
//! @file       UIPanel_Tooltip_Unit.cs
//! @brief      유닛 정보
//! @date 
//! ************************************************************
public class UIPanel_Tooltip_Unit : UI_Panel
{
    public UITooltip_UnitIcon m_UnitIcon;           // 유닛 아이콘

    public UIPanel m_ScrollView;            // 스크롤 뷰

    public UILabel m_Label_Name;            // 이름
    public UILabel m_Label_Type;            // 직업
    public UILabel m_Label_Racial;          // 종족
    public UILabel m_Label_Cost;            // 코스트
    public UILabel m_Label_UnitCount;       // 배치 가능 수
    public UILabel m_Label_MaxHP;           // 체력   -> 최대 체력
    public UILabel m_Label_MoveSpeed;       // 이속
    public UILabel m_Label_AttackSpeed;     // 공속
    public UILabel m_Label_ContinuityAttack;// 연속공격 확률
    public UILabel m_Label_Range;           // 공격범위
    public UILabel m_Label_CriticalHit_1;   // 치명 적중
    public UILabel m_Label_CriticalHit_2;   // 치명 확률(보정)
    public UILabel m_Label_Evasion;         // 회피  -> 활약
    public UILabel m_Label_Time;            // 배치시간
    public UILabel m_Label_Attack;          // 공격력
    public UILabel m_Label_Feature;         // 특기
    public UILabel m_Label_Story;           // 스토리
    /// <summary>
    /// Moved in SetData so the story starts below however many lines the feature text has.
    /// </summary>
    public Transform m_Pos_Story;

    public UISprite m_Sprite_Racial_Icon;       // 종족 아이콘
    public UISprite m_Sprite_Type_Icon;         // 직업 아이콘

    public Transform m_Transform_Button_Tooltip;
    public TweenPosition m_Tween_Button_Tooltip;

    public GameObject m_Group_Upgrade;
    public GameObject m_Group_Upgrade_Ing;
    public GameObject m_Group_Upgrade_Finish;
    public UISprite m_UISprite_Upgrade_Ing;
    public UILabel m_Label_Upgrade_Ing;

    public TweenScale m_TweenScale_BG;  // 크기 조정

    /// <summary>
    /// The last unit passed to SetData or found by RefreshData; the upgrade buttons act on it.
    /// </summary>
    private RecvUnitInfo m_UnitInfo;    // 유닛 정보's
    /// <summary>
    /// Upgrade record for the shown unit, or null when the unit has none; OnUpdate polls it.
    /// </summary>
    private RecvUpgradeUnitInfo m_UpgradeUnit;
    /// <summary>
    /// Lets RefreshSetting reset the scroll position only after OnInvalidate has run; OnEnable
    /// clears it first.
    /// </summary>
    private bool m_isInvalidateState = false;
    /// <summary>
    /// Seconds gathered since the last progress redraw in OnUpdate.
    /// </summary>
    private float currTime = 0f;

    //! ************************************************************
    //! @brief 초기
    //! @param
    //! @return void
    //! ************************************************************
    protected override void OnAwake()
    {
        UI.AddPanel(this);
        EnableFade(0.2f, 0.0f);
    }

    //! ************************************************************
    //! @brief 무효화
    //! @param 
    //! @return void
    //! ************************************************************
    protected override void OnInvalidate()
    {
        m_isInvalidateState = true;
        RefreshSetting();
    }

    //! ************************************************************
    //! @brief 활성화
    //! @param 
    //! @return void
    //! ************************************************************
    void OnEnable()
    {
        m_isInvalidateState = false;
        Invalidate();

        SetMoveIn_ToolTipButton();
        StartAnimation();
    }

    public void StartAnimation()
    {
        m_TweenScale_BG.enabled = true;
        m_TweenScale_BG.ResetToBeginning();
        m_TweenScale_BG.Play(true);
    }

    //! ************************************************************
    //! @brief 셋팅 새로고침
    //! @param 
    //! @return void
    //! ************************************************************
    public void RefreshSetting()
    {
        // Skipped unless OnInvalidate has set the flag.
        if (m_isInvalidateState == false)
            return;

        // 스크롤 뷰 위치 초기화
        ResetPos();
    }

    //! ************************************************************
    //! @brief 위치 초기화
    //! @param 
    //! @return void
    //! ************************************************************
    public void ResetPos()
    {
        if (m_ScrollView == null)
            return;

        // A SpringPanel with nonzero strength keeps easing the view toward its target, so its
        // strength is zeroed before the view is snapped back.
        SpringPanel springPanel = m_ScrollView.GetComponent<SpringPanel>();
        if (springPanel != null)
        {
            springPanel.strength = 0.0f;
        }

        // Position and clip offset are zeroed together so the clipped area matches the moved panel
        // and the content shows from its top.
        m_ScrollView.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        m_ScrollView.clipOffset = new Vector2(0.0f, 0.0f);
    }

    public void RefreshData(long code)
    {
        // An unknown code leaves the panel unchanged; move is false so the tooltip button is not
        // animated again.
        RecvUnitInfo unitInfo = DataManager.Instance.m_RecvUnitData.GetRecvUnitInfo(code);
        if (unitInfo != null)
        {
            m_UnitInfo = unitInfo;
            SetData(m_UnitInfo, false);
        }
    }

    //! ************************************************************
    //! @brief 데이터 설정
    //! @param 유닛 코드
    //! @return void
    //! ************************************************************
    public void SetData(RecvUnitInfo uInfo, bool move)
    {
        // 스크롤 뷰 위치 초기화
        ResetPos();

        m_UnitInfo = uInfo;

        if (move)
        {
            // With move set, the button slides in only if it sits at a negative x, which is where
            // SetMoveOut_ToolTipButton leaves it (x = -50).
            if (m_Transform_Button_Tooltip.localPosition.x < 0.0f)
            {
                SetMoveIn_ToolTipButton();
            }
        }

        if(m_UnitIcon != null)
            m_UnitIcon.SetData(m_UnitInfo, false);

        //! 이름
        if (m_Label_Name != null)
            m_Label_Name.text = string.Format("[f2d537]Lv.{0}[-] {1}", m_UnitInfo.GetData_Level(), m_UnitInfo.GetData_Name());

        //! 직업
        if (m_Label_Type != null)
            m_Label_Type.text = CommonDefine.UI.Hero.GetJobClass_Name(m_UnitInfo.GetData_Type());

        //! 종족
        if (m_Label_Racial != null)
            m_Label_Racial.text = CommonDefine.UI.Hero.GetRacial_Name(m_UnitInfo.GetData_Race());

        //! 코스트
        if (m_Label_Cost != null)
            m_Label_Cost.text = m_UnitInfo.GetData_Cost().ToString();

        //! 배치 가능 수
        if (m_Label_UnitCount != null)
            m_Label_UnitCount.text = m_UnitInfo.GetData_MaxCount().ToString();

        //! 공격력
        if (m_Label_Attack != null)
            m_Label_Attack.text = m_UnitInfo.GetData_Atk().ToString();

        //! 체력
        if (m_Label_MaxHP != null)
            m_Label_MaxHP.text = string.Format("{0}", m_UnitInfo.GetData_HP());

        //! 이동
        if (m_Label_MoveSpeed != null)
            m_Label_MoveSpeed.text = CommonDefine.UI.GetMoveSpeedName(m_UnitInfo.GetData_MoveSpeed());

        //! 공격속도
        if (m_Label_AttackSpeed != null)
            m_Label_AttackSpeed.text = string.Format("{0}", m_UnitInfo.GetData_AttackSpeed());

        //! 공격범위
        if (m_Label_Range != null)
            m_Label_Range.text = CommonDefine.UI.GetAttackRangeName(m_UnitInfo.GetData_MaxAttackRange());

        //! 연속공격 확률
        if (m_Label_ContinuityAttack != null)
            m_Label_ContinuityAttack.text = string.Format("{0:F1}%", (m_UnitInfo.GetData_MultiAttackChance() * 0.001));

        //! 치명 적중
        if (m_Label_CriticalHit_1 != null)
            m_Label_CriticalHit_1.text = string.Format("{0:F1}%", (m_UnitInfo.GetData_CritialChance() * 0.001));

        //! 치명 확률(보정)
        if (m_Label_CriticalHit_2 != null)
            m_Label_CriticalHit_2.text = string.Format("{0:F1}%", (m_UnitInfo.GetData_CritialMod() * 0.001));

        //! 회피
        if (m_Label_Evasion != null)
            m_Label_Evasion.text = string.Format("{0:F1}", (m_UnitInfo.GetData_DodgeChance() * 0.001));

        //! 배치 시간
        if (m_Label_Time != null)
            m_Label_Time.text = string.Format("{0}s", m_UnitInfo.GetData_DeployTime());

        //!직업 아이콘
        if (m_Sprite_Type_Icon != null)
            m_Sprite_Type_Icon.spriteName = CommonDefine.UI.Hero.GetJobClass_Icon(m_UnitInfo.GetData_Type());

        //!종족 아이콘
        if (m_Sprite_Racial_Icon != null)
            m_Sprite_Racial_Icon.spriteName = CommonDefine.UI.Hero.GetRacial_Icon(m_UnitInfo.GetData_Race());

        //! 특기, 스토리
        LanguageString langData = LocalizationManager.Instance.GetTextAllValue(m_UnitInfo.m_nCode, LanguageDefine.Type.Unit);
        if (m_Label_Feature != null)
        {
            // The description is split on backslashes and each piece counts as one line of 30
            // units. Two backslashes give 3 pieces, so the story goes to y = -410 - 90 = -500. The
            // story position only moves when the feature label exists.
            string[] temp = langData.desc.Split('\\');
            m_Pos_Story.localPosition = new Vector3(-80.0f, -410.0f - (temp.Length * 30), 0.0f);
            m_Label_Feature.text = langData.desc;
        }

        if (m_Label_Story != null)
            m_Label_Story.text = langData.desc2;

        // The three upgrade groups are switched so exactly one is active: in progress (time left
        // above 0), finished (no time left), or the upgrade button (no upgrade record).
        m_UpgradeUnit = DataManager.Instance.m_RecvUnitData.GetRecvUpgradeUnitInfo(m_UnitInfo.m_nCode);
        if (m_UpgradeUnit != null)
        {
            if (m_UpgradeUnit.m_nTime > 0)
            {
                m_Group_Upgrade.SetActive(false);
                m_Group_Upgrade_Ing.SetActive(true);
                m_Group_Upgrade_Finish.SetActive(false);

                // Progress is 1 minus GetPercent, e.g. GetPercent 0.25 gives a fill of 0.75 and
                // the label "75.0%".
                double percent = 1 - m_UpgradeUnit.GetPercent();
                m_UISprite_Upgrade_Ing.fillAmount = (float)percent;
                double TotalPercent = percent * 100;
                m_Label_Upgrade_Ing.text = string.Format("{0}%", TotalPercent.ToString("F1"));
            }
            else
            {
                m_Group_Upgrade.SetActive(false);
                m_Group_Upgrade_Ing.SetActive(false);
                m_Group_Upgrade_Finish.SetActive(true);
            }
        }
        else
        {
            m_Group_Upgrade.SetActive(true);
            m_Group_Upgrade_Ing.SetActive(false);
            m_Group_Upgrade_Finish.SetActive(false);
        }
    }


    // 이동
    public void SetMoveIn_ToolTipButton()
    {
        // Slides the button from x = -50 to x = 15 at y = -28 in 0.5 seconds; ResetToBeginning
        // restarts the tween from the start even if it was already played.
        m_Tween_Button_Tooltip.enabled = true;
        m_Tween_Button_Tooltip.delay = 0f;
        m_Tween_Button_Tooltip.from = new Vector3(-50f, -28f, 0f);
        m_Tween_Button_Tooltip.to = new Vector3(15f, -28f, 0f);
        m_Tween_Button_Tooltip.duration = 0.5f;
        m_Tween_Button_Tooltip.ResetToBeginning();
        m_Tween_Button_Tooltip.Play(true);
    }

    public void SetMoveOut_ToolTipButton()
    {
        // Reverse of SetMoveIn_ToolTipButton: from x = 15 back to x = -50, which is the negative-x
        // state that SetData checks.
        m_Tween_Button_Tooltip.enabled = true;
        m_Tween_Button_Tooltip.delay = 0f;
        m_Tween_Button_Tooltip.from = new Vector3(15f, -28f, 0f);
        m_Tween_Button_Tooltip.to = new Vector3(-50f, -28f, 0f);
        m_Tween_Button_Tooltip.duration = 0.5f;
        m_Tween_Button_Tooltip.ResetToBeginning();
        m_Tween_Button_Tooltip.Play(true);
    }

    //! ************************************************************
    //! @brief 닫기
    //! @param 
    //! @return void
    //! ************************************************************
    public void OnButton_Close()
    {
        OnButtonClose();
    }

    //! ************************************************************
    //! @brief 업그레이드
    //! @param 
    //! @return void
    //! ************************************************************
    public void OnButton_Upgrade()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);

        if (m_UnitInfo != null)
        {
            UI.SetVisiblePanel<UIPanel_UnitUpgrade>(true, delegate(UIPanel_UnitUpgrade uiPanel)
            {
                if (uiPanel != null)
                {
                    uiPanel.SetTargetUnit(m_UnitInfo);
                }
            });
        }
    }

    //! ************************************************************
    //! @brief 업그레이드 완료
    //! @param 
    //! @return void
    //! ************************************************************
    public void OnButton_UpgradeComplete()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);

        if (m_UnitInfo != null)
        {
            // Only the unit code is sent; the panel does not change its groups here.
            WebPacketManager.Instance.Send_Packet_Unit_CompleteUpgrade(m_UnitInfo.m_nCode);
        }
    }

    protected override void OnUpdate()
    {
        // Work happens only while the in-progress group is visible. Once this switches to another
        // group, polling stops until SetData shows the in-progress group again.
        if (m_Group_Upgrade_Ing.activeSelf)
        {
            if (m_UpgradeUnit != null)
            {
                if (m_UpgradeUnit.m_nTime > 0)
                {
                    currTime += Time.deltaTime;

                    // The timer resets to 0 instead of subtracting one second, so the leftover
                    // fraction is dropped and redraws come at least one second apart.
                    if (currTime >= 1)
                    {
                        currTime = 0f;
                        m_Group_Upgrade.SetActive(false);
                        m_Group_Upgrade_Ing.SetActive(true);
                        m_Group_Upgrade_Finish.SetActive(false);

                        // Same progress calculation as SetData, e.g. GetPercent 0.6 gives a fill
                        // of 0.4 and "40.0%".
                        double percent = 1 - m_UpgradeUnit.GetPercent();
                        m_UISprite_Upgrade_Ing.fillAmount = (float)percent;
                        double TotalPercent = percent * 100;
                        m_Label_Upgrade_Ing.text = string.Format("{0}%", TotalPercent.ToString("F1"));
                    }
                }
                else
                {
                    // When the upgrade record shows no time left, the finished group replaces the
                    // in-progress one.
                    m_Group_Upgrade.SetActive(false);
                    m_Group_Upgrade_Ing.SetActive(false);
                    m_Group_Upgrade_Finish.SetActive(true);
                }
            }
            else
            {
                // The record is gone, so the panel falls back to the upgrade button group.
                m_Group_Upgrade.SetActive(true);
                m_Group_Upgrade_Ing.SetActive(false);
                m_Group_Upgrade_Finish.SetActive(false);
            }
        }
    }
}

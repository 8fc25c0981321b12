/*
 * Shows the result of an equipment level-up. SetInfo takes the item's state before and after,
 * builds the slot icon once, fills the level, experience and stat-comparison labels through
 * SetText, and starts a staged reveal. DelayShow and ShowMenu move m_Step from 0 to 2: the icon
 * appears after 0.5s, the info group appears and the experience bar starts 0.5s later, and the
 * buttons appear 2.5s after that. OnUpdate drives the bar fill from the values SetText stored, but
 * only once step 1 sets m_AniState.
 */
using System.Collections;
using UnityEngine;

public class UIPanel_HeroEquipLevelUP_Result : UI_Panel
{
    public GameObject m_Group_Icon;
    public GameObject m_Group_Info;
    public GameObject m_Group_Button;

    public UILabel      m_Label_ItemName;
    public UILabel      m_Label_ItemLevel;
    public UILabel      m_Label_ItemExp;
    public UISprite     m_Sprite_ItemExp;

    public UILabel      m_Label_NowLevel;
    public UILabel      m_Label_NextLevel;

    public UILabel[]    m_Label_NowTitle;
    public UILabel[]    m_Label_NowValue;
    public UILabel[]    m_Label_NextValue;

    public GameObject[] m_Object_Arrow;

    public GameObject   m_Prefab_HeroEquip;
    public Transform    m_Transform_SlotItem;

    private UISlotItem_HeroEquip m_SlotItem_Equip = null;

    /// <summary>
    /// Holds the after-state so OnButton_Close can check later whether the item reached its max
    /// level.
    /// </summary>
    private RecvEquipInfo m_EnchantItem;
    /// <summary>
    /// Reveal stage read by ShowMenu. DelayShow advances it after each stage runs.
    /// </summary>
    private int m_Step        = 0;

    /// <summary>
    /// True while the experience bar is still animating. OnUpdate clears it once the final fill
    /// target is reached.
    /// </summary>
    private bool m_LevelUp          = false;
    /// <summary>
    /// Number of full 0-to-1 bar passes still to play before the final partial pass, one per level
    /// gained.
    /// </summary>
    private int  m_LevelUp_Count    = 0;
    private float m_Exp_Before      = 0.0f;
    /// <summary>
    /// Fill fraction from 0 to 1 where the final bar pass stops.
    /// </summary>
    private float m_Exp_After       = 0.0f;
    /// <summary>
    /// Gate that keeps OnUpdate from touching the bar until the info group is shown at step 1.
    /// </summary>
    private bool m_AniState         = false;

    /// <summary>
    /// Running fill value for the current bar pass, also used as the fill amount.
    /// </summary>
    float currTime = 0.0f;

    protected override void OnAwake()
    {
        UI.AddPanel(this);
        EnableFade(0.2f, 0.0f);
    }

    public void SetSlotEquipItem()
    {
        // Creates the slot only once. Later calls reuse the same instance, so repeated SetInfo
        // calls do not stack icons.
        if (m_SlotItem_Equip == null)
        {
            GameObject obj = Instantiate(m_Prefab_HeroEquip, m_Transform_SlotItem);
            // The icon is scaled to 0.8 and centred under m_Transform_SlotItem.
            obj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            obj.transform.localPosition = new Vector3(0, 0, 0);
            m_SlotItem_Equip = obj.GetComponent<UISlotItem_HeroEquip>();
        }
    }

    public void SetInfo(RecvEquipInfo before, RecvEquipInfo after)
    {
        m_EnchantItem = after;

        // The slot must exist before SetData is called on it below.
        if (m_SlotItem_Equip == null)
            SetSlotEquipItem();

        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Upgrade_Equip_End);

        m_SlotItem_Equip.SetData(after.GetData_Slot(), after.m_nEquipID);
        SetText(before, after);

        // All three groups start hidden so that ShowMenu can reveal them in order.
        m_Group_Icon.SetActive(false);
        m_Group_Info.SetActive(false);
        m_Group_Button.SetActive(false);

        // Resetting the step makes a second SetInfo call replay the reveal from the start.
        m_Step = 0;

        StartCoroutine(DelayShow(0.0f));
    }

    private void SetText(RecvEquipInfo beforeInfo, RecvEquipInfo afterInfo)
    {
        if (afterInfo != null)
        {
            string name = LocalizationManager.Instance.GetTextValue(afterInfo.m_nCode, LanguageDefine.Type.Item, LanguageDefine.StringType.name);
            m_Label_ItemName.text = name;

            // Next free row. Each nonzero stat below takes one row and advances it, so the shown
            // stats pack from the top.
            int index = 0;
            // The title, value, next-value and arrow arrays are indexed in parallel, so each must
            // be at least as long as m_Label_NowTitle. Clearing every row first hides rows for
            // stats this item lacks.
            for( int i = 0; i < m_Label_NowTitle.Length; i++)
            {
                m_Label_NowTitle[i].text    = string.Empty;
                m_Label_NowValue[i].text    = string.Empty;
                m_Label_NextValue[i].text   = string.Empty;
                m_Object_Arrow[i].SetActive(false);
            }

            int nowLv   = afterInfo.m_nLevel;
            int preLv   = nowLv - 1;
            int gapLv   = nowLv - beforeInfo.m_nLevel;
            // minExp is the cap of the level below the new level and maxExp is the cap of the new
            // level. For example, with minExp 100, maxExp 300 and an after exp of 200, the final
            // fill is (200-100)/(300-100) = 0.5.
            long minExp = preLv < 0 ? 0 : beforeInfo.GetData_MaxExp(preLv);
            long maxExp = afterInfo.GetData_MaxExp(nowLv);

            m_Label_ItemLevel.text = string.Format("{0} : {1}", LocalizationManager.Instance.GetTextValue(422, LanguageDefine.Type.Common, LanguageDefine.StringType.name), afterInfo.m_nLevel);
            // At max level the experience label shows a fixed text and the bar is driven to full.
            if (afterInfo.m_nLevel >= afterInfo.m_Max_Level)
            {
                m_Label_ItemExp.text = LocalizationManager.Instance.GetTextValue(348, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                float beforeProgress = (float)(beforeInfo.m_nExp) / (float)(maxExp - minExp);

                m_Exp_Before = beforeProgress;
                m_Exp_After = 1f;

                // When the item started at level 9 or higher, no full passes are played, and the
                // bar only runs to full once.
                if (beforeInfo.m_nLevel >= 9)
                {
                    gapLv = 0;
                }
            }
            else
            {
                // The displayed current exp is clamped to the level cap, so the label never reads
                // above cap/cap.
                if (afterInfo.m_nExp > afterInfo.GetData_MaxExp(afterInfo.m_nLevel))
                {
                    m_Label_ItemExp.text = string.Format("{0}/{1}", afterInfo.GetData_MaxExp(afterInfo.m_nLevel), afterInfo.GetData_MaxExp(afterInfo.m_nLevel));
                }
                else
                {
                    m_Label_ItemExp.text = string.Format("{0}/{1}", afterInfo.m_nExp, afterInfo.GetData_MaxExp(afterInfo.m_nLevel));
                }

                float beforeProgress    = (float)(beforeInfo.m_nExp) / (float)(maxExp - minExp);
                float nextProgress      = (float)(afterInfo.m_nExp - minExp) / (float)(maxExp - minExp);

                m_Exp_Before = beforeProgress;
                m_Exp_After = nextProgress;
            }

            // These values arm the bar animation, but m_AniState stays false until ShowMenu
            // reaches step 1.
            m_LevelUp = true;
            m_LevelUp_Count = gapLv;

            m_AniState = false;

            // For example, going from level 3 to level 5 shows "3 ( +2 )" beside a next level of
            // "5".
            m_Label_NowLevel.text   = string.Format("{0} ( +{1} )", beforeInfo.m_nLevel, afterInfo.m_nLevel - beforeInfo.m_nLevel);
            m_Label_NextLevel.text  = string.Format("{0}", afterInfo.m_nLevel);

            // Only stats that are nonzero on the after-state get a row. Values are read from both
            // states for comparison.
            if (afterInfo.GetData_Attack() != 0)
            {
                m_Label_NowTitle[index].text = LocalizationManager.Instance.GetTextValue(11, LanguageDefine.Type.Common, LanguageDefine.StringType.name); ;
                int beforeInt = beforeInfo.GetData_Attack();
                int afterInt = afterInfo.GetData_Attack();
                m_Label_NowValue[index].text = beforeInt.ToString();

                // The leading [RRGGBBAA] tag colours the UILabel text: white when the value is
                // unchanged, and the highlight colour when it changed.
                if (beforeInt == afterInt)
                {
                    m_Label_NextValue[index].text = string.Format("[FFFFFFFF]{0}", afterInt);
                }
                else
                {
                    m_Label_NextValue[index].text = string.Format("[519D24FF]{0}", afterInt);
                }

                m_Object_Arrow[index].SetActive(true);
                index++;
            }
            // Attack and attack percent share one title text. The percent row is told apart by its
            // % format.
            if (afterInfo.GetData_AttackPercent() != 0)
            {
                m_Label_NowTitle[index].text = LocalizationManager.Instance.GetTextValue(11, LanguageDefine.Type.Common, LanguageDefine.StringType.name); ;
                int beforeInt = beforeInfo.GetData_AttackPercent();
                int afterInt = afterInfo.GetData_AttackPercent();
                // Percent stats are stored scaled by 1000. For example, 12500 shows as 12.5%.
                m_Label_NowValue[index].text = string.Format("{0:F1}%", (beforeInt * 0.001f));

                if (beforeInt == afterInt)
                {
                    m_Label_NextValue[index].text = string.Format("[FFFFFFFF]{0:F1}%", (afterInt * 0.001f));
                }
                else
                {
                    m_Label_NextValue[index].text = string.Format("[519D24FF]{0:F1}%", (afterInt * 0.001f));
                }

                m_Object_Arrow[index].SetActive(true);
                index++;
            }
            if (afterInfo.GetData_Defense() != 0)
            {
                m_Label_NowTitle[index].text = LocalizationManager.Instance.GetTextValue(12, LanguageDefine.Type.Common, LanguageDefine.StringType.name); ;
                int beforeInt = beforeInfo.GetData_Defense();
                int afterInt = afterInfo.GetData_Defense();
                m_Label_NowValue[index].text = beforeInt.ToString();

                if (beforeInt == afterInt)
                {
                    m_Label_NextValue[index].text = string.Format("[FFFFFFFF]{0}", afterInt);
                }
                else
                {
                    m_Label_NextValue[index].text = string.Format("[519D24FF]{0}", afterInt);
                }

                m_Object_Arrow[index].SetActive(true);
                index++;
            }
            if (afterInfo.GetData_HP() != 0)
            {
                m_Label_NowTitle[index].text = LocalizationManager.Instance.GetTextValue(30, LanguageDefine.Type.Common, LanguageDefine.StringType.name); ;
                int beforeInt = beforeInfo.GetData_HP();
                int afterInt = afterInfo.GetData_HP();
                m_Label_NowValue[index].text = beforeInt.ToString();

                if (beforeInt == afterInt)
                {
                    m_Label_NextValue[index].text = string.Format("[FFFFFFFF]{0}", afterInt);
                }
                else
                {
                    m_Label_NextValue[index].text = string.Format("[519D24FF]{0}", afterInt);
                }

                m_Object_Arrow[index].SetActive(true);
                index++;
            }
            // Uses the same title text as the flat HP row, shown in percent form.
            if (afterInfo.GetData_HPPercent() != 0)
            {
                m_Label_NowTitle[index].text = LocalizationManager.Instance.GetTextValue(30, LanguageDefine.Type.Common, LanguageDefine.StringType.name); ;
                int beforeInt = beforeInfo.GetData_HPPercent();
                int afterInt = afterInfo.GetData_HPPercent();
                m_Label_NowValue[index].text = string.Format("{0:F1}%", (beforeInt * 0.001f));

                if (beforeInt == afterInt)
                {
                    m_Label_NextValue[index].text = string.Format("[FFFFFFFF]{0:F1}%", (afterInt * 0.001f));
                }
                else
                {
                    m_Label_NextValue[index].text = string.Format("[519D24FF]{0:F1}%", (afterInt * 0.001f));
                }

                m_Object_Arrow[index].SetActive(true);
                index++;
            }
            if (afterInfo.GetData_MoveSpeed() != 0)
            {
                m_Label_NowTitle[index].text = LocalizationManager.Instance.GetTextValue(31, LanguageDefine.Type.Common, LanguageDefine.StringType.name); ;
                // The value is scaled by 0.001, 0.05 is added, and it is rounded to one decimal.
                // For example, 1230 gives 1.23 + 0.05 = 1.28, which shows as 1.3%. The
                // before/after comparison is made on these rounded values.
                double beforeInt = System.Math.Round((beforeInfo.GetData_MoveSpeed() * 0.001f) + 0.05f, 1);
                double afterInt = System.Math.Round((afterInfo.GetData_MoveSpeed() * 0.001f) + 0.05f, 1);
                
                m_Label_NowValue[index].text = string.Format("{0:F1}%", beforeInt);

                if (beforeInt == afterInt)
                {
                    m_Label_NextValue[index].text = string.Format("[FFFFFFFF]{0:F1}%", afterInt);
                }
                else
                {
                    m_Label_NextValue[index].text = string.Format("[519D24FF]{0:F1}%", afterInt);
                }

                m_Object_Arrow[index].SetActive(true);
                index++;
            }
            if (afterInfo.GetData_AttackSpeed() != 0)
            {
                m_Label_NowTitle[index].text = LocalizationManager.Instance.GetTextValue(32, LanguageDefine.Type.Common, LanguageDefine.StringType.name); ;
                // The factor here is -0.001, so a negative stored value shows as positive. For
                // example, -2040 gives 2.04 + 0.05 = 2.09, which shows as 2.1%.
                double beforeInt = System.Math.Round((beforeInfo.GetData_AttackSpeed() * -0.001f) + 0.05f, 1);
                double afterInt = System.Math.Round((afterInfo.GetData_AttackSpeed() * -0.001f) + 0.05f, 1);
                
                m_Label_NowValue[index].text = string.Format("{0:F1}%", beforeInt);

                if (beforeInt == afterInt)
                {
                    m_Label_NextValue[index].text = string.Format("[FFFFFFFF]{0:F1}%", afterInt);
                }
                else
                {
                    m_Label_NextValue[index].text = string.Format("[519D24FF]{0:F1}%", afterInt);
                }

                m_Object_Arrow[index].SetActive(true);
                index++;
            }
            if (afterInfo.GetData_CriticalChance() != 0)
            {
                m_Label_NowTitle[index].text = LocalizationManager.Instance.GetTextValue(33, LanguageDefine.Type.Common, LanguageDefine.StringType.name); ;
                // Uses the same round-and-offset formula as move speed. Here the after value is
                // computed before the before value, but the order has no effect.
                double afterInt = System.Math.Round((afterInfo.GetData_CriticalChance() * 0.001f) + 0.05f, 1);
                double beforeInt = System.Math.Round((beforeInfo.GetData_CriticalChance() * 0.001f) + 0.05f, 1);
                
                m_Label_NowValue[index].text = string.Format("{0:F1}%", beforeInt);

                if (beforeInt == afterInt)
                {
                    m_Label_NextValue[index].text = string.Format("[FFFFFFFF]{0:F1}%", afterInt);
                }
                else
                {
                    m_Label_NextValue[index].text = string.Format("[519D24FF]{0:F1}%", afterInt);
                }

                m_Object_Arrow[index].SetActive(true);
                index++;
            }
            // Only index 0 of the critical-mod data is shown.
            if (afterInfo.GetData_CriticalMod(0) != 0)
            {
                m_Label_NowTitle[index].text = LocalizationManager.Instance.GetTextValue(25, LanguageDefine.Type.Common, LanguageDefine.StringType.name); ;
                double afterInt = System.Math.Round((afterInfo.GetData_CriticalMod(0) * 0.001f) + 0.05f, 1);
                double beforeInt = System.Math.Round((beforeInfo.GetData_CriticalMod(0) * 0.001f) + 0.05f, 1);
                
                m_Label_NowValue[index].text = string.Format("{0:F1}%", beforeInt);

                if (beforeInt == afterInt)
                {
                    m_Label_NextValue[index].text = string.Format("[FFFFFFFF]{0:F1}%", afterInt);
                }
                else
                {
                    m_Label_NextValue[index].text = string.Format("[519D24FF]{0:F1}%", afterInt);
                }

                m_Object_Arrow[index].SetActive(true);
                index++;
            }
        }
    }

    IEnumerator DelayShow(float time)
    {
        // Even with a time of 0, the wait returns on a later frame rather than at once.
        yield return new WaitForSeconds(time);
        // The stage runs first and the step is increased after it. A nested DelayShow started
        // inside ShowMenu waits, so it sees the increased step when it fires.
        ShowMenu();
        m_Step++;
    }

    void ShowMenu()
    {
        // Step 0 starts two timers of equal length. One shows the icon group, and the other runs
        // step 1 after the same 0.5s.
        if (m_Step.Equals(0))
        {
            UI_CharacterManager.Instance.OnEffect_Item(false);
            StartCoroutine(DealyViewItem(0.5f));
            StartCoroutine(DelayShow(0.5f));
        }
        else if (m_Step.Equals(1))
        {
            // Setting m_AniState here lets OnUpdate start filling the bar at the same moment the
            // info group appears.
            m_AniState = true;
            m_Group_Info.SetActive(true);
            StartCoroutine(DelayShow(2.5f));
        }
        else if (m_Step.Equals(2))
        {
            // The final stage starts no further timer, so the sequence ends here with the buttons
            // visible.
            m_Group_Button.SetActive(true);
        }
    }

    IEnumerator DealyViewItem(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        // Runs alongside the step chain rather than as one of its steps.
        m_Group_Icon.SetActive(true);
    }

    // 확인버튼 클릭 했을때
    public void OnButton_Close()
    {
        
        // When the item reached max level, the hero manage panel is shown with its equipment info
        // view opened, and the level-up panel is hidden. This panel closes through OnButtonClose
        // in either case.
        UI_CharacterManager.Instance.CloseEffect();
        if (m_EnchantItem.m_nLevel >= m_EnchantItem.m_Max_Level)
        {
            // The callback runs on the shown panel and skips the info call if no panel is passed.
            UI.SetVisiblePanel<UIPanel_HeroManage>(true, (panel) => { 
                if(panel != null)
                {
                    panel.ViewHeroEquipInfo(true);
                }
            });
            UI.SetVisiblePanel<UIPanel_HeroEquipLevelUP>(false);
        }
        OnButtonClose();
    }

    protected override void OnUpdate()
    {
        if (m_AniState)
        {
            // 경험치 증가
            if (m_LevelUp)
            {
                // The fill speed grows with the levels still to pass: (count + 1) * 2 per second.
                // With 2 levels left the rate is 6/s, so each full pass takes about 1/6s. The
                // final pass runs at 2/s.
                currTime += Time.deltaTime * ((m_LevelUp_Count + 1) * 2);
                if (m_LevelUp_Count > 0)
                {
                    // Each full pass sweeps the bar from 0 to 1, then restarts from 0 and counts
                    // down one level.
                    m_Sprite_ItemExp.fillAmount = currTime;
                    if (currTime >= 1.0f)
                    {
                        currTime = 0;
                        m_LevelUp_Count--;
                    }
                }
                else if (currTime < m_Exp_After)
                {
                    // The final pass follows currTime until it reaches the target fraction. For
                    // example, with a target of 0.4 and no levels left, this takes 0.2s.
                    m_Sprite_ItemExp.fillAmount = currTime;
                }
                else
                {
                    // The bar snaps to the exact target so that frame overshoot does not leave it
                    // past m_Exp_After, and the animation stops.
                    m_Sprite_ItemExp.fillAmount = m_Exp_After;

                    m_LevelUp = false;
                }
            }
        }
    }
}

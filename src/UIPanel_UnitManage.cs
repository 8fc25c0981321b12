/*
 * Drives a unit-management screen: a sortable grid built from the units listed in the UI unit
 * table, a detail area for the selected unit, and controls for starting, following and completing
 * that unit's upgrade. OnEnable clears the grid and selection and calls Invalidate; OnInvalidate
 * sets the flag that RefreshSetting needs before it does any work. RefreshSetting resolves the
 * selection through SetUnitInfo before Reset_Sort and SetData_Unit rebuild the grid, because
 * SetData_Unit returns early while nothing is selected. Sort mode and direction live in
 * OptionManager and are shared by every sort button, and closing returns to the screen recorded by
 * SetFrom.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanel_UnitManage : UI_Panel
{
    #region UI_PROPERTY
    /// <summary>
    /// Holds one cell per listed unit. ResetSetting clears and hides it, RefreshSetting shows it
    /// again, and SetData_Unit refills it.
    /// </summary>
    public UIReuseGrid m_UnitGrid;
    public UIMainUI_Topbar m_TopBar;
    public UIPanel m_ScrollView;

    public GameObject m_Group_Sort;
    public GameObject m_Group_Sort_UP;
    public GameObject m_Group_Sort_Down;
    /// <summary>
    /// Check marks indexed by sort mode. Index i is compared with OptionManager.Sort_DeckMode_Unit,
    /// and the Sort_N buttons index it by Sort.Type values, so the array order must follow those
    /// values.
    /// </summary>
    public GameObject[] m_Object_SortCheck;
    public UILabel m_Label_Sort;

    public GameObject m_Group_Unit;
    public UILabel m_Label_Name;
    public GameObject m_Group_Upgrade;
    public GameObject m_Group_Upgrade_Ing;
    public GameObject m_Group_Upgrade_Finish;
    public GameObject m_Group_Upgrade_Lock;

    public GameObject m_Group_HotTime;
    public UILabel m_Label_NeedPVPRank;
    /// <summary>
    /// One widget per upgrade slot. SetUnitInfo fills slot i from GetListRecvUpgradeUnitInfo(i),
    /// whichever unit is selected.
    /// </summary>
    public UIUnitManage_UnitUpgrade[] m_Upgrade_UnitInfo;
    public UILabel m_Label_Type;
    public UILabel m_Label_Racial;
    public UISprite m_Sprite_Racial_Icon;
    public UISprite m_Sprite_Type_Icon;

    public TweenPosition m_Tween_Button_Tooltip;

	public UITooltip_UnitInfo m_Tooltip_UnitInfo;

    public UILabel m_Label_Get;

    #endregion UI_PROPERTY

    /// <summary>
    /// The selected unit. SetData_Unit does nothing while this is null, and the grid highlights the
    /// cell whose m_nCode equals this unit's code.
    /// </summary>
    private RecvUnitInfo m_SelectUnit;
    /// <summary>
    /// Upgrade record of the selected unit, looked up in SetUnitInfo and polled by OnUpdate; null
    /// when that unit has no upgrade record.
    /// </summary>
    private RecvUpgradeUnitInfo m_UpgradeUnit;

    /// <summary>
    /// Gate for RefreshSetting: false from OnEnable until OnInvalidate sets it, so RefreshSetting
    /// calls made before then return without effect.
    /// </summary>
    private bool m_isInvalidateState = false;

    /// <summary>
    /// Origin screen, compared with CommonDefine.UI.From values in OnButtonClose; a value matching
    /// none of the three cases leaves this panel visible.
    /// </summary>
    private int m_From = 0;

    public void SetFrom(int index)
    {
        m_From = index;
    }

    protected override void OnAwake()
    {
        UI.AddPanel(this);

        EnableFade(0,0);
    }

    protected override void OnInvalidate()
    {
        // Must be set before RefreshSetting, which returns immediately while the flag is false.
        m_isInvalidateState = true;

        RefreshSetting();
        SetMoveIn_ToolTipButton();
    }

    void OnEnable()
    {
        // Runs first so the refresh starts with no selection; SetUnitInfo then falls back to index
        // 0 of the received unit list.
        ResetSetting();

        // Cleared so that any RefreshSetting call arriving before OnInvalidate does nothing.
        m_isInvalidateState = false;
        Invalidate();
    }

    void ResetSetting()
    {
        if (m_TopBar != null)
        {
            m_TopBar.SetData(true);
        }
        // Any unit stored earlier through SetSelectUnit is dropped here too.
        m_SelectUnit = null;
        m_UnitGrid.ClearItem();
        // Stays hidden until RefreshSetting reactivates it.
        m_UnitGrid.gameObject.SetActive(false);
        m_Group_Sort.SetActive(false);
    }

    public void RefreshSetting()
    {
        if(m_isInvalidateState == false)
        {
            return;
        }

        if(m_TopBar != null)
        {
            m_TopBar.SetData(false);
        }

        // Only wide displays move the detail group, to (33, 130, 0); other displays keep its scene
        // position.
        if (UnityUtil.GetDisplayType() == DisplayType.WideType)
        {
            m_Group_Unit.transform.localPosition = new Vector3(33, 130, 0);
        }

        // The hot-time group is shown only when the research-price check returns Open; any other
        // status hides it.
        if (DataManager.Instance.m_HotTimeInfoData.CheckHotTime_UnitResearchPrice().Equals((int)HotTime.HotStat.Open))
        {
            m_Group_HotTime.SetActive(true);
        }
        else
        {
            m_Group_HotTime.SetActive(false);
        }

        m_UnitGrid.gameObject.SetActive(true);

        // Must come before Reset_Sort and SetData_Unit: it replaces a null selection with a unit,
        // so the list build does not return early.
        SetUnitInfo(m_SelectUnit);

        Reset_Sort();
        SetData_Unit();

        // If the matching panel is visible, its depth is set one above this panel's, so it draws
        // in front, and it slides in.
        UI.GetPanel<UIPanel_PVPBattleMatching>((panel) =>
        {
            if (panel != null && panel.IsVisible())
            {
                panel.SetPanelChange_Main(GetComponent<UIPanel>().depth + 1);
                panel.SetMove_In();
            }
        });
    }

    /// <summary>
    /// The tooltip button slides from x = -80 to x = 80 at y = 470 over 0.5 s. ResetToBeginning
    /// before Play restarts the tween even when it is mid-run.
    /// </summary>
    public void SetMoveIn_ToolTipButton()
    {
        m_Tween_Button_Tooltip.enabled = true;
        m_Tween_Button_Tooltip.delay = 0f;
        m_Tween_Button_Tooltip.from = new Vector3(-80, 470, 0);
        m_Tween_Button_Tooltip.to = new Vector3(80, 470, 0);
        m_Tween_Button_Tooltip.duration = 0.5f;
        m_Tween_Button_Tooltip.ResetToBeginning();
        m_Tween_Button_Tooltip.Play(true);
    }

    /// <summary>
    /// Mirror of SetMoveIn_ToolTipButton, sliding from x = 80 back to x = -80.
    /// </summary>
    public void SetMoveOut_ToolTipButton()
    {
        m_Tween_Button_Tooltip.enabled = true;
        m_Tween_Button_Tooltip.delay = 0f;
        m_Tween_Button_Tooltip.from = new Vector3(80, 470, 0);
        m_Tween_Button_Tooltip.to = new Vector3(-80, 470, 0);
        m_Tween_Button_Tooltip.duration = 0.5f;
        m_Tween_Button_Tooltip.ResetToBeginning();
        m_Tween_Button_Tooltip.Play(true);
    }

    /// <summary>
    /// Syncs the check marks and the sort label with the stored mode. Modes 0 to 5 map to Cost,
    /// Level, AtkType, Racial, ATK and HP. A mode outside 0 to 5 leaves the label unchanged and no
    /// check mark on.
    /// </summary>
    private void Reset_Sort()
    {
        for (int i = 0; i < m_Object_SortCheck.Length; i++)
        {
            if (OptionManager.Sort_DeckMode_Unit.Equals(i))
            {
                m_Object_SortCheck[i].SetActive(true);
                // The matching index also rebuilds the list here; RefreshSetting calls
                // SetData_Unit again right after.
                SetData_Unit();
            }
            else
            {
                m_Object_SortCheck[i].SetActive(false);
            }
         }

        if (OptionManager.Sort_DeckMode_Unit.Equals(0))
        {
            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue((long)e_TEXT_ID.Sort_Cost);
        }
        else if (OptionManager.Sort_DeckMode_Unit.Equals(1))
        {
            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue((long)e_TEXT_ID.Sort_Level);
        }
        else if (OptionManager.Sort_DeckMode_Unit.Equals(2))
        {
            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue((long)e_TEXT_ID.Sort_AtkType);
        }
        else if (OptionManager.Sort_DeckMode_Unit.Equals(3))
        {
            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue((long)e_TEXT_ID.Sort_Racial);
        }
        else if (OptionManager.Sort_DeckMode_Unit.Equals(4))
        {
            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue((long)e_TEXT_ID.Sort_ATK);
        }
        else if (OptionManager.Sort_DeckMode_Unit.Equals(5))
        {
            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue((long)e_TEXT_ID.Sort_HP);
        }

        m_Group_Sort.SetActive(false);
    }

    /// <summary>
    /// Returns the scroll view to its origin. Strength is set to 0 first so an active SpringPanel
    /// stops moving the view, and position and clipOffset are reset together so the clipped area
    /// stays aligned with the panel.
    /// </summary>
    public void ResetPos()
    {
        if (m_ScrollView == null)
        {
            return;
        }

        var spring = m_ScrollView.GetComponent<SpringPanel>();
        if (spring != null)
        {
            spring.strength = 0;
        }

        m_ScrollView.transform.localPosition = new Vector3(0, 0, 0);
        m_ScrollView.clipOffset = new Vector2(0, 0);
    }

    /// <summary>
    /// Rebuilds the whole grid from the unit table in the current sort order. With refreshList
    /// false the scroll position is kept, which the selection-change methods use so the list does
    /// not jump.
    /// </summary>
    void SetData_Unit(bool refreshList = true)
    {
        if(m_SelectUnit == null)
        {
            return;
        }

        if(refreshList == true)
        {
            ResetPos();
        }

        DataManager.Instance.m_RecvUnitData.CheckIsUse();

        // Only the group matching the current direction is shown, and each sort-direction button
        // acts only while its own group is active.
        if(OptionManager.Sort_DeckMode_Unit_UP == true)
        {
            m_Group_Sort_UP.SetActive(true);
            m_Group_Sort_Down.SetActive(false);
        }
        else
        {
            m_Group_Sort_UP.SetActive(false);
            m_Group_Sort_Down.SetActive(true);
        }

        // One entry per table row. An owned unit reuses its received record and is marked as
        // owned; any other unit gets a new placeholder built with false. Example: 3 rows with only
        // the second unit owned give 3 entries, one received record and two placeholders.
        List<RecvUnitInfo> recvUnitInfo = new List<RecvUnitInfo>();
        for (int i = 0; i < TableManager.Get().m_UnitUiInfoTable.dataMap.Count; ++i)
        {
            uiUnitInfo uiUnitInfoTable;
            // A row whose GetData fails is skipped, so the list can be shorter than dataMap.Count.
            if (TableManager.Get().m_UnitUiInfoTable.GetData(i, out uiUnitInfoTable) == true)
            {
                RecvUnitInfo recvUnitData = DataManager.Instance.m_RecvUnitData.GetRecvUnitInfo_BaseCode(uiUnitInfoTable.baseUnitCode);
                if (recvUnitData != null)
                {
                    recvUnitData.SetIsHave(true);
                    recvUnitInfo.Add(recvUnitData);
                }
                else
                {
                    recvUnitData = new RecvUnitInfo(uiUnitInfoTable.baseUnitCode, false);
                    recvUnitInfo.Add(recvUnitData);
                }
            }
        }

        // The mode picks the comparer, and the direction flag comes from OptionManager. A mode
        // outside 0 to 5 leaves the list in table order.
        if (OptionManager.Sort_DeckMode_Unit.Equals(0))
        {
            recvUnitInfo.Sort(new Sort.Sort_Unit(Sort.Type.Cost, OptionManager.Sort_DeckMode_Unit_UP, true));
        }
        else if (OptionManager.Sort_DeckMode_Unit.Equals(1))
        {
            recvUnitInfo.Sort(new Sort.Sort_Unit(Sort.Type.Level, OptionManager.Sort_DeckMode_Unit_UP, true));
        }
        else if (OptionManager.Sort_DeckMode_Unit.Equals(2))
        {
            recvUnitInfo.Sort(new Sort.Sort_Unit(Sort.Type.AttackType, OptionManager.Sort_DeckMode_Unit_UP, true));
        }
        else if (OptionManager.Sort_DeckMode_Unit.Equals(3))
        {
            recvUnitInfo.Sort(new Sort.Sort_Unit(Sort.Type.Race, OptionManager.Sort_DeckMode_Unit_UP, true));
        }
        else if (OptionManager.Sort_DeckMode_Unit.Equals(4))
        {
            recvUnitInfo.Sort(new Sort.Sort_Unit(Sort.Type.Attack, OptionManager.Sort_DeckMode_Unit_UP, true));
        }
        else if (OptionManager.Sort_DeckMode_Unit.Equals(5))
        {
            recvUnitInfo.Sort(new Sort.Sort_Unit(Sort.Type.HP, OptionManager.Sort_DeckMode_Unit_UP, true));
        }

        m_UnitGrid.ClearItem(false);

        for (int i = 0; i < recvUnitInfo.Count; ++i)
        {
            RecvUnitInfo data = recvUnitInfo[i];
            // Matching is by code, not by reference, so a placeholder entry is highlighted when
            // its code equals the selection's.
            bool isSelected = data.m_nCode.Equals(m_SelectUnit.m_nCode);
            UIListItem_UnitCellData cell = new UIListItem_UnitCellData(i, data, isSelected, OptionManager.Sort_DeckMode_Unit);
            m_UnitGrid.AddItem(cell, false);
        }

        // Cells are added with false, and the grid's cell data is then updated in this one call
        // after all are added.
        m_UnitGrid.UpdateAllCellData();
    }

    /// <summary>
    /// Only stores the unit; nothing is redrawn until the next SetUnitInfo or SetData_Unit.
    /// </summary>
    public void SetSelectUnit(RecvUnitInfo unitInfo)
    {
        m_SelectUnit = unitInfo;
    }
    
    /// <summary>
    /// Requires a current selection. Choosing the unit that already has the selected code does
    /// nothing; otherwise details and grid are redrawn without moving the scroll.
    /// </summary>
    public void SetChangeSelectUnit(RecvUnitInfo unitInfo, bool move)
    {
        if(m_SelectUnit.m_nCode.Equals(unitInfo.m_nCode))
        {
            return;
        }

        m_SelectUnit = unitInfo;

        SetUnitInfo(m_SelectUnit);

        SetData_Unit(false);
    }

    /// <summary>
    /// Reselects unconditionally, then reacts to the upgrade state that SetUnitInfo has just set,
    /// so the order of these calls matters.
    /// </summary>
    public void SetChangeSelectUnit(RecvUnitInfo unitInfo)
    {
        m_SelectUnit = unitInfo;

        SetUnitInfo(m_SelectUnit);

        SetData_Unit(false);

        // A unit mid-upgrade reopens the upgrade panel, targeted at the new selection.
        if (m_Group_Upgrade_Ing.activeSelf == true)
        {
            UI.SetVisiblePanel<UIPanel_UnitUpgrade>(true, (uiPanel) =>
            {
                if (uiPanel != null)
                {
                    uiPanel.SetTargetUnit(m_SelectUnit);
                }
            });
        }

        // While the matching panel is visible, no completion request is sent. Otherwise a finished
        // upgrade is completed as soon as its unit is selected.
        if (UI.IsVisiblePanel<UIPanel_PVPBattleMatching>() == true)
        {
            return;
        }
        else if (m_Group_Upgrade_Finish.activeSelf == true && m_SelectUnit != null)
        {
            WebPacketManager.Instance.Send_Packet_Unit_CompleteUpgrade(m_SelectUnit.m_nCode);
        }
    }

    /// <summary>
    /// Resolves the selection and fills the detail area. Null input picks index 0 of the received
    /// list. Otherwise the received record with the same code is preferred, and the passed object
    /// (such as an unowned placeholder) is used only when no such record exists.
    /// </summary>
    public void SetUnitInfo(RecvUnitInfo unitInfo)
    {
        // All four upgrade groups start hidden, so the branches below decide which one is shown.
        m_Group_Upgrade.SetActive(false);
        m_Group_Upgrade_Ing.SetActive(false);
        m_Group_Upgrade_Finish.SetActive(false);
        m_Group_Upgrade_Lock.SetActive(false);

        if (unitInfo == null)
        {
            m_SelectUnit = DataManager.Instance.m_RecvUnitData.GetListRecvUnitInfo(0);
        }
        else
        {
            m_SelectUnit = DataManager.Instance.m_RecvUnitData.GetRecvUnitInfo(unitInfo.m_nCode);
            if (m_SelectUnit == null)
            {
                m_SelectUnit = unitInfo;
            }
        }

        // Shows the selected unit's model at its inventory scale in the character view.
        UI_CharacterManager.Instance.OpenInventoryHero(m_SelectUnit.GetData_ModelCodeName(), m_SelectUnit.GetData_ModelInvenScale(), false);

        if (m_SelectUnit != null)
        {
            // The player's grade, compared below with the grade the unit needs before it can
            // upgrade.
            int mPVPRank = DataManager.Instance.m_RecvUserData.m_nGrade;

            if (m_Tooltip_UnitInfo != null)
            {
                m_Tooltip_UnitInfo.SetData(m_SelectUnit, false, false);
            }

            if (m_Label_Type != null)
            {
                m_Label_Type.text = CommonDefine.UI.Hero.GetJobClass_Name(m_SelectUnit.GetData_Type());
            }

            if (m_Label_Racial != null)
            {
                m_Label_Racial.text = CommonDefine.UI.Hero.GetRacial_Name(m_SelectUnit.GetData_Race());
            }

            if (m_Sprite_Type_Icon != null)
            {
                m_Sprite_Type_Icon.spriteName = CommonDefine.UI.Hero.GetJobClass_Icon(m_SelectUnit.GetData_Type());
            }

            if (m_Sprite_Racial_Icon != null)
            {
                m_Sprite_Racial_Icon.spriteName = CommonDefine.UI.Hero.GetRacial_Icon(m_SelectUnit.GetData_Race());
            }

            if (m_Label_Name != null)
            {
                m_Label_Name.text = string.Format("[f2d537]Lv.{0}[-] {1}", m_SelectUnit.GetData_Level(), m_SelectUnit.GetData_Name());
            }

            for (int i = 0; i < m_Upgrade_UnitInfo.Length; i++)
            {
                RecvUpgradeUnitInfo recvUpUnit = DataManager.Instance.m_RecvUnitData.GetListRecvUpgradeUnitInfo(i);
                m_Upgrade_UnitInfo[i].SetData(recvUpUnit);
            }

            // The state is chosen in order: a record with time above 0 means in progress; a record
            // with time 0 or less means finished; no record and level at or above the maximum
            // means locked; a grade below the requirement means locked with the needed rank shown;
            // anything else means the upgrade is available.
            m_UpgradeUnit = DataManager.Instance.m_RecvUnitData.GetRecvUpgradeUnitInfo(m_SelectUnit.m_nCode);
            if (m_UpgradeUnit != null)
            {
                if (m_UpgradeUnit.m_nTime > 0)
                {
                    if (m_Group_Upgrade != null)
                    {
                        m_Group_Upgrade.SetActive(false);
                    }

                    if (m_Group_Upgrade_Ing != null)
                    {
                        m_Group_Upgrade_Ing.SetActive(true);
                    }

                    if (m_Group_Upgrade_Finish != null)
                    {
                        m_Group_Upgrade_Finish.SetActive(false);
                    }
                }
                else
                {
                    if (m_Group_Upgrade != null)
                    {
                        m_Group_Upgrade.SetActive(false);
                    }

                    if (m_Group_Upgrade_Ing != null)
                    {
                        m_Group_Upgrade_Ing.SetActive(false);
                    }

                    if (m_Group_Upgrade_Finish != null)
                    {
                        m_Group_Upgrade_Finish.SetActive(true);
                    }

                    if (m_Group_Upgrade_Lock != null)
                    {
                        m_Group_Upgrade_Lock.SetActive(false);
                    }
                }
            }
            else if(m_SelectUnit.GetData_Level() >= CommonDefine.CommonInfo.GetUpgradeUnitMaxLevel())
            {
                if (m_Group_Upgrade_Lock != null)
                {
                    m_Group_Upgrade_Lock.SetActive(true);
                }

                if (m_Label_NeedPVPRank != null)
                {
                    m_Label_NeedPVPRank.text = LocalizationManager.Instance.GetTextValue(1005);
                }
            }
            else if (mPVPRank < m_SelectUnit.GetData_UpgradePVPRank())
            {
                if (m_Group_Upgrade != null)
                {
                    m_Group_Upgrade.SetActive(false);
                }

                if (m_Group_Upgrade_Ing != null)
                {
                    m_Group_Upgrade_Ing.SetActive(false);
                }

                if (m_Group_Upgrade_Finish != null)
                {
                    m_Group_Upgrade_Finish.SetActive(false);
                }

                if (m_Group_Upgrade_Lock != null)
                {
                    m_Group_Upgrade_Lock.SetActive(true);
                }

                if (m_Label_NeedPVPRank != null)
                {
                    // The requirement plus one is passed to the label lookup. Example: a
                    // requirement of 3 with the player at grade 2 locks the unit, and the label
                    // gets GetPVPRankingGrade(4).
                    m_Label_NeedPVPRank.text = CommonDefine.UI.GetPVPRankingGrade(m_SelectUnit.GetData_UpgradePVPRank() + 1);
                }
            }
            else
            {
                if (m_Group_Upgrade != null)
                {
                    m_Group_Upgrade.SetActive(true);
                }

                if (m_Group_Upgrade_Ing != null)
                {
                    m_Group_Upgrade_Ing.SetActive(false);
                }

                if (m_Group_Upgrade_Finish != null)
                {
                    m_Group_Upgrade_Finish.SetActive(false);
                }

                if (m_Group_Upgrade_Lock != null)
                {
                    m_Group_Upgrade_Lock.SetActive(false);
                }
            }

            // Unowned units override the result above: the lock group is turned on, the rank text
            // is cleared, the upgrade group is hidden, and the acquisition text is shown.
            if(m_SelectUnit.m_Is_Have == true)
            {
                m_Label_Get.gameObject.SetActive(false);
            }
            else
            {
                m_Label_NeedPVPRank.text = string.Empty;
                m_Group_Upgrade.SetActive(false);
                m_Group_Upgrade_Lock.SetActive(true);
                m_Label_Get.gameObject.SetActive(true);
                m_Label_Get.text = m_SelectUnit.GetData_Get();
            }
        }
    }
    #region UNITY_CALLBACK

    /// <summary>
    /// Closes the character view and clears new marks, then returns to the origin screen. For
    /// MainUI this panel is hidden only inside the callback, once the main panel is obtained. For
    /// Aibattle the unit data is refreshed and a request is sent before switching.
    /// </summary>
    public override void OnButtonClose()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Cancel);
        UI_CharacterManager.Instance.CloseInventoryHero();

        DataManager.Instance.m_RecvUnitData.ClearNewMark();

        if (m_From == (int)CommonDefine.UI.From.MainUI)
        {
            UI.SetVisiblePanel<UIPanel_MainUI>(true, (panel) =>
            {
                if (panel != null)
                {
                    SetVisible(false);
                }
            });
        }
        else if (m_From == (int)CommonDefine.UI.From.DeckMode)
        {
            UI.SetVisiblePanel<UIPanel_DeckMode>(true);
            SetVisible(false);
        }
        else if (m_From == (int)CommonDefine.UI.From.Aibattle)
        {
            DataManager.Instance.m_RecvAibattleInfo.RefreshUnit();

            UI.SetVisiblePanel<UIPanel_Aibattle>(true);
            WebPacketManager.Instance.Send_Packet_AiBattle();

            SetVisible(false);
        }
    }

    /// <summary>
    /// Acts only while the UP group is shown. It flips the direction to false, and SetData_Unit
    /// then swaps the visible group, so the next press goes to the other button.
    /// </summary>
    public void OnButton_Sort_UP()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        if (m_Group_Sort_UP.activeSelf == true)
        {
            OptionManager.Sort_DeckMode_Unit_UP = false;
            SetData_Unit();
        }
    }

    /// <summary>
    /// Counterpart of OnButton_Sort_UP: acts only while the Down group is shown and sets the
    /// direction to true.
    /// </summary>
    public void OnButton_Sort_Down()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        if (m_Group_Sort_Down.activeSelf == true)
        {
            OptionManager.Sort_DeckMode_Unit_UP = true;
            SetData_Unit();
        }
    }

    /// <summary>
    /// Opens or closes the sort drop-down; choosing a mode or the close button hides it again.
    /// </summary>
    public void OnButton_Sort()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        if (m_Group_Sort.activeSelf == true)
        {
            m_Group_Sort.SetActive(false);
        }
        else
        {
            m_Group_Sort.SetActive(true);
        }
    }

    /// <summary>
    /// Selects Cost sorting. Other check marks are cleared each time, but the Cost mark is set and
    /// the list rebuilt only when the mode actually changes. The label and drop-down are updated in
    /// either case. The next five handlers follow the same pattern.
    /// </summary>
    public void OnButton_Sort_1()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        for (int i = 0; i < m_Object_SortCheck.Length; i++)
        {
            if (i.Equals((int)Sort.Type.Cost))
            {
                if (OptionManager.Sort_DeckMode_Unit.Equals((int)Sort.Type.Cost) == false)
                {
                    OptionManager.Sort_DeckMode_Unit = (int)Sort.Type.Cost;
                    m_Object_SortCheck[i].SetActive(true);
                    SetData_Unit();
                }
            }
            else
            {
                m_Object_SortCheck[i].SetActive(false);
            }
        }

        m_Label_Sort.text = LocalizationManager.Instance.GetTextValue((long)e_TEXT_ID.Sort_Cost);
        m_Group_Sort.SetActive(false);
    }

    /// <summary>
    /// Same pattern as OnButton_Sort_1, for Sort.Type.Level.
    /// </summary>
    public void OnButton_Sort_2()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        for (int i = 0; i < m_Object_SortCheck.Length; i++)
        {
            if (i.Equals((int)Sort.Type.Level))
            {
                if (OptionManager.Sort_DeckMode_Unit.Equals((int)Sort.Type.Level) == false)
                {
                    OptionManager.Sort_DeckMode_Unit = (int)Sort.Type.Level;
                    m_Object_SortCheck[i].SetActive(true);
                    SetData_Unit();
                }
            }
            else
            {
                m_Object_SortCheck[i].SetActive(false);
            }
        }

        m_Label_Sort.text = LocalizationManager.Instance.GetTextValue((long)e_TEXT_ID.Sort_Level);
        m_Group_Sort.SetActive(false);
    }

    /// <summary>
    /// Same pattern, for Sort.Type.AttackType.
    /// </summary>
    public void OnButton_Sort_3()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        for (int i = 0; i < m_Object_SortCheck.Length; i++)
        {
            if (i.Equals((int)Sort.Type.AttackType))
            {
                if (OptionManager.Sort_DeckMode_Unit.Equals((int)Sort.Type.AttackType) == false)
                {
                    OptionManager.Sort_DeckMode_Unit = (int)Sort.Type.AttackType;
                    m_Object_SortCheck[i].SetActive(true);
                    SetData_Unit();
                }
            }
            else
            {
                m_Object_SortCheck[i].SetActive(false);
            }
        }

        m_Label_Sort.text = LocalizationManager.Instance.GetTextValue((long)e_TEXT_ID.Sort_AtkType);
        m_Group_Sort.SetActive(false);
    }

    /// <summary>
    /// Same pattern, for Sort.Type.Race.
    /// </summary>
    public void OnButton_Sort_4()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        for (int i = 0; i < m_Object_SortCheck.Length; i++)
        {
            if (i.Equals((int)Sort.Type.Race))
            {
                if (OptionManager.Sort_DeckMode_Unit.Equals((int)Sort.Type.Race) == false)
                {
                    OptionManager.Sort_DeckMode_Unit = (int)Sort.Type.Race;
                    m_Object_SortCheck[i].SetActive(true);
                    SetData_Unit();
                }
            }
            else
            {
                m_Object_SortCheck[i].SetActive(false);
            }
        }

        m_Label_Sort.text = LocalizationManager.Instance.GetTextValue((long)e_TEXT_ID.Sort_Racial);
        m_Group_Sort.SetActive(false);
    }

    /// <summary>
    /// Same pattern, for Sort.Type.Attack.
    /// </summary>
    public void OnButton_Sort_5()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        for (int i = 0; i < m_Object_SortCheck.Length; i++)
        {
            if (i.Equals((int)Sort.Type.Attack))
            {
                if (OptionManager.Sort_DeckMode_Unit.Equals((int)Sort.Type.Attack) == false)
                {
                    OptionManager.Sort_DeckMode_Unit = (int)Sort.Type.Attack;
                    m_Object_SortCheck[i].SetActive(true);
                    SetData_Unit();
                }
            }
            else
            {
                m_Object_SortCheck[i].SetActive(false);
            }
        }

        m_Label_Sort.text = LocalizationManager.Instance.GetTextValue((long)e_TEXT_ID.Sort_ATK);
        m_Group_Sort.SetActive(false);
    }

    /// <summary>
    /// Same pattern, for Sort.Type.HP.
    /// </summary>
    public void OnButton_Sort_6()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        for (int i = 0; i < m_Object_SortCheck.Length; i++)
        {
            if (i.Equals((int)Sort.Type.HP))
            {
                if (OptionManager.Sort_DeckMode_Unit.Equals((int)Sort.Type.HP) == false)
                {
                    OptionManager.Sort_DeckMode_Unit = (int)Sort.Type.HP;
                    m_Object_SortCheck[i].SetActive(true);
                    SetData_Unit();
                }
            }
            else
            {
                m_Object_SortCheck[i].SetActive(false);
            }
        }

        m_Label_Sort.text = LocalizationManager.Instance.GetTextValue((long)e_TEXT_ID.Sort_HP);
        m_Group_Sort.SetActive(false);
    }

    public void Onbutton_Sort_Close()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
        m_Group_Sort.SetActive(false);
    }

    /// <summary>
    /// Opens the unit tooltip panel for the current selection, passing true as its second argument.
    /// </summary>
    public void OnButton_UnitDetail()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        if (m_SelectUnit != null)
        {
            UI.SetVisiblePanel<UIPanel_Tooltip_Unit>(true, (uiPanel) =>
            {
                if (uiPanel != null)
                {
                    uiPanel.SetData(m_SelectUnit, true);
                }
            });
        }
    }

    /// <summary>
    /// Blocked with a warning box while the matching panel is visible; otherwise opens the upgrade
    /// panel targeted at the selection.
    /// </summary>
    public void OnButton_Upgrade()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        if(UI.IsVisiblePanel<UIPanel_PVPBattleMatching>() == true)
        {
            UI.OpenMessageBox((int)e_TEXT_ID.SYSTEM, (int)e_TEXT_ID.PVPCONTENTS_WARNING, true, true, (val) => { });
            return;
        }


        if (m_SelectUnit != null)
        {
            UI.SetVisiblePanel<UIPanel_UnitUpgrade>(true, (uiPanel) =>
            {
                if (uiPanel != null)
                {
                    uiPanel.SetTargetUnit(m_SelectUnit);
                }
            });
        }
    }

    /// <summary>
    /// Opens the upgrade panel targeted at the selected unit.
    /// </summary>
    public void OnButton_JustComplete()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        UI.SetVisiblePanel<UIPanel_UnitUpgrade>(true, (uiPanel) =>
        {
            if (uiPanel != null)
            {
                uiPanel.SetTargetUnit(m_SelectUnit);
            }
        });
    }

    /// <summary>
    /// Sends the completion request for the selected unit's code, unless the matching panel is
    /// visible, in which case a warning is shown.
    /// </summary>
    public void OnButton_UpgradeComplete()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        if (UI.IsVisiblePanel<UIPanel_PVPBattleMatching>() == true)
        {
            UI.OpenMessageBox((int)e_TEXT_ID.SYSTEM, (int)e_TEXT_ID.PVPCONTENTS_WARNING);
            return;
        }

        if (m_SelectUnit != null)
        {
            WebPacketManager.Instance.Send_Packet_Unit_CompleteUpgrade(m_SelectUnit.m_nCode);
        }
    }

    /// <summary>
    /// Only plays the touch sound.
    /// </summary>
    public void OnButton_ChangeJab()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
    }
    /// <summary>
    /// Opens the percent panel and shows the given help entry.
    /// </summary>
    public void OnButton_Help()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        UI.SetVisiblePanel<UIPanel_Percent>(true, (panel) =>
        {
            if(panel != null)
            {
                panel.ViewHelp(9150004);
            }
        });
    }

    #endregion

    /// <summary>
    /// Accumulates frame time so OnUpdate acts at most about once per second while an upgrade is
    /// running.
    /// </summary>
    float currTime = 0;
    /// <summary>
    /// Works only while the in-progress group is shown, and only reads m_nTime. With time above 0
    /// it reasserts the in-progress groups each time the accumulated time reaches 1 s (frames of
    /// 0.4 s give 0.4, 0.8, then 1.2, which resets it). Time 0 or less switches to finished; a null
    /// record shows the upgrade group.
    /// </summary>
    protected override void OnUpdate()
    {
        if (m_Group_Upgrade_Ing.activeSelf == true)
        {
            if (m_UpgradeUnit != null)
            {
                if (m_UpgradeUnit.m_nTime > 0)
                {
                    currTime += Time.deltaTime;
                    if (currTime >= 1.0f)
                    {
                        currTime = 0;

                        if (m_Group_Upgrade != null)
                        {
                            m_Group_Upgrade.SetActive(false);
                        }

                        if (m_Group_Upgrade_Ing != null)
                        {
                            m_Group_Upgrade_Ing.SetActive(true);
                        }

                        if (m_Group_Upgrade_Finish != null)
                        {
                            m_Group_Upgrade_Finish.SetActive(false);
                        }
                    }
                }
                else
                {
                    if (m_Group_Upgrade != null)
                    {
                        m_Group_Upgrade.SetActive(false);
                    }

                    if (m_Group_Upgrade_Ing != null)
                    {
                        m_Group_Upgrade_Ing.SetActive(false);
                    }

                    if (m_Group_Upgrade_Finish != null)
                    {
                        m_Group_Upgrade_Finish.SetActive(true);
                    }
                }
            }
            else
            {
                if (m_Group_Upgrade != null)
                {
                    m_Group_Upgrade.SetActive(true);
                }

                if (m_Group_Upgrade_Ing != null)
                {
                    m_Group_Upgrade_Ing.SetActive(false);
                }

                if (m_Group_Upgrade_Finish != null)
                {
                    m_Group_Upgrade_Finish.SetActive(false);
                }
            }
        }
    }
}

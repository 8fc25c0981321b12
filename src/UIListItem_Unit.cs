/*
 * Renders one unit cell in a reusable scroll list and turns taps into deck or unit-management
 * actions, depending on which panel is visible. UpdateData copies the cell data into fields and
 * then calls CheckState. CheckState sets the new, selected, in-use and upgrade markers from the
 * unit record, the AI deck and the upgrade data. Press, drag and release callbacks feed a timer in
 * Update. Holding long enough without dragging opens the unit info and raises a flag that makes
 * the following insert tap do nothing. Deck mode and AI deck mode insert the unit into a slot,
 * while unit management changes the selected unit.
 */
using UnityEngine;
using System;

public class UIListItem_Unit : UIReuseScrollViewCell
{
    // comp
    public GameObject m_Group_Empty;
    public GameObject m_Group_Info;
    public UISprite m_Sprite_Tribe;
    public GameObject m_Group_Use;
    public GameObject m_Group_Select;

    public UILabel m_Label_Cost;

    public UISprite m_Sprite_Hero;
    public UISprite m_Sprite_Class;
    public UILabel m_Label_Level;

    public GameObject m_Object_Upgrade;

    public GameObject m_Object_Upgrade_Complete;
    public UISprite m_Sprite_Gauge;
    public UILabel m_Label_Time;

    public GameObject m_Object_New;

    public GameObject m_Group_Notice;

    /// <summary>
    /// Stays -1 until UpdateData copies the cell's index in. A cell whose unit is null keeps the
    /// previous value.
    /// </summary>
    public int m_ItemIndex = -1;
    /// <summary>
    /// Upgrade record that CheckState fetches by unit code. It is null when the unit has no upgrade
    /// entry, and Update reads it to hide the upgrade marker.
    /// </summary>
    private RecvUpgradeUnitInfo m_UpgradeUnit;
    private RecvUnitInfo m_UnitInfo;

    private bool m_Select;

    private float currTime = 0f;

    /// <summary>
    /// Set by OnButton_Press and cleared either by release or by a completed long press.
    /// </summary>
    private bool isPressed;
    /// <summary>
    /// Seconds held without dragging. It is reset to zero on press and on every frame while a drag
    /// is active.
    /// </summary>
    private float timer = 0f;

    private bool isDrag;

    /// <summary>
    /// Raised when a long press fires, so that the insert handler can swallow the tap that ends it.
    /// </summary>
    private bool isClick;

    public override void UpdateData(IReuseCellData CellData)
    {
        // Cells carrying any other data type are ignored and keep what they showed before.
        UIListItem_UnitCellData data = CellData as UIListItem_UnitCellData;
        if (data == null)
        {
            return;
        }
        this.m_UnitInfo = data.m_UnitInfo;

        // A slot with no unit shows only the empty group. Its other fields and markers keep their
        // old values.
        if (m_UnitInfo == null)
        {
            m_Group_Empty.SetActive(true);
            m_Group_Info.SetActive(false);
            return;
        }

        // Both badges start hidden. Sort type 3 brings back the tribe icon and sort type 1 brings
        // back the level label; any other type shows neither.
        m_Label_Level.gameObject.SetActive(false);
        m_Sprite_Tribe.gameObject.SetActive(false);

        if (data.m_SortType.Equals(3))
        {
            if (m_Sprite_Tribe != null)
            {
                m_Sprite_Tribe.spriteName = CommonDefine.UI.Hero.GetRacial_Icon(this.m_UnitInfo.GetData_Race());
                m_Sprite_Tribe.gameObject.SetActive(true);
            }
        }
        else if (data.m_SortType.Equals(1))
        {
            m_Label_Level.gameObject.SetActive(true);
        }


        m_Group_Empty.SetActive(false);
        m_Group_Info.SetActive(true);

        m_Select = data.m_Select;

        m_ItemIndex = data.m_Index;

        m_Sprite_Hero.spriteName = this.m_UnitInfo.GetData_ModelCodeName();
       
        m_Sprite_Class.spriteName = CommonDefine.UI.Hero.GetJobClass_SpriteName(this.m_UnitInfo.GetData_Type(), false);

        m_Label_Cost.text = this.m_UnitInfo.GetData_Cost().ToString();

        m_Label_Level.text = string.Format("LV.{0}", this.m_UnitInfo.GetData_Level());
       
        // When m_Is_Have is false, the hero and class sprites are drawn in grayscale.
        if (data.m_UnitInfo.m_Is_Have)
        {
            m_Sprite_Hero.GrayScale(false);
            m_Sprite_Class.GrayScale(false);
            m_Sprite_Hero.GrayScale(false);
        }
        else
        {
            m_Sprite_Hero.GrayScale(true);
            m_Sprite_Class.GrayScale(true);
            m_Sprite_Hero.GrayScale(true);
        }

        // CheckState reads m_UnitInfo and m_Select, so both must be set before this call.
        CheckState();
    }

    /// <summary>
    /// Does nothing for a cell without a unit. The first visible panel, checked in the order deck
    /// mode, AI deck mode, unit management, decides the in-use marker. If none of them is visible,
    /// the in-use and upgrade objects keep their previous state.
    /// </summary>
    private void CheckState()
    {
        if (m_UnitInfo != null)
        {
            m_Object_New.SetActive(m_UnitInfo.m_Is_New);

            if (m_Select)
            {
                m_Group_Select.SetActive(true);
            }
            else
            {
                m_Group_Select.SetActive(false);
            }

            if (UI.IsVisiblePanel<UIPanel_DeckMode>())
            {
                m_Object_Upgrade.SetActive(false);
                m_Object_Upgrade_Complete.SetActive(false);
                
                if (m_UnitInfo.m_Is_Use)
                {
                    m_Group_Use.SetActive(true);
                } 
                else
                {
                    m_Group_Use.SetActive(false);
                }
            }
            else if (UI.IsVisiblePanel<UIPanel_DeckMode_AI>())
            {
                m_Object_Upgrade.SetActive(false);
                m_Object_Upgrade_Complete.SetActive(false);

                UI.GetPanel<UIPanel_DeckMode_AI>(delegate (UIPanel_DeckMode_AI panel) {
                    if (panel != null)
                    {
                        RecvDeckInfo info = panel.myDeck;
                        if (info != null)
                        {
                            // Finds this unit's entry in the AI deck, where the last matching
                            // entry wins, and stores the copies left as max minus used. For
                            // example, a max of 3 with 2 copies in the deck leaves 1.
                            int usecount = 0;
                            for (int i = 0; i < info.m_ListUnitInfo.Count; i++)
                            {
                                if (info.m_ListUnitInfo[i].unitCode.Equals(m_UnitInfo.m_nCode))
                                {
                                    usecount = info.m_ListUnitInfo[i].unitCount;
                                }
                            }
                            m_UnitInfo.SetUnitCount(CommonDefine.CommonInfo.GetDeckUnitMaxCount() - usecount);

                            // The in-use marker is hidden only when the remaining count equals the
                            // maximum, that is, when no copy is in the deck.
                            if (m_UnitInfo.m_nCount.Equals(CommonDefine.CommonInfo.GetDeckUnitMaxCount()))
                            {
                                m_Group_Use.SetActive(false);
                            }
                            else
                            {
                                m_Group_Use.SetActive(true);
                            }
                        }
                    }
                });
            }
            else if (UI.IsVisiblePanel<UIPanel_UnitManage>())
            {
                m_Object_Upgrade.SetActive(false);
                m_Object_Upgrade_Complete.SetActive(false);
               
                if (m_UnitInfo.m_Is_Use)
                {
                    m_Group_Use.SetActive(true);
                }
                else
                {
                    m_Group_Use.SetActive(false);
                }
            }

            // The notice is reset on every call. It is shown only when an upgrade entry exists
            // whose time is zero or below, and in that case the upgrade marker is also hidden.
            m_Group_Notice.SetActive(false);

            m_UpgradeUnit = DataManager.Instance.m_RecvUnitData.GetRecvUpgradeUnitInfo(m_UnitInfo.m_nCode);
            if (m_UpgradeUnit != null)
            {
                if (m_UpgradeUnit.m_nTime <= 0)
                {
                    m_Group_Notice.SetActive(true);
                    m_Object_Upgrade.SetActive(false);
                }
            }
        }
    }

    void Update()
    {
        if (isPressed)
        {
            // Dragging resets the timer each frame, so a long press must be held for the full
            // Button_Press_Time after the drag stops.
            if (!isDrag)
            {
                timer += Time.deltaTime;
                if (timer > CommonDefine.UI.Button_Press_Time)
                {
                    // isClick is set even while a tutorial is playing and the info panel stays
                    // closed, so the next insert tap is still swallowed.
                    isClick = true;
                    if (TutorialManager.Get() != null && TutorialManager.Get().isPlay()){
                    }
                    else
                    {
                        OnButton_UnitInfo();
                    }
                    // Clearing isPressed makes the long press fire only once per press.
                    isPressed = false;
                }
            }
            else
            {
                timer = 0f;
            }
        }

        // Only a negative time hides the marker here; CheckState already handles a time of exactly
        // zero.
        if (m_Object_Upgrade.activeSelf)
        {
            if (m_UpgradeUnit != null)
            {
                if (m_UpgradeUnit.m_nTime < 0)
                {
                    m_Object_Upgrade.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 슬롯에 유닛을 장착한다.
    /// </summary>
    public void OnButton_InsertUnit()
    {
        // A long press that already ran leaves isClick set. This call consumes the flag and
        // returns without playing a sound or inserting.
        if (isClick)
        {
            isClick = false;
            return;
        }

        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch, false);

        if (m_UnitInfo != null)
        {
            // Deck
            if (UI.IsVisiblePanel<UIPanel_DeckMode>())
            {
                // While the battle matching panel is also visible, the edit is refused with a
                // message box and nothing is inserted.
                if (UI.IsVisiblePanel<UIPanel_PVPBattleMatching>())
                {
                    UI.OpenMessageBox(10000, 20098, true, false);
                    return;
                }

                UI.GetPanel<UIPanel_DeckMode>(delegate (UIPanel_DeckMode panel) {
                    if (panel != null)
                    {
                        panel.SetDeckEdit_SlotInsert_Unit(m_UnitInfo);
                    }
                });
            }
            else if(UI.IsVisiblePanel<UIPanel_DeckMode_AI>())
            {
                if (UI.IsVisiblePanel<UIPanel_PVPBattleMatching>())
                {
                    UI.OpenMessageBox(10000, 20098, true, false);
                    return;
                }

                UI.GetPanel<UIPanel_DeckMode_AI>(delegate (UIPanel_DeckMode_AI panel) {
                    if (panel != null)
                    {
                        panel.SetDeckEdit_SlotInsert_Unit(m_UnitInfo);
                    }
                });

            }
            // 유닛 관리
            else if (UI.IsVisiblePanel<UIPanel_UnitManage>())
            {
                // In unit management a tap fills the unit tooltip and changes the selection with
                // false. The long-press path passes true instead.
                UI.GetPanel<UIPanel_Tooltip_Unit>(delegate (UIPanel_Tooltip_Unit panel) {
                    if (panel != null)
                    {
                        panel.SetData(m_UnitInfo, false);
                    }
                });

                UI.GetPanel<UIPanel_UnitManage>(delegate (UIPanel_UnitManage panel) {
                    if (panel != null)
                    {
                        panel.SetChangeSelectUnit(m_UnitInfo, false);
                    }
                });
            }
        }
    }

    /// <summary>
    /// Called from Update after a long press. It plays the touch sound, then opens the tooltip for
    /// either deck mode or changes the selection in unit management.
    /// </summary>
    public void OnButton_UnitInfo()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch, false);

        if (m_UnitInfo != null)
        {
            if (UI.IsVisiblePanel<UIPanel_DeckMode>())
            {
                // The in-use state is read before the tooltip opens and is handed to it. The deck
                // panel is then refreshed with this unit's code.
                bool use = m_Group_Use.activeSelf;
                UI.SetVisiblePanel<UIPanel_Tooltip>( true , delegate (UIPanel_Tooltip uiPanel) {
                    if(uiPanel != null)
                    {
                        uiPanel.SetUnitInfo(m_UnitInfo, use, true);
                    }

                    UI.GetPanel<UIPanel_DeckMode>(delegate (UIPanel_DeckMode panel) {
                        if (panel != null)
                        {
                            panel.SetData_Unit(false , m_UnitInfo.m_nCode);
                        }
                    });
                });
            }
            else if (UI.IsVisiblePanel<UIPanel_DeckMode_AI>())
            {
                bool use = m_Group_Use.activeSelf;
                UI.SetVisiblePanel<UIPanel_Tooltip>(true, delegate (UIPanel_Tooltip uiPanel) {
                    if (uiPanel != null)
                    {
                        uiPanel.SetUnitInfo(m_UnitInfo, use, true);
                    }

                    UI.GetPanel<UIPanel_DeckMode_AI>(delegate (UIPanel_DeckMode_AI panel) {
                        if (panel != null)
                        {
                            panel.SetData_Unit(false, m_UnitInfo.m_nCode);
                        }
                    });
                });
            }
            else if (UI.IsVisiblePanel<UIPanel_UnitManage>())
            {
                UI.GetPanel<UIPanel_UnitManage>(delegate (UIPanel_UnitManage panel) {
                    if (panel != null)
                    {
                        panel.SetChangeSelectUnit(m_UnitInfo, true);
                    }
                });
            }
            
        }
    }

    public void OnButton_Press()
    {
        isPressed = true;
        // The timer restarts, so time held during an earlier press does not count toward this one.
        timer = 0f;
    }

    public void OnDragStart()
    {
         isDrag = true;
    }

    public void OnDragSop()
    {
        isDrag = false;
    }

    public void OnButton_Release()
    {
        // Both flags are cleared so that a drag from this press cannot reset the timer of the next
        // press. isClick is left for the insert handler.
        isPressed = false;
        isDrag = false;
    }
}

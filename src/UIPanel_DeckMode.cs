/*
 * Runs the deck editing screen. Three reusable grids list the player's heroes, support units and
 * crests, one grid at a time, and a child UI_DeckInfo shows the deck being edited. A tab click
 * rebuilds its grid from DataManager, sorted by the mode and direction stored in OptionManager;
 * the sort buttons write those settings back, then SetSort rebuilds whichever grid is active. The
 * Insert and Put methods change the shown RecvDeckInfo in place and refresh the deck view and the
 * grid. Crest edits go to the server at once, while hero and unit edits go out only through the
 * save buttons, after every deck is checked for empty hero slots and for units.
 */
using UnityEngine;
using System;

public class UIPanel_DeckMode : UI_Panel
{
    /// <summary>
    /// Grid components cached in OnAwake from the three m_Object_* GameObjects. Every grid call
    /// goes through these fields, so each of those objects must carry a UIReuseGrid.
    /// </summary>
    private UIReuseGrid m_HeroGrid = null;
    private UIReuseGrid m_UnitGrid = null;
    private UIReuseGrid m_CrestGrid = null;

    // Panel
    public UIPanel m_ScrollView;

    /// <summary>
    /// Which of these three objects is active is the panel's only record of the current tab.
    /// SetSort, RefreshList, Reset_Sort and the sort buttons all test activeSelf, in hero, unit,
    /// crest order.
    /// </summary>
    public GameObject m_Object_HeroGrid;
    public GameObject m_Object_UnitGrid;
    public GameObject m_Object_CrestGrid;

    /// <summary>
    /// Only one of these two groups is shown at a time. SetData_Hero and SetData_Unit choose it
    /// from the stored direction flag, and each direction button acts only while its own group is
    /// visible.
    /// </summary>
    public GameObject m_Group_Sort_UP;
    public GameObject m_Group_Sort_Down;

    /// <summary>
    /// Sort popups for the hero grid and the unit grid. Every path that shows one of them hides the
    /// other.
    /// </summary>
    public GameObject m_Group_Sort_Hero;
    public GameObject m_Group_Sort_Unit;
    /// <summary>
    /// Indexed by sort mode number, so entry i is the check mark for Sort_DeckMode_Hero or
    /// Sort_DeckMode_Unit equal to i.
    /// </summary>
    public GameObject[] m_Object_Hero_SortCheck;
    public GameObject[] m_Object_Unit_SortCheck;

    /// <summary>
    /// Tab highlights, with index 0 for hero, 1 for unit and 2 for crest. ResetSetting and the
    /// SetData methods address indexes 0 to 2 directly, so the array needs at least three entries.
    /// </summary>
    public GameObject[] m_Button_Top;

    public Transform m_DeckInfo_Transform;
    public GameObject m_DeckInfo_Prefabs;
    /// <summary>
    /// Created on the first RefreshSetting by an asynchronous prefab load. Until the callback runs
    /// it is null, and every deck edit falls back to deck index 0.
    /// </summary>
    private UI_DeckInfo m_DeckInfo = null;

    public UILabel m_Label_Sort;

    /// <summary>
    /// Set by OnInvalidate and cleared by OnEnable. While it is false, RefreshSetting and
    /// SetData_Hero return without doing anything.
    /// </summary>
    private bool m_isInvalidateState = false;
    /// <summary>
    /// Set by the last OnButton_SaveDeck call and read by Recv_SaveDeck to decide which deck index
    /// to pass on.
    /// </summary>
    private bool m_SaveISNext = true;
    //--------------------------------------------------------------------------
    protected override void OnAwake()
    {
        UI.AddPanel(this);

        // 페이드 기능 제거
        EnableFade(0.0f, 0.0f);

        // Each null check keeps a grid that is already cached and fetches it only once.
        if(m_HeroGrid == null)
        {
            m_HeroGrid = m_Object_HeroGrid.GetComponent<UIReuseGrid>();
        }
        if (m_UnitGrid == null)
        {
            m_UnitGrid = m_Object_UnitGrid.GetComponent<UIReuseGrid>();
        }
        if (m_CrestGrid == null)
        {
            m_CrestGrid = m_Object_CrestGrid.GetComponent<UIReuseGrid>();
        }
    }
    //--------------------------------------------------------------------------
    protected override void OnInvalidate()
    {
        // The flag is set before the visibility check, so a hidden panel still counts as ready.
        // SetData_Hero then works once the panel is shown, even though RefreshSetting is skipped
        // here.
        m_isInvalidateState = true;

        // 초기화 후 유저 정보 받기 성공했으면
        if (IsVisible())
        {
            RefreshSetting();
        }
    }
    //--------------------------------------------------------------------------
    void OnEnable()
    {
        // Hides everything and drops the ready flag before Invalidate, so no grid is built from
        // stale state until OnInvalidate runs again.
        ResetSetting();

        m_isInvalidateState = false;

        Invalidate();
    }
    //--------------------------------------------------------------------------
    void ResetSetting()
    {
        // The hero and unit grids are cleared here. The crest grid is only hidden and gets cleared
        // later by SetData_Crest.
        m_HeroGrid.ClearItem(true);
        m_UnitGrid.ClearItem(true);

        // With every grid inactive, SetSort, RefreshList and Reset_Sort do nothing until one of
        // the SetData methods turns a grid back on.
        m_Object_HeroGrid.gameObject.SetActive(false);
        m_Object_UnitGrid.gameObject.SetActive(false);
        m_Object_CrestGrid.gameObject.SetActive(false);

        m_Button_Top[0].SetActive(false);
        m_Button_Top[1].SetActive(false);
        m_Button_Top[2].SetActive(false);
    }
    //--------------------------------------------------------------------------
    void RefreshSetting()
    {
        // Stops calls made before OnInvalidate has run since the last OnEnable. After the guard,
        // SetData_Hero(true) builds the hero grid, and Reset_Sort, which finds that grid active,
        // builds it again through SetSort.
        if (m_isInvalidateState == false)
        {
            return;
        }

        // 히어로 그리드에 정보 세팅
        SetData_Hero(true);

        // 정렬 버튼 세팅
        Reset_Sort();

        // 현재 덱정보 설정
        if (m_DeckInfo == null)
        {
            // 로딩창 표시
            UI.OpenIndicator();

            // The indicator opened above stays up until the prefab has been created under
            // m_DeckInfo_Transform and this callback has stored and filled m_DeckInfo.
            StartCoroutine(CommonDefine.CreateObject(m_DeckInfo_Prefabs, m_DeckInfo_Transform,
                (GameObject asset) =>
                {
                    // The first-load path and the else branch call SetDeckInfo with the same
                    // arguments, so the deck view is filled on every refresh.
                    m_DeckInfo = asset.GetComponent<UI_DeckInfo>();
                    m_DeckInfo.SetDeckInfo(true, false);

                    // 로딩창 닫기
                    UI.CloseIndicator();
                }));
        }
        else
        {
            m_DeckInfo.SetDeckInfo(true, false);
        }

        // PVP 매칭중이면 해제
        UI.GetPanel<UIPanel_PVPBattleMatching>((UIPanel_PVPBattleMatching panel) =>
        {
            if (panel != null)
            {
                if (panel.IsVisible() == true)
                {
                    // A visible matching panel gets this panel's UIPanel depth plus one, so under
                    // NGUI depth ordering it draws above the deck screen. SetMove_In(false) is
                    // then called on it.
                    panel.SetPanelChange_Main(GetComponent<UIPanel>().depth + 1);
                    panel.SetMove_In(false);
                }
            }
        });
    }
    //--------------------------------------------------------------------------
    public void SetSort()
    {
        // Rebuilds only the active grid. Hero and unit are rebuilt with resetList true, and when
        // no grid is active nothing happens.
        if (m_Object_HeroGrid.activeSelf)
        {
            SetData_Hero(true);
        }
        else if (m_Object_UnitGrid.activeSelf)
        {
            SetData_Unit(true);
        }
        else if (m_Object_CrestGrid.activeSelf)
        {
            SetData_Crest();
        }
    }
    //--------------------------------------------------------------------------
    public int GetViewDeckIndex()
    {
        // Gives 0 while the deck view does not exist yet, the same fallback the edit methods use.
        int deckIndex = 0;
        if (m_DeckInfo != null)
        {
            deckIndex = m_DeckInfo.GetDeckIndex();
        }
        return deckIndex;
    }
    //--------------------------------------------------------------------------
    public void RefreshList()
    {
        // Calls RefreshList on the active grid only, without re-sorting or rebuilding its items as
        // SetSort does.
        if (m_Object_HeroGrid.activeSelf)
        {
            m_HeroGrid.RefreshList();
        }
        else if (m_Object_UnitGrid.activeSelf)
        {
            m_UnitGrid.RefreshList();
        }
        else if (m_Object_CrestGrid.activeSelf)
        {
            m_CrestGrid.RefreshList();
        }
    }
    //--------------------------------------------------------------------------
    /// <summary>
    /// 히어로 그리드에 히어로 정보 세팅
    /// </summary>
    public void SetData_Hero(bool resetList, long heroCode = -1)
    {
        // Unlike SetData_Unit and SetData_Crest, this method waits for the ready flag, so a hero
        // rebuild requested before OnInvalidate does nothing.
        if (!m_isInvalidateState)
        {
            return;
        }

        // Turns on the hero highlight and grid and turns off the other two. This is what makes
        // SetSort and Reset_Sort treat hero as the current tab afterwards.
        m_Button_Top[0].SetActive(true);
        m_Button_Top[1].SetActive(false);
        m_Button_Top[2].SetActive(false);

        m_HeroGrid.gameObject.SetActive(true);
        m_UnitGrid.gameObject.SetActive(false);
        m_CrestGrid.gameObject.SetActive(false);

        // 사용하지 않은 영웅 정보 넘기기 위해 유효성 체크 함수 호출
        DataManager.Instance.m_RecvHeroData.CheckIsUse();

        // Shows m_Group_Sort_UP while Sort_DeckMode_Hero_UP is true and m_Group_Sort_Down
        // otherwise. Pressing the shown group's button flips the flag.
        if (OptionManager.Sort_DeckMode_Hero_UP == true)
        {
            m_Group_Sort_UP.SetActive(true);
            m_Group_Sort_Down.SetActive(false);
        }
        else
        {
            m_Group_Sort_UP.SetActive(false);
            m_Group_Sort_Down.SetActive(true);
        }

        // Modes 0 to 4 each pick one sorter on the shared hero list, given the stored direction
        // and false. Any other mode leaves the list in its current order. For example, mode 3 with
        // the flag true calls SetSort_Attack(true, false).
        if (OptionManager.Sort_DeckMode_Hero.Equals(0))
        {
            DataManager.Instance.m_RecvHeroData.SetSort_Enchant(OptionManager.Sort_DeckMode_Hero_UP, false);
        }
        else if (OptionManager.Sort_DeckMode_Hero.Equals(1))
        {
            DataManager.Instance.m_RecvHeroData.SetSort_Type(OptionManager.Sort_DeckMode_Hero_UP, false);
        }
        else if (OptionManager.Sort_DeckMode_Hero.Equals(2))
        {
            DataManager.Instance.m_RecvHeroData.SetSort_Race(OptionManager.Sort_DeckMode_Hero_UP, false);
        }
        else if (OptionManager.Sort_DeckMode_Hero.Equals(3))
        {
            DataManager.Instance.m_RecvHeroData.SetSort_Attack(OptionManager.Sort_DeckMode_Hero_UP, false);
        }
        else if (OptionManager.Sort_DeckMode_Hero.Equals(4))
        {
            DataManager.Instance.m_RecvHeroData.SetSort_HP(OptionManager.Sort_DeckMode_Hero_UP, false);
        }

        // The grid is cleared and the whole sorted list is re-added. Each item's index i is its
        // position after sorting.
        m_HeroGrid.ClearItem(resetList);

        for (int i = 0; i < DataManager.Instance.m_RecvHeroData.GetListRecvHeroInfoCount(); i++)
        {
            RecvHeroInfo info = DataManager.Instance.m_RecvHeroData.GetListRecvHeroInfo(i);
            // With the default heroCode of -1, an item is marked selected only if its m_nCode
            // equals -1. Passing a real code marks that hero's cell.
            bool isSelect = info.m_nCode.Equals(heroCode);

            UIListItem_HeroCellData data = new UIListItem_HeroCellData(i, info, isSelect, OptionManager.Sort_DeckMode_Hero);
            m_HeroGrid.AddItem(data, resetList);
        }

        // Runs once, after all items are added, so the cells redraw with the new data.
        m_HeroGrid.UpdateAllCellData();
    }
    //--------------------------------------------------------------------------
    /// <summary>
    /// 지원 유닛 그리드에 지원 유닛 정보 세팅
    /// </summary>
    public void SetData_Unit(bool resetList, long unitCode = -1)
    {
        // Same layout as SetData_Hero, but with tab index 1 and the unit grid, and this method
        // runs without the m_isInvalidateState check.
        m_Button_Top[0].SetActive(false);
        m_Button_Top[1].SetActive(true);
        m_Button_Top[2].SetActive(false);

        m_UnitGrid.gameObject.SetActive(true);
        m_HeroGrid.gameObject.SetActive(false);
        m_CrestGrid.gameObject.SetActive(false);

        // 사용하지 않은 유닛 정보 넘기기 위해 유효성 체크 함수 호출
        DataManager.Instance.m_RecvUnitData.CheckIsUse();

        // Picks the visible direction group from the unit flag, which is stored separately from
        // the hero flag.
        if (OptionManager.Sort_DeckMode_Unit_UP == true)
        {
            m_Group_Sort_UP.SetActive(true);
            m_Group_Sort_Down.SetActive(false);
        }
        else
        {
            m_Group_Sort_UP.SetActive(false);
            m_Group_Sort_Down.SetActive(true);
        }

        // Unit modes run from 0 to 5, one more than the hero sorters. For example, mode 1 with the
        // flag false calls SetSort_Level(false). Any other value leaves the list in its current
        // order.
        if (OptionManager.Sort_DeckMode_Unit.Equals(0))
        {
            DataManager.Instance.m_RecvUnitData.SetSort_Cost(OptionManager.Sort_DeckMode_Unit_UP);
        }
        else if (OptionManager.Sort_DeckMode_Unit.Equals(1))
        {
            DataManager.Instance.m_RecvUnitData.SetSort_Level(OptionManager.Sort_DeckMode_Unit_UP);
        }
        else if (OptionManager.Sort_DeckMode_Unit.Equals(2))
        {
            DataManager.Instance.m_RecvUnitData.SetSort_Type(OptionManager.Sort_DeckMode_Unit_UP);
        }
        else if (OptionManager.Sort_DeckMode_Unit.Equals(3))
        {
            DataManager.Instance.m_RecvUnitData.SetSort_Race(OptionManager.Sort_DeckMode_Unit_UP);
        }
        else if (OptionManager.Sort_DeckMode_Unit.Equals(4))
        {
            DataManager.Instance.m_RecvUnitData.SetSort_Attack(OptionManager.Sort_DeckMode_Unit_UP);
        }
        else if (OptionManager.Sort_DeckMode_Unit.Equals(5))
        {
            DataManager.Instance.m_RecvUnitData.SetSort_HP(OptionManager.Sort_DeckMode_Unit_UP);
        }

        m_UnitGrid.ClearItem(false);

        for (int i = 0; i < DataManager.Instance.m_RecvUnitData.GetListRecvUnitInfoCount(); i++)
        {
            RecvUnitInfo info = DataManager.Instance.m_RecvUnitData.GetListRecvUnitInfo(i);
            // The default unitCode of -1 marks only an item whose code is -1.
            bool isSelect = info.m_nCode.Equals(unitCode);

            UIListItem_UnitCellData data = new UIListItem_UnitCellData(i, info, isSelect, OptionManager.Sort_DeckMode_Unit);
            m_UnitGrid.AddItem(data, resetList);
        }

        m_UnitGrid.UpdateAllCellData();
    }
    //--------------------------------------------------------------------------
    public void SetData_Crest(long crestCode = -1)
    {
        // The tab highlight is not touched here. OnButton_Crest sets highlight index 2 before
        // calling this method, but SetDeckEdit_SlotInsert_Crest calls it directly.
        m_CrestGrid.gameObject.SetActive(true);
        m_UnitGrid.gameObject.SetActive(false);
        m_HeroGrid.gameObject.SetActive(false);

        // 사용하지 않은 유닛 정보 넘기기 위해 유효성 체크 함수 호출
        DataManager.Instance.m_RecvCrestData.CheckIsUse();

        // Crests are not sorted and are listed in the order m_RecvCrestData holds them. Clearing
        // and adding always pass false.
        m_CrestGrid.ClearItem(false);

        for (int i = 0; i < DataManager.Instance.m_RecvCrestData.GetListRecvCrestInfoCount(); i++)
        {
            RecvCrestInfo info = DataManager.Instance.m_RecvCrestData.GetListRecvCrestInfo(i);
            bool isSelect = info.m_nCode.Equals(crestCode);

            // The default crestCode of -1 marks only an item whose code is -1.
            UIListItem_CrestCellData data = new UIListItem_CrestCellData(i, info, isSelect);
            m_CrestGrid.AddItem(data, false);
        }

        m_CrestGrid.UpdateAllCellData();
    }
    //--------------------------------------------------------------------------
    public void RefreshDeckInfo(bool lastDeck)
    {
        // Calls m_DeckInfo with no null check and no fallback, so the deck view must already
        // exist.
        m_DeckInfo.RefreshDeckInfo(lastDeck);
    }
    //--------------------------------------------------------------------------
    public bool SetDeckEdit_SlotInsert_Hero(RecvHeroInfo data)
    {
        int deckIndex = 0;
        if (m_DeckInfo != null)
        {
            deckIndex = m_DeckInfo.GetDeckIndex();
        }

        // isUnknownError starts true and is cleared only when the hero is already in the deck or a
        // free slot is taken. Only the free-slot case returns true. Example: slots [A, 0, 0] and a
        // new hero B with a different base code put B into slot 1 and return true. Full slots [A,
        // C, D] leave both flags unchanged, show toast 20018 and return false.
        bool isUnknownError = true;
        bool isOverlapError = false;

        // When there is no deck at the index, both loops are skipped and isUnknownError stays
        // true, so the full-slot toast also appears in that case.
        RecvDeckInfo d = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(deckIndex);
        if (d != null)
        {
            for (int i = 0; i < d.m_ListHeroTableID.Count; i++)
            {
                // Each slot value is looked up as a hero. A slot whose lookup gives null is
                // skipped by both checks.
                RecvHeroInfo info = DataManager.Instance.m_RecvHeroData.GetRecvHeroInfo(d.m_ListHeroTableID[i]);
                if (info != null)
                {
                    //같은 영웅 추가했는지 확인 
                    if (info.m_nCode.Equals(data.m_nCode))
                    {
                        // Tapping a hero that is already in the deck counts as an overlap. Its
                        // slot goes to SetChangeHeroTable with 0, the same call
                        // SetDeckEdit_SlotPut_Hero uses to remove a hero, so the insert takes the
                        // hero out and returns false.
                        isOverlapError = true;
                        isUnknownError = false;

                        //위치변경
                        d.SetChangeHeroTable(i, 0);

                        if (m_DeckInfo != null)
                        {
                            m_DeckInfo.RefreshDeckInfo_Hero(deckIndex);
                        }
                        // The hero grid is rebuilt here and again after the loops, so this path
                        // rebuilds it twice.
                        SetData_Hero(false);
                        break;
                    }

                    //기본 영웅에 있는 영웅인지 확인 
                    if (info.GetData_BaseCode().Equals(data.GetData_BaseCode()))
                    {
                        // A different hero with the same base code as one already in the deck is
                        // refused with toast 20037, and no slot changes. The exact-code check
                        // comes first, so a slot holding the tapped hero itself takes the removal
                        // path instead.
                        isOverlapError = true;
                        isUnknownError = false;

                        // 덱에 이미 영웅이 있습니다.
                        UI.OpenToastNotice(20037);
                        break;
                    }
                }
            }

            // 영웅 추가 가능한 곳 찾기 
            if (isOverlapError == false)
            {
                // Runs only when no overlap was found. It takes the first slot whose value is 0
                // and stores the hero's m_nCode there.
                for (int i = 0; i < d.m_ListHeroTableID.Count; i++)
                {
                    if (d.m_ListHeroTableID[i].Equals(0))
                    {
                        isUnknownError = false;

                        d.SetChangeHeroTable(i, data.m_nCode);

                        if (m_DeckInfo != null)
                        {
                            m_DeckInfo.RefreshDeckInfo_Hero(deckIndex);
                        }
                        break;
                    }
                }
            }
        }

        // Runs on every outcome, so the grid's selection and state always match the deck after the
        // call.
        SetData_Hero(false);

        if (isUnknownError)
        {
            //20018 영웅 슬롯이 가득 찼습니다.
            UI.OpenToastNotice(20018);
        }

        // Gives true only when both flags are false, which happens only when a free slot was
        // filled.
        return (!isUnknownError && !isOverlapError) ? true : false;
    }
    //--------------------------------------------------------------------------
    public void SetDeckEdit_SlotPut_Hero(RecvHeroInfo data)
    {
        // Switches to the hero tab first. OnButton_Hero plays the touch sound and rebuilds the
        // hero grid before the slot is cleared.
        if (m_Object_HeroGrid.activeSelf == false)
        {
            OnButton_Hero();
        }

        int deckIndex = 0;
        if (m_DeckInfo != null)
        {
            deckIndex = m_DeckInfo.GetDeckIndex();
        }

        RecvDeckInfo d = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(deckIndex);
        if (d != null)
        {
            // Only the first slot whose value equals the hero's code is cleared. If no slot
            // matches, the deck stays as it is, but the view and the grid still refresh.
            for (int i = 0; i < d.m_ListHeroTableID.Count; i++)
            {
                if (d.m_ListHeroTableID[i].Equals(data.m_nCode) == true)
                {
                    d.SetChangeHeroTable(i, 0);
                    break;
                }
            }
        }

        if (m_DeckInfo != null)
        {
            m_DeckInfo.RefreshDeckInfo_Hero(deckIndex);
        }

        SetData_Hero(false);
    }
    //--------------------------------------------------------------------------
    public void SetDeckEdit_SlotInsert_Unit(RecvUnitInfo data)
    {
        int deckIndex = 0;
        if (m_DeckInfo != null)
        {
            deckIndex = m_DeckInfo.GetDeckIndex();
        }

        RecvDeckInfo d = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(deckIndex);
        if (d != null)
        {
            // Works as a toggle. A code already among the deck's unit entries is cleared through
            // SetDeckEdit_SlotPut_Unit instead of being added again, and the refresh below still
            // runs.
            long unitcode = data.m_nCode;

            bool nExist = false;

            for(long i = 0; i < d.m_ListUnitInfo.Count; i++)
            {
                // The first matching entry starts the toggle, and SetDeckEdit_SlotPut_Unit then
                // zeroes every entry with that code. If m_RecvUnitData has no info for the code,
                // nExist is still set and no entry changes.
                if (d.m_ListUnitInfo[(int)i].unitCode.Equals(unitcode))
                {
                    nExist = true;
                    RecvUnitInfo tempUnitInfo = DataManager.Instance.m_RecvUnitData.GetRecvUnitInfo(unitcode);
                    if (tempUnitInfo != null)
                        SetDeckEdit_SlotPut_Unit((int)i, tempUnitInfo);
                    break;
                }
            }

            if (!nExist)
            {
                //슬롯 자리 부족
                if (d.GetCurrentUnitCount() < CommonDefine.CommonInfo.GetDeckUnitSlotCount())
                {
                    // A new unit is added with a second value of 1 only while GetCurrentUnitCount
                    // is below the slot count from CommonInfo. With a slot count of 8 and 8
                    // counted units, the else branch shows toast 20019 instead.
                    d.AddUnit(new DeckUnitInfo(unitcode, 1));
                }
                else
                {
                    // This return skips both the deck view refresh and the grid rebuild.
                    UI.OpenToastNotice(20019);
                    return;
                }
            }

            if (m_DeckInfo != null)
            {
                m_DeckInfo.RefreshDeckInfo_Unit(deckIndex);
            }

            // Rebuilds the unit grid, which also switches the view to the unit tab if another tab
            // was showing.
            SetData_Unit(false);
        }
    }
    //--------------------------------------------------------------------------
    public bool SetDeckEdit_SlotPut_Unit(int index, RecvUnitInfo data)
    {
        if (m_Object_UnitGrid.activeSelf == false)
        {
            // OnButton_Unit rebuilds the unit grid with resetList true before the entry is
            // cleared, so SetSort below rebuilds it a second time.
            OnButton_Unit();
        }

        int deckIndex = 0;
        if (m_DeckInfo != null)
        {
            deckIndex = m_DeckInfo.GetDeckIndex();
        }

        RecvDeckInfo d = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(deckIndex);

        bool result = false;

        // Every entry with the unit's code is set to 0, 0 instead of being removed, so the list
        // keeps its length and only the matched entries change.
        for(int i = 0; i < d.m_ListUnitInfo.Count;i++)
        {
            if (d.m_ListUnitInfo[i].unitCode.Equals(data.m_nCode))
            {
                d.m_ListUnitInfo[i].SetData(0, 0);
                result = true;
            }
        }
    
        if (result == true)
        {
            if (m_DeckInfo != null)
            {
                m_DeckInfo.RefreshDeckInfo_Unit(deckIndex);
            }
            // SetSort rebuilds whichever grid is active, which after the tab switch above is the
            // unit grid.
            SetSort();
        }

        // False means the code was not in the deck, and nothing was refreshed.
        return result;
    }
    //--------------------------------------------------------------------------
    public bool SetDeckEdit_SlotInsert_Crest(RecvCrestInfo data)
    {
        int deckIndex = 0;
        if (m_DeckInfo != null)
        {
            deckIndex = m_DeckInfo.GetDeckIndex();
        }

        RecvDeckInfo d = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(deckIndex);

        bool isValidityError = true;
        bool isRareError = false;

        // When a deck exists at the index, the crest grid is rebuilt and the save request is sent.
        // Otherwise message 20022 is shown and nothing is sent.
        if (d != null)
        {
            // SetData_Crest switches to the crest grid and rebuilds it before the save request
            // goes out.
            SetData_Crest();
            isValidityError = false;
        }

        if (isValidityError == true || isRareError == true)
        {
            if (isRareError == true)
            {
                UI.OpenMessageBox(UIPanel_MessageBox.Type.OK, 20021, true, false);
            }
            else
            {
                //사용할 수 없는 정수
                UI.OpenMessageBox(UIPanel_MessageBox.Type.OK, 20022, true, false);
            }
        }
        else
        {
            // Crest changes go to the server at once with the whole deck, unlike hero and unit
            // edits, which wait for a save button.
            WebPacketManager.Instance.Send_Packet_SaveCrest(d);
        }

        return isRareError;
    }
    //--------------------------------------------------------------------------
    public void SetDeckEdit_SlotPut_Crest(RecvCrestInfo data)
    {
        if (m_Object_CrestGrid.activeSelf == false)
        {
            // OnButton_Crest switches the highlight and rebuilds the crest grid before the deck
            // view is refreshed.
            OnButton_Crest();
        }

        int deckIndex = 0;
        if (m_DeckInfo != null)
        {
            deckIndex = m_DeckInfo.GetDeckIndex();
        }

        RecvDeckInfo d = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(deckIndex);

        if (m_DeckInfo != null)
        {
            m_DeckInfo.RefreshDeckInfo_Crest(deckIndex);
        }

        // Redraws the crest cells already in the grid without rebuilding the list.
        m_CrestGrid.UpdateAllCellData();

        // Sends the deck at the shown index, with deck 0 used as the fallback when the view does
        // not exist.
        WebPacketManager.Instance.Send_Packet_SaveCrest(d);
    }
    //--------------------------------------------------------------------------
    public void OnButton_Hero()
    {
        // Rebuilds only when the hero tab is not already highlighted. Reset_Sort runs in both
        // cases and calls SetSort when the stored mode has a check entry, so a repeated tap still
        // rebuilds the hero grid.
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        if (m_Button_Top[0].activeSelf == false)
        {
            for (int i = 0; i < m_Button_Top.Length; i++)
            {
                m_Button_Top[i].SetActive((i.Equals(0)) ? true : false);
            }

            SetData_Hero(true);
        }

        Reset_Sort();
    }
    //--------------------------------------------------------------------------
    public void OnButton_Unit()
    {
        // Same as OnButton_Hero for tab 1. A repeated tap skips SetData_Unit, but Reset_Sort still
        // rebuilds through SetSort.
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        if (m_Button_Top[1].activeSelf == false)
        {
            for (int i = 0; i < m_Button_Top.Length; i++)
            {
                m_Button_Top[i].SetActive((i.Equals(1)) ? true : false);
            }

            SetData_Unit(true);
        }

        Reset_Sort();
    }
    //--------------------------------------------------------------------------
    public void OnButton_Crest()
    {
        // Has no already-active check, so every tap rebuilds the crest grid. Reset_Sort is not
        // called, and the sort popups are not hidden here.
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        for (int i = 0; i < m_Button_Top.Length; i++)
        {
            m_Button_Top[i].SetActive((i.Equals(2)) ? true : false);
        }

        SetData_Crest();
    }
    //--------------------------------------------------------------------------
    /// <summary>
    /// 덱 변경정보 서버에 저장 요청 (튜토리얼 중 아무것도 없이 저장되서 서버 통신 제거)
    /// </summary>
    public void OnButton_Save()
    {
        // During a tutorial, or while the PVP matching panel is visible, the panel closes with no
        // validation and no save request.
        if (TutorialManager.Get() != null && TutorialManager.Get().isPlay() == true)
        {
            OnButtonClose();
            return;
        }

        if (UI.IsVisiblePanel<UIPanel_PVPBattleMatching>() == true)
        {
            OnButtonClose();
            return;
        }

        // isValidityError holds a deck ID, not a flag. It stays 0 when every hero slot in every
        // deck is filled.
        int isValidityError = 0;
        int noEmptyNo = 0;

        for (int i = 0; i < DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfoCount(); i++)
        {
            // The break leaves only the inner loop and the outer loop goes on, so the last deck
            // with an empty hero slot is the one reported. Example: with deck IDs 1, 2 and 3,
            // where 1 and 3 have an empty slot, the result is 3.
            for (int j = 0; j < DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(i).m_ListHeroTableID.Count; j++)
            {
                if (DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(i).m_ListHeroTableID[j].Equals(0))
                {
                    isValidityError = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(i).m_nDeckID;
                    break;
                }
            }
        }

        if (isValidityError.Equals(0) == false)
        {
            // The deck ID fills the placeholder in localized text 20040, and no save request
            // follows.
            UI.OpenMessageBox(UIPanel_MessageBox.Type.OK, string.Format(LocalizationManager.Instance.GetTextValue(20040, LanguageDefine.Type.Common, LanguageDefine.StringType.name), isValidityError), true, true);
        }
        else
        {
            for (int i = 0; i < DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfoCount(); i++)
            {
                // Entries zeroed by SetDeckEdit_SlotPut_Unit do not count here, even though
                // RemoveEmptyUnit is called only after validation passes.
                if (DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(i).GetCurrentUnitCount() <= 0)
                {
                    // Here the break leaves the only loop, so the first deck with no counted units
                    // is the one reported.
                    noEmptyNo = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(i).m_nDeckID;
                    break;
                }
            }

            if (noEmptyNo.Equals(0) == false)
            {
                UI.OpenMessageBox(UIPanel_MessageBox.Type.OK, string.Format(LocalizationManager.Instance.GetTextValue(20087, LanguageDefine.Type.Common, LanguageDefine.StringType.name), noEmptyNo), true, false);
            }
            else
            {
                // Only the deck shown in the view is saved, and only after all decks pass both
                // checks. Deck 0 is used when the view does not exist.
                int deckIndex = 0;
                if (m_DeckInfo != null)
                {
                    deckIndex = m_DeckInfo.GetDeckIndex();
                }

                RecvDeckInfo info = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(deckIndex);
                if (info != null)
                {
                    // Copies the edited name from the deck view and calls RemoveEmptyUnit before
                    // Send_Packet_SetDeck.
                    info.SetDeckName(m_DeckInfo.GetData_DeckName());
                    info.RemoveEmptyUnit();
                    WebPacketManager.Instance.Send_Packet_SetDeck(info);
                }
            }
        }
    }
    //--------------------------------------------------------------------------
    public void OnButton_SaveDeck(int deckIndex, bool isNext)
    {
        // The flag is stored before the tutorial check, so it changes even when no request is
        // sent.
        m_SaveISNext = isNext;

        // During a tutorial this returns silently, where OnButton_Save closes the panel instead.
        if (TutorialManager.Get() != null && TutorialManager.Get().isPlay() == true)
        {
            return;
        }

        // Same all-deck validation as OnButton_Save, including the rule that the last deck with an
        // empty hero slot is the one reported.
        int isValidityError = 0;
        int noEmptyNo = 0;

        for (int i = 0; i < DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfoCount(); i++)
        {
            for (int j = 0; j < DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(i).m_ListHeroTableID.Count; j++)
            {
                if (DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(i).m_ListHeroTableID[j].Equals(0))
                {
                    isValidityError = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(i).m_nDeckID;
                    break;
                }
            }
        }

        if (isValidityError.Equals(0) == false)
        {
            UI.OpenMessageBox(UIPanel_MessageBox.Type.OK, string.Format(LocalizationManager.Instance.GetTextValue(20040, LanguageDefine.Type.Common, LanguageDefine.StringType.name), isValidityError), true, true);
        }
        else
        {
            for (int i = 0; i < DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfoCount(); i++)
            {
                if (DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(i).GetCurrentUnitCount() <= 0)
                {
                    noEmptyNo = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(i).m_nDeckID;
                    break;
                }
            }

            if (noEmptyNo.Equals(0) == false)
            {
                UI.OpenMessageBox(UIPanel_MessageBox.Type.OK, string.Format(LocalizationManager.Instance.GetTextValue(20087, LanguageDefine.Type.Common, LanguageDefine.StringType.name), noEmptyNo), true, false);
            }
            else
            {
                // Saves the deck at the passed index, not the one shown in the view. It sends it
                // through Send_Packet_SaveDeck without the name copy and the RemoveEmptyUnit step
                // that OnButton_Save performs.
                RecvDeckInfo info = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(deckIndex);

                if (info != null)
                {
                    WebPacketManager.Instance.Send_Packet_SaveDeck(info);
                }
            }
        }
    }
    //--------------------------------------------------------------------------
    public void Recv_SaveDeck(int deckIndex)
    {
        // When m_SaveISNext is true, the index is passed on unchanged. Otherwise 2 is subtracted,
        // so 3 becomes 1. m_DeckInfo must exist.
        if(m_SaveISNext)
        {
            m_DeckInfo.SaveAfterDeckInfo(deckIndex);
        }
        else
        {
            m_DeckInfo.SaveAfterDeckInfo(deckIndex - 2);
        }        
    }
    //--------------------------------------------------------------------------
    public override void OnButtonClose()
    {
        // Shows the main UI and then hides this panel. Nothing here sends or reverts hero and unit
        // edits already made to the RecvDeckInfo objects.
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Cancel);

        UI.SetVisiblePanel<UIPanel_MainUI>(true, null);

        // Panel Visible 
        SetVisible(false);
    }
    //--------------------------------------------------------------------------
    public void OnButton_Sort_UP()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        // Acts only while the Up group is shown. It sets the active grid's flag to false, and the
        // rebuild in SetSort then shows the Down group, so the two buttons alternate. With the
        // crest grid active, no flag changes but SetSort still rebuilds the crest grid.
        if (m_Group_Sort_UP.activeSelf == true)
        {
            if(m_Object_HeroGrid.activeSelf)
                OptionManager.Sort_DeckMode_Hero_UP = false;
            else if(m_Object_UnitGrid.activeSelf)
                OptionManager.Sort_DeckMode_Unit_UP = false;

            SetSort();
        }
    }
    //--------------------------------------------------------------------------
    public void OnButton_Sort_Down()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        // Mirror of OnButton_Sort_UP. It sets the active grid's flag to true, and the rebuild then
        // shows the Up group again.
        if (m_Group_Sort_Down.activeSelf == true)
        {
            if (m_Object_HeroGrid.activeSelf)
                OptionManager.Sort_DeckMode_Hero_UP = true;
            else if (m_Object_UnitGrid.activeSelf)
                OptionManager.Sort_DeckMode_Unit_UP = true;

            SetSort();
        }
    }
    //--------------------------------------------------------------------------
    void Reset_Sort()
    {
        // Hides both sort popups and marks the check for the stored mode. SetSort is called from
        // inside the loop, so the active grid is rebuilt once when the mode has a check entry and
        // not at all when it does not.
        if (m_Object_HeroGrid.activeSelf)
        {
            m_Group_Sort_Hero.SetActive(false);
            m_Group_Sort_Unit.SetActive(false);

            for (int i = 0; i < m_Object_Hero_SortCheck.Length; i++)
            {
                if (OptionManager.Sort_DeckMode_Hero.Equals(i))
                {
                    m_Object_Hero_SortCheck[i].SetActive(true);
                    SetSort();
                }
                else
                {
                    m_Object_Hero_SortCheck[i].SetActive(false);
                }
            }

            // The label keys match the sort modes: hero 0 to 4 use 112, 110, 117, 11, 30, and unit
            // 0 to 5 use 114, 113, 110, 117, 11, 30.
            if (OptionManager.Sort_DeckMode_Hero.Equals(0))
                m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(112, LanguageDefine.Type.Common);
            else if (OptionManager.Sort_DeckMode_Hero.Equals(1))
                m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(110, LanguageDefine.Type.Common);
            else if (OptionManager.Sort_DeckMode_Hero.Equals(2))
                m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(117, LanguageDefine.Type.Common);
            else if (OptionManager.Sort_DeckMode_Hero.Equals(3))
                m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(11, LanguageDefine.Type.Common);
            else if (OptionManager.Sort_DeckMode_Hero.Equals(4))
                m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(30, LanguageDefine.Type.Common);
        }
        else if (m_Object_UnitGrid.activeSelf)
        {
            // Unit version of the same steps. The unit check array and mode are used, and SetSort
            // runs from the loop in the same way.
            m_Group_Sort_Hero.SetActive(false);
            m_Group_Sort_Unit.SetActive(false);

            for (int i = 0; i < m_Object_Unit_SortCheck.Length; i++)
            {
                if (OptionManager.Sort_DeckMode_Unit.Equals(i))
                {
                    m_Object_Unit_SortCheck[i].SetActive(true);
                    SetSort();
                }
                else
                {
                    m_Object_Unit_SortCheck[i].SetActive(false);
                }
            }

            if (OptionManager.Sort_DeckMode_Unit.Equals(0))
                m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(114, LanguageDefine.Type.Common);
            else if (OptionManager.Sort_DeckMode_Unit.Equals(1))
                m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(113, LanguageDefine.Type.Common);
            else if (OptionManager.Sort_DeckMode_Unit.Equals(2))
                m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(110, LanguageDefine.Type.Common);
            else if (OptionManager.Sort_DeckMode_Unit.Equals(3))
                m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(117, LanguageDefine.Type.Common);
            else if (OptionManager.Sort_DeckMode_Unit.Equals(4))
                m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(11, LanguageDefine.Type.Common);
            else if (OptionManager.Sort_DeckMode_Unit.Equals(5))
                m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(30, LanguageDefine.Type.Common);
        }
    }
    //--------------------------------------------------------------------------
    public void OnButton_Sort()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        // Opens or closes the popup of the active grid. Opening it syncs the check marks and the
        // label but does not re-sort. With the crest grid active, only the sound plays.
        if (m_Object_HeroGrid.activeSelf)
        {
            if (m_Group_Sort_Hero.activeSelf == true)
            {
                m_Group_Sort_Hero.SetActive(false);
                m_Group_Sort_Unit.SetActive(false);
            }
            else
            {
                m_Group_Sort_Hero.SetActive(true);
                m_Group_Sort_Unit.SetActive(false);

                // Exactly one check, the one whose index equals the stored mode, is shown while
                // the popup is open.
                for (int i = 0; i < m_Object_Hero_SortCheck.Length; i++)
                {
                    if (i.Equals(OptionManager.Sort_DeckMode_Hero))
                    {
                        m_Object_Hero_SortCheck[i].SetActive(true);
                    }
                    else
                    {
                        m_Object_Hero_SortCheck[i].SetActive(false);
                    }
                }

                if (OptionManager.Sort_DeckMode_Hero.Equals(0))
                    m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(112, LanguageDefine.Type.Common);
                else if (OptionManager.Sort_DeckMode_Hero.Equals(1))
                    m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(110, LanguageDefine.Type.Common);
                else if (OptionManager.Sort_DeckMode_Hero.Equals(2))
                    m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(117, LanguageDefine.Type.Common);
                else if (OptionManager.Sort_DeckMode_Hero.Equals(3))
                    m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(11, LanguageDefine.Type.Common);
                else if (OptionManager.Sort_DeckMode_Hero.Equals(4))
                    m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(30, LanguageDefine.Type.Common);
            }
        }
        else if (m_Object_UnitGrid.activeSelf)
        {
            if (m_Group_Sort_Unit.activeSelf == true)
            {
                m_Group_Sort_Hero.SetActive(false);
                m_Group_Sort_Unit.SetActive(false);
            }
            else
            {
                m_Group_Sort_Hero.SetActive(false);
                m_Group_Sort_Unit.SetActive(true);

                // Same sync for the unit checks, with six possible modes.
                for (int i = 0; i < m_Object_Unit_SortCheck.Length; i++)
                {
                    if (i.Equals(OptionManager.Sort_DeckMode_Unit))
                    {
                        m_Object_Unit_SortCheck[i].SetActive(true);
                    }
                    else
                    {
                        m_Object_Unit_SortCheck[i].SetActive(false);
                    }
                }

                if (OptionManager.Sort_DeckMode_Unit.Equals(0))
                    m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(114, LanguageDefine.Type.Common);
                else if (OptionManager.Sort_DeckMode_Unit.Equals(1))
                    m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(113, LanguageDefine.Type.Common);
                else if (OptionManager.Sort_DeckMode_Unit.Equals(2))
                    m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(110, LanguageDefine.Type.Common);
                else if (OptionManager.Sort_DeckMode_Unit.Equals(3))
                    m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(117, LanguageDefine.Type.Common);
                else if (OptionManager.Sort_DeckMode_Unit.Equals(4))
                    m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(11, LanguageDefine.Type.Common);
                else if (OptionManager.Sort_DeckMode_Unit.Equals(5))
                    m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(30, LanguageDefine.Type.Common);
            }
        }
    }
    //--------------------------------------------------------------------------
    public void OnButton_Sort_1()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        // Selects mode 0 for the active grid. The check mark and the rebuild happen only when the
        // mode actually changes, and all other checks are turned off on every call. The label is
        // set and both popups are hidden in either case.
        if (m_Object_HeroGrid.activeSelf)
        {
            for (int i = 0; i < m_Object_Hero_SortCheck.Length; i++)
            {
                if (i.Equals(0))
                {
                    if (OptionManager.Sort_DeckMode_Hero.Equals(i) == false)
                    {
                        OptionManager.Sort_DeckMode_Hero = i;
                        m_Object_Hero_SortCheck[i].SetActive(true);
                        SetSort();
                    }
                }
                else
                {
                    m_Object_Hero_SortCheck[i].SetActive(false);
                }
            }

            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(112, LanguageDefine.Type.Common);
        }
        else if (m_Object_UnitGrid.activeSelf)
        {
            for (int i = 0; i < m_Object_Unit_SortCheck.Length; i++)
            {
                if (i.Equals(0))
                {
                    if (OptionManager.Sort_DeckMode_Unit.Equals(i) == false)
                    {
                        OptionManager.Sort_DeckMode_Unit = i;
                        m_Object_Unit_SortCheck[i].SetActive(true);
                        SetSort();
                    }
                }
                else
                {
                    m_Object_Unit_SortCheck[i].SetActive(false);
                }
            }

            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(114, LanguageDefine.Type.Common);
        }

        m_Group_Sort_Hero.SetActive(false);
        m_Group_Sort_Unit.SetActive(false);
    }
    //--------------------------------------------------------------------------
    public void OnButton_Sort_2()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        // Same pattern as OnButton_Sort_1 with mode 1. Hero mode 1 and unit mode 2 both call a
        // SetSort_Type sorter and both use label 110.
        if (m_Object_HeroGrid.activeSelf)
        {
            for (int i = 0; i < m_Object_Hero_SortCheck.Length; i++)
            {
                if (i.Equals(1))
                {
                    if (OptionManager.Sort_DeckMode_Hero.Equals(i) == false)
                    {
                        OptionManager.Sort_DeckMode_Hero = i;
                        m_Object_Hero_SortCheck[i].SetActive(true);
                        SetSort();
                    }
                }
                else
                {
                    m_Object_Hero_SortCheck[i].SetActive(false);
                }
            }

            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(110, LanguageDefine.Type.Common);
        }
        else if (m_Object_UnitGrid.activeSelf)
        {
            for (int i = 0; i < m_Object_Unit_SortCheck.Length; i++)
            {
                if (i.Equals(1))
                {
                    if (OptionManager.Sort_DeckMode_Unit.Equals(i) == false)
                    {
                        OptionManager.Sort_DeckMode_Unit = i;
                        m_Object_Unit_SortCheck[i].SetActive(true);
                        SetSort();
                    }
                }
                else
                {
                    m_Object_Unit_SortCheck[i].SetActive(false);
                }
            }

            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(113, LanguageDefine.Type.Common);
        }

        m_Group_Sort_Hero.SetActive(false);
        m_Group_Sort_Unit.SetActive(false);
    }
    //--------------------------------------------------------------------------
    public void OnButton_Sort_3()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);


        // Same pattern with mode 2. The label differs by grid, 117 for hero (Race) and 110 for
        // unit (Type).
        if (m_Object_HeroGrid.activeSelf)
        {
            for (int i = 0; i < m_Object_Hero_SortCheck.Length; i++)
            {
                if (i.Equals(2))
                {
                    if (OptionManager.Sort_DeckMode_Hero.Equals(i) == false)
                    {
                        OptionManager.Sort_DeckMode_Hero = i;
                        m_Object_Hero_SortCheck[i].SetActive(true);
                        SetSort();
                    }
                }
                else
                {
                    m_Object_Hero_SortCheck[i].SetActive(false);
                }
            }

            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(117, LanguageDefine.Type.Common);
        }
        else if (m_Object_UnitGrid.activeSelf)
        {
            for (int i = 0; i < m_Object_Unit_SortCheck.Length; i++)
            {
                if (i.Equals(2))
                {
                    if (OptionManager.Sort_DeckMode_Unit.Equals(i) == false)
                    {
                        OptionManager.Sort_DeckMode_Unit = i;
                        m_Object_Unit_SortCheck[i].SetActive(true);
                        SetSort();
                    }
                }
                else
                {
                    m_Object_Unit_SortCheck[i].SetActive(false);
                }
            }

            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(110, LanguageDefine.Type.Common);
        }

        m_Group_Sort_Hero.SetActive(false);
        m_Group_Sort_Unit.SetActive(false);        
    }
    //--------------------------------------------------------------------------
    public void OnButton_Sort_4()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        // Same pattern with mode 3. Hero mode 3 sorts by attack with label 11, and unit mode 3
        // sorts by race with label 117.
        if (m_Object_HeroGrid.activeSelf)
        {
            for (int i = 0; i < m_Object_Hero_SortCheck.Length; i++)
            {
                if (i.Equals(3))
                {
                    if (OptionManager.Sort_DeckMode_Hero.Equals(i) == false)
                    {
                        OptionManager.Sort_DeckMode_Hero = i;
                        m_Object_Hero_SortCheck[i].SetActive(true);
                        SetSort();
                    }
                }
                else
                {
                    m_Object_Hero_SortCheck[i].SetActive(false);
                }
            }

            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(11, LanguageDefine.Type.Common);
        }
        else if (m_Object_UnitGrid.activeSelf)
        {
            for (int i = 0; i < m_Object_Unit_SortCheck.Length; i++)
            {
                if (i.Equals(3))
                {
                    if (OptionManager.Sort_DeckMode_Unit.Equals(i) == false)
                    {
                        OptionManager.Sort_DeckMode_Unit = i;
                        m_Object_Unit_SortCheck[i].SetActive(true);
                        SetSort();
                    }
                }
                else
                {
                    m_Object_Unit_SortCheck[i].SetActive(false);
                }
            }

            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(117, LanguageDefine.Type.Common);
        }

        m_Group_Sort_Hero.SetActive(false);
        m_Group_Sort_Unit.SetActive(false);
    }
    //--------------------------------------------------------------------------
    public void OnButton_Sort_5()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        // Same pattern with mode 4. Hero mode 4 is the HP sort with label 30, and unit mode 4 is
        // the attack sort with label 11.
        if (m_Object_HeroGrid.activeSelf)
        {
            for (int i = 0; i < m_Object_Hero_SortCheck.Length; i++)
            {
                if (i.Equals(4))
                {
                    if (OptionManager.Sort_DeckMode_Hero.Equals(i) == false)
                    {
                        OptionManager.Sort_DeckMode_Hero = i;
                        m_Object_Hero_SortCheck[i].SetActive(true);
                        SetSort();
                    }
                }
                else
                {
                    m_Object_Hero_SortCheck[i].SetActive(false);
                }
            }

            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(30, LanguageDefine.Type.Common);
        }
        else if (m_Object_UnitGrid.activeSelf)
        {
            for (int i = 0; i < m_Object_Unit_SortCheck.Length; i++)
            {
                if (i.Equals(4))
                {
                    if (OptionManager.Sort_DeckMode_Unit.Equals(i) == false)
                    {
                        OptionManager.Sort_DeckMode_Unit = i;
                        m_Object_Unit_SortCheck[i].SetActive(true);
                        SetSort();
                    }
                }
                else
                {
                    m_Object_Unit_SortCheck[i].SetActive(false);
                }
            }

            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(11, LanguageDefine.Type.Common);
        }

        m_Group_Sort_Hero.SetActive(false);
        m_Group_Sort_Unit.SetActive(false);
    }
    //--------------------------------------------------------------------------
    public void OnButton_Sort_6()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        if (m_Object_HeroGrid.activeSelf)
        {
            Debug.Log("큠ㄴㅍㄷ큠ㄴㅍㄷ");
            for (int i = 0; i < m_Object_Hero_SortCheck.Length; i++)
            {
                if (i.Equals(5))
                {
                    if (OptionManager.Sort_DeckMode_Hero.Equals(i) == false)
                    {
                        OptionManager.Sort_DeckMode_Hero = i;
                        m_Object_Hero_SortCheck[i].SetActive(true);
                        SetSort();
                    }
                }
                else
                {
                    m_Object_Hero_SortCheck[i].SetActive(false);
                }
            }

            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(30, LanguageDefine.Type.Common);
        }
        else if (m_Object_UnitGrid.activeSelf)
        {
            // Unit mode 5 is the HP sort, which uses the same label 30 as the hero HP sort.
            for (int i = 0; i < m_Object_Unit_SortCheck.Length; i++)
            {
                if (i.Equals(5))
                {
                    if (OptionManager.Sort_DeckMode_Unit.Equals(i) == false)
                    {
                        OptionManager.Sort_DeckMode_Unit = i;
                        m_Object_Unit_SortCheck[i].SetActive(true);
                        SetSort();
                    }
                }
                else
                {
                    m_Object_Unit_SortCheck[i].SetActive(false);
                }
            }

            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(30, LanguageDefine.Type.Common);
        }

        // Both popups are closed after any choice, whichever grid is active.
        m_Group_Sort_Hero.SetActive(false);
        m_Group_Sort_Unit.SetActive(false);
    }
    //--------------------------------------------------------------------------
    public void Onbutton_Sort_Close()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        // Closes both popups without changing the sort mode or rebuilding a grid.
        m_Group_Sort_Hero.SetActive(false);
        m_Group_Sort_Unit.SetActive(false);
    }
    //--------------------------------------------------------------------------
    public void OnButton_Help()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        // Opens UIPanel_Percent and, in its callback, shows help entry 9150002. Nothing is shown
        // when the callback gets a null panel.
        UI.SetVisiblePanel<UIPanel_Percent>(true, (UIPanel_Percent panel) =>
        {
            if (panel != null)
            {
                panel.ViewHelp(9150002);
            }
        });
    }
}

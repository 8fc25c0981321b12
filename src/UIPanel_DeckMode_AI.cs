/*
 * Runs a deck-building panel for an AI battle. The player fills a working deck (myDeck) with
 * heroes and units picked from reusable grids, chooses how each grid is sorted, and then enters
 * the battle for selected_code by paying a gold fee. Enabling the panel hides every grid and tab
 * and clears m_isInvalidateState; only OnInvalidate sets it again, and RefreshSetting then picks
 * where the deck comes from and opens the first tab. SetData_Hero, SetData_Unit and SetData_Crest
 * each rebuild one grid from DataManager lists after applying the sort options kept in
 * OptionManager, while the SetDeckEdit methods change myDeck and refresh both m_DeckInfo and the
 * grid. While the shared reseted flag is set, hero editing and the hero tab are locked and the
 * panel opens on units.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class UIPanel_DeckMode_AI : UI_Panel
{
    /// <summary>
    /// The three grid components are private and are filled in OnAwake from the matching
    /// m_Object_*Grid objects, so m_HeroGrid.gameObject and m_Object_HeroGrid refer to the same
    /// object; the tab code toggles through either one.
    /// </summary>
    private UIReuseGrid m_HeroGrid;

    private UIReuseGrid m_UnitGrid;

    private UIReuseGrid m_CrestGrid;

    public UIPanel m_ScrollView;

    public GameObject m_Object_HeroGrid;

    public GameObject m_Object_UnitGrid;

    public GameObject m_Object_CrestGrid;

    public GameObject m_Group_Sort_UP;

    public GameObject m_Group_Sort_Down;

    public GameObject m_Group_Sort_Hero;

    public GameObject m_Group_Sort_Unit;

    /// <summary>
    /// One checkmark object per hero sort option, indexed by the option number stored in
    /// OptionManager.Sort_DeckMode_Hero.
    /// </summary>
    public GameObject[] m_Object_Hero_SortCheck;

    /// <summary>
    /// One checkmark object per unit sort option, indexed by the option number stored in
    /// OptionManager.Sort_DeckMode_Unit.
    /// </summary>
    public GameObject[] m_Object_Unit_SortCheck;

    /// <summary>
    /// Tab highlight objects: index 0 is heroes, 1 is units and 2 is crests. The code indexes up to
    /// 2, so the array needs at least three entries, and the tab buttons read these objects, not
    /// the grids, to decide whether their tab is already open.
    /// </summary>
    public GameObject[] m_Button_Top;

    public Transform m_DeckInfo_Transform;

    public GameObject m_DeckInfo_Prefabs;

    public UI_DeckInfo m_DeckInfo;

    public UILabel m_Label_Sort;

    public UILabel m_Label_Fee;

    /// <summary>
    /// Stage code for the battle. SaveCurDeck stores it as the enemy stage code, and OnButton_Enter
    /// sends it with the battle request.
    /// </summary>
    public int selected_code;

    /// <summary>
    /// Gold cost last passed to SetFee. OnButton_Enter blocks entry while the player's gold is
    /// below it.
    /// </summary>
    private long fee;

    /// <summary>
    /// Working deck that every SetDeckEdit method changes and m_DeckInfo displays. RefreshSetting
    /// replaces it each time it gets past its guard.
    /// </summary>
    public RecvDeckInfo myDeck;

    public TweenScale m_TweenScale_BG;

    /// <summary>
    /// Cleared in OnEnable and set in OnInvalidate. While it is false, RefreshSetting and
    /// SetData_Hero do nothing, so the grids stay hidden until the panel has been invalidated.
    /// </summary>
    private bool m_isInvalidateState;

    /// <summary>
    /// Copy of m_RecvAibattleInfo.reseted, taken at the start of each RefreshSetting. While it is
    /// true, hero inserts, hero removals and the hero tab are refused.
    /// </summary>
    private bool reseted;

    /// <summary>
    /// Set by OnButton_SaveDeck and read by Recv_SaveDeck to choose the deck index passed on after
    /// a save.
    /// </summary>
    private bool m_SaveISNext;

    public bool GetReseted()
    {
        return reseted;
    }

    /// <summary>
    /// Registers the panel with the UI manager, sets the fade with zero values, and caches the grid
    /// components.
    /// </summary>
    protected override void OnAwake()
    {
        UI.AddPanel(this);
        EnableFade(0f, 0f);

        // Each grid component is looked up only while its field is still null, so a repeated awake
        // keeps the first lookup.
        if (m_HeroGrid == null)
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

    /// <summary>
    /// Marks the panel as ready to build, but it builds only while the panel is visible; while
    /// hidden, only the flag changes.
    /// </summary>
    protected override void OnInvalidate()
    {
        m_isInvalidateState = true;
        if (IsVisible())
        {
            RefreshSetting();
        }
    }

    /// <summary>
    /// Runs each time the panel object is activated. It first hides all grids and tab highlights so
    /// no stale tab stays lit, then clears the ready flag so nothing builds before OnInvalidate,
    /// requests an invalidate, and replays the background tween.
    /// </summary>
    private void OnEnable()
    {
        ResetSetting();
        m_isInvalidateState = false;
        Invalidate();
        StartAnimation();
    }

    /// <summary>
    /// The tween is re-enabled and rewound before it plays forward, so the background scales in
    /// from its start value even if an earlier opening left it finished.
    /// </summary>
    public void StartAnimation()
    {
        m_TweenScale_BG.enabled = true;
        m_TweenScale_BG.ResetToBeginning();
        m_TweenScale_BG.Play(true);
    }

    /// <summary>
    /// Hides the three grids and all three tab highlights. The tab buttons then see no tab as
    /// active, so the next tab press always rebuilds its grid.
    /// </summary>
    private void ResetSetting()
    {
        m_Object_HeroGrid.gameObject.SetActive(false);
        m_Object_UnitGrid.gameObject.SetActive(false);
        m_Object_CrestGrid.gameObject.SetActive(false);
        m_Button_Top[0].SetActive(false);
        m_Button_Top[1].SetActive(false);
        m_Button_Top[2].SetActive(false);
    }

    /// <summary>
    /// Stores a reference to the working deck and the stage code in DataManager and raises the
    /// retry flag. The next RefreshSetting takes this deck back instead of starting an empty one,
    /// and clears the flag.
    /// </summary>
    public void SaveCurDeck()
    {
        DataManager.Instance.m_RecvAibattleInfo.m_rDeck = myDeck;
        DataManager.Instance.m_PVPEnemyInfo.SetStageCode(selected_code);
        DataManager.Instance.m_RecvAibattleInfo.retry = true;
    }

    /// <summary>
    /// Keeps the fee for OnButton_Enter and shows it in the label. When gold is below the fee, the
    /// number is wrapped in NGUI color markup ending in [-]. For example, with 500 gold a fee of
    /// 800 gets the markup, while a fee of 300 shows as plain "300".
    /// </summary>
    public void SetFee(long fee)
    {
        this.fee = fee;
        if (DataManager.Instance.m_RecvUserData.m_nGold < fee)
        {
            m_Label_Fee.text = "[F93335FF]" + fee + "[-]";
        }
        else
        {
            m_Label_Fee.text = string.Empty + fee;
        }
    }

    /// <summary>
    /// Chooses the deck source and opens the first tab. Flag values: retry true takes the saved
    /// deck and consumes the flag; retry false with reseted true also takes the saved deck but
    /// leaves it in place; both false creates a new RecvDeckInfo(true). For example, after
    /// SaveCurDeck followed by a reopen, retry is true, so myDeck becomes the saved deck and retry
    /// turns false. A later refresh with reseted false then starts a fresh deck.
    /// </summary>
    private void RefreshSetting()
    {
        // reseted is read before the guard, so the lock stays current even when the build below is
        // skipped.
        reseted = DataManager.Instance.m_RecvAibattleInfo.reseted;

        if (!m_isInvalidateState)
        {
            return;
        }

        if (DataManager.Instance.m_RecvAibattleInfo.retry)
        {
            myDeck = DataManager.Instance.m_RecvAibattleInfo.m_rDeck;
            DataManager.Instance.m_RecvAibattleInfo.retry = false;
        }
        else if (reseted)
        {
            myDeck = DataManager.Instance.m_RecvAibattleInfo.m_rDeck;
        }
        else
        {
            myDeck = new RecvDeckInfo(true);
        }

        // With reseted set, the hero tab is locked, so the panel lights the unit tab and lists
        // units. Reset_Sort then syncs the sort marks and label, and m_DeckInfo shows the chosen
        // deck.
        if (reseted)
        {
            if (!m_Button_Top[1].activeSelf)
            {
                for (int i = 0; i < m_Button_Top.Length; i++)
                {
                    m_Button_Top[i].SetActive(i.Equals(1));
                }
                SetData_Unit(true, -1L);
            }


            SetData_Unit(true, -1L);
            Reset_Sort();
            m_DeckInfo.SetDeckInfo(myDeck);
        }
        else
        {
            // Without the lock, the panel opens on the hero tab.
            SetData_Hero(true, -1L);
            Reset_Sort();
            m_DeckInfo.SetDeckInfo(myDeck);
        }
    }

    /// <summary>
    /// Rebuilds whichever grid is visible, checked in the order hero, unit, crest, with the list
    /// reset and no item highlighted. The sort buttons call this after changing an OptionManager
    /// setting, so the new order takes effect at once.
    /// </summary>
    private void SetSort()
    {
        if (m_Object_HeroGrid.activeSelf)
        {
            SetData_Hero(true, -1L);
        }
        else if (m_Object_UnitGrid.activeSelf)
        {
            SetData_Unit(true, -1L);
        }
        else if (m_Object_CrestGrid.activeSelf)
        {
            SetData_Crest(-1L);
        }
    }

    /// <summary>
    /// Returns the deck index shown by m_DeckInfo, or 0 when there is no deck info component.
    /// </summary>
    public int GetViewDeckIndex()
    {
        int result = 0;
        if (m_DeckInfo != null)
        {
            result = m_DeckInfo.GetDeckIndex();
        }
        return result;
    }

    /// <summary>
    /// Redraws only the first visible grid, checked in the order hero, unit, crest, without
    /// rebuilding its items or re-sorting.
    /// </summary>
    public void RefreshList()
    {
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

    /// <summary>
    /// Builds the hero grid from DataManager's hero list in the current sort order. heroCode picks
    /// one hero to show as selected; the default -1 selects none unless a hero's code is -1.
    /// resetList is passed to every AddItem call.
    /// </summary>
    public void SetData_Hero(bool resetList, long heroCode = -1L)
    {
        // Refuses while heroes are locked or before the panel has been invalidated. In either case
        // the grid and tabs keep their current state.
        if (reseted)
        {
            return;
        }

        if (!m_isInvalidateState)
        {
            return;
        }
        // Lights only the hero tab and shows only the hero grid, so SetSort and RefreshList will
        // pick the hero grid next.
        m_Button_Top[0].SetActive(true);
        m_Button_Top[1].SetActive(false);
        m_Button_Top[2].SetActive(false);

        m_HeroGrid.gameObject.SetActive(true);
        m_UnitGrid.gameObject.SetActive(false);
        m_CrestGrid.gameObject.SetActive(false);
        // Marks heroes used by the working deck before the list is read, so the cells built below
        // can reflect deck membership.
        DataManager.Instance.m_RecvHeroData.CheckIsUse(myDeck);
        // Exactly one of the up and down indicators is shown. OnButton_Sort_UP and
        // OnButton_Sort_Down act only when their own indicator is the visible one.
        if (OptionManager.Sort_DeckMode_Hero_UP)
        {
            m_Group_Sort_UP.SetActive(true);
            m_Group_Sort_Down.SetActive(false);
        }
        else
        {
            m_Group_Sort_UP.SetActive(false);
            m_Group_Sort_Down.SetActive(true);
        }

        // Sort option 0 sorts by enchant, 1 by type, 2 by race, 3 by attack and 4 by HP. Any other
        // value sorts nothing, and the list stays in its previous order.
        if (OptionManager.Sort_DeckMode_Hero.Equals(0))
        {
            DataManager.Instance.m_RecvHeroData.SetSort_Enchant(OptionManager.Sort_DeckMode_Hero_UP, false, false);
        }
        else if (OptionManager.Sort_DeckMode_Hero.Equals(1))
        {
            DataManager.Instance.m_RecvHeroData.SetSort_Type(OptionManager.Sort_DeckMode_Hero_UP, false, false);
        }
        else if (OptionManager.Sort_DeckMode_Hero.Equals(2))
        {
            DataManager.Instance.m_RecvHeroData.SetSort_Race(OptionManager.Sort_DeckMode_Hero_UP, false, false);
        }
        else if (OptionManager.Sort_DeckMode_Hero.Equals(3))
        {
            DataManager.Instance.m_RecvHeroData.SetSort_Attack(OptionManager.Sort_DeckMode_Hero_UP, false, false);
        }
        else if (OptionManager.Sort_DeckMode_Hero.Equals(4))
        {
            DataManager.Instance.m_RecvHeroData.SetSort_HP(OptionManager.Sort_DeckMode_Hero_UP, false, false);
        }
        // The grid is cleared and then refilled in list order, so each item's index i matches its
        // position in the sorted DataManager list.
        m_HeroGrid.ClearItem();

        for (int i = 0; i < DataManager.Instance.m_RecvHeroData.GetListRecvHeroInfoCount(); i++)
        {
            RecvHeroInfo listRecvHeroInfo = DataManager.Instance.m_RecvHeroData.GetListRecvHeroInfo(i);

            // The sort option is also passed to each cell, which gives the cell the active mode.
            bool selectHero = listRecvHeroInfo.m_nCode.Equals(heroCode);
            UIListItem_HeroCellData item = new UIListItem_HeroCellData(i, listRecvHeroInfo, selectHero, OptionManager.Sort_DeckMode_Hero);
            m_HeroGrid.AddItem(item, resetList);
        }

        // Cell contents are pushed to the grid once, after every item has been added.
        m_HeroGrid.UpdateAllCellData();
    }

    /// <summary>
    /// Same flow as SetData_Hero, but for units. It has no reseted or ready-flag guard, so it
    /// builds even while heroes are locked. Sort options are 0 cost, 1 level, 2 type, 3 race, 4
    /// attack and 5 HP; other values leave the order unchanged.
    /// </summary>
    public void SetData_Unit(bool resetList, long unitCode = -1L)
    {
        m_Button_Top[0].SetActive(false);
        m_Button_Top[1].SetActive(true);
        m_Button_Top[2].SetActive(false);

        m_UnitGrid.gameObject.SetActive(true);
        m_HeroGrid.gameObject.SetActive(false);
        m_CrestGrid.gameObject.SetActive(false);
        DataManager.Instance.m_RecvUnitData.CheckIsUse(myDeck);

        if (OptionManager.Sort_DeckMode_Unit_UP)
        {
            m_Group_Sort_UP.SetActive(true);
            m_Group_Sort_Down.SetActive(false);
        }
        else
        {
            m_Group_Sort_UP.SetActive(false);
            m_Group_Sort_Down.SetActive(true);
        }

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
        m_UnitGrid.ClearItem();

        for (int i = 0; i < DataManager.Instance.m_RecvUnitData.GetListRecvUnitInfoCount(); i++)
        {
            RecvUnitInfo listRecvUnitInfo = DataManager.Instance.m_RecvUnitData.GetListRecvUnitInfo(i);

            bool selectUnit = listRecvUnitInfo.m_nCode.Equals(unitCode);
            UIListItem_UnitCellData item = new UIListItem_UnitCellData(i, listRecvUnitInfo, selectUnit, OptionManager.Sort_DeckMode_Unit);
            m_UnitGrid.AddItem(item, resetList);
        }

        m_UnitGrid.UpdateAllCellData();
    }

    /// <summary>
    /// Builds the crest grid without sorting. It does not touch the tab highlights or the sort
    /// indicators, and usage is checked without passing the working deck. crestCode selects a
    /// matching crest as in the hero grid.
    /// </summary>
    public void SetData_Crest(long crestCode = -1L)
    {
        m_CrestGrid.gameObject.SetActive(true);
        m_UnitGrid.gameObject.SetActive(false);
        m_HeroGrid.gameObject.SetActive(false);
        DataManager.Instance.m_RecvCrestData.CheckIsUse();
        m_CrestGrid.ClearItem();

        for (int i = 0; i < DataManager.Instance.m_RecvCrestData.GetListRecvCrestInfoCount(); i++)
        {
            RecvCrestInfo listRecvCrestInfo = DataManager.Instance.m_RecvCrestData.GetListRecvCrestInfo(i);

            bool selectCrest = listRecvCrestInfo.m_nCode.Equals(crestCode);
            UIListItem_CrestCellData item = new UIListItem_CrestCellData(i, listRecvCrestInfo, selectCrest);
            m_CrestGrid.AddItem(item);
        }

        m_CrestGrid.UpdateAllCellData();
    }

    public void RefreshDeckInfo(bool lastDeck)
    {
        m_DeckInfo.RefreshDeckInfo(myDeck);
    }

    /// <summary>
    /// Toggles a hero in the working deck and returns true only when the hero was placed into an
    /// empty slot. If the same hero code is already in the deck, its slot is cleared and the result
    /// is false. If another hero has the same base code, toast 20037 is shown and the result is
    /// false. If no slot holds 0, or there is no deck, toast 20018 is shown and the result is
    /// false.
    /// </summary>
    public bool SetDeckEdit_SlotInsert_Hero(RecvHeroInfo data)
    {
        if (reseted)
        {
            return false;
        }
        int deckIndex = 0;
        if (m_DeckInfo != null)
        {
            deckIndex = m_DeckInfo.GetDeckIndex();
        }
        bool possibleThis = true;
        bool changed = false;
        RecvDeckInfo recvDeckInfo = myDeck;
        if (recvDeckInfo != null)
        {
            // The first pass resolves each slot's table ID to hero info. Slots that resolve to
            // null, including empty 0 slots if the lookup returns null for them, are skipped here.
            for (int j = 0; j < recvDeckInfo.m_ListHeroTableID.Count; j++)
            {
                RecvHeroInfo recvHeroInfo = DataManager.Instance.m_RecvHeroData.GetRecvHeroInfo(recvDeckInfo.m_ListHeroTableID[j]);
                if (recvHeroInfo != null)
                {
                    // Clicking a hero already in the deck takes it out by writing 0 into its slot,
                    // and the hero display and grid are rebuilt right away.
                    if (recvHeroInfo.m_nCode.Equals(data.m_nCode))
                    {
                        changed = true;
                        possibleThis = false;
                        recvDeckInfo.SetChangeHeroTable(j, 0L);
                        if (m_DeckInfo != null)
                        {
                            m_DeckInfo.RefreshDeckInfo_Hero(myDeck);
                        }
                        SetData_Hero(false);
                        break;
                    }
                    // Two heroes with different codes but the same base code may not share a deck.
                    // Since this test runs per slot after the exact-code test, an exact match in
                    // an earlier slot wins over a base-code clash.
                    if (recvHeroInfo.GetData_BaseCode().Equals(data.GetData_BaseCode()))
                    {
                        changed = true;
                        possibleThis = false;
                        UI.OpenToastNotice(20037);//toast : 덱에 같은 종류의 동료는 편성하실 수 없습니다.
                        break;
                    }
                }
            }
            // Only when the first pass changed nothing does the hero go into the first slot
            // holding 0. For example, slots [7, 0, 0] become [7, code, 0].
            if (!changed)
            {
                for (int j = 0; j < recvDeckInfo.m_ListHeroTableID.Count; j++)
                {
                    if (recvDeckInfo.m_ListHeroTableID[j].Equals(0L))
                    {
                        possibleThis = false;
                        recvDeckInfo.SetChangeHeroTable(j, data.m_nCode);
                        if (m_DeckInfo != null)
                        {
                            m_DeckInfo.RefreshDeckInfo_Hero(myDeck);
                        }
                        break;
                    }
                }
            }
        }
        // The grid is rebuilt without resetting the list, so in-use marks follow the new deck.
        // possibleThis stays true only when no slot took the hero and no clash or removal
        // happened.
        SetData_Hero(false);
        if (possibleThis)
        {
            UI.OpenToastNotice(20018);//toast : 동료를 최대 3명까지 편성 할 수 있습니다.
        }
        return !possibleThis && !changed;
    }

    /// <summary>
    /// Removes a hero from the deck by code. It switches to the hero tab first if another tab is
    /// showing, clears only the first slot holding that code, and returns true whenever heroes are
    /// not locked, even if the code was not found.
    /// </summary>
    public bool SetDeckEdit_SlotPut_Hero(RecvHeroInfo data)
    {
        if (reseted)
        {
            return false;
        }

        if (!m_Object_HeroGrid.activeSelf)
        {
            OnButton_Hero();
        }
        int deckIndex = 0;
        if (m_DeckInfo != null)
        {
            deckIndex = m_DeckInfo.GetDeckIndex();
        }
        RecvDeckInfo recvDeckInfo = myDeck;
        if (recvDeckInfo != null)
        {
            for (int j = 0; j < recvDeckInfo.m_ListHeroTableID.Count; j++)
            {
                if (recvDeckInfo.m_ListHeroTableID[j].Equals(data.m_nCode))
                {
                    recvDeckInfo.SetChangeHeroTable(j, 0L);
                    break;
                }
            }
        }
        if (m_DeckInfo != null)
        {
            m_DeckInfo.RefreshDeckInfo_Hero(myDeck);
        }

        SetData_Hero(false);
        return true;
    }

    /// <summary>
    /// Toggles a unit. If the unit code is already in the deck, it is removed through
    /// SetDeckEdit_SlotPut_Unit; otherwise a new entry built from the code and 1 is added, but only
    /// while the current count is below the slot count from CommonInfo. When the deck is full,
    /// toast 20019 is shown and nothing is refreshed. A null working deck does nothing at all.
    /// </summary>
    public void SetDeckEdit_SlotInsert_Unit(RecvUnitInfo data)
    {
        int deckIndex = 0;
        if (m_DeckInfo != null)
        {
            deckIndex = m_DeckInfo.GetDeckIndex();
        }
        RecvDeckInfo recvDeckInfo = myDeck;
        if (recvDeckInfo != null)
        {
            long unitCode = data.m_nCode;
            bool alreadySet = false;
            for (int j = 0; j < recvDeckInfo.m_ListUnitInfo.Count; j++)
            {
                if (recvDeckInfo.m_ListUnitInfo[j].unitCode.Equals(unitCode))
                {
                    alreadySet = true;
                    // The removal path needs the unit's info from DataManager. If the lookup
                    // returns null, the unit stays in the deck, although the display is still
                    // refreshed below.
                    RecvUnitInfo recvUnitInfo = DataManager.Instance.m_RecvUnitData.GetRecvUnitInfo(unitCode);
                    if (recvUnitInfo != null)
                    {
                        SetDeckEdit_SlotPut_Unit(j, recvUnitInfo);
                    }
                    break;
                }
            }
            if (!alreadySet)
            {
                if (recvDeckInfo.GetCurrentUnitCount() < CommonDefine.CommonInfo.GetDeckUnitSlotCount())
                {
                    recvDeckInfo.AddUnit(new DeckUnitInfo(unitCode, 1L));
                }
                else
                {
                    UI.OpenToastNotice(20019);
                    return;
                }
            }
            // Refreshes the unit part of the deck display and the unit grid without resetting its
            // list, so in-use marks match the new deck.
            if (m_DeckInfo != null)
            {
                m_DeckInfo.RefreshDeckInfo_Unit(myDeck);
            }
            SetData_Unit(false);
        }
    }

    /// <summary>
    /// Clears every entry in the working deck whose unit code matches by writing zeros into it; the
    /// entry itself stays in the list. It switches to the unit tab first if needed, and refreshes
    /// the unit display and the visible grid only when something was cleared. It returns whether
    /// any entry matched.
    /// </summary>
    public bool SetDeckEdit_SlotPut_Unit(int index, RecvUnitInfo data)
    {
        if (!m_Object_UnitGrid.activeSelf)
        {
            OnButton_Unit();
        }
        int deckIndex = 0;
        if (m_DeckInfo != null)
        {
            deckIndex = m_DeckInfo.GetDeckIndex();
        }
        //덱 내에서 해당 유닛을 지운다.
        RecvDeckInfo recvDeckInfo = myDeck;
        bool succeed = false;
        for (int j = 0; j < recvDeckInfo.m_ListUnitInfo.Count; j++)
        {
            if (recvDeckInfo.m_ListUnitInfo[j].unitCode.Equals(data.m_nCode))
            {
                recvDeckInfo.m_ListUnitInfo[j].SetData(0L, 0L);
                succeed = true;
            }
        }
        if (succeed)
        {
            if (m_DeckInfo != null)
            {
                m_DeckInfo.RefreshDeckInfo_Unit(myDeck);
            }
            SetSort();
        }
        return succeed;
    }

    /// <summary>
    /// Rebuilds the crest grid when a working deck exists, then opens a confirmation message box
    /// under title text 10000. It returns the crestEmpty flag.
    /// </summary>
    public bool SetDeckEdit_SlotInsert_Crest(RecvCrestInfo data)
    {
        int deckIndex = 0;
        if (m_DeckInfo != null)
        {
            deckIndex = m_DeckInfo.GetDeckIndex();
        }
        RecvDeckInfo recvDeckInfo = myDeck;
        bool possibleThis = true;
        bool crestEmpty = false;
        if (recvDeckInfo != null)
        {
            SetData_Crest(-1L);
        }
        if (possibleThis)
        {
            if (crestEmpty)
            {
                UI.OpenMessageBox(10000, 20021, true, false, null); // 확인 메세지[크레스트가 배치되지 않았습니다. 크레스트 없이 덱을 구성하시겠습니까?]
            }
            else
            {
                UI.OpenMessageBox(10000, 20022, true, false, null); // 확인 메세지[덱을 성장시킬 수 있는 크레스트가 존재하지 않습니다.]
            }
        }
        else
        {
            WebPacketManager.Instance.Send_Packet_SaveCrest(recvDeckInfo);
        }
        return crestEmpty;
    }

    /// <summary>
    /// Shows the crest tab if it is hidden, redraws the crest part of the deck display and the
    /// crest cells, and then sends the working deck to the server in a crest-save packet.
    /// </summary>
    public void SetDeckEdit_SlotPut_Crest(RecvCrestInfo data)
    {
        if (!m_Object_CrestGrid.activeSelf)
        {
            OnButton_Crest();
        }
        int index = 0;
        if (m_DeckInfo != null)
        {
            index = m_DeckInfo.GetDeckIndex();
        }
        RecvDeckInfo recvDeckInfo = myDeck;
        if (m_DeckInfo != null)
        {
            m_DeckInfo.RefreshDeckInfo_Crest(myDeck);
        }
        m_CrestGrid.UpdateAllCellData();
        WebPacketManager.Instance.Send_Packet_SaveCrest(recvDeckInfo);
    }

    /// <summary>
    /// Hero tab button. The touch sound plays before the reseted check, so a tap on the locked tab
    /// still sounds. The grid is rebuilt only when the hero tab is not already lit; Reset_Sort
    /// always runs.
    /// </summary>
    public void OnButton_Hero()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        if (reseted)
        {
            return;
        }

        if (!m_Button_Top[0].activeSelf)
        {
            for (int i = 0; i < m_Button_Top.Length; i++)
            {
                m_Button_Top[i].SetActive(i.Equals(0));
            }
            SetData_Hero(true, -1L);
        }
        Reset_Sort();
    }

    /// <summary>
    /// Unit tab button. It has no reseted lock, and otherwise works like OnButton_Hero.
    /// </summary>
    public void OnButton_Unit()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        if (!m_Button_Top[1].activeSelf)
        {
            for (int i = 0; i < m_Button_Top.Length; i++)
            {
                m_Button_Top[i].SetActive(i.Equals(1));
            }
            SetData_Unit(true, -1L);
        }
        Reset_Sort();
    }

    /// <summary>
    /// Crest tab button. It lights the crest tab and rebuilds the crest grid on every press, with
    /// no check for whether the tab is already open.
    /// </summary>
    public void OnButton_Crest()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        for (int i = 0; i < m_Button_Top.Length; i++)
        {
            m_Button_Top[i].SetActive(i.Equals(2));
        }
        SetData_Crest(-1L);
    }

    /// <summary>
    /// Saves the deck that m_DeckInfo points at in DataManager's deck list, not the working deck.
    /// During a tutorial, or while the PVP matching panel is visible, it just closes this panel.
    /// </summary>
    public void OnButton_Save()
    {
        if (TutorialManager.Get() != null && TutorialManager.Get().isPlay())
        {
            OnButtonClose();
            return;
        }

        if (UI.IsVisiblePanel<UIPanel_PVPBattleMatching>())
        {
            OnButtonClose();
            return;
        }

        int deckNum = 0;

        // Any deck with an empty hero slot (0) blocks the save. The break leaves only the inner
        // loop, so the outer loop keeps scanning and the message names the last such deck. For
        // example, if decks with IDs 1 and 3 both have an empty slot, deckNum ends as 3.
        for (int i = 0; i < DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfoCount(); i++)
        {
            for (int j = 0; j < DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(i).m_ListHeroTableID.Count; j++)
            {
                if (DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(i).m_ListHeroTableID[j].Equals(0L))
                {
                    deckNum = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(i).m_nDeckID;
                    break;
                }
            }
        }

        // The deck ID is formatted into localized text 20040, and the save stops.
        if (!deckNum.Equals(0))
        {
            UI.OpenMessageBox(10000,string.Format(LocalizationManager.Instance.GetTextValue(20040), deckNum),true, true);
            return;
        }

        // Next, any deck with no unit entries blocks the save. Here the break leaves the outer
        // loop, so the first such deck is reported with text 20087. deckNum is still 0 at this
        // point, since the previous check returned otherwise.
        for (int i = 0; i < DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfoCount(); i++)
        {
            if (DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(i).m_ListUnitInfo.Count <= 0)
            {
                deckNum = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(i).m_nDeckID;
                break;
            }
        }

        if (!deckNum.Equals(0))
        {
            UI.OpenMessageBox(10000, string.Format(LocalizationManager.Instance.GetTextValue(20087), deckNum), true, false);
            return;
        }

        int deckIndex = 0;
        if (m_DeckInfo != null)
        {
            deckIndex = m_DeckInfo.GetDeckIndex();
        }
        RecvDeckInfo recvDeckInfo = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(deckIndex);
        if (recvDeckInfo != null)
        {
            // The name typed in m_DeckInfo is copied into the deck before the set-deck packet is
            // sent.
            recvDeckInfo.SetDeckName(m_DeckInfo.GetData_DeckName());
            WebPacketManager.Instance.Send_Packet_SetDeck(recvDeckInfo);
        }
    }

    /// <summary>
    /// Same validation as OnButton_Save, but it sends a save-deck packet for the given index and
    /// closes nothing.
    /// </summary>
    public void OnButton_SaveDeck(int deckIndex, bool isNext)
    {
        // isNext is stored before the tutorial check, so Recv_SaveDeck sees it even when this call
        // returns early.
        m_SaveISNext = isNext;
        if (TutorialManager.Get() != null && TutorialManager.Get().isPlay())
        {
            return;
        }

        int deckNum = 0;
        for (int i = 0; i < DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfoCount(); i++)
        {
            for (int j = 0; j < DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(i).m_ListHeroTableID.Count; j++)
            {
                if (DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(i).m_ListHeroTableID[j].Equals(0L))
                {
                    deckNum = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(i).m_nDeckID;
                    break;
                }
            }
        }

        if (!deckNum.Equals(0))
        {
            UI.OpenMessageBox(10000, string.Format(LocalizationManager.Instance.GetTextValue(20040), deckNum), true, true);
            return;
        }

        for (int i = 0; i < DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfoCount(); i++)
        {
            if (DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(i).m_ListUnitInfo.Count <= 0)
            {
                deckNum = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(i).m_nDeckID;
                break;
            }
        }

        if (!deckNum.Equals(0))
        {
            UI.OpenMessageBox(10000, string.Format(LocalizationManager.Instance.GetTextValue(20087), deckNum), true, false);
            return;
        }

        // The deck at deckIndex is looked up in DataManager's list. A null result sends nothing.
        RecvDeckInfo recvDeckInfo = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(deckIndex);
        if (recvDeckInfo != null)
        {
            WebPacketManager.Instance.Send_Packet_SaveDeck(recvDeckInfo);
        }
    }
    /// <summary>
    /// Passes an index to m_DeckInfo.SaveAfterDeckInfo. The index is deckIndex as given when the
    /// last OnButton_SaveDeck had isNext true, and deckIndex minus 2 otherwise. For example, with
    /// deckIndex 5 it passes 5 or 3.
    /// </summary>
    public void Recv_SaveDeck(int deckIndex)
    {
        if (m_SaveISNext)
        {
            m_DeckInfo.SaveAfterDeckInfo(deckIndex);
        }
        else
        {
            m_DeckInfo.SaveAfterDeckInfo(deckIndex - 2);
        }
    }

    /// <summary>
    /// Plays the cancel sound, shows the main UI panel and then hides this one.
    /// </summary>
    public override void OnButtonClose()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Cancel);

        UI.SetVisiblePanel<UIPanel_MainUI>(true, null);
        SetVisible(false);
    }

    /// <summary>
    /// Acts only while the up indicator is visible. It sets the visible grid's direction flag to
    /// false and rebuilds. With the crest grid visible, no flag changes but SetSort still rebuilds
    /// the crest grid.
    /// </summary>
    public void OnButton_Sort_UP()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        if (m_Group_Sort_UP.activeSelf)
        {
            if (m_Object_HeroGrid.activeSelf)
            {
                OptionManager.Sort_DeckMode_Hero_UP = false;
            }
            else if (m_Object_UnitGrid.activeSelf)
            {
                OptionManager.Sort_DeckMode_Unit_UP = false;
            }
            SetSort();
        }
    }

    /// <summary>
    /// Mirror of OnButton_Sort_UP. It acts only while the down indicator is visible, sets the
    /// visible grid's direction flag to true, and rebuilds.
    /// </summary>
    public void OnButton_Sort_Down()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        if (m_Group_Sort_Down.activeSelf)
        {
            if (m_Object_HeroGrid.activeSelf)
            {
                OptionManager.Sort_DeckMode_Hero_UP = true;
            }
            else if (m_Object_UnitGrid.activeSelf)
            {
                OptionManager.Sort_DeckMode_Unit_UP = true;
            }
            SetSort();
        }
    }

    /// <summary>
    /// Closes both sort popups, checks only the mark for the stored sort option, and sets the
    /// label. SetSort runs when a checkmark index matches the option, so a valid option rebuilds
    /// the grid once more. With the crest grid visible, nothing happens.
    /// </summary>
    private void Reset_Sort()
    {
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
            // Hero options map to label texts 0→112, 1→110, 2→117, 3→11 and 4→30. Any other value
            // keeps the previous label.
            if (OptionManager.Sort_DeckMode_Hero.Equals(0))
            {
                m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(112);
            }
            else if (OptionManager.Sort_DeckMode_Hero.Equals(1))
            {
                m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(110);
            }
            else if (OptionManager.Sort_DeckMode_Hero.Equals(2))
            {
                m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(117);
            }
            else if (OptionManager.Sort_DeckMode_Hero.Equals(3))
            {
                m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(11);
            }
            else if (OptionManager.Sort_DeckMode_Hero.Equals(4))
            {
                m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(30);
            }
        }
        else if (m_Object_UnitGrid.activeSelf)
        {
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
            // Unit options map to 0→114, 1→113, 2→110, 3→117, 4→11 and 5→30. Type, race, attack
            // and HP use the same texts as their hero counterparts.
            if (OptionManager.Sort_DeckMode_Unit.Equals(0))
            {
                m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(114);
            }
            else if (OptionManager.Sort_DeckMode_Unit.Equals(1))
            {
                m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(113);
            }
            else if (OptionManager.Sort_DeckMode_Unit.Equals(2))
            {
                m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(110);
            }
            else if (OptionManager.Sort_DeckMode_Unit.Equals(3))
            {
                m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(117);
            }
            else if (OptionManager.Sort_DeckMode_Unit.Equals(4))
            {
                m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(11);
            }
            else if (OptionManager.Sort_DeckMode_Unit.Equals(5))
            {
                m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(30);
            }
        }
    }

    /// <summary>
    /// Toggles the sort popup for the visible grid. Opening the popup also re-syncs the checkmarks
    /// and label from OptionManager, but does not re-sort. Opening one popup always closes the
    /// other.
    /// </summary>
    public void OnButton_Sort()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        if (m_Object_HeroGrid.activeSelf)
        {
            if (m_Group_Sort_Hero.activeSelf)
            {
                m_Group_Sort_Hero.SetActive(false);
                m_Group_Sort_Unit.SetActive(false);
            }
            else
            {
                m_Group_Sort_Hero.SetActive(true);
                m_Group_Sort_Unit.SetActive(false);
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
                {
                    m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(112);
                }
                else if (OptionManager.Sort_DeckMode_Hero.Equals(1))
                {
                    m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(110);
                }
                else if (OptionManager.Sort_DeckMode_Hero.Equals(2))
                {
                    m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(117);
                }
                else if (OptionManager.Sort_DeckMode_Hero.Equals(3))
                {
                    m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(11);
                }
                else if (OptionManager.Sort_DeckMode_Hero.Equals(4))
                {
                    m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(30);
                }
            }
        }
        else if (m_Object_UnitGrid.activeSelf)
        {
            if (m_Group_Sort_Unit.activeSelf)
            {
                m_Group_Sort_Hero.SetActive(false);
                m_Group_Sort_Unit.SetActive(false);
            }
            else
            {
                m_Group_Sort_Hero.SetActive(false);
                m_Group_Sort_Unit.SetActive(true);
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
                {
                    m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(114);
                }
                else if (OptionManager.Sort_DeckMode_Unit.Equals(1))
                {
                    m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(113);
                }
                else if (OptionManager.Sort_DeckMode_Unit.Equals(2))
                {
                    m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(110);
                }
                else if (OptionManager.Sort_DeckMode_Unit.Equals(3))
                {
                    m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(117);
                }
                else if (OptionManager.Sort_DeckMode_Unit.Equals(4))
                {
                    m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(11);
                }
                else if (OptionManager.Sort_DeckMode_Unit.Equals(5))
                {
                    m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(30);
                }
            }
        }
    }

    /// <summary>
    /// Picks sort option 0 for the visible grid. The grid is rebuilt only if the option actually
    /// changes, while the label is set and both popups close on every press. The other marks are
    /// cleared even when the option was already selected.
    /// </summary>
    public void OnButton_Sort_1()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        if (m_Object_HeroGrid.activeSelf)
        {
            for (int i = 0; i < m_Object_Hero_SortCheck.Length; i++)
            {
                if (i.Equals(0))
                {
                    // Setting OptionManager before SetSort matters, because SetData_Hero and
                    // SetData_Unit read the option from there.
                    if (!OptionManager.Sort_DeckMode_Hero.Equals(i))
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
            // The hero label for option 0 is text 112; the unit branch below uses text 114 for its
            // option 0.
            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(112);
        }
        else if (m_Object_UnitGrid.activeSelf)
        {
            for (int i = 0; i < m_Object_Unit_SortCheck.Length; i++)
            {
                if (i.Equals(0))
                {
                    if (!OptionManager.Sort_DeckMode_Unit.Equals(i))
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
            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(114);
        }
        m_Group_Sort_Hero.SetActive(false);
        m_Group_Sort_Unit.SetActive(false);
    }

    /// <summary>
    /// Picks sort option 1, in the same way as OnButton_Sort_1. Labels are 110 for heroes and 113
    /// for units.
    /// </summary>
    public void OnButton_Sort_2()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        if (m_Object_HeroGrid.activeSelf)
        {
            for (int i = 0; i < m_Object_Hero_SortCheck.Length; i++)
            {
                if (i.Equals(1))
                {
                    if (!OptionManager.Sort_DeckMode_Hero.Equals(i))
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
            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(110);
        }
        else if (m_Object_UnitGrid.activeSelf)
        {
            for (int i = 0; i < m_Object_Unit_SortCheck.Length; i++)
            {
                if (i.Equals(1))
                {
                    if (!OptionManager.Sort_DeckMode_Unit.Equals(i))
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
            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(113);
        }
        m_Group_Sort_Hero.SetActive(false);
        m_Group_Sort_Unit.SetActive(false);
    }

    /// <summary>
    /// Picks sort option 2, in the same way as OnButton_Sort_1. Labels are 117 for heroes and 110
    /// for units.
    /// </summary>
    public void OnButton_Sort_3()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        if (m_Object_HeroGrid.activeSelf)
        {
            for (int i = 0; i < m_Object_Hero_SortCheck.Length; i++)
            {
                if (i.Equals(2))
                {
                    if (!OptionManager.Sort_DeckMode_Hero.Equals(i))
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
            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(117);
        }
        else if (m_Object_UnitGrid.activeSelf)
        {
            for (int i = 0; i < m_Object_Unit_SortCheck.Length; i++)
            {
                if (i.Equals(2))
                {
                    if (!OptionManager.Sort_DeckMode_Unit.Equals(i))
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
            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(110);
        }
        m_Group_Sort_Hero.SetActive(false);
        m_Group_Sort_Unit.SetActive(false);
    }

    /// <summary>
    /// Picks sort option 3, in the same way as OnButton_Sort_1. Labels are 11 for heroes and 117
    /// for units.
    /// </summary>
    public void OnButton_Sort_4()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        if (m_Object_HeroGrid.activeSelf)
        {
            for (int i = 0; i < m_Object_Hero_SortCheck.Length; i++)
            {
                if (i.Equals(3))
                {
                    if (!OptionManager.Sort_DeckMode_Hero.Equals(i))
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
            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(11);
        }
        else if (m_Object_UnitGrid.activeSelf)
        {
            for (int i = 0; i < m_Object_Unit_SortCheck.Length; i++)
            {
                if (i.Equals(3))
                {
                    if (!OptionManager.Sort_DeckMode_Unit.Equals(i))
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
            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(117);
        }
        m_Group_Sort_Hero.SetActive(false);
        m_Group_Sort_Unit.SetActive(false);
    }

    /// <summary>
    /// Picks sort option 4, in the same way as OnButton_Sort_1. Labels are 30 for heroes and 11 for
    /// units.
    /// </summary>
    public void OnButton_Sort_5()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        if (m_Object_HeroGrid.activeSelf)
        {
            for (int i = 0; i < m_Object_Hero_SortCheck.Length; i++)
            {
                if (i.Equals(4))
                {
                    if (!OptionManager.Sort_DeckMode_Hero.Equals(i))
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
            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(30);
        }
        else if (m_Object_UnitGrid.activeSelf)
        {
            for (int i = 0; i < m_Object_Unit_SortCheck.Length; i++)
            {
                if (i.Equals(4))
                {
                    if (!OptionManager.Sort_DeckMode_Unit.Equals(i))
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
            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(11);
        }
        m_Group_Sort_Hero.SetActive(false);
        m_Group_Sort_Unit.SetActive(false);
    }

    /// <summary>
    /// Picks sort option 5 in the same way. The label is set to text 30 in both branches.
    /// </summary>
    public void OnButton_Sort_6()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        if (m_Object_HeroGrid.activeSelf)
        {
            Debug.Log("ㅇㅇㅇ");
            for (int i = 0; i < m_Object_Hero_SortCheck.Length; i++)
            {
                if (i.Equals(5))
                {
                    if (!OptionManager.Sort_DeckMode_Hero.Equals(i))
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
            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(30);
        }
        else if (m_Object_UnitGrid.activeSelf)
        {
            for (int i = 0; i < m_Object_Unit_SortCheck.Length; i++)
            {
                if (i.Equals(5))
                {
                    if (!OptionManager.Sort_DeckMode_Unit.Equals(i))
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
            m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(30);
        }
        m_Group_Sort_Hero.SetActive(false);
        m_Group_Sort_Unit.SetActive(false);
    }

    /// <summary>
    /// Closes both sort popups without changing any sort setting.
    /// </summary>
    public void Onbutton_Sort_Close()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        m_Group_Sort_Hero.SetActive(false);
        m_Group_Sort_Unit.SetActive(false);

    }
    /// <summary>
    /// Opens the help panel and, once it is available, asks it to show help entry 9150002. The
    /// callback checks for a null panel first.
    /// </summary>
    public void OnButton_Help()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        UI.SetVisiblePanel<UIPanel_Percent>(true, delegate (UIPanel_Percent panel)
        {
            if (panel != null)
            {
                panel.ViewHelp(9150002L);// 나만의 덱을 편성하고 가진 덱으로 대전할 수 있다.
            }
        });
    }

    /// <summary>
    /// Checks run in order and each failure shows its own toast and stops. Gold below the fee shows
    /// 2323; an empty hero slot among the first three shows 2306; no units shows 2307. Only then
    /// are the used hero codes stored in the AI battle deck data and the battle request sent with
    /// selected_code.
    /// </summary>
    public void OnButton_Enter()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

        if (DataManager.Instance.m_RecvUserData.m_nGold < fee)
        {
            UI.OpenToastNotice(2323);
            return;
        }

        Debug.Log("Let me in");
        // Exactly the first three hero slots are checked, so m_ListHeroTableID must hold at least
        // three entries.
        for (int i = 0; i < 3; i++)
        {
            if (myDeck.m_ListHeroTableID[i] == 0)
            {
                UI.OpenToastNotice(2306);
                return;
            }
        }
        if (myDeck.GetCurrentUnitCount() == 0)
        {
            UI.OpenToastNotice(2307);
            return;
        }

        DataManager.Instance.m_AiBattle_DeckData.SetUseHeroCode(myDeck.GetUseHeroCode());
        WebPacketManager.Instance.Send_Packet_AiBattle(selected_code, myDeck.GetUseHeroCode());
    }

    /// <summary>
    /// Plays the cancel sound and hides this panel; unlike OnButtonClose, it does not show the main
    /// UI panel.
    /// </summary>
    public void OnButton_Close()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Cancel);
        SetVisible(false);
    }
}

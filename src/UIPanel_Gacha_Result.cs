/*
 * Each SetData variant first calls Begin, which stops any running reveal and clears the previous
 * cells and flags. It then queues one closure per reward, in display order, and calls Show to
 * start the Reveal coroutine. Reveal clones the prefab into the grid for each queued reward and
 * fills the clone with it. ViewItemSkip and Reveal share m_Step and m_bSkip. Because of this, one
 * button press either hurries the current reveal or, once it has finished, hides the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the rewards it is given, one cell each, revealed one after another. Currencies are shown
/// as items with their fee codes (101 gold, 102 elixir, 103 diamond, 104 honor, 105 essence).
/// ViewItemSkip shows the rest at once, or closes the panel once everything is shown.
/// </summary>
public class UIPanel_Gacha_Result : UI_Panel
{
    public UIGrid m_Grid;
    public UIListItem_Item m_Item_Prefab;
    public GameObject m_Group_Button;

    /// <summary>
    /// Each closure fills a given cell, so a cell is created only when its turn in the reveal
    /// comes. The order of the Add calls is the order shown.
    /// </summary>
    private List<Action<UIListItem_Item>> m_List_Reward = new List<Action<UIListItem_Item>>();
    private List<UIListItem_Item> m_List_Cell = new List<UIListItem_Item>();
    private bool m_bGacha = false;
    private bool m_bFreeGacha = false;
    private bool m_bSkip = false;
    /// <summary>
    /// This is the count of cells already created. ViewItemSkip compares it with the reward count
    /// to tell whether the reveal is still running.
    /// </summary>
    private int m_Step = 0;
    private RecvHeroInfo m_MadeHero = null;

    protected override void OnAwake()
    {
        UI.AddPanel(this);
        EnableFade(0.2f, 0.0f);
    }

    public void SetData(List<ItemInfo> list, bool gacha = false, bool freeGacha = false, bool cash = false)
    {
        Begin(gacha, freeGacha);
        for (int i = 0; i < list.Count; i++)
            AddItem(list[i]);
        Show();
    }

    public void SetData(List<EquipInfo> list, bool gacha = false, bool freeGacha = false, bool cash = false)
    {
        Begin(gacha, freeGacha);
        for (int i = 0; i < list.Count; i++)
            AddEquip(list[i]);
        Show();
    }

    public void SetData(List<HeroInfo> list, bool gacha = false)
    {
        Begin(gacha, false);
        for (int i = 0; i < list.Count; i++)
            AddHero(list[i]);
        Show();
    }

    public void SetData(List<int> unitList, bool gacha = false)
    {
        Begin(gacha, false);
        for (int i = 0; i < unitList.Count; i++)
            AddUnit(unitList[i]);
        Show();
    }

    /// <summary>
    /// Currencies come first: gold, diamond, essence, then honor. Zero amounts get no cell.
    /// </summary>
    public void SetData_Mission_Recv(int gold, int diamond, int essence, int honor, List<EquipInfo> equipList, List<ItemInfo> itemList, List<int> unitList)
    {
        Begin(false, false);
        AddCurrency(101, gold);
        AddCurrency(103, diamond);
        AddCurrency(105, essence);
        AddCurrency(104, honor);
        for (int i = 0; i < equipList.Count; i++)
            AddEquip(equipList[i]);
        for (int i = 0; i < itemList.Count; i++)
            AddItem(itemList[i]);
        for (int i = 0; i < unitList.Count; i++)
            AddUnit(unitList[i]);
        Show();
    }

    public void SetData_Mail_Recv(int gold, int elixir, int diamond, int essence, int honor, List<EquipInfo> equipList, List<ItemInfo> itemList, HeroInfo hero)
    {
        Begin(false, false);
        AddCurrency(101, gold);
        AddCurrency(102, elixir);
        AddCurrency(103, diamond);
        AddCurrency(105, essence);
        AddCurrency(104, honor);
        for (int i = 0; i < equipList.Count; i++)
            AddEquip(equipList[i]);
        for (int i = 0; i < itemList.Count; i++)
            AddItem(itemList[i]);
        // A hero code above 0 marks the reply as carrying a hero.
        if (hero.c > 0)
            AddHero(hero);
        Show();
    }

    public void SetData_Explore_Recv(int gold, int diamond, int essence, int honor, List<EquipInfo> equipList)
    {
        Begin(false, false);
        AddCurrency(101, gold);
        AddCurrency(103, diamond);
        AddCurrency(105, essence);
        AddCurrency(104, honor);
        for (int i = 0; i < equipList.Count; i++)
            AddEquip(equipList[i]);
        Show();
    }

    public void SetData_SupplyComplete(HeroInfo hero, List<EquipInfo> equipList, List<ItemInfo> itemList)
    {
        Begin(false, false);
        if (hero.c > 0)
            AddHero(hero);
        for (int i = 0; i < equipList.Count; i++)
            AddEquip(equipList[i]);
        // The reply's items set the counts too, so they hold the fast tickets (203) a finish-early
        // spent, with their new total; those are no reward.
        for (int i = 0; i < itemList.Count; i++)
            if (itemList[i].c != 203)
                AddItem(itemList[i]);
        Show();
    }

    public void SetData_HeroMake(HeroInfo hero)
    {
        Begin(false, false);
        AddHero(hero);
        Show();
        // This is set after Begin, because Begin resets m_MadeHero to null. The lookup uses the
        // reply's code in RecvHeroData.
        m_MadeHero = DataManager.Instance.m_RecvHeroData.GetRecvHeroInfo(hero.c);
    }

    public void SetEnchantHeroInfo(RecvHeroInfo heroInfo)
    {
        HeroInfo hero = new HeroInfo();
        // Only the code is copied, and that is all the hero cell is given.
        hero.c = heroInfo.m_nCode;

        Begin(false, false);
        AddHero(hero);
        Show();
    }

    public void SetUpgradeUnitInfo(long oldUnit, long newUnit)
    {
        Begin(false, false);
        AddUnit((int)newUnit);
        Show();
    }

    public void ViewItemSkip()
    {
        // While cells remain, this only sets the flag. Reveal then stops waiting, and the later
        // cells receive the skip flag. A second press after the last cell has appeared hides the
        // panel.
        if (m_Step < m_List_Reward.Count)
        {
            m_bSkip = true;
        }
        else
        {
            SetVisible(false);
            // A made hero's result stands in for hero management, which the make hid: it comes back on
            // that hero, as UIPanel_HeroEnchant.OnButton_Close brings it back.
            if (m_MadeHero != null)
                UI.SetVisiblePanel<UIPanel_HeroManage>(true, panel => { panel.SetReload(true); panel.SetHeroInfo(m_MadeHero, false, false); });
        }
    }

    private void Begin(bool gacha, bool freeGacha)
    {
        // A reveal still running from the previous call must stop before the lists are cleared, or
        // it would keep adding cells to the new result.
        StopAllCoroutines();

        for (int i = 0; i < m_List_Cell.Count; i++)
            Destroy(m_List_Cell[i].gameObject);

        m_List_Cell.Clear();
        m_List_Reward.Clear();
        // The prefab stays inactive as a template. Reveal activates each clone.
        m_Item_Prefab.gameObject.SetActive(false);
        m_bGacha = gacha;
        m_bFreeGacha = freeGacha;
        m_bSkip = false;
        m_Step = 0;
        m_MadeHero = null;
        m_Group_Button.SetActive(false);
    }

    private void AddItem(ItemInfo info)
    {
        m_List_Reward.Add(cell => cell.SetData(info));
    }

    private void AddEquip(EquipInfo info)
    {
        m_List_Reward.Add(cell => cell.SetData(info));
    }

    private void AddHero(HeroInfo info)
    {
        m_List_Reward.Add(cell => cell.SetData(info));
    }

    private void AddUnit(int code)
    {
        // The code is captured by value, so each closure keeps its own unit.
        m_List_Reward.Add(cell => cell.SetData(code));
    }

    private void AddCurrency(int code, int count)
    {
        // Zero or negative amounts add nothing, so they get no cell.
        if (count <= 0)
            return;

        ItemInfo info = new ItemInfo();
        info.c = code;
        info.t = count;
        AddItem(info);
    }

    private void Show()
    {
        StartCoroutine(Reveal());
    }

    /// <summary>
    /// One cell every 0.2 s; a skip reveals the remaining cells in the same frame.
    /// </summary>
    private IEnumerator Reveal()
    {
        while (m_Step < m_List_Reward.Count)
        {
            // Each cell is a clone placed under the grid with local placement. It is kept in
            // m_List_Cell so that Begin can destroy it later.
            GameObject go = GameObject.Instantiate(m_Item_Prefab.gameObject, m_Grid.transform, false);
            go.SetActive(true);
            UIListItem_Item cell = go.GetComponent<UIListItem_Item>();
            m_List_Cell.Add(cell);

            m_List_Reward[m_Step](cell);
            // A gacha with exactly one reward uses the single-draw view and passes the free-draw
            // flag. A larger gacha uses the ten-draw view. Any other reward uses ViewItem with the
            // total count.
            if (m_bGacha && m_List_Reward.Count == 1)
                cell.SetGacha_One(true, true, m_bSkip, m_bFreeGacha, m_Step);
            else if (m_bGacha)
                cell.SetGacha_Ten(true, true, m_bSkip, m_Step);
            else
                cell.ViewItem(true, true, false, m_List_Reward.Count, 0);
            m_Step++;

            // The grid is laid out again after each new cell so that the cell is placed at once.
            m_Grid.Reposition();

            // After a skip the loop no longer yields, so all remaining cells appear in the same
            // frame.
            if (m_bSkip == false)
                yield return new WaitForSeconds(0.2f);
        }

        // The buttons appear only after the last cell. With an empty list the loop never runs, so
        // they appear as soon as Show starts the coroutine.
        m_Group_Button.SetActive(true);
    }
}

/*
 * Drives the equipment enchant screen. It lists the player's equipment in a reusable grid, lets
 * one piece be picked as the target and another with the same code as material, fills the before,
 * after and material slots and the gold cost label, and sends the enhance request. m_Select_Equip
 * and m_Material_Equip hold the shared selection state: SetEquip, SetEquipMaterial, SetRefresh and
 * the delete buttons change it, then call SetData_List so the grid filter follows the selection.
 * OnEnable clears m_isInvalidateState before calling Invalidate, and OnInvalidate sets it, so
 * RefreshSetting rebuilds the list only on the invalidate path.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPanel_HeroEquipEnchant : UI_Panel
{
    // Common
    [Header("[Option]")]
    public UIReuseGrid m_Equip_Grid = null;         // 전체 장비 그리드
    public UIPanel m_ScrollView = null;
    public GameObject m_Prefab_SlotItem_Equip = null;
    public GameObject m_Prefab_SlotItem_Item = null;
    public UILabel m_Label_ItemName = null;
    public UILabel m_Label_LimitCoin = null;
    [Header("[Main]")]
    public UISlot_HeroEquip m_SlotItem_ItemBefore = null;
    public UISlot_HeroEquip m_SlotItem_ItemAfter = null;
    public UISlot_HeroEquip m_SlotItem_Equip_Material = null;
    public UISlot_Item[] m_SlotItem_Item_Material = null;
    [Header("[Top]")]
    public UIMainUI_Topbar m_TopBar = null;
    /// <summary>
    /// Equipment chosen as the enchant target. Null means nothing is selected: the grid then lists
    /// every item and SetMaterialInfo blanks the material slots.
    /// </summary>
    private RecvEquipInfo m_Select_Equip = null;
    /// <summary>
    /// Equipment placed in the material slot. Only one is held at a time, and SetEquipMaterial
    /// refuses another until OnButton_Delete_MaterialEquip clears it.
    /// </summary>
    private RecvEquipInfo m_Material_Equip = null;
    [Header("[Object]")]
    public GameObject m_Group_NoItem = null;
    public GameObject m_Group_Sort = null;
    public GameObject[] m_Object_SortCheck = null;
    public UILabel m_Label_Sort = null;
    /// <summary>
    /// Index of the active sort, starting at 0. It matches m_Object_SortCheck entries and the three
    /// sort buttons: 0 attack type, 1 enchant, 2 class. Any other value leaves the list in the
    /// order DataManager returns.
    /// </summary>
    private int m_SortType = 0;
    private RecvHeroInfo m_SelectHero = null;
    /// <summary>
    /// Guard for RefreshSetting. It stays false until OnInvalidate runs, so the list is only built
    /// through that path.
    /// </summary>
    private bool m_isInvalidateState = false;

    protected override void OnAwake()
    {
        UI.AddPanel(this);
        EnableFade(0.2f, 0);
        // Clears all slots and labels once at creation; later resets go through the delete and
        // close handlers.
        SetData();
    }

    protected override void OnInvalidate()
    {
        m_isInvalidateState = true;
        RefreshSetting();
    }

    private void OnEnable()
    {
        // The grid stays hidden until RefreshSetting has rebuilt the list and shows it again.
        m_Equip_Grid.gameObject.SetActive(false);
        // Reset before Invalidate so that RefreshSetting does nothing until OnInvalidate sets the
        // flag.
        m_isInvalidateState = false;
        Invalidate();
        ResetSetting();
    }

    private void ResetSetting()
    {
        // Data Setting
        if (m_TopBar != null)
        {
            m_TopBar.SetData(true);
        }
    }

    private void RefreshSetting()
    {
        if (m_isInvalidateState == false)
        {
            return;
        }
        // Closes the sort popup and checks the first sort mark, turning the other marks off.
        m_Group_Sort.SetActive(false);
        for (int i = 0; i < m_Object_SortCheck.Length; ++i)
        {
            if (i == 0)
            {
                m_Object_SortCheck[i].SetActive(true);
            }
            else
            {
                m_Object_SortCheck[i].SetActive(false);
            }
        }
        m_Equip_Grid.gameObject.SetActive(true);
        SetData_List();
    }

    public void ResetPos()
    {
        if (m_ScrollView == null)
        {
            return;
        }

        // Setting the spring strength to zero stops it moving the panel, so the position reset
        // below is not pulled away.
        SpringPanel spring = m_ScrollView.GetComponent<SpringPanel>();
        if (spring != null)
            spring.strength = 0f;

        // Position and clip offset are reset together so the grid returns to its starting view.
        m_ScrollView.transform.localPosition = new Vector3(0f, 0f, 0f);
        m_ScrollView.clipOffset = new Vector2(0f, 0f);
    }

    public void SetData_List()
    {
        ResetPos();
        m_Equip_Grid.ClearItem();
        // The total list is sorted in place. The comparer also receives m_SelectHero, which
        // SetEquip only sets when a hero is passed.
        List<RecvEquipInfo> info = DataManager.Instance.m_RecvEquipData.GetRecvEquipInfo_Total();
        if (m_SortType == 0)
        {
            info.Sort(new Sort.Sort_Equip(Sort.Type.AttackType, false, m_SelectHero));
        }
        else if (m_SortType == 1)
        {
            info.Sort(new Sort.Sort_Equip(Sort.Type.Enchant, false, m_SelectHero));
        }
        else if (m_SortType == 2)
        {
            info.Sort(new Sort.Sort_Equip(Sort.Type.Class, false, m_SelectHero));
        }

        // Counts only the items that pass the filter, so the empty-state group reflects the
        // filtered list rather than info.Count.
        int count = 0;
        for (int i = 0; i < info.Count; ++i)
        {
            RecvEquipInfo item = info[i];
            bool possible = false;
            // With no target chosen, every item is listed so that one can be picked as the target.
            if (m_Select_Equip == null)
            {
                possible = true;
            }
            else
            {
                // The code check and the ID check below decide the result. With a target selected,
                // an item is listed only if its m_nCode equals the target's and its m_nEquipID
                // differs. For example, a target with code 7 and ID 100 lists every code-7 item
                // except ID 100.
                if (item.GetData_Grade() == m_Select_Equip.GetData_Grade())
                {
                    possible = true;
                }

                // 종류 체크
                if (m_Select_Equip.m_nCode != item.m_nCode)
                {
                    possible = false;
                }
                else
                {
                    possible = true;
                }
                // 재료로 들어간 아이템
                if (m_Select_Equip.m_nEquipID == item.m_nEquipID)
                {
                    possible = false;
                }
            }

            if (possible)
            {
                // List
                UIListItem_EquipCellData data = new UIListItem_EquipCellData(i, item);
                m_Equip_Grid.AddItem(data);

                ++count;
            }
        }
        // All cells are refreshed once, after every item has been added.
        m_Equip_Grid.UpdateAllCellData();

        if (count == 0)
        {
            m_Group_NoItem.SetActive(true);
        }
        else
        {
            m_Group_NoItem.SetActive(false);
        }
    }

    public void SetData()
    {
        if (m_TopBar != null)
        {
            m_TopBar.SetData(false);
        }
        // Every slot starts empty, including each item material slot, which is reset through
        // SetSlotItem.
        m_SlotItem_ItemBefore.SetSlotEquipItem();
        m_SlotItem_ItemAfter.SetSlotEquipItem();
        m_SlotItem_Equip_Material.SetSlotEquipItem();
        for (int i = 0; i < m_SlotItem_Item_Material.Length; ++i)
        {
            m_SlotItem_Item_Material[i].SetSlotItem();
        }
        m_Label_ItemName.text = string.Empty;
        m_Label_LimitCoin.text = "0";
    }

    /// <summary>
    /// Fills the material equip slot from the target and the item material slots from the target's
    /// material item list. With no target selected, it blanks both.
    /// </summary>
    public void SetMaterialInfo()
    {
        if (m_Select_Equip == null)
        {
            m_SlotItem_Equip_Material.Refresh_EquipInfo(0, 0);
            for (int i = 0; i < m_SlotItem_Item_Material.Length; ++i)
            {
                // A zeroed longint serves as the empty value for an item material slot.
                longint temp = new longint();
                temp.lValue = 0;
                temp.nValue = 0;
                m_SlotItem_Item_Material[i].Refresh_ItemInfo(0, temp);
            }
        }
        else if (m_Select_Equip != null)
        {
            arrlongint listitem = m_Select_Equip.GetData_Material_Item();
            m_SlotItem_Equip_Material.Refresh_EquipInfo(m_Select_Equip.GetData_Slot(), m_Select_Equip.m_nEquipID);
            if (listitem.arrInfo.Count > 0)
            {
                // Only the first three item slots are filled from the list, padding with zero
                // entries when it has fewer. For example, two entries fill slots 0 and 1 and blank
                // slot 2. Slots past index 2 are left as they were.
                for (int i = 0; i < 3; ++i)
                {
                    if (listitem.arrInfo.Count > i)
                    {
                        m_SlotItem_Item_Material[i].Refresh_ItemInfo(0, listitem.arrInfo[i]);
                    }
                    else
                    {
                        longint temp = new longint();
                        temp.lValue = 0;
                        temp.nValue = 0;
                        m_SlotItem_Item_Material[i].Refresh_ItemInfo(0, temp);
                    }
                }
            }
            else
            {
                for (int i = 0; i < m_SlotItem_Item_Material.Length; ++i)
                {
                    longint temp = new longint();
                    temp.lValue = 0;
                    temp.nValue = 0;
                    m_SlotItem_Item_Material[i].Refresh_ItemInfo(0, temp);
                }
            }
        }
    }

    #region Func
    /// <summary>
    /// Selects info as the enchant target and returns a status. It returns 0 when a target is
    /// already selected and changes nothing, and 1 when info is already at its max enchant. It
    /// returns 2 after info is selected and the slots, name and cost labels are filled.
    /// </summary>
    public int SetEquip(RecvEquipInfo info, RecvHeroInfo heroInfo = null)
    {
        if (m_Select_Equip != null)
        {
            return 0;
        }

        if (info.GetData_MaxEnchant() == info.m_nLevel)
        {
            return 1;
        }

        // A null heroInfo keeps the previously stored hero for sorting.
        if (heroInfo != null)
            m_SelectHero = heroInfo;
        
        m_Select_Equip = info;
        m_SlotItem_ItemBefore.Refresh_EquipInfo(info.GetData_Slot(), info.m_nEquipID);
        m_SlotItem_ItemAfter.Refresh_EquipInfo(info.GetData_Slot(), info.m_nEquipID);
        SetMaterialInfo();

        // Name and cost are read back from the before slot rather than from info. The cost uses
        // the current level and is formatted with thousands separators, so 12500 shows as 12,500.
        if (m_SlotItem_ItemBefore.GetItemEquipInfo() != null)
        {
            int nSelectLevel = m_SlotItem_ItemBefore.GetItemEquipInfo().m_nLevel;
            m_Label_ItemName.text = m_SlotItem_ItemBefore.GetItemEquipInfo().GetData_Name();
            m_Label_LimitCoin.text = string.Format("{0:#,##0}", this.m_SlotItem_ItemBefore.GetItemEquipInfo().GetData_EnchantCost(nSelectLevel));
        }

        return 2;
    }

    /// <summary>
    /// Clears the target and the material, then reselects info unless it has reached its max
    /// enchant. In that case the slots stay empty and the cost shows 0. Unlike SetEquip, it does
    /// not refuse when a target already exists.
    /// </summary>
    public void SetRefresh(RecvEquipInfo info)
    {
        if (m_TopBar != null)
        {
            m_TopBar.SetData(false);
        }
        m_Select_Equip = null;
        m_SlotItem_ItemBefore.Refresh_EquipInfo(0, 0);
        m_SlotItem_ItemAfter.Refresh_EquipInfo(0, 0);
        OnButton_Delete_MaterialEquip();
        // Uses >= so a level above the max is also treated as finished.
        if (info.m_nLevel >= info.GetData_MaxEnchant())
        {
            SetMaterialInfo();
            m_Label_LimitCoin.text = string.Format("{0:#,##0}", 0);
            return;
        }

        m_Select_Equip = info;
        SetMaterialInfo();
        m_SlotItem_ItemBefore.Refresh_EquipInfo(m_Select_Equip.GetData_Slot(), m_Select_Equip.m_nEquipID);
        m_SlotItem_ItemAfter.Refresh_EquipInfo(m_Select_Equip.GetData_Slot(), m_Select_Equip.m_nEquipID);

        // Switches the hero management panel to the tab matching the equip type. Weapon is tested
        // first, then armor, then accessory; if none match, no tab changes.
        UI.GetPanel<UIPanel_HeroManage>((panel) =>
        {
            if (panel != null)
            {
                if (m_Select_Equip.GetData_Weapon())
                {
                    panel.OnButton_Weapon();
                }
                else if (m_Select_Equip.GetData_Armor())
                {
                    panel.OnButton_Defense();
                }
                else if (m_Select_Equip.GetData_Accessory())
                {
                    panel.OnButton_Accessory();
                }
            }
        });

        if (m_SlotItem_ItemBefore.GetItemEquipInfo() != null)
        {
            int nSelectLevel = m_SlotItem_ItemBefore.GetItemEquipInfo().m_nLevel;
            m_Label_ItemName.text = m_SlotItem_ItemBefore.GetItemEquipInfo().GetData_Name();
            m_Label_LimitCoin.text = string.Format("{0:#,##0}", this.m_SlotItem_ItemBefore.GetItemEquipInfo().GetData_EnchantCost(nSelectLevel));
        }
    }

    /// <summary>
    /// Puts info in the material slot and returns true. It returns false when the codes differ
    /// (showing a message box) or when a material is already held. It also returns false when info
    /// is the target itself, and then clears the target instead. m_Select_Equip is read without a
    /// null check, so a target must already be selected.
    /// </summary>
    public bool SetEquipMaterial(RecvEquipInfo info)
    {
        if (m_Select_Equip.m_nCode != info.m_nCode)
        {
            UI.OpenMessageBox(10000, 20046, true);
            return false;
        }

        if (m_Select_Equip.m_nEquipID == info.m_nEquipID)
        {
            OnButton_Delete_ItemEquip();
            return false;
        }

        if (m_Material_Equip != null)
        {
            UI.OpenMessageBox(10000, 20024, true);
            return false;
        }
        m_Material_Equip = info;
        m_SlotItem_Equip_Material.Refresh_EquipInfo(m_Material_Equip.GetData_Slot(), m_Material_Equip.m_nEquipID);
        // Rebuilds the grid so it reflects the new material state.
        SetData_List();
        return true;
    }

    /// <summary>
    /// Tells whether a grid item is the current target, matching by m_nEquipID. Returns false when
    /// no target is selected.
    /// </summary>
    public bool CheckSelectEquip(RecvEquipInfo item)
    {
        if (m_Select_Equip == null)
        {
            return false;
        }
        else
        {
            return m_Select_Equip.m_nEquipID == item.m_nEquipID ? true : false;
        }
    }

    /// <summary>
    /// Tells whether a grid item is the current material, matching by m_nEquipID. Returns false
    /// when no material is held.
    /// </summary>
    public bool CheckMaterialEquip(RecvEquipInfo item)
    {
        if (m_Material_Equip == null)
        {
            return false;
        }
        else
        {
            return m_Material_Equip.m_nEquipID == item.m_nEquipID ? true : false;
        }
    }

    /// <summary>
    /// Returns false only when the target slot, the equip material slot and the first three item
    /// slots all report code 0. Any single non-zero code makes it true.
    /// </summary>
    public bool CheckPossibleLimit()
    {
        bool possible = true;
        long select = m_SlotItem_ItemBefore.GetItemEquipCode();
        long equip = m_SlotItem_Equip_Material.GetItemEquipCode();
        long m1 = 0;
        long m2 = 0;
        long m3 = 0;
        for (int i = 0; i < m_SlotItem_Item_Material.Length; ++i)
        {
            if (i == 0)
            {
                m1 = m_SlotItem_Item_Material[i].GetItemCode();
            }
            else if (i == 1)
            {
                m2 = m_SlotItem_Item_Material[i].GetItemCode();
            }
            else if (i == 2)
            {
                m3 = m_SlotItem_Item_Material[i].GetItemCode();
            }
        }

        if (select == 0 && equip == 0 && m1 == 0 && m2 == 0 && m3 == 0)
        {
            possible = false;
        }

        return possible;
    }
    #endregion

    #region OnButton

    /// <summary>
    /// Checks the conditions in order before sending: a target is selected, the equip material slot
    /// yields at least one ID, and the user's gold covers the enchant cost for the current level.
    /// Each failure shows its own notice and returns.
    /// </summary>
    public void OnButton_Limit()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        List<long> material = new List<long>();
        List<long> equipMaterial = m_SlotItem_Equip_Material.GetMaterialEquipList(); 

        if (m_Select_Equip == null)
        {
            UI.OpenMessageBox(10000, 20025, true);
            return;
        }

        if (equipMaterial.Count <= 0)
        {
            UI.OpenMessageBox(10000, 20026, true);
            return;
        }

        int nSelectLevel = m_SlotItem_ItemBefore.GetItemEquipInfo().m_nLevel;
        if (DataManager.Instance.m_RecvUserData.m_nGold < m_SlotItem_ItemBefore.GetItemEquipInfo().GetData_EnchantCost(nSelectLevel))
        {
            UI.OpenToastNotice(20045);
            return;
        }

        string message = string.Format(LocalizationManager.Instance.GetTextValue(344), 1000);
        // The material list is filled and the packet sent only inside the confirm callback, when
        // state is true. equipMaterial was taken when the button was pressed.
        UI.OpenMessageBox_UseGold(10000, message, 1000, 0, (state) =>
        {
            if (state)
            {
                // 진화재료
                for (int i = 0; i < equipMaterial.Count; ++i)
                {
                    material.Add(equipMaterial[i]);
                }

                // The request carries the target ID and the equip material IDs; the item material
                // slots are not read here.
                WebPacketManager.Instance.Send_Packet_EquipEnhance(m_Select_Equip.m_nEquipID, material);
            }
        });
    }


    /// <summary>
    /// Clears the target and everything that depends on it, including the material, resets the
    /// labels and rebuilds the unfiltered list.
    /// </summary>
    public void OnButton_Delete_ItemEquip()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        m_Select_Equip = null;
        m_SlotItem_ItemBefore.Refresh_EquipInfo(0, 0);
        m_SlotItem_ItemAfter.Refresh_EquipInfo(0, 0);
        OnButton_Delete_MaterialEquip();
        SetMaterialInfo();
        m_Label_ItemName.text = string.Empty;
        m_Label_LimitCoin.text = "0";
        SetData_List();
    }

    public void OnButton_Delete_MaterialEquip()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        m_Material_Equip = null;
        m_SlotItem_Equip_Material.Refresh_EquipInfo(0, -1);
        SetData_List();
    }

    /// <summary>
    /// Clears the selection before hiding, since OnEnable does not reset it when the panel reopens.
    /// </summary>
    public override void OnButtonClose()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Cancel);
        m_Select_Equip = null;
        m_SlotItem_ItemBefore.Refresh_EquipInfo(0, 0);
        m_SlotItem_ItemAfter.Refresh_EquipInfo(0, 0);
        OnButton_Delete_MaterialEquip();
        SetMaterialInfo();
        SetVisible(false);
    }

    public void OnButton_Sort()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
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
    /// Selects sort 0. The mark is set and the list rebuilt only when the sort actually changes;
    /// the other marks, the label and the popup are updated every time.
    /// </summary>
    public void OnButton_Sort_1()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        for (int i = 0; i < m_Object_SortCheck.Length; ++i)
        {
            if (i == 0)
            {
                if (m_SortType != i)
                {
                    m_SortType = i;
                    m_Object_SortCheck[i].SetActive(true);
                    SetData_List();
                }
            }
            else
            {
                m_Object_SortCheck[i].SetActive(false);
            }
        }
        m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(110);
        m_Group_Sort.SetActive(false);
    }
    /// <summary>
    /// Same steps as OnButton_Sort_1, for sort 1 with label text 111.
    /// </summary>
    public void OnButton_Sort_2()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        for (int i = 0; i < m_Object_SortCheck.Length; ++i)
        {
            if (i == 1)
            {
                if (m_SortType != i)
                {
                    m_SortType = i;
                    m_Object_SortCheck[i].SetActive(true);
                    SetData_List();
                }
            }
            else
            {
                m_Object_SortCheck[i].SetActive(false);
            }
        }
        m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(111);
        m_Group_Sort.SetActive(false);
    }
    /// <summary>
    /// Same steps as OnButton_Sort_1, for sort 2 with label text 112.
    /// </summary>
    public void OnButton_Sort_3()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        for (int i = 0; i < m_Object_SortCheck.Length; ++i)
        {
            if (i == 2)
            {
                if (m_SortType != i)
                {
                    m_SortType = i;
                    m_Object_SortCheck[i].SetActive(true);
                    SetData_List();
                }
            }
            else
            {
                m_Object_SortCheck[i].SetActive(false);
            }
        }
        m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(112);
        m_Group_Sort.SetActive(false);
    }

    public void Onbutton_Sort_Close()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

        m_Group_Sort.SetActive(false);
    }

    #endregion
}

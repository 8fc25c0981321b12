/*
 * Renders one reusable scroll-list cell for an equipment item, and sends taps, long presses and
 * material removal to whichever hero equipment panel is open. UpdateData takes a
 * UIListItem_EquipCellData. When the data holds no equipment it shows the empty group; otherwise
 * it caches the equipment and calls SetItemInfo. SetItemInfo sets the level, grade art and icon.
 * It then decides the stat arrows, the darkening overlay, the in-use badge and the material
 * marker. To do so it asks UIPanel_HeroManage for the selected hero and checks whether the
 * level-up, division or enchant panel is visible. Update times each press, so a long press opens
 * the item tooltip instead of running the normal click.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIListItem_Equip : UIReuseScrollViewCell {

	/// <summary>
	/// m_Group_Empty and m_Group_Info are switched as a pair by UpdateData, so exactly one of them
	/// is active: the empty group when the cell data carries no equipment, the info group
	/// otherwise.
	/// </summary>
	public GameObject		m_Group_Empty;
	public GameObject       m_Group_Info;
	
	public UILabel			m_Label_Level;
    public UISprite         m_Sprite_Item;
    public UISprite         m_Sprite_ItemBG;
    public UISprite         m_Sprite_Frame;
    public GameObject       m_Object_New;
    public GameObject       m_Object_Material;
    public GameObject       m_Object_Equip;
    /// <summary>
    /// One badge sprite is reused for three states. SetItemInfo switches its spriteName between
    /// "Hero_Use_E", "Hero_Use" and "Hero_Use_Possible", and hides it at the start of every
    /// refresh.
    /// </summary>
    public UISprite         m_Group_Use_Other;
    public UISprite         m_Sprite_Use;
    /// <summary>
    /// Darkening overlay. Several steps of SetItemInfo write it one after another and the last
    /// write wins, so its final state depends on the order of those steps and on when their
    /// callbacks run.
    /// </summary>
    public GameObject       m_Group_Black;
    public GameObject       m_Group_Max;

    /// <summary>
    /// Arrow group comparing this item with what the selected hero wears. m_Sprite_Stat_1 is shown
    /// only in the two-slot comparison of CheckEqupStat; m_Sprite_Stat_2 is used in both
    /// comparisons.
    /// </summary>
    public GameObject       m_Group_Stat;
    public UISprite         m_Sprite_Stat_1;
    public UISprite         m_Sprite_Stat_2;

    /// <summary>
    /// Taken from the cell data on each UpdateData. Every click, press and delete handler reads it
    /// and does nothing while it is null.
    /// </summary>
    private RecvEquipInfo m_RecvEquipInfo;

	/// <summary>
	/// Stays -1 until an equipment is loaded; UIListItem_Equip_Drag treats a negative ID as nothing
	/// to drop. Together with m_ItemSlot it lets the drag code look the equipment up again in
	/// DataManager.
	/// </summary>
	public long				m_ItemEquipID = -1;
    public int              m_ItemSlot = -1;

    /// <summary>
    /// Called by the reusable scroll view when this cell is bound to a row. Data of any other
    /// cell-data type makes it return at once, so the cell keeps whatever it showed before.
    /// </summary>
    public override void UpdateData(IReuseCellData CellData)
	{
        UIListItem_EquipCellData Data = CellData as UIListItem_EquipCellData;

        if (Data == null)
			return;

        m_RecvEquipInfo = Data.m_RecvEquipInfo;

        // A null equipment shows the empty layout and skips SetItemInfo entirely, so badges and
        // overlays inside the info group are not recomputed.
        if (m_RecvEquipInfo == null)
        {
            m_Group_Empty.SetActive(true);
            m_Group_Info.SetActive(false);
            return;
        }
        else
        {
            m_Group_Empty.SetActive(false);
            m_Group_Info.SetActive(true);
        }

        // Slot and ID are copied out so GetSlot and GetEquipID can answer the drag handler without
        // it holding the info object.
        m_ItemSlot = m_RecvEquipInfo.GetData_Slot();
        m_ItemEquipID = m_RecvEquipInfo.m_nEquipID;
        SetItemInfo();
    }

    /// <summary>
    /// Fills every visual element from m_RecvEquipInfo. Order matters: the usage and binding steps
    /// set the overlay and badge first, then the panel pass at the end can override the overlay and
    /// sets the material marker. Several steps run inside UI.GetPanel callbacks, so each result
    /// depends on when that callback runs.
    /// </summary>
    public void SetItemInfo()
    {
        // Marks that the selected hero itself wears this item. It is set only inside a GetPanel
        // callback further down, so the checks after that read true only if that callback has
        // already run.
        bool use = false;
        (m_Group_Use_Other as UISprite).gameObject.SetActive(false);

        if(m_RecvEquipInfo != null)
        {
            // The max badge shows once the level reaches the cap or passes it, e.g. level 15 with
            // max level 15 shows it, and level 14 hides it.
            if (m_RecvEquipInfo.m_nLevel >= m_RecvEquipInfo.m_Max_Level)
            {
                m_Group_Max.SetActive(true);
            }
            else
            {
                m_Group_Max.SetActive(false);
            }

            m_Object_New.SetActive(m_RecvEquipInfo.m_Is_FirstGet);
            // The label is a plus sign followed by the level, e.g. level 7 gives "+7".
            m_Label_Level.text = string.Format("+{0}", m_RecvEquipInfo.m_nLevel);
            // The background and frame sprite names end in the grade number, e.g. grade 3 gives
            // "Item_Bg_3" and "Weapone_Frame_3", so the atlas needs a matching pair of sprites for
            // each grade.
            m_Sprite_ItemBG.spriteName = string.Format("Item_Bg_{0}", m_RecvEquipInfo.GetData_Grade());
            m_Sprite_Frame.spriteName = string.Format("Weapone_Frame_{0}", m_RecvEquipInfo.GetData_Grade());
            m_Sprite_Item.spriteName = m_RecvEquipInfo.GetData_Icon();

            // The equip badge and the stat group start hidden; the callbacks below turn them on
            // only in the cases they handle.
            m_Object_Equip.SetActive(false);

            m_Group_Stat.SetActive(false);

            // 좌우 스텟 표시
            UI.GetPanel<UIPanel_HeroManage>((UIPanel_HeroManage manager) =>
            {
                // Weapons and armour get arrows only when the hero's enable list accepts them
                // through GeData_UseHero. Index 0 compares against the hero's weapon and index 1
                // against the armour; any other kind uses the default -1, which compares against
                // the two extra slots.
                if (manager != null)
                {
                    RecvHeroInfo hInfo = manager.GetHeroInfo();
                    if (hInfo != null)
                    {
                        if (m_RecvEquipInfo.GetData_Weapon())
                        {
                            List<string> enableEquip = hInfo.GetData_EnableWeapon();
                            if (m_RecvEquipInfo.GeData_UseHero(enableEquip))
                            {
                                CheckEqupStat(hInfo, 0);
                            }
                        }
                        else if (m_RecvEquipInfo.GetData_Armor())
                        {
                            List<string> enableArmor = hInfo.GetData_EnableArmor();
                            if (m_RecvEquipInfo.GeData_UseHero(enableArmor))
                            {
                                CheckEqupStat(hInfo, 1);
                            }

                        }
                        else
                        {
                            CheckEqupStat(hInfo);
                        }
                    }
                }
            });

            //블랙 표시
            if (m_RecvEquipInfo.m_nEquipHeroCode.Equals(0))
            {
                //장착 해제 시
                if (m_RecvEquipInfo.GetData_Slot() > 2)
                {
                    // An unequipped item whose slot is above 2 gets no overlay at this step. Slots
                    // 0 to 2 go through the hero-compatibility check below.
                    m_Group_Black.SetActive(false);
                }
                else
                {
                    UI.GetPanel<UIPanel_HeroManage>((UIPanel_HeroManage manager) =>
                    {
                        if (manager != null)
                        {
                            // Weapons and armour count as usable only if the hero's enable list
                            // accepts them, and any other kind always counts as usable. If no hero
                            // is selected, Possible stays false and the overlay is shown.
                            bool Possible = false;
                            RecvHeroInfo hInfo = manager.GetHeroInfo();

                            if (hInfo != null)
                            {
                                if (m_RecvEquipInfo.GetData_Weapon())
                                {
                                    List<string> enableEquip = hInfo.GetData_EnableWeapon();
                                    if (m_RecvEquipInfo.GeData_UseHero(enableEquip))
                                    {
                                        Possible = true;
                                    }
                                }
                                else if (m_RecvEquipInfo.GetData_Armor())
                                {
                                    List<string> enableArmor = hInfo.GetData_EnableArmor();
                                    if (m_RecvEquipInfo.GeData_UseHero(enableArmor))
                                    {
                                        Possible = true;
                                    }

                                }
                                else
                                {
                                    Possible = true;
                                }
                            }
                            if (Possible)
                            {
                                m_Group_Black.SetActive(false);
                            }
                            else
                            {
                                m_Group_Black.SetActive(true);
                            }
                        }
                    });
                }
            }
            else
            {
                //다른 용병의 장비
                UI.GetPanel<UIPanel_HeroManage>((UIPanel_HeroManage manager) =>
                {
                    if (manager != null)
                    {
                        // The item is worn by some hero. If that hero is the selected one, the
                        // cell shows the "Hero_Use_E" badge with no overlay. Otherwise it runs the
                        // same usability test, then shows the equip badge with the wearer's
                        // portrait.
                        RecvHeroInfo hInfo = manager.GetHeroInfo();
                        if (hInfo != null)
                        {
                            if (hInfo.m_nCode.Equals(m_RecvEquipInfo.m_nEquipHeroCode))
                            {
                                (m_Group_Use_Other as UISprite).gameObject.SetActive(true);
                                m_Group_Use_Other.spriteName = "Hero_Use_E";
                                use = true;

                                m_Group_Black.SetActive(false);
                            }
                            else
                            {
                                bool Possible = false;
                                if (hInfo != null)
                                {
                                    if (m_RecvEquipInfo.GetData_Weapon())
                                    {
                                        List<string> enableEquip = hInfo.GetData_EnableWeapon();
                                        if (m_RecvEquipInfo.GeData_UseHero(enableEquip))
                                        {
                                            Possible = true;
                                        }
                                    }
                                    else if (m_RecvEquipInfo.GetData_Armor())
                                    {
                                        List<string> enableArmor = hInfo.GetData_EnableArmor();
                                        if (m_RecvEquipInfo.GeData_UseHero(enableArmor))
                                        {
                                            Possible = true;
                                        }

                                    }
                                    else
                                    {
                                        Possible = true;
                                    }
                                }
                                if (Possible)
                                {
                                    m_Group_Black.SetActive(false);
                                }
                                else
                                {
                                    m_Group_Black.SetActive(true);
                                }

                                m_Object_Equip.SetActive(true);

                                RecvHeroInfo equipInfo = DataManager.Instance.m_RecvHeroData.GetRecvHeroInfo(m_RecvEquipInfo.m_nEquipHeroCode);
                                if (equipInfo != null)
                                {
                                    // The portrait sprite is "Square_" followed by the wearer's
                                    // model code name. When the wearer is missing from
                                    // DataManager's hero data, a fixed fallback sprite is shown
                                    // instead.
                                    m_Sprite_Use.spriteName = string.Format("Square_{0}", equipInfo.GetData_ModelCodeName());
                                }
                                else
                                {
                                    m_Sprite_Use.spriteName = string.Format("Square_Hero_Patrol_00");       //버그성 용병
                                }
                            }
                        }
                    }
                });
            }
        }

        // 픽업 확인
        if(m_RecvEquipInfo.GetData_BindHero_Code() != 0)
        {
            // A bound item starts with the overlay on. The overlay is cleared only when the
            // selected hero's PrtCode equals the bind code, or when the hero-table row for
            // m_nBindHeroCode has the same prtHeroCode as the selected hero.
            m_Group_Black.SetActive(true);
            UI.GetPanel<UIPanel_HeroManage>((UIPanel_HeroManage manager) =>
            {
                if (manager != null)
                {
                    RecvHeroInfo hInfo = manager.GetHeroInfo();
                    if (hInfo != null)
                    {
                        if (hInfo.GetData_PrtCode().Equals(m_RecvEquipInfo.GetData_BindHero_Code()))
                        {
                            m_Group_Black.SetActive(false);
                        }
                        else
                        {
                            heroInfo pHero = null;
                            if (TableManager.Get().m_HeroInfoTable.GetData(m_RecvEquipInfo.m_nBindHeroCode, out pHero))
                            {
                                if (pHero.prtHeroCode.Equals(hInfo.GetData_PrtCode()))
                                {
                                    m_Group_Black.SetActive(false);
                                }
                            }
                        }
                    }
                }
            });
            // Show "Hero_Use" only when the selected hero does not wear the item and no equip
            // badge is showing. Both of those come from callbacks above, so this result depends on
            // those callbacks having run first.
            if (!use)
            {
                if(!m_Object_Equip.activeSelf)
                {
                    (m_Group_Use_Other as UISprite).gameObject.SetActive(true);
                    m_Group_Use_Other.spriteName = "Hero_Use";
                }
            }
        }
        else
        {
            if (!use)
            {
                // With no bind code, a pick-up item (BindPickUP 1) shows "Hero_Use" plus the
                // overlay when m_nBindHeroCode is non-zero and no equip badge is up. It shows
                // "Hero_Use_Possible" when that code is zero.
                if (m_RecvEquipInfo.GetData_BindPickUP() == 1)
                {
                    //픽업 장비
                    if(m_RecvEquipInfo.m_nBindHeroCode != 0)
                    {
                        if (!m_Object_Equip.activeSelf)
                        {
                            (m_Group_Use_Other as UISprite).gameObject.SetActive(true);
                            m_Group_Use_Other.spriteName = "Hero_Use";
                            m_Group_Black.SetActive(true);
                        }
                    }
                    else
                    {
                        (m_Group_Use_Other as UISprite).gameObject.SetActive(true);
                        m_Group_Use_Other.spriteName = "Hero_Use_Possible";
                    }
                }
            }
            // Final overlay check for unbound items, tested in this order. First, a parent code
            // equal to m_nBindHeroCode clears it. Next, a worn item clears it only when the
            // selected hero wears it. Then a pick-up item bound to the selected hero, or to a hero
            // with the same prtHeroCode, clears it. Anything else gets the usability test. In the
            // pick-up branch, no match leaves the overlay as it was.
            UI.GetPanel<UIPanel_HeroManage>((UIPanel_HeroManage manager) =>
            {
                if (manager != null)
                {
                    RecvHeroInfo hInfo = manager.GetHeroInfo();
                    if (hInfo != null)
                    {
                        if (hInfo.GetData_PrtCode().Equals(m_RecvEquipInfo.m_nBindHeroCode))
                        {
                            m_Group_Black.SetActive(false);
                        }
                        else if (!m_RecvEquipInfo.m_nEquipHeroCode.Equals(0))
                        {
                            if (m_RecvEquipInfo.m_nEquipHeroCode.Equals(hInfo.m_nCode))
                            {
                                m_Group_Black.SetActive(false);
                            }
                            else
                            {
                                m_Group_Black.SetActive(true);
                            }
                        }
                        else if (m_RecvEquipInfo.GetData_BindPickUP() == 1)
                        {
                            if (m_RecvEquipInfo.m_nBindHeroCode == hInfo.m_nCode)
                            {
                                m_Group_Black.SetActive(false);
                            }
                            else
                            {
                                heroInfo pHero = null;
                                if (TableManager.Get().m_HeroInfoTable.GetData(m_RecvEquipInfo.m_nBindHeroCode, out pHero))
                                {
                                    if (pHero.prtHeroCode.Equals(hInfo.GetData_PrtCode()))
                                    {
                                        m_Group_Black.SetActive(false);
                                    }
                                }
                            }
                        }
                        else
                        {
                            bool Possible = false;
                            if (hInfo != null)
                            {
                                if (m_RecvEquipInfo.GetData_Weapon())
                                {
                                    List<string> enableEquip = hInfo.GetData_EnableWeapon();
                                    if (m_RecvEquipInfo.GeData_UseHero(enableEquip))
                                    {
                                        Possible = true;
                                    }
                                }
                                else if (m_RecvEquipInfo.GetData_Armor())
                                {
                                    List<string> enableArmor = hInfo.GetData_EnableArmor();
                                    if (m_RecvEquipInfo.GeData_UseHero(enableArmor))
                                    {
                                        Possible = true;
                                    }

                                }
                                else
                                {
                                    Possible = true;
                                }
                            }
                            if (Possible)
                            {
                                m_Group_Black.SetActive(false);
                            }
                            else
                            {
                                m_Group_Black.SetActive(true);
                            }
                        }
                    }
                }
            });
        }

        // This panel pass runs last and handles only the first visible panel of level-up, division
        // and enchant, in that order. Level-up and division always clear the overlay; enchant
        // leaves it as set above.
        if (UI.IsVisiblePanel<UIPanel_HeroEquipLevelUP>())
        {
            UI.GetPanel<UIPanel_HeroEquipLevelUP>((UIPanel_HeroEquipLevelUP panel) =>
            {
                if (panel != null)
                {
                    m_Group_Black.SetActive(false);
                    // An item chosen as the main equipment never shows the material marker, even
                    // if the panel would also accept it as material.
                    if (panel.CheckSelectEquip(m_RecvEquipInfo))
                    {
                        m_Object_Material.SetActive(false);
                    }
                    else if (panel.CheckMaterial(m_RecvEquipInfo))
                    {
                        m_Object_Material.SetActive(true);
                    }
                    else
                    {
                        m_Object_Material.SetActive(false);
                    }
                }
            });
        }
        else if (UI.IsVisiblePanel<UIPanel_HeroEquipDivision>())
        {
            m_Group_Black.SetActive(false);
            UI.GetPanel<UIPanel_HeroEquipDivision>((UIPanel_HeroEquipDivision panel) =>
            {
                if (panel != null)
                {
                    if (panel.CheckDivision(m_RecvEquipInfo))
                    {
                        m_Object_Material.SetActive(true);
                    }
                    else
                    {
                        m_Object_Material.SetActive(false);
                    }
                }
            });
        }
        else if (UI.IsVisiblePanel<UIPanel_HeroEquipEnchant>())
        {
            UI.GetPanel<UIPanel_HeroEquipEnchant>((UIPanel_HeroEquipEnchant panel) =>
            {
                if (panel != null)
                {
                    if (panel.CheckSelectEquip(m_RecvEquipInfo))
                    {
                        m_Object_Material.SetActive(false);
                    }
                    else if (panel.CheckMaterialEquip(m_RecvEquipInfo))
                    {
                        m_Object_Material.SetActive(true);
                    }
                    else
                    {
                        m_Object_Material.SetActive(false);
                    }
                }
            });
        }
        else
        {
            // When no equipment-editing panel is open, the material marker is always hidden.
            m_Object_Material.SetActive(false);
        }
    }

    /// <summary>
    /// Sets arrows by comparing base stats: an empty slot or a lower worn stat gives "Hero_Tip_Up",
    /// a higher one gives "Hero_Tip_Down", and equal gives "Hero_Tip_same". E.g. worn 100 against
    /// this item's 120 gives Up, and against 90 gives Down. Index 0 or 1 uses one arrow; -1
    /// compares with equipment 2 and 3 on two arrows.
    /// </summary>
    private void CheckEqupStat(RecvHeroInfo hInfo, int equipIndex = -1)
    {
        if(hInfo != null)
        {
            // No arrows are shown for an item the selected hero is already wearing.
            if(m_RecvEquipInfo.m_nEquipHeroCode.Equals(hInfo.m_nCode))
            {
                m_Group_Stat.SetActive(false);
                return;
            }
        }

        // While the level-up panel is open, arrows are hidden even for usable items.
        if (UI.IsVisiblePanel<UIPanel_HeroEquipLevelUP>())
        {
            m_Group_Stat.SetActive(false);
        }
        else if (equipIndex != -1)
        {
            m_Group_Stat.SetActive(true);

            m_Sprite_Stat_1.gameObject.SetActive(false);
            m_Sprite_Stat_2.gameObject.SetActive(true);

            if (hInfo.GetEquip(equipIndex) == null)
            {
                m_Sprite_Stat_2.spriteName = "Hero_Tip_Up";
            }
            else
            {
                if(hInfo.GetEquip(equipIndex).GetData_EquipBaseStat() < m_RecvEquipInfo.GetData_EquipBaseStat())
                {
                    m_Sprite_Stat_2.spriteName = "Hero_Tip_Up";
                }
                else if(hInfo.GetEquip(equipIndex).GetData_EquipBaseStat() > m_RecvEquipInfo.GetData_EquipBaseStat())
                {
                    m_Sprite_Stat_2.spriteName = "Hero_Tip_Down";
                }
                else
                {
                    m_Sprite_Stat_2.spriteName = "Hero_Tip_same";
                }
            }
        }
        else
        {
            m_Group_Stat.SetActive(true);

            m_Sprite_Stat_1.gameObject.SetActive(true);
            m_Sprite_Stat_2.gameObject.SetActive(true);

            // m_Sprite_Stat_1 follows equipment index 2 and m_Sprite_Stat_2 follows index 3, each
            // decided on its own; e.g. index 2 empty and index 3 stronger gives Up and Down.
            if (hInfo.GetEquip(2) == null)
            {
                m_Sprite_Stat_1.spriteName = "Hero_Tip_Up";
            }
            else
            {
                if (hInfo.GetEquip(2).GetData_EquipBaseStat() < m_RecvEquipInfo.GetData_EquipBaseStat())
                {
                    m_Sprite_Stat_1.spriteName = "Hero_Tip_Up";
                }
                else if (hInfo.GetEquip(2).GetData_EquipBaseStat() > m_RecvEquipInfo.GetData_EquipBaseStat())
                {
                    m_Sprite_Stat_1.spriteName = "Hero_Tip_Down";
                }
                else
                {
                    m_Sprite_Stat_1.spriteName = "Hero_Tip_same";
                }
            }

            if (hInfo.GetEquip(3) == null)
            {
                m_Sprite_Stat_2.spriteName = "Hero_Tip_Up";
            }
            else
            {
                if (hInfo.GetEquip(3).GetData_EquipBaseStat() < m_RecvEquipInfo.GetData_EquipBaseStat())
                {
                    m_Sprite_Stat_2.spriteName = "Hero_Tip_Up";
                }
                else if (hInfo.GetEquip(3).GetData_EquipBaseStat() > m_RecvEquipInfo.GetData_EquipBaseStat())
                {
                    m_Sprite_Stat_2.spriteName = "Hero_Tip_Down";
                }
                else
                {
                    m_Sprite_Stat_2.spriteName = "Hero_Tip_same";
                }
            }
        }
    }

    public long GetEquipID()
    {
        return m_ItemEquipID;
    }

    public int GetSlot()
    {
        return m_ItemSlot;
    }

	/// <summary>
	/// Plays the touch sound, then acts only on the first visible panel of level-up, division and
	/// enchant. With none of them open, it opens the item tooltip.
	/// </summary>
	public void OnButton_Click()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        if (m_RecvEquipInfo != null)
        {
            if (UI.IsVisiblePanel<UIPanel_HeroEquipLevelUP>())
            {
                UI.GetPanel<UIPanel_HeroEquipLevelUP>((UIPanel_HeroEquipLevelUP panel) =>
                {
                    if (panel != null)
                    {
                        // The level-up panel has no main item yet, so this tap picks one: slot 9
                        // items are turned away with toast 822. After SetEquip the panel list is
                        // rebuilt through a second GetPanel call. Once a main item exists, a tap
                        // tries to add this item as material instead.
                        if (panel.GetInsertItem() == null)
                        {
                            if (m_RecvEquipInfo.GetData_Slot().Equals(9))
                            {
                                // 특수 장비는 강화 재료로 사용 할 수 없습니다.
                                UI.OpenToastNotice(822);
                                return;
                            }
                            if (panel.SetEquip(m_RecvEquipInfo))
                            {
                                m_Object_Material.SetActive(true);
                            }
                            UI.GetPanel<UIPanel_HeroEquipLevelUP>((UIPanel_HeroEquipLevelUP levelPanel) =>
                            {
                                if (levelPanel != null)
                                {
                                    levelPanel.SetData_List();
                                }
                            });
                        }
                        else if (panel.SetitemMaterial(m_RecvEquipInfo))
                        {
                            m_Object_Material.SetActive(true);
                        }
                    }
                });
            }
            else if (UI.IsVisiblePanel<UIPanel_HeroEquipDivision>())
            {
                UI.GetPanel<UIPanel_HeroEquipDivision>((UIPanel_HeroEquipDivision panel) =>
                {
                    if (panel != null)
                    {
                        // The result of SetItemDevision is not used, and this cell's material
                        // marker is left unchanged here.
                        if (panel.SetItemDevision(m_RecvEquipInfo))
                        {
                        }
                    }
                });
            }
            else if (UI.IsVisiblePanel<UIPanel_HeroEquipEnchant>())
            {
                UI.GetPanel<UIPanel_HeroEquipEnchant>((UIPanel_HeroEquipEnchant panel) =>
                {
                    if (panel != null)
                    {
                        // SetEquip answers with a code. 2 hides the marker and 1 shows message
                        // 20012; any other value tries the item as material. The second GetPanel
                        // call below rebuilds the enchant list after every tap, whatever the
                        // outcome.
                        int check = panel.SetEquip(m_RecvEquipInfo);
                        if (check == 2)
                        {
                            m_Object_Material.SetActive(false);
                        }
                        else if (check == 1)
                        {
                            // 강화 중 장착중인 장비는 재료로 사용 할 수 없습니다.
                            UI.OpenMessageBox(10000, 20012, true, false, null);
                        }
                        else if (panel.SetEquipMaterial(m_RecvEquipInfo))
                        {
                            m_Object_Material.SetActive(true);
                        }
                    }
                });

                UI.GetPanel<UIPanel_HeroEquipEnchant>((UIPanel_HeroEquipEnchant enchantPanel) =>
                {
                    if (enchantPanel != null)
                    {
                        enchantPanel.SetData_List();
                    }
                });
            }
            else
            {
                // Outside the editing panels both branches open the tooltip; the third SetData
                // argument is true only when some hero wears the item.
                if (m_RecvEquipInfo.m_nEquipHeroCode.Equals(0))
                {
                    // 장착 해제 시
                    UI.SetVisiblePanel<UIPanel_Tooltip_Item>(true, delegate (UIPanel_Tooltip_Item uiPanel)
                    {
                        if (uiPanel != null)
                        {
                            uiPanel.SetData(m_RecvEquipInfo, false, false, false);
                        }
                    });
                }
                else
                {
                    UI.SetVisiblePanel<UIPanel_Tooltip_Item>(true, delegate (UIPanel_Tooltip_Item uiPanel)
                    {
                        if (uiPanel != null)
                        {
                            uiPanel.SetData(m_RecvEquipInfo, false, true, false);
                        }
                    });
                }
            }
        }
    }

    /// <summary>
    /// Runs from Update once a press lasts long enough. Inside any of the three editing panels it
    /// opens the tooltip with the second SetData argument true, so the press shows details without
    /// selecting the item; otherwise it matches the click path.
    /// </summary>
    public void OnButton_PressAction()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        if (m_RecvEquipInfo != null)
        {
            if(UI.IsVisiblePanel<UIPanel_HeroEquipLevelUP>() || UI.IsVisiblePanel<UIPanel_HeroEquipDivision>() || UI.IsVisiblePanel<UIPanel_HeroEquipEnchant>())
            {
                UI.SetVisiblePanel<UIPanel_Tooltip_Item>(true, delegate (UIPanel_Tooltip_Item uiPanel)
                {
                    if (uiPanel != null)
                    {
                        uiPanel.SetData(m_RecvEquipInfo, true, false, false);
                    }
                });
            }
            else
            {
                if (m_RecvEquipInfo.m_nEquipHeroCode.Equals(0))
                {
                    // 장착 해제 시
                    UI.SetVisiblePanel<UIPanel_Tooltip_Item>(true, delegate (UIPanel_Tooltip_Item uiPanel)
                    {
                        if (uiPanel != null)
                        {
                            uiPanel.SetData(m_RecvEquipInfo, false, false, false);
                        }
                    });
                }
                else
                {
                    UI.SetVisiblePanel<UIPanel_Tooltip_Item>(true, delegate (UIPanel_Tooltip_Item uiPanel)
                    {
                        if (uiPanel != null)
                        {
                            uiPanel.SetData(m_RecvEquipInfo, false, true, false);
                        }
                    });
                }
            }
        }
    }

    /// <summary>
    /// The equip button reuses the normal tap handling.
    /// </summary>
    public void OnButton_Equip()
    {
        OnButton_Click();
    }

    /// <summary>
    /// Removes this item from the visible editing panel. Level-up and division hide the marker only
    /// when the panel confirms the removal.
    /// </summary>
    public void OnButton_DeleteMaterial()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        if (m_RecvEquipInfo != null)
        {
            if (UI.IsVisiblePanel<UIPanel_HeroEquipLevelUP>())
            {
                UI.GetPanel<UIPanel_HeroEquipLevelUP>((UIPanel_HeroEquipLevelUP panel) =>
                {
                    if (panel != null)
                    {
                        if (panel.DeleteMaterial(m_RecvEquipInfo))
                        {
                            m_Object_Material.SetActive(false);
                        }
                    }
                });
            }
            else if (UI.IsVisiblePanel<UIPanel_HeroEquipDivision>())
            {
                UI.GetPanel<UIPanel_HeroEquipDivision>((UIPanel_HeroEquipDivision panel) =>
                {
                    if (panel != null)
                    {
                        if (panel.DeleteDivision(m_RecvEquipInfo))
                        {
                            m_Object_Material.SetActive(false);
                        }
                    }
                });
            }
            else if (UI.IsVisiblePanel<UIPanel_HeroEquipEnchant>())
            {
                UI.GetPanel<UIPanel_HeroEquipEnchant>((UIPanel_HeroEquipEnchant panel) =>
                {
                    if (panel != null)
                    {
                        panel.OnButton_Delete_MaterialEquip();
                    }
                });
                // For enchant no result is checked, so the marker is hidden whether or not the
                // panel removed anything.
                m_Object_Material.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Long-press state: isPressed runs from press until release or until the long press fires,
    /// isMove stops the count once a drag begins, and timer sums seconds.
    /// </summary>
    bool isPressed = false;
    bool isMove = false;
    float timer = 0;

    public void OnButton_Press()
    {
        isPressed = true;
        timer = 0;
    }

    public void OnButton_Release()
    {
        isPressed = false;
        isMove = false;
    }

    public void OnButton_MoveStart()
    {
        isMove = true;
    }

    /// <summary>
    /// Unity per-frame hook. Time builds up only while held and not moving. E.g. if
    /// Button_Press_Time were 0.5 s at 60 fps, the action would fire on about the 31st frame,
    /// because the check uses a strict greater-than.
    /// </summary>
    public void Update()
    {
        if(isPressed && !isMove)
        {
            timer += Time.deltaTime;
            if(timer > CommonDefine.UI.Button_Press_Time)
            {
                // Clearing isPressed before the call makes the action fire once per press; a new
                // OnButton_Press resets timer for the next one.
                isPressed = false;
                OnButton_PressAction();
            }
        }
    }

}

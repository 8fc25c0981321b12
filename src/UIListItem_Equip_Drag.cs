/*
 * Lets an equipment cell be dragged out of its reusable scroll list and dropped on the surface
 * named "Sprite_Center" to act on the item. On drop it looks up the current equipment in
 * DataManager using the cell's slot and ID. It then hands the item to the visible level-up or
 * division panel. With the hero-management panel, it checks the item and sends an equip request
 * for the selected hero. A static isScroll flag and the scroll view's ScrollStop block list
 * scrolling and new drags from drag start until OnRelease.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIListItem_Equip_Drag : UIDragDropItem
{

	public UIListItem_Equip	m_EquipItem;
    /// <summary>
    /// Static, so it is shared by every drag item. OnDragStart sets it and only OnRelease clears
    /// it, so while one item is being dragged no other item can start a drag.
    /// </summary>
    static bool isScroll = false;

    public UIReuseDragScrollView m_uiReuseDragScrollView;

    /// <summary>
    /// Acts only on drops onto an object named "Sprite_Center"; a drop anywhere else goes straight
    /// to the base release.
    /// </summary>
    protected override void OnDragDropRelease(GameObject surface)
	{
		if (surface != null && surface.name.Equals("Sprite_Center"))
		{
			if(m_EquipItem == null)
			{
				return;
			}

			long EquipID = m_EquipItem.GetEquipID();
            int Slot = m_EquipItem.GetSlot();

            // A negative ID means the cell never loaded equipment, since the ID starts at -1. The
            // lookup fetches fresh data by slot and ID instead of trusting the cell's cached copy.
            if (EquipID >= 0)
            {
                RecvEquipInfo EquipInfo = DataManager.Instance.m_RecvEquipData.GetRecvEquipInfo_EquipID(Slot, EquipID);

                if(EquipInfo != null)
                {
                    // Only the first visible panel of level-up, division and hero management is
                    // handled, in that order.
                    if (UI.IsVisiblePanel<UIPanel_HeroEquipLevelUP>())
                    {
                        UI.GetPanel<UIPanel_HeroEquipLevelUP>((UIPanel_HeroEquipLevelUP panel) =>
                        {
                            if (panel != null)
                            {
                                panel.SetDragEquip(EquipInfo);
                            }
                        });
                    }
                    else if (UI.IsVisiblePanel<UIPanel_HeroEquipDivision>())
                    {
                        UI.GetPanel<UIPanel_HeroEquipDivision>((UIPanel_HeroEquipDivision panel) =>
                        {
                            if (panel != null)
                            {
                                panel.SetItemDevision(EquipInfo);
                            }
                        });
                    }
                    else if (UI.IsVisiblePanel<UIPanel_HeroManage>())
                    {
                        UI.GetPanel<UIPanel_HeroManage>((UIPanel_HeroManage panel) =>
                        {
                            if (panel != null)
                            {
                                RecvHeroInfo hInfo = panel.GetHeroInfo();
                                if (hInfo != null)
                                {
                                    // Checked in order: GetEquipCheck on the selected hero, then
                                    // whether any hero wears the item, then slot compatibility.
                                    // The equip request goes out only when all three pass.
                                    if (hInfo.GetEquipCheck(EquipInfo.m_nEquipID))
                                    {
                                        //현재 강제로 착용중인 장비는 교체할 수 없습니다.
                                        UI.OpenMessageBox(10000, 20054, true);
                                    }
                                    else if (!EquipInfo.m_nEquipHeroCode.Equals(0))
                                    {
                                        // 다른 용병이 사용중인 장비는 교체 할 수 없습니다.
                                        UI.OpenMessageBox(10000, 20055, true);
                                    }
                                    else
                                    {
                                        // Weapons and armour go to the slot stored in the
                                        // equipment data, once the selected hero's enable list
                                        // accepts them.
                                        long HeroCode = hInfo.m_nCode;
                                        int slot = EquipInfo.GetData_Slot();

                                        if (EquipInfo.GetData_Weapon())
                                        {
                                            List<string> enableEquip = panel.GetHeroInfo().GetData_EnableWeapon();
                                            if (EquipInfo.GeData_UseHero(enableEquip))
                                            {
                                                WebPacketManager.Instance.Send_Packet_Hero_SetEquip(HeroCode, slot, EquipInfo.m_nEquipID);
                                            }
                                            else
                                            {
                                                //착용할 수 없는 슬롯 
                                                UI.OpenMessageBox(10000, 20035, true);
                                            }
                                        }
                                        else if (EquipInfo.GetData_Armor())
                                        {
                                            List<string> enableEquip = panel.GetHeroInfo().GetData_EnableArmor();
                                            if (EquipInfo.GeData_UseHero(enableEquip))
                                            {
                                                WebPacketManager.Instance.Send_Packet_Hero_SetEquip(HeroCode, slot, EquipInfo.m_nEquipID);
                                            }
                                            else
                                            {
                                                //착용할 수 없는 슬롯 
                                                UI.OpenMessageBox(10000, 20035, true);
                                            }

                                        }
                                        else
                                        {
                                            // Other kinds go to slot 3 or 4: slot 4 when slot 3 is
                                            // filled and slot 4 is empty, otherwise slot 3. E.g.
                                            // codes 501 and 0 send to 4, codes 0 and 0 send to 3,
                                            // and two filled slots also send to 3.
                                            long E4ID = panel.GetHeroInfo().GetItemEquipCode(3);
                                            long E5ID = panel.GetHeroInfo().GetItemEquipCode(4);

                                            if (!E4ID.Equals(0) && E5ID.Equals(0))
                                            {
                                                WebPacketManager.Instance.Send_Packet_Hero_SetEquip(HeroCode, 4, EquipInfo.m_nEquipID);
                                            }
                                            else
                                            {
                                                WebPacketManager.Instance.Send_Packet_Hero_SetEquip(HeroCode, 3, EquipInfo.m_nEquipID);
                                            }
                                        }
                                    }
                                }
                            }
                        });
                    }
                }
            }
        }

        // The base release runs after the handling above on every path except the early return
        // when m_EquipItem is null.
        base.OnDragDropRelease(surface);
	}

    /// <summary>
    /// Refuses to start while any drag is active. Otherwise it stops the scroll view so the list
    /// does not move under the dragged item.
    /// </summary>
    public override void StartDragging()
    {
        if (isScroll) return;
        if (m_uiReuseDragScrollView != null)
            m_uiReuseDragScrollView.ScrollStop = true;
        base.StartDragging();
    }

    protected override void OnDragStart()
    {
        base.OnDragStart();

        isScroll = true;
    }

    /// <summary>
    /// Must be called when the drag ends; it lets the list scroll again and allows the next drag.
    /// </summary>
    public void OnRelease()
    {
        if (m_uiReuseDragScrollView != null)
            m_uiReuseDragScrollView.ScrollStop = false;

        isScroll = false;
    }
}

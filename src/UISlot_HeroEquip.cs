/*
 * Shows one hero equipment slot by creating a single equipment slot item from a prefab, then
 * filling the name, count and enchant point markers from that item's data. SetSlotEquipItem must
 * run first. Refresh_EquipInfo does nothing without the created item, and Reset_EquipStat,
 * SetEquipStat and GetMaterialEquipList use it directly. The stat methods toggle the select,
 * change and black overlay groups. m_EquipSelect is set by SetSelect and cleared by
 * SetEquipStat(equip, select), and it decides whether tapping an accessory reaches the item
 * tooltip panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISlot_HeroEquip : MonoBehaviour 
{
	public GameObject m_Prefab_HeroEquip;
	private UISlotItem_HeroEquip m_SlotItem_Equip = null;

	public UILabel m_Label_ItemName;
	public UILabel m_Label_Item_Count;
	public GameObject[] m_Object_Enchant_PointBG;
	public GameObject[] m_Object_Enchant_Point;
	public Transform m_Transform_Enchant;
	public GameObject m_Group_Info;
	public bool m_HeroEquip_Enchant_After;
	public bool m_Accessory;			// 악세서리는 수정 버튼 없음
	public bool m_Slot_2;				// 슬롯2 인지

	public GameObject m_Group_Select;
	public GameObject m_Group_Change;
	public GameObject m_Group_Black;
	private RecvEquipInfo m_Select_Equip;
	private bool m_EquipSelect;

	//장비 셋팅
	public void SetSlotEquipItem()
	{
		// Repeated calls reuse the existing item and only hide the enchant markers and the info
		// group again.
		if( m_SlotItem_Equip == null ) {
			GameObject obj = Instantiate(m_Prefab_HeroEquip, transform) as GameObject;
			obj.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
			obj.transform.localPosition = new Vector3(0, 0, 0);
			m_SlotItem_Equip = obj.GetComponent<UISlotItem_HeroEquip>();
		}

		for(int iii = 0; iii < m_Object_Enchant_PointBG.Length; iii++)
		{
			m_Object_Enchant_PointBG[iii].SetActive(false);
		}

		for(int jjj = 0; jjj < m_Object_Enchant_Point.Length; jjj++)
		{
			m_Object_Enchant_Point[jjj].SetActive(false);
		}

		if( m_Group_Info != null )
		{
			m_Group_Info.SetActive(false);
		}
	}

	//장비 Refresh
	public bool Refresh_EquipInfo(int itemSlot, long itemCode)
	{
		bool enable = false;
		
		if( m_SlotItem_Equip != null )
		{
			// The flag returned by the slot item becomes this method's result; it stays false when
			// no item was created.
			enable = m_SlotItem_Equip.SetData(itemSlot, itemCode, false, m_Slot_2);

			if(m_Label_ItemName != null ) {
				if( m_SlotItem_Equip != null )
				{
					m_Label_ItemName.text = m_SlotItem_Equip.GetItemName();
				}
				else {
					m_Label_ItemName.text = string.Empty;
				}
			}

			if(m_Label_Item_Count != null ) {
				if( m_SlotItem_Equip != null )
				{
					// The count label always shows a denominator of 1, as in 0/1 or 1/1.
					m_Label_Item_Count.text = string.Format("{0}/1",m_SlotItem_Equip.GetSelectItemCount());
				}
				else {
					m_Label_Item_Count.text = string.Empty;
				}
			}

			// A zero code hides the info group and every filled enchant point, but the enchant
			// backgrounds keep whatever state they had.
			if(itemCode.Equals(0))
			{
				if( m_Group_Info != null )
				{
					m_Group_Info.SetActive(false);
				}

				for(int iii = 0; iii < m_Object_Enchant_Point.Length; iii++)
				{
					m_Object_Enchant_Point[iii].SetActive(false);
				}
			}
			else
			{
				if( m_Group_Info != null )
				{
					m_Group_Info.SetActive(true);
				}

				if(m_Object_Enchant_PointBG.Length > 0)
				{
					int nMax = 0;
					if(m_SlotItem_Equip.GetItemInfo() != null)
					{
						nMax = m_SlotItem_Equip.GetItemInfo().GetData_MaxEnchant();
					}
					
					// One background marker is shown per possible enchant level, starting at index
					// 0. Markers past nMax aren't hidden here; only SetSlotEquipItem hides them.
					for(int iii = 0; iii < nMax; iii++)
					{
						m_Object_Enchant_PointBG[iii].SetActive(true);
					}
					
					// The marker row shifts left by 15 units per enchant level from a base of 75.
					// With nMax 3 it sits at x 30, and with nMax 5 at x 0.
					int divide = 15;
					int sizeWidth = divide * nMax;

					int move = 75 - sizeWidth;

					m_Transform_Enchant.localPosition = new Vector3(move,0,0);
				}

				if(m_Object_Enchant_Point.Length > 0)
				{
					for (int iii = 0; iii < m_Object_Enchant_Point.Length; iii++)
					{
						// With m_HeroEquip_Enchant_After set, one extra point is lit. At level 2
						// this lights indices 0 to 2 instead of 0 to 1.
						if (m_HeroEquip_Enchant_After == true)
						{
							if(m_SlotItem_Equip.GetItemInfo() != null)
							{
								if (m_SlotItem_Equip.GetItemInfo().m_nLevel + 1 > iii)
								{
									m_Object_Enchant_Point[iii].SetActive(true);
								}
								else
								{
									m_Object_Enchant_Point[iii].SetActive(false);
								}
							}
						}
						else
						{
							if(m_SlotItem_Equip.GetItemInfo() != null)
							{
								if (m_SlotItem_Equip.GetItemInfo().m_nLevel > iii)
								{
									m_Object_Enchant_Point[iii].SetActive(true);
								}
								else
								{
									m_Object_Enchant_Point[iii].SetActive(false);
								}
							}
						}
					}
				}
			}
		}

		return enable;
	}


	/// <summary>
	/// This getter and GetItemEquipInfo return 0 or null until SetSlotEquipItem has created the
	/// item.
	/// </summary>
	public long GetItemEquipCode()
	{
		if( m_SlotItem_Equip == null )
		{
			return 0;
		}
		
		return m_SlotItem_Equip.GetItemEquipID();
	}

	public RecvEquipInfo GetItemEquipInfo()
	{
		if( m_SlotItem_Equip == null )
		{
			return null;
		}
		
		return m_SlotItem_Equip.GetItemInfo();
	}

	public List<long> GetMaterialEquipList()
	{
		return m_SlotItem_Equip.GetMaterialEquipID();
	}

	public void Reset_EquipStat()
	{
		m_Group_Select.SetActive(false);
		m_Group_Change.SetActive(false);
		m_Group_Black.SetActive(false);
		m_SlotItem_Equip.Reset_EquipStat();
	}

	public void SetSelect()
	{
		m_EquipSelect = true;
		m_Group_Select.SetActive(true);
		m_Group_Change.SetActive(false);
	}

	public void SetEquipStat(RecvEquipInfo equip)
	{
		m_Select_Equip = equip;
		Reset_EquipStat();
	}
	/// <summary>
	/// A select value of true shows the select group and false shows the change group. The black
	/// overlay is left as it was, and m_EquipSelect is cleared so an accessory tap works again.
	/// </summary>
	public void SetEquipStat(RecvEquipInfo equip, bool select)
	{
		m_EquipSelect = false;
		m_Select_Equip = equip;
		m_Group_Select.SetActive(select);
		m_Group_Change.SetActive(!select);

		m_SlotItem_Equip.SetEquipStat(equip);
	}

	public void SetBlack()
	{
		m_Group_Black.SetActive(true);
	}

	public void OnButton_Select()
	{
		// 악세서리만 변경 가능, 하지만 이미 정보가 있는 경우 침범하지 않고 변경하기 위해서는 체크 처리 해줘야한다. 
		if (m_Accessory && m_EquipSelect == false)
		{
			// Only accessory slots not marked by SetSelect forward the tap to the item tooltip
			// panel.
			UI.GetPanel<UIPanel_Tooltip_Item>((UIPanel_Tooltip_Item panel) =>
			{
				if( panel != null )
				{
					panel.OnButton_ChageAccssory();
				}
			});
		}
	}
}

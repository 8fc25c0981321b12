/*
 * An equipment slot on the hero screens that shows one item by slot and equip ID and can also
 * collect picked items in m_Material_Equip. SetData behaves differently on the first fill, while
 * m_ItemInfo is null, than on later calls. On later calls the same ID refreshes the display, -1
 * clears the material list, 0 empties the slot, and another ID replaces the item and appends it to
 * the list. SetEquipStat compares this item's base stat with another item to pick an up, down or
 * same marker, and each SetData call hides that marker again. A click opens the item tooltip
 * unless an enchant, division or level-up panel is open, then tells the manage panel which slot
 * was chosen.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


public class UISlotItem_HeroEquip : MonoBehaviour
{
	public UISprite m_Sprite_Item;
	public UISprite m_Sprite_ItemBG;
	public UISprite m_Sprite_Frame;
	public UILabel m_Label_Level;
	public GameObject m_Object_Max;
	public UISprite m_Sprite_Use;

	public RecvEquipInfo m_ItemInfo;
	public long m_nEquipID;
	/// <summary>
	/// Slot reported to the manage panel on click. With slot2 it becomes 4, while the data lookup
	/// still uses itemSlot.
	/// </summary>
	public int m_nEquipSlot;
	public List<RecvEquipInfo> m_Material_Equip = new List<RecvEquipInfo>();

	public TweenScale m_Tween_Scale;
	public TweenAlpha m_Tween_Alpha_Item;

	private static bool isScroll = false;

	public GameObject m_Group_Stat;
	public UISprite m_Sprite_Stat;



	/// <summary>
	/// Returns true only when a filled slot is cleared with equipID 0; every other path returns
	/// false. With animation set, the intro tweens restart before any data is applied.
	/// </summary>
	public bool SetData( int itemSlot, long equipID, bool animation = false, bool slot2 = false)
	{
		bool ret = false;

		if ( animation == true )
		{
			SetAnimation();
		}


		// First fill: the material list is not touched here, so items are only collected on later
		// calls.
		if ( m_ItemInfo == null )
		{
			if(slot2 == true)
            {
				m_nEquipSlot = 4;
			}
			else
			{
				m_nEquipSlot = itemSlot;

			}
			

			
			m_nEquipID = equipID;

			// ID 0 hides the slot. A lookup miss also hides it but keeps the requested ID in
			// m_nEquipID.
			if ( equipID.Equals( 0L ) == true )
			{
				m_ItemInfo = null;
				gameObject.SetActive( false );
				ret = false;
			}
			else
			{
				m_ItemInfo = DataManager.Instance.m_RecvEquipData.GetRecvEquipInfo_EquipID( itemSlot, equipID );
				
				if ( m_ItemInfo == null )
				{
					gameObject.SetActive( false );
				}
				else
				{
					m_Sprite_Use.spriteName = "Hero_Use_E";

					// The use marker is hidden while the level-up panel is visible.
					if ( UI.IsVisiblePanel<UIPanel_HeroEquipLevelUP>() == true )
					{
						m_Sprite_Use.gameObject.SetActive( false );
					}
					else
					{
						m_Sprite_Use.gameObject.SetActive( true );
					}



					gameObject.SetActive( true );

					// The max badge shows only when level exactly equals max level.
					if ( m_ItemInfo.m_nLevel == m_ItemInfo.m_Max_Level )
					{
						m_Object_Max.SetActive( true );
					}
					else
					{
						m_Object_Max.SetActive( false );
					}

					m_Label_Level.text = string.Format( "+{0}", m_ItemInfo.m_nLevel );
					m_Sprite_ItemBG.spriteName = string.Format( "Item_Bg_{0}", m_ItemInfo.GetData_Grade() );
					m_Sprite_Frame.spriteName = string.Format( "Weapone_Frame_{0}", m_ItemInfo.GetData_Grade() );
					m_Sprite_Item.spriteName = m_ItemInfo.GetData_Icon();
				}

				ret = false;
			}
		}
		else
		{ 
			// The same ID refreshes labels and sprites from the held record without a new lookup,
			// and leaves the active state and list as they are.
			if ( m_nEquipID.Equals( equipID ) == true )
			{
				m_Sprite_Use.spriteName = "Hero_Use_E";

				if ( UI.IsVisiblePanel<UIPanel_HeroEquipLevelUP>() == true )
				{
					m_Sprite_Use.gameObject.SetActive( false );
				}
				else
				{
					m_Sprite_Use.gameObject.SetActive( true );
				}

				if ( m_ItemInfo.m_nLevel == m_ItemInfo.m_Max_Level )
				{
					m_Object_Max.SetActive( true );
				}
				else
				{
					m_Object_Max.SetActive( false );
				}

				m_Label_Level.text = string.Format( "+{0}", m_ItemInfo.m_nLevel );
				m_Sprite_ItemBG.spriteName = string.Format( "Item_Bg_{0}", m_ItemInfo.GetData_Grade() );
				m_Sprite_Frame.spriteName = string.Format( "Weapone_Frame_{0}", m_ItemInfo.GetData_Grade() );
				m_Sprite_Item.spriteName = m_ItemInfo.GetData_Icon();

				ret = false;
			}
			else if ( equipID.Equals( -1L ) == true )
			{
				m_Material_Equip.Clear();

				ret = false;
			}
			else
			{
				// 0 resets slot, ID, item and list and hides the object; this is the only branch
				// that returns true.
				if ( equipID.Equals( 0L ) == true )
				{
					m_nEquipSlot = 0;
					m_nEquipID = 0;
					m_ItemInfo = null;
					m_Material_Equip.Clear();

					gameObject.SetActive( false );

					ret = true;
				}
				else
				{
					// Any other ID replaces the shown item and adds it to the list. For example,
					// after picking A then B the list holds A and B and GetSelectItemCount returns
					// 2, while the slot shows B.
					if(slot2 == true)
                    {
						m_nEquipSlot = 4;
                    }
                    else
                    {
						m_nEquipSlot = itemSlot;
                    }
					
					m_nEquipID = equipID;
					m_ItemInfo = DataManager.Instance.m_RecvEquipData.GetRecvEquipInfo_EquipID( itemSlot, equipID );
					// Only a found item is added, since GetMaterialEquipID reads the id of each
					// entry in the list.
					if ( m_ItemInfo != null )
					{
						m_Material_Equip.Add( m_ItemInfo );
					}

					if ( m_ItemInfo == null )
					{
						gameObject.SetActive( false );
					}
					else
					{
						m_Sprite_Use.spriteName = "Hero_Use_E";

						if ( UI.IsVisiblePanel<UIPanel_HeroEquipLevelUP>() == true )
						{
							m_Sprite_Use.gameObject.SetActive( false );
						}
						else
						{
							m_Sprite_Use.gameObject.SetActive(true);
						}

						

						gameObject.SetActive( true );

						if ( m_ItemInfo.m_nLevel == m_ItemInfo.m_Max_Level )
						{
							m_Object_Max.SetActive( true );
						}
						else
						{
							m_Object_Max.SetActive( false );
						}

						m_Label_Level.text = string.Format( "+{0}", m_ItemInfo.m_nLevel );
						m_Sprite_ItemBG.spriteName = string.Format( "Item_Bg_{0}", m_ItemInfo.GetData_Grade() );
						m_Sprite_Frame.spriteName = string.Format( "Weapone_Frame_{0}", m_ItemInfo.GetData_Grade() );
						m_Sprite_Item.spriteName = m_ItemInfo.GetData_Icon();
					}

					ret = false;
				}
			}
		}

		m_Group_Stat.SetActive( false );

		return ret;
	}
	public void Reset_EquipStat()
	{
		m_Group_Stat.SetActive( false );
	}
	/// <summary>
	/// Shows up when this item's base stat is higher than equip's, down when lower and same when
	/// equal. An empty slot shows up without reading equip.
	/// </summary>
	public void SetEquipStat(RecvEquipInfo equip)
    {
		m_Group_Stat.SetActive( true );
		m_Sprite_Stat.gameObject.SetActive( true );

		if ( m_ItemInfo == null )
		{
			m_Sprite_Stat.spriteName = "Hero_Tip_Up";
			return;
		}

		if ( m_ItemInfo.GetData_EquipBaseStat() > equip.GetData_EquipBaseStat() )
        {
			m_Sprite_Stat.spriteName = "Hero_Tip_Up";
        }
		else if ( m_ItemInfo.GetData_EquipBaseStat() < equip.GetData_EquipBaseStat() )
		{
			m_Sprite_Stat.spriteName = "Hero_Tip_Down";
		}
		else
		{
			m_Sprite_Stat.spriteName = "Hero_Tip_same";
		}
	}

	/// <summary>
	/// Restarts both tweens from their start, so the item scales from 0.8 to full size over 0.5 s
	/// and fades from 0 to 1 over 1 s.
	/// </summary>
	private void SetAnimation()
	{
		m_Tween_Scale.from = new Vector3( 0.8f, 0.8f, 0.8f );
		m_Tween_Scale.to = new Vector3( 1.0f, 1.0f, 1.0f );
		m_Tween_Scale.duration = 0.5f;
		m_Tween_Scale.enabled = true;
		m_Tween_Scale.ResetToBeginning();

		m_Tween_Alpha_Item.from = 0;
		m_Tween_Alpha_Item.to = 1;
		m_Tween_Alpha_Item.duration = 1.0f;
		m_Tween_Alpha_Item.enabled = true;
		m_Tween_Alpha_Item.ResetToBeginning();
	}

	/// <summary>
	/// Returns an empty string for an empty slot.
	/// </summary>
	public string GetItemName()
	{
		string name = string.Empty;

		if ( m_ItemInfo != null )
		{
			name = m_ItemInfo.GetData_Name();
		}

		return name;
	}
	public long GetItemEquipID()
	{
		return m_nEquipID;
	}
	/// <summary>
	/// Builds a new list of IDs in pick order on each call.
	/// </summary>
	public List<long> GetMaterialEquipID()
	{
		List<long> arry = new List<long>();

		for ( int i = 0; i < m_Material_Equip.Count; i++ )
		{
			arry.Add( m_Material_Equip[ i ].m_nEquipID );
		}

		return arry;
	}
	public RecvEquipInfo GetItemInfo()
	{
		return m_ItemInfo;
	}

	public int GetSelectItemCount()
	{
		return m_Material_Equip.Count;
	}

	/// <summary>
	/// Only acts while the hero manage panel is visible. The manage panel is told the slot whether
	/// or not the tooltip opened, and for slot2 fills that slot is 4.
	/// </summary>
	public void OnButton_Click()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );


		if ( UI.IsVisiblePanel<UIPanel_HeroManage>() == true )
		{
			if ( UI.IsVisiblePanel<UIPanel_HeroEquipEnchant>() == false &&
				 UI.IsVisiblePanel<UIPanel_HeroEquipDivision>() == false &&
				 UI.IsVisiblePanel<UIPanel_HeroEquipLevelUP>() == false )
			{
				UI.SetVisiblePanel<UIPanel_Tooltip_Item>( true, delegate ( UIPanel_Tooltip_Item uiPanel )
				{
					if ( uiPanel != null )
					{
						uiPanel.SetData( m_ItemInfo, false, true, true );
					}
				} );
			}


			UI.GetPanel<UIPanel_HeroManage>( delegate ( UIPanel_HeroManage panel )
			{
				if ( panel != null )
				{
					panel.SetSelect_EquipItem( m_nEquipSlot );
				}
			} );
		}
	}
}

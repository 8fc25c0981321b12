/*
 * Shows a scrollable grid of the user's equipment, filtered by grade checkboxes and ordered by the
 * chosen sort, and lets up to ten items be picked into a row of slot widgets. SetInfo is the entry
 * point: it empties the slots through RefreshSetting and then adds the given item through
 * SetItemDevision. Each change to the selection, whether an add, a delete or a minus button,
 * recomputes the count label and the summed gold and elixir from m_List_Division, then rebuilds
 * the grid without resetting its scroll. OnButton_Division checks a cost against the user's gold
 * and, after confirmation, sends the selected equipment IDs through Send_Packet_EquipSell.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using static Sort;


public class UIPanel_HeroEquipDivision : UI_Panel
{
	public UIReuseGrid m_Equip_Grid;
	public UIPanel m_ScrollView;
	public UILabel m_Label_ItemCount;   
	public UILabel m_Label_Coin;        
	public UILabel m_Label_Warning;     
	public GameObject m_Button_Use;     
	public GameObject m_Button_NoUse;   
	public UIMainUI_Topbar m_TopBar;    
	public GameObject m_Check_Normal;   
	public GameObject m_Check_Rare;     
	public GameObject m_Check_Hero;     
	public GameObject m_Check_Legend;   
	public GameObject m_Group_NoItem;   
	public UILabel    m_Label_Gold;     
	public UILabel    m_Label_Elixir;   

	public GameObject m_Prefab_HeroEquip;
	public GameObject[] m_Group_Use;
	public  GameObject[] m_Button_Minus;         
	public  Transform[] m_Transform_SlotItem; 

	/// <summary>
	/// Created on first use by SetSlotEquipItem, one entry per m_Transform_SlotItem. A slot whose
	/// GetItemEquipID is 0 counts as empty. Loops bounded by m_MaxCount index this array,
	/// m_Group_Use and m_Button_Minus, so each of them needs at least ten entries.
	/// </summary>
	private UISlotItem_HeroEquip[] m_SlotItem;
	/// <summary>
	/// Selected items in pick order. SetItemDevision rejects duplicate m_nEquipID values and stops
	/// adding at m_MaxCount.
	/// </summary>
	private List<RecvEquipInfo> m_List_Division = new List<RecvEquipInfo>();

	private const int m_MaxCount = 10;

	public GameObject m_Group_Sort;
	public GameObject[] m_Object_SortCheck;
	public UILabel m_Label_Sort;
	/// <summary>
	/// Values 0, 1 and 2 choose the comparer in SetData_List. Any other value leaves the list in
	/// the order it was returned.
	/// </summary>
	private int m_SortType;
	RecvHeroInfo m_SelectHero;
	private bool m_isInvalidateState = false;

	protected override void OnAwake()
	{
		UI.AddPanel(this);	

		EnableFade(0.2f, 0.0f);
	}

	private void OnEnable()
	{
		m_isInvalidateState = false;

		ResetSetting();
	}

	private void ResetSetting()
	{
		if(m_TopBar != null)
		{
			m_TopBar.SetData(true);
		}

	}
	
	/// <summary>
	/// Resets the panel to an empty selection. It creates the slots if needed, which must happen
	/// before the slot loop indexes them. It then closes the sort popup, checks only the first sort
	/// option, clears all ten slots and the selection, and zeroes the count and coin labels. It
	/// does not rebuild the grid; SetInfo relies on SetItemDevision to do that.
	/// </summary>
	public void RefreshSetting()
	{
		SetSlotEquipItem();
	
		m_Group_Sort.SetActive(false);
		for(int i=0; i<m_Object_SortCheck.Length; i++)
		{
			if(i.Equals(0))
			{
				m_Object_SortCheck[i].SetActive(true);
			}
			else
			{
				m_Object_SortCheck[i].SetActive(false);
			}
		}
		m_Equip_Grid.gameObject.SetActive(true);


		if(m_TopBar != null)
		{
			m_TopBar.SetData(false);
		}

		m_Button_NoUse.SetActive(true);
		m_Button_Use.SetActive(false);

		for ( int i = 0 ; i < m_MaxCount ; ++i)
		{
			m_SlotItem[i].SetData( 0 , 0 , false, false );
			m_Group_Use[i].SetActive(false);
			m_Button_Minus[i].SetActive(false);
		}
		m_List_Division.Clear();

		// Text 326 is formatted with two arguments, the selected count and m_MaxCount, which are 0
		// and 10 here.
		m_Label_ItemCount.text = string.Format( LocalizationManager.Instance.GetTextValue(326) , 0 , m_MaxCount );

		m_Label_Coin.text = "0";
	}
	/// <summary>
	/// Instantiates the slot prefab under each slot transform on the first call only; later calls
	/// keep the existing widgets.
	/// </summary>
	public void SetSlotEquipItem()
	{
		if(m_SlotItem == null)
		{
			m_SlotItem = new UISlotItem_HeroEquip[m_Transform_SlotItem.Length];

			for( int i = 0 ; i < m_Transform_SlotItem.Length ; ++i)
			{
				GameObject slotObj = GameObject.Instantiate(m_Prefab_HeroEquip, m_Transform_SlotItem[i]);
				slotObj.transform.localScale = new Vector3(0.8f , 0.8f , 0.8f);	
				slotObj.transform.localPosition = new Vector3(0.0f , 0.0f , 0.0f);	
				m_SlotItem[i] = slotObj.GetComponent<UISlotItem_HeroEquip>();
			}
		}
	}
	/// <summary>
	/// Moves the scroll view back to its origin by zeroing both its local position and its clip
	/// offset. An attached SpringPanel gets strength 0 so it no longer moves the view toward an
	/// earlier target.
	/// </summary>
	public void ResetPos()
        {
            if(m_ScrollView == null)
                return;

            SpringPanel _springPanel = m_ScrollView.GetComponent<SpringPanel>();
            if (_springPanel != null)
            {
                _springPanel.strength = 0;
            }
            m_ScrollView.transform.localPosition = new Vector3(0, 0, 0);
            m_ScrollView.clipOffset = new Vector2(0, 0);
        }

	/// <summary>
	/// Rebuilds the grid from the full equipment list. Passing false for refreshList keeps the
	/// current scroll position; the selection methods do this so the view stays put after each
	/// pick.
	/// </summary>
	private void SetData_List(bool refreshList = true)
	{
            if ( refreshList == true )
            {
			ResetPos();
		}

		m_Equip_Grid.ClearItem ( false );

		List<RecvEquipInfo> allList_item = DataManager.Instance.m_RecvEquipData.GetRecvEquipInfo_Total();

		// Sort_Equip receives m_SelectHero, so the hero has to be set before the list is built.
		if ( m_SortType.Equals(0) )
		{
			allList_item.Sort ( new Sort_Equip(Type.AttackType , false , m_SelectHero ));
		}
		else if ( m_SortType.Equals(1) )
		{
			allList_item.Sort ( new Sort_Equip(Type.Enchant , false , m_SelectHero ));
		}
		else if ( m_SortType.Equals(2) )
		{
			allList_item.Sort ( new Sort_Equip(Type.Class , false , m_SelectHero ));
		}

		// An item passes when its grade, 1 to 4, has an active check object. With all four checks
		// off, nothing passes and the no-item group is shown.
		int totalCount = 0;
		for ( int i = 0 ; i < allList_item.Count ; ++i)
		{
			RecvEquipInfo info = allList_item[i];

			bool isShow = false;

			if(m_Check_Normal.activeSelf)
			{
				if(info.GetData_Grade().Equals(1))
				{
					isShow = true;
				}
			}

			if(m_Check_Rare.activeSelf)
			{
				if(info.GetData_Grade().Equals(2))
				{
					isShow = true;
				}
			}

			if(m_Check_Hero.activeSelf)
			{
				if(info.GetData_Grade().Equals(3))
				{
					isShow = true;
				}
			}

			if(m_Check_Legend.activeSelf)
			{
				if(info.GetData_Grade().Equals(4))
				{
					isShow = true;
				}
			}	
			// A nonzero m_nEquipHeroCode hides the item whatever its grade.
			if(!info.m_nEquipHeroCode.Equals(0))
			{
				isShow = false;
			}

			if(isShow)
			{
				// The cell receives i, the item's index in the sorted full list, not its row among
				// the shown items. For example, if only items 0 and 2 pass, the two rows carry 0
				// and 2.
				UIListItem_EquipCellData data = new UIListItem_EquipCellData(i,info);
				m_Equip_Grid.AddItem ( data , false );
				totalCount++;
			}
			
		}

		m_Equip_Grid.UpdateAllCellData();

		if(totalCount.Equals(0))
		{
			m_Group_NoItem.SetActive(true);
		}
		else
		{
			m_Group_NoItem.SetActive(false);
		}
	}

	/// <summary>
	/// Stores the hero first so that sorting uses it. RefreshSetting must run before
	/// SetItemDevision so the slots exist and the selection is empty when info becomes the first
	/// pick.
	/// </summary>
	public void SetInfo(RecvEquipInfo info, RecvHeroInfo heroInfo)
	{
		m_SelectHero = heroInfo;
		RefreshSetting();
		SetItemDevision(info);
	}
        /// <summary>
        /// Clears the selection like RefreshSetting does, but also returns the sort to its first
        /// option and rebuilds the grid with the scroll reset. It indexes m_SlotItem directly, so
        /// SetSlotEquipItem must have run already.
        /// </summary>
        public void RefreshInfo()
        {
            if (m_TopBar != null)
            {
                m_TopBar.SetData(false);
            }

            m_Button_NoUse.SetActive(true);
            m_Button_Use.SetActive(false);
            m_List_Division.Clear();
            for (int i = 0; i < m_MaxCount; ++i)
            {
                m_Group_Use[i].SetActive(false);
                m_Button_Minus[i].SetActive(false);
                m_SlotItem[i].SetData(0, 0, false, false);
            }

            m_Label_Gold.text = "0";
            m_Label_Elixir.text = "0";

		Refresh_Sort();
	
            SetData_List();
        }

	/// <summary>
	/// Adds item and returns true. It returns false after a notice when ten items are already
	/// selected, or after a message box when an entry with the same m_nEquipID is already present.
	/// The item goes into the first slot whose equip ID is 0.
	/// </summary>
	public bool SetItemDevision(RecvEquipInfo item)
	{
		if(m_List_Division == null)
		{
			m_List_Division = new List<RecvEquipInfo>();
		}

		if( m_List_Division.Count.Equals(m_MaxCount) )
		{
			UI.OpenToastNotice(20033);
			return false;
		}
		
		bool beforeContain = false;
		for ( int i = 0 ; i <  m_List_Division.Count; ++i )
		{
			if( m_List_Division[i].m_nEquipID.Equals(item.m_nEquipID) )
			{
				beforeContain = true;
				break;
			}
		}
		if(beforeContain)
		{
					UI.OpenMessageBox(
							(int)UIMessageBox.MessageBoxType.Type_Ok ,
							20001 ,
							true ,
							false ,
										null );	
			return false;
		}
		
		m_List_Division.Add(item);

		for ( int i = 0 ; i < m_SlotItem.Length ; ++i )
		{
			if ( m_SlotItem[i].GetItemEquipID().Equals(0) )
			{
							m_SlotItem[i].SetData( item.GetData_Slot() , item.m_nEquipID , false, false );
							m_Group_Use[i].SetActive(true);
				break;
			}
		}

		// Minus buttons are re-derived from every slot, so a button shows exactly where a slot
		// holds an item.
		for ( int i = 0 ; i < m_SlotItem.Length ; ++i )
		{
			if ( m_SlotItem[i].GetItemEquipID().Equals(0) )
			{
							m_Button_Minus[i].SetActive(false);
			}
			else
			{
							m_Button_Minus[i].SetActive(true);
			}
		}

		m_Label_ItemCount.text = string.Format( LocalizationManager.Instance.GetTextValue(326) , m_List_Division.Count , m_MaxCount );
		
		// Totals are summed again from the whole selection rather than adjusted. Each sell value
		// is cast to int before adding, so items worth 150 and 75 gold give a label of 225.
		int totalGold = 0;
		int totalElixir = 0;

		for ( int i = 0 ; i < m_List_Division.Count ; ++i )
		{
			totalGold += (int)m_List_Division[i].GetData_SellGold();
			totalElixir += (int)m_List_Division[i].GetData_SellElixir();
		}

		m_Label_Gold.text = totalGold.ToString();
		m_Label_Elixir.text = totalElixir.ToString();

		m_Button_NoUse.SetActive(false);
		m_Button_Use.SetActive(true);


		// The grid is rebuilt with the scroll kept so its cells can reflect the new selection in
		// place.
		SetData_List(false);

		return true;
	}

	/// <summary>
	/// Reports whether an entry with item's m_nEquipID is selected; it returns false when nothing
	/// is selected.
	/// </summary>
	public bool CheckDivision(RecvEquipInfo item)
	{
		if(m_List_Division.Count.Equals(0))
		{
			return false;
		}
		bool isDivision = false;
		for ( int i = 0 ; i < m_List_Division.Count ; ++i )
		{
			if ( m_List_Division[i].m_nEquipID.Equals(item.m_nEquipID) )
			{
				isDivision = true;
			}
		}
		return isDivision;
	}
	/// <summary>
	/// Removes the first selection entry and the first slot holding item's m_nEquipID, then
	/// refreshes the labels and the grid. It returns false only when nothing is selected, and true
	/// even when the ID was not found.
	/// </summary>
	public bool DeleteDivision(RecvEquipInfo item)
	{
		if(m_List_Division.Count.Equals(0))
		{
			return false;
		}

		for ( int i = 0 ; i < m_List_Division.Count ; ++i )
		{
			if ( m_List_Division[i].m_nEquipID.Equals(item.m_nEquipID) )
			{
				m_List_Division.RemoveAt(i);
				break;
			}
		}

		for ( int i = 0 ; i < m_SlotItem.Length ; ++i )
		{
			if ( m_SlotItem[i].GetItemEquipID().Equals(item.m_nEquipID) )
			{
							m_SlotItem[i].SetData( 0 , 0 , false, false );
							m_Group_Use[i].SetActive(false);
							m_Button_Minus[i].SetActive(false);
				break;
			}
		}
		
		m_Label_ItemCount.text = string.Format( LocalizationManager.Instance.GetTextValue(326) , m_List_Division.Count , m_MaxCount );
		
		int totalGold = 0;
		int totalElixir = 0;
		for ( int i = 0 ; i < m_List_Division.Count ; ++i )
		{
			totalGold += (int)m_List_Division[i].GetData_SellGold();
			totalElixir += (int)m_List_Division[i].GetData_SellElixir();

		}

		m_Label_Gold.text = totalGold.ToString();
		m_Label_Elixir.text = totalElixir.ToString();

		SetData_List(false);

		return true;
	}

		/// <summary>
		/// The slot index arrives as a string, so "3" clears slot 3; Convert.ToInt32 throws on text
		/// that is not a number. The selection entry matching that slot's equip ID is removed, and
		/// the slot is cleared even when no entry matches.
		/// </summary>
		public void OnButton_Minus( string number)
		{
			SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

			int slotNum = System.Convert.ToInt32(number);
			for ( int i = 0 ; i < m_List_Division.Count ; ++i )
			{
					if ( m_List_Division[i].m_nEquipID.Equals(m_SlotItem[slotNum].GetItemEquipID()) )
					{
							m_SlotItem[slotNum].SetData( 0 , 0 , false, false );
							m_List_Division.RemoveAt(i);
						break;
					}
			}
			m_SlotItem[slotNum].SetData( 0 , 0 , false, false );
			
			m_Group_Use[slotNum].SetActive(false);
			m_Button_Minus[slotNum].SetActive(false);
			
			m_Label_ItemCount.text = string.Format( LocalizationManager.Instance.GetTextValue(326) , m_List_Division.Count , m_MaxCount );
			
			int totalGold = 0;
			int totalElixir = 0;
			for ( int i = 0 ; i < m_List_Division.Count ; ++i )
			{
					totalGold += (int)m_List_Division[i].GetData_SellGold();
					totalElixir += (int)m_List_Division[i].GetData_SellElixir();
			}

			m_Label_Gold.text = totalGold.ToString();
			m_Label_Elixir.text = totalElixir.ToString();


			SetData_List(false);
		}

	/// <summary>
	/// An empty selection only shows a message box and sends nothing.
	/// </summary>
	public void OnButton_Division()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);


		if ( m_List_Division.Count.Equals(0) )
		{

			UI.OpenMessageBox(
			(int)UIMessageBox.MessageBoxType.Type_Ok ,
			20002 ,
			true ,
			false ,
			null );	
			return;
		}

		// 만약 분해비용보다 골드가 적다면
		int coin = m_List_Division.Count*200;
		// coin is 200 per selected item. For example, four items need 800 gold, so a user holding
		// 799 gets only the toast and nothing is sent.
		if(DataManager.Instance.m_RecvUserData.m_nGold < coin)
		{
			UI.OpenToastNotice(20045);
			return;
		}


		// Text 371 is formatted with the selected count for the confirmation box.
		string message = string.Format(  LocalizationManager.Instance.GetTextValue(371) ,m_List_Division.Count );
		
		UI.OpenMessageBox(
			(int)UIMessageBox.MessageBoxType.Type_Ok ,
			message ,
			false,
			true ,
			false,
			(bool result)=>
			{
				// The IDs are collected inside the callback, so they reflect m_List_Division at
				// the moment of confirmation. Nothing is sent when the box returns false.
				if(result)
				{
					List<long> list = new List<long>();
					for( int i = 0 ; i < m_List_Division.Count ; ++i )
					{
						list.Add(m_List_Division[i].m_nEquipID);
					}

				   
					WebPacketManager.Instance.Send_Packet_EquipSell( list );
				}
			});
	}
	
		/// <summary>
		/// Hides this panel, then asks UIPanel_HeroManage, when the callback gets one, to refresh
		/// its list with false.
		/// </summary>
		public override void OnButtonClose()
		{
			SoundManager.Get().PlayEffect(SSGEffectType.UI_Cancel);
        	SetVisible(false);
				
        	UI.GetPanel<UIPanel_HeroManage>( (UIPanel_HeroManage panel)=>
			{
				if(panel != null)
				{
					panel.RefreshList(false);
				}
			});
		}

		/// <summary>
		/// Returns the sort controls to the first option: it checks index 0, unchecks the rest,
		/// sets the label from text 115 and closes the popup. It does not rebuild the grid;
		/// RefreshInfo does that right after calling it.
		/// </summary>
		private void Refresh_Sort()
		{
				for(int i=0; i<m_Object_SortCheck.Length; i++)
				{
						if(i.Equals(0))
						{
							if(!m_SortType.Equals(i))
							{
								m_SortType = i;
								m_Object_SortCheck[i].SetActive(true);
							}
						}
						else
						{
							m_Object_SortCheck[i].SetActive(false);
						}
				}

				m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(115);
				m_Group_Sort.SetActive(false);
		}

		public void OnButton_Sort()
		{
			SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
			if(m_Group_Sort.activeSelf)
			{
					m_Group_Sort.SetActive(false);
			}else
			{
					m_Group_Sort.SetActive(true);
			}
		}

		/// <summary>
		/// Selects sort 0. The grid is rebuilt only when the sort type changes, while the other
		/// checks, the label and the popup are updated on every call. OnButton_Sort_2 and
		/// OnButton_Sort_3 do the same for indices 1 and 2.
		/// </summary>
		public void OnButton_Sort_1()
		{
			SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
				for(int i=0; i<m_Object_SortCheck.Length; i++)
				{
						if(i.Equals(0))
						{
							if(!m_SortType.Equals(i))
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
		public void OnButton_Sort_2()
		{
			SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
				for(int i=0; i<m_Object_SortCheck.Length; i++)
				{
						if(i.Equals(1))
						{
							if(!m_SortType.Equals(i))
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
		public void OnButton_Sort_3()
		{
			SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
				for(int i=0; i<m_Object_SortCheck.Length; i++)
				{
						if(i.Equals(2))
						{
							if(!m_SortType.Equals(i))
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
			SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
			m_Group_Sort.SetActive(false);
		}

	/// <summary>
	/// Each grade toggle flips its check object, which SetData_List reads through activeSelf as its
	/// filter, and then rebuilds the grid with the scroll reset.
	/// </summary>
	public void OnButton_CheckNormal()
	{
		if(m_Check_Normal.activeSelf)
		{
			m_Check_Normal.SetActive(false);
		}else
		{
			m_Check_Normal.SetActive(true);
		}

		SetData_List();
	}

	public void OnButton_ChckRare()
	{
		if(m_Check_Rare.activeSelf)
		{
			m_Check_Rare.SetActive(false);
		}else
		{
			m_Check_Rare.SetActive(true);
		}

		SetData_List();
	}
	public void OnButton_CheckHero()
	{
		if(m_Check_Hero.activeSelf)
		{
			m_Check_Hero.SetActive(false);
		}else
		{
			m_Check_Hero.SetActive(true);
		}

		SetData_List();
	}

	public void OnButton_CheckLegend()
	{
		if(m_Check_Legend.activeSelf)
		{
			m_Check_Legend.SetActive(false);
		}else
		{
			m_Check_Legend.SetActive(true);
		}

		SetData_List();
	}

}

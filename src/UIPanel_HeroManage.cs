/*
 * Drives the hero-management screen: it picks a hero and shows its 3D model, name, info and skill
 * details and four equip slots. It also lists equipment in a reusable grid, filtered by three
 * checkboxes and sorted by options stored in OptionManager. OnEnable clears the grid, the target
 * hero and the tab markers, then calls Invalidate. OnInvalidate marks the panel as invalidated
 * and, if it is visible, RefreshSetting rebuilds the sort labels, opens the info tab and selects a
 * hero through SetHeroInfo. The active object in m_Button_Top is the tab state that the list
 * builders and GetButtonState read, and OnButtonClose returns to the panel chosen by SetFrom.
 */
using UnityEngine;
using System.Collections.Generic;
using Item = CommonDefine.UI.Item;

public class UIPanel_HeroManage : UI_Panel
{
	/// <summary>
	/// Holds the equipment cells for every list this panel builds: weapons, defense, accessories,
	/// or the checkbox-filtered mix from SetData_EquipList.
	/// </summary>
	public UIReuseGrid 			m_WeaponGrid;
  	public UISlot_HeroEquip		m_Slot_Weapon;
	public UISlot_HeroEquip		m_Slot_Defense;
	public UISlot_HeroEquip		m_Slot_Accessory1;
	public UISlot_HeroEquip		m_Slot_Accessory2;
	public UIPanel				m_ScrollView;

	public GameObject			m_Object_HeroList;
	public UIHeroManage_HeroList m_HeroList;

	/// <summary>
	/// Tab markers, of which at most one is active: index 0 goes with the info group, 1 with the
	/// skill group and 2 with the equipment group, as set by OnButton_Weapon, OnButton_Defense and
	/// OnButton_Accessory.
	/// </summary>
	public GameObject[]			m_Button_Top;

	public GameObject			m_Group_Sort;
	public GameObject			m_Group_Sort_UP;
	public GameObject			m_Group_Sort_Down;
	public GameObject[]			m_Object_SortCheck;

	public GameObject			m_Group_Hero_Sort;
	public GameObject			m_Group_Hero_Sort_UP;
	public GameObject			m_Group_Hero_Sort_Down;
	public GameObject[]			m_Object_Hero_SortCheck;

	public GameObject			m_Group_HeroInfo;
	public GameObject			m_Group_HeroSkill;
	public GameObject			m_Group_HeroItem;
 	public UITooltip_HeroInfo	m_HeroInfo;
	public UITooltip_DetailInfo	m_DetailInfo;
	
	public GameObject			m_Group_HotTime;
	public GameObject			m_Group_Hero;
	public UILabel				m_Label_Hero_Name;

	public GameObject			m_CheckBox_Weapon;
	public GameObject			m_CheckBox_Defense;
	public GameObject			m_CheckBox_Accessory;

	public UISprite				m_Sprite_Weapon;
	public UISprite				m_Sprite_Armor;
	public UILabel				m_Label_Sort;
	public UILabel				m_Label_Hero_Sort;
	
	/// <summary>
	/// The hero currently shown; SetHeroInfo resolves it, preferring the copy held in DataManager's
	/// hero data over the object passed in.
	/// </summary>
	RecvHeroInfo 				m_SelectHero;
	/// <summary>
	/// Copied from m_SelectHero at the end of each successful SetHeroInfo and cleared by
	/// ResetSetting; the detail and skill tooltip buttons and GetTargetHeroCode read it.
	/// </summary>
	RecvHeroInfo				m_TargetHero = null;

	/// <summary>
	/// False from OnEnable until OnInvalidate runs, so RefreshSetting does nothing in between.
	/// </summary>
	bool						m_isInvalidateState = false;
			
	/// <summary>
	/// Set once the equipment tab has been opened since the last OnEnable; OnButtonClose then
	/// clears the equipment new-marks.
	/// </summary>
	bool						m_ViewEquipTab = false;
	
	/// <summary>
	/// Chooses the panel OnButtonClose returns to: 0 main UI, 1 deck mode, 2 AI battle, 3 PVE world
	/// map; with any other value, closing only plays the sound, closes the inventory model and may
	/// clear marks, leaving this panel visible.
	/// </summary>
	int 						m_From = 0;

	/// <summary>
	/// One-shot flag that forces the next SetHeroInfo to rebuild even when the same hero is picked
	/// again.
	/// </summary>
	bool 						m_Reload = false;

	public void SetReload(bool reload) { m_Reload = reload; }
	public void SetFrom(int index) 		{ m_From = index; 		}

	/// <summary>
	/// Registers the panel with UI and sets zero fade-in and fade-out delays.
	/// </summary>
	protected override void OnAwake()
	{
		UI.AddPanel(this);
		EnableFade(0f, 0f);
		m_Reload = false;
	}

	protected override void OnInvalidate()
	{
		m_isInvalidateState = true;

		if(IsVisible())
			RefreshSetting();
	}
	
	public void SetEnableFade(float inDelay, float outDelay)
	{
		EnableFade(inDelay,outDelay);
	}

	/// <summary>
	/// Order matters here: the state is cleared and the invalidate flag lowered before Invalidate,
	/// so the refresh that follows starts from no target hero and no active tab.
	/// </summary>
	void OnEnable()
	{
		ResetSetting();
		m_isInvalidateState = false;
		Invalidate();
	}

	/// <summary>
	/// Reloads the grid for whichever of tabs 0, 1 and 2 is active, tested in that order; when none
	/// is active, nothing is loaded.
	/// </summary>
	void SetSort()
	{
		for(int i = 0; i < m_Button_Top.Length; i++)
		{
			if(m_Button_Top[0].activeSelf)
				SetData_Weapon();
			else if(m_Button_Top[1].activeSelf)
				SetData_Defense();
			else if(m_Button_Top[2].activeSelf)
				SetData_Accessory();
		}
	}

	/// <summary>
	/// Shows the UP group when hero sorting is ascending and the Down group otherwise, then has the
	/// hero list re-sort with the stored mode and direction.
	/// </summary>
	void SetHeroSort()
	{
		if(OptionManager.Sort_DeckMode_Hero_UP)
		{
			m_Group_Hero_Sort_UP.SetActive(true);
			m_Group_Hero_Sort_Down.SetActive(false);
		}
		else
		{
			m_Group_Hero_Sort_UP.SetActive(false);
			m_Group_Hero_Sort_Down.SetActive(true);
		}
		
		m_HeroList.SetData_Hero(false, OptionManager.Sort_DeckMode_Hero, OptionManager.Sort_DeckMode_Hero_UP);
	}

	/// <summary>
	/// Clears the grid, forgets the target hero and the equipment-tab flag, and deactivates every
	/// tab marker; RefreshSetting later activates tab 0 again.
	/// </summary>
	void ResetSetting()
	{
		m_WeaponGrid.ClearItem(true);
		
		m_TargetHero = null;

		m_ViewEquipTab = false;

		for(int i = 0; i < m_Button_Top.Length; i++)
			m_Button_Top[i].SetActive(false);
	}

	void RefreshSetting()
	{
		// Skips the rebuild until OnInvalidate has set the flag.
		if(!m_isInvalidateState)
			return;
		
		// Only on widescreen displays is the hero group moved to (-30, 20, 0); other display types
		// keep its current position.
		if(UnityUtil.GetDisplayType().Equals(DisplayType.Widescreen))
		{
			m_Group_Hero.transform.localPosition = new Vector3(-30, 20, 0);
		}

		DataManager.Instance.m_RecvHeroData.CheckIsUse();

		// Hides both sort popups and re-syncs their check marks and labels with the stored options
		// before the tabs are reset.
		Reset_Sort();
		
		for(int i = 0; i < m_Button_Top.Length; i++)
			m_Button_Top[i].SetActive(i.Equals(0) ? true : false);

		m_Slot_Weapon.SetSlotEquipItem();
		m_Slot_Defense.SetSlotEquipItem();
		m_Slot_Accessory1.SetSlotEquipItem();
		m_Slot_Accessory2.SetSlotEquipItem();

		// Right after OnEnable, m_TargetHero is null, so unless SetTargetHero was called since,
		// SetHeroInfo falls back to its default hero; refreshList is true so the hero list is
		// rebuilt.
		SetHeroInfo(m_TargetHero, true, false);
		
		m_Group_HeroInfo.SetActive(true);
		m_Group_HeroSkill.SetActive(false);
		m_Group_HeroItem.SetActive(false);
 		m_HeroInfo.SetData(m_SelectHero);
	
		#region First
		//강화이벤트
		if(DataManager.Instance.m_HotTimeInfoData.CheckHotTime_EnchantEquipExp().Equals(1))
			m_Group_HotTime.SetActive(true);
		else
			m_Group_HotTime.SetActive(false);
		#endregion

		//매칭중인 경우 패널 변경		

      	UI.GetPanel<UIPanel_PVPBattleMatching>((panel) => {
         	// When the PVP matching panel is showing, it is moved to one depth above this panel's
         	// UIPanel and told SetMove_In(false).
         	if(panel != null && panel.IsVisible()) {
				panel.SetPanelChange_Main(GetComponent<UIPanel>().depth+1);
				panel.SetMove_In(false);
			}
		});
	}
	
	/// <summary>
	/// Returns false only while the equipment tab (index 2) is active, and true for the info and
	/// skill tabs or when no tab is active.
	/// </summary>
	public bool GetButtonState()
	{
		if(m_Button_Top[2].activeSelf)
			return false;
			
		return true;
	}
	void Reset_Sort()
	{
		m_Group_Sort.SetActive(false);
		m_Group_Hero_Sort.SetActive(false);
		
		Refresh_Sort();
		Refresh_Hero_Sort();
	}

	/// <summary>
	/// Stores the hero without refreshing anything; RefreshSetting passes it to SetHeroInfo on the
	/// next rebuild.
	/// </summary>
	public void SetTargetHero(RecvHeroInfo heroInfo)
	{
		m_TargetHero = heroInfo;
	}
	
	/// <summary>
	/// Returns 0 when no target hero is set.
	/// </summary>
	public long GetTargetHeroCode()
	{
		if(m_TargetHero != null)
			return m_TargetHero.m_nCode;
		
		return 0;
	} 

	/// <summary>
	/// Passes skillChange as true so the same-hero early return in SetHeroInfo is skipped and the
	/// current hero is redrawn.
	/// </summary>
	public void RefreshHeroInfo()
	{
		SetHeroInfo(m_SelectHero, false, true);
	}

	/// <summary>
	/// Selection depends on the tutorial state. While a tutorial plays, the passed hero is used, or
	/// a new tutorial hero when it is null. In expansion mode, the choice changes only at tutorial
	/// steps 103 or 161, and every other step keeps the previous hero. Otherwise the hero is looked
	/// up by code in DataManager. refreshList is forwarded to the hero list.
	/// </summary>
	public void SetHeroInfo(RecvHeroInfo heroInfo, bool refreshList, bool skillChange = false)
	{
		if(TutorialManager.Get() != null && TutorialManager.Get().isPlay())
		{
			if(heroInfo == null)
				m_SelectHero = new RecvHeroInfo(TutorialManager.hero2, true);	
			else
				m_SelectHero = heroInfo;
		}
		else if(TutorialManager.Get() != null && TutorialManager.Get().Expansion())
		{
			if(TutorialManager.Get().GetNowTutoIndex() == 103 || TutorialManager.Get().GetNowTutoIndex() == 161)
			{
				// Uses the stored tutorial hero if DataManager has it, otherwise the passed hero,
				// which may be null.
				m_SelectHero = DataManager.Instance.m_RecvHeroData.GetRecvHeroInfo(TutorialManager.hero2);
				
				if(m_SelectHero == null)
					m_SelectHero = heroInfo;
			}
		}
		else
		{
			if(m_SelectHero != null && heroInfo != null)
			{
				// Picking the hero already shown does nothing unless SetReload(true) was called
				// first or its skills changed (RefreshHeroInfo); the reload flag is consumed here so
				// only the next call is forced.
				if(m_SelectHero.m_nCode.Equals(heroInfo.m_nCode) && !m_Reload && !skillChange)
					return;

				m_Reload = false;
			}

			// With no hero given, the default is the first hero of the deck in use: m_nUsedDeck is
			// 1-based, so for m_nUsedDeck 2 it reads m_ListRecvDeckInfo[1].m_ListHeroTableID[0].
			// That deck must exist and hold at least one hero.
			if(heroInfo == null)
				m_SelectHero = DataManager.Instance.m_RecvHeroData.GetRecvHeroInfo((long)DataManager.Instance.m_RecvDeckData.m_ListRecvDeckInfo[DataManager.Instance.m_RecvUserData.m_nUsedDeck - 1].m_ListHeroTableID[0]);
			else
			{
				m_SelectHero = DataManager.Instance.m_RecvHeroData.GetRecvHeroInfo(heroInfo.m_nCode);

				// Falls back to the passed object when DataManager has no hero with that code.
				if(m_SelectHero == null)
					m_SelectHero = heroInfo;
			}
		}

		// Nothing more is set up when no hero could be selected; the model and hero list both
		// read it.
		if(m_SelectHero == null)
			return;

		// Loads the hero's model at its inventory scale before the list and labels are set.
		UI_CharacterManager.Instance.OpenInventoryHero(m_SelectHero.GetData_ModelCodeName(),m_SelectHero.GetData_ModelInvenScale(), true,true);
		
		SetTargetHero(m_SelectHero);
		m_HeroList.OpenList(m_SelectHero.m_nCode, refreshList, OptionManager.Sort_DeckMode_Hero, OptionManager.Sort_DeckMode_Hero_UP);

		if(m_SelectHero != null)
		{
			m_Label_Hero_Name.text = m_SelectHero.GetData_FullName();
			// Passes false so the equip slots are refreshed without switching to the equipment
			// tab.
			ViewHeroEquipInfo(false);
			
			if(m_Sprite_Weapon != null)
				m_Sprite_Weapon.spriteName = CommonDefine.Equip.GetItemType_SpriteName(m_SelectHero.GetData_EnableWeapon_String()); 
			if(m_Sprite_Armor != null)
				m_Sprite_Armor.spriteName = CommonDefine.Equip.GetItemType_SpriteName(m_SelectHero.GetData_EnableArmor_String()); 

			
			// For an owned hero, the info and detail tooltips are filled, and the equipment grid
			// is rebuilt if that tab is open.
			if(m_SelectHero.m_Is_Have)
			{
				if(m_HeroInfo != null)
					m_HeroInfo.SetData(m_SelectHero);

				if(m_DetailInfo != null)
					m_DetailInfo.SetData(m_SelectHero);

				if(m_Group_HeroItem.activeSelf)
					SetData_EquipList(true);
			}
			else
			{
			 	// A hero that isn't owned can't stay on the equipment tab, so the screen is sent
			 	// back to the info tab, just as OnButton_Weapon does but without its sound.
			 	if(m_Group_HeroItem.activeSelf)
				{
					for(int i = 0; i < m_Button_Top.Length; i++)
						m_Button_Top[i].SetActive(i.Equals(0) ? true : false);

					m_Group_HeroInfo.SetActive(true);
					m_HeroInfo.ResetPos();
					m_Group_HeroSkill.SetActive(false);
					m_Group_HeroItem.SetActive(false);
 					m_HeroInfo.SetData(m_SelectHero);
				}

				if(m_HeroInfo != null)
					m_HeroInfo.SetData(m_SelectHero);

				if(m_DetailInfo != null)
					m_DetailInfo.SetData(m_SelectHero);
			}
		}
	}

	public RecvHeroInfo GetHeroInfo()
	{
		return m_SelectHero;
	}

	/// <summary>
	/// Reads the four equipped item codes from the hero and pushes each to its slot together with
	/// the slot index that ConvertTypeToSlot derives from the item type. viewList true also opens
	/// the equipment tab through OnButton_Accessory, which refuses heroes that aren't owned. Does
	/// nothing when no hero is selected.
	/// </summary>
	public void ViewHeroEquipInfo(bool viewList= true)
	{
		if(m_SelectHero != null)
		{
			long weeapon 		= m_SelectHero.GetItemEquipCode((int)Item.TYPE.ITEM_TYPE_WEAPON);
			long defence 		= m_SelectHero.GetItemEquipCode((int)Item.TYPE.ITEM_TYPE_ARMOR);			
			long accessory1 	= m_SelectHero.GetItemEquipCode((int)Item.TYPE.ITEM_TYPE_ACCESSORY1);
			long accessory2	 	= m_SelectHero.GetItemEquipCode((int)Item.TYPE.ITEM_TYPE_ACCESSORY2);
			
			m_Slot_Weapon.Refresh_EquipInfo(CommonDefine.Equip.ConvertTypeToSlot((int)Item.TYPE.ITEM_TYPE_WEAPON)	, weeapon);
			m_Slot_Defense.Refresh_EquipInfo(CommonDefine.Equip.ConvertTypeToSlot((int)Item.TYPE.ITEM_TYPE_ARMOR)	, defence);
			m_Slot_Accessory1.Refresh_EquipInfo(CommonDefine.Equip.ConvertTypeToSlot((int)Item.TYPE.ITEM_TYPE_ACCESSORY1)	, accessory1);
			m_Slot_Accessory2.Refresh_EquipInfo(CommonDefine.Equip.ConvertTypeToSlot((int)Item.TYPE.ITEM_TYPE_ACCESSORY2)	, accessory2);

			m_HeroInfo.SetData(m_SelectHero);

			if(viewList)
				OnButton_Accessory();
		}
	}
	
	/// <summary>
	/// Snaps the scroll view back to its origin: the SpringPanel's strength is set to zero first,
	/// then both the transform position and the clip offset are reset, so content and clipping stay
	/// aligned.
	/// </summary>
	public void ResetPos()
	{
		if(m_ScrollView == null)
			return;
		
		SpringPanel spring = m_ScrollView.GetComponent<SpringPanel>();
		
		if(spring != null)
			spring.strength = 0f;
		
		m_ScrollView.transform.localPosition = new Vector3(0f, 0f, 0f);	
    	m_ScrollView.clipOffset = new Vector2(0f, 0f);  	
	}

	/// <summary>
	/// Builds the mixed equipment list for the equipment tab and returns at once unless tab 2 is
	/// active. Lists are appended in the order weapon, defense, accessory, only for checked boxes.
	/// With all boxes unchecked, the grid ends up empty.
	/// </summary>
	void SetData_EquipList(bool resetList)
	{
		if(!m_Button_Top[2].activeSelf)
			return;

		if(resetList)
			ResetPos();

		List<RecvEquipInfo> 	array  = new List<RecvEquipInfo>();
		
		if(m_CheckBox_Weapon.activeSelf)
		{
			for(int i = 0; i < DataManager.Instance.m_RecvEquipData.m_ListRecvEquipInfo_Weapon.Count; i++)
				array.Add(DataManager.Instance.m_RecvEquipData.m_ListRecvEquipInfo_Weapon[i]);
		}
		
		if(m_CheckBox_Defense.activeSelf)
		{
			for(int i = 0; i < DataManager.Instance.m_RecvEquipData.m_ListRecvEquipInfo_Defense.Count; i++)
				array.Add(DataManager.Instance.m_RecvEquipData.m_ListRecvEquipInfo_Defense[i]);
		}
		
		if(m_CheckBox_Accessory.activeSelf)
		{
			for(int i = 0; i < DataManager.Instance.m_RecvEquipData.m_ListRecvEquipInfo_Accessory.Count; i++)
				array.Add(DataManager.Instance.m_RecvEquipData.m_ListRecvEquipInfo_Accessory[i]);
		}
		
		// Here an ascending setting shows the Down group and a descending one shows the UP group,
		// so the visible button is the one that flips the direction in OnButton_Sort_UP or
		// OnButton_Sort_Down.
		if(OptionManager.Sort_HeroManage_Equip_UP)
		{
			m_Group_Sort_UP.SetActive(false);
			m_Group_Sort_Down.SetActive(true);
		}else
		{
			m_Group_Sort_UP.SetActive(true);
			m_Group_Sort_Down.SetActive(false);
		}

		// Option 0 sorts by attack type, 1 by class, 2 by level and 3 by code; any other value
		// leaves the list in append order.
		if(OptionManager.Sort_HeroManage_Equip.Equals(0))
		{
			array.Sort(new Sort.Sort_Equip(Sort.Type.AttackType,OptionManager.Sort_HeroManage_Equip_UP,m_SelectHero));
		}
		else if(OptionManager.Sort_HeroManage_Equip.Equals(1))
		{
			array.Sort(new Sort.Sort_Equip(Sort.Type.Class,OptionManager.Sort_HeroManage_Equip_UP,m_SelectHero));
		}
		else if(OptionManager.Sort_HeroManage_Equip.Equals(2))
		{
			array.Sort(new Sort.Sort_Equip(Sort.Type.Level,OptionManager.Sort_HeroManage_Equip_UP,m_SelectHero));
		}
		else if(OptionManager.Sort_HeroManage_Equip.Equals(3))
		{
			array.Sort(new Sort.Sort_Equip(Sort.Type.Code,OptionManager.Sort_HeroManage_Equip_UP,m_SelectHero));
		}

		
		// Cells are rebuilt from index 0 in sorted order, so a cell's index is its position in
		// this list, not in DataManager's list.
		m_WeaponGrid.ClearItem(false);
		
		for (int i = 0; i < array.Count; i++)
		{									
			RecvEquipInfo			recv	= array[i];			
			UIListItem_EquipCellData 	item  	= new UIListItem_EquipCellData(i, recv);					
			m_WeaponGrid.AddItem(item);			
		}
		
			
		m_WeaponGrid.UpdateAllCellData();
	}

	/// <summary>
	/// Sorts DataManager's stored weapon list in place and then reads it back by index into the
	/// grid. In these per-type loaders, option 0 sorts by type, 1 by attack, 2 by enchant and 3 by
	/// class, which differs from SetData_EquipList's mapping, and the sort groups follow the
	/// direction directly.
	/// </summary>
	void SetData_Weapon()
	{
		ResetPos();

		if(OptionManager.Sort_HeroManage_Equip_UP)
		{
			m_Group_Sort_UP.SetActive(true);
			m_Group_Sort_Down.SetActive(false);
		}else
		{
			m_Group_Sort_UP.SetActive(false);
			m_Group_Sort_Down.SetActive(true);
		}

		if(OptionManager.Sort_HeroManage_Equip.Equals(0))
		{
			DataManager.Instance.m_RecvEquipData.SetSort_Type((int)Item.TYPE.ITEM_TYPE_WEAPON,OptionManager.Sort_HeroManage_Equip_UP, m_SelectHero);
		}
		else if(OptionManager.Sort_HeroManage_Equip.Equals(1))
		{
			DataManager.Instance.m_RecvEquipData.SetSort_Attack((int)Item.TYPE.ITEM_TYPE_WEAPON,OptionManager.Sort_HeroManage_Equip_UP, m_SelectHero);
		}
		else if(OptionManager.Sort_HeroManage_Equip.Equals(2))
		{
			DataManager.Instance.m_RecvEquipData.SetSort_Enchant((int)Item.TYPE.ITEM_TYPE_WEAPON,OptionManager.Sort_HeroManage_Equip_UP, m_SelectHero);
		}
		else if(OptionManager.Sort_HeroManage_Equip.Equals(3))
		{
			DataManager.Instance.m_RecvEquipData.SetSort_Class((int)Item.TYPE.ITEM_TYPE_WEAPON,OptionManager.Sort_HeroManage_Equip_UP, m_SelectHero);
		}

		m_WeaponGrid.ClearItem(false);
		
		for (int i = 0; i < DataManager.Instance.m_RecvEquipData.GetListRecvEquipInfoCount((int)Item.TYPE.ITEM_TYPE_WEAPON); i++)
		{									
			RecvEquipInfo			recv	= DataManager.Instance.m_RecvEquipData.GetRecvEquipInfo_Index((int)Item.TYPE.ITEM_TYPE_WEAPON, i);			
			UIListItem_EquipCellData 	item  	= new UIListItem_EquipCellData(i, recv);					
			m_WeaponGrid.AddItem(item);			
		}
		
			
		m_WeaponGrid.UpdateAllCellData();
	}

	/// <summary>
	/// Same steps as SetData_Weapon, applied to the armor list.
	/// </summary>
	public void SetData_Defense()
	{
		ResetPos();
		if(OptionManager.Sort_HeroManage_Equip_UP)
		{
			m_Group_Sort_UP.SetActive(true);
			m_Group_Sort_Down.SetActive(false);
		}else
		{
			m_Group_Sort_UP.SetActive(false);
			m_Group_Sort_Down.SetActive(true);
		}

		if(OptionManager.Sort_HeroManage_Equip.Equals(0))
		{
			DataManager.Instance.m_RecvEquipData.SetSort_Type((int)Item.TYPE.ITEM_TYPE_ARMOR,OptionManager.Sort_HeroManage_Equip_UP, m_SelectHero);
		}
		else if(OptionManager.Sort_HeroManage_Equip.Equals(1))
		{
			DataManager.Instance.m_RecvEquipData.SetSort_Attack((int)Item.TYPE.ITEM_TYPE_ARMOR,OptionManager.Sort_HeroManage_Equip_UP, m_SelectHero);
		}
		else if(OptionManager.Sort_HeroManage_Equip.Equals(2))
		{
			DataManager.Instance.m_RecvEquipData.SetSort_Enchant((int)Item.TYPE.ITEM_TYPE_ARMOR,OptionManager.Sort_HeroManage_Equip_UP, m_SelectHero);
		}
		else if(OptionManager.Sort_HeroManage_Equip.Equals(3))
		{
			DataManager.Instance.m_RecvEquipData.SetSort_Class((int)Item.TYPE.ITEM_TYPE_ARMOR,OptionManager.Sort_HeroManage_Equip_UP, m_SelectHero);
		}

		m_WeaponGrid.ClearItem(false);
		
		for (int i = 0; i < DataManager.Instance.m_RecvEquipData.GetListRecvEquipInfoCount((int)Item.TYPE.ITEM_TYPE_ARMOR); i++)
		{									
			RecvEquipInfo			recv	= DataManager.Instance.m_RecvEquipData.GetRecvEquipInfo_Index((int)Item.TYPE.ITEM_TYPE_ARMOR, i);			
			UIListItem_EquipCellData 	item  	= new UIListItem_EquipCellData(i, recv);					
			m_WeaponGrid.AddItem(item);			
		}
		
			
		m_WeaponGrid.UpdateAllCellData();
	}

	/// <summary>
	/// Same steps as SetData_Weapon, applied to the accessory list.
	/// </summary>
	public void SetData_Accessory()
	{
		ResetPos();

		if(OptionManager.Sort_HeroManage_Equip_UP)
		{
			m_Group_Sort_UP.SetActive(true);
			m_Group_Sort_Down.SetActive(false);
		}else
		{
			m_Group_Sort_UP.SetActive(false);
			m_Group_Sort_Down.SetActive(true);
		}

		if(OptionManager.Sort_HeroManage_Equip.Equals(0))
		{
			DataManager.Instance.m_RecvEquipData.SetSort_Type((int)Item.TYPE.ITEM_TYPE_ACCESSORY,OptionManager.Sort_HeroManage_Equip_UP, m_SelectHero);
		}
		else if(OptionManager.Sort_HeroManage_Equip.Equals(1))
		{
			DataManager.Instance.m_RecvEquipData.SetSort_Attack((int)Item.TYPE.ITEM_TYPE_ACCESSORY,OptionManager.Sort_HeroManage_Equip_UP, m_SelectHero);
		}
		else if(OptionManager.Sort_HeroManage_Equip.Equals(2))
		{
			DataManager.Instance.m_RecvEquipData.SetSort_Enchant((int)Item.TYPE.ITEM_TYPE_ACCESSORY,OptionManager.Sort_HeroManage_Equip_UP, m_SelectHero);
		}
		else if(OptionManager.Sort_HeroManage_Equip.Equals(3))
		{
			DataManager.Instance.m_RecvEquipData.SetSort_Class((int)Item.TYPE.ITEM_TYPE_ACCESSORY,OptionManager.Sort_HeroManage_Equip_UP, m_SelectHero);
		}

		m_WeaponGrid.ClearItem(false);
		
		for (int i = 0; i < DataManager.Instance.m_RecvEquipData.GetListRecvEquipInfoCount((int)Item.TYPE.ITEM_TYPE_ACCESSORY); i++)
		{									
			RecvEquipInfo			recv	= DataManager.Instance.m_RecvEquipData.GetRecvEquipInfo_Index((int)Item.TYPE.ITEM_TYPE_ACCESSORY, i);			
			UIListItem_EquipCellData 	item  	= new UIListItem_EquipCellData(i, recv);					
			m_WeaponGrid.AddItem(item);			
		}
		
			
		m_WeaponGrid.UpdateAllCellData();
	}

	/// <summary>
	/// Opens the info tab (marker 0), scrolls the info tooltip back and refills it with the
	/// selected hero.
	/// </summary>
	public void OnButton_Weapon()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
		for(int i = 0; i < m_Button_Top.Length; i++)
			m_Button_Top[i].SetActive(i.Equals(0) ? true : false);

		m_Group_HeroInfo.SetActive(true);
		m_HeroInfo.ResetPos();
		m_Group_HeroSkill.SetActive(false);
		m_Group_HeroItem.SetActive(false);
 		m_HeroInfo.SetData(m_SelectHero);
	}

	/// <summary>
	/// Opens the skill tab (marker 1) and fills the detail tooltip.
	/// </summary>
	public void OnButton_Defense()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
		for(int i = 0; i < m_Button_Top.Length; i++)
			m_Button_Top[i].SetActive(i.Equals(1) ? true : false);

		m_Group_HeroInfo.SetActive(false);
		m_Group_HeroSkill.SetActive(true);
		m_Group_HeroItem.SetActive(false);
		m_DetailInfo.SetData(m_SelectHero);
	}
	
	/// <summary>
	/// Opens the equipment tab (marker 2) only for an owned hero. With no selected hero it just
	/// plays the sound, and for a hero that isn't owned it shows a toast and leaves the tabs
	/// unchanged.
	/// </summary>
	public void OnButton_Accessory()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

		if(m_SelectHero == null) return;

		if(!m_SelectHero.m_Is_Have)
		{
			UI.OpenToastNotice(20066);
			
			return;
		}

		for(int i = 0; i < m_Button_Top.Length; i++)
			m_Button_Top[i].SetActive(i.Equals(2) ? true : false);

		m_ViewEquipTab = true;

		m_Group_HeroInfo.SetActive(false);
		m_Group_HeroSkill.SetActive(false);
		m_Group_HeroItem.SetActive(true);
		SetData_EquipList(true);
	}

	/// <summary>
	/// With reset true, reloads the grid for the first active tab, or for tab 0 when none is
	/// active. Index 3 can only be reached if m_Button_Top has a fourth entry, and it reloads
	/// accessories. With reset false, only the existing cells are repainted.
	/// </summary>
	public void RefreshList(bool reset = false)
	{
		if(reset)
		{
			int index = 0;
			for(int i = 0; i < m_Button_Top.Length; i++)
			{
				if(m_Button_Top[i].activeSelf)
				{
					index = i;
					break;
				}
			}
			
			if(index.Equals(0))
				SetData_Weapon();
			else if(index.Equals(1))
				SetData_Defense();
			else if(index.Equals(2))
				SetData_Accessory();
			else if(index.Equals(3))
				SetData_Accessory();
		}
		else
		{
			m_WeaponGrid.UpdateAllCellData();
		}
	}

	/// <summary>
	/// Checks only the box matching the stored equipment sort option and sets the sort label from
	/// that option. SetData_EquipList is called from the loop, but it rebuilds the list only while
	/// the equipment tab is active. The popup is closed at the end.
	/// </summary>
	void Refresh_Sort()
	{
 		for(int i = 0; i < m_Object_SortCheck.Length; i++)
		{
			if(OptionManager.Sort_HeroManage_Equip.Equals(i))
			{
				m_Object_SortCheck[i].SetActive(true);
				SetData_EquipList(true);								
			}
			else
			{
				m_Object_SortCheck[i].SetActive(false);
			}
		}

		if(OptionManager.Sort_HeroManage_Equip.Equals(0))
		{
			m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(115);
		}
		else if(OptionManager.Sort_HeroManage_Equip.Equals(1))
		{
			m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(116);
		}
		else if(OptionManager.Sort_HeroManage_Equip.Equals(2))
		{
			m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(113);
		}
		else if(OptionManager.Sort_HeroManage_Equip.Equals(3))
		{
			m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(111);
		}

		m_Group_Sort.SetActive(false);
	}

	/// <summary>
	/// Acts only while the UP group is visible, which SetData_EquipList arranges when the current
	/// direction is descending, so pressing it switches to ascending and rebuilds the list.
	/// </summary>
	public void OnButton_Sort_UP()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
		if(m_Group_Sort_UP.activeSelf)
		{
			OptionManager.Sort_HeroManage_Equip_UP = true;
		 	SetData_EquipList(true);								
		}
	}

	public void OnButton_Sort_Down()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
		if(m_Group_Sort_Down.activeSelf)
		{
			OptionManager.Sort_HeroManage_Equip_UP = false;
		 	SetData_EquipList(true);								
		}
	}

	/// <summary>
	/// Toggles the equipment sort popup without changing any option.
	/// </summary>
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
	/// Selects sort option 0 and rebuilds only if it differs from the stored option; when it
	/// already matches, its check mark is left as it was. All other boxes are unchecked, and the
	/// label and popup close happen in both cases. OnButton_Sort_2 to OnButton_Sort_4 do the same
	/// for options 1 to 3.
	/// </summary>
	public void OnButton_Sort_1()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
 		for(int i = 0; i < m_Object_SortCheck.Length; i++)
		{
			if(i.Equals(0))
			{
				if(!OptionManager.Sort_HeroManage_Equip.Equals(i))
				{
					OptionManager.Sort_HeroManage_Equip = i;
					m_Object_SortCheck[i].SetActive(true);
					SetData_EquipList(true);								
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

	public void OnButton_Sort_2()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
 		for(int i = 0; i < m_Object_SortCheck.Length; i++)
		{
			if(i.Equals(1))
			{
				if(!OptionManager.Sort_HeroManage_Equip.Equals(i))
				{
					OptionManager.Sort_HeroManage_Equip = i;
					m_Object_SortCheck[i].SetActive(true);
					SetData_EquipList(true);								
				}
			}
			else
			{
				m_Object_SortCheck[i].SetActive(false);
			}
		}

		m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(116);
		m_Group_Sort.SetActive(false);
	}

	public void OnButton_Sort_3()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
 		for(int i = 0; i < m_Object_SortCheck.Length; i++)
		{
			if(i.Equals(2))
			{
				if(!OptionManager.Sort_HeroManage_Equip.Equals(i))
				{
					OptionManager.Sort_HeroManage_Equip = i;
					m_Object_SortCheck[i].SetActive(true);
					SetData_EquipList(true);								
				}
			}
			else
			{
				m_Object_SortCheck[i].SetActive(false);
			}
		}

		m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(113);
		m_Group_Sort.SetActive(false);
	}

	public void OnButton_Sort_4()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
 		for(int i = 0; i < m_Object_SortCheck.Length; i++)
		{
			if(i.Equals(3))
			{
				if(!OptionManager.Sort_HeroManage_Equip.Equals(i))
				{
					OptionManager.Sort_HeroManage_Equip = i;
					m_Object_SortCheck[i].SetActive(true);
					SetData_EquipList(true);								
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

	public void Onbutton_Sort_Close()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

		m_Group_Sort.SetActive(false);
	}
	
	/// <summary>
	/// Hero-list counterpart of Refresh_Sort for sort modes 0 to 4: SetHeroSort re-sorts the list
	/// when a box matches the stored mode, and the label is set from the mode.
	/// </summary>
	void Refresh_Hero_Sort()
	{
 		for(int i = 0; i < m_Object_Hero_SortCheck.Length; i++)
		{
			if(OptionManager.Sort_DeckMode_Hero.Equals(i))
			{
				m_Object_Hero_SortCheck[i].SetActive(true);
				SetHeroSort();
			}
			else
			{
				m_Object_Hero_SortCheck[i].SetActive(false);
			}
		}

		if(OptionManager.Sort_DeckMode_Hero.Equals(0))
		{
			m_Label_Hero_Sort.text = LocalizationManager.Instance.GetTextValue(112);
		}
		else if(OptionManager.Sort_DeckMode_Hero.Equals(1))
		{
			m_Label_Hero_Sort.text = LocalizationManager.Instance.GetTextValue(110);
		}
		else if(OptionManager.Sort_DeckMode_Hero.Equals(2))
		{
			m_Label_Hero_Sort.text = LocalizationManager.Instance.GetTextValue(117);
		}
		else if(OptionManager.Sort_DeckMode_Hero.Equals(3))
		{
			m_Label_Hero_Sort.text = LocalizationManager.Instance.GetTextValue(11);
		}
		else if(OptionManager.Sort_DeckMode_Hero.Equals(4))
		{
			m_Label_Hero_Sort.text = LocalizationManager.Instance.GetTextValue(30);
		}

		m_Group_Hero_Sort.SetActive(false);
	}
	
	/// <summary>
	/// Acts only when the UP group is showing, which SetHeroSort does for an ascending sort, and
	/// switches the hero list to descending; OnButton_Hero_Sort_Down does the reverse.
	/// </summary>
	public void OnButton_Hero_Sort_UP()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
		if(m_Group_Hero_Sort_UP.activeSelf)
		{
			OptionManager.Sort_DeckMode_Hero_UP = false;
		 	SetHeroSort();								
		}
	}

	public void OnButton_Hero_Sort_Down()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
		if(m_Group_Hero_Sort_Down.activeSelf)
		{
			OptionManager.Sort_DeckMode_Hero_UP = true;
		 	SetHeroSort();								
		}
	}

	public void OnButton_Hero_Sort()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
		if(m_Group_Hero_Sort.activeSelf)
		{
			m_Group_Hero_Sort.SetActive(false);
		}else
		{
			m_Group_Hero_Sort.SetActive(true);
		}
	}

	/// <summary>
	/// Same pattern as OnButton_Sort_1 but for the hero list: mode 0 is stored and re-sorted only
	/// when it changes. OnButton_Hero_Sort_2 to OnButton_Hero_Sort_5 handle modes 1 to 4.
	/// </summary>
	public void OnButton_Hero_Sort_1()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
 		for(int i = 0; i < m_Object_Hero_SortCheck.Length; i++)
		{
			if(i.Equals(0))
			{
				if(!OptionManager.Sort_DeckMode_Hero.Equals(i))
				{
					OptionManager.Sort_DeckMode_Hero = i;
					m_Object_Hero_SortCheck[i].SetActive(true);
				 	SetHeroSort();								
				}
			}
			else
			{
				m_Object_Hero_SortCheck[i].SetActive(false);
			}
		}

		m_Label_Hero_Sort.text = LocalizationManager.Instance.GetTextValue(112);
		m_Group_Hero_Sort.SetActive(false);
	}

	public void OnButton_Hero_Sort_2()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
 		for(int i = 0; i < m_Object_Hero_SortCheck.Length; i++)
		{
			if(i.Equals(1))
			{
				if(!OptionManager.Sort_DeckMode_Hero.Equals(i))
				{
					OptionManager.Sort_DeckMode_Hero = i;
					m_Object_Hero_SortCheck[i].SetActive(true);
				 	SetHeroSort();								
				}
			}
			else
			{
				m_Object_Hero_SortCheck[i].SetActive(false);
			}
		}

		m_Label_Hero_Sort.text = LocalizationManager.Instance.GetTextValue(110);
		m_Group_Hero_Sort.SetActive(false);
	}

	public void OnButton_Hero_Sort_3()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
 		for(int i = 0; i < m_Object_Hero_SortCheck.Length; i++)
		{
			if(i.Equals(2))
			{
				if(!OptionManager.Sort_DeckMode_Hero.Equals(i))
				{
					OptionManager.Sort_DeckMode_Hero = i;
					m_Object_Hero_SortCheck[i].SetActive(true);
				 	SetHeroSort();								
				}
			}
			else
			{
				m_Object_Hero_SortCheck[i].SetActive(false);
			}
		}

		m_Label_Hero_Sort.text = LocalizationManager.Instance.GetTextValue(117);
		m_Group_Hero_Sort.SetActive(false);
	}

	public void OnButton_Hero_Sort_4()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
 		for(int i = 0; i < m_Object_Hero_SortCheck.Length; i++)
		{
			if(i.Equals(3))
			{
				if(!OptionManager.Sort_DeckMode_Hero.Equals(i))
				{
					OptionManager.Sort_DeckMode_Hero = i;
					m_Object_Hero_SortCheck[i].SetActive(true);
				 	SetHeroSort();								
				}
			}
			else
			{
				m_Object_Hero_SortCheck[i].SetActive(false);
			}
		}

		m_Label_Hero_Sort.text = LocalizationManager.Instance.GetTextValue(11);
		m_Group_Hero_Sort.SetActive(false);
	}

	public void OnButton_Hero_Sort_5()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
 		for(int i = 0; i < m_Object_Hero_SortCheck.Length; i++)
		{
			if(i.Equals(4))
			{
				if(!OptionManager.Sort_DeckMode_Hero.Equals(i))
				{
					OptionManager.Sort_DeckMode_Hero = i;
					m_Object_Hero_SortCheck[i].SetActive(true);
				 	SetHeroSort();								
				}
			}
			else
			{
				m_Object_Hero_SortCheck[i].SetActive(false);
			}
		}

		m_Label_Hero_Sort.text = LocalizationManager.Instance.GetTextValue(30);
		m_Group_Hero_Sort.SetActive(false);
	}

	public void Onbutton_Hero_Sort_Close()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
		m_Group_Hero_Sort.SetActive(false);
	}
	
	/// <summary>
	/// Clears the stat display on all four equip slots; SetSelect_EquipItem calls it before
	/// highlighting one slot.
	/// </summary>
	public void ReetEquipStat()
	{
		m_Slot_Weapon.Reset_EquipStat();
		m_Slot_Defense.Reset_EquipStat();
		m_Slot_Accessory1.Reset_EquipStat();
		m_Slot_Accessory2.Reset_EquipStat();
	}
	/// <summary>
	/// Highlights the slot whose item type equals slotType; for any other value, all slots stay
	/// cleared and none is selected.
	/// </summary>
	public void SetSelect_EquipItem(int slotType)
	{
		ReetEquipStat();
		
		if(slotType.Equals((int)Item.TYPE.ITEM_TYPE_WEAPON))
			m_Slot_Weapon.SetSelect();
		else if(slotType.Equals((int)Item.TYPE.ITEM_TYPE_ARMOR))
			m_Slot_Defense.SetSelect();
		else if(slotType.Equals((int)Item.TYPE.ITEM_TYPE_ACCESSORY1))
			m_Slot_Accessory1.SetSelect();
		else if(slotType.Equals((int)Item.TYPE.ITEM_TYPE_ACCESSORY2))
			m_Slot_Accessory2.SetSelect();
	}
	
	/// <summary>
	/// With slotItem true, only the weapon slot shows the equipment's stats. Otherwise, black
	/// darkens all four slots, or the weapon slot shows the equipment with false as the second
	/// argument while the other three are darkened.
	/// </summary>
	public void SetEquipStat_Weapon(RecvEquipInfo equip, bool slotItem, bool black)
	{
		if(slotItem)
			m_Slot_Weapon.SetEquipStat(equip);
		else
		{
			if(black)
			{
				m_Slot_Weapon.SetBlack();
				m_Slot_Defense.SetBlack();
				m_Slot_Accessory1.SetBlack();
				m_Slot_Accessory2.SetBlack();
			}
			else
			{
				m_Slot_Weapon.SetEquipStat(equip, false);
				m_Slot_Defense.SetBlack();
				m_Slot_Accessory1.SetBlack();
				m_Slot_Accessory2.SetBlack();
			}
		}
	}
	
	/// <summary>
	/// Armor counterpart of SetEquipStat_Weapon, with the defense slot in the weapon slot's place.
	/// </summary>
	public void SetEquipStat_Armor(RecvEquipInfo equip, bool slotItem, bool black)
	{
		if(slotItem)
			m_Slot_Defense.SetEquipStat(equip);
		else
		{
			if(black)
			{
				m_Slot_Defense.SetBlack();
				m_Slot_Weapon.SetBlack();
				m_Slot_Accessory1.SetBlack();
				m_Slot_Accessory2.SetBlack();
			}
			else
			{
				m_Slot_Defense.SetEquipStat(equip, false);
				m_Slot_Weapon.SetBlack();
				m_Slot_Accessory1.SetBlack();
				m_Slot_Accessory2.SetBlack();
			}
		}
	}

	/// <summary>
	/// The flags come in a different order from the weapon and armor versions: slot2 comes before
	/// slotItem. Outside the slot case, both accessory slots receive the equipment, the chosen slot
	/// with false and the other with true, and the weapon and defense slots are darkened.
	/// </summary>
	public void SetEquipStat_Accessory(RecvEquipInfo equip, bool slot2, bool slotItem)
	{	
		if(slotItem)
		{
			if(slot2)
				m_Slot_Accessory2.SetEquipStat(equip);
			else
				m_Slot_Accessory1.SetEquipStat(equip);
		}
		else
		{
			if(slot2)
			{
				m_Slot_Accessory1.SetEquipStat(equip, true);
				m_Slot_Accessory2.SetEquipStat(equip, false);
			}
			else
			{				
				m_Slot_Accessory1.SetEquipStat(equip, false);
				m_Slot_Accessory2.SetEquipStat(equip, true);
			}

			m_Slot_Weapon.SetBlack();
			m_Slot_Defense.SetBlack();

		}
	}

	public void SetHeroList(bool state)
	{
		m_Object_HeroList.SetActive(state);
	}

	/// <summary>
	/// Dereferences m_SelectHero, so a hero must already be selected.
	/// </summary>
	public void OnButton_HeroList()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

		m_HeroList.OpenList(m_SelectHero.m_nCode, true, OptionManager.Sort_DeckMode_Hero, OptionManager.Sort_DeckMode_Hero_UP);
	}

	/// <summary>
	/// Only acts on a given item: an item equipped on a hero (hero code above 0) gets a message
	/// box, otherwise the division panel opens with the item and the selected hero.
	/// </summary>
	public void OnButton_Devision(RecvEquipInfo item = null)
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
			
		if(item != null)
		{
			if(item.m_nEquipHeroCode > 0)
				UI.OpenMessageBox(10000, 20067, true);						
			else
				UI.SetVisiblePanel<UIPanel_HeroEquipDivision>(true, (panel) => {
					if(panel != null)
						panel.SetInfo(item, m_SelectHero);
				});
		}
	}

	/// <summary>
	/// Opens the temper panel and passes it the selected hero once the panel is available.
	/// </summary>
	public void OnButton_Temper()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
		UI.SetVisiblePanel<UIPanel_HeroTemper>(true, (panel) => {
			if(panel != null)
		 		panel.SetTargetHero(m_SelectHero);		
		});
	}
	
	/// <summary>
	/// These tooltip buttons use m_TargetHero, not m_SelectHero, and do nothing when it is null.
	/// </summary>
	public void OnButton_HeroDetail()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
		if(m_TargetHero != null)
		{
			UI.SetVisiblePanel<UIPanel_Tooltip_Hero>(true, (panel) => {if(panel != null)panel.SetData(m_TargetHero);});
		}
	}

	public void OnButton_Skill()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
		if(m_TargetHero != null)
		{
			UI.SetVisiblePanel<UIPanel_Tooltip_SKill>(true, (panel) => {if(panel != null)panel.SetData(m_TargetHero);});
		}
	}

	/// <summary>
	/// Closes the inventory model, clears the equipment new-marks if the equipment tab was viewed,
	/// then shows the panel picked by m_From and hides this one. The AI battle and world-map routes
	/// refresh their hero data first, and the AI battle route also sends its packet.
	/// </summary>
	public override void OnButtonClose()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Cancel);

		UI_CharacterManager.Instance.CloseInventoryHero();

		if(m_ViewEquipTab)
			DataManager.Instance.m_RecvEquipData.ClearNewMark();

		if(m_From.Equals(0))
		{
			UI.SetVisiblePanel<UIPanel_MainUI>(true);	
			SetVisible(false);
		}
		else if(m_From.Equals(1))
		{
			UI.SetVisiblePanel<UIPanel_DeckMode>(true);	
			SetVisible(false);
		}
		else if(m_From.Equals(2))
		{
			DataManager.Instance.m_RecvAibattleInfo.RefreshHero();
			UI.SetVisiblePanel<UIPanel_Aibattle>(true);			
			WebPacketManager.Instance.Send_Packet_AiBattle();
			SetVisible(false);
		}
		else if (m_From.Equals(3))
		{
			DataManager.Instance.m_TempExploreInfo.RefreshHero();
			UI.SetVisiblePanel<UIPanel_PVEWorldMap>(true);
			SetVisible(false);
		}
	}

	/// <summary>
	/// Requires a selected hero. Enchanting is refused with a toast while the hero's m_Is_eIng is
	/// set, and with a message box while the PVP matching panel is visible. This panel hides only
	/// after the enchant panel has been obtained.
	/// </summary>
	public void OnButton_Enchant()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

		if(m_SelectHero.m_Is_eIng)
		{
			UI.OpenToastNotice(2426);
			return;
		}

		if(UI.IsVisiblePanel<UIPanel_PVPBattleMatching>())
		{
			UI.OpenMessageBox(10000, 20098, true);
			return;
		}

		UI.SetVisiblePanel<UIPanel_HeroEnchant>(true, (panel) => {
			if(panel != null)
			{
				panel.SetSelectHero(m_SelectHero);
				SetVisible(false);
			}		
		});
	}
	
	/// <summary>
	/// Toggles the weapon filter and rebuilds the mixed list, which changes the grid only while the
	/// equipment tab is active. This handler and the two below play no sound.
	/// </summary>
	public void OnButton_CheckBox_Weapon()
	{
		if(m_CheckBox_Weapon.activeSelf)
			m_CheckBox_Weapon.SetActive(false);
		else
			m_CheckBox_Weapon.SetActive(true);

		SetData_EquipList(true);
	}
	
	public void OnButton_CheckBox_Defense()
	{
		if(m_CheckBox_Defense.activeSelf)
			m_CheckBox_Defense.SetActive(false);
		else
			m_CheckBox_Defense.SetActive(true);

		SetData_EquipList(true);
	}
	
	public void OnButton_CheckBox_Accessory()
	{
		if(m_CheckBox_Accessory.activeSelf)
			m_CheckBox_Accessory.SetActive(false);
		else
			m_CheckBox_Accessory.SetActive(true);

		SetData_EquipList(true);
	}

	public void OnButton_Help()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

		UI.SetVisiblePanel<UIPanel_Percent>(true, panel => {
			if(panel != null)
				panel.ViewHelp(9150003);
		});
	}

	/// <summary>
	/// Opens the percent panel in skill view for the selected hero.
	/// </summary>
	public void OnButton_Help_Skill()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

		UI.SetVisiblePanel<UIPanel_Percent>(true, panel => {
			if(panel != null)
				panel.ViewSkill(m_SelectHero);
		});
	}
}

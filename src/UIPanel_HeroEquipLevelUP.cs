/*
 * Runs the equipment enhancement screen. A target piece is placed in a slot, up to ten other
 * pieces are picked from a filtered, sorted grid as materials, and the panel previews the
 * resulting level, stats, gold cost and an animated experience bar before it sends the upgrade
 * request. SetEquip, SetDragEquip and RefreshInfo set the target in m_EquipInfo, and
 * SetitemMaterial and DeleteMaterial edit m_List_Material. Each of these ends in SetText, which
 * recomputes the preview and arms the bar animation that OnUpdate plays frame by frame. The sort
 * popup and the grade toggles all rebuild the grid through SetData_List, which reads the sort
 * choice kept in OptionManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanel_HeroEquipLevelUP : UI_Panel
{
	/// <summary>
	/// Candidate equipment grid, cleared and refilled by SetData_List every time a filter, sort or
	/// target changes.
	/// </summary>
	public UIReuseGrid m_Equip_Grid;

	public UIPanel m_ScrollView;

	/// <summary>
	/// m_Group_Empty and m_Group_Use are always toggled as a pair: the empty group shows while no
	/// target is set, and the use group shows once one is.
	/// </summary>
	public GameObject m_Group_Empty;
	public GameObject m_Group_Use;

	public UILabel m_Label_ItemCount;
	public UILabel m_Label_ItemLevel;
	public UILabel m_Label_ItemExp;
	public UISprite m_Sprite_ItemExp;

	public UILabel m_Label_NowLevel;
	public UILabel m_Label_NextLevel;

	/// <summary>
	/// These four arrays are indexed together by SetText, one row per nonzero stat in a fixed
	/// order, so each must be at least as long as m_Label_NowTitle.
	/// </summary>
	public UILabel[] m_Label_NowTitle;
	public UILabel[] m_Label_NowValue;
	public UILabel[] m_Label_NextValue;

	public GameObject[] m_Object_Arrow;

	public GameObject m_Group_HotTime;

	public GameObject m_Group_Sort;
	public GameObject m_Group_Sort_UP;
	public GameObject m_Group_Sort_Down;
	/// <summary>
	/// One check mark per sort mode; the index matches OptionManager.Sort_EquipLevelUP (0 attack
	/// type, 1 level, 2 class, as SetData_List maps them).
	/// </summary>
	public GameObject[] m_Object_SortCheck;

	public UILabel m_Label_Sort;

	public GameObject m_Group_NoItem;

	public UILabel m_Label_Coin;

	public UIMainUI_Topbar m_TopBar;

	/// <summary>
	/// The active state of each toggle object is itself the filter state that SetData_List reads;
	/// no separate flag is kept.
	/// </summary>
	public GameObject m_Check_Normal;
	public GameObject m_Check_Rare;
	public GameObject m_Check_Hero;
	public GameObject m_Check_Legend;
	public GameObject m_Check_Material;

	/// <summary>
	/// Shown by SetText whenever the material list is empty.
	/// </summary>
	public GameObject m_Disable_Button;

	public GameObject m_Prefab_HeroEquip;
	public Transform m_Transform_SlotItem;

	/// <summary>
	/// Materials chosen for the current target, unique by m_nEquipID and capped at m_MaxCount by
	/// SetitemMaterial; cleared whenever the target changes.
	/// </summary>
	List<RecvEquipInfo> m_List_Material = new List<RecvEquipInfo>();
	/// <summary>
	/// Created lazily by SetSlotEquipItem the first time a target or an empty slot needs showing.
	/// </summary>
	UISlotItem_HeroEquip m_SlotItem_Equip;
	RecvEquipInfo m_EquipInfo;

	/// <summary>
	/// Cap on the material count, also used as the denominator of the count label.
	/// </summary>
	private const int m_MaxCount = 10;

	/// <summary>
	/// Set by SetText when the previewed level reaches the cap; SetitemMaterial then refuses
	/// further materials.
	/// </summary>
	bool m_MaxLevel;

	/// <summary>
	/// Levels gained in the last preview; the next SetText compares it with the new value to decide
	/// how many full bar sweeps to animate.
	/// </summary>
	int m_LevelUp_Add = 0;
	/// <summary>
	/// Preview stat values read back through GetAddStatus. Status1 is written by both attack and
	/// attack percent, and Status3 by both HP and HP percent, so the later row wins when both
	/// exist; Status4 to Status7 hold only the level bonus, not the total.
	/// </summary>
	int m_LevelUp_AddStatus1 = 0;
	int m_LevelUp_AddStatus2 = 0;
	int m_LevelUp_AddStatus3 = 0;
	int m_LevelUp_AddStatus4 = 0;
	int m_LevelUp_AddStatus5 = 0;
	int m_LevelUp_AddStatus6 = 0;
	int m_LevelUp_AddStatus7 = 0;

	/// <summary>
	/// Hero passed to SetEquip and handed back to the hero screen by OnButton_Close; a null
	/// argument keeps the previous hero.
	/// </summary>
	RecvHeroInfo m_SelectHero;
	/// <summary>
	/// Gate for RefreshSetting: only OnInvalidate sets it, so RefreshSetting returns early while it
	/// is false.
	/// </summary>
	bool m_isInvalidateState = false;
	protected override void OnAwake()
	{
		UI.AddPanel(this);
		EnableFade(0.2f, 0f);
	}
	protected override void OnInvalidate()
	{
		// The flag must be set before RefreshSetting, or that method returns without doing
		// anything.
		m_isInvalidateState = true;
		RefreshSetting();
	}
	private void OnEnable()
	{
		// The grid stays hidden until SetData_List reactivates it.
		m_Equip_Grid.gameObject.SetActive(false);
		m_isInvalidateState = false;
		Invalidate ();

		ResetSetting ();

	}

	void ResetSetting(){
		// The top bar gets true here, while every path that sets or clears a target passes false.
		if (m_TopBar != null) {
			m_TopBar.SetData (true);
		}
	}

	private void RefreshSetting()
	{
		if (m_isInvalidateState == false)
			return;
		
		// A true flag means ascending order, so the Down button is the one shown to switch back;
		// OnButton_Sort_UP and OnButton_Sort_Down keep the same pairing.
		if (OptionManager.Sort_EquipLevelUP_UP) {
			m_Group_Sort_UP.SetActive (false);
			m_Group_Sort_Down.SetActive (true);
		}
		else {
			m_Group_Sort_UP.SetActive (true);
			m_Group_Sort_Down.SetActive (false);
		}

		// The sort popup is always closed on refresh, and the lit check follows the stored mode.
		m_Group_Sort.SetActive (false);
		for (int i = 0; i < m_Object_SortCheck.Length; ++i) {
			if(i.Equals(OptionManager.Sort_EquipLevelUP)) {
				m_Object_SortCheck[i].SetActive(true);
			}
			else { 
				m_Object_SortCheck[i].SetActive(false);
			}
		}

		// Any mode other than 0, 1 or 2 leaves the label text unchanged.
		if (OptionManager.Sort_EquipLevelUP.Equals (0)) {
			m_Label_Sort.text = LocalizationManager.Instance.GetTextValue (110, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
		} 
		else if (OptionManager.Sort_EquipLevelUP.Equals (1)) {
			m_Label_Sort.text = LocalizationManager.Instance.GetTextValue (113, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
		} 
		else if (OptionManager.Sort_EquipLevelUP.Equals (2)) {
			m_Label_Sort.text = LocalizationManager.Instance.GetTextValue (116, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
		}

		// The banner appears only when the check returns 1; SetText applies the same test before
		// boosting material experience.
		if (DataManager.Instance.m_HotTimeInfoData.CheckHotTime_EnchantEquipExp () == 1) {
			m_Group_HotTime.SetActive(true);
		}
		else {
			m_Group_HotTime.SetActive(false);
		}

		SetData_List ();
	}

	public void SetSlotEquipItem()
	{
		if (m_SlotItem_Equip == null) {
			GameObject slotItem = (GameObject)GameObject.Instantiate (m_Prefab_HeroEquip, m_Transform_SlotItem);
			slotItem.transform.localScale = new Vector3 (1f, 1f, 1f);
			slotItem.transform.localPosition = new Vector3 (0f, 0f, 0f);
			m_SlotItem_Equip = slotItem.GetComponent<UISlotItem_HeroEquip>();
		}
	}

	public void ResetPos()
	{
		if (m_ScrollView == null) {
			return;
		}

		// Zeroes the spring strength, then snaps the panel and its clip offset back to the origin
		// so a rebuilt list starts at the top.
		SpringPanel springPanel = m_ScrollView.GetComponent<SpringPanel> ();
		if (springPanel != null) {
			springPanel.strength = 0f;
		}
		
		m_ScrollView.transform.localPosition = new Vector3 (0f, 0f, 0f);
		m_ScrollView.clipOffset = new Vector2 (0f, 0f);
	}

	public void SetData_List() 
	{
		ResetPos ();

		m_Equip_Grid.gameObject.SetActive(true);
		m_Equip_Grid.ClearItem(false);
		
		// The returned list is sorted in place; the comparator takes the field from the stored
		// mode and the direction from Sort_EquipLevelUP_UP.
		List<RecvEquipInfo> list = DataManager.Instance.m_RecvEquipData.GetRecvEquipInfo_Total();
		
		if (OptionManager.Sort_EquipLevelUP.Equals(0))
		{
			list.Sort(new Sort.Sort_Equip(Sort.Type.AttackType, OptionManager.Sort_EquipLevelUP_UP));
		}
		else if (OptionManager.Sort_EquipLevelUP.Equals(1))
		{
			list.Sort(new Sort.Sort_Equip(Sort.Type.Level, OptionManager.Sort_EquipLevelUP_UP));
		}
		else if (OptionManager.Sort_EquipLevelUP.Equals(2))
		{
			list.Sort(new Sort.Sort_Equip(Sort.Type.Class, OptionManager.Sort_EquipLevelUP_UP));
		}
		
		int nCount = 0;
		for (int i = 0; i < list.Count; ++i)
		{
			RecvEquipInfo equip = list[i];
			
			// bView is an OR over the active toggles: an item shows if any enabled toggle matches
			// it. Slot 9 counts as a material class and never matches a grade toggle, so a grade
			// 2, slot 9 item appears only while the Material toggle is on.
			bool bView = false;
			
			if (m_Check_Normal.activeSelf)
			{
				if (equip.GetData_Grade().Equals(1) && equip.GetData_Slot() != 9)
				{
					bView = true;
				}
			}
			if (m_Check_Rare.activeSelf)
			{
				if (equip.GetData_Grade().Equals(2) && equip.GetData_Slot() != 9)
				{
					bView = true;
				}
			}
			if (m_Check_Hero.activeSelf)
			{
				if (equip.GetData_Grade().Equals(3) && equip.GetData_Slot() != 9)
				{
					bView = true;
				}
			}
			if (m_Check_Legend.activeSelf)
			{
				if (equip.GetData_Grade().Equals(4) && equip.GetData_Slot() != 9)
				{
					bView = true;
				}
			}
			if (m_Check_Material.activeSelf)
			{
				if (equip.GetData_Slot().Equals(9))
				{
					bView = true;
				}
			}

			// Once a target occupies the slot, items equipped on a hero (nonzero hero code) and
			// the target itself are hidden whatever the toggles say.
			if (m_SlotItem_Equip != null && m_SlotItem_Equip.m_ItemInfo != null)
			{
				if (equip.m_nEquipHeroCode.Equals (0L) == false)
				{
					bView = false;
				}

				if (m_EquipInfo.m_nEquipID.Equals (equip.m_nEquipID))
				{
					bView = false;
				}
			}

			if(bView){
				// i is the item's position in the sorted source list, not its row in the grid.
				UIListItem_EquipCellData data = new UIListItem_EquipCellData(i,equip);
				m_Equip_Grid.AddItem(data,false);
				
				nCount++;
			}
		}
		
		m_Equip_Grid.UpdateAllCellData();

		if (nCount.Equals(0)) {
			m_Group_NoItem.SetActive(true);
		}
		else {
			m_Group_NoItem.SetActive(false);
		}
	}
	
	public bool SetEquip(RecvEquipInfo info, RecvHeroInfo heroInfo = null) 
	{
		// Resets the bar animation state so a new target's bar starts from zero; currTime is reset
		// only here.
		m_LevelUp = false;		
		m_LevelDown = false;

		m_LevelUp_Count = 0;
		m_LevelDown_Count = 0;
		
		m_Exp_Before = 0;
		m_Exp_After = 0;
		m_MaterialExp = 0;
		currTime = 0;

		if (m_TopBar != null) {
			m_TopBar.SetData(false);
		}

		if (heroInfo != null) {
			m_SelectHero = heroInfo;
		}

		//강화할 수 없는 경우
		int Max_Level = info.m_Max_Level;

		// A target already at or above its cap cannot be enhanced: a message is shown, and
		// RefreshInfo(null) empties the slot and rebuilds the grid.
		if (info.m_nLevel >= Max_Level) {
			UI.OpenMessageBox (10000, 20047);
			m_EquipInfo = null;
			RefreshInfo(null);
			return false;
		}

		m_EquipInfo = info;

		// Materials are cleared because they were picked for the previous target.
		m_List_Material.Clear();
		m_Group_Empty.SetActive(false);
		m_Group_Use.SetActive(true);
		
		if (m_SlotItem_Equip == null)
		{
			SetSlotEquipItem();
		}
		
		m_SlotItem_Equip.SetData(info.GetData_Slot(), info.m_nEquipID, false, false);
		
		SetText(info);

		return true;
	}

	/// <summary>
	/// Same flow as SetEquip, but it leaves the animation state, the top bar and the selected hero
	/// untouched.
	/// </summary>
	public bool SetDragEquip(RecvEquipInfo info) 
	{
		//강화할 수 없는 경우
		int Max_Level = info.m_Max_Level;
		
		if (info.m_nLevel >= Max_Level) {
			UI.OpenMessageBox (10000, 20047);
			m_EquipInfo = null;
			RefreshInfo(null);
			return false;
		}
		
		m_EquipInfo = info;
		
		m_List_Material.Clear();
		m_Group_Empty.SetActive(false);
		m_Group_Use.SetActive(true);
		
		if (m_SlotItem_Equip == null)
		{
			SetSlotEquipItem();
		}
		
		m_SlotItem_Equip.SetData(info.GetData_Slot(), info.m_nEquipID, false, false);
		
		SetText(info);

		return true;	
	}

	/// <summary>
	/// Sets or clears the target, drops a target that has reached its cap back to the empty state,
	/// clears the materials, and rebuilds the preview and the grid.
	/// </summary>
	public void RefreshInfo(RecvEquipInfo info)
	{
		m_TopBar.SetData(false);
		m_EquipInfo = info;

		if (m_SlotItem_Equip == null)
		{
			SetSlotEquipItem();
		}

		//레벨이 최대 레벨을 넘어가면 초기화
		if (m_EquipInfo != null) {
			if (m_EquipInfo.m_nLevel >= m_EquipInfo.m_Max_Level) {
				m_EquipInfo = null;
			}
		}
		
		m_List_Material.Clear();
		if (m_EquipInfo == null)
		{
			m_Group_Empty.SetActive(true);
			m_Group_Use.SetActive(false);
			
			m_SlotItem_Equip.SetData(0, 0, false, false);
		}
		else
		{
			m_Group_Empty.SetActive(false);
			m_Group_Use.SetActive(true);
			
			// Reached only when m_EquipInfo is not null, at which point it is the same object as
			// info.
			m_SlotItem_Equip.SetData(info.GetData_Slot(), info.m_nEquipID, false, false);
		}
		
		// SetText(null) skips the preview but still resets the count, coin label and disable
		// overlay.
		SetText(m_EquipInfo);
		
		SetData_List();
	}

	void SetText(RecvEquipInfo info)
	{
		if (info != null)
		{
			long fMaterialExp = 0;

			m_MaxLevel = false;
			
			int nIndex = 0;
			// All rows are blanked first; rows left without a stat stay empty with their arrow
			// hidden.
			for (int i = 0; i < m_Label_NowTitle.Length; ++i)
			{
				m_Label_NowTitle[i].text = string.Empty;
				m_Label_NowValue[i].text = string.Empty;
				m_Label_NextValue[i].text = string.Empty;
				m_Object_Arrow[i].SetActive(false);
			}
			
			//상승 경험치 확인
			
			for (int i = 0; i < m_List_Material.Count; ++i)
			{
				// Each material gives its base material experience plus half its own accumulated
				// experience, using integer division: base 100 with m_nExp 51 gives 100 + 25 =
				// 125.
				fMaterialExp += m_List_Material[i].GetData_MaterialExp() + (m_List_Material[i].m_nExp / 2);
			}

			if (DataManager.Instance.m_HotTimeInfoData.CheckHotTime_EnchantEquipExp () == 1) {
				fMaterialExp = DataManager.Instance.m_HotTimeInfoData.GetHotTime_EnchantEquipExp(fMaterialExp);
			}

			int nLevel = 0;
			
			// Counts levels the total experience passes. With level 3, m_nExp 250, materials 100,
			// and thresholds of 300 for level 3 and 500 for level 4, 350 passes 300 (nLevel 1) but
			// not 500, so the loop stops at 1.
			while (info.m_nExp + fMaterialExp >= info.GetData_MaxExp(info.m_nLevel + nLevel))
			{
				nLevel++;
				
				// The loop stops once nLevel reaches m_Max_Level, which is an absolute level, so
				// the branch below clamps it again relative to the current level.
				if (nLevel >= info.m_Max_Level)
				{
					m_MaxLevel = true;
					nLevel = info.m_Max_Level;
					break;
				}
			}
			
			// Capped case: the bar target is full and the exp label shows fixed text. Level 8 with
			// cap 10 gives nLevel 2 and labels "8 ( +2 )" and "10"; m_MaxLevel is always true
			// here, so nLevel then drops to 1 for the animation count and the stat previews.
			if ((info.m_nLevel + nLevel) >= info.m_Max_Level)
			{
				m_MaxLevel = true;
				nLevel = info.m_Max_Level - info.m_nLevel;

				m_Label_ItemCount.text = string.Format(LocalizationManager.Instance.GetTextValue(352), 0, m_MaxCount);
				m_Label_ItemLevel.text = string.Format("{0} : {1}", LocalizationManager.Instance.GetTextValue(422), info.m_Max_Level);
				m_Label_ItemExp.text = LocalizationManager.Instance.GetTextValue(348);
				
				m_Label_NowLevel.text = string.Format("{0} ( +{1} )", info.m_nLevel, nLevel);
				if (nLevel > 0) {
					m_Label_NextLevel.text = string.Format("{0}", info.m_nLevel + nLevel);
				}
				else {
					m_Label_NextLevel.text = string.Format("{0}", 0);
				}

				m_Exp_Before = info.m_nExp;
				m_Exp_After = 1f;

				if (m_MaxLevel) {
					nLevel--;
				}
			}
			else
			{
				// Fraction of progress inside the level reached. Continuing the example, (350 -
				// 300) / (500 - 300) = 0.25 becomes the bar's target fill.
				long MaxExp_Level = info.GetData_MaxExp(info.m_nLevel + nLevel-1);
				long MiniExp_Level = info.GetData_MaxExp(info.m_nLevel + nLevel);
				float ExpRate = (float)(info.m_nExp + fMaterialExp - MaxExp_Level) / (float)(MiniExp_Level - MaxExp_Level);
				
				m_Label_ItemCount.text = string.Format(LocalizationManager.Instance.GetTextValue(352), 0, m_MaxCount);
				m_Label_ItemLevel.text = string.Format("{0} : {1}", LocalizationManager.Instance.GetTextValue(422), info.m_nLevel + nLevel);

				if (info.m_nExp > info.GetData_MaxExp(info.m_nLevel))
				{
					m_Label_ItemExp.text = string.Format("{0} / {1}", info.GetData_MaxExp(info.m_nLevel), info.GetData_MaxExp(info.m_nLevel));
				}
				else
				{
					m_Label_ItemExp.text = string.Format("{0} / {1}", info.m_nExp + fMaterialExp, MiniExp_Level);
				}
				m_Label_NowLevel.text = string.Format("{0} ( +{1} )", info.m_nLevel, nLevel);
				if (nLevel > 0) {
					m_Label_NextLevel.text = string.Format("{0}", info.m_nLevel + nLevel);
				}
				else {
					m_Label_NextLevel.text = string.Format("{0}", 0);
				}
				
				m_Exp_Before = info.m_nExp;
				m_Exp_After = ExpRate;
			}

			// A larger material total than last time animates upward by the new level gain minus
			// the previous one (from +1 to +3 means 2 full sweeps); an equal or smaller total
			// animates downward.
			if (m_MaterialExp < fMaterialExp) {
				m_LevelUp = true;
				m_LevelDown = false;

				m_LevelUp_Count = nLevel - m_LevelUp_Add;
			}
			else {
				m_LevelUp = false;
				m_LevelDown = true;
				
				m_LevelDown_Count = m_LevelUp_Add - nLevel;
			}

			

			// Stored so the next SetText can compare against it; m_LevelUp_Add plays the same role
			// for levels.
			m_MaterialExp = fMaterialExp;
			
			m_LevelUp_Add = nLevel;
			
			// Rows are filled only for nonzero stats, and nIndex is the next free row. The next
			// value is the original stat plus the level bonus at the previewed level, shown in
			// green markup when it differs from the current value and in white when it is equal.
			if (info.GetData_Attack() != 0)
			{
				m_LevelUp_AddStatus1 = info.GetData_OriginalAttack() + GameWorldUtil.GetEquipItemLevelStatus(info.GetData_OriginalAttack(), info.m_nLevel + nLevel);
				
				m_Label_NowTitle[nIndex].text = LocalizationManager.Instance.GetTextValue(11);
				m_Label_NowValue[nIndex].text = info.GetData_Attack().ToString();
				
				if (m_LevelUp_AddStatus1.Equals(info.GetData_Attack()))
				{
					m_Label_NextValue[nIndex].text = string.Format("[FFFFFFFF]{0}", info.GetData_Attack());
				}
				else
				{
					m_Label_NextValue[nIndex].text = string.Format("[519D24FF]{0}", m_LevelUp_AddStatus1);
				}
				m_Object_Arrow[nIndex].SetActive(true);
				
				nIndex++;
			}

			if (info.GetData_AttackPercent() != 0)
			{
				m_LevelUp_AddStatus1 = info.GetData_OriginalAttackPercent() + GameWorldUtil.GetEquipItemLevelStatus(info.GetData_OriginalAttackPercent(), info.m_nLevel + nLevel);
				
				m_Label_NowTitle[nIndex].text = LocalizationManager.Instance.GetTextValue(11);
				// Percent stats are stored in thousandths, so 1234 displays as "1.2%".
				m_Label_NowValue[nIndex].text = string.Format("{0:F1}%", info.GetData_AttackPercent() * 0.001f);
				
				if (m_LevelUp_AddStatus1.Equals(info.GetData_AttackPercent()))
				{
					m_Label_NextValue[nIndex].text = string.Format("[FFFFFFFF]{0:F1}%", info.GetData_AttackPercent() * 0.001f);
				}
				else
				{
					m_Label_NextValue[nIndex].text = string.Format("[519D24FF]{0:F1}%", m_LevelUp_AddStatus1 * 0.001f);
				}
				m_Object_Arrow[nIndex].SetActive(true);
				
				nIndex++;
			}
			
			if (info.GetData_Defense() != 0)
			{
				m_LevelUp_AddStatus2 = info.GetData_OriginalDefense() + GameWorldUtil.GetEquipItemLevelStatus(info.GetData_OriginalDefense(), info.m_nLevel + nLevel);
				
				m_Label_NowTitle[nIndex].text = LocalizationManager.Instance.GetTextValue(12);
				m_Label_NowValue[nIndex].text = info.GetData_Defense().ToString();
				
				if (m_LevelUp_AddStatus2.Equals(info.GetData_Defense()))
				{
					m_Label_NextValue[nIndex].text = string.Format("[FFFFFFFF]{0}", info.GetData_Defense());
				}
				else
				{
					m_Label_NextValue[nIndex].text = string.Format("[519D24FF]{0}", m_LevelUp_AddStatus2);
				}
				m_Object_Arrow[nIndex].SetActive(true);
				
				nIndex++;
			}

			if (info.GetData_HP() != 0)
			{
				m_LevelUp_AddStatus3 = info.GetData_OriginalHP() + GameWorldUtil.GetEquipItemLevelStatus(info.GetData_OriginalHP(), info.m_nLevel + nLevel);
				
				m_Label_NowTitle[nIndex].text = LocalizationManager.Instance.GetTextValue(30);
				m_Label_NowValue[nIndex].text = info.GetData_HP().ToString();
				
				if (m_LevelUp_AddStatus3.Equals(info.GetData_HP()))
				{
					m_Label_NextValue[nIndex].text = string.Format("[FFFFFFFF]{0}", info.GetData_HP());
				}
				else
				{
					m_Label_NextValue[nIndex].text = string.Format("[519D24FF]{0}", m_LevelUp_AddStatus3);
				}
				m_Object_Arrow[nIndex].SetActive(true);
				
				nIndex++;
			}

			if (info.GetData_HPPercent() != 0)
			{
				m_LevelUp_AddStatus3 = info.GetData_OriginalHPPercent() + GameWorldUtil.GetEquipItemLevelStatus(info.GetData_OriginalHPPercent(), info.m_nLevel + nLevel);
				
				m_Label_NowTitle[nIndex].text = LocalizationManager.Instance.GetTextValue(30);
				m_Label_NowValue[nIndex].text = string.Format("{0:F1}%", info.GetData_HPPercent() * 0.001f);
				
				if (m_LevelUp_AddStatus3.Equals(info.GetData_HPPercent()))
				{
					m_Label_NextValue[nIndex].text = string.Format("[FFFFFFFF]{0:F1}%", info.GetData_HPPercent() * 0.001f);
				}
				else
				{
					m_Label_NextValue[nIndex].text = string.Format("[519D24FF]{0:F1}%", m_LevelUp_AddStatus3 * 0.001f);
				}
				m_Object_Arrow[nIndex].SetActive(true);
				
				nIndex++;
			}

			if (info.GetData_MoveSpeed() != 0)
			{
				// For these four stats the stored value is only the bonus, so the next value is
				// formed as original plus bonus before scaling.
				m_LevelUp_AddStatus4 = GameWorldUtil.GetEquipItemLevelStatus(info.GetData_OriginalMoveSpeed(), info.m_nLevel + nLevel);
				
				double NowValue = info.GetData_MoveSpeed() * 0.001f;
				double NextValue = (info.GetData_OriginalMoveSpeed() + m_LevelUp_AddStatus4) * 0.001f;
				
				m_Label_NowTitle[nIndex].text = LocalizationManager.Instance.GetTextValue(31);
				m_Label_NowValue[nIndex].text = string.Format("{0:F1}%", NowValue);
				
				if (NowValue.Equals(NextValue))
				{
					m_Label_NextValue[nIndex].text = string.Format("[FFFFFFFF]{0:F1}%", NowValue);
				}
				else
				{
					m_Label_NextValue[nIndex].text = string.Format("[519D24FF]{0:F1}%", NextValue);
				}
				m_Object_Arrow[nIndex].SetActive(true);
				
				nIndex++;
			}

			if (info.GetData_AttackSpeed() != 0)
			{
				m_LevelUp_AddStatus5 = GameWorldUtil.GetEquipItemLevelStatus(info.GetData_OriginalAttackSpeed(), info.m_nLevel + nLevel);
				
				// Attack speed is scaled by -0.001, which flips the sign for display: a stored
				// -200 shows as "0.2%".
				double NowValue = info.GetData_AttackSpeed() * -0.001f;
				double NextValue = (info.GetData_OriginalAttackSpeed() + m_LevelUp_AddStatus5) * -0.001f;
				
				m_Label_NowTitle[nIndex].text = LocalizationManager.Instance.GetTextValue(32);
				m_Label_NowValue[nIndex].text = string.Format("{0:F1}%", NowValue);
				
				if (NowValue.Equals(NextValue))
				{
					m_Label_NextValue[nIndex].text = string.Format("[FFFFFFFF]{0:F1}%", NowValue);
				}
				else
				{
					m_Label_NextValue[nIndex].text = string.Format("[519D24FF]{0:F1}%", NextValue);
				}
				m_Object_Arrow[nIndex].SetActive(true);
				
				nIndex++;
			}
			
			if (info.GetData_CriticalChance() != 0)
			{
				m_LevelUp_AddStatus6 = GameWorldUtil.GetEquipItemLevelStatus(info.GetData_OriginalCriticalChance(), info.m_nLevel + nLevel);
				
				double NowValue = info.GetData_CriticalChance() * 0.001f;
				double NextValue = (info.GetData_OriginalCriticalChance() + m_LevelUp_AddStatus6) * 0.001f;
				
				m_Label_NowTitle[nIndex].text = LocalizationManager.Instance.GetTextValue(33);
				m_Label_NowValue[nIndex].text = string.Format("{0:F1}%", NowValue);
				
				if (NowValue.Equals(NextValue))
				{
					m_Label_NextValue[nIndex].text = string.Format("[FFFFFFFF]{0:F1}%", NowValue);
				}
				else
				{
					m_Label_NextValue[nIndex].text = string.Format("[519D24FF]{0:F1}%", NextValue);
				}
				m_Object_Arrow[nIndex].SetActive(true);
				
				nIndex++;
			}

			if (info.GetData_CriticalMod(0) != 0)
			{
				m_LevelUp_AddStatus7 = GameWorldUtil.GetEquipItemLevelStatus(info.GetData_OriginalCriticalMod(), info.m_nLevel + nLevel);
				
				double NowValue = info.GetData_CriticalMod(0) * 0.001f;
				double NextValue = (info.GetData_OriginalCriticalMod() + m_LevelUp_AddStatus7) * 0.001f;
				
				m_Label_NowTitle[nIndex].text = LocalizationManager.Instance.GetTextValue(25);
				m_Label_NowValue[nIndex].text = string.Format("{0:F1}%", NowValue);
				
				if (NowValue.Equals(NextValue))
				{
					m_Label_NextValue[nIndex].text = string.Format("[FFFFFFFF]{0:F1}%", NowValue);
				}
				else
				{
					m_Label_NextValue[nIndex].text = string.Format("[519D24FF]{0:F1}%", NextValue);
				}
				m_Object_Arrow[nIndex].SetActive(true);
				
				nIndex++;
			}
		}

		// Runs whether or not a target is set, so the count, cost and overlay always match the
		// list.
		m_Label_ItemCount.text = string.Format (LocalizationManager.Instance.GetTextValue (352), m_List_Material.Count, m_MaxCount);
		
		///////////////////////////////////////////////////////////
		// 용돈 계산
		int nCoin = 0;
		// Cost per material is the gold rate times its raw experience, without the hot time boost,
		// truncated to int before it is summed.
		for (int i = 0; i < m_List_Material.Count; ++i) {
			nCoin += (int)(CommonDefine.EquipCommonInfo.GetLevelUpExpToGold () * (m_List_Material [i].GetData_MaterialExp () + (m_List_Material [i].m_nExp / 2)));
		}
		
		m_Label_Coin.text = string.Format("{0}", nCoin);
		// The cost turns red when it exceeds the user's gold; the upgrade button performs its own
		// check.
		if (nCoin > DataManager.Instance.m_RecvUserData.m_nGold) {
			m_Label_Coin.color = new Color32 (255, 27, 27, 255);
		}
		else {
			m_Label_Coin.color = new Color32 (255, 255, 255, 255);
		}

		if (m_List_Material.Count == 0) {
			m_Disable_Button.SetActive(true);
		}
		else {
			m_Disable_Button.SetActive(false);
		}
	}
	
	/// <summary>
	/// Checks run in order: count cap, same piece as the target, preview already at the cap,
	/// duplicate id. The first that fails shows its message and returns false.
	/// </summary>
	public bool SetitemMaterial(RecvEquipInfo item)
	{
		//재료 슬롯이 null이면 메테리얼 초기화
		if (m_List_Material == null)
		{
			m_List_Material = new List<RecvEquipInfo>();
		}
		
		//10개가 넘으면 메세지를 출력
		if (m_List_Material.Count.Equals(m_MaxCount))
		{
			UI.OpenMessageBox(10000, 20030);
			
			return false;
		}
		
		//같은 재료를 선택하지 못하게 메시지
		if (m_EquipInfo.m_nEquipID.Equals(item.m_nEquipID))
		{
			UI.OpenMessageBox(10000, 20031);
			
			return false;
		}

		// m_MaxLevel comes from the last SetText, so once the preview reaches the cap every
		// further material is refused.
		if (m_MaxLevel) {
			UI.OpenMessageBox(10000, 20048);

			return false;
		}

		//재료에 같은 아이템이 존재하는지 확인
		bool bExist = false;
		
		for (int i = 0; i < m_List_Material.Count; ++i)
		{
			if (m_List_Material[i].m_nEquipID.Equals(item.m_nEquipID))
			{
				bExist = true;
				break;
			}
		}
		
		//존재여부에 따른 결과
		if (bExist)
		{
			UI.OpenMessageBox(10000, 20001);
			return false;
		}
		else
		{
			//괜찮으면 계산하여 리턴
			//재료 리스트에 장비를 추가
			m_List_Material.Add(item);
			
			//재료 아이템의 개수
			m_Label_ItemCount.text = string.Format (LocalizationManager.Instance.GetTextValue (352), m_List_Material.Count, m_MaxCount);
			
			// Placeholder that SetText rewrites immediately with the real cost.
			m_Label_Coin.text = "0";
			
			SetText(m_EquipInfo);
		}
		
		return true;
	}
	
	/// <summary>
	/// False when no target is set; otherwise a match by equipment id.
	/// </summary>
	public bool CheckSelectEquip(RecvEquipInfo item)
	{
		if (m_EquipInfo == null) {
			return false;
		}
		
		return m_EquipInfo.m_nEquipID.Equals(item.m_nEquipID);
	}
	
	/// <summary>
	/// True when a material with the same id is in the list; the loop runs to the end, but the
	/// result is the same.
	/// </summary>
	public bool CheckMaterial(RecvEquipInfo item)
	{
		//리스트에 아이템이 하나도 없으면 실행안함(아이템이 필요없을때)
		if (m_List_Material.Count.Equals(0))
		{
			return false;
		}
		
		//재료에 같은 아이템이 존재하는지 확인
		bool bExist = false;
		
		for (int i = 0; i < m_List_Material.Count; ++i)
		{
			if (m_List_Material[i].m_nEquipID.Equals(item.m_nEquipID))
			{
				bExist = true;
			}
		}
		
		return bExist;
	}
	
	/// <summary>
	/// Removes the first entry with a matching id. It returns true whenever the list was non-empty,
	/// even if nothing matched.
	/// </summary>
	public bool DeleteMaterial (RecvEquipInfo item)
	{
		//리스트에 아이템이 하나도 없으면 실행안함(아이템이 필요없을때)
		if (m_List_Material.Count.Equals(0))
		{
			return false;
		}
		
		//추가된 장비가 있는지 확인하여 있으면 제거(Index로 확인하지 말고 데이터베이스에 저장된 정보로 확인)
		for (int i = 0; i < m_List_Material.Count; ++i)
		{
			if (m_List_Material[i].m_nEquipID.Equals(item.m_nEquipID))
			{
				m_List_Material.RemoveAt(i);
				break;
			}
		}
		
		m_Label_ItemCount.text = string.Format(LocalizationManager.Instance.GetTextValue(352), m_List_Material.Count, m_MaxCount);
		
		///////////////////////////////////////////////////////////
		// 용돈 계산
		int nMoney = 0;
		int nElixir = 0;
		for (int i = 0; i < m_List_Material.Count; ++i) {
			long MaterialExp = m_List_Material [i].GetData_MaterialExp () + (m_List_Material [i].m_nExp / 2);
			nMoney = (int)(CommonDefine.EquipCommonInfo.GetLevelUpExpToGold () * MaterialExp);
			nElixir = (int)(CommonDefine.EquipCommonInfo.GetLevelUpExpToElixir () * MaterialExp);
		}

		// SetText at the end of this method rewrites the coin label and its colour from the summed
		// cost.
		m_Label_Coin.text = string.Format("{0}", nMoney);
		if (nMoney > DataManager.Instance.m_RecvUserData.m_nGold) {
			m_Label_Coin.color = new Color32 (255, 27, 27, 255);
		}
		else {
			m_Label_Coin.color = new Color32 (255, 255, 255, 255);
		}
		
		SetText (m_EquipInfo);
		return true;
	}

	/// <summary>
	/// Empties the slot and the material list, clears the animation flags so OnUpdate stops moving
	/// the bar, and rebuilds the grid so previously hidden items return. With the list empty, the
	/// coin loop does not run and the label shows 0 in white.
	/// </summary>
	public void DeleteItem()
	{
		m_EquipInfo = null;
		m_SlotItem_Equip.SetData(0, 0, false, false);
		
		m_Group_Empty.SetActive(true);
		m_Group_Use.SetActive(false);
		
		m_List_Material.Clear();
		
		//재료 아이템의 개수
		m_Label_ItemCount.text = string.Format(LocalizationManager.Instance.GetTextValue(352), m_List_Material.Count, m_MaxCount);

		///////////////////////////////////////////////////////////
		// 용돈 계산
		int nMoney = 0;
		int nElixir = 0;

		m_LevelUp = false;		
		m_LevelDown = false;
		
		m_LevelUp_Count = 0;
		m_LevelDown_Count = 0;
		
		m_Exp_Before = 0;
		m_Exp_After = 0;
		m_MaterialExp = 0;

		for (int i = 0; i < m_List_Material.Count; ++i) {
			long MaterialExp = m_List_Material [i].GetData_MaterialExp () + (m_List_Material [i].m_nExp / 2);
			nMoney = (int)(CommonDefine.EquipCommonInfo.GetLevelUpExpToGold () * MaterialExp);
			nElixir = (int)(CommonDefine.EquipCommonInfo.GetLevelUpExpToElixir () * MaterialExp);
		}
		
		m_Label_Coin.text = string.Format("{0}", nMoney);
		if (nMoney > DataManager.Instance.m_RecvUserData.m_nGold) {
			m_Label_Coin.color = new Color32 (255, 27, 27, 255);
		}
		else {
			m_Label_Coin.color = new Color32 (255, 255, 255, 255);
		}
		SetData_List();
	}
	
	public RecvEquipInfo GetInsertItem()
	{
		return m_EquipInfo;
	}

	public void OnButton_DeleteItem()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
		
		DeleteItem();
	}

	/// <summary>
	/// Opens the item tooltip for the current target; does nothing beyond the sound when no target
	/// is set.
	/// </summary>
	public void OnButton_ItemInfo()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

		if (m_EquipInfo != null) {
			UI.SetVisiblePanel<UIPanel_Tooltip_Item>(true, panel =>{
				if (panel != null) {
					panel.SetData(m_EquipInfo, true, false);
				}
			});
		}
	}

	/// <summary>
	/// Checks in order: at least one material, enough gold, enough elixir. The first shortfall
	/// shows a message or toast and stops before anything is sent.
	/// </summary>
	public void OnButton_Upgrade()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
		if (m_List_Material.Count.Equals(0))
		{
			UI.OpenMessageBox(10000,20032);
			return;
		}
		
		int nCoin = 0;
		int nElixir = 0 ;
		for (int i = 0; i < m_List_Material.Count; ++i)
		{
			// Same per material experience as SetText; gold and elixir are each truncated per
			// material before summing.
			long MaterialExp = m_List_Material[i].GetData_MaterialExp() + (m_List_Material[i].m_nExp / 2);
			nCoin += (int)(CommonDefine.EquipCommonInfo.GetLevelUpExpToGold() * MaterialExp);
			nElixir += (int)(CommonDefine.EquipCommonInfo.GetLevelUpExpToElixir () * MaterialExp);
		}
		
		if (DataManager.Instance.m_RecvUserData.m_nGold < nCoin)
		{
			UI.OpenToastNotice(20045);
			return;
		}

		if (DataManager.Instance.m_RecvUserData.m_nElixir < nElixir)
		{
			UI.OpenToastNotice(20069);
			return;
		}
		
		// Only equipment ids are sent; the costs travel separately as two fees.
		List<long> List_Material = new List<long>();
		for (int i = 0 ; i < m_List_Material.Count; ++i)
		{
			List_Material.Add(m_List_Material[i].m_nEquipID);
		}

		List<Fee> fees = new List<Fee> ();
		fees.Add(Fee.Create(101, nCoin));
		fees.Add(Fee.Create(102, nElixir));

		bool bSend = true;

		// While the expanded tutorial sits at step 109, the request is not sent.
		if (TutorialManager.Get() != null &&
		    TutorialManager.Get().Expansion() &&
		    TutorialManager.Get().GetNowTutoIndex() == 109) {
			bSend = false;
		}

		// 완전 하드코딩
		// 강화 진행 버튼 (109번) 누르다가 임무 성공 못함
		if (bSend) {
			WebPacketManager.Instance.Send_Packet_EquipUpgrade(m_EquipInfo.m_nEquipID, List_Material, fees);
		}
	}
	
	/// <summary>
	/// Hides this panel and reopens the hero screen in its equipment view.
	/// </summary>
	public override void OnButtonClose()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Cancel );
		SetVisible(false);

		UI.SetVisiblePanel<UIPanel_HeroManage>(true, panel =>{
			if (panel != null) {
				panel.ViewHeroEquipInfo(true);
			}
		});

	}

	/// <summary>
	/// Index 0 returns the level gain and 1 to 6 return Status1 to Status6; any other index returns
	/// 0.
	/// </summary>
	public int GetAddStatus(int index)
	{
		if (index.Equals(0))
		{
			return m_LevelUp_Add;
		}
		else if (index.Equals(1))
		{
			return m_LevelUp_AddStatus1;
		}
		else if (index.Equals(2))
		{
			return m_LevelUp_AddStatus2;
		}
		else if (index.Equals(3))
		{
			return m_LevelUp_AddStatus3;
		}
		else if (index.Equals(4))
		{
			return m_LevelUp_AddStatus4;
		}
		else if (index.Equals(5))
		{
			return m_LevelUp_AddStatus5;
		}
		else if (index.Equals(6))
		{
			return m_LevelUp_AddStatus6;
		}
		
		return 0;
	}

	/// <summary>
	/// Acts only while the Up button is visible; it stores ascending order, swaps the buttons and
	/// rebuilds the list.
	/// </summary>
	public void OnButton_Sort_UP()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );
		
		if (m_Group_Sort_UP.activeSelf)
		{
			OptionManager.Sort_EquipLevelUP_UP = true;
			m_Group_Sort_UP.SetActive(false);
			m_Group_Sort_Down.SetActive(true);
			SetData_List();
		}
	}
	
	public void OnButton_Sort_Down()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );
		
		if (m_Group_Sort_Down.activeSelf)
		{
			OptionManager.Sort_EquipLevelUP_UP = false;
			m_Group_Sort_UP.SetActive(true);
			m_Group_Sort_Down.SetActive(false);
			SetData_List();
		}
	}

	/// <summary>
	/// Toggles the sort popup open or closed.
	/// </summary>
	public void OnButton_Sort()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );
		
		if (m_Group_Sort.activeSelf)
		{
			m_Group_Sort.SetActive(false);
		}
		else
		{
			m_Group_Sort.SetActive(true);
		}
	}
	
	/// <summary>
	/// The mode is saved, its check lit and the list rebuilt only when the selection changes; all
	/// other checks are always cleared, and the label and popup are updated in every case.
	/// </summary>
	public void OnButton_Sort_1()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );
		
		for (int i = 0; i < m_Object_SortCheck.Length; ++i)
		{
			if (i.Equals(0))
			{
				if (OptionManager.Sort_EquipLevelUP.Equals(i))
				{
					//정렬이 변경되지 않았다면 리스트를 다시 그릴 이유가 없음
				}
				else
				{
					OptionManager.Sort_EquipLevelUP = i;
					m_Object_SortCheck[i].SetActive(true);
					SetData_List();
				}
			}
			else
			{
				m_Object_SortCheck[i].SetActive(false);
			}
		}
		
		m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(110, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
		
		m_Group_Sort.SetActive(false);
	}
	
	public void OnButton_Sort_2()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );
		
		for (int i = 0; i < m_Object_SortCheck.Length; ++i)
		{
			if (i.Equals(1))
			{
				if (OptionManager.Sort_EquipLevelUP.Equals(i))
				{
					//정렬이 변경되지 않았다면 리스트를 다시 그릴 이유가 없음
				}
				else
				{
					OptionManager.Sort_EquipLevelUP = i;
					m_Object_SortCheck[i].SetActive(true);
					SetData_List();
				}
			}
			else
			{
				m_Object_SortCheck[i].SetActive(false);
			}
		}
		
		m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(113, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
		
		m_Group_Sort.SetActive(false);
	}
	
	public void OnButton_Sort_3()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );
		
		for (int i = 0; i < m_Object_SortCheck.Length; ++i)
		{
			if (i.Equals(2))
			{
				if (OptionManager.Sort_EquipLevelUP.Equals(i))
				{
					//정렬이 변경되지 않았다면 리스트를 다시 그릴 이유가 없음
				}
				else
				{
					OptionManager.Sort_EquipLevelUP = i;
					m_Object_SortCheck[i].SetActive(true);
					SetData_List();
				}
			}
			else
			{
				m_Object_SortCheck[i].SetActive(false);
			}
		}
		
		m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(116, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
		
		m_Group_Sort.SetActive(false);
	}

	public void Onbutton_Sort_Close()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );

		m_Group_Sort.SetActive(false);
	}

	/// <summary>
	/// Flips the toggle, whose active state is the filter itself, then rebuilds the list. Unlike
	/// the sort buttons, no sound plays.
	/// </summary>
	public void OnButton_CheckNormal()
	{
		if (m_Check_Normal.activeSelf)
		{
			m_Check_Normal.SetActive(false);
		}
		else
		{
			m_Check_Normal.SetActive(true);
		}
		
		SetData_List();
	}
	
	public void OnButton_ChckRare()
	{
		if (m_Check_Rare.activeSelf)
		{
			m_Check_Rare.SetActive(false);
		}
		else
		{
			m_Check_Rare.SetActive(true);
		}
		
		SetData_List();
	}
	
	public void OnButton_CheckHero()
	{
		if (m_Check_Hero.activeSelf)
		{
			m_Check_Hero.SetActive(false);
		}
		else
		{
			m_Check_Hero.SetActive(true);
		}
		
		SetData_List();
	}
	
	public void OnButton_CheckLegend()
	{
		if (m_Check_Legend.activeSelf)
		{
			m_Check_Legend.SetActive(false);
		}
		else
		{
			m_Check_Legend.SetActive(true);
		}
		
		SetData_List();
	}

	public void OnButton_CheckMaterial()
	{
		if (m_Check_Material.activeSelf)
		{
			m_Check_Material.SetActive(false);
		}
		else
		{
			m_Check_Material.SetActive(true);
		}
		
		SetData_List();
	}

	/// <summary>
	/// Hands the selected hero to the hero screen, then OnButtonClose shows that screen again and
	/// switches it to the equipment view.
	/// </summary>
	public void OnButton_Close()
	{
		UI.SetVisiblePanel<UIPanel_HeroManage>(true, panel =>{
			if (panel != null) {
				panel.SetTargetHero(m_SelectHero);
			}
		});

		OnButtonClose();
	}


	/// <summary>
	/// Animation state shared by SetText, which arms it, and OnUpdate, which plays it; SetEquip and
	/// DeleteItem reset it.
	/// </summary>
	bool m_LevelUp = false;
	bool m_LevelDown = false;
	
	int m_LevelUp_Count = 0;
	int m_LevelDown_Count = 0;
	
	float m_Exp_Before = 0;
	/// <summary>
	/// m_Exp_After is the target bar fill from 0 to 1, m_MaterialExp the last material total, and
	/// currTime the current fill while animating.
	/// </summary>
	float m_Exp_After = 0;
	float m_MaterialExp = 0;
	float currTime = 0;

	/// <summary>
	/// Upward: fills from currTime to 1 once per pending level, wrapping back to 0, then rises to
	/// m_Exp_After and stops. Downward: mirrors this, draining to 0 and wrapping back to 1 per
	/// level, then falling to m_Exp_After.
	/// </summary>
	protected override void OnUpdate()
	{
		if (m_LevelUp)
		{
			// Speed scales with the pending count: with 1 sweep left, the bar moves 6 units per
			// second, so a full sweep takes about 0.17 s; with none left, it moves 4 per second.
			currTime += Time.deltaTime * ((m_LevelUp_Count + 2) * 2);
			
			if (m_LevelUp_Count > 0)
			{
				m_Sprite_ItemExp.fillAmount = currTime;
				
				if (currTime >= 1)
				{
					currTime = 0;
					m_LevelUp_Count--;
				}
			}
			else
			{
				if (currTime < m_Exp_After)
				{
					m_Sprite_ItemExp.fillAmount = currTime;
				}
				else
				{
					m_Sprite_ItemExp.fillAmount = m_Exp_After;
					m_LevelUp = false;
				}
			}
		}
		else if (m_LevelDown)
		{
			currTime -= Time.deltaTime * ((m_LevelDown_Count + 2) * 2);
			
			if (m_LevelDown_Count > 0)
			{
				m_Sprite_ItemExp.fillAmount = currTime;
				
				if (currTime <= 0)
				{
					currTime = 1;
					m_LevelDown_Count--;
				}
			}
			else
			{
				if (currTime >= m_Exp_After)
				{
					m_Sprite_ItemExp.fillAmount = currTime;
				}
				else
				{
					m_Sprite_ItemExp.fillAmount = m_Exp_After;
					m_LevelDown = false;
				}
			}
		}
	}
}

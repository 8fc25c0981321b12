/*
 * Shows two tabs: a grid of supply slots and a hero gacha grid. The flag m_HeroGacha records which
 * tab is active. Enabling the panel clears both grids and hides both groups, then Invalidate runs
 * RefreshSetting while the panel is visible. Outside the tutorial, RefreshSetting sends a
 * supply-info packet. Recv_Packet_Supply_Info then runs SetNotice, which updates the completion
 * notice and rebuilds the active tab. Building the slot list also stores m_SupplyHeroData, which
 * every hero-supply button needs before it will send a packet. Closing the panel sets the active
 * tab back to gacha.
 */
using UnityEngine;
using System.Collections.Generic;
using static CommonDefine;

using UnityEngine.Events;

public class UIPanel_Supply : UI_Panel
{
	public UIReuseGrid m_Supply_Grid;
	public UIReuseGrid m_Gacha_Grid;
	
	public UIMainUI_Topbar	m_TopBar;	
	public UILabel m_Label_Just_Ticket;
	public UILabel m_Label_SlotCount;
	
	public GameObject	m_Group_Supply_Normel;
	public GameObject	m_Group_Supply_Hero;

	public RecvSupplyInfo m_SupplyHeroData;

	public GameObject m_Notice_Equip;

	private bool m_isInvalidateState = false;
 	
	protected override void OnAwake(){
		UI.AddPanel(this);
		EnableFade(0);
	}
	
	protected override void OnInvalidate(){
		m_isInvalidateState = true;
		// Refreshing is skipped while the panel is hidden, so a hidden panel does not send supply
		// packets.
		if(IsVisible() == true)	RefreshSetting();
	}
	
	private void OnEnable(){
		// The grids are cleared before any refresh, so stale cells are not shown while the panel
		// waits for data.
		ResetSetting();	
		m_isInvalidateState = false;
		
		Invalidate();
	}

	public void RefreshResource(){
		if(m_TopBar != null){
			m_TopBar.SetData(false);
		}
		
		// A missing item record is shown as a count of 0 rather than being skipped.
		RecvItemInfo just_ticket = DataManager.Instance.m_RecvItemData.GetItemInfo(203);
		if(just_ticket == null){
			m_Label_Just_Ticket.text = string.Format(LocalizationManager.Instance.GetTextValue(802), 0);
		}else{
			m_Label_Just_Ticket.text = string.Format(LocalizationManager.Instance.GetTextValue(802), just_ticket.m_nCount);
		}
	}
	
	/// <summary>
	/// This flag is true for the gacha tab and false for the slot tab. It starts as true and
	/// OnButtonClose resets it to true, so the panel reopens on the gacha tab.
	/// </summary>
	private bool	m_HeroGacha = true;
	private void ResetSetting(){
		if(m_TopBar != null){
			m_TopBar.SetData(true);
		}		
		
		m_SupplyHeroData = null;
		
		m_Supply_Grid.ClearItem(true);
		m_Gacha_Grid.ClearItem(true);
		
		m_Group_Supply_Normel.SetActive(false);
		m_Group_Supply_Hero.SetActive(false);
	}
	
	private void RefreshSetting(){
		RefreshResource();
		// During the tutorial, no packet is sent. A single local slot with s = 1 is stored in the
		// supply data, and the gacha list is built straight away.
		if (TutorialManager.Get () != null && TutorialManager.Get ().isPlay ()) {
			SupplySlot slot = new SupplySlot ();
			slot.s = 1;
			List<SupplySlot> slots = new List<SupplySlot> ();
			slots.Add (slot);
			DataManager.Instance.m_RecvSupplyData.SetData (slots);
			SetList_Gacha ();
		}
		else {
			WebPacketManager.Instance.Send_Packet_Supply_Info();
		}
		
		// If the PVP matching panel is visible, it is placed one depth above this panel.
		UI.GetPanel<UIPanel_PVPBattleMatching>(delegate(UIPanel_PVPBattleMatching panel) {
			if(panel != null){
				if(panel.IsVisible() == true){
					panel.SetPanelChange_Main(GetComponent<UIPanel>().depth + 1);
					panel.SetMove_In(false);
				}
			}
		});
	}
	
	/// <summary>
	/// Set to true by the hero-supply buttons. SetList_SupplySlot switches to the normal group only
	/// while this is false.
	/// </summary>
	bool m_HeroSupply = false;
	private void SetNotice(){
		int completeCount = 0;
		// A slot counts as finished when it holds an item (non-zero ID) and its duration is at or
		// below 0. Both branches below rebuild the same tab; only the notice differs.
		for (int i = 0; i < DataManager.Instance.m_RecvSupplyData.GetItemListCount (); i++) {
			RecvSupplyInfo supplyData = DataManager.Instance.m_RecvSupplyData.GetSupplyItemInfo (i);
			if (supplyData.m_ItemID != 0) {
				if (supplyData.m_Duration <= 0) {
					completeCount++;
				}
			}
		}

		if (completeCount > 0) {
			m_Notice_Equip.SetActive (true);
			if (m_HeroGacha == false) {
				SetList_SupplySlot ();
			} else {
				SetList_Gacha ();
			}
		} else {
			if (m_HeroGacha == false) {
				SetList_SupplySlot ();
			} else {
				SetList_Gacha ();
			}
			m_Notice_Equip.SetActive (false);
		}
	}

	public void ChangeText(int type)
	{
		string text = string.Empty;
		if (type.Equals (1)) {
			text = LocalizationManager.Instance.GetTextValue (811);	
		} else if (type.Equals (2)) {
			text = LocalizationManager.Instance.GetTextValue (812);					
		} else if (type.Equals (3)) {
			text = LocalizationManager.Instance.GetTextValue (813);	
		} else if (type.Equals (4)) {
			text = LocalizationManager.Instance.GetTextValue (814);	
		}
	}
	
	public int GetNewSlot(){
		// Returns the highest slot ID plus one. For example, slot IDs 1 and 3 give 4. An empty
		// list, or one where every ID is 0 or less, gives 1.
		int MaxSlotNum = 0;
		for (int i = 0; i < DataManager.Instance.m_RecvSupplyData.GetItemListCount (); i++) {
			RecvSupplyInfo supplyData = DataManager.Instance.m_RecvSupplyData.GetSupplyItemInfo (i);
			if(supplyData.m_SlotID>MaxSlotNum){
				MaxSlotNum = supplyData.m_SlotID;
			}
		}
		return MaxSlotNum + 1;
	}
	
	public void SetList_SupplySlot(){
		if(m_HeroSupply == false){
			Set_Normal();
		}else{
			m_HeroSupply = true;
		}
		
		RefreshResource();
		
		int completeCount = 0;
		
		m_Supply_Grid.ClearItem(true);
		
		// Adds one cell per server slot, using the list index as the cell index, and counts
		// finished slots the same way SetNotice does.
		for(int i = 0; i < DataManager.Instance.m_RecvSupplyData.GetItemListCount(); i++){
			RecvSupplyInfo items = DataManager.Instance.m_RecvSupplyData.GetSupplyItemInfo(i);
			
			UIListItem_SupplyCellData cellData = new UIListItem_SupplyCellData(i, items, null);
			if(items.m_ItemID != 0){
				if(items.m_Duration <= 0){
					completeCount ++;
				}
			}
			m_Supply_Grid.AddItem(cellData, false);
		}
		
		// Extra cells with slot ID -1 follow the real ones. For example, with 3 slots and a
		// default of 4, the cells are 0, 1 and 2, then a placeholder with false at 3, then one
		// with true at 4. With 5 slots, only the one with true is added, at index 6.
		if(DataManager.Instance.m_RecvSupplyData.GetItemListCount() <= MakingInfo.GetDefaultSupplySlot()){
			RecvSupplyInfo items = new RecvSupplyInfo(-1, 0, 0, 0, false);
			
			UIListItem_SupplyCellData cellData = new UIListItem_SupplyCellData(DataManager.Instance.m_RecvSupplyData.GetItemListCount(), items, null);
			m_Supply_Grid.AddItem(cellData, false);
		}

		RecvSupplyInfo items1 = new RecvSupplyInfo(-1, 0, 0, 0, true);
		
		UIListItem_SupplyCellData cellData1 = new UIListItem_SupplyCellData(DataManager.Instance.m_RecvSupplyData.GetItemListCount() + 1, items1, null);
		m_Supply_Grid.AddItem(cellData1, false);
				
		// Every cell is added with false and then refreshed together here.
		m_Supply_Grid.UpdateAllCellData();
		
		if(completeCount > 0)
		{
			m_Notice_Equip.SetActive(true);
		}
		else{
			m_Notice_Equip.SetActive(false);
		}
		m_Label_SlotCount.text = string.Format(LocalizationManager.Instance.GetTextValue(803), DataManager.Instance.m_RecvSupplyData.GetItemListCount(), MakingInfo.GetDefaultSupplySlot());
		
		// ResetSetting clears this value, so the hero-supply buttons do nothing until the slot
		// list has been built at least once.
		m_SupplyHeroData = DataManager.Instance.m_RecvSupplyData.GetSupplyHeroInfo(0);
	}
	
	public void Recv_Packet_Supply_Info(){
		SetNotice();
	}
	
	public void SetList_Gacha(){
		Set_Hero();
		RefreshResource();
		
		m_Gacha_Grid.ClearItem(true);
		
		// Looks up the IDs 9350001 + i for i from 0 up to the table's row count, skipping IDs that
		// are not found. If the table holds 9350001, 9350002 and 9350005, only the first two are
		// shown.
		for(int i = 0; i < TableManager.Get().m_GachaInfoTable.dataMap.Count; i++){
			gachaInfo gachaTable = null;
			
			if(TableManager.Get().m_GachaInfoTable.GetData(9350001 + i, out gachaTable) == true){
				UIListItem_SupplyCellData cellData = new UIListItem_SupplyCellData(i, null, gachaTable);
				m_Gacha_Grid.AddItem(cellData, false);
			}
		}
		
		m_Gacha_Grid.UpdateAllCellData();		
	}
	
	public override void OnButtonClose(){
		SoundManager.Get ().PlayEffect (SSGEffectType.UI_Cancel, false);

		m_HeroGacha = true;
		
		UI.SetVisiblePanel<UIPanel_MainUI>(true, delegate(UIPanel_MainUI panel) {
			if(panel != null){
				SetVisible(false);
			}
		});
	}
	
	/// <summary>
	/// Set_Normal and Set_Hero only toggle when the target group is inactive, so repeated calls are
	/// harmless.
	/// </summary>
	public void Set_Normal(){
		if(m_Group_Supply_Normel.activeSelf == false){
			m_Group_Supply_Normel.SetActive(true);
			m_Group_Supply_Hero.SetActive(false);
		}
	}
	
	public void Set_Hero(){
		if(m_Group_Supply_Hero.activeSelf == false){
			m_Group_Supply_Normel.SetActive(false);
			m_Group_Supply_Hero.SetActive(true);
		}
	}
	
	public void OnButton_Normal(){
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);
		// Pressing the active tab does nothing. Otherwise the groups swap, the tab flag is
		// recorded and that tab's grid is rebuilt.
		if (m_Group_Supply_Normel.activeSelf == false) {
			m_Group_Supply_Normel.SetActive(true);
			m_Group_Supply_Hero.SetActive(false);
			m_HeroGacha = false;
			SetList_SupplySlot();
		} 
	}
	
	public void OnButton_Hero(){
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);
		if (m_Group_Supply_Hero.activeSelf == false) {
			m_Group_Supply_Normel.SetActive(false);
			m_Group_Supply_Hero.SetActive(true);
			m_HeroGacha = true;
			SetList_Gacha();
		} 
	}
	
	public void OnButton_SupplyRequest(){
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);
		if(m_SupplyHeroData == null)	return;
		
		int Ticket_Type		= 202;
		int useTicket		= 1;
		int useGold			= MakingInfo.GetHeroSupplyNeedGold();
		int	Elixsir			= MakingInfo.GetHeroSupplyNeedElixir();
		int messageKey		= 20074;
		
		// After confirmation, gold, elixir and then ticket count are checked in that order. The
		// first shortfall shows its notice and nothing is sent. Otherwise, one ticket plus the
		// gold and elixir costs, under codes 101 and 102, go out for the hero slot.
		UI.OpenMessageBox(10000, LocalizationManager.Instance.GetTextValue(messageKey), false, true, false, delegate(bool state) {
			if(state == true){
				if(DataManager.Instance.m_RecvUserData.m_nGold < useGold){
					UI.OpenToastNotice(20045);
					return;
				}

				if(DataManager.Instance.m_RecvUserData.m_nElixir < Elixsir){
					UI.OpenToastNotice(20069);
					return;
				}
				
				RecvItemInfo ticket = DataManager.Instance.m_RecvItemData.GetItemInfo(Ticket_Type);
				if(ticket == null){
					// Ticket_Type is fixed at 202, so text 20070 is the message shown.
					if(Ticket_Type.Equals(202) == true){
						UI.OpenMessageBox(10000, LocalizationManager.Instance.GetTextValue(20070), true, false, false);
					}else{
						UI.OpenMessageBox(10000, LocalizationManager.Instance.GetTextValue(20072), true, false, false);
					}
					return;
				}else if(ticket.m_nCount <= 0){
					if(Ticket_Type.Equals(202) == true){
						UI.OpenMessageBox(10000, LocalizationManager.Instance.GetTextValue(20070), true, false, false);
					}else{
						UI.OpenMessageBox(10000, LocalizationManager.Instance.GetTextValue(20072), true, false, false);
					}
					return;
				}
				
				List<Fee> fees = new List<Fee>();
				fees.Add(Fee.Create(Ticket_Type, useTicket));
				fees.Add(Fee.Create(101, useGold));
				fees.Add(Fee.Create(102, Elixsir));
				
				WebPacketManager.Instance.Send_Packet_Supply_Request(m_SupplyHeroData.m_SlotID, fees);
				
				m_HeroSupply = true;
			}
		});
	}
	
	public void OnButton_SupplyIng(){
		if(m_SupplyHeroData == null)	return;
		
		// Immediate completion costs a number of 203 tickets taken from MakingInfo. A missing
		// record, or too few tickets, shows 20071 and sends nothing.
		int useTicket = MakingInfo.GetHeroSupplyImmediateCommitTicket();
		string message = string.Format(LocalizationManager.Instance.GetTextValue(20075), useTicket);
		
		UI.OpenMessageBox(10000, message, false, true, false, delegate(bool state) {
			if(state == true){
				RecvItemInfo ticket = DataManager.Instance.m_RecvItemData.GetItemInfo(203);
				if(ticket == null || ticket.m_nCount < useTicket){
					UI.OpenMessageBox(10000, LocalizationManager.Instance.GetTextValue(20071), true, false, false);
					return;
				}
				
				List<Fee> fees = new List<Fee>();
				fees.Add(Fee.Create(203, useTicket));
				
				WebPacketManager.Instance.Send_Packet_Supply_Complete(m_SupplyHeroData.m_SlotID, fees);
				
				m_HeroSupply = true;
			}
		});

	}
	
	public void OnButton_SupplyEnd(){
		if(m_SupplyHeroData == null)	return;
		
		// This completion request carries an empty fee list.
		m_HeroSupply = true;
		List<Fee> fees = new List<Fee>();
		
		WebPacketManager.Instance.Send_Packet_Supply_Complete(m_SupplyHeroData.m_SlotID, fees);
	}
	
	public void OnButton_Percent(){
			SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);
			// OnButton_Percent and OnButton_Help open the same panel, one showing rates and the
			// other the help entry 9150007.
			UI.SetVisiblePanel<UIPanel_Percent>(true, delegate(UIPanel_Percent panel) {
				if(panel != null){
					panel.ViewPercent();
				}
			});
	}
	
	public void OnButton_Help(){
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);
		UI.SetVisiblePanel<UIPanel_Percent>(true, delegate(UIPanel_Percent panel) {
			if(panel != null){
				panel.ViewHelp(9150007);
			}
		});
	}
}

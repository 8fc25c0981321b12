/*
 * Shows the hero enchant screen: it lists the player's hero tokens plus an essence entry, tracks
 * how many of the selected hero's required tokens are committed, and covers any shortfall with
 * essence before sending an upgrade request. OnEnable clears the widgets, and the later
 * OnInvalidate sets m_isInvalidateState, which RefreshSetting needs before it rebuilds the grid
 * and recomputes the counts and gauges. SlotPushHeroToken and SlotPullHeroToken move
 * m_UseTokenCount by one token at a time. OnButton_Enchant checks max level, gold and elixir, then
 * sends the request directly when tokens cover the amount, or after a confirmation dialog when
 * essence fills the gap.
 */
using System;






using System.Collections.Generic;
using UnityEngine;

public class UIPanel_HeroEnchant : UI_Panel
{
	public UIReuseGrid m_HeroToken_Grid;
	public UIPanel m_ScrollView;

	public UIMainUI_Topbar m_TopBar_Info;
	public UIHeroEnchant_HeroInfo m_Enchant_HeroInfo;																		

	public UILabel m_Label_NeedGold;
	public UISprite	m_Sprite_TokenGauge;
	public UISprite	m_Sprite_EssenceGauge;
	public UILabel m_Label_SelectToken;
	public UILabel m_Label_SelectToken_Info;

	UIListItem_HeroToken[] m_ListItem_HeroToken;
	/// <summary>
	/// How many of the hero's matching token the player owns, set in SetList_HeroToken.
	/// </summary>
	int m_SelectTokenCount;
	/// <summary>
	/// Tokens committed to the enchant, kept between 0 and the hero's required token amount.
	/// </summary>
	int m_UseTokenCount;
	/// <summary>
	/// Essence needed to cover the token shortfall, set only when the player owns enough essence.
	/// </summary>
	int m_UseEssenceCount;

	RecvHeroInfo m_Select_HeroInfo;
	UIListItem_HeroToken m_Select_ListItem;

	/// <summary>
	/// Gate for RefreshSetting: false from OnEnable until OnInvalidate runs, so earlier
	/// RefreshSetting calls do nothing.
	/// </summary>
	private bool m_isInvalidateState;

	protected override void OnAwake() {
		UI.AddPanel(this);
		EnableFade(0.2f, 0.0f);
	}

	public void SetEnableFade(float inDelay, float outDelay)
	{
		EnableFade(inDelay, outDelay);
	}

	protected override void OnInvalidate() {

		m_isInvalidateState = true;
		if (IsVisible()) {
			RefreshSetting();
		}
	}

	/// <summary>
	/// Strength is zeroed first so the spring does not pull the panel back after it is moved; the
	/// clip offset is reset with the position so the visible region matches.
	/// </summary>
	public void ResetPos()
	{
		if( null == m_ScrollView )
		{
			return;
		}
		SpringPanel springpanel =  m_ScrollView.GetComponent<SpringPanel>();
		if( null != springpanel)
		{
			springpanel.strength = 0f;
		}

		m_ScrollView.transform.localPosition = new Vector3(0f, 0f, 0f);
		m_ScrollView.clipOffset = new Vector2(0f, 0f);
	}

	/// <summary>
	/// Clears leftovers from the last visit before anything is drawn; the refresh only happens once
	/// OnInvalidate sets the flag again.
	/// </summary>
	void OnEnable() {
		ResetSetting();
		m_isInvalidateState = false;
		if (IsVisible()) {
			Invalidate();
		}
	}

	void ResetSetting() {
		// Topbar:
		if( m_TopBar_Info != null ) {
			m_TopBar_Info.SetData(true);
		}
		m_HeroToken_Grid.ClearItem(true);
		ResetPos();
		m_Label_SelectToken.text = string.Empty;
		m_Label_SelectToken_Info.text = string.Empty;
		m_Sprite_TokenGauge.fillAmount = 0f;
		m_Sprite_EssenceGauge.fillAmount = 0f;
	}
	#region refresh function
	/// <summary>
	/// RefreshSetting runs before m_Select_HeroInfo is replaced, so the grid and counts are built
	/// for the hero stored before this call.
	/// </summary>
	public void RefreshData(RecvHeroInfo info)
	{
		RefreshSetting();
		m_Select_HeroInfo = info;
		m_Select_ListItem = null;

		if( m_Enchant_HeroInfo != null )
		{
			m_Enchant_HeroInfo.SetHeroInfo(m_Select_HeroInfo);
		}
	}
	/// <summary>
	/// Unlike RefreshData this only swaps the hero and its info view; the token list and counts
	/// stay as they were.
	/// </summary>
	public void SetSelectHero(RecvHeroInfo info)
	{
		m_Select_HeroInfo = info;
		// Dropped so SlotPullHeroToken does not update a list item chosen for the previous hero.
		m_Select_ListItem = null;

		if( m_Enchant_HeroInfo != null )
		{
			m_Enchant_HeroInfo.SetHeroInfo(m_Select_HeroInfo);
		}
	}
	public RecvHeroInfo GetSelectHero()
	{
		return m_Select_HeroInfo;
	}
	public void RefreshSetting()
	{
		if( !m_isInvalidateState )
			return;
		// Topbar:
		if( m_TopBar_Info != null ) {
			m_TopBar_Info.SetData(false);
		}
		if( m_Enchant_HeroInfo != null )
		{
			m_Enchant_HeroInfo.SetHeroInfo(m_Select_HeroInfo);
		}

		// SetList_HeroToken assigns these only when it finds a matching token stack, so they are
		// zeroed first or stale values would remain.
		m_SelectTokenCount = 0;
		m_UseTokenCount = 0;
		m_UseEssenceCount = 0;
		SetList_HeroToken();
		if( m_Select_HeroInfo.m_TableData.enhanceGold <= 0 )
			m_Label_NeedGold.text = "0";
		else
			m_Label_NeedGold.text = string.Format("{0:#,##0}", m_Select_HeroInfo.m_TableData.enhanceGold);

		m_Label_SelectToken_Info.text = string.Empty;
		m_Sprite_TokenGauge.fillAmount = 0f;
		m_Sprite_EssenceGauge.fillAmount = 0f;

		// m_UseTokenCount is capped at the required amount, so this branch means the owned tokens
		// alone cover the enchant.
		if( m_Select_HeroInfo.GetData_TokenAmount() <= m_UseTokenCount ) {
			// 토큰량으로 강화 가능함:
			m_Label_SelectToken_Info.text = string.Format(LocalizationManager.Instance.GetTextValue(478, LanguageDefine.Type.Common, LanguageDefine.StringType.name), m_UseTokenCount);
			m_Label_SelectToken.text = string.Format("{0} / {1}", m_SelectTokenCount, m_Select_HeroInfo.GetData_TokenAmount());
			// 게이지:
			if( m_UseTokenCount <= 0 ) {
				m_Sprite_TokenGauge.fillAmount = 0f;
			}
			else
			{
				float percent = (float)m_UseTokenCount/(float)m_Select_HeroInfo.GetData_TokenAmount();
				m_Sprite_TokenGauge.fillAmount = percent;
			}
		}
		else {
			// 에센스 계산:
			int UseEssenceCount = (m_Select_HeroInfo.GetData_TokenAmount() - m_UseTokenCount)*CommonDefine.Hero.EssenceToToken();
			if( DataManager.Instance.m_RecvUserData.m_Essence >= UseEssenceCount ) {
				m_Label_SelectToken.text = string.Format("{0} / {1}", m_UseTokenCount, UseEssenceCount, m_Select_HeroInfo.GetData_TokenAmount());
				m_UseEssenceCount = UseEssenceCount;
				if( m_UseTokenCount > 0 ) {
					m_Label_SelectToken.text = string.Format("{0} / {1}", m_SelectTokenCount + UseEssenceCount, m_Select_HeroInfo.GetData_TokenAmount());
					// 토큰 게이지
					float fSpriteGauge = 0f;
					if( m_UseTokenCount <= 0 ) {
						m_Sprite_TokenGauge.fillAmount = 0f;
					}
					else
					{
						fSpriteGauge = (float)m_UseTokenCount/(float)m_Select_HeroInfo.GetData_TokenAmount();
						m_Sprite_TokenGauge.fillAmount = fSpriteGauge;
					}
					m_Label_SelectToken_Info.text = string.Format(LocalizationManager.Instance.GetTextValue(474, LanguageDefine.Type.Common, LanguageDefine.StringType.name), m_UseTokenCount, UseEssenceCount);
					// 에시스 게이지:
					if( UseEssenceCount > 0 )
					{
						// Added to the token fraction so the essence bar starts where the token
						// bar ends.
						fSpriteGauge += (float)UseEssenceCount/(float)m_Select_HeroInfo.GetData_TokenAmount();
					}
					m_Sprite_EssenceGauge.fillAmount = fSpriteGauge;
				}
				else {
					m_Label_SelectToken.text = string.Format("{0} / {1}", UseEssenceCount, m_Select_HeroInfo.GetData_TokenAmount());

					float fpercent = 0f;
					if( UseEssenceCount > 0 )
					{
						fpercent = (float)UseEssenceCount/(float)m_Select_HeroInfo.GetData_TokenAmount();
					}
					m_Sprite_EssenceGauge.fillAmount = fpercent;
					m_Label_SelectToken_Info.text = string.Format(LocalizationManager.Instance.GetTextValue(473, LanguageDefine.Type.Common, LanguageDefine.StringType.name), UseEssenceCount);
				}
			}
			else {
				// 토큰 게이지
				float fpercent = 0f;
				if( m_UseTokenCount > 0 )
				{
					fpercent = (float)m_UseTokenCount/(float)m_Select_HeroInfo.GetData_TokenAmount();
				}
				m_Sprite_TokenGauge.fillAmount = fpercent;
				// 에시스 게이지:
				fpercent += (float)DataManager.Instance.m_RecvUserData.m_Essence/(float)m_Select_HeroInfo.GetData_TokenAmount();
				m_Sprite_EssenceGauge.fillAmount = fpercent;
				m_Label_SelectToken.text = string.Format("{0} / {1}", m_UseTokenCount + DataManager.Instance.m_RecvUserData.m_Essence, m_Select_HeroInfo.GetData_TokenAmount());
				m_Label_SelectToken_Info.text = LocalizationManager.Instance.GetTextValue(475, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			}
		}

		// Cost:
		if( m_Select_HeroInfo.m_TableData.enhanceGold > DataManager.Instance.m_RecvUserData.m_nGold ) {
			m_Label_NeedGold.color = new Color32(255, 27, 27, 255);
		}
		else {
			m_Label_NeedGold.color = new Color32(255, 255, 255, 255);
		}
	}
	#endregion refresh function
	#region List
	/// <summary>
	/// Rebuilds the grid: an essence cell first, then one cell per owned token stack, and sets
	/// m_SelectTokenCount and m_UseTokenCount from the stack matching the hero.
	/// </summary>
	void SetList_HeroToken(){
		m_HeroToken_Grid.ClearItem(false);

		// Add Essence Item:
		ItemInfo Data = new ItemInfo();
		Data.c = 105;
		// The essence cell carries the player's current essence count.
		Data.t = DataManager.Instance.m_RecvUserData.m_Essence;
		UIListItem_HeroTokenCellData cellData00 = new UIListItem_HeroTokenCellData(0, new RecvItemInfo(Data), 0);

		m_HeroToken_Grid.AddItem(cellData00, true);


		// Sorts the shared token list in place, using the hero's token code.
		DataManager.Instance.m_RecvItemData.m_List_HeroToken.Sort(new Sort.Sort_Token(false, m_Select_HeroInfo.GetData_TokenCode()));

		for( int i = 0 ; i < DataManager.Instance.m_RecvItemData.m_List_HeroToken.Count ; i ++ ) {
			RecvItemInfo item = DataManager.Instance.m_RecvItemData.m_List_HeroToken[i];
			if( 0 < item.m_nCount ) {
				int HeroTokenTrai = 0;
				if( item.m_nCode.Equals(m_Select_HeroInfo.GetData_TokenCode()) ) {
					m_SelectTokenCount = item.m_nCount;
					// Commits the smaller of owned and required, e.g. own 7, need 5 commits 5.
					if( m_Select_HeroInfo.GetData_TokenAmount() >= item.m_nCount ) {
						HeroTokenTrai = item.m_nCount;
					}
					else {
						HeroTokenTrai = m_Select_HeroInfo.GetData_TokenAmount();
					}
					if( HeroTokenTrai < 0 ){
						HeroTokenTrai = 0;
					}
					m_UseTokenCount = HeroTokenTrai;
				}
				UIListItem_HeroTokenCellData cellData = new UIListItem_HeroTokenCellData(i, item, HeroTokenTrai);
				m_HeroToken_Grid.AddItem(cellData, false);
			}
		}

		// Cells are refreshed once after all items are added.
		m_HeroToken_Grid.UpdateAllCellData();
	}

	/// <summary>
	/// Sets m_UseEssenceCount to cover the whole shortfall and shows the gauge as full;
	/// m_UseTokenCount is not changed.
	/// </summary>
	public void UseEnssence(){
		if( m_Select_HeroInfo.GetData_TokenAmount() <= m_UseTokenCount )
			return;
		if( DataManager.Instance.m_RecvUserData.m_Essence <= 0 ){
			UI.OpenMessageBox(10000, 476, true, false, null);
			return;
		}

		// 에센스로 모두 사용 시도:
		int UseEssenceCount = (m_Select_HeroInfo.GetData_TokenAmount() - m_UseTokenCount)*CommonDefine.Hero.EssenceToToken();
		if( DataManager.Instance.m_RecvUserData.m_Essence >= UseEssenceCount ) {
			m_UseEssenceCount = UseEssenceCount;
			m_Label_SelectToken_Info.text = string.Format(LocalizationManager.Instance.GetTextValue(473, LanguageDefine.Type.Common, LanguageDefine.StringType.name), m_UseEssenceCount);
			m_Label_SelectToken.text = string.Format("{0} / {1}", m_Select_HeroInfo.GetData_TokenAmount(), m_Select_HeroInfo.GetData_TokenAmount());
			m_Sprite_EssenceGauge.fillAmount = 1f;
		}
		else {
			UI.OpenMessageBox(10000, 476, true, false, null);
		}
	}

	/// <summary>
	/// Removes one committed token, never below 0, and updates the hero's needed-essence view and
	/// the last pushed list item.
	/// </summary>
	public void SlotPullHeroToken() {
		if( m_UseTokenCount > 0 ) {
			m_UseTokenCount--;
		}
		if( m_Enchant_HeroInfo != null )
		{
			m_Enchant_HeroInfo.RefreshNeedEssence(m_Select_HeroInfo, m_UseTokenCount);
		}
		if( m_Select_ListItem != null )
		{
			m_Select_ListItem.RefreshItemCount(m_UseTokenCount);
		}
	}
	/// <summary>
	/// Returns -2 at max enchant level, -1 when the required amount is already committed, otherwise
	/// the new committed count; the list item is recorded even when refused.
	/// </summary>
	public int SlotPushHeroToken(UIListItem_HeroToken listItem) {
		m_Select_ListItem = listItem;
		if( m_Select_HeroInfo.GetData_Enchant().Equals(CommonDefine.Hero.MaxEnchantLevel()) ) {
			return -2;
		}
		if( m_Select_HeroInfo.GetData_TokenAmount() > m_UseTokenCount ) {
			m_UseTokenCount++;
			m_Label_SelectToken.text = string.Format("{0} / {1}", m_UseTokenCount, m_Select_HeroInfo.GetData_TokenAmount());
			float percent = (float)m_UseTokenCount/(float)m_Select_HeroInfo.GetData_TokenAmount();
			m_Sprite_TokenGauge.fillAmount = percent;
			return m_UseTokenCount;
		}
		return -1;
	}
	public int GetUseTokenCount()
	{
		return m_UseTokenCount;
	}
	#endregion List

	public void OnButton_Enchant(){
		SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch, false);
		// 최고단계 강화 체크:
		if( m_Select_HeroInfo.GetData_Enchant().Equals(CommonDefine.Hero.MaxEnchantLevel()) ) {
			UI.OpenMessageBox(10000, 316, true, false, null);
			return;
		}
		// These defaults are replaced by the hero's table costs before any check uses them.
		int iGoldUse = 300;
		int iElixirUse = 300;

		iGoldUse = (int)m_Select_HeroInfo.m_TableData.enhanceGold;
		iElixirUse = (int)m_Select_HeroInfo.m_TableData.enhanceElixir;

		// 골드 체크:
		if( DataManager.Instance.m_RecvUserData.m_nGold < iGoldUse ) {
			UI.OpenToastNotice(20045);
			return;
		}
		// 엘릭서 체크:
		if( DataManager.Instance.m_RecvUserData.m_nElixir < iElixirUse ) {
			UI.OpenToastNotice(20069);
			return;
		}

		// 강화 시도:
		if( m_Select_HeroInfo.GetData_TokenAmount() == m_UseTokenCount ) {
			bool bSendPacket = true;
			if( TutorialManager.Get() != null && TutorialManager.Get().Expansion() )
			{
				// During this tutorial step no upgrade request is sent.
				if( TutorialManager.Get().GetNowTutoIndex() == 168 )
				{
					bSendPacket = false;
				}
			}
			if( bSendPacket )
				WebPacketManager.Instance.Send_Packet_Hero_Upgrade(m_Select_HeroInfo.m_nCode, m_Select_HeroInfo.GetData_TokenAmount(), 0);
		}
		else {
			// Fewer tokens than required: essence must cover the rest at the essence-per-token
			// ratio.
			int useEssence = (m_Select_HeroInfo.GetData_TokenAmount() - m_UseTokenCount)*CommonDefine.Hero.EssenceToToken();

			if( useEssence > DataManager.Instance.m_RecvUserData.m_Essence ){
				UI.OpenMessageBox(10000, 317, true, false, null);
				return;
			}

			string text = string.Format(LocalizationManager.Instance.GetTextValue(318, LanguageDefine.Type.Common, LanguageDefine.StringType.name), m_UseTokenCount, useEssence);

			UI.OpenMessageBox(10000, text, false, true, false,(bool result) =>
		    {
		        if (result) {
					// useEssence is the value taken at button press, while m_UseTokenCount is read
					// from the field when the dialog is confirmed.
					WebPacketManager.Instance.Send_Packet_Hero_Upgrade(m_Select_HeroInfo.m_nCode, m_UseTokenCount, useEssence);
				}
            });
		}
	}

	public void OnButton_TokenExchange(){	// 만능토큰 교환
		UI.SetVisiblePanel<UIPanel_HeroOmnipotence_Change>(true, null);
	}

	public void OnButton_Close(){
		SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch, false);
		// This panel hides only inside the callback, after the manage panel is asked to reload
		// with the current hero.
		UI.SetVisiblePanel<UIPanel_HeroManage>(true, (UIPanel_HeroManage panel) => {
			if( panel != null ) {
				panel.SetReload(true);
				panel.SetHeroInfo(m_Select_HeroInfo, false, false);
			}
			SetVisible(false);
		});
	}
}

/*
 * Shows a cost confirmation popup that compares a price with the player's gold, elixir, honor or
 * diamond balance, or with an item count. Each SetMessage_* method sets the title from a localized
 * key and writes "cost / balance" labels. It also chooses the icons, the gold and elixir groups,
 * the grid direction and the button group, then stores the callback. OnButton_OK and OnButton_NO
 * pass true or false to that callback once and close the panel. OnEnable hides the reset group and
 * shows the main message again, undoing what SetMessage_Reset changes.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Rendering;

public class UIPanel_Message_UseGold : UI_Panel
{
	public UIGrid			m_Grid;					// 그리드
	public GameObject		m_Group_Gold;			// 골드 그룹
	public GameObject		m_Group_Elixir;			// 엘릭서 그룹
	public UILabel			m_Label_Title;			// 타이틀
	public UILabel			m_Label_Message;		// 메세지
	public UILabel 			m_Label_NeedGold;		// 필요골드
	public UILabel			m_Label_Gold;			// 소지 골드
	public UILabel			m_Label_Elixir;			// 소지 엘릭서
	public UISprite			m_Sprite_Icon1;			// 아이콘
	public UISprite			m_Sprite_Icon2;			// 아이콘 2
	public GameObject		m_Group_SingleButton; 	// 버튼그룹         1개짜리 버튼
	public GameObject		m_Group_CoupleButton; 	// 버튼그룹	[1][2]	2개짜리 버튼
	public TweenScale		m_TweenScale_BG;		// 스케일 애니메이션

	/// <summary>
	/// Set at the end of each SetMessage_* call, then used and cleared by the button handlers.
	/// </summary>
	UnityEngine.Events.UnityAction<bool> m_Callback = null;

	bool					m_isInvalidateState = false;
	
	/// <summary>
	/// Shown only by SetMessage_Reset; OnEnable hides it again.
	/// </summary>
	public GameObject		m_Group_Ai;				// 리셋 패널 처리용
	/// <summary>
	/// Filled from index 0 by SetMessage_Reset, one sprite per entry of its list.
	/// </summary>
	public UISprite[]		m_Sprite_Hero;			// 히어로 아이콘
	public UILabel			m_Label_Message2;		// 메세지2

	protected override void OnAwake()
	{
		UI.AddPanel(this);
		EnableFade(0.2f, 0.0f);
	}

	void OnEnable()
	{
		m_isInvalidateState = false;

		// Restores the default layout, because a prior SetMessage_Reset replaced m_Label_Message
		// with the hero group and m_Label_Message2.
		m_Group_Ai.SetActive(false);
		m_Label_Message.gameObject.SetActive(true);
		
		
		Invalidate();
		StartAnimation();
	}
	
	public void StartAnimation()
	{
		m_TweenScale_BG.enabled = true;
		m_TweenScale_BG.ResetToBeginning();
		m_TweenScale_BG.Play(true);
	}

	protected override void OnInvalidate()
	{
		m_isInvalidateState = true;

		RefreshSetting();
	}

	void RefreshSetting()
	{
		if(m_isInvalidateState == false)
			return;
	}

	public void SetMessage_Gold(int title_key, string message, int useGold, UnityEngine.Events.UnityAction<bool> callback = null)
	{
		m_Label_Title.text = LocalizationManager.Instance.GetTextValue( title_key, LanguageDefine.Type.Common, LanguageDefine.StringType.name );
		m_Label_Message.text = message;

		int playerGold = DataManager.Instance.m_RecvUserData.m_nGold;
		// On a shortfall the balance follows a red color tag; otherwise it follows a white one.
		// #,##0 adds group separators, so 1500 needed with 800 held gives "1,500 / [e50000FF]800".
		// A zero or negative balance prints a literal 0.
		if(useGold > playerGold)
		{
			if(playerGold <= 0)
			{
				m_Label_Gold.text = string.Format("{0:#,##0} / [e50000FF]0", useGold, playerGold);
			}
			else
			{
				m_Label_Gold.text = string.Format("{0:#,##0} / [e50000FF]{1:#,##0}", useGold, playerGold);
			}
		}
		else
		{
			m_Label_Gold.text = string.Format("{0:#,##0} / [FFFFFFFF]{1:#,##0}", useGold, playerGold);
		}

		m_Sprite_Icon1.spriteName = "Lobby_top_cahs_coin";

		// 골드 그룹 활성
		m_Group_SingleButton.SetActive(false);
		// Gold always gets the two-button group, even when the player is short.
		m_Group_CoupleButton.SetActive(true);
		m_Group_Gold.SetActive(true);
		m_Group_Elixir.SetActive(false);
		m_Grid.arrangement = UIGrid.Arrangement.Vertical;
		m_Grid.enabled = true;

		m_Callback = callback;
	}

	public void SetMessage_Elixir(int title_key, string message, int useElixir, UnityEngine.Events.UnityAction<bool> callback = null)
	{
		m_Label_Title.text = LocalizationManager.Instance.GetTextValue( title_key, LanguageDefine.Type.Common, LanguageDefine.StringType.name );
		m_Label_Message.text = message;

		int playerElixir = DataManager.Instance.m_RecvUserData.m_nElixir;
		// Unlike gold, an elixir shortfall swaps in the single-button group, so only one choice is
		// offered.
		if(useElixir > playerElixir)
		{
			m_Label_Elixir.text = string.Format("{0:#,##0} / [e50000FF]{1:#,##0}", useElixir, playerElixir);

			m_Group_SingleButton.SetActive(true);
			m_Group_CoupleButton.SetActive(false);
		}
		else
		{
			m_Label_Elixir.text = string.Format("{0:#,##0} / [FFFFFFFF]{1:#,##0}", useElixir, playerElixir);

			m_Group_SingleButton.SetActive(false);
			m_Group_CoupleButton.SetActive(true);
		}
		m_Sprite_Icon1.spriteName = "Lobby_top_cahs_coin";

		// 엘릭서 그룹 활성
		m_Group_Gold.SetActive(false);
		m_Group_Elixir.SetActive(true);
		m_Grid.arrangement = UIGrid.Arrangement.Vertical;
		m_Grid.enabled = true;
			
		m_Callback = callback;
	}

	public void SetMessage_GoldElixir(int title_key, string message, int useGold, int useElixir, UnityEngine.Events.UnityAction<bool> callback = null)
	{
		m_Label_Title.text = LocalizationManager.Instance.GetTextValue( title_key, LanguageDefine.Type.Common, LanguageDefine.StringType.name );
		m_Label_Message.text = message;

		int playerGold = DataManager.Instance.m_RecvUserData.m_nGold;
		int playerElixir = DataManager.Instance.m_RecvUserData.m_nElixir;

		// Either shortfall selects the single button. The elixir else-branch brings back both
		// buttons only if gold was enough, so both show only when both balances cover the cost.
		// Example: 50 gold needed with 100 held passes, but 40 elixir needed with 30 held gives a
		// single button.
		if(useGold > playerGold)
		{
			m_Label_Gold.text = string.Format("{0:#,##0} / [e50000FF]{1:#,##0}", useGold, playerGold);

			m_Group_SingleButton.SetActive(true);
			m_Group_CoupleButton.SetActive(false);
		}
		else
		{
			m_Label_Gold.text = string.Format("{0:#,##0} / [FFFFFFFF]{1:#,##0}", useGold, playerGold);

			m_Group_SingleButton.SetActive(false);
			m_Group_CoupleButton.SetActive(true);
		}

		if(useElixir > playerElixir)
		{
			m_Label_Elixir.text = string.Format("{0:#,##0} / [e50000FF]{1:#,##0}", useElixir, playerElixir);
		
			m_Group_SingleButton.SetActive(true);
			m_Group_CoupleButton.SetActive(false);
		}
		else
		{
			m_Label_Elixir.text = string.Format("{0:#,##0} / [FFFFFFFF]{1:#,##0}", useElixir, playerElixir);

			if(useGold <= playerGold)
			{
				m_Group_SingleButton.SetActive(false);
				m_Group_CoupleButton.SetActive(true);
			}
		}

		m_Sprite_Icon1.spriteName = "Lobby_top_cahs_coin";
		m_Sprite_Icon2.spriteName = "Lobby_top_cash_diamond";
		
		// 엘릭서 & 골드 그룹 활성
		m_Group_Gold.SetActive(true);
		m_Group_Elixir.SetActive(true);
		// Gold and elixir sit side by side in this case; every other setter stacks the groups
		// vertically.
		m_Grid.arrangement = UIGrid.Arrangement.Horizontal;
		m_Grid.enabled = true;
			
		m_Callback = callback;
	}

	public void SetMessage_Honor(int title_key, string message, int useHonor, UnityEngine.Events.UnityAction<bool> callback = null)
	{
		m_Label_Title.text = LocalizationManager.Instance.GetTextValue( title_key, LanguageDefine.Type.Common, LanguageDefine.StringType.name );
		m_Label_Message.text = message;
		
		// Honor reuses the gold label and group, told apart only by the Shop_Honor icon.
		int playerHonor = DataManager.Instance.m_RecvUserData.m_nHonor;
		if(useHonor > playerHonor)
		{
			m_Label_Gold.text = string.Format("{0:#,##0} / [e50000FF]{1:#,##0}", useHonor, playerHonor);
		}
		else
		{
			m_Label_Gold.text = string.Format("{0:#,##0} / [FFFFFFFF]{1:#,##0}", useHonor, playerHonor);
		}
		m_Sprite_Icon1.spriteName = "Shop_Honor";

		// 골드 그룹 활성
		m_Group_SingleButton.SetActive(false);
		m_Group_CoupleButton.SetActive(true);
		m_Group_Gold.SetActive(true);
		m_Group_Elixir.SetActive(false);
		m_Grid.arrangement = UIGrid.Arrangement.Vertical;
		m_Grid.enabled = true;
			
		m_Callback = callback;
	}

	public void SetMessage_Dia(int title_key, string message, int useDia, UnityEngine.Events.UnityAction<bool> callback = null)
	{
		m_Label_Title.text = LocalizationManager.Instance.GetTextValue( title_key, LanguageDefine.Type.Common, LanguageDefine.StringType.name );
		m_Label_Message.text = message;
		
		int playerDia = DataManager.Instance.m_RecvUserData.m_nCash;

		// The diamond balance is always shown in white and both buttons are always offered,
		// whatever the balance.
		m_Label_Gold.text = string.Format("{0:#,##0} / [FFFFFFFF]{1:#,##0}", useDia, playerDia);

		m_Sprite_Icon1.spriteName = "Lobby_top_cash_diamond";

		// 골드 그룹 활성
		m_Group_SingleButton.SetActive(false);
		m_Group_CoupleButton.SetActive(true);
		m_Group_Gold.SetActive(true);
		m_Group_Elixir.SetActive(false);
		m_Grid.arrangement = UIGrid.Arrangement.Vertical;
		m_Grid.enabled = true;
			
		m_Callback = callback;
	}

	public void SetMessage_Reset(int title_key, string message, int useDia, List<int> uh, UnityEngine.Events.UnityAction<bool> callback = null)
	{
		// Swaps the main message for the hero group and m_Label_Message2; OnEnable undoes this.
		m_Group_Ai.SetActive(true);
		
		m_Label_Message.gameObject.SetActive(false);

		m_Label_Title.text = LocalizationManager.Instance.GetTextValue( title_key, LanguageDefine.Type.Common, LanguageDefine.StringType.name );
		m_Label_Message2.text = message;
		
		int playerDia = DataManager.Instance.m_RecvUserData.m_nCash;
		
		m_Label_Gold.text = string.Format("{0:#,##0} / [FFFFFFFF]{1:#,##0}", useDia, playerDia);

		// Sprites at indices past uh.Count keep their previous names, and uh must not hold more
		// entries than m_Sprite_Hero.
		for(int i = 0; i < uh.Count; i++)
		{
			m_Sprite_Hero[i].spriteName = CommonDefine.UI.GetHeroModel_HeroCode(uh[i]);
		}
		
		m_Sprite_Icon1.spriteName = "Lobby_top_cash_diamond";
		
		// 골드 그룹 활성
		m_Group_SingleButton.SetActive(false);
		m_Group_CoupleButton.SetActive(true);
		m_Group_Gold.SetActive(true);
		m_Group_Elixir.SetActive(false);
		m_Grid.arrangement = UIGrid.Arrangement.Vertical;
		m_Grid.enabled = true;
		
		m_Callback = callback;
	}

	public void SetMessage_Ticket(int title_key, string message, int useTicket, UnityEngine.Events.UnityAction<bool> callback = null)
	{
		m_Label_Title.text = LocalizationManager.Instance.GetTextValue( title_key, LanguageDefine.Type.Common, LanguageDefine.StringType.name );
		m_Label_Message.text = message;

		// The balance is the count of item 203 in the received item data.
		RecvItemInfo itemData = DataManager.Instance.m_RecvItemData.GetItemInfo(203);

		int playerTicket = itemData.m_nCount;

		if(useTicket > playerTicket)
		{
			m_Label_Gold.text = string.Format("{0:#,##0} / [e50000FF]{1:#,##0}", useTicket, playerTicket);
		}
		else
		{
			m_Label_Gold.text = string.Format("{0:#,##0} / [FFFFFFFF]{1:#,##0}", useTicket, playerTicket);
		}
		
		m_Sprite_Icon1.spriteName = "Icon_Fast";

		// 골드 그룹 활성
		m_Group_SingleButton.SetActive(false);
		m_Group_CoupleButton.SetActive(true);
		m_Group_Gold.SetActive(true);
		m_Group_Elixir.SetActive(false);
		m_Grid.arrangement = UIGrid.Arrangement.Vertical;
		m_Grid.enabled = true;

		m_Callback = callback;
	}

	public void OnButton_OK()
	{
		// One-shot: the callback is cleared after reporting true, and the panel closes either way.
		if (m_Callback != null)
		{
			m_Callback(true);
			m_Callback = null;
		}
		OnButtonClose();
	}
	
	public void OnButton_NO()
	{
		// Works like OK but reports false, with the same clearing and closing.
		if (m_Callback != null)
		{
			m_Callback(false);
			m_Callback = null;
		}
		OnButtonClose();
	}
}

/*
 * Shows the player's name, level, icons, currency counts, PvP grade and points, a ticket count and
 * an experience bar in the top bar, and opens the shop from its buttons. SetData reads the
 * received user data and writes most labels directly. For gold, cash, essence and honor it
 * compares the new amount with a stored previous amount and, on a change, only raises a flag.
 * Update then steps each flagged stored amount toward the new amount every frame and writes it to
 * the label, so those counts roll rather than jump. The shop buttons open the shop panel and hide
 * some other panels while it is shown.
 */
using UnityEngine;

public class UIMainUI_Topbar : MonoBehaviour
{
	public UILabel		m_Label_Name		= null;
	public UILabel		m_Label_Level		= null;
	public UILabel		m_Label_Exp			= null;
	public UISlider		m_Slider_Exp		= null;
	public UISprite		m_Sprite_Picture_Icon	= null;
	public UISprite		m_Sprite_Nation_Icon	= null;
	public UISprite		m_Sprite_PVPGrade		= null;
	public UILabel		m_Label_Gold		= null;
	public UILabel		m_Label_Cash		= null;
	public UILabel		m_Label_Elixir		= null;
	public UILabel		m_Label_Essence		= null;
	public UILabel		m_Label_Honor		= null;
	public UILabel		m_Label_PVPGrade	= null;
	public UILabel		m_Label_FastTicket		= null;

	/// <summary>
	/// One flag per rolling currency. SetData raises it when the stored amount differs from the
	/// received one, and Update clears it once the stored amount reaches the target.
	/// </summary>
	private bool m_Gold_Ani = false;
	private bool m_Cash_Ani = false;
	private bool m_Essence_Ani = false;
	private bool m_Honor_Ani = false;

	/// <summary>
	/// Amount currently shown for each rolling currency. A value of 0 means nothing is stored yet,
	/// so the next positive amount from SetData is written directly instead of rolled.
	/// </summary>
	private int m_Before_Gold = 0;
	private int m_Before_Cash = 0;
	private int m_Before_Essence = 0;
	private int m_Before_Honor = 0;
	/// <summary>
	/// Divisor for each frame's step in Update; a larger value gives smaller steps and a slower
	/// roll.
	/// </summary>
	private int Rate = 7;

	float currTime = 0f;

	/// <summary>
	/// Passing reset as true writes each received amount directly and stores it. A roll that is
	/// already flagged then ends on the next Update, because the stored amount and the target
	/// match.
	/// </summary>
	public void SetData(bool reset = false)
	{
		// iLevel stays 0 when no user data has arrived; the level label is then set and the rest
		// is skipped until the data is there.
		int iLevel = 0;
		if (DataManager.Instance.m_RecvUserData != null)
			iLevel = DataManager.Instance.m_RecvUserData.m_nLevel;

		if (m_Label_Level != null)
		{
			m_Label_Level.text = string.Format("Lv.{0}", iLevel);
		}

		if (DataManager.Instance.m_RecvUserData == null)
			return;

		if (m_Label_Name != null)
		{
			m_Label_Name.text = DataManager.Instance.m_RecvUserData.m_strUserName;
		}

		if (m_Sprite_Picture_Icon != null)
		{
			// 유저 아이콘 표시
			m_Sprite_Picture_Icon.spriteName = CommonDefine.UI.GetPictureName(DataManager.Instance.m_RecvUserData.m_nIconNumber);
		}

		if (m_Sprite_Nation_Icon != null)
		{
			// 아이콘 국가별 표시
			m_Sprite_Nation_Icon.spriteName = CommonDefine.UI.GetNationName(DataManager.Instance.m_RecvUserData.m_nIconNation);
		}

		if (m_Label_Gold != null)
		{
			// An amount of zero or less shows "0" and leaves m_Before_Gold as it was. A later
			// positive amount then rolls from the last stored value, or is written directly if
			// none was stored.
			if (DataManager.Instance.m_RecvUserData.m_nGold <= 0)
				m_Label_Gold.text = "0";
			else
			{
				// 서버 재접속 초기화시
				if (m_Before_Gold == 0 || reset)
				{
					m_Before_Gold = DataManager.Instance.m_RecvUserData.m_nGold;
					m_Label_Gold.text = string.Format("{0:#,##0}", DataManager.Instance.m_RecvUserData.m_nGold);
				}
				// 골드 변경사항이 있을시
				else if (m_Before_Gold != DataManager.Instance.m_RecvUserData.m_nGold)
				{
					m_Gold_Ani = true;
				}
				else
				{
					// The received amount equals the stored one, so the label is simply rewritten
					// with that value.
					m_Label_Gold.text = string.Format("{0:#,##0}", DataManager.Instance.m_RecvUserData.m_nGold);
				}
			}
		}

		// Cash, essence and honor follow the same three cases as gold, each with its own stored
		// amount and flag.
		if (m_Label_Cash != null)
		{
			if (DataManager.Instance.m_RecvUserData.m_nCash <= 0)
				m_Label_Cash.text = "0";
			else
			{
				// 서버 재접속 초기화시
				if (m_Before_Cash == 0 || reset)
				{
					m_Before_Cash = DataManager.Instance.m_RecvUserData.m_nCash;
					m_Label_Cash.text = string.Format("{0:#,##0}", DataManager.Instance.m_RecvUserData.m_nCash);
				}
				// 다이아 변경사항이 있을시
				else if (m_Before_Cash != DataManager.Instance.m_RecvUserData.m_nCash)
				{
					m_Cash_Ani = true;
				}
				else
				{
					m_Label_Cash.text = string.Format("{0:#,##0}", DataManager.Instance.m_RecvUserData.m_nCash);
				}
			}
		}

		// Elixir has no stored amount or flag, so its label always jumps straight to the received
		// value.
		if (m_Label_Elixir != null)
		{
			if (DataManager.Instance.m_RecvUserData.m_nElixir <= 0)
				m_Label_Elixir.text = "0";
			else
			{
				m_Label_Elixir.text = string.Format("{0:#,##0}", DataManager.Instance.m_RecvUserData.m_nElixir);
			}
		}

		if (m_Label_Essence != null)
		{
			if (DataManager.Instance.m_RecvUserData.m_Essence <= 0)
				m_Label_Essence.text = "0";
			else
			{
				// 서버 재접속 초기화시
				if (m_Before_Essence == 0 || reset)
				{
					m_Before_Essence = DataManager.Instance.m_RecvUserData.m_Essence;
					m_Label_Essence.text = string.Format("{0:#,##0}", DataManager.Instance.m_RecvUserData.m_Essence);
				}
				// 정수 변경사항이 있을시
				else if (m_Before_Essence != DataManager.Instance.m_RecvUserData.m_Essence)
				{
					m_Essence_Ani = true;
				}
				else
				{
					m_Label_Essence.text = string.Format("{0:#,##0}", DataManager.Instance.m_RecvUserData.m_Essence);
				}
			}
		}

		if (m_Label_Honor != null)
		{
			if (DataManager.Instance.m_RecvUserData.m_nHonor <= 0)
				m_Label_Honor.text = "0";
			else
			{
				// 서버 재접속 초기화시
				if (m_Before_Honor == 0 || reset)
				{
					m_Before_Honor = DataManager.Instance.m_RecvUserData.m_nHonor;
					m_Label_Honor.text = string.Format("{0:#,##0}", DataManager.Instance.m_RecvUserData.m_nHonor);
				}
				// 명예 변경사항이 있을시
				else if (m_Before_Honor != DataManager.Instance.m_RecvUserData.m_nHonor)
				{
					m_Honor_Ani = true;
				}
				else
				{
					m_Label_Honor.text = string.Format("{0:#,##0}", DataManager.Instance.m_RecvUserData.m_nHonor);
				}
			}
		}

		// The grade and points from the PvP info are used when they are positive; otherwise the
		// values in the user data are used.
		int iGrade = DataManager.Instance.m_RecvPvpInfo.m_nGrade;
		if (iGrade <= 0)
			iGrade = DataManager.Instance.m_RecvUserData.m_nGrade;

		if (m_Label_PVPGrade != null)
		{
			int nPoints = DataManager.Instance.m_RecvPvpInfo.m_nWinPoint;
			if (nPoints <= 0)
				nPoints = DataManager.Instance.m_RecvUserData.m_nWinPoint;
			m_Label_PVPGrade.text = nPoints.ToString();
		}

		if (m_Sprite_PVPGrade != null)
		{
			// Sprite names are numbered from 1, so a grade of 0 selects Challenge_Class_1 and a
			// grade of 2 selects Challenge_Class_3.
			m_Sprite_PVPGrade.spriteName = string.Format("Challenge_Class_{0}", iGrade + 1);
		}

		if(m_Label_FastTicket != null)
		{
			// When item 203 is not found, the label keeps whatever text it had before.
			if(DataManager.Instance.m_RecvItemData.GetItemInfo(203) != null)
				m_Label_FastTicket.text = DataManager.Instance.m_RecvItemData.GetItemInfo(203).m_nCount.ToString();
		}

		// 경험치
		if (m_Slider_Exp != null)
		{
			// bFlag records that the level-limit case has already filled the bar, so the
			// experience table is not consulted.
			bool bFlag = false;
			// 유저 최대레벨 확인
            commonInfo table;
			// The level is compared with param of row 1 in the common info table. At or above that
			// value the bar is full and the label shows localized text 1005 instead of numbers.
			TableManager.Get().m_CommonInfoTable.GetData(1, out table);
			if (table != null)
			{
				if (iLevel >= table.param)
				{
					m_Slider_Exp.value = 1.0f;
					m_Label_Exp.text = LocalizationManager.Instance.GetTextValue(1005, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
					bFlag = true;
				}
			}

			if (bFlag == false)
			{
				// 유저레벨 테이블 멥 경험치를 가져온다
				playerExpInfo userExpInfo;
				// The required experience comes from the row for the current level. For example,
				// 250 experience against 1000 gives a slider value of 0.25 and the text "250 /
				// 1000". When no row exists, the bar and label keep their previous values.
				TableManager.Get().m_PlayerExpInfoTable.GetData(iLevel, out userExpInfo);
				if (userExpInfo != null)
				{
					float fValue = (float)DataManager.Instance.m_RecvUserData.m_nExp / (float)userExpInfo.exp;
					m_Slider_Exp.value = fValue;
					m_Label_Exp.text = string.Format("{0} / {1}", DataManager.Instance.m_RecvUserData.m_nExp, userExpInfo.exp);
				}
			}
		}
	}

	// 골드결제
	public void OnButton_ShopGold()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        // The resource shop opens first. Then, inside the same callback, each of the unit manage,
        // hero enchant and AI battle panels that is visible is hidden and passed to
        // UI.PushQueuePanel. For unit manage, the hero inventory is also closed and the unit
        // upgrade panel hidden before the push.
        UI.SetVisiblePanel<UIPanel_Shop>(true, false, (panel) =>
        {
            panel.OpenResourceShop();

            // 열려있는 창에 따라 닫아준다(보유영웅 / 영웅강화 / AI매칭)
            UIPanel_UnitManage unitManage = UI.GetPanel<UIPanel_UnitManage>();
            if (unitManage != null && unitManage.IsVisible() == true)
            {
                UI.SetVisiblePanel<UIPanel_UnitManage>(false, false, (subPanel) =>
                {
                    if (subPanel != null)
                    {
                        // 보유영웅 초기화
                        UI_CharacterManager.Instance.CloseInventoryHero();
                        // 영웅강화 초기화
                        UI.SetVisiblePanel<UIPanel_UnitUpgrade>(false);

                        UI.PushQueuePanel(subPanel);
                    }
                });
            }

            UIPanel_HeroEnchant heroEnchant = UI.GetPanel<UIPanel_HeroEnchant>();
            if (heroEnchant != null && heroEnchant.IsVisible() == true)
            {
                UI.SetVisiblePanel<UIPanel_HeroEnchant>(false, false, (subPanel) =>
                {
                    if (subPanel != null)
                    {
                        UI.PushQueuePanel(subPanel);
                    }
                });
            }

            UIPanel_Aibattle aibattle = UI.GetPanel<UIPanel_Aibattle>();
            if (aibattle != null && aibattle.IsVisible() == true)
            {
                UI.SetVisiblePanel<UIPanel_Aibattle>(false, false, (subPanel) =>
                {
                    if (subPanel != null)
                    {
                        UI.PushQueuePanel(subPanel);
                    }
                });
            }
        });
	}

	// 정수결제
	public void OnButton_ShopElixir()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

		// Opens the same resource shop as the gold button, but passes true as the second argument
		// and hides no other panel.
		UI.SetVisiblePanel<UIPanel_Shop>(true, true, (panel) =>
        {
            panel.OpenResourceShop();
        });
	}

	// 캐쉬결제
	public void OnButton_ShopCash()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        // Opens the diamond shop and hides unit manage and AI battle the same way as the gold
        // button; hero enchant is left as it is.
        UI.SetVisiblePanel<UIPanel_Shop>( true, false, (panel) =>
        {
            panel.OpenDiamondShop();

            // 열려있는 창에 따라 닫아준다(보유영웅 / AI매칭)
            UIPanel_UnitManage unitManage = UI.GetPanel<UIPanel_UnitManage>();
            if (unitManage != null && unitManage.IsVisible() == true)
            {
                UI.SetVisiblePanel<UIPanel_UnitManage>(false, false, (subPanel) =>
                {
                    if (subPanel != null)
                    {
                        // 보유영웅 초기화
                        UI_CharacterManager.Instance.CloseInventoryHero();
                        // 영웅강화 초기화
                        UI.SetVisiblePanel<UIPanel_UnitUpgrade>(false);

                        UI.PushQueuePanel(subPanel);
                    }
                });
            }

            UIPanel_Aibattle aibattle = UI.GetPanel<UIPanel_Aibattle>();
            if (aibattle != null && aibattle.IsVisible() == true)
            {
                UI.SetVisiblePanel<UIPanel_Aibattle>(false, false, (subPanel) =>
                {
                    if (subPanel != null)
                    {
                        UI.PushQueuePanel(subPanel);
                    }
                });
            }
        });
	}

	/// <summary>
	/// Runs every frame and moves each flagged stored amount toward the received amount. The
	/// division is integer division, so the step is the gap divided by Rate, rounded down. Once the
	/// gap is below Rate the step is 0 and the whole gap is applied. With Rate 7, moving from 1,000
	/// toward 1,100 steps by 14 to 1,014, then by 12 to 1,026, and so on until the gap is under 7
	/// and the value lands on 1,100.
	/// </summary>
	void Update()
	{
		if (m_Gold_Ani == true)
		{
			if (m_Before_Gold > DataManager.Instance.m_RecvUserData.m_nGold)
			{
				int iSub = m_Before_Gold - DataManager.Instance.m_RecvUserData.m_nGold;

				int iValue = (int)Mathf.Ceil((float)(iSub / Rate));
				if (iValue >= 1)
					m_Before_Gold -= (int)Mathf.Ceil((float)(iSub / Rate));
				else
					m_Before_Gold -= iSub;

				// Reaching or passing the target snaps the stored amount to it exactly, writes the
				// final label and clears the flag, so the roll stops.
				if (m_Before_Gold <= DataManager.Instance.m_RecvUserData.m_nGold)
				{
					m_Before_Gold = DataManager.Instance.m_RecvUserData.m_nGold;
					m_Label_Gold.text = string.Format("{0:#,##0}", m_Before_Gold);
					m_Gold_Ani = false;
				}
				else
				{
					m_Label_Gold.text = string.Format("{0:#,##0}", m_Before_Gold);
				}
			}
			else
			{
				int iSub = DataManager.Instance.m_RecvUserData.m_nGold - m_Before_Gold;

				int iValue = (int)Mathf.Ceil((float)(iSub / Rate));
				if (iValue >= 1)
					m_Before_Gold += (int)Mathf.Ceil((float)(iSub / Rate));
				else
					m_Before_Gold += iSub;

				if (m_Before_Gold >= DataManager.Instance.m_RecvUserData.m_nGold)
				{
					m_Before_Gold = DataManager.Instance.m_RecvUserData.m_nGold;
					m_Label_Gold.text = string.Format("{0:#,##0}", m_Before_Gold);
					m_Gold_Ani = false;
				}
				else
				{
					m_Label_Gold.text = string.Format("{0:#,##0}", m_Before_Gold);
				}
			}
		}
		// Cash, essence and honor below repeat the gold roll, each with its own stored amount,
		// flag and label.
		if (m_Cash_Ani == true)
		{
			if (m_Before_Cash > DataManager.Instance.m_RecvUserData.m_nCash)
			{
				int iSub = m_Before_Cash - DataManager.Instance.m_RecvUserData.m_nCash;

				int iValue = (int)Mathf.Ceil((float)(iSub / Rate));
				if (iValue >= 1)
					m_Before_Cash -= (int)Mathf.Ceil((float)(iSub / Rate));
				else
					m_Before_Cash -= iSub;

				if (m_Before_Cash <= DataManager.Instance.m_RecvUserData.m_nCash)
				{
					m_Before_Cash = DataManager.Instance.m_RecvUserData.m_nCash;
					m_Label_Cash.text = string.Format("{0:#,##0}", m_Before_Cash);
					m_Cash_Ani = false;
				}
				else
				{
					m_Label_Cash.text = string.Format("{0:#,##0}", m_Before_Cash);
				}
			}
			else
			{
				int iSub = DataManager.Instance.m_RecvUserData.m_nCash - m_Before_Cash;

				int iValue = (int)Mathf.Ceil((float)(iSub / Rate));
				if (iValue >= 1)
					m_Before_Cash += (int)Mathf.Ceil((float)(iSub / Rate));
				else
					m_Before_Cash += iSub;

				if (m_Before_Cash >= DataManager.Instance.m_RecvUserData.m_nCash)
				{
					m_Before_Cash = DataManager.Instance.m_RecvUserData.m_nCash;
					m_Label_Cash.text = string.Format("{0:#,##0}", m_Before_Cash);
					m_Cash_Ani = false;
				}
				else
				{
					m_Label_Cash.text = string.Format("{0:#,##0}", m_Before_Cash);
				}
			}
		}

		if (m_Essence_Ani == true)
		{
			if (m_Before_Essence > DataManager.Instance.m_RecvUserData.m_Essence)
			{
				int iSub = m_Before_Essence - DataManager.Instance.m_RecvUserData.m_Essence;

				int iValue = (int)Mathf.Ceil((float)(iSub / Rate));
				if (iValue >= 1)
					m_Before_Essence -= (int)Mathf.Ceil((float)(iSub / Rate));
				else
					m_Before_Essence -= iSub;
	
				if (m_Before_Essence <= DataManager.Instance.m_RecvUserData.m_Essence)
				{
					m_Before_Essence = DataManager.Instance.m_RecvUserData.m_Essence;
					m_Label_Essence.text = string.Format("{0:#,##0}", m_Before_Essence);
					m_Essence_Ani = false;
				}
				else
				{
					m_Label_Essence.text = string.Format("{0:#,##0}", m_Before_Essence);
				}
			}
			else
			{
				int iSub = DataManager.Instance.m_RecvUserData.m_Essence - m_Before_Essence;

				int iValue = (int)Mathf.Ceil((float)(iSub / Rate));
				if (iValue >= 1)
					m_Before_Essence += (int)Mathf.Ceil((float)(iSub / Rate));
				else
					m_Before_Essence += iSub;

				if (m_Before_Essence >= DataManager.Instance.m_RecvUserData.m_Essence)
				{
					m_Before_Essence = DataManager.Instance.m_RecvUserData.m_Essence;
					m_Label_Essence.text = string.Format("{0:#,##0}", m_Before_Essence);
					m_Essence_Ani = false;
				}
				else
				{
					m_Label_Essence.text = string.Format("{0:#,##0}", m_Before_Essence);
				}
			}
		}

		if (m_Honor_Ani == true)
		{
			if (m_Before_Honor > DataManager.Instance.m_RecvUserData.m_nHonor)
			{
				int iSub = m_Before_Honor - DataManager.Instance.m_RecvUserData.m_nHonor;

				int iValue = (int)Mathf.Ceil((float)(iSub / Rate));
				if (iValue >= 1)
					m_Before_Honor -= (int)Mathf.Ceil((float)(iSub / Rate));
				else
					m_Before_Honor -= iSub;
				
				if (m_Before_Honor <= DataManager.Instance.m_RecvUserData.m_nHonor)
				{
					m_Before_Honor = DataManager.Instance.m_RecvUserData.m_nHonor;
					m_Label_Honor.text = string.Format("{0:#,##0}", m_Before_Honor);

					m_Honor_Ani = false;
				}
				else
				{
					m_Label_Honor.text = string.Format("{0:#,##0}", m_Before_Honor);
				}
			}
			else
			{
				int iSub = DataManager.Instance.m_RecvUserData.m_nHonor - m_Before_Honor;

				int iValue = (int)Mathf.Ceil((float)(iSub / Rate));
				if (iValue >= 1)
					m_Before_Honor += (int)Mathf.Ceil((float)(iSub / Rate));
				else
					m_Before_Honor += iSub;

				if (m_Before_Honor >= DataManager.Instance.m_RecvUserData.m_nHonor)
				{
					m_Before_Honor = DataManager.Instance.m_RecvUserData.m_nHonor;
					m_Label_Honor.text = string.Format("{0:#,##0}", m_Before_Honor);

					m_Honor_Ani = false;
				}
				else
				{
					m_Label_Honor.text = string.Format("{0:#,##0}", m_Before_Honor);
				}
			}

		}
	}

}

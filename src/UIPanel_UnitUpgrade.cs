/*
 * Shows one unit's current and next-level attack and hp, plus its upgrade time and costs, and lets
 * the player either start an upgrade for gold or finish one at once for cash. SetTargetUnit stores
 * the unit, looks up any upgrade already running for it and picks the visible button, then SetData
 * reads the unit table and fills the labels. SetData also computes the codes and costs kept in
 * fields, which the two button handlers later check and send. While an upgrade runs, OnUpdate
 * refreshes the remaining time once a second and rescales the cash price.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Events;

public class UIPanel_UnitUpgrade : UI_Panel
{
	public UITooltip_UnitIcon		m_UnitIcon;
	
	public UILabel					m_Label_Name;			
	public UILabel					m_Label_UpgradeTime;		
	public UILabel					m_Label_Atk_Prev;		
	public UILabel					m_Label_Atk_Next;		
	public UILabel					m_Label_Def_Prev;		
	public UILabel					m_Label_Def_Next;
	public UILabel					m_Label_Gold;
	public UILabel					m_Label_Cash;

	public GameObject				m_Group_On;
	public GameObject				m_Group_Off;

	public UISlot_UnitUpgradeMaterial	m_SlotItem_UpgradeUnit;

	public GameObject				m_Button_Upgrage;
	public GameObject				m_Button_Ing;
	public GameObject				m_Button_Limit;
	public UILabel					m_Label_Limit;
	public GameObject				m_Group_HotTime;
	public UILabel					m_Label_HotTime;

	public TweenScale               m_TweenScale_BG;
    
    // 업그레이드할 유닛 데이터
    private RecvUnitInfo m_TargetUnitInfo;
    /// <summary>
    /// Null means no upgrade is running for the target unit. Non-null switches the panel to
    /// in-progress mode and drives OnUpdate.
    /// </summary>
    private RecvUpgradeUnitInfo m_UpgradeUnit;

    // 업그레이드 유닛 코드 
    private long m_UpgradeUnitCode;
    /// <summary>
    /// Both stay 0 when SetData finds no table row, and OnButton_Upgrade treats 0 as "cannot
    /// upgrade". The next code comes from the row at m_nCode + 1.
    /// </summary>
    private long m_NextUpgradeUnitCode;

    // 업그레이드 비용
    private long m_UpgradeGold;
    /// <summary>
    /// Final prices after the hot-time discount and, for cash, the time scaling. These are the
    /// amounts the confirm dialogs show and the handlers compare with the player's balance.
    /// </summary>
    private long m_UpgradeCash;

    // 업그레이드 종료 여부
    private bool m_UpgradeComplete;

    /// <summary>
    /// Collects frame time so OnUpdate refreshes its labels about once per second rather than every
    /// frame.
    /// </summary>
    private float currTime;      

    protected override void OnAwake()
	{
		UI.AddPanel(this);
        EnableFade(0.2f, 0f);
    }

	/// <summary>
	/// Each time the panel is shown, the background scale tween plays again.
	/// </summary>
	void OnEnable()
	{
		StartAnimation();
	}

    public void StartAnimation()
    {
        m_TweenScale_BG.enabled = true;
        // Rewinding before Play makes each opening start from the first frame instead of resuming
        // a finished tween.
        m_TweenScale_BG.ResetToBeginning();
        m_TweenScale_BG.Play();
    }

    private void RefreshSetting()
	{
		if (m_SlotItem_UpgradeUnit != null)
		{
			m_SlotItem_UpgradeUnit.SetData_SlotItem();
		}

		SetData();
	}

	public void SetTargetUnit(RecvUnitInfo unitInfo)
	{
		m_TargetUnitInfo = unitInfo;

		// The button state has to be set here, before RefreshSetting, because SetData reads
		// m_Button_Upgrage.activeSelf to choose which price the hot-time label shows.
		m_UpgradeUnit = DataManager.Instance.m_RecvUnitData.GetRecvUpgradeUnitInfo(m_TargetUnitInfo.m_nCode);
		if (m_UpgradeUnit != null)
		{
			m_Button_Upgrage.SetActive(false);
			m_Button_Ing.SetActive(true);
		}
		else 
		{
			m_Button_Upgrage.SetActive(true);
			m_Button_Ing.SetActive(false);
		}

		RefreshSetting();
	}

	/// <summary>
	/// Codes, costs and the completion flag are cleared first. A missing target or table row then
	/// leaves zeroes, which the button handlers read as "no upgrade possible".
	/// </summary>
	public void SetData()
	{
			// 업그레이드 유닛 코드 및 예상 코드
		m_UpgradeUnitCode = 0;
		m_NextUpgradeUnitCode = 0;

			// 비용
		m_UpgradeGold = 0;
		m_UpgradeCash = 0;

		m_UpgradeComplete = false;
		
		if (m_TargetUnitInfo == null)
		{
			return;
		}

		if (m_TargetUnitInfo != null)
		{
			m_UnitIcon.SetData(m_TargetUnitInfo, false);
		}

		if (m_Label_Name != null)
		{
			m_Label_Name.text = string.Format(" [f2d537]Lv.{0}[-] {1}", m_TargetUnitInfo.GetData_Level(), m_TargetUnitInfo.GetData_Name());
		}

		unitInfo info;
		TableManager.Get().m_UnitInfoTable.GetData(m_TargetUnitInfo.m_nCode, out info);
		if (info != null)
		{
				// 현재 업그레이드 코드
			m_UpgradeUnitCode = info.code;

            if (m_UpgradeUnit == null)
            {
                // Only the largest non-zero unit picks the format string. For example, 90061 s is
                // 1 day 1 h 1 min 1 s and uses text 1000 with four values, while 125 s is 2 min 5
                // s and uses text 1002.
                TimeSpan time = new TimeSpan(0, 0, (int)info.upgTime);
                if (time.Days > 0)
                {
                    m_Label_UpgradeTime.text = string.Format(LocalizationManager.Instance.GetTextValue(1000, LanguageDefine.Type.Common,
                    LanguageDefine.StringType.name), time.Days, time.Hours, time.Minutes, time.Seconds);
                }
                else if (time.Hours > 0)
                {
                    m_Label_UpgradeTime.text = string.Format(LocalizationManager.Instance.GetTextValue(1001, LanguageDefine.Type.Common,
                    LanguageDefine.StringType.name), time.Hours, time.Minutes, time.Seconds);
                }
                else if (time.Minutes > 0)
                {
                    m_Label_UpgradeTime.text = string.Format(LocalizationManager.Instance.GetTextValue(1002, LanguageDefine.Type.Common,
                    LanguageDefine.StringType.name), time.Minutes, time.Seconds);
                }
                else
                {
                    m_Label_UpgradeTime.text = string.Format(LocalizationManager.Instance.GetTextValue(1003, LanguageDefine.Type.Common,
                    LanguageDefine.StringType.name), time.Seconds);
                }
            }
            else
            {
                m_Label_UpgradeTime.text = m_UpgradeUnit.GetTime();
            }

			m_Label_Atk_Prev.text = string.Format("{0}", info.atk);
			m_Label_Def_Prev.text = string.Format("{0}", info.hp);
            if (m_SlotItem_UpgradeUnit != null)
            {
                m_SlotItem_UpgradeUnit.SetUpgradeUnit();
            }
			m_UpgradeGold = info.upgGold;
			m_UpgradeCash = info.upgInstDia;
			
			// 핫타임 체크
			if (DataManager.Instance.m_HotTimeInfoData.CheckHotTime_UnitResearchPrice() == 1)
			{
				m_Group_HotTime.SetActive(true);
			
				if (m_Button_Upgrage.activeSelf)
				{	
					m_Label_HotTime.text = m_UpgradeGold.ToString();
				}
				else
				{
					m_Label_HotTime.text = m_UpgradeCash.ToString();
				}

				m_UpgradeGold = DataManager.Instance.m_HotTimeInfoData.GetHotTime_UnitResearchPrice(1, m_UpgradeGold);
				m_UpgradeCash = DataManager.Instance.m_HotTimeInfoData.GetHotTime_UnitResearchPrice(2, m_UpgradeCash);
			}
			else 
			{			
				m_Group_HotTime.SetActive(false);
			}

            // For a running upgrade, the cash price is free when upgTime is not positive.
            // Otherwise it is multiplied by GetTime_Second() / upgTime, a non-positive quotient
            // counts as full price, and Ceiling rounds up. For example, 100 × 0.333 gives 33.3,
            // which becomes 34.
            if (m_UpgradeUnit != null)
            {
                if (info.upgTime <= 0)
                {
                    m_UpgradeCash = 0; //비용발생 제거

                    m_Label_Cash.text = m_UpgradeCash.ToString();
                }
                else
                {
                    double time = m_UpgradeUnit.GetTime_Second() / info.upgTime;
                    if (time <= 0)
                        time = 1;

                    double totalCash = System.Math.Ceiling(m_UpgradeCash * time);
                    m_UpgradeCash = (long)(totalCash);
                }
            }

            m_Label_Gold.text = m_UpgradeGold.ToString();
			m_Label_Cash.text = m_UpgradeCash.ToString();

			// #1. 재화 보유 체크
			bool bNeedGoldCheck = false;
			
			// The gold label turns red when the cost is more than the gold the player holds, and
			// white otherwise.
			if (m_UpgradeGold > DataManager.Instance.m_RecvUserData.m_nGold)
			{
				m_Label_Gold.color = new Color32((byte)255, (byte)27, (byte)27, (byte)255);
				bNeedGoldCheck = true;
			}
			else
			{
				m_Label_Gold.color = new Color32((byte)255, (byte)255, (byte)255, (byte)255);
				bNeedGoldCheck = false;
			}
			m_Group_Off.SetActive(false);


				// 업그레이드시 예상되는 능력치 출력
			unitInfo infoNext;
			// If there is no row for the next code, m_NextUpgradeUnitCode stays 0 and both labels
			// show text 20060; OnButton_Upgrade then refuses with notice 20057.
			TableManager.Get().m_UnitInfoTable.GetData(m_TargetUnitInfo.m_nCode + 1, out infoNext);
			if (infoNext != null)
			{
					// 업그레이드 후 코드			
				m_NextUpgradeUnitCode = infoNext.code;

                m_Label_Atk_Next.text = string.Format("{0}", infoNext.atk);
                m_Label_Def_Next.text = string.Format("{0}", infoNext.hp);
			}
			else
			{
                m_Label_Atk_Next.text = LocalizationManager.Instance.GetTextValue(20060);// "최대강화"
                m_Label_Def_Next.text = LocalizationManager.Instance.GetTextValue(20060);// "최대강화"
			}
		}
	}

	/// <summary>
	/// Checks run in this order, and the first one that fails stops: PVP matching open, no current
	/// code, no next code, too many upgrades at once. Only after all of them does the gold
	/// confirmation appear.
	/// </summary>
	public void OnButton_Upgrade()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);

		if (UI.IsVisiblePanel<UIPanel_PVPBattleMatching>())
		{
			UI.OpenMessageBox(10000, 20098, true, true, (bool state) =>
				{
					if (state)
					{
						SetVisible(false);
					}
				});
			return;
		}

		if (m_UpgradeUnitCode == 0)
		{
				// 더 이상 업그레이드 할 수 없는 경우
			UI.OpenToastNotice(20056);
			SetVisible(false);
			return;
		}

		if (m_NextUpgradeUnitCode == 0)
		{
				// 최대강화일 때
			UI.OpenToastNotice(20057);
			SetVisible(false);
			return;
		}

		if (DataManager.Instance.m_RecvUnitData.GetListRecvUpgradeUnitInfoCount() >= CommonDefine.CommonInfo.GetUpgradeUnitMaxCount())
		{
				// 동시에 진행할 수 있는 횟수가 최대일 때
			UI.OpenToastNotice(20058);
			SetVisible(false);
			return;
		}
		

		{
			UI.OpenMessageBox_UseGold(10000, LocalizationManager.Instance.GetTextValue(20059), (int)m_UpgradeGold, (bool state) =>
				{
					if (state)
					{
						// Gold is checked again when the player confirms, against the balance at
						// that moment.
						if (DataManager.Instance.m_RecvUserData.m_nGold < m_UpgradeGold)
						{
								// 골드가 부족한 경우
							UI.OpenToastNotice(20045);
							SetVisible(false);
							return;
						}

						bool bSend = true;
						if (TutorialManager.Get() != null)
						{
							// During this tutorial step the confirmation is accepted but no packet
							// is sent.
							if (TutorialManager.Get().Expansion() && TutorialManager.Get().GetNowTutoIndex() == (int)TutorialDefine.oneTimeTalk.Upgrade)
							{
								// 튜토리얼 할 땐 전송안함
								bSend = false;
							}
						}

						if (bSend)
						{
							WebPacketManager.Instance.Send_Packet_Unit_StartUpgrade(m_UpgradeUnitCode, m_NextUpgradeUnitCode);
						}
					}
				});
		}
	}

	public void OnButton_JustComplete()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);

		if (UI.IsVisiblePanel<UIPanel_PVPBattleMatching>())
		{
			UI.OpenMessageBox(10000, 20098, true, true, (bool state) =>
				{
					if (state)
					{
						SetVisible(false);
					}
				});
			return;
		}

		// The Fee is built when the button is pressed, so the amount sent is the price at that
		// moment. The balance check inside the callback reads m_UpgradeCash again, and OnUpdate
		// may have changed it meanwhile.
		List<Fee> fee = new List<Fee>();

		if (m_TargetUnitInfo != null)
		{
			Fee cash = Fee.Create(Item_Currency.cash, (int)m_UpgradeCash);
			fee.Add(cash);

			{
				UI.OpenMessageBox_UseDia(10000, LocalizationManager.Instance.GetTextValue(20107), (int)m_UpgradeCash, (bool state) =>
					{
						if (state)
						{
							// Not enough cash opens message 738. Confirming it opens the shop
							// panel, hides this one and switches the shop to its diamond page.
							if (DataManager.Instance.m_RecvUserData.m_nCash < m_UpgradeCash)
							{
									// 다이아고 부족한 경우
								UI.OpenMessageBox(10000, 738, false, true, (bool result) =>
									{
										if (result)
										{		
											UI.SetVisiblePanel<UIPanel_Shop>(true, (UIPanel_Shop shop) =>
											{
												if (shop != null)
												{
													SetVisible(false);
													shop.OpenDiamondShop();
												}
											});
										}
									});
								return;
							}

							bool bSend = true;
							if (TutorialManager.Get() != null)
							{
								if (TutorialManager.Get().Expansion() && TutorialManager.Get().GetNowTutoIndex() == (int)TutorialDefine.oneTimeTalk.Upgrading)
								{
									// 튜토리얼 할 땐 전송안함
									bSend = false;
								}
							}

							if (bSend)
							{
								WebPacketManager.Instance.Send_Packet_Unit_JustUpgrade(m_TargetUnitInfo.m_nCode, fee);
							}
						}
					});
			}
		}
	}

	/// <summary>
	/// Runs only while an upgrade is in progress and the finished state has not yet been shown.
	/// </summary>
	protected override void OnUpdate()
	{
		if (m_UpgradeUnit != null && !m_UpgradeComplete)
		{
			// A non-negative m_nTime means the upgrade is still counting; a negative one takes the
			// finished branch.
			if (m_UpgradeUnit.m_nTime >= 0)
			{
				currTime += Time.deltaTime;
				if (currTime >= 1)
				{
					// Setting the timer to 0 rather than subtracting 1 drops the leftover
					// fraction, so ticks drift slightly later than whole seconds.
					currTime = 0f;
					m_Label_UpgradeTime.text = m_UpgradeUnit.GetTime();

					// 시간에 따른 다이아 비용 
					unitInfo info;
					TableManager.Get().m_UnitInfoTable.GetData(m_TargetUnitInfo.m_nCode, out info);
					if (info != null)
					{
						if (m_UpgradeUnit != null)
						{
							if(info.upgTime <= 0)
                            {
								m_UpgradeCash = 0; //비용발생 제거

								m_Label_Cash.text = m_UpgradeCash.ToString();
							}
                            else
                            {
								double time = m_UpgradeUnit.GetTime_Second() / info.upgTime;

								if (time <= 0)
									time = 1;

								// Recomputed from the table's base price with the event discount
								// applied, as in SetData.
								long baseCash = info.upgInstDia;
								if (DataManager.Instance.m_HotTimeInfoData.CheckHotTime_UnitResearchPrice() == 1)
									baseCash = DataManager.Instance.m_HotTimeInfoData.GetHotTime_UnitResearchPrice(2, baseCash);
								double totalCash = System.Math.Ceiling(baseCash * time);

								// m_UpgradeCash and its label change only when the scaled price
								// differs from the base price. When they are equal, the earlier
								// value stays.
								if (baseCash != (long)totalCash)
								{
									m_UpgradeCash = (long)totalCash;

									m_Label_Cash.text = m_UpgradeCash.ToString();
								}
							}
						}
					}
				}
			}
			else
			{
				// Shows text 469 and a zero price. Setting m_UpgradeComplete stops OnUpdate from
				// doing anything more for this upgrade.
				m_Label_UpgradeTime.text = LocalizationManager.Instance.GetTextValue(469);
				m_UpgradeCash = 0;
				m_Label_Cash.text = m_UpgradeCash.ToString();
				m_UpgradeComplete = true;
			}
		}	
		
	}
}

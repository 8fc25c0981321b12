/*
 * Panel for collecting grown gold, shown as a fill bar and a percentage toward the cap, with a
 * second path that plays an ad. Each enable reloads the bonus multiplier, calls Invalidate and
 * replays the open tween. OnInvalidate rebuilds the bar, labels and button text through
 * CheckGrowResource. The collect button checks the counts and sends a GetGrow packet. The ad
 * button plays an ad and reports the view, and OnUpdate keeps the cooldown text current.
 */
using UnityEngine;

public class UIPanel_Message_IAA : UI_Panel
{
	public UILabel m_Label_Percent;
	public UILabel m_Label_Message;
	public UISprite m_Sprite_Percent;
	public UILabel m_Label_Button;

	public float m_Percent;
	
	public TweenScale m_TweenScale_BG;

	private bool m_isInvalidateState = false;

	protected override void OnAwake()
	{
		UI.AddPanel(this);
		EnableFade(0.2f, 0f);
	}

	/// <summary>
	/// Invalidate() lands here, and the display is rebuilt only while the panel is visible.
	/// </summary>
	protected override void OnInvalidate()
	{
		m_isInvalidateState = true;
		
		if (IsVisible())
		{
			CheckGrowResource();
		}
	}

	void OnEnable()
	{
		m_isInvalidateState = false;
		Invalidate ();
		// The default multiplier is 1.5. Common-table row 901 overrides it as param * 0.001 + 1,
		// so param 500 gives 1.5 and param 250 gives 1.25.
		m_Percent = 1.5f;

		commonInfo tableData = null;
		if (TableManager.Get().m_CommonInfoTable.GetData(901, out tableData) == true)
		{
			m_Percent = (tableData.param * 0.001f) + 1;
		}

		StartAnimation();
	}

	public void StartAnimation()
	{
		m_TweenScale_BG.enabled = true;
		m_TweenScale_BG.ResetToBeginning();
		m_TweenScale_BG.Play(true);
	}

	public void CheckGrowResource()
	{
		// The cap is reached when stored plus client-side gold is at or above it. The bar is then
		// full at 100%, and the message shows the cap rather than the sum.
		if( DataManager.Instance.m_RecvUserData.m_nGrowMaxGold <= (DataManager.Instance.m_RecvUserData.m_nGrowGold + DataManager.Instance.m_RecvUserData.m_nClientGrowGold) )
		{
			m_Sprite_Percent.fillAmount = 1.0f;
			m_Label_Percent.text = string.Format("{0}%" ,100);
			
			m_Label_Message.text = string.Format(LocalizationManager.Instance.GetTextValue(21004), DataManager.Instance.m_RecvUserData.m_nGrowMaxGold);				
			
			// While the ad cooldown runs, the button shows the remaining-time string and OnUpdate
			// keeps refreshing it; otherwise it shows the multiplier text.
			if( DataManager.Instance.m_RecvUserData.CheckMain_AdsTime() == false)
			{
				m_Update = true;
				
				m_Label_Button.text = DataManager.Instance.m_RecvUserData.GetMain_AdvTime_String();
			}	
			else
			{
				m_Update = false;
				
				m_Label_Button.text = string.Format(LocalizationManager.Instance.GetTextValue(21002), m_Percent);
			}
		}
		else
		{
			float tempPercent = 0.0f;
			int intPercent = 0;
			// Both the sum and the cap must be positive, which also keeps the division off zero.
			// For example, 300 + 150 of 1000 gives fill 0.45 and 45%, truncated by the int cast.
			if( ((DataManager.Instance.m_RecvUserData.m_nGrowGold + DataManager.Instance.m_RecvUserData.m_nClientGrowGold) > 0) 
			&& (DataManager.Instance.m_RecvUserData.m_nGrowMaxGold > 0) )
			{
				tempPercent = ( (float)(DataManager.Instance.m_RecvUserData.m_nGrowGold + DataManager.Instance.m_RecvUserData.m_nClientGrowGold) / (float)DataManager.Instance.m_RecvUserData.m_nGrowMaxGold );
				intPercent = (int)(tempPercent * 100);
			}
			else
			{
				tempPercent = 0.0f;
				intPercent = 0;
			}
			
			m_Sprite_Percent.fillAmount = tempPercent;
			m_Label_Percent.text = string.Format("{0}%" , intPercent);
			
			m_Label_Message.text = string.Format(LocalizationManager.Instance.GetTextValue(21004), DataManager.Instance.m_RecvUserData.m_nGrowGold + DataManager.Instance.m_RecvUserData.m_nClientGrowGold);
				
			if( DataManager.Instance.m_RecvUserData.CheckMain_AdsTime() == false)
			{
				m_Update = true;
				
				m_Label_Button.text = DataManager.Instance.m_RecvUserData.GetMain_AdvTime_String();
			}	
			else
			{
				m_Update = false;
				
				m_Label_Button.text = string.Format(LocalizationManager.Instance.GetTextValue(21002), m_Percent);
			}
		}
	}

	public void OnButton_GetGrow_Gold()
	{
		// A missing cap and an empty balance each stop with a toast before any packet is sent.
		if( DataManager.Instance.m_RecvUserData.m_nGrowMaxGold <= 0 )
		{
			
			UI.SetVisiblePanel<UIPanel_ToastNotice>(true, delegate(UIPanel_ToastNotice panel)
			{
				if (panel != null)
				{
					panel.SetMessage(20046);
				}
			} );
			
			return;		
		}
		
		if( DataManager.Instance.m_RecvUserData.m_nGrowGold + DataManager.Instance.m_RecvUserData.m_nClientGrowGold <= 0 )
		{
			UI.SetVisiblePanel<UIPanel_ToastNotice>(true, delegate(UIPanel_ToastNotice panel)
			{
				if (panel != null)
				{
					panel.SetMessage(20049);
				}
			} );

			return;
		}

		WebPacketManager.Instance.Send_Packet_GetGrow( InGameDefine.enum_GrowUpResource.Gold);
	}

	public void OnButton_ViewAds()
	{			
		// An ad is only offered when the cooldown has ended and some gold has built up.
		if( DataManager.Instance.m_RecvUserData.CheckMain_AdsTime() )
		{
			if( DataManager.Instance.m_RecvUserData.m_nGrowGold + DataManager.Instance.m_RecvUserData.m_nClientGrowGold <= 0 )
			{
				UI.SetVisiblePanel<UIPanel_ToastNotice>(true, delegate(UIPanel_ToastNotice panel)
				{
					if (panel != null)
					{
						panel.SetMessage(20049);
					}
				} );


			}
			else
			{
				if (GameAdsManager.Get() != null)
				{
					// MAIN_GOLD .. 
					GameAdsManager.Get().Play(GameAdsManager.MAIN_GOLD, delegate(bool how, string code)
					{
						if(how == true)
						{
							WebPacketManager.Instance.Send_Packet_ViewADS(GameAdsManager.MAIN_GOLD + 1);
						}
						else
						{
							// With no ad available, a message box opens and the view is still
							// reported; any other failure only shows a toast.
							if(code == "No ads")
							{
								UI.OpenMessageBox (10000, 21000, true);
								WebPacketManager.Instance.Send_Packet_ViewADS(GameAdsManager.MAIN_GOLD + 1);
							}
							else
							{
								UI.OpenToastNotice(21012);
							}
						}
					});
				}
			}
		}
		else
		{
			UI.OpenToastNotice(21011);
		}
	}

	private bool m_Update = false;
	private float currTime;

	/// <summary>
	/// currTime builds up while the cooldown lasts, and once a full second has passed the countdown
	/// text is rewritten. When the cooldown ends, the label returns to the multiplier text and
	/// updating stops.
	/// </summary>
	protected override void OnUpdate()
	{
		if( m_Update == true )
		{
			if( DataManager.Instance.m_RecvUserData.CheckMain_AdsTime() == false )
			{
				currTime += Time.deltaTime;
				if( currTime >= 1.0f )
				{
					m_Label_Button.text = DataManager.Instance.m_RecvUserData.GetMain_AdvTime_String();
				}
			}
			else
			{
				m_Update = false;
				m_Label_Button.text = string.Format(LocalizationManager.Instance.GetTextValue(21002), m_Percent);
			}
		}
	}
	
}

/*
 * Renders one row of a reusable mail list and handles its claim button. UpdateData copies the
 * index, mail and ad flag from UIListItem_MailCellData, then SetData fills the title, message,
 * limit, icon and button widgets. Row index 0 with the ad flag shows an ad-reward entry, and any
 * other index shows a server mail built from its template row. SetData also sets m_Update, which
 * makes Update refresh the limit label about once per second until the ad cooldown ends or the
 * mail's limit state clears. OnButton_Recv sends a claim packet for a real mail, or goes to the ad
 * flow when no mail is attached.
 */
using UnityEngine;
using System;

public class UIListItem_Mail : UIReuseScrollViewCell
{
	public UISprite m_Sprite_Icon;				//인벤토리 아이콘
	public UILabel  m_Label_Title;              //타이틀
	public UILabel  m_Label_Message;			//메시지
	public UILabel  m_Label_Limit;              //기간
	public UILabel m_Label_Button;				// 버튼 텍스트

	public UITooltip_EquipIcon m_Item_Info;		// 아이템 기능
	public UITooltip_HeroIcon m_Hero_Info;		// 카드 기능

	/// <summary>
	/// Can be null for the ad row, so OnButton_Recv and Update check it before use.
	/// </summary>
	private RecvMailInfo m_MailInfo;
	private int m_Index = -1;
	private bool m_Is_Ads;

	/// <summary>
	/// Seconds since the last limit-label refresh. It is reset to 0 on each refresh.
	/// </summary>
	private float currTime;
	/// <summary>
	/// True while a countdown label still needs ticking in Update.
	/// </summary>
	private bool m_Update;

#region UIReuseScrollViewCell method
	/// <summary>
	/// Cells are reused across rows, so all three fields are overwritten before SetData runs. A
	/// cell data of another type makes the 'as' cast yield null, and the field access then throws.
	/// </summary>
	public override void UpdateData (IReuseCellData CellData)
	{
		m_MailInfo = (CellData as UIListItem_MailCellData).m_MailInfo;
		m_Is_Ads = (CellData as UIListItem_MailCellData).m_IsAds;
		m_Index = (CellData as UIListItem_MailCellData).m_Index;

		SetData ();
    }
#endregion
	
	void SetData()
	{
		// Index 0 without the ad flag sets nothing here, so a reused cell keeps whatever it showed
		// last.
		if(m_Index == 0)
		{
			if(m_Is_Ads)
			{
				m_Label_Title.text = LocalizationManager.Instance.GetTextValue(21006, LanguageDefine.Type.Common, LanguageDefine.StringType.name);

				commonInfo commoninfo = null;

				if (TableManager.Get().m_CommonInfoTable.GetData(903, out commoninfo))
				{
					m_Label_Message.text = string.Format(LocalizationManager.Instance.GetTextValue(21009, LanguageDefine.Type.Common, LanguageDefine.StringType.name),
						commoninfo.param);
				}

				// A false result means the ad is still cooling down, so the remaining time is
				// shown and Update keeps refreshing it. A true result shows the available text and
				// stops ticking.
				if (!DataManager.Instance.m_RecvUserData.CheckMail_AdsTime())
				{
					m_Update = true;
					m_Label_Limit.text = DataManager.Instance.m_RecvUserData.GetMail_AdvTime_String();
				}
				else
				{
					m_Update = false;
					m_Label_Limit.text = LocalizationManager.Instance.GetTextValue(21010, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}

				string icon_name = CommonDefine.UI.GetMailItemIconName(101);
				m_Sprite_Icon.spriteName = icon_name;
				m_Sprite_Icon.gameObject.SetActive(true);

				m_Item_Info.gameObject.SetActive(false);
				m_Hero_Info.gameObject.SetActive(false);

				m_Label_Button.text = LocalizationManager.Instance.GetTextValue(21007, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			}
		}
		else
		{
			m_Label_Title.text = string.Empty;
			m_Label_Message.text = string.Empty;

			mailTemplateInfo m_MailTemplate = null;

			// On a lookup miss, both labels stay empty, but the button and limit labels are still
			// set further down.
			if (TableManager.Get().m_mailTemplateInfoTable.GetData(m_MailInfo.m_Code, out m_MailTemplate))
			{
				string str = string.Empty;

				// The title is reassigned on every pass, so the last reward decides it. Message
				// strings are appended with no separator, one per reward.
				for (int i = 0; i < m_MailInfo.m_Reward.Count; i++)
				{
					// The template title code picks the format. One code takes the title from the
					// attendance table via the first parameter. Two others insert a shop string
					// for the first parameter into the template title. Any other code uses the
					// template title as it is.
					if(m_MailTemplate.langCode1 == 9920011)
					{
						attendanceInfo m_AttendInfo = null;

						if (TableManager.Get().m_attendanceInfoTable.GetData(m_MailInfo.m_Parameters[0].c, out m_AttendInfo))
						{
							m_Label_Title.text = LocalizationManager.Instance.GetTextValue(m_AttendInfo.langCode1, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
						}
						else
						{
							m_Label_Title.text = string.Empty;
						}

						str += string.Format(LocalizationManager.Instance.GetTextValue(m_MailTemplate.langCode2, LanguageDefine.Type.Common, LanguageDefine.StringType.name),
							LocalizationManager.Instance.GetTextValue(m_MailInfo.m_Reward[i].c, LanguageDefine.Type.Item, LanguageDefine.StringType.name), m_MailInfo.m_Reward[i].t);
					}
					else if(m_MailTemplate.langCode1 == 9920021)
					{
						string title_msg = LocalizationManager.Instance.GetTextValue((long)m_MailInfo.m_Parameters[0].c, LanguageDefine.Type.Shop, LanguageDefine.StringType.name);
						m_Label_Title.text = string.Format(LocalizationManager.Instance.GetTextValue(m_MailTemplate.langCode1, LanguageDefine.Type.Common, LanguageDefine.StringType.name), title_msg);
						str += string.Format(LocalizationManager.Instance.GetTextValue(m_MailTemplate.langCode2, LanguageDefine.Type.Common, LanguageDefine.StringType.name),
							LocalizationManager.Instance.GetTextValue(m_MailInfo.m_Reward[i].c, LanguageDefine.Type.Item, LanguageDefine.StringType.name), m_MailInfo.m_Reward[i].t);
					}
					else if (m_MailTemplate.langCode1 == 9920031)
					{
						string title_msg = LocalizationManager.Instance.GetTextValue((long)m_MailInfo.m_Parameters[0].c, LanguageDefine.Type.Shop, LanguageDefine.StringType.name);
						m_Label_Title.text = string.Format(LocalizationManager.Instance.GetTextValue(m_MailTemplate.langCode1, LanguageDefine.Type.Common, LanguageDefine.StringType.name), title_msg);
						// This branch builds the message from parameters 0 and 1 instead of the
						// loop's reward, so it needs at least two parameters and appends the same
						// text once per reward.
						str += string.Format(LocalizationManager.Instance.GetTextValue(m_MailTemplate.langCode2, LanguageDefine.Type.Common, LanguageDefine.StringType.name),
							m_MailInfo.m_Parameters[0].t, LocalizationManager.Instance.GetTextValue(m_MailInfo.m_Parameters[1].c, LanguageDefine.Type.Item, LanguageDefine.StringType.name), m_MailInfo.m_Parameters[1].t);
					}
					else
					{
						m_Label_Title.text = LocalizationManager.Instance.GetTextValue(m_MailTemplate.langCode1, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
						str += string.Format(LocalizationManager.Instance.GetTextValue(m_MailTemplate.langCode2, LanguageDefine.Type.Common, LanguageDefine.StringType.name),
							LocalizationManager.Instance.GetTextValue(m_MailInfo.m_Reward[i].c, LanguageDefine.Type.Item, LanguageDefine.StringType.name), m_MailInfo.m_Reward[i].t);
					}
				}

				m_Label_Message.text = str;

				// Only the first reward decides the icon.
				string icon_name = CommonDefine.UI.GetMailItemIconName(m_MailInfo.m_Reward[0].c);

				// An empty name means no plain sprite. The reward code is then tried as equipment
				// and, after token-to-hero conversion, as a hero. If both match, the hero check
				// runs second and its view wins. If neither matches, the icon widgets keep their
				// previous state.
				if(icon_name.Equals(string.Empty))
				{
					long id = m_MailInfo.m_Reward[0].c;
					int count = m_MailInfo.m_Reward[0].t;

					equipInfo m_Equip = null;
					heroInfo m_Hero = null;
					if (TableManager.Get().m_EquipInfoTable.GetData(id, out m_Equip))
					{
						m_Sprite_Icon.gameObject.SetActive(false);
						m_Item_Info.gameObject.SetActive(true);
						m_Hero_Info.gameObject.SetActive(false);

						m_Item_Info.SetData(m_Equip);
					}

					long tokenid = CommonDefine.UI.Item.ConvertTokenToHero(id.ToString());

					if (TableManager.Get().m_HeroInfoTable.GetData(tokenid, out m_Hero))
					{
						m_Sprite_Icon.gameObject.SetActive(false);
						m_Item_Info.gameObject.SetActive(false);
						m_Hero_Info.gameObject.SetActive(true);

						m_Hero_Info.SetData(m_Hero, count);
					}


				}
				else
				{
					m_Sprite_Icon.spriteName = icon_name;
					m_Sprite_Icon.gameObject.SetActive(true);

					m_Item_Info.gameObject.SetActive(false);
					m_Hero_Info.gameObject.SetActive(false);
				}

			}
			else
			{
				m_Label_Title.text = string.Empty;
				m_Label_Message.text = string.Empty;
			}

			// The button and time labels are set even when the template lookup failed.
			m_Label_Button.text = LocalizationManager.Instance.GetTextValue(951, LanguageDefine.Type.Common, LanguageDefine.StringType.name);

			m_Label_Limit.text = m_MailInfo.GetTime();

			if (m_MailInfo.m_LimitState)
				m_Update = true;
			else
				m_Update = false;
		}
	}

	public void OnButton_Recv()
	{
		// Without a mail, the ad row goes to the ad flow and any other row only shows a message
		// box.
		if (m_MailInfo == null)
		{
			if(m_Is_Ads)
			{
				OnButton_ViewAds();
			}
			else
			{
				UI.OpenMessageBox(10000, 954, true, false);
			}

			return;
		}

		// Claims are ignored while the gacha result panel is visible or while a previous receive
		// is still flagged in progress.
		if (UI.IsVisiblePanel<UIPanel_Gacha_Result>())
		{
			return;
		}

		if(DataManager.Instance.m_RecvMailData.m_RecvMailState == true)
		{
			return;
		}

		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

		// The panel is given the claimed mail code through a callback, before the receive packet
		// is sent.
		UI.GetPanel<UIPanel_Mail>((panel) => 
		{
			if(panel != null)
			{
				panel.SetRecvMailCode(m_MailInfo.m_Code);
			}
			
		});

		WebPacketManager.Instance.Send_Packet_Mail_Recv(m_MailInfo.m_Id);
	}

	public void OnButton_ViewAds()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

		// The ad plays only after the cooldown has passed and an ads manager exists. Otherwise a
		// toast is shown, or nothing happens.
		if(DataManager.Instance.m_RecvUserData.CheckMail_AdsTime())
		{
			if(GameAdsManager.Get() != null)
			{
				GameAdsManager.Get().Play(GameAdsManager.MAILBOX, aur);
			}
		}
		else
		{
			UI.OpenToastNotice(21011);
		}
	}

	/// <summary>
	/// Static callback shared by all rows, so it captures no cell state. On success, or when the
	/// provider reports "No ads", the view-ad packet is sent with MAILBOX + 1. In the "No ads" case
	/// a message box is shown as well. Any other failure only shows a toast.
	/// </summary>
	private static GameAdsManager.AdsCallBack aur =
		delegate(bool how, string code)
		{
			if (how)
			{
				WebPacketManager.Instance.Send_Packet_ViewADS(GameAdsManager.MAILBOX + 1);
			}
			else
			{
				if(code.Equals("No ads"))
				{
					UI.OpenMessageBox(10000, 21000, true, false);
					WebPacketManager.Instance.Send_Packet_ViewADS(GameAdsManager.MAILBOX + 1);
				}
				else
				{
					UI.OpenToastNotice(21012);
				}
			}
		};

	/// <summary>
	/// Each branch adds the frame delta to currTime and refreshes the label once it reaches 1
	/// second; with a 0.016 s delta, that takes about 63 frames. The ad row stops ticking when the
	/// cooldown ends and shows the available text. A mail row stops when m_LimitState turns false
	/// and keeps its last time text.
	/// </summary>
	void Update()
	{
		if (m_Update)
		{
			if(m_Is_Ads)
			{
				if (!DataManager.Instance.m_RecvUserData.CheckMail_AdsTime())
				{
					currTime += Time.deltaTime;

					if (currTime >= 1f)
					{
						m_Label_Limit.text = DataManager.Instance.m_RecvUserData.GetMail_AdvTime_String();
						currTime = 0f;
					}
				}
				else
				{
					m_Update = false;

					m_Label_Limit.text = LocalizationManager.Instance.GetTextValue(21010, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
			}
			else
			{
				if(m_MailInfo != null)
				{
					if (m_MailInfo.m_LimitState)
					{
						currTime += Time.deltaTime;

						if (currTime >= 1f)
						{
							m_Label_Limit.text = m_MailInfo.GetTime();
							currTime = 0f;
						}
					}
					else
					{
						m_Update = false;
					}
				}
			}			
		}
	}
}
#region UIReuseScrollView cellData

/// <summary>
/// Data for one row. m_Index also serves as the IReuseCellData Index. Index 0 with ads set to true
/// selects the ad row in SetData.
/// </summary>
public class UIListItem_MailCellData : IReuseCellData
{
	public int m_Index;
	public RecvMailInfo m_MailInfo;
	public bool m_IsAds;

	public UIListItem_MailCellData(int index, RecvMailInfo info, bool ads = false)
	{
		m_Index = index;
		m_MailInfo = info;
		m_IsAds = ads;
    }
    public int Index {
        get { return m_Index; }
		set { m_Index = value; }
    }
}
#endregion

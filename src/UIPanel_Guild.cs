/*
 * Runs the guild screen as three tabs whose content depends on the user's guild ID. With ID 0 the
 * tabs are join and create; with a guild they are info, chat and, for grades 1 and 2 only,
 * settings. Each SetData_ helper turns on one set of content groups, then either sends a request
 * packet (join list, guild info, chat log) or fills a child view directly (create, settings).
 * RefreshSetting rebuilds the tab bar, shows a message for the guildState passed in and opens the
 * first tab. The other public Refresh methods pass updates on to the child views.
 */
using System;
using UnityEngine;


public class UIPanel_Guild : UI_Panel
{
	public UIMainUI_Topbar m_Top;
	/// <summary>
	/// Tab buttons and their highlight objects, indexed 0 to 2 in tab order.
	/// </summary>
	public GameObject[] m_Button_Tab;
	public GameObject[] m_Button_Tab_Select;
	public UILabel[] m_Label_Tab;
	public UILabel[] m_Label_Tab_Select;
	public GameObject m_Group_Join;
	public GameObject m_Group_GuildMake;
	public GameObject m_Group_Chat;
	/// <summary>
	/// Parent group that is active for both the info and settings views; m_Group_GuildInfo and
	/// m_Group_GuildSetting choose between them.
	/// </summary>
	public GameObject m_Group_Info;
	public GameObject m_Group_GuildInfo;
	public GameObject m_Group_GuildSetting;
	public UIGuild_Join m_Guild_Join;
	public UIGuild_Make m_Guild_Make;
	public UIGuild_Chat m_Guild_Chat;
	public UIGuild_Info m_Guild_Info;

	bool m_isInvalidateState = false;

	protected override void OnAwake()
	{
		UI.AddPanel(this);
		EnableFade(0.2f, 0f);
	}

	protected override void OnInvalidate()
	{
		m_isInvalidateState = true;
	}

	void OnEnable()
	{
		m_isInvalidateState = false;
		// RefreshSetting calls ResetSetting again itself; state 0 shows no message.
		ResetSetting();
		RefreshSetting(0);
	}

	/// <summary>
	/// Hides every tab button and highlight and blanks all labels, looping over each array's own
	/// length. If the PVP matching panel is visible, it is raised to this panel's depth + 1 so it
	/// stays on top.
	/// </summary>
	void ResetSetting()
	{
		if (m_Top != null)
		{
			m_Top.SetData(true);
		}

		for (int k = 0; k < m_Button_Tab.Length; k++)
		{
			m_Button_Tab[k].SetActive(false);
		}

		for (int k = 0; k < m_Button_Tab_Select.Length; k++)
		{
			m_Button_Tab_Select[k].SetActive(false);
		}

		for (int k = 0; k < m_Label_Tab.Length; k++)
		{
			m_Label_Tab[k].text = string.Empty;
		}

		for (int k = 0; k < m_Label_Tab_Select.Length; k++)
		{
			m_Label_Tab_Select[k].text = string.Empty;
		}

		UI.GetPanel<UIPanel_PVPBattleMatching>((panel) =>
		{
			if (panel != null)
			{
				if (panel.IsVisible())
				{
					panel.SetPanelChange_Main(GetComponent<UIPanel>().depth + 1);
					panel.SetMove_In(false);
				}
			}
		});
	}

	/// <summary>
	/// guildState selects a message. With no guild: 1 and 2 format the passed guildName, 3 and 5
	/// use the stored guild name, 4 shows fixed text 2622, and other values show nothing. With a
	/// guild, only 5 shows a message.
	/// </summary>
	public void RefreshSetting(int guildState = 0, string guildName = "")
	{
		if (m_Top != null)
		{
			m_Top.SetData(false);
		}

		ResetSetting();
		m_Button_Tab[0].SetActive(true);
		m_Button_Tab[1].SetActive(true);

		if (DataManager.Instance.m_RecvUserData.m_Guild_ID == 0)
		{
			if (guildState == 1)
			{
				string text = string.Format(LocalizationManager.Instance.GetTextValue(2601), guildName);
				UI.OpenMessageBox(10000, text);
			}
			else if (guildState == 2)
			{
				string text = string.Format(LocalizationManager.Instance.GetTextValue(2602), guildName);
				UI.OpenMessageBox(10000, text);
			}
			else if (guildState == 3)
			{
				string text = string.Format(LocalizationManager.Instance.GetTextValue(2626), DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_GuildName);
				UI.OpenMessageBox(10000, text);
			}
			else if (guildState == 4)
			{
				UI.OpenMessageBox(10000, 2622);
			}
			else if (guildState == 5)
			{
				string text = string.Format(LocalizationManager.Instance.GetTextValue(2643), DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_GuildName);
				UI.OpenMessageBox(10000, text);
			}
		}
		else
		{
			if (guildState == 5)
			{
				string text = string.Format(LocalizationManager.Instance.GetTextValue(2643), DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_GuildName);
				UI.OpenMessageBox(10000, text);
			}
		}

		// ResetSetting already hid the third tab, so members with grades other than 1 and 2 keep
		// it hidden.
		if (DataManager.Instance.m_RecvUserData.m_Guild_ID != 0)
		{
			if (DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_Guild_Grade == 1 ||
				DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_Guild_Grade == 2)
			{
				m_Button_Tab[2].SetActive(true);
			}
		}
		else
		{
			m_Button_Tab[2].SetActive(false);
		}
		
		// Highlights the first tab, matching the content opened at the end of this method.
		for (int k = 0; k < m_Button_Tab_Select.Length; k++)
		{
			if (k == 0)
			{
				m_Button_Tab_Select[k].SetActive(true);
			}
			else
			{
				m_Button_Tab_Select[k].SetActive(false);
			}
		}

		// Label sets differ by membership; without a guild, the third label is blank because that
		// tab is hidden.
		if (DataManager.Instance.m_RecvUserData.m_Guild_ID == 0)
		{
			m_Label_Tab[0].text = LocalizationManager.Instance.GetTextValue(2603, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			m_Label_Tab[1].text = LocalizationManager.Instance.GetTextValue(2604, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			m_Label_Tab[2].text = string.Empty;

			m_Label_Tab_Select[0].text = LocalizationManager.Instance.GetTextValue(2603, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			m_Label_Tab_Select[1].text = LocalizationManager.Instance.GetTextValue(2604, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			m_Label_Tab_Select[2].text = string.Empty;

			SetData_Join();
		}
		else
		{
			m_Label_Tab[0].text = LocalizationManager.Instance.GetTextValue(2644, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			m_Label_Tab[1].text = LocalizationManager.Instance.GetTextValue(2645, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			m_Label_Tab[2].text = LocalizationManager.Instance.GetTextValue(2663, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			
			m_Label_Tab_Select[0].text = LocalizationManager.Instance.GetTextValue(2644, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			m_Label_Tab_Select[1].text = LocalizationManager.Instance.GetTextValue(2645, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			m_Label_Tab_Select[2].text = LocalizationManager.Instance.GetTextValue(2663, LanguageDefine.Type.Common, LanguageDefine.StringType.name);

			SetData_Info();
		}
	}

	public void RefreshJoinList(bool search = false)
	{
		m_Guild_Join.RefreshData(search);
	}

	/// <summary>
	/// Lays out the info view the same way as SetData_Info, but sends no Guild_Get packet. It skips
	/// ResetSetting, then fills the view from the data already held through
	/// m_Guild_Info.SetData_Info.
	/// </summary>
	public void RefreshGuildInfo()
	{
		if (m_Top != null)
		{
			m_Top.SetData(false);
		}

		m_Group_Join.SetActive(false);
		m_Group_GuildMake.SetActive(false);
		m_Group_Chat.SetActive(false);
		m_Group_Info.SetActive(true);
		m_Group_GuildInfo.SetActive(true);
		m_Group_GuildSetting.SetActive(false);

		m_Button_Tab[0].SetActive(true);
		m_Button_Tab[1].SetActive(true);
		// Hidden first, then shown again only for guild grade 1 or 2.
		m_Button_Tab[2].SetActive(false);

		if (DataManager.Instance.m_RecvUserData.m_Guild_ID != 0)
		{
			if (DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_Guild_Grade == 1 ||
			DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_Guild_Grade == 2)
			{
				m_Button_Tab[2].SetActive(true);
			}
		}

		for (int k = 0; k < m_Button_Tab_Select.Length; k++)
		{
			if (k == 0)
			{
				m_Button_Tab_Select[k].SetActive(true);
			}
			else
			{
				m_Button_Tab_Select[k].SetActive(false);
			}
		}

		m_Label_Tab[0].text = LocalizationManager.Instance.GetTextValue(2644, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
		m_Label_Tab[1].text = LocalizationManager.Instance.GetTextValue(2645, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
		m_Label_Tab[2].text = LocalizationManager.Instance.GetTextValue(2663, LanguageDefine.Type.Common, LanguageDefine.StringType.name);

		m_Label_Tab_Select[0].text = LocalizationManager.Instance.GetTextValue(2644, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
		m_Label_Tab_Select[1].text = LocalizationManager.Instance.GetTextValue(2645, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
		m_Label_Tab_Select[2].text = LocalizationManager.Instance.GetTextValue(2663, LanguageDefine.Type.Common, LanguageDefine.StringType.name);

		m_Guild_Info.SetData_Info();
	}

	public void RefreshGuileMemberList()
	{
		m_Guild_Info.RefreshGuildMember();
	}

	public void RefreshGuildChat()
	{		
		m_Guild_Chat.SetData();
	}

	public void RefreshJoinRequestList()
	{
		m_Guild_Info.RefreshJoinRequest();
	}

	public void RefershGuildSetting_Master()
	{
		m_Guild_Info.RefreshData_Master();		
	}

	void SetData_Join()
	{
		m_Group_Join.SetActive(true);
		m_Group_GuildMake.SetActive(false);
		m_Group_Chat.SetActive(false);
		m_Group_Info.SetActive(false);
		m_Group_GuildInfo.SetActive(false);
		m_Group_GuildSetting.SetActive(false);

		// The join list content is requested from the server.
		WebPacketManager.Instance.Send_Packet_Guild_Plaza();	
	}

	void SetData_Make()
	{
		m_Group_Join.SetActive(false);
		m_Group_GuildMake.SetActive(true);
		m_Group_Chat.SetActive(false);
		m_Group_Info.SetActive(false);
		m_Group_GuildInfo.SetActive(false);
		m_Group_GuildSetting.SetActive(false);

		m_Guild_Make.SetData();
	}

	void SetData_Chat()
	{
		m_Group_Join.SetActive(false);
		m_Group_GuildMake.SetActive(false);
		m_Group_Chat.SetActive(true);
		m_Group_Info.SetActive(false);
		m_Group_GuildInfo.SetActive(false);
		m_Group_GuildSetting.SetActive(false);

		// Requests the chat log for the user's current guild ID.
		WebPacketManager.Instance.Send_Packet_Guild_Log(DataManager.Instance.m_RecvUserData.m_Guild_ID, string.Empty);
	}

	void SetData_Info()
	{
		m_Group_Join.SetActive(false);
		m_Group_GuildMake.SetActive(false);
		m_Group_Chat.SetActive(false);
		m_Group_Info.SetActive(true);
		m_Group_GuildInfo.SetActive(true);
		m_Group_GuildSetting.SetActive(false);

		// Guild info is requested from the server.
		WebPacketManager.Instance.Send_Packet_Guild_Get();	
	}

	void SetData_Setting()
	{
		m_Group_Join.SetActive(false);
		m_Group_GuildMake.SetActive(false);
		m_Group_Chat.SetActive(false);
		m_Group_Info.SetActive(true);
		m_Group_GuildInfo.SetActive(false);
		// Settings reuse m_Group_Info as the parent while the guild info part stays hidden.
		m_Group_GuildSetting.SetActive(true);

		m_Guild_Info.SetData_Master();		
	}

	/// <summary>
	/// Sends the chosen icon to whichever icon view is active, checking create first; if neither is
	/// active, the icon is ignored.
	/// </summary>
	public void RefreshData(int icon)
	{
		if (m_Group_GuildMake.activeSelf == true)
		{
			m_Guild_Make.RefreshGuildIcon(icon);
		}
		else if (m_Group_GuildSetting.activeSelf == true)
		{
			m_Guild_Info.RefreshData_Master(icon);
		}		
	}

	public bool GetViewGuild_Make()
	{
		if (m_Group_GuildMake.activeSelf == true)
			return true;
		return false;
	}

	/// <summary>
	/// Create view gives its own selection, settings gives the guild's current icon, and otherwise
	/// the result falls back to 1.
	/// </summary>
	public int GetSelectGuildIconIndex()
	{
		if (m_Group_GuildMake.activeSelf == true)
		{
			return m_Guild_Make.GetSelectGuildIconIndex();
		}
		else if (m_Group_GuildSetting.activeSelf == true)
		{
			return DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_GuildIcon;
		}

		return 1;
	}

	public void OnButton_Tab_1()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

		for (int k = 0; k < m_Button_Tab_Select.Length; k++)
		{
			if (k == 0)
			{
				m_Button_Tab_Select[k].SetActive(true);
			}
			else
			{
				m_Button_Tab_Select[k].SetActive(false);
			}
		}

		// Tab 1 opens join without a guild and info with one.
		if (DataManager.Instance.m_RecvUserData.m_Guild_ID == 0)
		{
			SetData_Join();
		}
		else
		{
			SetData_Info();
		}
	}

	public void OnButton_Tab_2()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

		for (int k = 0; k < m_Button_Tab_Select.Length; k++)
		{
			if (k == 1)
			{
				m_Button_Tab_Select[k].SetActive(true);
			}
			else
			{
				m_Button_Tab_Select[k].SetActive(false);
			}
		}

		// Tab 2 opens create without a guild and chat with one.
		if (DataManager.Instance.m_RecvUserData.m_Guild_ID == 0)
		{
			SetData_Make();
		}
		else
		{
			SetData_Chat();
		}
	}

	public void OnButton_Tab_3()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

		// Other grades return before the highlight moves, so the current tab and its content stay
		// as they are.
		if (DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_Guild_Grade != 1 &&
			DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_Guild_Grade != 2)
			return;

		for (int k = 0; k < m_Button_Tab_Select.Length; k++)
		{
			if (k == 2)
			{
				m_Button_Tab_Select[k].SetActive(true);
			}
			else
			{
				m_Button_Tab_Select[k].SetActive(false);
			}
		}

		SetData_Setting();
	}

	public void OnButton_Help()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

		// Opens the percent panel and shows help entry 9150014 in it.
		UI.SetVisiblePanel<UIPanel_Percent>(true, (panel) =>
		{
			if (panel != null)
			{
				panel.ViewHelp(9150014);
			}
		});
	}

	public override void OnButtonClose()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Cancel);
		// This panel hides itself only inside the callback, and only when the main panel is
		// non-null; otherwise it stays visible.
		UI.SetVisiblePanel<UIPanel_MainUI>(true, (panel) =>
		{
			if (panel != null)
			{
				SetVisible(false);
			}
		});
	}
}

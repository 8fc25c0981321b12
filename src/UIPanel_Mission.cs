/*
 * Shows daily, season and achievement missions in one reusable grid, with one of three tab groups
 * active at a time. Enabling the panel clears it and invalidates it, and an invalidation while
 * visible sends a mission info request. Recv_Mission_Info then shows the grid, selects the daily
 * tab and fills the list and badge counts. Which tab group is active serves as the current-tab
 * state, read by RefreshList, OnUpdate and the tab buttons. A reward request keeps the chosen
 * mission in m_Select_Info until ReceiveMissionComplete rebuilds the current list and badges.
 */
using UnityEngine;
using UnityEngine.Events;

public class UIPanel_Mission : UI_Panel
{
	public UIReuseGrid m_Grid_Mission;
	public UIPanel		m_ScrollView;
	public UIMainUI_Topbar m_TopBar;

	/// <summary>
	/// Exactly one of these is active after a tab is chosen, and its activeSelf is the only record
	/// of the selected tab.
	/// </summary>
	public GameObject	m_Group_Daily_On;
	public GameObject	m_Group_Season_On;
	public GameObject	m_Group_Achievement_On;

	public GameObject	m_Group_Time;
	public UILabel		m_Label_Time;

	public UILabel		m_Label_Daily_Notice;
	public UILabel		m_Label_Season_Notice;
	public UILabel		m_Label_Achievement_Notice;

	public GameObject	m_Group_Daily_New;
	public GameObject	m_Group_Season_New;
	public GameObject	m_Group_Achievement_New;

	RecvMissionInfo		m_Select_Info;

	bool				m_isInvalidateState = false;

	protected override void OnAwake()
	{
		UI.AddPanel(this);
		EnableFade(0.2f, 0f);
	}

	/// <summary>
	/// Only sets the flag when hidden; the info request goes out only if the panel is visible.
	/// </summary>
	protected override void OnInvalidate()
	{
		m_isInvalidateState = true;

		if(IsVisible() == true)
			RefreshSetting();
	}

	/// <summary>
	/// ResetSetting hides the grid first, so every SetList_ call returns early until
	/// Recv_Mission_Info shows it again.
	/// </summary>
	void OnEnable()
	{
		ResetSetting();

		m_isInvalidateState = false;
		Invalidate();
	}

	void ResetSetting()
	{
		if (m_TopBar != null)
			m_TopBar.SetData(true);

		m_Grid_Mission.ClearItem(true);
		m_Grid_Mission.gameObject.SetActive(false);

		m_Group_Daily_On.SetActive(false);
		m_Group_Season_On.SetActive(false);
		m_Group_Achievement_On.SetActive(false);
	}

	void RefreshSetting()
	{
		WebPacketManager.Instance.Send_Packet_Mission_Info();

		// A visible matching panel is moved to one depth above this panel so it stays drawn on
		// top.
		UI.GetPanel<UIPanel_PVPBattleMatching>((panel) =>
		{
			if (panel != null && panel.IsVisible())
			{
				panel.SetPanelChange_Main(GetComponent<UIPanel>().depth + 1);
				panel.SetMove_In(false);
			}
		});
	}

	public void ChangeText(int type)
	{
		string textA = string.Empty;

		if (type.Equals(1))
			textA = LocalizationManager.Instance.GetTextValue(755);
		else if (type.Equals(2))
			textA = LocalizationManager.Instance.GetTextValue(756);
		else if (type.Equals(3))
			textA = LocalizationManager.Instance.GetTextValue(757);
		else if (type.Equals(4))
			textA = LocalizationManager.Instance.GetTextValue(758);
	}

	/// <summary>
	/// Rebuilds the list for the active tab; after ResetSetting no tab group is active, so it does
	/// nothing.
	/// </summary>
	public void RefreshList()
	{
		if (m_Group_Daily_On.activeSelf == true)
			SetList_Daily();
		else if (m_Group_Season_On.activeSelf == true)
			SetList_Season();
		else if (m_Group_Achievement_On.activeSelf == true)
			SetList_Achievement();
	}

	public void Recv_Mission_Info()
	{
		if (m_TopBar != null)
			m_TopBar.SetData(false);

		m_Grid_Mission.gameObject.SetActive(true);
		m_Group_Time.SetActive(true);

		m_Group_Daily_On.SetActive(true);
		m_Group_Season_On.SetActive(false);
		m_Group_Achievement_On.SetActive(false);

		SetList_Daily();
		SetNotice();
	}

	/// <summary>
	/// Each loop only counts, so each total equals the Count of its completed list.
	/// </summary>
	void SetNotice()
	{
		int daily = 0;
		int season = 0;
		int achievement = 0;

		for (int i = 0; i < DataManager.Instance.m_RecvMissionData.m_Daily_Mission_Complete.Count; i++)
			daily++;

		for (int i = 0; i < DataManager.Instance.m_RecvMissionData.m_Season_Mission_Complete.Count; i++)
			season++;

		for (int i = 0; i < DataManager.Instance.m_RecvMissionData.m_Achievement_Mission_Complete.Count; i++)
			achievement++;

		// A zero count hides the badge, but its text is still set to "0".
		if(daily <= 0)
		{
			m_Label_Daily_Notice.gameObject.SetActive(false);
			m_Label_Daily_Notice.text = daily.ToString();
		}
		else
		{
			m_Label_Daily_Notice.gameObject.SetActive(true);
			m_Label_Daily_Notice.text = daily.ToString();
		}

		if(season <= 0)
		{
			m_Label_Season_Notice.gameObject.SetActive(false);
			m_Label_Season_Notice.text = season.ToString();
		}
		else
		{
			m_Label_Season_Notice.gameObject.SetActive(true);
			m_Label_Season_Notice.text = season.ToString();
		}

		if(achievement <= 0)
		{
			m_Label_Achievement_Notice.gameObject.SetActive(false);
			m_Label_Achievement_Notice.text = achievement.ToString();
		}
		else
		{
			m_Label_Achievement_Notice.gameObject.SetActive(true);
			m_Label_Achievement_Notice.text = achievement.ToString();
		}
	}

	/// <summary>
	/// Zeroing the spring's strength before moving stops an active SpringPanel from pulling the
	/// view away from the reset position.
	/// </summary>
	public void ResetPos()
	{
		if (m_ScrollView == null)
			return;

		SpringPanel spring = m_ScrollView.GetComponent<SpringPanel>();
		if (spring != null)
			spring.strength = 0f;

		m_ScrollView.transform.localPosition = new Vector3(0,0,0);
		m_ScrollView.clipOffset = new Vector2(0,0);
	}

	void SetList_Daily()
	{
		// An inactive grid means no mission info has been shown since the last reset, so the list
		// is left empty.
		if (m_Grid_Mission.gameObject.activeSelf == false)
			return;

		ResetPos();
		m_Group_Time.SetActive(true);

		m_Label_Time.text = DataManager.Instance.m_RecvUserData.GetMissionDailyEndTime();

		m_Grid_Mission.ClearItem(false);

		// The daily list starts with an extra cell at index 0 with no mission info, so daily
		// missions use i + 1.
		UIListItem_MissionCellData cellData_00 = new UIListItem_MissionCellData(0, null, true);
		m_Grid_Mission.AddItem(cellData_00);

		for (int i = 0; i < DataManager.Instance.m_RecvMissionData.m_List_Daily.Count; i++)
		{
			RecvMissionInfo info = DataManager.Instance.m_RecvMissionData.m_List_Daily[i];

			// Closed missions are skipped but keep their source index, so a daily list of three
			// with the second one closed yields cells 0, 1 and 3.
			if (info.m_bOpen == true)
			{
				UIListItem_MissionCellData cellData = new UIListItem_MissionCellData(i + 1, info);
				m_Grid_Mission.AddItem(cellData);
			}
		}

		m_Grid_Mission.UpdateAllCellData();
	}

	void SetList_Season()
	{
		if (m_Grid_Mission.gameObject.activeSelf == false)
			return;

		ResetPos();
		m_Group_Time.SetActive(true);

		m_Label_Time.text = DataManager.Instance.m_RecvUserData.GetSeasonEndTime();

		m_Grid_Mission.ClearItem(false);

		for (int i = 0; i < DataManager.Instance.m_RecvMissionData.m_List_Season.Count; i++)
		{
			RecvMissionInfo info = DataManager.Instance.m_RecvMissionData.m_List_Season[i];

			if (info.m_bOpen == true)
			{
				// Season and achievement lists have no extra first cell, so the source index is
				// used as is.
				UIListItem_MissionCellData cellData = new UIListItem_MissionCellData(i, info);
				m_Grid_Mission.AddItem(cellData);
			}
		}

		m_Grid_Mission.UpdateAllCellData();
	}

	void SetList_Achievement()
	{
		if (m_Grid_Mission.gameObject.activeSelf == false)
			return;

		ResetPos();
		// Achievements show no end time, so the timer group is hidden.
		m_Group_Time.SetActive(false);

		m_Grid_Mission.ClearItem(false);

		for (int i = 0; i < DataManager.Instance.m_RecvMissionData.m_List_Achievement.Count; i++)
		{
			RecvMissionInfo info = DataManager.Instance.m_RecvMissionData.m_List_Achievement[i];

			if (info.m_bOpen == true)
			{
				UIListItem_MissionCellData cellData = new UIListItem_MissionCellData(i, info);
				m_Grid_Mission.AddItem(cellData);
			}
		}

		m_Grid_Mission.UpdateAllCellData();
	}

	/// <summary>
	/// info must be non-null, since its type and code are read at once; the code is cast to int for
	/// the request.
	/// </summary>
	public void RequestMissionComplete(RecvMissionInfo info)
	{
		m_Select_Info = info;

		WebPacketManager.Instance.Send_Packet_Mission_Reward(m_Select_Info.m_nType, (int)m_Select_Info.m_nCode);
	}

	/// <summary>
	/// The list is rebuilt before the selection is cleared, then the badge counts are recounted.
	/// </summary>
	public void ReceiveMissionComplete()
	{
		if (m_TopBar != null)
			m_TopBar.SetData(false);

		RefreshList();

		m_Select_Info = null;
		SetNotice();
	}

	/// <summary>
	/// The sound always plays, but the list is rebuilt only when switching from another tab;
	/// tapping the active tab does nothing more.
	/// </summary>
	public void OnButton_Daily()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

		if (m_Group_Daily_On.activeSelf == false)
		{
			m_Group_Daily_On.SetActive(true);
			m_Group_Season_On.SetActive(false);
			m_Group_Achievement_On.SetActive(false);

			SetList_Daily();
		}
	}

	public void OnButton_Season()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

		if (m_Group_Season_On.activeSelf == false)
		{
			m_Group_Daily_On.SetActive(false);
			m_Group_Season_On.SetActive(true);
			m_Group_Achievement_On.SetActive(false);

			SetList_Season();
		}
	}

	public void OnButton_Achievement()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

		if (m_Group_Achievement_On.activeSelf == false)
		{
			m_Group_Daily_On.SetActive(false);
			m_Group_Season_On.SetActive(false);
			m_Group_Achievement_On.SetActive(true);

			SetList_Achievement();
		}
	}

	public override void OnButtonClose()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Cancel);

		// This panel hides only if the callback gets a main UI panel; with null it stays visible.
		UI.SetVisiblePanel<UIPanel_MainUI>(true, (panel) =>
		{
			if (panel != null)
				SetVisible(false);
		});
	}

	public void OnButton_Help()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

		UI.SetVisiblePanel<UIPanel_Percent>(true, (panel) =>
		{
			if (panel != null)
				panel.ViewHelp(9150009);
		});
	}

	/// <summary>
	/// Seconds since the timer label was last refreshed.
	/// </summary>
	float	currTime = 0f;
	bool	m_Update;

	protected override void OnUpdate()
	{
		// With the achievement tab active, currTime stops growing and keeps its value until a
		// timed tab is chosen again.
		if (m_Group_Daily_On.activeSelf == true || m_Group_Season_On.activeSelf == true)
		{
			currTime += Time.deltaTime;

			// At 60 frames per second the label updates about every 60 frames; resetting to zero
			// drops the extra fraction, so each interval is slightly over one second.
			if (currTime >= 1f)
			{
				if (m_Group_Daily_On.activeSelf == true)
					m_Label_Time.text = DataManager.Instance.m_RecvUserData.GetMissionDailyEndTime();
				else if (m_Group_Season_On.activeSelf == true)
					m_Label_Time.text = DataManager.Instance.m_RecvUserData.GetSeasonEndTime();

				currTime = 0f;
			}
		}
	}
}

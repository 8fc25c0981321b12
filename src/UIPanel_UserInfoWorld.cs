/*
 * One picker panel serves two modes, nation flags and guild marks, and SetData_Nation or
 * SetData_GuildMark picks the mode by turning on its group. Both modes store the selection in
 * m_Select_ItemCode and build their grid with one cell per choice. Select_Nation and
 * Select_GuildMark change the selection and rebuild the grid without moving the scroll position.
 * OnButton_Select looks at which group is active: it closes the panel when nothing changed, and
 * otherwise sends the new value or passes it back to the guild panel.
 */
using UnityEngine;
using UnityEngine.Events;

public class UIPanel_UserInfoWorld : UI_Panel
{
	public UIReuseGrid m_Grid_List_Nation;
	public UIPanel m_ScrollView_Nation;

	public UIReuseGrid m_Grid_List_GuildMark;
	public UIPanel m_ScrollView_GuildMark;

	public UILabel m_Label_Title;
	public GameObject m_Group_Nation;
	public GameObject m_Group_GuildMark;

	// 트윈
    public TweenScale               m_TweenScale_BG;


	/// <summary>
	/// Holds a nation code in nation mode and a mark number from 1 to 10 in guild mode. Because
	/// both modes share it, the mode must be entered through its SetData_ method.
	/// </summary>
	private int						m_Select_ItemCode;
	private bool m_isInvalidateState;

	protected override void OnAwake()
	{
		UI.AddPanel(this);
		EnableFade(0.2f, 0f);
	}

	void OnEnable()
	{
		m_isInvalidateState = false;
		Invalidate();
		StartAnimation();
	}

    public void StartAnimation()
    {
        m_TweenScale_BG.enabled = true;
        m_TweenScale_BG.ResetToBeginning();
        m_TweenScale_BG.Play();
    }

	protected override void OnInvalidate()
	{
		m_isInvalidateState = true;
		RefreshSetting();
	}

	private void RefreshSetting()
	{

	}

	public void SetData_Nation()
	{
		m_Label_Title.text = LocalizationManager.Instance.GetTextValue(863);
		m_Group_Nation.SetActive(true);
		m_Group_GuildMark.SetActive(false);

		m_Select_ItemCode = DataManager.Instance.m_RecvUserData.m_nIconNation;
		// Values below 100 fall back to 9210000, the code of the first list entry (i = 0).
		if (m_Select_ItemCode < 100)
		{
			m_Select_ItemCode = 9210000;
		}

		SetList_Nation(true); 
	}

	public void SetData_GuildMark()
	{
		m_Label_Title.text = LocalizationManager.Instance.GetTextValue(2664);
		m_Group_Nation.SetActive(false);
		m_Group_GuildMark.SetActive(true);

		m_Select_ItemCode = UI.GetPanel<UIPanel_Guild>().GetSelectGuildIconIndex();
		// Values that are not positive fall back to mark 1, the first cell.
		if(m_Select_ItemCode <= 0)
        {
			m_Select_ItemCode = 1;
        }

		SetList_GuildMark(true);
	}

	/// <summary>
	/// Sets spring strength to 0 and snaps each scroll view to its origin with no clip offset. If
	/// the nation view is null, the method returns before the guild view is reset.
	/// </summary>
	public void ResetPos()
	{
		if (m_ScrollView_Nation == null)
		{
			return;
		}

		SpringPanel sp = m_ScrollView_Nation.GetComponent<SpringPanel>();
		if (sp != null)
		{
			sp.strength = 0;
		}

		m_ScrollView_Nation.transform.localPosition = new Vector3(0f, 0f, 0f);
		m_ScrollView_Nation.clipOffset = new Vector2(0f, 0f);

		if (m_ScrollView_GuildMark == null)
		{
			return;
		}

		SpringPanel sp2 = m_ScrollView_GuildMark.GetComponent<SpringPanel>();
		if (sp2 != null)
		{
			sp2.strength = 0;
		}

		m_ScrollView_GuildMark.transform.localPosition = new Vector3(0f, 0f, 0f);
		m_ScrollView_GuildMark.clipOffset = new Vector2(0f, 0f);
	}

	private void SetList_Nation(bool reset)
	{
		if (reset)
		{
			ResetPos();
		}
		m_Grid_List_Nation.ClearItem(reset);


		
		// Each row in the country table gets one cell, coded 9210000 + i; three rows give 9210000
		// to 9210002. At most one cell matches the selection.
		for (int i = 0; i < TableManager.Get().m_CountyInfoTable.dataMap.Count; i++)
		{
			int nationCode = 9210000 + i;

			bool bSelect = false;
			if (m_Select_ItemCode.Equals(nationCode))
			{
				bSelect = true;
			}

			UIListItem_WorldCellData data = new UIListItem_WorldCellData(i, nationCode, bSelect);
			m_Grid_List_Nation.AddItem(data, false);
		}

		m_Grid_List_Nation.UpdateAllCellData();
	}

	private void SetList_GuildMark(bool reset)
	{
		if (reset)
		{
			ResetPos();
		}
		m_Grid_List_GuildMark.ClearItem(reset);


		// The guild mark list is a fixed ten cells, with cell i showing mark i + 1.
		for (int i = 0; i < 10; i++)
		{
			bool bSelect = false;
			if (m_Select_ItemCode.Equals(i + 1))
			{
				bSelect = true;
			}

			UIListItem_GuildMarkCellData data = new UIListItem_GuildMarkCellData(i, i + 1, bSelect);
			m_Grid_List_GuildMark.AddItem(data, false);
		}

		m_Grid_List_GuildMark.UpdateAllCellData();
	}

	public void Select_Nation(int code)
	{
		m_Select_ItemCode = code;
		// With reset false the grid is rebuilt in place, so the player's scroll position stays.
		SetList_Nation(false);
	}

	public void Select_GuildMark(int code)
	{
		m_Select_ItemCode = code;
		SetList_GuildMark(false);
	}

	public void OnButton_Select()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);

		if (m_Group_Nation.activeSelf)
		{
			if (DataManager.Instance.m_RecvUserData.m_nIconNation.Equals(m_Select_ItemCode))
			{
				SetVisible(false);
			}
			else
			{
				int nIconNum = DataManager.Instance.m_RecvUserData.m_nIconNumber;
				// The current picture number is sent with the new nation, so only the nation
				// changes.
				WebPacketManager.Instance.Send_Packet_SaveUserPic(nIconNum, m_Select_ItemCode);
			}
		}
		else if(m_Group_GuildMark.activeSelf)
		{
			if (DataManager.Instance.m_RecvGuildData.m_GuildInfo.m_GuildIcon.Equals(m_Select_ItemCode))
			{
				SetVisible(false);
			}
			else
			{
                // 길드창에서 셋팅 조절 후 갱신
                if (UI.GetPanel<UIPanel_Guild>().GetViewGuild_Make())
                {
					// While the guild panel is in its creation view, the chosen mark is handed
					// back to it locally and nothing is sent. Otherwise a change-icon packet is
					// sent and the panel stays open.
					UI.GetPanel<UIPanel_Guild>().RefreshData(m_Select_ItemCode);
					SetVisible(false);
				}
                else
                {
					WebPacketManager.Instance.Send_Packet_Guild_Master_ChangeIcon(m_Select_ItemCode);
				}
			}
		}
	}
}

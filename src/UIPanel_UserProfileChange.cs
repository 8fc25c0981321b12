/*
 * Lists every profile picture from the profile table and lets the player pick one. Each OnEnable
 * clears the grid and invalidates the panel. RefreshSetting then selects the user's current
 * picture and rebuilds the list with the scroll reset. SelectProfile moves the highlight in place,
 * and OnButton_Select either closes the panel when nothing changed or sends the new picture.
 */
using UnityEngine;
using UnityEngine.Events;

public class UIPanel_UserProfileChange : UI_Panel
{
	public UIReuseGrid m_Grid_List;
	public UIPanel m_ScrollView;

	// 트윈
    public TweenScale               m_TweenScale_BG;

	private int						m_Select_Profile;
	private bool					m_isInvalidateState;

	protected override void OnAwake()
	{
		UI.AddPanel(this);
		EnableFade(0.2f, 0f);
	}

	void OnEnable()
	{
		m_Grid_List.ClearItem(true);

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
		m_Select_Profile = DataManager.Instance.m_RecvUserData.m_nIconNumber;
		// Values below 100 fall back to 9200000, the first code in the list.
		if (m_Select_Profile < 100)
		{
			m_Select_Profile = 9200000;
		}
		SetList(true); 
	}

	public void ResetPos()
	{
		if (m_ScrollView == null)
		{
			return;
		}

		SpringPanel sp = m_ScrollView.GetComponent<SpringPanel>();
		if (sp != null)
		{
			sp.strength = 0;
		}

		m_ScrollView.transform.localPosition = new Vector3(0f, 0f, 0f);
		m_ScrollView.clipOffset = new Vector2(0f, 0f);
	}

	private void SetList(bool reset)
	{
		if (reset)
		{
			ResetPos();
		}
		m_Grid_List.ClearItem(reset);


		
		// One cell for each table row, coded 9200000 + i and highlighted when it matches
		// m_Select_Profile.
		for (int i = 0; i < TableManager.Get().m_ProfileInfoTable.dataMap.Count; i++)
		{
			int profileCode = 9200000 + i;

			bool bSelect = false;
			if (m_Select_Profile.Equals(profileCode))
			{
				bSelect = true;
			}

			UIListItem_ProfileCellData data = new UIListItem_ProfileCellData(i, profileCode, bSelect);
			m_Grid_List.AddItem(data, false);
		}

		m_Grid_List.UpdateAllCellData();
	}

	public void SelectProfile(int code)
	{
		m_Select_Profile = code;
		SetList(false);
	}

	public void OnButton_Select()
	{
		if (DataManager.Instance.m_RecvUserData.m_nIconNumber.Equals(m_Select_Profile))
		{
			SetVisible(false);
		}
		else
		{
			int nIconNat = DataManager.Instance.m_RecvUserData.m_nIconNation;
			// The current nation is sent back unchanged alongside the new picture.
			WebPacketManager.Instance.Send_Packet_SaveUserPic(m_Select_Profile, nIconNat);
		}
	}
}

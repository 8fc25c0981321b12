/*
 * Shows one crest in a list with its icon and selection marker, and opens a crest tooltip on a tap
 * or a long press. UpdateData stores the cell data and index, then SetData sets the icon and
 * CheckState sets the markers. For the long press, OnButton_Press, Update and OnButton_Release
 * share isPressed and timer.
 */
using UnityEngine;

public class UIListItem_Crest : UIReuseScrollViewCell
{	
	public GameObject m_Group_Use;
	public GameObject m_Group_Select;

	public UISprite m_Sprite_Icon;

	public UILabel m_Label_Name;

	private UIListItem_CrestCellData m_CellData;
	public int m_ItemIndex = -1;
	bool isPressed = false;
	float timer = 0f;

	public override void UpdateData(IReuseCellData CellData)
	{
		UIListItem_CrestCellData data = CellData as UIListItem_CrestCellData;
		if (data == null)
			return;

		m_CellData = data;
		m_ItemIndex = m_CellData.m_Index;
		SetData();
		CheckState();
	}

	private void SetData()
	{
		string sCrestCode = m_CellData.m_CrestInfo.m_nCode.ToString();

		m_Sprite_Icon.spriteName = CommonDefine.UI.Crest_IconName(sCrestCode);	//유물 아이콘
	}

	private void CheckState()
	{
		// The use marker is always hidden, and the select marker follows m_Select.
		m_Group_Use.SetActive(false);

		if (m_CellData.m_Select)
		{
			m_Group_Select.SetActive(true);
		}
		else
		{
			m_Group_Select.SetActive(false);
		}

		int nDeckIndex = 0;
		// Both panel callbacks write nDeckIndex. If both panels are found, the last callback to
		// run sets it, and 0 stays when neither is found.
		UI.GetPanel<UIPanel_DeckMode>(panel =>
		{
			if (panel != null)
			{
				nDeckIndex = panel.GetViewDeckIndex();
			}
		});
		UI.GetPanel<UIPanel_DeckMode_AI>(panel =>
		{
			if (panel != null)
			{
				nDeckIndex = panel.GetViewDeckIndex();
			}
		});

		RecvDeckInfo deckInfo = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(nDeckIndex);
	}

	public void OnButton_InsertCrest()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
		UI.GetPanel<UIPanel_DeckMode>(panel =>
		{
			if (panel != null)
			{
				panel.SetDeckEdit_SlotInsert_Crest(m_CellData.m_CrestInfo);
			}
		});
	}

	public void OnButton_Click()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
		// The tooltip is filled first, and then the deck panel, if it exists, is given the crest
		// code.
		UI.SetVisiblePanel<UIPanel_Tooltip_Crest>(true, uiPanel =>
		{
			if (uiPanel != null)
			{
				uiPanel.SetData(m_CellData.m_CrestInfo, true);
			}
			UI.GetPanel<UIPanel_DeckMode>(panel =>
			{
				if (panel != null)
				{
					panel.SetData_Crest(m_CellData.m_CrestInfo.m_nCode);
				}
			});
		});
	}
	public void OnButton_Press()
	{
		// This starts the hold timer, and Update opens the tooltip once the hold passes
		// Button_Press_Time.
		isPressed = true;
		timer = 0f;
	}

	public void OnButton_Release()
	{
		isPressed = false;
	}
    void Update()
    {
        if (isPressed)
        {
			timer += Time.deltaTime;

			if(timer > CommonDefine.UI.Button_Press_Time)
			{
				// isPressed is cleared before the call, so one hold opens only one tooltip.
				// Releasing earlier through OnButton_Release cancels it.
				isPressed = false;
				OnButton_Click();
			}
        }
    }
}

public class UIListItem_CrestCellData : IReuseCellData
{
	public int m_Index;

	public RecvCrestInfo m_CrestInfo;
	public bool m_Select;

	public UIListItem_CrestCellData(int index, RecvCrestInfo data, bool select = false)
	{
		m_Index = index;
		m_CrestInfo = data;
		m_Select = select;
	}

	public int Index
	{
		get
		{
			return m_Index;
		}
		set
		{
			m_Index = value;
		}
	}

}

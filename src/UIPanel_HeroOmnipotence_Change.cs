/*
 * Shows the player's hero tokens in a reusable grid next to a fixed set of exchange slots, and
 * totals how many exchange units the filled slots make along with their gold price. A refresh runs
 * only after OnInvalidate has set m_isInvalidateState, which OnEnable clears. It builds the slot
 * widgets once and then rebuilds the grid, because the grid reads the slots to count how many of
 * each token are already placed. SetExchangeToken_Plus and SetExchangeToken_Minus change slot
 * contents, then RefreshData recomputes the totals and rebuilds the grid.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIPanel_HeroOmnipotence_Change : UI_Panel
{
	public UIReuseGrid				m_HeroToken_Grid;

	public UIPanel					m_ScrollView;
	public GameObject				m_Group_NoToken;
	public UILabel					m_Label_ExchangeCount;
	public UILabel					m_Label_ExchangeValue;
	public GameObject				m_Prefab_HeroToken;
	public Transform[]              m_Transform_SlotItem;

	/// <summary>
	/// Created lazily by SetSlotEquipItem, one per entry of m_Transform_SlotItem; it stays null
	/// until the first refresh, so any slot access before that would fail.
	/// </summary>
	private UISlotItem_HeroToken[]	m_SlotItem;

	/// <summary>
	/// Set by OnInvalidate and cleared by OnEnable; RefreshSetting returns without doing anything
	/// while it is false.
	/// </summary>
	private bool					m_isInvalidateState;


	protected override void OnAwake()
	{
		UI.AddPanel( this );
		EnableFade( 0.2f, 0.00f );
	}


	/// <summary>
	/// The flag is always set, but the panel rebuilds now only when it is visible.
	/// </summary>
	protected override void OnInvalidate()
	{
		m_isInvalidateState = true;

		if( IsVisible() == true )
		{
			RefreshSetting();
		}
	}

	/// <summary>
	/// Returns the scroll view to its origin; it does nothing if no scroll view is assigned.
	/// </summary>
	public void ResetPos()
	{
		if(m_ScrollView == null)
		{
			return;
		}

		// Setting the strength to zero stops an attached SpringPanel from pulling the panel, so it
		// cannot undo the reset below.
		SpringPanel spring_panel = m_ScrollView.GetComponent<SpringPanel>();
		if(spring_panel != null)
		{
			spring_panel.strength = 0.0f;
		}

		// In NGUI, the transform offset and the clip offset move together when scrolling, so both
		// are zeroed to put the content back at its start.
		m_ScrollView.transform.localPosition	= new Vector3( 0.0f, 0.0f, 0.0f );
		m_ScrollView.clipOffset					= new Vector2( 0.0f, 0.0f );
	}



	private void OnEnable()
	{
		m_isInvalidateState	= false;

		// Only a visible panel invalidates on enable, so a hidden panel leaves the flag false and
		// skips refreshing.
		if( IsVisible() )
		{
			Invalidate();
		}
	}

	public void RefreshSetting()
	{
		if( m_isInvalidateState == false )
		{
			return;
		}

		// The slots must exist before SetList_HeroToken runs, because that method reads every
		// entry of m_SlotItem.
		SetSlotEquipItem();

		SetList_HeroToken();
	}

	public void SetSlotEquipItem()
	{
		if (m_SlotItem == null)
		{						
			// Runs only once; later calls find the array already filled and leave the existing
			// slot widgets alone.
			m_SlotItem = new UISlotItem_HeroToken[m_Transform_SlotItem.Length];
			for (int i = 0; i < m_Transform_SlotItem.Length; ++i)
			{				
				GameObject go = Object.Instantiate<GameObject>(m_Prefab_HeroToken, m_Transform_SlotItem[i]);
				go.transform.localScale		= new Vector3(0.8f, 0.8f, 0.8f);
				go.transform.localPosition	= new Vector3(0.0f, 0.0f, 0.0f);

				m_SlotItem[i] = go.GetComponent<UISlotItem_HeroToken>();
                // Passes each slot its array index.
                m_SlotItem[i].SetCreate(i);
            }
		}
    }

	private void SetList_HeroToken()
	{
		m_HeroToken_Grid.ClearItem( false );

		// This checks the whole list, so zero-count tokens hide the empty notice even though the
		// loop below skips them.
		if(DataManager.Instance.m_RecvItemData.m_List_HeroToken.Count <= 0)
		{
			m_Group_NoToken.SetActive(true);
		}
		else
		{
			m_Group_NoToken.SetActive(false);
		}



		for ( int i = 0; i < DataManager.Instance.m_RecvItemData.m_List_HeroToken.Count; ++i )
		{
			RecvItemInfo info = DataManager.Instance.m_RecvItemData.m_List_HeroToken[i];

			if( info.m_nCount <= 0 )
			{
				continue;
			}

			// Sums the counts of every slot that holds this token's code; for example, two slots
			// holding this code with 10 each give 20.
			int useCount = 0;
			for(int j = 0; j < m_SlotItem.Length; ++j)
			{
				if(m_SlotItem[j].GetItemCode().Equals(info.m_nCode))
				{
					useCount += m_SlotItem[j].GetItemCount();
				}
			}


			// i is the token's position in the source list, not its position in the grid, because
			// skipped entries leave gaps.
			UIListItem_HeroTokenCellData item_data = new UIListItem_HeroTokenCellData( i, info, useCount );
			m_HeroToken_Grid.AddItem( item_data, false );
		}

        // Pads the grid with blank cells to a multiple of 4, using the full list count. For
        // example, with 10 tokens t = 0 and (24 - 10) % 4 = 2 blanks; with 25 tokens t = 1 and (48
        // - 25) % 4 = 3 blanks; with 24 tokens there are 0 blanks.
        int t = DataManager.Instance.m_RecvItemData.m_List_HeroToken.Count / 24;
        int rowRemain = (24 + (24 * t) - DataManager.Instance.m_RecvItemData.m_List_HeroToken.Count) % 4;

        if (rowRemain > 0)
        {
            for (int i = 0; i < rowRemain; i++)
            {
                // Blank cells carry null info and a use count of zero.
                UIListItem_HeroTokenCellData item_data = new UIListItem_HeroTokenCellData(i, null, 0);
                m_HeroToken_Grid.AddItem(item_data, true);
            }
        }


        m_HeroToken_Grid.UpdateAllCellData();
	}

	/// <summary>
	/// Recomputes the exchange count and gold cost from the slots, then rebuilds the grid so each
	/// token's used count matches the slots.
	/// </summary>
	private void RefreshData()
	{
		int useCount = 0;
		for(int i = 0; i < m_SlotItem.Length; ++i)
		{
			if(m_SlotItem[i].GetItemCode().Equals(0) == false)
			{
				useCount += m_SlotItem[i].GetItemCount();
			}
		}

        // Each filled slot holds TokenToEssence() units (see SetExchangeToken_Plus), so the
        // integer division gives the number of filled slots. For example, with 10 per slot and 3
        // filled slots, 30 / 10 = 3 and the label shows "X3".
        useCount /= CommonDefine.Hero.TokenToEssence();

        m_Label_ExchangeCount.text = string.Format("X{0}", useCount);
        m_Label_ExchangeValue.text = string.Format("{0}", CommonDefine.Hero.TokenExcnangeNeedGold(useCount));

        SetList_HeroToken();
	}
	/// <summary>
	/// Places the token in the first empty slot only; if every slot is taken, nothing is added but
	/// the totals are still refreshed.
	/// </summary>
	public void SetExchangeToken_Plus(RecvItemInfo info)
	{
		for(int i = 0; i < m_SlotItem.Length; ++i)
		{
			if(m_SlotItem[i].GetItemCode().Equals(0))
			{
                int addEssence = CommonDefine.Hero.TokenToEssence();
                m_SlotItem[i].SetData(info.m_nCode, addEssence);
				break;
			}
		}

		RefreshData();
	}

	/// <summary>
	/// slotNumber indexes m_SlotItem directly, so it must be within 0..length-1; clearing an
	/// already empty slot only refreshes.
	/// </summary>
	public void SetExchangeToken_Minus(int slotNumber)
	{
		if(m_SlotItem[slotNumber].GetItemCode().Equals(0) == false)
		{
			m_SlotItem[slotNumber].SetData(0, 0);
		}

		RefreshData();
	}
}

/*
 * Rebuilds the reward reuse grid with one cell per reward item, keyed by list position, then
 * refreshes all cells in one pass.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISlot_RewardItem : MonoBehaviour
{
	public UIReuseGrid m_Grid_RewardItem;

	//보상 아이템 슬롯
	public void SetData_RewardItem(List<RewardItemInfo> itemList)
	{
		m_Grid_RewardItem.ClearItem(false);

		for(int i = 0; i < itemList.Count; i++)
		{
			UIListItem_RewardItemCellData itemData = new UIListItem_RewardItemCellData(i, itemList[i]);
			m_Grid_RewardItem.AddItem(itemData, false);
		}
		m_Grid_RewardItem.UpdateAllCellData();
	}
}

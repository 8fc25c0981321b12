/*
 * Rebuilds the enemy reuse grid with one cell per enemy, keyed by its list position, then
 * refreshes every cell once.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISlot_Enemy : MonoBehaviour 
{
	public UIReuseGrid m_Grid_Enemy;

	//적 레벨 셋팅
	public void SetData_Enemy(List<EnemyInfo> enemyList)
	{
		m_Grid_Enemy.ClearItem(true);
		for(int i = 0; i < enemyList.Count; i++)
		{
			UIListItem_EnemyCellData itemData = new UIListItem_EnemyCellData(i, enemyList[i]);
			m_Grid_Enemy.AddItem(itemData, false);
		}
		m_Grid_Enemy.UpdateAllCellData();
	}
}

/*
 * Keeps four temper slot items in a row, turning them on one after another as talent entries
 * arrive, and sums points over the visible ones. SetData creates the slots once and then resets
 * them. ResetData and SetData_TemperInfo need SetData to have run first.
 */
using UnityEngine;

public class UISlot_HeroTemper : MonoBehaviour 
{
	public GameObject m_Prefab_HeroTemper;
	private UISlotItem_HeroTemper[] m_SlotItem_HeroTemper = null;

	const int m_MaxSlot = 4;
	private int m_UseCount = 0;

	//장비 셋팅
	public void SetData()
	{
		//스킬 슬롯을 생성한다.
		if(m_SlotItem_HeroTemper == null) {
			m_SlotItem_HeroTemper = new UISlotItem_HeroTemper[m_MaxSlot];
			for(int index = 0; index < m_MaxSlot; index++) {
				GameObject obj = Instantiate(m_Prefab_HeroTemper, transform) as GameObject;
				obj.transform.localScale = Vector3.one;
				// Slots are spaced 125 apart starting at -250, giving x = -250, -125, 0 and 125.
				obj.transform.localPosition = new Vector3(index*125f - 250, 0, 0);
				obj.name = string.Format("SlotItem_DeckUnit_{0}", index);

				m_SlotItem_HeroTemper[index] = obj.GetComponent<UISlotItem_HeroTemper>(); 
			}
		}

		ResetData();
	}

	public void ResetData()
	{
		m_UseCount = 0;
		for(int i = 0; i < m_SlotItem_HeroTemper.Length; ++i) {
			m_SlotItem_HeroTemper[i].gameObject.SetActive(false);
		}
	}

	public void SetData_TemperInfo(talentInfo info, int tier)
	{
		// m_UseCount points at the next free slot. After a reset, a fifth entry is ignored.
		if( m_SlotItem_HeroTemper.Length > m_UseCount ) {
			m_SlotItem_HeroTemper[m_UseCount].gameObject.SetActive(true);

			m_SlotItem_HeroTemper[m_UseCount].SetData(info, tier);
			m_UseCount ++;
		}
	}

	public int GetTempersPoint()
	{
	  int totalPoint = 0;
	  for( int i = 0; i < m_SlotItem_HeroTemper.Length; ++i ) {
	    // Hidden slots are skipped, so only entries added since the last reset count toward the
	    // total.
	    if( m_SlotItem_HeroTemper[i].gameObject.activeSelf ) {
	      totalPoint += m_SlotItem_HeroTemper[i].GetTemperPoint();
	    }
	  }

	  return totalPoint;
	}

	public int GetTempersMaxPoint()
	{
	  int totalMaxPoint = 0;
	  for( int i = 0; i < m_SlotItem_HeroTemper.Length; ++i ) {
	    if( m_SlotItem_HeroTemper[i].gameObject.activeSelf ) {
	      totalMaxPoint += m_SlotItem_HeroTemper[i].GetTemperMaxPoint();
	    }
	  }

	  return totalMaxPoint;
	}
}

/*
 * Creates one deck unit slot item per deck slot and fills the slots with unit codes and counts.
 * The data can come from a unit list, from a stored deck looked up by index, or from a flat list
 * of code and count pairs. SetData_DeckUnit must finish before any Set_ or Refresh_ method runs,
 * because those all walk m_SlotItem_Unit. Its finish may come later, inside an asset load
 * callback. Every fill first blanks all slots with code 0 and count 0, so slots past the given
 * data stay empty.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class UISlot_DeckUnit : MonoBehaviour
{	
	public UIGrid m_UIGrid;					//덱 유닛 그리드
	public GameObject m_SlotItem_DeckUnit;	//덱 유닛 프리팹
	public float m_SlotItem_Scale = 0.8f;	//덱 유닛 크기

	//Unit SlotItem
	private UISlotItem_DeckUnit[] m_SlotItem_Unit = null;
	
	//덱 유닛 슬롯 UI 어셋 로드
	public void SetData_DeckUnit(UnityAction callback)
	{
		if( m_SlotItem_DeckUnit == null ) {
			string assetName = "UISlotItem_DeckUnit";

			// The lambda parameter has the same name as the field, so inside this callback the
			// loaded prefab is used and the field keeps its value. The m_SlotItem_Unit null check
			// below stops a later call from building the slots a second time.
			AssetBundleManager.LoadUI(assetName, (GameObject m_SlotItem_DeckUnit) =>
			{
				int nMax = CommonDefine.CommonInfo.GetDeckUnitSlotCount();
				if( m_SlotItem_DeckUnit != null && m_SlotItem_Unit == null)
				{
					m_SlotItem_Unit = new UISlotItem_DeckUnit[nMax];

					for(int i = 0; i < nMax; i++)
					{
						GameObject obj = Instantiate(m_SlotItem_DeckUnit, transform) as GameObject;
						obj.transform.localScale = new Vector3(m_SlotItem_Scale, m_SlotItem_Scale, m_SlotItem_Scale);
						obj.name = string.Format("SlotItem_DeckUnit_{0}", i);
						m_SlotItem_Unit[i] = obj.GetComponent<UISlotItem_DeckUnit>();
					}
				}
				// Both branches toggle the grid and then call callback, so the caller is always
				// notified after the slot array exists (or after the load returned nothing).
				m_UIGrid.enabled = false;
				m_UIGrid.enabled = true;
				callback();
			});
		}
		else
		{
			if( m_SlotItem_Unit == null )
			{
				int nMax = CommonDefine.CommonInfo.GetDeckUnitSlotCount();
				m_SlotItem_Unit = new UISlotItem_DeckUnit[nMax];
				
				for(int i = 0; i < nMax; i++)
				{
					GameObject obj = Instantiate(m_SlotItem_DeckUnit, transform) as GameObject;
					obj.transform.localScale = new Vector3(m_SlotItem_Scale, m_SlotItem_Scale, m_SlotItem_Scale);
					obj.name = string.Format("SlotItem_DeckUnit_{0}", i);
					m_SlotItem_Unit[i] = obj.GetComponent<UISlotItem_DeckUnit>();
				}
			}
			m_UIGrid.enabled = false;
			m_UIGrid.enabled = true;
			callback();
		}
	}

	//덱 유닛 셋팅
	public void Set_DeckUnit(List<DeckUnitInfo> units)
	{
		for(int i = 0; i < m_SlotItem_Unit.Length; i++)
		{
			m_SlotItem_Unit[i].SetData(i,  0,  0);
		}

		int cost = 0;
		if( units != null )
		{
			for(int i = 0; i < units.Count; i++)
			{
				long nUnitCode = units[i].unitCode;
				int nCount = units[i].unitCount;
				int unitCost = 0;

				if( m_SlotItem_Unit[i] != null )
				{
					m_SlotItem_Unit[i].SetData(i, nUnitCode, nCount);
				}
				
				// For a non-zero code, the unit's cost is read and its count is written back onto
				// the shared unit data in DataManager. A code that DataManager doesn't know adds
				// zero cost.
				if(nUnitCode.Equals(0) == false)
				{
					RecvUnitInfo info = DataManager.Instance.m_RecvUnitData.GetRecvUnitInfo(nUnitCode);
					if( info != null ) {
						unitCost = info.GetData_Cost();
						info.SetUnitCount(nCount);
					}
				}
				cost += (unitCost * nCount);
			}
		}
	}

	//Deck Index Number
	public void Set_DeckUnit(int deckIndex)
	{
		RecvDeckInfo recvDeckInfo = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(deckIndex);

		for(int i = 0; i < m_SlotItem_Unit.Length; i++)
		{
			m_SlotItem_Unit[i].SetData(i,  0,  0);
		}

		int cost = 0;
		if(recvDeckInfo != null)
		{
			for(int i = 0; i < recvDeckInfo.m_ListUnitInfo.Count; i++) 
			{
				long nUnitCode = recvDeckInfo.m_ListUnitInfo[i].unitCode;
				int nCount = recvDeckInfo.m_ListUnitInfo[i].unitCount;
				int unitCost = 0;

				if( m_SlotItem_Unit[i] != null )
				{
					m_SlotItem_Unit[i].SetData(i, nUnitCode, nCount);
				}

				if(nUnitCode.Equals(0) == false)
				{
					RecvUnitInfo info = DataManager.Instance.m_RecvUnitData.GetRecvUnitInfo(nUnitCode);
					if( info != null )
					{
						unitCost = info.GetData_Cost();
						info.SetUnitCount(nCount);
					}
				}
				cost += (unitCost * nCount);
			}
		}
	}

	public void Refresh_DeckUnit(int deckIndex)
	{
		RecvDeckInfo recvDeckInfo = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(deckIndex);
		
		for(int i = 0; i < m_SlotItem_Unit.Length; i++)
		{
			m_SlotItem_Unit[i].SetData(i,  0,  0);
		}
		
		int cost = 0;
		if(recvDeckInfo != null)
		{
			for(int i = 0; i < recvDeckInfo.m_ListUnitInfo.Count; i++) 
			{
				long nUnitCode = recvDeckInfo.m_ListUnitInfo[i].unitCode;
				int nCount = recvDeckInfo.m_ListUnitInfo[i].unitCount;
				
				// Unlike the other overloads, this one takes the cost from the slot item after
				// SetData instead of from DataManager.
				m_SlotItem_Unit[i].SetData(i, nUnitCode, nCount);

				cost += (m_SlotItem_Unit[i].GetUnitCost() * nCount);
			}
		}
	}

	public void Refresh_DeckUnit(List<long> unitList)
	{
		for(int i = 0; i < m_SlotItem_Unit.Length; i++)
		{
			m_SlotItem_Unit[i].SetData(i,  0,  0);
		}

		int cost = 0;
		// unitList holds code and count pairs. For {101, 2, 205, 1, 9} the loop runs Count/2 = 2
		// times, giving slot 0 code 101 with count 2 and slot 1 code 205 with count 1. The
		// unpaired last value is ignored.
		for(int i = 0; i < unitList.Count/2; i++)
		{
			// Pairs past the number of slots are skipped rather than indexed.
			if (m_SlotItem_Unit.Length > i && m_SlotItem_Unit[i] != null)
			{
				long nUnitCode = unitList[i * 2];
				int nCount = (int)unitList[i * 2 + 1];

				// A zero code leaves the slot blank from the reset above.
				if (nUnitCode != 0)
				{
					cost += m_SlotItem_Unit[i].SetData_Ranking(i, nUnitCode, nCount) * nCount;
				}
			}
		}
	}
}

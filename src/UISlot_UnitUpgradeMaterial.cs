/*
 * Lays out three upgrade material slots and fills them either with item id and value pairs or with
 * upgrade unit entries from DataManager. SetData_SlotItem must run before either fill method.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISlot_UnitUpgradeMaterial : MonoBehaviour 
{
	public GameObject m_Prefab_Unit_UpgradeMaterial;
	private UISlotItem_UnitUpgradeMaterial[] m_SlotItem_UnitUpgradeMaterial = null;

	//강화석 UI 오브젝트 셋팅
	public void SetData_SlotItem()
	{
		if(m_SlotItem_UnitUpgradeMaterial == null)
		{
			m_SlotItem_UnitUpgradeMaterial = new UISlotItem_UnitUpgradeMaterial[3];
			for(int iii = 0; iii < m_SlotItem_UnitUpgradeMaterial.Length; iii++)
			{
				GameObject unitMaterial = Instantiate(m_Prefab_Unit_UpgradeMaterial, transform) as GameObject;
				unitMaterial.transform.localScale = Vector3.one;
				// The three slots sit at x 0, 125 and 250.
				unitMaterial.transform.localPosition = new Vector3(iii * 125, 0, 0);
				m_SlotItem_UnitUpgradeMaterial[iii] = unitMaterial.GetComponent<UISlotItem_UnitUpgradeMaterial>();
			}
		}
	}

	//강화석 재료 셋팅
	public void SetMaterialItem(List<intint> list)
	{
		for(int i = 0; i < m_SlotItem_UnitUpgradeMaterial.Length; i++)
		{
			// A list with one entry fills slot 0 and sets slots 1 and 2 to id 0 and value 0.
			// Entries past the third are ignored.
			if(list.Count > i)
			{
				m_SlotItem_UnitUpgradeMaterial[i].SetData_Item(list[i].nID, list[i].nValue);
			}
			else
			{
				m_SlotItem_UnitUpgradeMaterial[i].SetData_Item(0,0);
			}
		}
	}

	//유닛 재료 셋팅
	public void SetUpgradeUnit()
	{
		for(int iii = 0; iii < m_SlotItem_UnitUpgradeMaterial.Length; iii++)
		{
			// Slots past the stored upgrade unit count get null.
			if(DataManager.Instance.m_RecvUnitData.GetListRecvUpgradeUnitInfoCount() > iii)
			{
				m_SlotItem_UnitUpgradeMaterial[iii].SetData_Unit(DataManager.Instance.m_RecvUnitData.GetListRecvUpgradeUnitInfo(iii));
			}
			else
			{
				m_SlotItem_UnitUpgradeMaterial[iii].SetData_Unit(null);
			}
		}
	}
}

/*
 * Reveals the given items one widget at a time. SetData hides every widget and starts a chain of
 * 0.5 second coroutine steps. The button group appears after the last item, or at once for an
 * empty list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UIPanel_HeroEquipDivision_Result : UI_Panel
{
	public UIListItem_Item [] m_Object_Item;
	
	private int m_Step = 0;
	private List<ItemInfo> m_List_Item = null;
	
	public GameObject m_Group_Button;

    protected override void OnAwake()
	{
		UI.AddPanel(this);	

		EnableFade(0.2f, 0.0f);
	}
	
	public void SetData(List<ItemInfo> list)
	{
		m_Step = 0;
		m_List_Item = list;
		
		m_Group_Button.SetActive(false);
		
		for(int i = 0; i < m_Object_Item.Length; ++i)
		{
			m_Object_Item[i].gameObject.SetActive(false);
		}
		
		if(m_List_Item.Count > 0)
		{
			StartCoroutine(DealyTime(0.5f));
		}
		else
		{
			m_Group_Button.SetActive(true);
		}
	}
	
	/// <summary>
	/// Each step shows one item and starts the next step while items remain, so m_Object_Item needs
	/// at least as many widgets as the list has items.
	/// </summary>
	private IEnumerator DealyTime(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		
		m_Object_Item[m_Step].gameObject.SetActive(true);
		m_Object_Item[m_Step].SetData(m_List_Item[m_Step]);
		m_Step++;
		
		if(m_List_Item.Count > m_Step)
		{
			StartCoroutine(DealyTime(0.5f));
		}
		else
		{
			m_Group_Button.SetActive(true);
		}
	}
}

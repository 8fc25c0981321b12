/*
 * Reward popup with up to three rows: gold, elixir and one item. Each row scales in from zero
 * through its own tween, and later rows get longer durations. One SetData takes the amounts and an
 * item list directly. The other gets gold and items from the reward list in a RecvMissionInfo's
 * table data for its mission type. Both hide all rows first, show only the non-empty ones and
 * enable the grid last.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using static CommonDefine;

public class UIPanel_Message_Mission : UI_Panel
{
	public UIGrid m_UIGrid;
	public GameObject m_Object_Gold;
	public GameObject m_Object_Elixir;
	public GameObject m_Object_Item;
	public UILabel m_Label_Gold;
	public UILabel m_Label_Elixir;
	public UILabel m_Label_Item;
	public TweenScale m_Tween_Scale_Gold;
	public TweenScale m_Tween_Scale_Elixir;
	public TweenScale m_Tween_Scale_Item;

	private bool m_isInvalidateState = false;

	protected override void OnAwake()
	{
		UI.AddPanel(this);
		EnableFade(0.2f, 0f);
	}
	
	void OnEnable()
	{
		m_isInvalidateState = false;
		Invalidate ();
	}
	
	protected override void OnInvalidate()
	{
		m_isInvalidateState = true;

		if (IsVisible())
		{
			RefreshSetting();
		}
	}

	private void RefreshSetting()
	{
		if (m_isInvalidateState == false)
		{
			return;
		}
	}

	/// <summary>
	/// Raw-value overload: a gold or elixir amount of zero or less hides that row, and only
	/// items[0] is shown even when the list holds more; items must not be null.
	/// </summary>
	public void SetData( int gold, int elixir, List<ItemInfo> items)
	{
		m_Object_Gold.SetActive (false);
		m_Object_Elixir.SetActive (false);
		m_Object_Item.SetActive (false);

		// Each shown row gets a tween 0.2 s longer than the row before, so the rows finish in
		// turn. Gold, elixir and an item get 0.5, 0.7 and 0.9; with no gold or elixir, the item
		// gets 0.5.
		float scaleTime = 0.5f;
		if (gold > 0) 
		{
			m_Label_Gold.text = string.Format("{0} X{1}", LocalizationManager.Instance.GetTextValue(101, LanguageDefine.Type.Item), gold);
			m_Object_Gold.SetActive (true);
			m_Object_Gold.transform.localPosition = Vector3.zero;
			m_Tween_Scale_Gold.from = new Vector3(0, 0, 0);
			m_Tween_Scale_Gold.to = new Vector3(1, 1, 1);
			m_Tween_Scale_Gold.duration = scaleTime;
			m_Tween_Scale_Gold.enabled = true;
			m_Tween_Scale_Gold.ResetToBeginning();
			
			scaleTime += 0.2f;
		}
		if (elixir > 0) 
		{
			m_Label_Elixir.text = string.Format("{0} X{1}", LocalizationManager.Instance.GetTextValue(102, LanguageDefine.Type.Item), elixir);
			m_Object_Elixir.SetActive (true);
			m_Object_Elixir.transform.localPosition = Vector3.zero;
			m_Tween_Scale_Elixir.from = new Vector3(0, 0, 0);
			m_Tween_Scale_Elixir.to = new Vector3(1, 1, 1);
			m_Tween_Scale_Elixir.duration = scaleTime;
			m_Tween_Scale_Elixir.enabled = true;
			m_Tween_Scale_Elixir.ResetToBeginning();

			scaleTime += 0.2f;		
		}
		if (items.Count > 0) 
		{
			// When the Item-table name equals the id's own digits, the name is taken from the
			// Unit-table text instead.
			if (LocalizationManager.Instance.GetTextAllValue (items [0].c, LanguageDefine.Type.Item).name == items [0].c.ToString ()) {
				m_Label_Item.text = string.Format ("{0} X{1} ", LocalizationManager.Instance.GetTextValue (items [0].c, LanguageDefine.Type.Unit), items [0].t);
			} else {
				m_Label_Item.text = string.Format ("{0} X{1} ", LocalizationManager.Instance.GetTextAllValue (items [0].c, LanguageDefine.Type.Item).name, items [0].t);
			}
			m_Object_Item.SetActive (true);
			m_Object_Item.transform.localPosition = Vector3.zero;
			m_Tween_Scale_Item.from = new Vector3(0, 0, 0);
			m_Tween_Scale_Item.to = new Vector3(1, 1, 1);
			m_Tween_Scale_Item.duration = scaleTime;
			m_Tween_Scale_Item.enabled = true;
			m_Tween_Scale_Item.ResetToBeginning();
		}

		// The grid is enabled only after the rows' active state is settled.
		m_UIGrid.enabled = true;
	}	

	public void SetData( RecvMissionInfo info )
	{
		m_Object_Gold.SetActive (false);
		m_Object_Elixir.SetActive (false);
		m_Object_Item.SetActive (false);

		// A mission type other than Day, Season or Achievement leaves gold, elixir and items
		// empty, so all three rows stay hidden.
		long gold = 0;
		long elixir = 0;
		List<longint> items = new List<longint>();
		// Rewards come from the table row for the mission type. Entries with id 101 become gold
		// and the rest go to items; if several carry 101, the last amount wins.
		if (info.m_nType.Equals (MissionType.Day)) 
		{
			for(int i = 0; i < info.m_TableData_Daily.rewardItem.Count; i++)
			{
				if (info.m_TableData_Daily.rewardItem [i].lValue.Equals (101L)) 
				{
					gold = info.m_TableData_Daily.rewardItem [i].nValue;
				} 
				else 
				{
					items.Add(info.m_TableData_Daily.rewardItem [i]);
				}
			}
			// Elixir is always zero here, so the elixir row stays hidden in this overload.
			elixir = 0;
		} 
		else if (info.m_nType.Equals (MissionType.Season)) 
		{
			for(int i = 0; i < info.m_TableData_Season.rewardItem.Count; i++)
			{
				if (info.m_TableData_Season.rewardItem [i].lValue.Equals (101L)) 
				{
					gold = info.m_TableData_Season.rewardItem [i].nValue;
				} 
				else 
				{
					items.Add(info.m_TableData_Season.rewardItem [i]);
				}
			}
			elixir = 0;
		}
		else if (info.m_nType.Equals (MissionType.Achievement)) 
		{
			for(int i = 0; i < info.m_TableData_Achievement.rewardItem.Count; i++)
			{
				if (info.m_TableData_Achievement.rewardItem [i].lValue.Equals (101L)) 
				{
					gold = info.m_TableData_Achievement.rewardItem [i].nValue;
				} 
				else 
				{
					items.Add(info.m_TableData_Achievement.rewardItem [i]);
				}
			}
			elixir = 0;
		}

		float scaleTime = 0.5f;//delay값
		if (gold > 0) 
		{
			m_Label_Gold.text = string.Format("{0} X{1}", LocalizationManager.Instance.GetTextValue(101, LanguageDefine.Type.Item), gold);
			m_Object_Gold.SetActive (true);
			m_Object_Gold.transform.localPosition = Vector3.zero;
			m_Tween_Scale_Gold.from = new Vector3(0, 0, 0);
			m_Tween_Scale_Gold.to = new Vector3(1, 1, 1);
			m_Tween_Scale_Gold.duration = scaleTime;
			m_Tween_Scale_Gold.enabled = true;
			m_Tween_Scale_Gold.ResetToBeginning();
			
			scaleTime += 0.2f;
		}
		if (elixir > 0) 
		{
			m_Label_Elixir.text = string.Format("{0} X{1}", LocalizationManager.Instance.GetTextValue(102, LanguageDefine.Type.Item), elixir);
			m_Object_Elixir.SetActive (true);
			m_Object_Elixir.transform.localPosition = Vector3.zero;
			m_Tween_Scale_Elixir.from = new Vector3(0, 0, 0);
			m_Tween_Scale_Elixir.to = new Vector3(1, 1, 1);
			m_Tween_Scale_Elixir.duration = scaleTime;
			m_Tween_Scale_Elixir.enabled = true;
			m_Tween_Scale_Elixir.ResetToBeginning();
			
			scaleTime += 0.2f;		
		}
		if (items.Count > 0) 
		{
			// Same naming rule as the other overload, keyed by the reward's lValue, with nValue as
			// the count.
			if (LocalizationManager.Instance.GetTextAllValue (items [0].lValue, LanguageDefine.Type.Item).name == items [0].lValue.ToString ()) {
				m_Label_Item.text = string.Format ("{0} X{1} ", LocalizationManager.Instance.GetTextValue (items [0].lValue, LanguageDefine.Type.Unit), items [0].nValue);
			} else {
				m_Label_Item.text = string.Format ("{0} X{1} ", LocalizationManager.Instance.GetTextAllValue (items [0].lValue, LanguageDefine.Type.Item).name, items [0].nValue);
			}
			m_Object_Item.SetActive (true);
			m_Object_Item.transform.localPosition = Vector3.zero;
			m_Tween_Scale_Item.from = new Vector3(0, 0, 0);
			m_Tween_Scale_Item.to = new Vector3(1, 1, 1);
			m_Tween_Scale_Item.duration = scaleTime;
			m_Tween_Scale_Item.enabled = true;
			m_Tween_Scale_Item.ResetToBeginning();
		}
		
		m_UIGrid.enabled = true;
	}


	
	/// <summary>
	/// OK has no action of its own beyond OnButtonClose.
	/// </summary>
	public void OnButton_OK()
	{
		OnButtonClose();
	}
}

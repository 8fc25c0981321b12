/*
 * Shows growth missions as a final-reward area plus five group tabs, each with a claimable count
 * and a cleared mark. SetData(GrowMissionInfo) sorts the server's missions into buckets by
 * dailyEventMissionValue, sets up the final reward button, then calls the private SetData to fill
 * the reuse grid for tab m_index. It must run before the private SetData or OnButton_Final,
 * because it allocates the buckets they read. OnEnable resets m_index to -1 so the next load
 * selects the highest group present. Reward claims are sent as packets, and the requested code is
 * kept in m_Select_code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class UIPanel_GrowUp_Mission : UI_Panel
{	
	public UIReuseGrid m_Grid_Growup;
	public UIPanel m_ScrollView;
	public GameObject[] m_Group_Menu;
	public UILabel[] m_Group_Text_bt;
	public UILabel[] m_Group_Text_bg;
	public GameObject m_NoMissionNoti;
	public GameObject m_MissionList;
	public UILabel m_Final_Item;
	public UILabel m_Final_Goal;
	public UISprite m_Button_Final;
	public UILabel[] m_Notices;
	public GameObject[] m_Clear;
	public TweenScale m_TweenScale_BG;

	bool m_final;
	int m_final_code;
	int m_Select_code;

	/// <summary>
	/// Six buckets indexed by dailyEventMissionValue: bucket 0 feeds the final reward, and buckets
	/// 1 to 5 feed the five group tabs.
	/// </summary>
	List<GrowMission>[] missions;
	Dictionary<long, dailyEventMissionInfo> missionTable;

	bool m_isInvalidateState = false;
	/// <summary>
	/// Zero-based selected tab, mapped to bucket m_index + 1; -1 means the next data load picks the
	/// tab.
	/// </summary>
	int m_index = 0;
	protected override void OnAwake()
	{
		UI.AddPanel(this);

		missionTable = TableManager.Get().m_DailyEventMissionInfoTable.dataMap;

		for (int i = 0; i < 5; i++)
		{
			// Each tab label is text 773 formatted with its group number, 1 to 5, and its press
			// trigger calls OnButton_GroupN with parameters[0] = i, so tab i passes index i.
			m_Group_Text_bg[i].text = string.Format(LocalizationManager.Instance.GetTextValue(773), i + 1);
			m_Group_Text_bt[i].text = string.Format(LocalizationManager.Instance.GetTextValue(773), i + 1);
			UIEventTrigger et = m_Group_Text_bg[i].gameObject.GetComponent<UIEventTrigger>();
			EventDelegate OnPress = new EventDelegate(this, "OnButton_GroupN");
			OnPress.parameters[0].value = i;
			EventDelegate.Set(et.onPress, OnPress);
		}
	}
	
	protected override void OnInvalidate()
	{
		m_isInvalidateState = true;
		RefreshSetting();
	}

	void OnEnable()
	{
		
		m_isInvalidateState = false;
		Invalidate();

		// Set after Invalidate so the next SetData(GrowMissionInfo) replaces it with maxGroup - 1.
		m_index = -1;

		StartAnimation();

		// Turns the main UI's supply check off while this panel is open; OnButton_Close turns it
		// back on.
		UI.GetPanel<UIPanel_MainUI>((panel) =>
		{
			if (panel != null)
			{
				panel.Check_SupplyIng(false);
			}
		});
	}


	public void StartAnimation()
	{
		m_TweenScale_BG.enabled = true;
		m_TweenScale_BG.ResetToBeginning();
		m_TweenScale_BG.Play(true);
	}

	void RefreshSetting()
	{
		if (!m_isInvalidateState)
			return;
	}
	public void ResetPos()
	{
		if (m_ScrollView == null)
			return;		

		SpringPanel panel = m_ScrollView.GetComponent<SpringPanel>();
		if (panel != null)
		{
			// Zero strength keeps a running SpringPanel from moving the view after the fixed
			// position below is applied.
			panel.strength = 0;
		}

		m_ScrollView.transform.localPosition = new Vector3(-432, -248, 0);		
		m_ScrollView.clipOffset = new Vector2(0, 0);
	}

	void SetData()
	{
		ResetPos();
		m_Grid_Growup.ClearItem(true);

		for (int i = 0; i < 5; i++)
		{
			m_Group_Menu[i].SetActive(false);
		}

		// m_index must be 0 to 4 here, since only five menus exist.
		m_Group_Menu[m_index].SetActive(true);


		// Tab index i shows bucket i + 1, because bucket 0 holds the final mission.
		if (missions[m_index + 1].Count == 0)
		{
			m_NoMissionNoti.SetActive(true);
			m_MissionList.SetActive(false);
		}
		else
		{
			m_NoMissionNoti.SetActive(false);
			m_MissionList.SetActive(true);
			for (int i = 0; i < missions[m_index + 1].Count; i++)
			{
				dailyEventMissionInfo di;
				missionTable.TryGetValue(missions[m_index + 1][i].code, out di);

				UIListItem_GrowUp_MissionCellData data = new UIListItem_GrowUp_MissionCellData(i, missions[m_index + 1][i], di);
				m_Grid_Growup.AddItem(data, false);
			}

			m_Grid_Growup.m_cellHeight = 150;

			m_Grid_Growup.UpdateAllCellData();
		}
	}

	
	public void SetData(GrowMissionInfo gmi)
	{
		// New buckets on each call, so missions from an earlier packet are dropped.
		missions = new List<GrowMission>[6];

		for (int i = 0; i < 6; i++)
		{
			missions[i] = new List<GrowMission>();
		}
			
		// 미션 그룹별 보상 가능 여부 보여주기
		for (int i = 0; i < 5; i++)
		{
			m_Notices[i].gameObject.SetActive(false);
		}

		int maxGroup = 0;
		int[] notice = new int[5];
		bool[] clear = new bool[5];
		for (int i = 0; i < clear.Length; i++)
		{
			clear[i] = true;
		}

		// 받은 미션을 각 그룹으로 나눔
		for (int i = 0; i < gmi.ml.Count; i++)
		{
			dailyEventMissionInfo di;
			// Missions missing from the table or belonging to a different eventGroup are skipped
			// entirely.
			if(missionTable.TryGetValue(gmi.ml[i].code, out di))
			{
				if(di.eventGroup == gmi.group)
				{
					missions[di.dailyEventMissionValue].Add(gmi.ml[i]);

					if (di.dailyEventMissionValue > maxGroup)
						maxGroup = (int)di.dailyEventMissionValue;

					if (di.dailyEventMissionValue > 0)
                    {
						// Counts missions that are exactly at their target and still unclaimed
						// (reward 0); bucket 0 is excluded. Example: conditionValue 10, count 10,
						// reward 0 adds 1 to its group's notice.
						if (di.conditionValue == gmi.ml[i].count)
                        {
							if (gmi.ml[i].reward == 0)
							{
								notice[di.dailyEventMissionValue - 1]++;
							}
						}
					}

					if (di.dailyEventMissionValue > 0)
					{
						if (gmi.ml[i].reward == 0)
						{
							// One unclaimed mission is enough to clear a group's cleared flag; the
							// flag stays true only if every mission in the group has a nonzero
							// reward.
							clear[di.dailyEventMissionValue - 1] = false;
						}
					}
				}
			}
		}

		for (int i = 0; i < m_Clear.Length; i++)
		{
			// An empty group never shows the cleared mark, even though its flag is still true.
			if (missions[i+1].Count > 0)
			{
				m_Clear[i].SetActive(clear[i]);
			}
			else
			{
				m_Clear[i].SetActive(false);
			}
		}

		for (int i = 0; i < maxGroup; i++)
		{
			if (notice[i] > 0)
			{
				m_Notices[i].gameObject.SetActive(true);
				m_Notices[i].text = notice[i].ToString();
			}
		}

		// 그룹별로 배치 재설정
		for (int i = 0; i < missions.Length; i++)
		{
			// Swap sort by Group, ascending. Each entry m is compared with every earlier entry k.
			// Example: Groups [3,1,2]; m=1 swaps to [1,3,2]; m=2 leaves k=0 alone and swaps with
			// k=1, giving [1,2,3].
			for (int m = 0; m < missions[i].Count; m++)
			{
				for (int k = 0; k < m; k++)
				{
					dailyEventMissionInfo d1;
					dailyEventMissionInfo d2;
					missionTable.TryGetValue(missions[i][m].code, out d1);
					missionTable.TryGetValue(missions[i][k].code, out d2);
					if(d1.Group<d2.Group)
					{
						GrowMission mi = missions[i][m];
						missions[i][m] = missions[i][k];
						missions[i][k] = mi;
					}						
				}
			}
		}

		if (m_index == -1)
		{
			// Picks the highest group present. Example: missions up to group 3 give m_index 2,
			// which is bucket 3.
			m_index = maxGroup - 1;
		}

		// 보상받을 아이템 셋팅
		dailyEventMissionInfo di1;
		// The final reward is read from the first entry of bucket 0, so that bucket must not be
		// empty here.
		missionTable.TryGetValue(missions[0][0].code, out di1);

		m_final_code = missions[0][0].code;
		// Three outcomes: target reached and unclaimed gives the yellow, active button; reached
		// and already claimed closes the panel; not reached gives the gray button without scale or
		// motion.
		if (missions[0][0].count >= di1.conditionValue)
        {
			if (missions[0][0].reward == 0)
			{
				m_final = true;
				m_Button_Final.spriteName = "Common_Btn_Yellow";
				m_Button_Final.gameObject.GetComponent<UIButtonScale>().enabled = true;

				// Added only when missing, so repeated loads do not stack motion components.
				if (m_Button_Final.gameObject.GetComponent<UIButtonMotion>() == null)
				{
					m_Button_Final.gameObject.AddComponent<UIButtonMotion>();
				}
			}
			else
            {
				//이미 다 보상 받았으면 닫아버림
				OnButton_Close();
			}
		}
		else
        {
			m_final = false;
			m_Button_Final.spriteName = "Common_Btn_Gray";
			m_Button_Final.gameObject.GetComponent<UIButtonScale>().enabled = false;
			UnityEngine.Object.Destroy(m_Button_Final.gameObject.GetComponent<UIButtonMotion>());
		}

		m_Final_Goal.text = string.Format("{0}/{1}", missions[0][0].count, di1.conditionValue);

		string text_item = string.Empty;
		for (int i = 0; i < di1.rewardItem.Count; i++)
		{
			longint item = di1.rewardItem[i];
			// The reward code's millions value picks the name source. Example: 2000015 / 1000000 =
			// 2 uses the unit name, 6 converts a hero token, and anything else uses the item name.
			if (item.lValue / 1000000 == 2)
			{
				text_item += LocalizationManager.Instance.GetTextValue(di1.rewardItem[i].lValue, LanguageDefine.Type.Unit, LanguageDefine.StringType.name) + " x " + di1.rewardItem[i].nValue;
			}
			else if (item.lValue / 1000000 == 6)
			{
				long heroCode = CommonDefine.UI.Item.ConvertTokenToHero(item.lValue.ToString());

				char[] charArr = { '[', ']' };
				// Splitting on both brackets turns "[A]B" into "", "A" and "B", so _array[2] is
				// the text after the first closing bracket.
				string[] _array = LocalizationManager.Instance.GetTextValue(heroCode, LanguageDefine.Type.Hero, LanguageDefine.StringType.desc2).Split(charArr);

				text_item += string.Format(LocalizationManager.Instance.GetTextValue(9350005), _array[2]+" "+LocalizationManager.Instance.GetTextValue(heroCode, LanguageDefine.Type.Hero, LanguageDefine.StringType.name)) + " x " + di1.rewardItem[i].nValue;

			}
			else
			{
				text_item += LocalizationManager.Instance.GetTextValue(di1.rewardItem[i].lValue, LanguageDefine.Type.Item, LanguageDefine.StringType.name) + " x " + di1.rewardItem[i].nValue;
			}

			// The newline goes between entries only, not after the last one.
			if(i < di1.rewardItem.Count - 1)
				text_item += "\n";
		}

		m_Final_Item.text = text_item;

		SetData();
	}

	public void ReceiveMissionComplete()
	{
		WebPacketManager.Instance.Send_Packet_GrowMission();
		// Requests the mission list again and clears the pending selection to -1.
		m_Select_code = -1;
	}

	public void RequestMissionComplete(int code)
	{
		m_Select_code = code;
		WebPacketManager.Instance.Send_Packet_Growup_Reward(code);
	}

	public void OnButton_Final()
	{
		if (m_final)
		{
			// Checks the claimed flag again, so a final reward that is already claimed sends
			// nothing.
			if (missions[0][0].reward == 0)
			{
				SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
				m_Select_code = m_final_code;
				WebPacketManager.Instance.Send_Packet_Growup_Reward(missions[0][0].code);
			}
		}
	}

	public void OnButton_GroupN(int i)
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
		m_index = i;

		// Rebuilds the grid from the current buckets without resorting or requesting data.
		SetData();
	}

	public void OnButton_Close()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Cancel);
		SetVisible(false);

		UI.GetPanel<UIPanel_MainUI>((panel) =>
		{
			if (panel != null)
			{
				panel.Check_SupplyIng(true);
			}
		});
	}
}

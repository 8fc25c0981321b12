/*
 * Holds the grow missions from the server, ordered by group and, within each group, by mission
 * code. The checks read only the first group after that sort: IsValid reports that its first
 * mission is not both reached and rewarded, and CheckNoti reports whether any of its missions is
 * reached but unrewarded. SetData must run before either check.
 */
using System.Collections.Generic;

public class RecvGrowMissionInfo
{
	public List<GrowMissionInfo> growMissions;

	public RecvGrowMissionInfo()
	{
	}

	public void SetData(Recv_GrowMission_Get info)
	{
		// The server list is kept by reference and sorted in place.
		growMissions = info.eml;
		//기본적 정렬
		for(int i = 0 ; i < growMissions.Count ; ++i)
		{
			// For each i, every earlier entry with a larger group is swapped into position i,
			// which leaves the groups ascending; for example, groups 3, 1, 2 become 1, 3, 2 and
			// then 1, 2, 3.
			for(int j =0 ; j < i ; ++j)
			{
				if(growMissions[j].group > growMissions[i].group)
				{
					GrowMissionInfo temp = growMissions[i];
					growMissions[i] = growMissions[j];
					growMissions[j] = temp;
				}
			}
		}

		for(int i = 0 ; i < growMissions.Count ; ++i)
		{
			for(int j = 0 ; j < growMissions[i].ml.Count ; ++j)
			{
				// Same exchange pattern on mission codes, ascending within each group.
				for(int k = 0 ; k < j ; ++k)
				{
					if(growMissions[i].ml[j].code < growMissions[i].ml[k].code)
					{
						GrowMission temp = growMissions[i].ml[j];
						growMissions[i].ml[j] = growMissions[i].ml[k];
						growMissions[i].ml[k] = temp;
					}
				}
			}
		}
	}

	public bool IsValid()
	{
		if( growMissions.Count == 0)
		{
			UnityEngine.Debug.Log("no grow missions");
			return false;
		}
		//보상 체크로는 확인 불가능하므로 달성체크.
		if(TableManager.Get() != null)
		{
			dailyEventMissionInfo table;
			// Needs the first group to have at least one mission.
			TableManager.Get().m_DailyEventMissionInfoTable.GetData(growMissions[0].ml[0].code , out table);
			// The first mission being reached and already rewarded (reward 1) is taken as the
			// whole set being done.
			if(growMissions[0].ml[0].count >= table.conditionValue)
			{
				if(growMissions[0].ml[0].reward == 1)
				{
					UnityEngine.Debug.Log("code :" + growMissions[0].ml[0].code);
					UnityEngine.Debug.Log("count from server :" + growMissions[0].ml[0].count);
					UnityEngine.Debug.Log("count from sheet :" + table.conditionValue);
					UnityEngine.Debug.Log("grow missions all comp");
					return false;
				}
			}
		}
		return true;
	}
	
	public bool CheckNoti()
	{
		for(int i = 0 ; i < growMissions[0].ml.Count ; ++i)
		{
			dailyEventMissionInfo check;
			if(TableManager.Get().m_DailyEventMissionInfoTable.GetData(growMissions[0].ml[i].code , out check))
			{
				// Needs an exact match with the condition value, so a count above it does not
				// raise the notice.
				if(growMissions[0].ml[i].count == check.conditionValue )
				{
					if(growMissions[0].ml[i].reward ==0)
					{
						return true;
					}
				}
			}
			else
			{
				UnityEngine.Debug.Log("Something wrong between server data and Table");
			}
		}
		return false;
	}
}

/*
 * Keeps the client's copy of mission state received from the server for three mission categories:
 * daily, season and achievement. Each category has a list of completed codes, a list of
 * reward-claimed codes, a list of progress entries, and a display list built from the matching
 * TableManager mission table. The SetData_* setters merge incoming server data: the C and O
 * setters flag display entries and add codes without duplicates, and the A setters copy counts,
 * upsert progress entries by code and then call the category's Refresh method. Refresh drops
 * claimed codes from the completed list and closes any mission named as next-open by an earlier
 * unrewarded mission. It then re-sorts the display list. Only the A setters refresh, so a code
 * that is both completed and claimed stays in the completed list until the next count update or an
 * explicit Refresh call.
 */
using System;
using System.Collections.Generic;

/// ---------------------------------------------------------------------------------------------------
/// 작성목적 : 서버로부터 받은 일일임무,시즌임무,업적임무 데이터셋
/// ---------------------------------------------------------------------------------------------------

// 데이터셋
public class RecvMissionData
{
    /// <summary>
    /// Codes of daily missions reported as completed; SetData_DAYC adds without duplicates and
    /// Refresh_DAYA removes any code that also appears in m_Daily_Mission_Old.
    /// </summary>
    public List<int> m_Daily_Mission_Complete;	// 일일임무 완료값
    /// <summary>
    /// Codes whose daily reward has been claimed; nothing here prunes it, so it grows until
    /// ResetData, and it decides both which codes leave the completed list and which missions lock
    /// their successor.
    /// </summary>
    public List<int> m_Daily_Mission_Old;		// 일일임무 완료 보상값
    /// <summary>
    /// Progress entries received for daily missions, at most one per code: SetData_DAYA replaces an
    /// entry with the same m_nCode or appends a new one.
    /// </summary>
    public List<RecvMissionInfo> m_Daily_Mission_Count;
    
    public List<int> m_Season_Mission_Complete;	// 시즌임무 완료값
    public List<int> m_Season_Mission_Old;		// 시즌임무 완료 보상값
    public List<RecvMissionInfo> m_Season_Mission_Count;

    public List<int> m_Achievement_Mission_Complete;	// 업적임무 완료값
    public List<int> m_Achievement_Mission_Old;		// 업적임무 완료 보상값
    public List<RecvMissionInfo> m_Achievement_Mission_Count;

    /// <summary>
    /// Display lists with one entry per row of the matching mission table, built on the first
    /// setter call for the category and updated in place by code; the season and achievement lists
    /// follow the same pattern.
    /// </summary>
    public List<RecvMissionInfo> m_List_Daily;
    public List<RecvMissionInfo> m_List_Season;
    public List<RecvMissionInfo> m_List_Achievement;
    // 초기화
    public RecvMissionData()
    {
        // No field has an initializer, so every list is null at this point and each check creates
        // it; the Clear calls below then act on lists that are already empty.
        if (m_Daily_Mission_Complete == null)
            m_Daily_Mission_Complete = new List<int>();
        if (m_Daily_Mission_Old == null)
            m_Daily_Mission_Old = new List<int>();
        if (m_Daily_Mission_Count == null)
            m_Daily_Mission_Count = new List<RecvMissionInfo>();

        if (m_Season_Mission_Complete == null)
            m_Season_Mission_Complete = new List<int>();
        if (m_Season_Mission_Old == null)
            m_Season_Mission_Old = new List<int>();
        if (m_Season_Mission_Count == null)
            m_Season_Mission_Count = new List<RecvMissionInfo>();

        if (m_Achievement_Mission_Complete == null)
            m_Achievement_Mission_Complete = new List<int>();
        if (m_Achievement_Mission_Old == null)
            m_Achievement_Mission_Old = new List<int>();
        if (m_Achievement_Mission_Count == null)
            m_Achievement_Mission_Count = new List<RecvMissionInfo>();

        if (m_List_Daily == null)
            m_List_Daily = new List<RecvMissionInfo>();
        if (m_List_Season == null)
            m_List_Season = new List<RecvMissionInfo>();
        if (m_List_Achievement == null)
            m_List_Achievement = new List<RecvMissionInfo>();

        m_Daily_Mission_Complete.Clear();
        m_Daily_Mission_Old.Clear();
        m_Daily_Mission_Count.Clear();

        m_Season_Mission_Complete.Clear();
        m_Season_Mission_Old.Clear();
        m_Season_Mission_Count.Clear();

        m_Achievement_Mission_Complete.Clear();
        m_Achievement_Mission_Old.Clear();
        m_Achievement_Mission_Count.Clear();

        m_List_Daily.Clear();
        m_List_Season.Clear();
        m_List_Achievement.Clear();
    }

    // 초기화
    public void ResetData()
    {
        // Same steps as the constructor: any missing list is recreated, then all twelve are
        // emptied, so the next setter call for each category rebuilds its display list from the
        // table.
        if (m_Daily_Mission_Complete == null)
            m_Daily_Mission_Complete = new List<int>();
        if (m_Daily_Mission_Old == null)
            m_Daily_Mission_Old = new List<int>();
        if (m_Daily_Mission_Count == null)
            m_Daily_Mission_Count = new List<RecvMissionInfo>();

        if (m_Season_Mission_Complete == null)
            m_Season_Mission_Complete = new List<int>();
        if (m_Season_Mission_Old == null)
            m_Season_Mission_Old = new List<int>();
        if (m_Season_Mission_Count == null)
            m_Season_Mission_Count = new List<RecvMissionInfo>();

        if (m_Achievement_Mission_Complete == null)
            m_Achievement_Mission_Complete = new List<int>();
        if (m_Achievement_Mission_Old == null)
            m_Achievement_Mission_Old = new List<int>();
        if (m_Achievement_Mission_Count == null)
            m_Achievement_Mission_Count = new List<RecvMissionInfo>();

        if (m_List_Daily == null)
            m_List_Daily = new List<RecvMissionInfo>();
        if (m_List_Season == null)
            m_List_Season = new List<RecvMissionInfo>();
        if (m_List_Achievement == null)
            m_List_Achievement = new List<RecvMissionInfo>();

        // Clear rather than new List keeps the same instances, so any caller holding a reference
        // to one of these lists sees it emptied.
        m_Daily_Mission_Complete.Clear();
        m_Daily_Mission_Old.Clear();
        m_Daily_Mission_Count.Clear();

        m_Season_Mission_Complete.Clear();
        m_Season_Mission_Old.Clear();
        m_Season_Mission_Count.Clear();

        m_Achievement_Mission_Complete.Clear();
        m_Achievement_Mission_Old.Clear();
        m_Achievement_Mission_Count.Clear();

        m_List_Daily.Clear();
        m_List_Season.Clear();
        m_List_Achievement.Clear();
    }

    // 일일임무 완료상태값 데이터 세팅
    public void SetData_DAYC(List<int> info)
    {
        // An empty info list changes nothing apart from the lazy build of the display list below.
        if (m_Daily_Mission_Complete == null)
            m_Daily_Mission_Complete = new List<int>();

        if (m_List_Daily == null)
            m_List_Daily = new List<RecvMissionInfo>();
        // The display list is built only when empty, from every row of the daily mission table,
        // each starting with a count of 0; if the table has no rows the list stays empty and the
        // build is tried again on the next call.
        if(m_List_Daily.Count <= 0)
        {
            int count = 0;
            foreach (System.Collections.Generic.KeyValuePair<long, dailyMissionInfo> pair in TableManager.Get().m_DailyMissionInfoTable.dataMap)
            {
                RecvMissionInfo NewMissionInfo = new RecvMissionInfo(CommonDefine.MissionType.Day, pair.Value.code, 0);

                count++;
                m_List_Daily.Add(NewMissionInfo);
            }
            // Sorted with the mode 0 comparer, the same order Refresh_DAYA leaves the list in at
            // its end.
            m_List_Daily.Sort(new Sort.Sort_Mission(0, true));
        }

        // For each incoming code, the first display entry with that code is marked complete, then
        // the code is appended to m_Daily_Mission_Complete unless already present; a code with no
        // table row is still recorded. Example: info [5, 5, 7] on an empty list leaves [5, 7].
        for (int i = 0; i < info.Count; i++)
        {
            for (int j = 0; j < m_List_Daily.Count; j++)
            {
				if(info[i] == m_List_Daily[j].m_nCode)
                {
                    m_List_Daily[j].SetCompelteState(true);
                    break;
                }
            }

            bool same = false;
            for (int j = 0; j < m_Daily_Mission_Complete.Count; j++)
            {
                if (info[i].Equals(m_Daily_Mission_Complete[j]))
                {
                    same = true;
                    break;
                }
            }

            // Nothing here calls Refresh_DAYA, so a code that is both complete and rewarded stays
            // in m_Daily_Mission_Complete until the next SetData_DAYA or an explicit Refresh_DAYA.
            if (!same)
            {
                m_Daily_Mission_Complete.Add(info[i]);
            }
        }
    }

    // 일일임무 완료보상값 데이터 세팅
    public void SetData_DAYO(List<int> info)
    {
        // Mirrors SetData_DAYC but records claimed rewards: matching display entries get
        // SetRewardState(true) and codes go into m_Daily_Mission_Old once each.
        if (m_Daily_Mission_Old == null)
            m_Daily_Mission_Old = new List<int>();

        if (m_List_Daily == null)
            m_List_Daily = new List<RecvMissionInfo>();
        if (m_List_Daily.Count <= 0)
        {
            int count = 0;
            foreach (System.Collections.Generic.KeyValuePair<long, dailyMissionInfo> pair in TableManager.Get().m_DailyMissionInfoTable.dataMap)
            {
                RecvMissionInfo NewMissionInfo = new RecvMissionInfo(CommonDefine.MissionType.Day, pair.Value.code, 0);

                count++;
                m_List_Daily.Add(NewMissionInfo);
            }
            m_List_Daily.Sort(new Sort.Sort_Mission(0, true));
        }
        
        // Codes added here affect Refresh_DAYA twice: they are pruned from the completed list, and
        // a rewarded mission no longer locks the mission named by its nextOpenCode.
        for (int i = 0; i < info.Count; i++)
        {
            for (int j = 0; j < m_List_Daily.Count; j++)
            {
                if (info[i] == m_List_Daily[j].m_nCode)
                {
                    m_List_Daily[j].SetRewardState(true);
                    break;
                }
            }

            bool same = false;
            for (int j = 0; j < m_Daily_Mission_Old.Count; j++)
            {
                if (info[i].Equals(m_Daily_Mission_Old[j]))
                {
                    same = true;
                    break;
                }
            }

            if (!same)
            {
                m_Daily_Mission_Old.Add(info[i]);
            }
        }
    }

    // 일일임무 달성횟수 데이터 세팅
    public void SetData_DAYA(RecvMissionInfo info)
    {
        // Single-entry update from the server; the list overload below does the same for many
        // entries with one refresh at the end.
        if (m_Daily_Mission_Count == null)
            m_Daily_Mission_Count = new List<RecvMissionInfo>();

        if (m_List_Daily == null)
            m_List_Daily = new List<RecvMissionInfo>();
        // Unlike the C and O setters, this build does not sort; Refresh_DAYA at the end sorts the
        // list anyway.
        if (m_List_Daily.Count <= 0)
        {
            int count = 0;
            foreach (System.Collections.Generic.KeyValuePair<long, dailyMissionInfo> pair in TableManager.Get().m_DailyMissionInfoTable.dataMap)
            {
                RecvMissionInfo NewMissionInfo = new RecvMissionInfo(CommonDefine.MissionType.Day, pair.Value.code, 0);

                count++;
                m_List_Daily.Add(NewMissionInfo);
            }
        }
        // Copies the incoming count onto the first display entry with the same code; a code with
        // no table row updates no display entry but is still kept in m_Daily_Mission_Count.
        for (int i = 0; i < m_List_Daily.Count; i++)
        {
            if (info.m_nCode.Equals(m_List_Daily[i].m_nCode))
            {
                m_List_Daily[i].SetCount(info.m_nCount);
                break;
            }
        }

        // Upsert by code: an existing entry is replaced by the passed object, otherwise it is
        // appended, so the list holds one entry per code.
        bool same = false;
        for (int i = 0; i < m_Daily_Mission_Count.Count; i++)
        {
            if (info.m_nCode.Equals(m_Daily_Mission_Count[i].m_nCode))
            {
                m_Daily_Mission_Count[i] = info;
                same = true;
                break;
            }
        }

        if(!same)
        {
            m_Daily_Mission_Count.Add(info);
        }

        // Refresh runs after every single update, so a batch should go through the list overload
        // to refresh once.
        Refresh_DAYA();
    }

    // 일일임무 달성횟수 데이터 세팅
    public void SetData_DAYA(List<RecvMissionInfo> info)
    {
        // Same per-entry steps as the single overload, applied to each element of info in order;
        // if info holds the same code twice, the later element wins in both lists.
        if (m_Daily_Mission_Count == null)
            m_Daily_Mission_Count = new List<RecvMissionInfo>();

        if (m_List_Daily == null)
            m_List_Daily = new List<RecvMissionInfo>();
        if (m_List_Daily.Count <= 0)
        {
            int count = 0;
            foreach (System.Collections.Generic.KeyValuePair<long, dailyMissionInfo> pair in TableManager.Get().m_DailyMissionInfoTable.dataMap)
            {
                RecvMissionInfo NewMissionInfo = new RecvMissionInfo(CommonDefine.MissionType.Day, pair.Value.code, 0);

                count++;
                m_List_Daily.Add(NewMissionInfo);
            }
        }

        for (int i = 0; i < info.Count; i++)
        {
            for (int j = 0; j < m_List_Daily.Count; j++)
            {
                if (info[i].m_nCode.Equals(m_List_Daily[j].m_nCode))
                {
                    m_List_Daily[j].SetCount(info[i].m_nCount);
                    break;
                }
            }

            bool same = false;
            for (int j = 0; j < m_Daily_Mission_Count.Count; j++)
            {
                if (info[i].m_nCode.Equals(m_Daily_Mission_Count[j].m_nCode))
                {
                    m_Daily_Mission_Count[j] = info[i];
                    same = true;
                    break;
                }
            }

            if (!same)
            {
                m_Daily_Mission_Count.Add(info[i]);
            }
        }

        // One refresh after the whole batch; it also runs when info is empty.
        Refresh_DAYA();
    }

    // 일일임무 데이터 갱신
    public void Refresh_DAYA()
    {
        // 갯수 갱신        
        for (int i = 0; i < m_Daily_Mission_Count.Count; i++)
        {
            m_Daily_Mission_Count[i].RefreshData();
        }

        // 완료상태목록에서 보상받기 이미한것을 지운다
        for (int i = 0; i < m_Daily_Mission_Complete.Count; i++)
        {
            for (int j = 0; j < m_Daily_Mission_Old.Count; j++)
            {
                // RemoveAt shifts later items down one place, so i-- makes the loop re-read the
                // same index; without it the item after each removed one would be skipped.
                // Example: [3, 4, 9] with Old [3, 4] leaves [9] after checking index 0 three
                // times.
                if(m_Daily_Mission_Complete[i].Equals(m_Daily_Mission_Old[j]))
                {
                    m_Daily_Mission_Complete.RemoveAt(i);
                    i--;
                    break;
                }
            }
        }

        // Display entries are refreshed before the mode 1 sort, so the sort and the walk below see
        // their updated state.
        for (int i = 0; i < m_List_Daily.Count; i++)
        {
            m_List_Daily[i].RefreshData();
        }
        // The lock walk below depends on this order: a mission can only lock a mission that comes
        // after it in mode 1 order.
        m_List_Daily.Sort(new Sort.Sort_Mission(1, true));

        // nextOpenCode carries the successor code from the last unrewarded mission with a nonzero
        // nextOpenCode seen so far; it is not reset per entry, so it stays in effect until another
        // such mission replaces it.
        long nextOpenCode = 0;
        for (int i = 0; i < m_List_Daily.Count; i++)
        {
            // Example: A has code 10 and nextOpenCode 11 and is not rewarded, B has code 11 and
            // follows A. At A the value 0 differs from 10, so A is open and the value becomes 11;
            // at B it matches, so B is closed. Once A's code is in m_Daily_Mission_Old the value
            // stays 0 and B opens.
            if (nextOpenCode.Equals(m_List_Daily[i].m_nCode))
            {
                m_List_Daily[i].SetOpenState(false);
            }
            else
            {
                m_List_Daily[i].SetOpenState(true);
            }

            // A mission with nextOpenCode 0 names no successor and leaves the carried value
            // unchanged.
            if (m_List_Daily[i].m_TableData_Daily.nextOpenCode != 0)
            {
                bool same = false;
                // This scan has no break; it only decides whether the current mission's reward has
                // been claimed.
                for (int j = 0; j < m_Daily_Mission_Old.Count; j++)
                {
                    if (m_List_Daily[i].m_nCode.Equals(m_Daily_Mission_Old[j]))
                    {
                        same = true;
                    }
                }

                if (!same)
                {
                    nextOpenCode = m_List_Daily[i].m_TableData_Daily.nextOpenCode;
                }
            }
        }

        // The list is returned to mode 0 order, the order the C and O setters also sort by, after
        // the open flags are set.
        m_List_Daily.Sort(new Sort.Sort_Mission(0, true));
    }

    // 시즌임무 완료상태값 데이터 세팅
    public void SetData_SEAC(List<int> info)
    {
        // Season counterpart of SetData_DAYC, built from the season mission table and recording
        // into m_Season_Mission_Complete; it also leaves pruning to Refresh_SEAA.
        if (m_Season_Mission_Complete == null)
            m_Season_Mission_Complete = new List<int>();

        if (m_List_Season == null)
            m_List_Season = new List<RecvMissionInfo>();
        if (m_List_Season.Count <= 0)
        {
            int count = 0;
            foreach (System.Collections.Generic.KeyValuePair<long, seasonMissionInfo> pair in TableManager.Get().m_SeasonMissionInfoTable.dataMap)
            {
                RecvMissionInfo NewMissionInfo = new RecvMissionInfo(CommonDefine.MissionType.Season, pair.Value.code, 0);

                count++;
                m_List_Season.Add(NewMissionInfo);
            }
            m_List_Season.Sort(new Sort.Sort_Mission(0, true));
        }

        // Example: info [8, 2, 8] appends 8 and 2 once each and marks both matching season entries
        // complete; the repeated 8 only sets the flag again.
        for (int i = 0; i < info.Count; i++)
        {
            for (int j = 0; j < m_List_Season.Count; j++)
            {
                if (info[i] == m_List_Season[j].m_nCode)
                {
                    m_List_Season[j].SetCompelteState(true);
                    break;
                }
            }

            bool same = false;
            for (int j = 0; j < m_Season_Mission_Complete.Count; j++)
            {
                if (info[i].Equals(m_Season_Mission_Complete[j]))
                {
                    same = true;
                    break;
                }
            }

            if (!same)
            {
                m_Season_Mission_Complete.Add(info[i]);
            }
        }
    }

    // 시즌임무 완료보상값 데이터 세팅
    public void SetData_SEAO(List<int> info)
    {
        // Season counterpart of SetData_DAYO: claimed codes land in m_Season_Mission_Old once each
        // and decide pruning and locking in Refresh_SEAA.
        if (m_Season_Mission_Old == null)
            m_Season_Mission_Old = new List<int>();

        if (m_List_Season == null)
            m_List_Season = new List<RecvMissionInfo>();
        if (m_List_Season.Count <= 0)
        {
            int count = 0;
            foreach (System.Collections.Generic.KeyValuePair<long, seasonMissionInfo> pair in TableManager.Get().m_SeasonMissionInfoTable.dataMap)
            {
                RecvMissionInfo NewMissionInfo = new RecvMissionInfo(CommonDefine.MissionType.Season, pair.Value.code, 0);

                count++;
                m_List_Season.Add(NewMissionInfo);
            }
            m_List_Season.Sort(new Sort.Sort_Mission(0, true));
        }

        for (int i = 0; i < info.Count; i++)
        {
            for (int j = 0; j < m_List_Season.Count; j++)
            {
                if (info[i] == m_List_Season[j].m_nCode)
                {
                    m_List_Season[j].SetRewardState(true);
                    break;
                }
            }

            bool same = false;
            for (int j = 0; j < m_Season_Mission_Old.Count; j++)
            {
                if (info[i].Equals(m_Season_Mission_Old[j]))
                {
                    same = true;
                    break;
                }
            }

            if (!same)
            {
                m_Season_Mission_Old.Add(info[i]);
            }
        }
    }

    // 시즌임무 달성횟수 데이터 세팅
    public void SetData_SEAA(RecvMissionInfo info)
    {
        // Season counterpart of the single SetData_DAYA; its lazy build is likewise unsorted
        // because Refresh_SEAA sorts at the end.
        if (m_Season_Mission_Count == null)
            m_Season_Mission_Count = new List<RecvMissionInfo>();

        if (m_List_Season == null)
            m_List_Season = new List<RecvMissionInfo>();
        if (m_List_Season.Count <= 0)
        {
            int count = 0;
            foreach (System.Collections.Generic.KeyValuePair<long, seasonMissionInfo> pair in TableManager.Get().m_SeasonMissionInfoTable.dataMap)
            {
                RecvMissionInfo NewMissionInfo = new RecvMissionInfo(CommonDefine.MissionType.Season, pair.Value.code, 0);

                count++;
                m_List_Season.Add(NewMissionInfo);
            }
        }

        for (int i = 0; i < m_List_Season.Count; i++)
        {
            if (info.m_nCode.Equals(m_List_Season[i].m_nCode))
            {
                m_List_Season[i].SetCount(info.m_nCount);
                break;
            }
        }

        // The passed object replaces any stored entry with the same code, keeping one progress
        // entry per season mission code.
        bool same = false;
        for (int i = 0; i < m_Season_Mission_Count.Count; i++)
        {
            if (info.m_nCode.Equals(m_Season_Mission_Count[i].m_nCode))
            {
                m_Season_Mission_Count[i] = info;
                same = true;
                break;
            }
        }

        if (!same)
        {
            m_Season_Mission_Count.Add(info);
        }

        Refresh_SEAA();
    }

    // 시즌임무 달성횟수 데이터 세팅
    public void SetData_SEAA(List<RecvMissionInfo> info)
    {
        // Batch form: each element is applied as in the single overload, duplicates of a code
        // resolve to the last one, and Refresh_SEAA runs once after the loop.
        if (m_Season_Mission_Count == null)
            m_Season_Mission_Count = new List<RecvMissionInfo>();

        if (m_List_Season == null)
            m_List_Season = new List<RecvMissionInfo>();
        if (m_List_Season.Count <= 0)
        {
            int count = 0;
            foreach (System.Collections.Generic.KeyValuePair<long, seasonMissionInfo> pair in TableManager.Get().m_SeasonMissionInfoTable.dataMap)
            {
                RecvMissionInfo NewMissionInfo = new RecvMissionInfo(CommonDefine.MissionType.Season, pair.Value.code, 0);

                count++;
                m_List_Season.Add(NewMissionInfo);
            }
        }

        for (int i = 0; i < info.Count; i++)
        {
            for (int j = 0; j < m_List_Season.Count; j++)
            {
                if (info[i].m_nCode.Equals(m_List_Season[j].m_nCode))
                {
                    m_List_Season[j].SetCount(info[i].m_nCount);
                    break;
                }
            }

            bool same = false;
            for (int j = 0; j < m_Season_Mission_Count.Count; j++)
            {
                if (info[i].m_nCode.Equals(m_Season_Mission_Count[j].m_nCode))
                {
                    m_Season_Mission_Count[j] = info[i];
                    same = true;
                    break;
                }
            }

            if (!same)
            {
                m_Season_Mission_Count.Add(info[i]);
            }
        }

        Refresh_SEAA();
    }

    // 시즌임무 데이터 갱신
    public void Refresh_SEAA()
    {
        // 갯수 갱신        
        for (int i = 0; i < m_Season_Mission_Count.Count; i++)
        {
            m_Season_Mission_Count[i].RefreshData();
        }
        // Only the season category sorts its progress list, using the mode 0 comparer after every
        // entry refreshes; the daily and achievement progress lists keep arrival order.
        m_Season_Mission_Count.Sort(new Sort.Sort_Mission(0, true));

        // 완료상태목록에서 보상받기 이미한것을 지운다
        for (int i = 0; i < m_Season_Mission_Complete.Count; i++)
        {
            for (int j = 0; j < m_Season_Mission_Old.Count; j++)
            {
                if (m_Season_Mission_Complete[i].Equals(m_Season_Mission_Old[j]))
                {
                    // Same backward step as the daily refresh: after RemoveAt the next code moves
                    // into index i, so i-- makes sure it is checked.
                    m_Season_Mission_Complete.RemoveAt(i);
                    i--;
                    break;
                }
            }
        }

        for (int i = 0; i < m_List_Season.Count; i++)
        {
            m_List_Season[i].RefreshData();
        }
        // Mode 1 order fixes which mission's nextOpenCode is seen first during the lock walk
        // below.
        m_List_Season.Sort(new Sort.Sort_Mission(1, true));

        // Starting at 0, missions before the first unrewarded predecessor with a nonzero
        // nextOpenCode are open unless their own code is 0.
        long nextOpenCode = 0;
        for (int i = 0; i < m_List_Season.Count; i++)
        {
            if (nextOpenCode.Equals(m_List_Season[i].m_nCode))
            {
                m_List_Season[i].SetOpenState(false);
            }
            else
            {
                m_List_Season[i].SetOpenState(true);
            }

            // Only the season table's nextOpenCode is read here, through m_TableData_Season; a
            // rewarded mission keeps the carried value as it was.
            if(m_List_Season[i].m_TableData_Season.nextOpenCode != 0)
            {
                bool same = false;
                for (int j = 0; j < m_Season_Mission_Old.Count; j++)
                {
                    if (m_List_Season[i].m_nCode.Equals(m_Season_Mission_Old[j]))
                    {
                        same = true;
                    }
                }

                if(!same)
                {
                    nextOpenCode = m_List_Season[i].m_TableData_Season.nextOpenCode;
                }
            }
        }

        // Ends in mode 0 order, matching the order used when the season list was first built by
        // the C and O setters.
        m_List_Season.Sort(new Sort.Sort_Mission(0, true));

    }

    // 업적임무 완료상태값 데이터 세팅
    public void SetData_ACHC(List<int> info)
    {
        // Achievement counterpart of SetData_DAYC using the achievement mission table; completed
        // codes are deduplicated and the display entries flagged, with no refresh.
        if (m_Achievement_Mission_Complete == null)
            m_Achievement_Mission_Complete = new List<int>();

        if (m_List_Achievement == null)
            m_List_Achievement = new List<RecvMissionInfo>();
        if (m_List_Achievement.Count <= 0)
        {
            int count = 0;
            foreach (System.Collections.Generic.KeyValuePair<long, achievementMissionInfo> pair in TableManager.Get().m_AchievementMissionInfoTable.dataMap)
            {
                RecvMissionInfo NewMissionInfo = new RecvMissionInfo(CommonDefine.MissionType.Achievement, pair.Value.code, 0);

                count++;
                m_List_Achievement.Add(NewMissionInfo);
            }
            m_List_Achievement.Sort(new Sort.Sort_Mission(0, true));
        }

        // A code absent from the achievement table marks no display entry but is still appended to
        // m_Achievement_Mission_Complete.
        for (int i = 0; i < info.Count; i++)
        {
            for (int j = 0; j < m_List_Achievement.Count; j++)
            {
                if (info[i] == m_List_Achievement[j].m_nCode)
                {
                    m_List_Achievement[j].SetCompelteState(true);
                    break;
                }
            }

            bool same = false;
            for (int j = 0; j < m_Achievement_Mission_Complete.Count; j++)
            {
                if (info[i].Equals(m_Achievement_Mission_Complete[j]))
                {
                    same = true;
                    break;
                }
            }

            if (!same)
            {
                m_Achievement_Mission_Complete.Add(info[i]);
            }
        }
    }

    // 업적임무 완료보상값 데이터 세팅
    public void SetData_ACHO(List<int> info)
    {
        // Achievement counterpart of SetData_DAYO; each claimed code is stored once in
        // m_Achievement_Mission_Old, which CheckMissionComplete_Achievement later scans.
        if (m_Achievement_Mission_Old == null)
            m_Achievement_Mission_Old = new List<int>();

        if (m_List_Achievement == null)
            m_List_Achievement = new List<RecvMissionInfo>();
        if (m_List_Achievement.Count <= 0)
        {
            int count = 0;
            foreach (System.Collections.Generic.KeyValuePair<long, achievementMissionInfo> pair in TableManager.Get().m_AchievementMissionInfoTable.dataMap)
            {
                RecvMissionInfo NewMissionInfo = new RecvMissionInfo(CommonDefine.MissionType.Achievement, pair.Value.code, 0);

                count++;
                m_List_Achievement.Add(NewMissionInfo);
            }
            m_List_Achievement.Sort(new Sort.Sort_Mission(0, true));
        }
        
        for (int i = 0; i < info.Count; i++)
        {
            for (int j = 0; j < m_List_Achievement.Count; j++)
            {
                if (info[i] == m_List_Achievement[j].m_nCode)
                {
                    m_List_Achievement[j].SetRewardState(true);
                    break;
                }
            }

            bool same = false;
            for (int j = 0; j < m_Achievement_Mission_Old.Count; j++)
            {
                if (info[i].Equals(m_Achievement_Mission_Old[j]))
                {
                    same = true;
                    break;
                }
            }

            if (!same)
            {
                m_Achievement_Mission_Old.Add(info[i]);
            }
        }
    }

    // 업적임무 달성횟수 데이터 세팅
    public void SetData_ACHA(RecvMissionInfo info)
    {
        // Achievement counterpart of the single SetData_DAYA: it copies the count onto the display
        // entry, upserts into m_Achievement_Mission_Count and then refreshes.
        if (m_Achievement_Mission_Count == null)
            m_Achievement_Mission_Count = new List<RecvMissionInfo>();

        if (m_List_Achievement == null)
            m_List_Achievement = new List<RecvMissionInfo>();
        if (m_List_Achievement.Count <= 0)
        {
            int count = 0;
            foreach (System.Collections.Generic.KeyValuePair<long, achievementMissionInfo> pair in TableManager.Get().m_AchievementMissionInfoTable.dataMap)
            {
                RecvMissionInfo NewMissionInfo = new RecvMissionInfo(CommonDefine.MissionType.Achievement, pair.Value.code, 0);

                count++;
                m_List_Achievement.Add(NewMissionInfo);
            }
        }

        for (int i = 0; i < m_List_Achievement.Count; i++)
        {
            if (info.m_nCode.Equals(m_List_Achievement[i].m_nCode))
            {
                m_List_Achievement[i].SetCount(info.m_nCount);
                break;
            }
        }

        bool same = false;
        for (int i = 0; i < m_Achievement_Mission_Count.Count; i++)
        {
            if (info.m_nCode.Equals(m_Achievement_Mission_Count[i].m_nCode))
            {
                m_Achievement_Mission_Count[i] = info;
                same = true;
                break;
            }
        }

        if (!same)
        {
            m_Achievement_Mission_Count.Add(info);
        }

        // Refresh_ACHA runs after each single update, pruning completed codes and recomputing open
        // flags.
        Refresh_ACHA();
    }

    // 업적임무 달성횟수 데이터 세팅
    public void SetData_ACHA(List<RecvMissionInfo> info)
    {
        // Batch form for achievements; one Refresh_ACHA runs after all elements, including when
        // info is empty.
        if (m_Achievement_Mission_Count == null)
            m_Achievement_Mission_Count = new List<RecvMissionInfo>();

        if (m_List_Achievement == null)
            m_List_Achievement = new List<RecvMissionInfo>();
        if (m_List_Achievement.Count <= 0)
        {
            int count = 0;
            foreach (System.Collections.Generic.KeyValuePair<long, achievementMissionInfo> pair in TableManager.Get().m_AchievementMissionInfoTable.dataMap)
            {
                RecvMissionInfo NewMissionInfo = new RecvMissionInfo(CommonDefine.MissionType.Achievement, pair.Value.code, 0);

                count++;
                m_List_Achievement.Add(NewMissionInfo);
            }
        }

        for (int i = 0; i < info.Count; i++)
        {
            for (int j = 0; j < m_List_Achievement.Count; j++)
            {
                if (info[i].m_nCode.Equals(m_List_Achievement[j].m_nCode))
                {
                    m_List_Achievement[j].SetCount(info[i].m_nCount);
                    break;
                }
            }

            bool same = false;
            for (int j = 0; j < m_Achievement_Mission_Count.Count; j++)
            {
                if (info[i].m_nCode.Equals(m_Achievement_Mission_Count[j].m_nCode))
                {
                    m_Achievement_Mission_Count[j] = info[i];
                    same = true;
                    break;
                }
            }

            if (!same)
            {
                m_Achievement_Mission_Count.Add(info[i]);
            }
        }

        Refresh_ACHA();
    }

    // 업적임무 데이터 갱신
    public void Refresh_ACHA()
    {
        // 갯수 갱신
        for (int i = 0; i < m_Achievement_Mission_Count.Count; i++)
        {
            // Unlike Refresh_SEAA, the achievement progress list is not sorted after this loop.
            m_Achievement_Mission_Count[i].RefreshData();
        }

        // 완료상태목록에서 보상받기 이미한것을 지운다
        for (int i = 0; i < m_Achievement_Mission_Complete.Count; i++)
        {
            for (int j = 0; j < m_Achievement_Mission_Old.Count; j++)
            {
                // Claimed achievement codes leave the completed list; the i-- after RemoveAt
                // re-checks the item that moved into index i.
                if (m_Achievement_Mission_Complete[i].Equals(m_Achievement_Mission_Old[j]))
                {
                    m_Achievement_Mission_Complete.RemoveAt(i);
                    i--;
                    break;
                }
            }
        }

        for (int i = 0; i < m_List_Achievement.Count; i++)
        {
            m_List_Achievement[i].RefreshData();
        }
        // The open-state walk relies on mode 1 order, the same as in the daily and season refresh
        // methods.
        m_List_Achievement.Sort(new Sort.Sort_Mission(1, true));

        // Carries the successor code of the most recent unrewarded achievement with a nonzero
        // nextOpenCode; the entry with that code is marked closed when reached.
        long nextOpenCode = 0;
        for (int i = 0; i < m_List_Achievement.Count; i++)
        {
            if (nextOpenCode.Equals(m_List_Achievement[i].m_nCode))
            {
                m_List_Achievement[i].SetOpenState(false);
            }
            else
            {
                m_List_Achievement[i].SetOpenState(true);
            }

            if (m_List_Achievement[i].m_TableData_Achievement.nextOpenCode != 0)
            {
                bool same = false;
                for (int j = 0; j < m_Achievement_Mission_Old.Count; j++)
                {
                    if (m_List_Achievement[i].m_nCode.Equals(m_Achievement_Mission_Old[j]))
                    {
                        same = true;
                    }
                }

                if (!same)
                {
                    // Example: if achievement 30 comes before 31 in mode 1 order, names 31 and is
                    // unrewarded, this line stores 31 and entry 31 is closed when reached; a later
                    // unrewarded mission naming 32 would switch the carried value to 32.
                    nextOpenCode = m_List_Achievement[i].m_TableData_Achievement.nextOpenCode;
                }
            }
        }

        // Restores mode 0 order after the flags are set.
        m_List_Achievement.Sort(new Sort.Sort_Mission(0, true));
    }

    // 일일목록에 보상받기 한 임무가 있는지 검사
    public bool CheckMissionComplete_Daily(int code)
    {
        // Returns true when code is in m_Daily_Mission_Old, meaning its reward was recorded
        // through SetData_DAYO; an empty list or unknown code gives false. It does not look at the
        // completed list.
        bool same = false;
        for (int i = 0; i < m_Daily_Mission_Old.Count; i++)
        {
            if (m_Daily_Mission_Old[i].Equals(code))
            {
                same = true;
                break;
            }
        }

        return same;
    }

    // 시즌목록에 보상받기 한 임무가 있는지 검사
    public bool CheckMissionComplete_Season(int code)
    {
        // Same linear scan over m_Season_Mission_Old; true only for codes passed to SetData_SEAO
        // since construction or the last ResetData.
        bool same = false;
        for (int i = 0; i < m_Season_Mission_Old.Count; i++)
        {
            if (m_Season_Mission_Old[i].Equals(code))
            {
                same = true;
                break;
            }
        }

        return same;
    }

    // 업적목록에 보상받기 한 임무가 있는지 검사
    public bool CheckMissionComplete_Achievement(int code)
    {
        // Same check for achievements against m_Achievement_Mission_Old; it stops at the first
        // match and returns false when nothing matches.
        bool same = false;
        for (int i = 0; i < m_Achievement_Mission_Old.Count; i++)
        {
            if (m_Achievement_Mission_Old[i].Equals(code))
            {
                same = true;
                break;
            }
        }

        return same;
    }
}

/*
 * Wraps one received mission entry, built from a type, a code and a progress count. The type picks
 * one of three tables (daily, season or achievement). The constructor and RefreshData look up the
 * row for the code, mark the mission complete when the count reaches the row's conditionValue, and
 * ask DataManager's mission data for the reward flag. Only the constructor copies the row's group,
 * type text and present step. SetCount changes the count alone, so RefreshData must follow it for
 * the flags to catch up, while the two state setters force a flag and move the count to the
 * condition value.
 */
using UnityEngine;

public class RecvMissionInfo
{
    /// <summary>
    /// Table rows for the entry. This class only ever writes the one matching m_nType, so the other
    /// two stay null unless set from outside.
    /// </summary>
    public dailyMissionInfo m_TableData_Daily;
    public seasonMissionInfo m_TableData_Season;
    public achievementMissionInfo m_TableData_Achievement;

    public RecvMissionInfo(int type, long code, long count)
    {
        m_nType = type;
        m_nCode = code;
        m_nCount = count;
        // Every entry starts open, and only SetOpenState changes that.
        m_bOpen = true;

        // A type matching none of the three branches leaves both flags false, m_Group and
        // m_PresentStep at 0, and m_MissionType null.
        if (m_nType.Equals(CommonDefine.MissionType.Day))
        {
            TableManager.Get().m_DailyMissionInfoTable.GetData(m_nCode, out m_TableData_Daily);

            // When the lookup yields no row, derivation is skipped and the flags keep their false
            // defaults.
            if(m_TableData_Daily != null)
            {
                // Completion means the count is at or above the condition. With a conditionValue
                // of 5, a count of 5 or 6 is complete and 4 is not.
                if (m_nCount >= m_TableData_Daily.conditionValue)
                    m_bCompelete = true;
                else
                    m_bCompelete = false;

                // The reward flag is not derived from the count. It comes from the shared mission
                // data, queried with the code narrowed to int.
                m_bReward = DataManager.Instance.m_RecvMissionData.CheckMissionComplete_Daily((int)m_nCode);

                // These display fields are filled only here; RefreshData never rereads them.
                m_Group = m_TableData_Daily.Group;
                m_MissionType = m_TableData_Daily.type;
                m_PresentStep = m_TableData_Daily.presentStep;
            }
        }
        else if (m_nType.Equals(CommonDefine.MissionType.Season))
        {
            TableManager.Get().m_SeasonMissionInfoTable.GetData(m_nCode, out m_TableData_Season);

            if (m_TableData_Season != null)
            {
                if (m_nCount >= m_TableData_Season.conditionValue)
                    m_bCompelete = true;
                else
                    m_bCompelete = false;

                m_bReward = DataManager.Instance.m_RecvMissionData.CheckMissionComplete_Season((int)m_nCode);

                m_Group = m_TableData_Season.Group;
                m_MissionType = m_TableData_Season.type;
                m_PresentStep = m_TableData_Season.presentStep;
            }
        }
        else if (m_nType.Equals(CommonDefine.MissionType.Achievement))
        {
            TableManager.Get().m_AchievementMissionInfoTable.GetData(m_nCode, out m_TableData_Achievement);

            if(m_TableData_Achievement != null)
            {
                if (m_nCount >= m_TableData_Achievement.conditionValue)
                    m_bCompelete = true;
                else
                    m_bCompelete = false;

                m_bReward = DataManager.Instance.m_RecvMissionData.CheckMissionComplete_Achievement((int)m_nCode);

                m_Group = m_TableData_Achievement.Group;
                m_MissionType = m_TableData_Achievement.type;
                m_PresentStep = m_TableData_Achievement.presentStep;
            }
        }
    }

 
    public int m_nType { get; private set; }
    public long m_nCode { get; private set; }
    public long m_nCount { get; private set; }
    public bool m_bCompelete { get; private set; }
    public bool m_bReward { get; private set; }
    public bool m_bOpen { get; private set; }
    public long m_Group { get; private set; }
    public string m_MissionType { get; private set; }
    public long m_PresentStep { get; private set; }
    

    /// <summary>
    /// Rereads the row and recomputes both flags from the current m_nCount, for use after SetCount
    /// or after the shared mission data changes. Group, mission type and present step stay as the
    /// constructor set them.
    /// </summary>
    public void RefreshData()
    {
        if (m_nType.Equals(CommonDefine.MissionType.Day))
        {
            TableManager.Get().m_DailyMissionInfoTable.GetData(m_nCode, out m_TableData_Daily);

            if(m_TableData_Daily != null)
            {
                if (m_nCount >= m_TableData_Daily.conditionValue)
                    m_bCompelete = true;
                else
                    m_bCompelete = false;

                m_bReward = DataManager.Instance.m_RecvMissionData.CheckMissionComplete_Daily((int)m_nCode);
            }
        }
        else if (m_nType.Equals(CommonDefine.MissionType.Season))
        {
            TableManager.Get().m_SeasonMissionInfoTable.GetData(m_nCode, out m_TableData_Season);

            if(m_TableData_Season != null)
            {
                if (m_nCount >= m_TableData_Season.conditionValue)
                    m_bCompelete = true;
                else
                    m_bCompelete = false;

                m_bReward = DataManager.Instance.m_RecvMissionData.CheckMissionComplete_Season((int)m_nCode);
            }
        }
        else if (m_nType.Equals(CommonDefine.MissionType.Achievement))
        {
            TableManager.Get().m_AchievementMissionInfoTable.GetData(m_nCode, out m_TableData_Achievement);

            if (m_TableData_Achievement != null)
            {
                if (m_nCount >= m_TableData_Achievement.conditionValue)
                    m_bCompelete = true;
                else
                    m_bCompelete = false;

                m_bReward = DataManager.Instance.m_RecvMissionData.CheckMissionComplete_Achievement((int)m_nCode);
            }
        }
    }

    /// <summary>
    /// Does not touch m_bCompelete, so an entry whose count now meets its condition still reads
    /// incomplete until RefreshData runs.
    /// </summary>
    public void SetCount(long count)
    {
        m_nCount = count;
    }

    /// <summary>
    /// Sets the flag as given, then, if the row is found, moves the count to the row's
    /// conditionValue. With a conditionValue of 10, passing false still leaves a count of 10, so a
    /// following RefreshData reports the mission complete.
    /// </summary>
    public void SetCompelteState(bool state)
    {
        m_bCompelete = state;

        if(m_nType.Equals(CommonDefine.MissionType.Day))
        {
            if(TableManager.Get().m_DailyMissionInfoTable.GetData(m_nCode, out m_TableData_Daily))
                m_nCount = m_TableData_Daily.conditionValue;
        }
        else if (m_nType.Equals(CommonDefine.MissionType.Season))
        {
            if (TableManager.Get().m_SeasonMissionInfoTable.GetData(m_nCode, out m_TableData_Season))
                m_nCount = m_TableData_Season.conditionValue;
        }
        else if (m_nType.Equals(CommonDefine.MissionType.Achievement))
        {
            if (TableManager.Get().m_AchievementMissionInfoTable.GetData(m_nCode, out m_TableData_Achievement))
                m_nCount = m_TableData_Achievement.conditionValue;
        }
    }

    /// <summary>
    /// Uses the same count adjustment as SetCompelteState. The reward flag set here holds until a
    /// RefreshData call reads it again from the shared mission data.
    /// </summary>
    public void SetRewardState(bool state)
    {
        m_bReward = state;

        if (m_nType.Equals(CommonDefine.MissionType.Day))
        {
            if (TableManager.Get().m_DailyMissionInfoTable.GetData(m_nCode, out m_TableData_Daily))
                m_nCount = m_TableData_Daily.conditionValue;
        }
        else if (m_nType.Equals(CommonDefine.MissionType.Season))
        {
            if (TableManager.Get().m_SeasonMissionInfoTable.GetData(m_nCode, out m_TableData_Season))
                m_nCount = m_TableData_Season.conditionValue;
        }
        else if (m_nType.Equals(CommonDefine.MissionType.Achievement))
        {
            if (TableManager.Get().m_AchievementMissionInfoTable.GetData(m_nCode, out m_TableData_Achievement))
                m_nCount = m_TableData_Achievement.conditionValue;
        }
    }

    public void SetOpenState(bool state)
    {
        m_bOpen = state;
    }
}

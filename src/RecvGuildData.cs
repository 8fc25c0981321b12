/*
 * Caches guild state received from the server: the player's own guild summary, the joined and
 * recommended guild lists, the member roster, pending join requests and guild chat/log entries.
 * RecvGuildData owns these collections. Its SetData_* overloads either adopt a ready list, append
 * one entry, or clear the list and rebuild it from raw server records by wrapping each one in
 * RecvGuildInfo, RecvGuildListInfo, RecvGuildUserInfo or RecvGuildChatInfo. Lookups and removals
 * match entries by guild ID or user ID and act on the first match only. Rebuilding the member
 * roster also writes the local player's guild grade into the DataManager singleton's guild
 * summary.
 */
using System.Collections.Generic;
using System;

public class RecvGuildData
{
    public RecvGuildInfo m_GuildInfo;
    public List<RecvGuildListInfo> m_List_Join;
    public List<RecvGuildListInfo> m_ListRecommend;
    public List<RecvGuildUserInfo> m_ListGuildMember;
    public List<RecvGuildUserInfo> m_ListGuildJoinRequest;
    public List<RecvGuildChatInfo> m_ListGuildChat;

    public int m_CurGuildIcon;
    public string m_CurGuildName;

    public bool m_GuildMember;

    /// <summary>
    /// Starts at -1 here and in the constructor; ResetData leaves it unchanged.
    /// </summary>
    public long m_TargetGuildMember_ID = -1;

    public bool m_JoinLimit;

    public RecvGuildData()
    {
        m_GuildInfo = new RecvGuildInfo();
        m_List_Join = new List<RecvGuildListInfo>();
        m_ListRecommend = new List<RecvGuildListInfo>();
        m_ListGuildMember = new List<RecvGuildUserInfo>();
        m_ListGuildJoinRequest = new List<RecvGuildUserInfo>();
        m_ListGuildChat = new List<RecvGuildChatInfo>();

        m_TargetGuildMember_ID = -1;
    }

    public void SetCurGuild(int em, string na)
    {
        m_CurGuildIcon = em;
        m_CurGuildName = na;
    }

    /// <summary>
    /// Replaces the summary and every list with fresh empty instances. The current-guild icon and
    /// name, the flags and the target member ID keep their values.
    /// </summary>
    public void ResetData()
    {
        m_GuildInfo = new RecvGuildInfo();
        m_List_Join = new List<RecvGuildListInfo>();
        m_ListRecommend = new List<RecvGuildListInfo>();
        m_ListGuildMember = new List<RecvGuildUserInfo>();
        m_ListGuildJoinRequest = new List<RecvGuildUserInfo>();
        m_ListGuildChat = new List<RecvGuildChatInfo>();
    }

    public void ResetGuildInfo()
    {
        if (m_GuildInfo == null)
            m_GuildInfo = new RecvGuildInfo();
        m_GuildInfo = new RecvGuildInfo();
    }
#region GuildInfo
    /// <summary>
    /// Compares the cached summary with a new server GuildInfo field by field, in a fixed order,
    /// and returns the code of the first field that differs: icon 11, join type 2, notice 12, info
    /// text 1, or 0 when none differ. Only one code comes back, so if both the icon and the notice
    /// changed the result is 11. Strings are compared by value. If the cache is null it is first
    /// replaced by an empty summary, which makes any non-default icon report 11.
    /// </summary>
    public int CheckData_GuildInfo(GuildInfo info)
    {
        if (m_GuildInfo == null)
            m_GuildInfo = new RecvGuildInfo();
        if (m_GuildInfo.m_GuildIcon != info.em)
        {
            return 11;
        }
            
        if (m_GuildInfo.m_JoinType != info.jt)
        {
            return 2;
        }
            
        if (m_GuildInfo.m_GuildNotice != info.nt)
        {
            return 12;
        }
            
        if (m_GuildInfo.m_GuindInfo != info.it)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Refreshing an existing summary in place keeps its guild grade, which a new RecvGuildInfo
    /// would reset to 0.
    /// </summary>
    public void SetData_GuildInfo(GuildInfo info)
    {
        if (m_GuildInfo == null)
            m_GuildInfo = new RecvGuildInfo(info);
        else
            m_GuildInfo.RefreshData(info);
    }
#endregion
#region GuildListData
    public void SetData_Join(RecvGuildListInfo info)
    {
        if (m_List_Join == null)
            m_List_Join = new List<RecvGuildListInfo>();
        m_List_Join.Add(info);
    }

    /// <summary>
    /// Stores the caller's list object itself, so later Add or Remove calls on this class also
    /// change that list.
    /// </summary>
    public void SetData_Join(List<RecvGuildListInfo> list)
    {
        if (m_List_Join == null)
            m_List_Join = new List<RecvGuildListInfo>();
        m_List_Join = list;
    }

    /// <summary>
    /// Rebuilds the joined list from server records, each marked as not recommended.
    /// </summary>
    public void SetData_Join(List<GuildBasicInfo> list)
    {
        if (m_List_Join == null)
            m_List_Join = new List<RecvGuildListInfo>();
        m_List_Join.Clear();

        for (int i = 0; i < list.Count; i++)
        {
            RecvGuildListInfo info = new RecvGuildListInfo(list[i], false);
            m_List_Join.Add(info);
        }
    }

    /// <summary>
    /// Linear scan by guild ID. SetData_Recommend uses it to keep guilds that are already in the
    /// joined list out of the recommendations.
    /// </summary>
    private bool GetCheck_JoinList(RecvGuildListInfo info)
    {
        bool result = false;
        for (int i = 0; i < m_List_Join.Count; i++)
        {
            if (m_List_Join[i].m_Guild_ID == info.m_Guild_ID)
            {
                result = true;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Removes only the first entry whose guild ID matches. Nothing changes when there is no match.
    /// </summary>
    public void RemoveData_Join(RecvGuildListInfo info)
    {
        if (m_List_Join == null)
            m_List_Join = new List<RecvGuildListInfo>();

        for (int i = 0; i < m_List_Join.Count; i++)
        {
            if (m_List_Join[i].m_Guild_ID == info.m_Guild_ID)
            {
                m_List_Join.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Stores the caller's list object itself rather than a copy.
    /// </summary>
    public void SetData_Recommend(List<RecvGuildListInfo> list)
    {
        if (m_ListRecommend == null)
            m_ListRecommend = new List<RecvGuildListInfo>();
        m_ListRecommend = list;
    }

    public void SetData_Recommend(RecvGuildListInfo info)
    {
        if (m_ListRecommend == null)
            m_ListRecommend = new List<RecvGuildListInfo>();
        m_ListRecommend.Add(info);
    }

    /// <summary>
    /// Each record becomes a recommended entry, but it is skipped when its guild ID is already in
    /// m_List_Join. The joined list should therefore be filled first. For example, if the joined
    /// list holds guild 5 and the server sends guilds 5 and 7, only 7 is kept. Entries added
    /// through the other overloads are not filtered this way.
    /// </summary>
    public void SetData_Recommend(List<GuildBasicInfo> list)
    {
        if (m_ListRecommend == null)
            m_ListRecommend = new List<RecvGuildListInfo>();
        m_ListRecommend.Clear();

        for (int i = 0; i < list.Count; i++)
        {
            RecvGuildListInfo info = new RecvGuildListInfo(list[i], true);
            if (!GetCheck_JoinList(info))
            {
                m_ListRecommend.Add(info);
            }
        }
    }

    private bool GetCheck_RecommendList(RecvGuildListInfo info)
    {
        bool result = false;
        for (int i = 0; i < m_ListRecommend.Count; i++)
        {
            if (m_ListRecommend[i].m_Guild_ID == info.m_Guild_ID)
            {
                result = true;
                break;
            }
        }
        return result;
    }

    public void RemoveData_Recommend(RecvGuildListInfo info)
    {
        if (m_ListRecommend == null)
            m_ListRecommend = new List<RecvGuildListInfo>();

        for (int i = 0; i < m_ListRecommend.Count; i++)
        {
            if (m_ListRecommend[i].m_Guild_ID == info.m_Guild_ID)
            {
                m_ListRecommend.RemoveAt(i);
                break;
            }
        }
    }
#endregion
#region GuildMember
    /// <summary>
    /// Adopts the given list object directly; no grade lookup is done for the local player.
    /// </summary>
    public void SetData_GuildMember(List<RecvGuildUserInfo> list)
    {
        if (m_ListGuildMember == null)
            m_ListGuildMember = new List<RecvGuildUserInfo>();

        m_ListGuildMember = list;
    }

    public void SetData_GuildMember(RecvGuildUserInfo info)
    {
        if (m_ListGuildMember == null)
            m_ListGuildMember = new List<RecvGuildUserInfo>();
        m_ListGuildMember.Add(info);
    }

    /// <summary>
    /// Clears and rebuilds the roster. While doing so, it finds the entry whose user ID equals the
    /// logged-in user's ID and copies that member's guild grade into
    /// DataManager.Instance.m_RecvGuildData.m_GuildInfo. That is the singleton's instance, which
    /// need not be this object. If the local player is not in the list, the stored grade is left as
    /// it was.
    /// </summary>
    public void SetData_GuildMember(List<GuildMember> list)
    {
        if (m_ListGuildMember == null)
            m_ListGuildMember = new List<RecvGuildUserInfo>();
        m_ListGuildMember.Clear();

        for (int i = 0; i < list.Count; i++)
        {
            RecvGuildUserInfo info = new RecvGuildUserInfo(list[i]);
            m_ListGuildMember.Add(info);

            if (info.m_User_ID.Equals((long)DataManager.Instance.m_RecvUserData.m_nUserID))
            {
                DataManager.Instance.m_RecvGuildData.m_GuildInfo.SetGuildGrade(info.m_Guild_Grade);
            }
        }
    }

    /// <summary>
    /// Updates the first member whose ID matches member.uid. A member that is not yet listed is not
    /// added.
    /// </summary>
    public void RefreshData_GuildMember(GuildMember member)
    {
        if (m_ListGuildMember == null)
            m_ListGuildMember = new List<RecvGuildUserInfo>();
        for (int i = 0; i < m_ListGuildMember.Count; i++)
        {
            if (m_ListGuildMember[i].m_User_ID.Equals((long)member.uid))
            {
                m_ListGuildMember[i].RefreshData(member);
                break;
            }
        }
    }

    /// <summary>
    /// Returns the first member with this user ID, or null when none matches.
    /// </summary>
    public RecvGuildUserInfo GetData_GuildMember(long uid)
    {
        if (m_ListGuildMember == null)
            m_ListGuildMember = new List<RecvGuildUserInfo>();
        RecvGuildUserInfo info = null;
        for (int i = 0; i < m_ListGuildMember.Count; i++)
        {
            if (m_ListGuildMember[i].m_User_ID.Equals(uid))
            {
                info = m_ListGuildMember[i];
                break;
            }
        }
        return info;
    }

    /// <summary>
    /// True when any member holds guild grade 1. An empty roster gives false.
    /// </summary>
    public bool CheckSubMaster_GuildMember()
    {
        if (m_ListGuildMember == null)
            m_ListGuildMember = new List<RecvGuildUserInfo>();
        bool result = false;
        for (int i = 0; i < m_ListGuildMember.Count; i++)
        {
            if (m_ListGuildMember[i].m_Guild_Grade.Equals(1))
            {
                result = true;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// True only when the member with this user ID has grade 1. A missing user or any other grade
    /// gives false.
    /// </summary>
    public bool CheckSubMaster_GuildMember(long uid)
    {
        if (m_ListGuildMember == null)
            m_ListGuildMember = new List<RecvGuildUserInfo>();
        bool result = false;
        for (int i = 0; i < m_ListGuildMember.Count; i++)
        {
            if (m_ListGuildMember[i].m_User_ID.Equals(uid))
            {
                if (m_ListGuildMember[i].m_Guild_Grade.Equals(1))
                {
                    result = true;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Removes the first member whose user ID matches. Nothing happens when there is no match.
    /// </summary>
    public void RemoveData_GuileMember(RecvGuildUserInfo info)
    {
        if (m_ListGuildMember == null)
            m_ListGuildMember = new List<RecvGuildUserInfo>();
        for (int i = 0; i < m_ListGuildMember.Count; i++)
        {
            if (m_ListGuildMember[i].m_User_ID == info.m_User_ID)
            {
                m_ListGuildMember.RemoveAt(i);
                break;
            }
        }
    }
#endregion
#region JoinRequest

    /// <summary>
    /// Stores the caller's list object itself rather than a copy.
    /// </summary>
    public void SetData_GuildJoinRequest(List<RecvGuildUserInfo> list)
    {
        if (m_ListGuildJoinRequest == null)
            m_ListGuildJoinRequest = new List<RecvGuildUserInfo>();

        m_ListGuildJoinRequest = list;
    }

    /// <summary>
    /// Each request record becomes a RecvGuildUserInfo, which that constructor always gives guild
    /// grade 9.
    /// </summary>
    public void SetData_GuildJoinRequest(List<GuildRequestUser> list)
    {
        if (m_ListGuildJoinRequest == null)
            m_ListGuildJoinRequest = new List<RecvGuildUserInfo>();

        m_ListGuildJoinRequest.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            RecvGuildUserInfo info = new RecvGuildUserInfo(list[i]);
            m_ListGuildJoinRequest.Add(info);
        }
    }

    /// <summary>
    /// Returns the first pending request from this user, or null.
    /// </summary>
    public RecvGuildUserInfo GetData_GuildJoinRequest(long uid)
    {
        if (m_ListGuildJoinRequest == null)
            m_ListGuildJoinRequest = new List<RecvGuildUserInfo>();

        RecvGuildUserInfo info = null;
        for (int i = 0; i < m_ListGuildJoinRequest.Count; i++)
        {
            if (m_ListGuildJoinRequest[i].m_User_ID.Equals(uid))
            {
                info = m_ListGuildJoinRequest[i];
                break;
            }
        }
        return info;
    }

    public void RemoveData_JoinRequest(RecvGuildUserInfo info)
    {
        if (m_ListGuildJoinRequest == null)
            m_ListGuildJoinRequest = new List<RecvGuildUserInfo>();

        for (int i = 0; i < m_ListGuildJoinRequest.Count; i++)
        {
            if (m_ListGuildJoinRequest[i].m_User_ID == info.m_User_ID)
            {
                m_ListGuildJoinRequest.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Removes the first request from this user and returns the removed entry, or null when none
    /// matched.
    /// </summary>
    public RecvGuildUserInfo RemoveData_JoinRequest(long uid)
    {
        if (m_ListGuildJoinRequest == null)
            m_ListGuildJoinRequest = new List<RecvGuildUserInfo>();

        RecvGuildUserInfo info = null;
        for (int i = 0; i < m_ListGuildJoinRequest.Count; i++)
        {
            if (m_ListGuildJoinRequest[i].m_User_ID == uid)
            {
                info = m_ListGuildJoinRequest[i];
                m_ListGuildJoinRequest.RemoveAt(i);
                break;
            }
        }
        return info;
    }
#endregion
#region GuildChat

    /// <summary>
    /// Stores the caller's list object itself rather than a copy.
    /// </summary>
    public void SetData_GuildChat(List<RecvGuildChatInfo> list)
    {
        if (m_ListGuildChat == null)
            m_ListGuildChat = new List<RecvGuildChatInfo>();

        m_ListGuildChat = list;
    }

    public void SetData_GuildChat(RecvGuildChatInfo chat)
    {
        if (m_ListGuildChat == null)
            m_ListGuildChat = new List<RecvGuildChatInfo>();
        m_ListGuildChat.Add(chat);
    }

    /// <summary>
    /// Clears and rebuilds the chat list from the server log records, keeping their order.
    /// </summary>
    public void SetData_GuildChat(List<GuildLog> list)
    {
        if (m_ListGuildChat == null)
            m_ListGuildChat = new List<RecvGuildChatInfo>();
        m_ListGuildChat.Clear();

        for (int i = 0; i < list.Count; i++)
        {
            RecvGuildChatInfo info = new RecvGuildChatInfo(list[i]);
            m_ListGuildChat.Add(info);
        }
    }
#endregion
}

/// <summary>
/// Summary of one guild as the player sees it. Only the constructors, RefreshData, SetData and
/// SetGuildGrade can change its properties.
/// </summary>
public class RecvGuildInfo
{
    public RecvGuildInfo()
    {
        m_Guild_Grade = 0;
    }

    /// <summary>
    /// The grade starts at 0 and is later set through SetGuildGrade, for example when the member
    /// roster is rebuilt.
    /// </summary>
    public RecvGuildInfo(GuildInfo info)
    {
        m_GuildName = info.na;
        m_GuildIcon = info.em;
        m_JoinType = info.jt;
        m_GuildNotice = info.nt;
        m_GuindInfo = info.it;

        m_GuildLevel = info.lv;
        m_GuildPoint = info.pt;
        m_MemberCount = info.mc;
        m_MaxMemberCount = info.mx;
        m_Guild_Grade = 0;
    }

    public int m_GuildIcon { get; private set; }
    public string m_GuildName { get; private set; }
    public string m_GuindInfo { get; private set; }
    public string m_GuildNotice { get; private set; }
    public int m_JoinType { get; private set; }
    public int m_MemberCount { get; private set; }
    public int m_MaxMemberCount { get; private set; }
    public int m_GuildLevel { get; private set; }
    public int m_GuildPoint { get; private set; }
    public int m_Guild_Grade { get; private set; }

    /// <summary>
    /// Copies every server field except the grade, so a grade set earlier through SetGuildGrade
    /// survives a refresh.
    /// </summary>
    public void RefreshData(GuildInfo info)
    {
        
        m_GuildName = info.na;
        m_GuildIcon = info.em;
        m_JoinType = info.jt;
        m_GuildNotice = info.nt;
        m_GuindInfo = info.it;

        m_GuildLevel = info.lv;
        m_GuildPoint = info.pt;
        m_MemberCount = info.mc;
        m_MaxMemberCount = info.mx;
    }

    /// <summary>
    /// Sets the displayed fields and takes the grade from master. Level and point keep their
    /// previous values.
    /// </summary>
    public void SetData(int icon, string name, string info, string notice, int joinType, int mCount, int mmCount, bool join, int master)
    {
        m_GuildIcon = icon;
        m_GuildName = name;
        m_GuindInfo = info;
        m_GuildNotice = notice;
        m_JoinType = joinType;
        m_MemberCount = mCount;
        m_MaxMemberCount = mmCount;

        m_Guild_Grade = master;
    }

    public void SetGuildGrade(int grade) { m_Guild_Grade = grade; }
}

/// <summary>
/// One row of a guild list. Every property is fixed at construction.
/// </summary>
public class RecvGuildListInfo
{
    /// <summary>
    /// Builds a row from a server record. The waiting flag always starts false, and the caller
    /// decides the recommended flag: SetData_Join passes false and SetData_Recommend passes true.
    /// </summary>
    public RecvGuildListInfo(GuildBasicInfo info, bool recommond)
    {
        m_Guild_ID = info.gd;
        m_GuildName = info.na;
        m_Icon = info.eb;
        m_JoinType = info.jt;
        m_MasterName = info.lr;
        m_MemberCount = info.mc;
        m_MaxMemberCount = info.mx;
        m_GuildInfo = info.it;

        m_RecommendGuild = recommond;
        m_WaitingJoinMax = false;
    }

    /// <summary>
    /// This overload takes every value directly and leaves the info text null.
    /// </summary>
    public RecvGuildListInfo(int id, int icon, int auto, string gName, string mName, int mCount, int mmCount, bool recommend, bool wating)
    {
        m_Guild_ID = id;
        m_Icon = icon;
        m_JoinType = auto;
        m_GuildName = gName;
        m_MasterName = mName;
        m_MemberCount = mCount;
        m_MaxMemberCount = mmCount;
        m_RecommendGuild = recommend;
        m_WaitingJoinMax = wating;
    }

    public int m_Guild_ID { get; private set; }
    public int m_Icon { get; private set; }
    public int m_JoinType { get; private set; }
    public string m_GuildName { get; private set; }
    public string m_MasterName { get; private set; }
    public int m_MemberCount { get; private set; }
    public int m_MaxMemberCount { get; private set; }
    public string m_GuildInfo { get; private set; }
    public bool m_RecommendGuild { get; private set; }
    public bool m_WaitingJoinMax { get; private set; }
}

/// <summary>
/// One player shown in a guild context: a roster member, a join requester, or an entry built from
/// PVP rank data. Which fields get filled depends on the constructor used.
/// </summary>
public class RecvGuildUserInfo
{
    public RecvGuildUserInfo(GuildMember info)
    {
        m_User_ID = info.uid;
        m_Guild_Grade = info.ggd;
        m_User_Name = info.nam;
        m_User_Pic = info.pic;
        m_User_Nation = info.nan;
        m_User_Grade = info.grd;
        m_User_Score = info.scr;

        SetTime(info.lst);
    }

    /// <summary>
    /// Fills the deck and PVP fields that the roster constructor leaves null or 0. The guild grade
    /// is supplied by the caller, and the last-seen time is set to the Unix epoch.
    /// </summary>
    public RecvGuildUserInfo(PVPRankInfo info, int grade)
    {
        m_User_ID = info.u;
        m_Guild_Grade = grade;
        m_User_Name = info.n;
        m_User_Pic = info.p;
        m_User_Nation = info.na;
        m_User_Grade = info.g;
        m_User_Score = info.w;

        m_Deck_Hero_List = info.hs;
        m_Deck_Hero1_Equip = info.eq1;
        m_Deck_Hero2_Equip = info.eq2;
        m_Deck_Hero3_Equip = info.eq3;
        m_Deck_Unit_List = info.us;

        m_PVP_BestScore = info.bs;
        m_PVP_AccrueWin = info.aw;
        m_PVP_SeasonWin = info.sw;

        SetTime(0);
    }

    /// <summary>
    /// Join requesters are given grade 9 and nation 0. Their last-seen time is the epoch, so
    /// GetTime reports a very large number of days for them.
    /// </summary>
    public RecvGuildUserInfo(GuildRequestUser info)
    {
        m_User_ID = info.u;
        m_Guild_Grade = 9;
        m_User_Name = info.n;
        m_User_Pic = info.p;
        m_User_Nation = 0;
        m_User_Grade = info.g;
        m_User_Score = info.s;

        SetTime(0);
    }

    /// <summary>
    /// The int code widens to the long user ID. The hero, equipment and unit lists are stored as
    /// the given references. The nation defaults to 0.
    /// </summary>
    public RecvGuildUserInfo(int code, string name, int score, int pic, int grade, int time, int member
                , List<long> hList, List<long> h1eList, List<long> h2eList, List<long> h3eList, List<long> uList
                , int bs, int aw, int sw, int na = 0)
    {
        m_User_ID = code;
        m_User_Name = name;
        m_User_Score = score;
        m_User_Pic = pic;
        m_User_Grade = grade;
        m_Guild_Grade = member;

        m_Deck_Hero_List = hList;
        m_Deck_Hero1_Equip = h1eList;
        m_Deck_Hero2_Equip = h2eList;
        m_Deck_Hero3_Equip = h3eList;
        m_Deck_Unit_List = uList;
        m_PVP_BestScore = bs;
        m_PVP_AccrueWin = aw;
        m_PVP_SeasonWin = sw;

        m_User_Nation = na;

        SetTime(time);
    }

    public long m_User_ID { get; private set; }
    public int m_Guild_Grade { get; private set; }        //0 : 길마, 1 : 부길마,  9 : 길원
    public DateTime m_User_LastTime { get; private set; }
    public string m_User_Name { get; private set; }
    public int m_User_Pic { get; private set; }
    public int m_User_Nation { get; private set; }
    public int m_User_Grade { get; private set; }
    public int m_User_Score { get; private set; }

    public List<long> m_Deck_Hero_List { get; private set; }    
    public List<long> m_Deck_Hero1_Equip { get; private set; }   
    public List<long> m_Deck_Hero2_Equip { get; private set; }   
    public List<long> m_Deck_Hero3_Equip { get; private set; }   
    public List<long> m_Deck_Unit_List { get; private set; }   

    public int m_PVP_BestScore { get; private set; }       
    public int m_PVP_AccrueWin { get; private set; }       
    public int m_PVP_SeasonWin { get; private set; }


    /// <summary>
    /// Overwrites every roster field, including the ID and guild grade, from the server record.
    /// Deck and PVP fields are left unchanged.
    /// </summary>
    public void RefreshData(GuildMember info)
    {
        m_User_ID = info.uid;
        m_Guild_Grade = info.ggd;
        m_User_Name = info.nam;
        m_User_Pic = info.pic;
        m_User_Nation = info.nan;
        m_User_Grade = info.grd;
        m_User_Score = info.scr;

        SetTime(info.lst);
    }

    /// <summary>
    /// Treats tick as whole seconds since 1970-01-01 UTC. For example, tick 90061 gives 1970-01-02
    /// 01:01:01 UTC, and 0 gives the epoch itself.
    /// </summary>
    public void SetTime(int tick)
    {
        m_User_LastTime = (new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddSeconds(tick);
    }

    /// <summary>
    /// Subtracts the last-seen time from the system's current epoch time and formats the result
    /// with one localized format string: days if at least one whole day has passed, otherwise hours
    /// if at least one hour, otherwise minutes. For example, 1 day 3 hours shows 1 with text 2652,
    /// 2 hours 45 minutes shows 2 with text 2653, and 45 minutes shows 45 with text 2654. A
    /// last-seen time in the future gives a negative or zero minutes value.
    /// </summary>
    public string GetTime()
    {
        TimeSpan _span = DataManager.Instance.m_RecvSystemData.GetEpochtime() - m_User_LastTime;

        string sTime = string.Empty;

        if (_span.Days > 0)
            sTime = string.Format(LocalizationManager.Instance.GetTextValue(2652, LanguageDefine.Type.Common, LanguageDefine.StringType.name), _span.Days);
        else if (_span.Hours > 0)
            sTime = string.Format(LocalizationManager.Instance.GetTextValue(2653, LanguageDefine.Type.Common, LanguageDefine.StringType.name), _span.Hours);
        else
            sTime = string.Format(LocalizationManager.Instance.GetTextValue(2654, LanguageDefine.Type.Common, LanguageDefine.StringType.name), _span.Minutes);

        return sTime;
    }

    /// <summary>
    /// Overwrites the guild grade directly. The values named in the grade property's comment apply.
    /// </summary>
    public void SetGuildMember(int state)
    {
        m_Guild_Grade = state;
    }
}

/*
 * Holds client-side records built from server and game data: a serializable PVP match result with
 * both sides' stats and profiles, AI battle mode state, attendance events and crest entries. In
 * the PVP result, each per-side array stores the player's half first and the enemy's half second.
 * Its accessors split those halves using a static slot count that every record shares. Attendance
 * and crest entries resolve their table rows through TableManager when they are constructed. The
 * PVP and AI battle classes read live values from DataManager and GameWorld, so their results
 * depend on what those singletons hold at the moment of the call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region legacy recv data

/// <summary>
/// Per-match result for both sides: damage, damage taken, healing, kills and summons, plus each
/// side's deck, profile and score. It also has helpers that total or rank these values for one
/// side.
/// </summary>
[Serializable]
public class PVPResultSaveData
{
    public int[] uDmg;          // 유닛별 피해량
    public int[] tDmg;          // 포탑별 피해량
    public int[] hDmg;          // 영웅
    public int[] uDmged;        // 유닛별 받은피해량
    public int[] tDmged;        // 포탑별 받은피해량
    public int[] hDmged;        // 영웅
    public int[] uHealed;       // 유닛별 회복량
    public int[] hHealed;       // 영웅
    public int[,] killInfo;     // 킬정보(누가/누가)
    public int fin;             // 마지막 포탑. 0-탑, 1-코어 2-~/-1-미정
    public int[] uSummoned;     // 소환한 유닛 수(총사령관)
    public int[] tKilledTime;   // 포탑 사망 시간
    public bool isSD;           // 돌연사인지 여부 (탑 * 3, 코어)
    public int[] tCnt;          // 점령 포탑 수 (양 팀 합 최대 4개)
    public int[] hCnt;          // 부활시킨 영웅 수 (양 팀 합 최대 4개)
    public int[,] tInfo;        // (0 - 0:더 많이 부쉈다, 1:더 적게 부쉈다, -1:변화 없음:
                                // (0 - 0:양팀 코어가 모두 파괴된 것이 아님, 1:양팀 코어가 모두 파괴된 게임임
                                // (1 - 발키리 텀블러 개수
    public bool[] hdied;        // 영웅 사망 여부 1234 자기, 5678 상대
    public bool win;            // 이겼나 졌나

    public InGameDeckData myDeck;
    public InGameDeckData enemyDeck;

    public string m_PlayerName = string.Empty;
    public int m_PlayerIconNumber;
    public int m_PlayerIconNation;
    public int m_PlayerGrade;
    public int m_PlayerScore;
    public int m_PlayerOldScore;

    public string m_EnemyName = string.Empty;
    public int m_EnemyIconNumber;
    public int m_EnemyIconNation;
    public int m_EnemyGrade;
    public int m_EnemyScore;
    public int m_EnemyOldScore;

    public long m_PVPID;
    public DateTime m_SaveTime;
    
    public PVPResultSaveData()
    {
        // Both constructors write the static unitSlot. The slot count is 5 with no GameWorld or in
        // single test mode; otherwise it comes from the common deck settings.
        if (GameWorld.Get() == null || GameWorld.Get()._singleTestMode)
        {
            unitSlot = 5;
        }
        else
        {
            unitSlot = CommonDefine.CommonInfo.GetDeckUnitSlotCount();
        }
        // Unit arrays hold 2 × unitSlot entries. The player's units are at 0..unitSlot-1 and the
        // enemy's at unitSlot..2×unitSlot-1. Hero arrays use the same split: 0-2 for the player,
        // 3-5 for the enemy.
        uDmg        = new int[unitSlot * 2]; // +2*(unitSlot)
        tDmg        = new int[2];
        hDmg        = new int[6];
        uDmged      = new int[unitSlot * 2];
        tDmged      = new int[2];
        hDmged      = new int[6];
        uHealed     = new int[unitSlot * 2];
        hHealed     = new int[6];
        // One row per hero and unit of both sides. The player's rows are 0..2+unitSlot and the
        // enemy's rows start at 3+unitSlot. With unitSlot 5 there are 16 rows and the enemy
        // occupies rows 8-15.
        killInfo    = new int[(6 + (unitSlot * 2)), 3]; // +2*(unitSlot)
        uSummoned   = new int[unitSlot * 2];
        tKilledTime = new int[4];
        fin         = -1;
        isSD        = false;
        tCnt        = new int[2];
        hCnt        = new int[2];
        tInfo       = new int[4, 2];
        hdied       = new bool[6];
        win         = false;
        myDeck      = null;
        enemyDeck   = null;
    }

    /// <summary>
    /// Builds a record from a finished live match. The stats come from data, and the decks, names,
    /// icons, grades and scores are read from the current game and DataManager state.
    /// </summary>
    public PVPResultSaveData( PVPResultData data, long pvpid)
    {
        if (GameWorld.Get() == null || GameWorld.Get()._singleTestMode)
        {
            unitSlot = 5;
        }
        else
        {
            unitSlot = CommonDefine.CommonInfo.GetDeckUnitSlotCount();
        }
        // Array fields are assigned by reference, so this record and data share the same arrays,
        // and a change through either is seen by both.
        uDmg        = data.uDmg;
        tDmg        = data.tDmg;
        hDmg        = data.hDmg;
        uDmged      = data.uDmged;
        tDmged      = data.tDmged;
        hDmged      = data.hDmged;
        uHealed     = data.uHealed;
        hHealed     = data.hHealed;
        killInfo    = data.killInfo;
        uSummoned   = data.uSummoned;
        tKilledTime = data.tKilledTime;
        fin         = data.fin;
        isSD        = data.isSD;
        tCnt        = data.tCnt;
        tInfo       = data.tInfo;
        hdied       = data.hdied;
        win         = data.win;

        var game = GameWorld.Get();
        myDeck      = game.GetInGamePlayerManager(game.eUserPlayerType).GetDeckData();
        enemyDeck   = game.GetInGamePlayerManager(game.GetEnemyUserType()).GetDeckData();

        // Player and enemy profile values are read from DataManager at construction, so they hold
        // whatever those singletons contain at that moment.
        m_PlayerIconNumber  = DataManager.Instance.m_RecvUserData.m_nIconNumber;
        m_PlayerIconNation  = DataManager.Instance.m_RecvUserData.m_nIconNation;
        m_PlayerName        = DataManager.Instance.m_RecvUserData.m_strUserName;
        m_PlayerGrade       = DataManager.Instance.m_RecvPvpInfo.m_nGrade;
        m_PlayerScore       = DataManager.Instance.m_RecvPvpInfo.m_nWinPoint;
        m_PlayerOldScore    = DataManager.Instance.m_RecvPvpInfo.m_nWinPoint_Old;

        m_EnemyIconNumber   = DataManager.Instance.m_PVPEnemyInfo.m_nIconNumber;
        m_EnemyIconNation   = DataManager.Instance.m_PVPEnemyInfo.m_Nation;
        m_EnemyName         = DataManager.Instance.m_PVPEnemyInfo.m_Name;
        m_EnemyGrade        = DataManager.Instance.m_RecvPvpInfo.m_nEnemy_Grade;
        m_EnemyScore        = DataManager.Instance.m_RecvPvpInfo.m_nWinPoint_EnemyNew;
        m_EnemyOldScore     = DataManager.Instance.m_RecvPvpInfo.m_nWinPoint_EnemyOld;

        m_PVPID             = pvpid;
        // The save time is stamped from the server epoch time, not the local clock.
        m_SaveTime          = DataManager.Instance.m_RecvSystemData.GetEpochtime();
    }
    
    /// <summary>
    /// Scans every hero of both sides, then every unit, keeping the strictly largest damage. The
    /// returned index points into hDmg when isHero is true and into uDmg otherwise, and it is not
    /// side-relative: isHero with index 4 means hDmg[4], an enemy hero. Ties keep the hero found
    /// first. The result is -1 if no value exceeds -1.
    /// </summary>
    public int GetMVP(out bool isHero)
    {
        int idx     = -1;
        int maxDmg  = -1;
        isHero      = false;
        for ( int i = 0; i < hDmg.Length; ++i )
        {
            if (hDmg[i] > maxDmg)
            {
                maxDmg  = hDmg[i];
                idx     = i;
                isHero  = true;
            }
        }
        for ( int i = 0; i < uDmg.Length; ++i )
        {
            if (uDmg[i] > maxDmg)
            {
                maxDmg  = uDmg[i];
                idx     = i;
                isHero  = false;
            }
        }
        return idx;
    }

    /// <summary>
    /// Sums one side's three heroes, its unitSlot units and its own tower entry (tDmg[0] for the
    /// player, tDmg[1] for the enemy). For example, with unitSlot 5, the enemy's third unit is read
    /// from uDmg[7].
    /// </summary>
    public int GetTotalDmg(bool isMe)
    {
        int tot = 0;
        if (isMe)
        {
            for ( int i = 0; i < 3; ++i )
            {
                tot += hDmg[i];
            }
            for ( int j = 0; j < unitSlot; ++j )
            {
                // A negative unit entry counts as zero. Hero and tower values are added as they
                // are.
                tot += (uDmg[j] >= 0) ? uDmg[j] : 0;
            }
            tot += tDmg[0];
        }
        else
        {
            for ( int i = 0; i < 3; ++i )
            {
                tot += hDmg[ i + 3 ];
            }
            for ( int j = 0; j < unitSlot; ++j )
            {
                tot += (uDmg[ j + unitSlot ] >= 0) ? uDmg[ j + unitSlot ] : 0;
            }
            tot += tDmg[1];
        }

        return tot;
    }

    /// <summary>
    /// Same split as GetTotalDmg, but heals have no tower term and no clamping, so a negative entry
    /// lowers the total.
    /// </summary>
    public int GetTotalHealed(bool isMe)
    {
        int tot = 0;
        if (isMe)
        {
            for ( int i = 0; i < 3; ++i )
            {
                tot += hHealed[i];
            }
            for ( int j = 0; j < unitSlot; ++j )
            {
                tot += uHealed[j];
            }
        }
        else
        {
            for ( int i = 0; i < 3; ++i )
            {
                tot += hHealed[ i + 3 ];
            }
            for ( int j = 0; j < unitSlot; ++j )
            {
                tot += uHealed[ j + unitSlot ];
            }
        }

        return tot;
    }

    /// <summary>
    /// Returns the side's highest hero or unit damage. mi is side-relative (0-2 for a hero,
    /// 0..unitSlot-1 for a unit). Heroes are checked first and units must be strictly greater, so a
    /// tie reports the hero. If every value is below 0, the result is -1 and mi is -1.
    /// </summary>
    public int GetMaxDmg(bool isMe, out int mi, out bool isHero)
    {
        int max = -1;
        mi      = -1;
        isHero  = false;
        if (isMe)
        {
            for ( int i = 0; i < 3; ++i )
            {
                if (hDmg[i] > max)
                {
                    max     = hDmg[i];
                    mi      = i;
                    isHero  = true;
                }
            }
            for ( int j = 0; j < unitSlot; ++j )
            {
                if (uDmg[j] > max)
                {
                    max     = uDmg[j];
                    mi      = j;
                    isHero  = false;
                }
            }
        }
        else
        {
            for ( int i = 0; i < 3; ++i )
            {
                if (hDmg[i + 3] > max)
                {
                    max     = hDmg[i + 3];
                    mi      = i;
                    isHero  = true;
                }
            }
            for ( int j = 0; j < unitSlot; ++j )
            {
                if (uDmg[j + unitSlot] > max)
                {
                    max     = uDmg[j + unitSlot];
                    mi      = j;
                    isHero  = false;
                }
            }
        }

        return max;
    }

    /// <summary>
    /// Compares column 0 of the side's 3+unitSlot kill rows and returns the largest value. ki is
    /// the side-relative row. For example, with unitSlot 5, an enemy ki of 2 is killInfo row 10.
    /// The result is -1 if no row exceeds -1.
    /// </summary>
    public int GetMostKilled(bool isMe, out int ki)
    {
        ki = -1;
        int max = -1;
        if (isMe)
        {
            for (int i = 0; i < (3 + unitSlot); ++i)
            {
                if (killInfo[i, 0] > max)
                {
                    max     = killInfo[i, 0];
                    ki      = i;
                }
            }
        }
        else
        {
            for ( int i = 0; i < (3 + unitSlot); ++i )
            {
                if (killInfo[i + 3 + unitSlot, 0] > max)
                {
                    max     = killInfo[i + 3 + unitSlot, 0];
                    ki      = i;
                }
            }
        }

        return max;
    }

    /// <summary>
    /// Returns the highest summon count among the side's unit slots, with si as the side-relative
    /// slot. An earlier slot wins ties. The result is -1 if unitSlot is 0 or every entry is below
    /// 0.
    /// </summary>
    public int GetMostSummoned(bool isMe, out int si)
    {
        si          = -1;
        int max     = -1;

        if (isMe)
        {
            for ( int i = 0; i < unitSlot; ++i )
            {
                if (uSummoned[i] > max)
                {
                    max = uSummoned[i];
                    si  = i;
                }
            }
        }
        else
        {
            for ( int i = 0; i < unitSlot; ++i )
            {
                if (uSummoned[i + unitSlot] > max)
                {
                    max = uSummoned[i + unitSlot];
                    si  = i;
                }
            }
        }

        return max;
    }

    public void SuddenDeath()
    {
        isSD = true;
    }

    // A record read back from the history runs no constructor: it sets the slot count it was written with.
    [System.Runtime.Serialization.OnDeserialized]
    void OnDeserialized(System.Runtime.Serialization.StreamingContext context) { unitSlot = uDmg.Length / 2; }

    /// <summary>
    /// Because this is static, every record shares one slot count. The most recent constructor or
    /// deserialization sets it for all of the accessors.
    /// </summary>
    static int unitSlot = 5;
}

/// <summary>
/// State for the AI battle mode: the server's mode and buff data, the deck used, and retry and
/// reset flags.
/// </summary>
public class RecvAibattleInfo
{
    public Recv_Smode m_Smode;
    public Recv_Smbuff m_Smbuff;
    private DateTime m_EndTime;
    public RecvDeckInfo m_rDeck;
    public bool retry;
    public bool reseted;
    
    public RecvAibattleInfo()
    {}

    /// <summary>
    /// Only this overload sets the end time, from smode.rt. The single-argument form keeps the
    /// previous end time and buff data.
    /// </summary>
    public void SetData(Recv_Smode smode, Recv_Smbuff smbuff)
    {
        m_Smode = smode;
        m_Smbuff = smbuff;
        SetEndTime(smode.rt);
    }

    public void SetData(Recv_Smode smode)
    {
        m_Smode = smode;
    }

    /// <summary>
    /// Collects the stage keys whose deck category matches m_Smode.ct, then looks each stage up
    /// again by key. Returns true as soon as one stage has an open rank no greater than the best
    /// rank and greater than the stored AI view value. Requires m_Smode to be set.
    /// </summary>
    public bool CheckNotic()
    {
        List<int> checkList = new List<int>();

        Dictionary<long, sModeStageInfo>.Enumerator it = TableManager.Get().m_sModeStageInfoTable.dataMap.GetEnumerator();
        while (it.MoveNext())
        {
            if (it.Current.Value.deckCategoryCode == m_Smode.ct)
                checkList.Add((int)(it.Current.Key));
        }

        for (int i = 0; i < checkList.Count; ++i)
        {
            sModeStageInfo info;
            if (TableManager.Get().m_sModeStageInfoTable.GetData(checkList[i], out info))
            {
                if (info.sModeOpenRank <= DataManager.Instance.m_RecvPvpInfo.m_nBestRank)
                {
                    if (info.sModeOpenRank > DataManager.Instance.m_ViewNotiInfo.GetAiView())
                        return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Rewrites each non-zero hero ID in the deck to the code of the owned hero that has the same
    /// base code. Entries of 0 are left untouched.
    /// </summary>
    public void RefreshHero()
    {
        for (int i = 0; i < m_rDeck.m_ListHeroTableID.Count; i++)
        {
            if (m_rDeck.m_ListHeroTableID[i] == 0)
                continue;
            var heroInfo = DataManager.Instance.m_RecvHeroData.GetRecvHeroInfo_PrtCode( CommonDefine.Hero.GetBaseCode(m_rDeck.m_ListHeroTableID[i]) );
            m_rDeck.m_ListHeroTableID[i] = heroInfo.m_nCode;
        }
    }

    /// <summary>
    /// Units whose code is no longer found among the received units are replaced by a new entry
    /// built from the owned unit that has the same base code. Units still found stay as they are.
    /// </summary>
    public void RefreshUnit()
    {
        var unitData = DataManager.Instance.m_RecvUnitData;
        for ( int i = 0; i < m_rDeck.m_ListUnitInfo.Count; ++i )
        {
            var infos = unitData.GetRecvUnitInfo( m_rDeck.m_ListUnitInfo[i].unitCode );
            if (infos == null)
            {
                m_rDeck.m_ListUnitInfo[i] = new DeckUnitInfo(
                    unitData.GetRecvUnitInfo_BaseCode(m_rDeck.m_ListUnitInfo[i].GetBaseCode()).m_nCode, 5);
            }
        }
    }

    /// <summary>
    /// tick is seconds since the Unix epoch in UTC. For example, 86400 gives 1970-01-02 00:00 UTC.
    /// </summary>
    public void SetEndTime(int tick)
    {
        m_EndTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(tick);
    }

    /// <summary>
    /// Ignores m_EndTime. It measures from the server epoch time to 06:00 on today's UTC date, and
    /// if that moment has already passed, it moves to 06:00 the next day. For example, at server
    /// time 07:30 the gap is 22h30m, so the hours text is shown with 22.
    /// </summary>
    public string GetEndTime()
    {
        string strview = string.Empty;

        DateTime now = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day, 6, 0, 0);
        TimeSpan ts = now.Subtract(DataManager.Instance.m_RecvSystemData.GetEpochtime());
        if (ts.TotalSeconds < 0)
        {
            now = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day, 6, 0, 0).AddHours(24);
            ts = now.Subtract(DataManager.Instance.m_RecvSystemData.GetEpochtime());
        }

        // Only the first non-zero unit of days, hours and minutes is shown; otherwise the seconds
        // are shown. Each unit uses its own localized format string.
        if(ts.Days > 0)
            strview = string.Format(LocalizationManager.Instance.GetTextValue(9910400), ts.Days);        
        else if (ts.Hours > 0)
            strview = string.Format(LocalizationManager.Instance.GetTextValue(9910401), ts.Hours);
        else if (ts.Minutes > 0)
            strview = string.Format(LocalizationManager.Instance.GetTextValue(9910402), ts.Minutes);
        else
            strview = string.Format(LocalizationManager.Instance.GetTextValue(9910403), ts.Seconds);
        
        return strview;
    }
}

/// <summary>
/// Attendance events received from the server, kept sorted by Sort_Attendance. m_Index selects the
/// entry that GetData() returns.
/// </summary>
public class RecvAttendanceData
{
    public List<RecvAttendanceInfo> m_AttendanceList;
    public int m_NewssGrade;
    int m_Index;
    
    public RecvAttendanceData()
    {
        m_AttendanceList = new List<RecvAttendanceInfo>();
    }

    /// <summary>
    /// Re-sorts the whole list after each single add. If the list is null, a new one is created and
    /// the index is reset to 0.
    /// </summary>
    public void SetData(RecvAttendanceInfo info)
    {
        if (m_AttendanceList == null)
        {
            m_AttendanceList = new List<RecvAttendanceInfo>();
            m_Index = 0;
        }

        m_AttendanceList.Add(info);
        m_AttendanceList.Sort(new Sort.Sort_Attendance());
    }

    public void SetData(AttendanceInfo info)
    {
        if (m_AttendanceList == null)
        {
            m_AttendanceList = new List<RecvAttendanceInfo>();
            m_Index = 0;
        }

        m_AttendanceList.Add(new RecvAttendanceInfo(info));
        m_AttendanceList.Sort(new Sort.Sort_Attendance());
    }

    /// <summary>
    /// Replaces the whole list with the given events, stores the grade and points the index back at
    /// the first entry.
    /// </summary>
    public void SetData(List<AttendanceInfo> list, int newssGrade)
    {
        m_NewssGrade    = newssGrade;
        m_Index         = 0;
        if (m_AttendanceList == null)
        {
            m_AttendanceList = new List<RecvAttendanceInfo>();
        }

        m_AttendanceList.Clear();
        for ( int i = 0; i < list.Count; ++i )
        {
            m_AttendanceList.Add( new RecvAttendanceInfo(list[i]) );
        }
        m_AttendanceList.Sort(new Sort.Sort_Attendance());
    }

    /// <summary>
    /// Returns the entry at m_Index and marks it as viewed. Returns null if the list has no entry
    /// at that index.
    /// </summary>
    public RecvAttendanceInfo GetData()
    {
        RecvAttendanceInfo info = null;

        if(m_AttendanceList.Count > m_Index)
        {
            info = m_AttendanceList[m_Index];
            info.SetViewAttendance(true);            
        }

        return info;
    }

    /// <summary>
    /// Linear search by event code, returning the first match. If nothing matches, it logs and
    /// returns null.
    /// </summary>
    public RecvAttendanceInfo GetData(int a)
    {
        for( int i = 0; i < m_AttendanceList.Count; ++i)
        {
            if( m_AttendanceList[i].m_nCode == a )
            {
                return m_AttendanceList[i];
            }
        }
        Debug.Log("No Attendance");
        return null;
    }
}

/// <summary>
/// One attendance event converted from server data: code c and current order o, with the sort order
/// and reward code resolved from the tables.
/// </summary>
public class RecvAttendanceInfo
{
    public RecvAttendanceInfo(AttendanceInfo info)
    {
        m_nCode             = info.c;
        m_nCurrentOrder     = info.o;

        m_bViewState        = false;

        attendanceInfo attendance = null;
        if ( TableManager.Get().m_attendanceInfoTable.GetData(m_nCode, out attendance) )
        {
            // If the attendance table has no row for this code, the sort order keeps its default
            // of 0.
            m_SortOreder    = attendance.order;
        }

        valid               = false;
        // Scans the whole reward table for an entry with this event code and order. If several
        // match, the last one enumerated wins. valid stays false when none match, and the reward
        // code is then left at 0.
        Dictionary<long, attendanceRewardInfo>.Enumerator it = TableManager.Get().m_attendanceRewardInfoTable.dataMap.GetEnumerator();
        while ( it.MoveNext() )
        {
            if (it.Current.Value.baseEventCode == info.c && it.Current.Value.order == info.o)
            {
                m_nRewardCode   = (int)it.Current.Key;
                valid           = true;
            }
        }
    }

    public int m_nCode { get; private set; }

    public int m_nCurrentOrder { get; private set; }

    public int m_nRewardCode { get; private set; }

    public bool m_bViewState { get; private set; }

    public int m_SortOreder { get; private set; }

    public bool valid { get; private set; }

    public void SetViewAttendance(bool state)
    {
        m_bViewState = state;
    }
}



// 문장
public class RecvCrestData
{
    /// <summary>
    /// The crest entries held in list order. The sort methods, Prev and Next all work on this
    /// order.
    /// </summary>
    public List<RecvCrestInfo> m_ListRecvCrestInfo;
    public RecvCrestData()
    {
        m_ListRecvCrestInfo = new List<RecvCrestInfo>();
    }

    #region 문장 시스템
    public void SetListRecvCrestInfo(RecvCrestInfo data)
    {
        if (m_ListRecvCrestInfo == null)
            m_ListRecvCrestInfo = new List<RecvCrestInfo>();

        m_ListRecvCrestInfo.Add(data);
    }

    public List<RecvCrestInfo> GetListRecvCrestInfo()
    {
        return m_ListRecvCrestInfo;
    }

    /// <summary>
    /// Returns null when the index is at or past the end of the list.
    /// </summary>
    public RecvCrestInfo GetListRecvCrestInfo(int index)
    {
        if (GetListRecvCrestInfoCount() > index)
        {
            return m_ListRecvCrestInfo[index];
        }
        return null;
    }

    public void SetData(List<RuneTableInfo> list)
    {
        for ( int i = 0; i < list.Count; ++i )
        {
            RecvCrestInfo info = new RecvCrestInfo(list[i]);
            m_ListRecvCrestInfo.Add( info );
        }
    }

    public RecvCrestInfo GetRecvCrestInfo(long rtID)
    {
        RecvCrestInfo infoData = null;

        for (int i = 0; i < GetListRecvCrestInfoCount(); i++)
        {
            if (m_ListRecvCrestInfo[i].m_nRuneTableID == rtID)
            {
                infoData = m_ListRecvCrestInfo[i];
                break;
            }
        }

        return infoData;
    }
    
    /// <summary>
    /// Finds the entry before the one with rtID and wraps from the first entry to the last. With
    /// IDs [A, B, C], B gives A and A gives C. An unknown ID gives the first entry. The list must
    /// not be empty.
    /// </summary>
    public RecvCrestInfo GetListRecvCrestInfo_Prev(long rtID)
    {
        int prevNO = 0;

        for (int i = 0; i < GetListRecvCrestInfoCount(); i++)
        {
            if (m_ListRecvCrestInfo[i].m_nRuneTableID == rtID)
            {
                prevNO = i - 1;
                break;
            }
        }

        if (prevNO >= 0)
        {
            return m_ListRecvCrestInfo[prevNO];
        }

        return m_ListRecvCrestInfo[m_ListRecvCrestInfo.Count - 1];
    }

    /// <summary>
    /// Finds the entry after the one with rtID and wraps from the last entry to the first. With IDs
    /// [A, B, C], B gives C and C gives A. An unknown ID also gives the first entry.
    /// </summary>
    public RecvCrestInfo GetListRecvCrestInfo_Next(long rtID)
    {
        int nextNO = 0;

        for (int i = 0; i < GetListRecvCrestInfoCount(); i++)
        {
            if (m_ListRecvCrestInfo[i].m_nRuneTableID == rtID)
            {
                nextNO = i + 1;
                break;
            }
        }

        if (GetListRecvCrestInfoCount() > nextNO)
        {
            return m_ListRecvCrestInfo[nextNO];
        }

        return m_ListRecvCrestInfo[0];
    }

    public void CheckIsUse()
    {
        for (int i = 0; i < GetListRecvCrestInfoCount(); i++)
        {
            int deckNo = DataManager.Instance.m_RecvUserData.m_nUsedDeck - 1;
            RecvDeckInfo deckInfo = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(deckNo);
        }
    }

    public int GetListRecvCrestInfoCount()
    {
        return m_ListRecvCrestInfo.Count;
    }
    #endregion

    #region 정렬 모음

    public void SetSort_Attack()
    {
        m_ListRecvCrestInfo.Sort(new Sort.Sort_Crest(Sort.Type.Attack));
    }

    public void SetSort_Type()
    {
        m_ListRecvCrestInfo.Sort(new Sort.Sort_Crest(Sort.Type.Attack));
    }

    public void SetSort_Class()
    {
        m_ListRecvCrestInfo.Sort(new Sort.Sort_Crest(Sort.Type.Attack));
    }

    public void SetSort_Enchant()
    {
        m_ListRecvCrestInfo.Sort(new Sort.Sort_Crest(Sort.Type.Attack));
    }

    #endregion
}

/// <summary>
/// One crest built from server rune data. Icon, passive skills and sell price come from the table
/// row looked up by code.
/// </summary>
public class RecvCrestInfo
{
    public int m_nRuneTableID { get; private set; }
    public long m_nCode { get; private set; }
    public List<int> m_Mslot { get; private set; }
    public List<int> m_Uslot { get; private set; }
    public int m_nCSK;

    public bool m_Is_New { get; private set; }
    public bool m_Is_Use { get; private set; }

    public RecvCrestInfo() { }

    /// <summary>
    /// The copy keeps the ID, code, slot lists and csk but clears the new and in-use flags. The
    /// slot lists are shared with the source, not duplicated.
    /// </summary>
    public RecvCrestInfo(RecvCrestInfo data)
    {
        m_nRuneTableID = data.m_nRuneTableID;
        m_nCode = data.m_nCode;
        m_Mslot = data.m_Mslot;
        m_Uslot = data.m_Uslot;
        m_nCSK = data.m_nCSK;
        m_Is_New = false;
        m_Is_Use = false;
    }

    public RecvCrestInfo(RuneTableInfo info)
    {
        m_nRuneTableID = info.rtid;
        m_nCode = info.code;
        m_Mslot = info.mslot;
        m_Uslot = info.uslot;
        m_nCSK = info.csk;
        m_Is_New = false;
        m_Is_Use = false;

        // The table row is resolved once, here, by m_nCode. Only this constructor looks it up; the
        // other constructors leave m_TableData null, so the getters return their fallbacks.
        TableManager.Get().m_RuneTableInfoTable.GetData(m_nCode, out m_TableData);
    }

    private runeTableInfo m_TableData = null;

    /// <summary>
    /// Changes the code only. m_TableData keeps the row found at construction.
    /// </summary>
    public void GetCode(int code)
    {
        m_nCode = code;
    }

    public string GetData_Icon()
    {
        if (m_TableData != null)
        {
            return m_TableData.icon;
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the table row's own list when the row exists; otherwise a new empty list on each
    /// call.
    /// </summary>
    public List<long> GetData_PassiveSkill()
    {
        if (m_TableData != null)
        {
            return m_TableData.passiveSkill;
        }
        return new List<long>();
    }

    public long GetData_SellPrice()
    {
        if (m_TableData != null)
        {
            return m_TableData.sellPrice;
        }
        return 0;
    }
    
    public void SetData_IsNew( bool state )
    {
        m_Is_New = state;
    }

    public void SetData_IsUse(bool state)
    {
        m_Is_Use = state;
    }
}

#endregion

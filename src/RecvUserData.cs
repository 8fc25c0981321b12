/*
 * Holds the player's own state. Server replies feed it through the Set methods, and most of these
 * overwrite a field only when its value is not negative. The Check and Get…String methods turn the
 * stored Unix-second deadlines into ready flags and countdown text. They do this by comparing each
 * deadline with GetServerTime, which reads the clock in RecvSystemData. Growth keeps the last
 * GrowInfo that was received and estimates the gold grown since, one full hour at a time.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The player's own data as the replies carry it. Times sent by the server (ads, free draw, grow,
/// season, last growth) are Unix seconds and are compared with the server clock of RecvSystemData.
/// </summary>
public class RecvUserData
{
    /// <summary>
    /// One growth step is one hour in seconds. Both m_nClientGrowGold and GetGoldGrowTime_String
    /// count in steps of this size.
    /// </summary>
    private const long GROW_INTERVAL = 3600;
    /// <summary>
    /// GetServerTime subtracts this from the server DateTime to get Unix seconds. DateTime
    /// subtraction ignores Kind.
    /// </summary>
    private static readonly DateTime m_Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// A code in this list counts as bought whatever its limit is. The shop setters turn null into
    /// an empty list, so none of the three lists is ever null.
    /// </summary>
    private List<long> m_ListShopBuy = new List<long>();
    private List<LimitShop> m_ListShopLimit = new List<LimitShop>();
    private List<LimitShop> m_ListShopDaily = new List<LimitShop>();
    private AdsView m_AdsView;
    /// <summary>
    /// Starts as an empty GrowInfo so the grow getters work before SetData_Grow is called. A null
    /// reply there keeps the old info.
    /// </summary>
    private GrowInfo m_GrowInfo = new GrowInfo();
    /// <summary>
    /// This is the Unix second when the next free draw opens. SetFreeGacha sets it together with
    /// the used count.
    /// </summary>
    private int m_nFreeGachaClearTime;
    private int m_nSeasonEndTime;

    public RecvUserData()
    {
        m_NoticeList = new List<NoticeInfo>();
    }

    public string m_ID { get; private set; }
    public int m_nUserID { get; private set; }
    public string m_strUserName { get; private set; } = string.Empty;
    public int m_nLevel { get; private set; }
    public int m_nExp { get; private set; }
    public int m_nGold { get; private set; }
    public int m_nElixir { get; private set; }
    public int m_nCash { get; private set; }
    public int m_nHonor { get; private set; }
    public int m_Essence { get; private set; }
    public int m_nGrade { get; private set; }
    public int m_nWinPoint { get; private set; }
    public int m_nStamina { get; private set; }
    public int m_nStaminaMax { get; private set; }
    public int m_nStaminaTick { get; private set; }
    public int m_nIconNumber { get; private set; }
    public int m_nIconNation { get; private set; }
    public int m_nUsedDeck { get; private set; }
    public int m_nTutorialStep { get; private set; }
    public int m_AlerteMission { get; private set; }
    public List<NoticeInfo> m_NoticeList { get; private set; }
    public int m_nFreeGachaCount { get; private set; }
    public int m_Guild_ID { get; private set; }
    public int m_Guild_Icon { get; private set; }
    public string m_Guild_Name { get; private set; }
    public string m_ShopDP { get; private set; }
    public int m_nCurrentSeasonIndex { get; private set; }

    public bool m_ViewNotice;
    public bool m_AttChecked;

    public int m_nGrowGold { get { return m_GrowInfo.gold; } }
    public int m_nGrowMaxGold { get { return m_GrowInfo.gmx; } }
    public int m_nGrowElixir { get { return m_GrowInfo.elx; } }
    public int m_nGrowMaxElixir { get { return m_GrowInfo.emx; } }

    /// <summary>
    /// Gold grown since the server last added growth at gdr: ggn for every full hour, up to gmx.
    /// </summary>
    public int m_nClientGrowGold
    {
        get
        {
            // No growth is counted before the server has sent a growth time, or once the stored
            // gold already reaches the cap.
            if (m_GrowInfo.gdr <= 0 || m_GrowInfo.gmx <= m_GrowInfo.gold)
                return 0;

            // Integer division keeps only full hours, so 7300 seconds after gdr gives 2.
            long hours = (GetServerTime() - m_GrowInfo.gdr) / GROW_INTERVAL;
            if (hours <= 0)
                return 0;
            // For example, 2 hours at ggn 50 gives 100. With gmx 1000 and gold 950, only 50 fits
            // under the cap, so 50 is returned.
            return (int)Math.Min(hours * m_GrowInfo.ggn, m_GrowInfo.gmx - m_GrowInfo.gold);
        }
    }

    public void SetData(UserInfo info)
    {
        m_ID = info.id;
        m_nUserID = info.uid;
        m_strUserName = info.name;
        m_nLevel = info.lv;
        m_nExp = info.exp;
        m_nGold = info.gold;
        m_nElixir = info.elx;
        m_nCash = info.dia;
        m_nStamina = info.st;
        m_nStaminaMax = info.stmax;
        m_nStaminaTick = info.sttk;
        m_nIconNumber = info.pic;
        m_nUsedDeck = info.deck;
        m_nHonor = info.hnr;
        m_nGrade = info.grd;
        m_nWinPoint = info.wp;
        m_Essence = info.ess;
        m_nIconNation = info.na;
    }

    public void SetData_Grow(GrowInfo info)
    {
        if (info != null)
            m_GrowInfo = info;
    }

    /// <summary>
    /// Fields sent as -1 are left as they are.
    /// </summary>
    public void SetUserProperty(User_Property info)
    {
        if (info == null)
            return;

        // Any negative value is skipped, not only -1. Zero is stored.
        if (info.gold >= 0)
            m_nGold = info.gold;
        if (info.elx >= 0)
            m_nElixir = info.elx;
        if (info.dia >= 0)
            m_nCash = info.dia;
        if (info.hnr >= 0)
            m_nHonor = info.hnr;
        if (info.ess >= 0)
            m_Essence = info.ess;
    }

    /// <summary>
    /// Stores the property like SetUserProperty and tells which currency went down:
    /// 1 gold, 2 elixir, 3 diamond, 4 honor, 5 essence (the fee types less 100), 0 none.
    /// </summary>
    public int CheckUserProperty(User_Property info)
    {
        int spent = 0;
        if (info == null)
            return spent;

        // The values are compared before SetUserProperty overwrites them. Only the first currency
        // that fell is reported: if gold goes from 500 to 450 and diamonds from 10 to 5, the
        // result is 1.
        if (info.gold >= 0 && info.gold < m_nGold)
            spent = 1;
        else if (info.elx >= 0 && info.elx < m_nElixir)
            spent = 2;
        else if (info.dia >= 0 && info.dia < m_nCash)
            spent = 3;
        else if (info.hnr >= 0 && info.hnr < m_nHonor)
            spent = 4;
        else if (info.ess >= 0 && info.ess < m_Essence)
            spent = 5;

        SetUserProperty(info);
        return spent;
    }

    public void SetExpGold(User_ExpGold info)
    {
        // A negative level, exp or gold leaves the stored value. SetExp follows the same rule
        // without the gold.
        if (info.lv >= 0)
            m_nLevel = info.lv;
        if (info.exp >= 0)
            m_nExp = info.exp;
        if (info.gold >= 0)
            m_nGold = info.gold;
    }

    public void SetExp(User_LevelExp info)
    {
        if (info.lv >= 0)
            m_nLevel = info.lv;
        if (info.exp >= 0)
            m_nExp = info.exp;
    }

    public void SetGold(int gold)
    {
        m_nGold = gold;
    }

    public void SetStamina(StaminaInfo info)
    {
        // A negative value keeps the old one. m_nStaminaMax changes only in SetData.
        if (info.st >= 0)
            m_nStamina = info.st;
        if (info.sttk >= 0)
            m_nStaminaTick = info.sttk;
    }

    public void SetTutorialStep(int step)
    {
        m_nTutorialStep = step;
    }

    /// <summary>
    /// The tutorial plays with the tutorial deck, which RecvDeckData puts at index 0.
    /// </summary>
    public void SetTutorialData(int step)
    {
        m_nUsedDeck = 1;
    }

    public void SetAlertMission(int count)
    {
        m_AlerteMission = count;
    }

    public void SetNotice(List<NoticeInfo> list)
    {
        // A null list becomes an empty one, so m_NoticeList is never null.
        m_NoticeList = list ?? new List<NoticeInfo>();
    }

    public void SetAdsInfo(AdsView info)
    {
        m_AdsView = info;
    }

    /// <summary>
    /// Returns true when the reply's used count is above the stored one, i.e. the draw was free.
    /// </summary>
    public bool SetFreeGacha(FreeGacha info)
    {
        // The comparison must run before the count is overwritten. An equal or lower count returns
        // false.
        bool used = info.ct > m_nFreeGachaCount;
        m_nFreeGachaCount = info.ct;
        m_nFreeGachaClearTime = info.cl;
        return used;
    }

    public void SetGuildInfo(int guildID, int icon, string name)
    {
        m_Guild_ID = guildID;
        m_Guild_Icon = icon;
        m_Guild_Name = name;
    }

    public void SetGuildID(int guildID)
    {
        m_Guild_ID = guildID;
    }

    public void SetShopBuyList(List<long> list)
    {
        m_ListShopBuy = list ?? new List<long>();
    }

    public void SetShopLimit(List<LimitShop> list)
    {
        m_ListShopLimit = list ?? new List<LimitShop>();
    }

    public void SetShopDaily(List<LimitShop> list)
    {
        m_ListShopDaily = list ?? new List<LimitShop>();
    }

    public void SetShopDP(string dp)
    {
        m_ShopDP = dp;
    }

    public void SetChangeUserName(string name)
    {
        m_strUserName = name;
    }

    public void SetChangeUserPic(UserInfo_Pic info)
    {
        m_nIconNumber = info.pic;
        m_nIconNation = info.na;
    }

    public void SetChangeUserUseDeck(int deck)
    {
        m_nUsedDeck = deck;
    }

    public void SetSeasonEndTime(int endTime)
    {
        m_nSeasonEndTime = endTime;
    }

    public void SetCurrentSeasonIndex(int index)
    {
        m_nCurrentSeasonIndex = index;
    }

    public void RefreshPVPInfo(PvpInfo info)
    {
        m_nGrade = info.grd;
        m_nHonor = info.hnr;
        m_nWinPoint = info.wp;
    }

    /// <summary>
    /// True when the item has reached its buy limit.
    /// </summary>
    public bool CheckLimitShop(long code, int limit)
    {
        // A code in the bought list is blocked without looking at any counts.
        if (m_ListShopBuy.Contains(code))
            return true;

        // A limit of 0 or less means there is no count limit. For example, limit 3 with 3 bought
        // gives true.
        return limit > 0 && CheckLimitItemCount(code) >= limit;
    }

    public int CheckLimitItemCount(long code)
    {
        return GetBuyCount(m_ListShopLimit, code);
    }

    public int CheckDailyItemCount(long code)
    {
        return GetBuyCount(m_ListShopDaily, code);
    }

    public bool CheckFreeGachaTime()
    {
        return GetServerTime() >= m_nFreeGachaClearTime;
    }

    public bool CheckMain_AdsTime()
    {
        // The three ad checks compare the server time with nt, nt1 and nt2 of the AdsView stored
        // by SetAdsInfo.
        return GetServerTime() >= m_AdsView.nt;
    }

    public bool CheckMission_AdsTime()
    {
        return GetServerTime() >= m_AdsView.nt1;
    }

    public bool CheckMail_AdsTime()
    {
        return GetServerTime() >= m_AdsView.nt2;
    }

    public string GetMain_AdvTime_String()
    {
        // A deadline that has passed shows "00:00:00" because GetClockString clamps negative
        // seconds to 0.
        return GetClockString(m_AdsView.nt - GetServerTime());
    }

    public string GetMission_AdvTime_String()
    {
        return GetClockString(m_AdsView.nt1 - GetServerTime());
    }

    public string GetMail_AdvTime_String()
    {
        return GetClockString(m_AdsView.nt2 - GetServerTime());
    }

    public string GetFreeGacha_String()
    {
        return GetClockString(m_nFreeGachaClearTime - GetServerTime());
    }

    /// <summary>
    /// Time until the grown gold reaches its cap.
    /// </summary>
    public string GetGoldGrowTime_String()
    {
        // Without a growth time or a gain per hour there is nothing to count down, so the clock
        // shows zero.
        if (m_GrowInfo.gdr <= 0 || m_GrowInfo.ggn <= 0)
            return GetClockString(0);

        // The gold still to grow is what lies under the cap after both the stored gold and the
        // estimated grown gold.
        int left = m_GrowInfo.gmx - m_GrowInfo.gold - m_nClientGrowGold;
        if (left <= 0)
            return GetClockString(0);

        // This rounds up to whole hours: 200 left at ggn 50 gives 4 hours, and 201 left gives 5.
        long hours = (left + m_GrowInfo.ggn - 1) / m_GrowInfo.ggn;
        // These are the seconds already spent in the current hour. At 7300 s after gdr this is
        // 100, so 4 hours show as 14300 s, "03:58:20".
        long elapsed = (GetServerTime() - m_GrowInfo.gdr) % GROW_INTERVAL;
        if (elapsed < 0)
            elapsed = 0;
        return GetClockString(hours * GROW_INTERVAL - elapsed);
    }

    public string GetSeasonEndTime()
    {
        return GetPeriodString(m_nSeasonEndTime - GetServerTime());
    }

    /// <summary>
    /// Daily missions end at the next midnight of the server clock.
    /// </summary>
    public string GetMissionDailyEndTime()
    {
        DateTime now = DataManager.Instance.m_RecvSystemData.GetEpochtime();
        // This is the time to the next midnight of the server DateTime. At 22:30:00 it is 5400 s,
        // which is shown with the hours format.
        return GetPeriodString((long)(now.Date.AddDays(1) - now).TotalSeconds);
    }

    private static int GetBuyCount(List<LimitShop> list, long code)
    {
        for (int i = 0; i < list.Count; i++)
        {
            // The first entry with a matching code gives its count b. A code that is not in the
            // list gives 0.
            if (list[i].c == code)
                return list[i].b;
        }
        return 0;
    }

    private static long GetServerTime()
    {
        return (long)(DataManager.Instance.m_RecvSystemData.GetEpochtime() - m_Epoch).TotalSeconds;
    }

    private static string GetClockString(long seconds)
    {
        if (seconds < 0)
            seconds = 0;
        TimeSpan time = TimeSpan.FromSeconds(seconds);
        // Hours come from TotalHours, so they can go past 24: 90000 seconds shows as "25:00:00".
        return string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
    }

    private static string GetPeriodString(long seconds)
    {
        if (seconds < 0)
            seconds = 0;
        TimeSpan time = TimeSpan.FromSeconds(seconds);
        // The largest non-zero unit chooses localized text 1000 to 1003. That unit and each
        // smaller one are passed as {0} upward.
        if (time.Days > 0)
            return string.Format(LocalizationManager.Instance.GetTextValue(1000, LanguageDefine.Type.Common, LanguageDefine.StringType.name), time.Days, time.Hours, time.Minutes, time.Seconds);
        if (time.Hours > 0)
            return string.Format(LocalizationManager.Instance.GetTextValue(1001, LanguageDefine.Type.Common, LanguageDefine.StringType.name), time.Hours, time.Minutes, time.Seconds);
        if (time.Minutes > 0)
            return string.Format(LocalizationManager.Instance.GetTextValue(1002, LanguageDefine.Type.Common, LanguageDefine.StringType.name), time.Minutes, time.Seconds);
        return string.Format(LocalizationManager.Instance.GetTextValue(1003, LanguageDefine.Type.Common, LanguageDefine.StringType.name), time.Seconds);
    }
}

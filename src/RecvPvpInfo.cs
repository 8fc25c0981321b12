/*
 * Holds the player's PvP standing and daily reward counters, copied from a PvpInfo message. Both
 * SetData overloads derive m_nBestRank from the best score by walking PVP info table rows 1 to 10.
 * The one-argument overload copies the opponent's old and new win points and grade from the
 * message. The two-argument overload instead works them out from DataManager's m_PVPEnemyInfo,
 * which must therefore hold the current opponent, and it writes the win state into DataManager's
 * game result data.
 */
using System;
using UnityEngine;

public class RecvPvpInfo
{
    public RecvPvpInfo() { }

    public string m_League { get; private set; }
    public int m_nLeagueRank { get; private set; }
    public int m_nSeasonWin { get; private set; }
    public int m_nSeasonLose { get; private set; }
    public int m_nAccrueWin { get; private set; }
    public int m_nAccrueLose { get; private set; }
    public int m_nBestScore { get; private set; }
    public int m_nBestRank { get; private set; }
    public DateTime m_nSslimit { get; private set; }
    public int m_nHonor { get; private set; }
    public int m_nGrade { get; private set; }
    public int m_nWinPoint { get; private set; }
    public int m_nHonorDaily { get; private set; }
    public int m_nContinuousWin { get; private set; }
    public int m_nHonor_Old { get; private set; }
    public int m_nGrade_Old { get; private set; }
    public int m_nWinPoint_Old { get; private set; }
    public int m_nWinPoint_EnemyOld { get; private set; }
    //after battle
    public int m_nWinPoint_EnemyNew { get; private set; }
    public int m_nEnemy_Grade { get; private set; }

    public int m_nHotTime { get; private set; }
    //hero gold
    public int m_nDailyHeroGoldSum { get; private set; }
    public int m_nDailyHeroGoldMax { get; private set; }
    public int m_nDailyHeroGoldReward { get; private set; }
    //tower gold
    public int m_nDailyTowerGoldSum { get; private set; }
    public int m_nDailyTowerGoldMax { get; private set; }
    public int m_nDailyTowerGoldReward { get; private set; }


    //honor
    public int m_nDailyHonorSum { get; private set; }
    public int m_nDailyHonorMax { get; private set; }
    public int m_nDailyWinCnt { get; private set; }
    public int m_nDailyWinRewardGold { get; private set; }
    public int m_nDailyPlayCount { get; private set; }
    public int m_nDailyPlayRewardGold { get; private set; }
    public int m_nDailyPWRewardGoldSum { get; private set; }
    public int m_nDailyPWRewardGoldMax { get; private set; }
    public int m_nDailyGoldRewardCurrent { get; private set; }

    public void SetData(PvpInfo info)
    {
        // article gold
        m_nDailyHeroGoldSum = info.dhs;
        m_nDailyHeroGoldMax = info.dhm;
        m_nDailyHeroGoldReward = info.dhg;
        m_nDailyTowerGoldSum = info.dts;
        m_nDailyTowerGoldMax = info.dtm;
        m_nDailyTowerGoldReward = info.dtg;

        // pvp

        m_League = info.lg;
        m_nLeagueRank = info.rk;
        m_nSeasonWin = info.wsw;
        m_nSeasonLose = info.wsl;
        m_nAccrueWin = info.wlw;
        m_nAccrueLose = info.wll;
        m_nBestScore = info.bsr;
        // The rank is 10 when the score reaches minWp on all ten rows. Otherwise the first row
        // whose minWp is above the score gives that row number minus one. For example, if rows 1
        // and 2 start at or below the score and row 3 starts above it, the rank is 2; a score
        // under row 1 gives 0.
        m_nBestRank = 10;
        
        for (int i = 1; i <= 10; i++)
        {
            pvpInfo pvpData;
            TableManager.Get().m_PVPInfoTable.GetData(i, out pvpData);

            if(m_nBestScore < pvpData.minWp)
            {
                m_nBestRank = i - 1;
                break;
            }
        }

        m_nHonor = info.hnr;
        m_nGrade = info.grd;
        m_nWinPoint = info.wp;
        m_nHonorDaily = info.hd;
        m_nContinuousWin = info.cw;
        m_nHonor_Old = info.ohr;
        m_nGrade_Old = info.ogr;
        m_nWinPoint_Old = info.owp;
        m_nWinPoint_EnemyOld = info.oow;
        m_nWinPoint_EnemyNew = info.onw;
        m_nEnemy_Grade = info.ogd;

        m_nDailyWinRewardGold = info.rwg;
        m_nDailyPlayRewardGold = info.prw;
        m_nDailyPWRewardGoldSum = info.daw;
        m_nHotTime = info.hottime;

        m_nDailyHonorSum = info.drs;
        m_nDailyHonorMax = info.drm;
        m_nDailyPlayCount = info.pc;
        m_nDailyWinCnt = info.wc;
        m_nDailyGoldRewardCurrent = info.dw;
        m_nDailyPWRewardGoldMax = info.dx;


    }
    /// <summary>
    /// Unlike the one-argument overload, this does not reset m_nBestRank to 10 first. It also
    /// leaves m_nContinuousWin and m_nDailyGoldRewardCurrent at their previous values.
    /// </summary>
    public void SetData(PvpInfo info, bool chkwin)
    {
        //article

        m_nDailyHeroGoldSum = info.dhs;
        m_nDailyHeroGoldMax = info.dhm;
        m_nDailyHeroGoldReward = info.dhg;
        m_nDailyTowerGoldSum = info.dts;
        m_nDailyTowerGoldMax = info.dtm;
        m_nDailyTowerGoldReward = info.dtg;

        // pvp

        m_League = info.lg;
        m_nLeagueRank = info.rk;
        m_nSeasonWin = info.wsw;
        m_nSeasonLose = info.wsl;
        m_nAccrueWin = info.wlw;
        m_nAccrueLose = info.wll;
        m_nBestScore = info.bsr;
        for (int i = 1; i <= 10; i++)
        {
            pvpInfo pvpData;
            TableManager.Get().m_PVPInfoTable.GetData(i, out pvpData);

            if (m_nBestScore < pvpData.minWp)
            {
                m_nBestRank = i - 1;
                break;
            }
        }
        m_nHonor = info.hnr;
        m_nGrade = info.grd;
        m_nWinPoint = info.wp;
        m_nHonorDaily = info.hd;
        m_nHonor_Old = info.ohr;
        m_nGrade_Old = info.ogr;
        m_nWinPoint_Old = info.owp;
        // The opponent's pre-battle points come from the locally held enemy profile, not from the
        // message.
        m_nWinPoint_EnemyOld = DataManager.Instance.m_PVPEnemyInfo.m_nWinPoint;
        // A win is a strict gain in the player's win points, so 120 before and 120 after counts as
        // a loss.
        bool winState = ((m_nWinPoint - m_nWinPoint_Old) > 0);

        pvpInfo curPVPInfo;
        TableManager.Get().m_PVPInfoTable.GetData(DataManager.Instance.m_PVPEnemyInfo.m_Grade, out curPVPInfo);
        if (winState)
        {
            // On a win the opponent drops 10 points, floored at 100, except a grade 1 opponent,
            // who keeps them. So 105 becomes 100 and 300 becomes 290.
            if (DataManager.Instance.m_PVPEnemyInfo.m_Grade == 1)
            {
                m_nWinPoint_EnemyNew = DataManager.Instance.m_PVPEnemyInfo.m_nWinPoint;
            }
            else
            {
                m_nWinPoint_EnemyNew = DataManager.Instance.m_PVPEnemyInfo.m_nWinPoint - 10;
                if (m_nWinPoint_EnemyNew < 100)
                    m_nWinPoint_EnemyNew = 100;
            }

        }
        else
        {
            // On a loss the opponent gains 10 points, with no ceiling.
            m_nWinPoint_EnemyNew = DataManager.Instance.m_PVPEnemyInfo.m_nWinPoint + 10;
        }
        DataManager.Instance.m_GameResultData.m_PVP_Result_User_Win = winState;
        if (!winState)
        {
            // After a loss the opponent's grade is the first of rows 1 to 9 whose maxWp is at or
            // above the new points; after a win the old points are used instead. If no row
            // matches, m_nEnemy_Grade keeps its previous value.
            for (int i = 1; i <= 9; i++)
            {
                pvpInfo pvpData;
                TableManager.Get().m_PVPInfoTable.GetData(i, out pvpData);

                if (m_nWinPoint_EnemyNew <= pvpData.maxWp)
                {
                    m_nEnemy_Grade = i;
                    break;
                }
            }
        }
        else
        {
            for (int i = 1; i <= 9; i++)
            {
                pvpInfo pvpData;
                TableManager.Get().m_PVPInfoTable.GetData(i, out pvpData);

                if (m_nWinPoint_EnemyOld <= pvpData.maxWp)
                {
                    m_nEnemy_Grade = i;
                    break;
                }

            }
        }
        m_nDailyWinCnt = info.wc;

        m_nDailyWinRewardGold = info.rwg;
        m_nDailyPlayCount = info.pc;
        m_nDailyPlayRewardGold = info.prw;
        m_nDailyPWRewardGoldSum = info.daw;

        m_nDailyPWRewardGoldMax = info.dx;
        

        m_nHotTime = info.hottime;










        m_nDailyHonorSum = info.drs;
        m_nDailyHonorMax = info.drm;
    }

    /// <summary>
    /// Overwrites only the current grade; m_nGrade_Old and the other fields stay as the last
    /// SetData left them.
    /// </summary>
    public void SetGrade(int grade)
    {
        m_nGrade = grade;
    }
}

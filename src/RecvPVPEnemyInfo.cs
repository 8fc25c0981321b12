/*
 * Holds the opponent's profile for a PvP match. SetData copies it from a room-complete message,
 * while SetDummyAiData and SetTutorialData fill it locally when no message supplies one. None of
 * the three sets m_Stage, which comes only from SetStageCode.
 */
using UnityEngine;

public class RecvPVPEnemyInfo
{
    public RecvPVPEnemyInfo() {}

    public int m_Rank { get; private set; }
    public int m_UserType { get; private set; }
    public int m_Side { get; private set; }
    public int m_Seed { get; private set; }
    public string m_Name { get; private set; }

    public int m_nWinPoint { get; private set; }
    public int m_Grade { get; private set; }
    public int m_Nation { get; private set; }
    public int m_nIconNumber { get; private set; }
    public int m_Stage { get; private set; }

    public int m_GuildID { get; private set; }
    public int m_GuildIcon { get; private set; }
    public string m_GuildName { get; private set; }

    public void SetData(Recv_RoomComplete info)
    {
        m_Rank = info.rank;
        m_UserType = info.usertype;
        m_Side = info.side;
        m_Seed = info.seed;
        m_Name = info.name;

        m_nWinPoint = info.owp;
        m_Grade = info.grade;
        m_Nation = info.na;
        m_nIconNumber = info.pic;

        m_GuildID = info.guid;
        m_GuildIcon = info.ge;
        m_GuildName = info.gn;
    }
    public void SetStageCode(int stage) { m_Stage = stage; }
    /// <summary>
    /// Rank is set equal to the win points and side to 0. User type, seed and the guild fields are
    /// not touched and keep whatever an earlier call left.
    /// </summary>
    public void SetDummyAiData(string nick, int winPoint = 0, int grade = 1)
    {
        Debug.Log("Set dummy ai data " + nick + " " + winPoint);
        m_Name = nick;
        m_nWinPoint = winPoint;
        m_Rank = winPoint;
        m_Grade = grade;
        m_Side = 0;


        // UnityEngine.Random.Range with int arguments excludes its upper bound, so the icon offset
        // runs from 0 to 31 and the nation offset from 0 to 196.
        m_nIconNumber = 9200000 + UnityEngine.Random.Range(0, 32);
        m_Nation = 9210000 + UnityEngine.Random.Range(0, 197);
    }

    public void SetTutorialData(int step)
    {
        // Steps 0, 1 and 2 differ only in the localized name key; any other step leaves every
        // field unchanged.
        if(step.Equals(0))
        {
            m_Rank = 1;
            m_Grade = 1;
            m_Name = LocalizationManager.Instance.GetTextValue(9990002, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
        }
        else if(step.Equals(1))
        {
            m_Rank = 1;
            m_Grade = 1;
            m_Name = LocalizationManager.Instance.GetTextValue(9990003, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
        }
        else if(step.Equals(2))
        {
            m_Rank = 1;
            m_Grade = 1;
            m_Name = LocalizationManager.Instance.GetTextValue(9990004, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
        }
    }

    public void SetNameTuto(string name)
    {
        m_Name = name;
    }
}

/*
 * Builds request values for guild operations. Each struct's static Create fills three shared
 * header fields (session id, call sequence number and client tick) from DataManager.Instance when
 * it is called, then copies its arguments into the payload fields. The Guild_Master group differs
 * only in which parameters travel with guid and action: a string and an int, only a string, only a
 * long, or none. Because the header is read at creation, a value built early or kept for later
 * carries the session, sequence and tick that were current when Create ran.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public struct Guild_Create
{
    /// <summary>
    /// The sid, seq and ctick header fields appear with the same names and types in every struct
    /// below.
    /// </summary>
    public string sid;
    public int seq;
    public long ctick;

    public string gname;
    public int jointype;
    public int emblem;
    public string intro;
    public string notice;

    /// <summary>
    /// Arguments map by position: name to gname, jt to jointype, em to emblem, it to intro, and no
    /// to notice. Nothing is checked, so null or empty text passes through as given.
    /// </summary>
    public static Guild_Create Create( string name, int jt, int em, string it, string no)
	{

        Guild_Create sendData = new Guild_Create
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),
            gname = name,
            jointype = jt,
            emblem = em,
            intro = it,
            notice = no
        };

		return sendData;

	}

}

public struct Guild_Info
{
    public string sid;
    public int seq;
    public long ctick;

    public int guid;

    /// <summary>
    /// id is stored as the int guid, while Guild_UserInfo takes a long uid instead.
    /// </summary>
    public static Guild_Info Create(int id)
	{

        Guild_Info sendData = new Guild_Info
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),
            guid = id,
        };

		return sendData;

	}

}

public struct Guild_UserInfo
{
    public string sid;
    public int seq;
    public long ctick;

    public long uid;

    public static Guild_UserInfo Create(long id)
	{

        Guild_UserInfo sendData = new Guild_UserInfo
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),
            uid = id,
        };

		return sendData;

	}

}

public struct Guild_Log
{
    public string sid;
    public int seq;
    public long ctick;

    public int guid;
    public string chat;

    /// <summary>
    /// ch is copied unchanged into chat, alongside the int guid.
    /// </summary>
    public static Guild_Log Create(int id, string ch)
	{

        Guild_Log sendData = new Guild_Log
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),
            guid = id,
            chat = ch
        };

		return sendData;

    }
}

public struct Guild_Master
{
    public string sid;
    public int seq;
    public long ctick;

    public int guid;
    public int action;

    public string param_s;
    public int param_n;

    /// <summary>
    /// pn is an int here, but Guild_Master_Int carries param_n as a long, so choose the struct
    /// whose field width fits the value being sent.
    /// </summary>
    public static Guild_Master Create(int gu, int ac, string ps, int pn)
    {
        Guild_Master sendData = new Guild_Master
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),
            guid = gu,
            action = ac,
            param_s = ps,
            param_n = pn
        };

        return sendData;
    }
}

public struct Guild_Master_String
{
    public string sid;
    public int seq;
    public long ctick;

    public int guid;
    public int action;

    public string param_s;

    public static Guild_Master_String Create(int gu, int ac, string ps)
    {
        Guild_Master_String sendData = new Guild_Master_String
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),
            guid = gu,
            action = ac,
            param_s = ps,
        };

        return sendData;
    }
}

public struct Guild_Master_Int
{
    public string sid;
    public int seq;
    public long ctick;

    public int guid;
    public int action;

    public long param_n;

    public static Guild_Master_Int Create(int gu, int ac, long pn)
    {
        Guild_Master_Int sendData = new Guild_Master_Int
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),
            guid = gu,
            action = ac,
            param_n = pn
        };

        return sendData;
    }
}

public struct Guild_Master_GetInfo
{
    public string sid;
    public int seq;
    public long ctick;

    public int guid;
    public int action;

    /// <summary>
    /// Only guid and action follow the header, with no parameters.
    /// </summary>
    public static Guild_Master_GetInfo Create(int gu, int ac)
    {
        Guild_Master_GetInfo sendData = new Guild_Master_GetInfo
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),
            guid = gu,
            action = ac
        };

        return sendData;
    }
}

/*
 * The common response header and base types, plus login, config, notice, alert and mail responses.
 * RecvSystemInfo and ResultCode form the rs and sys header that most Recv_ structs in the other
 * files begin with. Mail_Get describes one mail: its id, code, clear limit, reward items and
 * message. Recv_Mail_Recv returns the user, equipment, items and hero that claiming mail grants.
 */
using System.Collections.Generic;

[System.Serializable]
public struct RecvSystemInfo
{
    public int st; //server time
    public int at; //api time
    public int an; //api num
    public int sq; //sequence
}

/// <summary>
/// Error is 0, Success is 1 and Success2 is 2, so a default or unset ResultCode reads as Error, and
/// a test for == Success alone does not match Success2.
/// </summary>
public enum ResultCode
{
    Error,
    Success,
    Success2,
}

[System.Serializable]
public struct Recv_MetaInfo
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public int resver;
    public int status;
    public string message;
    public NotiJson json;
    public string url;
    public string cdn;
    public long purity;
}

[System.Serializable]
public struct Recv_Notice
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public RecvNotice notice;
}

[System.Serializable]
public struct Recv_Login
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public string sid;
    public int uid;
    public string gameaddr;
    public List<int> ptypes;
}

[System.Serializable]
public struct Recv_ErrorMessage
{
    public string message;
}

[System.Serializable]
public struct Recv_Error
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    /// <summary>
    /// Error responses nest the code, message and debug strings inside error rather than at the top
    /// level.
    /// </summary>
    public Recv_ErrorCode error;
}

[System.Serializable]
public struct Recv_ErrorCode
{
    public string c; //Code : D C U
    public string m; //Message : INVALID_USERID
    public string d; //Debug : server debug message
}


[System.Serializable]
public struct Recv_Config
{
	public ResultCode rs;
	public RecvSystemInfo sys;
	public int pson;
    public int ntps;
}

[System.Serializable]
public struct Recv_AlertNotice
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public int aid;
    public long end;
    /// <summary>
    /// Alert notices arrive as an array, not as a List like the other collections.
    /// </summary>
    public alertnotice[] ans;
}

[System.Serializable]
public struct Recv_CheckAlertNotice
{
    public ResultCode rs;
    public RecvSystemInfo sys;
}

[System.Serializable]
public struct Mail_Get
{
	public int i; //Id
	public int c; //Code
	public int l; //Clear Limit
	public List<ItemInfo> r; //Rewards
	public string p; //Message 
}

public struct Recv_Mail_Get
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public List<Mail_Get> mailbox;
}

public struct Recv_Mail_Recv
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public User_Property user;
    public List<EquipInfo> equips;
    public List<ItemInfo> items;
    public HeroInfo hero;
}

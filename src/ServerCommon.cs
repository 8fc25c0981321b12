using System;
using UnityEngine;

//--------------------------------------------------------------------------------------
//UI Json Model
//--------------------------------------------------------------------------------------
#region Json Model

//=======================================================================================
//Hot Time
//=======================================================================================
[Serializable]
public struct HotTimeInfo
{
    /// <summary>
    /// s and e are int timestamps, in the same unit as the server time.
    /// </summary>
    public int c;   //code
    public string d;   //desc
    public int s;   //start date
    public int e;   //end date
    public int v1; //value1
    public int v2; //value2
    public int v3; //value3
}


[Serializable]
public struct NoticeInfo
{
    public int c; //Code
    public string t; //Title
    public int m; //Maintance
    public int o; //opentime
    public string i; //img
    public string url; //notice url
    public int s; //cat
    public int a; //attach id
    /// <summary>
    /// ltc is a flag. Only when it is set are l and l2 used to limit the notice by player level.
    /// </summary>
    public int ltc; //level to check
    public int l; //min level
    public int l2; //max level
    public string tag; //tag
}



[Serializable]
public struct RecvNotice
{
	public string img;
	public string str;
}

#endregion

/*
 * A hero record holds a long code, four int slots e1 to e4 and a talent t; Recv_HeroInfo returns a
 * list of them.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct HeroInfo
{
    public long c;
    public int e1;
    public int e2;
    public int e3;
    public int e4;
    public int t;
}

#region StructureInfo
[Serializable]
public struct Recv_HeroInfo
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public List<HeroInfo> heroes;
}
#endregion

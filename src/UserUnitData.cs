/*
 * Unit responses: unit lists with upgrade states, one added unit, an upgrade start and its
 * completion. Completion reports the old and new unit as longs, while the unit lists and the added
 * unit use ints.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct Recv_UnitInfo
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public List<int> units;
    public List<UnitUpgrade> unitupg;
}

public struct Recv_Unit_Add
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public int unit;
}

public struct Recv_Unit_CompleteUpgrade
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public long oldunit;
    public long newunit;
    public List<DeckInfo> decks;
    public User_Property user;
}

public struct Recv_Unit_Upgrade
{
    public ResultCode rs;
    public RecvSystemInfo sys;
    public UnitUpgrade unitupg;
    public User_Property user;
}

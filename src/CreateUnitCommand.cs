/*
 * A serializable command that creates a unit, a summoned creature, or a unit at a summon position;
 * the constructor that builds it sets which kind. All kinds share one wire layout, so
 * m_nObjSummonerID is written for every kind and stays zero for plain units.
 */
using System.IO;

public class CreateUnitCommand : GameCommand
{
    public int m_nX;
    public int m_nY;
    public int m_nObjID;
    public long m_lUnitCode;
    /// <summary>
    /// The summoner's object ID for a summoned creature, the summon position index for a unit made
    /// at an origin summon position.
    /// </summary>
    public int m_nObjSummonerID;

    /// <summary>
    /// Sets only the command type; the fields stay zero until ReadBinary fills them.
    /// </summary>
    public CreateUnitCommand(COMMAND_TYPE eCommandType) : base(eCommandType)
    {
    }

    public CreateUnitCommand(int nX, int nY, int nLSTurn, int nObjID, SSGPlayerType ePlayerType, long lUnitCode)
        : base(COMMAND_TYPE.CREATE_UNIT, nLSTurn, ePlayerType)
    {
        m_nX = nX;
        m_nY = nY;
        m_nObjID = nObjID;
        m_lUnitCode = lUnitCode;
    }

    public CreateUnitCommand(int nX, int nY, int nLSTurn, int nObjID, SSGPlayerType ePlayerType, long lUnitCode, int nObjSummonerID)
        : base(COMMAND_TYPE.CREATE_SUMMONED_CREATURE, nLSTurn, ePlayerType)
    {
        m_nX = nX;
        m_nY = nY;
        m_nObjID = nObjID;
        m_lUnitCode = lUnitCode;
        m_nObjSummonerID = nObjSummonerID;
    }

    public CreateUnitCommand(int nX, int nY, int nLSTurn, int nObjID, SSGPlayerType ePlayerType, long lUnitCode, SummonPositionManager.SummonPosition summonPosition)
        : base(COMMAND_TYPE.CREATE_UNIT_ORIGIN_SUMMONPOSITION, nLSTurn, ePlayerType)
    {
        m_nX = nX;
        m_nY = nY;
        m_nObjID = nObjID;
        m_lUnitCode = lUnitCode;
        // Only the position's index is stored; execute looks the position up again by that index
        // in the player's SummonPositionManager.
        m_nObjSummonerID = summonPosition.index;
    }

    public ENTITY_TYPE GetEntityType()
    {
        return GameWorldUtil.GetUnitTypeByCode(m_lUnitCode);
    }

    public override int GetCommandObjectID()
    {
        return m_nObjID;
    }

    public override void execute()
    {
        // Dispatch is on the command type the constructor set; CREATE_UNIT and any other type take
        // the default branch.
        switch (m_eCommandType)
        {
            case COMMAND_TYPE.CREATE_SUMMONED_CREATURE:
                GameWorld.Get().CreateSummonedCreature(new GameWorldPosition(m_nX, m_nY), m_nObjID, m_nObjSummonerID, m_ePlayerType, m_lUnitCode);
                break;
            case COMMAND_TYPE.CREATE_UNIT_ORIGIN_SUMMONPOSITION:
                {
                    SummonPositionManager summonPosMgr = GameWorld.Get().GetGameManager().GetSummonPositonManager(m_ePlayerType);
                    GameWorld.Get().CreateUnit(m_nX, m_nY, m_nObjID, m_ePlayerType, m_lUnitCode, null, summonPosMgr.GetSummonPosition(m_nObjSummonerID));
                }
                break;
            default:
                GameWorld.Get().CreateUnit(m_nX, m_nY, m_nObjID, m_ePlayerType, m_lUnitCode);
                break;
        }
    }

    public override int GetWriteLength()
    {
        // X, Y and the object ID are 4 bytes each, the unit code 8 and the summoner field 4, for
        // 24 bytes after the base part.
        return base.GetWriteLength() + 4 + 4 + 4 + 8 + 4;
    }

    /// <summary>
    /// The field order here must stay the same as in ReadBinary.
    /// </summary>
    public override void WriteBinary(BinaryWriter bw)
    {
        base.WriteBinary(bw);
        bw.Write(m_nX);
        bw.Write(m_nY);
        bw.Write(m_nObjID);
        bw.Write(m_lUnitCode);
        bw.Write(m_nObjSummonerID);
    }

    public override void ReadBinary(BinaryReader br)
    {
        base.ReadBinary(br);
        m_nX = br.ReadInt32();
        m_nY = br.ReadInt32();
        m_nObjID = br.ReadInt32();
        m_lUnitCode = br.ReadInt64();
        m_nObjSummonerID = br.ReadInt32();
    }
}

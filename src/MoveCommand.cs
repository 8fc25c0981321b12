/*
 * A serializable command that moves an entity to a grid point, either forced or patrolling,
 * carrying the point, the force flag and the object ID.
 */
using System.IO;

public class MoveCommand : GameCommand
{
    int m_nX;
    int m_nY;
    bool m_bForce;
    int m_nObjID;

    public MoveCommand() : base(COMMAND_TYPE.MOVE)
    {
    }

    public MoveCommand(int nX, int nY, bool bForce, int nObjID, int nLSTurn, SSGPlayerType ePlayerType)
        : base(COMMAND_TYPE.MOVE, nLSTurn, ePlayerType)
    {
        m_nX = nX;
        m_nY = nY;
        m_bForce = bForce;
        m_nObjID = nObjID;
    }

    public override int GetCommandObjectID()
    {
        return m_nObjID;
    }

    /// <summary>
    /// A forced move walks to the point ignoring enemies; otherwise the entity moves and fights on
    /// the way.
    /// </summary>
    public override void execute()
    {
        Entity ettMover = GameWorld.Get().GetGameWorldObjectByID(m_nObjID) as Entity;
        // If the object is missing or is not an Entity, nothing happens.
        if (ettMover == null)
            return;

        if (m_bForce)
            ettMover.MoveForce(m_nX, m_nY);
        else
            ettMover.MovePatrol(m_nX, m_nY);
    }

    public override int GetWriteLength()
    {
        // BinaryWriter stores a bool as one byte, so the payload is 4 + 4 + 1 + 4 = 13 bytes after
        // the base part, in the order written below.
        return base.GetWriteLength() + 4 + 4 + 1 + 4;
    }

    public override void WriteBinary(BinaryWriter bw)
    {
        base.WriteBinary(bw);
        bw.Write(m_nX);
        bw.Write(m_nY);
        bw.Write(m_bForce);
        bw.Write(m_nObjID);
    }

    public override void ReadBinary(BinaryReader br)
    {
        base.ReadBinary(br);
        m_nX = br.ReadInt32();
        m_nY = br.ReadInt32();
        m_bForce = br.ReadBoolean();
        m_nObjID = br.ReadInt32();
    }
}

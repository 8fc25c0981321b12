/*
 * A serializable game command that makes one entity attack another, carrying both object IDs after
 * the base command data.
 */
using System.IO;

public class AttackCommand : GameCommand
{
    int m_nObjID;
    int m_nTargetObjID;

    public AttackCommand() : base(COMMAND_TYPE.ATTACK)
    {
    }

    public AttackCommand(int nObjID, int nTargetObjID, int nLSTurn, SSGPlayerType ePlayerType)
        : base(COMMAND_TYPE.ATTACK, nLSTurn, ePlayerType)
    {
        m_nObjID = nObjID;
        m_nTargetObjID = nTargetObjID;
    }

    public override int GetCommandObjectID()
    {
        return m_nObjID;
    }

    public override void execute()
    {
        Entity ettAttacker = GameWorld.Get().GetGameWorldObjectByID(m_nObjID) as Entity;
        // A missing object, or one that is not an Entity, makes the command do nothing.
        if (ettAttacker == null)
            return;

        ettAttacker.AttackTarget(m_nTargetObjID, false);
    }

    public override int GetWriteLength()
    {
        // Two Int32 IDs add 8 bytes; this must match WriteBinary, and ReadBinary must read the
        // fields in the same order.
        return base.GetWriteLength() + 4 + 4;
    }

    public override void WriteBinary(BinaryWriter bw)
    {
        base.WriteBinary(bw);
        bw.Write(m_nObjID);
        bw.Write(m_nTargetObjID);
    }

    public override void ReadBinary(BinaryReader br)
    {
        base.ReadBinary(br);
        m_nObjID = br.ReadInt32();
        m_nTargetObjID = br.ReadInt32();
    }
}

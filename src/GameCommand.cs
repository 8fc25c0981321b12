using System.IO;

public abstract class GameCommand
{
    public COMMAND_TYPE m_eCommandType;
    public int m_nID;
    public int m_nExcutedFrameTurn;
    protected int m_nLSTurn;
    protected SSGPlayerType m_ePlayerType;

    // command type, ID, lockstep turn, executed frame turn and player type, 4 bytes each.
    protected const int BASE_WRITE_LENGTH = 20;

    protected GameCommand(COMMAND_TYPE eCommandType)
    {
        m_eCommandType = eCommandType;
    }

    protected GameCommand(COMMAND_TYPE eCommandType, int nLSTurn, SSGPlayerType ePlayerType)
    {
        m_eCommandType = eCommandType;
        m_nLSTurn = nLSTurn;
        m_ePlayerType = ePlayerType;
        m_nID = GameWorld.Get().GenerateCommandID(ePlayerType);
    }

    public abstract void execute();

    public abstract int GetCommandObjectID();

    public int GetLSTurn()
    {
        return m_nLSTurn;
    }

    public SSGPlayerType GetCommandPlayerType()
    {
        return m_ePlayerType;
    }

    public virtual int GetWriteLength()
    {
        return BASE_WRITE_LENGTH;
    }

    /// <summary>
    /// The command type goes first so that a reader can build the right command before calling
    /// ReadBinary, which reads everything after it.
    /// </summary>
    public virtual void WriteBinary(BinaryWriter bw)
    {
        bw.Write((int)m_eCommandType);
        bw.Write(m_nID);
        bw.Write(m_nLSTurn);
        bw.Write(m_nExcutedFrameTurn);
        bw.Write((int)m_ePlayerType);
    }

    public virtual void ReadBinary(BinaryReader br)
    {
        m_nID = br.ReadInt32();
        m_nLSTurn = br.ReadInt32();
        m_nExcutedFrameTurn = br.ReadInt32();
        m_ePlayerType = (SSGPlayerType)br.ReadInt32();
    }
}

/*
 * Records a hero's active skill use for a turn and player. The skill is aimed either at a target
 * id or at a map position, and m_bPositionTarget decides which. Every field is always written and
 * read, whatever the mode, so the encoded size is fixed. The field not used by a mode stays 0.
 */
using System.IO;

public class UseHeroSkillCommand : GameCommand
{
    int m_nCasterID;
    int m_nSkillIndex;
    int m_nCriterionID;
    int m_nX;
    int m_nY;
    bool m_bPositionTarget;

    /// <summary>
    /// Leaves all fields at their defaults until ReadBinary fills them.
    /// </summary>
    public UseHeroSkillCommand() : base(COMMAND_TYPE.USE_HERO_SKILL)
    {
    }

    public UseHeroSkillCommand(int nCasterID, int nSkillIndex, int nCriterionID, int nLSTurn, SSGPlayerType ePlayerType)
        : base(COMMAND_TYPE.USE_HERO_SKILL, nLSTurn, ePlayerType)
    {
        m_nCasterID = nCasterID;
        m_nSkillIndex = nSkillIndex;
        m_nCriterionID = nCriterionID;
        m_bPositionTarget = false;
    }

    public UseHeroSkillCommand(int nCasterID, int nSkillIndex, int nX, int nY, int nLSTurn, SSGPlayerType ePlayerType)
        : base(COMMAND_TYPE.USE_HERO_SKILL, nLSTurn, ePlayerType)
    {
        m_nCasterID = nCasterID;
        m_nSkillIndex = nSkillIndex;
        m_nX = nX;
        m_nY = nY;
        m_bPositionTarget = true;
    }

    public override int GetCommandObjectID()
    {
        return m_nCasterID;
    }

    public override void execute()
    {
        // The caster is looked up by id when the command runs, not when it is built.
        Entity ettCaster = GameWorld.Get().GetGameWorldObjectByID(m_nCasterID) as Entity;

        // Only the position overload receives the player type. The target overload takes the
        // criterion id before the skill index.
        if (m_bPositionTarget)
            GameWorld.Get().ExecuteActiveSkill(ettCaster, m_nSkillIndex, m_nX, m_nY, m_ePlayerType);
        else
            GameWorld.Get().ExecuteActiveSkill(ettCaster, m_nCriterionID, m_nSkillIndex);
    }

    public override int GetWriteLength()
    {
        // There are five 4-byte ints plus one byte for the bool, which is 21 bytes. This must
        // match what WriteBinary writes.
        return base.GetWriteLength() + 4 + 4 + 4 + 4 + 4 + 1;
    }

    public override void WriteBinary(BinaryWriter bw)
    {
        base.WriteBinary(bw);
        bw.Write(m_nCasterID);
        bw.Write(m_nSkillIndex);
        bw.Write(m_nCriterionID);
        bw.Write(m_nX);
        bw.Write(m_nY);
        bw.Write(m_bPositionTarget);
    }

    public override void ReadBinary(BinaryReader br)
    {
        // The read order must mirror WriteBinary exactly. Any change to one side shifts every
        // field that follows on the other.
        base.ReadBinary(br);
        m_nCasterID = br.ReadInt32();
        m_nSkillIndex = br.ReadInt32();
        m_nCriterionID = br.ReadInt32();
        m_nX = br.ReadInt32();
        m_nY = br.ReadInt32();
        m_bPositionTarget = br.ReadBoolean();
    }
}

/// <summary>
/// Skill states under the names the AI uses; a skill is ready while its slot stands by.
/// </summary>
public static class SSGSkillState
{
    public const ActiveSkillSlot.SKILL_SLOT_STATE READY = ActiveSkillSlot.SKILL_SLOT_STATE.STANDBY;
}

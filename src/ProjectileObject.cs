/*
 * Models a projectile as a timer. It registers itself in the world when built and counts elapsed
 * milliseconds on each update. Once the count passes the duration, it creates a position object at
 * the end point, runs the end skill slot against it, and removes itself.
 */
using System;

public class ProjectileObject : GameWorldObject
{
    private GameWorldPosition   m_posStart;
    private GameWorldPosition   m_posEnd;
    private int                 m_nDuration;
    private int                 m_nProcessTime;
    private ActiveSkillSlot     m_endSkill;
    private bool                m_bNormalAttack;

    public ProjectileObject(Entity ettOwner, GameWorldPosition posStart, GameWorldPosition posEnd, int nDuration, ActiveSkillSlot skillEndAction, bool bNormalAttack, bool bNeedContSkill)
    {
        this.ePlayerType    = ettOwner.GetPlayerType();
        m_nProcessTime      = 0;
        m_posStart          = posStart;
        m_posEnd            = posEnd;
        m_nDuration         = nDuration;
        m_bNormalAttack     = bNormalAttack;
        m_endSkill          = skillEndAction;
        if (bNeedContSkill)
        {
            // The component is added before the object is registered in the world.
            AddComponent(new ContinuousSkillComponent(this));
        }
        GameWorld.Get().AddGameWorldObject(this);
    }
    public override GameWorldObject.Type GetGameWorldObjectType()
    {
        return GameWorldObject.Type.GameProjectileObject;
    }
    public override void UpdateGameWorld(int nDeltaMilliSec)
    {
        m_nProcessTime += nDeltaMilliSec;
        // The comparison is strict, so a duration of 0 fires on the first update that has a
        // positive delta.
        if (m_nProcessTime > m_nDuration)
        {
            VirtualLocationObject objTarget = GameWorld.Get().CreatePosition(m_posEnd, this.GetPlayerType());
            if (m_endSkill != null)
            {
                // The normal-attack flag is passed through, and when it is true, Execute skips its
                // condition, battle, range and busy checks.
                m_endSkill.Execute(objTarget, m_bNormalAttack);
            }
			Destroy();
        }
    }
    public void Destroy()
    {
        // The slot reference is cleared before any continuous skills are removed and the object
        // leaves the world.
        m_endSkill = null;
        ContinuousSkillComponent componentSkill = this.GetComponent(GameWorldObject.COMPONENT.SKILL_CONTINUOUSE) as ContinuousSkillComponent;
        if (componentSkill != null)
        {
            componentSkill.RemoveAllContinuousSkill();
        }
        GameWorld.Get().RemoveWorldObject(this.nObjID);
    }
}

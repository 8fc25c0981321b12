/*
 * Represents a world position that can host continuous skills and expires after a lifetime in
 * milliseconds. Each update counts the lifetime down. Any active continuous skill keeps the object
 * alive, and once the lifetime falls below zero the object removes its skills and leaves the
 * world.
 */
using System;

public class VirtualLocationObject : GameWorldObject
{
    private const int                   m_nDefaultLiveTime  = 10000;
    private int                         m_nLiveTime;
    private ContinuousSkillComponent    m_ContSkillComponent;
    public VirtualLocationObject(int nX, int nZ, SSGPlayerType ePlayerType, int nLiveTime = m_nDefaultLiveTime)
    {
        this.m_gwPosition.nX = nX;
        // The second coordinate is stored in the position's nY field.
        this.m_gwPosition.nY = nZ;
        this.m_ePlayerType  = ePlayerType;
        InitObject();
        m_nLiveTime         = nLiveTime;
    }
    public VirtualLocationObject(GameWorldPosition pos, SSGPlayerType ePlayerType, int nLiveTime = m_nDefaultLiveTime)
    {
        this.m_gwPosition   = pos;
        this.m_ePlayerType  = ePlayerType;
        InitObject();
        m_nLiveTime         = nLiveTime;
    }
    public override GameWorldObject.Type GetGameWorldObjectType()
    {
        return GameWorldObject.Type.GamePositionObject;
    }
    public override void UpdateGameWorld(int nDeltaMilliSec)
    {
        m_nLiveTime -= nDeltaMilliSec;
        // An active continuous skill resets the lifetime to the 10000 default rather than to the
        // constructor's value. Example: an object built with 2000 stays alive while a skill runs
        // and then lasts about 10000 more after that skill ends.
        if (m_ContSkillComponent != null && m_ContSkillComponent.GetContinuousSkillCount() > 0)
        {
            m_nLiveTime = m_nDefaultLiveTime;
        }
        // The comparison is strict, so a lifetime of exactly 0 survives one more update.
        if (m_nLiveTime < 0)
        {
            Destroy();
        }
    }
    private void InitObject()
    {
        GameWorld.Get().AddGameWorldObject(this);
        m_ContSkillComponent = new ContinuousSkillComponent(this);
        AddComponent(m_ContSkillComponent);
    }
    public void Destroy()
    {
        ContinuousSkillComponent componentSkill = this.GetComponent(GameWorldObject.COMPONENT.SKILL_CONTINUOUSE) as ContinuousSkillComponent;
        if (componentSkill != null)
        {
            componentSkill.RemoveAllContinuousSkill();
        }
        GameWorld.Get().RemoveWorldObject(this.nObjID);
    }
}

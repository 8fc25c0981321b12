/*
 * Turns one row of skill event data into a reaction with two parts: when it fires (TriggerType)
 * and whom the listed skills hit (EventType). A constructor parses the row. It registers
 * changeSkill and triggerSkill codes as linked skills on the owner's slot and resolves other codes
 * through the active, continuous and passive tables into m_listExecuteSkill. For continuous rows
 * it also subscribes a trigger handler. Handlers, Update and the owner's enter, done and
 * duration-over calls all lead into OnEvent, which picks a criterion, may gather and sort targets,
 * then runs the executables through CastingSkill. Destroy removes what InitTriggerData subscribed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Each instance keeps state across calls. m_objCriterion keeps the last resolved criterion,
/// m_listSkillTarget is reused as scratch, m_nTickTime counts down between Update calls and
/// m_listTargetList remembers touched targets. Results of OnEvent and CastingSkill can therefore
/// depend on earlier calls.
/// </summary>
public class SkillOnEvent
{
    /// <summary>
    /// Builds from a plain skill row: Info.strEvent names the event type and Info.nValue its area
    /// parameter. No trigger is parsed, so m_eTriggerType stays none and no listener is subscribed.
    /// Update, OnContinuousSkillEnter, OnContinuousSkillDone and OnDurationOver then never fire;
    /// only a direct OnEvent call runs the skills. m_skillContinuous is null, so CastingSkill uses
    /// a stack count of 1.
    /// </summary>
    public SkillOnEvent(strint_arrlong skillEventData, GameWorldObject objCaster, GameWorldObject objSelf, GameWorldObject objCriterion, int nID, SkillInfo ownerSkillInfo, int nEffectAngle = 0)
    {
        m_nEffectAngle = nEffectAngle;
        m_skillInfo = ownerSkillInfo;
        m_skillContinuous = null;
        m_skillDataSkillInfo = skillEventData;

        m_eEventType = (EventType)UnityUtil.GetEnumTypeIndexByString<EventType>(m_skillDataSkillInfo.Info.strEvent);
        m_objCriterion = objCriterion;
        m_objCaster = objCaster;
        m_objSelf = objSelf;

        m_lAreaCriterionParam = m_skillDataSkillInfo.Info.nValue;
        m_eTriggerType = TriggerType.none;
        {
            // Each code in List_lValue is handled on its own. An empty list leaves
            // m_listExecuteSkill empty, and CastingSkill's loops then have no executable to run.
            for (int i = 0; i < m_skillDataSkillInfo.List_lValue.Count; i++)
            {
                if (m_eEventType == EventType.changeSkill)
                {
                    if (ownerSkillInfo != null && ownerSkillInfo.SkillSlot != null)
                    {
                        //추가 발동 스킬이 건너간 순간의 차지수를 저장한다.
                        ownerSkillInfo.SkillSlot.AddLinkSkill(m_skillDataSkillInfo.List_lValue[i], ActiveSkillSlot.SKILL_LINK_TYPE.LINEAR_ACTIVE, m_lAreaCriterionParam);
                    }                    
                }
                else if (m_eEventType == EventType.triggerSkill)
                {
                    if (ownerSkillInfo != null && ownerSkillInfo.SkillSlot != null)
                    {
                        // triggerSkill codes go into the slot as TRIGGER links with the same area
                        // parameter. They add nothing to m_listExecuteSkill, and OnEvent returns
                        // early for this event type, so firing this object never runs them.
                        ownerSkillInfo.SkillSlot.AddLinkSkill(m_skillDataSkillInfo.List_lValue[i], ActiveSkillSlot.SKILL_LINK_TYPE.TRIGGER, m_lAreaCriterionParam);
                    }
                }
                else if(m_eEventType == EventType.delay)
                {
                    // Delay rows have no skill codes to resolve. Their effect comes from OnEvent,
                    // which passes m_lAreaCriterionParam to SetSkillDelay.
                    continue;
                }
                else
                {
                    // A code is looked up in the active table, then the continuous table, then the
                    // passive table. The first table holding it wins, because each later lookup
                    // runs only while isSkill is still false. A code found in none of the three
                    // adds nothing and raises no error.
                    skillActiveInfo dataActive = null;
                    bool isSkill = TableManager.Get().m_SkillActiveInfoTable.IsContainKey(m_skillDataSkillInfo.List_lValue[i]);
                    if (isSkill == true)
                    {
                        TableManager.Get().m_SkillActiveInfoTable.GetData(m_skillDataSkillInfo.List_lValue[i], out dataActive);
                        m_listExecuteSkill.Add(new SkillActive(dataActive, m_skillInfo));
                    }
                    if (isSkill == false)
                    {
                        skillContInfo dataCont = null;
                        isSkill = TableManager.Get().m_SkillContInfoTable.IsContainKey(m_skillDataSkillInfo.List_lValue[i]);
                        if (isSkill == true)
                        {
                            TableManager.Get().m_SkillContInfoTable.GetData(m_skillDataSkillInfo.List_lValue[i], out dataCont);
                            m_listExecuteSkill.Add(new SkillContinuous(dataCont, objCaster, objSelf, -1, m_skillInfo, false));
                        }
                    }
                    if (isSkill == false)
                    {
                        skillPassiveInfo dataPassive = null;
                        isSkill = TableManager.Get().m_SkillPassiveInfoTable.IsContainKey(m_skillDataSkillInfo.List_lValue[i]);
                        if (isSkill == true)
                        {
                            TableManager.Get().m_SkillPassiveInfoTable.GetData(m_skillDataSkillInfo.List_lValue[i], out dataPassive);
                            m_listExecuteSkill.Add(new SkillPassive(dataPassive, m_skillInfo));
                        }
                    }                    
                }
            }
        }
    }

    /// <summary>
    /// Builds from a continuous skill's two-part row. info1 gives the event type and area
    /// parameter, as in the other constructor, and info2 gives the trigger type and its parameter.
    /// ownerContSkill becomes m_skillContinuous, whose nStackCnt feeds CastingSkill and the onStack
    /// check in Update.
    /// </summary>
    public SkillOnEvent(d_strlong_arrlong skillEventData, GameWorldObject objCaster, GameWorldObject objSelf, GameWorldObject objCriterion, int nID, SkillInfo ownerSkillInfo, SkillContinuous ownerContSkill, int nEffectAngle = 0)
    {
        m_nEffectAngle = nEffectAngle;
        m_skillInfo = ownerSkillInfo;
        m_skillContinuous = ownerContSkill;

        m_skillDataCont = skillEventData;

        m_eEventType = (EventType)UnityUtil.GetEnumTypeIndexByString<EventType>(m_skillDataCont.info1.strEvent);
        m_objCriterion = objCriterion;
        m_objCaster = objCaster;
        m_objSelf = objSelf;
        m_lAreaCriterionParam = m_skillDataCont.info1.nValue;
        m_eTriggerType = TriggerType.none;
        m_eTriggerType = (TriggerType)UnityUtil.GetEnumTypeIndexByString<TriggerType>(m_skillDataCont.info2.strEvent);
        // m_lTriggerParam must be set before InitTriggerData runs, because the onTick case copies
        // it into m_nTickTime. Both trigger fields are readonly, so this constructor is the only
        // place they get their row values.
        m_lTriggerParam = m_skillDataCont.info2.nValue;
        // Subscribes handlers to the world event manager or to self's entity notifications. Each
        // subscription stays until Destroy, which picks the same handlers from the same
        // m_eTriggerType.
        InitTriggerData(m_eTriggerType, m_lTriggerParam);

        {
            for (int i = 0; i < m_skillDataCont.List_lValue.Count; i++)
            {
                // Resolution matches the other constructor except that this loop has no delay
                // case, so a delay row's codes go through the table lookup here.
                if (m_eEventType == EventType.changeSkill)
                {
                    if (ownerSkillInfo != null && ownerSkillInfo.SkillSlot != null)
                    {
                        // A linked-skill code is registered on the owner's slot only when both the
                        // owner skill and its slot exist; otherwise the code is dropped without
                        // error.
                        ownerSkillInfo.SkillSlot.AddLinkSkill(m_skillDataCont.List_lValue[i], ActiveSkillSlot.SKILL_LINK_TYPE.LINEAR_ACTIVE, m_lAreaCriterionParam);
                    }
                }
                else if (m_eEventType == EventType.triggerSkill)
                {
                    if (ownerSkillInfo != null && ownerSkillInfo.SkillSlot != null)
                    {
                        ownerSkillInfo.SkillSlot.AddLinkSkill(m_skillDataCont.List_lValue[i], ActiveSkillSlot.SKILL_LINK_TYPE.TRIGGER, m_lAreaCriterionParam);
                    }
                }
                else
                {
                    skillActiveInfo dataActive = null;
                    bool isSkill = TableManager.Get().m_SkillActiveInfoTable.IsContainKey(m_skillDataCont.List_lValue[i]);
                    if (isSkill == true)
                    {
                        TableManager.Get().m_SkillActiveInfoTable.GetData(m_skillDataCont.List_lValue[i], out dataActive);
                        m_listExecuteSkill.Add(new SkillActive(dataActive, m_skillInfo));
                    }
                    if (isSkill == false)
                    {
                        skillContInfo dataCont = null;
                        isSkill = TableManager.Get().m_SkillContInfoTable.IsContainKey(m_skillDataCont.List_lValue[i]);
                        if (isSkill == true)
                        {
                            TableManager.Get().m_SkillContInfoTable.GetData(m_skillDataCont.List_lValue[i], out dataCont);
                            m_listExecuteSkill.Add(new SkillContinuous(dataCont, objCaster, objSelf, -1, m_skillInfo, false));
                        }
                    }
                    if (isSkill == false)
                    {
                        skillPassiveInfo dataPassive = null;
                        isSkill = TableManager.Get().m_SkillPassiveInfoTable.IsContainKey(m_skillDataCont.List_lValue[i]);
                        if (isSkill == true)
                        {
                            TableManager.Get().m_SkillPassiveInfoTable.GetData(m_skillDataCont.List_lValue[i], out dataPassive);
                            m_listExecuteSkill.Add(new SkillPassive(dataPassive, m_skillInfo));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Undoes InitTriggerData. Each case that added a world listener or an entity callback there
    /// removes the same handler here, keyed on the same readonly m_eTriggerType. Types with no
    /// subscription (none, onDurationOver, onPassive, onTick, onContSkillEnter, onContSkillDone,
    /// onStack) have nothing to remove.
    /// </summary>
    public void Destroy()
    {
        switch (m_eTriggerType)
        {
            case TriggerType.onDurationOver:
                break;
            case TriggerType.onPassive:
                {
                }
                break;
            case TriggerType.onTouch:
                {
                    // Replaces the touched-target list with an empty one, so a later CastingSkill
                    // call treats every target as new again.
                    m_listTargetList = new List<GameWorldObject>();
                }
                break;
            case TriggerType.onTick:
                // Tick Timer는 신경쓰지 않으셔도 되겠습니다.
                break;

            // Each death trigger is removed from both UNIT_DIE and HERO_DIE because
            // InitTriggerData added it to both. onEnemyHeroDead and onEnemyUnitDead were added to
            // one event only and are removed from that one.
            case TriggerType.onEnemyDeadByCasterSkill:
                GameWorldEventManager.Get().RemoveListener(WORLD_EVENT_TYPE.UNIT_DIE, onEnemyDeadByCasterSkillEvent);
                GameWorldEventManager.Get().RemoveListener(WORLD_EVENT_TYPE.HERO_DIE, onEnemyDeadByCasterSkillEvent);
                break;
            case TriggerType.onFriendDead:
                GameWorldEventManager.Get().RemoveListener(WORLD_EVENT_TYPE.UNIT_DIE, onFriendDeadEvent);
                GameWorldEventManager.Get().RemoveListener(WORLD_EVENT_TYPE.HERO_DIE, onFriendDeadEvent);
                break;
            case TriggerType.onFriendDeadWithoutCreature:
                GameWorldEventManager.Get().RemoveListener(WORLD_EVENT_TYPE.UNIT_DIE, onFriendDeadWithoutCreatureEvent);
                GameWorldEventManager.Get().RemoveListener(WORLD_EVENT_TYPE.HERO_DIE, onFriendDeadWithoutCreatureEvent);
                break;
            case TriggerType.onEnemyDeadWithoutCreature:
                GameWorldEventManager.Get().RemoveListener(WORLD_EVENT_TYPE.UNIT_DIE, onEnemyDeadWithoutCreatureEvent);
                GameWorldEventManager.Get().RemoveListener(WORLD_EVENT_TYPE.HERO_DIE, onEnemyDeadWithoutCreatureEvent);
                break;
            case TriggerType.onEnemyDead:
                GameWorldEventManager.Get().RemoveListener(WORLD_EVENT_TYPE.UNIT_DIE, onEnemyDeadEvent);
                GameWorldEventManager.Get().RemoveListener(WORLD_EVENT_TYPE.HERO_DIE, onEnemyDeadEvent);
                break;
            case TriggerType.onEnemyHeroDead:
                GameWorldEventManager.Get().RemoveListener(WORLD_EVENT_TYPE.HERO_DIE, onEnemyHeroDeadEvent);
                break;
            case TriggerType.onEnemyUnitDead:
                GameWorldEventManager.Get().RemoveListener(WORLD_EVENT_TYPE.UNIT_DIE, onEnemyUnitDeadEvent);
                break;
            case TriggerType.onMezActionCancel:
                {
                    // Entity callbacks were registered on m_objSelf. When self is not an Entity,
                    // nothing was registered, and the null result of the as-cast skips the removal
                    // too.
                    Entity tempEntity = m_objSelf as Entity;
                    if( tempEntity != null )
                    {
                        tempEntity.UnRegisterNotifyEventCallback(OnMezActionCancelEvent);
                    }
                }                
                break;
            case TriggerType.onSkill:
                {
                    Entity tempEntity = m_objSelf as Entity;
                    if (tempEntity != null)
                    {
                        tempEntity.UnRegisterNotifyEventCallback(OnSkillEvent);
                    }
                }
                break;
            case TriggerType.onCriticalAttack:
                {
                    Entity tempEntity = m_objSelf as Entity;
                    if (tempEntity != null)
                    {
                        tempEntity.UnRegisterNotifyEventCallback(OnCriticalHitEvent);
                    }
                }
                break;
            case TriggerType.onCriticalNormalAttack:
                {
                    Entity tempEntity = m_objSelf as Entity;
                    if (tempEntity != null)
                    {
                        tempEntity.UnRegisterNotifyEventCallback(OnNormalAttackCriticalHitEvent);
                    }
                }
                break;
            case TriggerType.onActionImmuneDeath:
                {
                    Entity tempEntity = m_objSelf as Entity;
                    if (tempEntity != null)
                    {
                        tempEntity.UnRegisterNotifyEventCallback(OnActionImmuneDeathEvent);
                    }
                }
                break;
            case TriggerType.onBeingHit:
                {
                    Entity tempEntity = m_objSelf as Entity;
                    if (tempEntity != null)
                    {
                        tempEntity.UnRegisterNotifyEventCallback(OnBeginHitEvent);
                    }
                }
                break;
            case TriggerType.onBeingAttackHit:
                {
                    Entity tempEntity = m_objSelf as Entity;
                    if (tempEntity != null)
                    {
                        tempEntity.UnRegisterNotifyEventCallback(onBeingAttackHitEvent);
                    }
                }
                break;
            case TriggerType.onAttack:
                {
                    Entity tempEntity = m_objSelf as Entity;
                    if (tempEntity != null)
                    {
                        tempEntity.UnRegisterNotifyEventCallback(OnAttackEvent);
                    }
                }
                break;
            case TriggerType.onMove:
                {
                    Entity tempEntity = m_objSelf as Entity;
                    if (tempEntity != null)
                    {
                        tempEntity.UnRegisterNotifyEventCallback(OnMoveEvent);
                    }
                }
                break;
            case TriggerType.onSkillDamage:
                GameWorldEventManager.Get().RemoveListener(WORLD_EVENT_TYPE.OBJECT_DAMAGE_OCCURE, onSkillDamageEvent);                
                break;

            case TriggerType.onDeath:
                {
                    Entity tempEntity = m_objSelf as Entity;
                    if (tempEntity != null)
                    {
                        tempEntity.UnRegisterNotifyEventCallback(OnDeathEvent);
                    }
                }
                break;
            case TriggerType.onStop:
                {
                    Entity tempEntity = m_objSelf as Entity;
                    if (tempEntity != null)
                    {
                        tempEntity.UnRegisterNotifyEventCallback(OnStopEvent);
                    }
                }
                break;
            case TriggerType.onKill:
                GameWorldEventManager.Get().RemoveListener(WORLD_EVENT_TYPE.HERO_DIE, onKillEvent);
                GameWorldEventManager.Get().RemoveListener(WORLD_EVENT_TYPE.UNIT_DIE, onKillEvent);
                break;
            case TriggerType.onKillNormalAttack:
                GameWorldEventManager.Get().RemoveListener(WORLD_EVENT_TYPE.HERO_DIE, onKillNormalAttackEvent);
                GameWorldEventManager.Get().RemoveListener(WORLD_EVENT_TYPE.UNIT_DIE, onKillNormalAttackEvent);
                break;
            case TriggerType.onKillSkill:
                GameWorldEventManager.Get().RemoveListener(WORLD_EVENT_TYPE.HERO_DIE, onKillSKillAttackEvent);
                GameWorldEventManager.Get().RemoveListener(WORLD_EVENT_TYPE.UNIT_DIE, onKillSKillAttackEvent);
                break;
            case TriggerType.onEnemyTowerD:
                GameWorldEventManager.Get().RemoveListener(WORLD_EVENT_TYPE.TOWER_DESTROY, onEnemyTowerDestroy);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Subscribes the handler that matches eType. World-level triggers (deaths, kills, tower
    /// destruction, skill damage) listen on the GameWorldEventManager singleton, receive events for
    /// every object and filter inside the handler. Entity-level triggers register on m_objSelf
    /// only. The remaining types subscribe nothing and are driven by Update or by the public notify
    /// methods.
    /// </summary>
    private void InitTriggerData(TriggerType eType, long nTriggerParam)
    {     

        switch (eType)
        {
            case TriggerType.onDurationOver:
                break;
            case TriggerType.onPassive:
                {
                }
                break;
            case TriggerType.onTouch:
                {
                    // Created only for onTouch. CastingSkill reads this list only under onTouch,
                    // so other trigger types leave it null.
                    m_listTargetList = new List<GameWorldObject>();
                }
                break;
            case TriggerType.onTick:
                // The first tick comes one full period after construction. With a parameter of
                // 1000, m_nTickTime starts at 1000 and Update fires once the counter drops below
                // zero.
                m_nTickTime = (int)m_lTriggerParam;
                break;

            case TriggerType.onEnemyDeadByCasterSkill:
                // Unit and hero deaths are both routed to one handler, which checks the event type
                // again itself.
                GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.UNIT_DIE, onEnemyDeadByCasterSkillEvent);
                GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_DIE, onEnemyDeadByCasterSkillEvent);
                break;
            case TriggerType.onFriendDead:
                GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.UNIT_DIE, onFriendDeadEvent);
                GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_DIE, onFriendDeadEvent);
                break;
            case TriggerType.onFriendDeadWithoutCreature:
                GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.UNIT_DIE, onFriendDeadWithoutCreatureEvent);
                GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_DIE, onFriendDeadWithoutCreatureEvent);
                break;
            case TriggerType.onEnemyDeadWithoutCreature:
                GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.UNIT_DIE, onEnemyDeadWithoutCreatureEvent);
                GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_DIE, onEnemyDeadWithoutCreatureEvent);
                break;
            case TriggerType.onEnemyDead:
                GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.UNIT_DIE, onEnemyDeadEvent);
                GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_DIE, onEnemyDeadEvent);
                break;
            case TriggerType.onEnemyHeroDead:
                GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_DIE, onEnemyHeroDeadEvent);
                break;
            case TriggerType.onEnemyUnitDead:
                GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.UNIT_DIE, onEnemyUnitDeadEvent);
                break;
            case TriggerType.onKill:
                GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.UNIT_DIE, onKillEvent);
                GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_DIE, onKillEvent);
                break;
            case TriggerType.onKillNormalAttack:
                GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.UNIT_DIE, onKillNormalAttackEvent);
                GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_DIE, onKillNormalAttackEvent);
                break;
            case TriggerType.onKillSkill:
                GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.UNIT_DIE, onKillSKillAttackEvent);
                GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_DIE, onKillSKillAttackEvent);
                break;
            case TriggerType.onEnemyTowerD:
                GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.TOWER_DESTROY, onEnemyTowerDestroy);
                break;
            case TriggerType.onMove:
                {
                    // Registered on self's own notifications, so only self's state changes reach
                    // OnMoveEvent. A self that is not an Entity gets no callback, and the trigger
                    // then never fires.
                    Entity tempEntity = m_objSelf as Entity;
                    if (tempEntity != null)
                    {
                        tempEntity.RegisterNotifyEventCallback( OnMoveEvent ); 
                    }
                }
                break;
            case TriggerType.onMezActionCancel:
                {
                    Entity tempEntity = m_objSelf as Entity;
                    if (tempEntity != null)
                    {
                        tempEntity.RegisterNotifyEventCallback(OnMezActionCancelEvent);
                    }
                }
                break;
            case TriggerType.onSkill:
                {
                    Entity tempEntity = m_objSelf as Entity;
                    if (tempEntity != null)
                    {
                        tempEntity.RegisterNotifyEventCallback(OnSkillEvent);
                    }
                }
                break;
            case TriggerType.onCriticalAttack:
                {
                    Entity tempEntity = m_objSelf as Entity;
                    if (tempEntity != null)
                    {
                        tempEntity.RegisterNotifyEventCallback( OnCriticalHitEvent );
                    }
                }
                break;
            case TriggerType.onCriticalNormalAttack:
                {
                    Entity tempEntity = m_objSelf as Entity;
                    if (tempEntity != null)
                    {
                        tempEntity.RegisterNotifyEventCallback(OnNormalAttackCriticalHitEvent);
                    }
                }
                break;
            case TriggerType.onActionImmuneDeath:
                {
                    Entity tempEntity = m_objSelf as Entity;
                    if (tempEntity != null)
                    {
                        tempEntity.RegisterNotifyEventCallback(OnActionImmuneDeathEvent);
                    }
                }
                break;
            case TriggerType.onBeingHit:
                {
                    Entity tempEntity = m_objSelf as Entity;
                    if (tempEntity != null)
                    {
                        tempEntity.RegisterNotifyEventCallback(OnBeginHitEvent);
                    }
                }
                break;
            case TriggerType.onBeingAttackHit:
                {
                    Entity tempEntity = m_objSelf as Entity;
                    if (tempEntity != null)
                    {
                        tempEntity.RegisterNotifyEventCallback(onBeingAttackHitEvent);
                    }
                }
                break;
            case TriggerType.onAttack:
                {
                    Entity tempEntity = m_objSelf as Entity;
                    if (tempEntity != null)
                    {
                        tempEntity.RegisterNotifyEventCallback(OnAttackEvent);
                    }
                }
                break;
            case TriggerType.onSkillDamage:
                GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.OBJECT_DAMAGE_OCCURE, onSkillDamageEvent);
                break;
            case TriggerType.onDeath:
                {
                    Entity tempEntity = m_objSelf as Entity;
                    if (tempEntity != null)
                    {
                        tempEntity.RegisterNotifyEventCallback(OnDeathEvent);
                    }
                }
                break;
            case TriggerType.onStop:
                {
                    Entity tempEntity = m_objSelf as Entity;
                    if (tempEntity != null)
                    {
                        tempEntity.RegisterNotifyEventCallback(OnStopEvent);
                    }
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Fires when self enters MOVE, PATROL or KNOCKBACK from any state outside that group. param1
    /// is read as the previous state and param2 as the next. Example: FORCE_ATTACK to MOVE fires,
    /// but MOVE to KNOCKBACK does not, since both states are in the group. Self is both criterion
    /// and target.
    /// </summary>
    void OnStopEvent(Entity.ENTITY_EVENT eEventName, object param1 = null, object param2 = null)
    {
        if (eEventName == Entity.ENTITY_EVENT.STATE_CHANGE)
        {
            Entity.STATE beforeState = (Entity.STATE)param1;
            Entity.STATE nextState = (Entity.STATE)param2;

            if (nextState == Entity.STATE.MOVE ||
                nextState == Entity.STATE.PATROL ||                
                nextState == Entity.STATE.KNOCKBACK)
            {
                if (beforeState != Entity.STATE.MOVE &&
                    beforeState != Entity.STATE.PATROL &&
                    beforeState != Entity.STATE.KNOCKBACK )
                {
                    OnEvent(m_objSelf, m_objSelf, null);
                }
            }
        }
    }
    /// <summary>
    /// Fires on STATE_CHANGE when param1 is DEATH. Here param1 is read as the new state, and self
    /// is both criterion and target.
    /// </summary>
    void OnDeathEvent(Entity.ENTITY_EVENT eEventName, object param1 = null, object param2 = null)
    {
        if (eEventName == Entity.ENTITY_EVENT.STATE_CHANGE)
        {
            Entity.STATE nextState = (Entity.STATE)param1;
            if (nextState == Entity.STATE.DEATH)
            {
                OnEvent(m_objSelf, m_objSelf, null);
            }
        }
    }
    /// <summary>
    /// Called from outside when the owning continuous skill starts. It fires only if this row's
    /// trigger is onContSkillEnter, so a caller can notify every event object without checking
    /// their types.
    /// </summary>
    public void OnContinuousSkillEnter()
    {
        if (m_eTriggerType == TriggerType.onContSkillEnter)
        {
            OnEvent(m_objSelf, m_objSelf, null);
        }
    }
    /// <summary>
    /// InitTriggerData subscribes nothing for onDurationOver, so this public call is the only way
    /// that trigger fires.
    /// </summary>
    public void OnDurationOver()
    {
        if (m_eTriggerType == TriggerType.onDurationOver)
        {
            OnEvent(m_objSelf, m_objSelf, null);
        }
    }
    /// <summary>
    /// The same pattern for onContSkillDone: no subscription exists, and only this call can fire
    /// it.
    /// </summary>
    public void OnContinuousSkillDone()
    {
        if (m_eTriggerType == TriggerType.onContSkillDone)
        {
            OnEvent(m_objSelf, m_objSelf, null);
        }
    }

    /// <summary>
    /// Only ON_MEZ_START with one of the five listed mez kinds fires; any other mez value is
    /// ignored, and param2 is not read.
    /// </summary>
    void OnMezActionCancelEvent(Entity.ENTITY_EVENT eEventName, object param1 = null, object param2 = null)
    {
        if (eEventName == Entity.ENTITY_EVENT.ON_MEZ_START)
        {
            Entity.MEZ mezType = (Entity.MEZ)param1;
            
            // Event 로 넘어오는 Mez Type 들은 DataSkillTable 에서 정의되었습니다. entity_ext (stun,silent,knockback.taunt, follow_target )
            if (mezType == Entity.MEZ.STUN ||
                mezType == Entity.MEZ.SILENT ||
                mezType == Entity.MEZ.KNOCKBACK ||
                mezType == Entity.MEZ.TAUNT ||
                mezType == Entity.MEZ.FOLLOW_TARGET)
            {
                OnEvent(m_objSelf, m_objSelf, null);
            }            
        }
    }

    /// <summary>
    /// The used SkillInfo arrives in param2 and is forwarded as the only element of listParam.
    /// Criterion and target are both self.
    /// </summary>
    void OnSkillEvent(Entity.ENTITY_EVENT eEventName, object param1 = null, object param2 = null)
    {
        // 스킬 사용시 발생하는 스킬 정보를 넘겨줍니다.
        if( eEventName == Entity.ENTITY_EVENT.USE_SKILL )
        {
            SkillInfo skillInfo = (SkillInfo)param2;
            OnEvent(m_objSelf, m_objSelf, new object [] {skillInfo});
        }
    }
    /// <summary>
    /// On CRITICAL_DAMAGE, the object found by the damage record's m_nTargetID becomes the
    /// criterion and the first listParam entry. Self and the damage record follow it.
    /// </summary>
    void OnCriticalHitEvent(Entity.ENTITY_EVENT eEventName, object param1 = null, object param2 = null)
    {
        if( eEventName == Entity.ENTITY_EVENT.CRITICAL_DAMAGE )
        {
            GameHealDamageManager.GameHealDamageData damageData = (GameHealDamageManager.GameHealDamageData)param1;
            GameWorldObject attacker = GameWorld.Get().GetGameWorldObjectByID(damageData.m_nTargetID);

            OnEvent(attacker, m_objSelf, new object [] { attacker, m_objSelf, damageData } );
        }
    }

    /// <summary>
    /// Works like OnCriticalHitEvent, but only when the damage record marks a normal attack;
    /// critical skill damage is ignored.
    /// </summary>
    void OnNormalAttackCriticalHitEvent(Entity.ENTITY_EVENT eEventName, object param1 = null, object param2 = null)
    {
        if( eEventName == Entity.ENTITY_EVENT.CRITICAL_DAMAGE)
        {
            GameHealDamageManager.GameHealDamageData damageData = (GameHealDamageManager.GameHealDamageData)param1;
            if( damageData.m_bNormalAttack == true )
            {
                GameWorldObject attacker = GameWorld.Get().GetGameWorldObjectByID(damageData.m_nTargetID);
                OnEvent(attacker, m_objSelf, new object[] { attacker, m_objSelf, damageData });
            }
        } 
    }

    /// <summary>
    /// Fires with the stored m_objCriterion rather than an object from the event. The criterion is
    /// therefore whatever the constructor or the last OnEvent left there.
    /// </summary>
    void OnActionImmuneDeathEvent(Entity.ENTITY_EVENT eEventName, object param1 = null, object param2 = null)
    {
        if( eEventName == Entity.ENTITY_EVENT.ON_DEATH_IMMUNE )
        {
            OnEvent( m_objCriterion, m_objSelf, null );
        }
    }

    /// <summary>
    /// On DAMAGE, the damage source (m_nSrcObjID) becomes the criterion and leads listParam.
    /// m_lTriggerParam limits the source's distance. With 500, a hit fires only when CheckMaxRange
    /// finds the source within 500 of self. With 0, any distance fires, although CheckMaxRange is
    /// still evaluated first.
    /// </summary>
    void OnBeginHitEvent(Entity.ENTITY_EVENT eEventName, object param1, object param2)
    {
        if( eEventName == Entity.ENTITY_EVENT.DAMAGE)
        {
            GameHealDamageManager.GameHealDamageData damageData = (GameHealDamageManager.GameHealDamageData)param1;
            //공격 시전자
            GameWorldObject attacker = GameWorld.Get().GetGameWorldObjectByID( damageData.m_nSrcObjID );

            if (GameWorldUtil.CheckMaxRange(m_objSelf.Position, attacker, (int)m_lTriggerParam) == true || m_lTriggerParam == 0)
            {
                OnEvent(attacker, m_objSelf, new object[] { attacker, m_objSelf, damageData });
            }
        }        
    }
    void onBeingAttackHitEvent(Entity.ENTITY_EVENT eEventName, object param1, object param2)
    {
        if( eEventName == Entity.ENTITY_EVENT.DAMAGE )
        {
            GameHealDamageManager.GameHealDamageData damageData = (GameHealDamageManager.GameHealDamageData)param1;
            GameWorldObject attacker = GameWorld.Get().GetGameWorldObjectByID( damageData.m_nSrcObjID );

            // 일반공격이라면 처리를 한다.
            if( damageData.m_bNormalAttack == true )
            {
                // The range rule matches OnBeginHitEvent, written here as an early return. A
                // normal-attack hit is dropped only when the source is out of range and the
                // parameter is non-zero.
                if (false == GameWorldUtil.CheckMaxRange(m_objSelf.Position, attacker, (int)m_lTriggerParam) &&
                    m_lTriggerParam != 0)
                {
                    return;
                }

                OnEvent(attacker, m_objSelf, new object[] { attacker, m_objSelf, damageData });
            }    
        }
    }

    /// <summary>
    /// On ON_NORMAL_ATTACK by self, the attacked object (m_nTargetID) becomes the criterion.
    /// listParam puts self first and the defender second, the reverse of the being-hit handlers.
    /// </summary>
    void OnAttackEvent(Entity.ENTITY_EVENT eEventName, object param1, object param2)
    {
        if( eEventName == Entity.ENTITY_EVENT.ON_NORMAL_ATTACK )
        {
            GameHealDamageManager.GameHealDamageData damageData = (GameHealDamageManager.GameHealDamageData)param1;
            GameWorldObject defender = GameWorld.Get().GetGameWorldObjectByID( damageData.m_nTargetID );

            OnEvent(defender, m_objSelf, new object[] { m_objSelf, defender, damageData });
        }
    }

    /// <summary>
    /// Fires only when all three checks pass. The dead entity is on the side GetEnemyUserType
    /// returns for self. The damage record's source is m_objCaster, not self. Its skill code equals
    /// m_lTriggerParam, so for this trigger the parameter is a skill code rather than a range.
    /// </summary>
    void onEnemyDeadByCasterSkillEvent(WORLD_EVENT_TYPE eEventType, object param1, object param2)
    {
        Entity dieEntity = param1 as Entity;
        GameHealDamageManager.GameHealDamageData damageData = (GameHealDamageManager.GameHealDamageData)param2;

        if( eEventType != WORLD_EVENT_TYPE.UNIT_DIE && eEventType != WORLD_EVENT_TYPE.HERO_DIE )
        {
            return;
        }

        if (GameWorld.Get().GetEnemyUserType(m_objSelf.GetPlayerType()) != dieEntity.GetPlayerType())
        {
            return;
        }

        if( m_objCaster.nObjID != damageData.m_nSrcObjID ||
            m_lTriggerParam != damageData.m_AttackSkillInfo.lCode )
        {
            return;
        }

        OnEvent(dieEntity, m_objSelf, null);
    }

    /// <summary>
    /// Fires for deaths on self's own side within m_lTriggerParam of self. The dead entity becomes
    /// the criterion, with no listParam.
    /// </summary>
    void onFriendDeadEvent(WORLD_EVENT_TYPE eEventType, object param1, object param2)
    {
        Entity dieEntity = param1 as Entity;

        if (eEventType != WORLD_EVENT_TYPE.UNIT_DIE && eEventType != WORLD_EVENT_TYPE.HERO_DIE)
        {
            return;
        }

        if (m_objSelf.GetPlayerType() != dieEntity.GetPlayerType())
        {
            return;
        }

        if (GameWorldUtil.CheckMaxRange(m_objSelf.Position, dieEntity, (int)m_lTriggerParam) == false)
        {
            return;
        }

        OnEvent(dieEntity, m_objSelf, null);
    }
    void onFriendDeadWithoutCreatureEvent(WORLD_EVENT_TYPE eEventType, object param1, object param2)
    {
        Entity dieEntity = param1 as Entity;

        if (eEventType != WORLD_EVENT_TYPE.UNIT_DIE && eEventType != WORLD_EVENT_TYPE.HERO_DIE)
        {
            return;
        }

        if (m_objSelf.GetPlayerType() != dieEntity.GetPlayerType())
        {
            return;
        }

        // Creature-race deaths are skipped before the range check; apart from that, this handler
        // matches onFriendDeadEvent.
        if( dieEntity.eRace == ENTITY_RACE.creature )
        {
            return;
        }

        if (GameWorldUtil.CheckMaxRange(m_objSelf.Position, dieEntity, (int)m_lTriggerParam) == false)
        {
            return;
        }
        OnEvent(dieEntity, m_objSelf, null);
    }
    /// <summary>
    /// Mirrors onFriendDeadWithoutCreatureEvent but accepts only deaths on the side
    /// GetEnemyUserType returns for self.
    /// </summary>
    void onEnemyDeadWithoutCreatureEvent(WORLD_EVENT_TYPE eEventType, object param1, object param2)
    {
        Entity dieEntity = param1 as Entity;

        if( eEventType != WORLD_EVENT_TYPE.UNIT_DIE && eEventType != WORLD_EVENT_TYPE.HERO_DIE )
        {
            return;
        }

        if (GameWorld.Get().GetEnemyUserType(m_objSelf.GetPlayerType()) != dieEntity.GetPlayerType())
        {
            return;
        }

        if( dieEntity.eRace == ENTITY_RACE.creature )
        {
            return;
        }

        if (GameWorldUtil.CheckMaxRange(m_objSelf.Position, dieEntity, (int)m_lTriggerParam) == false)
        {
            return;
        }

        OnEvent(dieEntity, m_objSelf, null);
    }
    void onEnemyDeadEvent(WORLD_EVENT_TYPE eEventType, object param1, object param2)
    {
        Entity dieEntity = param1 as Entity;

        if (eEventType != WORLD_EVENT_TYPE.UNIT_DIE && eEventType != WORLD_EVENT_TYPE.HERO_DIE)
        {
            return;
        }

        if (GameWorld.Get().GetEnemyUserType(m_objSelf.GetPlayerType()) != dieEntity.GetPlayerType())
        {
            return;
        }

        // m_lTriggerParam is the range limit for this trigger, measured from self's position to
        // the dead entity.
        if (GameWorldUtil.CheckMaxRange(m_objSelf.Position, dieEntity, (int)m_lTriggerParam) == false)
        {
            return;
        }

        OnEvent(dieEntity, m_objSelf, null);
    }
    /// <summary>
    /// Registered only on HERO_DIE, and the type check keeps it to hero deaths. The side and range
    /// checks match onEnemyDeadEvent.
    /// </summary>
    void onEnemyHeroDeadEvent(WORLD_EVENT_TYPE eEventType, object param1, object param2)
    {
        Entity dieEntity = param1 as Entity;

        if (eEventType != WORLD_EVENT_TYPE.HERO_DIE)
        {
            return;
        }

        if (GameWorld.Get().GetEnemyUserType(m_objSelf.GetPlayerType()) != dieEntity.GetPlayerType())
        {
            return;
        }

        if (GameWorldUtil.CheckMaxRange(m_objSelf.Position, dieEntity, (int)m_lTriggerParam) == false)
        {
            return;
        }

        OnEvent(dieEntity, m_objSelf, null);
    }
    /// <summary>
    /// The unit-only counterpart: only UNIT_DIE passes, with the same enemy-side and range checks.
    /// </summary>
    void onEnemyUnitDeadEvent(WORLD_EVENT_TYPE eEventType, object param1, object param2)
    {
        Entity dieEntity = param1 as Entity;

        if (eEventType != WORLD_EVENT_TYPE.UNIT_DIE)
        {
            return;
        }

        if (GameWorld.Get().GetEnemyUserType(m_objSelf.GetPlayerType()) != dieEntity.GetPlayerType())
        {
            return;
        }

        if (GameWorldUtil.CheckMaxRange(m_objSelf.Position, dieEntity, (int)m_lTriggerParam) == false)
        {
            return;
        }

        OnEvent(dieEntity, m_objSelf, null);
    }
    /// <summary>
    /// Fires for any death whose damage record names self as the source. There is no side, range or
    /// event-type filter, and the dead entity becomes the criterion.
    /// </summary>
    void onKillEvent(WORLD_EVENT_TYPE eEventType, object param1, object param2)
    {
        Entity dieEntity = param1 as Entity;
        GameHealDamageManager.GameHealDamageData damageData = (GameHealDamageManager.GameHealDamageData)param2;

        if (damageData.m_nSrcObjID != m_objSelf.nObjID)
        {
            return;
        }

        OnEvent(dieEntity, m_objSelf, null);
    }
    void onKillNormalAttackEvent(WORLD_EVENT_TYPE eEventType, object param1, object param2)
    {
        // Same source check as onKillEvent. The normal-attack flag then splits kills between this
        // handler and onKillSKillAttackEvent.
        Entity dieEntity = param1 as Entity;
        GameHealDamageManager.GameHealDamageData damageData = (GameHealDamageManager.GameHealDamageData)param2;

        if (damageData.m_nSrcObjID != m_objSelf.nObjID)
        {
            return;
        }
        
        // 일반 공격으로 죽은 경우만 체크
        if (damageData.m_bNormalAttack == false)
        {
            return;
        }

        OnEvent(dieEntity, m_objSelf, null);
    }
    void onKillSKillAttackEvent(WORLD_EVENT_TYPE eEventType, object param1, object param2)
    { 
        Entity dieEntity = param1 as Entity;
        GameHealDamageManager.GameHealDamageData damageData = (GameHealDamageManager.GameHealDamageData)param2;

        if (damageData.m_nSrcObjID != m_objSelf.nObjID)
        {
            return;
        }
        
        // 스킬 공격으로 죽은 경우만 체크
        if (damageData.m_bNormalAttack == true)
        {
            return;
        }

        OnEvent(dieEntity, m_objSelf, null);
    }
    /// <summary>
    /// Fires whenever the destroyed entity is on self's enemy side, regardless of which object
    /// caused it.
    /// </summary>
    void onEnemyTowerDestroy(WORLD_EVENT_TYPE eEventType, object param1, object param2)
    {
        Entity dieEntity = param1 as Entity;
        GameHealDamageManager.GameHealDamageData damageData = (GameHealDamageManager.GameHealDamageData)param2;

        if (GameWorld.Get().GetEnemyUserType(m_objSelf.GetPlayerType()) != dieEntity.GetPlayerType())
        {
            return;
        }

        OnEvent(dieEntity, m_objSelf, null);
    }

    /// <summary>
    /// Fires when self deals damage that is not a normal attack. The damaged object becomes the
    /// criterion, and listParam is ordered self, damaged object, damage record.
    /// </summary>
    void onSkillDamageEvent(WORLD_EVENT_TYPE eEventType, object param1, object param2)
    {
        if( eEventType != WORLD_EVENT_TYPE.OBJECT_DAMAGE_OCCURE )
        {
            return;
        }

        GameHealDamageManager.GameHealDamageData damageData = (GameHealDamageManager.GameHealDamageData)param1;
        if( damageData.m_bNormalAttack == false &&
            damageData.m_nSrcObjID == m_objSelf.nObjID )
        {
            GameWorldObject toObject = GameWorld.Get().GetGameWorldObjectByID(damageData.m_nTargetID);
            OnEvent(toObject, m_objSelf, new object[] { m_objSelf, toObject, damageData });
        }
    }
    /// <summary>
    /// Reads param1 as the new state and fires on every change into MOVE, PATROL or FORCE_ATTACK. A
    /// change between two of those states fires again; for example, MOVE to PATROL fires.
    /// </summary>
    void OnMoveEvent(Entity.ENTITY_EVENT eEventName, object param1 = null, object param2 = null)
    {
        if (eEventName == Entity.ENTITY_EVENT.STATE_CHANGE)
        {
            Entity.STATE arrivedState = (Entity.STATE)param1;

            // Move 나 강제 공격 상태에서 발동됩니다.
            if (arrivedState == Entity.STATE.MOVE ||
                arrivedState == Entity.STATE.PATROL ||
                arrivedState == Entity.STATE.FORCE_ATTACK )
            {
                OnEvent(m_objSelf, m_objSelf, null);
            }
        }
    }

    /// <summary>
    /// Called each frame with the elapsed milliseconds. Only polled trigger types act here, and
    /// each passes the stored m_objCriterion as the criterion.
    /// </summary>
    public void Update(int nDeltaMilliSec)
    {
        switch (m_eTriggerType)
        {
            case TriggerType.onPassive:
                OnEvent(m_objCriterion, m_objSelf, null);
                break;
            // onTouch fires on every call. CastingSkill then acts only on targets not yet in
            // m_listTargetList, so each target is affected once.
            case TriggerType.onTouch:
                OnEvent(m_objCriterion, m_objSelf, null);
                break;
            case TriggerType.onTick:
                // Fires at most once per call and carries the overshoot. With period 100,
                // m_nTickTime 20 and delta 350, the counter becomes -330, fires and becomes -230,
                // so the next call fires again. A counter of exactly zero waits for the next
                // decrement.
                m_nTickTime -= nDeltaMilliSec;
                if (m_nTickTime < 0)
                {
                    OnEvent(m_objCriterion, m_objSelf, null);
                    m_nTickTime += (int)m_lTriggerParam;
                }
                break;
            case TriggerType.onStack:
                // Fires on every call while the owning continuous skill's stack count equals the
                // parameter, not only when it first reaches it. m_skillContinuous must be non-null
                // here; the plain-row constructor leaves it null, but its trigger type is never
                // onStack.
                if( m_skillContinuous.nStackCnt == m_lTriggerParam )
                {
                    OnEvent(m_objCriterion, m_objSelf, null);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Resolves m_objCriterion from the event type. It then either casts once on that criterion
    /// (zero area parameter, or horizontalPoint) or searches an area around it and casts on the
    /// targets its event type picks. The objCriterion argument is what the trigger supplied, and it
    /// is forwarded unchanged to every executable as the criterion argument, whichever target is
    /// chosen.
    /// </summary>
    public void OnEvent(GameWorldObject objCriterion, GameWorldObject objSelf, object [] listParam)
    {
        Entity tempEntity = objSelf as Entity;

        //choose real objCriterion by eEventType
        if (m_eEventType == EventType.selfRandom)
        {
            // selfRandom skips criterion resolution and the area search. It picks one executable
            // index from GetRandomRange, bounded by the area parameter, and runs only that entry,
            // with m_objCaster casting on self.
            m_objCriterion = objSelf;
            int nRanPosh = GameWorldUtil.Get().GetRandomRange(0, (int)m_lAreaCriterionParam);
            CastingSkill(m_objCaster, m_objCriterion, objCriterion, listParam, nRanPosh);
            return;
        }
        else if (m_eEventType == EventType.delay)
        {
            // delay applies the area parameter as a delay on the owner skill and casts nothing. It
            // needs m_skillInfo, which comes from the constructor's owner skill.
            m_skillInfo.SetSkillDelay((int)m_lAreaCriterionParam);
            return;
        }
        else if( m_eEventType == EventType.horizontalPoint)
        {
            // Offsets self's position along x by the area parameter, mirrored for Player2. With
            // 300 and self at x 1000, Player1 gets 1300 and Player2 gets 700. horizontalPoint
            // always takes the single-cast branch below, so this value is a distance, never a
            // radius.
            long distance = m_lAreaCriterionParam;
            if (m_objSelf.GetPlayerType() == SSGPlayerType.Player2)
            {
                distance = -m_lAreaCriterionParam;
            }
            GameWorldPosition pos = new GameWorldPosition((int)distance, 0);
            m_objCriterion = GameWorld.Get().CreatePosition(m_objSelf.Position + pos, m_objCaster.GetPlayerType());
        }
        else if( m_eEventType == EventType.attackTarget)
        {
            // Uses self's current attack target, which requires objSelf to be an Entity. If the
            // lookup yields null, the check after the chain ends the call.
            m_objCriterion = GameWorld.Get().GetGameWorldObjectByID(tempEntity.nAttackTargetEntityID);
        }
        else if (m_eEventType == EventType.behindTarget)
        {
            m_objCriterion = objCriterion;
        }
        else if (m_eEventType == EventType.enemyHero)
        {
            m_objCriterion = objCriterion;
        }
        else if (m_eEventType == EventType.caster)
        {
            m_objCriterion = m_objCaster;
        }
        else if (m_eEventType == EventType.target)
        {
            m_objCriterion = objCriterion;
        }
        else if (m_eEventType == EventType.self)
        {
            m_objCriterion = m_objSelf;
        }
        else if (m_eEventType == EventType.point)
        {
            m_objCriterion = objCriterion;
        }
        else if (m_eEventType == EventType.friend || m_eEventType == EventType.friendButSelf)
        {
            m_objCriterion = objCriterion;
        }
        else if(m_eEventType == EventType.lowestHPFriend || 
                m_eEventType == EventType.highestHPFriend ||
                m_eEventType == EventType.lowestHPEnemy ||
                m_eEventType == EventType.lowestHPPerEnemyUnit ||
                m_eEventType == EventType.lowestHPPerEnemy)
        {
            m_objCriterion = objCriterion;
        }
        else if (m_eEventType == EventType.enemy ||
                 m_eEventType == EventType.enemyInArea)
        {
            m_objCriterion = objCriterion;
        }
        else if (m_eEventType == EventType.enemyInRange ||
                 m_eEventType == EventType.nearestEnemy ||
                 m_eEventType == EventType.nearestEnemyWithoutStructure ||
                 m_eEventType == EventType.nearestFriend ||
                 m_eEventType == EventType.highestHpEnemy ||
                 m_eEventType == EventType.nearestFriendOne)
        {
            // Range-search types center the search on self instead of the supplied object.
            m_objCriterion = m_objSelf;
        }
        else if (m_eEventType == EventType.friendInRange)
        {
            m_objCriterion = m_objSelf;
        }
        else if (m_eEventType == EventType.pierceToPoint)
        {
            m_objCriterion = objCriterion;

        }
        else if (m_eEventType == EventType.pierceToMaxRange)
        {
            // A supplied object other than self is used as the pierce end. When the trigger
            // supplied self, the end is a new position maxRange ahead along self's facing
            // direction.
            if (objCriterion != objSelf)
            {
                m_objCriterion = objCriterion;
            }
            else 
            {
                GameWorldPosition vDirect = m_objSelf.LookPosition - m_objSelf.Position;
                vDirect = vDirect.normalized * m_skillInfo.dataSkillInfo.maxRange;
                m_objCriterion = GameWorld.Get().CreatePosition(m_objSelf.Position+vDirect, m_objCaster.GetPlayerType());
            }            
        }
        else if( m_eEventType == EventType.nearestEnemyInDirection)
        {
            // When the trigger supplied self, m_objCriterion is left unchanged, so the previous
            // criterion is reused.
            if (objCriterion != objSelf)
            {
                m_objCriterion = objCriterion;
            }            
        }
        else if( m_eEventType == EventType.frontMaxRange)
        {
            // frontMaxRange always creates a position maxRange ahead of self along LookPosition
            // minus Position. pierceToER does the same with effectRadius.
            GameWorldPosition vDirect = m_objSelf.LookPosition - m_objSelf.Position;
            vDirect = vDirect.normalized * m_skillInfo.dataSkillInfo.maxRange;
            m_objCriterion = GameWorld.Get().CreatePosition(m_objSelf.Position + vDirect, m_objCaster.GetPlayerType());
        }
        else if (m_eEventType == EventType.pierceToER)
        {
            GameWorldPosition vDirect = m_objSelf.LookPosition - m_objSelf.Position;
            vDirect = vDirect.normalized * m_skillInfo.dataSkillInfo.effectRadius;
            m_objCriterion = GameWorld.Get().CreatePosition(m_objSelf.Position + vDirect, m_objCaster.GetPlayerType());
        }
        else if( m_eEventType == EventType.pierceToSavedPoint)
        {
            // Both saved-point types create a position at the caster's saved position. If the
            // caster is not an Entity, m_objCriterion keeps its previous value.
            Entity casterEntity = m_objCaster as Entity;
            if (casterEntity != null)
            {
                GameWorldPosition position = casterEntity.GetSavedPosition();
                m_objCriterion = GameWorld.Get().CreatePosition(position, m_objCaster.GetPlayerType());
            }
        }
        else if( m_eEventType == EventType.savedPoint)
        {
            Entity casterEntity = m_objCaster as Entity;
            if (casterEntity != null)
            {
                GameWorldPosition position = casterEntity.GetSavedPosition();
                m_objCriterion = GameWorld.Get().CreatePosition(position, m_objCaster.GetPlayerType());
            }
        }
        else if (m_eEventType == EventType.attacker)
        {
            m_objCriterion = objCriterion;
        }
        else if ( m_eEventType == EventType.nearestEnemyInRange)
        {
            m_objCriterion = objSelf;
        }
        else if (m_eEventType == EventType.farthestEnemyInRange)
        {
            m_objCriterion = objSelf;
        }
        else if ( m_eEventType == EventType.triggerSkill || 
                  m_eEventType == EventType.changeSkill)
        {
            // Linked-skill rows were handed to the skill slot at construction, so they have
            // nothing to run here.
            return;
        }
        else if (m_eEventType == EventType.frontTarget)
        {
            m_objCriterion = objCriterion;
        }
        else if (m_eEventType == EventType.highestCostFriendUnit ||
                 m_eEventType == EventType.highestCostEnemyUnit ||
                 m_eEventType == EventType.heroThenHstCostEUnit )
        {
            m_objCriterion = objSelf;
        }
        else if (m_eEventType == EventType.enemyAT )
        {
            m_objCriterion = objCriterion;
        }


        // Ends the call when no criterion is set, for example attackTarget when the lookup found
        // no object.
        if (m_objCriterion == null)
            return;

        GameWorldPosition objCriterionPosition = m_objCriterion.Position;
        // A zero area parameter means one cast on the criterion. horizontalPoint is forced onto
        // this path because its parameter is an offset.
        if (m_lAreaCriterionParam == 0 || m_eEventType == EventType.horizontalPoint)
        {
            // Self acts as caster only when it is a game entity object. Otherwise, for example
            // when self is a created position, the cast is credited to m_objCaster.
            if (objSelf.GetGameWorldObjectType() == GameWorldObject.Type.GameEntityObject)
                CastingSkill(objSelf, m_objCriterion, objCriterion, listParam);
            else
                CastingSkill(m_objCaster, m_objCriterion, objCriterion, listParam);

        }
        else
        {	// 셀확장 범위공격
            bool isAlly = false;

            SKILL_SHAPE skillShape = SKILL_SHAPE.CIRCLE;
            GameWorldPosition vEffectCriterionPosition = m_objCriterion.Position;
            GameWorldPosition vCasterPosition = m_objCaster.Position;
            //set skillShape by eEventType
            if (m_eEventType == EventType.pierceToMaxRange ||
                m_eEventType == EventType.pierceToPoint ||
                m_eEventType == EventType.pierceToSavedPoint ||
                m_eEventType == EventType.pierceToER ||
                m_eEventType == EventType.nearestEnemyInDirection)
            {
                // Pierce types and nearestEnemyInDirection use a rectangle from the caster's
                // position to the criterion, passing the area parameter to IsCollisionRectCircle.
                // A sector needs 0 < m_nEffectAngle < 360, and every other type is a circle around
                // the criterion.
                skillShape = SKILL_SHAPE.RECTANGLE;
                GameWorldPosition vDirect = vEffectCriterionPosition - vCasterPosition;
                if (m_eEventType == EventType.pierceToMaxRange)
                {
                    // The rectangle's far end is moved to maxRange from the caster along the
                    // caster-to-criterion direction, however far away the criterion was.
                    vEffectCriterionPosition = vCasterPosition + vDirect.normalized * m_skillInfo.dataSkillInfo.maxRange;
                }
            }
            else if (m_nEffectAngle > 0 && m_nEffectAngle < 360)
                skillShape = SKILL_SHAPE.SECTOR;

            // nearestEnemyInRange and farthestEnemyInRange search within the skill's maxRange
            // because their area parameter is a target count. With a parameter of 3 and maxRange
            // 600, up to three enemies within 600 are hit.
            long useEffectRadius = m_lAreaCriterionParam;
            if( m_eEventType == EventType.nearestEnemyInRange ||
                m_eEventType == EventType.farthestEnemyInRange)
            {
                useEffectRadius = m_skillInfo.dataSkillInfo.maxRange;
            }
        
            //effected objects
            List<GameWorldObject> listTarget = null;
            // The list is reused across calls, so it must be cleared before each search.
            m_listSkillTarget.Clear();
            bool includeSelf = CheckIncludeSelf(m_eEventType);
            bool includeTarge = CheckIncludeTarget(m_eEventType);
            isAlly = CheckAlly(m_eEventType);
            // CheckAlly picks which side's objects are scanned; types it does not list default to
            // self's own side.
            if (isAlly == false)
            {
                listTarget = GameWorld.Get().GetGamePlayObjectsByPlayerType(GameWorld.Get().GetEnemyUserType(m_objSelf.GetPlayerType()));
            }
            else
            {
                listTarget = GameWorld.Get().GetGamePlayObjectsByPlayerType(m_objSelf.GetPlayerType());
            }

            for (int i = 0; i < listTarget.Count; ++i)
            {
                GameWorldObject obj = listTarget[i];
                Entity tempEntity2 = obj as Entity;

                if (tempEntity2 == null)
                    continue;

                if (isAlly == true && m_objSelf.GetPlayerType() != tempEntity2.GetPlayerType())
                    continue;

                if (isAlly == false && m_objSelf.GetPlayerType() == tempEntity2.GetPlayerType())
                    continue;

                // Entities not in battle state are never selected.
                if (false == tempEntity2.CheckInBattleState())
                    continue;

                ENTITY_TYPE eSearchType = GetTargetSearchType(m_eEventType);
                // The search type is a bit mask; an entity passes if its type shares any bit with
                // it.
                if ((tempEntity2.eEntityType & eSearchType) == 0)
                    continue;

                if (includeSelf == false && m_objSelf.nObjID == tempEntity2.nObjID)
                    continue;

                // CheckIncludeTarget returns true for every type, so this check never skips an
                // entity.
                if (includeTarge == false && m_objCriterion.nObjID == tempEntity2.nObjID)
                    continue;


                //check effect need in range
                bool isSelect = false;
                // The distance used for sorting is measured from the criterion's position, even
                // for rectangles whose shape starts at the caster.
                int nDistance = GameWorldPosition.Distance(objCriterionPosition,tempEntity2.Position);
                switch (skillShape)
                {
                    case SKILL_SHAPE.RECTANGLE:
                        isSelect = GameWorldUtil.IsCollisionRectCircle(vCasterPosition, vEffectCriterionPosition, (int)m_lAreaCriterionParam, tempEntity2.Position, (int)tempEntity2.GetParameterDataWithBuff(EntityParameter.NAME.CollisionSize));
                        break;
                    case SKILL_SHAPE.SECTOR:
                        // The sector faces from the criterion toward its LookPosition, with
                        // useEffectRadius and m_nEffectAngle. Collision uses each entity's buffed
                        // collision size.
                        isSelect = GameWorldUtil.IsCollisionSectorCircle(objCriterionPosition, m_objCriterion.LookPosition - objCriterionPosition, (int)useEffectRadius, m_nEffectAngle, tempEntity2.Position, (int)tempEntity2.GetParameterDataWithBuff(EntityParameter.NAME.CollisionSize));
                        break;
                    case SKILL_SHAPE.CIRCLE:
                        isSelect = GameWorldUtil.CheckMaxRange(objCriterionPosition, tempEntity2, (int)useEffectRadius);
                        break;
                    default:
                        break;
                }

                if (isSelect == true)
                {
                    // Only entity-type objects are collected. Their distance, current HP and
                    // buffed max HP are copied at this moment for the sorts below.
                    if (obj.GetGameWorldObjectType() == GameWorldObject.Type.GameEntityObject)
                    {
                        SkillTarget tempSkillTarget;
                        tempSkillTarget.ettTarget = tempEntity2;
                        tempSkillTarget.nDistance = nDistance;
                        tempSkillTarget.nHp = tempEntity2.nCurHP;
                        tempSkillTarget.nMaxHp = tempEntity2.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint);

                        m_listSkillTarget.Add(tempSkillTarget);
                    }
                }
            }

            switch (m_eEventType)
            {
                case EventType.highestHPFriend:
                case EventType.highestHpEnemy:
                {
                    // The sort is ascending by HP, so the last entry has the highest. For example,
                    // HP 200, 800 and 500 sort to 200, 500, 800, and 800 is chosen. Only one
                    // target is cast on.
                    m_listSkillTarget.Sort(SortTargetDataHp);
                    if (m_listSkillTarget.Count > 0 && m_listSkillTarget.Count - 1 >= 0)
                    {
                        if (objSelf.GetGameWorldObjectType() == GameWorldObject.Type.GameEntityObject)
                        {
                            CastingSkill(objSelf, m_listSkillTarget[m_listSkillTarget.Count - 1].ettTarget, objCriterion, listParam);
                        }
                        else
                        {
                            CastingSkill(m_objCaster, m_listSkillTarget[m_listSkillTarget.Count - 1].ettTarget, objCriterion, listParam);
                        }
                    }
                }break;
                case EventType.lowestHPPerEnemyUnit:
                case EventType.lowestHPPerEnemy:
                {
                    // Sorted by current HP over max HP, ascending. 300/1000 (0.3) is chosen over
                    // 100/200 (0.5) even though its raw HP is higher.
                    m_listSkillTarget.Sort(SortTargetDataHpPer);
                    if (m_listSkillTarget.Count > 0)
                    {
                        if (objSelf.GetGameWorldObjectType() == GameWorldObject.Type.GameEntityObject)
                        {
                            CastingSkill(objSelf, m_listSkillTarget[0].ettTarget, objCriterion, listParam);
                        }
                        else
                        {
                            CastingSkill(m_objCaster, m_listSkillTarget[0].ettTarget, objCriterion, listParam);
                        }
                    }
                }break;
                case EventType.nearestFriendOne:
                {
                    // Nearest single friend by distance from the criterion, with self excluded by
                    // CheckIncludeSelf.
                    m_listSkillTarget.Sort(SortTargetData);
                    if (m_listSkillTarget.Count > 0)
                    {
                        if (objSelf.GetGameWorldObjectType() == GameWorldObject.Type.GameEntityObject)
                        {
                            CastingSkill(objSelf, m_listSkillTarget[0].ettTarget, objCriterion, listParam);
                        }
                        else
                        {
                            CastingSkill(m_objCaster, m_listSkillTarget[0].ettTarget, objCriterion, listParam);
                        }
                    }
                }break;
                case EventType.lowestHPFriend:
                case EventType.lowestHPEnemy:
                {
                    // Lowest raw HP first, one target only.
                    m_listSkillTarget.Sort(SortTargetDataHp);
                    if (m_listSkillTarget.Count > 0)
                    {
                        if (objSelf.GetGameWorldObjectType() == GameWorldObject.Type.GameEntityObject)
                        {
                            CastingSkill(objSelf, m_listSkillTarget[0].ettTarget, objCriterion, listParam);
                        }
                        else
                        {
                            CastingSkill(m_objCaster, m_listSkillTarget[0].ettTarget, objCriterion, listParam);
                        }
                    }
                }break;
                case EventType.heroThenHstCostEUnit:
                {
                    // Sorted by buffed cost, highest first. The first entity whose type equals
                    // HERO exactly is chosen; with no hero, the highest-cost entity is.
                    m_listSkillTarget.Sort(SortTargetDataCost);
                    if (m_listSkillTarget.Count > 0)
                    {
                        bool skill = false;
                        for (int i = 0; i < m_listSkillTarget.Count; ++i)
                        {
                            if (m_listSkillTarget[i].ettTarget.eEntityType == ENTITY_TYPE.HERO)
                            {
                                if (objSelf.GetGameWorldObjectType() == GameWorldObject.Type.GameEntityObject)
                                {
                                    CastingSkill(objSelf, m_listSkillTarget[i].ettTarget, objCriterion, listParam);
                                }
                                else
                                {
                                    CastingSkill(m_objCaster, m_listSkillTarget[i].ettTarget, objCriterion, listParam);
                                }
                                skill = true;
                                break;
                            }
                        }
                        if (!skill)
                        {
                            if (objSelf.GetGameWorldObjectType() == GameWorldObject.Type.GameEntityObject)
                            {
                                CastingSkill(objSelf, m_listSkillTarget[0].ettTarget, objCriterion, listParam);
                            }
                            else
                            {
                                CastingSkill(m_objCaster, m_listSkillTarget[0].ettTarget, objCriterion, listParam);
                            }
                        }
                    }
                }break;

                case EventType.highestCostFriendUnit:
                case EventType.highestCostEnemyUnit:
                {
                    // Highest buffed cost first, one target only; GetTargetSearchType limits these
                    // searches to units.
                    m_listSkillTarget.Sort(SortTargetDataCost);
                    if (m_listSkillTarget.Count > 0)
                    {
                        if (objSelf.GetGameWorldObjectType() == GameWorldObject.Type.GameEntityObject)
                        {
                            CastingSkill(objSelf, m_listSkillTarget[0].ettTarget, objCriterion, listParam);
                        }
                        else
                        {
                            CastingSkill(m_objCaster, m_listSkillTarget[0].ettTarget, objCriterion, listParam);
                        }
                    }
                }break;

                case EventType.nearestEnemyInDirection:
                {
                    // SortTargetFarData puts the farthest match from the criterion at index 0.
                    // With no match, the skill is cast on the supplied object instead. Both paths
                    // cast as m_objCaster and return.
                    m_listSkillTarget.Sort(SortTargetFarData);
                    if (m_listSkillTarget.Count == 0)
                    {
                        CastingSkill(m_objCaster, objCriterion, objCriterion, listParam);
                        return;
                    }
                    else
                    {
                        CastingSkill(m_objCaster, m_listSkillTarget[0].ettTarget, objCriterion, listParam);
                        return;
                    }
                }

                default:
                {
                    // Other types cast on every collected target in distance order, farthest first
                    // for farthestEnemyInRange, within the caps below. Example: enemyInArea with
                    // radius 400 and enemies at 100, 250 and 390 hits all three, nearest first.
                    if (m_eEventType != EventType.farthestEnemyInRange)
                        m_listSkillTarget.Sort(SortTargetData);
                    else
                        m_listSkillTarget.Sort(SortTargetFarData);

                    for (int i = 0; i < m_listSkillTarget.Count; ++i)
                    {
                        // The count cap: with a parameter of 2 and three enemies in range, casting
                        // stops after indexes 0 and 1.
                        if (m_eEventType == EventType.nearestEnemyInRange)
                        {
                            if (i >= m_lAreaCriterionParam)
                                break;
                        }
                        if (m_eEventType == EventType.farthestEnemyInRange)
                        {
                            if (i >= m_lAreaCriterionParam)
                                break;
                        }
                        // nearestEnemy and nearestEnemyWithoutStructure cast only on index 0, the
                        // nearest.
                        if (m_eEventType == EventType.nearestEnemy ||
                            m_eEventType == EventType.nearestEnemyWithoutStructure)
                        {
                            if (i > 0)
                                break;
                        }

                        if (objSelf.GetGameWorldObjectType() == GameWorldObject.Type.GameEntityObject)
                        {
                            CastingSkill(objSelf, m_listSkillTarget[i].ettTarget, objCriterion, listParam);
                        }
                        else
                        {
                            CastingSkill(m_objCaster, m_listSkillTarget[i].ettTarget, objCriterion, listParam);
                        }
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Comparers for List.Sort, which is not stable, so entries with equal keys may come out in any
    /// order. This comparer sorts by distance, ascending.
    /// </summary>
    int SortTargetData(SkillTarget obj1, SkillTarget obj2)
    {
        // 거리 순으로 정렬
        int distance1 = obj1.nDistance;
        int distance2 = obj2.nDistance;

        if (distance1 == distance2)
            return 0;
        else
            return distance1 > distance2 ? 1 : -1;
    }

    /// <summary>
    /// Sorts by distance, descending, so index 0 is the farthest.
    /// </summary>
    int SortTargetFarData(SkillTarget obj1, SkillTarget obj2)
    {
        // 거리 순으로 정렬
        int distance1 = obj1.nDistance;
        int distance2 = obj2.nDistance;

        if (distance1 == distance2)
            return 0;
        else
            return distance1 < distance2 ? 1 : -1;
    }

    /// <summary>
    /// Sorts by current HP, ascending.
    /// </summary>
    int SortTargetDataHp(SkillTarget obj1, SkillTarget obj2)
    {
        // 체력 순으로 정렬
        long Hp1 = obj1.nHp;
        long Hp2 = obj2.nHp;

        if (Hp1 == Hp2)
            return 0;
        else
            return Hp1 > Hp2 ? 1 : -1;
    }
    /// <summary>
    /// Both values are cast to float before dividing; with long integer division, 300/1000 would
    /// give 0 and every partly damaged entity would tie.
    /// </summary>
    int SortTargetDataHpPer(SkillTarget obj1, SkillTarget obj2)
    {
        float Hp1 = (float)obj1.nHp / (float)obj1.nMaxHp;
        float Hp2 = (float)obj2.nHp / (float)obj2.nMaxHp;

        if (Hp1 == Hp2)
            return 0;
        else
            return Hp1 > Hp2 ? 1 : -1;
    }
    /// <summary>
    /// Sorts by cost, descending. Cost is read from the buffed parameter at each comparison and is
    /// not cached in SkillTarget.
    /// </summary>
    int SortTargetDataCost(SkillTarget obj1, SkillTarget obj2)
    {
        // 코스트 순으로 정렬
        long cost1 = obj1.ettTarget.GetParameterDataWithBuff(EntityParameter.NAME.Cost);
        long cost2 = obj2.ettTarget.GetParameterDataWithBuff(EntityParameter.NAME.Cost);

        if (cost1 == cost2)
            return 0;
        else
            return cost1 < cost2 ? 1 : -1;
    }

    /// <summary>
    /// Every executable receives the same caster, target, criterion, stack count, listParam and
    /// owning continuous skill.
    /// </summary>
    private void CastingSkill(GameWorldObject objCaster, GameWorldObject objTarget, GameWorldObject objCriterion, object [] listParam, int nSkillIdx = -1)
    {
        // Without an owning continuous skill, the stack count passed on is 1.
        int nStackCnt = 1;
        if (m_skillContinuous != null)
            nStackCnt = m_skillContinuous.nStackCnt;

        // Under onTouch, a target is acted on only the first time its nObjID is seen. The list
        // lasts until Destroy, so repeated firing from Update touches each target once.
        if (m_eTriggerType == TriggerType.onTouch)
        {
            //target already in the list
            bool isNew = true;
            for (int i = 0; i < m_listTargetList.Count; i++)
            {
                if (m_listTargetList[i].nObjID == objTarget.nObjID)
                {
                    isNew = false;
                    break;
                }
            }

            //not yet included in the list
            if (isNew == true)
            {
                m_listTargetList.Add(objTarget);

                // A non-negative nSkillIdx runs only that one entry of m_listExecuteSkill; the default
                // -1 runs every entry in list order. selfRandom is the only caller that passes an
                // index, taken from GetRandomRange with m_lAreaCriterionParam as the upper bound.
                if (nSkillIdx >= 0)
                    m_listExecuteSkill[nSkillIdx].Execute(objCaster, objTarget, objCriterion, nStackCnt, listParam, m_skillContinuous);
                else
                {
                    for (int i = 0; i < m_listExecuteSkill.Count; ++i)
                        m_listExecuteSkill[i].Execute(objCaster, objTarget, objCriterion, nStackCnt, listParam, m_skillContinuous);
                }
            }
        }
        else
        {
            if (nSkillIdx >= 0)
                m_listExecuteSkill[nSkillIdx].Execute(objCaster, objTarget, objCriterion, nStackCnt, listParam, m_skillContinuous);
            else
            {
                for (int i = 0; i < m_listExecuteSkill.Count; ++i)
                    m_listExecuteSkill[i].Execute(objCaster, objTarget, objCriterion, nStackCnt, listParam, m_skillContinuous);
            }
        }
    }
    /// <summary>
    /// Returns a new list of the passive entries in their original order; changing that list does
    /// not change m_listExecuteSkill.
    /// </summary>
    public List<SkillExecutable> FindPassive()
    {
        List<SkillExecutable> list = new List<SkillExecutable>();
        for (int i = 0; i < m_listExecuteSkill.Count; ++i)
        {
            if (m_listExecuteSkill[i].GetSkillType() == SkillExecutable.Type.Passive)
                list.Add(m_listExecuteSkill[i]);
        }

        return list;
    }

    // 자신 포함 여부
    private bool CheckIncludeSelf(EventType eType)
    {
        // Excludes self for nearestFriend, highestCostFriendUnit, friendButSelf and
        // nearestFriendOne. Every other type may select self when self's side is scanned.
        bool includeSelf = true;
        
        switch (eType)
        {
            case EventType.nearestFriend:
            case EventType.highestCostFriendUnit:
            case EventType.friendButSelf:
            case EventType.nearestFriendOne:
                includeSelf = false;
                break;
            default:            
                break;    
        }

        return includeSelf;
    }

    // 타겟(목표) 포함 여부
    private bool CheckIncludeTarget(EventType eType)
    {
        // Returns true for any input.
        bool includeTarget = true;

        return includeTarget;
    }

    // 타겟 검색 타입
    private ENTITY_TYPE GetTargetSearchType(EventType eType)
    {
        // COMMON_UNIT for the cost-based and HP-percent unit types, COMMON_ENTITY for
        // highestHpEnemy and nearestEnemyWithoutStructure, and COMMON_ALL for every other type.
        ENTITY_TYPE eSearchType = ENTITY_TYPE.COMMON_ALL;
        switch( eType )
        {
            case EventType.highestCostFriendUnit:
            case EventType.highestCostEnemyUnit:
            case EventType.lowestHPPerEnemyUnit:
                eSearchType = ENTITY_TYPE.COMMON_UNIT;
                break;
            case EventType.highestHpEnemy:
            case EventType.nearestEnemyWithoutStructure:
                eSearchType = ENTITY_TYPE.COMMON_ENTITY;    // 건물 제외
                break;
            default:
                eSearchType = ENTITY_TYPE.COMMON_ALL;
                break;
        }

        return eSearchType;
    }

    // 같은 아군인지 여부
    private bool CheckAlly(EventType eType)
    {
        // Because the default is true, any unlisted type (target, self or caster, for example)
        // scans self's own side when it reaches the area search.
        bool isAlly = true;

        switch (eType)
        {
            case EventType.enemy:
            case EventType.enemyInArea:
            case EventType.pierceToMaxRange:
            case EventType.enemyInRange:
            case EventType.nearestEnemy:
            case EventType.nearestEnemyWithoutStructure:
            case EventType.pierceToPoint:
            case EventType.pierceToSavedPoint:
            case EventType.pierceToER:
            case EventType.nearestEnemyInDirection:
            case EventType.nearestEnemyInRange:
            case EventType.farthestEnemyInRange:
            case EventType.enemyHero:
            case EventType.highestCostEnemyUnit:
            case EventType.lowestHPEnemy:
            case EventType.lowestHPPerEnemyUnit:
            case EventType.lowestHPPerEnemy:
            case EventType.highestHpEnemy:
            case EventType.heroThenHstCostEUnit:
            case EventType.enemyAT:
                isAlly = false;
                break;
            case EventType.friend:
            case EventType.friendButSelf:
            case EventType.friendInRange:
            case EventType.nearestFriend:
            case EventType.highestCostFriendUnit:
            case EventType.lowestHPFriend:
            case EventType.highestHPFriend:
                isAlly = true;
                break;
            default:
                break;
        }

        return isAlly;
    }

    /// <summary>
    /// Area shapes chosen in OnEvent: RECTANGLE for pierce types, SECTOR for a partial effect
    /// angle, CIRCLE otherwise.
    /// </summary>
    private enum SKILL_SHAPE
    {
        RECTANGLE = 0,
        SECTOR,
        CIRCLE,
    };

    /// <summary>
    /// A snapshot of one candidate taken during the search. Distance and HP do not change while the
    /// list is sorted.
    /// </summary>
    private struct SkillTarget
    {
        public Entity ettTarget;
        public int nDistance;
        public long nHp;
        public long nMaxHp;
    };

    /// <summary>
    /// The constructors get this value by passing a table string to GetEnumTypeIndexByString and
    /// casting the result.
    /// </summary>
    public enum TriggerType
    {
        none,
        onPassive,
        onTouch,
        onTick,
        onFriendDead,
        onEnemyDead,
        onFriendDeadWithoutCreature,
        onEnemyDeadWithoutCreature,
        onEnemyHeroDead,
        onEnemyUnitDead,
        onEnemyDeadByCasterSkill,
        onCriticalAttack,
        onCriticalNormalAttack,
        onBeingHit,
        onBeingAttackHit,
        onAttack,
        onActionImmuneDeath,
        onSkill,            // 사용스킬 모두
        onContSkillEnter,   // 스킬시전
        onContSkillDone,    // 적용종료
        onMezActionCancel,  // Mez 상태에 빠지는 순간
        onKill,
        onKillNormalAttack,
        onKillSkill,
        onEnemyTowerD,
        onSkillDamage,
        onStack,            // 스택 쌓일때마다 따로
        onDurationOver,     // 지속시간으 스킬 아웃 직전에
        onMove,             // 이동 했을때
        onDeath,            // 데스하자 마자
        onStop,
    };

    /// <summary>
    /// Like TriggerType, this value comes from a table string through GetEnumTypeIndexByString and
    /// a cast.
    /// </summary>
    public enum EventType
    {
        target = 0,
        self,
        point,
        friend,
        caster,
        enemy,
        friendButSelf,
        enemyInArea,
        pierceToMaxRange,
        friendInRange,
        enemyInRange,
        nearestEnemy,
        nearestEnemyWithoutStructure,
        pierceToPoint,
        triggerSkill,
        changeSkill,
        frontMaxRange,
        pierceToSavedPoint,
        pierceToER,
        nearestEnemyInDirection,
        savedPoint,
        attacker,
        nearestEnemyInRange,
        farthestEnemyInRange,
        enemyHero,
        attackTarget,
        behindTarget,
        horizontalPoint,
        frontTarget,
        nearestFriend,
        selfRandom,
        delay,
        highestCostFriendUnit,
        highestCostEnemyUnit,
        lowestHPFriend,
        highestHPFriend,
        lowestHPEnemy,
        lowestHPPerEnemyUnit,
        lowestHPPerEnemy,
        highestHpEnemy,
        heroThenHstCostEUnit,
        nearestFriendOne,
        enemyAT,
    };

    /// <summary>
    /// Filled only by the constructors. readonly fixes the list reference, not its contents.
    /// </summary>
    public readonly List<SkillExecutable> m_listExecuteSkill = new List<SkillExecutable>();

    /// <summary>
    /// Scratch list for one area search; OnEvent clears it before each search.
    /// </summary>
    List<SkillTarget> m_listSkillTarget = new List<SkillTarget>();

    /// <summary>
    /// Starts as the constructor's objCriterion and is overwritten by OnEvent. Branches that leave
    /// it unset reuse the last value.
    /// </summary>
    GameWorldObject m_objCriterion = null;
    readonly GameWorldObject  m_objCaster = null;
    readonly GameWorldObject  m_objSelf = null;

    readonly TriggerType m_eTriggerType = TriggerType.none;
    readonly EventType m_eEventType = EventType.target;

    /// <summary>
    /// Its meaning depends on the event type: search radius or rectangle size, horizontal offset,
    /// delay, random index bound, target count for nearest/farthestEnemyInRange, or the value
    /// handed to AddLinkSkill.
    /// </summary>
    readonly long m_lAreaCriterionParam = 0;        // OnEvent 에 필요한 거리등의 데이타

    /// <summary>
    /// Only one of these two rows is set, depending on which constructor ran; the other keeps its
    /// default.
    /// </summary>
    readonly strint_arrlong m_skillDataSkillInfo;
    readonly d_strlong_arrlong m_skillDataCont;
    /// <summary>
    /// Read by delay and by the maxRange and effectRadius lookups in OnEvent.
    /// </summary>
    public readonly SkillInfo m_skillInfo = null;
    /// <summary>
    /// Null when built from the plain row; it supplies stack counts otherwise.
    /// </summary>
    readonly SkillContinuous m_skillContinuous = null;

    List<GameWorldObject> m_listTargetList = null;
    /// <summary>
    /// Its meaning depends on the trigger: tick period in milliseconds, range limit, stack count or
    /// skill code. It stays -1 when no trigger is parsed.
    /// </summary>
    readonly long m_lTriggerParam = -1;     //trigger에 필요한 시간등의 데이타

    /// <summary>
    /// Effect angle in degrees; only values from 1 to 359 make the area a sector.
    /// </summary>
    readonly int m_nEffectAngle = 0;
    /// <summary>
    /// Milliseconds left until the next onTick fire; it can go negative, and the overshoot carries
    /// into the next period.
    /// </summary>
    int m_nTickTime = 0;
};

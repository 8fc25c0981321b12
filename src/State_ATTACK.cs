/*
 * Runs one entity's attack as a repeating timed cycle. After an initial delay it starts a swing,
 * waits for the hit moment, applies the hit, waits for the skill event to finish and then for the
 * full attack speed, and loops back to start the next swing. Each update adds the frame time to
 * m_nAttackProcessTime, which is reset at the start and end of each swing and drives every wait;
 * the base class's nStateProcessTime only gates the first delay. Normal attacks apply the skill at
 * the hit moment, while mortar attacks launch a projectile when the swing starts. When the target
 * is no longer valid, the state switches to a forced target, picks a new target, or drops back to
 * idle.
 */
using UnityEngine;

public class State_ATTACK : IState<Entity>
{
	public enum ATTACK_STATE {
		DELAY,
		START,
		WAIT_ON_HIT,	//대기시간도 포함
		ON_HIT,
		WAIT_SKILL_EVENT_END,
		SKILL_EVENT_END,
        WAIT_ATTACK_END,
        ATTACK_END,
	};

	public enum ATTACK_MECHANISM_TYPE {
		NORMAL,
        MORTAR,
	};


    /// <summary>
    /// Passed boxed as the parameter to EnterState; a null or differently typed parameter makes the
    /// unboxing cast throw.
    /// </summary>
    public struct StateData
    {
        public int m_nAttackTargetEntityID;

        public StateData(int nAttackTargetEntityID)
        {
            m_nAttackTargetEntityID = nAttackTargetEntityID;
        }
    }

    /// <summary>
    /// Sent with the START notification, so listeners receive the target and the clamped skill
    /// event time.
    /// </summary>
    public struct ParamData
    {
		public Entity ettTarget;
        public int nAttackSkillEventTime;

		public ParamData( Entity target, int nAttackEventTime)
        {
			ettTarget = target;
			nAttackSkillEventTime = nAttackEventTime;
        }
    }

    private ATTACK_STATE m_eAttackState;
	private ATTACK_MECHANISM_TYPE m_eAttackMechanismType;
	private int m_nAttackProcessTime;
	private int m_nAttackSpeed;
	private int m_nAttackSkillDelay;
    private int m_nAttackSkillEventTime;                         // 일단은 스킬 데이타 연동 하지 않고 Attack전용으로 씀.
    /// <summary>
    /// Absolute game play time before which the next swing may not start. It is set only at the hit
    /// and is kept across EnterState calls, so re-entering this state right after a swing still
    /// waits for that swing's full attack speed.
    /// </summary>
    private int m_nAttackLockTime;
    private StateData m_stateData;
    /// <summary>
    /// True until the first swing starts. While it is true, START accepts a target that passes
    /// CheckMinAttackRange instead of requiring IsValidAttackTarget.
    /// </summary>
    private bool m_bFirstAttack;

    public State_ATTACK(ATTACK_MECHANISM_TYPE eAttackMechanismType)
    {
        m_bFirstAttack = true;
		_state = Entity.STATE.ATTACK;
		m_eAttackMechanismType = eAttackMechanismType;
        m_nAttackLockTime = 0;
    }

	public ATTACK_MECHANISM_TYPE eAttackMechanismType
	{
		get{ return m_eAttackMechanismType; }
	}

	public int nAttackProcessTime
	{
		get{ return m_nAttackProcessTime; }
	}

    public int m_nAttackTargetEntityID
    {
        get { return m_stateData.m_nAttackTargetEntityID; }
    }

    public override void EnterState(Entity _entity, object param)
    {
        base.EnterState(_entity, null);

        m_stateData = (StateData)param;
        m_bFirstAttack = true;

        _entity.MoveStop();
        // Only a DYNAMIC body is made SEMI_FIXED, and ExitState reverts only SEMI_FIXED, so other
        // physics types pass through the attack unchanged.
        if(_entity.m_PhysicsComponent.eType == PhysicsComponent.TYPE.DYNAMIC)
            _entity.m_PhysicsComponent.eType = PhysicsComponent.TYPE.SEMI_FIXED;

        m_eAttackState = ATTACK_STATE.DELAY;
        m_nAttackProcessTime = 0;
    }

    public override void UpdateState(Entity _entity, int nDeltaMilliSec)
    {
        base.UpdateState(_entity, nDeltaMilliSec);

        m_nAttackProcessTime += nDeltaMilliSec;

        // The target is re-resolved from its id on every update; the as cast gives null when the
        // object found is not an Entity.
        Entity tgtEntity = GameWorld.Get().GetGameWorldObjectByID(m_stateData.m_nAttackTargetEntityID) as Entity;

        if(tgtEntity != null)
            _entity.LookPosition = tgtEntity.Position;



        switch(m_eAttackState)
        {
            case ATTACK_STATE.DELAY:

                if(!_entity.IsValidAttackTarget(tgtEntity) && m_bFirstAttack == false)
                {
                    _entity.ChangeState(Entity.STATE.IDLE, null);

                    break;
                }

                // Both gates must hold: time in this state must be above the buffed AttackDelay,
                // and game play time must be at or past the lock set by the previous hit.
                if(nStateProcessTime > _entity.GetParameterDataWithBuff(EntityParameter.NAME.AttackDelay) &&
                    m_nAttackLockTime <= GameWorld.Get().GetGamePlayProcessTime())
                {
                    m_eAttackState = ATTACK_STATE.START;
                }
                break;

            case ATTACK_STATE.START:

                if((m_bFirstAttack == true && _entity.CheckMinAttackRange(tgtEntity)) || _entity.IsValidAttackTarget(tgtEntity))
                {
                    m_bFirstAttack = false;

                    m_nAttackSkillDelay = _entity.m_AttackSkillSlot.GetCurrentSkillData().nDelayTime;
                    m_nAttackSkillEventTime = _entity.m_AttackSkillSlot.GetCurrentSkillData().nActionTime;

                    // m_nAttackSpeed, m_nAttackSkillDelay, m_nAttackSkillEventTime
                    m_nAttackSpeed = (int)_entity.GetParameterDataWithBuff(EntityParameter.NAME.AttackSpeed);
                    // 애니메이션 의 end 와 attackSpeed 가 광범위하게 놀고 있다.
                    // attackSpeed 이상으로 스킬의 체크 지점이 있을 수 없다. 또한 공격의 지연시간은 어떤 에니메이션이든 딜레이가 전부 잡혀있음.

                    if(m_nAttackSkillEventTime > m_nAttackSpeed)    // ActionTime
                    {
                        // When the skill's action time exceeds the attack speed, the action time
                        // is clamped to the attack speed and the delay is shortened by an amount
                        // GameWorldUtil derives from the excess and the action time. For example,
                        // an action time of 600 and an attack speed of 500 give a gap of 100 and
                        // an action time of 500.
                        int gap = m_nAttackSkillEventTime - m_nAttackSpeed;
                        int gapTimeRadio = GameWorldUtil.GetDivideValue(gap, m_nAttackSkillEventTime);
                        int subValue = GameWorldUtil.GetMultiple(m_nAttackSkillDelay, gapTimeRadio);

                        m_nAttackSkillDelay = m_nAttackSkillDelay - subValue;

                        m_nAttackSkillEventTime = m_nAttackSpeed;

                        Debug.Log("DataError!! m_nAttackSkillEventTime > m_nAttackSpeed");
                    }



                    // For a mortar, the projectile is launched at swing start using the skill
                    // delay, and ON_HIT then applies nothing itself.
                    if(m_eAttackMechanismType == ATTACK_MECHANISM_TYPE.MORTAR)
                        GameWorld.Get().LaunchProjectile(_entity, _entity.Position, tgtEntity.Position, m_nAttackSkillDelay, _entity.m_AttackSkillSlot, true, false);

                    // The notification carries the state value START, because the switch to
                    // WAIT_ON_HIT happens after it.
                    _entity.PostNotification(Entity.ENTITY_EVENT.ATTACK_STATE_CHANGE, m_eAttackState, new ParamData(tgtEntity, m_nAttackSkillEventTime));
                    
                    m_eAttackState = ATTACK_STATE.WAIT_ON_HIT;
                    m_nAttackProcessTime = 0;
                }
                else if(_entity.nForceAttackTarget > 0)
                {
                    // A forced target that is gone or out of battle is cleared and the entity goes
                    // idle; in any other case the attack is re-issued on the forced target.
                    if(m_stateData.m_nAttackTargetEntityID == _entity.nForceAttackTarget && (tgtEntity == null || tgtEntity.CheckInBattleState() == false))
                    {
                        _entity.ResetForceAttackTarget();
                        _entity.ChangeState(Entity.STATE.IDLE, null);
                    }
                    else
                    {
                        _entity.AttackTarget(_entity.nForceAttackTarget);
                    }
                }
                else
                {
                    Entity target;
                    // Pirate and scout entities call GetTargetByAIType with false; all others call
                    // it with true.
                    if(_entity.eTargetAIType == TargetAI.pirate || _entity.eTargetAIType == TargetAI.scout)
                    {
                        target = _entity.GetTargetByAIType(false);
                    }
                    else
                    {
                        target = _entity.GetTargetByAIType(true);
                    }

                    if(target != null && _entity.IsValidAttackTarget(target))
                    {
                        // Only the id changes and the state stays START, so the new target is
                        // tried on the next update.
                        m_stateData.m_nAttackTargetEntityID = target.nObjID;
                    }
                    else
                    {
                        _entity.ChangeState(Entity.STATE.IDLE, null);
                    }
                }

                break;

            case ATTACK_STATE.WAIT_ON_HIT:
                
                // The comparison is strictly greater, so the hit lands on the first update after
                // the delay has passed.
                if(m_nAttackProcessTime > m_nAttackSkillDelay)
                {
                    m_eAttackState = ATTACK_STATE.ON_HIT;
                }
                
                break;
                
            case ATTACK_STATE.ON_HIT:
                
                if(m_eAttackMechanismType == ATTACK_MECHANISM_TYPE.NORMAL && tgtEntity!= null)
                {
                    _entity.m_AttackSkillSlot.Execute(tgtEntity);
                }
                
                m_eAttackState = ATTACK_STATE.WAIT_SKILL_EVENT_END;

                // The lock marks when the full swing would end. With an attack speed of 1000 and a
                // hit at 400 ms into the swing, it is now plus 600; if the state is left and
                // entered again, DELAY waits until then.
                m_nAttackLockTime = GameWorld.Get().GetGamePlayProcessTime() + (m_nAttackSpeed - m_nAttackProcessTime);
                break;
                
            case ATTACK_STATE.WAIT_SKILL_EVENT_END:
                
                if(m_nAttackProcessTime > m_nAttackSkillEventTime)
                {
                    m_eAttackState = ATTACK_STATE.SKILL_EVENT_END;
                }
                
                // In this state the skill slot is advanced only during this wait.
                _entity.m_AttackSkillSlot.Update(nDeltaMilliSec);

                break;
                
            case ATTACK_STATE.SKILL_EVENT_END:
				_entity.PostNotification(Entity.ENTITY_EVENT.ATTACK_STATE_CHANGE, m_eAttackState);
                m_eAttackState = ATTACK_STATE.WAIT_ATTACK_END;

                break;

            case ATTACK_STATE.WAIT_ATTACK_END:

                if(m_nAttackProcessTime > m_nAttackSpeed)
                {
                    m_eAttackState = ATTACK_STATE.ATTACK_END;
                }

                break;

            case ATTACK_STATE.ATTACK_END:
                _entity.PostNotification(Entity.ENTITY_EVENT.ATTACK_STATE_CHANGE, m_eAttackState);
                // Clearing the speed and process time lets START read a fresh buffed attack speed
                // for the next swing.
                m_nAttackSpeed = 0;
                m_nAttackProcessTime = 0;
                m_eAttackState = ATTACK_STATE.START;

                break;
        }
    }


    public override void ExitState(Entity _entity)
    {
        // Restores DYNAMIC only when the body is still SEMI_FIXED, undoing the change made in
        // EnterState.
        if(_entity.m_PhysicsComponent.eType == PhysicsComponent.TYPE.SEMI_FIXED)
            _entity.m_PhysicsComponent.eType = PhysicsComponent.TYPE.DYNAMIC;
    }
}

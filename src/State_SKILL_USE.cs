/*
 * Holds an entity fixed while it uses a skill for a set duration. A failed CheckMezUseSkill stops
 * the skill and sends the entity idle. When the duration passes, the skill action type is cleared
 * and the entity resumes its forced attack target or goes idle.
 */
using UnityEngine;


public class State_SKILL_USE : IState<Entity>
{
	public struct StateData
	{
        public int m_nStateDuration;

        public StateData(int nStateDuration)
        {
            m_nStateDuration = nStateDuration;
        }
    }

    private StateData m_stateData;

    public State_SKILL_USE()
    {
		_state = Entity.STATE.SKILL_USE;
    }

    public override void EnterState(Entity _entity, object param)
    {
        base.EnterState(_entity, null);

        _entity.MoveStop();

        m_stateData = (StateData)param;


        _entity.m_PhysicsComponent.eType = PhysicsComponent.TYPE.FIXED;

    }

	public override void UpdateState(Entity _entity, int nDeltaMilliSec)
    {
		base.UpdateState(_entity, nDeltaMilliSec);

        if (!_entity.CheckMezUseSkill())
        {
            _entity.StopUsingSKill();
            _entity.ChangeState(Entity.STATE.IDLE);

        }
        else if (nStateProcessTime > m_stateData.m_nStateDuration)
        {
            // Unlike the mez path, this path does not call StopUsingSKill.
            _entity.SetSkillActionType(Entity.SKILL_ACTION_TYPE.None, null);

            if (_entity.nForceAttackTarget > 0)
            {
                _entity.AttackTarget(_entity.nForceAttackTarget);
            }
            else
            {
                _entity.ChangeState(Entity.STATE.IDLE, null);
            }

        }
    }
	
	public override void ExitState(Entity _entity)
    {
		// Sets DYNAMIC whatever the physics type was before entry.
		_entity.m_PhysicsComponent.eType = PhysicsComponent.TYPE.DYNAMIC;
    }
}

/*
 * Keeps an entity fixed in place while it channels a skill for a set duration. The state ends
 * early when CheckMezUseSkill fails. Otherwise, once the duration passes, the skill is stopped,
 * the skill action type is cleared, and the entity resumes its forced attack target if one is set
 * or goes idle.
 */
using UnityEngine;


public class State_CHANNELING_SKILL_USE : IState<Entity>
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

    public State_CHANNELING_SKILL_USE()
    {
		_state = Entity.STATE.CHANNELING_SKILL_USE;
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
        // The mez check runs before the duration check, so a mez ends the channel even on its last
        // update.
        if (!_entity.CheckMezUseSkill())
        {
            _entity.StopUsingSKill();
            _entity.ChangeState(Entity.STATE.IDLE);

        }
		else if(nStateProcessTime > m_stateData.m_nStateDuration)
        {
            _entity.StopUsingSKill();

            _entity.SetSkillActionType(Entity.SKILL_ACTION_TYPE.None, null);

            if(_entity.nForceAttackTarget > 0)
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

/*
 * Holds an entity fixed for a channel with no time limit. The channel continues while
 * m_toggleChanneling stays true and ends once that flag is cleared or CheckMezUseSkill fails. On
 * the normal end, the skill is stopped, the action type is cleared, and the entity resumes its
 * forced attack target or goes idle.
 */
using UnityEngine;


public class State_TOGGLECHANNELING_SKILL_USE : IState<Entity>
{
    public State_TOGGLECHANNELING_SKILL_USE()
    {
        _state = Entity.STATE.TOGGLECHANNELING_SKILL_USE;
    }

    public override void EnterState(Entity _entity, object param)
    {
        base.EnterState(_entity, null);

        _entity.MoveStop();

        _entity.m_PhysicsComponent.eType = PhysicsComponent.TYPE.FIXED;

        _entity.m_toggleChanneling = true;
    }

    public override void UpdateState(Entity _entity, int nDeltaMilliSec)
    {
        base.UpdateState(_entity, nDeltaMilliSec);

        if (!_entity.CheckMezUseSkill())
        {
            _entity.StopUsingSKill();
            _entity.ChangeState(Entity.STATE.IDLE);
        }
        else if (_entity.m_toggleChanneling == false)
        {
            _entity.StopUsingSKill();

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
        _entity.m_PhysicsComponent.eType = PhysicsComponent.TYPE.DYNAMIC;
        // Leaves the flag false after any exit; EnterState sets it to true again.
        _entity.m_toggleChanneling = false;
    }
}

/*
 * Neutral state: on entry the entity stops and its skill range effect is turned off; updates and
 * exit only run the base class.
 */
using UnityEngine;

public class State_NONE : IState<Entity>
{
    public State_NONE()
    {
		_state = Entity.STATE.NONE;
    }

    public override void EnterState(Entity _entity, object param)
    {
        base.EnterState(_entity, null);

        _entity.MoveStop();
        _entity.PostNotification(Entity.ENTITY_EVENT.SKILL_RANGE_EFFECT_OFF, null);
    }

	public override void UpdateState(Entity _entity, int nDeltaMilliSec)
    {
		base.UpdateState(_entity, nDeltaMilliSec);
    }


	public override void ExitState(Entity _entity)
    {
        base.ExitState(_entity);

    }

}

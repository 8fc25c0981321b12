/*
 * Stops the entity on entry and then only lets the base state timer run; nothing in this class
 * moves it to another state.
 */
using UnityEngine;


public class State_INITDEPLOY : IState<Entity>
{
	public State_INITDEPLOY()
	{
		_state = Entity.STATE.INIT_DEPOLY;
	}

	public override void EnterState(Entity _entity, object param)
	{
		base.EnterState(_entity, null);

		_entity.MoveStop();
	}

	public override void UpdateState(Entity _entity, int nDeltaMilliSec)
	{
		base.UpdateState(_entity, nDeltaMilliSec);
	}


	public override void ExitState(Entity _entity)
	{
	}

}

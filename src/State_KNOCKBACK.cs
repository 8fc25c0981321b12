/*
 * Pushes an entity toward a destination at the given dash speed for a set duration, then sends it
 * to idle.
 */
using UnityEngine;


public class State_KNOCKBACK : IState<Entity>
{
	public struct StateData
	{
		public GameWorldPosition m_posDestination;
		public int m_nDashSpeed;
		public int m_nStateDuration;
        
		public StateData(GameWorldPosition posDestination, int nDashSpeed, int nStateDuration)
		{
			m_nDashSpeed = nDashSpeed;
			m_posDestination = posDestination;
			m_nStateDuration = nStateDuration;
        }
	}

    private StateData m_stateData;

    public State_KNOCKBACK()
    {
		_state = Entity.STATE.KNOCKBACK;
    }

    public override void EnterState(Entity _entity, object param)
    {
        base.EnterState(_entity, null);

        m_stateData = (StateData)param;
	}

	public override void UpdateState(Entity _entity, int nDeltaMilliSec)
    {
		base.UpdateState(_entity, nDeltaMilliSec);

        // Pathing movement is stopped on every update before the position is set directly, so the
        // push is the only motion this state applies.
        _entity.MoveStop();
        _entity.LookPosition = m_stateData.m_posDestination;
        // MoveToward advances the position toward the destination on each update, by an amount
        // derived from the dash speed and the frame time.
        _entity.Position = GameWorldPosition.MoveToward(_entity.Position, m_stateData.m_posDestination, m_stateData.m_nDashSpeed, nDeltaMilliSec);


        if (nStateProcessTime > m_stateData.m_nStateDuration)
        {
            _entity.ChangeState(Entity.STATE.IDLE, null);
        }
	}


	public override void ExitState(Entity _entity)
    {
    }

}

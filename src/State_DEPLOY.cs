/*
 * Stops the entity and holds it for the deploy time given on entry, then sends it to idle.
 */
using UnityEngine;


public class State_DEPLOY : IState<Entity>
{
	public struct StateData
	{
        public int m_nDeployTime;

		public StateData( int nDepolyTime) 
        {
			m_nDeployTime = nDepolyTime;
        }

    };

    private StateData m_stateData;




    public State_DEPLOY()
    {
		_state = Entity.STATE.DEPLOY;
    }

    public override void EnterState(Entity _entity, object param)
    {
        base.EnterState(_entity, null);

        m_stateData = (StateData)param;

        _entity.MoveStop();
    }

	public override void UpdateState(Entity _entity, int nDeltaMilliSec)
    {
		base.UpdateState(_entity, nDeltaMilliSec);

        // The comparison is strictly greater, so with a deploy time of 0 the entity still waits
        // for the first update where the elapsed state time exceeds zero.
        if(nStateProcessTime > m_stateData.m_nDeployTime)
        {
			_entity.ChangeState(Entity.STATE.IDLE, null);
        }
	}


	public override void ExitState(Entity _entity)
    {
    }

}

/*
 * Walks an entity to a fixed destination, re-issuing the move order every 200 ms. It goes idle on
 * arriving within 2000 units, or when it stops making progress.
 */
using UnityEngine;

public class State_MOVE : IState<Entity>
{
    public struct StateData
    {
        public GameWorldPosition m_destPosition;

        public StateData(GameWorldPosition destPosition)
        {
            m_destPosition = destPosition;
        }
    };

    private StateData m_stateData;
    private int m_nSearchPathTimer;
	private int m_nPreDistance;
	private int m_nStopCount;

    public State_MOVE()
    {
		_state = Entity.STATE.MOVE;
    }

    public override void EnterState(Entity _entity, object param)
    {
        base.EnterState(_entity, null);

        m_stateData = (StateData)param;
        _entity.MoveGO(m_stateData.m_destPosition);
		m_nSearchPathTimer = 200;
		m_nPreDistance = 0;
		m_nStopCount = 0;
	}

	public override void UpdateState(Entity _entity, int nDeltaMilliSec)
    {
		base.UpdateState(_entity, nDeltaMilliSec);

		m_nSearchPathTimer -= nDeltaMilliSec;

		int distance = GameWorldPosition.Distance(_entity.Position, m_stateData.m_destPosition);

		// Counts consecutive updates whose distance changed by less than 10; five in a row counts
		// as stuck.
		if(Mathf.Abs(distance - m_nPreDistance) < 10)  // 1cm
			m_nStopCount++;
		else
			m_nStopCount = 0;

		// 목적지에 도착 또는 이동할수 있는 경우로가 없을 경우 IDLE
		if (distance < 2000 || m_nStopCount >= 5)
		{			
			_entity.ChangeState(Entity.STATE.IDLE, null);
		}
		else if(m_nSearchPathTimer <= 0)
		{
			m_nSearchPathTimer = 200;
			_entity.MoveGO(m_stateData.m_destPosition);
		}
		// Stored after the checks, so the next update compares against this update's distance.
		m_nPreDistance = distance;		
	}

	public override void ExitState(Entity _entity)
    {
    }
}

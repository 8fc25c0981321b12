/*
 * Moves an entity toward a destination while checking for targets on each update. A target in
 * attack range starts the attack state, and one in recognition range is chased with a repath every
 * 200 ms. A target beyond that leaves heroes heading to the patrol destination and others heading
 * to the destination GameWorld picks for them. Without a target, the entity goes idle on arrival
 * or when stuck; in an object defense step it also goes idle near the patrol destination.
 */
using UnityEngine;

public class State_PATROL : IState<Entity>
{
	public struct StateData
	{
		public GameWorldPosition m_destPosition;

		public StateData(GameWorldPosition destPosition)
		{
			m_destPosition = destPosition;
		}
	}

	private StateData m_stateData;
	/// <summary>
	/// These three fields are not reset on entry and keep their values from the previous patrol. On
	/// first use they start at 0, so the first repath check can fire at once.
	/// </summary>
	private int m_nSearchPathTimer;
	private int m_nPreDistance;
	private int m_nStopCount;

    public State_PATROL()
    {
		_state = Entity.STATE.PATROL;
    }

    public override void EnterState(Entity _entity, object param)
    {
        base.EnterState(_entity, null);
		m_stateData = (StateData)param;
		_entity.MoveGO(m_stateData.m_destPosition);
	}

	public override void UpdateState(Entity _entity, int nDeltaMilliSec)
    {
		base.UpdateState(_entity, nDeltaMilliSec);

		m_nSearchPathTimer -= nDeltaMilliSec;

		Entity attackTargetEntity = _entity.GetTargetByAIType(false);

		// 만약 공격 가능한 적이 있다면 공격 시작
		if (attackTargetEntity != null)
        {
			// 공격 사거리
			if (_entity.CheckAttackRange(attackTargetEntity))
            {
				_entity.ChangeState(Entity.STATE.ATTACK, new State_ATTACK.StateData(attackTargetEntity.nObjID));
			}
			// 공격 탐색 사거리 
			else if (_entity.CheckRecognitionRange(attackTargetEntity))
			{
				if (m_nSearchPathTimer <= 0)
				{
					m_nSearchPathTimer = 200;
					_entity.MoveGO(attackTargetEntity);
				}
			}
			
			else if (_entity.eEntityType == ENTITY_TYPE.HERO)
			{
				_entity.MoveGO(m_stateData.m_destPosition);
			}

			else
			{
				_entity.MoveGO(GameWorld.Get().GetUltimateDestination(_entity));
			}
        }
		else
		{
			// Measures against the entity's own current move destination, not the patrol
			// destination.
			int distance = GameWorldPosition.Distance(_entity.Position, _entity.destPosition);
			if(Mathf.Abs(distance - m_nPreDistance) < 10)  // 1cm
				m_nStopCount++;
			else
				m_nStopCount = 0;

			// 목적지에 도착 또는 이동할수 있는 경우가 없을 경우 IDLE
			if (distance < 1000 || m_nStopCount >= 5)
			{			
				_entity.ChangeState(Entity.STATE.IDLE, null);
			}
			else if(m_nSearchPathTimer <= 0)
			{
				m_nSearchPathTimer = 200;

				if (_entity.eEntityType == ENTITY_TYPE.HERO)
				{
					_entity.MoveGO(m_stateData.m_destPosition);
				}
				else
				{
					_entity.MoveGO(GameWorld.Get().GetUltimateDestination(_entity));
				}
				
			}
			m_nPreDistance = distance;
		}

		// Checked after the branches above, whatever they decided on this update.
		if (!GameWorld.Get()._singleTestMode && PVEStage.Get() != null && PVEStage.Get().GetStep().GetStepGameType() == PVEGameType.objectDefense &&
			GameWorldPosition.Distance(m_stateData.m_destPosition, _entity.Position) < 2000)
		{
			_entity.ChangeState(Entity.STATE.IDLE, null);
		}
	}

	public override void ExitState(Entity _entity)
    {
    }
}

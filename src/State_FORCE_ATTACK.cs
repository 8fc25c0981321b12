/*
 * Chases one given target until it is in attack range, then hands over to the attack state with
 * that target's id. It repaths toward the target at most every 200 ms and drops to idle when the
 * target disappears or leaves battle.
 */
using UnityEngine;


public class State_FORCE_ATTACK : IState<Entity>
{
	public struct StateData
	{
		public int m_nAttackTargetEntityID;

		public StateData(int nAttackTargetEntityID)
		{
			m_nAttackTargetEntityID = nAttackTargetEntityID;
		}
	}

    private int m_nSearchPathTimer;
    private StateData m_stateData;

    public State_FORCE_ATTACK()
    {
		_state = Entity.STATE.FORCE_ATTACK;
    }

    public override void EnterState(Entity _entity, object param)
    {
        base.EnterState(_entity, null);

        m_stateData = (StateData)param;
        // No move order is issued on entry, so the first MoveGO happens once 200 ms of updates
        // have passed.
        m_nSearchPathTimer = 200;
    }

	public override void UpdateState(Entity _entity, int nDeltaMilliSec)
    {
		base.UpdateState(_entity, nDeltaMilliSec);


        m_nSearchPathTimer -= nDeltaMilliSec;

        Entity tgtEntity = GameWorld.Get().GetGameWorldObjectByID(m_stateData.m_nAttackTargetEntityID) as Entity;

        if (tgtEntity == null)
		{
			// A missing target sends the entity idle without resetting its forced attack target.
			_entity.ChangeState(Entity.STATE.IDLE, null);
        }
        else if (tgtEntity.CheckInBattleState() == false)      // 인벤되어 있는지를 체크
        {
            _entity.ResetForceAttackTarget();

            _entity.ChangeState(Entity.STATE.IDLE, null);
        }
        else if (_entity.CheckAttackRange(tgtEntity) == true)
		{
			_entity.ChangeState(Entity.STATE.ATTACK, new State_ATTACK.StateData(tgtEntity.nObjID));
		}
		else if(m_nSearchPathTimer <= 0)
        {
            m_nSearchPathTimer = 200;
            _entity.MoveGO(tgtEntity.Position);
        }

    }


	public override void ExitState(Entity _entity)
    {
    }

}

/*
 * Holds the entity in place for a set time and then replaces it with a new unit of the given unit
 * code, at the same position and for the same side. It then stops the old entity's skills,
 * destroys it and turns its skill effects off.
 */
using UnityEngine;


public class State_CHANGE_UNIT : IState<Entity>
{
	public struct StateData
	{
        public long m_lUnitCode;
        public int m_nDuration;             //screenplay 전용

        public StateData(long lUnitCode, int nDuration)
        {
            m_lUnitCode = lUnitCode;
            m_nDuration = nDuration;
        }
    }

    private StateData m_stateData;

    public State_CHANGE_UNIT()
    {
		_state = Entity.STATE.CHANGE_UNIT;
    }

    public override void EnterState(Entity _entity, object param)
    {
        base.EnterState(_entity, null);

        m_stateData = (StateData)param;

        _entity.MoveStop();

        // ExitState does not restore this physics type.
        _entity.m_PhysicsComponent.eType = PhysicsComponent.TYPE.FIXED;
	}

	public override void UpdateState(Entity _entity, int nDeltaMilliSec)
    {
		base.UpdateState(_entity, nDeltaMilliSec);
        if(nStateProcessTime > m_stateData.m_nDuration)
        {
            // The new unit's id is this entity's id plus 100000, so entity 37 yields unit 100037.
            GameWorld.Get().CreateUnit(_entity.Position.nX, _entity.Position.nY, _entity.nObjID + 100000, _entity.ePlayerType, m_stateData.m_lUnitCode, _entity);

            _entity.StopUsingSKill();
            _entity.DestroyEntity();

            _entity.PostNotification(Entity.ENTITY_EVENT.SKILL_RANGE_EFFECT_OFF, null);
            _entity.PostNotification(Entity.ENTITY_EVENT.SKILL_AREA_EFFECT_OFF, null);

            _entity.PostNotification(Entity.ENTITY_EVENT.CHANGE_UNIT, null);
        }
	}


	public override void ExitState(Entity _entity)
    {
    }

}

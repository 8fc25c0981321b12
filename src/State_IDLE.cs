/*
 * Decides on each update what an idle entity should do. A target found by GetTargetByAIType is
 * attacked when in range and otherwise approached through the patrol state. With no target, the
 * game mode decides whether the entity patrols toward the destination GameWorld picks for it,
 * returns toward where it was created, or stays. Stunned entities make no decision.
 */
using UnityEngine;

public class State_IDLE : IState<Entity>
{
    struct StateData     // 아직 데이터가 없으므로 일단 빈 구조체로 구성.
    {
    }

    private StateData m_stateData;

    public State_IDLE()
    {
		_state = Entity.STATE.IDLE;
    }

    public override void EnterState(Entity _entity, object param)
    {
        base.EnterState(_entity, null);

        _entity.MoveStop();
    }

	public override void UpdateState(Entity _entity, int nDeltaMilliSec)
    {
		base.UpdateState(_entity, nDeltaMilliSec);

        if (_entity.CheckMez(Entity.MEZ.STUN)) return;

        Entity attackTargetEntity = _entity.GetTargetByAIType(false);

		// 만약 공격 가능한 적이 있다면 공격 시작
		if (attackTargetEntity != null)
		{
            if (_entity.CheckAttackRange(attackTargetEntity) == true)       // 공격 사거리 인지 이동 해야 할 거리인지 판단.
            {
                _entity.Attack(attackTargetEntity);
            }
            else
            {
                // Patrols toward the target's current position; the patrol state then re-evaluates
                // the target on each update.
                _entity.ChangeState(Entity.STATE.PATROL, new State_PATROL.StateData(attackTargetEntity.Position), false);
            }
			return;
        }

        else
        {
            // The mode checks are exclusive and run in this order: PVP, then PVE scenario, then
            // object defense step, then any other mode.
            if (GameWorld.Get().m_eGameMode == ZALRANEXGameMode.GamePVP)
            {
                // In PVP, healers of either heal type and heroes stay idle; everyone else
                // advances.
                if (_entity.eTargetAIType != TargetAI.heal && _entity.eTargetAIType != TargetAI.healPB)
                {
                    if (_entity.eEntityType != ENTITY_TYPE.HERO)
                    {
                        _entity.ChangeState(Entity.STATE.PATROL,
                            new State_PATROL.StateData(GameWorld.Get().GetUltimateDestination(_entity)), false);
                    }
                }
            }
            else if (GameWorld.Get().GetPveInfo().IsPVEScenario())
            {
                // In a PVE scenario, only entities that are neither monsters nor heroes advance.
                if (_entity.eEntityType != ENTITY_TYPE.MONSTER && _entity.eEntityType != ENTITY_TYPE.HERO)
                {
                    _entity.ChangeState(Entity.STATE.PATROL,
                        new State_PATROL.StateData(GameWorld.Get().GetUltimateDestination(_entity)), false);
                }
            }
            else if (PVEStage.Get().GetStep().GetStepGameType() == PVEGameType.objectDefense)
            {
                // In object defense, the opposing side advances, while the user's side only moves
                // back toward its creation point.
                if (_entity.ePlayerType != GameWorld.Get().eUserPlayerType)
                {
                    _entity.ChangeState(Entity.STATE.PATROL,
                            new State_PATROL.StateData(GameWorld.Get().GetUltimateDestination(_entity)), false);
                }
                else
                {
                    GameWorldPosition _posCreated = _entity.m_posCreated;
                    // The creation point takes the current Y, so a difference in Y alone does not
                    // count. For example, an entity 2500 away from its creation point only in Y
                    // stays put.
                    _posCreated.nY = _entity.Position.nY;

                    if (GameWorldPosition.Distance(_posCreated, _entity.Position) > 2000)
                    {
                        _entity.ChangeState(Entity.STATE.PATROL, new State_PATROL.StateData(_posCreated));
                    }
                }
            }
            else
            {
                _entity.ChangeState(Entity.STATE.PATROL,
                    new State_PATROL.StateData(GameWorld.Get().GetUltimateDestination(_entity)), false);
            }
        }

    }


	public override void ExitState(Entity _entity)
    {
    }

}

/*
 * On entry, announces the death together with the previous state, stops skill use, destroys the
 * entity and turns off its skill effects; updates do nothing beyond the base class.
 */
using UnityEngine;

public class State_DEATH : IState<Entity>
{
    public State_DEATH()
    {
		_state = Entity.STATE.DEATH;
	}

	public override void EnterState(Entity _entity, object param)
    {
        base.EnterState(_entity, null);
        // TargetAI의 것들은 State_Death 진입시 통과
        if(_entity.eTargetAIType == TargetAI.rider)
		{
            // Rider entities skip all of the death handling below, including the notification and
            // the destruction.
            return;
		}

        _entity.PostNotification(Entity.ENTITY_EVENT.STATE_CHANGE, Entity.STATE.DEATH, _entity.GetPreviousState());
            
		// 죽으면 사용하는 스킬도 중지해준다.
		_entity.StopUsingSKill();
        
		// 죽으면 sprite 오브젝트 빼고 다 제거한다.
        _entity.DestroyEntity();

        _entity.PostNotification(Entity.ENTITY_EVENT.SKILL_RANGE_EFFECT_OFF, null);
        _entity.PostNotification(Entity.ENTITY_EVENT.SKILL_AREA_EFFECT_OFF, null);
    }

    public override void UpdateState(Entity _entity, int nDeltaMilliSec)
    {
		base.UpdateState(_entity, nDeltaMilliSec);
	}


	public override void ExitState(Entity _entity)
    {
    }
}

/// <summary>
/// Fires an entity's active skills automatically. Each start time in milliseconds unlocks the skill
/// slot with the same index once the owner's accumulated battle time passes it. UpdateComponent
/// counts time only while the owner is in battle state. It then tries unlocked slots in index order
/// through SkillUse and stops at the first that fires, so at most one skill is used per update.
/// SkillUse rejects slots on cooldown or in use, or an owner that can't act; otherwise it picks a
/// target by the slot's target type and asks GameWorld to execute the skill.
/// </summary>
public class SkillAIComponent : GameWorldObjectComponent
{
	public const GameWorldObject.COMPONENT eComponentType = GameWorldObject.COMPONENT.SKILL_AI;
	private int m_nProcessTime;
	/// <summary>
	/// Index i here matches skill slot i, m_bOnSkill[i] and m_targetSortType[i].
	/// </summary>
	private int[] m_nStartTime;	// milliSec
	private GameWorldObjectManager.TargetSortType[] m_targetSortType;
	private Entity m_ettOwner;

	/// <summary>
	/// Once raised, a flag is never cleared by this class.
	/// </summary>
	private bool[] m_bOnSkill;

	private SkillAIComponent(Entity objOwner, int[] nStartTime)
	{
		m_ettOwner = objOwner;
		m_objOwner = objOwner;

		m_nProcessTime = 0;
		m_nStartTime = nStartTime;

		// With a null or empty start list, the arrays stay null and UpdateComponent does nothing.
		if (m_nStartTime != null && m_nStartTime.Length > 0)
		{
			m_bOnSkill = new bool[m_nStartTime.Length];
			m_targetSortType = new GameWorldObjectManager.TargetSortType[m_nStartTime.Length];

			SetTargetSortType(m_ettOwner.eTargetAIType);

		}

		// Registered even when the arrays stay null; the listener does nothing.
		m_ettOwner.RegisterNotifyEventCallback(new Entity.NotifyEvent(EntityEventListener));
	}

	public override GameWorldObject.COMPONENT GetCompoenetType()
	{
		return GameWorldObject.COMPONENT.SKILL_AI;
	}
	
	private void SetTargetSortType(TargetAI eType)
	{
		// Every slot defaults to NEAREST; only shaman changes slot 0, and all other AI types keep
		// the default.
		for(int i = 0; i < m_targetSortType.Length; ++i)
		{
			m_targetSortType[i] = GameWorldObjectManager.TargetSortType.NEAREST;
		}

		switch(eType)
		{
		case TargetAI.standard:
			break;
		case TargetAI.heal:
			break;
		case TargetAI.healPB:
			break;
		case TargetAI.pb:
			break;
		case TargetAI.fanshape:
			break;
		case TargetAI.monster:
			break;
		case TargetAI.monsterHero:
			break;
		case TargetAI.assassin:
			break;
		case TargetAI.shaman:
			m_targetSortType[0] = GameWorldObjectManager.TargetSortType.CONT_GROUPTYPE_COST;
			break;
		default:
			break;
		}
	}


	public static SkillAIComponent CreateSkillAIComponent( Entity objOwner, int[] nStartTime )
	{
		SkillAIComponent aiMove = new SkillAIComponent(objOwner, nStartTime);

		return aiMove;
	}

	public override void UpdateComponent( int nDeltaMilliSec )
	{
		if (m_bOnSkill != null && m_ettOwner.CheckInBattleState())
		{
			// Start times are compared with strict less-than, e.g. with {0, 5000} slot 0 unlocks
			// on the first positive delta and slot 1 only once the total exceeds 5000.
			m_nProcessTime += nDeltaMilliSec;

			for (int i = 0; i < m_nStartTime.Length; i++)
			{
				if (m_nStartTime[i] < m_nProcessTime)
				{
					m_bOnSkill[i] = true;
				}
			}

			for (int i = 0; i < m_bOnSkill.Length; i++)
			{
				if (m_bOnSkill[i])
				{
					ActiveSkillSlot skillData = m_ettOwner.GetActiveSkillSlot(i);
					// A skill that fires ends the pass, so later unlocked slots wait for the next
					// update.
					if(SkillUse(skillData, i))
						break;
				}
			}
		}
	}

	private bool SkillUse(ActiveSkillSlot skillData, int nIdx)
	{
		bool bSuccess = false;
		// Returning false lets the caller move on to the next unlocked slot.
		if (skillData.eState == ActiveSkillSlot.SKILL_SLOT_STATE.COOL_TIME || skillData.eState == ActiveSkillSlot.SKILL_SLOT_STATE.USING || m_ettOwner.CheckActionable(false) == false)
		{
			return false;
		}

		SkillInfo.ActiveTargetType eTargetType = skillData.GetActiveTargetType();

		switch (eTargetType)
		{
			case SkillInfo.ActiveTargetType.none:
				{
					bSuccess = true;
					// Self-cast, with the owner's own ID as the target.
					GameWorld.Get().ExecuteActiveSkill(m_ettOwner, m_ettOwner.nObjID, nIdx);
				}
				break;
			case SkillInfo.ActiveTargetType.enemyHero:
				{
					Entity hero = GameWorld.Get().GetCurrentEnemyHeroByPlayerType(m_ettOwner.GetPlayerType());
					if (hero != null && hero.CheckInBattleState() && GameWorldUtil.CheckMaxRange(m_ettOwner.Position, hero as GameWorldObject, skillData.GetCurrentSkillData().nMaxRange))
					{
						bSuccess = true;
						GameWorld.Get().ExecuteActiveSkill(m_ettOwner, hero.nObjID, nIdx);
					}
				}
				break;
			case SkillInfo.ActiveTargetType.savePoint:
				{
					bSuccess = true;
					// Cast at the owner's saved position; it always counts as a success.
					GameWorld.Get().ExecuteActiveSkill(m_ettOwner, nIdx, m_ettOwner.GetSavedPosition().nX, m_ettOwner.GetSavedPosition().nY, m_ettOwner.GetPlayerType());	
				}
				break;
			case SkillInfo.ActiveTargetType.point:
			case SkillInfo.ActiveTargetType.pointArea:
				{
					Entity ett = null;

					int nMaxRange = skillData.GetCurrentSkillData().nMaxRange;
					// Uses the slot's sort type and passes true as the bEnemy argument.
					if (GameWorld.Get().GetAutoSuitableTarget(out ett, m_ettOwner, 0, nMaxRange, true, ENTITY_TYPE.COMMON_ALL, m_targetSortType[nIdx]))
					{
						bSuccess = true;
						GameWorld.Get().ExecuteActiveSkill(m_ettOwner, nIdx, ett.Position.nX, ett.Position.nY, m_ettOwner.GetPlayerType());
					}
				}
				break;
			case SkillInfo.ActiveTargetType.nearestEnemyUnit:
				{
					Entity ettTarget;
					bool bEnemy = false;
					int nMaxRange = skillData.GetCurrentSkillData().nMaxRange;
					// Ignores the slot's sort type and always sorts with NEAREST_UNITONLY.
					if (GameWorld.Get().GetAutoSuitableTarget(out ettTarget, m_ettOwner, 0, nMaxRange, bEnemy, ENTITY_TYPE.COMMON_ALL, GameWorldObjectManager.TargetSortType.NEAREST_UNITONLY) && ettTarget != null)
					{
						bSuccess = true;
						GameWorld.Get().ExecuteActiveSkill(m_ettOwner, ettTarget.nObjID, nIdx);
					}
				}
				break;
			case SkillInfo.ActiveTargetType.targeting:
				{
					Entity entity;
					bool bEnemy = true;
					int nMaxRange = skillData.GetCurrentSkillData().nMaxRange;

					// The bEnemy argument becomes false for the three enemy relations and stays
					// true for the rest.
					if (skillData.GetActiveTargetRelation() == SkillInfo.ActiveTargetRelation.enemy ||
						skillData.GetActiveTargetRelation() == SkillInfo.ActiveTargetRelation.enemyHero ||
						skillData.GetActiveTargetRelation() == SkillInfo.ActiveTargetRelation.enemyUnit)
					{
						bEnemy = false;
					}
			
					// The relation picks the entity filter: COMMON_UNIT for unit relations, HERO
					// for enemyHero, COMMON_ENTITY otherwise.
					switch (skillData.GetActiveTargetRelation())
					{
						case SkillInfo.ActiveTargetRelation.enemyUnit:
						case SkillInfo.ActiveTargetRelation.friendUnit:
							if (GameWorld.Get().GetAutoSuitableTarget(out entity, m_ettOwner, 0, nMaxRange, bEnemy, ENTITY_TYPE.COMMON_UNIT, m_targetSortType[nIdx]) && entity != null)
							{
								bSuccess = true;
								GameWorld.Get().ExecuteActiveSkill(m_ettOwner, entity.nObjID, nIdx);
							}
							break;
						case SkillInfo.ActiveTargetRelation.enemyHero:
							if (GameWorld.Get().GetAutoSuitableTarget(out entity, m_ettOwner, 0, nMaxRange, bEnemy, ENTITY_TYPE.HERO, m_targetSortType[nIdx]) && entity != null)
							{
								bSuccess = true;
								GameWorld.Get().ExecuteActiveSkill(m_ettOwner, entity.nObjID, nIdx);
							}
							break;
						default:
							if (GameWorld.Get().GetAutoSuitableTarget(out entity, m_ettOwner, 0, nMaxRange, bEnemy, ENTITY_TYPE.COMMON_ENTITY, m_targetSortType[nIdx]) && entity != null)
							{
								bSuccess = true;
								GameWorld.Get().ExecuteActiveSkill(m_ettOwner, entity.nObjID, nIdx);
							}
							break;
					}
				}
				break;
		}

		// Target types without a case fall through and report failure.
		return bSuccess;
	}

	public void EntityEventListener(Entity.ENTITY_EVENT eEventName, object param1, object param2)
	{
	}
}

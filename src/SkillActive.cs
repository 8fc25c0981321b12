/*
 * Runs one active skill effect from a table row: the constructor parses the row's strings into
 * enums and fixed numbers, and Execute applies the chosen effect. Execute first checks the
 * cooldown and queues calls made from a continuous skill for a later pass. It then checks the
 * activation conditions, adjusts the amount and modifier with the caster's passives and the stack
 * count, and switches on the effect type to queue damage or heal records, move units, change
 * cooldowns, dispel, summon or apply deck buffs. Most paths end by notifying the target with the
 * shared effect data. ExecuteSystemBuff applies only the deck-buff effects straight from the
 * table, without a caster.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillActive : SkillExecutable
{
	/// <summary>
	/// Chosen in the constructor by matching the table's effectType string to these names, and used
	/// as the switch key in Execute. Every value has a branch there, but effectNormal's branch is
	/// empty, so it only produces the final effect notification.
	/// </summary>
	public enum EffectType
	{
		damage = 0,
		reflectDamage = 1,
		damageInitialCaster = 2,
		move = 3,
		backMove = 4,
		heal = 5,
		healInitialCaster = 6,
		healMaxHPPercent = 7,
		dispelBuff = 8,
		savePoint = 9,
		summonUnit = 10,
		damageCurHPPercent = 11,
		warp = 12,
		push = 13,
		reduceCooldown = 14,
		kill = 15,
		triggerSkill = 16,
		removeCasterContSkill = 17,
		removeTargetContSkill = 18,
		effectNormal = 19,
		effectProjectile = 20,
		effectLine = 21,
		dispelDebuff = 22,
		damageMaxHPPercent = 23,
		damageCasterMaxHPPercent = 24,
		saveDamage = 25,
		stackSpend = 26,
		changeUnit = 27,
		drain = 28,
		drainTargetMaxHPPercent = 29,
		drainTargetCurHPPercent = 30,
		increaseDuration = 31,
		switchAttack = 32,
		toggleCancel = 33,
		costUnit = 34,
		costUnitType = 35,
		manaRegenPercent = 36,
		gainMana = 37,
		look = 38,
		reduceCDButTheSkill = 39
	}
	
	/// <summary>
	/// Refines how an effect applies: the direction of moves and projectiles, the dispel category,
	/// whose cooldowns change (toCaster), the deck-buff variant (magic), and whether damage comes
	/// from a saved record (savedDamage).
	/// </summary>
	public enum AttackType
	{
		normal = 0,
		piercing = 1,
		magical = 2,
		pure = 3,
		centerOfArea = 4,
		mez = 5,
		mezMove = 6,
		savedDamage = 7,
		frontCaster = 8,
		lookTarget = 9,
		casterToTarget = 10,
		targetToCaster = 11,
		casterToPoint = 12,
		lookTargetBehind = 13,
		lookTargetFront = 14,
		none = 15,
		magic = 16,
		casterAtTarget = 17,
		toCaster = 18,
	}
	
	public enum FontType
	{
		none = 0,
		normal = 1,
		skill = 2,
		additional = 3
	}
	
	/// <summary>
	/// Holds the arguments of an Execute call that was made from a continuous skill, so that the
	/// call can be run again later from GameWorld.m_listFromCont.
	/// </summary>
	public struct ExecuteData
	{
		GameWorldObject	m_objCaster;
		GameWorldObject	m_objTarget;
		GameWorldObject 	m_objCriterion;
		int				m_nStackCount;
		object[]			m_listParam;
		SkillActive		m_ActiveSkill;
		
		public ExecuteData(GameWorldObject objCaster, GameWorldObject objTarget, GameWorldObject objCriterion, int nStackCount, object[] listParam, SkillActive activeSkill)
		{
			m_objCaster		= objCaster;
			m_objTarget		= objTarget;
			m_objCriterion = objCriterion;
			m_nStackCount	= nStackCount;
			m_listParam		= listParam;
			m_ActiveSkill		= activeSkill;
		}
		
		/// <summary>
		/// Passes null as the parent, so the replayed call skips the queuing branch in Execute and
		/// applies the effect. The cooldown is checked again at replay time.
		/// </summary>
		public void execute()
		{
			m_ActiveSkill.Execute(m_objCaster, m_objTarget, m_objCriterion, m_nStackCount, m_listParam, null);
		}
	}
	
	/// <summary>
	/// Per-stack amount whose meaning depends on the effect: a flat bonus, a percent, a summon
	/// count, a push distance or a mana gain. Many branches read this raw field, so passives and
	/// stack count do not change the value they use.
	/// </summary>
	public readonly int				m_nAmount;
	public readonly int				m_nCoolDown;
	/// <summary>
	/// Either an attack ratio or, for effects such as toggleCancel, switchAttack, triggerSkill,
	/// summonUnit, changeUnit and the remove and reduce branches, a skill or unit code.
	/// </summary>
	public readonly long				m_lAttackMod;
	/// <summary>
	/// Every code must pass SkillCondition.CheckCondition for Execute to apply the effect. An empty
	/// list always passes.
	/// </summary>
	public readonly List<long>		m_nActiveConditionCode;
	/// <summary>
	/// Codes for SkillFeature damage increases, checked only in the damage and drain branches.
	/// Entries equal to zero are skipped.
	/// </summary>
	public readonly List<int>		m_nFeatureCode;
	public readonly EffectType		m_eEffectType;
	public readonly AttackType		m_eAttackType;
	public readonly FontType		m_eFontType;
	public readonly EFFECT_TYPE		eActiveEffect;
	/// <summary>
	/// One instance shared by every execution of this skill, so values such as LookTarget or
	/// projectile settings stay set until a later call overwrites them.
	/// </summary>
	EntityEventData.EFFECT_OCCURE_DATA m_effectData;
	/// <summary>
	/// Game-process time of the last applied use. Zero is read as never used, which turns off the
	/// cooldown check.
	/// </summary>
	private int						m_nLastUseTime;
	
	public SkillInfo				skillInfo						{ get { return m_SkillInfo; }}
	
	/// <summary>
	/// Copies the row's numbers as they are and resolves the three enum strings by name. The
	/// cooldown clock starts at zero, so the first Execute is never blocked.
	/// </summary>
	public SkillActive(skillActiveInfo skillData, SkillInfo skillInfo)
	{
		m_nCoolDown					= skillData.cooldown;
		m_nLastUseTime				= 0;
		m_SkillInfo						= skillInfo;
		m_nAmount						= skillData.amount;
		m_lAttackMod					= skillData.atkMod;
		m_nActiveConditionCode		= skillData.activeConditionCode;
		m_nFeatureCode				= skillData.featureCodes;
		lCode						= skillData.code;
		m_eEffectType					= (EffectType) UnityUtil.GetEnumTypeIndexByString<EffectType>(skillData.effectType);
		m_eAttackType				= (AttackType) UnityUtil.GetEnumTypeIndexByString<AttackType>	(skillData.atkType);
		m_eFontType					= (FontType) UnityUtil.GetEnumTypeIndexByString<FontType>		(skillData.fontType);
		// Built once from the row's effect names and reused for every notification this skill
		// posts.
		m_effectData					= new EntityEventData.EFFECT_OCCURE_DATA(skillData.activateEffectName.ToArray());
	}
	
	public override SkillExecutable.Type GetSkillType()
	{
		return Type.Active;
	}
	
	/// <summary>
	/// Order matters here: cooldown gate, queuing for continuous parents, timestamp, conditions,
	/// dead-target gate, value adjustment, effect switch, then target notification. Several
	/// branches cast objCaster and objTarget to Entity and use them without a null check, so
	/// callers pass entities for those effects.
	/// </summary>
	public override void Execute(GameWorldObject objCaster, GameWorldObject objTarget, GameWorldObject objCriterion, int nStackCount, object[] listParam, SkillContinuous parent)
	{
		// Example: cooldown 500, last use 1000, now 1200 gives 200 < 500, so the call is dropped.
		// At now 1500 the difference is 500 and the call proceeds.
		if(GameWorld.Get().GetGamePlayProcessTime() - m_nLastUseTime < m_nCoolDown && m_nLastUseTime != 0)
			return;
		
		// Calls coming from a continuous skill are deferred as ExecuteData instead of running now.
		// The two remove-continuous-skill effects are exempt and run immediately. Deferred calls
		// do not set the timestamp until they run.
		if(parent != null && m_eEffectType != EffectType.removeCasterContSkill && m_eEffectType != EffectType.removeTargetContSkill)
		{
			GameWorld.Get().m_listFromCont.Add(new SkillActive.ExecuteData(objCaster, objTarget, objCriterion, nStackCount, listParam, this));
			return;
		}
		
		// Set before the conditions are checked, so a call that fails its conditions still starts
		// the cooldown.
		m_nLastUseTime = GameWorld.Get().GetGamePlayProcessTime();
		
		// Stops at the first failing condition. The target is the only object passed, the
		// criterion object is not.
		bool bActiveCondition = true;
		for (int i = 0; i < m_nActiveConditionCode.Count; i++)
		{
			if(SkillCondition.CheckCondition(m_nActiveConditionCode[i], objCaster, objTarget, null, listParam) == false)
			{
				bActiveCondition = false;
				break;
			}
		}
		
		if(bActiveCondition == false) return;
		
		Entity	objECaster =objCaster as Entity;
		Entity	objETarget =objTarget as Entity;
		
		// The comparison uses the declaration order of Entity.STATE: any state declared before
		// IDLE skips the effect.
		if(objETarget != null && objETarget.GetCurrentState() < Entity.STATE.IDLE) // 죽을때 관련된 충돌 넘어감.
			return;
		
		int					nAmount = m_nAmount;
		long				lMod = m_lAttackMod;
		long				lReturn = 0;
		
		// These two passives replace the table values outright for this skill code; they are not
		// added to them.
		if(objECaster.GetPassiveData(out lReturn, SkillPassive.PassiveType.enhanceActive, SkillPassive.ActionType.changeAtkMod, lCode))
			lMod = lReturn;
		
		if(objECaster.GetPassiveData(out lReturn, SkillPassive.PassiveType.enhanceActive, SkillPassive.ActionType.changeAmount, lCode))
			nAmount = (int) lReturn;
		
		// Example: amount 10 and modifier 100 with a stack count of 3 become 30 and 300. A stack
		// count of 0 zeroes both.
		nAmount		*= nStackCount;
		lMod		*= nStackCount;
		
		long			lModMod = 0;
		long			lModRatio = 0;
		
		// The absolute passive is added as it is, after stacking, so it is not multiplied by the
		// stack count.
		if(objECaster.GetPassiveData(out lReturn, SkillPassive.PassiveType.enhanceActive, 
			SkillPassive.ActionType.atkMod, SkillPassive.CalculateType.absolute, lCode)) 
			lModMod = lReturn;
		
		// The percent passive is applied through GetMultipleRatio to the stacked modifier, with
		// both values cast to int first.
		if(objECaster.GetPassiveData(out lReturn, SkillPassive.PassiveType.enhanceActive, 
			SkillPassive.ActionType.atkMod, SkillPassive.CalculateType.percent, lCode)) 
			lModRatio = GameWorldUtil.GetMultipleRatio((int)lMod, (int)lReturn);
		
		// Example: a stacked modifier of 200 with an absolute passive of 20 and a percent passive
		// result of 30 gives 250.
		lMod = lMod + lModMod + lModRatio;
		
		int		nResultAmount = 0;
		
		switch(m_eEffectType)
		{
			// casterAtTarget turns the caster toward the target. Otherwise the criterion object
			// turns toward the target, and only if it is an Entity.
			case EffectType.look:
			{
				if(m_eAttackType == AttackType.casterAtTarget)
				{
					objECaster.LookPosition = objETarget.Position;
				}
				else if(objCriterion != null)
				{
					Entity objECriterion = objCriterion as Entity;
					
					if(objECriterion != null)
						objECriterion.LookPosition = objETarget.Position;
				}
			}break;
			// Extends durations in the caster's continuous-skill component with the raw modifier
			// and amount. A null target ends Execute without the final notification.
			case EffectType.increaseDuration:
			{
				if(objETarget == null) return;
				
				ContinuousSkillComponent contSkillComponent = objECaster.GetComponent(GameWorldObject.COMPONENT.SKILL_CONTINUOUSE) as ContinuousSkillComponent;
				
				if(contSkillComponent != null)
				{
					contSkillComponent.IncreaseDuration(m_lAttackMod, m_nAmount);
				}
			}break;
			// The projectile direction comes from the attack type, and the flag passed to
			// SetProjectile distinguishes caster-to-target from target-to-caster. casterToPoint
			// aims at the raw target position, so the target need not be an Entity. This branch
			// notifies the caster, and the final target notification is skipped for this effect.
			case EffectType.effectProjectile:
			{
				if(m_eAttackType == AttackType.casterToTarget)
				{
					m_effectData.LookTarget = objETarget;
					m_effectData.SetProjectile(objETarget, nAmount, true);
					objECaster.PostNotification(Entity.ENTITY_EVENT.EFFECT_OCCURE, m_effectData);
				}
				else if(m_eAttackType == AttackType.targetToCaster)
				{
					m_effectData.LookTarget = objETarget;
					m_effectData.SetProjectile(objETarget, nAmount, false);
					objECaster.PostNotification(Entity.ENTITY_EVENT.EFFECT_OCCURE, m_effectData);
				}
				else if(m_eAttackType == AttackType.casterToPoint)
				{
					m_effectData.SetProjectile(objTarget.Position, nAmount);
					objECaster.PostNotification(Entity.ENTITY_EVENT.EFFECT_OCCURE, m_effectData);
				}
			}break;
			// casterToTarget draws a line to the target entity, while casterToPoint reuses the
			// point-projectile setup. Like projectiles, it skips the final target notification.
			case EffectType.effectLine:
			{
				if(m_eAttackType == AttackType.casterToTarget)
				{
					m_effectData.LookTarget = objETarget;
					m_effectData.SetLine(objETarget, nAmount);
					objECaster.PostNotification(Entity.ENTITY_EVENT.EFFECT_OCCURE, m_effectData);
				}
				else if(m_eAttackType == AttackType.casterToPoint)
				{
					m_effectData.SetProjectile(objTarget.Position, nAmount);
					objECaster.PostNotification(Entity.ENTITY_EVENT.EFFECT_OCCURE, m_effectData);
				}
			}break;
			// Applies nothing itself; only the final notification to the target runs for this
			// effect.
			case EffectType.effectNormal:
			{
				
			
			}break;
			// Here m_lAttackMod selects a caster slot by skill code. Only a slot in the TOGGLE
			// state is ended; it is moved to COOL_TIME with its current data's cooldown and its
			// toggle flag is cleared.
			case EffectType.toggleCancel:
			{
				ActiveSkillSlot slot = objECaster.GetActiveSkillSlot(m_lAttackMod);
				if (slot != null)
				{
					if (slot.eState == ActiveSkillSlot.SKILL_SLOT_STATE.TOGGLE)
					{
						slot.SetState(ActiveSkillSlot.SKILL_SLOT_STATE.COOL_TIME, slot.GetCurrentSkillData().nCoolTime);
						slot.m_toggleState = false;
					}
				}
			}
			break;
			// Replaces the target's attack slot with a new one built from the skill code in
			// m_lAttackMod. A code of zero leaves the slot unchanged.
			case EffectType.switchAttack:
			{
				if (m_lAttackMod != 0)
					objETarget.m_AttackSkillSlot = new ActiveSkillSlot(m_lAttackMod, objETarget);
			}break;
			// Passes the raw modifier and amount into the CHANGE_UNIT state data of the target.
			case EffectType.changeUnit:
			{
				if(objETarget == null)	break;
				objETarget.ChangeState(Entity.STATE.CHANGE_UNIT, new State_CHANGE_UNIT.StateData(m_lAttackMod, m_nAmount));
			}break;
			// Queued as DO_NOT_CALCULATE, so the set amounts are used as they stand. The shown
			// number is one more than current HP, and the applied amount is current HP plus a
			// fixed addition, so it always exceeds current HP. Targets immune to KILL are skipped.
			case EffectType.kill:
			{
				if(objETarget == null)	break;
				
				if(objETarget.CheckImmune(Entity.IMMUNE.KILL))	break;
				
				GameHealDamageManager.GameHealDamageData	CombatLogData = new GameHealDamageManager.GameHealDamageData(GameHealDamageManager.Type.DO_NOT_CALCULATE, nResultAmount, objETarget.nObjID, objECaster.nObjID, this, false, true, true, 0);
				CombatLogData.SetResultAmountView((int)objETarget.nCurHP + 1);
				CombatLogData.SetResultAmount((int)(objETarget.nCurHP + 40000));
				GameWorld.Get().AddGameDamage(CombatLogData);
			}break;
			// listParam[0] must be the SkillInfo to exclude. Every caster slot whose code differs
			// from it has its cooldown reduced by the adjusted amount.
			case EffectType.reduceCDButTheSkill:
			{
				SkillInfo exceptSkill = (SkillInfo) listParam[0];
				int cnt = objECaster.GetActiveSkillCnt();
				
				for (int i = 0; i < cnt; ++i )
				{
					ActiveSkillSlot slot = objECaster.GetActiveSkillSlot(i);
					if (slot.m_lCode != exceptSkill.lCode)
					{
						slot.ReduceSkillCoolTime(nAmount);
					}
				}
			}break;
			// toCaster reduces the caster's cooldowns; any other attack type needs a target
			// entity.
			case EffectType.reduceCooldown:
			{
				Entity objECoolTimeApplied;
				
				if(m_eAttackType == AttackType.toCaster)
				{
					objECoolTimeApplied = objECaster;
				}
				else
				{
					if(objETarget == null) break;
					
					objECoolTimeApplied = objETarget;
				}
				
				// A modifier of zero means all slots. Otherwise m_lAttackMod names one skill code,
				// and a missing slot is ignored.
				if(m_lAttackMod == 0)
				{
					// The loop count and the slots both come from objECoolTimeApplied.
					int nSkillCnt = objECoolTimeApplied.GetActiveSkillCnt();
					
					for(int i = 0; i < nSkillCnt; i++)
					{
						ActiveSkillSlot skillSlot = objECoolTimeApplied.GetActiveSkillSlot(i);
						
						skillSlot.ReduceSkillCoolTime(nAmount);
					}
				}
				else
				{
					long skillToBeReduced = m_lAttackMod;
					ActiveSkillSlot skillSlot = objECoolTimeApplied.GetActiveSkillSlot(skillToBeReduced);
					if (skillSlot != null)
					{
						skillSlot.ReduceSkillCoolTime(nAmount);
					}
				}
			}break;
			// Damage is the ratio of the target's max HP taken by GetMultipleRatio with the
			// adjusted amount.
			case EffectType.damageMaxHPPercent:
			{
				if(objETarget == null)	break;
				
				int nMaxHealthPoint = (int) objETarget.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint);
				nResultAmount = GameWorldUtil.GetMultipleRatio(nMaxHealthPoint, nAmount);
				
				// Defence is calculated only for skills whose action type is command. The same
				// rule holds in the next two branches.
				bool	bCalculateDefence = false;
				if(m_SkillInfo.eActionType == SkillInfo.Type.command)
				{
					bCalculateDefence = true;
				}
				
				GameHealDamageManager.GameHealDamageData	CombatLogData = new GameHealDamageManager.GameHealDamageData(GameHealDamageManager.Type.DAMAGE, nResultAmount, objETarget.nObjID, objECaster.nObjID, this, false, bCalculateDefence, false, lMod);
				
				GameWorld.Get().AddGameDamage(CombatLogData);
			}break;
			case EffectType.damageCurHPPercent:
			{
				if(objETarget == null)	break;
				
				// Same as the max-HP branch, but based on the target's current HP at the moment of
				// the call.
				int nCurrentHP = (int) objETarget.nCurHP;
				nResultAmount = GameWorldUtil.GetMultipleRatio(nCurrentHP, nAmount);
				
				bool	bCalculateDefence = false;
				if(m_SkillInfo.eActionType == SkillInfo.Type.command)
				{
					bCalculateDefence = true;
				}
				
				GameHealDamageManager.GameHealDamageData	CombatLogData = new GameHealDamageManager.GameHealDamageData(GameHealDamageManager.Type.DAMAGE, nResultAmount, objETarget.nObjID, objECaster.nObjID, this, false, bCalculateDefence, false, lMod);
				
				GameWorld.Get().AddGameDamage(CombatLogData);
			}break;
			case EffectType.damageCasterMaxHPPercent:
			{
				if(objETarget == null)	break;
				
				// Damage is based on the caster's max HP but is dealt to the target.
				int nMaxHealthPoint = (int) objECaster.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint);
				nResultAmount = GameWorldUtil.GetMultipleRatio(nMaxHealthPoint, nAmount);
				
				bool	bCalculateDefence = false;
				if(m_SkillInfo.eActionType == SkillInfo.Type.command)
				{
					bCalculateDefence = true;
				}
				
				GameHealDamageManager.GameHealDamageData	CombatLogData = new GameHealDamageManager.GameHealDamageData(GameHealDamageManager.Type.DAMAGE, nResultAmount, objETarget.nObjID, objECaster.nObjID, this, false, bCalculateDefence, false, lMod);
				
				GameWorld.Get().AddGameDamage(CombatLogData);
			}break;
			// The damage is GetMultipleRatio of a base value and the adjusted amount. The base is
			// the caster's attack for drain, the target's current HP or the target's max HP for
			// the other two. The adjusted modifier is used as the drain ratio.
			case EffectType.drain:
			case EffectType.drainTargetMaxHPPercent:
			case EffectType.drainTargetCurHPPercent:
			{
				int nResultAdditionalAmount = nAmount;
				int nPercentBaseAmount = 0;
				
				bool bCalculateDefence = false;
				// Only plain drain calculates defence. The percent-of-HP variants pass false.
				if(m_eEffectType == EffectType.drain)
				{
					bCalculateDefence = true;
					nPercentBaseAmount = (int) objECaster.GetParameterDataWithBuff(EntityParameter.NAME.Attack);
				}
				else if(m_eEffectType == EffectType.drainTargetCurHPPercent)
				{
					bCalculateDefence= false;
					nPercentBaseAmount = (int) objETarget.nCurHP;
				}
				else if(m_eEffectType == EffectType.drainTargetMaxHPPercent)
				{
					bCalculateDefence= false;
					nPercentBaseAmount = (int) objETarget.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint);
				}
				
				// An amount of zero or less leaves the damage at zero.
				if(nResultAdditionalAmount > 0)
				{
					nResultAmount += GameWorldUtil.GetMultipleRatio(nPercentBaseAmount, nResultAdditionalAmount);
				}
				
				bool	bCritical = false;
				if(m_SkillInfo.eActionType == SkillInfo.Type.command)
				{
					bCritical = true;
				}
				
				// In this branch the command flag feeds the constructor's critical argument, while
				// the defence flag fills two other arguments.
				GameHealDamageManager.GameHealDamageData	CombatLogData = new GameHealDamageManager.GameHealDamageData(GameHealDamageManager.Type.DAMAGE, nResultAmount, objETarget.nObjID, objECaster.nObjID, this, bCalculateDefence, bCritical, bCalculateDefence);
				
				if(objECaster != null)
				{
					long	lDrainAmount = 0;
					// The heal is taken from the record's result amount right after construction,
					// so the feature increases applied below do not raise the healed amount.
					lDrainAmount = GameWorldUtil.GetMultipleRatio(CombatLogData.GetResultAmount(), lMod);
					
					GameHealDamageManager.GameHealDamageData	HealData = new GameHealDamageManager.GameHealDamageData(GameHealDamageManager.Type.HEAL, (int) lDrainAmount, objECaster.nObjID, objECaster.nObjID, this, false, bCritical, bCalculateDefence);
					
					GameWorld.Get().AddGameHeal(HealData);
				}
				
				// Each passing feature rewrites both the applied and the shown amount with the
				// increased value, so features stack in list order.
				for (int i = 0; i < m_nFeatureCode.Count; i++)
				{
					if(m_nFeatureCode[i] == 0)
						continue;
					
					if (SkillFeature.CheckFeatureCondition(m_nFeatureCode[i], objCaster, objTarget, objCriterion, listParam))
					{
						int nValue = CombatLogData.GetResultAmount();
						SkillFeature.ApplySkillFeature(ref nValue, m_nFeatureCode[i], SkillFeature.Type.increaseDamage, SkillFeature.Param0.none);
						CombatLogData.SetResultAmount(nValue);
						CombatLogData.SetResultAmountView(nValue);
					}
				}
				
				GameWorld.Get().AddGameDamage(CombatLogData);
			}break;
			// Damage is GetMultipleRatio of the attacker's attack and the modifier (when the
			// modifier is positive) plus the flat amount (when the amount is positive). Example:
			// if GetMultipleRatio gives 50 and the amount is 20, the damage is 70.
			// damageInitialCaster uses the skill's original caster as the attacker.
			case EffectType.damage:
			case EffectType.reflectDamage:
			case EffectType.damageInitialCaster:
			case EffectType.saveDamage:
			{
				Entity objECasterUsedForAtk = objECaster;
				
				if(m_eEffectType == EffectType.damageInitialCaster)
				{
					objECasterUsedForAtk = m_SkillInfo.objCaster as Entity;
				}
				
				int nResultAdditionalAmount = (int) lMod;
				int nCasterAttack = (int) objECasterUsedForAtk.GetParameterDataWithBuff(EntityParameter.NAME.Attack);
				
				// listParam[2] must be the incoming damage record; its shown amount replaces the
				// attacker's attack as the ratio base.
				if(m_eEffectType == EffectType.reflectDamage)
				{
					GameHealDamageManager.GameHealDamageData	savedAttack = listParam[2] as GameHealDamageManager.GameHealDamageData;
					nCasterAttack = savedAttack.GetResultViewAmount();
				}
				
				if(nResultAdditionalAmount > 0)
				{
					nResultAmount += GameWorldUtil.GetMultipleRatio(nCasterAttack, nResultAdditionalAmount);
				}
				
				if(nAmount > 0)
				{
					nResultAmount += nAmount;
				}
				
				bool	bCritical = false;
				if(m_SkillInfo.eActionType == SkillInfo.Type.command)
				{
					bCritical = true;
				}
				
				GameHealDamageManager.GameHealDamageData	CombatLogData = null;
				// Normal attacks build a DAMAGE record that the manager calculates. savedDamage
				// builds a DO_NOT_CALCULATE record whose values are overwritten from the saved
				// record below.
				if(m_eAttackType != AttackType.savedDamage) // Special Attack
				{
					CombatLogData = new GameHealDamageManager.GameHealDamageData(GameHealDamageManager.Type.DAMAGE, nResultAmount, objETarget.nObjID, objECasterUsedForAtk.nObjID, this, true, bCritical, true);
					
					if(objECasterUsedForAtk != null)
					{
						long lDrainAmount = 0;
						
						// Life steal applies only to command skills, and only when the passive
						// reports a positive amount. It heals the attacker itself.
						if(bCritical == true && objECasterUsedForAtk.GetPassiveData(out lDrainAmount, SkillPassive.PassiveType.passiveAction, SkillPassive.ActionType.lifeSteal, objETarget, CombatLogData) == true && lDrainAmount > 0)
						{
							GameHealDamageManager.GameHealDamageData	HealData = new GameHealDamageManager.GameHealDamageData(GameHealDamageManager.Type.HEAL, (int) lDrainAmount, objECasterUsedForAtk.nObjID, objECasterUsedForAtk.nObjID, this, false, bCritical, false);
							
							GameWorld.Get().AddGameHeal(HealData);
						}
					}
				}
				else
				{
					CombatLogData = new GameHealDamageManager.GameHealDamageData(GameHealDamageManager.Type.DO_NOT_CALCULATE, nResultAmount, objETarget.nObjID, objECaster.nObjID, this, true, bCritical, true);
				}
				
				// saveDamage stores the record on the caster under this skill's code and still
				// queues it below. savedDamage reads a record keyed by the adjusted modifier and
				// copies its amount, shown amount and critical damage.
				if(m_eEffectType == EffectType.saveDamage)
				{
					if(objCaster != null)
					{
						Entity objECaster2 = objCaster as Entity;
						
						objECaster2.AddSaveDamage(lCode, CombatLogData);
					}
				}
				else if(m_eAttackType == AttackType.savedDamage) // Special Attack
				{
					if(objCaster != null)
					{
						Entity objECaster2 = objCaster as Entity;
						
						GameHealDamageManager.GameHealDamageData savedAttack = objECaster2.GetSaveDamage(lMod);
						
						CombatLogData.SetResultAmount(savedAttack.GetResultAmount());
						CombatLogData.SetResultAmountView(savedAttack.GetResultViewAmount());
						CombatLogData.SetCriticalDamage(savedAttack.GetCriticalDamage());
					}
				}
				
				// Same feature pass as in drain; here it runs after saved values were copied, so
				// the features increase the copied amount.
				for (int i = 0; i < m_nFeatureCode.Count; i++)
				{
					if(m_nFeatureCode[i] == 0)
						continue;
					
					if (SkillFeature.CheckFeatureCondition(m_nFeatureCode[i], objCaster, objTarget, objCriterion, listParam))
					{
						int nValue = CombatLogData.GetResultAmount();
						SkillFeature.ApplySkillFeature(ref nValue, m_nFeatureCode[i], SkillFeature.Type.increaseDamage, SkillFeature.Param0.none);
						CombatLogData.SetResultAmount(nValue);
						CombatLogData.SetResultAmountView(nValue);
					}
				}
				
				GameWorld.Get().AddGameDamage(CombatLogData);
			}break;
			// Heal total uses the same formula as damage: ratio of the healer's attack by the
			// modifier, plus the flat amount. The healer is the original skill caster for
			// healInitialCaster, and both healer and target must be entities.
			case EffectType.heal:
			case EffectType.healInitialCaster:
			{
				Entity objECasterUsedForAtk = objECaster;
				
				if(m_eEffectType == EffectType.healInitialCaster)
				{
					objECasterUsedForAtk = m_SkillInfo.objCaster as Entity;
				}
				
				if(objECasterUsedForAtk == null || objETarget == null) 
					break;
				
				int nResultAdditionalAmount = (int) lMod;
				int nCasterAttack = (int) objECasterUsedForAtk.GetParameterDataWithBuff(EntityParameter.NAME.Attack);
				
				if(nResultAdditionalAmount > 0)
					nResultAmount += GameWorldUtil.GetMultipleRatio(nCasterAttack, nResultAdditionalAmount);
				
				if(nAmount > 0)
					nResultAmount += nAmount;
				
				bool	bCritical = false;
				if(m_SkillInfo.eActionType == SkillInfo.Type.command)
				{
					bCritical = true;
				}
				
				GameHealDamageManager.GameHealDamageData	HealData = new GameHealDamageManager.GameHealDamageData(GameHealDamageManager.Type.HEAL, nResultAmount, objETarget.nObjID, objECasterUsedForAtk.nObjID, this, true, bCritical, true);
				
				GameWorld.Get().AddGameHeal(HealData);
			}break;
			// The heal is a ratio of the caster's max HP but is given to the target. The adjusted
			// modifier goes into the record as its last argument.
			case EffectType.healMaxHPPercent:
			{
				if(objECaster == null)	break;
				
				int nMaxHealthPoint = (int) objECaster.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint);
				nResultAmount = GameWorldUtil.GetMultipleRatio(nMaxHealthPoint, nAmount);
				
				bool	bCritical = false;
				if(m_SkillInfo.eActionType == SkillInfo.Type.command)
				{
					bCritical = true;
				}
				
				GameHealDamageManager.GameHealDamageData	HealData = new GameHealDamageManager.GameHealDamageData(GameHealDamageManager.Type.HEAL, nResultAmount, objETarget.nObjID, objECaster.nObjID, this, false, bCritical, false, lMod);
				
				GameWorld.Get().AddGameHeal(HealData);
			}break;
			// Warps the caster to the raw target position, timed by the skill data's delay and
			// action times.
			case EffectType.warp:
			{
				if (objECaster == null)
					break;
				objECaster.SKillWarp(objTarget.Position, m_SkillInfo.dataSkillInfo.delayTime, m_SkillInfo.dataSkillInfo.actionTime);
			}break;
			// Towers and targets immune to knockback or mez are not pushed.
			case EffectType.push:
			{
				if (objECaster == null || objETarget == null || objETarget.eEntityType == ENTITY_TYPE.STRUCTURE_TOWER)
					break;
				
				if(objETarget.CheckImmune(Entity.IMMUNE.KNOCKBACK) || objETarget.CheckImmune(Entity.IMMUNE.MEZ))	break;
				
				// Example: caster at (0,0), target at (3,4), raw amount 5. The direction
				// normalizes to (0.6,0.8), the offset becomes (3,4), and the destination is (6,8).
				GameWorldPosition pushed = ((objETarget.Position - objCaster.Position).normalized) * m_nAmount;
				Debug.Log("form =" + objCaster.Position.vec3Position + ", target = " + objETarget.Position.vec3Position + " pushed = " + pushed.vec3Position + " pushDest = " + (objETarget.Position + pushed).vec3Position);
				objETarget.Pushed(objCaster.Position, objETarget.Position + pushed, (int)m_lAttackMod);
			}break;
			case EffectType.backMove:
			{
				if (objECaster == null)
					break;
				
				objECaster.SkillBackMove(objTarget.Position, (int)m_lAttackMod);
			}break;
			// centerOfArea and frontCaster move the target. The lookTarget variants and none move
			// the caster. Any other attack type does nothing, and every move passes the raw
			// modifier as an int.
			case EffectType.move:
			{
				if(m_eAttackType == AttackType.centerOfArea)
				{
					if(objCriterion == null || objETarget == null) break;
					
					objETarget.SkillMoveFixed(objCriterion.Position, (int)m_lAttackMod);
				}
				else if(m_eAttackType == AttackType.frontCaster)
				{
					if(objETarget == null || objECaster == null) break;
					
					objETarget.SkillMove(objECaster.GetFrontPosition(), (int)m_lAttackMod);
				}
				else if(m_eAttackType == AttackType.lookTargetBehind)
				{
					if(objETarget == null || objECaster == null) break;
					objECaster.SkillMove(objETarget.GetBehindPosition(), (int)m_lAttackMod, objETarget);					
				}
				else if(m_eAttackType == AttackType.lookTargetFront)
				{
					if(objETarget == null || objECaster == null) break;
					objECaster.SkillMove(objETarget.GetFrontPosition(), (int)m_lAttackMod, objETarget);
				}
				else if (m_eAttackType == AttackType.lookTarget)
				{
					if (objETarget == null || objECaster == null) break;

					objECaster.SkillMoveFixed(objETarget.GetStraightLinePosition(objECaster), (int)m_lAttackMod, objETarget);
				}
				else if (m_eAttackType == AttackType.none)
				{
					if (objECaster == null) break;

					if (objETarget != null)
					{
						objECaster.SkillMove(objETarget.GetStraightLinePosition(objECaster), (int)m_lAttackMod);
					}
					else
					{
						objECaster.SkillMove(objTarget.Position, (int)m_lAttackMod);
					}
				}
			}break;
			// Dispels by the raw amount on the target's continuous-skill component, if it has one.
			case EffectType.dispelBuff://Only positive skill dispell
			{
				ContinuousSkillComponent contSkillComponent = objTarget.GetComponent(GameWorldObject.COMPONENT.SKILL_CONTINUOUSE) as ContinuousSkillComponent;
				
				if(contSkillComponent != null)
				{
					contSkillComponent.DispellContSkills(m_nAmount);
				}
			}break;
			case EffectType.savePoint:
			{
				if(objECaster == null) break;
				
				// Passes the adjusted amount to the caster's SavePosition.
				objECaster.SavePosition(nAmount);
			
			}break;
			// Runs only for the local player's units or when the AI flag is set, and only for
			// self-targeted, non-replay calls. It creates m_nAmount summons with code m_lAttackMod
			// at positions computed for that count.
			case EffectType.summonUnit:
			{
				if (GlobalUserData.Get().dAI || objECaster.GetPlayerType() == GameWorld.Get().eUserPlayerType)
				{
					if(objCaster == objTarget && !GameWorld.Get().m_bReplay)
					{
						GameWorldPosition[] posSummon;
						posSummon = GameWorldUtil.GetUnitCreatePosition(objTarget.Position, m_nAmount, objTarget.ePlayerType);
				
						for (int i = 0; i < m_nAmount; i++)
						{
							GameWorld.Get().CreateSummonedCreatureCommand(posSummon[i], m_lAttackMod, objCaster.nObjID, objCaster.ePlayerType);	
							if(eActiveEffect != EFFECT_TYPE.MAX && null != objETarget)
							{
								// Overwritten for each summon, so the effect data keeps the last
								// summon's position.
								m_effectData.SetPosition(posSummon[i]);
							}
						}
					}
				}
			}break;
			// Triggers the skill coded in m_lAttackMod through this skill's slot, aimed at the raw
			// target.
			case EffectType.triggerSkill:
			{
				m_SkillInfo.SkillSlot.TriggerSkill(m_lAttackMod, objTarget);
			}break;
			// Removes the continuous skill coded in m_lAttackMod. These effects bypass the
			// continuous-parent queue, and a missing entity ends Execute without the final
			// notification.
			case EffectType.removeCasterContSkill:
			{
				if(objECaster == null) return;
					
				ContinuousSkillComponent casterContSkill = objECaster.GetComponent(GameWorldObject.COMPONENT.SKILL_CONTINUOUSE) as ContinuousSkillComponent;
				if(casterContSkill != null)
				{
					casterContSkill.RemoveContinuousSkill(m_lAttackMod);
				}
			}break;
			case EffectType.removeTargetContSkill:
			{
				if(objETarget == null) return;
					
				ContinuousSkillComponent targetContSkill = objETarget.GetComponent(GameWorldObject.COMPONENT.SKILL_CONTINUOUSE) as ContinuousSkillComponent;
				if(targetContSkill != null)
				{
					targetContSkill.RemoveContinuousSkill(m_lAttackMod);
				}
			}break;
			// mezMove dispels movement mez. mez dispels up to the raw amount of mez-type buffs.
			// Other attack types do nothing.
			case EffectType.dispelDebuff:
			{
				ContinuousSkillComponent targetContSkill = objTarget.GetComponent(GameWorldObject.COMPONENT.SKILL_CONTINUOUSE) as ContinuousSkillComponent;
				
				if(targetContSkill != null)
				{
					switch(m_eAttackType)
					{
						case AttackType.mezMove:
						{
							targetContSkill.DispellMezMove();
						}break;
						case AttackType.mez:
						{
							targetContSkill.Dispellbuff(m_nAmount, SkillPassive.PassiveType.mez);
						}break;
					}
						
				}
			}break;
			// Passes the raw amount and modifier to the target's stackSpend. A null target entity
			// ends Execute early.
			case EffectType.stackSpend:
			{
				if(objETarget == null)	return;
				ContinuousSkillComponent targetContSkill = objTarget.GetComponent(GameWorldObject.COMPONENT.SKILL_CONTINUOUSE) as ContinuousSkillComponent;
				if(targetContSkill != null)
				{
					targetContSkill.stackSpend(m_nAmount, m_lAttackMod);
				}
			}break;
			// Deck buffs go to the target's player with the adjusted amount and modifier.
			// costUnitType applies only for the magic attack type.
			case EffectType.costUnit:
			{
				GameWorld.Get().GetGameManager().ApplyDeckBuff ( objTarget.GetPlayerType(), GameManager.DECK_BUFF_TYPE.UNIT_COST, nAmount, (int)lMod);
			}break;
			case EffectType.costUnitType:
			{
				if (m_eAttackType == AttackType.magic)
					GameWorld.Get().GetGameManager().ApplyDeckBuff(objTarget.GetPlayerType(), GameManager.DECK_BUFF_TYPE.UNIT_COST_MAGIC_TYPE, nAmount, (int)lMod);
			}break;
			case EffectType.manaRegenPercent:
			{
				GameWorld.Get().GetGameManager().ApplyDeckBuff(objTarget.GetPlayerType(), GameManager.DECK_BUFF_TYPE.MANA_REGEN_TIME, nAmount, (int)lMod);
			}break;
			// Adds the adjusted amount as mana to the target's player. In PVP mode it also posts a
			// world mana event.
			case EffectType.gainMana:
				GameWorld.Get().GetGameManager().GetInGamePlayerManager(objETarget.GetPlayerType()).AddMana(nAmount);
				if (GameWorld.Get().m_eGameMode == SSGGameMode.GamePVP)
				{
					GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.MANA_PLUS_OCCURE, objETarget, nAmount);
				}
				break;
		}

		// Every branch that ends with break notifies the target of the effect, looking at the
		// caster. Projectile and line effects skip this because they already notified the caster,
		// and branches that return skip it too.
		if(m_eEffectType != EffectType.effectProjectile && m_eEffectType != EffectType.effectLine && objETarget != null)
		{
			m_effectData.LookTarget = objECaster;
			objETarget.PostNotification(Entity.ENTITY_EVENT.EFFECT_OCCURE, m_effectData);
		}
	}

	/// <summary>
	/// Looks up the row by code and handles only the three deck-buff effects with the row's raw
	/// amount and modifier. Missing codes and other effect types do nothing, and no passives or
	/// stack count apply.
	/// </summary>
	public static void ExecuteSystemBuff(SSGPlayerType ePlayerType, long lSkillCode)
	{
		skillActiveInfo skillActiveData;
		bool ret = TableManager.Get().m_SkillActiveInfoTable.GetData(lSkillCode, out skillActiveData);

		if (ret)
		{
			EffectType effectType = (EffectType)UnityUtil.GetEnumTypeIndexByString<EffectType>(skillActiveData.effectType);
			AttackType attackType = (AttackType)UnityUtil.GetEnumTypeIndexByString<AttackType>(skillActiveData.atkType);

			switch (effectType)
			{
				case EffectType.costUnit:
					GameWorld.Get().GetGameManager().ApplyDeckBuff(ePlayerType, GameManager.DECK_BUFF_TYPE.UNIT_COST, skillActiveData.amount, (int)(skillActiveData.atkMod));
					break;
				case EffectType.costUnitType:
					if (attackType == AttackType.magic)
					{
						GameWorld.Get().GetGameManager().ApplyDeckBuff(ePlayerType, GameManager.DECK_BUFF_TYPE.UNIT_COST_MAGIC_TYPE, skillActiveData.amount, (int)(skillActiveData.atkMod));
					}
					break;
				case EffectType.manaRegenPercent:
					GameWorld.Get().GetGameManager().ApplyDeckBuff(ePlayerType, GameManager.DECK_BUFF_TYPE.MANA_REGEN_TIME, skillActiveData.amount, (int)(skillActiveData.atkMod));
					break;
			}
		}
	}
}

/*
 * Computes heal and damage amounts between world entities and delivers them after a delay. Each
 * GameHealDamageData looks up its source and target by ID through GameWorld when it is constructed
 * and, for DAMAGE or HEAL, runs its correction chain at once: type defence, attacker and target
 * passive bonuses, a critical roll, skill feature adjustments, a cap and, for damage, the target's
 * barrier. The outer manager queues finished entries in separate heal and damage lists, stamping
 * each with an ID from one shared counter. Process must be called each tick with the elapsed time;
 * it counts delays down and hands due entries to the target's OnHeal or OnDamage, with heals
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameHealDamageManager
{
    /// <summary>
    /// Resets the ID counter and both queues, so IDs start from 0 for a new manager.
    /// </summary>
    public GameHealDamageManager()
    {
        m_nGenID = 0;
        m_listGameDamage.Clear();
        m_listGameHeal.Clear(); 

   }
    /// <summary>
    /// Chooses which calculation the data constructor runs; DO_NOT_CALCULATE runs neither, so the
    /// amount passed in is kept as both the result and the view amount.
    /// </summary>
    public enum Type
    {
        DAMAGE = 0,
        HEAL = 1,
        DO_NOT_CALCULATE = 2,
    };

	/// <summary>
	/// One pending heal or damage event. Its amount is final once the constructor returns; later
	/// changes go through the setters.
	/// </summary>
	public class GameHealDamageData
	{
        public enum RATE_TYPE { DAMAGE, HEAL, MANA_PLUS };
        private int m_nAmount;
        /// <summary>
        /// Amount for display. In damage it is taken before the barrier absorbs anything, so it can
        /// be larger than m_nAmount.
        /// </summary>
        private int m_nViewdamage;
        public int m_nID = 0;
        public int m_nDelayTime;

        public readonly int m_nTargetID;
        public readonly int m_nSrcObjID;

        public readonly SkillActive m_AttackSkillInfo;
        public readonly bool m_bCriticalCheck;
        public readonly bool m_bNormalAttack;
        public readonly bool m_bInCommingEffect;

        public bool m_bCriticalDamage;

		/// <summary>
		/// Leaves the readonly fields at their defaults, so m_AttackSkillInfo is null and no
		/// calculation runs.
		/// </summary>
		public GameHealDamageData()
		{
		} 

        public GameHealDamageData(Type eType,
                                  int nAmount,
                                  int nTargetObjID,
                                  int nSrcObjID,
                                  SkillActive attackSkillData,
                                  bool bCheckCritical,
                                  bool bNormalAttack,
                                  bool bInCommingEffect,
                                  long nMaxResult = 0)
        {
            // m_nID stays 0 until AddGameDamage or AddGameHeal assigns one from the manager's
            // counter.
            m_nID = 0;
            m_nAmount = nAmount;
            m_nViewdamage = nAmount;
            m_nTargetID = nTargetObjID;
            m_nSrcObjID = nSrcObjID;

            m_AttackSkillInfo = attackSkillData;
            m_bCriticalCheck = bCheckCritical;
            m_bCriticalDamage = false;
            m_bNormalAttack = bNormalAttack;

            m_nDelayTime = 0;            
            m_bInCommingEffect = bInCommingEffect;

            // Must be set before the calculation below because both CalculateDamage and
            // CalculateHeal use m_nMaxResult as the cap; CalculateDamage may also replace it from
            // skill features.
            m_nMaxResult = nMaxResult;

            // The calculations look up both entities in GameWorld now, so the source and target
            // must exist when the data is constructed, not only when it is delivered.
            if(eType == Type.DAMAGE)
            {
                CalculateDamage();
            }
            else if(eType == Type.HEAL)
            {
                CalculateHeal();
            }
		}
        /// <summary>
        /// Upper bound on the result; 0 or less means no cap.
        /// </summary>
        public long m_nMaxResult { get; private set; }

        /// <summary>
        /// Process lowers this value by the elapsed time each call and delivers the entry once it
        /// reaches 0 or below.
        /// </summary>
        public void SetDelay(int nDelay)
        {
            m_nDelayTime = nDelay;
        }


        public int GetResultAmount()
        {
            return m_nAmount;
        }

        public int GetResultViewAmount()
        {
            return m_nViewdamage;
        }

        /// <summary>
        /// Changes only the applied amount; the view amount has its own setter and is not updated
        /// here.
        /// </summary>
        public void SetResultAmount(int dmg)
        {
            m_nAmount = dmg;
        }

        public void SetResultAmountView(int dmg)
        {
            m_nViewdamage = dmg;
        }

        public bool GetCriticalDamage()
        {
            return m_bCriticalDamage;
        }

        public void SetCriticalDamage(bool value)
        {
            m_bCriticalDamage = value;
        }


        void CalculateDamage()
        {
            // The attacker may be null (a departed source); the branches below guard the
            // attacker-dependent corrections with null checks.
            Entity AttackEr = GameWorld.Get().GetGameWorldObjectByID(m_nSrcObjID) as Entity;
            Entity AttackTarget = GameWorld.Get().GetGameWorldObjectByID(m_nTargetID) as Entity;

            // 고정값이 아닐때만 최후의 데미지에서 보정 등을 계산함.
            SkillActive.AttackType eAttack = m_AttackSkillInfo.m_eAttackType;
            // Only these four attack types get defence, passive and critical corrections; any
            // other type skips straight to the feature cap and barrier with the raw amount.
            if(eAttack == SkillActive.AttackType.normal ||
               eAttack == SkillActive.AttackType.piercing ||
               eAttack == SkillActive.AttackType.magical ||

               eAttack == SkillActive.AttackType.pure)
            {
                // pure damage ignores defence but still receives passive and critical corrections.
                if (eAttack != SkillActive.AttackType.pure)
                    OnDamageDefenceCorrection(ref m_nAmount, AttackTarget.GetDefenceDataIndex(eAttack), AttackTarget);

                if (AttackEr != null)
                {
                    OnDamageEffectCorrection(ref m_nAmount, AttackEr, AttackTarget);
                    // Critical runs after the passive corrections, so its multiplier applies to
                    // the already-corrected amount.
                    if (m_bCriticalCheck)
                    {
                        m_bCriticalDamage = OnDamageCriticalCorrection(ref m_nAmount, AttackEr, AttackTarget);
                    }
                }
            }

            // 직접 보정처리 기능
            if (m_AttackSkillInfo != null)
            {
                // Each nonzero feature code whose condition holds sets the cap to the attacker's
                // Attack scaled by the feature's maxDamage ratio; when several match, the last one
                // replaces the earlier caps.
                for (int i = 0; i < m_AttackSkillInfo.m_nFeatureCode.Count; ++i)
                {
                    if (m_AttackSkillInfo.m_nFeatureCode[i] == 0)
                        continue;

                    // 조건 만족 검사.
                    if (SkillFeature.CheckFeatureCondition(m_AttackSkillInfo.m_nFeatureCode[i],
                                                            AttackEr,
                                                            AttackTarget,
                                                            AttackEr, null))
                    {
                        int nRatio = 0;
                        SkillFeature.ApplySkillFeature(ref nRatio, m_AttackSkillInfo.m_nFeatureCode[i], SkillFeature.Type.maxDamage, SkillFeature.Param0.none);
                        int nAtk = (int)AttackEr.GetParameterDataWithBuff(EntityParameter.NAME.Attack);
                        m_nMaxResult = GameWorldUtil.GetMultipleRatio(nAtk, nRatio);
                    }
                }
            }

            // Example: a 5000 hit with a cap of 3000 becomes 3000; a cap of 0 leaves it at 5000.
            if (m_nMaxResult > 0 && m_nAmount > m_nMaxResult)
            {
                m_nAmount = (int)m_nMaxResult;
            }

            // The view amount is fixed here, before the barrier, so displays show the hit as dealt
            // while m_nAmount below holds what gets through.
            m_nViewdamage = m_nAmount;

            int nResultAmount = m_nAmount;

            // 보호막
            ContinuousSkillComponent shieldComponent = AttackTarget.GetComponent(GameWorldObject.COMPONENT.SKILL_CONTINUOUSE) as ContinuousSkillComponent;
            if (shieldComponent != null)
            {
                // CheckBarrier receives the capped amount and its return value becomes the applied
                // damage.
                nResultAmount = shieldComponent.CheckBarrier(nResultAmount);
                m_nAmount = nResultAmount;
            }
        }


        /// <summary>
        /// Rolls a critical for damage or heal and, on success, enlarges nResultDamage in place.
        /// Returns whether the roll succeeded; heal uses the same path.
        /// </summary>
        bool OnDamageCriticalCorrection(ref int nResultDamage, Entity ettAttacker, Entity ettTarget)
        {
            bool bCritical = false;

            // 크리티컬 확률 보정
            int nChance = 0;
            // 공격자 자제 치명타 보정
            nChance = (int)ettAttacker.GetParameterDataWithBuff(EntityParameter.NAME.CriticalChance);

            // 공격자 자체 일반 공격에 대한 치명타 확률 보정
            long nCriticalChance;
            // Read for every call but added only for normal attacks below.
            ettAttacker.GetPassiveData(out nCriticalChance, SkillPassive.PassiveType.enhance, SkillPassive.ActionType.attackCriticalChance, ettTarget, this);
            int nCriticalChanceAttack = (int)nCriticalChance;

            // 공격자 자체 공격 중일 때, 치명타 확률 보정값
            ettAttacker.GetPassiveData(out nCriticalChance, SkillPassive.PassiveType.enhance, SkillPassive.ActionType.criticalChance, ettTarget, this);
            int nCriticalChanceSkill = (int)nCriticalChance;

            // 타겟이 맞을 때, 치명타 확률 보정값
            ettTarget.GetPassiveData(out nCriticalChance, SkillPassive.PassiveType.enhance, SkillPassive.ActionType.incomingCriticalChance, ettTarget, this);
            int nIncomingCriticalChanceSkill = (int)nCriticalChance;

            // 종합한다.
            nChance = nChance + nIncomingCriticalChanceSkill + nCriticalChanceSkill;

            // 일반 공격이라면.
            if (m_bNormalAttack)
            {
                nChance += nCriticalChanceAttack;
            }

            // 전각 보정.
            if (m_AttackSkillInfo != null)
            {
                for (int i = 0; i < m_AttackSkillInfo.m_nFeatureCode.Count; ++i)
                {
                    if (m_AttackSkillInfo.m_nFeatureCode[i] == 0)
                        continue;

                    // 조건 만족 검사.
                    if (SkillFeature.CheckFeatureCondition(m_AttackSkillInfo.m_nFeatureCode[i],
                                                            ettAttacker,
                                                            ettTarget,
                                                            ettAttacker, null))
                    {
                        // The feature sees the current chance; if it returns 0 the chance is wiped
                        // out entirely, otherwise the returned value is added, so later features
                        // in the list see the updated chance.
                        int nApply = nChance;

                        SkillFeature.ApplySkillFeature(ref nApply, m_AttackSkillInfo.m_nFeatureCode[i], SkillFeature.Type.enhance, SkillFeature.Param0.critical);
                        if (nApply == 0)    // 완전 보정.
                            nChance = 0;
                        else
                            nChance += nApply;
                    }
                }
            }

            // Negative bonuses could push the chance below zero; it is clamped before the roll.
            if (nChance < 0)
                nChance = 0;

            if (GameWorldUtil.Get().GetRandomProbability(nChance))
            {
                int nMod = (int)ettAttacker.GetParameterDataWithBuff(EntityParameter.NAME.CriticalMod);
                // The passive modifier is added only when GetPassiveData returns true, unlike the
                // chance reads above.
                if (ettAttacker.GetPassiveData(out nCriticalChance, SkillPassive.PassiveType.enhance, SkillPassive.ActionType.criticalMod, ettTarget, this))
                    nMod += (int)nCriticalChance;

                if (m_bNormalAttack)
                {
                    if (ettAttacker.GetPassiveData(out nCriticalChance, SkillPassive.PassiveType.enhance, SkillPassive.ActionType.attackCriticalMod, ettTarget, this))
                        nMod += (int)nCriticalChance;
                }
                // The cap applies before feature adjustments, so features below can still raise
                // nMod past 200000 or reset it to 0.
                if (nMod > 200000)
                    nMod = 200000;

                {
                    // 전각 보정.
                    if (m_AttackSkillInfo != null)
                    {
                        for (int i = 0; i < m_AttackSkillInfo.m_nFeatureCode.Count; ++i)
                        {
                            if (m_AttackSkillInfo.m_nFeatureCode[i] == 0)
                                continue;

                            // 조건 만족 검사.
                            if (SkillFeature.CheckFeatureCondition(m_AttackSkillInfo.m_nFeatureCode[i],
                                                                    ettAttacker,
                                                                    ettTarget,
                                                                    ettAttacker, null))
                            {
                                // Unlike the chance loop, nApply starts at 0, so the feature
                                // reports its own modifier rather than a modified total.
                                int nApply = 0;

                                SkillFeature.ApplySkillFeature(ref nApply, m_AttackSkillInfo.m_nFeatureCode[i], SkillFeature.Type.enhance, SkillFeature.Param0.criticalMod);
                                if (nApply == 0)    // 완전 보정.
                                    nMod = 0;
                                else
                                    nMod += nApply;
                            }
                        }
                    }
                }

                // The critical modifier adds a scaled copy of the damage to itself, and the result
                // is then scaled again by the target's incomingCriticalDamage on a base of 100000.
                nResultDamage += GameWorldUtil.GetMultipleRatio(nResultDamage, nMod);
                bCritical = true;

                // 치명타 공격을 당했을 때, 데미지 보정.
                ettTarget.GetPassiveData(out nCriticalChance, SkillPassive.PassiveType.enhance, SkillPassive.ActionType.incomingCriticalDamage, ettTarget, this);
                int nCriticalBonus = 100000;
                nCriticalBonus += (int)nCriticalChance;

                nResultDamage = GameWorldUtil.GetMultipleRatio(nResultDamage, nCriticalBonus);
            }

            return bCritical;
        }

        // 공격자,피격자의 데미지 보정 핵심 부분.
        void OnDamageEffectCorrection(ref int nResultDamage, Entity ettAttacker, Entity ettTarget)
        {
            // When incoming effects are off, no attacker or target passive touches the amount.
            if (!m_bInCommingEffect)
                return;

            long nEffect;

            // 공격자 보정.
            {
                // attack and attackL are summed into one multiplier on a base of 100000, e.g.
                // 20000 and 5000 give 125000.
                ettAttacker.GetPassiveData(out nEffect, SkillPassive.PassiveType.enhance, SkillPassive.ActionType.attack, ettTarget, this);
                int nBonus = 100000;
                nBonus += (int)nEffect;

                // 근접 공격력 상승.
                ettAttacker.GetPassiveData(out nEffect, SkillPassive.PassiveType.enhance, SkillPassive.ActionType.attackL, ettTarget, this);
                nBonus += (int)nEffect;

                // The attacker multipliers are applied one after another, so they compound rather
                // than add.
                nResultDamage = GameWorldUtil.GetMultipleRatio(nResultDamage, nBonus);

                if (m_bNormalAttack)
                {
                    ettAttacker.GetPassiveData(out nEffect, SkillPassive.PassiveType.enhance, SkillPassive.ActionType.attackDamage, ettTarget, this);
                    int nAttackBonus = 100000;
                    nAttackBonus += (int)nEffect;
                    nResultDamage = GameWorldUtil.GetMultipleRatio(nResultDamage, nAttackBonus);
                }

                ettAttacker.GetPassiveData(out nEffect, SkillPassive.PassiveType.enhance, SkillPassive.ActionType.damage, ettTarget, this);
                int nDamageBonus = 100000;
                nDamageBonus += (int)nEffect;
                nResultDamage = GameWorldUtil.GetMultipleRatio(nResultDamage, nDamageBonus);
            }


            // nRatio sums flat additions on a base of 100000, while nTotalRatio chains every
            // reported ratio by multiplication; the two are combined only at the end.
            long nEffectRatio;
            long nRatio = 100000;
            long nTotalRatio = 100000;

            // 피격자 보정. (비율)
            ettTarget.GetPassiveData(out nEffect, out nEffectRatio, SkillPassive.PassiveType.enhance, SkillPassive.ActionType.incomingDamage, ettTarget, this);
            nRatio += nEffect;    // 가산은 보정비율과 다르게 처리.
            nTotalRatio = GameWorldUtil.GetMultipleRatio(nTotalRatio, nEffectRatio);

            // 피격자 보정. (절대값)
            ettTarget.GetPassiveData(out nEffect, SkillPassive.PassiveType.enhance, SkillPassive.ActionType.incomingDamageL, ettTarget, this);
            // A positive flat value raises nRatio; a negative one instead scales nTotalRatio by
            // 100000 plus the value, e.g. -20000 multiplies by 80000.
            if (nEffect > 0)
            {
                nRatio += nEffect;  // 가산은 보정비율과 다르게 처리.
            }
            else if (nEffect < 0)   // 감소.
            {
                nTotalRatio = GameWorldUtil.GetMultipleRatio(nTotalRatio, 100000 + nEffect);
            }   // !! 감소는 일단 음수 값으로 비율을 적용시킴.

            // 피격자 보정. (평타에 의한 피격에 대해)
            if (m_bNormalAttack)
            {
                if (ettTarget.GetPassiveData(out nEffect, out nEffectRatio, SkillPassive.PassiveType.enhance, SkillPassive.ActionType.incomingAttackDamage, ettTarget, this))
                {
                    nRatio += nEffect;    // 가산은 보정비율과 다르게 처리.
                    nTotalRatio = GameWorldUtil.GetMultipleRatio(nTotalRatio, nEffectRatio);
                }
            }
            else
            {
                if (ettTarget.GetPassiveData(out nEffect, out nEffectRatio, SkillPassive.PassiveType.enhance, SkillPassive.ActionType.incomingSkillDamage, ettTarget, this))
                {
                    nRatio += nEffect;    // 가산은 보정비율과 다르게 처리.
                    nTotalRatio = GameWorldUtil.GetMultipleRatio(nTotalRatio, nEffectRatio);
                }
            }

            // Adds the target's passive for the attack type; pure and any other type have no case
            // and get nothing here.
            switch (m_AttackSkillInfo.m_eAttackType)
            {
                case SkillActive.AttackType.normal:
                    {
                        // 피격자 보정. (근접에 대한 피격)
                        ettTarget.GetPassiveData(out nEffect, out nEffectRatio, SkillPassive.PassiveType.enhance, SkillPassive.ActionType.incomingNormalDamage, ettTarget, this);
                        nRatio += nEffect;    // 가산은 보정비율과 다르게 처리.
                        nTotalRatio = GameWorldUtil.GetMultipleRatio(nTotalRatio, nEffectRatio);
                    }
                    break;
                case SkillActive.AttackType.piercing:
                    {
                        // 피격자 보정. (원격에 대한 피격)
                        ettTarget.GetPassiveData(out nEffect, out nEffectRatio, SkillPassive.PassiveType.enhance, SkillPassive.ActionType.incomingPiercingDamage, ettTarget, this);
                        nRatio += nEffect;    // 가산은 보정비율과 다르게 처리.
                        nTotalRatio = GameWorldUtil.GetMultipleRatio(nTotalRatio, nEffectRatio);
                    }
                    break;
                case SkillActive.AttackType.magical:
                    {
                        // 피격자 보정. (원격에 대한 피격)
                        ettTarget.GetPassiveData(out nEffect, out nEffectRatio, SkillPassive.PassiveType.enhance, SkillPassive.ActionType.incomingMagicalDamage, ettTarget, this);
                        nRatio += nEffect;    // 가산은 보정비율과 다르게 처리.
                        nTotalRatio = GameWorldUtil.GetMultipleRatio(nTotalRatio, nEffectRatio);
                    }
                    break;

            }

            // 최종 보정 적용.
            int nFinal = GameWorldUtil.GetMultipleRatio(nRatio, nTotalRatio);

            // 데미지 보정 적용.
            nResultDamage = GameWorldUtil.GetMultipleRatio(nResultDamage, nFinal);


            // Flat additions come after all ratios, so they are not scaled by them.
            if (ettTarget.GetPassiveData(out nEffect, SkillPassive.PassiveType.enhance, SkillPassive.ActionType.incomingAbDamage, ettTarget, this))
            {
                nResultDamage += (int)nEffect;
            }

            if (m_bNormalAttack)
            {
                if (ettTarget.GetPassiveData(out nEffect, SkillPassive.PassiveType.enhance, SkillPassive.ActionType.incomingAttackAbDamage, ettTarget, this))
                {
                    nResultDamage += (int)nEffect;
                }

            }
            // Large reductions can drive the damage negative; it is clamped at 0 so a hit never
            // heals.
            if (nResultDamage < 0)
                nResultDamage = 0;
        }

        /// <summary>
        /// Scales damage first by the fixed ratio of the attack's defence type, then by 100000
        /// minus the ratio GetDivideRatio yields for Defence over 100 plus Defence; Defence 100
        /// passes 100 over 200, Defence 0 passes 0 over 100.
        /// </summary>
        void OnDamageDefenceCorrection(ref int nResultDamage, int nDefenceDataIndex, Entity ettTarget)
        {
            int max = GameWorldUtil.GetDefenceRatioByTypeIndex(nDefenceDataIndex);
            nResultDamage = GameWorldUtil.GetMultipleRatio(nResultDamage, max);

            int nDef = (int)ettTarget.GetParameterDataWithBuff(EntityParameter.NAME.Defence);
            int nDefRatio = GameWorldUtil.GetDivideRatio(nDef, 100+nDef);
            nDefRatio = 100000 - nDefRatio;

            nResultDamage = GameWorldUtil.GetMultipleRatio(nResultDamage, nDefRatio);
        }

        /// <summary>
        /// Reads m_nAmount as its input, so calling it again after construction applies the bonuses
        /// to an already-corrected amount.
        /// </summary>
        public void CalculateHeal()
        {
            Entity AttackEr = GameWorld.Get().GetGameWorldObjectByID(m_nSrcObjID) as Entity;
            Entity AttackTarget = GameWorld.Get().GetGameWorldObjectByID(m_nTargetID) as Entity;

            // A missing healer is only logged; the target's bonus still applies and the
            // attacker-dependent steps are skipped.
            if (AttackEr == null)
            {
                Debug.Log("AttackEr bug");
            }

            int nAmount = m_nAmount;

            if (m_bInCommingEffect && AttackEr != null)
            {
                // 공격자 보정.
                long nEffect;
                AttackEr.GetPassiveData(out nEffect, SkillPassive.PassiveType.enhance, SkillPassive.ActionType.attack, AttackTarget, this);
                int nHealBonus = 100000;
                nHealBonus += (int)nEffect;
                nAmount = GameWorldUtil.GetMultipleRatio(nAmount, nHealBonus);
            }

            // 치유량 보정 - 피격자
            {
                long nEffect;
                // The target must exist here; it is used without a null check.
                AttackTarget.GetPassiveData(out nEffect, SkillPassive.PassiveType.enhance, SkillPassive.ActionType.incomingHeal, AttackTarget, this);
                int nBonus = 100000;
                nBonus += (int)nEffect;
                // A strong negative incomingHeal is clamped to 0, which scales the heal to the 0
                // ratio rather than turning it into damage.
                if (nBonus < 0)
                    nBonus = 0;

                nAmount = GameWorldUtil.GetMultipleRatio(nAmount, nBonus);
            }

            if (m_bCriticalCheck && AttackEr != null)
            {
                // The damage critical routine is reused, so heals also receive the target's
                // incomingCriticalDamage multiplier.
                m_bCriticalDamage = OnDamageCriticalCorrection(ref nAmount, AttackEr, AttackTarget);
            }

            // Heals are capped only by the value given to the constructor; unlike damage, no skill
            // feature changes the cap and no barrier applies.
            if (m_nMaxResult > 0 && nAmount > m_nMaxResult)
            {
                nAmount = (int)m_nMaxResult;
            }
            m_nAmount = nAmount;

            m_nViewdamage = m_nAmount;
        }
    };


	/// <summary>
	/// Heals and damage are queued separately so Process can tell which target handler to call by
	/// which list it is walking.
	/// </summary>
	List<GameHealDamageData>	m_listGameDamage = new List<GameHealDamageData>();
    List<GameHealDamageData> m_listGameHeal = new List<GameHealDamageData>();
    /// <summary>
    /// One counter serves both lists, so IDs do not repeat between heals and damage.
    /// </summary>
    int m_nGenID = 0;

	public void AddGameDamage(GameHealDamageData DamageData)
	{
        DamageData.m_nID = m_nGenID++;
		m_listGameDamage.Add(DamageData);
	}

    public void AddGameHeal(GameHealDamageData DamageData)
    {
        DamageData.m_nID = m_nGenID++;
        m_listGameHeal.Add(DamageData);
    }

    /// <summary>
    /// Walks one queue: lowers each delay by nDeltaTime, delivers entries that are due, then
    /// removes every due entry whether or not its target still existed.
    /// </summary>
    void Process(int nDeltaTime, List<GameHealDamageData> listData)
    { 
        for(int i = 0; i < listData.Count; ++i)
		{
			// A delay of 0 from the constructor becomes negative on the first call, so undelayed
			// entries are delivered on the next Process.
			listData[i].SetDelay(listData[i].m_nDelayTime - nDeltaTime);

			if(listData[i].m_nDelayTime <= 0)
			{
                Entity ObjWorldObject = GameWorld.Get().GetGameWorldObjectByID(listData[i].m_nTargetID) as Entity;
				if(ObjWorldObject != null)
				{                    
					// The reference comparison picks the handler, so this method only knows the
					// manager's own heal list.
					if(listData == m_listGameHeal)
					{
						ObjWorldObject.OnHeal(listData[i]);
					}
					else
					{
						ObjWorldObject.OnDamage(listData[i]);
					}
				}
			}
		}

		// delete이전 index가 number 보다 클수 있기때문에 뒤에서 부터 Process
		for(int i = listData.Count - 1; i >= 0; --i)
		{
			if(listData[i].m_nDelayTime <= 0)
			{
                // Removing from the back keeps the indices of entries not yet checked unchanged.
                listData.Remove(listData[i]);
			}
		}
    }

    public void Process(int nDeltaTime)
    {
        // Heals are delivered before damage within the same tick.
        Process(nDeltaTime, m_listGameHeal);
        Process(nDeltaTime, m_listGameDamage);        
    }
}

/*
 * Turns one passive skill data row into enum selectors parsed from its string params and works out
 * the passive's numeric effect on request. Execute is the entry point: on its first call it sizes
 * a barrier from the target's stats, then it records the current stack count, picks a taunt
 * criterion object by action type and hands the passive to the target entity through
 * RecievePassive. Either GetPassiveSkillResult overload first requires every active condition code
 * to pass SkillCondition.CheckCondition, and only then calls GetPassiveSkillValue, which branches
 * on passive type and then on calculate or action type. The stack count set by Execute multiplies
 * param2 in every branch except lifeSteal percent, so values computed before the first Execute
 * come out as zero.
 */
using System;
using System.Collections.Generic;

public class SkillPassive : SkillExecutable 
{
	/// <summary>
	/// Parsed by name from param0 in the constructor; members are numbered implicitly from stun = 0
	/// in declaration order, so inserting a member shifts the int value of every later one.
	/// </summary>
	public enum ActionType : int
    {   // ACTION  //
        // MEZ //
	    stun = 0,
	    silence,
	    unableMove,
	    taunt,
	    knockBack,
	    ignoreColision,
        // INCOMING //
	    attackSpeed,
	    moveSpeed,
	    maxRecRange,
	    incomingHeal,
        // ATTACK //
	    criticalChance,
	    attackRange,
	    attack,
        attackL,
        // DAMAGE //
        damage,
        incomingPiercingDamage,
        incomingMagicalDamage,
        incomingNormalDamage,
        incomingDamage,
        incomingDamageL,
        incomingSkillDamage,
        incomingAbDamage,
        incomingCriticalDamage,
        // OVER HP //
        maxHP,
        ignoreIncomingDamageOver,
        // CIRICAL //
        criticalMod,
        critcalDamage,
        incomingCriticalChance,
        attackCriticalChance,
        attackCriticalMod,
        // ACTIVE ENHANCE //
        atkMod,
        disableAttack,
        // VALUE ENHANCE //
        changeAtkMod,
        changeAmount,
        // TIME ENHANCE //
        cooldown,
        duration,
        change,

        attackDamage,
        mezMove,
        mez,
        mindControl,
        slow,
        enemyHero,
        skillTarget,

        stunDuration,
        silenceDuration,
        unableMoveDuration,
        tauntDuration,
        slowDuration,
        mezDuration,

        uncontrollable,
        kill,
        fixedMap,
        collisionSize,
        modelSize,
        lifeSteal,

        incomingAttackDamage,
        incomingAttackAbDamage,
        death,
    }

    /// <summary>
    /// Parsed from param1; it picks the formula in GetPassiveSkillValue, and a value that branch
    /// has no case for (NULL, or HPPercent for stat passives) leaves the result at 0 and returns
    /// false.
    /// </summary>
    public enum CalculateType : int
    {
        percent = 0,
        absolute,
        damagedHPPercent,
        enemyInRange,
        HPPercent,
        NULL,
    }

    /// <summary>
    /// Parsed from passiveType. GetPassiveSkillValue handles stat, model, enhance, enhanceActive,
    /// enhanceCont, enhanceSkill and passiveAction; mez, immune, followTarget, barrier and pathFind
    /// return false there, and barrier is used only by initValue.
    /// </summary>
    public enum PassiveType : int
    {
        mez = 0,
        enhance,
        stat,
        enhanceActive,
        enhanceSkill,
        enhanceCont,

        immune,

        followTarget,
        barrier,
        pathFind,

        model,
        passiveAction,
    }

    public readonly ActionType m_eActionType;
    public readonly CalculateType m_eCalcultateType;
    public readonly PassiveType m_ePassiveType;

    /// <summary>
    /// param2 is the per-stack amount; param3 is a range for enemyInRange and a skill code for the
    /// enhanceActive, enhanceCont and enhanceSkill branches.
    /// </summary>
    public readonly skillPassiveInfo m_skillData;

    /// <summary>
    /// Every code in this list must pass for a result to be produced; an empty list means no
    /// conditions.
    /// </summary>
    public readonly List<long> m_nActiveConditionCode;
    public readonly long m_lParam3;

    /// <summary>
    /// Overwritten on each Execute, not accumulated; it starts at 0, so any stack-based value asked
    /// for before the first Execute is 0.
    /// </summary>
    private int m_nStackCnt = 0;
    /// <summary>
    /// Written only by initValue and clamped there to be at least 0; it stays 0 unless the passive
    /// is a barrier with a maxHP or attack percent setup.
    /// </summary>
    public int m_barrier = 0;

    /// <summary>
    /// Makes initValue run once per instance, so the barrier is sized from the first target's stats
    /// at the first Execute and is not recomputed later, even if stats change.
    /// </summary>
    private bool m_binitValue = false;

    public SkillPassive(skillPassiveInfo skillData, SkillInfo skillInfo)
    {
        // m_SkillInfo and lCode are not declared here, so they come from the base class;
        // m_SkillInfo later supplies the caster and skill target.
        m_SkillInfo = skillInfo;
        m_skillData = skillData;

        // The same param0 and param1 strings are also compared as raw text in initValue, so they
        // must spell the enum names exactly for both paths to agree.
        m_eActionType = (ActionType)UnityUtil.GetEnumTypeIndexByString<ActionType>(skillData.param0);
        m_eCalcultateType = (CalculateType)UnityUtil.GetEnumTypeIndexByString<CalculateType>(skillData.param1);
        m_ePassiveType = (PassiveType)UnityUtil.GetEnumTypeIndexByString<PassiveType>(skillData.passiveType);

        m_nActiveConditionCode = skillData.activeConditionCode;
        lCode = m_skillData.code;
        m_lParam3 = m_skillData.param3;
    }

    /// <summary>
    /// Sizes the barrier for barrier passives only, matching param0 "maxHP" or "attack" with param1
    /// "percent"; the buffed stat is scaled by param2 through GetMultipleRatio, negatives become 0
    /// and the target is flagged with m_bMakeBarrier. Any other string combination leaves m_barrier
    /// at 0 and the flag untouched.
    /// </summary>
    void initValue(Entity ettTarget)
    {
        switch (m_ePassiveType)
        {
            case PassiveType.barrier:
                {
                    switch (m_skillData.param0)
                    {
                        case "maxHP":
                            switch (m_skillData.param1)
                            {
                                case "percent":
                                    long maxHp = ettTarget.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint);
                                    m_barrier = GameWorldUtil.GetMultipleRatio((int)maxHp, m_skillData.param2);
                                    if (m_barrier < 0)
                                    {
                                        m_barrier = 0;
                                    }
                                    ettTarget.m_bMakeBarrier = true;
                                    break;
                            }
                            break;
                        case "attack":
                            switch (m_skillData.param1)
                            {
                                case "percent":
                                    long atk = ettTarget.GetParameterDataWithBuff(EntityParameter.NAME.Attack);
                                    m_barrier = GameWorldUtil.GetMultipleRatio((int)atk, m_skillData.param2);
                                    if (m_barrier < 0)
                                    {
                                        m_barrier = 0;
                                    }
                                    ettTarget.m_bMakeBarrier = true;
                                    break;
                            }
                            break;
                    }
                    break;
                }
        }
    }

    public override Type GetSkillType()
    {
        return Type.Passive;
    }

    /// <summary>
    /// Returns true only when the current passive type and selector combination produce a value;
    /// otherwise result stays 0. lSkillID matters only to the enhanceActive, enhanceCont and
    /// enhanceSkill branches, and value is read only by lifeSteal.
    /// </summary>
    private bool GetPassiveSkillValue(out long result, Entity ettCrieriton, object[] value, long lSkillID = 0)
    {
        bool bresult = false;
        result = 0;

        // Maps the action type to an entity parameter; an action with no mapping keeps
        // parameterValue at 0, so the percent, damagedHPPercent and enemyInRange formulas then
        // scale 0 while absolute still returns stackValue.
        if (m_ePassiveType == PassiveType.stat || m_ePassiveType == PassiveType.model)
        {
            bool exist = true;
            EntityParameter.NAME eParameter = EntityParameter.NAME.Attack;
            switch (m_eActionType)
            {
                case ActionType.attackSpeed:
                    eParameter = EntityParameter.NAME.AttackSpeed;
                    break;
                case ActionType.moveSpeed:
                    eParameter = EntityParameter.NAME.MoveSpeed;
                    break;
                case ActionType.criticalChance:
                   eParameter = EntityParameter.NAME.CriticalChance;
                    break;
                case ActionType.criticalMod:
                    eParameter = EntityParameter.NAME.CriticalMod;
                    break;
                case ActionType.maxHP:
                    eParameter = EntityParameter.NAME.MaxHealthPoint;
                    break;
                case ActionType.collisionSize:
                    eParameter = EntityParameter.NAME.CollisionSize;
                    break;
                case ActionType.attackRange:
                    eParameter = EntityParameter.NAME.MaxAttackRange;
                    break;
                case ActionType.maxRecRange:
                    eParameter = EntityParameter.NAME.MaxRecognitionRange;
                    break;
                default:
                    exist = false;
                    break;
            }

            long parameterValue = 0;
            
            if (exist)
            {
                // Reads the base stat with GetParameterData, unlike the max HP reads below that
                // use GetParameterDataWithBuff.
                parameterValue = (int)ettCrieriton.GetParameterData(eParameter);
            }

            // Stacks multiply the per-stack amount: param2 = 5 with 3 stacks gives stackValue =
            // 15.
            int stackValue = (int)(m_skillData.param2 * m_nStackCnt);

            switch (m_eCalcultateType)
            {
                case CalculateType.percent:
                    // Attack speed returns the raw stacked amount instead of scaling the base
                    // stat; every other mapped parameter is scaled from its base value.
                    if (eParameter == EntityParameter.NAME.AttackSpeed)
                    {
                        result = stackValue;
                    }
                    else
                    {
                        result = (long)GameWorldUtil.GetMultipleRatio((int)parameterValue, stackValue);
                    }
                    bresult = true;
                    break;
                case CalculateType.absolute:
                    result = stackValue;
                    bresult = true;
                    break;
                // finalValue is stackValue minus stackValue scaled by GetDivideRatio(current HP,
                // buffed max HP), so the amount kept depends on how that HP ratio compares with
                // the full scale.
                case CalculateType.damagedHPPercent:
                    long borad1 = ettCrieriton.nCurHP;
                    long borad2 = ettCrieriton.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint);
                    int division = GameWorldUtil.GetDivideRatio(borad1, borad2);
                    int finalValue = stackValue - GameWorldUtil.GetMultipleRatio(stackValue, division);
                    if (eParameter == EntityParameter.NAME.AttackSpeed)
                    {
                        result = finalValue;
                    }
                    else
                    {
                        result = (long)GameWorldUtil.GetMultipleRatio((int)parameterValue, finalValue);
                    }
                    bresult = true;
                    break;
                // Counts enemy-side objects that are entities of type GameEntityObject and lie
                // within param3 of the criterion's position; result scales the base stat by count
                // times stackValue, e.g. 2 enemies and stackValue 10 give a ratio of 20. The
                // return is true only if at least one enemy counts, and attack speed gets no
                // special case here.
                case CalculateType.enemyInRange:
                    List<GameWorldObject> gameObjectByPlayerType = GameWorld.Get().GetGamePlayObjectsByPlayerType(GameWorld.Get().GetEnemyUserType(ettCrieriton.GetPlayerType()));
                    long param3 = m_skillData.param3;
                    int inrangeCount = 0;
                    bresult = false;
                    for (int i = 0; i < gameObjectByPlayerType.Count; i++)
                    {
                        GameWorldObject enemyObject = gameObjectByPlayerType[i];
                        Entity enemyEntity = enemyObject as Entity;
                        if (enemyEntity == null)
                            continue;
                        if (GameWorldUtil.CheckMaxRange(ettCrieriton.Position, enemyEntity, (int)param3) && enemyObject.GetGameWorldObjectType() == GameWorldObject.Type.GameEntityObject)
                        {
                            inrangeCount++;
                            bresult = true;
                        }
                    }

                    result = GameWorldUtil.GetMultipleRatio((int)parameterValue, (inrangeCount * stackValue));
                    break;
            }
        }
        else if (m_ePassiveType == PassiveType.enhance)
        {
            // Enhance passives return amounts without reading any base stat, so percent and
            // absolute both yield stackValue and the caller decides how to apply it.
            int stackValue = (int)(m_skillData.param2 * m_nStackCnt);

            switch (m_eCalcultateType)
            {
                case CalculateType.percent:
                    result = stackValue;
                    bresult = true;
                    break;
                case CalculateType.absolute:
                    result = stackValue;
                    bresult = true;
                    break;
                case CalculateType.damagedHPPercent:
                    long borad1 = ettCrieriton.nCurHP;
                    long borad2 = ettCrieriton.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint);
                    int division = GameWorldUtil.GetDivideRatio(borad1, borad2);
                    int finalValue = stackValue - GameWorldUtil.GetMultipleRatio(stackValue, division);
                    result = finalValue;
                    bresult = true;
                    break;
                // Scales buffed max HP by stackValue, e.g. 2 stacks of param2 = 5 apply a ratio of
                // 10 to max HP.
                case CalculateType.HPPercent:
                    long maxHP = ettCrieriton.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint);
                    result = GameWorldUtil.GetMultipleRatio(maxHP, (long)stackValue);
                    bresult = true;
                    break;
                default:
                    break;
            }
        }
        else if (m_ePassiveType == PassiveType.enhanceActive)
        {
            // Applies only when param3 equals the requested skill code; through the four-argument
            // GetPassiveSkillResult lSkillID is always 0, so only param3 = 0 can match there.
            long param3 = m_skillData.param3;
            if (param3 == lSkillID)
            {
                int stackValue = (int)(m_skillData.param2 * m_nStackCnt);

                switch (m_eActionType)
                {
                    case ActionType.atkMod:
                        result = stackValue;
                        bresult = true;
                        break;
                    case ActionType.changeAtkMod:
                        result = stackValue;
                        bresult = true;
                        break;
                    case ActionType.changeAmount:
                        result = stackValue;
                        bresult = true;
                        break;
                    default:
                        break;
                }
            }


        }
        else if (m_ePassiveType == PassiveType.enhanceCont)
        {
            // Same skill-code match as enhanceActive, but for duration-type actions; each listed
            // action returns stackValue unchanged.
            long param3 = m_skillData.param3;
            if (param3 == lSkillID)
            {
                int stackValue = (int)(m_skillData.param2 * m_nStackCnt);
                switch (m_eActionType)
                {
                    case ActionType.duration:
                        result = stackValue;
                        bresult = true;
                        break;
                    case ActionType.stunDuration:
                        result = stackValue;
                        bresult = true;
                        break;
                    case ActionType.silenceDuration:
                        result = stackValue;
                        bresult = true;
                        break;
                    case ActionType.tauntDuration:
                        result = stackValue;
                        bresult = true;
                        break;
                    case ActionType.slowDuration:
                        result = stackValue;
                        bresult = true;
                        break;
                    case ActionType.unableMoveDuration:
                        result = stackValue;
                        bresult = true;
                        break;
                    case ActionType.mezDuration:
                        result = stackValue;
                        bresult = true;
                        break;
                    default:
                        break;
                }
            }


        }
        else if (m_ePassiveType == PassiveType.enhanceSkill)
        {
            long param3 = m_skillData.param3;
            // Unlike the other skill branches, param3 = 0 makes this apply to any skill; only
            // cooldown produces a value.
            if (param3 == lSkillID || param3 == 0)
            {
                int stackValue = (int)(m_skillData.param2 * m_nStackCnt);
                switch (m_eActionType)
                {
                    case ActionType.cooldown:
                        result = stackValue;
                        bresult = true;
                        break;
                    default:
                        break;
                }
            }
        }
        else if (m_ePassiveType == PassiveType.passiveAction)
        {
            // lifeSteal needs value, which only the overload taking damage data supplies; the
            // skill-code overload passes null, so lifeSteal returns false from there.
            int stackValue = (int)(m_skillData.param2 * m_nStackCnt);
            switch (m_eActionType)
            {
                case ActionType.lifeSteal:
                    if (value != null)
                    {
                        GameHealDamageManager.GameHealDamageData damageData = value[0] as GameHealDamageManager.GameHealDamageData;
                        switch (m_eCalcultateType)
                        {
                            // Uses param2 directly rather than stackValue, so stacks do not
                            // multiply the steal; the damage result amount is scaled and clamped
                            // at 0.
                            case CalculateType.percent:
                                long amountValue = damageData.GetResultAmount();
                                result = (long)GameWorldUtil.GetMultipleRatio((int)amountValue, m_skillData.param2);
                                if(result < 0)
                                {
                                    result = 0;
                                }
                                bresult = true;
                                break;
                            // Ignores the damage amount and scales buffed max HP by the
                            // HP-adjusted stack value instead.
                            case CalculateType.damagedHPPercent:
                                long borad1 = ettCrieriton.nCurHP;
                                long borad2 = ettCrieriton.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint);
                                int division = GameWorldUtil.GetDivideRatio(borad1, borad2);
                                int finalValue = stackValue - GameWorldUtil.GetMultipleRatio(stackValue, division);
                                result = GameWorldUtil.GetMultipleRatio((int)borad2, finalValue);
                                bresult = true;
                                break;
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        
        return bresult;
    }

    /// <summary>
    /// Used for damage or heal events. Conditions are checked in list order and the loop stops at
    /// the first failure; ENTITY_ATTACK and ACTIVE_SKILL conditions get the event's source object,
    /// target object and data, and all other criteria get null.
    /// </summary>
    public bool GetPassiveSkillResult(out long result, Entity ettCrieriton, Entity ettTarget, GameHealDamageManager.GameHealDamageData data)
    {
        bool bCondition = true;
        bool bresult = false;

        result = 0;

        for (int i = 0; i < m_nActiveConditionCode.Count; i++)
        {
            object[] values = null;
            SkillCondition.CRITERIA_DATA_TYPE eCriteriaDataType = SkillCondition.GetEssentialParamDataType(m_nActiveConditionCode[i]);
            switch(eCriteriaDataType)
            {
                case SkillCondition.CRITERIA_DATA_TYPE.ENTITY_ATTACK:
                case SkillCondition.CRITERIA_DATA_TYPE.ACTIVE_SKILL:
                    values = new object[3];
                    values[0] = GameWorld.Get().GetGameWorldObjectByID(data.m_nSrcObjID);
                    values[1] = GameWorld.Get().GetGameWorldObjectByID(data.m_nTargetID);
                    values[2] = data;
                    break;
                default:
                    break;
            }

            // The caster always comes from the skill info, not from the entities passed in.
            if(!SkillCondition.CheckCondition(m_nActiveConditionCode[i], m_SkillInfo.objCaster, ettTarget, ettCrieriton, values))
            {
                bCondition = false;
                break;
            }
        }

        if(bCondition)
        {
            // Wraps the event data so the lifeSteal branch can read it as value[0].
            object[] values = new object[1];
            values[0] = data;
            bresult = GetPassiveSkillValue(out result, ettCrieriton, values);
        }

        return bresult;
    }

    /// <summary>
    /// Used outside damage events: the criterion entity is passed as both target and criterion, no
    /// event arguments are given and lSkillID is forwarded for the skill-code branches.
    /// </summary>
    public bool GetPassiveSkillResult(out long result, Entity ettCrieriton, long lSkillID = 0)
    {
        bool bresult = false;
        bool bCondition = true;
        result = 0;

        for (int i = 0; i < m_nActiveConditionCode.Count; i++)
        {
            if (!SkillCondition.CheckCondition(m_nActiveConditionCode[i], m_SkillInfo.objCaster, ettCrieriton, ettCrieriton, null))
            {
                bCondition = false;
                break;
            }
        } 

        if (bCondition)
        {
            bresult = GetPassiveSkillValue(out result, ettCrieriton, null, lSkillID);
        }

        return bresult;
    }
   
   /// <summary>
   /// The stack count is stored before RecievePassive, so values computed during or after that call
   /// use nStackCount. The barrier is sized only on the first Execute of this instance, using that
   /// call's target.
   /// </summary>
   public override void Execute(GameWorldObject objCaster, GameWorldObject objTarget, GameWorldObject objCriterion, int nStackCount, object[] listParam, SkillContinuous parent)
    {
        Entity ettTarget = objTarget as Entity;
        object tauntCriterion = null;

        if (!m_binitValue)
        {
            m_binitValue = true;
            initValue(ettTarget);
        }

        m_nStackCnt = nStackCount;

        switch (m_eActionType)
        {
            // Taunt and mindControl point the criterion at the skill's caster; action types with
            // no case here pass null.
            case ActionType.taunt:
                tauntCriterion = m_SkillInfo.objCaster;
                break;
            case ActionType.mindControl:
                tauntCriterion = m_SkillInfo.objCaster;
                break;
            case ActionType.enemyHero:
                // Looks up the enemy hero from the target's own player type.
                tauntCriterion = GameWorld.Get().GetCurrentEnemyHeroByPlayerType(ettTarget.GetPlayerType());
                break;
            case ActionType.skillTarget:
                // Uses the target recorded in the skill info, which need not be objTarget.
                tauntCriterion = m_SkillInfo.objTarget;
                break;
        }

        if (ettTarget == null)
        {
            UnityEngine.Debug.Log("ettNull?");
        }

        // Hands this passive and the chosen criterion to the target entity.
        ettTarget.RecievePassive(this, tauntCriterion);
    }
}

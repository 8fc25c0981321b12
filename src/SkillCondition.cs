/*
 * Evaluates one row of the skill-condition table against live game objects and returns whether it
 * holds. CheckCondition reads the row and parses its text columns into the private enums. It then
 * picks the object or skill to test from the criteria type and the caller's arguments. Finally it
 * runs the test named by the row's name column, using param0 to param3 as operands.
 * GetEssentialParamDataType reads the same criteria column and tells callers which kind of data
 * the row will need: a plain entity, an entity with attack info, or an incoming skill.
 */
using UnityEngine;


// ============================================
public class SkillCondition
{
    /// <summary>
    /// Kind of runtime data a criteria type needs. CheckCondition also uses it to choose the test
    /// family, and NONE skips every test, so the result is false.
    /// </summary>
    public enum CRITERIA_DATA_TYPE
    {
        NONE,
        ENTITY,
        ENTITY_ATTACK,
        ACTIVE_SKILL
    }
    /// <summary>
    /// Parsed from the row's criteriaType text. It selects which object or skill the condition is
    /// tested on.
    /// </summary>
    private enum CRITERIA_TYPE
    {
        caster,
        target,
        self,
        attacker,
        attackTarget,
        enemyHero,
        skill,
        incomingSkill
    }
    //{ SE 조건 발동 조건 하나하나가 Activie
    private enum NAME
    {
        /// <summary>
        /// Test names parsed from the row's name column. Each selects one branch in CheckCondition.
        /// </summary>
        curHP,
        objectType,        // 영웅, 유닛, 몬스터, 타워
        race,
        type,
        defType,        // 저항형식   No Cast
        atkType,        // 공격자체가 어떤형식인지    <- 0, 1, 2 String
        activeSkillType,    // 스킬이 어떤 스킬인지
        activeOwner,    // 최종적으로 스킬 시전하는 주체
        mezType,        // ( 넉백 설치기 )
        ownCont,
        ownContStackCnt,
        checkRange,        // 어떤 오브젝트와 정해진 거리만큼 떨어져있는 지 확인
        inRangeAllies,
        benefitType,
        groupType,
    }
    /// <summary>
    /// Operand parsed from param0. The same value can mean different things per test: structure is
    /// an entity type under objectType but a class under type, and code selects a skill-code lookup
    /// under ownCont, ownContStackCnt and activeSkillType.
    /// </summary>
    private enum PARAM0
    {
        percent,
        hero,
        unit,
        human,
        dwarf,
        orc,
        elf,
        other,
        creature,
        tankMelee,
        meleeRange,
        magicSupport,
        tank,
        magic,
        melee,
        range,
        support,
        baseUnitCode,
        normal,
        piercing,
        magical,
        skill,        // 발동주체인 스킬이 특정스킬
        light,
        heavy,
        code,
        knockBack,
        structure,
        monster,
        unitORmonster,
        under,
        debuff,
        slow,
    }
    /// <summary>
    /// Comparison direction for curHP. NULL or any other value leaves the condition false.
    /// </summary>
    private enum PARAM3
    {
        NULL,
        under,
        over,
    }
    //}
    //{ Set Const

    // Returns Data Type of each essential parameters to subscribe
    public static CRITERIA_DATA_TYPE GetEssentialParamDataType(long SkillConditionCode)
    {
        // Unknown codes, and criteria types with no case below such as enemyHero, give NONE.
        CRITERIA_DATA_TYPE retType = CRITERIA_DATA_TYPE.NONE;
        if (TableManager.Get().m_SkillConditionInfoTable.IsContainKey(SkillConditionCode))
        {
            skillConditionInfo tempdata;
            TableManager.Get().m_SkillConditionInfoTable.GetData(SkillConditionCode, out tempdata);

            // Store Essential Parameter(Criteria target)
            CRITERIA_TYPE eCRITERIA_TYPE                      = (CRITERIA_TYPE)(UnityUtil.GetEnumTypeIndexByString<CRITERIA_TYPE>(tempdata.criteriaType));

            // The grouping mirrors the first switch in CheckCondition, which reads listParam[0]
            // and [1] for the attack types and listParam[2] for the skill types.
            switch (eCRITERIA_TYPE)
            {
                case CRITERIA_TYPE.caster:      // Entity*
                case CRITERIA_TYPE.target:      // Entity*
                case CRITERIA_TYPE.self:        // Entity*
                    retType = CRITERIA_DATA_TYPE.ENTITY;
                    break;
                case CRITERIA_TYPE.attacker:    // Entity* + ATK info
                case CRITERIA_TYPE.attackTarget: // Entity* + ATK info
                    retType = CRITERIA_DATA_TYPE.ENTITY_ATTACK;
                    break;
                case CRITERIA_TYPE.skill:     // SkillInfo + ATK info
                case CRITERIA_TYPE.incomingSkill:     // Entity* + ATK info
                    retType = CRITERIA_DATA_TYPE.ACTIVE_SKILL;
                    break;
                default:
                    break;
            }
        }
        return retType;
    }

    static public bool CheckCondition(long SkillConditionCode, GameWorldObject   objCaster
        , GameWorldObject   objTarget
        , GameWorldObject   objSelf
        , object[] listParam = null)
    {
        // Return value
        bool ret = false;
        // Code 0 means no condition, so it passes.
        if ( SkillConditionCode == 0)
        {
            return true;
        }

        // A code missing from the table also passes rather than blocking the skill.
        if (TableManager.Get().m_SkillConditionInfoTable.IsContainKey(SkillConditionCode) == false)
        {
            return true;
        }

        skillConditionInfo  tempdata;
        TableManager.Get().m_SkillConditionInfoTable.GetData(SkillConditionCode, out tempdata);

        // Store Essential Parameter(Criteria target)
        NAME eName                      = (NAME)(UnityUtil.GetEnumTypeIndexByString<NAME>(tempdata.name));
        // All four text columns are parsed by enum member name, so renaming a member changes which
        // table strings it matches. param1 and param2 are used as plain numbers.
        CRITERIA_TYPE eCRITERIA_TYPE    = (CRITERIA_TYPE)(UnityUtil.GetEnumTypeIndexByString<CRITERIA_TYPE>(tempdata.criteriaType));
        PARAM0 ePARAM0                  = (PARAM0) (UnityUtil.GetEnumTypeIndexByString<PARAM0>(tempdata.param0));
        PARAM3 ePARAM3                  = (PARAM3) (UnityUtil.GetEnumTypeIndexByString<PARAM3>(tempdata.param3));

        // Stays NONE unless a criteria case below finds its object or skill. NONE skips every test
        // in the second switch, so the result is false.
        CRITERIA_DATA_TYPE eCriteriaDataType = CRITERIA_DATA_TYPE.NONE;
        GameWorldObject objTemp = null;
        SkillActive activeSkill = null;
        // param1 is usually a threshold, code or range. param2 is a second code, a stack count, or
        // a 0/1 flag where 0 asks "is" and 1 asks "is not".
        long lParam1 = tempdata.param1;
        long lParam2 = tempdata.param2;

        // Parse criterias from essential parameters
        switch (eCRITERIA_TYPE)
        {
            case CRITERIA_TYPE.caster:
                objTemp = objCaster;
                eCriteriaDataType = CRITERIA_DATA_TYPE.ENTITY;
                break;
            case CRITERIA_TYPE.target:
                objTemp = objTarget;
                eCriteriaDataType = CRITERIA_DATA_TYPE.ENTITY;
                break;
            case CRITERIA_TYPE.self:
                objTemp = objSelf;
                eCriteriaDataType = CRITERIA_DATA_TYPE.ENTITY;
                break;
            case CRITERIA_TYPE.attacker:
                {
                    // listParam[0] holds the attacker and listParam[1] the attacked entity. A
                    // missing or non-Entity attacker fails the condition at once.
                    Entity attacker = listParam[0] as Entity;
                    Entity target = listParam[1] as Entity;
                    if (attacker != null)
                    {
                        objTemp = attacker;
                        eCriteriaDataType = CRITERIA_DATA_TYPE.ENTITY_ATTACK;
                    }
                    else
                    {
                        return false;
                    }
                }
                
                break;
            case CRITERIA_TYPE.attackTarget:             // Entity* + ATK info
                {
                    // A null listParam is logged and makes the condition fail.
                    if(listParam == null)
                    {
                        Debug.Log("Error!!");
                        return false;
                    }
                    // A null target does not return early here; the data type stays NONE and the
                    // result is false.
                    Entity attacker = listParam[0] as Entity;
                    Entity target = listParam[1] as Entity;
                    if (target != null)
                    {
                        objTemp = target;
                        eCriteriaDataType = CRITERIA_DATA_TYPE.ENTITY_ATTACK;
                    }
                }
                break;
            case CRITERIA_TYPE.enemyHero:
                // The enemy hero is looked up from the self object's player type. When no self
                // object was passed, the caster's player type is used instead;
                // SkillContinuous.Execute passes null for self.
                if (objSelf != null)
                {
                    objTemp = GameWorld.Get().GetCurrentEnemyHeroByPlayerType(objSelf.GetPlayerType());
                }
                else
                {
                    objTemp = GameWorld.Get().GetCurrentEnemyHeroByPlayerType(objCaster.GetPlayerType());
                }
               
                eCriteriaDataType = CRITERIA_DATA_TYPE.ENTITY;
                break;
            case CRITERIA_TYPE.incomingSkill:     // Entity* + ATK info
                // listParam[2] is cast to GameHealDamageData, and its attack skill is what
                // atkType, activeSkillType and activeOwner test. A null skill leaves the result
                // false.
                activeSkill = ((GameHealDamageManager.GameHealDamageData)listParam[2]).m_AttackSkillInfo;
                if (activeSkill != null)
                {
                    eCriteriaDataType = CRITERIA_DATA_TYPE.ACTIVE_SKILL;
                }
                break;
            case CRITERIA_TYPE.skill:     // Entity* + ATK info
                // skill reads the same slot as incomingSkill, so both criteria test the skill
                // carried by the damage data.
                activeSkill = ((GameHealDamageManager.GameHealDamageData)listParam[2]).m_AttackSkillInfo;
                if (activeSkill != null)
                {
                    eCriteriaDataType = CRITERIA_DATA_TYPE.ACTIVE_SKILL;
                }
                break;
            default:
                break;
        }

        // Attack criteria share the entity tests; they differ only in which object was chosen
        // above.
        switch (eCriteriaDataType)
        {
            case CRITERIA_DATA_TYPE.ENTITY_ATTACK:
            case CRITERIA_DATA_TYPE.ENTITY:
            {
                if (objTemp == null)
                {
                    break;
                }
                // Every entity test below works on Entity fields through this cast.
                Entity entityTemp = (Entity)objTemp;
                // Entity Check
                if (eName == NAME.curHP) // Current HitPoint
                {
                    // Both values are truncated to int before the ratio is taken.
                    int     iCurHP = (int)entityTemp.nCurHP;
                    int iMaxHP = (int)entityTemp.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint);
                    // MinValue is a sentinel: if param0 is not percent it stays negative, the
                    // comparison below is skipped, and the result stays false.
                    int iResult = int.MinValue;
                    switch (ePARAM0)
                    {
                        case PARAM0.percent:
                            {
                                iResult = GameWorldUtil.GetDivideRatio( iCurHP, iMaxHP);
                            } 
                            break;
                        default:
                            break;
                    }

                    // Comparisons against param1 are strict. With PARAM3 under and param1 30, a
                    // ratio of 29 passes and 30 fails; over needs the ratio above param1, so a
                    // ratio equal to param1 fails both ways.
                    if (iResult >= 0)
                    {
                        if( ePARAM3 == PARAM3.under)
                        {
                            if( iResult < lParam1)
                            {
                                ret = true;
                            }
                        }
                        else if (ePARAM3 == PARAM3.over)
                        {
                            if (iResult > lParam1)
                            {
                                ret = true;
                            }
                        }
                        
                    }
                }

                else if (eName == NAME.groupType) // continuous Object group type Check
                {
                    // Only slow is handled. The group name passed is the enum member's own name,
                    // so the continuous component is queried with the text slow.
                    if (ePARAM0 == PARAM0.slow)
                    {
                        ContinuousSkillComponent cc = (ContinuousSkillComponent)entityTemp.GetComponent(GameWorldObject.COMPONENT.SKILL_CONTINUOUSE);
                        if(cc != null)
                        {
                            if (cc.CheckGroupTypeCnt(System.Enum.GetName(typeof(PARAM0), PARAM0.slow) ) > 0)
                            {
                                ret = true;
                            }
                        }
                    }
                }
                else if (eName == NAME.benefitType) // continuous Object group type Check
                {
                    // Passes when the entity's continuous component reports at least one debuff.
                    // Other param0 values, or no component, leave false.
                    if (ePARAM0 == PARAM0.debuff)
                    {
                        ContinuousSkillComponent cc = (ContinuousSkillComponent)entityTemp.GetComponent(GameWorldObject.COMPONENT.SKILL_CONTINUOUSE);
                        if (cc != null)
                        {
                            if (cc.CheckDebuffCnt() > 0)
                            {
                                ret = true;
                            }
                        }
                    }
                }
                else if (eName == NAME.defType)
                {
                }
                else if (eName == NAME.mezType)
                {
                    // param1 picks the wanted state: 1 passes only while knocked back, 0 only
                    // while not. Any other param1 value fails.
                    if (ePARAM0 == PARAM0.knockBack)
                    {
                        if (entityTemp.CheckMez((Entity.MEZ.KNOCKBACK)) && lParam1 == 1)
                        {
                            ret = true;
                        }
                        else if (entityTemp.CheckMez(Entity.MEZ.KNOCKBACK) == false && lParam1 == 0)
                        {
                            ret = true;
                        }
                    }
                }
                else if (eName == NAME.objectType)
                {
                    // For objectType tests param2 is an is/is-not flag. With param0 hero, param2 0
                    // passes for heroes and param2 1 passes for every other entity type; other
                    // param2 values fail.
                    if (ePARAM0 == PARAM0.hero)
                    {
                        if (entityTemp != null && entityTemp.eEntityType == ENTITY_TYPE.HERO && lParam2 == 0)
                        {
                            ret = true;
                        }
                        else if (entityTemp != null && entityTemp.eEntityType != ENTITY_TYPE.HERO && lParam2 == 1)
                        {
                            ret = true;
                        }
                    }
                    else if (ePARAM0 == PARAM0.baseUnitCode)
                    {
                        // baseUnitCode ignores param2 and compares the entity's base code with
                        // param1.
                        if (entityTemp.lEntityBaseCode == lParam1)
                        {
                            ret = true;
                        }
                    }
                    else if (ePARAM0 == PARAM0.unit)
                    {
                        if (entityTemp != null && entityTemp.eEntityType == ENTITY_TYPE.UNIT && lParam2 == 0)
                        {
                            ret = true;
                        }
                        else if (entityTemp != null && entityTemp.eEntityType != ENTITY_TYPE.UNIT && lParam2 == 1)
                        {
                            ret = true;
                        }
                    }
                    else if (ePARAM0 == PARAM0.structure)
                    {
                        // structure matches the tower entity type only.
                        if (entityTemp != null && entityTemp.eEntityType == ENTITY_TYPE.STRUCTURE_TOWER && lParam2 == 0)
                        {
                            ret = true;
                        }
                        if (entityTemp != null && entityTemp.eEntityType != ENTITY_TYPE.STRUCTURE_TOWER && lParam2 == 1)
                        {
                            ret = true;
                        }
                    }
                    else if (ePARAM0 == PARAM0.monster)
                    {
                        if (entityTemp != null && entityTemp.eEntityType == ENTITY_TYPE.MONSTER && lParam2 == 0)
                        {
                            ret = true;
                        }
                        if (entityTemp != null && entityTemp.eEntityType != ENTITY_TYPE.MONSTER && lParam2 == 1)
                        {
                            ret = true;
                        }
                    }
                    else if (ePARAM0 == PARAM0.unitORmonster)
                    {
                        // unitORmonster treats units and monsters as one set: param2 0 passes for
                        // either, and param2 1 passes for anything outside both.
                        if (entityTemp != null)
                        {
                            if (entityTemp.eEntityType == ENTITY_TYPE.MONSTER || entityTemp.eEntityType == ENTITY_TYPE.UNIT)
                            {
                                if (lParam2 == 0)
                                {
                                    ret = true;
                                }
                            }
                        }
                        if (entityTemp != null && entityTemp.eEntityType != ENTITY_TYPE.MONSTER && entityTemp.eEntityType != ENTITY_TYPE.UNIT && lParam2 == 1)
                        {
                            ret = true;
                        }
                    }
                }
                else if (eName == NAME.race)
                {
                    // Race tests follow the same param2 rule as objectType: 0 requires the named
                    // race, and 1 requires any other race.
                    if (ePARAM0 == PARAM0.human)
                    {
                        if (entityTemp != null && entityTemp.eRace == ENTITY_RACE.human && lParam2 == 0)
                        {
                            ret = true;
                        }
                        if (entityTemp != null && entityTemp.eRace != ENTITY_RACE.human && lParam2 == 1)
                        {
                            ret = true;
                        }
                    }
                    else if (ePARAM0 == PARAM0.dwarf)
                    {
                        if (entityTemp != null && entityTemp.eRace == ENTITY_RACE.dwarf && lParam2 == 0)
                        {
                            ret = true;
                        }
                        if (entityTemp != null && entityTemp.eRace != ENTITY_RACE.dwarf && lParam2 == 1)
                        {
                            ret = true;
                        }
                    }
                    else if (ePARAM0 == PARAM0.orc)
                    {
                        if (entityTemp != null && entityTemp.eRace == ENTITY_RACE.orc && lParam2 == 0)
                        {
                            ret = true;
                        }
                        if (entityTemp != null && entityTemp.eRace != ENTITY_RACE.orc && lParam2 == 1)
                        {
                            ret = true;
                        }
                    }
                    else if (ePARAM0 == PARAM0.elf)
                    {
                        if (entityTemp != null && entityTemp.eRace == ENTITY_RACE.elf && lParam2 == 0)
                        {
                            ret = true;
                        }
                        if (entityTemp != null && entityTemp.eRace != ENTITY_RACE.elf && lParam2 == 1)
                        {
                            ret = true;
                        }
                    }
                    else if (ePARAM0 == PARAM0.other)
                    {
                        if (entityTemp != null && entityTemp.eRace == ENTITY_RACE.other && lParam2 == 0)
                        {
                            ret = true;
                        }
                        if (entityTemp != null && entityTemp.eRace != ENTITY_RACE.other && lParam2 == 1)
                        {
                            ret = true;
                        }
                    }
                    else if (ePARAM0 == PARAM0.creature)
                    {
                        if (entityTemp != null && entityTemp.eRace == ENTITY_RACE.creature && lParam2 == 0)
                        {
                            ret = true;
                        }
                        if (entityTemp != null && entityTemp.eRace != ENTITY_RACE.creature && lParam2 == 1)
                        {
                            ret = true;
                        }
                    }
                }
                else if (eName == NAME.type)
                {
                    // Class tests take no negation flag. Combined names such as tankMelee pass
                    // when the class is either of the two.
                    if (ePARAM0 == PARAM0.tankMelee)
                    {
                        if (entityTemp != null)
                        {
                            if (entityTemp.eClassType == ENTITY_CLASS_TYPE.tank || entityTemp.eClassType == ENTITY_CLASS_TYPE.melee)
                            {
                                ret = true;
                            }

                        }
                    }
                    else if (ePARAM0 == PARAM0.meleeRange)
                    {
                        if (entityTemp != null)
                        {
                            if (entityTemp.eClassType == ENTITY_CLASS_TYPE.melee || entityTemp.eClassType == ENTITY_CLASS_TYPE.range)
                            {
                                ret = true;
                            }

                        }
                    }
                    else if (ePARAM0 == PARAM0.magicSupport)
                    {
                        if (entityTemp != null)
                        {
                            if (entityTemp.eClassType == ENTITY_CLASS_TYPE.magic || entityTemp.eClassType == ENTITY_CLASS_TYPE.support)
                            {
                                ret = true;
                            }
                        }
                    }
                    else if (ePARAM0 == PARAM0.tank)
                    {
                        if (entityTemp != null)
                        {
                            if (entityTemp.eClassType == ENTITY_CLASS_TYPE.tank)
                            {
                                ret = true;
                            }
                        }
                    }
                    else if (ePARAM0 == PARAM0.magic)
                    {
                        if (entityTemp != null)
                        {
                            if (entityTemp.eClassType == ENTITY_CLASS_TYPE.magic)
                            {
                                ret = true;
                            }
                        }
                    }
                    else if (ePARAM0 == PARAM0.melee)
                    {
                        if (entityTemp != null)
                        {
                            if (entityTemp.eClassType == ENTITY_CLASS_TYPE.melee)
                            {
                                ret = true;
                            }
                        }
                    }
                    else if (ePARAM0 == PARAM0.range)
                    {
                        if (entityTemp != null)
                        {
                            if (entityTemp.eClassType == ENTITY_CLASS_TYPE.range)
                            {
                                ret = true;
                            }
                        }
                    }
                    else if (ePARAM0 == PARAM0.structure)
                    {
                        // Here structure compares the class type, unlike its entity-type meaning
                        // under objectType.
                        if (entityTemp != null)
                        {
                            if (entityTemp.eClassType == ENTITY_CLASS_TYPE.structure)
                            {
                                ret = true;
                            }
                        }
                    }
                    else if (ePARAM0 == PARAM0.support)
                    {
                        if (entityTemp != null)
                        {
                            if (entityTemp.eClassType == ENTITY_CLASS_TYPE.support)
                            {
                                ret = true;
                            }
                        }
                    }
                }
                else if (eName == NAME.ownCont)
                {
                    if (ePARAM0 == PARAM0.code)
                    {
                        // Passes if the entity carries a continuous skill with code param1 or code
                        // param2, so one row can accept two alternative codes.
                        ContinuousSkillComponent cSkillComp = null;
                        Entity entTemp = (Entity)objTemp;

                        if (entTemp != null)
                        {
                            cSkillComp = (ContinuousSkillComponent)entTemp.GetComponent(GameWorldObject.COMPONENT.SKILL_CONTINUOUSE);
                            if (cSkillComp != null)
                            {
                                if (cSkillComp.FindContinuousSkill(lParam1) != null)
                                {
                                    ret = true;
                                }
                                if (cSkillComp.FindContinuousSkill(lParam2) != null)
                                {
                                    ret = true;
                                }
                            }
                        }
                    }
                }
                else if (eName == NAME.ownContStackCnt)
                {
                    if (ePARAM0 == PARAM0.code)
                    {
                        ContinuousSkillComponent cSkillComp = null;
                        Entity entTemp = (Entity)objTemp;

                        if (entTemp != null)
                        {
                            cSkillComp = (ContinuousSkillComponent)entTemp.GetComponent(GameWorldObject.COMPONENT.SKILL_CONTINUOUSE);
                            if (cSkillComp != null)
                            {
                                // Only the skill with code param1 is checked, and its stack count
                                // must equal param2 exactly. For example, param2 3 fails at 2 or 4
                                // stacks.
                                SkillContinuous cTemp = cSkillComp.FindContinuousSkill(lParam1);

                                if (cTemp != null && cTemp.nStackCnt == lParam2)
                                {
                                    ret = true;
                                }
                            }
                        }
                    }
                }
                else if (eName == NAME.checkRange)
                {
                    if (ePARAM0 == PARAM0.under)
                    {
                        // The distance runs from the criteria object's position to objTarget, with
                        // param1 passed as the range. This needs a target even when the criteria
                        // object is the caster or self.
                        if(objTemp != null && objTarget!= null)
                        { 
                            Entity entTemp = (Entity)objTemp;
                            if(entTemp!= null)
                            {
                                if (GameWorldUtil.CheckMaxRange(entTemp.Position, objTarget, (int)lParam1) == true)
                                {
                                    ret = true;
                                }
                            }
                       
                        } 
                    }
                }
                else if (eName == NAME.inRangeAllies)
                {
                    // Without param0 unit every entity type is counted. param1 is the area size
                    // passed to the count.
                    ENTITY_TYPE eType = ENTITY_TYPE.COMMON_ALL;
                    if(ePARAM0 == PARAM0.unit)
                    {
                        eType = ENTITY_TYPE.UNIT;
                    }

                    int iSkillRange = (int)lParam1;
                    Entity entTemp = (Entity)objTemp;
                    if (entTemp != null)
                    {
                        // The condition passes only when the area count is zero.
                        if(GameWorld.Get().GetEntityCountInArea(entTemp, true, eType, iSkillRange) == 0)
                        {
                            ret = true;
                        }
                    }
                }
          
                break;
            }
            case CRITERIA_DATA_TYPE.ACTIVE_SKILL:
                {
                    // activeSkill is non-null here, since ACTIVE_SKILL is only chosen after that
                    // check.
                    if (eName == NAME.atkType)
                    {
                        // param0 must name the incoming skill's attack type exactly for the test
                        // to pass.
                        if (ePARAM0 == PARAM0.normal)
                        {
                            if (activeSkill.m_eAttackType == SkillActive.AttackType.normal)
                            {
                                ret = true;
                            }
                        }
                        else if (ePARAM0 == PARAM0.piercing)
                        {
                            if (activeSkill.m_eAttackType == SkillActive.AttackType.piercing)
                            {
                                ret = true;
                            }
                        }
                        else if (ePARAM0 == PARAM0.magical)
                        {
                            if (activeSkill.m_eAttackType == SkillActive.AttackType.magical)
                            {
                                ret = true;
                            }
                        }
                    }
                    else if (eName == NAME.activeSkillType)
                    {
                        if (ePARAM0 == PARAM0.code)
                        {
                            // Compares the incoming skill's own code with param1.
                            if (activeSkill.lCode == lParam1)
                            {
                                ret = true;
                            }
                        }
                    }
                    else if (eName == NAME.activeOwner)
                    {
                        // The check looks up the skill code in param1 in the incoming skill's
                        // SkillInfo.
                        if (ePARAM0 == PARAM0.skill)            // Param1 -> 스킬 코드
                        {
                            if (activeSkill.skillInfo.FindSkillCode(lParam1) == true)
                            {
                                ret = true;
                            }
                        }
                    }
                    break;
                }
        }

        // Any test that did not set ret, or whose param0 matched no branch, returns false.
        return ret;
    }
    //}
}

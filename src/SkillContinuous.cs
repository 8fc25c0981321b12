/*
 * Represents a timed effect placed on an object through its ContinuousSkillComponent. Execute runs
 * on a prototype instance: it applies the cooldown and checks every activation condition. It then
 * either refreshes and stacks an existing unique copy on the target, or builds a new triggered
 * instance, scales its duration by the target's passives, registers it and fires each event's
 * enter hook. The triggered instance's Update advances elapsed time, drives its SkillOnEvent list
 * and re-applies state effects until the duration runs out. DestroySkill then tears the events
 * down and unregisters the instance, and the Find methods let callers query passives held by its
 * events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class SkillContinuous : SkillExecutable
{
    //{ Group Type
    public enum GROUP_TYPE
    {
        stun       = 0,
        knockBack,
        instDmg,
        incATK,
        incAS,
        decRMDmg,
        slow,
        taunt, decATK,
        incRDmg, haste,
        silence,
        shaman,
        ignoreCollision,
        mindControl,
        unableMove,
        none,
        mark,
        MAX

    }
    //}
    //{ Var
    private readonly skillContInfo m_SkillData;
    /// <summary>
    /// Parsed from the row's groupType text. It is used with the code to find an existing copy on a
    /// target, and it picks which duration passives apply.
    /// </summary>
    public readonly GROUP_TYPE eGroupType;
    // CAST OBJECT
    private readonly Entity           m_ettCaster;
    private readonly GameWorldObject  m_objCaster;
    private readonly GameWorldObject m_objSelf;
    private Entity          m_ettSelf;

    /// <summary>
    /// Condition codes that must all pass before Execute applies anything.
    /// </summary>
    public readonly List<long> m_nActiveConditionCode;     
    public readonly int                     m_nCoolDown;        // milliSecond
    //
    private int     m_nDuration;        // miliSecond
    private readonly int       m_nID;
    /// <summary>
    /// Elapsed milliseconds. CoverSkill resets it to 0, which refreshes the full duration.
    /// </summary>
    private int     m_nSkillProcessTime;
    /// <summary>
    /// True only for instances built with bStartTrigger; otherwise Update returns at once.
    /// </summary>
    private bool    m_bActive;

    // delay set
    private int m_nLastUseTime;

    // Trigger ,Criteria(대상) , Condition(지속조건) , More Params
    private List< SkillOnEvent >    m_listSkillOnEvent      = new List< SkillOnEvent >();

    // Stack
    private int     m_nStackCnt   = 1;


    // Covered, Stacked 
	public SkillContinuous(skillContInfo skillData            // Skill data
		, GameWorldObject objCaster  // Caster object
		, GameWorldObject objSelf    // Criterion object
		, int nID               // Skill ID
        , SkillInfo skillinfo
		, bool bStartTrigger = false)        // Trigger if true
	{
        //{ Set member var
        lCode               = skillData.code;
        m_SkillInfo         = skillinfo;
        m_SkillData         = skillData;

		m_objCaster = objCaster;
        m_ettCaster = objCaster as Entity;

		m_objSelf = objSelf;
        m_ettSelf = m_objSelf as Entity;
		m_nID = nID;
		m_nCoolDown = skillData.cooldown;

		
        m_nLastUseTime  = 0;

        eGroupType      = (GROUP_TYPE)UnityUtil.GetEnumTypeIndexByString<GROUP_TYPE>(m_SkillData.groupType);
        m_nActiveConditionCode = skillData.activeConditionCode;
        //}

		if (bStartTrigger)
        {
            // Each event in the row becomes a SkillOnEvent bound to this instance. Non-triggered
            // instances get none, so their Update and Find methods see an empty list.
            for (int iCnt = 0; iCnt < m_SkillData.contOnEvent.Count; iCnt++)
            {
                if( m_SkillData.contOnEvent.Count == 0)
                {
                    continue;
                }
                SkillOnEvent sTemp = 
                    new SkillOnEvent(   m_SkillData.contOnEvent[iCnt],
                                        objCaster,
                                        objSelf,
                                        m_objSelf,
                                        m_nID, m_SkillInfo, this)
                                        ; 
                m_listSkillOnEvent.Add(sTemp);
            }
            
            //
            m_bActive           = true;
 
            // The stack starts at the row's initStack, replacing the default of 1.
            m_nStackCnt         = m_SkillData.initStack;
            m_nSkillProcessTime = 0;

            // The caster's passive for this code extends the base duration additively. For
            // example, 3000 ms plus a passive of 500 gives 3500 before any target scaling in
            // Execute.
            long passiveParamData = 0;
            m_ettCaster.GetPassiveData(out passiveParamData, SkillPassive.PassiveType.enhanceCont, SkillPassive.ActionType.duration, lCode);
            m_nDuration         = m_SkillData.duration + (int)passiveParamData;
		} // if 
	}
    //
    public int nDuration { get { return m_nDuration; } }
    public skillContInfo SkillData { get { return m_SkillData; } }
    public bool bIsDispel { get { return m_SkillData.isDispel; } }
    public int nID { get { return m_nID; } }
    public int nSkillProcessTime { get { return m_nSkillProcessTime; } set { m_nSkillProcessTime = value; } }
    public int nStackCnt    { get { return m_nStackCnt; } }

    // inherit methods
    public override Type GetSkillType()
    {
        return Type.Continuous;
    }

    private void CoverSkill()
    {
        m_nSkillProcessTime = 0;
    }
    private void StackSkill()
    {
        // For example, 3 stacks with initStack 2 and maxStack 4 reach 5 and are clamped to 4.
        m_nStackCnt = m_nStackCnt + m_SkillData.initStack;
        if( m_nStackCnt > m_SkillData.maxStack)
        {
            m_nStackCnt = m_SkillData.maxStack;
        }
    }

    // Returns whether to remove by it's stack
    public bool StackSpend( int nAmount)
    {
        bool bRemove = false;
        // For example, 2 stacks spending 3 clamp to 0 and report removal; the caller decides
        // whether to remove the skill.
        m_nStackCnt = m_nStackCnt - nAmount;
        if(m_nStackCnt <=0)
        {
            m_nStackCnt = 0;
            bRemove     = true;
        }
        return bRemove;
    }
    //}


    // On Update(Time Passed,, DestroySkill)
    // Applying bApply   True/False
    // Tick over or some other skill added by trigger happening
    public void Update(int nDeltaMilliSec, bool bApply)
    {
        if (m_bActive == false)
        {
            return;
        }

        // The check runs before time is added, so expiry happens one call late. With duration 1000
        // and 400 ms steps, time goes 400, 800, 1200, and the call after reaching 1200 destroys
        // the skill.
        if (m_nSkillProcessTime <= m_nDuration || m_nDuration == -1)
        {
            // Time only advances for positive durations, so a duration of -1 never reaches the
            // else branch.
            if(m_nDuration > 0)
            {
                m_nSkillProcessTime += nDeltaMilliSec;
            }
     

            // Apply Actions
            if (bApply == true)
            {
                // With bApply false the clock still runs, but no events or state effects are
                // applied.
                for (int iCnt = 0; iCnt < m_listSkillOnEvent.Count; iCnt++)
                {
                    m_listSkillOnEvent[iCnt].Update(nDeltaMilliSec);
                }

                if( m_ettSelf != null )
                {
                    // State effects are re-set on every applied tick, and codes of 0 or below are
                    // skipped.
                    for( int i=0; i<m_SkillData.stateEffectCode.Count; i++ )
                    {
                        if( m_SkillData.stateEffectCode[i] > 0 )
                            m_ettSelf.SetStateEffectAuto( m_SkillData.stateEffectCode[i] );
                    }
                }
            }
        }
        else
        {
            // Events get their duration-over notice before DestroySkill sends the done notice and
            // destroys them.
            for (int iCnt = 0; iCnt < m_listSkillOnEvent.Count; iCnt++)
            {
                m_listSkillOnEvent[iCnt].OnDurationOver();
            }

            DestroySkill();
        }
    }

    public void DestroySkill()
    {
        // Each event is notified and destroyed, then the list is cleared so later Update or Find
        // calls see no events. Finally this instance is unregistered from its self object's
        // component.
        for (int iCnt = 0; iCnt < m_listSkillOnEvent.Count; iCnt++)
        {
            m_listSkillOnEvent[iCnt].OnContinuousSkillDone();
            m_listSkillOnEvent[iCnt].Destroy();
        }
        m_listSkillOnEvent.Clear();

        ContinuousSkillComponent sComp = m_objSelf.GetComponent(GameWorldObject.COMPONENT.SKILL_CONTINUOUSE) as ContinuousSkillComponent;
        if (sComp != null)
        {
            sComp.RemoveContinuousSkill(this);
        }
    }

    public override void Execute(GameWorldObject objCaster, GameWorldObject objTarget, GameWorldObject objCriterion, int nStackCount, object[] listParam, SkillContinuous parent)
    {
        // Cooldown gate. A last use time of 0 marks first use, which always passes; otherwise,
        // with cooldown 1000 and a last use at 5000, calls are blocked until 6000.
        int iDelay = GameWorld.Get().GetGamePlayProcessTime() - m_nLastUseTime;

        if ( iDelay < m_nCoolDown)
        {
            if( m_nLastUseTime != 0)
                return;
        }
        // The use time is recorded before the conditions run, so a failed condition still starts
        // the cooldown.
        m_nLastUseTime     = GameWorld.Get().GetGamePlayProcessTime();

        // Check Ting skill Condition
        bool bIsSkillActive = true;
        for (int iCnt = 0; iCnt < m_nActiveConditionCode.Count;iCnt++ )
        {
            // No self object is passed, so conditions using the self criteria see null.
            if (SkillCondition.CheckCondition(m_nActiveConditionCode[iCnt], objCaster, objTarget, null, listParam) == false)
            {
                bIsSkillActive = false;
                break;
            }
        }
        if( bIsSkillActive == false)
        {
            return;
        }







        // A target without a continuous component gets nothing.
        ContinuousSkillComponent sComp = objTarget.GetComponent(GameWorldObject.COMPONENT.SKILL_CONTINUOUSE) as ContinuousSkillComponent;
        if (sComp != null)
        {
            // Check if skill already Exist! 
            SkillContinuous sExistSkill = sComp.GetSkillContinuousByCode(eGroupType, m_SkillData.code);
            // A unique skill already on the target is refreshed if coverable, and also stacked if
            // stackable; a non-coverable one is left untouched. A non-unique skill falls through
            // to adding another copy.
            if (sExistSkill != null && m_SkillData.unique == true)
            {
                if (m_SkillData.coverable == true)
                {
                    sExistSkill.CoverSkill();
                    if (m_SkillData.stackable == true)
                    {
                        sExistSkill.StackSkill();
                    }
                }
            }
            // Add New
            else
            {
                Entity entTarget = (objTarget as Entity);
                // The group type text none skips the immunity check.
                if( m_SkillData.groupType.Equals("none") == false && entTarget != null)
                {
                    if (entTarget.CheckImmuneGroupType(m_SkillData.groupType))
                    {
                        return;
                    }
                }

                // The new copy keeps the prototype's caster but uses the target as its self
                // object, with ID 0.
                SkillContinuous sCont = new SkillContinuous(m_SkillData, m_objCaster, objTarget, 0, m_SkillInfo, true);

                long passiveParamData = 0;
                bool bIsMezGroupType = true;
                // Only these five group types count as crowd control, and their duration passives
                // come from the target, not the caster.
                switch (sCont.eGroupType)
                {
                    case GROUP_TYPE.silence:
                        entTarget.GetPassiveData(out passiveParamData, SkillPassive.PassiveType.enhanceCont, SkillPassive.ActionType.silenceDuration);
                        break;

                    case GROUP_TYPE.stun:
                        entTarget.GetPassiveData(out passiveParamData, SkillPassive.PassiveType.enhanceCont, SkillPassive.ActionType.stunDuration);
                        break;

                    case GROUP_TYPE.unableMove:
                        entTarget.GetPassiveData(out passiveParamData, SkillPassive.PassiveType.enhanceCont, SkillPassive.ActionType.unableMoveDuration);
                        break;

                    case GROUP_TYPE.taunt:
                        entTarget.GetPassiveData(out passiveParamData, SkillPassive.PassiveType.enhanceCont, SkillPassive.ActionType.tauntDuration);
                        break;

                    case GROUP_TYPE.slow:
                        entTarget.GetPassiveData(out passiveParamData, SkillPassive.PassiveType.enhanceCont, SkillPassive.ActionType.slowDuration);
                        break;

                    default:
                        bIsMezGroupType = false;
                        break;
                }

                if (bIsMezGroupType)
                {
                    long additionalEnhanceMez = 0;
                    // Crowd-control types also add the target's general mez-duration passive. For
                    // example, a stun passive of 10000 plus a mez passive of 5000 gives 15000.
                    entTarget.GetPassiveData(out additionalEnhanceMez, SkillPassive.PassiveType.enhanceCont, SkillPassive.ActionType.mezDuration);
                    passiveParamData += additionalEnhanceMez;
                }

                if (passiveParamData != 0)
                {
                    int     iContinuousDuration = sCont.m_nDuration;
                    // The passive total is added to a base of 100000 before being passed as the
                    // ratio; for example, -20000 gives 80000.
                    int     nRatio = 100000 + (int)passiveParamData;
                    sCont.m_nDuration   = GameWorldUtil.GetMultipleRatio(iContinuousDuration, nRatio);
                }
  
                // Enter events fire only after the copy is registered on the target.
                sComp.AddContinuousSkill(sCont);

                // Excute On Enter Event
                for (int iCnt = 0; iCnt < sCont.m_listSkillOnEvent.Count; iCnt++)
                {
                    sCont.m_listSkillOnEvent[iCnt].OnContinuousSkillEnter();
                }
            }
        }

        return;
    }

    public bool FindPassivebuffType( SkillPassive.PassiveType type)
    {
        bool ret = false;

        // When the mez type is requested, passives whose param0 is one of these names also count.
        string[] mezTypeBuff = new string[] { 
            "unableMove", "slow" 
        };
        
        if( m_listSkillOnEvent != null)
        {
            for (int iCnt = 0; iCnt < m_listSkillOnEvent.Count; iCnt++)
            {
                List<SkillExecutable> lSkillExe = m_listSkillOnEvent[iCnt].FindPassive();
                if (lSkillExe != null && lSkillExe.Count > 0)
                {
                    SkillPassive temp;
                    for (int iCnt2 = 0; iCnt2 < lSkillExe.Count; iCnt2++)
                    {
                        temp = lSkillExe[iCnt2] as SkillPassive;
                        if (temp != null)
                        {
                            // Returns on the first passive of the requested type, scanning events
                            // in list order.
                            if (temp.m_ePassiveType == type)
                            {
                                return true;
                            }
                            else if( type == SkillPassive.PassiveType.mez)
                            {
                                for (int cnt = 0; cnt < mezTypeBuff.Length; cnt++)
                                {
                                    if(temp.m_skillData.param0.Equals(mezTypeBuff[cnt]))
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return ret;

    }

    public bool FindPassiveMezMove()
    {
        bool ret = false;

        if( m_listSkillOnEvent != null)
        {
            for (int iCnt = 0; iCnt < m_listSkillOnEvent.Count; iCnt++)
            {
                List<SkillExecutable> lSkillExe = m_listSkillOnEvent[iCnt].FindPassive();
                if (lSkillExe != null && lSkillExe.Count > 0)
                {
                    SkillPassive temp;
                    for (int iCnt2 = 0; iCnt2 < lSkillExe.Count; iCnt2++)
                    {
                        temp = lSkillExe[iCnt2] as SkillPassive;
                        if (temp != null)
                        {
                            // A passive counts as movement-stopping if it is unableMove, or a
                            // moveSpeed action whose param2 is 0 or below.
                            if (temp.m_eActionType == SkillPassive.ActionType.unableMove)
                            {
                                return true;
                            }
                            else if (temp.m_eActionType == SkillPassive.ActionType.moveSpeed && temp.m_skillData.param2 <= 0)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return ret;
    }

    public SkillPassive FindPassiveType( SkillPassive.PassiveType type )
    {
        if( m_listSkillOnEvent != null)
        {
            for (int iCnt = 0; iCnt < m_listSkillOnEvent.Count; iCnt++)
            {
                List<SkillExecutable> lSkillExe = m_listSkillOnEvent[iCnt].FindPassive();
                if (lSkillExe != null && lSkillExe.Count > 0)
                {
                    SkillPassive temp;
                    for (int iCnt2 = 0; iCnt2 < lSkillExe.Count; iCnt2++)
                    {
                        temp = lSkillExe[iCnt2] as SkillPassive;
                        if (temp != null)
                        {
                            // The first match in event order wins; null is returned if there is
                            // none.
                            if (temp.m_ePassiveType == type)
                            {
                                return temp;
                            }
                        }
                    }
                }
            }
        }
        return null;
    }
}

/*
 * Manages one skill slot of a caster: a base skill at index 0 plus any linked skills, the slot
 * state (standby, using, cool time, use time, toggle) and the cool-time and use-time counters. The
 * link type decides the state machine that Update runs after it advances the current SkillInfo
 * each frame. Execute checks conditions, battle state, range and busy state, and then starts the
 * current skill. TriggerSkill, and the LINEAR_ACTIVE branch of Update, move m_nCurSkillIndex
 * between the linked skills. SetState is the shared entry for every state change and adjusts the
 * counters for the new state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActiveSkillSlot
{
    /// <summary>
    /// One linked skill as passed to AddLinkSkill. For LINEAR_ACTIVE, lParam is the use-time window
    /// in which the skill at the matching m_listSkillInfo index (list index + 1) can still be used.
    /// </summary>
    private struct LinkSkillData
    {
        public long lSkillID;
        public SKILL_LINK_TYPE eLinkType;
        public long lParam;

        public LinkSkillData(long skillID, SKILL_LINK_TYPE eLinkType, long param)
        {
            this.lSkillID = skillID;
            this.eLinkType = eLinkType;
            this.lParam = param;
        }
    }

    public enum SKILL_LINK_TYPE
    {
        STAND_ALONE,        // 다른 스킬이랑 연계되지 않고 단독사용되는 스킬
        LINEAR_ACTIVE,      // 순차 발동형 스킬, Link스킬 순서대로 발동
        TRIGGER,            // 트리거 유발에 의해 발동되는 스킬, Link된 스킬중에 하나, 다른 LinkSkill은 준비 쿨 상태 (소환형 스킬 종류에서 소환해제처럼)
        SWITCH,             // 두개 이상의 스킬을 한 스킬처럼 사용하는 스킬(토글스킬과는 다름)
    };

    public enum SKILL_SLOT_STATE
    {
        STANDBY,        // 대기 상태
        USING,          // 현재 사용중
        COOL_TIME,      // 종료후 쿨다운 대기
        USE_TIME,       // 사용후 다른 스킬로 대체되기까지의 대기, 보통 다음 액션이 선입력된 상태
        TOGGLE,         // 토글 상태
    };

    /// <summary>
    /// Each AddLinkSkill call overwrites this, and so does each pass of the constructor loop, so it
    /// ends as the type of the last link, or STAND_ALONE if there are no links.
    /// </summary>
    private SKILL_LINK_TYPE                     m_eLinkType;
    /// <summary>
    /// Index 0 is the base skill. Index k (k ≥ 1) is the skill of m_listLinkSkillInfo[k - 1].
    /// </summary>
    private List<SkillInfo>                     m_listSkillInfo      = new List<SkillInfo>();
    private List<LinkSkillData>                 m_listLinkSkillInfo  = new List<LinkSkillData>();
    private SKILL_SLOT_STATE                    m_eState;
    private int                                 m_nCurSkillIndex;
    private Entity                              m_ettCaster;
    public long                                 m_lCode;
    /// <summary>
    /// Can go negative while USING, because ReduceSkillCoolTime does not clamp in that state.
    /// SetState(COOL_TIME) adds to this value rather than replacing it.
    /// </summary>
    private int                                 m_nRemainCoolTime;
    private int                                 m_nRemainUseTime;
    /// <summary>
    /// Length of the last COOL_TIME or USE_TIME that was set. Later reductions do not change it.
    /// </summary>
    private int                                 m_nTotalTime;
    public bool                                 m_toggleState;
    /// <summary>
    /// Starts true. UpdateSkillActivation changes it only for the farthestInRange and
    /// nearestInRange target types, so for other target types it keeps its last value.
    /// </summary>
    private bool                                m_skillActivation = true;

    public ActiveSkillSlot(long lSkillID, Entity caster)
    {
        m_lCode     = lSkillID;
        m_ettCaster = caster;

        m_eLinkType = SKILL_LINK_TYPE.STAND_ALONE;
        m_listSkillInfo.Insert(0, new SkillInfo(lSkillID, m_ettCaster, this));
        // The base skill's changeSkill and triggerSkill events call AddLinkSkill while it is built
        // above, so this loop creates the SkillInfo of each linked skill after index 0.
        for (int i = 0; i < m_listLinkSkillInfo.Count; ++i)
        {
            if (m_eLinkType == ActiveSkillSlot.SKILL_LINK_TYPE.SWITCH || m_eLinkType == ActiveSkillSlot.SKILL_LINK_TYPE.LINEAR_ACTIVE || m_eLinkType == ActiveSkillSlot.SKILL_LINK_TYPE.TRIGGER)
            {
                if (m_eLinkType != m_listLinkSkillInfo[i].eLinkType)
                {
                    UnityEngine.Debug.Log("SkillLinkData error!!");
                }
            }
            m_eLinkType = m_listLinkSkillInfo[i].eLinkType;
            m_listSkillInfo.Add(new SkillInfo(m_listLinkSkillInfo[i].lSkillID, caster, this));
        }
        m_nCurSkillIndex = 0;
        m_toggleState    = false;
    }
    public SKILL_SLOT_STATE eState
    {
        get { return m_eState; }
    }
    public int nCurSkillIndex
    {
        get { return m_nCurSkillIndex; }
    }
    public Entity ettCaster
    {
        get { return m_ettCaster; }
    }
    public int nRemainCoolTime
    {
        get { return m_nRemainCoolTime; }
    }
    public int nRemainUseTime
    {
        get { return m_nRemainUseTime; }
    }

    public int nTotalTime
    {
        get { return m_nTotalTime; }
    }

    /// <summary>
    /// Reductions made during COOL_TIME stop at 0, and Update then returns the slot to STANDBY on
    /// its next countdown. Reductions made during USING may go below zero and come off the coming
    /// cool time. Example: −500 while USING, then a cool time of 3000, leaves 2500. Other states
    /// ignore the call.
    /// </summary>
    public void ReduceSkillCoolTime(int nTime)
    {
        if (m_eState == SKILL_SLOT_STATE.COOL_TIME)
        {
            m_nRemainCoolTime = Mathf.Max(0, m_nRemainCoolTime - nTime);
        }
        else if (m_eState == SKILL_SLOT_STATE.USING)
        {
            m_nRemainCoolTime = m_nRemainCoolTime - nTime;
        }
    }

    public bool m_useableInMez
    {
        get { return m_listSkillInfo[m_nCurSkillIndex].dataSkillInfo.useableInMez; }
    }

    public bool GetSkillActivation()
    {
        return m_skillActivation;
    }

    /// <summary>
    /// Asks the world whether any suitable target exists within nMaxRange and stores the answer.
    /// The target found is discarded. Enemy relations pass false for bCallingForAssistance, and
    /// every other relation passes true.
    /// </summary>
    private void UpdateSkillActivation(SkillInfo info)
    {
        Entity target;
        bool bCallingForAssistance = true;
        int range = info.nMaxRange;
        if (info.eActiveTargetType == SkillInfo.ActiveTargetType.farthestInRange)
        {
            if (info.eActiveTargetRelation == SkillInfo.ActiveTargetRelation.enemy || info.eActiveTargetRelation == SkillInfo.ActiveTargetRelation.enemyHero || info.eActiveTargetRelation == SkillInfo.ActiveTargetRelation.enemyUnit)
            {
                bCallingForAssistance = false;
            }
            // highestHpFU has a case only in the nearestInRange branch, so here it falls to the
            // default entity search.
            switch (info.eActiveTargetRelation)
            {
                case SkillInfo.ActiveTargetRelation.enemyUnit:
                case SkillInfo.ActiveTargetRelation.friendUnit:
                    m_skillActivation = GameWorld.Get().GetAutoSuitableTarget(out target, m_ettCaster, 0, range, bCallingForAssistance, ENTITY_TYPE.COMMON_UNIT, GameWorldObjectManager.TargetSortType.FURTHERMOST);
                    break;
                case SkillInfo.ActiveTargetRelation.enemyHero:
                    m_skillActivation = GameWorld.Get().GetAutoSuitableTarget(out target, m_ettCaster, 0, range, bCallingForAssistance, ENTITY_TYPE.HERO, GameWorldObjectManager.TargetSortType.FURTHERMOST);
                    break;
                default:
                    m_skillActivation = GameWorld.Get().GetAutoSuitableTarget(out target, m_ettCaster, 0, range, bCallingForAssistance, ENTITY_TYPE.COMMON_ENTITY, GameWorldObjectManager.TargetSortType.FURTHERMOST);
                    break;
            }
        }
        else if (info.eActiveTargetType == SkillInfo.ActiveTargetType.nearestInRange)
        {
            if (info.eActiveTargetRelation == SkillInfo.ActiveTargetRelation.enemy || info.eActiveTargetRelation == SkillInfo.ActiveTargetRelation.enemyHero || info.eActiveTargetRelation == SkillInfo.ActiveTargetRelation.enemyUnit)
            {
                bCallingForAssistance = false;
            }
            switch (info.eActiveTargetRelation)
            {
                case SkillInfo.ActiveTargetRelation.highestHpFU:
                    m_skillActivation = GameWorld.Get().GetAutoSuitableTarget(out target, m_ettCaster, 0, range, bCallingForAssistance, ENTITY_TYPE.COMMON_UNIT, GameWorldObjectManager.TargetSortType.CURHP_HIGH);
                    break;
                case SkillInfo.ActiveTargetRelation.enemyUnit:
                case SkillInfo.ActiveTargetRelation.friendUnit:
                    m_skillActivation = GameWorld.Get().GetAutoSuitableTarget(out target, m_ettCaster, 0, range, bCallingForAssistance, ENTITY_TYPE.COMMON_UNIT, GameWorldObjectManager.TargetSortType.NEAREST);
                    break;
                case SkillInfo.ActiveTargetRelation.enemyHero:
                    m_skillActivation = GameWorld.Get().GetAutoSuitableTarget(out target, m_ettCaster, 0, range, bCallingForAssistance, ENTITY_TYPE.HERO, GameWorldObjectManager.TargetSortType.NEAREST);
                    break;
                default:
                    m_skillActivation = GameWorld.Get().GetAutoSuitableTarget(out target, m_ettCaster, 0, range, bCallingForAssistance, ENTITY_TYPE.COMMON_ENTITY, GameWorldObjectManager.TargetSortType.NEAREST);
                    break;
            }
        }
    }
    /// <summary>
    /// Acts only for STAND_ALONE slots. A toggle that is on has its continuous skills removed and
    /// enters cool time. A non-toggle skill enters cool time only when its SkillInfo is DONE, not
    /// when it is STOP as in Update.
    /// </summary>
    public void CloseSkillState()
    {
        switch (m_eLinkType)
        {
            case SKILL_LINK_TYPE.STAND_ALONE:
                if (GetCurrentSkillData().eActiveType == SkillInfo.ActiveType.toggle || GetCurrentSkillData().eActiveType == SkillInfo.ActiveType.toggleChanneling)
                {
                    if(ettCaster != null)
                    {
                        // Clears the channeling flag for any toggle skill, whether or not the
                        // toggle is on.
                        ettCaster.m_toggleChanneling = false;
                    }
                    if (m_toggleState)
                    {
                        Entity caster = m_ettCaster;
                        if (caster != null)
                        {
                            ContinuousSkillComponent cmpCont = caster.GetComponent(GameWorldObject.COMPONENT.SKILL_CONTINUOUSE) as ContinuousSkillComponent;
                            if (cmpCont != null)
                            {
                                for (int i = 0; i < m_listSkillInfo[m_nCurSkillIndex].dataSkillInfo.skillOnEvent.Count; ++i)
                                {
                                    for (int j = 0; j < m_listSkillInfo[m_nCurSkillIndex].dataSkillInfo.skillOnEvent[i].List_lValue.Count; ++j)
                                    {
                                        // The inner loop removes each skill code listed in every
                                        // event once, so every continuous skill of the toggle is
                                        // removed.
                                        cmpCont.RemoveContinuousSkill(m_listSkillInfo[m_nCurSkillIndex].dataSkillInfo.skillOnEvent[i].List_lValue[j]);
                                    }
                                }
                            }
                        }
                        m_toggleState = false;
                        SetState(SKILL_SLOT_STATE.COOL_TIME, GetCurrentSkillData().nCoolTime);
                    }
                }
                else
                {
                    if (m_listSkillInfo[m_nCurSkillIndex].eState == SkillInfo.SKILL_INFO_STATE.DONE)
                    {
                        SetState(SKILL_SLOT_STATE.COOL_TIME, GetCurrentSkillData().nCoolTime);
                    }
                }
                break;
        }
    }
    /// <summary>
    /// The current SkillInfo is updated first, so that the state checks below see this frame's
    /// result. isSkillUse gates only the STAND_ALONE cool-time countdown, and SWITCH slots change
    /// no slot state here.
    /// </summary>
    public void Update(int nDeltaMilliSec, bool isSkillUse = true)
    {
        m_listSkillInfo[m_nCurSkillIndex].UpdateSkillInfo(nDeltaMilliSec);

        if (m_listSkillInfo[m_nCurSkillIndex].eState == SkillInfo.SKILL_INFO_STATE.IDLE)
        {
            UpdateSkillActivation(m_listSkillInfo[m_nCurSkillIndex]);
        }

        switch (m_eLinkType)
        {
            case SKILL_LINK_TYPE.STAND_ALONE:
                if (GetCurrentSkillData().eActiveType == SkillInfo.ActiveType.toggle || GetCurrentSkillData().eActiveType == SkillInfo.ActiveType.toggleChanneling)
                {
                    // While the toggle is on, the slot is put back to TOGGLE every frame. Once
                    // Execute turns it off, the next Update moves TOGGLE to COOL_TIME.
                    if (m_toggleState)
                    {
                        SetState(SKILL_SLOT_STATE.TOGGLE, 0);
                    }
                    else
                    {
                        if (m_eState == SKILL_SLOT_STATE.TOGGLE)
                        {
                            SetState(SKILL_SLOT_STATE.COOL_TIME, GetCurrentSkillData().nCoolTime);
                        }
                    }
                }
                else
                {
                    // Checked on every Update, so each frame in which the SkillInfo reports DONE
                    // or STOP calls SetState(COOL_TIME), and that call adds nCoolTime again.
                    if (m_listSkillInfo[m_nCurSkillIndex].eState == SkillInfo.SKILL_INFO_STATE.DONE || m_listSkillInfo[m_nCurSkillIndex].eState == SkillInfo.SKILL_INFO_STATE.STOP)
                    {
                        SetState(SKILL_SLOT_STATE.COOL_TIME, GetCurrentSkillData().nCoolTime);
                    }
                }
                // When the countdown reaches zero, STANDBY resets the counter to 0 and drops any
                // overshoot. Example: 10 remaining and a delta of 16 gives −6, and the slot goes
                // to STANDBY.
                if (m_eState == SKILL_SLOT_STATE.COOL_TIME && isSkillUse)
                {
                    m_nRemainCoolTime -= nDeltaMilliSec;
                    if (m_nRemainCoolTime <= 0)
                    {
                        SetState(SKILL_SLOT_STATE.STANDBY, 0);
                    }
                }
                break;
            case SKILL_LINK_TYPE.TRIGGER:
                if (m_listSkillInfo[m_nCurSkillIndex].eState == SkillInfo.SKILL_INFO_STATE.DONE || m_listSkillInfo[m_nCurSkillIndex].eState == SkillInfo.SKILL_INFO_STATE.STOP)
                {
                    // Returns to the base skill before the cool time is read, so the base skill's
                    // nCoolTime applies whichever linked skill just ended.
                    m_nCurSkillIndex = 0;
                    SetState(SKILL_SLOT_STATE.COOL_TIME, GetCurrentSkillData().nCoolTime);
                }
                if (m_eState == SKILL_SLOT_STATE.COOL_TIME)
                {
                    m_nRemainCoolTime -= nDeltaMilliSec;
                    if (m_nRemainCoolTime <= 0)
                    {
                        SetState(SKILL_SLOT_STATE.STANDBY, 0);
                    }
                }
                break;
            case SKILL_LINK_TYPE.LINEAR_ACTIVE:
                if (m_listSkillInfo[m_nCurSkillIndex].eState == SkillInfo.SKILL_INFO_STATE.DONE || m_listSkillInfo[m_nCurSkillIndex].eState == SkillInfo.SKILL_INFO_STATE.STOP)
                {
                    // Example with a base skill and two links: when skill 0 ends, the index
                    // becomes 1 and USE_TIME is set from link[0].lParam. When skill 2 ends, the
                    // index becomes 3, which is not less than the count of 3, so the slot goes
                    // back to index 0 and enters cool time.
                    m_nCurSkillIndex++;
                    if (m_nCurSkillIndex >= m_listSkillInfo.Count)
                    {
                        m_nCurSkillIndex = 0;
                        SetState(SKILL_SLOT_STATE.COOL_TIME, GetCurrentSkillData().nCoolTime);
                    }
                    else
                    {
                        int nValue = (int)m_listLinkSkillInfo[m_nCurSkillIndex - 1].lParam;
                        SetState(SKILL_SLOT_STATE.USE_TIME, nValue);
                    }
                }
                if (m_eState == SKILL_SLOT_STATE.COOL_TIME)
                {
                    m_nRemainCoolTime -= nDeltaMilliSec;
                    if (m_nRemainCoolTime <= 0)
                    {
                        SetState(SKILL_SLOT_STATE.STANDBY, 0);
                    }
                }
                else if (m_eState == SKILL_SLOT_STATE.USE_TIME)
                {
                    // If the next skill is not used before the window closes, the chain resets to
                    // the base skill and enters the base skill's cool time. Execute does not
                    // reject USE_TIME, so the next skill can be started during the window.
                    m_nRemainUseTime -= nDeltaMilliSec;
                    if (m_nRemainUseTime <= 0)
                    {
                        m_nCurSkillIndex = 0;
                        SetState(SKILL_SLOT_STATE.COOL_TIME, GetCurrentSkillData().nCoolTime);
                    }
                }
                break;
            case SKILL_LINK_TYPE.SWITCH:
                break;
        }
    }
    /// <summary>
    /// Returns true when the skill was executed or a toggle was turned on. It returns false when a
    /// condition fails, the caster is out of battle, the target is out of range, the slot is busy,
    /// or a toggle is turned off. A normal attack skips every check and every state change.
    /// bTriggerSkill bypasses only the busy check.
    /// </summary>
    public bool Execute(GameWorldObject objCriterial, bool bNormalAttack = false, bool bTriggerSkill = false)
    {
        bool bToggleChanneling;
        // A toggleChanneling skill that is being channeled has its flag cleared when the slot is
        // executed again.
        bToggleChanneling = (GetCurrentSkillData().eActiveType == SkillInfo.ActiveType.toggleChanneling) && ettCaster.GetCurrentState() == Entity.STATE.TOGGLECHANNELING_SKILL_USE;

        if(bToggleChanneling)
        {
           ettCaster.m_toggleChanneling = false;
        }

        if (bNormalAttack == false)
        {
            Entity caster = m_ettCaster;
            // The skill label is posted for the local player's hero before any check runs, so it
            // is posted even if execution then fails.
            if (caster != null && caster.eEntityType == ENTITY_TYPE.HERO && caster.ePlayerType == GameWorld.Get().eUserPlayerType)
            {
                GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UI_SKILLINFO_LABEL, new UIInGameSkillInfoLabel.SkillInfoMsgData(GetCurrentSkillData().lCode, ettCaster.ePlayerType, false, 3.5f), null);
            }
        }

        if (bNormalAttack == false)
        {
            bool bConditionCheck = true;
            List<long> activeConditionCode = GetActiveConditionCode();
            // Every condition must pass. A null or empty condition list passes.
            if (activeConditionCode != null && activeConditionCode.Count > 0)
            {
                for (int i = 0; i < activeConditionCode.Count; ++i)
                {
                    if (SkillCondition.CheckCondition(activeConditionCode[i], ettCaster, objCriterial, ettCaster) == false)
                    {
                        bConditionCheck = false;
                        break;
                    }
                }
                if (bConditionCheck == false)
                {
                    return false;
                }
            }

            // Only GameEntityObject casters must be in battle state.
            if (m_ettCaster.GetGameWorldObjectType() == GameWorldObject.Type.GameEntityObject && m_ettCaster.CheckInBattleState() == false)
            {
                return false;
            }

            // A nMaxRange of 0 or less means no range limit. The range check still runs, but it
            // can reject only when nMaxRange is positive.
            if (GameWorldUtil.CheckMaxRange(m_ettCaster.Position, objCriterial, GetCurrentSkillData().nMaxRange) == false && GetCurrentSkillData().nMaxRange > 0)
            {
                return false;
            }
        }

        // Execute Skill
        if (bNormalAttack)
        {
            m_listSkillInfo[m_nCurSkillIndex].Execute(objCriterial, bNormalAttack);
        }
        else
        {
            if (eState == SKILL_SLOT_STATE.USING || eState == SKILL_SLOT_STATE.COOL_TIME)
            {
                if (bTriggerSkill == false)
                {
                    return false;
                }
            }
            if (GetCurrentSkillData().eActiveType == SkillInfo.ActiveType.toggle || GetCurrentSkillData().eActiveType == SkillInfo.ActiveType.toggleChanneling)
            {
                // A second press turns the toggle off and returns false without setting cool time.
                // Update's TOGGLE branch applies the cool time on the next frame.
                if (m_toggleState == false)
                {
                    m_toggleState = true;
                    m_listSkillInfo[m_nCurSkillIndex].Execute(objCriterial, bNormalAttack);
                    SetState(SKILL_SLOT_STATE.TOGGLE, 0);
                }
                else
                {
                    Entity caster = m_ettCaster;
                    if (caster != null)
                    {
                        ContinuousSkillComponent cmpCont = caster.GetComponent(GameWorldObject.COMPONENT.SKILL_CONTINUOUSE) as ContinuousSkillComponent;
                        if (cmpCont != null)
                        {
                            for (int i = 0; i < m_listSkillInfo[m_nCurSkillIndex].dataSkillInfo.skillOnEvent.Count; ++i)
                            {
                                for (int j = 0; j < m_listSkillInfo[m_nCurSkillIndex].dataSkillInfo.skillOnEvent[i].List_lValue.Count; ++j)
                                {
                                    cmpCont.RemoveContinuousSkill(m_listSkillInfo[m_nCurSkillIndex].dataSkillInfo.skillOnEvent[i].List_lValue[j]);
                                }
                            }
                        }
                    }
                    m_toggleState = false;
                    return false;
                }
            }
            else
            {
                m_listSkillInfo[m_nCurSkillIndex].Execute(objCriterial, bNormalAttack);
                // Update moves the slot from USING to COOL_TIME once the SkillInfo reports DONE or
                // STOP.
                SetState(SKILL_SLOT_STATE.USING, 0);
            }
        }

        return true;
    }

    /// <summary>
    /// Has an effect only in USING. In other states the running skill is left alone.
    /// </summary>
    public void StopUsingSkill()
    {
        if (eState == SKILL_SLOT_STATE.USING)
        {
            m_listSkillInfo[m_nCurSkillIndex].Stop();
            SetState(SKILL_SLOT_STATE.COOL_TIME, GetCurrentSkillData().nCoolTime);
        }
    }
    /// <summary>
    /// The state is stored before the switch, so the LINEAR_ACTIVE index reset sees the new state.
    /// Cool time is added to any value left in m_nRemainCoolTime. USING and TOGGLE leave the
    /// counters unchanged.
    /// </summary>
    public void SetState(SKILL_SLOT_STATE eState, int nParam)
    {
        m_eState = eState;
        switch (eState)
        {
            case SKILL_SLOT_STATE.STANDBY:
                m_nRemainCoolTime = 0;
                break;
            case SKILL_SLOT_STATE.COOL_TIME:
                if (m_eLinkType == SKILL_LINK_TYPE.LINEAR_ACTIVE)
                {
                    m_nCurSkillIndex = 0;
                }
                m_nRemainCoolTime += nParam;
                m_nTotalTime = nParam;
                break;
            case SKILL_SLOT_STATE.USE_TIME:
                m_nTotalTime = m_nRemainUseTime = nParam;
                break;
        }
    }

    public SkillInfo.ActiveTargetType GetActiveTargetType()
    {
        return m_listSkillInfo[m_nCurSkillIndex].eActiveTargetType;
    }

    public SkillInfo.ActiveTargetRelation GetActiveTargetRelation()
    {
        return m_listSkillInfo[m_nCurSkillIndex].eActiveTargetRelation;
    }

    public List<long> GetActiveConditionCode()
    {
        return m_listSkillInfo[m_nCurSkillIndex].dataSkillInfo.activeConditionCode;
    }

    /// <summary>
    /// Records only the link data. The link's SkillInfo is built by the constructor loop over
    /// m_listLinkSkillInfo.
    /// </summary>
    public void AddLinkSkill(long SkillID, ActiveSkillSlot.SKILL_LINK_TYPE eLinkType, long param)
    {
        m_eLinkType = eLinkType;
        m_listLinkSkillInfo.Add(new LinkSkillData(SkillID, eLinkType, param));
    }

    public SkillInfo GetCurrentSkillData()
    {
        return m_listSkillInfo[m_nCurSkillIndex];
    }

    public void TriggerSkill(long SkillID, GameWorldObject objTarget)
    {
        int index = GetSkillIndex(SkillID);
        // A result of 0 (the base skill) and −1 (not found) are both ignored, so only linked
        // skills can be triggered.
        if (index > 0)
        {
            m_listSkillInfo[m_nCurSkillIndex].Stop();
            m_nCurSkillIndex = index;
            // Hands this slot back to the caster to run the now-current triggered skill. The
            // TRIGGER branch of Update returns to index 0 when that skill ends.
            m_ettCaster.UseTriggerSkill(this, objTarget);
        }
    }
    /// <summary>
    /// Returns the first SkillInfo whose data code matches, or −1 if none matches.
    /// </summary>
    private int GetSkillIndex(long SkillID)
    {
        int index = -1;
        for (int i = 0; i < m_listSkillInfo.Count; ++i)
        {
            if (m_listSkillInfo[i].dataSkillInfo.code == SkillID)
            {
                index = i;
                break;
            }
        }
        return index;
    }
}

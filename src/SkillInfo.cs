/*
 * Runs one skill from a table row through a timed state machine. The constructor looks up the row,
 * parses its string fields into enums, and builds a list of timed effects and a list of
 * SkillOnEvent handlers. Execute arms the skill against a target. UpdateSkillInfo must then be
 * called every frame with elapsed milliseconds to advance a shared clock. That clock fires each
 * effect once and moves the state from WAIT_DELAY to WAIT_ACTION_END, where handlers run in order,
 * then to DONE or STOP, which notify the caster before the state returns to STANDBY. A static
 * helper applies deck and system buffs for players without building an instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillInfo
{
    /// <summary>
    /// Row from the skill table. When the lookup fails it stays default, and the enum fields below
    /// keep their zero values.
    /// </summary>
    private readonly skillInfo m_SkillInfoData;
    private readonly ActionType m_eActionType;
    private readonly ActiveType m_eActiveType;
    private readonly ActiveTargetType m_eActiveTargetType;
    private readonly ActiveTargetRelation m_eActiveTargetRelation;
    public readonly ActiveSkillSlot SkillSlot;
    /// <summary>
    /// Milliseconds since the current run started, counted from zero, or from delayTime when
    /// executed at once. It is compared with the row's delayTime and actionTime and with each
    /// effect's m_nTime.
    /// </summary>
    private int m_nSkillProcessTime;

    /// <summary>
    /// Handlers fire in index order. m_nEventIdx is the next one to fire, and m_nEventMax is fixed
    /// at the list count after construction, so a paused run resumes where it stopped.
    /// </summary>
    private readonly List<SkillOnEvent> m_listSkillOnEvent = new List<SkillOnEvent>();
    private int m_nEventIdx;
    private int m_nEventMax;

    private GameWorldObject m_objCaster;
    /// <summary>
    /// The caster as an Entity, or null when it is some other GameWorldObject; in that case
    /// cooldown bonuses are skipped.
    /// </summary>
    private Entity ettCaster;
    private GameWorldObject m_ettTarget;

	/// <summary>
	/// Pending pause in milliseconds before more handlers fire. While it is positive it halts the
	/// firing loop, and UpdateSkillInfo counts it down. It is set through SetSkillDelay and cleared
	/// by Execute.
	/// </summary>
	private int nSkillDelay;

    private List<EffectData> m_listEffectData = new List<EffectData>();
	/// <summary>
	/// One timed effect of the skill, with its effect type and, where the tables provide one, the
	/// name of its sound. m_bPlay marks it as already fired in the current run.
	/// </summary>
	public class EffectData
	{
		
		public readonly int m_nTime;
		public readonly EFFECT_TYPE m_eEffectType;
		public bool m_bPlay;
		public long soundCode;
		public string soundFileName;

		public EffectData(int nTime, long nResourceCode)
		{
			m_nTime = nTime;
			m_eEffectType = GameWorldUtil.GetEffectTypeByID(nResourceCode);
			m_bPlay = false;

			// A zero resource code makes no sound lookup. Otherwise the sound name is filled only
			// when the effect has a positive sound code that exists in the sound table; in every
			// other case it stays empty.
			if (nResourceCode != 0)
			{
				soundCode = 0;
				soundFileName = string.Empty;

				soundCode = GameWorldUtil.GetEffectSoundCodeByID(nResourceCode);
				if (soundCode > 0)
				{
					soundRscInfo soundRsc;
					if (TableManager.Get().m_SoundRscInfoTable.GetData(soundCode, out soundRsc))
					{
						soundFileName = soundRsc.soundCodeName;
					}
				}
			}
			else
			{
				soundCode = 0;
				soundFileName = string.Empty;
			}
		}
	}

	/// <summary>
	/// If the table has no row for the ID, no effects or handlers are built. A skill whose activate
	/// type is passive, or whose action type is deckBuff or talent, is executed at once on its
	/// caster as target, via the bRightNow path.
	/// </summary>
	public SkillInfo(long nSkillInfoID, GameWorldObject caster, ActiveSkillSlot ownerSkillSlot = null)
    {
        eState = SKILL_INFO_STATE.STANDBY;
        m_objCaster = caster;
        ettCaster = m_objCaster as Entity;
        m_nEventIdx = 0;
        SkillSlot = ownerSkillSlot;

        var a = TableManager.Get().m_SkillInfoTable.GetData(nSkillInfoID, out m_SkillInfoData);
        if(a == true)
        {
            m_eActionType = (ActionType)UnityUtil.GetEnumTypeIndexByString<ActionType>(m_SkillInfoData.actionType);
            m_eActiveTargetRelation = (ActiveTargetRelation)UnityUtil.GetEnumTypeIndexByString<ActiveTargetRelation>(m_SkillInfoData.activateTargetRelation);
            m_eActiveTargetType = (ActiveTargetType)UnityUtil.GetEnumTypeIndexByString<ActiveTargetType>(m_SkillInfoData.activateTargetType);
            m_eActiveType = (ActiveType)UnityUtil.GetEnumTypeIndexByString<ActiveType>(m_SkillInfoData.activateType);

			// Each activateEffectName entry gives a start time in milliseconds (nValue) and an
			// effect resource code (lValue).
			for (int i = 0; i < m_SkillInfoData.activateEffectName.Count; ++i)
			{
				m_listEffectData.Add(new EffectData(m_SkillInfoData.activateEffectName[i].nValue, m_SkillInfoData.activateEffectName[i].lValue));
			}

            for(int i = 0; i < m_SkillInfoData.skillOnEvent.Count; ++i)
            {
                m_listSkillOnEvent.Add(new SkillOnEvent(m_SkillInfoData.skillOnEvent[i], m_objCaster, m_objCaster, null, -1, this, m_SkillInfoData.effectAngle));
			}
            m_nEventMax = m_listSkillOnEvent.Count;

            if (m_eActiveType == ActiveType.passive || m_eActionType == ActionType.deckBuff || m_eActionType == ActionType.talent)
            {
                Execute(m_objCaster, true);
            }	
        }
    }

    public skillInfo dataSkillInfo { get { return m_SkillInfoData; } }
    public ActionType eActionType { get { return m_eActionType; } }
    public ActiveType eActiveType { get { return m_eActiveType; } }
    public ActiveTargetType eActiveTargetType { get { return m_eActiveTargetType; } }
    public ActiveTargetRelation eActiveTargetRelation { get { return m_eActiveTargetRelation; } }
    public int nMotionTime { get { return m_SkillInfoData.motionTime; } }
    public long lCode { get { return m_SkillInfoData.code; } }
    public int nMinRange { get { return m_SkillInfoData.minRange; } }
    public int nMaxRange { get { return m_SkillInfoData.maxRange; } }
    public int nActionTime { get { return m_SkillInfoData.actionTime; } }
    public int nDelayTime { get { return m_SkillInfoData.delayTime; } }
    public string strSkillMotionName { get { return m_SkillInfoData.skillMotionName; } }
    public string strIconName { get { return m_SkillInfoData.icon; } }
    public int nEffectRadius { get { return m_SkillInfoData.effectRadius; } }
    /// <summary>
    /// Base coolTime plus the caster's enhanceSkill cooldown passives for this skill code. The
    /// absolute bonus is added as is, and the percent bonus is first turned into a value by
    /// GetMultipleRatio against the base. For a base of 5000 and an absolute bonus of -500, the
    /// result is 4500 plus that ratio value. Without an Entity caster the result is the plain base.
    /// </summary>
    public int nCoolTime
    {
        get
        {
            long c = 0;
            long p = 0;
            if (ettCaster != null)
            {
                ettCaster.GetPassiveData(out c, SkillPassive.PassiveType.enhanceSkill, SkillPassive.ActionType.cooldown, SkillPassive.CalculateType.absolute, lCode);
                ettCaster.GetPassiveData(out p, SkillPassive.PassiveType.enhanceSkill, SkillPassive.ActionType.cooldown, SkillPassive.CalculateType.percent, lCode);
                p = GameWorldUtil.GetMultipleRatio(m_SkillInfoData.coolTime, p);
            }
			return m_SkillInfoData.coolTime + (int)c + (int)p;
		}
    }

    /// <summary>
    /// Parsed by name from the row's actionType string. For attack, the handlers also receive an
    /// argument array of caster then target.
    /// </summary>
    public enum ActionType
    {
        attack = 0,
        skill,
        passive,
        talent,
        deckBuff,
    }
    /// <summary>
    /// Lets code refer to the plain attack action as command.
    /// </summary>
    public struct Type { public const ActionType command = ActionType.attack; }

    /// <summary>
    /// Parsed from activateType. A channeling skill is cut short when its target dies and releases
    /// target buffs on Stop. deckBuff and deckBuffH choose the branches in ExecuteSystemBuff.
    /// </summary>
    public enum ActiveType
    {
        active = 0,
        passive,
        charge,
        channeling,
        talent,
        deckBuff,
        deckBuffH,
        toggle,
        toggleChanneling,
    }
    public enum ActiveTargetType
    {
        none = 0,

        targeting,
        point,
        pointArea,
        savePoint,

        enemyHero,

        farthestInRange,
        nearestInRange,

        targetingUnit,
        nearestEnemyUnit,
        
        system,
        race,

        direction,
    }

    public enum ActiveTargetRelation
    {
        none = 0,
        enemy,
        friend,
        all,

        enemyUnit,
        enemyHero,
        friendUnit,

        highestHpFU,
    }

    /// <summary>
    /// IDLE is a second name for STANDBY, so the two compare equal.
    /// </summary>
    public enum SKILL_INFO_STATE
    {
        STANDBY = 0,
        WAIT_DELAY,
        WAIT_ACTION_END,
        DONE,
        STOP,
        IDLE = STANDBY,
    }

    public SKILL_INFO_STATE eState { get; private set; }

    public GameWorldObject objCaster { get { return m_objCaster; } }

    public GameWorldObject objTarget { get { return m_ettTarget; } }

    /// <summary>
    /// Clears the fired flags so every effect can fire again; Execute calls this at the start of
    /// each run.
    /// </summary>
    private void InitEffectData()
    {
        for (int i = 0; i < m_listEffectData.Count; ++i)
        {
            m_listEffectData[i].m_bPlay = false;
        }
    }

    public List<EffectData> ListEffectData
    {
        get { return m_listEffectData; }
    }

    /// <summary>
    /// Overwrites any remaining pause. A positive value halts the handler loop until
    /// UpdateSkillInfo counts it down to zero or below.
    /// </summary>
    public void SetSkillDelay(int nDelayTime)
    {
        nSkillDelay = nDelayTime;
    }

    /// <summary>
    /// Sets the state and runs its entry action. Entering WAIT_ACTION_END rewinds to the first
    /// handler and fires handlers within this same call, until all have run or a positive
    /// nSkillDelay pauses them. Entering DONE or STOP posts SKILL_ACTIVE_END to an Entity caster.
    /// </summary>
    private void ChangeState(SKILL_INFO_STATE eCurState)
    {
        eState = eCurState;
        switch (eState)
        {
            case SKILL_INFO_STATE.STANDBY:
                {
                }
                break;
            case SKILL_INFO_STATE.WAIT_DELAY:
                {
                }
                break;
            case SKILL_INFO_STATE.WAIT_ACTION_END:
                {
                    m_nEventIdx = 0;
                    while (m_nEventIdx < m_nEventMax)
                    {
                        if (nSkillDelay > 0)
                        {
                            break;
                        }

                        object[] arrObj = null;

                        if (m_eActionType == ActionType.attack)
                        {
                            arrObj = new object[2];
                            arrObj[0] = m_objCaster;
                            arrObj[1] = m_ettTarget;
                        }
                        m_listSkillOnEvent[m_nEventIdx].OnEvent(m_ettTarget, m_objCaster, arrObj);
                        ++m_nEventIdx;
                    }


                }
                break;

            case SKILL_INFO_STATE.DONE:
            case SKILL_INFO_STATE.STOP:
                Entity entity = objCaster as Entity;
                if (entity != null)
                {
                    entity.PostNotification(Entity.ENTITY_EVENT.SKILL_ACTIVE_END, this, null);
                }
                break;
           
            default:
                break;
        }

    }

    /// <summary>
    /// Advances the clock, even in STANDBY, fires any effects that are due, and then advances the
    /// state.
    /// </summary>
    public void UpdateSkillInfo(int nDeltaMilliSec)
    {
        m_nSkillProcessTime += nDeltaMilliSec;

        if(eState != SKILL_INFO_STATE.STANDBY)
        {
            // Each effect fires once, on the first update where the clock is strictly past its
            // time. With an effect at 300 and 100 ms steps after a normal Execute, the clock reads
            // 100, 200, 300 and 400, and the effect fires at 400.
            for(int i = 0; i < m_listEffectData.Count; ++i)
            {
                if (!m_listEffectData[i].m_bPlay && m_listEffectData[i].m_nTime < m_nSkillProcessTime)
                {
                    m_listEffectData[i].m_bPlay = true;

                    Entity entity = objCaster as Entity;
                    if (entity != null)
                    {
                        entity.PostNotification(Entity.ENTITY_EVENT.SKILL_ACTIVE_EFFECT, this, m_listEffectData[i].m_eEffectType);
                    }
                }
            }
        }

        switch (eState)
        {
            case SKILL_INFO_STATE.STANDBY:
                {
                }
                break;
            case SKILL_INFO_STATE.WAIT_DELAY:
                {
                    // A channeling skill whose target Entity has died is stopped, and the caster
                    // is sent back to IDLE.
                    if(eActiveType == ActiveType.channeling)
                    {
                        Entity entity = m_ettTarget as Entity;

                        if (entity != null && entity.GetCurrentState() == Entity.STATE.DEATH)
                        {
                            Stop();
                            ettCaster.ChangeState(Entity.STATE.IDLE);
                        }
                    }

                    // The comparison is strict: with delayTime 500 and 100 ms steps, handlers
                    // first fire on the update where the clock reaches 600.
                    if (m_nSkillProcessTime > m_SkillInfoData.delayTime)
                    {
                        ChangeState(SKILL_INFO_STATE.WAIT_ACTION_END);
                    }
                }
                break;
            case SKILL_INFO_STATE.WAIT_ACTION_END:
                {
                    if (eActiveType == ActiveType.channeling)
                    {
                        Entity entity = m_ettTarget as Entity;

                        if (entity != null && entity.GetCurrentState() == Entity.STATE.DEATH)
                        {
                            Stop();
                            ettCaster.ChangeState(Entity.STATE.IDLE);
                            break;
                        }
                    }

					// While a pause is pending it is only counted down. Handlers resume from
					// m_nEventIdx once it reaches zero or below. A pause of 250 with 100 ms steps
					// goes 150, 50, -50, so handlers resume on the fourth update.
					if (nSkillDelay > 0)
					{
						nSkillDelay -= nDeltaMilliSec;
					}
					else
					{
						while (m_nEventIdx < m_nEventMax)
						{
							if (nSkillDelay > 0)
							{
								break;
							}

							object[] arrObj = null;

							if (m_eActionType == ActionType.attack)
							{
								arrObj = new object[2];
								arrObj[0] = m_objCaster;
								arrObj[1] = m_ettTarget;
							}
							m_listSkillOnEvent[m_nEventIdx].OnEvent(m_ettTarget, m_objCaster, arrObj);
							++m_nEventIdx;
						}
					}


					// The phase ends on actionTime measured by the same clock as delayTime.
					// Handlers still unfired at that point do not run in this run.
					if (m_nSkillProcessTime > m_SkillInfoData.actionTime)
                    {
                        ChangeState(SKILL_INFO_STATE.DONE);
                    }
                }
                break;
          
            // DONE and STOP last one update. Their entry action has already posted the end
            // notification, so the next update returns the skill to STANDBY.
            case SKILL_INFO_STATE.DONE:
                {
                    ChangeState(SKILL_INFO_STATE.STANDBY);
                }
                break;
            case SKILL_INFO_STATE.STOP:
                {
                    ChangeState(SKILL_INFO_STATE.STANDBY);
                }
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Arms a run against objCrierial and resets effects, pause and handler index. With bRightNow
    /// the clock starts at delayTime and the state enters WAIT_ACTION_END directly, so handlers
    /// fire inside this call and every effect is posted at once to an Entity caster. Otherwise the
    /// clock starts at zero in WAIT_DELAY and UpdateSkillInfo takes over.
    /// </summary>
    public void Execute(GameWorldObject objCrierial, bool bRightNow = false)
    {
        InitEffectData();

        nSkillDelay = 0;
        m_nEventIdx = 0;
        m_ettTarget = objCrierial;

        if (bRightNow == true)
        {
            m_nSkillProcessTime = m_SkillInfoData.delayTime;
            ChangeState(SKILL_INFO_STATE.WAIT_ACTION_END);

            for (int i = 0; i < m_listEffectData.Count; ++i)
            {
                Entity entity = objCaster as Entity;
                if (entity != null)
                {
                    entity.PostNotification(Entity.ENTITY_EVENT.SKILL_ACTIVE_EFFECT, this, m_listEffectData[i].m_eEffectType);
                }
            }
        }
        else
        {
            m_nSkillProcessTime = 0;
            ChangeState(SKILL_INFO_STATE.WAIT_DELAY);
        }
    }

    /// <summary>
    /// Resets the clock and enters STOP, which posts the end notification. For a channeling skill
    /// it also removes every code listed in the row's skillOnEvent entries from the target's
    /// continuous skill component. It reads m_ettTarget for this, so it relies on a target set by
    /// Execute.
    /// </summary>
    public void Stop()
    {
        m_nSkillProcessTime = 0;
        ChangeState(SKILL_INFO_STATE.STOP);

        if (eActiveType == ActiveType.channeling)
        {
            var c_skill_component = m_ettTarget.GetComponent(GameWorldObject.COMPONENT.SKILL_CONTINUOUSE) as ContinuousSkillComponent;

            if (c_skill_component != null)
            {
                for (int i = 0; i < m_SkillInfoData.skillOnEvent.Count; ++i)
                {
                    var l_skillInfo = m_SkillInfoData.skillOnEvent[i];
                    var c_codeList = l_skillInfo.List_lValue.ToArray();
                    // 채널링 대상 버프 해제
                    for (int j = 0; j < c_codeList.Length; j++)
                    {
                        c_skill_component.RemoveContinuousSkill(c_codeList[j]);
                    }
                }
            }
        }

    }

    /// <summary>
    /// True when any handler lists an executed skill whose lCode equals code. False when none does
    /// or when there are no handlers.
    /// </summary>
    public bool FindSkillCode(long code)
    {
        if (m_listSkillOnEvent != null)
        {
            for (int i = 0; i < m_listSkillOnEvent.Count; i++)
            {
                for (int j = 0; j < m_listSkillOnEvent[i].m_listExecuteSkill.Count; j++)
                {
                    if (m_listSkillOnEvent[i].m_listExecuteSkill[j].lCode == code)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Applies a deck-buff skill row to players without a SkillInfo instance. The target relation
    /// picks the players: friend gives ePlayerType, enemy gives its opponent, and all gives both.
    /// Any other relation leaves the list empty, so nothing is applied.
    /// </summary>
    public static void ExecuteSystemBuff(SSGPlayerType ePlayerType, skillInfo data, InGamePlayerManager playerManager)
    {
        ActiveTargetType eActiveTargetType =
            (ActiveTargetType)UnityUtil.GetEnumTypeIndexByString<ActiveTargetType>(data.activateTargetType);
        ActiveType eActiveType = (ActiveType)UnityUtil.GetEnumTypeIndexByString<ActiveType>(data.activateType);
        ActiveTargetRelation eActiveTargetRelation =
            (ActiveTargetRelation)UnityUtil.GetEnumTypeIndexByString<ActiveTargetRelation>(
                data.activateTargetRelation);

        var targetPlayer = new List<SSGPlayerType>();
        if (eActiveTargetRelation == ActiveTargetRelation.friend ||
            eActiveTargetRelation == ActiveTargetRelation.all)
            targetPlayer.Add(ePlayerType);
        if (eActiveTargetRelation == ActiveTargetRelation.enemy ||
            eActiveTargetRelation == ActiveTargetRelation.all)
            targetPlayer.Add(GameWorld.Get().GetEnemyUserType(ePlayerType));

        // The work runs once per value in every skillOnEvent entry. deckBuff with a system target
        // passes each value to SkillActive.ExecuteSystemBuff. deckBuff with other targets, and
        // deckBuffH with a race target, add the row's own code instead, the latter once per unit
        // race count. For example, relation all, one entry with two values, deckBuffH and a race
        // count of 3 give 2 × 3 × 2 = 12 AddDeckBuffCode calls.
        for (int i = 0; i < data.skillOnEvent.Count; i++)
        {
            for (int j = 0; j < data.skillOnEvent[i].List_lValue.Count; j++)
            {
                if (eActiveType == ActiveType.deckBuff)
                {
                    if (eActiveTargetType == ActiveTargetType.system)
                    {
                        foreach (var target in targetPlayer)
                        {
                            SkillActive.ExecuteSystemBuff(target, data.skillOnEvent[i].List_lValue[j]);
                        }
                    }
                    else
                    {
                        foreach (var target in targetPlayer)
                        {
                            GameWorld.Get().GetGameManager().AddDeckBuffCode(target, data.code);
                        }
                    }
                }
                else if (eActiveType == ActiveType.deckBuffH)
                {
                    if (eActiveTargetType == ActiveTargetType.race)
                    {
                        int count = playerManager.GetUnitRaceCount();
                        for (int c = 0; c < count; c++)
                        {
                            foreach (var target in targetPlayer)
                            {
                                GameWorld.Get().GetGameManager().AddDeckBuffCode(target, data.code);
                            }
                        }
                    }
                }
            }
        }
    }
}

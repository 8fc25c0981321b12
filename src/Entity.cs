/*
 * Models one battlefield entity: a monster, tower, unit or hero. Each constructor finds base
 * parameters either by looking up table data from a code or by taking a card's parameter object.
 * It then builds the movement, physics and continuous-skill components, creates the skill slots
 * and a per-AI-type state machine, and enters its first state through init. Every tick,
 * UpdateGameWorld advances the active skill slots and runs the current state; for anything but a
 * tower it also recomputes the accelerating move speed and hands it to the move component. Damage,
 * heals and game-phase events change HP and state, and the results go out to subscribers through
 * the NotifyEvent delegate and the world event manager. Passive effects arrive through
 * RecievePassive as mez flags, immunity flags or stored SkillPassive entries that stat lookups sum
 * over; InitPassiveSkillData wipes them, so an effect lasts only until the next wipe unless it is
 * received again.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Entity : GameWorldObject
{
    /// <summary>
    /// Control-effect bits combined with bitwise OR in eMezFlags and ePreMezFlags. ALL sets every
    /// bit of an int, so a mask test against ALL matches any flag that is set.
    /// </summary>
    [Flags]
    public enum MEZ
    {
        NONE = 0,
        STUN = 1 << 0,
        TAUNT = 1 << 1,
        SILENT = 1 << 2,
        UNABLE_MOVE = 1 << 3,
        KNOCKBACK = 1 << 4,
        IGNORE_COLISION = 1 << 5,
        MIND_CONTROL = 1 << 6, // 마인드 컨트롤
        FOLLOW_TARGET = 1 << 7,
        DISABLEATTACK = 1 << 8,
        UNCONTROLLABLE = 1 << 9,
        ALL = int.MaxValue
    }

    /// <summary>
    /// Immunity bits held in eImmuneFlags. MEZ is a general immunity: CheckImmuneGroupType falls
    /// back to it for every group name, and ChangeState refuses KNOCKBACK under it. MEZMOVE also
    /// covers the unableMove and slow groups.
    /// </summary>
    [Flags]
    public enum IMMUNE
    {
        NONE = 0,
        MEZMOVE = 1 << 0,
        MEZ = 1 << 1,
        STUN = 1 << 2,
        SILENCE = 1 << 3,
        KNOCKBACK = 1 << 4,
        MIND_CONTROL = 1 << 5,
        TAUNT = 1 << 6,
        UNABLE_MOVE = 1 << 7,
        SLOW = 1 << 8,
        DEATH = 1 << 9,
        DISABLEATTACK = 1 << 10,
        UNCONTROLLABLE = 1 << 11,
        DAMAGE = 1 << 12,
        KILL = 1 << 13,
        ALL = int.MaxValue
    }

    /// <summary>
    /// The movement a skill imposes. UpdateState moves the entity each tick only for DASH, and
    /// turns it toward m_destPosition for MOVE, MOVE_IN and WARP. SetSkillActionType stores only
    /// None and DASH into m_eSkillActionType.
    /// </summary>
    public enum SKILL_ACTION_TYPE
    {
        None,
        MOVE,
        MOVE_IN,
        BACK_MOVE,
        DASH,
        WARP,
    }

    /// <summary>
    /// Event names passed to NotifyEvent subscribers through PostNotification. CHANGE_STATE has the
    /// same underlying value as STATE_CHANGE, so subscribers cannot tell the two apart.
    /// </summary>
    public enum ENTITY_EVENT
    {
        STATE_CHANGE,
        ATTACK_STATE_CHANGE,
        DAMAGE,
        ON_NORMAL_ATTACK, // This Event is called when a normal attack has happened.
        USE_SKILL,
        SKILL_RANGE_EFFECT_ON,
        SKILL_RANGE_EFFECT_MSG_ON,
        SKILL_RANGE_EFFECT_OFF,
        SKILL_AREA_EFFECT_ON,
        SKILL_AREA_EFFECT_OFF,
        SKILL_AREA_DIRECTION_EFFECT_ON,
        SKILL_ACTIVE_EFFECT,
        SKILL_ACTIVE_END,
        SEPARATE_LOGIC_EVENT,
        HEALED, // This Event is called when a healed event has happened.
        CRITICAL_DAMAGE, // This Event is called when the enemy has taken the critical damage.
        RECIEVE_CRITICAL_DAMAGE, // This Event is called when the entity has taken the critical damage.
        EFFECT_OCCURE,
        ON_MEZ_START,
        ON_MEZ_END,
        CHANGE_UNIT,
        ON_DEATH,
        ON_DEATH_IMMUNE,
        CHANGE_STATE = STATE_CHANGE,
    };

    /// <summary>
    /// Keys of dicAllState. Which states an entity actually has depends on SetAIByType, and
    /// ChangeState quietly ignores a request for a state that was never added.
    /// </summary>
    public enum STATE
    {
        NONE,
        INIT_DEPOLY,
        DEPLOY,
        IDLE,
        MOVE,
        ATTACK,
        FORCE_ATTACK,
        PATROL,
        DEATH,
        SKILL_USE,
        CHANNELING_SKILL_USE,
        TOGGLECHANNELING_SKILL_USE,
        KNOCKBACK,
        CHANGE_UNIT
    }

    /// <summary>
    /// Records one state effect code and whether it is currently playing. SetStateEffectAuto reuses
    /// the record whose code matches instead of adding a duplicate, and InitStateEffect switches
    /// every record off.
    /// </summary>
    public class StateEffectData
    {
        /// <summary>
        /// play defaults to true, so a record created by SetStateEffectAuto starts playing; the
        /// isplay field initializer is overwritten here.
        /// </summary>
        public StateEffectData(long code, bool play = true)
        {
            lStateEffectCode = code;
            isplay = play;
        }

        public long lStateEffectCode = -1;
        public bool isplay = false;
        public GameEffectController effectCtrl;
        public string soundFileName = string.Empty;
        public long soundCode = 0;
        public SoundManager.AudioSourcePoolData soundId;

        public void init()
        {
            isplay = false;
        }
    }

    /// <summary>
    /// Signature of subscribers added by RegisterNotifyEventCallback. The parameters depend on the
    /// event: STATE_CHANGE passes the new state and then the previous state, USE_SKILL passes the
    /// slot index (-1 for trigger skills) and the skill data, and DAMAGE passes the damage record.
    /// </summary>
    public delegate void NotifyEvent(ENTITY_EVENT eEventName, object param1 = null, object param2 = null);

    /// <summary>
    /// MAX follows the last named effect, so its numeric value equals the number of effects listed
    /// before it.
    /// </summary>
    public enum ENTITY_STATE_EFFECT
    {
        Effect_Common_Buff_Attack,
        Effect_Common_Buff_Regen,
        Effect_Common_Buff_Speed,
        Effect_Common_DeBuff_DotDamage,
        Effect_Common_DeBuff_Silent,
        Effect_Common_DeBuff_Slow,
        Effect_Common_DeBuff_statedown,
        Effect_Common_DeBuff_Stun,
        Effect_Common_DeBuff_Taunt,
        Effect_Common_Debuff_bind,
        Effect_Warlock_skill03_enemy, // 마녀 3스킬의 적등에게 붙는 이펙트.
        Effect_werewolf_mark_001, // 람파드가 스킬맞았을 때 붙는 이펙트
        MAX
    }

    /// <summary>
    /// Base stat block that every parameter lookup falls back to. It is assigned only in the
    /// constructor branches that find table data or receive a card, and SetParameterData writes
    /// into it directly.
    /// </summary>
    private EntityParameter m_BaseParameter = null;
    /// <summary>
    /// Filled only by the monster and tower constructor paths respectively; being readonly, they
    /// can be set through out arguments only inside a constructor.
    /// </summary>
    public readonly monsterInfo MonsterInfoData;
    public readonly structureInfo StructureInfoData;

    /// <summary>
    /// Starts from GameWorldUtil.GetUnitTypeByCode or from the card, but InitByType rewrites it to
    /// INVIS for the invis race, and a null card in the card constructor forces STRUCTURE_TOWER.
    /// </summary>
    public ENTITY_TYPE eEntityType
    {
        get; private set;
    }

    /// <summary>
    /// Level 1 for table-built and summoned entities; the card constructor takes the card's level.
    /// </summary>
    public readonly int nLevel;
    public readonly ENTITY_SUMMON_TYPE eSummonType; // 펫이나, 벳지 유닛 및  몬스터가 아닌 엔티티(우주공장이나, 탑등 기타 스킬로 소환된 스트럭쳐 등)타입 유닛인 경우 (몬스터는 노멀로 간주)
    public ENTITY_CLASS_TYPE eClassType;
    public ENTITY_RACE eRace;
    public EntityParameter.DEFENCE_TYPE eDefenceType;
    /// <summary>
    /// Position recorded in init just after the entity joins the world.
    /// </summary>
    public GameWorldPosition m_posCreated;

    public List<StateEffectData> m_stateEffectDataList = new List<StateEffectData>();
    /// <summary>
    /// Stays null for towers, which is why every movement method returns early when it is null.
    /// </summary>
    MoveComponent m_MoveComponent = null;
    public PhysicsComponent m_PhysicsComponent = null;
    GameWorldPosition m_destPosition;

    long m_nCurHP = 0; // 현재 HP
    Entity m_ettSummonner;

    int m_nCurSpeed = 0; // 움직이고 있는 현재 스피드
    /// <summary>
    /// m_nMinSpeed and m_nMaxSpeed are refreshed from the buffed MoveSpeed and MoveSpeedMax on
    /// every moving tick. m_nZeroMaxTime comes from AccelTime and is the number of milliseconds
    /// needed to ramp from min to max. m_nMoveTime counts milliseconds spent moving; MoveStop and
    /// UNABLE_MOVE reset it to zero.
    /// </summary>
    int m_nMaxSpeed = 0;
    int m_nMinSpeed = 0;
    int m_nZeroMaxTime = 0;
    int m_nMoveTime = 0;

    #region FSM - State
    /// <summary>
    /// Set to this by InitStateMachine and passed to every EnterState, UpdateState and ExitState
    /// call.
    /// </summary>
    Entity _Owner = null;
    IState<Entity> CurrentState = null; // 현재 상태
    IState<Entity> PreviousState = null; // 이전 상태
    /// <summary>
    /// Holds one state object per STATE key. AddState uses Dictionary.Add, which throws on a
    /// duplicate key, so swapping out an existing state has to go through ReplaceState.
    /// </summary>
    Dictionary<STATE, IState<Entity>> dicAllState = null;
    #endregion
    #region 액션관련 Param
    /// <summary>
    /// Action time in milliseconds of the last skill used, or the length of the last knockback; it
    /// is also passed as state data to the skill-use states.
    /// </summary>
    public int m_nSkillActionTime;
    int m_nDashTime; // 충돌시간 (이 시간동안 돌진되어짐)
    /// <summary>
    /// Computed as distance * 1000 / m_nDashTime, that is, distance per 1000 ms; for example, 3000
    /// units over 500 ms gives 6000. UpdateState uses it each DASH tick.
    /// </summary>
    int m_nDashSpeed; // 돌진속도
    /// <summary>
    /// Total time carried by the separate-logic event that SetSkillActionType posts for skill
    /// moves.
    /// </summary>
    int m_nSkillMoveTotalTime;

    /// <summary>
    /// Slots for passive skills, deck buff skills and the extra PvP hero skill. InitSkill and
    /// ChangeState append to this list and nothing in this class clears it.
    /// </summary>
    List<ActiveSkillSlot> m_PassiveSkillSlots = new List<ActiveSkillSlot>();

    #endregion

    /// <summary>
    /// Multicast subscriber list. ClearEvent sets it to null, and PostNotification checks for null
    /// before invoking it.
    /// </summary>
    NotifyEvent m_NotifyEventFuc;
    UnitController m_objEntityController;
    /// <summary>
    /// Passive effects received since the last InitPassiveSkillData, for the enhance, stat, model,
    /// passiveAction and enhanceActive/Cont/Skill types. Every GetPassiveData overload filters and
    /// sums this list.
    /// </summary>
    List<SkillPassive> m_listEnhancePassiveSkill = new List<SkillPassive>();

    #region Skill - Passive
    /// <summary>
    /// Number of active slots. It is 0 when the skill list is null or is the single entry {0}, and
    /// in that case m_ActiveSkillSlots stays null.
    /// </summary>
    int m_nActiveSkillNum = 0;
    long m_nAttackSkillID = 0;
    /// <summary>
    /// Null when the entity has no active skills. UpdateSkill loops by m_nActiveSkillNum and
    /// StopUsingSKill checks for null before looping.
    /// </summary>
    ActiveSkillSlot[] m_ActiveSkillSlots = null;
    public ActiveSkillSlot m_AttackSkillSlot = null;
    public bool m_bMakeBarrier;
    public bool m_toggleChanneling = false;
    public long m_talentSkillID = 0;
    /// <summary>
    /// Passed to every active slot's Update in UpdateSkill; every constructor path sets it to true.
    /// </summary>
    public bool m_isPveSkillCool = true;
    #endregion
    #region 스킬 액션 (액션별 파라미터도 같이 사용)
    /// <summary>
    /// Written by SavePosition and read back by GetSavedPosition.
    /// </summary>
    GameWorldPosition m_PositionSavedBySkill;
    #endregion
    #region MEZ Immune
    /// <summary>
    /// eMezFlags collects the mezzes applied since the last ClearMez. ePreMezFlags keeps the set
    /// that ClearMez moved out, and it is the set CheckMez reads.
    /// </summary>
    MEZ ePreMezFlags;
    MEZ eMezFlags;
    /// <summary>
    /// ID of the taunting, mind-controlling or followed object, shared by those three mezzes. It
    /// starts at -1, so until one is applied the object lookups using it find nothing.
    /// </summary>
    int m_nMezObjectID = -1;

    /// <summary>
    /// CheckImmune reads eImmuneFlags directly, unlike CheckMez, so an immunity counts as soon as
    /// it is applied; ePreImmuneFlags keeps the set moved out by ClearImmune.
    /// </summary>
    IMMUNE ePreImmuneFlags;
    IMMUNE eImmuneFlags;
    #endregion

    #region 세이브 뎀지 뱅크
    /// <summary>
    /// Damage records keyed by a code. A repeated code overwrites the old record, and the bank is
    /// emptied in init and in DestroyEntity.
    /// </summary>
    Dictionary<long, GameHealDamageManager.GameHealDamageData> m_saveDamageBank = new Dictionary<long, GameHealDamageManager.GameHealDamageData>();
    #endregion

    #region Params
    public SKILL_ACTION_TYPE m_eSkillActionType;
    /// <summary>
    /// Path map used for walking and for snapping destinations to walkable points. It is DYNAMIC by
    /// default and becomes FIXED once a fixedMap pathFind passive has been received since the last
    /// reset.
    /// </summary>
    GameWorldMap.PATH_TYPE m_ePathType;
    #endregion

    /// <summary>
    /// Builds a level-1 monster, tower or unit from lCode. The type from GetUnitTypeByCode chooses
    /// which table is read, and each branch runs the same sequence: base parameters, then
    /// InitByType for components and states, then InitSkill, then a SkillAIComponent when active
    /// skills exist.
    /// </summary>
    public Entity(GameWorldPosition pos, ZALRANEXPlayerType ePlayerType, long lCode, int nObjID, STATE eInitState)
    {
        nLevel = 1;
        m_nObjID = nObjID;
        m_ePlayerType = ePlayerType;
        m_gwPosition = pos;

        eEntityType = GameWorldUtil.GetUnitTypeByCode(lCode);

        if (eEntityType == ENTITY_TYPE.MONSTER)
        {
            // Monsters build their parameters from the table row, and the AI component gets that
            // row's activeStart list once InitSkill has counted the active skills.
            if (TableManager.Get().m_MonsterInfoTable.GetData(lCode, out MonsterInfoData))
            {
                eSummonType = ENTITY_SUMMON_TYPE.Normal;

                m_BaseParameter = new EntityParameter(MonsterInfoData);
                InitByType(eEntityType);
                InitSkill(m_BaseParameter.AttackSkillCode, m_BaseParameter.ActiveSkillCode, m_BaseParameter.PassiveSkillCode);

                if (m_nActiveSkillNum > 0)
                {
                    AddComponent(SkillAIComponent.CreateSkillAIComponent(this, MonsterInfoData.activeStart.ToArray()));
                }
            }
        }
        else if (eEntityType == ENTITY_TYPE.STRUCTURE_TOWER)
        {
            if (TableManager.Get().m_StructureInfoTable.GetData(lCode, out StructureInfoData))
            {
                eSummonType = ENTITY_SUMMON_TYPE.Normal;

                m_BaseParameter = new EntityParameter(StructureInfoData);
                // A model code of -1 means the table leaves the tower model unset. Towers on the
                // local user's side then get the blue PvP tower code and all others the red one,
                // and the model name is copied from the object resource table when that code is
                // found there.
                if (m_BaseParameter.ModelCode == -1)
                {
                    if (ePlayerType == GameWorld.Get().eUserPlayerType)
                    {
                        m_BaseParameter.ModelCode = GlobalUserData.Get().PVPTowerBlueCode;
                    }
                    else
                    {
                        m_BaseParameter.ModelCode = GlobalUserData.Get().PVPTowerRedCode;
                    }

                    objectRscInfo ObjectResources;
                    if (TableManager.Get().m_ObjectResourceTable.GetData(m_BaseParameter.ModelCode, out ObjectResources))
                    {
                        m_BaseParameter.strModelName = ObjectResources.objectCodeName;
                    }
                }

                InitByType(eEntityType);
                InitSkill(m_BaseParameter.AttackSkillCode, 
                    m_BaseParameter.ActiveSkillCode, 
                    m_BaseParameter.PassiveSkillCode);
            }
        }
        else
        {
            unitInfo UnitData;
            // The unit table is consulted only when the type really is UNIT; any other type
            // reaching this branch gets no parameters and no skills.
            if(eEntityType == ENTITY_TYPE.UNIT && TableManager.Get().m_UnitInfoTable.GetData(lCode, out UnitData))
            {
                eSummonType = ENTITY_SUMMON_TYPE.Normal;

                eEntityType = ENTITY_TYPE.UNIT;

                // Units build their parameters from the code, whereas monsters and towers pass
                // their table row.
                m_BaseParameter = new EntityParameter(lCode);
                InitByType(eEntityType);
                InitSkill(m_BaseParameter.AttackSkillCode, m_BaseParameter.ActiveSkillCode, m_BaseParameter.PassiveSkillCode);

                if (m_nActiveSkillNum > 0)
                {
                    AddComponent(SkillAIComponent.CreateSkillAIComponent(this, UnitData.activeStart.ToArray()));
                }
            }
        }
        m_isPveSkillCool = true;

        init(eInitState);
    }

    /// <summary>
    /// Builds a summoned unit with eSummonType Summon, reading the unit table directly rather than
    /// calling GetUnitTypeByCode. The summoner is stored and also passed into the parameter block,
    /// and the deck buff skills become extra passive slots.
    /// </summary>
    public Entity(GameWorldPosition pos, ZALRANEXPlayerType ePlayerType, long lCode, int nObjID, long[] listDeckBuffSkill, STATE eInitState, Entity ettSummoner)
    {
        nLevel = 1;
        m_nObjID = nObjID;
        m_ePlayerType = ePlayerType;
        m_gwPosition = pos;
        m_ettSummonner = ettSummoner;

        unitInfo UnitData;
        if (TableManager.Get().m_UnitInfoTable.GetData(lCode, out UnitData))
        {
            eSummonType = ENTITY_SUMMON_TYPE.Summon;

            eEntityType = ENTITY_TYPE.UNIT;

            m_BaseParameter = new EntityParameter(UnitData, m_ettSummonner);

            InitByType(eEntityType);
            InitSkill(m_BaseParameter.AttackSkillCode, m_BaseParameter.ActiveSkillCode, m_BaseParameter.PassiveSkillCode, listDeckBuffSkill);

            if (m_nActiveSkillNum > 0)
            {
                AddComponent(SkillAIComponent.CreateSkillAIComponent(this, UnitData.activeStart.ToArray()));
            }
        }
        init(eInitState);
    }

    /// <summary>
    /// Builds an entity from a card, taking its type and level from the card; a null card yields a
    /// level-1 STRUCTURE_TOWER type. Only HERO and UNIT cards take the card's parameter object.
    /// Heroes also get a talent skill, and units get a SkillAIComponent fed by the card's auto
    /// skill list.
    /// </summary>
    public Entity(GameWorldPosition pos, ZALRANEXPlayerType ePlayerType, UnitCardData cardData, int nObjID, long[] listDeckBuffSkill, STATE eInitState) // 유저끼리 대전시.
    {
        eSummonType = ENTITY_SUMMON_TYPE.Normal;

        m_nObjID = nObjID;
        m_ePlayerType = ePlayerType;
        m_gwPosition = pos;

        // 부대 버프 스킬을 체킹하기위해...
        if (cardData != null)
        {
            eEntityType = GameWorldUtil.GetUnitTypeByCode((int)cardData.m_lCode);
            nLevel = cardData.m_nLevel;
        }
        else
        {
            eEntityType = ENTITY_TYPE.STRUCTURE_TOWER;
            nLevel = 1;
        }

        switch (eEntityType)
        {
            case ENTITY_TYPE.HERO:
                // Heroes take the card's parameter object as given. The card's talent is the talent
                // skill; a card without one (the server's AI) uses the hero's first passive skill.
                m_BaseParameter = cardData.m_Parameter;

                InitByType(eEntityType);
                if (GameWorld.Get()._singleTestMode)
                {
                    int nIdx = 0;

                    // nIdx is always 0 here, so test mode and normal mode pick the same talent.
                    InitSkill(m_BaseParameter.AttackSkillCode, m_BaseParameter.ActiveSkillCode, m_BaseParameter.PassiveSkillCode, listDeckBuffSkill, cardData.m_nTelentCode != 0 ? cardData.m_nTelentCode : m_BaseParameter.PassiveSkillCode[nIdx]);
                }
                else
                {
                    InitSkill(m_BaseParameter.AttackSkillCode, m_BaseParameter.ActiveSkillCode, m_BaseParameter.PassiveSkillCode, listDeckBuffSkill, cardData.m_nTelentCode != 0 ? cardData.m_nTelentCode : m_BaseParameter.PassiveSkillCode[0]);
                }

                break;
            case ENTITY_TYPE.UNIT:
                // Units share the card's parameter object as well, so SetParameterData on this
                // entity writes into that same object.
                m_BaseParameter = cardData.m_Parameter;

                InitByType(eEntityType);
                InitSkill(m_BaseParameter.AttackSkillCode, m_BaseParameter.ActiveSkillCode, m_BaseParameter.PassiveSkillCode, listDeckBuffSkill);
                if (m_nActiveSkillNum > 0)
                {
                    AddComponent(SkillAIComponent.CreateSkillAIComponent(this, cardData.GetAutoActiveSkillList()));
                }
                break;
        }

        init(eInitState);
    }

    /// <summary>
    /// Last destination set by a move order, skill move, dash or knockback, already snapped to the
    /// nearest walkable point.
    /// </summary>
    public GameWorldPosition destPosition
    {
        get { return this.m_destPosition; }
    }

    /// <summary>
    /// The setter clamps to the buffed MaxHealthPoint, so heals cannot overfill: with max 1000 and
    /// HP 950, adding 200 gives 1000. There is no lower bound, so damage can drive HP below zero,
    /// and OnDamage tests for &lt;= 0.
    /// </summary>
    public long nCurHP
    {
        get { return m_nCurHP; }
        set
        {
            m_nCurHP = value;
            if (m_nCurHP > GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint))
            {
                m_nCurHP = GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint);
            }
        }
    }

    /// <summary>
    /// While MIND_CONTROL is in effect, the entity reports its controller's side, and the
    /// controller is asked the same way in turn. If the controller object can no longer be found,
    /// it falls back to its own side.
    /// </summary>
    public override ZALRANEXPlayerType GetPlayerType()
    {
        if (CheckMez(MEZ.MIND_CONTROL))
        {
            Entity ettMezObject = GameWorld.Get().GetGameWorldObjectByID(m_nMezObjectID) as Entity;
            if (ettMezObject != null)
                return ettMezObject.GetPlayerType();
        }

        return base.GetPlayerType();
    }

    public override GameWorldObject.Type GetGameWorldObjectType()
    {
        return GameWorldObject.Type.GameEntityObject;
    }

    /// <summary>
    /// Finishes construction. It updates the continuous-skill component once with a zero delta
    /// before HP is set to the buffed maximum, registers the entity in the world and for two world
    /// events, records the spawn position and enters the initial state.
    /// </summary>
    void init(STATE eInitState)
    {
        GameWorldObjectComponent comp = GetComponent(COMPONENT.SKILL_CONTINUOUSE);
        if (comp != null)
            comp.UpdateComponent(0);

        // Writing through nCurHP clamps to the same maximum, so the entity starts at full buffed
        // health.
        nCurHP = GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint);

        // DestroyEntity undoes both this registration and the two listeners.
        GameWorld.Get().AddGameWorldObject(this);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_STATE_CHANGE, WorldEventListener);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.PVE_NEXT_STEP_WORLD, WorldEventListener);

        m_posCreated = Position;

        // The entity starts with an empty damage bank.
        ClearSaveDamageList();

        if (eInitState == STATE.DEPLOY)
        {
            int nTotalTime = (int)GetParameterDataWithBuff(EntityParameter.NAME.DeployTime);

            // Heroes use the game manager's hero deploy value when it is positive, and write it
            // back into DeployTime so later reads agree. Other entities with a positive deploy
            // time get the DEPLOY_TIME deck buff: nTotalTime grows by GetMultipleRatio(nTotalTime,
            // nMod) plus nAmount.
            if (eEntityType == ENTITY_TYPE.HERO)
            {
                int nSeconds = GameWorld.Get().GetGameManager().GetHeroDepolyTime(base.ePlayerType);

                if (nSeconds > 0)
                {

                    SetParameterData(EntityParameter.NAME.DeployTime, nSeconds);
                    nTotalTime = nSeconds;
                }
            }
            else if (nTotalTime > 0)
            {
                GameManager.DECK_BUFF_DATA buffData = GameWorld.Get().GetGameManager().GetDeckBuffData(base.ePlayerType, GameManager.DECK_BUFF_TYPE.DEPLOY_TIME);
                nTotalTime += GameWorldUtil.GetMultipleRatio(nTotalTime, buffData.nMod) + buffData.nAmount;
            }

            // Only DEPLOY receives a duration as state data; every other initial state is entered
            // with null.
            ChangeState(eInitState, new State_DEPLOY.StateData(nTotalTime));
        }
        else
        {
            ChangeState(eInitState, null);
        }
    }

    /// <summary>
    /// Copies class, race, defence type and acceleration time from the base parameters, then builds
    /// the components. Towers get a FIXED body and no move component; everything else gets a move
    /// component and a DYNAMIC body. SetAIByType runs last because the dummy and rider setups touch
    /// m_PhysicsComponent, which must already exist.
    /// </summary>
    void InitByType(ENTITY_TYPE eType)
    {
        eClassType = m_BaseParameter.eClassType;
        eRace = m_BaseParameter.eRace;
        eDefenceType = (EntityParameter.DEFENCE_TYPE)m_BaseParameter.GetData(EntityParameter.NAME.DefenceType);
        m_nZeroMaxTime = (int)m_BaseParameter.GetData(EntityParameter.NAME.AccelTime);

        if (eType == ENTITY_TYPE.STRUCTURE_TOWER)
        {
            // For towers, CollisionSize fills both the size slot and the slot that dynamic bodies
            // fill with Weight.
            m_PhysicsComponent = PhysicsComponent.CreateEntityPhysicsComponent(this,
                     (int)m_BaseParameter.GetData(EntityParameter.NAME.CollisionSize),
                     (int)m_BaseParameter.GetData(EntityParameter.NAME.CollisionSize),
                     PhysicsComponent.TYPE.FIXED);

            // A tower sits in its own side's ground category and collides with map objects and
            // with both sides' ground categories, but with neither side's fly category.
            if (ePlayerType == ZALRANEXPlayerType.Player1)
            {
                m_PhysicsComponent.SetCategory(PhysicsComponent.CATEGORY.PLAYER1_GROUND);
            }
            else if (ePlayerType == ZALRANEXPlayerType.Player2)
            {
                m_PhysicsComponent.SetCategory(PhysicsComponent.CATEGORY.PLAYER2_GROUND);
            }

            m_PhysicsComponent.AddLayer(PhysicsComponent.CATEGORY.MAP_OBJECT | PhysicsComponent.CATEGORY.PLAYER1_GROUND | PhysicsComponent.CATEGORY.PLAYER2_GROUND);
            AddComponent(m_PhysicsComponent);
            AddComponent(new ContinuousSkillComponent(this));

            // Towers reset their mez and passive data here; InitSkill, called right after in the
            // tower constructor, resets them again.
            InitSkillData();
        }
        else
        {
            // Starts at base MoveSpeed; while moving, CalculateSpeed and SetMoveSpeed replace it
            // on every tick with the buffed ramp speed.
            m_MoveComponent = MoveComponent.CreateEntityMoveCompoenet(this, (int)m_BaseParameter.GetData(EntityParameter.NAME.MoveSpeed));
            AddComponent(m_MoveComponent);

            SetEntityPhysicsComponent(eType);
            AddComponent(new ContinuousSkillComponent(this));
        }
        // The invis race overrides the type only after the components are built, so the tower or
        // non-tower choice above used the original type.
        if(eRace == ENTITY_RACE.invis)
        {
            eEntityType = ENTITY_TYPE.INVIS;
        }

        //Set AI Type
        SetAIByType(m_BaseParameter.eAIType);
    }

    /// <summary>
    /// Builds the DYNAMIC body using Weight. Ground entities of each side collide with map objects,
    /// both sides' ground and the enemy's fly category, but not their own side's flyers; an entity
    /// on neither side gets no category or layers.
    /// </summary>
    void SetEntityPhysicsComponent(ENTITY_TYPE eType)
    {
        int weight = (int)m_BaseParameter.GetData(EntityParameter.NAME.Weight);

        m_PhysicsComponent = PhysicsComponent.CreateEntityPhysicsComponent(this,
                 (int)m_BaseParameter.GetData(EntityParameter.NAME.CollisionSize),
                 weight,
                 PhysicsComponent.TYPE.DYNAMIC);

        if (GetPlayerType() == ZALRANEXPlayerType.Player1)
        {
            m_PhysicsComponent.SetCategory(PhysicsComponent.CATEGORY.PLAYER1_GROUND);
            m_PhysicsComponent.AddLayer(PhysicsComponent.CATEGORY.MAP_OBJECT | PhysicsComponent.CATEGORY.PLAYER1_GROUND | PhysicsComponent.CATEGORY.PLAYER2_GROUND | PhysicsComponent.CATEGORY.PLAYER2_FLY);
        }
        else if (GetPlayerType() == ZALRANEXPlayerType.Player2)
        {
            m_PhysicsComponent.SetCategory(PhysicsComponent.CATEGORY.PLAYER2_GROUND);
            m_PhysicsComponent.AddLayer(PhysicsComponent.CATEGORY.MAP_OBJECT | PhysicsComponent.CATEGORY.PLAYER1_GROUND | PhysicsComponent.CATEGORY.PLAYER1_FLY | PhysicsComponent.CATEGORY.PLAYER2_GROUND);
        }
        

        AddComponent(m_PhysicsComponent);
    }

    /// <summary>
    /// Reverses what init set up: it drops the summoner reference, ends running continuous skills,
    /// removes both world listeners (removal matches because it is the same method on the same
    /// instance) and takes the object out of the world.
    /// </summary>
    public void DestroyEntity()
    {
        m_ettSummonner = null;

        ContinuousSkillComponent comp = GetComponent(COMPONENT.SKILL_CONTINUOUSE) as ContinuousSkillComponent;
        if (comp != null)
            comp.RemoveAllContinuousSkill();

        GameWorldEventManager.Get().RemoveListener(WORLD_EVENT_TYPE.GAME_STATE_CHANGE, WorldEventListener);        
        GameWorldEventManager.Get().RemoveListener(WORLD_EVENT_TYPE.PVE_NEXT_STEP_WORLD, WorldEventListener);
        GameWorld.Get().RemoveWorldObject(m_nObjID);

        ClearSaveDamageList();
    }

    /// <summary>
    /// Drops every NotifyEvent subscriber at once by nulling the delegate.
    /// </summary>
    void OnDestroyEntity()
    {
        ClearEvent();
    }

    public long nCurSpeed { get { return m_nCurSpeed; } }
    /// <summary>
    /// Ramps speed from min to max over m_nZeroMaxTime milliseconds of movement. It does nothing
    /// while not moving, so the last speed is kept. UNABLE_MOVE zeroes both the speed and the ramp
    /// time. Equal min and max, or a zero AccelTime, gives a flat min speed.
    /// </summary>
    void CalculateSpeed(int nDeltaTime)
    {
        if (m_MoveComponent == null || !m_MoveComponent.bIsMoving)
            return;

        if (CheckMez(MEZ.UNABLE_MOVE))
        {
            m_nCurSpeed = 0;
            m_nMoveTime = 0;
            return;
        }

        m_nMoveTime += nDeltaTime;

        m_nMinSpeed = (int)GetParameterDataWithBuff(EntityParameter.NAME.MoveSpeed);
        m_nMaxSpeed = (int)GetParameterDataWithBuff(EntityParameter.NAME.MoveSpeedMax);

        if (m_nMaxSpeed == m_nMinSpeed || m_nZeroMaxTime == 0)
        {
            m_nCurSpeed = m_nMinSpeed;
            return;
        }

        // The ratio uses 100000 as 100%, as the cap test below shows. For example, with min 2000,
        // max 4000, AccelTime 1000 and 500 ms moved, the ratio is 50000 and the speed is 2000 +
        // 1000 = 3000.
        int nRatio = GameWorldUtil.GetDivideRatio(m_nMoveTime, m_nZeroMaxTime);

        if (nRatio >= 100000)
        {
            m_nCurSpeed = m_nMaxSpeed;
            return;
        }

        m_nCurSpeed = m_nMinSpeed + GameWorldUtil.GetMultipleRatio(m_nMaxSpeed - m_nMinSpeed, nRatio);
    }

    /// <summary>
    /// Each tick runs in this order: active skill cooldowns, then the current state's update, then
    /// the speed ramp. Towers stop after the state update because they have no move component.
    /// </summary>
    public override void UpdateGameWorld(int nDeltaMilliSec)
    {
        UpdateSkill(nDeltaMilliSec, m_isPveSkillCool);
        UpdateState(nDeltaMilliSec);
        
        if (eEntityType == ENTITY_TYPE.STRUCTURE_TOWER)
            return;

        CalculateSpeed(nDeltaMilliSec);
        SetMoveSpeed(m_nCurSpeed);
    }

    #region Property of Model
    public long lEntityCode { get { return m_BaseParameter.EntityCode; } }
    public long lEntityBaseCode { get { return m_BaseParameter.EntityBaseCode; } }
    public long nUnitModelCode { get { return m_BaseParameter.ModelCode; } }
    public string strModelCode { get { return m_BaseParameter.strModelName; } }
    /// <summary>
    /// NORMAL unless the current state is an attack state, in which case that state's mechanism is
    /// returned (MORTAR for the mortal AI type).
    /// </summary>
    public State_ATTACK.ATTACK_MECHANISM_TYPE eAttackMechanismType
    {
        get {
            State_ATTACK State = CurrentState as State_ATTACK;
            if (State != null)
                return State.eAttackMechanismType;
            return State_ATTACK.ATTACK_MECHANISM_TYPE.NORMAL;
        }
    }
    #endregion

    /// <summary>
    /// The normal attack's delay minus the time already spent in the attack state; for example,
    /// delay 400 with 150 ms elapsed gives 250. It turns negative once the hit point has passed and
    /// is 0 outside an attack state.
    /// </summary>
    public int nAttackHitRemainingTime
    {
        get {
            State_ATTACK State = CurrentState as State_ATTACK;
            if (State != null)
            {
                return m_AttackSkillSlot.GetCurrentSkillData().nDelayTime - State.nAttackProcessTime;
            }
            return 0;
        }
    }   // 기존 일반 공격에서의 피격 남은시간.       

    public int nNormalAttackDelayTime
    {
        get { return m_AttackSkillSlot.GetCurrentSkillData().nDelayTime; }   // 기존 일반 공격에서의 딜레이 타임.
    }

    public int nNormalAttackActiontime
    {
        get { return m_AttackSkillSlot.GetCurrentSkillData().nActionTime; }   // 기존 일반 공격에서의 액션 타임.
    }
    #region FSM
    /// <summary>
    /// Resets to an empty state table with no current or previous state. SetAIByType calls it
    /// first, so calling SetAIByType again throws away every existing state object.
    /// </summary>
    public void InitStateMachine()
    {
        _Owner = this; // 상태의 주인이 누구인지.

        dicAllState = new Dictionary<STATE, IState<Entity>>(); // 모든 상태를 저장하는 딕셔너리
        CurrentState = null;
        PreviousState = null;
    }

    /// <summary>
    /// Keyed by the state's own _state value; Dictionary.Add throws when that key already exists.
    /// </summary>
    public void AddState(IState<Entity> stateNew)
    {
        dicAllState.Add(stateNew._state, stateNew);
    }

    /// <summary>
    /// Removes any state under the same key first, so it works whether or not the key exists.
    /// </summary>
    public void ReplaceState(IState<Entity> stateNew)
    {
        dicAllState.Remove(stateNew._state);
        dicAllState.Add(stateNew._state, stateNew);
    }

    public void RemoveState(Entity.STATE eState)
    {
        dicAllState.Remove(eState);
    }

    /// <summary>
    /// Leaves the table null, so it should be called only when the entity will not change state
    /// again.
    /// </summary>
    public void DestroyStateMachine()
    {
        dicAllState.Clear();
        dicAllState = null;
    }

    /// <summary>
    /// 최초 상태 설정하는 메서드
    /// </summary>
    /// <param name="_InitialState"></param>
    public void Initial_Setting(IState<Entity> _InitialState)
    {
        // Sets the current state without calling EnterState or posting a notification. SetAIByType
        // uses it with NONE so that ChangeState has a non-null current state to read.
        CurrentState = _InitialState;
    }

    /// <summary>
    /// Runs a fixed series of gates before switching. A failed gate just returns and keeps the
    /// current state, so callers can only learn the outcome from GetCurrentState.
    /// </summary>
    public void ChangeState(STATE _NewState, object param = null, bool bOverWrite = false)
    {
        // 사망상태는 무조건 갈 수 없다.
        if (CurrentState._state == STATE.DEATH)
        {
            // CHANGE_UNIT is the one state that can be entered from DEATH.
            if(_NewState != STATE.CHANGE_UNIT)
            {
                return;
            }            
        }

        // 같은 상태면 갈 수 없다.
        if (_NewState == CurrentState._state)
            if (!bOverWrite)
                return;

        // Attack orders are dropped under DISABLEATTACK, as CheckMez reads it, which means the
        // flags from the previous passive pass.
        if (_NewState == STATE.ATTACK)
        {
            if (CheckMez(MEZ.DISABLEATTACK))
                return;
        }

        // CHANGE_UNIT can be left only with bOverWrite, so ordinary orders and the IDLE forced by
        // a stun cannot interrupt it.
        if(CurrentState._state == STATE.CHANGE_UNIT)
        {
            if(!bOverWrite)
                return;
        }

        // A state this AI type never added, such as MOVE on a tower, is ignored instead of
        // throwing.
        if (!dicAllState.ContainsKey(_NewState))
            return;

        // Either immunity refuses the knockback state. Only the state change is refused here;
        // Pushed still posts its event and moves the position after this call.
        if (_NewState == STATE.KNOCKBACK)
        {
            if (CheckImmune(IMMUNE.KNOCKBACK) || CheckImmune(IMMUNE.MEZ))
            {
                return;
            }
        }

        PreviousState = CurrentState;

        if (PreviousState != null)
        {
            // The old state's ExitState runs before the new state's EnterState, so the new state
            // sees whatever the exit left behind.
            PreviousState.ExitState(_Owner);
            // Each time a hero leaves DEPLOY in PvP, one passive slot with a fixed skill code is
            // appended.
            if(PreviousState._state == STATE.DEPLOY)
            {
                if(eEntityType == ENTITY_TYPE.HERO)
                {
                    if(GameWorld.Get().m_eGameMode == ZALRANEXGameMode.GamePVP)
                    {
                        m_PassiveSkillSlots.Add(new ActiveSkillSlot(5000010700, this));
                    }
                }
            }
        }

        // The ContainsKey gate above guarantees this key exists.
        CurrentState = dicAllState[_NewState];

        if (CurrentState != null)
        {
            CurrentState.EnterState(_Owner, param);

            // PreviousState cannot be null here, because the first gate already read
            // CurrentState._state.
            PostNotification(ENTITY_EVENT.STATE_CHANGE, CurrentState._state, PreviousState._state);
        }
    }

    /// <summary>
    /// After the state's own update, the skill-use states also apply the pending skill action.
    /// MOVE, MOVE_IN and WARP keep facing the destination, while DASH steps toward it at
    /// m_nDashSpeed scaled by the tick. The action type stays set until SetSkillActionType(None) is
    /// called.
    /// </summary>
    public void UpdateState(int nDeltaMilliSec)
    {
        if (CurrentState != null)
            CurrentState.UpdateState(_Owner, nDeltaMilliSec);
        
        if (CurrentState._state == STATE.CHANNELING_SKILL_USE || CurrentState._state == STATE.SKILL_USE || CurrentState._state == STATE.TOGGLECHANNELING_SKILL_USE)
        {
            switch (m_eSkillActionType)
            {
                case SKILL_ACTION_TYPE.None:
                    break;
                case SKILL_ACTION_TYPE.MOVE:
                case SKILL_ACTION_TYPE.MOVE_IN:
                case SKILL_ACTION_TYPE.WARP:
                    LookPosition = m_destPosition;
                    break;
                case SKILL_ACTION_TYPE.DASH:
                    LookPosition = m_destPosition;
                    Position = GameWorldPosition.MoveToward(Position, m_destPosition, m_nDashSpeed, nDeltaMilliSec);
                    break;
            }
        }
    }

    /// <summary>
    /// True for IDLE, MOVE, ATTACK, FORCE_ATTACK, PATROL, the three skill-use states and KNOCKBACK.
    /// It is false for NONE, INIT_DEPOLY, DEPLOY, DEATH and CHANGE_UNIT, which OnDamage, heal
    /// targeting and attack validation use to skip such entities.
    /// </summary>
    public bool CheckInBattleState()
    {
        bool bResult = false;

        switch (GetCurrentState())
        {
            case STATE.IDLE:
                bResult = true;
                break;
            case STATE.MOVE:
                bResult = true;
                break;
            case STATE.ATTACK:
                bResult = true;
                break;
            case STATE.FORCE_ATTACK:
                bResult = true;
                break;
            case STATE.PATROL:
                bResult = true;
                break;
            case STATE.CHANNELING_SKILL_USE:
                bResult = true;
                break;
            case STATE.TOGGLECHANNELING_SKILL_USE:
                bResult = true;
                break;
            case STATE.SKILL_USE:
                bResult = true;
                break;
            case STATE.KNOCKBACK:
                bResult = true;
                break;
        }
        return bResult;
    }

    public STATE GetCurrentState()
    {
        return CurrentState._state;
    }
    /// <summary>
    /// Valid only after a ChangeState has succeeded; before that, PreviousState is null.
    /// </summary>
    public STATE GetPreviousState()
    {
        return PreviousState._state;
    }

    /// <summary>
    /// -1 outside ATTACK. Targets ordered through FORCE_ATTACK are kept in nForceAttackTarget
    /// instead.
    /// </summary>
    public int nAttackTargetEntityID
    {
        get
        {
            if (GetCurrentState() == STATE.ATTACK)
            {
                State_ATTACK ActionState = CurrentState as State_ATTACK;
                return ActionState.m_nAttackTargetEntityID;
            }
            return -1;
        }
    }
    #endregion

    /// <summary>
    /// Returns the point on the line from this entity toward ettFrom, at the sum of both collision
    /// sizes divided by 1000 with integer division. For example, sizes 1500 and 800 make 2300, so
    /// the point is 2 units away.
    /// </summary>
    public GameWorldPosition GetStraightLinePosition(Entity ettFrom)
    {
        int nSize = (int)ettFrom.GetParameterDataWithBuff(EntityParameter.NAME.CollisionSize) + (int)GetParameterDataWithBuff(EntityParameter.NAME.CollisionSize);
        GameWorldPosition posSubtract = ettFrom.Position - Position;
        posSubtract = posSubtract.normalized * (nSize / 1000);

        return Position + posSubtract;
    }

    /// <summary>
    /// Returns the point 3 units ahead along the facing direction; GetBehindPosition returns the
    /// mirror point 3 units behind.
    /// </summary>
    public GameWorldPosition GetFrontPosition()
    {
        GameWorldPosition posSubtract = LookPosition - Position;
        posSubtract = posSubtract.normalized * 3;

        return Position + posSubtract;
    }

    public GameWorldPosition GetBehindPosition()
    {
        GameWorldPosition posSubtract = Position - LookPosition;
        posSubtract = posSubtract.normalized * 3;

        return Position + posSubtract;
    }

    /// <summary>
    /// Uses the entity's current path map, which a fixedMap passive can switch to FIXED.
    /// </summary>
    public GameWorldPosition GetNearestWalkablePosition(GameWorldPosition posDest)
    {
        return GameWorld.Get().GetNearestWalkablePosition(posDest, Position, m_ePathType);
    }

    /// <summary>
    /// A target is in range when it is within the buffed max attack range and, only when the min
    /// range is positive, beyond the min range; a null target is out of range. Both ranges come
    /// from the normal attack skill's data, not from the base parameters.
    /// </summary>
    public bool CheckAttackRange(Entity ettTarget)
    {
        bool bResult = false;

        if (ettTarget != null)
        {
            int nMinAttackRange = (int)GetParameterDataWithBuff(EntityParameter.NAME.MinAttackRange);
            int nMaxAttackRange = (int)GetParameterDataWithBuff(EntityParameter.NAME.MaxAttackRange);
            bool bRangeIn = GameWorldUtil.CheckMaxRange(Position, ettTarget, nMaxAttackRange);
            bool bRangeOut = true;
            if (nMinAttackRange > 0)
                bRangeOut = GameWorldUtil.CheckMinRange(Position, ettTarget, nMinAttackRange);

            if (bRangeIn && bRangeOut)
            {
                bResult = true;
            }
        }

        return bResult;
    }

    /// <summary>
    /// True when the target is outside the min range, and also true for a null target or when there
    /// is no min range, so false means only "too close".
    /// </summary>
    public bool CheckMinAttackRange(Entity ettTarget)
    {
        bool bRangeOut = true;
        if (ettTarget != null)
        {
            int nMinAttackRange = (int)GetParameterDataWithBuff(EntityParameter.NAME.MinAttackRange);           
            if (nMinAttackRange > 0)
                bRangeOut = GameWorldUtil.CheckMinRange(Position, ettTarget, nMinAttackRange);
        }
        
        return bRangeOut;
    }

    /// <summary>
    /// Works like CheckAttackRange but uses the recognition ranges from the base parameters; the
    /// max range is buffed by maxRecRange passives.
    /// </summary>
    public bool CheckRecognitionRange(Entity ettTarget)
    {
        bool bResult = false;

        if (ettTarget != null)
        {
            int nMinRecognitionRange = (int)GetParameterDataWithBuff(EntityParameter.NAME.MinRecognitionRange);
            int nMaxRecognitionRange = (int)GetParameterDataWithBuff(EntityParameter.NAME.MaxRecognitionRange);
            bool bRangeIn = GameWorldUtil.CheckMaxRange(Position, ettTarget, nMaxRecognitionRange);
            bool bRangeOut = true;
            if (nMinRecognitionRange > 0)
                bRangeOut = GameWorldUtil.CheckMinRange(Position, ettTarget, nMinRecognitionRange);

            if (bRangeIn && bRangeOut)
            {
                bResult = true;
            }
        }

        return bResult;
    }

    /// <summary>
    /// Applies incoming damage, but only while the entity is in a battle state. The amount is
    /// floored at 0, capped by enhance passives, zeroed by DAMAGE immunity and then subtracted from
    /// HP. Death or death immunity is resolved next, followed by the notifications and the PvP
    /// tally.
    /// </summary>
    public void OnDamage(GameHealDamageManager.GameHealDamageData dataDamage)
    {
        if (!CheckInBattleState())
            return;

        // The source can be missing if its object has left the world; each use below checks it for
        // null.
        Entity ettSrc = GameWorld.Get().GetGameWorldObjectByID(dataDamage.m_nSrcObjID) as Entity;
        
        int nAmount = dataDamage.GetResultAmount();
        int nViewAmount = dataDamage.GetResultViewAmount();
        int nEvent = 0;
        bool bDeath = false;
        // Only the applied amount is floored; nViewAmount keeps its value, so the shown number can
        // differ from the damage dealt.
        if (nAmount < 1)
            nAmount = 0;

        long lLimitAmount;
        // ignoreIncomingDamageOver passives return a cap in lLimitAmount. The cap applies only to
        // damage from an entity on the other side whose skill effect is not kill; for example, a
        // cap of 300 and a hit of 800 gives 300 applied and 300 shown.
        if (GetPassiveData(out lLimitAmount, SkillPassive.PassiveType.enhance, SkillPassive.ActionType.ignoreIncomingDamageOver, this, dataDamage))
        {
            if (dataDamage.m_AttackSkillInfo.m_eEffectType != SkillActive.EffectType.kill)
            {
                if(ettSrc != null && ettSrc.ePlayerType != ePlayerType)
                {
                    if(lLimitAmount < nAmount)
                    {
                        nAmount = (int)lLimitAmount;
                        nViewAmount = nAmount;
                    }
                }
            }
        }

        // Checked after the cap, so DAMAGE immunity zeroes both the applied and shown amounts
        // whatever the passives returned.
        if (CheckImmune(IMMUNE.DAMAGE) )
        {
            nAmount = 0;
            nViewAmount = 0;
        }

        // HP before the hit, kept to report the HP really lost when the hit is lethal or is
        // stopped by DEATH immunity.
        int nSaveHP = (int)nCurHP;
        nCurHP -= nAmount;
        nEvent = nAmount;

        // The attacker is told about normal hits; a critical hit notifies both the attacker and
        // this entity.
        if (dataDamage.m_bNormalAttack && ettSrc != null)
        {
            ettSrc.PostNotification(ENTITY_EVENT.ON_NORMAL_ATTACK, dataDamage);
        }

        if (dataDamage.m_bCriticalDamage && ettSrc != null)
        {
            ettSrc.PostNotification(ENTITY_EVENT.CRITICAL_DAMAGE, dataDamage);        // 크리티컬 준 놈.
            PostNotification(ENTITY_EVENT.RECIEVE_CRITICAL_DAMAGE, dataDamage);       // 크리티컬 맞은 놈.       
        }

        // DEATH immunity pins HP to 1 and records only the HP actually lost: 50 HP hit for 200
        // leaves 1 HP and nEvent 49. The death branch below then sees 1 HP and is skipped.
        if (nCurHP <= 0 && CheckImmune(IMMUNE.DEATH))
        {
            PostNotification(ENTITY_EVENT.ON_DEATH_IMMUNE);
            nEvent = nSaveHP - 1;
            nCurHP = 1;
        }

        // Posts one world event chosen by type (HERO_DIE, UNIT_DIE for units and monsters,
        // TOWER_DESTROY) before entering DEATH; other types such as INVIS post none.
        if (nCurHP <= 0 && GetCurrentState() != STATE.DEATH)
        {
            if (eEntityType == ENTITY_TYPE.HERO)
            {
                GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.HERO_DIE, this, dataDamage);
            }
            else if (eEntityType == ENTITY_TYPE.UNIT || eEntityType == ENTITY_TYPE.MONSTER)
            {
                GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UNIT_DIE, this, dataDamage);
            }
            else if (eEntityType == ENTITY_TYPE.STRUCTURE_TOWER)
            {
                GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.TOWER_DESTROY, this, dataDamage);
            }
            ChangeState(Entity.STATE.DEATH, null);
            // A kill counts only the HP that remained, so 120 HP hit for 500 records 120.
            nEvent = nSaveHP;
            bDeath = true;
        }

        PostNotification(ENTITY_EVENT.DAMAGE, dataDamage);

        // The world damage event carries the shown amount, not the applied one.
        GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.OBJECT_DAMAGE_OCCURE, dataDamage, nViewAmount);
        // Tower damage events name the tower involved: this entity if it is a tower, otherwise the
        // source if the source is one.
        if(eEntityType == ENTITY_TYPE.STRUCTURE_TOWER)
        {
            GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.TOWER_DAMAGE_OCCURE, dataDamage, this);
        }
        else if(ettSrc != null && ettSrc.eEntityType == ENTITY_TYPE.STRUCTURE_TOWER)
        {
            GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.TOWER_DAMAGE_OCCURE, dataDamage, ettSrc);
        }

        int nSrcObjId = dataDamage.m_nSrcObjID;
        // A record whose source equals its target is credited to the skill's caster when one is
        // set, so the PvP tally does not credit the target itself.
        if (dataDamage.m_nSrcObjID == dataDamage.m_nTargetID)        
        {            
            if (dataDamage.m_AttackSkillInfo.skillInfo.objCaster != null)            
                nSrcObjId = dataDamage.m_AttackSkillInfo.skillInfo.objCaster.nObjID;            
        }

        GameWorld.Get().m_PVPResultData.AddDmg(nEvent, nSrcObjId, dataDamage.m_nTargetID, bDeath);
    }

    /// <summary>
    /// Adds the heal through the clamping nCurHP setter, so the PvP tally receives only the HP
    /// really restored: 900 of 1000 healed by 300 records 100. The world event still carries the
    /// full result amount, and unlike OnDamage there is no battle-state check.
    /// </summary>
    public void OnHeal(GameHealDamageManager.GameHealDamageData dataDamage)
    {
        Entity ettSrc = GameWorld.Get().GetGameWorldObjectByID(dataDamage.m_nSrcObjID) as Entity;

        int nSaveHP = (int)nCurHP;
        nCurHP += dataDamage.GetResultAmount();        
        int nTemp = (int)nCurHP - nSaveHP;

        GameWorld.Get().m_PVPResultData.AddHeal(nTemp, dataDamage.m_nSrcObjID, dataDamage.m_nTargetID);        
        PostNotification(ENTITY_EVENT.HEALED);

        GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.OBJECT_HEAL_OCCURE, dataDamage, dataDamage.GetResultAmount());
    } 

    /// <summary>
    /// Maps game phases to states. UNIT_INIT_DEPLOY and GAMEOVER (for the living) put entities in
    /// INIT_DEPOLY, where CheckActionable is false, and PLAY releases them to IDLE. A PvP result
    /// sends the losing side's non-tower entities to DEATH and the winners to INIT_DEPOLY, with
    /// sides judged by GetPlayerType so mind control counts. PVE_NEXT_STEP_WORLD resets to
    /// INIT_DEPOLY. Every change goes through ChangeState, so its gates still apply.
    /// </summary>
    public void WorldEventListener(WORLD_EVENT_TYPE eEventType, object param1, object param2)
    {
        if (eEventType == WORLD_EVENT_TYPE.GAME_STATE_CHANGE)
        {
            switch ((GameManager.GameState)param1)
            {
                case GameManager.GameState.PREPARE:
                    break;
                case GameManager.GameState.UNIT_INIT_DEPLOY:
                    ChangeState(Entity.STATE.INIT_DEPOLY, null);
                    break;
                case GameManager.GameState.PLAY:
                    ChangeState(Entity.STATE.IDLE, null);
                    break;
                case GameManager.GameState.GAMEOVER:
                    if (GetCurrentState() != Entity.STATE.DEATH)
                        ChangeState(Entity.STATE.INIT_DEPOLY, null);
                    break;
                case GameManager.GameState.PVP_GAMEOVER_LOSE:
                    if (eEntityType != ENTITY_TYPE.STRUCTURE_TOWER)
                    {
                        if (GameWorld.Get().eUserPlayerType == GetPlayerType())
                        {
                            ChangeState(Entity.STATE.DEATH, null);
                        }
                        else
                        {
                            ChangeState(Entity.STATE.INIT_DEPOLY, null);
                        }
                    }
                    break;
                case GameManager.GameState.PVP_GAMEOVER_WIN:
                    if (eEntityType != ENTITY_TYPE.STRUCTURE_TOWER)
                    {
                        if (GameWorld.Get().eUserPlayerType == GetPlayerType())
                        {
                            ChangeState(Entity.STATE.INIT_DEPOLY, null);
                        }
                        else
                        {
                            ChangeState(Entity.STATE.DEATH, null);
                        }
                    }
                    break;
            }
        }        
        else if (eEventType == WORLD_EVENT_TYPE.PVE_NEXT_STEP_WORLD)
        {
            ChangeState(Entity.STATE.INIT_DEPOLY, null);
        }
    }

    /// <summary>
    /// False in deploy, death, skill-use and knockback states; true in NONE, IDLE, MOVE, ATTACK,
    /// FORCE_ATTACK and PATROL. CHANGE_UNIT has no case, so it counts as actionable. A stun blocks
    /// unless useableInMez is set, and a knockback mez blocks in every case.
    /// </summary>
    public bool CheckActionable(bool useableInMez = false)
    {
        bool bResult = true;

        switch (GetCurrentState())
        {
            case STATE.NONE:
                break;
            case STATE.INIT_DEPOLY:
                bResult = false;
                break;
            case STATE.DEPLOY:
                bResult = false;
                break;
            case STATE.IDLE:
                break;
            case STATE.MOVE:
                break;
            case STATE.ATTACK:
                break;
            case STATE.FORCE_ATTACK:
                break;
            case STATE.PATROL:
                break;
            case STATE.DEATH:
                bResult = false;
                break;
            case STATE.CHANNELING_SKILL_USE:
                bResult = false;
                break;
            case STATE.TOGGLECHANNELING_SKILL_USE:
                bResult = false;
                break;
            case STATE.SKILL_USE:
                bResult = false;
                break;
            case STATE.KNOCKBACK:
                bResult = false;
                break;
        }
        if (!useableInMez && CheckMez(MEZ.STUN))
        {
            bResult = false;
        }
        else if (CheckMez(MEZ.KNOCKBACK))
        {
            bResult = false;
        }

        return bResult;
    }

    public void SetMoveSpeed(int nSpeed)
    {
        if (m_MoveComponent == null)
            return;

        m_MoveComponent.nMoveSpeed = nSpeed;
    }

    /// <summary>
    /// Also restarts the acceleration ramp, so the next move begins at min speed.
    /// </summary>
    public void MoveStop()
    {
        if (m_MoveComponent == null)
            return;

        m_nMoveTime = 0;
        m_MoveComponent.Stop();
    }

    public void MoveGO(GameWorldPosition destPos)
    {
        // Reads the unbuffed MoveSpeed, so an entity with base speed 0 cannot be ordered to move
        // even if passives add speed.
        if (GetParameterData(EntityParameter.NAME.MoveSpeed) == 0)
            return;

        if (m_MoveComponent == null || !CheckActionable())
            return;

        // Stopping drops the old path; unlike MoveStop it leaves m_nMoveTime as it is.
        m_MoveComponent.Stop();

        m_destPosition = GameWorld.Get().GetNearestWalkablePosition(destPos, Position, m_ePathType);
        m_MoveComponent.StartFindPath(Position, m_destPosition, m_ePathType);
    }

    public void MoveGO(Entity destTarget)
    {
        if (m_MoveComponent == null || !CheckActionable())
            return;

        m_MoveComponent.Stop();
        // The target's position is snapped to walkable ground, and the target itself is also
        // handed to the move component.
        m_destPosition = GameWorld.Get().GetNearestWalkablePosition(destTarget.Position, Position, m_ePathType);
        m_MoveComponent.StartFindPathToTarget(Position, m_destPosition, destTarget, m_ePathType);
    }

    public void MovePatrol(GameWorldPosition pos)
    {
        if (m_MoveComponent == null || !CheckActionable())
            return;

        // bOverWrite lets a new patrol point replace the one already being patrolled.
        ChangeState(Entity.STATE.PATROL, new State_PATROL.StateData(pos), true);
    }

    public void MoveForce(GameWorldPosition pos)
    {
        if (m_MoveComponent == null || !CheckActionable())
            return;

        // bOverWrite lets a new forced destination replace the current one while already in MOVE.
        ChangeState(Entity.STATE.MOVE, new State_MOVE.StateData(pos), true);
    }

    /// <summary>
    /// Object ID given by AttackTarget, or -1 after ResetForceAttackTarget. No constructor calls
    /// that reset, so a new entity holds 0.
    /// </summary>
    public int nForceAttackTarget { get; private set; }
    public void ResetForceAttackTarget()
    {
        nForceAttackTarget = -1;
    }

    public void MoveForce(int nX, int nZ)
    {
        // Cleared before the actionable check, so a refused move still cancels the forced attack
        // target.
        ResetForceAttackTarget();

        if (m_MoveComponent == null || !CheckActionable())
            return;

        MoveForce(new GameWorldPosition(nX, nZ));
    }

    /// <summary>
    /// With bForce, the default, the actionable check is skipped but ChangeState's gates still
    /// apply; the target ID is recorded even when the state change is refused.
    /// </summary>
    public void AttackTarget(int nTargetObjID, bool bForce = true)
    {
        if (!CheckActionable() && !bForce)
            return;

        nForceAttackTarget = nTargetObjID;
        ChangeState(Entity.STATE.FORCE_ATTACK, new State_FORCE_ATTACK.StateData(nTargetObjID), true);
    }

    public void MovePatrol(int nX, int nZ)
    {
        ResetForceAttackTarget();
        MovePatrol(new GameWorldPosition(nX, nZ));
    }

    public void Attack(Entity target)
    {
        // Called without bOverWrite, so it does nothing while the entity is already in ATTACK.
        ChangeState(STATE.ATTACK, new State_ATTACK.StateData(target.nObjID));
    }

    /// <summary>
    /// Knockback is refused in SKILL_USE or DEATH. Otherwise dash speed is worked out from the
    /// distance to destPos and the total time, KNOCKBACK is entered, and a KNOCK_BACK
    /// separate-logic event is posted. nTotalTime must be non-zero because it is the divisor; for
    /// example, 2000 units over 500 ms gives 4000.
    /// </summary>
    public void Pushed(GameWorldPosition pushPos, GameWorldPosition destPos, int nTotalTime)
    {
        if (GetCurrentState() == STATE.SKILL_USE || GetCurrentState() == STATE.DEATH)
            return;

        m_destPosition = GameWorld.Get().GetNearestWalkablePosition(destPos, Position, GameWorldMap.PATH_TYPE.FIXED);
        m_nSkillActionTime = nTotalTime;
        LookPosition = pushPos;
        m_nDashTime = nTotalTime;
        int nDistance = GameWorldPosition.Distance(destPos, Position);
        m_nDashSpeed = nDistance * 1000/ m_nDashTime;
        ChangeState(STATE.KNOCKBACK, new State_KNOCKBACK.StateData(m_destPosition, m_nDashSpeed, m_nDashTime), false);

        EntityEventData.SEPARATE_EVENT_DATA eventData;
        eventData.nTotalTime = nTotalTime;
        eventData.posDest = m_destPosition;
        eventData.eType = EntityEventData.SEPARATE_EVENT_DATA.EVENT_TYPE.KNOCK_BACK;
        eventData.posLook = pushPos;
        this.PostNotification(ENTITY_EVENT.SEPARATE_LOGIC_EVENT, eventData);

        // The logical position jumps straight to the end, while the event carries the total time,
        // destination and facing.
        Position = m_destPosition;
    }

    /// <summary>
    /// Executes a given slot with the flags passed to Execute here, faces the target unless already
    /// on its position, and enters the matching skill state with bOverWrite so a skill state
    /// already running is replaced. USE_SKILL is posted with index -1 because there is no slot
    /// index.
    /// </summary>
    public void UseTriggerSkill(ActiveSkillSlot data, GameWorldObject obj)
    {
        if (obj == null)
            return;

        bool bSKillResult = data.Execute(obj, false, true);

        if (bSKillResult)
        {
            if (Position != obj.Position)
                LookPosition = obj.Position;

            m_nSkillActionTime = data.GetCurrentSkillData().nActionTime;

            if (data.GetCurrentSkillData().eActiveType == SkillInfo.ActiveType.channeling)
            {
                ChangeState(STATE.CHANNELING_SKILL_USE, new State_CHANNELING_SKILL_USE.StateData(m_nSkillActionTime), true);
            }
            else if (data.GetCurrentSkillData().eActiveType == SkillInfo.ActiveType.toggleChanneling)
            {
                ChangeState(STATE.TOGGLECHANNELING_SKILL_USE, null, true);
            }
            else
            {
                ChangeState(STATE.SKILL_USE, new State_SKILL_USE.StateData(m_nSkillActionTime), true);
            }

            PostNotification(ENTITY_EVENT.USE_SKILL, -1, data.GetCurrentSkillData());
        }
    }

    public void UseSkill(int nIdx, GameWorldObject obj)
    {
        ActiveSkillSlot skillSlot = GetSkillInformation(nIdx);

        // A toggle-channeling skill passes the check while the entity is in the toggle state,
        // which CheckActionable would otherwise refuse.
        bool bTogglePossibility = (skillSlot.GetCurrentSkillData().eActiveType == SkillInfo.ActiveType.toggleChanneling) && (GetCurrentState() == STATE.TOGGLECHANNELING_SKILL_USE);

        if (obj == null || (!CheckActionable() && !bTogglePossibility))
            return;

        bool bSKillResult = m_ActiveSkillSlots[nIdx].Execute(obj);
        if (bSKillResult)
        {
            if (Position != obj.Position)
                LookPosition = obj.Position;

            m_nSkillActionTime = m_ActiveSkillSlots[nIdx].GetCurrentSkillData().nActionTime;
            if (m_ActiveSkillSlots[nIdx].GetCurrentSkillData().eActiveType == SkillInfo.ActiveType.channeling)
            {
                // No bOverWrite here, so using a skill of the same kind while already in its state
                // does not re-enter that state.
                ChangeState(STATE.CHANNELING_SKILL_USE, new State_CHANNELING_SKILL_USE.StateData(m_nSkillActionTime));
            }else if(m_ActiveSkillSlots[nIdx].GetCurrentSkillData().eActiveType == SkillInfo.ActiveType.toggleChanneling)
            {
                ChangeState(STATE.TOGGLECHANNELING_SKILL_USE, null);
            }
            else
            {
                ChangeState(STATE.SKILL_USE, new State_SKILL_USE.StateData(m_nSkillActionTime));
            }
            PostNotification(ENTITY_EVENT.USE_SKILL, nIdx, m_ActiveSkillSlots[nIdx].GetCurrentSkillData());
        }
    }

    /// <summary>
    /// Returns null when nIdx is at or past the slot count.
    /// </summary>
    public ActiveSkillSlot GetSkillInformation(int nIdx)
    {
        if (m_ActiveSkillSlots.Length <= nIdx)
            return null;

        return m_ActiveSkillSlots[nIdx];
    }

    #region 스킬 액션 - (Dash, move 등)
    /// <summary>
    /// Speed is the distance to destPos times 1000 divided by nTotalTime, so nTotalTime must be
    /// non-zero. DASH is the only action type SetSkillActionType stores, so UpdateState carries the
    /// entity to m_destPosition over the following ticks instead of placing it there.
    /// </summary>
    public void Dash(GameWorldPosition destPos, int nTotalTime)
    {
        m_destPosition = GameWorld.Get().GetNearestWalkablePosition(destPos, Position, GameWorldMap.PATH_TYPE.DYNAMIC);
        m_nSkillMoveTotalTime = nTotalTime;

        m_nDashTime = m_nSkillMoveTotalTime;
        int nDistance = GameWorldPosition.Distance(destPos, Position);
        m_nDashSpeed = nDistance * 1000 / m_nDashTime;
        SetSkillActionType(SKILL_ACTION_TYPE.DASH);
    }

    /// <summary>
    /// Passes itself as the look target, so LookPosition becomes its current position. It then
    /// posts BACK_DASH_OUT with the total time and jumps to the destination.
    /// </summary>
    public void SkillBackMove(GameWorldPosition destPos, int nTotalTime)
    {
        m_destPosition = GameWorld.Get().GetNearestWalkablePosition(destPos, Position, GameWorldMap.PATH_TYPE.DYNAMIC);
        m_nSkillMoveTotalTime = nTotalTime;

        SetSkillActionType(SKILL_ACTION_TYPE.BACK_MOVE, this);
    }

    /// <summary>
    /// Snaps to the FIXED map, posts DASH_IN and jumps to the destination at once.
    /// </summary>
    public void SkillMoveFixed(GameWorldPosition destPos, int nTotalTime, Entity ettLookTarget = null)
    {
        m_destPosition = GameWorld.Get().GetNearestWalkablePosition(destPos, Position, GameWorldMap.PATH_TYPE.FIXED);
        m_nSkillMoveTotalTime = nTotalTime;

        SetSkillActionType(SKILL_ACTION_TYPE.MOVE_IN, ettLookTarget);
    }

    /// <summary>
    /// Posts DASH_OUT and jumps at once; the map choice only changes where the destination snaps.
    /// </summary>
    public void SkillMove(GameWorldPosition destPos, int nTotalTime, Entity ettLookTarget = null)
    {
        m_nSkillMoveTotalTime = nTotalTime;

        // 몬스터와의 길찾기때문에 몬스터가 포함된 경우에는 FIXED 맵을 쓰도록 수정.
        if (ettLookTarget != null)
        {
            m_destPosition = GameWorld.Get().GetNearestWalkablePosition(destPos, Position, GameWorldMap.PATH_TYPE.FIXED);
        }
        else
        {
            m_destPosition = GameWorld.Get().GetNearestWalkablePosition(destPos, Position, GameWorldMap.PATH_TYPE.DYNAMIC);
        }

        SetSkillActionType(SKILL_ACTION_TYPE.MOVE, ettLookTarget);
    }

    /// <summary>
    /// Moves to the snapped destination at once without posting a separate-logic event.
    /// </summary>
    public void SKillWarp(GameWorldPosition destPos, int nDelayTime, int nTotalTime)
    {
        m_destPosition = GameWorld.Get().GetNearestWalkablePosition(destPos, Position, GameWorldMap.PATH_TYPE.DYNAMIC);
        m_nSkillMoveTotalTime = nTotalTime;

        SetSkillActionType(SKILL_ACTION_TYPE.WARP, null);
    }

    #endregion

    #region 이벤트
    void ClearEvent()
    {
        m_NotifyEventFuc = null;
    }

    /// <summary>
    /// Subscribers run synchronously inside the caller, for example inside ChangeState or OnDamage,
    /// before that method continues.
    /// </summary>
    public void PostNotification(ENTITY_EVENT eEventName, object param1 = null, object param2 = null)
    {
        if(m_NotifyEventFuc != null)
            m_NotifyEventFuc(eEventName, param1, param2);
    }

    /// <summary>
    /// A delegate registered twice is called twice and has to be unregistered twice.
    /// </summary>
    public void RegisterNotifyEventCallback(NotifyEvent callbackFunc)
    {
        m_NotifyEventFuc += callbackFunc;
    }

    public void UnRegisterNotifyEventCallback(NotifyEvent callbackFunc)
    {
        m_NotifyEventFuc -= callbackFunc;
    }
    #endregion

    public UnitController objEntityController { get { return m_objEntityController; } }

    public void OnDrawGizmos()
    {
        // Draws movement gizmos only for entities that are not on the local user's side.
        if (m_MoveComponent != null && GameWorld.Get().eUserPlayerType != GetPlayerType())
            m_MoveComponent.DrawGizmos();
    }

    public void SetUnitController(UnitController obj)
    {
        m_objEntityController = obj;
    }
    #region State Effect
    void InitStateEffect()
    {
        for (int i = 0; i < m_stateEffectDataList.Count; i++)
        {
            m_stateEffectDataList[i].init();
        }
    }

    // 인게임 로직상에서 stat effect를 적용시킬방법
    public void SetStateEffectAuto(long lStateEffectCode)
    {
        for(int i = 0; i < m_stateEffectDataList.Count; i++)
        {
            if (m_stateEffectDataList[i].lStateEffectCode == lStateEffectCode)
            {
                m_stateEffectDataList[i].isplay = true;
                return;
            }
        }

        m_stateEffectDataList.Add(new StateEffectData(lStateEffectCode));
    }
    #endregion

    /// <summary>
    /// Resets mez, immunity and passive data, then builds the normal attack slot, the active slots,
    /// the passive slots (skipping 0 codes) and the deck buff slots. m_PassiveSkillSlots is
    /// appended to, not cleared.
    /// </summary>
    void InitSkill(long nAttackSkillID, long[] ActiveSkill, long[] PassiveSkillIDs, long[] DeckBuffSkillIDs = null, long TalentSkillID = 0)
    {
        InitMez();
        InitImmune();
        InitPassiveSkillData();
        
        //일반 스킬
        m_nAttackSkillID = nAttackSkillID;
        m_AttackSkillSlot = new ActiveSkillSlot(m_nAttackSkillID, this);

        //능동 스킬
        if (ActiveSkill != null)
        {
            m_nActiveSkillNum = ActiveSkill.Length;
            // Only the one-element list {0} means "no active skills"; a 0 inside a longer list
            // still gets a slot.
            if (m_nActiveSkillNum == 1 && ActiveSkill[0] == 0)
                m_nActiveSkillNum = 0;
            else
            {
                m_ActiveSkillSlots = new ActiveSkillSlot[m_nActiveSkillNum];
                for (int i = 0; i < m_nActiveSkillNum; i++)
                {
                    m_ActiveSkillSlots[i] = new ActiveSkillSlot(ActiveSkill[i], this);
                }
            }
        }
        
        //패시브 스킬
        if(PassiveSkillIDs != null)
        {
            for (int i = 0; i < PassiveSkillIDs.Length; i++)
            {
                if (PassiveSkillIDs[i] == 0)
                    continue;
                m_PassiveSkillSlots.Add(new ActiveSkillSlot(PassiveSkillIDs[i], this));
            }
        }

        // A zero talent leaves m_talentSkillID at its current value, which is 0 for a new entity.
        if (TalentSkillID != 0)
        {
            m_talentSkillID = TalentSkillID;
        }

        if(DeckBuffSkillIDs != null)
        {
            for (int i = 0; i < DeckBuffSkillIDs.Length; i++)
            {
                if (DeckBuffSkillIDs[i] == 0)
                    continue;
                m_PassiveSkillSlots.Add(new ActiveSkillSlot(DeckBuffSkillIDs[i], this));
            }
        } 
    }

    void InitSkillData()
    {
        InitMez();
        InitPassiveSkillData();
    }

    public int GetActiveSkillCnt()
    {
        return m_ActiveSkillSlots.Length;
    }

    public ActiveSkillSlot GetActiveSkillSlot(int nIdx)
    {
        if (m_ActiveSkillSlots.Length <= nIdx)
            return null;

        return m_ActiveSkillSlots[nIdx];
    }

    /// <summary>
    /// Linear search by each slot's current skill code; returns null if nothing matches.
    /// </summary>
    public ActiveSkillSlot GetActiveSkillSlot(long lCode)
    {
        ActiveSkillSlot ActiveSkillSlot = null;
        for(int i = 0; i < m_ActiveSkillSlots.Length; i++)
        {
            if(m_ActiveSkillSlots[i].GetCurrentSkillData().lCode == lCode)
            {
                ActiveSkillSlot = m_ActiveSkillSlots[i];
                break;
            }
        }
        return ActiveSkillSlot;
    }

    public void StopUsingSKill()
    {
        if (m_ActiveSkillSlots != null)
        {
            for (int i = 0; i < m_ActiveSkillSlots.Length; i++)
            {
                m_ActiveSkillSlots[i].StopUsingSkill();
            }
        }
    }

    /// <summary>
    /// Loops by m_nActiveSkillNum, so it does nothing when there are no active slots.
    /// </summary>
    void UpdateSkill(int nDeltaMilliSec, bool isSkill = true)
    {
        for (int i = 0; i < m_nActiveSkillNum; i++)
        {
            m_ActiveSkillSlots[i].Update(nDeltaMilliSec, isSkill);
        }
    }

    public void CloseSkillState()
    {
        for (int i = 0; i < m_ActiveSkillSlots.Length; i++)
        {
            m_ActiveSkillSlots[i].CloseSkillState();
        }
    }

    /// <summary>
    /// Starts a new passive pass. It restores the DYNAMIC path map, drops the collected passive
    /// effects, stops all state effects, and moves the current mez and immune flags into the
    /// previous sets. From here on CheckMez answers from the moved mez set, while CheckImmune sees
    /// only immunities applied after this call.
    /// </summary>
    public void InitPassiveSkillData()
    {
        m_ePathType = GameWorldMap.PATH_TYPE.DYNAMIC;
        m_listEnhancePassiveSkill.Clear();
        InitStateEffect();
        ClearMez();
        ClearImmune();
    }

    /// <summary>
    /// For normal, piercing and magical attacks, returns the buffed parameter whose NAME value is 4
    /// plus the attack type's value; for example, attack type value 1 reads NAME 5. Any other
    /// attack type returns -1.
    /// </summary>
    public int GetDefenceDataIndex(SkillActive.AttackType eAttackType)
    {
        int nIdx = -1;
        if (eAttackType == SkillActive.AttackType.normal || 
            eAttackType == SkillActive.AttackType.piercing || 
            eAttackType == SkillActive.AttackType.magical)
        {
            int nCode = 4 + (int)eAttackType;
            nIdx = (int)GetParameterDataWithBuff((EntityParameter.NAME)nCode);
        }
        return nIdx;
    }

    /// <summary>
    /// Unbuffed lookup, except that the attack ranges come from the normal attack skill once its
    /// slot exists.
    /// </summary>
    public long GetParameterData(EntityParameter.NAME eName)
    {
        if(eName == EntityParameter.NAME.MaxAttackRange)
        {
            if (m_AttackSkillSlot != null)
                return m_AttackSkillSlot.GetCurrentSkillData().nMaxRange;
        }else if(eName == EntityParameter.NAME.MinAttackRange)
        {
            if(m_AttackSkillSlot != null)
                return m_AttackSkillSlot.GetCurrentSkillData().nMinRange;
        }
        return m_BaseParameter.GetData(eName);
    }

    public void SetParameterData(EntityParameter.NAME eName, int value)
    {
        m_BaseParameter.SetData(eName, value);
    }

    /// <summary>
    /// Adds the summed stat passives to the base value for selected names. Attack ranges and attack
    /// speed take their own paths first, and names with no passive case return the base value
    /// unchanged.
    /// </summary>
    public long GetParameterDataWithBuff(EntityParameter.NAME eName)
    {
        long result = 0;
        if(eName == EntityParameter.NAME.MaxAttackRange)
        {
            // Max range is the attack skill's range plus attackRange passives. Both ranges read 0
            // before InitSkill creates the attack slot.
            if (m_AttackSkillSlot == null)
                return 0;
            //패시브
            GetPassiveData(out result, SkillPassive.PassiveType.stat, SkillPassive.ActionType.attackRange);
            return m_AttackSkillSlot.GetCurrentSkillData().nMaxRange + result;
        }else if(eName == EntityParameter.NAME.MinAttackRange)
        {
            if (m_AttackSkillSlot == null)
                return 0;
                // Min range gets no passive bonus.
                result = 0;
            return m_AttackSkillSlot.GetCurrentSkillData().nMinRange + result;
        }
        else if(eName == EntityParameter.NAME.AttackSpeed)
        {
            // A positive passive sum p uses the pair (100000 + p, 100000), and a zero or negative
            // one uses (100000, 100000 - p). The divisor is therefore at least 100000 either way.
            // The resulting factor multiplies the base value, and the result is floored at 600.
            GetPassiveData(out result, SkillPassive.PassiveType.stat, SkillPassive.ActionType.attackSpeed);

            int nBaseAttackSpeed = (int)m_BaseParameter.GetData(eName);
            int nPassiveValue;
            int nModifiedAttackSpeed = (int)result;
            if (nModifiedAttackSpeed <= 0)
            {
                nPassiveValue = GameWorldUtil.GetDivideValue((100000), (100000 - nModifiedAttackSpeed));
            }
            else
            {
                nPassiveValue = GameWorldUtil.GetDivideValue((100000 + nModifiedAttackSpeed), (100000));
            }

            int nAttackSpeed = GameWorldUtil.GetMultiple(nBaseAttackSpeed, nPassiveValue);
            if(nAttackSpeed < 600)
            {
                nAttackSpeed = 600;
            }
            return nAttackSpeed;
        }

        // Only MaxHealthPoint, MoveSpeed, MoveSpeedMax, CriticalChance, CriticalMod and
        // MaxRecognitionRange add a passive sum here. MoveSpeed and MoveSpeedMax both use the
        // moveSpeed passive, so the whole ramp shifts by the same amount.
        switch (eName)
        {
            case EntityParameter.NAME.Attack:
                break;
            case EntityParameter.NAME.Defence:
                break;
            case EntityParameter.NAME.AttackType:
                break;
            case EntityParameter.NAME.DefenceType:
                break;
            case EntityParameter.NAME.MaxHealthPoint:
                GetPassiveData(out result, SkillPassive.PassiveType.stat, SkillPassive.ActionType.maxHP);
                break;
            case EntityParameter.NAME.Flight:
                break;
            case EntityParameter.NAME.MoveSpeed:
                GetPassiveData(out result, SkillPassive.PassiveType.stat, SkillPassive.ActionType.moveSpeed);
                break;
            case EntityParameter.NAME.MoveSpeedMax:
                GetPassiveData(out result, SkillPassive.PassiveType.stat, SkillPassive.ActionType.moveSpeed);
                break;
            case EntityParameter.NAME.AttackSpeed:
                GetPassiveData(out result, SkillPassive.PassiveType.stat, SkillPassive.ActionType.attackSpeed);
                break;
            case EntityParameter.NAME.AttackDelay:
                break;
            case EntityParameter.NAME.AttackDoubleChance:
                break;
            case EntityParameter.NAME.AttackDoubleDelay:
                break;
            case EntityParameter.NAME.Morale:
                break;
            case EntityParameter.NAME.CriticalChance:
                GetPassiveData(out result, SkillPassive.PassiveType.stat, SkillPassive.ActionType.criticalChance);
                break;
            case EntityParameter.NAME.CriticalMod:
                GetPassiveData(out result, SkillPassive.PassiveType.stat, SkillPassive.ActionType.criticalMod);
                break;
            case EntityParameter.NAME.DodgeProbability:
                break;
            case EntityParameter.NAME.DeployTime:
                break;
            case EntityParameter.NAME.MinRecognitionRange:
                break;
            case EntityParameter.NAME.MaxRecognitionRange:
                GetPassiveData(out result, SkillPassive.PassiveType.stat, SkillPassive.ActionType.maxRecRange);
                break;
            case EntityParameter.NAME.CollisionSize:
                break;
            case EntityParameter.NAME.MAX:
                break;
        }
        return m_BaseParameter.GetData(eName) + result;
    }

    #region 패시브 스킬 - (Enhance, Stat, Armor)
    // 인핸스 (효과 갯수) 체킹 ,스탯(합산값만)
    public bool GetPassiveData(out long resultPlus, out long resultMinus, SkillPassive.PassiveType ePassiveType, SkillPassive.ActionType eActionType, Entity target, GameHealDamageManager.GameHealDamageData data)
    {
        resultPlus = 0;
        resultMinus = -1;
        bool bFirstMul = true;
        bool bResult = false;
        List<long> mulPassive = new List<long>();

        for (int i = 0; i < m_listEnhancePassiveSkill.Count; i++)
        {
            long lTempResult = 0;
            if (m_listEnhancePassiveSkill[i].m_eActionType == eActionType
                && ePassiveType == m_listEnhancePassiveSkill[i].m_ePassiveType
                && m_listEnhancePassiveSkill[i].GetPassiveSkillResult(out lTempResult, this, target, data))
            {
                bResult = true;
                if (lTempResult > 0)
                    resultPlus += lTempResult;  //  추가 처리
                else if (lTempResult < 0)
                    mulPassive.Add(lTempResult);  //  곱셈 처리
            }
        }

        foreach (long item in mulPassive)
        {
            if (bFirstMul)
            {
                resultMinus = 100000 + item;
                bFirstMul = false;
            }
            else
            {
                resultMinus = GameWorldUtil.GetMultipleRatio(resultMinus, 100000 + item);
            }
        }
        if (mulPassive.Count == 0)
            resultMinus = 100000;

        return bResult;
    }

    /// <summary>
    /// Sums the matching results. For incomingDamageL and attackL, each match's m_lParam3 is also a
    /// limit, and the one furthest from zero in the first limit's direction is kept. The sum is
    /// then floored at a negative limit or capped at a positive one; for example, results -30000
    /// and -40000 with limits -50000 and -60000 give -60000.
    /// </summary>
    public bool GetPassiveData(out long result, SkillPassive.PassiveType ePassiveType, SkillPassive.ActionType eActionType, Entity target, GameHealDamageManager.GameHealDamageData data)
    {
        result = 0;
        bool bResult = false;

        // LIMIT값 처리를 위해서.
        long lLimitTemp = 0;
        for (int i = 0; i < m_listEnhancePassiveSkill.Count; i++)
        {
            long lTempResult = 0;
            if (m_listEnhancePassiveSkill[i].m_eActionType == eActionType
                && ePassiveType == m_listEnhancePassiveSkill[i].m_ePassiveType
                && m_listEnhancePassiveSkill[i].GetPassiveSkillResult(out lTempResult, this, target, data))
            {
                bResult = true;
                result += lTempResult;

                if (eActionType == SkillPassive.ActionType.incomingDamageL || eActionType == SkillPassive.ActionType.attackL)
                {
                    if (lLimitTemp == 0)
                    {
                        lLimitTemp = m_listEnhancePassiveSkill[i].m_lParam3;
                    }
                    else
                    {
                        // 음수로 우선 계산.
                        if (lLimitTemp < 0)
                        {
                            if (lLimitTemp > m_listEnhancePassiveSkill[i].m_lParam3)
                            {
                                lLimitTemp = m_listEnhancePassiveSkill[i].m_lParam3;
                            }
                        }
                        else if (lLimitTemp > 0)
                        {
                            if (lLimitTemp < m_listEnhancePassiveSkill[i].m_lParam3)
                            {
                                lLimitTemp = m_listEnhancePassiveSkill[i].m_lParam3;
                            }
                        }
                    }         
                }
            }
        }

        if (eActionType == SkillPassive.ActionType.incomingDamageL || eActionType == SkillPassive.ActionType.attackL)
        {
            // 음수로 우선 계산.
            if (lLimitTemp < 0)
            {
                if (result < lLimitTemp)
                {
                    result = lLimitTemp;
                }
            }
            else if (lLimitTemp > 0)
            {
                if (result > lLimitTemp)
                {
                    result = lLimitTemp;
                }
            }
        }
        return bResult;
    }

    /// <summary>
    /// Like the overload below, but also filtered by calculation type; a plain sum.
    /// </summary>
    public bool GetPassiveData(out long result, SkillPassive.PassiveType ePassiveType, SkillPassive.ActionType eActionType, SkillPassive.CalculateType eCalculateType, long lSkillID)
    {
        bool bResult = false;
        result = 0;

        for (int i = 0; i < m_listEnhancePassiveSkill.Count; i++)
        {
            long lTempResult = 0;
            if (eActionType == m_listEnhancePassiveSkill[i].m_eActionType
                && ePassiveType == m_listEnhancePassiveSkill[i].m_ePassiveType
                && eCalculateType == m_listEnhancePassiveSkill[i].m_eCalcultateType
                && m_listEnhancePassiveSkill[i].GetPassiveSkillResult(out lTempResult, this, lSkillID))
            {
                bResult = true;
                result += lTempResult;
            }
        }

        return bResult;
    }

    /// <summary>
    /// Plain sum of the matching passives, each evaluated for lSkillID (0 by default);
    /// GetParameterDataWithBuff uses it for stat bonuses.
    /// </summary>
    public bool GetPassiveData(out long result, SkillPassive.PassiveType ePassiveType, SkillPassive.ActionType eActionType, long lSkillID = 0)
    {
        bool bResult = false;
        result = 0;

        for (int i = 0; i < m_listEnhancePassiveSkill.Count; i++)
        {
            long lTempResult = 0;
            if (m_listEnhancePassiveSkill[i].m_eActionType == eActionType
                && ePassiveType == m_listEnhancePassiveSkill[i].m_ePassiveType
                && m_listEnhancePassiveSkill[i].GetPassiveSkillResult(out lTempResult, this, lSkillID))
            {
                bResult = true;
                result += lTempResult;
            }
        }

        return bResult;
    }
    #endregion

    /// <summary>
    /// Routes one passive effect. followTarget and the mez types set mez flags, with taunt, mind
    /// control and follow recording the param object's ID. The immune types set immunity flags, and
    /// a fixedMap pathFind switches the path map. The enhance, stat, model, passiveAction and
    /// enhanceActive/Cont/Skill types are stored for GetPassiveData. All of it lasts until the next
    /// InitPassiveSkillData.
    /// </summary>
    public void RecievePassive(SkillPassive passiveSkill, object param)
    {
        // 스킬 효과에 따른 MEZ 
        if (passiveSkill.m_ePassiveType == SkillPassive.PassiveType.followTarget)
        {
            GameWorldObject target = param as GameWorldObject;
            if (param != null)
            {
                ApplyMez(MEZ.FOLLOW_TARGET, target.nObjID);                
            }
        }
        else
        if (passiveSkill.m_ePassiveType == SkillPassive.PassiveType.mez)
        {
            switch (passiveSkill.m_eActionType)
            {
                case SkillPassive.ActionType.silence:
                    ApplyMez(MEZ.SILENT);
                    break;
                case SkillPassive.ActionType.stun:
                    ApplyMez(MEZ.STUN);
                    break;
                case SkillPassive.ActionType.taunt:
                    GameWorldObject target = param as GameWorldObject;
                    if (target != null)
                    {
                        ApplyMez(MEZ.TAUNT, target.nObjID);
                    }
                    break;
                case SkillPassive.ActionType.unableMove:
                    ApplyMez(MEZ.UNABLE_MOVE);
                    break;
                case SkillPassive.ActionType.knockBack:
                    ApplyMez(MEZ.KNOCKBACK);
                    break;
                case SkillPassive.ActionType.ignoreColision:
                    ApplyMez(MEZ.IGNORE_COLISION);
                    break;
                case SkillPassive.ActionType.uncontrollable:
                    ApplyMez(MEZ.UNCONTROLLABLE);
                    break;
                case SkillPassive.ActionType.mindControl:
                    GameWorldObject mindController = param as GameWorldObject;
                    if (mindController != null)
                    {
                        ApplyMez(MEZ.MIND_CONTROL, mindController.nObjID);
                    }
                    break;
                case SkillPassive.ActionType.disableAttack:
                    ApplyMez(MEZ.DISABLEATTACK);
                    break;
            }
        }
        else if (passiveSkill.m_ePassiveType == SkillPassive.PassiveType.immune)
        {
            switch (passiveSkill.m_eActionType)
            {
                case SkillPassive.ActionType.mezMove:
                    ApplyImmune(IMMUNE.MEZMOVE);
                    break;
                case SkillPassive.ActionType.mez:
                    ApplyImmune(IMMUNE.MEZ);
                    break;
                case SkillPassive.ActionType.stun:
                    ApplyImmune(IMMUNE.STUN);
                    break;
                case SkillPassive.ActionType.silence:
                    ApplyImmune(IMMUNE.SILENCE);
                    break;
                case SkillPassive.ActionType.knockBack:
                    ApplyImmune(IMMUNE.KNOCKBACK);
                    break;
                case SkillPassive.ActionType.taunt:
                    ApplyImmune(IMMUNE.TAUNT);
                    break;
                case SkillPassive.ActionType.mindControl:
                    ApplyImmune(IMMUNE.MIND_CONTROL);
                    break;
                case SkillPassive.ActionType.unableMove:
                    ApplyImmune(IMMUNE.UNABLE_MOVE);
                    break;
                case SkillPassive.ActionType.slow:
                    ApplyImmune(IMMUNE.SLOW);
                    break;
                case SkillPassive.ActionType.death:
                    ApplyImmune(IMMUNE.DEATH);
                    break;
                case SkillPassive.ActionType.disableAttack:
                    ApplyImmune(IMMUNE.DISABLEATTACK);
                    break;
                case SkillPassive.ActionType.damage:
                    ApplyImmune(IMMUNE.DAMAGE);
                    break;
                case SkillPassive.ActionType.kill:
                    ApplyImmune(IMMUNE.KILL);
                    break;
                case SkillPassive.ActionType.uncontrollable:
                    break;
            }
        }
        else if (passiveSkill.m_ePassiveType == SkillPassive.PassiveType.enhance)
        {
            m_listEnhancePassiveSkill.Add(passiveSkill);
        }
        else if (passiveSkill.m_ePassiveType == SkillPassive.PassiveType.stat)
        {
            m_listEnhancePassiveSkill.Add(passiveSkill);
        }
        else if (passiveSkill.m_ePassiveType == SkillPassive.PassiveType.enhanceActive || 
                    passiveSkill.m_ePassiveType == SkillPassive.PassiveType.enhanceCont
                 || passiveSkill.m_ePassiveType == SkillPassive.PassiveType.enhanceSkill)
        {
            m_listEnhancePassiveSkill.Add(passiveSkill);
        }
        else if (passiveSkill.m_ePassiveType == SkillPassive.PassiveType.pathFind)
        {
            if (passiveSkill.m_eActionType == SkillPassive.ActionType.fixedMap)
            {
                m_ePathType =  GameWorldMap.PATH_TYPE.FIXED;
            }
        }
        else if(passiveSkill.m_ePassiveType == SkillPassive.PassiveType.model)
        {
            m_listEnhancePassiveSkill.Add(passiveSkill);
        }
        else if (passiveSkill.m_ePassiveType == SkillPassive.PassiveType.passiveAction)
        {
            m_listEnhancePassiveSkill.Add(passiveSkill);
        } 
    }

    #region 세이브뎀지 관련

    public void ClearSaveDamageList()
    {
        m_saveDamageBank.Clear();
    }

    /// <summary>
    /// Returns the stored record, or a newly constructed default record when the code has none.
    /// </summary>
    public GameHealDamageManager.GameHealDamageData GetSaveDamage(long code)
    {
        GameHealDamageManager.GameHealDamageData data = new GameHealDamageManager.GameHealDamageData();
        GameHealDamageManager.GameHealDamageData saved;
        if (m_saveDamageBank.TryGetValue(code, out saved))
        {
            return saved;
        }
        return data;
    }

    /// <summary>
    /// Replaces any record already stored under the same code.
    /// </summary>
    public void AddSaveDamage(long code, GameHealDamageManager.GameHealDamageData dmg)
    {
        if (m_saveDamageBank.ContainsKey(code))
        {
            m_saveDamageBank[code] = dmg;
        }
        else
        {
            m_saveDamageBank.Add(code, dmg);
        }
    }

    /// <summary>
    /// Stores the current position for GetSavedPosition.
    /// </summary>
    public void SavePosition(int nTime)
    {
        m_PositionSavedBySkill = Position;
    }

    public GameWorldPosition GetSavedPosition()
    {
        return m_PositionSavedBySkill;
    }
    #endregion

    #region Mez - Apply, DisApply
    /// <summary>
    /// Sets the flag in the current set and posts ON_MEZ_START only when the previous set lacked
    /// it, so a mez reapplied every pass starts once. Taunt, mind control and follow share
    /// m_nMezObjectID, so the last one applied decides it.
    /// </summary>
    void ApplyMez(MEZ eMez, object objParam = null)
    {
        eMezFlags |= eMez;

        if (!CheckPreMez(eMez))
        {
            PostNotification(ENTITY_EVENT.ON_MEZ_START, eMez);    
        }

        switch (eMez)
        {
            case MEZ.STUN:
                // A stun interrupts the current action by forcing IDLE, though ChangeState can
                // still refuse, for example from DEATH or CHANGE_UNIT.
                ChangeState(STATE.IDLE, null);
                break;
            case MEZ.TAUNT:
                // objParam must box an int; the unboxing cast throws for null or for any other
                // type.
                m_nMezObjectID = (int)objParam;
                break;
            case MEZ.SILENT:
                break;
            case MEZ.UNABLE_MOVE:
                break;
            case MEZ.KNOCKBACK:
                break;
            case MEZ.IGNORE_COLISION:
                // IGNORE_COLISION turns the physics component off with SetActive(false).
                m_PhysicsComponent.SetActive(false);
                break;
            case MEZ.MIND_CONTROL:
                m_nMezObjectID = (int)objParam;
                break;
            case MEZ.FOLLOW_TARGET:
                m_nMezObjectID = (int)objParam;
                break;
            case MEZ.DISABLEATTACK:
                break;
            case MEZ.UNCONTROLLABLE:
                break;
        }
    }

    /// <summary>
    /// Moves the current flags into the previous set and empties the current one. Because CheckMez
    /// reads the previous set, mezzes applied during one pass are seen by checks only after the
    /// next clear.
    /// </summary>
    void ClearMez()
    {
        ePreMezFlags = eMezFlags;
        eMezFlags = MEZ.NONE;
    }

    void InitMez()
    {
        ePreMezFlags = MEZ.NONE;
        eMezFlags = MEZ.NONE;
    }

    bool CheckPreMez(MEZ eMez)
    {
        return ((ePreMezFlags & eMez) != 0) ? true : false;
    }

    /// <summary>
    /// Same body as CheckPreMez: it reads the previous set, not the flags being collected now. A
    /// mask with several bits is true if any one of them is set.
    /// </summary>
    public bool CheckMez(MEZ eMez)
    {
        return ((ePreMezFlags & eMez) != 0) ? true : false;
    }

    /// <summary>
    /// False under stun, taunt, follow, knockback or uncontrollable. UNABLE_MOVE is not checked
    /// here; CalculateSpeed applies it by zeroing speed.
    /// </summary>
    public bool CheckMezMoveable()
    {
        bool bResult = true;
        if (CheckMez(MEZ.STUN))
        {
            bResult = false;
        }
        else if (CheckMez(MEZ.TAUNT))
        {
            bResult = false;
        }
        else if (CheckMez(MEZ.FOLLOW_TARGET))
        {
            bResult = false;
        }
        else if (CheckMez(MEZ.KNOCKBACK))
        {
            bResult = false;
        }
        else if(CheckMez(MEZ.UNCONTROLLABLE))
        {
            bResult = false;
        }
        return bResult;
    }

    /// <summary>
    /// Blocked by the same mezzes as movement plus silence; mind control and disable-attack do not
    /// block skills here.
    /// </summary>
    public bool CheckMezUseSkill()
    {
        bool bResult = true;
        if (CheckMez(MEZ.SILENT))
        {
            bResult = false;
        }
        else if (CheckMez(MEZ.STUN))
        {
            bResult = false;
        }
        else if (CheckMez(MEZ.TAUNT))
        {
            bResult = false;
        }
        else if (CheckMez(MEZ.FOLLOW_TARGET))
        {
            bResult = false;
        }
        else if (CheckMez(MEZ.KNOCKBACK))
        {
            bResult = false;
        }
        else if (CheckMez(MEZ.UNCONTROLLABLE))
        {
            bResult = false;
        }
        return bResult;
    }
    #endregion

    #region Immune - Apply, DisApply
    /// <summary>
    /// Takes effect at once for CheckImmune, whereas a mez waits for the next clear before CheckMez
    /// sees it.
    /// </summary>
    void ApplyImmune(IMMUNE eImmune, object objParam = null)
    {
        eImmuneFlags |= eImmune;
    }

    void ClearImmune()
    {
        ePreImmuneFlags = eImmuneFlags;
        eImmuneFlags = IMMUNE.NONE;
    }

    void InitImmune()
    {
        ePreImmuneFlags = IMMUNE.NONE;
        eImmuneFlags = IMMUNE.NONE;
    }

    bool CheckPreImmune(IMMUNE eImmune)
    {
        return ((ePreImmuneFlags & eImmune) != 0) ? true : false;
    }

    /// <summary>
    /// A mask with several bits is true if any one of them is set.
    /// </summary>
    public bool CheckImmune(IMMUNE eImmune)
    {
        return ((eImmuneFlags & eImmune) != 0) ? true : false;
    }

    /// <summary>
    /// Maps a group name to its immunity flag; the match is exact and case-sensitive. unableMove
    /// and slow also accept MEZMOVE, and any name, even an unknown one, is covered by the general
    /// MEZ immunity, so "stun" is true when only MEZ is set.
    /// </summary>
    public bool CheckImmuneGroupType(string groupType)
    {
        bool bResult = false;

        switch (groupType)
        {
            case "unableMove":
                bResult = CheckImmune(IMMUNE.UNABLE_MOVE);
                if (!bResult)
                    bResult = CheckImmune(IMMUNE.MEZMOVE);
                break;
            case "slow":
                bResult = CheckImmune(IMMUNE.SLOW);
                if (!bResult)
                    bResult = CheckImmune(IMMUNE.MEZMOVE);
                break;
            case "death":
                bResult = CheckImmune(IMMUNE.DEATH);
                break;
            case "knockBack":
                bResult = CheckImmune(IMMUNE.KNOCKBACK);
                break;
            case "mindControl":
                bResult = CheckImmune(IMMUNE.MIND_CONTROL);
                break;
            case "silence":
                bResult = CheckImmune(IMMUNE.SILENCE);
                break;
            case "stun":
                bResult = CheckImmune(IMMUNE.STUN);
                break;
            case "taunt":
                bResult = CheckImmune(IMMUNE.TAUNT);
                break;

            case "disableAttack":
                bResult = CheckImmune(IMMUNE.DISABLEATTACK);
                break;
            case "kill":
                bResult = CheckImmune(IMMUNE.KILL);
                break;
        }

        if (!bResult)
            bResult = CheckImmune(IMMUNE.MEZ);

        return bResult;
    }
    #endregion

    /// <summary>
    /// None just clears the stored action. Any other type first faces the look target, or the
    /// destination when none is given. WARP, BACK_MOVE, MOVE_IN and MOVE then place the entity at
    /// m_destPosition at once, the last three after posting a separate-logic event. DASH posts
    /// DASH_OUT and stores the type so UpdateState does the moving. Callers set m_destPosition and
    /// m_nSkillMoveTotalTime before calling.
    /// </summary>
    public void SetSkillActionType(SKILL_ACTION_TYPE eType, Entity ettLookTarget = null)
    {
        if (eType == SKILL_ACTION_TYPE.None)
        {
            m_eSkillActionType = eType;
            return;
        }

        if (ettLookTarget != null)
            LookPosition = ettLookTarget.Position;
        else
            LookPosition = m_destPosition;

        switch (eType)
        {
            case SKILL_ACTION_TYPE.WARP:
                Position = m_destPosition;
                break;
            case SKILL_ACTION_TYPE.BACK_MOVE:
                EntityEventData.SEPARATE_EVENT_DATA eventData1;
                eventData1.nTotalTime = m_nSkillMoveTotalTime;
                eventData1.posDest = m_destPosition;
                eventData1.eType = EntityEventData.SEPARATE_EVENT_DATA.EVENT_TYPE.BACK_DASH_OUT;
                eventData1.posLook = LookPosition;
                this.PostNotification(ENTITY_EVENT.SEPARATE_LOGIC_EVENT, eventData1);
                Position = m_destPosition;
                break;
            case SKILL_ACTION_TYPE.MOVE_IN:
                EntityEventData.SEPARATE_EVENT_DATA eventData2;
                eventData2.nTotalTime = m_nSkillMoveTotalTime;
                eventData2.posDest = m_destPosition;
                eventData2.eType = EntityEventData.SEPARATE_EVENT_DATA.EVENT_TYPE.DASH_IN;
                eventData2.posLook = LookPosition;
                this.PostNotification(ENTITY_EVENT.SEPARATE_LOGIC_EVENT, eventData2);
                Position = m_destPosition;
                break;
            case SKILL_ACTION_TYPE.MOVE:
                EntityEventData.SEPARATE_EVENT_DATA eventData3;
                eventData3.nTotalTime = m_nSkillMoveTotalTime;
                eventData3.posDest = m_destPosition;
                eventData3.eType = EntityEventData.SEPARATE_EVENT_DATA.EVENT_TYPE.DASH_OUT;
                eventData3.posLook = LookPosition;
                this.PostNotification(ENTITY_EVENT.SEPARATE_LOGIC_EVENT, eventData3);
                Position = m_destPosition;
                break;
            case SKILL_ACTION_TYPE.DASH:
                EntityEventData.SEPARATE_EVENT_DATA eventData4;
                eventData4.nTotalTime = m_nSkillMoveTotalTime;
                eventData4.posDest = m_destPosition;
                eventData4.eType = EntityEventData.SEPARATE_EVENT_DATA.EVENT_TYPE.DASH_OUT;
                eventData4.posLook = LookPosition;
                this.PostNotification(ENTITY_EVENT.SEPARATE_LOGIC_EVENT, eventData4);
                // DASH is the only type stored; the other types have already moved the entity to
                // its destination.
                m_eSkillActionType = eType;
                break;
        }
    }

    #region AI
    public TargetAI eTargetAIType { get { return m_eTargetAIType; } }
    TargetAI m_eTargetAIType = TargetAI.standard;

    /// <summary>
    /// Rebuilds the state table for the AI type, starting in NONE without entering it, and resets
    /// the path map to DYNAMIC. A dummy gets only DEPLOY, IDLE and DEATH, so INIT_DEPOLY orders
    /// from world phases leave it unchanged.
    /// </summary>
    public void SetAIByType(TargetAI eAIType)
    {
        InitStateMachine();
        m_eTargetAIType = eAIType;

        var noneState = new State_NONE();
        AddState(noneState);
        Initial_Setting(noneState);

        m_ePathType = GameWorldMap.PATH_TYPE.DYNAMIC;
        
        if (eTargetAIType == TargetAI.dummy)
        {
            AddState(new State_DEPLOY());
            AddState(new State_IDLE());
            AddState(new State_DEATH());

            // The body was created DYNAMIC in SetEntityPhysicsComponent; dummies are switched to
            // FIXED afterwards.
            m_PhysicsComponent.eType = PhysicsComponent.TYPE.FIXED;
        }
        else if (eTargetAIType == TargetAI.tower)
        {
            // Towers have no MOVE, skill-use or KNOCKBACK states, so ChangeState ignores those
            // orders for them.
            AddState(new State_INITDEPLOY());
            AddState(new State_DEPLOY());
            AddState(new State_IDLE());
            AddState(new State_DEATH());
            AddState(new State_ATTACK(State_ATTACK.ATTACK_MECHANISM_TYPE.NORMAL));
        }
        else
        {
            AddState(new State_INITDEPLOY());
            AddState(new State_DEPLOY());
            AddState(new State_IDLE());
            AddState(new State_MOVE());
            AddState(new State_FORCE_ATTACK());
            AddState(new State_PATROL());
            AddState(new State_DEATH());
            AddState(new State_SKILL_USE());
            AddState(new State_CHANNELING_SKILL_USE());
            AddState(new State_TOGGLECHANNELING_SKILL_USE());
            AddState(new State_KNOCKBACK());

            var normalAttack = new State_ATTACK(State_ATTACK.ATTACK_MECHANISM_TYPE.NORMAL);
            AddState(normalAttack);

            if (eTargetAIType == TargetAI.mortal)
            {
                // Replaces the NORMAL attack just added with a MORTAR attack under the same ATTACK
                // key.
                ReplaceState(new State_ATTACK(State_ATTACK.ATTACK_MECHANISM_TYPE.MORTAR));
            }
            else if (eTargetAIType == TargetAI.rider || eTargetAIType == TargetAI.objectFirstRider)
            {
                AddState(new State_CHANGE_UNIT());

                if (eTargetAIType == TargetAI.rider)
                {
                    // Riders move from the ground category to their side's fly category. They
                    // collide with map objects and with the enemy's ground and fly categories, but
                    // no longer with their own side's ground.
                    m_PhysicsComponent.ResetLayer();

                    if (GetPlayerType() == ZALRANEXPlayerType.Player1)
                    {
                        m_PhysicsComponent.SetCategory(PhysicsComponent.CATEGORY.PLAYER1_FLY);
                        m_PhysicsComponent.AddLayer(PhysicsComponent.CATEGORY.MAP_OBJECT | PhysicsComponent.CATEGORY.PLAYER2_GROUND | PhysicsComponent.CATEGORY.PLAYER2_FLY);
                    }
                    else if (GetPlayerType() == ZALRANEXPlayerType.Player2)
                    {
                        m_PhysicsComponent.SetCategory(PhysicsComponent.CATEGORY.PLAYER2_FLY);
                        m_PhysicsComponent.AddLayer(PhysicsComponent.CATEGORY.MAP_OBJECT | PhysicsComponent.CATEGORY.PLAYER1_GROUND | PhysicsComponent.CATEGORY.PLAYER1_FLY);
                    }
                } 
            }
        }
    }

    /// <summary>
    /// First rejects a null target, a target out of attack range or one not in a battle state.
    /// Under taunt or follow, while the mez object is still in battle, only that object is valid.
    /// Otherwise the AI type's rule decides.
    /// </summary>
    public bool IsValidAttackTarget(Entity ettTarget)
    {
        bool bResult = true;
        Entity ettMindController = GameWorld.Get().GetGameWorldObjectByID(m_nMezObjectID) as Entity;

        if (ettTarget == null || 
            CheckAttackRange(ettTarget) == false ||
            ettTarget.CheckInBattleState() == false)
        {
            bResult = false;
        }
        else
        {
            if (CheckMez(MEZ.TAUNT) || CheckMez(MEZ.FOLLOW_TARGET))
            {
                if (ettMindController != null && ettMindController.CheckInBattleState())
                {
                    if (ettTarget.nObjID != m_nMezObjectID)
                        bResult = false;

                    return bResult;
                }
            }

            switch (m_eTargetAIType)
            {
                case TargetAI.heal:
                    // Healers accept allies below full HP; allied towers are accepted even at full
                    // HP.
                    if ((ettTarget.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint) == ettTarget.nCurHP && ettTarget.eEntityType != ENTITY_TYPE.STRUCTURE_TOWER) || ettTarget.GetPlayerType() != GetPlayerType())
                        bResult = false;
                    break;
                case TargetAI.healPB:
                    if ((ettTarget.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint) == ettTarget.nCurHP && ettTarget.eEntityType != ENTITY_TYPE.STRUCTURE_TOWER) || ettTarget.GetPlayerType() != GetPlayerType())
                        bResult = false;
                    break;
                case TargetAI.tower:
                    // A tower accepts targets strictly on its own side of nY = 0: at nY 500 only
                    // targets with nY > 0, and at nY 0 or below only targets with nY < 0. No side
                    // check is made here.
                    if (Position.nY > 0)
                    {
                        if (ettTarget.Position.nY <= 0)
                            bResult = false;
                    }
                    else
                    {
                        if (ettTarget.Position.nY >= 0)
                            bResult = false;
                    }
                    break;
                case TargetAI.scout:
                    // A scout accepts only the single entity the SCOUT sort picks within
                    // recognition range; the pirate case below does the same with its own sort.
                    if (ettTarget.GetPlayerType() == GetPlayerType())
                        bResult = false;

                    // Scouts only accept the single entity the scout sort picks in recognition
                    // range. When the sort picks nothing, no target is accepted.
                    Entity ettScout = GetEnemyTargetInRec(GameWorldObjectManager.TargetSortType.SCOUT, false, ENTITY_TYPE.COMMON_ALL);
                    if (ettScout == null || ettTarget.nObjID != ettScout.nObjID)
                        bResult = false;
                    break;
                case TargetAI.pirate:
                    if (ettTarget.GetPlayerType() == GetPlayerType())
                        bResult = false;

                    Entity ettPirate = GetEnemyTargetInRec(GameWorldObjectManager.TargetSortType.MAGIC_RANGE_COST_HP_NEAREST, false, ENTITY_TYPE.COMMON_ALL);
                    if (ettPirate == null || ettTarget.nObjID != ettPirate.nObjID)
                        bResult = false;
                    break;
                case TargetAI.hero:
                case TargetAI.standard:
                case TargetAI.pb:
                case TargetAI.fanshape:
                case TargetAI.assassin:
                case TargetAI.shaman:
                case TargetAI.specialObject:
                    if (ettTarget.GetPlayerType() == GetPlayerType())
                        bResult = false;
                    break;
                case TargetAI.rider:
                case TargetAI.objectFirst:
                    // ENTITY_TYPE is tested as a bit mask, so a type that shares any bit with
                    // STRUCTURE_TOWER passes.
                    if (ettTarget.GetPlayerType() == GetPlayerType() || (ettTarget.eEntityType & ENTITY_TYPE.STRUCTURE_TOWER) == 0)
                        bResult = false;
                    break;
            }
        }

        
        return bResult;
    }

    /// <summary>
    /// Under taunt or follow, returns the mez object while it is in battle, regardless of range.
    /// Otherwise the AI type picks a search: most use the nearest enemy, searching attack range
    /// first and then recognition range unless bOnlyInAttackRange is set. Healers use
    /// GetFriendlyHealTarget, and rider and objectFirst look for the nearest tower. Types without a
    /// case, such as dummy and objectFirstRider, get null.
    /// </summary>
    public Entity GetTargetByAIType(bool bOnlyInAttackRange)
    {
        Entity ettResult = null;
        Entity ettMindController = GameWorld.Get().GetGameWorldObjectByID(m_nMezObjectID) as Entity;
        if (CheckMez(MEZ.TAUNT) || CheckMez(MEZ.FOLLOW_TARGET))
        {
            if (ettMindController != null && ettMindController.CheckInBattleState())
            {
                ettResult = GameWorld.Get().GetGameWorldObjectByID(m_nMezObjectID) as Entity;
                return ettResult;
            }
        }

        switch (m_eTargetAIType)
        {
            case TargetAI.hero:
                ettResult = GetEnemyNearestTarget(bOnlyInAttackRange);
                break;
            case TargetAI.tower:
                ettResult = GetEnemyTargetByType(GameWorldObjectManager.TargetSortType.TOWER_CRYSTAL, false, ENTITY_TYPE.COMMON_ENTITY, bOnlyInAttackRange);
                break;
            case TargetAI.standard:
                ettResult = GetEnemyNearestTarget(bOnlyInAttackRange);
                break;
            case TargetAI.pb:
                ettResult = GetEnemyNearestTarget(bOnlyInAttackRange);
                break;
            case TargetAI.fanshape:
                ettResult = GetEnemyNearestTarget(bOnlyInAttackRange);
                break;
            case TargetAI.monster:
                ettResult = GetEnemyNearestTarget(bOnlyInAttackRange);
                break;
            case TargetAI.monsterHero:
                ettResult = GetEnemyNearestTarget(bOnlyInAttackRange);
                break;
            case TargetAI.heal:
                ettResult = GetFriendlyHealTarget();
                break;
            case TargetAI.healPB:
                ettResult = GetFriendlyHealTarget();
                break;
            case TargetAI.assassin:
                ettResult = GetEnemyTargetByType(GameWorldObjectManager.TargetSortType.HERO_FIRST_DISTANCE_NEAREST, false, ENTITY_TYPE.COMMON_ALL, bOnlyInAttackRange);
                break;
            case TargetAI.shaman:
                ettResult = GetEnemyNearestTarget(bOnlyInAttackRange);
                break;
            case TargetAI.pirate:
                // When not limited to attack range, pirate and scout search recognition range
                // directly rather than trying attack range first.
                if (!bOnlyInAttackRange)
                {
                    ettResult = GetEnemyTargetInRec(GameWorldObjectManager.TargetSortType.MAGIC_RANGE_COST_HP_NEAREST, false, ENTITY_TYPE.COMMON_ALL);
                }
                else
                {
                    ettResult = GetEnemyTargetByType(GameWorldObjectManager.TargetSortType.MAGIC_RANGE_COST_HP_NEAREST, false, ENTITY_TYPE.COMMON_ALL, bOnlyInAttackRange);
                }
                break;
            case TargetAI.scout:
                if (!bOnlyInAttackRange)
                {
                    ettResult = GetEnemyTargetInRec(GameWorldObjectManager.TargetSortType.SCOUT, false, ENTITY_TYPE.COMMON_ALL);
                }else
                {
                    ettResult = GetEnemyTargetByType(GameWorldObjectManager.TargetSortType.SCOUT, false, ENTITY_TYPE.COMMON_ALL, bOnlyInAttackRange);
                }
                break;
            case TargetAI.mortal:
                ettResult = GetEnemyNearestTarget(bOnlyInAttackRange);
                break;
            case TargetAI.specialObject:
                ettResult = GetEnemyNearestTarget(bOnlyInAttackRange);
                break;
            case TargetAI.rider:
            case TargetAI.objectFirst:
                ettResult = GetEnemyTargetByType(GameWorldObjectManager.TargetSortType.NEAREST, false, ENTITY_TYPE.STRUCTURE_TOWER, bOnlyInAttackRange);
                break;
        }

        return ettResult;
    }

    /// <summary>
    /// Picks a damaged, non-tower ally. It searches within attack range among allies in battle,
    /// then within recognition range among allies that are not dead, and finally falls back to the
    /// side's current hero. Within a pass, a later candidate takes over when its max HP * 1000 /
    /// current HP is higher, i.e. when it is more hurt: 1000/250 scores 4000 and 1000/800 scores
    /// 1250.
    /// </summary>
    Entity GetFriendlyHealTarget()
    {
        Entity ettResult = null;
        Entity ettTemp = null;
        int nRatio = 0;

        List<GameWorldObject> listEntity = GameWorld.Get().GetGamePlayObjectsByPlayerType(GetPlayerType());
        for (int i = 0; i < listEntity.Count; i++)
        {
            ettTemp = listEntity[i] as Entity;
            if(ettTemp == null)
                continue;

            if (ettTemp.CheckInBattleState() == false)
                continue;

            if (ettTemp.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint) == ettTemp.nCurHP)
                continue;

            if (ettTemp.eEntityType == ENTITY_TYPE.STRUCTURE_TOWER)
                continue;

            if (CheckAttackRange(ettTemp))
            {
                if (ettResult != null)
                {
                    int nTempRatio = (int)(ettTemp.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint) * 1000 / ettTemp.nCurHP);

                    if (nRatio < nTempRatio)
                    {
                        ettResult = ettTemp;
                        nRatio = nTempRatio;
                    }
                }
                else
                {
                    ettResult = ettTemp;
                    nRatio = GameWorldPosition.Distance(ettTemp.Position, Position);
                }
            }
        }

        if(ettResult == null)
        {
            // 'Recognition Range' first
            for (int i = 0; i < listEntity.Count; i++)
            {
                ettTemp = listEntity[i] as Entity;
                if (ettTemp == null)
                    continue;

                if (ettTemp.GetCurrentState() == STATE.DEATH)
                    continue;

                if (ettTemp.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint) == ettTemp.nCurHP)
                    continue;

                if (ettTemp.eEntityType == ENTITY_TYPE.STRUCTURE_TOWER)
                    continue;

                if (CheckRecognitionRange(ettTemp))
                {
                    if (ettResult != null)
                    {
                        int nTempRatio = (int)(ettTemp.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint) * 1000 / ettTemp.nCurHP);

                        if (nRatio < nTempRatio && nTempRatio != 1000)
                        {
                            ettResult = ettTemp;
                            nRatio = nTempRatio;
                        }
                    }
                    else
                    {
                        ettResult = ettTemp;
                        nRatio = GameWorldPosition.Distance(ettTemp.Position, Position);
                    }
                }
            }
        }

        if(ettResult == null)
        {
            ettResult = GameWorld.Get().GetGameManager().GetCurrentHeroByPlayerType(ePlayerType);
        }

        return ettResult;
    }

    /// <summary>
    /// Searches attack range first and falls back to recognition range only when bOnlyInAttackRange
    /// is false. Both searches use the buffed range parameters.
    /// </summary>
    Entity GetEnemyTargetByType(GameWorldObjectManager.TargetSortType sortType, bool bFriend, ENTITY_TYPE eTargetType, bool bOnlyInAttackRange)
    {
        Entity result = null;
        if( GameWorld.Get().GetAutoSuitableTarget(out result, this, (int)GetParameterDataWithBuff(EntityParameter.NAME.MinAttackRange), (int)GetParameterDataWithBuff(EntityParameter.NAME.MaxAttackRange), bFriend, eTargetType, sortType) == false)
        {
            if(bOnlyInAttackRange == false)
                GameWorld.Get().GetAutoSuitableTarget(out result, this, (int)GetParameterDataWithBuff(EntityParameter.NAME.MinRecognitionRange), (int)GetParameterDataWithBuff(EntityParameter.NAME.MaxRecognitionRange), bFriend, eTargetType, sortType);
        }

        return result;
    }

    /// <summary>
    /// Searches recognition range only, with no attack-range pass.
    /// </summary>
    Entity GetEnemyTargetInRec(GameWorldObjectManager.TargetSortType sortType, bool bFriend, ENTITY_TYPE eTargetType)
    {
        Entity result = null;
        GameWorld.Get().GetAutoSuitableTarget(out result, this, (int)GetParameterDataWithBuff(EntityParameter.NAME.MinRecognitionRange), (int)GetParameterDataWithBuff(EntityParameter.NAME.MaxRecognitionRange), bFriend, eTargetType, sortType);
        return result;
    }

    /// <summary>
    /// Nearest enemy of any COMMON_ALL type, searched through GetEnemyTargetByType.
    /// </summary>
    Entity GetEnemyNearestTarget(bool bOnlyInAttackRange)
    {
        return GetEnemyTargetByType(GameWorldObjectManager.TargetSortType.NEAREST, false, ENTITY_TYPE.COMMON_ALL, bOnlyInAttackRange);
    }
    #endregion
}

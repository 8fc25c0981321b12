/*
 * Runs one match: it owns a per-player array of InGamePlayerManager objects and routes match-level
 * queries and commands to the right one by casting SSGPlayerType to an array index. Start must run
 * before anything else that touches m_PlayerManager, since that is where the array is built, deck
 * buffs are applied and the UI event listeners are registered. Each tick, UpdateGameWorld advances
 * the timers, lets the subclass drive its state machine, and then updates every player. The local
 * user's touches and skill buttons reach the class as world events and are handled as a two-step
 * cast held in nSkillSecondInput: first the button, then a target touch.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Subclasses supply the state machine through ChangeStateCallBack and UpdateGameState, and may
/// override the timer, hero and deck-buff hooks.
/// </summary>
public abstract class GameManager  {
	/// <summary>
	/// The enum is backed by int and NONE is 0, so the later members count up from 1 (PLAY is 1,
	/// PVP_UI_OUT is 2, and so on).
	/// </summary>
	public enum GameState : int
	{
		NONE = 0,
		PLAY,
		PVP_UI_OUT,					// 인게임 UI를 PVP아이콘으로 변경
        PREPARE,
        PVP_UNIT_DEPLOY,
		PVP_GAMEOVER_WIN,
		PVP_GAMEOVER_LOSE,
		PVP_GAMEOVER_DRAW,
		UNIT_INIT_DEPLOY,					//PVE 덱유닛 사전 배치 시간
		GAMEOVER,
		PVE_PAUSE,
	}

	public enum GameEndTypePVP
	{
		CORE_OBJECT_DESTROYED,
		HERO_DEAD,
		TIME_OUT,
	}

	public enum DECK_BUFF_TYPE
	{
		DEPLOY_TIME = 0,
		MANA_REGEN_TIME,
		MANA_REGEN_TIME_DURATION,
		UNIT_COST,
		UNIT_COST_MAGIC_TYPE,
		/// <summary>
		/// MAX comes after the five real buff types, so its value is 5.
		/// </summary>
		MAX
	}

    //덱 버프정보
    public struct DECK_BUFF_DATA
    {
       /// <summary>
       /// The three fields are plain public ints, and the struct is a value type, so each copy is
       /// independent.
       /// </summary>
       public int nAmount;
       public int nMod;
       public int nRemainTime;
        public DECK_BUFF_DATA(int nAmount, int nMod, int nRemainTime)
        {
            this.nAmount = nAmount;
            this.nMod = nMod;
            this.nRemainTime = nRemainTime;
        }

        /// <summary>
        /// Sums the amount and the modifier, but keeps the longer remaining time instead of adding
        /// the times. For example, (10, 5, 3000) + (20, 0, 1000) gives (30, 5, 3000).
        /// </summary>
        public static DECK_BUFF_DATA operator +(DECK_BUFF_DATA p1, DECK_BUFF_DATA p2)
        {
            return new DECK_BUFF_DATA(p1.nAmount + p2.nAmount, p1.nMod + p2.nMod, p1.nRemainTime > p2.nRemainTime ? p1.nRemainTime : p2.nRemainTime);
        }
    }

    protected int m_nMaxPlayerNum = 0;									// 0 -> 유저, 1 -> AI

	/// <summary>
	/// Milliseconds since Start in every state; UpdateGameWorld adds each tick's delta to it.
	/// </summary>
	private int m_nGameProcessTime = 0;
	private int m_nGamePlayProcessTime = 0;								// Play가 되어서 스킬을 쓸수 있을때 부터 잰 시간. m_nGameProcessTime와는 목적이 Time 표시를 위해서임.

	public int nGameProcessTime { get { return m_nGameProcessTime; } }
	public int nGamePlayProcessTime { get { return m_nGamePlayProcessTime; } }

	/// <summary>
	/// Selects which of the two movement branches ProcessUserInput uses. Only the true branch turns
	/// a tap on an enemy into a forced attack.
	/// </summary>
	protected bool m_bForceAttack = true;                              // 우클릭을 꾹누르면 Attack move, 한번 찍으면 move, 디폴트는 attack move.
	
	protected GameState m_eGameState = GameState.NONE;
	protected GameState m_ePreGameState = GameState.NONE;
	/// <summary>
	/// Milliseconds spent in the current state. ChangeGameState sets it back to 0.
	/// </summary>
	protected int m_nStateProcessTime = 0;

	/// <summary>
	/// Adds each tick's delta in UpdateGameWorld and is public, so outside code can read or reset
	/// it.
	/// </summary>
	public int m_nHeroCheckTime = 0;

    public int nHeroMakeMsg = -1;
    public bool nOnSkillMsg = false;
    // If skillUse button tapped
    private int nSkillSecondInput = -1;

    protected GameManager()
    {

    }

    /// <summary>
    /// Order matters here. All player managers are created first, then deck buffs are applied
    /// (ExecuteSystemBuff is handed the manager), and only after that does each manager fire its
    /// init event, so listeners see values that already include the buffs. data.m_listDeckData
    /// needs at least GameWorld's m_nMaxPlayerNum entries, or indexing it throws.
    /// </summary>
    public virtual void Start(GameWorldData data)
    {
        m_nGameProcessTime = 0;
        m_nGamePlayProcessTime = 0;
        m_nMaxPlayerNum = GameWorld.Get().m_nMaxPlayerNum;
        m_PlayerManager = new InGamePlayerManager[m_nMaxPlayerNum];
        for (int i = 0; i < m_nMaxPlayerNum; i++)
        {
            m_PlayerManager[i] = new InGamePlayerManager((SSGPlayerType)i,  data.m_listDeckData[i]);
        }
        ApplyDeckBuff();
        for (int i = 0; i < m_nMaxPlayerNum; i++)
        {
            m_PlayerManager[i].NotifyInitEvent();
        }

        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.UI_INPUT_SKILL_BTN, GameManagerWorldEventListener);
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.UI_INPUT_SKILL_CANCEL, GameManagerWorldEventListener);
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.UI_INPUT_GAMEWORLD, GameManagerWorldEventListener);
	    GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.UI_RESET_SKILL_INPUT, GameManagerWorldEventListener);
	}

	/// <summary>
	/// Removes by event type rather than by this listener, so it drops the registrations for these
	/// four types.
	/// </summary>
	public void UnRegistEvent() {
		GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.UI_INPUT_SKILL_BTN);
	    GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.UI_INPUT_SKILL_CANCEL);
		GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.UI_INPUT_GAMEWORLD);
	    GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.UI_RESET_SKILL_INPUT);
	}
	
	public virtual void DestroyManager() {
		
	}

	/// <summary>
	/// Play time is checked against the state from before UpdateGameState runs. If a state change
	/// happens in this tick, it only affects the play timer from the next tick on. Players are
	/// updated after the state logic, so they see the new state.
	/// </summary>
	public void UpdateGameWorld(int nDeltaMilliSec)
	{
		m_nGameProcessTime += nDeltaMilliSec;
		m_nStateProcessTime += nDeltaMilliSec;

	    if (eGameState == GameState.PLAY)
	    {
	        m_nGamePlayProcessTime += nDeltaMilliSec;
	    }
        UpdateGameState(eGameState);
	
        UpdatePlayerManager(nDeltaMilliSec);
	
	    m_nHeroCheckTime += nDeltaMilliSec;

        if (InGameGuide.Get().Use())
        {
            InGameGuide.Get().UpdateTime(nDeltaMilliSec);
        }
    }

	public GameState eGameState {
		get {
			return m_eGameState;
		}
	}

	public int nStateProcessTime {
		get {
			return m_nStateProcessTime;
		}
	}

	/// <summary>
	/// Returns early only when eState equals m_ePreGameState. m_eGameState itself is not compared.
	/// On a change, the state timer is reset before the subclass callback runs and before
	/// GAME_STATE_CHANGE is posted, which carries the new state and m_ePreGameState.
	/// </summary>
	public void ChangeGameState(GameState eState)
	{
		if (m_ePreGameState == eState)
			return;

		m_eGameState = eState;
		m_nStateProcessTime = 0;

		ChangeStateCallBack(eGameState, m_ePreGameState);

        GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_STATE_CHANGE, m_eGameState, m_ePreGameState); 
	}

	protected abstract void ChangeStateCallBack(GameState eCurState, GameState ePreState);

	protected abstract void UpdateGameState(GameState eCurState);

    protected InGamePlayerManager[] m_PlayerManager;

    /// <summary>
    /// Only the upper bound is checked: an index at or past the array length returns null. The
    /// accessors below index the array directly, so an out-of-range player type throws
    /// IndexOutOfRangeException there.
    /// </summary>
    public InGamePlayerManager GetInGamePlayerManager(SSGPlayerType ePlayerType)
    {
        if ((int)ePlayerType < m_PlayerManager.Length)
        {
            return m_PlayerManager[(int)ePlayerType];
        }
        return null;
    }

    private void UpdatePlayerManager(int nDeltaMilliSec)
    {
        for(int i = 0; i < m_PlayerManager.Length; i++)
        {
            if(m_PlayerManager[i] != null)
            {
                m_PlayerManager[i].Update(nDeltaMilliSec);
            }
        }
    }

    public virtual int GetInGameTime()
    {
        return 0;
    }

    public virtual void SetInGameTime(int nTime)
    {
        
    }

    public Entity GetCoreObject(SSGPlayerType ePlayerType, int index)
    {
        return m_PlayerManager[(int)ePlayerType].GetCoreObject(index);
    }

    public Entity GetNearestCoreObject(SSGPlayerType ePlayerType, GameWorldPosition pos)
    {
        return m_PlayerManager[(int)ePlayerType].GetNearestCoreObject(pos);
    }

    public void AddGameCoreObject(Entity ettObj)
    {
        m_PlayerManager[(int)ettObj.GetPlayerType()].AddCoreObject(ettObj);
    }

    public SummonPositionManager.SummonPosition GetSummonPositon(SSGPlayerType type)
    {
        return m_PlayerManager[(int)type].GetSummonPosition();
    }

    public SummonPositionManager GetSummonPositonManager(SSGPlayerType type)
    {
        return m_PlayerManager[(int)type].GetSummonPositionManager();
    }

    public SummonPositionManager.SummonPosition GetSummonPositon(SSGPlayerType type, int index)
    {
        return m_PlayerManager[(int)type].GetSummonPositionManager().GetSummonPosition(index);
    }

    public int CheckCntDestroyedTower(SSGPlayerType ePlayerType)
    {
        return m_PlayerManager[(int)ePlayerType].GetDestroyedCoreCount();
    }

    /// <summary>
    /// The long code is narrowed to int before the lookup.
    /// </summary>
    public UnitCardData GetCardData(SSGPlayerType ePlayerType, long lID)
    {
        return m_PlayerManager[(int)ePlayerType].GetCardDataByCode((int)lID);
    }

    public bool CheckUnitCreate(SSGPlayerType ePlayerType, UnitCardData data)
    {
        return m_PlayerManager[(int)ePlayerType].CheckUnitCreate(data);
    }

    public long[] GetDeckBuffListByPlayerType(SSGPlayerType ePlayerType)
    {
        return m_PlayerManager[(int)ePlayerType].GetDeckBuff();
    }

    public void ResetInGameDeckData(SSGPlayerType ePlayerType, int nResetType)
    {
        m_PlayerManager[(int)ePlayerType].ResetInGameDeckData(nResetType);
    }

    public int GetInGameDeckCount(SSGPlayerType ePlayerType)
    {
        return m_PlayerManager[(int)ePlayerType].GetInGameDeckCount();
    }
    public bool CheckMana(SSGPlayerType ePlayerType, int nCost)
    {
        return m_PlayerManager[(int)ePlayerType].CheckMana(nCost);
    }
    public bool UseMana(SSGPlayerType ePlayerType, int nCost)
    {
        return m_PlayerManager[(int)ePlayerType].UseMana(nCost);
    }

    public virtual int GetHeroDepolyTime(SSGPlayerType eType)
    {
        return 0;
    }

    public int CheckCntHeroDie(SSGPlayerType ePlayerType)
    {
        return m_PlayerManager[(int)ePlayerType].CheckCntHeroDie();
    }

    public bool CheckUsingHero(SSGPlayerType ePlayerType)
    {
        return m_PlayerManager[(int)ePlayerType].CheckHeroUsing();
    }

    public bool CheckHeroInField(SSGPlayerType ePlayerType)
    {
        return m_PlayerManager[(int)ePlayerType].CheckHeroInField();
    }

    public Entity GetUserCurrentHero()
    {
        return GetCurrentHeroByPlayerType(GameWorld.Get().eUserPlayerType);
    }

    public Entity GetCurrentEnemyHeroByPlayerType (SSGPlayerType ePlayerType)
    {
        return GetCurrentHeroByPlayerType(GetEnemyUserType(ePlayerType));
    }
    public Entity GetCurrentHeroByPlayerType (SSGPlayerType ePlayerType)
    {
        return m_PlayerManager[(int)ePlayerType].GetCurrentHero();
    }

    public Entity GetHeroByCode(SSGPlayerType ePlayerType, long lCode)
    {
        return m_PlayerManager[(int)ePlayerType].GetHeroByCode(lCode);
    }

    public int GetRemainRecallCoolTime(SSGPlayerType ePlayerType)
    {
        return m_PlayerManager[(int)ePlayerType].GetRemainRecallCoolTime();
    }
    
    /// <summary>
    /// Treats the game as two-sided: Player1 maps to Player2, and any other value maps to Player1.
    /// </summary>
    public SSGPlayerType GetEnemyUserType (SSGPlayerType eType)
	{
        if(eType == SSGPlayerType.Player1)
        {
            return SSGPlayerType.Player2;
        }
        return SSGPlayerType.Player1;
	}

	/// <summary>
	/// Returns its argument unchanged, so a player is counted as its own only ally.
	/// </summary>
	public SSGPlayerType GetAllianceUserType (SSGPlayerType eType)
	{
        return eType;
	}

//////////////////////////////////////////////////////////////////////////////

    public void ProcessUserInputUIArea()
    {
    }

    /// <summary>
    /// Clears the pending skill and, when a hero is given, posts notifications that turn off its
    /// range and area effects. A null hero only clears the index.
    /// </summary>
    private void ResetSkillSecondInput(Entity ettHero)
    {
        nSkillSecondInput = -1;

		if (ettHero != null) {
			ettHero.PostNotification (Entity.ENTITY_EVENT.SKILL_RANGE_EFFECT_OFF, null);
			ettHero.PostNotification (Entity.ENTITY_EVENT.SKILL_AREA_EFFECT_OFF, null);
		}
	}

    /// <summary>
    /// Outside PLAY, a pending skill is dropped and the touch is ignored. In PLAY, a pending skill
    /// whose hero can cast under crowd-control consumes the touch as the skill's target. Otherwise,
    /// if the hero can move, the touch becomes a move or attack command.
    /// </summary>
    public void ProcessUserInput(TouchData dataTouch)
    {
        Entity ettActiveHero = GetUserCurrentHero();

        if (m_eGameState != GameState.PLAY)
        {
            if (nSkillSecondInput >= 0)
            {
                ResetSkillSecondInput (ettActiveHero);
            }
            return;
        }

        if (ettActiveHero != null)
        {
			//	set-active-target-via-active-skill
            //  스킬 타켓층이고 유저 입력이 스킬을 한번 클릭 했을 때.
            if (nSkillSecondInput >= 0 && ettActiveHero.CheckMezUseSkill())
            {
				// The pending slot is read again here because nSkillSecondInput was set by an
				// earlier button tap.
				var activeSkillSlot = ettActiveHero.GetSkillInformation (nSkillSecondInput);
				var nMaxRange = activeSkillSlot.GetCurrentSkillData().nMaxRange;
                var nTargetType = activeSkillSlot.GetActiveTargetType();
                if (nTargetType == SkillInfo.ActiveTargetType.point
                    || nTargetType == SkillInfo.ActiveTargetType.pointArea || nTargetType == SkillInfo.ActiveTargetType.direction)
                {
                    GameWorldPosition wpTargetPosition;

                    // The target position is chosen in this order: a map hit, then the touched
                    // unit's position, then the nearest walkable point toward an outside touch. If
                    // none of these apply, it falls back to the fixed point (1000, 1000).
                    if (dataTouch.bTouchMap)
                    {
						wpTargetPosition = dataTouch.posHit;
                    }
                    else if (dataTouch.bTouchUnit)
                    {
						wpTargetPosition = dataTouch.ettTouchedUnit.Position;
                    }
                    else if (dataTouch.bTouchOutSide)
                    {
                        wpTargetPosition = GameWorld.Get().GetNearestWalkablePosition(dataTouch.posHit, ettActiveHero.Position, GameWorldMap.PATH_TYPE.FIXED);
                    }
                    else
                    {
                        wpTargetPosition = new GameWorldPosition(1000.0f, 1000.0f);
                    }
                    
                    //	Range check-1 is Maximun range
                    if (GameWorldUtil.CheckMaxRange(wpTargetPosition, ettActiveHero.Position, nMaxRange))
                    {
                        if(nTargetType == SkillInfo.ActiveTargetType.direction)
                        {
                            // A direction skill casts along the hero-to-touch vector scaled by
                            // nMaxRange, so the cast point depends on the touch's direction, not
                            // on how far away it was.
                            GameWorldPosition position = wpTargetPosition - ettActiveHero.Position;
                            position *= nMaxRange;
                            var target = GameWorldPosition.MoveToward(ettActiveHero.Position, ettActiveHero.Position + position, nMaxRange - 100, 1000);
                            GameWorld.Get().UseHeroSkill(ettActiveHero.nObjID, nSkillSecondInput, target, ettActiveHero.GetPlayerType());
                        }
                        else
                        {
                            GameWorld.Get().UseHeroSkill(ettActiveHero.nObjID, nSkillSecondInput, wpTargetPosition, ettActiveHero.GetPlayerType());
                        }
                        
                    }
                    else
                    {
                        //  Decide to use max-range if target position is a little out of range
                        int nDefiance = GameWorldPosition.Distance(wpTargetPosition, ettActiveHero.Position) - nMaxRange;
                        if (nDefiance > 0 && (GameWorldUtil.GetDivideRatio(nDefiance, nMaxRange) < nSkillRangeBuffer))
                        {
                            var target = GameWorldPosition.MoveToward(ettActiveHero.Position, wpTargetPosition, nMaxRange - 100, 1000);
                            GameWorld.Get().UseHeroSkill(ettActiveHero.nObjID, nSkillSecondInput, target, ettActiveHero.GetPlayerType());
                        }
                    }
                }
                else if (nTargetType == SkillInfo.ActiveTargetType.targeting || nTargetType == SkillInfo.ActiveTargetType.targetingUnit)
                {
                    //	Range check-1 is Maximun range
                    if (dataTouch.bTouchUnit && GameWorldUtil.CheckMaxRange(ettActiveHero.Position, dataTouch.ettTouchedUnit, nMaxRange))
                    {
                        // Relation is judged against the local user's player type, not the hero's.
                        // An enemy skill needs a unit of another side, and a friend skill needs
                        // one of the user's own side. Any other relation value never passes.
                        bool bRelationCheck = false;

                        if (activeSkillSlot.GetActiveTargetRelation() == SkillInfo.ActiveTargetRelation.enemy && dataTouch.ettTouchedUnit.GetPlayerType() != GameWorld.Get().eUserPlayerType)
                        {
                            bRelationCheck = true;
                        }
						else if (activeSkillSlot.GetActiveTargetRelation() == SkillInfo.ActiveTargetRelation.friend && dataTouch.ettTouchedUnit.GetPlayerType() == GameWorld.Get().eUserPlayerType)
                        {
                            bRelationCheck = true;
                        }

                        bool bEnityTypeCheck = false;

                        // targeting accepts any entity type, while targetingUnit only accepts UNIT
                        // or MONSTER.
                        if (nTargetType == SkillInfo.ActiveTargetType.targeting)
                        {
                            bEnityTypeCheck = true;
                        }
                        else if (nTargetType == SkillInfo.ActiveTargetType.targetingUnit)
                        {
                            if (dataTouch.ettTouchedUnit.eEntityType == ENTITY_TYPE.UNIT || dataTouch.ettTouchedUnit.eEntityType == ENTITY_TYPE.MONSTER)
                                bEnityTypeCheck = true;
                        }

                        if (bRelationCheck && bEnityTypeCheck)
                        {
                            GameWorld.Get().UseActiveSkill(ettActiveHero.nObjID, nSkillSecondInput, dataTouch.ettTouchedUnit.nObjID, ettActiveHero.GetPlayerType());
                        }
                    }
                }

                // The pending skill is cleared after every second touch, whether or not a cast was
                // issued, so a missed or invalid target cancels the skill.
                ResetSkillSecondInput(ettActiveHero);
            }
            else    // 이동조작
            if (ettActiveHero.CheckMezMoveable())
            {
                // In force-attack mode, a tap on an enemy unit attacks it. The attack command is
                // only resent when the target changes, but the attack effect is posted every time.
                // A map tap moves the hero, and the flag passed is the inverse of a double-tap.
                if (m_bForceAttack)
                {
                    if(dataTouch.ettTouchedUnit != null 
                        && dataTouch.ettTouchedUnit.GetPlayerType() == GetEnemyUserType(ettActiveHero.GetPlayerType()))
                    {
                        if (ettActiveHero.CheckActionable())
                        {	//	force-attack-to-character
                            // Skipping the command when the hero already force-attacks this unit
                            // avoids sending a duplicate order for a repeated tap.
                            if (ettActiveHero.nForceAttackTarget != dataTouch.ettTouchedUnit.nObjID)
                            {
                                GameWorld.Get().ForceAttackCharacter(ettActiveHero.nObjID, dataTouch.ettTouchedUnit.nObjID);
                            }
                            GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.SYSTEM_EFFECT_HERO_ATTACK, dataTouch.ettTouchedUnit);
                        }
                    }
                    else if(dataTouch.bTouchMap)
                    {
                        if (ettActiveHero.CheckActionable())
                        {
                            GameWorldPosition wpTarget = ettActiveHero.GetNearestWalkablePosition(dataTouch.posHit);
                            GameWorld.Get().MoveCharacter(ettActiveHero.nObjID, !dataTouch.bDoubleTap, wpTarget);
                            GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.SYSTEM_EFFECT_HERO_MOVE, wpTarget.vec3Position, !dataTouch.bDoubleTap);
                        }
                    }
                }
                else
                {
                    // Without force attack, a tap on a map point or a unit only moves the hero.
                    // The zero position is never used, because the move requires one of those two
                    // touches.
                    GameWorldPosition wpTarget = GameWorldPosition.zero;

                    if(dataTouch.bTouchMap)
                    {
                        wpTarget = dataTouch.posHit;
                    }
                    else if(dataTouch.bTouchUnit)
                    {
                        wpTarget = dataTouch.ettTouchedUnit.Position;
                    }

                    if (ettActiveHero.CheckActionable())
                    {
                        if(dataTouch.bTouchMap || dataTouch.bTouchUnit)
                        {
                            GameWorldPosition wpTargetNew = ettActiveHero.GetNearestWalkablePosition(wpTarget);
                            GameWorld.Get().MoveCharacter(ettActiveHero.nObjID, true, wpTargetNew);
                            GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.SYSTEM_EFFECT_HERO_MOVE, wpTargetNew.vec3Position, true);
                        }
                    }
                }
            }
        }
    } 

    // ClickSkillButton
    public void SkillUseBtnHandler(int nIdx)
    {
        Entity ettActiveHero = GetUserCurrentHero();
        if (ettActiveHero == null)
            return;
        ActiveSkillSlot skillSlot = ettActiveHero.GetSkillInformation(nIdx);
        // Whether this slot may be used while under crowd-control. It is also passed to
        // CheckActionable further down.
        bool isUsableSkill = skillSlot.m_useableInMez;

        // Outside PLAY, or when the skill is not usable under crowd-control and the hero cannot
        // cast under it, only the skill info label is shown and nothing else happens.
        if (eGameState != GameManager.GameState.PLAY || ( !isUsableSkill && !ettActiveHero.CheckMezUseSkill()))
        {   //  if game does start or can't use any skill , then can't use any skill
            GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UI_SKILLINFO_LABEL, 
                new UIInGameSkillInfoLabel.SkillInfoMsgData(skillSlot.GetCurrentSkillData().lCode, GameWorld.Get().eUserPlayerType, true, 3.5f), 
                null);

            return;
        }
        else if (!skillSlot.GetSkillActivation())
        {// if we know this skill, and it cannot use for other reason
            GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UI_SKILLINFO_LABEL,
                new UIInGameSkillInfoLabel.SkillInfoMsgData(skillSlot.GetCurrentSkillData().lCode, GameWorld.Get().eUserPlayerType, true, 3.5f),
                null);
        }

        // A toggle-channeling skill that is already channeling may be pressed again even when the
        // hero is not otherwise actionable, so that the same press can cancel it.
        var isToggleChannelingCanceling = skillSlot.GetCurrentSkillData().eActiveType == SkillInfo.ActiveType.toggleChanneling
            && ettActiveHero.GetCurrentState() == Entity.STATE.TOGGLECHANNELING_SKILL_USE;

        
        // Pressing a skill that is already pending fails this test and falls to the else branch,
        // which clears it. A second tap on the same button therefore cancels.
        if (nSkillSecondInput != nIdx      //  If this skill has not tapped
            && (ettActiveHero.CheckActionable(isUsableSkill) || isToggleChannelingCanceling))  //  If Hero can use skill
        {
            if (ettActiveHero != null)
            {
                //	Check Extra Condition
                bool bCheckSkillApply = true;
                List<long> indexActiveCondition = skillSlot.GetActiveConditionCode();

                // Every listed condition must hold, with the hero as all three arguments. The
                // first failure returns silently, leaving any pending skill as it was.
                if (indexActiveCondition != null && indexActiveCondition.Count > 0)
                {
                    for (int i = 0; i < indexActiveCondition.Count; i++)
                    {
                        if (!(SkillCondition.CheckCondition(indexActiveCondition[i], ettActiveHero, ettActiveHero, ettActiveHero)))
                        {
                            bCheckSkillApply = false;
                            break;
                        }
                    }

                    if (!bCheckSkillApply)
                    {
                        return;
                    }
                }

                var activeSkillSlot = ettActiveHero.GetSkillInformation (nIdx);

                var targetType = activeSkillSlot.GetActiveTargetType();

                // Skills with no target, an enemy hero target or the saved position cast at once
                // without a second touch. The enemy-hero case casts only when that hero exists and
                // is in battle state; otherwise it does nothing.
                if (targetType == SkillInfo.ActiveTargetType.none)
                {   //	Self Targeting Skill, Immediately execute
                    GameWorld.Get().UseActiveSkill(ettActiveHero.nObjID, nIdx, ettActiveHero.nObjID, ettActiveHero.GetPlayerType());
                    ResetSkillSecondInput(ettActiveHero);
                }
                else if (targetType == SkillInfo.ActiveTargetType.enemyHero)
                {
                    Entity ettEnemyHero = GetCurrentEnemyHeroByPlayerType(ettActiveHero.GetPlayerType()) as Entity;
                    if (ettEnemyHero != null && ettEnemyHero.CheckInBattleState())
                    {   //	Enemy Hero has a target, do skill with target.
                        GameWorld.Get().UseActiveSkill(ettActiveHero.nObjID, nIdx, ettEnemyHero.nObjID, ettActiveHero.GetPlayerType());
                        ResetSkillSecondInput(ettActiveHero);
                    }
                }
                else if (targetType == SkillInfo.ActiveTargetType.savePoint)
                {
                    GameWorld.Get().UseHeroSkill(ettActiveHero.nObjID, nIdx, ettActiveHero.GetSavedPosition(), ettActiveHero.GetPlayerType());
                    ResetSkillSecondInput(ettActiveHero);
                }
                else if (targetType == SkillInfo.ActiveTargetType.farthestInRange || targetType == SkillInfo.ActiveTargetType.nearestInRange)
                {
                    
                    int nMaxRange = activeSkillSlot.GetCurrentSkillData().nMaxRange;
                    Entity ettSelectedTarget;
                    // Passed to GetAutoSuitableTarget. It is false for the three enemy relations
                    // and true for every other relation.
                    bool bNoResult = true;

                    if (activeSkillSlot.GetCurrentSkillData().eActiveTargetRelation == SkillInfo.ActiveTargetRelation.enemy ||
                        activeSkillSlot.GetCurrentSkillData().eActiveTargetRelation == SkillInfo.ActiveTargetRelation.enemyUnit ||
                        activeSkillSlot.GetCurrentSkillData().eActiveTargetRelation == SkillInfo.ActiveTargetRelation.enemyHero)
                    {
                        bNoResult = false;
                    }

                    // The search picks the farthest or nearest target within nMaxRange. The entity
                    // type follows the relation: unit relations search COMMON_UNIT, enemyHero
                    // searches HERO, and the rest search COMMON_ENTITY. If no target is found,
                    // nothing is cast and the input is not reset.
                    if (targetType == SkillInfo.ActiveTargetType.farthestInRange)
                    {
                        switch (activeSkillSlot.GetCurrentSkillData().eActiveTargetRelation)
                        {
                            case SkillInfo.ActiveTargetRelation.enemyUnit:
                            case SkillInfo.ActiveTargetRelation.friendUnit:
                                if(GameWorld.Get().GetAutoSuitableTarget(out ettSelectedTarget, ettActiveHero, 0, nMaxRange, bNoResult, ENTITY_TYPE.COMMON_UNIT, GameWorldObjectManager.TargetSortType.FURTHERMOST))
                                {
                                    GameWorld.Get().UseActiveSkill(ettActiveHero.nObjID, nIdx, ettSelectedTarget.nObjID, ettActiveHero.GetPlayerType());
                                    ResetSkillSecondInput(ettActiveHero);
                                }
                                break;
                            case SkillInfo.ActiveTargetRelation.enemyHero:
                                if (GameWorld.Get().GetAutoSuitableTarget(out ettSelectedTarget, ettActiveHero, 0, nMaxRange, bNoResult, ENTITY_TYPE.HERO, GameWorldObjectManager.TargetSortType.FURTHERMOST))
                                {
                                    GameWorld.Get().UseActiveSkill(ettActiveHero.nObjID, nIdx, ettSelectedTarget.nObjID, ettActiveHero.GetPlayerType());
                                    ResetSkillSecondInput(ettActiveHero);
                                }
                                break;
                            default:
                                if (GameWorld.Get().GetAutoSuitableTarget(out ettSelectedTarget, ettActiveHero, 0, nMaxRange, bNoResult, ENTITY_TYPE.COMMON_ENTITY, GameWorldObjectManager.TargetSortType.FURTHERMOST))
                                {
                                    GameWorld.Get().UseActiveSkill(ettActiveHero.nObjID, nIdx, ettSelectedTarget.nObjID, ettActiveHero.GetPlayerType());
                                    ResetSkillSecondInput(ettActiveHero);
                                }
                                break;
                        }
                    }
                    else
                    {
                        switch (activeSkillSlot.GetCurrentSkillData().eActiveTargetRelation)
                        {
                            // In the nearest-in-range search, highestHpFU sorts by highest current
                            // HP instead of by distance.
                            case SkillInfo.ActiveTargetRelation.highestHpFU:
                                if (GameWorld.Get().GetAutoSuitableTarget(out ettSelectedTarget, ettActiveHero, 0, nMaxRange, bNoResult, ENTITY_TYPE.COMMON_UNIT, GameWorldObjectManager.TargetSortType.CURHP_HIGH))
                                {
                                    GameWorld.Get().UseActiveSkill(ettActiveHero.nObjID, nIdx, ettSelectedTarget.nObjID, ettActiveHero.GetPlayerType());
                                    ResetSkillSecondInput(ettActiveHero);
                                }
                                break;
                            case SkillInfo.ActiveTargetRelation.enemyUnit:
                            case SkillInfo.ActiveTargetRelation.friendUnit:
                                if (GameWorld.Get().GetAutoSuitableTarget(out ettSelectedTarget, ettActiveHero, 0, nMaxRange, bNoResult, ENTITY_TYPE.COMMON_UNIT, GameWorldObjectManager.TargetSortType.NEAREST))
                                {
                                    GameWorld.Get().UseActiveSkill(ettActiveHero.nObjID, nIdx, ettSelectedTarget.nObjID, ettActiveHero.GetPlayerType());
                                    ResetSkillSecondInput(ettActiveHero);
                                }
                                break;
                            case SkillInfo.ActiveTargetRelation.enemyHero:
                                if (GameWorld.Get().GetAutoSuitableTarget(out ettSelectedTarget, ettActiveHero, 0, nMaxRange, bNoResult, ENTITY_TYPE.HERO, GameWorldObjectManager.TargetSortType.NEAREST))
                                {
                                    GameWorld.Get().UseActiveSkill(ettActiveHero.nObjID, nIdx, ettSelectedTarget.nObjID, ettActiveHero.GetPlayerType());
                                    ResetSkillSecondInput(ettActiveHero);
                                }
                                break;
                            default:
                                if (GameWorld.Get().GetAutoSuitableTarget(out ettSelectedTarget, ettActiveHero, 0, nMaxRange, bNoResult, ENTITY_TYPE.COMMON_ENTITY, GameWorldObjectManager.TargetSortType.NEAREST))
                                {
                                    GameWorld.Get().UseActiveSkill(ettActiveHero.nObjID, nIdx, ettSelectedTarget.nObjID, ettActiveHero.GetPlayerType());
                                    ResetSkillSecondInput(ettActiveHero);
                                }
                                break;
                        }
                    }
                }
                else
                {   //	Prepare for execute and register 2th input handler
                    // Any other target type needs a world touch. The range effect is shown and the
                    // slot is stored, so the next ProcessUserInput call handles the touch as this
                    // skill's target.
                    ettActiveHero.PostNotification(Entity.ENTITY_EVENT.SKILL_RANGE_EFFECT_ON, activeSkillSlot.GetCurrentSkillData().nMaxRange);
                    ettActiveHero.PostNotification(Entity.ENTITY_EVENT.SKILL_RANGE_EFFECT_MSG_ON, activeSkillSlot.GetCurrentSkillData().nMaxRange);
                    nSkillSecondInput = nIdx;
                }
            }
        }
        else  //  If this skill was already tapped or hero cannot use skill.
        {
            // Reached when this skill is already pending or the hero cannot act. The label is
            // shown, and the pending skill and its range effects are cleared.
            GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UI_SKILLINFO_LABEL,
                new UIInGameSkillInfoLabel.SkillInfoMsgData(skillSlot.GetCurrentSkillData().lCode, GameWorld.Get().eUserPlayerType, true, 3.5f),
                null);

            ResetSkillSecondInput(ettActiveHero);
        }
    }


	/* 
		Process 2th input for skill cast
		Target a object or position.
	*/
	// HandleInput
	public void GameManagerWorldEventListener(WORLD_EVENT_TYPE eEventType, object param1, object param2)
	{
		// Replay playback, states other than PLAY, and frame-skip processing all drop button and
		// world-touch input before it reaches the handlers.
		switch (eEventType)
		{
		case WORLD_EVENT_TYPE.UI_RESET_SKILL_INPUT:
			{
				ResetSkillSecondInput(null);
				break;
			}
		case WORLD_EVENT_TYPE.UI_INPUT_SKILL_BTN:
			{
				if (GameWorld.Get().m_bReplay)
					return;

				if (m_eGameState != GameState.PLAY)
					return;

				if (GameWorld.Get().bFrameSkipProcess)
					return;

				int nIdx = (int)param1;

                SkillUseBtnHandler(nIdx);
				break;
			}
		case WORLD_EVENT_TYPE.UI_INPUT_SKILL_CANCEL:
			{
				if (m_eGameState != GameState.PLAY)
					return;

				// Cancel only clears the index. Unlike ResetSkillSecondInput, it posts no
				// notification to turn the range effects off.
				nSkillSecondInput = -1;
				break;
			}
		case WORLD_EVENT_TYPE.UI_INPUT_GAMEWORLD:
			{
				if (GameWorld.Get().m_bReplay)
					return;

				if (m_eGameState != GameState.PLAY)
					return;

				if (GameWorld.Get().bFrameSkipProcess)
					return;

                // While the in-game guide is active and blocks land touches, world touches are
                // dropped. Otherwise the touch reports two guide events before it is processed.
                if(InGameGuide.Get().Use())
                {
                    if (InGameGuide.Get().GetLandTouch())
                        return;

                    InGameGuide.Get().SetEvent(9990403);
                    InGameGuide.Get().SetEvent(9990408);
                }
                
                // The as-cast yields null when param1 is not a TouchData.
                var dataTouch = param1 as TouchData;

                ProcessUserInput(dataTouch);

				break;
			}
		}
	}

	////////////////////////////////////////////////////////
	public static int nSkillRangeBuffer = 30000;

    public virtual void ApplyDeckBuff(SSGPlayerType ePlayerType, DECK_BUFF_TYPE eType, int nAmount, int nMod, int nDuration = 0)
    {
        m_PlayerManager[(int)ePlayerType].ApplyDeckBuff(eType, nAmount, nMod, nDuration);
    }
    public virtual DECK_BUFF_DATA GetDeckBuffData(SSGPlayerType ePlayerType, DECK_BUFF_TYPE eBuffType)
    {
        return m_PlayerManager[(int)ePlayerType].GetDeckBuffData(eBuffType);
    }

    public void    AddDeckBuffCode(SSGPlayerType ePlayerType, long lSkillCode)
    {
        m_PlayerManager[(int)ePlayerType].AddDeckBuff(lSkillCode);
    }

    /// <summary>
    /// For each player, looks up every initial deck-buff code in the skill table and executes the
    /// matching system buff on that player's manager. Codes with no table entry are skipped.
    /// </summary>
    private void    ApplyDeckBuff()
    {
        for(int i=0; i< m_nMaxPlayerNum; ++i)
        {
            long[] various = m_PlayerManager[i].GetDeckBuffInitList();

            for (int j = 0; j < various.Length; ++j)
            {
                skillInfo data;
                bool res = TableManager.Get().m_SkillInfoTable.GetData(various[j], out data);

                if (res)
                {
                    SkillInfo.ExecuteSystemBuff((SSGPlayerType)i, data, m_PlayerManager[i]);
                }
            }
        }
    }
}

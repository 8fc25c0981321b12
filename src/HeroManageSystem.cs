/*
 * Tracks one player's heroes through their states (standby, cooldown, waiting for a summon
 * command, in the field, dead) and the cooldown timers between them. The constructor builds one
 * HeroInfo per card and subscribes WorldEventListener to hero and game-state events. Those events,
 * filtered by this instance's player type, drive SetHeroState, and Update counts the cooldowns
 * down. The Check and Get methods only read the shared hero list to answer questions about it.
 */
using System;
using System.Collections.Generic;

public class HeroManageSystem
{
    /// <summary>
    /// Per-hero record held in listHero; its state changes only through SetHeroState and Update.
    /// </summary>
    public class HeroInfo
    {
        public HERO_STATE eState;		//!< 휴면, 전장 중. (영웅 동일할 경우 이전 인스턴스 죽을 때까지 대기 실패 판정)
        public Entity     ettHeroData;	//!< 인스턴스 데이터
        /// <summary>
        /// Milliseconds left before a COOLTIME hero returns to STANDBY; nCoolTime keeps the full
        /// length last set.
        /// </summary>
        public int        nRemainCoolTime;
        public int        nCoolTime;
        public long       lHeroCode;
        public int        nLevel;
        public UnitCardData cardData;
    }
    
    public enum HERO_STATE
    {
        STANDBY = 0,		//!< 소환 가능
        /// <summary>
        /// NONE and IDEL share STANDBY's value 0, so COOLTIME is 1 and the later members follow in
        /// order.
        /// </summary>
        NONE = STANDBY,
        IDEL = STANDBY,
        COOLTIME,			//!< 쿨타임
        COMMAND_WAIT,		//!< 소환 슬롯
        USING,				//!< 전장 중
        DIE					//!< 전사. from beginning 파괴
    }

    private int   m_nDeathCoolTime;     //!< 영웅 Death 쿨타임
    /// <summary>
    /// Indexed by the number of dead heroes in GetHeroDepolyTime, with slots for 0, 1 and 2 deaths.
    /// </summary>
    private int[] m_HeroDepolyTime;     //!< 영웅들 디플로이 타임 [0]
    
    //! 쿨타임 변환 관련
    private int m_nRemainRecallCoolTime;                //!< 소환된 영웅 대상, 쿨타임 변환 남은 시간
    private int m_nRecallCoolTime = 60000;              //!< 소환된 영웅 대상, 쿨타임 변환 남은 시간
    public int nRemainRecallCoolTime { get { return m_nRemainRecallCoolTime; } }
    /// <summary>
    /// Fraction of the recall cooldown left, e.g. 15000 remaining of 60000 gives 0.25.
    /// </summary>
    public float fRemainChangeCoolTimeRatio { get { return (float)m_nRemainRecallCoolTime / (float)m_nRecallCoolTime; } }
    
    //! 전체 영웅들
    private List<HeroInfo> listHero = new List<HeroInfo>();
    /// <summary>
    /// Returns the live list, not a copy, so callers can change hero states directly.
    /// </summary>
    public List<HeroInfo> listPlayerHeroInfo { get { return listHero; } }
    
    //! Hero Index
    private   int        m_nHeroIndex;
    public    int        nHeroIndex
    {
        get { return m_nHeroIndex; }
        // Starts at the given index and steps past dead heroes, wrapping to 0 past the end,
        // checking at most as many entries as there are heroes.
        set
        {
            m_nHeroIndex = value;
            for (int n = 0; n < listHero.Count; n++)
            {
                if (m_nHeroIndex >= listHero.Count)
                    m_nHeroIndex = 0;
                if (listHero[m_nHeroIndex].eState == HERO_STATE.DIE)
                {
                    ++m_nHeroIndex;
                    continue;
                }
                break;
            }
        }
    }
    
    public readonly SSGPlayerType ePlayerType;

    
    //! Constructor
    public HeroManageSystem(SSGPlayerType ePlayerType, List<UnitCardData> arryHeroList)
    {
        // Heroes are added in card order, and that order is the order nHeroIndex cycles through.
        m_nHeroIndex   = 0;
        this.ePlayerType = ePlayerType;
        for ( int n = 0; n < arryHeroList.Count; ++n )
            AddHero(arryHeroList[n]);

        m_HeroDepolyTime    = new int[3];
        // Every event below goes to the same handler, which switches on the event type.
        GameWorldEventManager.Get().AddListener (WORLD_EVENT_TYPE.GAME_STATE_CHANGE, WorldEventListener);
        GameWorldEventManager.Get().AddListener (WORLD_EVENT_TYPE.HERO_CREATE, WorldEventListener);
        GameWorldEventManager.Get().AddListener (WORLD_EVENT_TYPE.HERO_CREATE_COMMAND, WorldEventListener);
        GameWorldEventManager.Get().AddListener (WORLD_EVENT_TYPE.HERO_DIE, WorldEventListener);
        GameWorldEventManager.Get().AddListener (WORLD_EVENT_TYPE.HERO_CREATE_COMMAND_CANCEL, WorldEventListener);
    }

    public void Update(int nDeltaMilliSec)
    {
        for (int i = 0; i < listHero.Count; i++)
        {
            // Only COOLTIME heroes count down. The switch to STANDBY needs the remaining time to
            // go below zero, e.g. 100 minus 60 leaves 40, then the next 60 gives -20 and the hero
            // becomes STANDBY.
            if (listHero[i].eState == HERO_STATE.COOLTIME)
            {
                listHero[i].nRemainCoolTime -= nDeltaMilliSec;
                if (listHero[i].nRemainCoolTime < 0)
                {
                    //! 쿨타임 끝.
                    listHero[i].eState = HERO_STATE.STANDBY;
                }
            }
        }
        
        // Runs only while a recall cooldown is active. The value is clamped to 0 so the done
        // notification is posted once.
        if ( m_nRemainRecallCoolTime > 0 )
        {
            m_nRemainRecallCoolTime -= nDeltaMilliSec;
            if ( m_nRemainRecallCoolTime <= 0 )
            {
                m_nRemainRecallCoolTime = 0;
                GameWorldEventManager.Get().PostNotification ( WORLD_EVENT_TYPE.GAME_HERO_SYSTEM_CHANGE_COOLTIME_DONE, ePlayerType, null );
            }
        }
    }

    public int GetHeroDepolyTime()
    {
        // With 2 dead heroes this returns slot 2.
        return m_HeroDepolyTime[CheckCntHeroDie()];
    }

    public Entity GetHeroByCode(long lCode)
    {
        Entity ett = null;
        // No break, so with duplicate codes the last match wins. Returns null if the code is
        // absent or the hero has no entity yet.
        for (int n = 0; n < listHero.Count; ++n)
        {
            if (listHero[n].lHeroCode == lCode)
            {
                ett = listHero[n].ettHeroData;
            }
        }
        
        return ett;
    }

    public int CheckCntHeroDie()
    {
        int nCnt = 0;
        for (int n = 0; n < listHero.Count; n++)
        {
            if (listHero[n].eState == HERO_STATE.DIE)
            {
                nCnt++;
            }
        }

        return nCnt;
    }

    public bool CheckHero2Die()
    {
        bool bCheck = false;
        int nCnt = 0;
        for (int n = 0; n < listHero.Count; n++)
        {
            if (listHero[n].eState == HERO_STATE.DIE)
            {
                nCnt++;
            }
        }

        // True only for exactly two deaths, not two or more.
        if (nCnt == 2)
        {
            bCheck = true;
        }

        return bCheck;
    }

    public bool CheckAllHeroDie()
    {
        // An empty hero list counts as all dead.
        bool bCheck = true;
        for (int n = 0; n < listHero.Count; ++n)
        {
            if (listHero[n].eState != HERO_STATE.DIE)
            {
                bCheck = false;
                break;
            }
        }

        return bCheck;
    }

    public bool CheckHeroUsing()
    {
        bool bCheck = false;
        for (int n = 0; n < listHero.Count; ++n)
        {
            // A hero waiting for its summon command counts as in use, unlike CheckHeroInField,
            // which accepts only USING.
            if (listHero[n].eState == HERO_STATE.USING || listHero[n].eState == HERO_STATE.COMMAND_WAIT)
            {
                bCheck = true;
            }
        }
        
        return bCheck;
    }

    public bool CheckHeroInField()
    {
        bool bInField = false;
        for (int n = 0; n < listHero.Count; ++n)
        {
            if (listHero[n].eState == HERO_STATE.USING)
            {
                bInField = true;
                break;
            }
        }
        
        return bInField;
    }

    public Entity GetCurrentHero()
    {
        Entity ett = null;
        for (int n = 0; n < listHero.Count; ++n)
        {
            // Keeps scanning, so if several heroes are USING the last one is returned.
            if (listHero[n].eState == HERO_STATE.USING)
            {
                ett = listHero[n].ettHeroData;
            }
        }
        return ett;
    }

    /// <summary>
    /// Applies the state to every entry with the matching code. For COOLTIME, param must be a boxed
    /// int, or the casts throw.
    /// </summary>
    private void SetHeroState(long nHeroCode, HERO_STATE eState, object param = null)
    {
        for (int n = 0; n < listHero.Count; ++n)
        {
            if (listHero[n].lHeroCode == nHeroCode)
            {
                listHero[n].eState = eState;
                if (eState == HERO_STATE.USING)
                {
                    listHero[n].ettHeroData = (Entity) param;
                    // Passes the next index through the nHeroIndex setter, which wraps to 0 and
                    // skips dead heroes.
                    nHeroIndex              = n + 1;
                }
                else if (eState == HERO_STATE.COOLTIME)
                {
                    // Cooldowns only lengthen. With 3000 left, a param of 5000 sets both fields to
                    // 5000, while 2000 leaves them unchanged. The state still becomes COOLTIME
                    // either way.
                    if ((int) param > listHero[n].nRemainCoolTime)
                    {
                        listHero[n].nRemainCoolTime = (int) param;
                        listHero[n].nCoolTime       = (int) param;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Code-only overload: cardData stays null and the level is 0.
    /// </summary>
    private void AddHero(int nHeroCode)
    {
        HeroInfo hero = new HeroInfo();
        hero.nRemainCoolTime = 0;
        hero.nCoolTime       = 0;
        hero.eState          = HERO_STATE.STANDBY;
        hero.ettHeroData     = null;
        hero.lHeroCode       = nHeroCode;
        hero.nLevel          = 0;
        listHero.Add(hero);
    }

    private void AddHero(UnitCardData dataHeroCard)
    {
        HeroInfo hero = new HeroInfo();
        hero.nRemainCoolTime = 0;
        hero.nCoolTime = 0;
        hero.eState = HERO_STATE.STANDBY;
        hero.ettHeroData = null;
        hero.lHeroCode = dataHeroCard.m_lCode;
        hero.nLevel = dataHeroCard.m_nLevel;
        hero.cardData = dataHeroCard;
        listHero.Add(hero);
    }

    public void WorldEventListener (WORLD_EVENT_TYPE eEventType, object param1, object param2)
    {
        switch(eEventType)
        {
            case WORLD_EVENT_TYPE.GAME_STATE_CHANGE:
                switch ((GameManager.GameState)param1)
                {
                    case GameManager.GameState.PREPARE:
                        break;
                    case GameManager.GameState.UNIT_INIT_DEPLOY:
                        break;
                    case GameManager.GameState.PLAY:
                        break;
                    case GameManager.GameState.GAMEOVER:
                        break;
                    case GameManager.GameState.PVP_GAMEOVER_LOSE:
                        break;
                }
                break;
			// Command events carry the player type in param1 and the hero code in param2.
			// Cancelling returns the hero to STANDBY.
			case WORLD_EVENT_TYPE.HERO_CREATE_COMMAND_CANCEL:
			{
				var eNowPlayerType	= (SSGPlayerType)param1;	// 어느 플레이어 인지..
				var lCode			= (long)param2;				// 어떤 영웅인지..
				
				if ( ePlayerType == eNowPlayerType )
					SetHeroState(lCode, HERO_STATE.STANDBY);
			}
				break;
            case WORLD_EVENT_TYPE.HERO_CREATE_COMMAND:
            {
                var eNowPlayerType	= (SSGPlayerType)param1;	// 어느 플레이어 인지..
                var lCode			= (long)param2;				// 어떤 영웅인지..
    
                if ( ePlayerType == eNowPlayerType )
                    SetHeroState(lCode, HERO_STATE.COMMAND_WAIT);
            }
                break;
            // Create and die events carry the hero Entity in param1. The player and hero code are
            // read from it.
            case WORLD_EVENT_TYPE.HERO_CREATE:
            {
                var eNowPlayerType	= ((Entity)param1).GetPlayerType();	// 어느 플레이어 인지..
                var lCode			= ((Entity)param1).lEntityCode;		// 어떤 영웅인지..
                
		        if ( ePlayerType == eNowPlayerType )
                    SetHeroState(lCode, HERO_STATE.USING, param1);
            }
                break;
            case WORLD_EVENT_TYPE.HERO_DIE:
            {
                var eNowPlayerType	= ((Entity)param1).GetPlayerType();	// 어느 플레이어 인지..
                var lCode			= ((Entity)param1).lEntityCode;		// 어떤 영웅인지..
                
                if (ePlayerType == eNowPlayerType)
                {
                    // The dead hero is marked before the checks, so CheckAllHeroDie includes it.
                    SetHeroState(lCode, HERO_STATE.DIE);
                    if (CheckAllHeroDie())
                    {
                        // The dead hero's entity goes out as the second parameter.
                        GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_HERO_SYSTEM_ALL_DIE, ePlayerType, param1);
                    }
                    else
                    {
                        // Every surviving hero gets the death cooldown, whatever its current
                        // state, including USING or COMMAND_WAIT. SetHeroState keeps any longer
                        // remaining cooldown.
                        for (int n = 0; n < listHero.Count; ++n)
                            if (listHero[n].eState != HERO_STATE.DIE)
                                SetHeroState(listHero[n].lHeroCode, HERO_STATE.COOLTIME, m_nDeathCoolTime);
                    }
                }

                // Runs outside the player-type check, so it is evaluated for any hero's death,
                // using this player's own death count.
                if (InGameGuide.Get().Use(false) && CheckHero2Die())
                {
                    InGameGuide.Get().CheckValue(InGameGuide.CheckType.HERO_DIE, 2, ePlayerType);
                }
            }
                break;
        }
    }
}

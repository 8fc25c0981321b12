/*
 * Runs a PVP match as a state machine that moves from PREPARE to PVP_UNIT_DEPLOY to PLAY, and
 * raises each player's mana cap in timed phases. Start calls the base Start, forces PREPARE, reads
 * three phases (mana cap and start time) from the common info table, and initializes every
 * player's mana system with the phase 0 cap. UpdateGameState advances the states on elapsed state
 * time, and during PLAY it calls CheckPhase, which moves forward at most one phase per call. The
 * constructor subscribes to six world events, but only GAME_STATE_SWITCH does anything in the
 * listener.
 */
using UnityEngine;






public class GameManagerPVP : GameManager
{
	/// <summary>
	/// Length of the deploy state in milliseconds: 15000 normally, or 1000 in single test mode.
	/// </summary>
	int m_nDepolyTime;
	
	//마나를 수급하는 Phase 분리
	int m_nCurrentPhase;
	/// <summary>
	/// Index of the last phase (2); CheckPhase stops advancing once m_nCurrentPhase reaches it.
	/// </summary>
	int m_nMaxPhase;
	/// <summary>
	/// Index 0 is the opening phase with start time 0; indices 1 and 2 take their start times from
	/// the table in Start.
	/// </summary>
	PhaseData[] listPhaseData = new PhaseData[3];
	/// <summary>
	/// Keys looked up in m_CommonInfoTable during Start; each row's param is cast to int.
	/// </summary>
	static long lCodeCost1 = 9L;
	static long lCodeCost2 = 10L;
	static long lCodeCost3 = 11L;
	static long lCodeTime2 = 12L;
	static long lCodeTime3 = 13L;
	struct PhaseData
	{
		public int nMaxCost;
		public int nPhaseStartTime;
	};

	public GameManagerPVP()
	{
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_DIE, WorldEventListener);
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_CREATE_COMMAND, WorldEventListener);
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_CREATE, WorldEventListener);
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_HERO_SYSTEM_ALL_DIE, WorldEventListener);
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_STATE_SWITCH, WorldEventListener);
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_COREOBJECT_ALL_DESTROYED, WorldEventListener);

	}

	void CheckPhase( int nProcessTime )
	{
		// This guard keeps m_nCurrentPhase + 1 inside the three-element listPhaseData.
		if( m_nCurrentPhase < m_nMaxPhase)
		{
			// The nProcessTime argument is not read; the check uses the m_nStateProcessTime field.
			// If phase 1 starts at 60000, it begins on the first update past 60000 ms, and one
			// phase is taken per call even if two thresholds have passed.
			if ( m_nStateProcessTime > listPhaseData[m_nCurrentPhase + 1].nPhaseStartTime )
			{
				m_nCurrentPhase++;

				for (int i = 0; i < m_PlayerManager.Length; i++)
				{
					// Only the mana cap changes per phase; the mana system type set in Start is
					// kept.
					m_PlayerManager[i].SetManaMax(listPhaseData[m_nCurrentPhase].nMaxCost);
				}
			}
		}
	}

	public override void Start(GameWorldData worldData )
	{
		base.Start(worldData);

		m_ePreGameState = GameState.NONE;
		// The previous state is cleared to NONE just before this switch, so PREPARE is entered
		// from NONE.
		ChangeGameState(GameState.PREPARE);

		m_nCurrentPhase = 0;
		m_nMaxPhase = 2;
		
		m_nDepolyTime = 15 * 1000;

		if( GameWorld.Get()._singleTestMode == true )
		{
			// Single test mode shortens deployment to one second so PLAY starts almost at once.
			m_nDepolyTime = 1000;
		}

		
		commonInfo data;

		TableManager.Get().m_CommonInfoTable.GetData(lCodeCost1,out data );
		listPhaseData[0].nMaxCost = (int)data.param;
		listPhaseData[0].nPhaseStartTime = 0;

		TableManager.Get().m_CommonInfoTable.GetData(lCodeCost2,out data );
		listPhaseData[1].nMaxCost = (int)data.param;
		TableManager.Get().m_CommonInfoTable.GetData(lCodeTime2,out data );
		listPhaseData[1].nPhaseStartTime = (int)data.param;

		TableManager.Get().m_CommonInfoTable.GetData(lCodeCost3,out data );
		listPhaseData[2].nMaxCost = (int)data.param;
		TableManager.Get().m_CommonInfoTable.GetData(lCodeTime3,out data );
		listPhaseData[2].nPhaseStartTime = (int)data.param;
		
		for (int i = 0; i < m_PlayerManager.Length; i++)
		{
			// Every player starts with the phase 0 cap and the ORIGINAL_TYPE mana system.
			m_PlayerManager[i].InitManaSystem(
				listPhaseData[0].nMaxCost,
				GameManaSystem.MANA_SYSTEM_TYPE.ORIGINAL_TYPE,
				0,
				0
			);
		}
	}

	protected override void ChangeStateCallBack(GameState eCurState, GameState ePreState)
	{
		// Only entering PLAY has an effect here: a log line.
		switch (eCurState)
		{
			case GameState.PREPARE:
				break;

			case GameState.PLAY:
				{
					Debug.Log("GamePlayStart");
				}
				break;

			case GameState.PVP_UNIT_DEPLOY:
				break;

			case GameState.GAMEOVER:
				break;

			case GameState.PVP_GAMEOVER_WIN:
				break;

			case GameState.PVP_GAMEOVER_LOSE:
				break;

			case GameState.PVE_PAUSE:
				break;
		}
	}

	protected override void UpdateGameState(GameState eCurState )
	{
		// The switch reads the m_eGameState field; the eCurState argument is not used.
		switch (m_eGameState)
		{
			case GameState.PREPARE:
				{
					// PVP는 야전병원이 없기때문에 PREPARE는 바로 시작됨.
					if( GameWorld.Get().m_eGameMode == SSGGameMode.GamePVP && m_nStateProcessTime > 1500 )
					{
						// Only GamePVP mode leaves PREPARE, once 1500 ms have passed; other modes
						// stay in PREPARE here.
						ChangeGameState(GameState.PVP_UNIT_DEPLOY);
					}
					
				}
				break;
				
			case GameState.PVP_UNIT_DEPLOY:
				{
					if( m_nStateProcessTime > m_nDepolyTime )
					{
						// PLAY begins once deploy time passes m_nDepolyTime, for example after
						// 15000 ms normally.
						ChangeGameState(GameState.PLAY);
					}
				}
				break;
				
			case GameState.PLAY:
				{
					// Phase changes are checked only in PLAY, so deploy time does not move the
					// mana phases.
					CheckPhase(m_nStateProcessTime);
				}
				break;

			case GameState.GAMEOVER:
				break;

			case GameState.PVP_GAMEOVER_LOSE:
				break;
				
			case GameState.PVP_GAMEOVER_WIN:
				break;
		}
	}

	void SetGameEnd(SSGPlayerType eWinPlayer, GameEndTypePVP eEndType)
	{
		// The result follows the local user's side: the winner sees PVP_GAMEOVER_WIN and the other
		// client sees PVP_GAMEOVER_LOSE. eEndType is not read.
		if (GameWorld.Get().eUserPlayerType == eWinPlayer)
		{
			ChangeGameState(GameState.PVP_GAMEOVER_WIN);
		}
		else
		{
			ChangeGameState(GameState.PVP_GAMEOVER_LOSE);
		}
	}

	public void WorldEventListener(WORLD_EVENT_TYPE eEventType, object param1, object param2)
	{
		//HERO_DIE -> 영웅 부숨
		//HERO_CREATE -> 영웅이 생성됨
		//HERO_CREATE_COMMAND -> 3셋에서 넘어옴. 

		switch (eEventType)
		{
			case WORLD_EVENT_TYPE.HERO_DIE:
				break;

			case WORLD_EVENT_TYPE.HERO_CREATE:
				break;

			case WORLD_EVENT_TYPE.HERO_CREATE_COMMAND:
				break;

			case WORLD_EVENT_TYPE.GAME_COREOBJECT_ALL_DESTROYED:
				break;

			case WORLD_EVENT_TYPE.GAME_HERO_SYSTEM_ALL_DIE:
				break;

			case WORLD_EVENT_TYPE.GAME_STATE_SWITCH:
			{
				// The unboxing cast throws InvalidCastException if param1 is not a boxed
				// GameState.
				GameState eCurrentState = (GameState)param1;
				ChangeGameState(eCurrentState);
				break;
			}
		}
	}
};

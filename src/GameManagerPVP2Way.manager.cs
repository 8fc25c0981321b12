/*
 * Runs the two-way PVP mode: it places two core towers per player, sets summon positions and mana
 * phases, and scores a timed match with a sudden-death overtime. The states run PVP_UI_OUT,
 * PREPARE, PLAY, then win or lose. Each GAME_COREOBJECT_DESTROYED event gives the enemy a point
 * during the normal phase; when the time limit passes, the higher score wins, and a tie switches
 * to sudden death, where the next tower loss ends the game. Losing all towers, or
 * GAME_HERO_SYSTEM_ALL_DIE, ends the match at once. Every ending goes through SetGameEnd, which
 * posts a direction request, switches to win or lose from the local user's view, and then posts
 * GAME_PVP_OVER.
 */
using System;
using UnityEngine;

public class GameManagerPVP2Way : GameManager
{
	public enum MODE
	{
		MODE1_ADV1,
	};

	enum GAME_PHASE
	{
		MODE1AD1_NORMAL,
		MODE1AD1_NORMAL_SUDDEN_DEATH,
	};

	struct ManaPhase
	{
		public int nManaRegenTime;
		public int nManaMax;
	};

	/// <summary>
	/// Indexed by (int)SSGPlayerType and sized to m_nMaxPlayerNum in InitManager.
	/// </summary>
	int[] nPlayerScore;
	public GameManagerPVP2Way()
	{
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_DIE, WorldEventListener);
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_CREATE_COMMAND, WorldEventListener);
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_CREATE, WorldEventListener);
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_HERO_SYSTEM_ALL_DIE, WorldEventListener);
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_STATE_SWITCH, WorldEventListener);
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_COREOBJECT_ALL_DESTROYED, WorldEventListener);
		// Unlike GameManagerPVP, this class also listens for single-tower losses, which drive
		// scoring and sudden death.
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_COREOBJECT_DESTROYED, WorldEventListener);
	}

	//PVP Game Mode Select
	public MODE m_eMode { get; private set; }

	GAME_PHASE eCurPhase;
	
	static long lStartMana = 16;
	static long lMaxMana = 17;
	static long lManaGenerateTime = 18;
	/// <summary>
	/// Per-phase table keys for mana regeneration time and mana cap, read in the same order into
	/// ManaPhaseData[0..2].
	/// </summary>
	static long[] lManaRegenTime = { 42, 45, 48 };
	static long[] llistMaxMana = { 41, 44, 47 };

	/// <summary>
	/// Base summon offset, mirrored by sign: Player1 uses negative x and Player2 positive x, with
	/// the two lanes at -y and +y.
	/// </summary>
	Vector2 _unitStartPos = new Vector2(28f, 11f);
	/// <summary>
	/// -1 means unset: InitManager reads the table limit only while this is negative, so
	/// SetInGameTime(60000) before Start keeps a 60000 ms match.
	/// </summary>
	int nNormalPhaseTime = -1;
	int nPhaseStartTime_1;
	int nPhaseStartTime_2;
	/// <summary>
	/// Reset to 0 in InitManager; UpdateGameState raises it to 1 and then 2 as the phase start
	/// times pass.
	/// </summary>
	int nCurrentPhase = 1;
	ManaPhase[] ManaPhaseData= new ManaPhase[3];
	/// <summary>
	/// Whole seconds left, tracked so the countdown event fires once per second during the last 15
	/// seconds.
	/// </summary>
	int nSuddenDeathEnterCount;

	/// <summary>
	/// Hero spawn delays, indexed by the count from CheckCntHeroDie.
	/// </summary>
	int[] nHeroSpawnTime = new int[3];


	public override int GetInGameTime()
	{
		// Returns the configured length of the normal phase, not the time remaining.
		return nNormalPhaseTime;
	}

	public override void SetInGameTime(int nTime)
	{
		nNormalPhaseTime = nTime;
	}

	public override void Start( GameWorldData data)
	{
		base.Start(data);

		InitManager();
	}

	void InitManager()
	{
		m_eMode = MODE.MODE1_ADV1;

		if (m_eMode == MODE.MODE1_ADV1)
		{
			m_bForceAttack = true;
		}
		
		m_ePreGameState = GameState.NONE;
		// This mode starts in PVP_UI_OUT instead of PREPARE, so the match scene shows before
		// preparation.
		ChangeGameState(GameState.PVP_UI_OUT);
		



		//init Game Mana

		commonInfo data;

		TableManager.Get().m_CommonInfoTable.GetData(lStartMana, out data);
		int nStartMana = (int)data.param;

		TableManager.Get().m_CommonInfoTable.GetData(lMaxMana, out data); 
		int nMaxMana0 = (int)data.param;
		
		TableManager.Get().m_CommonInfoTable.GetData(lManaGenerateTime, out data); 
		int nManaRegenTime0 = (int)data.param;

		if (m_eMode == MODE.MODE1_ADV1)
		{
			nCurrentPhase = 0;

			{
				eCurPhase = GAME_PHASE.MODE1AD1_NORMAL;
				//마나 회복 단계가 0,1,2 총 3초 있음. 
				for (int i = 0; i < 3; i++)
				{
					// Each phase fills both fields from its own pair of table keys.
					ManaPhaseData[i] = new ManaPhase();
					TableManager.Get().m_CommonInfoTable.GetData(lManaRegenTime[i], out data); 
					ManaPhaseData[i].nManaRegenTime = (int)data.param;

					TableManager.Get().m_CommonInfoTable.GetData(llistMaxMana[i], out data);
					ManaPhaseData[i].nManaMax = (int)data.param;
				}

				TableManager.Get().m_CommonInfoTable.GetData(43L, out data); 
				// The two start thresholds are compared with elapsed PLAY time to move to mana
				// phases 1 and 2.
				nPhaseStartTime_1 = (int)data.param;

				TableManager.Get().m_CommonInfoTable.GetData(46L, out data); 
				nPhaseStartTime_2 = (int)data.param;

				if (nNormalPhaseTime < 0)
				{
					// 디버그용 패널에서 시간을 지정한다. 값이 0보다 크면 이 값을 갖는다.
					// 없으면 정규 게임시간을 가져옴.
					TableManager.Get().m_CommonInfoTable.GetData(49L, out data); 
					nNormalPhaseTime = (int)data.param;
				}

				for (int i = 0; i < 3; i++)
				{
					// Keys 50 to 52 fill the three spawn delays in order.
					TableManager.Get().m_CommonInfoTable.GetData(50 + i, out data); 
					nHeroSpawnTime[i] = (int)data.param;
				}					
			}
		}

		for (int i = 0; i < m_PlayerManager.Length; i++)
		{
			// Every player starts on the CR_TYPE mana system, with the phase 0 cap and regen time
			// plus the table's starting mana.
			m_PlayerManager[i].InitManaSystem(
				ManaPhaseData[0].nManaMax,
				GameManaSystem.MANA_SYSTEM_TYPE.CR_TYPE,
				nStartMana,
				ManaPhaseData[0].nManaRegenTime
			);
		}

		nPlayerScore = new int[m_nMaxPlayerNum];
		Array.Clear(nPlayerScore, 0, nPlayerScore.Length);
		
		eCurPhase = GAME_PHASE.MODE1AD1_NORMAL;

		Vector2 enemyTower = new Vector2(37.16f, 12.3f);

		//PVP towerID.
		Entity ettObj = null;
		long nCodeObject0 = 0;
		long nCodeObject1 = 0;

		// The local player's tower code is requested with true and the opponent's with false,
		// while each side still gets its own player manager's code.
		if (GameWorld.Get().eUserPlayerType == SSGPlayerType.Player1)
		{
			nCodeObject0 = m_PlayerManager[0].GetTowerCode(true);
			nCodeObject1 = m_PlayerManager[1].GetTowerCode(false);
		}
		else
		{
			nCodeObject1 = m_PlayerManager[1].GetTowerCode(true);
			nCodeObject0 = m_PlayerManager[0].GetTowerCode(false);
		}

		UIInGameCoreObjectGage gage = UIInGameCoreObjectGage.Get();

		if (gage != null)
		{
			// Towers are only created when the gauge UI exists. Player1's gate 0 stands at
			// (-37.16, -12.3), and each tower is linked to the gauge.
			gage.AutoSwap();

			// 플레이어 1
			ettObj = GameWorld.Get().CreateMapObject(-enemyTower.x, -enemyTower.y, SSGPlayerType.Player1, nCodeObject0, true);
			ettObj.GateNum = 0;
			if (gage != null)
			{
				gage.SetEntityLink(ettObj);
			}

			ettObj = GameWorld.Get().CreateMapObject(-enemyTower.x, enemyTower.y, SSGPlayerType.Player1, nCodeObject0, true);
			ettObj.GateNum = 1;
			if (gage != null)
			{
				gage.SetEntityLink(ettObj);
			}

			// 플레이어 2
			ettObj = GameWorld.Get().CreateMapObject(enemyTower.x, -enemyTower.y, SSGPlayerType.Player2, nCodeObject1, true);
			ettObj.GateNum = 0;
			if (gage != null)
			{
				gage.SetEntityLink(ettObj);
			}

			ettObj = GameWorld.Get().CreateMapObject(enemyTower.x, enemyTower.y, SSGPlayerType.Player2, nCodeObject1, true);
			ettObj.GateNum = 1;
			if (gage != null)
			{
				gage.SetEntityLink(ettObj);
			}
		}

		SummonPositionManager spm = GameWorld.Get().GetGameManager().GetSummonPositonManager(SSGPlayerType.Player1);
		spm.Clear();
		spm.ArrowDisable(false);
		// Casts truncate the floats: (-28, -11) and (-28, 11) for Player1.
		spm.Add((int)-_unitStartPos.x, -(int)_unitStartPos.y);   // Left
		spm.Add((int)-_unitStartPos.x, (int)_unitStartPos.y);    // Right
		spm.SetPosIndex(0);

		spm = GameWorld.Get().GetGameManager().GetSummonPositonManager(SSGPlayerType.Player2);
		spm.Clear();
		spm.ArrowDisable(false);
		spm.Add((int)_unitStartPos.x, -(int)_unitStartPos.y);    // Left
		spm.Add((int)_unitStartPos.x, (int)_unitStartPos.y);     // Right
		spm.SetPosIndex(0);

		// Player1's index stays 0, while Player2's becomes 1 when the local user is Player2.
		if( GameWorld.Get().eUserPlayerType == SSGPlayerType.Player2 )
		{
			spm.SetPosIndex(1);
		}

	}

	public override int GetHeroDepolyTime( SSGPlayerType eType )
	{
		// CheckCntHeroDie must return 0 to 2, because nHeroSpawnTime has three entries.
		return nHeroSpawnTime[m_PlayerManager[(int)eType].CheckCntHeroDie()];
	}


	protected override void ChangeStateCallBack(GameState eCurState, GameState ePreState)
	{
		switch (eCurState)
		{
			case GameState.PREPARE:
				break;

			case GameState.PLAY:
				{
					// The first-play guide is started each time PLAY is entered.
					InGameGuide.Get().init();  // 최초참여 가이드

					// 방장이 아닐때 소환을 했다는 메세지를 쌓아두지 않기 위해 초기화 한다.
					m_nHeroCheckTime = 0;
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

	protected override void UpdateGameState(GameState eCurState)
	{
		// The switch reads m_eGameState; the eCurState argument is not used.
		switch (m_eGameState)
		{
			case GameState.PVP_UI_OUT:
				{
					if ( GameWorld.Get().m_eGameMode == SSGGameMode.GamePVP)
					{
						// 최초 전투시에 이전 타이틀 전투 종료 시점부터 매칭에 넘어가기 까지 약 휴식시간 동안(2초) 정지화면을 보여야 함
						if((TutorialManager.Get() != null) && TutorialManager.Get().isPlay())
						{
							if(m_nStateProcessTime > 1000)
							{
								// During a tutorial the wait before PREPARE is 1000 ms; otherwise
								// it is UIPanel_PVPBattleSearchGameScene.nBattleSceneDuration.
								ChangeGameState(GameState.PREPARE);
							}
						}
						else if( m_nStateProcessTime > UIPanel_PVPBattleSearchGameScene.nBattleSceneDuration)
						{
							ChangeGameState(GameState.PREPARE);
						}
					}
				}
				break;

			case GameState.PREPARE:
				{
					// PVP는 야전병원이 없기때문에 PREPARE는 바로 시작됨.
					if( GameWorld.Get().m_eGameMode == SSGGameMode.GamePVP && m_nStateProcessTime > 3000 )
					{
						// PREPARE lasts 3000 ms here, compared with 1500 ms in GameManagerPVP.
						ChangeGameState(GameState.PLAY);
					}
					
				}
				break;
				
			case GameState.PLAY:
				{
					switch (eCurPhase)
					{
						case GAME_PHASE.MODE1AD1_NORMAL:
							{
								// At time-out the higher score wins. A tie moves to sudden death,
								// and because eCurPhase changes, this branch runs only once.
								if ( nStateProcessTime > nNormalPhaseTime )
								{
									if ( nPlayerScore[0] > nPlayerScore[1] )
									{
										SetGameEnd( SSGPlayerType.Player1, GameEndTypePVP.TIME_OUT, null );
									}
									else if (nPlayerScore[0] < nPlayerScore[1])
									{
										SetGameEnd( SSGPlayerType.Player2, GameEndTypePVP.TIME_OUT, null );
									}
									else
									{
										eCurPhase = GAME_PHASE.MODE1AD1_NORMAL_SUDDEN_DEATH;
										GameWorldEventManager.Get().PostNotification( WORLD_EVENT_TYPE.GAME_SUDDEN_DEATH_ENTER );
									}
								}
								else
								{
									// Example: a 180000 ms limit with 166500 ms elapsed gives
									// curTime 13500 and tempTime 13. While 16000 ms or more
									// remain, the counter just follows the remaining seconds;
									// below that, each drop by a whole second posts the new count
									// once.
									int curTime = nNormalPhaseTime - nStateProcessTime;

									if( curTime < 16000)
									{
										int tempTime = curTime / 1000;

										if (nSuddenDeathEnterCount > tempTime)
										{
											nSuddenDeathEnterCount = tempTime;
											GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_SUDDEN_DEATH_ENTER_COUNT, nSuddenDeathEnterCount);
										}
									}
									else
									{
										nSuddenDeathEnterCount = (curTime / 1000);
									}
									
								}
							}
							break;

						case GAME_PHASE.MODE1AD1_NORMAL_SUDDEN_DEATH:
							break;
					}

					// The mana phases advance in both NORMAL and sudden death. The else-if allows
					// at most one step per update.
					if (nStateProcessTime > nPhaseStartTime_1 && nCurrentPhase == 0 )
					{
						nCurrentPhase = 1;
						
						for (int i = 0; i < m_nMaxPlayerNum; i++)
						{
							m_PlayerManager[i].SetManaRegenTime( ManaPhaseData[ nCurrentPhase ].nManaRegenTime );
							m_PlayerManager[i].SetManaMax(ManaPhaseData[nCurrentPhase].nManaMax); 
						}

						// The payload is the new phase number.
						GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_SYSTEMBUFF_CHANGE, 1);
					}
					else if( nStateProcessTime > nPhaseStartTime_2 && nCurrentPhase == 1 )
					{
						nCurrentPhase = 2;

						for (int i = 0; i < m_nMaxPlayerNum; i++)
						{
							m_PlayerManager[i].SetManaRegenTime(ManaPhaseData[nCurrentPhase].nManaRegenTime);
							m_PlayerManager[i].SetManaMax(ManaPhaseData[nCurrentPhase].nManaMax); 
						}

						GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_SYSTEMBUFF_CHANGE, 2);
					}

					// 소환 여부 최초참여. 방장이 소환을 안했을 때 팝업
					if (m_PlayerManager[(int)GameWorld.Get().eUserPlayerType].CheckHeroInField())
					{
						// With a hero on the field, the message repeats whenever m_nHeroCheckTime
						// passes 1000, after which the timer resets. Otherwise the no-summon
						// prompt fires once after 3000 ms, because nHeroMakeMsg is then set to 1.
						if ( m_nHeroCheckTime > 1000)
						{
							m_nHeroCheckTime = 0;
							GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_POP_MESSAGE, 2, 9990305);   // 네내측에 소환한 행위가 있음.
						}
					}
					else
					{
						// 최초 참여가 아닌데, 소환을 안했을 때에 팝업을 띄운다.
						if ( m_nHeroCheckTime > 3000 && nHeroMakeMsg != 1 )
						{
							if (InGameGuide.Get().Use() == true)
							{
								InGameGuide.Get().CheckValue(InGameGuide.CheckType.CREATE_HERO, 1, SSGPlayerType.Player1);
							}
							else
							{
								GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_POP_MESSAGE, 1, 9990305); // 네내측에 소환한 행위가 있음.
							}
							nHeroMakeMsg = 1;
						}
					}
				}
				break;

			case GameState.GAMEOVER:
				break;

			case GameState.PVP_GAMEOVER_LOSE:
				break;

			case GameState.PVP_GAMEOVER_WIN:
				break;

			case GameState.PVP_GAMEOVER_DRAW:
				break;
		}
	}

	void AddGameScore(SSGPlayerType ePlayerType)
	{
		// The player type is used directly as the score index.
		nPlayerScore[(int)ePlayerType]++;
	}

	public void SetGameEnd(SSGPlayerType eWinPlayer, GameEndTypePVP eEndType, object param)
	{
		// An end type not listed here posts no direction request, but the state change and
		// GAME_PVP_OVER still follow.
		switch ( eEndType )
		{
			case GameEndTypePVP.CORE_OBJECT_DESTROYED:
				GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.DIRECTION_REQUEST_PVP_GAMEOVER_TOWER_DESTROYED, eWinPlayer, param);
				break;

			case GameEndTypePVP.HERO_DEAD:
				GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.DIRECTION_REQUEST_PVP_GAMEOVER_HERO_DEAD, eWinPlayer, param);
				break;

			case GameEndTypePVP.TIME_OUT:
				GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.DIRECTION_REQUEST_PVP_GAMEOVER_TIMEOVER, eWinPlayer, param);
				break;
		}

		if (GameWorld.Get().eUserPlayerType == eWinPlayer)
		{
			ChangeGameState(GameState.PVP_GAMEOVER_WIN);
		}
		else
		{
			ChangeGameState(GameState.PVP_GAMEOVER_LOSE);
		}
		// GAME_PVP_OVER is posted after the state change, with the winner and the end type.
		GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_PVP_OVER, eWinPlayer, eEndType);
	}

	public void WorldEventListener(WORLD_EVENT_TYPE eEventType, object param1, object param2)
	{
		//HERO_DIE -> 영웅 부숨
		//HERO_CREATE -> 영웅이 생성됨
		//HERO_CREATE_COMMAND -> 3셋에서 넘어옴. 

		switch (eEventType)
		{
			case WORLD_EVENT_TYPE.HERO_DIE:
				if (m_eMode == MODE.MODE1_ADV1)
				{
				}
				break;

			case WORLD_EVENT_TYPE.HERO_CREATE:
				break;

			case WORLD_EVENT_TYPE.HERO_CREATE_COMMAND:
				break;

			case WORLD_EVENT_TYPE.GAME_COREOBJECT_DESTROYED:
				{
					// CoreObjectManger
					SSGPlayerType ePlayerType = (SSGPlayerType)param1;
					// param1 is the player who lost the tower and param2 is the tower, as posted
					// by GameCoreObjectManager.CheckCoreObject.
					Entity ettTower = (Entity)param2;

					if (eCurPhase == GAME_PHASE.MODE1AD1_NORMAL)
					{
						// Enemy Get Score
						AddGameScore(GameWorld.Get().GetEnemyUserType(ePlayerType));
					}
					else if (eCurPhase == GAME_PHASE.MODE1AD1_NORMAL_SUDDEN_DEATH)
					{
						// In sudden death the first tower lost ends the match in the enemy's
						// favour.
						SetGameEnd(GameWorld.Get().GetEnemyUserType(ePlayerType), GameEndTypePVP.CORE_OBJECT_DESTROYED, ettTower);
					}

					// The guide's tower check runs only outside sudden death.
					if (eCurPhase != GAME_PHASE.MODE1AD1_NORMAL_SUDDEN_DEATH )
					{
						if( InGameGuide.Get().Use() )
						{
							InGameGuide.Get().CheckValue(InGameGuide.CheckType.TOWER_DIE, 1, ePlayerType);	// 거점이 파괴되면, 한번 가이드 체크
						}
					}

				}
				break;
				
			case WORLD_EVENT_TYPE.GAME_COREOBJECT_ALL_DESTROYED:
				{
					{
						SSGPlayerType ePlayerType = (SSGPlayerType)param1;
						Entity ettTower = (Entity)param2;

						// Losing every tower ends the match in any phase.
						SetGameEnd(GameWorld.Get().GetEnemyUserType(ePlayerType), GameEndTypePVP.CORE_OBJECT_DESTROYED, ettTower);
					}
				}
				break;

			case WORLD_EVENT_TYPE.GAME_HERO_SYSTEM_ALL_DIE:
				{
					SSGPlayerType ePlayerType = (SSGPlayerType)param1;
					Entity ettTower = (Entity)param2;

					// param2 is passed on as the end parameter in the same way as for the tower
					// endings.
					SetGameEnd(GetEnemyUserType(ePlayerType), GameEndTypePVP.HERO_DEAD, ettTower);
				}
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

/*
 * Runs one match as a lock-step simulation and is the single entry point the rest of the game uses
 * to reach it. The constructor registers the instance as the shared one, picks the rule manager
 * from the game mode, builds the object, command, lock-step and damage managers and subscribes to
 * world events. StartWorld must run before Update, because it builds the map and starts every
 * manager with the player count and seed. Each Update asks the lock-step manager for due turns and
 * runs a fixed sequence of frame steps. On full lock-step turns it also executes queued commands
 * and marks players ready for the next action turn. Player input, summons and skills become
 * commands stamped with the next action turn, and game-over events end the match. WriteBinary and
 * ReadBinary store the commands and lock-step check values, and GotoLockStepTurn fast-forwards
 * through a range of turns.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class GameWorld
{
    /// <summary>
    /// Shared instance returned by Get(). Each constructor call overwrites it, so the most recently
    /// constructed world wins, and it stays null until the first one is built.
    /// </summary>
    public static GameWorld m_Instance = null;
    /// <summary>
    /// Side controlled on this device. StartWorld copies it from the world data, and it decides
    /// whose readiness and relay packets Update sends and which side move, attack and hero input
    /// commands belong to.
    /// </summary>
    private SSGPlayerType m_eUserPlayerType;                                // 유저 팀 타입 none, 1p, 2p

    #region for READ ONLY
    /// <summary>
    /// Copied from the world data in StartWorld and passed as the player count to the lock-step,
    /// object and command managers.
    /// </summary>
    public int m_nMaxPlayerNum { get; private set; }                        // 게임에 참여하는 플레이어 수
    /// <summary>
    /// Copied from the world data in StartWorld and handed to GameWorldUtil as the seed as the last
    /// step of starting.
    /// </summary>
    public int m_nInitRandomSeed { get; private set; }                      // 게임의 초기 랜덤시드
    #endregion
    /// <summary>
    /// Set in StartWorld, not by the constructor. It selects the PVE or PVP branches in destination
    /// finding, hero spawning and unit input.
    /// </summary>
    public SSGGameMode m_eGameMode;                                         // 게임 모드

    /// <summary>
    /// In Single play, Update marks every player ready itself. In Multi play, readiness is relayed
    /// over the network and the reconnect timer runs.
    /// </summary>
    public SSGNetworkGamePlayType m_eMultiType { get; private set; }        // 싱글인지 멀티인지

    private GameWorldObjectManager m_GameWorldObjectManager;
    private GameCommandManager m_GameCommandManager;
    private GameManager m_GameManager;
    private LockStepManager m_LockStepManager;
    /// <summary>
    /// Heals and damage queued through AddGameDamage and AddGameHeal wait here until the damage
    /// step at the end of each frame update.
    /// </summary>
    private GameHealDamageManager m_GameDamageManager;
    /// <summary>
    /// Null until StartWorld or RefreshGameMap builds it. The frame update and the walkability
    /// queries dereference it without a check.
    /// </summary>
    private GameWorldMap m_GameMapManager;
    public GameWorldMap GameMapManager { get { return m_GameMapManager; } }

    /// <summary>
    /// Records which stage of GameWorldFrameUpdate is running. It moves through GAMEWORLD_UPDATE in
    /// declaration order and ends each frame on REMOVE_DEAD_OBJECT.
    /// </summary>
    public GAMEWORLD_UPDATE eGameWorldUpdateStep;

    /// <summary>
    /// Milliseconds left before the next relay reconnect attempt while disconnected. The first
    /// attempt comes after 1000 ms and each later one after 3000 ms. It is not reset on
    /// reconnection, so a later disconnect continues from whatever value remains.
    /// </summary>
    private int nReConnectTimer = 1000;

    /// <summary>
    /// Collects per-match result statistics. CreateUnit records each unit or monster summon here.
    /// </summary>
    public PVPResultData m_PVPResultData;

    //////// FOR AI //////////////////////////
    public GameWorldData m_WorldData { get; private set; }

    //[1084847 / 1084854] 치트에 의한 영구미션 불이익으로 인해 체크 걸어둠.
    //실행마나가 버프에 의해서 마이너스 값이 되면 계산오류 생기기에 추가함.
    int m_nManaHackCnt;
    /// <summary>
    /// Counts SYNC_BROKEN reports, as the mana counter above counts MANA reports. StartWorld resets
    /// both to zero.
    /// </summary>
    int m_nSyncBrokenCnt;

    /// <summary>
    /// Result code for the guided single-player path: 1 for win, 0 for lose, 2 for draw.
    /// AIResultNetworkError sends it in the game-over packet.
    /// </summary>
    int m_nAIResult;

    /// <summary>
    /// Loads stage information only for single-player PVE in StartWorld. It also serves the
    /// objectDefense destination and GetCurrentDoingStep.
    /// </summary>
    private PVEInfoManager m_pveInfoManager;

    /// <summary>
    /// In replay, StartWorld does not start the command manager, input events are ignored, no
    /// reconnect is attempted, and every game-over state only stops the lock step.
    /// </summary>
    public bool m_bReplay;

    public bool _singleTestMode;
    public long _singleTestPVEStage = 111;

    public int nPVPGrade;

    /// <summary>
    /// Builds a world for one match. Only the rule manager depends on eGameMode and ePvpMode; the
    /// mode is stored later by StartWorld.
    /// </summary>
    public GameWorld (SSGGameMode eGameMode, PVP_GAME_MODE ePvpMode)
    {
        // From here on Get() returns this instance, replacing any earlier world.
        m_Instance = this;
        // Only GotoLockStepTurn sets this flag to true, so a new world starts outside frame
        // skipping.
        bFrameSkipProcess = false;

        //게임 룰 세팅(최종 오브젝트 파괴)
        switch (eGameMode) {
            // PVE uses the PVE rule manager; PVP chooses between the normal and two-way rule
            // managers by ePvpMode.
            case SSGGameMode.GamePVE:
                m_GameManager = new GameManagerPVE ();
                break;
            case SSGGameMode.GamePVP:
                if (ePvpMode == PVP_GAME_MODE.NORMAL)
                    m_GameManager = new GameManagerPVP ();
                else if (ePvpMode == PVP_GAME_MODE.TWO_WAY)
                    m_GameManager = new GameManagerPVP2Way ();
                break;
        }

        // These managers are created empty here and receive their sizes and data only in
        // StartWorld.
        m_GameWorldObjectManager = new GameWorldObjectManager ();
        m_GameCommandManager = new GameCommandManager ();
        m_LockStepManager = new LockStepManager ();
        m_GameDamageManager = new GameHealDamageManager ();
        m_PVPResultData = new PVPResultData ();
        m_pveInfoManager = new PVEInfoManager ();

        // Listeners are registered on the shared event manager each time a world is constructed.
        AddEventListeners ();
    }

    /// <summary>
    /// Returns null until a GameWorld has been constructed.
    /// </summary>
    public static GameWorld Get ()
    {
        return m_Instance;
    }

    public SSGPlayerType eUserPlayerType
    {
        get { return m_eUserPlayerType; }
        set { m_eUserPlayerType = value; }
    }

    public void SetGameWorldData (GameWorldData worldData)
    {
        m_WorldData = worldData;
    }

    /// <summary>
    /// Order matters here. The map and world fields are set first, then the lock-step, object, rule
    /// and command managers are started, then PVE info and stage setup run, and the random seed is
    /// set last.
    /// </summary>
    public void StartWorld (GameWorldData worldData, SSGNetworkGamePlayType eMultiType, SSGGameMode eGameMode)
    {
        // Any previous map is dropped, so each start runs on a freshly built map.
        if (m_GameMapManager != null)
            m_GameMapManager = null;

        m_GameMapManager = new GameWorldMap ();

        // 월드에 필요한 정보를 초기에 등록
        m_WorldData = worldData;
        // These copies come from worldData. The player count feeds every manager Start call below.
        m_nMaxPlayerNum = m_WorldData.m_nMaxPlayerNum;
        m_nInitRandomSeed = m_WorldData.m_nInitRandomSeed;
        m_eUserPlayerType = m_WorldData.m_eUserPlayerType;
        m_eMultiType = eMultiType;
        m_eGameMode = eGameMode;

        // 락스텝 시작세팅
        m_LockStepManager.Start (m_nMaxPlayerNum, m_WorldData.m_TravelTime);
        // 월드에서 사용하는 오브젝트 매니저 시작
        m_GameWorldObjectManager.Start (m_nMaxPlayerNum);
        // 게임의 룰 진행을 위한 매니저, 스테이지 진행 매니저
        m_GameManager.Start (m_WorldData);
        // 명령 매니저 시작
        if (!m_bReplay)
            m_GameCommandManager.Start (m_nMaxPlayerNum);
        // PVE 스테이지 정보 가져오기
        if (eMultiType == SSGNetworkGamePlayType.Single && eGameMode == SSGGameMode.GamePVE)
            m_pveInfoManager.InitailizeInfo ();
        // 자원 로딩
        CreateGameObject (eMultiType);

        // 랜덤 시드 초기화
        GameWorldUtil.Get ().SetSeed (m_nInitRandomSeed);
        // The hack counters restart each match, so the MANA threshold of 2 and the SYNC_BROKEN
        // threshold of 50 count per match.
        m_nManaHackCnt = 0;
        m_nSyncBrokenCnt = 0;
    }

    /// <summary>
    /// Rematch handling only unregisters the rule manager's events. The map, lock step, objects and
    /// counters are left as they are.
    /// </summary>
    public void ReStartWorld ()
    {
        // 리매치 처리의 경우, 기존의 이벤트 등록만 지워준다.
        m_GameManager.UnRegistEvent ();
    }

    /// <summary>
    /// Posts GAME_PAUSE before clearing the lock-step active flag. ResumeWorld posts GAME_RESUME
    /// and sets the flag again in the same order.
    /// </summary>
    public void PauseWorld ()
    {
        GameWorldEventManager.Get ().PostNotification (WORLD_EVENT_TYPE.GAME_PAUSE);
        m_LockStepManager.bActive = false;
    }

    public void ResumeWorld ()
    {
        GameWorldEventManager.Get ().PostNotification (WORLD_EVENT_TYPE.GAME_RESUME);
        m_LockStepManager.bActive = true;
    }

    /// <summary>
    /// Uses m_eGameMode, which StartWorld assigns before calling this. Only single-player PVE posts
    /// PVE_STAGEINFOSETTING; every other combination does nothing.
    /// </summary>
    private void CreateGameObject (SSGNetworkGamePlayType eMultiType = SSGNetworkGamePlayType.Single)
    {
        if (eMultiType == SSGNetworkGamePlayType.Single && m_eGameMode == SSGGameMode.GamePVE) {
            GameWorldEventManager.Get ().PostNotification (WORLD_EVENT_TYPE.PVE_STAGEINFOSETTING);
        }

    }

    /// <summary>
    /// nDelataTime is the elapsed time in milliseconds; the reconnect timer below subtracts it
    /// directly. The lock-step manager decides how many turns this time covers.
    /// </summary>
    public void Update (int nDelataTime)
    {
        // 락스텝 체크 틱
        LockStepManager.LockStepState eLockStepState = m_LockStepManager.IsNextTurn (nDelataTime);
        // The first check passes the elapsed time, and later checks pass false as the second
        // argument. The loop repeats until WaitTurn, so a single Update may run several frame
        // updates.
        while (eLockStepState != LockStepManager.LockStepState.WaitTurn) {
            // Interpolate turns only advance the simulation. Lock-step turns also execute commands
            // and mark readiness for the next action turn.
            if (eLockStepState == LockStepManager.LockStepState.InterpolateTurn || eLockStepState == LockStepManager.LockStepState.LockStepTurn) {
                // The frame term from the lock-step manager, not the caller's delta, is the step
                // size the simulation uses.
                int nFrameTerm = m_LockStepManager.GetCurrentFrameTerm ();

                // 월드 업데이트 스탭 돌리기
                GameWorldFrameUpdate (nFrameTerm);

                if (eLockStepState == LockStepManager.LockStepState.LockStepTurn) {
                    // 명령어 처리 
                    ProcessCommand (m_LockStepManager.GetCurrentTurn (), m_LockStepManager.GetCurrentFrameTrun ());

                    // Without a network peer, each player index from 0 to Count-1 is marked ready
                    // for the next action turn. The total entity HP is the check value and the
                    // frame count is 1.
                    if (m_eMultiType == SSGNetworkGamePlayType.Single) {
                        for (int i = 0; i < (int)SSGPlayerType.Count; ++i) {
                            SetReadyLockStepTurn ((SSGPlayerType)i, m_LockStepManager.GetNextActionTurn (), m_GameWorldObjectManager.GetEntityTotalHp (), 1);
                        }
                    }
                        // 준비완료 하기
                    else {
                        // If the opponent has dropped, the user marks itself ready and also marks
                        // the opponent ready unless it already is, so turns keep advancing without
                        // the absent player.
                        if (m_LockStepManager.bOtherOut) {
                            SetReadyLockStepTurn (eUserPlayerType, m_LockStepManager.GetNextActionTurn (), m_GameWorldObjectManager.GetEntityTotalHp (), m_LockStepManager.nFrameTrunByPing);

                            SSGPlayerType eExceptType = GetEnemyUserType (eUserPlayerType);
                            if (!m_LockStepManager.CheckUserReady (eExceptType, m_LockStepManager.GetNextActionTurn ())) {
                                SetReadyLockStepTurn (eExceptType, m_LockStepManager.GetNextActionTurn (), m_GameWorldObjectManager.GetEntityTotalHp (), m_LockStepManager.nFrameTrunByPing);
                            }
                        }
                        else {
                            SetReadyLockStepTurn (eUserPlayerType, m_LockStepManager.GetNextActionTurn (), m_GameWorldObjectManager.GetEntityTotalHp (), m_LockStepManager.nFrameTrunByPing);
                        }

                        // The user's readiness for the next action turn and the current HP total
                        // go to the relay in every multiplayer turn, whether or not the opponent
                        // is out.
                        GameNetworkManager.Get ().SendRelay (eUserPlayerType, m_LockStepManager.GetNextActionTurn (), m_GameWorldObjectManager.GetEntityTotalHp ());
                    }

                    // 보간 및 턴 체크 리셋
                    m_LockStepManager.ProcessLockStepTurn ();
                }
            }

            eLockStepState = m_LockStepManager.IsNextTurn (nDelataTime, false);
        }

        // Reconnection applies only while the network state is Game_Playing or To_Lobby, the
        // connection is down, play is Multi and this is not a replay.
        if (GameNetworkManager.Get () != null && (GameNetworkManager.Get ().eGameNetworkState == GameNetworkManager.GameNetworkState.Game_Playing ||
            GameNetworkManager.Get ().eGameNetworkState == GameNetworkManager.GameNetworkState.To_Lobby)) {
            if (!GameNetworkManager.Get ().bIsConnected && m_eMultiType == SSGNetworkGamePlayType.Multi && !m_bReplay) {
                nReConnectTimer -= nDelataTime;
                // Example: with 16 ms updates the timer goes from 1000 to 8 after 62 updates and
                // to -8 on the 63rd, which triggers a reconnect unless game over was already
                // received. The timer then waits 3000 ms.
                if (nReConnectTimer < 0 && !GameNetworkManager.Get ().bRecieveGameOver) {
                    GameNetworkManager.Get ().DoRelayReconnectPlaying ();
                    nReConnectTimer = 3000;
                }
            }
        }
    }

    /// <summary>
    /// Runs one simulation frame of nDeltaMilliSec in a fixed order: map refresh, per-frame data
    /// reset, continuous skills, player lists, movement, physics, field analysis and AI, object
    /// update, game rules and finally damage. Later steps rely on the results of earlier ones in
    /// the same frame.
    /// </summary>
    public void GameWorldFrameUpdate (int nDeltaMilliSec)
    {
        // Runtime map nodes are refreshed before any object moves, so movement and AI see this
        // frame's occupancy.
        m_GameMapManager.RefreshRunTimeMapNode ();

        eGameWorldUpdateStep++;


        // 월드 오브젝트 데이터 초기화
        eGameWorldUpdateStep = GAMEWORLD_UPDATE.BUFF_INIT;
        // The step is forced to BUFF_INIT here whatever the previous frame left. Each following
        // increment names the stage that runs next.
        m_GameWorldObjectManager.InitGameWorldObjcetData ();

        // 지속 스킬 체크
        eGameWorldUpdateStep++;
        // Continuous skills are applied before objects are grouped by player and before anything
        // moves.
        m_GameWorldObjectManager.UpdateGameWorldContSkill (nDeltaMilliSec);

        // 플레이어 타입 분류
        eGameWorldUpdateStep++;
        // Builds the per-player object lists that the movement, analysis and AI stages use.
        m_GameWorldObjectManager.makePlayerTypeObjectList ();

        // 등록된 오브젝트 무브 처리
        eGameWorldUpdateStep++;
        // Movement comes first and physics then settles the resulting positions.
        m_GameWorldObjectManager.UpdateGameWorldObjectMove (nDeltaMilliSec);

        // 물리처리를 통한 위치 계산
        eGameWorldUpdateStep++;
        m_GameWorldObjectManager.UpdateGameWorldPhysicsObject (nDeltaMilliSec);

        // AI를 위한 필드 분류
        eGameWorldUpdateStep++;
        // The field is analysed before the AI runs, so skill AI decides on this frame's positions.
        // Both run under the SKILL_AI_COMPONENT step.
        m_GameWorldObjectManager.AnalysisGameWorldObject ();
        // AI 판단 후 실행 처리
        m_GameWorldObjectManager.UpdateGameWorldSkillAI (nDeltaMilliSec);

        // 월드 오브젝트 업데이트
        eGameWorldUpdateStep++;
        m_GameWorldObjectManager.UpdateGameWorldObject (nDeltaMilliSec);

        // 게임 매니저(게임룰) 업데이트
        eGameWorldUpdateStep++;
        // The rules update runs after all objects have acted, so win and lose checks see this
        // frame's results.
        m_GameManager.UpdateGameWorld (nDeltaMilliSec);

        // 유닛들의 데미지 처리
        eGameWorldUpdateStep++;
        // Damage and heals queued during this frame, including those from skills and attacks
        // above, are applied last.
        m_GameDamageManager.Process (nDeltaMilliSec);

        // Leaves the step at REMOVE_DEAD_OBJECT at the end of the frame; no call is made under
        // that step here.
        eGameWorldUpdateStep++;
    }




    public LockStepManager.LockStepTurnReady GetReadyData (int nLockStepTurn)
    {
        return m_LockStepManager.GetReadyData (nLockStepTurn);
    }

    /// <summary>
    /// Returns the check value stored for that player and turn. Update stores the total entity HP
    /// there, and GotoLockStepTurn stores 0.
    /// </summary>
    public long GetReadyValue (SSGPlayerType ePlayerType, int nLockStepTurn)
    {
        return m_LockStepManager.GetReadyValue (ePlayerType, nLockStepTurn);
    }

    /// <summary>
    /// Forwards to the lock-step manager. The value is a check value, not a command, and nFrameCnt
    /// is the number of frames that turn spans.
    /// </summary>
    public void SetReadyLockStepTurn (SSGPlayerType ePlayerType, int nLockStepTurn, long value, int nFrameCnt)
    {
        m_LockStepManager.SetReadyLockStepTurn (ePlayerType, nLockStepTurn, value, nFrameCnt);
    }

    public int nLogicFrame
    {
        get
        {
            // Returns 0 before a lock-step manager exists; nFrameTurn and nCurrentLockStepTurn
            // below have no such guard.
            if (m_LockStepManager == null) return 0;
            return m_LockStepManager.nLogicFrame;
        }
    }

    public int nFrameTurn
    {
        get
        {
            return m_LockStepManager.GetCurrentFrameTrun();
        }
    }

    public int nCurrentLockStepTurn
    {
        get
        {
            return m_LockStepManager.GetCurrentTurn();
        }
    }

    public void SendCheckPing (int nLockStepTurn)
    {
        GameNetworkManager.Get ().SendRelayPing (nLockStepTurn);
    }

    /// <summary>
    /// Forwards a measured relay travel time for the ping with that index to the lock-step manager.
    /// </summary>
    public void RecieveCheckPingOK (int nIndex, long lTravelTime)
    {
        m_LockStepManager.RecieveCheckPingOK (nIndex, lTravelTime);
    }

    public int GetLastReadyTurn ()
    {
        return m_LockStepManager.GetLastReadyTurn ();
    }



    /// <summary>
    /// Returns the frame counts of turns nStart to nEnd. GotoLockStepTurn takes an array of this
    /// kind, indexed from nStart.
    /// </summary>
    public int[] GetFrameCntRange (int nStart, int nEnd)
    {
        return m_LockStepManager.GetFrameCntRange (nStart, nEnd);
    }

    public int GetFrameCnt (int nLockStepTurn)
    {
        return m_LockStepManager.GetFrameCnt (nLockStepTurn);
    }


    /// <summary>
    /// IDs depend on both object type and owner. The creation helpers below request an ID as soon
    /// as a command is queued, before the object exists.
    /// </summary>
    public int GenerateObjID (GameWorldObject.Type eObjectType, SSGPlayerType ePlayerType)
    {
        return m_GameWorldObjectManager.GenerateObjID (eObjectType, ePlayerType);
    }

    public void RemoveWorldObject (int nObjID)
    {
        m_GameWorldObjectManager.RemoveObject (nObjID);
    }

    public void AddGameWorldObject (GameWorldObject obj)
    {
        m_GameWorldObjectManager.AddObject (obj);
    }

    public GameWorldObject GetGameWorldObjectByID (int nObjID)
    {
        return m_GameWorldObjectManager.GetObjectByID (nObjID);
    }


    public List<GameWorldObject> GetGamePlayObjectsByPlayerType (SSGPlayerType ePlayerType)
    {
        return m_GameWorldObjectManager.GetGamePlayObjectsByPlayerType (ePlayerType);
    }

    public List<GameWorldObject> GetAllGamePlayObjects ()
    {
        return m_GameWorldObjectManager.GetAllGamePlayObjects ();
    }

    /// <summary>
    /// Passes through to the object manager. GetUltimateDestination calls it with bAlly false and a
    /// 0 to 10000000 range to find the nearest enemy entity.
    /// </summary>
    public bool GetAutoSuitableTarget (out Entity result, Entity ettCriterion, int nMinRangeRadius, int nMaxRangeRadius, bool bAlly, ENTITY_TYPE eEntityType, GameWorldObjectManager.TargetSortType eType, object param = null)
    {
        return m_GameWorldObjectManager.GetAutoSuitableTarget (out result, ettCriterion, nMinRangeRadius, nMaxRangeRadius, bAlly, eEntityType, eType, param);
    }

    public int GetEntityCountInArea (Entity ettCriterion, bool bAlly, ENTITY_TYPE eTargetType, int nRadius)
    {
        return m_GameWorldObjectManager.GetEntityCountInArea (ettCriterion, bAlly, eTargetType, nRadius);
    }










    public GameCommandManager GetGameCommandManager ()
    {
        return m_GameCommandManager;
    }

    /// <summary>
    /// Command IDs are generated per player side.
    /// </summary>
    public int GenerateCommandID (SSGPlayerType ePlayerType)
    {
        return m_GameCommandManager.GenerateCommandID (ePlayerType);
    }

    public void AddGameCommand (GameCommand cmd)
    {
        m_GameCommandManager.AddCommand (cmd);
    }

    /// <summary>
    /// The two-argument form runs commands for a lock-step turn and frame turn; the one-argument
    /// form takes only a frame turn.
    /// </summary>
    public void ProcessCommand (int nLockStepTurn, int nFrameTurn)
    {
        m_GameCommandManager.ProcessCommand (nLockStepTurn, nFrameTurn);
    }

    public void ProcessCommand (int nFrameTurn)
    {
        m_GameCommandManager.ProcessCommand (nFrameTurn);
    }


    /// <summary>
    /// The new creature's object ID is reserved now. The unit itself is created only when the
    /// command executes on the next action turn.
    /// </summary>
    public void CreateSummonedCreatureCommand (GameWorldPosition pos, long lUnitCode, int nObjSummonerID, SSGPlayerType ePlayerType)
    {
        CreateSummonedCreatureCommand (pos, lUnitCode, GenerateObjID (GameWorldObject.Type.GameEntityObject, ePlayerType), nObjSummonerID, ePlayerType);
    }

    public void CreateSummonedCreatureCommand (GameWorldPosition pos, long lUnitCode, int nObjID, int nObjSummonerID, SSGPlayerType ePlayerType)
    {
        // Every command built in this class is stamped with the lock-step manager's next action
        // turn, so both peers execute it on the same turn.
        AddGameCommand (new CreateUnitCommand (pos.nX, pos.nY, m_LockStepManager.GetNextActionTurn (), nObjID, ePlayerType, lUnitCode, nObjSummonerID));
    }



    /// <summary>
    /// Used for PVP summons, so the command carries the summon position that CreateUnit later links
    /// to the new entity.
    /// </summary>
    public void CreateUnitCommand (GameWorldPosition pos, long lUnitCode, SSGPlayerType ePlayerType, SummonPositionManager.SummonPosition summonPosition)
    {
        AddGameCommand (new CreateUnitCommand (pos.nX, pos.nY, m_LockStepManager.GetNextActionTurn (), GenerateObjID (GameWorldObject.Type.GameEntityObject, ePlayerType), ePlayerType, lUnitCode, summonPosition));

        // HERO_CREATE_COMMAND fires when the command is queued. HERO_CREATE fires later, when
        // CreateUnit actually builds the hero.
        if (GameWorldUtil.GetUnitTypeByCode (lUnitCode) == ENTITY_TYPE.HERO) {
                GameWorldEventManager.Get ().PostNotification (WORLD_EVENT_TYPE.HERO_CREATE_COMMAND, ePlayerType, lUnitCode);
        }
    }

    public void CreateUnitCommand (GameWorldPosition pos, long lUnitCode, int nObjID, SSGPlayerType ePlayerType)
    {
        AddGameCommand (new CreateUnitCommand (pos.nX, pos.nY, m_LockStepManager.GetNextActionTurn (), nObjID, ePlayerType, lUnitCode));

        if (GameWorldUtil.GetUnitTypeByCode (lUnitCode) == ENTITY_TYPE.HERO) {
            GameWorldEventManager.Get ().PostNotification (WORLD_EVENT_TYPE.HERO_CREATE_COMMAND, ePlayerType, lUnitCode);
        }
    }

    /// <summary>
    /// Reserves a fresh entity ID for the player and defers to the overload that takes an explicit
    /// ID.
    /// </summary>
    public void CreateUnitCommand (GameWorldPosition pos, long lUnitCode, SSGPlayerType ePlayerType)
    {
        CreateUnitCommand (pos, lUnitCode, GenerateObjID (GameWorldObject.Type.GameEntityObject, ePlayerType), ePlayerType);
    }

    /// <summary>
    /// Converts a scene position to a world position; the parameterless-owner overload below
    /// assigns the unit to the user's side.
    /// </summary>
    public void CreateUnitCommand (Vector3 pos, long lUnitCode, SSGPlayerType ePlayerType)
    {
        GameWorldPosition gPos = new GameWorldPosition (pos);
        CreateUnitCommand (gPos, lUnitCode, ePlayerType);
    }

    public void CreateUnitCommand (Vector3 pos, long lUnitCode)
    {
        SSGPlayerType ePlayerType = eUserPlayerType;
        CreateUnitCommand (pos, lUnitCode, ePlayerType);
    }

    /// <summary>
    /// Builds the defence object and gives it an ID from its own player type. It is not added to
    /// the world here; the caller receives it.
    /// </summary>
    public BaseDefenceObject CreateBaseDefenceObject (GameWorldPosition pos, int nCollSize, SSGPlayerType ePlayerType)
    {
        BaseDefenceObject obj = new BaseDefenceObject (pos, nCollSize, ePlayerType);
        obj.nObjID = GenerateObjID (GameWorldObject.Type.GameObject, obj.GetPlayerType ());

        return obj;
    }
    /// <summary>
    /// The projectile gets an ID from its owner's player type and, as with the defence object, is
    /// returned without being added to the world.
    /// </summary>
    public ProjectileObject LaunchProjectile (Entity ettOwner, GameWorldPosition posStart, GameWorldPosition posEnd, int nDuration, ActiveSkillSlot skillEndAction, bool bNormalAttack, bool bNeedContSkill)
    {
        ProjectileObject obj = new ProjectileObject (ettOwner, posStart, posEnd, nDuration, skillEndAction, bNormalAttack, bNeedContSkill);
        obj.nObjID = GenerateObjID (GameWorldObject.Type.GameProjectileObject, obj.GetPlayerType ());

        return obj;
    }

    /// <summary>
    /// Builds a position-only object that serves as the target when a skill is aimed at a point.
    /// </summary>
    public VirtualLocationObject CreatePosition (GameWorldPosition pos, SSGPlayerType ePlayerType)
    {
        VirtualLocationObject obj = new VirtualLocationObject (pos, ePlayerType, 10000);
        obj.nObjID = GenerateObjID (GameWorldObject.Type.GamePositionObject, ePlayerType);
        return obj;
    }

    /// <summary>
    /// Reserves an ID and spawns only if the summoner ID resolves to an Entity. Otherwise nothing
    /// is created or posted. The creature starts in DEPLOY with its side's deck buffs and keeps its
    /// summoner.
    /// </summary>
    public void CreateSummonedCreature (GameWorldPosition pos, int nObjSummonerID, SSGPlayerType ePlayerType, long lUnitCode)
    {
        Entity ettSummoner = GetGameWorldObjectByID (nObjSummonerID) as Entity;
        if (ettSummoner != null) {
            int nSummonID = GenerateObjID (GameWorldObject.Type.GameEntityObject, ePlayerType);
            Entity ettSummoned = new Entity (pos, ePlayerType, lUnitCode, nSummonID, m_GameManager.GetDeckBuffListByPlayerType (ePlayerType), Entity.STATE.DEPLOY, ettSummoner);
            GameWorldEventManager.Get ().PostNotification (WORLD_EVENT_TYPE.UNIT_CREATE, ettSummoned);
        }
    }

    /// <summary>
    /// Same as the previous overload, but uses the ID already reserved by the summon command, so
    /// both peers create the creature under the same ID.
    /// </summary>
    public void CreateSummonedCreature (GameWorldPosition pos, int nObjID, int nObjSummonerID, SSGPlayerType ePlayerType, long lUnitCode)
    {
        Entity ettSummoner = GetGameWorldObjectByID (nObjSummonerID) as Entity;
        if (ettSummoner != null) {
            Entity ettSummoned = new Entity (pos, ePlayerType, lUnitCode, nObjID, m_GameManager.GetDeckBuffListByPlayerType (ePlayerType), Entity.STATE.DEPLOY, ettSummoner);
            GameWorldEventManager.Get ().PostNotification (WORLD_EVENT_TYPE.UNIT_CREATE, ettSummoned);
        }
    }

    /// <summary>
    /// Executes a create-unit command. It picks the start state, builds or reuses the entity, posts
    /// the create event matching its type, and links any summon position.
    /// </summary>
    public void CreateUnit (int nX, int nZ, int nObjID, SSGPlayerType ePlayerType, long lUnitCode, Entity ettBase = null, SummonPositionManager.SummonPosition originSummonPosition = null)
    {
        Entity ettCreated = null;

        Entity.STATE eState;
        // Example: a unit created while the rule state is PVP_UNIT_DEPLOY starts in INIT_DEPOLY.
        // In PLAY it starts in DEPLOY.
        if (m_GameManager.eGameState == GameManager.GameState.UNIT_INIT_DEPLOY || m_GameManager.eGameState == GameManager.GameState.PVP_UNIT_DEPLOY)
            eState = Entity.STATE.INIT_DEPOLY;
        else
            eState = Entity.STATE.DEPLOY;

        ENTITY_TYPE eEntityType = GameWorldUtil.GetUnitTypeByCode (lUnitCode);
        // Monsters always start in NONE, with no card data and no deck buffs, whatever the rule
        // state.
        if (eEntityType == ENTITY_TYPE.MONSTER) {
            ettCreated = new Entity (new GameWorldPosition (nX, nZ), ePlayerType, lUnitCode, nObjID, Entity.STATE.NONE);
        }
        else {
            GameWorldObject objCreated = GetGameWorldObjectByID (nObjID);
            // Without an existing object under this ID, a new entity is built, from card data with
            // deck buffs when the player has a card for the code, and from the raw code otherwise.
            if (objCreated == null) {
                UnitCardData cardData = m_GameManager.GetCardData (ePlayerType, lUnitCode);
                if (cardData != null) {
                    ettCreated = new Entity (new GameWorldPosition (nX, nZ), ePlayerType, cardData, nObjID, m_GameManager.GetDeckBuffListByPlayerType (ePlayerType), eState);
                }
                else {
                    ettCreated = new Entity (new GameWorldPosition (nX, nZ), ePlayerType, lUnitCode, nObjID, eState);
                }
            }
            else {
                // An object already registered under this ID is reused instead: it is moved to the
                // new coordinates and reset to NONE.
                ettCreated = objCreated as Entity;
                ettCreated.Position = new GameWorldPosition (nX, nZ);
                ettCreated.ChangeState (Entity.STATE.NONE);
            }
        }

        // Heroes raise HERO_CREATE. Units and monsters raise UNIT_CREATE and count as summoned in
        // the result data. Other entity types post no create event.
        if (eEntityType == ENTITY_TYPE.HERO) {
            GameWorldEventManager.Get ().PostNotification (WORLD_EVENT_TYPE.HERO_CREATE, ettCreated, ettBase);
        } else if (eEntityType == ENTITY_TYPE.UNIT || eEntityType == ENTITY_TYPE.MONSTER) {
            GameWorldEventManager.Get ().PostNotification (WORLD_EVENT_TYPE.UNIT_CREATE, ettCreated, ettBase);
            // Only units and monsters are counted as summons in the result data; heroes are not.
            m_PVPResultData.AddSummon (lUnitCode, ePlayerType);
        }

        // A summon position, when given, starts listening to the new entity and is announced with
        // it, so the position can react to that unit.
        if (originSummonPosition != null) {
            originSummonPosition.SetEntityEventListener (ettCreated);
            GameWorldEventManager.Get ().PostNotification (WORLD_EVENT_TYPE.UNIT_CREATE_SUMMON_POSITION, ettCreated, originSummonPosition);
        }
    }


    /// <summary>
    /// Creates a map entity straight away, not through a command, with a new ID and DEPLOY state.
    /// It optionally registers it as a core object with the rule manager and announces it with
    /// MAP_OBJECT_CREATE.
    /// </summary>
    public Entity CreateMapObject (float nX, float nZ, SSGPlayerType ePlayerType, long lCode, bool bCoreObject = false)
    {
        Entity ettCreated = new Entity (new GameWorldPosition (nX, nZ), ePlayerType, lCode, GenerateObjID (GameWorldObject.Type.GameEntityObject, ePlayerType), Entity.STATE.DEPLOY);

        if (bCoreObject) {
            m_GameManager.AddGameCoreObject (ettCreated);
        }

        // Both player types get the same look position: x is negated and both coordinates are
        // divided by 1000. Example: a position of (20000, 3000) gives Vector2(-20, 3).
        if (ePlayerType == SSGPlayerType.Player1) {
            GameWorldPosition LookPosition = new GameWorldPosition (new Vector2 (ettCreated.Position.nX * -1 / 1000, ettCreated.Position.nY / 1000));
            ettCreated.LookPosition = LookPosition;
        }
        else {
            GameWorldPosition LookPosition = new GameWorldPosition (new Vector2 (ettCreated.Position.nX * -1 / 1000, ettCreated.Position.nY / 1000));
            ettCreated.LookPosition = LookPosition;
        }

        GameWorldEventManager.Get ().PostNotification (WORLD_EVENT_TYPE.MAP_OBJECT_CREATE, ettCreated);
        return ettCreated;
    }

    /// <summary>
    /// The criterion object may be null when the ID is unknown. The skill runs only if the caster
    /// exists and is in a battle state.
    /// </summary>
    public void ExecuteActiveSkill (Entity ettCaster, int nCriterionID, int nSkillIdx)
    {
        GameWorldObject objCriterion = GetGameWorldObjectByID (nCriterionID);

        if (ettCaster != null && ettCaster.CheckInBattleState ()) {
            ettCaster.UseSkill (nSkillIdx, objCriterion);
        }
    }

    /// <summary>
    /// A point target is wrapped in a new position object, which is created even if the caster then
    /// turns out not to be able to cast.
    /// </summary>
    public void ExecuteActiveSkill (Entity ettCaster, int nSkillIdx, int nX, int nY, SSGPlayerType ePlayerType)
    {
        GameWorldObject objCriterion = CreatePosition (new GameWorldPosition (nX, nY), ePlayerType);

        if (ettCaster != null && ettCaster.CheckInBattleState ()) {
            ettCaster.UseSkill (nSkillIdx, objCriterion);
        }
    }

    /// <summary>
    /// Skill use is queued as a command for the next action turn, not executed at once;
    /// ExecuteActiveSkill runs it when the command comes due.
    /// </summary>
    public void UseActiveSkill (int nCasterID, int nSkillIndex, int nCriterionID, SSGPlayerType ePlayerType)
    {
        AddGameCommand (new UseHeroSkillCommand (nCasterID, nSkillIndex, nCriterionID, m_LockStepManager.GetNextActionTurn (), ePlayerType));
    }

    public void UseHeroSkill (int nCasterID, int nSkillIndex, GameWorldPosition position, SSGPlayerType ePlayerType)
    {
        AddGameCommand (new UseHeroSkillCommand (nCasterID, nSkillIndex, position.nX, position.nY, m_LockStepManager.GetNextActionTurn (), ePlayerType));
    }

    /// <summary>
    /// Move and attack commands always belong to the user's side, whatever object ID is given.
    /// </summary>
    public void MoveCharacter (int nObjID, bool bForce, GameWorldPosition position)
    {
        AddGameCommand (new MoveCommand (position.nX, position.nY, bForce, nObjID, m_LockStepManager.GetNextActionTurn (), eUserPlayerType));
    }

    public void ForceAttackCharacter (int nObjID, int nTargetObjID)
    {
        AddGameCommand (new AttackCommand (nObjID, nTargetObjID, m_LockStepManager.GetNextActionTurn (), eUserPlayerType));
    }


    /// <summary>
    /// Does nothing if the summon position fails its check. Otherwise it queues one create command
    /// per computed position and locks the summon position after each one.
    /// </summary>
    public void CreatePVPUnitCommands (UnitCardData cardData, SummonPositionManager.SummonPosition summonPosition, SSGPlayerType ePlayerType)
    {
        if (!summonPosition.Check ()) return;

        // The number of positions comes from the card quantity. For example, a card quantity of 3
        // should yield three positions and three commands, unless the helper returns null.
        GameWorldPosition[] posCreate = GameWorldUtil.GetUnitCreatePosition (summonPosition.pos, cardData.nQuantity, ePlayerType);

        if (posCreate != null) {
            for (int i = 0; i < posCreate.Length; ++i) {
                CreateUnitCommand (posCreate[i], cardData.m_lCode, ePlayerType, summonPosition);
                summonPosition.Lock ();
            }
        }
    }

    /// <summary>
    /// Positions are computed first, but commands are queued only if the rule manager allows this
    /// card for the player and positions were found.
    /// </summary>
    public void CreatePVEUnitCommands (UnitCardData cardData, Vector3 pos, SSGPlayerType ePlayerType)
    {
        GameWorldPosition[] posCreate = GameWorldUtil.GetUnitCreatePosition (new GameWorldPosition (pos), cardData.nQuantity, ePlayerType);

        if (m_GameManager.CheckUnitCreate (ePlayerType, cardData) && posCreate != null) {
            for (int i = 0; i < posCreate.Length; ++i) {
                CreateUnitCommand (posCreate[i], cardData.m_lCode, ePlayerType);
            }
        }

    }


    ////////////////////////////////////////
    /**
    * @brief [ 월드 맵 처리 ] 게임 월드 맵 새로고침
    * @Param
    * @Return 
    * @Date 2017.09.15
    */
    ////////////////////////////////////////
    public void RefreshGameMap ()
    {
        // Discards the current map and builds a new one, as StartWorld does.
        if (m_GameMapManager != null)
            m_GameMapManager = null;

        m_GameMapManager = new GameWorldMap ();
    }

    ////////////////////////////////////////
    /**
    * @brief [ 월드 맵 처리 ] 게임 월드 맵 정보반환
    * @Param
    * @Return 
    * @Date 2017.09.15
    */
    ////////////////////////////////////////
    public GameWorldMap GetGameWorldMap ()
    {
        return m_GameMapManager;
    }

    ////////////////////////////////////////
    /**
    * @brief [ 월드 맵 처리 ] 게임 맵의 포지션의 이동가능 여부 검사
    * @Param ePathType - 이동 여부를 파악해야할 유닛종류 (LAND / SEA)
    * @Param pos - 이동 여부를 파악해야할 위치.
    * @Return 
    * @Date 2017.09.15
    */
    ////////////////////////////////////////
    public bool CheckWalkablePosition (GameWorldPosition pos, GameWorldMap.PATH_TYPE ePathType)
    {
        // Converts the world position to a map node and asks that node whether the given path type
        // can walk there.
        return m_GameMapManager.GetNodeFromWorldPoint (pos).CheckWalkable (ePathType);
    }

    ////////////////////////////////////////
    /**
    * @brief [ 월드 맵 처리 ]  입력받은 좌표와 가장 근접한 이동가능구역의 좌표의 위치를 반환
    * @Param ePathType - 이동 여부를 파악해야할 유닛종류 (LAND / SEA)
    * @Param posDes - 목표좌표. 이 좌표 주변의 이동가능한 좌표중, posSearch와 가장 가까운 좌표를 찾는다.
    * @Param posSearch - 기준점이 되는 좌표. 
    * @Return 
    * @Date 2017.09.15
    */
    ////////////////////////////////////////
    public GameWorldPosition GetNearestWalkablePosition (GameWorldPosition posDes, GameWorldPosition posSearch, GameWorldMap.PATH_TYPE ePathType)
    {
        GameWorldMapNode node = m_GameMapManager.GetNearestWalkableNode (m_GameMapManager.GetNodeFromWorldPoint (posDes), posSearch, ePathType);

        // GameWorldPosition.zero is returned when no walkable node is found, so callers cannot
        // tell that case apart from a real node at the origin.
        if (node == null) return GameWorldPosition.zero;
        return node.vecWorldPos;
    }

    ////////////////////////////////////////
    /**
    * @brief [ 인게임 Flow ] 타겟의 최종목표 좌표 반환
    * @Param ettEntity - 타겟 Entity
    * @Return 
    * @Date 2017.09.15
    */
    ////////////////////////////////////////
    public GameWorldPosition GetUltimateDestination (Entity ettEntity)
    {
        // Chooses where an entity should head. In PVE the target is an objectDefense point, else
        // the nearest enemy, else a step toward the enemy side. In PVP a short step forward is
        // used while the enemy has no destroyed core object, and the enemy's live core otherwise.
        GameWorldPosition posDest;

        // Returned unchanged when no branch assigns a destination, for example in PVP when a core
        // was destroyed but no live core remains.
        posDest = new GameWorldPosition ();
        if (m_eGameMode == SSGGameMode.GamePVE) {
            if (PVEStage.Get ().GetStep ().GetStepGameType () == PVEGameType.objectDefense) {
                // In objectDefense stages, the first entry of the current step's objectPos list
                // supplies x from nID and y from nValue.
                posDest = new GameWorldPosition (GetPveInfo ().GetCurStepMapInfo ().objectPos[0].nID, GetPveInfo ().GetCurStepMapInfo ().objectPos[0].nValue);
            }
            else {
                //앞으로 갈 곳을 찾는다.
                Entity ettTarget;
                // Searches for enemy entities, bAlly being false, of any common type between 0 and
                // 10000000 of the entity and takes the nearest.
                GetAutoSuitableTarget (out ettTarget, ettEntity, 0, 10000000, false, ENTITY_TYPE.COMMON_ENTITY, GameWorldObjectManager.TargetSortType.NEAREST, null);

                if (ettTarget != null) {
                    posDest = ettTarget.Position;
                }
                else {
                    //(PVE)앞으로 갈 곳이 없으면 적 방향으로 가야한다.

                    if (ettEntity.GetPlayerType () == SSGPlayerType.Player1) {
                        // With no target, Player1 steps +10 along x and the other side steps -10
                        // along x.
                        posDest = ettEntity.Position + new GameWorldPosition (10f, 0f);
                    }
                    else {
                        posDest = ettEntity.Position + new GameWorldPosition (-10f, 0f);
                    }
                }
            }
        }
        else {
            //(PVP)코어 오브젝트가 있으면 코어로 가야한다.  
            //(PVP)코어 오브젝트가 없으면 적 방향으로 가야한다.    
            if (ettEntity.GetPlayerType () == SSGPlayerType.Player1) {
                //*********** UNIT *************//
                if (m_GameManager.GetInGamePlayerManager (SSGPlayerType.Player2).GetDestroyedCoreObject () == null) {
                    // Example: a Player1 hero at x while Player2 has no destroyed core heads for
                    // x+50; a Player1 non-hero heads for x+5. The Player2 branch below mirrors
                    // this with negative offsets.
                    if (ettEntity.eEntityType == ENTITY_TYPE.HERO) {
                        posDest = ettEntity.Position + new GameWorldPosition (50f, 0f);
                    }
                    else {
                        posDest = ettEntity.Position + new GameWorldPosition (5f, 0f);
                    }
                }
                else {
                    //*********** SEARCH CORE OBJECT *************//	        	
                    Entity ettCore = m_GameManager.GetInGamePlayerManager (SSGPlayerType.Player2).GetAliveCoreObject ();

                    if (ettCore != null) {
                        posDest = ettCore.Position;
                    }
                }
            }
            else {
                if (m_GameManager.GetInGamePlayerManager (SSGPlayerType.Player1).GetDestroyedCoreObject () == null) {
                    if (ettEntity.eEntityType == ENTITY_TYPE.HERO) {
                        posDest = ettEntity.Position + new GameWorldPosition (-50f, 0f);
                    }
                    else {
                        posDest = ettEntity.Position + new GameWorldPosition (-5f, 0f);
                    }
                }
                else {
                    Entity ettCore = m_GameManager.GetInGamePlayerManager (SSGPlayerType.Player1).GetAliveCoreObject ();
                    if (ettCore != null) {
                        posDest = ettCore.Position;
                    }
                }
            }
        }
        return posDest;
    }

    ////////////////////////////////////////
    /**
    * @brief [ 게임 오브젝트(허브 제외) ] 코어오브젝트를 반환
    * @Param ePlayerType - 조회하려는 플레이어 타입
    * @Param index - 찾고자 하는 코어 오브젝트의 인덱스.
    * @Return 찾은 Entity.
    * @Date 2017.09.15
    */
    ////////////////////////////////////////
    public Entity GetCoreObject (SSGPlayerType ePlayerType, int index)
    {
        return m_GameManager.GetCoreObject (ePlayerType, index);
    }

    ////////////////////////////////////////
    /**
    * @brief [ 게임 오브젝트(허브 제외) ] 가장 가까운 코어오브젝트를 반환
    * @Param pos - 기준점이 되는 좌표
    * @Return 찾은 Entity.
    * @Date 2017.09.15
    */
    ////////////////////////////////////////
    public Entity GetNearestCoreObject (SSGPlayerType ePlayerType, GameWorldPosition pos)
    {
        return m_GameManager.GetNearestCoreObject (ePlayerType, pos);
    }

    ////////////////////////////////////////
    /**
    * @brief eType에 해당하는 적의 타입을 반환
    * @Param 
    * @Return 
    * @Date 2017.09.15
    */
    ////////////////////////////////////////
    public SSGPlayerType GetEnemyUserType (SSGPlayerType eType)
    {
        // Delegates to the rule manager, so which side counts as the enemy follows the active game
        // rules.
        return m_GameManager.GetEnemyUserType (eType);
    }

    ////////////////////////////////////////
    /**
    * @brief 나의 상대의 타입을 반환
    * @Param 
    * @Return 
    * @Date 2017.09.15
    */
    ////////////////////////////////////////
    public SSGPlayerType GetEnemyUserType ()
    {
        // Same lookup, using the user's own side.
        return m_GameManager.GetEnemyUserType (eUserPlayerType);
    }

    ////////////////////////////////////////
    /**
    * @brief 현재의 게임의 상태를 반환
    * @Return 
    * @Date 2017.09.15
    */
    ////////////////////////////////////////
    public GameManager.GameState GetCurrentGameState ()
    {
        return m_GameManager.eGameState;
    }

    ////////////////////////////////////////
    /**
    * @brief 현재의 게임의 상태시간을 반환
    * @Return 
    * @Date 2017.09.15
    */
    ////////////////////////////////////////
    public int GetGameStateProcessTime ()
    {
        return m_GameManager.nStateProcessTime;
    }

    public int GetGamePlayProcessTime ()
    {
        return m_GameManager.nGamePlayProcessTime;
    }

    ////////////////////////////////////////
    /**
    * @brief 적의 주체를 반환
    * @Return 
    * @Date 2017.09.15
    */
    ////////////////////////////////////////
    public Entity GetCurrentEnemyHeroByPlayerType (SSGPlayerType ePlayerType)
    {
        return m_GameManager.GetCurrentEnemyHeroByPlayerType (ePlayerType);
    }






    ////////////////////////////////////////
    /**
    * @brief 나의 영웅을 반환
    * @Return 
    * @Date 2017.09.15
    */
    ////////////////////////////////////////
    public Entity GetCurrentHeroByPlayerType (SSGPlayerType ePlayerType)
    {
        return m_GameManager.GetCurrentHeroByPlayerType (ePlayerType);
    }

    ////////////////////////////////////////
    /**
    * @brief 게임 매니저 반환
    * @Return 
    * @Date 2017.09.15
    */
    ////////////////////////////////////////
    public GameManager GetGameManager ()
    {
        return m_GameManager;
    }

    ////////////////////////////////////////
    /**
    * @brief 플레이어 매니저 반환
    * @Return 
    * @Date 2017.09.15
    */
    ////////////////////////////////////////
    public InGamePlayerManager GetInGamePlayerManager (SSGPlayerType ePlayerType)
    {
        return GetGameManager ().GetInGamePlayerManager (ePlayerType);
    }









    ////////////////////////////////////////
    /**
    * @brief 게임 월드의 데미지 리스트 추가
    * @Param data( aid, vid, damage, isPenetration, isPhysics, isCritical )
    * @Return 
    * @Date 2017.09.15
    */
    ////////////////////////////////////////
    public void AddGameDamage (GameHealDamageManager.GameHealDamageData data)
    {
        // Queued only; the damage step at the end of GameWorldFrameUpdate applies it.
        m_GameDamageManager.AddGameDamage (data);
    }

    public void AddGameHeal(GameHealDamageManager.GameHealDamageData data)
    {
        m_GameDamageManager.AddGameHeal(data);
    }


    ////////////////////////////////////////
    /**
    * @brief 월드의 이벤트 옵저버 리스너
    * @Param 
    * @Param
    * @Return 
    * @Date 2017.09.15
    */
    ////////////////////////////////////////
    public void AddEventListeners ()
    {
        // 입력 이벤트 인식.
        GameWorldEventManager.Get ().AddListener (WORLD_EVENT_TYPE.UI_INPUT_UNIT_CREATE, WorldEventListener);
        // World and UI events go to WorldEventListener, and network-related PVP events go to
        // PVPNetworkEventListener.
        GameWorldEventManager.Get ().AddListener (WORLD_EVENT_TYPE.UI_REPLAY_PLAY_SPEED, WorldEventListener);

        GameWorldEventManager.Get ().AddListener (WORLD_EVENT_TYPE.UI_INPUT_HERO_CREATE, WorldEventListener);

        // 게임상태변화 이벤트 인식.
        GameWorldEventManager.Get ().AddListener (WORLD_EVENT_TYPE.GAME_STATE_CHANGE, WorldEventListener);

        GameWorldEventManager.Get ().AddListener (WORLD_EVENT_TYPE.GAME_MY_EMOTICON_SHOW, PVPNetworkEventListener);
        GameWorldEventManager.Get ().AddListener (WORLD_EVENT_TYPE.GAME_PVP_LOCKSTEP_DELAY_ACCURED, PVPNetworkEventListener);
        GameWorldEventManager.Get ().AddListener (WORLD_EVENT_TYPE.GAME_PVP_NETWORK_OTHER_OUT, PVPNetworkEventListener);
        GameWorldEventManager.Get ().AddListener (WORLD_EVENT_TYPE.GAME_PVP_NETWORK_OTHER_RECONNECT, PVPNetworkEventListener);
        GameWorldEventManager.Get ().AddListener (WORLD_EVENT_TYPE.GAME_PVP_SENSING_HACK, PVPNetworkEventListener);
    }

    /// <summary>
    /// Handles network-related events. Emoticons and command requests go to the relay, opponent
    /// presence toggles the flag Update checks, and hack reports are counted and reported once
    /// their threshold is reached.
    /// </summary>
    public void PVPNetworkEventListener (WORLD_EVENT_TYPE eEventType, object param1, object param2)
    {
        switch (eEventType) {
            case WORLD_EVENT_TYPE.GAME_MY_EMOTICON_SHOW:
                if (m_eMultiType == SSGNetworkGamePlayType.Multi) {
                    // Emoticons are relayed only in multiplayer; in single play the event is
                    // ignored here.
                    GameNetworkManager.Get ().SendRelayPass (PacketRelayPassID.PK_RP_EMOTICON, param1);
                }
                break;
            case WORLD_EVENT_TYPE.GAME_PVP_LOCKSTEP_DELAY_ACCURED:
                // param1 must be a boxed int, the index to request again from the relay; another
                // type makes the unboxing cast throw.
                int nNextIndex = (int)param1;
                GameNetworkManager.Get ().SendRelayRequestCommand (nNextIndex);
                break;
            case WORLD_EVENT_TYPE.GAME_PVP_NETWORK_OTHER_OUT:
                // While set, Update marks the opponent ready itself so turns keep advancing.
                m_LockStepManager.bOtherOut = true;
                break;
            case WORLD_EVENT_TYPE.GAME_PVP_NETWORK_OTHER_RECONNECT:
                m_LockStepManager.bOtherOut = false;
                break;
            case WORLD_EVENT_TYPE.GAME_PVP_SENSING_HACK:
                HACK_TYPE eType = (HACK_TYPE)param1;

                // The report is sent only when the count equals the threshold. MANA is reported on
                // its 2nd detection, SYNC_BROKEN on its 50th, and later detections send nothing
                // more.
                if (eType == HACK_TYPE.MANA) {
                    Debug.Log ("MANA HACK!!!");
                    ++m_nManaHackCnt;
                    if (m_nManaHackCnt == 2)
                        GameNetworkManager.Get ().SendPingSensingHack (eType);
                }
                else if (eType == HACK_TYPE.SYNC_BROKEN) {
                    Debug.Log ("SyncError");
                    ++m_nSyncBrokenCnt;
                    if (m_nSyncBrokenCnt == 50)
                        GameNetworkManager.Get ().SendPingSensingHack (eType);
                }
                break;
        }
    }

    /// <summary>
    /// Finishes the guided single-player result. false disconnects and returns to the login scene.
    /// true connects and sends the stored result, and on a failed connection it opens a message
    /// whose callback is this same method, so the user can retry or give up.
    /// </summary>
    public void AIResultNetworkError (bool param)
    {
        if (!param) {
            GameNetworkManager.Get ().Disconnect ();
            GameSceneManager.Instance.LoadScene ("SceneLogin");
        }
        else {
            if (GameNetworkManager.Get ().Send_ConnectServer ()) {
                // Sends m_nAIResult with the hero death and destroyed tower counts, enemy first
                // and user second, and true as the final flag that the other game-over calls omit.
                GameNetworkManager.Get ().SendGameOverPack (m_nAIResult, m_GameManager.CheckCntHeroDie (GetEnemyUserType (eUserPlayerType)), m_GameManager.CheckCntHeroDie (eUserPlayerType),
                    m_GameManager.CheckCntDestroyedTower (GetEnemyUserType (eUserPlayerType)), m_GameManager.CheckCntDestroyedTower (eUserPlayerType), true);
            }
            else {
                UIInGameMessage.Get ().OpenMessage (LocalizationManager.Instance.GetTextValue (10001, LanguageDefine.Type.Common, LanguageDefine.StringType.name), LocalizationManager.Instance.GetTextValue (19999, LanguageDefine.Type.Common, LanguageDefine.StringType.name), true, AIResultNetworkError);
            }
        }
    }

    /// <summary>
    /// Handles replay speed, game state changes and player input for heroes and units.
    /// </summary>
    public void WorldEventListener (WORLD_EVENT_TYPE eEventType, object param1, object param2)
    {
        switch (eEventType) {
            case WORLD_EVENT_TYPE.UI_REPLAY_PLAY_SPEED:
                int nScale = (int)param1;
                // The replay speed is scaled by 1000 for the lock step. Example: a speed of 2 sets
                // m_nTimeScale to 2000.
                m_LockStepManager.m_nTimeScale = nScale * 1000;
                break;
            case WORLD_EVENT_TYPE.GAME_STATE_CHANGE:
                switch ((GameManager.GameState)param1) {
                    case GameManager.GameState.NONE:
                        break;
                    case GameManager.GameState.PREPARE:
                        break;
                    case GameManager.GameState.UNIT_INIT_DEPLOY:
                        break;
                    case GameManager.GameState.PLAY:
                        break;
                    // A PVE game over only stops the lock step.
                    case GameManager.GameState.GAMEOVER: //PVE GameOver
                        m_LockStepManager.bActive = false;
                        break;
                    // A replay only stops. Multi play reports a win, code 1, to the network and
                    // stores it. Single play either finishes through the guide result path or
                    // reports an AI battle result. After that, a running tutorial also stops the
                    // lock step, and looping sound effects always stop.
                    case GameManager.GameState.PVP_GAMEOVER_WIN:
                        if (m_bReplay) {
                            m_LockStepManager.bActive = false;
                        }
                        else if (m_eMultiType == SSGNetworkGamePlayType.Multi) {
                            m_PVPResultData.GetTotalDmg ();
                            // Arguments after the result code are CheckCntHeroDie for the enemy
                            // then the user, and CheckCntDestroyedTower for the enemy then the
                            // user.
                            GameNetworkManager.Get ().SendGameOverPack (1, m_GameManager.CheckCntHeroDie (GetEnemyUserType (eUserPlayerType)), m_GameManager.CheckCntHeroDie (eUserPlayerType),
                                m_GameManager.CheckCntDestroyedTower (GetEnemyUserType (eUserPlayerType)), m_GameManager.CheckCntDestroyedTower (eUserPlayerType));
                            DataManager.Instance.m_GameResultData.m_PVP_Result_User_Win = true;

                            m_LockStepManager.bActive = false;
                        }
                        else {
                            if (InGameGuide.Get ().Use ()) {
                                m_LockStepManager.bActive = false;
                                m_nAIResult = 1;
                                AIResultNetworkError (true);
                            }
                            else if (GlobalUserData.Get ().aiBattle) {
                                m_LockStepManager.bActive = false;
                                DataManager.Instance.m_GameResultData.m_PVP_Result_User_Win = true;

                                WebPacketManager.Instance.Send_Packet_AiBattle (DataManager.Instance.m_PVPEnemyInfo.m_Stage, 1, DataManager.Instance.m_AiBattle_DeckData.m_Use_heroes);
                            }
                        }

                        if (TutorialManager.Get () != null && TutorialManager.Get ().isPlay ()) {
                            m_LockStepManager.bActive = false;
                        }

                        // 게임 오버시 다른 효과들은 다 제거한다.
                        SoundManager.Get ().AllStopEffectLoop ();

                        break;
                    // Mirrors the win case with result code 0 and the user-win flag set to false.
                    case GameManager.GameState.PVP_GAMEOVER_LOSE:
                        if (m_bReplay) {
                            m_LockStepManager.bActive = false;
                        }
                        else if (m_eMultiType == SSGNetworkGamePlayType.Multi) {
                            GameNetworkManager.Get ().SendGameOverPack (0, m_GameManager.CheckCntHeroDie (GetEnemyUserType (eUserPlayerType)), m_GameManager.CheckCntHeroDie (eUserPlayerType),
                                m_GameManager.CheckCntDestroyedTower (GetEnemyUserType (eUserPlayerType)), m_GameManager.CheckCntDestroyedTower (eUserPlayerType));
                            DataManager.Instance.m_GameResultData.m_PVP_Result_User_Win = false;

                            m_LockStepManager.bActive = false;
                        }
                        else {
                            if (InGameGuide.Get ().Use ()) {
                                m_nAIResult = 0;
                                m_LockStepManager.bActive = false;
                                AIResultNetworkError (true);
                            }
                            else if (GlobalUserData.Get ().aiBattle) {
                                m_LockStepManager.bActive = false;
                                DataManager.Instance.m_GameResultData.m_PVP_Result_User_Win = false;

                                WebPacketManager.Instance.Send_Packet_AiBattle (DataManager.Instance.m_PVPEnemyInfo.m_Stage, 0, DataManager.Instance.m_AiBattle_DeckData.m_Use_heroes);
                            }
                        }

                        if (TutorialManager.Get () != null && TutorialManager.Get ().isPlay ()) {
                            m_LockStepManager.bActive = false;
                        }

                        // 게임 오버시 다른 효과들은 다 제거한다.
                        SoundManager.Get ().AllStopEffectLoop ();
                        break;
                    // Uses result code 2 and stores the user-win flag as false. In single play
                    // only the guide path reports a draw; no AI battle packet is sent.
                    case GameManager.GameState.PVP_GAMEOVER_DRAW:
                        if (m_bReplay) {
                            m_LockStepManager.bActive = false;
                        }
                        else if (m_eMultiType == SSGNetworkGamePlayType.Multi) {
                            GameNetworkManager.Get ().SendGameOverPack (2, m_GameManager.CheckCntHeroDie (GetEnemyUserType (eUserPlayerType)), m_GameManager.CheckCntHeroDie (eUserPlayerType),
                                m_GameManager.CheckCntDestroyedTower (GetEnemyUserType (eUserPlayerType)), m_GameManager.CheckCntDestroyedTower (eUserPlayerType));
                            DataManager.Instance.m_GameResultData.m_PVP_Result_User_Win = false;

                            m_LockStepManager.bActive = false;
                        }
                        else {
                            if (InGameGuide.Get ().Use ()) {
                                m_nAIResult = 2;
                                m_LockStepManager.bActive = false;
                                AIResultNetworkError (true);
                            }
                            else if (m_bReplay) {
                                m_LockStepManager.bActive = false;
                            }
                        }
                        if (TutorialManager.Get () != null && TutorialManager.Get ().isPlay ()) {
                            m_LockStepManager.bActive = false;
                        }

                        // 게임 오버시 다른 효과들은 다 제거한다.
                        SoundManager.Get ().AllStopEffectLoop ();
                        break;
                    default:
                        break;
                }
                break;
            case WORLD_EVENT_TYPE.UI_INPUT_HERO_CREATE:
                // Hero input is ignored during replay, because replayed commands come from file.
                if (m_bReplay) // 리플레이 중 조작 불가
                    break;

                // A hero is created only if the user has none in use and the game is in PLAY,
                // UNIT_INIT_DEPLOY or PVP_UNIT_DEPLOY.
                if (!m_GameManager.CheckUsingHero (eUserPlayerType)) {
                    if (m_GameManager.eGameState == GameManager.GameState.PLAY ||
                        m_GameManager.eGameState == GameManager.GameState.UNIT_INIT_DEPLOY ||
                        m_GameManager.eGameState == GameManager.GameState.PVP_UNIT_DEPLOY) {
                        if (m_eGameMode == SSGGameMode.GamePVP) {
                            GameWorldPosition posHero;

                            // PVP heroes spawn at a fixed point on their side: (-20000, 0) for
                            // Player1 and (20000, 0) otherwise. PVE uses the Vector3 in param1.
                            if (eUserPlayerType == SSGPlayerType.Player1) {
                                posHero = new GameWorldPosition (-20000, 0);
                            }
                            else {
                                posHero = new GameWorldPosition (20000, 0);
                            }

                            // param2 must be UnitCardData; only its code is used to build the
                            // create command.
                            UnitCardData cardData1 = (UnitCardData)param2;

                            CreateUnitCommand (posHero, cardData1.m_lCode, eUserPlayerType);
                        }
                        else {
                            UnitCardData cardData2 = (UnitCardData)param2;
                            CreateUnitCommand ((Vector3)param1, cardData2.m_lCode);
                        }
                    }
                }
                break;
            case WORLD_EVENT_TYPE.UI_INPUT_UNIT_CREATE:
                // Returning here has the same effect as break, since nothing follows the switch.
                if (m_eGameMode == SSGGameMode.GamePVP) // PVP에서는 유닛을 만들지 못 한다.
                    return;

                // param1 must be the Vector3 drop position and param2 the UnitCardData, or the
                // casts throw.
                CreatePVEUnitCommands ((UnitCardData)param2, (Vector3)param1, eUserPlayerType);

                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Current step number from the PVE info manager.
    /// </summary>
    public int GetCurrentDoingStep ()
    {
        return m_pveInfoManager.DoStep;
    }
    public PVEInfoManager GetPveInfo ()
    {
        return m_pveInfoManager;
    }


    public void DestroyGameWorld ()
    {
    }

    /// <summary>
    /// Writes the commands first, then an Int32 count, then one Int64 per lock-step check value.
    /// Example: 3 values add 4 + 3×8 = 28 bytes after the command block. ReadBinary must read in
    /// the same order.
    /// </summary>
    public void WriteBinary (BinaryWriter bw)
    {
        // Command Write Part
        m_GameCommandManager.WriteFileCommand (bw);
        // LockStep Data Write Part
        long[] arrCheckData = m_LockStepManager.GetValueList ();
        bw.Write (arrCheckData.Length);
        for (int i = 0; i < arrCheckData.Length; ++i) {
            bw.Write (arrCheckData[i]);
        }
    }

    public void ReadBinary (BinaryReader br)
    {
        // Command Read Part
        m_GameCommandManager.ReadFileCommand (br);
        // LockStep Data Read Part
        long[] arrCheckData = new long[br.ReadInt32 ()];
        for (int i = 0; i < arrCheckData.Length; ++i) {
            arrCheckData[i] = br.ReadInt64 ();
        }
        // The restored check values replace the lock-step manager's data for comparison during
        // replay.
        m_LockStepManager.SetCheckData (arrCheckData);
    }

    /// <summary>
    /// Fast-forwards from the current turn to nEnd without waiting for real time. It clears
    /// readiness in nStart to nEnd, marks both players ready with check value 0 and the given frame
    /// counts, and runs turns until the current turn reaches nEnd. FrameCnts needs at least nEnd -
    /// nStart entries.
    /// </summary>
    public void GotoLockStepTurn (int nStart, int nEnd, int[] FrameCnts)
    {
        bFrameSkipProcess = true;
        m_LockStepManager.RemoveReadyRange (nStart, nEnd);
        for (int i = nStart; i < nEnd; ++i) {
            // Example: with nStart 10 and nEnd 13, turns 10, 11 and 12 take FrameCnts[0], [1] and
            // [2] for both players.
            SetReadyLockStepTurn (SSGPlayerType.Player1, i, 0, FrameCnts[i - nStart]);
            SetReadyLockStepTurn (SSGPlayerType.Player2, i, 0, FrameCnts[i - nStart]);
            Debug.Log ("Rec FrameCnts[i - nStart] =" + FrameCnts[i - nStart] + " Turn = " + i);
        }


        while (nCurrentLockStepTurn < nEnd) {
            // Called without a time argument, so turns advance only as readiness allows and no
            // elapsed time is consumed.
            LockStepManager.LockStepState eLockStepState = m_LockStepManager.IsNextTurn ();
            if (eLockStepState == LockStepManager.LockStepState.InterpolateTurn || eLockStepState == LockStepManager.LockStepState.LockStepTurn) {
                int nFrameTerm = m_LockStepManager.GetCurrentFrameTerm ();

                // 월드 업데이트 스탭 돌리기
                GameWorldFrameUpdate (nFrameTerm);

                if (eLockStepState == LockStepManager.LockStepState.LockStepTurn) {
                    // 명령어 처리 
                    ProcessCommand (m_LockStepManager.GetCurrentTurn (), m_LockStepManager.GetCurrentFrameTrun ());

                    // Single play marks every player ready each turn, exactly as Update does.
                    if (m_eMultiType == SSGNetworkGamePlayType.Single) {
                        for (int i = 0; i < (int)SSGPlayerType.Count; ++i) {
                            SetReadyLockStepTurn ((SSGPlayerType)i, m_LockStepManager.GetNextActionTurn (), m_GameWorldObjectManager.GetEntityTotalHp (), 1);
                        }
                    }
                        // 준비완료 하기
                    else {
                        // In multiplayer, only the last caught-up turn marks the user ready for
                        // the next action turn, with frame count 2, and relays it, so the peer
                        // sees readiness only once the catch-up is done.
                        if (nCurrentLockStepTurn + 1 == nEnd) {
                            SetReadyLockStepTurn (eUserPlayerType, m_LockStepManager.GetNextActionTurn (), m_GameWorldObjectManager.GetEntityTotalHp (), 2);
                            GameNetworkManager.Get ().SendRelay (eUserPlayerType, m_LockStepManager.GetNextActionTurn (), m_GameWorldObjectManager.GetEntityTotalHp ());
                        }
                    }
                    // 보간 및 턴 체크 리셋
                    m_LockStepManager.ProcessLockStepTurn ();
                }
            }
        }
        // Cleared after the loop, so the flag is true only while this catch-up runs.
        bFrameSkipProcess = false;
    }

    /// <summary>
    /// True only during GotoLockStepTurn; the constructor starts it as false.
    /// </summary>
    public bool bFrameSkipProcess;
    public List<SkillActive.ExecuteData> m_listFromCont = new List<SkillActive.ExecuteData> ();

    /// <summary>
    /// Stages of GameWorldFrameUpdate in the order it runs them. Reordering or inserting values
    /// changes what its increments point to.
    /// </summary>
    public enum GAMEWORLD_UPDATE
    {
        MAP_UPDATE = 0,
        BUFF_INIT,
        CONTSKILL_COMPOENET,
        PLAYEROBJECT_LIST_MAKE,
        MOVE_COMPONENT,
        PHYSICS_COMPONENT,
        SKILL_AI_COMPONENT,
        OBJECT_UPDATE,
        GAMEMANAGER_UPDATE,
        DAMAGE_PROCESS,
        REMOVE_DEAD_OBJECT
    }

    /// <summary>
    /// Kind carried in param1 of GAME_PVP_SENSING_HACK events; each kind has its own counter and
    /// threshold.
    /// </summary>
    public enum HACK_TYPE
    {
        MANA,
        SYNC_BROKEN
    }
}

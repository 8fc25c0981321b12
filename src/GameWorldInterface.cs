/*
 * Runs a battle scene as a Unity singleton that connects a GameWorld simulation to scene objects.
 * Awake chooses single or multi play and builds GameWorldData from tables, tutorial settings, a
 * replay file or server data. It then loads the PVP map and hands that data to the world. Update
 * walks a small state machine: unit prefabs are requested one per frame and pooled, the map object
 * factory is created, and the world is started directly in single play or after SendReady in multi
 * play. While playing, LateUpdate steps the world, world events spawn pooled units and towers, and
 * a finished PVP match is saved as a compressed replay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameWorldInterface : MonoBehaviour
{
    #region DATA SMEMBERS
    /// <summary>
    /// Starts as Single and may be forced back to Single in Awake for tutorial, guide, AI battle,
    /// single test and replay runs; OnDestroy disconnects only when this is Multi.
    /// </summary>
    public ZALRANEXNetworkGamePlayType           m_eMultiType = ZALRANEXNetworkGamePlayType.Single;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Get returns null before Awake runs and after the
    /// scene object is destroyed.
    /// </summary>
    private static GameWorldInterface       m_Instance = null;
    /// <summary>
    /// Drives Update and LateUpdate: LOADING, then GAME_START_READY, then GAME_PLAYING, or
    /// GAME_WAIT_PLAYING in multi play. Nothing in this class leaves GAME_WAIT_PLAYING; only the
    /// public Start methods set GAME_PLAYING from there.
    /// </summary>
    private SYSTEM_STATE                    m_eSystemState = SYSTEM_STATE.LOADING;
    /// <summary>
    /// Time.time captured by ChangeState; the PVP loading branch waits until this plus
    /// m_fVSFadeInTime has passed before requesting prefabs.
    /// </summary>
    private float                           m_fStateStartTime = 0.0f;

    // 게임 타입
    [SerializeField] public ZALRANEXGameMode             m_eGameMode = ZALRANEXGameMode.GamePVP;
    /// <summary>
    /// Passed with m_eGameMode to the GameWorld constructor in Awake.
    /// </summary>
    [SerializeField] public PVP_GAME_MODE           ePvpMode = PVP_GAME_MODE.TWO_WAY;
    /// <summary>
    /// When set in the inspector, Awake loads tables itself if needed, reads world data from a
    /// replay file and runs in Single; the world is flagged so GAME_PVP_OVER does not save another
    /// replay.
    /// </summary>
    [SerializeField] public bool                    ReplayMode = false;

    // 월드 관련
    private GameWorld                       m_GameWorld = null;
    /// <summary>
    /// Built once in Awake for the chosen mode; StartPVPGameWorld may rebuild it for multi play,
    /// and the loading code reads its deck lists to size the unit pools.
    /// </summary>
    private GameWorldData                   m_GameWorldData;
    
    // 테스트
    [SerializeField] public bool        _singleTestMode;
    /// <summary>
    /// In single test mode this is the PVE stage code to load; in PVP test mode a value of -1 or
    /// lower switches to an AI opponent built from eTestPlayerType and lAICode.
    /// </summary>
    [SerializeField] public long        _singleTestPVEStage = 111;
    [SerializeField] public ZALRANEXPlayerType   eTestPlayerType;
    [SerializeField] public long lAICode = 9980001;

    // 시점 관리
    public GameObject[] MainCamera;
    /// <summary>
    /// Parent for the instantiated PVP map; its Y rotation is set to 180 for Player1 and 0 for
    /// Player2 so each side sees the field from its own end.
    /// </summary>
    public GameObject map;
    public GameObject tutoCamera;

    // 게임 오브젝트 캐시 시스템
    private int m_nameIndex = 0;

    /// <summary>
    /// Separate running suffix for map object names, kept apart from m_nameIndex so towers and
    /// units number independently.
    /// </summary>
    private int m_towerNameIndex=0;

    /// <summary>
    /// Field of view of the first main camera, widened in Awake for narrower screens and later
    /// applied to the active player camera and its effect camera.
    /// </summary>
    private float fov;

    /// <summary>
    /// Seconds the PVP loading state waits before starting prefab loads; Start sets it to zero
    /// while a tutorial is playing so there is no wait.
    /// </summary>
    private float m_fVSFadeInTime = 2.0f;

    /// <summary>
    /// Screen size captured in Awake before any SetResolution call so OnDestroy can restore it.
    /// </summary>
    private int m_nInitWidth = 0;
    private int m_nInitHeight = 0;

    // 프레임 지연처리 관리
    private int                             m_nWorldDeltaMilliSecTime = 0;
    #endregion

    #region PUBLIC METHOD
    /// <summary>
    /// Returns the scene's single instance registered in Awake; callers must handle null outside
    /// this object's lifetime.
    /// </summary>
    public static GameWorldInterface Get()
    {
        return m_Instance;
    }

    /// <summary>
    /// Every state change also restarts the state timer, which the PVP fade wait and nothing else
    /// reads.
    /// </summary>
    private void ChangeState(SYSTEM_STATE eState)
    {
        m_eSystemState = eState;
        m_fStateStartTime = Time.time;
    }

    /// <summary>
    /// Started from Awake: after 60 seconds, if the world has not reached GAME_PLAYING, a message
    /// is shown whose confirm action sends the player to the lobby. A multi game still in
    /// GAME_WAIT_PLAYING at that point also gets the message.
    /// </summary>
    private IEnumerator CheckReady()
    {
        yield return new WaitForSeconds(60.0f);

        if (m_eSystemState != SYSTEM_STATE.GAME_PLAYING)
        {
            UIInGameMessage.Get().OpenMessage(
                    LocalizationManager.Instance.GetTextValue(10001)
                    , LocalizationManager.Instance.GetTextValue(21400)
                    , true
                    , GameNetworkManager.Get().GoSceneLobby // 강제로 Lobby씬으로 이동하게 한다.
                    );
        }
    }

    private void Awake()
    {
        // Saved before the resolution is lowered below, so OnDestroy can put the original size
        // back.
        m_nInitWidth = Screen.width;
        m_nInitHeight = Screen.height;
        StartCoroutine(CheckReady());
        m_nameIndex = 0;
        m_towerNameIndex = 0;

        // Keeps the simulation and network running while the app is in the background.
        Application.runInBackground = true;

        m_Instance = this;

        // Integer division would drop the fraction, so both sides are cast to float; e.g.
        // 2560x1440 gives 1.777.
        float fRatio = (float)Screen.width / (float)Screen.height;

        fov = MainCamera[0].GetComponent<Camera>().fieldOfView;

        // Narrower screens get a wider view: 4:3 (1.333) adds 8 degrees, 3:2 (1.5) adds 4, while
        // 16:10 (exactly 1.6) and 16:9 (1.777) keep the camera's value.
        if(fRatio <1.4)
        {
            fov += 8.0f;
        }
        else if(fRatio < 1.6)
        {
            fov += 4.0f;
        }

        // 화질 설정 모드
        if (OptionManager.Vibration)
        {
            // Height keeps the screen ratio; at 16:9, 1280 / 1.777 gives 720, so 1280x720.
            int nWidth = 1280;
            int nHeight = (int)((float)nWidth / fRatio);

            Screen.SetResolution(nWidth, nHeight, true);
        }
        else
        {
            // Only screens at least 1920 wide are capped; e.g. 2560x1440 becomes 1920x1080, while
            // a 1600 wide screen keeps its size.
            if (Screen.width >= 1920)
            {
                int nWidth = 1920;
                int nHeight = (int)((float)nWidth / fRatio);

                Screen.SetResolution(nWidth, nHeight, true);
            }
        }

        // Load counters start at zero because LoadUnitPrefabsIter* treats zero as the cue to build
        // the factory and the loading table.
        m_nUnitLoadNum = 0;
        m_nUnitAssetLoadNum = 0;
        m_nMapObjectAssetLoadNum = 0;
        m_LoadMapObjectPrefabsState = false;

        ChangeState(SYSTEM_STATE.LOADING);
        //////////////////////////// 이벤트 리스너 관리
        AddGameWorldEventsListeners();

        // 리플레이일 경우 테이블이 로드되면 월드가 시작되므로 GameSceneManager.Instance가 없으면 데이터를 로드하기 전 강제로 로딩한단다.
        if (ReplayMode == true && GameSceneManager.Instance == null)
        {
            // Tables must be loaded before LoadGame and the map code fallbacks below read them,
            // and without a GameSceneManager nothing else has loaded them.
            TableManager tableManager = this.gameObject.AddComponent(typeof(TableManager)) as TableManager;
            tableManager.immediateLoadingTable();
        }
        
        if (_singleTestMode == true)
        {
            m_eMultiType = ZALRANEXNetworkGamePlayType.Single;
            //PVP기본(Tablet용맵/타워로 보임
            TableManager Tablemanager = this.gameObject.AddComponent(typeof(TableManager)) as TableManager;
            Tablemanager.immediateLoadingTable();

            pvpInfo PVPInfo;
            // Copies map and tower resource codes from the PVP info row keyed 10 so the test match
            // has a map and towers; if the row is missing, the previous codes stay.
            if (TableManager.Get().m_PVPInfoTable.GetData(10, out PVPInfo))
            {
                GlobalUserData.Get().PVPMapCode = PVPInfo.background;
                GlobalUserData.Get().PVPTowerBlueCode = PVPInfo.blueTowerRsc;
                GlobalUserData.Get().PVPTowerRedCode = PVPInfo.redTowerRsc;
            }
        }

        // Tutorial은 싱글로만 동작해야 한다.
        if (TutorialManager.Get() != null && TutorialManager.Get().isPlay())
        {
            m_eMultiType = ZALRANEXNetworkGamePlayType.Single;
        }
        else if (InGameGuide.Get().Use(true)) // 가이드는 싱글로만 동작해야 한다.
        {
            m_eMultiType = ZALRANEXNetworkGamePlayType.Single;
            // Guide play runs offline, so any existing network session is dropped here.
            GameNetworkManager.Get().Disconnect();
        }
        else if (GlobalUserData.Get().aiBattle)
        {
            m_eMultiType = ZALRANEXNetworkGamePlayType.Single;
        }

        // The world exists before any data is chosen; the branches below only build
        // m_GameWorldData, which is passed in at the end of Awake.
        m_GameWorld = new GameWorld(m_eGameMode, ePvpMode);
        m_GameWorld.m_bReplay = ReplayMode;
        m_GameWorld._singleTestMode = _singleTestMode;
        m_GameWorld._singleTestPVEStage = _singleTestPVEStage;

        // Added before the tutorial and guide branches below, which read localized names through
        // LocalizationManager.Instance.
        if (LocalizationManager.Instance == null)
        {
            this.gameObject.AddComponent<LocalizationManager>();
        }

        if (m_GameWorld._singleTestMode == true)
        {
            if (m_eGameMode == ZALRANEXGameMode.GamePVE)
            {
                stageInfo stageinfo;
                if (TableManager.Get().m_StageInfoTable.GetData(_singleTestPVEStage, out stageinfo))
                {
                    // Uses the stage's first hero and its unit list as the player deck for a PVE
                    // test run.
                    m_GameWorldData = new GameWorldData(stageinfo.deckHero[0], stageinfo.deckUnit.ToArray()
                        , "asd");
                }
            }
            else if(_singleTestPVEStage <= -1)
            {
                // A test stage code of -1 or below means a PVP test against AI; the opponent-out
                // notification is posted so the world treats the other side as absent.
                GlobalUserData.Get().dAI = true;
                m_GameWorldData = new GameWorldData(eTestPlayerType, lAICode);
                GameWorldEventManager.Get().PostNotification(Handler.WORLD_EVENT_TYPE.GAME_PVP_NETWORK_OTHER_OUT, null);
            }
        }
        else if (ReplayMode == true)
        {
            m_eMultiType = ZALRANEXNetworkGamePlayType.Single;

            // Outside the normal scene flow, the replay file name comes from the inspector field;
            // otherwise it comes from GlobalUserData.
            if (GameSceneManager.Instance == null)
                LoadGame(SaveFileName);
            else
                LoadGame(GlobalUserData.Get().strReplayFileName);

            // The map and tower codes stored in the replay are written straight into
            // GlobalUserData; if the replay has none, fixed codes are used so LoadPvpMap below
            // still has a map.
            if (!m_GameWorldData.GetMapCode(out GlobalUserData.Get().PVPMapCode, out GlobalUserData.Get().PVPTowerBlueCode, out GlobalUserData.Get().PVPTowerRedCode))
            {
                GlobalUserData.Get().PVPMapCode = 7049903;
                GlobalUserData.Get().PVPTowerBlueCode = 7010020;
                GlobalUserData.Get().PVPTowerRedCode = 7010021;
            }
        }
        else if (m_eGameMode == ZALRANEXGameMode.GamePVE)
        {
            stageInfo stageinfo;
            // Uses the normal stage code when m_Stage_Info is present; when it is null, the
            // special stage code is used instead.
            if (TableManager.Get().m_StageInfoTable.GetData(DataManager.Instance.m_RecvStageData.m_Stage_Info?.m_nCode ?? DataManager.Instance.m_RecvStageData.m_Special_Stage_Info.m_nCode, out stageinfo))
            {
                m_GameWorldData = new GameWorldData(stageinfo.deckHero[0], stageinfo.deckUnit.ToArray(), DataManager.Instance.m_RecvUserData.m_strUserName);
            }
        }
        else if (m_eGameMode == ZALRANEXGameMode.GamePVP)
        {

            if (m_eMultiType == ZALRANEXNetworkGamePlayType.Multi)
            {
                // A multi game against AI: the user's grade is passed in the seed position and the
                // AI code replaces the enemy deck.
                if(GlobalUserData.Get().dAI == true)
                {
                    int nSeed = DataManager.Instance.m_RecvUserData.m_nGrade;
                    m_GameWorldData = new GameWorldData(
                                        DataManager.Instance.m_PVP_DeckData
                                        , nSeed // receive seed value from server.
                                        , GlobalUserData.Get().aiCode
                                        , 2
                                        , 0
                                        , GlobalUserData.Get().lPVPGameID
                                        );

                    GameWorldEventManager.Get().PostNotification(Handler.WORLD_EVENT_TYPE.GAME_PVP_NETWORK_OTHER_OUT, null);
                }
                else
                {
                    // This data is provisional: StartPVPGameWorld rebuilds it with the server seed
                    // and the assigned player type once the match starts.
                    m_GameWorldData = new GameWorldData
                                        (
                                        DataManager.Instance.m_PVP_DeckData
                                        , DataManager.Instance.m_RecvUserData.m_nGrade
                                        , DataManager.Instance.m_PVP_Enemy_DeckData
                                        , DataManager.Instance.m_PVPEnemyInfo.m_Grade
                                        , 2
                                        , 0
                                        , ZALRANEXPlayerType.Player1  // 멀티의 경우는 PVP에서 방 입장시 지정 되도록 한다. 즉 Player1이 되었으면 방장이 되는 구조
                                        , GlobalUserData.Get().lPVPGameID
                                        );
                }
            }
            else
            {
                // 싱글에서는 다음과 같은 기준을 정한다.
                // Player1이면 다른 플레이어의 구성은 타워(좌/우)이지만 나는 자동으로 정해진다, Player2이면 다른 플레이어의 구성은 (무/유) 나는 좌 로 이루어 진다.
                // 싱글 난이도 인터페이스(기존 AI가 유지 한다.)

                if (GlobalUserData.Get().aiBattle)
                {
                    // AI battle opponent: the tower layout comes from the mode stage's
                    // blueStructure, and m_AiBattle_DeckData replaces the PVP deck.
                    GlobalUserData.Get().dAI = true;
                    sModeStageInfo modeStageInfo;
                    TableManager.Get().m_sModeStageInfoTable.GetData(DataManager.Instance.m_PVPEnemyInfo.m_Stage, out modeStageInfo);

                    m_GameWorldData = new GameWorldData(DataManager.Instance.m_AiBattle_DeckData, DataManager.Instance.m_RecvUserData.m_nGrade, GlobalUserData.Get().aiCode,
                                            2, 0, (int)modeStageInfo.blueStructure);
                }
                else
                {
                    // A guide match against AI: the opponent gets a random nickname and the deck
                    // listed for aiCode.
                    if (!TutorialManager.Get().isPlay() && InGameGuide.Get().Use())
                    {
                        GlobalUserData.Get().dAI = true;
                        Dictionary<long, LanguageString> list = LocalizationManager.Instance.GetTextList(LanguageDefine.Type.nickInfo);
                        int count = list.Count;
                        Dictionary<long, LanguageString>.KeyCollection keys = list.Keys;
                        // Picks a random position in the nickname list; e.g. with 10 names and
                        // Random.value 0.35, randI is 3, and the loop stops at the fourth entry (i
                        // = 3).
                        int randI = (int)(count * UnityEngine.Random.value);
                        int i = 0;
                        string userName = string.Empty;

                        foreach(KeyValuePair<long,LanguageString> pair in list)
                        {
                            if(i++ >= randI)
                            {
                                userName = pair.Value.name;
                                break;
                            }
                        }
                        DataManager.Instance.m_PVPEnemyInfo.SetDummyAiData(userName, 0, 1);

                        aiDeckInfo decks;
                        TableManager.Get().m_AiDeckInfoTable.GetData(GlobalUserData.Get().aiCode, out decks);
                        DataManager.Instance.m_PVP_Enemy_DeckData.SetEnemyData(decks);


                        m_GameWorldData = new GameWorldData(DataManager.Instance.m_PVP_DeckData, DataManager.Instance.m_RecvUserData.m_nGrade, GlobalUserData.Get().aiCode,
                                                2, 0, GlobalUserData.Get().lPVPGameID);
                    }
                    else if(TutorialManager.Get().isPlay())
                    {
                        // Each tutorial deck setting is a comma-separated list of codes; blank
                        // entries are skipped, so "101, 102,," gives {101, 102}. A non-numeric
                        // entry makes long.Parse throw.
                        string[] temp = TutorialManager.Get().MyHero.Split(',');
                        List<long> heroStr = new List<long>();
                        for(int i = 0;i < temp.Length;++i)
                        {
                            if(temp[i].Trim().Length <= 0)
                            {
                                continue;
                            }
                            heroStr.Add(long.Parse(temp[i].Trim()));
                        }
                        long[] myhero = heroStr.ToArray();
                        heroStr.Clear();

                        temp = TutorialManager.Get().MyUnit.Split(',');
                        heroStr = new List<long>();
                        for (int i = 0; i < temp.Length; ++i)
                        {
                            if (temp[i].Trim().Length <= 0)
                            {
                                continue;
                            }
                            heroStr.Add(long.Parse(temp[i].Trim()));
                        }
                        long[] myUnit = heroStr.ToArray();
                        heroStr.Clear();

                        // Tower codes are single values rather than lists, so they are parsed
                        // directly after trimming.
                        long myTower = long.Parse(TutorialManager.Get().MyTowerCode.Trim());

                        long enemyTower = long.Parse(TutorialManager.Get().EnemyTowerCode.Trim());

                        temp = TutorialManager.Get().EnemyHero.Split(',');
                        heroStr = new List<long>();
                        for (int i = 0; i < temp.Length; ++i)
                        {
                            if (temp[i].Trim().Length <= 0)
                            {
                                continue;
                            }
                            heroStr.Add(long.Parse(temp[i].Trim()));
                        }
                        long[] enemyhero = heroStr.ToArray();
                        heroStr.Clear();

                        temp = TutorialManager.Get().EnemyUnit.Split(',');
                        heroStr = new List<long>();
                        for (int i = 0; i < temp.Length; ++i)
                        {
                            if (temp[i].Trim().Length <= 0)
                            {
                                continue;
                            }
                            heroStr.Add(long.Parse(temp[i].Trim()));
                        }
                        long[] enemyUnit = heroStr.ToArray();
                        heroStr.Clear();

                        // The tutorial stores text ids for both names; they are resolved through
                        // the Common name strings.
                        string myName = LocalizationManager.Instance.GetTextValue(long.Parse(TutorialManager.Get().UserName.Trim()), LanguageDefine.Type.Common, LanguageDefine.StringType.name);

                        string enemyName = LocalizationManager.Instance.GetTextValue(long.Parse(TutorialManager.Get().EnemyName.Trim()), LanguageDefine.Type.Common, LanguageDefine.StringType.name);

                        DataManager.Instance.m_PVPEnemyInfo.SetNameTuto(enemyName);

                        // use dummy stage
                        GlobalUserData.Get().PVPMapCode = 7049901;

                        // Only the enemy hero code -9990096 sets the in-game time to 90 * 1000 =
                        // 90000.
                        if(enemyhero[0] <0 && enemyhero[0] == (-9990096))
                        {
                            GameWorld.Get().GetGameManager().SetInGameTime(90 * 1000);
                        }

                        // A negative first enemy hero code marks an AI opponent, and its absolute
                        // value becomes the AI code; e.g. -9990096 becomes 9990096. Otherwise both
                        // full decks are used.
                        if (enemyhero != null && enemyhero.Length > 0 && enemyhero[0] < 0) // ai battle
                        {
                            // ai battle
                            m_GameWorldData = new GameWorldData(myhero, myUnit, myName, myTower, Math.Abs(enemyhero[0]));
                        }
                        else
                        {
                            m_GameWorldData = new GameWorldData(myhero, myUnit, myName, myTower, enemyhero, enemyUnit, enemyName, enemyTower);
                        }
                    }
                    else // 맵에서 설정된 userplayertype은 우유부단한 타입의 컨텐츠에서만 적용이 되고 기본적으로는 eTestPlayerType로 설정이 되는 구조여서 지정 해준다.
                    {
                        // Plain single PVP with no tutorial, guide or AI battle: the side comes
                        // from eTestPlayerType and the opponent from lAICode.
                        m_GameWorldData = new GameWorldData(eTestPlayerType, lAICode);
                    }
                }
            }
        }

        // Only PVP loads its map here; PVE never calls LoadPvpMap in this class.
        if (m_eGameMode == ZALRANEXGameMode.GamePVP)
            LoadPvpMap((int)GlobalUserData.Get().PVPMapCode);

        m_GameWorld.SetGameWorldData(m_GameWorldData);
    }

    private void OnDestroy()
    {
        // Torn down first so no world event reaches this object while it is being destroyed.
        GameWorldEventManager.Get().Destory();

        if(m_eMultiType == ZALRANEXNetworkGamePlayType.Multi)
            GameNetworkManager.Get().Disconnect();

        // Undoes the SetResolution calls made in Awake.
        Screen.SetResolution(m_nInitWidth, m_nInitHeight, true);

        m_Instance = null;

        // Resets the global time scale in case the game changed it, so the next scene runs at
        // normal speed.
        Time.timeScale = 1.0f;
    }

    private void Start()
    {
        // LateUpdate hands this value to the world before refreshing it, so the first playing
        // frame gets zero.
        m_nWorldDeltaMilliSecTime = 0;

        if (TutorialManager.Get() != null && TutorialManager.Get().isPlay())
        {
            m_fVSFadeInTime = 0.0f;
        }
    }

    /// <summary>
    /// Starts PVP from data that is already built, as in replay, and takes the side from the stored
    /// m_eUserPlayerType rather than a parameter. Camera setup matches StartPVPGameWorld.
    /// </summary>
    public void StartPVPGameWorldByData()
    {
        ZALRANEXPlayerType eUserType = m_GameWorldData.m_eUserPlayerType;

        if (eUserType == ZALRANEXPlayerType.Player1)    // player1
        {
            // A non-empty camera array is expected to hold two entries, because index 1 is read
            // whenever the length is greater than zero.
            if (MainCamera.Length > 0)
            {
                if(MainCamera[0] != null)
                    MainCamera[0].SetActive(true);

                if (MainCamera[1] != null)
                    MainCamera[1].SetActive(false);

                if (map != null)
                    map.transform.eulerAngles = new Vector3(0, 180, 0);

                GameObject UserCamera = MainCamera[0];
                UserCamera.GetComponent<Camera>().fieldOfView = fov;
                tutoCamera.GetComponent<Camera>().fieldOfView = fov;

                // Adds a child effect camera under the chosen player camera.
                SetEffectCamera(UserCamera);
            }
        }
        else if (eUserType == ZALRANEXPlayerType.Player2)     // player2
        {
            if (MainCamera.Length > 0)
            {
                if (MainCamera[0] != null)
                    MainCamera[0].SetActive(false);

                if (MainCamera[1] != null)
                    MainCamera[1].SetActive(true);

                if (map != null)
                    map.transform.eulerAngles = new Vector3(0, 0, 0);

                GameObject UserCamera = MainCamera[1];
                UserCamera.GetComponent<Camera>().fieldOfView = fov;

                SetEffectCamera(UserCamera);
            }
        }

        ChangeState(SYSTEM_STATE.GAME_PLAYING);

        m_GameWorld.StartWorld(m_GameWorldData, m_eMultiType, m_eGameMode);
    }

    /// <summary>
    /// 싱글의 경우 eUserType에 지정한 Player1 or player2근거로(게임자체에서 규칙이 있음) 카메라 각도 처리.
    /// 멀티의 경우 Player1(방장)으로 하기원하면 입장시 Player1으로 들어가고 EnemyInfo누락되면 PVPInfo기준으로 자동으로 처리.
    /// 유저 타입을 Random형으로 보낼 경우 eUserType을 지정할 경우 
    /// </summary>
    public void StartPVPGameWorld(ZALRANEXPlayerType eUserType, int nRandomSeed, int nTravelTime)
    {
        if (eUserType == ZALRANEXPlayerType.Player1)    // player1
        {
            if (MainCamera.Length > 0)
            {
                if (MainCamera[0] != null)
                    MainCamera[0].SetActive(true);

                if (MainCamera[1] != null)
                    MainCamera[1].SetActive(false);

                if (map != null)
                    map.transform.eulerAngles = new Vector3(0, 180, 0);

                GameObject UserCamera = MainCamera[0];
                UserCamera.GetComponent<Camera>().fieldOfView = fov;
                // The tutorial camera's field of view is only set on the Player1 side.
                tutoCamera.GetComponent<Camera>().fieldOfView = fov;

                SetEffectCamera(UserCamera);
            }
        }
        else if (eUserType == ZALRANEXPlayerType.Player2)     // player2
        {
            if (MainCamera.Length > 0)
            {
                if (MainCamera[0] != null)
                    MainCamera[0].SetActive(false);

                if (MainCamera[1] != null)
                    MainCamera[1].SetActive(true);

                if (map != null)
                    map.transform.eulerAngles = new Vector3(0, 0, 0);

                GameObject UserCamera = MainCamera[1];
                UserCamera.GetComponent<Camera>().fieldOfView = fov;

                SetEffectCamera(UserCamera);
            }
        }

        ChangeState(SYSTEM_STATE.GAME_PLAYING);
        // For a human opponent, the data from Awake is replaced so the server's nRandomSeed and
        // the side assigned on room entry are used.
        if (m_GameWorld._singleTestMode == false && m_eMultiType == ZALRANEXNetworkGamePlayType.Multi && GlobalUserData.Get().dAI == false)
        {
            m_GameWorldData = new GameWorldData
                (
                DataManager.Instance.m_PVP_DeckData
                , DataManager.Instance.m_RecvUserData.m_nGrade
                , DataManager.Instance.m_PVP_Enemy_DeckData
                , DataManager.Instance.m_PVPEnemyInfo.m_Grade
                , 2
                , nRandomSeed // receive seed value from server.
                , eUserType  // 멀티의 경우는 PVP에서 방 입장시 지정 되도록 한다. 즉 Player1이 되었으면 방장이 되는 구조
                , GlobalUserData.Get().lPVPGameID
                );
        }
        else if(m_eMultiType == ZALRANEXNetworkGamePlayType.Multi && GlobalUserData.Get().dAI == true)
        {
            // Against AI in multi play, the user's grade is passed in the seed position and the
            // opponent-out notification is posted, as in Awake.
            int nSeed = DataManager.Instance.m_RecvUserData.m_nGrade;
            m_GameWorldData = new GameWorldData(
                DataManager.Instance.m_PVP_DeckData
                , nSeed // receive seed value from server.
                , GlobalUserData.Get().aiCode
                , 2
                , 0
                , GlobalUserData.Get().lPVPGameID
                );

            GameWorldEventManager.Get().PostNotification(Handler.WORLD_EVENT_TYPE.GAME_PVP_NETWORK_OTHER_OUT, null);
        }

        // Set after any rebuild so the travel time is not lost; in single play it goes onto the
        // data built in Awake.
        m_GameWorldData.m_TravelTime = nTravelTime;

        // 중간에 입장한 client는 서버에서 game world시작 시간을 알아서 보내중시다.
        m_GameWorld.StartWorld(m_GameWorldData, m_eMultiType, m_eGameMode);
    }

    /// <summary>
    /// eUserType is not read; PVE uses whatever object is tagged MainCamera, applies the adjusted
    /// field of view and adds an effect camera to it.
    /// </summary>
    public void StartPVEGameWorld(ZALRANEXPlayerType eUserType)
    {
        GameObject MainCameraObj = GameObject.FindGameObjectWithTag("MainCamera");

        if (MainCameraObj!=null)
        {
            // 쉐이더 카메라는 Validate가 한 프레임 더 걸린다.
            MainCameraObj.GetComponent<Camera>().fieldOfView = fov;
            SetEffectCamera(MainCameraObj);
        }

        ChangeState(SYSTEM_STATE.GAME_PLAYING);
        m_GameWorld.StartWorld(m_GameWorldData, m_eMultiType, m_eGameMode);
    }

    /// <summary>
    /// Restarts the world with the same data and mode without reloading prefabs or touching
    /// cameras.
    /// </summary>
    public void ReStartPVEGameWorld()
    {
        ChangeState(SYSTEM_STATE.GAME_PLAYING);
        m_GameWorld.StartWorld(m_GameWorldData, m_eMultiType, m_eGameMode);
    }

    /// <summary>
    /// Each call creates another child camera that renders only the EffectCamera layer on top of
    /// the main view. Depth-only clearing keeps the scene image underneath, and a copied projection
    /// plus an identity local transform keep it aligned with the parent.
    /// </summary>
    private void SetEffectCamera(GameObject objMainCamera)
    {
        if (objMainCamera == null)
            return;

        Camera mainCamera = objMainCamera.GetComponent(typeof(Camera)) as Camera;

        if (mainCamera == null)
            return;

        GameObject newCamera = new GameObject("EffectCamera");
        Camera effectCamera = newCamera.AddComponent(typeof(Camera)) as Camera;

        // camera option
        effectCamera.clearFlags = CameraClearFlags.Depth;
        // Bit shift turns the layer index into a mask; e.g. layer 9 gives 1 << 9 = 512.
        effectCamera.cullingMask = 1 << LayerMask.NameToLayer("EffectCamera");
        effectCamera.projectionMatrix = mainCamera.projectionMatrix;
        effectCamera.orthographic = false;
        effectCamera.fieldOfView = mainCamera.fieldOfView;
        effectCamera.nearClipPlane = 0.3f;
        effectCamera.farClipPlane = 200.0f;
        effectCamera.depth = 0f;
        effectCamera.renderingPath = RenderingPath.UsePlayerSettings;
        effectCamera.useOcclusionCulling = false;
        effectCamera.allowHDR = false;
        effectCamera.allowMSAA = false;
        effectCamera.rect = new Rect(0f, 0f, 1f, 1f);

        // camera
        newCamera.transform.SetParent(objMainCamera.transform);
        newCamera.transform.localPosition = Vector3.zero;
        newCamera.transform.localScale = Vector3.one;
        newCamera.transform.localRotation = Quaternion.identity;
    }

    public void Update()
    {
        // Only LOADING and GAME_START_READY do work here; the per-frame world step lives in
        // LateUpdate.
        switch (m_eSystemState)
        {
            case SYSTEM_STATE.LOADING:
                {
                    if(m_eGameMode == ZALRANEXGameMode.GamePVE)
                    {
                        // LoadUnitPrefabsIterPVE requests at most one prefab per call and returns
                        // GAMEWORLD_LOAD_FINISH only after every requested prefab's callback has
                        // run.
                        if (LoadUnitPrefabsIterPVE() == GAMEWORLD_LOAD_FINISH)
                        {
                            // The flag keeps the map object factory from being built again on
                            // later frames.
                            if (m_LoadMapObjectPrefabsState == false)
                            {

                                LoadMapObjectPrefabs(
                                        delegate
                                        {
                                            ChangeState(SYSTEM_STATE.GAME_START_READY);
                                        }
                                        );
                            }
                        }
                    }
                    else if(m_eGameMode == ZALRANEXGameMode.GamePVP)
                    {
                        // PVP loading holds off until m_fVSFadeInTime seconds after entering
                        // LOADING; e.g. entering at 3.0 s with a 2 s fade starts loading on the
                        // first frame at or after 5.0 s.
                        if (m_fStateStartTime + m_fVSFadeInTime > Time.time)
                        {
                            return;
                        }

                        if (LoadUnitPrefabsIterPVP() == GAMEWORLD_LOAD_FINISH)
                        {
                            if (m_LoadMapObjectPrefabsState == false)
                            {

                                LoadMapObjectPrefabs(
                                        delegate
                                        {
                                            SoundManager.Get().LoadBGM(SSGBGMType.TimeLimit,true,true);
                                        ChangeState(SYSTEM_STATE.GAME_START_READY);
                                        }
                                        );
                            }
                        }
                    }

                }
                break;
            case SYSTEM_STATE.GAME_START_READY:
                {
                    // Single play starts the world in the same frame; multi play tells the server
                    // it is ready and waits in GAME_WAIT_PLAYING for StartPVPGameWorld to be
                    // called.
                    if (m_eMultiType == ZALRANEXNetworkGamePlayType.Single)
                    {
                        if (m_eGameMode == ZALRANEXGameMode.GamePVE)
                        {
                            StartPVEGameWorld(ZALRANEXPlayerType.Player1);
                        }
                        else if (m_eGameMode == ZALRANEXGameMode.GamePVP)
                        {
                            if (ReplayMode)
                            {
                                StartPVPGameWorldByData();
                            }
                            else
                            {
                                if (m_GameWorld._singleTestMode == true)
                                {
                                    // In single test mode the PVP data is rebuilt with the test
                                    // side and AI code right before the start.
                                    m_GameWorldData = new GameWorldData(eTestPlayerType, lAICode);
                                }

                                // Single PVP uses seed 1 and travel time 0; the seed is only read
                                // for multi play inside StartPVPGameWorld.
                                StartPVPGameWorld(eTestPlayerType, 1, 0);
                            }
                        }

                        // The Start methods already set GAME_PLAYING; this call sets it again and
                        // restarts the state timer.
                        ChangeState(SYSTEM_STATE.GAME_PLAYING);

                        return;
                    }
                    else if (m_eMultiType == ZALRANEXNetworkGamePlayType.Multi)
                    {
                        GameNetworkManager.Get().SendReady();
                        ChangeState(SYSTEM_STATE.GAME_WAIT_PLAYING);

                        return;
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Last frame's delta time in the integer form that was passed to the world.
    /// </summary>
    public int nDeltaTime
    {
        get { return m_nWorldDeltaMilliSecTime; }
    }

    public void LateUpdate()
    {
        if (m_eSystemState != SYSTEM_STATE.GAME_PLAYING)
            return;

        // The world is stepped with the value stored on the previous frame, and only then is it
        // refreshed. The world therefore always receives a delta one frame old.
        m_GameWorld.Update(m_nWorldDeltaMilliSecTime);
        m_nWorldDeltaMilliSecTime = GetDeltaTime();
    }

    #region UTIL
    private int GetDeltaTime()
    {
        // Converts Unity's float frame delta with GameWorldUtil.GetInt; the world only receives
        // this integer form.
        return GameWorldUtil.GetInt(UnityEngine.Time.deltaTime);
    }
    private int GetUnityTime()
    {
        return GameWorldUtil.GetInt(UnityEngine.Time.time);
    }
    #endregion

    /// <summary>
    /// Prefers the entity model's "_lod" variant and falls back to the plain name when that variant
    /// is not an enum entry (index -1). It then takes a pooled object and binds it to the entity.
    /// </summary>
    public void CreateHero(Entity entity, Entity baseEntity)
    {
        int nUnitModelCode = UnityUtil.GetEnumTypeIndexByString<UNIT_MODEL_TYPE>(entity.strModelCode + "_lod");

        if (nUnitModelCode == -1)
            nUnitModelCode = UnityUtil.GetEnumTypeIndexByString<UNIT_MODEL_TYPE>(entity.strModelCode);

        GameObject instantiateObj = CreateUnitGameObject(nUnitModelCode);
        UnitController unit = instantiateObj.GetComponent(typeof(UnitController)) as UnitController;
        unit.InitUnitControllWithUnitData(entity);

        if (baseEntity != null)
        {
            // A unit spawned from a base entity inherits that entity's facing and look position.
            unit.transform.rotation = baseEntity.objEntityController.transform.rotation;
            entity.LookPosition = baseEntity.LookPosition;
        }
    }

    public void CreateUnit(Entity entity, Entity baseEntity)
    {
        int nUnitModelCode = UnityUtil.GetEnumTypeIndexByString<UNIT_MODEL_TYPE>(entity.strModelCode + "_lod");

        if (nUnitModelCode == -1)
            nUnitModelCode = UnityUtil.GetEnumTypeIndexByString<UNIT_MODEL_TYPE>(entity.strModelCode);

        GameObject instantiateObj = CreateUnitGameObject(nUnitModelCode);
        UnitController unit = instantiateObj.GetComponent(typeof(UnitController)) as UnitController;
        unit.InitUnitControllWithUnitData(entity);

        if (baseEntity != null)
        {
            unit.transform.rotation = baseEntity.objEntityController.transform.rotation;
            entity.LookPosition = baseEntity.LookPosition;
        }
        
        // During tutorial step 7, an enemy-side object of type UNIT is renamed "my_target",
        // replacing the indexed name given by CreateUnitGameObject.
        if (TutorialManager.Get() != null && TutorialManager.Get().isPlay() && TutorialManager.Get().GetNowTutoIndex() == 7
            && unit != null && unit.ettEntity.ePlayerType != GameWorld.Get().eUserPlayerType && unit.ettEntity.eEntityType == ENTITY_TYPE.UNIT)
        {
            instantiateObj.name = "my_target";
        }
    }

    public void CreateTower(Entity entity)
    {
        // Towers have no "_lod" fallback; the model code is looked up directly in the map object
        // enum.
        GameObject instantiateObj = CreateMapObjectGameObject(UnityUtil.GetEnumTypeIndexByString<MAPOBJECT_MODEL_TYPE>(entity.strModelCode));
        UnitController unit = instantiateObj.GetComponent(typeof(UnitController)) as UnitController;
        unit.InitUnitControllWithUnitData(entity);
    }

    /// <summary>
    /// Returns the object to the unit factory pool under the model code it was created with, so the
    /// code must match the one used in CreateUnitGameObject.
    /// </summary>
    public void RemoveUnitGameObject(int nUnitModelCode, GameObject objUnit)
    {
        m_UnitFactory.ReturnToPoolGameObject(nUnitModelCode, objUnit);
    }

    public GameObject CreateUnitGameObject(int nUnitModelCode)
    {
        GameObject ret = m_UnitFactory.CreateResource(nUnitModelCode);

        if(ret != null)
        {
            // Appends a running counter so spawned objects of the same model get distinct names,
            // e.g. the next two get suffixes 0 and 1.
            ret.name = ret.name + m_nameIndex;
            m_nameIndex++;
        }

        return ret;
    }

    public void RemoveMapObjectGameObject(int nUnitModelCode, GameObject objUnit)
    {
        m_MapObjectFactory.ReturnToPoolGameObject(nUnitModelCode, objUnit);
    }

    public GameObject CreateMapObjectGameObject(int nModelResourceCode)
    {
        GameObject ret = m_MapObjectFactory.CreateResource(nModelResourceCode);

        if(ret != null)
        {
            ret.name = ret.name + m_towerNameIndex;
            m_towerNameIndex++;
        }

        return ret;
    }

    #region ResourceManage
    /// <summary>
    /// When true, the loading tables prefer "_lod" model variants, matching the lookup that
    /// CreateHero and CreateUnit use at spawn time.
    /// </summary>
    bool m_bUseLOD = true;
    /// <summary>
    /// Counts how many instances of each unit model the two decks need, which later sets the pool
    /// size per model. For example, decks listing models A, A and B give {A: 2, B: 1}.
    /// </summary>
    private void MakePVPUnitModelLodingData()
    {
        dicLoadingTable.Clear();

        for (int nPlayer=0;nPlayer<2;++nPlayer)
        {
            // PVP data is expected to hold two deck entries, one per side.
            DeckSaveData deckData = m_GameWorldData.m_listDeckData[nPlayer];

            for (int nUnit = 0; nUnit < deckData.m_listData.Count; ++nUnit)
            {
                string strModelName = GameWorldUtil.GetStringModelName(deckData.m_listData[nUnit].m_lCode);

                int nUnitModelCode;

                if (m_bUseLOD)
                {
                    nUnitModelCode = UnityUtil.GetEnumTypeIndexByString<UNIT_MODEL_TYPE>(strModelName + "_lod");
                    if (nUnitModelCode == -1)
                        nUnitModelCode = UnityUtil.GetEnumTypeIndexByString<UNIT_MODEL_TYPE>(strModelName);
                }
                else
                {
                    nUnitModelCode = UnityUtil.GetEnumTypeIndexByString<UNIT_MODEL_TYPE>(strModelName);
                }


                int nTemp = 0;

                // Removing and re-adding with nTemp + 1 increments the count; a new model starts
                // at 0 + 1.
                if (dicLoadingTable.ContainsKey(nUnitModelCode))
                {
                    dicLoadingTable.TryGetValue(nUnitModelCode, out nTemp);
                    dicLoadingTable.Remove(nUnitModelCode);
                }
                dicLoadingTable.Add(nUnitModelCode, nTemp + 1);
            }
        }
    }
    /// <summary>
    /// Counts models for PVE from the player's deck plus every monster in the first preset of each
    /// step of the current stage.
    /// </summary>
    private void MakePVEUnitModelLodingData()
    {
        dicLoadingTable.Clear();

        string strModelName;
        int nTemp;
        int nUnitModelCode;

        DeckSaveData deckData = m_GameWorldData.m_listDeckData[0];
        for (int nUnit = 0; nUnit < deckData.m_listData.Count; ++nUnit)
        {
            strModelName = GameWorldUtil.GetStringModelName(deckData.m_listData[nUnit].m_lCode);

            if (m_bUseLOD)
            {
                nUnitModelCode = UnityUtil.GetEnumTypeIndexByString<UNIT_MODEL_TYPE>(strModelName + "_lod");
                if (nUnitModelCode == -1)
                    nUnitModelCode = UnityUtil.GetEnumTypeIndexByString<UNIT_MODEL_TYPE>(strModelName);
            }
            else
            {
                nUnitModelCode = UnityUtil.GetEnumTypeIndexByString<UNIT_MODEL_TYPE>(strModelName);
            }
            
            nTemp = 0;

            if (dicLoadingTable.ContainsKey(nUnitModelCode))
            {
                dicLoadingTable.TryGetValue(nUnitModelCode, out nTemp);
                dicLoadingTable.Remove(nUnitModelCode);
            }
            dicLoadingTable.Add(nUnitModelCode, nTemp + 1);
        }

        stageInfo stageinfo;
        long lStageCode;
        // Must pick the same stage code as Awake did, so the pools cover the monsters that stage
        // will spawn.
        if (m_GameWorld._singleTestMode)
        {
            lStageCode = _singleTestPVEStage;
        }
        else
        {
            lStageCode = DataManager.Instance.m_RecvStageData.m_Stage_Info?.m_nCode ?? DataManager.Instance.m_RecvStageData.m_Special_Stage_Info.m_nCode;
        }

        if (TableManager.Get().m_StageInfoTable.GetData(lStageCode, out stageinfo))
        {
            foreach(long lStepCode in stageinfo.step)
            {
                stepInfo stepData;
                if(TableManager.Get().m_StepnfoTable.GetData(lStepCode,out stepData))
                {
                    // Only the first preset of each step is scanned for monster models.
                    long id = stepData.monsterPreset[0];

                    monsterPresetInfo monsterPreset;

                    if(TableManager.Get().m_MonsterPresetInfoTable.GetData(id, out monsterPreset))
                    {
                        foreach(longint unit in monsterPreset.monster)
                        {
                            strModelName = GameWorldUtil.GetStringModelName(unit.lValue);

                            if (m_bUseLOD)
                            {
                                nUnitModelCode = UnityUtil.GetEnumTypeIndexByString<UNIT_MODEL_TYPE>(strModelName + "_lod");
                                if (nUnitModelCode == -1)
                                    nUnitModelCode = UnityUtil.GetEnumTypeIndexByString<UNIT_MODEL_TYPE>(strModelName);
                            }
                            else
                            {
                                nUnitModelCode = UnityUtil.GetEnumTypeIndexByString<UNIT_MODEL_TYPE>(strModelName);
                            }

                            nTemp = 0;

                            if (dicLoadingTable.ContainsKey(nUnitModelCode))
                            {
                                dicLoadingTable.TryGetValue(nUnitModelCode, out nTemp);
                                dicLoadingTable.Remove(nUnitModelCode);
                            }
                            dicLoadingTable.Add(nUnitModelCode, nTemp + 1);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Per model code, the number of instances to create in the pool; filled by
    /// MakePVP/PVEUnitModelLodingData and cleared when all unit prefabs have loaded.
    /// </summary>
    Dictionary<int, int> dicLoadingTable = new Dictionary<int, int>();

    /// <summary>
    /// Sentinel stored in m_nUnitLoadNum once every prefab callback has arrived; real counters are
    /// never negative.
    /// </summary>
    protected const int GAMEWORLD_LOAD_FINISH = -1;

    InGameResourceFactory m_UnitFactory;
    InGameResourceFactory m_MapObjectFactory;

    /// <summary>
    /// Zero means loading has not started, a positive value is the index of the next key to
    /// request, and GAMEWORLD_LOAD_FINISH means all prefabs arrived. m_nUnitAssetLoadNum counts
    /// arrived callbacks.
    /// </summary>
    int m_nUnitLoadNum = 0;
    int m_nUnitAssetLoadNum = 0;
    int m_nMapObjectAssetLoadNum = 0;
    List<int> unitLoadKeys;
    bool m_LoadMapObjectPrefabsState = false;

    /// <summary>
    /// Called once per frame in LOADING: the first call builds the factory and the key list, and
    /// each call requests the next key's prefab. With three keys, three frames request them, the
    /// counter then holds 3 until the third callback sets it to -1.
    /// </summary>
    private int LoadUnitPrefabsIterPVP()
    {
        if(m_nUnitLoadNum==0)
        {
            m_UnitFactory = new InGameResourceFactory(this.gameObject, GameUnitEnum.Get());
            MakePVPUnitModelLodingData();
            unitLoadKeys = new List<int>(dicLoadingTable.Keys);
        }

        string strLoad;
        // TryGetValue supplies the resource path for the model code; the guards stop requests once
        // every key has been issued or loading has finished.
        if(m_nUnitLoadNum<unitLoadKeys.Count && m_nUnitLoadNum >=0 && GameUnitEnum.Get().m_ResourceInfo.TryGetValue(unitLoadKeys[m_nUnitLoadNum],out strLoad))
        {
            m_UnitFactory.AddResourcePrefab(unitLoadKeys[m_nUnitLoadNum], strLoad, delegate (int unitID) {
                m_nUnitAssetLoadNum++;
                int nCreateCount;
                // Once a prefab arrives, the pool is filled with as many instances as the decks
                // need.
                if (dicLoadingTable.TryGetValue(unitID, out nCreateCount))
                {
                    m_UnitFactory.CreateResourceToPool(unitID, nCreateCount);
                }
                if (m_nUnitAssetLoadNum >= unitLoadKeys.Count)
                {
                    m_nUnitLoadNum = GAMEWORLD_LOAD_FINISH;
                    dicLoadingTable.Clear();

                }
            });

            // A callback that runs inside AddResourcePrefab may already have set the finish
            // marker, so the increment is skipped to keep -1.
            if (m_nUnitLoadNum != GAMEWORLD_LOAD_FINISH)
            {
                m_nUnitLoadNum++;
            }
        }

        return m_nUnitLoadNum;
    }
    /// <summary>
    /// Same one-request-per-frame loading as the PVP version, but sized from
    /// MakePVEUnitModelLodingData.
    /// </summary>
    private int LoadUnitPrefabsIterPVE()
    {
        if (m_nUnitLoadNum == 0)
        {
            m_UnitFactory = new InGameResourceFactory(this.gameObject, GameUnitEnum.Get());
            MakePVEUnitModelLodingData();
            unitLoadKeys = new List<int>(dicLoadingTable.Keys);
        }

        string strLoad;
        if (m_nUnitLoadNum < unitLoadKeys.Count && m_nUnitLoadNum >= 0 && GameUnitEnum.Get().m_ResourceInfo.TryGetValue(unitLoadKeys[m_nUnitLoadNum], out strLoad))
        {
            m_UnitFactory.AddResourcePrefab(unitLoadKeys[m_nUnitLoadNum], strLoad, delegate (int unitID) {
                m_nUnitAssetLoadNum++;
                int nCreateCount;
                if (dicLoadingTable.TryGetValue(unitID, out nCreateCount))
                {
                    m_UnitFactory.CreateResourceToPool(unitID, nCreateCount);
                }
                if (m_nUnitAssetLoadNum >= unitLoadKeys.Count)
                {
                    m_nUnitLoadNum = GAMEWORLD_LOAD_FINISH;
                    dicLoadingTable.Clear();

                }
            });

            if (m_nUnitLoadNum != GAMEWORLD_LOAD_FINISH)
            {
                m_nUnitLoadNum++;
            }
        }

        return m_nUnitLoadNum;
    }

    /// <summary>
    /// Creates the map object factory and calls the callback right away, so the caller's state
    /// change happens in the same Update.
    /// </summary>
    private void LoadMapObjectPrefabs(UnityAction callback)
    {
        m_LoadMapObjectPrefabsState = true;
        m_MapObjectFactory = new InGameResourceFactory(this.gameObject, GameMapObjectEnum.Get());

        callback();
    }

    /// <summary>
    /// The map is found through the map resource table and loaded from an asset bundle or from
    /// Resources under GameString.pveMapPath. It is then placed at the origin under map, and the
    /// lightmap for its code name is applied.
    /// </summary>
    public void LoadPvpMap(int nMapCode = 7049903)
    {
        mapRscInfo mapinfo;
        TableManager.Get().m_MapResourceTable.GetData(nMapCode, out mapinfo);

        if(ResourceManager.Get().m_UseAssetBundle)
        {
            GameObject prefab = AssetBundleManager.LoadGameObjectSync("map/" ,mapinfo.mapCodeName);

            if(prefab!=null)
            {

                GameObject obj = Instantiate(prefab);

                Vector3 v = Vector3.zero;

                obj.transform.position = v;

                if (map != null)
                {
                    obj.transform.parent = map.transform;
                }

                PrefabLightMapInfo light = obj.GetComponent<PrefabLightMapInfo>();
                // Maps without a PrefabLightMapInfo get one added so the lightmap is always
                // applied.
                if (light == null)
                {
                    light = obj.AddComponent<PrefabLightMapInfo>();
                }

                if (light != null)
                {
                    light.ApplyLightMap(mapinfo.mapCodeName);
                }
            }
        }
        else
        {
            string strPath = GameString.pveMapPath + mapinfo.mapCodeName;

            GameObject prefab = Resources.Load(strPath) as GameObject;
            prefab = Instantiate(prefab);

            Vector3 v = Vector3.zero;

            prefab.transform.position = v;

            if(map!=null)
            {
                prefab.transform.parent = map.transform;
            }

            PrefabLightMapInfo light = prefab.GetComponent<PrefabLightMapInfo>();
            if (light == null)
            {
                light = prefab.AddComponent<PrefabLightMapInfo>();
            }

            if (light != null)
            {
                light.ApplyLightMap(mapinfo.mapCodeName);
            }
        }
    }
    #endregion

    #region LISTENER
    /// <summary>
    /// Every registered event is handled by WorldEventListener; GAME_STATE_CHANGE has a case there
    /// but is not registered here.
    /// </summary>
    private void AddGameWorldEventsListeners()
    {
        // GameWorld에서 발생하는 EventState리스너 설정
        GameWorldEventManager.Get().AddListener(Handler.WORLD_EVENT_TYPE.HERO_CREATE, WorldEventListener);
        GameWorldEventManager.Get().AddListener(Handler.WORLD_EVENT_TYPE.UNIT_CREATE, WorldEventListener);
        GameWorldEventManager.Get().AddListener(Handler.WORLD_EVENT_TYPE.MAP_OBJECT_CREATE, WorldEventListener);
        GameWorldEventManager.Get().AddListener(Handler.WORLD_EVENT_TYPE.SYSTEM_EFFECT_HERO_MOVE, WorldEventListener);
        GameWorldEventManager.Get().AddListener(Handler.WORLD_EVENT_TYPE.SYSTEM_EFFECT_HERO_CANT_MOVE_POINT, WorldEventListener);
        GameWorldEventManager.Get().AddListener(Handler.WORLD_EVENT_TYPE.SYSTEM_EFFECT_HERO_ATTACK, WorldEventListener);
        GameWorldEventManager.Get().AddListener(Handler.WORLD_EVENT_TYPE.GAME_PVP_OVER, WorldEventListener);
    }

    /// <summary>
    /// Casts param1 and param2 to the type each event carries, so senders must pass those types:
    /// entities for creation events, a Vector3 and bool for hero moves.
    /// </summary>
    public void WorldEventListener(Handler.WORLD_EVENT_TYPE eEventType, object param1, object param2)
    {
        switch (eEventType)
        {
            case Handler.WORLD_EVENT_TYPE.GAME_PVP_OVER:
                // Replaying a match ends with this event too; the check keeps a replay from saving
                // another copy of itself.
                if (GameWorld.Get().m_bReplay == false)
                {
                    SaveReplayData();
                }
                break;


            case Handler.WORLD_EVENT_TYPE.HERO_CREATE:
                Entity objHero = (Entity)param1;
                Entity objHeroBase = (Entity)param2;
                CreateHero(objHero, objHeroBase);
                break;

            case Handler.WORLD_EVENT_TYPE.UNIT_CREATE:
                Entity objUnit = (Entity)param1;
                Entity objUnitBase = (Entity)param2;
                CreateUnit(objUnit, objUnitBase);
                break;

            case Handler.WORLD_EVENT_TYPE.MAP_OBJECT_CREATE:
                Entity objTower = (Entity)param1;
                CreateTower(objTower);
                break;

            case Handler.WORLD_EVENT_TYPE.SYSTEM_EFFECT_HERO_ATTACK:
                Entity userObj = (Entity)param1;

                if (userObj != null)
                {
                    userObj.objEntityController.PlayClickedEffect();
                }

                break;

            case Handler.WORLD_EVENT_TYPE.SYSTEM_EFFECT_HERO_MOVE:
                Vector3 vPosition = (Vector3)param1;
                bool bWalkable = (bool)param2;

                // A walkable target shows the click effect, a blocked one shows the red pointer.
                if(bWalkable )
                {
                    GameEffectSystem.Get().Play(EFFECT_TYPE.Effect_Common_System_Click, vPosition);
                }
                else
                {
                    GameEffectSystem.Get().Play(EFFECT_TYPE.Effect_System_Pointer_Red, vPosition);
                }

                break;

            case Handler.WORLD_EVENT_TYPE.SYSTEM_EFFECT_HERO_CANT_MOVE_POINT:
                Vector3 vPositionError = (Vector3)param1;
                GameEffectSystem.Get().Play(EFFECT_TYPE.Effect_System_Pointer_redX, vPositionError);

                break;

            case Handler.WORLD_EVENT_TYPE.GAME_STATE_CHANGE:
                break;

            default:
                break;
        }
    }
    #endregion

    /// <summary>
    /// Loading states in order; GAME_WAIT_PLAYING is only entered in multi play after SendReady.
    /// </summary>
    private enum SYSTEM_STATE
    {
        LOADING,
        GAME_START_READY,
        GAME_WAIT_PLAYING,
        GAME_PLAYING,
    }

    #region PAUSE
    public void OnApplicationPause(bool pause)
    {
        // Going to the background during any PVP match, single or multi, drops the network
        // connection.
        if (pause && GameWorld.Get().m_eGameMode == ZALRANEXGameMode.GamePVP)
        {
            GameNetworkManager.Get().Disconnect();
        }
    }
    #endregion

    #region REPLAY
    /// <summary>
    /// Replay file read in Awake when replay mode runs without a GameSceneManager.
    /// </summary>
    public string SaveFileName;

    /// <summary>
    /// Writes the world data and then the world state into memory, compresses that buffer and
    /// writes it to the replay file. The name is returned: a timestamped test name in single test
    /// mode, otherwise user name, game id, data version and resource version.
    /// </summary>
    public string SaveReplayData()
    {
        byte[] zipData;

        string strFileName;
        if (GameWorld.Get()._singleTestMode)
        {
            strFileName = "SingleTest_" + DateTime.Now.ToString("yyyyMMddhhmmss") + "1.bytes";
        }
        else
        {
            strFileName = DataManager.Instance.m_RecvUserData.m_strUserName + "_" + m_GameWorld.m_WorldData.m_lPVPGameID.ToString() + "_" + m_GameWorld.m_WorldData.GetVersion() + "_" + DataManager.Instance.m_RecvMetaInfo.m_Resource_Version + ".bytes";
        }

        System.IO.MemoryStream workstream = new System.IO.MemoryStream();

        // Write order matters: LoadGame reads the GameWorldData first and the world state second.
        FileManager.Get().WriteReplayMemory(strFileName, workstream,
            delegate (System.IO.BinaryWriter bw)
            {
                m_GameWorldData.WriteBinary(bw);
                m_GameWorld.WriteBinary(bw);
            }
            );

        GWZip.Compress(workstream.GetBuffer(), out zipData);

        FileManager.Get().WriteReplayFile(strFileName,
        delegate (System.IO.BinaryWriter bw)
        {
            bw.Write(zipData);
        });
        return strFileName;
    }

    /// <summary>
    /// Reads the replay in the order SaveReplayData wrote it. m_GameWorldData is replaced from the
    /// stream before the world reads its own state, and the reader is closed inside the callback.
    /// </summary>
    public void LoadGame(string strFileName)
    {
        FileManager.Get().ReadReplayDecompress(strFileName,
            delegate (System.IO.BinaryReader br)
            {
                m_GameWorldData = new GameWorldData(br);

                m_GameWorld.ReadBinary(br);

                br.Close();
            }
            );
    }
    #endregion

    public void OnDrawGizmos()
    {
        // In edit mode this returns at once; in play mode it draws nothing either.
        if (!Application.isPlaying)
            return;
    }
    #endregion
};

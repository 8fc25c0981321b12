/*
 * Drives the PVE battle scene as a step state machine. STEPACTION holds the current phase, and
 * each PVEProcessDo call moves it on, usually by posting the world event for the new phase. During
 * play, Update counts time by game mode and runs a PVEGameUnit check about once a second. The
 * result in pveResultValue then picks the end path through StepResultAction and CallBackEnd. The
 * class also sets up the two cameras and result effects, loads cinema data, restarts the stage
 * after a delay and chains the ending cut scenes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Random = UnityEngine.Random;

public class PVEGame : MonoBehaviour
{

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Get returns null outside that span.
    /// </summary>
    static private PVEGame m_Instance;

    public Camera[] m_GameCams;

    private StepAction pveGameAction;
    /// <summary>
    /// The AI side, chosen in InitializeGame: Player2, or Player3 when the user is Player2.
    /// </summary>
    private SSGPlayerType m_eAIPlayerType;
    //for fade action
    public CallbackExtend.ActionEndDo actionDo;
    public EventDelegate _fadeDelegate;
    public CallbackExtend.FinishParam actionParam;

    //result condition
    public const float CHECKTIMERESULT = 1.0f;
    /// <summary>
    /// Seconds gathered since the last result check; reset after each check, by PlayInit and on
    /// restart.
    /// </summary>
    private float _checkTimeWinDefeate = 0.0f;

    //for stage start cheack
    public bool m_isDeployUnitHero = false;

    //for cinema,produce data
    public Dictionary<int, CinemaItem> m_allCinemaItems;
    public GameObject m_cinemaManager;
    public CinemaEvent m_cinemaEvent;
    public CinemaItem m_selectCinemaItem;


    //for ending result effect
    public GameObject _victoryEffect;
    public GameObject _depeatEffect;
    //error log onec
    private bool onceerror = false;
    public Dictionary<int, ProduceData> m_allProduceDataList;
    public Dictionary<int, ProduceData> m_selectProduceDataList;
    public ProduceEventDataManager m_produceManager;

    public int m_producePlayIndex = 0;

    /// <summary>
    /// The ending chain plays these prefabs in array order and stops once m_producePlayIndex
    /// reaches m_maxProduce.
    /// </summary>
    public string[] m_cutSceneProduceString = { "produce_1015", "produce_1014", "produce_1016" };
    public int m_maxProduce = 3;
    public GameObject m_cutProduceObject;
    public long m_endDialogKey = 90066;
    public PVESTEPENDSTATE pveResultValue = PVESTEPENDSTATE.STATE_NONE;

    public bool m_bEndDialog = false;

    static public PVEGame Get()
    {
        return m_Instance;
    }
    //---------------------------------property-----------------------------------
    public StepAction STEPACTION
    {
        get { return pveGameAction; }
        set { pveGameAction = value; }
    }
    public SSGPlayerType eAIPlayerType
    {
        get { return m_eAIPlayerType; }
        set { m_eAIPlayerType = value; }
    }
    public float CHECKRESULT {
        get { return _checkTimeWinDefeate; }
        set { _checkTimeWinDefeate = value; }

    }
    // Use this for initialization
    void Awake()
    {
        // The instance is published before InitializeGame runs, so code reached from it can
        // already find this object through Get.
        m_Instance = this;
        InitializeGame();
    }

    void Start()
    {
        CinemaDataLoad();
    }

    // Update is called once per frame
    void Update()
    {

        UpdatePVEGamePlay();
    }

    void OnDestroy()
    {
        // Unsubscribes from the static Application.logMessageReceived first, so the event no
        // longer holds this destroyed component.
        RemoveEvent();
        m_allCinemaItems.Clear();
        m_allCinemaItems = null;
        m_cinemaManager = null;
        m_cinemaEvent = null;
        m_selectCinemaItem = null;
        _fadeDelegate = null;
        actionDo = null;
        actionParam = null;
        
        m_GameCams = null;

        m_Instance = null;
    }

    public void ExitPVEGame()
    {
        print(" pve game end , go lobby !!");
        GameSceneManager.Instance.LoadScene("SceneMainMenu");
    }


    //---------------------------------game start, info, camera-----------------------------------
    public void InitializeGame()
    {
        FindCamera();
        RegistEvent();
        // The AI takes Player3 when the user is Player2, so the two sides never share a player
        // type.
        m_eAIPlayerType = SSGPlayerType.Player2;

        if (GameWorld.Get().eUserPlayerType == SSGPlayerType.Player2)
            m_eAIPlayerType = SSGPlayerType.Player3;

        _checkTimeWinDefeate = 0.0f;

        pveResultValue = PVESTEPENDSTATE.STATE_NONE;
        m_isDeployUnitHero = false;

        m_selectCinemaItem = null;
        // These lookups need scene objects named CinemaManager, UI_Effect_victory and
        // UI_Effect_Defeated. Both result effects start hidden.
        m_cinemaEvent = GameObject.Find("CinemaManager").GetComponent<CinemaEvent>();

        _victoryEffect = GameObject.Find("UI_Effect_victory").gameObject;
        _depeatEffect = GameObject.Find("UI_Effect_Defeated").gameObject;
        _victoryEffect.SetActive(false);
        _depeatEffect.SetActive(false);
    }

    /// <summary>
    /// Only errors and exceptions count: the first sets onceerror, and any later one returns early.
    /// Other log types pass through.
    /// </summary>
    void OnLog(string logString, string stackTrace, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception)
        {
            if (onceerror)
            {
                return;
            }
            onceerror = true;
        }
    }


    /// <summary>
    /// Shows exactly one result effect: true shows victory and hides defeat, and false does the
    /// reverse.
    /// </summary>
    public void SetResultView(bool view)
    {
        _victoryEffect.SetActive(view);
        _depeatEffect.SetActive(!view);
    }

    public void FindCamera()
    {
        // Index 0 is the main camera and stays active. Index 1 is the produce camera: it is hidden
        // and given the main camera's position, rotation and field of view before SetInitOrigin
        // records that pose.
        m_GameCams = new Camera[2];
        m_GameCams[0] = GameObject.Find("Main Camera").GetComponent<Camera>();
        m_GameCams[1] = GameObject.Find("ProduceCamera").GetComponent<Camera>();
        m_GameCams[0].gameObject.SetActive(true);
        m_GameCams[1].gameObject.SetActive(false);

        Vector3 tempPos = m_GameCams[0].transform.position;
        Quaternion tempQua = m_GameCams[0].transform.rotation;
        m_GameCams[1].transform.position = tempPos;
        m_GameCams[1].transform.rotation = tempQua;
        m_GameCams[1].fieldOfView = m_GameCams[0].fieldOfView;
        m_GameCams[1].GetComponent<PVEProduceCamera>().SetInitOrigin();

    }

    //---------------------------------cinema, produce-----------------------------------
    public void CinemaDataLoad()
    {
        // The dictionary is rebuilt on each call. Without the cinemaData asset the list stays
        // empty and so does the dictionary. Add throws if two items share an m_ID.
        m_allCinemaItems = new Dictionary<int, CinemaItem>();
        m_allCinemaItems.Clear();
        List<CinemaItem> templist = new List<CinemaItem>();
        templist.Clear();
        TextAsset cinemaText = Resources.Load(STATIC.STR_CINEMADATAPATH + "cinemaData") as TextAsset;

        if (cinemaText != null)
        {
            templist = TableManager.Get().m_produceCinemaManager.BinaryDeserializeList<CinemaItem>(cinemaText);
        }
        print("cinema Data : " + templist.Count);
        for (int i = 0; i < templist.Count; ++i)
        {
            m_allCinemaItems.Add(templist[i].m_ID, templist[i]);
        }
    }


    //---------------------------------battle, skill, result,pve process-----------------------------------
    public void PlayInit()
    {
        // Marks the mission active, but sets STEPSTART only when a hero is deployed. The result
        // checks need both flags, so they stay idle while either is false. The check timer and
        // result are reset before the stage starts.
        print("play init");
        GameWorld.Get().GetPveInfo().MISSION = true;
        if (m_isDeployUnitHero)
            GameWorld.Get().GetPveInfo().STEPSTART = true;
        STEPACTION = StepAction.PVEPLAY;
        CHECKRESULT = 0;
        pveResultValue = PVESTEPENDSTATE.STATE_NONE;
        PVEStage.Get().StartGame();


    }
    public void UpdatePVEGamePlay()
    {
        // Returns early until the stage has a current step. Only the extermination and
        // object-defence modes have checks; the other modes do nothing each frame.
        if (PVEStage.Get().m_Step == null)
            return;
        switch (PVEStage.Get().GetGameMode())
        {
            case PVEGameType.extermination:
                ExterminationCheck();
                break;
            case PVEGameType.objectDefense:
                ObjectDefenseCheck();
                break;
            case PVEGameType.timeAttack:
                break;
            case PVEGameType.conquer:
                break;
            case PVEGameType.escort:
                break;
            case PVEGameType.monsterSnipe:
                break;

        }
    }


    //Extermination Stage Type
    public void ExterminationCheck()
    {
        // Adds frame time. Once at least CHECKTIMERESULT seconds have passed and the mission,
        // step-start and hero-deployed flags all hold, it runs the unit check and restarts the
        // count. At 60 fps the check runs about every 60 frames. While a flag is false the timer
        // keeps growing, so the check fires on the first frame all flags hold.
        _checkTimeWinDefeate += Time.deltaTime;

        if (_checkTimeWinDefeate >= CHECKTIMERESULT && GameWorld.Get().GetPveInfo().MISSION && GameWorld.Get().GetPveInfo().STEPSTART && m_isDeployUnitHero)
        {
            PVEGameUnit.Get().CheckUnit();
            _checkTimeWinDefeate = 0.0f;
        }
    }

    //objectDefense Stage Type
    public void ObjectDefenseCheck()
    {
        // Same gating as ExterminationCheck, but it runs the object-defence win check.
        _checkTimeWinDefeate += Time.deltaTime;

        if (_checkTimeWinDefeate >= CHECKTIMERESULT && GameWorld.Get().GetPveInfo().MISSION && GameWorld.Get().GetPveInfo().STEPSTART && m_isDeployUnitHero)
        {
            PVEGameUnit.Get().CheckObjectDefWin();
            _checkTimeWinDefeate = 0.0f;
        }
    }


    public void StepResultAction()
    {
        // Branches on pveResultValue. On defeat it calls PVEProcessDo directly, which reaches
        // CallBackEnd through PVE_BATTLEEND; a win goes through PVEEND_SENDRESULT instead. Both
        // post the game-over state switch. STATE_NONE matches no case, so STEPACTION stays at
        // PVESTEPEND.
        switch (pveResultValue)
        {
            case PVESTEPENDSTATE.STATE_DEPEAT:
                STEPACTION = StepAction.PVE_BATTLEEND;
                PVEProcessDo();
                GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_STATE_SWITCH, GameManager.GameState.GAMEOVER);
                break;

            case PVESTEPENDSTATE.STATE_WIN:
                STEPACTION = StepAction.PVE_BATTLEEND;
                PVEEND_SENDRESULT();
                GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_STATE_SWITCH, GameManager.GameState.GAMEOVER);
                break;
            case PVESTEPENDSTATE.STATE_NEXTSTEP:
	            // With a step-end dialog, the dialog view is posted, and the next PVEProcessDo
	            // call goes from PVESTEPENDDIALOG through CallBackEnd to PVESTEPEND. Without one,
	            // the step ends at once and the next-step world event is posted.
	            long isStepEndDialog = 0;
                bool lastStepEnd = GameWorld.Get().GetPveInfo().IsStepEndDialogExist(out isStepEndDialog);
                if (lastStepEnd)
                {
                        STEPACTION = StepAction.PVESTEPENDDIALOG;
                        GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.PVE_DIALOGVIEW);
                        
                }
                else
                {
                    STEPACTION = StepAction.PVESTEPEND;
                    PVEProcessDo();
                }
                    break;



        }


    }

    public void PVEEND_SENDRESULT()
    {
        // Outside single test mode, the result is sent to the server. Scenario stages and special
        // stages use different packets, and both carry the stage's m_nSquid and the result enum
        // cast to int; the local flow does not advance in this method. In single test mode nothing
        // is sent, and PVEProcessDo runs at once, reaching CallBackEnd through PVE_BATTLEEND.
        if (!GameWorld.Get()._singleTestMode)
        {
            if (GameWorld.Get().GetPveInfo().IsPVEScenario())
            {
                WebPacketManager.Instance.Send_Pack_StageExit(DataManager.Instance.m_RecvStageData.m_Stage_Info.m_nSquid, (int)pveResultValue);
            }
            else
            {
                WebPacketManager.Instance.Send_Packet_SpecialStageExit((int)DataManager.Instance.m_RecvStageData.m_Special_Stage_Info.m_nSquid, (int)pveResultValue);
            }
        }
        else
        {
            PVEProcessDo();
        }

    }
    public void CallBackEnd()
    {

        // From PVEProcessDo this runs with STEPACTION at PVE_BATTLEEND, ENDDIALOG or
        // PVESTEPENDDIALOG. On a win with an end dialog, the dialog is shown only on the
        // PVE_BATTLEEND pass. The ENDDIALOG pass then falls through to the victory sound and
        // result UI, so the dialog does not repeat.
        if (pveResultValue == PVESTEPENDSTATE.STATE_WIN)
        {
            long isEndDialog = 0;
            bool lastStepEnd = GameWorld.Get().GetPveInfo().IsEndDialogExist(out isEndDialog);

            if (lastStepEnd && STEPACTION == StepAction.PVE_BATTLEEND)
            {
                STEPACTION = StepAction.ENDDIALOG;
                GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.PVE_DIALOGVIEW);

            }
            else
            {
                SoundManager.Get().StopBGM();
                SoundManager.Get().PlayEffect(SSGEffectType.UI_PVE_Victory, false);
                PVEUIManager.Get().GetInGameUI().ViewResultUI(true);

            }
        }
        else if (pveResultValue == PVESTEPENDSTATE.STATE_DEPEAT)
        {
            SoundManager.Get().StopBGM();
            SoundManager.Get().PlayEffect(SSGEffectType.UI_PVE_Defeat, false);
            PVEUIManager.Get().GetInGameUI().ViewResultUI(false);
        }
        else if (pveResultValue == PVESTEPENDSTATE.STATE_NEXTSTEP)
        {
            // Reached after a step-end dialog; the flow moves on to the step-end phase.
            STEPACTION = StepAction.PVESTEPEND;
            PVEProcessDo();
        }
    }

    public void PVEProcessDo()
    {
        print("process do it    :::: >>>> " + pveGameAction);
        // Every phase change first stops all running effects.
        GameEffectSystem.Get().StopAllEffect();

        // The order of phases is FADEIN, an optional STARTDIALOG, then BOSSPRODUCE when needed,
        // then COSTSETTING. MONSTERSPAWN leads to UNITDEPLOY. PVEPLAY ends in StepResultAction.
        // PVESTEPEND leads to FADEOUT, which refreshes the next step's info. A phase with no case
        // here, such as COSTSETTING or UNITDEPLOY, leaves the state unchanged.
        switch (pveGameAction)
        {
            case StepAction.FADEIN:
                long isStartDialog = 0;
                bool bStartDialogExist = GameWorld.Get().GetPveInfo().IsStartDialogExist(out isStartDialog);
                if (bStartDialogExist)
                {
                    print(" Dialog START ");
                    STEPACTION = StepAction.STARTDIALOG;
                    GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.PVE_DIALOGVIEW);
                }
                else
                {
                    // A boss intro plays only for extermination steps where CheckBoss is true;
                    // other steps go straight to cost setting.
                    if (GameWorld.Get().GetPveInfo().CheckBoss() && PVEStage.Get().GetStep().GetStepGameType() == PVEGameType.extermination)
                    {
                        STEPACTION = StepAction.BOSSPRODUCE;
                        GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.PVE_BOSSPRODUCE);
                    }
                    else
                    {
                        STEPACTION = StepAction.COSTSETTING;
                        GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.PVE_COSTSETTING);
                    }
                }
                break;

            case StepAction.STARTDIALOG:
                if (GameWorld.Get().GetPveInfo().CheckBoss() && PVEStage.Get().GetStep().GetStepGameType() == PVEGameType.extermination)
                {
                    STEPACTION = StepAction.BOSSPRODUCE;
                    GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.PVE_BOSSPRODUCE);
                }
                else
                {
                    STEPACTION = StepAction.COSTSETTING;
                    GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.PVE_COSTSETTING);
                }

                break;
            case StepAction.BOSSPRODUCE:
                STEPACTION = StepAction.COSTSETTING;
                GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.PVE_COSTSETTING);
                break;

            case StepAction.MONSTERSPAWN:
                if (GameWorld.Get().GetPveInfo().CheckBoss() && PVEStage.Get().GetStep().GetStepGameType() == PVEGameType.extermination)
                {
                    // Boss steps get the boss BGM; others get the BGM named by the stage's
                    // soundName.
                    SoundManager.Get().PlayBGM(SSGBGMType.PVE_BGM_BOSS, true, true);
                }
                else
                {
	                SoundManager.Get().PlayBGM(CommonDefine.GetBGMType(GameWorld.Get().GetPveInfo().doingStageInfo.soundName), true, true);                   
                }
                
                GameWorld.Get().RefreshGameMap();
                
                GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_STATE_SWITCH, GameManager.GameState.UNIT_INIT_DEPLOY);
                STEPACTION = StepAction.UNITDEPLOY;
                GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.PVE_UNITDEPLOY);




                break;

            case StepAction.PVEPLAY:
                STEPACTION = StepAction.PVESTEPEND;
                StepResultAction();
                break;

            case StepAction.PVESTEPENDDIALOG:
                CallBackEnd();
                break;
            case StepAction.ENDDIALOG:
            case StepAction.PVE_BATTLEEND:
                CallBackEnd();
                break;
            case StepAction.PVESTEPEND:
                // SetPausePass is turned off here and back on in FADEOUT, after the next step's
                // info is refreshed.
                PVEUIManager.Get().GetInGameUI().SetPausePass(false);
                STEPACTION = StepAction.FADEOUT;
                GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.PVE_NEXT_STEP_WORLD);
                break;

            case StepAction.FADEOUT:

                PVEStage.Get().NextStepInfoRefresh();
                PVEUIManager.Get().GetInGameUI().SetPausePass(true);
                break;
            case StepAction.PVE_RESTART:
                ReStartInitialize();
                break;

        }

    }




    //---------------------------------world event, restart-----------------------------------
    public void RegistEvent()
    {
        Application.logMessageReceived += OnLog;
    }

    public void RemoveEvent()
    {
        Application.logMessageReceived -= OnLog;
    }

    public void WorldEventListener()
    {

    }

    public void ReStartInitialize()
    {

        // Tears down the UI, units and result state right away and restarts the world, then waits
        // in DelayReStartLoading before rebuilding the stage.
        GameObject go = GameObject.Find("UIPanel_Indicator(Clone)");
        if (go != null)
            Destroy(go);
        PVEUIManager.Get().GetLoading().transform.gameObject.SetActive(true);
        PVEUIManager.Get().GetInGameUI().ReStartUI();
        PVEUIManager.Get().ReStartSetting();
        PVEGameUnit.Get().GameUnitAllRemoveOther();

        _victoryEffect.SetActive(false);
        _depeatEffect.SetActive(false);
        _checkTimeWinDefeate = 0.0f;
        pveResultValue = PVESTEPENDSTATE.STATE_NONE;
        m_isDeployUnitHero = false;

        GameWorld.Get().ReStartWorld();
        StartCoroutine(DelayReStartLoading());
    }

    //delay for action
    IEnumerator DelayReStartLoading()
    {
        // After 5.5 seconds, the PVE world is rebuilt, the stage info restarted and
        // PVE_STAGEINFOSETTING posted to start the stage again. m_isDeployUnitHero is cleared
        // again after the wait.
        yield return new WaitForSeconds(5.5f);

        GameWorldInterface.Get().ReStartPVEGameWorld();
        GameWorld.Get().GetPveInfo().InfoReStart();
        m_isDeployUnitHero = false;
        PVEStage.Get().ExceptRegister();
        GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.PVE_STAGEINFOSETTING);


    }

    public void PlayEndingCutScene()
    {
        // Creates fresh produce dictionaries and a new manager, loads all produce data and starts
        // the first cut scene. PlayCutScene_End callbacks continue the chain.
        m_allProduceDataList = new Dictionary<int, ProduceData>();
        m_selectProduceDataList = new Dictionary<int, ProduceData>();
        m_produceManager = new ProduceEventDataManager();
        m_allProduceDataList.Clear();
        m_selectProduceDataList.Clear();

        LoadCutsceneProduceData();

        PlayCutScene_Start();

    }


    public void PlayCutScene_Start()
    {
        if (m_cutProduceObject != null)
        {
            Destroy(m_cutProduceObject);
            m_cutProduceObject = null;
        }
        // Loads the prefab for the current index, swaps the field to its instance placed at the UI
        // manager's origin, and names it after the prefab.
        m_cutProduceObject = Resources.Load(STATIC.STRPATH_PRODUCE_RSC + m_cutSceneProduceString[m_producePlayIndex]) as GameObject;
        m_cutProduceObject = GameObject.Instantiate(m_cutProduceObject) as GameObject;
        m_cutProduceObject.transform.parent = PVEUIManager.Get().transform;
        m_cutProduceObject.transform.localPosition = Vector3.zero;
        m_cutProduceObject.transform.localScale = Vector3.one;
        m_cutProduceObject.name = m_cutSceneProduceString[m_producePlayIndex];

        // Collects the produce entries whose _produceName matches the current cut scene. Add
        // throws on a key already in m_selectProduceDataList, which PlayCutScene_End clears before
        // the next collection.
        foreach (KeyValuePair<int, ProduceData> _dic in m_allProduceDataList)
        {
            if (_dic.Value._produceName == m_cutSceneProduceString[m_producePlayIndex])
            {
                m_selectProduceDataList.Add(_dic.Key, _dic.Value);
            }
        }
        m_producePlayIndex++;
        ProduceEvent _produceInfo = m_cutProduceObject.GetComponent<ProduceEvent>();
        // The finish delegate finds PlayCutScene_End by its name as a string, so renaming that
        // method breaks the chain.
        _produceInfo.onProduceFinish = new EventDelegate(this, "PlayCutScene_End");

        _produceInfo.InitProduceInfo(m_selectProduceDataList);
        _produceInfo.PlayProduce();
    }

    public void PlayCutScene_End()
    {
        m_selectProduceDataList.Clear();
        // Starting from index 0 with three names and m_maxProduce 3, Start plays index 0, the
        // first End plays 1 and the second plays 2. The third End, at index 3, drops the produce
        // data, restores the in-game UI and moves the step flow on through PVEProcessDo.
        if (m_producePlayIndex < m_maxProduce)
        {
            if (m_cutProduceObject != null)
            {
                Destroy(m_cutProduceObject);
                m_cutProduceObject = null;
            }
            m_cutProduceObject = Resources.Load(STATIC.STRPATH_PRODUCE_RSC + m_cutSceneProduceString[m_producePlayIndex]) as GameObject;
            m_cutProduceObject = GameObject.Instantiate(m_cutProduceObject) as GameObject;
            m_cutProduceObject.transform.parent = PVEUIManager.Get().transform;
            m_cutProduceObject.transform.localPosition = Vector3.zero;
            m_cutProduceObject.transform.localScale = Vector3.one;
            m_cutProduceObject.name = m_cutSceneProduceString[m_producePlayIndex];

            foreach (KeyValuePair<int, ProduceData> _dic in m_allProduceDataList)
            {
                if (_dic.Value._produceName == m_cutSceneProduceString[m_producePlayIndex])
                {
                    m_selectProduceDataList.Add(_dic.Key, _dic.Value);
                }
            }
            m_producePlayIndex++;
            ProduceEvent _produceInfo = m_cutProduceObject.GetComponent<ProduceEvent>();
            _produceInfo.onProduceFinish = new EventDelegate(this, "PlayCutScene_End");
            _produceInfo.InitProduceInfo(m_selectProduceDataList);
            _produceInfo.PlayProduce();
        }
        else
        {

            m_selectProduceDataList = null;
            m_allProduceDataList = null;
            m_produceManager = null;
            if (m_cutProduceObject != null)
            {
                Destroy(m_cutProduceObject);
                m_cutProduceObject = null;
            }


            PVEUIManager.Get().GetInGameUI().gameObject.SetActive(true);
            PVEUIManager.Get().GetInGameUI().SetPausePass(true);
            PVEProcessDo();

        }
    }

    public void LoadCutsceneProduceData()
    {
        string path = STATIC.STRPATH_PRODUCE_RSC + "produceData";
        List<ProduceData> templist = new List<ProduceData>();
        // Deserializes every ProduceData from the produce resource path and keys it by _dataID; a
        // duplicate ID throws from Add.
        templist = m_produceManager.BinaryDeserializeList<ProduceData>(path);
        for (int i = 0; i < templist.Count; ++i)
        {
            m_allProduceDataList.Add(templist[i]._dataID, templist[i]);
        }
    }


}

/*
 * Drives the in-battle PVE screen and its result panel. Awake finds its widgets under this
 * transform by path, wires button clicks through NGUI EventDelegates, and subscribes
 * WorldEventListener to world events that fill the hero slots, the unit card grid and the mana
 * cost label. Update runs three flag-gated routines: the pre-battle countdown, the experience bar
 * animation and the step timer. At stage end ViewResultUI shows the victory or defeat panel; on a
 * victory SettingWinningData turns the reward into per-level ExpChange segments that
 * UpdateExpMotion plays frame by frame, and each result button writes flags into DataManager's
 * result data before exiting the game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PVEGameUI : MonoBehaviour {

    public GameObject   _victoryObject;
    public GameObject   _defeatObject;

    /// <summary>
    /// Shows the level number; CalculateExpList sets it to the starting level and UpdateExpMotion
    /// raises it each time the bar crosses into a new segment.
    /// </summary>
    public UILabel      _expLevelLabel;
    /// <summary>
    /// Its fillAmount is the 0 to 1 fraction of the current segment, written every frame while the
    /// experience animation runs.
    /// </summary>
    public UISprite     _expSpriteGauge;
    /// <summary>
    /// Parent for the reward item widgets that SettingItem instantiates, laid out by Reposition.
    /// </summary>
    public UIGrid       _victoryGrid;
    public UILabel      _resultCoinLabel;

    /// <summary>
    /// The result panel buttons are private and only reached through InitializeElement's lookups,
    /// so ViewResultButton is the single place that decides which of them are visible.
    /// </summary>
    private UIButton    vicNext;
    private UIButton    vicOK;
    private UIButton    vicAgain;
    private UIButton    vicCamp;

    private UIButton    defeatOK;
    private UIButton    defeatAgain;
    private UIButton    defeatCamp;

    /// <summary>
    /// Reward item ids copied from the stage reward; SettingItem clears it before refilling, so it
    /// holds only the latest reward.
    /// </summary>
    public List<int>    rwequip;
    
    public int          _getCoin;
    public int          _getExp;
    /// <summary>
    /// Experience before the reward, computed as current experience minus the gained amount and
    /// clamped to 0.
    /// </summary>
    public int          _originExp;
    /// <summary>
    /// Experience after the reward; CalculateExpList stops adding segments once a level cap exceeds
    /// this value.
    /// </summary>
    public int          _curAfterExp;
    /// <summary>
    /// Index into _expChageList of the segment currently animating; UpdateExpMotion keeps it on the
    /// last segment when it finishes.
    /// </summary>
    public int          _expListIndex;
    /// <summary>
    /// Gate for UpdateExpMotion: set true only after CalculateExpList has built at least one
    /// segment, and cleared when the last segment is reached.
    /// </summary>
    public bool         _expUpdate;
    /// <summary>
    /// Animated experience value, advanced by 100 per second of scaled time and reset to each
    /// segment's startExp.
    /// </summary>
    public float        _expAccumulate;

    /// <summary>
    /// Length in seconds of the pre-battle countdown shown by UpdateCheckGameStartTime.
    /// </summary>
    private const float GAMESTARTTIME   = 20f;
    /// <summary>
    /// Once the remaining whole seconds drop to this value, the clickable start button replaces the
    /// placeholder.
    /// </summary>
    private const float GAMEMINTIME     = 10f;
    private const int   STARTCOUNTMAX   = 3;
    private const float COUNTDURATION   = 2f;
    /// <summary>
    /// Loop bound for filling the hero arrays by path index 1 to 3; it must not exceed the length
    /// of the arrays sized by PVEDefinition.HEROMAXCOUNT.
    /// </summary>
    private const int   HeroMaxCount    = 3;

    public int          _expIncreaseCount = 1;
    public List<ExpChange> _expChageList = new List<ExpChange>();
    /// <summary>
    /// Level shown on the result label; CalculateExpList seeds it from the looked-up level key and
    /// UpdateExpMotion increments it.
    /// </summary>
    public int          _startLevel = 1;
    /// <summary>
    /// One level's slice of the bar animation: the bar runs from startExp toward maxExp as the full
    /// value and the slice ends when the animated value reaches increaseExp.
    /// </summary>
    public struct ExpChange {
        public int      maxExp;
        public int      startExp;
        public int      increaseExp;
    };

    /// <summary>
    /// Clears the segment list and stops the bar animation, so the segments from an earlier result
    /// are never mixed with a new one; every result entry point and button handler calls it first.
    /// </summary>
    public void         InitResultValue() {
        _expChageList.Clear();
        _expListIndex = 0;
        _expUpdate = false;
        _startLevel = 1;
        _expAccumulate = 0;
    }

    /// <summary>
    /// Resets the animation state, hides the hero skill icons so they do not overlap the panel,
    /// then sets button visibility before choosing the panel. In single test mode no reward data is
    /// read, so the victory panel appears without coins, items or experience motion.
    /// </summary>
    public void         ViewResultUI(bool win) {
        InitResultValue();
        for (int i = 0; i < (int)PVEDefinition.HEROMAXCOUNT; i++) {
            _heroSkillItem[i].gameObject.SetActive(false);
        }
        ViewResultButton();

        if (win) {
            _victoryObject.SetActive(true);
            _defeatObject.SetActive(false);

            if (false == GameWorld.Get()._singleTestMode) {
                SettingWinningData();

                SettingItem();
            }
        } else if (false == win) {
            _defeatObject.SetActive(true);
            _victoryObject.SetActive(false);
        }
    }

    /// <summary>
    /// In single test mode nothing is touched and buttons keep their previous state. In a scenario
    /// all seven are shown first and, when the reward's ns is 0, every button except the two OK
    /// buttons is hidden again; outside a scenario the same five are hidden while the OK buttons
    /// are left as they were.
    /// </summary>
    public void ViewResultButton() {
        if (false == GameWorld.Get()._singleTestMode) {
            if (GameWorld.Get().GetPveInfo().IsPVEScenario())
            {
                vicOK.gameObject.SetActive(true);
                vicNext.gameObject.SetActive(true);
                vicAgain.gameObject.SetActive(true);
                vicCamp.gameObject.SetActive(true);
                defeatOK.gameObject.SetActive(true);
                defeatAgain.gameObject.SetActive(true);
                defeatCamp.gameObject.SetActive(true);

                if (DataManager.Instance.m_RecvStageData.m_Stage_Reward.ns == 0) {
                    vicNext.gameObject.SetActive(false);
                    vicAgain.gameObject.SetActive(false);
                    vicCamp.gameObject.SetActive(false);

                    defeatAgain.gameObject.SetActive(false);
                    defeatCamp.gameObject.SetActive(false);
                }
            } else
            {
                vicNext.gameObject.SetActive(false);
                vicAgain.gameObject.SetActive(false);
                vicCamp.gameObject.SetActive(false);

                defeatAgain.gameObject.SetActive(false);
                defeatCamp.gameObject.SetActive(false);
            }
        }
        
    }
    
    /// <summary>
    /// Puts the result widgets in a neutral state at Awake: level 1, empty bar and zero coins; it
    /// must run after InitializeElement has found these labels.
    /// </summary>
    public void InitResultSetting() {
        _expLevelLabel.text = string.Format( PVEUIString._strLv, "1" );
        _expSpriteGauge.fillAmount = 0f;
        _resultCoinLabel.text = string.Format( PVEUIString._strGetCoin, "0" );
    }

    /// <summary>
    /// Copies each reward id into rwequip and creates one item widget per id under the victory
    /// grid; with no ids it returns before Reposition.
    /// </summary>
    public void SettingItem() {
        rwequip.Clear();

        if (DataManager.Instance.m_RecvStageData.m_Stage_Reward.rq.Count == 0)
        {
            return;
        }

        for (int i = 0; i < DataManager.Instance.m_RecvStageData.m_Stage_Reward.rq.Count; i++)
        {
            rwequip.Add(DataManager.Instance.m_RecvStageData.m_Stage_Reward.rq[i]);

            if (ResourceManager.Get().m_UseAssetBundle)
            {
                // The asset bundle path is split on slashes: the first part plus a trailing slash
                // is the bundle name and the second part the prefab name, so parts after the
                // second are ignored.
                string[] AbInfo = PVEPath._rscequip_assetbundle.Split('/');
                string AbName = AbInfo[0] + "/";
                string prefabName = AbInfo[1];

                // The loaded prefab arrives through a callback, so the lambda reads rq through a
                // copy of the loop variable i taken for this iteration.
                int rewardIndex = i;
                AssetBundleManager.LoadGameObject(AbName, prefabName, (GameObject asset) =>
                {
                    GameObject goTemp = GameObject.Instantiate(asset, _victoryGrid.transform, false);
                    ResultItemEquip   item = goTemp.GetComponent<ResultItemEquip>();
                    item.SetInfo(DataManager.Instance.m_RecvStageData.m_Stage_Reward.rq[rewardIndex]);
                });
            }
            else
            {
                // Without asset bundles the prefab is loaded synchronously from Resources and each
                // copy is parented to the grid without keeping world position.
                GameObject goequip = (GameObject)Resources.Load(PVEPath._rscequip) as GameObject;
                goequip = GameObject.Instantiate(goequip, _victoryGrid.transform, false);
                ResultItemEquip   item = goequip.GetComponent<ResultItemEquip>();
                item.SetInfo(DataManager.Instance.m_RecvStageData.m_Stage_Reward.rq[i]);
            }
        }
        _victoryGrid.Reposition();
    }

    /// <summary>
    /// Reads the reward coin and experience, derives the pre-reward experience and builds the bar
    /// segments. Example: user experience 130 and reward 80 give _originExp 50 and _curAfterExp
    /// 130; a reward larger than the total clamps the start to 0.
    /// </summary>
    public void SettingWinningData() {
        _getCoin        = DataManager.Instance.m_RecvStageData.m_Stage_Reward.rg;
        _getExp         = DataManager.Instance.m_RecvStageData.m_Stage_Reward.re;
        _originExp      = DataManager.Instance.m_RecvUserData.m_nExp - _getExp;
        _curAfterExp    = DataManager.Instance.m_RecvUserData.m_nExp;
        if (_originExp <= 0) {
            _originExp = 0;
        }

        CalculateExpList();


        // CalculateExpList always adds its first segment before looping, so after the earlier
        // clear this check passes and the animation starts from the first segment's startExp.
        if (_expChageList.Count >= 1) {
            _expAccumulate = _expChageList[_expListIndex].startExp;
            _expUpdate = true;
        }
        

        _resultCoinLabel.text = string.Format( PVEUIString._strGetCoin, _getCoin );
    }

    /// <summary>
    /// Runs the victory experience animation from given numbers instead of server data: get is the
    /// gained experience and cur the total after it. Unlike SettingWinningData it reads no rewards
    /// and shows no coins or items.
    /// </summary>
    public void TestWin( int get, int cur )
    {
        InitResultValue();

        _victoryObject.SetActive(true);
        _defeatObject.SetActive(false);
        _getExp = get;
        _originExp = cur - get;
        if (_originExp <= 0) {
            _originExp = 0;
        }
        _curAfterExp = cur;

        CalculateExpList();

        print(" list count : " + _expChageList.Count );

        if (_expChageList.Count >= 1) {
            _expAccumulate = _expChageList[_expListIndex].startExp;
            _expUpdate = true;
        }

        // With a single segment the bar never crosses a level, so the label is replaced by the
        // user's stored level instead of the level key found by CalculateExpList.
        if (_expChageList.Count < 2) {
            _expLevelLabel.text = string.Format( PVEUIString._strLv, DataManager.Instance.m_RecvUserData.m_nLevel );
        }
        
    }

    /// <summary>
    /// Called every frame from Update. The fill fraction is computed before the end check, so on
    /// the last frame it may run slightly past increaseExp. Example with segments (start 50, max
    /// 100, increase 100) then (start 101, max 250, increase 130): at 75 the fill is 0.5, at 100
    /// the level goes up and the value jumps to 101, and the motion stops near 130 with a fill of
    /// about 0.19.
    /// </summary>
    public void UpdateExpMotion() {
        if (_expUpdate)
        {
            _expAccumulate += Time.deltaTime * 100;
            float   tempGauge = (float)(_expAccumulate - _expChageList[_expListIndex].startExp) / (_expChageList[_expListIndex].maxExp - _expChageList[_expListIndex].startExp);
            _expSpriteGauge.fillAmount = tempGauge;

            // Reaching increaseExp ends this segment: either the level rises and the next segment
            // begins, or, on the last segment, the index is stepped back and the animation stops.
            if (_expAccumulate >= _expChageList[_expListIndex].increaseExp)
            {
                _expListIndex += 1;
                if (_expListIndex >= _expChageList.Count) {
                    _expListIndex -= 1;
                    _expUpdate = false;
                    
                    return;
                }
                _startLevel += 1;
                _expLevelLabel.text = string.Format( PVEUIString._strLv, _startLevel );
                _expAccumulate = _expChageList[_expListIndex].startExp;
            }
        }
    }

    /// <summary>
    /// Builds the per-level segments the experience bar animates through, starting from the
    /// pre-reward experience. Example: with _originExp 50 inside a level whose cap is 100 and
    /// _curAfterExp 130, the first segment is start 50, max 100, increase 100, and a second segment
    /// starts at 101.
    /// </summary>
    public void     CalculateExpList() {
        // Each segment after the first starts one above the previous cap, and the loop ends on the
        // first cap that is above _curAfterExp, or when a cap lookup yields 0, which sets getExp
        // to 0.
        ExpChange   tempChange;

        tempChange = new ExpChange();

        long originCode = GetCodeBetweenValue( _originExp );
        int max = GetCodeExp( originCode );
        int getExp = _getExp;
        int maxExp = 0;

        int increaseExp = 0;
        int startCertainExp = 0;

        // If the final experience reaches this level's cap, the bar must fill to the cap and a
        // next segment is needed; otherwise it stops at the final experience and no further
        // segment is built.
        if ((_curAfterExp - max) >= 0) {
            increaseExp = max;
            getExp = max;
            startCertainExp = max + 1;
        } else {
            increaseExp = _curAfterExp;
            getExp = 0;
        }

        _startLevel = (int)originCode;
        _expLevelLabel.text =  string.Format( PVEUIString._strLv, (int)originCode );
        tempChange.startExp = _originExp;
        tempChange.maxExp = max;
        
        tempChange.increaseExp = increaseExp;
        _expChageList.Add( tempChange );

        bool    loop = true;
        while (loop) {
            // getExp is overwritten in both branches before it is read, so its starting value from
            // _getExp never decides the loop; only a 0 from a cap lookup or a final segment stops
            // it.
            if (getExp == 0 || startCertainExp == 0) {
                loop = false;
            } else {
                long nextCode = GetCodeBetweenValue( startCertainExp );
                maxExp = GetCodeExp(nextCode);

                ExpChange   changeExp;
                changeExp = new ExpChange();
                changeExp.startExp = startCertainExp;
                changeExp.maxExp = maxExp;

                int increaseExpTT = 0;
                // Same rule as the first segment. Continuing the example in the summary, start 101
                // finds the next level with cap 250; 130 is below it, so this segment ends at 130
                // and the loop stops.
                if ((_curAfterExp - maxExp) >= 0) {
                    increaseExpTT = maxExp;
                    getExp = maxExp;
                    startCertainExp = maxExp + 1;

                } else {
                    increaseExpTT = _curAfterExp;
                    getExp = 0;
                    startCertainExp = 0;
                }
                
                changeExp.increaseExp = increaseExpTT;
                _expChageList.Add( changeExp );
            }
        }
    }

    /// <summary>
    /// Returns the key of the first table entry, in enumeration order, whose range holds exp: an
    /// entry starting at 0 includes both ends, other entries exclude their initialExp. An entry
    /// with exp 0 below the value makes the result 20, and no match returns 0.
    /// </summary>
    public long     GetCodeBetweenValue( int exp ) {
        long result = 0;

        foreach (KeyValuePair<long, playerExpInfo> item in TableManager.Get().m_PlayerExpInfoTable.dataMap) {
            if (item.Value.initialExp == 0) {
                if ((item.Value.initialExp <= exp) && (item.Value.exp >= exp)) {
                    result = item.Key;
                    break;
                }
            } else {
                if ((item.Value.initialExp < exp) && (item.Value.exp >= exp)) {
                    result = item.Key;
                    break;
                } else if ((item.Value.initialExp < exp) && (item.Value.exp == 0)) {
                    result = 20;
                    break;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the cap stored for a level key, or 0 when the key is absent, which CalculateExpList
    /// treats as the end of its segment chain.
    /// </summary>
    public int      GetCodeExp( long code ) {
        int result = 0;
        if (TableManager.Get().m_PlayerExpInfoTable.dataMap.ContainsKey(code)) {
            result = (int)TableManager.Get().m_PlayerExpInfoTable.dataMap[code].exp;
        }
        return result;
    }

    /// <summary>
    /// Stores the reward's next stage code, then sets the result flags; in a scenario all three PVE
    /// flags are set, otherwise all four flags are cleared, before the game exits.
    /// </summary>
    public void         OnClickNext() {
        InitResultValue();
        print("result click next ");

        DataManager.Instance.m_GameResultData.m_pveStageCode = DataManager.Instance.m_RecvStageData.m_Stage_Reward.next.s;
        if (GameWorld.Get().GetPveInfo().IsPVEScenario())
        {
            DataManager.Instance.m_GameResultData.m_PVE_Stage = true;
            DataManager.Instance.m_GameResultData.m_PVE_Act = true;
            DataManager.Instance.m_GameResultData.m_PVE_Result = true;
            DataManager.Instance.m_GameResultData.m_PVP_Result = false;
        }
        else
        {
            DataManager.Instance.m_GameResultData.m_PVE_Stage = false;
            DataManager.Instance.m_GameResultData.m_PVE_Act = false;
            DataManager.Instance.m_GameResultData.m_PVE_Result = false;
            DataManager.Instance.m_GameResultData.m_PVP_Result = false;
        }

        PVEGame.Get().ExitPVEGame();
    }

    /// <summary>
    /// Same as Next except that in a scenario m_PVE_Stage is false and no stage code is written.
    /// </summary>
    public void         OnClickOK() {
        InitResultValue();
        print("result click ok ");

        if (GameWorld.Get().GetPveInfo().IsPVEScenario())
        {
			DataManager.Instance.m_GameResultData.m_PVE_Stage = false;
			DataManager.Instance.m_GameResultData.m_PVE_Act = true;
            DataManager.Instance.m_GameResultData.m_PVE_Result = true;
            DataManager.Instance.m_GameResultData.m_PVP_Result = false;
        }
        else
        {
            DataManager.Instance.m_GameResultData.m_PVE_Stage = false;
            DataManager.Instance.m_GameResultData.m_PVE_Act = false;
            DataManager.Instance.m_GameResultData.m_PVE_Result = false;
            DataManager.Instance.m_GameResultData.m_PVP_Result = false;
        }

        PVEGame.Get().ExitPVEGame();
    }

    /// <summary>
    /// Sets the same flags as Next but leaves the stage code unchanged.
    /// </summary>
    public void         OnClickAgain() {
        InitResultValue();
        print("result click again ");

        if (GameWorld.Get().GetPveInfo().IsPVEScenario())
        {
            DataManager.Instance.m_GameResultData.m_PVE_Stage = true;
            DataManager.Instance.m_GameResultData.m_PVE_Act = true;
            DataManager.Instance.m_GameResultData.m_PVE_Result = true;
            DataManager.Instance.m_GameResultData.m_PVP_Result = false;
        }
        else
        {
            DataManager.Instance.m_GameResultData.m_PVE_Stage = false;
            DataManager.Instance.m_GameResultData.m_PVE_Act = false;
            DataManager.Instance.m_GameResultData.m_PVE_Result = false;
            DataManager.Instance.m_GameResultData.m_PVP_Result = false;
        }

        PVEGame.Get().ExitPVEGame();
    }

    /// <summary>
    /// Clears only the two result flags and leaves m_PVE_Stage and m_PVE_Act as they were before
    /// exiting.
    /// </summary>
    public void         OnClickCamp() {
        InitResultValue();
        print("result click go camp ");

        DataManager.Instance.m_GameResultData.m_PVE_Result = false;
        DataManager.Instance.m_GameResultData.m_PVP_Result = false;

        PVEGame.Get().ExitPVEGame();
    }

		 
    /// <summary>
    /// Order matters: InitializeElement must run before InitResultSetting, which writes to labels
    /// it finds, and InitInfo starts loading the unit card prefab needed once the deck init event
    /// arrives.
    /// </summary>
    void Awake() {
        _heroNonActiveColor     = new Color(106/255.0f, 106/255.0f, 106/255.0f);
        _heroActiveColor        = new Color(1f, 1f, 1f);
        InitializeElement();
        InitInfo();
        InitResultSetting();        //Camp Result UI Element Init

        // Every listed event goes to the one WorldEventListener, which switches on the event type;
        // OnDestroy removes the same eight types.
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_HERO_SYSTEM_INIT, WorldEventListener);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_CREATE, WorldEventListener);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_DIE, WorldEventListener);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_DECK_SYSTEM_INIT, WorldEventListener);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_INIT, WorldEventListener);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_DATA_CHANGE, WorldEventListener);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.UNIT_DIE, WorldEventListener);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.UNIT_CREATE, WorldEventListener);
    }
    void Start() {

    }
    

    /// <summary>
    /// Each routine checks its own flag, so calling all three every frame is harmless when the
    /// countdown, experience motion or step timer is not active.
    /// </summary>
    void Update () {
        UpdateCheckGameStartTime();
        UpdateExpMotion();
        UpdateStepTimeView();
	}

    #region INIT

    public TweenAlpha       _noticeTween;
    public UILabel          _noticeLabel;

    public TweenPosition    _tweenTime;
    public UILabel          _labelTimeLeft;
    public UILabel          _labelTimeText;
    public UIButton         _buttonGameStart;
    public GameObject       _nonClickGameStart;
    public UIButton         _buttonPause;

    public UILabel          _labelStepName;
    public UISprite         _sptStepGauge;
    public UISprite         _sptStepMyPosition;

    public Color            _heroNonActiveColor;
    public Color            _heroActiveColor;

    public GameObject       _miniNotice;
    public UILabel          _miniNoticeLabel;
    public GameObject       _stepNotice;
    public UILabel          _stepNoticeLabel;
    public GameObject       _costObject;
    public UILabel          _costNumberLabel;
    public GameObject       _stepReadyObject;
    public UITexture        _stepReadyStart;
    public UITexture        _stepReadyReady;

    public UIGrid           _unitGrid;
    public UIButton         _skillExplanButton;
    public UISprite         _skillExplanOpen;
    public UISprite         _skillExplanClose;
    /// <summary>
    /// Tracks whether the skill explanation is open; the open and close sprites are shown as
    /// opposites of this value.
    /// </summary>
    public bool             _isSKillExplanOpen;

    public UIButton         _buttonPos;

    public GameObject       _stepTimeObject;
    public UILabel          _stepTimeLabel;
    /// <summary>
    /// When true, UpdateStepTimeView rewrites the step timer label every frame.
    /// </summary>
    public bool             _stepTimeView;
    public int              _stepViewMinute;

    /// <summary>
    /// Looks up widgets with transform.Find by PVEPath names, so a renamed child in the prefab
    /// makes GetComponent fail at this point. EventDelegate binds handlers by method name string,
    /// resolved at run time, so renaming a handler breaks its button without a compile error.
    /// </summary>
    public void InitializeElement() {
        _noticeTween        = transform.Find(PVEPath._notice).GetComponent<TweenAlpha>();
        _noticeLabel        = transform.Find(PVEPath._noticelabel).GetComponent<UILabel>();
        _noticeTween.enabled= false;
        _noticeTween.gameObject.SetActive(false);

        _victoryObject      = transform.Find(PVEPath._victoryobject).gameObject;
        _defeatObject       = transform.Find(PVEPath._defeatobject).gameObject;
        _expLevelLabel      = transform.Find(PVEPath._resultexplabel).GetComponent<UILabel>();
        _expSpriteGauge     = transform.Find( PVEPath._resultexpsprite).GetComponent<UISprite>();
        _victoryGrid        = _victoryObject.transform.Find( PVEPath._resultitemgrid ).GetComponent<UIGrid>();
        _resultCoinLabel    = _victoryObject.transform.Find( PVEPath._resultcoinlabel ).GetComponent<UILabel>();

        vicNext = _victoryObject.transform.Find(PVEPath._resultbuttonnext).GetComponent<UIButton>();
        vicOK = _victoryObject.transform.Find(PVEPath._resultbuttonok).GetComponent<UIButton>();
        vicAgain = _victoryObject.transform.Find(PVEPath._resultbuttonagain).GetComponent<UIButton>();
        vicCamp = _victoryObject.transform.Find(PVEPath._resultbuttoncamp).GetComponent<UIButton>();

        defeatOK = _defeatObject.transform.Find(PVEPath._resultbuttonok).GetComponent<UIButton>();
        defeatAgain = _defeatObject.transform.Find(PVEPath._resultbuttonagain).GetComponent<UIButton>();
        defeatCamp = _defeatObject.transform.Find(PVEPath._resultbuttoncamp).GetComponent<UIButton>();

        // The victory and defeat panels share one handler per action, so both sides of a result
        // behave the same for OK, Again and Camp.
        vicNext.onClick.Add(new EventDelegate(this, "OnClickNext"));
        vicOK.onClick.Add(new EventDelegate(this, "OnClickOK"));
        vicAgain.onClick.Add(new EventDelegate(this, "OnClickAgain"));
        vicCamp.onClick.Add(new EventDelegate(this, "OnClickCamp"));

        defeatOK.onClick.Add(new EventDelegate(this, "OnClickOK"));
        defeatAgain.onClick.Add(new EventDelegate(this, "OnClickAgain"));
        defeatCamp.onClick.Add(new EventDelegate(this, "OnClickCamp"));
        _victoryObject.SetActive(false);
        _defeatObject.SetActive(false);

        _tweenTime      = transform.Find( PVEPath._tweentime ).GetComponent<TweenPosition>();
        _labelTimeLeft  = transform.Find( PVEPath._timeleftlabel ).GetComponent<UILabel>();
        _labelTimeText  = transform.Find( PVEPath._timetext ).GetComponent<UILabel>();
        _buttonGameStart = transform.Find( PVEPath._gamestartbutton ).GetComponent<UIButton>();
        _nonClickGameStart = transform.Find( PVEPath._gamestartnone ).gameObject;
        _buttonPause    = transform.Find( PVEPath._gamepause ).GetComponent<UIButton>();

        _labelStepName  = transform.Find( PVEPath._stepname ).GetComponent<UILabel>();
        _sptStepGauge   = transform.Find( PVEPath._stepgauge ).GetComponent<UISprite>();
        _sptStepMyPosition  = transform.Find( PVEPath._stepmypos ).GetComponent<UISprite>();

        _buttonGameStart.onClick.Add(new EventDelegate(this, "OnClickGameStart"));
        _nonClickGameStart.SetActive(false);
        _buttonGameStart.gameObject.SetActive(false);
        _buttonPause.onClick.Add(new EventDelegate(this, "OnClickPause"));

        // The remaining-time widget starts hidden and rewound with its tween off; ViewGameStart
        // plays it forward when the countdown ends.
        _tweenTime.gameObject.SetActive(false);
        _tweenTime.ResetToBeginning();
        _tweenTime.enabled      = false;
        _labelTimeLeft.text     = string.Format(PVEUIString._timeleftString, GAMESTARTTIME.ToString());
        _sptStepGauge.fillAmount = 0;
        for (int i = 0; i < HeroMaxCount; i++) {
            // Hero widgets are found by appending the 1-based slot number to a base path, filling
            // array slots 0 to 2.
            _heroInfoItem[i] = transform.Find( PVEPath._heroitem + (i+1).ToString() ).GetComponent<PVEHeroTopItem>();
            _heroHeart[i]   = transform.Find( PVEPath._heropossible + (i+1).ToString() ).gameObject;
        }
        // Only the HERO3 heart starts visible; HERO_CREATE later hides hearts from index 0 upward.
        _heroHeart[(int)PVEDefinition.HERO3].gameObject.SetActive(true);
        _heroHeart[(int)PVEDefinition.HERO2].gameObject.SetActive(false);
        _heroHeart[(int)PVEDefinition.HERO1].gameObject.SetActive(false);

        CentreUIElement();
        BottomUIElement();
    }

    public void CentreUIElement() {
        _miniNotice     = transform.Find( PVEPath._mininotice ).gameObject;
        _miniNoticeLabel = transform.Find( PVEPath._mininoticelabel ).GetComponent<UILabel>();
        _stepNotice     = transform.Find( PVEPath._stepnotice ).gameObject;
        _stepNoticeLabel = transform.Find( PVEPath._stepnoticeSprite ).GetComponent<UILabel>();
        _costObject     = transform.Find( PVEPath._costobject ).gameObject;
        _costNumberLabel = transform.Find( PVEPath._costlabel ).GetComponent<UILabel>();
        _stepReadyObject = transform.Find( PVEPath._stepreadyobject ).gameObject;
        _stepReadyStart = _stepReadyObject.transform.Find( PVEPath._stepstartsprite ).GetComponent<UITexture>();
        _stepReadyReady = _stepReadyObject.transform.Find( PVEPath._stepreadysprite ).GetComponent<UITexture>();

        _miniNotice.SetActive(false);
        _stepNotice.SetActive(false);
        _stepReadyObject.SetActive(false);
        _costObject.SetActive(true);
        // Shows the cost label as zero of zero until the mana system sends real values.
        _costNumberLabel.text = string.Format(PVEUIString._unitCostLabel, "0", "0");
    }
    public void BottomUIElement() {
        // Skill icons start hidden; HERO_CREATE swaps them in for the bottom hero buttons and
        // HERO_DIE swaps them back.
        for (int i = 0; i < HeroMaxCount; i++) {
            _heroBottomItem[i] = transform.Find( PVEPath._bottomheroitem + (i+1).ToString() ).GetComponent<PVEButtonHeroItem>();
            _heroSkillItem[i] = transform.Find( PVEPath._heroskillitem + (i+1).ToString() ).GetComponent<UISkillIcon>();
            _heroSkillItem[i].gameObject.SetActive(false);
        }

        _unitGrid       = transform.Find( PVEPath._unitgrid ).GetComponent<UIGrid>();
        _skillExplanButton = transform.Find( PVEPath._skillExplanString ).GetComponent<UIButton>();
        _skillExplanOpen = _skillExplanButton.transform.Find( PVEPath._skillExplanSprOpenString ).GetComponent<UISprite>();
        _skillExplanClose = _skillExplanButton.transform.Find( PVEPath._skillExplanSprCloseString ).GetComponent<UISprite>();
        _skillExplanButton.onClick.Add(new EventDelegate(this, "ClickSkillExplan"));
        _isSKillExplanOpen = false;
        _skillExplanOpen.gameObject.SetActive(_isSKillExplanOpen);
        _skillExplanClose.gameObject.SetActive(!_isSKillExplanOpen);

        _buttonPos       = transform.Find(PVEPath._deployButtonString).GetComponent<UIButton>();
        _buttonPos.gameObject.SetActive(false);
        _buttonPos.onClick.Add(new EventDelegate(this, "ClickDeployPos"));

        _stepTimeObject = transform.Find(PVEPath._groupStepTimerString).gameObject;
        _stepTimeLabel = _stepTimeObject.transform.Find(PVEPath._stepTimeLabelString).GetComponent<UILabel>();
        _stepTimeObject.SetActive(false);
    }
    

    public void CheatPVE() {
    }

    #endregion

    #region INFO

    /// <summary>
    /// True while the pre-battle countdown is running; it also blocks pause in OnClickPause.
    /// </summary>
    public bool                 _gamestartCheck;
    public float                _timePassedValue;

    /// <summary>
    /// Holds the last PVE_GAME_START_STATE value passed to ViewGameStart as an int, so it can
    /// refuse to fall back from READY to WATING.
    /// </summary>
    public int                  _startMode;

    public enum STEPREADYSTATE : int {
        StateNone           = 0,
        StateReady          = 1,
        StateStart          = 2,
        StateMax            = 3,
    }
    /// <summary>
    /// Current step of the Ready, Start, None banner sequence driven by ViewStepReadyStart and its
    /// tween callbacks.
    /// </summary>
    private STEPREADYSTATE      _stepStete;
    
    public int                  _nCurUnitCost;

    private GameObject          _uiPveUnitObject;
    /// <summary>
    /// Unit card widgets of the user's deck in cost order; InitUnitData rebuilds it and OnDestroy
    /// drops it.
    /// </summary>
    private List<PVEButtonUnitItem> m_ListUnitCard;

    /// <summary>
    /// Captured from the GAME_MANA_SYSTEM_INIT event for the user's player; the cost methods below
    /// read it without a null check, so they need that event first.
    /// </summary>
    private GameManaSystem  m_UserManaSystem;

    /// <summary>
    /// Resets the countdown and cost state and loads the unit card prefab; with asset bundles
    /// _uiPveUnitObject is set from the load callback rather than here.
    /// </summary>
    public void InitInfo() {
        _gamestartCheck         = false;
        _timePassedValue        = 0f;
        if (m_ListUnitCard == null) {
            m_ListUnitCard = new List<PVEButtonUnitItem>();
        }
        m_ListUnitCard.Clear();
        _nCurUnitCost           = 0;

        _startMode = 0;

        _stepStete              = STEPREADYSTATE.StateNone;

        
        if (ResourceManager.Get().m_UseAssetBundle)
        {
            string[] AbInfo = PVEPath._unititemobjectpath_assetbundle.Split('/');
            string AbName = AbInfo[0] + "/";
            string prefabName = AbInfo[1];

            AssetBundleManager.LoadGameObject(AbName, prefabName, (GameObject asset) =>
            {
                _uiPveUnitObject = asset;
            });
        }
        else
        {
            _uiPveUnitObject = (GameObject)Resources.Load(PVEPath._unititemobjectpath) as GameObject;
        }
    }

    /// <summary>
    /// Releases references and unregisters the eight world event types that Awake subscribed.
    /// </summary>
    public void OnDestroy() {
        if (m_ListUnitCard != null) {
            m_ListUnitCard.Clear();
            m_ListUnitCard = null;
        }
        _uiPveUnitObject        = null;
        _unitGrid               = null;
        _victoryGrid            = null;
        GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.GAME_HERO_SYSTEM_INIT);
        GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.HERO_CREATE);
        GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.HERO_DIE);
        GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.GAME_DECK_SYSTEM_INIT);
        GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_INIT);
        GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_DATA_CHANGE);
        GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.UNIT_DIE);
        GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.UNIT_CREATE);
    }

    /// <summary>
    /// view true with mode WATING starts the countdown with the placeholder shown; READY shows the
    /// clickable button. view false ends the countdown, hides both, plays the time tween and hides
    /// the deploy area. A WATING request after READY is ignored, so the countdown cannot restart
    /// once the button is up.
    /// </summary>
    public void ViewGameStart( bool view, int mode=0 ) {
        if (view && _startMode == (int)PVEDefinition.PVE_GAME_START_STATE.READY && mode == (int)PVEDefinition.PVE_GAME_START_STATE.WATING) {
            return;
        }
        
        if (view) {
            _startMode = mode;
            if (_startMode == (int)PVEDefinition.PVE_GAME_START_STATE.WATING) {
                _nonClickGameStart.SetActive(view);
                _buttonGameStart.gameObject.SetActive(!view);
                _gamestartCheck = true;
                _timePassedValue = 0;
                _tweenTime.gameObject.SetActive(true);
                if(_tweenTime != null) {
                    _tweenTime.ResetToBeginning();
                    _tweenTime.enabled  = false;
                }
            } else if (_startMode == (int)PVEDefinition.PVE_GAME_START_STATE.READY) {
                _buttonGameStart.gameObject.SetActive(view);
                _nonClickGameStart.SetActive(!view);
            }
            ViewMiniNotice(false, string.Empty);
        } else {
            _nonClickGameStart.SetActive(view);
            _buttonGameStart.gameObject.SetActive(view);
            if(_tweenTime != null) {
                _tweenTime.enabled  = true;
                _tweenTime.PlayForward();
            }
            _gamestartCheck     = false;
            _timePassedValue    = 0;
            ViewMiniNotice(false, string.Empty);
            PVEMapManager.Get().ViewDeployArea(false);
        }
    }

    /// <summary>
    /// The displayed seconds are truncated: after 9.2 s elapsed, 20 - 9.2 = 10.8 shows 10, which
    /// meets GAMEMINTIME and brings up the button. The activeSelf check keeps that switch from
    /// repeating each frame, and at 0 the game starts and the countdown stops.
    /// </summary>
    public void UpdateCheckGameStartTime() {
        if (_gamestartCheck) {
            _timePassedValue += Time.deltaTime;
            int     showTime = (int)(GAMESTARTTIME - _timePassedValue);
            _labelTimeLeft.text = string.Format(PVEUIString._timeleftString, showTime.ToString());
            if (showTime <= GAMEMINTIME) {
                if (_buttonGameStart.gameObject.activeSelf == false) {
                    ViewGameStart(true, (int)PVEDefinition.PVE_GAME_START_STATE.READY);
                }
            }
            if (showTime <= 0) {
                PVEGame.Get().PlayInit();

                ViewGameStart(false, (int)PVEDefinition.PVE_GAME_START_STATE.WATING);
            }
        }
    }
    public bool GetGameStartCount() {
        return _gamestartCheck;
    }

    /// <summary>
    /// Ready shows the ready texture and plays its position tween; its finish callback waits 0.7 s
    /// and switches to Start, whose scale tween finish waits 0.7 s and switches to None, which
    /// hides the banner and calls PlayInit. SetOnFinished replaces earlier finish callbacks, so
    /// each tween holds one.
    /// </summary>
    public void ViewStepReadyStart( bool view, PVEGameUI.STEPREADYSTATE state ) {
        if (view) {
            _stepStete = state;
            switch(_stepStete) {
                case PVEGameUI.STEPREADYSTATE.StateNone:
                    ViewStepNotice(false);
                    _stepReadyObject.SetActive(false);
                    _stepReadyStart.gameObject.SetActive(false);
                    _stepReadyReady.gameObject.SetActive(false);
                    PVEGame.Get().PlayInit();
                break;
                case PVEGameUI.STEPREADYSTATE.StateReady:
                    _stepReadyObject.SetActive(true);
                    _stepReadyStart.gameObject.SetActive(false);
                    _stepReadyReady.gameObject.SetActive(true);
                    TweenPosition   posTween = _stepReadyReady.transform.GetComponent<TweenPosition>();
                        if (posTween != null) {
                            posTween.ResetToBeginning();
                            posTween.PlayForward();
                            posTween.SetOnFinished(new EventDelegate(this, "TweenPosFinish"));
                        }
                break;
                case PVEGameUI.STEPREADYSTATE.StateStart:
                    _stepReadyObject.SetActive(true);
                    _stepReadyReady.gameObject.SetActive(false); 
                    _stepReadyStart.gameObject.SetActive(true);
                    TweenScale      scaleTween = _stepReadyStart.transform.GetComponent<TweenScale>();
                        if (scaleTween != null) {
                            scaleTween.ResetToBeginning();
                            scaleTween.PlayForward();
                            scaleTween.SetOnFinished(new EventDelegate(this, "TweenScaleFinish"));
                        }
                break;
            }
        } else {
            _stepReadyObject.SetActive(view);
            ViewStepNotice(false);
        }
    }
    public void TweenPosFinish() {
        StartCoroutine(DelayPosFinish());
    }
    public void TweenScaleFinish() {
        StartCoroutine(DelayScaleFinish());
    }
    /// <summary>
    /// WaitForSeconds uses scaled time, so a zero timeScale would hold these delays; OnClickPause
    /// refuses to pause while the banner is shown.
    /// </summary>
    IEnumerator DelayPosFinish() {
        yield return new WaitForSeconds(0.7f);
        ViewStepReadyStart( true, PVEGameUI.STEPREADYSTATE.StateStart );
    }
    IEnumerator DelayScaleFinish() {
        yield return new WaitForSeconds(0.7f);
        ViewStepReadyStart( true, PVEGameUI.STEPREADYSTATE.StateNone );
    }
    

    public void ViewStepNotice( bool view ) {
        _stepNotice.SetActive(view);
        if (view) {
            // DoStep is shown plus one, so a step index of 0 displays as step 1.
            _stepNoticeLabel.text = string.Format( PVEUIString._strStepNum, GameWorld.Get().GetPveInfo().DoStep + 1 );
        }
    }

    /// <summary>
    /// Destroys existing card widgets and rebuilds one per deck unit from the loaded prefab, so
    /// _uiPveUnitObject must be loaded before the deck init event arrives.
    /// </summary>
    public void InitUnitData( InGameDeckData data ) {
        NGUITools.DestroyChildren(_unitGrid.transform);

        if (m_ListUnitCard == null) {
            m_ListUnitCard = new List<PVEButtonUnitItem>();
            m_ListUnitCard.Clear();
        }
        if (m_ListUnitCard != null) {
            m_ListUnitCard.Clear();
        }

        for (int i = 0; i < data.m_listUnit.Count; i++) {
            GameObject tempItem = GameObject.Instantiate(_uiPveUnitObject, _unitGrid.transform, false);
            tempItem.name += 1;
            PVEButtonUnitItem item = tempItem.GetComponent<PVEButtonUnitItem>();
            item.SetData(data.m_listUnit[i]);
            m_ListUnitCard.Add(item);
        }

        // Cards are sorted by ascending cost, then their sibling order is set to match before the
        // grid lays them out. List.Sort is not stable, so cards of equal cost may come out in any
        // order.
        m_ListUnitCard.Sort(SortDeckCard);
        Sort();
        _unitGrid.Reposition();
    }

    int SortDeckCard(PVEButtonUnitItem card1, PVEButtonUnitItem card2) {
        if (card1.nCost == card2.nCost) {
            return 0;
        } else {
            return (card1.nCost > card2.nCost ? 1 : -1);
        }
    }

    public void Sort() {
        for (int i = 0; i < m_ListUnitCard.Count; i++) {
            m_ListUnitCard[i].gameObject.transform.SetSiblingIndex(i);
        }
    }

    /// <summary>
    /// In scenario mode only the maximum changes and the current mana keeps its value; otherwise
    /// current mana is reset to startCost first.
    /// </summary>
    public void FirstSettingCost( int startCost, int enableCost, bool sinario = false) {
        
		if (!sinario)
		{
			m_UserManaSystem.PveCurrentSetting(startCost);
		}
        m_UserManaSystem.nManaMax = enableCost;
    }

    /// <summary>
    /// Sets both current and maximum mana to the same value, so the step starts with full mana.
    /// </summary>
    public void StartCostSetting( int enableCost ) {
        m_UserManaSystem.PveCurrentSetting(enableCost);
        m_UserManaSystem.nManaMax = enableCost;
    }

    /// <summary>
    /// The label shows current, paired with the max. Example: max 10 and current 7 shows 7 and 10.
    /// </summary>
    public void RefreshCost() {
        int jump = m_UserManaSystem.nManaCur;
        _costNumberLabel.text = string.Format(PVEUIString._unitCostLabel, jump, m_UserManaSystem.nManaMax);
    }

    public int PossibleCost() {
        return m_UserManaSystem.nManaCur;
    }

    #endregion

    #region Notice
    /// <summary>
    /// The label is always overwritten, even when hiding, so a hidden notice keeps no old text.
    /// </summary>
    public void ViewMiniNotice( bool view, string text = "", bool tweenEnable = false ) {
        _miniNotice.SetActive(view);
        _miniNoticeLabel.text = text;
    }
    #endregion

    #region Hero Info Element
    /// <summary>
    /// These four arrays are filled by InitializeElement and BottomUIElement and indexed by hero
    /// slot in the event handlers.
    /// </summary>
    public PVEHeroTopItem[]     _heroInfoItem   = new PVEHeroTopItem[(int)PVEDefinition.HEROMAXCOUNT];
    public GameObject[]         _heroHeart      = new GameObject[(int)PVEDefinition.HEROMAXCOUNT];

    public PVEButtonHeroItem[]  _heroBottomItem = new PVEButtonHeroItem[(int)PVEDefinition.HEROMAXCOUNT];
    public UISkillIcon[]        _heroSkillItem = new UISkillIcon[(int)PVEDefinition.HEROMAXCOUNT];

    public void FirstHeroCall() {
        if (_heroBottomItem != null && _heroBottomItem[(int)PVEDefinition.HERO1] != null) {
            _heroBottomItem[(int)PVEDefinition.HERO1].AutoCall();
        }
    }
    #endregion

    #region MENU
    public void OnClickGameStart() {
        print("on click game start");
        PVEGame.Get().PlayInit();
        ViewGameStart(false, 0);
    }
    public void OnClickPause() {
        // Pause is refused during the pre-battle countdown and while the step banner is shown.
        // Setting timeScale to 0 also stops every Time.deltaTime-driven update in this class.
        if (_gamestartCheck || _stepReadyObject.activeSelf) {
            return;
        }
        Time.timeScale = 0.0f;
        PVEUIManager.Get().ViewPause( true );
    }

    public void ViewStepTime( bool view ) {
        _stepTimeObject.SetActive(view);
        _stepTimeView = view;
        _stepViewMinute = 0;
    }

    /// <summary>
    /// The first field is whole minutes and the second the remaining seconds of the step time, each
    /// padded to two digits: 125 s shows 02 : 05.
    /// </summary>
    public void UpdateStepTimeView() {
        if (!_stepTimeView) {
            return;
        }
        float gameTime = PVEStage.Get().GetStep().GetStepTime();
        int second = (int)gameTime / 60;
        int minute = (int)gameTime % 60;

        _stepTimeLabel.text = string.Format("{0:D2} : {1:D2}", second, minute);
    }
    #endregion

    #region BUTTON
    public void DeployButtonView( bool view ) {
        _buttonPos.gameObject.SetActive(view);
    }

    public void ClickDeployPos() {
        PVEMapManager.Get().ChangeSmallDeploy();
    }
    #endregion

    #region Internal Function

    /// <summary>
    /// Handlers act only on events for the user's own player type; param1 carries the deck, hero
    /// manager, entity or mana system depending on the event.
    /// </summary>
    public void WorldEventListener(WORLD_EVENT_TYPE eEventType, object param1, object param2) 
    {
        switch (eEventType)
        {
            // 손패 초기화.
            case WORLD_EVENT_TYPE.GAME_DECK_SYSTEM_INIT:
                {
                    // The deck data is cast directly, so any other type in param1 throws here.
                    InGameDeckData data = (InGameDeckData)param1;
                    if (data.ePlayerType == GameWorld.Get().eUserPlayerType)
                    {
                        InitUnitData(data);
                    }
                }
                break;
				case WORLD_EVENT_TYPE.GAME_HERO_SYSTEM_INIT:
				{
					HeroManageSystem manager = (HeroManageSystem)param1;
					if (manager.ePlayerType == GameWorld.Get().eUserPlayerType)
					{
						// Hero info fills bottom and top slots by list position; a list longer
						// than the slot arrays would run past their end.
						for (int i = 0; i < manager.listPlayerHeroInfo.Count; i++)
						{
							_heroBottomItem[i].SetData(manager.listPlayerHeroInfo[i], i);
                            _heroInfoItem[i].SetData(manager.listPlayerHeroInfo[i], i);
						}
					}
				}
				break;

            case WORLD_EVENT_TYPE.HERO_CREATE:
                {
                    print("pve ui HERO_CREATE");
                    Entity hero = param1 as Entity;
                    if (GameWorld.Get().eUserPlayerType == hero.GetPlayerType())
                    {
                        int count = 0;
                        // When a hero is created every slot swaps its bottom button for a skill
                        // icon with that slot's skill; slots whose button is not selected are
                        // greyed on the top bar, and selected ones are counted.
                        for (int i = 0; i < (int)PVEDefinition.HEROMAXCOUNT; i++)
                        {
                            {
                                _heroBottomItem[i].gameObject.SetActive(false);

                                _heroSkillItem[i].gameObject.SetActive(true);
                                _heroSkillItem[i].SetSkillData(hero.GetSkillInformation(i), hero.ePlayerType, hero.m_talentSkillID);
                                _heroSkillItem[i].PlayBtnEffect();
                                if (!_heroBottomItem[i].GetSelected())
                                {
                                    _heroInfoItem[i].DisableState();
                                }
                                else
                                {
                                    count++;
                                }
                            }
                        }
                        // Hides one heart per selected hero, starting from index 0.
                        for (int i = 0; i < count; i++)
                        {
                            _heroHeart[i].gameObject.SetActive(false);
                        }
                    }
                }
                break;

            case WORLD_EVENT_TYPE.HERO_DIE:
                {
                    print("pve ui HERO_DIE");
                    Entity   hero = param1 as Entity;
                    if (GameWorld.Get().eUserPlayerType == hero.GetPlayerType())
                    {
                        // On hero death each slot returns to its bottom button; a selected hero
                        // whose state is not idle is marked dead on both widgets, every other slot
                        // becomes usable again.
                        for (int i = 0; i < (int)PVEDefinition.HEROMAXCOUNT; i++)
                        {
                            
                                _heroBottomItem[i].gameObject.SetActive(true);
                                _heroSkillItem[i].gameObject.SetActive(false);

                                if ( _heroBottomItem[i].GetSelected() && _heroBottomItem[i].GetHeroState() != PVEDefinition.HERO_STATE.HS_IDLE )
                                {
                                    _heroBottomItem[i].DeathState();
                                    _heroInfoItem[i].DeathState();
                                }
                                else
                                {
                                    _heroBottomItem[i].AbleState();
                                    _heroInfoItem[i].EnableState();
                                }
                            
                        }
                    }
                }
                break;

                case WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_INIT:
                {
                    print("pve ui GAME_MANA_SYSTEM_INIT");
                    GameManaSystem manager = (GameManaSystem)param1;
                    if (GameWorld.Get().eUserPlayerType == manager.ePlayerType)
                    {
                        m_UserManaSystem = manager;

                        // With no steps the mana values are left as the system set them; otherwise
                        // current and maximum both take the current step's enableCost.
                        if (GameWorld.Get().GetPveInfo().GetAllStepCount() != 0) {
                            m_UserManaSystem.PveCurrentSetting(GameWorld.Get().GetPveInfo().GetCurStepInfo().enableCost);
                            m_UserManaSystem.nManaMax = GameWorld.Get().GetPveInfo().GetCurStepInfo().enableCost;
                        }
                    }
                }
                break;

                case WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_DATA_CHANGE:
                {
                    // Change events before the mana system is captured are ignored.
                    if (m_UserManaSystem == null)
                        break;
                    
                    print("pve ui GAME_MANA_SYSTEM_DATA_CHANGE  " + m_UserManaSystem.nManaMax );

                    // 유저의 마나 데이터가 변경.
                    RefreshCost();
                }
                break;

                case WORLD_EVENT_TYPE.UNIT_DIE:
                {
                    Entity unit = param1 as Entity;
                    if (GameWorld.Get().eUserPlayerType == unit.GetPlayerType()) {
                        // Returns the unit's cost split per spawned unit: cost 6 with quantity 3
                        // passes 2 to PveCurrentManaFix, then refreshes the label.
                        int mana = (int)unit.GetParameterData(EntityParameter.NAME.Cost);
                        int count = (int)unit.GetParameterData(EntityParameter.NAME.Quantity);
												int rev  = mana / count;
                        m_UserManaSystem.PveCurrentManaFix(rev);
                        
                        RefreshCost();
                    }
                }
                break;

                case WORLD_EVENT_TYPE.UNIT_CREATE:
                {
                    Entity unit = param1 as Entity;
                    if (GameWorld.Get().eUserPlayerType == unit.GetPlayerType()) {
                        // Creating a unit only refreshes the label; any cost change comes from the
                        // mana system itself.
                        RefreshCost();
                    }
                }
                break;
        }
    }

    #endregion
}

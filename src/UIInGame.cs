/*
 * Turns gameplay events from the world event manager into the battle HUD: floating damage, heal
 * and mana numbers, HP bars for new heroes and units, system notices, hero-death banners, the
 * sudden-death countdown and the tower status icons. Awake publishes the static instance and
 * subscribes WorldEventListener. Start builds the prefab factory that the listener's display paths
 * use, and through InitNotification subscribes WorldEventListenerForNotify. Floating numbers for
 * one object are staggered by counting its earlier entries in a list that Update empties each
 * frame. One lastNotifyCode, shared by ShowSystemNotify, DisableSystemNotify and EndTween, records
 * which system notice is current.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 인게임 중 플레이어가 조작할 수 있는 UI 객체들을 관리하는 스크립트
/// </summary>
public class UIInGame : MonoBehaviour
{
    /// <summary>
    /// Used only when the game state becomes PVP_UI_OUT, where CallVs is invoked on it; it may stay
    /// null.
    /// </summary>
    public UIPanel_PVPBattleSearchGameScene m_pvpBattleSearch = null;
    /// <summary>
    /// Hidden in Start when assigned.
    /// </summary>
    public GameObject m_messagePopup;
    public GameObject[] m_UIComponent;
    /// <summary>
    /// Created in Start; the integer ids it hands out are the PREFABS values registered there.
    /// </summary>
    private InGameResourceFactory m_UIResourceFactory = null; /* Prefab 관리 */

    /// <summary>
    /// Each member name is also the prefab path under "UI/", and its ordinal is the factory id, so
    /// reordering or renaming members changes which asset is loaded; Max only marks the count and
    /// is never registered.
    /// </summary>
    private enum PREFABS
    {                                                                                                
        UI_InGame_HpBar = 0,
        UI_InGame_DamageText,
        UI_InGame_CriticalDamageText,
        UI_InGame_SkillDamageText,
        UI_InGame_HealText,

        UI_InGame_Heal_Plus,
        Max
    }

    //테스트용 전방 로비 출전 포지션 변경 버튼
    public GameObject objUp = null;
    /// <summary>
    /// ChangeSwitchBtn always activates exactly one of objUp and objDown, so at most one of them
    /// shows the current summon direction.
    /// </summary>
    public GameObject objDown = null;
    /// <summary>
    /// Flipped only for Player1; for the other side ChangeSwitchBtn leaves its flip as it was.
    /// </summary>
    public UISprite spriteUpDownBG = null;

    /// <summary>
    /// Stays visible until Update sees Time.time pass fEndPopupTime.
    /// </summary>
    public GameObject objWifiPopup = null;	//Wifi 에러 팝업

    /// <summary>
    /// Object IDs that received a floating number since this component's last Update, one entry per
    /// event, so the same ID repeats; GetDamageOccureCount reads it to stagger numbers.
    /// </summary>
    private List<int> m_listDamageOccure = new List<int>();

    /// <summary>
    /// Absolute Time.time at which the Wifi popup is hidden; ShowWifiPopup sets it to the current
    /// time plus 1.5 seconds.
    /// </summary>
    private float fEndPopupTime = 0.0f;

    /// <summary>
    /// Text code of the system notice now treated as current, 0 meaning none; ShowSystemNotify
    /// skips a repeat of it and DisableSystemNotify acts only on it.
    /// </summary>
    int lastNotifyCode = 0;

    public GameObject objMyHeroDead = null;	//내 영웅 사망 시
    public GameObject objEnemyHeroDead = null;  // 영웅 부활 시 
    /// <summary>
    /// Local position of objMyHeroDead captured once in InitNotification; both death banners start
    /// their rise from it.
    /// </summary>
    Vector3 posDeadOrigin = Vector3.zero;

    public GameObject objSystemNotify = null;
    /// <summary>
    /// Cached in InitNotification from the child named "Label" under objSystemNotify.
    /// </summary>
    UILabel labelSystemNotify = null;


    public GameObject objCount5 = null;
    /// <summary>
    /// Shown and replayed on every countdown tick from 1 to 5.
    /// </summary>
    public ParticleSystem effectCount5 = null;

    public GameObject objSuddenDeath = null;
    public GameObject objSuddenDeathEffectBottom = null;
    public GameObject objSuddenDeathEffectTop = null;

    public GameObject objNormalPhase = null;

    public GameObject objTimeOver = null;

    /// <summary>
    /// Blue arrays are for the user's own side and Red arrays for the opponent; the code reads only
    /// indices 0 and 1, so each array needs at least two elements.
    /// </summary>
    public GameObject[] objBlueTower = null;
    public GameObject[] objBlueTowerBurn = null;
    public GameObject[] objBlueTowerLight = null;

    public GameObject[] objRedTower = null;
    public GameObject[] objRedTowerBurn = null;
    public GameObject[] objRedTowerLight = null;

    /// <summary>
    /// Hidden when the time-over direction event arrives.
    /// </summary>
    public GameObject objTime;

    /// <summary>
    /// Shown by ReadyStart for three seconds and hidden again in Start, StartEnd and Start_End_End.
    /// </summary>
    public GameObject GroupReady;

    //임시용 진 UI
    public UILabel m_labelBtnText;

    public GameObject m_DebugPanel;

    /// <summary>
    /// Returns whatever the latest Awake stored, so it is null until an instance has woken.
    /// </summary>
    public static UIInGame Get() { return m_Instance; }

    //==============================================================
    /// <summary>
    /// 이 화면에서 프리팹 자원 관리할 객체를 반환
    /// </summary>
    public InGameResourceFactory UIResourceManager
    {
        get { return m_UIResourceFactory; }
    }

    /// <summary>
    /// Overwritten by each Awake, so with two instances the later one wins.
    /// </summary>
    private static UIInGame m_Instance = null;

    // Use this for initialization
    void Awake()
    {                                
        if( m_Instance != this )
        {
            m_Instance = this;
        }

        // The main listener is attached here, while the notice listener is attached later from
        // Start through InitNotification.
        AddEventListeners();
        CheckDebug();
    }

    void Start()
    {        
        m_UIResourceFactory = new InGameResourceFactory(this.gameObject, null);

        // Enum.GetNames orders names by underlying value, so index j holds the name whose value is
        // j; for j = 1 the path registered is "UI/UI_InGame_DamageText", and "Max" at the end is
        // skipped by the loop bound.
        string[] arrPrefabs = System.Enum.GetNames(typeof(PREFABS));

        for( int j =0; j < (int)PREFABS.Max; j++ )
        {
            m_UIResourceFactory.AddResourcePrefab(j, "UI/" + arrPrefabs[j]);                        
        }

        // InitNotification uses objMyHeroDead, objEnemyHeroDead, objCount5, effectCount5 and
        // objSystemNotify without null checks, so they must be assigned in the scene.
        InitNotification();
        // The optional overlays are null-checked and start hidden, while the normal phase overlay
        // starts visible.
        if (GroupReady != null)
        {
            GroupReady.SetActive(false);
        }
        if (objWifiPopup != null)
        {
            objWifiPopup.SetActive(false);
        }
        if (objSuddenDeath != null )
        {
            objSuddenDeath.SetActive(false);
        }
        if (objTimeOver != null)
        {
            objTimeOver.SetActive(false);
        }
        if (m_messagePopup != null)
        {
            m_messagePopup.SetActive(false);
        }
        if (objNormalPhase != null)
        {
            objNormalPhase.SetActive(true);
        }
    }

    /// <summary>
    /// Emptying the list here limits staggering to numbers raised between two Updates, so a new
    /// frame's first number for an object gets no delay.
    /// </summary>
    void Update()
    {
        //UI를 위한 데미지 Occure 리스트를 다 돌고 나면 클리어 하여 준다
        m_listDamageOccure.Clear();

        if (objWifiPopup != null)
        {
            if(objWifiPopup.activeSelf)
            {
                // Because ShowWifiPopup pushes fEndPopupTime forward on every call, repeated
                // errors keep the popup up until 1.5 seconds after the last one.
                if( fEndPopupTime < Time.time )
                {
                    objWifiPopup.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Shows the summon direction for index nIndex: for Player1 index 1 means up, for the other
    /// side index 0 means up, the same mapping OnClickTower uses. Example: Player1 with index 1
    /// shows objUp and clears the background flip; Player2 with index 1 shows objDown and leaves
    /// the flip alone.
    /// </summary>
    public void ChangeSwitchBtn(int nIndex, SSGPlayerType eType )
    {
        // With the guide active, a true GetSwapTouch skips the whole refresh and the buttons keep
        // their old state; otherwise the two guide events fire before the buttons change.
        if (InGameGuide.Get().Use())
        {
            if (InGameGuide.Get().GetSwapTouch())
                return;

            InGameGuide.Get().SetEvent(9990408);
            InGameGuide.Get().SetEvent(9990414);
        }

        if (eType == SSGPlayerType.Player1)
        {
            if (nIndex == 1)
            {
                objUp.SetActive(true);
                objDown.SetActive(false);
                spriteUpDownBG.flip = UIBasicSprite.Flip.Nothing;
                return;
            }
            else
            {
                objUp.SetActive(false);
                objDown.SetActive(true);
                spriteUpDownBG.flip = UIBasicSprite.Flip.Vertically;
                return;
            }
        }
        else
        {
            if( nIndex == 0 )
            {
                objUp.SetActive(true);
                objDown.SetActive(false);
                return;
            }
            else
            {
                objUp.SetActive(false);
                objDown.SetActive(true);
                return;
            }
        }
    }

    /// <summary>
    /// Toggles the user's summon position through ChangePos, then reads the resulting index back so
    /// the buttons follow the manager rather than a local guess.
    /// </summary>
    public void OnClickChangeSummonPos()
    {
        // ChangeSwitchBtn, called at the end, repeats this same guide check and fires the same two
        // events again.
        if (InGameGuide.Get().Use())
        {
            if (InGameGuide.Get().GetSwapTouch())
                return;

            InGameGuide.Get().SetEvent(9990408);
            InGameGuide.Get().SetEvent(9990414);
        }

        SSGPlayerType eType = GameWorld.Get().eUserPlayerType;
        SummonPositionManager summon = GameWorld.Get().GetGameManager().GetSummonPositonManager(eType);

        summon.ChangePos();
        ChangeSwitchBtn(summon.GetPosIndex(), eType );
    }

    /// <summary>
    /// Sets the index from the clicked object's name, "up" or "down"; any other name leaves the
    /// index unchanged but the buttons are still refreshed from it.
    /// </summary>
    public void OnClickTower(GameObject obj)
    {
        if(obj == null)
            return;

        SummonPositionManager summon = GameWorld.Get().GetGameManager().GetSummonPositonManager(GameWorld.Get().eUserPlayerType);

        // Player1 maps "up" to index 1 and the other side maps it to 0, mirroring ChangeSwitchBtn
        // so the button pressed becomes the one shown.
        if( GameWorld.Get().eUserPlayerType == SSGPlayerType.Player1 )
        {
            switch(obj.name )
            {
                case "up":
                    summon.SetPosIndex(1);
                    break;
                case "down":
                    summon.SetPosIndex(0);
                    break;
            }
        }
        else
        {
            switch (obj.name)
            {
                case "up":
                    summon.SetPosIndex(0);
                    break;
                case "down":
                    summon.SetPosIndex(1);
                    break;
            }
        }
        ChangeSwitchBtn(summon.GetPosIndex(), GameWorld.Get().eUserPlayerType);
    }

    /// <summary>
    /// Each call restarts the 1.5 second window; objWifiPopup is dereferenced directly here, so it
    /// must be assigned before this is called.
    /// </summary>
    public void ShowWifiPopup()
    {
        fEndPopupTime = Time.time + 1.5f;
        if (objWifiPopup.activeSelf == false)
        {
            objWifiPopup.SetActive(true);
        }
    }

    /// <summary>
    /// Every event type here goes to the same WorldEventListener, which switches on the type; the
    /// notice events use a separate listener registered in InitNotification.
    /// </summary>
    public void AddEventListeners()
    {
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_STATE_CHANGE, WorldEventListener);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_CREATE_COMMAND, WorldEventListener);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_CREATE, WorldEventListener);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.UNIT_CREATE, WorldEventListener);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.OBJECT_DAMAGE_OCCURE, WorldEventListener);  
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.OBJECT_HEAL_OCCURE, WorldEventListener);

        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.MANA_PLUS_OCCURE, WorldEventListener);
    }


    /// <summary>
    /// Linear count of how many times nObjID appears in the current frame's list. Example: with the
    /// list [7, 3, 7], ID 7 gives 2, so the next number for object 7 waits 0.2 seconds.
    /// </summary>
    private int GetDamageOccureCount(int nObjID)
    {
        int nCount = 0;

        for (int j = 0; j < m_listDamageOccure.Count; j++)
        {
            if (m_listDamageOccure[j] == nObjID)
            {
                nCount++;
            }
        }

        return nCount;
    }

    /// <summary>
    /// Waits nDelayCount × 0.1 seconds, chooses a prefab and depth from type and the attack's font
    /// type, parents the new object, then hands position and amount to its display script. Depths
    /// used: additional 38 or 39 when critical, normal 40, heal 41, critical 42, skill 43, mana 50.
    /// </summary>
    IEnumerator DisplayDamage(int nDelayCount, int type, GameHealDamageManager.GameHealDamageData dataDamage, int nAmount, Vector3 pos)
    {
        yield return new WaitForSeconds(nDelayCount * 0.1f);

        GameObject objDamageText = null;
        int nDepth = 0;
        bool bAddtional = false;
        bool bHero = false;


        Entity entityTarget;

        // Mana events pass null data, so bHero stays false for them; otherwise the target looked
        // up by ID decides whether the hero styling flag is set.
        if (dataDamage != null)
        {
            entityTarget = GameWorld.Get().GetGameWorldObjectByID(dataDamage.m_nTargetID) as Entity;
            if( entityTarget != null )
            {
                if( entityTarget.eEntityType == ENTITY_TYPE.HERO )
                    bHero = true;
            }
        }

        if (type == (int)GameHealDamageManager.GameHealDamageData.RATE_TYPE.MANA_PLUS)
        {
            objDamageText = m_UIResourceFactory.CreateResource((int)PREFABS.UI_InGame_Heal_Plus);
            nDepth = 50;
        }
        else if (type == (int)GameHealDamageManager.GameHealDamageData.RATE_TYPE.HEAL)
        {
            // Critical and non-critical heals get the same prefab and depth here.
            if (dataDamage.m_bCriticalDamage)
            {
                objDamageText = m_UIResourceFactory.CreateResource((int)PREFABS.UI_InGame_HealText);
                nDepth = 41;
            }
            else
            {
                objDamageText = m_UIResourceFactory.CreateResource((int)PREFABS.UI_InGame_HealText);
                nDepth = 41;
            }


        }
        else
        {
            // The damage path reads dataDamage.m_AttackSkillInfo, so it needs non-null data, which
            // the damage event always passes.
            switch (dataDamage.m_AttackSkillInfo.m_eFontType)
            {
                case SkillActive.FontType.none:
                    // With font type none, normal attacks choose between critical and plain text
                    // by the critical flag, while skill hits use the skill text.
                    if (dataDamage.m_bNormalAttack)
                    {
                        if (dataDamage.m_bCriticalDamage)
                        {
                            objDamageText = m_UIResourceFactory.CreateResource((int)PREFABS.UI_InGame_CriticalDamageText);
                            nDepth = 42;
                        }
                        else
                        {
                            objDamageText = m_UIResourceFactory.CreateResource((int)PREFABS.UI_InGame_DamageText);
                            nDepth = 40;
                        }
                    }
                    else
                    {
                        objDamageText = m_UIResourceFactory.CreateResource((int)PREFABS.UI_InGame_SkillDamageText);
                        nDepth = 43;
                    }
                    break;
                case SkillActive.FontType.skill:
                    objDamageText = m_UIResourceFactory.CreateResource((int)PREFABS.UI_InGame_SkillDamageText);
                    nDepth = 43;
                    break;
                case SkillActive.FontType.additional:
                    // Additional hits reuse the plain and critical prefabs at lower depths, and
                    // this flag passes that difference on to SetData.
                    bAddtional = true;
                    if (dataDamage.m_bCriticalDamage)
                    {
                        objDamageText = m_UIResourceFactory.CreateResource((int)PREFABS.UI_InGame_CriticalDamageText);
                        nDepth = 39;
                    }
                    else
                    {
                        objDamageText = m_UIResourceFactory.CreateResource((int)PREFABS.UI_InGame_DamageText);
                        nDepth = 38;
                    }
                    break;
                case SkillActive.FontType.normal:

                    objDamageText = m_UIResourceFactory.CreateResource((int)PREFABS.UI_InGame_DamageText);
                    nDepth = 40;
                    break;
            }
        }

        // An object returned without a parent is attached to this HUD's parent so it lives in the
        // same UI hierarchy.
        if (objDamageText.transform.parent == null)
        {
            objDamageText.transform.SetParent(this.gameObject.transform.parent);
        }

        // Relies on the damage and heal rate types having values below MANA_PLUS, so both go to
        // UIDamageText, with the heal flag telling them apart.
        if ( type < (int)GameHealDamageManager.GameHealDamageData.RATE_TYPE.MANA_PLUS)
        {
            UIDamageText objScriptDamageText = objDamageText.GetComponent(typeof(UIDamageText)) as UIDamageText;
            objScriptDamageText.SetData(pos, nAmount, nDepth, type == (int)GameHealDamageManager.GameHealDamageData.RATE_TYPE.HEAL, bAddtional, bHero);
        }
        else if (type == (int)GameHealDamageManager.GameHealDamageData.RATE_TYPE.MANA_PLUS)
        {
            UIInGameManaPlus objmanaPlus = objDamageText.GetComponent(typeof(UIInGameManaPlus)) as UIInGameManaPlus;
            objmanaPlus.Show(pos, nDepth);
        }
    }

    /// <summary>
    /// param1 and param2 change meaning per event: an Entity and an amount for mana, heal or damage
    /// data and an amount for heal and damage, a state for state changes, a player type for hero
    /// commands, and an Entity for creation.
    /// </summary>
    public void WorldEventListener(WORLD_EVENT_TYPE eEventType, object param1, object param2)
    {
        switch (eEventType)
        {
            case WORLD_EVENT_TYPE.MANA_PLUS_OCCURE:
                {
                    Entity unit = param1 as Entity;
                    if (unit != null)
                    {
                        // Mana numbers use effect anchor 2 and move 2 units sideways by side: for
                        // Player1 an anchor at x = 10 gives x = 8, for the other side x = 12.
                        Vector3 pos = unit.objEntityController.m_listBaseEffectPosition[2].position;
                        if (unit.ePlayerType == SSGPlayerType.Player1)
                        {
                            pos.x = pos.x - 2.0f;
                        }
                        else
                        {
                            pos.x = pos.x + 2.0f;
                        }
                        // The count is taken before this ID is added, so the first number for an
                        // object in a frame has no delay and each later one waits 0.1 seconds
                        // longer.
                        StartCoroutine(DisplayDamage(GetDamageOccureCount(unit.nObjID), (int)GameHealDamageManager.GameHealDamageData.RATE_TYPE.MANA_PLUS, null, (int)param2, pos));
                        m_listDamageOccure.Add(unit.nObjID);
                    }
                }
                break;
            case WORLD_EVENT_TYPE.OBJECT_HEAL_OCCURE:                                
                {
                    //전송 타입 바꿈요~
                    GameHealDamageManager.GameHealDamageData dataDamage = (GameHealDamageManager.GameHealDamageData)param1;
                    //힐을 받은 대상
                    Entity entityObj = GameWorld.Get().GetGameWorldObjectByID(dataDamage.m_nTargetID) as Entity;                    
                    if (entityObj != null)
                    {
                        // Heal numbers use the same anchor and sideways offset as mana numbers.
                        Vector3 pos = entityObj.objEntityController.m_listBaseEffectPosition[2].position;
                        if (entityObj.ePlayerType == SSGPlayerType.Player1)
                        {
                            pos.x = pos.x - 2.0f;
                        }
                        else
                        {
                            pos.x = pos.x + 2.0f;
                        }
                        StartCoroutine(DisplayDamage(GetDamageOccureCount(entityObj.nObjID), (int)GameHealDamageManager.GameHealDamageData.RATE_TYPE.HEAL, dataDamage, (int)param2, pos));
                        m_listDamageOccure.Add(entityObj.nObjID);
                    }
                }                                
                break;
            case WORLD_EVENT_TYPE.OBJECT_DAMAGE_OCCURE:
                {
                    //전송 타입 바꿈요~
                    GameHealDamageManager.GameHealDamageData dataDamage = (GameHealDamageManager.GameHealDamageData)param1;
                    // 대미지를 받은 대상
                    Entity entityObj = GameWorld.Get().GetGameWorldObjectByID(dataDamage.m_nTargetID) as Entity;

                    // Damage numbers use effect anchor 0 with no sideways offset, unlike heal and
                    // mana.
                    if (entityObj != null)
                    {
                        // 대미지 표시는 Entity의 모델과 가까운 딜리게이트 표시로 변경
                        StartCoroutine(DisplayDamage(GetDamageOccureCount(entityObj.nObjID), (int)GameHealDamageManager.GameHealDamageData.RATE_TYPE.DAMAGE, dataDamage, (int)param2, entityObj.objEntityController.m_listBaseEffectPosition[0].position));
                        // Recorded after the coroutine starts so the next damage to this object in
                        // the same frame is delayed one step more.
                        m_listDamageOccure.Add(entityObj.nObjID);                        

                        // The guide counts hits on heroes and towers, keyed by the side of the
                        // entity that was damaged.
                        if (InGameGuide.Get().Use())
                        {
                            if (entityObj.eEntityType == ENTITY_TYPE.HERO)
                            {
                                InGameGuide.Get().CheckValue(InGameGuide.CheckType.HIT_HERO, 1, entityObj.ePlayerType);
                            }
                            else if (entityObj.eEntityType == ENTITY_TYPE.STRUCTURE_TOWER)
                            {
                                InGameGuide.Get().CheckValue(InGameGuide.CheckType.HIT_TOWER, 1, entityObj.ePlayerType);
                            }
                        }
                    }
                }                
                break;
            case WORLD_EVENT_TYPE.GAME_STATE_CHANGE:
                {
                    // param1 carries the new GameManager state for this event.
                    GameManager.GameState eState = (GameManager.GameState)param1;
                    switch (eState)
                    {
                        case GameManager.GameState.PVP_UI_OUT:
                            if(m_pvpBattleSearch != null)
                                m_pvpBattleSearch.CallVs();
                            break;
                        case GameManager.GameState.PREPARE:

                            // The effect plays only during a running tutorial whose current index
                            // is 1.
                            if (TutorialManager.Get() != null && TutorialManager.Get().isPlay() && TutorialManager.Get().GetNowTutoIndex() == 1)
                            {
                                UIEffPlayerManager.Get().play("초반막기");
                            }

                            //start버튼 누르면 리플레이는 출전 방향 버튼이 필요가 없어서. || 출전 방향 버튼 안보이게
                            if (GameWorldInterface.Get().ReplayMode == false)
                            {
                                // Outside replay mode the direction buttons are synced with the
                                // user's current summon index before the ready sequence starts.
                                SummonPositionManager summon = GameWorld.Get().GetGameManager().GetSummonPositonManager(GameWorld.Get().eUserPlayerType);
                                ChangeSwitchBtn(summon.GetPosIndex(), GameWorld.Get().eUserPlayerType);
                            }

                            // Starts the VS sounds, the delayed ready group and the stage start
                            // music.
                            Ready_Start();
                            break;
                        case GameManager.GameState.UNIT_INIT_DEPLOY:
                            break;
                        case GameManager.GameState.PLAY:
                            // Unlike most managers here, TutorialManager is null-checked before
                            // use.
                            if (TutorialManager.Get() != null)
                            {
                                TutorialManager.Get().AutoPlayTutorial();
                            }

                            if (InGameGuide.Get().Use())
                            {
                                InGameGuide.Get().StartTime(InGameGuide.CheckType.PLAY_TIME, GameWorld.Get().eUserPlayerType);
                            }
                            break;
                        case GameManager.GameState.GAMEOVER:
                            break;
                    }
                }
                break;
            case WORLD_EVENT_TYPE.HERO_CREATE_COMMAND:
                // Only the user's own hero command counts; with the guide active it sends a guide
                // event, otherwise it dismisses notice 9990305, which DisableSystemNotify does
                // only if that notice is current.
                if (GameWorld.Get().eUserPlayerType == (SSGPlayerType)param1)
                {
                    if (InGameGuide.Get().Use())
                    {
                        InGameGuide.Get().SetEvent(9990413);
                    }
                    else
                    {
                        // 영웅 출전 명령 없애기
                        DisableSystemNotify(9990305);
                    }
                }

                break;
            case WORLD_EVENT_TYPE.HERO_CREATE:
                {
                    // Heroes and units are handled identically: a new HP bar prefab is created and
                    // bound to the entity, and the hard cast requires param1 to be an Entity.
                    Entity unit = (Entity)param1;
                    GameObject obj = m_UIResourceFactory.CreateResource((int)PREFABS.UI_InGame_HpBar);
                    UIHpBarControl hpbar = obj.GetComponent(typeof(UIHpBarControl)) as UIHpBarControl;
                    hpbar.SetEntity(unit);                                        
                }                
                break;
            case WORLD_EVENT_TYPE.UNIT_CREATE:
                {
                    Entity unit = (Entity)param1;
                    GameObject obj = m_UIResourceFactory.CreateResource((int)PREFABS.UI_InGame_HpBar);
                    UIHpBarControl hpbar = obj.GetComponent(typeof(UIHpBarControl)) as UIHpBarControl;
                    hpbar.SetEntity(unit);                    
                }                
                break;
        }
    }

    /// <summary>
    /// Localizes and hides both death banners, hides the countdown and its effect, records the
    /// banner start position, caches the notice label and subscribes the notice listener; it runs
    /// once, from Start.
    /// </summary>
    public void InitNotification()
    {
        UILabel label = UnityUtil.FindChildComponent<UILabel>(objMyHeroDead, "Label");
        label.text = LocalizationManager.Instance.GetTextValue(9990301, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
        objMyHeroDead.SetActive(false);

        objCount5.SetActive(false);
        effectCount5.gameObject.SetActive(false);

        label = UnityUtil.FindChildComponent<UILabel>(objEnemyHeroDead, "Label");
        label.text = LocalizationManager.Instance.GetTextValue(9990302, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
        objEnemyHeroDead.SetActive(false);

        // Captured before any banner tween has run, so every ShowHeroNotify restarts from the same
        // resting spot.
        posDeadOrigin = objMyHeroDead.transform.localPosition;

        labelSystemNotify = UnityUtil.FindChildComponent<UILabel>(objSystemNotify, "Label");

        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_DIE, WorldEventListenerForNotify);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_SYSTEMBUFF_CHANGE, WorldEventListenerForNotify);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_POP_MESSAGE, WorldEventListenerForNotify);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_SUDDEN_DEATH_ENTER_COUNT, WorldEventListenerForNotify);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_SUDDEN_DEATH_ENTER, WorldEventListenerForNotify);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_COREOBJECT_DESTROYED, WorldEventListenerForNotify);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.DIRECTION_REQUEST_PVP_GAMEOVER_TIMEOVER, WorldEventListenerForNotify);
    }

    /// <summary>
    /// Shows the user's or the enemy's death banner and replays its three tweens: a 40 unit rise
    /// and a fade over 1.3 seconds, and a scale over 1.0 second.
    /// </summary>
    public void ShowHeroNotify( bool myHero )
    {
        GameObject target;

        if( myHero )
        {
            target = objMyHeroDead;
        }
        else
        {
            target = objEnemyHeroDead;
        }

        target.SetActive(true); 
        TweenPosition tPos = (target.GetComponent(typeof(TweenPosition))as TweenPosition );
        TweenScale tScale = (target.GetComponent(typeof(TweenScale)) as TweenScale);
        TweenAlpha tAlpha = (target.GetComponent(typeof(TweenAlpha)) as TweenAlpha);

        // The TweenPosition endpoints are fields, so y can be raised in place. Example: an origin
        // of (0, 100, 0) gives from (0, 100, 0) and to (0, 140, 0).
        tPos.from = posDeadOrigin;
        tPos.to = posDeadOrigin;
        tPos.to.y += 40.0f;

        // 트윈 타이밍 수칙에 맞게 변경
        tPos.duration = 1.3f;
        tScale.duration = 1.0f;
        // 투명화 되는거까지 보여줘야되서 0.5 지연후 처리되는걸 고려
        tAlpha.duration = 1.3f;

        // Resetting before playing lets a second death restart the banner from the start, even if
        // the previous animation is still running.
        tPos.ResetToBeginning();
        tScale.ResetToBeginning();
        tAlpha.ResetToBeginning();

        tPos.PlayForward();
        tScale.PlayForward();
        tAlpha.PlayForward();
    }

    /// <summary>
    /// Hides the finished object, clears the game manager's hero message counters and forgets the
    /// current notice code; if nOnSkillMsg is set, notice 9990306 is then shown for 9999 seconds,
    /// which the reset code guarantees is not skipped.
    /// </summary>
    public void EndTween(GameObject obj)
    {
        obj.SetActive(false);

        GameWorld.m_Instance.GetGameManager().nHeroMakeMsg = 0;
        GameWorld.m_Instance.GetGameManager().m_nHeroCheckTime = 0;

        lastNotifyCode = 0;

        if (GameWorld.m_Instance.GetGameManager().nOnSkillMsg)
        {
            ShowSystemNotify(9990306, 9999f);
        }
    }

    /// <summary>
    /// Shows a localized notice box with a 0.3 second scale-in, hides the label until
    /// ShowSystemNotifyFont reveals it, delays the alpha tween by stayTime, records the code and
    /// plays a sound. With the default, stayTime is 3 seconds.
    /// </summary>
    public void ShowSystemNotify( int nTextCode , float stayTime = 3.0f )
    {
        // A repeat of the current code returns early, so repeated events neither restart the
        // animation nor replay the sound.
        if( lastNotifyCode == nTextCode )
            return;

        objSystemNotify.SetActive(true);
        labelSystemNotify.text = LocalizationManager.Instance.GetTextValue(nTextCode, LanguageDefine.Type.Common, LanguageDefine.StringType.name);

        labelSystemNotify.gameObject.SetActive(false);

        TweenScale tScale = (objSystemNotify.GetComponent(typeof(TweenScale)) as TweenScale);        
        tScale.duration = 0.3f;
        tScale.ResetToBeginning();
        tScale.PlayForward();

        //box
        TweenAlpha tAlpha = (objSystemNotify.GetComponent(typeof(TweenAlpha)) as TweenAlpha);
        tAlpha.ResetToBeginning();
        // The delay is set after the reset and before playing, so the box stays for stayTime
        // before its alpha tween runs.
        tAlpha.delay = stayTime;
        tAlpha.PlayForward();

        lastNotifyCode = nTextCode;

        SoundManager.Get().PlayEffect(SSGEffectType.UI_PVP_GetBuff);
    }

    /// <summary>
    /// Acts only when code is the non-zero current notice. Example: with 9990305 current, calling
    /// it with 9990303 does nothing. On a match it replays the alpha tween with no delay, clears
    /// the hero message counters and forgets the code.
    /// </summary>
    public void DisableSystemNotify (int code)
    {
        //이전 메시지가 사라지는 초기화에 후속 메시지가 날아갔을때 지워지면 그대로 메시지가 보이지 않는 문제가 생김
        //예를들면 영웅출전 & 바로해제 상황이 이런 타이밍

        //하지만 상화버프처럼 오랫동안 출력되는 메시지의 경우 다른 메시지로 인해 지우기가 불가능하면 불일치 상황이 계속 유지됨
        //box
        if (lastNotifyCode == 0 || lastNotifyCode != code )
            return;

        TweenAlpha tAlpha = (objSystemNotify.GetComponent(typeof(TweenAlpha)) as TweenAlpha);
        tAlpha.ResetToBeginning();
        tAlpha.delay = 0;
        tAlpha.PlayForward();

        GameWorld.m_Instance.GetGameManager().nHeroMakeMsg = 0;
        GameWorld.m_Instance.GetGameManager().m_nHeroCheckTime = 0;

        lastNotifyCode = 0;
    }

    /// <summary>
    /// Reveals the notice text that ShowSystemNotify hid and replays its alpha tween; the 0.3
    /// second duration is assigned after PlayForward is called.
    /// </summary>
    public void ShowSystemNotifyFont()
    {
        labelSystemNotify.gameObject.SetActive(true);

        TweenAlpha tAlpha = (labelSystemNotify.GetComponent(typeof(TweenAlpha)) as TweenAlpha);
        tAlpha.ResetToBeginning();
        tAlpha.PlayForward();
        tAlpha.duration = 0.3f;
    }

    /// <summary>
    /// Switches the HUD to sudden death: the warning sound and looping BGM start, the normal phase
    /// overlay and both tower icons of each side (indices 0 and 1) are hidden, and the sudden death
    /// overlay and its two effects are shown.
    /// </summary>
    public void ShowSuddenDeath()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_PVP_TimeLimit);
        SoundManager.Get().PlayBGM(SSGBGMType.TimeLimit, true, true);

        objNormalPhase.SetActive(false);

        for(int j =0; j < 2;j ++ )
        {
            objBlueTower[j].SetActive(false);
        }
        for (int j = 0; j < 2; j++)
        {
            objRedTower[j].SetActive(false);
        }

        objSuddenDeath.SetActive(true);

        objSuddenDeathEffectBottom.SetActive(true);
        objSuddenDeathEffectTop.SetActive(true);
    }

    /// <summary>
    /// Only counts 1 to 5 are shown; 0, negative values or values above 5 are ignored. The sprite
    /// name is built from the count, so 3 selects "Time_3".
    /// </summary>
    public void ShowSuddenDeathEnterCount(int nCount )
    {
        if( nCount <= 5 && nCount > 0)
        {
            SoundManager.Get().PlayEffect(SSGEffectType.UI_PVP_CountDown);

            objCount5.SetActive(true);

            TweenScale tScale = objCount5.GetComponent<TweenScale>();
            TweenAlpha tAlpha = objCount5.GetComponent<TweenAlpha>();
            UISprite sprite = objCount5.GetComponent<UISprite>();
            sprite.spriteName = "Time_" + nCount;

            tScale.ResetToBeginning();
            tScale.PlayForward();

            tAlpha.ResetToBeginning();
            tAlpha.PlayForward();

            effectCount5.gameObject.SetActive(true);
            effectCount5.Play();
        }
    }

    /// <summary>
    /// Handles the notice and phase events subscribed in InitNotification, keeping them separate
    /// from the combat feedback in WorldEventListener.
    /// </summary>
    public void WorldEventListenerForNotify(WORLD_EVENT_TYPE eEventType, object param1, object param2)
    {
        switch (eEventType)
        {
            case WORLD_EVENT_TYPE.DIRECTION_REQUEST_PVP_GAMEOVER_TIMEOVER:
                objTimeOver.SetActive(true);

                // Only towers still active, meaning not yet destroyed, get their light turned on
                // at time over.
                for (int j = 0; j < 2; j++)
                {
                    if (objBlueTower[j].activeSelf)
                    {
                        objBlueTowerLight[j].SetActive(true);
                    }
                }
                for (int j = 0; j < 2; j++)
                {
                    if (objRedTower[j].activeSelf)
                    {
                        objRedTowerLight[j].SetActive(true);
                    }
                }

                objTime.SetActive(false);

                break;

            case WORLD_EVENT_TYPE.GAME_SUDDEN_DEATH_ENTER_COUNT:
                {
                    // param1 carries the remaining count as an int.
                    int nCount = (int)param1;
                    ShowSuddenDeathEnterCount(nCount);
                }
                break;

            case WORLD_EVENT_TYPE.GAME_SUDDEN_DEATH_ENTER:
                ShowSuddenDeath();

                if (InGameGuide.Get().Use())
                {
                    // The guide is always credited for Player1 here, whatever the user's side.
                    InGameGuide.Get().CheckValue(InGameGuide.CheckType.SUDDEN_DEATH, 1, SSGPlayerType.Player1);
                }

                // The sudden death entry is also recorded in the PVP result data.
                GameWorld.Get().m_PVPResultData.SuddenDeath();
                break;

            case WORLD_EVENT_TYPE.HERO_DIE:
                {
                    Entity entity = (Entity)param1;
                    // The user's own hero dying shows the user banner; any other side shows the
                    // enemy banner.
                    SSGPlayerType player = entity.GetPlayerType();
                    //영웅이 죽었을때 부활 매시지 보여줌.
                    if (player == GameWorld.Get().eUserPlayerType)
                    {
                        ShowHeroNotify(true);

                    }
                    else
                    {
                        ShowHeroNotify(false);
                    }
                }
                break;
            case WORLD_EVENT_TYPE.GAME_POP_MESSAGE:
                {
                    // In replay mode every pop message is dropped.
                    if (GameWorld.Get().m_bReplay) { return; }

                    int nCode = (int)param1;

                    switch (nCode)
                    {
                        // Codes: 1 shows a text code, 2 hides one, 3 shows skill data with its own
                        // time, 4 dismisses whatever notice is current; other codes are ignored.
                        case 1:     //Show Message - Param = textCode
                            int nTextCode = (int)param2;
                            // A stay time of 99999 seconds keeps the notice until something
                            // disables it.
                            ShowSystemNotify(nTextCode, 99999.0f);
                            break;
                        case 2:     //Diable Message - Param = textCode
                            int nDisableCode = (int)param2;
                            DisableSystemNotify(nDisableCode);
                            break;
                        case 3:     //Skill Message
                            NotiData data = param2 as NotiData;
                            ShowSystemNotify(data.textCode, data.textTime);
                            break;
                        case 4:     //Hero Create complete
                            // Passing lastNotifyCode always matches, so any non-zero current
                            // notice is cleared.
                            DisableSystemNotify(lastNotifyCode);
                            break;
                    }
                }
                break;
            case WORLD_EVENT_TYPE.GAME_SYSTEMBUFF_CHANGE:
                {
                    // Only buff types 1 and 2 map to notices; other values are ignored.
                    int nType = (int)param1;

                    if( nType == 1 )
                    {
                        ShowSystemNotify(9990303);
                    }
                    else if( nType == 2 )
                    {
                        ShowSystemNotify(9990304);
                    }
                }
                break;
            case WORLD_EVENT_TYPE.GAME_COREOBJECT_DESTROYED:
                {
                    // param1 is the side that lost the core object and param2 is that object; the
                    // user's side updates blue icons and the opponent updates red ones, with the
                    // index chosen by side and by the sign of Position.nY. Example: a Player1 user
                    // losing a tower with nY = 5 burns blue 0; a Player2 user with nY = 5 burns
                    // blue 1; an opponent Player1 with nY > 0 burns red 1.
                    SSGPlayerType player = (SSGPlayerType)param1;
                    Entity pControl = (Entity)param2;
                    if(player == GameWorld.Get().eUserPlayerType )
                    {
                        if( GameWorld.Get().eUserPlayerType == SSGPlayerType.Player1 )
                        {
                            if( pControl.Position.nY > 0 )
                            {
                                objBlueTower[0].SetActive(false);
                                objBlueTowerBurn[0].SetActive(true);
                            }
                            else
                            {
                                objBlueTower[1].SetActive(false);
                                objBlueTowerBurn[1].SetActive(true);
                            }
                        }
                        else
                        {
                            if (pControl.Position.nY > 0)
                            {
                                objBlueTower[1].SetActive(false);
                                objBlueTowerBurn[1].SetActive(true);
                            }
                            else
                            {
                                objBlueTower[0].SetActive(false);
                                objBlueTowerBurn[0].SetActive(true);
                            }
                        }
                    }
                    else
                    {
                        if (player == SSGPlayerType.Player1)
                        {
                            if (pControl.Position.nY > 0)
                            {
                                objRedTower[1].SetActive(false);
                                objRedTowerBurn[1].SetActive(true);
                            }
                            else
                            {
                                objRedTower[0].SetActive(false);
                                objRedTowerBurn[0].SetActive(true);
                            }
                        }
                        else
                        {
                            if (pControl.Position.nY > 0)
                            {
                                objRedTower[0].SetActive(false);
                                objRedTowerBurn[0].SetActive(true);
                            }
                            else
                            {
                                objRedTower[1].SetActive(false);
                                objRedTowerBurn[1].SetActive(true);
                            }
                        }
                    }
                }
                break;
        }
    }
    
    /// <summary>
    /// After the initial wait, shows the ready group for three seconds, then hides it and switches
    /// to the looping battle BGM.
    /// </summary>
    IEnumerator ReadyStart(float time)
    {
        yield return new WaitForSeconds(time);
        GroupReady.SetActive(true);

        yield return new WaitForSeconds(3);
        GroupReady.SetActive(false);
        SoundManager.Get().PlayBGM(SSGBGMType.PVP_BGM_1, true,true);
    }



    /// <summary>
    /// Plays the PVP VS sound after the given delay; BattleSound2 does the same for the UI VS
    /// sound.
    /// </summary>
    IEnumerator BattleSound(float time)
    {
        yield return new WaitForSeconds(time);
        SoundManager.Get().PlayEffect(SSGEffectType.Sound_PVP_VS);
    }

    IEnumerator BattleSound2(float time)
    {
        yield return new WaitForSeconds(time);
        SoundManager.Get().PlayEffect(SSGEffectType.UI_PVP_VS);
    }

    /// <summary>
    /// Normal games play the UI VS sound at once, the other VS sound at 2.2 seconds and show the
    /// ready group at 0.5 seconds; a running tutorial plays only the UI VS sound, at 1 second, and
    /// shows the ready group at 0. Stage start music plays now and is replaced 3 seconds after the
    /// ready group appears.
    /// </summary>
    public void Ready_Start()
    {
        float wait = 0.5f;
        if (TutorialManager.Get() != null && TutorialManager.Get().isPlay() )
        {
            wait = 0;
            StartCoroutine(BattleSound2(1));
        }
        else
        {
            StartCoroutine(BattleSound(2.2f));
            StartCoroutine(BattleSound2(0));
        }
        
        StartCoroutine(ReadyStart(wait));
        SoundManager.Get().PlayBGM(SSGBGMType.Stage_Start);
    }

    /// <summary>
    /// The parameter shadows the field, so this hides whatever object it is given.
    /// </summary>
    public void StartEnd(GameObject GroupReady)
    {
        GroupReady.SetActive(false);
    }

    /// <summary>
    /// Does the same as the end of ReadyStart: hides the ready group and starts the looping battle
    /// BGM.
    /// </summary>
    public void Start_End_End()
    {
        GroupReady.SetActive(false);
        SoundManager.Get().PlayBGM(SSGBGMType.PVP_BGM_1, true, true);
    }


    /// <summary>
    /// Appends to the label text and never clears it, so successive calls accumulate.
    /// </summary>
    public void SetStopwatchText(string text)
    {
        m_labelBtnText.text += text;
    }


    /// <summary>
    /// Has no body, so the call from Awake has no effect.
    /// </summary>
    public void CheckDebug()
    {
    }
}

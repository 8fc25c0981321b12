/*
 * Draws a floating health bar for one entity and keeps it following that entity on screen.
 * SetEntity binds the entity, picks one of five child layouts by owner and entity type, measures
 * hero layouts and builds their tick marks, and hooks damage notifications. Update then refreshes
 * the HP fill each frame, and for heroes also a gray HP-plus-shield layer. This continues until HP
 * reaches zero, the entity dies or changes unit, or a PVP game ends. At that point ReturnResource
 * unhooks the entity, hides every layout and hands the object back to a pool chosen by game mode.
 */
using UnityEngine;

public class UIHpBarControl : InGameResourceFactoryItem
{
    /// <summary>
    /// Member names must match child object names under this bar, because Awake looks children up
    /// through Enum.GetNames. MAX only sizes the array and is never looked up.
    /// </summary>
    enum CHILD_OBJECT
    {
        Group_Hero_Me = 0,
        Group_Unit_Me,
        Group_Hero_enemy,
        Group_Unit_enemy,
        Group_Boss,
        MAX
    }

    private long m_nMaxHealthPoint;
    private long m_nCurHealthPoint;

    private Entity m_ettUnit;

    /// <summary>
    /// Indexed by CHILD_OBJECT.
    /// </summary>
    private GameObject[] objChild;

    private UISprite m_spriteHPBar;
    /// <summary>
    /// Despite the name this is a sprite. Its sprite name is set from the entity level.
    /// </summary>
    private UISprite m_labelLevel;
    private bool m_bSetData;

    /// <summary>
    /// Current HP plus shield. For a hero, the HP fill and the tick scale divide by the larger of
    /// this and max HP.
    /// </summary>
    private long m_nCurHealthPointBarrier;
    /// <summary>
    /// Last scale value recorded. Update compares against it to decide whether the ticks must be
    /// rebuilt.
    /// </summary>
    private long m_nCurHealthPointBarrierTemp;

    private GameObject myHpBar;
    private Transform spriteLineBig;
    private Transform spriteLineSmall;
    private Transform barrierGage;
    private Transform lineList;
    private UISprite m_spriteHPBarrierBar;

    /// <summary>
    /// Width used for tick spacing until OnFlush reads the real width of Sprite_Hp.
    /// </summary>
    private float m_barMaxWidth = 20f;

    private GameObject ActiveObject;

    private GameObject hitEffectObject;
    private TweenAlpha hitEffectAlpha;
    private TweenScale hitEffectScale;

    /// <summary>
    /// Tick spacing in HP points. With both values at 2000 the big/small ratio is 1, so every tick
    /// uses the big-line template.
    /// </summary>
    private int m_hpSmallPoint = 2000;
    private int m_hpBigPoint = 2000;

    /// <summary>
    /// Gray that the shield layer fades back to after its orange flash.
    /// </summary>
    private Color destColor = new Color(0.76f, 0.76f, 0.76f);
    /// <summary>
    /// Seconds before the fade begins. It drops to 0.1 when a new shield appears.
    /// </summary>
    private float m_waitColorTime = 2f;

    /// <summary>
    /// Passed to SetActive for non-hero groups. When false, those bars stay hidden until a hit
    /// shows them.
    /// </summary>
    private bool alwaysUseHpBar = true;

    string strHitEffectObjName = "Sprite_Target_Effect";

    /// <summary>
    /// Called only for hero layouts, so only heroes get tick marks and a shield layer.
    /// </summary>
    void SetMyHpBar(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        myHpBar = obj;
        OnFlush(myHpBar.transform);
    }

    /// <summary>
    /// Walks the layout tree depth first and caches named parts by Transform name. LineList builds
    /// its ticks the moment it is reached, using whatever line templates and width are cached at
    /// that point, so sibling order in the layout matters.
    /// </summary>
    void OnFlush(Transform trans)
    {
        // 각각의 눈금 
        switch (trans.name)
        {
            // 큰 눈금 만들기
            case "Sprite_Line_Big":
                spriteLineBig = trans;
                break;

            // 작은 눈금 만들기
            case "Sprite_Line_Small":
                spriteLineSmall = trans;
                break;

            // 눈금 자동으로 배치 하기 
            case "LineList":
                lineList = trans;
                MakeGraduation(trans);
                break;

            // 체력 바의 최대 넓이 
            case "Sprite_Hp":
                UISprite tempSpr = trans.GetComponent<UISprite>();
                if (tempSpr != null)
                {
                    m_barMaxWidth = tempSpr.localSize.x;
                }
                break;

            // 보호막의 넓이를 체력바에 추가 시키기 

            case "Sprite_Hp_Gray":
                barrierGage = trans;
                m_spriteHPBarrierBar = trans.GetComponent<UISprite>();
                break;
        }

        // 자식들에 대한 루틴
        for (int i = 0; i < trans.childCount; i++)
        {
            OnFlush(trans.GetChild(i));
        }

    }

    // HP 에 따른 단위를 표기해야함 (눈금)

    void MakeGraduation(Transform trans)
    {
        // Destroy is deferred to the end of the frame. Clearing the old ticks first keeps repeated
        // rebuilds from piling up.
        for (int i = 0; i < trans.childCount; i++)
        {
            Destroy(trans.GetChild(i).gameObject);
        }

        // The scale is the larger of HP-plus-shield and max HP, the same denominator Update uses
        // for the fills.
        long maxvalue = System.Math.Max(m_nCurHealthPointBarrier, m_nMaxHealthPoint);

        // Integer division: a scale of 10000 gives 5 ticks, and any scale under 2000 gives none.
        for (int i = 0; i < maxvalue / m_hpSmallPoint; i++)
        {
            Transform temp;

            // 큰 눈금 
            if (i % (m_hpBigPoint / m_hpSmallPoint) == 0)
            {
                temp = Instantiate(spriteLineBig, trans.transform);
            }
            // 작은 눈금 
            else
            {
                temp = Instantiate(spriteLineSmall, trans.transform);
            }

            temp.gameObject.SetActive(true);
            temp.name = "line_" + i;
            temp.parent = trans;

            // With a scale of 10000 and a width of 20, the interval is 20/5 = 4. Ticks land at x =
            // 0, 4, 8, 12 and 16 from the LineList origin.
            float interval = m_barMaxWidth / (maxvalue / m_hpSmallPoint);
            temp.localPosition = new Vector3((interval) * i, temp.localPosition.y, temp.localPosition.z);
        }

    }

    void Awake()
    {
        objChild = new GameObject[(int)CHILD_OBJECT.MAX];
        
        string[] ENUM_OBJECT_NAME = System.Enum.GetNames(typeof(CHILD_OBJECT));

        for (int i = 0; i < (int)CHILD_OBJECT.MAX; i++)
        {
            objChild[i] = UnityUtil.FindChildGameObject(this.gameObject, ENUM_OBJECT_NAME[i]);
            // Every group starts hidden, and SetEntity later shows the one that fits.
            objChild[i].SetActive(false);
        }

        // Update does nothing until SetEntity sets this flag.
        m_bSetData = false;

        // 게임 상태 리스너에 추가
        GameWorldEventManager.Get().AddListener(
            WORLD_EVENT_TYPE.GAME_STATE_CHANGE,
            new GameWorldEventManager.GameWorldOnEvent(WorldEventListener)
        );
    }

    /// <summary>
    /// Removing with a new delegate works because C# delegates compare equal by target and method.
    /// </summary>
    void OnDestroy()
    {
        // 게임 상태 리스너 제거
        GameWorldEventManager.Get().RemoveListener(
          WORLD_EVENT_TYPE.GAME_STATE_CHANGE,
          new GameWorldEventManager.GameWorldOnEvent(WorldEventListener)
        );
    }

    void Start() { }

    void Update()
    {
        int nBarrierValue = 0;

        if (m_bSetData == false)
        {
            return;
        }

        // Only heroes hide their bar while in the DEPLOY state.
        if (ActiveObject != null && m_ettUnit.eEntityType == ENTITY_TYPE.HERO)
        {
            if (m_ettUnit.GetCurrentState() == Entity.STATE.DEPLOY)
            {
                ActiveObject.SetActive(false);
            }
            else if (CanReshowActiveObject())
            {
                ActiveObject.SetActive(true);
            }
        }

        m_nCurHealthPoint = m_ettUnit.nCurHP;
        m_nMaxHealthPoint = m_ettUnit.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint);
        // This uses the shield total from the previous frame, since that total is updated below.
        // For example, HP 800, max 1000 and shield 300 give a total of 1100, so the HP fill is
        // 800/1100 ≈ 0.73.
        m_spriteHPBar.fillAmount = (float)m_nCurHealthPoint / System.Math.Max(m_nCurHealthPointBarrier, m_nMaxHealthPoint);

        if (m_ettUnit.eEntityType == ENTITY_TYPE.HERO)
        {
            ContinuousSkillComponent skillComponent = m_ettUnit.GetComponent(GameWorldObject.COMPONENT.SKILL_CONTINUOUSE) as ContinuousSkillComponent;
            if (skillComponent != null)
            {
                nBarrierValue = skillComponent.GetBarrier();
            }

            // The gray layer covers HP plus shield. In the example above it fills 1100/1100 = 1,
            // so the shield shows as gray beyond the HP fill.
            m_nCurHealthPointBarrier = m_nCurHealthPoint + nBarrierValue;
            m_spriteHPBarrierBar.fillAmount = (float)m_nCurHealthPointBarrier / System.Math.Max(m_nCurHealthPointBarrier, m_nMaxHealthPoint);

            // When the denominator differs from the stored value, the stored value takes the
            // HP-plus-shield total and the ticks are rebuilt from the new scale.
            if (System.Math.Max(m_nCurHealthPointBarrier, m_nMaxHealthPoint) != m_nCurHealthPointBarrierTemp)
            {
                m_nCurHealthPointBarrierTemp = m_nCurHealthPointBarrier;

                if (lineList != null)
                {
                    MakeGraduation(lineList);
                }
            }

            // 방어막 눈금 흔들리게
            if (m_ettUnit.m_bMakeBarrier == true)
            {
                // Clearing the entity's flag consumes the signal, so the orange flash starts once
                // per new shield.
                m_ettUnit.m_bMakeBarrier = false;
                m_spriteHPBarrierBar.color = new Color(1f, 0.51f, 0f, 1f);
                m_waitColorTime = 0.1f;
            }

            // After the wait, each frame moves the color 10% of the remaining distance toward
            // gray. Red goes 1 → 0.976 → 0.954 and onward, so the fade speed depends on frame
            // rate.
            m_waitColorTime -= Time.deltaTime;
            if (m_waitColorTime <= 0f)
            {
                float fr = m_spriteHPBarrierBar.color.r + (destColor.r - m_spriteHPBarrierBar.color.r) * 0.1f;
                float fg = m_spriteHPBarrierBar.color.g + (destColor.g - m_spriteHPBarrierBar.color.g) * 0.1f;
                float fb = m_spriteHPBarrierBar.color.b + (destColor.b - m_spriteHPBarrierBar.color.b) * 0.1f;

                m_spriteHPBarrierBar.color = new Color(fr, fg, fb, 1f);
            }

        }

        // Position is synced before the end check, so the bar has already moved on the frame it is
        // returned.
        SyncPosition();

        // Returning clears m_bSetData, which stops updates until the pooled bar is bound to an
        // entity again.
        if (m_nCurHealthPoint <= 0 ||
            m_ettUnit.GetCurrentState() == Entity.STATE.DEATH ||
            m_ettUnit.GetCurrentState() == Entity.STATE.CHANGE_UNIT)
        {
            ReturnResource();
        }
    }

    void SyncPosition()
    {
        Vector3 vecUnitPos;
        // With a controller, the bar follows its first base effect point. Without one, it follows
        // the entity's logical position.
        if ( m_ettUnit.objEntityController != null )
        {
            vecUnitPos =  m_ettUnit.objEntityController.m_listBaseEffectPosition[0].position;
        }
        else
        {
            vecUnitPos = m_ettUnit.Position.vec3Position;
        }

        transform.position = UnityUtil.GetWorldToUIPosition(
            vecUnitPos
        );

        Vector3 pos = transform.localPosition;

        UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);

        // Caps local y at 280 so the bar never rises above that height in UI space.
        if ( pos.y >= 280)
        {
            // Hp Bar transform clamping(280)
            pos.y = 280;
        }

        transform.localPosition = pos;
    }

    public void SetEntity(Entity ettOwner)
    {
        // Hides every group first so a reused pooled bar shows only the new layout.
        for (int i = 0; i < (int)CHILD_OBJECT.MAX; i++)
        {
            objChild[i].SetActive(false);
        }

        m_bSetData = true;

        m_ettUnit = ettOwner;

        m_nMaxHealthPoint = m_ettUnit.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint);

        m_nCurHealthPoint = m_ettUnit.nCurHP;
        // Both shield values start at current HP. The first Update then rebuilds ticks only if the
        // scale has changed.
        m_nCurHealthPointBarrier = m_nCurHealthPoint;
        m_nCurHealthPointBarrierTemp = m_nCurHealthPoint;

        SyncPosition();

        // On the user's side, heroes and units get their own groups. On other sides, monsters
        // above rank 1 get the boss group, other monsters and non-hero entities get the enemy unit
        // group, and heroes get the enemy hero group.
        if (m_ettUnit.GetPlayerType() == GameWorld.Get().eUserPlayerType)
        {
            if (m_ettUnit.eEntityType == ENTITY_TYPE.HERO)
            {
                // 보스 스테이지는 UI 를 닫는다 
                if ( GameWorld.Get().m_eGameMode != SSGGameMode.GameBossStage)
                {
                    objChild[(int)CHILD_OBJECT.Group_Hero_Me].SetActive(true);
                }

                // Set even in a boss stage where the group stays hidden, so the fills, the hit
                // effect and the reshow check still have a target.
                ActiveObject = objChild[(int)CHILD_OBJECT.Group_Hero_Me];
                m_spriteHPBar = UnityUtil.FindChildComponent<UISprite>(objChild[(int)CHILD_OBJECT.Group_Hero_Me], "Sprite_Hp");
                m_labelLevel = UnityUtil.FindChildComponent<UISprite>(objChild[(int)CHILD_OBJECT.Group_Hero_Me], "Sprite_Num");
                SetMyHpBar(objChild[(int)CHILD_OBJECT.Group_Hero_Me]);
            }
            else
            {
                ActiveObject = objChild[(int)CHILD_OBJECT.Group_Unit_Me];
                objChild[(int)CHILD_OBJECT.Group_Unit_Me].SetActive(alwaysUseHpBar);
                m_spriteHPBar = UnityUtil.FindChildComponent<UISprite>(objChild[(int)CHILD_OBJECT.Group_Unit_Me], "Sprite_Hp");
                m_labelLevel = UnityUtil.FindChildComponent<UISprite>(objChild[(int)CHILD_OBJECT.Group_Unit_Me], "Sprite_Num");
            }
        }
        else if (m_ettUnit.eEntityType == ENTITY_TYPE.MONSTER)
        {
            if (m_ettUnit.MonsterInfoData.rank > 1)
            {
                ActiveObject = objChild[(int)CHILD_OBJECT.Group_Boss];
                objChild[(int)CHILD_OBJECT.Group_Boss].SetActive(true);
                m_spriteHPBar = UnityUtil.FindChildComponent<UISprite>(objChild[(int)CHILD_OBJECT.Group_Boss], "Sprite_Hp");
                m_labelLevel = UnityUtil.FindChildComponent<UISprite>(objChild[(int)CHILD_OBJECT.Group_Boss], "Sprite_Num");
            }
            else
            {
                ActiveObject = objChild[(int)CHILD_OBJECT.Group_Unit_enemy];
                objChild[(int)CHILD_OBJECT.Group_Unit_enemy].SetActive(alwaysUseHpBar);
                m_spriteHPBar = UnityUtil.FindChildComponent<UISprite>(objChild[(int)CHILD_OBJECT.Group_Unit_enemy], "Sprite_Hp");
                m_labelLevel = UnityUtil.FindChildComponent<UISprite>(objChild[(int)CHILD_OBJECT.Group_Unit_enemy], "Sprite_Num");
            }
        }
        // 영웅(적)일때
        else if (m_ettUnit.eEntityType == ENTITY_TYPE.HERO)
        {
            ActiveObject = objChild[(int)CHILD_OBJECT.Group_Hero_enemy];
            objChild[(int)CHILD_OBJECT.Group_Hero_enemy].SetActive(true);
            m_spriteHPBar = UnityUtil.FindChildComponent<UISprite>(objChild[(int)CHILD_OBJECT.Group_Hero_enemy], "Sprite_Hp");
            m_labelLevel = UnityUtil.FindChildComponent<UISprite>(objChild[(int)CHILD_OBJECT.Group_Hero_enemy], "Sprite_Num");
            SetMyHpBar(objChild[(int)CHILD_OBJECT.Group_Hero_enemy]);
        }
        else
        {
            ActiveObject = objChild[(int)CHILD_OBJECT.Group_Unit_enemy];
            objChild[(int)CHILD_OBJECT.Group_Unit_enemy].SetActive(alwaysUseHpBar);
            m_spriteHPBar = UnityUtil.FindChildComponent<UISprite>(objChild[(int)CHILD_OBJECT.Group_Unit_enemy], "Sprite_Hp");
            m_labelLevel = UnityUtil.FindChildComponent<UISprite>(objChild[(int)CHILD_OBJECT.Group_Unit_enemy], "Sprite_Num");
        }

        if (m_labelLevel != null)
        {
            // For example, level 7 selects sprite Num_7.
            m_labelLevel.spriteName = "Num_" + m_ettUnit.nLevel;
        }


        // ReturnResource removes this same callback.
        m_ettUnit.RegisterNotifyEventCallback(new Entity.NotifyEvent(NotifyEvent));

        // Every layout needs a child named Sprite_Target_Effect under the chosen group.
        SetHitEffect(ActiveObject);
    }
    /// <summary>
    /// The own hero's bar, closed in a boss stage, stays closed; any other bar may be shown again.
    /// </summary>
    private bool CanReshowActiveObject()
    {
        return GameWorld.Get().m_eGameMode != SSGGameMode.GameBossStage || ActiveObject != objChild[(int)CHILD_OBJECT.Group_Hero_Me];
    }

    private void NotifyEvent(Entity.ENTITY_EVENT eEventName, object param1, object param2)
    {
        switch (eEventName)
        {
            case Entity.ENTITY_EVENT.DAMAGE:
                {
                    // A hit re-shows the group, even when it was hidden for deploy or by
                    // alwaysUseHpBar, but not the own hero's bar closed in a boss stage.
                    if (CanReshowActiveObject())
                        ActiveObject.SetActive(true);
                    PlayHitEffect();
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Runs from Update, from the PVP game-over states, or from outside. Because the entity is
    /// cleared here, a second call skips the unregister.
    /// </summary>
    public override void ReturnResource()
    {
        if (m_ettUnit != null)
        {
            m_ettUnit.UnRegisterNotifyEventCallback(new Entity.NotifyEvent(NotifyEvent));
        }

        m_bSetData = false;

        m_ettUnit = null;
        m_nMaxHealthPoint = 0;
        m_nCurHealthPoint = 0;

        for (int i = 0; i < (int)CHILD_OBJECT.MAX; i++)
        {
            objChild[i].SetActive(false);
        }

        // The pool depends on game mode. In any mode not listed, the bar is only reset and hidden.
        if (GameWorld.Get().m_eGameMode == SSGGameMode.GamePVP)
        {
            UIInGame.Get().UIResourceManager.ReturnToPoolGameObject(this);
        }
        else if (GameWorld.Get().m_eGameMode == SSGGameMode.GameDevelopLAB
            || GameWorld.Get().m_eGameMode == SSGGameMode.GamePVE
            || GameWorld.Get().m_eGameMode == SSGGameMode.GameBossStage
            || GameWorld.Get().m_eGameMode == SSGGameMode.GameDevelopCollectData)
        {
            PVEUIManager.Get().UIResourceManager.ReturnToPoolGameObject(this);
        }


    }

    #region 피격 이펙트
    void SetHitEffect(GameObject parent)
    {
        hitEffectObject = UnityUtil.FindChildGameObject(parent, this.strHitEffectObjName);

        hitEffectObject.SetActive(false);
        hitEffectAlpha = hitEffectObject.GetComponent(typeof(TweenAlpha)) as TweenAlpha;
        hitEffectScale = hitEffectObject.GetComponent(typeof(TweenScale)) as TweenScale;
    }

    /// <summary>
    /// Rewinding both tweens lets a new hit restart the effect even while the previous one is still
    /// playing.
    /// </summary>
    void PlayHitEffect()
    {
        hitEffectObject.SetActive(true);
        hitEffectAlpha.ResetToBeginning();
        hitEffectAlpha.PlayForward();
        hitEffectScale.ResetToBeginning();
        hitEffectScale.PlayForward();
    }

    #endregion
    public void WorldEventListener(WORLD_EVENT_TYPE eEventType, object param1, object param2)
    {

        switch (eEventType)
        {
            case WORLD_EVENT_TYPE.GAME_STATE_CHANGE:
                GameManager.GameState eGameState = (GameManager.GameState)param1;
                // Only the PVP win and lose outcomes act here. Every other state leaves the bar
                // alone.
                switch (eGameState)
                {
                    case GameManager.GameState.NONE:
                        {

                        }
                        break;
                    case GameManager.GameState.PREPARE:
                        {

                        }
                        break;
                    case GameManager.GameState.UNIT_INIT_DEPLOY:
                        {

                        }
                        break;
                    case GameManager.GameState.PLAY:
                        {

                        }
                        break;
                    case GameManager.GameState.GAMEOVER:
                        {

                        }
                        break;
                    case GameManager.GameState.PVP_GAMEOVER_WIN:
                        {
                            // 체력바는 OFF
                            ReturnResource();
                        }
                        break;
                    case GameManager.GameState.PVP_GAMEOVER_LOSE:
                        {
                            // 체력바는 OFF
                            ReturnResource();
                        }
                        break;
                }
                break;
            default:
                break;
        }
    }

}

/*
 * Drives the visible model of one game entity. InitUnitControllWithUnitData binds an Entity and
 * registers NotifyEvent as its event callback. From then on, Update copies the entity's position,
 * facing, scale and speed into the transform and the Animator each frame. Entity events (state and
 * attack-phase changes, skills, damage, dashes, knockbacks) become Animator cross-fades through
 * PlayAnimation, GameEffectSystem effects, sounds, and shader property writes on the materials of
 * m_listRendererBody. Short scripted motions run through eAniState and pause the normal position
 * sync while active. ReturnResource unbinds the entity and hands the GameObject back through
 * GameWorldInterface, and every death fade ends by calling it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// The same instance can be bound to one entity after another, so InitUnitControllWithUnitData
/// restores the scale, position, motion state and rim light that an earlier binding may have
/// changed. ReturnResource overrides the base class's return step.
/// </summary>
public class UnitController : InGameResourceFactoryItem
{
    /// <summary>
    /// The entity currently bound. It is null before InitUnitControllWithUnitData and after
    /// ReturnResource, and Update skips all position, scale and animation syncing while it is null.
    /// </summary>
    private Entity m_objEntity = null;
    public Animator m_Animator = null;

    //캐릭터의 구간별 특수이펙트
    [Tooltip("0 = UNIT_HEAD_NUB, 1 = UNIT_ZERO, 2 = UNIT_CENTER")]
    public Transform[]               m_listBaseEffectPosition = null;

    /// <summary>
    /// Every shader write goes to the materials of these renderers. Index i here lines up with
    /// index i of the rim arrays captured in Awake. Reading Renderer.material gives each renderer
    /// its own material instance, so the writes do not reach other models that share the asset.
    /// </summary>
    public SkinnedMeshRenderer[]     m_listRendererBody = null;
    /// <summary>
    /// When set, each DAMAGE event starts or restarts a 0.1 s SHAKE with a 0.2 unit radius, unless
    /// a dash or knockback is running.
    /// </summary>
    public bool                      bHitShake = false;

    /// <summary>
    /// Gates every facing change: the slerp toward LookPosition in Update and the LookAt helper
    /// used by dashes and attacks.
    /// </summary>
    public bool bRotation = true;
    /// <summary>
    /// Prefab spawned at the model's position and rotation in UnitModelDeath. This class keeps no
    /// reference to the spawned copy.
    /// </summary>
    public GameObject objDeathObject = null;
    /// <summary>
    /// Only the object's name is used. Awake maps it to an EFFECT_TYPE, which DAMAGE events then
    /// play, so the name has to match an enum member.
    /// </summary>
    public GameObject m_effectHitObject = null;

    /// <summary>
    /// Awake turns these on in every scene except "SceneMainMenu" and turns them off there.
    /// </summary>
    public GameObject[] InGameEffect;
    /// <summary>
    /// Only the range attribute and the field are shown here; nothing in this class reads the
    /// value.
    /// </summary>
    [Range(0, 360)]
    public float                                fHeroInfoRotate = 0;
    /// <summary>
    /// Set to true during PVP binding for towers only. It makes Update keep a target marker on
    /// whatever the tower is attacking.
    /// </summary>
    private bool                        bShowAttackTarget = false;
    /// <summary>
    /// Resolved from m_effectHitObject in Awake. MAX stays in place when no hit object is assigned.
    /// </summary>
    private EFFECT_TYPE                 m_effectHitType = EFFECT_TYPE.MAX;
    /// <summary>
    /// The prefab's scale, captured once in Awake. It is the base for collision-size scaling in
    /// Update and is restored on binding and on return.
    /// </summary>
    private Vector3                     originScale = Vector3.zero;
    /// <summary>
    /// Handles to effects this controller started and must Stop itself; null means nothing is
    /// playing. The summoning effect runs during adventure-mode DEPLOY and is stopped when the
    /// entity leaves DEPLOY.
    /// </summary>
    private GameEffectController         m_effectCntSummonIng = null;
    private GameEffectController         m_effectSkillRange = null;
    private GameEffectController         m_effectSkillArea = null;
    private GameEffectController         m_SkillActiveEffect = null;
    private GameEffectController         m_AnimationEffect = null;

    /// <summary>
    /// Ground ring under heroes and units in PVP. It is created when the entity leaves DEPLOY and
    /// stopped on death or on CHANGE_UNIT.
    /// </summary>
    private GameEffectController         m_char_ground = null;

    /// <summary>
    /// Number of consecutive attack01, attack02, attack03 states found in Start, from 0 to 3. It is
    /// the exclusive upper bound for the random attack motion pick.
    /// </summary>
    private int                         nAttackMotionNum = 0;
    /// <summary>
    /// Per-renderer rim values captured in Awake and restored by InitRimLight. They stay null for
    /// objects whose name contains "Effect_", and then both PlayHitRimlightEffect overloads return
    /// immediately.
    /// </summary>
    private Color[]                     m_InitRimColor = null;
    private float[]                     m_InitRimWidth = null;
    private float[]                     m_InitRimIntensive = null;
    /// <summary>
    /// The "Bip001" child is hidden on binding and shown again when the entity leaves DEPLOY. The
    /// "Shadow" child is hidden on PVP binding and shown again at the same point.
    /// </summary>
    private GameObject                  m_objBiped = null;
    private GameObject                  m_objShadow = null;
    /// <summary>
    /// Enables the force-attack target marker that Update keeps on nForceAttackTarget.
    /// </summary>
    private bool                        bShowForceAttackTarget = true;
    /// <summary>
    /// When true, PVP binding writes _playerType 0 for the user's own heroes and units and 1 for
    /// the other side's.
    /// </summary>
    private bool                        useGrayChar = false;

    /// <summary>
    /// Target markers placed on another entity's model. Update creates, re-targets and stops them,
    /// and ReturnResource stops them.
    /// </summary>
    private GameEffectController effectForceAttackTarget = null;
    private GameEffectController effectAttackTarget = null;

    /// <summary>
    /// Scripted motions that take over the transform in Update. While the value is anything other
    /// than NONE, the model no longer follows the entity's position; when a motion's time runs out,
    /// the value falls back to NONE and the next frame snaps the model back to the entity.
    /// </summary>
    enum ANIMATION_STATE
    {
        NONE = 0,
        DASH_OUT,
        BACK_DASH_OUT,
        DASH_IN,
        KNOCKBACK,
        SHAKE,
    }

    private ANIMATION_STATE             eAniState = ANIMATION_STATE.NONE;
    /// <summary>
    /// Dash, knockback and shake parameters. The start point is captured from the current
    /// transform, the end point comes from the event, and the model is turned to face lookPoint
    /// every frame of the motion.
    /// </summary>
    private Vector3                     endDashPoint;
    private Vector3                     startDashPoint;
    private Vector3                     lookPoint;

    /// <summary>
    /// Motion length in seconds, converted from the event's milliseconds, and the time elapsed so
    /// far. Update uses their ratio as the easing progress.
    /// </summary>
    private float                       fTotalAniTime = 0;
    private float                       fAniProcessTime = 0;
    private float                       fShakeAmount = 0;
    /// <summary>
    /// Target cached at attack START. The projectile clip event reads it for the projectile's end
    /// point.
    /// </summary>
    private Entity                      ettAttackTarget = null;
    /// <summary>
    /// Hit rim timing. m_fHitTotalTime is the fade length, 0.2 s by default or the duration passed
    /// to the color overload. m_hitTimeTuto counts down 0.8 s between repeated white flashes while
    /// the tutorial flash is enabled.
    /// </summary>
    private float                       m_fHitStartTime = 0;
    private bool                        m_bActiveHitEffect = false;
    private bool                        m_showHitRimTuto = false;
    private float                       m_fHitTotalTime = 0.2f;
    private float                       m_hitTimeTuto = 0.8f;


    public Entity ettEntity { get { return m_objEntity; } }
    /// <summary>
    /// The logical name from the last PlayAnimation call. It holds "idle" even when idle3 is
    /// actually played, and Update compares it to decide between idle and walk.
    /// </summary>
    private string                      m_lastAnimation = string.Empty;
    
    /// <summary>
    /// Default cross-fade time in seconds. PlayAnimation forces it to 0 for walk.
    /// </summary>
    private float fAnimationBlendTime = 0.075f;


    /// <summary>
    /// Sets the object and all its children to the "Unit" layer, records the prefab scale, resolves
    /// the hit effect type, and snapshots the initial rim shader values. Everything captured here
    /// is what later bindings restore.
    /// </summary>
    private void Awake()
    {
        gameObject.layer = LayerMask.NameToLayer("Unit");
        NGUITools.SetChildLayer(gameObject.transform, LayerMask.NameToLayer("Unit"));

        originScale = transform.localScale;

        if(m_effectHitObject != null)
            m_effectHitType = (EFFECT_TYPE)UnityUtil.GetEnumTypeIndexByString<EFFECT_TYPE>(m_effectHitObject.name);

        RefreshRealAnimationClip();

        // Names containing "Effect_" skip the rim snapshot, which turns off hit rim feedback for
        // that object.
        if (!name.Contains("Effect_"))
        {
            m_InitRimColor = GetShaderColorProperty("_rimColor");
            m_InitRimWidth = GetShaderFloatProperty("_rimPower");
            m_InitRimIntensive = GetShaderFloatProperty("_rimIntensive");
        }
        // The active scene is checked once per entry, so every entry ends up either off in the
        // main menu or on everywhere else.
        if(InGameEffect != null)
        {
            for (int i = 0; i < InGameEffect.Length; i++)
            {
                if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("SceneMainMenu"))
                {
                    InGameEffect[i].SetActive(false);
                }
                else
                {
                    InGameEffect[i].SetActive(true);
                }
            }
        }
        // Both lookups are by child name. A missing child leaves the field null, and every later
        // use checks for null.
        m_objBiped  = UnityUtil.FindChildGameObject(this.gameObject, "Bip001");
        m_objShadow  = UnityUtil.FindChildGameObject(this.gameObject, "Shadow");
    }

    /// <summary>
    /// Falls back to an Animator on the same object when none is assigned, then counts attack
    /// states. Example: if attack01 and attack02 exist but attack03 does not, the count stops at 2.
    /// If attack01 is missing, the count is 0 even when attack02 exists.
    /// </summary>
    private void Start()
    {

        if (m_Animator == null)
        {
            //현재 animation controller는 child가 아닌 root level에 존재하므로 child를 찾을 필요가 없다.
            m_Animator = GetComponent(typeof(Animator)) as Animator;
        }

        if (m_Animator != null)
        {
            nAttackMotionNum = 0;
            while (nAttackMotionNum < 3)
            {
                if (m_Animator.HasState(0, Animator.StringToHash("attack0" + (nAttackMotionNum + 1))) == false)
                {
                    break;
                }

                nAttackMotionNum++;
            }
        }
    }

    /// <summary>
    /// Binds this view to an entity. It registers NotifyEvent, links back through
    /// SetUnitController, resets scale, position and motion state, then applies per-mode shader
    /// setup. It ends by replaying the entity's current state with NONE as the previous state, so
    /// the branch for leaving DEPLOY does not run here.
    /// </summary>
    public void InitUnitControllWithUnitData(Entity objEntity)
    {
        if (m_objBiped != null)
        {
            m_objBiped.SetActive(false);
        }

        if (m_objShadow != null)
        {
            if (GameWorld.Get().m_eGameMode == SSGGameMode.GamePVP)
            {
                m_objShadow.SetActive(false);
            }
        }

        m_objEntity = objEntity;
        m_objEntity.RegisterNotifyEventCallback(NotifyEvent);
        m_objEntity.SetUnitController(this);
        transform.localScale = originScale;

        transform.position = m_objEntity.Position.vec3Position;
        eAniState = ANIMATION_STATE.NONE;

        if (m_Animator != null)
        {
            m_Animator.Play("idle");
            // Animator.Update(0) applies the idle state with no time step, so the pose is right on
            // the first rendered frame instead of one frame later.
            m_Animator.Update(0);
        }

        if (GameWorld.Get().m_eGameMode == SSGGameMode.GameAdventure)
        {
            GameEffectSystem.Get().Play(EFFECT_TYPE.Effect_Common_Footsteps_Smonend, transform, m_listBaseEffectPosition);
        }

        RefreshRealAnimationClip();

        // In PVP, heroes start at _blendamount 0, the fully faded end of the range that FadeIn and
        // FadeOut use, and their DEPLOY FadeIn raises it. Everything else starts fully shown at 1.
        if (GameWorld.Get().m_eGameMode == SSGGameMode.GamePVP)
        {
            if (m_objEntity.eEntityType == ENTITY_TYPE.HERO)
            {
                SetShaderFloatProperty("_blendamount", 0);
            }
            else
            {
                SetShaderFloatProperty("_blendamount", 1);
            }

            if (m_objEntity.eEntityType == ENTITY_TYPE.STRUCTURE_TOWER)
            {
                bShowAttackTarget = true;
            }
            else
            {
                bShowAttackTarget = false;
            }

            if (useGrayChar)
            {
                if (m_objEntity.eEntityType == ENTITY_TYPE.HERO || m_objEntity.eEntityType == ENTITY_TYPE.UNIT)
                {
                    if (m_objEntity.ePlayerType == GameWorld.Get().eUserPlayerType)
                    {
                        //작은 캐릭터 이미지;
                        SetShaderFloatProperty("_playerType", 0);
                    }
                    else
                    {
                        //작은 캐릭터 이미지;
                        SetShaderFloatProperty("_playerType", 1);
                    }
                }
            }

        }
        else
        {
            SetShaderFloatProperty("_blendamount", 1);
        }
        // Restores the rim values captured in Awake, which clears any hit flash left over from an
        // earlier binding.
        InitRimLight();
        EntityStateChangeCB(m_objEntity.GetCurrentState(), Entity.STATE.NONE);
    }

    /// <summary>
    /// Unregisters the callback so the entity does not call into a destroyed component.
    /// </summary>
    void OnDestroy()
    {
        if (m_objEntity != null)
        {
            m_objEntity.UnRegisterNotifyEventCallback(NotifyEvent);
        }
    }

    /// <summary>
    /// Stops the state effects held on the bound entity's m_stateEffectDataList and clears isplay,
    /// so that StateEffectControllAuto does not restart them next frame. The loop sound is stopped
    /// only for entries that had an effect running. It then stops the skill range, charge and
    /// animation-event effects. m_char_ground is stopped separately by the CHANGE_UNIT handler and
    /// UnitModelDeath.
    /// </summary>
    public void ReturnEffect()
    {
        if (ettEntity != null)
        {
            for (int i = 0; i < ettEntity.m_stateEffectDataList.Count; ++i)
            {
                if (ettEntity.m_stateEffectDataList[i].effectCtrl != null)
                {
                    ettEntity.m_stateEffectDataList[i].effectCtrl.Stop();
                    ettEntity.m_stateEffectDataList[i].effectCtrl = null;
                    ettEntity.m_stateEffectDataList[i].isplay = false;

                    SoundManager.Get().StopEffectLoop(ettEntity.m_stateEffectDataList[i].soundId);
                }
            }
        }
        


        {
            if (m_effectSkillRange != null)
            {
                m_effectSkillRange.Stop();
                m_effectSkillRange = null;
            }
        }

        {
            if (m_SkillActiveEffect != null)
            {
                m_SkillActiveEffect.Stop();
                m_SkillActiveEffect = null;
            }
        }

        {
            if (m_AnimationEffect != null)
            {
                m_AnimationEffect.Stop();
                m_AnimationEffect = null;
            }
        }
    }

    /// <summary>
    /// Returns this model to the pool. The callback is unregistered first, so no further events
    /// arrive during teardown. Towers go back as map objects and everything else as units, using
    /// the UID from the base class. The entity reference is cleared last, because ReturnEffect
    /// still reads ettEntity. In tool mode nothing happens.
    /// </summary>
    public override void ReturnResource()
    {
        if (STATIC.IS_TOOLMODE == true)
            return;

        if (m_objEntity != null)
        {
            m_objEntity.UnRegisterNotifyEventCallback(NotifyEvent);
        }
        if (m_objBiped != null)
        {
            m_objBiped.SetActive(false);
        }
        if (m_objEntity != null && m_objEntity.eEntityType == ENTITY_TYPE.STRUCTURE_TOWER)
        {
            GameWorldInterface.Get().RemoveMapObjectGameObject(UID, gameObject);
        }
        else
        {
            GameWorldInterface.Get().RemoveUnitGameObject(UID, gameObject);
        }

        transform.localScale = originScale;

        if(effectForceAttackTarget != null)
        {
            effectForceAttackTarget.Stop();
            effectForceAttackTarget = null;
        }

        if(effectAttackTarget != null)
        {
            effectAttackTarget.Stop();
            effectAttackTarget = null;
        }

        ReturnEffect();
        m_objEntity = null;
    }

    /// <summary>
    /// Per-frame order: tutorial flash, collision-size scale, walk/idle switching and walk speed,
    /// position and facing or the scripted motion, hit rim fade, state effects, then the two target
    /// markers.
    /// </summary>
    private void Update()
    {
        // While enabled and OnTowerClickEffect is on, a 0.125 s white rim flash repeats every 0.8
        // s.
        if (m_showHitRimTuto == true)
        {
            if (GlobalUserData.Get().OnTowerClickEffect)
            {
                m_hitTimeTuto -= Time.deltaTime;

                if (m_hitTimeTuto <= 0.0f)
                {
                    PlayHitRimlightEffect(Color.white, 0.125f);
                    m_hitTimeTuto = 0.8f;
                }
            }
        }


        if (m_objEntity != null)
        {
            if (gameObject != null)
            {
                long passive_collision = 0;
                // With passive collision data, the model is scaled by the buffed collision size
                // divided by the passive value. Example: 150 over 100 gives originScale × 1.5. A
                // zero passive value or a non-positive ratio leaves the scale unchanged. Without
                // passive data, the scale returns to originScale.
                if (m_objEntity.GetPassiveData(out passive_collision, SkillPassive.PassiveType.model, SkillPassive.ActionType.collisionSize, 0) == true)
                {
                    long body_collision = m_objEntity.GetParameterDataWithBuff(EntityParameter.NAME.CollisionSize);

                    if (passive_collision > 0)
                    {
                        float scale_alpha = (float)body_collision / (float)passive_collision;

                        if (scale_alpha > 0)
                        {
                            transform.localScale = originScale * scale_alpha;
                        }
                    }
                }
                else
                {
                    transform.localScale = originScale;
                }

                // In moving states, the animation follows speed: at speed 0 it switches to idle
                // unless idle is already the last request; otherwise, coming from idle or idle3,
                // it switches to walk.
                if (m_objEntity.GetCurrentState() == Entity.STATE.PATROL
                    || m_objEntity.GetCurrentState() == Entity.STATE.MOVE
                    || m_objEntity.GetCurrentState() == Entity.STATE.FORCE_ATTACK)
                {
                    if (m_objEntity.nCurSpeed == 0 && m_lastAnimation.Equals("idle") == false)
                        PlayAnimation("idle", fAnimationBlendTime);
                    else if (m_lastAnimation.Equals("idle") || m_lastAnimation.Equals("idle3"))
                        PlayAnimation("walk", fAnimationBlendTime);
                }

                // 이동 속도에 따른 이동 애니메이션 재생 속도 변경
                if (m_lastAnimation.Equals("walk"))
                {
                    // Scales walk playback by current speed over base speed. Example: base 100 and
                    // current 150 set AttackSpeedMultiple to 1.5. The same Animator float name is
                    // used here for walking.
                    float BaseSpeed = m_objEntity.GetParameterData(EntityParameter.NAME.MoveSpeed);
                    float CurSpeed = m_objEntity.nCurSpeed;

                    if (CurSpeed == 0)
                    {
                        if (!m_lastAnimation.Equals("idle"))
                        {
                            PlayAnimation("idle", fAnimationBlendTime);
                        }
                    }
                    else
                    {
                        m_Animator.SetFloat("AttackSpeedMultiple", CurSpeed / BaseSpeed);
                    }
                }

                if (eAniState == ANIMATION_STATE.NONE)
                {
                    // NONE means the model follows the entity. In DEATH the position is no longer
                    // copied, so the death animation and fade stay where the entity died.
                    Vector3 pos = m_objEntity.Position.vec3Position;

                    if(m_objEntity.GetCurrentState() != Entity.STATE.DEATH)
                        gameObject.transform.position = pos;

                    if (m_objEntity.GetCurrentState() == Entity.STATE.MOVE
                        || m_objEntity.GetCurrentState() == Entity.STATE.FORCE_ATTACK
                        || m_objEntity.GetCurrentState() == Entity.STATE.PATROL
                        || m_objEntity.GetCurrentState() == Entity.STATE.SKILL_USE
                        || m_objEntity.GetCurrentState() == Entity.STATE.ATTACK
                        || m_objEntity.GetCurrentState() == Entity.STATE.CHANNELING_SKILL_USE
                        || m_objEntity.GetCurrentState() == Entity.STATE.TOGGLECHANNELING_SKILL_USE
                        || m_objEntity.GetCurrentState() == Entity.STATE.IDLE
                       || m_objEntity.GetCurrentState() == Entity.STATE.DEPLOY
                        )
                    {
                        pos = m_objEntity.LookPosition.vec3Position;

                        Vector3 posBase = transform.position;
                        posBase.y = 0;
                        Quaternion targetRotation = Quaternion.identity;
                        // LookRotation needs a non-zero direction, so the turn is skipped when the
                        // look point equals the model's position. A factor of deltaTime × 20
                        // closes about a third of the angle per frame at 60 fps.
                        if (pos - posBase != Vector3.zero && bRotation == true)
                        {
                            targetRotation = Quaternion.LookRotation(pos - posBase, Vector3.up);
                            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 20);
                        }
                    }
                }
                else if (eAniState == ANIMATION_STATE.DASH_OUT || eAniState == ANIMATION_STATE.BACK_DASH_OUT)
                {
                    // Dash out and back dash share one ease-out curve. Example: a 0.5 s dash is
                    // about 97% of the way at 0.25 s. Height is kept, and once the time passes the
                    // total, the state drops to NONE for the next frame.
                    fAniProcessTime += Time.deltaTime;

                    if (fAniProcessTime > fTotalAniTime)
                    {
                        eAniState = ANIMATION_STATE.NONE;
                    }

                    Vector3 dashPoint;

                    dashPoint.y = gameObject.transform.position.y;
                    dashPoint.x = GameWorldUtil.Get().easeOutExpo(startDashPoint.x, endDashPoint.x,
                    fAniProcessTime / fTotalAniTime);
                    dashPoint.z = GameWorldUtil.Get().easeOutExpo(startDashPoint.z, endDashPoint.z,
                    fAniProcessTime / fTotalAniTime);

                    gameObject.transform.position = dashPoint;

                    LookAt(lookPoint);
                }
                else if (eAniState == ANIMATION_STATE.DASH_IN)
                {
                    // Dash in uses an ease-in curve instead, so the model starts slowly and covers
                    // most of the distance near the end.
                    fAniProcessTime += Time.deltaTime;

                    if (fAniProcessTime > fTotalAniTime)
                    {
                        eAniState = ANIMATION_STATE.NONE;
                    }

                    Vector3 dashPoint;

                    dashPoint.y = gameObject.transform.position.y;
                    dashPoint.x = GameWorldUtil.Get().easeInExpo(startDashPoint.x, endDashPoint.x,
                    fAniProcessTime / fTotalAniTime);
                    dashPoint.z = GameWorldUtil.Get().easeInExpo(startDashPoint.z, endDashPoint.z,
                    fAniProcessTime / fTotalAniTime);

                    gameObject.transform.position = dashPoint;

                    LookAt(lookPoint);
                }
                else if (eAniState == ANIMATION_STATE.KNOCKBACK)
                {
                    // Knockback moves along the same ease-out curve as a dash out. The idle
                    // animation was already forced by the event handler.
                    fAniProcessTime += Time.deltaTime;

                    if (fAniProcessTime > fTotalAniTime)
                    {
                        eAniState = ANIMATION_STATE.NONE;
                    }

                    Vector3 dashPoint;

                    dashPoint.y = gameObject.transform.position.y;
                    dashPoint.x = GameWorldUtil.Get().easeOutExpo(startDashPoint.x, endDashPoint.x,
                    fAniProcessTime / fTotalAniTime);
                    dashPoint.z = GameWorldUtil.Get().easeOutExpo(startDashPoint.z, endDashPoint.z,
                    fAniProcessTime / fTotalAniTime);

                    gameObject.transform.position = dashPoint;

                    LookAt(lookPoint);
                }
                else if (eAniState == ANIMATION_STATE.SHAKE)
                {
                    // Shake jitters localPosition around the point captured when it started,
                    // within a sphere of radius fShakeAmount. Frames with zero deltaTime, such as
                    // while paused, leave the model still.
                    fAniProcessTime += Time.deltaTime;

                    if (fAniProcessTime > fTotalAniTime)
                    {
                        eAniState = ANIMATION_STATE.NONE;
                    }
                    if (Time.deltaTime > 0)
                        transform.localPosition = startDashPoint + UnityEngine.Random.insideUnitSphere * fShakeAmount;
                }
            }

            // Hit rim fade. Over m_fHitTotalTime, rim power ramps from 0 back to its initial value
            // and intensity from 5 down to its initial value. Example: initial intensity 1 over
            // 0.2 s gives 5 − lerp(0, 4, 0.5) = 3 at 0.1 s. After that, InitRimLight restores
            // everything.
            if (m_bActiveHitEffect == true && GlobalUserData.Get().OnTowerClickEffect)
            {
                float fHitTime = Time.time - m_fHitStartTime;

                if (m_fHitTotalTime < fHitTime)
                {
                    m_bActiveHitEffect = false;
                    InitRimLight();
                }
                else if (fHitTime < m_fHitTotalTime)
                {
                    for (int i = 0; i < m_InitRimWidth.Length; ++i)
                        SetShaderFloatProperty("_rimPower", Mathf.Lerp(0, m_InitRimWidth[i], fHitTime / m_fHitTotalTime));
                    for (int i = 0; i < m_InitRimIntensive.Length; ++i)
                        SetShaderFloatProperty("_rimIntensive", 5.0f - Mathf.Lerp(0, 5.0f - m_InitRimIntensive[i], fHitTime / m_fHitTotalTime));
                }
            }

        }

        // Runs even while no entity is bound; the method returns at once in that case.
        StateEffectControllAuto();


        // Keeps a marker on the force-attack target while that target is in a battle state. The
        // marker is created once, then re-pointed at the target's first effect position every
        // frame. A target id of 0 stops it. A non-zero id whose target is missing or out of battle
        // leaves an existing marker as it is.
        if (bShowForceAttackTarget && ettEntity != null)
        {
            if (ettEntity.nForceAttackTarget > 0)
            {
                Entity obj = GameWorld.Get().GetGameWorldObjectByID(ettEntity.nForceAttackTarget) as Entity;

                if(obj != null && obj.CheckInBattleState())
                {
                    if(effectForceAttackTarget == null)
                        effectForceAttackTarget = GameEffectSystem.Get().Play(EFFECT_TYPE.Effect_Common_target_ing, obj.objEntityController.transform, obj.objEntityController.m_listBaseEffectPosition);
                    else
                        effectForceAttackTarget.SetTargetTransform(obj.objEntityController.m_listBaseEffectPosition[0]);
                }
            }
            else
            {
                if(effectForceAttackTarget != null)
                    effectForceAttackTarget.Stop();
                effectForceAttackTarget = null;
            }
        }
        else if(effectForceAttackTarget != null)
        {
            effectForceAttackTarget.Stop();
            effectForceAttackTarget = null;
        }

        // Tower marker on the current attack target. It follows the same create-then-retarget
        // pattern, without the battle-state check.
        if (bShowAttackTarget && ettEntity != null)
        {
            if (ettEntity.nAttackTargetEntityID > 0)
            {
                Entity obj = GameWorld.Get().GetGameWorldObjectByID(ettEntity.nAttackTargetEntityID) as Entity;
                if(obj != null)
                {
                    if (effectAttackTarget == null)
                        effectAttackTarget = GameEffectSystem.Get().Play(EFFECT_TYPE.Effect_Common_target_tower, obj.objEntityController.transform, obj.objEntityController.m_listBaseEffectPosition);
                    else
                        effectAttackTarget.SetTargetTransform(obj.objEntityController.m_listBaseEffectPosition[0]);
                }

            }
            else
            {
                if (effectAttackTarget != null)
                    effectAttackTarget.Stop();
                effectAttackTarget = null;
            }
        }
        else if (effectAttackTarget != null)
        {
            effectAttackTarget.Stop();
            effectAttackTarget = null;
        }
    }

    /// <summary>
    /// Entry point for every event the bound entity raises. The types of param1 and param2 depend
    /// on the event, and each case casts them directly.
    /// </summary>
    private void NotifyEvent(Entity.ENTITY_EVENT eEventName, object param1, object param2)
    {

        switch (eEventName)
        {

            // The entity is switching models: the ground ring is stopped, then this view is
            // returned to the pool.
            case Entity.ENTITY_EVENT.CHANGE_UNIT:
                {
                    if (m_char_ground != null)
                    {
                        m_char_ground.Stop();
                        m_char_ground = null;
                    }

                    ReturnResource();
                }
                break;

            case Entity.ENTITY_EVENT.SEPARATE_LOGIC_EVENT:
                {
                    // FORCE_ATTACK and BACK_DASH_OUT both start the ease-out dash; only the stored
                    // state differs. Example: nTotalTime 300 gives fTotalAniTime 0.3 s.
                    EntityEventData.SEPARATE_EVENT_DATA param = (EntityEventData.SEPARATE_EVENT_DATA)param1;
                    if (param.eType == EntityEventData.SEPARATE_EVENT_DATA.EVENT_TYPE.FORCE_ATTACK
                        || param.eType == EntityEventData.SEPARATE_EVENT_DATA.EVENT_TYPE.BACK_DASH_OUT)
                    {
                        if (param.eType == EntityEventData.SEPARATE_EVENT_DATA.EVENT_TYPE.BACK_DASH_OUT)
                        {
                            eAniState = ANIMATION_STATE.BACK_DASH_OUT;
                        }
                        else
                        {
                            eAniState = ANIMATION_STATE.DASH_OUT;
                        }

                        startDashPoint.x = gameObject.transform.position.x;
                        startDashPoint.y = gameObject.transform.position.y;
                        startDashPoint.z = gameObject.transform.position.z;

                        endDashPoint = param.posDest.vec3Position;

                        long totalTime = param.nTotalTime;
                        fTotalAniTime = (totalTime / (float)1000);
                        fAniProcessTime = 0;

                        lookPoint = param.posLook.vec3Position;
                    }
                    else if (param.eType == EntityEventData.SEPARATE_EVENT_DATA.EVENT_TYPE.KNOCK_BACK)
                    {
                        // Knockback also snaps to idle with no blend, so any attack or walk
                        // animation stops at once.
                        eAniState = ANIMATION_STATE.KNOCKBACK;

                        startDashPoint.x = gameObject.transform.position.x;
                        startDashPoint.y = gameObject.transform.position.y;
                        startDashPoint.z = gameObject.transform.position.z;

                        endDashPoint = param.posDest.vec3Position;

                        long totalTime = param.nTotalTime;
                        fTotalAniTime = (totalTime / (float)1000);
                        fAniProcessTime = 0;

                        PlayAnimation("idle", 0);
                        lookPoint = param.posLook.vec3Position;
                    }
                    else if (param.eType == EntityEventData.SEPARATE_EVENT_DATA.EVENT_TYPE.DASH_IN)
                    {
                        eAniState = ANIMATION_STATE.DASH_IN;

                        startDashPoint.x = gameObject.transform.position.x;
                        startDashPoint.y = gameObject.transform.position.y;
                        startDashPoint.z = gameObject.transform.position.z;

                        endDashPoint = param.posDest.vec3Position;

                        long totalTime = param.nTotalTime;
                        fTotalAniTime = (totalTime / (float)1000);
                        fAniProcessTime = 0;

                        lookPoint = param.posLook.vec3Position;
                    }
                }
                break;

            // Posts the skill popup message in mode 1 and marks it as shown on the game manager.
            case Entity.ENTITY_EVENT.SKILL_RANGE_EFFECT_MSG_ON:
                {
                    //메세지 되는 곳이 없어 여기서 해준다.
                    GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_POP_MESSAGE, (int)1, 9990306);
                    GameWorld.m_Instance.GetGameManager().nOnSkillMsg = true;
                }
                break;

            case Entity.ENTITY_EVENT.SKILL_RANGE_EFFECT_ON:
                {
                    if (m_effectSkillRange != null)
                    {
                        m_effectSkillRange.Stop();
                        m_effectSkillRange = null;
                    }

                    // param1 is doubled and divided by 1000 to give a uniform scale. Example: 3000
                    // becomes 6000, so the scale is 6. A range effect that is already running is
                    // stopped first, so only one exists at a time.
                    int nAttackRange = (int)param1;
                    nAttackRange *= 2;

                    m_effectSkillRange = GameEffectSystem.Get().Play(EFFECT_TYPE.Effect_Common_SkillRange, transform, m_listBaseEffectPosition);
                    Vector3 v;
                    v.x = nAttackRange / 1000f;
                    v.y = nAttackRange / 1000f;
                    v.z = nAttackRange / 1000f;
                    m_effectSkillRange.transform.localScale = v;
                }
                break;

            case Entity.ENTITY_EVENT.SKILL_RANGE_EFFECT_OFF:
                {
                    if (m_effectSkillRange != null)
                    {
                        m_effectSkillRange.Stop();
                        m_effectSkillRange = null;
                    }

                    //메세지 되는 곳이 없어 여기서 해준다.
                    GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_POP_MESSAGE, (int)2, 9990306);
                    GameWorld.m_Instance.GetGameManager().nOnSkillMsg = false;
                }
                break;

            case Entity.ENTITY_EVENT.SKILL_AREA_DIRECTION_EFFECT_ON:
                {
                    // Lengths of 0 or less, or above 20000, fall back to 4000. Width is length /
                    // 6000 and depth is the distance to the target point / 18. Example: length
                    // 3000 and a point 9 units away give a scale of (0.5, 1, 0.5). The arrow
                    // shares the m_effectSkillArea handle with the area marker.
                    int nLength = (int)param1;
                    if (nLength <= 0 || nLength > 20000)
                    {
                        nLength = 4000;
                    }

                    Vector3 pos = (Vector3)param2;

                    if (m_effectSkillArea == null)
                    {
                        m_effectSkillArea = GameEffectSystem.Get().Play(EFFECT_TYPE.Effect_Common_SkillArrow, transform, m_listBaseEffectPosition);
                    }
                    float distance = Vector3.Distance(pos, transform.position) / 18.0f;

                    Vector3 v;
                    v.x = nLength / 6000f;
                    v.y = 1;
                    v.z = distance;

                    m_effectSkillArea.transform.localScale = v;
                    m_effectSkillArea.transform.LookAt(pos);
                }
                break;

            case Entity.ENTITY_EVENT.SKILL_AREA_EFFECT_ON:
                {
                    // An existing area effect is only moved, and its kind is not changed. A new
                    // one is a point marker for a range of 0 or less and an area marker otherwise.
                    // Scaling applies only to positive ranges. Example: 1500 doubled is 3000, so
                    // the scale is 3.
                    int nAttackRange = (int)param1;
                    nAttackRange *= 2;

                    Vector3 pos = (Vector3)param2;

                    if (m_effectSkillArea != null)
                    {
                        m_effectSkillArea.gameObject.transform.position = pos;
                    }
                    else
                    {
                        if (nAttackRange <= 0)
                        {
                            m_effectSkillArea = GameEffectSystem.Get().Play(EFFECT_TYPE.Effect_Common_SkillPoint, pos);
                        }
                        else
                        {
                            m_effectSkillArea = GameEffectSystem.Get().Play(EFFECT_TYPE.Effect_Common_SkillArea, pos);
                        }
                    }
                    if (nAttackRange > 0)
                    {
                        Vector3 v;
                        v.x = nAttackRange / 1000f;
                        v.y = nAttackRange / 1000f;
                        v.z = nAttackRange / 1000f;

                        m_effectSkillArea.transform.localScale = v;
                    }

                }
                break;

            case Entity.ENTITY_EVENT.SKILL_AREA_EFFECT_OFF:
                {
                    // Stops the area or arrow effect and posts the skill popup message in mode 2.
                    if (m_effectSkillArea != null)
                    {
                        m_effectSkillArea.Stop();
                        m_effectSkillArea = null;
                    }

                    //메세지 되는 곳이 없어 여기서 해준다.
                    GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_POP_MESSAGE, (int)2, 9990306);
                    GameWorld.m_Instance.GetGameManager().nOnSkillMsg = false;
                }
                break;

            case Entity.ENTITY_EVENT.EFFECT_OCCURE:
                {
                    // Plays each listed effect except MAX entries, placed according to eType.
                    // Projectile types fly for m_nDuration milliseconds converted to seconds,
                    // ending at effect position index 2 of the target, of the caster, or at a
                    // point raised to that height. The line type runs from index 1 of the caster
                    // to index 2 of the target.
                    EntityEventData.EFFECT_OCCURE_DATA param = (EntityEventData.EFFECT_OCCURE_DATA)param1;
                    if (param.eType == EntityEventData.EFFECT_OCCURE_DATA.TYPE.CASTER_BONE)
                    {
                        for (int i = 0; i < param.listEffectTypes.Length; i++)
                        {
                            if (param.listEffectTypes[i] != EFFECT_TYPE.MAX)
                            {
                                GameEffectSystem.Get().Play(param.listEffectTypes[i], transform, m_listBaseEffectPosition, param.LookTarget.objEntityController.transform);
                            }
                        }
                    }
                    else if (param.eType == EntityEventData.EFFECT_OCCURE_DATA.TYPE.POSITION)
                    {
                        for (int i = 0; i < param.listEffectTypes.Length; i++)
                        {
                            if (param.listEffectTypes[i] != EFFECT_TYPE.MAX)
                            {
                                GameEffectSystem.Get().Play(param.listEffectTypes[i], param.m_posEffect.vec3Position);
                            }
                        }
                    }
                    else if (param.eType == EntityEventData.EFFECT_OCCURE_DATA.TYPE.PROJECTILE_CASTER_TO_TARGET)
                    {
                        for (int i = 0; i < param.listEffectTypes.Length; i++)
                        {
                            if (param.listEffectTypes[i] != EFFECT_TYPE.MAX)
                            {
                                float fDuration = param.m_nDuration / 1000.0f;
                                GameEffectSystem.Get().PlayWithTweenPositionXZWithY(param.listEffectTypes[i], transform, m_listBaseEffectPosition, param.LookTarget.objEntityController.m_listBaseEffectPosition[2].position, fDuration);
                            }
                        }
                    }
                    else if (param.eType == EntityEventData.EFFECT_OCCURE_DATA.TYPE.PROJECTILE_TARGET_TO_CASTER)
                    {
                        for (int i = 0; i < param.listEffectTypes.Length; i++)
                        {
                            if (param.listEffectTypes[i] != EFFECT_TYPE.MAX)
                            {
                                float fDuration = param.m_nDuration / 1000.0f;
                                GameEffectSystem.Get().PlayWithTweenPositionXZWithY(param.listEffectTypes[i], param.LookTarget.objEntityController.transform, param.LookTarget.objEntityController.m_listBaseEffectPosition, m_listBaseEffectPosition[2].position, fDuration);
                            }
                        }
                    }
                    else if (param.eType == EntityEventData.EFFECT_OCCURE_DATA.TYPE.PROJECTILE_CASTER_TO_POINT)
                    {
                        for (int i = 0; i < param.listEffectTypes.Length; i++)
                        {
                            if (param.listEffectTypes[i] != EFFECT_TYPE.MAX)
                            {
                                float fDuration = param.m_nDuration / 1000.0f;

                                Vector3 pos = param.m_posEffect.vec3Position;
                                pos.y = m_listBaseEffectPosition[2].position.y;

                                GameEffectSystem.Get().PlayWithTweenPositionXZWithY(param.listEffectTypes[i], transform, m_listBaseEffectPosition, pos, fDuration);
                            }
                        }

                    }
                    else if (param.eType == EntityEventData.EFFECT_OCCURE_DATA.TYPE.LINE_CASTER)
                    {
                        for (int i = 0; i < param.listEffectTypes.Length; i++)
                        {
                            if (param.listEffectTypes[i] != EFFECT_TYPE.MAX)
                            {
                                float fDuration = param.m_nDuration / 1000.0f;
                                GameEffectSystem.Get().PlayLineEffect(param.listEffectTypes[i], m_listBaseEffectPosition[1], m_listBaseEffectPosition, param.LookTarget.objEntityController.m_listBaseEffectPosition[2], fDuration);
                            }
                        }
                    }


                    // Plays each non-empty sound file name attached to the event.
                    if (param.soundCode != null && param.soundCode.Length > 0)
                    {
                        for (int i = 0; i < param.soundCode.Length; ++i)
                        {
                            if (param.soundFileName[i] != null && param.soundFileName[i].Length > 0)
                            {
                                //스킬 사용 소리
                                PlaySoundEffect(param.soundFileName[i]);
                            }

                        }
                    }
                }
                break;

            case Entity.ENTITY_EVENT.STATE_CHANGE:
                // param1 is the new state and param2 the previous one. A missing previous state is
                // passed on as NONE.
                if(param2 != null)
                {
                    EntityStateChangeCB((Entity.STATE)param1, (Entity.STATE)param2);
                }
                else
                {
                    EntityStateChangeCB((Entity.STATE)param1, Entity.STATE.NONE);
                }
                break;

            case Entity.ENTITY_EVENT.ATTACK_STATE_CHANGE:
                {
                    EntityAttackStateChangeCB((State_ATTACK.ATTACK_STATE)param1, param2);
                }
                break;

            case Entity.ENTITY_EVENT.USE_SKILL:
                {
                    // AttackSpeed is set to the skill's motion time. A motion name of "continue"
                    // keeps the current animation. A name of "none", or a null skill, falls back
                    // to the slot's default. Example: slot 0 plays skill01.
                    int nSkillSlotIndex = (int)param1;
                    SkillInfo skill_info = (SkillInfo)param2;

                    if (m_Animator != null)
                    {
                        m_Animator.SetInteger("AttackSpeed", skill_info.nMotionTime);

                        if (param2 != null && string.Compare(skill_info.strSkillMotionName, "none") != 0)
                        {
                            if (string.Compare(skill_info.strSkillMotionName, "continue") != 0)
                            {
                                PlayAnimation(skill_info.strSkillMotionName);
                            }
                        }
                        else if (nSkillSlotIndex >= 0)
                        {
                            PlayAnimation("skill0" + (nSkillSlotIndex + 1));
                        }
                    }
                }
                break;

            case Entity.ENTITY_EVENT.DAMAGE:
                {
                    // A shake starts only from NONE, so dashes and knockbacks are never
                    // interrupted. A second hit during a shake only restarts its timer. Towers get
                    // no rim flash on damage.
                    GameHealDamageManager.GameHealDamageData dataDamage = (GameHealDamageManager.GameHealDamageData)param1;
                    if (m_effectHitObject != null)
                    {
                        GameEffectSystem.Get().Play(m_effectHitType, transform, m_listBaseEffectPosition);
                    }

                    if (bHitShake == true)
                    {
                        if (eAniState == ANIMATION_STATE.NONE)
                        {
                            eAniState = ANIMATION_STATE.SHAKE;
                            fAniProcessTime = 0;
                            startDashPoint = transform.localPosition;
                            fShakeAmount = 0.2f;
                            fTotalAniTime = 0.1f;
                        }
                        else if (eAniState == ANIMATION_STATE.SHAKE)
                        {
                            fAniProcessTime = 0;
                        }
                    }
                    if (ettEntity.eEntityType != ENTITY_TYPE.STRUCTURE_TOWER)
                    {
                        PlayHitRimlightEffect(dataDamage);
                    }
                }
                break;

            case Entity.ENTITY_EVENT.SKILL_ACTIVE_END:
                {
                    // Stops the charge effect started by SKILL_ACTIVE_EFFECT.
                    if (m_SkillActiveEffect != null)
                    {
                        m_SkillActiveEffect.Stop();
                    }
                }
                break;

            case Entity.ENTITY_EVENT.SKILL_ACTIVE_EFFECT:
                {
                    // The handle is cleared first, so only charge skills keep one. Active and
                    // channeling skills play on the target entity's model, or on a ground point
                    // found by a ray against the "Map" layer and lifted 0.2 units. When the ray
                    // finds nothing, the target's raw position is used. Passive skills show
                    // nothing.
                    SkillInfo skill_info = (SkillInfo)param1;
                    EFFECT_TYPE eType = (EFFECT_TYPE)param2;
                    m_SkillActiveEffect = null;
                    if (eType != EFFECT_TYPE.MAX)
                    {
                        switch (skill_info.eActiveType)
                        {
                            case SkillInfo.ActiveType.active:
                            case SkillInfo.ActiveType.channeling:
                                {
                                    if (skill_info.objTarget.GetGameWorldObjectType() == GameWorldObject.Type.GameEntityObject)
                                    {
                                        //스킬 타겟은 유닛이다.
                                        Entity objEntity = skill_info.objTarget as Entity;
                                        if (objEntity != null && objEntity.objEntityController != null)
                                        {
                                            GameEffectSystem.Get().Play(eType, objEntity.objEntityController.transform, objEntity.objEntityController.m_listBaseEffectPosition, transform);
                                        }
                                    }
                                    else
                                    {
                                        //스킬 타겟은 좌표이다.
                                        Vector3 posHit;
                                        if (UnityUtil.GetRayCheckPosition(
                                            skill_info.objTarget.Position.vec3Position, out posHit, "Map") == true)
                                        {
                                            posHit.y += 0.2f;
                                        }
                                        else
                                        {
                                            posHit = skill_info.objTarget.Position.vec3Position;
                                        }

                                        GameEffectSystem.Get().Play(eType, posHit);
                                    }
                                }
                                break;
                            case SkillInfo.ActiveType.passive:
                                break;
                            case SkillInfo.ActiveType.charge:
                                m_SkillActiveEffect = GameEffectSystem.Get().Play(eType, transform, m_listBaseEffectPosition);
                                break;
                        }
                    }

                    // Active and channeling skills also play every sound in the skill's effect
                    // data that has a non-zero code and a file name.
                    if (skill_info != null)
                    {
                        switch (skill_info.eActiveType)
                        {
                            case SkillInfo.ActiveType.active:
                            case SkillInfo.ActiveType.channeling:
                                {
                                    //스킬 데이터에 담겨 있는 소리들을 모두 재생한다.
                                    if (skill_info.ListEffectData.Count > 0)
                                    {
                                        for (int i = 0; i < skill_info.ListEffectData.Count; ++i)
                                        {
                                            if (skill_info.ListEffectData[i].soundCode != 0 && skill_info.ListEffectData[i].soundFileName.Length > 0)
                                            {
                                                //스킬 사용 소리
                                                PlaySoundEffect(skill_info.ListEffectData[i].soundFileName);
                                            }
                                        }
                                    }
                                }
                                break;
                            case SkillInfo.ActiveType.passive:
                                break;
                            case SkillInfo.ActiveType.charge:

                                break;
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Applies what changing state means for the model. Entity.STATE values are compared by order:
    /// MOVE and everything after it count as active and get full visibility. The previous state is
    /// checked first, because leaving DEPLOY is when summon visuals end and the model's biped,
    /// shadow and ground ring appear.
    /// </summary>
    private void EntityStateChangeCB(Entity.STATE eCurState, Entity.STATE ePreState)
    {
        if (eCurState >= Entity.STATE.MOVE)
        {
            SetShaderFloatProperty("_blendamount", 1);
        }

        if (ePreState == Entity.STATE.DEPLOY)
        {
            if (m_objBiped != null)
            {
                m_objBiped.SetActive(true);
            }
            if (m_objShadow!= null)
            {
                m_objShadow.SetActive(true);
            }

            // Normal summons stop their summoning effect. Outside heroes, adventure mode then
            // plays the summon-end footsteps effect.
            if (ettEntity.eSummonType == ENTITY_SUMMON_TYPE.Normal)
            {
                if (m_effectCntSummonIng != null)
                {
                    m_effectCntSummonIng.Stop();
                }

                if (GameWorld.Get().m_eGameMode == SSGGameMode.GameAdventure && ettEntity.eEntityType != ENTITY_TYPE.HERO)
                {
                    GameEffectSystem.Get().Play(EFFECT_TYPE.Effect_Common_Footsteps_Smonend, transform, m_listBaseEffectPosition);
                }
            }

            if (GameWorld.Get().m_eGameMode == SSGGameMode.GamePVP)
            {
                if (m_objEntity.eEntityType == ENTITY_TYPE.HERO || m_objEntity.eEntityType == ENTITY_TYPE.UNIT)
                {
                    // PVP ground ring: its scale is the model's scale plus 2 on each axis (a scale
                    // of 1 gives 3). Its "play" child is tinted teal for the user's side and red
                    // for the other side.
                    m_char_ground = GameEffectSystem.Get().Play(EFFECT_TYPE.character_ground, transform, m_listBaseEffectPosition);
                    
                    if(m_char_ground != null)
                    {
                        float sizeOffset = 2.0f;
                        
                        m_char_ground.gameObject.transform.localScale = transform.localScale + new Vector3(sizeOffset, sizeOffset, sizeOffset);

                        Transform playObj = m_char_ground.transform.Find("play");
                        if(playObj != null)
                        {
                            MeshRenderer render = playObj.GetComponent<MeshRenderer>();

                            if(render != null)
                            {
                                Material mtl = render.material;

                                if(m_objEntity.ePlayerType == GameWorld.Get().eUserPlayerType)
                                {
                                    mtl.SetColor("_TintColor", new Color32(19, 204, 202, 124));
                                }
                                else
                                {
                                    mtl.SetColor("_TintColor", new Color32(238, 16, 37, 124));
                                }
                            }
                        }
                    }
                }
            }
        }

        switch (eCurState)
        {
        case Entity.STATE.DEPLOY:
            {
                // Normal summons only. In adventure mode the summoning effect loops. For PVP
                // heroes, the model fades in over the deploy time and an effect and sound tier is
                // picked from it: 1500 ms gives the 1 s tier, 3000 ms the 3 s tier, 5000 ms the 5
                // s tier.
                if (ettEntity.eSummonType == ENTITY_SUMMON_TYPE.Normal)
                {
                    if (GameWorld.Get().m_eGameMode == SSGGameMode.GameAdventure)
                    {

                        m_effectCntSummonIng = GameEffectSystem.Get().Play(EFFECT_TYPE.Effect_Common_Footsteps_Smoning, transform, m_listBaseEffectPosition);
                    }
                    else if (ettEntity.eEntityType == ENTITY_TYPE.HERO)
                    {
                        //히어로 스폰시 효과재생
                        long nDepyloyTime = ettEntity.GetParameterDataWithBuff(EntityParameter.NAME.DeployTime);
                        StartCoroutine(FadeIn(nDepyloyTime / 1000.0f));

                        EFFECT_TYPE hero_effect = EFFECT_TYPE.Effect_Hero_start_1s;
                        SSGEffectType hero_sound = SSGEffectType.Sound_PVP_SummonHero_1s;
                        if (nDepyloyTime > 2000 && nDepyloyTime < 4000)
                        {
                            hero_sound = SSGEffectType.Sound_PVP_SummonHero_3s;
                            hero_effect = EFFECT_TYPE.Effect_Hero_start_3s;
                        }
                        else if (nDepyloyTime > 4000)
                        {
                            hero_sound = SSGEffectType.Sound_PVP_SummonHero_5s;
                            hero_effect = EFFECT_TYPE.Effect_Hero_start_5s;
                        }

                        SoundManager.Get().PlayEffect(hero_sound);
                        GameEffectSystem.Get().Play(hero_effect, transform, m_listBaseEffectPosition);

                        // The summon sound is scheduled 1 s before deploy ends, and never below 0.
                        // Example: 3000 ms gives a 2 s delay, and 500 ms gives 0.
                        float delay_time = nDepyloyTime / 1000.0f;
                        delay_time -= 1.0f;
                        if (delay_time < 0) delay_time = 0.0f;

                        StartCoroutine(PlaySoundEffectDelay("Sound_Common_Summon_skill01", delay_time));
                    }
                    else if (ettEntity.eEntityType == ENTITY_TYPE.UNIT)
                    {
                        // Units play the summon-end footsteps effect 1 s before their deploy time
                        // ends, using the same clamp at 0.
                        long nDepyloyTime = ettEntity.GetParameterDataWithBuff(EntityParameter.NAME.DeployTime);

                        float fDelayTime = nDepyloyTime / 1000.0f;
                        fDelayTime -= 1.0f;
                        if (fDelayTime < 0) fDelayTime = 0.0f;

                        StartCoroutine(PlayDelayEffect(fDelayTime, EFFECT_TYPE.Effect_Common_Footsteps_Smonend, transform, m_listBaseEffectPosition));
                    }

                    // Yaw is 90 for the user's own units and −90 for the other side. In PVP, when
                    // the user is not player A, the two are swapped, so the user's own units face
                    // −90.
                    if(GameWorld.Get().m_eGameMode == SSGGameMode.GamePVP)
                    {
                        if(GameWorld.Get().eUserPlayerType == SSGPlayerType.A)
                        {
                            if(ettEntity.GetPlayerType() == GameWorld.Get().eUserPlayerType)
                            {
                                Vector3 rotateTowers = transform.eulerAngles;
                                rotateTowers.y = 90f;
                                transform.eulerAngles = rotateTowers;
                                
                            }
                            else
                            {
                                Vector3 rotateTowers = transform.eulerAngles;
                                rotateTowers.y = -90f;
                                transform.eulerAngles = rotateTowers;
                            }
                        }
                        else
                        {
                            if(ettEntity.GetPlayerType() == GameWorld.Get().eUserPlayerType)
                            {
                                Vector3 rotateTowers = transform.eulerAngles;
                                rotateTowers.y = -90f;
                                transform.eulerAngles = rotateTowers;
                            }
                            else
                            {
                                Vector3 rotateTowers = transform.eulerAngles;
                                rotateTowers.y = 90f;
                                transform.eulerAngles = rotateTowers;
                            }
                        }
                    }
                    else
                    {
                        if (ettEntity.GetPlayerType() == GameWorld.Get().eUserPlayerType)
                        {
                            Vector3 rotateTowers = transform.eulerAngles;
                            rotateTowers.y = 90f;
                            transform.eulerAngles = rotateTowers;
                        }
                        else
                        {                   
                            Vector3 rotateTowers = transform.eulerAngles;
                            rotateTowers.y = -90f;
                            transform.eulerAngles = rotateTowers;
                        }
                    }
                }

                // Idle plays only when the controller has an idle state.
                if (m_Animator != null)
                {
                    if (m_Animator.HasState(0, Animator.StringToHash("idle")) == true)
                    {
                        PlayAnimation("idle", fAnimationBlendTime);
                    }
                }
            }
            break;

        // Intro pose, in order of preference: win, then idle2, then idle. It uses the same yaw
        // rules as DEPLOY.
        case Entity.STATE.INIT_DEPOLY:
            {
                if (m_Animator != null)
                {
                    if (m_Animator.HasState(0, Animator.StringToHash("win")) == true)
                        PlayAnimation("win", fAnimationBlendTime);
                    else if (m_Animator.HasState(0, Animator.StringToHash("idle2")) == true)
                        PlayAnimation("idle2", fAnimationBlendTime);
                    else
                        PlayAnimation("idle", fAnimationBlendTime);
                }

                if (GameWorld.Get().m_eGameMode == SSGGameMode.GamePVP)
                {
                    if (GameWorld.Get().eUserPlayerType == SSGPlayerType.A)
                    {
                        if (ettEntity.GetPlayerType() == GameWorld.Get().eUserPlayerType)
                        {
                            Vector3 rotateTowers = transform.eulerAngles;
                            rotateTowers.y = 90f;
                            transform.eulerAngles = rotateTowers;

                        }
                        else
                        {
                            Vector3 rotateTowers = transform.eulerAngles;
                            rotateTowers.y = -90f;
                            transform.eulerAngles = rotateTowers;
                        }
                    }
                    else
                    {
                        if (ettEntity.GetPlayerType() == GameWorld.Get().eUserPlayerType)
                        {
                            Vector3 rotateTowers = transform.eulerAngles;
                            rotateTowers.y = -90f;
                            transform.eulerAngles = rotateTowers;
                        }
                        else
                        {
                            Vector3 rotateTowers = transform.eulerAngles;
                            rotateTowers.y = 90f;
                            transform.eulerAngles = rotateTowers;
                        }
                    }
                }
                else
                {
                    if (ettEntity.GetPlayerType() == GameWorld.Get().eUserPlayerType)
                    {
                        Vector3 rotateTowers = transform.eulerAngles;
                        rotateTowers.y = 90f;
                        transform.eulerAngles = rotateTowers;
                    }
                    else
                    {
                        Vector3 rotateTowers = transform.eulerAngles;
                        rotateTowers.y = -90f;
                        transform.eulerAngles = rotateTowers;
                    }
                }
            }
            break;

        case Entity.STATE.IDLE:
            {
                if (m_Animator != null)
                {
                    // PVE scenario monsters that have idle2 start the random idle2 loop;
                    // everything else plays plain idle.
                    if (GameWorld.Get().GetPveInfo().IsPVEScenario() == true
                     && m_Animator.HasState(0, Animator.StringToHash("idle2")) == true
                     && m_objEntity.eEntityType == ENTITY_TYPE.MONSTER)
                    {
                        StartCoroutine(loopIdle2Animation());
                    }
                    else
                    {
                        PlayAnimation("idle", fAnimationBlendTime);
                    }
                }
            }
            break;

        case Entity.STATE.ATTACK:
            {
                // Stays in idle until the attack START phase picks a motion.
                PlayAnimation("idle", fAnimationBlendTime);

            }
            break;

        case Entity.STATE.MOVE:
            {
                PlayAnimation("walk", fAnimationBlendTime);
            }
            break;
        case Entity.STATE.FORCE_ATTACK:
            {
                PlayAnimation("walk", fAnimationBlendTime);
            }
            break;
        case Entity.STATE.PATROL:
            {
                PlayAnimation("walk", fAnimationBlendTime);
            }
            break;
        case Entity.STATE.DEATH:
            {
                UnitModelDeath();

            }
            break;
        case Entity.STATE.NONE:
            {
                PlayAnimation("idle", fAnimationBlendTime);
            }
            break;
        }
    }

    /// <summary>
    /// Chooses how the model dies. Riders play die and fade only renderer index 1 after a 1 s wait.
    /// Models with die play it, or fade straight away when frames are being skipped. Towers fade
    /// after 2 s, models without die idle and then fade, and models without an Animator fade in 0.1
    /// s. Every FadeOut call here passes bDeath, so it plays the death effect and ends in
    /// ReturnResource; the plain die and rider paths start neither here.
    /// </summary>
    public void UnitModelDeath()
    {
        if (m_Animator != null)
        {
            if (m_objEntity.eTargetAIType == TargetAI.rider)
            {
                PlayAnimation("die", fAnimationBlendTime);
                StartCoroutine(FadeOutRider(0.5f, 1, false));
            }
            else if (m_Animator.HasState(0, Animator.StringToHash("die")) == true)
            {
                if (GameWorld.Get().bFrameSkipProcess == true)
                {
                    StartCoroutine(FadeOut(0.78f, 0f, true));
                }
                else
                {
                    PlayAnimation("die", fAnimationBlendTime);
                }
            }
            else if (m_objEntity.eEntityType == ENTITY_TYPE.STRUCTURE_TOWER)
            {
                StartCoroutine(FadeOut(0.78f, 2.0f, true));
            }
            else
            {
                PlayAnimation("idle", fAnimationBlendTime);
                StartCoroutine(FadeOut(0.78f, 0f, true));
            }
        }
        else
        {
            StartCoroutine(FadeOut(0.1f, 0f, true));
        }

        if (objDeathObject != null)
        {
            GameObject obj = (GameObject)Instantiate(objDeathObject);
            obj.transform.SetPositionAndRotation(transform.position, transform.rotation);
        }

        if (m_char_ground != null)
        {
            m_char_ground.Stop();
            m_char_ground = null;
        }
    }

    /// <summary>
    /// Only START acts. It caches the target, sets AttackSpeed to the skill event time, and plays
    /// the skill's motion or a random attackNN. Random.Range with integers excludes the upper
    /// bound, so with 3 motions it picks 1 to 3. With 0 motions it asks for attack01, which
    /// PlayAnimation ignores if the state is missing. Finally the model turns toward the target.
    /// </summary>
    private void EntityAttackStateChangeCB(State_ATTACK.ATTACK_STATE eAttackState, object param)
    {
        switch (eAttackState)
        {
            case State_ATTACK.ATTACK_STATE.DELAY:
                break;

            case State_ATTACK.ATTACK_STATE.START:
                {
                    State_ATTACK.ParamData pData = (State_ATTACK.ParamData)param;

                    ettAttackTarget = pData.ettTarget;
                    int nAttackSkillEventTime = pData.nAttackSkillEventTime;

                    string strMotionName = m_objEntity.m_AttackSkillSlot.GetCurrentSkillData().strSkillMotionName;

                    if (m_Animator != null)
                    {
                        if (string.Compare(strMotionName, "none") != 0)
                        {
                            m_Animator.SetInteger("AttackSpeed", nAttackSkillEventTime);
                            
                            PlayAnimation(strMotionName);
                        }
                        else
                        {
                            int motion = UnityEngine.Random.Range(0, nAttackMotionNum) + 1;
                            
                            m_Animator.SetInteger("AttackSpeed", nAttackSkillEventTime);
                            m_Animator.SetInteger("AttackIndex", motion);
                            
                            PlayAnimation("attack0" + motion);
                        }
                    }

                    LookAt(ettAttackTarget.Position.vec3Position);
                }
                break;

            case State_ATTACK.ATTACK_STATE.ON_HIT:
                break;

            case State_ATTACK.ATTACK_STATE.SKILL_EVENT_END:
                break;

            case State_ATTACK.ATTACK_STATE.ATTACK_END:
                break;
        }
    }

    /// <summary>
    /// Flattens the target to the model's own height, so the turn is only around the vertical axis.
    /// </summary>
    private void LookAt(Vector3 targetPos)
    {
        if (bRotation == true)
        {
            Vector3 pos = targetPos;
            pos.y = transform.position.y;
            transform.LookAt(pos);
        }
    }

    /// <summary>
    /// Writes to one renderer by index and ignores indices past the end of the array.
    /// </summary>
    private void SetShaderFloatProperty(string strName, float fAmount, int nIndex)
    {
        if (m_listRendererBody == null)
            return;

        if (m_listRendererBody.Length <= nIndex)
            return;

        m_listRendererBody[nIndex].material.SetFloat(strName, fAmount);
    }

    private void SetShaderColorProperty(string strName, Color color, int nIndex)
    {
        if (m_listRendererBody == null)
            return;

        if (m_listRendererBody.Length <= nIndex)
            return;

        m_listRendererBody[nIndex].material.SetColor(strName, color);
    }

    /// <summary>
    /// Writes the same value to every renderer's material. With no renderer array it does nothing.
    /// </summary>
    private void SetShaderFloatProperty(string strName, float fAmount)
    {
        if (m_listRendererBody != null)
        {
            for (int i = 0; i < m_listRendererBody.Length; i++)
            {
                m_listRendererBody[i].material.SetFloat(strName, fAmount);
            }
        }
    }

    private void SetShaderColorProperty(string strName, Color color)
    {
        if (m_listRendererBody != null)
        {
            for (int i = 0; i < m_listRendererBody.Length; i++)
            {
                m_listRendererBody[i].material.SetColor(strName, color);
            }
        }
    }

    /// <summary>
    /// Returns one value per renderer, in the same order as m_listRendererBody, or null when there
    /// are no renderers.
    /// </summary>
    private float[] GetShaderFloatProperty(string strName)
    {
        if (m_listRendererBody == null)
            return null;

        float[] fProperties = new float[m_listRendererBody.Length];

        for (int i = 0; i < m_listRendererBody.Length; i++)
        {
            fProperties[i] = m_listRendererBody[i].material.GetFloat(Shader.PropertyToID(strName));
        }

        return fProperties;
    }

    private Color[] GetShaderColorProperty(string strName)
    {
        if (m_listRendererBody == null)
            return null;

        Color[] color = new Color[m_listRendererBody.Length];

        for (int i = 0; i < m_listRendererBody.Length; i++)
        {
            color[i] = m_listRendererBody[i].material.GetColor(Shader.PropertyToID(strName));
        }

        return color;
    }

    /// <summary>
    /// Waits delayTime seconds, then plays the effect attached to the given transform.
    /// </summary>
    public IEnumerator PlayDelayEffect(float delayTime, EFFECT_TYPE eType, Transform trans, Transform[] listEffectPos)
    {
        yield return new WaitForSeconds(delayTime);
        GameEffectSystem.Get().Play(eType, trans, listEffectPos);
    }

    /// <summary>
    /// Keeps the entity's state effects in step with their isplay flags. It does nothing in states
    /// ordered before MOVE. For a flagged entry with no effect, it starts the effect, looks up the
    /// sound file from the sound table, and starts a loop sound unless one is already playing. The
    /// loop sound's handle arrives later through PlayEffectLoopCallBack. Unflagged entries have
    /// their effect and loop sound stopped.
    /// </summary>
    void StateEffectControllAuto()
    {
        if (ettEntity == null)
            return;

        if (ettEntity.GetCurrentState() < Entity.STATE.MOVE)
            return;

        for (int i = 0; i < ettEntity.m_stateEffectDataList.Count; ++i)
        {
            if (ettEntity.m_stateEffectDataList[i].isplay)
            {
                if (ettEntity.m_stateEffectDataList[i].effectCtrl == null)
                {
                    EFFECT_TYPE eType = GameWorldUtil.GetEffectTypeByID(ettEntity.m_stateEffectDataList[i].lStateEffectCode);
                    if (eType != EFFECT_TYPE.MAX)
                    {
                        ettEntity.m_stateEffectDataList[i].effectCtrl = GameEffectSystem.Get().Play(eType, transform, m_listBaseEffectPosition);
                    }

                    ettEntity.m_stateEffectDataList[i].soundCode = GameWorldUtil.GetEffectSoundCodeByID(ettEntity.m_stateEffectDataList[i].lStateEffectCode);

                    soundRscInfo sound_data;

                    if (ettEntity.m_stateEffectDataList[i].soundCode > 0 && TableManager.Get().m_SoundRscInfoTable.GetData(ettEntity.m_stateEffectDataList[i].soundCode, out sound_data))
                    {
                        ettEntity.m_stateEffectDataList[i].soundFileName = sound_data.soundCodeName;
                    }

                    if (ettEntity.m_stateEffectDataList[i].soundId == null || ettEntity.m_stateEffectDataList[i].soundId.is_play == false)
                    {
                        if (ettEntity.m_stateEffectDataList[i].soundCode > 0 && ettEntity.m_stateEffectDataList[i].soundFileName.Length > 0)
                        {
                            //스킬 데이터에 담겨 있는 소리들을 모두 재생한다.
                            SoundManager.Get().PlayEffectLoop(ettEntity.m_stateEffectDataList[i].soundFileName, i, false, PlayEffectLoopCallBack);
                        }
                    }
                }
            }
            else
            {
                if (ettEntity.m_stateEffectDataList[i].effectCtrl != null)
                {
                    ettEntity.m_stateEffectDataList[i].effectCtrl.Stop();
                    ettEntity.m_stateEffectDataList[i].effectCtrl = null;
                }
                SoundManager.Get().StopEffectLoop(ettEntity.m_stateEffectDataList[i].soundId);
            }
        }
    }

    /// <summary>
    /// nIndex is the list index passed to PlayEffectLoop. Storing the pooled source there lets
    /// StateEffectControllAuto and ReturnEffect stop that loop later.
    /// </summary>
    void PlayEffectLoopCallBack(SoundManager.AudioSourcePoolData ap, int nIndex)
    {
        m_objEntity.m_stateEffectDataList[nIndex].soundId = ap;
    }

    /// <summary>
    /// After waitTime, optionally plays the unit death effect, then drives _blendamount on renderer
    /// index 1 only from duration down to 0. Example: with duration 0.5, the value is 0.25 at 0.25
    /// s. It does not return the model to the pool.
    /// </summary>
    public IEnumerator FadeOutRider(float duration, float waitTime = 0f, bool bDeath = false)
    {

        float start_time = Time.time;
        float process_time = 0;

        yield return new WaitForSeconds(waitTime);

        if (bDeath == true)
        {
            GameEffectSystem.Get().Play(EFFECT_TYPE.Effect_Common_Deadunit, transform, m_listBaseEffectPosition);
        }

        while (duration > process_time)
        {
            yield return null;

            process_time += Time.deltaTime;
            if (m_listRendererBody != null)
            {
                m_listRendererBody[1].material.SetFloat("_blendamount", duration - Mathf.Lerp(0.0f, duration, process_time / duration));
            }
        }
    }

    /// <summary>
    /// After waitTime, optionally plays the hero or unit death effect, then lowers _blendamount on
    /// all renderers from duration to 0 and calls ReturnResource. In tool mode an extra frame
    /// passes first, and ReturnResource does nothing there.
    /// </summary>
    public IEnumerator FadeOut(float duration, float waitTime = 0f, bool bDeath = false)
    {

        float start_time = Time.time;
        float process_time = 0;

        yield return new WaitForSeconds(waitTime);

        if (STATIC.IS_TOOLMODE == true)
        {
            yield return null;
        }

        if (bDeath == true)
        {
            if (m_objEntity != null && m_objEntity.eEntityType == ENTITY_TYPE.HERO)
            {
                GameEffectSystem.Get().Play(EFFECT_TYPE.Effect_Common_Deadhero, transform, m_listBaseEffectPosition);
            }
            else
            {
                GameEffectSystem.Get().Play(EFFECT_TYPE.Effect_Common_Deadunit, transform, m_listBaseEffectPosition);
            }

        }

        while (duration > process_time)
        {
            yield return null;

            process_time += Time.deltaTime;
            if (m_listRendererBody != null)
            {
                SetShaderFloatProperty("_blendamount", duration - Mathf.Lerp(0.0f, duration, process_time / duration));
            }
        }

        ReturnResource();
    }


    /// <summary>
    /// Holds _blendamount at 0 until the last second, then ramps it to 1. Example: with duration 3,
    /// it stays at 0 up to 2 s, reaches 0.5 at 2.5 s, and is set to 1 at the end. For durations
    /// under 1 s the ramp starts part-way through.
    /// </summary>
    public IEnumerator FadeIn(float duration)
    {

        float start_time = Time.time;
        float process_time = 0;
        float totalAppearTime = 1.0f;

        while (duration > process_time)
        {
            yield return null;

            process_time += Time.deltaTime;

            if (process_time < duration - totalAppearTime)
            {
                SetShaderFloatProperty("_blendamount", 0f);
            }
            else
            {
                if (m_listRendererBody != null)
                {
                    SetShaderFloatProperty("_blendamount", Mathf.Lerp(0.0f, totalAppearTime, (process_time + totalAppearTime - duration)));
                }
            }
        }


        SetShaderFloatProperty("_blendamount", 1);
    }

    /// <summary>
    /// Towers also get a 0.125 s white rim flash. The red pointer effect plays for every entity.
    /// </summary>
    public void PlayClickedEffect()
    {
        if (m_objEntity.eEntityType == ENTITY_TYPE.STRUCTURE_TOWER)
        {
            PlayHitRimlightEffect(Color.white, 0.125f);
        }
        GameEffectSystem.Get().Play(EFFECT_TYPE.Effect_System_Pointer_Red, transform, m_listBaseEffectPosition);

    }

    /// <summary>
    /// Starts a 0.2 s hit flash, which Update fades. There is no flash without a rim snapshot, and
    /// none when the source and target ids match. Skill-font damage flashes orange; other damage
    /// flashes white.
    /// </summary>
    public void PlayHitRimlightEffect(GameHealDamageManager.GameHealDamageData dataDamage)
    {
        if (m_InitRimWidth == null || m_InitRimWidth == null || m_InitRimColor == null)
            return;

        if (dataDamage.m_nSrcObjID == dataDamage.m_nTargetID)
            return;

        Color color = Color.white;
        if (dataDamage.m_AttackSkillInfo.m_eFontType == SkillActive.FontType.skill)
            color = new Color32(255, 100, 0, 255);

        m_bActiveHitEffect = true;
        m_fHitStartTime = Time.time;
        m_fHitTotalTime = 0.2f;

        SetShaderColorProperty("_rimColor", color);
    }

    /// <summary>
    /// Same flash with a caller-chosen color and length. It is used for clicks and for the tutorial
    /// flash.
    /// </summary>
    public void PlayHitRimlightEffect(Color color, float fDuration)
    {
        if (m_InitRimWidth == null || m_InitRimWidth == null || m_InitRimColor == null)
            return;

        Color tempColor = color;

        m_bActiveHitEffect = true;
        m_fHitStartTime = Time.time;
        m_fHitTotalTime = fDuration;

        SetShaderColorProperty("_rimColor", tempColor);
    }

    /// <summary>
    /// Resets the hit timer and writes back the rim color, power and intensity captured in Awake.
    /// </summary>
    private void InitRimLight()
    {
        m_fHitStartTime = 0;
        m_bActiveHitEffect = false;
        if (m_InitRimColor != null)
        {
            for (int i = 0; i < m_InitRimColor.Length; ++i)
                SetShaderColorProperty("_rimColor", m_InitRimColor[i]);
        }

        if (m_InitRimWidth != null)
        {
            for (int i = 0; i < m_InitRimWidth.Length; ++i)
                SetShaderFloatProperty("_rimPower", m_InitRimWidth[i]);
        }

        if(m_InitRimIntensive != null)
        {
            for (int i = 0; i < m_InitRimIntensive.Length; ++i)
                SetShaderFloatProperty("_rimIntensive", m_InitRimIntensive[i]);
        }
    }

    /// <summary>
    /// Only exactly 1.0 turns the repeating tutorial flash on; any other value turns it off.
    /// </summary>
    public void PlayHitRimlightEffectTuto(float how)    //set rim effect
    {
        if (how == 1.0f)
        {
            m_showHitRimTuto = true;
        }
        else
        {
            m_showHitRimTuto = false;
        }
    }

    /// <summary>
    /// Disabling the Animator freezes the pose until ResumeAnimation turns it back on.
    /// </summary>
    public void PauseAnimation()
    {
        if (m_Animator != null)
        {
            m_Animator.enabled = false;
        }
    }
    public void ResumeAnimation()
    {
        if (m_Animator != null)
        {
            m_Animator.enabled = true;
        }
    }

    /// <summary>
    /// Plays idle2 after a random 0.5 to 3.5 s wait and schedules itself again. It stops once the
    /// entity leaves IDLE.
    /// </summary>
    public IEnumerator loopIdle2Animation()
    {
        yield return new WaitForSeconds( Random.Range(0.5f, 3.5f));

        if (m_objEntity.GetCurrentState() == Entity.STATE.IDLE)
        {
            PlayAnimation("idle2", fAnimationBlendTime);

            StartCoroutine(loopIdle2Animation());
        }
    }

    //AniMation.ClipEvent
    public void AnimationClipEventProjectile(string data)
    {
        // Animation clip event. It resolves the effect by name and launches a projectile at the
        // cached attack target. Flight time is the entity's remaining hit time in seconds plus 0.1
        // s. Mortar attacks aim at the target's ground position; other attacks aim at effect
        // position index 2 of the target.
        if (STATIC.IS_TOOLMODE == true && data == string.Empty)
            return;

        EFFECT_TYPE eType = (EFFECT_TYPE)UnityUtil.GetEnumTypeIndexByString<EFFECT_TYPE>(data);

        if (GameEffectSystem.Get() != null && m_Animator != null)
        {
            if( ettAttackTarget != null)
            {
                float fDuration = m_objEntity.nAttackHitRemainingTime / 1000.0f;
                fDuration += 0.1f;


                if(m_objEntity.eAttackMechanismType == State_ATTACK.ATTACK_MECHANISM_TYPE.MORTAR)
                {
                    GameEffectSystem.Get().PlayWithTweenPositionXZWithY(eType, transform, m_listBaseEffectPosition, ettAttackTarget.Position.vec3Position, fDuration);
                }
                else
                {
                    GameEffectSystem.Get().PlayWithTweenPositionXZWithY(eType, transform, m_listBaseEffectPosition, ettAttackTarget.objEntityController.m_listBaseEffectPosition[2].position, fDuration);
                }
            }
        }
    }

    public void AnimationClipEvent(string effectName)
    {
        // Animation clip event. It plays the named effect on this model and keeps the handle,
        // replacing any earlier one, so ReturnEffect can stop it.
        if (STATIC.IS_TOOLMODE == true && effectName == string.Empty)
            return;

        EFFECT_TYPE effect_type = (EFFECT_TYPE)UnityUtil.GetEnumTypeIndexByString<EFFECT_TYPE>(effectName);

        if (GameEffectSystem.Get() != null)
        {
            m_AnimationEffect = GameEffectSystem.Get().Play(effect_type, transform, m_listBaseEffectPosition);
        }
    }

    public void AnimationClipEventDisapear(float fDuration)
    {
        // Animation clip event. It fades out over the given time, or 0.1 s when that is 0 or less,
        // then returns the model. In PVP outside AI battles, an enemy hero disappearing also plays
        // the gold sound and the coin effect.
        StartCoroutine(FadeOut(fDuration <= 0f? 0.1f : fDuration, 0f, true));

        if (STATIC.IS_TOOLMODE == true)
            return;

        if(GameWorld.Get().m_eGameMode == SSGGameMode.GamePVP && ettEntity.eEntityType == ENTITY_TYPE.HERO && ettEntity.ePlayerType != GameWorld.Get().eUserPlayerType && GlobalUserData.Get().aiBattle == false)
        {
            SoundManager.Get().PlayEffect(SSGEffectType.Sound_PVP_GoldGet);
            GameEffectSystem.Get().Play(EFFECT_TYPE.Effect_Common_CoinEffect, transform, m_listBaseEffectPosition);
        }
    }

    /// <summary>
    /// Lobby pose, first match wins: idle2 unless it is already playing, else skill01, else
    /// attack01. AttackSpeed is set to −1 before the skill and attack motions.
    /// </summary>
    public void PlayLobbyIdle2()
    {
        if (m_Animator != null)
        {
            if (m_Animator.HasState(0, Animator.StringToHash("idle2")) == true)
            {
                if(m_Animator.GetCurrentAnimatorStateInfo(0).IsName("idle2") == true)
                {
                    return;
                }

                PlayAnimation("idle2", fAnimationBlendTime);

                return;
            }

            if (m_Animator.HasState(0, Animator.StringToHash("skill01")) == true)
            {
                m_Animator.SetInteger("AttackSpeed", -1);
                m_Animator.SetInteger("AttackIndex", 0);
                PlayAnimation("skill01", fAnimationBlendTime);

                return;
            }

            if (m_Animator.HasState(0, Animator.StringToHash("attack01")) == true)
            {
                m_Animator.SetInteger("AttackSpeed", -1);
                PlayAnimation("attack01", fAnimationBlendTime);
            }
        }
    }

    /// <summary>
    /// Lobby victory pose, trying win first, then skill01, then attack01, with the same AttackSpeed
    /// −1 setup.
    /// </summary>
    public void PlayLobbyWin()
    {
        if (m_Animator != null)
        {
            if (m_Animator.HasState(0, Animator.StringToHash("win")) == true)
            {
                PlayAnimation("win", fAnimationBlendTime);

                return;
            }

            if (m_Animator.HasState(0, Animator.StringToHash("skill01")) == true)
            {
                m_Animator.SetInteger("AttackSpeed", -1);
                m_Animator.SetInteger("AttackIndex", 0);
                PlayAnimation("skill01", fAnimationBlendTime);

                return;
            }

            if (m_Animator.HasState(0, Animator.StringToHash("attack01")) == true)
            {
                m_Animator.SetInteger("AttackSpeed", -1);
                PlayAnimation("attack01", fAnimationBlendTime);
            }
        }
    }

    public void IntroEnd()
    {
        // Returns when no game world exists. In adventure mode it posts the boss-intro-finished
        // world event.
        if(GameWorld.Get() == null)
        {
            return;
        }

        if (GameWorld.Get().m_eGameMode == SSGGameMode.GameAdventure)
        {
            //Intro가 끝나면, 1타워에서 보스가 튀어나오며 3초간 연출 후 전투 시작
            GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.PVE_BOSSPRODUCE_END, null, null);
        }
    }

    public Animator GetAnimator()
    {
        return m_Animator;
    }

    /// <summary>
    /// Clearing the name makes the idle check in Update and PlayAnimation treat the next request as
    /// a change.
    /// </summary>
    public void ResetLastAnimation()
    {
        m_lastAnimation = string.Empty;
    }

    /// <summary>
    /// Cross-fades to a state by name. Requests are ignored while die is the current state, or when
    /// the requested state does not exist. A walk request at speed 0 becomes idle. Idle plays idle3
    /// when that state exists, but the logical name stays "idle". Walk always cuts in with no
    /// blend.
    /// </summary>
    public void PlayAnimation(string aniname, float blendTime = 0)
    {
        string aniname_copy = aniname;
        

        if (m_Animator != null)
        {
            if(m_Animator.GetCurrentAnimatorStateInfo(0).IsName("die"))
            {
                return;
            }

            if(m_Animator.HasState(0, Animator.StringToHash(aniname)) == false)
            {
                return;
            }
        

            if (string.Equals(aniname, "walk"))
            {
                if (m_objEntity.nCurSpeed == 0)
                {
                    aniname = "idle";
                    aniname_copy = aniname;
                }
            }

            if (string.Equals(aniname, "idle"))
            {
                if (m_Animator.HasState(0, Animator.StringToHash("idle3")) == true)
                {
                    aniname_copy = "idle3";
                }
            }

            if (string.Compare(aniname_copy, "walk") == 0)
            {
                blendTime = 0;
            }

            m_Animator.CrossFade(aniname_copy, blendTime);
            m_lastAnimation = aniname;
        }
    }

    /// <summary>
    /// Tool path. It sets the attack parameters and cross-fades straight away, skipping
    /// PlayAnimation's checks and substitutions.
    /// </summary>
    public void ToolPlayAni(string aniname, float blendTime = 0, int attackspeed = -1)
    {
        if (m_Animator != null)
        {
            m_Animator.SetInteger("AttackSpeed", attackspeed);
            m_Animator.SetInteger("AttackIndex", 0);
            m_Animator.CrossFade(aniname, blendTime);
        }
    }

    /// <summary>
    /// Reloads clip events for the bound entity's model. It does nothing in tool mode or while no
    /// entity is bound.
    /// </summary>
    public void RefreshRealAnimationClip()
    {
        if (STATIC.IS_TOOLMODE == true)
            return;

        if (m_objEntity == null)
            return;

        RefreshRealAnimationClip(m_objEntity.strModelCode);
    }

    public void RefreshRealAnimationClip(string strModelCode)
    {
        // In the load callback, an empty list keeps the existing events. Otherwise every clip on
        // the controller has its events cleared, and each row whose clip name matches is added
        // back. Clips are shared assets, so this also affects other Animators that use the same
        // clips. The function names are methods of this class, such as AnimationClipEvent.
        TableManager.Get().m_aniEventManager.LoadAnimationEventFile(strModelCode, (List<ClipEventData> fileEventData) => {

            if (fileEventData.Count == 0)
            {
                return;
            }

            if (m_Animator == null)
            {
                return;
            }

            for (int i = 0; i < m_Animator.runtimeAnimatorController.animationClips.Length; ++i)
            {
                m_Animator.runtimeAnimatorController.animationClips[i].events = null;

                for (int j = 0; j < fileEventData.Count; ++j)
                {
                    if (fileEventData[j]._aniClipName == m_Animator.runtimeAnimatorController.animationClips[i].name)
                    {
                        AnimationEvent clipEvent = new AnimationEvent();
                        clipEvent.functionName = fileEventData[j]._clipEventFunction;
                        clipEvent.intParameter = fileEventData[j]._clipIntParam;
                        clipEvent.floatParameter = fileEventData[j]._clipFloatParam;
                        clipEvent.stringParameter = fileEventData[j]._clipStringParam;
                        clipEvent.time = fileEventData[j]._clipEventTime;

                        m_Animator.runtimeAnimatorController.animationClips[i].AddEvent(clipEvent);
                    }
                }
            }
        });
    }

    /// <summary>
    /// Waits fDelay seconds, then plays the sound by file name. It is used for the hero summon
    /// sound scheduled in DEPLOY.
    /// </summary>
    public IEnumerator PlaySoundEffectDelay(string soundFileName, float fDelay)
    {
        yield return new WaitForSeconds(fDelay);        
        PlaySoundEffect(soundFileName);

    }

    public void PlaySoundEffect(string sountFileName)
    {
        SoundManager.Get().PlayEffect(sountFileName);
    }

    void OnDrawGizmos()
    {
    }
}

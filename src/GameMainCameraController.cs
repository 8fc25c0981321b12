/*
 * Moves the battle camera for one player side, CameraType, whose positions for Player2 mirror
 * Player1's across z. Awake caches the Camera, CameraShake and TweenRotation on this object,
 * switches the tweens and CameraShake off, finds the end-of-match anchors among its parent's
 * children and registers WorldEventListener for world events. The listener turns events into state
 * that Update reads every frame: follow flags, a zoom-out deadline, a field-of-view start time and
 * the shake fields filled by SetShake. At match end it tweens position and rotation toward an
 * anchor, and bStartEndCameraWalk then keeps the decaying shake from writing the position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Type = GameStrings.Type;


public class GameMainCameraController : MonoBehaviour
{
    public SSGPlayerType CameraType;
    public TweenPosition StartTween;
    public TweenPosition tweenPosition;
    TweenRotation tweenRotation;
    CameraShake cameraShake;
    /// <summary>
    /// Current zoom, eased toward fZoomTarget; Update uses fZoom / 3 as the step from the battle
    /// position toward the zoom position.
    /// </summary>
    public float fZoom = 0;
    Transform Camera_1P_1P_UP;
    Transform Camera_1P_1P_DOWN;
    Transform Camera_2P_1P_UP;
    Transform Camera_2P_1P_DOWN;
    /// <summary>
    /// Player2's start and battle positions below are these values with x and z negated.
    /// </summary>
    Vector3 StartPosition1 = new Vector3(-18, 53, -45);
    Vector3 BattlePosition1 = new Vector3(0, 82.5f, -67.3f);

    Vector3 StartPosition2 = new Vector3(18, 53, 45);
    Vector3 BattlePosition2 = new Vector3(0, 82.5f, 67.3f);

    /// <summary>
    /// CameraPaddingAngle* is how far the hero may stray from the panned centre before the pan
    /// target changes; CameraPaddingRange* converts fUp and fRight into map units.
    /// </summary>
    [Range(1, 18)] public float CameraPaddingAngleHeight = 5;
    [Range(1, 25)] public float CameraPaddingAngleWidth = 15;
    [Range(1, 18)] public float CameraPaddingRangeY = 15;
    [Range(1, 25)] public float CameraPaddingRangeX = 15;

    /// <summary>
    /// Used only as divisors after the matching padding range is subtracted from them.
    /// </summary>
    float fMapHeight = 18;
    float fMapWidth = 25;

    /// <summary>
    /// Pan amounts eased toward targets that are clamped to -1..1; multiplied by fMoveFactor, they
    /// give the offset along the camera's up and right axes.
    /// </summary>
    public float fUp = 0;
    public float fRight = 0;
    float fUpTarget = 0;
    float fRightTarget = 0;
    float fZoomTarget = 0;

    [Range(0, 10)]  public float fMoveFactor = 7;

    Vector3 zoomPos = new Vector3(0, 63, -52.61f);
    Vector3 zoomPos2 = new Vector3(0, 63, 52.61f);

    public bool bScale = true;

    Camera MainCamera;

    bool bCameraWalk = false;
    // hero position  check
    bool bFollowCamera = false;
    /// <summary>
    /// bCameraOut with fStartTime drives the time-over field-of-view change; fZoomOutTime is a
    /// Time.time deadline before which the zoom target is held at 1.
    /// </summary>
    bool bCameraOut = false;
    float fStartTime = 0;
    float fZoomOutTime = 0;

    bool bForce = false;

    /// <summary>
    /// Player1 goes on the negative z side and any other type on the positive z side, matching the
    /// mirrored battle positions.
    /// </summary>
    public void SetWideCamera(SSGPlayerType eType)
    {
        if (eType == SSGPlayerType.Player1)
        {
            transform.localPosition = new Vector3(0, 75.31f, -60.55f);
        }
        else
        {
            transform.localPosition = new Vector3(0, 75.31f, 60.55f);
        }

    }

    void Awake()
    {
        // These components, and the inspector-set tweenPosition and StartTween, must be present,
        // because the next lines dereference them at once.
        MainCamera = transform.GetComponent(typeof(Camera)) as Camera;
        cameraShake = transform.GetComponent(typeof(CameraShake)) as CameraShake;
        tweenRotation = transform.GetComponent(typeof(TweenRotation)) as TweenRotation;

        this.tweenPosition.enabled = false;
        this.tweenRotation.enabled = false;

        this.cameraShake.enabled = false;
        this.StartTween.enabled = false;

        // The end-of-match walks read the positions and rotations of these anchors, so children
        // with these exact names must exist under the parent.
        Camera_1P_1P_UP = this.transform.parent.Find("CAMERA_1P_1P_UP");
        Camera_1P_1P_DOWN = this.transform.parent.Find("CAMERA_1P_1P_DOWN");
        Camera_2P_1P_UP = this.transform.parent.Find("CAMERA_2P_1P_UP");
        Camera_2P_1P_DOWN = this.transform.parent.Find("CAMERA_2P_1P_DOWN");

        // Every listed event goes to the single WorldEventListener, which switches on the event
        // type.
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_STATE_CHANGE, WorldEventListener);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_DIE, WorldEventListener);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_COREOBJECT_DESTROYED, WorldEventListener);

        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.DIRECTION_REQUEST_PVP_GAMEOVER_HERO_DEAD, WorldEventListener);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.DIRECTION_REQUEST_PVP_GAMEOVER_TIMEOVER, WorldEventListener);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.DIRECTION_REQUEST_PVP_GAMEOVER_TOWER_DESTROYED, WorldEventListener);

        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_PAUSE, WorldEventListener);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_RESUME, WorldEventListener);

        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.UNIT_CREATE_SUMMON_POSITION, WorldEventListener);
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.TOWER_DAMAGE_OCCURE, WorldEventListener);

        bCameraWalk = false;
        if (TutorialManager.Get() != null)
        {
			if (TutorialManager.Get().isPlay() || TutorialManager.Get().Expansion())
			{
				bCameraWalk = false;
			}
        }

        // On wide displays the starting local position is replaced with SetWideCamera's.
        if (UnityUtil.GetDisplayType() == UnityUtil.DISPLAY_TYPE.WIDE_DISPLAY)
        {
            SetWideCamera(CameraType);
        }
    }

    void Start()
    {
    }

    void Update()
    {

        // Decaying shake: while time remains, the local position is the saved origin plus a random
        // offset whose radius is multiplied by m_fFactor each frame, so with SetShake(3, 0.6, 0.9)
        // the radius is about 1.05 after ten frames. It is skipped once an end-of-match walk has
        // started, leaving the position to the tweens.
        if (m_fShakeDuration > 0f && !bStartEndCameraWalk)
        {
            m_fShakeDuration -= Time.deltaTime;
            // after time passed, set the original position
            this.transform.localPosition = vecOriginPos + UnityEngine.Random.insideUnitSphere * m_fShakeAmount;
            m_fShakeAmount *= m_fFactor;

            // On the frame the time runs out the origin is restored, so no offset is left behind.
            if (m_fShakeDuration <= 0)
            {
                this.transform.localPosition = vecOriginPos;
            }
        }

        if (bCameraOut)
        {
            // fStartTime is set three seconds ahead, so Delta is negative for three seconds; then
            // the field of view rises from 28 to 29 over two seconds, since Mathf.Lerp clamps its
            // fraction, and stays at 29.
            float Delta = Time.time - fStartTime;
            if (Delta > 0)
            {
                MainCamera.fieldOfView = 28.0f + Mathf.Lerp(0, 1, Delta / 2.0f);
            }
        }

        if (bCameraWalk)
        {
            Entity heroP = GameWorld.Get().GetCurrentHeroByPlayerType(CameraType);
            Entity spawnPointEnemy = GameWorld.Get().GetCurrentHeroByPlayerType(GameWorld.Get().GetEnemyUserType(CameraType));

            // Pan and zoom track the hero only when both heroes exist, following is on and both
            // are in battle state; otherwise the targets fall back to centred and unzoomed.
            if (heroP != null && spawnPointEnemy != null && bFollowCamera && heroP.CheckInBattleState() && spawnPointEnemy.CheckInBattleState())
            {
                Vector2 vecPos = heroP.Position.vecPosition;

                float currentPos = 0;
                // Player2's view is mirrored, so the hero coordinate is added rather than
                // subtracted.
                if (CameraType == SSGPlayerType.Player1)
                {
                    currentPos = fUp * CameraPaddingRangeY - (vecPos.y);
                }
                else
                {
                    currentPos = fUp * CameraPaddingRangeY + (vecPos.y);
                }

                // Outside the dead zone the target shifts to bring the hero back toward its edge,
                // plus a 0.2 overshoot; inside it the previous target is kept. Example with
                // defaults for Player1: fUp 0 and hero y -8 give currentPos 8, so fUpTarget = (5 -
                // 8) / (18 - 15) - 0.2 = -1.2, clamped to -1 below. With CameraPaddingRangeY at 18
                // the divisor is 0, the result is infinite, and the clamp turns it into ±1.
                if (currentPos > CameraPaddingAngleHeight)
                {
                    fUpTarget = fUp + ((CameraPaddingAngleHeight - currentPos) / (fMapHeight - CameraPaddingRangeY)) - 0.2f;
                }
                else if (currentPos < -CameraPaddingAngleHeight)
                {
                    fUpTarget = fUp - ((currentPos + CameraPaddingAngleHeight) / (fMapHeight - CameraPaddingRangeY)) + 0.2f;
                }

                if (CameraType == SSGPlayerType.Player1)
                {
                    currentPos = +fRight * CameraPaddingRangeX - (vecPos.x);
                }
                else
                {
                    currentPos = +fRight * CameraPaddingRangeX + (vecPos.x);
                }

                // Same rule horizontally, using CameraPaddingAngleWidth, CameraPaddingRangeX and
                // the map width of 25.
                if (currentPos > CameraPaddingAngleWidth)
                {
                    fRightTarget = fRight + ((CameraPaddingAngleWidth - currentPos) / (fMapWidth - CameraPaddingRangeX)) - 0.2f;
                }
                else if (currentPos < -CameraPaddingAngleWidth)
                {
                    fRightTarget = fRight - ((currentPos + CameraPaddingAngleWidth) / (fMapWidth - CameraPaddingRangeX)) + 0.2f;
                }


                if (fUpTarget > 1)
                {
                    fUpTarget = 1;
                }
                else if (fUpTarget < -1)
                {
                    fUpTarget = -1;
                }

                if (fRightTarget > 1)
                {
                    fRightTarget = 1;
                }

                if (fRightTarget < -1)
                {
                    fRightTarget = -1;
                }

                if (bScale)
                {
                    // Zoom follows the distance between the heroes: at 20 or less the target is
                    // 2.3, and at 40 or more it is 1. At 30, Length 10 gives Lerp(2.3, 1, 0.5) =
                    // 1.65.
                    float Length = Vector2.Distance(heroP.Position.vecPosition, spawnPointEnemy.Position.vecPosition) - 20;
                    if (Length > 20)
                    {
                        Length = 20;
                    }
                    fZoomTarget = Mathf.Lerp(2.3f, 1f, (Length / 20.0f));
                }
                else
                {
                    // With scaling off, fZoom is set along with its target, so the zoom snaps to 1
                    // with no easing.
                    fZoomTarget = 1;
                    fZoom = 1;
                }
            }
            else
            {
                fUpTarget = 0;
                fRightTarget = 0;
                fZoomTarget = 1;
            }

            // After a distant hit on this side's tower, the zoom target stays at 1 until the
            // deadline, overriding the distance-based target.
            if (fZoomOutTime > Time.time)
            {
                fZoomTarget = 1;
            }

            // Each value closes 2 * deltaTime of its remaining gap per frame, about 3.3% at 60
            // frames per second, giving a smooth exponential approach.
            fUp = Mathf.Lerp(fUp, fUpTarget, Time.deltaTime * 2);
            fRight = Mathf.Lerp(fRight, fRightTarget, Time.deltaTime * 2);

            fZoom = Mathf.Lerp(fZoom, fZoomTarget, Time.deltaTime * 2);

            if (CameraType == SSGPlayerType.Player1)
            {
                // The base point is spherically interpolated from the battle position toward the
                // zoom position by fZoom / 3 (a third at zoom 1, about 0.77 at 2.3), then offset
                // along the camera's up and right axes by up to fMoveFactor units each.
                transform.position = Vector3.Slerp(BattlePosition1, zoomPos, fZoom / 3f) + transform.up * fUp * fMoveFactor + transform.right * fRight * fMoveFactor;
            }
            else
            {
                transform.position = Vector3.Slerp(BattlePosition2, zoomPos2, fZoom / 3f) + transform.up * fUp * fMoveFactor + transform.right * fRight * fMoveFactor;
            }
        }
    }

    /// <summary>
    /// Restarts StartTween from the current world position to destPos over one second;
    /// ResetToBeginning rewinds it so it plays again even if it has finished.
    /// </summary>
    void SetPVPCameraWalk(Vector3 destPos)
    {
        StartTween.from = transform.position;
        StartTween.to = destPos;
        StartTween.duration = 1f;
        StartTween.enabled = true;
        StartTween.ResetToBeginning();
    }

    /// <summary>
    /// Set by both end-of-match walks; once true, it blocks the decaying shake in Update.
    /// </summary>
    bool bStartEndCameraWalk = false;
    /// <summary>
    /// Tweens over 0.6 s to a point 33 units above the dead hero and 37.5 units toward the camera's
    /// own side along z, turning to the rotation of that side's UP anchor. Example: a hero at (4,
    /// 0, 10) with Player1 gives (4, 33, -27.5).
    /// </summary>
    void SetPVPEndHeroDeadCameraWalk(Vector3 posDestroyed)
    {
        bStartEndCameraWalk = true;
        tweenPosition.from = transform.position;
        tweenPosition.duration = 0.6f;

        tweenRotation.from = transform.eulerAngles;
        tweenRotation.duration = 0.6f;

        Vector3 vecT = posDestroyed;

        // 5번째 시퀀스 연출 포지션
        if (CameraType == SSGPlayerType.Player1)
        {
            tweenRotation.to = this.Camera_1P_1P_UP.rotation.eulerAngles;
            vecT.y = vecT.y + 33;
            vecT.z = vecT.z - 37.5f;
            
        }
        else // 6번째 시퀀스 연출 포지션
        {
            tweenRotation.to = this.Camera_2P_1P_UP.rotation.eulerAngles;
            vecT.y = vecT.y + 33;
            vecT.z = vecT.z + 37.5f;
        }
        tweenPosition.to = vecT;

        // Both tweens are enabled and rewound together, so position and rotation start from the
        // current pose in the same frame.
        this.tweenPosition.enabled = true;
        this.tweenRotation.enabled = true;
        this.tweenPosition.ResetToBeginning();
        this.tweenRotation.ResetToBeginning();
    }

    /// <summary>
    /// Picks one of the four anchors from the camera's side and from the half of the map, by sign
    /// of z, where the destroyed tower stands, then tweens there over 1.9 s. tweenRotation keeps
    /// whatever duration it already had, since only the position duration is set here.
    /// </summary>
    void SetPVPEndCameraWalk(SSGPlayerType eWinPlayer, Vector3 posDestroyed)
    {
        bStartEndCameraWalk = true;
        tweenPosition.from = transform.position;
        tweenPosition.duration = 1.9f;

        tweenRotation.from = transform.eulerAngles;

        // 1P 카메라
        if (CameraType == SSGPlayerType.Player1)
        {
            // 1P 타워 파괴시
            if (posDestroyed.z > 0)
            {
                // 1P 승리
                if (eWinPlayer == SSGPlayerType.Player1)
                {
                    // 3번째 시퀀스 연출 포지션
                    Vector3 vecT = Camera_1P_1P_UP.position;
                    // When Player1 wins, x is negated, mirroring the anchor position across x = 0
                    // while its rotation is used unchanged.
                    vecT.x = -vecT.x;
                    tweenPosition.to = vecT;
                    tweenRotation.to = this.Camera_1P_1P_UP.rotation.eulerAngles;
                }
                else // 2P 승리
                {
                    // 1번째 시퀀스 연출 포지션
                    tweenPosition.to = Camera_1P_1P_UP.position;
                    tweenRotation.to = this.Camera_1P_1P_UP.rotation.eulerAngles;
                }
            }
            else // 2P 타워 파괴시
            {// 1P 승리
                if (eWinPlayer == SSGPlayerType.Player1)
                {
                    // 4번째 시퀀스 연출 포지션
                    Vector3 vecT = Camera_1P_1P_DOWN.position;
                    vecT.x = -vecT.x;
                    tweenPosition.to = vecT;
                    tweenRotation.to = this.Camera_1P_1P_DOWN.rotation.eulerAngles;
                }
                else // 2P 승리
                {
                    // 2번째 시퀀스 연출 포지션
                    tweenPosition.to = Camera_1P_1P_DOWN.position;
                    tweenRotation.to = this.Camera_1P_1P_DOWN.rotation.eulerAngles;
                }
            }
        }
        else if (this.CameraType == SSGPlayerType.Player2) // 2P 카메라
        {
            // 1P 타워 파괴시
            if (posDestroyed.z < 0)
            {
                // 1P 승리
                if (eWinPlayer == SSGPlayerType.Player1)
                {
                    // 4번째 시퀀스 연출 포지션
                    Vector3 vecT = Camera_2P_1P_UP.position;
                    vecT.x = -vecT.x;
                    tweenPosition.to = vecT;
                    tweenRotation.to = this.Camera_2P_1P_UP.rotation.eulerAngles;
                }
                else // 2P 승리
                {
                    // 2번째 시퀀스 연출 포지션
                    tweenPosition.to = Camera_2P_1P_UP.position;
                    tweenRotation.to = this.Camera_2P_1P_UP.rotation.eulerAngles;
                }
            }
            else // 2P 타워 파괴시
            {// 1P 승리
                if (eWinPlayer == SSGPlayerType.Player1)
                {
                    // 3번째 시퀀스 연출 포지션
                    Vector3 vecT = this.Camera_2P_1P_DOWN.position;
                    vecT.x = -vecT.x;
                    tweenPosition.to = vecT;
                    tweenRotation.to = this.Camera_2P_1P_DOWN.rotation.eulerAngles;
                }
                else // 2P 승리
                {
                    // 1번째 시퀀스 연출 포지션
                    tweenPosition.to = Camera_2P_1P_DOWN.position;
                    tweenRotation.to = this.Camera_2P_1P_DOWN.rotation.eulerAngles;
                }
            }
        }
        // CameraShake plays its own configured shake sequence alongside the walk.
        this.cameraShake.enabled = true;
        this.tweenPosition.enabled = true;
        this.tweenRotation.enabled = true;
        this.tweenPosition.ResetToBeginning();
        this.tweenRotation.ResetToBeginning();
    }

    /// <summary>
    /// State for the decaying shake in Update; m_fShakeDuration starts at -1, so the first SetShake
    /// records the origin.
    /// </summary>
    Vector3 vecOriginPos;
    float m_fShakeDuration = -1;
    float m_fShakeAmount;
    float m_fFactor;

    /// <summary>
    /// A coroutine, so it must be run with StartCoroutine. After Delay seconds of scaled time it
    /// arms the shake in Update. The origin is captured only when m_fShakeDuration is negative, as
    /// it is before the first shake and normally after one ends, so a shake started during another
    /// keeps the unshaken origin. A new call replaces the duration, amount and decay factor of a
    /// running shake.
    /// </summary>
    public IEnumerator SetShake(float fAmount, float fDuration, float fFactor, float Delay = 0)
    {

        yield return new WaitForSeconds(Delay);

        if (m_fShakeDuration < 0)
        {
            vecOriginPos = transform.localPosition;
        }

        m_fShakeDuration = fDuration;
        m_fShakeAmount = fAmount;
        m_fFactor = fFactor;

        yield return null;
    }

    /// <summary>
    /// Used for the coin effect timed to land with the tower-explosion shake.
    /// </summary>
    public IEnumerator PlayDelayEffect(float delayTime, EFFECT_TYPE eType, Vector3 Pos)
    {
        yield return new WaitForSeconds(delayTime);
        GameEffectSystem.Get().Play(eType, Pos);
    }

    /// <summary>
    /// After delayTime it plays the tower's death and explosion, then schedules a shake 2.7 s
    /// later; with the 3 s delay from time-over, the shake begins 5.7 s after the event.
    /// </summary>
    IEnumerator PlayTowerDestroyEffect(float delayTime, Entity ettTower)
    {
        yield return new WaitForSeconds(delayTime);
        ettTower.objEntityController.UnitModelDeath();
        GameEffectSystem.Get().Play(EFFECT_TYPE.Effect_BG_Castle_explosion, ettTower.objEntityController.transform, ettTower.objEntityController.m_listBaseEffectPosition);
        StartCoroutine(SetShake(3, .6f, 0.90f, 2.7f));
    }

    // 등록된 이벤트를 받는다.
    public void WorldEventListener(WORLD_EVENT_TYPE eEventType, System.Object param1, System.Object param2)
    {
        // param1 and param2 hold different types for each event, and each case casts them as
        // shown; a mismatched type throws.
        switch (eEventType)
        {
            case WORLD_EVENT_TYPE.TOWER_DAMAGE_OCCURE:
                {
                    // param2 is the damaged tower. Only hits on this camera's own player's tower
                    // count, and only when that player's hero is more than 40000 away in
                    // GameWorldPosition.Distance units; this holds the zoom out for 3 s.
                    Entity spawnPointEnemy = (Entity)param2;
                    if (spawnPointEnemy.ePlayerType == this.CameraType)
                    {
                        Entity hero = GameWorld.Get().GetCurrentHeroByPlayerType(CameraType);
                        if (hero != null)
                        {
                            int length = GameWorldPosition.Distance(spawnPointEnemy.Position, hero.Position);
                            if (length > 40000)
                            {
                                fZoomOutTime = Time.time + 3f;
                            }
                        }
                    }
                    break;
                }
            case WORLD_EVENT_TYPE.DIRECTION_REQUEST_PVP_GAMEOVER_HERO_DEAD:
                {
                    SSGPlayerType earlyDiePlayerType = (SSGPlayerType)param1;
                    Entity hero = (Entity)param2;
                    // param2 is the hero whose death ended the match; halving Time.timeScale also
                    // halves deltaTime and stretches WaitForSeconds, and following stops.
                    SetPVPEndHeroDeadCameraWalk(hero.Position.vec3Position);
                    Time.timeScale = 0.5f;
                    bFollowCamera = false;
                }
            break;
            case WORLD_EVENT_TYPE.DIRECTION_REQUEST_PVP_GAMEOVER_TIMEOVER:
                {
                    SSGPlayerType LoosePlayerType = (SSGPlayerType)param1;
                    // param1 is the losing player; the winner's surviving core object gets its
                    // destroy effect after 3 s, the same moment the field-of-view change in Update
                    // begins.
                    this.bCameraOut = true;
                    fStartTime = Time.time + 3f;

                    SSGPlayerType WinPlayerType = GameWorld.Get().GetEnemyUserType(LoosePlayerType);
                    Entity ettTower = GameWorld.Get().GetGameManager().GetInGamePlayerManager(WinPlayerType).GetAliveCoreObject();
                    // With no alive core object, only the camera change happens.
                    if (ettTower != null)
                    {
                        StartCoroutine(PlayTowerDestroyEffect(3, ettTower));
                    }
                    bFollowCamera = false;
                }
                break;
            case WORLD_EVENT_TYPE.DIRECTION_REQUEST_PVP_GAMEOVER_TOWER_DESTROYED:
                {
                    // 파괴된 타워가 필요하다.
                    SSGPlayerType WinPlayerType = (SSGPlayerType)param1;
                    SSGPlayerType LoosePlayerType = GameWorld.Get().GetEnemyUserType(WinPlayerType);
                    Entity spawnPointEnemy = (Entity)param2;
                    SetPVPEndCameraWalk(WinPlayerType, spawnPointEnemy.Position.vec3Position);
                    bFollowCamera = false;
                }
                break;
            case WORLD_EVENT_TYPE.HERO_DIE:
                {
                    // Immediate shake of radius 3 for 0.6 s, decaying by 0.9 per frame.
                    StartCoroutine(SetShake(3, 0.6f, 0.9f));
                }
                break;
            case WORLD_EVENT_TYPE.GAME_COREOBJECT_DESTROYED:
                {
                    // Sound and explosion play at once, while the shake and coin effect both wait
                    // 2.7 s.
                    SoundManager.Get().PlayEffect(SSGEffectType.Sound_Common_UI_brokenTower);

                    Entity ettTower = (Entity)param2;
                    GameEffectSystem.Get().Play(
                        EFFECT_TYPE.Effect_BG_Castle_explosion,
                        ettTower.objEntityController.transform,
                        ettTower.objEntityController.m_listBaseEffectPosition);

                    StartCoroutine(SetShake(3, 0.6f, 0.90f, 2.7f));

                    // The coin effect is shown only for a tower belonging to the other player, and
                    // not in AI battles.
                    if (CameraType != ettTower.GetPlayerType())
                    {
                        if(!GlobalUserData.Get().aiBattle)
                            StartCoroutine(PlayDelayEffect(2.7f, EFFECT_TYPE.Effect_Common_CoinEffect, ettTower.Position.vec3Position));
                    }
                }
                break;
            case WORLD_EVENT_TYPE.GAME_STATE_CHANGE:
                {
 
                    GameManager.GameState eGameStateType = (GameManager.GameState)param1;
                    // Only PLAY changes anything here, by turning following on.
                    switch (eGameStateType)
                    {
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
                                bFollowCamera = true;
                            }
                            break;
                        case GameManager.GameState.PVP_GAMEOVER_WIN:
                            {
                            }
                            break;
                        case GameManager.GameState.PVP_GAMEOVER_LOSE:
                            {
                            }
                            break;
                    }
                }
                break;
            case WORLD_EVENT_TYPE.GAME_PAUSE:
                {
                    // Walks every game-play object and pauses only those that are Entity
                    // instances; the as cast skips any others.
                    List<GameWorldObject> list = GameWorld.Get().GetAllGamePlayObjects();
                    for (int i = 0; i < list.Count; i++)
                    {
                        Entity ett = list[i] as Entity;
                        if (ett != null)
                        {
                            ett.objEntityController.PauseAnimation();
                        }
                    }
                }
                break;
            case WORLD_EVENT_TYPE.GAME_RESUME:
                {
                    // Mirrors the pause case, resuming animation on each Entity.
                    List<GameWorldObject> list = GameWorld.Get().GetAllGamePlayObjects();
                    for (int i = 0; i < list.Count; i++)
                    {
                        Entity ett = list[i] as Entity;
                        if (ett != null)
                        {
                            ett.objEntityController.ResumeAnimation();
                        }
                    }
                }
                break;
            case WORLD_EVENT_TYPE.UNIT_CREATE_SUMMON_POSITION:
                {
                    // param1 is the spawning entity and param2 the chosen summon position. The
                    // nearest core object of the same player shows a start effect, blue if it
                    // belongs to the local user and red otherwise.
                    Entity spawnPoint = (Entity)param1;
                    SummonPositionManager.SummonPosition summonPoint = (SummonPositionManager.SummonPosition)param2;
                    Entity nearestSpawnObj = GameWorld.Get().GetNearestCoreObject(spawnPoint.ePlayerType, summonPoint.pos);
                    if (nearestSpawnObj != null)
                    {
                        UnitController modelCon = nearestSpawnObj.objEntityController;
                        if (GameWorld.Get().eUserPlayerType == nearestSpawnObj.ePlayerType)
                        {
                            GameEffectSystem.Get().Play(EFFECT_TYPE.Effect_Unit_start_Blue, modelCon.transform, modelCon.m_listBaseEffectPosition);
                        }
                        else
                        {
                            GameEffectSystem.Get().Play(EFFECT_TYPE.Effect_Unit_start_Red, modelCon.transform, modelCon.m_listBaseEffectPosition);
                        }
                        

                    }
                }
                break;
        }
    }
}

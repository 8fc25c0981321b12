/*
 * Turns screen presses into TouchData records and delivers them to the game world through
 * GameWorldEventManager. OnPress uses CreateTouchData to raycast each touch against the Walkable,
 * Unit and MapOutside layers, and the tutorial methods queue synthetic map or unit touches; all of
 * them go into m_listTouchEvent. Update drains that queue, either at once or, with bUseDoubleTap,
 * holding a lone touch until DoubleTapTime passes and merging two queued touches into one double
 * tap. In replay mode presses raise a replay event instead of being queued.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One input event: which layers the touch hit, the world position of the hit, the touched entity
/// if any, and the time after which a lone touch may be sent.
/// </summary>
public class TouchData
{
    public bool bDoubleTap;
    public bool bTouchMap;
    public bool bTouchUnit;
    public bool bTouchOutSide;

    /// <summary>
    /// Time.time at creation plus DoubleTapTime; with double tap on, Update sends a lone touch only
    /// after the clock passes this value.
    /// </summary>
    public float fEventTime;

    public Entity ettTouchedUnit;
    public GameWorldPosition posHit;
};

public class InGameInputManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and never cleared in this class, so Get returns null until the first Awake
    /// runs.
    /// </summary>
    private static InGameInputManager m_Instance;

    public static InGameInputManager Get()
    {
        return m_Instance;
    }

    /// <summary>
    /// When true, presses are not queued but raise UI_INPUT_REPLAY_GAMEWORLD with no data.
    /// </summary>
    public bool bReplayMode = false;
    public bool bUseDoubleTap = false;

    public static float DoubleTapTime = 0.3f;

    List<TouchData> m_listTouchEvent = new List<TouchData>();

    // Use this for initialization
    void Awake()
    {
        m_Instance = this;
    }

	void Start ()
    {
	}

    /// <summary>
    /// Releases are ignored, and so are presses when there is no main camera, because the raycasts
    /// use Camera.main. Touches are dropped while the tutorial UI blocks hero movement. A touch
    /// that misses both map and units but hits the outside area posts a cant-move effect at that
    /// point and is still queued.
    /// </summary>
    public void OnPress(bool IsDown)
    {
        if(IsDown && null != Camera.main)
        { 
            Vector3 pos = UICamera.currentTouch.pos;

            if (bReplayMode)
            {

                GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UI_INPUT_REPLAY_GAMEWORLD, null);
                return;
            }

            {
                bool block = false;
                if (TutorialUi.Get() != null && TutorialUi.Get().m_blockHeroMoveTouch)
                    block = true;

                if (!block)
                {
                    TouchData tData = InGameInputManager.CreateTouchData(pos);
                    if (tData.bTouchOutSide == true)
                    {
                        GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.SYSTEM_EFFECT_HERO_CANT_MOVE_POINT, tData.posHit.vec3Position);
                    }
                    m_listTouchEvent.Add(tData);
                }
            }
        }
    }

    /// <summary>
    /// Queues a synthetic map touch at grid coordinates xx, yy without any raycast.
    /// </summary>
    public void TutoMoveEvent(int xx = 0, int yy = 0)
    {
        TouchData tData = new TouchData();

        tData.bDoubleTap = false;
        tData.bTouchMap = true;
        tData.bTouchUnit = false;
        tData.ettTouchedUnit = null;
        tData.posHit = new GameWorldPosition(xx, yy);
        tData.fEventTime = Time.time + DoubleTapTime;

        
        m_listTouchEvent.Add(tData);

    }

    /// <summary>
    /// Queues a unit touch only when obj is non-null and carries a UnitController; otherwise
    /// nothing is queued. The position is fixed at 0,0.
    /// </summary>
    public void TutoClickUnitEvent(GameObject obj)
    {
        TouchData tData = new TouchData();
        

        tData.bDoubleTap = false;
        tData.bTouchMap = false;
        tData.bTouchUnit = true;

        Entity ettTouchUnit = null;
        if (obj == null)
            return;

        UnitController unitConteollerHit = obj.GetComponent<UnitController>();
        if (unitConteollerHit != null)
        {
            ettTouchUnit = unitConteollerHit.ettEntity;
        }
        else
            return;

        tData.ettTouchedUnit = ettTouchUnit;
        tData.posHit = new GameWorldPosition(0, 0);
        tData.fEventTime = Time.time + DoubleTapTime;

        m_listTouchEvent.Add(tData);
    }

    /// <summary>
    /// Without double tap, one queued touch is posted per frame. With double tap, a lone touch
    /// waits until its fEventTime passes; once two are queued, the second is flagged bDoubleTap and
    /// posted, and both are removed, so the first is never sent by itself. Example: with
    /// DoubleTapTime 0.3, taps at 1.00 s and 1.20 s give one double-tap event, while a lone tap at
    /// 1.00 s is sent on the first frame after 1.30 s.
    /// </summary>
    void Update()
    {
        if (m_listTouchEvent.Count > 0)
        {
            if (bUseDoubleTap)
            {
                if (m_listTouchEvent.Count == 1)
                {
                    if (m_listTouchEvent[0].fEventTime < Time.time)
                    {
                        GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UI_INPUT_GAMEWORLD, m_listTouchEvent[0]);
                        m_listTouchEvent.RemoveAt(0);
                    }
                }
                else
                {
                    m_listTouchEvent[1].bDoubleTap = true;
                    GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UI_INPUT_GAMEWORLD, m_listTouchEvent[1]);
                    m_listTouchEvent.RemoveAt(1);
                    m_listTouchEvent.RemoveAt(0);
                }
            }
            else
            {
                GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UI_INPUT_GAMEWORLD, m_listTouchEvent[0]);
                m_listTouchEvent.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// z is zeroed so the ray starts at the screen point. A Walkable hit sets bTouchMap and posHit,
    /// and a Unit hit sets bTouchUnit and the entity. Only when both miss and MapOutside is hit is
    /// the touch marked outside, with posHit moved to that point; if all three miss, posHit is
    /// built from Vector3.zero.
    /// </summary>
    public static TouchData CreateTouchData(Vector3 pos)
    {
        pos.z = 0.0f;

        bool bTouchMap = false;
        bool bTouchUnit = false;

        Vector3 posWorld = Vector3.zero;
        bTouchMap = IsRayCheckMap(out posWorld, pos);

        UnitController unitConteollerHit;
        Entity ettTouchUnit = null;

        bTouchUnit = IsRayCheckGameObject<UnitController>(out unitConteollerHit, "Unit", pos);

        if (bTouchUnit == true)
        {
            ettTouchUnit = unitConteollerHit.ettEntity;
        }


        TouchData tData = new TouchData();

        tData.bTouchOutSide = false;
        tData.bDoubleTap = false;
        tData.bTouchMap = IsRayCheckMap(out posWorld, pos);
        tData.bTouchUnit = bTouchUnit;
        tData.ettTouchedUnit = ettTouchUnit;
        tData.posHit = new GameWorldPosition(posWorld);
        tData.fEventTime = Time.time + DoubleTapTime;

        Vector3 posOutside;

        if (bTouchMap == false && bTouchUnit == false && IsRayCheckMapOutside(out posOutside, pos))
        {
            tData.bTouchOutSide = true;
            tData.posHit = new GameWorldPosition(posOutside);
        }

        

        return tData;

    }

    /// <summary>
    /// Casts an unlimited ray from the main camera through the screen point against the MapOutside
    /// layer only; dest stays Vector3.zero on a miss. The yellow debug ray appears only in the
    /// editor.
    /// </summary>
    public static bool IsRayCheckMapOutside(out Vector3 dest, Vector3 pos)
    {
        Ray ray = Camera.main.ScreenPointToRay(pos);
        Debug.DrawRay(ray.origin, ray.direction * 1000.0f, Color.yellow);
        RaycastHit hit;

        bool btheck = false;
        dest = Vector3.zero;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << UnityEngine.LayerMask.NameToLayer("MapOutside")))
        {
            btheck = true;
            dest = hit.point;
        }

        return btheck;
    }

    /// <summary>
    /// Same as IsRayCheckMapOutside, but against the Walkable layer.
    /// </summary>
    public static bool IsRayCheckMap(out Vector3 dest, Vector3 pos)
    {
        Ray ray = Camera.main.ScreenPointToRay(pos);
        Debug.DrawRay(ray.origin, ray.direction * 1000.0f, Color.yellow);
        RaycastHit hit;

        bool btheck = false;
        dest = Vector3.zero;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << UnityEngine.LayerMask.NameToLayer("Walkable")))
        {
            btheck = true;
            dest = hit.point;
        }

        return btheck;
    }

    /// <summary>
    /// Returns true only when the nearest hit on the named layer has a component of type T on its
    /// transform.
    /// </summary>
    public static bool IsRayCheckGameObject<T>(out T objHit, string strLayerName, Vector3 pos)
    {
        Ray ray = Camera.main.ScreenPointToRay(pos);
        Debug.DrawRay(ray.origin, ray.direction * 1000.0f, Color.yellow);
        RaycastHit hit;

        objHit = default(T);

        bool btheck = false;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << UnityEngine.LayerMask.NameToLayer(strLayerName)))
        {
            objHit = hit.transform.GetComponent<T>(); ;
            if (objHit != null)
            {
                btheck = true;
            }
        }

        return btheck;
    }

    /// <summary>
    /// Uses the UI camera instead of Camera.main and only reports whether anything on the UI layer
    /// was hit.
    /// </summary>
    public static bool IsRayCheckInGameUI(Vector3 pos)
    {
        Ray ray = UICamera.mainCamera.ScreenPointToRay(pos);
        Debug.DrawRay(ray.origin, ray.direction * 1000.0f, Color.yellow);
        RaycastHit hit;

        bool btheck = false;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << UnityEngine.LayerMask.NameToLayer("UI")))
        {
            btheck = true;
        }

        return btheck;
    }
}

/*
 * Spawns pooled visual effects by type and tracks the live ones so they can be returned in a
 * batch. Each Play variant turns the EFFECT_TYPE into an int key for the factory and reads the
 * GameEffectController on the spawned object. It starts that controller according to the
 * controller's position type and appends it to the active list. Remove and StopAllEffect drop
 * entries from the list and hand them to the factory's pool. Awake publishes the instance and
 * Start builds the factory, so Play calls need this object's Start to have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameEffectSystem : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Get returns null before that; with several of these components, the last
    /// one to wake is returned.
    /// </summary>
    private static GameEffectSystem m_Instance = null;

    static GameEffectEnum m_EffectData;

    /// <summary>
    /// Built in Start from this object and the shared GameEffectEnum table; it both creates effect
    /// objects and takes them back in Remove.
    /// </summary>
    InGameResourceFactory m_EffectFactory;

    List<GameEffectController> m_ActiveEffectList = new List<GameEffectController>();

    public static GameEffectSystem Get()
    {
        return m_Instance;
    }

    void Awake()
    {
        m_Instance = this;

        m_EffectData = new GameEffectEnum();
    }

    void Start()
    {
        m_EffectFactory = new InGameResourceFactory(this.gameObject, GameEffectEnum.Get());
    }

    public GameEffectController Play(EFFECT_TYPE eEffectType, Vector3 vecPos)
    {
        // The enum value is the factory key, e.g. an EFFECT_TYPE with value 5 asks for resource 5.
        GameObject GameObject = m_EffectFactory.CreateResource((int)eEffectType);

        GameEffectController GameEffectController = GameObject.GetComponent(typeof(GameEffectController)) as GameEffectController;
        if (GameEffectController != null)
        {
            GameEffectController.Play(vecPos);
        }
        
        // The list gets whatever GetComponent returned, so a prefab without the controller hands
        // the caller null.
        m_ActiveEffectList.Add(GameEffectController);
        return GameEffectController;
    }

    public GameEffectController Play(EFFECT_TYPE eEffectType, Transform transform, Transform[] unitTransformPoint, Transform lookTarget = null)
    {
        GameObject GameObject = m_EffectFactory.CreateResource((int)eEffectType);

        GameEffectController GameEffectController = GameObject.GetComponent(typeof(GameEffectController)) as GameEffectController;
        if (GameEffectController != null)
        {
            // The prefab picks its own anchor; a value outside these three cases leaves the effect
            // unstarted but still tracked.
            switch (GameEffectController.eEffectPositionType)
            {
                // ePositionType is an array index, e.g. value 2 needs at least three entries in
                // unitTransformPoint.
                case EFFECT_POSITION_TYPE.UNIT_POINT: GameEffectController.Play(unitTransformPoint[(int)GameEffectController.ePositionType], lookTarget); break;
                case EFFECT_POSITION_TYPE.TRANSFORM: GameEffectController.Play(transform, lookTarget); break;
                // Only the current position is passed, so lookTarget is dropped and the effect
                // does not follow transform.
                case EFFECT_POSITION_TYPE.POSITION: GameEffectController.Play(transform.position); break;
            }
        }

        m_ActiveEffectList.Add(GameEffectController);
        return GameEffectController;
    }

    public GameEffectController PlayWithTweenPositionXZWithY(EFFECT_TYPE eEffectType, Transform transform, Transform[] unitTransformPoint, Vector3 endPos, float fDuration = 0f)
    {
        GameObject GameObject = m_EffectFactory.CreateResource((int)eEffectType);
        TrailRenderer trailRenderer = GameObject.GetComponent<TrailRenderer>();
        // A reused object would otherwise keep its old trail and draw a streak from where it last
        // played.
        if (trailRenderer != null) trailRenderer.Clear();

        GameEffectController GameEffectController = GameObject.GetComponent(typeof(GameEffectController)) as GameEffectController;
        if (GameEffectController != null)
        {
            // TRANSFORM and POSITION both start from transform.position read now; only UNIT_POINT
            // takes a point from the array.
            if (GameEffectController.eEffectPositionType == EFFECT_POSITION_TYPE.UNIT_POINT)
                GameEffectController.PlayWithTweenPositionXZWithY(unitTransformPoint[(int)GameEffectController.ePositionType].position, endPos, fDuration);
            else if (GameEffectController.eEffectPositionType == EFFECT_POSITION_TYPE.TRANSFORM)
                GameEffectController.PlayWithTweenPositionXZWithY(transform.position, endPos, fDuration);
            else if (GameEffectController.eEffectPositionType == EFFECT_POSITION_TYPE.POSITION)
                GameEffectController.PlayWithTweenPositionXZWithY(transform.position, endPos, fDuration);
        }
        
        m_ActiveEffectList.Add(GameEffectController);
        return GameEffectController;
    }

    public GameEffectController PlayWithTweenPositionXZWithY(EFFECT_TYPE eEffectType, Vector3 startPos, Vector3 endPos, float fDuration = 0f)
    {
        GameObject GameObject = m_EffectFactory.CreateResource((int)eEffectType);
        TrailRenderer trailRenderer = GameObject.GetComponent<TrailRenderer>();
        if (trailRenderer != null) trailRenderer.Clear();

        GameEffectController GameEffectController = GameObject.GetComponent(typeof(GameEffectController)) as GameEffectController;
        if (GameEffectController != null)
        {
            // No position-type check here: the given start and end are used whatever the prefab's
            // setting.
            GameEffectController.PlayWithTweenPositionXZWithY(startPos, endPos, fDuration);
        }

        m_ActiveEffectList.Add(GameEffectController);
        return GameEffectController;
    }

    public GameEffectController PlayLineEffect(EFFECT_TYPE eEffectType, Transform transform, Transform[] unitTransformPoint, Transform to, float fDuration)
    {
        GameObject GameObject = m_EffectFactory.CreateResource((int)eEffectType);
        GameEffectController GameEffectController = GameObject.GetComponent(typeof(GameEffectController)) as GameEffectController;
        if (GameEffectController != null && GameEffectController != null)
        {
            // UNIT_POINT and TRANSFORM pass Transforms, while POSITION copies both ends' positions
            // at this moment; no trail is cleared here.
            if (GameEffectController.eEffectPositionType == EFFECT_POSITION_TYPE.UNIT_POINT)
                GameEffectController.PlayLineEffect(unitTransformPoint[(int)GameEffectController.ePositionType], to, fDuration);
            else if (GameEffectController.eEffectPositionType == EFFECT_POSITION_TYPE.TRANSFORM)
                GameEffectController.PlayLineEffect(transform, to, fDuration);
            else if (GameEffectController.eEffectPositionType == EFFECT_POSITION_TYPE.POSITION)
                GameEffectController.PlayLineEffect(transform.position, to.position, fDuration);
        }

        m_ActiveEffectList.Add(GameEffectController);
        return GameEffectController;
    }

    public void SetTargetTransform(Transform tr)
    {
    }

    void Update()
    {
    }

    public void Remove(GameEffectController effectController)
    {
        // Removes the first matching reference; the object goes back to the pool whether or not it
        // was listed.
        m_ActiveEffectList.Remove(effectController);
        m_EffectFactory.ReturnToPoolGameObject(effectController);
    }

    public void StopAllEffect()
    {
        // Walks backward because each Remove shrinks the list: with three entries it removes
        // indices 2, 1, 0, where a forward walk would skip entries.
        for (int i = m_ActiveEffectList.Count - 1; i >= 0; i--)
        {
            Remove(m_ActiveEffectList[i]);
        }
    }
}

/*
 * Base for objects in the game world. It holds an id, an owner side, a gate number and a look
 * position, and keeps a table of components keyed by COMPONENT. Position is stored on the object
 * only until a PHYSICS component is present; from then on, reads and writes go to that component.
 * Subclasses report their kind and advance themselves through the abstract members, and may react
 * to collisions by overriding CollisionEventListener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class GameWorldObject
{
    public enum Type
    {
        GameObject,
        GamePositionObject,
        GameProjectileObject,
        GameEntityObject,
    }

    public enum COMPONENT
    {
        PHYSICS,
        MOVE,
        SKILL_CONTINUOUSE,
        SKILL_AI,
    }

    protected int m_nObjID;


    protected ZALRANEXPlayerType m_ePlayerType; // 0:나 1:나의적



    protected GameWorldPosition m_gwPosition;
    protected GameWorldPosition m_gwLookPosition;


    public int nAnalysisDistance;			// 분석 분석됐다.  여부를 확인하는 정도의 수준이다. 최대값 최소값의 갱신수준의 의미, 레이더.
    public int nAnalysisDentity;			// 식별. 렌즈비유. 사진으로 찍는 것 비유


    public abstract Type GetGameWorldObjectType();
    public abstract void UpdateGameWorld(int nDeltaMilliSec);


    /// <summary>
    /// Keyed by the type each component reports for itself, so each COMPONENT value maps to a
    /// single instance.
    /// </summary>
    private Dictionary<COMPONENT, GameWorldObjectComponent> m_dicComponent =
        new Dictionary<COMPONENT, GameWorldObjectComponent>(new EnumComparer());




    protected GameWorldObject()
    {
    }


    /// <summary>
    /// Compares COMPONENT values directly and hashes each one to its underlying int, and the
    /// component table uses it for every lookup.
    /// </summary>
    private class EnumComparer : IEqualityComparer<COMPONENT>
    {
        public EnumComparer() { }

        public bool Equals(COMPONENT x, COMPONENT y)
        {
            return x == y;
        }

        public int GetHashCode (COMPONENT obj)
        {
            return (int)obj;
        }
    }


	public int nObjID
    {
        get { return m_nObjID; }
        set { m_nObjID = value; }
    }

    public virtual ZALRANEXPlayerType GetPlayerType()
    {
        return m_ePlayerType;
    }

    /// <summary>
    /// Reads the field directly, so an override of GetPlayerType does not change what this property
    /// returns.
    /// </summary>
    public ZALRANEXPlayerType ePlayerType
    {
        get { return m_ePlayerType; }
        set { m_ePlayerType = value; }
    }

    public GameWorldPosition Position
    {
        get 
        {
            // Once a PHYSICS component is added, a value set earlier into m_gwPosition is no
            // longer read, because the component's position takes over.
            if (ContainsComponent(COMPONENT.PHYSICS) == true)
                return ((PhysicsComponent)GetComponent(COMPONENT.PHYSICS)).Position;
            else
                return m_gwPosition;
        }
        set
        {
            if (ContainsComponent(COMPONENT.PHYSICS) == true)
            {
                ((PhysicsComponent)GetComponent(COMPONENT.PHYSICS)).Position = value;
            }
            else
            {
                m_gwPosition = value; 
            }
        }
    }
    public GameWorldPosition LookPosition
    {
        get { return m_gwLookPosition; }
        set { m_gwLookPosition = value; }
    }


    /// <summary>
    /// Starts at -1 until a gate number is assigned.
    /// </summary>
    protected int m_gateNum = -1;
    public int GateNum { get { return m_gateNum; } set { m_gateNum = value; } }
    /// <summary>
    /// A duplicate type is logged and still passed to Dictionary.Add, which throws
    /// ArgumentException for a key that is already present.
    /// </summary>
    public void AddComponent(GameWorldObjectComponent eComponentType)
    {
        if(m_dicComponent.ContainsKey(eComponentType.GetCompoenetType()))
        {
            Debug.Log("Duplicated Component");
        }

        m_dicComponent.Add(eComponentType.GetCompoenetType(), eComponentType);
    }

    public bool ContainsComponent(COMPONENT eComponentType)
    {
        return m_dicComponent.ContainsKey(eComponentType);
    }

    /// <summary>
    /// Returns null when no component of that type is registered; Position casts the result to the
    /// concrete component type.
    /// </summary>
    public GameWorldObjectComponent GetComponent(COMPONENT eComponentType)
    {
        GameWorldObjectComponent ret = null;
        if (m_dicComponent.ContainsKey(eComponentType) == true)
        {
            m_dicComponent.TryGetValue(eComponentType, out ret);
        }

        return ret;
    }

    public void ClearComponent()
    {
        if (m_dicComponent != null)
            m_dicComponent.Clear();

        m_dicComponent = null;
        // The new table is built with the same comparer as the field initializer, so lookups
        // behave as they did before.
        m_dicComponent = new Dictionary<COMPONENT, GameWorldObjectComponent>(new EnumComparer());
    }

    public virtual void CollisionEventListener(GameWorldObject objCollision)
    {
    }
}

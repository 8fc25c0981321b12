/*
 * Tracks one player's core objects (the entities registered through AddCoreObject) and turns
 * tower-destroy world events into core-object notifications tagged with that player's type. The
 * constructor subscribes to TOWER_DESTROY, so an instance listens from creation, but
 * CheckCoreObject ignores events until the first AddCoreObject sets bCoreObjectAdd. When a
 * destroyed ID matches a registered entry, the entry is flagged dead and GAME_COREOBJECT_DESTROYED
 * is posted; once no live entry remains, GAME_COREOBJECT_ALL_DESTROYED follows. The query methods
 * scan the list in insertion order for the nearest, first live or first dead entity, the dead
 * count, and HP totals.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameCoreObjectManager
{

	public readonly SSGPlayerType ePlayerType;
	GameManagerPVP2Way gameManager;

	/// <summary>
	/// Set true by the first AddCoreObject and never reset in this class; until then
	/// CheckCoreObject, GetCoreObject and the HP getters return early.
	/// </summary>
	private bool bCoreObjectAdd;

	public GameCoreObjectManager(SSGPlayerType ePlayerType)
	{
		this.ePlayerType = ePlayerType;
		bCoreObjectAdd = false;

		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.TOWER_DESTROY, WorldEventListener);
	}

	// PVP에는 필요없다.
	void SetTotalHp(long hp)
	{
		m_CurTotalHp = m_MaxtotalHp = hp;
	}

	// MaxHP이상 업데이트는 바로 승패판정)
	// PVP에는 필요없다.
	bool CalculateCurHp(long hp)
	{
		// hp is added, so damage is passed as a negative value; for example a total of 100 plus
		// -120 gives -20 and returns true.
		m_CurTotalHp += hp;
		if (m_CurTotalHp <= 0)
			return true;

		return false;
	}

	// PVP에는 필요없다.
	public long GetCurTotalHp()
	{
		long nTotalHp = 0;

		// Sums each entity's live nCurHP, so this can differ from the cached m_CurTotalHp kept by
		// SetTotalHp and CalculateCurHp.
		for (int i = 0; i < m_CoreObject.Count; i++)
		{
			nTotalHp += m_CoreObject[i].ettObject.nCurHP;
		}

		return nTotalHp;
	}

	// 전체 코어 거점에 체력...
	// PVP에는 필요없다.
	private long GetMaxTotalHp()
	{
		return m_MaxtotalHp;
	}

	private List<CoreObjectInfo> m_CoreObject = new List<CoreObjectInfo>();
	/// <summary>
	/// Both totals stay -1 until SetTotalHp is called.
	/// </summary>
	private long m_MaxtotalHp = -1;
	private long m_CurTotalHp = -1;

	private class CoreObjectInfo
	{
		public int nObjID;
		public bool bDeath;
		public Entity ettObject;

		public CoreObjectInfo()
		{
		}
	}

	public void AddCoreObject(Entity nObj)
	{
		CoreObjectInfo info = new CoreObjectInfo();
		info.nObjID = nObj.nObjID;
		info.bDeath = false;
		info.ettObject = nObj;

		m_CoreObject.Add(info);
		bCoreObjectAdd = true;
	}

	public Entity GetNearestCoreObject(GameWorldPosition pos) // avoid nullptr ...
	{
		// The first element seeds the minimum, and the strict > keeps the earlier index on ties:
		// distances 5, 3, 3 select index 1.
		int nMinDistance = 0;
		int nIndex = 0;
		Entity ettReturn = null;

		if (m_CoreObject.Count == 0)
		{
			return ettReturn;
		}
		
		for (int i = 0; i < m_CoreObject.Count; i++)
		{
			int distance = GameWorldPosition.Distance( m_CoreObject[i].ettObject.Position, pos );
			
			if(i == 0 )
			{
				// 첫번째 원소
				nMinDistance = distance;
			}
			else
			{
				if( nMinDistance > distance )
				{
					// 최소 거리
					nIndex = i;
					nMinDistance = distance;
				}
			}
		}
		
		// If the nearest entry is dead, the result is null rather than the next-nearest live
		// entity.
		if (!m_CoreObject[nIndex].bDeath)
		{
			ettReturn = m_CoreObject[nIndex].ettObject;
		}

		return ettReturn;
	}

	public Entity GetCoreObject(int index)
	{
		// Returns null for an index at or past the end, or before any object has been added.
		if (index < m_CoreObject.Count && bCoreObjectAdd)
		{
			return m_CoreObject[index].ettObject;
		}

		return null;
	}

	public Entity GetALiveCoreObject()
	{
		for ( int i = 0; i < m_CoreObject.Count; i++)
		{
			if ( m_CoreObject[i].bDeath == false)
			{
				return m_CoreObject[i].ettObject;
			}
		}

		return null;
	}

	public Entity GetDestroyedCoreObject()
	{
		for (int i = 0; i < m_CoreObject.Count; i++)
		{
			if (m_CoreObject[i].bDeath == true)
			{
				return m_CoreObject[i].ettObject;
			}
		}

		return null;
	}

	public int GetDestroyedCount()
	{
		int nCount = 0;
		for (int i = 0; i < m_CoreObject.Count; i++)
		{
			if (m_CoreObject[i].bDeath)
			{
				nCount++;
			}
		}

		return nCount;
	}

	private void CheckCoreObject( int nDeathObjectID )
	{
		if (bCoreObjectAdd == false) return;

		int boolean = 0;
		Entity entity = null;

		// One pass both marks the matching entry dead and counts survivors; the flag is set before
		// the survivor check, so the entry killed now is not counted.
		for ( int i = 0; i < m_CoreObject.Count; i++)
		{
			if (m_CoreObject[i].nObjID == nDeathObjectID)
			{
				entity = m_CoreObject[i].ettObject;
				// The earlier bDeath value is not checked, so a repeated event for the same ID
				// posts GAME_COREOBJECT_DESTROYED again.
				m_CoreObject[i].bDeath = true;
				GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_COREOBJECT_DESTROYED, this.ePlayerType, m_CoreObject[i].ettObject);
			}
			if (m_CoreObject[i].bDeath == false ) boolean++;
		}

		// 2개의 거점이 없거나 1개의 거점만 있을 때 한팀이 파괴 완료 되면 게임이 끝나게 된다.
		if (boolean == 0)
		{
			// With two towers, destroying the second leaves a survivor count of 0 and posts this;
			// entity is the one just matched, or null when the ID matched nothing while every
			// entry was already dead.
			GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_COREOBJECT_ALL_DESTROYED, this.ePlayerType, entity);
		}
	}

	public void Update( int nDeltaMilliSec )
	{
	}

	// PVP에는 필요없다...
	// 코어거점의 HP를 가져온다. 체력바에서 사용
	public float GetCoreObjectHPRatio()
	{
		// Reports full health (1.0) before any object is registered.
		if (bCoreObjectAdd == false) return 1.0f;

		float fHP = 0f;
		float fMaxHP = 0f;

		for (int i = 0; i < m_CoreObject.Count; i++)
		{
			fHP += m_CoreObject[i].ettObject.nCurHP;
			fMaxHP += m_CoreObject[i].ettObject.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint);
		}

		// Returns the summed current HP divided by the summed buffed max HP; for example 300 of
		// 400 gives 0.75.
		return fHP / fMaxHP;
	}

	long GetCoreObjectHP()
	{
		if (bCoreObjectAdd == false) return 1;

		long fHP = 0;

		const long constHp = 10L;

		for (int i = 0; i < m_CoreObject.Count; i++)
		{
			fHP += m_CoreObject[i].ettObject.nCurHP;
		}

		// Integer division truncates: a summed HP of 25 returns 2.
		return fHP / constHp;
	}

	public void WorldEventListener(WORLD_EVENT_TYPE eEventType, object param1, object param2)
	{
		switch (eEventType)
		{
			case WORLD_EVENT_TYPE.TOWER_DESTROY:
				{
					// The as cast leaves null for a param1 that is not an Entity, so such events
					// are ignored.
					Entity nObjID = param1 as Entity;
					if (nObjID != null)
					{
						CheckCoreObject(nObjID.nObjID);
					}
				}
				break;
		}
	}
}

/*
 * Runs a two-player lockstep loop and manages the summon positions and their on-screen arrows.
 * LockStepManager splits time into 33 ms game frames and groups a number of frames into each
 * lockstep turn. At the end of each group it moves on only once every player has reported a value
 * for the current turn; those reports are stored as LockStepTurnReady entries kept sorted by turn.
 * The caller must call ProcessLockStepTurn after each LockStepTurn result, because that resets the
 * frame count and advances the turn. SummonPositionManager keeps the list of summon points, the
 * selected index and two arrow objects that mark the selected point.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LockStepManager
{
	public enum LockStepState
	{
		GameFrameTurn=0,
		LockStepTurn = 1,
		WaitTurn = 2,
		InterpolateTurn = GameFrameTurn,
	}

	/// <summary>
	/// Holds one lockstep turn's reports, indexed by (int)SSGPlayerType, so every player enum value
	/// must be below the player count passed in.
	/// </summary>
	public class LockStepTurnReady
	{
		int m_nLockStepTurn;
		bool[] m_bReadyState;
		public long[] m_lValues;

		public int nFrameTurnPerLockStep;

		public LockStepTurnReady(int nMaxPlayerNum, int nLockStepTurn)
		{
			m_nLockStepTurn = nLockStepTurn;

			m_bReadyState = new bool[nMaxPlayerNum];
			m_lValues = new long[nMaxPlayerNum];

			for( int i = 0; i < m_bReadyState.Length; ++i)
			{
				m_bReadyState[i] = false;
				m_lValues[i] = 0;
			}
		}
		public int nLockStepTurn { get { return m_nLockStepTurn; } }
		/// <summary>
		/// Player slot 0's value stands for the whole turn in GetValueList and in the replay
		/// comparison.
		/// </summary>
		public long lValue
		{
			get
			{
				return m_lValues[0];
			}
		}

		public void SetUserReady(SSGPlayerType eType, long value)
		{
			m_bReadyState[(int)eType] = true;
			m_lValues[(int)eType] = value;
		}

		public bool CheckUserReady(SSGPlayerType ePlayerType)
		{
			return m_bReadyState[(int)ePlayerType];
		}

		// 모든 유저가 준비가 되었을 때.
		public bool CheckAllUserReady()
		{
			bool bValue = true;
			// Any player not yet marked ready makes the result false, and the value comparison
			// below is skipped.
			for( int i = 0; i < m_bReadyState.Length; ++i)
			{
				if(!m_bReadyState[i])
				{
					bValue = false;
					break;
				}
			}
			if(bValue)
			{
				// Compares each pair of neighbouring slots, and zero counts as no value: {5,0}
				// raises nothing while {5,7} posts the sync-broken event. The method still returns
				// true after a mismatch.
				for(int i = 0; i < m_lValues.Length; ++i)
				{
					if(i != 0)
					{
						if(m_lValues[i] != m_lValues[i-1]
                           && m_lValues[i] != 0
                           && m_lValues[i-1] != 0)
						{
                            GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_PVP_SENSING_HACK, GameWorld.HACK_TYPE.SYNC_BROKEN);
                            if(ErrorReciever.Get() != null)
                                ErrorReciever.Get().OnLog("SyncError!!!", m_lValues[i] + " VS " + m_lValues[i - 1], LogType.Log);
						}

					}
				}
			}
			return bValue;
		}

		public List<SSGPlayerType> GetNotReadyUsers()
		{
			List<SSGPlayerType> users = new List<SSGPlayerType>();
			for(int i = 0; i < m_bReadyState.Length; ++i)
			{
				if(m_bReadyState[i] == false)
				{
					users.Add((SSGPlayerType)i);
				}
			}
			return users;
		}
	}

	int m_nMaxPlayerNum;

	List<LockStepTurnReady> m_listReadyUsers = new List<LockStepTurnReady>();

	readonly int m_nFrameDuration;

	// 지연 체크 프레임
	int m_nNetworkCheckTerm;

	/// <summary>
	/// Set by Start to the same frames-per-turn count and used as the frame count when filling in a
	/// player who has left.
	/// </summary>
	public int nFrameTrunByPing { get; private set; }
	// Locstep 진행에 딜레이 되는 프레임 수.
	int m_nActionDelayTurnNum;
	int m_nFrameCntPerLockStep;

	public int m_nTimeScale;

	int m_nLockStepTurn;
	int m_nFrameTurn;
	int m_nFrameCnt;

	int m_nProcessTime;
	bool m_bActive;
	public bool bActive { get { return m_bActive; } set{ m_bActive = value; } }
	public bool bOtherOut = false;

	int m_nLogicProcessTime;

	int m_nDelayTimer;

	public int nLogicFrame
	{
		get
		{
			if(m_nLogicProcessTime == 0)
			{
				return 0;
			}
			// Frame turns per second of accumulated logic time; for example, 60 frame turns over
			// 2000 ms gives 30.
			return m_nFrameTurn * 1000 / m_nLogicProcessTime;
		}
	}
	public LockStepManager()
	{
		// Two frames per turn is the default until Start gets a travel time that is not negative.
		nFrameTrunByPing = 
		m_nFrameCntPerLockStep = 2;
		m_nActionDelayTurnNum = 1;
		m_nProcessTime = 0;
		m_nLockStepTurn = 0;
		m_nFrameTurn = 0;
		m_nFrameDuration = 33;
		m_bActive = false;
		m_nNetworkCheckTerm = 20;
	}

	public void Start(int nMaxPlayer, int nTravelTime)
	{
		m_nMaxPlayerNum = nMaxPlayer;
		m_nProcessTime = 0;
		m_nLockStepTurn = 0;

		
		m_bActive = true;
		m_nLogicProcessTime = 0;
		m_nTimeScale = 1000;
		if(nTravelTime >= 0)
			m_nFrameCntPerLockStep = nFrameTrunByPing = nTravelTime / m_nFrameDuration + 1;

		// Pre-marks the first m_nActionDelayTurnNum turns (only turn 0 here) ready for both
		// players with value 0. Commands target GetNextActionTurn, so nobody sends these turns,
		// and without this the loop would stall at the start.
		for(int i = 0; i < m_nActionDelayTurnNum; ++i)
		{
			SetReadyLockStepTurn(SSGPlayerType.Player1, i, 0, (int)m_nFrameCntPerLockStep);
			SetReadyLockStepTurn(SSGPlayerType.Player2, i, 0, (int)m_nFrameCntPerLockStep);
		}
		Debug.Log("LockStep Start\n TravelTime = " + nTravelTime + " FrameCnt = " + m_nFrameCntPerLockStep);
	}

	bool CheckAllUserReady()
	{
		bool bCheckValue = true;
		if(m_nMaxPlayerNum <= 0)
		{
			bCheckValue = false;
		}
		bCheckValue = CheckAllUserReady(m_nLockStepTurn);
		return bCheckValue;
	}


	/// <summary>
	/// 다음 Turn으로 넘어 갈 수 있는지를 체크해서 넘어갈 수 있으면 1, 못넘어가면 0
	/// </summary>
	public LockStepState IsNextTurn()
	{
		if(m_bActive == false)
			return LockStepState.WaitTurn;

		// This variant never checks readiness and consumes no time; after the frame budget it
		// always reports a lockstep turn.
		if( m_nFrameCnt < m_nFrameCntPerLockStep)
		{
			m_nProcessTime = m_nFrameDuration;
			++m_nFrameCnt;
			++m_nFrameTurn;
			return LockStepState.GameFrameTurn;
		}

		++m_nFrameTurn;
		return LockStepState.LockStepTurn;
	}
	/// <summary>
	/// Advances at most one frame per call, and any leftover time stays in m_nProcessTime for the
	/// next call.
	/// </summary>
	public LockStepState IsNextTurn(int nDeltaMilliSec, bool bTimeCheck = true)
	{
		if(m_bActive == false)
			return LockStepState.WaitTurn;

		// m_nTimeScale is set to 1000 in Start; the delta is scaled through
		// GameWorldUtil.GetMultiple before it is added.
		int nDeltaMultiple = GameWorldUtil.GetMultiple(nDeltaMilliSec, m_nTimeScale);
		if(bTimeCheck)
		{
			if(m_nProcessTime < 0)
			{
				Debug.Log("LockStep TIME ERROR!!! m_nProcessTime -_-;");
			}

			m_nProcessTime += nDeltaMultiple;
			m_nLogicProcessTime += nDeltaMultiple;
		}

		if(m_nProcessTime >= m_nFrameDuration)
		{
			// Each 33 ms of accumulated time gives one game frame until m_nFrameCntPerLockStep
			// frames have run in this turn.
			if(m_nFrameCnt < m_nFrameCntPerLockStep)
			{
				++m_nFrameTurn;
				m_nProcessTime -= m_nFrameDuration;
				++m_nFrameCnt;
				return LockStepState.GameFrameTurn;
			}
			else
			if( CheckAllUserReady() )
			{
				m_nDelayTimer = 0;
				m_nProcessTime -= m_nFrameDuration;
				++m_nFrameTurn;
				return LockStepState.LockStepTurn;
			}
			else
			{
				// If the other player has left, their missing report is filled with the local
				// player's value so the turn can complete.
				if(bOtherOut)
				{
					LockStepTurnReady ready = GetReadyData(m_nLockStepTurn);
					SSGPlayerType ePlayerType = GameWorld.Get().GetEnemyUserType(GameWorld.Get().eUserPlayerType);
					if(CheckUserReady(ePlayerType, m_nLockStepTurn) == false)
					{
						// 못받은 유저의 FRAME은 ReadyData에 있는 값을 그대로 쓴다.
						SetReadyLockStepTurn(ePlayerType, m_nLockStepTurn, ready.m_lValues[(int)GameWorld.Get().eUserPlayerType], nFrameTrunByPing);
					}
						
				}
				
				// 리플레이의 경우에는 지연시킴
				if(bTimeCheck)
				{
					// Takes the delta back out while stalled, so waiting time does not pile up and
					// trigger a burst of frames once input arrives.
					m_nProcessTime -= nDeltaMilliSec;
				}

				m_nDelayTimer += nDeltaMilliSec;
				// Raises the connection popup and delay event about once per second of continuous
				// stall, then starts counting again.
				if(m_nDelayTimer > 1000)
				{
					UIInGame.Get().ShowWifiPopup();
					m_nDelayTimer = 0;
					GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_PVP_LOCKSTEP_DELAY_ACCURED, m_nLockStepTurn);
				}
			}
		}

		return LockStepState.WaitTurn;
	}

	public void ProcessLockStepTurn()
	{
		// Must follow every LockStepTurn result; otherwise m_nFrameCnt stays at the budget and
		// each later call asks for the lockstep again.
		m_nFrameCnt = 0;
		++m_nLockStepTurn;
	}

	public void RecieveCheckPingOK(int nIndex, long lTravelTime)
	{
		int nTravelTime = (int)lTravelTime/2;
		Debug.Log("Travel Time = " + nTravelTime);
		
		Debug.Log("nFrameTrunByPing = " + nFrameTrunByPing);
	}

	public int GetNextActionTurn()
	{
		// Commands are scheduled m_nActionDelayTurnNum turns ahead; for example, at turn 5 they
		// target turn 6.
		return m_nLockStepTurn + m_nActionDelayTurnNum;
	}

	public int GetCurrentTurn() { return m_nLockStepTurn; }
	public int GetCurrentFrameTrun() { return m_nFrameTurn; }

	public int GetCurrentFrameTerm() { return m_nFrameDuration;}

	bool CheckMaxPlayer(int nMaxPlayer)
	{
		// A player index at or above the player count is rejected and logged.
		if(nMaxPlayer >= m_nMaxPlayerNum)
		{
			Debug.LogError("PlayerTypeError");
			return false;
		}
			
		return true;
	}

	int SortAscendingByTurn( LockStepTurnReady obj1, LockStepTurnReady obj2 )
	{
		int nTurn1 = obj1.nLockStepTurn;
		int nTurn2 = obj2.nLockStepTurn;
		
		if (nTurn1 == nTurn2)
			return 0;
		else if (nTurn1 > nTurn2)
			return 1;//AfterMoveToFront
		else
			return -1;//PrevMoveToBack
	}

	
	/// <summary>
	/// Linear search over the stored turns; returns null when the turn has no entry yet.
	/// </summary>
	LockStepTurnReady GetUserReady(int nLockStepTurn)
	{
		LockStepTurnReady obj = null;
		for( int i = 0; i < m_listReadyUsers.Count; ++i)
		{
			if(m_listReadyUsers[i].nLockStepTurn == nLockStepTurn)
			{
				obj = m_listReadyUsers[i];
				break;
			}
		}

		return obj;
	}

	public LockStepTurnReady RemoveReadyRange(int nStartIndex, int nEndIndex)
	{
		LockStepTurnReady readyData = null;
		
		// Iterates backwards so removing an entry does not shift entries that are still to be
		// checked. The range is [start, end).
		for( int i = m_listReadyUsers.Count - 1; i >= 0; --i )
		{
			if(m_listReadyUsers[i].nLockStepTurn >= nStartIndex && m_listReadyUsers[i].nLockStepTurn < nEndIndex)
			{
				m_listReadyUsers.Remove( m_listReadyUsers[i] );
			}
		}

		return readyData;
		
	}
	
	public int GetLastReadyTurn()
	{
		int nReadyTurn = 0;
		// The list is kept in ascending turn order, so scanning from the end finds the highest
		// fully ready turn; the result is 0 if none is ready.
		for( int i = m_listReadyUsers.Count - 1; i >= 0; --i )
		{
			if(m_listReadyUsers[i].CheckAllUserReady())
			{
				nReadyTurn = m_listReadyUsers[i].nLockStepTurn;
				break;
			}
		}
		return nReadyTurn;
	}

	public LockStepTurnReady GetReadyData(int nLockStepTurn)
	{
		return GetUserReady(nLockStepTurn);
	}

	public long GetReadyValue(SSGPlayerType ePlayerType, int nLockStepTurn)
	{
		long lValue = 0;
		LockStepTurnReady readyData = GetUserReady(nLockStepTurn);
		if(readyData != null)
		{
			lValue = readyData.m_lValues[(int)ePlayerType];
		}
		return lValue;
	}

	public long [] CheckData;
	public void SetCheckData(long [] data)
	{
		CheckData = data;
	}

	bool CheckAllUserReady(int nLockStepTurn)
	{
		bool bValue = false;
		LockStepTurnReady readyData = GetUserReady(nLockStepTurn);
		if(readyData != null)
		{
			bValue = readyData.CheckAllUserReady();

			
			// Compare CheckData
			if(GameWorld.Get().m_bReplay && readyData.nLockStepTurn < CheckData.Length)
			{
				long a = CheckData[readyData.nLockStepTurn];
				long b = readyData.lValue;
				if(a != b)
				{
					Debug.Log("Error!!!!");
				}
			}

		}
		return bValue;
	}

	public bool CheckUserReady(SSGPlayerType eType, int nLockStepTurn)
	{
		bool bValue = false;
		LockStepTurnReady readyData = GetUserReady(nLockStepTurn);
		if(readyData != null)
		{
			bValue = readyData.CheckUserReady(eType);
		}
		return bValue;
	}

	/// <summary>
	/// Creates the turn entry on first report, sized by m_nMaxPlayerNum, so Start must have set the
	/// player count first. A repeat report overwrites the value.
	/// </summary>
	public void SetReadyLockStepTurn(SSGPlayerType eType, int nLockStepTurn, long value, int nFrameCnt)
	{
		LockStepTurnReady readyData = GetUserReady(nLockStepTurn);
		if(readyData == null)
		{
			readyData = new LockStepTurnReady(m_nMaxPlayerNum, nLockStepTurn);
			m_listReadyUsers.Add(readyData);
			m_listReadyUsers.Sort(SortAscendingByTurn);
		}
		readyData.SetUserReady(eType, value);
		// Only Player1's report sets the turn's frame count, and a negative count leaves it
		// unchanged.
		if(eType == SSGPlayerType.Player1 && nFrameCnt >= 0)
			readyData.nFrameTurnPerLockStep = nFrameCnt;
		
	}


	public long[] GetValueList()
	{
		int nCnt = m_listReadyUsers.Count;
		// One value per stored turn, in ascending turn order, taken from player slot 0.
		long[] values = new long[nCnt];
		for( int i = 0; i < nCnt; ++i)
		{
			values[i] = m_listReadyUsers[i].lValue;
		}
		return values;
	}
	public int GetFrameCnt(int nLockStepTurn)
	{
		// Returns -1 when the turn has no entry, and GetFrameCntRange passes that -1 through for
		// turns in [start, end) that are not stored.
		int nValue = -1;
		LockStepTurnReady readyData = GetUserReady(nLockStepTurn);
		if(readyData != null)
		{
			nValue = readyData.nFrameTurnPerLockStep;
		}
		
		return nValue;
	}
	public int[] GetFrameCntRange(int nStart, int nEnd)
	{
		List<int> orderlyFrames = new List<int>();
		for( int i = nStart; i < nEnd; ++i)
		{
			orderlyFrames.Add(GetFrameCnt(i));
		}

		return orderlyFrames.ToArray();
	}
}

/// for 다른방식의 편성 방식.
/// 웨이브(라운드)에 소환위치를 가지고 있는 방식
public class SummonPositionManager
{
	

	/// <summary>
	/// A summon point with a lock count. Lock increments it, Release decrements it but never below
	/// zero, and Check is true only at zero.
	/// </summary>
	public class SummonPosition 
	{
        public GameWorldPosition pos;
		public int index;
		public int syncTick = 0;

		public SummonPosition(float x, float y)
		{
			pos = new GameWorldPosition(x,y);
		}

		public bool Check()
		{
			if(syncTick == 0)
			{
				return true;
			}
			return false;
		}
		public void Lock()
		{
			++syncTick;
		}
		public void Release()
		{
			--syncTick;
			if(syncTick < 0)
				syncTick = 0;
		}
		

		// 소환
		public void SetEntityEventListener(Entity ettU)
		{
			// Ties a Release to the given entity: the point is released when that entity changes
			// to the DEPLOY state.
			ettU.RegisterNotifyEventCallback(NotifyEvent);
		}

		void NotifyEvent(Entity.ENTITY_EVENT eEventName, System.Object param1, System.Object param2)
		{
			switch(eEventName)
			{
				case Entity.ENTITY_EVENT.CHANGE_STATE:
					{
						Entity.STATE newState = (Entity.STATE)param2;
						if(newState == Entity.STATE.DEPLOY)
						{
							this.Release();
						}
					}
					break;
			}
		}
	}
	
	public class MakeCommandQueueData
	{
	}


	private List<SummonPosition> m_summonPos = new List<SummonPosition>();
	
	private int m_MakeIndex;

	private int m_selectIndex = -1;
	
	GameObject[] SpawnArrow = new GameObject[2];
	
	private bool m_bDisableArrow = true;
	
	/// <summary>
	/// Builds the default points first; arrows are made only for the local player in a PVP game
	/// that is not a replay.
	/// </summary>
	public SummonPositionManager(SSGPlayerType _ePlayerType)
	{
		DefaultMake(_ePlayerType);		
		if(_ePlayerType == GameWorld.Get().eUserPlayerType && 
           GameWorld.Get().m_eGameMode == SSGGameMode.GamePVP && 
           GameWorld.Get().m_bReplay == false)
		{
			MakeArrow();
		}
	}
	
	/// <summary>
	/// Creates one arrow per slot in SpawnArrow (two) at points 0 and 1, loaded either from an
	/// asset bundle or from Resources, and shows only the first. Arrows are placed under
	/// "EffectSystem" when that object exists.
	/// </summary>
	public void MakeArrow()
	{
		if(GetSummonPosCount() <= 0) return;
		
		if (ResourceManager.Get().m_UseAssetBundle)
		{
			GameObject resArrow = AssetBundleManager.LoadGameObjectSync("effect/", "Effect_unit_gate_new");
			GameObject EffectRoot = null;
			EffectRoot = GameObject.Find("EffectSystem");
			
			for(int i = 0; i < SpawnArrow.Length; ++i)
			{
				SpawnArrow[i] = GameObject.Instantiate(resArrow) as GameObject;
				SpawnArrow[i].name = "SummonPosArrow" + i;
				SummonPosition pos = GetSummonPosition(i);
				SpawnArrow[i].transform.localPosition = pos.pos.vec3Position;
				SpawnArrow[i].gameObject.SetActive(i == 0 ? true : false);
				if (EffectRoot != null)
				{
					SpawnArrow[i].transform.parent = EffectRoot.transform;
				}
			}
			SetPosIndex(0);
		}
		else
		{
			GameObject resArrow = Resources.Load("Effect/Effect_unit_gate_new") as GameObject;
			GameObject EffectRoot = null;
			EffectRoot = GameObject.Find("EffectSystem");
			
			for(int i = 0; i < SpawnArrow.Length; ++i)
			{
				SpawnArrow[i] = GameObject.Instantiate(resArrow) as GameObject;
				SpawnArrow[i].name = "SummonPosArrow" + i;
				SummonPosition pos = GetSummonPosition(i);
				SpawnArrow[i].transform.localPosition = pos.pos.vec3Position;
				SpawnArrow[i].gameObject.SetActive(i == 0 ? true : false);
				if (EffectRoot != null)
				{
					SpawnArrow[i].transform.parent = EffectRoot.transform;
				}
			}
			SetPosIndex(0);
		}

		for(int i = 0; i < SpawnArrow.Length; ++i)
		{
			// Arrows face -90 degrees around Y when the local player is Player1 and +90 otherwise.
			if(GameWorld.Get().eUserPlayerType == SSGPlayerType.Player1)
			{
				Quaternion qua = Quaternion.identity;
				qua.eulerAngles = new Vector3(0, -90, 0);
				SpawnArrow[i].transform.rotation = qua;
			}
			else
			{
				Quaternion qua = Quaternion.identity;
				qua.eulerAngles = new Vector3(0, 90, 0);
				SpawnArrow[i].transform.rotation = qua;
			}
		}
	}
	
	/// <summary>
	/// With op true this returns the other of two points through 1 - index, so it relies on exactly
	/// two entries. It returns null while nothing is selected (-1).
	/// </summary>
	public SummonPosition GetSummonPosition(bool op = false)
	{
		if(GetPosIndex() == -1) return null;
		
		if(op == false) 
			return m_summonPos[GetPosIndex()];
		else
			return m_summonPos[1 - GetPosIndex()];
	}
	
	public SummonPosition GetSummonPosition(int index)
	{
		if(index < 0 || index >= m_summonPos.Count) return null; 
		
		return m_summonPos[index];
	}
	
	public void ChangePos()
	{
		// Cycles through the points; with two points the selection goes 0, 1, 0.
		if(GetPosIndex() + 1 < GetSummonPosCount())
			SetPosIndex(GetPosIndex() + 1);
		else
			SetPosIndex(0);
	}
	
	public int GetPosIndex()
	{
		return m_selectIndex;
	}
	
	public void SetPosIndex(int index)
	{
		// An index at or above the point count is ignored. Before the arrows exist, only the index
		// is stored.
		if(GetSummonPosCount() > 0 && index < GetSummonPosCount())
		{
			m_selectIndex = index;
			
			if(SpawnArrow[index] != null)
			{
				SummonPosition sumpos = GetSummonPosition(index);
				Vector3 pos = sumpos.pos.vec3Position;
				
				// Moves the arrow one unit further from zero on z: 3 becomes 4, -7 becomes -8, and
				// 0 stays 0.
				if(pos.z > 0.0f) pos.z ++;
				else if(pos.z < 0.0f) pos.z --;
				
				SpawnArrow[index].transform.localPosition = pos;
				for(int i = 0; i < SpawnArrow.Length; ++i)
				{
					SpawnArrow[i].gameObject.SetActive((i == m_selectIndex) ? true : false);
				}
			}
		}
	}
	
	public void ArrowDisable(bool how)
	{
		m_bDisableArrow = how;
	}
	
	public void DefaultMake(SSGPlayerType _ePlayerType)
	{
		// Clearing resets the index counter, so the new points are numbered from 0 again.
		Clear();
		if(_ePlayerType == GameWorld.Get().eUserPlayerType)
		{
			Add(-32.5f,-7.0f);
		    Add(-32.5f,-7.0f);
		}
		else
		{
			Add(32.5f,-7.0f);
		    Add(-32.5f,-7.0f);
		}
		SetPosIndex(0);
	}
	
	public void Add(float x, float y)
	{
		SummonPosition sumpos = new SummonPosition(x,y);
		// Each point's index is its order of creation since the last Clear.
		sumpos.index = m_MakeIndex;
		++m_MakeIndex;
		m_summonPos.Add(sumpos);
	}
	
	public void Clear()
	{
		m_MakeIndex = 0;
		m_summonPos.Clear();
	}

	public int GetSummonPosCount()
	{
		return m_summonPos.Count;
	}
	
}

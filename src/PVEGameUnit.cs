/*
 * Tracks the player and AI units of a PVE stage and decides when each step ends. It spawns
 * monsters and NPCs from map and preset data, runs the boss intro camera, and sets the shared step
 * result. Awake stores the singleton, creates the dictionaries and registers listeners, and
 * GameUnitEventListener then routes world events to the create and die handlers. Those handlers
 * fill _userDeployUnit, _aiDeployUnit and _dieAIUnit, which the check methods compare with the
 * step's monster counts before stopping the stage and calling PVEProcessDo. Update polls timed
 * event spawns while MISSION and STEPSTART are both true.
 */
using System;
using UnityEngine;

using System.Collections.Generic;

using static CallbackExtend;

public class PVEGameUnit : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so Get returns null before Awake and after the object
	/// is destroyed.
	/// </summary>
	private static PVEGameUnit m_Instance = null;

	PVEBossManager bossManager = null; // 보스몬스터 관리

	/// <summary>
	/// Keyed by nObjID. Player units and the player hero are added on creation and removed when
	/// they die, unless their entity type is MONSTER.
	/// </summary>
	public Dictionary<int, Entity> _userDeployUnit;
	/// <summary>
	/// Collects dead enemies, plus player-side MONSTER entities, once per nObjID. Its Count is the
	/// kill total the win checks compare against.
	/// </summary>
	public Dictionary<int, Entity> _dieAIUnit;
    /// <summary>
    /// AI units are added on creation and kept after death; only GameUnitAllRemoveOther empties it.
    /// </summary>
    public Dictionary<int, Entity> _aiDeployUnit;

	/// <summary>
	/// Spawn positions by nObjID, which SetNextStepPosition restores. _heroFirstPos holds at most
	/// one entry because HeroCreateWork clears it first.
	/// </summary>
	Dictionary<int, GameWorldPosition> _unitFirstPos;
	Dictionary<int, GameWorldPosition> _heroFirstPos;
    
    Dictionary<int, GameWorldPosition> _originUnitPos;
    Dictionary<int, GameWorldPosition> _originEnemyPos;

	GameWorldPosition _cinemamovePos;

	public static PVEGameUnit Get()
	{
		return m_Instance;
	}

	/// <summary>
	/// Set true when a player hero is created and false on any HERO_DIE event; CheckUnit reads it
	/// to decide defeat.
	/// </summary>
	bool m_heroLive;
	public bool HeroLive
	{
		get
		{
			return m_heroLive;
		}
	}

	/// <summary>
	/// Set once CreateNPCUnit has run and reset by GameUnitAllRemoveOther, so deck NPCs spawn only
	/// once per round.
	/// </summary>
	public bool _firstNPCSpawn;
	/// <summary>
	/// Keeps HeroFirstCall from running more than once on PVE_MONSTERLOAD; HeroCreateWork also sets
	/// it.
	/// </summary>
	public bool _firstHeroSpawn;

	public PVEGameUnit()
	{
	}

	void Awake()
	{
		// The instance is assigned before initialization, so code reached through Get during setup
		// already sees this object.
		m_Instance = this;
		InitializePVEUnitManager();
    }

	void Start()
	{
	}

	void Update()
	{
		// Polled every frame; UpdateEventSpawn returns at once unless a mission step is running.
		UpdateEventSpawn();
	}

	void OnDestroy()
	{
		_unitFirstPos.Clear();
		_unitFirstPos = null;

		_heroFirstPos.Clear();
		_heroFirstPos = null;

		_dieAIUnit.Clear();
		_dieAIUnit = null;

		_aiDeployUnit.Clear();
		_aiDeployUnit = null;

		_userDeployUnit.Clear();
		_userDeployUnit = null;


		bossManager = null;

		// Listeners are removed before the instance is cleared.
		RemoveEvent();

		m_Instance = null;
	}

	public void InitializePVEUnitManager()
	{
		RegistEvent();

		bossManager = new PVEBossManager();

		_userDeployUnit = new Dictionary<int, Entity>();
		_userDeployUnit.Clear();

		_dieAIUnit = new Dictionary<int, Entity>();
		_dieAIUnit.Clear();

		_aiDeployUnit = new Dictionary<int, Entity>();
		_aiDeployUnit.Clear();

		_unitFirstPos = new Dictionary<int, GameWorldPosition>();
		_heroFirstPos = new Dictionary<int, GameWorldPosition>();

		_unitFirstPos.Clear();
		_heroFirstPos.Clear();
		
		m_heroLive = false;
		_firstNPCSpawn = false;
		_firstHeroSpawn = false;
		
		_cinemamovePos.nX = -110;
		_cinemamovePos.nY = 0;
		
		_originUnitPos = new Dictionary<int, GameWorldPosition>();
		_originEnemyPos = new Dictionary<int, GameWorldPosition>();

		_originUnitPos.Clear();
		_originEnemyPos.Clear();
	}

	/// <summary>
	/// Resets the kill count so a new step's checks start from zero, then moves surviving player
	/// units and the hero back to their recorded spawn positions.
	/// </summary>
	public void GameStartUnitInitialize()
	{
		_dieAIUnit.Clear();

		SetNextStepPosition(_unitFirstPos);
		SetNextStepPosition(_heroFirstPos);
	}

	/// <summary>
	/// Maps nID to x and nValue to z, with y left at 0; for example (3, 5) gives (3, 0, 5).
	/// CreateNPCUnit builds its vector differently, putting nValue in y.
	/// </summary>
	public Vector3 GetVectorPos( intint ipos )
	{
		Vector3 pos = Vector3.zero;
		pos.x = ipos.nID;
		pos.z = ipos.nValue;

		return pos;
	}

	public void SetNextStepPosition(Dictionary<int, GameWorldPosition> unitpos)
	{
		foreach (KeyValuePair<int, GameWorldPosition> pair in unitpos)
		{
			// An ID that no longer resolves to an Entity is skipped, so units that are already
			// gone are ignored.
			GameWorldObject gameObject = GameWorld.Get().GetGameWorldObjectByID(pair.Key);

			Entity entity = gameObject as Entity;
			if (entity != null)
			{
				entity.Position = pair.Value;
			}
		}
	}
   
    // 몬스터 출현
	public void MonsterUnitLoad( ActionEndDo actiondo = null)
	{
		// The map info is read before the preset null check. Each monster entry carries a 1-based
		// map position in nValue and a unit code in lValue.
		mapInfo curInfo = GameWorld.Get().GetPveInfo().GetCurStepMapInfo();

		monsterPresetInfo monsterpresetinfo = GameWorld.Get().GetPveInfo().GetCurStepMonsterPreset();
		if (monsterpresetinfo != null)
		{
			// 몬스터 출현
			for (int i = 0; i < monsterpresetinfo.monster.Count; ++i)
			{
				longint loninfo = monsterpresetinfo.monster[i];
				// Both 0 and 1 map to index 0. An index past the end is logged and clamped: with 5
				// positions, nValue 7 gives 6 and then 4.
				int nIndex = loninfo.nValue - 1;
				if (nIndex <= 0)
					nIndex = 0;

				if (nIndex >= curInfo.position.Count)
				{
					Debug.LogError("map pos index Over !!!  map : " + curInfo.code + "     mon preset : " + monsterpresetinfo.code);
					nIndex = curInfo.position.Count - 1;
				}

				Vector3 pos = GetVectorPos(curInfo.position[nIndex]);

				GameWorld.Get().CreateUnitCommand(pos, loninfo.lValue , PVEGame.Get().eAIPlayerType );
				print("monster load ");
			}
		}

		// The callback runs even when there is no preset, so the caller's flow still continues.
		if (actiondo != null)
			actiondo();
	}

	/// <summary>
	/// Event spawns use the same position mapping as MonsterUnitLoad, but the index is clamped only
	/// at the low end. Each nValue must therefore not exceed the map's position count.
	/// </summary>
	public void AddMonsterUnitLoad( monsterPresetInfo moninfo )
	{
		if (moninfo == null)
		{
			Debug.LogError(" event monster preset error !!!!! ");
			return;
		}
		mapInfo curInfo = GameWorld.Get().GetPveInfo().GetCurStepMapInfo();

		// 몬스터 출현
		for (int i = 0; i < moninfo.monster.Count; ++i)
		{
			longint loninfo = moninfo.monster[i];
			int nIndex = loninfo.nValue - 1;
			if (nIndex <= 0)
				nIndex = 0;

			print(" map pos : " + nIndex + "      " + curInfo.position.Count);

			Vector3 pos = GetVectorPos(curInfo.position[nIndex]);

			GameWorld.Get().CreateUnitCommand(pos, loninfo.lValue, PVEGame.Get().eAIPlayerType);
		}
	}
   

	public void BossProduceView()
	{
		// PVE_BOSSPRODUCE_END is handled by this same class, so a PVE_BOSSPRODUCE event goes
		// straight on to BossIntroEnd.
		GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.PVE_BOSSPRODUCE_END);
	}

	public void StartBossProduce()
	{
		// Camera index 1 is the produce camera. FinishProduceCamera is registered as its finish
		// callback before the coroutine starts on this MonoBehaviour.
		PVEGame.Get().m_GameCams[1].gameObject.SetActive(true);

		PVEGame.Get().m_GameCams[1].GetComponent<PVEProduceCamera>().SetFinish(FinishProduceCamera);
		StartCoroutine(PVEGame.Get().m_GameCams[1].GetComponent<PVEProduceCamera>().ProduceStart());
	}

	public void FinishProduceCamera()
	{
		print("camera finish");
				
		mapInfo curInfo = GameWorld.Get().GetPveInfo().GetCurStepMapInfo();

		int bossPos = GameWorld.Get().GetPveInfo().GetBossPos();
		// The boss position is 1-based and clamped only at the low end, the same way as event
		// spawns.
		int nIndex = bossPos - 1;
		if (nIndex <= 0)
			nIndex = 0;

		Vector3 pos = PVEGameUnit.Get().GetVectorPos(curInfo.position[nIndex]);

		// 보스 출현
		bossManager.LoadBoss(GameWorld.Get().GetPveInfo().GetBossCode(), transform, pos);
	}

	/// <summary>
	/// Hides the produce camera, destroys the boss object loaded for the intro, and then moves the
	/// PVE process on.
	/// </summary>
	public void BossIntroEnd()
	{
		print("intro finish");
		PVEGame.Get().m_GameCams[1].gameObject.SetActive(false);

		bossManager.DestroyBossObject();

		PVEGame.Get().PVEProcessDo();
	}

	public int GetDeployUnit()
	{
		return _userDeployUnit.Count;
	}


    // 이벤트 처리 ///////////////////////////////////////////////////////////////////////////////
	public void UnitCreateWork(Entity unitEntity, long unitCode)
	{
		// A zero unit code is treated the same as a missing entity.
		if (unitEntity == null || unitCode == 0)
		{
			print("UNIT CREATE NULL ");
			return;
		}

		print("unit create   : " + unitEntity.nObjID + "   player type  : " + unitEntity.GetPlayerType()  );

		if (unitEntity.GetPlayerType() == GameWorld.Get().eUserPlayerType) // 플레이어 유닛 
		{
			Transform trans = unitEntity.objEntityController.transform;
			Vector3 rot = trans.eulerAngles;
			// Player units are turned to yaw 90 and AI units to -90, so the two sides face each
			// other.
			rot.y = 90;
			trans.eulerAngles = rot;

			// Dictionary.Add throws on a duplicate key, so each player nObjID must be created only
			// once before _unitFirstPos is cleared.
			_unitFirstPos.Add(unitEntity.nObjID, unitEntity.Position);

			if (!_userDeployUnit.ContainsKey(unitEntity.nObjID))
			{
				_userDeployUnit.Add(unitEntity.nObjID, unitEntity);
			}
		}
		else // ai 유닛
		{
			Transform trans = unitEntity.objEntityController.transform;
			Vector3 rot = trans.eulerAngles;
			rot.y = -90;
			trans.eulerAngles = rot;

			if (!_aiDeployUnit.ContainsKey(unitEntity.nObjID))
			{
				_aiDeployUnit.Add(unitEntity.nObjID, unitEntity);
			}
		}
	}

	public void HeroCreateWork(Entity heroEntity, long heroCode)
	{
		if (heroEntity == null || heroCode == 0)
		{
			print("HERO CREATE NULL ");
			return;
		}

		print("hero create   : " + heroCode + "   " + heroEntity.nObjID);

		// Only player heroes are recorded here; an AI hero creation changes nothing in this class.
		if (heroEntity.GetPlayerType() == GameWorld.Get().eUserPlayerType) // 플레이어 유닛 
		{
			_heroFirstPos.Clear();
			_heroFirstPos.Add(heroEntity.nObjID, heroEntity.Position);
			m_heroLive = true;
			if (!_userDeployUnit.ContainsKey(heroEntity.nObjID))
			{
				_userDeployUnit.Add(heroEntity.nObjID, heroEntity);
			}

			_firstHeroSpawn = true;
		}
	}

	/// <summary>
	/// Deaths are classified by checking the AI player type first, then the user player type.
	/// Deaths of any other type are ignored.
	/// </summary>
	public void EntityDie(Entity entityItem)
	{
		if (entityItem == null) return;

		if (entityItem.GetPlayerType() == PVEGame.Get().eAIPlayerType) // 적의 유닛
		{
			if (!_dieAIUnit.ContainsKey(entityItem.nObjID))
			{
				_dieAIUnit.Add(entityItem.nObjID, entityItem);
			}

			print(" ai die " + _dieAIUnit.Count + " all count " + GameWorld.Get().GetPveInfo().GetCurrentStepMonsterCount() + "   event  : " + GameWorld.Get().GetPveInfo().GetAllEventMonsterCount());
		}
		else if (entityItem.GetPlayerType() == GameWorld.Get().eUserPlayerType) // 플레이어의 유닛 
		{
			// 아군유닛이 몬스터소환후 상대팀일때 들어옴.
			if (entityItem.eEntityType == ENTITY_TYPE.MONSTER)
			{
				// A player-side MONSTER counts as a killed enemy here and is not removed from
				// _userDeployUnit.
				if (!_dieAIUnit.ContainsKey(entityItem.nObjID))
				{
					_dieAIUnit.Add(entityItem.nObjID, entityItem);
				}

				print(" ai die " + _dieAIUnit.Count + " all count " + GameWorld.Get().GetPveInfo().GetCurrentStepMonsterCount() + "   event  : " + GameWorld.Get().GetPveInfo().GetAllEventMonsterCount());
			}
			else
			{
				print(" die entity type is mine " + entityItem.nObjID);
				if (_userDeployUnit.ContainsKey(entityItem.nObjID))
				{
					_userDeployUnit.Remove(entityItem.nObjID);
				}
			}
		}
	}
   
    // 몬스터 숫자를 카운트 한다.
	public void CheckUnit()
	{
		// Win needs only the step's own monster count; for example, with 10 monsters the tenth
		// death ends the step. Event monsters are not added here, unlike in CheckObjectDefWin.
		if (GameWorld.Get().GetPveInfo().GetCurrentStepMonsterCount() <= _dieAIUnit.Count)
		{
			// 다음 스테이지가 있는지?
			if (PVEStage.Get().GetNextStepExist())
				PVEGame.Get().pveResultValue = PVESTEPENDSTATE.STATE_NEXTSTEP;
			else
				PVEGame.Get().pveResultValue = PVESTEPENDSTATE.STATE_WIN;


			foreach (KeyValuePair<int, Entity> pair in _userDeployUnit)
			{
				// Survivors go back to the deploy state, and summoned units are then set to DEATH
				// so they do not carry into the next step.
				pair.Value.ChangeState(Entity.STATE.INIT_DEPOLY);
				if (pair.Value.eEntityType == ENTITY_TYPE.HERO)
				{
					pair.Value.CloseSkillState();
				}
				if (pair.Value.eSummonType == ENTITY_SUMMON_TYPE.Summon)
				{
					pair.Value.ChangeState(Entity.STATE.DEATH);
				}
			}

			GameWorld.Get().GetPveInfo().MISSION = true;
			GameWorld.Get().GetPveInfo().STEPSTART = false;
		}
		else if (!HeroLive)
		{
			PVEGame.Get().pveResultValue = PVESTEPENDSTATE.STATE_DEPEAT;
			foreach (KeyValuePair<int, Entity> pair in _userDeployUnit)
			{
				pair.Value.ChangeState(Entity.STATE.DEATH);
			}

			foreach (KeyValuePair<int, Entity> pair in _aiDeployUnit)
			{
				pair.Value.ChangeState(Entity.STATE.INIT_DEPOLY);
				if (pair.Value.eEntityType == ENTITY_TYPE.HERO)
				{
					pair.Value.CloseSkillState();
				}
			}
			GameWorld.Get().GetPveInfo().MISSION = false;
			GameWorld.Get().GetPveInfo().STEPSTART = false;
		}

		// Defeat 시점 결정.
		if (PVEGame.Get().pveResultValue != PVESTEPENDSTATE.STATE_NONE)
		{
			PVEStage.Get().StopGame();			
			PVEGame.Get().PVEProcessDo();
		}
	}

	public void CheckObjectDefWin()
	{
		// 핵심타겟 제거(보스 박치기)형
		if (GameWorld.Get().GetPveInfo().GetStepBossCode() != 0)
		{
			foreach (KeyValuePair<int, Entity> pair in _dieAIUnit)
			{
				if (pair.Value.lEntityCode == GameWorld.Get().GetPveInfo().GetStepBossCode()) // 보스가 제거되면 미션 성공!
				{
					// 다음 스테이지가 있는지?
					if (PVEStage.Get().GetNextStepExist())
						PVEGame.Get().pveResultValue = PVESTEPENDSTATE.STATE_NEXTSTEP;
					else
						PVEGame.Get().pveResultValue = PVESTEPENDSTATE.STATE_WIN;


					foreach (KeyValuePair<int, Entity> tpair in _userDeployUnit)
					{
						tpair.Value.ChangeState(Entity.STATE.INIT_DEPOLY);
						if (tpair.Value.eEntityType == ENTITY_TYPE.HERO)
						{
							tpair.Value.CloseSkillState();
						}
						if (tpair.Value.eSummonType == ENTITY_SUMMON_TYPE.Summon)
						{
							tpair.Value.ChangeState(Entity.STATE.DEATH);
						}
					}

					GameWorld.Get().GetPveInfo().MISSION = true;
					GameWorld.Get().GetPveInfo().STEPSTART = false;
					break;
				}
			}
		}
		else
		{
			// Without a boss, step and event monsters both count: with 8 step and 4 event
			// monsters, 12 deaths are needed. This branch does not reset player unit states.
			if (GameWorld.Get().GetPveInfo().GetCurrentStepMonsterCount() + GameWorld.Get().GetPveInfo().GetAllEventMonsterCount() <= _dieAIUnit.Count)
			{
				// 다음 스테이지가 있는지?
				if (PVEStage.Get().GetNextStepExist())
					PVEGame.Get().pveResultValue = PVESTEPENDSTATE.STATE_NEXTSTEP;
				else
					PVEGame.Get().pveResultValue = PVESTEPENDSTATE.STATE_WIN;

				GameWorld.Get().GetPveInfo().MISSION = true;
				GameWorld.Get().GetPveInfo().STEPSTART = false;
			}
		}

		// Defeat 시점 결정.
		if (PVEGame.Get().pveResultValue != PVESTEPENDSTATE.STATE_NONE)
		{
			PVEStage.Get().StopGame();						
			PVEGame.Get().PVEProcessDo();
		}
	}

	public void CheckObjectDefLose( Entity entityItem )
	{
		// Acts only during a running mission. Clearing both flags below makes later calls here,
		// and UpdateEventSpawn, return early.
		if (!GameWorld.Get().GetPveInfo().MISSION || !GameWorld.Get().GetPveInfo().STEPSTART)
			return;

		if( entityItem != null)
			print("object enter : " + entityItem.eEntityType );

		PVEGame.Get().pveResultValue = PVESTEPENDSTATE.STATE_DEPEAT;
		GameWorld.Get().GetPveInfo().MISSION = false;
		GameWorld.Get().GetPveInfo().STEPSTART = false;
		
		// Defeat 시점 결정.
		if (PVEGame.Get().pveResultValue != PVESTEPENDSTATE.STATE_NONE)
		{
			PVEStage.Get().StopGame();			
			PVEGame.Get().PVEProcessDo();
		}
	}

	public void GameUnitAllRemove()
	{
		// Heroes are spared, and both dictionaries keep their entries, including the units just
		// killed.
		foreach (KeyValuePair<int, Entity> pair in _userDeployUnit)
		{
			if( pair.Value.eEntityType != ENTITY_TYPE.HERO)
				pair.Value.ChangeState(Entity.STATE.DEATH);
		}
		_unitFirstPos.Clear();

		foreach (KeyValuePair<int, Entity> pair in _aiDeployUnit)
		{
			pair.Value.ChangeState(Entity.STATE.DEATH);
		}
	}

    // 임시로 텔포 및 초기화 시에 두개 다 불러줌.
	public void GameUnitAllRemoveOther()
	{
		// Unlike GameUnitAllRemove, heroes are killed too, and all tracking is cleared. The spawn
		// flags are reset so deck NPCs and HeroFirstCall run again.
		foreach (KeyValuePair<int, Entity> pair in _userDeployUnit)
		{
			pair.Value.ChangeState(Entity.STATE.DEATH);
		}
		_unitFirstPos.Clear();

		foreach (KeyValuePair<int, Entity> pair in _aiDeployUnit)
		{
			pair.Value.ChangeState(Entity.STATE.DEATH);
		}

		_firstNPCSpawn = false;
		_firstHeroSpawn = false;
		_aiDeployUnit.Clear();
		_userDeployUnit.Clear();
		_dieAIUnit.Clear();
	}

    /// <summary>
    /// //////////////////// 치트키 ////
    /// </summary>
	public void CheatMonster()
	{
		// Needs at least one deployed player unit.
		if (_userDeployUnit.Count < 1)
			return;

		// Dead AI units are recorded directly in _dieAIUnit, so the next count check treats them
		// as killed without waiting for UNIT_DIE.
		foreach (KeyValuePair<int, Entity> pair in _aiDeployUnit)
		{
			pair.Value.ChangeState(Entity.STATE.DEATH);
			if (!_dieAIUnit.ContainsKey(pair.Value.nObjID))
			{
				_dieAIUnit.Add(pair.Value.nObjID, pair.Value);
			}
		}
	}


	public bool IsEventMonsterSpawn()
	{
		if (GameWorld.Get().GetPveInfo().GetEventMonsterPresetInfo() == null)
			return false;

		return true;
	}

	public void UpdateEventSpawn()
	{
		if (!GameWorld.Get().GetPveInfo().MISSION || !GameWorld.Get().GetPveInfo().STEPSTART)
			return;

		// Only "time" events are handled; the default case's continue moves on to the next event.
		for (int i = 0; i < GameWorld.Get().GetPveInfo().GetEventSpawn().Count; ++i)
		{
			switch (GameWorld.Get().GetPveInfo().GetEventSpawn()[i].eventType)
			{
				case "time":
					// time
					break;
				default:
					continue;
			}


			// eventValue is in milliseconds and is reduced by integer division. For example, 15500
			// gives 15, so the event fires once the step time reaches 15.
			long goalTime = GameWorld.Get().GetPveInfo().GetEventSpawn()[i].eventValue / 1000;

			if (PVEStage.Get().GetStep().GetStepTime() >= goalTime && !GameWorld.Get().GetPveInfo().GetEventSpawn()[i].doit)
			{
				// The doit flag makes each event fire once. IncreaseEventIndex advances the event
				// preset, so presets are used in firing order.
				GameWorld.Get().GetPveInfo().GetEventSpawn()[i].doit = true;

				AddMonsterUnitLoad(GameWorld.Get().GetPveInfo().GetEventMonsterPresetInfo());
				GameWorld.Get().GetPveInfo().IncreaseEventIndex();
			}
		}
	}

	public void CreateNPCUnit()
	{
		stageInfo pveInfo = GameWorld.Get().GetPveInfo().GetStageInfo();

		if (pveInfo == null)
			return;

		if (pveInfo.deckNPC.Count <= 0)
			return;

		// Returns early once the NPCs have spawned; entries with code 0 are skipped.
		if (_firstNPCSpawn)
			return;

		for (int i = 0; i < pveInfo.deckNPC.Count; ++i)
		{
			if (pveInfo.deckNPC[i] == 0)
				continue;

			unitInfo targetInfo;
			TableManager.Get().m_UnitInfoTable.GetData(pveInfo.deckNPC[i], out targetInfo);

			if (targetInfo != null)
			{
				string eType = targetInfo.type;
				intint pos = GameWorld.Get().GetPveInfo().GetCurStepMapInfo().fPosition[0];
				// Melee and tank use fPosition[1]. Range, magic and any other type use
				// fPosition[0].
				if (eType.Equals("melee") || eType.Equals("tank"))
				{
					pos = GameWorld.Get().GetPveInfo().GetCurStepMapInfo().fPosition[1];
				}
				else if (eType.Equals("range") || eType.Equals("magic"))
				{
					pos = GameWorld.Get().GetPveInfo().GetCurStepMapInfo().fPosition[0];
				}

				Vector3 vpos = new Vector3(pos.nID, pos.nValue, 0);
				GameWorld.Get().CreateUnitCommand(vpos, pveInfo.deckNPC[i], GameWorld.Get().eUserPlayerType  );
			}
		}

		// Set even if every entry was skipped or missing from the table, so this method does not
		// retry.
		_firstNPCSpawn = true;
	}

	public void ViewCinemaDo(bool view)
	{
		GameEffectSystem.Get().transform.gameObject.SetActive(view);

		foreach (KeyValuePair<int, Entity> pair in _userDeployUnit)
		{
			// Hiding covers every unit and HP bar. Showing restores only units not in DEATH, so
			// dead units stay hidden.
			if (!view)
			{
				PVEUIManager.Get().SetVisibleHpBar(pair.Value.nObjID, view);

				pair.Value.objEntityController.gameObject.SetActive(view);
			}
			else
			{
				if (pair.Value.GetCurrentState() != Entity.STATE.DEATH)
				{
					PVEUIManager.Get().SetVisibleHpBar(pair.Value.nObjID, view);

					pair.Value.objEntityController.gameObject.SetActive(view);
				}
			}
		}


		foreach (KeyValuePair<int, Entity> pair in _aiDeployUnit)
		{
			if (!view)
			{
				PVEUIManager.Get().SetVisibleHpBar(pair.Value.nObjID, view);

				pair.Value.objEntityController.gameObject.SetActive(view);
			}
			else
			{
				if (pair.Value.GetCurrentState() != Entity.STATE.DEATH)
				{
					PVEUIManager.Get().SetVisibleHpBar(pair.Value.nObjID, view);

					pair.Value.objEntityController.gameObject.SetActive(view);
				}
			}
		}

		if (view)
		{
			_originUnitPos.Clear();
			_originEnemyPos.Clear();
        }
	}

	public void RegistEvent()
	{
		// All eight events go to GameUnitEventListener, and RemoveEvent unregisters the same set
		// by type.
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.PVE_MONSTERLOAD, GameUnitEventListener);
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.PVE_BOSSPRODUCE, GameUnitEventListener);
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.PVE_BOSSPRODUCE_END, GameUnitEventListener);
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.UNIT_CREATE, GameUnitEventListener);
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.UNIT_DIE, GameUnitEventListener);
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_CREATE, GameUnitEventListener);
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_DIE, GameUnitEventListener);
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.PVE_DEFENCEOBJECT_COLLIDER_ENTER, GameUnitEventListener);
	}

	public void RemoveEvent()
	{
		GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.PVE_MONSTERLOAD);
		GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.PVE_BOSSPRODUCE);
		GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.PVE_BOSSPRODUCE_END);
		GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.UNIT_CREATE);
		GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.UNIT_DIE);
		GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.HERO_CREATE);
		GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.HERO_DIE);
		GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.PVE_DEFENCEOBJECT_COLLIDER_ENTER);
	}

	public void GameUnitEventListener(WORLD_EVENT_TYPE eEventType, object param1, object param2)
	{
		switch (eEventType)
		{
			case WORLD_EVENT_TYPE.PVE_MONSTERLOAD:
				{
					// Shows the hero prompt only if no player hero has been created yet. It then
					// spawns deck NPCs and loads the step's monsters, passing param1 as the
					// completion callback.
					if( !_firstHeroSpawn )
					{
                        PVEUIManager.Get().GetInGameUI().HeroFirstCall();
						_firstHeroSpawn = true;
					}
					CreateNPCUnit();
					MonsterUnitLoad((ActionEndDo)param1);
				}
				break;

			case WORLD_EVENT_TYPE.PVE_BOSSPRODUCE:
				{
					BossProduceView();
				}
				break;

			case WORLD_EVENT_TYPE.PVE_BOSSPRODUCE_END:
				{
					BossIntroEnd();
				}
				break;

			case WORLD_EVENT_TYPE.UNIT_CREATE:
				{
					Entity entity = param1 as Entity;
					// param1 must be an Entity, because lEntityCode is read before
					// UnitCreateWork's null check.
					UnitCreateWork(entity, entity.lEntityCode);
				}
				break;

			case WORLD_EVENT_TYPE.HERO_CREATE:
				{
					Entity entity = param1 as Entity;
					HeroCreateWork(entity, entity.lEntityCode);
				}
				break;

			case WORLD_EVENT_TYPE.UNIT_DIE:
				{
					EntityDie(param1 as Entity);
				}
				break;

			case WORLD_EVENT_TYPE.HERO_DIE:
				{
					// Any HERO_DIE event clears the hero flag, whichever side the dying hero
					// belongs to.
					m_heroLive = false;

					EntityDie(param1 as Entity);
				}
				break;

			// This event is registered, but the listener takes no action for it.
			case WORLD_EVENT_TYPE.PVE_DEFENCEOBJECT_COLLIDER_ENTER:
				{

				}
				break;
		}
	}
}

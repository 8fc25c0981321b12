/*
 * Loads and owns the PVE battle map. On a PVE_WORLD_LOAD event it removes any previous map and
 * instantiates the prefab named in the map resource table. It then hides the map's deploy area,
 * builds deploy positions from the spawn points, and parks a hidden deploy marker at the first
 * one. Lightmap and optional fog are applied before the caller's callback runs. Towers reported
 * through MAP_OBJECT_CREATE go into a list that TOWER_DESTROY empties. Get returns null before
 * Awake and after OnDestroy, and the deploy and view methods need a loaded map.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

public class PVEMapManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake and cleared in OnDestroy; if several managers wake, the last one wins.
	/// </summary>
	private static PVEMapManager m_Instance;

	public static PVEMapManager Get()
	{
		return m_Instance;
	}
	
	
	public GameObject m_GameMap = null;
	public GameObject m_DeployArea = null;
	public GameObject m_DeploySmall = null;
	
	public List<Vector3> m_listDeployPos = null;
	/// <summary>
	/// Index into m_listDeployPos of the current deploy spot; reset to 0 on each map load and
	/// wrapped by ChangeSmallDeploy.
	/// </summary>
	public int m_nDeployIndex = 0;

	/// <summary>
	/// Null until LoadBaseDefenceObject creates it, so CreateTower needs that call first.
	/// </summary>
	public List<Entity> m_defenseTower = null;

	// Use this for initialization

	void Awake()
	{
		m_Instance = this;
		InitializeMapManager ();
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void InitializeMapManager ()
	{
		RegistEvent ();
	}

	void OnDestroy()
	{
		RemoveEvent ();

		if(m_defenseTower != null)
		{
			m_defenseTower.Clear ();
		}
		m_defenseTower = null;


		if(m_listDeployPos != null)
		{
			m_listDeployPos.Clear ();
			m_listDeployPos = null;
		}

		if( m_DeploySmall != null )
		{
			GameObject.Destroy( m_DeploySmall );
			m_DeploySmall = null;
		}

		// The deploy area was found beneath m_GameMap, so destroying the map removes it and this
		// reference is only dropped.
		m_DeployArea = null;

		if(m_GameMap)
		{
			GameObject.Destroy(m_GameMap);
		}
		m_GameMap = null;

		m_Instance = null;
	}

	//맵 데이터는 담겨있다.(파티클 제외)
	public void LoadGameMap( mapInfo curMapInfo, CallbackExtend.ActionEndDo actionDo )
	{

		// Everything the previous call built is removed first, so loading a new step's map
		// replaces the old one instead of stacking.
		if(m_listDeployPos != null)
		{
			m_listDeployPos.Clear ();
			m_listDeployPos = null;
		}


		if( m_DeploySmall != null )
		{
			GameObject.Destroy( m_DeploySmall );
			m_DeploySmall = null;
		}

		if(m_GameMap != null)
		{
			Destroy(m_GameMap);
			m_GameMap = null;
		}
		
		
		mapRscInfo tempRsc;
		// The map info's background code keys the resource table; a code with no row takes the
		// error branch, and the callback is never run.
		TableManager.Get().m_MapResourceTable.GetData(curMapInfo.background, out tempRsc);
		if(tempRsc != null)
		{

			m_GameMap = GetLoadInstant(tempRsc.mapCodeName );

			Vector3 pos = Vector3.zero;
			m_GameMap.transform.position = pos;
			m_GameMap.transform.parent = transform;

			Transform deployArea = m_GameMap.transform.Find(PVEPath._unitdeployarea);
			if(deployArea != null)
			{
				m_DeployArea = deployArea.gameObject;
				if(m_DeployArea != null)
				{
					m_DeployArea.SetActive(false);
				}
			}

			m_listDeployPos = new List<Vector3>();
			for(int i = 0; i < curMapInfo.spawnPoint.Count; ++i)
			{
				// Each spawn point becomes an x/y position with z of 0: nID 3 and nValue 5 give
				// (3, 5, 0).
				Vector3 tempPos = new Vector3(curMapInfo.spawnPoint[i].nID , (float)curMapInfo.spawnPoint[i].nValue , 0.0f);
				m_listDeployPos.Add(tempPos);
			}
			
			m_nDeployIndex = 0;
			m_nDeployIndex = 0;
			
			m_DeploySmall = GetLoadInstant( GameString.pveMapDeploySmall );
			m_DeploySmall.transform.parent = m_GameMap.transform;
			// Indexing entry 0 here expects the map info to hold at least one spawn point.
			m_DeploySmall.transform.position = m_listDeployPos[m_nDeployIndex];
			
			m_DeploySmall.SetActive(false);

			// 라이트맵을 적용시킨다
			PrefabLightMapInfo lightmapInfo = m_GameMap.GetComponent<PrefabLightMapInfo>();
			if(lightmapInfo != null) {
				lightmapInfo.ApplyLightMap( tempRsc.mapCodeName );
			}
			
			// Fog is switched on only for maps whose fogColor is non-empty, otherwise earlier fog
			// settings stay as they were. The colour is stored without its leading '#', and the
			// start and end values serve as linear fog distances.
			if(tempRsc != null && tempRsc.fogColor != string.Empty )
			{
				RenderSettings.fog = true;
				Color fogColor;
				string colorString = "#" + tempRsc.fogColor;
				float startTime = tempRsc.fogStartTime;
				float endTime = tempRsc.fogEndTime;
				ColorUtility.TryParseHtmlString(colorString, out fogColor);
				RenderSettings.fogColor = fogColor;
				RenderSettings.fogMode = FogMode.Linear;
				RenderSettings.fogStartDistance = startTime;
				RenderSettings.fogEndDistance = endTime;
			}
			
			//콜백
			//시간이 걸릴 가능성 존재
			if(actionDo != null)
			{
				actionDo();
			}

		}
		else
		{
			Debug.LogError("MAP NOT EXIST!!!!!!  map code :  "+ curMapInfo.background);
			return;
		}
		
	}


	/// <summary>
	/// Spawns the first objectCount map objects through GameWorld for the user's side, so objectPos
	/// and objectCode must hold at least that many entries. The tower list is emptied first, so a
	/// new step starts with none.
	/// </summary>
	public void LoadBaseDefenceObject( mapInfo curMapinfo )
	{
		if(m_defenseTower == null)
		{
			m_defenseTower = new List<Entity> ();
		}

		if(m_defenseTower != null)
		{
			m_defenseTower.Clear ();
		}

		for(int i = 0; i < curMapinfo.objectCount; ++i)
		{
			GameWorld.Get().CreateMapObject(
				curMapinfo.objectPos[i].nID,
				curMapinfo.objectPos[i].nValue,
				GameWorld.Get().eUserPlayerType,
				curMapinfo.objectCode[i],
				false
			);
		}

	}

	public void CreateTower( Entity towerEntity )
	{
		if(towerEntity == null)
		{
			return;
		}
		m_defenseTower.Add(towerEntity);
	}

	/// <summary>
	/// Empties the whole tower list whichever entity was passed, then hands that entity to
	/// PVEGameUnit's CheckObjectDefLose.
	/// </summary>
	public void DestroyTower( Entity towerEntity )
	{
		m_defenseTower.Clear ();
		PVEGameUnit.Get ().CheckObjectDefLose (towerEntity);
	}

	//deploy
	public void ViewDeployArea( bool view )
	{
		m_DeployArea.SetActive(view);
	}


	public bool IsActiveDeployArea()
	{
		return m_DeployArea.activeSelf;
	}

	public int GetDeployCount()
	{
		return m_listDeployPos.Count;
	}
	/// <summary>
	/// Moves the marker to the next deploy position and wraps to the first: with 3 positions the
	/// index goes 0, 1, 2, 0.
	/// </summary>
	public void ChangeSmallDeploy()
	{
		m_nDeployIndex++;
		
		if(m_listDeployPos.Count <= m_nDeployIndex)
		{
			m_nDeployIndex = 0;
		}
		m_DeploySmall.transform.position = m_listDeployPos[m_nDeployIndex];
	}

	/// <summary>
	/// True only with two or more deploy positions; a map with a single spawn point gives false.
	/// </summary>
	public bool IsViewDeploySmall()
	{
		bool isView = false;
		
		if(this.GetDeployCount() >= 2)
		{
			isView = true;
		}

		return isView;
	}

	public void ViewSmallDeploy( bool view)
	{
		m_DeploySmall.SetActive(view);
	}

	public Vector3 GetDeployPos()
	{
		return m_listDeployPos[m_nDeployIndex];
	}

	/// <summary>
	/// Hides or shows the whole map; PVEStep uses this around cinema playback.
	/// </summary>
	public void ViewCinemaProduce(bool view)
	{
		m_GameMap.SetActive(view);
	}

	#region Register Event

	public void RegistEvent()
	{
		GameWorldEventManager.Get().AddListener (WORLD_EVENT_TYPE.PVE_WORLD_LOAD, MapEventListener);
		GameWorldEventManager.Get ().AddListener (WORLD_EVENT_TYPE.MAP_OBJECT_CREATE, MapEventListener);
		GameWorldEventManager.Get ().AddListener (WORLD_EVENT_TYPE.TOWER_DESTROY, MapEventListener);
	}

	public void RemoveEvent()
	{
		GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.PVE_WORLD_LOAD);
		GameWorldEventManager.Get ().RemoveEvent (WORLD_EVENT_TYPE.MAP_OBJECT_CREATE );
		GameWorldEventManager.Get ().RemoveEvent (WORLD_EVENT_TYPE.TOWER_DESTROY);
	}
	

	public void MapEventListener(WORLD_EVENT_TYPE eEventType, object param1, object param2 )
	{
		switch(eEventType)
		{
		case WORLD_EVENT_TYPE.PVE_WORLD_LOAD :
			// param1 carries the load callback posted by PVEStep.SetStepInfo; it is cast directly,
			// so any other non-null type would throw.
			LoadGameMap( GameWorld.Get().GetPveInfo().GetCurStepMapInfo(), (CallbackExtend.ActionEndDo) param1 );
			break;
		case WORLD_EVENT_TYPE.MAP_OBJECT_CREATE:
			{
				print("map structure create !! ");
				if(param1 is Entity)
				{
					CreateTower(param1 as Entity);
				}
			}
			break;
		case WORLD_EVENT_TYPE.TOWER_DESTROY:
			{
				print("map structure Destroy !! ");
				if(param1 is Entity)
				{
					DestroyTower( param1 as Entity);
				}
			}
			break;
		}
	}
	#endregion

	/// <summary>
	/// Loads from Resources only, whatever m_UseAssetBundle says, and returns a fresh clone of the
	/// prefab.
	/// </summary>
	public GameObject LoadInstantiate( string prefabName )
	{
		print(prefabName);
		string strFileName = GameString.pveMapPath + prefabName;
		GameObject go = Resources.Load(strFileName) as GameObject;
		go = Instantiate (go) as GameObject;

		return go;
	}

	public void LoadInstantiate( string prefabName , UnityEngine.Events.UnityAction<GameObject> callback)
	{
		if( ResourceManager.Get().m_UseAssetBundle )
		{
			print(prefabName);
			AssetBundleManager.LoadGameObject(GameString.pveMapPath, prefabName , (GameObject obj)=>{
				obj = Instantiate(obj);
				callback(obj);
			});
		}
		else
		{
			print(prefabName);
			string strFileName = GameString.pveMapPath + prefabName;
			GameObject go = Resources.Load(strFileName) as GameObject;
			go = Instantiate (go) as GameObject;
			
			callback (go);
		}
	}

	/// <summary>
	/// Returns a new instance, loading the prefab from an asset bundle or from Resources according
	/// to m_UseAssetBundle; LoadGameMap uses it for the map and the deploy marker.
	/// </summary>
	public GameObject GetLoadInstant( string prefabName )
	{
		GameObject go = null;
		if(ResourceManager.Get().m_UseAssetBundle)
		{
			go = AssetBundleManager.LoadGameObjectSync(GameString.pveMapPath, prefabName);
			go = (GameObject)Instantiate(go);
		}
		else
		{			
			string strFileName = GameString.pveMapPath + prefabName;
			go = Resources.Load(strFileName) as GameObject;
			go = (GameObject)Instantiate (go);
		}
		
		return go;
	}

	public GameObject LoadPrefabObject( string prefabName )
	{
		string strFileName = GameString.pveMapPath + prefabName;
		GameObject go = Resources.Load(strFileName) as GameObject;
		
		return go;
	}

	public GameObject LoadInstantiate( GameObject gob )
	{
		GameObject go;
		go = Instantiate (gob) as GameObject;
		
		return go;
	}
}

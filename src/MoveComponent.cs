/*
 * Moves the owner along a path found by A* search over the GameWorldMap grid. StartFindPath and
 * StartFindPathToTarget run FindPath. When the search reaches the target node,
 * finishPathOptimization and SimplifyPath turn the parent chain into corner waypoints; after 100
 * expansions, finishFailedPathOptimization falls back to a straight start-to-destination pair
 * instead. Either one sets m_ListWaypoints, m_vecCurWayPoint and m_bPathSuccessful, and
 * UpdateComponent then moves the owner and its physics position toward each waypoint in turn. Stop
 * clears this state, and search costs and parent links are written onto the map's own nodes.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveComponent : GameWorldObjectComponent
{
	public const GameWorldObject.COMPONENT eComponentType = GameWorldObject.COMPONENT.MOVE;

	public const bool m_bOptimization = true;
	public const bool m_bTestDisplayPathGizmos = true;

	private int m_nMoveSpeed;
	private GameWorldPosition m_vecCurWayPoint;
	
	private bool m_bPathSuccessful = false;
	private bool m_bPathFailed = false;
	private int m_nWayPointIndex;
	
	/// <summary>
	/// These are kept between searches; FindPath replaces the closed set and the neighbour list on
	/// each call.
	/// </summary>
	private HashSet <GameWorldMapNode> m_clostSet;
	private List<GameWorldMapNode> m_ListNeighbours;
	private List<GameWorldMapNode> m_ListPath;
	private List<GameWorldMapNode> m_ListTotalPath = new List<GameWorldMapNode>();
	private List<GameWorldPosition> m_ListWaypoints;
	private List<GameWorldPosition> m_ListOptimizationWaypoints;
	
	public MoveComponent(GameWorldObject objOwner)
	{
		m_objOwner = objOwner;
	}
	
	public override GameWorldObject.COMPONENT GetCompoenetType(){ 
		return GameWorldObject.COMPONENT.MOVE; 
	}
	
	public int nMoveSpeed 
	{
		get{ return m_nMoveSpeed; }
		// A negative speed is clamped to 0.
		set{ if( value < 0){ m_nMoveSpeed = 0;}else{m_nMoveSpeed = value;} }
	}
	
	private GameWorldMap m_MapPathData
	{
		get { return GameWorld.Get().GetGameWorldMap();}
	}
	
	/// <summary>
	/// True from a completed search until the last waypoint is reached or Stop is called.
	/// </summary>
	public bool bIsMoving
	{
		get { return m_bPathSuccessful; }
	}
	
	public static MoveComponent CreateEntityMoveCompoenet( GameWorldObject objOwner, int nSpeed )
	{
		MoveComponent objMoveCompoenet = new MoveComponent(objOwner);
		objMoveCompoenet.nMoveSpeed = nSpeed;
		
		return objMoveCompoenet;
	}
	
	public override void UpdateComponent(int nDeltaMilliSec)
	{
		if( m_bPathSuccessful == true ) {
			if (m_ListWaypoints == null) {
				return;
			}

			// Coming within 500 world units of the current waypoint counts as arriving. The next
			// waypoint is then taken, and after the last one, clearing m_bPathSuccessful ends the
			// movement.
			if( GameWorldPosition.Distance(m_objOwner.Position, m_vecCurWayPoint) < 500){
				m_nWayPointIndex ++;
				if(m_nWayPointIndex >= m_ListWaypoints.Count){
					m_bPathSuccessful = false;
					return;
				}

				m_vecCurWayPoint = m_ListWaypoints[m_nWayPointIndex];
			}

			GameWorldPosition vecRelative = m_vecCurWayPoint - m_objOwner.Position;
			
			//	MONSTER 이동에 대한 수식이 int형의 연산을 처리하기에는 수치가 너무 커서 long 형으로 변환
			//	MONSTER가 한 프레임당 이동시키려는 양을 계산한다.
			long lnMoveXAmount = ((long)(vecRelative.normalized.nX) * (long)m_nMoveSpeed * nDeltaMilliSec);
			// Divides by 1,000,000 after the products are formed. Example: a normalized X of 1000,
			// speed 2000 and 33 ms give 66,000,000, which is 66 units. These amounts only build
			// nextPos for the walkability check; the actual step is made by MoveToward.
			lnMoveXAmount /= 1000000;
			long lnMoveYAmount = ((long)(vecRelative.normalized.nY) * (long)m_nMoveSpeed * nDeltaMilliSec);
			lnMoveYAmount /= 1000000;

			GameWorldPosition nextPos = new GameWorldPosition( 
				(int)(m_objOwner.Position.nX + ((int)(lnMoveXAmount))), 
				(int)(m_objOwner.Position.nY + ((int)(lnMoveYAmount))));

			m_objOwner.LookPosition = m_vecCurWayPoint;
			GameWorldMapNode checkNode = m_MapPathData.GetNodeFromWorldPoint(nextPos);
			// In fallback mode, when the next step would enter a cell that is not walkable for
			// DYNAMIC, the owner does not move this tick. The current waypoint is replaced by a
			// point 5000 units from the owner along the minor axis, on the side opposite the minor
			// component's sign. Example: a relative vector of (8000, 3000) has the larger X and a
			// positive Y, so the waypoint becomes the owner's Y minus 5000. When |X| equals |Y|,
			// neither branch runs and the waypoint stays the same.
			if(m_bPathFailed && !checkNode.CheckWalkable( GameWorldMap.PATH_TYPE.DYNAMIC)){
				Debug.Log("newPath!");

				int idx = m_ListWaypoints.Count;
				GameWorldPosition currentPosition = m_ListWaypoints[m_nWayPointIndex];
				Debug.Log("directionX "+vecRelative.nX);
				Debug.Log("directionY "+vecRelative.nY);
				if(Mathf.Abs(vecRelative.nX) > Mathf.Abs(vecRelative.nY)){
					if(vecRelative.nY > 0){
						Debug.Log("A");
						m_ListWaypoints[m_nWayPointIndex] = new GameWorldPosition(m_objOwner.Position.nX , m_objOwner.Position.nY - 5000);
						m_vecCurWayPoint = m_ListWaypoints[m_nWayPointIndex];
					}else{
						Debug.Log("B");
						m_ListWaypoints[m_nWayPointIndex] = new GameWorldPosition(m_objOwner.Position.nX , m_objOwner.Position.nY + 5000);
						m_vecCurWayPoint = m_ListWaypoints[m_nWayPointIndex];
					}
				}else if(Mathf.Abs(vecRelative.nY) > Mathf.Abs(vecRelative.nX)){
					if(vecRelative.nX > 0){
						Debug.Log("C");
						m_ListWaypoints[m_nWayPointIndex] = new GameWorldPosition(m_objOwner.Position.nX - 5000, m_objOwner.Position.nY);
						m_vecCurWayPoint = m_ListWaypoints[m_nWayPointIndex];
					}else{
						Debug.Log("D");
						m_ListWaypoints[m_nWayPointIndex] = new GameWorldPosition(m_objOwner.Position.nX + 5000, m_objOwner.Position.nY);
						m_vecCurWayPoint = m_ListWaypoints[m_nWayPointIndex];
					}
				}
			}else{

				m_objOwner.LookPosition = m_vecCurWayPoint;
				// The physics position is copied after the move so that the collider follows the
				// owner.
				m_objOwner.Position = GameWorldPosition.MoveToward(m_objOwner.Position, m_vecCurWayPoint, m_nMoveSpeed, nDeltaMilliSec);

				PhysicsComponent physics = m_objOwner.GetComponent( GameWorldObject.COMPONENT.PHYSICS ) as PhysicsComponent;
				if (physics != null)
				{
					physics.Position = m_objOwner.Position;
				}
			}

		}
	}
	
	public void Stop() 
	{
		ResetPathFinding();
	}
	
	public void StartFindPath( GameWorldPosition startPos, GameWorldPosition targetPos, GameWorldMap.PATH_TYPE ePathType)
	{
		FindPath(startPos,targetPos, null, ePathType);
	}
	
	public void StartFindPathToTarget( GameWorldPosition startPos, GameWorldPosition targetPos, Entity targetEntity, GameWorldMap.PATH_TYPE ePathType)
	{
		FindPath(startPos,targetPos, targetEntity, ePathType);	
	}
	
	private void ResetPathFinding()
	{
		if( m_clostSet != null){
			m_clostSet.Clear();
		}
		if( m_ListNeighbours != null){
			m_ListNeighbours.Clear();
		}
		if( m_ListPath != null){
			m_ListPath.Clear();
		}
		if( m_ListWaypoints != null){
			m_ListWaypoints.Clear();
		}
		if( m_ListOptimizationWaypoints != null){
			m_ListOptimizationWaypoints.Clear();
		}
		
		m_nWayPointIndex = 0;
		m_bPathSuccessful = false;

		// m_bPathFailed stays true until finishPathOptimization or finishPath completes a path.
		m_bPathFailed = true;
	}
	
	private void FindPath( GameWorldPosition startPos, GameWorldPosition targetPos, Entity targetEntity, GameWorldMap.PATH_TYPE ePathType) {
		if( m_MapPathData == null ){
			return;
		}
		
		// Both ends are moved to the nearest walkable node, each one searched relative to the
		// position of the other end.
		GameWorldMapNode startNode	= m_MapPathData.GetNearestWalkableNode(m_MapPathData.GetNodeFromWorldPoint(startPos), targetPos, ePathType);
		GameWorldMapNode targetNode	= m_MapPathData.GetNearestWalkableNode(m_MapPathData.GetNodeFromWorldPoint(targetPos), startPos, ePathType);
		Heap<GameWorldMapNode> openSet = new Heap<GameWorldMapNode>(m_MapPathData.GetMaxSize());
		
		m_clostSet = new HashSet <GameWorldMapNode>();
		openSet.Add(startNode);


		m_ListNeighbours = new List<GameWorldMapNode>();
		bool pathSuccess = false;
		int cnt = 0;
		// The search is capped at 100 expansions in both game modes.
		int maxCnt = 100;

		if (GameWorld.Get().m_eGameMode == ZALRANEXGameMode.GamePVP) {
			maxCnt = 100;
		} else {
			maxCnt = 100;
		}

		// If the open set runs empty before the target or the cap is reached, nothing is assigned,
		// so the waypoints and flags stay as they were before the call.
		while (openSet.GetCount() > 0) {
			cnt++;
			GameWorldMapNode currentNode = openSet.RemoveFirst();
			m_clostSet.Add(currentNode);
			
			// When the cap is hit, the fallback heads for the target entity's current position if
			// there is one, otherwise for targetPos.
			if(currentNode == targetNode || cnt > maxCnt){
				if(cnt > maxCnt){
					if(targetEntity != null){
						finishFailedPathOptimization(startNode,targetEntity.Position);
					}else{
						finishFailedPathOptimization(startNode,targetPos);
					}
				}else{
					finishPathOptimization(startNode,targetNode, targetEntity, ePathType);
				}
				pathSuccess = true;
				break;
			}
			
			m_ListNeighbours = m_MapPathData.GetNeighbours( currentNode, startPos );
			for (int i = 0; i < m_ListNeighbours.Count; i++) {
				GameWorldMapNode neighbour = m_ListNeighbours[i];
				if ( !neighbour.CheckWalkable( ePathType ) || m_clostSet.Contains(neighbour) ){
					continue;
				}
				
				int newMovementCostToNeighbour = currentNode.nGCost + GetDistance(currentNode, neighbour);
				// Costs and parent links stay on the shared map nodes between searches. The
				// !openSet.Contains test makes a node that is not yet open in this search take
				// fresh values, whatever an earlier search left in nGCost.
				if (newMovementCostToNeighbour < neighbour.nGCost || !openSet.Contains(neighbour)) {
					neighbour.nGCost = newMovementCostToNeighbour;
					neighbour.nHCost = GetDistance(neighbour, targetNode);
					neighbour.parent = currentNode;
					
					if (!openSet.Contains(neighbour)){
						openSet.Add(neighbour);
					}
					else{
						openSet.UpdateNode(neighbour);
					}
				}
			}
		}
	}
	
	//	경로 데이터를 리스트에 저장합니다.
	void finishPath(GameWorldMapNode startNode, GameWorldMapNode endNode, GameWorldMap.PATH_TYPE ePathType)
	{
		//	경로가 저장된 리스트 생성
		m_ListPath = new List<GameWorldMapNode>();
		
		//	AStar 알고리즘에 의해 계산된 부모 노드 정보를 참조하여 리스트에 저장
		GameWorldMapNode currentNode = endNode;
		// Follows parent links back from the end node, leaving out the start node. The reversal
		// then puts the list in start-to-end order.
		while (currentNode != startNode) {
			m_ListPath.Add(currentNode);
			currentNode = currentNode.parent;
		}

		m_ListPath.Reverse();
		m_ListWaypoints = new List<GameWorldPosition>();
		// m_ListTotalPath now refers to the same list as m_ListPath.
		m_ListTotalPath = m_ListPath;
		//	경로로 지정된 노드의 좌표만을 저장한 리스트 생성
		for (int i = 0; i < m_ListPath.Count; i++) {
			if (!m_ListPath[i].CheckWalkable(ePathType)) {
				Debug.Log("이거 이상해...");
			}

			m_ListWaypoints.Add(m_ListPath[i].vecWorldPos);
		}
		
		m_vecCurWayPoint = m_ListWaypoints[0];
		m_bPathSuccessful = true;
		m_bPathFailed = false;
	}

	void finishFailedPathOptimization(GameWorldMapNode startNode, GameWorldPosition destPos)
	{
		// Builds [destination, start] and reverses it to [start node position, destination], so
		// the count test always passes. m_bPathFailed is set true, which turns on the sidestep
		// branch in UpdateComponent.
		m_ListWaypoints = new List<GameWorldPosition>();
		m_ListWaypoints.Add(destPos);
		m_ListWaypoints.Add(startNode.vecWorldPos);
		if (m_ListWaypoints.Count > 0) {
			m_ListWaypoints.Reverse();
			
			m_vecCurWayPoint = m_ListWaypoints[0];
			m_bPathSuccessful = true;
		}
		m_bPathFailed = true;	
	}

	void finishPathOptimization(GameWorldMapNode startNode, GameWorldMapNode endNode, Entity targetEntity, GameWorldMap.PATH_TYPE ePathType)
	{
		//	경로가 저장된 리스트 생성
		m_ListPath = new List<GameWorldMapNode>();
		GameWorldMapNode currentNode = endNode;
		
		
		//	타켓까지 경로찾기를 하는 경우
		//	노드로 변환하기 전에 타켓의 월드 좌표를 마지막에 넣어줌		
		if (targetEntity != null) {
			// With a target entity, its node goes first in the list, so after the reversal its
			// position comes last, after endNode.
			m_ListPath.Add(m_MapPathData.GetNodeFromWorldPoint(targetEntity.Position));
		}
		
		//	AStar 알고리즘에 의해 계산된 부모 노드 정보를 참조하여 리스트에 저장		
		while (currentNode != startNode) {
			m_ListPath.Add(currentNode);
			currentNode = currentNode.parent;
		}
		
		//	경로로 지정된 노드의 좌표만을 저장한 리스트 생성
		m_ListWaypoints = new List<GameWorldPosition>();

		m_ListWaypoints = SimplifyPath(m_ListPath, ePathType);

		// A path of fewer than two nodes gives no waypoints and leaves the flags unchanged.
		if (m_ListWaypoints.Count > 0) {
			m_ListWaypoints.Reverse();
			
			m_vecCurWayPoint = m_ListWaypoints[0];
			m_bPathSuccessful = true;
			m_bPathFailed = false;
		}
	}
	

	
	List<GameWorldPosition> SimplifyPath(List<GameWorldMapNode> path, GameWorldMap.PATH_TYPE ePathType)
	{
		m_ListOptimizationWaypoints = new List<GameWorldPosition>();
		Vector2 directionOld = Vector2.zero;

		// Keeps node i-1 each time the step direction changes. The last node, next to the start,
		// is never added. Example: nodes (5,5), (4,4), (3,3), (3,2) keep (5,5), then skip (4,4),
		// then keep (3,3) when the step turns to (0,1). If the target entity's node is the same as
		// endNode, the first step is (0,0), which equals the starting directionOld, so that node
		// is not added twice.
		for (int i = 1; i < path.Count; i ++) {
			Vector2 directionNew = new Vector2(path[i-1].nPos_X - path[i].nPos_X, path[i-1].nPos_Y - path[i].nPos_Y);
			if (directionNew != directionOld) {
				if (!path[i-1].CheckWalkable(ePathType)) {
					Debug.Log("이거 이상해...");
				}
				m_ListOptimizationWaypoints.Add(path[i-1].vecWorldPos);
			}
			directionOld = directionNew;
		}
		return m_ListOptimizationWaypoints;
	}
	
	/// <summary>
	/// Octile distance, counting 10 per straight step and 14 per diagonal. Example: dx 5 and dy 2
	/// give 14*2 + 10*3 = 58.
	/// </summary>
	int GetDistance(GameWorldMapNode nodeA, GameWorldMapNode nodeB) {
		int distX = Mathf.Abs(nodeA.nPos_X - nodeB.nPos_X);
		int distY = Mathf.Abs(nodeA.nPos_Y - nodeB.nPos_Y);
		
		if (distX > distY) {
			return 14 * distY + 10 * (distX - distY);
		}
		
		return 14 * distX + 10 * (distY - distX);
	}

	
	/// <summary>
	/// Draws the map bounds and a cube at each current waypoint. Unity's Gizmos calls draw only
	/// when they run inside its gizmo drawing callbacks.
	/// </summary>
	public void DrawGizmos()
	{
		if( m_MapPathData == null ){
			return;
		}
		
		if( m_ListWaypoints != null ){
			
			Gizmos.DrawWireCube(Vector3.zero, new Vector3(m_MapPathData.vecMapSize.x, 1.5f, m_MapPathData.vecMapSize.y ));
			
			if (m_ListTotalPath != null){
				foreach (GameWorldPosition p in m_ListWaypoints) {
					Gizmos.color = Color.black;
					Gizmos.DrawCube(p.vec3Position, Vector3.one * (m_MapPathData.nodeDiameter - 0.1f));
				}
			}
		}
	}
}

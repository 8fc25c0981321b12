/*
 * Builds an 80 by 45 grid of one-unit nodes over the play field for pathfinding, along with a
 * fixed-capacity binary heap for the open set. Walkability is sampled once from physics at
 * construction; RefreshRunTimeMapNode then re-derives a runtime flag by blocking nodes under fixed
 * circular objects. Queries use the construction flag (FIXED) or the runtime flag (DYNAMIC).
 * Neighbour lookups with a search point write each neighbour's distance into the shared nodes, and
 * the breadth-first nearest-walkable search uses that to try closer nodes first. The heap relies
 * on each node storing its own array index, which swap keeps current.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class GameWorldMap
{
	public Vector2 vecMapSize;
	const float nodeRadius = 0.5f;
	public float nodeDiameter;
	public enum PATH_TYPE
	{
		FIXED,
		DYNAMIC,
	};

	GameWorldMapNode [,] mapNodeData;
	int mapSizeX;
	int mapSizeY;

	List<GameWorldMapNode> m_ListNeighbours;
	
	// Constructors
	public GameWorldMap()
	{
		vecMapSize.x = 80;
		vecMapSize.y = 45;
		nodeDiameter = 1;
		// With these sizes the grid is 80 by 45, so GetMaxSize returns 3600.
		mapSizeX = Mathf.RoundToInt(vecMapSize.x / nodeDiameter);
		mapSizeY = Mathf.RoundToInt(vecMapSize.y / nodeDiameter);
		createNode ();
	}

	public int GetMaxSize()
	{
		return mapSizeX * mapSizeY;
	}

	void createNode()
	{
		mapNodeData = new GameWorldMapNode[mapSizeX,mapSizeY];
		Vector2 worldBottomLeft = new Vector2(-vecMapSize.x /2, -vecMapSize.y /2);
		for(int x = 0; x < mapSizeX; x ++)
		{
			for(int y = 0; y < mapSizeY; y ++)
			{
				// Node centres are offset by half a node from the bottom-left corner; for example,
				// x = 0 gives -40 + 0.5 = -39.5. The grid's second axis maps to world z.
				Vector3 vecWorldPos = new Vector3 (x * nodeDiameter + nodeRadius +worldBottomLeft.x, 0, y * nodeDiameter + nodeRadius + worldBottomLeft.y);
				// Requires the "Walkable" layer colliders to be in the scene when the map is
				// constructed; this result becomes the permanent bCreateWalkable flag.
				bool bWalkable = Physics.CheckSphere(vecWorldPos, nodeRadius, 1 << LayerMask.NameToLayer("Walkable"));
			mapNodeData[x,y] = new GameWorldMapNode(bWalkable, vecWorldPos, x, y);
			}
		}
	} 

	public void RefreshRunTimeMapNode()
	{
		for(int x = 0; x < mapSizeX; x ++)
		{
			for(int y = 0; y < mapSizeY; y ++)
			{
				// Resets every node to its construction walkability before re-blocking, so objects
				// that have been removed no longer block.
				mapNodeData[x,y].bWalkable = true;
				if(mapNodeData[x,y].bCreateWalkable == false)
				{
					mapNodeData[x,y].bWalkable = false;
				}
			}
		}

		List<GameWorldObject> gameObjList = GameWorld.Get().GetAllGamePlayObjects();
		for(int i = 0; i < gameObjList.Count; ++i)
		{
			PhysicsComponent phyComp = gameObjList[i].GetComponent(GameWorldObject.COMPONENT.PHYSICS) as PhysicsComponent;

			if(phyComp == null)
				continue;

			if(phyComp.eType == PhysicsComponent.TYPE.FIXED || phyComp.eType == PhysicsComponent.TYPE.SEMI_FIXED)
			{
				if(phyComp.eShape == PhysicsComponent.SHAPE.CIRCLE)
				{
					SetFixedObjectUnWalkable(gameObjList[i].Position, phyComp.nRadius);
				}
			}
		}
	}

	public void SetFixedObjectUnWalkable(GameWorldPosition pos, int nRadius)
	{
		GameWorldMapNode node = GetNodeFromWorldPoint(pos);
		if(node != null)
		{
			int nRadiusFixed = nRadius;
			// The radius is divided by 1000 to get a node count for the box searched on each side;
			// for example, 2500 gives 3.
			int nNodeNum = Mathf.CeilToInt((float)nRadiusFixed / 1000.0f);
			int nPos_X = node.nPos_X;
			int nPos_Y = node.nPos_Y;

			int nX = nPos_X - nNodeNum;
			for(; nX <= nPos_X + nNodeNum; nX += (int)nodeDiameter)
			{
				for(int nY = nPos_Y - nNodeNum; nY <= nPos_Y + nNodeNum; nY += (int)nodeDiameter)
				{
					if(nX >= 0 && nX < mapSizeX &&
						nY >= 0 && nY < mapSizeY )
					{
						// A node is blocked only within five sixths of the radius; for example,
						// 2500 - 2500/6 = 2084.
						if(GameWorldPosition.Distance(pos, mapNodeData[nX,nY].vecWorldPos) < nRadiusFixed - nRadiusFixed/6)
						{
							mapNodeData[nX,nY].bWalkable = false;
						}
					}
					
				}
			}
		}
		
	}
	
	int SortNodeByDistance( GameWorldMapNode obj1, GameWorldMapNode obj2 )
	{
		int nValue1 = obj1.nDirectionCost;
		int nValue2 = obj2.nDirectionCost;
		
		if(nValue1 == nValue2)
			return 0;
		else if(nValue1 > nValue2)
		return 1;//AfterMoveToFront
		else
		return -1;//PrevMoveToBack
	}

	public List<GameWorldMapNode> GetNeighbours(GameWorldMapNode _node, GameWorldPosition posSearch)
	{
		List<GameWorldMapNode> neighbours = new List<GameWorldMapNode> ();
		
		for(int x = -1; x <= 1;x ++)
		{
			for(int y = -1 ; y <= 1; y ++)
			{
				if(x == 0 && y == 0)
					continue;
				
				int checkX = _node.nPos_X + x;
				int checkY = _node.nPos_Y + y;
				
				if(checkX >= 0 && checkX < mapSizeX && checkY >= 0 && checkY < mapSizeY )
				{
					// Writes the distance into the shared node, so a later call with another
					// search point overwrites it.
					mapNodeData[checkX,checkY].nDirectionCost = GameWorldPosition.Distance(mapNodeData[checkX,checkY].vecWorldPos, posSearch);
					neighbours.Add(mapNodeData[checkX,checkY]);
				}
				
			}
		}
		
		// Ascending distance, so the neighbour closest to the search point is tried first. A node
		// has up to eight neighbours, fewer at the edges.
		neighbours.Sort(SortNodeByDistance);
		
		return neighbours;
	}

	public List<GameWorldMapNode> GetNeighbours(GameWorldMapNode _node)
	{
		List<GameWorldMapNode> neighbours = new List<GameWorldMapNode> ();
		
		for(int x = -1; x <= 1;x ++)
		{
			for(int y = -1 ; y <= 1; y ++)
			{
				if(x == 0 && y == 0)
					continue;
				
				int checkX = _node.nPos_X + x;
				int checkY = _node.nPos_Y + y;
				
				if(checkX >= 0 && checkX < mapSizeX && checkY >= 0 && checkY < mapSizeY )
				{
					neighbours.Add(mapNodeData[checkX,checkY]);
				}
				
			}
		}
		return neighbours;
	}

	public GameWorldMapNode GetNodeFromWorldPoint(GameWorldPosition worldPosition)
	{
		GameWorldMapNode retNode = null;
		
		// Maps a position to the range 0 to 1 across the map; for example, x = 0 gives 0.5, which
		// is column 40. The clamp and the Min keep an edge position of exactly 1 from indexing
		// past the last column.
		float percentX = (worldPosition.vecPosition.x + vecMapSize.x/2) / vecMapSize.x;
		float percentY = (worldPosition.vecPosition.y + vecMapSize.y/2) / vecMapSize.y;
		
		percentX = Mathf.Clamp01 (percentX);
		percentY = Mathf.Clamp01 (percentY);
		
		int intX = Mathf.Min(Mathf.FloorToInt(mapSizeX*percentX), mapSizeX - 1);
		int intY = Mathf.Min(Mathf.FloorToInt(mapSizeY*percentY), mapSizeY - 1);
		
		if(intX < mapSizeX && intX >= 0 && intY < mapSizeY && intY >= 0)
		{
			retNode = mapNodeData[intX,intY];
		}
		return retNode;
	}

	public bool CheckWalkablePosition(GameWorldPosition pos, PATH_TYPE eType = PATH_TYPE.DYNAMIC)
	{
		GameWorldMapNode node = GetNodeFromWorldPoint(pos);
		return node.CheckWalkable(eType);
	}

	public GameWorldMapNode GetNearestWalkableNode(GameWorldMapNode Node, GameWorldPosition posSearch, PATH_TYPE eType)
	{
		if(Node.CheckWalkable(eType))
		{
			return Node;
		}
		
		GameWorldMapNode nodeFind = null;
		
		// BFS, DFS. A*에서는 BFS를 쓰는게 낫지만, 최대한 A*에서 새로 할당하는 무언가를 없애야함.
		System.Collections.Generic.Queue<GameWorldMapNode> currentNodeQueue = new System.Collections.Generic.Queue<GameWorldMapNode>();
		System.Collections.Generic.Queue<GameWorldMapNode> closedNodeQueue = new System.Collections.Generic.Queue<GameWorldMapNode>();
		
		currentNodeQueue.Enqueue(Node);			
		// Breadth-first search that stops at the first walkable neighbour seen, not necessarily
		// the closest overall. It returns null when no reachable node is walkable.
		while(currentNodeQueue.Count > 0 && nodeFind == null)
		{
			GameWorldMapNode node = currentNodeQueue.Dequeue();
			closedNodeQueue.Enqueue(node);
			
			m_ListNeighbours = GetNeighbours(node,posSearch);
			for(int i = 0; i < m_ListNeighbours.Count; ++i)
			{
				GameWorldMapNode neighbour = m_ListNeighbours[i];
				
				if(neighbour.CheckWalkable(eType))
				{
					nodeFind = neighbour;
					break;
				}
				
				// Contains on a queue is a linear scan, so each expansion costs time proportional
				// to how far the search has spread.
				if(!currentNodeQueue.Contains(neighbour) && !closedNodeQueue.Contains(neighbour))
				{
					currentNodeQueue.Enqueue(neighbour);
				}
			}
		}
		m_ListNeighbours = null;
		
		return nodeFind;
	}

	public void DrawGizmos()
	{
	}
}

public class GameWorldMapNode : IHeapItem<GameWorldMapNode>, IComparable<GameWorldMapNode> 
{
	public bool bCreateWalkable;
	public bool bWalkable;
	public GameWorldPosition vecWorldPos;
	public int nPos_X;
	public int nPos_Y;

	public int nGCost;
	public int nHCost;

	public int nDirectionCost;

	public GameWorldMapNode parent;
	/// <summary>
	/// Position in the heap's array, kept current by Heap.swap and used by Contains and the sift
	/// steps.
	/// </summary>
	int nHeapIndex;

	public int key;
	public int rhs;
	public int g;

	public GameWorldMapNode( bool _bWalkable, Vector3 _vecWorldPos, int _nPos_X, int _nPos_Y)
	{
		bWalkable = bCreateWalkable = _bWalkable;
		vecWorldPos = new GameWorldPosition(_vecWorldPos);
		nPos_X = _nPos_X;
		nPos_Y = _nPos_Y;
	}

	int nFCost
	{
		get
		{
			return nGCost + nHCost;
		}
	}


	public int IHeapIndex
	{
		get
		{
			return nHeapIndex;
		}

		set
		{
			nHeapIndex = value;
		}

	}

	public bool CheckWalkable(GameWorldMap.PATH_TYPE eType)
	{
		bool bValue = false;
		switch(eType)
		{
			case GameWorldMap.PATH_TYPE.FIXED: if(bCreateWalkable) bValue = true; break;
			case GameWorldMap.PATH_TYPE.DYNAMIC: if(bWalkable) bValue = true; break;
		}
		return bValue;
	}

	public int CompareTo(GameWorldMapNode nodeToCompare)
	{
		// Negated so that a lower F cost ranks higher, with ties going to the lower H cost; for
		// example, F 10 against F 12 returns 1.
		int compare = nFCost.CompareTo(nodeToCompare.nFCost);
		if(compare == 0)
		{
			compare = nHCost.CompareTo(nodeToCompare.nHCost);
		}
		return -compare;
	}

}


/// <summary>
/// Array-backed binary heap whose root is the item with the highest CompareTo result. The capacity
/// is fixed at construction and the array never grows.
/// </summary>
public class Heap<T> where T : IHeapItem<T>
{
	T[] nodes;
	int nCurNodeCount = 0;

	public Heap(int _nMaxHeapSize)
	{
		nodes = new T[_nMaxHeapSize];
	}

	public void Add(T node)
	{
		node.IHeapIndex = nCurNodeCount;
		nodes[nCurNodeCount] = node;
		sortUp(node);
		nCurNodeCount++;
	}

	public T RemoveFirst()
	{
		T retNode = nodes[0];
		nCurNodeCount --;
		// Moves the last item into the root and sifts it down to restore heap order.
		nodes[0] = nodes[nCurNodeCount];
		nodes[0].IHeapIndex = 0;
		sortDown(nodes[0]);
		return retNode;
	}

	public int GetCount()
	{
		return nCurNodeCount;
	}

	/// <summary>
	/// Only sifts up, so it restores order only when the node's priority has risen, such as after
	/// its cost went down.
	/// </summary>
	public void UpdateNode(T node)
	{
		sortUp(node);
	}

	public int GetCurNodeCount()
	{
		return nCurNodeCount;
	}

	public bool Contains(T node)
	{
		// True when the slot at the node's stored index holds that node; this depends on
		// IHeapIndex being current.
		return Equals( nodes[node.IHeapIndex], node);
	}

	void sortDown(T node)
	{
		while(true)
		{
			int nLeftNodeIndex = node.IHeapIndex*2 + 1;
			int nRightNodeIndex = node.IHeapIndex*2 + 2;
			int nSwappableNodeIndex = 0;
			if(nLeftNodeIndex < nCurNodeCount)
			{
				nSwappableNodeIndex = nLeftNodeIndex;
				if(nRightNodeIndex < nCurNodeCount)
				{
					// Picks the child with the higher priority, preferring the right child when
					// the left one ranks lower.
					if(nodes[nLeftNodeIndex].CompareTo(nodes[nRightNodeIndex]) < 0)
					{
						nSwappableNodeIndex = nRightNodeIndex;
					}
				}
				
				if(node.CompareTo(nodes[nSwappableNodeIndex] ) < 0)
				{
					swap(node, nodes[nSwappableNodeIndex]);
				}
				else
				{
					break;
				}
			}
			else
			{
				break;
			}
		}
	}

	void sortUp(T node)
	{
		// At the root, C# integer division gives (0 - 1) / 2 = 0, so the node compares with
		// itself, gets 0 and the loop stops.
		int nParentNodeIndex = (node.IHeapIndex - 1) / 2;
		
		while(true)
		{
			T parentNode = nodes[nParentNodeIndex];
			if(node.CompareTo(parentNode) > 0)
			{
				swap (node, parentNode);
			}
			else
			{
				break;
			}
			nParentNodeIndex = (node.IHeapIndex - 1) / 2;
		}
	}

	void swap(T nodeA, T nodeB)
	{
		// Swaps both the array slots and the stored indices, so every item's IHeapIndex still
		// matches its slot.
		nodes[nodeA.IHeapIndex] = nodeB;
		nodes[nodeB.IHeapIndex] = nodeA;
		int nodeIndexA = nodeA.IHeapIndex ;
		nodeA.IHeapIndex = nodeB.IHeapIndex ;
		nodeB.IHeapIndex = nodeIndexA;
	}
}

/*
 * Keeps the registry of every object in the game world, hands out object IDs and offers update
 * passes for skill AI, continuous skills, movement, objects and physics, each walking the live
 * list in ascending ID order. Start must run first, since it builds the lists that every other
 * method indexes. Per-side lists are rebuilt from the live list by makePlayerTypeObjectList and
 * read by the area count, the density analysis and the target search. Target search stores each
 * candidate's distance on the object itself. It then orders the candidates with a comparison
 * method chosen by TargetSortType, several of which chain into one another to break ties.
 */
using System.Collections.Generic;

public class GameWorldObjectManager
{
    /// <summary>
    /// Selects the comparison method GetAutoSuitableTarget sorts candidates with; NEAREST and
    /// TOWER_CRYSTAL share distance ordering, and TOWER_CRYSTAL also limits candidates to the
    /// criterion's side of the line nY = 0.
    /// </summary>
    public enum TargetSortType
    {
        NEAREST_UNITONLY, NEAREST, FURTHERMOST,
        DENSITY_LOW, DENSITY_HIGH, CURHP_LOW, CURHP_HIGH,
        HPRATIO_LOW, HERO_FIRST_DISTANCE_NEAREST, CONT_GROUPTYPE_COST,
        MAGIC_RANGE_COST_HP_NEAREST, SCOUT, TOWER_CRYSTAL,
    }

	public GameWorldObjectManager ()
	{

	}

    private int m_nPlayerNum;
    /// <summary>
    /// Live objects, kept in ascending nObjID order by re-sorting after every add and remove.
    /// </summary>
    private List<GameWorldObject> m_listGameWorldObject;
    /// <summary>
    /// Objects taken out by RemoveObject; GetObjectByID still finds them until RemoveDeadObjects
    /// empties this list.
    /// </summary>
    private List<GameWorldObject> m_listDeadGameWorldObject;
    /// <summary>
    /// One list per player type index, filled only by makePlayerTypeObjectList and trimmed by
    /// RemoveObject; objects added later are missing here until the next rebuild.
    /// </summary>
    private List<GameWorldObject>[] m_PlayerObjects;
    /// <summary>
    /// Next sequence number per player type, used and advanced by GenerateObjID.
    /// </summary>
    private int[] m_GenIDs;
    /// <summary>
    /// Scratch reference shared by GetEntityCountInArea and GetAutoSuitableTarget; each call
    /// overwrites it.
    /// </summary>
    private List<GameWorldObject> listObject;

    /// <summary>
    /// Must be called before any other method; replaces all lists so objects from an earlier
    /// session are dropped, resets every ID counter to 0 and empties GameWorld's m_listFromCont.
    /// </summary>
    public void Start(int nPlayerNum)
    {
        m_nPlayerNum = nPlayerNum;
        m_listGameWorldObject = new List<GameWorldObject>();
        m_listDeadGameWorldObject = new List<GameWorldObject>();

        m_PlayerObjects = new List<GameWorldObject>[m_nPlayerNum];
        m_GenIDs = new int[m_nPlayerNum];

        for (int nIndex = 0; nIndex < m_nPlayerNum; ++nIndex)
        {
            m_PlayerObjects[nIndex] = new List<GameWorldObject>();
            m_GenIDs[nIndex] = 0;
        }

        GameWorld.Get().m_listFromCont.Clear();
    }

    /// <summary>
    /// Packs object type, player type and a per-player sequence into one decimal number: type times
    /// 100000, plus player times 1000, plus the counter. Example: type 2, player 1, counter 5 gives
    /// 200000 + 1000 + 5 = 201005, and the counter becomes 6. The counter is shared by all object
    /// types of one player.
    /// </summary>
    public int GenerateObjID(GameWorldObject.Type eObjectType, SSGPlayerType ePlayerType)
    {
        int nPlayerType = (int)ePlayerType;
        int nID = ((int)eObjectType * 100000) + (nPlayerType * 1000);

        nID += m_GenIDs[nPlayerType]++;

        return nID;
    }

    /// <summary>
    /// Reads back the thousands digit: 201005 % 10000 = 1005, and 1005 / 1000 = 1. Only one decimal
    /// digit is read, which covers player types 0 to 9.
    /// </summary>
    SSGPlayerType GetPlayerTypeByObjectID(int nID)
    {
        return (SSGPlayerType)((nID % 10000) / 1000);
    }

    /// <summary>
    /// Comparison for List.Sort ordering by nObjID ascending; since the object type sits in the
    /// highest digits, all objects of a lower type number come before higher ones.
    /// </summary>
    int SortGameworldObject(GameWorldObject obj1, GameWorldObject obj2)
    {
        int nCmpID1 = obj1.nObjID;
        int nCmpID2 = obj2.nObjID;

        if (nCmpID1 == nCmpID2)
        {
            return 0;
        }
        else
        {
            return nCmpID1 > nCmpID2 ? 1 : -1;
        }
    }

    /// <summary>
    /// Has each Entity set up its passive skill data and resets the analysis values that
    /// AnalysisGameWorldObject and GetAutoSuitableTarget write into; non-Entity objects only get
    /// the reset.
    /// </summary>
    public void InitGameWorldObjcetData()
    {
        for (int nIndex = 0; nIndex < m_listGameWorldObject.Count; ++nIndex)
        {
            Entity GameWorldEntityObject = m_listGameWorldObject[nIndex] as Entity;
            if (GameWorldEntityObject != null)
            {
                GameWorldEntityObject.InitPassiveSkillData();
            }

            // Density is summed with += during analysis, so it must be zeroed before each analysis
            // pass or values keep growing across passes.
            m_listGameWorldObject[nIndex].nAnalysisDentity = 0;
            m_listGameWorldObject[nIndex].nAnalysisDistance = 0;
        }
    }

    /// <summary>
    /// Rebuilds every per-player list from scratch out of the live list, then sorts each by ID.
    /// </summary>
    public void makePlayerTypeObjectList()
    {
        for (int i = 0; i < m_nPlayerNum; ++i)
        {
            m_PlayerObjects[i].Clear();
        }

        for (int i=0; i< m_listGameWorldObject.Count; i++)
        {
            // GetPlayerType must return an index below the player count given to Start, since it
            // indexes the array directly.
            m_PlayerObjects[(int)m_listGameWorldObject[i].GetPlayerType()].Add(m_listGameWorldObject[i]);
        }
        for (int i = 0; i < m_nPlayerNum; ++i)
        {
            m_PlayerObjects[i].Sort(SortGameworldObject);
        }
    }

    /// <summary>
    /// Updates the skill AI component of each object that has one; objects without it are skipped.
    /// </summary>
    public void UpdateGameWorldSkillAI(int nDeltaMilliSec)
    {
        for (int nIndex=0; nIndex< m_listGameWorldObject.Count; nIndex++)
        {
            SkillAIComponent componentObject = m_listGameWorldObject[nIndex].GetComponent(GameWorldObject.COMPONENT.SKILL_AI) as SkillAIComponent;
            if (componentObject == null)
                continue;
            componentObject.UpdateComponent(nDeltaMilliSec);
        }
    }

    /// <summary>
    /// Updates every continuous skill component first, then runs each ExecuteData queued in
    /// GameWorld's m_listFromCont and empties that list, so queued entries run once, after all
    /// components have updated.
    /// </summary>
    public void UpdateGameWorldContSkill(int nDeltaMilliSec)
    {
        for (int nIndex=0; nIndex<m_listGameWorldObject.Count; nIndex++)
        {
            ContinuousSkillComponent componentObject = m_listGameWorldObject[nIndex].GetComponent(GameWorldObject.COMPONENT.SKILL_CONTINUOUSE) as ContinuousSkillComponent;

            if (componentObject == null)
                continue;
            componentObject.UpdateComponent(nDeltaMilliSec);
        }

        List<SkillActive.ExecuteData> retSkillExecute = GameWorld.Get().m_listFromCont;
        // Count is read on each iteration, so entries appended while executing also run in this
        // same pass.
        for (int nIndex=0; nIndex<(int)retSkillExecute.Count; nIndex++)
        {
            retSkillExecute[nIndex].execute();
        }

        GameWorld.Get().m_listFromCont.Clear();
    }

    /// <summary>
    /// Updates the move component of each object that has one, in ID order.
    /// </summary>
    public void UpdateGameWorldObjectMove(int nDeltaMilliSec)
    {
        for (int nIndex = 0; nIndex < m_listGameWorldObject.Count; nIndex++)
        {
            MoveComponent componentObject = m_listGameWorldObject[nIndex].GetComponent(GameWorldObject.COMPONENT.MOVE) as MoveComponent;
            if (componentObject == null)
                continue;
            componentObject.UpdateComponent(nDeltaMilliSec);
        }
    }

    /// <summary>
    /// Calls UpdateGameWorld on every live object in ID order.
    /// </summary>
    public void UpdateGameWorldObject(int nDeltaMilliSec)
    {
        for (int nIndex = 0; nIndex < m_listGameWorldObject.Count; nIndex++)
        {
            m_listGameWorldObject[nIndex].UpdateGameWorld(nDeltaMilliSec);
        }
    }

    /// <summary>
    /// Scratch field reused by both loops of UpdateGameWorldPhysicsObject.
    /// </summary>
    PhysicsComponent phyCriterion;
    /// <summary>
    /// Checks each pair of physics-bearing objects for collision, then updates each physics
    /// component; all collision checks finish before any component update in this call.
    /// </summary>
    public void UpdateGameWorldPhysicsObject(int nDeltaMilliSec)
    {
        for (int nIndex=0; nIndex<m_listGameWorldObject.Count; nIndex++)
        {
            phyCriterion = m_listGameWorldObject[nIndex].GetComponent(GameWorldObject.COMPONENT.PHYSICS) as PhysicsComponent;

            if (phyCriterion == null)
                continue;

            // Starting at nIndex + 1 visits each unordered pair once and never pairs an object
            // with itself; with 4 physics objects that is 6 checks.
            for (int nIndexDest=nIndex+1; nIndexDest< m_listGameWorldObject.Count; nIndexDest++)
            {
                PhysicsComponent phyDest = m_listGameWorldObject[nIndexDest].GetComponent(GameWorldObject.COMPONENT.PHYSICS) as PhysicsComponent;
                if (phyDest == null)
                    continue;

                phyCriterion.CheckCollision(ref phyDest);
            }
        }

        for (int nIndex = 0; nIndex < m_listGameWorldObject.Count; nIndex++)
        {
            phyCriterion = m_listGameWorldObject[nIndex].GetComponent(GameWorldObject.COMPONENT.PHYSICS) as PhysicsComponent;
            if (phyCriterion == null)
                continue;
            phyCriterion.UpdateComponent(nDeltaMilliSec);
        }
    }

    /// <summary>
    /// Empties the dead list; after this, removed objects can no longer be found by GetObjectByID.
    /// </summary>
    public void RemoveDeadObjects()
    {
        if (m_listDeadGameWorldObject.Count>0)
        {
            m_listDeadGameWorldObject.Clear();
        }
    }

    /// <summary>
    /// Returns 0 for null, otherwise the object's own nObjID. The object is not put into any
    /// per-player list until makePlayerTypeObjectList runs.
    /// </summary>
    public int AddObject(GameWorldObject objGameWorldObject)
    {
        if (objGameWorldObject == null)
        {
            return 0;
        }

        m_listGameWorldObject.Add(objGameWorldObject);
        // Re-sorting keeps the live list in ascending ID order so every update pass visits objects
        // in that order.
        m_listGameWorldObject.Sort(SortGameworldObject);

        return objGameWorldObject.nObjID;
    }

    /// <summary>
    /// Unknown IDs are ignored. The object moves to the dead list instead of being dropped, so
    /// lookups by its ID still resolve until RemoveDeadObjects.
    /// </summary>
    public void RemoveObject(int nObjectID)
    {
        GameWorldObject objGameWorldObject = GetObjectByID(nObjectID);
        if (objGameWorldObject != null)
        {
            m_listDeadGameWorldObject.Add(objGameWorldObject);
            m_listGameWorldObject.Remove(objGameWorldObject);
            // The per-player index again comes from GetPlayerType, so the object must still report
            // the side it was listed under.
            m_PlayerObjects[(int)objGameWorldObject.GetPlayerType()].Remove(objGameWorldObject);
            m_listGameWorldObject.Sort(SortGameworldObject);
            m_PlayerObjects[(int)objGameWorldObject.GetPlayerType()].Sort(SortGameworldObject);
        }
    }

    /// <summary>
    /// Searches live objects first, then dead ones, and returns null when neither holds the ID;
    /// with a duplicate ID the first live match wins.
    /// </summary>
    public GameWorldObject GetObjectByID(int nID)
    {
        GameWorldObject retObject = null;
        for (int i = 0; i < m_listGameWorldObject.Count; ++i)
        {
            if (m_listGameWorldObject[i].nObjID == nID)
            {
                retObject = m_listGameWorldObject[i];
                break;
            }
        }

        if (retObject == null)
        {
            for (int i = 0; i < m_listDeadGameWorldObject.Count; ++i)
            {
                if (m_listDeadGameWorldObject[i].nObjID == nID)
                {
                    retObject = m_listDeadGameWorldObject[i];
                    break;
                }
            }
        }

        return retObject;
    }

    /// <summary>
    /// Returns the stored list itself, so callers see later rebuilds and removals, and any change
    /// they make alters this manager's list.
    /// </summary>
    public List<GameWorldObject> GetGamePlayObjectsByPlayerType(SSGPlayerType ePlayerType)
    {
        return m_PlayerObjects[(int)ePlayerType];
    }

    /// <summary>
    /// One shared result list; each GetAllGamePlayObjects call clears and refills it, replacing
    /// what an earlier caller received.
    /// </summary>
    List<GameWorldObject> listRetGetAllGamePlayObjects = new List<GameWorldObject>();
    public List<GameWorldObject> GetAllGamePlayObjects()
    {
        listRetGetAllGamePlayObjects.Clear();
        for (int i = 0; i < m_listGameWorldObject.Count; ++i)
        {
            // Only objects of type GameEntityObject are returned.
            if (m_listGameWorldObject[i].GetGameWorldObjectType() != GameWorldObject.Type.GameEntityObject)
                continue;
            listRetGetAllGamePlayObjects.Add(m_listGameWorldObject[i]);
        }
        return listRetGetAllGamePlayObjects;
    }

    /// <summary>
    /// Counts entities of the chosen side that are in battle state, match at least one bit of
    /// eTargetType and lie within nRadius of the criterion's position; the criterion itself is
    /// never counted.
    /// </summary>
    public int GetEntityCountInArea(Entity ettCriterion, bool bAlly, ENTITY_TYPE eTargetType, int nRadius)
    {
        int nEntityFindNum = 0;
        if (!bAlly)
        {
            // The enemy side comes from GameWorld's GetEnemyUserType for the criterion's player
            // type.
            listObject = GameWorld.Get().GetGamePlayObjectsByPlayerType(GameWorld.Get().GetEnemyUserType(ettCriterion.GetPlayerType()));
        }
        else
        {
            listObject = GameWorld.Get().GetGamePlayObjectsByPlayerType(ettCriterion.GetPlayerType());
        }
        for (int i = 0; i < listObject.Count; ++i)
        {
            Entity entity = listObject[i] as Entity;

            if ((entity == null) || !entity.CheckInBattleState())
                continue;
            // ENTITY_TYPE is tested as bit flags, so a combined mask matches any type it includes.
            if ((entity.eEntityType & eTargetType) == 0)
                continue;
            // These side checks drop any object whose player type disagrees with bAlly, even if
            // the fetched list contains it.
            if (bAlly && ettCriterion.GetPlayerType() != entity.GetPlayerType())
                continue;
            if (!bAlly && ettCriterion.GetPlayerType() == entity.GetPlayerType())
                continue;
            if (ettCriterion == entity)
                continue;

            if (GameWorldUtil.CheckMaxRange(ettCriterion.Position, entity, nRadius) == true)
            {
                nEntityFindNum++;
            }
        }

        return nEntityFindNum;
    }

    /// <summary>
    /// For each pair of objects on the same side, adds the density point GameWorldUtil gives for
    /// their positions with a radius of 6000 to both objects. With three objects and each pair
    /// giving d, every object gains 2d. Values accumulate, so InitGameWorldObjcetData must reset
    /// them before a fresh pass.
    /// </summary>
    public void AnalysisGameWorldObject()
    {
        int nDangerRadiuse = 6000;

        for (int j=0; j < m_PlayerObjects.Length; j++)
        {
            for (int i = 0; i < m_PlayerObjects[j].Count; ++i)
            {
                GameWorldObject objCriterion = m_PlayerObjects[j][i];

                // Starting at i + 1 scores each pair once and never scores an object against
                // itself.
                for (int nIndex = i+1; nIndex < m_PlayerObjects[j].Count; ++nIndex)
                {
                    GameWorldObject objDest = m_PlayerObjects[j][nIndex];

                    int nDensity = GameWorldUtil.Get().GetDensityPoint(objCriterion.Position, objDest.Position, nDangerRadiuse);

                    objCriterion.nAnalysisDentity += nDensity;
                    objDest.nAnalysisDentity += nDensity;
                }
            }
        }
    }

    /// <summary>
    /// Sums current HP of every live Entity on all sides into a long.
    /// </summary>
    public long GetEntityTotalHp()
    {
        long totalHP = 0;
        for (int i = 0; i < m_listGameWorldObject.Count; ++i)
        {
            Entity ettEntity = m_listGameWorldObject[i] as Entity;

            if (ettEntity != null)
            {
                totalHP += ettEntity.nCurHP;
            }
        }

        return totalHP;
    }

    /// <summary>
    /// Reusable candidate buffer, cleared at the start and end of every search.
    /// </summary>
    List<GameWorldObject> listCandidate = new List<GameWorldObject>();
    /// <summary>
    /// Filters the chosen side as GetEntityCountInArea does, keeps entities between the min and max
    /// range, orders them by eType and puts the first GameEntityObject-typed one in result. Returns
    /// false with result null when nothing qualifies. Unlike the area count, the criterion itself
    /// is not excluded when bAlly is true.
    /// </summary>
    public bool GetAutoSuitableTarget(out Entity result, Entity ettCriterion, int nMinRangeRadius, int nMaxRangeRadius, bool bAlly, ENTITY_TYPE eTargetType, TargetSortType eType, object param)
    {
        bool bRet = false;
        result = null;
        listCandidate.Clear();

        if (!bAlly)
        {
            listObject = GameWorld.Get().GetGamePlayObjectsByPlayerType(GameWorld.Get().GetEnemyUserType(ettCriterion.GetPlayerType()));
        }
        else
        {
            listObject = GameWorld.Get().GetGamePlayObjectsByPlayerType(ettCriterion.GetPlayerType());
        }
        for (int i=0; i< listObject.Count; ++i)
        {
            Entity entity = listObject[i] as Entity;
            if ((entity == null) || !entity.CheckInBattleState())
                continue;
            if ((entity.eEntityType & eTargetType) == 0)
                continue;
            if (bAlly && ettCriterion.GetPlayerType() != entity.GetPlayerType())
                continue;
            if (!bAlly && ettCriterion.GetPlayerType() == entity.GetPlayerType())
                continue;
            // Keeps only targets on the criterion's side of nY = 0: a criterion at nY 500 keeps
            // targets above 0, a criterion at 0 or below keeps targets below 0, and targets
            // exactly on 0 are dropped in both cases.
            if (eType == TargetSortType.TOWER_CRYSTAL)
            {
                if(ettCriterion.Position.nY > 0)
                {
                    if (entity.Position.nY <= 0)
                        continue;
                }
                else
                {
                    if (entity.Position.nY >= 0)
                        continue;
                }
            }

            // The distance is stored before the range tests, so every entity passing the filters
            // above gets a fresh value, and the distance sorters read it from the object.
            listObject[i].nAnalysisDistance = GameWorldPosition.Distance(ettCriterion.Position, listObject[i].Position);

            bool bMaxRangeFlag = GameWorldUtil.CheckMaxRange(ettCriterion.Position, entity, nMaxRangeRadius);
            bool bMinRangeFlag = true;

            // A min radius of 0 or less turns the inner bound off.
            if (nMinRangeRadius > 0)
            {
                bMinRangeFlag = GameWorldUtil.CheckMinRange(ettCriterion.Position, entity, nMinRangeRadius);
            }

            if (bMaxRangeFlag == true && bMinRangeFlag == true)
            {
                listCandidate.Add(listObject[i]);
            }
        }

        if (0 < listCandidate.Count)
        {
            // 하나를 찾았으므로 찾음으로 처리
            switch (eType)
            {
                case TargetSortType.NEAREST_UNITONLY:
                    listCandidate.Sort(SortAscendingUnitByDistance);
                    break;
                case TargetSortType.NEAREST:
                case TargetSortType.TOWER_CRYSTAL:
                    listCandidate.Sort(SortAscendingByDistance);
                    break;
                case TargetSortType.FURTHERMOST:
                    listCandidate.Sort(SortDescendingByDistance);
                    break;
                // Density ordering reads nAnalysisDentity, so AnalysisGameWorldObject must have
                // run for the values to match current positions.
                case TargetSortType.DENSITY_LOW:
                    listCandidate.Sort(SortAscendingByDensity);
                    break;
                case TargetSortType.DENSITY_HIGH:
                    listCandidate.Sort(SortDescendingByDensity);
                    break;
                case TargetSortType.CURHP_LOW:
                    listCandidate.Sort(SortAscendingByHP);
                    break;
                case TargetSortType.CURHP_HIGH:
                    listCandidate.Sort(SortDescendingByHP);
                    break;
                case TargetSortType.HPRATIO_LOW:
                    listCandidate.Sort(SortAscendingByHPRatio);
                    break;
                case TargetSortType.HERO_FIRST_DISTANCE_NEAREST:
                    listCandidate.Sort(SortHeroFirstAscendingByDistance);
                    break;
                case TargetSortType.MAGIC_RANGE_COST_HP_NEAREST:
                    listCandidate.Sort(SortMagicRangeNear);
                    break;
                case TargetSortType.SCOUT:
                    listCandidate.Sort(SortScout);
                    break;
                case TargetSortType.CONT_GROUPTYPE_COST:
                    listCandidate.Sort(SortContSkillCostNear);
                    break;
            }
            // Takes the first candidate in sorted order whose object type is GameEntityObject.
            for (int i=0; i<listCandidate.Count; i++)
            {
                if (listCandidate[i].GetGameWorldObjectType() != GameWorldObject.Type.GameEntityObject)
                    continue;

                bRet = true;
                result = listCandidate[i] as Entity;
                break;
            }

        }

        listCandidate.Clear();

        return bRet;
    }

    /// <summary>
    /// Orders by accumulated density, lowest first.
    /// </summary>
    int SortAscendingByDensity(GameWorldObject obj1, GameWorldObject obj2)
    {
        int nDensity1 = obj1.nAnalysisDentity;
        int nDensity2 = obj2.nAnalysisDentity;

        if (nDensity1 == nDensity2)
        {
            return 0;
        }
        else
        {
            return nDensity1 > nDensity2 ? 1 : -1;
        }
    }

    /// <summary>
    /// Reverses the density order, so the highest density comes first.
    /// </summary>
    int SortDescendingByDensity(GameWorldObject obj1, GameWorldObject obj2)
    {
        int nDensity1 = obj1.nAnalysisDentity;
        int nDensity2 = obj2.nAnalysisDentity;

        if (nDensity1 == nDensity2)
        {
            return 0;
        }
        else
        {
            return nDensity1 < nDensity2 ? 1 : -1;
        }
    }

    /// <summary>
    /// Ascending distance where anything that is not an Entity counts as 1000000, placing it after
    /// every entity closer than that.
    /// </summary>
    int SortAscendingUnitByDistance(GameWorldObject obj1, GameWorldObject obj2)
    {
        Entity ettObj1 = obj1 as Entity;
        Entity ettObj2 = obj2 as Entity;

        long nDistance1 = 1000000;
        long nDistance2 = 1000000;

        if (ettObj1 != null)
        {
            nDistance1 = obj1.nAnalysisDistance;
        }

        if (ettObj2 != null)
        {
            nDistance2 = obj2.nAnalysisDistance;
        }

        if (nDistance1 == nDistance2)
        {
            return 0;
        }
        else
        {
            return nDistance1 > nDistance2 ? 1 : -1;
        }
    }

    /// <summary>
    /// Ascending by the nAnalysisDistance stored during the current target search.
    /// </summary>
    int SortAscendingByDistance(GameWorldObject obj1, GameWorldObject obj2)
    {
        int nDistance1 = obj1.nAnalysisDistance;
        int nDistance2 = obj2.nAnalysisDistance;

        if (nDistance1 == nDistance2)
        {
            return 0;
        }
        else
        {
            return nDistance1 > nDistance2 ? 1 : -1;
        }
    }

    /// <summary>
    /// Descending distance, farthest first.
    /// </summary>
    int SortDescendingByDistance(GameWorldObject obj1, GameWorldObject obj2)
    {
        int nDistance1 = obj1.nAnalysisDistance;
        int nDistance2 = obj2.nAnalysisDistance;

        if (nDistance1 == nDistance2)
        {
            return 0;
        }
        else
        {
            return nDistance1 < nDistance2 ? 1 : -1;
        }
    }

    /// <summary>
    /// Ascending current HP; non-Entity objects count as 1000000.
    /// </summary>
    int SortAscendingByHP(GameWorldObject obj1, GameWorldObject obj2)
    {
        Entity entityObj1 = obj1 as Entity;
        Entity entityObj2 = obj2 as Entity;

        long nHp1 = 1000000;
        long nHp2 = 1000000;

        if (entityObj1 != null)
        {
            nHp1 = entityObj1.nCurHP;
        }

        if (entityObj2 != null)
        {
            nHp2 = entityObj2.nCurHP;
        }

        if (nHp1 == nHp2)
        {
            return 0;
        }
        else
        {
            return nHp1 > nHp2 ? 1 : -1;
        }
    }

    /// <summary>
    /// Descending current HP; non-Entity objects count as 1000000.
    /// </summary>
    int SortDescendingByHP(GameWorldObject obj1, GameWorldObject obj2)
    {
        Entity entityObj1 = obj1 as Entity;
        Entity entityObj2 = obj2 as Entity;

        long nHp1 = 1000000;
        long nHp2 = 1000000;

        if (entityObj1 != null)
        {
            nHp1 = entityObj1.nCurHP;
        }

        if (entityObj2 != null)
        {
            nHp2 = entityObj2.nCurHP;
        }

        if (nHp1 == nHp2)
        {
            return 0;
        }
        else
        {
            return nHp1 < nHp2 ? 1 : -1;
        }
    }

    /// <summary>
    /// Computes buffed max HP times 1000 over current HP and puts the larger value first, so the
    /// entity with the smallest share of its maximum left sorts first. Example: max 1000 at 250 HP
    /// gives 4000, at 800 HP gives 1250, so the 250 HP entity comes first.
    /// </summary>
    int SortAscendingByHPRatio(GameWorldObject obj1, GameWorldObject obj2)
    {
        Entity entityObj1 = obj1 as Entity;
        Entity entityObj2 = obj2 as Entity;

        long nHpRatio1 = 1000000;
        long nHpRatio2 = 1000000;

        if (entityObj1 != null)
        {
            nHpRatio1 = entityObj1.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint) * 1000 / entityObj1.nCurHP;
        }

        if (entityObj2 != null)
        {
            nHpRatio2 = entityObj2.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint) * 1000 / entityObj2.nCurHP;
        }

        if (nHpRatio1 == nHpRatio2)
        {
            return 0;
        }
        else
        {
            return nHpRatio1 < nHpRatio2 ? 1 : -1;
        }
    }

    /// <summary>
    /// Heroes get rank 1 and all others 1000000, so heroes come first and equal ranks fall back to
    /// ascending distance. Both arguments must be Entity, since eEntityType is read directly.
    /// </summary>
    int SortHeroFirstAscendingByDistance(GameWorldObject obj1, GameWorldObject obj2)
    {   
        Entity entityObj1 = obj1 as Entity;
        Entity entityObj2 = obj2 as Entity;

        long nClassTypeOfObj1 = 1000000;
        long nClassTypeOfObj2 = 1000000;

        if (entityObj1.eEntityType == ENTITY_TYPE.HERO)
        {
            nClassTypeOfObj1 = 1;
        }

        if (entityObj2.eEntityType == ENTITY_TYPE.HERO)
        {
            nClassTypeOfObj2 = 1;
        }

        if (nClassTypeOfObj1 == nClassTypeOfObj2)
        {
            return SortAscendingByDistance(obj1, obj2);
        }
        else
        {
            return nClassTypeOfObj1 > nClassTypeOfObj2 ? 1 : -1;
        }
    }

    /// <summary>
    /// Chains tie-breakers: magic class first, then range class, then lower cost with zero cost
    /// last, then a tower before a hero when the first argument is the hero, then lower HP, then
    /// nearer distance. Each step runs only while the earlier ones report a tie.
    /// </summary>
    int SortMagicRangeNear(GameWorldObject obj1, GameWorldObject obj2)
    {
        Entity ett1 = obj1 as Entity, ett2 = obj2 as Entity;
        int nSortRet=SortAssistClassType(ett1, ett2, ENTITY_CLASS_TYPE.magic);

        if (nSortRet == 0)
            nSortRet = SortAssistClassType(ett1, ett2, ENTITY_CLASS_TYPE.range);

        if (nSortRet == 0)
            nSortRet=SortAssistAscendingByParameterData(ett1, ett2, EntityParameter.NAME.Cost);

        if (nSortRet == 0 && ett1.eEntityType == ENTITY_TYPE.HERO && ett2.eEntityType == ENTITY_TYPE.STRUCTURE_TOWER)
            nSortRet = 1;

        if (nSortRet == 0)
            nSortRet = SortAscendingByHP(ett1, ett2);

        if (nSortRet == 0)
            nSortRet=SortAscendingByDistance(obj1, obj2);

        return nSortRet;
    }

    /// <summary>
    /// Ranks by priority, higher first: base code g1 gives 100, g2 gives 10, any other UNIT gives 1
    /// and everything else 0; equal priorities fall back to nearest distance.
    /// </summary>
    int SortScout(GameWorldObject obj1, GameWorldObject obj2)
    {
        Entity ett1 = obj1 as Entity, ett2 = obj2 as Entity;

        long g1 = 2016101, g2 = 2011101;
        int nPrio1 = 0, nPrio2 = 0, nRet = 0;

        if (ett1.lEntityBaseCode == g1)
            nPrio1 = 100;
        else if (ett1.lEntityBaseCode == g2)
            nPrio1 = 10;
        else if (ett1.eEntityType == ENTITY_TYPE.UNIT)
            nPrio1 = 1;

        if (ett2.lEntityBaseCode == g1)
            nPrio2 = 100;
        else if (ett2.lEntityBaseCode == g2)
            nPrio2 = 10;
        else if (ett2.eEntityType == ENTITY_TYPE.UNIT)
            nPrio2 = 1;

        if (nPrio1 > nPrio2)
            nRet = -1;
        else if (nPrio2 > nPrio1)
            nRet = 1;

        if (nRet == 0)
            nRet = SortAscendingByDistance(obj1, obj2);

        return nRet;
    }

    /// <summary>
    /// Puts entities without a continuous skill of the shaman group first, then higher buffed cost,
    /// then nearer distance.
    /// </summary>
    int SortContSkillCostNear(GameWorldObject obj1, GameWorldObject obj2)
    {
        Entity ett1 = obj1 as Entity, ett2 = obj2 as Entity;
        int nSortRet = SortAssistContGroupType(ett1, ett2, SkillContinuous.GROUP_TYPE.shaman);

        if (nSortRet == 0)
            nSortRet = SortAssistDescendingByParameterData(ett1, ett2, EntityParameter.NAME.Cost);

        if (nSortRet == 0)
            nSortRet = SortAscendingByDistance(obj1, obj2);

        return nSortRet;
    }

    /// <summary>
    /// Returns -1 when only the first entity has the class, 1 when only the second does and 0
    /// otherwise, so entities of that class sort first.
    /// </summary>
    int SortAssistClassType(Entity ett1, Entity ett2, ENTITY_CLASS_TYPE eClassType)
    {
        int nContSkill1 = 0, nContSkill2 = 0;
        if (ett1.eClassType == eClassType)
            nContSkill1 = 1;

        if (ett2.eClassType == eClassType)
            nContSkill2 = 1;

        if (nContSkill1 == nContSkill2)
            return 0;
        else
            return nContSkill1 > nContSkill2 ? -1 : 1;
    }
    /// <summary>
    /// Scratch fields for SortAssistContGroupType, overwritten on every comparison.
    /// </summary>
    ContinuousSkillComponent m_tempComponent = null;
    SkillContinuous m_tempSkillData = null;
    /// <summary>
    /// Flags an entity with 1 when it has no continuous skill of the group, and the flagged entity
    /// sorts first. Both entities must carry a continuous skill component, since it is used
    /// directly.
    /// </summary>
    int SortAssistContGroupType(Entity ett1, Entity ett2, SkillContinuous.GROUP_TYPE eGroupType)
    {
        int nContSkill1 = 0, nContSkill2 = 0;
        m_tempComponent = ett1.GetComponent(GameWorldObject.COMPONENT.SKILL_CONTINUOUSE) as ContinuousSkillComponent;
        m_tempSkillData = m_tempComponent.GetSkillContinuousByGroupType(eGroupType);
        if (m_tempSkillData == null)
            nContSkill1 = 1;

        m_tempComponent = ett2.GetComponent(GameWorldObject.COMPONENT.SKILL_CONTINUOUSE) as ContinuousSkillComponent;
        m_tempSkillData = m_tempComponent.GetSkillContinuousByGroupType(eGroupType);
        if (m_tempSkillData == null)
            nContSkill2 = 1;

        if (nContSkill1 == nContSkill2)
            return 0;
        else
            return nContSkill1 < nContSkill2 ? 1 : -1;
    }

    /// <summary>
    /// Higher buffed parameter value first.
    /// </summary>
    int SortAssistDescendingByParameterData(Entity ett1, Entity ett2, EntityParameter.NAME eParameterName)
    {
        long n1 = 0, n2 = 0;
        n1 = ett1.GetParameterDataWithBuff(eParameterName);
        n2 = ett2.GetParameterDataWithBuff(eParameterName);
        if (n1 == n2)
            return 0;
        else
            return n1 < n2 ? 1 : -1;
    }

    /// <summary>
    /// Ascending by buffed parameter value, except that a zero always sorts after any non-zero
    /// value. Example: costs 0, 5 and 3 sort to 3, 5, 0.
    /// </summary>
    int SortAssistAscendingByParameterData(Entity ett1, Entity ett2, EntityParameter.NAME eParameterName)
    {
        long n1 = 0, n2 = 0;
        n1 = ett1.GetParameterDataWithBuff(eParameterName);
        n2 = ett2.GetParameterDataWithBuff(eParameterName);
        if (n1 == 0 && n2 != 0)
            return 1;
        else if (n1 != 0 && n2 == 0)
            return -1;

        if (n1 == n2)
            return 0;
        else
            return n1 > n2 ? 1 : -1;
    }

    /// <summary>
    /// Empties only the live list; per-player lists, the dead list and ID counters keep their
    /// contents.
    /// </summary>
    public void InitObjectData()
    {
        m_listGameWorldObject.Clear();
    }
}

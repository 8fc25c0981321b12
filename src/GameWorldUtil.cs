using System;
using UnityEngine;

/// <summary>
/// Fixed-point helpers of the battle. World lengths and times are ints in thousandths (1000 = one
/// Unity unit or one second). Ratios are on a 100000 = 100% scale, values of GetMultiple and
/// GetDivideValue on a 1000 = 1x scale. The instance holds the seeded random sequence that both
/// lockstep peers share.
/// </summary>
public class GameWorldUtil
{
    const int RATIO_BASE = 100000;
    const int VALUE_BASE = 1000;
    // Gap between the units of one group made by GetUnitCreatePosition.
    const int UNIT_SPACING = 1500;

    private static GameWorldUtil m_Instance = null;

    private ulong m_lRandomState;

    public static GameWorldUtil Get()
    {
        if (m_Instance == null)
            m_Instance = new GameWorldUtil();
        return m_Instance;
    }

    #region Random
    public void SetSeed(int nSeed)
    {
        m_lRandomState = (ulong)(uint)nSeed;
    }

    int NextRandom()
    {
        m_lRandomState = m_lRandomState * 6364136223846793005UL + 1442695040888963407UL;
        return (int)(m_lRandomState >> 33);
    }

    /// <summary>
    /// From nMin up to but not including nMax, like UnityEngine.Random.Range for ints.
    /// </summary>
    public int GetRandomRange(int nMin, int nMax)
    {
        if (nMax <= nMin)
            return nMin;
        return nMin + (int)((long)NextRandom() % ((long)nMax - nMin));
    }

    /// <summary>
    /// nChance is on the ratio scale: 30000 succeeds 30% of the time.
    /// </summary>
    public bool GetRandomProbability(int nChance)
    {
        return GetRandomRange(0, RATIO_BASE) < nChance;
    }
    #endregion

    #region Easing
    public float easeOutExpo(float fStart, float fEnd, float fValue)
    {
        return (fEnd - fStart) * (-Mathf.Pow(2, -10 * fValue) + 1) + fStart;
    }

    public float easeInExpo(float fStart, float fEnd, float fValue)
    {
        return (fEnd - fStart) * Mathf.Pow(2, 10 * (fValue - 1)) + fStart;
    }
    #endregion

    #region Number
    public static int GetInt(float fValue)
    {
        return (int)Math.Round((double)fValue * VALUE_BASE);
    }

    public static float GetFloat(int nValue)
    {
        return (float)nValue / VALUE_BASE;
    }

    public static int GetMultipleRatio(int nValue, int nRatio)
    {
        return (int)((long)nValue * nRatio / RATIO_BASE);
    }

    public static int GetMultipleRatio(long lValue, long lRatio)
    {
        return (int)(lValue * lRatio / RATIO_BASE);
    }

    /// <summary>
    /// nValue as a share of nBase on the ratio scale; 0 when nBase is 0.
    /// </summary>
    public static int GetDivideRatio(int nValue, int nBase)
    {
        return GetDivideRatio((long)nValue, (long)nBase);
    }

    public static int GetDivideRatio(long lValue, long lBase)
    {
        if (lBase == 0)
            return 0;
        return (int)(lValue * RATIO_BASE / lBase);
    }

    public static int GetMultiple(int nValue, int nMultiple)
    {
        return (int)((long)nValue * nMultiple / VALUE_BASE);
    }

    public static int GetDivideValue(int nValue, int nBase)
    {
        if (nBase == 0)
            return 0;
        return (int)((long)nValue * VALUE_BASE / nBase);
    }

    /// <summary>
    /// Level bonus of an equipment stat: 20% of the base per level, as RecvEquipInfo counts its
    /// base stat.
    /// </summary>
    public static int GetEquipItemLevelStatus(int nBase, int nLevel)
    {
        return GetMultipleRatio(nBase, nLevel * 20000);
    }

    /// <summary>
    /// "1.2.3" gives 10203.
    /// </summary>
    public static int GetVersion(string strVersion)
    {
        int nVersion = 0;
        if (string.IsNullOrEmpty(strVersion))
            return nVersion;

        string[] strParts = strVersion.Split('.');
        for (int i = 0; i < 3; i++)
        {
            int nPart = 0;
            if (i < strParts.Length)
                int.TryParse(strParts[i], out nPart);
            nVersion = nVersion * 100 + nPart;
        }
        return nVersion;
    }
    #endregion

    #region Distance and collision
    static long GetSqrDistance(GameWorldPosition p1, GameWorldPosition p2)
    {
        long lX = (long)p1.nX - p2.nX;
        long lY = (long)p1.nY - p2.nY;
        return lX * lX + lY * lY;
    }

    public static int GetDistance(Vector2 vec1, Vector2 vec2)
    {
        long lX = (long)GetInt(vec1.x) - GetInt(vec2.x);
        long lY = (long)GetInt(vec1.y) - GetInt(vec2.y);
        return (int)Math.Sqrt((double)(lX * lX + lY * lY));
    }

    static int GetCollisionRadius(GameWorldObject obj)
    {
        Entity ettObj = obj as Entity;
        if (ettObj != null)
            return (int)ettObj.GetParameterDataWithBuff(EntityParameter.NAME.CollisionSize);

        PhysicsComponent physics = obj.GetComponent(GameWorldObject.COMPONENT.PHYSICS) as PhysicsComponent;
        if (physics != null)
            return physics.nRadius;
        return 0;
    }

    public static bool CheckMaxRange(GameWorldPosition pos1, GameWorldPosition pos2, int nRange)
    {
        return GetSqrDistance(pos1, pos2) <= (long)nRange * nRange;
    }

    /// <summary>
    /// True when the edge of obj is within nRange of pos. A null object is never in range.
    /// </summary>
    public static bool CheckMaxRange(GameWorldPosition pos, GameWorldObject obj, int nRange)
    {
        if (obj == null)
            return false;
        long lRange = (long)nRange + GetCollisionRadius(obj);
        return GetSqrDistance(pos, obj.Position) <= lRange * lRange;
    }

    /// <summary>
    /// True when the edge of obj is at least nRange away from pos.
    /// </summary>
    public static bool CheckMinRange(GameWorldPosition pos, GameWorldObject obj, int nRange)
    {
        if (obj == null)
            return false;
        long lRange = (long)nRange + GetCollisionRadius(obj);
        return GetSqrDistance(pos, obj.Position) >= lRange * lRange;
    }

    /// <summary>
    /// Density that two objects add to each other: the closer, the more, nothing beyond nRadius.
    /// </summary>
    public int GetDensityPoint(GameWorldPosition pos1, GameWorldPosition pos2, int nRadius)
    {
        int nDistance = GameWorldPosition.Distance(pos1, pos2);
        if (nDistance >= nRadius)
            return 0;
        return nRadius - nDistance;
    }

    /// <summary>
    /// The rectangle is a strip nWidth wide from posStart to posEnd.
    /// </summary>
    public static bool IsCollisionRectCircle(GameWorldPosition posStart, GameWorldPosition posEnd, int nWidth, GameWorldPosition posCircle, int nRadius)
    {
        double dLineX = (double)posEnd.nX - posStart.nX;
        double dLineY = (double)posEnd.nY - posStart.nY;
        double dX = (double)posCircle.nX - posStart.nX;
        double dY = (double)posCircle.nY - posStart.nY;
        double dSqrLength = dLineX * dLineX + dLineY * dLineY;

        double dT = 0;
        if (dSqrLength > 0)
            dT = Math.Max(0, Math.Min(1, (dX * dLineX + dY * dLineY) / dSqrLength));

        double dNearX = dX - dT * dLineX;
        double dNearY = dY - dT * dLineY;
        double dReach = nWidth / 2.0 + nRadius;
        return dNearX * dNearX + dNearY * dNearY <= dReach * dReach;
    }

    /// <summary>
    /// The sector opens nAngle degrees around posDirection, nRadius long from posCenter.
    /// </summary>
    public static bool IsCollisionSectorCircle(GameWorldPosition posCenter, GameWorldPosition posDirection, int nRadius, int nAngle, GameWorldPosition posCircle, int nCircleRadius)
    {
        long lReach = (long)nRadius + nCircleRadius;
        long lSqrDistance = GetSqrDistance(posCenter, posCircle);
        if (lSqrDistance > lReach * lReach)
            return false;

        double dDistance = Math.Sqrt(lSqrDistance);
        double dDirLength = Math.Sqrt((double)posDirection.nX * posDirection.nX + (double)posDirection.nY * posDirection.nY);
        if (dDistance <= nCircleRadius || dDirLength == 0)
            return true;

        double dX = (double)posCircle.nX - posCenter.nX;
        double dY = (double)posCircle.nY - posCenter.nY;
        double dCos = (dX * posDirection.nX + dY * posDirection.nY) / (dDistance * dDirLength);
        double dAngle = Math.Acos(Math.Max(-1, Math.Min(1, dCos))) * 180.0 / Math.PI;
        double dCircleAngle = Math.Asin(Math.Min(1, nCircleRadius / dDistance)) * 180.0 / Math.PI;
        return dAngle - dCircleAngle <= nAngle / 2.0;
    }
    #endregion

    #region Table
    /// <summary>
    /// The entity type a code belongs to, by the table that holds it. Unknown codes count as units.
    /// </summary>
    public static ENTITY_TYPE GetUnitTypeByCode(long lCode)
    {
        TableManager tableManager = TableManager.Get();
        if (tableManager.m_HeroInfoTable != null && tableManager.m_HeroInfoTable.IsContainKey(lCode))
            return ENTITY_TYPE.HERO;
        if (tableManager.m_MonsterInfoTable != null && tableManager.m_MonsterInfoTable.IsContainKey(lCode))
            return ENTITY_TYPE.MONSTER;
        if (tableManager.m_StructureInfoTable != null && tableManager.m_StructureInfoTable.IsContainKey(lCode))
            return ENTITY_TYPE.STRUCTURE_TOWER;
        return ENTITY_TYPE.UNIT;
    }

    public static string GetStringModelName(long lCode)
    {
        long lModelCode = 0;
        switch (GetUnitTypeByCode(lCode))
        {
            case ENTITY_TYPE.HERO:
                {
                    heroInfo info;
                    if (TableManager.Get().m_HeroInfoTable.GetData(lCode, out info))
                        lModelCode = info.modelCode;
                }
                break;
            case ENTITY_TYPE.MONSTER:
                {
                    monsterInfo info;
                    if (TableManager.Get().m_MonsterInfoTable.GetData(lCode, out info))
                        lModelCode = info.modelCode;
                }
                break;
            case ENTITY_TYPE.UNIT:
                {
                    unitInfo info;
                    if (TableManager.Get().m_UnitInfoTable.GetData(lCode, out info))
                        lModelCode = info.modelCode;
                }
                break;
        }

        modelInfo model;
        if (TableManager.Get().m_ModelInfoTable.GetData(lModelCode, out model))
            return model.modelCodeName;
        return string.Empty;
    }

    public static int GetUnitQuantity(long lCode)
    {
        unitInfo info;
        if (TableManager.Get().m_UnitInfoTable.GetData(lCode, out info))
            return info.quantity;
        return 1;
    }

    /// <summary>
    /// EFFECT_TYPE.MAX when the code has no effect resource or its name is not an EFFECT_TYPE.
    /// </summary>
    public static EFFECT_TYPE GetEffectTypeByID(long lCode)
    {
        effectRscInfo info;
        EFFECT_TYPE eType;
        if (TableManager.Get().m_EffectResourceTable.GetData(lCode, out info) && Enum.TryParse(info.effectCodeName, true, out eType))
            return eType;
        return EFFECT_TYPE.MAX;
    }

    public static long GetEffectSoundCodeByID(long lCode)
    {
        effectRscInfo info;
        if (TableManager.Get().m_EffectResourceTable.GetData(lCode, out info))
            return info.soundCode;
        return 0;
    }

    /// <summary>
    /// The defence table's ratio for a defence type; 100% when the type has no row.
    /// </summary>
    public static int GetDefenceRatioByTypeIndex(int nIndex)
    {
        defInfo info;
        if (TableManager.Get().m_DefInfoTable.GetData(nIndex, out info))
            return info.param;
        return RATIO_BASE;
    }
    #endregion

    #region Deploy
    /// <summary>
    /// Heroes enter at their own side of the field.
    /// </summary>
    public static Vector3 GetHeroGenPos(SSGPlayerType ePlayerType)
    {
        if (ePlayerType == SSGPlayerType.Player1)
            return new Vector3(-20f, 0, 0);
        return new Vector3(20f, 0, 0);
    }

    static int GetFormationColumnCount(int nQuantity)
    {
        int nColumn = 1;
        while (nColumn * nColumn < nQuantity)
            nColumn++;
        return nColumn;
    }

    /// <summary>
    /// Places nQuantity units in a block centred on posCenter: rows across the field, front rows
    /// toward the enemy (+x for Player1, -x otherwise). Null when nQuantity is not positive.
    /// </summary>
    public static GameWorldPosition[] GetUnitCreatePosition(GameWorldPosition posCenter, int nQuantity, SSGPlayerType ePlayerType)
    {
        if (nQuantity <= 0)
            return null;

        int nColumn = GetFormationColumnCount(nQuantity);
        int nRow = (nQuantity + nColumn - 1) / nColumn;
        int nFront = ePlayerType == SSGPlayerType.Player1 ? 1 : -1;

        GameWorldPosition[] arrPosition = new GameWorldPosition[nQuantity];
        for (int i = 0; i < nQuantity; i++)
        {
            int nRowIndex = i / nColumn;
            int nColumnIndex = i % nColumn;
            int nColumnInRow = nRowIndex == nRow - 1 ? nQuantity - nRowIndex * nColumn : nColumn;
            int nOffsetX = nFront * (nRow - 1 - 2 * nRowIndex) * UNIT_SPACING / 2;
            int nOffsetY = (2 * nColumnIndex - (nColumnInRow - 1)) * UNIT_SPACING / 2;
            arrPosition[i] = new GameWorldPosition(posCenter.nX + nOffsetX, posCenter.nY + nOffsetY);
        }
        return arrPosition;
    }

    /// <summary>
    /// Pulls the drop point back so that the whole group of nQuantity units stays on its own half.
    /// </summary>
    public static void GetPVEDepolyPostion(ref Vector3 pos, int nQuantity, SSGPlayerType ePlayerType)
    {
        int nRow = nQuantity > 0 ? (nQuantity + GetFormationColumnCount(nQuantity) - 1) / GetFormationColumnCount(nQuantity) : 1;
        float fHalfDepth = GetFloat((nRow - 1) * UNIT_SPACING / 2);

        if (ePlayerType == SSGPlayerType.Player1)
            pos.x = Mathf.Min(pos.x, -fHalfDepth);
        else
            pos.x = Mathf.Max(pos.x, fHalfDepth);
    }

    /// <summary>
    /// Casts from the pointer onto the walkable map; true when it hits the player's own half.
    /// </summary>
    public static bool IsRayCheckDepoly(out Vector3 pos, SSGPlayerType ePlayerType)
    {
        if (!InGameInputManager.IsRayCheckMap(out pos, Input.mousePosition))
            return false;

        if (ePlayerType == SSGPlayerType.Player1)
            return pos.x <= 0;
        return pos.x >= 0;
    }
    #endregion
}

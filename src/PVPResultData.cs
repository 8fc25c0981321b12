/*
 * Gathers per-entity statistics during a PVP battle for the result screen and records which entity
 * made the match-ending kill. AddDmg, AddHeal and AddSummon take combat events and resolve each
 * entity to a slot by finding its code in the two players' deck lists. They then add to arrays
 * whose first part belongs to the local player and second part to the enemy. The Get methods read
 * those arrays back as totals, maxima and MVP picks. The slot count is a static field set by the
 * latest constructor call, so every instance shares it and Reset reuses it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PVPResultData
{
    //유닛+영웅+리소스
    public int[] uDmg;
    /// <summary>
    /// Hero arrays have 6 entries: local heroes at 0 to 2, enemy heroes at 3 to 5. Unit arrays have
    /// unitSlot*2 entries, local units first. Tower arrays have 2 entries, local at 0 and enemy at
    /// 1.
    /// </summary>
    public int[] tDmg;
    public int[] hDmg;
    public int[] uDmged;
    public int[] tDmged;
    public int[] hDmged;
    public int[] uHealed;
    public int[] hHealed;
    /// <summary>
    /// One row per entity that can kill, in the order local heroes, local units, enemy heroes,
    /// enemy units. With 5 slots that is rows 0-2, 3-7, 8-10, 11-15. Column 0 counts unit kills, 1
    /// hero kills, 2 tower kills.
    /// </summary>
    public int[,] killInfo;
    /// <summary>
    /// The killInfo row of the entity whose kill ended the match; -1 until then. A finishing kill
    /// by a tower also leaves -1, since towers have no row.
    /// </summary>
    public int fin = -1;
    public int[] uSummoned;
    /// <summary>
    /// Game time of each tower's destruction: 0 and 1 for the local player's core objects 0 and 1,
    /// 2 and 3 for the enemy's.
    /// </summary>
    public int[] tKilledTime;
    public bool isSD = false;
    /// <summary>
    /// Destroyed towers per side, index 0 local and 1 enemy; hCnt counts killed heroes the same
    /// way.
    /// </summary>
    public int[] tCnt;
    public int[] hCnt;
    /// <summary>
    /// Marks dead heroes, with the same 6-entry layout as hDmg.
    /// </summary>
    public bool[] hdied;
    /// <summary>
    /// Written only by SetTInfo.
    /// </summary>
    public int[,] tInfo;
    public bool win = false;
    /// <summary>
    /// Every index range and array size in this class is derived from this value.
    /// </summary>
    private static int unitSlot;

    public PVPResultData()
    {
        // Single test mode fixes 5 slots; otherwise the count comes from the common deck setting.
        // Either way GameWorld.Get() must return a world here.
        if (GameWorld.Get()._singleTestMode == true)
        {
            unitSlot = 5;
        }
        else
        {
            // 유닛 슬롯 갯수 먼저 정해줘야한다.
            unitSlot = CommonDefine.CommonInfo.GetDeckUnitSlotCount();
        }
        
        // With 5 slots the unit arrays get 10 entries and killInfo 16 rows.
        uDmg = new int[unitSlot * 2];
        tDmg = new int[2];
        hDmg = new int[6];
        uDmged = new int[unitSlot * 2];
        tDmged = new int[2];
        hDmged = new int[6];
        uHealed = new int[unitSlot * 2];
        hHealed = new int[6];
        killInfo = new int[6 + unitSlot * 2, 3];
        uSummoned = new int[unitSlot * 2];
        tKilledTime = new int[4];
        fin = -1;
        isSD = false;
        tCnt = new int[2];
        hCnt = new int[2];
        tInfo = new int[4, 2];
        hdied = new bool[6];
    }

    /// <summary>
    /// Sums all three kill columns over one side's killInfo rows: 0 to 2+unitSlot for the local
    /// player, 3+unitSlot to 5+2*unitSlot for the enemy. With 5 slots that is rows 0-7 or 8-15.
    /// </summary>
    public int GetTotalKilled(bool isMe)
    {
        int returnValue = 0;

        int st;
        int en;
        if (isMe)
        {
            st = 0;
            en = 3 + unitSlot;
        }
        else
        {
            st = 3 + unitSlot;
            en = 6 + unitSlot * 2;
        }

        for (int i = st; i < en; i++)
        {
            returnValue += (killInfo[i, 0] + killInfo[i, 1] + killInfo[i, 2]);
        }

        return returnValue;
    }

    /// <summary>
    /// Copies only the first 4x2 block of data; a smaller array throws IndexOutOfRangeException.
    /// </summary>
    public void SetTInfo(int[,] data)
    {
        Debug.Log("SetTInfo");
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                tInfo[i, j] = data[i, j];
            }
        }
    }

    /// <summary>
    /// Allocates fresh zeroed arrays from the current static unitSlot without recomputing it, and
    /// clears fin and isSD.
    /// </summary>
    public void Reset()
    {
        uDmg = new int[unitSlot * 2];
        tDmg = new int[2];
        hDmg = new int[6];
        uDmged = new int[unitSlot * 2];
        tDmged = new int[2];
        hDmged = new int[6];
        uHealed = new int[unitSlot * 2];
        hHealed = new int[6];
        killInfo = new int[6 + unitSlot * 2, 3];
        uSummoned = new int[unitSlot * 2];
        tKilledTime = new int[4];
        fin = -1;
        isSD = false;
        tCnt = new int[2];
        hCnt = new int[2];
        tInfo = new int[4, 2];
        hdied = new bool[6];
    }

    //최대 데미지
    public int GetMVP(out bool isHero)
    {
        // Scans all six heroes, then all units of both sides, using strict greater-than. A tie
        // keeps the earlier entry, and a unit must beat the best hero outright. The result indexes
        // hDmg or uDmg directly, so heroes 3-5 and units from unitSlot up are enemy entries. If
        // all damage is 0, hero 0 is returned with isHero true.
        int returnval = -1;
        int max = -1;
        isHero = false;

        for (int i = 0; i < hDmg.Length; i++)
        {
            if (hDmg[i] > max)
            {
                max = hDmg[i];
                returnval = i;
                isHero = true;
            }
        }
        for (int i = 0; i < uDmg.Length; i++)
        {
            if (uDmg[i] > max)
            {
                max = uDmg[i];
                returnval = i;
                isHero = false;
            }
        }
        return returnval;
    }

    /// <summary>
    /// Increments the slot of the first unit in the summoner's deck list with this code, offset by
    /// unitSlot for the enemy. A code not in the list is ignored, and duplicate codes all count
    /// toward the first match.
    /// </summary>
    public void AddSummon(long uCode, SSGPlayerType pType)
    {
        // Both decks are fetched up front, since pType decides which one is searched.
        SSGPlayerType myPType = GameWorld.Get().eUserPlayerType;
        InGameDeckData d = GameWorld.Get().GetGameManager().GetInGamePlayerManager(myPType).GetDeckData();
        InGameDeckData ed = GameWorld.Get().GetGameManager().GetInGamePlayerManager(GameWorld.Get().GetEnemyUserType()).GetDeckData();

        if (pType == myPType)
        {
            List<UnitCardData> l = d.m_listUnit;
            for (int i = 0; i < l.Count; i++)
            {
                if (l[i].m_lCode == uCode)
                {
                    uSummoned[i]++;
                    return;
                }
            }
        }
        else
        {
            List<UnitCardData> l = ed.m_listUnit;
            for (int i = 0; i < l.Count; i++)
            {
                if (l[i].m_lCode == uCode)
                {
                    uSummoned[i+unitSlot]++;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Credits prDamage to the source's and the target's slots. On a kill it also updates the
    /// end-of-match counters, shows a battle notice and adds to killInfo. killIndex is the source's
    /// killInfo row and index is the target's column (0 unit, 1 hero, 2 tower). Either stays -1
    /// when its lookup finds nothing.
    /// </summary>
    public void AddDmg(int prDamage, int sourceID, int targetID, bool killed)
    {
        Entity source = ((Entity)GameWorld.Get().GetGameWorldObjectByID(sourceID));
        Entity target = ((Entity)GameWorld.Get().GetGameWorldObjectByID(targetID));

        int killIndex = -1;
        int index = -1;

        // An event whose source or target is gone cannot be attributed, so it is skipped.
        if (source == null || target == null)
        {
            Debug.Log("Maybe Never Occured");
            return;
        }

        // Slot numbers are positions in these deck lists, which must hold at most unitSlot units
        // and 3 heroes for indexes to stay inside each side's block.
        SSGPlayerType myPType = GameWorld.Get().eUserPlayerType;
        InGameDeckData d = GameWorld.Get().GetGameManager().GetInGamePlayerManager(myPType).GetDeckData();
        InGameDeckData ed = GameWorld.Get().GetGameManager().GetInGamePlayerManager(GameWorld.Get().GetEnemyUserType()).GetDeckData();

        // 내가 주도
        if (myPType == source.GetPlayerType())
        {
            if (source.eEntityType == ENTITY_TYPE.UNIT)
            {
                List<UnitCardData> l = d.m_listUnit;
                for (int i = 0; i < l.Count; i++)
                {
                    if (l[i].m_lCode == source.lEntityCode)
                    {
                        uDmg[i] += prDamage;
                        // Local unit i owns killInfo row i+3, after the three local hero rows.
                        killIndex = i+3;
                        break;
                    }
                }
            }
            else if (source.eEntityType == ENTITY_TYPE.HERO)
            {
                List<UnitCardData> l = d.m_listHero;
                for (int i = 0; i < l.Count; i++)
                {
                    if (l[i].m_lCode == source.lEntityCode)
                    {
                        hDmg[i] += prDamage;
                        // Local hero i owns killInfo row i.
                        killIndex = i;
                        break;
                    }
                }
            }
            else if (source.eEntityType == ENTITY_TYPE.STRUCTURE_TOWER)
            {
                // Tower damage is summed per side. A tower source leaves killIndex at -1, so its
                // kills never reach killInfo, and a finishing tower kill sets fin to -1.
                tDmg[0] += prDamage;
            }
            // 상대를 타겟
            if (myPType != target.GetPlayerType())
            {
                if (target.eEntityType == ENTITY_TYPE.UNIT)
                {
                    List<UnitCardData> l = ed.m_listUnit;
                    for (int i = 0; i < l.Count; i++)
                    {
                        if (l[i].m_lCode == target.lEntityCode)
                        {
                            // Enemy unit slots begin at unitSlot.
                            uDmged[i+unitSlot] += prDamage;
                            index = 0;
                            break;
                        }
                    }
                }
                else if (target.eEntityType == ENTITY_TYPE.HERO)
                {
                    List<UnitCardData> l = ed.m_listHero;
                    for (int i = 0; i < l.Count; i++)
                    {
                        if (l[i].m_lCode == target.lEntityCode)
                        {
                            // Enemy hero slots begin at 3.
                            hDmged[i+3] += prDamage;
                            index = 1;
                            if (killed)
                            {
                                // The third enemy hero killed ends the match, with fin set to the
                                // killer's row.
                                hCnt[1]++;
                                if (hCnt[1] == 3)
                                {
                                    fin = killIndex;
                                }
                                hdied[i+3] = true;
                                // The notice receives false for an enemy loss, the killer's row
                                // and the hero slot. The loop breaks right after, so the captured
                                // i does not change.
                                UI.GetPanel<UIInGame_BattleNotice>((UIInGame_BattleNotice panel) =>
                                {
                                    if (panel != null)
                                    {
                                        panel.SetData(false, killIndex, i);
                                    }
                                });
                            }
                            break;
                        }
                    }
                }
                else if (target.eEntityType == ENTITY_TYPE.STRUCTURE_TOWER)
                {
                    tDmged[1] += prDamage;
                    index = 2;
                    if (killed)
                    {
                        int time = GameWorld.Get().GetGamePlayProcessTime();
                        Debug.Log("Tower killed " + time);
                        Debug.Log(targetID);
                        Debug.Log(GameWorld.Get().GetCoreObject(GameWorld.Get().GetEnemyUserType(), 0).nObjID);
                        Debug.Log(GameWorld.Get().GetCoreObject(GameWorld.Get().GetEnemyUserType(), 1).nObjID);
                        // The enemy's core object 0 records its time at index 2; any other enemy
                        // tower records at index 3.
                        if (targetID == GameWorld.Get().GetCoreObject(GameWorld.Get().GetEnemyUserType(), 0).nObjID)
                        {
                            Debug.Log("Tower killed " + targetID + " " + GameWorld.Get().GetCoreObject(GameWorld.Get().GetEnemyUserType(), 0).nObjID);
                            tKilledTime[2] = time;
                        }
                        else
                        {
                            Debug.Log("Tower killed " + targetID + " " + GameWorld.Get().GetCoreObject(GameWorld.Get().GetEnemyUserType(), 1).nObjID);
                            tKilledTime[3] = time;
                        }
                        tCnt[1]++;
                        Debug.Log("tcnt " + tCnt[1]);
                        // Two destroyed enemy towers end the match, or any single one once
                        // SuddenDeath has been called.
                        if (isSD || tCnt[1] == 2)
                        {
                            fin = killIndex;
                        }

                        UI.GetPanel<UIInGame_BattleNotice>((UIInGame_BattleNotice panel) =>
                        {
                            if (panel != null)
                            {
                                panel.SetData(false, killIndex, 9);
                            }
                        });
                    }
                }
            }
            // 나도 타겟
            else
            {
                // Damage by the local player to its own entities; tower targets are not counted on
                // this path.
                if (target.eEntityType == ENTITY_TYPE.UNIT)
                {
                    List<UnitCardData> l = d.m_listUnit;
                    for (int i = 0; i < l.Count; i++)
                    {
                        if (l[i].m_lCode == target.lEntityCode)
                        {
                            uDmged[i] += prDamage;
                            index = 0;
                            break;
                        }
                    }
                }
                else if (target.eEntityType == ENTITY_TYPE.HERO)
                {
                    List<UnitCardData> l = d.m_listHero;
                    for (int i = 0; i < l.Count; i++)
                    {
                        if (l[i].m_lCode == target.lEntityCode)
                        {
                            hDmged[i] += prDamage;
                            index = 1;
                            if (killed)
                            {
                                // A local hero killed by a local source still counts toward the
                                // local three-hero limit; the notice gets 9 as the killer
                                // argument.
                                hCnt[0]++;
                                if (hCnt[0] == 3)
                                {
                                    fin = killIndex;
                                }
                                hdied[i] = true;
                                UI.GetPanel<UIInGame_BattleNotice>((UIInGame_BattleNotice panel) =>
                                {
                                    if (panel != null)
                                    {
                                        panel.SetData(true, 9, i);
                                    }
                                });
                            }
                            break;
                        }
                    }
                }
            }
        }
        // 상대 주도
        else
        {
            // Enemy sources use rows after the local block, so killIndex here is at least
            // 3+unitSlot.
            if (source.eEntityType == ENTITY_TYPE.UNIT)
            {
                List<UnitCardData> l = ed.m_listUnit;
                for (int i = 0; i < l.Count; i++)
                {
                    if (l[i].m_lCode == source.lEntityCode)
                    {
                        uDmg[i+unitSlot] += prDamage;
                        // Enemy unit i owns row 6+unitSlot+i: row 11 for i = 0 with 5 slots.
                        killIndex = i+6+unitSlot;
                        break;
                    }
                }
            }
            else if (source.eEntityType == ENTITY_TYPE.HERO)
            {
                List<UnitCardData> l = ed.m_listHero;
                for (int i = 0; i < l.Count; i++)
                {
                    if (l[i].m_lCode == source.lEntityCode)
                    {
                        hDmg[i+3] += prDamage;
                        // Enemy hero i owns row 3+unitSlot+i: rows 8-10 with 5 slots.
                        killIndex = i + 3 + unitSlot;
                        break;
                    }
                }
            }
            else if (source.eEntityType == ENTITY_TYPE.STRUCTURE_TOWER)
            {
                tDmg[1] += prDamage;
            }
            // 나를 타겟
            if (myPType == target.GetPlayerType())
            {
                if (target.eEntityType == ENTITY_TYPE.UNIT)
                {
                    List<UnitCardData> l = d.m_listUnit;
                    for (int i = 0; i < l.Count; i++)
                    {
                        if (l[i].m_lCode == target.lEntityCode)
                        {
                            uDmged[i] += prDamage;
                            index = 0;
                            break;
                        }
                    }
                }
                else if (target.eEntityType == ENTITY_TYPE.HERO)
                {
                    List<UnitCardData> l = d.m_listHero;
                    for (int i = 0; i < l.Count; i++)
                    {
                        if (l[i].m_lCode == target.lEntityCode)
                        {
                            hDmged[i] += prDamage;
                            index = 1;
                            if (killed)
                            {
                                hCnt[0]++;
                                if (hCnt[0] == 3)
                                {
                                    fin = killIndex;
                                }
                                hdied[i] = true;
                                UI.GetPanel<UIInGame_BattleNotice>((UIInGame_BattleNotice panel) =>
                                {
                                    if (panel != null)
                                    {
                                        // killIndex-3-unitSlot converts the enemy row to a
                                        // position inside the enemy block, heroes 0-2 and units
                                        // from 3. With 5 slots, row 11 becomes 3.
                                        panel.SetData(true, killIndex - 3 - unitSlot, i);
                                    }
                                });
                            }
                            break;
                        }
                    }
                }
                else if (target.eEntityType == ENTITY_TYPE.STRUCTURE_TOWER)
                {
                    tDmged[0] += prDamage;
                    index = 2;
                    if (killed)
                    {
                        int time = GameWorld.Get().GetGamePlayProcessTime();
                        Debug.Log("Tower killed " + time);
                        Debug.Log(targetID);
                        Debug.Log(GameWorld.Get().GetCoreObject(myPType, 0).nObjID);
                        Debug.Log(GameWorld.Get().GetCoreObject(myPType, 1).nObjID);
                        // The local player's core object 0 records its time at index 0; any other
                        // local tower records at index 1.
                        if (targetID == GameWorld.Get().GetCoreObject(myPType, 0).nObjID)
                        {
                            Debug.Log("Tower killed " + targetID + " " + GameWorld.Get().GetCoreObject(myPType, 0).nObjID);
                            tKilledTime[0] = time;
                        }
                        else
                        {
                            Debug.Log("Tower killed " + targetID + " " + GameWorld.Get().GetCoreObject(myPType, 1).nObjID);
                            tKilledTime[1] = time;
                        }
                        tCnt[0]++;
                        // Same end rule as for enemy towers: two towers, or one after SuddenDeath.
                        if (isSD || tCnt[0] == 2)
                        {
                            fin = killIndex;
                        }

                        UI.GetPanel<UIInGame_BattleNotice>((UIInGame_BattleNotice panel) =>
                        {
                            if (panel != null)
                            {
                                panel.SetData(true, killIndex - 3 - unitSlot, 9);
                            }
                        });
                    }
                }
            }
            // 나를 타겟 아님
            else
            {
                // Enemy damage to its own entities; tower targets are not counted on this path.
                if (target.eEntityType == ENTITY_TYPE.UNIT)
                {
                    List<UnitCardData> l = ed.m_listUnit;
                    for (int i = 0; i < l.Count; i++)
                    {
                        if (l[i].m_lCode == target.lEntityCode)
                        {
                            uDmged[i+unitSlot] += prDamage;
                            index = 0;
                            break;
                        }
                    }
                }
                else if (target.eEntityType == ENTITY_TYPE.HERO)
                {
                    List<UnitCardData> l = ed.m_listHero;
                    for (int i = 0; i < l.Count; i++)
                    {
                        if (l[i].m_lCode == target.lEntityCode)
                        {
                            hDmged[i+3] += prDamage;
                            index = 1;
                            if (killed)
                            {
                                hCnt[1]++;
                                if (hCnt[1] == 3)
                                {
                                    fin = killIndex;
                                }
                                hdied[i+3] = true;
                                UI.GetPanel<UIInGame_BattleNotice>((UIInGame_BattleNotice panel) =>
                                {
                                    if (panel != null)
                                    {
                                        // The notice gets 9 as the killer argument when the enemy
                                        // kills its own hero.
                                        panel.SetData(false, 9, i);
                                    }
                                });
                            }
                            break;
                        }
                    }
                }
            }
        }
        if (killed)
        {
            // If either lookup failed, including every tower source, the kill is only logged and
            // killInfo is unchanged.
            if (killIndex < 0 || index < 0)
            {
                Debug.Log("Something Wrong in Kill Info");
            }else
            {
                killInfo[killIndex, index]++;
            }
        }
    }

    /// <summary>
    /// Healing by a unit is subtracted from that unit's uDmg, so uDmg holds damage minus healing;
    /// hero healers leave the source arrays alone. The target is searched in the healer's own deck
    /// lists. The amount goes to that side's uHealed or hHealed. Tower targets and failed lookups
    /// add nothing.
    /// </summary>
    public void AddHeal(int prDamage, int sourceID, int targetID)
    {
        Entity source = ((Entity)GameWorld.Get().GetGameWorldObjectByID(sourceID));
        Entity target = ((Entity)GameWorld.Get().GetGameWorldObjectByID(targetID));

        if (source == null || target == null)
        {
            Debug.Log("Maybe Never Occured");
            return;
        }

        SSGPlayerType myPType = GameWorld.Get().eUserPlayerType;
        InGameDeckData d = GameWorld.Get().GetGameManager().GetInGamePlayerManager(myPType).GetDeckData();
        InGameDeckData ed = GameWorld.Get().GetGameManager().GetInGamePlayerManager(GameWorld.Get().GetEnemyUserType()).GetDeckData();

        if (myPType == source.GetPlayerType())
        {
            if (source.eEntityType == ENTITY_TYPE.UNIT)
            {
                List<UnitCardData> l = d.m_listUnit;
                for (int i = 0; i < l.Count; i++)
                {
                    if (l[i].m_lCode == source.lEntityCode)
                    {
                        uDmg[i] -= prDamage;
                        break;
                    }
                }
            }

            if (target.eEntityType == ENTITY_TYPE.UNIT)
            {
                List<UnitCardData> l = d.m_listUnit;
                for (int i = 0; i < l.Count; i++)
                {
                    if (l[i].m_lCode == target.lEntityCode)
                    {
                        uHealed[i] += prDamage;
                        break;
                    }
                }
            }
            else if (target.eEntityType == ENTITY_TYPE.HERO)
            {
                List<UnitCardData> l = d.m_listHero;
                for (int i = 0; i < l.Count; i++)
                {
                    if (l[i].m_lCode == target.lEntityCode)
                    {
                        hHealed[i] += prDamage;
                        break;
                    }
                }
            }
        }
        else
        {
            if (source.eEntityType == ENTITY_TYPE.UNIT)
            {
                List<UnitCardData> l = ed.m_listUnit;
                for (int i = 0; i < l.Count; i++)
                {
                    if (l[i].m_lCode == source.lEntityCode)
                    {
                        uDmg[i+unitSlot] -= prDamage;
                        break;
                    }
                }
            }

            if (target.eEntityType == ENTITY_TYPE.UNIT)
            {
                List<UnitCardData> l = ed.m_listUnit;
                for (int i = 0; i < l.Count; i++)
                {
                    if (l[i].m_lCode == target.lEntityCode)
                    {
                        uHealed[i+unitSlot] += prDamage;
                        break;
                    }
                }
            }
            else if (target.eEntityType == ENTITY_TYPE.HERO)
            {
                List<UnitCardData> l = ed.m_listHero;
                for (int i = 0; i < l.Count; i++)
                {
                    if (l[i].m_lCode == target.lEntityCode)
                    {
                        hHealed[i+3] += prDamage;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sums one side's three heroes, its units and its tower. A unit whose healing outweighed its
    /// damage has a negative uDmg and adds 0: uDmg -20 adds nothing, uDmg 50 adds 50. Hero and
    /// tower values are not clamped.
    /// </summary>
    public int GetTotalDmg(bool isMe = true)
    {
        int returnValue = 0;
        if (isMe)
        {
            for (int i = 0; i < 3; i++)
            {
                returnValue += hDmg[i];
            }
            for (int i = 0; i < unitSlot; i++)
            {
                returnValue += uDmg[i] >= 0 ? uDmg[i] : 0;
            }
            returnValue += tDmg[0];
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                returnValue += hDmg[i+3];
            }
            for (int i = 0; i < unitSlot; i++)
            {
                returnValue += uDmg[i + unitSlot] >= 0 ? uDmg[i + unitSlot] : 0;
            }
            returnValue += tDmg[1];
        }
        return returnValue;
    }

    /// <summary>
    /// Sums damage taken by one side's heroes, units and tower, with no clamping.
    /// </summary>
    public int GetTotalDmged(bool isMe)
    {
        int returnValue = 0;
        if (isMe)
        {
            for (int i = 0; i < 3; i++)
            {
                returnValue += hDmged[i];
            }
            for (int i = 0; i < unitSlot; i++)
            {
                returnValue += uDmged[i];
            }
            returnValue += tDmged[0];
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                returnValue += hDmged[i + 3];
            }
            for (int i = 0; i < unitSlot; i++)
            {
                returnValue += uDmged[i + unitSlot];
            }
            returnValue += tDmged[1];
        }
        return returnValue;
    }

    /// <summary>
    /// Sums healing received by one side's heroes and units; towers are not tracked.
    /// </summary>
    public int GetTotalHealed(bool isMe)
    {
        int returnValue = 0;
        if (isMe)
        {
            for (int i = 0; i < 3; i++)
            {
                returnValue += hHealed[i];
            }
            for (int i = 0; i < unitSlot; i++)
            {
                returnValue += uHealed[i];
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                returnValue += hHealed[i+3];
            }
            for (int i = 0; i < unitSlot; i++)
            {
                returnValue += uHealed[i + unitSlot];
            }
        }
        return returnValue;
    }
    /// <summary>
    /// 가장 많은 데미지 값을 반환하고, 그 카드 slot 번호는 mi로 전달
    /// isMe == true : 내 카드, isMe == false : 상대 카드
    /// </summary>
    public int GetMaxDmg(bool isMe, out int mi, out bool isHero)
    {
        // Checks heroes before units with strict greater-than, so a unit wins only by exceeding
        // the best hero. Unlike GetMVP, mi is the slot inside the side: 0-2 for heroes, 0 to
        // unitSlot-1 for units. Returns -1 with mi -1 only when no value is above -1.
        int max = -1;
        mi = -1;
        isHero = false;
        if (isMe)
        {
            for (int i = 0; i < 3; i++)
            {
                if (hDmg[i] > max)
                {
                    max = hDmg[i];
                    mi = i;
                    isHero = true;
                }
            }
            for (int i = 0; i < unitSlot; i++)
            {
                if (uDmg[i] > max)
                {
                    max = uDmg[i];
                    mi = i;
                    isHero = false;
                }
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                if (hDmg[i+3] > max)
                {
                    max = hDmg[i+3];
                    mi = i;
                    isHero = true;
                }
            }
            for (int i = 0; i < unitSlot; i++)
            {
                if (uDmg[i + unitSlot] > max)
                {
                    max = uDmg[i + unitSlot];
                    mi = i;
                    isHero = false;
                }
            }
        }

        return max;
    }

    /// <summary>
    /// 가장 많이 처치한 수를 반환하고, 그 카드 slot 번호는 ki로 전달
    /// isMe == true : 내 카드, isMe == false : 상대 카드
    /// </summary>
    public int GetMostKilled(bool isMe, out int ki)
    {
        // Compares only column 0, unit kills. ki is the row inside the side's block, heroes 0-2
        // and units from 3; the enemy block starts at row 3+unitSlot.
        ki = -1;
        int max = -1;
        if (isMe)
        {
            for (int i = 0; i < 3 + unitSlot; i++)
            {
                if (killInfo[i, 0] > max)
                {
                    max = killInfo[i, 0];
                    ki = i;
                }
            }
        }
        else
        {
            for (int i = 0; i < 3 + unitSlot; i++)
            {
                if (killInfo[i+3 + unitSlot, 0] > max)
                {
                    max = killInfo[i+3 + unitSlot, 0];
                    ki = i;
                }
            }
        }

        return max;
    }

    /// <summary>
    /// 가장 많이 소환한 수를 반환하고, 그 카드 slot 번호는 si로 전달
    /// isMe == true : 내 카드, isMe == false : 상대 카드
    /// </summary>
    public int GetMostSummoned(bool isMe, out int si)
    {
        // Ties keep the lower slot; if no unit was summoned the result is 0 with si 0.
        si = -1;
        int max = -1;
        if (isMe)
        {
            for (int i = 0; i < unitSlot; i++)
            {
                if (uSummoned[i] > max)
                {
                    max = uSummoned[i];
                    si = i;
                }
            }
        }
        else
        {
            for (int i = 0; i < unitSlot; i++)
            {
                if (uSummoned[i + unitSlot] > max)
                {
                    max = uSummoned[i + unitSlot];
                    si = i;
                }
            }
        }

        return max;
    }

    /// <summary>
    /// After this call, AddDmg ends the match on the next tower destroyed on either side.
    /// </summary>
    public void SuddenDeath()
    {
        isSD = true;
    }
}

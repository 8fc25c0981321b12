/*
 * Holds the player's owned units and the units under upgrade as two lists of per-unit records. The
 * owned list is filled from code lists, by replacing or merging. It is browsed by index or code,
 * with wrap-around previous/next. Entries are flagged as new or as in the active deck, and the
 * list is sorted in place by one of several keys. Each SetUpgradeUnitList call also writes a
 * reminder time and message into options for each upgrade list position, keyed by that position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RecvUnitData
{
    public List<RecvUnitInfo> m_ListRecvUnitInfo;

    public List<RecvUpgradeUnitInfo> m_ListRecvUpgradeUnitInfo;

    public RecvUnitData ()
    {
        m_ListRecvUnitInfo = new List<RecvUnitInfo>();
        m_ListRecvUpgradeUnitInfo = new List<RecvUpgradeUnitInfo>();
    }

    /// <summary>
    /// Appends one unit with count 5 and does not check whether the code is already owned, unlike
    /// the list overload.
    /// </summary>
    public void SetData(int unitCode, bool newUnit)
    {
        RecvUnitInfo unitInfo = new RecvUnitInfo((long)unitCode, 5);
        unitInfo.SetData_IsNew(newUnit);
        SetListRecvUnitInfo(unitInfo);
    }

    /// <summary>
    /// With newUnit false, the list is replaced by the given codes. With true, the codes are merged
    /// and only codes not already owned are added, flagged new. Repeats inside units are added
    /// once, because each added entry is seen by the later existence checks.
    /// </summary>
    public void SetData(List<int> units, bool newUnit)
    {
        if (m_ListRecvUnitInfo == null)
            m_ListRecvUnitInfo = new List<RecvUnitInfo>();

        if(newUnit == false)
            m_ListRecvUnitInfo.Clear();

        for (int i = 0; i < units.Count; i++)
        {
            bool exist = false;
            for (int j = 0; j < m_ListRecvUnitInfo.Count; j++)
            {
                if (m_ListRecvUnitInfo[j].m_nCode.Equals(units[i]))
                {
                    exist = true;
                    break;
                }
            }
            if (exist == false)
            {
                RecvUnitInfo unitInfo = new RecvUnitInfo((long)units[i], 5);
                if (newUnit)
                    unitInfo.SetData_IsNew(true);
                SetListRecvUnitInfo(unitInfo);
            }
        }
    }

    //----------------------------------------------------|

    public void SetChangeUnit(long oldUnit, long newUnit)
    {
        // Only the first entry with the old code is refreshed. It stays at its list position and
        // keeps its count and flags.
        for (int i = 0; i < m_ListRecvUnitInfo.Count; i++)
        {
            if (m_ListRecvUnitInfo[i].m_nCode.Equals(oldUnit))
            {
                m_ListRecvUnitInfo[i].RefreshUnitInfo(newUnit);
                break;
            }
        }
    }

    public void SetListRecvUnitInfo(RecvUnitInfo data)
    {
        if (m_ListRecvUnitInfo == null)
            m_ListRecvUnitInfo = new List<RecvUnitInfo>();

        m_ListRecvUnitInfo.Add(data);
    }

    public List<RecvUnitInfo> GetListRecvUnitInfo()
    {
        return m_ListRecvUnitInfo;
    }

    /// <summary>
    /// Returns null when index is at or past the end of the list.
    /// </summary>
    public RecvUnitInfo GetListRecvUnitInfo(int index)
    {
        if (GetListRecvUnitInfoCount() > index)
            return m_ListRecvUnitInfo[index];
        return null;
    }

    public RecvUnitInfo GetRecvUnitInfo(long unitCode)
    {
        RecvUnitInfo unitInfo = null;
        for (int i = 0; i < GetListRecvUnitInfoCount(); i++)
        {
            if (m_ListRecvUnitInfo[i].m_nCode == unitCode)
            {
                unitInfo = m_ListRecvUnitInfo[i];
                break;
            }
        }
        return unitInfo;
    }

    /// <summary>
    /// Wraps around: for [A, B, C], Prev(B) is A and Prev(A) is C. A code not in the list leaves
    /// index at 0 and returns A. The list must not be empty.
    /// </summary>
    public RecvUnitInfo GetListRecvUnitInfo_Prev(long unitCode)
    {
        int index = 0;
        for (int i = 0; i < GetListRecvUnitInfoCount(); i++)
        {
            if (m_ListRecvUnitInfo[i].m_nCode == unitCode)
            {
                index = i - 1;
                break;
            }
        }

        if (index >= 0)
            return m_ListRecvUnitInfo[index];
        else
            return m_ListRecvUnitInfo[m_ListRecvUnitInfo.Count - 1];
    }

    /// <summary>
    /// Wraps the other way: Next(C) is A, and an unknown code also returns the first entry. The
    /// list must not be empty.
    /// </summary>
    public RecvUnitInfo GetListRecvUnitInfo_Next(long unitCode)
    {
        int index = 0;
        for (int i = 0; i < GetListRecvUnitInfoCount(); i++)
        {
            if (m_ListRecvUnitInfo[i].m_nCode == unitCode)
            {
                index = i + 1;
                break;
            }
        }

        if (GetListRecvUnitInfoCount() > index)
            return m_ListRecvUnitInfo[index];
        else
            return m_ListRecvUnitInfo[0];
    }

    public int GetListRecvUnitInfoCount()
    {
        return m_ListRecvUnitInfo.Count;
    }

    /// <summary>
    /// Reminder keys follow the list positions, as in the list overload: each entry's key is
    /// written again, since SetRemoveUpgradeUnit leaves the later entries' keys where they were.
    /// </summary>
    public void SetUpgradeUnitList(UnitUpgrade unit)
    {
        if (m_ListRecvUpgradeUnitInfo == null)
            m_ListRecvUpgradeUnitInfo = new List<RecvUpgradeUnitInfo>();

        int index = 0;

        RecvUpgradeUnitInfo upgradeUnit = new RecvUpgradeUnitInfo(unit);
        if (upgradeUnit != null)
        {
            m_ListRecvUpgradeUnitInfo.Add(upgradeUnit);

            for (index = 0; index < m_ListRecvUpgradeUnitInfo.Count; index++)
            {
                //----------
                DateTime dt = new DateTime(System.DateTime.Now.Ticks);
                // The reminder time is now plus this entry's remaining span, stored as ticks.
                DateTime dt2 = dt.Add(m_ListRecvUpgradeUnitInfo[index].GetTimeSpan());
                string pushKey = string.Format("Push_Unit_{0}", index);
                OptionManager.SetString(pushKey, dt2.Ticks.ToString());

                //Message Set
                string pushMessageKey = string.Format("Push_Message_Unit_{0}", index);
                string pushMessage = LocalizationManager.Instance.GetTextValue(9390021, LanguageDefine.Type.Common, LanguageDefine.StringType.name) + ":" + 
                    LocalizationManager.Instance.GetTextValue(9390021, LanguageDefine.Type.Common, LanguageDefine.StringType.desc);

                OptionManager.SetString(pushMessageKey, pushMessage);
            }

            //----------
           
        }
    }

    /// <summary>
    /// Replaces the upgrade list and writes reminder keys 0 to n-1 in the order of the incoming
    /// list.
    /// </summary>
    public void SetUpgradeUnitList(List<UnitUpgrade> list)
    {
        if (m_ListRecvUpgradeUnitInfo == null)
            m_ListRecvUpgradeUnitInfo = new List<RecvUpgradeUnitInfo>();

        m_ListRecvUpgradeUnitInfo.Clear();

        for(int i = 0; i < list.Count; i++)
        {
            RecvUpgradeUnitInfo upgradeUnit = new RecvUpgradeUnitInfo(list[i]);
            if (upgradeUnit != null)
            {
                m_ListRecvUpgradeUnitInfo.Add(upgradeUnit);
            }
            DateTime dt = new DateTime(System.DateTime.Now.Ticks);
            DateTime dt2 = dt.Add(upgradeUnit.GetTimeSpan());
            string pushKey = string.Format("Push_Unit_{0}", i);
            OptionManager.SetString(pushKey, dt2.Ticks.ToString());

            //Message Set
            string pushMessageKey = string.Format("Push_Message_Unit_{0}", i);
            string pushMessage = LocalizationManager.Instance.GetTextValue(9390021, LanguageDefine.Type.Common, LanguageDefine.StringType.name) + ":" + 
                LocalizationManager.Instance.GetTextValue(9390021, LanguageDefine.Type.Common, LanguageDefine.StringType.desc);

            OptionManager.SetString(pushMessageKey, pushMessage);
        }
    }

    /// <summary>
    /// Removes only the first entry with this code; a code not in the list leaves the list
    /// unchanged.
    /// </summary>
    public void SetRemoveUpgradeUnit(long unitCode)
    {
        for(int i = 0; i < m_ListRecvUpgradeUnitInfo.Count; i++)
        {
            if(m_ListRecvUpgradeUnitInfo[i].m_nCode.Equals(unitCode))
            {
                m_ListRecvUpgradeUnitInfo.RemoveAt(i);
                break;
            }
        }
    }

    public List<RecvUpgradeUnitInfo> GetUpgradeUnitList()
    {
        return m_ListRecvUpgradeUnitInfo;
    }

    public int GetListRecvUpgradeUnitInfoCount()
    {
        return m_ListRecvUpgradeUnitInfo.Count;
    }

    public RecvUpgradeUnitInfo GetListRecvUpgradeUnitInfo(int index)
    {
        if (GetListRecvUpgradeUnitInfoCount() > index)
            return m_ListRecvUpgradeUnitInfo[index];

        return null;
    }

    public RecvUpgradeUnitInfo GetRecvUpgradeUnitInfo(long unitCode)
    {
        RecvUpgradeUnitInfo unitInfo = null;
        for (int i = 0; i < GetListRecvUpgradeUnitInfoCount(); i++)
        {
            if (m_ListRecvUpgradeUnitInfo[i].m_nCode == unitCode)
            {
                unitInfo = m_ListRecvUpgradeUnitInfo[i];
                break;
            }
        }
        return unitInfo;
    }

    //----------------------------------------------------|

    public void ClearNewMark()
    {
        // Clears the new flag on every owned unit.
        for (int i = 0; i < GetListRecvUnitInfoCount(); i++)
        {
            m_ListRecvUnitInfo[i].SetData_IsNew(false);
        }
    }

    public void CheckIsUse()
    {
        // m_nUsedDeck counts from 1, so deck 1 reads list index 0.
        int index = DataManager.Instance.m_RecvUserData.m_nUsedDeck-1;
        RecvDeckInfo deckInfo = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(index);
        for (int i = 0; i < GetListRecvUnitInfoCount(); i++)
        {
            // Each flag is reset first, so a unit that has left the deck loses its mark. When no
            // deck is found, every unit ends up unflagged.
            m_ListRecvUnitInfo[i].SetData_IsUse(false);
            if (deckInfo != null)
            {
                for (int j = 0; j < deckInfo.m_ListUnitInfo.Count; j++)
                {
                    if (deckInfo.m_ListUnitInfo[j].unitCode.Equals(m_ListRecvUnitInfo[i].m_nCode))
                    {
                        m_ListRecvUnitInfo[i].SetData_IsUse(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same marking as the parameterless overload, but against the given deck instead of the user's
    /// current one.
    /// </summary>
    public void CheckIsUse(RecvDeckInfo deck)
    {
        RecvDeckInfo deckInfo = deck;
        for (int i = 0; i < GetListRecvUnitInfoCount(); i++)
        {
            m_ListRecvUnitInfo[i].SetData_IsUse(false);
            if (deckInfo != null)
            {
                for (int j = 0; j < deckInfo.m_ListUnitInfo.Count; j++)
                {
                    if (deckInfo.m_ListUnitInfo[j].unitCode.Equals(m_ListRecvUnitInfo[i].m_nCode))
                    {
                        m_ListRecvUnitInfo[i].SetData_IsUse(true);
                    }
                }
            }
        }
    }

    //----------------------------------------------------|

    public List<int> CheckData(List<int> list)
    {
        // Returns the codes in list that are not owned, in input order. Repeats are kept because
        // the owned list doesn't change here: owned {10, 20} with list [20, 30, 30] gives [30,
        // 30].
        List<int> newdata = new List<int>();
        for (int i = 0; i < list.Count; i++)
        {
            bool exist = false;
            for (int j = 0; j < m_ListRecvUnitInfo.Count; j++)
            {
                if (m_ListRecvUnitInfo[j].m_nCode.Equals(list[i]))
                {
                    exist = true;
                    break;
                }
            }
            if (exist == false)
            {
                newdata.Add(list[i]);
            }
        }
        return newdata;
    }

    /// <summary>
    /// Returns the first owned unit whose table row has the given base code. A unit without a row
    /// reports base code 0.
    /// </summary>
    public RecvUnitInfo GetRecvUnitInfo_BaseCode(long unitCode)
    {
        RecvUnitInfo unitInfo = null;
        for (int i = 0; i < GetListRecvUnitInfoCount(); i++)
        {
            if (m_ListRecvUnitInfo[i].GetData_BaseCode().Equals(unitCode))
            {
                unitInfo = m_ListRecvUnitInfo[i];
                break;
            }
        }
        return unitInfo;
    }

    /// <summary>
    /// Each SetSort_ method sorts the owned list in place by one key through Sort.Sort_Unit,
    /// passing upDown through. List.Sort is unstable, so units with equal keys may change order.
    /// </summary>
    public void SetSort_Type(bool upDown)
    {
        m_ListRecvUnitInfo.Sort(new Sort.Sort_Unit(Sort.Type.AttackType, upDown, false));
    }

    public void SetSort_Level(bool upDown)
    {
        m_ListRecvUnitInfo.Sort(new Sort.Sort_Unit(Sort.Type.Level, upDown, false));
    }

    public void SetSort_Cost(bool upDown)
    {
        m_ListRecvUnitInfo.Sort(new Sort.Sort_Unit(Sort.Type.Cost, upDown, false));
    }

    public void SetSort_Attack(bool upDown)
    {
        m_ListRecvUnitInfo.Sort(new Sort.Sort_Unit(Sort.Type.Attack, upDown, false));
    }

    public void SetSort_Class(bool upDown)
    {
        m_ListRecvUnitInfo.Sort(new Sort.Sort_Unit(Sort.Type.Class, upDown, false));
    }

    public void SetSort_Enchant(bool upDown)
    {
        m_ListRecvUnitInfo.Sort(new Sort.Sort_Unit(Sort.Type.Enchant, upDown, false));
    }

    public void SetSort_Race(bool upDown)
    {
        m_ListRecvUnitInfo.Sort(new Sort.Sort_Unit(Sort.Type.Race, upDown, false));
    }

    public void SetSort_HP(bool upDown)
    {
        m_ListRecvUnitInfo.Sort(new Sort.Sort_Unit(Sort.Type.HP, upDown, false));
    }

    //----------

    public void SetTutorialData(int step)
    {
        // Replaces the owned list with fixed tutorial units at count 1. Step 0 adds two units;
        // step 1 adds four, in the order unit1, unit2, unit4, unit3. Any other step leaves the
        // list empty.
        if (m_ListRecvUnitInfo == null)
            m_ListRecvUnitInfo = new List<RecvUnitInfo>();
        m_ListRecvUnitInfo.Clear();

        if (step.Equals(0))
        {
            //Step 0
            SetListRecvUnitInfo(new RecvUnitInfo((long)TutorialManager.unit1, 1));
            SetListRecvUnitInfo(new RecvUnitInfo((long)TutorialManager.unit2, 1));
        }
        else if (step.Equals(1))
        {
            //Step 1
            SetListRecvUnitInfo(new RecvUnitInfo((long)TutorialManager.unit1, 1));
            SetListRecvUnitInfo(new RecvUnitInfo((long)TutorialManager.unit2, 1));
            SetListRecvUnitInfo(new RecvUnitInfo((long)TutorialManager.unit4, 1));
            SetListRecvUnitInfo(new RecvUnitInfo((long)TutorialManager.unit3, 1));
        }
    }
}

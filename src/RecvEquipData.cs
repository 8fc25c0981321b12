/*
 * Holds the equipment received from the server in four category lists and lets callers merge
 * server updates into them, look up, count, remove and sort entries. Integer type codes 1, 2, 3
 * and 9 select the Weapon, Defense, Accessory and Etc lists in every type-based method, and any
 * other code is ignored or yields null or 0. Server lists come in through SetData or AddData,
 * which wrap each EquipInfo in a RecvEquipInfo and route it by that object's category checks,
 * while SetRemoveEquipItem takes entries out by ID. The new mark set during those merges is
 * cleared for all entries by ClearNewMark. Lookups hand back the stored lists and entry objects
 * rather than copies, so caller changes and the Sort methods' reordering show up in later lookups.
 */
using System.Collections.Generic;

/// <summary>
/// 서버에서 받아온 Equip 전체의 정보
/// </summary>
public class RecvEquipData
{
    /// <summary>
    /// Entries are grouped by the category checks on RecvEquipInfo: type code 1 selects this list,
    /// 2 Defense, 3 Accessory and 9 Etc. The lists are public and SetData(int, List) can swap one
    /// out whole, so a reference held elsewhere may stop being the stored list.
    /// </summary>
    public List<RecvEquipInfo> m_ListRecvEquipInfo_Weapon;
    public List<RecvEquipInfo> m_ListRecvEquipInfo_Defense;
    public List<RecvEquipInfo> m_ListRecvEquipInfo_Accessory;
    public List<RecvEquipInfo> m_ListRecvEquipInfo_Etc;

    /// <summary>
    /// No field has an initializer, so each null check creates a fresh list and the Clear calls run
    /// on empty lists. The result is four empty, non-null lists, which AddData, ClearNewMark and
    /// the getters rely on because they don't create lists themselves.
    /// </summary>
    public RecvEquipData()
    {
        if (m_ListRecvEquipInfo_Weapon == null) m_ListRecvEquipInfo_Weapon = new List<RecvEquipInfo>();
        if (m_ListRecvEquipInfo_Defense == null) m_ListRecvEquipInfo_Defense = new List<RecvEquipInfo>();
        if (m_ListRecvEquipInfo_Accessory == null) m_ListRecvEquipInfo_Accessory = new List<RecvEquipInfo>();
        if (m_ListRecvEquipInfo_Etc == null) m_ListRecvEquipInfo_Etc = new List<RecvEquipInfo>();

        m_ListRecvEquipInfo_Weapon.Clear();
        m_ListRecvEquipInfo_Defense.Clear();
        m_ListRecvEquipInfo_Accessory.Clear();
        m_ListRecvEquipInfo_Etc.Clear();
    }

    #region NEW

    /// <summary>
    /// 모든 NEW 마크 삭제
    /// </summary>
    public void ClearNewMark()
    {
        // Resets the new flag on every entry in all four lists; list contents and order stay
        // unchanged.
        for (int i = 0; i < m_ListRecvEquipInfo_Weapon.Count; i++)
        {
            m_ListRecvEquipInfo_Weapon[i].SetData_IsNew(false);
        }
        for (int i = 0; i < m_ListRecvEquipInfo_Defense.Count; i++)
        {
            m_ListRecvEquipInfo_Defense[i].SetData_IsNew(false);
        }
        for (int i = 0; i < m_ListRecvEquipInfo_Accessory.Count; i++)
        {
            m_ListRecvEquipInfo_Accessory[i].SetData_IsNew(false);
        }
        for (int i = 0; i < m_ListRecvEquipInfo_Etc.Count; i++)
        {
            m_ListRecvEquipInfo_Etc[i].SetData_IsNew(false);
        }
    }

    /// <summary>
    /// Returns true only when no entry in any list matches code through
    /// CommonDefine.Equip.IsSameBaseEquip. It compares against each entry's m_nCode, not its
    /// m_nEquipID, so the result depends on how that method relates two codes. With all lists empty
    /// the result is true.
    /// </summary>
    public bool CheckNewItem(long code)
    {
        // Starts as true and flips to false on the first match. Each later category is searched
        // only while it is still true, so the scan stops in the first list that holds a match.
        bool isNew = true;
        // 무기
        for (int i = 0; i < m_ListRecvEquipInfo_Weapon.Count; i++)
        {
            if (CommonDefine.Equip.IsSameBaseEquip(m_ListRecvEquipInfo_Weapon[i].m_nCode, code))
            {
                isNew = false;
                break;
            }
        }
        // 방어구
        if (isNew)
        {
            for (int i = 0; i < m_ListRecvEquipInfo_Defense.Count; i++)
            {
                if (CommonDefine.Equip.IsSameBaseEquip(m_ListRecvEquipInfo_Defense[i].m_nCode, code))
                {
                    isNew = false;
                    break;
                }
            }
        }
        // 악세
        if (isNew)
        {
            for (int i = 0; i < m_ListRecvEquipInfo_Accessory.Count; i++)
            {
                if (CommonDefine.Equip.IsSameBaseEquip(m_ListRecvEquipInfo_Accessory[i].m_nCode, code))
                {
                    isNew = false;
                    break;
                }
            }
        }
        // 인챈트
        if (isNew)
        {
            for (int i = 0; i < m_ListRecvEquipInfo_Etc.Count; i++)
            {
                if (CommonDefine.Equip.IsSameBaseEquip(m_ListRecvEquipInfo_Etc[i].m_nCode, code))
                {
                    isNew = false;
                    break;
                }
            }
        }

        return isNew;
    }

    #endregion


    #region RefreshData
    #region SetData

    /// <summary>	
    /// Set나 AddData중에 사용. (이게 원본. 이걸 분리해서 사용하게됨)
    /// 서버에서 받아온 Equip 리스트를 List<RecvEquipInfo>로 전환해서 바로 추가/갱신 (Set)
    /// </summary>
    public void SetData(List<EquipInfo> list, bool addItem = true)
    {
        // Recreates any list left null, for example after SetData(int, List) was given null, so
        // the routing below can add to it.
        if (m_ListRecvEquipInfo_Weapon == null) m_ListRecvEquipInfo_Weapon = new List<RecvEquipInfo>();
        if (m_ListRecvEquipInfo_Defense == null) m_ListRecvEquipInfo_Defense = new List<RecvEquipInfo>();
        if (m_ListRecvEquipInfo_Accessory == null) m_ListRecvEquipInfo_Accessory = new List<RecvEquipInfo>();
        if (m_ListRecvEquipInfo_Etc == null) m_ListRecvEquipInfo_Etc = new List<RecvEquipInfo>();

        // A null list throws NullReferenceException here, and an empty list changes nothing.
        for (int i = 0; i < list.Count; i++)
        {
            // Each item gets a new RecvEquipInfo, so a matched entry below is replaced by a
            // different object rather than updated in place. Flags set on the old object are not
            // carried over.
            RecvEquipInfo info = new RecvEquipInfo(list[i]);
            // When addItem is true, every item is marked first-acquired and new, even one that
            // replaces an existing entry with the same ID. With false, no flags are set here.
            if (addItem)
            {
                info.SetData_IsFirst();     // 최초 획득만
                info.SetData_IsNew(true);   // 계속 획득
            }
            // The category checks run in this order and the first true one decides the list. An
            // item for which all four are false is dropped. Only the chosen list is searched, so
            // an older entry with the same ID in another list stays where it is.
            if (info.GetData_Weapon())
            {
                bool isAdd = false;
                for (int j = 0; j < m_ListRecvEquipInfo_Weapon.Count; j++)
                {
                    // Example: the weapon list holds IDs 7 and 12 and list brings a weapon with ID
                    // 12. Index 1 is overwritten and the count stays 2. If one call carries two
                    // items with the same ID, the later one ends up stored.
                    if (m_ListRecvEquipInfo_Weapon[j].m_nEquipID.Equals(info.m_nEquipID))
                    {
                        m_ListRecvEquipInfo_Weapon[j] = info;        // 갱신..
                        isAdd = true;
                        break;
                    }
                }
                // isAdd means a replacement already happened; only when it is false is the item
                // appended at the end.
                if (isAdd.Equals(false))
                    m_ListRecvEquipInfo_Weapon.Add(info);
            }
            else if (info.GetData_Armor())
            {
                bool isAdd = false;
                for (int j = 0; j < m_ListRecvEquipInfo_Defense.Count; j++)
                {
                    if (m_ListRecvEquipInfo_Defense[j].m_nEquipID.Equals(info.m_nEquipID))
                    {
                        m_ListRecvEquipInfo_Defense[j] = info;      // 갱신..
                        isAdd = true;
                        break;
                    }
                }
                if (isAdd.Equals(false))
                    m_ListRecvEquipInfo_Defense.Add(info);
            }
            else if (info.GetData_Accessory())
            {
                bool isAdd = false;
                for (int j = 0; j < m_ListRecvEquipInfo_Accessory.Count; j++)
                {
                    if (m_ListRecvEquipInfo_Accessory[j].m_nEquipID.Equals(info.m_nEquipID))
                    {
                        m_ListRecvEquipInfo_Accessory[j] = info;    // 갱신..
                        isAdd = true;
                        break;
                    }
                }
                if (isAdd.Equals(false))
                    m_ListRecvEquipInfo_Accessory.Add(info);
            }
            else if (info.GetData_Enchant())
            {
                bool isAdd = false;
                for (int j = 0; j < m_ListRecvEquipInfo_Etc.Count; j++)
                {
                    if (m_ListRecvEquipInfo_Etc[j].m_nEquipID.Equals(info.m_nEquipID))
                    {
                        m_ListRecvEquipInfo_Etc[j] = info;          // 갱신..
                        isAdd = true;
                        break;
                    }
                }
                if (isAdd.Equals(false))
                    m_ListRecvEquipInfo_Etc.Add(info);
            }
        }
    }

    /// <summary>
    /// Unlike SetData, this updates a matched entry in place through RefreshData and sets the first
    /// and new marks only on entries it appends. It does not create missing lists, so every list
    /// must be non-null before it runs.
    /// </summary>
    public void AddData(List<EquipInfo> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            // This object only decides the category and is kept only when no entry matches; on a
            // match it is discarded.
            RecvEquipInfo info = new RecvEquipInfo(list[i]);
            bool isContain = false;
            if (info.GetData_Weapon())
            {
                for (int j = 0; j < m_ListRecvEquipInfo_Weapon.Count; j++)
                {
                    // Entries are matched against list[i].q widened to long, not against
                    // info.m_nEquipID as SetData does.
                    if (m_ListRecvEquipInfo_Weapon[j].m_nEquipID.Equals((long)list[i].q))
                    {
                        m_ListRecvEquipInfo_Weapon[j].RefreshData(list[i]);
                        isContain = true;
                        break;
                    }
                }
            }
            else if (info.GetData_Armor())
            {
                for (int j = 0; j < m_ListRecvEquipInfo_Defense.Count; j++)
                {
                    if (m_ListRecvEquipInfo_Defense[j].m_nEquipID.Equals((long)list[i].q))
                    {
                        m_ListRecvEquipInfo_Defense[j].RefreshData(list[i]);
                        isContain = true;
                        break;
                    }
                }
            }
            else if (info.GetData_Accessory())
            {
                for (int j = 0; j < m_ListRecvEquipInfo_Accessory.Count; j++)
                {
                    if (m_ListRecvEquipInfo_Accessory[j].m_nEquipID.Equals((long)list[i].q))
                    {
                        m_ListRecvEquipInfo_Accessory[j].RefreshData(list[i]);
                        isContain = true;
                        break;
                    }
                }
            }
            else if (info.GetData_Enchant())
            {
                for (int j = 0; j < m_ListRecvEquipInfo_Etc.Count; j++)
                {
                    if (m_ListRecvEquipInfo_Etc[j].m_nEquipID.Equals((long)list[i].q))
                    {
                        m_ListRecvEquipInfo_Etc[j].RefreshData(list[i]);
                        isContain = true;
                        break;
                    }
                }
            }


            // Either nothing matched in the chosen category or the item fits none of the four. In
            // the latter case the chain below adds nothing.
            if (isContain == false)
            {
                // Only newly appended entries get these marks; refreshed ones keep whatever state
                // RefreshData leaves on them.
                info.SetData_IsFirst(); // 최초 획득
                info.SetData_IsNew(true);

                if (info.GetData_Weapon())
                    m_ListRecvEquipInfo_Weapon.Add(info);
                else if (info.GetData_Armor())
                    m_ListRecvEquipInfo_Defense.Add(info);
                else if (info.GetData_Accessory())
                    m_ListRecvEquipInfo_Accessory.Add(info);
                else if (info.GetData_Enchant())
                    m_ListRecvEquipInfo_Etc.Add(info);
            }
        }
    }

    /// <summary>
    /// List<RecvEquipInfo>로 전환해서 바로 추가/갱신 (Set)
    /// </summary>
    public void SetData(int type, List<RecvEquipInfo> list)
    {
        // These checks make sure the lists not replaced below are non-null.
        if (m_ListRecvEquipInfo_Weapon == null) m_ListRecvEquipInfo_Weapon = new List<RecvEquipInfo>();
        if (m_ListRecvEquipInfo_Defense == null) m_ListRecvEquipInfo_Defense = new List<RecvEquipInfo>();
        if (m_ListRecvEquipInfo_Accessory == null) m_ListRecvEquipInfo_Accessory = new List<RecvEquipInfo>();
        if (m_ListRecvEquipInfo_Etc == null) m_ListRecvEquipInfo_Etc = new List<RecvEquipInfo>();


        // Stores the caller's list reference itself rather than a copy, so later adds, removes or
        // sorts through either reference affect the same list, and the previous list is dropped.
        // Passing null leaves that field null for later calls that don't recreate lists, such as
        // AddData and the getters.
        if (type.Equals(1))
        {
            m_ListRecvEquipInfo_Weapon = list;
        }
        else if (type.Equals(2))
        {
            m_ListRecvEquipInfo_Defense = list;
        }
        else if (type.Equals(3))
        {
            m_ListRecvEquipInfo_Accessory = list;
        }
        else if (type.Equals(9))
        {
            m_ListRecvEquipInfo_Etc = list;
        }
    }

    /// <summary>
    /// type별 info전환해서 바로 추가/갱신 (Set)
    /// </summary>
    public void SetData(int type, RecvEquipInfo info)
    {
        if (m_ListRecvEquipInfo_Weapon == null) m_ListRecvEquipInfo_Weapon = new List<RecvEquipInfo>();
        if (m_ListRecvEquipInfo_Defense == null) m_ListRecvEquipInfo_Defense = new List<RecvEquipInfo>();
        if (m_ListRecvEquipInfo_Accessory == null) m_ListRecvEquipInfo_Accessory = new List<RecvEquipInfo>();
        if (m_ListRecvEquipInfo_Etc == null) m_ListRecvEquipInfo_Etc = new List<RecvEquipInfo>();


        // Appends without looking for an entry with the same m_nEquipID and without setting any
        // marks. Repeated calls with one ID therefore give duplicates, and ID lookups then return
        // the earlier one. Type codes other than 1, 2, 3 and 9 drop the info.
        if (type.Equals(1))
        {
            m_ListRecvEquipInfo_Weapon.Add(info);
        }
        else if (type.Equals(2))
        {
            m_ListRecvEquipInfo_Defense.Add(info);
        }
        else if (type.Equals(3))
        {
            m_ListRecvEquipInfo_Accessory.Add(info);
        }
        else if (type.Equals(9))
        {
            m_ListRecvEquipInfo_Etc.Add(info);
        }
    }

    /// <summary>
    /// 서버에서 받아온 RemoveEquipIdx 리스트로 일치하는 데이터 삭제
    /// </summary>
    public void SetRemoveEquipItem(List<int> list)
    {
        // For each ID, each list loses at most its first entry with that m_nEquipID. The break
        // right after RemoveAt also keeps j from stepping over the shifted indexes. IDs found
        // nowhere are ignored, and an ID present in several lists is removed from each of them.
        for (int i = 0; i < list.Count; i++)
        {
            for (int j = 0; j < m_ListRecvEquipInfo_Weapon.Count; j++)
            {
                // The int ID is widened to long, which preserves every int value.
                if (m_ListRecvEquipInfo_Weapon[j].m_nEquipID.Equals((long)list[i]))
                {
                    m_ListRecvEquipInfo_Weapon.RemoveAt(j);
                    break;
                }
            }
            for (int j = 0; j < m_ListRecvEquipInfo_Defense.Count; j++)
            {
                if (m_ListRecvEquipInfo_Defense[j].m_nEquipID.Equals((long)list[i]))
                {
                    m_ListRecvEquipInfo_Defense.RemoveAt(j);
                    break;
                }
            }
            for (int j = 0; j < m_ListRecvEquipInfo_Accessory.Count; j++)
            {
                if (m_ListRecvEquipInfo_Accessory[j].m_nEquipID.Equals((long)list[i]))
                {
                    m_ListRecvEquipInfo_Accessory.RemoveAt(j);
                    break;
                }
            }
            for (int j = 0; j < m_ListRecvEquipInfo_Etc.Count; j++)
            {
                if (m_ListRecvEquipInfo_Etc[j].m_nEquipID.Equals((long)list[i]))
                {
                    m_ListRecvEquipInfo_Etc.RemoveAt(j);
                    break;
                }
            }
        }
    }

    #endregion
    #endregion


    #region GetData

    /// <summary>
    /// 타입에 맞는 RecvEquipInfo 리스트 반환
    /// </summary>
    public List<RecvEquipInfo> GetRecvListEquipInfo(int type)
    {
        // Returns the stored list itself, so a caller that adds, removes or sorts it changes this
        // object's data. Unknown types return null, which callers have to handle.
        if (type.Equals(1))
            return m_ListRecvEquipInfo_Weapon;
        else if (type.Equals(2))
            return m_ListRecvEquipInfo_Defense;
        else if (type.Equals(3))
            return m_ListRecvEquipInfo_Accessory;
        else if (type.Equals(9))
            return m_ListRecvEquipInfo_Etc;
        else
            return null;
    }

    /// <summary>
    /// 타입, 인덱스에 맞는 RecvEquipInfo 반환
    /// </summary>
    public RecvEquipInfo GetRecvEquipInfo_Index(int type, int index)
    {
        // The count comes from GetListRecvEquipInfoCount with the same type mapping. Example: with
        // 3 weapons, index 2 returns the third and index 3 returns null. The check bounds only the
        // upper end, so a negative index reaches the List indexer, which throws
        // ArgumentOutOfRangeException. Indexes follow the current order, which the Sort methods
        // change.
        if (type.Equals(1))
        {
            if (GetListRecvEquipInfoCount(type) > index)
                return m_ListRecvEquipInfo_Weapon[index];
            else
                return null;

        }
        else if (type.Equals(2))
        {
            if (GetListRecvEquipInfoCount(type) > index)
                return m_ListRecvEquipInfo_Defense[index];
            else
                return null;
        }
        else if (type.Equals(3))
        {
            if (GetListRecvEquipInfoCount(type) > index)
                return m_ListRecvEquipInfo_Accessory[index];
            else
                return null;
        }
        else if (type.Equals(9))
        {
            if (GetListRecvEquipInfoCount(type) > index)
                return m_ListRecvEquipInfo_Etc[index];
            else
                return null;
        }
        else
            return null;
    }

    /// <summary>
    /// type, EquipID에 맞는 RecvEquipInfo 리턴
    /// </summary>
    public RecvEquipInfo GetRecvEquipInfo_EquipID(int type, long equipID)
    {
        // Searches only the one list chosen by type and returns its first entry whose m_nEquipID
        // equals equipID. It returns null when nothing matches or the type is unknown.
        if (type.Equals(1))
        {
            RecvEquipInfo info = null;
            for (int i = 0; i < m_ListRecvEquipInfo_Weapon.Count; i++)
            {
                if (m_ListRecvEquipInfo_Weapon[i].m_nEquipID.Equals(equipID))
                {
                    info = m_ListRecvEquipInfo_Weapon[i];
                    break;
                }
            }
            return info;
        }
        else if (type.Equals(2))
        {
            RecvEquipInfo info = null;
            for (int i = 0; i < m_ListRecvEquipInfo_Defense.Count; i++)
            {
                if (m_ListRecvEquipInfo_Defense[i].m_nEquipID.Equals(equipID))
                {
                    info = m_ListRecvEquipInfo_Defense[i];
                    break;
                }
            }
            return info;
        }
        else if (type.Equals(3))
        {
            RecvEquipInfo info = null;
            for (int i = 0; i < m_ListRecvEquipInfo_Accessory.Count; i++)
            {
                if (m_ListRecvEquipInfo_Accessory[i].m_nEquipID.Equals(equipID))
                {
                    info = m_ListRecvEquipInfo_Accessory[i];
                    break;
                }
            }
            return info;
        }
        else if (type.Equals(9))
        {
            RecvEquipInfo info = null;
            for (int i = 0; i < m_ListRecvEquipInfo_Etc.Count; i++)
            {
                if (m_ListRecvEquipInfo_Etc[i].m_nEquipID.Equals(equipID))
                {
                    info = m_ListRecvEquipInfo_Etc[i];
                    break;
                }
            }
            return info;
        }
        else
            return null;
    }

    /// <summary>
    /// EquipID로 정보 얻기
    /// </summary>
    public RecvEquipInfo GetRecvEquipInfo_EquipID(long equipID)
    {
        // Searches Weapon, Defense, Accessory and then Etc, stopping at the first hit, so when one
        // ID sits in two lists the earlier list's entry wins. Null means the ID is in none of
        // them.
        RecvEquipInfo info = null;
        for (int i = 0; i < m_ListRecvEquipInfo_Weapon.Count; i++)
        {
            if (m_ListRecvEquipInfo_Weapon[i].m_nEquipID.Equals(equipID))
            {
                info = m_ListRecvEquipInfo_Weapon[i];
                break;
            }
        }
        if (info == null)
        {
            for (int i = 0; i < m_ListRecvEquipInfo_Defense.Count; i++)
            {
                if (m_ListRecvEquipInfo_Defense[i].m_nEquipID.Equals(equipID))
                {
                    info = m_ListRecvEquipInfo_Defense[i];
                    break;
                }
            }
        }
        if (info == null)
        {
            for (int i = 0; i < m_ListRecvEquipInfo_Accessory.Count; i++)
            {
                if (m_ListRecvEquipInfo_Accessory[i].m_nEquipID.Equals(equipID))
                {
                    info = m_ListRecvEquipInfo_Accessory[i];
                    break;
                }
            }
        }
        if (info == null)
        {
            for (int i = 0; i < m_ListRecvEquipInfo_Etc.Count; i++)
            {
                if (m_ListRecvEquipInfo_Etc[i].m_nEquipID.Equals(equipID))
                {
                    info = m_ListRecvEquipInfo_Etc[i];
                    break;
                }
            }
        }
        return info;
    }

    /// <summary>
    /// 총합 정보 얻기
    /// </summary>
    public List<RecvEquipInfo> GetRecvEquipInfo_Total()
    {
        // The returned list is new, so adding to or removing from it leaves the stored lists
        // alone, but its elements are the same RecvEquipInfo objects. The order is Weapon,
        // Defense, Accessory, Etc, each in its current stored order.
        List<RecvEquipInfo> list = new List<RecvEquipInfo>();
        for (int i = 0; i < m_ListRecvEquipInfo_Weapon.Count; i++)
        {
            list.Add(m_ListRecvEquipInfo_Weapon[i]);
        }
        for (int i = 0; i < m_ListRecvEquipInfo_Defense.Count; i++)
        {
            list.Add(m_ListRecvEquipInfo_Defense[i]);
        }
        for (int i = 0; i < m_ListRecvEquipInfo_Accessory.Count; i++)
        {
            list.Add(m_ListRecvEquipInfo_Accessory[i]);
        }
        for (int i = 0; i < m_ListRecvEquipInfo_Etc.Count; i++)
        {
            list.Add(m_ListRecvEquipInfo_Etc[i]);
        }

        return list;
    }
    #endregion


    #region Get_List
    /// <summary>
    /// type에 해당하는 RecvEquipInfoData의 갯수 반환
    /// </summary>
    public int GetListRecvEquipInfoCount(int type)
    {
        // Unknown type codes count as 0.
        if (type.Equals(1))
            return m_ListRecvEquipInfo_Weapon.Count;
        else if (type.Equals(2))
            return m_ListRecvEquipInfo_Defense.Count;
        else if (type.Equals(3))
            return m_ListRecvEquipInfo_Accessory.Count;
        else if (type.Equals(9))
            return m_ListRecvEquipInfo_Etc.Count;
        else
            return 0;
    }
    #endregion


    #region Sort

    /// <summary>
    /// (공격력 순)정렬
    /// </summary>
    public void SetSort_Attack(int type, bool upDown, RecvHeroInfo targetHero)
    {
        // Sorts the chosen list in place with a Sort.Sort_Equip comparer built from the sort kind,
        // upDown and targetHero. List.Sort is not stable, so entries the comparer rates equal may
        // swap places. Unknown type codes leave every list as is.
        if (type.Equals(1))
        {
            m_ListRecvEquipInfo_Weapon.Sort(new Sort.Sort_Equip(Sort.Type.Attack, upDown, targetHero));
        }
        else if (type.Equals(2))
        {
            m_ListRecvEquipInfo_Defense.Sort(new Sort.Sort_Equip(Sort.Type.Attack, upDown, targetHero));
        }
        else if (type.Equals(3))
        {
            m_ListRecvEquipInfo_Accessory.Sort(new Sort.Sort_Equip(Sort.Type.Attack, upDown, targetHero));
        }
        else if (type.Equals(9))
        {
            m_ListRecvEquipInfo_Etc.Sort(new Sort.Sort_Equip(Sort.Type.Attack, upDown, targetHero));
        }
    }

    /// <summary>
    /// (분류 순:공격/서포터)정렬
    /// </summary>
    public void SetSort_Type(int type, bool upDown, RecvHeroInfo targetHero)
    {
        // Same in-place, per-type sort as SetSort_Attack, with Sort.Type.AttackType as the key.
        if (type.Equals(1))
        {
            m_ListRecvEquipInfo_Weapon.Sort(new Sort.Sort_Equip(Sort.Type.AttackType, upDown, targetHero));
        }
        else if (type.Equals(2))
        {
            m_ListRecvEquipInfo_Defense.Sort(new Sort.Sort_Equip(Sort.Type.AttackType, upDown, targetHero));
        }
        else if (type.Equals(3))
        {
            m_ListRecvEquipInfo_Accessory.Sort(new Sort.Sort_Equip(Sort.Type.AttackType, upDown, targetHero));
        }
        else if (type.Equals(9))
        {
            m_ListRecvEquipInfo_Etc.Sort(new Sort.Sort_Equip(Sort.Type.AttackType, upDown, targetHero));
        }
    }

    /// <summary>
    /// (직업 순)정렬
    /// </summary>
    public void SetSort_Class(int type, bool upDown, RecvHeroInfo targetHero)
    {
        // Same in-place, per-type sort as SetSort_Attack, with Sort.Type.Class as the key.
        if (type.Equals(1))
        {
            m_ListRecvEquipInfo_Weapon.Sort(new Sort.Sort_Equip(Sort.Type.Class, upDown, targetHero));
        }
        else if (type.Equals(2))
        {
            m_ListRecvEquipInfo_Defense.Sort(new Sort.Sort_Equip(Sort.Type.Class, upDown, targetHero));
        }
        else if (type.Equals(3))
        {
            m_ListRecvEquipInfo_Accessory.Sort(new Sort.Sort_Equip(Sort.Type.Class, upDown, targetHero));
        }
        else if (type.Equals(9))
        {
            m_ListRecvEquipInfo_Etc.Sort(new Sort.Sort_Equip(Sort.Type.Class, upDown, targetHero));
        }
    }

    /// <summary>
    /// (인첸트 순)정렬
    /// </summary>
    public void SetSort_Enchant(int type, bool upDown, RecvHeroInfo targetHero)
    {
        // Same in-place, per-type sort as SetSort_Attack, with Sort.Type.Enchant as the key.
        if (type.Equals(1))
        {
            m_ListRecvEquipInfo_Weapon.Sort(new Sort.Sort_Equip(Sort.Type.Enchant, upDown, targetHero));
        }
        else if (type.Equals(2))
        {
            m_ListRecvEquipInfo_Defense.Sort(new Sort.Sort_Equip(Sort.Type.Enchant, upDown, targetHero));
        }
        else if (type.Equals(3))
        {
            m_ListRecvEquipInfo_Accessory.Sort(new Sort.Sort_Equip(Sort.Type.Enchant, upDown, targetHero));
        }
        else if (type.Equals(9))
        {
            m_ListRecvEquipInfo_Etc.Sort(new Sort.Sort_Equip(Sort.Type.Enchant, upDown, targetHero));
        }
    }

    /// <summary>
    /// 비교하여 우선순위 반환
    /// </summary>
    public int Compare(int sort_type, RecvEquipInfo a, RecvEquipInfo b)
    {
        int order = 0;  // 우선순위 정하는 변수
        // Delegates to CompareAttack only when sort_type equals Sort.Type.Code; every other
        // sort_type returns 0, meaning equal.
        if (sort_type.Equals(Sort.Type.Code))
            order = CompareAttack(a, b);

        return order;
    }


    #region Compare

    /// <summary>
    /// 공격력을 비교해서 우선순위 반환(그냥 값 반환 -1:a가 우선, 1:b가 우선) 
    /// </summary>
    public int CompareAttack(RecvEquipInfo a, RecvEquipInfo b)
    {
        // Higher attack ranks first. a=120 and b=80 give -1, a=80 and b=120 give 1, and equal
        // values give 0, so a sort that uses it puts attack in descending order.
        if (a.GetData_Attack() > b.GetData_Attack())
            return -1;
        else if (a.GetData_Attack() < b.GetData_Attack())
            return 1;
        return 0;
    }

    #endregion
    #endregion
}

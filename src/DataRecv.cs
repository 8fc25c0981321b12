/*
 * Holds client-side copies of server response records and answers the UI's questions about them.
 * RecvHotTimeInfoData sorts timed bonus entries into five lists by their dd1 key, then tests them
 * against DataManager's epoch clock to report whether a bonus is active, scale a value by it, or
 * format the time left. RecvInvenData and RecvItemData merge incoming inventory and item lists
 * into stored entries matched by id or code; items whose code starts with the digit 6 go to a
 * separate hero-token list. RecvLoginData, RecvMailData and RecvMetaInfo copy login, mail and meta
 * responses, and RecvMailInfo turns a mail's limit into a localized countdown.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Keeps the received timed bonus entries in one list per kind. Every query compares an entry's
/// durStart and durEnd against the same clock, DataManager.Instance.m_RecvSystemData, so results
/// change as that clock moves even if the lists do not.
/// </summary>
public class RecvHotTimeInfoData
{
	/// <summary>
	/// Each list may hold several windows. A query looks for an entry whose start and end bracket
	/// the current time.
	/// </summary>
	private List<RecvHotTimeInfo> m_EnchantEquipExp = new List<RecvHotTimeInfo>();
	private List<RecvHotTimeInfo> m_PVPWinBonus = new List<RecvHotTimeInfo>();
	private List<RecvHotTimeInfo> m_PVPHonor = new List<RecvHotTimeInfo>();
	private List<RecvHotTimeInfo> m_UnitResearchPrice = new List<RecvHotTimeInfo>();
	private List<RecvHotTimeInfo> m_CraftEquipTime = new List<RecvHotTimeInfo>();

	/// <summary>
	/// Starts every list empty and m_PVPHotTimeType at 0, so queries made before SetData report no
	/// active bonus and leave values unchanged.
	/// </summary>
	public RecvHotTimeInfoData()
	{
		if(m_EnchantEquipExp == null)
		{
			m_EnchantEquipExp = new List<RecvHotTimeInfo>();
		}

		if(m_PVPWinBonus == null)
		{
			m_PVPWinBonus = new List<RecvHotTimeInfo>();
		}

		if(m_PVPHonor == null)
		{
			m_PVPHonor = new List<RecvHotTimeInfo>();
		}
		if(m_UnitResearchPrice == null)
		{
			m_UnitResearchPrice = new List<RecvHotTimeInfo>();
		}
		if(m_CraftEquipTime == null)
		{
			m_CraftEquipTime = new List<RecvHotTimeInfo>();
		}

		m_EnchantEquipExp.Clear();
		m_PVPWinBonus.Clear();
		m_PVPHonor.Clear();
		m_UnitResearchPrice.Clear();
		m_CraftEquipTime.Clear();
		m_PVPHotTimeType = 0;

	}

	/// <summary>
	/// Only SetPVPHotTimeType writes this. SetData does not reset it, so it keeps its value across
	/// data refreshes.
	/// </summary>
	public int m_PVPHotTimeType { get; private set; }
	/// <summary>
	/// Replaces all five lists with the entries in infoList. infoList must not be null, and an
	/// empty list leaves every kind with no active bonus.
	/// </summary>
	public void SetData(List<HotTimeInfo> infoList)
	{
		if(m_EnchantEquipExp == null)
		{
			m_EnchantEquipExp = new List<RecvHotTimeInfo>();
		}

		if(m_PVPWinBonus == null)
		{
			m_PVPWinBonus = new List<RecvHotTimeInfo>();
		}

		if(m_PVPHonor == null)
		{
			m_PVPHonor = new List<RecvHotTimeInfo>();
		}

		if(m_UnitResearchPrice == null)
		{
			m_UnitResearchPrice = new List<RecvHotTimeInfo>();
		}

		if(m_CraftEquipTime == null)
		{
			m_CraftEquipTime = new List<RecvHotTimeInfo>();
		}



		// Clearing first makes each call a full replacement rather than a merge. Without it,
		// calling SetData twice would list each window twice.
		m_EnchantEquipExp.Clear();
		m_PVPWinBonus.Clear();
		m_PVPHonor.Clear();
		m_UnitResearchPrice.Clear();
		m_CraftEquipTime.Clear();
		for(int i = 0; i < infoList.Count; i ++)
		{
			RecvHotTimeInfo _info = new RecvHotTimeInfo(infoList[i]);

			// An entry goes into one list at most, chosen by an exact, case-sensitive match on
			// dd1. Entries whose dd1 matches none of the five keys are dropped.
			if(_info.dd1.Equals("enhanceEquipExp"))
			{
				m_EnchantEquipExp.Add(_info);
			}
			else if(_info.dd1.Equals("pvpWinBonus"))
			{
				m_PVPWinBonus.Add(_info);
			}
			else if(_info.dd1.Equals("pvpHonor"))
			{
				m_PVPHonor.Add(_info);
			}
			else if(_info.dd1.Equals("unitResearchPrice"))
			{
				m_UnitResearchPrice.Add(_info);
			}
			else if(_info.dd1.Equals("craftEquipTime"))
			{
				m_CraftEquipTime.Add(_info);
			}
		}
	}
	public void SetPVPHotTimeType(int type)
	{
		m_PVPHotTimeType = type;
	}

	/// <summary>
	/// Returns 1 if any enchant-exp window contains the current time and 0 otherwise. The int
	/// return matches the other int-valued checks in this class.
	/// </summary>
	public int CheckHotTime_EnchantEquipExp()
	{
		int _value = 0;
		for(int i = 0; i < m_EnchantEquipExp.Count; i ++)
		{
			// The test is inclusive at both ends, so a window counts as active at exactly its
			// start tick and at exactly its end tick.
			if(m_EnchantEquipExp[i].durStart.Ticks <= DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks() && m_EnchantEquipExp[i].durEnd.Ticks >= DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks())
			{
				_value = 1;
				break;
			}
		}
		return _value;
	}

	/// <summary>
	/// Scales exp by the first active window's hottimeValue1 read in thousandths. With exp 200 and
	/// hottimeValue1 1500, the result is 200 × 1.5 = 300. With no active window, exp comes back
	/// unchanged.
	/// </summary>
	public long GetHotTime_EnchantEquipExp(long exp)
	{
		long _value = exp;

		for(int i = 0; i < m_EnchantEquipExp.Count; i ++)
		{
			if(m_EnchantEquipExp[i].durStart.Ticks <= DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks() && m_EnchantEquipExp[i].durEnd.Ticks >= DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks())
			{
				// The cast to long truncates toward zero. For example, exp 333 with value 1500
				// gives 499.5, which becomes 499.
				_value = (long)((double)exp * ((double)(m_EnchantEquipExp[i].hottimeValue1) * 0.001));
				break;
			}
		}
		return _value;
	}

	/// <summary>
	/// Returns the time left in an active window as text, or an empty string if none is active. The
	/// loop does not stop at a match, so when windows overlap, the last active one in list order
	/// sets the text.
	/// </summary>
	public string GetHotTime_EnchantEquipExpTime()
	{
		string _value = string.Empty;

        for (int i = 0; i < m_EnchantEquipExp.Count; i++)
        {
            if (m_EnchantEquipExp[i].durStart.Ticks <= DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks() && m_EnchantEquipExp[i].durEnd.Ticks >= DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks())
            {
				// Subtracting the current epoch time from durEnd gives the remaining span that the
				// branches below format.
				System.TimeSpan _timeSpan = m_EnchantEquipExp[i].durEnd - DataManager.Instance.m_RecvSystemData.GetEpochtime();

                // Only the two largest non-zero units are shown. For example, 1 day 3 hours gives
                // "01d 03h" and 45 minutes 10 seconds gives "45m 10s". Under a minute gives "SSs"
                // alone.
                if (_timeSpan.Days > 0)
                {
                    _value = string.Format("{0:00}d {1:00}h", _timeSpan.Days, _timeSpan.Hours);
                }
                else if (_timeSpan.Hours > 0)
                {
                    _value = string.Format("{0:00}h {1:00}m", _timeSpan.Hours, _timeSpan.Minutes);
                }
                else if (_timeSpan.Minutes > 0)
                {
                    _value = string.Format("{0:00}m {1:00}s", _timeSpan.Minutes, _timeSpan.Seconds);
                }
                else
                {
                    _value = string.Format("{0:00}s", _timeSpan.Seconds);
                }
            }
        }
		return _value;
	}

	/// <summary>
	/// Same inclusive window test as above, but it returns a bool instead of 1 or 0.
	/// </summary>
	public bool CheckHotTime_PVPWinBonus()
	{
		bool _value = false;
		for(int i = 0; i < m_PVPWinBonus.Count; i ++)
		{
			if(m_PVPWinBonus[i].durStart.Ticks <= DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks() && m_PVPWinBonus[i].durEnd.Ticks >= DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks())
			{
				_value = true;
				break;
			}
		}
		return _value;
	}

    /// <summary>
    /// Formats the time left the same way as the enchant-exp text. The last active window in the
    /// list wins.
    /// </summary>
    public string GetHotTime_PVPWinBonusTime()
    {
        string _value = string.Empty;

        for (int i = 0; i < m_PVPWinBonus.Count; i++)
        {
            if (m_PVPWinBonus[i].durStart.Ticks <= DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks() && m_PVPWinBonus[i].durEnd.Ticks >= DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks())
            {
                System.TimeSpan _timeSpan = m_PVPWinBonus[i].durEnd - DataManager.Instance.m_RecvSystemData.GetEpochtime();

                if (_timeSpan.Days > 0)
                {
                    _value = string.Format("{0:00}d {1:00}h", _timeSpan.Days, _timeSpan.Hours);
                }
                else if (_timeSpan.Hours > 0)
                {
                    _value = string.Format("{0:00}h {1:00}m", _timeSpan.Hours, _timeSpan.Minutes);
                }
                else if (_timeSpan.Minutes > 0)
                {
                    _value = string.Format("{0:00}m {1:00}s", _timeSpan.Minutes, _timeSpan.Seconds);
                }
                else
                {
                    _value = string.Format("{0:00}s", _timeSpan.Seconds);
                }
            }
        }
        return _value;
    }

	/// <summary>
	/// True while any PVP honor window contains the current time.
	/// </summary>
	public bool CheckHotTime_PVPHonor()
	{
		bool _value = false;
		for(int i = 0; i < m_PVPHonor.Count; i ++)
		{
			if(m_PVPHonor[i].durStart.Ticks <= DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks() && m_PVPHonor[i].durEnd.Ticks >= DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks())
			{
				_value = true;
				break;
			}
		}
		return _value;
	}

	/// <summary>
	/// Countdown text for the active PVP honor window. An empty string means none is active.
	/// </summary>
	public string GetHotTime_PVPHonorTime()
	{
		string _value = string.Empty;

		for(int i = 0; i < m_PVPHonor.Count; i ++)
		{
			if(m_PVPHonor[i].durStart.Ticks <= DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks() && m_PVPHonor[i].durEnd.Ticks >= DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks())
			{
                System.TimeSpan _timeSpan = m_PVPHonor[i].durEnd - DataManager.Instance.m_RecvSystemData.GetEpochtime();

                if (_timeSpan.Days > 0)
                {
                    _value = string.Format("{0:00}d {1:00}h", _timeSpan.Days, _timeSpan.Hours);
                }
                else if (_timeSpan.Hours > 0)
                {
                    _value = string.Format("{0:00}h {1:00}m", _timeSpan.Hours, _timeSpan.Minutes);
                }
                else if (_timeSpan.Minutes > 0)
                {
                    _value = string.Format("{0:00}m {1:00}s", _timeSpan.Minutes, _timeSpan.Seconds);
                }
                else
                {
                    _value = string.Format("{0:00}s", _timeSpan.Seconds);
                }
			}
		}
		return _value;
	}
	
	/// <summary>
	/// Returns 1 if a unit-research-price window is active and 0 otherwise.
	/// </summary>
	public int CheckHotTime_UnitResearchPrice()
	{
		int _value = 0;
		for(int i = 0; i < m_UnitResearchPrice.Count; i ++)
		{
			if(m_UnitResearchPrice[i].durStart.Ticks <= DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks() && m_UnitResearchPrice[i].durEnd.Ticks >= DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks())
			{
				_value = 1;
				break;
			}
		}
		return _value;
	}
	
	/// <summary>
	/// type picks the factor: 1 uses hottimeValue1 and 2 uses hottimeValue2, both read in
	/// thousandths. For example, value 1000 with hottimeValue2 800 gives 800. Any other type
	/// returns value unchanged, even during an active window.
	/// </summary>
	public long GetHotTime_UnitResearchPrice(int type, long value)
	{
		long _value = value;
		
		for(int i = 0; i < m_UnitResearchPrice.Count; i ++)
		{
			if(m_UnitResearchPrice[i].durStart.Ticks <= DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks() && m_UnitResearchPrice[i].durEnd.Ticks >= DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks())
			{
				if(type == 1)
				{
					_value = (long)((double)value * ((double)(m_UnitResearchPrice[i].hottimeValue1) * 0.001));
				}
				else if(type == 2)
				{
					_value = (long)((double)value * ((double)(m_UnitResearchPrice[i].hottimeValue2) * 0.001));
				}
				// Only the first active window in list order is applied, whichever type branch
				// ran.
				break;
			}
		}
		return _value;
	}
	
	/// <summary>
	/// Countdown text for the active unit-research-price window. With overlapping windows, the last
	/// active one sets the text.
	/// </summary>
	public string GetHotTime_UnitResearchPriceTime()
	{
		string _value = string.Empty;
		
		for(int i = 0; i < m_UnitResearchPrice.Count; i ++)
		{
			if(m_UnitResearchPrice[i].durStart.Ticks <= DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks() && m_UnitResearchPrice[i].durEnd.Ticks >= DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks())
			{
				System.TimeSpan _timeSpan = m_UnitResearchPrice[i].durEnd - DataManager.Instance.m_RecvSystemData.GetEpochtime();
				if(_timeSpan.Days > 0)
				{
					_value = string.Format("{0:00}d {1:00}h", _timeSpan.Days, _timeSpan.Hours);
				}
				else if(_timeSpan.Hours > 0)
				{
					_value = string.Format("{0:00}h {1:00}m", _timeSpan.Hours, _timeSpan.Minutes);
				}
				else if(_timeSpan.Minutes > 0)
				{
					_value = string.Format("{0:00}m {1:00}s", _timeSpan.Minutes, _timeSpan.Seconds);
				}
				else
				{
					_value = string.Format("{0:00}s", _timeSpan.Seconds);
				}
			}
		}
		return _value;
	}
	
	/// <summary>
	/// Returns 1 while a craft-equip-time window is active and 0 otherwise. No scaling method
	/// exists for this kind here.
	/// </summary>
	public int CheckHotTime_CraftEquipTime()
	{
		int _value = 0;
		for(int i = 0; i < m_CraftEquipTime.Count; i ++)
		{
			if(m_CraftEquipTime[i].durStart.Ticks <= DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks() && m_CraftEquipTime[i].durEnd.Ticks >= DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks())
			{
				_value = 1;
				break;
			}
		}
		return _value;
	}
	
	/// <summary>
	/// Countdown text for the active craft-equip-time window, or an empty string.
	/// </summary>
	public string GetHotTime_CraftEquipTimeTime()
	{
		string _value = string.Empty;
		
		for(int i = 0; i < m_CraftEquipTime.Count; i ++)
		{
			if(m_CraftEquipTime[i].durStart.Ticks <= DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks() && m_CraftEquipTime[i].durEnd.Ticks >= DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks())
			{
				System.TimeSpan _timeSpan = m_CraftEquipTime[i].durEnd - DataManager.Instance.m_RecvSystemData.GetEpochtime();
				if(_timeSpan.Days > 0)
				{
					_value = string.Format("{0:00}d {1:00}h", _timeSpan.Days, _timeSpan.Hours);
				}
				else if(_timeSpan.Hours > 0)
				{
					_value = string.Format("{0:00}h {1:00}m", _timeSpan.Hours, _timeSpan.Minutes);
				}
				else if(_timeSpan.Minutes > 0)
				{
					_value = string.Format("{0:00}m {1:00}s", _timeSpan.Minutes, _timeSpan.Seconds);
				}
				else
				{
					_value = string.Format("{0:00}s", _timeSpan.Seconds);
				}
			}
		}
		return _value;
	}
}

/// <summary>
/// Holds the inventory entries received from the server, matched by their iid.
/// </summary>
public class RecvInvenData
{
    public List<RecvInvenInfo> m_List_Inven;
	
	public RecvInvenData()
	{
		m_List_Inven = new List<RecvInvenInfo>();
	}
	
	/// <summary>
	/// Appends every entry in list without clearing or checking for matching ids. Calling it again
	/// with the same data therefore leaves duplicates.
	/// </summary>
	public void SetData(List<InvenInfo> list)
	{
		if(m_List_Inven == null)
		{
			m_List_Inven = new List<RecvInvenInfo>();
		}
		
		for(int i = 0; i < list.Count; i ++)
		{
			RecvInvenInfo _info = new RecvInvenInfo(list[i]);
			m_List_Inven.Add(_info);
		}
	}

	/// <summary>
	/// Updates an existing entry or appends a new one, keyed on iid.
	/// </summary>
	public void SetInvenAddItem(InvenInfo info)
	{
		bool _state = false;
		
		for(int i = 0; i < m_List_Inven.Count; i ++)
		{
			// Matching is on m_nID (iid), not on the item code, so two entries with the same code
			// but different ids stay separate.
			if(m_List_Inven[i].m_nID.Equals(info.iid))
			{
				// The count is overwritten with info.cnt, not added to it. The stored opt is left
				// as it was.
				m_List_Inven[i].SetItemCount(info.cnt);
				_state = true;
				break;
			}
		}
		
		if(!_state)
		{
			RecvInvenInfo _info = new RecvInvenInfo(info);
			m_List_Inven.Add(_info);
		}
	}
}

/// <summary>
/// A mutable view of one InvenInfo. The id and code are fixed after construction, while the count
/// and option can be changed through the setters.
/// </summary>
public class RecvInvenInfo
{
    public RecvInvenInfo(InvenInfo info)
    {
        m_nID = info.iid;

        m_nCode = info.code;

        m_nCount = info.cnt;
        
        m_nOpt = info.opt;
    }

    public int m_nID { get; private set; }

    public long m_nCode { get; private set; }

    public int m_nCount { get; private set; }

    public int m_nOpt { get; private set; }
    
    public void SetItemCount(int count)
    {
        m_nCount = count;
    }
	
	public void SetItemOpt(int opt)
    {
        m_nOpt = opt;
    }
}

/// <summary>
/// Holds regular items and hero tokens in separate lists keyed by item code, plus a list of newly
/// received items filled by SetNewData.
/// </summary>
public class RecvItemData
{
    

    /// <summary>
    /// Regular items go here, every code whose first digit is not 6.
    /// </summary>
    public List<RecvItemInfo> m_List_Item;
	public List<RecvItemInfo> m_List_NewItem;
    public List<RecvItemInfo> m_List_HeroToken;

    public RecvItemData()
    {
        m_List_Item = new List<RecvItemInfo>();
        m_List_NewItem = new List<RecvItemInfo>();
        m_List_HeroToken = new List<RecvItemInfo>();
    }

    /// <summary>
    /// Merges list into the stored items by code. Set start to true on the initial load so new
    /// entries are not flagged as new. Set addItem to true to add the received counts to existing
    /// ones instead of replacing them.
    /// </summary>
    public void SetData(List<ItemInfo> list, bool start = false, bool addItem = false)
    {
        if(m_List_Item == null)
        {
            m_List_Item = new List<RecvItemInfo>();
        }
		
		if(m_List_NewItem == null)
        {
            m_List_NewItem = new List<RecvItemInfo>();
        }

        for (int i = 0; i < list.Count; i ++)
        {
            RecvItemInfo _info = new RecvItemInfo(list[i]);

            // The category is the first decimal digit of the code. For example, 6001 gives 6 and
            // 1203 gives 1.
            int _itemType = System.Convert.ToInt32(_info.m_nCode.ToString().Substring(0, 1));

            if (_itemType.Equals(6))
            {
                bool _exist = false;

                // Looks up an existing hero token by code. A match is updated in place rather than
                // added again.
                for (int j = 0; j < m_List_HeroToken.Count; j++)
                {
                    if (m_List_HeroToken[j].m_nCode.Equals(_info.m_nCode))
                    {
                        _exist = true;
						// Any entry that is received again loses its new flag, whatever else
						// happens.
						m_List_HeroToken[j].SetIsNew(false);
						// With addItem, a stored 5 plus a received 3 gives 8. Without it, the
						// stored count becomes 3.
						if(addItem)
						{
							m_List_HeroToken[j].SetAddItemCount(_info.m_nCount);
						}
						else
						{
							m_List_HeroToken[j].SetItemCount(_info.m_nCount);
						}
                        break;
                    }
                }

                // A hero token not yet stored is added only if its count is positive. Regular
                // items below are added even with a zero count.
                if (!_exist && _info.m_nCount > 0)
                {
					// Entries added during the initial load are not flagged as new. Entries added
					// later are, until they are received again.
					if(start)
					{
						_info.SetIsNew(false);
					}
					else
					{
						_info.SetIsNew(true);
					}
                    m_List_HeroToken.Add(_info);
                }
            }
            else
            {
                bool _exist = false;

                for (int j = 0; j < m_List_Item.Count; j++)
                {
                    if (m_List_Item[j].m_nCode.Equals(_info.m_nCode))
                    {
                        _exist = true;
						m_List_Item[j].SetIsNew(false);
						if(addItem)
						{
							m_List_Item[j].SetAddItemCount(_info.m_nCount);
						}
						else
						{
							m_List_Item[j].SetItemCount(_info.m_nCount);
						}
                        break;
                    }
                }

                if (!_exist)
                {
					if(start)
					{
						_info.SetIsNew(false);
					}
					else
					{
						_info.SetIsNew(true);
					}
                    m_List_Item.Add(_info);
                }
            }
        }
    }

	/// <summary>
	/// Returns, for each code in list, how much its count differs from the stored count, without
	/// changing any stored state. With 10 stored and t of 15, it returns t = 5. Codes not stored
	/// pass through as received.
	/// </summary>
	public List<ItemInfo> CheckData(List<ItemInfo> list, bool addItem = false)
	{
		List<ItemInfo> _list = new List<ItemInfo>();
		for (int i = 0; i < list.Count; i ++)
		{
			ItemInfo _data = list[i];
			// Classifies by the first digit of c, the same way SetData does, so each code is
			// compared against the list SetData would use.
			int _itemType = System.Convert.ToInt32(_data.c.ToString().Substring(0, 1));
			
			if (_itemType.Equals(6))
			{
				bool _exist = false;

				for (int j = 0; j < m_List_HeroToken.Count; j++)
				{
					if (m_List_HeroToken[j].m_nCode.Equals((long)list[i].c))
					{
						_exist = true;
						ItemInfo _info = new ItemInfo();
						_info.c = list[i].c;
						// The difference can be zero or negative when the incoming total is not
						// above the stored count.
						_info.t = list[i].t - m_List_HeroToken[j].m_nCount;
						_list.Add(_info);
						break;
					}
				}

				// An unknown hero token is reported only if its count is positive, matching the
				// rule SetData uses for adding tokens.
				if (!_exist)
				{
					if(list[i].t > 0)
					{
						_list.Add(list[i]);
					}
				}
			}
			else
			{
				bool _exist = false;

				for (int j = 0; j < m_List_Item.Count; j++)
				{
					if (m_List_Item[j].m_nCode.Equals((long)list[i].c))
					{
						_exist = true;
						ItemInfo _info = new ItemInfo();
						_info.c = list[i].c;
						_info.t = list[i].t - m_List_Item[j].m_nCount;
						_list.Add(_info);
						break;
					}
				}

				// Unknown regular items are reported even when t is zero or less.
				if (!_exist)
				{
					_list.Add(list[i]);
				}
			}
		}
		return _list;
	}

    /// <summary>
    /// Always appends a new entry, even if an item with the same code exists, and never sorts
    /// hero-token codes into the token list.
    /// </summary>
    public void AddItem(ItemInfo item)
    {
        if(m_List_Item == null)
        {
            m_List_Item = new List<RecvItemInfo>();
        }

        RecvItemInfo _info = new RecvItemInfo(item);

        m_List_Item.Add(_info);
    }

    /// <summary>
    /// Merges list into the regular-item list only. A matching code has its data refreshed, and an
    /// unknown code is appended with its new flag false.
    /// </summary>
    public void AddData(List<ItemInfo> list)
    {
        for(int i = 0; i < list.Count; i ++)
        {
            bool _exist = false;

            for (int j = 0; j < m_List_Item.Count; j++)
            {
                if (m_List_Item[j].m_nCode.Equals((long)list[i].c))
                {
                    // RefreshData replaces the count outright, so this behaves like SetData with
                    // addItem false but leaves the new flag unchanged.
                    m_List_Item[j].RefreshData(list[i]);
                    _exist = true;
                    break;
                }
            }

            if (!_exist)
            {
                m_List_Item.Add(new RecvItemInfo(list[i]));
            }
        }
    }

    /// <summary>
    /// Returns the first regular item with this code, or null if none. Hero tokens are not
    /// searched.
    /// </summary>
    public RecvItemInfo GetItemInfo(long itemCode)
    {
        RecvItemInfo _info = null;

        for(int i = 0; i < m_List_Item.Count; i ++)
        {
            if(m_List_Item[i].m_nCode.Equals(itemCode))
            {
                _info = m_List_Item[i];
                break;
            }
        }

        return _info;
    }

    /// <summary>
    /// Searches only the hero-token list and returns null if nothing matches.
    /// </summary>
    public RecvItemInfo GetItemInfo_Token(long itemCode)
    {
        RecvItemInfo _info = null;

        for (int i = 0; i < m_List_HeroToken.Count; i++)
        {
            if (m_List_HeroToken[i].m_nCode.Equals(itemCode))
            {
                _info = m_List_HeroToken[i];
                break;
            }
        }

        return _info;
    }
	
	/// <summary>
	/// Looks in the regular list first and falls back to the token list, so a code present in both
	/// resolves to the regular entry.
	/// </summary>
	public RecvItemInfo GetItemInfo_Total(long itemCode)
    {
		RecvItemInfo _info = GetItemInfo(itemCode);
		
		if(_info == null)
		{
			_info = GetItemInfo_Token(itemCode);
		}
        return _info;
    }

    /// <summary>
    /// Removes at most one entry: the first regular item with this code, or else the first hero
    /// token with it. A code not found in either list is ignored.
    /// </summary>
    public void RemoveItem(long code)
    {
        bool _state = false;
        for (int i = 0; i < m_List_Item.Count; i++)
        {
            if (m_List_Item[i].m_nCode.Equals(code))
            {
                m_List_Item.RemoveAt(i);
                _state = true;
                break;
            }
        }

        if (!_state)
        {
            for (int i = 0; i < m_List_HeroToken.Count; i++)
            {
                if (m_List_HeroToken[i].m_nCode.Equals(code))
                {
                    m_List_HeroToken.RemoveAt(i);
                    _state = true;
                    break;
                }
            }
        }
    }
	/// <summary>
	/// Appends every entry in list to m_List_NewItem without deduplication, and never touches the
	/// regular or token lists.
	/// </summary>
	public void SetNewData(List<ItemInfo> list)
    {
		if(m_List_NewItem == null)
        {
            m_List_NewItem = new List<RecvItemInfo>();
        }

        for (int i = 0; i < list.Count; i ++)
        {
            RecvItemInfo _info = new RecvItemInfo(list[i]);
			m_List_NewItem.Add(_info);
		}
	}
}

/// <summary>
/// A mutable view of one ItemInfo, where c is the item code and t the count, plus a new flag for
/// the UI.
/// </summary>
public class RecvItemInfo
{
    public RecvItemInfo(ItemInfo info)
    {
        m_nCode = info.c;

        m_nCount = info.t;
		
		// New entries start unflagged. RecvItemData.SetData sets the flag explicitly when it adds
		// an entry.
		m_IsNew = false;
    }

    public long m_nCode { get; private set; }

    public int m_nCount { get; private set; }
	
    public bool m_IsNew { get; private set; }

    public void SetItemCount(int count)
    {
        m_nCount = count;
    }
	
	/// <summary>
	/// Adds to the count rather than replacing it. For example, a stored 4 with count 2 gives 6.
	/// </summary>
	public void SetAddItemCount(int count)
    {
        m_nCount += count;
    }
	
	public void SetIsNew(bool state)
	{
		m_IsNew = state;
	}

    /// <summary>
    /// Unlike the setters, this can also change the code. It does not touch the new flag.
    /// </summary>
    public void RefreshData(ItemInfo info)
    {
        m_nCode = info.c;
        m_nCount = info.t;
    }
	
	/// <summary>
	/// The name and description come from the localization table under the item type, keyed by the
	/// item code.
	/// </summary>
	public string GetData_Name()
	{
		return LocalizationManager.Instance.GetTextValue(m_nCode, LanguageDefine.Type.Item, LanguageDefine.StringType.name);
	}
	
	public string GetData_UnitName()
	{
		return LocalizationManager.Instance.GetTextValue(m_nCode, LanguageDefine.Type.Unit, LanguageDefine.StringType.name);
	}
	
	public string GetData_Desc()
    {
        return LocalizationManager.Instance.GetTextValue(m_nCode, LanguageDefine.Type.Item, LanguageDefine.StringType.desc);
    }
	
	/// <summary>
	/// True when the code's first decimal digit is 6, the same rule RecvItemData uses to place
	/// entries in the token list.
	/// </summary>
	public bool GetItemType_HeroToken()
	{
		int _itemType = System.Convert.ToInt32(m_nCode.ToString().Substring(0, 1));
		
		if (_itemType.Equals(6))
		{
			return true;
		}
		return false;
	}

    /// <summary>
    /// For a hero token, converts the token code to a hero code, looks up that hero, then looks up
    /// its model and returns the model's code name. Any failed step, or a non-token code, gives an
    /// empty string.
    /// </summary>
    public string GetHeroToken_HeroIcon()
    {
        if (GetItemType_HeroToken())
        {
            long _heroCode = CommonDefine.UI.Item.ConvertTokenToHero(m_nCode.ToString());
            heroInfo _heroInfo = null;
            if(TableManager.Get().m_HeroInfoTable.GetData(_heroCode, out _heroInfo))
            {
                modelInfo _modelInfo = null;
                if (TableManager.Get().m_ModelInfoTable.GetData(_heroInfo.modelCode, out _modelInfo))
                {
                    return _modelInfo.modelCodeName;
                }
                return string.Empty;
            }
            return string.Empty;
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the type field of the hero the token maps to, or an empty string for non-tokens or
    /// missing heroes.
    /// </summary>
    public string GetHeroToken_HeroType()
    {
        if (GetItemType_HeroToken())
        {
            long _heroCode = CommonDefine.UI.Item.ConvertTokenToHero(m_nCode.ToString());
            heroInfo _heroInfo = null;
            if (TableManager.Get().m_HeroInfoTable.GetData(_heroCode, out _heroInfo))
            {
                if(_heroInfo != null)
                {
                    return _heroInfo.type;
                }
                return string.Empty;
            }
            return string.Empty;
        }
        return string.Empty;
    }

    /// <summary>
    /// Treats m_nCode as a unit code. If both the unit and its model are found, it returns the
    /// model's code name, and otherwise an empty string.
    /// </summary>
    public string GetUnit_Icon()
    {
        string _updateIconCode = string.Empty;

        unitInfo _unitInfo = null;
        if (TableManager.Get().m_UnitInfoTable.GetData(m_nCode, out _unitInfo))
        {
            if (_unitInfo != null)
            {
                modelInfo _modelInfo = null;
                if (TableManager.Get().m_ModelInfoTable.GetData(_unitInfo.modelCode, out _modelInfo))
                {
                    _updateIconCode = _modelInfo.modelCodeName;
                }
            }
        }
        return _updateIconCode;
    }

    /// <summary>
    /// Returns the unit's type, or an empty string when the unit table has no entry for this code.
    /// </summary>
    public string GetUnit_Type()
    {
        unitInfo _unitInfo = null;
        if (TableManager.Get().m_UnitInfoTable.GetData(m_nCode, out _unitInfo))
        {
            return _unitInfo.type;
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the unit's cost, or 0 when the code is not in the unit table.
    /// </summary>
    public int GetUnit_Cost()
    {
        unitInfo _unitInfo = null;
        if (TableManager.Get().m_UnitInfoTable.GetData(m_nCode, out _unitInfo))
        {
            return _unitInfo.cost;
        }
        return 0;
    }
}

/// <summary>
/// Holds the login response: the game address, session id, user id and platform types, plus the
/// session id saved from the previous login.
/// </summary>
public class RecvLoginData
{
    public RecvLoginData()
    {
        
    }

    public string m_strGameAddress { get; private set; }

    public string m_strSessionID { get; private set; }

    public string m_strSessionIDOld { get; private set; }

    public int m_nPlayerUserID { get; private set; }

    public List<int> m_nPlatformTypes { get; private set; }

   

    /// <summary>
    /// Copies the response and rotates the session id kept in PlayerPrefs under "OLD_SID".
    /// </summary>
    public void SetData(Recv_Login data)
    {
        m_strGameAddress = data.gameaddr;
        m_strSessionID = data.sid;
        m_nPlayerUserID = data.uid;
        m_nPlatformTypes = data.ptypes;
        // The saved value must be read before it is overwritten. Otherwise m_strSessionIDOld would
        // hold the current id. With no saved key, such as on first launch, it keeps its previous
        // value, which is null on a fresh instance.
        if(PlayerPrefs.HasKey("OLD_SID"))
		{
			m_strSessionIDOld = PlayerPrefs.GetString("OLD_SID");
		}
		// Storing the new id here makes it the old id returned by the next SetData. PlayerPrefs
		// keeps it between app runs.
		PlayerPrefs.SetString("OLD_SID", m_strSessionID);
	}

    /// <summary>
    /// 정보 삭제 처리.
    /// </summary>
    /// <returns>삭제 여부, 정보가 없으면 false, 정보가 있으면 true.</returns>
    public bool Clear()
    {
        // m_strGameAddress stands in for all the login fields when deciding whether anything is
        // stored. m_strSessionIDOld and the saved PlayerPrefs value are left as they are.
        if (m_strGameAddress != null)
        {
            m_strGameAddress = null;
            m_strSessionID   = null;
            m_nPlayerUserID  = 0;
            m_nPlatformTypes = null;
            return true;
        }
        return false;
    }
}

/// <summary>
/// Holds the current mail list and a flag that only SetRecvMailState changes.
/// </summary>
public class RecvMailData
{
	public List<RecvMailInfo> m_Mail_List;
	public bool m_RecvMailState;

    public RecvMailData()
    {
		m_RecvMailState = false;
        if (m_Mail_List == null)
        {
            m_Mail_List = new List<RecvMailInfo>();
        }
    }

    /// <summary>
    /// Rebuilds the list from mailList. Earlier entries are discarded, so the result always mirrors
    /// the last response.
    /// </summary>
    public void SetData(List<Mail_Get> mailList)
    {
        if (m_Mail_List == null)
        {
            m_Mail_List = new List<RecvMailInfo>();
        }

        m_Mail_List.Clear();
        
        for (int i = 0; i < mailList.Count; i++)
        {
            m_Mail_List.Add(new RecvMailInfo(mailList[i]));
        }

    }
	
	public void SetRecvMailState(bool state)
	{
		m_RecvMailState = state;
	}
}

/// <summary>
/// One mail: its id, code, rewards and parameters, plus an expiry time computed locally from the
/// limit in seconds.
/// </summary>
public class RecvMailInfo
{
	/// <summary>
	/// Updated by each GetTime call on a time-limited mail, so it holds the remaining span as of
	/// the last call.
	/// </summary>
	public System.TimeSpan m_TimeSpan;
	private System.DateTime m_DateTime;
	public RecvMailInfo(Mail_Get info)
    {
        m_Id = info.i;

        m_Code = info.c;

        m_nTime = info.l;
		
		// The deadline is fixed on the device clock when the object is built. Later countdowns do
		// not depend on any server time.
		m_DateTime = System.DateTime.Now.AddSeconds(m_nTime);
		
        m_Reward = info.r;
		
		// A limit of zero or less marks the mail as having no time limit.
		if(m_nTime > 0)
		{
			m_LimitState = true;
		}
		else
		{
			m_LimitState = false;
		}

        // p is parsed as a flat JSON array of alternating code and count strings. For example,
        // ["101","5","102","3"] becomes (101, 5) and (102, 3).
        ZALRANEX.JSON.JSONArray _jsonArray = ZALRANEX.JSON.JSONArray.Parse(info.p);
        int _jsonArrayIndex = 0;
        List<ItemInfo> _tempData = new List<ItemInfo>();
        // Integer division drops a trailing unpaired element, so an array of 5 yields two pairs.
        for (int i = 0; i < _jsonArray.Length / 2; ++i)
        {
            int _codeValue = System.Convert.ToInt32(_jsonArray[_jsonArrayIndex].Str);
            int _countValue = System.Convert.ToInt32(_jsonArray[_jsonArrayIndex + 1].Str);

            ItemInfo _costInfo = new ItemInfo();
            _costInfo.c = _codeValue;
            _costInfo.t = _countValue;

            _tempData.Add(_costInfo);

            _jsonArrayIndex += 2;
        }
        
        m_Parameters = _tempData;
	}

	public int m_Id { get; private set; }

	public int m_Code { get; private set; }

	public double m_nTime { get; private set; }

	public List<ItemInfo> m_Reward { get; private set; }
    
    public List<ItemInfo> m_Parameters { get; private set; }
	
	public bool m_LimitState { get; private set; }
	
	/// <summary>
	/// Returns localized text for the time left. It also refreshes m_nTime and m_TimeSpan, and
	/// clears m_LimitState once the deadline passes.
	/// </summary>
	public string GetTime()
	{
		string _timeValue = string.Empty;
		if(m_LimitState)
		{
			
			// Recomputed on every call against the device clock, so the text counts down between
			// calls.
			m_TimeSpan = m_DateTime - System.DateTime.Now;
			m_nTime = m_TimeSpan.TotalSeconds;
			// The first call after expiry returns text 1006 and clears the limit flag. Every later
			// call takes the else branch and returns text 1007.
			if(m_nTime <= 0)
			{
				m_LimitState = false;
				_timeValue = LocalizationManager.Instance.GetTextValue(1006, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			}
			else if(m_TimeSpan.Days > 0)
			{
				// Each format text is looked up by its id and filled with the largest non-zero
				// unit and all smaller ones. For example, 2 days 4 hours gives days, hours,
				// minutes and seconds.
				_timeValue = string.Format(LocalizationManager.Instance.GetTextValue(1000, LanguageDefine.Type.Common, LanguageDefine.StringType.name), m_TimeSpan.Days, m_TimeSpan.Hours, m_TimeSpan.Minutes, m_TimeSpan.Seconds);
			}
			else if(m_TimeSpan.Hours > 0)
			{
				_timeValue = string.Format(LocalizationManager.Instance.GetTextValue(1001, LanguageDefine.Type.Common, LanguageDefine.StringType.name), m_TimeSpan.Hours, m_TimeSpan.Minutes, m_TimeSpan.Seconds);
			}
			else if(m_TimeSpan.Minutes > 0)
			{
				_timeValue = string.Format(LocalizationManager.Instance.GetTextValue(1002, LanguageDefine.Type.Common, LanguageDefine.StringType.name), m_TimeSpan.Minutes, m_TimeSpan.Seconds);
			}
			else
			{
				_timeValue = string.Format(LocalizationManager.Instance.GetTextValue(1003, LanguageDefine.Type.Common, LanguageDefine.StringType.name), m_TimeSpan.Seconds);
			}
		}
		else
		{
			// Used both for mails with no limit and for mails whose limit has already run out.
			_timeValue = LocalizationManager.Instance.GetTextValue(1007, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
		}
		return _timeValue;
	}
}

/// <summary>
/// Holds the fields of the meta response. Each property stays at its default until SetData is
/// called.
/// </summary>
public class RecvMetaInfo
{
    public RecvMetaInfo()
    {
        
    }

    public int m_Resource_Version { get; private set; }

    public int m_Status { get; private set; }

    public string m_Message { get; private set; }

    public string m_Patch_Url { get; private set; }

    public string m_cdn { get; private set; }
	
	public long m_purity { get; private set; }

    /// <summary>
    /// Copies every field of info as received, with no checks or conversion.
    /// </summary>
    public void SetData(Recv_MetaInfo info)
    {
        m_Resource_Version = info.resver;

        m_Status = info.status;

        m_Message = info.message;

        m_Patch_Url = info.url;

        m_cdn = info.cdn;
		
		m_purity = info.purity;
    }
}

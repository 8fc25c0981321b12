using System;
using System.Collections.Generic;

public class RecvHeroData
{
	/// <summary>
	/// Holds every hero entry. The sort methods assign a new list here when the AI deck panel is
	/// visible, so a reference taken earlier from GetListRecvHeroInfo keeps the old order.
	/// </summary>
	public List<RecvHeroInfo> m_ListRecvHeroInfo;

	public RecvHeroData()
	{
		m_ListRecvHeroInfo = new List<RecvHeroInfo>();
	}

	/// <summary>
	/// Reads the flag from the first entry whose code matches exactly. An unknown code gives false,
	/// the same as a hero that is known but not flagged.
	/// </summary>
	public bool CheckIsIng(int herocode)
	{
		for(int i = 0; i < m_ListRecvHeroInfo.Count; ++i)
		{
			if(m_ListRecvHeroInfo[i].m_nCode == herocode)
			{
				return m_ListRecvHeroInfo[i].m_Is_eIng;
			}
		}

		return false;
	}

	/// <summary>
	/// Clears the flag on every entry and then sets it again for codes found in heroes. The call
	/// therefore replaces the flag state rather than adding to it. Codes in heroes that match no
	/// entry are ignored.
	/// </summary>
	public void SetExploreIng(List<int> heroes)
	{
		for(int i = 0; i < m_ListRecvHeroInfo.Count; ++i)
		{
			m_ListRecvHeroInfo[i].m_Is_eIng = false;
			for(int j = 0; j < heroes.Count; ++j)
			{
				if(m_ListRecvHeroInfo[i].m_nCode == heroes[j])
				{
					m_ListRecvHeroInfo[i].m_Is_eIng = true;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Works like SetExploreIng: every PVP flag is reset, and only entries whose code exactly
	/// equals one in heroes are marked again.
	/// </summary>
	public void SetUsedPVP(List<int> heroes)
	{
		for(int i = 0; i < m_ListRecvHeroInfo.Count; ++i)
		{
			m_ListRecvHeroInfo[i].m_Is_Used_PVP = false;
			for(int j = 0; j < heroes.Count; ++j)
			{
				if(m_ListRecvHeroInfo[i].m_nCode == heroes[j])
				{
					m_ListRecvHeroInfo[i].m_Is_Used_PVP = true;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Unlike the PVP version, the match goes through IsSameBaseHero and not exact equality. A held
	/// hero that shares a base with any listed code is marked as used by AI.
	/// </summary>
	public void SetUsedAI(List<int> heroes)
	{
		for(int i = 0; i < m_ListRecvHeroInfo.Count; ++i)
		{
			m_ListRecvHeroInfo[i].m_Is_Used_AI = false;
			for(int j = 0; j < heroes.Count; ++j)
			{
				if(CommonDefine.Hero.IsSameBaseHero(m_ListRecvHeroInfo[i].m_nCode, heroes[j]))
				{
					m_ListRecvHeroInfo[i].m_Is_Used_AI = true;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Appends with no duplicate check, so calling it twice with one code leaves two entries.
	/// </summary>
	public void SetData(int heroCode)
	{
		RecvHeroInfo mData = new RecvHeroInfo(heroCode, true);
		SetListRecvHeroInfo(mData);
	}

	/// <summary>
	/// Empties the list in place, so other holders of the same list see it cleared. Entries are
	/// then appended without deduplication, so repeated codes in heroes produce repeated entries.
	/// </summary>
	public void SetData(List<HeroInfo> heroes)
	{
		if ( m_ListRecvHeroInfo == null )
			m_ListRecvHeroInfo = new List<RecvHeroInfo> ();
		m_ListRecvHeroInfo.Clear();
		for ( int i = 0; i < heroes.Count; i++ )
		{
			RecvHeroInfo tmpHero = new RecvHeroInfo( heroes[i] );
			SetListRecvHeroInfo(tmpHero);
		}
	}

	/// <summary>
	/// Refreshes an existing entry in place when the code is already held. Otherwise it adds a new
	/// entry only if the hero info table knows the code. It returns null when the code is neither
	/// held nor in the table.
	/// </summary>
	public RecvHeroInfo SetData(HeroInfo hero)
	{
		if (m_ListRecvHeroInfo == null)
			m_ListRecvHeroInfo = new List<RecvHeroInfo>();

		// Lookup is by exact code; the ModelCode fallback in RefreshData is not used here.
		RecvHeroInfo recvHeroInfo = GetRecvHeroInfo(hero.c);
		if (recvHeroInfo != null)
		{
			recvHeroInfo.RefreshData(hero);
		}
		else
		{
			heroInfo data = null;
			TableManager.Get().m_HeroInfoTable.GetData(hero.c, out data);
			if (data != null)
			{
				recvHeroInfo = new RecvHeroInfo(hero);
				SetData(recvHeroInfo);
			}
		}
		return recvHeroInfo;
	}

	/// <summary>
	/// Never adds entries. If no entry has the exact code, the table row for that code supplies a
	/// modelCode, and the first held entry with that model code is refreshed from hero. It returns
	/// null if both lookups fail.
	/// </summary>
	public RecvHeroInfo RefreshData(HeroInfo hero)
	{
		if (m_ListRecvHeroInfo == null)
			m_ListRecvHeroInfo = new List<RecvHeroInfo>();

		RecvHeroInfo recvHeroInfo = GetRecvHeroInfo(hero.c);
		if (recvHeroInfo != null) {
			recvHeroInfo.RefreshData(hero);
		} else {
			heroInfo data = null;
			TableManager.Get().m_HeroInfoTable.GetData(hero.c, out data);
			if (data != null)
			{
				recvHeroInfo = GetRecvHeroInfo_ModelCode(data.modelCode);
				if (recvHeroInfo != null)
				{
					recvHeroInfo.RefreshData(hero);
				}
			}
		}
		return recvHeroInfo;
	}

	/// <summary>
	/// Keeps codes unique. A matching entry is replaced at its current index, so list order is
	/// kept; a new code goes to the end.
	/// </summary>
	public void SetData(RecvHeroInfo hero)
	{
		if ( m_ListRecvHeroInfo == null )
			m_ListRecvHeroInfo = new List<RecvHeroInfo> ();
		bool dupli = false;
		for ( int i = 0; i < m_ListRecvHeroInfo.Count; i++ )
		{
			if ( m_ListRecvHeroInfo[i].m_nCode.Equals( hero.m_nCode ) )
			{
				dupli = true;
				m_ListRecvHeroInfo[i] = hero;
				break;
			}
		}
		if ( !dupli )
			m_ListRecvHeroInfo.Add( hero );
	}

	/// <summary>
	/// A plain append, with none of the duplicate checking done by SetData(RecvHeroInfo).
	/// </summary>
	public void SetListRecvHeroInfo(RecvHeroInfo data)
	{
		if ( m_ListRecvHeroInfo == null )
			m_ListRecvHeroInfo = new List<RecvHeroInfo> ();
		m_ListRecvHeroInfo.Add (data);
	}

	/// <summary>
	/// Returns the live list itself, not a copy.
	/// </summary>
	public List<RecvHeroInfo> GetListRecvHeroInfo()
	{
		return m_ListRecvHeroInfo;
	}

	/// <summary>
	/// Wraps around. With three entries, a code at index 0 gives index -1 and returns element 2,
	/// while a code at index 2 returns element 1. An unknown code leaves index at 0 and returns
	/// element 0. An empty list makes the indexer throw.
	/// </summary>
	public RecvHeroInfo GetListRecvHeroInfo_Prev(long heroCode)
	{
		int index = 0;
		for (int i = 0; i < GetListRecvHeroInfoCount(); ++i) 
		{
			if(m_ListRecvHeroInfo[i].m_nCode == heroCode)
			{
				index = i - 1;
				break;
			}
		}
		if( index >= 0) {
			return m_ListRecvHeroInfo [index];
		}
		return m_ListRecvHeroInfo [m_ListRecvHeroInfo.Count - 1];
	}

	/// <summary>
	/// Wraps around. With three entries, a code at index 2 gives index 3, which fails the count
	/// check, so element 0 is returned. An unknown code also leaves index at 0 and returns element
	/// 0.
	/// </summary>
	public RecvHeroInfo GetListRecvHeroInfo_Next(long heroCode)
	{
		int index = 0;
		for (int i = 0; i < GetListRecvHeroInfoCount(); ++i) 
		{
			if(m_ListRecvHeroInfo[i].m_nCode == heroCode)
			{
				index = i + 1;
				break;
			}
		}
		if (GetListRecvHeroInfoCount () > index) {
			return m_ListRecvHeroInfo [index];
		}
		return m_ListRecvHeroInfo [0];
	}

	/// <summary>
	/// Returns null for an index at or past the count. A negative index passes the check and
	/// reaches the indexer.
	/// </summary>
	public RecvHeroInfo GetListRecvHeroInfo(int index)
	{
		if (GetListRecvHeroInfoCount() > index ) {
			return m_ListRecvHeroInfo [index];
		}
		return null;
	}

	/// <summary>
	/// A linear scan that returns the first exact match, or null.
	/// </summary>
	public RecvHeroInfo GetRecvHeroInfo(long heroCode)
	{
		RecvHeroInfo mHeroInfo = null;
		for (int i = 0; i < GetListRecvHeroInfoCount(); ++i) 
		{
			if(m_ListRecvHeroInfo[i].m_nCode == heroCode)
			{
				mHeroInfo = m_ListRecvHeroInfo[i];
				break;
			}
		}
		return mHeroInfo;
	}

	/// <summary>
	/// Returns the first entry whose base code equals the argument, or null if none does.
	/// </summary>
	public RecvHeroInfo GetRecvHeroInfo_BaseCode(long heroBaseCode)
	{
		RecvHeroInfo mHeroInfo = null;
		for ( int i = 0; i < GetListRecvHeroInfoCount(); ++i )
		{
			if ( m_ListRecvHeroInfo[i].GetData_BaseCode().Equals (heroBaseCode) )
			{
				mHeroInfo = m_ListRecvHeroInfo [i];
				break;
			}
		}
		return mHeroInfo;
	}

	/// <summary>
	/// Returns the first entry whose GetData_PrtCode value equals the argument, or null.
	/// </summary>
	public RecvHeroInfo GetRecvHeroInfo_PrtCode(long heroCode)
	{
		RecvHeroInfo mHeroInfo = null;
		for ( int i = 0; i < GetListRecvHeroInfoCount(); ++i )
		{
			if ( m_ListRecvHeroInfo[i].GetData_PrtCode().Equals (heroCode) )
			{
				mHeroInfo = m_ListRecvHeroInfo [i];
				break;
			}
		}
		return mHeroInfo;
	}

	/// <summary>
	/// Returns the first entry with the given model code; RefreshData relies on this as its
	/// fallback.
	/// </summary>
	public RecvHeroInfo GetRecvHeroInfo_ModelCode(long heroModelCode)
	{
		RecvHeroInfo mHeroInfo = null;
		for ( int i = 0; i < GetListRecvHeroInfoCount(); ++i )
		{
			if ( m_ListRecvHeroInfo[i].GetData_ModelCode().Equals (heroModelCode) )
			{
				mHeroInfo = m_ListRecvHeroInfo [i];
				break;
			}
		}
		return mHeroInfo;
	}

	public int GetListRecvHeroInfoCount()
	{
		return m_ListRecvHeroInfo.Count;
	}

	/// <summary>
	/// Uses the user's current deck. Every entry's in-use flag is cleared first, so if the deck
	/// lookup returns null, every hero ends up unused.
	/// </summary>
	public void CheckIsUse()
	{
		// m_nUsedDeck is treated as one-based, so 1 selects deck index 0.
		int deck = DataManager.Instance.m_RecvUserData.m_nUsedDeck - 1;
		RecvDeckInfo recvDeckInfo = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo (deck);
		for (int i = 0; i < GetListRecvHeroInfoCount(); ++i) 
		{
			m_ListRecvHeroInfo[i].SetData_IsUse(false);
			if (recvDeckInfo != null) {
				for (int j = 0; j < recvDeckInfo.m_ListHeroTableID.Count; ++j) {
					if (recvDeckInfo.m_ListHeroTableID [j].Equals (m_ListRecvHeroInfo [i].m_nCode)) {
						m_ListRecvHeroInfo [i].SetData_IsUse (true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Same marking as the parameterless overload, but for a deck supplied by the caller.
	/// </summary>
	public void CheckIsUse(RecvDeckInfo deck)
	{
		RecvDeckInfo recvDeckInfo = deck;
		for (int i = 0; i < GetListRecvHeroInfoCount(); ++i) 
		{
			m_ListRecvHeroInfo[i].SetData_IsUse(false);
			if (recvDeckInfo != null) {
				for (int j = 0; j < recvDeckInfo.m_ListHeroTableID.Count; ++j) {
					if (recvDeckInfo.m_ListHeroTableID [j].Equals (m_ListRecvHeroInfo [i].m_nCode)) {
						m_ListRecvHeroInfo [i].SetData_IsUse (true);
					}
				}
			}
		}
	}

	/// <summary>
	/// After sorting by attack type, and only while the AI deck panel is visible, heroes already
	/// used in AI mode are moved to the end. The order within each group is kept. For example, a
	/// sorted [A, B, C] with B used becomes [A, C, B].
	/// </summary>
	public void SetSort_Type(bool upDown, bool manager = false, bool explore = false)
	{
		m_ListRecvHeroInfo.Sort(new Sort.Sort_Hero(Sort.Type.AttackType, upDown, manager, explore));

		if (UI.IsVisiblePanel<UIPanel_DeckMode_AI>())
		{
			List<RecvHeroInfo> tmpOrgList = new List<RecvHeroInfo>();
			List<RecvHeroInfo> tmpUsedList = new List<RecvHeroInfo>();
			List<int> hero_code = DataManager.Instance.m_RecvAibattleInfo.m_Smode.uh;

			for (int i = 0; i < m_ListRecvHeroInfo.Count; ++i) 
			{
				bool	used	= false;
				for (int j = 0; j < hero_code.Count; ++j) {
					// Zero entries in uh are skipped. A hero counts as used if it shares a base
					// with any listed code, matching SetUsedAI.
					if (hero_code[j] != 0 && CommonDefine.Hero.IsSameBaseHero (m_ListRecvHeroInfo [i].m_nCode, hero_code[j])) {
						tmpUsedList.Add(m_ListRecvHeroInfo[i]);
						used = true;
						break;
					}
				}
				if(!used)
				{
					tmpOrgList.Add(m_ListRecvHeroInfo[i]);
				}
			}

			for(int i = 0; i < tmpUsedList.Count; ++i)
			{
				tmpOrgList.Add(tmpUsedList[i]);
			}

			// Assigns a new list instead of reordering the existing one.
			m_ListRecvHeroInfo = tmpOrgList;
		}
	}

	/// <summary>
	/// Sorts by enchant, then applies the same used-to-end partition as SetSort_Type.
	/// </summary>
	public void SetSort_Enchant(bool upDown, bool manager = false, bool explore = false)
	{
		m_ListRecvHeroInfo.Sort(new Sort.Sort_Hero(Sort.Type.Enchant, upDown, manager, explore));

		if (UI.IsVisiblePanel<UIPanel_DeckMode_AI>())
		{
			List<RecvHeroInfo> tmpOrgList = new List<RecvHeroInfo>();
			List<RecvHeroInfo> tmpUsedList = new List<RecvHeroInfo>();
			List<int> hero_code = DataManager.Instance.m_RecvAibattleInfo.m_Smode.uh;

			for (int i = 0; i < m_ListRecvHeroInfo.Count; ++i) 
			{
				bool	used	= false;
				for (int j = 0; j < hero_code.Count; ++j) {
					if (hero_code[j] != 0 && CommonDefine.Hero.IsSameBaseHero (m_ListRecvHeroInfo [i].m_nCode, hero_code[j])) {
						tmpUsedList.Add(m_ListRecvHeroInfo[i]);
						used = true;
						break;
					}
				}
				if(!used)
				{
					tmpOrgList.Add(m_ListRecvHeroInfo[i]);
				}
			}

			for(int i = 0; i < tmpUsedList.Count; ++i)
			{
				tmpOrgList.Add(tmpUsedList[i]);
			}

			m_ListRecvHeroInfo = tmpOrgList;
		}
	}

	/// <summary>
	/// Sorts by race, followed by the same AI-panel partition.
	/// </summary>
	public void SetSort_Race(bool upDown, bool manager = false, bool explore = false)
	{
		m_ListRecvHeroInfo.Sort(new Sort.Sort_Hero(Sort.Type.Race, upDown, manager, explore));

		if (UI.IsVisiblePanel<UIPanel_DeckMode_AI>())
		{
			List<RecvHeroInfo> tmpOrgList = new List<RecvHeroInfo>();
			List<RecvHeroInfo> tmpUsedList = new List<RecvHeroInfo>();
			List<int> hero_code = DataManager.Instance.m_RecvAibattleInfo.m_Smode.uh;

			for (int i = 0; i < m_ListRecvHeroInfo.Count; ++i) 
			{
				bool	used	= false;
				for (int j = 0; j < hero_code.Count; ++j) {
					if (hero_code[j] != 0 && CommonDefine.Hero.IsSameBaseHero (m_ListRecvHeroInfo [i].m_nCode, hero_code[j])) {
						tmpUsedList.Add(m_ListRecvHeroInfo[i]);
						used = true;
						break;
					}
				}
				if(!used)
				{
					tmpOrgList.Add(m_ListRecvHeroInfo[i]);
				}
			}

			for(int i = 0; i < tmpUsedList.Count; ++i)
			{
				tmpOrgList.Add(tmpUsedList[i]);
			}

			m_ListRecvHeroInfo = tmpOrgList;
		}
	}

	/// <summary>
	/// Sorts by attack, followed by the same AI-panel partition.
	/// </summary>
	public void SetSort_Attack(bool upDown, bool manager = false, bool explore = false)
	{
		m_ListRecvHeroInfo.Sort(new Sort.Sort_Hero(Sort.Type.Attack, upDown, manager, explore));

		if (UI.IsVisiblePanel<UIPanel_DeckMode_AI>())
		{
			List<RecvHeroInfo> tmpOrgList = new List<RecvHeroInfo>();
			List<RecvHeroInfo> tmpUsedList = new List<RecvHeroInfo>();
			List<int> hero_code = DataManager.Instance.m_RecvAibattleInfo.m_Smode.uh;

			for (int i = 0; i < m_ListRecvHeroInfo.Count; ++i) 
			{
				bool	used	= false;
				for (int j = 0; j < hero_code.Count; ++j) {
					if (hero_code[j] != 0 && CommonDefine.Hero.IsSameBaseHero (m_ListRecvHeroInfo [i].m_nCode, hero_code[j])) {
						tmpUsedList.Add(m_ListRecvHeroInfo[i]);
						used = true;
						break;
					}
				}
				if(!used)
				{
					tmpOrgList.Add(m_ListRecvHeroInfo[i]);
				}
			}

			for(int i = 0; i < tmpUsedList.Count; ++i)
			{
				tmpOrgList.Add(tmpUsedList[i]);
			}

			m_ListRecvHeroInfo = tmpOrgList;
		}
	}

	/// <summary>
	/// Sorts by HP, followed by the same AI-panel partition.
	/// </summary>
	public void SetSort_HP(bool upDown, bool manager = false, bool explore = false)
	{
		m_ListRecvHeroInfo.Sort(new Sort.Sort_Hero(Sort.Type.HP, upDown, manager, explore));

		if (UI.IsVisiblePanel<UIPanel_DeckMode_AI>())
		{
			List<RecvHeroInfo> tmpOrgList = new List<RecvHeroInfo>();
			List<RecvHeroInfo> tmpUsedList = new List<RecvHeroInfo>();
			List<int> hero_code = DataManager.Instance.m_RecvAibattleInfo.m_Smode.uh;

			for (int i = 0; i < m_ListRecvHeroInfo.Count; ++i) 
			{
				bool	used	= false;
				for (int j = 0; j < hero_code.Count; ++j) {
					if (hero_code[j] != 0 && CommonDefine.Hero.IsSameBaseHero (m_ListRecvHeroInfo [i].m_nCode, hero_code[j])) {
						tmpUsedList.Add(m_ListRecvHeroInfo[i]);
						used = true;
						break;
					}
				}
				if(!used)
				{
					tmpOrgList.Add(m_ListRecvHeroInfo[i]);
				}
			}

			for(int i = 0; i < tmpUsedList.Count; ++i)
			{
				tmpOrgList.Add(tmpUsedList[i]);
			}

			m_ListRecvHeroInfo = tmpOrgList;
		}
	}

	/// <summary>
	/// Sorts by class. Here manager has no default, so callers must pass it. The same partition
	/// follows.
	/// </summary>
	public void SetSort_Class(bool upDown, bool manager, bool explore = false)
	{
		m_ListRecvHeroInfo.Sort(new Sort.Sort_Hero(Sort.Type.Class, upDown, manager, explore));

		if (UI.IsVisiblePanel<UIPanel_DeckMode_AI>())
		{
			List<RecvHeroInfo> tmpOrgList = new List<RecvHeroInfo>();
			List<RecvHeroInfo> tmpUsedList = new List<RecvHeroInfo>();
			List<int> hero_code = DataManager.Instance.m_RecvAibattleInfo.m_Smode.uh;

			for (int i = 0; i < m_ListRecvHeroInfo.Count; ++i) 
			{
				bool	used	= false;
				for (int j = 0; j < hero_code.Count; ++j) {
					if (hero_code[j] != 0 && CommonDefine.Hero.IsSameBaseHero (m_ListRecvHeroInfo [i].m_nCode, hero_code[j])) {
						tmpUsedList.Add(m_ListRecvHeroInfo[i]);
						used = true;
						break;
					}
				}
				if(!used)
				{
					tmpOrgList.Add(m_ListRecvHeroInfo[i]);
				}
			}

			for(int i = 0; i < tmpUsedList.Count; ++i)
			{
				tmpOrgList.Add(tmpUsedList[i]);
			}

			m_ListRecvHeroInfo = tmpOrgList;
		}
	}

	/// <summary>
	/// Replaces the list with tutorial heroes. Step 0 gives one hero and step 1 gives two; any
	/// other step leaves the list empty.
	/// </summary>
	public void SetTutorialData(int step)
	{
		if ( m_ListRecvHeroInfo == null )
			m_ListRecvHeroInfo = new List<RecvHeroInfo> ();
		m_ListRecvHeroInfo.Clear();
		if(step.Equals(0))
		{
			SetListRecvHeroInfo(new RecvHeroInfo((long)TutorialManager.hero1, true));
		}
		else if(step.Equals(1))
		{
			SetListRecvHeroInfo(new RecvHeroInfo((long)TutorialManager.hero1, true));
			SetListRecvHeroInfo(new RecvHeroInfo((long)TutorialManager.hero2, true));
		}
	}
}

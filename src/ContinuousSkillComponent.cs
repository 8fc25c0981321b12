/*
 * Keeps an owner's continuous skills in one dictionary that maps each SkillContinuous.GROUP_TYPE
 * to a list. AddContinuousSkill fills the lists and UpdateComponent ticks them; other methods look
 * skills up, count them, remove or dispel them, spend stacks and absorb damage with barriers. The
 * scans across groups walk group values 0 to GROUP_TYPE_COUNT-1 in numeric order, and that order
 * decides which skill is found, changed or destroyed first. Removal by code, dispel and barrier
 * exhaustion call SkillContinuous.DestroySkill, while RemoveContinuousSkill(SkillContinuous) takes
 * one entry out of its group's list.
 */
using System.Collections;
using System.Collections.Generic;

public class ContinuousSkillComponent : GameWorldObjectComponent
{
	public const GameWorldObject.COMPONENT eComponentType = GameWorldObject.COMPONENT.SKILL_CONTINUOUSE;
	/// <summary>
	/// The scans visit only group values 0 through 17. A skill stored under any other group value
	/// stays in the dictionary, but no scan ever updates, counts, finds or dispels it.
	/// </summary>
	private const int GROUP_TYPE_COUNT = 18;
	/// <summary>
	/// Each group's list keeps insertion order, so index 0 holds the earliest added skill of that
	/// group that is still listed.
	/// </summary>
	private Dictionary<SkillContinuous.GROUP_TYPE,List<SkillContinuous>> m_dicContSkillData = new Dictionary<SkillContinuous.GROUP_TYPE,List<SkillContinuous>>(new EnumComparer());

	public ContinuousSkillComponent(GameWorldObject objOwner)
	{
		m_objOwner = objOwner;
	}
	
	public override GameWorldObject.COMPONENT GetCompoenetType(){ 
		return GameWorldObject.COMPONENT.SKILL_CONTINUOUSE; 
	}

	public static ContinuousSkillComponent CreateContinuousSkillComponent(GameWorldObject objOwner)
	{
		ContinuousSkillComponent objContCompoenet = new ContinuousSkillComponent(objOwner);
		return objContCompoenet;
	}
	
	public override void UpdateComponent(int nDeltaMilliSec)
	{
		List<SkillContinuous> skillDataGroup = null;
		for (int enumIndex = 0; enumIndex < GROUP_TYPE_COUNT; enumIndex++) {
			if (m_dicContSkillData.TryGetValue ((SkillContinuous.GROUP_TYPE)enumIndex, out skillDataGroup)) {
				for (int idx = 0; idx < skillDataGroup.Count; idx++) {
					SkillContinuous.GROUP_TYPE groupType = (SkillContinuous.GROUP_TYPE)enumIndex;
					// In each group only the first listed skill is updated with true and the rest
					// with false, except in group none, where every skill gets true. Example: a
					// group holding A, B and C passes true, false, false.
					if (idx == 0 || groupType == SkillContinuous.GROUP_TYPE.none) {
						skillDataGroup[idx].Update (nDeltaMilliSec, true);
					} else {
						skillDataGroup[idx].Update (nDeltaMilliSec, false);
					}
				}
			}
		}
	}

	public int GetContinuousSkillCount()
	{
		int skillCount = 0;
		List<SkillContinuous> skillDataGroup = null;
		for (int enumIndex = 0; enumIndex < GROUP_TYPE_COUNT; enumIndex++) {
			if (m_dicContSkillData.TryGetValue ((SkillContinuous.GROUP_TYPE)enumIndex, out skillDataGroup)) {
				skillCount += skillDataGroup.Count;
			}
		}
		return skillCount;
	}

	/// <summary>
	/// Searches only the given group, front to back, and returns the first skill whose lCode equals
	/// nCode, or null.
	/// </summary>
	public SkillContinuous GetSkillContinuousByCode(SkillContinuous.GROUP_TYPE eGroupType, long nCode)
	{
		SkillContinuous findSkill = null;
		List<SkillContinuous> skillDataGroup = null;
		if (m_dicContSkillData.TryGetValue (eGroupType, out skillDataGroup)) {
			for (int idx = 0; idx < skillDataGroup.Count; idx++) {
				if (skillDataGroup [idx].lCode == nCode) {
					findSkill = skillDataGroup [idx];
					break;
				}
			}
		}
		
		return findSkill;
	}
	
	/// <summary>
	/// Returns the skill at index 0, which is the one UpdateComponent updates with true.
	/// </summary>
	public SkillContinuous GetSkillContinuousByGroupType(SkillContinuous.GROUP_TYPE eGroupType)
	{
		SkillContinuous findSkill = null;
		List<SkillContinuous> skillDataGroup = null;
		if (m_dicContSkillData.TryGetValue (eGroupType, out skillDataGroup)) {
			if (skillDataGroup.Count > 0) {
				findSkill = skillDataGroup [0];
			}
		}
		
		return findSkill;
	}
	
	/// <summary>
	/// Duplicates are not checked, so adding the same skill twice lists it twice.
	/// </summary>
	public void AddContinuousSkill(SkillContinuous contSkill)
	{
		List<SkillContinuous> skillDataGroup = null;
		
		if (m_dicContSkillData.TryGetValue (contSkill.eGroupType, out skillDataGroup)) {
			skillDataGroup.Add(contSkill);
		} else {
			skillDataGroup = new List<SkillContinuous>();
			skillDataGroup.Add(contSkill);
			m_dicContSkillData.Add(contSkill.eGroupType, skillDataGroup);
		}
	}

	/// <summary>
	/// Groups are searched in ascending order and each list from the back, so among duplicate codes
	/// the latest added match in the lowest group wins; returns null if nothing matches.
	/// </summary>
	public SkillContinuous FindContinuousSkill(long lID){
		List<SkillContinuous> skillDataGroup = null;
		for (int enumIndex = 0; enumIndex < GROUP_TYPE_COUNT; enumIndex++) {
			if (m_dicContSkillData.TryGetValue ((SkillContinuous.GROUP_TYPE)enumIndex, out skillDataGroup)) {
				for (int idx = skillDataGroup.Count - 1; idx >= 0; idx--) {
					if (skillDataGroup [idx].lCode == lID) {
						return skillDataGroup [idx];
					}
				}
			} 
		}
		return null;
	}

	/// <summary>
	/// Changes only the first match, found the same way as in FindContinuousSkill. It subtracts
	/// amount from nSkillProcessTime and floors the result at 0: 3000 minus 1000 gives 2000, and
	/// 3000 minus 5000 gives 0.
	/// </summary>
	public void IncreaseDuration(long lID, int amount){
		List<SkillContinuous> skillDataGroup = null;
		for (int enumIndex = 0; enumIndex < GROUP_TYPE_COUNT; enumIndex++) {
			if (m_dicContSkillData.TryGetValue ((SkillContinuous.GROUP_TYPE)enumIndex, out skillDataGroup)) {
				for (int idx = skillDataGroup.Count - 1; idx >= 0; idx--) {
					if (skillDataGroup [idx].lCode == lID) {
						skillDataGroup [idx].nSkillProcessTime -= amount;
						if(skillDataGroup [idx].nSkillProcessTime < 0){
							skillDataGroup [idx].nSkillProcessTime = 0;
						}
						return;
					}
				}
			} 
		}
	}

	/// <summary>
	/// Calls DestroySkill on the first match only and does not touch the list itself.
	/// </summary>
	public void RemoveContinuousSkill(long lID)
	{
		List<SkillContinuous> skillDataGroup = null;
		for (int enumIndex = 0; enumIndex < GROUP_TYPE_COUNT; enumIndex++) {
			if (m_dicContSkillData.TryGetValue ((SkillContinuous.GROUP_TYPE)enumIndex, out skillDataGroup)) {
				for (int idx = skillDataGroup.Count - 1; idx >= 0; idx--) {
					if (skillDataGroup [idx].lCode == lID) {
						skillDataGroup [idx].DestroySkill ();
						return;
					}
				}
			} 
		}
	}
	
	/// <summary>
	/// Removes the entry only from the list for contSkill.eGroupType and does not call
	/// DestroySkill. An emptied list stays in the dictionary under its key.
	/// </summary>
	public void RemoveContinuousSkill(SkillContinuous contSkill)
	{
		List<SkillContinuous> skillDataGroup = null;
		
		if (m_dicContSkillData.TryGetValue (contSkill.eGroupType, out skillDataGroup)) {
			skillDataGroup.Remove(contSkill);
		}
	}
	
	public void RemoveAllContinuousSkill()
	{
		List<SkillContinuous> skillDataGroup = null;
		for (int enumIndex = 0; enumIndex < GROUP_TYPE_COUNT; enumIndex++) {
			if (m_dicContSkillData.TryGetValue ((SkillContinuous.GROUP_TYPE)enumIndex, out skillDataGroup)) {
				// The loop runs backward, so lower indexes stay valid if an entry is removed from
				// this list while the loop runs.
				for (int idx = skillDataGroup.Count-1; idx >= 0; idx--) {
					skillDataGroup [idx].DestroySkill ();
				}
			}
		}
		// The dictionary is replaced after the destroy calls, which drops every entry, including
		// any stored under group values the loop did not visit.
		m_dicContSkillData = new Dictionary<SkillContinuous.GROUP_TYPE,List<SkillContinuous>>( new EnumComparer() );
	}
	
	/// <summary>
	/// Destroys dispellable skills up to nAmount, lowest group first and newest first within a
	/// group. The count is checked only after a destroy, so an nAmount of 0 or less still destroys
	/// one skill if any is dispellable. Example: nAmount 2 with three dispellable skills destroys
	/// two.
	/// </summary>
	public void DispellContSkills(int nAmount)
	{
		int nDispellSkillCnt = 0;
		List<SkillContinuous> skillDataGroup = null;
		for (int enumIndex = 0; enumIndex < GROUP_TYPE_COUNT; enumIndex++) {
			if (m_dicContSkillData.TryGetValue ((SkillContinuous.GROUP_TYPE)enumIndex, out skillDataGroup)) {
				for (int idx = skillDataGroup.Count-1; idx >= 0; idx--) {
					if(skillDataGroup [idx].bIsDispel){
						skillDataGroup [idx].DestroySkill ();
						nDispellSkillCnt++;
						
						if (nDispellSkillCnt >= nAmount) {
							break;
						}
					}
				}
			
			}
			// The inner break leaves only the list loop; this check also stops the loop over the
			// groups.
			if (nDispellSkillCnt >= nAmount) {
				break;
			}
		}
		
	}

	/// <summary>
	/// Has no limit: it destroys every dispellable skill for which FindPassiveMezMove returns true.
	/// </summary>
	public void DispellMezMove()
	{

		List<SkillContinuous> skillDataGroup = null;
		for (int enumIndex = 0; enumIndex < GROUP_TYPE_COUNT; enumIndex++) {
			if (m_dicContSkillData.TryGetValue ((SkillContinuous.GROUP_TYPE)enumIndex, out skillDataGroup)) {
				for (int idx = skillDataGroup.Count-1; idx >= 0; idx--) {
					if(skillDataGroup [idx].bIsDispel && skillDataGroup [idx].FindPassiveMezMove()){
						skillDataGroup [idx].DestroySkill ();
					}
				}
				
			}
		}
		
	}

	/// <summary>
	/// Every skill with code skillNum, in any group, gets StackSpend(amount), and each one that
	/// returns true is destroyed.
	/// </summary>
	public void stackSpend(int amount, long skillNum){
		List<SkillContinuous> skillDataGroup = null;
		for (int enumIndex = 0; enumIndex < GROUP_TYPE_COUNT; enumIndex++) {
			if (m_dicContSkillData.TryGetValue ((SkillContinuous.GROUP_TYPE)enumIndex, out skillDataGroup)) {
				for (int idx = skillDataGroup.Count-1; idx >= 0; idx--) {
					if(skillDataGroup [idx].lCode == skillNum && skillDataGroup[idx].StackSpend(amount)){
						skillDataGroup [idx].DestroySkill ();
					}
				}
				
			}
		}	
	}
	
	/// <summary>
	/// Every dispellable skill the scan reaches counts toward nAmount, but only those for which
	/// FindPassivebuffType(bufType) is true are destroyed. Example: with nAmount 1, if the first
	/// dispellable skill reached has a different buff type, nothing is destroyed and the scan
	/// stops.
	/// </summary>
	public void Dispellbuff(int nAmount, SkillPassive.PassiveType bufType)
	{
		int nDispellSkillCnt = 0;
		List<SkillContinuous> skillDataGroup = null;
		for (int enumIndex = 0; enumIndex < GROUP_TYPE_COUNT; enumIndex++) {
			if (m_dicContSkillData.TryGetValue ((SkillContinuous.GROUP_TYPE)enumIndex, out skillDataGroup)) {
				for (int idx = skillDataGroup.Count-1; idx >= 0; idx--) {
					if(skillDataGroup [idx].bIsDispel ){
						if(skillDataGroup [idx].FindPassivebuffType (bufType)){
							skillDataGroup [idx].DestroySkill ();
						}
						nDispellSkillCnt++;
						if (nDispellSkillCnt >= nAmount) {
							break;
						}
					}
				}
				
			}
			if (nDispellSkillCnt >= nAmount) {
				break;
			}
		}
		
	}

	/// <summary>
	/// Returns null instead of an empty list when groups 0 to 17 hold no skills, so callers must
	/// check for null.
	/// </summary>
	public System.Collections.Generic.List<SkillContinuous> GetContSkillList()
	{
		List<SkillContinuous> skillDataGroup = null;
		List<SkillContinuous> rtnList = new List<SkillContinuous>();
		for (int enumIndex = 0; enumIndex < GROUP_TYPE_COUNT; enumIndex++) {
			if (m_dicContSkillData.TryGetValue ((SkillContinuous.GROUP_TYPE)enumIndex, out skillDataGroup)) {
				for (int idx = 0; idx < skillDataGroup.Count; idx++) {
					rtnList.Add(skillDataGroup[idx]);
				}
			}
		}

		if (rtnList.Count == 0) {
			return null;
		} else {
			return rtnList;
		}
	}

	/// <summary>
	/// Barrier passives absorb damage in scan order. A barrier at least as large as the remaining
	/// damage is reduced by it and the damage drops to 0, but the scan goes on and takes 0 from
	/// later barriers. A smaller barrier is set to 0, its skill is destroyed and the leftover is
	/// returned at once, so later barriers are not used. Example: 100 damage against a barrier of
	/// 60 returns 40; 50 damage against 60 leaves 10 and returns 0.
	/// </summary>
	public int CheckBarrier(int dmg)
	{
		int m_dmg = dmg;
		List<SkillContinuous> skillDataGroup = null;
		for (int enumIndex = 0; enumIndex < GROUP_TYPE_COUNT; enumIndex++) {
			if (m_dicContSkillData.TryGetValue ((SkillContinuous.GROUP_TYPE)enumIndex, out skillDataGroup)) {
				for (int idx = skillDataGroup.Count-1; idx >= 0; idx--) {
					SkillPassive findPassive = skillDataGroup [idx].FindPassiveType (SkillPassive.PassiveType.barrier);
					if(findPassive != null && findPassive.m_barrier > 0){
						if(findPassive.m_barrier >= m_dmg){
							findPassive.m_barrier -= m_dmg;
							m_dmg = 0;	
						}else{
							m_dmg -= findPassive.m_barrier;
							findPassive.m_barrier = 0;
							skillDataGroup [idx].DestroySkill ();
							return m_dmg;
						}
					}
				}
				
			}
			
		}
		return m_dmg;
	}


	/// <summary>
	/// Returns the first positive barrier in the same scan order as CheckBarrier, not the sum of
	/// all barriers, or 0 if there is none.
	/// </summary>
	public int GetBarrier()
	{
		int m_dmg = 0;
		List<SkillContinuous> skillDataGroup = null;
		for (int enumIndex = 0; enumIndex < GROUP_TYPE_COUNT; enumIndex++) {
			if (m_dicContSkillData.TryGetValue ((SkillContinuous.GROUP_TYPE)enumIndex, out skillDataGroup)) {
				for (int idx = skillDataGroup.Count-1; idx >= 0; idx--) {
					SkillPassive findPassive = skillDataGroup [idx].FindPassiveType (SkillPassive.PassiveType.barrier);
					if(findPassive != null && findPassive.m_barrier > 0){
						return findPassive.m_barrier;
					}
				}
			}
		}
		return m_dmg;
	}

	/// <summary>
	/// Counts skills whose SkillData.groupType equals GroupType under string.Compare's default
	/// comparison, which is culture-sensitive and case-sensitive. This string is separate from the
	/// eGroupType dictionary key.
	/// </summary>
	public int CheckGroupTypeCnt(string GroupType)
	{
		int m_groupCnt = 0;
		List<SkillContinuous> skillDataGroup = null;
		for (int enumIndex = 0; enumIndex < GROUP_TYPE_COUNT; enumIndex++) {
			if (m_dicContSkillData.TryGetValue ((SkillContinuous.GROUP_TYPE)enumIndex, out skillDataGroup)) {
				for (int idx = skillDataGroup.Count-1; idx >= 0; idx--) {
					if(string.Compare(skillDataGroup[idx].SkillData.groupType, GroupType) == 0){
						m_groupCnt++;
					}
				}
				
			}
		}
		return m_groupCnt;
	}

	/// <summary>
	/// Uses the same comparison to count skills whose benefitType is exactly "debuff".
	/// </summary>
	public int CheckDebuffCnt()
	{
		int m_debuffCnt = 0;
		List<SkillContinuous> skillDataGroup = null;
		for (int enumIndex = 0; enumIndex < GROUP_TYPE_COUNT; enumIndex++) {
			if (m_dicContSkillData.TryGetValue ((SkillContinuous.GROUP_TYPE)enumIndex, out skillDataGroup)) {
				for (int idx = skillDataGroup.Count-1; idx >= 0; idx--) {
					if(string.Compare(skillDataGroup[idx].SkillData.benefitType, "debuff") == 0){
						m_debuffCnt++;
					}
				}

			}
		}
		return m_debuffCnt;
	}

	/// <summary>
	/// Equality compares the enum values directly, and the hash is the enum's integer value, so
	/// each group value gets its own hash.
	/// </summary>
	private class EnumComparer : IEqualityComparer<SkillContinuous.GROUP_TYPE>
	{
		public bool Equals(SkillContinuous.GROUP_TYPE x, SkillContinuous.GROUP_TYPE y)
		{
			return x == y;
		}

		public int GetHashCode(SkillContinuous.GROUP_TYPE obj)
		{
			return (int)obj;
		}
	}
}

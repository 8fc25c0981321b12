/*
 * Checks and applies table-driven skill features that modify a damage or critical value.
 * CheckFeatureCondition loads a feature row into the static m_loadedData and passes only if every
 * activation condition holds. ApplySkillFeature reuses that cached row when the code matches and
 * otherwise reloads it. It then rewrites nAmount if the row's type and param0 fit the caller's
 * request.
 */
using UnityEngine;

public class SkillFeature
{
    /// <summary>
    /// Shared by both static methods, so it holds the most recently loaded row for the whole class.
    /// </summary>
    private static skillFeatureInfo m_loadedData = null;    
    //--------------------------------------------------------
    // Information
    public enum Type
    {
        increaseDamage= 0,
        enhance         ,
        maxDamage       ,
    }
    public enum Param0
    {
        none = 0,
        critical ,
        criticalMod,
    }
    private enum Param1
    {
        none = 0,
    }
	//--------------------------------------------------------
	// { Check Skill Feature Condition
	// returns True if skill is valid
	public static bool CheckFeatureCondition(long lCode, GameWorldObject objCaster, GameWorldObject objTarget,
        GameWorldObject objCriterion, object[] listParam)
	{
		bool    ret = false;
        if (TableManager.Get ().m_SkillFeatureInfoTable.GetData ( lCode, out m_loadedData))
		{
			ret = true;
            // A row with no condition codes passes.
            for (int iCnt = 0; iCnt < m_loadedData.activeConditionCode.Count;iCnt++)
			{
                if (SkillCondition.CheckCondition(m_loadedData.activeConditionCode[iCnt], objCaster, objTarget, objCriterion, listParam) == false)
				{
					ret = false;
					break;
				}
			}
		}
		else
		{
			// Cleared so that a later Apply call reloads from the table instead of reusing an
			// earlier row.
			m_loadedData	= null;
		}
		return ret;
	}
    //}

    //{ Implicit SkillFeature
    // * In 적용하는 Feature Skill 의 데이터
    // * Out 적용된 결과 데이터
	public static void ApplySkillFeature(ref int nAmount , 
        long lCode, 
        SkillFeature.Type applyType, 
        SkillFeature.Param0 subType = Param0.none)
	{
		bool	bSet	= true;

		if (m_loadedData != null)
		{
			if( m_loadedData.code == lCode)
			{
				bSet	= false;
			}
		}

		if (bSet == true)
		{
            if (TableManager.Get().m_SkillFeatureInfoTable.GetData(lCode, out m_loadedData) == false)
            {
                return;
            }
		}

        Type eType = (Type)UnityUtil.GetEnumTypeIndexByString<Type>(m_loadedData.type);
        Param0 eSubType = (SkillFeature.Param0)UnityUtil.GetEnumTypeIndexByString<Param0>(m_loadedData.param0);
            // A row with param0 none applies to every subtype; otherwise the caller's subType must
            // equal it.
            if (eSubType != Param0.none && eSubType != subType)
            {
                return;
            }

        if (eType != applyType)
        {
            return;
        }

		switch( applyType)
		{
		case SkillFeature.Type.increaseDamage:
            // param2 is added to a base of 100000 to form the ratio; for example, 15000 gives
            // 115000.
            int iRatio = (int)(100000 + m_loadedData.param2);
            nAmount = GameWorldUtil.GetMultipleRatio(nAmount, iRatio);
			break;

		case SkillFeature.Type.enhance:
			switch( subType)
			{
			case SkillFeature.Param0.critical:
				// Critical enhancements replace nAmount with param2 instead of adjusting it. Other
				// subtypes leave nAmount unchanged.
				nAmount = (int)m_loadedData.param2;
				break;
			case SkillFeature.Param0.criticalMod:
				nAmount = (int)m_loadedData.param2;
				break;
			}
			break;

		case SkillFeature.Type.maxDamage:
			{
				nAmount = (int)m_loadedData.param2;
			}
	 		break;
		}
	}
    //}
}

/*
 * Common base for passive, active and continuous skills. Each reports its Type and is run through
 * one Execute signature, with lCode holding its table code.
 */
using UnityEngine;


public abstract class SkillExecutable
{
    //{ Passive, Continuous, Active    
    public enum Type
    {
        Passive,
        Active,
        Continuous
    }
    //}
    //{ Using
    protected SkillInfo m_SkillInfo;
    public long lCode;                                  // skillactive table code id
    //}

    //{  Functions
    // Get Type
    public abstract Type GetSkillType();

    /// <summary>
    /// listParam is positional; SkillCondition reads its slots 0 to 2.
    /// </summary>
    public abstract void Execute(GameWorldObject objCaster,
        GameWorldObject objTarget, 
        GameWorldObject objCriterion, 
        int nStackCount,
        object[] listParam ,
        SkillContinuous parent);

    //}
}

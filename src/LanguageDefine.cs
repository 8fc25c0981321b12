using System;
using UnityEngine;


public struct LanguageDefine
{
    /// <summary>
    /// Each value picks a string table. Order matters if the tables are indexed by value.
    /// </summary>
    public enum Type
    {
        Common,
        Login,
        Dialogue,
        Hero,
        Item,
        Rune,
        Skill,
        Stage,
        Unit,

        Error,
        Shop,
        Mission,
        Nation,
        Help,
        percentInfo,
        nickInfo,
        Term,
		sMode
    }

    /// <summary>
    /// Each member must line up with a field in LanguageString.
    /// </summary>
    public enum StringType
    {
        name,
        desc,
        desc2,
        desc3,
    }
}


public struct LanguageString
{
    public string name;
    public string desc;
    public string desc2;
    public string desc3;
}

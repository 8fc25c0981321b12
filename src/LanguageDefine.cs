/*
 * Groups language lookup keys in one struct: text categories, which text field to read, message
 * table ids, supported countries and shop currency names. The four StringType members, name, desc,
 * desc2 and desc3, match LanguageString's four fields in the same order.
 */
using System;
using UnityEngine;


public struct LanguageDefine
{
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

    public enum StringType
    {
        name,
        desc,
        desc2,
        desc3,
    }

    public enum TableID { MsgBox = 10000, Msg = 10001, Msg10 = 10010 }

    /// <summary>
    /// Country values are Unity's SystemLanguage integers, so a SystemLanguage casts directly to
    /// Country and back.
    /// </summary>
    public enum Country { KR = (int)SystemLanguage.Korean, JP = (int)SystemLanguage.Japanese }

    public struct ShopTyeType
    {
        public const string cash = "cash";
        public const string diamond = "diamond";
        public const string honor = "honor";
    }
}


public struct LanguageString
{
    public string name;
    public string desc;
    public string desc2;
    public string desc3;
}

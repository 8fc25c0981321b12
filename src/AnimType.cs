/*
 * Enumerations and two small structs shared across gameplay: entity race and kind, PD event and
 * tool kinds, PVE game modes with their play state and step outcome, map object models, and a
 * passive skill id with its range. Only ENTITY_TYPE is a bit-flag set; the others are plain
 * ordinal values.
 */
using System;
using UnityEngine;


public enum ENTITY_RACE
{
    orc,
    human,
    dwarf,
    elf,
    other,
    invis,
    creature,
};

/// <summary>
/// Each base kind takes one bit (HERO 1, UNIT 2, MONSTER 4, STRUCTURE_TOWER 8, INVIS 16), so the
/// combined masks are meant for bitwise tests: COMMON_ENTITY is 7, COMMON_UNIT 3 and COMMON_ALL 15,
/// and (UNIT &amp; COMMON_UNIT) != 0 holds. INVIS lies outside COMMON_ALL, but ALL sets every
/// non-sign bit, so ALL matches it.
/// </summary>
[System.Flags]
public enum ENTITY_TYPE
{
    // Entity : Character, Unit, Monster
    HERO = 1 << 0,
    UNIT = 1 << 1,
    MONSTER = 1 << 2,
    STRUCTURE_TOWER = 1 << 3,
    INVIS = 1 << 4,


    // Types
    COMMON_ENTITY = HERO | UNIT | MONSTER,
    COMMON_UNIT = HERO | UNIT,
    COMMON_ALL = COMMON_ENTITY | STRUCTURE_TOWER,
    ALL = int.MaxValue,
};


public enum PDEventType
{
    Alpha,
    Color,
    Position,
    Scale,
    Rotation
};

public enum E_ANIM_EVENT_TYPE
{
    None,
    Effect,
    Sound,
    Max,
};


public enum PDTOOLType
{
    LOAD,
    ADD,
    SAVE
};

public enum PVEGameType
{
    extermination,
    objectDefense,
    timeAttack,
    conquer,
    escort,
    monsterSnipe,
};

public enum PVESTATE
{
    NONE,
    INIT_SETTING,
    STARTDIALOG,
    BOSSPRODUCE,
    STARTDEPLOY,
    PVEPLAY,
    BOSS_KILL,
    ENDDIALOG,
    STEPNEXT,
    STEPSTARTCOUNT,
    BATTLEEND
};

public enum PVESTEPENDSTATE
{
    /// <summary>
    /// The values are explicit so the outcome maps to fixed integers: -1 none, 0 defeat, 1 win, 2
    /// next step.
    /// </summary>
    STATE_NONE = -1,
    STATE_DEPEAT = 0,
    STATE_WIN = 1,
    STATE_NEXTSTEP = 2
};

public enum MAPOBJECT_MODEL_TYPE
{
    BG_Gate_01,
    BG_PVE03_Buoy01,
    BG_PVE03_Buoy02,
    BG_PVP01_Castle_Blue01,
    BG_PVP01_Castle_Blue01_B,
    BG_PVP01_Castle_Red01,
    BG_PVP01_Castle_Red01_B,
    BG_PVP02_Castle_Blue01,
    BG_PVP02_Castle_Blue01_B,
    BG_PVP02_Castle_Red01,
    BG_PVP02_Castle_Red01_B,
    BG_PVP03_Castle_Blue01,
    BG_PVP03_Castle_Blue01_B,
    BG_PVP03_Castle_Red01,
    BG_PVP03_Castle_Red01_B,
    BG_PVP04_Castle_Blue01,
    BG_PVP04_Castle_Blue01_B,
    BG_PVP04_Castle_Red01,
    BG_PVP04_Castle_Red01_B,
    BG_PVP_HeroBattle_Castle_Blue01,
    BG_PVP_HeroBattle_Castle_Blue01_B,
    BG_PVP_HeroBattle_Castle_Red01,
    BG_PVP_HeroBattle_Castle_Red01_B,
    BG_PVP_HeroBatttle_Castle_Blue01,
    BG_PVP_HeroBatttle_Castle_Blue01_B,
    BG_PVP_HeroBatttle_Castle_Red01,
    BG_PVP_HeroBatttle_Castle_Red01_B,
    /// <summary>
    /// MAX comes after the last model and equals 27, the number of models before it.
    /// </summary>
    MAX
}

public struct PassiveSkillData
{
    public int m_nSkillPassiveID;
    public int m_nRange;
}

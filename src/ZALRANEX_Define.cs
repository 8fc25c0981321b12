/*
 * Shared data definitions with no methods or state: small value-type structs pairing strings,
 * ints, longs and lists, [System.Serializable] structs whose public fields Unity can serialize,
 * and enums naming world events, game modes, packet categories and calls, effects, PVE steps and
 * unit models. Every struct is a value type, so copying one copies its fields, but List fields
 * copy only the reference and the copies share one list. A default-constructed struct has null
 * strings and lists. Enum members without explicit values count up from the previous member, so
 * inserting one shifts every later value.
 */
using System.Collections.Generic;

/// <summary>
/// Pairs a string with an int; a default instance has a null strEvent and nValue 0.
/// </summary>
public struct strint
{
	public string strEvent;
	public int nValue;
};


/// <summary>
/// Pairs a long with an int, in that field order.
/// </summary>
public struct longint
{
	public long lValue;
	public int nValue;
};


/// <summary>
/// Same shape as strint, but nValue here is a long.
/// </summary>
public struct strlong
{
	public string strEvent;
	public long nValue;
};

/// <summary>
/// Three ints identified only by their position.
/// </summary>
public struct t_int
{
	public int value1;
	public int value2;
	public int value3;
}


/// <summary>
/// Serializable string/int pair; sValue and iValue are the public fields Unity serializes.
/// </summary>
[System.Serializable]
public struct StringInt
{
	public string sValue;
	public int iValue;
}

/// <summary>
/// Serializable struct of four ints, each with its own note.
/// </summary>
[System.Serializable]
public struct SupplySlot
{
	public int s; //현재 슬롯 위치
	public int t; //현재 공급 슬롯 타입
	public int r; // 광고볼수 있는지 f 일경우 광고볼수 있음
	public int d; //광고 재생하여 버는 경우엔 1보다 큰 수가 1초를 나타낸다. d초가 지난 후에 버는것.
}


/// <summary>
/// Wraps one list; a default instance has a null arrInfo, so the list must be created before adding
/// to it.
/// </summary>
public struct arrlongint
{
	public List<longint> arrInfo;
}

/// <summary>
/// Wraps a list of t_int; copies of this struct share the same list object.
/// </summary>
public struct arr_t_int
{
	public List<t_int> arrList;
}

/// <summary>
/// info is copied with the struct, while ListLong and ListInt are shared by reference between
/// copies.
/// </summary>
public struct strlong_arrlong_arrint
{
	public strlong info;
	public List<long> ListLong;
	public List<int> ListInt;
}

/// <summary>
/// Combines a strint with a list of longs; a default instance leaves List_lValue null.
/// </summary>
public struct strint_arrlong
{
	public strint Info;
	public List<long> List_lValue;
}

/// <summary>
/// Nothing in the struct keeps arrD and arrCount the same length.
/// </summary>
public struct arrint_D_int
{
	public List<int> arrD;
	public List<int> arrCount;
	public int nValue;
}


/// <summary>
/// Reward data mixing ints, int lists, a StageNext and ItemInfo values; ItemInfo is a different
/// type from ZALRANEXItemInfo declared below.
/// </summary>
[System.Serializable]
public struct StageReward
{
	public int re;
	public int rg;
	public List<int> rq;
	public List<int> ri;

	public StageNext next;
	public int ns;
	public List<ItemInfo> items;

	public ItemInfo fr;
}

/// <summary>
/// Two ints; not the ItemInfo type used by StageReward.
/// </summary>
[System.Serializable]
public struct ZALRANEXItemInfo
{
	public int ip;
	public int iq;
}
/// <summary>
/// Three ints stored as given; the struct checks none of them.
/// </summary>
[System.Serializable]
public struct UnitUpgrade
{
	public int c;
	public int n;
	public int r;
}

/// <summary>
/// Unit record of four ints with no bounds enforced here.
/// </summary>
[System.Serializable]
public struct UnitInfo
{
	public int utid;
	public int code;
	public int lv;
	public int exp;
}

/// <summary>
/// Shares its first five fields with SpecialStageStep, but the two structs are unrelated types, so
/// neither converts to the other.
/// </summary>
[System.Serializable]
public struct StageStep
{
	public int cd;
	public int mp; //м°ёмЎҙн• л§өлІҲнҳё
	public int dg; //лҢҖнҷ” л°©н–Ҙ
	public List<int> dq; //dqлҢҖмӮ¬ нҒҗ
	public List<int> di; //diлҢҖмӮ¬ мқёлҚұмҠӨ
}
/// <summary>
/// Same fields as SpecialStageInfo except that sts holds StageStep instead of SpecialStageStep; sq
/// alone is a long.
/// </summary>
[System.Serializable]
public struct StageInfo
{
	public int cd; //лӢӨмқҢ мҠӨн…Ңмқҙм§Җ мҪ”л“ң
	public long sq; //мҠӨн…Ңмқҙм§Җ мғқлӘ…мЈјкё° 
	public int rg; //мҠӨн…Ңмқҙм§Җ лҲ„м Ғмӣҗм •лҢҖ лҲ„м Ғ нҮҙк°Җ
	public int re; //мӣҗм •лҢҖ нҮҙк°Җ

	public List<StageStep> sts; // мҠӨн…Ңмқҙм§Җ мҠӨн…қ
}

[System.Serializable]
public struct SpecialStageStep
{
	public int cd;
	public int mp; //м°ёмЎҙн• л§өлІҲнҳё
	public int dg; //лҢҖнҷ” л°©н–Ҙ
	public List<int> dq; //dqлҢҖмӮ¬ нҒҗ
	public List<int> di; //diлҢҖмӮ¬ мқёлҚұмҠӨ
	/// <summary>
	/// The element type is AddMonsterInfo, not the ZALRANEXAddMonsterInfo struct declared below.
	/// </summary>
	public List<AddMonsterInfo> addmon;     // м¶”к°Җ лӘ¬мҠӨн„° м •ліҙ
}

/// <summary>
/// Differs from StageInfo only in its step list type.
/// </summary>
[System.Serializable]
public struct SpecialStageInfo
{
	public int cd; //лӢӨмқҢ мҠӨн…Ңмқҙм§Җ мҪ”л“ң
	public long sq; //мҠӨн…Ңмқҙм§Җ мғқлӘ…мЈјкё° 
	public int rg; //мҠӨн…Ңмқҙм§Җ лҲ„м Ғмӣҗм •лҢҖ лҲ„м Ғ нҮҙк°Җ
	public int re; //мӣҗм •лҢҖ нҮҙк°Җ

	public List<SpecialStageStep> sts; // мҠӨн…Ңмқҙм§Җ мҠӨн…қ
}

/// <summary>
/// Stores three int tile fields; nothing here computes or checks gi.
/// </summary>
[System.Serializable]
public struct ZALRANEXAddMonsterInfo
{
	public int tx; //tx нғҖмқј мң„м№ҳ
	public int ty; //ty нғҖмқј мң„м№ҳ
	public int gi; //gi нғҖмқј мң„м№ҳ + (gx * 100)
}

/// <summary>
/// Groups a list of named events with a long table ID; a default instance has a null list.
/// </summary>
public struct SkillEvent
{
	public List<SkillEventInfo> m_ListEventInfo;
    public long m_nSkillConTableID;
}

/// <summary>
/// m_nRange is a plain int with no range check here.
/// </summary>
public struct SkillEventInfo
{
	public string m_strEvent;
	public int m_nRange;
}


/// <summary>
/// Wraps List&lt;Server_Info&gt; in a serializable struct; a default instance holds null.
/// </summary>
[System.Serializable]
public struct Server_List
{
	public List<Server_Info> servers;
}

/// <summary>
/// Serializable user summary in which nn is the only string, hs the only list and every other field
/// an int.
/// </summary>
[System.Serializable]
public struct UserSumup
{
	public int uid;			
	public int la;
	public string nn;		
	public int gd;
	public int gc;
	public int hc;
	public int pc;
	public int na;
	public int sc;
	public List<int> hs;
}

/// <summary>
/// Holds pic and na, two of the fields UserInfo also carries.
/// </summary>
[System.Serializable]
public struct UserInfo_Pic
{
	public int pic;
	public int na;
}

/// <summary>
/// Every field is an int except the strings id and name, so no value here can exceed int.MaxValue,
/// 2,147,483,647.
/// </summary>
[System.Serializable]
public struct UserInfo
{
	public string id;
	public int uid;
	public string name;
	public int lv;
	public int exp;
	public int gold;
	public int elx;
	public int dia;
	public int st;
	public int stmax;
	public int sttk;
	public int pic;
	public int deck;
	public int hnr;
	public int grd;
	public int wp;
	public int ess;
	public int na;
}

/// <summary>
/// Pairs an int ID with an int value.
/// </summary>
public struct intint
{
	public int nID;
	public int nValue;
}

/// <summary>
/// Serializable alert entry of three strings followed by four ints; the struct stores values and
/// checks none.
/// </summary>
[System.Serializable]
public struct alertnotice
{
	public string mkr;	//market м•ҢлҰј лқ„мҡ°мӢӨ л§Ҳмј“
	public string mjp;	//alert type
	public string men;	//alert м–ём–ҙ
	public int sec;		//alert мӢңк°„
	public int wait;	//alert лҢҖкё°мӢңк°„
	public int ord;	//alert м¶ңл Ҙ мҲңм„ң
	public int cnt;	//alert м¶ңл Ҙ мӨ‘ мӮ¬мҡ©мһҗ мһ…л Ҙ м°ЁлӢЁ мӢңк°„ 0мқҙл©ҙ л¬ҙмЎ°кұҙ м¶ңл Ҙ
}

/// <summary>
/// Pairs two strings, dataName and dataType.
/// </summary>
public struct dataTitle
{
    public string dataName;
    public string dataType;
}

namespace Handler
{
/// <summary>
/// Unlike the rest of this file it sits in namespace Handler, so callers must import or qualify
/// Handler. Values count from 0: GAME_PVP_NETWORK_OTHER_OUT is 0, FILE_INVAILID is 69 and MAX is
/// 70, the number of real members.
/// </summary>
public enum WORLD_EVENT_TYPE
{
    GAME_PVP_NETWORK_OTHER_OUT,
    GAME_PVP_NETWORK_OTHER_RECONNECT,
    GAME_PVP_LOCKSTEP_DELAY_ACCURED,
    GAME_PVP_SENSING_HACK,

    ALERT_NOTICE,

    GAME_RESUME,				// кІҢмһ„мқҙ мқјмӢңм •м§Җ мғҒнғңмқјл–„ л“Өм–ҙмҳӨлҠ” мқҙлІӨнҠё
    GAME_PAUSE,				    // кІҢмһ„мңјлЎң л“Өм–ҙмҷҖм„ң

    GAME_STATE_CHANGE,          // кІҢмһ„ лӮҙ мӢңмҠӨн…ң м „мІҙ л°”лҖҢлҠ” кІғмҡ©
    GAME_STATE_SWITCH,

    GAME_MANA_SYSTEM_INIT,
    GAME_MANA_SYSTEM_DATA_CHANGE,
    GAME_MANA_SYSTEM_MAX_MANA,
    GAME_MANA_SYSTEM_ADDED,
    GAME_MANA_SYSTEM_USED,

    GAME_HERO_SYSTEM_INIT,
    GAME_QUEUE_SYSTEM_INIT,
    GAME_DECK_SYSTEM_INIT,
    GAME_HERO_SYSTEM_ALL_DIE,
    GAME_HERO_SYSTEM_CHANGE_COOLTIME_DONE,

    GAME_COREOBJECT_MANAGER_INIT,
    GAME_COREOBJECT_DESTROYED,          // м–ҙлӢӨм„ңк°Җ мҪ”м–ҙк°Җ нҢҢкҙҙ
    GAME_COREOBJECT_ALL_DESTROYED,      // лӘЁл“  мҪ”м–ҙк°Җ нҢҢкҙҙ 

    GAME_SYSTEMBUFF_CHANGE,
    GAME_SUDDEN_DEATH_ENTER,
    GAME_SUDDEN_DEATH_ENTER_COUNT,

    GAME_POP_MESSAGE,

    GAME_RIVAL_EMOTICON_SHOW,
    GAME_MY_EMOTICON_SHOW,

    GAME_PVP_OVER,              // кІҢмһ„мқҙ лҒқлӮҳкі  лӮҳл©ҙ л„ӨнҠёмӣҢнҒ¬лЎң кІ°кіј мўҖ л¶ҷмқҙл Өкі ..

    MAP_OBJECT_CREATE,          // л§өмҳӨлёҢм қнҠёк°Җ мғқм„ұлҗҳм—ҲмқҢ
    TOWER_DESTROY,              // нғҖмӣҢ нҢҢкҙҙ

    UNIT_CREATE,
    UNIT_CREATE_SUMMON_POSITION,
    UNIT_DIE,
    HERO_CREATE,
    HERO_DIE,

    HERO_CREATE_COMMAND,
    HERO_CREATE_COMMAND_CANCEL,

    OBJECT_DAMAGE_OCCURE,
    TOWER_DAMAGE_OCCURE,
    OBJECT_HEAL_OCCURE,

    MANA_PLUS_OCCURE,

    UNIT_QUEUE_ADDED,

    PVE_WORLD_LOAD,
    PVE_NEXT_STEP_WORLD,

    PVE_STAGEINFOSETTING,
    PVE_MONSTERLOAD,
    PVE_DIALOGVIEW,
    PVE_BOSSPRODUCE,
    PVE_BOSSPRODUCE_END,
    PVE_COSTSETTING,
    PVE_UNITDEPLOY,
    PVE_DEFENCEOBJECT_COLLIDER_ENTER,

    UI_INPUT_SKILL_BTN,
    UI_INPUT_SKILL_CANCEL,

    UI_INPUT_GAMEWORLD,
    UI_INPUT_REPLAY_GAMEWORLD,

    UI_RESET_SKILL_INPUT,
    UI_INPUT_UNIT_CREATE,
    UI_INPUT_HERO_CREATE,

    SYSTEM_EFFECT_HERO_MOVE,
    SYSTEM_EFFECT_HERO_CANT_MOVE_POINT,
    SYSTEM_EFFECT_HERO_ATTACK,

    UI_SKILLINFO_LABEL,
    UI_REPLAY_PLAY_SPEED,

    DIRECTION_REQUEST_PVP_GAMEOVER_HERO_DEAD,
    DIRECTION_REQUEST_PVP_GAMEOVER_TOWER_DESTROYED,
    DIRECTION_REQUEST_PVP_GAMEOVER_TIMEOVER,

    COMMAND_MOVE,

    FILE_INVAILID,

    /// <summary>
    /// Stays last so its value equals the member count; new events must go above it.
    /// </summary>
    MAX
};
}

/// <summary>
/// The two strlong values are copied with the struct, while the long list is shared between copies.
/// </summary>
public struct d_strlong_arrlong
{
    public strlong info1;
    public strlong info2;
    public List<long> List_lValue;
};

/// <summary>
/// A list of strint with one long; a default instance leaves arrInfo null.
/// </summary>
public struct arrstrint_long
{
    public List<strint> arrInfo;
    public long lValue;
}

/// <summary>
/// Pairs a material ID with a count, both ints.
/// </summary>
public struct UnitTableMat
{
    public int m_nMatID;
    public int m_nCount;
};

/// <summary>
/// Numbered from hero = 0 to objectFirstRider = 18, so a default TargetAI is hero; the names are
/// lower case, so Enum.Parse without ignoreCase needs that exact spelling.
/// </summary>
public enum TargetAI
{
    hero,                   // мҳҒмӣ…
    standard,               // кё°ліёнҳ•, кұ°лҰ¬ мҡ°м„ 
    heal,                   // нһҗлҹ¬, кІҪлЎң мҡ°м„ , н”јк°’ н•„мҡ”н•ң лҢҖмғҒл§Ң 
    healPB,                 // нһҗлҹ¬PB, кІҪлЎң мҡ°м„ , н”јк°’ н•„мҡ”н•ң лҢҖмғҒл§Ң 
    pb,                     // PBкё°ліёнҳ• к·јмІҳ
    fanshape,               // л¶Җмұ„кјҙнҳ•
    monster,                 // лӘ¬мҠӨн„° 
    monsterHero,            // лӘ¬мҠӨн„° нҳ•нғңмқҳ мҳҒмӣ… 
    assassin,               // л„Өл…ёнҳ•
    shaman,                 // лғүкё°лЎң AIм¶”к°Җ 0708lsk
    pirate,                 // м–јмқҢнҸӯнғ„
    rider,
    mortal,
    scout,
    dummy,
    tower,                  // нғҖмӣҢм „мҡ© Ai
    specialObject,             // нҠ№мҲҳ мҳӨлёҢм қнҠё м „мҡ© Ai
    objectFirst,            // лӘ©н‘ңмҡ°м„  лҢҖмғҒ мҳӨлёҢм қнҠё м „мҡ© Ai
    objectFirstRider,       // лӘ©н‘ңмҡ°м„  лҢҖмғҒ л°ҳкІҪ мөңлҢҖмһҗ лқјмқҙлҚ” м „мҡ© Ai 
};

/// <summary>
/// Each member is a distinct power of two, Alert_n = 1 &lt;&lt; n, so members can be OR-ed: Alert_0
/// | Alert_3 = 1 | 8 = 9. Without a [Flags] attribute, ToString on such a combined value returns
/// "9" rather than the member names.
/// </summary>
public enum eAlert
{
    None = 0,
    Alert_0 = 1,
    Alert_1 = 2,
    Alert_2 = 4,
    Alert_3 = 8,
    Alert_4 = 16,
    Alert_5 = 32,
    Alert_6 = 64,
    Alert_7 = 128,
    Alert_8 = 256,
    Alert_9 = 512,
    Alert_10 = 1024,
    Alert_11 = 2048,
    Alert_12 = 4096,
    Alert_13 = 8192,
    Alert_14 = 16384,
    Alert_15 = 32768,
};

/// <summary>
/// Player1 to Player4 are 0 to 3 and PlayerTypeMax is 4; A reuses Player1 (0) and Count is set to
/// 2, which equals Player3, so ToString of 2 may return either name and Count is not the member
/// total.
/// </summary>
public enum ZALRANEXPlayerType
{
    Player1,
    Player2,
    Player3,
    Player4,
    PlayerTypeMax,
    A = Player1,
    Count = 2
}

/// <summary>
/// GamePVE = 0 through GameDevelopLAB = 5, with GameMax = 6 equal to the mode count.
/// </summary>
public enum ZALRANEXGameMode
{
    GamePVE,
    GamePVP,
    GameAdventure,
    GameBossStage,
    GameDevelopCollectData,
    GameDevelopLAB,
    GameMax
}

/// <summary>
/// Single is 0, so it is the default value.
/// </summary>
public enum ZALRANEXNetworkGamePlayType
{
    Single,
    Multi
}

/// <summary>
/// None is 0 and the 18 tables run from equipInfo = 1 to skillFeatureInfo = 18, so MaxTable is 19;
/// an array of that length can be indexed by every member, with slot 0 left for None.
/// </summary>
public enum ZALRANEXTableType
{
    None = 0,
    equipInfo,
    equipExpInfo,
    heroInfo,
    talentSetInfo,
    talentInfo,
    unitInfo,
    runeTableInfo,
    runeInfo,
    runeGradeInfo,
    runeParamInfo,
    runeSetInfo,
    colorSkillInfo,
    skillInfo,
    skillActiveInfo,
    skillContInfo,
    skillPassiveInfo,
    skillConditionInfo,
    skillFeatureInfo,
    MaxTable
};

/// <summary>
/// Numbered 0 to 7 in declaration order, so comparisons such as step &lt; Finish follow the listed
/// sequence.
/// </summary>
public enum ZALRANEXPatchStep
{
    None,
    Wait,
    SceneDownloadStart,
    SceneDownLoading,
    AssetBundleDownloading,
    TableLoad,
    TableLoading,
    Finish,
}


/// <summary>
/// Lower-case names numbered from game = 0 to guild = 20; ToString returns each name exactly as
/// written.
/// </summary>
public enum ZALRANEXPacketCatagory
{
    game, user, deck, hero, unit, stage, equip, item, shop, pvp, debug, mission, supply, rtable, rune, inven, mailbox, eventmission, smode, explore, guild,
};

/// <summary>
/// Members are numbered in listed order across all four lines, so moving or inserting one renumbers
/// every member after it; ToString yields the lower-case name as written.
/// </summary>
public enum ZALRANEXPacketAPI
{
    login, metainfo, get, setprofile, setdeck, setname, setheroes, setunits, setrtid, getgrow, add, lvupskill, settalent, exchange, makehero, addexp, setslot, notice,
    enter, getall, exit, spenter, spexit, upgrade, enhance, sell, disassemble, adds, lobby, viewad, toprank, detailrank, setequip, unequip, startupgrade, completeupgrade,
    usermod, request, complete, extend, reward, addevent, info, buy, buyinapp, recvall, recv, gacha, newlogin, newenter, tutorial, connectsocial, trysocial, setconfig, alertnotice, usecoupon,
    go, cancel, plaza, create, withdraw, log, master, submaster, userinfo, reset
};

/// <summary>
/// Explicit values pin several members and leave unnamed gaps at 1016, 1020, 1028 to 1029, 1033 to
/// 1034, 1053 and 1058 to 1059. UI_PVE_Defeat is 1015, so adding two members after it would give
/// the second one 1017, the same value as UI_Mission_Success, which the compiler accepts silently.
/// </summary>
public enum ZALRANEXEffectType
{
    None = 0,
    UI_Touch = 1001,
    UI_Cancel,
    UI_Supply_Normal,
    UI_Upgrade_Equip_End,
    UI_GetItem_Normal,
    UI_GetItem_Legend,
    UI_GetItem_Hero,
    UI_GetItem_Token,
    UI_Upgrade_Hero,
    UI_Upgrade_Unit_Start,
    UI_Upgrade_Unit_End,
    UI_PVP_Victory,
    UI_PVP_Defeat,
    UI_PVE_Victory,
    UI_PVE_Defeat,
    UI_Mission_Success = 1017,
    UI_PVP_Matching,
    UI_PVP_VS,
    UI_Shop_BuyItem = 1021,
    UI_PVE_Chpter_Move,
    UI_GetItem_Resource,
    UI_Item_Equip,
    UI_Item_UnEquip,
    UI_PVP_GetBuff,
    UI_PVP_TimeLimit,
    UI_PVP_CountDown = 1030,
    UI_Mail_Get,
    UI_PVP_TimeLimit_BGM,

    Sound_Common_UI_leaguePromotion = 1035,
    Sound_Common_UI_gacha1,
    Sound_Common_UI_gacha10,
    Sound_Common_UI_brokenTower,
    Sound_Emotion_Pleasure,
    Sound_Emotion_Sadness,
    Sound_Emotion_Joy,
    Sound_Emotion_Aggro,
    Sound_Common_Gacha_1_Start,
    Sound_Common_Gacha_1_End,
    Sound_Common_Gacha_10_Start,
    Sound_Common_Gacha_10_End,
    Sound_PVP_GoldGet,
    Sound_PVP_SummonHero_1s,
    Sound_PVP_SummonHero_3s,
    Sound_PVP_SummonHero_5s,
    Sound_PVP_VS,
    Sound_Common_UI_getItem2,
    Sound_Common_UI_ticket1_1 = 1054,
    Sound_Common_UI_ticket1_2,
    Sound_Common_UI_ticket2_1,
    Sound_Common_UI_ticket2_2,
    Sound_Common_UI_gacha10_result1 = 1060,
    Sound_Common_UI_getRareGrade1,
    Sound_Common_UI_getHeroGrade1,
    Sound_Common_UI_getLegGrade1,
    Sound_Common_UI_getRareGrade1_1,
    Sound_Common_UI_getRareGrade1_2,
    Sound_Common_UI_getRareGrade2_1,
    Sound_Common_UI_getRareGrade2_2,
    Sound_Common_UI_getRareGrade3_1,
    Sound_Common_UI_getRareGrade3_2,
};

/// <summary>
/// NONE = 0 through PVE_RESTART = 18, in listed order.
/// </summary>
public enum StepAction
{
    NONE = 0,
    INITSETTING,
    MAPLOAD,
    FADEIN,
    STARTDIALOG,
    BOSSPRODUCE,
    COSTSETTING,
    MONSTERSPAWN,
    UNITDEPLOY,
    PVEPLAY,
    PVESTEPEND,
    PVESTEPENDDIALOG,
    ENDDIALOG,
    PVERESULT,
    FADEOUT,
    NEXTSTEP,
    UNIT_DECKSTATE,
    PVE_BATTLEEND,
    PVE_RESTART,

    /// <summary>
    /// Set explicitly to 19, which now equals the member count; a step inserted above it would also
    /// get 19 and share MAX's value unless this number is raised.
    /// </summary>
    MAX = 19
};

/// <summary>
/// The first three are pinned to 0, 1 and 2, so PARAMn equals n + 2: PARAM1 is 3 and PARAM15 is 17.
/// </summary>
public enum UNIT_EFFECT_POSITION_TYPE
{
    UNIT_HEAD_NUB = 0,
    UNIT_ZERO = 1,
    UNIT_CENTER = 2,
    PARAM1,
    PARAM2,
    PARAM3,
    PARAM4,
    PARAM5,
    PARAM6,
    PARAM7,
    PARAM8,
    PARAM9,
    PARAM10,
    PARAM11,
    PARAM12,
    PARAM13,
    PARAM14,
    PARAM15,
};

/// <summary>
/// Numbered from 0 in listed order, with each _lod variant a separate member next to its base
/// model; inserting a model shifts every later value and MAX.
/// </summary>
public enum UNIT_MODEL_TYPE
{
    Boss_Bishop_001,
    Boss_Bishop_002,
    Boss_King_001,
    Boss_Summon_001,
    Effect_Scout_001_skill02_set,
    Hero_Archer_001,
    Hero_Archer_002,
    Hero_Archer_003,
    Hero_Cleric_001,
    Hero_Cleric_002,
    Hero_Cleric_002_lod,
    Hero_Cleric_003,
    Hero_Corrupted_001,
    Hero_Corrupted_002,
    Hero_Corrupted_003,
    Hero_Fighter_001,
    Hero_Fighter_002,
    Hero_Fighter_003,
    Hero_Knight_001,
    Hero_Knight_002,
    Hero_Knight_003,
    Hero_Mage_001,
    Hero_Mage_002,
    Hero_Mage_003,
    Hero_Patrol_001,
    Hero_Patrol_002,
    Hero_Patrol_003,
    Hero_Ranger_001,
    Hero_Scout_001,
    Hero_Scout_002,
    Hero_Scout_003,
    Hero_Shaman_001,
    Hero_Shaman_002,
    Hero_Shaman_003,
    Hero_Veteran_001,
    Hero_Veteran_002,
    Hero_Veteran_003,
    Hero_Warlock_001,
    Hero_Warlock_002,
    Hero_Warlock_003,
    Hero_Warrior_001,
    Hero_Warrior_002,
    Hero_Warrior_003,
    Mon_Assassin_001,
    Mon_BadMage_001,
    Mon_Cavaly_001,
    Mon_Devil_001,
    Mon_Devil_002,
    Mon_Elfguard_001,
    Mon_Goblin_001,
    Mon_Goblin_001_lod,
    Mon_Goblin_002,
    Mon_Musketeer_001,
    Mon_Priest_001,
    Mon_Skeleton_001,
    Mon_Skeleton_002,
    Mon_Skeleton_003,
    Mon_Swordman_001,
    Mon_Werewolf_001,
    Mon_Werewolf_002,
    Mon_Xbow_001,
    Unit_Archer_001,
    Unit_Archer_001_lod,
    Unit_Archer_002,
    Unit_Assassin_001,
    Unit_Assassin_001_lod,
    Unit_Assassin_002,
    Unit_Axe_001,
    Unit_Axe_001_lod,
    Unit_Bazooka_001,
    Unit_Bazooka_001_lod,
    Unit_Bazzoka_002,
    Unit_Cannon_001,
    Unit_Cannon_001_lod,
    Unit_Cavaly_001,
    Unit_Cavaly_001_lod,
    Unit_Fighter_001,
    Unit_Fighter_001_lod,
    Unit_Golem_001,
    Unit_Golem_001_lod,
    Unit_Hammer_001,
    Unit_Hammer_001_lod,
    Unit_Hammer_002,
    Unit_Hammer_002_lod,
    Unit_Javelin_001,
    Unit_Javelin_001_lod,
    Unit_Mage_001,
    Unit_Mage_001_lod,
    Unit_Mage_002,
    Unit_Mage_002_lod,
    Unit_Paladin_001,
    Unit_Paladin_001_lod,
    Unit_Paladin_002,
    Unit_Pirate_001,
    Unit_Pirate_001_lod,
    Unit_Pirate_002,
    Unit_Plate_001,
    Unit_Plate_001_lod,
    Unit_Plate_002,
    Unit_Plate_002_lod,
    Unit_Priest_001,
    Unit_Priest_001_lod,
    Unit_Priest_002,
    Unit_Rider_001,
    Unit_Rider_001_lod,
    Unit_Rider_002,
    Unit_Rider_002_lod,
    Unit_Scout_001,
    Unit_Scout_001_lod,
    Unit_Shaman_001,
    Unit_Shaman_001_lod,
    Unit_Sorcerer_001,
    Unit_Sorcerer_001_lod,
    Unit_Sorcerer_002,
    Unit_Swordman_001,
    Unit_Swordman_001_lod,
    Unit_Swordman_002,
    Unit_Swordman_002_lod,
    Unit_Xbow_001,
    Unit_Xbow_001_lod,
    Unit_Xbow_002,
    /// <summary>
    /// Stays last so its value equals the number of models above it.
    /// </summary>
    MAX
};

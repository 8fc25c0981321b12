/*
 * Fixed table from integer key to character resource path, filled by the constructor and shared as
 * one lazily built instance. GetFileName resolves a key to its path and reports whether the key
 * exists.
 */
using UnityEngine;

public class GameUnitEnum : InGameResourceEnum
{
    public GameUnitEnum()
        :base()
    {
// Keys run 0 to 120 in order with no gaps, 121 paths in all under Character, listed in file-name
// order; a key is just the path's position in that list, so inserting a path in the middle would
// shift every later key and any key value used elsewhere would then resolve to a different path.
// Keys 0 to 3 are the Boss_ paths.
m_ResourceInfo.Add((int)0 , "Character/Boss_Bishop_001");
m_ResourceInfo.Add((int)1 , "Character/Boss_Bishop_002");
m_ResourceInfo.Add((int)2 , "Character/Boss_King_001");
m_ResourceInfo.Add((int)3 , "Character/Boss_Summon_001");
m_ResourceInfo.Add((int)4 , "Character/Effect_Scout_001_skill02_set");
// Keys 5 to 42 are the Hero_ paths; key 4 is the single entry outside the Boss_, Hero_, Mon_ and
// Unit_ groups.
m_ResourceInfo.Add((int)5 , "Character/Hero_Archer_001");
m_ResourceInfo.Add((int)6 , "Character/Hero_Archer_002");
m_ResourceInfo.Add((int)7 , "Character/Hero_Archer_003");
m_ResourceInfo.Add((int)8 , "Character/Hero_Cleric_001");
m_ResourceInfo.Add((int)9 , "Character/Hero_Cleric_002");
// A path ending in _lod sits directly after the path it extends, e.g. key 9 and key 10 here, so
// the two are separate keys for callers to choose between; not every path has such a partner, e.g.
// key 11 has none.
m_ResourceInfo.Add((int)10 , "Character/Hero_Cleric_002_lod");
m_ResourceInfo.Add((int)11 , "Character/Hero_Cleric_003");
m_ResourceInfo.Add((int)12 , "Character/Hero_Corrupted_001");
m_ResourceInfo.Add((int)13 , "Character/Hero_Corrupted_002");
m_ResourceInfo.Add((int)14 , "Character/Hero_Corrupted_003");
m_ResourceInfo.Add((int)15 , "Character/Hero_Fighter_001");
m_ResourceInfo.Add((int)16 , "Character/Hero_Fighter_002");
m_ResourceInfo.Add((int)17 , "Character/Hero_Fighter_003");
m_ResourceInfo.Add((int)18 , "Character/Hero_Knight_001");
m_ResourceInfo.Add((int)19 , "Character/Hero_Knight_002");
m_ResourceInfo.Add((int)20 , "Character/Hero_Knight_003");
m_ResourceInfo.Add((int)21 , "Character/Hero_Mage_001");
m_ResourceInfo.Add((int)22 , "Character/Hero_Mage_002");
m_ResourceInfo.Add((int)23 , "Character/Hero_Mage_003");
m_ResourceInfo.Add((int)24 , "Character/Hero_Patrol_001");
m_ResourceInfo.Add((int)25 , "Character/Hero_Patrol_002");
m_ResourceInfo.Add((int)26 , "Character/Hero_Patrol_003");
m_ResourceInfo.Add((int)27 , "Character/Hero_Ranger_001");
m_ResourceInfo.Add((int)28 , "Character/Hero_Scout_001");
m_ResourceInfo.Add((int)29 , "Character/Hero_Scout_002");
m_ResourceInfo.Add((int)30 , "Character/Hero_Scout_003");
m_ResourceInfo.Add((int)31 , "Character/Hero_Shaman_001");
m_ResourceInfo.Add((int)32 , "Character/Hero_Shaman_002");
m_ResourceInfo.Add((int)33 , "Character/Hero_Shaman_003");
m_ResourceInfo.Add((int)34 , "Character/Hero_Veteran_001");
m_ResourceInfo.Add((int)35 , "Character/Hero_Veteran_002");
m_ResourceInfo.Add((int)36 , "Character/Hero_Veteran_003");
m_ResourceInfo.Add((int)37 , "Character/Hero_Warlock_001");
m_ResourceInfo.Add((int)38 , "Character/Hero_Warlock_002");
m_ResourceInfo.Add((int)39 , "Character/Hero_Warlock_003");
m_ResourceInfo.Add((int)40 , "Character/Hero_Warrior_001");
m_ResourceInfo.Add((int)41 , "Character/Hero_Warrior_002");
m_ResourceInfo.Add((int)42 , "Character/Hero_Warrior_003");
// Keys 43 to 60 are the Mon_ paths.
m_ResourceInfo.Add((int)43 , "Character/Mon_Assassin_001");
m_ResourceInfo.Add((int)44 , "Character/Mon_BadMage_001");
m_ResourceInfo.Add((int)45 , "Character/Mon_Cavaly_001");
m_ResourceInfo.Add((int)46 , "Character/Mon_Devil_001");
m_ResourceInfo.Add((int)47 , "Character/Mon_Devil_002");
m_ResourceInfo.Add((int)48 , "Character/Mon_Elfguard_001");
m_ResourceInfo.Add((int)49 , "Character/Mon_Goblin_001");
m_ResourceInfo.Add((int)50 , "Character/Mon_Goblin_001_lod");
m_ResourceInfo.Add((int)51 , "Character/Mon_Goblin_002");
m_ResourceInfo.Add((int)52 , "Character/Mon_Musketeer_001");
m_ResourceInfo.Add((int)53 , "Character/Mon_Priest_001");
m_ResourceInfo.Add((int)54 , "Character/Mon_Skeleton_001");
m_ResourceInfo.Add((int)55 , "Character/Mon_Skeleton_002");
m_ResourceInfo.Add((int)56 , "Character/Mon_Skeleton_003");
m_ResourceInfo.Add((int)57 , "Character/Mon_Swordman_001");
m_ResourceInfo.Add((int)58 , "Character/Mon_Werewolf_001");
m_ResourceInfo.Add((int)59 , "Character/Mon_Werewolf_002");
m_ResourceInfo.Add((int)60 , "Character/Mon_Xbow_001");
// Keys 61 to 120 are the Unit_ paths, with most _001 entries followed by their _lod partner.
m_ResourceInfo.Add((int)61 , "Character/Unit_Archer_001");
m_ResourceInfo.Add((int)62 , "Character/Unit_Archer_001_lod");
m_ResourceInfo.Add((int)63 , "Character/Unit_Archer_002");
m_ResourceInfo.Add((int)64 , "Character/Unit_Assassin_001");
m_ResourceInfo.Add((int)65 , "Character/Unit_Assassin_001_lod");
m_ResourceInfo.Add((int)66 , "Character/Unit_Assassin_002");
m_ResourceInfo.Add((int)67 , "Character/Unit_Axe_001");
m_ResourceInfo.Add((int)68 , "Character/Unit_Axe_001_lod");
m_ResourceInfo.Add((int)69 , "Character/Unit_Bazooka_001");
m_ResourceInfo.Add((int)70 , "Character/Unit_Bazooka_001_lod");
m_ResourceInfo.Add((int)71 , "Character/Unit_Bazzoka_002");
m_ResourceInfo.Add((int)72 , "Character/Unit_Cannon_001");
m_ResourceInfo.Add((int)73 , "Character/Unit_Cannon_001_lod");
m_ResourceInfo.Add((int)74 , "Character/Unit_Cavaly_001");
m_ResourceInfo.Add((int)75 , "Character/Unit_Cavaly_001_lod");
m_ResourceInfo.Add((int)76 , "Character/Unit_Fighter_001");
m_ResourceInfo.Add((int)77 , "Character/Unit_Fighter_001_lod");
m_ResourceInfo.Add((int)78 , "Character/Unit_Golem_001");
m_ResourceInfo.Add((int)79 , "Character/Unit_Golem_001_lod");
m_ResourceInfo.Add((int)80 , "Character/Unit_Hammer_001");
m_ResourceInfo.Add((int)81 , "Character/Unit_Hammer_001_lod");
m_ResourceInfo.Add((int)82 , "Character/Unit_Hammer_002");
m_ResourceInfo.Add((int)83 , "Character/Unit_Hammer_002_lod");
m_ResourceInfo.Add((int)84 , "Character/Unit_Javelin_001");
m_ResourceInfo.Add((int)85 , "Character/Unit_Javelin_001_lod");
m_ResourceInfo.Add((int)86 , "Character/Unit_Mage_001");
m_ResourceInfo.Add((int)87 , "Character/Unit_Mage_001_lod");
m_ResourceInfo.Add((int)88 , "Character/Unit_Mage_002");
m_ResourceInfo.Add((int)89 , "Character/Unit_Mage_002_lod");
m_ResourceInfo.Add((int)90 , "Character/Unit_Paladin_001");
m_ResourceInfo.Add((int)91 , "Character/Unit_Paladin_001_lod");
m_ResourceInfo.Add((int)92 , "Character/Unit_Paladin_002");
m_ResourceInfo.Add((int)93 , "Character/Unit_Pirate_001");
m_ResourceInfo.Add((int)94 , "Character/Unit_Pirate_001_lod");
m_ResourceInfo.Add((int)95 , "Character/Unit_Pirate_002");
m_ResourceInfo.Add((int)96 , "Character/Unit_Plate_001");
m_ResourceInfo.Add((int)97 , "Character/Unit_Plate_001_lod");
m_ResourceInfo.Add((int)98 , "Character/Unit_Plate_002");
m_ResourceInfo.Add((int)99 , "Character/Unit_Plate_002_lod");
m_ResourceInfo.Add((int)100 , "Character/Unit_Priest_001");
m_ResourceInfo.Add((int)101 , "Character/Unit_Priest_001_lod");
m_ResourceInfo.Add((int)102 , "Character/Unit_Priest_002");
m_ResourceInfo.Add((int)103 , "Character/Unit_Rider_001");
m_ResourceInfo.Add((int)104 , "Character/Unit_Rider_001_lod");
m_ResourceInfo.Add((int)105 , "Character/Unit_Rider_002");
m_ResourceInfo.Add((int)106 , "Character/Unit_Rider_002_lod");
m_ResourceInfo.Add((int)107 , "Character/Unit_Scout_001");
m_ResourceInfo.Add((int)108 , "Character/Unit_Scout_001_lod");
m_ResourceInfo.Add((int)109 , "Character/Unit_Shaman_001");
m_ResourceInfo.Add((int)110 , "Character/Unit_Shaman_001_lod");
m_ResourceInfo.Add((int)111 , "Character/Unit_Sorcerer_001");
m_ResourceInfo.Add((int)112 , "Character/Unit_Sorcerer_001_lod");
m_ResourceInfo.Add((int)113 , "Character/Unit_Sorcerer_002");
m_ResourceInfo.Add((int)114 , "Character/Unit_Swordman_001");
m_ResourceInfo.Add((int)115 , "Character/Unit_Swordman_001_lod");
m_ResourceInfo.Add((int)116 , "Character/Unit_Swordman_002");
m_ResourceInfo.Add((int)117 , "Character/Unit_Swordman_002_lod");
m_ResourceInfo.Add((int)118 , "Character/Unit_Xbow_001");
m_ResourceInfo.Add((int)119 , "Character/Unit_Xbow_001_lod");
m_ResourceInfo.Add((int)120 , "Character/Unit_Xbow_002");
    }

    static GameUnitEnum m_Instance = null;
    /// <summary>
    /// Builds the table on the first call and returns that same instance afterwards; calling the
    /// public constructor directly makes a separate copy filled the same way.
    /// </summary>
    public static GameUnitEnum Get()
    {
        if (m_Instance == null)
        {
            m_Instance = new GameUnitEnum();
        }
        return m_Instance;
    }

    public override bool GetFileName(int UID, out string strName)
    {
        // True only for keys 0 to 120; for any other value, e.g. -1 or 121, it returns false and
        // strName holds no path, so the result must be checked before the name is used.
        bool bRet = m_ResourceInfo.TryGetValue(UID, out strName);
        return bRet;
    }

}

/*
 * Fixed table from integer key to map object resource path, filled by the constructor and shared
 * as one lazily built instance; GetFileName looks a key up in it and reports whether the key
 * exists.
 */
using UnityEngine;

public class GameMapObjectEnum : InGameResourceEnum
{
    public GameMapObjectEnum()
        :base()
    {
// Keys run 0 to 26 with no gaps, 27 paths in all, each under MapObject; any other key has no path.
m_ResourceInfo.Add((int)0 , "MapObject/BG_Gate_01");
m_ResourceInfo.Add((int)1 , "MapObject/BG_PVE03_Buoy01");
m_ResourceInfo.Add((int)2 , "MapObject/BG_PVE03_Buoy02");
m_ResourceInfo.Add((int)3 , "MapObject/BG_PVP01_Castle_Blue01");
m_ResourceInfo.Add((int)4 , "MapObject/BG_PVP01_Castle_Blue01_B");
m_ResourceInfo.Add((int)5 , "MapObject/BG_PVP01_Castle_Red01");
m_ResourceInfo.Add((int)6 , "MapObject/BG_PVP01_Castle_Red01_B");
m_ResourceInfo.Add((int)7 , "MapObject/BG_PVP02_Castle_Blue01");
m_ResourceInfo.Add((int)8 , "MapObject/BG_PVP02_Castle_Blue01_B");
m_ResourceInfo.Add((int)9 , "MapObject/BG_PVP02_Castle_Red01");
m_ResourceInfo.Add((int)10 , "MapObject/BG_PVP02_Castle_Red01_B");
m_ResourceInfo.Add((int)11 , "MapObject/BG_PVP03_Castle_Blue01");
m_ResourceInfo.Add((int)12 , "MapObject/BG_PVP03_Castle_Blue01_B");
m_ResourceInfo.Add((int)13 , "MapObject/BG_PVP03_Castle_Red01");
m_ResourceInfo.Add((int)14 , "MapObject/BG_PVP03_Castle_Red01_B");
m_ResourceInfo.Add((int)15 , "MapObject/BG_PVP04_Castle_Blue01");
m_ResourceInfo.Add((int)16 , "MapObject/BG_PVP04_Castle_Blue01_B");
m_ResourceInfo.Add((int)17 , "MapObject/BG_PVP04_Castle_Red01");
m_ResourceInfo.Add((int)18 , "MapObject/BG_PVP04_Castle_Red01_B");
m_ResourceInfo.Add((int)19 , "MapObject/BG_PVP_HeroBattle_Castle_Blue01");
m_ResourceInfo.Add((int)20 , "MapObject/BG_PVP_HeroBattle_Castle_Blue01_B");
m_ResourceInfo.Add((int)21 , "MapObject/BG_PVP_HeroBattle_Castle_Red01");
m_ResourceInfo.Add((int)22 , "MapObject/BG_PVP_HeroBattle_Castle_Red01_B");
m_ResourceInfo.Add((int)23 , "MapObject/BG_PVP_HeroBatttle_Castle_Blue01");
m_ResourceInfo.Add((int)24 , "MapObject/BG_PVP_HeroBatttle_Castle_Blue01_B");
m_ResourceInfo.Add((int)25 , "MapObject/BG_PVP_HeroBatttle_Castle_Red01");
m_ResourceInfo.Add((int)26 , "MapObject/BG_PVP_HeroBatttle_Castle_Red01_B");
    }

    static GameMapObjectEnum m_Instance = null;
    /// <summary>
    /// Builds the table on the first call and returns that same instance afterwards; the public
    /// constructor can still make separate copies.
    /// </summary>
    public static GameMapObjectEnum Get()
    {
        if (m_Instance == null)
        {
            m_Instance = new GameMapObjectEnum();
        }
        return m_Instance;
    }

    public override bool GetFileName(int UID, out string strName)
    {
        // For a key outside 0 to 26, e.g. 27, this returns false and strName holds no path, so
        // callers must check the result before using the name.
        bool bRet = m_ResourceInfo.TryGetValue(UID, out strName);
        return bRet;
    }

}

/*
 * Builds and serializes the setup of one match: a GameWorldData holds versions, the random seed,
 * the player count and a list of DeckSaveData, and each deck holds UnitCardSaveData cards plus
 * deck buff codes. Decks are assembled from a player's UseDeckData, raw hero and unit code arrays,
 * AI tables or fixed test codes, and many of them look up tower and buff codes in TableManager
 * tables. Each level's WriteBinary writes its own fields and then calls the level below, and the
 * BinaryReader constructors read them back in the same order, so a field change must be made on
 * both sides. GameWorldPosition is an integer 2D position type with arithmetic and movement
 * helpers, converted to and from Unity vectors through GameWorldUtil.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using static CommonDefine;
using System;

/// <summary>
/// One card in a deck: its code, level, a count and, for hero cards, an EntityParameter and a
/// talent code. Only hero cards carry the parameter and talent code in binary form, and each
/// constructor decides hero status either from the code or from the type of its source.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1)]
public struct UnitCardSaveData
{
    /// <summary>
    /// Not written by WriteBinary; the reader recomputes it from m_lCode through
    /// GameWorldUtil.GetUnitTypeByCode, so the stream holds no hero flag.
    /// </summary>
    public bool m_bHeroCard { get; private set; }
    public int m_nInitCount { get; private set; }
    public int m_nLevel { get; private set; }
    public long m_lCode { get; private set; }
    /// <summary>
    /// Written and read only for hero cards; zero otherwise.
    /// </summary>
    public long m_lTelentCode { get; private set; }

    /// <summary>
    /// A card read from a stream gets this only when its code resolves to a hero; for any other
    /// read card it stays null.
    /// </summary>
    public EntityParameter parameter { get; private set; }

    /// <summary>
    /// Builds a card from a bare code. The cast binds to lCode before the remainder, so the level
    /// is the last two decimal digits of the code cut to int: a code of 1234567 gives 67.
    /// </summary>
    public UnitCardSaveData(long lCode, int nCount)
    {
        m_nLevel = (int)lCode % 100;//데이터에서 0, 1 빼면 레벨.
        m_lCode = lCode;
        m_lTelentCode = 0;
        m_nInitCount = nCount;

        // Hero status comes from the code's entity type here, the same test the stream reader
        // uses.
        ENTITY_TYPE unitType = GameWorldUtil.GetUnitTypeByCode(m_lCode);
        if (unitType == ENTITY_TYPE.HERO)
            m_bHeroCard = true;
        else
            m_bHeroCard = false;

        parameter = new EntityParameter(lCode);
    }

    /// <summary>
    /// Builds a hero card from received hero info with a count of 1, taking the level and talent
    /// code from that info.
    /// </summary>
    public UnitCardSaveData(RecvHeroInfo heroData)
    {
        m_bHeroCard = true;
        m_nLevel = heroData.GetData_Level();
        m_nInitCount = 1;
        m_lTelentCode = heroData.m_TalentCode;
        m_lCode = heroData.m_TableData.code;
        parameter = new EntityParameter(heroData);
    }

    /// <summary>
    /// Builds a non-hero card from received unit info with a count of 1 and no talent code.
    /// </summary>
    public UnitCardSaveData(RecvUnitInfo unitData)
    {
        m_bHeroCard = false;
        m_nLevel = unitData.GetData_Level();
        m_nInitCount = 1;
        m_lTelentCode = 0;
        m_lCode = unitData.m_TableData.code;
        parameter = new EntityParameter(unitData);
    }

    /// <summary>
    /// Reads what WriteBinary wrote, in the same order: count, level, code and then, for a hero
    /// code only, the parameter block and the talent code.
    /// </summary>
    public UnitCardSaveData(BinaryReader br)
    {
        m_lTelentCode = 0;
        m_nInitCount = br.ReadInt32();
        m_nLevel = br.ReadInt32();
        m_lCode = br.ReadInt64();
        parameter = null;

        ENTITY_TYPE unitType = GameWorldUtil.GetUnitTypeByCode(m_lCode);
        if (unitType == ENTITY_TYPE.HERO)
            m_bHeroCard = true;
        else
            m_bHeroCard = false;

        // The hero test has to follow the read of the code and come before any further read,
        // because it decides whether the parameter and talent code are next in the stream.
        if (m_bHeroCard)
        {
            parameter = new EntityParameter(br);
            m_lTelentCode = br.ReadInt64();
        }
    }

    /// <summary>
    /// Writes the count (int32), the level (int32) and the code (int64); hero cards then append
    /// their parameter and talent code. This layout must stay in step with the BinaryReader
    /// constructor.
    /// </summary>
    public void WriteBinary(BinaryWriter bw)
    {
        long lTest = bw.BaseStream.Position;
        bw.Write(m_nInitCount);
        bw.Write(m_nLevel);
        bw.Write(m_lCode);
        if (m_bHeroCard)
        {
            parameter.WriteBinary(bw);
            bw.Write(m_lTelentCode);
        }
        // Flushes after each card, so the base stream's position counts every byte written so far.
        bw.Flush();
        lTest = bw.BaseStream.Position - lTest;
    }

}

/// <summary>
/// One player's deck: side, grade, tower codes, the card list, deck buff codes, display name and AI
/// code. Each building constructor adds heroes before units, and several read TableManager or
/// DataManager, so those must be loaded first.
/// </summary>
public struct DeckSaveData
{
    public SSGPlayerType m_ePlayerType;
    /// <summary>
    /// Must equal m_listData.Count, because WriteBinary loops over this count rather than over the
    /// list; each constructor sets it after the list is filled.
    /// </summary>
    public int m_nCardCount;
    public int m_nGrade;
    //타워 코드 0107090, 0107200 등... 고로 long으로 할수 밖에 없다.
    public long m_lBlueTowerCode;
    public long m_lRedTowerCode;
    public List<UnitCardSaveData> m_listData;
    public List<long> m_listDeckBuff;
    public string m_strUserName;
    /// <summary>
    /// Zero for decks not built from an AI code; the test constructor sets -1 when an AI is
    /// requested.
    /// </summary>
    public long m_lAICode;

    /// <summary>
    /// Builds a deck from the player's chosen UseDeckData. The grade picks both tower codes from
    /// the PVP table; null heroes are skipped, as are units that are null, have code 0 or lack
    /// table data.
    /// </summary>
    public DeckSaveData( SSGPlayerType ePlayerType, UseDeckData deckData, int nGrade, string strUserNickName )
    {
        m_ePlayerType = ePlayerType;
        m_nGrade = nGrade;
        m_strUserName = strUserNickName;
        m_lAICode = 0;

        {
            pvpInfo pvpTable;
            TableManager.Get().m_PVPInfoTable.GetData( m_nGrade, out pvpTable );
            m_lBlueTowerCode = pvpTable.blueTower;
            m_lRedTowerCode = pvpTable.redTower;
        }

        m_listData = new List<UnitCardSaveData>();
        for ( int i = 0; i < deckData.m_List_Heroes.Count; i++ )
        {
            if ( deckData.m_List_Heroes[i] == null )
                continue;

            m_listData.Add( new UnitCardSaveData( deckData.m_List_Heroes[i] ) );
        }
        for ( int i = 0; i < deckData.m_List_Units.Count; i++ )
        {
            if ( deckData.m_List_Units[i] == null || deckData.m_List_Units[i].m_nCode == 0 || deckData.m_List_Units[i].m_TableData == null )
                continue;

            m_listData.Add( new UnitCardSaveData( deckData.m_List_Units[i] ) );
        }
        m_nCardCount = m_listData.Count;

        // Assigns the deck's own list, so this deck and deckData share one list instance, unlike
        // the tower-code constructor below, which copies it.
        m_listDeckBuff = deckData.m_List_Passive;
    }

    /// <summary>
    /// Builds a deck from one hero code and (code, count) pairs for units, at grade 1 with both
    /// tower codes 0. The hero goes in first at index 0, which the buff lookup below depends on.
    /// </summary>
    public DeckSaveData( SSGPlayerType ePlayerType, long HeroCode, longint[] UnitList, string strUserNickName )
    {
        m_ePlayerType = ePlayerType;
        m_lAICode = 0;
        m_nGrade = 1;
        m_strUserName = strUserNickName;
        m_lBlueTowerCode = 0;
        m_lRedTowerCode = 0;

        m_listData = new List<UnitCardSaveData>();
        m_listData.Add(new UnitCardSaveData( HeroCode, 1 ));
        if ( UnitList != null )
        {
            for ( int i = 0; i < UnitList.Length; i++ )
            {
                // Each longint pair gives the unit code in lValue and its count in nValue. A null
                // UnitList leaves a one-card deck.
                m_listData.Add( new UnitCardSaveData( UnitList[i].lValue, UnitList[i].nValue ) );
            }
        }

        m_listDeckBuff = new List<long>();
        heroInfo hInfo;
        // Deck buffs are the deck skills of the hero at index 0, found through its parameter's
        // entity code.
        TableManager.Get().m_HeroInfoTable.GetData( m_listData[0].parameter.EntityCode, out hInfo );
        for ( int i = 0; i < hInfo.deckSkill.Count; i++ )
            m_listDeckBuff.Add( hInfo.deckSkill[i] );

        m_nCardCount = m_listData.Count;
    }

    /// <summary>
    /// Builds a deck from raw hero and unit code arrays, with heroes counted 1, units counted 5 and
    /// one tower code used for both sides. HeroList must not be null; UnitList may be.
    /// </summary>
    public DeckSaveData( SSGPlayerType ePlayerType, long[] HeroList, long[] UnitList, long lTowerCode, string strUserNickName )
    {
        m_nGrade = 1;
        m_lAICode = 0;
        m_strUserName = strUserNickName;
        m_lBlueTowerCode = lTowerCode;
        m_lRedTowerCode = lTowerCode;

        m_ePlayerType = ePlayerType;
        m_listData = new List<UnitCardSaveData>();

        for( int i = 0; i < HeroList.Length; i++ )
        {
            m_listData.Add( new UnitCardSaveData( HeroList[i], 1 ) );
        }

        if( UnitList != null )
        {
            for( int i = 0; i < UnitList.Length; i++ )
            {
                m_listData.Add( new UnitCardSaveData( UnitList[i], 5 ) );
            }
        }

        m_nCardCount = m_listData.Count;

        m_listDeckBuff = new List<long>();
        // Heroes fill the first HeroList.Length slots, so indexing m_listData by i reaches only
        // hero cards: with two heroes, entries 0 and 1 supply the buff codes.
        for( int i = 0; i < HeroList.Length; i++ )
        {
            heroInfo hInfo;
            TableManager.Get().m_HeroInfoTable.GetData( m_listData[i].parameter.EntityCode, out hInfo );
            for( int j = 0; j < hInfo.deckSkill.Count; j++ )
                m_listDeckBuff.Add( hInfo.deckSkill[j] );
        }
    }

    /// <summary>
    /// Builds a deck from an AI info table entry: name, grade, heroes (count 1) and units (count 5)
    /// all come from that entry, and its grade picks the towers from the PVP table.
    /// </summary>
    public DeckSaveData(SSGPlayerType ePlayerType, long lAICode)
    {
        m_lAICode = lAICode;
        aiInfo aInfo;
        TableManager.Get().m_AiInfoTable.GetData( lAICode, out aInfo );

        m_strUserName = aInfo.nickname;
        m_nGrade = aInfo.grade;
        {
            pvpInfo pvpTable;
            TableManager.Get().m_PVPInfoTable.GetData( aInfo.grade, out pvpTable );
            m_lBlueTowerCode = pvpTable.blueTower;
            m_lRedTowerCode = pvpTable.redTower;
        }

        {
            m_ePlayerType = ePlayerType;
            m_listData = new List<UnitCardSaveData>();

            for(int i = 0; i < aInfo.useHero.Count; i++)
            {
                m_listData.Add(new UnitCardSaveData(aInfo.useHero[i], 1));
            }
            for(int i = 0; i < aInfo.useUnit.Count; i++)
            {
                m_listData.Add(new UnitCardSaveData(aInfo.useUnit[i], 5));
            }

            m_nCardCount = m_listData.Count;

            m_listDeckBuff = new List<long>();
            for (int i = 0; i < aInfo.useHero.Count; i++)
            {
                heroInfo hInfo;
                // A code missing from the hero table adds no buffs and the loop goes on.
                if (TableManager.Get().m_HeroInfoTable.GetData(m_listData[i].parameter.EntityCode, out hInfo))
                {
                    for (int j = 0; j < hInfo.deckSkill.Count; j++)
                        m_listDeckBuff.Add(hInfo.deckSkill[j]);
                }
            }
        }
    }

	/// <summary>
	/// Builds an AI opponent deck from the AI deck table. The entry is first pushed into
	/// DataManager's enemy deck data, which the non-test branch then reads back, so SetEnemyData
	/// must run before the card loops.
	/// </summary>
	public DeckSaveData(SSGPlayerType ePlayerType, long lAICode, int pGrade)
	{
        m_lAICode = lAICode;
        aiDeckInfo aInfo;
        TableManager.Get().m_AiDeckInfoTable.GetData(lAICode, out aInfo);

        DataManager.Instance.m_PVP_Enemy_DeckData.SetEnemyData(aInfo);

        // In single test mode the name and cards come straight from the table entry; otherwise
        // they come from the enemy deck and enemy info held by DataManager.
        if (GameWorld.Get()._singleTestMode)
        {
            m_strUserName = "singleTest";
        }
        else
        {
            m_strUserName = DataManager.Instance.m_PVPEnemyInfo.m_Name;
        }

        m_nGrade = pGrade;

        // Blue is one below the entry's red structure code: a redStructure of 500 gives blue 499
        // and red 500.
        m_lBlueTowerCode = aInfo.redStructure - 1;
        m_lRedTowerCode = aInfo.redStructure;

        {
            m_ePlayerType = ePlayerType;
            m_listData = new List<UnitCardSaveData>();

            if (GameWorld.Get()._singleTestMode)
            {
                m_listData.Add(new UnitCardSaveData(aInfo.hero1, 1));
                m_listData.Add(new UnitCardSaveData(aInfo.hero2, 1));
                m_listData.Add(new UnitCardSaveData(aInfo.hero3, 1));
            }
            else
            {
                // Takes at most three heroes; if the enemy deck holds fewer, only those are added.
                for (int i = 0; i < 3; i++)
                {
                    if (i < DataManager.Instance.m_PVP_Enemy_DeckData.m_List_Heroes.Count)
                    {
                        m_listData.Add(new UnitCardSaveData(DataManager.Instance.m_PVP_Enemy_DeckData.m_List_Heroes[i]));
                    }
                }
            }

            // The loop runs over the table entry's unit count but stops at five units in test mode
            // or at the deck slot count otherwise, so it adds the smaller of the two: 8 table
            // units with 6 slots adds 6. In the non-test branch, index i is used on the enemy
            // deck's unit list.
            for ( int i = 0; i < aInfo.unit.Count; i++ )
            {
                if ( GameWorld.Get()._singleTestMode )
                {
                    if ( i < 5)
                    {
                        m_listData.Add( new UnitCardSaveData( aInfo.unit[i], 5 ) );
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    if (i < CommonInfo.GetDeckUnitSlotCount())
                    {
                        m_listData.Add(new UnitCardSaveData(DataManager.Instance.m_PVP_Enemy_DeckData.m_List_Units[i]));
                    }
                    else
                    {
                        break;
                    }
                }

                
            }

            m_nCardCount = m_listData.Count;

            m_listDeckBuff = new List<long>();

            // Loops over every card, not only heroes; only cards whose entity code is found in the
            // hero table add deck skills.
            for ( int i = 0; i < m_listData.Count; i++ )
            {
                heroInfo hInfo;
                if ( TableManager.Get().m_HeroInfoTable.GetData( m_listData[i].parameter.EntityCode, out hInfo ) )
                {
                    for ( int j = 0; j < hInfo.deckSkill.Count; j++ )
                        m_listDeckBuff.Add( hInfo.deckSkill[j] );
                }
            }
        }
	}

    /// <summary>
    /// Like the first UseDeckData constructor, except the towers come from the given code (blue =
    /// towerCode, red = towerCode + 1, so 40 gives 40 and 41) and the received AI battle buffs are
    /// appended after the deck's passives.
    /// </summary>
    public DeckSaveData(SSGPlayerType ePlayerType, UseDeckData deckData, int nGrade, string strUserNickName, int towerCode)
    {
        m_ePlayerType = ePlayerType;
        m_nGrade = nGrade;
        m_strUserName = strUserNickName;
        m_lAICode = 0;

        {
            m_lBlueTowerCode = towerCode;
            m_lRedTowerCode = towerCode + 1;
        }

        m_listData = new List<UnitCardSaveData>();
        for (int i = 0; i < deckData.m_List_Heroes.Count; i++)
        {
            if (deckData.m_List_Heroes[i] == null)
                continue;

            m_listData.Add(new UnitCardSaveData(deckData.m_List_Heroes[i]));
        }
        for (int i = 0; i < deckData.m_List_Units.Count; i++)
        {
            if (deckData.m_List_Units[i] == null || deckData.m_List_Units[i].m_nCode == 0 || deckData.m_List_Units[i].m_TableData == null)
                continue;

            m_listData.Add(new UnitCardSaveData(deckData.m_List_Units[i]));
        }

        m_nCardCount = m_listData.Count;

        // This list is a copy of deckData.m_List_Passive, so the appended buffs stay out of the
        // deck's own list.
        m_listDeckBuff = new List<long>(deckData.m_List_Passive);
        for (int i = 0; i < DataManager.Instance.m_RecvAibattleInfo.m_Smbuff.bf.Count; i++)
        {
            m_listDeckBuff.Add(DataManager.Instance.m_RecvAibattleInfo.m_Smbuff.bf[i]);
        }
    }

    /// <summary>
    /// Reads side byte, AI code, card count, grade, the cards, buff count and buffs, then the name.
    /// Tower codes are not in the stream; they are looked up again from the PVP table by the grade
    /// just read.
    /// </summary>
    public DeckSaveData( BinaryReader br )
    {
        m_ePlayerType = (SSGPlayerType)br.ReadByte();
        m_lAICode = br.ReadInt64();
        m_nCardCount = br.ReadInt32();
        m_nGrade = br.ReadInt32();
        m_listData = new List<UnitCardSaveData>();
        for(int i = 0; i < m_nCardCount; i++ )
        {
            m_listData.Add( new UnitCardSaveData( br ) );
        }

        m_listDeckBuff = new List<long>();
        int nDeckBuffCount = br.ReadInt32();
        for ( int i = 0; i < nDeckBuffCount; i++ )
        {
            m_listDeckBuff.Add( br.ReadInt64() );
        }

        {
            pvpInfo pvpTable;
            TableManager.Get().m_PVPInfoTable.GetData( m_nGrade, out pvpTable );
            m_lBlueTowerCode = pvpTable.blueTower;
            m_lRedTowerCode = pvpTable.redTower;
        }

        m_strUserName = br.ReadString();
    }

    /// <summary>
    /// Builds a fixed test deck of three hero codes at grade 1, named after the player type's enum
    /// name. The AI code is -1 when bUseAI is set and 0 otherwise; towers come from the grade-1 PVP
    /// entry.
    /// </summary>
    public DeckSaveData(SSGPlayerType ePlayerType, bool bUseAI = false)
    {
        m_nGrade = 1;
        if (bUseAI)
            m_lAICode = -1;
        else
            m_lAICode = 0;
        m_strUserName = Enum.GetName(typeof(SSGPlayerType), ePlayerType);
        {
            pvpInfo pvpTable;
            TableManager.Get().m_PVPInfoTable.GetData(m_nGrade, out pvpTable);
            m_lBlueTowerCode = pvpTable.blueTower;
            m_lRedTowerCode = pvpTable.redTower;
        }

        m_ePlayerType = ePlayerType;
        m_listData = new List<UnitCardSaveData>();

        int[] nTestJuniorHeroCodes = new int[3] { 1002200, 1003200, 1001100 };

        // These assignments replace the initializer values, so the deck holds the three codes set
        // here.
        nTestJuniorHeroCodes[0] = 1007100;
        nTestJuniorHeroCodes[1] = 1003200;
        nTestJuniorHeroCodes[2] = 1002100;

        for (int i = 0; i < nTestJuniorHeroCodes.Length; i++)
        {
            m_listData.Add(new UnitCardSaveData(nTestJuniorHeroCodes[i], 1));
        }

        m_nCardCount = m_listData.Count;

        m_listDeckBuff = new List<long>();

        // Reads the first MAX_HERO_NUM cards of a three-card list, so it relies on MAX_HERO_NUM
        // being at most three.
        for (int i = 0; i < Const_MultiPlay.MAX_HERO_NUM; i++)
        {
            heroInfo hInfo;
            TableManager.Get().m_HeroInfoTable.GetData(m_listData[i].parameter.EntityCode, out hInfo);
            for (int j = 0; j < hInfo.deckSkill.Count; j++)
                m_listDeckBuff.Add(hInfo.deckSkill[j]);
        }
    }

    /// <summary>
    /// Writes side as a byte, AI code, card count, grade, each card, the buff count and codes, then
    /// the name as a length-prefixed string. The order must match the BinaryReader constructor;
    /// tower codes are left out.
    /// </summary>
    public void WriteBinary( BinaryWriter bw )
    {
        bw.Write((byte)m_ePlayerType);
        bw.Write(m_lAICode);
        bw.Write(m_nCardCount);
        bw.Write(m_nGrade);
        
        for(int i = 0; i < m_nCardCount; i++ )
        {
            m_listData[i].WriteBinary( bw );
        }

        bw.Write( m_listDeckBuff.Count );

        for ( int i = 0; i < m_listDeckBuff.Count; i++ )
        {
            bw.Write( m_listDeckBuff[i] );
        }

        // BinaryWriter rejects a null string, so every deck needs a non-null name before writing.
        bw.Write( m_strUserName );
    }
}

/// <summary>
/// Full setup of one match: client and data versions, PVP game ID, player count, shared random
/// seed, travel time, the local user's side, network play type, game mode and the decks. The
/// getters below index the deck list by player type cast to int.
/// </summary>
public class GameWorldData
{
    public string m_Version;
    /// <summary>
    /// The first two constructors set 0; the later ones take the resource version from
    /// DataManager's meta info.
    /// </summary>
    public int m_DataVersion;

    /// <summary>
    /// The reader and WriteBinary process exactly this many decks, so the deck list must hold at
    /// least this many entries before writing.
    /// </summary>
    public int m_nMaxPlayerNum { get; private set; }
    public int m_nInitRandomSeed;
    /// <summary>
    /// No constructor here sets it, so it stays 0 unless the reader fills it or it is assigned from
    /// outside.
    /// </summary>
    public int m_TravelTime;
    /// <summary>
    /// Like m_eGameMode, set only by the reader; constructed instances keep the enum's zero value.
    /// </summary>
    public SSGNetworkGamePlayType m_eMultiType { get; private set; }
    public SSGPlayerType m_eUserPlayerType;
    public SSGGameMode m_eGameMode { get; private set; }
    /// <summary>
    /// Always written and read; only the PVP constructors take it from an argument, the rest leave
    /// it 0.
    /// </summary>
    public long m_lPVPGameID;

    public List<DeckSaveData> m_listDeckData;

    /// <summary>
    /// Builds a local match: the user's slot gets the fixed test deck, every other slot a deck
    /// chosen by lAICode. Decks are added in slot order, so slot i's deck has player type i.
    /// </summary>
    public GameWorldData(SSGPlayerType eType, long lAICode)
    {
        m_Version = OptionManager.ClientVersion;
        m_DataVersion = 0;

        m_listDeckData = new List<DeckSaveData>();
        m_nMaxPlayerNum = Const_MultiPlay.MAX_PLAYER_NUM;
        // Random.Range with int arguments excludes the upper bound, so the seed is 0 to 9999.
        m_nInitRandomSeed = UnityEngine.Random.Range(0, 10000);
        m_eUserPlayerType = eType;

        for (int i = 0; i < m_nMaxPlayerNum; i++)
        {
            if (i == (int)eType)
            {
                m_listDeckData.Add(new DeckSaveData((SSGPlayerType)i, false));
            }
            else
            {
                // lAICode 0 or below gives the test deck flagged as AI, codes under 9990000 use
                // the AI info table, and anything from 9990000 up, such as 9990005, uses the AI
                // deck table at grade 1.
                if (lAICode <= 0)
                {
                    m_listDeckData.Add(new DeckSaveData((SSGPlayerType)i, true));
                }
                else if (lAICode < 9990000)
                {
                    m_listDeckData.Add(new DeckSaveData((SSGPlayerType)i, lAICode));
                }
                else
                {
                    Debug.Log("this is dummy AI");
                    m_listDeckData.Add(new DeckSaveData((SSGPlayerType)i, lAICode, 1));
                }
            }
        }
    }


    /// <summary>
    /// Two-deck match: Player1 gets the user's hero and unit list, Player2 the fixed test deck
    /// without AI, and the user is always Player1.
    /// </summary>
    public GameWorldData( long MyHero, longint[] MyUnit, string UserNickName)
    {
        m_Version = OptionManager.ClientVersion;
        m_DataVersion = 0;

        m_nMaxPlayerNum = Const_MultiPlay.MAX_PLAYER_NUM;
        m_nInitRandomSeed = UnityEngine.Random.Range( 0, 10000 );
        m_eUserPlayerType = SSGPlayerType.Player1;

        m_listDeckData = new List<DeckSaveData>();
        m_listDeckData.Add(new DeckSaveData(SSGPlayerType.Player1, MyHero, MyUnit, UserNickName));
        m_listDeckData.Add(new DeckSaveData(SSGPlayerType.Player2, false));
    }

    /// <summary>
    /// Two-deck match built from code arrays for both sides, each with its own tower code and name.
    /// </summary>
    public GameWorldData(long[] MyHero, long[] MyUnit, string UserNickName, long MyTowerCode, long[] EnemyHero, long[] EnemyUnit, string EnemyNickName, long EnemyTowerCode)
    {
        m_Version = OptionManager.ClientVersion;
        m_DataVersion = DataManager.Instance.m_RecvMetaInfo.m_Resource_Version;

        m_nMaxPlayerNum = Const_MultiPlay.MAX_PLAYER_NUM;
        m_nInitRandomSeed = UnityEngine.Random.Range(0, 10000);
        m_eUserPlayerType = SSGPlayerType.Player1;      // 게임을 실행한 사람이 항상 1P로 간주

        m_listDeckData = new List<DeckSaveData>();
        m_listDeckData.Add(new DeckSaveData(SSGPlayerType.Player1, MyHero, MyUnit, MyTowerCode, UserNickName));
        m_listDeckData.Add(new DeckSaveData(SSGPlayerType.Player2, EnemyHero, EnemyUnit, EnemyTowerCode, EnemyNickName));
    }

    /// <summary>
    /// As the constructor above, but Player2's deck comes from the AI deck table at grade 1.
    /// </summary>
    public GameWorldData(long[] MyHero, long[] MyUnit, string UserNickName, long MyTowerCode, long lAICode)        // 로컬 테스트 전용 생성자
    {
        m_Version = OptionManager.ClientVersion;
        m_DataVersion = DataManager.Instance.m_RecvMetaInfo.m_Resource_Version;

        m_nMaxPlayerNum = Const_MultiPlay.MAX_PLAYER_NUM;
        m_nInitRandomSeed = UnityEngine.Random.Range(0, 10000);

        m_eUserPlayerType = SSGPlayerType.Player1;      // 게임을 실행한 사람이 항상 1P로 간주

        m_listDeckData = new List<DeckSaveData>();
        m_listDeckData.Add(new DeckSaveData(SSGPlayerType.Player1, MyHero, MyUnit, MyTowerCode, UserNickName));
        m_listDeckData.Add(new DeckSaveData(SSGPlayerType.Player2, lAICode, 1));
    }

    /// <summary>
    /// Builds a PVP match from a server-given player count, seed and PVP ID. The user's slot uses
    /// myDeck and the received user name; other slots use EnemyDeck and the enemy's name, or the
    /// fixed test deck when EnemyDeck is null.
    /// </summary>
    public GameWorldData(UseDeckData myDeck, int nMyGrade, UseDeckData EnemyDeck, int nEnemyGrade, int nMaxPlayerNum, int nInitRandomSeed, SSGPlayerType eUserPlayerType, long lPVPID)
    {
        m_Version = OptionManager.ClientVersion;
        m_DataVersion = DataManager.Instance.m_RecvMetaInfo.m_Resource_Version;

        m_listDeckData = new List<DeckSaveData>();
        m_lPVPGameID = lPVPID;
        m_nMaxPlayerNum = nMaxPlayerNum;
        m_nInitRandomSeed = nInitRandomSeed;
        m_eUserPlayerType = eUserPlayerType;
        for( int i = 0; i < m_nMaxPlayerNum; i++ )
        {
            // 자신의 정보
            if(i == (int)eUserPlayerType)
            {
                m_listDeckData.Add(new DeckSaveData((SSGPlayerType)i, myDeck, nMyGrade, DataManager.Instance.m_RecvUserData.m_strUserName));
            }
            else if(EnemyDeck != null)      // 상대의 정보
            {
                m_listDeckData.Add(new DeckSaveData((SSGPlayerType)i, EnemyDeck, nEnemyGrade, DataManager.Instance.m_PVPEnemyInfo.m_Name));
            }
            else
            {
                m_listDeckData.Add(new DeckSaveData((SSGPlayerType)i, false));
            }
        }
    }

    /// <summary>
    /// The opponent is built from the AI deck table at the user's own grade, and the user is fixed
    /// as Player1.
    /// </summary>
    public GameWorldData(UseDeckData myDeck, int nMyGrade, long lAiCode, int nMaxPlayerNum, int nInitRandomSeed, long lPVPID)//pvp vs AI
    {
        m_Version = OptionManager.ClientVersion;
        m_DataVersion = DataManager.Instance.m_RecvMetaInfo.m_Resource_Version;

        m_listDeckData = new List<DeckSaveData>();
        m_lPVPGameID = lPVPID;
        m_nMaxPlayerNum = nMaxPlayerNum;
        m_nInitRandomSeed = nInitRandomSeed;
        m_eUserPlayerType = SSGPlayerType.Player1;
        for (int i = 0; i < m_nMaxPlayerNum; i++)
        {
            // 자신의 정보
            if (i == (int)m_eUserPlayerType)
            {
                m_listDeckData.Add(new DeckSaveData((SSGPlayerType)i, myDeck, nMyGrade, DataManager.Instance.m_RecvUserData.m_strUserName));
            }
            else
            {
                m_listDeckData.Add(new DeckSaveData((SSGPlayerType)i, lAiCode, nMyGrade));
            }
        }
    }

    /// <summary>
    /// As the constructor above, but no PVP ID is set, and the user's deck takes the given tower
    /// code and the received AI battle buffs.
    /// </summary>
    public GameWorldData(UseDeckData myDeck, int nMyGrade, long lAiCode, int nMaxPlayerNum, int nInitRandomSeed, int towerCode)//pvp vs AI
    {
        m_Version = OptionManager.ClientVersion;
        m_DataVersion = DataManager.Instance.m_RecvMetaInfo.m_Resource_Version;

        m_listDeckData = new List<DeckSaveData>();

        m_nMaxPlayerNum = nMaxPlayerNum;
        m_nInitRandomSeed = nInitRandomSeed;
        m_eUserPlayerType = SSGPlayerType.Player1;
        for (int i = 0; i < m_nMaxPlayerNum; i++)
        {
            // 자신의 정보
            if (i == (int)m_eUserPlayerType)
            {
                m_listDeckData.Add(new DeckSaveData((SSGPlayerType)i, myDeck, nMyGrade, DataManager.Instance.m_RecvUserData.m_strUserName, towerCode));
            }
            else
            {
                m_listDeckData.Add(new DeckSaveData((SSGPlayerType)i, lAiCode, nMyGrade));
            }
        }
    }

    /// <summary>
    /// Reads the header in WriteBinary's order, then m_nMaxPlayerNum decks; a changed field order
    /// on either side misreads everything after it.
    /// </summary>
    public GameWorldData( BinaryReader br )
    {
        m_Version = br.ReadString();
        m_DataVersion = br.ReadInt32();
        m_lPVPGameID = br.ReadInt64();
        m_nMaxPlayerNum = br.ReadInt32();
        m_nInitRandomSeed = br.ReadInt32();
        m_TravelTime = br.ReadInt32();
        m_eUserPlayerType = (SSGPlayerType)br.ReadByte();
        m_eMultiType = (SSGNetworkGamePlayType)br.ReadByte();
        m_eGameMode = (SSGGameMode)br.ReadByte();
        m_listDeckData = new List<DeckSaveData>();

        for(int i = 0; i < m_nMaxPlayerNum; i++)
        {
            m_listDeckData.Add( new DeckSaveData( br ) );
        }
    }

    /// <summary>
    /// Writes the header fields, then the first m_nMaxPlayerNum decks; enums go out as single
    /// bytes, so their values must fit in 0 to 255.
    /// </summary>
    public void WriteBinary( BinaryWriter bw )
    {
        bw.Write( m_Version );
        bw.Write( m_DataVersion );
        bw.Write( m_lPVPGameID );
        bw.Write( m_nMaxPlayerNum );
        bw.Write( m_nInitRandomSeed );
        bw.Write( m_TravelTime );
        bw.Write( (byte)m_eUserPlayerType );
        bw.Write( (byte)m_eMultiType );
        bw.Write( (byte)m_eGameMode );

        for(int i = 0; i < m_nMaxPlayerNum; i++ )
        {
            m_listDeckData[i].WriteBinary( bw );
        }
    }

    public string GetUserNickName()
    {
        return m_listDeckData[(int)m_eUserPlayerType].m_strUserName;
    }

    public string GetEnemyNickName()
    {
        // Picks index 1 when the user sits at index 0 and index 0 otherwise, which covers a
        // two-player match.
        return m_listDeckData[(int)(((int)m_eUserPlayerType == 0) ? 1 : 0)].m_strUserName;
    }

    /// <summary>
    /// Returns the codes of the user's first MAX_HERO_NUM cards, which are heroes because
    /// constructors add heroes before units, as long as the deck has that many heroes.
    /// </summary>
    public long[] GetPlayerHeroCodes()
    {
        long[] HeroList = new long[Const_MultiPlay.MAX_HERO_NUM];
        for( int i = 0; i < Const_MultiPlay.MAX_HERO_NUM; i++ )
        {
            HeroList[i] = m_listDeckData[(int)m_eUserPlayerType].m_listData[i].m_lCode;
        }
        return HeroList;
    }

    public long[] GetEnemyHeroCodes()
    {
        long[] HeroList = new long[Const_MultiPlay.MAX_HERO_NUM];

        for( int i = 0; i < Const_MultiPlay.MAX_HERO_NUM; i++ )
        {
            // The enemy's index comes from GameWorld here, not from the 0/1 rule in
            // GetEnemyNickName.
            HeroList[i] = m_listDeckData[(int)GameWorld.Get().GetEnemyUserType( m_eUserPlayerType )].m_listData[i].m_lCode;
        }
        return HeroList;
    }

    //--------------------------------------------------------------- 버전 비교용
    public int GetVersion()
    {
        return GameWorldUtil.GetVersion(m_Version);
    }

    /// <summary>
    /// Looks up background and tower resource codes in the PVP table with the higher grade of decks
    /// 0 and 1: grades 3 and 5 use entry 5. Returns false with all three outputs 0 when that entry
    /// is missing, and needs at least two decks.
    /// </summary>
    public bool GetMapCode(out long mapCode, out long towerBlue, out long towerRed)
    {
        bool bRes = false;
        mapCode = 0;
        towerBlue = 0;
        towerRed = 0;

        int nBigGrade = (m_listDeckData[0].m_nGrade > m_listDeckData[1].m_nGrade) ? m_listDeckData[0].m_nGrade : m_listDeckData[1].m_nGrade;
        pvpInfo mapData;

        if (TableManager.Get().m_PVPInfoTable.GetData(nBigGrade, out mapData) == true)
        {
            mapCode = mapData.background;
            towerBlue = mapData.blueTowerRsc;
            towerRed = mapData.redTowerRsc;
            bRes = true;
        }

        return bRes;
    }
}

/// <summary>
/// A 2D position in integer units, converted to and from Unity vectors through
/// GameWorldUtil.GetFloat and GetInt; 3D vectors carry its Y in their Z.
/// </summary>
public struct GameWorldPosition
{
    public static GameWorldPosition zero
    {
        get { return new GameWorldPosition( 0, 0 ); }
    }
    public static GameWorldPosition up
    {
        get { return new GameWorldPosition( 0, 1 ); }
    }
    public static GameWorldPosition down
    {
        get { return new GameWorldPosition( 0, -1 ); }
    }
    
    public int nX
    {
        get { return m_nX; }
        set { m_nX = value; }
    }
    public int nY
    {
        get { return m_nY; }
        set { m_nY = value; }
    }
    public Vector2 vecPosition
    {
        get { return new Vector2( GameWorldUtil.GetFloat( m_nX ), GameWorldUtil.GetFloat( m_nY ) ); }
    }
    
    public Vector3 vec3Position
    {
        // The world's Y maps to Unity's z at height 0; the Vector3 constructor reverses this.
        get { return new Vector3(GameWorldUtil.GetFloat( m_nX ), 0, GameWorldUtil.GetFloat( m_nY )); }

    }
    public GameWorldPosition normalized
    {
        get { return GetNormalized( this ); }
    }

    public static int Distance( GameWorldPosition p1, GameWorldPosition p2 )
    {
        int nRes = GameWorldUtil.GetDistance( p1.vecPosition, p2.vecPosition );
        return nRes;
    }

    /// <summary>
    /// Unlike vecPosition, builds the vector from the raw integers, normalizes it and converts each
    /// component with GetInt, so the length-one result is in GetInt's integer scale. Unity gives a
    /// zero vector for zero input, so zero stays zero.
    /// </summary>
    public static GameWorldPosition GetNormalized( GameWorldPosition position )
    {
        Vector2 newVec = new Vector2( (float)position.nX, (float)position.nY );
        return new GameWorldPosition( GameWorldUtil.GetInt( newVec.normalized.x ), GameWorldUtil.GetInt( newVec.normalized.y ) );
    }

    /// <summary>
    /// Moves current toward the target by nSpeed times nDeltaTime over 1000, snapping to the target
    /// when that step reaches or passes it.
    /// </summary>
    public static GameWorldPosition MoveToward( GameWorldPosition current, GameWorldPosition toward, int nSpeed, int nDeltaTime )
    {
        GameWorldPosition res;
        GameWorldPosition direction = toward - current;

        // Compares the step length with the float-based distance; when reached, the result is
        // exactly toward, with no overshoot.
        if ( nSpeed * nDeltaTime / 1000 >= Distance( current, toward ) )
        {
            res = new GameWorldPosition( toward );
        }
        else
        {
            // Multiplies in long so the product is not limited to int range before dividing. With
            // a normalized x of 600, speed 2000 and delta 50: 600 * 2000 * 50 = 60,000,000, and
            // dividing by 1,000,000 gives 60. Division truncates toward zero, so very small steps
            // move 0.
            long newX = (long)((long)direction.normalized.m_nX * (long)nSpeed * (long)nDeltaTime);
            newX = newX / 1000000;
            long newY = (long)((long)direction.normalized.m_nY * (long)nSpeed * (long)nDeltaTime);
            newY = newY / 1000000;
            res = new GameWorldPosition( current.m_nX + (int)newX, current.m_nY + (int)newY );
        }
        return res;
    }


    public static GameWorldPosition operator +( GameWorldPosition p1, GameWorldPosition p2 )
    {
        return new GameWorldPosition( p1.nX + p2.nX, p1.nY + p2.nY );
    }

    public static GameWorldPosition operator -( GameWorldPosition p1, GameWorldPosition p2 )
    {
        return new GameWorldPosition( p1.nX - p2.nX, p1.nY - p2.nY );
    }

    /// <summary>
    /// nMulti is in thousandths: 1500 scales (200, -40) to (300, -60). The int product is formed
    /// before the division.
    /// </summary>
    public static GameWorldPosition operator *( GameWorldPosition p1, int nMulti )
    {
        return new GameWorldPosition( p1.nX * nMulti / 1000, p1.nY * nMulti / 1000 );
    }

    /// <summary>
    /// Truncates toward zero after the float multiply.
    /// </summary>
    public static GameWorldPosition operator *( GameWorldPosition p1, float fMulti )
    {
        return new GameWorldPosition( (int)( p1.nX * fMulti ), (int)( p1.nY * fMulti ) );
    }

    /// <summary>
    /// Component-wise product, with no scaling.
    /// </summary>
    public static GameWorldPosition operator *(GameWorldPosition p1, GameWorldPosition p2)
    {
        return new GameWorldPosition(p1.nX * p2.nX, p1.nY * p2.nY);
    }

    /// <summary>
    /// Component-wise integer division; a zero component in p2 throws DivideByZeroException.
    /// </summary>
    public static GameWorldPosition operator /(GameWorldPosition p1, GameWorldPosition p2)
    {
        return new GameWorldPosition(p1.nX / p2.nX, p1.nY / p2.nY);
    }

    /// <summary>
    /// Integer division truncating toward zero; an nInt of 0 throws.
    /// </summary>
    public static GameWorldPosition operator /(GameWorldPosition p1, int nInt)
    {
        return new GameWorldPosition(p1.nX / nInt, p1.nY / nInt);
    }

    public static bool operator ==( GameWorldPosition p1, GameWorldPosition p2 )
    {
        bool bRes = false;
        if ( p1.nX == p2.nX && p1.nY == p2.nY )
            bRes = true;

        return bRes;
    }
    public static bool operator !=( GameWorldPosition p1, GameWorldPosition p2 )
    {
        bool bRes = false;
        if ( p1.nX != p2.nX || p1.nY != p2.nY )
            bRes = true;

        return bRes;
    }

    public override bool Equals( object obj )
    {
        return base.Equals( obj );
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public GameWorldPosition( int nX, int nY )
    {
        m_nX = nX;
        m_nY = nY;
    }

    public GameWorldPosition( GameWorldPosition objPos )
    {
        m_nX = objPos.nX;
        m_nY = objPos.nY;
    }

    /// <summary>
    /// Converts each float through GameWorldUtil.GetInt, the reverse of vecPosition.
    /// </summary>
    public GameWorldPosition( float fX, float fY )
    {
        m_nX = GameWorldUtil.GetInt( fX );
        m_nY = GameWorldUtil.GetInt( fY );
    }

    public GameWorldPosition( Vector2 pos )
    {
        m_nX = GameWorldUtil.GetInt( pos.x );
        m_nY = GameWorldUtil.GetInt( pos.y );
    }

    /// <summary>
    /// Takes x and z; the Vector3's y is dropped.
    /// </summary>
    public GameWorldPosition( Vector3 pos )
    {
        m_nX = GameWorldUtil.GetInt( pos.x );
        m_nY = GameWorldUtil.GetInt( pos.z );
    }

    private int m_nX;
    private int m_nY;
}

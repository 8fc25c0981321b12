/*
 * Builds battle decks and stores small per-user view settings on disk. UseDeckData fills three
 * lists: heroes, units, and the deck buff skill IDs gathered from those heroes. It can fill them
 * from a saved deck, from an AI deck, from a room-complete message, from PVE lists, or from a
 * fixed tutorial step. Every filler first re-creates any null list and then clears all three, so
 * the most recent call fully replaces the deck. ViewNotiInfo keeps a dictionary and five single
 * values in files under Application.persistentDataPath. Each file is named from the current user
 * ID and written with BinaryFormatter. Getters return a fixed default when the file is absent, and
 * setters delete the file and rewrite it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

public class UseDeckData
{
    /// <summary>
    /// Set only by SetUseHeroCode. None of the fillers below read or change it.
    /// </summary>
    public List<int> m_Use_heroes;		// 사용 히어로 키값

    /// <summary>
    /// The lists are created here. Every filler still guards against null before clearing, because
    /// the lists are reset on each call rather than rebuilt.
    /// </summary>
    public UseDeckData()
    {
        m_List_Heroes = new List<RecvHeroInfo>();
        m_List_Units = new List<RecvUnitInfo>();
        m_List_Passive = new List<long>();
    }

    public int m_nDeckID { get; private set; }
    public List<RecvHeroInfo> m_List_Heroes { get; private set; }
    public List<RecvUnitInfo> m_List_Units { get; private set; }
    public List<long> m_List_Passive { get; private set; }

    //덱 구성에 사용하는 히어로.
    public void SetUseHeroCode(List<int> uh)
    {
        // Stores the caller's list reference itself, so later changes the caller makes to that
        // list show through here.
        m_Use_heroes = uh;
    }

    /// <summary>
    /// Fills the deck from a saved player deck. Heroes are looked up by table ID in DataManager's
    /// received hero data, and units are copied as code and count pairs. m_List_Heroes keeps the
    /// IDs' order, and buffs are appended hero by hero without removing duplicates.
    /// </summary>
    public void SetUseDeck(RecvDeckInfo deckInfo)
    {
        if (m_List_Heroes == null)
            m_List_Heroes = new List<RecvHeroInfo>();
        if (m_List_Units == null)
            m_List_Units = new List<RecvUnitInfo>();
        if (m_List_Passive == null)
            m_List_Passive = new List<long>();

        m_List_Heroes.Clear();
        m_List_Units.Clear();
        m_List_Passive.Clear();

        m_nDeckID = deckInfo.m_nDeckID;


        //히어로 정보를 셋팅시는 해당 히어로의 덱버프 스킬의 정보도 같이 삽입.
        for (int i = 0; i < deckInfo.m_ListHeroTableID.Count; i++)
        {
            // A null lookup result is still added, so m_List_Heroes keeps one entry per table ID
            // and index positions match deckInfo. Only that hero's buffs are skipped.
            RecvHeroInfo hf = DataManager.Instance.m_RecvHeroData.GetRecvHeroInfo(deckInfo.m_ListHeroTableID[i]);

            m_List_Heroes.Add(hf);

            if (hf != null)
            {
                for (int buffcnt = 0; buffcnt < hf.GetDeckBuffSkill().Count; buffcnt++)
                {
                    long buffid = hf.GetDeckBuffSkill()[buffcnt];

                    m_List_Passive.Add(buffid);
                }
            }
        }

        for (int i = 0; i < deckInfo.m_ListUnitInfo.Count; i++)
        {
            // Builds a fresh RecvUnitInfo from each entry's unitCode and unitCount, rather than
            // storing deckInfo's own entries.
            RecvUnitInfo un = new RecvUnitInfo(deckInfo.m_ListUnitInfo[i].unitCode, deckInfo.m_ListUnitInfo[i].unitCount);

            m_List_Units.Add(un);
        }

    }

    //덱 구성에 사용할시 부하 스텟포인트 정보 연결.--> 여기서 설정한 스텟 정보로 넘어감.
    public void SetUseDeck(RecvDeckInfo deckInfo, int staP, int staU, int staR)
    {
        // This overload works like the one above. The difference is that it passes staP and staU
        // into a new RecvHeroInfo built around the looked-up hero, and staR into each
        // RecvUnitInfo. The values given here are the ones the deck entries carry from then on.
        if (m_List_Heroes == null)
            m_List_Heroes = new List<RecvHeroInfo>();
        if (m_List_Units == null)
            m_List_Units = new List<RecvUnitInfo>();
        if (m_List_Passive == null)
            m_List_Passive = new List<long>();

        m_List_Heroes.Clear();
        m_List_Units.Clear();
        m_List_Passive.Clear();

        m_nDeckID = deckInfo.m_nDeckID;


        //히어로 정보를 셋팅시는 해당 히어로의 덱버프 스킬의 정보도 같이 삽입.
        for (int i = 0; i < deckInfo.m_ListHeroTableID.Count; i++)
        {
            // The looked-up hero is passed to the constructor together with staP and staU. This
            // means the list holds a newly constructed object, not the lookup result itself.
            RecvHeroInfo hf = new RecvHeroInfo(DataManager.Instance.m_RecvHeroData.GetRecvHeroInfo(deckInfo.m_ListHeroTableID[i]), staP, staU);

            m_List_Heroes.Add(hf);

            if (hf != null)
            {
                for (int buffcnt = 0; buffcnt < hf.GetDeckBuffSkill().Count; buffcnt++)
                {
                    long buffid = hf.GetDeckBuffSkill()[buffcnt];

                    m_List_Passive.Add(buffid);
                }
            }
        }

        for (int i = 0; i < deckInfo.m_ListUnitInfo.Count; i++)
        {
            // staR is applied to every unit in the deck alike.
            RecvUnitInfo un = new RecvUnitInfo(deckInfo.m_ListUnitInfo[i].unitCode, deckInfo.m_ListUnitInfo[i].unitCount, staR);
            
            m_List_Units.Add(un);
        }
    }


    /// <summary>
    /// Fills the deck from an AI opponent description with up to three hero slots. A slot whose
    /// code is 0 is skipped entirely. m_nDeckID is forced to 0 because this deck has no saved ID.
    /// </summary>
    public void SetEnemyData(aiDeckInfo info)
    {
        if (m_List_Heroes == null)
            m_List_Heroes = new List<RecvHeroInfo>();
        if (m_List_Units == null)
            m_List_Units = new List<RecvUnitInfo>();
        if (m_List_Passive == null)
            m_List_Passive = new List<long>();


        m_List_Heroes.Clear();
        m_List_Units.Clear();
        m_List_Passive.Clear();

        m_nDeckID = 0;

        // Each hero slot copies at most its first four equipment entries into e1 to e4, in order.
        // Entries past the fourth are ignored, and with fewer entries the later ones stay as
        // EnemyHeroInfo's constructor left them.
        if (info.hero1 != 0L)
        {
            EnemyHeroInfo heroData = new EnemyHeroInfo();

            heroData.c = (int)info.hero1;

            if (info.hero1Equip.Count > 0)
            {
                // lValue is narrowed from long to int by the cast. In this unchecked context, a
                // value above int.MaxValue wraps around instead of throwing.
                heroData.e1.c = (int)info.hero1Equip[0].lValue;
                heroData.e1.a = info.hero1Equip[0].nValue;
                heroData.e1.b = 100;
            }

            if (info.hero1Equip.Count > 1)
            {
                heroData.e2.c = (int)info.hero1Equip[1].lValue;
                heroData.e2.a = info.hero1Equip[1].nValue;
                heroData.e2.b = 100;
            }

            if (info.hero1Equip.Count > 2)
            {
                heroData.e3.c = (int)info.hero1Equip[2].lValue;
                heroData.e3.a = info.hero1Equip[2].nValue;
                heroData.e3.b = 100;
            }

            if (info.hero1Equip.Count > 3)
            {
                heroData.e4.c = (int)info.hero1Equip[3].lValue;
                heroData.e4.a = info.hero1Equip[3].nValue;
                heroData.e4.b = 100;
            }

            // The hero is built from the assembled EnemyHeroInfo, and its deck buffs are then
            // gathered like those of every other hero.
            RecvHeroInfo hf = new RecvHeroInfo(heroData); 
            m_List_Heroes.Add(hf);

            if (hf != null)
            {
                for (int buffcnt = 0; buffcnt < hf.GetDeckBuffSkill().Count; buffcnt++)
                {
                    long buffid = hf.GetDeckBuffSkill()[buffcnt];

                    m_List_Passive.Add(buffid);
                }
            }
        }

        // Same steps as the first slot, applied to hero2 and hero2Equip.
        if (info.hero2 != 0L)
        {
            EnemyHeroInfo heroData = new EnemyHeroInfo();

            heroData.c = (int)info.hero2;

            if (info.hero2Equip.Count > 0)
            {
                heroData.e1.c = (int)info.hero2Equip[0].lValue;
                heroData.e1.a = info.hero2Equip[0].nValue;
                heroData.e1.b = 100;
            }

            if (info.hero2Equip.Count > 1)
            {
                heroData.e2.c = (int)info.hero2Equip[1].lValue;
                heroData.e2.a = info.hero2Equip[1].nValue;
                heroData.e2.b = 100;
            }

            if (info.hero2Equip.Count > 2)
            {
                heroData.e3.c = (int)info.hero2Equip[2].lValue;
                heroData.e3.a = info.hero2Equip[2].nValue;
                heroData.e3.b = 100;
            }

            if (info.hero2Equip.Count > 3)
            {
                heroData.e4.c = (int)info.hero2Equip[3].lValue;
                heroData.e4.a = info.hero2Equip[3].nValue;
                heroData.e4.b = 100;
            }

            RecvHeroInfo hf = new RecvHeroInfo(heroData);
            m_List_Heroes.Add(hf);

            if (hf != null)
            {
                for (int buffcnt = 0; buffcnt < hf.GetDeckBuffSkill().Count; buffcnt++)
                {
                    long buffid = hf.GetDeckBuffSkill()[buffcnt];

                    m_List_Passive.Add(buffid);
                }
            }
        }
        // Same steps again, applied to hero3 and hero3Equip.
        if (info.hero3 != 0L)
        {
            EnemyHeroInfo heroData = new EnemyHeroInfo();

            heroData.c = (int)info.hero3;

            if (info.hero3Equip.Count > 0)
            {
                heroData.e1.c = (int)info.hero3Equip[0].lValue;
                heroData.e1.a = info.hero3Equip[0].nValue;
                heroData.e1.b = 100;
            }

            if (info.hero3Equip.Count > 1)
            {
                heroData.e2.c = (int)info.hero3Equip[1].lValue;
                heroData.e2.a = info.hero3Equip[1].nValue;
                heroData.e2.b = 100;
            }

            if (info.hero3Equip.Count > 2)
            {
                heroData.e3.c = (int)info.hero3Equip[2].lValue;
                heroData.e3.a = info.hero3Equip[2].nValue;
                heroData.e3.b = 100;
            }

            if (info.hero3Equip.Count > 3)
            {
                heroData.e4.c = (int)info.hero3Equip[3].lValue;
                heroData.e4.a = info.hero3Equip[3].nValue;
                heroData.e4.b = 100;
            }

            RecvHeroInfo hf = new RecvHeroInfo(heroData);
            m_List_Heroes.Add(hf);

            if (hf != null)
            {
                for (int buffcnt = 0; buffcnt < hf.GetDeckBuffSkill().Count; buffcnt++)
                {
                    long buffid = hf.GetDeckBuffSkill()[buffcnt];

                    m_List_Passive.Add(buffid);
                }
            }
        }

        //unitInfo 에 있는 유닛 코드만 사용해서 유닛 생성.
        for (int i = 0; i < info.unit.Count; i++)
        {
            // Units beyond the deck's slot count are dropped. For example, with a slot count of 6
            // and 8 codes in info.unit, only the first 6 become units. Each unit is built from its
            // code alone through the two-argument constructor.
            if (i < CommonDefine.CommonInfo.GetDeckUnitSlotCount())
                m_List_Units.Add(new RecvUnitInfo(info.unit[i], true));
        }
    }
    /// <summary>
    /// Fills the opponent deck from a room-complete message. Heroes are built straight from
    /// info.heroes, and units come from a flat list of alternating code and count values.
    /// </summary>
    public void SetEnemyData(Recv_RoomComplete info)
    {
        if (m_List_Heroes == null)
            m_List_Heroes = new List<RecvHeroInfo>();
        if (m_List_Units == null)
            m_List_Units = new List<RecvUnitInfo>();
        if (m_List_Passive == null)
            m_List_Passive = new List<long>();


        m_List_Heroes.Clear();
        m_List_Units.Clear();
        m_List_Passive.Clear();

        m_nDeckID = 0;


        //히어로 정보를 셋팅시는 해당 히어로의 덱버프 스킬의 정보도 같이 삽입.
        for (int i = 0; i < info.heroes.Count; i++)
        {
            // Every entry in info.heroes produces one hero, in the same order.
            RecvHeroInfo hf = new RecvHeroInfo(info.heroes[i]);

            m_List_Heroes.Add(hf);

            if (hf != null)
            {
                for (int buffcnt = 0; buffcnt < hf.GetDeckBuffSkill().Count; buffcnt++)
                {
                    long buffid = hf.GetDeckBuffSkill()[buffcnt];

                    m_List_Passive.Add(buffid);
                }
            }
        }

        // addPlus equals i at every step, so index1 is 2*i and index2 is 2*i+1. Only the first
        // Count/2 iterations do any work. For example, units [A,3,B,5] produces (A,3) at i=0 and
        // (B,5) at i=1, and i=2 and i=3 are skipped. With an odd count such as 5, the last value
        // is ignored.
        int addPlus = 0;
        for (int i = 0; i < info.units.Count; i++)
        {
            if (info.units.Count / 2 > i)
            {
                int index1 = i + addPlus;
                int index2 = index1 + 1;

                addPlus++;

                long uCode = info.units[index1];
                // The count is stored as a long and narrowed to int when the unit is built.
                long uNum = info.units[index2];

                RecvUnitInfo un = new RecvUnitInfo(uCode, (int)uNum);
                
            m_List_Units.Add(un);
            }
        }
    }
    /// <summary>
    /// Fills a PVE deck from hero table IDs and code/count pairs. Unlike the other fillers, it does
    /// not touch m_nDeckID, so the value from the previous call stays in place.
    /// </summary>
    public void SetPVEDeck(List<long> listHeroTableID, List<longint> listUnitInfo)
    {
        if (m_List_Heroes == null)
            m_List_Heroes = new List<RecvHeroInfo>();
        if (m_List_Units == null)
            m_List_Units = new List<RecvUnitInfo>();
        if (m_List_Passive == null)
            m_List_Passive = new List<long>();


        m_List_Heroes.Clear();
        m_List_Units.Clear();
        m_List_Passive.Clear();



        //히어로 정보를 셋팅시는 해당 히어로의 덱버프 스킬의 정보도 같이 삽입.
        for (int i = 0; i < listHeroTableID.Count; i++)
        {
            // Heroes are built from their table ID through the (id, true) constructor, not looked
            // up in the received hero data.
            RecvHeroInfo hf = new RecvHeroInfo(listHeroTableID[i],true);

            m_List_Heroes.Add(hf);

            if (hf != null)
            {
                for (int buffcnt = 0; buffcnt < hf.GetDeckBuffSkill().Count; buffcnt++)
                {
                    long buffid = hf.GetDeckBuffSkill()[buffcnt];
                    
                    m_List_Passive.Add(buffid);

                }
            }

        }

        for (int i = 0; i < listUnitInfo.Count; i++)
        {
           // Each pair's lValue becomes the unit code and its nValue the count.
           RecvUnitInfo un = new RecvUnitInfo(listUnitInfo[i].lValue,listUnitInfo[i].nValue);

            m_List_Units.Add(un);
        }


    }

    /// <summary>
    /// Fills a fixed tutorial deck. Steps 0 and 1 build the same deck: TutorialManager.hero2,
    /// hero1, then table ID 1004100, plus units unit1 and unit2 with a count of 1 each. Step 2 adds
    /// unit4 and then unit3. Any other step leaves all three lists empty with m_nDeckID set to 0.
    /// </summary>
    public void SetTutorialData(int step)
    {
        if (m_List_Heroes == null)
            m_List_Heroes = new List<RecvHeroInfo>();
        if (m_List_Units == null)
            m_List_Units = new List<RecvUnitInfo>();
        if (m_List_Passive == null)
            m_List_Passive = new List<long>();


        m_List_Heroes.Clear();
        m_List_Units.Clear();
        m_List_Passive.Clear();

        m_nDeckID = 0;

        if (step.Equals(0))
        {
            // Heroes are added in the order hero2, hero1, then 1004100. Each hero's buffs are
            // appended right after it, so the order of m_List_Passive follows this sequence.
            RecvHeroInfo hf = new RecvHeroInfo(TutorialManager.hero2, true);

            m_List_Heroes.Add(hf);

            if (hf != null)
            {
                for (int buffcnt = 0; buffcnt < hf.GetDeckBuffSkill().Count; buffcnt++)
                {
                    long buffid = hf.GetDeckBuffSkill()[buffcnt];

                    m_List_Passive.Add(buffid);
                }
            }




            RecvHeroInfo hf2 = new RecvHeroInfo(TutorialManager.hero1, true);

            m_List_Heroes.Add(hf2);

            if (hf2 != null)
            {
                for (int buffcnt = 0; buffcnt < hf2.GetDeckBuffSkill().Count; buffcnt++)
                {
                    long buffid = hf2.GetDeckBuffSkill()[buffcnt];

                    m_List_Passive.Add(buffid);
                }
            }


            RecvHeroInfo hf3 = new RecvHeroInfo(1004100, true);

            m_List_Heroes.Add(hf3);

            if (hf3 != null)
            {
                for (int buffcnt = 0; buffcnt < hf3.GetDeckBuffSkill().Count; buffcnt++)
                {
                    long buffid = hf3.GetDeckBuffSkill()[buffcnt];

                    m_List_Passive.Add(buffid);
                }
            }



            // Each tutorial unit is given a count of 1.
            m_List_Units.Add(new RecvUnitInfo(TutorialManager.unit1, 1));
            m_List_Units.Add(new RecvUnitInfo(TutorialManager.unit2, 1));

        }else if (step.Equals(1))
        {
            RecvHeroInfo hf = new RecvHeroInfo(TutorialManager.hero2, true);

            m_List_Heroes.Add(hf);

            if (hf != null)
            {
                for (int buffcnt = 0; buffcnt < hf.GetDeckBuffSkill().Count; buffcnt++)
                {
                    long buffid = hf.GetDeckBuffSkill()[buffcnt];

                    m_List_Passive.Add(buffid);
                }
            }

            RecvHeroInfo hf2 = new RecvHeroInfo(TutorialManager.hero1, true);

            m_List_Heroes.Add(hf2);

            if (hf2 != null)
            {
                for (int buffcnt = 0; buffcnt < hf2.GetDeckBuffSkill().Count; buffcnt++)
                {
                    long buffid = hf2.GetDeckBuffSkill()[buffcnt];

                    m_List_Passive.Add(buffid);
                }
            }

            RecvHeroInfo hf3 = new RecvHeroInfo(1004100, true);

            m_List_Heroes.Add(hf3);

            if (hf3 != null)
            {
                for (int buffcnt = 0; buffcnt < hf3.GetDeckBuffSkill().Count; buffcnt++)
                {
                    long buffid = hf3.GetDeckBuffSkill()[buffcnt];

                    m_List_Passive.Add(buffid);
                }
            }



            m_List_Units.Add(new RecvUnitInfo(TutorialManager.unit1, 1));
            m_List_Units.Add(new RecvUnitInfo(TutorialManager.unit2, 1));
        }else if (step.Equals(2))
        {

            RecvHeroInfo hf = new RecvHeroInfo(TutorialManager.hero2, true);

            m_List_Heroes.Add(hf);

            if (hf != null)
            {
                for (int buffcnt = 0; buffcnt < hf.GetDeckBuffSkill().Count; buffcnt++)
                {
                    long buffid = hf.GetDeckBuffSkill()[buffcnt];

                    m_List_Passive.Add(buffid);
                }
            }

            RecvHeroInfo hf2 = new RecvHeroInfo(TutorialManager.hero1, true);

            m_List_Heroes.Add(hf2);

            if (hf2 != null)
            {
                for (int buffcnt = 0; buffcnt < hf2.GetDeckBuffSkill().Count; buffcnt++)
                {
                    long buffid = hf2.GetDeckBuffSkill()[buffcnt];

                    m_List_Passive.Add(buffid);
                }
            }

            RecvHeroInfo hf3 = new RecvHeroInfo(1004100, true);

            m_List_Heroes.Add(hf3);

            if (hf3 != null)
            {
                for (int buffcnt = 0; buffcnt < hf3.GetDeckBuffSkill().Count; buffcnt++)
                {
                    long buffid = hf3.GetDeckBuffSkill()[buffcnt];

                    m_List_Passive.Add(buffid);
                }
            }



            // In step 2, unit4 comes before unit3, so the list order differs from the numbering.
            m_List_Units.Add(new RecvUnitInfo(TutorialManager.unit1, 1));
            m_List_Units.Add(new RecvUnitInfo(TutorialManager.unit2, 1));
            m_List_Units.Add(new RecvUnitInfo(TutorialManager.unit4, 1));
            m_List_Units.Add(new RecvUnitInfo(TutorialManager.unit3, 1));
        }
 



        

    }
}


/// <summary>
/// Keeps per-user flags and view values in files, one GwFileUtil for each file. Every accessor
/// rebuilds the file name from the current user ID, so the files follow whichever user is logged in
/// at the time of the call.
/// </summary>
public class ViewNotiInfo
{
    /// <summary>
    /// Maps a key to a viewed flag. Only LoadFile, SaveFile, UpdateFile and Merge read or replace
    /// it.
    /// </summary>
    public Dictionary<long, bool> vnInfo;
    /// <summary>
    /// Points at the vn file. gwf2 to gwf6 point at the nnt, CondHelp, ChView, ExView and AiView
    /// files, in that order.
    /// </summary>
    public GwFileUtil gwf;
    public GwFileUtil gwf2;
    public GwFileUtil gwf3;
    
    public GwFileUtil gwf4;
    public GwFileUtil gwf5;
    public GwFileUtil gwf6;

    public ViewNotiInfo()
    {
        vnInfo = new Dictionary<long, bool>();
        gwf = new GwFileUtil();
        gwf2 = new GwFileUtil();
        gwf3 = new GwFileUtil();

        gwf4 = new GwFileUtil();
        gwf5 = new GwFileUtil();
        gwf6 = new GwFileUtil();

        // Reads the user ID during construction, so DataManager's received user data must already
        // be set before an instance is created. With user ID 42, the file name is vn42.sav.
        int id = DataManager.Instance.m_RecvUserData.m_nUserID;
        string filename = "vn" + id.ToString() + ".sav";

        gwf.SetFilePath(Application.persistentDataPath, filename);
    }

   

   

    /// <summary>
    /// Returns 0 when the file is absent. Otherwise it returns the stored int, or 0 if reading
    /// fails with an IOException.
    /// </summary>
    public int GetAiView()
    {
        int id = DataManager.Instance.m_RecvUserData.m_nUserID;

        gwf6.SetFilePath(Application.persistentDataPath, "AiView" + id.ToString() + ".sav");

        if (File.Exists(gwf6.GetFilePath()) == false)
        {
            return 0;
        }
        else
        {
            return Deserialize<int>(File.Open(gwf6.GetFilePath(), FileMode.Open));
        }
    }

    /// <summary>
    /// The old file is deleted through gwf6 and then recreated. FileMode.Create also truncates any
    /// file that still exists.
    /// </summary>
    public void SetAiView(int arg)
    {
        int id = DataManager.Instance.m_RecvUserData.m_nUserID;

        gwf6.SetFilePath(Application.persistentDataPath, "AiView" + id.ToString() + ".sav");

        gwf6.DeleteFile();

        Serialize<int>(arg, File.Open(gwf6.GetFilePath(), FileMode.Create));

    }
    /// <summary>
    /// Uses the same pattern as GetAiView, but with the ExView file and gwf5. The default is 0.
    /// </summary>
    public int GetExploreView()
    {
        int id = DataManager.Instance.m_RecvUserData.m_nUserID;

        gwf5.SetFilePath(Application.persistentDataPath, "ExView" + id.ToString() + ".sav");

        if (File.Exists(gwf5.GetFilePath()) == false)
        {
            return 0;
        }
        else
        {
            return Deserialize<int>(File.Open(gwf5.GetFilePath(), FileMode.Open));
        }
    }

    public void SetExploreView(int arg)
    {
        int id = DataManager.Instance.m_RecvUserData.m_nUserID;

        gwf5.SetFilePath(Application.persistentDataPath, "ExView" + id.ToString() + ".sav");

        gwf5.DeleteFile();

        Serialize<int>(arg, File.Open(gwf5.GetFilePath(), FileMode.Create));

    }
    /// <summary>
    /// The default is 1 rather than 0 when the file does not exist.
    /// </summary>
    public int GetChapterView()
    {
        int id = DataManager.Instance.m_RecvUserData.m_nUserID;

        gwf4.SetFilePath(Application.persistentDataPath, "ChView" + id.ToString() + ".sav");

        if (File.Exists(gwf4.GetFilePath()) == false)
        {
            return 1;
        }
        else
        {
            return Deserialize<int>(File.Open(gwf4.GetFilePath(), FileMode.Open));
        }
    }

    public void SetChapterView(int arg)
    {
        int id = DataManager.Instance.m_RecvUserData.m_nUserID;

        gwf4.SetFilePath(Application.persistentDataPath, "ChView" + id.ToString() + ".sav");

        gwf4.DeleteFile();

        Serialize<int>(arg, File.Open(gwf4.GetFilePath(), FileMode.Create));

    }

    /// <summary>
    /// Returns six true values when the file is absent. If reading fails with an IOException,
    /// Deserialize returns an empty list instead, so callers should not assume six entries.
    /// </summary>
    public List<bool> GetCondHelp() {
        int id = DataManager.Instance.m_RecvUserData.m_nUserID;

        gwf3.SetFilePath(Application.persistentDataPath, "CondHelp" + id.ToString() + ".sav");

        if (File.Exists(gwf3.GetFilePath())== false)
        {
            // A new list is made on each call, so callers may change it without affecting later
            // defaults.
            return new List<bool>() { true, true, true, true, true, true };
        }
        else
        {
            return Deserialize<List<bool>>(File.Open(gwf3.GetFilePath(), FileMode.Open));
        }
    }

    public void SetCondHelp(List<bool> arg) {

        int id = DataManager.Instance.m_RecvUserData.m_nUserID;

        gwf3.SetFilePath(Application.persistentDataPath, "CondHelp" + id.ToString() + ".sav");

        gwf3.DeleteFile();

        Serialize<List<bool>>(arg, File.Open(gwf3.GetFilePath(), FileMode.Create));

    }


    /// <summary>
    /// Returns false when the file is absent, or when reading fails with an IOException.
    /// </summary>
    public bool GetNNT() {

        int id = DataManager.Instance.m_RecvUserData.m_nUserID;

        gwf2.SetFilePath(Application.persistentDataPath, "nnt" + id.ToString() + ".sav");


        if (File.Exists(gwf2.GetFilePath()) == false)
        {
            return false;
        } else {
            return Deserialize<bool>(File.Open(gwf2.GetFilePath(), FileMode.Open));
        }
    }

    public void SetNNT(bool arg) {
        int id = DataManager.Instance.m_RecvUserData.m_nUserID;

        gwf2.SetFilePath(Application.persistentDataPath, "nnt" + id.ToString() + ".sav");

        gwf2.DeleteFile();

        
            Serialize<bool>(arg, File.Open(gwf2.GetFilePath(), FileMode.Create));

    }

    /// <summary>
    /// Returns true only if no stored flag is false. An empty dictionary, such as after LoadFile
    /// finds no file, also counts as all viewed.
    /// </summary>
    public bool IsAllView()
    {
        foreach (KeyValuePair<long,bool> pair in vnInfo)
        {
            if (pair.Value == false)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Replaces vnInfo with an empty dictionary before checking the file. A missing file therefore
    /// returns false and leaves vnInfo empty, rather than keeping entries from before.
    /// </summary>
    public bool LoadFile()
    {

        int id = DataManager.Instance.m_RecvUserData.m_nUserID;
        string filename = "vn" + id.ToString() + ".sav";

        gwf.SetFilePath(Application.persistentDataPath, filename);

        vnInfo = new Dictionary<long, bool>();

        if (File.Exists(gwf.GetFilePath()) == false)
        {
            Debug.Log("not exist");
            return false;
        }

        // Other deserialization errors are not caught in Deserialize, so they propagate to the
        // caller.
        vnInfo = Deserialize<Dictionary<long, bool>>(File.Open(gwf.GetFilePath(), FileMode.Open));


        return true;
    }

    /// <summary>
    /// Writes the whole of vnInfo, replacing the file. Keys removed from vnInfo are gone from disk
    /// after this call.
    /// </summary>
    public void SaveFile()
    {
        int id = DataManager.Instance.m_RecvUserData.m_nUserID;
        string filename = "vn" + id.ToString() + ".sav";

        gwf.SetFilePath(Application.persistentDataPath, filename);

        gwf.DeleteFile();

        Serialize<Dictionary<long, bool>>(vnInfo, File.Open(gwf.GetFilePath(), FileMode.Create));

    }

    /// <summary>
    /// Reads the stored dictionary into a second instance, combines it into this one with Merge,
    /// and then saves. Because Merge only visits this instance's keys, keys that exist only on disk
    /// are not written back.
    /// </summary>
    public void UpdateFile()
    {
        int id = DataManager.Instance.m_RecvUserData.m_nUserID;
        string filename = "vn" + id.ToString() + ".sav";

        gwf.SetFilePath(Application.persistentDataPath, filename);

        // The temporary instance sets its own gwf path from the same user ID in its constructor,
        // so it reads the same vn file.
        ViewNotiInfo vni = new ViewNotiInfo();

        if (vni.LoadFile() == true)
        {
            Merge(vni);
        }
        SaveFile();
    }

    /// <summary>
    /// Combines flags with OR, key by key, so a flag that is true on either side stays true. For
    /// example, this {1:false, 2:true} with other {1:true, 3:true} gives {1:true, 2:true}. Key 3 is
    /// not added.
    /// </summary>
    public void Merge(ViewNotiInfo other)
    {
        // The keys are copied first, so the loop assigns through the indexer while walking a
        // separate list rather than the dictionary's live key collection.
        List<long> keyList = new List<long>(vnInfo.Keys);
        foreach (long key in keyList)
        {
            //키가 존재한다면 or 연산
            if(other.vnInfo.ContainsKey(key))
            {
                vnInfo[key] = vnInfo[key] || other.vnInfo[key];
            }
        }
    }

    /// <summary>
    /// The type parameter is named Object, so inside these three methods Object means the generic
    /// type, not System.Object. The using block closes the caller's stream when writing ends.
    /// </summary>
    public static void Serialize<Object>(Object dictionary, Stream stream)
    {

        // Only IOException is caught and ignored, so a failed write gives the caller no signal.
        // The stream is opened by the caller before this try, so an error from File.Open itself is
        // not caught here.
        try
        {
            using (stream)
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter =
                           new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                formatter.Serialize(stream, dictionary);
            }
        }
        catch (IOException)
        {
            
        }

    }

    /// <summary>
    /// Starts from a new default instance, which is 0, false, or an empty collection, and returns
    /// it when an IOException interrupts the read. Otherwise it returns the deserialized object,
    /// cast to the requested type.
    /// </summary>
    public static Object Deserialize<Object>(Stream stream) where Object : new()
    {
        Object dict = CreateInstance<Object>();
        try
        {
            using (stream)
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter =
                                  new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                dict = (Object)formatter.Deserialize(stream);

            }
        }
        catch (IOException)
        {

        }
        return dict;
    }

    /// <summary>
    /// Uses Activator.CreateInstance with the type. For value types such as int and bool, this
    /// yields their default value.
    /// </summary>
    public static Object CreateInstance<Object>() where Object : new()
    {
        return (Object)Activator.CreateInstance(typeof(Object));
    }
}

/*
 * Declares the request payloads a game client builds before it calls its server: one plain struct
 * per action, grouped by feature (deck, stage, equipment, items, heroes, units, PvP, shop,
 * missions, mail, guild and resource grants). Almost every struct starts with the same three
 * header fields, and its static Create factory fills them from DataManager.Instance: the session
 * ID from the login data, a call sequence number and a client tick from the system data. The
 * action-specific fields come from Create's arguments, or are read from shared managers at call
 * time. The Tcp_ structs carry no header and instead store a fixed action string. Fee is the only
 * reusable element type, a type/value pair that several requests carry as a list.
 */
using System;
using System.Collections.Generic;

/*-------------------------------------------------------------------------------------------------------
    Common
-------------------------------------------------------------------------------------------------------*/

public struct ConnectSocial_Request
{
    /// <summary>
    /// Session ID copied from DataManager.Instance.m_RecvLoginData.m_strSessionID when Create runs.
    /// A struct made with plain new instead of Create leaves this null and leaves seq and ctick at
    /// 0, so every request type here should be built through its Create method.
    /// </summary>
    public String sid;
    /// <summary>
    /// Filled by m_RecvSystemData.GetServerCallSeqID(), which is called exactly once per Create
    /// call. Whatever number that call hands out belongs to this request only, so build the request
    /// right before it is sent and do not reuse one built earlier.
    /// </summary>
    public int seq;
    /// <summary>
    /// Client tick from m_RecvSystemData.GetClientTick(). It is read after seq, because
    /// object-initializer assignments run in the order they are written, and it records the moment
    /// Create ran, not the moment the request is sent.
    /// </summary>
    public Int64 ctick;

    public int ptype;                                   // 연결 타입
    public String pid;                                  // 연결 아이디
    public int status;                                  // 연결

    /// <summary>
    /// Copies the three arguments unchanged and adds the session header. Nothing checks them, so a
    /// null pid stays null. Create needs DataManager.Instance, m_RecvLoginData and m_RecvSystemData
    /// to be non-null; otherwise the first member access throws NullReferenceException before any
    /// field is set.
    /// </summary>
    public static ConnectSocial_Request Create(int ptype, String pid, int status)
    {
        // The initializer fills sid, then seq, then ctick, then the payload fields, in the order
        // written. This is the same order used by every other Create in the file.
        ConnectSocial_Request info = new ConnectSocial_Request
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            ptype = ptype,
            pid = pid,
            status = status
        };

        // The struct is returned by value. A caller that copies it gets independent copies of the
        // int and string fields, while any List fields in other request types stay shared between
        // the copies.
        return info;
    }
}


/// <summary>
/// Sends the current push settings. Unlike most requests, its payload comes from OptionManager and
/// not from arguments.
/// </summary>
public struct SetConfig
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int pushon;          // 푸쉬 on/off
    public int nightpush;       // 야간 푸쉬

    /// <summary>
    /// Takes no arguments. pushon and nightpush are snapshots of OptionManager.Push and
    /// OptionManager.Receive at the moment of the call, so change the options first and call Create
    /// afterward, or the request carries the old values.
    /// </summary>
    public static SetConfig Create()
    {
        SetConfig info = new SetConfig
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            pushon = OptionManager.Push,             // 푸쉬옵션
            nightpush = OptionManager.Receive     // 밤 푸쉬옵션
        };

        return info;
    }
}

/// <summary>
/// Carries two ints for the profile update, and both are always sent together. To change only one
/// of them, the caller still has to pass the current value of the other.
/// </summary>
public struct SaveUser_Pic_Request
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int pic;             // 픽쳐(초상화)
    public int nation;        // 국가 

    /// <summary>
    /// changePic goes to pic and changeNation goes to nation, unchanged and without range checks.
    /// </summary>
    public static SaveUser_Pic_Request Create(int changePic, int changeNation)
    {
        SaveUser_Pic_Request info = new SaveUser_Pic_Request
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            pic = changePic,           // Pic
            nation = changeNation      // Nation
        };

        return info;
    }
}

/// <summary>
/// Selects which deck is in use by its numeric ID. This is the same ID space as
/// RecvDeckInfo.m_nDeckID, which the deck requests below send.
/// </summary>
public struct SaveUser_UseDeck_Request
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int deckid;                // Use Deck ID

    /// <summary>
    /// changeSetDeck is passed straight into deckid. A value that names no deck is not caught here.
    /// </summary>
    public static SaveUser_UseDeck_Request Create(int changeSetDeck)
    {
        SaveUser_UseDeck_Request info = new SaveUser_UseDeck_Request
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            deckid = changeSetDeck
        };

        return info;
    }
}

/*-------------------------------------------------------------------------------------------------------
    User - Growup
-------------------------------------------------------------------------------------------------------*/
public struct User_GetGrow
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int growtype;                        // type 1 급여, 2 훈련, 3 조공, 4 교역, 5 축제
    /// <summary>
    /// The type argument is stored unchanged in growtype. Values outside those listed beside the
    /// field are not rejected on the client.
    /// </summary>
    public static User_GetGrow Create(int type)
    {
        User_GetGrow info = new User_GetGrow
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            growtype = type
        };

        return info;
    }
}



/*-------------------------------------------------------------------------------------------------------
    Deck
-------------------------------------------------------------------------------------------------------*/
public struct SetDeck_Request
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int deckid;                      // Deck ID
    public String name;                     // name
    /// <summary>
    /// Holds whatever list info.m_ListHeroTableID yields, without copying it. Because List is a
    /// reference type, later edits to that list are visible through this request until it is
    /// serialized.
    /// </summary>
    public List<Int64> heroes;              // Hero ID List (Max 3)
    public List<Int64> units;               // Unit ID List (Max 5)

    /// <summary>
    /// Builds a full deck snapshot from one RecvDeckInfo: its ID, name, hero list and the result of
    /// GetListUnitID(). The size limits written beside heroes and units are not enforced by Create,
    /// so the deck object has to respect them already.
    /// </summary>
    public static SetDeck_Request Create(RecvDeckInfo info)
    {
        SetDeck_Request deckRequest = new SetDeck_Request
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            deckid = info.m_nDeckID,                            // deckid
            name = info.m_DeckName,                           // name
            heroes = info.m_ListHeroTableID,        // herolist
            units = info.GetListUnitID()            // Unit ID List (Max 5)
        };

        return deckRequest;
    }
}

/// <summary>
/// Like SetDeck_Request but without deckid, since the deck being added has no ID yet, and with a
/// fee list that pays for the addition.
/// </summary>
public struct SaveDeckInfo_Add_Request
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public String name;             // name
    public List<Int64> heroes;      // Hero Code List (Max 3)
    public List<Int64> units;       // Unit Code List (Max 5)
    /// <summary>
    /// Cost entries of type Fee. The list object passed to Create is stored as is, not copied.
    /// </summary>
    public List<Fee> fee;           // 비용

    /// <summary>
    /// Reads name, heroes and units from info and stores the caller's fee list f. m_nDeckID from
    /// info is ignored here, which is how this request differs from the update requests that
    /// follow.
    /// </summary>
    public static SaveDeckInfo_Add_Request Create(RecvDeckInfo info, List<Fee> f)
    {
        SaveDeckInfo_Add_Request deckRequest = new SaveDeckInfo_Add_Request
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            name = info.m_DeckName,
            heroes = info.m_ListHeroTableID,
            units = info.GetListUnitID(),
            fee = f
        };

        return deckRequest;
    }
}

/// <summary>
/// Partial deck update that sends only the deck ID and its hero list. The name and units are left
/// out.
/// </summary>
public struct SaveDeckInfo_Heroes_Request
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int deckid;          // deck ID
    public List<Int64> heroes;  // Hero Code List (Max 3)

    /// <summary>
    /// deckid and heroes both come from info; the hero list is the same object
    /// info.m_ListHeroTableID yields.
    /// </summary>
    public static SaveDeckInfo_Heroes_Request Create(RecvDeckInfo info)
    {
        SaveDeckInfo_Heroes_Request deckRequest = new SaveDeckInfo_Heroes_Request
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            deckid = info.m_nDeckID,
            heroes = info.m_ListHeroTableID
        };

        return deckRequest;
    }
}

/// <summary>
/// Partial deck update that sends only the deck ID and the unit list from GetListUnitID().
/// </summary>
public struct SaveDeckInfo_Units_Request
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int deckid;          // deck ID
    public List<Int64> units;   // Unit Code List (Max 5)

    /// <summary>
    /// Calls info.GetListUnitID() once per request. No hero or name data from info is read.
    /// </summary>
    public static SaveDeckInfo_Units_Request Create(RecvDeckInfo info)
    {
        SaveDeckInfo_Units_Request request = new SaveDeckInfo_Units_Request
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            deckid = info.m_nDeckID,
            units = info.GetListUnitID()
        };

        return request;
    }
}

/// <summary>
/// Crest update for a deck, identified by deckid, carrying an Int64 rtid.
/// </summary>
public struct SaveDeckInfo_Crest_Request
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int deckid;           // deck ID
    /// <summary>
    /// Create always sets this to 0, because it reads nothing from info besides m_nDeckID. Any
    /// other rtid would have to be assigned on the returned struct before it is sent.
    /// </summary>
    public Int64 rtid;

    /// <summary>
    /// Only info.m_nDeckID is taken from the deck; rtid is the literal 0.
    /// </summary>
    public static SaveDeckInfo_Crest_Request Create(RecvDeckInfo info)
    {
        SaveDeckInfo_Crest_Request request = new SaveDeckInfo_Crest_Request
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            deckid = info.m_nDeckID,
            rtid = 0
        };

        return request;
    }
}

/// <summary>
/// Rename request that sends only the deck ID and the name from the deck object.
/// </summary>
public struct SaveDeckInfo_Name_Request
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int deckid;           // deck ID
    public String name;

    /// <summary>
    /// name is info.m_DeckName as it stands. An empty or null name is passed through without
    /// checks.
    /// </summary>
    public static SaveDeckInfo_Name_Request Create(RecvDeckInfo info)
    {
        SaveDeckInfo_Name_Request request = new SaveDeckInfo_Name_Request
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            deckid = info.m_nDeckID,
            name = info.m_DeckName
        };

        return request;
    }
}

/*-------------------------------------------------------------------------------------------------------
    Stage
-------------------------------------------------------------------------------------------------------*/
public struct StageEnter
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int  code;           // Stage/Dungeon code
    public int deckid;          // Deck ID

    /// <summary>
    /// Enters a stage or dungeon with the given deck. stageCode maps to code and useDeckID maps to
    /// deckid, with no validation.
    /// </summary>
    public static StageEnter Create(int stageCode, int useDeckID)
    {
        StageEnter stage = new StageEnter
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            code = stageCode,
            deckid = useDeckID
        };

        return stage;
    }
}

public struct StageExit
{
    public String sid;
    public int seq;
    public Int64 ctick;

    /// <summary>
    /// A 64-bit unique ID for the stage run. This is separate from the int stage code sent by
    /// StageEnter, so the caller has to keep this value from the enter step until the exit.
    /// </summary>
    public Int64 suqid;          // Stage UniqueID
    public int exit;            // <= 0:소모안함, 1:회피, 2:승리, 3:패배

    /// <summary>
    /// exitCode is stored as is. By the note beside exit, any value of 0 or below falls into one
    /// bucket; for example both 0 and -1 mean the same thing to whoever reads the field.
    /// </summary>
    public static StageExit Create(Int64 suqID, int exitCode)
    {
        StageExit stage = new StageExit
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            suqid = suqID,
            exit = exitCode
        };

        return stage;
    }
}

/*-------------------------------------------------------------------------------------------------------
    Equips
-------------------------------------------------------------------------------------------------------*/
[Serializable]
public struct Fee
{
    /// <summary>
    /// Numeric cost type. Fee never gives meaning to specific values; it only pairs t with v.
    /// </summary>
    public int t; // 타입
    /// <summary>
    /// Amount for the cost type in t. Create does not check the sign or the range.
    /// </summary>
    public int v; // 비용

    /// <summary>
    /// Builds one cost entry, for example Fee.Create(1, 500) gives t = 1 and v = 500. Fee has no
    /// session header because it only ever appears inside request lists such as fee.
    /// </summary>
    public static Fee Create(int type, int value)
    {
        Fee fee = new Fee
        {
            t = type,
            v = value
        };

        return fee;
    }
}

/// <summary>
/// Equipment upgrade that uses material equipment. It sends the target's unique ID, the materials'
/// unique IDs, the cost list and a hot-time value.
/// </summary>
public struct EquipUpgrade
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public Int64 eqid;          // upgrade equip UniqueID
    public List<Int64> mateqids;    // material UniqueID List
    public List<Fee> fee;
    /// <summary>
    /// Filled from m_HotTimeInfoData.CheckHotTime_EnchantEquipExp() at the moment Create runs, so
    /// an event window that opens or closes between building and sending the request is not
    /// reflected in it.
    /// </summary>
    public int hottime;          // 핫타임 중복 배율

    /// <summary>
    /// Stores equipID, the materials list and the fee list unchanged. Both lists are kept by
    /// reference, and an empty materials list is passed through without a check.
    /// </summary>
    public static EquipUpgrade Create(Int64 equipID, List<Int64> materislIDs, List<Fee> fee)
    {
        EquipUpgrade equipInfo = new EquipUpgrade
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            eqid = equipID,
            mateqids = materislIDs,
            fee = fee,

            hottime = DataManager.Instance.m_HotTimeInfoData.CheckHotTime_EnchantEquipExp() 
        };

        return equipInfo;
    }
}

/// <summary>
/// Same shape as EquipUpgrade without the fee list and without the hot-time field. The server
/// request therefore carries only the target and the material IDs.
/// </summary>
public struct EquipEnhance
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public Int64 eqid;          // upgrade equip UniqueID
    public List<Int64> mateqids;    // material UniqueID List

    public static EquipEnhance Create(Int64 equipID, List<Int64> materislIDs)
    {
        EquipEnhance equipInfo = new EquipEnhance
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            eqid = equipID,
            mateqids = materislIDs
        };

        return equipInfo;
    }
}

/// <summary>
/// Sells a batch of equipment identified by 64-bit unique IDs. The list is stored as given, so
/// duplicates or an empty list reach the request unchanged.
/// </summary>
public struct EquipSell
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public List<Int64> eqids;           // sell UniqueID List

    public static EquipSell Create(List<Int64> sellList)
    {
        EquipSell stage = new EquipSell
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            eqids = sellList
        };

        return stage;
    }
}

/// <summary>
/// Same shape as EquipSell, with a different request type. The eqids list from the caller is sent
/// for disassembly instead of sale.
/// </summary>
public struct EquipDisassemble
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public List<Int64> eqids;           // Dissasemble UniqueID List

    public static EquipDisassemble Create(List<Int64> ids)
    {
        EquipDisassemble stage = new EquipDisassemble
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            eqids = ids
        };

        return stage;
    }
}

/// <summary>
/// Unlike the sell and disassemble requests, this carries int equipment codes, not Int64 unique
/// IDs, so the two kinds of identifier must not be mixed between these lists.
/// </summary>
public struct EquipAdds
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public List<int> eqcodes;           // Equip Code List

    public static EquipAdds Create(List<int> codes)
    {
        EquipAdds stage = new EquipAdds
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            eqcodes = codes
        };

        return stage;
    }
}

/*-------------------------------------------------------------------------------------------------------
    Items
-------------------------------------------------------------------------------------------------------*/
public struct InvenAddItem
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int code;            // Item Code
    public int cnt;             // Item Count
    public int opt;             // Item Option

    /// <summary>
    /// Adds one item entry made of a code, a count and an option value, each copied unchanged.
    /// Create does not reject a count of zero or below.
    /// </summary>
    public static InvenAddItem Create(int itemCode, int itemCnt, int itemOpt)
    {
        InvenAddItem invenInfo = new InvenAddItem
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            code = itemCode,
            cnt = itemCnt,
            opt = itemOpt
        };

        return invenInfo;
    }
}

/// <summary>
/// Sends codes and counts as two separate lists instead of a list of pairs.
/// </summary>
public struct ItemAdds
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public List<int> icodes;             // Item Code
    public List<int> cnts;               // Item Count

    /// <summary>
    /// codes and counts are stored by reference and never compared. Nothing here checks that their
    /// lengths match, so the caller has to keep them the same length, for example codes [10, 20]
    /// with counts [1, 5].
    /// </summary>
    public static ItemAdds Create(List<int> codes, List<int> counts)
    {
        ItemAdds itemAdds = new ItemAdds
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            icodes = codes,
            cnts = counts
        };

        return itemAdds;
    }
}



/*-------------------------------------------------------------------------------------------------------
    Heroes
-------------------------------------------------------------------------------------------------------*/
public struct Hero_SetEquip
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public Int64 code;          // Hero Code
    public int slot;            // Set Slot Number
    public Int64 eqid;          // Set Equip UniqueID

    /// <summary>
    /// The argument named itemCode is stored in code, the hero field. setSlot and equipID go to
    /// slot and eqid without any slot-range check.
    /// </summary>
    public static Hero_SetEquip Create(Int64 itemCode, int setSlot, Int64 equipID)
    {
        Hero_SetEquip stage = new Hero_SetEquip
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            code = itemCode,
            slot = setSlot,
            eqid = equipID
        };

        return stage;
    }
}

/// <summary>
/// Same hero and slot addressing as Hero_SetEquip, with no equipment ID, so the request names only
/// the slot to clear.
/// </summary>
public struct Hero_Unequip
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public Int64 code;          // Hero Code
    public int slot;            // Set Slot Number

    public static Hero_Unequip Create(Int64 itemCode, int setSlot)
    {
        Hero_Unequip stage = new Hero_Unequip
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            code = itemCode,
            slot = setSlot
        };

        return stage;
    }
}

public struct Hero_SetTalent
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public Int64 code;          // Hero Code
    public Int64 tcode;         // Set Talent Code

    /// <summary>
    /// heroCode and talentCode are passed through into code and tcode. Both are Int64, like the
    /// hero code used in the equip requests.
    /// </summary>
    public static Hero_SetTalent Create(Int64 heroCode, Int64 talentCode)
    {
        Hero_SetTalent stage = new Hero_SetTalent
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            code = heroCode,
            tcode = talentCode
        };

        return stage;
    }
}

public struct Hero_Upgrade
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public Int64 code;          // Hero Code
    public int token;
    public int essence;

    /// <summary>
    /// c, t and e map to code, token and essence respectively. No amount is checked against what
    /// the player holds.
    /// </summary>
    public static Hero_Upgrade Create(Int64 c, int t, int e)
    {
        Hero_Upgrade stage = new Hero_Upgrade
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            code = c,
            token = t,
            essence = e
        };

        return stage;
    }
}

/// <summary>
/// Identical field layout to Hero_Make. Only the struct type tells the two requests apart, so
/// picking the wrong one sends the same data for a different action.
/// </summary>
public struct Hero_Exchange
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public Int64 tkcode;          // Hero Token Code
    public int token;

    /// <summary>
    /// tk goes to tkcode and t goes to token, unchanged.
    /// </summary>
    public static Hero_Exchange Create(Int64 tk, int t)
    {
        Hero_Exchange stage = new Hero_Exchange
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            tkcode = tk,
            token = t
        };

        return stage;
    }
}

public struct Hero_Make
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public Int64 tkcode;          // Hero Token Code
    public int token;

    /// <summary>
    /// Same mapping as Hero_Exchange.Create: tk goes to tkcode and t goes to token.
    /// </summary>
    public static Hero_Make Create(Int64 tk, int t)
    {
        Hero_Make stage = new Hero_Make
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            tkcode = tk,
            token = t
        };

        return stage;
    }
}

/*-------------------------------------------------------------------------------------------------------
    Units
-------------------------------------------------------------------------------------------------------*/
public struct Unit_StartUpgrade
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public Int64 code;      // Unit Code
    public Int64 next;      // Next Unit Code
    /// <summary>
    /// Set from CheckHotTime_UnitResearchPrice(), the same check that Unit_JustUpgrade uses. Both
    /// requests carry the value current at the moment Create runs.
    /// </summary>
    public int hottime;     // HotTime 핫타임 중복배율

    /// <summary>
    /// Sends the current unit code and the target code in next. Create does not check that next
    /// really follows code.
    /// </summary>
    public static Unit_StartUpgrade Create(Int64 unitCode, Int64 nextUnitCode)
    {
        Unit_StartUpgrade unitInfo = new Unit_StartUpgrade
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            code = unitCode,
            next = nextUnitCode,
            hottime = DataManager.Instance.m_HotTimeInfoData.CheckHotTime_UnitResearchPrice()
        };

        return unitInfo;
    }
}

public struct Unit_JustUpgrade
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public Int64 code;          // Unit Code
    public List<Fee> fee;    // 즉시합성 비용
    public int hottime;         // HotTime

    /// <summary>
    /// Unlike Unit_StartUpgrade, this carries a fee list and no next code. It sends the caller's
    /// list reference together with the same hot-time reading.
    /// </summary>
    public static Unit_JustUpgrade Create(Int64 unitCode, List<Fee> f)
    {
        Unit_JustUpgrade unitInfo = new Unit_JustUpgrade
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            code = unitCode,
            fee = f,
            hottime = DataManager.Instance.m_HotTimeInfoData.CheckHotTime_UnitResearchPrice()
        };

        return unitInfo;
    }
}

/// <summary>
/// Carries only the unit code and nothing else.
/// </summary>
public struct Unit_CompleteUpgrade
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public Int64 code;          // Unit Code

    public static Unit_CompleteUpgrade Create(Int64 unitCode)
    {
        Unit_CompleteUpgrade unitInfo = new Unit_CompleteUpgrade
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            code = unitCode
        };

        return unitInfo;
    }
}

/// <summary>
/// Same single-field shape as Unit_CompleteUpgrade under a separate request type.
/// </summary>
public struct Unit_Add
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public Int64 code;          // Unit Code

    public static Unit_Add Create(Int64 unitCode)
    {
        Unit_Add unitInfo = new Unit_Add
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            code = unitCode
        };

        return unitInfo;
    }
}

/*-------------------------------------------------------------------------------------------------------
    PVP
-------------------------------------------------------------------------------------------------------*/
public struct PVP_TopRank
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int start;       // Start Rank
    public int end;         // End Rank(Max "Start + 50")

    /// <summary>
    /// s and e are copied unchanged. The limit noted beside end is not applied, so Create(1, 100)
    /// sends end = 100, and keeping end within range is up to the caller.
    /// </summary>
    public static PVP_TopRank Create(int s, int e)
    {
        PVP_TopRank req = new PVP_TopRank
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            start = s,
            end = e
        };

        return req;
    }
}

public struct PVP_DetailRank
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int rank;          // Rank

    /// <summary>
    /// r is stored as rank as given; zero or negative values are not filtered.
    /// </summary>
    public static PVP_DetailRank Create(int r)
    {
        PVP_DetailRank req = new PVP_DetailRank
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            rank = r
        };

        return req;
    }
}


/*-------------------------------------------------------------------------------------------------------
    TcpLogin
-------------------------------------------------------------------------------------------------------*/
public struct Tcp_Login
{
    /// <summary>
    /// Action name for the TCP channel. Each Tcp_ struct fixes it to one literal in its Create
    /// method, and none of them carries the session header.
    /// </summary>
    public string act;
    public string id;

    /// <summary>
    /// Produces act = "login" with the given ID. This is the only Tcp_ request that sends an
    /// identity.
    /// </summary>
    public static Tcp_Login Create(string ID)
    {
        Tcp_Login login = new Tcp_Login
        {
            act = "login",
            id = ID
        };

        return login;
    }

}

public struct Tcp_RoomEnter
{
    public string act;
    public int deckid;

    /// <summary>
    /// Sets act to "room/enter" and sends the chosen deck ID as deckid.
    /// </summary>
    public static Tcp_RoomEnter Create(int id)
    {
        Tcp_RoomEnter temp = new Tcp_RoomEnter
        {
            act = "room/enter",
            deckid = id
            
        };

        return temp;
    }

}

public struct Tcp_RoomExit
{
    public string act;
    

    /// <summary>
    /// Carries only act = "room/out"; the payload has no other fields.
    /// </summary>
    public static Tcp_RoomExit Create()
    {
        Tcp_RoomExit temp = new Tcp_RoomExit
        {
            act = "room/out"
        };

        return temp;
    }

}

public struct Tcp_GameReady
{
    public string act;
    

    /// <summary>
    /// Carries only act = "game/ready". It has no fields besides act.
    /// </summary>
    public static Tcp_GameReady Create()
    {
        Tcp_GameReady temp = new Tcp_GameReady
        {
            act = "game/ready"
        };

        return temp;
    }

}

/*-------------------------------------------------------------------------------------------------------
    Shop
    -------------------------------------------------------------------------------------------------------*/
public struct Shop_Buy
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int shoptype;
    public Int64 scode; // 구매 상품 코드
    public List<Fee> fee;

    /// <summary>
    /// t, c and f map to shoptype, scode and fee. The fee list is the caller's object, not a copy.
    /// </summary>
    public static Shop_Buy Create(int t, Int64 c, List<Fee> f)
    {
        Shop_Buy shop = new Shop_Buy
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            shoptype = t,
            scode = c,
            fee = f
        };

        return shop;
    }
}

public struct Shop_BuyInApp
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public Int64 scode; // 구매 상품 코드

    public String pid;
    public String receipt;

    /// <summary>
    /// Filled with m_strSessionIDOld from the login data, so an in-app purchase sends both the
    /// current session ID in sid and this earlier one.
    /// </summary>
    public String oldSid;

    /// <summary>
    /// Reads oldSid after the shared header, in the same Create call, so both session values come
    /// from the same m_RecvLoginData object at the same moment. p and r are stored as pid and
    /// receipt unchanged.
    /// </summary>
    public static Shop_BuyInApp Create(Int64 c, string p, string r)
    {
        Shop_BuyInApp shop = new Shop_BuyInApp
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            oldSid = DataManager.Instance.m_RecvLoginData.m_strSessionIDOld,
            scode = c,
            pid = p,
            receipt = r
        };

        return shop;
    }
}

/*-------------------------------------------------------------------------------------------------------
    Mission
-------------------------------------------------------------------------------------------------------*/

public struct Mission_Reward
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int mtype;
    public int code;

    /// <summary>
    /// t goes to mtype and c goes to code. Neither value is checked against known missions.
    /// </summary>
    public static Mission_Reward Create(int t, int c)
    {
        Mission_Reward shop = new Mission_Reward
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            mtype = t,
            code = c
        };

        return shop;
    }
}

public struct Mission_AddEvent
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int atype; // 1 출석미션 조건 증가 시키기                                2 성장미션 조건 증가 시키기
    public int add;

    /// <summary>
    /// t becomes atype and a becomes add. Values of atype other than the two noted beside the
    /// field, or a non-positive add, are sent as given.
    /// </summary>
    public static Mission_AddEvent Create(int t, int a)
    {
        Mission_AddEvent shop = new Mission_AddEvent
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            atype = t,
            add = a
        };

        return shop;
    }
}

/*-------------------------------------------------------------------------------------------------------
      Growup
  -------------------------------------------------------------------------------------------------------*/
public struct Growup_Reward // 보상 획득
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int code;

    /// <summary>
    /// Carries a single int reward code, c, with the standard session header.
    /// </summary>
    public static Growup_Reward Create(int c)
    {
        Growup_Reward shop = new Growup_Reward
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            code = c
        };

        return shop;
    }
}

/*-------------------------------------------------------------------------------------------------------
      CurriculumVitae
  -------------------------------------------------------------------------------------------------------*/
public struct Aibattle_Enter // 입장
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int code;    // 스테이지 코드 
    public List<int> usehero;   // 사용 영웅코드

    /// <summary>
    /// uh, a list of int hero codes, is stored by reference as usehero. These are int codes, unlike
    /// the Int64 IDs in the deck requests.
    /// </summary>
    public static Aibattle_Enter Create(int c, List<int> uh)
    {
        Aibattle_Enter stage = new Aibattle_Enter
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            code = c,
            usehero = uh
        };

        return stage;
    }
}

public struct Aibattle_Exit // 퇴장
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int code;    // 스테이지 코드 
    /// <summary>
    /// Uses the same value scheme as StageExit.exit, but this request identifies the battle by its
    /// int stage code and not by a unique run ID.
    /// </summary>
    public int exit;  // <= 0:소모안함, 1:회피, 2:승리, 3:패배
    public List<int> usehero;   // 사용 영웅코드

    /// <summary>
    /// Sends the stage code, the exit value and the hero list again. The list passed here is
    /// separate from the one given to Aibattle_Enter unless the caller reuses the same object.
    /// </summary>
    public static Aibattle_Exit Create(int c, int e, List<int> uh)
    {
        Aibattle_Exit stage = new Aibattle_Exit
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            code = c,
            exit = e,
            usehero = uh
        };

        return stage;
    }
}

public struct Aibattle_Reset // 초기화
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int code;    // 스테이지 코드 
    public List<Fee> fee;   // 비용

    /// <summary>
    /// Pairs the stage code c with the caller's fee list f, which is stored without copying.
    /// </summary>
    public static Aibattle_Reset Create(int c, List<Fee> f)
    {
        Aibattle_Reset stage = new Aibattle_Reset
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            code = c,
            fee = f
        };

        return stage;
    }
}

/*-------------------------------------------------------------------------------------------------------
     Explore
 -------------------------------------------------------------------------------------------------------*/
public struct Explore_Go // 출발
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int chapter; // 장 (프롤로그 포함)
    public List<int> heroes;   // 영웅코드

    /// <summary>
    /// c becomes chapter and uh becomes heroes. An empty or null hero list is passed through
    /// unchanged.
    /// </summary>
    public static Explore_Go Create(int c, List<int> uh)
    {
        Explore_Go info = new Explore_Go
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            chapter = c,
            heroes = uh
        };

        return info;
    }
}

public struct Explore_Cancel // 출발 취소
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int chapter;    // 장 (프롤로그 포함)

    /// <summary>
    /// Identifies the expedition to cancel only by chapter, so at most one outstanding request per
    /// chapter can be told apart by this payload.
    /// </summary>
    public static Explore_Cancel Create(int c)
    {
        Explore_Cancel info = new Explore_Cancel
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            chapter = c
        };

        return info;
    }
}

/*-------------------------------------------------------------------------------------------------------
    LabOfCraftMaster  제조 능력자의 실험실
    -------------------------------------------------------------------------------------------------------*/
public struct Supply_Info
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int slot;   // 슬롯 번호
    public List<Fee> fee;

    /// <summary>
    /// Taken from CheckHotTime_CraftEquipTime() at the moment Create runs, like the hot-time fields
    /// in the equipment and unit requests.
    /// </summary>
    public int hottime; // 제조시간 핫타임 배율

    /// <summary>
    /// s is stored as slot and f as fee, with no slot-range check.
    /// </summary>
    public static Supply_Info Create(int s, List<Fee> f)
    {
        Supply_Info shop = new Supply_Info
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            slot = s,
            fee = f,
            hottime = DataManager.Instance.m_HotTimeInfoData.CheckHotTime_CraftEquipTime()
        };

        return shop;
    }
}

/*-------------------------------------------------------------------------------------------------------
    GachaScript
-------------------------------------------------------------------------------------------------------*/

public struct Gacha_Info
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public Int64 gacode;  // 영걸뽑기 Code
    public List<Fee> fee;

    /// <summary>
    /// code is stored in gacode and f in fee; the list reference is kept as given.
    /// </summary>
    public static Gacha_Info Create(Int64 code, List<Fee> f)
    {
        Gacha_Info gachaInfo = new Gacha_Info
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            gacode = code,
            fee = f
        };

        return gachaInfo;
    }
}

/*-------------------------------------------------------------------------------------------------------
    Mailbox
-------------------------------------------------------------------------------------------------------*/

public struct Mail_RecvAll
{
    public String sid;
    public int seq;
    public Int64 ctick;

    /// <summary>
    /// Mail IDs for a bulk receive. Mail_Recv below sends a single ID of the same int type.
    /// </summary>
    public List<int> mbids;

    /// <summary>
    /// The caller's ids list is stored as is. Duplicates and an empty list are not filtered here.
    /// </summary>
    public static Mail_RecvAll Create(List<int> ids)
    {
        Mail_RecvAll mail = new Mail_RecvAll
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            mbids = ids
        };

        return mail;
    }
}

public struct Mail_Recv
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int mbid;

    /// <summary>
    /// Wraps one mail ID, id, in the standard header.
    /// </summary>
    public static Mail_Recv Create(int id)
    {
        Mail_Recv mail = new Mail_Recv
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            mbid = id
        };

        return mail;
    }
}

/*-------------------------------------------------------------------------------------------------------
    AddResource Test
-------------------------------------------------------------------------------------------------------*/
// Exp
public struct AddExp
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int addexp;

    /// <summary>
    /// Each Add request in this group has the same layout: the header plus one int amount. Create
    /// copies the argument into that amount field without checking the sign or the range.
    /// </summary>
    public static AddExp Create(int exp)
    {
        AddExp req = new AddExp
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            addexp = exp
        };

        return req;
    }
}

// ELixir
public struct AddElixir
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int addelixir;

    /// <summary>
    /// elixir is copied into addelixir.
    /// </summary>
    public static AddElixir Create(int elixir)
    {
        AddElixir req = new AddElixir
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            addelixir = elixir
        };

        return req;
    }
}

// Gold
public struct AddGold
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int addgold;

    /// <summary>
    /// gold is copied into addgold.
    /// </summary>
    public static AddGold Create(int gold)
    {
        AddGold req = new AddGold
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            addgold = gold
        };

        return req;
    }
}

// Dia
public struct AddDia
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int adddia;

    /// <summary>
    /// dia is copied into adddia.
    /// </summary>
    public static AddDia Create(int dia)
    {
        AddDia req = new AddDia
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            adddia = dia
        };

        return req;
    }
}

// Stamina
public struct AddStamina
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int addstamina;

    /// <summary>
    /// stamina is copied into addstamina.
    /// </summary>
    public static AddStamina Create(int stamina)
    {
        AddStamina req = new AddStamina
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            addstamina = stamina
        };

        return req;
    }
}

// Honor
public struct AddHonor
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public int addhonor;

    /// <summary>
    /// honor is copied into addhonor.
    /// </summary>
    public static AddHonor Create(int honor)
    {
        AddHonor req = new AddHonor
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            addhonor = honor
        };

        return req;
    }
}

// Token
public struct AddToken
{
    public String sid;
    public int seq;
    public Int64 ctick;

    /// <summary>
    /// The only field is named addessense, while the struct and the Create argument use the word
    /// token. The value sent under this name is whatever is passed as token.
    /// </summary>
    public int addessense;

    /// <summary>
    /// token is copied into addessense unchanged.
    /// </summary>
    public static AddToken Create(int token)
    {
        AddToken req = new AddToken
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            addessense = token
        };

        return req;
    }
}

/*-------------------------------------------------------------------------------------------------------
     Guild Renewal
 -------------------------------------------------------------------------------------------------------*/

public struct Guild_Plaza_Search
{
    public String sid;
    public int seq;
    public Int64 ctick;

    public String search;

    /// <summary>
    /// se is stored in search exactly as given. An empty string or null is not replaced or trimmed.
    /// </summary>
    public static Guild_Plaza_Search Create(String se)
    {
        Guild_Plaza_Search req = new Guild_Plaza_Search
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            search = se

        };

        return req;
    }
}

public struct Guild_Request // 가입신청
{
    public String sid;
    public int seq;
    public Int64 ctick;

    /// <summary>
    /// Int guild identifier. Create does not check it against any list of guilds.
    /// </summary>
    public int guid;
    public int request;

    /// <summary>
    /// id becomes guid and re becomes request. The int request value is sent unchanged, so the
    /// caller decides what each value means.
    /// </summary>
    public static Guild_Request Create(int id, int re)
    {
        Guild_Request req = new Guild_Request
        {
            sid = DataManager.Instance.m_RecvLoginData.m_strSessionID,
            seq = DataManager.Instance.m_RecvSystemData.GetServerCallSeqID(),
            ctick = DataManager.Instance.m_RecvSystemData.GetClientTick(),

            guid = id,
            request = re

        };

        return req;
    }

}

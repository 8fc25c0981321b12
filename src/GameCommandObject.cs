/*
 * Turns saved deck data into in-game card state and manages the queue of player commands that
 * drive a lockstep match. UnitCardData tracks one card's remaining count, cooldown and
 * buff-adjusted cost, and InGameDeckData splits a saved deck into hero and unit lists and ticks
 * their cooldowns. GameCommandManager gives each command an ID, keeps pending commands until their
 * lockstep or frame turn comes up, and then moves them to an executed list. Both lists can be
 * written with BinaryWriter and read back with BinaryReader, either per turn for a user or as a
 * whole file.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UnitCardData
{
    /// <summary>
    /// Hero cards reuse the saved parameter object and talent code, while other cards build a fresh
    /// EntityParameter from the code and copy the unit table's activeStart list. Quantity and base
    /// cost are cached once here, and cooldown starts at 0, so a new card can be used at once.
    /// </summary>
    public UnitCardData(UnitCardSaveData cardData, SSGPlayerType ePlayerType)
    {
        this.ePlayerType = ePlayerType;
        m_bHeroCard = cardData.m_bHeroCard;
        m_nInitCount = cardData.m_nInitCount;
        m_nCount = m_nInitCount;
        m_nLevel = cardData.m_nLevel;
        if (m_bHeroCard)
        {
            m_Parameter = cardData.parameter;
            m_nTelentCode = cardData.m_lTelentCode;
        }
        else
        {
            m_Parameter = new EntityParameter(cardData.m_lCode);
            unitInfo unitInfo = null;
            // The result is dereferenced without a null check, so every non-hero code must exist
            // in the unit info table.
            TableManager.Get().m_UnitInfoTable.GetData(cardData.m_lCode, out unitInfo);
            m_ActiveStartList = unitInfo.activeStart.ToArray();
        }
        m_nQuantity = (int)m_Parameter.GetData(EntityParameter.NAME.Quantity);
        m_nCost = (int)m_Parameter.GetData(EntityParameter.NAME.Cost);
        m_nCoolDown = 0;
    }
    public SSGPlayerType ePlayerType { get; private set; }
    public EntityParameter m_Parameter;
    public bool m_bHeroCard { get; private set; }
    public int[] m_ActiveStartList { get; private set; }
    public int m_nInitCount;
    public int m_nCount;
    public int m_nLevel;
    public long m_nTelentCode;
    /// <summary>
    /// Read live from the parameter each time and used as the cooldown value that UseCard starts.
    /// </summary>
    public int nInitCoolDown
    {
        get
        {
            return (int)m_Parameter.GetData(EntityParameter.NAME.CoolDown);
        }
    }
    public int m_nCoolDown;
    int m_nCost;
    /// <summary>
    /// Base cost cached at construction, without the deck buffs that nCost adds.
    /// </summary>
    public int GetOriginalCost()
    {
        return m_nCost;
    }
    /// <summary>
    /// Adds the player's UNIT_COST deck buff to the base cost, plus the UNIT_COST_MAGIC_TYPE buff
    /// for magic-class cards. For example, base 4 with buffs of 1 and -2 gives 3 for a magic card
    /// and 5 for any other card.
    /// </summary>
    public int nCost
    {
        get
        {
            int plusCost = GameWorld.Get().GetGameManager().GetDeckBuffData(ePlayerType, GameManager.DECK_BUFF_TYPE.UNIT_COST).nAmount;

            if (m_Parameter.eClassType == ENTITY_CLASS_TYPE.magic)
            {
                GameManager.DECK_BUFF_DATA buffData = GameWorld.Get().GetGameManager().GetDeckBuffData(ePlayerType, GameManager.DECK_BUFF_TYPE.UNIT_COST_MAGIC_TYPE);
                plusCost = plusCost + buffData.nAmount;
            }

            return m_nCost + plusCost;
        }
    }

    int m_nQuantity;
    public int nQuantity
    {
        get
        {
            return m_nQuantity;
        }
    }
    public long m_lCode
    {
        get
        {
            return m_Parameter.EntityCode;
        }
    }
    /// <summary>
    /// Looks up the hero or unit info by code, then the model info for its modelCode. It returns
    /// string.Empty if either lookup fails.
    /// </summary>
    public string GetModelName()
    {
        if (m_bHeroCard)
        {
            heroInfo heroInfo = null;
            TableManager.Get().m_HeroInfoTable.GetData(m_lCode, out heroInfo);
            modelInfo modelInfo = null;
            if (heroInfo != null && TableManager.Get().m_ModelInfoTable.GetData(heroInfo.modelCode, out modelInfo))
            {
                return modelInfo.modelCodeName;
            }
        }
        else
        {
            unitInfo unitInfo = null;
            TableManager.Get().m_UnitInfoTable.GetData(m_lCode, out unitInfo);
            modelInfo modelInfo = null;
            if (unitInfo != null && TableManager.Get().m_ModelInfoTable.GetData(unitInfo.modelCode, out modelInfo))
            {
                return modelInfo.modelCodeName;
            }
        }
        return string.Empty;
    }
    /// <summary>
    /// Counts the cooldown down by elapsed milliseconds and clamps it at 0, because CheckUseCard
    /// tests for exactly 0. For example, 150 left minus a 200 ms tick gives 0, not -50.
    /// </summary>
    public void Update(int nDeltaMilliSec)
    {
        m_nCoolDown -= nDeltaMilliSec;
        if (m_nCoolDown < 0)
        {
            m_nCoolDown = 0;
        }
    }

    /// <summary>
    /// Sets the count to 1, whatever the initial count was.
    /// </summary>
    public void ResetUnitCount()
    {
        m_nCount = 1;
    }
    
    public bool IsHeroCard()
    {
        return m_bHeroCard;
    }

    /// <summary>
    /// Only unit cards have an auto-start skill list. Hero cards return null.
    /// </summary>
    public int[] GetAutoActiveSkillList()
    {
        if (!m_bHeroCard)
            return m_ActiveStartList;
        return null;
    }

    /// <summary>
    /// The count drops only in single mode and is clamped at 0, but the cooldown restarts in every
    /// mode.
    /// </summary>
    public void UseCard()
    {
        if (GameWorld.Get().m_eGameMode == GAME_MODE.SINGLE_MODE)
            m_nCount--;
        if (m_nCount < 0)
            m_nCount = 0;
        m_nCoolDown = nInitCoolDown;
    }
    /// <summary>
    /// Raises the count with no upper bound, unlike InGameDeckData.UndoUseUnitCard, which stops at
    /// m_nInitCount.
    /// </summary>
    public void UndoUseUnitCard()
    {
            m_nCount++;
    }

    /// <summary>
    /// A card is playable only while its player has a current hero, at least one copy is left and
    /// the cooldown has fully run out.
    /// </summary>
    public bool CheckUseCard()
    {
        Entity hero = GameWorld.Get().GetGameManager().GetInGamePlayerManager(ePlayerType).GetCurrentHero();
        if (hero==null)
            return false;
        return m_nCount > 0 && m_nCoolDown == 0;
    }
    public bool CheckMana()
    {
        // Checks mana against nCost, so the deck buffs are included.
        return GameWorld.Get().GetGameManager().GetInGamePlayerManager(ePlayerType).CheckMana(nCost);
    }
}
[Serializable]
public class InGameDeckData
{
    public SSGPlayerType ePlayerType { get; private set; }
    public List<UnitCardData> m_listHero { get; private set; }
    public List<UnitCardData> m_listUnit { get; private set; }


    public long[] m_listInitDeckBuff;
    public int m_nGrade;
    public long m_lBlueTowerCode;
    public long m_lRedTowerCode;

    /// <summary>
    /// Each saved card goes into the hero list or the unit list by its hero flag, and both lists
    /// keep save order. The constructor also registers WorldEventListener for UNIT_CREATE events.
    /// </summary>
    public InGameDeckData(DeckSaveData saveData)
    {
        m_nGrade = saveData.m_nGrade;
        m_listInitDeckBuff = saveData.m_listDeckBuff.ToArray();
        m_listHero = new List<UnitCardData>();
        m_listUnit = new List<UnitCardData>();
        m_lBlueTowerCode = saveData.m_lBlueTowerCode;
        m_lRedTowerCode = saveData.m_lRedTowerCode;
        ePlayerType = saveData.m_ePlayerType;

        for (int i = 0; i < saveData.m_listData.Count; i++)
        {
            if (saveData.m_listData[i].m_bHeroCard)
            {
                m_listHero.Add(new UnitCardData(saveData.m_listData[i], ePlayerType));
            }
            else
            {
                // In single mode, unit cards whose base unit code is one of the two fixed values
                // are left out of the deck.
                if(GameWorld.Get().m_eGameMode == GAME_MODE.SINGLE_MODE)
                {
                    unitInfo unitInfo = null;
                    TableManager.Get().m_UnitInfoTable.GetData(saveData.m_listData[i].m_lCode, out unitInfo);

                    if (unitInfo.baseUnitCode == 2016101 || unitInfo.baseUnitCode == 2016301)
                        continue;
                }
                m_listUnit.Add(new UnitCardData(saveData.m_listData[i], ePlayerType));
            }            
        }

        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.UNIT_CREATE, WorldEventListener);
    }
    /// <summary>
    /// Ticks every card's cooldown. Heroes and units share the same elapsed time.
    /// </summary>
    public void Update(int nDeltaMilliSec)
    {
        for (int i = 0; i < m_listHero.Count; i++)
        {
            m_listHero[i].Update(nDeltaMilliSec);
        }
        for (int i = 0; i < m_listUnit.Count; i++)
        {
            m_listUnit[i].Update(nDeltaMilliSec);
        }
    }
    #region 덱카드
    /// <summary>
    /// Returns the first hero card with the code, or null.
    /// </summary>
    public UnitCardData GetHeroCardDataByCode(long lCode)
    {
        UnitCardData cardData = null;
        for (int i = 0; i < m_listHero.Count; i++)
        {
            if (m_listHero[i].m_lCode == lCode)
            {
                cardData = m_listHero[i];
                break;
            }

        }
        return cardData;
    }
    public UnitCardData GetUnitCardDataByCode(long lCode)
    {
        UnitCardData cardData = null;
        for (int i = 0; i < m_listUnit.Count; i++)
        {
            if (m_listUnit[i].m_lCode == lCode)
            {
                cardData = m_listUnit[i];
                break;
            }
        }
        return cardData;
    }

    /// <summary>
    /// Returns the remaining count of the first matching unit card, or 0 when no card matches.
    /// </summary>
    public int GetUnitCountByCode(long lCode)
    {
        int nCount = 0;
        for (int i = 0; i < m_listUnit.Count; i++)
        {
            if (m_listUnit[i].m_lCode == lCode)
            {
                nCount = m_listUnit[i].m_nCount;
                break;
            }
        }
        return nCount;
    }
    /// <summary>
    /// Checks only the first matching card's count. Unlike UnitCardData.CheckUseCard, it ignores
    /// cooldown and whether a hero is present.
    /// </summary>
    public bool CheckUnitCard(long lCode)
    {
        bool bUsePossible = false;
        for (int i = 0; i < m_listUnit.Count; i++)
        {
            if (m_listUnit[i].m_lCode == lCode)
            {
                if (m_listUnit[i].m_nCount > 0)
                {
                    bUsePossible = true;
                }
                break;
            }
        }
        return bUsePossible;
    }
    /// <summary>
    /// Decrements the first matching card's count with no clamp at 0.
    /// </summary>
    public bool UseUnitCard(long lCode)
    {
        bool bUsePossible = false;
        for (int i = 0; i < m_listUnit.Count; i++)
        {
            if (m_listUnit[i].m_lCode == lCode)
            {
                m_listUnit[i].m_nCount--;                
                break;
            }
        }
        return bUsePossible;
    }

    /// <summary>
    /// Restores one copy but never above the card's initial count.
    /// </summary>
    public void UndoUseUnitCard(long lCode)
    {
        for (int i = 0; i < m_listUnit.Count; i++)
        {
            if (m_listUnit[i].m_lCode == lCode)
            {
                if (m_listUnit[i].m_nCount < m_listUnit[i].m_nInitCount)
                {
                    m_listUnit[i].m_nCount++;
                }
                break;
            }

        }
    }
    /// <summary>
    /// Reset type 0 resets both lists, 1 only heroes and 2 only units. Any other value resets
    /// nothing, but the GAME_DECK_SYSTEM_INIT notification is still posted.
    /// </summary>
    public void ResetInGameDeckData(int nResetType)
    {
        if (nResetType == 0 || nResetType == 1)
        {
            for (int i = 0; i < m_listHero.Count; i++)
            {
                m_listHero[i].ResetUnitCount();
            }
        }
        if (nResetType == 0 || nResetType == 2)
        {
            for (int i = 0; i < m_listUnit.Count; i++)
            {
                m_listUnit[i].ResetUnitCount();
            }
        }
        GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_DECK_SYSTEM_INIT, this, null);
    }
    /// <summary>
    /// Counts the distinct races among unit cards with a linear search of the races seen so far.
    /// For example, races A, B, A give 2. Hero cards are not counted.
    /// </summary>
    public int GetUnitRaceCount()
    {
        int nCount = 0;
        List<ENTITY_RACE> listRace = new List<ENTITY_RACE>();

        for (int i = 0; i < m_listUnit.Count; i++)
        {
            bool bNew = true;
            ENTITY_RACE eRace = m_listUnit[i].m_Parameter.eRace;
            foreach (ENTITY_RACE ieRace in listRace)
            {
                if(ieRace == eRace)
                {
                    bNew = false;
                    break;
                }
            }
            if(bNew)
            {
                listRace.Add(eRace);
            }
        }
        nCount = listRace.Count;
        listRace.Clear();

        return nCount;
    }
    /// <summary>
    /// Sums the remaining counts of unit cards only, so hero cards add nothing.
    /// </summary>
    public int GetAllDeckCount()
    {
        int nCount = 0;
        for (int i = 0; i < m_listUnit.Count; i++)
        {
            nCount += m_listUnit[i].m_nCount;
        }
        return nCount;
    }
    

    /// <summary>
    /// Handles only UNIT_CREATE, and that case takes no action.
    /// </summary>
    public void WorldEventListener(WORLD_EVENT_TYPE eEventType, System.Object param1, System.Object param2)
    {
        switch (eEventType)
        {
            case WORLD_EVENT_TYPE.UNIT_CREATE:
                break;
        }
    }

    #endregion
}

public class GameCommandManager
{
    /// <summary>
    /// Pending commands that have not run yet. After a sort they are ordered by descending ID.
    /// </summary>
    List<GameCommand> m_listCommand;
    /// <summary>
    /// Commands already run, kept so they can be re-serialized by turn range or saved to the replay
    /// file.
    /// </summary>
    List<GameCommand> m_listCommandExcuted;

    public GameCommandManager()
    {
        m_listCommand = new List<GameCommand>();
        m_listCommandExcuted = new List<GameCommand>();
    }
    int m_nID;
    int m_nMaxID = 1000000;
    /// <summary>
    /// Restarts ID generation and clears both lists, so IDs and queued commands from an earlier
    /// match do not carry over.
    /// </summary>
    public void Start(int nMaxPlayer)
    {
        m_nID = 0;
        m_nMaxID = 1000000;
        m_listCommand.Clear();
        m_listCommandExcuted.Clear();
    }
    /// <summary>
    /// Builds an ID as player type times m_nMaxID plus a running counter, so IDs from different
    /// players fall in separate ranges. For example, player type 2 with counter 7 gives 2000007.
    /// Once the counter reaches the multiplier, the multiplier grows tenfold to keep the ranges
    /// apart.
    /// </summary>
    public int GenerateCommandID(SSGPlayerType ePlayerType)
    {
        long lID = (int)ePlayerType;
        if (m_nID >= m_nMaxID)
        {
            m_nMaxID = m_nMaxID * 10;
        }
        lID = lID * m_nMaxID;
        lID = lID + m_nID++;
        return (int)lID;
    }

    bool m_bNeedSort = false;

    /// <summary>
    /// Sorts in descending ID order. The processing loops walk from the end of the list, so the
    /// lowest ID runs first.
    /// </summary>
    int SortCommandByID(GameCommand obj1, GameCommand obj2)
    {
        int id1 = obj1.m_nID;
        int id2 = obj2.m_nID;
        if (id1 == id2) return 0;
        return id1 < id2 ? 1 : -1;
    }
	/// <summary>
	/// Runs every pending command due on this lockstep turn, records the frame turn it ran on, and
	/// moves it to the executed list. Walking backward keeps the indexes still to visit valid when
	/// an item is removed.
	/// </summary>
	public void ProcessCommand(int nLockStepTurn, int nFrameTurn)
	{
        if(m_bNeedSort)
        {
            m_listCommand.Sort(SortCommandByID);
            m_bNeedSort = false;
        }
	    for(int i=m_listCommand.Count-1;i>=0;i--)
		{
            if (m_listCommand[i].GetLSTurn() == nLockStepTurn)
            {
                m_listCommand[i].execute();
                m_listCommand[i].m_nExcutedFrameTurn = nFrameTurn;
                m_listCommandExcuted.Add(m_listCommand[i]);
                m_listCommand.Remove(m_listCommand[i]);
            }
		}
	}

    /// <summary>
    /// Like the lockstep overload, but it matches commands on their stored executed frame turn
    /// instead of their lockstep turn.
    /// </summary>
    public void ProcessCommand(int nFrameTurn)
    {
        if (m_bNeedSort)
        {
            m_listCommand.Sort(SortCommandByID);
            m_bNeedSort = false;
        }
        for (int i = m_listCommand.Count - 1; i >= 0; i--)
        {
            if (m_listCommand[i].m_nExcutedFrameTurn == nFrameTurn)
            {
                m_listCommand[i].execute();
                m_listCommandExcuted.Add(m_listCommand[i]);
                m_listCommand.Remove(m_listCommand[i]);
            }
        }
    }

    /// <summary>
    /// A MOVE or ATTACK replaces any pending MOVE or ATTACK for the same command object on the same
    /// lockstep turn, so only the latest order for that object survives. Every added command sets
    /// the sort flag.
    /// </summary>
    public void AddCommand(GameCommand objCommand)
    {
        int nTurn = objCommand.GetLSTurn();
        COMMAND_TYPE eType = objCommand.m_eCommandType;

        if(eType == COMMAND_TYPE.MOVE || eType == COMMAND_TYPE.ATTACK)
        {
            List<GameCommand> listGameCommand = GetCommandsByLockstepTurn(nTurn);
            if (listGameCommand != null)
            {
                for (int i = 0; i < listGameCommand.Count; i++)
                {
                    if (listGameCommand[i].m_eCommandType == COMMAND_TYPE.MOVE || listGameCommand[i].m_eCommandType == COMMAND_TYPE.ATTACK)
                    {
                        if (objCommand.GetCommandObjectID() == listGameCommand[i].GetCommandObjectID())
                        {
                            m_listCommand.Remove(listGameCommand[i]);
                        }
                    }
                }
            }
        }

        m_listCommand.Add(objCommand);
        m_bNeedSort = true;
    }

    /// <summary>
    /// Searches only pending commands, and returns null instead of an empty list when none match.
    /// </summary>
    List<GameCommand> GetCommandsByLockstepTurn(int nLockStepTurn)
    {
        List<GameCommand> listCommand = null;
        
        for (int i = 0; i < m_listCommand.Count; i++)
        {
            if(m_listCommand[i].GetLSTurn() == nLockStepTurn)
            {
                if (listCommand == null)
                {
                    listCommand = new List<GameCommand>();
                }
                listCommand.Add(m_listCommand[i]);
            }
        }
        return listCommand;
    }

    /// <summary>
    /// Drops pending commands whose lockstep turn is in [start, end). For the local user's create
    /// commands it first undoes side effects: a hero create posts a cancel notification, and a unit
    /// created from a summon position releases that position.
    /// </summary>
    public void RemoveRange(int nStartIndex, int nEndIndex)
    {
        for (int i = m_listCommand.Count-1; i >=0; i--)
        {
            if (m_listCommand[i].GetLSTurn() >= nStartIndex && m_listCommand[i].GetLSTurn() < nEndIndex)
            {
                if(m_listCommand[i].GetCommandPlayerType()==GameWorld.Get().eUserPlayerType)
                {
                    CreateUnitCommand createCommand = m_listCommand[i] as CreateUnitCommand;
                    if (createCommand != null)
                    {
                        if(createCommand.GetEntityType()==ENTITY_TYPE.HERO)
                        {
                            GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.HERO_CREATE_COMMAND_CANCEL, createCommand.GetCommandPlayerType(), createCommand.m_lUnitCode);
                        }
                        else if(createCommand.GetEntityType()==ENTITY_TYPE.UNIT)
                        {
                            if(createCommand.m_eCommandType== COMMAND_TYPE.CREATE_UNIT_ORIGIN_SUMMONPOSITION)
                            {
                                SummonPositionManager summonPosMgr = GameWorld.Get().GetGameManager().GetSummonPositonManager(createCommand.GetCommandPlayerType());
                                SummonPositionManager.SummonPosition summonPos = summonPosMgr.GetSummonPosition(createCommand.m_nObjSummonerID);
                                summonPos.Release();
                            }
                        }
                    }
                }
                m_listCommand.Remove(m_listCommand[i]);
            }
        }
    }
    /// <summary>
    /// Collects executed commands first and then pending ones for turns in [start, end). It returns
    /// null when nothing matches.
    /// </summary>
    List<GameCommand> GetCommandRangeByLockstepTurn(int nStartIndex, int nEndIndex)
    {
        List<GameCommand> listCommand = null;
        for (int i = 0; i < m_listCommandExcuted.Count; i++)
        {
            if (m_listCommandExcuted[i].GetLSTurn() >= nStartIndex && m_listCommandExcuted[i].GetLSTurn() < nEndIndex)
            {
                if (listCommand == null)
                {
                    listCommand = new List<GameCommand>();
                }
                listCommand.Add(m_listCommandExcuted[i]);
            }
        }
        for (int i = 0; i < m_listCommand.Count; i++)
        {
            if (m_listCommand[i].GetLSTurn() >= nStartIndex && m_listCommand[i].GetLSTurn() < nEndIndex)
            {
                if (listCommand == null)
                {
                    listCommand = new List<GameCommand>();
                }
                listCommand.Add(m_listCommand[i]);
            }
        }

        return listCommand;
    }
   
    /// <summary>
    /// Writes a 4-byte count, then each of the user's commands in the range, and returns the bytes
    /// written. Counting first lets the count come before the records. For example, two matching
    /// commands of 12 bytes each give 4 + 24 = 28.
    /// </summary>
    public int WriteFileUserCommandRange(System.IO.BinaryWriter bw,SSGPlayerType eUserType, int nStartTurn, int nEndTurn)
    {
        int nLength = 0;
        List<GameCommand> listGameCommand = GetCommandRangeByLockstepTurn(nStartTurn, nEndTurn);
        nLength += 4;
        if (listGameCommand == null)
        {
            bw.Write(0);
        }
        else
        {
            int nCount = 0;
            for (int b = 0; b < listGameCommand.Count; b++)
            {
                if (listGameCommand[b].GetCommandPlayerType() != eUserType)
                    continue;
                nCount++;
            }
            bw.Write(nCount);
            for (int i = 0; i < listGameCommand.Count; i++)
            {
                if (listGameCommand[i].GetCommandPlayerType() != eUserType)
                    continue;
                listGameCommand[i].WriteBinary(bw);
                nLength += listGameCommand[i].GetWriteLength();
            }
        }
        return nLength;
    }

    public int WriteFileUserCommand(System.IO.BinaryWriter bw, SSGPlayerType eUserType, int nLockStepTurn)
    {
        return WriteFileUserCommandRange(bw, eUserType, nLockStepTurn, nLockStepTurn+1);
    }
    /// <summary>
    /// Counts only pending commands, so commands already executed on that turn are not included.
    /// </summary>
    public int GetCountCommand(SSGPlayerType eUserType, int nLockStepTurn)
    {
        List<GameCommand> listGameCommand = GetCommandsByLockstepTurn(nLockStepTurn);
        int nCount = 0;
        if (listGameCommand == null)
        {            
            return nCount;
        }
        else
        {
            
            for (int i = 0; i < listGameCommand.Count; i++)
            {
                if (listGameCommand[i].GetCommandPlayerType() != eUserType)
                    continue;
                nCount++;                
            }            
        }
        return nCount;
    }
    /// <summary>
    /// Reads a count followed by records, each starting with an Int32 command type that picks the
    /// object whose ReadBinary reads the rest. Read commands join the pending list and mark it for
    /// sorting before the next processing pass.
    /// </summary>
    public void ReadCommand(System.IO.BinaryReader br)
    {
        int nListCounter = br.ReadInt32();
        for (int i = 0; i < nListCounter; i++)
        {
            COMMAND_TYPE eType = (COMMAND_TYPE)(br.ReadInt32());
            GameCommand objGameCommand = GetGameCommandObjectByType(eType);
            if(objGameCommand!=null)
            {
                objGameCommand.ReadBinary(br);
                m_listCommand.Add(objGameCommand);
                m_bNeedSort = true;
            }
        }
    }
    /// <summary>
    /// All three create types share CreateUnitCommand and keep their type. Any other type yields
    /// null, and the reading loops skip it.
    /// </summary>
    GameCommand GetGameCommandObjectByType(COMMAND_TYPE eType)
    {
        GameCommand gameCommandObject = null;
        switch(eType)
        {
            case COMMAND_TYPE.CREATE_UNIT:
            case COMMAND_TYPE.CREATE_SUMMONED_CREATURE:
            case COMMAND_TYPE.CREATE_UNIT_ORIGIN_SUMMONPOSITION:
                gameCommandObject = new CreateUnitCommand(eType);
                break;
            case COMMAND_TYPE.MOVE:
                gameCommandObject = new MoveCommand();
                break;
            case COMMAND_TYPE.USE_HERO_SKILL:
                gameCommandObject = new UseHeroSkillCommand();
                break;
            case COMMAND_TYPE.ATTACK:
                gameCommandObject = new AttackCommand();
                break;
        }
        return gameCommandObject;
    }

    /// <summary>
    /// Only executed commands are saved. LoadCommands reads them back into the pending list.
    /// </summary>
    public void SaveCommands()
    {
        FileManager.Get().WriteFile("commands.rep", WriteFileCommand);
    }
    public void LoadCommands()
    {
        FileManager.Get().OpenFile("commands.rep", ReadFileCommand);
    }

    public void WriteFileCommand(System.IO.BinaryWriter bw)
    {
        bw.Write(m_listCommandExcuted.Count);
        for (int i = 0; i < m_listCommandExcuted.Count; i++)
        {
            m_listCommandExcuted[i].WriteBinary(bw);
        }
    }

    /// <summary>
    /// Replaces the pending list with the file's commands and sorts it right away, instead of
    /// setting the sort flag.
    /// </summary>
    public void ReadFileCommand(System.IO.BinaryReader br)
    {
        m_listCommand.Clear();
        int nListCount = br.ReadInt32();
        for (int i = 0; i < nListCount; i++)
        {
            COMMAND_TYPE eType = (COMMAND_TYPE)(br.ReadInt32());
            GameCommand objGameCommand = GetGameCommandObjectByType(eType);
            if (objGameCommand != null)
            {
                objGameCommand.ReadBinary(br);
                m_listCommand.Add(objGameCommand);
            }
        }
        m_listCommand.Sort(SortCommandByID);
    }
}

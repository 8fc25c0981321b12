/*
 * Holds one player's queue of up to three unit summons and produces the head entry once its summon
 * position checks out and mana and the card allow it. Unit-create UI events for the local player
 * add entries, and Update retries the head on each call unless the world is skipping frames. Hero
 * cards are never queued, and mana is spent only when a unit is created.
 */
using System.Collections.Generic;

public class ProductionQueueSystem
{
    /// <summary>
    /// Add ignores requests once the queue holds this many entries.
    /// </summary>
    public const int nQueueMaxNum = 3;

    private InGamePlayerManager     m_InGamePlayerManager;
    private bool bUseQueue = true;

    public ProductionQueueSystem(InGamePlayerManager inGamePlayerManager)
    {
        listProductionQueue = new List<Item>();
        m_InGamePlayerManager = inGamePlayerManager;

        // Subscribes in the constructor, so every instance receives unit-create UI events from
        // creation.
        GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.UI_INPUT_UNIT_CREATE, WorldEventListener);
    }

    public SSGPlayerType ePlayerType
    {
        get { return m_InGamePlayerManager.ePlayerType; }
    }

    public List<Item> listProductionQueue { get; private set; }

    public class Item
    {
        public int DrawWait = 3;

        public Item(UnitCardData data, SummonPositionManager.SummonPosition position)
        {
            cardData = data;
            SummonPosition = position;
        }

        public UnitCardData cardData { get; private set; }
        public SummonPositionManager.SummonPosition SummonPosition { get; private set; }
    }

    public void Update(int nDeltaMilliSec)
    {
        if (GameWorld.Get().bFrameSkipProcess == false)
            ProductUnit();
    }

    /// <summary>
    /// Only the head entry is tried; while it cannot be placed or paid for, the entries behind it
    /// wait.
    /// </summary>
    public void ProductUnit()
    {
        if (listProductionQueue.Count <= 0)
            return;

        if (listProductionQueue[0].SummonPosition.Check() == false)
            return;

        Item itemObj = listProductionQueue[0];
        int nUnitCost = itemObj.cardData.nCost;
        if (m_InGamePlayerManager.CheckMana(nUnitCost) == false ||
             itemObj.cardData.CheckUseCard() == false)
            return;

        // Mana and the card are consumed only after the create commands are issued, and the entry
        // leaves the queue at the same time.
        if (itemObj.cardData.m_bHeroCard == false)
        {
            GameWorld.Get().CreatePVPUnitCommands(itemObj.cardData, itemObj.SummonPosition, ePlayerType);
            m_InGamePlayerManager.UseMana(nUnitCost);
            itemObj.cardData.UseCard();
            listProductionQueue.RemoveAt(0);
        }

        return;
    }

    /// <summary>
    /// An index at or past the end is ignored; otherwise the card's use is undone before the entry
    /// is dropped.
    /// </summary>
    public void Delete(int nIndex)
    {
        if (listProductionQueue.Count <= nIndex)
            return;

        listProductionQueue[nIndex].cardData.UndoUseUnitCard();
        listProductionQueue.RemoveAt(nIndex);
    }

    public void Add(UnitCardData cardData, SummonPositionManager.SummonPosition SummonPosition)
    {
        if (nQueueMaxNum <= listProductionQueue.Count)
            return;

        // The card is only checked here; it is used when ProductUnit produces the entry.
        if (cardData.m_bHeroCard == false && cardData.CheckUseCard() == false)
            return;

        if (cardData.m_bHeroCard == true)
            return;

        GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UNIT_QUEUE_ADDED,
                                                      cardData, null);

        listProductionQueue.Add(new Item(cardData, SummonPosition));
    }

    public void WorldEventListener(WORLD_EVENT_TYPE eEventType, object param1, object param2)
    {

        switch (eEventType)
        {
            case WORLD_EVENT_TYPE.UI_INPUT_UNIT_CREATE:

            // Reacts only to events for the local user's player type outside frame skip; param2
            // carries the card.
            if ((ePlayerType == GameWorld.Get().eUserPlayerType) && (GameWorld.Get().bFrameSkipProcess == false))
            {
                UnitCardData cardData = (UnitCardData)param2;
                if (bUseQueue == true)
                {
                    Add(cardData, GameWorld.Get().GetGameManager().GetSummonPositon(ePlayerType));
                }
                else
                {
                    // Without the queue, the unit is created at once, or the request is dropped
                    // when the position check or mana fails.
                    if (GameWorld.Get().GetGameManager().GetSummonPositon(ePlayerType).Check() == false)
                        return;

                    if (m_InGamePlayerManager.CheckMana(cardData.nCost) == false)
                        return;

                    GameWorld.Get().CreatePVPUnitCommands(cardData, GameWorld.Get().GetGameManager().GetSummonPositon(ePlayerType), ePlayerType);
                    m_InGamePlayerManager.UseMana(cardData.nCost);
                    cardData.UseCard();
                }
            }


            break;
        }
    }

}

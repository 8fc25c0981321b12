/// <summary>
/// One side's mana. With a regen time above zero one mana is gained each nRegenTime ms (changed by
/// the side's MANA_REGEN_TIME deck buffs) until nManaMax. CR_TYPE starts from the given mana.
/// ORIGINAL_TYPE is a cost budget: it starts full and a raised maximum adds the difference.
/// </summary>
public class GameManaSystem
{
    public enum MANA_SYSTEM_TYPE
    {
        CR_TYPE,
        ORIGINAL_TYPE,
    }

    public SSGPlayerType ePlayerType { get; private set; }
    InGamePlayerManager m_PlayerManager;
    MANA_SYSTEM_TYPE m_eManaSystemType;
    int m_nManaCur;
    int m_nManaMax;
    int m_nRegenProcessTime;

    public int nRegenTime;

    public GameManaSystem(SSGPlayerType ePlayerType, InGamePlayerManager playerManager)
    {
        this.ePlayerType = ePlayerType;
        m_PlayerManager = playerManager;
    }

    public int nManaCur
    {
        get { return m_nManaCur; }
    }

    public int nManaMax
    {
        get { return m_nManaMax; }
        set
        {
            int nPreMax = m_nManaMax;
            m_nManaMax = value;
            if (m_eManaSystemType == MANA_SYSTEM_TYPE.ORIGINAL_TYPE && m_nManaMax > nPreMax)
                m_nManaCur += m_nManaMax - nPreMax;
            if (m_nManaCur > m_nManaMax)
                m_nManaCur = m_nManaMax;
            GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_DATA_CHANGE, this);
        }
    }

    /// <summary>
    /// Whole mana plus the share of the next one already regenerated, over the maximum (0 to 1).
    /// </summary>
    public float fGaugeRatio
    {
        get
        {
            if (m_nManaMax <= 0)
                return 0f;
            float fMana = m_nManaCur;
            int nRegen = GetCurrentRegenTime();
            if (nRegen > 0 && m_nManaCur < m_nManaMax)
                fMana += (float)m_nRegenProcessTime / nRegen;
            return fMana >= m_nManaMax ? 1f : fMana / m_nManaMax;
        }
    }

    public void InitManaSystem(int nMax, MANA_SYSTEM_TYPE eType, int nInitMana, int nRegenTime)
    {
        m_eManaSystemType = eType;
        this.nRegenTime = nRegenTime;
        m_nRegenProcessTime = 0;
        m_nManaMax = nMax;
        m_nManaCur = eType == MANA_SYSTEM_TYPE.ORIGINAL_TYPE ? nMax : nInitMana;
        if (m_nManaCur > m_nManaMax)
            m_nManaCur = m_nManaMax;
        GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_DATA_CHANGE, this);
    }

    /// <summary>
    /// Regen time after the deck buffs: the percent part is taken from the base time, then the flat
    /// part is added. 0 means no regeneration.
    /// </summary>
    int GetCurrentRegenTime()
    {
        if (nRegenTime <= 0)
            return 0;

        GameManager.DECK_BUFF_DATA buffData = m_PlayerManager.GetDeckBuffData(GameManager.DECK_BUFF_TYPE.MANA_REGEN_TIME)
            + m_PlayerManager.GetDeckBuffData(GameManager.DECK_BUFF_TYPE.MANA_REGEN_TIME_DURATION);
        int nRegen = nRegenTime + GameWorldUtil.GetMultipleRatio(nRegenTime, buffData.nMod) + buffData.nAmount;
        return nRegen < 1 ? 1 : nRegen;
    }

    public void Update(int nDeltaMilliSec)
    {
        int nRegen = GetCurrentRegenTime();
        if (nRegen <= 0)
            return;

        if (m_nManaCur >= m_nManaMax)
        {
            m_nRegenProcessTime = 0;
            return;
        }

        m_nRegenProcessTime += nDeltaMilliSec;
        if (m_nRegenProcessTime < nRegen)
            return;

        int nGain = m_nRegenProcessTime / nRegen;
        m_nRegenProcessTime -= nGain * nRegen;
        AddMana(nGain);
    }

    public void AddMana(int nAmount)
    {
        if (nAmount <= 0 || m_nManaCur >= m_nManaMax)
            return;

        m_nManaCur += nAmount;
        if (m_nManaCur >= m_nManaMax)
        {
            m_nManaCur = m_nManaMax;
            m_nRegenProcessTime = 0;
        }

        GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_ADDED, this, nAmount);
        if (m_nManaCur == m_nManaMax)
            GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_MAX_MANA, this);
    }

    public bool CheckMana(int nCost)
    {
        return m_nManaCur >= nCost;
    }

    /// <summary>
    /// A cost pushed below zero by buffs is reported as a mana hack and spends nothing.
    /// </summary>
    public bool UseMana(int nCost)
    {
        if (nCost < 0)
        {
            GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_PVP_SENSING_HACK, GameWorld.HACK_TYPE.MANA);
            return false;
        }

        if (!CheckMana(nCost))
            return false;

        m_nManaCur -= nCost;
        GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_USED, this, nCost);
        return true;
    }

    /// <summary>
    /// PVE deploy budget: sets the current mana as it is.
    /// </summary>
    public void PveCurrentSetting(int nMana)
    {
        m_nManaCur = nMana;
        GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_DATA_CHANGE, this);
    }

    /// <summary>
    /// PVE refund of a fallen unit's cost share, never above the maximum.
    /// </summary>
    public void PveCurrentManaFix(int nMana)
    {
        m_nManaCur += nMana;
        if (m_nManaCur > m_nManaMax)
            m_nManaCur = m_nManaMax;
    }

    public string GetStateString()
    {
        return string.Format("{0} {1} mana {2}/{3} regen {4}ms ({5}ms)", ePlayerType, m_eManaSystemType, m_nManaCur, m_nManaMax, GetCurrentRegenTime(), m_nRegenProcessTime);
    }
}

/// <summary>
/// Holds a deck for exploring along with chp and retry. RefreshHero replaces each non-zero hero
/// code with the code of the hero that RecvHeroData returns for its base code.
/// </summary>
public class TempExploreInfo
{
    public RecvDeckInfo m_rDeck;
    public int chp;
    public bool retry;

    public void RefreshHero()
    {
        for (int i = 0; i < m_rDeck.m_ListHeroTableID.Count; i++)
        {
            if (m_rDeck.m_ListHeroTableID[i] == 0)
                continue;
            var heroInfo = DataManager.Instance.m_RecvHeroData.GetRecvHeroInfo_PrtCode(CommonDefine.Hero.GetBaseCode(m_rDeck.m_ListHeroTableID[i]));
            m_rDeck.m_ListHeroTableID[i] = heroInfo.m_nCode;
        }
    }
}

/*
 * Lays out a deck's hero slot items in a grid and refreshes them from several data sources, along
 * with the deck name and page indicators. SetData_DeckHero must run first. It creates the slot
 * array, sized by the configured hero slot count, from either an assigned prefab or one loaded by
 * path, then re-enables the grid and runs the callback. Every Refresh method indexes that array by
 * hero position. The deck-index overload also moves the page marker and, through DeckPageBG, shows
 * backgrounds for unused pages and dims the previous or next page button.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISlot_DeckHero : MonoBehaviour
{
    // comp
    public UIGrid m_UIGrid;
    public GameObject[] m_Object_Page_BG;
    public UISprite m_Sprite_Page_Prev_Button;
    public UISprite m_Sprite_Page_Next_Button;
    public GameObject m_SlotItem_DeckHero;
    public UILabel m_Label_DeckName;
    public Transform m_Transform_Page_Select;

    /// <summary>
    /// A uniform scale applied to every slot item when it is created.
    /// </summary>
    public float m_SlotItem_Scale = 1f;

    // RuntimeData
    UISlotItem_DeckHero[] m_SlotItem_Hero;

    public void SetData_DeckHero(UnityEngine.Events.UnityAction callback)
    {


        if (m_SlotItem_DeckHero == null)
        {
            // ScrollView 안에서 Prefab을 동적으로 생성을 할때는 스크롤 안에서 동적으로 생성하고 리스트에 등록을 한다.
            string prefabPath = "UISlotItem_DeckHero";
            AssetBundleManager.LoadUI(prefabPath, delegate (GameObject m_SlotItem_DeckHero) {
                // The prefab parameter shadows the field, so the field stays null. The null check
                // on m_SlotItem_Hero keeps the slots from being built twice.
                if (m_SlotItem_DeckHero != null && m_SlotItem_Hero == null)
                {

                    m_SlotItem_Hero = new UISlotItem_DeckHero[CommonDefine.CommonInfo.GetDeckHeroSlotCount()];

                    for (int i = 0; i < m_SlotItem_Hero.Length; i++)
                    {
                        GameObject item = Instantiate(m_SlotItem_DeckHero, transform) as GameObject;
                        item.transform.localScale = new Vector3(m_SlotItem_Scale, m_SlotItem_Scale, m_SlotItem_Scale);
                        item.name = string.Format("SlotItem_DeckHero_{0}", i);
                        m_SlotItem_Hero[i] = item.GetComponent<UISlotItem_DeckHero>();
                    }
                }

                // Turning the grid off and on lets it reposition the newly added children. This
                // and the callback run even when the load returned null.
                m_UIGrid.enabled = false;
                m_UIGrid.enabled = true;
                callback();
            });
        }
        else
        {
            if (m_SlotItem_Hero == null)
            {
                m_SlotItem_Hero = new UISlotItem_DeckHero[CommonDefine.CommonInfo.GetDeckHeroSlotCount()];

                for (int i = 0; i < m_SlotItem_Hero.Length; i++)
                {
                    GameObject item = Instantiate(m_SlotItem_DeckHero, this.transform) as GameObject;
                    item.transform.localScale = new Vector3(m_SlotItem_Scale, m_SlotItem_Scale, m_SlotItem_Scale);
                    item.name = string.Format("SlotItem_DeckHero_{0}", i);
                    m_SlotItem_Hero[i] = item.GetComponent<UISlotItem_DeckHero>();
                }
            }
          

            m_UIGrid.enabled = false;
            m_UIGrid.enabled = true;
            callback();
        }
    }

    /// <summary>
    /// Shows one slot per hero with its collider disabled, then hides the slots from heroes.Count
    /// up to index 2. For two heroes, slots 0 and 1 show and slot 2 is hidden.
    /// </summary>
    public void Refresh_DeckHero(List<int> heroes)
    {
        for (int i = 0; i < heroes.Count; i++)
        {
            m_SlotItem_Hero[i].SetData(heroes[i], true);
            m_SlotItem_Hero[i].GetComponentInChildren<BoxCollider>().enabled = false;
            m_SlotItem_Hero[i].gameObject.SetActive(true);
        }

        for (int i = heroes.Count; i < 3; i++)
        {
            m_SlotItem_Hero[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Slots beyond the deck's hero count keep whatever they showed before. A null deck changes
    /// nothing, including the name.
    /// </summary>
    public void Refresh_DeckHero(RecvDeckInfo deck)
    {
        RecvDeckInfo info = deck;
        if (info != null)
        {
            for (int i = 0; i < info.m_ListHeroTableID.Count; i++)
            {
                if (m_SlotItem_Hero[i] != null)
                {
                    long heroTableID = info.m_ListHeroTableID[i];
                    m_SlotItem_Hero[i].SetData(heroTableID, true);
                }
            }

            if(m_Label_DeckName != null)
            {
                m_Label_DeckName.text = info.m_DeckName;
            }
        }
    }


    public void Refresh_DeckHero(int deckIndex, bool isButton = true)
    {
        RecvDeckInfo info = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(deckIndex);
        if (info != null)
        {
            for (int i = 0; i < info.m_ListHeroTableID.Count; i++)
            {
                if (m_SlotItem_Hero[i] != null)
                {
                    long heroTableID = info.m_ListHeroTableID[i];
                    m_SlotItem_Hero[i].SetData(heroTableID, isButton);
                }
            }

            if (m_Transform_Page_Select != null)
            {
                // The marker moves 24 units per deck, starting from -48. Index 0 sits at -48,
                // index 2 at 0, and index 4 at 48.
                m_Transform_Page_Select.localPosition = new Vector3((deckIndex * 24f) - 48f, 0f, 0f);
            }

            if (m_Label_DeckName != null)
            {
                m_Label_DeckName.text = info.m_DeckName;
            }

            DeckPageBG(deckIndex);
        }
    }

    public void Refresh_DeckHero(List<long> heroList)
    {
        for (int i = 0; i < heroList.Count; i++)
        {
            if (m_SlotItem_Hero[i] != null)
            {
                long heroTableID = heroList[i];
                // Each hero is shown in its ranking form with no equipment list.
                m_SlotItem_Hero[i].SetData_Ranking(heroTableID, null);
            }
        }
    }

    /// <summary>
    /// eqList[i] goes with heroList[i], so eqList must be at least as long as heroList.
    /// </summary>
    public void Refresh_RankingDeckHero(List<long> heroList, List<List<long>> eqList)
    {
        for (int i = 0; i < heroList.Count; i++)
        {
            if (m_SlotItem_Hero[i] != null)
            {
                long heroTableID = heroList[i];
                m_SlotItem_Hero[i].SetData_Ranking(heroTableID, eqList[i]);
            }
        }
    }

    void DeckPageBG(int deckIndex)
    {
        // Backgrounds for positions the player has decks for are hidden and the rest are shown.
        // With 3 decks and 5 backgrounds, backgrounds 3 and 4 appear.
        int pagerCount = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfoCount();

        for (int i = 0; i < m_Object_Page_BG.Length; i++)
        {
            if (i < pagerCount)
            {
                m_Object_Page_BG[i].SetActive(false);
            }
            else
            {
                m_Object_Page_BG[i].SetActive(true);
            }
        }

        if (m_Sprite_Page_Prev_Button != null)
        {
            // Both buttons start opaque, and then at most one of them is dimmed to alpha 120.
            m_Sprite_Page_Prev_Button.color = new Color32(255, 255, 255, 255);
        }

        if (m_Sprite_Page_Next_Button != null)
        {
            m_Sprite_Page_Next_Button.color = new Color32(255, 255, 255, 255);
        }

        // The last deck dims Next; otherwise the first deck dims Prev. With a single deck, index 0
        // matches the first test, so only Next is dimmed.
        if (deckIndex + 1 >= pagerCount)
        {
            if (m_Sprite_Page_Next_Button != null)
            {
                m_Sprite_Page_Next_Button.color = new Color32(255, 255, 255, 120);
            }
        }
        else if (deckIndex <= 0)
        {
            if (m_Sprite_Page_Prev_Button != null)
            {
                m_Sprite_Page_Prev_Button.color = new Color32(255, 255, 255, 120);
            }
        }
    }
}

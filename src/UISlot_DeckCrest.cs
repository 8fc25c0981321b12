/*
 * Fills a row of labels with the deck-buff skill descriptions of a deck's heroes and creates one
 * crest slot item under this object. SetData_DeckCrest instantiates the crest item, loading its
 * prefab by path when none is assigned, and then runs the caller's callback. The three
 * Refresh_DeckCrest overloads follow the same pattern. Each first resets every label to grey
 * placeholder text, then gives label i the description of hero i's skill in white. They read
 * heroes from owned hero data, from a deck fetched by index, or from the static hero table.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISlot_DeckCrest : MonoBehaviour
{
    /// <summary>
    /// Prefab that is used directly when assigned. When it is null, the prefab is loaded by path on
    /// every call.
    /// </summary>
    public GameObject m_SlotItem_DeckCrest;
    UISlotItem_DeckCrest m_SlotItem_Crest;

    // comp
    public UILabel m_Label_Title;
    /// <summary>
    /// In every refresh, label i belongs to hero i, so there must be at least as many labels as
    /// heroes.
    /// </summary>
    public UILabel[] m_Label_Info;

    public void SetData_DeckCrest(UnityEngine.Events.UnityAction callback)
    {
        m_Label_Title.text = string.Empty;
        for (int i = 0; i < m_Label_Info.Length; i++)
        {
            m_Label_Info[i].text = LocalizationManager.Instance.GetTextValue(20106, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
        }

        // The loaded prefab arrives in a parameter that shadows this field, so the field stays
        // null. A non-null m_SlotItem_Crest is what prevents a second instance.
        if (m_SlotItem_DeckCrest == null)
        {
            // ScrollView 안에서 Prefab을 동적으로 생성을 할때는 스크롤 안에서 동적으로 생성하고 리스트에 등록을 한다.
            string prefabPath = "UISlotItem_DeckCrest";
            AssetBundleManager.LoadUI(prefabPath, delegate (GameObject m_SlotItem_DeckCrest) {
                if (m_SlotItem_DeckCrest != null && m_SlotItem_Crest == null)
                {
                    GameObject item = Instantiate(m_SlotItem_DeckCrest, transform) as GameObject;
                    item.transform.localScale = Vector3.one;
                    item.transform.localPosition = new Vector3(-3f, 10f, 0f);
                    m_SlotItem_Crest = item.GetComponent<UISlotItem_DeckCrest>();
                }
                // On this path the callback runs even if the load returned null or the item
                // already existed.
                callback();
            });
        }
        else
        {
            // With an assigned prefab, the callback runs only when the item is created here; a
            // repeat call does nothing.
            if (m_SlotItem_Crest == null)
            {
                GameObject item = Instantiate(m_SlotItem_DeckCrest, this.transform) as GameObject;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = new Vector3(-3f, 10f, 0f);
                m_SlotItem_Crest = item.GetComponent<UISlotItem_DeckCrest>();

                callback();
            }
        }
    }

    public void Refresh_DeckCrest(RecvDeckInfo deck)
    {
        // Labels are reset to the placeholder text in grey (168,168,168), so heroes without data
        // or skills stay dimmed.
        for (int i = 0; i < m_Label_Info.Length; i++)
        {
            m_Label_Info[i].text = LocalizationManager.Instance.GetTextValue(20106, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
            m_Label_Info[i].color = new Color32(168, 168, 168, 255);
        }

        RecvDeckInfo data = deck;
        if (data != null)
        {
            for (int i = 0; i < data.m_ListHeroTableID.Count; i++)
            {
                RecvHeroInfo info = DataManager.Instance.m_RecvHeroData.GetRecvHeroInfo(data.m_ListHeroTableID[i]);
                if (info != null)
                {
                    var skills = info.GetDeckBuffSkill();
                    // Each skill overwrites the same label, so a hero with two buff skills shows
                    // the second one. A hero with no buff skills keeps the grey placeholder.
                    for (int s = 0; s < skills.Count; s++)
                    {
                        LanguageString skillinfo = LocalizationManager.Instance.GetTextAllValue(skills[s], LanguageDefine.Type.Skill);
                        m_Label_Info[i].text = skillinfo.desc;
                        m_Label_Info[i].color = new Color32(255, 255, 255, 255);
                    }
                    
                }
                else
                {
                    // A hero id with no owned-hero record gets the placeholder text again and
                    // stays grey.
                    m_Label_Info[i].text = LocalizationManager.Instance.GetTextValue(20106, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                }
            }
        }
    }

    public void Refresh_DeckCrest(int deckIndex)
    {
        for (int i = 0; i < m_Label_Info.Length; i++)
        {
            m_Label_Info[i].text = LocalizationManager.Instance.GetTextValue(20106, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
            m_Label_Info[i].color = new Color32(168, 168, 168, 255);
        }

        // A deck index with no deck leaves every label as the grey placeholder.
        RecvDeckInfo deckinfo = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(deckIndex);
        if (deckinfo != null)
        {
            for (int i = 0; i < deckinfo.m_ListHeroTableID.Count; i++)
            {
                RecvHeroInfo info = DataManager.Instance.m_RecvHeroData.GetRecvHeroInfo(deckinfo.m_ListHeroTableID[i]);
                if (info != null)
                {
                    var skills = info.GetDeckBuffSkill();
                    for (int s = 0; s < skills.Count; s++)
                    {
                        LanguageString info2 = LocalizationManager.Instance.GetTextAllValue(skills[s], LanguageDefine.Type.Skill);
                        m_Label_Info[i].text = info2.desc;
                        m_Label_Info[i].color = new Color32(255, 255, 255, 255);
                    }
                }
                else
                {
                    m_Label_Info[i].text = LocalizationManager.Instance.GetTextValue(20106, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                }

            }
        }
    }

    /// <summary>
    /// Uses static table data instead of owned hero info; heroes missing from the table keep the
    /// placeholder.
    /// </summary>
    public void Refresh_DeckCrest(List<long> heroList)
    {
        for (int i = 0; i < m_Label_Info.Length; i++)
        {
            m_Label_Info[i].text = LocalizationManager.Instance.GetTextValue(20106, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
            m_Label_Info[i].color = new Color32(168, 168, 168, 255);
        }

        // heroList must be non-null. As in the other overloads, the last deck skill written is the
        // one each label shows.
        for (int i = 0; i < heroList.Count; i++)
        {
            heroInfo info = null;
            if (TableManager.Get().m_HeroInfoTable.GetData(heroList[i], out info))
            {
                var skills = info.deckSkill;
                for (int s = 0; s < skills.Count; s++)
                {
                    LanguageString info2 = LocalizationManager.Instance.GetTextAllValue(skills[s], LanguageDefine.Type.Skill);
                    m_Label_Info[i].text = info2.desc;
                    m_Label_Info[i].color = new Color32(255, 255, 255, 255);
                }
            }
        }
    }

    public void SetInfo(RecvCrestInfo info)
    {
        m_Label_Title.text = string.Empty;
    }
}

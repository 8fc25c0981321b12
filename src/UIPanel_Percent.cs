/*
 * Shows an info panel that switches between three views: a list of localized percentInfo text
 * built into a reusable grid, help rows filled from the help tool table into fixed slots, and a
 * skill tooltip filled from a hero. Enabling the panel hides every help row, empties the grid,
 * resets the scroll positions, calls Invalidate and then replays the background scale tween. After
 * that, a caller picks a view with ViewPercent, ViewPercent2, ViewHelp or ViewSkill. Each of these
 * switches on the group, scroll view and drag objects that view uses and switches off the others.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPanel_Percent : UI_Panel
{
    public UIPanel m_ScrollView_Help;
    public UIPanel m_ScrollView_Percent;
    public UIPanel m_ScrollView_Skill;
    public UIReuseGrid m_Grid;
    public GameObject m_Group_Info;
    public GameObject m_Group_Skill;
    public GameObject m_Drag_Percent;
    public GameObject m_Drag_Help;
    public UITooltip_DetailInfo m_DetailInfo;
    public UILabel m_Label_Menu;
    /// <summary>
    /// Parallel slot arrays indexed together by ViewHelp. Element i of m_Object_Help,
    /// m_Object_Title, m_Label_Title, m_Label_SubTitle and m_Label_Desc all belong to the same help
    /// row.
    /// </summary>
    public GameObject[] m_Object_Help; 
    public GameObject[] m_Object_Title;
    public UILabel[] m_Label_Title;
    public UILabel[] m_Label_SubTitle;
    public UILabel[] m_Label_Desc;
    public TweenScale m_TweenScale_BG;
    private bool m_isInvalidateState = false;
    protected override void OnAwake()
    {
        UI.AddPanel(this);
        EnableFade(0.2f, 0);
    }

    void OnEnable()
    {
        // Reset runs before Invalidate, so the views start from an empty grid, hidden help rows
        // and zeroed scroll positions.
        ResetSetting();
        m_isInvalidateState = false;
        Invalidate();
        StartAnimation();
    }

    public void StartAnimation()
    {
        m_TweenScale_BG.enabled = true;
        // Rewinding before Play(true) makes the tween run forward from its start on every enable,
        // not just the first.
        m_TweenScale_BG.ResetToBeginning();
        m_TweenScale_BG.Play(true);
    }

    protected override void OnInvalidate()
    {
        m_isInvalidateState = true;
        RefreshSetting();
    }

    private void ResetSetting()
    {
        for(int i = 0; i < m_Object_Help.Length; i++)
        {
            m_Object_Help[i].SetActive(false);
        }
        // The grid is emptied here on enable. The View methods only append to it.
        m_Grid.ClearItem(true);
        ResetPos();
    }

    private void RefreshSetting()
    {
        
    }

    //위치 리셋
    public void ResetPos()
    {
        // A null panel ends the reset at that point, so any scroll views after it in this method
        // are left where they are.
        if (m_ScrollView_Help == null) return;
        SpringPanel sp = m_ScrollView_Help.GetComponent<SpringPanel>();
        // Zeroing the spring strength stops a running spring from moving the panel away from the
        // reset position.
        if (sp != null)
            sp.strength = 0f;
        m_ScrollView_Help.transform.localPosition = new Vector3(0f, 0f, 0f);
        // Position and clip offset are both zeroed so the content and its clipping window line up
        // again at the origin.
        m_ScrollView_Help.clipOffset = new Vector2(0f, 0f);

        if (m_ScrollView_Percent == null) return;
        SpringPanel sp2 = m_ScrollView_Percent.GetComponent<SpringPanel>();
        if (sp2 != null)
            sp2.strength = 0f;
        m_ScrollView_Percent.transform.localPosition = new Vector3(0f, 0f, 0f);
        m_ScrollView_Percent.clipOffset = new Vector2(0f, 0f);

        if (m_ScrollView_Skill == null) return;
        SpringPanel sp3 = m_ScrollView_Skill.GetComponent<SpringPanel>();
        if (sp3 != null)
            sp3.strength = 0f;
        m_ScrollView_Skill.transform.localPosition = new Vector3(0f, 0f, 0f);
        m_ScrollView_Skill.clipOffset = new Vector2(0f, 0f);
    }

    public void ViewPercent()
    {
        m_Group_Info.SetActive(true);
        m_Group_Skill.SetActive(false);
        m_ScrollView_Help.gameObject.SetActive(false);
        m_ScrollView_Percent.gameObject.SetActive(true);
        m_Drag_Help.SetActive(false);
        m_Drag_Percent.SetActive(true);

        m_Label_Menu.text = LocalizationManager.Instance.GetTextValue(899, LanguageDefine.Type.Common, LanguageDefine.StringType.name);

        Dictionary<long, LanguageString> percentInfoList = LocalizationManager.Instance.GetTextList(LanguageDefine.Type.percentInfo);
        int idx = 0;
        foreach (KeyValuePair<long, LanguageString> pair in percentInfoList)
        {
            // Only entries keyed below 9996000 go into this list. ViewPercent2 takes the ones
            // above it. Row indices count only the added entries, so the first match gets index 0
            // whatever its key.
            if (pair.Key < 9996000)
            {
                UIListItem_PolicyCellData data = new UIListItem_PolicyCellData(idx, pair.Value.name);
                m_Grid.AddItem(data, false);
                idx++;
            }
        }
        m_Grid.UpdateAllCellData();
    }

    public void ViewPercent2()
    {
        m_Group_Info.SetActive(true);
        m_Group_Skill.SetActive(false);
        m_ScrollView_Help.gameObject.SetActive(false);
        m_ScrollView_Percent.gameObject.SetActive(true);
        m_Drag_Help.SetActive(false);
        m_Drag_Percent.SetActive(true);

        m_Label_Menu.text = LocalizationManager.Instance.GetTextValue(899, LanguageDefine.Type.Common, LanguageDefine.StringType.name);

        Dictionary<long, LanguageString> percentInfoList = LocalizationManager.Instance.GetTextList(LanguageDefine.Type.percentInfo);
        int idx = 0;
        foreach (KeyValuePair<long, LanguageString> pair in percentInfoList)
        {
            if (pair.Key > 9996000)
            {
                UIListItem_PolicyCellData data = new UIListItem_PolicyCellData(idx, pair.Value.name);
                m_Grid.AddItem(data, false);
                idx++;
            }
        }
        m_Grid.UpdateAllCellData();
    }

    public void ViewHelp(long id)
    {
        m_Group_Info.SetActive(true);
        m_Group_Skill.SetActive(false);
        m_ScrollView_Help.gameObject.SetActive(true);
        m_ScrollView_Percent.gameObject.SetActive(false);
        m_Drag_Help.SetActive(true);
        m_Drag_Percent.SetActive(false);

        m_Label_Menu.text = LocalizationManager.Instance.GetTextValue(848, LanguageDefine.Type.Common, LanguageDefine.StringType.name);

        int idx = 0;
        long subIndex = 0;
        // idx counts matching entries and picks the slot for each one. The slot arrays must hold
        // at least as many slots as there are entries with this category.
        foreach (KeyValuePair<long, helpToolInfo> pair in TableManager.Get().m_HelpToolInfoTable.dataMap)
        {
            if (pair.Value.category.Equals(id))
            {
                m_Object_Help[idx].SetActive(true);
                // A title shows only when the subcategory differs from the previous matching
                // entry. subIndex starts at 0. For example, subcategories 1, 1, 2 show titles in
                // slots 0 and 2 and hide the one in slot 1.
                if(subIndex != pair.Value.subCategory)
                {
                    m_Object_Title[idx].SetActive(true);
                    // With a title visible, the subtitle is anchored lower (-80 to -110) to sit
                    // under it. Without a title it moves up to -20 to -50.
                    m_Label_SubTitle[idx].bottomAnchor.Set(0f,-110f);
                    m_Label_SubTitle[idx].topAnchor.Set(0f, -80f);
                    subIndex = pair.Value.subCategory;
                }
                else
                {
                    m_Object_Title[idx].SetActive(false);
                    m_Label_SubTitle[idx].bottomAnchor.Set(0f, -50f);
                    m_Label_SubTitle[idx].topAnchor.Set(0f, -20f);
                }
                // The title text is set even in slots where the title object was hidden.
                m_Label_Title[idx].text = LocalizationManager.Instance.GetTextValue(pair.Value.subCategory, LanguageDefine.Type.Help, LanguageDefine.StringType.name);
                m_Label_SubTitle[idx].text = LocalizationManager.Instance.GetTextValue(pair.Value.title, LanguageDefine.Type.Help, LanguageDefine.StringType.name);
                m_Label_Desc[idx].text = LocalizationManager.Instance.GetTextValue(pair.Value.code, LanguageDefine.Type.Help, LanguageDefine.StringType.name);
                idx++;
            }
        }
    }

    public void ViewSkill(RecvHeroInfo hero)
    {
        m_Group_Info.SetActive(false);
        m_Group_Skill.SetActive(true);

        // The skill group is shown even when no tooltip is assigned. It is only filled when
        // m_DetailInfo exists.
        if(m_DetailInfo != null)
        {
            m_DetailInfo.SetData_ToolTip(hero);
        }
    }
}

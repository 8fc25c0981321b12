/*
 * Builds a help browser from the help table: one title tab per category, and below it the entries
 * of the selected category. On enable, the scroll views reset and Invalidate runs; once the panel
 * is visible, RefreshSetting calls SetData(), which groups the table rows by category and
 * instantiates a button, text and line object for each category. It then selects index 0 through
 * OnButton_GroupN. Each selection destroys the previous description objects and lays out new ones,
 * chained by anchors. OnButtonClose destroys everything created at run time and restores the state
 * of the main and PVP matching panels.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPanel_Help : UI_Panel
{
    public UIPanel m_ScrollView_Title;
    public UIPanel m_ScrollView_Desc;

    /// <summary>
    /// Each of these arrays holds one slot per category and is rebuilt by SetData(); m_Group_Desc
    /// is rebuilt on every selection.
    /// </summary>
    GameObject[] m_Group_Button;
    GameObject[] m_Group_Text;
    GameObject[] m_Group_Line;
    GameObject[] m_Group_Desc;

    public GameObject   m_Button;
    public GameObject   m_Text;
    public GameObject   m_Line;

    public UIGrid       m_Grid_Button;
    public UIGrid       m_Grid_Text;
    public UIGrid       m_Grid_Line;

    public GameObject   m_Desc_Parent;
    public GameObject   m_Desc;
    public GameObject   m_DescF;

    int m_Select_Index = 0;

    bool m_isInvalidateState = false;

    /// <summary>
    /// category and count are parallel lists: count[i] is the number of rows used to size the
    /// description array for category[i].
    /// </summary>
    Dictionary<long, helpInfo> m_Table;
    private List<long> category;
    private List<int> count;

    protected override void OnAwake()
    {
        UI.AddPanel(this);
        EnableFade(0.2f);
    }

    protected override void OnInvalidate()
    {
        m_isInvalidateState = true;

        // Invalidate 함수를 호출했지만 객체가 비활성화 상태면
        // OnEnable에서 초기화 처리를 해준다.
        // 활성화 상태면 바로 초기화 처리
        if (IsVisible())
            RefreshSetting();
    }

    private void OnEnable()
    {
        // The scroll positions are reset before Invalidate rebuilds the content. The
        // Check_SupplyIng(false) call below is paired with Check_SupplyIng(true) in OnButtonClose.
        ResetSetting();

        m_isInvalidateState = false;
        Invalidate();

        UI.GetPanel<UIPanel_MainUI>((UIPanel_MainUI panel) =>
        {
            if (panel != null) panel.Check_SupplyIng(false);
        });
    }

    private void SetData()
    {
        category = new List<long>();
        m_Table = TableManager.Get().m_HelpInfoTable.dataMap;
        count = new List<int>();
        // The first row of a category appends that category with a count of 1. Any later row
        // increments the last element of count.
        foreach (var iter in m_Table)
        {
            if (!category.Contains(iter.Value.category))
            {
                category.Add(iter.Value.category);
                count.Add(1);
                continue;
            }
            count[count.Count - 1]++;
        }

        category.Sort();

        m_Group_Button = new GameObject[category.Count];
        m_Group_Text = new GameObject[category.Count];
        m_Group_Line = new GameObject[category.Count];

        for (int i = 0; i < category.Count; i++)
        {
            // Each category gets three prefab copies under their respective grids. The button and
            // text copies both show the localized category name.
            m_Group_Button[i] = Instantiate(m_Button, m_Grid_Button.gameObject.transform);
            m_Group_Text[i] = Instantiate(m_Text, m_Grid_Text.gameObject.transform);
            m_Group_Line[i] = Instantiate(m_Line, m_Grid_Line.gameObject.transform);

            m_Group_Button[i].GetComponentInChildren<UILabel>(true).text = LocalizationManager.Instance.GetTextValue(category[i], LanguageDefine.Type.Help);
            m_Group_Text[i].GetComponentInChildren<UILabel>(true).text = LocalizationManager.Instance.GetTextValue(category[i], LanguageDefine.Type.Help);

            m_Group_Text[i].SetActive(true);
            UIEventTrigger trigger = m_Group_Text[i].gameObject.GetComponent<UIEventTrigger>();
            // The delegate binds by method name, so renaming OnButton_GroupN breaks the click.
            // parameters[0] = i makes a click on text item i select category i. EventDelegate.Set
            // replaces any delegates already on onClick.
            EventDelegate dele_Text = new EventDelegate(this, "OnButton_GroupN");
            dele_Text.parameters[0].value = i;
            EventDelegate.Set(trigger.onClick, dele_Text);
        }

        m_Grid_Button.enabled = true;
        m_Grid_Line.enabled = true;
        m_Grid_Text.enabled = true;

        // Opens on the first category. This goes through the click handler, so the touch sound
        // also plays on open.
        OnButton_GroupN(0);
    }
    private void SetData(int index)
    {
        // The previous selection's entries are destroyed before new ones are created, so switching
        // tabs does not stack content.
        if (m_Group_Desc != null)
        {
            for (int i = 0; i < m_Group_Desc.Length; i++)
            {
                Destroy(m_Group_Desc[i]);
            }
        }

        // The array length comes from count[index]; visibleCount indexes it and advances once per
        // matching row.
        m_Group_Desc = new GameObject[count[index]];

        int visibleCount = 0;
        long check = 0;
        Transform preTransform = null;

        foreach (var iter in m_Table)
        {
            if (iter.Value.category == category[index])
            {
                if (visibleCount == 0)//첫 시작일땐 타이틀까지
                {
                    // The first entry uses m_DescF, which carries all three labels: subcategory
                    // heading, title and body code.
                    m_Group_Desc[visibleCount] = Instantiate(m_DescF, m_Desc_Parent.transform);
                    UILabel[] labels = m_Group_Desc[visibleCount].GetComponentsInChildren<UILabel>(true);
                    labels[0].text = LocalizationManager.Instance.GetTextValue(iter.Value.subCategory, LanguageDefine.Type.Help);
                    labels[1].text = LocalizationManager.Instance.GetTextValue(iter.Value.title, LanguageDefine.Type.Help);
                    labels[2].text = LocalizationManager.Instance.GetTextValue(iter.Value.code, LanguageDefine.Type.Help);
                    // preTransform tracks the body label of the last entry, and the next entry
                    // anchors to it, so entries stack in table order.
                    preTransform = labels[2].gameObject.transform;
                    check = iter.Value.subCategory;
                }
                else
                {
                    m_Group_Desc[visibleCount] = Instantiate(m_Desc, m_Desc_Parent.transform);
                    UILabel[] labels = m_Group_Desc[visibleCount].GetComponentsInChildren<UILabel>(true);
                    // A new subcategory shows its heading and anchors 80 to 110 below the previous
                    // body; the same subcategory hides the heading and uses 20 to 50. The extra 60
                    // units leave room for the heading.
                    if (check != iter.Value.subCategory)
                    {
                        labels[1].text = LocalizationManager.Instance.GetTextValue(iter.Value.subCategory, LanguageDefine.Type.Help);
                        m_Group_Desc[visibleCount].GetComponent<UILabel>().SetAnchor(preTransform);
                        m_Group_Desc[visibleCount].GetComponent<UILabel>().bottomAnchor.Set(0, -110);
                        m_Group_Desc[visibleCount].GetComponent<UILabel>().topAnchor.Set(0, -80);
                        check = iter.Value.subCategory;
                    }
                    else
                    {
                        labels[1].gameObject.SetActive(false);
                        m_Group_Desc[visibleCount].GetComponent<UILabel>().SetAnchor(preTransform);
                        m_Group_Desc[visibleCount].GetComponent<UILabel>().bottomAnchor.Set(0, -50);
                        m_Group_Desc[visibleCount].GetComponent<UILabel>().topAnchor.Set(0, -20);
                    }
                    m_Group_Desc[visibleCount].GetComponent<UILabel>().text = LocalizationManager.Instance.GetTextValue(iter.Value.title, LanguageDefine.Type.Help);
                    labels[2].text = LocalizationManager.Instance.GetTextValue(iter.Value.code, LanguageDefine.Type.Help);
                    preTransform = labels[2].gameObject.transform;
                }
                m_Group_Desc[visibleCount].SetActive(true);
                visibleCount++;
            }
        }
    }


    private void ResetSetting()
    {
        ResetTitlePos();
        ResetDescPos();
    }

    private void RefreshSetting()
    {
        m_Select_Index = 0;
        SetData();

        UI.GetPanel<UIPanel_PVPBattleMatching>((UIPanel_PVPBattleMatching panel) =>
        {
            if (panel != null && panel.IsVisible())
            {
                // Places the visible PVP matching panel one depth above this help panel.
                panel.SetPanelChange_Main(GetComponent<UIPanel>().depth + 1);
                panel.SetMove_In(false);
            }
        });
    }

    // Pos Reset.
    public void ResetTitlePos()
    {
        if (m_ScrollView_Title == null) return;
        SpringPanel spScrollView = m_ScrollView_Title.GetComponent<SpringPanel>();
        if (spScrollView != null) spScrollView.strength = 0.0f;

        m_ScrollView_Title.transform.localPosition = new Vector3(0.0f, 0.0f);
        m_ScrollView_Title.clipOffset = new Vector2(0.0f, 0.0f);
    }
    public void ResetDescPos()
    {
        if (m_ScrollView_Desc == null) return;
        SpringPanel spScrollView = m_ScrollView_Desc.GetComponent<SpringPanel>();
        if (spScrollView != null) spScrollView.strength = 0.0f;

        m_ScrollView_Desc.transform.localPosition = new Vector3(0.0f, 0.0f);
        m_ScrollView_Desc.clipOffset = new Vector2(0.0f, 0.0f);
    }

    public void OnButton_GroupN(int index)
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

        m_Select_Index = index;

        ResetDescPos();

        // Exactly one button object stays active, the one whose index equals the selection, and it
        // marks the selected tab.
        for (int i = 0; i < m_Group_Button.Length; i++)
        {
            if (m_Select_Index.Equals(i)) m_Group_Button[i].SetActive(true);
            else m_Group_Button[i].SetActive(false);
        }
        SetData(index);
    }

    public override void OnButtonClose()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Cancel);

        // SetData() instantiates fresh objects on each refresh, so everything is destroyed on
        // close to keep the next open from duplicating tabs.
        for (int i = 0; i < m_Group_Button.Length; i++)
        {
            Destroy(m_Group_Button[i]);
        }
        for (int i = 0; i < m_Group_Text.Length; i++)
        {
            Destroy(m_Group_Text[i]);
        }
        for (int i = 0; i < m_Group_Line.Length; i++)
        {
            Destroy(m_Group_Line[i]);
        }
        for (int i = 0; i < m_Group_Desc.Length; i++)
        {
            Destroy(m_Group_Desc[i]);
        }

        UI.GetPanel<UIPanel_PVPBattleMatching>((UIPanel_PVPBattleMatching panel) =>
        {
            // On close, the PVP matching panel is set back to a fixed depth of 2 instead of the
            // help panel's depth plus one.
            if (panel != null) panel.SetPanelChange_Main(2);
        });

        UI.GetPanel<UIPanel_MainUI>((UIPanel_MainUI panel) =>
        {
            if (panel != null) panel.Check_SupplyIng(true);
        });

        base.OnButtonClose();
    }
}

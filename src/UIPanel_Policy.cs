/*
 * Shows the policy/terms screen. The left side is a grid of Term text entries keyed
 * 9950000–9951191, and the right side is one label that joins entries keyed 9952000–9952022, with
 * a button placed under it. Enabling the panel calls Invalidate, and the view is rebuilt only if
 * the panel is visible at that moment. The Select button opens a confirmation popup showing a date
 * from the system data's epoch time. The popup's OK marks the policy as accepted, hides the panel
 * and starts login.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class UIPanel_Policy : UI_Panel
{
    public UIReuseGrid m_Grid;
    public UIPanel m_ScrollView_Left;
    public UIPanel m_ScrollView_Right;
    public UILabel m_Label_Left;
    public UILabel m_Label_Right;
    public Transform m_Transform_RightButton;
    public GameObject m_Popup;
    public UILabel m_Label_Popup;

    private bool m_isInvalidateState = false;

    protected override void OnAwake()
    {
        UI.AddPanel(this);
        EnableFade(0f, 0f);
        // The popup starts hidden and is only shown by OnButton_Select.
        m_Popup.SetActive(false);
    }

    void OnEnable()
    {
        m_isInvalidateState = false;
        Invalidate();
    }

    protected override void OnInvalidate()
    {
        m_isInvalidateState = true;
        // When the panel is not visible, the rebuild is skipped and the previous contents stay.
        if (IsVisible())
            RefreshSetting();
    }

    //Refresh 함수들
    private void RefreshSetting()
    {
        ResetDescPos();
        SetLeft();
        SetRight();
    }

    //위치 리셋
    public void ResetDescPos()
    {
        if (m_ScrollView_Left == null) return;
        SpringPanel sp = m_ScrollView_Left.GetComponent<SpringPanel>();
        if (sp != null)
            sp.strength = 0f;
        m_ScrollView_Left.transform.localPosition = new Vector3(0f, 0f, 0f);
        m_ScrollView_Left.clipOffset = new Vector2(0f, 0f);

        if (m_ScrollView_Right == null) return;
        SpringPanel sp2 = m_ScrollView_Right.GetComponent<SpringPanel>();
        if (sp2 != null)
            sp2.strength = 0f;
        m_ScrollView_Right.transform.localPosition = new Vector3(0f, 0f, 0f);
        m_ScrollView_Right.clipOffset = new Vector2(0f, 0f);
    }

    private void SetLeft()
    {
        // 넣어줄 데이터 확인
        Dictionary<long, LanguageString> termList = LocalizationManager.Instance.GetTextList(LanguageDefine.Type.Term);
        // The grid is cleared on each refresh and idx restarts at 0, so rows are not duplicated
        // across enables.
        m_Grid.ClearItem(false);
        int idx = 0;
        foreach(KeyValuePair<long, LanguageString> pair in termList)
        {
           // Both bounds are inclusive.
           if(pair.Key >= 9950000 && pair.Key <= 9951191)
            {
                UIListItem_PolicyCellData data = new UIListItem_PolicyCellData(idx, pair.Value.name);
                m_Grid.AddItem(data, false);
                idx++;
            }
        }
        m_Grid.UpdateAllCellData();
    }

    private void SetRight()
    {
        Dictionary<long, LanguageString> termList = LocalizationManager.Instance.GetTextList(LanguageDefine.Type.Term);
        string str = string.Empty;
        foreach (KeyValuePair<long, LanguageString> pair in termList)
        {
            if (pair.Key >= 9952000 && pair.Key <= 9952022)
            {
                // Each entry adds its own trailing newline. With no matching keys the label
                // becomes empty.
                str += string.Format("{0}\n",(pair.Value.name));
            }
        }
        m_Label_Right.text = str;
        // The button goes one label height below the label's origin. For example, a height of 300
        // puts it at y = -300. This depends on the height after the new text is assigned.
        m_Transform_RightButton.localPosition = new Vector3(0f, m_Label_Right.height * -1f, 0f);
    }

    public void OnButton_DetailView()
    {
        UI.SetVisiblePanel<UIPanel_Withdraw>(true, (UIPanel_Withdraw panel) =>
        {
            if (panel != null)
                panel.SetPolicy();
        });
        
    }

    public void OnButton_Select()
    {
        // Year, month and day are passed in that order as format arguments 0, 1 and 2 to the
        // localized template.
        string datetime = string.Format(LocalizationManager.Instance.GetTextValue(9910301, LanguageDefine.Type.Common, LanguageDefine.StringType.name), 
            DataManager.Instance.m_RecvSystemData.GetEpochtime().Year, DataManager.Instance.m_RecvSystemData.GetEpochtime().Month, DataManager.Instance.m_RecvSystemData.GetEpochtime().Day);
        m_Label_Popup.text = datetime;
        m_Popup.SetActive(true);
    }

    public void OnButton_PopupOK()
    {
        // The acceptance flag is set before the panel hides and before login starts.
        OptionManager.Policy = true;
        SetVisible(false);
        LoadingManager.Get().SetLogin();
    }
}

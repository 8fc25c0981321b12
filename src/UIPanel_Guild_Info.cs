/*
 * Shows one guild's details and its member list in a scrollable grid. SetData is the entry point:
 * it fills the name, join-mode, member-count and introduction labels, picks the emblem sprite from
 * the emblem number, then hands the member list to SetList, which sorts it and rebuilds the grid
 * cells. OnInvalidate blanks the text labels, and OnEnable snaps the scroll view back to its
 * origin, so opening the panel starts at the top of the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPanel_Guild_Info : UI_Panel
{
    public UIReuseGrid  m_Grid_Member;
    public UIPanel      m_ScrollView;

    public UISprite     m_Sprite_Icon;

    public UILabel      m_Label_GuildName;
    public UILabel      m_Label_AutoJoin;
    public UILabel      m_Label_MemeberCount;
    public UILabel      m_Label_Info;

    bool m_isInvalidateState = false;

    protected override void OnAwake()
    {
        UI.AddPanel(this);
        EnableFade(0.2f);
    }

    protected override void OnInvalidate()
    {
        m_isInvalidateState = true;
        ResetSetting();
    }

    private void OnEnable()
    {
        m_isInvalidateState = false;
        RefreshSetting();
    }

    /// <summary>
    /// Clears only the four text labels; the emblem sprite and the member grid keep their previous
    /// contents until SetData runs again.
    /// </summary>
    private void ResetSetting()
    {
        m_Label_GuildName.text = string.Empty;
        m_Label_AutoJoin.text = string.Empty;
        m_Label_MemeberCount.text = string.Empty;
        m_Label_Info.text = string.Empty;
    }

    private void RefreshSetting()
    {
        ResetPos();
    }

    // Pos Reset.
    public void ResetPos()
    {
        // Strength 0 keeps SpringPanel from pulling the view toward an old target after the reset.
        // NGUI scrolling shifts the transform and the clip offset in opposite directions, so both
        // are zeroed together; zeroing only one would leave the view misaligned.
        if (m_ScrollView == null) return;
        SpringPanel spScrollView = m_ScrollView.GetComponent<SpringPanel>();
        if (spScrollView != null) spScrollView.strength = 0.0f;

        m_ScrollView.transform.localPosition = new Vector3(0.0f, 0.0f);
        m_ScrollView.clipOffset = new Vector2(0.0f, 0.0f);
    }

    public void SetData(GuildInfo info, List<GuildMember> gmlist)
    {
        m_Label_GuildName.text = info.na;

        // A join type of 0 selects localized text 2610, and any other value selects 2611.
        if (info.jt == 0) m_Label_AutoJoin.text = LocalizationManager.Instance.GetTextValue(2610);
        else m_Label_AutoJoin.text = LocalizationManager.Instance.GetTextValue(2611);

        // For example, mc = 12 and mx = 30 display as "12 / 30".
        m_Label_MemeberCount.text = string.Format("{0} / {1}", info.mc, info.mx);
        m_Label_Info.text = info.it;

        // The "00" format pads to two digits: em 3 gives "Guild_mark_03" and em 12 gives
        // "Guild_mark_12", while 100 gives "Guild_mark_100".
        string strSpriteName = string.Format("Guild_mark_{0}", info.em.ToString("00"));
        m_Sprite_Icon.spriteName = strSpriteName;

        SetList(gmlist);
    }

    private void TestList_Member()
    {
        // Fills the received member list only when it is empty. It builds one entry with id 0 and
        // level value 9, then 20 entries with ids 1 to 20 and value 1, all sharing the same list
        // instances.
        if (DataManager.Instance.m_RecvGuildData.m_ListGuildMember.Count > 0) return;

        List<RecvGuildUserInfo> listUserInfo = new List<RecvGuildUserInfo>();

        List<long> listEffect = new List<long>();
        listEffect.Add(1001204);
        listEffect.Add(1002304);
        listEffect.Add(1008304);

        List<long> listB = new List<long>();
        listB.Add(511001);
        listB.Add(100000);
        listB.Add(0);
        listB.Add(521003);
        listB.Add(100000);
        listB.Add(0);
        listB.Add(531005);
        listB.Add(100000);
        listB.Add(0);
        listB.Add(531007);
        listB.Add(100000);
        listB.Add(0);

        List<long> listA = new List<long>();
        listA.Add(513003);
        listA.Add(100000);
        listA.Add(5);
        listA.Add(523002);
        listA.Add(100000);
        listA.Add(4);
        listA.Add(533008);
        listA.Add(100000);
        listA.Add(5);
        listA.Add(534007);
        listA.Add(100000);
        listA.Add(4);

        List<long> listS = new List<long>();
        listS.Add(511004);
        listS.Add(100000);
        listS.Add(0);
        listS.Add(521002);
        listS.Add(100000);
        listS.Add(0);
        listS.Add(531001);
        listS.Add(100000);
        listS.Add(5);
        listS.Add(531008);
        listS.Add(100000);
        listS.Add(0);

        List<long> listRuneSlot = new List<long>();
        listRuneSlot.Add(2001106);
        listRuneSlot.Add(1);
        listRuneSlot.Add(2004106);
        listRuneSlot.Add(1);
        listRuneSlot.Add(2007106);
        listRuneSlot.Add(1);
        listRuneSlot.Add(2003106);
        listRuneSlot.Add(1);
        listRuneSlot.Add(2010106);
        listRuneSlot.Add(1);
        listRuneSlot.Add(2006106);
        listRuneSlot.Add(1);

        RecvGuildUserInfo kUserInfo = new RecvGuildUserInfo(0, "테스트 길드 마스터",
            0, 0, 0, 0, 9,
            listEffect, listB, listA, listS, listRuneSlot,
            100, 200, 300);

        listUserInfo.Add(kUserInfo);

        for (int i = 0; i < 20; i++)
        {
            RecvGuildUserInfo kUserInfo2 = new RecvGuildUserInfo(i + 1, "테스트 길드 유저 " + (i + 1),
            0, 0, 0, 0, 1,
            listEffect, listB, listA, listS, listRuneSlot,
            100, 200, 300);

            listUserInfo.Add(kUserInfo2);
        }

        DataManager.Instance.m_RecvGuildData.SetData_GuildMember(listUserInfo);
    }

    private void SetList(List<GuildMember> gmlist)
    {
        // Sorts the caller's list in place, so the caller sees the new order, and each cell index
        // i follows the sorted position.
        gmlist.Sort(new Sort.Sort_GuildMember());
        // The grid is cleared first so that calling SetData again replaces the rows instead of
        // appending to them.
        m_Grid_Member.ClearItem();

        //리스트에 추가
        for (int i = 0; i < gmlist.Count; ++i)
        {
            RecvGuildUserInfo data = new RecvGuildUserInfo(gmlist[i]);
            UIListItem_GuildUserCellData cellData = new UIListItem_GuildUserCellData(i, data);

            m_Grid_Member.AddItem(cellData);
        }

        // Cell data is refreshed once, after every item has been added.
        m_Grid_Member.UpdateAllCellData();
    }
}

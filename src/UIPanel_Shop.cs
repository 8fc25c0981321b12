/*
 * Builds and drives a shop screen that lists items from several data tables in one reusable grid,
 * switched by tabs. Enabling the panel resets its state and hides the grid, and a visible refresh
 * requests shop info. Recv_Packet_Shop_Info then shows the grid and rebuilds the tab strip through
 * CheckCategory. It routes to one list builder, chosen by a pending OpenTap request or by the
 * m_Open_ flags. Each SetInfo_ builder clears the grid, filters its table by purchase limit,
 * condition, date window and hide flag, and adds cells with a running index. A tab's label, select
 * button, m_EventShopCode entry and tapID entry all share the same slot index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPanel_Shop : UI_Panel
{
    public UIPanel m_ScrollView;
    public UIReuseGrid m_Shop_Grid;
    public UIMainUI_Topbar m_TopBar;
    public GameObject[] m_Group_SelectButton;
    public UILabel[] m_Label_EventShop;
    public UILabel[] m_Label_EventShop_Select;
    public GameObject m_Object_Left_Flag;
    public GameObject m_Object_Right_Flag;
    /// <summary>
    /// True only after Recv_Packet_Shop_Info and until the next ResetSetting or RefreshSetting.
    /// While it is false, the Open*Shop methods only record which list to show and leave the grid
    /// alone.
    /// </summary>
    private bool m_IsOpen = false;
    /// <summary>
    /// At most one of these four flags is true at a time, because every setter assigns all four.
    /// They pick which list RefreshSettring and Recv_Packet_Shop_Info rebuild. All false means an
    /// event tab in RefreshSettring, and the best list in Recv_Packet_Shop_Info.
    /// </summary>
    private bool m_Open_Gold = false;
    private bool m_Open_Diamond = false;
    private bool m_Open_Honor = false;
    private bool m_Open_Best = false;

    /// <summary>
    /// Holds the shop code for each tab slot. CheckCategory writes it in slot order, and
    /// SetList_ShopItem, the Set_ methods and OnButton_PackageShop read it by index. Slots past the
    /// last active tab keep what was written earlier.
    /// </summary>
    private long[] m_EventShopCode = new long[13];

    /// <summary>
    /// The Korea shop button and background are shown only when OnAwake sees OptionManager.Language
    /// equal to 23.
    /// </summary>
    public GameObject m_KoreaShopButton;
    public GameObject m_KoreaShopBg;

    /// <summary>
    /// When true, closing returns to the PVP battle lobby instead of the panel queue. Only
    /// OpenHonorShop sets it, and ResetSetting clears it.
    /// </summary>
    private bool m_Back_PVPLobby;
    public GameObject ShopNone;
    /// <summary>
    /// Holds the ids of the currently active tabs, in the same order as the slots CheckCategory
    /// fills. Recv_Packet_Shop_Info searches it for the pending tab, and it is null until
    /// CheckCategory first runs.
    /// </summary>
    List<int> tapID;
    /// <summary>
    /// openTap and tap hold one request from OpenTap. Recv_Packet_Shop_Info consumes it once and
    /// then clears openTap.
    /// </summary>
    private bool openTap = false;
    private int tap = 0;
    // Use this for initialization
    #region AWAKE
    protected override void OnAwake()
    {
        // Registers the panel with UI, then shows the Korea shop button and background only when
        // Language is 23 and hides them otherwise. If either object is unassigned, neither one is
        // touched. EnableFade is called last with zero values.
        UI.AddPanel(this);
        if (OptionManager.Language == 23)
        {
            if (m_KoreaShopButton != null && m_KoreaShopBg != null)
            {
                m_KoreaShopBg.SetActive(true);
                m_KoreaShopButton.SetActive(true);
            }
        }
        else
        {
            if (m_KoreaShopButton != null && m_KoreaShopBg != null)
            {
                m_KoreaShopBg.SetActive(false);
                m_KoreaShopButton.SetActive(false);
            }
        }
        this.EnableFade(0.0f, 0.0f);
    }
    #endregion
    #region INVALIDATE
    protected override void OnInvalidate()
    {
        
        // While hidden, the panel skips the refresh, so it sends no shop info request. A visible
        // panel goes through RefreshSetting, which clears m_IsOpen and sends the request.
        if (this.IsVisible() == false)
        {
            return;
        }
        this.RefreshSetting();
    }
    #endregion
    #region SETTING
    private void OnEnable()
    {
        // ResetSetting runs first, so the grid is hidden and all list flags are cleared before
        // Invalidate. Open*Shop calls made before enabling are therefore wiped. Calls made after
        // enabling, but before Recv_Packet_Shop_Info, decide which list appears. Example:
        // OpenResourceShop sets m_Open_Gold while m_IsOpen is false, and Recv_Packet_Shop_Info
        // then builds SetList_ShopItem(620000).
        this.ResetSetting();
        this.Invalidate();
    }
    public void ResetPos()
    {
        // Returns the scroll view to the origin. With the SpringPanel strength at zero, a spring
        // in progress does not pull the panel away again. Position and clip offset are both zeroed
        // so content and clipping stay aligned.
        if (m_ScrollView == null)
            return;
        SpringPanel spring = m_ScrollView.GetComponent<SpringPanel>();

        if (spring != null)
            spring.strength = 0;

        m_ScrollView.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        m_ScrollView.clipOffset = new Vector2(0.0f, 0.0f);
    }
    private void ResetSetting()
    {
        // Puts the panel back into its pre-data state: top bar, empty hidden grid, cleared flags,
        // hidden highlights and tab labels, and a reset scroll. Hiding the grid matters because
        // every SetInfo_ builder returns early while the grid is inactive.
        if (m_TopBar != null)
            m_TopBar.SetData(true);

        m_Back_PVPLobby = false;

        m_Shop_Grid.ClearItem(true);
        m_Shop_Grid.gameObject.SetActive(false);
        m_IsOpen = false;
        m_Open_Gold = false;
        m_Open_Diamond = false;
        m_Open_Honor = false;
        m_Open_Best = false;
        // Loops over all highlights and tab labels, so no tab looks selected or present until
        // CheckCategory and a list builder run again.
        for (int index = 0; index < m_Group_SelectButton.Length; ++index)
        {
            m_Group_SelectButton[index].SetActive(false);
        }
        for (int index = 0; index < m_Label_EventShop.Length; ++index)
        {
            m_Label_EventShop[index].gameObject.SetActive(false);
        }
        ResetPos();
    }
    private void RefreshSetting()
    {
        
        // m_IsOpen goes false before the request, so Open*Shop calls made while waiting only store
        // their flag. Recv_Packet_Shop_Info sets it back to true.
        this.m_IsOpen = false;
        WebPacketManager.Instance.Send_Packet_Shop_Info();
        // 시장으로 이동시 매칭 패널로 표시되던 버그 해결.
        UI.GetPanel<UIPanel_PVPBattleMatching>(delegate (UIPanel_PVPBattleMatching panel)
        {
            // If the PVP battle matching panel is visible, it is placed one depth above this
            // panel's UIPanel depth, and SetMove_In(false) is called on it.
            if (panel != null)
            {
                if (panel.IsVisible() == true)
                {
                    panel.SetPanelChange_Main(this.GetComponent<UIPanel>().depth + 1);
                    panel.SetMove_In(false);
                }
            }
        });
    }

    /// <summary>
    /// Chooses the list for a shop code and rebuilds it. 600000 builds SetInfo_Best, 610000
    /// SetInfo_Diamond, 620000 SetInfo_Resource and 630000 SetInfo_Honor, each with its matching
    /// flag set. Any other code clears all four flags and builds SetInfo_EventShop for that code.
    /// Keeping the flags in step lets RefreshSettring rebuild the same list later.
    /// </summary>
    private void SetList_ShopItem(long targetShopCode)
    {
        // 초기화.
        if (targetShopCode == 600000L)
        {
            m_Open_Gold = false;
            m_Open_Diamond = false;
            m_Open_Honor = false;
            m_Open_Best = true;
            this.SetInfo_Best();
        }
        else if (targetShopCode == 610000L)
        {
            m_Open_Gold = false;
            m_Open_Diamond = true;
            m_Open_Honor = false;
            m_Open_Best = false;
            this.SetInfo_Diamond();
        }
        else if (targetShopCode == 620000L)
        {
            m_Open_Gold = true;
            m_Open_Diamond = false;
            m_Open_Honor = false;
            m_Open_Best = false;
            this.SetInfo_Resource();
        }
        else if (targetShopCode == 630000L)
        {
            m_Open_Gold = false;
            m_Open_Diamond = false;
            m_Open_Honor = true;
            m_Open_Best = false;
            this.SetInfo_Honor();
        }
        else
        {
            m_Open_Gold = false;
            m_Open_Diamond = false;
            m_Open_Honor = false;
            m_Open_Best = false;
            this.SetInfo_EventShop(targetShopCode);
        }
        // Highlights every slot whose stored code equals the target and unhighlights the rest.
        // m_Group_SelectButton must not be longer than the 13 entries of m_EventShopCode. Example:
        // slots hold 600000 and 620000 and the target is 620000, so only slot 1 is highlighted.
        for (int index = 0; index < m_Group_SelectButton.Length; ++index)
        {
            if (m_EventShopCode[index] == targetShopCode)
            {
                m_Group_SelectButton[index].SetActive(true);
            }
            else
            {
                m_Group_SelectButton[index].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reports whether an event category has an entry to show, and stops at the first hit. An entry
    /// without a condition counts at once, whatever its limit. PVPRankOver counts when m_nGrade
    /// reaches parameter1 and the entry's own limit is not reached. A buy condition counts while
    /// the event item named by parameter1 has not reached its limit. An empty table, no entry of
    /// that category, or no entry passing gives false.
    /// </summary>
    private bool CheckEventShopCategory(long categoryCode)
    {
        bool result = false;

        foreach (KeyValuePair<long, sShopInfo> obj in TableManager.Get().m_EventShopInfo.dataMap)
        {
            long code = obj.Key;
            sShopInfo data = null;

            if (TableManager.Get().m_EventShopInfo.GetData(code, out data))
            {
                // 해당 카테고리가 아닐 경우 걸러주기.
                if (data.categoryInfo != categoryCode)
                    continue;

                if (data.condition[0] != 0L)
                {
                    shopConditionInfo conditionInfo = null;

                    // A missing condition row, or a type other than the two checked, leaves result
                    // unchanged and moves on to the next entry.
                    if (TableManager.Get().m_ShopConditionInfoTable.GetData(data.condition[0], out conditionInfo))
                    {
                        // 해당 조항이 pvp랭크일 경우, 
                        if (conditionInfo.type.Equals("PVPRankOver"))
                        {   // 현재 랭크가 조건을 충족하고 
                            if (DataManager.Instance.m_RecvUserData.m_nGrade >= conditionInfo.parameter1)
                            {   // 아직 구매하지 않았을 경우
                                if (!DataManager.Instance.m_RecvUserData.CheckLimitShop(data.code, data.limit))
                                {
                                    result = true;
                                    break;
                                }
                            }
                        }
                        else if (conditionInfo.type.Equals("buy"))
                        {
                            sShopInfo holderCheck = null;

                            if (TableManager.Get().m_EventShopInfo.GetData(conditionInfo.parameter1, out holderCheck))
                            {
                                if (!DataManager.Instance.m_RecvUserData.CheckLimitShop(holderCheck.code, holderCheck.limit))
                                {
                                    result = true;
                                    break;
                                }

                            }
                        }
                    }
                }
                else
                {
                    // 구매제한이 0일 경우 해당 아이템은 항상 이벤트상점에 품목이 남아있어야되므로,
                    if (data.limit == 0)
                    {
                        result = true;
                        break;
                    }
                    // 조건 없이 무조건 끄덕임 처리.
                    result = true;
                    break;
                }
            }
        }
        return result;
    }

    public void RefreshTopBar()
    {
        if (m_TopBar != null)
            m_TopBar.SetData(false);
    }
    /// <summary>
    /// Re-applies the current state without a new request: it refreshes the top bar, rebuilds the
    /// tabs, then rebuilds the list the flags name. With all flags false, it rebuilds the event
    /// list of the highlighted tab. SetList_ShopItem re-highlights by code, so the highlight stays
    /// on that tab. With no highlighted tab, no list is rebuilt.
    /// </summary>
    public void RefreshSettring()
    {
        if (m_TopBar != null)
            m_TopBar.SetData(false);

        this.CheckCategory();

        if (m_Open_Best)
        {
            this.SetInfo_Best();
        }
        else if (m_Open_Gold)
        {
            this.SetInfo_Resource();
        }
        else if (m_Open_Diamond)
        {
            this.SetInfo_Diamond();
        }
        else if (m_Open_Honor)
        {
            this.SetInfo_Honor();
        }
        else
        {
            for (int index = 0; index < m_Group_SelectButton.Length; ++index)
            {
                if (m_Group_SelectButton[index].activeSelf)
                {
                    this.SetList_ShopItem(m_EventShopCode[index]);
                }
            }
        }
    }

    // 이벤트 카테고리는 기간 안에 있을 때만 보이도록 설정
    public void CheckCategory()
    {
        // Hides all tab labels, then re-shows one label for each tab row whose inclusive date
        // window contains the current time, packed from slot 0 upward. Each shown slot gets the
        // localized Shop name of its tapID on both its normal and selected labels. It also gets
        // its code in m_EventShopCode and its id in the tapID list, which keeps slot, code and
        // list position aligned.
        for (int index = 0; index < m_Label_EventShop.Length; ++index)
        {
            m_Label_EventShop[index].gameObject.SetActive(false);
        }
        // A new list is created on each call, so tapID reflects only the tabs active at the last
        // rebuild.
        tapID = new List<int>();

        int index2 = 0;
        foreach (KeyValuePair<long, tapArray> obj in TableManager.Get().m_ShopTapArrayTable.dataMap)
        {
            long code = obj.Key;
            tapArray data = null;

            if (TableManager.Get().m_ShopTapArrayTable.GetData(code, out data))
            {
                // This local shadows the tapID field. The field is reached through this.tapID
                // further down.
                long tapID = Convert.ToInt64(data.tapID);

                // Convert.ToDateTime parses the row text with the current culture and throws
                // FormatException on text it cannot read.
                DateTime dateBegin = Convert.ToDateTime(data.durStart);
                DateTime dateEnd = Convert.ToDateTime(data.durEnd);
                // The current time is UtcNow shifted back nine hours. Every date check in this
                // class uses the same shift, so all table windows are compared on that basis.
                DateTime dateNow = DateTime.UtcNow.AddHours(-9d);

                // 기간 끝.
                if (dateNow >= dateBegin && dateNow <= dateEnd)
                {
                    // index2 indexes the label arrays and m_EventShopCode directly. The number of
                    // tabs inside their windows must stay within each array's length, or this line
                    // throws IndexOutOfRangeException.
                    m_Label_EventShop[index2].gameObject.SetActive(true);
                    m_Label_EventShop[index2].text = LocalizationManager.Instance.GetTextValue(tapID
                        , LanguageDefine.Type.Shop, LanguageDefine.StringType.name);

                    m_Label_EventShop_Select[index2].text = LocalizationManager.Instance.GetTextValue(tapID
                        , LanguageDefine.Type.Shop, LanguageDefine.StringType.name);

                    m_EventShopCode[index2] = tapID;
                    ++index2;

                    this.tapID.Add((int)tapID);
                }
            }
        }
    }
    #endregion
    #region Recv, Set
    public void Recv_Packet_Shop_Info()
    {
        // Showing the grid first is what lets the SetInfo_ builders run at all. Until this point,
        // each of them returns immediately.
        m_Shop_Grid.gameObject.SetActive(true);
        m_IsOpen = true;
        this.CheckCategory();
        // 튜토리얼발동후 상점 열을때 해당 탭 표시
        if (openTap)
        {
            openTap = false;
            for (int i = 0; i < tapID.Count; i++)
            {
                // Example: tapID holds [600000, 620000] and tap is 620000. At i = 1,
                // OnButton_PackageShop("1") highlights slot 1 and builds m_EventShopCode[1], the
                // resource list. If tap matches no active tab, no list is built.
                if (tapID[i].Equals(tap))
                {
                    OnButton_PackageShop(i.ToString());
                }
            }
        }
        else if (m_Open_Gold)
        {
            this.SetList_ShopItem(620000L);
        }
        else if (m_Open_Diamond)
        {
            this.SetList_ShopItem(610000L);
        }
        else if (m_Open_Honor)
        {
            this.SetList_ShopItem(630000L);
        }
        else
        {
            this.SetList_ShopItem(600000L);
        }
    }
    #endregion

    private void RandomText()
    {
        // UnityEngine.Random.Range with int bounds excludes the upper bound, so rand is 1 or 2.
        // From here, only the first two branches of ChangeText are reached.
        int rand = UnityEngine.Random.Range(1, (int)3);
        ChangeText(rand);
    }

    public void ChangeText(int type)
    {
        // Maps types 1 to 4 onto Common text ids 735 to 738 in order. Any other value leaves
        // countText empty.
        string countText = string.Empty;

        if (type.Equals((int)1))
        {
            countText = LocalizationManager.Instance.GetTextValue(735,
                LanguageDefine.Type.Common, LanguageDefine.StringType.name);
        }
        else if (type.Equals((int)2))
        {
            countText = LocalizationManager.Instance.GetTextValue(736,
                LanguageDefine.Type.Common, LanguageDefine.StringType.name);
        }
        else if (type.Equals((int)3))
        {
            countText = LocalizationManager.Instance.GetTextValue(737,
                LanguageDefine.Type.Common, LanguageDefine.StringType.name);
        }
        else if (type.Equals((int)4))
        {
            countText = LocalizationManager.Instance.GetTextValue(738,
                LanguageDefine.Type.Common, LanguageDefine.StringType.name);
        }
    }
    
    // 튜토리얼 UI발동후 상점 열을 때 해당탭으로 열릴수 있도록 설정
    public void OpenTap(int tapCode)
    {
        // Only records the request. Nothing changes on screen until Recv_Packet_Shop_Info next
        // runs and consumes it.
        openTap = true;
        tap = tapCode;
    }
    public void OpenResourceShop()
    {
        // Sets only the gold flag. If data has arrived, the list is built now through
        // Set_Resource. Otherwise, Recv_Packet_Shop_Info builds it through
        // SetList_ShopItem(620000).
        m_Open_Gold = true;
        m_Open_Diamond = false;
        m_Open_Honor = false;
        m_Open_Best = false;

        if (m_IsOpen)
        {
            this.Set_Resource();
        }
    }

    public void OpenDiamondShop()
    {
        // Same pattern as OpenResourceShop, for the diamond flag and Set_Diamond.
        m_Open_Gold = false;
        m_Open_Diamond = true;
        m_Open_Honor = false;
        m_Open_Best = false;

        if (m_IsOpen)
        {
            this.Set_Diamond();
        }
    }

    public void OpenHonorShop(bool pvpLobby)
    {
        // Unlike the other two Open methods, this one plays the touch sound itself and stores
        // pvpLobby. OnButtonClose reads that value to decide where to return.
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
        m_Back_PVPLobby = pvpLobby;
        m_Open_Gold = false;
        m_Open_Diamond = false;
        m_Open_Honor = true;
        m_Open_Best = false;

        if (m_IsOpen)
        {
            this.Set_Honor();
        }
    }

    // 한가지 조건이 붙는 베스트는 찍어내야됨.
    // 이유는 한참이나 밑에 따로 구현해놓은 프리가챠 구현보다는 시트안에 아이템에서 구현하는게 편하기 때문..
    private void SetInfo_Best()
    {
        // Builds the best list from the keys of m_fShopInfoTable. Key 600000 adds a FreeGacha
        // cell. Any other key is looked up in the diamond, cash, honor and event tables in that
        // order, and the first table holding it decides how it is shown. A found item needs a
        // positive code, an unreached purchase limit and the current time inside its inclusive
        // window. Cash and event items also need a price string other than "None".
        if (m_Shop_Grid.gameObject.activeSelf == false)
            return;

        m_Shop_Grid.ClearItem(false);

        // Running cell index handed to each cell. It advances after each table item is added, so
        // filtered items leave no gap. The FreeGacha cell takes the current value without
        // advancing it.
        long totalNum = 0;
        // 뉴비들 끄덕이에게는 사랑이죠.
        foreach (KeyValuePair<long, fShopInfo> obj in TableManager.Get().m_fShopInfoTable.dataMap)
        {
            long code = obj.Key;

            if (code == 600000L)
            {
                UIListItem_ShopCellData.ShopItemInfo info = new UIListItem_ShopCellData.ShopItemInfo("FreeGacha");
                UIListItem_ShopCellData data = new UIListItem_ShopCellData((int)totalNum, info);

                m_Shop_Grid.AddItem(data, false);
            }
            else
            {
                cShopInfo cashShopInfo = null;
                dShopInfo diamondShopInfo = null;
                hShopInfo honorShopInfo = null;
                sShopInfo eventShopInfo = null;

                // 다이아몬드.
                if (TableManager.Get().m_DiamondShopInfoTable.GetData(code, out diamondShopInfo))
                {
                    // 샵에 이미 구매한 이력이 없는 경우.
                    if (!DataManager.Instance.m_RecvUserData.CheckLimitShop(diamondShopInfo.code, diamondShopInfo.limit) && diamondShopInfo.code > 0)
                    {
                        DateTime dateBegin = Convert.ToDateTime(diamondShopInfo.durStart);
                        DateTime dateEnd = Convert.ToDateTime(diamondShopInfo.durEnd);
                        DateTime dateNow = DateTime.UtcNow.AddHours(-9d);

                        // 기간 끝.
                        if (dateNow >= dateBegin && dateNow <= dateEnd)
                        {
                            UIListItem_ShopCellData.ShopItemInfo info = new UIListItem_ShopCellData.ShopItemInfo(diamondShopInfo);
                            UIListItem_ShopCellData data = new UIListItem_ShopCellData((int)totalNum, info);

                            m_Shop_Grid.AddItem(data, false);
                            ++totalNum;
                        }
                    }
                }
                else if (TableManager.Get().m_CashShopInfoTable.GetData(code, out cashShopInfo))
                {
                    // 샵에 이미 구매한 이력이 없는 경우.
                    if (!DataManager.Instance.m_RecvUserData.CheckLimitShop(cashShopInfo.code, cashShopInfo.limit) && cashShopInfo.code > 0)
                    {
                        DateTime dateBegin = Convert.ToDateTime(cashShopInfo.durStart);
                        DateTime dateEnd = Convert.ToDateTime(cashShopInfo.durEnd);
                        DateTime dateNow = DateTime.UtcNow.AddHours(-9d);

                        // 기간 끝.
                        if (dateNow >= dateBegin && dateNow <= dateEnd)
                        {
                            UIListItem_ShopCellData.ShopItemInfo info = new UIListItem_ShopCellData.ShopItemInfo(cashShopInfo);
                            UIListItem_ShopCellData data = new UIListItem_ShopCellData((int)totalNum, info);

                            // 베스트 쪽 리스트에도 없는 광고 안 보이게 넣어달라는 시슈 접수.
                            string rewardpricestr = string.Empty;
                            // When InAppPurchaser.Get() is null, the string stays empty, which is
                            // not "None", so the item is still listed. Only an explicit "None"
                            // price hides it.
                            if (InAppPurchaser.Get() != null)
                                rewardpricestr = InAppPurchaser.Get().GetPriceString(data.m_Data.gpID);

                            if (!rewardpricestr.Equals("None"))
                            {
                                m_Shop_Grid.AddItem(data, false);
                                ++totalNum;
                            }
                        }
                    }
                }
                else if (TableManager.Get().m_HonorShopInfoTable.GetData(code, out honorShopInfo))
                {
                    // 샵에 이미 구매한 이력이 없는 경우.
                    if (!DataManager.Instance.m_RecvUserData.CheckLimitShop(honorShopInfo.code, honorShopInfo.limit) && honorShopInfo.code > 0)
                    {
                        DateTime dateBegin = Convert.ToDateTime(honorShopInfo.durStart);
                        DateTime dateEnd = Convert.ToDateTime(honorShopInfo.durEnd);
                        DateTime dateNow = DateTime.UtcNow.AddHours(-9d);

                        // 기간 끝.
                        if (dateNow >= dateBegin && dateNow <= dateEnd)
                        {
                            UIListItem_ShopCellData.ShopItemInfo info = new UIListItem_ShopCellData.ShopItemInfo(honorShopInfo);
                            UIListItem_ShopCellData data = new UIListItem_ShopCellData((int)totalNum, info);

                            m_Shop_Grid.AddItem(data, false);
                            ++totalNum;
                        }
                    }
                }
                else if (TableManager.Get().m_EventShopInfo.GetData(code, out eventShopInfo))
                {
                    // 샵에 이미 구매한 이력이 없는 경우.
                    if (!DataManager.Instance.m_RecvUserData.CheckLimitShop(eventShopInfo.code, eventShopInfo.limit) && eventShopInfo.code > 0)
                    {
                        DateTime dateBegin = Convert.ToDateTime(eventShopInfo.durStart);
                        DateTime dateEnd = Convert.ToDateTime(eventShopInfo.durEnd);
                        DateTime dateNow = DateTime.UtcNow.AddHours(-9d);

                        // 기간 끝.
                        if (dateNow >= dateBegin && dateNow <= dateEnd)
                        {
                            UIListItem_ShopCellData.ShopItemInfo info = new UIListItem_ShopCellData.ShopItemInfo(eventShopInfo);
                            UIListItem_ShopCellData data = new UIListItem_ShopCellData((int)totalNum, info);
                            string rewardpricestr = string.Empty;

                            if (InAppPurchaser.Get() != null)
                                rewardpricestr = InAppPurchaser.Get().GetPriceString(data.m_Data.gpID);

                            if (!rewardpricestr.Equals("None"))
                            {
                                m_Shop_Grid.AddItem(data, false);
                                ++totalNum;
                            }
                        }
                    }
                }
            }
        }

        // UpdateAllCellData runs once, after all AddItem calls, which pass false. Every builder in
        // this class follows this pattern.
        m_Shop_Grid.UpdateAllCellData();
    }
    /// <summary>
    /// Lists items from m_DiamondShopInfoTable, skipping key 0. An item is a candidate when
    /// showCondition is set and hide is 0, whatever its limit. Otherwise its first condition
    /// decides, or, with no condition, an unreached limit. A candidate is added only if its code is
    /// positive, the time is inside its window and hide is 0.
    /// </summary>
    private void SetInfo_Resource()
    {
        if (m_Shop_Grid.gameObject.activeSelf == false)
            return;

        m_Shop_Grid.ClearItem(false);

        long totalNum = 0;
        foreach (KeyValuePair<long, dShopInfo> obj in TableManager.Get().m_DiamondShopInfoTable.dataMap)
        {
            long code = obj.Key;

            if (code == 0)
                continue;

            bool conditionCheck = false;

            dShopInfo data = null;
            if (TableManager.Get().m_DiamondShopInfoTable.GetData(code, out data))
            {
                
                if (data.showCondition == true)
                {
                    if (data.hide == 0)
                        conditionCheck = true;
                }
                else if (data.condition[0] != 0L)
                {
                    shopConditionInfo conditionInfo = null;

                    // A missing condition row, or a type other than PVPRankOver and buy, leaves
                    // conditionCheck false and hides the item.
                    if (TableManager.Get().m_ShopConditionInfoTable.GetData(data.condition[0], out conditionInfo))
                    {
                        // 해당 조항이 pvp랭크일 경우, 
                        if (conditionInfo.type.Equals("PVPRankOver"))
                        {   // 현재 랭크가 조건을 충족하고 
                            if (DataManager.Instance.m_RecvUserData.m_nGrade >= conditionInfo.parameter1)
                            {   // 아직 구매하지 않았을 경우
                                if (!DataManager.Instance.m_RecvUserData.CheckLimitShop(data.code, data.limit))
                                {
                                    conditionCheck = true;
                                }
                            }
                        }
                        else if (conditionInfo.type.Equals("buy"))
                        {
                            // A buy condition names a prerequisite in the same table through
                            // parameter1. The item shows only after that prerequisite has reached
                            // its limit and while this item has not. Example: prerequisite at its
                            // limit and this item under its limit, so it shows. If the
                            // prerequisite row is missing, the item is hidden.
                            dShopInfo holderCheck = null;

                            if (TableManager.Get().m_DiamondShopInfoTable.GetData(conditionInfo.parameter1, out holderCheck))
                            {   // 건너건너의 조건이 충족되고, 현재 것이 사지지 않은 경우
                                if (DataManager.Instance.m_RecvUserData.CheckLimitShop(holderCheck.code, holderCheck.limit))
                                {
                                    if (!DataManager.Instance.m_RecvUserData.CheckLimitShop(data.code, data.limit))
                                    {
                                        conditionCheck = true;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no condition, the item stays listed until CheckLimitShop reports its
                    // limit reached.
                    if (!DataManager.Instance.m_RecvUserData.CheckLimitShop(data.code, data.limit))
                    {
                        conditionCheck = true;
                    }
                }

                if (conditionCheck == true && data.code > 0)
                {
                    DateTime dateBegin = Convert.ToDateTime(data.durStart);
                    DateTime dateEnd = Convert.ToDateTime(data.durEnd);
                    DateTime dateNow = DateTime.UtcNow.AddHours(-9d);

                    // 기간 끝.
                    if (dateNow >= dateBegin && dateNow <= dateEnd)
                    {
                        if(data.hide == 0)
                        {
                            UIListItem_ShopCellData.ShopItemInfo info = new UIListItem_ShopCellData.ShopItemInfo(data);
                            UIListItem_ShopCellData cellData = new UIListItem_ShopCellData((int)totalNum, info);

                            m_Shop_Grid.AddItem(cellData, false);
                            ++totalNum;
                        }
                    }
                }
            }
        }

        m_Shop_Grid.UpdateAllCellData();
    }
    /// <summary>
    /// Lists items from m_CashShopInfoTable in two passes. It first collects candidates, then sorts
    /// them with Sort.Sort_Shop. It then filters by positive code, date window, hide and store
    /// price before adding cells, so cell indices follow the sorted order. A showCondition item
    /// with limit 0 or less is always a candidate. Other showCondition items are candidates only
    /// until their limit is reached.
    /// </summary>
    private void SetInfo_Diamond()
    {
        if (m_Shop_Grid.gameObject.activeSelf == false)
            return;

        m_Shop_Grid.ClearItem(false);

        long totalNum = 0;
        List<cShopInfo> cashList = new List<cShopInfo>();

        foreach (KeyValuePair<long, cShopInfo> obj in TableManager.Get().m_CashShopInfoTable.dataMap)
        {
            long code = obj.Key;

            if (code == 0)
                continue;

            cShopInfo data = null;
            if (TableManager.Get().m_CashShopInfoTable.GetData(code, out data))
            {
                if (data.showCondition == true)
                {
                    if(data.limit <= 0)
                    {
                        cashList.Add(data);
                    }
                    else
                    {
                        if (!DataManager.Instance.m_RecvUserData.CheckLimitShop(data.code, data.limit))
                        {
                            cashList.Add(data);
                        }
                    }
                }
                else
                {
                    // Items without showCondition must be under their limit before any condition
                    // is looked at. For that reason, the buy branch here only requires the
                    // prerequisite cash item to have reached its limit. PVPRankOver also needs
                    // m_nGrade of at least parameter1.
                    if (!DataManager.Instance.m_RecvUserData.CheckLimitShop(data.code, data.limit))
                    {
                        if (data.condition[0] != 0L)
                        {
                            shopConditionInfo conditionInfo = null;

                            if (TableManager.Get().m_ShopConditionInfoTable.GetData(data.condition[0], out conditionInfo))
                            {
                                // 해당 조항이 pvp랭크일 경우, 
                                if (conditionInfo.type.Equals("PVPRankOver"))
                                {   // 현재 랭크가 조건을 충족하고 
                                    if (DataManager.Instance.m_RecvUserData.m_nGrade >= conditionInfo.parameter1)
                                    {   // 아직 구매하지 않았을 경우
                                        if (!DataManager.Instance.m_RecvUserData.CheckLimitShop(data.code, data.limit))
                                        {
                                            cashList.Add(data);
                                        }
                                    }
                                }
                                else if (conditionInfo.type.Equals("buy"))
                                {
                                    cShopInfo holderCheck = null;

                                    if (TableManager.Get().m_CashShopInfoTable.GetData(conditionInfo.parameter1, out holderCheck))
                                    {   // 건너건너의 조건이 충족되고, 현재 것이 사지지 않은 경우
                                        if (DataManager.Instance.m_RecvUserData.CheckLimitShop(holderCheck.code, holderCheck.limit))
                                        {
                                            cashList.Add(data);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (!DataManager.Instance.m_RecvUserData.CheckLimitShop(data.code, data.limit))
                            {
                                cashList.Add(data);
                            }
                        }
                    }
                }
            }
        }
        // Sorting comes before the date, hide and price filters, so removing entries later does
        // not change the order of the rest.
        cashList.Sort(new Sort.Sort_Shop());

       
        for (int index = 0; index < cashList.Count; ++index)
        {
            
            if (cashList[index].code > 0)
            {
                DateTime dateBegin = Convert.ToDateTime(cashList[index].durStart);
                DateTime dateEnd = Convert.ToDateTime(cashList[index].durEnd);
                DateTime dateNow = DateTime.UtcNow.AddHours(-9d);

                // 기간 끝.
                if (dateNow >= dateBegin && dateNow <= dateEnd && cashList[index].hide == 0)
                {
                    UIListItem_ShopCellData.ShopItemInfo info = new UIListItem_ShopCellData.ShopItemInfo(cashList[index]);
                    UIListItem_ShopCellData cellData = new UIListItem_ShopCellData((int)totalNum, info);

                    string rewardpricestr = string.Empty;

                    if (InAppPurchaser.Get() != null)
                        rewardpricestr = InAppPurchaser.Get().GetPriceString(cellData.m_Data.gpID);

                    if (!rewardpricestr.Equals("None"))
                    {
                        m_Shop_Grid.AddItem(cellData, false);
                        ++totalNum;
                    }
                }
            }
        }

        m_Shop_Grid.UpdateAllCellData();
    }
    /// <summary>
    /// Applies the same rules as SetInfo_Resource to m_HonorShopInfoTable, except that
    /// showCondition alone makes an item a candidate. hide is still checked before a cell is added,
    /// and honor items get no store price check.
    /// </summary>
    private void SetInfo_Honor()
    {
        if (m_Shop_Grid.gameObject.activeSelf == false)
            return;

        m_Shop_Grid.ClearItem(false);

        long totalNum = 0;
        foreach (KeyValuePair<long, hShopInfo> obj in TableManager.Get().m_HonorShopInfoTable.dataMap)
        {
            long code = obj.Key;

            if (code == 0)
                continue;

            bool conditionCheck = false;

            hShopInfo data = null;
            if (TableManager.Get().m_HonorShopInfoTable.GetData(code, out data))
            {
                if (data.showCondition == true)
                    conditionCheck = true;
                else if (data.condition[0] != 0L)
                {
                    shopConditionInfo conditionInfo = null;

                    if (TableManager.Get().m_ShopConditionInfoTable.GetData(data.condition[0], out conditionInfo))
                    {
                        // 해당 조항이 pvp랭크일 경우, 
                        if (conditionInfo.type.Equals("PVPRankOver"))
                        {   // 현재 랭크가 조건을 충족하고 
                            if (DataManager.Instance.m_RecvUserData.m_nGrade >= conditionInfo.parameter1)
                            {   // 아직 구매하지 않았을 경우
                                if (!DataManager.Instance.m_RecvUserData.CheckLimitShop(data.code, data.limit))
                                {
                                    conditionCheck = true;
                                }
                            }
                        }
                        else if (conditionInfo.type.Equals("buy"))
                        {
                            hShopInfo holderCheck = null;

                            if (TableManager.Get().m_HonorShopInfoTable.GetData(conditionInfo.parameter1, out holderCheck))
                            {   // 건너건너의 조건이 충족되고, 현재 것이 사지지 않은 경우
                                if (DataManager.Instance.m_RecvUserData.CheckLimitShop(holderCheck.code, holderCheck.limit))
                                {
                                    if (!DataManager.Instance.m_RecvUserData.CheckLimitShop(data.code, data.limit))
                                    {
                                        conditionCheck = true;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (!DataManager.Instance.m_RecvUserData.CheckLimitShop(data.code, data.limit))
                    {
                        conditionCheck = true;
                    }
                }

                if (conditionCheck == true && data.code > 0)
                {
                    DateTime dateBegin = Convert.ToDateTime(data.durStart);
                    DateTime dateEnd = Convert.ToDateTime(data.durEnd);
                    DateTime dateNow = DateTime.UtcNow.AddHours(-9d);

                    // 기간 끝.
                    if (dateNow >= dateBegin && dateNow <= dateEnd)
                    {
                        if (data.hide == 0)
                        {
                            UIListItem_ShopCellData.ShopItemInfo info = new UIListItem_ShopCellData.ShopItemInfo(data);
                            UIListItem_ShopCellData cellData = new UIListItem_ShopCellData((int)totalNum, info);

                            m_Shop_Grid.AddItem(cellData, false);
                            ++totalNum;
                        }
                    }
                }
            }
        }

        m_Shop_Grid.UpdateAllCellData();
    }
    /// <summary>
    /// Lists event items whose categoryInfo equals targetShopCode, the code of the pressed tab.
    /// Items of other categories keep conditionCheck false and are skipped. The qualifying rules
    /// match SetInfo_Honor, with buy prerequisites looked up in m_EventShopInfo. Like the cash
    /// list, each cell also needs a store price other than "None".
    /// </summary>
    private void SetInfo_EventShop(long targetShopCode)
    {
        if (m_Shop_Grid.gameObject.activeSelf == false)
            return;

        m_Shop_Grid.ClearItem(false);

        long totalNum = 0;
        foreach (KeyValuePair<long, sShopInfo> obj in TableManager.Get().m_EventShopInfo.dataMap)
        {
            long code = obj.Key;

            if (code == 0)
                continue;

            bool conditionCheck = false;

            sShopInfo data = null;
            if (TableManager.Get().m_EventShopInfo.GetData(code, out data))
            {
                // 해당 탭에 있는 이벤트샵 아이템들이 아닐경우엔 걸러준다,
                if (data.categoryInfo.Equals(targetShopCode))
                {
                    if (data.showCondition == true)
                        conditionCheck = true;
                    else if (data.condition[0] != 0L)
                    {
                        shopConditionInfo conditionInfo = null;

                        if (TableManager.Get().m_ShopConditionInfoTable.GetData(data.condition[0], out conditionInfo))
                        {
                            // 해당 조항이 pvp랭크일 경우, 
                            if (conditionInfo.type.Equals("PVPRankOver"))
                            {   // 현재 랭크가 조건을 충족하고 
                                if (DataManager.Instance.m_RecvUserData.m_nGrade >= conditionInfo.parameter1)
                                {   // 아직 구매하지 않았을 경우
                                    if (!DataManager.Instance.m_RecvUserData.CheckLimitShop(data.code, data.limit))
                                    {
                                        conditionCheck = true;
                                    }
                                }
                            }
                            else if (conditionInfo.type.Equals("buy"))
                            {
                                sShopInfo holderCheck = null;

                                if (TableManager.Get().m_EventShopInfo.GetData(conditionInfo.parameter1, out holderCheck))
                                {   // 건너건너의 조건이 충족되고, 현재 것이 사지지 않은 경우
                                    if (DataManager.Instance.m_RecvUserData.CheckLimitShop(holderCheck.code, holderCheck.limit))
                                    {
                                        if (!DataManager.Instance.m_RecvUserData.CheckLimitShop(data.code, data.limit))
                                        {
                                            conditionCheck = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (!DataManager.Instance.m_RecvUserData.CheckLimitShop(data.code, data.limit))
                        {
                            conditionCheck = true;
                        }
                    }
                }

                if (conditionCheck == true && data.code > 0)
                {
                    DateTime dateBegin = Convert.ToDateTime(data.durStart);
                    DateTime dateEnd = Convert.ToDateTime(data.durEnd);
                    DateTime dateNow = DateTime.UtcNow.AddHours(-9d);

                    // 기간 끝.
                    if (dateNow >= dateBegin && dateNow <= dateEnd)
                    {
                        if (data.hide == 0)
                        {
                            UIListItem_ShopCellData.ShopItemInfo info = new UIListItem_ShopCellData.ShopItemInfo(data);
                            UIListItem_ShopCellData cellData = new UIListItem_ShopCellData((int)totalNum, info);

                            string rewardpricestr = string.Empty;

                            if (InAppPurchaser.Get() != null)
                                rewardpricestr = InAppPurchaser.Get().GetPriceString(cellData.m_Data.gpID);

                            if (!rewardpricestr.Equals("None"))
                            {
                                m_Shop_Grid.AddItem(cellData, false);
                                ++totalNum;
                            }
                        }
                    }
                }
            }
        }

        m_Shop_Grid.UpdateAllCellData();
    }
    /// <summary>
    /// Highlights the slot holding 620000 and rebuilds the resource list inside the loop. If no
    /// active tab carries that code, all highlights are cleared and the grid keeps its current
    /// cells. OpenResourceShop calls this only once data has arrived.
    /// </summary>
    public void Set_Resource()
    {
        for (int index = 0; index < m_Group_SelectButton.Length; ++index)
        {
            if (m_EventShopCode[index] == 620000L)
            {
                m_Group_SelectButton[index].SetActive(true);
                this.SetInfo_Resource();
            }
            else
            {
                m_Group_SelectButton[index].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Same as Set_Resource, for code 610000 and SetInfo_Diamond.
    /// </summary>
    public void Set_Diamond()
    {
        for (int index = 0; index < m_Group_SelectButton.Length; ++index)
        {
            if (m_EventShopCode[index] == 610000L)
            {
                m_Group_SelectButton[index].SetActive(true);
                this.SetInfo_Diamond();
            }
            else
            {
                m_Group_SelectButton[index].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Same as Set_Resource, for code 630000 and SetInfo_Honor.
    /// </summary>
    public void Set_Honor()
    {
        for (int index = 0; index < m_Group_SelectButton.Length; ++index)
        {
            if (m_EventShopCode[index] == 630000L)
            {
                m_Group_SelectButton[index].SetActive(true);
                this.SetInfo_Honor();
            }
            else
            {
                m_Group_SelectButton[index].SetActive(false);
            }
        }
    }
    #region BUTTON FUNCTION
    public void OnButton_Resource()
    {
        // Switching goes through the Open methods, so the choice is stored as a flag even before
        // data arrives and Recv_Packet_Shop_Info applies it.
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
        this.OpenResourceShop();
    }
    public void OnButton_Diamond()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
        this.OpenDiamondShop();
    }
    public void OnButton_Honor()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
        this.OpenHonorShop(false);
    }
    public void OnButton_GachaInfo()
    {
        UI.SetVisiblePanel<UIPanel_Percent>(true);
    }
    public void OnButton_Help()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
        // Opens UIPanel_Percent and, once the callback hands it over, shows help entry 9150008L in
        // it. A null panel is ignored.
        UI.SetVisiblePanel<UIPanel_Percent>(true, delegate (UIPanel_Percent panel)
        {
            if (panel != null)
            {
                panel.ViewHelp(9150008L);
            }
        });
    }
    public void OnButton_Help2()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
        // Same as OnButton_Help, but shows ViewPercent2 instead of a help entry.
        UI.SetVisiblePanel<UIPanel_Percent>(true, delegate (UIPanel_Percent panel)
        {
            if (panel != null)
            {
                panel.ViewPercent2();
            }
        });
    }
    // Parent Function
    public override void OnButtonClose()
    {
        // Closes the shop and decides what appears next. If the shop was opened from the PVP
        // lobby, it hides once the lobby panel is obtained and calls SetOnFlagEffect on it.
        // Otherwise, a panel popped from the UI queue is shown. With no queue and
        // UIPanel_UnitManage visible, the shop just hides. In the remaining case, the main UI is
        // shown, its top bar is refreshed with -1, and the shop hides. In the callback paths, a
        // null panel leaves the shop visible.
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Cancel);

        if (m_Back_PVPLobby == true)
        {
            UI.GetPanel<UIPanel_PVPBattleLobby>(delegate (UIPanel_PVPBattleLobby panel)
            {
                if (panel != null)
                {
                    SetVisible(false);
                    panel.SetOnFlagEffect();
                }
            });
        }
        else
        {
            UI_Panel panel = UI.PopQueuePanel();
            if (panel != null)
            {
                panel.SetVisible(true);
                SetVisible(false);
            }
            else if (UI.IsVisiblePanel<UIPanel_UnitManage>() == true)
            {
                SetVisible(false);
            }
            else
            {
                UI.SetVisiblePanel<UIPanel_MainUI>(true, delegate (UIPanel_MainUI mainPanel)
                {
                    if (mainPanel != null)
                    {
                        mainPanel.RefreshTopBarInfo(-1);
                        SetVisible(false);
                    }
                });
            }
        }
    }
    #endregion
    public void OnButton_PackageShop(string index)
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
        // Convert.ToInt16 throws FormatException on non-numeric text and OverflowException above
        // 32767. The id must also be below 13 to index m_EventShopCode.
        int id = System.Convert.ToInt16(index);
        for (int i = 0; i < m_Group_SelectButton.Length; ++i)
        {
            if (i.Equals(id))
            {
                m_Group_SelectButton[i].SetActive(true);
            }
            else
            {
                m_Group_SelectButton[i].SetActive(false);
            }
        }
        // Snaps the scroll view back before building, so the new list starts at the top. Example:
        // "2", with slot 2 holding 630000, sets the honor flag and builds the honor list.
        ResetPos();
        SetList_ShopItem(m_EventShopCode[id]);
    }
    public void OnButton_KoreaShopButton()
    {
        // Opens UIPanel_Withdraw and calls SetWithdraw on it. OnAwake shows this button only when
        // Language is 23.
        UI.SetVisiblePanel<UIPanel_Withdraw>(true, delegate (UIPanel_Withdraw panel)
        {
            if (panel != null)
            {
                panel.SetWithdraw();
            }
        });
    }
}

/*
 * Drives one reusable row of a scrolling production list, which the scroll view rebinds by calling
 * UpdateData. CheckState reads the bound UIListItem_SupplyCellData and draws one of four layouts:
 * a high-grade production slot, a locked extension slot, an open normal slot (waiting, running or
 * finished), or a gacha entry with one or two payment options. Update keeps a running slot's
 * progress bar and timer moving between rebinds. The OnButton_ handlers turn taps into
 * confirmation dialogs and then WebPacketManager packets, each carrying a Fee list of currency
 * code and amount.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIListItem_Supply : UIReuseScrollViewCell
{
    //Common
    public UILabel m_Label_Supply_Title;
    /// <summary>
    /// Its material is replaced from m_GrayMaterial by row index in CheckState, and that material's
    /// _EffectAmount is then set per slot state.
    /// </summary>
    public UITexture m_Texture_NormalSupply;
    public UISprite m_Sprite_Supply_Normal_PayIcon;
    public UILabel m_Label_Supply_Normal_Value;
    public UILabel m_Label_Supply_Fast_Value;
    /// <summary>
    /// Used as a 0 to 1 progress bar: 0 while waiting, 1 - GetPercent() while running, and 1 when
    /// finished or for the high-grade slot.
    /// </summary>
    public UITexture m_UITexture_Normal_Ing;
    public UILabel m_Label_Ing;
    public UILabel m_Label_IngTime;
    public UILabel m_Label_ButtonName;
    public UILabel m_Label_AddSlot_Cash;

    //잡화 생산품
    public GameObject m_Group_Supply_Normal;

    //고급 생산품
    public GameObject m_Group_Supply_High;

    //공통
    public GameObject m_Button_Supply_Normal;
    /// <summary>
    /// In every supply-slot layout exactly one of the three buttons is left active, and Update
    /// treats an active Fast button as the sign that a slot is running.
    /// </summary>
    public GameObject m_Button_Supply_Fast;
    public GameObject m_Button_Supply_End;
    /// <summary>
    /// Toggled only in the open normal slot layout, so other layouts keep whatever state a previous
    /// binding left on this reused cell.
    /// </summary>
    public GameObject m_Group_HotTime;
    public GameObject m_Group_Supply;
    public GameObject m_Group_Gacha;
    /// <summary>
    /// Box and Box_Plus are shown as a pair of opposites: Box_Plus only for the locked extension
    /// slot, Box for the other supply layouts, neither for gacha rows.
    /// </summary>
    public GameObject m_Group_Box; //그레이
    public GameObject m_Group_Box_Plus;//컬러

    //Gacha 뽑기
    public UITexture m_Texture_GachaIcon;
    public UILabel m_Label_Gacha_Name;

    /// <summary>
    /// Stays null until the first UpdateData, and every button handler except OnButton_GachaSecond
    /// returns early while it is null.
    /// </summary>
    private UIListItem_SupplyCellData m_Info = null;

    /// <summary>
    /// Only its m_GachaInfo is used: CheckState overwrites it from the gacha table when the bound
    /// entry has a secondcode, and OnButton_GachaSecond later reads whatever was last stored.
    /// </summary>
    private UIListItem_SupplyCellData m_InfoSecond = new UIListItem_SupplyCellData(-1, null, null);

    //결제 오브젝트 변경
    public GameObject[] paymentType;

    //회색 머티리얼
    public Material[] m_GrayMaterial;

    /// <summary>
    /// Sums Time.deltaTime in Update to gate the time label refresh; it is kept across rebinds of
    /// this cell.
    /// </summary>
    float currTime = 0;
    /// <summary>
    /// The cast uses "as", so data of any other type leaves m_Info null and CheckState draws
    /// nothing.
    /// </summary>
    public override void UpdateData(IReuseCellData CellData)
    {
        m_Info = CellData as UIListItem_SupplyCellData;
        CheckState();
    }
    /// <summary>
    /// Supply data takes precedence: the gacha layout is drawn only when m_SupplyData is null and
    /// m_GachaInfo is set.
    /// </summary>
    void CheckState()
    {
        if (m_Info != null)
        {
            if (m_Info.m_SupplyData != null)
            {
                if (m_Info.m_SupplyData.m_HighSupply == true)
                {//고급 생산품
                 //맥스 레벨
                    m_Label_Supply_Title.text = LocalizationManager.Instance.GetTextValue(801L);
                    // The button text and the displayed price below both come from gacha entry
                    // 9350006, the same entry OnButton_SupplyRequest charges for.
                    m_Label_ButtonName.text = LocalizationManager.Instance.GetTextValue(9350006L);
                    // The high-grade slot never shows progress, so the bar is forced full.
                    m_UITexture_Normal_Ing.fillAmount = 1f;

                    m_Group_Box_Plus.SetActive(false);
                    m_Group_Box.SetActive(true);
                    m_Group_Gacha.SetActive(false);
                    m_Group_Supply.SetActive(true);

                    m_Group_Supply_Normal.SetActive(false);
                    m_Group_Supply_High.SetActive(true);

                    //버튼
                    m_Button_Supply_Normal.SetActive(true);
                    m_Button_Supply_Fast.SetActive(false);
                    m_Button_Supply_End.SetActive(false);

                    if (m_Sprite_Supply_Normal_PayIcon != null)
                    {
                        m_Sprite_Supply_Normal_PayIcon.spriteName = "Lobby_top_cash_diamond";
                    }
                    if (m_Label_Supply_Normal_Value != null)
                    {
                        gachaInfo data = null;
                        // If the table has no 9350006 row the label falls back to 30, matching the
                        // 30 that OnButton_SupplyRequest charges when the same lookup fails.
                        if (TableManager.Get().m_GachaInfoTable.GetData(9350006L, out data))
                        {
                            m_Label_Supply_Normal_Value.text = data.price.ToString();
                        }
                        else
                        {
                            m_Label_Supply_Normal_Value.text = "30";
                        }
                    }
                }
                else
                {//일반 슬롯
                    m_Group_Supply_Normal.SetActive(true);
                    m_Group_Supply_High.SetActive(false);

                    // A negative slot ID marks a slot that is not yet opened and can be bought
                    // through OnButton_SupplySlotExtend.
                    if (m_Info.m_SupplyData.m_SlotID < 0)
                    {//확장슬롯
                        m_Label_Supply_Title.text = LocalizationManager.Instance.GetTextValue(800L);
                        m_Label_ButtonName.text = LocalizationManager.Instance.GetTextValue(935000L);
                        m_Group_Box_Plus.SetActive(true);
                        m_Group_Box.SetActive(false);
                        m_Group_Gacha.SetActive(false);
                        m_Group_Supply.SetActive(true);

                        // The panel is fetched through a callback, so the cost label is filled
                        // only once the panel is available and stays unchanged if it never comes
                        // back.
                        UI.GetPanel<UIPanel_Supply>((panel) => {
                            if (panel != null)
                            {
                                int newSlot = panel.GetNewSlot();
                                // The cost depends on which slot would be added next; with a value
                                // of 1500 the "#,##0" format yields "1,500" after the color tag.
                                m_Label_AddSlot_Cash.text = string.Format("[FFFFFFFF]{0:#,##0}", CommonDefine.MakingInfo.GetSlotExtendValue(newSlot));
                            }
                        });
                    }
                    else
                    {//오픈된 슬롯
                        m_Label_Supply_Title.text = LocalizationManager.Instance.GetTextValue(800L);
                        m_Label_ButtonName.text = LocalizationManager.Instance.GetTextValue(935000L);
                        m_Group_Box_Plus.SetActive(false);
                        m_Group_Box.SetActive(true);

                        //버튼
                        m_Button_Supply_Normal.SetActive(true);
                        m_Button_Supply_Fast.SetActive(false);
                        m_Button_Supply_End.SetActive(false);
                        
                        
                        m_Group_Gacha.SetActive(false);
                        m_Group_Supply.SetActive(true);

                        //HotTime 체크
                        if (DataManager.Instance.m_HotTimeInfoData.CheckHotTime_CraftEquipTime() == 1)
                        {
                            m_Group_HotTime.SetActive(true);
                        }
                        else
                        {
                            m_Group_HotTime.SetActive(false);
                        }

                        //오픈
                        if (m_Info.m_SupplyData.m_ItemID > 0)
                        {                        
                            // When m_index is past the end of m_GrayMaterial the texture keeps its
                            // current material, which may be one set for an earlier row.
                            if(m_GrayMaterial.Length > m_Info.m_index)
                            {
                                m_Texture_NormalSupply.material = m_GrayMaterial[m_Info.m_index];
                            }
                            if(m_Texture_NormalSupply.material != null)
                            {
                                // Running and finished slots set _EffectAmount to 0, while idle
                                // slots below set it to 1.
                                m_Texture_NormalSupply.material.SetFloat("_EffectAmount", 0.0f);
                            }

                            // A positive duration is taken as still running; zero or less is drawn
                            // as finished.
                            if (m_Info.m_SupplyData.m_Duration > 0)
                            {//제련중
                                // GetPercent is inverted into progress: a value of 0.25 gives per
                                // = 0.75, so the bar is three quarters full.
                                double per = 1.0f - m_Info.m_SupplyData.GetPercent();
                                m_UITexture_Normal_Ing.fillAmount = (float)per;

                                // The percentage is truncated to an int before formatting, so per
                                // = 0.756 gives 75 and the label "75.0%", while Update later shows
                                // "75.6%".
                                int nPercent = (int)((double)per * 100.0f);
                                m_Label_Ing.text = string.Format("{0}%", nPercent.ToString("F1"));

                                m_Label_IngTime.text = m_Info.m_SupplyData.GetTime();
                                m_Button_Supply_Normal.SetActive(false);
                                m_Button_Supply_Fast.SetActive(true);
                                m_Button_Supply_End.SetActive(false);

                                // The Fast value text gets a color tag when item 203 is missing or
                                // at zero count, the same item OnButton_SupplyIng spends.
                                RecvItemInfo ticket = DataManager.Instance.m_RecvItemData.GetItemInfo(203L);
                                if(ticket == null || ticket.m_nCount == 0)
                                {
                                    m_Label_Supply_Fast_Value.text = "[e50000FF]x1";
                                }
                                else
                                {
                                    m_Label_Supply_Fast_Value.text = "x1";
                                }
                            }
                            else
                            {//제련완료
                                // Finished state: full bar, zero time, and only the End button,
                                // which collects the result through OnButton_SupplyEnd.
                                m_UITexture_Normal_Ing.fillAmount = 1f;
                                m_Label_Ing.text = "100%";
                                m_Label_IngTime.text = string.Format("00:00:00");

                                m_Button_Supply_Normal.SetActive(false);
                                m_Button_Supply_Fast.SetActive(false);
                                m_Button_Supply_End.SetActive(true);
                            }
                        }
                        else
                        {//제련대기
                            // Idle state uses the same material lookup as the running state but
                            // sets _EffectAmount to 1.
                            if (m_GrayMaterial.Length > m_Info.m_index)
                            {
                                m_Texture_NormalSupply.material = m_GrayMaterial[m_Info.m_index];
                            }
                            if (m_Texture_NormalSupply.material != null)
                            {
                                m_Texture_NormalSupply.material.SetFloat("_EffectAmount", 1.0f);
                            }

                            m_UITexture_Normal_Ing.fillAmount = 0f;
                            m_Label_Ing.text = "0%";
                            m_Label_IngTime.text = "00:00:00";

                            m_Button_Supply_Normal.SetActive(true);
                            m_Button_Supply_Fast.SetActive(false);
                            m_Button_Supply_End.SetActive(false);
                        }

                        //하단 
                        if (m_Sprite_Supply_Normal_PayIcon != null)
                        {
                            m_Sprite_Supply_Normal_PayIcon.spriteName = "Lobby_top_cahs_coin";
                        }
                        if (m_Label_Supply_Normal_Value != null)
                        {
                            // The price gets the second color tag only when the user holds less
                            // gold than GetNormalSupplyNeedGold.
                            if (DataManager.Instance.m_RecvUserData.m_nGold >= CommonDefine.MakingInfo.GetNormalSupplyNeedGold())
                            {
                                if (TutorialManager.Get() != null && TutorialManager.Get().Expansion())
                                {
                                    // At tutorial index 119 the price is displayed as 0, while
                                    // other indices show the real cost; OnButton_SupplyRequest
                                    // charges nothing at index 121 instead.
                                    if(TutorialManager.Get().GetNowTutoIndex() == 119)
                                    {
                                        //0원
                                        m_Label_Supply_Normal_Value.text = string.Format("[FFFFFFFF]{0:#,##0}", 0);
                                    }
                                    else
                                    {
                                        m_Label_Supply_Normal_Value.text = string.Format("[FFFFFFFF]{0:#,##0}", CommonDefine.MakingInfo.GetNormalSupplyNeedGold());
                                    }
                                }
                                else
                                {
                                    m_Label_Supply_Normal_Value.text = string.Format("[FFFFFFFF]{0:#,##0}", CommonDefine.MakingInfo.GetNormalSupplyNeedGold());
                                }
                            }else
                            {
                                // The same cost with a different color tag, used when the gold
                                // balance is too low.
                                m_Label_Supply_Normal_Value.text = string.Format("[e50000FF]{0:#,##0}", CommonDefine.MakingInfo.GetNormalSupplyNeedGold());
                            }
                        }
                    }
                }
            }
            else if (m_Info.m_GachaInfo != null)
            {//일반 생산품
                // Decides between the one-option layout (paymentType[0]) and the two-option layout
                // (paymentType[1] and [2]).
                bool bExistSecondInfo = false;
                if (m_Info.m_GachaInfo.secondcode != 0)
                {//두번째 지불수단의 데이터가 있는지 체크
                    // The table writes straight into m_InfoSecond.m_GachaInfo; a secondcode of 0
                    // skips the lookup and leaves the previous value there.
                    if (TableManager.Get().m_GachaInfoTable.GetData(m_Info.m_GachaInfo.secondcode, out m_InfoSecond.m_GachaInfo))
                    {
                        bExistSecondInfo = true;
                    }
                }

                m_Group_Box_Plus.SetActive(false);
                m_Group_Box.SetActive(false);
                m_Group_Gacha.SetActive(true);
                m_Group_Supply.SetActive(false);

                // Entry 9350001 takes the same title text as normal slots (800), and every other
                // entry takes the high-grade title text (801).
                if (m_Info.m_GachaInfo.code == 9350001)
                {
                    m_Label_Gacha_Name.text = LocalizationManager.Instance.GetTextValue(800L);
                }
                else
                {
                    m_Label_Gacha_Name.text = LocalizationManager.Instance.GetTextValue(801L);
                }
                if(bExistSecondInfo == false)
                {
                    //첫번째 지불수단 정보 세팅
                    paymentType[0].SetActive(true);
                    paymentType[1].SetActive(false);
                    paymentType[2].SetActive(false);

                    GameObject objFirst = paymentType[0];
                    // These lookups depend on the child paths "Sprite_Gold/icon", "Label_Title"
                    // and "Sprite_Gold/costLabel"; renaming a child in the prefab makes Find
                    // return null and the GetComponent call then throws.
                    UISprite firstIcon = objFirst.transform.Find("Sprite_Gold/icon").GetComponent<UISprite>();
                    UILabel firstTitle = objFirst.transform.Find("Label_Title").GetComponent<UILabel>();
                    UILabel firstCost = objFirst.transform.Find("Sprite_Gold/costLabel").GetComponent<UILabel>();
                    firstTitle.text = LocalizationManager.Instance.GetTextValue(m_Info.m_GachaInfo.code);
                    // paymentTpe is compared exactly with "gold", "cash" and "honor"; any other
                    // value leaves the icon and cost as they were.
                    if (m_Info.m_GachaInfo.paymentTpe.Equals("gold") == true)
                    {
                        firstIcon.spriteName = "Lobby_top_cahs_coin";
                        firstIcon.width = 80;
                        firstIcon.height = 80;
                        // Checks run in order: free, affordable, tutorial, short. With price 500
                        // and 300 gold, outside the tutorial, the text is "500" with the shortfall
                        // color tag.
                        if (m_Info.m_GachaInfo.price == 0)
                        {
                            firstCost.text = "0";
                        }
                        else if (DataManager.Instance.m_RecvUserData.m_nGold >= m_Info.m_GachaInfo.price)
                        {
                            firstCost.text = string.Format("[FFFFFFFF]{0:#,##0}", m_Info.m_GachaInfo.price);
                        }
                        else if (TutorialManager.Get() != null && TutorialManager.Get().isPlay())
                        {
                            firstCost.text = string.Format("[FFFFFFFF]{0:#,##0}", 0);
                        }
                        else
                        {
                            firstCost.text = string.Format("[e50000FF]{0:#,##0}", m_Info.m_GachaInfo.price);
                        }
                    }
                    else if (m_Info.m_GachaInfo.paymentTpe.Equals("cash") == true)
                    {
                        // The diamond icon is drawn at 82 instead of 80, and no balance check
                        // happens here; OnButton_Gacha checks diamonds only after the user
                        // confirms.
                        firstIcon.spriteName = "Lobby_top_cash_diamond";
                        firstIcon.width = 82;
                        firstIcon.height = 82;
                        if (m_Info.m_GachaInfo.price == 0)
                        {
                            firstCost.text = string.Format("0");
                        }
                        else
                        {
                            firstCost.text = string.Format("[FFFFFFFF]{0:#,##0}", m_Info.m_GachaInfo.price);
                        }
                    }
                    else if (m_Info.m_GachaInfo.paymentTpe.Equals("honor") == true)
                    {
                        // Honor uses the same free, affordable and short order as gold, but has no
                        // tutorial case.
                        firstIcon.spriteName = "Shop_Honor";
                        firstIcon.width = 80;
                        firstIcon.height = 80;

                        if (m_Info.m_GachaInfo.price == 0)
                        {
                            firstCost.text = string.Format("0");
                        }
                        else if (DataManager.Instance.m_RecvUserData.m_nHonor >= m_Info.m_GachaInfo.price)
                        {
                            firstCost.text = string.Format("[FFFFFFFF]{0:#,##0}", m_Info.m_GachaInfo.price);
                        }
                        else
                        {
                            firstCost.text = string.Format("[e50000FF]{0:#,##0}", m_Info.m_GachaInfo.price);
                        }
                    }
                }
                else
                {
                    //두 지불수단 정보 세팅
                    if (paymentType != null)
                    {
                        paymentType[0].SetActive(false);
                        paymentType[1].SetActive(true);
                        paymentType[2].SetActive(true);

                        // Same lookup paths and the same pricing rules as the single-option block,
                        // applied to m_Info.
                        GameObject obj = paymentType[1];
                        
                        UISprite icon = obj.transform.Find("Sprite_Gold/icon").GetComponent<UISprite>();
                        UILabel title = obj.transform.Find("Label_Title").GetComponent<UILabel>();
                        UILabel cost = obj.transform.Find("Sprite_Gold/costLabel").GetComponent<UILabel>();

                        title.text = LocalizationManager.Instance.GetTextValue(m_Info.m_GachaInfo.code);
                        if (m_Info.m_GachaInfo.paymentTpe.Equals("gold") == true)
                        {
                            icon.spriteName = "Lobby_top_cahs_coin";
                            icon.width = 80;
                            icon.height = 80;
                            if (m_Info.m_GachaInfo.price == 0)
                            {
                                cost.text = "0";
                            }
                            else if (DataManager.Instance.m_RecvUserData.m_nGold >= m_Info.m_GachaInfo.price)
                            {
                                cost.text = string.Format("[FFFFFFFF]{0:#,##0}", m_Info.m_GachaInfo.price);
                            }
                            else if (TutorialManager.Get() != null && TutorialManager.Get().isPlay())
                            {
                                cost.text = string.Format("[FFFFFFFF]{0:#,##0}", 0);
                            }
                            else
                            {
                                cost.text = string.Format("[e50000FF]{0:#,##0}", m_Info.m_GachaInfo.price);
                            }
                        }
                        else if (m_Info.m_GachaInfo.paymentTpe.Equals("cash") == true)
                        {
                            icon.spriteName = "Lobby_top_cash_diamond";
                            icon.width = 82;
                            icon.height = 82;
                            if (m_Info.m_GachaInfo.price == 0)
                            {
                                cost.text = "0";
                            }
                            else
                            {
                                cost.text = string.Format("[FFFFFFFF]{0:#,##0}", m_Info.m_GachaInfo.price);
                            }
                        }
                        else if (m_Info.m_GachaInfo.paymentTpe.Equals("honor") == true)
                        {
                            icon.spriteName = "Shop_Honor";
                            icon.width = 80;
                            icon.height = 80;
                            if (m_Info.m_GachaInfo.price == 0)
                            {
                                cost.text = "0";
                            }
                            else if (DataManager.Instance.m_RecvUserData.m_nHonor >= m_Info.m_GachaInfo.price)
                            {
                                cost.text = string.Format("[FFFFFFFF]{0:#,##0}", m_Info.m_GachaInfo.price);
                            }
                            else
                            {
                                cost.text = string.Format("[e50000FF]{0:#,##0}", m_Info.m_GachaInfo.price);
                            }
                        }

                        // The second block is priced from m_InfoSecond, which OnButton_GachaSecond
                        // also charges against.
                        obj = paymentType[2];

                        icon = obj.transform.Find("Sprite_Gold/icon").GetComponent<UISprite>();
                        title = obj.transform.Find("Label_Title").GetComponent<UILabel>();
                        cost = obj.transform.Find("Sprite_Gold/costLabel").GetComponent<UILabel>();

                        // Only entry 9350005 gets a new title, taken from text 9350001; for any
                        // other code the title label keeps its previous text.
                        if (m_InfoSecond.m_GachaInfo.code == 9350005)
                        {//한번 뽑기 전용 예외 처리
                            title.text = LocalizationManager.Instance.GetTextValue(9350001);
                        }
                        
                        // Unlike the first block, the second block's gold pricing has no tutorial
                        // case, so an unaffordable price is always shown with the shortfall tag.
                        if (m_InfoSecond.m_GachaInfo.paymentTpe.Equals("gold") == true)
                        {
                            icon.spriteName = "Lobby_top_cahs_coin";
                            icon.width = 80;
                            icon.height = 80;
                            if (m_InfoSecond.m_GachaInfo.price == 0)
                            {
                                cost.text = "0";
                            }
                            else if (DataManager.Instance.m_RecvUserData.m_nGold >= m_InfoSecond.m_GachaInfo.price)
                            {
                                cost.text = string.Format("[FFFFFFFF]{0:#,##0}", m_InfoSecond.m_GachaInfo.price);
                            }
                            else
                            {
                                cost.text = string.Format("[e50000FF]{0:#,##0}", m_InfoSecond.m_GachaInfo.price);
                            }
                        }
                        else if (m_InfoSecond.m_GachaInfo.paymentTpe.Equals("cash") == true)
                        {
                            icon.spriteName = "Lobby_top_cash_diamond";
                            icon.width = 82;
                            icon.height = 82;
                            if (m_InfoSecond.m_GachaInfo.price == 0)
                            {
                                cost.text = "0";
                            }
                            else
                            {
                                cost.text = string.Format("[FFFFFFFF]{0:#,##0}", m_InfoSecond.m_GachaInfo.price);
                            }
                        }
                        else if (m_InfoSecond.m_GachaInfo.paymentTpe.Equals("honor") == true)
                        {
                            icon.spriteName = "Shop_Honor";
                            icon.width = 80;
                            icon.height = 80;
                            if (m_InfoSecond.m_GachaInfo.price == 0)
                            {
                                cost.text = "0";
                            }
                            else if (DataManager.Instance.m_RecvUserData.m_nHonor >= m_InfoSecond.m_GachaInfo.price)
                            {
                                cost.text = string.Format("[FFFFFFFF]{0:#,##0}", m_InfoSecond.m_GachaInfo.price);
                            }
                            else
                            {
                                cost.text = string.Format("[e50000FF]{0:#,##0}", m_InfoSecond.m_GachaInfo.price);
                            }
                        }
                    }
                }
                
                

                // With asset bundles the icon arrives in a later callback, so a quick rebind could
                // let an earlier load's texture arrive after a newer one.
                if (ResourceManager.Get().m_UseAssetBundle == true)
                {
                    AssetBundleManager.LoadTexture(m_Info.m_GachaInfo.icon, (tex) =>
                    {
                        m_Texture_GachaIcon.isGray = true;
                        m_Texture_GachaIcon.mainTexture = tex;
                    });
                }
                else
                {
                    // Without bundles the icon is loaded at once from Resources under
                    // "Texture/Texture/".
                    string path = "Texture/Texture/" + m_Info.m_GachaInfo.icon;
                    Texture tex = Resources.Load(path) as Texture;

                    m_Texture_GachaIcon.isGray = true;
                    m_Texture_GachaIcon.mainTexture = tex;
                }
            }
        }
    }

    /// <summary>
    /// 버튼 처리
    /// </summary>

    // Update is called once per frame
    void Update()
    {
        // Runs each frame, but only for a slot whose Fast button CheckState left active, which
        // happens only in the running state.
        if (m_Button_Supply_Fast.activeSelf && m_Info.m_SupplyData != null)
        {
            if (m_Info.m_SupplyData.m_ItemID > 0)
            {
                
                // This check uses ">= 0", while CheckState uses "> 0", so a duration of exactly 0
                // keeps the progress display here; only a negative value switches to the finished
                // layout.
                if (m_Info.m_SupplyData.m_Duration >= 0)
                {
                    // Once the summed time reaches 1 second the time label is refreshed from
                    // GetTime, and it is refreshed on every later frame while currTime stays at or
                    // above 1.
                    currTime += Time.deltaTime;
                    if(currTime >= 1)
                    {
                        m_Label_IngTime.text = m_Info.m_SupplyData.GetTime();
                    }
                    
                    // Same inversion as CheckState: a GetPercent of 0.4 gives a bar at 0.6.
                    double per = 1.0f - m_Info.m_SupplyData.GetPercent();
                    m_UITexture_Normal_Ing.fillAmount = (float)per;

                    // Kept as a double, so 0.6 formats as "60.0%" with one decimal.
                    double nTemp = ((double)per * 100.0f);
                    m_Label_Ing.text = string.Format("{0}%", nTemp.ToString("F1"));

                    
                }
                else
                {//제련완료
                    // Switching to the End button also clears the Fast button, so Update stops
                    // processing this slot on later frames.
                    m_UITexture_Normal_Ing.fillAmount = 1f;
                    m_Label_Ing.text = "100%";
                    m_Label_IngTime.text = string.Format("00:00:00");

                    m_Button_Supply_Normal.SetActive(false);
                    m_Button_Supply_Fast.SetActive(false);
                    m_Button_Supply_End.SetActive(true);
                }
            }
        }
    }
    /// <summary>
    /// Handles a tap on the Normal button: high-grade slots pay diamonds through a gacha packet,
    /// and open normal slots pay gold through a supply request packet.
    /// </summary>
    public void OnButton_SupplyRequest()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

        if (m_Info == null)
            return;

        if (m_Info.m_SupplyData == null)
            return;

        if (m_Info.m_SupplyData.m_HighSupply == true)
        {//고급제련
            // Defaults to 30 diamonds and uses the table price for entry 9350006 when the row
            // exists.
            int useDia = 30;
            gachaInfo __data = null;
            if (TableManager.Get().m_GachaInfoTable.GetData(9350006L, out __data))
            {
                useDia = (int)__data.price;
            }
            // The diamond balance is checked only after the user confirms; a shortfall opens
            // message 738, and accepting it opens the shop's diamond page.
            UI.OpenMessageBox_UseDia(10000, LocalizationManager.Instance.GetTextValue(20020L), useDia, (bool state) =>
            {
                if (state == true)
                {
                    if (DataManager.Instance.m_RecvUserData.m_nCash < useDia)
                    {
                        UI.OpenMessageBox(10000, 738, false, true, (bool result) =>
                        {
                            if (result == true)
                            {
                                UI.SetVisiblePanel<UIPanel_Shop>(true, (shop) =>
                                {
                                    if (shop != null)
                                    {
                                        shop.OpenDiamondShop();
                                    }
                                });
                            }
                        });
                        return;
                    }

                    SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Supply_Normal);

                    // Diamond payments are sent as currency code 103 here and in the other diamond
                    // handlers.
                    List<Fee> fee = new List<Fee>();
                    fee.Add(Fee.Create(103, useDia));

                    bool bSend = true;
                    // At tutorial index 123 the confirmation runs but no packet is sent.
                    if (TutorialManager.Get() != null && TutorialManager.Get().Expansion() && TutorialManager.Get().GetNowTutoIndex() == 123)
                    {//재화사용 튜토리얼에서는 전송 하지 않는다.
                        bSend = false;
                    }

                    if (bSend == true)
                    {
                        WebPacketManager.Instance.Send_Packet_Gacha(9350006L, fee);
                    }
                }
            });
        }
        else
        {//일반제련
            // The normal production cost is free at tutorial index 121, so a user with no gold can
            // still pass the balance check in that step.
            int useGold = CommonDefine.MakingInfo.GetNormalSupplyNeedGold();
            if (TutorialManager.Get() != null && TutorialManager.Get().Expansion() && TutorialManager.Get().GetNowTutoIndex() == 121)
            {//0원
                useGold = 0;
            }
            // Unlike diamond payments, gold is checked before the dialog, and a shortfall shows
            // toast 20045 without opening it.
            if(DataManager.Instance.m_RecvUserData.m_nGold < useGold)
            {
                UI.OpenToastNotice(20045);
                return;
            }

            UI.OpenMessageBox_UseGold(10000, LocalizationManager.Instance.GetTextValue(20020L), useGold, (bool state) =>
            {
                if (state == true)
                {
                    SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Supply_Normal);

                    List<Fee> fee = new List<Fee>();
                    // Gold payments are sent as currency code 101.
                    fee.Add(Fee.Create(101, useGold));

                    bool bSend = true;
                    if (TutorialManager.Get() != null && TutorialManager.Get().Expansion() && TutorialManager.Get().GetNowTutoIndex() == 123)
                    {//재화사용 튜토리얼에서는 전송 하지 않는다.
                        bSend = false;
                    }

                    if (bSend == true)
                    {
                        // The request is keyed by the slot's own ID, which is zero or more on this
                        // path.
                        WebPacketManager.Instance.Send_Packet_Supply_Request(m_Info.m_SupplyData.m_SlotID, fee);
                    }
                }
            });
        }

    }
    /// <summary>
    /// Handles the Fast button: finishes a running slot at once by spending item 203.
    /// </summary>
    public void OnButton_SupplyIng()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

        if (m_Info == null)
            return;

        if (m_Info.m_SupplyData == null)
            return;

        // Slots of type 1 take their ticket count from GetHeroSupplyImmediateCommitTicket, and all
        // other types use the normal count.
        int useTicket = CommonDefine.MakingInfo.GetNormalSupplyImmediateCommitTicket();
        if (m_Info.m_SupplyData.m_SlotType.Equals(1) == true)
        {
            useTicket = CommonDefine.MakingInfo.GetHeroSupplyImmediateCommitTicket();
        }

        RecvItemInfo ticket = DataManager.Instance.m_RecvItemData.GetItemInfo(203L);
        // This first check only rejects a missing or empty item; whether there are enough tickets
        // is checked after confirmation.
        if (ticket == null || ticket.m_nCount == 0)
        {
            UI.OpenToastNotice(20071);
            return;
        }

        string strMessage = string.Format(LocalizationManager.Instance.GetTextValue(20075L), useTicket);
        // The message text shows useTicket, while the dialog is given a fixed amount of 1.
        UI.OpenMessageBox_UseTicket(10000, strMessage, 1, (bool state) =>
        {
            if (state == true)
            {
                //가지고 있는 수량보다 적다면
                RecvItemInfo __item = DataManager.Instance.m_RecvItemData.GetItemInfo(203L);
                // The count is read again at confirmation time, and anything below useTicket shows
                // toast 20071 instead of sending.
                if (__item == null || __item.m_nCount < useTicket)
                {
                    UI.OpenToastNotice(20071);
                    return;
                }

                List<Fee> fee = new List<Fee>();
                fee.Add(Fee.Create(203, useTicket));

                bool bSend = true;
                // At tutorial index 128 the confirmation runs but no packet is sent.
                if (TutorialManager.Get() != null && TutorialManager.Get().Expansion() && TutorialManager.Get().GetNowTutoIndex() == 128)
                {//재화사용 튜토리얼에서는 전송 하지 않는다.
                    bSend = false;
                }

                if (bSend == true)
                {
                    WebPacketManager.Instance.Send_Packet_Supply_Complete(m_Info.m_SupplyData.m_SlotID, fee);
                }
            }
        });
    }
    /// <summary>
    /// Collects a finished slot: the complete packet is sent with an empty Fee list, with no
    /// confirmation dialog.
    /// </summary>
    public void OnButton_SupplyEnd()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

        if (m_Info == null)
            return;

        List<Fee> fee = new List<Fee>();
        WebPacketManager.Instance.Send_Packet_Supply_Complete(m_Info.m_SupplyData.m_SlotID, fee);
    }
    /// <summary>
    /// Buys the next slot with diamonds; the slot number and its price both come from
    /// UIPanel_Supply.GetNewSlot, the same source CheckState uses for the displayed price.
    /// </summary>
    public void OnButton_SupplySlotExtend()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

        if (m_Info == null)
            return;

        UI.GetPanel<UIPanel_Supply>((panel) => {
            if (panel != null)
            {
                int newSlot = panel.GetNewSlot();
                // The price is fixed when the panel callback runs and is captured by the
                // confirmation lambda, so it stays the same while the dialog is open.
                int cash = CommonDefine.MakingInfo.GetSlotExtendValue(newSlot);

                UI.OpenMessageBox_UseDia(10000, LocalizationManager.Instance.GetTextValue(20076L), cash, (bool state) =>
                {
                    if (state == true)
                    {
                        // A shortfall found after confirmation opens message 738, and accepting it
                        // opens the shop's diamond page.
                        if(DataManager.Instance.m_RecvUserData.m_nCash < cash)
                        {
                            UI.OpenMessageBox(10000, 738, false, true, (bool result) =>
                            {
                                if (result == true)
                                {
                                    UI.SetVisiblePanel<UIPanel_Shop>(true, (shop) =>
                                    {
                                        if (shop != null)
                                        {
                                            shop.OpenDiamondShop();
                                        }
                                    });
                                }
                            });
                            return;
                        }

                        List<Fee> fee = new List<Fee>();
                        fee.Add(Fee.Create(103, cash));

                        WebPacketManager.Instance.Send_Packet_Supply_Extend(newSlot, fee);
                    }
                });
            }
        });
    }
    /// <summary>
    /// Buys the row's primary gacha option, with the confirmation flow chosen by paymentTpe.
    /// </summary>
    public void OnButton_Gacha()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

        if (m_Info == null)
            return;

        if (m_Info.m_GachaInfo == null)
            return;

        List<Fee> fee = new List<Fee>();

        //튜토리얼 상점이면 바로 결과창 Active
        if (TutorialManager.Get() != null && TutorialManager.Get().isPlay())
        {
            ItemInfo __item;
            __item = new ItemInfo();
            __item.c = TutorialManager.hero2_token;
            __item.t = (int)ItemKind.ItemCode.HERO_CUP;

            List<ItemInfo> lstItem = new List<ItemInfo>();
            lstItem.Add(__item);

            DataManager.Instance.m_RecvItemData.SetData(lstItem, false, false);
            UI.SetVisiblePanel<UIPanel_Gacha_Result>(true, (panel) => {
                if (panel != null)
                {
                    panel.SetData(lstItem, true, false, false);
                }
            });


            return;
        }

        // An unmatched payment type falls through every branch and does nothing.
        if (m_Info.m_GachaInfo.paymentTpe.Equals("gold") == true)
        {
            long needGold = m_Info.m_GachaInfo.price;
            if (DataManager.Instance.m_RecvUserData.m_nGold < needGold)
            {
                UI.OpenToastNotice(20045);
                return;
            }

            // The fee is built before the dialog opens and captured by the callback; the long
            // price is narrowed to int for Fee.Create and the dialog.
            fee.Add(Fee.Create(101, (int)needGold));

            UI.OpenMessageBox_UseGold(10000, LocalizationManager.Instance.GetTextValue(20020L), (int)needGold, (bool state) =>
            {
                if (state == true)
                {
                    WebPacketManager.Instance.Send_Packet_Gacha(m_Info.m_GachaInfo.code, fee);
                }
            });
        }
        else if (m_Info.m_GachaInfo.paymentTpe.Equals("cash") == true)
        {

            // For diamonds the fee is built first, and the balance is compared with the long price
            // only after the user confirms.
            long needDia = m_Info.m_GachaInfo.price;
            fee.Add(Fee.Create(103, (int)needDia));

            UI.OpenMessageBox_UseDia(10000, LocalizationManager.Instance.GetTextValue(20020L), (int)needDia, (bool state) =>
            {
                if (state == true)
                {
                    if (DataManager.Instance.m_RecvUserData.m_nCash < needDia)
                    {
                        UI.OpenMessageBox(10000, 738, false, true, (bool result) =>
                        {
                            if (result == true)
                            {
                                UI.SetVisiblePanel<UIPanel_Shop>(true, (shop) =>
                                {
                                    if (shop != null)
                                    {
                                        shop.OpenDiamondShop();
                                    }
                                });
                            }
                        });
                        return;
                    }

                    WebPacketManager.Instance.Send_Packet_Gacha(m_Info.m_GachaInfo.code, fee);
                }
            });
        }
        else if (m_Info.m_GachaInfo.paymentTpe.Equals("honor") == true)
        {

            // Honor is checked before the dialog; a shortfall shows toast 741, and payment is sent
            // as currency code 104.
            long needHonor = m_Info.m_GachaInfo.price;
            if (DataManager.Instance.m_RecvUserData.m_nHonor < needHonor)
            {
                UI.OpenToastNotice(741);
                return;
            }

            fee.Add(Fee.Create(104, (int)needHonor));

            UI.OpenMessageBox_UseHonor(10000, LocalizationManager.Instance.GetTextValue(20020L), (int)needHonor, (bool state) =>
            {
                if (state == true)
                {
                    WebPacketManager.Instance.Send_Packet_Gacha(m_Info.m_GachaInfo.code, fee);
                }
            });
        }
    }
    /// <summary>
    /// Same flow as OnButton_Gacha, but for the second payment option, reading the entry CheckState
    /// last loaded into m_InfoSecond.
    /// </summary>
    public void OnButton_GachaSecond()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

        // m_InfoSecond is created with the field, so these guards only stop entries whose
        // m_GachaInfo is still empty.
        if (m_InfoSecond == null)
            return;

        if (m_InfoSecond.m_GachaInfo == null)
            return;

        List<Fee> fee = new List<Fee>();

        //튜토리얼 상점이면 바로 결과창 Active
        if (TutorialManager.Get() != null && TutorialManager.Get().isPlay())
        {
            ItemInfo __item;
            __item = new ItemInfo();
            __item.c = TutorialManager.hero2_token;
            __item.t = (int)ItemKind.ItemCode.HERO_CUP;

            List<ItemInfo> lstItem = new List<ItemInfo>();
            lstItem.Add(__item);

            DataManager.Instance.m_RecvItemData.SetData(lstItem, false, false);
            UI.SetVisiblePanel<UIPanel_Gacha_Result>(true, (panel) => {
                if (panel != null)
                {
                    panel.SetData(lstItem, true, false, false);
                }
            });
            return;
        }

        // The gold, cash and honor branches match OnButton_Gacha, but send m_InfoSecond's code and
        // price.
        if (m_InfoSecond.m_GachaInfo.paymentTpe.Equals("gold") == true)
        {
            long needGold = m_InfoSecond.m_GachaInfo.price;
            if (DataManager.Instance.m_RecvUserData.m_nGold < needGold)
            {
                UI.OpenToastNotice(20045);
                return;
            }

            fee.Add(Fee.Create(101, (int)needGold));

            UI.OpenMessageBox_UseGold(10000, LocalizationManager.Instance.GetTextValue(20020L), (int)needGold, (bool state) =>
            {
                if (state == true)
                {
                    WebPacketManager.Instance.Send_Packet_Gacha(m_InfoSecond.m_GachaInfo.code, fee);
                }
            });
        }
        else if (m_InfoSecond.m_GachaInfo.paymentTpe.Equals("cash") == true)
        {

            // As in the primary handler, the diamond fee is built first and the balance is checked
            // after confirmation.
            long needDia = m_InfoSecond.m_GachaInfo.price;
            fee.Add(Fee.Create(103, (int)needDia));

            UI.OpenMessageBox_UseDia(10000, LocalizationManager.Instance.GetTextValue(20020L), (int)needDia, (bool state) =>
            {
                if (state == true)
                {
                    if (DataManager.Instance.m_RecvUserData.m_nCash < needDia)
                    {
                        UI.OpenMessageBox(10000, 738, false, true, (bool result) =>
                        {
                            if (result == true)
                            {
                                UI.SetVisiblePanel<UIPanel_Shop>(true, (shop) =>
                                {
                                    if (shop != null)
                                    {
                                        shop.OpenDiamondShop();
                                    }
                                });
                            }
                        });
                        return;
                    }

                    WebPacketManager.Instance.Send_Packet_Gacha(m_InfoSecond.m_GachaInfo.code, fee);
                }
            });
        }
        else if (m_InfoSecond.m_GachaInfo.paymentTpe.Equals("honor") == true)
        {

            // A shortfall shows toast 741 before any dialog; otherwise the fee uses currency code
            // 104.
            long needHonor = m_InfoSecond.m_GachaInfo.price;
            if (DataManager.Instance.m_RecvUserData.m_nHonor < needHonor)
            {
                UI.OpenToastNotice(741);
                return;
            }

            fee.Add(Fee.Create(104, (int)needHonor));

            UI.OpenMessageBox_UseHonor(10000, LocalizationManager.Instance.GetTextValue(20020L), (int)needHonor, (bool state) =>
            {
                if (state == true)
                {
                    WebPacketManager.Instance.Send_Packet_Gacha(m_InfoSecond.m_GachaInfo.code, fee);
                }
            });
        }
    }
}

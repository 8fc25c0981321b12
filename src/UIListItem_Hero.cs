/*
 * Shows one hero in a reusable scroll-list cell and changes its look and tap behaviour to match
 * whichever panel is visible: hero management, the two deck-editing panels or the explore panels.
 * UpdateData reads the cell data and sets the portrait, grayscale, notice mark and enchant pips,
 * then calls CheckState to set the status overlays. A tap goes through OnButton_InsertHero and
 * hands the hero to the visible panel. A press held without dragging is tracked by OnButton_Press,
 * OnButton_Release, OnButton_MoveStart and Update, and opens details through OnButton_HeroInfo.
 * Both handlers use the m_HeroInfo stored by the last UpdateData, and OnButton_HeroInfo also reads
 * the m_Group_Use state that CheckState left behind.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.Linq.Expressions;
using Debug = UnityEngine.Debug;

//--------------------------------------------------------------------
// 메인 스트립트
//--------------------------------------------------------------------
public class UIListItem_Hero : UIReuseScrollViewCell
{
    /// <summary>
    /// m_Group_Empty and m_Group_Info are shown one at a time: Empty when the cell data has no
    /// hero, Info otherwise.
    /// </summary>
    public GameObject m_Group_Empty;
    public GameObject m_Group_Info;

    public UISprite m_Sprite_Tribe;             // 종족 아이콘

    public GameObject m_Group_NotUse;            // 미사용 상태
    public GameObject m_Group_Use;               // 사용중 
    public GameObject m_Group_eIng;              // 사용 불가 상태(자원채집 or 탐사대)

    public GameObject m_Object_Select;

    public UISprite m_Sprite_Hero;
    public UISprite m_Sprite_Class;             // 직업 클래스 이미지
    public UISprite m_Sprite_HeroFrame;         // 영웅 테두리
    public UISprite m_Sprite_ClassFrame;        // 클래스 아이콘 배경
    public GameObject m_Object_Notice;          // 알림 마크
    public UISprite m_Sprite_LimitBG;           // 각성 레벨 배경
    public GameObject[] m_Object_Limit;         // 각성 레벨

    /// <summary>
    /// Hero shown by this cell, replaced on each UpdateData; while it is null, every button handler
    /// and CheckState do nothing.
    /// </summary>
    RecvHeroInfo m_HeroInfo;                            // 정보
    /// <summary>
    /// Copied from the cell data only after the empty-hero check, so it stays -1 until the first
    /// update that carries a hero.
    /// </summary>
    public int m_ItemIndex = -1;
                                                        
    /// <summary>
    /// Copied from the cell data on each non-empty update; CheckState turns it into the visibility
    /// of m_Object_Select.
    /// </summary>
    bool m_Select;                                      // 선택 상태

    // 상세보기 버튼 
    bool isPressed = false;
    /// <summary>
    /// Set by OnButton_MoveStart so that a drag during a press stops the long-press timer in
    /// Update; cleared on release.
    /// </summary>
    bool isMove;     // 터치 이동
    /// <summary>
    /// Seconds counted since the last press while the finger has not moved; OnButton_Press resets
    /// it to zero.
    /// </summary>
    float timer = 0;

    //--------------------------------------------------------------------
    // 데이터 갱신
    public override void UpdateData(IReuseCellData CellData)
    {
        // Data of any other type returns early and leaves the cell showing whatever it showed
        // before.
        UIListItem_HeroCellData cellData = CellData as UIListItem_HeroCellData;
        if (cellData == null)
        {
            return;
        }

        // 데이터 세팅
        m_HeroInfo = cellData.m_HeroInfo;

        // An empty slot returns before CheckState runs, so the status overlays and select mark
        // keep their earlier state.
        if (m_HeroInfo == null)
        {
            m_Group_Empty.SetActive(true);
            m_Group_Info.SetActive(false);
            return;
        }

        // 종족 표시
        m_Sprite_Tribe.gameObject.SetActive(false);
        // Only sort type 2 shows the race icon; with any other sort type the icon stays hidden
        // after the line above.
        if (cellData.m_SortType.Equals(2) && m_Sprite_Tribe != null)
        {
            m_Sprite_Tribe.spriteName = CommonDefine.UI.Hero.GetRacial_Icon(m_HeroInfo.GetData_Race());
            m_Sprite_Tribe.gameObject.SetActive(true);
        }

        m_Group_Empty.SetActive(false);
        m_Group_Info.SetActive(true);
        // 선택 여부
        m_Select = cellData.m_Select;
        // 인덱스
        m_ItemIndex = cellData.m_Index;
        // 용 초상화
        m_Sprite_Hero.spriteName = string.Format("Square_{0}", m_HeroInfo.GetData_ModelCodeName());

        // The panels are checked in order, so when hero management is visible the deck and explore
        // branch is skipped. Only this view tells owned heroes from unowned ones: unowned heroes
        // are grayed, get the other class sprite and use the make-token amount instead of the
        // enchant-token amount.
        if (UI.IsVisiblePanel<UIPanel_HeroManage>())
        {
            // Token count the hero needs, compared below with the held token count. For example,
            // an owned hero needing 30 tokens shows the notice with 45 held and hides it with 20.
            int reqCount = 0;
            if (m_HeroInfo.m_Is_Have == true)
            {
                m_Sprite_Class.spriteName = CommonDefine.UI.Hero.GetJobClass_SpriteName(m_HeroInfo.GetData_Type(), false);
                m_Sprite_ClassFrame.GrayScale(false);
                m_Sprite_HeroFrame.GrayScale(false);
                m_Sprite_Hero.GrayScale(false);
                m_Sprite_LimitBG.GrayScale(false);
                reqCount = m_HeroInfo.GetData_TokenAmount();
            }
            else
            {
                m_Sprite_Class.spriteName = CommonDefine.UI.Hero.GetJobClass_SpriteName(m_HeroInfo.GetData_Type(), true);
                m_Sprite_ClassFrame.GrayScale(true);
                m_Sprite_HeroFrame.GrayScale(true);
                m_Sprite_Hero.GrayScale(true);
                m_Sprite_LimitBG.GrayScale(true);
                reqCount = m_HeroInfo.GetData_MakeTokenAmount();
            }

            // 알림 마크 표시를 위한 확인
            m_Object_Notice.SetActive(false);
            // The notice is only considered below the maximum enchant level; at the maximum it
            // stays hidden.
            if (m_HeroInfo.GetData_Enchant() < CommonDefine.Hero.MaxEnchantLevel())
            {
                // 돌파 강화 가능 여부 표시
                RecvItemInfo token = DataManager.Instance.m_RecvItemData.GetItemInfo_Token(m_HeroInfo.GetData_TokenCode());
                // If no token item of this hero's code is held, the notice stays hidden.
                if (token != null)
                {
                    if (token.m_nCount >= reqCount)
                    {
                        if (m_Object_Notice != null)
                        {
                            m_Object_Notice.SetActive(true);
                        }
                    }
                }
            }
       
        }
        // 덱 설정 / 영웅 관리 / PVP 설정
        else if (UI.IsVisiblePanel<UIPanel_DeckMode>() == true ||
                UI.IsVisiblePanel<UIPanel_DeckMode_AI>() == true ||
                UI.IsVisiblePanel<UIPanel_Explore>() == true ||
                UI.IsVisiblePanel<UIPanel_Explore_PopUP>() == true)
        {
            // 용 클래스
            m_Sprite_Class.spriteName = CommonDefine.UI.Hero.GetJobClass_SpriteName(m_HeroInfo.GetData_Type(), false);
            // The deck and explore views never gray a hero, so any grayscale left on a reused cell
            // is cleared here. If none of these panels is visible, grayscale and the class sprite
            // are left unchanged.
            m_Sprite_ClassFrame.GrayScale(false);
            m_Sprite_HeroFrame.GrayScale(false);
            m_Sprite_Hero.GrayScale(false);
            m_Sprite_LimitBG.GrayScale(false);
        }

        // 돌파 강화 상태 표시 - 기존 주문서강화에서 변경된 단계별 돌파 강화 추가에 따라 +로 표시되었던 부분에서 -로 변경
        for (int i = 0; i < CommonDefine.Hero.MaxEnchantLevel(); ++i)
        {
            // Lights the first Enchant entries of m_Object_Limit. For example, with a maximum of 5
            // and enchant 2, entries 0 and 1 are on and 2 to 4 are off. The array needs at least
            // MaxEnchantLevel entries or the indexing throws.
            if (m_HeroInfo.GetData_Enchant() > i)
            {
                m_Object_Limit[i].SetActive(true);
            }
            else
            {
                m_Object_Limit[i].SetActive(false);
            }
        }

        // 상태 표시
        CheckState();
    }

    //--------------------------------------------------------------------
    // 상태 표시
    private void CheckState()
    {
        // UpdateData calls this only with a hero. The guard makes a call with no hero change
        // nothing.
        if (m_HeroInfo != null)
        {
            // 초기화
            m_Group_NotUse.SetActive(false);
            m_Group_Use.SetActive(false);
            m_Group_eIng.SetActive(false);

            // The select mark is refreshed on every call, so a reused cell drops a selection it no
            // longer has.
            if (m_Select)
            {
                m_Object_Select.SetActive(true);
            }
            else
            {
                m_Object_Select.SetActive(false);
            }

            // Only the first visible panel in this order applies. m_Group_NotUse is turned on with
            // every other status overlay. With none of these panels visible, all overlays stay
            // off.
            if (UI.IsVisiblePanel<UIPanel_DeckMode>())
            {
                if (m_HeroInfo.m_Is_Use == true)
                {
                    m_Group_Use.SetActive(true);
                    m_Group_NotUse.SetActive(true);
                }

                if (m_HeroInfo.m_Is_eIng == true)
                {
                    m_Group_eIng.SetActive(true);
                    m_Group_NotUse.SetActive(true);
                }
            }
            else if (UI.IsVisiblePanel<UIPanel_DeckMode_AI>())
            {
                if (m_HeroInfo.m_Is_Use == true)
                {
                    m_Group_Use.SetActive(true);
                    m_Group_NotUse.SetActive(true);
                }

                // A hero already used by the AI deck shows NotUse, and the Use overlay set just
                // above is forced off. The in-progress flag is only checked when the hero is not
                // used by the AI deck.
                if (m_HeroInfo.m_Is_Used_AI == true)
                {
                    m_Group_NotUse.SetActive(true);
                    m_Group_Use.SetActive(false);
                }
                else if (m_HeroInfo.m_Is_eIng == true)
                {
                    m_Group_eIng.SetActive(true);
                    m_Group_NotUse.SetActive(true);
                }
            }
            else if (UI.IsVisiblePanel<UIPanel_Explore>())
            {
                if (m_HeroInfo.m_Is_Use == true)
                {
                    m_Group_Use.SetActive(true);
                    m_Group_NotUse.SetActive(true);
                }

                // A hero used for PVP gets the NotUse group without a Use or in-progress overlay
                // of its own.
                if (m_HeroInfo.m_Is_Used_PVP == true)
                {
                    m_Group_NotUse.SetActive(true);
                }

                if (m_HeroInfo.m_Is_eIng == true)
                {
                    m_Group_eIng.SetActive(true);
                    m_Group_NotUse.SetActive(true);
                }
            }
            else if (UI.IsVisiblePanel<UIPanel_HeroManage>())
            {
                if (m_HeroInfo.m_Is_Use == true)
                {
                    m_Group_Use.SetActive(true);
                    m_Group_NotUse.SetActive(true);
                }

                if (m_HeroInfo.m_Is_eIng == true)
                {
                    m_Group_eIng.SetActive(true);
                    m_Group_NotUse.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Handles a tap by sending the hero to the visible panel, checked in the same order as
    /// CheckState. Each panel's own refusal rules are checked inside its callback, so they read
    /// m_HeroInfo as it is when the callback runs.
    /// </summary>
    public void OnButton_InsertHero()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        if (m_HeroInfo != null)
        {
            // 매칭 중이면 알림
            if (UI.IsVisiblePanel<UIPanel_DeckMode>())
            {
                // While the PVP matching panel is visible, deck edits are refused with a message
                // box and no panel is asked for.
                if (UI.IsVisiblePanel<UIPanel_PVPBattleMatching>())
                {
                    UI.OpenMessageBox(10000, 20098, true);
                    return;
                }

                UI.GetPanel<UIPanel_DeckMode>(
                        (UIPanel_DeckMode panel) =>
                        {
                            if (panel != null)
                            {
                                // A hero that is in progress is refused with a toast; any other
                                // hero is inserted into the deck slot.
                                if (m_HeroInfo.m_Is_eIng == true)
                                {
                                    UI.OpenToastNotice(2425);
                                }
                                else
                                {
                                    panel.SetDeckEdit_SlotInsert_Hero(m_HeroInfo);
                                }
                            }
                        }
                        );
            }
            else if (UI.IsVisiblePanel<UIPanel_DeckMode_AI>())
            {
                if (UI.IsVisiblePanel<UIPanel_PVPBattleMatching>())
                {
                    UI.OpenMessageBox(10000, 20098, true);
                    return;
                }

                UI.GetPanel<UIPanel_DeckMode_AI>(
                        (UIPanel_DeckMode_AI panel) =>
                        {
                            if (panel != null)
                            {
                                if (m_HeroInfo.m_Is_eIng == true)
                                {
                                    UI.OpenToastNotice(2425);
                                }
                                else if (m_HeroInfo.m_Is_Used_AI == true)
                                {
                                    // A hero already used by the AI deck is refused with its own
                                    // toast, checked after the in-progress case.
                                    UI.OpenToastNotice(2309);
                                }
                                else
                                {
                                    panel.SetDeckEdit_SlotInsert_Hero(m_HeroInfo);
                                }
                            }
                        }
                        );
            }
            else if (UI.IsVisiblePanel<UIPanel_Explore>())
            {
                UI.GetPanel<UIPanel_Explore>(
                        (UIPanel_Explore panel) =>
                        {
                            if (panel != null)
                            {
                                // The explore panel refuses heroes that are in progress and heroes
                                // used for PVP, each with a different toast.
                                if (m_HeroInfo.m_Is_eIng == true)
                                {
                                    UI.OpenToastNotice(2424);
                                }
                                else if (m_HeroInfo.m_Is_Used_PVP == true)
                                {
                                    UI.OpenToastNotice(2423);
                                }
                                else
                                {
                                    panel.SetDeckEdit_SlotInsert_Hero(m_HeroInfo);
                                }
                            }
                        }
                        );
            }
            else if (UI.IsVisiblePanel<UIPanel_HeroManage>())
            {
                // In hero management a tap shows the panel with this hero, the same call
                // OnButton_HeroInfo makes.
                UI.SetVisiblePanel<UIPanel_HeroManage>(true,
                        (UIPanel_HeroManage uiPanel) =>
                        {
                            if (uiPanel != null)
                            {
                                uiPanel.SetHeroInfo(m_HeroInfo, false, false);
                            }
                        });
            }
        }
    }

    /// <summary>
    /// Opens hero details. It is called both as a button handler and from Update once a long press
    /// passes the time limit.
    /// </summary>
    public void OnButton_HeroInfo()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        if (m_HeroInfo != null)
        {
            if (UI.IsVisiblePanel<UIPanel_DeckMode>())
            {
                // Taken from the Use overlay that CheckState set, so the tooltip matches what the
                // cell shows rather than reading the hero flags again.
                bool use = m_Group_Use.activeSelf;
                // 우선순위 최상위까지 올린다.
                UI.SetVisiblePanel<UIPanel_Tooltip>(true,
                        (UIPanel_Tooltip uiPanel) =>
                        {
                            if (uiPanel != null)
                            {
                                uiPanel.SetHeroInfo(m_HeroInfo, use, true);
                            }
                            // Nested inside the tooltip callback, so the deck panel gets this
                            // hero's code only when that callback runs.
                            UI.GetPanel<UIPanel_DeckMode>((UIPanel_DeckMode panel) =>
                            {
                                if (panel != null)
                                {
                                    panel.SetData_Hero(false, m_HeroInfo.m_nCode);
                                }
                            });
                        });
            }
            else if (UI.IsVisiblePanel<UIPanel_DeckMode_AI>())
            {
                bool use = m_Group_Use.activeSelf;
                // 우선순위 최상위까지 올린다.
                UI.SetVisiblePanel<UIPanel_Tooltip>(true,
                        (UIPanel_Tooltip uiPanel) =>
                        {
                            if (uiPanel != null)
                            {
                                uiPanel.SetHeroInfo(m_HeroInfo, use, true);
                            }
                            UI.GetPanel<UIPanel_DeckMode_AI>((UIPanel_DeckMode_AI panel) =>
                            {
                                if (panel != null)
                                {
                                    panel.SetData_Hero(false, m_HeroInfo.m_nCode);
                                }
                            });
                        });
            }
            else if (UI.IsVisiblePanel<UIPanel_Explore>())
            {
                bool use = m_Group_Use.activeSelf;
                // 우선순위 최상위까지 올린다.
                UI.SetVisiblePanel<UIPanel_Tooltip>(true,
                        (UIPanel_Tooltip uiPanel) =>
                        {
                            if (uiPanel != null)
                            {
                                // Explore passes false as the third tooltip argument, where both
                                // deck panels pass true.
                                uiPanel.SetHeroInfo(m_HeroInfo, use, false);
                            }
                            UI.GetPanel<UIPanel_Explore>((UIPanel_Explore panel) =>
                            {
                                if (panel != null)
                                {
                                    panel.SetData_Hero(false, m_HeroInfo.m_nCode);
                                }
                            });
                        });
            }
            else if (UI.IsVisiblePanel<UIPanel_HeroManage>())
            {
                UI.SetVisiblePanel<UIPanel_HeroManage>(true,
                        (UIPanel_HeroManage uiPanel) =>
                        {
                            if (uiPanel != null)
                            {
                                uiPanel.SetHeroInfo(m_HeroInfo, false, false);
                            }
                        });
            }
        }
    }

    /// <summary>
    /// Starts long-press timing from zero. Update counts only while isPressed is set and isMove is
    /// not.
    /// </summary>
    public void OnButton_Press()
    {
        isPressed = true;
        timer = 0;
    }

    /// <summary>
    /// Clears both flags, so the next press starts fresh even if the last one turned into a drag.
    /// </summary>
    public void OnButton_Release()
    {
        isPressed = false;
        isMove = false;
    }

    public void OnButton_MoveStart()
    {
        isMove = true;
    }

    /// <summary>
    /// Adds frame time while pressed and not dragged. Once the time passes Button_Press_Time,
    /// isPressed is cleared so details open only once per press. For example, with a limit of 0.5
    /// seconds at 60 frames per second, details open on about the 31st frame.
    /// </summary>
    private void Update()
    {
        if (isPressed == true && isMove == false)
        {
            timer += Time.deltaTime;
            if (timer > CommonDefine.UI.Button_Press_Time)
            {
                isPressed = false;
                OnButton_HeroInfo();
            }
        }
    }
}

//--------------------------------------------------------------------
// 스크롤 뷰 정보
//--------------------------------------------------------------------
public class UIListItem_HeroCellData : IReuseCellData
{
    /// <summary>
    /// Read and written through the Index property below.
    /// </summary>
    public int m_Index;

    /// <summary>
    /// A null hero makes the cell show its empty group.
    /// </summary>
    public RecvHeroInfo m_HeroInfo;
    public bool m_Select;
    /// <summary>
    /// UpdateData shows the race icon only when this is 2.
    /// </summary>
    public int m_SortType;

    /// <summary>
    /// Stores each argument as given, with no checks.
    /// </summary>
    public UIListItem_HeroCellData(int index, RecvHeroInfo data, bool select, int sortType)
    {
        this.m_Index = index;
        this.m_HeroInfo = data;

        this.m_Select = select;
        this.m_SortType = sortType;
    }
    public int Index
    {
        get
        {
            return m_Index;
        }
        set
        {
            m_Index = value;
        }
    }
}

/*
 * Shows one deck's heroes, units and crests through three slot widgets. The deck comes either from
 * the local deck list in DataManager, addressed by the zero-based m_DeckIndex, or from a deck
 * object passed in, such as a ranking or guild member's deck. Index-based refreshes also update
 * the deck name, the page marker and the page backgrounds through SetData_DeckName and DeckPageBG.
 * Before leaving a deck, the prev and next buttons check that it has every hero slot filled and at
 * least one unit, then either hand the switch to the visible deck-mode panel or move m_DeckIndex
 * themselves. Renaming and buying a deck slot send packets through WebPacketManager.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class UI_DeckInfo : MonoBehaviour
{
    /// <summary>
    /// One background per deck page. DeckPageBG shows each one whose page number is at or past the
    /// count of owned decks, so these cover pages not yet bought.
    /// </summary>
    public GameObject[] m_Object_Page_BG = null;
	public UISprite m_Sprite_Page_Prev_Button = null;
	public UISprite m_Sprite_Page_Next_Button = null;

    public GameObject m_Group_EditDeck = null;

    public UISlot_DeckHero m_SlotDeckHero = null;

    public UISlot_DeckUnit m_SlotDeckUnit = null;

    public UISlot_DeckCrest m_SlotDeckCrest = null;

    /// <summary>
    /// Page marker, placed at x = m_DeckIndex * 24 - 48 wherever the index changes.
    /// </summary>
    public Transform m_Transform_Page_Select = null;

    public UILabel m_Label_DeckName = null;

    public UIInput m_Input_DeckName = null;

    /// <summary>
    /// Enabled only while the deck-mode panel is visible (see SetDeckInfo(bool, bool)), so the name
    /// input takes touches only there.
    /// </summary>
    public BoxCollider m_Collider_Input = null;

    public GameObject m_Group_BG = null;

    /// <summary>
    /// Zero-based position of the shown deck in the local deck list. The user's used-deck number is
    /// one-based, so index 0 is deck 1.
    /// </summary>
    int m_DeckIndex = 0;
    public int GetDeckIndex() { return m_DeckIndex;}

    /// <summary>
    /// Shows a deck object directly and leaves m_DeckIndex, the name and the page marker untouched.
    /// Hero and unit refreshes are passed as callbacks to the slots' SetData methods, while the
    /// crest slot is refreshed at once.
    /// </summary>
    public void SetDeckInfo(RecvDeckInfo info)
    {
        // Group_BG
        m_Group_BG.SetActive(true);

        // hero
        if (m_SlotDeckHero != null)
        {
            m_SlotDeckHero.SetData_DeckHero(() =>
            {
                m_SlotDeckHero.Refresh_DeckHero(info);
            });
        }

        // unit
        if (m_SlotDeckUnit != null)
        {
            m_SlotDeckUnit.SetData_DeckUnit(() =>
            {
                m_SlotDeckUnit.Set_DeckUnit(info.m_ListUnitInfo);
            });
        }

        // crest
        if (m_SlotDeckCrest != null)
        {
            m_SlotDeckCrest.Refresh_DeckCrest(info);
        }
    }

    public void SetDeckInfo(bool viewDeckName = true, bool viewBG = true)
    {
        // The name input takes touches only inside the deck-mode panel.
        if (UI.IsVisiblePanel<UIPanel_DeckMode>() == true)
            m_Collider_Input.enabled = true;
        else if(m_Collider_Input != null)
            m_Collider_Input.enabled = false;


        m_Group_EditDeck.SetActive(viewDeckName);

        // m_nUsedDeck is one-based: used deck 3 gives index 2.
        m_DeckIndex = DataManager.Instance.m_RecvUserData.m_nUsedDeck - 1;

        // Pages sit 24 units apart around index 2: index 0 is at -48, index 2 at 0 and index 4 at
        // 48.
        if(m_Transform_Page_Select != null)
            m_Transform_Page_Select.localPosition = new Vector3((m_DeckIndex * 24) - 48, 0, 0);

        SetData_DeckName();
        DeckPageBG(m_DeckIndex);

        // Group_BG
        m_Group_BG.SetActive(viewBG);

        // hero
        if (m_SlotDeckHero != null)
        {
            m_SlotDeckHero.SetData_DeckHero(() =>
            {
                m_SlotDeckHero.Refresh_DeckHero(m_DeckIndex, true);
            });
        }
        
        // unit
        if (m_SlotDeckUnit != null)
        {
            m_SlotDeckUnit.SetData_DeckUnit(() =>
            {
                m_SlotDeckUnit.Set_DeckUnit(m_DeckIndex);
            });
        }

        // crest
        if (m_SlotDeckCrest != null)
        {
            m_SlotDeckCrest.Refresh_DeckCrest(m_DeckIndex);
        }
    }

    /// <summary>
    /// Shows another player's ranking deck. The equipment lists eq1, eq2 and eq3 are packed in that
    /// order, one per hero, and the hero list hs also feeds the crest slot. The edit group is
    /// hidden here.
    /// </summary>
    public void SetDeckInfo(PVPRankInfo userinfo)
    {
        m_Group_EditDeck.SetActive(false);

        // hero
        if (m_SlotDeckHero != null)
        {
            m_SlotDeckHero.SetData_DeckHero(() =>
            {
                List<List<long>> list = new List<List<long>>();
                list.Add(userinfo.eq1);
                list.Add(userinfo.eq2);
                list.Add(userinfo.eq3);
                m_SlotDeckHero.Refresh_RankingDeckHero(userinfo.hs, list);
            });
        }
        
        // unit
        if (m_SlotDeckUnit != null)
        {
            m_SlotDeckUnit.SetData_DeckUnit(() =>
            {
                m_SlotDeckUnit.Refresh_DeckUnit(userinfo.us);
            });
        }

        // crest
        if (m_SlotDeckCrest != null)
        {
            m_SlotDeckCrest.Refresh_DeckCrest(userinfo.hs);
        }
    }

    /// <summary>
    /// Same shape as the ranking overload, but fed from a guild member's deck fields.
    /// </summary>
    public void SetDeckInfo(RecvGuildUserInfo info)
    {
        m_Group_EditDeck.SetActive(false);

        // hero
        if (m_SlotDeckHero != null)
        {
            m_SlotDeckHero.SetData_DeckHero(() =>
            {
                List<List<long>> list = new List<List<long>>();
                list.Add(info.m_Deck_Hero1_Equip);
                list.Add(info.m_Deck_Hero2_Equip);
                list.Add(info.m_Deck_Hero3_Equip);
                m_SlotDeckHero.Refresh_RankingDeckHero(info.m_Deck_Hero_List, list);
            });
        }

        // unit
        if (m_SlotDeckUnit != null)
        {
            m_SlotDeckUnit.SetData_DeckUnit(() =>
            {
                m_SlotDeckUnit.Refresh_DeckUnit(info.m_Deck_Unit_List);
            });
        }

        // crest
        if (m_SlotDeckCrest != null)
        {
            m_SlotDeckCrest.Refresh_DeckCrest(info.m_Deck_Hero_List);
        }
    }

    /// <summary>
    /// Unlike SetDeckInfo(RecvDeckInfo), refreshes the slots directly with no SetData callbacks,
    /// and shows the edit group rather than the background group.
    /// </summary>
    public void RefreshDeckInfo(RecvDeckInfo deck)
    {
        m_Group_EditDeck.SetActive(true);

        if (m_SlotDeckHero != null)
        {
            m_SlotDeckHero.Refresh_DeckHero(deck.m_ListHeroTableID);
        }

        if (m_SlotDeckUnit != null)
        {
            m_SlotDeckUnit.Set_DeckUnit(deck.m_ListUnitInfo);
        }

        if (m_SlotDeckCrest != null)
        {
            m_SlotDeckCrest.Refresh_DeckCrest(deck);
        }
    }

    /// <summary>
    /// With lastDeck it jumps to the newest owned deck: with 3 decks the index becomes 2 and the
    /// marker lands at 0. Otherwise it redraws the current m_DeckIndex.
    /// </summary>
    public void RefreshDeckInfo(bool lastDeck)
    {
        m_Group_EditDeck.SetActive(true);

        if (lastDeck)
        {
            m_DeckIndex = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfoCount() - 1;
        }

        if (m_Transform_Page_Select != null)
            m_Transform_Page_Select.localPosition = new Vector3((m_DeckIndex * 24) - 48, 0, 0);

        SetData_DeckName();
        DeckPageBG(m_DeckIndex);

        if (m_SlotDeckHero != null)
        {
            m_SlotDeckHero.Refresh_DeckHero(m_DeckIndex, true);
        }

        if (m_SlotDeckUnit != null)
        {
            m_SlotDeckUnit.Set_DeckUnit(m_DeckIndex);
        }

        if (m_SlotDeckCrest != null)
        {
            m_SlotDeckCrest.Refresh_DeckCrest(m_DeckIndex);
        }
    }

    /// <summary>
    /// Redraws the deck at index after a save. It also moves the page marker, which
    /// RefreshDeckInfo(int) leaves to its callers.
    /// </summary>
    public void SaveAfterDeckInfo(int index)
    {
        m_Group_EditDeck.SetActive(true);

        m_DeckIndex = index;

        if (m_Transform_Page_Select != null)
            m_Transform_Page_Select.localPosition = new Vector3((m_DeckIndex * 24) - 48, 0, 0);

        SetData_DeckName();
        DeckPageBG(m_DeckIndex);

        if (m_SlotDeckHero != null)
        {
            m_SlotDeckHero.Refresh_DeckHero(m_DeckIndex, true);
        }

        if (m_SlotDeckUnit != null)
        {
            m_SlotDeckUnit.Set_DeckUnit(m_DeckIndex);
        }

        if (m_SlotDeckCrest != null)
        {
            m_SlotDeckCrest.Refresh_DeckCrest(m_DeckIndex);
        }
    }

    /// <summary>
    /// Covers pages past the owned decks and picks the next button's look for deckIndex.
    /// </summary>
    private void DeckPageBG(int deckIndex)
    {
        int deckCount = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfoCount();

        // Example: with 3 owned decks and 5 backgrounds, backgrounds 0 to 2 are hidden and 3 to 4
        // are shown.
        for (int i = 0; i < m_Object_Page_BG.Length; i++)
        {
            if (i < deckCount)
            {
                m_Object_Page_BG[i].SetActive(false);
            }
            else
            {
                m_Object_Page_BG[i].SetActive(true);
            }
        }
		
		//  다음 페이지 버튼 
		if(m_Sprite_Page_Prev_Button != null)
			m_Sprite_Page_Prev_Button.color = new Color32(255, 255, 255, 255);
		
		// Both buttons are reset to opaque before the checks below, so a dimming from an earlier
		// call does not carry over.
		if(m_Sprite_Page_Next_Button != null)
			m_Sprite_Page_Next_Button.color = new Color32(255, 255, 255, 255);

		// On the last owned deck, with room for more, Next becomes a plus button that offers a new
		// slot. With a max of 5 and 3 decks, index 2 gives 3 <= 3 and 3 < 5, so the plus shows;
		// index 1 gives the normal next sprite.
		if( deckCount <= deckIndex + 1 && deckIndex + 1 < CommonDefine.CommonInfo.GetDeckMaxDeckCount() )
		{
			if(m_Sprite_Page_Next_Button != null)
				m_Sprite_Page_Next_Button.spriteName = "Common_Btn_Deck_Plus";
		}
		else
		{
			if(m_Sprite_Page_Next_Button != null)
				m_Sprite_Page_Next_Button.spriteName = "Common_Btn_Deck_Next";
		}

		// Once deckIndex + 1 reaches the max deck count, the next button is drawn at alpha 120 of
		// 255. With a max of 5 this happens at index 4.
		if( deckIndex + 1 >= CommonDefine.CommonInfo.GetDeckMaxDeckCount() )
		{
			if(m_Sprite_Page_Next_Button != null)
				m_Sprite_Page_Next_Button.color = new Color32(255, 255, 255, 120);

			else if(deckIndex <= 0 && m_Sprite_Page_Prev_Button != null)
			    m_Sprite_Page_Prev_Button.color = new Color32(255, 255, 255, 120);
		}
    }

    /// <summary>
    /// Redraws the name, page backgrounds and all slots for index but does not move the page
    /// marker. OnButton_Deck_Prev and OnButton_Deck_Next set the marker before calling this.
    /// </summary>
    public void RefreshDeckInfo(int index)
    {
        m_Group_EditDeck.SetActive(true);

        m_DeckIndex = index;

        SetData_DeckName();
        DeckPageBG(m_DeckIndex);

        if (m_SlotDeckHero != null)
        {
            m_SlotDeckHero.Refresh_DeckHero(m_DeckIndex, true);
        }

        if (m_SlotDeckUnit != null)
        {
            m_SlotDeckUnit.Set_DeckUnit(m_DeckIndex);
        }

        if (m_SlotDeckCrest != null)
        {
            m_SlotDeckCrest.Refresh_DeckCrest(m_DeckIndex);
        }
    }

    /// <summary>
    /// Validates the typed name, then saves it. An unchanged name sends nothing. An empty name or
    /// one with a space clears both field and label. A name shorter than 2 or longer than 6
    /// characters is put back to the stored name. Each rejection shows its own toast.
    /// </summary>
    public void SetDeckEdit_Name()
    {
        RecvDeckInfo Deck = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(m_DeckIndex);
        if (Deck != null)
        {
            if (Deck.m_DeckName.Equals(m_Input_DeckName.value) == true)
            {
                return;
            }

            if (m_Input_DeckName.value.Equals(string.Empty) == true ||
                m_Input_DeckName.value.Contains(" ") == true)
            {
                m_Input_DeckName.value = string.Empty;
                m_Label_DeckName.text = string.Empty;

                UI.OpenToastNotice(20402);
                return;
            }

            // 수정하고자 하는 것이 명칭 글자 수 제한을 벗어나는 경우
            if(m_Input_DeckName.value.Length < 2 || m_Input_DeckName.value.Length > 6)
            {
                m_Input_DeckName.value = Deck.m_DeckName;
                m_Label_DeckName.text = Deck.m_DeckName;
                
                UI.OpenToastNotice(20405);
                return;
            }
            
            // The local deck is renamed before the packet goes out, so the label shows the new
            // name at once.
            Deck.SetDeckName(m_Input_DeckName.value);

            m_Label_DeckName.text = m_Input_DeckName.value;
            
            WebPacketManager.Instance.Send_Packet_SaveDeckName(Deck);
        }
    }

    // 덱 슬롯 추가 
    public void Callback_AddDeckSlot(bool state)
    {
        // state is the message box answer; declining does nothing.
        if (state == true)
        {
            // The price is the new deck's slot (m_DeckIndex + 1), the same argument used for the
            // price shown in the message box.
            int needGold = CommonDefine.CommonInfo.GetDeckAddNeedGold(m_DeckIndex + 1);
            
             // 필요골드 체크
            if (DataManager.Instance.m_RecvUserData.m_nGold < needGold)
            {
                UI.OpenToastNotice(20045);
                return;
            }
            
            // The new deck starts as a copy of the shown deck and is named with its one-based
            // number. Buying from index 2 (deck 3) formats the name with 4.
            RecvDeckInfo deck = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(m_DeckIndex);
            string DECK_NAME = string.Format(LocalizationManager.Instance.GetTextValue(10011), m_DeckIndex + 2);
            RecvDeckInfo newDeck = new RecvDeckInfo(deck);
            newDeck.SetDeckName( DECK_NAME );

            List<Fee> fee = new List<Fee>();
            fee.Add(Fee.Create(101, needGold));

            WebPacketManager.Instance.Send_Packet_AddDeckInfo(newDeck, fee);
        }
    }

    /// <summary>
    /// 덱 이름을 입력하는 기능입니다.
    /// 번역 기능이 없으므로, 문자열 길이를 체크하여 문장을 잘라야 합니다.
    /// </summary>
    public void onChangeInput()
    {
        string value = m_Input_DeckName.value;
        string inputStr = string.Empty;
        int len = 0;

        // Characters in U+AC00..U+D7AF (Hangul syllables) count 2 and all others count 1. A
        // character is kept only while the running total stays at or under 12. Because the total
        // only grows, everything after the first overflow is dropped: "abc" plus 5 syllables keeps
        // 3 + 4*2 = 11 and drops the fifth syllable.
        foreach (char item in value)
        {
            if(item >= 0xAC00 && item <= 0xD7AF)
            {
                len += 2;
            }
            else
            {
                len += 1;
            }

            if(len <= 12)
            {
                inputStr += item;
            }
        }

        // The field is capped at 6 syllables or 12 other characters. SetDeckEdit_Name still
        // refuses names over 6 characters, so 7 to 12 Latin characters pass here but are refused
        // there.
        m_Input_DeckName.value = inputStr;
    }
    
    /// <summary>
    /// Moves to the previous deck, but only if the current deck is complete.
    /// </summary>
    public void OnButton_Deck_Prev()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);
        
		// 사용하고자 하는 덱 선택 버튼 인터렉션 
		if(m_DeckIndex <= 0)
		{
			return;
		}

        // emptyIndex holds the current deck's ID when a check fails and 0 otherwise. Any hero
        // table ID of 0 marks an empty hero slot and blocks leaving.
        int emptyIndex = 0;
        for (int i = 0; i < DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(m_DeckIndex).m_ListHeroTableID.Count; i++)
        {
            if (DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(m_DeckIndex).m_ListHeroTableID[i].Equals(0) == true)
            {
                emptyIndex = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(m_DeckIndex).m_nDeckID;
                break;
            }
        }
        // Message 20040 is formatted with the deck ID of the incomplete deck.
        if (emptyIndex.Equals(0) == false)
        {
            UI.OpenMessageBox( 10000,
                               string.Format(LocalizationManager.Instance.GetTextValue(20040), emptyIndex),
                               true,
                               true);
            return;
        }

        // A deck with no units is blocked too, with message 20087.
        if (DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(m_DeckIndex).m_ListUnitInfo.Count <= 0)
        {
            emptyIndex = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(m_DeckIndex).m_nDeckID;
        }
        if (emptyIndex.Equals(0) == false)
        {
            UI.OpenMessageBox( 10000,
                               string.Format(LocalizationManager.Instance.GetTextValue(20087), emptyIndex),
                               true);
            return;
        }

		// 부모 패널 기준으로 패널 구조 파악하여 처리 방식 진행
        if (UI.IsVisiblePanel<UIPanel_DeckMode>() == true)
        {
            // Switching decks is refused while a PVP match is being searched for.
            if (UI.IsVisiblePanel<UIPanel_PVPBattleMatching>() == true)
            {
                UI.OpenMessageBox( 10000,
                                   20098,
                                   true );
                return;
            }

            UI.GetPanel<UIPanel_DeckMode>( (panel) =>
            {
                if (panel != null)
                {
                    // The used-deck number is one-based, so m_DeckIndex itself is the number of
                    // the previous deck: index 2 (deck 3) selects deck 2.
                    panel.OnButton_SaveDeck(m_DeckIndex, false);
                    DataManager.Instance.m_RecvUserData.SetChangeUserUseDeck(m_DeckIndex);
                    panel.SetSort();
                }
            });
        }
        else if (UI.IsVisiblePanel<UIPanel_DeckMode_AI>() == true)
        {
            // In AI mode, during matching, the view moves here without a save. Otherwise the AI
            // panel's save is called.
            if (UI.IsVisiblePanel<UIPanel_PVPBattleMatching>() == true)
            {
                // 덱인덱스 -1 (index랑 대응 되기 때문에 -1)
                m_DeckIndex = m_DeckIndex - 1;

                if (m_Transform_Page_Select != null)
                    m_Transform_Page_Select.localPosition = new Vector3((m_DeckIndex * 24) - 48, 0, 0);

                // 덱 정보 세팅
                RefreshDeckInfo(m_DeckIndex);
            }
            else
            {
                UI.GetPanel<UIPanel_DeckMode_AI>( (panel) =>
                {
                    if (panel != null)
                    {
                        panel.OnButton_SaveDeck(m_DeckIndex, false);
                    }
                });
            }
        }
        else
        {
            // 덱인덱스 -1 (index랑 대응 되기 때문에 -1)
            m_DeckIndex = m_DeckIndex - 1;

            // Outside the deck-mode panels only the view moves; nothing is saved or sent.
            if (m_Transform_Page_Select != null)
                m_Transform_Page_Select.localPosition = new Vector3((m_DeckIndex * 24) - 48, 0, 0);

            // 덱 정보 세팅
            RefreshDeckInfo(m_DeckIndex);
        }
    }

    public void OnButton_Deck_Next()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);
		
        // At the last allowed page there is no next deck.
        if ( m_DeckIndex >= CommonDefine.CommonInfo.GetDeckMaxDeckCount() - 1 )
        {
            return;
        }
        else
        {
            int emptyIndex = 0;
            for (int i = 0; i < DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(m_DeckIndex).m_ListHeroTableID.Count; i++)
            {
                if (DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(m_DeckIndex).m_ListHeroTableID[i].Equals(0) == true)
                {
                    emptyIndex = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(m_DeckIndex).m_nDeckID;
                    break;
                }
            }

            if (emptyIndex.Equals(0) == false)
            {
                UI.OpenMessageBox( 10000,
                                   string.Format(LocalizationManager.Instance.GetTextValue(20040), emptyIndex),
                                   true,
                                   true);
                return;
            }
            else
            {

                if (DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(m_DeckIndex).m_ListUnitInfo.Count <= 0)
                {
                    emptyIndex = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(m_DeckIndex).m_nDeckID;
                }
                if (emptyIndex.Equals(0) == false)
                {
                    UI.OpenMessageBox(10000,
                                      string.Format(LocalizationManager.Instance.GetTextValue(20087), emptyIndex),
                                      true);
                    return;
                }
            }
        }

        // 부모 패널 기준으로 패널 구조 파악하여 처리 방식 진행
        if (UI.IsVisiblePanel<UIPanel_DeckMode>() == true)
        {
            if (UI.IsVisiblePanel<UIPanel_PVPBattleMatching>() == true)
            {
                UI.OpenMessageBox( 10000,
                                   20098,
                                   true );
                return;
            }

            // 마지막 덱일 경우에 덱 확장 요구
            if (m_DeckIndex >= DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfoCount() - 1 )
            {
                // On the last owned deck, Next offers to buy a new deck. Callback_AddDeckSlot runs
                // with the player's answer, and the shown price uses the same argument as the
                // charge there.
                int needGold = CommonDefine.CommonInfo.GetDeckAddNeedGold(m_DeckIndex + 1);
                string message = LocalizationManager.Instance.GetTextValue(20023);

                UI.OpenMessageBox_UseGold(10009,
                                          message,
                                          needGold, 0,
                                          Callback_AddDeckSlot);
            }
            else
            {
                UI.GetPanel<UIPanel_DeckMode>( (panel) =>
                {
                    if (panel != null)
                    {
                        panel.OnButton_SaveDeck(m_DeckIndex, true);
                        // The one-based number of the next deck is m_DeckIndex + 2: index 1 (deck
                        // 2) selects deck 3.
                        DataManager.Instance.m_RecvUserData.SetChangeUserUseDeck(m_DeckIndex + 2);
                        panel.SetSort();
                    }
                });
            }
        }
        else if (m_DeckIndex >= DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfoCount() - 1 )
        {
            // Outside deck mode no purchase is offered, so the last owned deck is the end.
            return;
        }
        else
        {
            // 덱인덱스 +1 (index랑 대응 되기 때문에 +1 해준다)
            m_DeckIndex = m_DeckIndex + 1;

            if (m_Transform_Page_Select != null)
                m_Transform_Page_Select.localPosition = new Vector3((m_DeckIndex * 24) - 48, 0, 0);

            // 덱 정보 세팅
            RefreshDeckInfo(m_DeckIndex);
        }
    }
    

    /// <summary>
    /// Crests are refreshed together with heroes because the crest slot is fed from hero data; the
    /// ranking and guild overloads pass the hero list to it.
    /// </summary>
    public void RefreshDeckInfo_Hero(RecvDeckInfo deck)
    {
        if (m_SlotDeckHero != null)
        {
            m_SlotDeckHero.Refresh_DeckHero(deck);
        }

        if (m_SlotDeckCrest != null)
        {
            m_SlotDeckCrest.Refresh_DeckCrest(deck);
        }
    }

    /// <summary>
    /// The index overloads change m_DeckIndex but leave the name, marker and page backgrounds as
    /// they were.
    /// </summary>
    public void RefreshDeckInfo_Hero(int index)
    {
        m_DeckIndex = index;
        if (m_SlotDeckHero != null)
        {
            m_SlotDeckHero.Refresh_DeckHero(m_DeckIndex, true);
        }

        if (m_SlotDeckCrest != null)
        {
            m_SlotDeckCrest.Refresh_DeckCrest(m_DeckIndex);
        }
    }

    public void RefreshDeckInfo_Unit(RecvDeckInfo deck)
    {
        if (m_SlotDeckUnit != null)
        {
            m_SlotDeckUnit.Set_DeckUnit(deck.m_ListUnitInfo);
        }
    }

    public void RefreshDeckInfo_Unit(int index)
    {
        m_DeckIndex = index;
        if (m_SlotDeckUnit != null)
        {
            m_SlotDeckUnit.Set_DeckUnit(m_DeckIndex);
        }
    }

    public void RefreshDeckInfo_Crest(RecvDeckInfo deck)
    {
        if (m_SlotDeckCrest != null)
        {
            m_SlotDeckCrest.Refresh_DeckCrest(deck);
        }
    }

    public void RefreshDeckInfo_Crest(int index)
    {
        m_DeckIndex = index;
        if (m_SlotDeckCrest != null)
        {
            m_SlotDeckCrest.Refresh_DeckCrest(m_DeckIndex);
        }
    }

    public void SetData_DeckName()
    {
        RecvDeckInfo deck = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(m_DeckIndex);
        
        // The field is cleared first. If there is no deck at m_DeckIndex, the input stays empty
        // while the label keeps its old text.
        if ( m_Input_DeckName != null )
            m_Input_DeckName.value = string.Empty;

        if (deck != null)
        {
            if ( m_Label_DeckName != null )
                m_Label_DeckName.text = deck.m_DeckName;
            
            if ( m_Input_DeckName != null )
                m_Input_DeckName.value = deck.m_DeckName;
        }
    }

    public string GetData_DeckName()
    {
        RecvDeckInfo deck = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(m_DeckIndex);
        if (deck != null)
        {
            return deck.m_DeckName;
        }
        else
        {
            // If there is no deck at m_DeckIndex, this returns whatever the label shows.
            return m_Label_DeckName.text;
        }
    }
}

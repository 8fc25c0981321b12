/*
 * Handles server replies for deck edits. Each method returns at once on an empty packet, parses it
 * as Recv_DeckInfo and acts only when rs equals ResultCode.Success. It stores the reply's system
 * data first, then the deck fields that reply carries. Replies that change what is shown reach
 * open panels through UI.GetPanel callbacks, which skip a null panel. Recv_Packet_SetDeck can
 * chain into a use-deck request, whose reply is handled by Recv_Packet_SaveUseDeck.
 */
using System;
using UnityEngine;

public partial class WebPacketManager : MonoBehaviour{
    public void Recv_Packet_SetDeck( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_DeckInfo result = JsonHelper.Deserialize<Recv_DeckInfo>(packet);
        if(result.rs.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(result.sys);
            // When the tooltip panel is on screen it takes the result. Otherwise the saved deck is
            // made the deck in use by sending its id. Exactly one of the two follow-ups runs.
            if(UI.IsVisiblePanel<UIPanel_Tooltip>()) {
                UI.GetPanel<UIPanel_Tooltip>(panel => {
                    if(panel != null) {
                        panel.RecvSaveDeck();
                    }
                });
            } else {
                Send_Pack_SaveUseDeck(result.deck.did);
            }
        } else {
            return;
        }
    }


    public void Recv_Packet_SaveDeck( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_DeckInfo data = JsonHelper.Deserialize<Recv_DeckInfo>(packet);
        if(data.rs.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(data.sys);
            UI.GetPanel<UIPanel_DeckMode>(panel => {
                if(panel != null) {
                    panel.Recv_SaveDeck(data.deck.did);
                }
            });
        } else {
            return;
        }
    }


    public void Recv_Packet_AddDeck( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_DeckInfo result = JsonHelper.Deserialize<Recv_DeckInfo>(packet);
        if(result.rs.Equals(ResultCode.Success)) {
            // Stores the new deck and the user properties, then marks the new deck id as the one
            // in use. Only then does the deck panel redraw with true; the name-change reply passes
            // false instead.
            DataManager.Instance.m_RecvDeckData.SetData(result.deck);
            DataManager.Instance.m_RecvUserData.SetUserProperty(result.user);
            DataManager.Instance.m_RecvUserData.SetChangeUserUseDeck(result.deck.did);
            UI.GetPanel<UIPanel_DeckMode>(panel => {
                if(panel != null) {
                    panel.RefreshDeckInfo(true);
                }
            });
        } else {
            return;
        }
    }


    public void Recv_Packet_SaveDeckHeroes( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_DeckInfo result = JsonHelper.Deserialize<Recv_DeckInfo>(packet);
        if(result.rs.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(result.sys);
            // Only the hero list hs of deck did is passed on here. Unlike the save and name
            // replies, no panel is told.
            DataManager.Instance.m_RecvDeckData.SetChangeDeckHero(result.deck.did, result.deck.hs);
        } else {
            return;
        }
    }


    public void Recv_Packet_SaveDeckUnits( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_DeckInfo result = JsonHelper.Deserialize<Recv_DeckInfo>(packet);
        if(result.rs.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(result.sys);
            // The unit list us of deck did is passed on the same way, and again no panel is told.
            DataManager.Instance.m_RecvDeckData.SetChangeDeckUnit(result.deck.did, result.deck.us);
        } else {
            return;
        }
    }


    public void Recv_Packet_SaveCrest( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_DeckInfo result = JsonHelper.Deserialize<Recv_DeckInfo>(packet);
        if(result.rs.Equals(ResultCode.Success)) {
            // A successful crest save only refreshes system data; the reply's deck fields go
            // unread.
            DataManager.Instance.m_RecvSystemData.SetData(result.sys);
        } else {
            return;
        }
    }


    public void Recv_Packet_SaveDeckName( string packet) {
        if(string.IsNullOrEmpty(packet)) {
            return;
        }
        Recv_DeckInfo result = JsonHelper.Deserialize<Recv_DeckInfo>(packet);
        if(result.rs.Equals(ResultCode.Success)) {
            DataManager.Instance.m_RecvSystemData.SetData(result.sys);
            DataManager.Instance.m_RecvDeckData.SetChangeDeckName(result.deck.did, result.deck.name);
            // string.Format fills text 20009 with the deck id as {0} and the deck name as {1},
            // taken from the reply.
            string message = string.Format(LocalizationManager.Instance.GetTextValue(20009), result.deck.did, result.deck.name);
            UI.OpenMessageBox(10008, message, true, false, false, state => {
                // The deck panel redraws only when the message box callback reports true.
                if(state) {
                    UI.GetPanel<UIPanel_DeckMode>(panel => {
                        if(panel != null) {
                            panel.RefreshDeckInfo(false);
                        }
                    });
                }
            });
        } else {
            return;
        }
    }
}

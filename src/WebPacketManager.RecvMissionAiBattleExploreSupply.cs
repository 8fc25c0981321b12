/*
 * Handles server responses for missions, growth missions, AI battles, explorations, supply
 * dispatch slots and gacha draws. Each handler takes the raw JSON string and returns at once when
 * it is null or empty. It then deserializes the string with JsonHelper into a typed response and
 * acts only when rs equals ResultCode.Success; any other rs is ignored. On success, data.sys is
 * stored in DataManager.Instance.m_RecvSystemData first, then the rest of the response goes into
 * the matching DataManager stores, and only then are UI panels asked to refresh, so panel
 * callbacks read the updated data. Reward handlers work out gained amounts from the cached totals
 * before storing the new ones.
 */
using System;
using System.Collections.Generic;
using ZALRANEX.JSON;
using UnityEngine;

public partial class WebPacketManager : MonoBehaviour
{
    #region    [임무]

    /// <summary>
    /// Rebuilds the whole mission state. The progress-mode and open-date fields come from the typed
    /// object. The three progress maps (daya, seaa, acha) are read again from the raw JSON with
    /// JSONObject, each key parsed as an int and each value cast to int. The method then refreshes
    /// the mission panel and the main UI notice, but only if those panels are visible.
    /// </summary>
    public void Recv_Packet_Mission_Info(string packet)
    {
        // 수신된 패킷이 비어있다면 동작 종료
        if (string.IsNullOrEmpty(packet))
            return;

        // 리턴값이 GameResult(Success)일때만 처리
        Recv_Mission_Get data = JsonHelper.Deserialize<Recv_Mission_Get>(packet);
        if (data.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(data.sys);
            DataManager.Instance.m_RecvUserData.SetAlertMission(data.alertmission);
            DataManager.Instance.m_RecvUserData.SetCurrentSeasonIndex(data.curss);
            DataManager.Instance.m_RecvUserData.SetSeasonEndTime(data.endst);
            // ResetData is called before every setter below; moving it after them would run it on
            // the values just stored.
            DataManager.Instance.m_RecvMissionData.ResetData();
            DataManager.Instance.m_RecvMissionData.SetData_DAYC(data.dayc);     // 일간임무_진행방식
            DataManager.Instance.m_RecvMissionData.SetData_DAYO(data.dayo);     // 일간임무_오픈일자
            DataManager.Instance.m_RecvMissionData.SetData_SEAC(data.seac);     // 시즌임무_진행방식
            DataManager.Instance.m_RecvMissionData.SetData_SEAO(data.seao);     // 시즌임무_오픈일자
            DataManager.Instance.m_RecvMissionData.SetData_ACHC(data.achc);     // 도전임무_진행방식
            DataManager.Instance.m_RecvMissionData.SetData_ACHO(data.acho);     // 도전임무_오픈일자

            // The packet is parsed a second time. A null result ends the method here, after the
            // six C/O fields are stored but before the three progress lists and the UI refresh.
            JSONObject jsonObject = JSONObject.Parse(packet);
            if (jsonObject == null) return;

            JSONObject jsonObj_DayA = jsonObject.GetObject("daya");
            JSONObject jsonObj_SeaA = jsonObject.GetObject("seaa");
            JSONObject jsonObj_AchA = jsonObject.GetObject("acha");

            // DayA(Day Ambition)  << 일간임무_진행상황
            List<RecvMissionInfo> missions_Day = new List<RecvMissionInfo>();
            // When "daya" is missing, the empty list is still passed to SetData_DAYA, so the day
            // progress store is always given a list.
            if (jsonObj_DayA != null)
            {
                List<string> keyList = jsonObj_DayA.GetAllKeyList();
                for (int i = 0; i < keyList.Count; i++)
                {
                    // Example: {"daya":{"101":3}} gives one Day entry built from 101 and 3. A
                    // non-numeric key makes int.Parse throw, and a fractional value is truncated
                    // by the int cast.
                    RecvMissionInfo missionInfo = new RecvMissionInfo(CommonDefine.MissionType.Day, int.Parse(keyList[i]), (int)jsonObj_DayA.GetNumber(keyList[i]));
                    missions_Day.Add(missionInfo);
                }
            }
            DataManager.Instance.m_RecvMissionData.SetData_DAYA(missions_Day);

            // SeaA(Season Ambition)  << 시즌임무_진행상황
            List<RecvMissionInfo> missions_Sea = new List<RecvMissionInfo>();
            if (jsonObj_SeaA != null)
            {
                // Same handling as the day block, tagged MissionType.Season; a missing "seaa"
                // gives an empty list.
                List<string> keyList = jsonObj_SeaA.GetAllKeyList();
                for (int i = 0; i < keyList.Count; i++)
                {
                    RecvMissionInfo missionInfo = new RecvMissionInfo(CommonDefine.MissionType.Season, int.Parse(keyList[i]), (int)jsonObj_SeaA.GetNumber(keyList[i]));
                    missions_Sea.Add(missionInfo);
                }
            }
            DataManager.Instance.m_RecvMissionData.SetData_SEAA(missions_Sea);

            // AchA(Achievement Ambition)  << 도전임무_진행상황
            List<RecvMissionInfo> missions_Ach = new List<RecvMissionInfo>();
            if (jsonObj_AchA != null)
            {
                // Same handling again, tagged MissionType.Achievement; a missing "acha" gives an
                // empty list.
                List<string> keyList = jsonObj_AchA.GetAllKeyList();
                for (int i = 0; i < keyList.Count; i++)
                {
                    RecvMissionInfo missionInfo = new RecvMissionInfo(CommonDefine.MissionType.Achievement, int.Parse(keyList[i]), (int)jsonObj_AchA.GetNumber(keyList[i]));
                    missions_Ach.Add(missionInfo);
                }
            }
            DataManager.Instance.m_RecvMissionData.SetData_ACHA(missions_Ach);

            // UI가 활성화 상태일때 갱신
            if (UI.IsVisiblePanel<UIPanel_Mission>())
            {
                // The mission panel is refreshed only while it is visible; a hidden panel is left
                // for its own open path.
                UI.GetPanel<UIPanel_Mission>(delegate (UIPanel_Mission panel)
                {
                    if (panel != null)
                        panel.Recv_Mission_Info();
                });
            }
            // The main UI mission notice is also checked only while that panel is visible.
            if (UI.IsVisiblePanel<UIPanel_MainUI>())
            {
                UI.GetPanel<UIPanel_MainUI>(delegate (UIPanel_MainUI panel)
                {
                    if (panel != null)
                        panel.CheckNotice_Mission();
                });
            }
        }
        else
        {
        }
    }
    /// <summary>
    /// Applies a mission reward. Gains are computed first, then the user, equip, item and unit
    /// stores are updated, then the mission C/O fields are set and the progress lists refreshed in
    /// place. After that it shows the result panel, clears help flag 0, reopens the mission list
    /// and refreshes the top bar.
    /// </summary>
    public void Recv_Packet_Mission_Reward(string packet)
    {
        // 수신된 패킷이 비어있다면 동작 종료
        if (string.IsNullOrEmpty(packet))
            return;

        // 리턴값이 GameResult(Success)일때만 처리
        Recv_Mission_Get data = JsonHelper.Deserialize<Recv_Mission_Get>(packet);
        if (data.rs.Equals(ResultCode.Success))
        {
            SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Mission_Success, 0.7f);
            DataManager.Instance.m_RecvSystemData.SetData(data.sys);

            int getGold = 0;
            int getElixir = 0;
            int getDiamond = 0;
            int getEssence = 0;
            int getHonor = 0;

            // 골드, 엘릭서, 보석 유저재화 차감 후 최종 수령량 계산
            if (0 < data.user.gold)
            {
                // Gain is the new total minus the cached total. Example: cached m_nGold 100 and
                // packet gold 140 give getGold 40. When the packet value is 0 or below, the branch
                // is skipped and the gain stays 0.
                getGold = data.user.gold - DataManager.Instance.m_RecvUserData.m_nGold;
            }
            if (0 < data.user.elx)
            {
                getElixir = data.user.elx - DataManager.Instance.m_RecvUserData.m_nElixir;
            }
            if (0 < data.user.dia)
            {
                getDiamond = data.user.dia - DataManager.Instance.m_RecvUserData.m_nCash;
            }
            if (0 < data.user.ess)
            {
                getEssence = data.user.ess - DataManager.Instance.m_RecvUserData.m_Essence;
            }
            if (0 < data.user.hnr)
            {
                getHonor = data.user.hnr - DataManager.Instance.m_RecvUserData.m_nHonor;
            }

            // CheckData on items and units runs before the same stores' SetData calls below, so it
            // sees the inventory as it was before this reward.
            List<ItemInfo> itemList = DataManager.Instance.m_RecvItemData.CheckData(data.items, false);
            List<int> unitList = DataManager.Instance.m_RecvUnitData.CheckData(data.units);

            // Must stay after the subtractions above, which read the cached totals as they were
            // before this response is stored.
            DataManager.Instance.m_RecvUserData.SetUserProperty(data.user);     // sample: "user":{"gold":40,"elx":0,"dia":0,"ess":0,"stam":0,"wfree":0}
            DataManager.Instance.m_RecvEquipData.SetData(data.equips, true);
            DataManager.Instance.m_RecvItemData.SetData(data.items, false);
            DataManager.Instance.m_RecvUnitData.SetData(data.units, true);

            // Unlike Recv_Packet_Mission_Info, there is no ResetData and no re-reading of progress
            // maps here; the three Refresh_ calls below update the existing lists.
            DataManager.Instance.m_RecvMissionData.SetData_DAYC(data.dayc);     // 일간임무_진행방식
            DataManager.Instance.m_RecvMissionData.SetData_DAYO(data.dayo);     // 일간임무_오픈일자
            DataManager.Instance.m_RecvMissionData.SetData_SEAC(data.seac);     // 시즌임무_진행방식
            DataManager.Instance.m_RecvMissionData.SetData_SEAO(data.seao);     // 시즌임무_오픈일자
            DataManager.Instance.m_RecvMissionData.SetData_ACHC(data.achc);     // 도전임무_진행방식
            DataManager.Instance.m_RecvMissionData.SetData_ACHO(data.acho);     // 도전임무_오픈일자

            DataManager.Instance.m_RecvMissionData.Refresh_DAYA();
            DataManager.Instance.m_RecvMissionData.Refresh_SEAA();
            DataManager.Instance.m_RecvMissionData.Refresh_ACHA();
            // The unlock call is made only when the achievement id is not the empty string and
            // GooglePlayManager.Get() returns an instance.
            if (data.googleachieve != string.Empty && GooglePlayManager.Get() != null)
            {
                GooglePlayManager.Get().UnlockAchievement(data.googleachieve);
            }

            // 결과창
            UI.SetVisiblePanel<UIPanel_Gacha_Result>(true, delegate (UIPanel_Gacha_Result panel) {
                if (panel != null)
                {
                    // The callback uses the locals captured above. The panel gets the currency
                    // gains, the packet's equips, and the item and unit lists computed before the
                    // stores were updated.
                    panel.SetData_Mission_Recv(getGold, getDiamond, getEssence, getHonor, data.equips, itemList, unitList);
                }
            });

            Debug.Log("도전 과제 완료 클릭");

            // 도움말 첫번째 완료 클리어
            var currentNotice = DataManager.Instance.m_ViewNotiInfo.GetCondHelp();
            // GetCondHelp's array is changed at index 0 and written back through SetCondHelp; the
            // array must have at least one element.
            currentNotice[0] = false;
            DataManager.Instance.m_ViewNotiInfo.SetCondHelp(currentNotice);

            // 리스트 재설정
            UI.SetVisiblePanel<UIPanel_Mission>(true, (panel) =>
            {
                // SetVisiblePanel(true) opens the mission panel even if it was closed, unlike the
                // visibility-guarded refresh in Recv_Packet_Mission_Info.
                if (panel != null)
                    panel.ReceiveMissionComplete();
            });

            // 메인 화면 재설정
            UI.GetPanel<UIPanel_MainUI>(delegate (UIPanel_MainUI panel)
            {
                if (panel != null)
                    panel.RefreshTopBarInfo(-1);
            });
        }
        else
        {
        }
    }
    /// <summary>
    /// Stores the whole growth-mission response through SetData(data), then updates the growth
    /// panel and the main UI button. Each UI step runs only while its panel is visible.
    /// </summary>
    public void Recv_Packet_GrowMission(string packet)
    {
        // 수신된 패킷이 비어있다면 동작 종료
        if (string.IsNullOrEmpty(packet))
            return;

        // 리턴값이 Success일때만 처리
        Recv_GrowMission_Get data = JsonHelper.Deserialize<Recv_GrowMission_Get>(packet);
        if (data.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(data.sys);

            // 성장 미션 정보 갱신
            DataManager.Instance.m_RecvGrowMissionInfo.SetData(data);

            // UI가 활성화 상태일때 갱신
            if (UI.IsVisiblePanel<UIPanel_GrowUp_Mission>())
            {
                UI.GetPanel<UIPanel_GrowUp_Mission>(delegate (UIPanel_GrowUp_Mission panel)
                {
                    if (panel != null)
                    {
                        // Only the first entry of growMissions is shown. An empty list would make
                        // [0] throw, so that case closes the panel instead.
                        if (DataManager.Instance.m_RecvGrowMissionInfo.growMissions.Count > 0)  // 오류 방지
                        {
                            panel.SetData(DataManager.Instance.m_RecvGrowMissionInfo.growMissions[0]);
                        }
                        else  // 0개 라면, 전체 보상 수령 직후이므로
                        {
                            UI.SetVisiblePanel<UIPanel_GrowUp_Mission>(false, null);    // Recv 에서 닫아줘야 함.
                        }
                    }
                });
            }

            // 메인 버튼 재설정
            if (UI.IsVisiblePanel<UIPanel_MainUI>())
            {
                UI.GetPanel<UIPanel_MainUI>(delegate (UIPanel_MainUI panel)
                {
                    if (panel != null)
                    {
                        // IsValid chooses between showing the growth button with its notice check,
                        // or turning the growth mission off on the main UI.
                        if (DataManager.Instance.m_RecvGrowMissionInfo.IsValid())
                        {
                            panel.m_Button_Growup.SetActive(true);
                            panel.CheckNotice_Growup();
                        }
                        else
                        {
                            panel.OffGrowMission();
                        }
                    }
                });
            }
        }
    }

    /// <summary>
    /// Applies a growth-mission reward with the same gain calculation as
    /// Recv_Packet_Mission_Reward. It does not touch mission progress fields. It then shows the
    /// result panel, reopens the growth panel and refreshes the top bar.
    /// </summary>
    public void Recv_Packet_Growup_Reward(string packet)
    {
        // 수신된 패킷이 비어있다면 동작 종료
        if (string.IsNullOrEmpty(packet))
            return;

        // 리턴값이 GameResult(Success)일때만 처리
        Recv_GrowMission_Get data = JsonHelper.Deserialize<Recv_GrowMission_Get>(packet);
        if (data.rs.Equals(ResultCode.Success))
        {
            SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Mission_Success, 0.7f);
            DataManager.Instance.m_RecvSystemData.SetData(data.sys);

            int getGold = 0;
            int getElixir = 0;
            int getDiamond = 0;
            int getEssence = 0;
            int getHonor = 0;

            // 골드, 엘릭서, 보석 유저재화 차감 후 최종 수령량 계산
            if (0 < data.user.gold)
            {
                // Same difference as in the mission reward: new gold minus cached m_nGold, left at
                // 0 when the packet gold is not positive.
                getGold = data.user.gold - DataManager.Instance.m_RecvUserData.m_nGold;
            }
            if (0 < data.user.elx)
            {
                getElixir = data.user.elx - DataManager.Instance.m_RecvUserData.m_nElixir;
            }
            if (0 < data.user.dia)
            {
                getDiamond = data.user.dia - DataManager.Instance.m_RecvUserData.m_nCash;
            }
            if (0 < data.user.ess)
            {
                getEssence = data.user.ess - DataManager.Instance.m_RecvUserData.m_Essence;
            }
            if (0 < data.user.hnr)
            {
                getHonor = data.user.hnr - DataManager.Instance.m_RecvUserData.m_nHonor;
            }

            // Computed before the store updates below, so these lists reflect the inventory before
            // the reward.
            List<ItemInfo> itemList = DataManager.Instance.m_RecvItemData.CheckData(data.items, false);
            List<int> unitList = DataManager.Instance.m_RecvUnitData.CheckData(data.units);

            // Kept after the gain calculation for the same reason as in
            // Recv_Packet_Mission_Reward.
            DataManager.Instance.m_RecvUserData.SetUserProperty(data.user);     // sample: "user":{"gold":40,"elx":0,"dia":0,"ess":0,"stam":0,"wfree":0}
            DataManager.Instance.m_RecvEquipData.SetData(data.equips, true);
            DataManager.Instance.m_RecvItemData.SetData(data.items, false);
            DataManager.Instance.m_RecvUnitData.SetData(data.units, true);

            // 결과창
            UI.SetVisiblePanel<UIPanel_Gacha_Result>(true, delegate (UIPanel_Gacha_Result panel) {
                if (panel != null)
                {
                    // The result panel gets the same arguments as for a mission reward.
                    panel.SetData_Mission_Recv(getGold, getDiamond, getEssence, getHonor, data.equips, itemList, unitList);
                }
            });

            // 성장 미션 창 갱신
            UI.SetVisiblePanel<UIPanel_GrowUp_Mission>(true, (panel) =>
            {
                // Opening the growth panel with SetVisiblePanel(true) also shows it when it was
                // closed.
                if (panel != null)
                    panel.ReceiveMissionComplete();
            });

            // 메인 화면 재설정
            UI.GetPanel<UIPanel_MainUI>(delegate (UIPanel_MainUI panel)
            {
                if (panel != null)
                    panel.RefreshTopBarInfo(-1);
            });
        }
        else
        {
        }
    }
    /// <summary>
    /// Shows one of two fixed message boxes, depending on data.result. This happens only when rs is
    /// Success.
    /// </summary>
    public void Recv_Packet_Mission_AddEvent(string packet)
    {
        // 수신된 패킷이 비어있다면 동작 종료
        if (string.IsNullOrEmpty(packet))
            return;

        // 리턴값이 GameResult(Success)일때만 처리
        Recv_Mission_AddEvent data = JsonHelper.Deserialize<Recv_Mission_AddEvent>(packet);
        if (data.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(data.sys);
            if (data.result == true)
            {
                UI.OpenMessageBox("알림", "도전과제 추가 성공", true);
            }
            else
            {
                UI.OpenMessageBox("알림", "도전과제 추가 실패", true);
            }
        }
    }

    #endregion [임무]

    #region    [PvP]    

    // AI 대전 정보 갱신
    public void Recv_Packet_AiBattle(string packet)
    {
        // 수신된 패킷이 비어있다면 동작 종료
        if (string.IsNullOrEmpty(packet))
            return;

        // 리턴값이 Success일때만 처리
        Recv_AiBattle_Get data = JsonHelper.Deserialize<Recv_AiBattle_Get>(packet);
        // Stores the AI battle info together with smbuff, then marks which heroes are used by AI,
        // using smode.uh.
        if (data.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(data.sys);

            // AI 대전 정보 갱신
            DataManager.Instance.m_RecvAibattleInfo.SetData(data.smode, data.smbuff);

            // 참가 중인 영웅 AI를 갱신
            DataManager.Instance.m_RecvHeroData.SetUsedAI(data.smode.uh);

            // The AI battle panel and the main UI are looked up without a visibility check; each
            // callback only guards against null.
            UI.GetPanel<UIPanel_Aibattle>(delegate (UIPanel_Aibattle panel)
            {
                if (panel != null)
                    panel.SetData();
            });

            UI.GetPanel<UIPanel_MainUI>(delegate (UIPanel_MainUI panel)
            {
                if (panel != null)
                    panel.CheckNotice_AiBattle();
            });
        }
    }

    // AI 대전 입장
    public void Recv_Packet_Aibattle_Enter(string packet)
    {
        if (string.IsNullOrEmpty(packet))
            return;

        // An AI battle entry response. The user property is stored before result is checked, so
        // currencies update even when entry is refused.
        Recv_AiBattle_Enter data = JsonHelper.Deserialize<Recv_AiBattle_Enter>(packet);
        if (data.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(data.sys);

            // 유저의 재화 유지를 위한 처리
            DataManager.Instance.m_RecvUserData.SetUserProperty(data.user);

            // Only data.result == 1 starts the battle. Any other value shows a message box whose
            // callback closes the deck panel if it is visible and then calls Send_Packet_AiBattle.
            if (data.result == 1)
            {
                UI.GetPanel<UIPanel_DeckMode_AI>(delegate (UIPanel_DeckMode_AI panel)
                {
                    if (panel != null)
                    {
                        sModeStageInfo sAidata;
                        // The stage row is looked up by the deck panel's selected_code. Its
                        // staPromote, staUpgrade and staResearch configure the player's deck, and
                        // its aiDeckCode selects the enemy deck.
                        TableManager.Get().m_sModeStageInfoTable.GetData(panel.selected_code, out sAidata);

                        // The chosen deck is stored both in m_RecvAibattleInfo.m_rDeck and, with
                        // the stage values, in m_AiBattle_DeckData.
                        DataManager.Instance.m_RecvAibattleInfo.m_rDeck = panel.myDeck;
                        DataManager.Instance.m_AiBattle_DeckData.SetUseDeck(
                            panel.myDeck,
                            sAidata.staPromote,
                            sAidata.staUpgrade,
                            sAidata.staResearch);

                        aiDeckInfo aiinfo;
                        TableManager.Get().m_AiDeckInfoTable.GetData(sAidata.aiDeckCode, out aiinfo);

                        // aiDeckCode is used twice: for the aiinfo lookup above and for
                        // GlobalUserData.aiCode.
                        GlobalUserData.Get().aiCode = sAidata.aiDeckCode;

                        // Enemy info gets the stage code, the AI deck, and a name taken from the
                        // localized sMode text for the selected stage.
                        DataManager.Instance.m_PVPEnemyInfo.SetStageCode(panel.selected_code);
                        DataManager.Instance.m_PVP_Enemy_DeckData.SetEnemyData(aiinfo);
                        DataManager.Instance.m_PVPEnemyInfo.SetDummyAiData(LocalizationManager.Instance.GetTextValue(panel.selected_code, LanguageDefine.Type.sMode, LanguageDefine.StringType.name));

                        // aiBattle and PVPMapCode are set before LoadScene, so they are in place
                        // when SceneGamePlay loads.
                        GlobalUserData.Get().aiBattle = true;
                        GlobalUserData.Get().PVPMapCode = 7049801;

                        // The scene is loaded only inside this callback, so if the deck panel is
                        // null, no battle starts even though the user data was already stored.
                        GameSceneManager.Instance.LoadScene("SceneGamePlay");
                    }
                });
            }
            else
            {
                //입장에 실패하는 경우라면 어떤것이든 서버와의 데이터의 불일치를 의미
                UI.OpenMessageBox(10001, LocalizationManager.Instance.GetTextValue(2316, LanguageDefine.Type.Common, LanguageDefine.StringType.name), true, false, true, delegate(bool state)
                {
                    if(UI.IsVisiblePanel<UIPanel_DeckMode_AI>())
                    {
                        UI.SetVisiblePanel<UIPanel_DeckMode_AI>(false);
                    }
                    // After the deck panel closes, Send_Packet_AiBattle is called to fetch the AI
                    // battle state from the server again.
                    Send_Packet_AiBattle();
                });
            }
        }
    }

    // AI 대전 퇴장
    public void Recv_Packet_Aibattle_Exit(string packet)
    {
        if (string.IsNullOrEmpty(packet))
            return;

        // Stores user, equips, items and battle rewards after leaving an AI battle. No panel is
        // refreshed here.
        Recv_AiBattle_Exit data = JsonHelper.Deserialize<Recv_AiBattle_Exit>(packet);
        if (data.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(data.sys);

            // 유저의 재화 유지를 위한 처리
            DataManager.Instance.m_RecvUserData.SetUserProperty(data.user);

            // 장비 인벤토리 유지
            DataManager.Instance.m_RecvEquipData.SetData(data.equips, true);

            // 아이템 인벤토리 유지
            DataManager.Instance.m_RecvItemData.SetData(data.items, false);

            // 게임 결과 보상
            DataManager.Instance.m_GameResultData.SetData(data.rewards);
            // m_PVP_Result is set to true only after the rewards are stored, and only on success.
            DataManager.Instance.m_GameResultData.m_PVP_Result = true;
        }
    }

    // AI 대전 소유 덱 리셋
    public void Recv_Packet_Aibattle_Reset(string packet)
    {
        if (string.IsNullOrEmpty(packet))
            return;

        // Resets the AI battle deck. SetData is called with smode alone, unlike the two-argument
        // call in Recv_Packet_AiBattle, and hero AI usage is not updated.
        Recv_AiBattle_Reset data = JsonHelper.Deserialize<Recv_AiBattle_Reset>(packet);
        if (data.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(data.sys);

            // 유저의 재화 유지를 위한 처리
            DataManager.Instance.m_RecvUserData.SetUserProperty(data.user);

            DataManager.Instance.m_RecvAibattleInfo.SetData(data.smode);

            UI.GetPanel<UIPanel_Aibattle>(delegate (UIPanel_Aibattle panel)
            {
                if (panel != null)
                    panel.SetData();
            });
        }
    }

    #endregion

    #region [PVE 원정]

    // 원정 정보 갱신
    public void Recv_Packet_Explore(string packet)
    {
        // 수신된 패킷이 비어있다면 동작 종료
        if (string.IsNullOrEmpty(packet))
            return;

        // 리턴값이 Success일때만 처리
        Recv_Explore_Get data = JsonHelper.Deserialize<Recv_Explore_Get>(packet);
        // Stores the exploration list and refreshes the world map whenever that panel can be
        // fetched.
        if (data.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(data.sys);
            // 원정 정보 갱신
            DataManager.Instance.m_RecvExploreInfo.SetData(data.explores);
            UI.GetPanel<UIPanel_PVEWorldMap>(delegate (UIPanel_PVEWorldMap panel)
            {
                if (panel != null)
                    panel.SetData();
            });
        }
    }

    // 원정 떠나기
    public void Recv_Packet_Explore_Go(string packet)
    {
        // 수신된 패킷이 비어있다면 동작 종료
        if (string.IsNullOrEmpty(packet))
            return;

        // 리턴값이 Success일때만 처리
        Recv_Explore_Go data = JsonHelper.Deserialize<Recv_Explore_Go>(packet);
        // Starting an exploration stores a single explore entry, clears help flag 4, closes the
        // explore panel and refreshes the world map.
        if (data.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(data.sys);
            // 원정 정보 갱신
            DataManager.Instance.m_RecvExploreInfo.SetData(data.explore);

            // 도움말 4번째 완료 클리어
            var currentNotice = DataManager.Instance.m_ViewNotiInfo.GetCondHelp();
            // The help array must have at least five elements for index 4.
            currentNotice[4] = false;
            DataManager.Instance.m_ViewNotiInfo.SetCondHelp(currentNotice);

            // The explore panel is closed before the world map refresh.
            UI.SetVisiblePanel<UIPanel_Explore>(false, null);
            UI.GetPanel<UIPanel_PVEWorldMap>(delegate (UIPanel_PVEWorldMap panel)
            {
                if (panel != null)
                    panel.SetData();
            });
        }
    }

    // 원정 취소하기
    public void Recv_Packet_Explore_Cancel(string packet)
    {
        // 수신된 패킷이 비어있다면 동작 종료
        if (string.IsNullOrEmpty(packet))
            return;

        // 리턴값이 Success일때만 처리
        Recv_Explore_Go data = JsonHelper.Deserialize<Recv_Explore_Go>(packet);
        // Cancelling uses the same Recv_Explore_Go response type as starting. It closes the
        // explore popup rather than the explore panel.
        if (data.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(data.sys);
            // 원정 정보 갱신
            DataManager.Instance.m_RecvExploreInfo.SetData(data.explore);

            UI.SetVisiblePanel<UIPanel_Explore_PopUP>(false);
            UI.GetPanel<UIPanel_PVEWorldMap>(delegate (UIPanel_PVEWorldMap panel)
            {
                if (panel != null)
                    panel.SetData();
            });
        }
    }

    // 원정 보상 받기
    public void Recv_Packet_Explore_Complete(string packet)
    {
        // 수신된 패킷이 비어있다면 동작 종료
        if (string.IsNullOrEmpty(packet))
            return;

        // 리턴값이 GameResult(Success)일때만 처리
        Recv_Explore_Complete data = JsonHelper.Deserialize<Recv_Explore_Complete>(packet);
        // Collecting an exploration stores the explore entry first, then computes currency gains,
        // then stores user and equips. Finally it shows the result panel and refreshes the top bar
        // and the world map.
        if (data.rs.Equals(ResultCode.Success))
        {
            SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Mission_Success, 0.7f);
            DataManager.Instance.m_RecvSystemData.SetData(data.sys);
            DataManager.Instance.m_RecvExploreInfo.SetData(data.explore);

            int getGold = 0;
            int getElixir = 0;
            int getDiamond = 0;
            int getEssence = 0;
            int getHonor = 0;

            // 골드, 엘릭서, 보석 유저재화 차감 후 최종 수령량 계산
            if (0 < data.user.gold)
            {
                // Same rule: new minus cached total when the packet value is positive, otherwise
                // 0.
                getGold = data.user.gold - DataManager.Instance.m_RecvUserData.m_nGold;
            }
            if (0 < data.user.elx)
            {
                getElixir = data.user.elx - DataManager.Instance.m_RecvUserData.m_nElixir;
            }
            if (0 < data.user.dia)
            {
                getDiamond = data.user.dia - DataManager.Instance.m_RecvUserData.m_nCash;
            }
            if (0 < data.user.ess)
            {
                getEssence = data.user.ess - DataManager.Instance.m_RecvUserData.m_Essence;
            }
            if (0 < data.user.hnr)
            {
                getHonor = data.user.hnr - DataManager.Instance.m_RecvUserData.m_nHonor;
            }

            // Kept after the subtractions, which need the totals as they were before this response
            // is stored.
            DataManager.Instance.m_RecvUserData.SetUserProperty(data.user);     // sample: "user":{"gold":40,"elx":0,"dia":0,"ess":0,"stam":0,"wfree":0}
            DataManager.Instance.m_RecvEquipData.SetData(data.equips, true);

            // 결과창
            UI.SetVisiblePanel<UIPanel_Gacha_Result>(true, delegate (UIPanel_Gacha_Result panel) {
                if (panel != null)
                {
                    // Explore results pass only currency gains and equips; items and units are not
                    // part of this response's handling.
                    panel.SetData_Explore_Recv(getGold, getDiamond, getEssence, getHonor, data.equips);
                }
            });

            // 메인 화면 재설정
            UI.GetPanel<UIPanel_MainUI>(delegate (UIPanel_MainUI panel)
            {
                if (panel != null)
                    panel.RefreshTopBarInfo(-1);
            });

            // 원정지 재설정
            UI.GetPanel<UIPanel_PVEWorldMap>(delegate (UIPanel_PVEWorldMap panel)
            {
                if (panel != null)
                    panel.SetData();
            });
        }
        else
        {
        }
    }

    #endregion

    #region [PVE 해외파견]

    // 해외파견 정보 갱신 패킷
    public void Recv_Packet_Supply_Info(string packet)
    {
        // 수신된 패킷이 비어있다면 동작 종료
        if (string.IsNullOrEmpty(packet))
            return;

        // 리턴값이 GameResult(Success)일때만 처리
        Recv_Supply_Get data = JsonHelper.Deserialize<Recv_Supply_Get>(packet);
        // Stores all supply slots. The supply panel is refreshed only while it is visible, but the
        // main UI supply notice is checked whenever that panel can be fetched.
        if (data.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(data.sys);
            // 보급 슬롯 파견 정보 갱신
            DataManager.Instance.m_RecvSupplyData.SetData(data.slots);
            if (UI.IsVisiblePanel<UIPanel_Supply>())
            {
                UI.GetPanel<UIPanel_Supply>(delegate (UIPanel_Supply panel)
                {
                    if (panel != null)
                        panel.Recv_Packet_Supply_Info();
                });
            }

            UI.GetPanel<UIPanel_MainUI>(delegate (UIPanel_MainUI panel)
            {
                if (panel != null)
                    panel.CheckNotice_Supply();

            });

        }
        else
        {
        }
    }

    /// <summary>
    /// A supply request stores user, one refreshed slot and items, shows a toast and rebuilds the
    /// slot list.
    /// </summary>
    public void Recv_Packet_Supply_Request(string packet)
    {
        if (string.IsNullOrEmpty(packet)) return;

        Recv_Supply_Request data = JsonHelper.Deserialize<Recv_Supply_Request>(packet);

        if (data.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(data.sys);
            DataManager.Instance.m_RecvUserData.SetUserProperty(data.user);     // sample: "user":{"gold":40,"elx":0,"dia":0,"ess":0,"stam":0,"wfree":0}
            // SetRefreshData takes a single slot, while Recv_Packet_Supply_Info replaces the set
            // through SetData with all slots.
            DataManager.Instance.m_RecvSupplyData.SetRefreshData(data.slot);
            DataManager.Instance.m_RecvItemData.SetData(data.items, false);

            // 토스트 알림
            UI.OpenToastNotice(847);

            UI.GetPanel<UIPanel_Supply>(delegate (UIPanel_Supply panel)
            {
                if (panel != null)
                    panel.SetList_SupplySlot();
            });
        }
        else
        {
        }
    }

    /// <summary>
    /// Completing a supply updates one slot, equips, hero and items, clears help flag 1, rebuilds
    /// the slot list and shows the result panel.
    /// </summary>
    public void Recv_Packet_Supply_Complete(string packet)
    {
        // 수신된 패킷이 비어있다면 동작 종료
        if (string.IsNullOrEmpty(packet))
            return;

        // 리턴값이 GameResult(Success)일때만 처리
        Recv_Supply_Complete data = JsonHelper.Deserialize<Recv_Supply_Complete>(packet);
        if (data.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(data.sys);
            // 보급지가 생성되는 시점의 슬롯정보를 갱신해준다.
            DataManager.Instance.m_RecvSupplyData.SetRefreshData(data.slot);
            DataManager.Instance.m_RecvEquipData.SetData(data.equips, true);
            DataManager.Instance.m_RecvHeroData.SetData(data.hero);
            DataManager.Instance.m_RecvItemData.SetData(data.items, false);

            // 도움말 - 두번째 완료 클리어
            var currentNotice = DataManager.Instance.m_ViewNotiInfo.GetCondHelp();
            // Index 1 of the help array is cleared and written back, the same pattern as the
            // mission and explore handlers.
            currentNotice[1] = false;
            DataManager.Instance.m_ViewNotiInfo.SetCondHelp(currentNotice);

            UI.GetPanel<UIPanel_Supply>(delegate (UIPanel_Supply panel)
            {
                if (panel != null)
                {
                    // 보급지가 소진된 상태이므로 슬롯을 갱신해줌.
                    panel.SetList_SupplySlot();
                }
            });

            // The result panel gets hero, equips and items taken directly from the packet.
            UI.SetVisiblePanel<UIPanel_Gacha_Result>(true, delegate (UIPanel_Gacha_Result panel) {
                if (panel != null)
                {
                    panel.SetData_SupplyComplete(data.hero, data.equips, data.items);
                }
            });
        }
        else
        {
        }
    }

    /// <summary>
    /// Extending a supply slot stores that slot and the user property, then rebuilds the slot list.
    /// </summary>
    public void Recv_Packet_Supply_Extend(string packet)
    {
        if (string.IsNullOrEmpty(packet)) return;

        Recv_Supply_Extend data = JsonHelper.Deserialize<Recv_Supply_Extend>(packet);
        if (data.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(data.sys);
            DataManager.Instance.m_RecvSupplyData.SetRefreshData(data.slot);
            DataManager.Instance.m_RecvUserData.SetUserProperty(data.user);

            UI.GetPanel<UIPanel_Supply>(delegate (UIPanel_Supply panel)
            {
                if (panel != null)
                    panel.SetList_SupplySlot();
            });
        }
        else
        {
        }
    }

    #endregion

    #region    [가챠 뽑기 결과]

    // 가챠 뽑기 결과
    public void Recv_Packet_Gacha_Result(string packet)
    {
        if (string.IsNullOrEmpty(packet))
            return;

        // Applies a gacha result. Inventory storage and the result display choose their source
        // lists in a different order; see the two branches below.
        Recv_Gacha_Result data = JsonHelper.Deserialize<Recv_Gacha_Result>(packet);
        if (data.rs.Equals(ResultCode.Success))
        {
            DataManager.Instance.m_RecvSystemData.SetData(data.sys);
            bool isCash = false;
            // isCash is true only when CheckUserProperty returns exactly 3; the call is made with
            // data.user either way.
            if (DataManager.Instance.m_RecvUserData.CheckUserProperty(data.user) == 3)
                isCash = true;
            // SetFreeGacha both stores freegacha and supplies the isFree flag passed to the result
            // panel.
            bool isFree = DataManager.Instance.m_RecvUserData.SetFreeGacha(data.freegacha);
            // For storage, items take precedence over rewards, and rewards are stored with the
            // extra true argument. Equips are always stored.
            if (data.items.Count > 0)
            {
                DataManager.Instance.m_RecvItemData.SetData(data.items, false);
            }
            else if (data.rewards.Count > 0)
            {
                DataManager.Instance.m_RecvItemData.SetData(data.rewards, false, true);
            }
            DataManager.Instance.m_RecvEquipData.SetData(data.equips, true);

            UI.GetPanel<UIPanel_Supply>(delegate (UIPanel_Supply panel)
            {
                if (panel != null)
                    panel.RefreshResource();
            });

            UI.SetVisiblePanel<UIPanel_Gacha_Result>(true, delegate (UIPanel_Gacha_Result panel) {
                if (panel != null)
                {
                    // For display, equips come first, then rewards, then items. Example: a packet
                    // with two equips and three items stores the items but shows the equips.
                    if (data.equips.Count > 0)
                    {
                        panel.SetData(data.equips, true, isFree, isCash);
                    }
                    else if (data.rewards.Count > 0)
                    {
                        panel.SetData(data.rewards, true, isFree, isCash);
                    }
                    else
                    {
                        panel.SetData(data.items, true, isFree, isCash);
                    }
                }
            });

            UI.GetPanel<UIPanel_MainUI>(delegate (UIPanel_MainUI panel)
            {
                if (panel != null)
                {
                    // Top bar, free-gacha state and free-gacha help are refreshed after the stores
                    // above are updated.
                    panel.RefreshTopBarInfo(-1);
                    panel.CheckFreeGacha();
                    panel.CheckCondHelp_FreeGacha();
                }
            });

            // The shop top bar is refreshed too, with the same null guard.
            UI.GetPanel<UIPanel_Shop>(delegate (UIPanel_Shop panel)
                        {
                            if (panel != null)
                                panel.RefreshTopBar();
                        });
        }
    }

    #endregion
}

/*
 * Handles server replies for a game client's startup and lobby flow. The packet handlers share one
 * pattern: they return early on an empty string, deserialize the JSON with JsonHelper and, on a
 * Success result code, store the payload in DataManager's shared stores. Several handlers then
 * send the next request, which forms a chain: login leads to Send_Packet_Enter, new login leads to
 * Send_Packet_NewEnter, and enter, some new-enter statuses and some tutorial steps lead to
 * Send_Packet_GetAll. The GetAll reply fills the user, deck, unit, stage and item data and then
 * calls StartLoading. Other handlers open panels or message boxes through UI, using callbacks that
 * act on the panel once it is returned.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public partial class WebPacketManager : MonoBehaviour
{
    // Network CallBack
    EventDelegate m_networkCallBack = null;

    //--------------------------------------------------------------------------------
    public static WebPacketManager Instance = null;

    //--------------------------------------------------------------------------------
    public void Recv_Packet_Login_Fail(string strError)
    {
        // Clears the saved password option, so the value that just failed is no longer stored.
        OptionManager.SetString("Account_Password", string.Empty);
        UI.CloseIndicator();
        Debug.Log("Recv_Packet_Login_Fail : " + strError);
    }

    //--------------------------------------------------------------------------------
    public void Recv_Packet_Fail(string strError)
    {
        // The error is shown only when the scene queued to load next is ScenePVE; in any other
        // scene it is dropped without a message.
        if (GameSceneManager.Instance.LoadAfterScene == "ScenePVE")
        {
            PVEUIManager.Get().OpenMessageBox(10001, strError, true);
        }
    }

    //--------------------------------------------------------------------------------
    public void Recv_Packet_Login(string packet)
    {
        // A null or empty packet stops the login chain here, and no follow-up request is sent.
        if (string.IsNullOrEmpty(packet))
            return;

        Recv_Login recv = JsonHelper.Deserialize<Recv_Login>(packet);

        // Any result other than Success returns before Send_Packet_Enter, so the next step of the
        // chain runs only after a successful login.
        bool result = recv.rs.Equals(ResultCode.Success);
        if (result)
        {
            DataManager.Instance.m_RecvSystemData.SetData(recv.sys);
            DataManager.Instance.m_RecvLoginData.SetData(recv);
        }
        else
            return;

        Send_Packet_Enter();
    }

    //--------------------------------------------------------------------------------
    public void Recv_Packet_NewLogin(string packet)
    {
        if (string.IsNullOrEmpty(packet))
            return;

        Recv_Login recv = JsonHelper.Deserialize<Recv_Login>(packet);

        bool result = recv.rs.Equals(ResultCode.Success);
        if (result)
        {
            DataManager.Instance.m_RecvSystemData.SetData(recv.sys);
            DataManager.Instance.m_RecvLoginData.SetData(recv);
        }
        else
            return;

        // This is the same as Recv_Packet_Login, except that the next request is
        // Send_Packet_NewEnter instead of Send_Packet_Enter.
        Send_Packet_NewEnter();
    }

    //--------------------------------------------------------------------------------
    public void Recv_Packet_MetaInfo(string packet)
    {
        if (string.IsNullOrEmpty(packet))
            return;

        Recv_MetaInfo recv = JsonHelper.Deserialize<Recv_MetaInfo>(packet);

        bool result = recv.rs.Equals(ResultCode.Success);
        if (result)
        {
            // The status picks the outcome. 0 stores the meta info and starts the data file check.
            // 1 offers recv.url or quitting. 10 shows a maintenance message and then quits. Any
            // other status does nothing at all.
            if (recv.status == 0)
            {
                DataManager.Instance.m_RecvSystemData.SetData(recv.sys);
                DataManager.Instance.m_RecvMetaInfo.SetData(recv);

                //data merge
                LoadingManager.Get().CheckDataFileStart();
            }
            else if (recv.status == 1)
            {
                string title = LocalizationManager.Instance.GetTextValue((long)LanguageDefine.TableID.MsgBox, LanguageDefine.Type.Login, LanguageDefine.StringType.name);
                string msg = LocalizationManager.Instance.GetTextValue((long)LanguageDefine.TableID.Msg, LanguageDefine.Type.Login, LanguageDefine.StringType.name);

                UI.OpenLoginMessageBox(title, msg, true, (is_Ok) =>
                {
                    // Pressing OK opens recv.url; any other answer quits the application.
                    if (is_Ok)
                        Application.OpenURL(recv.url);
                    else
                        Application.Quit();
                });
            }
            else if (recv.status == 10)
            {
                string title = LocalizationManager.Instance.GetTextValue((long)LanguageDefine.TableID.MsgBox, LanguageDefine.Type.Login, LanguageDefine.StringType.name);
                string msg = LocalizationManager.Instance.GetTextValue((long)LanguageDefine.TableID.Msg10, LanguageDefine.Type.Login, LanguageDefine.StringType.name);

                // The formatted text is kept only for languages other than Korean, Japanese and
                // English; for those three, the server's per-language text in recv.json replaces
                // it entirely.
                msg = String.Format(msg, recv.message);

                // 서버 점검 메시지 언어 적용
                if (OptionManager.Language == (int)Language_Type.Korean)
                    msg = recv.json.kr;

                else if (OptionManager.Language == (int)Language_Type.Janpan)
                    msg = recv.json.jp;

                else if (OptionManager.Language == (int)Language_Type.English)
                    msg = recv.json.en;

                UI.OpenLoginMessageBox(title, msg, true, (is_Ok) =>
                {
                    // The answer is ignored, and the application quits whichever button is
                    // pressed.
                    Application.Quit();
                });
            }
        }
    }
    //--------------------------------------------------------------------------------
    public void Recv_Packet_Notice(string packet)
    {
        if (string.IsNullOrEmpty(packet))
            return;

        Recv_Notice recv = JsonHelper.Deserialize<Recv_Notice>(packet);

        bool result = recv.rs.Equals(ResultCode.Success);
        if (result)
        {
            DataManager.Instance.m_RecvSystemData.SetData(recv.sys);

            // Only the number of images decides whether the panel opens; with zero images nothing
            // is shown, and recv.notice.img is read without a null check.
            int count = recv.notice.img.Length;
            if (count > 0)
            {
                // The callback only logs; the panel's content is not filled in here.
                UI.SetVisiblePanel<UIPanel_Notice_1>(true, (panel) => 
                {
                    if(panel != null)
                    {
                        Debug.Log("recv_packet_notice");
                    }
                });
            }
        }
    }
    //--------------------------------------------------------------------------------
    public void Recv_Packet_Enter(string packet)
    {
        if (string.IsNullOrEmpty(packet))
            return;

        Recv_Enter recv = JsonHelper.Deserialize<Recv_Enter>(packet);

        // GetAll is requested even when the result is not Success; only storing the system data
        // depends on the result.
        bool result = recv.rs.Equals(ResultCode.Success);
        if (result)
            DataManager.Instance.m_RecvSystemData.SetData(recv.sys);

        Send_Packet_GetAll();
    }

    //--------------------------------------------------------------------------------
    public void Recv_Packet_NewEnter(string packet)
    {
        if (string.IsNullOrEmpty(packet))
            return;

        Recv_NewEnter recv = JsonHelper.Deserialize<Recv_NewEnter>(packet);

        bool result = recv.rs.Equals(ResultCode.Success);
        if (result)
        {
            DataManager.Instance.m_RecvSystemData.SetData(recv.sys);

            // A status of 100 or above goes straight to GetAll. A lower status starts the tutorial
            // at that status and loads SceneMainMenu; if no TutorialManager exists, nothing
            // further happens. For example, status 3 leads to SetTutorialStart(3) and then
            // SceneMainMenu.
            if (recv.status >= 100)
            {
                Send_Packet_GetAll();
            }
            else
            {
                if (TutorialManager.Get() != null)
                {
                    TutorialManager.Get().SetTutorialStart(recv.status);

                    GameSceneManager.Instance.LoadScene("SceneMainMenu");
                }
            }
            // The status is stored as the tutorial step in both branches, after the GetAll request
            // or the scene load has already been issued.
            DataManager.Instance.m_RecvUserData.SetTutorialStep(recv.status);
        }
    }
    //--------------------------------------------------------------------------------
    public void Recv_Packet_TutorialStep(string packet)
    {
        if (string.IsNullOrEmpty(packet))
            return;

        Recv_TutorialStep recv = JsonHelper.Deserialize<Recv_TutorialStep>(packet);

        bool result = recv.rs.Equals(ResultCode.Success);
        if (result)
        {
            DataManager.Instance.m_RecvSystemData.SetData(recv.sys);
            DataManager.Instance.m_RecvUserData.SetTutorialStep(recv.step);

            // Step 100 closes the name panel if a tutorial is playing, ends the tutorial, requests
            // GetAll and records a Create_Account event with value 0. Step 177 ends the tutorial,
            // turns expansion off and requests GetAll. Any other step is only stored.
            if (recv.step == 100)
            {
                if (TutorialManager.Get() != null && TutorialManager.Get().isPlay())
                {
                    UI.SetVisiblePanel<UIPanel_SetUserName>(false, null);
                }
                if (TutorialManager.Get() != null)
                    TutorialManager.Get().EndTuto();

                Send_Packet_GetAll();

                if (AdJustManager.Get() != null)
                    AdJustManager.Get().SetEventDic("Create_Account", (double)0);
            }
            else if (recv.step == 177)
            {
                if(TutorialManager.Get() != null)
                {
                    TutorialManager.Get().EndTuto();
                    TutorialManager.Get().SetExpansion(false);
                }

                // This goes through the static Instance rather than this object, which is the same
                // call only when this object is the one held in Instance.
                Instance.Send_Packet_GetAll();
            }
        }
    }

    //--------------------------------------------------------------------------------
    public void Recv_Packet_TrySocial(string packet)
    {
        if (string.IsNullOrEmpty(packet))
            return;

        Recv_TrySocial recv = JsonHelper.Deserialize<Recv_TrySocial>(packet);
        bool result = recv.rs.Equals(ResultCode.Success);
        if (result)
        {
            // Status 0 shows message 20097. Status 1 passes the status to the settings panel. Any
            // other value opens the account panel with the current and other account data.
            if (recv.status.Equals(0))
            {
                UI.OpenMessageBox((int)LanguageDefine.TableID.MsgBox, 20097, true);                
            }                
            else if (recv.status.Equals(1))
            {
                UI.SetVisiblePanel<UIPanel_Setting>(true, (panel) =>
                {
                    if (panel != null)
                    {
                        panel.Recv_Callback(recv.status);
                    }
                });
            }
            else
            {
                UI.SetVisiblePanel<UIPanel_Account>(true, (panel) =>
                {
                    if (panel != null)
                    {
                        panel.SetData(recv.current, recv.other, recv.status);
                    }
                });
            }
        }
    }
    //--------------------------------------------------------------------------------
    public void Recv_Packet_ConnectSocial(string packet)
    {
        if (string.IsNullOrEmpty(packet))
            return;

        Recv_ConnectSocial recv = JsonHelper.Deserialize<Recv_ConnectSocial>(packet);
        bool result = recv.rs.Equals(ResultCode.Success);
        if (result)
        {
            // Success opens the settings panel and calls SetCurrentLogOut on it; this handler
            // stores no data.
            UI.SetVisiblePanel<UIPanel_Setting>(true, (panel) =>
            {
                if (panel != null)
                {
                    panel.SetCurrentLogOut();
                }
            });
        }
    }

    //--------------------------------------------------------------------------------
    public void Recv_Packet_SetConfig(string packet)
    {
        if (string.IsNullOrEmpty(packet))
            return;

        Recv_Config recv = JsonHelper.Deserialize<Recv_Config>(packet);
        bool result = recv.rs.Equals(ResultCode.Success);
        if (result)
        {
            // Only the system data is stored; nothing else from the config reply is read.
            DataManager.Instance.m_RecvSystemData.SetData(recv.sys);
        }
    }

    //--------------------------------------------------------------------------------
    public void Recv_Packet_GetAll(string packet)
    {
        if (string.IsNullOrEmpty(packet))
            return;

        Recv_GetAll recv = JsonHelper.Deserialize<Recv_GetAll>(packet);
        bool result = recv.rs.Equals(ResultCode.Success);
        if (result)
        {
            // The order of these calls matters: user data comes before grow data, units before the
            // unit upgrade list, and the chapter, act and stage open lists before the clear list.
            // The bool flags are passed as shown.
            DataManager.Instance.m_RecvSystemData.SetData(recv.sys);
            DataManager.Instance.m_RecvUserData.SetData(recv.user);
            DataManager.Instance.m_RecvUserData.SetData_Grow(recv.grow);
            DataManager.Instance.m_RecvDeckData.SetData(recv.decks);
            DataManager.Instance.m_RecvEquipData.SetData(recv.equips, false);
            DataManager.Instance.m_RecvHeroData.SetData(recv.heroes);
            DataManager.Instance.m_RecvUnitData.SetData(recv.units, false);
            DataManager.Instance.m_RecvUnitData.SetUpgradeUnitList(recv.unitupg);
            DataManager.Instance.m_RecvStageData.SetOpenStageData_Chpater(recv.cs);
            DataManager.Instance.m_RecvStageData.SetOpenStageData_Act(recv.acs);
            DataManager.Instance.m_RecvStageData.SetOpenStageData_Stage(recv.ss);
            DataManager.Instance.m_RecvStageData.SetClearStageData(recv.cls);
            DataManager.Instance.m_RecvItemData.SetData(recv.items, true, false);
            DataManager.Instance.m_RecvUserData.SetAlertMission(recv.alertmission);
            DataManager.Instance.m_HotTimeInfoData.SetData(recv.ht);
            DataManager.Instance.m_RecvUserData.SetNotice(recv.notice);

            // This is reached only on success and after every store above is filled, so a failed
            // GetAll never starts loading.
            StartLoading();
        }
    }

    //--------------------------------------------------------------------------------
    public void Recv_Packet_MainLobby(string packet)
    {
        if (string.IsNullOrEmpty(packet))
            return;

        Recv_MainLobby recv = JsonHelper.Deserialize<Recv_MainLobby>(packet);
        bool result = recv.rs.Equals(ResultCode.Success);
        if (result)
        {
            DataManager.Instance.m_RecvSystemData.SetData(recv.sys);
            // When a tutorial is running in expansion mode, the whole lobby update is skipped:
            // attendance, ads, free gacha, guild and popups. Only the system data and the notice
            // refresh at the end still run.
            if (TutorialManager.Get() != null && TutorialManager.Get().Expansion() == true)
            { }
            else
            {
                DataManager.Instance.m_RecvAttendanceData.SetData(recv.attendcur, recv.newssgrade);
                DataManager.Instance.m_RecvUserData.SetAdsInfo(recv.adv);
                DataManager.Instance.m_RecvUserData.SetFreeGacha(recv.freegacha);
                DataManager.Instance.m_RecvUserData.SetGuildInfo(recv.guid, recv.ge, recv.gn);
                UI.GetPanel<UIPanel_MainUI>((panel) => 
                {
                    if (panel != null)
                    {
                        panel.SetGuild();
                    }
                });

                // At most one popup path opens here. The main notice panel takes priority, and the
                // season panels are considered only when it did not open.
                bool bPopNoticeMain = false;
                // New attendance entries reset the NNT flag and the viewed flags, so the notice
                // check below can open the panel again.
                if (recv.attends.Count > 0)
                {
                    DataManager.Instance.m_ViewNotiInfo.SetNNT(false);
                    DataManager.Instance.m_RecvUserData.m_ViewNotice = false;
                    DataManager.Instance.m_RecvUserData.m_AttChecked = false;
                }

                if (!DataManager.Instance.m_RecvUserData.m_ViewNotice)
                {
                    bool NNT = DataManager.Instance.m_ViewNotiInfo.GetNNT();

                    // The notice panel opens only when the notice list is not empty and NNT is
                    // false.
                    if (DataManager.Instance.m_RecvUserData.m_NoticeList.Count > 0 && NNT == false)
                    {
                        bPopNoticeMain = true;
                        UI.SetVisiblePanel<UIPanel_Notice_1>(true, false, (panel) =>
                        {
                            if (panel != null)
                            {
                                panel.SetData();
                            }
                        });
                    }
                }

                if (!bPopNoticeMain)
                {
                    // A value of -1 means there is no pending rank change. A positive grade shows
                    // the season panel, for example grade 3 gives SetData(3, false) and is then
                    // reset to -1 so it appears once. A grade of 0 or a negative value other than
                    // -1 shows nothing and stays pending. When the value is -1, a positive
                    // newssgrade shows the panel through SetData(newssgrade, true).
                    if (DataManager.Instance.m_GameResultData.m_PVPRankUPGrade != -1)
                    {
                        if (DataManager.Instance.m_GameResultData.m_PVPRankUPGrade > 0)
                        {
                            UI.SetVisiblePanel<UIPanel_Season_Start>(true, (panel) =>
                            {
                                if (panel != null)
                                {
                                    panel.SetData(DataManager.Instance.m_GameResultData.m_PVPRankUPGrade, false);
                                }
                                // The reset happens inside the callback, so it runs even when the
                                // panel comes back null.
                                DataManager.Instance.m_GameResultData.m_PVPRankUPGrade = -1;
                            });
                        }
                    }
                    else
                    {
                        if (recv.newssgrade > 0)
                        {
                            UI.SetVisiblePanel<UIPanel_Season_Start>(true, (panel) =>
                            {
                                if (panel != null)
                                {
                                    panel.SetData(recv.newssgrade, true);
                                }
                            });
                        }
                    }
                }
            }
            // This refresh sits outside the expansion check, so the main UI notices update in both
            // cases.
            UI.GetPanel<UIPanel_MainUI>((panel) =>
            {
                if (panel != null)
                {
                    panel.SetNotices();
                }
            });
        }
        else
            return;
    }
}

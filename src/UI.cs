/*
 * Keeps a static registry of UI panels and message boxes under a scene's UIRoot, and plays short
 * visual effects under a separate effect transform. A panel is looked up first in the registry,
 * then as a child of the root named after its type, and is loaded from Resources or an asset
 * bundle only when a show is requested. Message boxes opened while one is already visible wait in
 * a FIFO list and are shown one at a time as each is closed. Process must be called each frame to
 * drive the delayed show timer and the two-stage effect queue. Init binds the root and
 * TerminateScene drops the scene-bound state.
 */
using UnityEngine;
using UnityEngine.Events;

using System.Collections;
using System.Collections.Generic;

/// <summary>
/// All state is static, so every scene and caller shares one registry, one message queue and one
/// effect pool until TerminateScene clears the scene-bound parts.
/// </summary>
public static class UI
{
    public struct toastType { public const int AD_TYPE_NO = 21000; }

    /// <summary>
    /// One effect request. name selects the prefab, ui_pos becomes the world position and duration
    /// controls automatic destruction.
    /// </summary>
    public class UI_EffectInfo
    {
        public string name;
        public string path;
        /// <summary>
        /// Assigned straight to transform.position, so it is a world position with z = 0.
        /// PlayEffectInstantly converts from screen space before storing it here, but
        /// PlayEffect(string, ...) stores it unchanged.
        /// </summary>
        public Vector2 ui_pos = Vector2.zero;
        /// <summary>
        /// Zero keeps a freshly instantiated effect alive. Any other value destroys a non-pooled
        /// instance after that many seconds. Pooled instances are never destroyed this way.
        /// </summary>
        public float duration = 0.0f;
    }


    //************************************************
    // Field & Property
    //************************************************

    private static UIRoot m_Root = null;
    /// <summary>
    /// Null until Init finds the root object, and again after TerminateScene.
    /// </summary>
    public static UIRoot Root { get { return m_Root; } }
    /// <summary>
    /// Registration happens only through AddPanel, which rejects null and duplicates. The lookups
    /// return the first match, while the back-key handlers walk from the end. Showing a panel
    /// re-sorts the list with Sort_UseCount, so this order changes over time.
    /// </summary>
    private static List<UI_Panel> m_PanelList = new List<UI_Panel>();
    /// <summary>
    /// FIFO hand-off of panels through PushQueuePanel and PopQueuePanel. Nothing else in this class
    /// reads it.
    /// </summary>
    private static Queue<UI_Panel> m_PanelQueue = new Queue<UI_Panel>();
    //만약 팝업이 뜰때 팝업이 떠있다면 리스트에 넣고 처리해줌
    private static List<MessageBoxInfo> m_MessageBox_List = new List<MessageBoxInfo>();

    /// <summary>
    /// Local position, relative to the root, given to every panel created here: 1000 units above
    /// the root.
    /// </summary>
    public static Vector3 HidePosition = new Vector3(0, 1000, 0);

    /// <summary>
    /// Exact name of the GameObject that Init searches for with GameObject.Find, which only finds
    /// active objects.
    /// </summary>
    private static string m_RootPath = "UI Root";
    /// <summary>
    /// Resources folder prefix for panels created by type. For example, UIPanel_Setting loads
    /// "UI/OutGame/UIPanel_Setting".
    /// </summary>
    private static string m_UIPrefabPath = "UI/OutGame";


    /// <summary>
    /// Shared timer for delayed shows. It is created on first use with Init(0.5f, 0f), reused for
    /// every later delayed show, and advanced only by Process.
    /// </summary>
    private static UI_FADE.State m_StartDelay = null;
    /// <summary>
    /// True while a delayed show is pending. While it is set, SetVisiblePanel(isVisible, isDelay)
    /// drops every request that is not itself a delayed show, including hides.
    /// </summary>
    private static bool m_IsDelay = false;

    //************************************************
    // Gearment
    //************************************************

    public static void Init()
    {
        // If no active "UI Root" exists, m_Root keeps whatever value it had before.
        if (GameObject.Find(m_RootPath) != null)
        {
            m_Root = GameObject.Find(m_RootPath).GetComponent<UIRoot>();
        }

        // Each call that finds a root creates a new "UI EFFECT" object. Callers invoke Init only
        // while m_Root is null, so this normally happens once per scene.
        if (m_Root != null)
        {
            // Effect 출력용 객체
            m_Root_Effect = new GameObject("UI EFFECT").transform;
            // Unparented, so the effect container sits at scene level at the root's world position
            // rather than inside the UI hierarchy.
            m_Root_Effect.parent = null;
            m_Root_Effect.position = m_Root.transform.position;
        }
    }

    //씬 넘어갈떄 초기화 해준다.
    public static void TerminateScene()
    {
        // Pending effect requests are discarded so they do not play in the next scene.
        m_Effect_Ready.Clear();
        m_Effect_Queue.Clear();

        m_Root_Effect = null;
        m_Root = null;

        // Emptying the pool dictionary means PushEffect ignores every effect from now on, because
        // no name is a key any more.
        m_Pool_UIEffect.Clear();
    }

    /// <summary>
    /// Drives the shared show delay used by the delayed SetVisiblePanel overload and the queued
    /// effects. It does nothing while there is no UI root.
    /// </summary>
    public static void Process(float delta_time)
    {
        if (m_Root != null)
        {
            if (m_StartDelay != null)
            {
                // Advancing the timer is what eventually fires the BeginDelayEnd callback
                // registered in the delayed SetVisiblePanel overload.
                m_StartDelay.Process(delta_time);
            }

            // Effects are only moved and played while a root exists. Without one, requests keep
            // piling up in m_Effect_Ready.
            ProcessEffects();
        }
    }

    //************************************************
    // UI_Panel Manage
    //************************************************

    public static void PushQueuePanel(UI_Panel panel)
    {
        m_PanelQueue.Enqueue(panel);
    }

    public static UI_Panel PopQueuePanel()
    {
        // Returns null on an empty queue, whereas Queue.Dequeue would throw.
        if (m_PanelQueue.Count <= 0)
            return null;
        return m_PanelQueue.Dequeue();
    }

    public static bool AddPanel(UI_Panel panel)
    {
        // Returns true only when the panel was actually added, so a second AddPanel of the same
        // panel returns false.
        if (panel != null && m_PanelList.Contains(panel) == false)
        {
            m_PanelList.Add(panel);
            return true;
        }
        return false;
    }

    public static void RemovePanel(UI_Panel panel)
    {
        if (m_PanelList.Contains(panel) == true)
        {
            m_PanelList.Remove(panel);
        }
    }

    //패널 다껏
    public static void AllClosePanel()
    {
        // Only hides panels. Every entry stays registered.
        for (int idx = 0; idx < m_PanelList.Count; ++idx)
        {
            if (m_PanelList[idx] != null)
            {
                m_PanelList[idx].SetVisible(false);
            }
        }
    }


    /// <summary>
    /// Matches by component on each registered panel's GameObject, not by the registered
    /// component's own type. It returns the first hit in current list order, or null.
    /// </summary>
    public static T GetPanel<T>() where T : UI_Panel
    {
        T panel = default(T);
        for (int idx = 0; idx < m_PanelList.Count; ++idx)
        {
            if (m_PanelList[idx] != null)
            {
                panel = m_PanelList[idx].gameObject.GetComponent<T>();
                if (panel != null)
                    break;
            }
        }
        return panel;
    }

    /// <summary>
    /// Compares against each panel's Name and returns the first match, or null when none matches.
    /// </summary>
    public static UI_Panel GetPanel(string panel_name)
    {
        UI_Panel panel = null;
        for (int idx = 0; idx < m_PanelList.Count; ++idx)
        {
            if (m_PanelList[idx] != null && m_PanelList[idx].Name == panel_name)
            {
                return m_PanelList[idx];
            }
        }
        return panel;
    }



    /// <summary>
    /// Same search as GetPanel&lt;T&gt;(), but the result is handed to callback, which also
    /// receives null when nothing matches.
    /// </summary>
    public static void GetPanel<T>(UnityAction<T> callback = null) where T : UI_Panel
    {
        T panel = default(T);
        for (int idx = 0; idx < m_PanelList.Count; ++idx)
        {
            if (m_PanelList[idx] != null)
            {
                panel = m_PanelList[idx].gameObject.GetComponent<T>();
                if (panel != null)
                    break;
            }
        }

        callback(panel);
    }


    /// <summary>
    /// Synchronous. It loads the prefab from Resources, instantiates it under the root at
    /// HidePosition with identity rotation and unit scale, and returns its T component. T is added
    /// if the prefab lacks it. The panel is not added to m_PanelList here.
    /// </summary>
    public static T CreatePanel<T>(string path) where T : UI_Panel
    {
        if (m_Root == null)
        {
            Init();
        }

        GameObject panel_object = Object.Instantiate(Resources.Load(path)) as GameObject;
        T panel = default(T);

        // Without a root, nothing is parented or configured and null is returned.
        if (panel_object != null && m_Root != null)
        {
            panel_object.transform.parent = m_Root.transform;

            panel_object.transform.localPosition = HidePosition;
            panel_object.transform.localRotation = Quaternion.identity;
            panel_object.transform.localScale = Vector3.one;

            panel = panel_object.GetComponent<T>();
            if (panel == null)
                panel = panel_object.AddComponent<T>();
        }

        return panel;
    }

    /// <summary>
    /// Asynchronous version of CreatePanel. The indicator opened here is closed when the load
    /// finishes; if the asset is null or the root is gone, callback is never called.
    /// </summary>
    public static void CreatePanel_AssetBuldle(string name, UnityAction<GameObject> callback)
    {
        if (m_Root == null)
        {
            Init();
        }

        // Opened before the asynchronous load and closed in both branches of the completion
        // handler. OpenIndicator itself creates through Resources, so it cannot recurse back into
        // this method.
        OpenIndicator();

        AssetBundleManager.LoadUI(name, (asset) =>
        {
            if (asset != null && m_Root != null)
            {
                GameObject panel_object = Object.Instantiate(asset) as GameObject;
                panel_object.transform.parent = m_Root.transform;
                panel_object.transform.localPosition = HidePosition;
                panel_object.transform.localRotation = Quaternion.identity;
                panel_object.transform.localScale = Vector3.one;

                // The caller's callback runs before the indicator closes, so work done there
                // happens while the indicator is still visible.
                callback(panel_object);
                CloseIndicator();
            }
            else
            {
                CloseIndicator();
            }
        });

    }


    public static bool IsVisiblePanel<T>()  where T : UI_Panel
    {
        // False when no registered panel carries T, even if an unregistered instance exists under
        // the root.
        T panel = GetPanel<T>();
        if (panel != null)
        {
            return panel.IsVisible();
        }
        return false;
    }

    public static void InvalidatePanel<T>() where T : UI_Panel
    {
        T panel = GetPanel<T>();
        if (panel != null)
        {
            panel.Invalidate();
        }
    }

    /// <summary>
    /// Returns true only if the panel was registered and visible and has now been hidden.
    /// </summary>
    public static bool ClosePanel<T>() where T : UI_Panel
    {
        T panel = GetPanel<T>();
        if (panel != null && panel.IsVisible() == true)
        {
            panel.SetVisible(false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only a show with isDelay set goes through the shared timer. Every other request passes
    /// straight through, but only while no delayed show is pending.
    /// </summary>
    public static void SetVisiblePanel<T>(bool isVisible, bool isDelay, UnityAction<T> callback = null) where T : UI_Panel
    {
        if (isVisible == true && isDelay == true)
        {
            m_IsDelay = isDelay;
            if (m_StartDelay == null)
            {
                m_StartDelay = new UI_FADE.State();
                m_StartDelay.Init(0.5f, 0f);
            }
            // The show happens later, from Process, and only if the timer reports IsShow. If that
            // check fails, m_IsDelay stays true and later plain requests keep being dropped.
            m_StartDelay.BeginDelayEnd((ratio1) =>
            {
                if (m_StartDelay.IsShow() == true)
                {
                    m_IsDelay = false;
                    SetVisiblePanel<T>(isVisible, callback);
                }
            });
        }
        else
        {
            // For example, a hide issued during the delay window of a delayed show is ignored
            // rather than queued.
            if (m_IsDelay == false)
            {
                SetVisiblePanel<T>(isVisible, callback);
            }
        }
    }


    /// <summary>
    /// Resolves the panel in three stages: the registry, then a direct child of the root named
    /// after T, then creation, which happens only when showing. Depending on the stage, callback
    /// runs immediately, later after an asset-bundle load, or not at all.
    /// </summary>
    public static void SetVisiblePanel<T>(bool isVisible, UnityAction<T> callback = null) where T : UI_Panel
    {
        if (m_Root == null)
        {
            Init();
        }

        T panel = GetPanel<T>();
        if (panel != null)
        {
            panel.SetVisible(isVisible);
            if (isVisible == true)
            {
                if (m_PanelList != null)
                {
                    // Showing re-sorts the registry, which changes which panel the first-match
                    // lookups and the reverse back-key scans reach first.
                    m_PanelList.Sort(new Sort_UseCount());
                }


            }

            if (callback != null)
            {
                callback(panel);
            }
        }
        else
        {
            // No root even after Init: nothing happens and callback is not invoked.
            if (m_Root == null)
                return;

            // A name without slashes makes Transform.Find check only direct children of the root.
            // The child must be named exactly like the type.
            Transform tSubPanel = m_Root.transform.Find(typeof(T).Name);

            if (tSubPanel != null)
                panel = tSubPanel.GetComponent<T>();

            if (panel != null)
            {
                panel.SetVisible(isVisible);
                if (isVisible == true)
                {
                    if (m_PanelList != null)
                    {
                        m_PanelList.Sort(new Sort_UseCount());
                    }


                }
  
                if (callback != null)
                {
                    callback(panel);
                }
            }
            else
            {
                // Hiding a panel that doesn't exist anywhere is a no-op, and callback is skipped.
                if (isVisible == true)
                {
                    if (ResourceManager.Get().m_UseAssetBundle == true)
                    {
                        // Asynchronous. callback runs after the load completes, and never runs if
                        // the asset is null or the root is gone by then.
                        CreatePanel_AssetBuldle(typeof(T).Name, (panelObject) =>
                        {
                            panel = panelObject.GetComponent<T>();
                            if (panel == null)
                                panel = panelObject.AddComponent<T>();

                            if (panel != null)
                            {
                                panel.SetVisible(isVisible);
                            }

                            if (isVisible == true)
                            {
                                if (m_PanelList != null)
                                {
                                    m_PanelList.Sort(new Sort_UseCount());
                                }


                            }
 
                            if (callback != null)
                            {
                                callback(panel);
                            }
                        });
                    }
                    else
                    {
                        // For example, UIPanel_Message loads "UI/OutGame/UIPanel_Message".
                        string path = string.Format("{0}/{1}", m_UIPrefabPath, typeof(T).Name);
                        // Synchronous path. callback runs in the same call and receives null if
                        // creation failed.
                        panel = CreatePanel<T>(path);
                        if (panel != null)
                        {
                            panel.SetVisible(true);
                        }

                        if (callback != null)
                        {
                            callback(panel);
                        }
                    }
                }
            }
        }

        return;
    }


    /// <summary>
    /// Returns the new visibility when the panel is registered. Otherwise it requests a show and
    /// returns false, even though the panel may now be visible or may still be loading.
    /// </summary>
    public static bool TogglePanel<T>() where T : UI_Panel
    {
        T panel = GetPanel<T>();
        if (panel != null)
        {
            bool is_visible = panel.IsVisible();
            panel.SetVisible(!is_visible);
            return panel.IsVisible();
        }
        else
        {
            SetVisiblePanel<T>(true);
        }
        return false;
    }


    /// <summary>
    /// Always creates a new instance, from the asset bundle or Resources by type name, and leaves
    /// it hidden so a later show finds it without loading.
    /// </summary>
    public static void PreloadPanel<T>() where T : UI_Panel
    {
        T panel = GetPanel<T>();

        if (ResourceManager.Get().m_UseAssetBundle == true)
        {
            CreatePanel_AssetBuldle(typeof(T).Name, (panelObject) =>
            {
                panel = panelObject.GetComponent<T>();
                if (panel == null)
                    panel = panelObject.AddComponent<T>();

                if (panel != null)
                {
                    panel.SetVisible(false);
                }

            });
        }
        else
        {
            string path = string.Format("{0}/{1}", m_UIPrefabPath, typeof(T).Name);
            panel = CreatePanel<T>(path);
            if (panel != null)
            {
                panel.SetVisible(false);
            }
        }

    }

    //튜토리얼로드백
    public static void BackkeyApplicationQuit_Tutorial()
    {
        // While the loading indicator is visible, back presses are ignored entirely.
        UIPanel_Indicator indi_panel = GetPanel<UIPanel_Indicator>();
        if (indi_panel != null && indi_panel.IsVisible())
        {
            return;
        }

        // Walks from the end of the list and acts on the first visible panel of the two handled
        // kinds, then stops.
        for (int idx = m_PanelList.Count - 1; idx >= 0; --idx)
        {
            if (m_PanelList[idx].Name == "UIPanel_SetUserName")
            {
                if(m_PanelList[idx].IsVisible())
                {
                    UIPanel_SetUserName setname = GetPanel<UIPanel_SetUserName>();
                    setname.OnButton_Close();
                    break;
                }
            }
            else if (m_PanelList[idx].Name == "UIPanel_Message")
            {
                if (m_PanelList[idx].IsVisible())
                {
                    UIPanel_Message msg = GetPanel<UIPanel_Message>();
                    msg.OnButton_NO();
                    // After the message is dismissed with its NO action, game time resumes at
                    // normal speed and the tutorial's stopTime flag is cleared.
                    Time.timeScale = 1f;
                    if(TutorialUi.Get() != null)
                    {
                        TutorialUi.Get().stopTime = false;
                    }
                    break;
                }
            }
        }
    }

    //인게임 안드로이드 백버튼
    public static bool BackkeyApplicationQuit(bool t)
    {
        // Returns true when the back press was consumed, so the caller knows not to handle it
        // further.
        Debug.Log("backkey Ingame");

        UIPanel_DetailResult panel_DetailResult = GetPanel<UIPanel_DetailResult>();
        // The detail-result panel counts as open when its m_BackGround object is active, not
        // through IsVisible.
        if (panel_DetailResult != null && panel_DetailResult.m_BackGround.activeSelf == true)
        {
            Debug.Log("UIPanel_DetailResult ESC");
            panel_DetailResult.OnButton_Close();
            return true;
        }

        //오늘의 선물 팝업창 뜨면 그것만 닫는다.
        GameObject giftPopupGO = GameObject.Find("UIPanel_Today_Bonus_Info");
        // GameObject.Find only returns active objects, so this branch is taken only while that
        // popup is active, and it consumes the press.
        if (giftPopupGO != null)
        {
            if (giftPopupGO.activeSelf == true)
                giftPopupGO.SetActive(false);

            return true;
        }

        return false;
    }

    //안드로이드 백버튼
    public static void BackkeyApplicationQuit()
    {
        // Starts by assuming the press should offer to quit. Each check below can turn that off,
        // and the panel scan runs only if none did.
        bool close = true;

        Debug.Log("ESC");
        UIPanel_Indicator indi_panel = GetPanel<UIPanel_Indicator>();
        if (indi_panel != null && indi_panel.IsVisible())
        {
            return;
        }

        // Before login completes, the back key neither closes a panel nor offers to quit.
        if (LoadingManager.Get() != null && LoadingManager.Get().m_Login == false)
        {
            close = false;
        }
        //계정비활성화 창이 ON 된경우 종료불가
        for (int idx = m_PanelList.Count - 1; idx >= 0; --idx)
        {
            if(m_PanelList[idx].Name == "UIPanel_Account" &&
                m_PanelList[idx].IsVisible())
            {
                close = false;
                break;
            }
        }

        // A visible matching panel whose CheckState returns true blocks both closing and quitting.
        for (int idx = m_PanelList.Count - 1; idx >= 0; --idx)
        {
            //플레이중이면 로딩인디케이터가 나온채로 UI를 닫으므로 생존중이면 비활
            if(m_PanelList[idx].Name == "UIPanel_PVPBattleMatching" &&
                m_PanelList[idx].IsVisible() &&
                GetPanel<UIPanel_PVPBattleMatching>().CheckState())
            {
                close = false;
                break;
            }
        }

        if (close == true)
        {
            // Scans from the end and handles at most one panel, the first visible one that matches
            // a rule below. Any handled panel cancels the quit prompt.
            for (int idx = m_PanelList.Count - 1; idx >= 0; --idx)
            {
                //처음로그인 시
                //예약 창닫기 무시
                if(m_PanelList[idx].Name == "UIPanel_SelectServer" ||
                    m_PanelList[idx].Name == "UIPanel_Login" ||
                    m_PanelList[idx].Name == "UIPanel_CharacterSelect" )
                {
                    if (m_PanelList[idx].IsVisible())
                    {
                        close = false;
                        break;
                    }
                }
                // A visible toast is skipped rather than closed, so the scan continues to the
                // panel before it.
                if(m_PanelList[idx].Name == "UIPanel_ToastNotice" &&
                   m_PanelList[idx].IsVisible())
                {
                    continue;
                }
                //pvp 랜킹상세정보창
                else if (m_PanelList[idx].Name == "UIPanel_PVPRanking_Info" &&
                     m_PanelList[idx].IsVisible())
                {
                    close = false;
                    UIPanel_PVPRanking_Info panel = GetPanel<UIPanel_PVPRanking_Info>();
                    panel.OnButton_Backkey();
                    break;
                }
                //ai전 덱편성을 열어 둔채로
                else if (m_PanelList[idx].Name == "UIPanel_DeckMode_AI" &&
                     m_PanelList[idx].IsVisible())
                {
                    close = false;
                    UIPanel_DeckMode_AI panel = GetPanel<UIPanel_DeckMode_AI>();
                    panel.OnButton_Close();
                    break;
                }
                //ai전
                else if (m_PanelList[idx].Name == "UIPanel_Aibattle" &&
                         m_PanelList[idx].IsVisible())
                {
                    close = false;
                    UIPanel_Aibattle panel = GetPanel<UIPanel_Aibattle>();
                    panel.OnButton_Back();
                    break;
                }
                //컨텐츠 엔딩, 공지창, 출출석창은 넘기고
                else if ((m_PanelList[idx].Name == "UIPanel_Notice_1" || m_PanelList[idx].Name == "UIPanel_Attendance") &&
                         m_PanelList[idx].IsVisible())
                {
                    close = false;
                    UIPanel_Notice_1 panel = GetPanel<UIPanel_Notice_1>();
                    panel.OnButton_Next();
                    break;
                }
                else if (m_PanelList[idx].Name == "UIPanel_DeckMode" &&
                         m_PanelList[idx].IsVisible())
                {
                    close = false;
                    UIPanel_DeckMode panel = GetPanel<UIPanel_DeckMode>();
                    panel.OnButton_Save();
                    break;
                }
                else if (m_PanelList[idx].Name == "UIPanel_Gacha_Result" &&
                         m_PanelList[idx].IsVisible())
                {
                    close = false;
                    UIPanel_Gacha_Result panel = GetPanel<UIPanel_Gacha_Result>();
                    panel.ViewItemSkip();
                    break;
                }
                else if (m_PanelList[idx].Name == "UIPanel_Setting" &&
                         m_PanelList[idx].IsVisible())
                {
                    close = false;
                    UIPanel_Setting panel = GetPanel<UIPanel_Setting>();
                    panel.OnButton_Close();
                    break;
                }
                else if (m_PanelList[idx].Name == "UIPanel_Account" &&
                         m_PanelList[idx].IsVisible())
                {
                    close = false;
                    break;
                }
                else if (m_PanelList[idx].Name == "UIPanel_HeroEnchant" &&
                         m_PanelList[idx].IsVisible())
                {
                    close = false;
                    UIPanel_HeroEnchant panel = GetPanel<UIPanel_HeroEnchant>();
                    panel.OnButton_Close();
                    break;
                }
                else if (m_PanelList[idx].Name == "UIPanel_HeroEquipLevelUP_Result" && 
                         m_PanelList[idx].IsVisible())
                {
                    close = false;
                    UIPanel_HeroEquipLevelUP_Result panel = GetPanel<UIPanel_HeroEquipLevelUP_Result>();
                    panel.OnButton_Close();
                    break;
                }
                else if (m_PanelList[idx].Name == "UIPanel_Message" &&
                         m_PanelList[idx].IsVisible())
                {
                    close = false;
                    UIPanel_Message panel = GetPanel<UIPanel_Message>();
                    panel.OnButton_Close();
                    break;
                }
                else if (m_PanelList[idx].Name == "UIPanel_Tooltip_Item" &&
                         m_PanelList[idx].IsVisible())
                {
                    close = false;
                    UIPanel_Tooltip_Item panel = GetPanel<UIPanel_Tooltip_Item>();
                    panel.OnButton_Close();
                    break;
                }
                else if (m_PanelList[idx].Name != "UIPanel_MainUI" &&
                         m_PanelList[idx].Name != "UIPanel_Indicator" &&
                         m_PanelList[idx].Name != "UIPanel_PVPBattleMatching" &&
                         m_PanelList[idx].IsVisible() == true)
                {
                    m_PanelList[idx].OnButtonClose();
                    close = false;
                    break;
                }
            }
        }

        // Reached only when nothing was visible to close. A two-button confirmation, built from
        // localized keys, quits the application on confirm.
        if (close == true)
        {
            OpenMessageBox(10010, 20036, false, false, (result) => {
                if (result == true)
                {
                    Application.Quit();
                }
            });
        }
    }

    //뒷판들을 선택할 수 있는지 아닌지를 판단하는 함수.
    //true는 모든 뒷판이 막힌 상태, false는 모든 뒷판이 선택 가능한 상태
    public static bool GetModelTouchState()
    {
        // For example, if only UIPanel_MainUI and UIPanel_HeroManage are visible, the result is
        // false. If UIPanel_Setting is also visible, it is true.
        bool result = false;

        for (int idx = 0; idx < m_PanelList.Count; ++idx)
        {
            //열려있는 팝업이 뒷판이 아닌 다른 팝업이면,
            if (m_PanelList[idx].Name != "UIPanel_MainUI" &&
                m_PanelList[idx].Name != "UIPanel_HeroManage" &&
                m_PanelList[idx].Name != "UIPanel_UnitManage" &&
                m_PanelList[idx].Name != "UIPanel_PVPBattleMatching" &&
                m_PanelList[idx].Name != "UIPanel_CharacterSelect" &&
                m_PanelList[idx].IsVisible() == true)
            {
                result = true;
                break;
            }
        }
        return result;
    }

    public static void OnClose_MessageBox(bool cancel)
    {
        if (cancel == true)
        {
            // The sound depends only on whether the close was a cancel.
            SoundManager.Get().PlayEffect(SSGEffectType.UI_Cancel, false);
        }
        else
        {
            SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);
        }

        // Hidden first, so the next queued message can reuse the same panel immediately.
        SetVisiblePanel<UIPanel_Message>(false);

        //남은 메세지가 있을 경우 다음 메세지 출력
        if (m_MessageBox_List.Count > 0)
        {
            // The list is shared with the stage-clear flow, so whichever close handler runs shows
            // the oldest entry in its own panel type. Queued entries carry no error flag, so
            // SetBoxBackGround is not applied to them.
            MessageBoxInfo find_box = m_MessageBox_List[0];
            m_MessageBox_List.RemoveAt(0);

            SetVisiblePanel<UIPanel_Message>(true, (panel) =>
            {
                if (panel != null)
                {
                    panel.SetMessage(find_box.title, find_box.message, find_box.singleButton, find_box.callback);
                }
            });
        }
    }

    public static void OnClose_StageClearMessageBox(bool cancel)
    {
        if (cancel == true)
        {
            SoundManager.Get().PlayEffect(SSGEffectType.UI_Cancel, false);
        }
        else
        {
            SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);
        }

        // Same hand-off as OnClose_MessageBox, using the stage-clear panel.
        SetVisiblePanel<UIPanel_StageClearMessage>(false);

        //남은 메세지가 있을 경우 다음 메세지 출력
        if (m_MessageBox_List.Count > 0)
        {
            // MessageBoxInfo holds title, message, singleButton and callback only, so a queued
            // entry is shown through the four-argument SetMessage without a title2.
            MessageBoxInfo find_box = m_MessageBox_List[0];
            m_MessageBox_List.RemoveAt(0);

            SetVisiblePanel<UIPanel_StageClearMessage>(true, (panel) =>
            {
                if (panel != null)
                {
                    panel.SetMessage(find_box.title, find_box.message, find_box.singleButton, find_box.callback);
                }
            });
        }
    }

    /// <summary>
    /// The title is resolved through LocalizationManager (Common, name), and message is used as
    /// given.
    /// </summary>
    public static void OpenMessageBox(int title_key, string message, bool singleButton = true, bool listClear = false, bool error = false, UnityAction<bool> callback = null)
    {
        string title = LocalizationManager.Instance.GetTextValue(title_key, LanguageDefine.Type.Common, LanguageDefine.StringType.name);

        // listClear drops all waiting messages and shows this one at once, overwriting the content
        // of a message box that is already visible.
        if (listClear == true)
        {
            m_MessageBox_List.Clear();
            SetVisiblePanel<UIPanel_Message>(true, (panel) =>
            {
                if (panel != null)
                {
                    panel.SetMessage(title, message, singleButton, callback);
                    if(error == true)
                    {
                        panel.SetBoxBackGround(false);
                    }
                }
            });
        }
        else if (IsVisiblePanel<UIPanel_Message>() == true)
        {
            m_MessageBox_List.Add(new MessageBoxInfo(title, message, singleButton, callback));
        }
        else
        {
            // When the panel has to come from an asset bundle, SetMessage runs only after the load
            // finishes.
            SetVisiblePanel<UIPanel_Message>(true, (panel) =>
            {
                if (panel != null)
                {
                    panel.SetMessage(title, message, singleButton, callback);
                    if (error == true)
                    {
                        panel.SetBoxBackGround(false);
                    }
                }
            });
        }
    }

    /// <summary>
    /// Always clears the waiting list and shows immediately. It fills the panel through
    /// SetMessageReset with the two lists instead of SetMessage.
    /// </summary>
    public static void OpenMessageBoxReset(int title_key, string message , List<int> uh, List<bool> ing, UnityAction<bool> callback = null)
    {
        string title = LocalizationManager.Instance.GetTextValue(title_key, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
        m_MessageBox_List.Clear();
        SetVisiblePanel<UIPanel_Message>(true, (panel) =>
        {
            if (panel != null)
            {
                panel.SetMessageReset(title, message, uh, ing, callback);
            }
        });
    }

    /// <summary>
    /// Same queueing pattern as OpenMessageBox, but on UIPanel_StageClearMessage. The title is used
    /// as given and is not localized.
    /// </summary>
    public static void OpenStageClearMessageBox(string title, string message, string title2 = "", bool singleButton = true, bool listClear = false , UnityAction<bool> callback = null)
    {
        if (listClear == true)
        {
            m_MessageBox_List.Clear();
            SetVisiblePanel<UIPanel_StageClearMessage>(true, (panel) =>
            {
                if (panel != null)
                {
                    panel.SetMessage(title, message,title2, singleButton, callback);
                }
            });
        }
        else if (IsVisiblePanel<UIPanel_StageClearMessage>() == true)
        {
            m_MessageBox_List.Add(new MessageBoxInfo(title, message, singleButton, callback));
        }
        else
        {
            SetVisiblePanel<UIPanel_StageClearMessage>(true, (panel) =>
            {
                if (panel != null)
                {
                    panel.SetMessage(title, message, title2, singleButton, callback);
                }
            });
        }
    }

    /// <summary>
    /// Same as the localized-title overload, except that title and message are used as given.
    /// </summary>
    public static void OpenMessageBox(string title, string message, bool singleButton = true, bool listClear = false, bool error = false, UnityAction<bool> callback = null)
    {
        if (listClear == true)
        {
            m_MessageBox_List.Clear();
            SetVisiblePanel<UIPanel_Message>(true, (panel) =>
            {
                if (panel != null)
                {
                    panel.SetMessage(title, message, singleButton, callback);
                    if (error == true)
                    {
                        panel.SetBoxBackGround(false);
                    }
                }
            });
        }
        else if (IsVisiblePanel<UIPanel_Message>() == true)
        {
            m_MessageBox_List.Add(new MessageBoxInfo(title, message, singleButton, callback));
        }
        else
        {
            SetVisiblePanel<UIPanel_Message>(true, (panel) =>
            {
                if (panel != null)
                {
                    panel.SetMessage(title, message, singleButton, callback);
                    if (error == true)
                    {
                        panel.SetBoxBackGround(false);
                    }
                }
            });
        }
    }

    /// <summary>
    /// Both keys are resolved with the same category and string type. This overload has no error
    /// flag.
    /// </summary>
    public static void OpenMessageBox(int title_key, int message_key, bool singleButton = true, bool listClear = false, UnityAction<bool> callback = null)
    {
        string title = LocalizationManager.Instance.GetTextValue(title_key, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
        string message = LocalizationManager.Instance.GetTextValue(message_key, LanguageDefine.Type.Common, LanguageDefine.StringType.name);

        if (listClear == true)
        {
            m_MessageBox_List.Clear();
            SetVisiblePanel<UIPanel_Message>(true, (panel) =>
            {
                if (panel != null)
                {
                    panel.SetMessage(title, message, singleButton, callback);
                }
            });
        }
        else if (IsVisiblePanel<UIPanel_Message>() == true)
        {
            m_MessageBox_List.Add(new MessageBoxInfo(title, message, singleButton, callback));
        }
        else
        {
            SetVisiblePanel<UIPanel_Message>(true, (panel) =>
            {
                if (panel != null)
                {
                    panel.SetMessage(title, message, singleButton, callback);
                }
            });
        }
    }


    /// <summary>
    /// Picks a setter by the amounts. Both above 0 uses GoldElixir, and only elixir above 0 uses
    /// Elixir. Everything else uses Gold: for example, (0, 50) uses Elixir, while (100, 0) and (0,
    /// 0) both use Gold.
    /// </summary>
    public static void OpenMessageBox_UseGold(int title_key, string message, int useGold, int useElixir, UnityAction<bool> callback)
    {
        // These cost boxes are never queued, so a second request overwrites the content of a box
        // that is still open.
        SetVisiblePanel<UIPanel_Message_UseGold>(true, (panel) =>
        {
            if(useGold > 0 && useElixir > 0)
                panel.SetMessage_GoldElixir(title_key, message, useGold, useElixir, callback);
            else if(useElixir > 0)
                panel.SetMessage_Elixir(title_key, message, useElixir, callback);
            else
                panel.SetMessage_Gold(title_key, message, useGold, callback);
        });
    }

    public static void OpenMessageBox_UseGold(int title_key, string message, int useGold, UnityAction<bool> callback)
    {
        SetVisiblePanel<UIPanel_Message_UseGold>(true, (panel) =>
        {
            panel.SetMessage_Gold(title_key, message, useGold, callback);
        });
    }

    public static void OpenMessageBox_UseHonor(int title_key, string message, int useHonor, UnityAction<bool> callback)
    {
        SetVisiblePanel<UIPanel_Message_UseGold>(true, (panel) => {
            panel.SetMessage_Honor(title_key, message, useHonor, callback);
        });
    }

    public static void OpenMessageBox_UseDia(int title_key, string message, int useDia, UnityAction<bool> callback)
    {
        SetVisiblePanel<UIPanel_Message_UseGold>(true, (panel) =>
        {
            panel.SetMessage_Dia(title_key, message, useDia, callback);
        });
    }

    public static void OpenMessageBox_Reset(int title_key, string message, int useDia, List<int> uh, UnityAction<bool> callback)
    {
        SetVisiblePanel<UIPanel_Message_UseGold>(true, (panel) =>
        {
            panel.SetMessage_Reset(title_key, message, useDia, uh, callback);
        });
    }

    public static void OpenMessageBox_UseTicket(int title_key, string message, int useTicket, UnityAction<bool> callback)
    {
        SetVisiblePanel<UIPanel_Message_UseGold>(true, (panel) =>
        {
            panel.SetMessage_Ticket(title_key, message, useTicket, callback);
        });
    }

    /// <summary>
    /// Toasts are not queued. Each call reuses the single toast panel and replaces its message.
    /// </summary>
    public static void OpenToastNotice(int messageKey)
    {
        SetVisiblePanel<UIPanel_ToastNotice>(true, (panel) =>
        {
            if (panel != null)
            {
                panel.SetMessage(messageKey);
            }
        });
    }
    public static void OpenToastNotice(string message)
    {
        SetVisiblePanel<UIPanel_ToastNotice>(true, (panel) =>
        {
            if (panel != null)
            {
                panel.SetMessage(message);
            }
        });
    }
    public static void OpenToastNotice(string message,float delay)
    {
        SetVisiblePanel<UIPanel_ToastNotice>(true, (panel) =>
        {
            if (panel != null)
            {
                panel.SetMessage(message, delay);
            }
        });
    }
    public static void OpenToastNotice(int messageKey, Vector3 pos)
    {
        SetVisiblePanel<UIPanel_ToastNotice>(true, (panel) =>
        {
            if (panel != null)
            {
                panel.SetMessage(messageKey, pos);
            }
        });
    }
    public static void OpenToastNotice(string message, Vector3 pos)
    {
        SetVisiblePanel<UIPanel_ToastNotice>(true, (panel) =>
        {
            if (panel != null)
            {
                panel.SetMessage(message, pos);
            }
        });
    }


    /// <summary>
    /// Shows a message box inside the server-selection panel, which is found in the registry, then
    /// under the root, then created from the fixed DefaultResources path through Resources even
    /// when asset bundles are in use.
    /// </summary>
    public static void OpenLoginMessageBox(string title, string message, bool singleButton = true, UnityAction<bool> callback = null)
    {
        if (m_Root == null)
        {
            Init();
        }

        UIPanel_SelectServer panel = GetPanel<UIPanel_SelectServer>();
        if (panel != null)
        {
            panel.SetVisible(true);
            panel.SetMessageBox(title, message, singleButton, callback);
        }
        else
        {
            Transform child_panel = m_Root.transform.Find(typeof(UIPanel_SelectServer).Name);
            if (child_panel != null)
            {
                panel = child_panel.GetComponent<UIPanel_SelectServer>();
                panel.SetVisible(true);
                panel.SetMessageBox(title, message, singleButton, callback);
            }
            else
            {
                string path = "DefaultResources/UI/UIPanel_SelectServer";
                panel = CreatePanel<UIPanel_SelectServer>(path);
                panel.SetVisible(true);
                panel.SetMessageBox(title, message, singleButton, callback);
            }
        }
    }
    /// <summary>
    /// Same lookup chain as OpenLoginMessageBox.
    /// </summary>
    public static void OpenSelectServer(UnityAction<string> callback)
    {
        if (m_Root == null)
        {
            Init();
        }

        UIPanel_SelectServer panel = GetPanel<UIPanel_SelectServer>();
        if (panel != null)
        {
            panel.SetVisible(true);
            panel.SetSelectServer(callback);
        }
        else
        {
            Transform child_panel = m_Root.transform.Find(typeof(UIPanel_SelectServer).Name);
            if (child_panel != null)
            {
                panel = child_panel.GetComponent<UIPanel_SelectServer>();
                panel.SetVisible(true);
                panel.SetSelectServer(callback);
            }
            else
            {
                string path = "DefaultResources/UI/UIPanel_SelectServer";
                panel = CreatePanel<UIPanel_SelectServer>(path);

                // In the creation branch, the callback is installed before the panel becomes
                // visible.
                panel.SetSelectServer(callback);
                panel.SetVisible(true);
            }
        }
    }

    /// <summary>
    /// Unlike SetVisiblePanel, it skips the search of the root's children and always creates
    /// through Resources. This is why CreatePanel_AssetBuldle can call it without depending on an
    /// asset-bundle load.
    /// </summary>
    public static void OpenIndicator()
    {
		UIPanel_Indicator panel = GetPanel<UIPanel_Indicator>();
        if (panel != null)
        {
            panel.SetVisible(true);
        }
        else
        {
            string path = "DefaultResources/UI/UIPanel_Indicator";
            panel = CreatePanel<UIPanel_Indicator>(path);

            if (panel != null)
            {
                panel.SetVisible(true);
            }
        }
	}

    public static void CloseIndicator()
    {
		// Does nothing when no indicator is registered.
		GetPanel<UIPanel_Indicator>((panel) => {
			if(panel != null)
			{
                panel.SetVisible(false);
            }
        });
    }


    //************************************************
    // UIEffect
    //************************************************


    public static List<UI_EffectInfo> m_Effect_Ready = new List<UI_EffectInfo>();
    /// <summary>
    /// Only ProcessEffects moves entries between these two lists, so an entry spends one full call
    /// in each.
    /// </summary>
    public static List<UI_EffectInfo> m_Effect_Queue = new List<UI_EffectInfo>();


    /// <summary>
    /// Two-stage hand-off: effects queued by PlayEffect(string ...) sit in m_Effect_Ready for one
    /// call, move to m_Effect_Queue, and are only played on the next call. An effect therefore
    /// appears two ProcessEffects calls after it was requested. Process calls this method while
    /// there is a UI root.
    /// </summary>
    static void ProcessEffects()
    {
        // Plays through the synchronous overload, which uses the pool or DefaultResources/Effect
        // and never asset bundles.
        for (int idx = 0; idx < m_Effect_Queue.Count; ++idx)
        {
            PlayEffect(m_Effect_Queue[idx]);
        }
        m_Effect_Queue.Clear();

        // Entries are moved only after the queue has been played and cleared, so this call's
        // arrivals wait until the next call.
        for (int idx = 0; idx < m_Effect_Ready.Count; ++idx)
        {
            m_Effect_Queue.Add(m_Effect_Ready[idx]);
        }

        m_Effect_Ready.Clear();
    }

    


    /// <summary>
    /// Parent of every effect instance. It is created by Init and set to null by TerminateScene,
    /// after which new effects are parented at scene level.
    /// </summary>
    static Transform m_Root_Effect = null;

    /// <summary>
    /// Keyed by effect name. PushEffect only returns an object whose name exactly matches a key.
    /// </summary>
    static Dictionary<string, Queue<GameObject>> m_Pool_UIEffect = new Dictionary<string, Queue<GameObject>>();

    /// <summary>
    /// Clearing first means only one effect name is pooled at a time. Binding a second name drops
    /// the first name's pool.
    /// </summary>
    static void BindUIEffectPool(string name)
    {
        m_Pool_UIEffect.Clear();

        Queue<GameObject> queue = new Queue<GameObject>();
        // Prewarms up to five instances. A failed load is skipped, so the queue can hold fewer.
        for (int idx = 0; idx < 5; ++idx)
        {
            string path = string.Format("DefaultResources/Effect/{0}", name);
            GameObject obj = Object.Instantiate(Resources.Load(path)) as GameObject;
            if (obj != null)
            {
                obj.transform.parent = m_Root_Effect;
                // Renamed to the key because Unity appends "(Clone)" to instantiated objects, and
                // PushEffect looks the pool up by object name.
                obj.name = name;
                obj.SetActive(false);

                queue.Enqueue(obj);
            }
        }
        m_Pool_UIEffect.Add(name, queue);
    }

    public static GameObject PlayEffect(UI_EffectInfo info)
    {
        GameObject ui_effect = null;

        bool is_pool_object = false;
        // An empty or missing pool falls back to loading a fresh instance below.
        if (m_Pool_UIEffect.ContainsKey(info.name) == true &&
            m_Pool_UIEffect[info.name].Count > 0)
        {
            ui_effect = m_Pool_UIEffect[info.name].Dequeue();
            if (ui_effect != null)
            {
                ui_effect.SetActive(true);
            }
            is_pool_object = true;
        }

        // A fresh instance keeps the "(Clone)" name suffix, so PushEffect will not accept it back
        // into a pool.
        if (ui_effect == null)
        {
            string path = string.Format("DefaultResources/Effect/{0}", info.name);
            ui_effect = Object.Instantiate(Resources.Load(path)) as GameObject;
        }

        if (ui_effect != null)
        {
            ui_effect.transform.parent = m_Root_Effect;
            ui_effect.transform.localScale = Vector3.one;
            ui_effect.transform.position = info.ui_pos;

            // Pooled instances ignore duration and must be returned with PushEffect. A fresh
            // instance with duration 0 stays until something else destroys it.
            if (info.duration != 0.0f && is_pool_object == false)
            {
                Object.Destroy(ui_effect, info.duration);
            }
        }
        return ui_effect;
    }
    //에셋번들에서 이펙트 가져오기
    public static void PlayEffect(UI_EffectInfo info, UnityAction<GameObject> callback = null)
    {
        GameObject effect = null;

        bool is_pool_object = false;
        // A pooled instance is positioned and activated, and the callback runs synchronously. It
        // is not re-parented here.
        if (m_Pool_UIEffect.ContainsKey(info.name) == true &&
            m_Pool_UIEffect[info.name].Count > 0)
        {
            effect = m_Pool_UIEffect[info.name].Dequeue();
            effect.transform.localScale = Vector3.one;
            effect.transform.position = info.ui_pos;

            effect.SetActive(true);
            is_pool_object = true;
        }

        if (effect == null)
        {
            // Asynchronous. The callback runs when the bundle load completes.
            if (ResourceManager.Get().m_UseAssetBundle == true)
            {
                AssetBundleManager.LoadEffect(info.name, (asset) =>
                {
                    effect = Object.Instantiate(asset);
                    if (effect != null)
                    {
                        effect.transform.parent = m_Root_Effect;
                        effect.transform.localScale = Vector3.one;
                        effect.transform.position = info.ui_pos;

                        if (info.duration != 0.0f && is_pool_object == false)
                        {
                            Object.Destroy(effect, info.duration);
                        }
                    }
                    callback(effect);
                });
            }
            else
            {
                // Loads from "Effect/", not the "DefaultResources/Effect/" folder used by the
                // synchronous overload and the pool. The callback receives null if nothing was
                // created.
                string path = string.Format("Effect/{0}", info.name);
                effect = Object.Instantiate(Resources.Load(path)) as GameObject;
                if (effect != null)
                {
                    effect.transform.parent = m_Root_Effect;
                    effect.transform.localScale = Vector3.one;
                    effect.transform.position = info.ui_pos;

                    if (info.duration != 0.0f && is_pool_object == false)
                    {
                        Object.Destroy(effect, info.duration);
                    }
                }
                callback(effect);
            }
        }
        else
        {
            callback(effect);
        }
    }



    public static void PushEffect(GameObject ui_effect)
    {
        // An effect without a matching pool, including any fresh "(Clone)" instance, is left
        // untouched and still active.
        if (ui_effect != null && m_Pool_UIEffect.ContainsKey(ui_effect.name) == true)
        {
            ui_effect.SetActive(false);
            m_Pool_UIEffect[ui_effect.name].Enqueue(ui_effect);
        }
    }




    public static void PlayEffect(string name)
    {
        PlayEffect(name, Vector2.zero, 0.0f);
    }

    /// <summary>
    /// Deferred: the request reaches the screen only on the second following ProcessEffects call.
    /// ui_pos is used as a world position without screen conversion.
    /// </summary>
    public static void PlayEffect(string name, Vector2 ui_pos, float duration = 0.0f)
    {
        UI_EffectInfo info = new UI_EffectInfo();
        info.name = name;
        info.ui_pos = ui_pos;
        info.duration = duration;

        m_Effect_Ready.Add(info);
    }

    public static GameObject PlayEffectInstantly(string name, Vector2 ui_pos, float duration = 0.0f)
    {
        // The screen point is widened to z = 0 for the conversion, and the z of the result is
        // dropped.
        Vector2 target_pos = UICamera.mainCamera.ScreenToWorldPoint(ui_pos);

        UI_EffectInfo info = new UI_EffectInfo();
        info.name = name;
        info.ui_pos = target_pos;
        info.duration = duration;

        // Bypasses the two-stage queue and returns the instance in the same call.
        return PlayEffect(info);
    }

    public static void PlayEffectInstantly(string name, Vector2 ui_pos, float duration = 0.0f, UnityAction<GameObject> callback = null)
    {
        Vector2 target_pos = UICamera.mainCamera.ScreenToWorldPoint(ui_pos);

        UI_EffectInfo info = new UI_EffectInfo();
        info.name = name;
        info.ui_pos = target_pos;
        info.duration = duration;

        // Goes through the callback overload, so the instance may come from an asset bundle and
        // arrive after this method returns.
        PlayEffect(info, (effect) => 
        {
            callback(effect);
        });
    }


    
}//public static class UI

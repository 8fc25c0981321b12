/*
 * Drives the main lobby panel. It lays out deck paging, lobby hero names, notice badges, timed
 * event (hot time) icons, the growth-gold and free-gacha counters, a community link menu and a set
 * of conditional help bubbles, and it slides all of these in and out with position and alpha
 * tweens. Entry runs from OnEnable and OnInvalidate into RefreshSetting, which may first hand
 * control to a chain of story cutscenes. Public methods such as SetNotices, RecvPVPInfo and the
 * CheckNotice_ family refresh single widgets from DataManager, and OnUpdate re-polls the timers
 * once a second. Navigation buttons call CloseDelay to reverse every tween before the next panel
 * opens, and the flags UImoving and UIclosing hold back help bubbles and repeated clicks until the
 * next RefreshSetting.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Overrides the UI_Panel hooks OnAwake, OnInvalidate, OnUpdate and OnEnd, and also uses Unity's
/// OnEnable directly. Most serialized references below are used without null checks, so any
/// reference left unassigned in the scene throws the first time it is touched.
/// </summary>
public class UIPanel_MainUI : UI_Panel
{
    public UIMainUI_Topbar m_TopBar;
    public UILabel m_Label_DeckName;
    public Transform m_Transform_Page_Select;
    /// <summary>
    /// The page marker's x position comes from the deck index as index * 24 - 48, so the five
    /// positions run from -48 to 48 in steps of 24.
    /// </summary>
    public GameObject[] m_Object_Page_BG;
    public UISprite m_Sprite_Page_Prev_Button;
    public UISprite m_Sprite_Page_Next_Button;
    /// <summary>
    /// At most three labels are supported, because m_originHeroNamePos has a fixed size of three
    /// and InitOriginPos writes one slot per label.
    /// </summary>
    public UILabel[] m_Label_HeroName;
    public GameObject m_Notice_Hero;
    public GameObject m_Notice_Unit;
    public GameObject m_Notice_Post;
    public GameObject m_Notice_Mission;
    public GameObject m_Notice_Supply;
    public GameObject m_Notice_Shop;
    public GameObject m_Notice_Notice;
    public GameObject m_Notice_GrowUp;
    public GameObject m_Notice_PVE;
    public GameObject m_Notice_Aibattle;
    /// <summary>
    /// Marker for an item supply that is still running. CheckNotice_Supply computes isIng for it,
    /// and Check_SupplyIng lets other panels hide or restore it.
    /// </summary>
    public GameObject m_Supply_Ing;
    public GameObject m_Notice_FreeGacha;
    public UILabel m_Label_Notice_Mission;
    public UILabel m_Label_Notice_Supply;
    public GameObject m_Hottime_Craft;
    public GameObject m_Hottime_EquipExp;
    public GameObject m_Hottime_UnitResearch;
    public GameObject m_Hottime_PVP;
    /// <summary>
    /// Whether this object is active serves as the "some hot time is running" state. The move-in,
    /// move-out, close and tap code all read it.
    /// </summary>
    public GameObject m_Hottime_Icon;
    public UILabel m_Label_Hottime_Info;
    public UILabel m_Label_Hottime_Time;
    public GameObject m_Group_Grow_Gold;
    public GameObject m_Object_Grow_Gold_Max;
    public UISprite m_Sprite_Grow_Gold;
    public UILabel m_Label_Grow_Gold;
    public UILabel m_Label_Grow_Gold_Time;
    public UILabel m_Label_FreeGacha_Count;
    public UILabel m_Label_FreeGacha_Time;
    public GameObject m_Object_FreeGacha_Get;
    public GameObject m_Group_Right;
    /// <summary>
    /// Each move-in or move-out call swaps from and to on these tweens before playing them. In and
    /// out calls must therefore alternate: two calls in the same direction would send the elements
    /// the wrong way.
    /// </summary>
    public TweenPosition m_Tween_UITop;
    public TweenPosition m_Tween_UITopLeft;
    public TweenPosition m_Tween_UITopRight;
    public TweenPosition m_Tween_UIGold;
    public TweenPosition m_Tween_UIFreeGacha;
    public TweenPosition m_Tween_UIGoogle;
    public TweenPosition m_Tween_UIHotTime;
    public TweenPosition m_Tween_UINotice;
    public TweenPosition m_Tween_Bottom_Bar;
    public TweenPosition m_Tween_Bottom_Battle;
    public TweenPosition m_Tween_Bottom_WorldMap;
    public TweenPosition m_Tween_Bottom_AiBattle;
    public TweenPosition m_Tween_Bottom_Deck;
    public TweenPosition m_Tween_Bottom_Hero;
    public TweenPosition m_Tween_Bottom_Unit;
    public TweenPosition m_Tween_Bottom_Rune;
    public TweenPosition m_Tween_Bottom_Shop;
    public TweenPosition m_Tween_Bottom_Mission;
    public TweenPosition m_Tween_Bottom_PVP;
    public TweenPosition m_Tween_Growmission;
    public TweenPosition m_Tween_Guild;
    public TweenPosition m_Tween_Community;
    /// <summary>
    /// Fades for the three lobby hero names. They are faded in after the slide-in and faded out
    /// during CloseDelay.
    /// </summary>
    public TweenAlpha m_Tween_Name1;
    public TweenAlpha m_Tween_Name2;
    public TweenAlpha m_Tween_Name3;
    /// <summary>
    /// Fade for the hot time info text. Other code treats its current to value as state: 1 means it
    /// was last faded in, 0 means it was last faded out.
    /// </summary>
    public TweenAlpha m_Tween_HotTime_Info;
    public TweenPosition m_Tween_HotTime_Info_pos;
    public GameObject m_Object_WorldMap_None;
    /// <summary>
    /// Set when a PVP matching panel is found visible. While it is set, the world map and AI battle
    /// buttons show a toast instead of navigating. RefreshSetting clears it and then sets it again
    /// from the panel check.
    /// </summary>
    private bool m_PVP_Searching;
    public UIGetResourceEffect m_ResourceEffect;
    /// <summary>
    /// True from OnAwake until the first RefreshSetting. That first refresh uses the delayed
    /// slide-in and builds the community buttons.
    /// </summary>
    private bool m_Awake;
    /// <summary>
    /// Gate for RefreshSetting. OnEnable clears it, and only OnInvalidate sets it back to true.
    /// </summary>
    private bool m_isInvalidateState;
    /// <summary>
    /// Zero-based index of the deck page being shown. It equals m_nUsedDeck - 1 and is written back
    /// as index + 1 whenever the choice is committed.
    /// </summary>
    private int m_DeckEditIndex;
    /// <summary>
    /// True while the lobby slides in or out. Help bubbles raised during this time only set their
    /// condHelps flag, and OnFinish_MoveUI shows them once the bottom PVP tween ends.
    /// </summary>
    private bool UImoving;
    /// <summary>
    /// Set by CloseDelay and cleared at the top of RefreshSetting. Every button handler returns at
    /// once while it is true, so one click cannot start a second navigation during the exit
    /// animation.
    /// </summary>
    private bool UIclosing;
    /// <summary>
    /// Help bubbles by index: 0 gold full, 1 free gacha, 2 PVE, 3 mission, 4 supply, 5 hero, 6
    /// unit, 7 the no-guild check in SetNotices, 8 AI battle. Code addresses indexes 0 to 8
    /// directly, and condHelps has nine slots, so the array needs exactly nine entries.
    /// </summary>
    public GameObject[] m_ConditionalHelp_Obj;
    public UILabel m_UILabel_HelpWorldMap;
    public GameObject m_Button_Growup;
    public GameObject m_Sprite_AiLock;
    public GameObject m_Sprite_AiLockbg;
    public UILabel m_Label_AiBattle;
    public UISprite m_Sprite_GuildIcon;
    public UILabel m_Label_GuildName;
    public GameObject m_Community;
    public GameObject m_Community_bg;
    public GameObject m_Community_On;
    public GameObject m_Community_Off;
    /// <summary>
    /// Community link buttons. They are filled in order, one per table row whose languageSelect
    /// matches the current language tag.
    /// </summary>
    public UIEventTrigger[] m_Community_OnButtons;
    /// <summary>
    /// Slide tweens for the community menu entries, paired by index with the fade tweens in
    /// m_Tween_Communities_a. OnButton_Community reads index 2, so at least three tweens are
    /// needed.
    /// </summary>
    public TweenPosition[] m_Tween_Communities;
    public TweenAlpha[] m_Tween_Communities_a;
    /// <summary>
    /// True when at least one item supply with a nonzero id still has time left. It is recomputed
    /// at the start of each CheckNotice_Supply.
    /// </summary>
    private bool isIng;
    /// <summary>
    /// Makes CloseDelay run only once per lobby visit. RefreshSetting clears it, so the swapping
    /// tweens are never reversed twice in a row.
    /// </summary>
    private bool m_CloseAnimation;
    /// <summary>
    /// Drops community toggle clicks until the finish handler of the running open or close
    /// animation clears it.
    /// </summary>
    private bool CommunityMoving;
    /// <summary>
    /// Every cutscene entry loaded from the produce data file, keyed by _dataID. It only exists
    /// while the cutscene chain is playing.
    /// </summary>
    public Dictionary<int, ProduceData> m_allProduceDataList;
    /// <summary>
    /// The entries for the cutscene currently playing, chosen by _produceName. It is cleared before
    /// the next cutscene is selected.
    /// </summary>
    public Dictionary<int, ProduceData> m_selectProduceDataList;
    public ProduceEventDataManager m_produceManager;
    /// <summary>
    /// Count of cutscenes started so far. It also indexes m_cutSceneProduceString for the next
    /// cutscene to load.
    /// </summary>
    public int m_producePlayIndex;
    public GameObject m_cutProduceObject;
    /// <summary>
    /// Frame time gathered since the last once-per-second check in OnUpdate.
    /// </summary>
    private float currTime;
    /// <summary>
    /// Slide length for move-in. It is also the delay before the hero names fade in, so the names
    /// appear after the slide finishes.
    /// </summary>
    public float m_Tween_Duration = 0.7f;
    public float m_Tween_Duration_Out = 0.2f;
    /// <summary>
    /// Stagger delays for the bottom buttons. Move-in uses Delay1 to Delay4 in rising order.
    /// Move-out reuses Delay1 to Delay3 in falling order, so the row leaves in the reverse of the
    /// order it arrived.
    /// </summary>
    public float m_Tween_Delay1 = 0.1f;
    public float m_Tween_Delay2 = 0.2f;
    public float m_Tween_Delay3 = 0.3f;
    public float m_Tween_Delay4 = 0.4f;
    public float m_Tween_Delay5 = 0.5f;
    /// <summary>
    /// Gradient colours for the AI battle label: index 0 is the top colour and index 1 the bottom.
    /// The locked pair is used below grade 2 and the unlocked pair from grade 2 on.
    /// </summary>
    private Color32[] locked = new Color32[] { new Color32(101, 92, 79, 255), new Color32(84, 64, 40, 255) };
    public Color32[] unlocked = new Color32[] { new Color32(255, 239, 218, 255), new Color32(202, 148, 81, 255) };
    /// <summary>
    /// Wide-screen positions of the hero name labels, captured by InitOriginPos. They stay zero
    /// vectors until that method first runs.
    /// </summary>
    private Vector3[] m_originHeroNamePos = new Vector3[3];
    /// <summary>
    /// Number of cutscenes PlayCutscene_End chains before returning to the lobby. It must not
    /// exceed the length of m_cutSceneProduceString.
    /// </summary>
    public int m_maxProduce = 3;
    /// <summary>
    /// Resource names of the cutscene prefabs, played in array order. Each name also selects the
    /// produce entries whose _produceName is equal to it.
    /// </summary>
    public string[] m_cutSceneProduceString = new string[] { "produce_1001", "produce_1002", "produce_1008" };
    /// <summary>
    /// Static, so every instance of this panel shares it. A true slot means that bubble should be
    /// visible once the UI stops moving. The saved per-user flags from GetCondHelp are a separate
    /// list: index 0 mission, 1 supply, 2 hero, 3 unit, 4 PVE explore, 5 bubble 7.
    /// </summary>
    private static bool[] condHelps = new bool[9];

    #region normal method
    /// <summary>
    /// Registers the panel with UI and marks the next RefreshSetting as the first entry. It then
    /// hides every help bubble and clears its flag, so no bubble carries over from an earlier
    /// instance through the static array.
    /// </summary>
    protected override void OnAwake() { UI.AddPanel(this); m_Awake = true; for (int i = 0; i < m_ConditionalHelp_Obj.Length; i++) { m_ConditionalHelp_Obj[i].SetActive(false); condHelps[i] = false; } }
    /// <summary>
    /// Sets the flag that lets RefreshSetting run. When the cutscene option is already 1, the lobby
    /// refreshes at once, but only if it is visible. Otherwise PlayCutscene decides whether to play
    /// the story chain first or to mark it as done and refresh.
    /// </summary>
    protected override void OnInvalidate() { m_isInvalidateState = true; if (OptionManager.CUT_Produce == 1) { if (IsVisible()) RefreshSetting(); } else { PlayCutscene(); } }

    /// <summary>
    /// OnLog is subscribed here and unsubscribed in OnEnd. m_isInvalidateState is cleared before
    /// Invalidate, so RefreshSetting does nothing until OnInvalidate sets the flag again.
    /// ResetSetting passes true to the top bar, while later refreshes pass false.
    /// </summary>
    private void OnEnable()
    {

        Application.logMessageReceived += OnLog;
        m_isInvalidateState = false;
        Invalidate();
        ResetSetting();
    }

    private void ResetSetting()
    {
        if(m_TopBar != null)
        {
            m_TopBar.SetData(true);
        }
    }

    /// <summary>
    /// Rebuilds the lobby from DataManager. With moveUI false, the slide-in does not replay and
    /// UImoving stays false, so help bubbles can appear at once. With moveUI true, bubbles are
    /// hidden and shown later by OnFinish_MoveUI. The first call after OnAwake schedules the
    /// slide-in through OpenDelay and builds the community buttons; later calls slide in directly
    /// and check for a visible PVP matching panel.
    /// </summary>
    public void RefreshSetting(bool moveUI = true)
    {
        // Re-enables the button handlers that CloseDelay blocked during the last exit.
        UIclosing = false;

        // Without a pending invalidation nothing is refreshed, and no other state below is
        // touched.
        if (!m_isInvalidateState)
            return;

        // PVP 매칭 여부 확인
        m_CloseAnimation = false;
        // The world map cover and m_PVP_Searching are cleared here and set again from the matching
        // panel check further down, so a search state from an earlier visit does not survive a
        // refresh.
        m_Object_WorldMap_None.SetActive(false);

        m_PVP_Searching = false;
        if (moveUI)
        {
            UImoving = true;
            // Both the bubbles and their flags are cleared. The checks later in this method raise
            // the flags again, and because UImoving is now true, OnFinish_MoveUI shows those
            // bubbles after the slide-in.
            for (int i = 0; i < m_ConditionalHelp_Obj.Length; i++)
            {
                m_ConditionalHelp_Obj[i].SetActive(false);
                condHelps[i] = false;
            }
        }
        else
        {
            UImoving = false;
        }
        // Collapses the community menu to its closed state: the menu and its background are hidden
        // and the open button is shown again.
        m_Community.SetActive(false);
        m_Community_bg.SetActive(false);
        m_Community_Off.SetActive(false);
        m_Community_On.SetActive(true);

        // Grade 0 or 1 locks AI battle: the lock sprites are shown and the label uses the locked
        // gradient. Grade 2 and above unlock it, and then decide help bubble 8.
        if (DataManager.Instance.m_RecvUserData.m_nGrade < 2)
        {
            m_Sprite_AiLock.SetActive(true);
            m_Sprite_AiLockbg.SetActive(true);
            m_Label_AiBattle.gradientTop = locked[0];
            m_Label_AiBattle.gradientBottom = locked[1];
        }
        else
        {
            m_Sprite_AiLock.SetActive(false);
            m_Sprite_AiLockbg.SetActive(false);
            m_Label_AiBattle.gradientTop = unlocked[0];
            m_Label_AiBattle.gradientBottom = unlocked[1];
            // While a tutorial is playing or in its expansion state, bubble 8 is forced off along
            // with its flag.
            if (TutorialManager.Get() != null && (TutorialManager.Get().isPlay() || TutorialManager.Get().Expansion()))
            {
                condHelps[8] = false;
                m_ConditionalHelp_Obj[8].SetActive(false);
            }
            else
            {
                // A GetAiView() value of 0 raises bubble 8. If the UI is still moving, only the
                // flag is set and OnFinish_MoveUI shows the bubble later. An already visible
                // bubble is not restarted.
                if (DataManager.Instance.m_ViewNotiInfo.GetAiView() == 0)
                {
                    condHelps[8] = true;

                    if (!UImoving && !m_ConditionalHelp_Obj[8].activeSelf)
                    {
                        m_ConditionalHelp_Obj[8].SetActive(true);
                        // The fade tween is looked up with includeInactive set to true, because it
                        // may sit on a child that is still inactive. PlayForward followed by
                        // ResetToBeginning restarts the fade from its start value; every bubble is
                        // shown with this same sequence.
                        TweenAlpha CondTwAlpha = m_ConditionalHelp_Obj[8].GetComponentInChildren<TweenAlpha>(true);
                        CondTwAlpha.enabled = true;
                        CondTwAlpha.PlayForward();
                        CondTwAlpha.ResetToBeginning();
                    }
                }
                else
                {
                    condHelps[8] = false;
                    m_ConditionalHelp_Obj[8].SetActive(false);
                }
            }

        }

        // 첫 진입일때
        // 이때는 연출을 위해 약간 딜레이를 두면서 UI를 위치에 시킨다.
        if (m_Awake)
        {
            m_Awake = false;
            // 튜토 데이터 확인
            float delay = 0.2f;
            // If the server's tutorial step is ahead of the local index, the local index is moved
            // forward to match. The tutorial id at that index then picks the opening delay:
            // "tuto0" stretches it from 0.2 to 2.0 seconds.
            if (TutorialManager.Get() != null)
            {
                if(DataManager.Instance.m_RecvUserData.m_nTutorialStep > TutorialManager.Get().GetNowTutoIndex())
                {
                    TutorialManager.Get().SetNowTutoIndex(DataManager.Instance.m_RecvUserData.m_nTutorialStep);
                }
                string currTutorial = TutorialManager.Get().CheckTutorial(TutorialManager.Get().GetNowTutoIndex());
                if (currTutorial.Equals("tuto0"))
                    delay = 2.0f;
            }

            // After the delay, OpenDelay runs the same four slide-ins and name fade-in as the
            // later-entry branch.
            StartCoroutine(OpenDelay(delay));

            commonInfo _commonInfo;
            // The param of common info row 60 switches the community menu. A value of 0 hides its
            // tween object; any other value shows it and fills the buttons for the current
            // language. If the row is missing, the menu is left as it is.
            if (TableManager.Get().m_CommonInfoTable.GetData(60L, out _commonInfo))
            {
                if (_commonInfo.param == 0)
                {
                    m_Tween_Community.gameObject.SetActive(false);
                }
                else
                {
                    m_Tween_Community.gameObject.SetActive(true);
                    string strLanguage = string.Empty;
                    // Turns OptionManager.Language into the tag matched against each row's
                    // languageSelect. An unsupported code leaves the tag empty and logs a debug
                    // message.
                    switch (OptionManager.Language)
                    {
                        case 23: // kr
                            strLanguage = "KR";
                            break;
                        case 10: // us
                            strLanguage = "EN";
                            break;
                        case 22: // jp
                            strLanguage = "JP";
                            break;
                        case 36: // th
                            strLanguage = "TH";
                            break;
                        case 39: // vi
                            strLanguage = "VI";
                            break;
                        case 40: // cn
                            strLanguage = "CN";
                            break;
                        case 41: // tw
                            strLanguage = "TW";
                            break;
                        default:
                            strLanguage = String.Empty;
                            Debug.Log("Not supported Language!");
                            break;
                    }

                    Dictionary<Int64, communityInfo> _communityInfoTable = TableManager.Get().m_communityInfoTable.dataMap;

                    List<communityInfo> _communities = new List<communityInfo>();
                    // The keys are copied and sorted so the buttons fill in ascending table-key
                    // order, not in dictionary enumeration order.
                    List<Int64> Keys = new List<Int64>();
                    foreach (var key2 in _communityInfoTable.Keys)
                    {
                        Keys.Add(key2);
                    }
                    Keys.Sort();
                    // j counts matched rows and indexes the next free button.
                    // m_Community_OnButtons must therefore hold at least as many buttons as there
                    // are rows matching the language, or the indexing throws.
                    int j = 0;

                    for (int i = 0; i < Keys.Count; i++)
                    {
                        if (_communityInfoTable[Keys[i]].languageSelect.Contains(strLanguage))
                        {
                            UISprite[] spt = m_Community_OnButtons[j].gameObject.GetComponentsInChildren<UISprite>(true);
                            UILabel lbl = m_Community_OnButtons[j].gameObject.GetComponentInChildren<UILabel>(true);

                            // EventDelegate finds OnButton_Communities by its name string and
                            // passes the row's link as parameter 0. Renaming that private method
                            // or changing its parameters breaks every community button.
                            // EventDelegate.Set replaces any earlier onPress handler, so handlers
                            // do not pile up.
                            EventDelegate Delegate = new EventDelegate(this, "OnButton_Communities");
                            Delegate.parameters[0].value = _communityInfoTable[Keys[i]].linkURL;

                            EventDelegate.Set(m_Community_OnButtons[j].onPress, Delegate);

                            // DD1 selects one of four sprite and text pairs, written to spt[1] and
                            // the label. spt[1] requires at least two UISprite components under
                            // the button. A DD1 that matches none of the four keeps the prefab's
                            // own sprite and text.
                            if (_communityInfoTable[Keys[i]].DD1.Equals(("공식카페")))
                            {
                                spt[1].spriteName = "Icon_Cafe_Naver";
                                lbl.text = LocalizationManager.Instance.GetTextValue(2802, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                            }
                            else if (_communityInfoTable[Keys[i]].DD1.Equals(("포럼")))
                            {
                                spt[1].spriteName = "Icon_Cafe_Forum";
                                lbl.text = LocalizationManager.Instance.GetTextValue(2804, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                            }
                            else if (_communityInfoTable[Keys[i]].DD1.Equals(("페이스북")))
                            {
                                spt[1].spriteName = "Icon_Cafe_Pb";
                                lbl.text = LocalizationManager.Instance.GetTextValue(2801, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                            }
                            else if (_communityInfoTable[Keys[i]].DD1.Equals(("디스코드")))
                            {
                                spt[1].spriteName = "Icon_Cafe_Discord";
                                lbl.text = LocalizationManager.Instance.GetTextValue(2803, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                            }
                            // Only matched rows use up a button, so rows for other languages leave
                            // no gaps in the layout.
                            j++;
                        }
                    }
                }
            }
        }
        else // 이외의 경우
        {
            if (moveUI)
            {
                // Later entries slide in at once, with no opening delay.
                UIMoveIn_Top();
                UIMoveIn_Bottom();
                UIMoveIn_Left();
                UIMoveIn_Right();
                SetAlphaIn_Name();
            }

            // PVP 매칭 중인가?
            UI.GetPanel<UIPanel_PVPBattleMatching>(
                (panel) =>
                {
                    // When the matching panel is visible, the search flag is latched and the
                    // panel's depth is set one above this panel's UIPanel depth.
                    if (panel != null && panel.IsVisible())
                    {
                        m_PVP_Searching = true;
                        panel.SetPanelChange_Main(base.GetComponent<UIPanel>().depth + 1);
                    }
                });
        }
        // The lock background also covers the AI battle button during a PVP search, but only when
        // the grade lock is not already showing it. The world map cover follows the same flag.
        if (!m_Sprite_AiLock.activeSelf)
        {
            m_Sprite_AiLockbg.SetActive(m_PVP_Searching);
        }
        m_Object_WorldMap_None.SetActive(m_PVP_Searching);

        if (m_TopBar != null)
        {
            m_TopBar.SetData(false);
        }

        // m_nUsedDeck counts from 1. For example, deck 3 gives index 2 and a page marker x of 2 *
        // 24 - 48 = 0, while deck 1 gives -48.
        m_DeckEditIndex = DataManager.Instance.m_RecvUserData.m_nUsedDeck - 1;

        m_Transform_Page_Select.localPosition = new Vector3((m_DeckEditIndex * 24) - 48, 0, 0);

        SetData_DeckName();
        DeckPageBG();
        // The lobby characters are rebuilt for the selected deck index after the name and page
        // backgrounds are updated.
        UI_CharacterManager.Instance.OpenLobby(m_DeckEditIndex);

        // Lobby music starts only when m_GameResultData.SetOpen() returns false.
        if (!DataManager.Instance.m_GameResultData.SetOpen())
            SoundManager.Get().PlayBGM(SSGBGMType.Lobby, true, true);

        // A pending PVP matching error is used up once: the flag is cleared before the message box
        // opens, so later refreshes do not show it again. An existing PVP battle lobby panel is
        // refreshed as well.
        if (DataManager.Instance.m_GameResultData.m_PVP_Matching_Error)
        {
            DataManager.Instance.m_GameResultData.m_PVP_Matching_Error = false;

            UI.OpenMessageBox(
                10000,
                20065,
                true,
                false);

            UI.GetPanel<UIPanel_PVPBattleLobby>(
                (panel) =>
                {
                    if (panel != null)
                    {
                        panel.RefreshSetting();
                    }
                });
        }

        // Hides badges during a tutorial, and otherwise requests main lobby data.
        CheckNotice();

        // The right-hand group and the grow mission button appear only when a tutorial manager
        // exists and no tutorial is playing. A null manager hides them, and the resource, free
        // gacha, hot time and grow mission checks are then skipped.
        if (TutorialManager.Get() != null && !TutorialManager.Get().isPlay())
        {
            m_Group_Right.SetActive(true);
            m_Button_Growup.SetActive(true);
            CheckGrowResource();
            CheckFreeGacha();
            CheckHotTime();
            CheckGrowup();
        }
        else
        {
            m_Group_Right.SetActive(false);
            m_Button_Growup.SetActive(false);
        }

        // Captures the hero label positions at the end of the refresh. HeroNameObjectReposition
        // restores them on wide screens.
        InitOriginPos();
    }

    /// <summary>
    /// The guild mark is shown only for a positive guild id. The icon number is zero-padded to two
    /// digits, so icon 7 becomes the sprite Guild_mark_07. Without a guild only the sprite is
    /// hidden; m_Label_GuildName keeps its previous text.
    /// </summary>
    public void SetGuild()
    {
        if (DataManager.Instance.m_RecvUserData.m_Guild_ID > 0)
        {
            m_Sprite_GuildIcon.gameObject.SetActive(true);

            string strAccessKey = string.Format("Guild_mark_{0}", ((int)DataManager.Instance.m_RecvUserData.m_Guild_Icon).ToString("00"));

            m_Sprite_GuildIcon.spriteName = strAccessKey;
            m_Label_GuildName.text = DataManager.Instance.m_RecvUserData.m_Guild_Name;
        }
        else
        {
            m_Sprite_GuildIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Finish handler of the bottom PVP tween, the bottom tween that starts last. It clears
    /// UImoving, shows each bubble whose flag was raised during the move, and fades the hot time
    /// info in if the icon is up. During a tutorial it returns right after clearing UImoving,
    /// leaving flagged bubbles hidden.
    /// </summary>
    public void OnFinish_MoveUI()
    {
        UImoving = false;

        if (TutorialManager.Get() != null && (TutorialManager.Get().isPlay() || TutorialManager.Get().Expansion()))
        {
            return;
        }
        for (int i = 0; i < m_ConditionalHelp_Obj.Length; i++)
        {
            if (condHelps[i] && !m_ConditionalHelp_Obj[i].activeSelf)
            {
                m_ConditionalHelp_Obj[i].SetActive(true);
                TweenAlpha CondTwAlpha = m_ConditionalHelp_Obj[i].GetComponentInChildren<TweenAlpha>(true);
                CondTwAlpha.enabled = true;
                CondTwAlpha.PlayForward();
                CondTwAlpha.ResetToBeginning();
            }
        }
        if (m_Hottime_Icon.activeSelf)
        {
            m_Tween_HotTime_Info.enabled = true;
            m_Tween_HotTime_Info.from = 0;
            m_Tween_HotTime_Info.to = 1;
            m_Tween_HotTime_Info.ResetToBeginning();
            m_Tween_HotTime_Info.PlayForward();
        }
    }

    /// <summary>
    /// Page backgrounds at or beyond the deck count are shown, and those for existing decks are
    /// hidden. For example, with 3 decks and 5 backgrounds, indexes 3 and 4 show. Both arrows are
    /// reset to opaque. Then, at the last deck, Next is dimmed to alpha 120; otherwise, at the
    /// first deck, Prev is dimmed.
    /// </summary>
    private void DeckPageBG()
    {
        int count = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfoCount();

        for (int i = 0; i < m_Object_Page_BG.Length; i++)
        {
            if (i < count)
                m_Object_Page_BG[i].SetActive(false);
            else
                m_Object_Page_BG[i].SetActive(true);
        }


        m_Sprite_Page_Prev_Button.color = new Color32(255, 255, 255, 255);
        m_Sprite_Page_Next_Button.color = new Color32(255, 255, 255, 255);

        if (m_DeckEditIndex + 1 >= count)
        {
            m_Sprite_Page_Next_Button.color = new Color32(255, 255, 255, 120);
        }
        else if (m_DeckEditIndex <= 0)
        {
            m_Sprite_Page_Prev_Button.color = new Color32(255, 255, 255, 120);
        }
    }

    /// <summary>
    /// The default of -1 means no grade change. Any other value is stored into the PVP info before
    /// the top bar redraws.
    /// </summary>
    public void RefreshTopBarInfo(int newGrade = -1)
    {
        if (newGrade != -1 && DataManager.Instance.m_RecvPvpInfo != null)
        {
            DataManager.Instance.m_RecvPvpInfo.SetGrade(newGrade);
        }

        m_TopBar.SetData(false);
    }

    /// <summary>
    /// Only sends the grow mission request; the badge is updated separately by CheckNotice_Growup.
    /// </summary>
    private void CheckGrowup()
    {
        WebPacketManager.Instance.Send_Packet_GrowMission();
    }

    /// <summary>
    /// Checks the hot time kinds in a fixed order: craft, equip exp, PVP honor or else PVP win
    /// bonus, and unit research. Each active kind shows its badge and adds a localized line to the
    /// info text. Count and the time label are overwritten by each later active kind, so the label
    /// shows the last active kind's time. For example, craft plus PVP honor gives two lines, Count
    /// 3 and the PVP honor time.
    /// </summary>
    private void CheckHotTime()
    {
        int Count = 0;
        string HotTimeName = string.Empty;

        if (DataManager.Instance.m_HotTimeInfoData.CheckHotTime_CraftEquipTime() == 1)
        {
            Count = 1;
            m_Hottime_Craft.SetActive(true);
            HotTimeName += LocalizationManager.Instance.GetTextValue(9590004);
            m_Label_Hottime_Time.text = DataManager.Instance.m_HotTimeInfoData.GetHotTime_CraftEquipTimeTime();
        }
        else
        {
            m_Hottime_Craft.SetActive(false);
        }
        if (DataManager.Instance.m_HotTimeInfoData.CheckHotTime_EnchantEquipExp() == 1)
        {
            Count = 2;
            m_Hottime_EquipExp.SetActive(true);
            if (HotTimeName != string.Empty)
            {
                HotTimeName += "\n";
            }

            HotTimeName += LocalizationManager.Instance.GetTextValue(9590000);
            m_Label_Hottime_Time.text = DataManager.Instance.m_HotTimeInfoData.GetHotTime_EnchantEquipExpTime();
        }
        else
        {
            m_Hottime_EquipExp.SetActive(false);
        }
        // PVP honor and PVP win bonus share one badge. Honor is checked first, so win bonus counts
        // only when honor is off.
        if (DataManager.Instance.m_HotTimeInfoData.CheckHotTime_PVPHonor())
        {
            Count = 3;
            m_Hottime_PVP.SetActive(true);
            if (HotTimeName != String.Empty)
            {
                HotTimeName += "\n";
            }

            HotTimeName += LocalizationManager.Instance.GetTextValue(9590002);
            m_Label_Hottime_Time.text = DataManager.Instance.m_HotTimeInfoData.GetHotTime_PVPHonorTime();

        }
        else if (DataManager.Instance.m_HotTimeInfoData.CheckHotTime_PVPWinBonus())
        {
            Count = 4;
            m_Hottime_PVP.SetActive(true);
            if (HotTimeName != string.Empty)
            {
                HotTimeName += "\n";
            }

            HotTimeName += LocalizationManager.Instance.GetTextValue(9590001);
            m_Label_Hottime_Time.text = DataManager.Instance.m_HotTimeInfoData.GetHotTime_PVPWinBonusTime();
        }
        else
        {
            m_Hottime_PVP.SetActive(false);
        }
        if (DataManager.Instance.m_HotTimeInfoData.CheckHotTime_UnitResearchPrice() == 1)
        {
            Count = 5;
            m_Hottime_UnitResearch.SetActive(true);
            if (HotTimeName != String.Empty)
            {
                HotTimeName += "\n";
            }

            HotTimeName += LocalizationManager.Instance.GetTextValue(9590003);
            m_Label_Hottime_Time.text = DataManager.Instance.m_HotTimeInfoData.GetHotTime_UnitResearchPriceTime();

        }
        else
        {
            m_Hottime_UnitResearch.SetActive(false);
        }

        // With nothing active the icon hides. Otherwise the text is set and WaitingHotTimeInfo is
        // scheduled 4 seconds out; any earlier pending call is cancelled first, so only one
        // fade-out is queued. Invoke finds the method by name.
        if (Count == 0)
        {
            m_Hottime_Icon.SetActive(false);
        }
        else
        {
            base.CancelInvoke("WaitingHotTimeInfo");
            base.Invoke("WaitingHotTimeInfo", 4);

            m_Label_Hottime_Info.text = HotTimeName;

            m_Hottime_Icon.SetActive(true);
        }   
    }

    /// <summary>
    /// Shows one newly started hot time kind. type runs from 1 to 5, numbered as Count is in
    /// CheckHotTime. The info text is replaced by that kind's line alone and faded in. The hot time
    /// icon slides in, the icon below it is pushed down one slot, and the 4 second fade-out is
    /// scheduled again.
    /// </summary>
    private void ChangeHotTime(int type)
    {
        string HotTimeName = string.Empty;

        if (type == 1)
        {
            m_Hottime_Craft.SetActive(true);
            HotTimeName += LocalizationManager.Instance.GetTextValue(9590004);
        }
        else if (type == 2)
        {
            m_Hottime_EquipExp.SetActive(true);
            if (HotTimeName != string.Empty)
            {
                HotTimeName += "\n";
            }
            HotTimeName += LocalizationManager.Instance.GetTextValue(9590000);
        }
        else if (type == 3)
        {
            m_Hottime_PVP.SetActive(true);
            if (HotTimeName != String.Empty)
            {
                HotTimeName += "\n";
            }

            HotTimeName += LocalizationManager.Instance.GetTextValue(9590002);
        }
        else if (type == 4)
        {
            m_Hottime_PVP.SetActive(true);
            if (HotTimeName != string.Empty)
            {
                HotTimeName += "\n";
            }

            HotTimeName += LocalizationManager.Instance.GetTextValue(9590001);
        }
        else if (type == 5)
        {
            m_Hottime_UnitResearch.SetActive(true);
            if (HotTimeName != String.Empty)
            {
                HotTimeName += "\n";
            }

            HotTimeName += LocalizationManager.Instance.GetTextValue(9590003);
        }

        m_Hottime_Icon.SetActive(true);
        m_Tween_HotTime_Info.enabled = true;
        m_Tween_HotTime_Info.delay = 0.0f;
        m_Tween_HotTime_Info.from = 0.0f;
        m_Tween_HotTime_Info.to = 1.0f;
        m_Tween_HotTime_Info.duration = 0.5f;
        m_Tween_HotTime_Info.ResetToBeginning();
        m_Tween_HotTime_Info.Play(true);

        // 티 밑으로 다른 아이콘 내림
        float grmspisiton = 0.0f;
        if (m_Button_Growup.activeSelf)
        {
            grmspisiton = 90;
        }
        m_Tween_UIHotTime.from = new Vector3(80f, -177 - grmspisiton);
        m_Tween_UIHotTime.to = new Vector3(-60f, -177 - grmspisiton);
        m_Tween_UIHotTime.ResetToBeginning();
        m_Tween_UIHotTime.Play(true);

        grmspisiton = grmspisiton + 110.0f;
        m_Tween_UIGoogle.enabled = true;
        // Starting from the old to value makes the icon move from where it was last placed.
        // ResetTweenGoogle then rewrites from and to as x 80 and x -60 at the new y, so a later
        // move-out swap slides the icon off sideways.
        m_Tween_UIGoogle.from = m_Tween_UIGoogle.to;
        m_Tween_UIGoogle.to = new Vector3(-60f, -177 - grmspisiton, 0f);
        m_Tween_UIGoogle.delay = 0.0f;
        m_Tween_UIGoogle.duration = m_Tween_Duration;
        m_Tween_UIGoogle.ResetToBeginning();
        m_Tween_UIGoogle.SetOnFinished(new EventDelegate(ResetTweenGoogle));
        m_Tween_UIGoogle.Play(true);

        base.CancelInvoke("WaitingHotTimeInfo");
        base.Invoke("WaitingHotTimeInfo", 4);

        m_Label_Hottime_Info.text = HotTimeName;       
    }

    /// <summary>
    /// Once-per-second poll. ChangeHotTime runs only for a kind that is active while its badge is
    /// still hidden. The time label is refreshed, and the badges of kinds that have ended are
    /// hidden. Count again ends up holding the last active kind's number, and here it only decides
    /// whether the whole icon appears or disappears.
    /// </summary>
    private void CheckHotTime_Time()
    {
        int Count = 0;

        if (DataManager.Instance.m_HotTimeInfoData.CheckHotTime_CraftEquipTime() == 1)
        {
            Count = 1;
            if (!m_Hottime_Craft.activeSelf)
            {
                ChangeHotTime(Count);
            }
            m_Label_Hottime_Time.text = DataManager.Instance.m_HotTimeInfoData.GetHotTime_CraftEquipTimeTime();
        }
        else if (m_Hottime_Craft.activeSelf)
        {
            m_Hottime_Craft.SetActive(false);
        }

        if (DataManager.Instance.m_HotTimeInfoData.CheckHotTime_EnchantEquipExp() == 1)
        {
            Count = 2;
            if (!m_Hottime_EquipExp.activeSelf)
            {
                ChangeHotTime(Count);
            }
            m_Label_Hottime_Time.text = DataManager.Instance.m_HotTimeInfoData.GetHotTime_EnchantEquipExpTime();
        }
        else if (m_Hottime_EquipExp.activeSelf)
        {
            m_Hottime_EquipExp.SetActive(false);
        }

        if (DataManager.Instance.m_HotTimeInfoData.CheckHotTime_PVPHonor())
        {
            Count = 3;
            if (!m_Hottime_PVP.activeSelf)
            {
                ChangeHotTime(Count);
            }
            m_Label_Hottime_Time.text = DataManager.Instance.m_HotTimeInfoData.GetHotTime_PVPHonorTime();
        }
        else if (DataManager.Instance.m_HotTimeInfoData.CheckHotTime_PVPWinBonus())
        {
            Count = 4;
            if (!m_Hottime_PVP.activeSelf)
            {
                ChangeHotTime(Count);
            }
            m_Label_Hottime_Time.text = DataManager.Instance.m_HotTimeInfoData.GetHotTime_PVPWinBonusTime();
        }
        else if (m_Hottime_PVP.activeSelf)
        {
            m_Hottime_PVP.SetActive(false);
        }

        if (DataManager.Instance.m_HotTimeInfoData.CheckHotTime_UnitResearchPrice() == 1)
        {
            Count = 5;
            if (!m_Hottime_UnitResearch.activeSelf)
            {
                ChangeHotTime(Count);
            }
            m_Label_Hottime_Time.text = DataManager.Instance.m_HotTimeInfoData.GetHotTime_UnitResearchPriceTime();
        }
        else if (m_Hottime_UnitResearch.activeSelf)
        {
            m_Hottime_UnitResearch.SetActive(false);
        }

        if (Count == 0)
        {
            // When every kind has ended, the icon hides and the icon below it moves up into the
            // freed slot: y -267 with the grow mission button, -177 without.
            if (m_Hottime_Icon.activeSelf)
            {
                m_Hottime_Icon.SetActive(false);
                m_Tween_UIGoogle.enabled = true;
                m_Tween_UIGoogle.from = m_Tween_UIGoogle.to;
                if (m_Button_Growup.activeSelf)
                {
                    m_Tween_UIGoogle.to = new Vector3(-60f, -267f, 0f);
                }
                else
                {
                    m_Tween_UIGoogle.to = new Vector3(-60f, -177f, 0f);
                }
                m_Tween_UIGoogle.delay = 0.0f;
                m_Tween_UIGoogle.duration = m_Tween_Duration;
                m_Tween_UIGoogle.ResetToBeginning();
                m_Tween_UIGoogle.SetOnFinished(new EventDelegate(ResetTweenGoogle));
                m_Tween_UIGoogle.Play(true);
            }
        }
        else
        {
            // Runs when the first kind starts after a quiet period and ChangeHotTime has not
            // already shown the icon. The icons then move to the same heights ChangeHotTime uses.
            if (!m_Hottime_Icon.activeSelf)
            {
                m_Hottime_Icon.SetActive(true);

                // 티 밑으로 다른 아이콘 내림
                float grmspisiton = 0.0f;
                if (m_Button_Growup.activeSelf)
                {
                    grmspisiton = 90;
                }
                m_Tween_UIHotTime.from = new Vector3(80f, -177 - grmspisiton);
                m_Tween_UIHotTime.to = new Vector3(-60f, -177 - grmspisiton);
                m_Tween_UIHotTime.ResetToBeginning();
                m_Tween_UIHotTime.Play(true);

                grmspisiton = grmspisiton + 110.0f;
                m_Tween_UIGoogle.enabled = true;
                m_Tween_UIGoogle.from = m_Tween_UIGoogle.to;
                m_Tween_UIGoogle.to = new Vector3(-60f, -177 - grmspisiton, 0f);
                m_Tween_UIGoogle.delay = 0.0f;
                m_Tween_UIGoogle.duration = m_Tween_Duration;
                m_Tween_UIGoogle.ResetToBeginning();
                m_Tween_UIGoogle.SetOnFinished(new EventDelegate(ResetTweenGoogle));
                m_Tween_UIGoogle.Play(true);
            }
        }
    }

    /// <summary>
    /// During a tutorial every lobby badge is hidden. Otherwise the main lobby request is sent only
    /// if neither the PVE act panel nor the PVE world map panel is visible, and the tutorial
    /// manager exists and is not in its expansion state. A null manager sends nothing.
    /// </summary>
    private void CheckNotice()
    {
        if (TutorialManager.Get() != null && TutorialManager.Get().isPlay())
        {
            m_Notice_Hero.SetActive(false);
            m_Notice_Unit.SetActive(false);
            m_Notice_Post.SetActive(false);
            m_Notice_Mission.SetActive(false);
            m_Notice_Supply.SetActive(false);
            m_Notice_Shop.SetActive(false);

            m_Notice_GrowUp.SetActive(false);
            m_Notice_Notice.SetActive(false);
            m_Notice_PVE.SetActive(false);
        }
        else
        {
            bool isAct = false;
            if (UI.GetPanel<UIPanel_PVEAct>() != null && UI.GetPanel<UIPanel_PVEAct>().IsVisible())
            {
                isAct = true;
            }
            if (UI.GetPanel<UIPanel_PVEWorldMap>() != null && UI.GetPanel<UIPanel_PVEWorldMap>().IsVisible())
            {
                isAct = true;
            }

            if (!isAct && TutorialManager.Get() != null && !TutorialManager.Get().Expansion())
            {
                WebPacketManager.Instance.Send_Packet_MainLobby();
            }
        }
    }

    /// <summary>
    /// Pads the saved help flags to six entries with true, so new flags default to shown and
    /// indexes 0 to 5 can be read safely, and saves the list back. It then sends five data
    /// requests, checks the hero and unit badges again, and decides bubble 7.
    /// </summary>
    public void SetNotices()
    {
        List<bool> cond = DataManager.Instance.m_ViewNotiInfo.GetCondHelp();
        while (cond.Count < 6)
        {
            cond.Add(true);
        }
        DataManager.Instance.m_ViewNotiInfo.SetCondHelp(cond);

        m_Notice_Shop.SetActive(false);
        WebPacketManager.Instance.Send_Packet_Explore();
        WebPacketManager.Instance.Send_Packet_PVP_Info();
        WebPacketManager.Instance.Send_Packet_Mail_Get();
        WebPacketManager.Instance.Send_Packet_Mission_Info();
        WebPacketManager.Instance.Send_Packet_Supply_Info();

        CheckNotice_Hero(); // 영웅 알림
        CheckNotice_Unit(); // 유닛 알림

        // Bubble 7 requires no active tutorial, saved flag 5 still true, no guild (id 0), grade
        // exactly 6 and at least 30000 gold. When it fires, flag 5 is cleared and saved, so the
        // bubble is offered only once and later calls take the else branch and hide it.
        if ((TutorialManager.Get() == null || (!TutorialManager.Get().isPlay() && !TutorialManager.Get().Expansion())) && cond[5] && DataManager.Instance.m_RecvUserData.m_Guild_ID == 0 &&
            DataManager.Instance.m_RecvUserData.m_nGrade == 6 && DataManager.Instance.m_RecvUserData.m_nGold >= 30000)
        {
            condHelps[7] = true;
            if (!UImoving && !m_ConditionalHelp_Obj[7].activeSelf)
            {
                m_ConditionalHelp_Obj[7].SetActive(true);
                TweenAlpha twAlpha = m_ConditionalHelp_Obj[7].GetComponentInChildren<TweenAlpha>(true);
                twAlpha.enabled = true;
                twAlpha.PlayForward();
                twAlpha.ResetToBeginning();
            }

            cond[5] = false;
            DataManager.Instance.m_ViewNotiInfo.SetCondHelp(cond);
        }
        else
        {
            condHelps[7] = false;
            m_ConditionalHelp_Obj[7].SetActive(false);
        }
    }

    /// <summary>
    /// Sends the stage open info request and the AI battle request, then redraws the top bar.
    /// </summary>
    public void RecvPVPInfo()
    {
        WebPacketManager.Instance.Send_Pack_StageOpenInfo();
        WebPacketManager.Instance.Send_Packet_AiBattle();
        if (m_TopBar != null)
        {
            m_TopBar.SetData(false);
        }
    }

    /// <summary>
    /// The AI battle badge follows CheckNotic() on the received AI battle info.
    /// </summary>
    public void CheckNotice_AiBattle()
    {
        m_Notice_Aibattle.SetActive(DataManager.Instance.m_RecvAibattleInfo.CheckNotic());
    }

    /// <summary>
    /// Walks hero UI table ids 0 to Count - 1, skipping any id GetData cannot find, so ids outside
    /// that range are never checked. For an owned hero, the badge and bubble 5 fire when its token
    /// count reaches a positive requirement, such as 60 tokens against 50 needed. For an unowned
    /// hero, one token lights only the badge.
    /// </summary>
    private void CheckNotice_Hero()
    {
        List<bool> cond = DataManager.Instance.m_ViewNotiInfo.GetCondHelp();
        bool active = false;
        bool condActive = false;

        for (int i = 0; i < TableManager.Get().m_HeroUiInfoTable.dataMap.Count; i++)
        {
            uiInfo _uiInfo;
            if (TableManager.Get().m_HeroUiInfoTable.GetData(i, out _uiInfo))
            {
                RecvHeroInfo _heroInfo = DataManager.Instance.m_RecvHeroData.GetRecvHeroInfo_PrtCode(_uiInfo.prtHeroCode);
                if (_heroInfo != null)
                {
                    RecvItemInfo _CurrTokenInfo = DataManager.Instance.m_RecvItemData.GetItemInfo_Token(_heroInfo.GetData_TokenCode());
                    if (_CurrTokenInfo != null)
                    {
                        int _CurrTokenNeedCnt = _heroInfo.GetData_TokenAmount();
                        if (_CurrTokenNeedCnt > 0 && _CurrTokenInfo.m_nCount >= _CurrTokenNeedCnt)
                        {
                            active = true;
                            condActive = true;
                        }
                    }
                }
                else
                {
                    // An unowned hero has no hero info record, so its token code is derived from
                    // the hero code's string form.
                    Int64 tokencode = CommonDefine.UI.Item.ConvertHeroToToken(_uiInfo.prtHeroCode.ToString());
                    RecvItemInfo _CurrTokenInfo = DataManager.Instance.m_RecvItemData.GetItemInfo_Token(tokencode);
                    if (_CurrTokenInfo != null)
                    {
                        int _CurrTokenNeedCnt = 1;
                        if (_CurrTokenNeedCnt > 0 && _CurrTokenInfo.m_nCount >= _CurrTokenNeedCnt)
                        {
                            active = true;
                        }
                    }
                }
            }
        }

        // The expansion state of the tutorial hides the hero badge whatever the tokens say.
        if ((TutorialManager.Get() != null && TutorialManager.Get().Expansion()))
        {
            m_Notice_Hero.SetActive(false);
        }
        else
        {
            m_Notice_Hero.SetActive(active);
        }

        // Bubble 5 also needs saved flag 2, and a null flag list keeps it hidden.
        if ((TutorialManager.Get() == null || (!TutorialManager.Get().isPlay() && !TutorialManager.Get().Expansion())) && condActive && cond != null && cond[2])
        {
            condHelps[5] = true;
            if (!UImoving && !m_ConditionalHelp_Obj[5].activeSelf)
            {
                m_ConditionalHelp_Obj[5].SetActive(true);
                TweenAlpha twAlpha = m_ConditionalHelp_Obj[5].GetComponentInChildren<TweenAlpha>(true);
                twAlpha.enabled = true;
                twAlpha.PlayForward();
                twAlpha.ResetToBeginning();
            }
        }
        else
        {
            condHelps[5] = false;
            m_ConditionalHelp_Obj[5].SetActive(false);
        }
    }

    /// <summary>
    /// A completed unit upgrade lights both the badge and bubble 6, with bubble 6 gated by saved
    /// flag 3. A unit marked as new lights only the badge.
    /// </summary>
    private void CheckNotice_Unit()
    {
        List<bool> cond = DataManager.Instance.m_ViewNotiInfo.GetCondHelp();
        bool active = false;
        bool condActive = false;

        for (int i = 0; i < DataManager.Instance.m_RecvUnitData.GetListRecvUnitInfoCount(); i++)
        {
            RecvUnitInfo _UnitInfo = DataManager.Instance.m_RecvUnitData.GetListRecvUnitInfo(i);

            RecvUpgradeUnitInfo _RecvUpgradeUnitInfo = DataManager.Instance.m_RecvUnitData.GetRecvUpgradeUnitInfo(_UnitInfo.m_nCode);

            if (_RecvUpgradeUnitInfo != null && _RecvUpgradeUnitInfo.IsComplete())
            {
                active = true;
                condActive = true;
            }

            if (_UnitInfo != null && _UnitInfo.m_Is_New)
                active = true;
        }
        m_Notice_Unit.SetActive(active);

        if ((TutorialManager.Get() == null || (!TutorialManager.Get().isPlay() && !TutorialManager.Get().Expansion())) && condActive && cond != null && cond[3])
        {
            condHelps[6] = true;
            if (!UImoving && !m_ConditionalHelp_Obj[6].activeSelf)
            {
                m_ConditionalHelp_Obj[6].SetActive(true);
                TweenAlpha twAlpha = m_ConditionalHelp_Obj[6].GetComponentInChildren<TweenAlpha>(true);
                twAlpha.enabled = true;
                twAlpha.PlayForward();
                twAlpha.ResetToBeginning();
            }
        }
        else
        {
            condHelps[6] = false;
            m_ConditionalHelp_Obj[6].SetActive(false);
        }
    }

    public void CheckNotice_Growup()
    {
        if (DataManager.Instance.m_RecvGrowMissionInfo.CheckNoti())
            m_Notice_GrowUp.SetActive(true);
        else
            m_Notice_GrowUp.SetActive(false);
    }

    /// <summary>
    /// The notice badge stays lit until IsAllView() reports that every notice has been viewed.
    /// </summary>
    public void CheckNotice_Notice()
    {
        if (DataManager.Instance.m_ViewNotiInfo.IsAllView())
            m_Notice_Notice.SetActive(false);
        else
            m_Notice_Notice.SetActive(true);
    }

    /// <summary>
    /// The post badge shows whenever the received mail list is not empty.
    /// </summary>
    public void CheckNotice_Mail()
    {
        if (DataManager.Instance.m_RecvMailData.m_Mail_List.Count > 0)
            m_Notice_Post.SetActive(true);
        else
            m_Notice_Post.SetActive(false);
    }

    /// <summary>
    /// Finish handler for the gold-full fade-out. It detaches itself, building a new EventDelegate
    /// for the same method to match the one that was added, then clears flag 0 and hides the
    /// bubble.
    /// </summary>
    private void OnFinish_GoldFull()
    {
        TweenAlpha twAlpha = m_ConditionalHelp_Obj[0].GetComponentInChildren<TweenAlpha>(true);
        twAlpha.RemoveOnFinished(new EventDelegate(OnFinish_GoldFull));
        condHelps[0] = false;
        m_ConditionalHelp_Obj[0].SetActive(false);
    }
    /// <summary>
    /// Bubble 0 fires when no tutorial runs, grade is 2 or lower, and stored plus client grow gold
    /// has reached the cap, for example 700 + 300 against a cap of 1000. Unlike the other bubbles
    /// it leaves by playing its fade in reverse, and OnFinish_GoldFull clears the flag when the
    /// fade ends.
    /// </summary>
    public void CheckCondHelp_GoldFull()
    {
        if ((TutorialManager.Get() == null || (!TutorialManager.Get().isPlay() && !TutorialManager.Get().Expansion())) && DataManager.Instance.m_RecvUserData.m_nGrade <= 2 &&
            DataManager.Instance.m_RecvUserData.m_nGrowMaxGold <= DataManager.Instance.m_RecvUserData.m_nGrowGold + DataManager.Instance.m_RecvUserData.m_nClientGrowGold)
        {
            condHelps[0] = true;
            if (!UImoving && !m_ConditionalHelp_Obj[0].activeSelf)
            {
                m_ConditionalHelp_Obj[0].SetActive(true);
                TweenAlpha twAlpha = m_ConditionalHelp_Obj[0].GetComponentInChildren<TweenAlpha>(true);
                twAlpha.enabled = true;
                twAlpha.PlayForward();
                twAlpha.ResetToBeginning();
            }
        }
        else
        {
            TweenAlpha twAlpha = m_ConditionalHelp_Obj[0].GetComponentInChildren<TweenAlpha>(true);
            twAlpha.AddOnFinished(OnFinish_GoldFull);
            twAlpha.PlayReverse();
        }
    }
    /// <summary>
    /// Bubble 1 needs a free draw available by time, gacha row 9350004 present, grade 2 or lower,
    /// and draws used below that row's maxCount. If the row lookup fails, the &amp;&amp; chain
    /// stops and the bubble hides.
    /// </summary>
    public void CheckCondHelp_FreeGacha()
    {
        gachaInfo _GachaInfo = null;
        if ((TutorialManager.Get() == null || (!TutorialManager.Get().isPlay() && !TutorialManager.Get().Expansion())) && DataManager.Instance.m_RecvUserData.CheckFreeGachaTime() &&
            TableManager.Get().m_GachaInfoTable.GetData(9350004L, out _GachaInfo) &&
            DataManager.Instance.m_RecvUserData.m_nGrade <= 2 && DataManager.Instance.m_RecvUserData.m_nFreeGachaCount < _GachaInfo.maxCount)
        {
            condHelps[1] = true;
            if (!UImoving && !m_ConditionalHelp_Obj[1].activeSelf)
            {
                m_ConditionalHelp_Obj[1].SetActive(true);
                TweenAlpha twAlpha = m_ConditionalHelp_Obj[1].GetComponentInChildren<TweenAlpha>(true);
                twAlpha.enabled = true;
                twAlpha.PlayForward();
                twAlpha.ResetToBeginning();
            }
        }
        else
        {
            condHelps[1] = false;
            m_ConditionalHelp_Obj[1].SetActive(false);
        }
    }
    /// <summary>
    /// Bubble 2 has two possible texts. When explores exist and saved flag 4 is true, it shows the
    /// explore hint. Otherwise grade 2 or lower, gold of 500 or less, and chapter 2 not yet open
    /// give the other hint. Both share one bubble, so the label is rewritten even while the bubble
    /// is already visible.
    /// </summary>
    public void CheckCondHelp_PVE()
    {
        List<bool> cond = DataManager.Instance.m_ViewNotiInfo.GetCondHelp();
        if ((TutorialManager.Get() == null || (!TutorialManager.Get().isPlay() && !TutorialManager.Get().Expansion())) && DataManager.Instance.m_RecvExploreInfo.explores != null
            && cond[4] && DataManager.Instance.m_RecvExploreInfo.explores.Count > 0)
        {
            condHelps[2] = true;
            m_UILabel_HelpWorldMap.text = LocalizationManager.Instance.GetTextValue(9990508);
            if (!UImoving && !m_ConditionalHelp_Obj[2].activeSelf)
            {
                m_ConditionalHelp_Obj[2].SetActive(true);
                TweenAlpha twAlpha = m_ConditionalHelp_Obj[2].GetComponentInChildren<TweenAlpha>(true);
                twAlpha.enabled = true;
                twAlpha.PlayForward();
                twAlpha.ResetToBeginning();
            }
        }
        else if ((TutorialManager.Get() == null || (!TutorialManager.Get().isPlay() && !TutorialManager.Get().Expansion())) && DataManager.Instance.m_RecvUserData.m_nGrade <= 2
            && DataManager.Instance.m_RecvUserData.m_nGold <= 500 &&
            !DataManager.Instance.m_RecvStageData.m_List_OpenChapter.Contains(2))
        {
            condHelps[2] = true;
            m_UILabel_HelpWorldMap.text = LocalizationManager.Instance.GetTextValue(9990502);
            if (!UImoving && !m_ConditionalHelp_Obj[2].activeSelf)
            {
                m_ConditionalHelp_Obj[2].SetActive(true);
                TweenAlpha twAlpha = m_ConditionalHelp_Obj[2].GetComponentInChildren<TweenAlpha>(true);
                twAlpha.enabled = true;
                twAlpha.PlayForward();
                twAlpha.ResetToBeginning();
            }
        }
        else
        {
            condHelps[2] = false;
            m_ConditionalHelp_Obj[2].SetActive(false);
        }
    }
    /// <summary>
    /// The PVE badge lights when the chapter after the last viewed one is open (for example, viewed
    /// 3 and chapter 4 open) or when an explore is complete. The PVE help bubble is then checked
    /// again.
    /// </summary>
    public void CheckNotice_PVE() // 탐색 알림
    {
        int viewChapter = DataManager.Instance.m_ViewNotiInfo.GetChapterView();
        if (DataManager.Instance.m_RecvStageData.GetStateOpenChapter(viewChapter + 1) || (DataManager.Instance.m_RecvExploreInfo.explores != null && DataManager.Instance.m_RecvExploreInfo.IsComplete() == true))
        {
            m_Notice_PVE.SetActive(true);
        }
        else
        {
            m_Notice_PVE.SetActive(false);
        }
        CheckCondHelp_PVE();
    }

    /// <summary>
    /// The badge shows the alert count, and bubble 3 depends on saved flag 0. When the count is 0
    /// the badge hides, and bubble 3 is not touched.
    /// </summary>
    public void CheckNotice_Mission() // Mission 알림
    {
        List<bool> cond = DataManager.Instance.m_ViewNotiInfo.GetCondHelp();
        m_Notice_Mission.SetActive(false);
        if (DataManager.Instance.m_RecvUserData.m_AlerteMission > 0)
        {
            m_Notice_Mission.SetActive(true);
            m_Label_Notice_Mission.text = DataManager.Instance.m_RecvUserData.m_AlerteMission.ToString();
            if ((TutorialManager.Get() == null || (!TutorialManager.Get().isPlay() && !TutorialManager.Get().Expansion())) && cond != null && cond[0])
            {
                condHelps[3] = true;
                if (!UImoving && !m_ConditionalHelp_Obj[3].activeSelf)
                {
                    m_ConditionalHelp_Obj[3].SetActive(true);
                    TweenAlpha twAlpha = m_ConditionalHelp_Obj[3].GetComponentInChildren<TweenAlpha>(true);
                    twAlpha.enabled = true;
                    twAlpha.PlayForward();
                    twAlpha.ResetToBeginning();
                }
            }
            else
            {
                condHelps[3] = false;
                m_ConditionalHelp_Obj[3].SetActive(false);
            }
        }            
    }

    /// <summary>
    /// Lets other panels hide the running-supply marker (ok false) or restore it from the isIng
    /// value computed by the last CheckNotice_Supply (ok true).
    /// </summary>
    public void Check_SupplyIng(bool ok)
    {
        if (ok)
        {
            m_Supply_Ing.SetActive(isIng);
        }
        else
        {
            m_Supply_Ing.SetActive(false);
        }
    }
    /// <summary>
    /// Counts finished supplies: item entries with a nonzero id and a duration of 0 or less, plus
    /// hero entries judged the same way. Any item still running sets isIng. For example, two
    /// finished items, one running item and one finished hero give a count of 3 and the running
    /// marker. GetTime is called before each m_Duration read.
    /// </summary>
    public void CheckNotice_Supply() // Supply 알림
    {
        List<bool> cond = DataManager.Instance.m_ViewNotiInfo.GetCondHelp();
        int Count = 0;
        isIng = false;
        for (int i = 0; i < DataManager.Instance.m_RecvSupplyData.GetItemListCount(); i++)
        {
            RecvSupplyInfo _itemSupplyInfo = DataManager.Instance.m_RecvSupplyData.GetSupplyItemInfo(i);
            if (_itemSupplyInfo.m_ItemID != 0)
            {
                _itemSupplyInfo.GetTime();
                if (_itemSupplyInfo.m_Duration <= 0)
                    Count++;
                else
                    isIng = true;
            }
        }
        // The running marker stays hidden while the notice, help or grow mission panel is visible.
        if (!UI.IsVisiblePanel<UIPanel_Notice_1>() && !UI.IsVisiblePanel<UIPanel_Help>() && !UI.IsVisiblePanel<UIPanel_GrowUp_Mission>())
        {
            m_Supply_Ing.SetActive(isIng);
        }
        else
        {
            m_Supply_Ing.SetActive(false);
        }

        for (int i = 0; i < DataManager.Instance.m_RecvSupplyData.GetHeroListCount(); i++)
        {
            RecvSupplyInfo _heroSupplyInfo = DataManager.Instance.m_RecvSupplyData.GetSupplyHeroInfo(i);
            if (_heroSupplyInfo.m_ItemID != 0)
            {
                _heroSupplyInfo.GetTime();
                if (_heroSupplyInfo.m_Duration <= 0)
                    Count++;
            }
        }

        // The badge shows the finished count, and bubble 4 depends on saved flag 1. With nothing
        // finished the badge hides, and bubble 4 is not touched.
        if (Count > 0)
        {
            m_Notice_Supply.SetActive(true);
            m_Label_Notice_Supply.text = Count.ToString();
            if ((TutorialManager.Get() == null || (!TutorialManager.Get().isPlay() && !TutorialManager.Get().Expansion())) && cond != null && cond[1])
            {
                condHelps[4] = true;
                if (!UImoving && !m_ConditionalHelp_Obj[4].activeSelf)
                {
                    m_ConditionalHelp_Obj[4].SetActive(true);
                    TweenAlpha twAlpha = m_ConditionalHelp_Obj[4].GetComponentInChildren<TweenAlpha>(true);
                    twAlpha.enabled = true;
                    twAlpha.PlayForward();
                    twAlpha.ResetToBeginning();
                }
            }
            else
            {
                condHelps[4] = false;
                m_ConditionalHelp_Obj[4].SetActive(false);
            }
        }
        else
        {
            m_Notice_Supply.SetActive(false);
        }
    }

    /// <summary>
    /// Plays the resource pickup sound and effect, then redraws the top bar and the grow gold
    /// counter.
    /// </summary>
    public void RefreshResource(int type)
    {
        SoundManager.Get().PlayEffect( SSGEffectType.UI_GetItem_Resource );

        if (m_ResourceEffect != null)
        {
            m_ResourceEffect.SetEffect(type);
        }
        RefreshTopBarInfo();

        CheckGrowResource();
    }

    /// <summary>
    /// A cap of 0 or less hides the grow gold group. At or above the cap, the bar is full, shows
    /// 100% and a zeroed timer. Below the cap, the fill is (stored + client) / cap and the
    /// percentage is truncated: 455 of 1000 gives a fill of 0.455 and 45%.
    /// </summary>
    private void CheckGrowResource()
    {
        if (DataManager.Instance.m_RecvUserData.m_nGrowMaxGold <= 0)
        {
            m_Group_Grow_Gold.SetActive(false);
        }
        else
        {
            m_Group_Grow_Gold.SetActive(true);
            if (DataManager.Instance.m_RecvUserData.m_nGrowMaxGold <= DataManager.Instance.m_RecvUserData.m_nGrowGold + DataManager.Instance.m_RecvUserData.m_nClientGrowGold)
            {
                m_Object_Grow_Gold_Max.SetActive(true);
                m_Sprite_Grow_Gold.fillAmount = 100f / 100;
                m_Label_Grow_Gold.text = string.Format("{0}%", 100);
                m_Label_Grow_Gold_Time.text = "00:00:00";

            }
            else
            {
                m_Object_Grow_Gold_Max.SetActive(false);
                float gravity = 0.0f;
                int per = 0;

                if(DataManager.Instance.m_RecvUserData.m_nGrowGold + DataManager.Instance.m_RecvUserData.m_nClientGrowGold > 0 && DataManager.Instance.m_RecvUserData.m_nGrowMaxGold > 0)
                {
                    gravity = (float)(DataManager.Instance.m_RecvUserData.m_nGrowGold + DataManager.Instance.m_RecvUserData.m_nClientGrowGold) / (float)DataManager.Instance.m_RecvUserData.m_nGrowMaxGold;
                    per = (int)(gravity * 100.0f);
                }
                else
                {
                    gravity = 0.0f;
                    per = 0;
                }
                m_Sprite_Grow_Gold.fillAmount = gravity;
                m_Label_Grow_Gold.text = string.Format("{0}%", per);
                m_Label_Grow_Gold_Time.text = DataManager.Instance.m_RecvUserData.GetGoldGrowTime_String();
            }
        }
    }

    /// <summary>
    /// Text 813 is formatted with the remaining and the maximum draws; for example, a max of 5 with
    /// 2 used gives 3 and 5. At or over the max it shows 0, dashes for the timer, and hides the get
    /// marker. Below the max, an available draw shows text 812 and the get marker, and otherwise
    /// the countdown. Nothing changes if row 9350004 is missing.
    /// </summary>
    public void CheckFreeGacha()
    {
        gachaInfo gachaInfo = null;

        if (TableManager.Get().m_GachaInfoTable.GetData(9350004L, out gachaInfo))
        {
            if (DataManager.Instance.m_RecvUserData.m_nFreeGachaCount >= gachaInfo.maxCount)
            {
                m_Label_FreeGacha_Count.text = string.Format(LocalizationManager.Instance.GetTextValue(813), 0, gachaInfo.maxCount);
                m_Label_FreeGacha_Time.text = "--:--:--";
                m_Object_FreeGacha_Get.SetActive(false);
            }
            else
            {
                m_Label_FreeGacha_Count.text = string.Format(LocalizationManager.Instance.GetTextValue(813), (gachaInfo.maxCount - DataManager.Instance.m_RecvUserData.m_nFreeGachaCount), gachaInfo.maxCount);
                if (DataManager.Instance.m_RecvUserData.CheckFreeGachaTime())
                {
                    m_Label_FreeGacha_Time.text = LocalizationManager.Instance.GetTextValue(812);
                    m_Object_FreeGacha_Get.SetActive(true);
                }
                else
                {
                    m_Label_FreeGacha_Time.text = DataManager.Instance.m_RecvUserData.GetFreeGacha_String();
                    if (m_Object_FreeGacha_Get.activeSelf)
                        m_Object_FreeGacha_Get.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Forces bubble 8 on outside a tutorial, without checking UImoving, and restarts its fade even
    /// if it is already visible.
    /// </summary>
    public void CondHelpAiBattle()
    {
        if (TutorialManager.Get() != null && (TutorialManager.Get().isPlay() || TutorialManager.Get().Expansion()))
        {
            return;
        }
        condHelps[8] = true;
        m_ConditionalHelp_Obj[8].SetActive(true);
        TweenAlpha twAlpha = m_ConditionalHelp_Obj[8].GetComponentInChildren<TweenAlpha>(true);
        twAlpha.enabled = true;
        twAlpha.PlayForward();
        twAlpha.ResetToBeginning();

    }

    /// <summary>
    /// Waits the given delay, then runs the slide-in calls used on first entry.
    /// </summary>
    IEnumerator OpenDelay(float delay = 0.2f)
    {
        yield return new WaitForSeconds(delay);

        UIMoveIn_Top();
        UIMoveIn_Bottom();
        UIMoveIn_Left();
        UIMoveIn_Right();

        SetAlphaIn_Name();
    }

    /// <summary>
    /// The top bars slide in with no delay over m_Tween_Duration. A visible PVP matching panel is
    /// told to slide in as well.
    /// </summary>
    private void UIMoveIn_Top()
    {
        // Top
        m_Tween_UITop.enabled = true;
        m_Tween_UITop.delay = 0f;
        Vector3 vec = m_Tween_UITop.from;
        m_Tween_UITop.from = m_Tween_UITop.to;
        m_Tween_UITop.to = vec;
        m_Tween_UITop.duration = m_Tween_Duration;
        m_Tween_UITop.ResetToBeginning();
        m_Tween_UITop.Play(true);

        m_Tween_UITopLeft.enabled = true;
        m_Tween_UITopLeft.delay = 0f;
        vec = m_Tween_UITopLeft.from;
        m_Tween_UITopLeft.from = m_Tween_UITopLeft.to;
        m_Tween_UITopLeft.to = vec;
        m_Tween_UITopLeft.duration = m_Tween_Duration;
        m_Tween_UITopLeft.ResetToBeginning();
        m_Tween_UITopLeft.Play(true);

        m_Tween_UITopRight.enabled = true;
        m_Tween_UITopRight.delay = 0f;
        vec = m_Tween_UITopRight.from;
        m_Tween_UITopRight.from = m_Tween_UITopRight.to;
        m_Tween_UITopRight.to = vec;
        m_Tween_UITopRight.duration = m_Tween_Duration;
        m_Tween_UITopRight.ResetToBeginning();
        m_Tween_UITopRight.Play(true);

        // Pvp
        if (UI.IsVisiblePanel<UIPanel_PVPBattleMatching>())
        {
            UI.GetPanel<UIPanel_PVPBattleMatching>().SetMove_In(true);
        }
    }

    /// <summary>
    /// The bottom buttons arrive in pairs: the bar at 0, battle and deck at Delay1, world map and
    /// hero at Delay2, unit and AI battle at Delay3, PVP at Delay4 (0, 0.1, 0.2, 0.3 and 0.4
    /// seconds by default). OnFinish_MoveUI is attached to the PVP tween here and detached again in
    /// UIMoveOut_Bottom.
    /// </summary>
    private void UIMoveIn_Bottom()
    {
        m_Tween_Bottom_Bar.enabled = true;
        m_Tween_Bottom_Bar.delay = 0f;
        Vector3 vec = m_Tween_Bottom_Bar.from;
        m_Tween_Bottom_Bar.from = m_Tween_Bottom_Bar.to;
        m_Tween_Bottom_Bar.to = vec;
        m_Tween_Bottom_Bar.duration = m_Tween_Duration;
        m_Tween_Bottom_Bar.ResetToBeginning();
        m_Tween_Bottom_Bar.Play(true);

        m_Tween_Bottom_Battle.enabled = true;
        m_Tween_Bottom_Battle.delay = m_Tween_Delay1;
        vec = m_Tween_Bottom_Battle.from;
        m_Tween_Bottom_Battle.from = m_Tween_Bottom_Battle.to;
        m_Tween_Bottom_Battle.to = vec;
        m_Tween_Bottom_Battle.duration = m_Tween_Duration;
        m_Tween_Bottom_Battle.ResetToBeginning();
        m_Tween_Bottom_Battle.Play(true);

        m_Tween_Bottom_Deck.enabled = true;
        m_Tween_Bottom_Deck.delay = m_Tween_Delay1;
        vec = m_Tween_Bottom_Deck.from;
        m_Tween_Bottom_Deck.from = m_Tween_Bottom_Deck.to;
        m_Tween_Bottom_Deck.to = vec;
        m_Tween_Bottom_Deck.duration = m_Tween_Duration;
        m_Tween_Bottom_Deck.ResetToBeginning();
        m_Tween_Bottom_Deck.Play(true);

        m_Tween_Bottom_WorldMap.enabled = true;
        m_Tween_Bottom_WorldMap.delay = m_Tween_Delay2;
        vec = m_Tween_Bottom_WorldMap.from;
        m_Tween_Bottom_WorldMap.from = m_Tween_Bottom_WorldMap.to;
        m_Tween_Bottom_WorldMap.to = vec;
        m_Tween_Bottom_WorldMap.duration = m_Tween_Duration;
        m_Tween_Bottom_WorldMap.ResetToBeginning();
        m_Tween_Bottom_WorldMap.Play(true);

        m_Tween_Bottom_Hero.enabled = true;
        m_Tween_Bottom_Hero.delay = m_Tween_Delay2;
        vec = m_Tween_Bottom_Hero.from;
        m_Tween_Bottom_Hero.from = m_Tween_Bottom_Hero.to;
        m_Tween_Bottom_Hero.to = vec;
        m_Tween_Bottom_Hero.duration = m_Tween_Duration;
        m_Tween_Bottom_Hero.ResetToBeginning();
        m_Tween_Bottom_Hero.Play(true);

        m_Tween_Bottom_Unit.enabled = true;
        m_Tween_Bottom_Unit.delay = m_Tween_Delay3;
        vec = m_Tween_Bottom_Unit.from;
        m_Tween_Bottom_Unit.from = m_Tween_Bottom_Unit.to;
        m_Tween_Bottom_Unit.to = vec;
        m_Tween_Bottom_Unit.duration = m_Tween_Duration;
        m_Tween_Bottom_Unit.ResetToBeginning();
        m_Tween_Bottom_Unit.Play(true);

        m_Tween_Bottom_AiBattle.enabled = true;
        m_Tween_Bottom_AiBattle.delay = m_Tween_Delay3;
        vec = m_Tween_Bottom_AiBattle.from;
        m_Tween_Bottom_AiBattle.from = m_Tween_Bottom_AiBattle.to;
        m_Tween_Bottom_AiBattle.to = vec;
        m_Tween_Bottom_AiBattle.duration = m_Tween_Duration;
        m_Tween_Bottom_AiBattle.ResetToBeginning();
        m_Tween_Bottom_AiBattle.Play(true);

        m_Tween_Bottom_PVP.enabled = true;
        m_Tween_Bottom_PVP.delay = m_Tween_Delay4;
        vec = m_Tween_Bottom_PVP.from;
        m_Tween_Bottom_PVP.from = m_Tween_Bottom_PVP.to;
        m_Tween_Bottom_PVP.to = vec;
        m_Tween_Bottom_PVP.duration = m_Tween_Duration;
        m_Tween_Bottom_PVP.ResetToBeginning();
        m_Tween_Bottom_PVP.Play(true);
        m_Tween_Bottom_PVP.AddOnFinished(OnFinish_MoveUI);
    }

    /// <summary>
    /// Finish handler after a height change. It rebuilds from and to as x 80 and x -60 at the new
    /// y, so the next move-out swap slides the icon out sideways instead of back to its old height,
    /// and then it detaches itself.
    /// </summary>
    private void ResetTweenHottime()
    {
        float y = m_Tween_UIHotTime.to.y;
        m_Tween_UIHotTime.from = new Vector3(80f, y);
        m_Tween_UIHotTime.to = new Vector3(-60f, y);
        m_Tween_UIHotTime.RemoveOnFinished(new EventDelegate(ResetTweenHottime));
    }

    /// <summary>
    /// Same reset as ResetTweenHottime, for the icon below the hot time slot.
    /// </summary>
    private void ResetTweenGoogle()
    {
        float y = m_Tween_UIGoogle.to.y;
        m_Tween_UIGoogle.from = new Vector3(80f, y);
        m_Tween_UIGoogle.to = new Vector3(-60f, y);
        m_Tween_UIGoogle.RemoveOnFinished(new EventDelegate(ResetTweenGoogle));
    }

    /// <summary>
    /// Hides the grow mission button. Unless the UI is moving, it also shifts the icons below it up
    /// one slot: hot time to y -177 and the next icon to -287, or the next icon alone to -177 when
    /// no hot time is showing. SetOnFinished replaces any other finish handlers on those tweens.
    /// </summary>
    public void OffGrowMission()
    {
        m_Button_Growup.SetActive(false);
        if(!UImoving)
        {
            if (m_Hottime_Icon.activeSelf)
            {
                m_Tween_UIHotTime.enabled = true;
                m_Tween_UIHotTime.delay = 0;
                m_Tween_UIHotTime.from = m_Tween_UIHotTime.to;
                m_Tween_UIHotTime.to = new Vector3(-60f, -177, 0);
                m_Tween_UIHotTime.duration = m_Tween_Duration;
                m_Tween_UIHotTime.ResetToBeginning();
                m_Tween_UIHotTime.SetOnFinished(ResetTweenHottime);
                m_Tween_UIHotTime.Play(true);

                // The hot time info text is pinned at the same fixed local position that
                // UIMoveIn_Right uses.
                m_Tween_HotTime_Info_pos.gameObject.transform.localPosition = new Vector3(-249, -186);

                m_Tween_UIGoogle.enabled = true;
                m_Tween_UIGoogle.from = m_Tween_UIGoogle.to;
                m_Tween_UIGoogle.to = new Vector3(-60f, -287, 0);
                m_Tween_UIGoogle.delay = 0;
                m_Tween_UIGoogle.duration = m_Tween_Duration;
                m_Tween_UIGoogle.ResetToBeginning();
                m_Tween_UIGoogle.SetOnFinished(ResetTweenGoogle);
                m_Tween_UIGoogle.Play(true);
            }
            else
            {
                m_Tween_UIGoogle.enabled = true;
                m_Tween_UIGoogle.from = m_Tween_UIGoogle.to;
                m_Tween_UIGoogle.to = new Vector3(-60f, -177, 0);
                m_Tween_UIGoogle.delay = 0;
                m_Tween_UIGoogle.duration = m_Tween_Duration;
                m_Tween_UIGoogle.ResetToBeginning();
                m_Tween_UIGoogle.SetOnFinished(ResetTweenGoogle);
                m_Tween_UIGoogle.Play(true);
            }
        }
    }

    /// <summary>
    /// The right column enters top to bottom in 0.1 second steps: gold at 0.1, then grow mission,
    /// hot time and the next icon (each only if active), then the community tween. Grow mission,
    /// hot time and the next icon get explicit from and to values instead of swaps. With all three
    /// visible they land at y -177, -267 and -377 with delays 0.2, 0.3 and 0.4, and the community
    /// tween follows at 0.5.
    /// </summary>
    private void UIMoveIn_Right()
    {
        float delay = 0.1f;

        m_Tween_UIGold.enabled = true;
        m_Tween_UIGold.delay = delay;
        Vector3 vec = m_Tween_UIGold.from;
        m_Tween_UIGold.from = m_Tween_UIGold.to;
        m_Tween_UIGold.to = vec;
        m_Tween_UIGold.duration = m_Tween_Duration;
        m_Tween_UIGold.ResetToBeginning();
        m_Tween_UIGold.Play(true);

        delay = delay + 0.1f;

        float grmspisiton = 0.0f;

        if (m_Button_Growup.activeSelf)
        {
            // 성장 미션 - 골드 밑으로 내려감
            m_Tween_Growmission.enabled = true;
            m_Tween_Growmission.delay = delay;
            m_Tween_Growmission.from = new Vector3(80f, -177f);
            m_Tween_Growmission.to = new Vector3(-60f, -177f);
            m_Tween_Growmission.duration = m_Tween_Duration;
            m_Tween_Growmission.ResetToBeginning();
            m_Tween_Growmission.Play(true);

            delay = delay + 0.1f;
            grmspisiton = 90.0f;
        }

        if(m_Hottime_Icon.activeSelf)
        {
            // 티 밑으로 다른 아이콘 내림
            m_Tween_UIHotTime.enabled = true;
            m_Tween_UIHotTime.delay = delay;
            m_Tween_UIHotTime.from = new Vector3(80f, -177f - grmspisiton);
            m_Tween_UIHotTime.to = new Vector3(-60f, -177f - grmspisiton);
            m_Tween_UIHotTime.duration = m_Tween_Duration;
            m_Tween_UIHotTime.ResetToBeginning();
            m_Tween_UIHotTime.Play(true);

            m_Tween_HotTime_Info_pos.gameObject.transform.localPosition = new Vector3(-249,-186);

            delay = delay + 0.1f;
            grmspisiton = grmspisiton + 110.0f;
        }

        // 티 밑으로 다른 아이콘 내림
        if (m_Tween_UIGoogle.gameObject.activeSelf)
        {
            m_Tween_UIGoogle.enabled = true;
            m_Tween_UIGoogle.from = new Vector3(80f, -177f - grmspisiton, 0f);
            m_Tween_UIGoogle.to = new Vector3(-60f, -177f - grmspisiton, 0f);
            m_Tween_UIGoogle.delay = delay;
            m_Tween_UIGoogle.duration = m_Tween_Duration;
            m_Tween_UIGoogle.ResetToBeginning();
            m_Tween_UIGoogle.Play(true);

            delay = delay + 0.1f;
        }

        m_Tween_Community.enabled = true;
        vec = m_Tween_Community.from;
        m_Tween_Community.from = m_Tween_Community.to;
        m_Tween_Community.to = vec;
        m_Tween_Community.delay = delay;
        m_Tween_Community.duration = m_Tween_Duration;
        m_Tween_Community.ResetToBeginning();
        m_Tween_Community.PlayForward();
    }

    /// <summary>
    /// The left column enters at 0.1 second steps: guild at 0.1, mission at 0.2, rune at 0.3 and
    /// shop at 0.4.
    /// </summary>
    private void UIMoveIn_Left()
    {
        float delay = 0.1f;
        m_Tween_Guild.enabled = true;
        m_Tween_Guild.delay = delay;
        Vector3 vec = m_Tween_Guild.from;
        m_Tween_Guild.from = m_Tween_Guild.to;
        m_Tween_Guild.to = vec;
        m_Tween_Guild.duration = m_Tween_Duration;
        m_Tween_Guild.ResetToBeginning();
        m_Tween_Guild.Play(true);

        delay = delay + 0.1f;
        m_Tween_Bottom_Mission.enabled = true;
        m_Tween_Bottom_Mission.delay = delay;
        vec = m_Tween_Bottom_Mission.from;
        m_Tween_Bottom_Mission.from = m_Tween_Bottom_Mission.to;
        m_Tween_Bottom_Mission.to = vec;
        m_Tween_Bottom_Mission.duration = m_Tween_Duration;
        m_Tween_Bottom_Mission.ResetToBeginning();
        m_Tween_Bottom_Mission.Play(true);

        delay = delay + 0.1f;
        m_Tween_Bottom_Rune.enabled = true;
        m_Tween_Bottom_Rune.delay = delay;
        vec = m_Tween_Bottom_Rune.from;
        m_Tween_Bottom_Rune.from = m_Tween_Bottom_Rune.to;
        m_Tween_Bottom_Rune.to = vec;
        m_Tween_Bottom_Rune.duration = m_Tween_Duration;
        m_Tween_Bottom_Rune.ResetToBeginning();
        m_Tween_Bottom_Rune.Play(true);

        delay = delay + 0.1f;
        m_Tween_Bottom_Shop.enabled = true;
        m_Tween_Bottom_Shop.delay = delay;
        vec = m_Tween_Bottom_Shop.from;
        m_Tween_Bottom_Shop.from = m_Tween_Bottom_Shop.to;
        m_Tween_Bottom_Shop.to = vec;
        m_Tween_Bottom_Shop.duration = m_Tween_Duration;
        m_Tween_Bottom_Shop.ResetToBeginning();
        m_Tween_Bottom_Shop.Play(true);
    }

    /// <summary>
    /// The names fade from 0 to 1 over 0.5 seconds, after a wait of m_Tween_Duration (0.7 seconds
    /// by default) so they appear once the slide-in has landed.
    /// </summary>
    private void SetAlphaIn_Name()
    {
        m_Tween_Name1.enabled = true;
        m_Tween_Name1.delay = m_Tween_Duration;
        m_Tween_Name1.from = 0f;
        m_Tween_Name1.to = 1f;
        m_Tween_Name1.duration = 0.5f;
        m_Tween_Name1.ResetToBeginning();
        m_Tween_Name1.Play(true);

        m_Tween_Name2.enabled = true;
        m_Tween_Name2.delay = m_Tween_Duration;
        m_Tween_Name2.from = 0f;
        m_Tween_Name2.to = 1f;
        m_Tween_Name2.duration = 0.5f;
        m_Tween_Name2.ResetToBeginning();
        m_Tween_Name2.Play(true);

        m_Tween_Name3.enabled = true;
        m_Tween_Name3.delay = m_Tween_Duration;
        m_Tween_Name3.from = 0f;
        m_Tween_Name3.to = 1f;
        m_Tween_Name3.duration = 0.5f;
        m_Tween_Name3.ResetToBeginning();
        m_Tween_Name3.Play(true);
    }
    #region close delay
    /// <summary>
    /// Starts the exit animation and blocks every handler that checks UIclosing until the next
    /// RefreshSetting. m_CloseAnimation makes a second call do nothing, so the swapping tweens are
    /// not reversed twice, which would bring them back on screen. Visible bubbles fade out by
    /// reverse play, but their condHelps flags are kept.
    /// </summary>
    public void CloseDelay()
    {
        UIclosing = true;
        if (m_CloseAnimation)
        {
            return;
        }
        m_Community.SetActive(false);
        m_Community_bg.SetActive(false);
        m_Community_Off.SetActive(false);
        m_Community_On.SetActive(true);
        m_CloseAnimation = true;
        UImoving = true;
        for (int i = 0; i < m_ConditionalHelp_Obj.Length; i++)
        {
            if (m_ConditionalHelp_Obj[i].activeSelf)
            {
                TweenAlpha CondTwAlpha = m_ConditionalHelp_Obj[i].GetComponentInChildren<TweenAlpha>(true);
                CondTwAlpha.enabled = true;
                CondTwAlpha.PlayReverse();
            }
        }
        // The info fades out only if its last tween faded it in (to == 1); info that is already
        // faded out is left alone.
        if (m_Hottime_Icon.activeSelf && m_Tween_HotTime_Info.to == 1)
        {
            m_Tween_HotTime_Info.enabled = true;
            m_Tween_HotTime_Info.delay = 0.0f;
            m_Tween_HotTime_Info.from = 1.0f;
            m_Tween_HotTime_Info.to = 0.0f;
            m_Tween_HotTime_Info.duration = 0.35f;
            m_Tween_HotTime_Info.ResetToBeginning();
            m_Tween_HotTime_Info.Play(true);
        }

        UIMoveOut_Top();
        UIMoveOut_Bottom();
        UIMoveOut_Left();
        UIMoveOut_Right();
        SetAlphaOut_Name();
    }

    /// <summary>
    /// Same swaps as UIMoveIn_Top, using the shorter m_Tween_Duration_Out. A visible matching panel
    /// is told to slide out too.
    /// </summary>
    private void UIMoveOut_Top()
    {
        // Top
        m_Tween_UITop.enabled = true;
        m_Tween_UITop.delay = 0f;
        Vector3 vec = m_Tween_UITop.from;
        m_Tween_UITop.from = m_Tween_UITop.to;
        m_Tween_UITop.to = vec;
        m_Tween_UITop.duration = m_Tween_Duration_Out;
        m_Tween_UITop.ResetToBeginning();
        m_Tween_UITop.Play(true);

        m_Tween_UITopLeft.enabled = true;
        m_Tween_UITopLeft.delay = 0f;
        vec = m_Tween_UITopLeft.from;
        m_Tween_UITopLeft.from = m_Tween_UITopLeft.to;
        m_Tween_UITopLeft.to = vec;
        m_Tween_UITopLeft.duration = m_Tween_Duration_Out;
        m_Tween_UITopLeft.ResetToBeginning();
        m_Tween_UITopLeft.Play(true);

        m_Tween_UITopRight.enabled = true;
        m_Tween_UITopRight.delay = 0f;
        vec = m_Tween_UITopRight.from;
        m_Tween_UITopRight.from = m_Tween_UITopRight.to;
        m_Tween_UITopRight.to = vec;
        m_Tween_UITopRight.duration = m_Tween_Duration_Out;
        m_Tween_UITopRight.ResetToBeginning();
        m_Tween_UITopRight.Play(true);

        // Pvp
        if (UI.IsVisiblePanel<UIPanel_PVPBattleMatching>())
        {
            UI.GetPanel<UIPanel_PVPBattleMatching>().SetMove_Out();
        }
    }

    /// <summary>
    /// The bottom row leaves in reverse order: PVP, unit and AI battle at 0, world map and hero at
    /// Delay1, battle and deck at Delay2, and the bar last at Delay3. Detaching OnFinish_MoveUI
    /// stops the finished slide-out from showing help bubbles.
    /// </summary>
    private void UIMoveOut_Bottom()
    {
        m_Tween_Bottom_Bar.enabled = true;
        m_Tween_Bottom_Bar.delay = m_Tween_Delay3;
        Vector3 vec = m_Tween_Bottom_Bar.from;
        m_Tween_Bottom_Bar.from = m_Tween_Bottom_Bar.to;
        m_Tween_Bottom_Bar.to = vec;
        m_Tween_Bottom_Bar.duration = m_Tween_Duration_Out;
        m_Tween_Bottom_Bar.ResetToBeginning();
        m_Tween_Bottom_Bar.Play(true);

        m_Tween_Bottom_Battle.enabled = true;
        m_Tween_Bottom_Battle.delay = m_Tween_Delay2;
        vec = m_Tween_Bottom_Battle.from;
        m_Tween_Bottom_Battle.from = m_Tween_Bottom_Battle.to;
        m_Tween_Bottom_Battle.to = vec;
        m_Tween_Bottom_Battle.duration = m_Tween_Duration_Out;
        m_Tween_Bottom_Battle.ResetToBeginning();
        m_Tween_Bottom_Battle.Play(true);

        m_Tween_Bottom_Deck.enabled = true;
        m_Tween_Bottom_Deck.delay = m_Tween_Delay2;
        vec = m_Tween_Bottom_Deck.from;
        m_Tween_Bottom_Deck.from = m_Tween_Bottom_Deck.to;
        m_Tween_Bottom_Deck.to = vec;
        m_Tween_Bottom_Deck.duration = m_Tween_Duration_Out;
        m_Tween_Bottom_Deck.ResetToBeginning();
        m_Tween_Bottom_Deck.Play(true);

        m_Tween_Bottom_WorldMap.enabled = true;
        m_Tween_Bottom_WorldMap.delay = m_Tween_Delay1;
        vec = m_Tween_Bottom_WorldMap.from;
        m_Tween_Bottom_WorldMap.from = m_Tween_Bottom_WorldMap.to;
        m_Tween_Bottom_WorldMap.to = vec;
        m_Tween_Bottom_WorldMap.duration = m_Tween_Duration_Out;
        m_Tween_Bottom_WorldMap.ResetToBeginning();
        m_Tween_Bottom_WorldMap.Play(true);

        m_Tween_Bottom_Hero.enabled = true;
        m_Tween_Bottom_Hero.delay = m_Tween_Delay1;
        vec = m_Tween_Bottom_Hero.from;
        m_Tween_Bottom_Hero.from = m_Tween_Bottom_Hero.to;
        m_Tween_Bottom_Hero.to = vec;
        m_Tween_Bottom_Hero.duration = m_Tween_Duration_Out;
        m_Tween_Bottom_Hero.ResetToBeginning();
        m_Tween_Bottom_Hero.Play(true);

        m_Tween_Bottom_AiBattle.enabled = true;
        m_Tween_Bottom_AiBattle.delay = 0f;
        vec = m_Tween_Bottom_AiBattle.from;
        m_Tween_Bottom_AiBattle.from = m_Tween_Bottom_AiBattle.to;
        m_Tween_Bottom_AiBattle.to = vec;
        m_Tween_Bottom_AiBattle.duration = m_Tween_Duration_Out;
        m_Tween_Bottom_AiBattle.ResetToBeginning();
        m_Tween_Bottom_AiBattle.Play(true);

        m_Tween_Bottom_Unit.enabled = true;
        m_Tween_Bottom_Unit.delay = 0f;
        vec = m_Tween_Bottom_Unit.from;
        m_Tween_Bottom_Unit.from = m_Tween_Bottom_Unit.to;
        m_Tween_Bottom_Unit.to = vec;
        m_Tween_Bottom_Unit.duration = m_Tween_Duration_Out;
        m_Tween_Bottom_Unit.ResetToBeginning();
        m_Tween_Bottom_Unit.Play(true);

        m_Tween_Bottom_PVP.enabled = true;
        m_Tween_Bottom_PVP.delay = 0f;
        vec = m_Tween_Bottom_PVP.from;
        m_Tween_Bottom_PVP.from = m_Tween_Bottom_PVP.to;
        m_Tween_Bottom_PVP.to = vec;
        m_Tween_Bottom_PVP.duration = m_Tween_Duration_Out;
        m_Tween_Bottom_PVP.ResetToBeginning();
        m_Tween_Bottom_PVP.Play(true);
        m_Tween_Bottom_PVP.RemoveOnFinished(new EventDelegate(OnFinish_MoveUI));
    }

    /// <summary>
    /// Each visible item leaves 0.1 seconds before the one above it. With everything visible:
    /// community at 0.0, next icon 0.1, hot time 0.2, grow mission 0.3, gold 0.4. With only gold
    /// and the next icon: community 0.2, next icon 0.3, gold 0.4.
    /// </summary>
    private void UIMoveOut_Right()
    {
        float delay = 0.4f;

        m_Tween_UIGold.enabled = true;
        m_Tween_UIGold.delay = delay;
        Vector3 vec = m_Tween_UIGold.from;
        m_Tween_UIGold.from = m_Tween_UIGold.to;
        m_Tween_UIGold.to = vec;
        m_Tween_UIGold.duration = m_Tween_Duration_Out;
        m_Tween_UIGold.ResetToBeginning();
        m_Tween_UIGold.Play(true);

        delay = delay - 0.1f;

        if (m_Button_Growup.activeSelf)
        {
            // 성장 미션 - 골드 밑으로 내려감
            m_Tween_Growmission.enabled = true;
            m_Tween_Growmission.delay = delay;
            vec = m_Tween_Growmission.from;
            m_Tween_Growmission.from = m_Tween_Growmission.to;
            m_Tween_Growmission.to = vec;
            m_Tween_Growmission.duration = m_Tween_Duration_Out;
            m_Tween_Growmission.ResetToBeginning();
            m_Tween_Growmission.Play(true);

            delay = delay - 0.1f;
        }

        if (m_Hottime_Icon.activeSelf)
        {
            // 티 밑으로 다른 아이콘 내림
            m_Tween_UIHotTime.enabled = true;
            m_Tween_UIHotTime.delay = delay;
            vec = m_Tween_UIHotTime.from;
            m_Tween_UIHotTime.from = m_Tween_UIHotTime.to;
            m_Tween_UIHotTime.to = vec;
            m_Tween_UIHotTime.duration = m_Tween_Duration_Out;
            m_Tween_UIHotTime.ResetToBeginning();
            m_Tween_UIHotTime.Play(true);

            delay = delay - 0.1f;
        }

        // 티 밑으로 다른 아이콘 내림
        if (m_Tween_UIGoogle.gameObject.activeSelf)
        {
            m_Tween_UIGoogle.enabled = true;
            vec = m_Tween_UIGoogle.from;
            m_Tween_UIGoogle.from = m_Tween_UIGoogle.to;
            m_Tween_UIGoogle.to = vec;
            m_Tween_UIGoogle.delay = delay;
            m_Tween_UIGoogle.duration = m_Tween_Duration_Out;
            m_Tween_UIGoogle.ResetToBeginning();
            m_Tween_UIGoogle.Play(true);

            delay = delay - 0.1f;
        }

        m_Tween_Community.enabled = true;
        vec = m_Tween_Community.from;
        m_Tween_Community.from = m_Tween_Community.to;
        m_Tween_Community.to = vec;
        m_Tween_Community.delay = delay;
        m_Tween_Community.duration = m_Tween_Duration_Out;
        m_Tween_Community.ResetToBeginning();
        m_Tween_Community.PlayForward();
    }

    /// <summary>
    /// The left column leaves bottom first: shop at 0.1, rune 0.2, mission 0.3, guild 0.4.
    /// </summary>
    private void UIMoveOut_Left()
    {
        float delay = 0.4f;
        m_Tween_Guild.enabled = true;
        m_Tween_Guild.delay = delay;
        Vector3 vec = m_Tween_Guild.from;
        m_Tween_Guild.from = m_Tween_Guild.to;
        m_Tween_Guild.to = vec;
        m_Tween_Guild.duration = m_Tween_Duration_Out;
        m_Tween_Guild.ResetToBeginning();
        m_Tween_Guild.Play(true);

        delay = delay - 0.1f;
        m_Tween_Bottom_Mission.enabled = true;
        m_Tween_Bottom_Mission.delay = delay;
        vec = m_Tween_Bottom_Mission.from;
        m_Tween_Bottom_Mission.from = m_Tween_Bottom_Mission.to;
        m_Tween_Bottom_Mission.to = vec;
        m_Tween_Bottom_Mission.duration = m_Tween_Duration_Out;
        m_Tween_Bottom_Mission.ResetToBeginning();
        m_Tween_Bottom_Mission.Play(true);

        delay = delay - 0.1f;
        m_Tween_Bottom_Rune.enabled = true;
        m_Tween_Bottom_Rune.delay = delay;
        vec = m_Tween_Bottom_Rune.from;
        m_Tween_Bottom_Rune.from = m_Tween_Bottom_Rune.to;
        m_Tween_Bottom_Rune.to = vec;
        m_Tween_Bottom_Rune.duration = m_Tween_Duration_Out;
        m_Tween_Bottom_Rune.ResetToBeginning();
        m_Tween_Bottom_Rune.Play(true);

        delay = delay - 0.1f;
        m_Tween_Bottom_Shop.enabled = true;
        m_Tween_Bottom_Shop.delay = delay;
        vec = m_Tween_Bottom_Shop.from;
        m_Tween_Bottom_Shop.from = m_Tween_Bottom_Shop.to;
        m_Tween_Bottom_Shop.to = vec;
        m_Tween_Bottom_Shop.duration = m_Tween_Duration_Out;
        m_Tween_Bottom_Shop.ResetToBeginning();
        m_Tween_Bottom_Shop.Play(true);
    }

    /// <summary>
    /// The names wait m_Tween_Duration_Out and then fade from 1 to 0 over 0.3 seconds.
    /// </summary>
    private void SetAlphaOut_Name()
    {
        m_Tween_Name1.enabled = true;
        m_Tween_Name1.delay = m_Tween_Duration_Out;
        m_Tween_Name1.from = 1f;
        m_Tween_Name1.to = 0f;
        m_Tween_Name1.duration = 0.3f;
        m_Tween_Name1.ResetToBeginning();
        m_Tween_Name1.Play(true);

        m_Tween_Name2.enabled = true;
        m_Tween_Name2.delay = m_Tween_Duration_Out;
        m_Tween_Name2.from = 1f;
        m_Tween_Name2.to = 0f;
        m_Tween_Name2.duration = 0.3f;
        m_Tween_Name2.ResetToBeginning();
        m_Tween_Name2.Play(true);

        m_Tween_Name3.enabled = true;
        m_Tween_Name3.delay = m_Tween_Duration_Out;
        m_Tween_Name3.from = 1f;
        m_Tween_Name3.to = 0f;
        m_Tween_Name3.duration = 0.3f;
        m_Tween_Name3.ResetToBeginning();
        m_Tween_Name3.Play(true);
    }
    #endregion

    #endregion
    #region privater method
    /// <summary>
    /// Handler for Unity's Application.logMessageReceived. It is attached in OnEnable and detached
    /// in OnEnd.
    /// </summary>
    private void OnLog(string logString, string stackTrace, LogType type)
    {
        if (type == LogType.Exception || type == LogType.Error)
        {
        }
        else
        {
            return;
        }
    }
    #endregion
    #region callback method
    /// <summary>
    /// Detaches the log handler attached in OnEnable.
    /// </summary>
    protected override void OnEnd()
    {
        Application.logMessageReceived -= OnLog;
    }

    /// <summary>
    /// Pattern shared by the full-screen navigation buttons: ignore the click while closing, play
    /// the touch sound, start CloseDelay, open the target panel, and close the lobby heroes in its
    /// callback.
    /// </summary>
    public void OnButton_Deck()
    {
        if (UIclosing)
        {
            return;
        }
        SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );
        CloseDelay();
        UI.SetVisiblePanel<UIPanel_DeckMode>(
                    true,
                    true,
                    (panel) =>
                    {
                        UI_CharacterManager.Instance.CloseLobbyHero();
                    });
    }

    public void OnButton_Hero()
    {
        if (UIclosing)
        {
            return;
        }
        SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );
        CloseDelay();
        UI.SetVisiblePanel<UIPanel_HeroManage>(
            true,
            true,
            (panel) =>
            {
                UI_CharacterManager.Instance.CloseLobbyHero();
                panel.SetFrom(0);
            });
    }

    public void OnButton_Unit()
    {
        if (UIclosing)
        {
            return;
        }
        SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );
        CloseDelay();
        UI.SetVisiblePanel<UIPanel_UnitManage>(
            true,
            true,
            (panel) =>
            {
                UI_CharacterManager.Instance.CloseLobbyHero();
                panel.SetFrom(0);
            });
    }

    public void OnButton_Rune()
    {
        if (UIclosing)
        {
            return;
        }
        SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );
        CloseDelay();
        UI.SetVisiblePanel<UIPanel_Supply>(
            true,
            true,
            (panel) =>
            {
                UI_CharacterManager.Instance.CloseLobbyHero();
            });
    }

    // AI대전
    public void OnButton_AiBattle()
    {
        if (UIclosing)
        {
            return;
        }
        SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );

        // The refusals come before CloseDelay, so a blocked click leaves the lobby on screen. The
        // grade lock shows toast 2320, and an active PVP search shows 21101. A visible matching
        // panel also latches m_PVP_Searching, so later clicks skip the panel lookup.
        if (m_Sprite_AiLock.activeSelf)
        {
            UI.OpenToastNotice(2320);
            return;
        }
        // PVP 매칭 중 인가?
        if (m_PVP_Searching)
        {
            UI.OpenToastNotice(21101);
            return;
        }
        UI_Panel Matching = UI.GetPanel(typeof(UIPanel_PVPBattleMatching).Name);
        if (Matching != null && Matching.IsVisible())
        {
            m_PVP_Searching = true;
            UI.OpenToastNotice(21101);
            return;
        }
        CloseDelay();
        // Stores the page being shown as the user's deck, turning the zero-based index back into
        // the one-based deck number.
        DataManager.Instance.m_RecvUserData.SetChangeUserUseDeck(m_DeckEditIndex + 1);
        UI.SetVisiblePanel<UIPanel_Aibattle>(
            true,
            true,
            (panel) =>
            {
                if (panel != null)
                {
                    // Records the best PVP rank as the AI view value before the AI battle data is
                    // requested.
                    DataManager.Instance.m_ViewNotiInfo.SetAiView(DataManager.Instance.m_RecvPvpInfo.m_nBestRank);
                    UI_CharacterManager.Instance.CloseLobbyHero();
                    UI.SetVisiblePanel<UIPanel_Aibattle>(true);

                    WebPacketManager.Instance.Send_Packet_AiBattle();
                }
            }
          );
    }

    // 세계지도
    public void OnButton_WorldMap()
    {
        if (UIclosing)
        {
            return;
        }
        SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );
        // PVP 매칭 중 인가?
        if (m_PVP_Searching)
        {
            UI.OpenToastNotice(21100);
            return;
        }
        // Same matching-panel latch as in OnButton_AiBattle, with toast 21100.
        UI_Panel Matching = UI.GetPanel(typeof(UIPanel_PVPBattleMatching).Name);
        if (Matching != null && Matching.IsVisible())
        {
            m_PVP_Searching = true;
            UI.OpenToastNotice(21100);
            return;
        }
        CloseDelay();
        DataManager.Instance.m_RecvUserData.SetChangeUserUseDeck(m_DeckEditIndex + 1);
        UI.SetVisiblePanel<UIPanel_PVEWorldMap>(
                true,
                true,
                (panel) =>
                {
                    UI_CharacterManager.Instance.CloseLobbyHero();
                });
    }

    public void OnButton_Battle()
    {
        if (UIclosing)
        {
            return;
        }
        SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );
        CloseDelay();
        DataManager.Instance.m_RecvUserData.SetChangeUserUseDeck(m_DeckEditIndex + 1);
        UI.SetVisiblePanel<UIPanel_PVPBattleLobby>(
            true,
            true,
            (panel) =>
            {
                UI_CharacterManager.Instance.CloseLobbyHero();
            });
    }

    /// <summary>
    /// Only commits the page being shown as the used deck. It plays the sound but does not close
    /// the lobby.
    /// </summary>
    public void OnButton_BattleDirect()
    {
        if (UIclosing)
        {
            return;
        }
        SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );
        DataManager.Instance.m_RecvUserData.SetChangeUserUseDeck(m_DeckEditIndex + 1);
    }

    public void OnButton_Shop()
    {
        if (UIclosing)
        {
            return;
        }
        SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );
        CloseDelay();
        // Without an InAppPurchaser instance, a message box opens instead of the shop; CloseDelay
        // has already run in both cases.
        if (InAppPurchaser.Get() != null)
        {
            UI.SetVisiblePanel<UIPanel_Shop>(
                true,
                true,
                (panel) =>
                {
                    UI_CharacterManager.Instance.CloseLobbyHero();
                });
        }
        else
        {
            UI.OpenMessageBox(
                10000,
                21202,
                true,
                true,
                (state) => {  
                });
        }
    }

    /// <summary>
    /// Overlay buttons like this one skip CloseDelay, so the lobby stays in place under the opened
    /// panel. They also collapse the community menu if it is expanded, which is the case when
    /// m_Community_On is hidden.
    /// </summary>
    public void OnButton_Option()
    {
        if (UIclosing)
        {
            return;
        }
        SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );

        UI.SetVisiblePanel<UIPanel_Setting>(
            true,
            false,
            (panel) =>
            {

            });
        if (!m_Community_On.activeSelf)
        {
            OnButton_Community();
        }
    }

    public void OnButton_Post()
    {
        if (UIclosing)
        {
            return;
        }
        SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );
        UI.SetVisiblePanel<UIPanel_Mail>(
            true,
            false,
            (panel) =>
            {

            });
        if (!m_Community_On.activeSelf)
        {
            OnButton_Community();
        }
    }

    public void OnButton_ShopCash()
    {
        if (UIclosing)
        {
            return;
        }
        SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );
        CloseDelay();
        UI.SetVisiblePanel<UIPanel_Shop>(
            true,
            true,
            (panel) =>
            {
                panel.OpenDiamondShop();
            });
    }

    public void OnButton_ShopGold()
    {
        if (UIclosing)
        {
            return;
        }
        SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );
        CloseDelay();
        UI.SetVisiblePanel<UIPanel_Shop>(
            true,
            true,
            (panel) =>
            {
                panel.OpenDiamondShop();
            });
    }

    public void OnButton_Mission()
    {
        if (UIclosing)
        {
            return;
        }
        SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );
        CloseDelay();
        UI.SetVisiblePanel<UIPanel_Mission>(
            true,
            true,
            (panel) =>
            {
                UI_CharacterManager.Instance.CloseLobbyHero();
            });
    }

    public void OnButton_Guild()
    {
        if (UIclosing)
        {
            return;
        }
        SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );
        CloseDelay();
        UI.SetVisiblePanel<UIPanel_Guild>(
            true,
            true,
            (panel) =>
            {
                UI_CharacterManager.Instance.CloseLobbyHero();
            });
    }

    /// <summary>
    /// Requests entry to stage 3111 with the current one-based deck number.
    /// </summary>
    public void OnButton_SpecialStage()
    { 
        if (UIclosing)
        {
            return;
        }
        int mydeck = DataManager.Instance.m_RecvUserData.m_nUsedDeck;
        WebPacketManager.Instance.Send_Packet_SpecialStageEnter(3111, mydeck);
    }

    public void Callback_BattleStart()
    {
        if (UIclosing)
        {
            return;
        }
        int mydeck = DataManager.Instance.m_RecvUserData.m_nUsedDeck;

        // Copies the current deck into the PVE deck, sets stage 3111 and loads the PVE scene
        // directly.
        DataManager.Instance.m_RecvDeckData.SetPVEDeckInfo(mydeck);
        DataManager.Instance.m_GameResultData.m_pveStageCode = 3111;
        GameSceneManager.Instance.LoadScene("ScenePVE");
    }

    public void OnButton_SetName()
    {
        if (UIclosing)
        {
            return;
        }
        UI.SetVisiblePanel<UIPanel_PVPRanking_Info>(
            true,
            false,
            (panel) =>
            {
                if (panel != null)
                {
                    panel.Set_UserInfo();
                }
            });
        if (!m_Community_On.activeSelf)
        {
            OnButton_Community();
        }
    }

    /// <summary>
    /// The label is left empty when the index lies beyond the received deck list.
    /// </summary>
    private void SetData_DeckName()
    {
        if (DataManager.Instance.m_RecvDeckData.m_ListRecvDeckInfo.Count > m_DeckEditIndex)
        {
            m_Label_DeckName.text = DataManager.Instance.m_RecvDeckData.m_ListRecvDeckInfo[m_DeckEditIndex].m_DeckName;
        }
        else
        {
            m_Label_DeckName.text = string.Empty;
        }
    }

    /// <summary>
    /// Moves one page back and clamps at 0. At index 0 the click restores 0 and returns before
    /// anything is reloaded. While a PVP matching panel is visible, the click only collapses the
    /// community menu and shows a message box.
    /// </summary>
    public void OnButton_DeckEdit_Prev()
    {
        if (UIclosing)
        {
            return;
        }
        SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );
        if (!m_Community_On.activeSelf)
        {
            OnButton_Community();
        }
        if ( UI.IsVisiblePanel<UIPanel_PVPBattleMatching>() == true)
        {
            UI.OpenMessageBox(
                10000,
                20098,
                true,
                false);

            return;
        }

        --m_DeckEditIndex;

        if (m_DeckEditIndex < 0)
        {
            m_DeckEditIndex = 0;

            return;
        }
        UI_CharacterManager.Instance.OpenLobby(m_DeckEditIndex);
        DataManager.Instance.m_RecvUserData.SetChangeUserUseDeck(m_DeckEditIndex + 1);
        // For example, moving from index 2 to 1 sets x to 1 * 24 - 48 = -24.
        m_Transform_Page_Select.localPosition = new Vector3((m_DeckEditIndex * 24) - 48, 0, 0);
        SetData_DeckName();
        DeckPageBG();
    }

    /// <summary>
    /// Moves one page forward and clamps at the last deck. For example, with 3 decks at index 2,
    /// the index goes to 3, is reset to 2, and the method returns without reloading.
    /// </summary>
    public void OnButton_DeckEdit_Next()
    {
        if (UIclosing)
        {
            return;
        }
        SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );
        if (!m_Community_On.activeSelf)
        {
            OnButton_Community();
        }
        if (UI.IsVisiblePanel<UIPanel_PVPBattleMatching>() == true)
        {
            UI.OpenMessageBox(
                10000,
                20098,
                true,
                false);

            return;
        }     

        ++m_DeckEditIndex;

        if (m_DeckEditIndex >= DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfoCount())
        {
            m_DeckEditIndex = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfoCount() - 1;

            return;
        }
        UI_CharacterManager.Instance.OpenLobby(m_DeckEditIndex);
        DataManager.Instance.m_RecvUserData.SetChangeUserUseDeck(m_DeckEditIndex + 1);
        m_Transform_Page_Select.localPosition = new Vector3((m_DeckEditIndex * 24) - 48, 0, 0);
        SetData_DeckName();
        DeckPageBG();
    }

    /// <summary>
    /// An idx beyond the label array is ignored. An empty enchant string hides that label; any
    /// other value shows the label with name, and the enchant value itself is not displayed.
    /// </summary>
    public void SetLobbyHeroName(int idx, string enchant, string name)
    {
        if (m_Label_HeroName.Length > idx)
        {
            if (enchant.Equals(string.Empty))
                m_Label_HeroName[idx].gameObject.SetActive(false);
            else
            {
                m_Label_HeroName[idx].gameObject.SetActive(true);
                m_Label_HeroName[idx].text = name;
            }
            HeroNameObjectReposition(idx);
        }
    }

    /// <summary>
    /// Copies each label's current local position into the three-slot array.
    /// </summary>
    public void InitOriginPos()
    {
        for (int i = 0; i < m_Label_HeroName.Length; i++)
        {
            m_originHeroNamePos[i] = m_Label_HeroName[i].transform.localPosition;
        }
    }

    /// <summary>
    /// A width-to-height ratio below 1.4 (4:3 gives 1.33) moves labels 0 and 2 to fixed x and y,
    /// and label 1 to a fixed y only. Wider screens (16:9 gives 1.78) restore the positions
    /// captured by InitOriginPos.
    /// </summary>
    public void HeroNameObjectReposition(int idx)
    {

        float fRatio = (float)Screen.width / (float)Screen.height;
        if (fRatio < 1.4f)
        {
            if(idx == 0)
            {
                Vector3 pos = m_Label_HeroName[idx].transform.localPosition;
                pos.x = -106f;
                pos.y = -70f;
                m_Label_HeroName[idx].transform.localPosition = pos;
            }
            else if(idx == 1)
            {
                Vector3 pos = m_Label_HeroName[idx].transform.localPosition;
                pos.y = -105f;
                m_Label_HeroName[idx].transform.localPosition = pos;
            }
            else if (idx == 2)
            {
                Vector3 pos = m_Label_HeroName[idx].transform.localPosition;
                pos.x = 112f;
                pos.y = -72f;
                m_Label_HeroName[idx].transform.localPosition = pos;
            }
        }
        else
        {
            m_Label_HeroName[idx].transform.localPosition = m_originHeroNamePos[idx];
        }
    }

    /// <summary>
    /// If the draw time has not come yet, toast 20088 shows. If row 9350004 is found and all draws
    /// are used, toast 20089 shows. Otherwise a gacha request for that row is sent. No sound plays
    /// and CloseDelay does not run.
    /// </summary>
    public void OnButton_FreeGacha()
    {
        if (UIclosing)
        {
            return;
        }
        if (DataManager.Instance.m_RecvUserData.CheckFreeGachaTime())
        {
            gachaInfo gachaInfo = null;
            if (TableManager.Get().m_GachaInfoTable.GetData(9350004L, out gachaInfo))
            {
                if (DataManager.Instance.m_RecvUserData.m_nFreeGachaCount >= gachaInfo.maxCount)
                {
                    UI.OpenToastNotice(20089);
                    return;
                }
                else
                {
                    WebPacketManager.Instance.Send_Packet_Gacha(9350004L, null);
                }
            }
        }
        else
        {
            UI.OpenToastNotice(20088);
        }
    }

    /// <summary>
    /// Opens the grow resource message panel as an overlay, after collapsing the community menu.
    /// </summary>
    public void OnButton_GetGrow_Gold()
    {
        if (UIclosing)
        {
            return;
        }
        SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );
        if (!m_Community_On.activeSelf)
        {
            OnButton_Community();
        }
        UI.SetVisiblePanel<UIPanel_Message_IAA>(
            true,
            false,
            (panel) =>
            {

            });
    }

    /// <summary>
    /// Opens the grow mission panel through the two-argument overload and requests the grow mission
    /// data from its callback.
    /// </summary>
    public void OnButton_Growup()
    {
        if (UIclosing)
        {
            return;
        }
        SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );
        if (!m_Community_On.activeSelf)
        {
            OnButton_Community();
        }
        UI.SetVisiblePanel<UIPanel_GrowUp_Mission>(
            true,
            (panel) =>
            {
                if (panel != null)
                {
                    WebPacketManager.Instance.Send_Packet_GrowMission();

                }
            });
    }

    /// <summary>
    /// With no notices, toast 9810099 shows. Otherwise the notice panel opens and SetData runs. An
    /// open while m_ViewNotice is false also sets it to true.
    /// </summary>
    public void OnButton_Notice()
    {
        if (UIclosing)
        {
            return;
        }
        SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch );
        if (!m_Community_On.activeSelf)
        {
            OnButton_Community();
        }

        if (DataManager.Instance.m_RecvUserData.m_NoticeList.Count == 0)
        {
            UI.OpenToastNotice(9810099);
        }
        else if (DataManager.Instance.m_RecvUserData.m_ViewNotice == false)
        {
            DataManager.Instance.m_RecvUserData.m_ViewNotice = true;

            UI.SetVisiblePanel<UIPanel_Notice_1>(
            true,
            false,
            (panel) =>
            {
                if (panel != null)
                {
                    panel.SetData();
                }

            });
        }
        else
        {
            UI.SetVisiblePanel<UIPanel_Notice_1>(
            true,
            false,
            (panel) =>
            {
                if (panel != null)
                {
                    panel.SetData();
                }

            });
        }
    }

    /// <summary>
    /// A cap of 0 or less gives toast 20046, and nothing stored gives toast 20050. Otherwise a grow
    /// collect request of type 2 is sent.
    /// </summary>
    public void OnButton_GetGrow_Elixir()
    {
        if (UIclosing) { return; }
        if (DataManager.Instance.m_RecvUserData.m_nGrowMaxElixir <= 0)
        {
            UI.OpenToastNotice(20046);
            return;
        }

        if (DataManager.Instance.m_RecvUserData.m_nGrowElixir <= 0)
        {
            UI.OpenToastNotice(20050);
            return;
        }
        WebPacketManager.Instance.Send_Packet_GetGrow(2);
    }

    public void OnButton_HotTimeIcon()
    {
        if (UIclosing)
        {
            return;
        }
        if (!m_Community_On.activeSelf)
        {
            OnButton_Community();
        }
        // Tapping fades the info in only when it is currently faded out (to == 0), then restarts
        // the 4 second fade-out. A tap while it is showing only collapses the community menu.
        if(m_Tween_HotTime_Info.to == 0.0f)
        {
            m_Tween_HotTime_Info.enabled = true;
            m_Tween_HotTime_Info.delay = 0.0f;
            m_Tween_HotTime_Info.from = 0.0f;
            m_Tween_HotTime_Info.to = 1.0f;
            m_Tween_HotTime_Info.duration = 0.5f;
            m_Tween_HotTime_Info.ResetToBeginning();
            m_Tween_HotTime_Info.Play(true);

            base.CancelInvoke("WaitingHotTimeInfo");
            base.Invoke("WaitingHotTimeInfo", 4);
        }
    }

    /// <summary>
    /// Called by name through Invoke. It fades the info out and leaves to at 0, which
    /// OnButton_HotTimeIcon and CloseDelay read as the hidden state.
    /// </summary>
    void WaitingHotTimeInfo()
    {
        m_Tween_HotTime_Info.enabled = true;
        m_Tween_HotTime_Info.delay = 0.0f;
        m_Tween_HotTime_Info.from = 1.0f;
        m_Tween_HotTime_Info.to = 0.0f;
        m_Tween_HotTime_Info.duration = 0.5f;
        m_Tween_HotTime_Info.ResetToBeginning();
        m_Tween_HotTime_Info.Play(true);
    }

    /// <summary>
    /// Close finish, attached to tween 0, which starts last when closing. It hides the expanded
    /// menu, shows the collapsed button again, frees CommunityMoving and detaches itself.
    /// </summary>
    private void OnFinished_Community()
    {
        m_Community.SetActive(false);
        m_Community_bg.SetActive(false);
        m_Community_Off.SetActive(false);
        m_Community_On.SetActive(true);
        CommunityMoving = false;
        m_Tween_Communities[0].RemoveOnFinished(new EventDelegate(OnFinished_Community));
    }

    /// <summary>
    /// Open finish, attached to tween 2, which starts last when opening. It only frees
    /// CommunityMoving and detaches itself.
    /// </summary>
    private void OnFinished_Community2()
    {
        CommunityMoving = false;
        m_Tween_Communities[2].RemoveOnFinished(new EventDelegate(OnFinished_Community2));
    }

    /// <summary>
    /// Toggles the community menu, with the collapsed state shown by an active m_Community_On.
    /// While CommunityMoving is set, clicks are dropped until the running animation's finish
    /// handler clears it. Expanding shows the menu objects at once; collapsing keeps them visible
    /// until OnFinished_Community.
    /// </summary>
    public void OnButton_Community()
    {       
        if (UIclosing)
        {
            return;
        }

        if (UI.IsVisiblePanel<UIPanel_PVPBattleMatching>() == true)
        {
            UI.OpenMessageBox(
                10000,
                20098,
                true,
                false);

            return;
        }

        bool isCommunity = m_Community_On.activeSelf;
        if (CommunityMoving)
        {
            return;
        }
        if (isCommunity)
        {
            CommunityMoving = true;
            // When expanding, entry i slides from x = -80i to -80(i+1) and fades in, starting 0.1i
            // seconds late. For example, entry 2 moves from -160 to -240 after 0.2 seconds.
            // m_Tween_Communities_a must be at least as long as m_Tween_Communities.
            for (int i = 0; i < m_Tween_Communities.Length; i++)
            {
                m_Tween_Communities[i].enabled = true;
                m_Tween_Communities[i].from = new Vector3(-80 * i, 0);
                m_Tween_Communities[i].to = new Vector3(-80 * (i + 1), 0);
                m_Tween_Communities[i].delay = 0.1f * i;
                m_Tween_Communities[i].ResetToBeginning();
                m_Tween_Communities[i].PlayForward();

                m_Tween_Communities_a[i].enabled = true;
                m_Tween_Communities_a[i].from = 0;
                m_Tween_Communities_a[i].to = 1;
                m_Tween_Communities_a[i].duration = 0.3f;
                m_Tween_Communities_a[i].delay = 0.1f * i;
                m_Tween_Communities_a[i].ResetToBeginning();
                m_Tween_Communities_a[i].PlayForward();
            }
            m_Tween_Communities[2].SetOnFinished(OnFinished_Community2);
            m_Community.SetActive(isCommunity);
            m_Community_bg.SetActive(isCommunity);
            m_Community_Off.SetActive(isCommunity);
            m_Community_On.SetActive(!isCommunity);
        }
        else
        {
            CommunityMoving = true;
            // Collapsing plays the same paths backwards with delays of 0.1 * (2 - i), so entry 0
            // starts last at 0.2 seconds and carries the finish handler. The fade-out lasts 0.1
            // seconds.
            for (int i = 0; i < m_Tween_Communities.Length; i++)
            {
                m_Tween_Communities[i].enabled = true;
                m_Tween_Communities[i].from =  new Vector3(-80 * (i + 1), 0);
                m_Tween_Communities[i].to = new Vector3(-80 * i , 0);
                m_Tween_Communities[i].delay = 0.1f * (2-i);
                m_Tween_Communities[i].ResetToBeginning();
                m_Tween_Communities[i].PlayForward();

                m_Tween_Communities_a[i].enabled = true;
                m_Tween_Communities_a[i].from = 1;
                m_Tween_Communities_a[i].to = 0;
                m_Tween_Communities_a[i].duration = 0.1f;
                m_Tween_Communities_a[i].delay = 0.1f * (2-i);
                m_Tween_Communities_a[i].ResetToBeginning();
                m_Tween_Communities_a[i].PlayForward();
            }
            m_Tween_Communities[0].SetOnFinished(OnFinished_Community);
        }
    }

    /// <summary>
    /// Reached through the EventDelegate bound by name in RefreshSetting, with the row's link as
    /// the argument. It opens the link and then toggles the community menu.
    /// </summary>
    private void OnButton_Communities(string link)
    {
        if (UIclosing)
        {
            return;
        }
        Application.OpenURL(link);
        OnButton_Community();
    }
    #endregion
    #region produce
    /// <summary>
    /// Acts only while CUT_Produce is 0. A player with tutorial progress skips the story: the
    /// option is set to 1 and the lobby refreshes. A new player gets fresh containers and play
    /// index 0, and the option is set to 1 before playback so later OnInvalidate calls refresh
    /// instead of replaying. The produce data is then loaded and the first cutscene starts.
    /// </summary>
    public void PlayCutscene()
    {
        if (OptionManager.CUT_Produce == 0)
        {
            if(DataManager.Instance.m_RecvUserData.m_nTutorialStep > 0)
            {
                OptionManager.CUT_Produce = 1;
                if (IsVisible())
                    RefreshSetting();
            }
            else
            {
                m_allProduceDataList = new Dictionary<int, ProduceData>();
                m_selectProduceDataList = new Dictionary<int, ProduceData>();
                m_produceManager = new ProduceEventDataManager();
                m_allProduceDataList.Clear();
                m_selectProduceDataList.Clear();
                m_producePlayIndex = 0;
                OptionManager.CUT_Produce = 1;
                LoadCutsceneProduceData();
                PlayCutscene_Start();
            }
        }
    }

    public void OnApplicationQuit()
    {

    }

    /// <summary>
    /// Replaces any earlier cutscene object with a new instance, under the UI root, of the prefab
    /// named at the current index. It copies the produce entries whose _produceName matches that
    /// name and plays the cutscene. The world map music starts only for index 0. The index moves
    /// forward before playback, so PlayCutscene_End sees how many cutscenes have started.
    /// </summary>
    public void PlayCutscene_Start()
    {
        if (m_cutProduceObject != null)
        {
            Destroy(m_cutProduceObject);
            m_cutProduceObject = null;
        }
        m_cutProduceObject = Resources.Load(STATIC.STRPATH_PRODUCE_RSC + m_cutSceneProduceString[m_producePlayIndex]) as GameObject;
        m_cutProduceObject = (GameObject)GameObject.Instantiate(m_cutProduceObject);
        m_cutProduceObject.transform.parent = UI.Root.transform;
        m_cutProduceObject.transform.localPosition = Vector3.zero;
        m_cutProduceObject.transform.localScale = Vector3.one;
        m_cutProduceObject.name = m_cutSceneProduceString[m_producePlayIndex];

        foreach (var info in m_allProduceDataList)
        {
            if (info.Value._produceName == m_cutSceneProduceString[m_producePlayIndex])
            {
                m_selectProduceDataList.Add(info.Key,info.Value);
            }
        }
        if(m_producePlayIndex == 0)
            SoundManager.Get().PlayBGM(SSGBGMType.Sound_Common_BGM_PvE_worldmap1, true, true);

        m_producePlayIndex++;

        ProduceEvent produceEvent = m_cutProduceObject.GetComponent<ProduceEvent>();
        // The finish callback is found by method name, so PlayCutscene_End must keep that exact
        // name.
        produceEvent.onProduceFinish = new EventDelegate(this, "PlayCutscene_End");
        produceEvent.InitProduceInfo(m_selectProduceDataList);
        produceEvent.PlayProduce();
    }

    /// <summary>
    /// Chains the next cutscene while the number started is below m_maxProduce. With the default of
    /// 3: Start plays index 0 (count 1), End plays 1 (count 2), End plays 2 (count 3), and the next
    /// End finishes.
    /// </summary>
    public void PlayCutscene_End()
    {
        // Cleared first, so each cutscene receives only its own entries.
        m_selectProduceDataList.Clear();
        if (m_producePlayIndex < m_maxProduce)
        {
            if (m_cutProduceObject != null)
            {
                Destroy(m_cutProduceObject);
                m_cutProduceObject = null;
            }
            m_cutProduceObject = Resources.Load(STATIC.STRPATH_PRODUCE_RSC + m_cutSceneProduceString[m_producePlayIndex]) as GameObject;
            m_cutProduceObject = (GameObject)GameObject.Instantiate(m_cutProduceObject);
            m_cutProduceObject.transform.parent = UI.Root.transform;
            m_cutProduceObject.transform.localPosition = Vector3.zero;
            m_cutProduceObject.transform.localScale = Vector3.one;
            m_cutProduceObject.name = m_cutSceneProduceString[m_producePlayIndex];

            foreach (var info in m_allProduceDataList)
            {
                if (info.Value._produceName == m_cutSceneProduceString[m_producePlayIndex])
                {
                    m_selectProduceDataList.Add(info.Key,info.Value);
                }
            }

            m_producePlayIndex++;

            ProduceEvent produceEvent = m_cutProduceObject.GetComponent<ProduceEvent>();
            produceEvent.onProduceFinish = new EventDelegate(this, "PlayCutscene_End");
            produceEvent.InitProduceInfo(m_selectProduceDataList);
            produceEvent.PlayProduce();
        }
        else
        {
            // Completion path: lobby music, a completion event when the analytics manager exists,
            // release of the produce containers and the cutscene object, and a lobby refresh if
            // the panel is visible.
            SoundManager.Get().PlayBGM(SSGBGMType.Lobby, true, true);
            if (AdJustManager.Get() != null)
            {
                AdJustManager.Get().SetEventDic("Story_Complete", 0);
            }

            m_selectProduceDataList = null;
            m_allProduceDataList = null;
            m_produceManager = null;
            if (m_cutProduceObject != null)
            {
                Destroy(m_cutProduceObject);
                m_cutProduceObject = null;
            }
            if (IsVisible())
                RefreshSetting();

            SoundManager.Get().PlayBGM(SSGBGMType.Lobby, true, true);
        }
    }

    /// <summary>
    /// Reads the produce list from the produceData resource path and keys it by _dataID;
    /// Dictionary.Add throws if an id repeats. m_produceManager and m_allProduceDataList must
    /// already exist, as PlayCutscene ensures.
    /// </summary>
    public void LoadCutsceneProduceData()
    {
        string path = STATIC.STRPATH_PRODUCE_RSC + "produceData";
        List<ProduceData> produceDatas = new List<ProduceData>();

        produceDatas = m_produceManager.BinaryDeserializeList<ProduceData>(path);

        for (int i = 0; i < produceDatas.Count; i++)
        {
            m_allProduceDataList.Add(produceDatas[i]._dataID, produceDatas[i]);
        }
    }

    #endregion

#region update method
    /// <summary>
    /// Adds up frame time and runs the checks once the total reaches 1 second. Resetting the total
    /// to 0 instead of subtracting drops the overshoot, so each period runs slightly past one
    /// second.
    /// </summary>
    protected override void OnUpdate()
    {
        currTime += Time.deltaTime;
        if (currTime >= 1f) // 1초에 1번씩 실행
        {   
            // The grow gold counter is updated only while below the cap, and a visible grow
            // resource message panel is updated along with it.
            if (!m_Object_Grow_Gold_Max.activeSelf)
            {
                CheckGrowResource();
                if (UI.IsVisiblePanel<UIPanel_Message_IAA>())
                {
                    UI.GetPanel<UIPanel_Message_IAA>().CheckGrowResource();
                }
            }
            // The free gacha countdown is redrawn only while no draw is available yet.
            if (!m_Object_FreeGacha_Get.activeSelf)
            {
                CheckFreeGacha();
            }
            // lobby 도움말
            if (!UImoving && DataManager.Instance.m_RecvUserData.m_nGrade <= 2)
            {
                // The bubbles for grade 2 and lower are re-checked only while the UI is not
                // moving, so no bubble starts mid-slide.
                CheckCondHelp_GoldFull();
                CheckCondHelp_FreeGacha();
                CheckCondHelp_PVE();
            }
            gachaInfo gachaInfo;
            // The free gacha badge needs the draw time reached, row 9350004 present, and draws
            // remaining.
            if (DataManager.Instance.m_RecvUserData.CheckFreeGachaTime() && TableManager.Get().m_GachaInfoTable.GetData(9350004L, out gachaInfo) && DataManager.Instance.m_RecvUserData.m_nFreeGachaCount < gachaInfo.maxCount)
                m_Notice_FreeGacha.SetActive(true);
            else
                m_Notice_FreeGacha.SetActive(false);

            // The supply and hero badges are polled only while hidden, so once lit they stay lit
            // until another path refreshes them. The unit check also runs while bubble 6 is
            // hidden.
            if (!m_Notice_Supply.activeSelf)
            {
                CheckNotice_Supply();
            }
            if (!m_Notice_Hero.activeSelf)
            {
                CheckNotice_Hero();
            }
            if (!m_Notice_Unit.activeSelf || !m_ConditionalHelp_Obj[6].activeSelf)
            {
                CheckNotice_Unit();
            }
            // The hot time poll runs every second whatever the other states are, so an event that
            // starts or ends appears within about a second.
            CheckHotTime_Time();
            currTime = 0.0f;
        }          
    }

    #endregion // update method
}

/*
 * Runs a world-map screen that shows either a chapter view or an explore view, chosen by the
 * shared isPVEmap flag. Enabling the panel resets tweens, scales and map textures. An invalidation
 * while visible starts the opening zoom, plays the map music and sends a stage-open request.
 * RecvStageOpenInfo then picks the view and calls SetData, which fills every tile, raises any
 * chapter-unlock message and plays staggered fade and slide tweens. The explore and scenario
 * buttons hide the switch behind the cloud panel before flipping the flag. Picking an open chapter
 * blurs the other maps, zooms toward it and, after m_Delay, opens the act panel and hides this
 * one.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class UIPanel_PVEWorldMap : UI_Panel
{
    public UILabel m_Label_Title;
    /// <summary>
    /// Per-chapter arrays are indexed by chapter number minus one, and most loops take their count
    /// from this array's length, so m_Tween_Chapter, m_Tween_ChapterName, m_Object_ChpterName,
    /// m_Object_Explore and the other tile arrays must be at least this long.
    /// </summary>
    public UITexture[] m_Texture_CloseMap;
    public UILabel[] m_Label_ChapterName;
    public UILabel[] m_Label_ChpNameExp;
    public GameObject[] m_Object_ChpterName;
    public GameObject[] m_Object_Explore;
    public Transform[] m_Transform_ChapterName;
    public TweenPosition[] m_Tween_ChapterName;
    public GameObject[] m_Object_SelectCapter;
    public GameObject[] m_Object_Clear;
    public UISprite[] m_Sprite_Chapter;
    public GameObject[] m_Object_Chapter_Lock;
    public GameObject m_Button_Tip;
    public GameObject m_Button_Explore_Sel;
    public GameObject m_Button_Scenario_Sel;
    public GameObject m_Button_Explore_Nor;
    public GameObject m_Button_Scenario_Nor;
    public UILabel m_Label_Explore;
    public UILabel m_Label_Scenario;
    public GameObject m_Sprite_Lock;
    public GameObject m_Sprite_Notice;
    public GameObject[] m_Object_Exp_Nor;
    public GameObject[] m_Object_Exp_Ing;
    public GameObject[] m_Object_Exp_End;
    public UIEventTrigger[] m_Trigger_Chapter;
    public UIGrid[] m_Grid_Hero;
    /// <summary>
    /// Hero slots are flattened at three per tile, at index i * 3 + j; for example, tile 1 uses
    /// indexes 3, 4 and 5, so these arrays need three entries for every tile.
    /// </summary>
    public GameObject[] m_Object_Hero;
    public UISprite[] m_Sprite_Hero;
    /// <summary>
    /// Target local positions for m_TweenPosition_Map, indexed by chapter minus one, used when a
    /// chapter is selected.
    /// </summary>
    public Vector3[] m_Vector_SelectMap;
    /// <summary>
    /// m_Start is the group's scale after reset and the start of the opening zoom, which ends at 1.
    /// m_End is the zoom-in scale used on chapter selection. m_Delay is the wait both before the
    /// focused tile scales and before the act panel opens.
    /// </summary>
    public float m_Start = 0.8f;
    public float m_End = 1.3f;
    public float m_Delay = 0.7f;

    public Transform m_Transform_Group;
    public TweenScale m_TweenScale_Start;
    public TweenPosition m_TweenPosition_Map;
    public Transform[] m_Transform_Map;
    public TweenScale[] m_TweenScale_Map;
    public TweenAlpha[] m_Tween_Chapter;
    public TweenAlpha[] m_TweenAlpha_EFF;
    public TweenPosition[] m_TweenPosition_Eff;
    public TweenScale[] m_TweenScale_Eff;
    /// <summary>
    /// Set only by OnInvalidate and cleared in OnEnable; RefreshSetting does nothing unless it is
    /// set.
    /// </summary>
    bool m_isInvalidateState;
    /// <summary>
    /// True shows the chapter view and false the explore view; the button guards, OnButton_Help and
    /// OnUpdate all branch on it.
    /// </summary>
    bool isPVEmap = true;
    /// <summary>
    /// Zero-based index of the highest open chapter; SetData recomputes it from 0 in the chapter
    /// view, and DealyScale and the select marker read it.
    /// </summary>
    int m_OpenChapter = 0;
    /// <summary>
    /// While true, the close, explore and scenario buttons return without acting.
    /// </summary>
    bool isSwitching = false;

    public float m_Duration_CloudIn = 0.2f;
    public float m_Duration_CloudOut = 0.5f;

    /// <summary>
    /// The Init delays apply when the cloud panel is not visible and the Change delays when it is;
    /// each tile i adds m_Delay_Gap * i, so with the defaults tile 3's name slide starts after 0.4
    /// + 0.15 = 0.55 s.
    /// </summary>
    public float m_Duration_Position = 0.5f;
    public float m_Duration_Alpha = 1.0f;
    public float m_Delay_Position_Init = 0.4f;
    public float m_Delay_Alpha_Init = 0.4f; 
    public float m_Delay_Position_Change = 0.5f;
    public float m_Delay_Alpha_Change = 0.3f;
    public float m_Delay_Gap = 0.05f;

    /// <summary>
    /// One-shot callback stored by SetStageClear and invoked, then cleared, after the next
    /// RecvStageOpenInfo has applied SetData.
    /// </summary>
    UnityEngine.Events.UnityAction m_Callback = null;
    /// <summary>
    /// Set when a chapter selection starts so further taps are ignored; only ResetSetting clears
    /// it, which happens on the next enable.
    /// </summary>
    bool opening = false;


    /// <summary>
    /// Registers the panel and sets the chapter-view button state before any stage data exists.
    /// </summary>
    protected override void OnAwake()
    {   
        UI.AddPanel(this);

        isPVEmap = true;
        m_Button_Tip.SetActive(true);
        m_Button_Explore_Nor.SetActive(true); 
        m_Button_Explore_Sel.SetActive(false);
        m_Button_Scenario_Nor.SetActive(false);
        m_Button_Scenario_Sel.SetActive(true);

        for (int i = 0; i < m_Texture_CloseMap.Length; i++)
        {
            // Rewinding and then disabling each fade leaves the tiles at their starting alpha
            // until SetData plays them.
            m_Tween_Chapter[i].ResetToBeginning();    m_Tween_Chapter[i].enabled = false;
            m_Tween_ChapterName[i].enabled = false;
        }

        m_Sprite_Notice.SetActive(false);



        EnableFade(0.2f);
    }

 
    /// <summary>
    /// The flag is cleared before Invalidate, so RefreshSetting acts only after an OnInvalidate
    /// that follows this point; ResetSetting then restores the visuals a previous chapter selection
    /// changed.
    /// </summary>
    void OnEnable()
    {
        m_isInvalidateState = false;
        Invalidate();

        ResetSetting();
        
    }

    /// <summary>
    /// A hidden panel keeps the flag set but neither animates nor sends the request until it
    /// refreshes while visible.
    /// </summary>
    protected override void OnInvalidate()
    {
        m_isInvalidateState = true;

        if (IsVisible())
            RefreshSetting();
    }

    /// <summary>
    /// Undoes everything OnButton_OpenAct changes: the opening guard, the group's position and
    /// scale, the per-map scales and the blurred textures, which are swapped back to the sharp
    /// Map_n images.
    /// </summary>
    void ResetSetting()
    {
        opening = false;

		for (int i = 0; i < m_Texture_CloseMap.Length; i++)   
		{
			m_Tween_Chapter[i].ResetToBeginning();    
			m_Tween_Chapter[i].enabled = false;

			m_Tween_ChapterName[i].enabled = false;
		}

		m_TweenScale_Start.enabled = false;
		m_TweenPosition_Map.enabled = false; 


		for (int i = 0; i < m_TweenScale_Map.Length; i++)
			m_TweenScale_Map[i].enabled = false;

        // Origin and scale m_Start are the exact starting values for StartAnimation's zoom and
        // m_TweenPosition_Map's pan.
        m_Transform_Group.localPosition = new Vector3(0f, 0f, 0f);
        m_Transform_Group.localScale = new Vector3(m_Start, m_Start, m_Start);

        for (int i = 0; i < m_Transform_Map.Length; i++)
        {
            m_Transform_Map[i].localScale = new Vector3(1f, 1f, 1f);
        }


        for (int i = 0; i < m_Object_Clear.Length; i++)
        {
            m_Object_Clear[i].SetActive(false);
        }


        // With asset bundles the texture arrives through an asynchronous callback and may appear
        // after the panel shows; the Resources branch assigns it synchronously.
        for (int i = 0; i < m_Texture_CloseMap.Length; i++)
        {
            // Copying i gives each lambda its own tile index; capturing the loop variable would
            // let every callback see its final value.
            int index = i;

            if (ResourceManager.Get().m_UseAssetBundle)
            {
                // Texture names are numbered from 1, so tile 0 loads Map_1.
                string mapCloseSprite = string.Format("Map_{0}", i + 1);

                AssetBundleManager.LoadTexture(mapCloseSprite, (tex) =>
                {
                    m_Texture_CloseMap[index].mainTexture = tex;
                }
                );
            }
            else
            {
                string mapCloseSprite = string.Format("Texture/Texture/Map_{0}", i + 1);

                Texture textureData = Resources.Load(mapCloseSprite) as Texture;
                
                m_Texture_CloseMap[i].mainTexture = textureData;
            }
        }
    }

    /// <summary>
    /// Runs the opening zoom, the map music and the stage-open request in one step; the tiles are
    /// filled later by SetData, reached through RecvStageOpenInfo.
    /// </summary>
    void RefreshSetting()
    {
        if (!m_isInvalidateState)
            return;

        StartAnimation();

        SoundManager.Get().PlayBGM(SSGBGMType.World_Map);

        WebPacketManager.Instance.Send_Pack_StageOpenInfo();
    }


    /// <summary>
    /// from and to are set before ResetToBeginning so the tween restarts from m_Start toward full
    /// scale instead of from its previous end.
    /// </summary>
    void StartAnimation()
    {
        m_TweenScale_Start.from = new Vector3(m_Start, m_Start, m_Start);
        m_TweenScale_Start.to = new Vector3(1f, 1f, 1f);

        m_TweenScale_Start.enabled = true;
		m_TweenScale_Start.ResetToBeginning();


        StartCoroutine(DealyScale());
    }

    /// <summary>
    /// m_OpenChapter is read when the wait ends, so the tile that scales is whichever chapter
    /// SetData has picked by then, or the earlier value if it has not yet run.
    /// </summary>
    IEnumerator DealyScale()
    {
        yield return new WaitForSeconds(m_Delay);

        m_TweenScale_Map[m_OpenChapter].enabled = true;
		m_TweenScale_Map[m_OpenChapter].ResetToBeginning();
    }

    /// <summary>
    /// Reuses the opening tween in the other direction, zooming the group from 1 to m_End while a
    /// chapter is being entered.
    /// </summary>
    void EndAnimation()
    {
        m_TweenScale_Start.from = new Vector3(1f, 1f, 1f);
        m_TweenScale_Start.to = new Vector3(m_End, m_End, m_End);

        m_TweenScale_Start.enabled = true;
        m_TweenScale_Start.ResetToBeginning();
    }

    /// <summary>
    /// Replaces any pending callback; passing null cancels it.
    /// </summary>
    public void SetStageClear(UnityEngine.Events.UnityAction callback = null)
    {
        m_Callback = callback;
    }



    /// <summary>
    /// Picks the view in order. It starts from the saved ViewScenario option. An empty explore list
    /// forces the chapter view. If the chapter after the last viewed one is open, the chapter view
    /// is forced so the unlock can be shown; otherwise a complete explore list forces the explore
    /// view. For example, with last viewed chapter 2 and chapter 3 open, the chapter view wins
    /// whatever the option says.
    /// </summary>
    public void RecvStageOpenInfo()
    {
        int lastViewChpater = DataManager.Instance.m_ViewNotiInfo.GetChapterView();
        

        isPVEmap = OptionManager.ViewScenario;


        if (DataManager.Instance.m_RecvExploreInfo.explores.Count == 0)
            isPVEmap = true;

        if (DataManager.Instance.m_RecvStageData.GetStateOpenChapter(lastViewChpater + 1))
        {
            isPVEmap = true;
        }
        else
        {
            if (DataManager.Instance.m_RecvExploreInfo.explores != null)
            {
                if (DataManager.Instance.m_RecvExploreInfo.IsComplete())
                    isPVEmap = false;
            }
        }

        SetData();

        // Invoked after SetData so the callback sees filled tiles, then cleared so it fires once.
        if (m_Callback != null)
        {
            m_Callback();
            m_Callback = null;
        }
    }


    /// <summary>
    /// Effect tweens are stopped first so the loops at the end replay them from the start; between
    /// those steps, one branch fills the chapter or explore tiles and the shared code plays the
    /// tile fades.
    /// </summary>
    public void SetData()
    {  
        for (int i = 0; i < m_TweenAlpha_EFF.Length; i++)
        {
            m_TweenAlpha_EFF[i].enabled = false;
        }

        for (int i = 0; i < m_TweenPosition_Eff.Length; i++)
        {
            m_TweenPosition_Eff[i].enabled = false;
        }

        for (int i = 0; i < m_TweenScale_Eff.Length; i++)
        {
            m_TweenScale_Eff[i].enabled = false;
        }




        if (isPVEmap)
		{
            // Persists the chosen view so the next RecvStageOpenInfo starts from it.
            OptionManager.ViewScenario = true;

			m_Button_Explore_Nor.SetActive(true);
			m_Button_Explore_Sel.SetActive(false);
			m_Button_Scenario_Nor.SetActive(false);
			m_Button_Scenario_Sel.SetActive(true);

            if (DataManager.Instance.m_RecvExploreInfo.explores != null)
            {
                // The notice dot shows when more explores exist than were last seen, or when the
                // explore info reports complete; for example, 3 explores with 2 seen shows it.
                if (DataManager.Instance.m_RecvExploreInfo.explores.Count > DataManager.Instance.m_ViewNotiInfo.GetExploreView() ||
                    DataManager.Instance.m_RecvExploreInfo.IsComplete())
                    m_Sprite_Notice.SetActive(true);
                else
                    m_Sprite_Notice.SetActive(false);
            }
            

            m_Label_Title.text = LocalizationManager.Instance.GetTextValue(2404L, LanguageDefine.Type.Common, LanguageDefine.StringType.name);

            // The explore lock sprite hides once stage 151 is in the cleared list;
            // OnButton_Explore reads this sprite's active state to allow or refuse the switch.
            if (DataManager.Instance.m_RecvStageData.m_List_ClearStage.Contains(151))
            {
                m_Sprite_Lock.SetActive(false);
            }
            else
            {
                m_Sprite_Lock.SetActive(true);
            }




            // Each tile starts grey and hidden. An open chapter turns white and unlocked and
            // raises m_OpenChapter, while a chapter passing only the overload with true shows its
            // name with lock and greyscale. With chapters 1 to 3 open, m_OpenChapter ends at 2.
            m_OpenChapter = 0;
			for (int i = 0; i < m_Texture_CloseMap.Length; i++)     
			{
				m_Texture_CloseMap[i].color = new Color32(170, 170, 170, 255);
                m_Object_ChpterName[i].gameObject.SetActive(false);

                m_Object_Explore[i].SetActive(false);


				if (DataManager.Instance.m_RecvStageData.GetStateOpenChapter(i + 1))
				{
					if (m_OpenChapter < i)
						m_OpenChapter = i;

					m_Object_ChpterName[i].gameObject.SetActive(true);
					m_Texture_CloseMap[i].color = new Color32(255, 255, 255, 255);
                    m_Object_Chapter_Lock[i].SetActive(false);

                    m_Sprite_Chapter[i].GrayScale(false);                    
                }

                else if (DataManager.Instance.m_RecvStageData.GetStateOpenChapter(i + 1, true))
				{
                    m_Object_ChpterName[i].gameObject.SetActive(true);

                    m_Object_Chapter_Lock[i].SetActive(true);

                    m_Sprite_Chapter[i].GrayScale(true);
                }
			}

            
            // Tile i shows the clear marker when it is the last chapter and the last stage is
            // cleared, or when chapter i + 2 passes the overload with true; for example, tile 0 is
            // marked when chapter 2 passes.
            for (int i = 0; i < m_Object_Clear.Length; i++)
            {
                if (i == (CommonDefine.CommonInfo.GetLastChapter() - 1) &&
                    DataManager.Instance.m_RecvStageData.m_List_ClearStage.Contains(CommonDefine.CommonInfo.GetLastStage()))
                {
                    m_Object_Clear[i].SetActive(true);
                }
                else if (DataManager.Instance.m_RecvStageData.GetStateOpenChapter(i + 2, true))
                {                    
                    m_Object_Clear[i].SetActive(true);
                }
                else
                {
                    m_Object_Clear[i].SetActive(false);
                }
            }

            
            // Only the highest open chapter gets the select marker.
            for (int i = 0; i < m_Object_SelectCapter.Length; i++)
            {
                if (i == m_OpenChapter)
                    m_Object_SelectCapter[i].SetActive(true);
                else
                    m_Object_SelectCapter[i].SetActive(false);
            }


            for (int i = 0; i < m_Label_ChapterName.Length; i++)
            {
                int j = i + 1;
                // Chapter names use the one-based chapter number as the text key.
                m_Label_ChapterName[i].text = LocalizationManager.Instance.GetTextValue(j, LanguageDefine.Type.Stage, LanguageDefine.StringType.name);
            }


            // A value of 0 or more marks a pending chapter unlock; setting it to -1 afterwards
            // makes SetData handle it once. A value of 0 with m_OpenChapter 4 shows the completion
            // message; any other value looks up the chapter's open rank.
            if (DataManager.Instance.m_RecvStageData.m_NextChpterOpen >= 0)
            {
                if(DataManager.Instance.m_RecvStageData.m_NextChpterOpen == 2 && AdJustManager.Get() != null)
                {
                    AdJustManager.Get().SetEventDic("Chapter1_Clear", 0d);
                }
                
                if (DataManager.Instance.m_RecvStageData.m_NextChpterOpen == 0 &&  m_OpenChapter == 4)     // ★ GameComplate
				{
					UI.OpenStageClearMessageBox(" ", LocalizationManager.Instance.GetTextValue(20303L, LanguageDefine.Type.Common, LanguageDefine.StringType.name),
						LocalizationManager.Instance.GetTextValue(20302L, LanguageDefine.Type.Common, LanguageDefine.StringType.name), true);
				}

				else
				{                        
                    int openRank;

                    chapterInfo Get_chapterInfo;
                    // The table result is not checked, so the value must be a chapter id present
                    // in m_ChapterInfoTable.
                    TableManager.Get().m_ChapterInfoTable.GetData(DataManager.Instance.m_RecvStageData.m_NextChpterOpen, out Get_chapterInfo);
                    openRank = Get_chapterInfo.chapterOpenRank;


                    // The message box opens when openRank is at most m_nBestRank and the value is
                    // not 0; otherwise chapter 2 opens the Exopen panel directly and other
                    // chapters get a rank toast.
                    if (openRank <= DataManager.Instance.m_RecvPvpInfo.m_nBestRank &&
                        DataManager.Instance.m_RecvStageData.m_NextChpterOpen - 1 != -1)
                    {
                        UI.OpenStageClearMessageBox(
                            string.Format(LocalizationManager.Instance.GetTextValue(20300L, LanguageDefine.Type.Common, LanguageDefine.StringType.name), DataManager.Instance.m_RecvStageData.m_NextChpterOpen),
                            LocalizationManager.Instance.GetTextValue(20301L, LanguageDefine.Type.Common, LanguageDefine.StringType.name), string.Empty, true, false, (state) =>
                            {
                                // When the box reports true for chapter 2, the Exopen panel
                                // follows it.
                                if (state && DataManager.Instance.m_RecvStageData.m_NextChpterOpen == 2)
                                {
                                    UI.SetVisiblePanel<UIPanel_Message_Exopen>(true);
                                }
                            }
                        );

                        // Recording the chapter as viewed makes the next RecvStageOpenInfo compare
                        // against it, so the same unlock does not force the chapter view again.
                        DataManager.Instance.m_ViewNotiInfo.SetChapterView(DataManager.Instance.m_RecvStageData.m_NextChpterOpen);
                    }
                    else
                    {
                        if (DataManager.Instance.m_RecvStageData.m_NextChpterOpen == 2)
                        {
                            UI.SetVisiblePanel<UIPanel_Message_Exopen>(true);
                        }
                        else
                        {
                            // NewChapter shows the toast after a one-second wait.
                            StartCoroutine(NewChapter(DataManager.Instance.m_RecvStageData.m_NextChpterOpen, openRank));
                        }                        
                    }
                }
                    
                    

                DataManager.Instance.m_RecvStageData.m_NextChpterOpen = -1;
            }
            else
            {
                // With no pending unlock, a message appears only when the current open chapter
                // exceeds the last viewed one; for example, viewed 2 and open 3 shows it with 3,
                // then stores 3.
                int newOpenChapter = DataManager.Instance.m_RecvStageData.GetCurrentOpenChapter();

                if (DataManager.Instance.m_ViewNotiInfo.GetChapterView() < newOpenChapter)
			    {
				    UI.OpenStageClearMessageBox(
					    string.Format(LocalizationManager.Instance.GetTextValue(20300L, LanguageDefine.Type.Common, LanguageDefine.StringType.name), newOpenChapter),
					    LocalizationManager.Instance.GetTextValue(20301L, LanguageDefine.Type.Common, LanguageDefine.StringType.name), string.Empty, true, false);
				
                    DataManager.Instance.m_ViewNotiInfo.SetChapterView(newOpenChapter);
				}
            }
         
        }
        else
        {
            OptionManager.ViewScenario = false;

            m_Button_Explore_Nor.SetActive(false); 
            m_Button_Explore_Sel.SetActive(true);
            m_Button_Scenario_Nor.SetActive(true);
            m_Button_Scenario_Sel.SetActive(false);

            // Storing the current count as seen clears the count part of the notice rule, leaving
            // only completion to light the dot in this view.
            DataManager.Instance.m_ViewNotiInfo.SetExploreView(DataManager.Instance.m_RecvExploreInfo.explores.Count);

            if (DataManager.Instance.m_RecvExploreInfo.explores != null)
            {
                if (DataManager.Instance.m_RecvExploreInfo.IsComplete())                    
                    m_Sprite_Notice.SetActive(true);
                else
                    m_Sprite_Notice.SetActive(false);
            }


            m_Label_Title.text = LocalizationManager.Instance.GetTextValue(2405L, LanguageDefine.Type.Common, LanguageDefine.StringType.name);


            for (int i = 0; i < m_Texture_CloseMap.Length; i++)
			{
				m_Texture_CloseMap[i].color = new Color32(170, 170, 170, 255);
                m_Object_SelectCapter[i].SetActive(false);

                m_Object_ChpterName[i].gameObject.SetActive(false);

                // Tile i shows explore entry i when one exists; an st of 0 is idle and opens the
                // explore setup, and any other value shows the assigned heroes and either a
                // finished or a running state.
                if (i < DataManager.Instance.m_RecvExploreInfo.explores.Count)
				{
                    m_Object_Explore[i].SetActive(true);

                    ExploreInfo exploInfo = DataManager.Instance.m_RecvExploreInfo.explores[i];

                    if (exploInfo.st == 0)
                    {
                        m_Grid_Hero[i].gameObject.SetActive(false);

                        m_Object_Exp_Nor[i].SetActive(true);
                        m_Object_Exp_Ing[i].SetActive(false);
                        m_Object_Exp_End[i].SetActive(false);

                        // delegate 재정립
                        EventDelegate ed = new EventDelegate(this, "OnButton_Explore_Nor");
                        // parameters[0] feeds the handler's int chapter argument, one-based, so
                        // tile 0 passes 1.
                        ed.parameters[0].value = i + 1;
                        EventDelegate.Set(m_Trigger_Chapter[i].onClick, ed);

                        m_Label_ChpNameExp[i].text = LocalizationManager.Instance.GetTextValue(i + 1, LanguageDefine.Type.Stage, LanguageDefine.StringType.name);
                    }
                    else
                    {
                        m_Grid_Hero[i].gameObject.SetActive(true);

                        // Fills one slot per hero and hides the rest up to three; two heroes on
                        // tile 1 show indexes 3 and 4 and hide 5.
                        for (int j = 0; j < exploInfo.hrs.Count; j++)
                        {
                            m_Object_Hero[i * 3 + j].SetActive(true);

                            m_Sprite_Hero[i * 3 + j].spriteName = CommonDefine.UI.GetHeroModel_HeroCode(exploInfo.hrs[j]);
                        }

                        for (int j = exploInfo.hrs.Count; j < 3; j++)
                        {
                            m_Object_Hero[i * 3 + j].SetActive(false);
                        }
                        
                        m_Grid_Hero[i].enabled = true;
                        
                        // et is read as Unix seconds and compared in ticks with the time from
                        // m_RecvSystemData; et = 1000 becomes 1970-01-01 00:16:40 UTC, and the
                        // explore is finished once that time is reached.
                        if (DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks() >= new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(exploInfo.et).Ticks)
                        {
                            m_Object_Exp_Nor[i].SetActive(false);
                            m_Object_Exp_Ing[i].SetActive(false);
                            m_Object_Exp_End[i].SetActive(true);

                            // delegate 재정립
                            EventDelegate ed = new EventDelegate(this, "OnButton_Explore_End");
                            ed.parameters[0].value = i + 1;
                            EventDelegate.Set(m_Trigger_Chapter[i].onClick, ed);

                            m_Label_ChpNameExp[i].text = LocalizationManager.Instance.GetTextValue(2410L, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                        }
                        else
                        {
                            m_Object_Exp_Nor[i].SetActive(false);
                            m_Object_Exp_Ing[i].SetActive(true);
                            m_Object_Exp_End[i].SetActive(false);

                            // delegate 재정립
                            EventDelegate ed = new EventDelegate(this, "OnButton_Explore_Ing");
                            ed.parameters[0].value = i + 1;
                            EventDelegate.Set(m_Trigger_Chapter[i].onClick, ed);

                            // The countdown shows the two largest units with text: 1 day 5 hours
                            // uses 2406 with (1, 5), 12 minutes 30 seconds uses 2408 with (12,
                            // 30), and under a minute uses 2409 with seconds only.
                            DateTime epochDtm = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(exploInfo.et);
                            TimeSpan time = epochDtm.Subtract(DataManager.Instance.m_RecvSystemData.GetEpochtime());
						    
                            string result;
						    if (time.Days > 0)
                                result = string.Format(LocalizationManager.Instance.GetTextValue(2406L, LanguageDefine.Type.Common, LanguageDefine.StringType.name), time.Days, time.Hours);
                            else if (time.Hours > 0)
                                result = string.Format(LocalizationManager.Instance.GetTextValue(2407L, LanguageDefine.Type.Common, LanguageDefine.StringType.name), time.Hours, time.Minutes);
                            else if (time.Minutes > 0)
                                result = string.Format(LocalizationManager.Instance.GetTextValue(2408L, LanguageDefine.Type.Common, LanguageDefine.StringType.name), time.Minutes, time.Seconds);
                            else
                                result = string.Format(LocalizationManager.Instance.GetTextValue(2409L, LanguageDefine.Type.Common, LanguageDefine.StringType.name), time.Seconds);

                            m_Label_ChpNameExp[i].text = result;
                        }
                    }

                    m_Texture_CloseMap[i].color = new Color32(255, 255, 255, 255);
				}
                else
                {
                    m_Object_Explore[i].SetActive(false);
                }
			}

            // When the retry flag is set, the explore setup for the stored chapter opens straight
            // away.
            if (DataManager.Instance.m_TempExploreInfo.retry == true)
            {
                OnButton_Explore_Nor(DataManager.Instance.m_TempExploreInfo.chp);
            }
        }


        // A visible cloud panel means the map arrived through a switch, so the clouds move out and
        // the Change delays apply; otherwise the Init delays apply. Names slide down 25 units onto
        // stageLocation, so (100, 50) moves from (100, 75) to (100, 50).
        if (UI.IsVisiblePanel<UIPanel_Cloud>())
        {
            UI.GetPanel<UIPanel_Cloud>(panel =>
            {
                if (panel != null)
                {
                    panel.Cloud_MoveOut(m_Duration_CloudOut);

                    for (int i = 0; i < m_Texture_CloseMap.Length; i++)
				    {
					    m_Tween_Chapter[i].enabled = true;
                        // Delays grow by m_Delay_Gap per tile so the chapters fade in one after
                        // another.
                        m_Tween_Chapter[i].delay = m_Delay_Alpha_Change + m_Delay_Gap * i;
                        m_Tween_Chapter[i].duration = m_Duration_Alpha;
					    m_Tween_Chapter[i].ResetToBeginning();
					    m_Tween_Chapter[i].PlayForward();
					
					    chapterInfo info = null;

					    if (TableManager.Get().m_ChapterInfoTable.GetData(i + 1, out info))
					    {
						    m_Tween_ChapterName[i].enabled = true;
						    m_Tween_ChapterName[i].from = new Vector3(info.stageLocation[0], info.stageLocation[1] + 25, 0f);
                            m_Tween_ChapterName[i].to = new Vector3(info.stageLocation[0], info.stageLocation[1], 0f);
                            m_Tween_ChapterName[i].delay = m_Delay_Position_Change + m_Delay_Gap * i;
                            m_Tween_ChapterName[i].duration = m_Duration_Position;
						    m_Tween_ChapterName[i].ResetToBeginning();
						    m_Tween_ChapterName[i].PlayForward();
					    }
				    }
                }
            });
        }
        else
        {
            for (int i = 0; i < m_Texture_CloseMap.Length; i++)
            {
                m_Tween_Chapter[i].enabled = true;
                m_Tween_Chapter[i].delay = m_Delay_Alpha_Init + m_Delay_Gap * i;
                m_Tween_Chapter[i].duration = m_Duration_Alpha;
                m_Tween_Chapter[i].ResetToBeginning();
                m_Tween_Chapter[i].PlayForward();

                chapterInfo info = null;

                // Tiles whose chapter is missing from the table fade in but keep their name tween
                // disabled.
                if (TableManager.Get().m_ChapterInfoTable.GetData(i + 1, out info))
                {
                    m_Tween_ChapterName[i].enabled = true;
                    m_Tween_ChapterName[i].from = new Vector3(info.stageLocation[0], info.stageLocation[1] + 25, 0f);
                    m_Tween_ChapterName[i].to = new Vector3(info.stageLocation[0], info.stageLocation[1], 0f);
                    m_Tween_ChapterName[i].delay = m_Delay_Position_Init + m_Delay_Gap * i;
                    m_Tween_ChapterName[i].duration = m_Duration_Position;
                    m_Tween_ChapterName[i].ResetToBeginning();
                    m_Tween_ChapterName[i].PlayForward();
                }
            }
        }


        // Effect tweens restart together after the tile animations have been scheduled.
        for (int i = 0; i < m_TweenAlpha_EFF.Length; i++)
        {
            m_TweenAlpha_EFF[i].enabled = true;
            m_TweenAlpha_EFF[i].ResetToBeginning();
            m_TweenAlpha_EFF[i].PlayForward();
        }

        for (int i = 0; i < m_TweenPosition_Eff.Length; i++)
        {
            m_TweenPosition_Eff[i].enabled = true;
            m_TweenPosition_Eff[i].ResetToBeginning();
            m_TweenPosition_Eff[i].PlayForward();
        }

        for (int i = 0; i < m_TweenScale_Eff.Length; i++)
        {
            m_TweenScale_Eff[i].enabled = true;
            m_TweenScale_Eff[i].ResetToBeginning();
            m_TweenScale_Eff[i].PlayForward();
        }
    }

    /// <summary>
    /// Builds the same toast as NewChapter, with the chapter fixed at 2 and a fixed text key for
    /// the rank part.
    /// </summary>
    public void ExopenNewChap()
    {
        UI.OpenToastNotice(string.Format("CHAPTER.{0} : ", 2) + string.Format(LocalizationManager.Instance.GetTextValue(20304L, LanguageDefine.Type.Common, LanguageDefine.StringType.name), LocalizationManager.Instance.GetTextValue(2002L, LanguageDefine.Type.Common, LanguageDefine.StringType.name)), 2f);
    }

    /// <summary>
    /// Rank text keys are openRank + 2000, so rank 3 uses key 2003; the one-second wait lets the
    /// map animations start before the toast appears.
    /// </summary>
    IEnumerator NewChapter(int ch, int openRank)
    {
        yield return new WaitForSeconds(1f);

        UI.OpenToastNotice(string.Format("CHAPTER.{0} : ", ch) + string.Format(LocalizationManager.Instance.GetTextValue(20304L, LanguageDefine.Type.Common, LanguageDefine.StringType.name), LocalizationManager.Instance.GetTextValue(openRank + 2000, LanguageDefine.Type.Common, LanguageDefine.StringType.name)), 2f);
    }


    /// <summary>
    /// The chapter arrives as a string from the UI and is parsed with Convert.ToInt32, which throws
    /// on text that is not a number. A locked chapter gets a toast with its required rank. An open
    /// one starts a transition only while no cloud panel is visible.
    /// </summary>
    public void OnButton_OpenAct(string selectChapter)
    {
        if (opening)
            return;

        int chapter = Convert.ToInt32(selectChapter);

        if (!DataManager.Instance.m_RecvStageData.GetStateOpenChapter(chapter))
        {
            chapterInfo info;
            TableManager.Get().m_ChapterInfoTable.GetData(chapter, out info);


            UI.OpenToastNotice(string.Format(LocalizationManager.Instance.GetTextValue(20304L, LanguageDefine.Type.Common, LanguageDefine.StringType.name), LocalizationManager.Instance.GetTextValue(info.chapterOpenRank + 2000, LanguageDefine.Type.Common, LanguageDefine.StringType.name)));
            return;
        }


        if (!UI.IsVisiblePanel<UIPanel_Cloud>())
        {
            opening = true;
            UI.SetVisiblePanel<UIPanel_Cloud>(true, true,(panel) => 
		    {
                for (int i = 0; i < m_Texture_CloseMap.Length; i++)     
                {                    
                    int index = i;

                    // The selected chapter keeps its sharp texture; choosing chapter 3 leaves
                    // index 2 alone and loads Map_n_Blur for the others.
                    if ((chapter - 1) != i)
                    {
                        if (ResourceManager.Get().m_UseAssetBundle)
                        {
                            string mapBlurSprite = string.Format("Map_{0}_Blur", i + 1);

                            AssetBundleManager.LoadTexture(mapBlurSprite, (tex) =>
                            {
                                m_Texture_CloseMap[index].mainTexture = tex;
                            }
                            );
                        }
                        else
                        {
				            string mapBlurSprite = string.Format("Texture/Texture/Map_{0}_Blur", i + 1);

				            Texture textureData = Resources.Load(mapBlurSprite) as Texture;

				            m_Texture_CloseMap[i].mainTexture = textureData;
                        }
                    }
                }
                

                // Zoom and pan start together inside the cloud callback so they play while the
                // clouds come in.
                EndAnimation();


                m_TweenPosition_Map.from = new Vector3(0f, 0f, 0f);
                m_TweenPosition_Map.to = m_Vector_SelectMap[chapter - 1];

                m_TweenPosition_Map.enabled = true;
                m_TweenPosition_Map.ResetToBeginning();



                StartCoroutine(DelayMoveScenario(chapter));

                // The clouds cover the map for 0.8 s while DelayMoveScenario waits m_Delay before
                // opening the act panel.
                panel.Cloud_MoveIn(0.8f, false);
            }
            );
        }
    }


    /// <summary>
    /// The map hides only inside the act panel's callback, after the chapter is set on that panel
    /// and stored in m_pveSelectChapter, so the screen is never left without a visible panel.
    /// </summary>
    IEnumerator DelayMoveScenario(int chapter)
    {
        yield return new WaitForSeconds(m_Delay);

        SoundManager.Get().PlayEffect(SSGEffectType.UI_PVE_Chpter_Move);

        UI.SetVisiblePanel<UIPanel_PVEAct>(true, true, (panel) =>
        {
            panel.SetSelectChapter(chapter);

            DataManager.Instance.m_GameResultData.m_pveSelectChapter = chapter;

            SetVisible(false);
        }
        );
    }
    
    /// <summary>
    /// The main UI is shown first, and this panel hides only once that panel is returned non-null.
    /// </summary>
    public override void OnButtonClose()
    {
        if (isSwitching == true)
            return;

        SoundManager.Get().PlayEffect(SSGEffectType.UI_Cancel);

        UI.SetVisiblePanel<UIPanel_MainUI>(true, (panel) =>
        {
            if (panel != null)
            {
                SetVisible(false);
            }
        }
        );
    }





    /// <summary>
    /// Works only from the chapter view; while the lock sprite is active it shows toast 2418
    /// instead of switching.
    /// </summary>
    public void OnButton_Explore()
    {
        if (!isPVEmap) 
            return;

        if (isSwitching == true)
            return;

        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        if (m_Sprite_Lock.activeSelf) 
        {
            UI.OpenToastNotice(2418);
        }
        else
        {
            UI.SetVisiblePanel<UIPanel_Cloud>(true, (panel) =>
            {
                if (panel != null)
                {
                    panel.Cloud_MoveIn(m_Duration_CloudIn, false);
                    // M2Explore waits the cloud-in time before flipping the view, so the change
                    // happens under cover.
                    StartCoroutine(M2Explore());
                }
            }
            );
        }
	    
    }
    
    /// <summary>
    /// Deck data is updated with SetUsedHero before the explore setup panel receives the one-based
    /// chapter.
    /// </summary>
    public void OnButton_Explore_Nor(int chapter)
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        DataManager.Instance.m_RecvDeckData.SetUsedHero();

        UI.SetVisiblePanel<UIPanel_Explore>(true, false, (panel) =>
        {
            if (panel != null)
            {
                panel.SetData(chapter);
            }
        }
        );

    }
    /// <summary>
    /// The popup's first argument is true for a running explore and false for a finished one.
    /// </summary>
    public void OnButton_Explore_Ing(int chapter)
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        UI.SetVisiblePanel<UIPanel_Explore_PopUP>(true, false, (panel) =>
        {
            if (panel != null)
            {
                panel.SetData(true, chapter);
            }
        }
        );
    }
    public void OnButton_Explore_End(int chapter)
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        UI.SetVisiblePanel<UIPanel_Explore_PopUP>(true, false, (panel) =>
        {
            if (panel != null)
            {
                panel.SetData(false, chapter);
            }
        }
        );
    }
    
    /// <summary>
    /// Mirror of OnButton_Explore: works only from the explore view and returns to the chapter view
    /// under the clouds.
    /// </summary>
    public void OnButton_Scenario()
    {
        if (isPVEmap)
            return;

        if (isSwitching == true)
            return;

        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);



        UI.SetVisiblePanel<UIPanel_Cloud>(true, (panel) =>
        {
            if (panel != null)
            {
                panel.Cloud_MoveIn(m_Duration_CloudIn, false);
                StartCoroutine(Explore2M());
            }
        }
        );
    }

    /// <summary>
    /// Flips the flag and sends the explore request but does not call SetData, so the explore tiles
    /// are drawn later by another call to SetData.
    /// </summary>
    IEnumerator M2Explore()
    {
        yield return new WaitForSeconds(m_Duration_CloudIn);

        isPVEmap = false;

        WebPacketManager.Instance.Send_Packet_Explore();
    }

    /// <summary>
    /// Redraws straight away; SetData finds the cloud panel visible, so it moves the clouds out and
    /// uses the Change delays.
    /// </summary>
    IEnumerator Explore2M()
    {
        yield return new WaitForSeconds(m_Duration_CloudIn);

        isPVEmap = true;

        SetData();
    }
    

    /// <summary>
    /// The help entry shown depends on the current view.
    /// </summary>
    public void OnButton_Help()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        if (isPVEmap)
        {
            UI.SetVisiblePanel<UIPanel_Percent>(true, (panel) =>
            {
                if (panel != null)
                {
                    panel.ViewHelp(9150006L);
                }
            });
        }
        else
        {
            UI.SetVisiblePanel<UIPanel_Percent>(true, (panel) =>
            {
                if (panel != null)
                {
                    panel.ViewHelp(9150013L);
                }
            });
        }

    }

    /// <summary>
    /// currTime only accumulates here and is not reset, so once it reaches one second the explore
    /// check in OnUpdate runs every frame.
    /// </summary>
    float currTime = 0f;
    bool m_Update;
    
    /// <summary>
    /// In the explore view it rechecks each tile whose running object is active, using the same
    /// deadline and countdown rules as SetData. Explore index i maps to tile i, so the explore
    /// count must not exceed the tile arrays.
    /// </summary>
    protected override void OnUpdate()
    {
        currTime += Time.deltaTime;

        if (!isPVEmap && currTime >= 1f)
        {
            if (DataManager.Instance.m_RecvExploreInfo.explores != null)
            {
                for (int i = 0; i < DataManager.Instance.m_RecvExploreInfo.explores.Count; i++)
                {
                    ExploreInfo exploInfo = DataManager.Instance.m_RecvExploreInfo.explores[i];

                    if (m_Object_Exp_Ing[i].activeSelf)
                    {
                        if (DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks() >= new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(exploInfo.et).Ticks)
                        {
                            m_Object_Exp_Nor[i].SetActive(false);
                            m_Object_Exp_Ing[i].SetActive(false);
                            m_Object_Exp_End[i].SetActive(true);

                            // delegate 재정립
                            EventDelegate ed = new EventDelegate(this, "OnButton_Explore_End");
                            ed.parameters[0].value = i + 1;
                            EventDelegate.Set(m_Trigger_Chapter[i].onClick, ed);

                            m_Label_ChpNameExp[i].text = LocalizationManager.Instance.GetTextValue(2410L, LanguageDefine.Type.Common, LanguageDefine.StringType.name);

                            // A finished explore lights the notice here, as the completion rule
                            // does in SetData.
                            m_Sprite_Notice.SetActive(true);
                        }
                        else
                        {
                            m_Object_Exp_Nor[i].SetActive(false);
                            m_Object_Exp_Ing[i].SetActive(true);
                            m_Object_Exp_End[i].SetActive(false);

                            // delegate 재정립
                            EventDelegate ed = new EventDelegate(this, "OnButton_Explore_Ing");
                            ed.parameters[0].value = i + 1;
                            EventDelegate.Set(m_Trigger_Chapter[i].onClick, ed);

                            DateTime epochDtm = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(exploInfo.et);
                            TimeSpan time = epochDtm.Subtract(DataManager.Instance.m_RecvSystemData.GetEpochtime());

                            string result;
                            if (time.Days > 0)
                                result = string.Format(LocalizationManager.Instance.GetTextValue(2406L, LanguageDefine.Type.Common, LanguageDefine.StringType.name), time.Days, time.Hours);
                            else if (time.Hours > 0)
                                result = string.Format(LocalizationManager.Instance.GetTextValue(2407L, LanguageDefine.Type.Common, LanguageDefine.StringType.name), time.Hours, time.Minutes);
                            else if (time.Minutes > 0)
                                result = string.Format(LocalizationManager.Instance.GetTextValue(2408L, LanguageDefine.Type.Common, LanguageDefine.StringType.name), time.Minutes, time.Seconds);
                            else
                                result = string.Format(LocalizationManager.Instance.GetTextValue(2409L, LanguageDefine.Type.Common, LanguageDefine.StringType.name), time.Seconds);


                            m_Label_ChpNameExp[i].text = result;
                        }
                    }
                }
            }
        }
    }
}

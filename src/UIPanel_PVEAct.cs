/*
 * Drives the act-selection screen of one PVE chapter: it marks which acts are open, cleared or in
 * progress, shows the chosen act's name, description and first-clear rewards, and sends the
 * stage-enter request. OnEnable clears the dirty flag and calls Invalidate. OnInvalidate sets the
 * flag and, when the panel is visible, calls RefreshSetting, which fills every widget for the
 * chapter stored by SetSelectChapter and ends by calling SetData for the rewards. When the cloud
 * panel is showing, the refresh either plays the chapter's one-time prologue cutscene or starts
 * the entrance tweens. Act buttons change m_SelectAct and re-run SetData, and battle start and its
 * callback both derive the same stage code from m_SelectChapter and m_SelectAct.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Stage codes follow three patterns built from the chapter: act code is chapter*10 + act number
/// (chapter 2, act 3 → 23), an act's first stage is chapter*100 + act number*10 + 1 (→ 231), and
/// the title uses the chapter number alone.
/// </summary>
public class UIPanel_PVEAct : UI_Panel
{
    #region Variable

    // List
    public UIListItem_RewardItem[] m_ListItem_RewardItem;
    public UIGrid m_Grid;

    // Label
    public UILabel m_Label_Title;
    public UILabel[] m_Label_ActNames;

    // Stage
    public UISprite[] m_Object_Act_Open;
    /// <summary>
    /// Lock overlays, one per act, indexed like m_Object_Act_Open; shown for acts the stage data
    /// reports as not open.
    /// </summary>
    public GameObject[] m_Object_Act_Close;
    /// <summary>
    /// Per-act status sprite, set to cleared, locked or in progress by RefreshSetting.
    /// </summary>
    public UISprite[] m_Object_Clear;

    /// <summary>
    /// Marker positions for the acts; RefreshSetting writes five entries from the act table, so the
    /// array needs at least five.
    /// </summary>
    public Transform[] m_Transform_Pos;

    /// <summary>
    /// Act groups, shown only when the stage table has an entry for the act's first stage.
    /// </summary>
    public GameObject[] m_Group_Act;
    public Transform m_Transform_SelectPoint;

    // Bg Scale
    public TweenPosition m_Tween_ListBG;
    public TweenScale m_Tween_BG;
    /// <summary>
    /// Starting scale of the background tween, which shrinks it back to 1.0.
    /// </summary>
    public Vector3 m_BG_Scale = new Vector3(1.6f, 1.6f, 1.0f);
    /// <summary>
    /// Also the delay before the first act fades in, so the acts appear after the background zoom
    /// ends.
    /// </summary>
    public float m_BG_Duration = 1.3f;
    public float m_List_Duration = 1.3f;

    // Stage Alpha
    public TweenAlpha m_Tween_Act1;
    public TweenAlpha m_Tween_Act2;
    public TweenAlpha m_Tween_Act3;
    public TweenAlpha m_Tween_Act4;
    public TweenAlpha m_Tween_Act5;
    public TweenAlpha m_Tween_Arrow;

    public UITexture m_Texture_BG;

    public UILabel m_Label_ActName;
    public UILabel m_Label_ActDesc;

    public Vector3[] m_Pos_Act1;
    public Vector3[] m_Pos_Act2;
    public Vector3[] m_Pos_Act3;
    public Vector3[] m_Pos_Act4;
    public Vector3[] m_Pos_Act5;

    // Select
    public TweenPosition m_TweenPosition_Select_1;
    public TweenPosition m_TweenPosition_Select_2;
    public TweenPosition m_TweenPosition_Select_3;
    public TweenAlpha m_TweenAlpha_Select_1;
    public TweenAlpha m_TweenAlpha_Select_2;
    public TweenAlpha m_TweenAlpha_Select_3;
    /// <summary>
    /// Wait before the selection marker animation starts in SetMyPosition_Animation.
    /// </summary>
    public float m_MyPosition_DelayTime = 1.0f;
    public float m_MyPosition_DurationTime = 0.8f;

    /// <summary>
    /// Chapter number, 1-based; set by SetSelectChapter and used in every stage, text and texture
    /// key.
    /// </summary>
    private int m_SelectChapter = 1;
    /// <summary>
    /// Zero-based act index; the act number in codes is this plus one.
    /// </summary>
    private int m_SelectAct = 1;
    private int m_SelectStage = 1;

    // Invalidate
    private bool m_isInvalidateState = false;

    // Cutscene Produce
    public System.Collections.Generic.Dictionary<int, ProduceData> m_allProduceDataList = null;
    /// <summary>
    /// Subset of m_allProduceDataList whose produce name matches the cutscene being played.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, ProduceData> m_selectProduceDataList = null;
    public ProduceEventDataManager m_produceManager = null;
    /// <summary>
    /// Index into m_cutSceneProduceString, the chapter minus one.
    /// </summary>
    public int m_producePlayIndex = 0;
    /// <summary>
    /// Holds the loaded prefab briefly, then the spawned cutscene instance.
    /// </summary>
    public GameObject m_cutProduceObject = null;
    /// <summary>
    /// One prefab name per chapter 1 to 5, read at index chapter minus one.
    /// </summary>
    public string[] m_cutSceneProduceString = {
        "produce_1006", // Prologue 1
        "produce_1005", // Prologue 2
        "produce_1009", // Prologue 3
        "produce_1012", // Prologue 4
        "produce_1013" // Prologue 5
    };
    #endregion

    protected override void OnAwake()
    {
        UI.AddPanel(this);
    }

    void OnEnable()
    {
        // Resets the dirty flag; only OnInvalidate sets it back to true, and RefreshSetting checks
        // it.
        m_isInvalidateState = false;
        Invalidate();
    }

    protected override void OnInvalidate()
    {
        m_isInvalidateState = true;

        // When hidden the flag stays true but nothing refreshes; the next OnInvalidate while
        // visible does the work.
        if (IsVisible() == true)
            RefreshSetting();
    }

    /// <summary>
    /// Rebuilds the screen for m_SelectChapter: act states, labels, background, marker positions
    /// and rewards. m_SelectAct ends as the last open act, so the screen opens on the furthest
    /// unlocked act.
    /// </summary>
    private void RefreshSetting()
    {
        if (m_isInvalidateState == false)
            return;

        // Cloud Move Out
        UI.GetPanel<UIPanel_Cloud>(delegate (UIPanel_Cloud panel)
        {
            if (panel != null)
            {
                if (panel.IsVisible() == true)
                {
                    panel.Cloud_MoveOut(0.8f, true);

                    // IsPlayCutPrologue also marks the prologue as seen, so this branch is taken
                    // once per chapter; the entrance tweens are not started on this branch.
                    if (IsPlayCutPrologue())
                    {
                        PlayCutscene();
                    }
                    else
                    {
                        SetAnimation();
                    }

                    print(" select chapter :  " + m_SelectChapter.ToString());
                }
            }
            else
            {
                SetAnimation();
            }


        });

        // Starts at 0 so a chapter with no open act still selects the first act.
        m_SelectAct = 0;
        for (int i = 0; i < m_Object_Act_Open.Length; i++)
        {
            // Act code, e.g. chapter 2, i = 0 → 1 + 20 = 21.
            int StageCode = (i + 1) + (m_SelectChapter * 10);
            if (DataManager.Instance.m_RecvStageData.GetStateOpenAct(StageCode) == true)
            {                
                m_Object_Act_Open[i].spriteName = "proceed_Position";
                m_Object_Act_Close[i].SetActive(false);
                // Overwritten on each open act, so the last open one wins.
                m_SelectAct = i;
            }
            else
            {
                m_Object_Act_Close[i].SetActive(true);
            }
        }

        // The chapter title is looked up by the chapter number alone.
        m_Label_Title.text = LocalizationManager.Instance.GetTextValue(m_SelectChapter, LanguageDefine.Type.Stage, LanguageDefine.StringType.name);
        for (int i = 0; i < m_Label_ActNames.Length; i++)
        {
            int StageCode = (i + 1) + (m_SelectChapter * 10);
            // Act names use the act code, e.g. chapter 1, i = 4 → 5 + 10 = 15.
            m_Label_ActNames[i].text = LocalizationManager.Instance.GetTextValue(StageCode, LanguageDefine.Type.Stage, LanguageDefine.StringType.name);
        }

        stageInfo stageInfoData = null;
        for (int i = 0; i < m_Group_Act.Length; i++)
        {
            // First stage of act i + 1, e.g. chapter 2, i = 2 → 30 + 200 + 1 = 231.
            int StageCode = ((i + 1) * 10) + (m_SelectChapter * 100) + 1;
            if (TableManager.Get().m_StageInfoTable.GetData(StageCode, out stageInfoData))
            {
                m_Group_Act[i].SetActive(true);
            }
            else
            {
                m_Group_Act[i].SetActive(false);
            }
        }

        int Index = 0;
        for (int i = 0; i < m_Object_Clear.Length; i++)
        {
            int StageCode = ((i + 1) * 10) + (m_SelectChapter * 100) + 1;

            if (DataManager.Instance.m_RecvStageData.GetStateClearStage(StageCode) == true)
            {
                m_Object_Clear[i].spriteName = "PVE_Clear";
                // Index ends one past the last cleared act.
                Index = i + 1;
            }
            else
            {
                m_Object_Clear[i].spriteName = "Pve_Lock";
            }
        }
        // Marks the act after the last cleared one as in progress: with the first two acts cleared
        // Index is 2, so the third act is marked. When every act is cleared Index equals the
        // length and nothing is marked.
        if (Index < m_Object_Clear.Length)
        {
            m_Object_Act_Open[Index].spriteName = "proceed_Position_Now";
            m_Object_Clear[Index].spriteName = "Pve_Ing";
        }

        // Act의 이름과 내용 Text 설정
        int ServerCode = m_SelectAct + 1 + (m_SelectChapter * 10);
        LanguageString nameDesc = LocalizationManager.Instance.GetTextAllValue(ServerCode, LanguageDefine.Type.Stage);
        m_Label_ActName.text = nameDesc.name;
        m_Label_ActDesc.text = nameDesc.desc;

        // With asset bundles the texture arrives through a callback; otherwise it is loaded from
        // Resources at once.
        if (ResourceManager.Get().m_UseAssetBundle)
        {
            string path = string.Format("Act_Bg_{0}", m_SelectChapter);

            AssetBundleManager.LoadTexture(path, delegate(Texture tex)
            {
                m_Texture_BG.mainTexture = tex;
            });
        }
        else
        {
            string path = string.Format("Texture/Texture/Act_Bg_{0}", m_SelectChapter);
            // e.g. chapter 2 → Texture/Texture/Act_Bg_2.
            Texture tex = Resources.Load(path) as Texture;
            m_Texture_BG.mainTexture = tex;
        }

        // Act Pos 정보
        Vector3[] actPosVector = new Vector3[5];
        actInfo actInfoData = null;
        for (int i = 0; i < m_Group_Act.Length; i++)
        {
            int ActCode = (i + 1) + (m_SelectChapter * 10);
            if (TableManager.Get().m_ActInfoTable.GetData(ActCode, out actInfoData))
            {
                // stageLocation must hold at least three values.
                actPosVector[i] = new Vector3( actInfoData.stageLocation[0], actInfoData.stageLocation[1], actInfoData.stageLocation[2] );
            }
        }

        // Writes exactly five markers in order, whatever the chapter's act count.
        m_Transform_Pos[0].localPosition = actPosVector[0];
        m_Transform_Pos[1].localPosition = actPosVector[1];
        m_Transform_Pos[2].localPosition = actPosVector[2];
        m_Transform_Pos[3].localPosition = actPosVector[3];
        m_Transform_Pos[4].localPosition = actPosVector[4];

        // The marker jumps to the selected act, and that act's lock overlay is hidden.
        m_Transform_SelectPoint.localPosition = m_Transform_Pos[m_SelectAct].localPosition;
        m_Object_Act_Close[m_SelectAct].SetActive(false);

        // Rewards are built last, after m_SelectAct has its final value.
        SetData();
    }

    #region Animation Function

    /// <summary>
    /// Entrance sequence: background zoom, list slide and staggered act fade-in are started
    /// together, with the fades delayed by the zoom length.
    /// </summary>
    private void SetAnimation()
    {
        SetScaleBG();
        SetMoveList();
        SetAlpha_Act();
    }

    private void SetScaleBG()
    {
        m_Tween_BG.enabled = true;
        m_Tween_BG.delay = 0.0f;
        m_Tween_BG.from = m_BG_Scale;
        m_Tween_BG.to = new Vector3(1.0f, 1.0f, 0.0f);
        m_Tween_BG.duration = m_BG_Duration;
        // ResetToBeginning makes the tween replay from m_BG_Scale on every refresh instead of
        // staying at its end value.
        m_Tween_BG.ResetToBeginning();
        m_Tween_BG.Play(true);

    }
    /// <summary>
    /// Replays the list tween with the from, to and timing already set on the component.
    /// </summary>
    private void SetMoveList()
    {
        m_Tween_ListBG.ResetToBeginning();
        m_Tween_ListBG.Play(true);

    }
    /// <summary>
    /// Each act fades from 0 to 1 over 0.5 s, starting 0.1 s after the previous one; with
    /// m_BG_Duration 1.3 the starts are 1.3, 1.4, 1.5, 1.6 and 1.7 s, and the arrow starts at 1.8
    /// s, so everything is visible by 2.3 s.
    /// </summary>
    private void SetAlpha_Act()
    {
        m_Tween_Act1.enabled = true;
        m_Tween_Act1.delay = m_BG_Duration;
        m_Tween_Act1.from = 0.0f;
        m_Tween_Act1.to = 1.0f;
        m_Tween_Act1.duration = 0.5f;
        m_Tween_Act1.ResetToBeginning();
        m_Tween_Act1.Play(true);

        m_Tween_Act2.enabled = true;
        m_Tween_Act2.delay = m_BG_Duration + 0.1f;
        m_Tween_Act2.from = 0.0f;
        m_Tween_Act2.to = 1.0f;
        m_Tween_Act2.duration = 0.5f;
        m_Tween_Act2.ResetToBeginning();
        m_Tween_Act2.Play(true);

        m_Tween_Act3.enabled = true;
        m_Tween_Act3.delay = m_BG_Duration + 0.2f;
        m_Tween_Act3.from = 0.0f;
        m_Tween_Act3.to = 1.0f;
        m_Tween_Act3.duration = 0.5f;
        m_Tween_Act3.ResetToBeginning();
        m_Tween_Act3.Play(true);

        m_Tween_Act4.enabled = true;
        m_Tween_Act4.delay = m_BG_Duration + 0.3f;
        m_Tween_Act4.from = 0.0f;
        m_Tween_Act4.to = 1.0f;
        m_Tween_Act4.duration = 0.5f;
        m_Tween_Act4.ResetToBeginning();
        m_Tween_Act4.Play(true);

        m_Tween_Act5.enabled = true;
        m_Tween_Act5.delay = m_BG_Duration + 0.4f;
        m_Tween_Act5.from = 0.0f;
        m_Tween_Act5.to = 1.0f;
        m_Tween_Act5.duration = 0.5f;
        m_Tween_Act5.ResetToBeginning();
        m_Tween_Act5.Play(true);

        m_Tween_Arrow.enabled = true;
        m_Tween_Arrow.delay = m_BG_Duration + 0.5f;
        m_Tween_Arrow.from = 0.0f;
        m_Tween_Arrow.to = 1.0f;
        m_Tween_Arrow.duration = 0.5f;
        m_Tween_Arrow.ResetToBeginning();
        m_Tween_Arrow.Play(true);
    }

    #endregion

    /// <summary>
    /// Shows the first-clear rewards of the selected act's first stage. The cleared state from
    /// GetStateClearStage is passed to every row so each row can show it.
    /// </summary>
    private void SetData()
    {
        // Set Reward Info
        {
            // e.g. chapter 1, m_SelectAct 2 → 30 + 100 + 1 = 131.
            int ServerCode = (m_SelectAct + 1) * 10 + (m_SelectChapter * 100) + 1;
            bool isFirstClear = DataManager.Instance.m_RecvStageData.GetStateClearStage(ServerCode);
            // Reward Info Set 
            stageInfo questStagetInfoData = null;
            TableManager.Get().m_StageInfoTable.GetData(ServerCode, out questStagetInfoData);
            // Without a table entry the rows keep their previous content.
            if (questStagetInfoData != null)
            {
                // A reward count of 0 skips the loop and leaves the existing rows as they were.
                for (int i = 0; i < (int)questStagetInfoData.rewardFirstClear.Count; ++i)
                {
                    // Reward Item 설정 
                    if (m_ListItem_RewardItem == null)
                    {
                        string pathReward = "UIListItem_RewardItem";

                        AssetBundleManager.LoadUI(pathReward, delegate (GameObject rewardListItem)
                        {
                            if (rewardListItem != null)
                            {
                                // Removes rows from any earlier load before the new array replaces
                                // the field.
                                DestroyRewardItems();
                                m_ListItem_RewardItem = new UIListItem_RewardItem[questStagetInfoData.rewardFirstClear.Count];
                                for (int j = 0; j < m_ListItem_RewardItem.Length; ++j)
                                {
                                    GameObject item = Object.Instantiate(rewardListItem, m_Grid.transform) as GameObject;
                                    item.transform.localScale = Vector3.one;
                                    item.name = string.Format("UIListItem_RewardItem_{0}", j);
                                    m_ListItem_RewardItem[j] = item.GetComponent<UIListItem_RewardItem>();
                                    m_ListItem_RewardItem[j].SetData(questStagetInfoData.rewardFirstClear[j], isFirstClear);
                                }
                                // Asks the grid to lay out the newly created rows.
                                m_Grid.repositionNow = true;
                            }
                        });
                        break;
                    }
                    else
                    {
                        // 없는 Item 보다 큰상황
                        if (m_ListItem_RewardItem.Length < questStagetInfoData.rewardFirstClear.Count)
                        {
                            string pathReward = "UIListItem_RewardItem";

                            AssetBundleManager.LoadUI(pathReward, delegate (GameObject rewardListItem)
                            {
                                if (rewardListItem != null)
                                {
                                    // Builds a new full array of items under the grid; items made
                                    // by an earlier load are destroyed first.
                                    DestroyRewardItems();
                                    m_ListItem_RewardItem = new UIListItem_RewardItem[questStagetInfoData.rewardFirstClear.Count];
                                    for (int j = 0; j < m_ListItem_RewardItem.Length; ++j)
                                    {
                                        GameObject item = Object.Instantiate(rewardListItem, m_Grid.transform) as GameObject;
                                        item.transform.localScale = Vector3.one;
                                        item.name = string.Format("UIListItem_RewardItem_{0}", j);
                                        m_ListItem_RewardItem[j] = item.GetComponent<UIListItem_RewardItem>();
                                        m_ListItem_RewardItem[j].SetData(questStagetInfoData.rewardFirstClear[j], isFirstClear);
                                    }
                                    m_Grid.repositionNow = true;
                                }
                            });
                            break;
                        }
                        else
                        {
                            // Runs once per reward; the last pass, with i = count - 1, leaves rows
                            // 0 to count - 1 active with data and hides the rest, e.g. 3 rewards
                            // and 5 rows → rows 3 and 4 hidden.
                            for (int j = 0; j < m_ListItem_RewardItem.Length; ++j)
                            {
                                if (i >= j)
                                {
                                    m_ListItem_RewardItem[j].gameObject.SetActive(true);
                                    m_ListItem_RewardItem[j].SetData(questStagetInfoData.rewardFirstClear[j], isFirstClear);
                                }
                                else
                                {
                                    m_ListItem_RewardItem[j].gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                }
            }
        }        
        m_Grid.enabled = true;
    }

    /// <summary>
    /// Destroys the GameObjects of the current rows but leaves the array in place; both callers
    /// assign a new array right after.
    /// </summary>
    private void DestroyRewardItems()
    {
        if (m_ListItem_RewardItem == null)
            return;
        for (int k = 0; k < m_ListItem_RewardItem.Length; ++k)
        {
            if (m_ListItem_RewardItem[k] != null)
                Destroy(m_ListItem_RewardItem[k].gameObject);
        }
    }

    /// <summary>
    /// Public entry point that starts the selection marker animation after m_MyPosition_DelayTime
    /// seconds.
    /// </summary>
    public void OnFinished_My_Position()
    {
        StartCoroutine(SetMyPosition_Animation(m_MyPosition_DelayTime));
    }

    /// <summary>
    /// Markers 2 and 3 slide across in opposite directions and fade out over the duration, while
    /// marker 1 waits one duration and then slides right. With the defaults: a 1.0 s wait, markers
    /// 2 and 3 finish 0.8 s later, and marker 1 moves from 0.8 s to 1.6 s after the wait.
    /// </summary>
    private IEnumerator SetMyPosition_Animation(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);

        m_TweenPosition_Select_1.enabled = true;
        m_TweenPosition_Select_1.from = new Vector3(-69.0f, 0.0f, 0.0f);
        m_TweenPosition_Select_1.to = new Vector3(64.0f, 0.0f, 0.0f);
        // A delay equal to the duration holds marker 1 until markers 2 and 3 have finished moving.
        m_TweenPosition_Select_1.delay = m_MyPosition_DurationTime;
        m_TweenPosition_Select_1.duration = m_MyPosition_DurationTime;
        m_TweenPosition_Select_1.ResetToBeginning();
        m_TweenPosition_Select_1.Play(true);

        m_TweenPosition_Select_2.enabled = true;
        m_TweenPosition_Select_2.from = new Vector3(86.0f, -26.0f, 0.0f);
        m_TweenPosition_Select_2.to = new Vector3(-90.0f, -26.0f, 0.00f);
        m_TweenPosition_Select_2.duration = m_MyPosition_DurationTime;
        m_TweenPosition_Select_2.ResetToBeginning();
        m_TweenPosition_Select_2.Play(true);

        m_TweenPosition_Select_3.enabled = true;
        m_TweenPosition_Select_3.from = new Vector3(-90.0f, 26.0f, 0.0f);
        m_TweenPosition_Select_3.to = new Vector3(86.0f, 26.0f, 0.0f);
        m_TweenPosition_Select_3.duration = m_MyPosition_DurationTime;
        m_TweenPosition_Select_3.ResetToBeginning();
        m_TweenPosition_Select_3.Play(true);

        m_TweenAlpha_Select_2.enabled = true;
        m_TweenAlpha_Select_2.from = 1.0f;
        m_TweenAlpha_Select_2.to = 0.0f;
        m_TweenAlpha_Select_2.duration = m_MyPosition_DurationTime;
        m_TweenAlpha_Select_2.ResetToBeginning();
        m_TweenAlpha_Select_2.Play(true);

        m_TweenAlpha_Select_3.enabled = true;
        m_TweenAlpha_Select_3.from = 1.0f;
        m_TweenAlpha_Select_3.to = 0.0f;
        m_TweenAlpha_Select_3.duration = m_MyPosition_DurationTime;
        m_TweenAlpha_Select_3.ResetToBeginning();
        m_TweenAlpha_Select_3.Play(true);
        // When marker 3's fade finishes, SetDelay fades marker 1 while it is still moving.
        m_TweenAlpha_Select_3.SetOnFinished(SetDelay);
    }

    /// <summary>
    /// Fades marker 1 from opaque to clear over m_MyPosition_DurationTime.
    /// </summary>
    void SetDelay()
    {
        m_TweenAlpha_Select_1.enabled = true;
        m_TweenAlpha_Select_1.from = 1.0f;
        m_TweenAlpha_Select_1.to = 0.0f;
        m_TweenAlpha_Select_1.duration = m_MyPosition_DurationTime;
        m_TweenAlpha_Select_1.ResetToBeginning();
        m_TweenAlpha_Select_1.Play(true);
    }



    /// <summary>
    /// Only stores the chapter; labels, acts and rewards change on the next RefreshSetting.
    /// </summary>
    public void SetSelectChapter(int chapter)
    {
        m_SelectChapter = chapter;
    }

    #region Callback
    /// <summary>
    /// Each act button re-runs the open check to reset the lock overlays, then sets m_SelectAct to
    /// its own index regardless of the loop, moves the marker there, hides that act's overlay, and
    /// reloads the text and rewards.
    /// </summary>
    public void OnButton_Act1()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

        for (int i = 0; i < m_Object_Act_Open.Length; i++)
        {
            int StageCode = (i + 1) + (m_SelectChapter * 10);
            if (DataManager.Instance.m_RecvStageData.GetStateOpenAct(StageCode) == true)
            {
                m_Object_Act_Close[i].SetActive(false);
                m_SelectAct = i;
            }
            else
            {
                m_Object_Act_Close[i].SetActive(true);
            }
        }

        // Replaces the index chosen by the loop above.
        m_SelectAct = 0;
        m_Transform_SelectPoint.localPosition = m_Transform_Pos[m_SelectAct].localPosition;
        m_Object_Act_Close[m_SelectAct].SetActive(false);

        // Act의 이름과 내용 Text 설정
        int ServerCode = m_SelectAct + 1 + (m_SelectChapter * 10);
        LanguageString nameDesc = LocalizationManager.Instance.GetTextAllValue(ServerCode, LanguageDefine.Type.Stage);
        m_Label_ActName.text = nameDesc.name;
        m_Label_ActDesc.text = nameDesc.desc;
        SetData();
    }

    /// <summary>
    /// Same steps as OnButton_Act1 for the second act, index 1.
    /// </summary>
    public void OnButton_Act2()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

        for (int i = 0; i < m_Object_Act_Open.Length; i++)
        {
            int StageCode = (i + 1) + (m_SelectChapter * 10);
            if (DataManager.Instance.m_RecvStageData.GetStateOpenAct(StageCode) == true)
            {
                m_Object_Act_Close[i].SetActive(false);
                m_SelectAct = i;
            }
            else
            {
                m_Object_Act_Close[i].SetActive(true);
            }
        }

        m_SelectAct = 1;
        m_Transform_SelectPoint.localPosition = m_Transform_Pos[m_SelectAct].localPosition;
        m_Object_Act_Close[m_SelectAct].SetActive(false);

        // Act의 이름과 내용 Text 설정
        int ServerCode = m_SelectAct + 1 + (m_SelectChapter * 10);
        LanguageString nameDesc = LocalizationManager.Instance.GetTextAllValue(ServerCode, LanguageDefine.Type.Stage);
        m_Label_ActName.text = nameDesc.name;
        m_Label_ActDesc.text = nameDesc.desc;
        SetData();
    }

    /// <summary>
    /// Same steps as OnButton_Act1 for the third act, index 2.
    /// </summary>
    public void OnButton_Act3()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

        for (int i = 0; i < m_Object_Act_Open.Length; i++)
        {
            int StageCode = (i + 1) + (m_SelectChapter * 10);
            if (DataManager.Instance.m_RecvStageData.GetStateOpenAct(StageCode) == true)
            {
                m_Object_Act_Close[i].SetActive(false);
                m_SelectAct = i;
            }
            else
            {
                m_Object_Act_Close[i].SetActive(true);
            }
        }

        m_SelectAct = 2;
        m_Transform_SelectPoint.localPosition = m_Transform_Pos[m_SelectAct].localPosition;
        m_Object_Act_Close[m_SelectAct].SetActive(false);

        // Act의 이름과 내용 Text 설정
        int ServerCode = m_SelectAct + 1 + (m_SelectChapter * 10);
        LanguageString nameDesc = LocalizationManager.Instance.GetTextAllValue(ServerCode, LanguageDefine.Type.Stage);
        m_Label_ActName.text = nameDesc.name;
        m_Label_ActDesc.text = nameDesc.desc;
        SetData();
    }

    /// <summary>
    /// Same steps as OnButton_Act1 for the fourth act, index 3.
    /// </summary>
    public void OnButton_Act4()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

        for (int i = 0; i < m_Object_Act_Open.Length; i++)
        {
            int StageCode = (i + 1) + (m_SelectChapter * 10);
            if (DataManager.Instance.m_RecvStageData.GetStateOpenAct(StageCode) == true)
            {
                m_Object_Act_Close[i].SetActive(false);
                m_SelectAct = i;
            }
            else
            {
                m_Object_Act_Close[i].SetActive(true);
            }
        }

        m_SelectAct = 3;
        m_Transform_SelectPoint.localPosition = m_Transform_Pos[m_SelectAct].localPosition;
        m_Object_Act_Close[m_SelectAct].SetActive(false);

        // Act의 이름과 내용 Text 설정
        int ServerCode = m_SelectAct + 1 + (m_SelectChapter * 10);
        LanguageString nameDesc = LocalizationManager.Instance.GetTextAllValue(ServerCode, LanguageDefine.Type.Stage);
        m_Label_ActName.text = nameDesc.name;
        m_Label_ActDesc.text = nameDesc.desc;
        SetData();
    }

    /// <summary>
    /// Same steps as OnButton_Act1 for the fifth act, index 4.
    /// </summary>
    public void OnButton_Act5()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

        for (int i = 0; i < m_Object_Act_Open.Length; i++)
        {
            int StageCode = (i + 1) + (m_SelectChapter * 10);
            if (DataManager.Instance.m_RecvStageData.GetStateOpenAct(StageCode) == true)
            {
                m_Object_Act_Close[i].SetActive(false);
                m_SelectAct = i;
            }
            else
            {
                m_Object_Act_Close[i].SetActive(true);
            }
        }

        m_SelectAct = 4;
        m_Transform_SelectPoint.localPosition = m_Transform_Pos[m_SelectAct].localPosition;
        m_Object_Act_Close[m_SelectAct].SetActive(false);

        // Act의 이름과 내용 Text 설정
        int ServerCode = m_SelectAct + 1 + (m_SelectChapter * 10);
        LanguageString nameDesc = LocalizationManager.Instance.GetTextAllValue(ServerCode, LanguageDefine.Type.Stage);
        m_Label_ActName.text = nameDesc.name;
        m_Label_ActDesc.text = nameDesc.desc;
        SetData();
    }

    public void OnButton_BattleStart()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

        // e.g. chapter 3, first act → 300 + 10 + 1 = 311.
        int stageCode = m_SelectChapter * 100 + (m_SelectAct + 1) * 10 + 1;
        if (stageCode == 0)
        {
            UI.OpenMessageBox(10000, 20052, true);
            return;
        }

        // The request carries the deck the user currently has in use.
        int deckGroupCode = DataManager.Instance.m_RecvUserData.m_nUsedDeck;

        WebPacketManager.Instance.Send_Pack_StageEnter(stageCode, deckGroupCode);
    }

    /// <summary>
    /// Recomputes the stage code from the same fields as OnButton_BattleStart, so m_SelectChapter
    /// and m_SelectAct must not change before this runs.
    /// </summary>
    public void Callback_BattleStart()
    {
        // Select Stage Deck Info
        int serverCode = m_SelectChapter * 100 + (m_SelectAct + 1) * 10 + 1;

        // Both the PVE deck info and the result data get this code before the scene loads.
        DataManager.Instance.m_RecvDeckData.SetPVEDeckInfo_StageCode(serverCode);

        DataManager.Instance.m_GameResultData.m_pveStageCode = serverCode;
        GameSceneManager.Instance.LoadScene("ScenePVE");
    }

    /// <summary>
    /// Returns to the world map panel and hides this one.
    /// </summary>
    public override void OnButtonClose()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

        UI.SetVisiblePanel<UIPanel_PVEWorldMap>(true);
        SetVisible(false);
    }

    public void OnButton_Help()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

        UI.SetVisiblePanel<UIPanel_Percent>(true, delegate (UIPanel_Percent panel)
        {
            if (panel != null)
            {
                panel.ViewHelp(9150006);
            }
        });
    }
    #endregion


    // Cutscene
    public bool IsPlayCutPrologue()
    {
        // Reading this also consumes it: for chapters 1 to 5 a flag of 0 is set to 1 and true is
        // returned, so a second call returns false; other chapters always return false.
        bool isPlay = false;

        switch (m_SelectChapter)
        {
            case 1:
                if (OptionManager.CUT_Prologue_1 == 0)
                {
                    OptionManager.CUT_Prologue_1 = 1;
                    isPlay = true;
                }
                else
                {
                    isPlay = false;
                }
                break;
            case 2:
                if(OptionManager.CUT_Prologue_2 == 0)
                {
                    OptionManager.CUT_Prologue_2 = 1;
                    isPlay = true;
                }
                else
                {
                    isPlay = false;
                }
                break;
            case 3:
                if(OptionManager.CUT_Prologue_3 == 0)
                {
                    OptionManager.CUT_Prologue_3 = 1;
                    isPlay = true;
                }
                else
                {
                    isPlay = false;
                }
                break;
            case 4:
                if (OptionManager.CUT_Prologue_4 == 0)
                {
                    OptionManager.CUT_Prologue_4 = 1;
                    isPlay = true;
                }
                else
                {
                    isPlay = false;
                }
                break;
            case 5:
                if (OptionManager.CUT_Prologue_5 == 0)
                {
                    OptionManager.CUT_Prologue_5 = 1;
                    isPlay = true;
                }
                else
                {
                    isPlay = false;
                }
                break;
            default:
                break;
        }

        return isPlay;
    }

    /// <summary>
    /// Creates fresh data holders, picks the chapter's prefab (chapter 3 → index 2, produce_1009),
    /// loads all data, then starts playback. LoadCutsceneProduceData needs the manager and
    /// dictionary created here.
    /// </summary>
    public void PlayCutscene()
    {
        m_allProduceDataList = new System.Collections.Generic.Dictionary<int, ProduceData>();
        m_selectProduceDataList = new System.Collections.Generic.Dictionary<int, ProduceData>();
        m_produceManager = new ProduceEventDataManager();
        m_allProduceDataList.Clear();
        m_selectProduceDataList.Clear();

        m_producePlayIndex = m_SelectChapter - 1;

        LoadCutsceneProduceData();
        PlayCutscene_Start();
    }
    /// <summary>
    /// Spawns the cutscene prefab under UI.Root, gives it only the data whose produce name matches,
    /// and wires its finish to PlayCutscene_End.
    /// </summary>
    public void PlayCutscene_Start()
    {
        // Any earlier instance is destroyed first so only one cutscene object exists.
        if (m_cutProduceObject != null)
        {
            Destroy(m_cutProduceObject);
            m_cutProduceObject = null;
        }
        m_cutProduceObject = Resources.Load(STATIC.STRPATH_PRODUCE_RSC + m_cutSceneProduceString[m_producePlayIndex]) as GameObject;

        // The field held the prefab; from here on it holds the spawned copy.
        m_cutProduceObject = (GameObject)Instantiate(m_cutProduceObject);

        m_cutProduceObject.transform.parent = UI.Root.transform;
        m_cutProduceObject.transform.localPosition = Vector3.zero;
        m_cutProduceObject.transform.localScale = Vector3.one;
        m_cutProduceObject.name = m_cutSceneProduceString[m_producePlayIndex];

        foreach (var produceData in m_allProduceDataList)
        {
            if (produceData.Value._produceName == m_cutSceneProduceString[m_producePlayIndex])
            {
                m_selectProduceDataList.Add(produceData.Key, produceData.Value);
            }
        }

        ProduceEvent produceEvent = m_cutProduceObject.GetComponent<ProduceEvent>();
        // Bound by method name, so renaming PlayCutscene_End breaks the callback.
        produceEvent.onProduceFinish = new EventDelegate(this, "PlayCutscene_End");
        produceEvent.InitProduceInfo(m_selectProduceDataList);
        produceEvent.PlayProduce();
    }
    /// <summary>
    /// Releases the cutscene data and destroys the spawned instance; no entrance tweens are started
    /// here.
    /// </summary>
    public void PlayCutscene_End()
    {
        m_selectProduceDataList.Clear();
        m_selectProduceDataList = null;
        m_allProduceDataList = null;
        m_produceManager = null;

        if (m_cutProduceObject != null)
        {
            Destroy(m_cutProduceObject);
            m_cutProduceObject = null;
        }
    }


    /// <summary>
    /// Reads the full produce list from the binary file and keys it by _dataID; Dictionary.Add
    /// throws if two entries share an id.
    /// </summary>
    public void LoadCutsceneProduceData()
    {
        string produceListDataPath = STATIC.STRPATH_PRODUCE_RSC + "produceData";
        System.Collections.Generic.List<ProduceData> produceData = new System.Collections.Generic.List<ProduceData>();

        // Replaces the empty list created above.
        produceData = m_produceManager.BinaryDeserializeList<ProduceData>(produceListDataPath);
        for (int i = 0; i < produceData.Count; i++)
        {
            m_allProduceDataList.Add(produceData[i]._dataID, produceData[i]);
        }
    }
}

/*
 * Drives a popup that shows one exploration chapter either in progress or finished. SetData picks
 * the layout from its flag, reads the chapter's exploration record from DataManager and its reward
 * list from the chapter table, and fills the title, hero deck, gauge, remaining time and up to
 * three reward icons. OnUpdate keeps the gauge and countdown current while the in-progress time
 * object is active, and calls SetData(false, ...) once the end time is reached. The cancel and
 * complete buttons send the matching packet for the chapter stored in m_chp_index, so SetData must
 * run before either button is used.
 */
using UnityEngine;


/// <summary> ui panel - explore popup </summary>

public class UIPanel_Explore_PopUP : UI_Panel
{
    public UILabel m_Label_Title;
    public UILabel m_Label_Title2;

    public GameObject m_Object_Bg_Ing;
    public GameObject m_Object_Bg_End;
    public Transform m_Move_Transform;

    public GameObject m_Object_Rewards_Ing;
    public GameObject m_Object_Rewards_End;

    public UIGrid m_Grid_Rewards_Ing;
    public UIGrid m_Grid_Rewards_End;

    /// <summary>
    /// Reward slot arrays are parallel and indexed by reward position: the plain arrays show the
    /// ids 101 and 6900002, the arrays ending in _e show equipment rewards with their own
    /// background and frame. The padding loops in SetData touch indexes up to 2, so each array
    /// needs at least three entries.
    /// </summary>
    public UISprite[] m_Sprite_Rewards_Ing;
    public UISprite[] m_Sprite_Rewards_Ing_e;
    public UISprite[] m_Sprite_Frame_Ing;
    public UISprite[] m_Sprite_Frame_Ing_e;
    public UISprite[] m_Sprite_Rewardsbg_Ing;
    public UISprite[] m_Sprite_Rewardsbg_Ing_e;

    public UISprite[] m_Sprite_Rewards_End;
    public UISprite[] m_Sprite_Rewards_End_e;
    public UISprite[] m_Sprite_Frame_End;
    public UISprite[] m_Sprite_Frame_End_e;
    public UISprite[] m_Sprite_Rewardsbg_End;
    public UISprite[] m_Sprite_Rewardsbg_End_e;

    public UILabel[] m_Label_Rewards;
    public UILabel[] m_Label_Rewards_e;

    public UISprite m_Sprite_Gauge;
    public UILabel m_Label_Guage;

    public UILabel m_Label_Time;
    public GameObject m_Object_Time_Ing;
    public GameObject m_Object_Time_End;

    public UIGrid m_Grid_Hero;
    public UISlot_DeckHero m_SlotDeckHero;

    public RecvDeckInfo myDeck;

    private bool m_isInvalidateState = false;

    public TweenScale m_TweenScale_BG;

    /// <summary>
    /// One-based chapter number set by SetData and reused by OnUpdate and both buttons; chapter 3
    /// reads explores[2].
    /// </summary>
    private int m_chp_index;
    private bool m_Update;

    /// <summary>
    /// Registers the panel with UI and sets up its fade.
    /// </summary>
    protected override void OnAwake()
    {
		UI.AddPanel(this);
		EnableFade(0.2f, 0.0f);
	}

    /// <summary>
    /// Sets the flag first so RefreshSetting gets past its early return.
    /// </summary>
    protected override void OnInvalidate()
    {
        m_isInvalidateState = true;
        RefreshSetting();
    }

    private void ResetSetting()
    {
       
    }

    /// <summary>
    /// Clears the invalidate flag before calling Invalidate, and restarts the background tween each
    /// time the panel is enabled.
    /// </summary>
    private void OnEnable()
    {
        ResetSetting();

        m_isInvalidateState = false;
        Invalidate();
        StartAnimation();
    }

    public void StartAnimation()
    {
        // ResetToBeginning before Play(true) makes the scale tween replay from its start on every
        // call instead of resuming.
        m_TweenScale_BG.enabled = true;
        m_TweenScale_BG.ResetToBeginning();
        m_TweenScale_BG.Play(true);
    }

    private void RefreshSetting()
    {
        if (m_isInvalidateState == false)
            return;
    }

    /// <summary>
    /// The hero list is read from info inside a callback handed to SetData_DeckHero, so the refresh
    /// runs whenever the slot invokes it; with no slot assigned nothing happens.
    /// </summary>
    public void SetDeckInfo(RecvDeckInfo info)
    {
        if (m_SlotDeckHero != null)
        {
            m_SlotDeckHero.SetData_DeckHero(delegate ()
            {
                m_SlotDeckHero.Refresh_DeckHero(info.GetHeroList());
            });
        }
    }

    public void SetData(bool ing, int chapter)
    {
        m_chp_index = chapter;

        // A chapter below 1 or above the explores count makes this index fall outside the
        // collection and throw before any UI changes.
        ExploreInfo info = DataManager.Instance.m_RecvExploreInfo.explores[m_chp_index - 1];
        m_Label_Title.text = string.Format("CHAPTER.{0}", m_chp_index);
        m_Label_Title2.text = string.Format("CHAPTER.{0}", m_chp_index);

        // Rebuilds the deck from the record's hrs each call, so the hero slots follow the server
        // data and not a previous chapter.
        myDeck = new RecvDeckInfo(info.hrs);
        SetDeckInfo(myDeck);

        m_Grid_Hero.enabled = true;
        if (ing == true)
        {
            //UI
            m_Object_Bg_End.SetActive(false);
            m_Object_Bg_Ing.SetActive(true);
            // The in-progress layout shifts the moving content down 33 units; the finished layout
            // puts it back at 0.
            m_Move_Transform.localPosition = new Vector3(0, -33);

            //게이즈 계산
            System.DateTime ss = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(info.st);
            System.DateTime ee = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(info.et);

            System.TimeSpan front = ee.Subtract(DataManager.Instance.m_RecvSystemData.GetEpochtime());

            long start_time = ss.Ticks;
            long end_time = ee.Ticks;
            long current_time = DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks();

            // Fraction of the start-to-end span already covered: with start 1000, end 1600 and
            // current 1300 in the same units, per is 300/600 = 0.5, the gauge fills half and the
            // label reads "50%" after truncation.
            float per = (float)(current_time - start_time) / (float)(end_time - start_time);

            m_Sprite_Gauge.fillAmount = per;
            m_Label_Guage.text = string.Format("{0}%", (int)(per * 100));

            //남은시간 갱신
            string time_string = "[f2b97f]" + LocalizationManager.Instance.GetTextValue(2420) + " :[-] ";


            // Shows the two largest nonzero units: 1 day 3 hours passes Days=1 and Hours=3 to text
            // 2406, 45 minutes 10 seconds passes 45 and 10 to text 2408, and under a minute passes
            // only Seconds to text 2409.
            if (front.Days > 0)
            {
                time_string += string.Format(LocalizationManager.Instance.GetTextValue(2406), front.Days, front.Hours);
            }
            else if (front.Hours > 0)
            {
                time_string += string.Format(LocalizationManager.Instance.GetTextValue(2407), front.Hours, front.Minutes);
            }
            else if (front.Minutes > 0)
            {
                time_string += string.Format(LocalizationManager.Instance.GetTextValue(2408), front.Minutes, front.Seconds);
            }
            else
            {
                time_string += string.Format(LocalizationManager.Instance.GetTextValue(2409), front.Seconds);
            }
            m_Label_Time.text = time_string;

            //보상 아이템 갱신
            m_Object_Rewards_Ing.SetActive(true);
            m_Object_Rewards_End.SetActive(false);

            m_Object_Time_Ing.SetActive(true);
            m_Object_Time_End.SetActive(false);

            chapterInfo data;
            if (TableManager.Get().m_ChapterInfoTable.GetData(m_chp_index, out data))
            {

                // The ids 101 and 6900002 get fixed icons in the plain slot; any other id is
                // looked up in the equipment table and shown in the _e slot with a background and
                // frame named from its grade.
                for (int i = 0; i < data.exploreRewardUI.Count; i++)
                {
                    if (data.exploreRewardUI[i] == 101)
                    {
                        m_Sprite_Rewards_Ing[i].gameObject.SetActive(true);
                        m_Sprite_Rewards_Ing_e[i].gameObject.SetActive(false);
                        m_Sprite_Rewards_Ing[i].spriteName = "Icon_Gold";                      
                    }
                    else if (data.exploreRewardUI[i] == 6900002)
                    {
                        m_Sprite_Rewards_Ing[i].gameObject.SetActive(true);
                        m_Sprite_Rewards_Ing_e[i].gameObject.SetActive(false);
                        m_Sprite_Rewards_Ing[i].spriteName = "Explore_Item_Default";
                    }
                    else
                    {
                        m_Sprite_Rewards_Ing_e[i].gameObject.SetActive(true);
                        m_Sprite_Rewards_Ing[i].gameObject.SetActive(false);

                        equipInfo data2;
                        if (TableManager.Get().m_EquipInfoTable.GetData(data.exploreRewardUI[i], out data2))
                        {
                            m_Sprite_Rewards_Ing_e[i].spriteName = data2.icon;

                            m_Sprite_Rewardsbg_Ing_e[i].spriteName = "Item_Bg_" + data2.grade;
                            m_Sprite_Frame_Ing_e[i].spriteName = "Weapone_Frame_" + data2.grade;
                        }
                        else
                            m_Sprite_Rewards_Ing_e[i].gameObject.SetActive(false);
                    }
                }

                
                // Hides the slots past the reward count up to three; with two rewards only slot 2
                // is hidden in both arrays, with three the loop does nothing.
                for (int i = data.exploreRewardUI.Count; i < 3; i++)
                {
                    m_Sprite_Rewards_Ing[i].gameObject.SetActive(false);
                    m_Sprite_Rewards_Ing_e[i].gameObject.SetActive(false);
                }

                // If the chapter is missing from the table, the reward sprites keep whatever state
                // they had before.
                m_Grid_Rewards_Ing.enabled = true;
            }



        }
        else
        {


            m_Object_Bg_End.SetActive(true);
            m_Object_Bg_Ing.SetActive(false);
            m_Move_Transform.localPosition = new Vector3(0, 0);

            m_Object_Rewards_Ing.SetActive(false);
            m_Object_Rewards_End.SetActive(true);

            m_Object_Time_Ing.SetActive(false);
            m_Object_Time_End.SetActive(true);

            // A finished exploration always shows a full gauge and 100% with no time calculation.
            m_Sprite_Gauge.fillAmount = 1;
            m_Label_Guage.text = "100%";

            chapterInfo data;
            if (TableManager.Get().m_ChapterInfoTable.GetData(m_chp_index, out data))
            {

                // Same id rules as the in-progress branch, written into the End arrays.
                for (int i = 0; i < data.exploreRewardUI.Count; i++)
                {
                    if (data.exploreRewardUI[i] == 101)
                    {
                        m_Sprite_Rewards_End[i].gameObject.SetActive(true);
                        m_Sprite_Rewards_End_e[i].gameObject.SetActive(false);
                        m_Sprite_Rewards_End[i].spriteName = "Icon_Gold";
                    }
                    else if (data.exploreRewardUI[i] == 6900002)
                    {
                        m_Sprite_Rewards_End[i].gameObject.SetActive(true);
                        m_Sprite_Rewards_End_e[i].gameObject.SetActive(false);
                        m_Sprite_Rewards_End[i].spriteName = "Explore_Item_Default";
                    }
                    else
                    {
                        m_Sprite_Rewards_End_e[i].gameObject.SetActive(true);
                        m_Sprite_Rewards_End[i].gameObject.SetActive(false);

                        equipInfo data2;
                        if (TableManager.Get().m_EquipInfoTable.GetData(data.exploreRewardUI[i], out data2))
                        {
                            m_Sprite_Rewards_End_e[i].spriteName = data2.icon;

                            m_Sprite_Rewardsbg_End_e[i].spriteName = "Item_Bg_" + data2.grade;
                            m_Sprite_Frame_End_e[i].spriteName = "Weapone_Frame_" + data2.grade;
                        }
                        else
                            m_Sprite_Rewards_End_e[i].gameObject.SetActive(false);
                    }
                }


                for (int i = data.exploreRewardUI.Count; i < 3; i++)
                {
                    m_Sprite_Rewards_End[i].gameObject.SetActive(false);
                    m_Sprite_Rewards_End_e[i].gameObject.SetActive(false);
                }

                m_Grid_Rewards_End.enabled = true;
            }
        }
    }

    public void OnButton_Cancel()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        // The message box reports the player's choice in state: true sends the cancel packet for
        // this chapter, false makes the panel visible again and rebuilds it in the in-progress
        // layout for the same chapter.
        UI.OpenMessageBox(2400, 2414, false, true, (state) =>
        {
            if (state)
            {
                //패킷처리
                WebPacketManager.Instance.Send_Packet_Explore_Cancel(m_chp_index);
            }
            else
            {
                UI.SetVisiblePanel<UIPanel_Explore_PopUP>(true, panel => { panel.SetData(true, m_chp_index); });

            }


        });



    }

    public void OnButton_Complete()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        // Sends the complete packet and hides the panel right away without waiting for a reply.
        WebPacketManager.Instance.Send_Packet_Explore_Complete(m_chp_index);
        SetVisible(false);
    }


    public void OnButton_RewardHelp()
    {
        UI.OpenToastNotice(2432);
    }

    /// <summary>
    /// Seconds added up by OnUpdate; the refresh runs whenever at least one second has accumulated.
    /// </summary>
    float currTime = 0;
    protected override void OnUpdate()
    {
        currTime += Time.deltaTime;

        if (currTime >= 1.0f)
        {
            // The active time object marks the in-progress layout; once SetData(false, ...)
            // deactivates it, later updates skip the recalculation.
            if (m_Object_Time_Ing.activeSelf)
            {
                ExploreInfo info = DataManager.Instance.m_RecvExploreInfo.explores[m_chp_index - 1];

                //게이즈 계산
                System.DateTime ss = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(info.st);
                System.DateTime ee = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(info.et);

                System.TimeSpan front = ee.Subtract(DataManager.Instance.m_RecvSystemData.GetEpochtime());

                long start_time = ss.Ticks;
                long end_time = ee.Ticks;
                long current_time = DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks();

                // When the end time is reached, the popup switches to the finished layout instead
                // of drawing a gauge above 100%.
                if (end_time <= current_time)
                {
                    //상태 바껴야함
                    SetData(false, m_chp_index);
                }
                else
                {

                    // Same gauge and countdown formulas as in SetData, so both paths give the same
                    // text for the same time.
                    float per = (float)(current_time - start_time) / (float)(end_time - start_time);

                    m_Sprite_Gauge.fillAmount = per;
                    m_Label_Guage.text = string.Format("{0}%", (int)(per * 100));

                    //남은시간 갱신
                    string time_string = "[f2b97f]" + LocalizationManager.Instance.GetTextValue(2420) + " :[-] ";


                    if (front.Days > 0)
                    {
                        time_string += string.Format(LocalizationManager.Instance.GetTextValue(2406), front.Days, front.Hours);
                    }
                    else if (front.Hours > 0)
                    {
                        time_string += string.Format(LocalizationManager.Instance.GetTextValue(2407), front.Hours, front.Minutes);
                    }
                    else if (front.Minutes > 0)
                    {
                        time_string += string.Format(LocalizationManager.Instance.GetTextValue(2408), front.Minutes, front.Seconds);
                    }
                    else
                    {
                        time_string += string.Format(LocalizationManager.Instance.GetTextValue(2409), front.Seconds);
                    }
                    m_Label_Time.text = time_string;

                }


            }

        }
    }
}

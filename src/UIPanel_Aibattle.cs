/*
 * Fills the AI battle screen from DataManager.Instance.m_RecvAibattleInfo and table data: a random
 * background, the remaining time, up to three reward icons, held buffs and one grid cell per stage
 * of the current mode. SetData does the filling, resetting the scroll view and the grid first;
 * when the info's retry flag is set it then opens UIPanel_DeckMode_AI with the stage taken from
 * m_PVPEnemyInfo. OnUpdate rewrites the remaining time label about once a second. The buttons go
 * back to the main UI, open a help view, or show a toast.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIPanel_Aibattle : UI_Panel
{
    public UIReuseGrid m_Grid_AiBattle;
    public UIPanel m_ScrollView;
    public UILabel[] m_Label_Buffs;
    public UILabel m_Label_RemainTime;
    public UISprite[] m_Sprite_Rewards;
    public UISprite[] m_Sprite_Rewards2;
    public UISprite[] m_Sprite_Rewards2bg;
    public UISprite[] m_Sprite_Rewards2fr;
    public GameObject[] m_Object_Hero;
    public GameObject[] m_Object_Rewards2;
    public GameObject m_RemainTime;
    public UITexture m_Texture;
    public UIGrid m_Grid_Reward;
    public UIMainUI_Topbar m_topbar;

    /// <summary>
    /// Cleared in OnEnable before Invalidate and set in OnInvalidate; RefreshSetting returns early
    /// while it is false.
    /// </summary>
    private bool m_isInvalidateState = false;
    /// <summary>
    /// Seconds gathered since the remaining time label was last rewritten in OnUpdate.
    /// </summary>
    private float currTime;
    private bool m_Update = false;

    protected override void OnAwake()
    {
        UI.AddPanel(this);
		EnableFade ( 0.2f, 0 );
    }

    protected override void OnInvalidate()
    {
        m_isInvalidateState = true;
        RefreshSetting();
    }

    /// <summary>
    /// The top bar is set up again on every activation, before the invalidation call.
    /// </summary>
    void OnEnable()
    {
        m_topbar.SetData(false);
        m_isInvalidateState = false;
        Invalidate();
    }

    void RefreshSetting()
    {
        if (m_isInvalidateState == false)
            return;
    }

    /// <summary>
    /// Zeroes the SpringPanel strength before moving the scroll view, then puts the panel at a
    /// fixed local position with zero clip offset so the stage list starts from the same place on
    /// each SetData.
    /// </summary>
    public void ResetPos()
    {
        if (m_ScrollView == null)
            return;
        SpringPanel springPanel = m_ScrollView.GetComponent<SpringPanel>();
        if (springPanel != null)
        {
            springPanel.strength = 0;
        }
        m_ScrollView.transform.localPosition = new Vector3(338.0f, 21.5f, 0f);
        m_ScrollView.clipOffset = new Vector2(0f, 0f);
    }

    public void SetData()
    {
        m_topbar.SetData(false);
        // 랜덤배경

        int rand = (int)(UnityEngine.Random.value * 3);
		// Random.value can return exactly 1, which gives 3; this folds it into 2, so the index is
		// 0, 1 or 2 (0.5 gives 1, 1.0 gives 2).
		if ( rand == 3 ) rand--;

        // With asset bundles the texture is set in a callback when loading ends; otherwise
        // Resources.Load sets it right away.
        if (ResourceManager.Get().m_UseAssetBundle)
            AssetBundleManager.LoadTexture(string.Format("Ai_Battle_Character_BG{0}", rand), (tex) => { m_Texture.mainTexture = tex; });
        else
        {
            Texture tex = Resources.Load("Texture/Texture/" + string.Format("Ai_Battle_Character_BG{0}", rand)) as Texture;
            m_Texture.mainTexture = tex;
        }

        // 리스트
        m_Grid_AiBattle.ClearItem(true);
        ResetPos();

        // 종료시간 표시
        m_Label_RemainTime.text = DataManager.Instance.m_RecvAibattleInfo.GetEndTime();
        // Width is an int, so the halving truncates: a width of 101 gives 50 and an x of 5.3 - 50
        // = -44.7, keeping the label and its container centred about the same point as the text
        // length changes.
        m_RemainTime.transform.localPosition = new Vector3(5.3f - m_Label_RemainTime.width / 2, 1f);

        // 중단보상
        sModeInfo sModeInfoData;
        Recv_Smode sMode = DataManager.Instance.m_RecvAibattleInfo.m_Smode;
        // The mode info is looked up by the ct of the received mode; its code filters stages below
        // and its rewardUI fills the reward slots.
        TableManager.Get().m_sModeInfoTable.GetData(sMode.ct, out sModeInfoData);

        List<long> icons = sModeInfoData.rewardUI;
        for (int i = 0; i < icons.Count; i++)
        {
            // This one reward value shows the hero object in place of an icon; the next branch
            // covers codes found in the equip table, and the last one any other code.
            if (icons[i] == 6900001)
            {
                m_Sprite_Rewards[i].gameObject.SetActive(false);
                m_Object_Rewards2[i].SetActive(false);
                m_Object_Hero[i].SetActive(true);
            }
            else if (TableManager.Get().m_EquipInfoTable.GetData(icons[i], out equipInfo equip))
            {
                m_Sprite_Rewards[i].gameObject.SetActive(false);
                m_Object_Rewards2[i].SetActive(true);
                m_Object_Hero[i].SetActive(false);

                // Background and frame names carry the equip grade, so grade 3 gives "Item_Bg_3"
                // and "Weapone_Frame_3".
                m_Sprite_Rewards2[i].spriteName = equip.icon;
                m_Sprite_Rewards2bg[i].spriteName = "Item_Bg_" + equip.grade;
                m_Sprite_Rewards2fr[i].spriteName = "Weapone_Frame_" + equip.grade;
            }
            else
            {
                m_Sprite_Rewards[i].gameObject.SetActive(true);
                m_Object_Rewards2[i].SetActive(false);
                m_Object_Hero[i].SetActive(false);

                string icon = CommonDefine.UI.GetAibattleIconName(icons[i]);
                m_Sprite_Rewards[i].spriteName = icon;

            }
        }
        // Hides every object of the slots past the reward count, up to three; with two rewards
        // only slot 2 is hidden.
        for (int i = icons.Count; i < 3; i++)
        {
            m_Sprite_Rewards[i].gameObject.SetActive(false);
            m_Object_Rewards2[i].SetActive(false);
            m_Object_Hero[i].SetActive(false);
        }
        m_Grid_Reward.enabled = true;



        // 보유버프
        List<int> bf = DataManager.Instance.m_RecvAibattleInfo.m_Smbuff.bf;
        // No buffs shows only the third label; one or two buffs each get their own label; three
        // are joined with line breaks into the first label. A count above three leaves the labels
        // as they were.
        if (bf.Count == 0)
        {
            m_Label_Buffs[0].gameObject.SetActive(false);
            m_Label_Buffs[1].gameObject.SetActive(false);
            m_Label_Buffs[2].gameObject.SetActive(true);
        }
        else if (bf.Count == 1)
        {
            m_Label_Buffs[0].gameObject.SetActive(true);
            m_Label_Buffs[1].gameObject.SetActive(false);
            m_Label_Buffs[2].gameObject.SetActive(false);
            m_Label_Buffs[0].text = LocalizationManager.Instance.GetTextValue(bf[0], LanguageDefine.Type.Skill, LanguageDefine.StringType.desc);
        }
        else if (bf.Count == 2)
        {
            m_Label_Buffs[0].gameObject.SetActive(true);
            m_Label_Buffs[1].gameObject.SetActive(true);
            m_Label_Buffs[2].gameObject.SetActive(false);
            m_Label_Buffs[0].text = LocalizationManager.Instance.GetTextValue(bf[0], LanguageDefine.Type.Skill, LanguageDefine.StringType.desc);
            m_Label_Buffs[1].text = LocalizationManager.Instance.GetTextValue(bf[1], LanguageDefine.Type.Skill, LanguageDefine.StringType.desc);
        }
        else if (bf.Count == 3)
        {
            m_Label_Buffs[0].gameObject.SetActive(true);
            m_Label_Buffs[1].gameObject.SetActive(false);
            m_Label_Buffs[2].gameObject.SetActive(false);
            m_Label_Buffs[0].text = LocalizationManager.Instance.GetTextValue(bf[0], LanguageDefine.Type.Skill, LanguageDefine.StringType.desc) + "\n"
                + LocalizationManager.Instance.GetTextValue(bf[1], LanguageDefine.Type.Skill, LanguageDefine.StringType.desc) + "\n"
                + LocalizationManager.Instance.GetTextValue(bf[2], LanguageDefine.Type.Skill, LanguageDefine.StringType.desc);
        }

        // stage 정보
        List<int> CTStageList = new List<int>();
        // Stage codes are the table keys whose deckCategoryCode matches the mode code, taken in
        // the dictionary's enumeration order; that order sets the cell index i.
        Dictionary<long, sModeStageInfo> table = TableManager.Get().m_sModeStageInfoTable.dataMap;
        foreach (KeyValuePair<long, sModeStageInfo> data in table)
        {
            if (data.Value.deckCategoryCode == sModeInfoData.code)
                CTStageList.Add((int)data.Key);
        }
        for (int i = 0; i < CTStageList.Count; i++)
        {
            List<int> heroes = new List<int>();
            // Heroes are stored flat, three per stage: stage 1 reads uh[3], uh[4] and uh[5], and
            // only when sc[1] > 0 and uh holds at least six entries; otherwise the cell gets an
            // empty list.
            if (i < sMode.sc.Count && sMode.sc[i] > 0 && i * 3 + 2 < sMode.uh.Count)
            {
                heroes.Add(sMode.uh[i * 3]);
                heroes.Add(sMode.uh[i * 3 + 1]);
                heroes.Add(sMode.uh[i * 3 + 2]);
            }
            // Each cell takes its index, stage code, hero list and the sc and sr entries at that
            // index.
            UIListItem_AibattleCellData data = new UIListItem_AibattleCellData(
                i, CTStageList[i], heroes, sMode.sc[i], sMode.sr[i]
                );
            m_Grid_AiBattle.AddItem(data);
        }
        m_Grid_AiBattle.UpdateAllCellData();


        // ai 덱 설정
        if (DataManager.Instance.m_RecvAibattleInfo.retry)
        {
            // The deck panel's selected_code is set inside the callback, after the panel is made
            // visible.
            UI.SetVisiblePanel<UIPanel_DeckMode_AI>(true, (panel) =>
            {
                panel.selected_code = DataManager.Instance.m_PVPEnemyInfo.m_Stage;
            });
        }
    }

    public void OnButton_Back()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Cancel);

        // This panel hides itself only when the callback receives a main UI panel that is not
        // null.
        UI.SetVisiblePanel<UIPanel_MainUI>(true, (panel) =>
        {
            if (panel != null)
            {
                SetVisible(false);
            }
        });
    }

    public void OnButton_Help()
    {
        UI.SetVisiblePanel<UIPanel_Percent>(true, (panel) =>
        {
            if (panel != null)
                panel.ViewHelp(9150012);
        });
    }

    public void OnButton_RewardHelp()
    {
        UI.OpenToastNotice(2327);
    }

    /// <summary>
    /// Resetting the timer to zero rather than subtracting means each refresh comes on the first
    /// frame after a full second has passed since the last one.
    /// </summary>
    protected override void OnUpdate()
    {
        // 종료시간 표시
        currTime += Time.deltaTime;
        if (currTime >= 1)
        {
            m_Label_RemainTime.text = DataManager.Instance.m_RecvAibattleInfo.GetEndTime();
            m_RemainTime.transform.localPosition = new Vector3(5.3f - m_Label_RemainTime.width / 2, 1f);
            currTime = 0;
        }
    }
}

/*
 * Shows one PVE stage before battle: act and stage names, the enemies and reward equipment read
 * from the tables, and a deck selector built from a prefab the first time it is needed.
 * SetSelectStage fills the labels and slots at once. Enabling the panel invalidates it, and
 * RefreshSetting then builds or refreshes the deck info, but only while the panel is visible.
 * Battle start sends a stage-enter packet with the chosen deck. Callback_BattleStart stores that
 * deck and the stage code, then loads the PVE scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIPanel_PVEStage : UI_Panel
{
    public GameObject m_DeckInfo_Prefabs;
    public UISlot_Enemy m_Slot_Enemy;
    public UISlot_RewardItem m_Slot_RewardItem;
    public UILabel m_Label_StageName;
    public UILabel m_Label_TitleName;
    public Transform m_Trans_DeckManager;
    UI_DeckInfo m_DeckInfo = null;
    //------------------------------------------------------------------------------
    bool m_isInvalidateState = false;
    /// <summary>
    /// Zero means no stage has been chosen; OnButton_BattleStart refuses to send while it stays
    /// zero.
    /// </summary>
    int m_Select_Stage = 0;

    //------------------------------------------------------------------------------
    protected override void OnAwake()
    {
        UI.AddPanel(this);
        EnableFade(0.2f, 0);
    }
    //------------------------------------------------------------------------------
    void OnEnable()
    {
        // Cleared here so that RefreshSetting does nothing until OnInvalidate sets the flag again.
        m_isInvalidateState = false;
        Invalidate();
    }
    //------------------------------------------------------------------------------
    protected override void OnInvalidate()
    {
        m_isInvalidateState = true;
        // While hidden, the flag stays true and the refresh is skipped until a later call.
        if (IsVisible())
            RefreshSetting();
    }
    //------------------------------------------------------------------------------
    void RefreshSetting()
    {
        if (m_isInvalidateState == false)
            return;

        // On first use the deck prefab is instantiated asynchronously under m_Trans_DeckManager,
        // and the indicator stays open until the callback stores the component. Later calls only
        // refresh the existing instance.
        if (m_DeckInfo == null)
        {
            UI.OpenIndicator();
            StartCoroutine(CommonDefine.CreateObject(m_DeckInfo_Prefabs, m_Trans_DeckManager, (asset) =>
            {
                m_DeckInfo = asset.GetComponent<UI_DeckInfo>();
                m_DeckInfo.SetDeckInfo();
                UI.CloseIndicator();
            }));
        }
        else
            m_DeckInfo.RefreshDeckInfo(false);
    }
    //------------------------------------------------------------------------------
    void SetData()
    {
        // The act code is the first two digits of the stage code. For example, 10203 gives "10",
        // which becomes 10. The stage code therefore needs at least two digits.
        int nAct = Convert.ToInt32(m_Select_Stage.ToString().Substring(0, 2));
        m_Label_TitleName.text = LocalizationManager.Instance.GetTextValue(nAct, LanguageDefine.Type.Stage, LanguageDefine.StringType.name);
        m_Label_StageName.text = LocalizationManager.Instance.GetTextValue(m_Select_Stage, LanguageDefine.Type.Stage, LanguageDefine.StringType.name);

        List<EnemyInfo> listEnemys = new List<EnemyInfo>();
        List<RewardItemInfo> l_listRewardItems = new List<RewardItemInfo>();

        stageInfo _s = null;
        TableManager.Get().m_StageInfoTable.GetData(m_Select_Stage, out _s);
        // For an unknown stage both lists stay empty, and the slots are still given those empty
        // lists.
        if (_s != null)
        {
            for (int ii = 0; ii < _s.monsterUI.Count; ii++)
            {
                // Zero entries are skipped, and codes with no monster row are dropped, so the
                // enemy list can be shorter than monsterUI.
                if (_s.monsterUI[ii].Equals(0))
                    continue;

                monsterInfo _m = null;
                TableManager.Get().m_MonsterInfoTable.GetData(_s.monsterUI[ii], out _m);
                if (_m != null)
                {
                    EnemyInfo _E = new EnemyInfo(string.Empty, _m.code);
                    listEnemys.Add(_E);
                }
            }

            for (int ii = 0; ii < _s.rewardEquipUI.Count; ii++)
            {
                if (_s.rewardEquipUI[ii].Equals(0))
                    continue;

                equipInfo _e = null;
                TableManager.Get().m_EquipInfoTable.GetData(_s.rewardEquipUI[ii], out _e);
                if (_e != null)
                {
                    // Rewards carry only the equipment code, with a count of zero.
                    RewardItemInfo _R = new RewardItemInfo(0, _e.code);
                    l_listRewardItems.Add(_R);

                }
            }

        }

        if (m_Slot_Enemy != null)
            m_Slot_Enemy.SetData_Enemy(listEnemys);
        if (m_Slot_RewardItem != null)
            m_Slot_RewardItem.SetData_RewardItem(l_listRewardItems);
    }
    //------------------------------------------------------------------------------
    public void SetSelectStage(int stage)
    {
        m_Select_Stage = stage;
        SetData();
    }
    //------------------------------------------------------------------------------
    public override void OnButtonClose()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Cancel);
        // This panel is hidden only once the act panel is returned non-null.
        UI.SetVisiblePanel<UIPanel_PVEAct>(true, (panel) =>
        {
            if (panel != null)
                SetVisible(false);
        });
    }
    //------------------------------------------------------------------------------
    public void OnButton_BattleStart()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        // With no stage chosen, a message box is shown and nothing is sent.
        if (m_Select_Stage == 0)
        {
            UI.OpenMessageBox(10000, 20052);
            return;
        }
        int Index = m_DeckInfo.GetDeckIndex();
        // The deck index is zero-based but is sent one-based, so index 0 goes out as deck 1.
        WebPacketManager.Instance.Send_Pack_StageEnter(m_Select_Stage, Index + 1);
    }
    //------------------------------------------------------------------------------
    public void Callback_BattleStart()
    {
        // Applies the same +1 as the packet so the stored PVE deck matches the one that was sent.
        int Index = m_DeckInfo.GetDeckIndex();
        DataManager.Instance.m_RecvDeckData.SetPVEDeckInfo(Index + 1);
        DataManager.Instance.m_GameResultData.m_pveStageCode = m_Select_Stage;
        GameSceneManager.Instance.LoadScene("ScenePVE");
    }
}

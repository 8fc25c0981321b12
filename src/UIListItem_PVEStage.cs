/*
 * Shows one PvE stage row in a scroll list and opens that stage when tapped. UpdateData unpacks
 * the cell data and passes it to SetData. SetData fills the labels, greys them and shows the lock
 * icon for locked stages, and toggles the new badge. It keeps the stage info in m_Info so the
 * button handler can pass its stageCode to the stage panel.
 */
using System;
using UnityEngine;

public class UIListItem_PVEStage : UIReuseScrollViewCell
{
    public UILabel          m_Label_Title;
    public UILabel          m_Label_StageName;
    public GameObject       m_Object_Lock;
    public GameObject       m_Object_New;
    
    /// <summary>
    /// Set by SetData and read by OnButton_OpenStage; it stays null until SetData has run.
    /// </summary>
    PVEStageInfo            m_Info = null;

    // ===========================================================
    // Function
    // ===========================================================
    public override void UpdateData(IReuseCellData CellData)
    {
        // Cell data of any other type, or null, is ignored, and the row keeps whatever it showed
        // before.
        UIListItem_PVEStageCellData data = CellData as UIListItem_PVEStageCellData;
        if( data == null )
        {
            return;
        }

        SetData(data.data);
    }

    public void SetData(PVEStageInfo info)
    {
        m_Info = info;

        // Localized text 702 is a format string whose {0} is filled with the stage's idx.
        m_Label_Title.text = string.Format(LocalizationManager.Instance.GetTextValue(702, LanguageDefine.Type.Common, LanguageDefine.StringType.name), info.idx);
        m_Label_StageName.text = info.name;

        // Both branches set both label colours and the lock icon, so a row set again with another
        // stage keeps nothing of the previous stage's look.
        if(info.lockState == true)
        {
            m_Label_Title.color = new Color32(127, 127, 127, 255);
            m_Label_StageName.color = new Color32(127, 127, 127, 255);
            m_Object_Lock.SetActive(true);
        }
        else
        {
            m_Label_Title.color = new Color32(255, 204, 0, 255);
            m_Label_StageName.color = new Color32(255, 255, 255, 255);
            m_Object_Lock.SetActive(false);
        }

        m_Object_New.SetActive(info.newState);
    }

    // ===========================================================
    // OnButton
    // ===========================================================
    public void OnButton_OpenStage()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);

        // The act panel is hidden inside the callback, after the stage panel has been requested
        // and the stage selected.
        UI.SetVisiblePanel<UIPanel_PVEStage>(true, true, (UIPanel_PVEStage uiPanel) => {
            uiPanel.SetSelectStage(m_Info.stageCode);
            
            UI.SetVisiblePanel<UIPanel_PVEAct>(false);
        });
    }
}

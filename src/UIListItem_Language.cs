/*
 * Shows one language choice in a reusable list, with a localized label and a blue or gray
 * background set by m_Use. Selecting a different language asks for confirmation, then stores the
 * choice and reloads the login scene.
 */
using UnityEngine;

public class UIListItem_Language : UIReuseScrollViewCell
{
    public UISprite m_Sprite_BG;
    public UILabel m_Label_Language;

    UIListItem_LanguageCellData m_Info;

    public override void UpdateData(IReuseCellData CellData)
    {
        m_Info = CellData as UIListItem_LanguageCellData;
        if (m_Info == null)
        {
            return;
        }

        // Language names sit at string ID 30000 plus the SystemLanguage value.
        int nLanguageStringTableID = 30000 + (int)m_Info.m_Language;
        m_Label_Language.text = LocalizationManager.Instance.GetTextValue(nLanguageStringTableID, LanguageDefine.Type.Common, LanguageDefine.StringType.name);

        if (m_Info.m_Use)
        {
            m_Sprite_BG.spriteName = "Common_Btn_Blue";
        }
        else
        {
            m_Sprite_BG.spriteName = "Common_Btn_Gray";
        }
    }

    public void OnButton_Select()
    {
        if (m_Info != null)
        {
            // Choosing the language already in use does nothing.
            if (OptionManager.Language == ((int)m_Info.m_Language))
            {
                return;
            }

            int nLanguageStringTableID = 30000 + (int)m_Info.m_Language;

            // Common text 20085 is used as a format string and filled with the chosen language's
            // name.
            string strMessage = string.Format(LocalizationManager.Instance.GetTextValue(20085, LanguageDefine.Type.Common, LanguageDefine.StringType.name), LocalizationManager.Instance.GetTextValue(nLanguageStringTableID, LanguageDefine.Type.Common, LanguageDefine.StringType.name));

            // The language is saved and the login scene reloaded only when the box returns true;
            // cancelling leaves the option unchanged.
            UI.OpenMessageBox(10000, strMessage, false, true, false, delegate (bool state) {
                if (state == true)
                {                    
                    OptionManager.Language = (int)m_Info.m_Language;

                    GameSceneManager.Instance.LoadScene("SceneLogin");
                }
            });
        }
    }
}

/// <summary>
/// Row payload: m_Use marks the row drawn in blue.
/// </summary>
public class UIListItem_LanguageCellData : IReuseCellData
{
    public int m_Index;
    public bool m_Use;
    public SystemLanguage m_Language;

    public UIListItem_LanguageCellData(int index, SystemLanguage language, bool use)
    {
        m_Index = index;
        m_Language = language;
        m_Use = use;
    }

    public int Index
    {
        get { return m_Index; }
        set { m_Index = value; }
    }
}

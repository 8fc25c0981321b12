/*
 * Shows a season start or season result popup for a ranking grade. SetData fills both titles, the
 * body text, the grade icon and the touch prompt, stops the music for an effect sound and records
 * the time it ran. OnButtonClose drops closes that come within two seconds of that time. After
 * that window it restores lobby music and, if SetData took the non-start path with grade 2,
 * unlocks the AI battle display on the main UI and shows its message panel.
 */
using UnityEngine;
using UnityEngine.Events;
//====================================================
using static LanguageDefine;


//====================================================
public class UIPanel_Season_Start : UI_Panel
{
    public UILabel m_labelTitle;
    public UILabel m_labelTitle2;
    public UILabel m_labelContent;
    public UILabel m_labelTouch;
    public UITexture m_texIcon;


    bool m_isInvalidateState;
    /// <summary>
    /// Time.time captured at the end of SetData; OnButtonClose measures its two-second window from
    /// this value.
    /// </summary>
    float time;

    // constructor
    public UIPanel_Season_Start()
    {

    }
    #region UIPanel

    protected override void OnAwake()
    {
        UI.AddPanel(this);
        EnableFade(0.2f);
    }

    //----------------------------------------------------
    void OnEnable()
    {
        m_isInvalidateState = false;
        Invalidate();
    }

    //----------------------------------------------------
    protected override void OnInvalidate()
    {
        m_isInvalidateState = true;
    }
    #endregion
    public override void OnButtonClose()
    {
        // Difference in seconds: if SetData ran at 10.0 and the tap comes at 11.5, the close is
        // ignored and the panel stays open.
        if (Mathf.Abs(Time.time - time) > 2)
        {
            base.OnButtonClose();
            SoundManager.Get().PlayBGM(SSGBGMType.Lobby, true, true);
            // Set only by SetData on the non-start path when nGrade is 2; nothing here clears it
            // again.
            if (aiBattleOpen)
            {
                // The main UI is touched only if the lookup yields a panel: both lock sprites are
                // hidden and the AI battle label takes the first two colours of panel.unlocked.
                UI.GetPanel<UIPanel_MainUI>((panel) =>
                {
                    if (panel != null)
                    {
                        panel.m_Sprite_AiLock.SetActive(false);
                        panel.m_Sprite_AiLockbg.SetActive(false);
                        panel.m_Label_AiBattle.gradientTop = panel.unlocked[0];
                        panel.m_Label_AiBattle.gradientBottom = panel.unlocked[1];
                    }
                });
                UI.SetVisiblePanel<UIPanel_Message_Aiopen>(true);
            }
        }
    }
    bool aiBattleOpen;
    //------------------------------------
    public void SetData(int nGrade, bool seasonStart)
    {
        //------------------------------------
        if (seasonStart)
        {
            m_labelTitle.text = LocalizationManager.Instance.GetTextValue((long)21302, Type.Common, StringType.name);
            m_labelTitle2.text = LocalizationManager.Instance.GetTextValue((long)21302, Type.Common, StringType.name);
            // The grade name uses nGrade + 1 before the clamp below, so nGrade 0 formats grade 1
            // and nGrade 15 formats grade 16.
            m_labelContent.text = string.Format(LocalizationManager.Instance.GetTextValue((long)21303, Type.Common, StringType.name), CommonDefine.UI.GetPVPRankingGrade(nGrade + 1));
        }
        else
        {
            if (nGrade == 2)
            {
                // Only this branch can set the flag that OnButtonClose checks.
                aiBattleOpen = true;
            }
            m_labelTitle.text = LocalizationManager.Instance.GetTextValue((long)21300, Type.Common, StringType.name);
            m_labelTitle2.text = LocalizationManager.Instance.GetTextValue((long)21300, Type.Common, StringType.name);
            m_labelContent.text = string.Format(LocalizationManager.Instance.GetTextValue((long)21301, Type.Common, StringType.name), CommonDefine.UI.GetPVPRankingGrade(nGrade + 1));
        }

        //------------------------------------
        if (nGrade < 1)
        {
            nGrade = 1;
        }
        else if (nGrade > 10)
        {
            nGrade = 10;
        }

        //------------------------------------
        if (ResourceManager.Get().m_UseAssetBundle == true)
        {
            string strAssetBundleName = string.Format("Challenge_Class_{0}", (nGrade + 1));
            AssetBundleManager.LoadTexture(strAssetBundleName, (Texture tex) =>
            {
                m_texIcon.mainTexture = tex;
                //----------------------
                m_texIcon.mainTexture = tex;
            });
        }
        else
        {
            string image_path = string.Format("Texture/Texture/Challenge_Class_{0}", (nGrade + 1));
            Texture texData = Resources.Load(image_path) as Texture;
            m_texIcon.mainTexture = texData;
            //-------------------
            m_texIcon.mainTexture = texData;
        }

        m_labelTouch.text = LocalizationManager.Instance.GetTextValue((long)9910104, Type.Common, StringType.name);
        // Starts the two-second window that OnButtonClose checks.
        time = Time.time;

        //------------------------------------
        SoundManager.Get().StopBGM();
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.Sound_Common_UI_leaguePromotion, false);

        UI.GetPanel<UIPanel_MainUI>((panel) =>
        {
            if (panel != null)
            {
                // Receives the clamped grade, which is the same value the icon uses.
                panel.RefreshTopBarInfo(nGrade);
            }
        });
    }
}

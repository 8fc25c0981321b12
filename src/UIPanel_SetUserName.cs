/*
 * Shows a name-entry dialog whose title depends on whether the tutorial is running, and checks the
 * typed name before sending it. onChangeInput trims the input as it is typed. OnButton_Change
 * rejects a name equal to the current one, an empty name or one containing a space, and one
 * shorter than two characters, each with a toast and cleared fields. A name that passes is sent
 * either as the tutorial's last step, paired with the character picked in UIPanel_CharacterSelect,
 * or as a plain name save that closes the panel.
 */
using UnityEngine;

public class UIPanel_SetUserName : UI_Panel 
{
    public GameObject m_Group_Info;
    public GameObject m_Group_Overlap;
    
    public UILabel m_Label_Title = null;
    public UILabel m_Label_Name = null;
    public UIInput m_Input_Name = null;

    public TweenScale m_TweenScale_BG = null;

    protected override void OnAwake()
    {
		UI.AddPanel (this);
		this.EnableFade (0.2f);
    }
    
    void OnEnable()
    {
        if(TutorialManager.Get().isPlay())
        {
            m_Label_Title.text = LocalizationManager.Instance.GetTextValue(853, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
        }
        else
        {
            m_Label_Title.text = LocalizationManager.Instance.GetTextValue(850, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
        }
        
        // Clears any name left from an earlier opening so the dialog always starts empty.
        m_Input_Name.value = string.Empty;

        StartAnimation();
    }

    public void StartAnimation()
    {
        this.m_TweenScale_BG.enabled = true;
        this.m_TweenScale_BG.ResetToBeginning();
        this.m_TweenScale_BG.Play(true);
    }

    public void OnButton_Change()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch, false);

        // The tutorial lambda below reads this local copy, and it clears the field itself only
        // after sending.
        string sChanageName = m_Input_Name.value;

        string sCurrentName = DataManager.Instance.m_RecvUserData.m_strUserName;
        // The checks run in this order, so a name equal to the current one gets the same-name
        // message even when it would also fail a later check.
        if(sCurrentName.Equals(m_Input_Name.value))
        {
            m_Input_Name.value = string.Empty;
            m_Label_Name.text = string.Empty;
            string text = LocalizationManager.Instance.GetTextValue(2014, LanguageDefine.Type.Error, LanguageDefine.StringType.name);
            UI.OpenToastNotice(text);
        }
        else if(m_Input_Name.value.Equals(string.Empty) || m_Input_Name.value.Contains(" "))
        {
            m_Input_Name.value = string.Empty;
            m_Label_Name.text = string.Empty;
            UI.OpenToastNotice(20402);
        }
        else if(m_Input_Name.value.Length < 2)
        {
            m_Input_Name.value = string.Empty;
            m_Label_Name.text = string.Empty;
            UI.OpenToastNotice(20403);
        }
        else
        {
            // In the tutorial the panel stays open, and the name is sent together with the code
            // that SelectCharterCode holds at the picker's selected index.
            if(TutorialManager.Get().isPlay())
            {
                UI.GetPanel<UIPanel_CharacterSelect>(
                    (UIPanel_CharacterSelect panel) =>
                    {
                        if(panel != null)
                        {
                            int idx = panel.GetSelectIndex();
                            long selectCode = CommonDefine.UI.SelectCharterCode[idx];

                            WebPacketManager.Instance.Send_Packet_TutorialLastStep(100, sChanageName, selectCode);
                            m_Input_Name.value = string.Empty;
                            m_Label_Name.text = string.Empty;
                        }
                    });
            }
            else
            {
                WebPacketManager.Instance.Send_Packet_SaveUserName(sChanageName);
                OnButtonClose();
            }

        }
    }

    public void OnButton_Back_Close()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch, false);

        // During the tutorial the back button only plays the sound, so the dialog cannot be
        // dismissed this way.
        if(!TutorialManager.Get().isPlay())
        {
            OnButtonClose();
        }
    }
    
    public void OnButton_Close()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch, false);
        
        OnButtonClose();
    }

    public void onChangeInput()
    {
        // 한글은 2, 그 외 문자는 1로 계산하여 12까지만 남김
		string strInputName = m_Input_Name.value;

		string outputString = string.Empty;
		int wordCount = 0;
		// Six Hangul syllables reach exactly 12 and are all kept, and a seventh would make 14 and
		// be dropped. wordCount only grows, so once it passes 12 every later character is dropped
		// as well, and the result is always a prefix of the input.
		foreach(char data in strInputName)
		{
			if(data >= '가' && data <= '\uD7AF')
			{
				wordCount+=2;
			}
			else
			{
				wordCount+=1;
			}	
			
			if(wordCount <= 12)
			{
				outputString += data;			
			}			
		}
		
		m_Input_Name.value = outputString;		
    }
}

/*
 * Fills a hero card with a portrait, title, name, type icon and skill description taken from a
 * hero record, and slides the card in or out with a position tween. The portrait is loaded from an
 * asset bundle or from Resources, depending on the resource manager setting.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPVPBattleSearch_Hero : MonoBehaviour
{
	public UITexture	m_Texture_Hero		= null;
	public UILabel		m_Label_Title		= null;
	public UILabel		m_Label_Name		= null;
	public UILabel		m_Label_Desc		= null;
    public UISprite     m_Sprite_Type_Icon  = null;

	public TweenPosition	m_TweenPosition	= null;



    public void SetData(RecvHeroInfo info)
    {
    	string strStyle = info.GetData_ModelCodeName();
		// The model code name must have at least three parts separated by '_'. Parts 1 and 2 form
		// the texture name, so "Model_12_3" becomes "Hero_12_3_Battle".
		string[] strSplitStyle = strStyle.Split('_');
		if (ResourceManager.Get().m_UseAssetBundle)
		{
			strStyle = string.Format("Hero_{0}_{1}_Battle", strSplitStyle[1], strSplitStyle[2]);
			// All fields, including the labels, are set only when the load callback runs, so the
			// card stays unchanged until the texture arrives.
			AssetBundleManager.LoadTexture(strStyle, delegate (UnityEngine.Texture tex)
			{
                LanguageString language = LocalizationManager.Instance.GetTextAllValue(info.m_nCode, LanguageDefine.Type.Hero);

                m_Texture_Hero.mainTexture = tex;
                m_Label_Title.text = language.desc2;
                m_Label_Name.text = language.name;

                if (m_Sprite_Type_Icon != null)
                {
                    m_Sprite_Type_Icon.spriteName = CommonDefine.UI.Hero.GetJobClass_Icon(info.GetData_Type());
                }

                List<long> skillList = info.GetDeckBuffSkill();
                // Each skill overwrites the description label, so the label ends with the last
                // skill's text; an empty list leaves it as it was.
                for (int i = 0; i < skillList.Count; i++)
                {
                    LanguageString desc = LocalizationManager.Instance.GetTextAllValue(skillList[i], LanguageDefine.Type.Skill);
                    m_Label_Desc.text = desc.desc;
                }
			});
		}
		else
		{
			strStyle = string.Format("Texture/HeroPortrait/Hero_{0}_{1}_Battle", strSplitStyle[1], strSplitStyle[2]);

            LanguageString language = LocalizationManager.Instance.GetTextAllValue(info.m_nCode, LanguageDefine.Type.Hero);

            Texture tex = Resources.Load(strStyle) as Texture;

            m_Texture_Hero.mainTexture = tex;
            m_Label_Title.text = language.desc2;
            m_Label_Name.text = language.name;

            if (m_Sprite_Type_Icon != null)
            {
                m_Sprite_Type_Icon.spriteName = CommonDefine.UI.Hero.GetJobClass_Icon(info.GetData_Type());
            }

            List<long> skillList = info.GetDeckBuffSkill();
            for (int i = 0; i < skillList.Count; i++)
            {
                LanguageString desc = LocalizationManager.Instance.GetTextAllValue(skillList[i], LanguageDefine.Type.Skill);
                m_Label_Desc.text = desc.desc;
            }
        }
    }

    public void SetMoveIn(float delayTime, bool isPlayer)
	{
		float y = 650.0f;
		if(isPlayer == true)
			y = -650.0f;

		// Resets the tween to its start and plays it forward after the given delay.
		m_TweenPosition.delay = delayTime;
		m_TweenPosition.ResetToBeginning();
        m_TweenPosition.Play(true);
    }

    public void SetMoveOut(float delayTime, bool isPlayer)
	{
		float y = 650.0f;
		if(isPlayer == true)
			y = -650.0f;

		m_TweenPosition.delay = delayTime;

		// Swapping from and to plays the card back toward its start position. The swap stays on
		// the tween, so the next call plays the exchanged direction.
		Vector3 vecTemp = m_TweenPosition.from;
        m_TweenPosition.from = m_TweenPosition.to;
        m_TweenPosition.to = vecTemp;
        m_TweenPosition.ResetToBeginning();
        m_TweenPosition.Play(true);
    }
}

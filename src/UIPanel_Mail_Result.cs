using UnityEngine;
using System;			// Serializable

#region ETC
#endregion ETC

/// <summary>
/// UIPanel_Mail_Result
/// </summary>
public class UIPanel_Mail_Result : UI_Panel 
{
	#region Var
    public UISprite m_Sprite_Icon;
    public UILabel m_Label_Item;
    public TweenScale m_Tween_Scale;
    public TweenAlpha m_Tween_Alpha;


    private bool m_isInvalidateState = false;
    #endregion Var

	#region Func.Panel
    protected override void OnAwake()
    {
        UI.AddPanel(this);
        EnableFade( 0.2f, 0.0f );
    }

    void OnEnable()
    {
        m_isInvalidateState = false;

        Invalidate();
    }

    protected override void OnInvalidate()
    {
        m_isInvalidateState = true;

        RefreshSetting();
    }

    private void RefreshSetting()
    {

    }

    public void SetData(ItemInfo info) 
    {
        // The amount info.t follows the localized item name, for example "Gold 500".
        string icon_name = CommonDefine.UI.GetMailItemIconName(info.c);
        m_Sprite_Icon.spriteName = icon_name;
        m_Label_Item.text = string.Format("{0} {1}",
            LocalizationManager.Instance.GetTextValue(info.c, LanguageDefine.Type.Item, LanguageDefine.StringType.name),
            info.t);

        SetAnimation();
    }

    /// <summary>
    /// The icon pops in from scale 0 to 1 over 0.3 s while the whole panel fades from fully visible
    /// to clear over 1 s, so the result shows briefly and then fades out.
    /// </summary>
    private void SetAnimation()
    {
        m_Tween_Scale.from = new Vector3(0, 0, 0);
        m_Tween_Scale.to = new Vector3(1, 1, 1);
        m_Tween_Scale.duration = 0.3f;
        m_Tween_Scale.enabled = true;
        m_Tween_Scale.ResetToBeginning();

        m_Tween_Alpha.from = 1;
        m_Tween_Alpha.to = 0;
        m_Tween_Alpha.duration = 1f;
        m_Tween_Alpha.enabled = true;
        m_Tween_Alpha.ResetToBeginning();
    }
	#endregion Func.Panel
}

/*
 * Shows the name of the hero tied to a token and sends a one-unit essence exchange request for
 * that token; SetData must run before OnButton_EssenceExchange, which reads m_Data.
 */
using UnityEngine;

public class UIPanel_HeroEnchant_Message : UI_Panel {

	public UILabel              m_Label_Name;
    public UILabel              m_Label_Message;

	private RecvItemInfo		m_Data;

	private bool m_isInvalidateState;

	protected override void OnAwake() {
		UI.AddPanel(this);
		EnableFade(0.2f, 0.0f);
	}

	protected override void OnInvalidate() {
		m_isInvalidateState = true;
		if (IsVisible()) {
			RefreshSetting();
		}
	}

	void OnEnable(){
		m_isInvalidateState = false;
		Invalidate();
	}

	void RefreshSetting() {

	}

	#region refresh function
	public void SetData(RecvItemInfo data) {
		m_Data = data;

		// The token code is passed as a string and mapped to the hero's text code for the name
		// lookup.
		long textCode = CommonDefine.UI.Item.ConvertTokenToHero(m_Data.m_nCode.ToString());
		m_Label_Name.text = LocalizationManager.Instance.GetTextValue(textCode, LanguageDefine.Type.Hero, LanguageDefine.StringType.name);
	}
	#endregion refresh function

	public void OnButton_EssenceExchange()
	{
		WebPacketManager.Instance.Send_Packet_Hero_Exchange(m_Data.m_nCode, 1);
	}
}

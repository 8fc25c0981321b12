/*
 * Takes a coupon code. OnEnable sets the label to localized text 878 and clears the input;
 * OnButton_Use sends the label text as the coupon and closes the panel.
 */
using UnityEngine;

public class UIPanel_Coupon : UI_Panel {

    public UIInput m_input;

	public UILabel	m_couponLabel;


	
	protected override void OnAwake() {
		UI.AddPanel(this);
		EnableFade(0.2f, 0f);
	}
	
	private void OnEnable() {
       if (m_couponLabel != null)
       {
           m_couponLabel.text = LocalizationManager.Instance.GetTextValue(878);
           m_input.value = string.Empty;

       }
   }

    public void OnButton_Use()
    {
        // Empty or whitespace-only label text sends nothing and leaves the panel open.
        if (m_couponLabel == null || m_couponLabel.text.Trim().Length <= 0)
       {
           return;
       }
       string couponString = m_couponLabel.text;

        WebPacketManager.Instance.Send_Packet_Usecoupon(couponString);
        OnButtonClose();
    }
}

/*
 * Shows a title and message with either one OK button or an OK/NO pair, and keeps one optional
 * callback that reports which button was pressed. The SetMessage overloads fill the labels, pick
 * the button group and replace any earlier callback. The button handlers call that callback once,
 * clear it, then ask the UI to close the box. The close button counts as OK or NO depending on
 * which button group is showing.
 */
using UnityEngine;

using UnityEngine.Events;

public class UIPanel_StageClearMessage : UI_Panel {
	public UILabel m_Label_Title;	
	public UILabel m_Label_Message;	
	public UILabel m_Label_Title2;	
	
	public GameObject m_Group_SingleButton;
	public GameObject m_Group_CoupleButton;

	public GameObject symbol1;
	public GameObject symbol2;
	
	protected override void OnAwake(){
		UI.AddPanel(this);
		EnableFade(0.2f);
		// When the panel is instantiated under that in-game parent object, it starts inactive
		// instead of showing at once.
		if(gameObject.transform.parent.name.Equals("UI_InGame_Main_Mode1(Clone)"))
		{
			gameObject.SetActive(false);
		}
	}
	
	private void OnDestroy(){
	}
	
	private UnityAction<bool> m_Callback = null;
	public void SetMessage(string title, string message, bool singleButton = true, UnityAction<bool> callback = null){
		m_Label_Title.text		= title;
		m_Label_Message.text	= message;
		
		if(singleButton==true){
			m_Group_SingleButton.SetActive(true);
			m_Group_CoupleButton.SetActive(false);
		}else{
			m_Group_SingleButton.SetActive(false);
			m_Group_CoupleButton.SetActive(true);
		}
		
		// Replaces any earlier callback without calling it, so only the most recent caller hears
		// the answer.
		m_Callback = callback;
	}

	public void SetMessage(string title, string message, string title2,bool singleButton = true, UnityAction<bool> callback = null){
		m_Label_Title.text		= title;
		m_Label_Title2.text		= title2;
		m_Label_Message.text	= message;
		// A non-empty second title replaces the main title and hides both symbols. An empty one
		// shows the main title with the symbols.
		if(title2.Length > 0)
		{
			m_Label_Title2.gameObject.SetActive (true);
			m_Label_Title.gameObject.SetActive (false);
			symbol1.SetActive(false);
			symbol2.SetActive(false);
		}
		else
		{
			m_Label_Title2.gameObject.SetActive (false);
			symbol1.SetActive(true);
			symbol2.SetActive(true);
			m_Label_Title.gameObject.SetActive (true);
		}

		if(singleButton==true){
			m_Group_SingleButton.SetActive(true);
			m_Group_CoupleButton.SetActive(false);
		}else{
			m_Group_SingleButton.SetActive(false);
			m_Group_CoupleButton.SetActive(true);
		}
		
		m_Callback = callback;
	}
	
	public void OnButton_OK(){
		// The callback is cleared after it is called, so pressing again, or reaching here through
		// OnButton_Close, does not report twice.
		if(m_Callback!=null){
			m_Callback(true);
			m_Callback = null;
		}	
		UI.OnClose_StageClearMessageBox(false);
	}
	
	public void OnButton_NO(){
		
		if(m_Callback!=null){
			m_Callback(false);
			m_Callback = null;
		}		
		UI.OnClose_MessageBox(true);
	}
	
	public void OnButton_Close(){
		// The single-button layout closes as OK, passing true. The two-button layout closes as NO,
		// passing false.
		if(m_Group_SingleButton.activeSelf==true){
			OnButton_OK();
		}else{
			OnButton_NO();
		}
	}
}

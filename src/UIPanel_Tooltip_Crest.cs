/*
 * Shows a crest tooltip. SetData stores the crest, shows or hides the arrow buttons, sets the icon
 * from the crest code and clears the name and description. Inside the deck mode panel it hides the
 * use group; elsewhere it shows it. The previous and next buttons fetch the neighbouring crest by
 * rune table ID, show it, and select its code in the deck mode panel. Closing sends -1 to that
 * panel.
 */
using UnityEngine;

using UnityEngine.Events;

public class UIPanel_Tooltip_Crest : UI_Panel
{
	public UISprite	m_Sprite_Icon;
	public UILabel	m_Label_Name;
	public UILabel	m_Label_Desc;
	
	public GameObject m_Group_Use;	
	public GameObject m_Object_Button;
	
	public GameObject m_Group_ArrowButton;
	
	private RecvCrestInfo m_CrestInfo;
	private RecvItemInfo m_ItemInfo;
	
	private bool		m_isInvalidateState = false;
	
	protected override void OnAwake(){
		UI.AddPanel(this);
		EnableFade(0.2f);
	}
	
	private void OnEnable(){
		m_isInvalidateState = false;
		Invalidate();
	}
	
	protected override void OnInvalidate(){
		m_isInvalidateState = true;
		RefreshSetting();
	}
		
	private void RefreshSetting(){
		if(m_isInvalidateState == false)	return;
	}
	
	public void SetData(RecvCrestInfo crestInfo, bool viewArrowButton = true){
		m_CrestInfo = crestInfo;
		
		m_Group_ArrowButton.SetActive(viewArrowButton);
		
		// The icon sprite name is built from the crest code as a string.
		string strID = crestInfo.m_nCode.ToString();
		m_Sprite_Icon.spriteName = CommonDefine.UI.Crest_IconName(strID);
		
		
		// Name and description are cleared on every call, so no text from a previous crest
		// remains.
		m_Label_Name.text = string.Empty;
		m_Label_Desc.text = string.Empty;
		
		// Both branches hide the action button; they differ only in whether the use group shows.
		if(UI.IsVisiblePanel<UIPanel_DeckMode>() == true){
			m_Object_Button.SetActive(false);
			
			// m_nUsedDeck is used as a 1-based number, so deck 1 reads list index 0.
			int deckIndex = DataManager.Instance.m_RecvUserData.m_nUsedDeck - 1;
			RecvDeckInfo deckInfo = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(deckIndex);
			
			m_Group_Use.SetActive(false);
			
			if(deckInfo != null){

			}
			
		}else{
			m_Object_Button.SetActive(false);
			m_Group_Use.SetActive(true);
		}
	}
	
	public void OnButton_Management(){
		UI.OpenMessageBox(10000, "문장 제작 기능 구현중입니다.", true);
		OnButtonClose();
	}
	
	public void OnButton_PrevCrest(){
		if(m_CrestInfo != null){
			RecvCrestInfo crestInfo = DataManager.Instance.m_RecvCrestData.GetListRecvCrestInfo_Prev(m_CrestInfo.m_nRuneTableID);
			
			if(crestInfo != null){
				
				// This call uses the default viewArrowButton of true, so the arrows show after
				// navigating even if the first call hid them.
				SetData(crestInfo);
				
				UI.GetPanel<UIPanel_DeckMode>(delegate(UIPanel_DeckMode panel) {
					if(panel != null){
						panel.SetData_Crest(crestInfo.m_nCode);
					}
				});
			}
		}
	}

	public void OnButton_NextCrest(){
		if(m_CrestInfo != null){
			RecvCrestInfo crestInfo = DataManager.Instance.m_RecvCrestData.GetListRecvCrestInfo_Next(m_CrestInfo.m_nRuneTableID);
			
			if(crestInfo != null){
				
				SetData(crestInfo);
				
				UI.GetPanel<UIPanel_DeckMode>(delegate(UIPanel_DeckMode panel) {
					if(panel != null){
						panel.SetData_Crest(crestInfo.m_nCode);
					}
				});				
			}
		}
	}
	
	public void OnButton_Close(){
		UI.GetPanel<UIPanel_DeckMode>(delegate(UIPanel_DeckMode panel) {
			if(panel != null){
				// Sending -1 tells the deck mode panel to drop its crest selection before this
				// panel closes.
				panel.SetData_Crest(-1);
			}
		});	
		
		OnButtonClose();
	}
}

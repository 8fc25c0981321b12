/*
 * Shows either a hero tooltip or a unit tooltip by activating one group and passing the data to
 * the matching sub-tooltip. Enabling the panel replays its scale tween. A deck-save result goes to
 * whichever group is active. Closing clears the hero or unit selection in any visible deck panel,
 * ordinary or AI, before closing the panel.
 */
using UnityEngine;

using UnityEngine.Events;

public class UIPanel_Tooltip : UI_Panel
{
	public GameObject			m_Group_Hero;
	public GameObject			m_Group_Unit;
	
	public UITooltip_HeroInfo	m_Tooltip_HeroInfo;
	public UITooltip_UnitInfo	m_Tooltip_UnitInfo;
	
	public TweenScale			m_TweenScale_BG;
	
	protected override void OnAwake(){
		UI.AddPanel(this);
		EnableFade(0.2f);
	}

	private void OnEnable(){
		Invalidate();
		
		StartAnimation();
	}
	public void StartAnimation(){
		// Enabling and resetting the tween first makes it replay from the start on each show.
		m_TweenScale_BG.enabled = true;
		m_TweenScale_BG.ResetToBeginning();
		m_TweenScale_BG.Play(true);
	}
	
	protected override void OnInvalidate(){
		RefreshSetting();
	}
		
	private void RefreshSetting(){
		
	}
	
	public void SetHeroInfo(RecvHeroInfo heroInfo, bool use = false, bool viewArrowButton = true){
		// The groups switch even when the sub-tooltip reference is null; only the data call is
		// skipped.
		m_Group_Hero.SetActive(true);
		m_Group_Unit.SetActive(false);
		
		if(m_Tooltip_HeroInfo != null){
			m_Tooltip_HeroInfo.SetData(heroInfo, use, viewArrowButton);
		}
	}
	
	public void SetUnitInfo(RecvUnitInfo unitInfo, bool use = false, bool viewArrowButton = true){
		m_Group_Unit.SetActive(true);
		m_Group_Hero.SetActive(false);
		
		if(m_Tooltip_UnitInfo != null){
			m_Tooltip_UnitInfo.SetData(unitInfo, use, viewArrowButton);
		}
	}
	public void RefreshUnitInfo(long unitCode){
		m_Group_Unit.SetActive(true);
		m_Group_Hero.SetActive(false);
		
		if(m_Tooltip_UnitInfo != null){
			m_Tooltip_UnitInfo.RefreshData(unitCode, true);
		}
	}
	
	public void RecvSaveDeck(){
		// The hero group is checked first. If neither group is active, nothing is forwarded.
		if(m_Group_Hero.activeSelf == true){
			m_Tooltip_HeroInfo.RecvSaveDeck();
		}else if(m_Group_Unit.activeSelf == true){
			m_Tooltip_UnitInfo.RecvSaveDeck();
		}
	}
	
	public void OnButton_Close(){
		// Which selection gets cleared depends on the group showing. Each deck panel that is
		// visible receives false and -1.
		if(m_Group_Hero.activeSelf == true){
			if(UI.IsVisiblePanel<UIPanel_DeckMode>() == true){
				UI.GetPanel<UIPanel_DeckMode>(delegate(UIPanel_DeckMode panel) {
					if(panel != null){
						panel.SetData_Hero(false, -1);
					}
				});
			}
			
			if(UI.IsVisiblePanel<UIPanel_DeckMode_AI>() == true){
				UI.GetPanel<UIPanel_DeckMode_AI>(delegate(UIPanel_DeckMode_AI panel) {
					if(panel != null){
						panel.SetData_Hero(false, -1);
					}
				});
			}
		}else if(m_Group_Unit.activeSelf == true){
			if(UI.IsVisiblePanel<UIPanel_DeckMode>() == true){
				UI.GetPanel<UIPanel_DeckMode>(delegate(UIPanel_DeckMode panel) {
					if(panel != null){
						panel.SetData_Unit(false, -1);
					}
				});
			}
			
			if(UI.IsVisiblePanel<UIPanel_DeckMode_AI>() == true){
				UI.GetPanel<UIPanel_DeckMode_AI>(delegate(UIPanel_DeckMode_AI panel) {
					if(panel != null){
						panel.SetData_Unit(false, -1);
					}
				});
			}
		}
		OnButtonClose();
	}
}

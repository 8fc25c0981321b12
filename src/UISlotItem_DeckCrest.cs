using UnityEngine;
using UnityEngine.Events;

public class UISlotItem_DeckCrest : MonoBehaviour
{
	public GameObject m_Object_Empty;			//장착 가능
	public GameObject m_Object_Used;			//장착 됨
	public GameObject m_Object_Button;			//갑옷 교체 안내표시
	public UISprite m_Sprite_Crest;				//갑옷 아이콘
	private RecvCrestInfo m_CrestData = null;	//갑옷 데이터

	private bool isPressed;
	private float timer;

	public delegate void CallbackFun(RecvCrestInfo info);

	//갑옷 슬롯 정보 표시
	public bool SetData(long crestCode, CallbackFun callback)
	{
		m_CrestData = DataManager.Instance.m_RecvCrestData.GetRecvCrestInfo(crestCode);
		bool use = false;
		// A code that DataManager cannot resolve, including 0, shows the empty state and returns
		// false.
		if(m_CrestData == null)
		{
			//갑옷이 없으면
			m_Object_Empty.SetActive(true);
			m_Object_Used.SetActive(false);
			m_Object_Button.SetActive(false);
		}
		else
		{
			//덱 구성에 갑옷 셋팅일때만 표시
			if (UI.IsVisiblePanel<UIPanel_DeckMode>())
			{
				m_Object_Button.SetActive(true);
			}
			else
			{
				m_Object_Button.SetActive(false);
			}

			use = true;
			//갑옷이 있으면
			m_Object_Empty.SetActive(false);
			m_Object_Used.SetActive(true);
			
			string itemName = m_CrestData.m_nCode.ToString();
			m_Sprite_Crest.spriteName = CommonDefine.UI.Crest_IconName(itemName);

			// The callback only runs when an armor is present, so callers hear nothing for an
			// empty slot.
			if (callback != null)
			{
				callback(m_CrestData);
			}
		}
		
		return use;
	}

	//갑옷 교체버튼 클릭시
	public void OnButton_SlotPutCrest()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);
		
		if (UI.IsVisiblePanel<UIPanel_DeckMode>())
		{
			if(m_CrestData != null)
			{
				UI.GetPanel<UIPanel_DeckMode>((UIPanel_DeckMode panel) =>
				{
					if( panel != null )
					{
						panel.SetDeckEdit_SlotPut_Crest(m_CrestData);
					}
				});
				// GetPanel has already run the callback, so the data is cleared after the panel
				// took it; a second tap does nothing until SetData is called again.
				m_CrestData = null;
			}
		}
		else if (UI.IsVisiblePanel<UIPanel_PVPRanking_Info>())
		{
			if(m_CrestData != null)
			{
				UI.SetVisiblePanel<UIPanel_Tooltip_Crest>(true, (UIPanel_Tooltip_Crest uiPanel) =>
				{
					if( uiPanel != null )
					{
						uiPanel.SetData(m_CrestData,false);
					}
				});
			}
		}
	}

	//길게누르면
	public void OnButton_CrestInfo()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);

		if( UI.IsVisiblePanel<UIPanel_PVPRanking_Info>() || UI.IsVisiblePanel<UIPanel_DeckMode>())
		{
			if(m_CrestData != null)
			{
				UI.SetVisiblePanel<UIPanel_Tooltip_Crest>(true, (UIPanel_Tooltip_Crest uiPanel) =>
				{
					if( uiPanel != null )
					{
						uiPanel.SetData(m_CrestData,false);
					}
				});
			}
		}
	}

	public void OnButton_Press()
	{
		isPressed = true;
		timer = 0;
	}
	
	public void OnButton_Release()
	{
		isPressed = false;
	}
	
	public void Update()
	{
		if(isPressed)
		{
			timer += Time.deltaTime;
			// The tooltip opens once after the hold passes Button_Press_Time; isPressed is reset
			// so it does not fire again on every frame.
			if(timer > CommonDefine.UI.Button_Press_Time)
			{
				isPressed = false;
				OnButton_CrestInfo();
			}
		}
	}
}

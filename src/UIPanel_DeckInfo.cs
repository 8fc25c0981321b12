/*
 * Creates the deck info view once as a child of this panel. On enable, Invalidate leads to
 * OnInvalidate and RefreshSetting. If no view exists yet, it shows the loading indicator, uses the
 * inspector prefab or loads one from an asset bundle, and instantiates it through a coroutine. It
 * then calls SetDeckInfo(true, true) and closes the indicator.
 */
using UnityEngine;

public class UIPanel_DeckInfo : UI_Panel {

	public GameObject	m_DeckInfo_Prefabs;

	private UI_DeckInfo	m_DeckInfo;

	private bool		m_isInvalidateState = false;

	protected override void OnAwake() {
		UI.AddPanel(this);
		EnableFade(0.2f, 0f);
	}
	
	private void OnEnable() {
		m_isInvalidateState = false;
		Invalidate();
	}
	
	protected override void OnInvalidate() {
		m_isInvalidateState = true;
		RefreshSetting();
	}
	
	private void RefreshSetting() {
		if (!m_isInvalidateState)
			return;

		// Later enables find m_DeckInfo already set, so the view is neither recreated nor set
		// again.
		if (m_DeckInfo == null) {
			UI.OpenIndicator();

			if (m_DeckInfo_Prefabs == null) {
				string pathUI = "UI_DeckInfo";
				// The loaded prefab exists only as the callback parameter, which shadows the
				// field, so the field stays null.
				AssetBundleManager.LoadUI(pathUI, delegate(GameObject m_DeckInfo_Prefabs) {
					if (m_DeckInfo_Prefabs != null) {
						StartCoroutine(CommonDefine.CreateObject(m_DeckInfo_Prefabs , transform , delegate(GameObject asset) {
							// The indicator is closed only when instantiation returns an object.
							if( asset != null)
							{
								m_DeckInfo = asset.GetComponent<UI_DeckInfo>();
								m_DeckInfo.SetDeckInfo(true, true);

								UI.CloseIndicator();
							}
						}));
					}
				});
			}
			
			else {
				StartCoroutine(CommonDefine.CreateObject(m_DeckInfo_Prefabs , transform , delegate(GameObject asset) {
					if( asset != null)
					{
						m_DeckInfo = asset.GetComponent<UI_DeckInfo>();
						m_DeckInfo.SetDeckInfo(true, true);

						UI.CloseIndicator();
					}
				}));
			}
		}
	}
}

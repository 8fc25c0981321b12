/*
 * Shows a short toast when a system buff change event names the local player. Awake caches the
 * popup, its label and its alpha tween once. WorldEventListener then plays a sound, fills the
 * localized text with the buff value and fades the popup out.
 */
using UnityEngine;

public class UiInGameBuffToastPopUp : MonoBehaviour {

	private Transform m_ToastPopUp = null;
	private UILabel m_label = null;
	private TweenAlpha m_ta = null;

	void Awake(){
		m_ToastPopUp = this.gameObject.transform.Find ("Toast_PopUp");
		if (m_ToastPopUp != null) {
			var label = m_ToastPopUp.Find ("Label");
			if (label != null) {
				m_label = label.GetComponent<UILabel> ();
			}
			m_ta = m_ToastPopUp.GetComponent<TweenAlpha> ();
		}
		AddEventListeners ();
	}

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	public void AddEventListeners(){
	}

	/// <summary>
	/// param1 must be a boxed player type and param2 a boxed int buff value; any other event type
	/// falls through the switch untouched.
	/// </summary>
	public void WorldEventListener( WORLD_EVENT_TYPE eEventType, object param1, object param2 )
	{
		switch( eEventType )
		{
		case WORLD_EVENT_TYPE.GAME_SYSTEMBUFF_CHANGE: {
				ZALRANEXPlayerType eType = (ZALRANEXPlayerType)param1;
				int buff = (int)param2;
				if( eType == GameWorld.Get().eUserPlayerType ) 
				{
					SoundManager.Get().PlayEffect( ZALRANEXEffectType.UI_PVP_GetBuff, false );
					m_ToastPopUp.gameObject.SetActive (true);
					string label = string.Format(LocalizationManager.Instance.GetTextValue( 329, LanguageDefine.Type.Common, LanguageDefine.StringType.name ),buff);
					if (m_label != null) {
						m_label.text = label;
					}
					if (m_ta != null) {
						// After ResetToBeginning the popup holds full opacity for 2 seconds, then
						// fades from 1 to 0 over 0.7 seconds, so a new buff restarts the whole
						// fade.
						m_ta.to = 0;
						m_ta.from = 1;
						m_ta.ResetToBeginning ();
						m_ta.delay = 2;
						m_ta.duration = 0.7f;
						m_ta.PlayForward ();
					}
				}
			} 
			break;
		};
	}
}

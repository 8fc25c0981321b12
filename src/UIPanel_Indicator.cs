/*
 * Restarts the background scale tween from its beginning each time the panel is enabled; on awake
 * the panel registers itself and sets its fade.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class UIPanel_Indicator : UI_Panel
{
	public TweenScale				m_TweenScale_BG;


	#region -- base func --

	protected override void OnAwake()
	{
		UI.AddPanel( this );
		EnableFade( 0.2f, 0.00f );
	}

	private void OnEnable()
	{
		StartAnimation();
    }
    #endregion

    public void StartAnimation()
    {
        m_TweenScale_BG.enabled = true;
        m_TweenScale_BG.ResetToBeginning();

        m_TweenScale_BG.Play(true);
    }
}

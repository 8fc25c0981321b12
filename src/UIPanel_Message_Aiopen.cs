using UnityEngine;

/// <summary>
/// Notice for a newly opened AI battle mode.
/// </summary>
public class UIPanel_Message_Aiopen : UI_Panel
{
	protected override void OnAwake()
	{
		UI.AddPanel (this);
		EnableFade(0.2f, 0f);
	}

	public void OnButton_Close()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);

		SetVisible(false);
		// After closing, the main UI is told to check the AI battle help mark.
		UI.GetPanel<UIPanel_MainUI>(delegate(UIPanel_MainUI panel)  // UI Panel 
		{
			if (panel != null)
			{
				panel.CondHelpAiBattle();  // 메인UI 에서도 AI전 머리에 물음표가 출력될수 있도록. 
			}
		} );
	}

}

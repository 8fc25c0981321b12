/*
 * Expansion notice panel that fades in; closing it plays a touch sound, hides it, then has the
 * world map open the new chapter.
 */
using UnityEngine;

public class UIPanel_Message_Exopen : UI_Panel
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

		UI.GetPanel<UIPanel_PVEWorldMap>(delegate(UIPanel_PVEWorldMap panel)
		{
			if (panel != null)
			{
				panel.ExopenNewChap ();  // 확장 완료후 새로운 챕터 열기.
			}
		} );
	}

}

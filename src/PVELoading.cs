/*
 * Picks one loading texture and one tip index, using 0 for both in single test mode. It hides
 * every other texture, fills the tip from help text and sets the character text by texture index.
 */
using System;
using UnityEngine;

public class PVELoading : MonoBehaviour
{
	public GameObject[] m_ListTexture;

	public LoadingSceneDescription[] m_ListObejct_Character_Text;
	public long[] m_longCharacterCode;

	public UILabel labelLoadingTip;

	private void Start()
	{
		int nSelectTexture = 0;
		int nSelectText = 0;
		if (GameWorld.Get()._singleTestMode)
		{
			nSelectTexture = 0;
			nSelectText = 0;
		}
		else
		{
			nSelectTexture = GameFramework.Instance.GetSelectLoadingTextureNumber();
			nSelectText = GameFramework.Instance.GetSelectLoadingDescNumber();
		}

		for (int i = 0; i < this.m_ListTexture.Length; i++)
		{
			if (i != nSelectTexture)
			{
				this.m_ListTexture[i].SetActive(false);
			}
		}

		labelLoadingTip.text = LocalizationManager.Instance.GetTextValue(nSelectText, LanguageDefine.Type.Help, LanguageDefine.StringType.name);
		// Indexed by the texture number, so both arrays need an entry for each texture.
		m_ListObejct_Character_Text[nSelectTexture].SetCharacterText(m_longCharacterCode[nSelectTexture]);
	}
}

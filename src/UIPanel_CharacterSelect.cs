/*
 * Lets the player pick a starting hero from three choices. OnEnable hides the UI and the 3D
 * selection effect, then Invalidate leads to OnInvalidate, which sets the flag and calls
 * RefreshSetting. RefreshSetting loads the three portraits from asset bundles or Resources and
 * shows the current choice through SetCharacter. The select buttons change m_Select and rerun
 * SetCharacter, which fills labels, icons and the 3D model and then moves and animates the
 * selection marker. GetSelectIndex exposes the choice, and OnButton_SelectHero opens the user-name
 * panel.
 */
using UnityEngine;

public class UIPanel_CharacterSelect : UI_Panel {

	public	Transform[]		m_Character_Select;
	public	UITexture[]		m_Texture_Character;

	public	GameObject		m_Object_UI;

	public	UISprite		m_Sprite_Class;
	public	UISprite		m_Sprite_Type;

	public	UILabel			m_Label_Name;
	public	UILabel			m_Label_Class;
	public	UILabel			m_Label_Type;
	public	UILabel			m_Label_Desc;

	public	Transform		m_Transform_Select;
	public	TweenScale		m_TweenScale_Select;
	public	TweenAlpha		m_TweenAlpha_Select;

	private	bool			m_isInvalidateState = false;

	/// <summary>
	/// Index 0..2 into SelectCharterCode and m_Character_Select. OnEnable does not reset it, so the
	/// last choice is kept when the panel is shown again.
	/// </summary>
	private int				m_Select = 0;




	protected override void OnAwake() {
		UI.AddPanel(this);
		EnableFade(0.2f, 0f);
	}

	private void OnEnable() {
		ResetSetting();
		m_isInvalidateState = false;
		Invalidate();
	}

	protected override void OnInvalidate() {
		m_isInvalidateState = true;
		RefreshSetting();
	}

	private void ResetSetting() {
		m_Object_UI.SetActive(false);
		m_Transform_Select.gameObject.SetActive(false);
		UI_CharacterManager.Instance.OffEffect_SelectCharacter();
	}

	private void RefreshSetting() {
		// Runs only after OnInvalidate has set the flag.
		if (!m_isInvalidateState)
			return;

		m_Object_UI.SetActive(true);

		// Each portrait is hidden first and shown once its texture is assigned; in asset-bundle
		// mode that happens later, in the load callback. Only indices 0 to 2 load a portrait.
		for (int i = 0; i < CommonDefine.UI.SelectCharterCode.Length; i++) {
			m_Texture_Character[i].gameObject.SetActive(false);

			if (i.Equals(0)) {
				if(ResourceManager.Get().m_UseAssetBundle) {
					string heroPath = "Hero_Warrior_P";
					AssetBundleManager.LoadTexture(heroPath, delegate(Texture tex) {
						m_Texture_Character[0].mainTexture = tex;
						m_Texture_Character[0].gameObject.SetActive(true);
					});
				}
				else {
					string heroPath = "Texture/HeroPortrait/Hero_Warrior_P";
					Texture tex = Resources.Load(heroPath) as Texture;
					m_Texture_Character[0].mainTexture = tex;
					m_Texture_Character[0].gameObject.SetActive(true);
				}
			}
			else if (i.Equals(1)) {
				if(ResourceManager.Get().m_UseAssetBundle) {
					string heroPath = "Hero_Patrol_P";
					AssetBundleManager.LoadTexture(heroPath, delegate(Texture tex) {
						m_Texture_Character[1].mainTexture = tex;
						m_Texture_Character[1].gameObject.SetActive(true);
					});
				}
				else {
					string heroPath = "Texture/HeroPortrait/Hero_Patrol_P";
					Texture tex = Resources.Load(heroPath) as Texture;
					m_Texture_Character[1].mainTexture = tex;
					m_Texture_Character[1].gameObject.SetActive(true);
				}
			}
			else if (i.Equals(2)) {
				if(ResourceManager.Get().m_UseAssetBundle) {
					string heroPath = "Hero_Cleric_P";
					AssetBundleManager.LoadTexture(heroPath, delegate(Texture tex) {
						m_Texture_Character[2].mainTexture = tex;
						m_Texture_Character[2].gameObject.SetActive(true);
					});
				}
				else {
					string heroPath = "Texture/HeroPortrait/Hero_Cleric_P";
					Texture tex = Resources.Load(heroPath) as Texture;
					m_Texture_Character[2].mainTexture = tex;
					m_Texture_Character[2].gameObject.SetActive(true);
				}
			}
		}

		SetCharacter();
	}

	private void SetCharacter() {
		// The hero is built from the selected code; a constructor result is never null, so the
		// check below always passes.
		RecvHeroInfo heroInfo = new RecvHeroInfo(CommonDefine.UI.SelectCharterCode[m_Select], true);


		if (heroInfo != null) {
			if (m_Label_Name != null) {
				m_Label_Name.text = heroInfo.GetData_FullName();
			}
			if (m_Label_Class != null) {
				m_Label_Class.text = CommonDefine.UI.Hero.GetRacial_Name(heroInfo.GetData_Race());
			}
			if (m_Label_Type != null) {
				m_Label_Type.text = CommonDefine.UI.Hero.GetJobClass_Name(heroInfo.GetData_Type());
			}

			if (m_Sprite_Class != null) {
				m_Sprite_Class.spriteName = CommonDefine.UI.Hero.GetRacial_Icon(heroInfo.GetData_Race());
			}
			if (m_Sprite_Type != null) {
				m_Sprite_Type.spriteName = CommonDefine.UI.Hero.GetJobClass_Icon(heroInfo.GetData_Type());
			}

			// The description label shows the localized common name string for the hero code.
			string contentsString = LocalizationManager.Instance.GetTextValue(heroInfo.m_nCode, LanguageDefine.Type.Common, LanguageDefine.StringType.name);

			if (m_Label_Desc != null) {
				string strLabel = contentsString;
				m_Label_Desc.text = strLabel;
			}

			UI_CharacterManager.Instance.OpenInventoryHero(heroInfo.GetData_ModelCodeName(), heroInfo.GetData_ModelInvenScale(), true, true, false);
		}

		Set_Select();
	}

	private void Set_Select() {
		m_Transform_Select.gameObject.SetActive(true);

		// Places the marker on the slot matching m_Select; if no slot matches, the marker keeps
		// its previous position.
		for (int i = 0; i < m_Character_Select.Length; i++) {
			if (m_Select.Equals(i)) {
				m_Transform_Select.localPosition = m_Character_Select[i].localPosition;
				break;
			}
		}

		// Both tweens are reset before playing so the marker animates again on every selection.
		m_TweenScale_Select.enabled = true;
		m_TweenScale_Select.ResetToBeginning();
		m_TweenScale_Select.Play(true);
		m_TweenAlpha_Select.enabled = true;
		m_TweenAlpha_Select.ResetToBeginning();
		m_TweenAlpha_Select.Play(true);
	}

	public int GetSelectIndex() {
		return m_Select;
	}


	/// <summary>
	/// Choosing the hero that is already selected does nothing, so the model and marker animation
	/// are not reloaded.
	/// </summary>
	public void OnButton_Select_1() {
		if (!m_Select.Equals(0)) {
			m_Select = 0;
			SetCharacter();
		}
	}
	public void OnButton_Select_2() {
		if (!m_Select.Equals(1)) {
			m_Select = 1;
			SetCharacter();
		}
	}
	public void OnButton_Select_3() {
		if (!m_Select.Equals(2)) {
			m_Select = 2;
			SetCharacter();
		}
	}

	public void OnButton_SelectHero() {
		UI.SetVisiblePanel<UIPanel_SetUserName>(true);
	}
}

/*
 * Shows one attendance reward with a check state, an icon chosen by reward kind, a title and a
 * reward text. UpdateData does all of this in one pass: it first resets scale and alpha, then
 * picks among the hero, equipment and item icon groups from the first reward entry. Rows whose
 * check type is neither 0 nor 1 also play an alpha and scale animation once, while the user's
 * attendance is still unchecked.
 */
using UnityEngine;

public class UIListItem_Attendance : UIReuseScrollViewCell
{
	public GameObject m_Group_Check;
	public UITexture m_Texture_Check;
	public UITexture[] m_Texture_Icon;
	public UILabel m_Label_Title;
	public UILabel m_Label_Text;

	public UISprite m_Sprite_HeroIcon;
	public GameObject m_Group_Item;
	public GameObject m_Group_Hero;
	public GameObject m_Group_Equip;
	public UISprite m_Equip_Frame;
	public UISprite m_Equip;
	public UISprite m_Equip_bg;
	public TweenAlpha	m_Tween_Alpha;
	public TweenScale	m_Tween_Scale;
	/// <summary>
	/// Set once the check animation has played on this cell object, so later updates of the same
	/// cell don't replay it.
	/// </summary>
	bool m_Check;

	public override void UpdateData(IReuseCellData CellData)
	{
		UIListItem_AttendanceCellData data = CellData as UIListItem_AttendanceCellData;
		if (data == null)
			return;

		attendanceRewardInfo info = data.m_Info;
		if (info == null)
			return;

		// Scale and check alpha are reset first because SetAnimation's tweens change them and the
		// cell may have shown an animated row before.
		transform.localScale = Vector3.one;
		m_Texture_Check.alpha = 1.0f;

		// Type 0 hides the check, 1 shows it, and any other value shows it and may also animate.
		if (data.m_IsCheckType.Equals(0))
		{
			m_Group_Check.SetActive(false);
		}
		else if (data.m_IsCheckType.Equals(1))
		{
			m_Group_Check.SetActive(true);
		}
		else
		{
			m_Group_Check.SetActive(true);

			if (m_Check == false)
			{
				if (DataManager.Instance.m_RecvUserData.m_AttChecked == false)
				{
					SetAnimation();
					m_Check = true;
				}
			}
		}

		// The reward kind is the first decimal digit of the reward code. A code starting with 6 is
		// shown as a hero, found through the hero table and then the model table.
		int nType = System.Convert.ToInt32(info.reward[0].lValue.ToString().Substring(0, 1));
		//아이템아이콘
		if (nType.Equals(6))
		{
			m_Group_Hero.SetActive(true);
			m_Group_Item.SetActive(false);
			m_Group_Equip.SetActive(false);

			long nTokenToHeroCode = CommonDefine.UI.Item.ConvertTokenToHero(info.reward[0].lValue.ToString());

			heroInfo heroData = null;
			if (TableManager.Get().m_HeroInfoTable.GetData(nTokenToHeroCode, out heroData))
			{
				modelInfo modelData = null;
				if (TableManager.Get().m_ModelInfoTable.GetData(heroData.modelCode, out modelData))
				{
					m_Sprite_HeroIcon.spriteName = modelData.modelCodeName;
				}
			}
		}
		else
		{
			equipInfo equipData;
			// Other rewards first try the equipment table, whose grade picks the sprite names. For
			// example, grade 3 gives "Weapone_Frame_3" and "Item_Bg_3".
			if (TableManager.Get().m_EquipInfoTable.GetData(info.reward[0].lValue, out equipData))
			{
				m_Group_Hero.SetActive(false);
				m_Group_Item.SetActive(false);
				m_Group_Equip.SetActive(true);
				m_Equip.spriteName = equipData.icon;
				m_Equip_Frame.spriteName = "Weapone_Frame_" +  equipData.grade.ToString();
				m_Equip_bg.spriteName = "Item_Bg_" + equipData.grade.ToString();
			}
			else
			{
				m_Group_Hero.SetActive(false);
				m_Group_Item.SetActive(true);
				m_Group_Equip.SetActive(false);

				string iconName = CommonDefine.UI.GetAttendceItemIconName((int)info.reward[0].lValue, info.reward[0].nValue);

				// A non-empty icon in the reward info replaces the computed icon name.
				if (info.icon != string.Empty)
				{
					iconName = info.icon;
				}

				// nTextureSize is the index of the m_Texture_Icon entry that is shown and given
				// the texture; every other entry is hidden.
				int nTextureSize = CommonDefine.UI.GetAttendanceIconSize(iconName);

				if (ResourceManager.Get().m_UseAssetBundle)
				{
					if (m_Texture_Icon != null)
					{
						// The asset bundle path assigns the texture inside a callback. The other
						// branch loads it at once from Resources under Texture/Texture/.
						AssetBundleManager.LoadTexture(iconName, (tex) =>
						{
							for (int index = 0; index < m_Texture_Icon.Length; ++index)
							{
								if (nTextureSize == index)
								{
									m_Texture_Icon[index].gameObject.SetActive(true);
								}
								else
								{
									m_Texture_Icon[index].gameObject.SetActive(false);
								}

								m_Texture_Icon[nTextureSize].mainTexture = tex;
							}
						});
					}
				}
				else
				{
					if (m_Texture_Icon != null)
					{
						iconName = string.Format("Texture/Texture/{0}", iconName);
						Texture tex = Resources.Load(iconName) as Texture;

						for (int index = 0; index < m_Texture_Icon.Length; ++index)
						{
							if (nTextureSize == index)
							{
								m_Texture_Icon[index].gameObject.SetActive(true);
							}
							else
							{
								m_Texture_Icon[index].gameObject.SetActive(false);
							}

							m_Texture_Icon[nTextureSize].mainTexture = tex;
						}
					}
				}
			}
		}

		// The title format gets m_Index + 1, so the first row shows 1.
		m_Label_Title.text = string.Format(LocalizationManager.Instance.GetTextValue(9030000, LanguageDefine.Type.Common, LanguageDefine.StringType.name), data.m_Index + 1);
		// The amount suffix is added only above one, so nValue 3 appends " x 3".
		m_Label_Text.text = LocalizationManager.Instance.GetTextValue(info.reward[0].lValue, LanguageDefine.Type.Item, LanguageDefine.StringType.name) + (info.reward[0].nValue > 1 ? " x " + info.reward[0].nValue : string.Empty);
	}


	private void SetAnimation()
	{
		m_Tween_Alpha.ResetToBeginning();
		m_Tween_Alpha.Play(true);

		m_Tween_Scale.ResetToBeginning();
		m_Tween_Scale.Play(true);
	}

}

public class UIListItem_AttendanceCellData : IReuseCellData
{
	public int m_Index;
	public attendanceRewardInfo m_Info;
	public int m_IsCheckType;

	public UIListItem_AttendanceCellData(int index, attendanceRewardInfo info, int type)
	{
		m_Index = index;
		m_Info = info;
		m_IsCheckType = type;
	}

	public int Index
	{
		get
		{
			return m_Index;
		}
		set
		{
			m_Index = value;
		}
	}

}

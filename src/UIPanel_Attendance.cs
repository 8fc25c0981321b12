/*
 * Shows the rewards of one attendance event. SetData looks up the received attendance record by
 * code and passes it to SetList. SetList resets the scroll view and collects the reward rows whose
 * baseEventCode matches the event. It shows the last matching row as the final reward: claim
 * check, title, reward text, and a hero, equip or item icon. It puts the other rows into the
 * reusable grid with a claimed state and then scrolls the grid. OnInvalidate sets the invalidate
 * flag and OnEnable clears it before calling Invalidate; RefreshSetting is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPanel_Attendance : UI_Panel {
	public	UIReuseGrid			m_Grid_Attend;
	public	UIPanel				m_ScrollView;

	public	UILabel				m_Label_Title;
	public	UILabel				m_Label_Message;

	public	GameObject			m_Group_Final_Check;
	public	UITexture[]			m_Texture_Icon;
	public	UILabel				m_Label_Final_Title;
	public	UILabel				m_Label_Final_Text;
	public	UISprite			m_Sprite_HeroIcon;
	public	GameObject			m_Group_Item;
	public	GameObject			m_Group_Hero;
	public	GameObject			m_Group_Equip;
	public	UISprite			m_Equip_Frame;
	public	UISprite			m_Equip;
	public	UISprite			m_Equip_bg;

	public	TweenAlpha			m_Tween_Alpha;
	public	TweenScale			m_Tween_Scale;

	/// <summary>
	/// Set true in OnInvalidate and reset to false in OnEnable just before Invalidate runs.
	/// </summary>
	private bool				m_isInvalidateState = false;

	private int					m_nNewSSGrade = 0;
	private bool				m_SeasonStart = false;

	protected override void OnAwake() {
		UI.AddPanel(this);
		EnableFade(0.2f, 0f);
	}

	protected override void OnInvalidate() {
		m_isInvalidateState = true;
		if (IsVisible()) {
			RefreshSetting();
		}
	}

	private void OnEnable() {
		m_isInvalidateState = false;
		Invalidate();
	}

	public void RefreshSetting() {
	}

	public void SetData(int aCode) {
		RecvAttendanceInfo recvAttendanceInfo = DataManager.Instance.m_RecvAttendanceData.GetData(aCode);
		if (recvAttendanceInfo != null) {
			SetList(recvAttendanceInfo);
		}
	}

	/// <summary>
	/// Sets the SpringPanel strength to zero before moving the panel back to the origin with a zero
	/// clip offset, so the list is shown from its start.
	/// </summary>
	public void ResetPos() {
		if (m_ScrollView == null) {
			return;
		}

		SpringPanel panel = m_ScrollView.GetComponent<SpringPanel>();
		if (panel != null) {
			panel.strength = 0;
		}

		m_ScrollView.transform.localPosition = new Vector3(0f, 0f,0f);
		m_ScrollView.clipOffset = new Vector2(0f, 0f);
	}

	private void SetList(RecvAttendanceInfo attendInfo) {
		ResetPos();
		m_Grid_Attend.ClearItem(true);

		List<attendanceRewardInfo> attendanceRewardList = new List<attendanceRewardInfo>();

		attendanceInfo attendInfoData = null;
		attendanceRewardInfo attendRewardData = null;
		if (TableManager.Get().m_attendanceInfoTable.GetData(attendInfo.m_nCode, out attendInfoData)) {
			m_Label_Message.text = LocalizationManager.Instance.GetTextValue(attendInfoData.langCode2 , LanguageDefine.Type.Common, LanguageDefine.StringType.name);

			// Every matching row goes into the list in enumeration order, and attendRewardData is
			// left holding the last one, which this panel treats as the final reward.
			foreach(KeyValuePair<long, attendanceRewardInfo> Rewarditem in TableManager.Get().m_attendanceRewardInfoTable.dataMap)
			{
				if( Rewarditem.Value.baseEventCode == attendInfo.m_nCode)
				{
					attendanceRewardList.Add(Rewarditem.Value);
					attendRewardData = Rewarditem.Value;
				}
			}

			if (attendRewardData != null) {
				// The final reward counts as claimed once the received reward code reaches it; for
				// example, a final code of 1028 and a received code of 1028 or higher shows the
				// check.
				if (attendRewardData.code <= attendInfo.m_nRewardCode) {
					m_Group_Final_Check.SetActive(true);
					
					// The stamp animation plays only while the user's attendance-checked flag is
					// false.
					if( DataManager.Instance.m_RecvUserData.m_AttChecked == false)
					{
						SetAnimation();
					}
				} else {
					m_Group_Final_Check.SetActive(false);
				}

				m_Label_Final_Title.text = string.Format(LocalizationManager.Instance.GetTextValue(9030000) , attendInfoData.count);

				string strLabel = string.Empty;
				// Builds one line per reward, "name x quantity", adding the quantity only when it
				// is above 1. A newline goes between entries but not after the last one. For
				// example, a single item plus 5 of another gives "A\nB x 5".
				for (int i = 0; i < attendRewardData.reward.Count; ++i) {
					strLabel += LocalizationManager.Instance.GetTextValue(attendRewardData.reward[i].lValue, LanguageDefine.Type.Item, LanguageDefine.StringType.name);
					if (attendRewardData.reward[i].nValue > 1) {
						strLabel +=  " x " + attendRewardData.reward[i].nValue;
					}
					
					if (attendRewardData.reward.Count > (i + 1)) {
						strLabel += "\n";
					}
				}
				m_Label_Final_Text.text = strLabel;
				
				//==============================================================================
				// check first item is hero data?
				
				Int32 itemIndex = Convert.ToInt32(attendRewardData.reward[0].lValue.ToString().Substring(0 , 1));
				
				equipInfo eInfo = null;
				
				if( itemIndex == 6) // hero
				{
					m_Group_Hero.SetActive(true);
					m_Group_Equip.SetActive(false);
					m_Group_Item.SetActive(false);
					
					Int64 tempCharCode = CommonDefine.UI.Item.ConvertTokenToHero(attendRewardData.reward[0].lValue.ToString());
					heroInfo heroInfoData = null;
					if (TableManager.Get().m_HeroInfoTable.GetData(tempCharCode, out heroInfoData)) 
					{
						
						modelInfo modelInfoData = null;
						if (TableManager.Get().m_ModelInfoTable.GetData(heroInfoData.modelCode, out modelInfoData)) 
						{
							m_Sprite_HeroIcon.spriteName = modelInfoData.modelCodeName;
						}
					}
				}

				else if (TableManager.Get().m_EquipInfoTable.GetData(attendRewardData.reward[0].lValue, out eInfo))
				{
					// Reached when the first digit is not 6 and the code is found in the equip
					// table; the frame and background sprite names are built from the equip grade.
					m_Group_Hero.SetActive(false);
					m_Group_Item.SetActive(false);
					m_Group_Equip.SetActive(true);

					m_Equip.spriteName = eInfo.icon;
					m_Equip_Frame.spriteName = "Weapone_Frame_" + eInfo.grade.ToString();
					m_Equip_bg.spriteName = "Item_Bg_" + eInfo.grade.ToString();
				}
				

				// item icon
				else
				{
					m_Group_Hero.SetActive(false);
					m_Group_Item.SetActive(true);
					m_Group_Equip.SetActive(false);

					// The helper gives a default icon name from code and quantity; a non-empty
					// icon on the reward row replaces it.
					string item_Icon = CommonDefine.UI.GetAttendceItemIconName((int)attendRewardData.reward[0].lValue, attendRewardData.reward[0].nValue);

					if (attendRewardData.icon != string.Empty) {
						item_Icon = attendRewardData.icon;
					}

					// size picks one of three texture slots, and the other two are hidden with
					// wraparound. For example, size 0 shows slot 0 and hides slots 2 and 1. This
					// expects size in 0..2.
					int size = CommonDefine.UI.GetAttendanceIconSize(item_Icon);

					if(ResourceManager.Get().m_UseAssetBundle) {
						if (m_Texture_Icon != null) 
						{
							// In asset-bundle mode the texture arrives asynchronously, so the slot
							// switch and assignment happen inside the callback.
							AssetBundleManager.LoadTexture(item_Icon, delegate(Texture tex) 
							                               {
								m_Texture_Icon[size].gameObject.SetActive(true);
								m_Texture_Icon[(size - 1) < 0 ? 2 : (size - 1)].gameObject.SetActive(false);
								m_Texture_Icon[(size + 1) > 2 ? 0 : (size + 1)].gameObject.SetActive(false);
								m_Texture_Icon[size].mainTexture = tex;
							});
						}
					}
					else {
						if (m_Texture_Icon != null) {
							// Without asset bundles the icon is loaded from Resources under the
							// Texture/Texture folder.
							item_Icon = string.Format("Texture/Texture/{0}", item_Icon);
							Texture tex = Resources.Load(item_Icon) as Texture;
							
							m_Texture_Icon[size].gameObject.SetActive(true);
							m_Texture_Icon[(size - 1) < 0 ? 2 : (size - 1)].gameObject.SetActive(false);
							m_Texture_Icon[(size + 1) > 2 ? 0 : (size + 1)].gameObject.SetActive(false);
							m_Texture_Icon[size].mainTexture = tex;
						}
					}
				}
			}
		}

		// Count - 1 leaves out the last row, which is shown in the final group instead. For
		// example, with received code 1005: row 1004 is claimed (1), row 1005 was just claimed
		// (2), and row 1006 is not claimed (0).
		for (int i = 0; i < attendanceRewardList.Count - 1; ++i) {
			int rewardType = 0;
			if (attendanceRewardList[i].code < attendInfo.m_nRewardCode) {
				rewardType = 1; // Got
			} else if (attendanceRewardList[i].code == attendInfo.m_nRewardCode) {
				rewardType = 2; // Just Got
			} else {
				rewardType = 0; // No
			}

			UIListItem_AttendanceCellData attData = new UIListItem_AttendanceCellData(i, attendanceRewardList[i], rewardType);

			m_Grid_Attend.AddItem(attData, false);
		}

		m_Grid_Attend.UpdateAllCellData();

		// When the received code is within one of the final reward, the grid scrolls near its end.
		// For example, 28 rows give 25 cells times the cell height, applied as a negative clip
		// offset and an equal positive position so the two cancel.
		if (attendRewardData != null && attendInfo.m_nRewardCode + 1 >= attendRewardData.code) {
			int height = attendanceRewardList.Count-3;

			float testHeight = height * m_Grid_Attend.m_cellHeight;

			m_Grid_Attend.m_ReuseScrollView.panel.clipOffset = new Vector2(0, (testHeight == 0 ? 0 : -testHeight));
			m_Grid_Attend.m_ReuseScrollView.transform.localPosition = new Vector3(0, (testHeight == 0 ? 0 : testHeight), 0);

			m_Grid_Attend.UpdateAllCellData();
		} else {
			// Grid Repositioning
			if (attendanceRewardList.Count > 4 && attendInfoData != null) {
				// Otherwise, only when there are more than 4 rows and the event row was found, the
				// grid jumps to the current order, converted from 1-based to a 0-based index.
				m_Grid_Attend.SetPostion(attendInfo.m_nCurrentOrder - 1);
			}
		}
	}

	/// <summary>
	/// Fades the final check in over 0.3 s while it shrinks from double size to normal over 0.8 s.
	/// ResetToBeginning runs before Play so each call restarts from the from values.
	/// </summary>
	private void SetAnimation()
	{
		m_Tween_Alpha.enabled = true;
		m_Tween_Alpha.delay = 0f;
		m_Tween_Alpha.from = 0f;
		m_Tween_Alpha.to = 1f;
		m_Tween_Alpha.duration = 0.3f;
		m_Tween_Alpha.ResetToBeginning();
		m_Tween_Alpha.Play(true);
		
		m_Tween_Scale.enabled = true;
		m_Tween_Scale.delay = 0f;
		m_Tween_Scale.from = new Vector3(2.0f, 2.0f, 2.0f);
		m_Tween_Scale.to = Vector3.one;
		m_Tween_Scale.duration = 0.8f;
		m_Tween_Scale.ResetToBeginning();
		m_Tween_Scale.Play(true);
	}

	/// <summary>
	/// Only plays the cancel sound effect.
	/// </summary>
	public void OnButton_Next() {
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Cancel);
	}
}

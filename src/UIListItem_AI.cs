/*
 * Shows one row of a stage list and turns a tap on it into either a reset purchase or a first
 * entry into deck setup. UpdateData copies the row's code, used heroes, clear count and reset
 * count from UIListItem_AibattleCellData into fields. SetData then looks up the stage row and sets
 * the clear, hero, reset and lock visuals from those values. The button handlers read the same
 * fields and stage row, so UpdateData must have run for the current row first.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIListItem_Aibattle : UIReuseScrollViewCell {

	public GameObject m_Group;
	public GameObject m_Group_Clear;
	public GameObject m_Object_Check;

	public UILabel m_Label_Title;
	public UILabel m_Label_Diff;

	public GameObject m_Group_Hero;
	public UISprite[] m_Sprite_Hero;

	/// <summary>
	/// These fields are overwritten on every UpdateData because one cell object is reused for many
	/// rows.
	/// </summary>
	private int m_code;
	private List<int> m_usedHeros;
	private int m_clear;
	private int m_reset;

	/// <summary>
	/// Stage table row for m_code, filled by SetData and read by both button handlers for reset
	/// costs, admission fees and the reset limit.
	/// </summary>
	private sModeStageInfo stage;

	public GameObject m_Object_Reset;
	public UILabel m_Label_Reset;

	public UILabel m_Label_Lock;
	public UISprite m_Sprite_unLock;
	public UISprite m_Sprite_Lock;

	public override void UpdateData(IReuseCellData CellData)
	{
		m_Group.SetActive(true);
		m_code = (CellData as UIListItem_AibattleCellData).m_code;
		m_usedHeros = (CellData as UIListItem_AibattleCellData).m_usedHeros;
		m_clear = (CellData as UIListItem_AibattleCellData).m_clear;
		m_reset = (CellData as UIListItem_AibattleCellData).m_reset;

		SetData();

	}

	private void SetData()
	{
		// A failed lookup is only logged, and execution goes on with whatever stage holds.
		if (!TableManager.Get().m_sModeStageInfoTable.GetData(m_code, out stage))
		{
			Debug.Log("No Stage Info");
		}
		// An untouched stage hides every progress element. When m_clear is 0 but m_reset is above
		// 0, neither branch runs, and these objects keep their previous state.
		if (m_clear == 0 && m_reset == 0)
		{
			m_Group_Clear.SetActive(false);
			m_Object_Check.SetActive(false);
			m_Object_Reset.SetActive(false);
			m_Group_Hero.SetActive(false);
		}else if(m_clear > 0)
		{
			m_Group_Hero.SetActive(true);
			// Exactly three hero slots are filled, so m_usedHeros needs at least three entries
			// whenever m_clear is above 0.
			for (int i = 0; i < 3; ++i)
			{
				m_Sprite_Hero[i].spriteName = CommonDefine.UI.GetHeroModel_HeroCode(m_usedHeros[i]);
            }

			// Equal clear and reset counts hide the progress markers. Otherwise the counter shows
			// the resets left, so resetCountMax 3 and m_reset 1 display "2".
			if (m_clear == m_reset)
			{
				m_Object_Check.SetActive(false);
				m_Group_Clear.SetActive(false);
				m_Object_Reset.SetActive(false);
			}
			else
			{
				m_Object_Check.SetActive(true);
				m_Group_Clear.SetActive(true);
				m_Object_Reset.SetActive(true);
				m_Label_Reset.text = "" + (stage.resetCountMax - m_reset);
			}
		}


		m_Label_Title.text = LocalizationManager.Instance.GetTextValue(m_code, LanguageDefine.Type.sMode, LanguageDefine.StringType.name);

        // Grades 1 to 3 get a localized label wrapped in NGUI markup. Any other grade leaves the
        // label text as it was.
        switch (stage.difficultyGrade)
		{
			case 1:
				m_Label_Diff.text = "[67D42C][C]" + LocalizationManager.Instance.GetTextValue(2312, LanguageDefine.Type.Common, LanguageDefine.StringType.name) + "[/C][-]";
				break;
            case 2:
				m_Label_Diff.text = "[DEA907][C]" + LocalizationManager.Instance.GetTextValue(2313, LanguageDefine.Type.Common, LanguageDefine.StringType.name) + "[/C][-]";
                break;
            case 3:
				m_Label_Diff.text = "[F64646][C]" + LocalizationManager.Instance.GetTextValue(2314, LanguageDefine.Type.Common, LanguageDefine.StringType.name) + "[/C][-]";
                break;
			default:
				break;
		}

		// The row is locked while the stage's open rank is above the player's best PvP rank. Rank
		// names are keyed at 2000 plus the rank, so open rank 5 uses text 2005.
		if (stage.sModeOpenRank > DataManager.Instance.m_RecvPvpInfo.m_nBestRank)
		{
			m_Sprite_Lock.gameObject.SetActive(true);
			m_Sprite_unLock.gameObject.SetActive(false);
			m_Label_Lock.gameObject.SetActive(true);
            m_Group_Clear.SetActive(true);

			m_Label_Lock.text = string.Format(
				LocalizationManager.Instance.GetTextValue(2322, LanguageDefine.Type.Common, LanguageDefine.StringType.name),
				LocalizationManager.Instance.GetTextValue(2000 + stage.sModeOpenRank, LanguageDefine.Type.Common, LanguageDefine.StringType.name));
		}
		else
		{
			m_Sprite_Lock.gameObject.SetActive(false);
            m_Sprite_unLock.gameObject.SetActive(true);
            m_Label_Lock.gameObject.SetActive(false);
		}
	}

	public void OnButton_Select()
	{
		// SetData's lock sprite also serves as the locked flag, so a locked row ignores taps and
		// plays no sound.
		if (m_Sprite_Lock.gameObject.activeSelf)
			return;
		
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
		if (m_Group_Clear.activeSelf)//클리어 했거나 진행중일때
		{
			// The reset cost depends on how many resets were already used: 0 uses resetCash1, 1
			// uses resetCash2, and 2 or more shows toast 2325 and stops.
			int needDia;
			if(m_reset == 0)
			{
				needDia = stage.resetCash1;
			}
			else if(m_reset == 1)
			{
				needDia = stage.resetCash2;
            }
			else // 리셋을 최대치로 다 하고 남은 스테이지 다 클리어 했을 때만 생김
			{
				UI.OpenToastNotice(2325);
				return;
			}

			// The fee list holds one entry built from code 103 and the cost. It is sent with the
			// stage code only after the player confirms.
			List<Fee> fee = new List<Fee>();
			fee.Add(Fee.Create(103, needDia));

			bool isOnTraining = false;

			// istraining runs parallel to m_usedHeros, with one flag per hero at the same index,
			// and both lists go to the dialog.
			List<bool> istraining = new List<bool>();

			for (int i = 0; i < m_usedHeros.Count; ++i)
			{
				if (DataManager.Instance.m_RecvHeroData.GetRecvHeroInfo(m_usedHeros[i]).m_Is_eIng)
				{
					istraining.Add(true);
					isOnTraining = true;
				}
				else
					istraining.Add(false);
			}

			// If any used hero has m_Is_eIng set, only this reset box opens. Its callback is
			// empty, so nothing is sent.
			if (isOnTraining)
			{
				//modal - 수련 중인 영웅이 텀
				UI.OpenMessageBoxReset(10000,
					LocalizationManager.Instance.GetTextValue(2429, LanguageDefine.Type.Common, LanguageDefine.StringType.name),
					m_usedHeros, istraining, (state) =>
					{
					});
			}
			else
			{
				UI.OpenMessageBox_Reset(10000,
					LocalizationManager.Instance.GetTextValue(2326, LanguageDefine.Type.Common, LanguageDefine.StringType.name) + "\n"
					+ string.Format(LocalizationManager.Instance.GetTextValue(2324, LanguageDefine.Type.Common, LanguageDefine.StringType.name), stage.resetCountMax - m_reset),
					needDia, m_usedHeros, (state) =>
					{
						if (state == true)
						{
							// Cash is checked only after the player confirms. If it falls short,
							// message 738 is offered and, if accepted, the shop opens on its
							// diamond page; otherwise the packet is sent.
							if (DataManager.Instance.m_RecvUserData.m_nCash < needDia)
							{
								UI.OpenMessageBox(10000, 738, false, true, result =>
								{
									if (result)
									{
										UI.SetVisiblePanel<UIPanel_Shop>(true, shop =>
										{
											if (shop != null)
												shop.OpenDiamondShop();
										});
									}
								});
							}
							else
							{
								WebPacketManager.Instance.Send_Packet_AiBattle(m_code, fee);
							}
						}
					});
			}

		}
		else//처음 도전일때
		{
            // On a first attempt after at least one reset, the AI battle data is flagged as reset
            // and its deck is rebuilt from the used heroes before the deck panel opens.
            if(m_reset > 0)
			{
				DataManager.Instance.m_RecvAibattleInfo.reseted = true;

				// 비워진애들 디폴트생성
				DataManager.Instance.m_RecvAibattleInfo.m_rDeck = new RecvDeckInfo(m_usedHeros);

				DataManager.Instance.m_RecvAibattleInfo.RefreshHero();
			}
            else
            {
				DataManager.Instance.m_RecvAibattleInfo.reseted = false;
            }

            // selected_code and the fee are applied inside the callback, once the panel exists.
            // m_reset 0, 1 or 2 picks admission fee 1, 2 or 3, and larger values set no fee.
            UI.SetVisiblePanel<UIPanel_DeckMode_AI>(true, false, (panel) =>
			{
				panel.selected_code = m_code;

                if(m_reset == 0)
				{
					panel.SetFee(stage.admissionFee1);
					
				}
				else if (m_reset == 1)
				{
                    panel.SetFee(stage.admissionFee2);
					
                }
				else if (m_reset == 2)
				{
					panel.SetFee(stage.admissionFee3);
				}
			});
		}
	}

	/// <summary>
	/// Uses the same cost tiers as the reset branch of OnButton_Select. Here, m_reset of 2 or more
	/// returns silently before the touch sound, and no training check is made.
	/// </summary>
	public void OnButton_Reset()
	{
		int needDia;
		if(m_reset == 0)
		{
			needDia = stage.resetCash1;
		}
		else if(m_reset == 1)
		{
			needDia = stage.resetCash2;
		}
		else
		{
            return;
		}

		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

		List<Fee> fee = new List<Fee>();
		fee.Add(Fee.Create(103, needDia));

		// The dialog text shows resetCountMax minus m_reset, and confirming runs the same cash
		// check as OnButton_Select.
		UI.OpenMessageBox_UseDia(10000, 
			string.Format(LocalizationManager.Instance.GetTextValue(2324,
			LanguageDefine.Type.Common, LanguageDefine.StringType.name), stage.resetCountMax-m_reset ), needDia, (state) =>
		{
			if (state == true)
			{
				if (DataManager.Instance.m_RecvUserData.m_nCash < needDia)
				{
					UI.OpenMessageBox(10000, 738, false, true, result =>
					{
						if (result)
						{
							UI.SetVisiblePanel<UIPanel_Shop>(true, shop =>
							{
								if (shop != null)
									shop.OpenDiamondShop();
							});
						}
					});
				}
				else
				{
					WebPacketManager.Instance.Send_Packet_AiBattle(m_code, fee);
				}
			}
		});
	}
}

/// <summary>
/// Holds the data for one row, which UpdateData reads. Index reads and writes m_Index for
/// IReuseCellData.
/// </summary>
public class UIListItem_AibattleCellData : IReuseCellData
{
	public int m_Index;

	public int m_code;
	public List<int> m_usedHeros;
	public int m_clear;
	public int m_reset;

	public UIListItem_AibattleCellData(int index, int code, List<int> heros, int clear, int reset)
	{
		m_Index = index;
		m_code = code;
		m_usedHeros = heros;
		m_clear = clear;
		m_reset = reset;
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

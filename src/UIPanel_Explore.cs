/*
 * Runs the explore screen for one chapter: its title, base explore time, reward icons, a sortable
 * list of the player's heroes and a deck that heroes are toggled into and out of. SetData loads
 * the chapter row into ch, and SetData_Hero later reads ch to show the time divided by the summed
 * power of heroes marked in use. Showing the panel resets the grid and clears m_isInvalidateState;
 * only OnInvalidate sets the flag again, and RefreshSetting and SetData_Hero do nothing until
 * then. RefreshSetting picks myDeck either from the deck stored by SaveCurDeck (used once) or from
 * a new RecvDeckInfo. The Explore button sends the chapter index and the deck's hero list to the
 * server.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class UIPanel_Explore : UI_Panel
{
	/// <summary>
	/// Cached from m_Object_HeroGrid in OnAwake, so the grid object and this component share one
	/// GameObject.
	/// </summary>
	UIReuseGrid m_HeroGrid;

	#region Content
	[SerializeField]
	public UIPanel m_ScrollView;
	[SerializeField]
	public UILabel m_Label_Title;
	[SerializeField]
	public GameObject m_Object_HeroGrid;

	[SerializeField]
	public GameObject m_Group_Sort_UP;
	[SerializeField]
	public GameObject m_Group_Sort_Down;
	[SerializeField]
	public GameObject m_Group_Sort_Hero;
	[SerializeField]
	public GameObject[] m_Object_Hero_SortCheck;
	[SerializeField]
	public UILabel m_Label_Sort;
	[SerializeField]
	public UILabel m_Label_Time;

	[SerializeField]
	public UIGrid m_Grid_Rewards;
	[SerializeField]
	public UISprite[] m_Sprite_Rewards;
	[SerializeField]
	public UISprite[] m_Sprite_Frame;
	[SerializeField]
	public UISprite[] m_Sprite_Rewards_e;
	[SerializeField]
	public UISprite[] m_Sprite_Frame_e;
	[SerializeField]
	public UISprite[] m_Sprite_Rewardsbg;
	[SerializeField]
	public UISprite[] m_Sprite_Rewardsbg_e;

	/// <summary>
	/// Gate for RefreshSetting and SetData_Hero: OnEnable clears it and OnInvalidate sets it, so
	/// the hero list is never built before invalidation.
	/// </summary>
	bool m_isInvalidateState = false;

	/// <summary>
	/// Chapter chosen by SetData; SaveCurDeck stores it and OnButton_Explore sends it.
	/// </summary>
	int m_chp_index = 0;
	#endregion

	#region Page
	[SerializeField]
	public UISlot_DeckHero m_SlotDeckHero;

	public RecvDeckInfo myDeck;
	#endregion

	#region Animation
	[SerializeField]
	public TweenScale m_TweenScale_BG;
	#endregion

	/// <summary>
	/// Chapter row filled by SetData. SetData_Hero reads exploreTime from it, so SetData should run
	/// before the list is built.
	/// </summary>
	chapterInfo ch;

	#region Base method
	/// <summary>
	/// Registers the panel and calls EnableFade(0, 0). The grid component is looked up only if it
	/// is not cached yet.
	/// </summary>
	protected override void OnAwake()
	{
		UI.AddPanel(this);
		EnableFade(0, 0);

		if (m_HeroGrid == null)
		{
			m_HeroGrid = m_Object_HeroGrid.GetComponent<UIReuseGrid>();
		}
	}
	
	/// <summary>
	/// Marks the panel ready; the hero list and deck are rebuilt at once only while the panel is
	/// visible.
	/// </summary>
	protected override void OnInvalidate()
	{
		m_isInvalidateState = true;
		if (this.IsVisible())
		{
			this.RefreshSetting();
		}
	}
	#endregion

	#region Show method
	private void ResetSetting()
	{
		m_Object_HeroGrid.gameObject.SetActive(false);

		m_HeroGrid.ClearItem();
	}

	/// <summary>
	/// Order matters: the grid is cleared and the gate closed before Invalidate, so any rebuild
	/// starts from an empty grid.
	/// </summary>
	private void OnEnable()
	{
		ResetSetting();
		m_isInvalidateState = false;
		this.Invalidate();

		StartAnimation();
	}

	public void StartAnimation()
	{
		// Enables the tween, rewinds it to the start and plays it forward, so each showing replays
		// the background scale from the beginning.
		m_TweenScale_BG.enabled = true;
		m_TweenScale_BG.ResetToBeginning();
		m_TweenScale_BG.Play(true);
	}

	void RefreshSetting()
	{
		if (!m_isInvalidateState)
		{
			return;
		}

		// A deck saved by SaveCurDeck is reused once; clearing retry makes the next opening start
		// from a new RecvDeckInfo(true).
		if (DataManager.Instance.m_TempExploreInfo.retry == true)
		{
			myDeck = DataManager.Instance.m_TempExploreInfo.m_rDeck;
			DataManager.Instance.m_TempExploreInfo.retry = false;
		}
		else
		{
			myDeck = new RecvDeckInfo(true);
		}
		SetData_Hero(true);
		// Reset_Sort also calls SetSort for the current sort mode, so the hero list is rebuilt
		// once more here.
		Reset_Sort();

		SetDeckInfo(myDeck);
	}

	public void SaveCurDeck()
	{
		DataManager.Instance.m_TempExploreInfo.m_rDeck = myDeck;
		// Setting retry makes the next RefreshSetting restore this deck and not create a new one.
		DataManager.Instance.m_TempExploreInfo.retry = true;
		DataManager.Instance.m_TempExploreInfo.chp = m_chp_index;
	}

	public string ConvertTimetoString(TimeSpan timeSpan)
	{
		string time;
		// Shows the largest nonzero unit with the next smaller one, e.g. 90061 seconds (1d 1h 1m
		// 1s) goes to the days format with 1 and 1. Zero or negative spans fall through to the
		// seconds format.
		if (timeSpan.Days > 0)
		{
			time = string.Format(LocalizationManager.Instance.GetTextValue(2406), timeSpan.Days, timeSpan.Hours);
		}
		else if (timeSpan.Hours > 0)
		{
			time = string.Format(LocalizationManager.Instance.GetTextValue(2407), timeSpan.Hours, timeSpan.Minutes);
		}
		else if (timeSpan.Minutes > 0)
		{
			time = string.Format(LocalizationManager.Instance.GetTextValue(2408), timeSpan.Minutes, timeSpan.Seconds);
		}
		else
		{
			time = string.Format(LocalizationManager.Instance.GetTextValue(2409), timeSpan.Seconds);
		}

		// The [f2b97f] ... [-] markup colours only the prefix text in the label; the time value
		// follows uncoloured.
		return "[f2b97f]" + LocalizationManager.Instance.GetTextValue(2420) + " :[-] " + time;
	}

	public void SetData(int chapter)
	{
		m_chp_index = chapter;
		m_Label_Title.text = string.Format("CHAPTER.{0}", m_chp_index);

		// If the chapter is not in the table, only the title changes and ch keeps its previous
		// value.
		if (TableManager.Get().m_ChapterInfoTable.GetData(m_chp_index, out ch))
		{
			// exploreTime is in seconds; scaling by TicksPerSecond turns it into a TimeSpan, e.g.
			// 3600 gives one hour.
			m_Label_Time.text = ConvertTimetoString(new TimeSpan(ch.exploreTime * TimeSpan.TicksPerSecond));

			for (int index = 0; index < ch.exploreRewardUI.Count; index++)
			{
				// Two reward ids map to fixed sprite names on the plain icon. Any other id is
				// looked up as equipment and shown on the _e sprites.
				if (ch.exploreRewardUI[index] == 101)
				{
					m_Sprite_Rewards[index].gameObject.SetActive(true);
					m_Sprite_Rewards_e[index].gameObject.SetActive(false);
					m_Sprite_Rewards[index].spriteName = "Icon_Gold";
				}
				else if(ch.exploreRewardUI[index] == 6900002)
				{
					m_Sprite_Rewards[index].gameObject.SetActive(true);
					m_Sprite_Rewards_e[index].gameObject.SetActive(false);
					m_Sprite_Rewards[index].spriteName = "Explore_Item_Default";
				}
				else
				{ 
					m_Sprite_Rewards_e[index].gameObject.SetActive(true);
					m_Sprite_Rewards[index].gameObject.SetActive(false);

					equipInfo eData;
					// Background and frame sprite names are built from the equipment grade, e.g.
					// grade 3 gives Item_Bg_3 and Weapone_Frame_3.
					if(TableManager.Get().m_EquipInfoTable.GetData(ch.exploreRewardUI[index], out eData))
					{
						m_Sprite_Rewards_e[index].spriteName = eData.icon;
						m_Sprite_Rewardsbg_e[index].spriteName = "Item_Bg_"+ eData.grade.ToString();
						m_Sprite_Frame_e[index].spriteName = "Weapone_Frame_" + eData.grade.ToString();
					}
					else
					{
						// The plain icon is already hidden, so an id missing from the equipment
						// table leaves the slot empty.
						m_Sprite_Rewards_e[index].gameObject.SetActive(false);
					}
				}
			}
			
			// Slots past the chapter's reward count, up to three, have both icons hidden. With two
			// rewards, only index 2 is hidden.
			for (int index = ch.exploreRewardUI.Count; index < 3; index++)
			{
				m_Sprite_Rewards[index].gameObject.SetActive(false);
				m_Sprite_Rewards_e[index].gameObject.SetActive(false);
			}

			m_Grid_Rewards.enabled = true;
		}
	}
	#endregion

	#region Deck
	public void SetDeckInfo(RecvDeckInfo info)
	{
		if (m_SlotDeckHero != null)
		{
			// The refresh is passed as a callback, so Refresh_DeckHero runs with the captured info
			// when SetData_DeckHero invokes it.
			m_SlotDeckHero.SetData_DeckHero(delegate ()
			{
				m_SlotDeckHero.Refresh_DeckHero(info);
			});
		}
	}

	public void RefreshDeckInfo(System.Collections.Generic.List<long> heroList)
	{
		if (m_SlotDeckHero != null)
		{
			m_SlotDeckHero.SetData_DeckHero(delegate ()
			{
				m_SlotDeckHero.Refresh_DeckHero(heroList);
			});
		}
	}

	/// <summary>
	/// Empties the first deck slot whose table id equals the hero's m_nCode by writing 0, then
	/// redraws the deck and the hero list without resetting grid positions.
	/// </summary>
	public void SetDeckEdit_SlotPut_Hero(RecvHeroInfo data)
	{
		RecvDeckInfo deckInfo = myDeck;
		if (deckInfo != null)
		{
			for (int index = 0; index < deckInfo.m_ListHeroTableID.Count; index++)
			{
				if (deckInfo.m_ListHeroTableID[index].Equals(data.m_nCode))
				{
					deckInfo.SetChangeHeroTable(index, 0);
					break;
				}
			}
		}

		RefreshDeckInfo_Hero(myDeck);
		SetData_Hero(false);
	}

	/// <summary>
	/// Toggles a hero: if it is already in the deck, its slot is set to 0. Otherwise it goes into
	/// the first slot that holds 0. Returns true only when the hero was inserted.
	/// </summary>
	public bool SetDeckEdit_SlotInsert_Hero(RecvHeroInfo data)
	{
		bool bCheck = true;
		bool bAlready = false;
		RecvDeckInfo deckInfo = myDeck;
		if (deckInfo != null)
		{
			for (int index = 0; index < deckInfo.m_ListHeroTableID.Count; index++)
			{
				// Slot ids are resolved to hero records before comparing codes, so slots with no
				// matching record are skipped.
				RecvHeroInfo hData = DataManager.Instance.m_RecvHeroData.GetRecvHeroInfo(deckInfo.m_ListHeroTableID[index]);
				if (hData != null)
				{
					if (hData.m_nCode.Equals(data.m_nCode))
					{
						bAlready = true;
                        bCheck = false;
						deckInfo.SetChangeHeroTable(index, 0);

						RefreshDeckInfo_Hero(myDeck);
						SetData_Hero(false);
						break;
					}
				}
			}

			// Inserting only if the hero was not found makes a second tap remove the hero and
			// never place it twice.
			if (bAlready == false)
			{
				for (int index = 0; index < deckInfo.m_ListHeroTableID.Count; index++)
				{
					if (deckInfo.m_ListHeroTableID[index].Equals(0L))
					{
                        bCheck = false;
						deckInfo.SetChangeHeroTable(index, data.m_nCode);

						RefreshDeckInfo_Hero(myDeck);
						break;
					}
				}
			}
		}

		SetData_Hero(false);

		// bCheck is still true only when no slot changed (no deck, or every slot filled), and then
		// a toast is shown.
		if (bCheck == true)
		{
            UI.OpenToastNotice(20018);
        }

		// Same as !bCheck && !bAlready: removal returns false, a full or missing deck returns
		// false, and an insert returns true.
		return ((bCheck || bAlready) ? false : true);
	}

	public void RefreshDeckInfo_Hero(RecvDeckInfo deck)
	{
		if (m_SlotDeckHero != null)
		{
			m_SlotDeckHero.Refresh_DeckHero(deck);
		}
	}
	#endregion

	/// <summary>
	/// //UI Method
	/// </summary>
	public void OnButton_Hero()
	{
		SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
		SetData_Hero(true);
		Reset_Sort();
	}
	#region Sort
	/// <summary>
	/// Closes the sort popup, syncs the checkmarks to the saved mode and sets the mode label. The
	/// loop also rebuilds the list for the matching index.
	/// </summary>
	void Reset_Sort()
	{
		m_Group_Sort_Hero.SetActive(false);
		for (int i = 0; i < m_Object_Hero_SortCheck.Length; ++i)
		{
			if (OptionManager.Sort_DeckMode_Hero.Equals(i))
			{
				m_Object_Hero_SortCheck[i].SetActive(true);
				SetSort();
			}
			else
			{
				m_Object_Hero_SortCheck[i].SetActive(false);
			}
		}

		// Labels exist only for modes 0 to 4. Any other value leaves the sort label text as it
		// was.
		if (OptionManager.Sort_DeckMode_Hero.Equals(0))
		{
			m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(112);
		}
		else if (OptionManager.Sort_DeckMode_Hero.Equals(1))
		{
			m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(110);
		}
		else if (OptionManager.Sort_DeckMode_Hero.Equals(2))
		{
			m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(117);
		}
		else if (OptionManager.Sort_DeckMode_Hero.Equals(3))
		{
			m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(11);
		}
		else if (OptionManager.Sort_DeckMode_Hero.Equals(4))
		{
			m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(30);
		}
	}

	void SetSort()
	{
		SetData_Hero(true);
	}
	#endregion
	#region Hero
	/// <summary>
	/// //Hero Method
	/// </summary>
	public void SetData_Hero(bool resetList, long heroCode = -1)
	{
		if (!m_isInvalidateState)
		{
			return;
		}

		m_HeroGrid.gameObject.SetActive(true);

		// 상태 갱신
		DataManager.Instance.m_RecvHeroData.CheckIsUse(myDeck);

		//Sort
		if (OptionManager.Sort_DeckMode_Hero_UP)
		{
			m_Group_Sort_UP.SetActive(true);
			m_Group_Sort_Down.SetActive(false);
		}
		else
		{
			m_Group_Sort_UP.SetActive(false);
			m_Group_Sort_Down.SetActive(true);
		}

		// Modes 0 to 4 map to enchant, type, race, attack and HP sorts in the given direction. Any
		// other mode keeps the data's current order.
		if (OptionManager.Sort_DeckMode_Hero.Equals(0))
		{
			DataManager.Instance.m_RecvHeroData.SetSort_Enchant(OptionManager.Sort_DeckMode_Hero_UP);
		}
		else if (OptionManager.Sort_DeckMode_Hero.Equals(1))
		{
			DataManager.Instance.m_RecvHeroData.SetSort_Type(OptionManager.Sort_DeckMode_Hero_UP);
		}
		else if (OptionManager.Sort_DeckMode_Hero.Equals(2))
		{
			DataManager.Instance.m_RecvHeroData.SetSort_Race(OptionManager.Sort_DeckMode_Hero_UP);
		}
		else if (OptionManager.Sort_DeckMode_Hero.Equals(3))
		{
			DataManager.Instance.m_RecvHeroData.SetSort_Attack(OptionManager.Sort_DeckMode_Hero_UP);
		}
		else if (OptionManager.Sort_DeckMode_Hero.Equals(4))
		{
			DataManager.Instance.m_RecvHeroData.SetSort_HP(OptionManager.Sort_DeckMode_Hero_UP);
		}

		float countPower = 0f;

		// Items are cleared, re-added in the sorted order and then all cell data is updated in one
		// pass.
		m_HeroGrid.ClearItem(false);
		for (int i = 0; i < DataManager.Instance.m_RecvHeroData.GetListRecvHeroInfoCount(); ++i)
		{
			RecvHeroInfo hero = DataManager.Instance.m_RecvHeroData.GetListRecvHeroInfo(i);

			bool isSelected = hero.m_nCode.Equals(heroCode);

			if(hero.m_Is_Use == true)
            {
                countPower += hero.GetHeroPower();
            }

            UIListItem_HeroCellData data = new UIListItem_HeroCellData(i, hero, isSelected, OptionManager.Sort_DeckMode_Hero);
			m_HeroGrid.AddItem(data, resetList);
		}

		m_HeroGrid.UpdateAllCellData();

		// The base time is divided by total power, e.g. 3600 s with power 2.0 shows 30 minutes.
		// Below 1 the base time is shown, so the time is never lengthened or divided by zero.
		if (countPower >= 1)
		{
			m_Label_Time.text = ConvertTimetoString(new TimeSpan((long)(ch.exploreTime * TimeSpan.TicksPerSecond / countPower)));
		}
		else
		{
			m_Label_Time.text = ConvertTimetoString(new TimeSpan(ch.exploreTime * TimeSpan.TicksPerSecond));
		}
	}

	public void OnButton_Sort_UP()
	{
		SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
		// The up group shows while the sort is ascending, so pressing it switches to descending.
		// The down button does the reverse.
		if (m_Group_Sort_UP.activeSelf)
		{
			OptionManager.Sort_DeckMode_Hero_UP = false;
			SetSort();
		}
	}
	public void OnButton_Sort_Down()
	{
		SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
		if (m_Group_Sort_Down.activeSelf)
		{
			OptionManager.Sort_DeckMode_Hero_UP = true;
			SetSort();
		}
	}



	/// <summary>
	/// Toggles the sort popup. On opening, the checkmarks and label are synced to the saved mode
	/// without rebuilding the list.
	/// </summary>
	public void OnButton_Sort()
	{
		SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
		if (m_Group_Sort_Hero.activeSelf)
		{
			m_Group_Sort_Hero.SetActive(false);
		}
		else
		{
			m_Group_Sort_Hero.SetActive(true);
			for (int i = 0; i < m_Object_Hero_SortCheck.Length; ++i)
			{
				if (i.Equals(OptionManager.Sort_DeckMode_Hero))
				{
					m_Object_Hero_SortCheck[i].SetActive(true);
				}
				else
				{
					m_Object_Hero_SortCheck[i].SetActive(false);
				}
			}
			if (OptionManager.Sort_DeckMode_Hero.Equals(0))
			{
				m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(112);
			}
			else if (OptionManager.Sort_DeckMode_Hero.Equals(1))
			{
				m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(110);
			}
			else if (OptionManager.Sort_DeckMode_Hero.Equals(2))
			{
				m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(117);
			}
			else if (OptionManager.Sort_DeckMode_Hero.Equals(3))
			{
				m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(11);
			}
			else if (OptionManager.Sort_DeckMode_Hero.Equals(4))
			{
				m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(30);
			}
		}
	}
	/// <summary>
	/// Selects sort mode 0 (buttons 1 to 5 map to modes 0 to 4). The list rebuilds only when the
	/// mode changes. The label is set and the popup closed either way.
	/// </summary>
	public void OnButton_Sort_1()
	{
		SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
		for (int i = 0; i < m_Object_Hero_SortCheck.Length; ++i)
		{
			if (i.Equals(0))
			{
				if (!OptionManager.Sort_DeckMode_Hero.Equals(i))
				{
					OptionManager.Sort_DeckMode_Hero = i;
					m_Object_Hero_SortCheck[i].SetActive(true);
					SetSort();
				}
			}
			else
			{
				m_Object_Hero_SortCheck[i].SetActive(false);
			}
		}
		m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(112);
		m_Group_Sort_Hero.SetActive(false);
	}

	public void OnButton_Sort_2()
	{
		SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
		for (int i = 0; i < m_Object_Hero_SortCheck.Length; ++i)
		{
			if (i.Equals(1))
			{
				if (!OptionManager.Sort_DeckMode_Hero.Equals(i))
				{
					OptionManager.Sort_DeckMode_Hero = i;
					m_Object_Hero_SortCheck[i].SetActive(true);
					SetSort();
				}
			}
			else
			{
				m_Object_Hero_SortCheck[i].SetActive(false);
			}
		}
		m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(110);
		m_Group_Sort_Hero.SetActive(false);
	}

	public void OnButton_Sort_3()
	{
		SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
		for (int i = 0; i < m_Object_Hero_SortCheck.Length; ++i)
		{
			if (i.Equals(2))
			{
				if (!OptionManager.Sort_DeckMode_Hero.Equals(i))
				{
					OptionManager.Sort_DeckMode_Hero = i;
					m_Object_Hero_SortCheck[i].SetActive(true);
					SetSort();
				}
			}
			else
			{
				m_Object_Hero_SortCheck[i].SetActive(false);
			}
		}
		m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(117);
		m_Group_Sort_Hero.SetActive(false);
	}

	public void OnButton_Sort_4()
	{
		SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
		for (int i = 0; i < m_Object_Hero_SortCheck.Length; ++i)
		{
			if (i.Equals(3))
			{
				if (!OptionManager.Sort_DeckMode_Hero.Equals(i))
				{
					OptionManager.Sort_DeckMode_Hero = i;
					m_Object_Hero_SortCheck[i].SetActive(true);
					SetSort();
				}
			}
			else
			{
				m_Object_Hero_SortCheck[i].SetActive(false);
			}
		}
		m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(11);
		m_Group_Sort_Hero.SetActive(false);
	}

	public void OnButton_Sort_5()
	{
		SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
		for (int i = 0; i < m_Object_Hero_SortCheck.Length; ++i)
		{
			if (i.Equals(4))
			{
				if (!OptionManager.Sort_DeckMode_Hero.Equals(i))
				{
					OptionManager.Sort_DeckMode_Hero = i;
					m_Object_Hero_SortCheck[i].SetActive(true);
					SetSort();
				}
			}
			else
			{
				m_Object_Hero_SortCheck[i].SetActive(false);
			}
		}
		m_Label_Sort.text = LocalizationManager.Instance.GetTextValue(30);
		m_Group_Sort_Hero.SetActive(false);
	}

	public void Onbutton_Sort_Close()
	{
		SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
		m_Group_Sort_Hero.SetActive(false);
	}
	#endregion


	/// <summary>
	/// An empty hero list shows a notice and sends no packet; otherwise the chapter index and hero
	/// list go to Send_Packet_Explore_Go.
	/// </summary>
	public void OnButton_Explore()
	{
		SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        System.Collections.Generic.List<int> list = myDeck.GetHeroList();
		
		if(list.Count == 0)
        {
			UI.OpenToastNotice(2417);
			return;
        }

		WebPacketManager.Instance.Send_Packet_Explore_Go(m_chp_index, list);
	}

	public void OnButton_RewardHelp()
	{
		UI.OpenToastNotice(2432);
	}
}

/*
 * Builds the scrollable hero list. OpenList records which hero code is selected, then SetData_Hero
 * clears the grid and refills it before asking it to refresh every cell. During the tutorial, two
 * fixed tutorial heroes come first and the rest follow unsorted as unowned entries. Otherwise,
 * each table entry becomes the owned hero record or an unowned placeholder, and the list is sorted
 * by the chosen sort type.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIHeroManage_HeroList : MonoBehaviour
{
	[SerializeField]
	public UIReuseGrid m_HeroGrid;

	[SerializeField]
	public UIPanel m_ScrollView;

	/// <summary>
	/// Code of the hero to mark selected; each cell compares its own code against it.
	/// </summary>
	private long m_nHeroCode;

	public void OpenList(long heroCode, bool refreshList, int sortType, bool sort_UP)
	{
		m_nHeroCode = heroCode;

		SetData_Hero (refreshList, sortType, sort_UP);
	}

	/// <summary>
	/// 창고 리스트의 영웅 정보를 세팅해줍니다.
	/// </summary>

	public void SetData_Hero(bool refreshList, int sortType, bool sort_UP)
	{
		if(refreshList)
		{
			// A refresh moves the scroll panel and its clip offset back to the origin so the list
			// starts from the top.
			m_ScrollView.transform.localPosition = new Vector3 (0,0,0);
			m_ScrollView.clipOffset = new Vector2 (0,0);
		}

		m_HeroGrid.ClearItem();

		//=========튜토리얼 영웅
		if(TutorialManager.Get() != null && TutorialManager.Get().isPlay() && !TutorialManager.Get().Expansion())
		{
			bool bSelected = false;
	
			// The first tutorial hero is constructed with its flag set only at tutorial step 27.
			if(TutorialManager.Get().GetNowTutoIndex() == 27)
				bSelected = true;
			else
				bSelected = false;


			RecvHeroInfo getUITest = new RecvHeroInfo(TutorialManager.hero2, bSelected);
			bool isSelect = getUITest.m_nCode.Equals(m_nHeroCode);
			UIListItem_HeroCellData cellDataTest = new UIListItem_HeroCellData(0, getUITest, isSelect, sortType);
			m_HeroGrid.AddItem(cellDataTest);
		
			RecvHeroInfo getUITest2 = new RecvHeroInfo(TutorialManager.hero1, true);
			bool isSelect_2 = getUITest2.m_nCode.Equals(m_nHeroCode);
			UIListItem_HeroCellData cellDataTest2 = new UIListItem_HeroCellData(1, getUITest2, isSelect_2, sortType);
			m_HeroGrid.AddItem(cellDataTest2);


			List<RecvHeroInfo> heroInfos = new List<RecvHeroInfo> () ;
			// Only keys 0 to Count−1 are tried; a key that is absent or outside that range is
			// skipped.
			for(int i = 0 ; i < TableManager.Get().m_HeroUiInfoTable.dataMap.Count; i++)
			{
				uiInfo info = null;
				if(TableManager.Get().m_HeroUiInfoTable.GetData (i, out info))
				{
					if(info.prtHeroCode == TutorialManager.hero1 || info.prtHeroCode == TutorialManager.hero2)
						continue;
					
					RecvHeroInfo getUI = new RecvHeroInfo(info.prtHeroCode, false);

					bool isSelect_3 = getUI.m_nCode.Equals(m_nHeroCode);

					UIListItem_HeroCellData cellData = new UIListItem_HeroCellData(1, getUI, isSelect_3, sortType);
					m_HeroGrid.AddItem(cellData);
				}
			}
		}
		else
		{
			List<RecvHeroInfo> heroInfos = new List<RecvHeroInfo> () ;
			for(int i = 0 ; i < TableManager.Get().m_HeroUiInfoTable.dataMap.Count; i++)
			{
				uiInfo info = null;
				if(TableManager.Get().m_HeroUiInfoTable.GetData (i, out info))
				{
					RecvHeroInfo getUI = DataManager.Instance.m_RecvHeroData.GetRecvHeroInfo_PrtCode (info.prtHeroCode);
					
					// Owned heroes are taken from the user's hero data and flagged as owned;
					// unowned ones get a new placeholder so every table entry still appears.
					if(getUI != null)
					{
						getUI.SetIsHave (true);
						heroInfos.Add (getUI);
					}
					else
					{
						getUI = new RecvHeroInfo (info.prtHeroCode, false);
						heroInfos.Add (getUI);
					}
				}
			}

			// Sort types 0 to 4 select the sort key; any other value keeps table order.
			if (sortType.Equals(0))
			{
				heroInfos.Sort(new Sort.Sort_Hero(Sort.Type.Enchant,sort_UP,true,false));
			}
			else if (sortType.Equals(1))
			{
				heroInfos.Sort(new Sort.Sort_Hero(Sort.Type.AttackType,sort_UP,true,false));
			}
			else if (sortType.Equals(2))
			{
				heroInfos.Sort(new Sort.Sort_Hero(Sort.Type.Race,sort_UP,true,false));
			}
			else if (sortType.Equals(3))
			{
				heroInfos.Sort(new Sort.Sort_Hero(Sort.Type.Attack,sort_UP,true,false));
			}
			else if (sortType.Equals(4))
			{
				heroInfos.Sort(new Sort.Sort_Hero(Sort.Type.HP,sort_UP,true,false));
			}

			for (int i = 0 ; i < heroInfos.Count; i++) 
			{
				RecvHeroInfo info = heroInfos[i];
				bool isSelect = info.m_nCode.Equals(m_nHeroCode);
				UIListItem_HeroCellData cellData = new UIListItem_HeroCellData(i, info, isSelect, sortType);
				m_HeroGrid.AddItem(cellData);
			}
		}

		// Called once, after all items have been added, so the grid redraws its cells in one pass.
		m_HeroGrid.UpdateAllCellData();
	}
}

/*
 * Shows a kill log. Each SetData call clones a red or blue entry into the grid, fills its killer
 * and victim icons from the two decks and starts its slide and fade tweens. Entries stack 70 units
 * apart through m_index. OnFinish_TweenAlpha removes the oldest grid child and lowers the index
 * when a fade ends. Sprite indices follow the entry prefab's child order.
 */
using UnityEngine;

public class UIInGame_BattleNotice : UI_Panel
{
    /// <summary>
    /// Shared by all instances: 5 without a world or in single test mode, otherwise the configured
    /// deck unit slot count.
    /// </summary>
    static int unitSlot;

    public GameObject		m_Red;
	public GameObject		m_Blue;
	public UIGrid			m_Grid;
	
	private int				m_index;
	private bool			m_isInvalidateState = false;


    public UIInGame_BattleNotice()
	{
	}

	protected override void OnAwake()
	{
		UI.AddPanel(this);

		if(GameWorld.Get() == null || GameWorld.Get()._singleTestMode) {
            unitSlot = 5;
        }
        else {
            unitSlot = CommonDefine.CommonInfo.GetDeckUnitSlotCount();
        }
	}


	//========================================================
	// UI COMMON
	//========================================================
	protected override void OnInvalidate ()
	{
		m_isInvalidateState = true;
		RefreshSetting();
	}

	void OnEnable()
	{
		m_isInvalidateState = false;
		Invalidate();
	}


	//========================================================
	//	REFRESH SETTING
	//========================================================
	void RefreshSetting()
	{
		if (m_isInvalidateState == false)
			return;
	}


	/// <summary>
	/// red takes left from the enemy deck and right from the user's; blue the reverse. left below 0
	/// shows sprite 6, 0 to 2 a hero, and up to 3 + unitSlot the unit at left - 3; right 0 to 2 is
	/// a hero, else sprite 13. Example: red with left 4 shows enemy unit 1.
	/// </summary>
	public void SetData(bool red , int left, int right)
	{
        if (TutorialManager.Get() != null && TutorialManager.Get().isPlay())
            return;

		GameWorld gw           = GameWorld.Get();
		InGameDeckData myDeck  = gw.GetInGamePlayerManager(gw.eUserPlayerType).GetDeckData();
		InGameDeckData enyDeck = gw.GetInGamePlayerManager(gw.GetEnemyUserType()).GetDeckData();

		UnityEngine.Debug.Log("Kill Log!! - red : " + red + ", left : " + left + ", right : " + right);

		GameObject item;
		UISprite[] sprites;
		TweenPosition tp;
		TweenAlpha ta;

		if (red)
		{
			// Tweens stay off while the grid places the new entry and are switched on again after
			// the branch.
			item = Instantiate(m_Red, m_Grid.transform) as GameObject;
			item.SetActive(true);
			tp = item.GetComponent<TweenPosition>();
			ta = item.GetComponent<TweenAlpha>();
			tp.enabled = false;
			ta.enabled = false;

			m_Grid.enabled = true;
			m_Grid.Reposition();

			sprites = item.GetComponentsInChildren<UISprite>(true);

			if (left < 0)
                sprites[6].gameObject.SetActive(true);
            else if (left < 3)
            {
                sprites[0].gameObject.SetActive(true);
                // Left hero icons use the Square_ prefixed sprite, while right hero icons use the
                // plain model name.
                sprites[1].spriteName = "Square_"+enyDeck.m_listHero[left].GetModelName();
            }
            else if (left < 3 + unitSlot)
            {
                sprites[3].gameObject.SetActive(true);
                sprites[4].spriteName = enyDeck.m_listUnit[left-3].GetModelName();
            }
			
			if (right >= 0 && right < 3) {
				sprites[9].gameObject.SetActive(true);
				sprites[10].spriteName = myDeck.m_listHero[right].GetModelName();
			}else {
                sprites[13].gameObject.SetActive(true);
            }

		}
		else
		{
			item = Instantiate(m_Blue, m_Grid.transform) as GameObject;
			item.SetActive(true);
			tp = item.GetComponent<TweenPosition>();
			tp.enabled = false;
			ta = item.GetComponent<TweenAlpha>();
			ta.enabled = false;

			m_Grid.enabled = true;
			m_Grid.Reposition();

			sprites = item.GetComponentsInChildren<UISprite>(true);

			if (left < 0)
				sprites[6].gameObject.SetActive(true);
			else if (left < 3)
			{
				sprites[0].gameObject.SetActive(true);
                sprites[1].spriteName = "Square_"+myDeck.m_listHero[left].GetModelName();
            }
            else if (left < 3 + unitSlot)
            {
                sprites[3].gameObject.SetActive(true);
                sprites[4].spriteName = myDeck.m_listUnit[left-3].GetModelName();
            }

			if (right >= 0 && right < 3) {
                sprites[9].gameObject.SetActive(true);
                sprites[10].spriteName = enyDeck.m_listHero[right].GetModelName();
            }else {
                sprites[13].gameObject.SetActive(true);
            }
        }

        tp.enabled = true;
		// Example: with two live entries, m_index is 2 and the new one sits at y = -140.
		tp.from.y = m_index * -70;
		tp.to.y = m_index * -70;
		tp.ResetToBeginning ();
		tp.PlayForward ();

		ta.enabled = true;
		ta.PlayForward ();
		ta.ResetToBeginning ();

		m_index ++;
	}

	/// <summary>
	/// Assumes the finished entry is the grid's first child, the oldest one; lowering m_index lets
	/// the next entry take the freed height.
	/// </summary>
	public void OnFinish_TweenAlpha()
	{
		var item = m_Grid.GetChild (0);
		m_Grid.RemoveChild (m_Grid.GetChild (0));
		m_index--;
		item.gameObject.SetActive(false);
		m_Grid.enabled = true;
		m_Grid.Reposition ();

		Destroy (item.gameObject);
	}
}

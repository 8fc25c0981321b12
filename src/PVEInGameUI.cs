/*
 * Runs the PVE battle screen. Awake caches every widget by path, loads the unit card prefab and
 * subscribes one listener to world events; that listener then fills the hero slots, builds
 * cost-sorted unit cards, tracks the player's mana system and refreshes the cost label. A round
 * opens with the step notice, and when its fade finishes, play starts and pausing is allowed.
 * ViewResultUI ends the round, blocks pausing and shows the victory or defeat panel, whose buttons
 * restart the step, move to the next stage or return to camp. OnDestroy unsubscribes and drops
 * cached references.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PVEInGameUI : MonoBehaviour
{
	/// <summary>
	/// Fixed slot counts: three hero items, hero tweens and skill icons, and five empty
	/// placeholders for unit cards.
	/// </summary>
	private const int HeroMaxCount = 3;

	private const int UnitNoneMax = 5;

	public PVEHeroTopItem[] _heroInfoItem = new PVEHeroTopItem[HeroMaxCount];

	public GameObject _groupNotice;

	public TweenAlpha _groupNoticeAlpha;

	public UILabel _groupNoticeLabel;

	public GameObject _result_Victory;

	public GameObject _result_Defeat;

	public UILabel _result_RewardLabel;

	public UILabel _result_RewardLabelNumber;

	public GameObject _result_reward;

	public GameObject _result_rewardEquip;

	public GameObject _result_rewardItem;

	public UISprite _result_rewadEquip_Spr;

	public UISprite _result_rewadItem_Spr;

	public UIButton _result_Vic_Button_Next;

	public UIButton _result_Vic_Button_Camp;

	public UIButton _result_Def_Button_Again;

	public UIButton _result_Def_Button_Camp;

	public UILabel _ingame_top_StepTitle;

	public UIButton _ingame_PauseButton;

	public UnityEngine.GameObject _miniNoticeObject;

	public UILabel _miniNoticeLabel;

	public UnityEngine.GameObject _stepNoticeObject;

	public UISprite _stepNoticeSprite;

	public TweenAlpha _stepNoticeAlpha;

	public TweenScale _stepNoticeScale;

	public UILabel _costLabel;

	public TweenPosition _heroSkillTween;

	public TweenPosition[] _ingame_topleft_hero = new TweenPosition[HeroMaxCount];

	public UnityEngine.GameObject[] _unitNoneSlot = new UnityEngine.GameObject[UnitNoneMax];

	public UIGrid _unitGrid;

	public UISkillIcon[] _heroSkillSlot = new UISkillIcon[HeroMaxCount];

	public UnityEngine.GameObject _skillDescObject;

	private UnityEngine.GameObject _uiPveUnitObject;

	private List<PVEButtonUnitItem> m_ListUnitCard;

	private GameManaSystem m_UserManaSystem;

	private HeroManageSystem.HeroInfo m_heroManageInfo;

	/// <summary>
	/// Gates ClickGamePause. It is set false in Awake and on the result screen, turns true when the
	/// step notice tween finishes, and can also be changed through SetPausePass.
	/// </summary>
	public bool _pauseGamePossible;

	/// <summary>
	/// Widgets are cached before events are registered, so the handlers can use them as soon as the
	/// first event arrives.
	/// </summary>
	public void Awake()
	{
		this.InitializeElement();
		this.InitializeInGameInfo();
		this.RegistEvent();
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void OnDestroy()
	{
		this.RemoveEvent();
		this.DestroyVar();
	}

	public void InitializeElement()
	{
		this.InitializeNotice();
		this.InitializeResult();
		this.InitializeInGameTop();
		this.InitializeInGameTopRight();
		this.InitializeInGameTopLeft();
		this.InitializeCentre();
		this.InitializeBottom();
		this._pauseGamePossible = false;
	}

	public void InitializeNotice()
	{
		this._groupNotice = base.transform.Find(PVEPath._notice).gameObject;
		this._groupNoticeAlpha = base.transform.Find(PVEPath._notice).GetComponent<TweenAlpha>();
		this._groupNoticeLabel = base.transform.Find(PVEPath._noticelabel).GetComponent<UILabel>();
		this._groupNoticeAlpha.enabled = false;
		this._groupNotice.SetActive(false);
	}

	public void InitializeResult()
	{
		this._result_Victory = base.transform.Find(PVEPath._victoryobject).gameObject;
		this._result_Defeat = base.transform.Find(PVEPath._defeatobject).gameObject;

		this._result_RewardLabel = base.transform.Find(PVEPath._victoryrewardLabel).GetComponent<UILabel>();
		this._result_RewardLabelNumber = base.transform.Find(PVEPath._victoryrewardLabelNumber).GetComponent<UILabel>();
		this._result_reward = base.transform.Find(PVEPath._victory_reward).gameObject;

		this._result_Vic_Button_Next = base.transform.Find(PVEPath._victoryButtonNext).GetComponent<UIButton>();
		this._result_Vic_Button_Camp = base.transform.Find(PVEPath._victoryButtonCamp).GetComponent<UIButton>();
		this._result_Def_Button_Again = base.transform.Find(PVEPath._defeatButtonAgain).GetComponent<UIButton>();
		this._result_Def_Button_Camp = base.transform.Find(PVEPath._defeatButtonCamp).GetComponent<UIButton>();
		this._result_rewardEquip = base.transform.Find(PVEPath._victory_reward_equip).gameObject;
		this._result_rewardItem = base.transform.Find(PVEPath._victory_rewad_item).gameObject;

		this._result_rewadEquip_Spr = this._result_rewardEquip.transform.Find(PVEPath._itemitemsprite).GetComponent<UISprite>();
		this._result_rewadItem_Spr = this._result_rewardItem.transform.Find(PVEPath._itemitemsprite).GetComponent<UISprite>();

		// Clearing before adding leaves exactly one handler per button, whatever the prefab had
		// serialized. The camp handler is shared by the victory and defeat panels.
		this._result_Vic_Button_Next.onClick.Clear();
		this._result_Vic_Button_Camp.onClick.Clear();
		this._result_Def_Button_Again.onClick.Clear();
		this._result_Def_Button_Camp.onClick.Clear();

		this._result_Vic_Button_Next.onClick.Add(new EventDelegate(this, "ClickResultNext"));
		this._result_Vic_Button_Camp.onClick.Add(new EventDelegate(this, "ClickResultCamp"));
		this._result_Def_Button_Again.onClick.Add(new EventDelegate(this, "ClickResultAgain"));
		this._result_Def_Button_Camp.onClick.Add(new EventDelegate(this, "ClickResultCamp"));

		this._result_Victory.SetActive(false);
		this._result_Defeat.SetActive(false);
	}

	public void InitializeInGameTop()
	{
		this._ingame_top_StepTitle = base.transform.Find(PVEPath._ingametopsteptitle).GetComponent<UILabel>();
	}

	public void InitializeInGameTopRight()
	{
		this._ingame_PauseButton = base.transform.Find(PVEPath._gamepause).GetComponent<UIButton>();

		this._ingame_PauseButton.onClick.Clear();
		this._ingame_PauseButton.onClick.Add(new EventDelegate(this, "ClickGamePause"));
	}

	public void InitializeInGameTopLeft()
	{
		this._heroSkillTween = base.transform.Find(PVEPath._heroskilltween).GetComponent<TweenPosition>();
		this._heroSkillTween.ResetToBeginning();
		this._heroSkillTween.enabled = false;

		for (int i = 0; i < HeroMaxCount; i++)
		{
			// Hero children are named with a one-based suffix, so index 0 finds the item ending in
			// 1. All hero items start hidden until the hero system init event.
			this._heroInfoItem[i] = base.transform.Find(PVEPath._heroitem + (i + 1)).GetComponent<PVEHeroTopItem>();
			this._ingame_topleft_hero[i] = base.transform.Find(PVEPath._heroitem + (i + 1)).GetComponent<TweenPosition>();
			this._ingame_topleft_hero[i].ResetToBeginning();
			this._heroInfoItem[i].gameObject.SetActive(false);
		}
	}

	public void InitializeCentre()
	{
		this._miniNoticeObject = base.transform.Find(PVEPath._mininotice).gameObject;
		this._miniNoticeLabel = base.transform.Find(PVEPath._mininoticelabel).GetComponent<UILabel>();
		this._stepNoticeObject = base.transform.Find(PVEPath._stepnotice).gameObject;
		this._stepNoticeSprite = base.transform.Find(PVEPath._stepnoticeSprite).GetComponent<UISprite>();
		this._stepNoticeAlpha = base.transform.Find(PVEPath._stepnotice).GetComponent<TweenAlpha>();
		this._stepNoticeScale = base.transform.Find(PVEPath._stepnotice).GetComponent<TweenScale>();
		this._costLabel = base.transform.Find(PVEPath._herocostlabel).GetComponent<UILabel>();

		// The alpha tween's finish is the hook that starts play, so it gets exactly one handler:
		// FinishStepNoticeTween.
		this._stepNoticeAlpha.onFinished.Clear();
		this._stepNoticeAlpha.SetOnFinished(new EventDelegate(this, "FinishStepNoticeTween"));
		this._stepNoticeAlpha.ResetToBeginning();
		this._stepNoticeScale.ResetToBeginning();
		this._miniNoticeObject.SetActive(false);
		this._stepNoticeObject.SetActive(false);
	}

	public void InitializeBottom()
	{
		for (int i = 0; i < UnitNoneMax; i++)
		{
			// Unlike the hero items, placeholder children use a zero-based suffix.
			this._unitNoneSlot[i] = base.transform.Find(PVEPath._unitnone + i).gameObject;
		}

		for (int i = 0; i < HeroMaxCount; i++)
		{
			this._heroSkillSlot[i] = base.transform.Find(PVEPath._heroskillitem + (i + 1)).GetComponent<UISkillIcon>();
		}
		this._skillDescObject = base.transform.Find(PVEPath._skilldesc).gameObject;
		this._unitGrid = base.transform.Find(PVEPath._unitgrid).GetComponent<UIGrid>();
	}

	public void InitializeInGameInfo()
	{
		if (this.m_ListUnitCard == null)
		{
			this.m_ListUnitCard = new List<PVEButtonUnitItem>();
		}
		this.m_ListUnitCard.Clear();

		if (ResourceManager.Get().m_UseAssetBundle)
		{
			// Only the first two path segments are used: a path of the form a/b/c loads a/b, and
			// the path must contain at least one slash.
			string[] array = PVEPath._unititemobjectpath_assetbundle.Split('/');
			string bundlePath = array[0] + "/";
			string bundleName = array[1];

			this._uiPveUnitObject = AssetBundleManager.LoadGameObjectSync(bundlePath + bundleName);
		}
		else
		{
			this._uiPveUnitObject = (Resources.Load(PVEPath._unititemobjectpath) as GameObject);
		}
	}

	/// <summary>
	/// Called from OnDestroy after unsubscribing; it only drops references and destroys no objects.
	/// </summary>
	public void DestroyVar()
	{
		if (this.m_ListUnitCard != null)
		{
			this.m_ListUnitCard.Clear();
			this.m_ListUnitCard = null;
		}
		this._uiPveUnitObject = null;
		this._unitGrid = null;
	}

	/// <summary>
	/// Both tweens are rewound before the object's visibility changes, so each show replays from
	/// the start. Hiding does the same reset without playing.
	/// </summary>
	public void StartStepNoticeView(bool view)
	{
		this._stepNoticeAlpha.ResetToBeginning();
		this._stepNoticeScale.ResetToBeginning();
		this._stepNoticeObject.SetActive(view);

		if (view)
		{
			this._stepNoticeAlpha.PlayForward();
			this._stepNoticeScale.PlayForward();

			// The sprite shows the next step number, one-based, so DoStep 0 gives step 1. Only
			// steps up to 7 get a name; past that, the sprite keeps its previous name.
			if (GameWorld.Get().GetPveInfo().DoStep + 1 <= 7)
			{
				this._stepNoticeSprite.spriteName = string.Format(PVEUIString._strStepNum, GameWorld.Get().GetPveInfo().DoStep + 1);
			}
		}
	}

	public void SetStepName(long code, int stepCount, int maxStep)
	{
		LanguageString textAllValue = LocalizationManager.Instance.GetTextAllValue(code, LanguageDefine.Type.Stage);
		// stepCount is zero-based, so stepCount 2 with maxStep 5 is shown as step 3 of 5 in the
		// stage title format.
		int num = stepCount + 1;
		this._ingame_top_StepTitle.text = string.Format(PVEUIString._pveStageName, textAllValue.name, num, maxStep);
	}

	/// <summary>
	/// Holds one hero info. The hero init handler calls this once per hero in order, so the last
	/// hero in the list is the one kept.
	/// </summary>
	public void SetHeroData(HeroManageSystem.HeroInfo heroManageInfo)
	{
		this.m_heroManageInfo = heroManageInfo;
	}

	public HeroManageSystem.HERO_STATE GetHeroState()
	{
		return this.m_heroManageInfo.eState;
	}

	/// <summary>
	/// Only Challenge mode acts. The third entry of the current step map's positions gives the
	/// spawn point, with nID as x and nValue as y, and it is posted with the stored hero's card
	/// data. The map info must hold at least three positions.
	/// </summary>
	public void HeroFirstCall()
	{
		if (PVEStage.Get().GetGameMode() == PveGameMode.Challenge)
		{
			intint position;
			position.nID = GameWorld.Get().GetPveInfo().GetCurStepMapInfo().fPosition[2].nID;
			position.nValue = GameWorld.Get().GetPveInfo().GetCurStepMapInfo().fPosition[2].nValue;
			UnityEngine.Vector3 parameter = new Vector3((float)position.nID, (float)position.nValue, 0f);
			GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UI_INPUT_HERO_CREATE, parameter, this.m_heroManageInfo.cardData);
		}
	}

	/// <summary>
	/// Clears the old cards, then clones the unit prefab once per deck unit under the grid and
	/// hides the matching placeholder. The deck must hold at most UnitNoneMax units, since each
	/// index also addresses a placeholder. Cards are then ordered by cost and the grid is laid out.
	/// </summary>
	public void InitUnitData(InGameDeckData data)
	{
		NGUITools.DestroyChildren(this._unitGrid.transform);
		if (this.m_ListUnitCard == null)
		{
			this.m_ListUnitCard = new List<PVEButtonUnitItem>();
			this.m_ListUnitCard.Clear();
		}
		if (this.m_ListUnitCard != null)
		{
			this.m_ListUnitCard.Clear();
		}
		for (int i = 0; i < data.m_listUnit.Count; i++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this._uiPveUnitObject, this._unitGrid.transform, false);
			// Every clone gets the same suffix appended to its name, so clones cannot be told
			// apart by name.
			gameObject.name += (1).ToString();
			PVEButtonUnitItem component = gameObject.GetComponent<PVEButtonUnitItem>();
			component.SetData(data.m_listUnit[i]);
			this.m_ListUnitCard.Add(component);
			this._unitNoneSlot[i].SetActive(false);
		}
		// Sorting the list does not move the transforms. Sort then copies the list order into
		// sibling order, so Reposition lays the cards out cheapest first.
		this.m_ListUnitCard.Sort(new Comparison<PVEButtonUnitItem>(this.SortDeckCard));
		this.Sort();
		this._unitGrid.Reposition();
	}

	/// <summary>
	/// Ascending by cost: costs 3 and 5 give -1, keeping 3 first. List.Sort is not stable, so cards
	/// of equal cost may end up in any order.
	/// </summary>
	private int SortDeckCard(PVEButtonUnitItem card1, PVEButtonUnitItem card2)
	{
		if (card1.nCost == card2.nCost)
		{
			return 0;
		}
		return (card1.nCost <= card2.nCost) ? -1 : 1;
	}

	public void Sort()
	{
		for (int i = 0; i < this.m_ListUnitCard.Count; i++)
		{
			this.m_ListUnitCard[i].gameObject.transform.SetSiblingIndex(i);
		}
	}

	/// <summary>
	/// Reads the stored mana system, so GAME_MANA_SYSTEM_INIT for the user must have arrived first.
	/// This method and the cost methods below dereference it directly.
	/// </summary>
	public int PossibleCost()
	{
		return this.m_UserManaSystem.nManaCur;
	}

	public void RefreshCost()
	{
		// The label shows cur over max, so nManaCur is treated as mana still available: max 10 and
		// cur 7 display 7/10.
		int num = this.m_UserManaSystem.nManaCur;
		this._costLabel.text = string.Format(PVEUIString._unitCostLabel, num, this.m_UserManaSystem.nManaMax);
	}

	/// <summary>
	/// Applies one value to both PveCurrentSetting and the max, as the mana init handler does for
	/// the current step.
	/// </summary>
	public void StartCostSetting(int enableCost)
	{
		this.m_UserManaSystem.PveCurrentSetting(enableCost);
		this.m_UserManaSystem.nManaMax = enableCost;
	}

	/// <summary>
	/// Unlike StartCostSetting, the current setting uses startCost and the max uses enableCost. In
	/// scenario mode the current mana is left untouched and only the max changes.
	/// </summary>
	public void FirstSettingCost(int startCost, int enableCost, bool sinario = false)
	{
		if (!sinario)
		{
			this.m_UserManaSystem.PveCurrentSetting(startCost);
		}
		this.m_UserManaSystem.nManaMax = enableCost;
	}

	/// <summary>
	/// Pausing is blocked first so the result screen cannot be paused. The skill icons and
	/// description are hidden, and exactly one of the two panels is shown. Reward labels are filled
	/// only on victory, before PVEGame is told the result.
	/// </summary>
	public void ViewResultUI(bool win)
	{
		this._pauseGamePossible = false;
		for (int i = 0; i < HeroMaxCount; i++)
		{
			this._heroSkillSlot[i].gameObject.SetActive(false);
		}
		this._skillDescObject.SetActive(false);
		this._result_Victory.SetActive(win);
		this._result_Defeat.SetActive(!win);

		if (win)
		{
			this.SetResultLable();
		}
		PVEGame.Get().SetResultView(win);
	}

	/// <summary>
	/// Undoes what ViewResultUI hid and rewinds the skill tween so it can play again when the hero
	/// is created.
	/// </summary>
	public void ReStartUI()
	{
		this._skillDescObject.SetActive(true);
		for (int i = 0; i < HeroMaxCount; i++)
		{
			this._heroSkillSlot[i].gameObject.SetActive(true);
		}
		this._heroSkillTween.enabled = true;
		this._heroSkillTween.ResetToBeginning();
		this._result_Victory.SetActive(false);
		this._result_Defeat.SetActive(false);
	}

	public void SetResultLable()
	{
		// Single test mode shows a count of 0 and leaves the reward group's visibility unchanged.
		if (GameWorld.Get()._singleTestMode)
		{
			this._result_RewardLabelNumber.text = string.Format(PVEUIString._unitcount, 0);
		}
		else if (DataManager.Instance.m_RecvStageData.m_Stage_Reward.fr.t > 0)
		{
			// A reward total above zero shows the group. The reward code is looked up in the
			// equipment table first, and only when that lookup fails is it shown as an item icon.
			this._result_reward.SetActive(true);

			equipInfo tableEquip;
			if (TableManager.Get().m_EquipInfoTable.GetData(DataManager.Instance.m_RecvStageData.m_Stage_Reward.fr.c, out tableEquip))
			{
				this._result_rewardEquip.SetActive(true);
				this._result_rewardItem.SetActive(false);

				this._result_rewadEquip_Spr.spriteName = tableEquip.icon;
			}
			else
			{
				this._result_rewardEquip.SetActive(false);
				this._result_rewardItem.SetActive(true);

				this._result_rewadItem_Spr.spriteName = CommonDefine.UI.GetMailItemIconName(DataManager.Instance.m_RecvStageData.m_Stage_Reward.fr.c);
			}

			this._result_RewardLabelNumber.text = string.Format(PVEUIString._unitcount, DataManager.Instance.m_RecvStageData.m_Stage_Reward.fr.t);
		}
		else
		{
			this._result_reward.SetActive(false);
		}
	}

	public void CheatPVE()
	{
	}

	public void ClickResultNext()
	{
		// The next stage code is stored before exit, whether or not the stage was a scenario; only
		// a scenario sets the PVE act and result flags.
		DataManager.Instance.m_GameResultData.m_pveStageCode = DataManager.Instance.m_RecvStageData.m_Stage_Reward.next.s;

		if (GameWorld.Get().GetPveInfo().IsPVEScenario())
		{
			DataManager.Instance.m_GameResultData.m_PVE_Act = true;
			DataManager.Instance.m_GameResultData.m_PVE_Result = true;
			DataManager.Instance.m_GameResultData.m_PVP_Result = false;
		}
		else
		{
			DataManager.Instance.m_GameResultData.m_PVE_Act = false;
			DataManager.Instance.m_GameResultData.m_PVE_Result = false;
			DataManager.Instance.m_GameResultData.m_PVP_Result = false;
		}
		PVEGame.Get().ExitPVEGame();
	}

	public void ClickResultCamp()
	{
		print("result click go camp ");

		DataManager.Instance.m_GameResultData.m_PVE_Result = false;
		DataManager.Instance.m_GameResultData.m_PVP_Result = false;

		// The result is sent to PVEGame only on victory, before the exit.
		if (PVEGame.Get().pveResultValue == PveResult.Victory)
		{
			PVEGame.Get().PVEEND_SENDRESULT();
		}
		PVEGame.Get().ExitPVEGame();
	}

	public void ClickResultAgain()
	{
		print("result click again ");

		// The UI is restored before the restart step action is processed.
		this.ReStartUI();
		PVEGame.Get().STEPACTION = StepAction.PVE_RESTART;
		PVEGame.Get().PVEProcessDo();
	}

	public void SetPausePass(bool poss)
	{
		this._pauseGamePossible = poss;
	}

	public void ClickGamePause()
	{
		// Ignored until the step notice has finished, and again once the result screen is shown.
		if (!this._pauseGamePossible)
		{
			return;
		}

		// Toggles the pause view and the global time scale together: pausing stops time with scale
		// 0, and resuming sets it back to 1, not to any earlier value.
		if (PVEUIManager.Get().IsPauseActive())
		{
			PVEUIManager.Get().ViewPause(false);
			Time.timeScale = 1f;
		}
		else
		{
			Time.timeScale = 0f;
			PVEUIManager.Get().ViewPause(true);
		}
	}

	public void FinishStepNoticeTween()
	{
		// Runs when the step notice fade finishes. The notice is hidden, play is started and
		// pausing becomes possible, in that order.
		this.StartStepNoticeView(false);
		PVEGame.Get().PlayInit();
		this._pauseGamePossible = true;
	}

	public void RegistEvent()
	{
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_HERO_SYSTEM_INIT, new GameWorldEventManager.GameWorldOnEvent(this.InGameUIEventListener));
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_CREATE, new GameWorldEventManager.GameWorldOnEvent(this.InGameUIEventListener));
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.HERO_DIE, new GameWorldEventManager.GameWorldOnEvent(this.InGameUIEventListener));
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_DECK_SYSTEM_INIT, new GameWorldEventManager.GameWorldOnEvent(this.InGameUIEventListener));
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_INIT, new GameWorldEventManager.GameWorldOnEvent(this.InGameUIEventListener));
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_DATA_CHANGE, new GameWorldEventManager.GameWorldOnEvent(this.InGameUIEventListener));
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.UNIT_DIE, new GameWorldEventManager.GameWorldOnEvent(this.InGameUIEventListener));
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.UNIT_CREATE, new GameWorldEventManager.GameWorldOnEvent(this.InGameUIEventListener));
	}

	/// <summary>
	/// Removal is by event type only, matching the eight types registered above.
	/// </summary>
	public void RemoveEvent()
	{
		GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.GAME_HERO_SYSTEM_INIT);
		GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.HERO_CREATE);
		GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.HERO_DIE);
		GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.GAME_DECK_SYSTEM_INIT);
		GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_INIT);
		GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_DATA_CHANGE);
		GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.UNIT_DIE);
		GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.UNIT_CREATE);
	}

	public void InGameUIEventListener(WORLD_EVENT_TYPE eEventType, object param1, object param2)
	{
		switch (eEventType)
		{
			case WORLD_EVENT_TYPE.GAME_DECK_SYSTEM_INIT:
				{
					InGameDeckData inGameDeckData = (InGameDeckData)param1;


					// Deck, hero and mana init events are handled only for the local player's
					// type.
					if (inGameDeckData.ePlayerType == GameWorld.Get().eUserPlayerType)
					{
						this.InitUnitData(inGameDeckData);
					}
					break;
				}
			case WORLD_EVENT_TYPE.GAME_HERO_SYSTEM_INIT:
				{
					HeroManageSystem heroManageSystem = (HeroManageSystem)param1;

					if (heroManageSystem.ePlayerType == GameWorld.Get().eUserPlayerType)
					{
						// The list must hold at most HeroMaxCount heroes, one per top item.
						for (int i = 0; i < heroManageSystem.listPlayerHeroInfo.Count; i++)
						{
							this._heroInfoItem[i].gameObject.SetActive(true);
							this._heroInfoItem[i].SetData(heroManageSystem.listPlayerHeroInfo[i], i);

							this.SetHeroData(heroManageSystem.listPlayerHeroInfo[i]);
						}
					}
					break;
				}
			case WORLD_EVENT_TYPE.HERO_CREATE:
				{
					Entity entity = param1 as Entity;


					if (GameWorld.Get().eUserPlayerType == entity.GetPlayerType())
					{
						this._heroSkillTween.enabled = true;
						this._heroSkillTween.ResetToBeginning();
						this._heroSkillTween.PlayForward();

						// All three skill slots are filled; only the third, index 2, carries the
						// entity's talent skill id, and the others pass 0.
						for (int i = 0; i < 3; i++)
						{
							this._heroSkillSlot[i].gameObject.SetActive(true);

							long lTalentCode = 0L;

							if (i == 2)
							{
								lTalentCode = entity.m_talentSkillID;
							}

							this._heroSkillSlot[i].SetSkillData(entity.GetSkillInformation(i), entity.ePlayerType, lTalentCode);
							this._heroSkillSlot[i].PlayBtnEffect();
						}
					}
					break;
				}
			case WORLD_EVENT_TYPE.HERO_DIE:
				{
					print("pve ui HERO_DIE");

					Entity entity = param1 as Entity;

					if (GameWorld.Get().eUserPlayerType == entity.GetPlayerType())
					{
					}
					break;
				}
			case WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_INIT:
				{
					GameManaSystem gameManaSystem = (GameManaSystem)param1;

					if (GameWorld.Get().eUserPlayerType == gameManaSystem.ePlayerType)
					{
						this.m_UserManaSystem = gameManaSystem;
						// With no steps, the mana system is still stored, but its current and max
						// are not set from step data.
						if (GameWorld.Get().GetPveInfo().GetAllStepCount() != 0)
						{
							this.m_UserManaSystem.PveCurrentSetting(GameWorld.Get().GetPveInfo().GetCurStepInfo().enableCost);
							this.m_UserManaSystem.nManaMax = GameWorld.Get().GetPveInfo().GetCurStepInfo().enableCost;
						}
					}
					break;
				}
			case WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_DATA_CHANGE:
				// This is the only handler that checks for a missing mana system; the change is
				// ignored until the user's init has stored one.
				if (this.m_UserManaSystem != null)
				{
					print("pve ui GAME_MANA_SYSTEM_DATA_CHANGE  " + this.m_UserManaSystem.nManaMax);

					this.RefreshCost();
				}
				break;

			case WORLD_EVENT_TYPE.UNIT_DIE:
				{
					Entity entity = param1 as Entity;

					if (GameWorld.Get().eUserPlayerType == entity.GetPlayerType())
					{
						// A card's cost is split over the units it spawns, using integer division:
						// cost 10 and quantity 3 give 3 per dead unit. Quantity must not be zero.
						int fullcost = (int)entity.GetParameterData(EntityParameter.NAME.Cost);
						int pakcount = (int)entity.GetParameterData(EntityParameter.NAME.Quantity);

						int partcost = fullcost / pakcount;

						this.m_UserManaSystem.PveCurrentManaFix(partcost);
						this.RefreshCost();
					}
					break;
				}
			case WORLD_EVENT_TYPE.UNIT_CREATE:
				{
					Entity entity = param1 as Entity;

					if (GameWorld.Get().eUserPlayerType == entity.GetPlayerType())
					{
						// Creation changes no mana here; it only refreshes the label.
						this.RefreshCost();
					}
					break;
				}
		}
	}
}

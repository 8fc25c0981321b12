/*
 * Mirrors the first three entries of the local player's production queue as clickable buttons.
 * Start finds and wires the buttons, hides them and subscribes to the queue-init world event; the
 * listener adopts the queue whose player type matches the user. Update redraws each frame only
 * after that, and a click removes the matching queue entry.
 */
using System;
using UnityEngine;

public class UIProductionQueueManager : MonoBehaviour
{
	private GameObject[] QueueButtons;
	private UISprite[] SpriteObjects;
	private UISprite[] SpriteArrows;
	private ProductionQueueSystem m_QueueManager;
	private int nQueueMaxNum;

	private void Start()
	{
		// All three arrays are sized by this count, and buttons are looked up as Queue_Button_1 to
		// Queue_Button_3.
		this.nQueueMaxNum = 3;
		this.QueueButtons = new GameObject[this.nQueueMaxNum];
		this.SpriteObjects = new UISprite[this.nQueueMaxNum];
		this.SpriteArrows = new UISprite[this.nQueueMaxNum];
		for (int i = 0; i < this.nQueueMaxNum; i++) {
			this.QueueButtons[i] = UnityUtil.FindChildGameObject(base.gameObject, "Queue_Button_" + (i + 1));
			UIButton uibutton = this.QueueButtons[i].GetComponent(typeof(UIButton)) as UIButton;
			EventDelegate item = new EventDelegate(this, "OnButtonHandler");
			// The delegate's first parameter is bound to the button's own GameObject, which lets
			// OnButtonHandler tell the buttons apart.
			item.parameters[0] = UnityUtil.MakeEventDelegateParam(uibutton.gameObject, typeof(GameObject), null);
			uibutton.onClick.Add(item);
			this.QueueButtons[i].SetActive(false);
			this.SpriteObjects[i] = UnityUtil.FindChildComponent<UISprite>(this.QueueButtons[i], "Sprite_Unit_Character");
			this.SpriteArrows[i] = UnityUtil.FindChildComponent<UISprite>(this.QueueButtons[i], "Sprite_Arrow");
		}
		if (UnityUtil.GetDisplayType() == UnityUtil.DISPLAY_TYPE.WIDE_DISPLAY) {
			Vector3 localPosition = new Vector3(795f, 83f, 0f);
			base.transform.localPosition = localPosition;
		}
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_QUEUE_SYSTEM_INIT, new GameWorldEventManager.GameWorldOnEvent(this.WorldEventListener));
	}

	private void Update()
	{
		if (this.m_QueueManager == null) {
			return;
		}
		for (int i = 0; i < this.nQueueMaxNum; i++) {
			GameObject gameObject = this.QueueButtons[i];
			if (i < this.m_QueueManager.listProductionQueue.Count) {
				ProductionQueueSystem.Item item = this.m_QueueManager.listProductionQueue[i];
				// An entry with DrawWait above zero is counted down once per frame and not redrawn
				// until it reaches zero.
				if (item.DrawWait <= 0) {
					modelInfo modelInfo;
					TableManager.Get().m_ModelInfoTable.GetData(item.cardData.m_Parameter.ModelCode, out modelInfo);
					gameObject.SetActive(true);
					this.SpriteObjects[i].spriteName = modelInfo.modelCodeName;
					// The arrow flips by summon position index and is inverted for the other side:
					// for player1 index 0 is flipped vertically, for the other player index 0 is
					// left as is.
					if (GameWorld.Get().eUserPlayerType == PLAYER_TYPE.player1) {
						if (item.SummonPosition.index == 0) {
							this.SpriteArrows[i].flip = UIBasicSprite.Flip.Vertically;
						} else {
							this.SpriteArrows[i].flip = UIBasicSprite.Flip.Nothing;
						}
					} else if (item.SummonPosition.index == 0) {
						this.SpriteArrows[i].flip = UIBasicSprite.Flip.Nothing;
					} else {
						this.SpriteArrows[i].flip = UIBasicSprite.Flip.Vertically;
					}
				} else {
					item.DrawWait--;
				}
			} else {
				gameObject.SetActive(false);
			}
		}
	}

	public void OnButtonHandler(GameObject btnObject)
	{
		// A button not found among the three falls back to removing entry 0.
		int num = 0;
		for (int i = 0; i < this.nQueueMaxNum; i++) {
			if (this.QueueButtons[i] == btnObject) {
				num = i;
				break;
			}
		}
		this.m_QueueManager.Delete(num);
	}

	public void WorldEventListener(WORLD_EVENT_TYPE eEventType, object param1, object param2)
	{
		if (eEventType == WORLD_EVENT_TYPE.GAME_QUEUE_SYSTEM_INIT) {
			ProductionQueueSystem productionQueueSystem = (ProductionQueueSystem)param1;
			if (productionQueueSystem.ePlayerType == GameWorld.Get().eUserPlayerType) {
				this.m_QueueManager = productionQueueSystem;
			}
		}
	}
}

/*
 * Draws the HP gauges of four core towers, two per side, and fades them with the game state.
 * SetEntityLink puts each tower in a slot, the local player's gates at 0 and 1 and the enemy's at
 * 2 and 3, and binds its hit effect. AutoSwap must run first, since it fills the clone arrays that
 * SetEntityLink and Update read, mirroring the gate order when the user is not player A. Update
 * refreshes each fill every frame, fades a gauge once when its tower's HP hits zero, and follows
 * living towers on screen while camera walking is on.
 */
using UnityEngine;

public class UIInGameCoreObjectGage : MonoBehaviour 
{
	/// <summary>
	/// Slot order is the local user's two gates, then the enemy's two; MAX sizes every per-slot
	/// array.
	/// </summary>
	public enum COREGAGE
	{
		BLUE1 = 0,
		BLUE2,
		RED1,
		RED2,
		MAX
	}

	static private UIInGameCoreObjectGage m_Instance = null;
	
	/// <summary>
	/// Sprites set in the inspector in scene order; the Clone arrays hold the same objects
	/// reordered by AutoSwap.
	/// </summary>
	public UISprite[]				GateGageSprite = new UISprite[(int)COREGAGE.MAX];
	private UISprite[]				GateGageSpriteClone = new UISprite[(int)COREGAGE.MAX];
	
	public UIInGameHpHitEffect[]    GateGageHitEffect = new UIInGameHpHitEffect[(int)COREGAGE.MAX];
	private UIInGameHpHitEffect[]   GateGageHitEffectClone = new UIInGameHpHitEffect[(int)COREGAGE.MAX];

	public GameObject				DownTowerTouch = null;

	private Entity[]				m_gageSlot = new Entity[(int)COREGAGE.MAX];
	private int						m_objectCount = (int)COREGAGE.MAX;

	/// <summary>
	/// Marks a tower whose fade-out has begun, so Update starts it only once and SetTweenAlpha
	/// leaves it hidden.
	/// </summary>
	private bool[] destoryTower = new bool[(int)COREGAGE.MAX];

	/// <summary>
	/// Set false in Awake; when true, Update moves each living tower's hit effect to follow it on
	/// screen.
	/// </summary>
	private bool                    bCameraWalk = false;

	public static UIInGameCoreObjectGage Get()
	{
		return m_Instance;
	}

	public void AutoSwap()
	{
        // For player A the scene order is kept; otherwise each side's two gates swap, so slot
        // BLUE1 uses GateGageSprite[BLUE2], and likewise for RED.
        if (GameWorld.Get().eUserPlayerType == ZALRANEXPlayerType.A)
        {
            for (int i = 0; i < (int)COREGAGE.MAX; ++i)
            {
                GateGageSpriteClone[i] = GateGageSprite[i];

                GateGageHitEffectClone[i] = GateGageHitEffect[i];
            }
        }
        else
        {
            GateGageSpriteClone[(int)COREGAGE.BLUE1] = GateGageSprite[(int)COREGAGE.BLUE2];
            GateGageSpriteClone[(int)COREGAGE.BLUE2] = GateGageSprite[(int)COREGAGE.BLUE1];
            GateGageSpriteClone[(int)COREGAGE.RED1] = GateGageSprite[(int)COREGAGE.RED2];
            GateGageSpriteClone[(int)COREGAGE.RED2] = GateGageSprite[(int)COREGAGE.RED1];

            GateGageHitEffectClone[(int)COREGAGE.BLUE1] = GateGageHitEffect[(int)COREGAGE.BLUE2];
            GateGageHitEffectClone[(int)COREGAGE.BLUE2] = GateGageHitEffect[(int)COREGAGE.BLUE1];
            GateGageHitEffectClone[(int)COREGAGE.RED1] = GateGageHitEffect[(int)COREGAGE.RED2];
            GateGageHitEffectClone[(int)COREGAGE.RED2] = GateGageHitEffect[(int)COREGAGE.RED1];
        }

        // Clearing the flags lets gauges fade out again after a new swap.
        for (int i = 0; i < destoryTower.Length; ++i)
        {
            destoryTower[i] = false;
        }
	}


	void Awake()
	{
		// The latest Awake wins, so a newer instance replaces the one Get returns.
		if (m_Instance != this)
		{
			m_Instance = this;
		}

		GameWorldEventManager.Get().AddListener( WORLD_EVENT_TYPE.GAME_STATE_CHANGE,             new GameWorldEventManager.GameWorldOnEvent( WorldEventListener ) );
		
		bCameraWalk = false;
	}

	// Use this for initialization
	void Start ()
	{
		// Wide Resoution - Ecxeption
		if(UnityUtil.GetDisplayType() == UnityUtil.DISPLAY_TYPE.WIDE_DISPLAY)
		{
			if(DownTowerTouch != null)
			{
				// Wide displays move the touch area to a fixed local position.
				DownTowerTouch.transform.localPosition = new Vector3(-610.0f, -60.0f, 0.0f);
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// UI
		for ( int i = 0; i < m_objectCount; ++i )
		{
			if(m_gageSlot[i] != null	
				&& GateGageSpriteClone[i] != null)
			{
				// Example: 300 current HP against a buffed maximum of 1200 gives a fill amount of
				// 0.25.
				float	CurHPGuage = (float) m_gageSlot[i].nCurHP / (float) m_gageSlot[i].GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint);
				
				GateGageSpriteClone[i].fillAmount = CurHPGuage;

              
				// At or below zero HP, the gauge's parent fades over half a second; destoryTower
				// stops later frames from restarting it.
				if(m_gageSlot[i].nCurHP <= 0 &&
                        !destoryTower[i])
                {
                    destoryTower[i] = true;
                    // 코어 터짐

                    // 코어 타워 없어지는 연출

                    TweenAlpha ta = null;

                    // The sprite's parent must carry a TweenAlpha for this fade.
                    ta = GateGageSpriteClone[i].transform.parent.GetComponent<TweenAlpha>();


                    ta.enabled = true;
                    ta.delay = 0.0f;
                    ta.from = 1.0f;
                    ta.to = 0.0f;
                    ta.duration = 0.5f;
                    ta.ResetToBeginning();
                    ta.PlayForward();

				}
				else if( m_gageSlot[i].nCurHP > 0 && bCameraWalk )
				{
					// Places the hit effect's parent over the first effect point of the owner's
					// controller, converted to UI space, then 80 units lower.
					Transform obj = GateGageHitEffectClone[i].gameObject.transform.parent.transform;
					obj.position = UnityUtil.GetWorldToUIPosition(GateGageHitEffectClone[i].ettOwner.objEntityController.m_listBaseEffectPosition[0].position);

					Vector3 vPos = obj.localPosition;
					vPos.y -= 80f;
					obj.localPosition = vPos;
				}
			}
		}
	}

    public void SetEntityLink(Entity entity)
    {
		// Example: an enemy tower with GateNum 1 lands in slot 3 (RED2). A GateNum outside 0 and 1
		// sets no gauge slot and leaves index at 0.
		int index = 0;

        if (entity.ePlayerType == GameWorld.Get().eUserPlayerType)
        {
            if (entity.GateNum >= 0 && entity.GateNum < 2)
            {
				index = entity.GateNum;
                m_gageSlot[entity.GateNum] = entity;
            }
        }
        else
        {
            if (entity.GateNum >= 0 && entity.GateNum < 2)
            {
				index = 2 + entity.GateNum;
                m_gageSlot[2 + entity.GateNum] = entity;
            }
        }

        GateGageHitEffectClone[index].SetData(entity);

		Transform obj = GateGageHitEffectClone[index].gameObject.transform.parent.transform;
		obj.position = UnityUtil.GetWorldToUIPosition(entity.objEntityController.m_listBaseEffectPosition[0].position);
		
		Vector3 vPos = obj.localPosition;
		vPos.y -= 80f;
		obj.localPosition = vPos;
	}
	
	/// <summary>
	/// fadeIn fades living gauges from 0 to 1 over 0.5 seconds after a 1 second delay; otherwise
	/// they fade to 0 over 0.3 seconds. Destroyed towers are skipped.
	/// </summary>
	private void SetTweenAlpha(bool fadeIn = true)
	{
		TweenAlpha	ta = null;

		for(int i = 0; i < m_objectCount; ++i)
		{
			if(GateGageSpriteClone [i] != null
			   && !destoryTower[i])
			{
				ta = GateGageSpriteClone [i].transform.parent.GetComponent<TweenAlpha>();
				if(!fadeIn)
				{
					ta.enabled = true;
					ta.delay = 0.0f;
					ta.from = 1.0f;
					ta.to = 0.0f;
					ta.duration = 0.3f;
				}
				else
				{
					ta.enabled = true;
					ta.delay = 1.0f;
					ta.from = 0.0f;
					ta.to = 1.0f;
					ta.duration = 0.5f;
				}
				ta.ResetToBeginning ();
				ta.PlayForward ();
			}
		}
	}


	public void WorldEventListener( WORLD_EVENT_TYPE eEventType, object param1, object param2 )
	{

		switch( eEventType )
		{
		case WORLD_EVENT_TYPE.GAME_STATE_CHANGE:
		{
			GameManager.GameState eState = (GameManager.GameState)param1;
			// PLAY fades gauges in, any PvP game-over state fades them out, and other states
			// change nothing.
			switch(eState)
			{
			case GameManager.GameState.PLAY:
				SetTweenAlpha(true);
				break;
			case GameManager.GameState.PVP_GAMEOVER_WIN:
			case GameManager.GameState.PVP_GAMEOVER_LOSE:
			case GameManager.GameState.PVP_GAMEOVER_DRAW:
				SetTweenAlpha(false);
				break;
			}
		}
		break;
			
		}
	}
}

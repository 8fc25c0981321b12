/*
 * Replay overlay that pauses, changes speed, restarts or exits the replay by setting the global
 * Time.timeScale. It listens for world events to toggle or show the panel and to reset time scale
 * on game over. It hides itself after a few seconds without input. Exit and restart go through a
 * two-button UIInGameMessage and act only on a true answer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIInGameReplayControl : MonoBehaviour {

	bool	bPause;

	public UISprite							m_spritePause;	
	public TweenAlpha						m_tweenAlphaPause;

	public UISprite							m_spriteSpeed;

	/// <summary>
	/// Speeds cycled by the speed button; index 0 means 1x at start.
	/// </summary>
	int[]	m_nPlaySpeed = { 1, 2, 4 };
	int		m_nPlaySpeedIndex;

	/// <summary>
	/// Seconds the panel stays visible after it is shown or after the last button press.
	/// </summary>
	float	m_fDuration = 3;

	public		TweenAlpha					tween			= null;
	float		m_fShowTime;
	bool		m_bShow;

	void Start () {
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.UI_INPUT_REPLAY_GAMEWORLD, WorldEventListener);
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_PVP_OVER, WorldEventListener);
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.GAME_STATE_CHANGE, WorldEventListener);
		
		HidePanel();
	}

	void	Update()
	{
		// Uses unscaled time so the panel still hides while the replay is paused at time scale 0
		// or sped up.
		if (m_bShow == true && (Time.unscaledTime - m_fShowTime) > m_fDuration)
		{
			HidePanel();		
		}
	}

	void	ShowPanel()
	{
		m_bShow	= true;
		tween.PlayForward();
		m_fShowTime	= Time.unscaledTime;
	}

	void	OnDestroy()
	{
		// Time.timeScale is global, so leaving the scene must restore normal speed.
		Time.timeScale	= 1;
	}

	void	HidePanel()
	{
		m_bShow	= false;
		tween.PlayReverse();
	}

	public	void	ExitBtnHandler()
	{
		UIInGameMessage.Get().OpenMessage(LocalizationManager.Instance.GetTextValue(2501),
										  LocalizationManager.Instance.GetTextValue(2502), false, ExitPopupHandler);
	}

	void	ExitPopupHandler(bool param)
	{
		if (param == true)
		{
			Time.timeScale					= 1;
			GlobalUserData.Get().bReplayEnd = true;
			GameSceneManager.Instance.LoadScene("SceneMainMenu");
		}
	}

	public		void	PauseBtnHandler()
	{
		// Pressing a button restarts the auto-hide countdown.
		m_fShowTime = Time.unscaledTime;

		if (bPause)
		{
			bPause						= false;
			m_spritePause.spriteName	= "Replay_Btn3";
			// Resuming restores the selected speed rather than 1x.
			Time.timeScale				= m_nPlaySpeed[m_nPlaySpeedIndex];
			m_tweenAlphaPause.gameObject.SetActive(false);
		}
		else
		{
			bPause						= true;
			m_spritePause.spriteName	= "Replay_Btn_Play";
			Time.timeScale				= 0;

			m_tweenAlphaPause.gameObject.SetActive(true);
			m_tweenAlphaPause.ResetToBeginning();
			m_tweenAlphaPause.PlayForward();
		}
	}

	public		void	PlaySpeedBtnHandler()
	{
		m_fShowTime = Time.unscaledTime;

		++m_nPlaySpeedIndex;

		// Wraps after the last entry: 1, 2, 4, then 1 again.
		if (m_nPlaySpeedIndex >= m_nPlaySpeed.Length)
		{
			m_nPlaySpeedIndex		= 0;
		}

		// The sprite name carries the speed, e.g. Replay_Btn2_4 for 4x.
		m_spriteSpeed.spriteName	= "Replay_Btn2_" + m_nPlaySpeed[m_nPlaySpeedIndex];

		// While paused only the selection changes; PauseBtnHandler applies it on resume.
		if (bPause == false)
		{
			Time.timeScale			= m_nPlaySpeed[m_nPlaySpeedIndex];
		}
	}	

	public		void	ResetBtnHandler()
	{
		UIInGameMessage.Get().OpenMessage(LocalizationManager.Instance.GetTextValue(2505),
										  LocalizationManager.Instance.GetTextValue(2506), false, ResetPopupHandler);
	}

	void	ResetPopupHandler(bool param)
	{
		if (param == true)
		{
			// Resets speed before reloading so the new replay does not start paused or fast.
			Time.timeScale					= 1;
			GameSceneManager.Instance.LoadScene("SceneGameReplay");
		}
	}

	public void WorldEventListener(WORLD_EVENT_TYPE eEventType, object param1, object param2)
	{
		switch (eEventType)
		{
			case WORLD_EVENT_TYPE.GAME_PVP_OVER:
				break;
			case WORLD_EVENT_TYPE.UI_INPUT_REPLAY_GAMEWORLD:
				if (m_bShow == true)
				{
					HidePanel();
				}
				else
				{
					ShowPanel();				
				}
				break;
			case WORLD_EVENT_TYPE.GAME_STATE_CHANGE:
				{
					// For this event param1 holds the new GameManager.GameState.
					switch ((GameManager.GameState)param1)
					{
						case GameManager.GameState.NONE:
							break;
						case GameManager.GameState.PLAY:
							{
								ShowPanel();
								break;
							}
						case GameManager.GameState.PVP_UI_OUT:
							break;
						case GameManager.GameState.PREPARE:
							break;
						case GameManager.GameState.PVP_UNIT_DEPLOY:
							break;
						case GameManager.GameState.PVP_GAMEOVER_WIN:
							{
								// Game over returns time to normal speed, whatever replay speed
								// was selected.
								Time.timeScale	= 1;
								break;
							}
						case GameManager.GameState.PVP_GAMEOVER_LOSE:
							{
								Time.timeScale	= 1;
								break;
							}
						case GameManager.GameState.PVP_GAMEOVER_DRAW:
							{
								Time.timeScale	= 1;
								break;
							}
						case GameManager.GameState.UNIT_INIT_DEPLOY:
							break;
						case GameManager.GameState.GAMEOVER:
							break;
						case GameManager.GameState.PVE_PAUSE:
							break;
						default:
							break;
					}
					break;
				}
			default:
				break;
		}
	}
}
